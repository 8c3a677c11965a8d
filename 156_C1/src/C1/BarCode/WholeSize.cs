namespace C1.BarCode
{
    /// <summary>
    /// Application of BarCode bounds size
    /// </summary>
    public class WholeSize
    {
        /// <summary>
        /// Holds plain values with no change notification, unlike ModuleSize and QuietZone.
        /// </summary>
        private float _wholeWidth;
        /// <summary>
        /// Initializes a new instance of the <see cref="WholeSize" /> class.
        /// </summary>
        public WholeSize()
        {
        }
        /// <summary>
        /// Sets the overall width and height of the barcode bounds.
        /// </summary>
        public WholeSize(float wholeWidth, float wholeHeight)
        {
            _wholeWidth = wholeWidth;
            _wholeHeight = wholeHeight;
        }
        /// <summary>
        /// Gets or sets WholeWidth
        /// </summary>
        public float WholeWidth
        {
            get
            {
                return _wholeWidth;
            }
            set
            {
                _wholeWidth = value;
            }
        }
        private float _wholeHeight;
        /// <summary>
        /// Gets or sets WholeHeight
        /// </summary>
        public float WholeHeight
        {
            get
            {
                return _wholeHeight;
            }
            set
            {
                _wholeHeight = value;
            }
        }
    }
}

namespace C1.BarCode
{
    /// <summary>
    /// Application of BarCode quiet zone.
    /// </summary>

    public class QuietZone
    {
        /// <summary>
        /// Gets or sets left-side margin of barcode
        /// </summary>
		public double Left
		{
			get
			{
                return _left;
			}
			set
			{
                _left = value;
                NotifyChangeValue();
			}
		}
        /// <summary>
        /// Gets or sets right-side margin of barcode
        /// </summary>
        public double Right
        {
            get
            {
                return _right;
            }
            set
            {
                _right = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets or sets top-side margin of barcode
        /// </summary>
        public double Top
        {
            get
            {
                return _top;
            }
            set
            {
                _top = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Gets or sets bottom-side margin of barcode
        /// </summary>
        public double Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                _bottom = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Initializes INotify
        /// </summary>
        internal void SetNotify(INotify notify)
        {
            m_Notify = notify;
        }
        /// <summary>
        /// Call INotify method
        /// </summary>
        protected void NotifyChangeValue()
        {
            if (m_Notify != null)
            {
                m_Notify.ChangeValue(this);
            }
        }
        /// <summary>
        /// Return the string that displays the values 
        /// </summary>
        /// <returns>Return the string that displays the values Bottom. Left Right Top </returns>
        public override string ToString()
        {
            // The order is Bottom;Left;Right;Top, which is not the order the constructor takes.
            return string.Format("{0};{1};{2};{3}", Bottom, Left, Right, Top);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="QuietZone" /> class.
        /// </summary>
        public QuietZone(double left, double top, double right, double bottom)
        {
            // These setters run before any INotify is attached, so setting the initial values
            // raises no notification.
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="QuietZone" /> class.
        /// </summary>
        public QuietZone()
        {
            // All four margins start at zero.
            this.Left = 0;
            this.Right = 0;
            this.Top = 0;
            this.Bottom = 0;
        }

        private INotify m_Notify;
        private double _left;
        private double _right;
        private double _top;
        private double _bottom;
    }
}

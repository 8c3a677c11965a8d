namespace BELVIVAN.Ssrs
{
    /// <summary>
    /// Page layout.
    /// Name of this class is different from SDK representation ("Page")
    /// because it conflicts with Page property of DataUI Report class.
    /// </summary>
    public class PageLayout
    {
        /// <summary>
        /// Holds only what is assigned. Nothing here checks that margins and column spacing fit
        /// inside the page size.
        /// </summary>
        private int _columns;
        private double _columnSpacing;
        private double _marginLeft;
        private double _marginTop;
        private double _marginRight;
        private double _marginBottom;
        private double _pageHeight;
        private double _pageWidth;
        /// <summary>
        /// Columns count.
        /// </summary>
        public int Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                _columns = value;
            }
        }
        /// <summary>
        /// Space in inch between columns.
        /// </summary>
        public double ColumnSpacing
        {
            get
            {
                return _columnSpacing;
            }
            set
            {
                _columnSpacing = value;
            }
        }
        /// <summary>
        /// Left margin of a page, inch
        /// </summary>
        public double MarginLeft
        {
            get
            {
                return _marginLeft;
            }
            set
            {
                _marginLeft = value;
            }
        }
        /// <summary>
        /// Top margin of a page, inch
        /// </summary>
        public double MarginTop
        {
            get
            {
                return _marginTop;
            }
            set
            {
                _marginTop = value;
            }
        }
        /// <summary>
        /// Right margin of a page, inch
        /// </summary>
        public double MarginRight
        {
            get
            {
                return _marginRight;
            }
            set
            {
                _marginRight = value;
            }
        }
        /// <summary>
        /// Bottom margin of a page, inch
        /// </summary>
        public double MarginBottom
        {
            get
            {
                return _marginBottom;
            }
            set
            {
                _marginBottom = value;
            }
        }
        /// <summary>
        /// Width of a page, inch
        /// </summary>
        public double PageWidth
        {
            get
            {
                return _pageWidth;
            }
            set
            {
                _pageWidth = value;
            }
        }
        /// <summary>
        /// Height of a page, inch
        /// </summary>
        public double PageHeight
        {
            get
            {
                return _pageHeight;
            }
            set
            {
                _pageHeight = value;
            }
        }
    }
}

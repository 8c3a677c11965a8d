using System;
using System.Printing;
using System.ComponentModel;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Specifies the page settings of the <see cref="C1Document"/>.
    /// </summary>
    public class C1PageSettings : ICloneableObject, INotifyPropertyChanged
    {
        internal const bool c_DefLandscape = false;
        internal const PageMediaSizeName c_DefPaperSize = PageMediaSizeName.NorthAmericaLetter;
        internal static readonly Unit c_DefWidth = new Unit(8.5, UnitTypeEnum.Inch);
        internal static readonly Unit c_DefHeight = new Unit(11, UnitTypeEnum.Inch);
        internal static readonly Unit c_DefMargin = new Unit(1, UnitTypeEnum.Inch);

        private bool _landscape = c_DefLandscape;
        private PageMediaSizeName _paperSize = c_DefPaperSize;

        private Unit _width = c_DefWidth;
        private Unit _height = c_DefHeight;
        private Unit _leftMargin = c_DefMargin;
        private Unit _topMargin = c_DefMargin;
        private Unit _rightMargin = c_DefMargin;
        private Unit _bottomMargin = c_DefMargin;

        /// <summary>
        /// Re-derives paper size and orientation after Width or Height changes. For an unknown size
        /// the fields are set directly, because the PaperSize setter would otherwise overwrite
        /// width and height. Otherwise _landscape must be set before PaperSize so that the setter
        /// orients the dimensions correctly.
        /// </summary>
        private void UpdatePaperSize()
        {
            PageMediaSizeName paperSize;
            bool landscape;
            SelectPaperSize(_width, _height, out paperSize, out landscape);

            // check for empty paper size.
            if (paperSize == PageMediaSizeName.Unknown)
            {                    
                _paperSize = paperSize;
                _landscape = landscape;
            }
            else
            {
                _landscape = landscape;
                PaperSize = paperSize;
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The propertyName.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PageSettings"/> class.
        /// </summary>
        /// <param name="width">The page width.</param>
        /// <param name="height">The page height.</param>
        /// <param name="paperSize">The page paperSize.</param>
        /// <param name="landscape">The page orientation: <c>true</c> - landscape, <c>false</c> - portrait.</param>
        public C1PageSettings(Unit width, Unit height, PageMediaSizeName paperSize, bool landscape)
        {
            _width = width;
            _height = height;
            _paperSize = paperSize;
            _landscape = landscape;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PageSettings"/> class.
        /// </summary>
        public C1PageSettings()
        {
        }

        /// <summary>
        /// Finds the paperSize from the <paramref name="width"/> and <paramref name="height"/> attribute, use paperSize returned by this method.
        /// </summary>
        /// <param name="landscape">The orientation of the rectangle; <c>True</c> - landscape orientation; <c>False</c> - portrait orientation.</param>
        /// <param name="width">The Width of the rectangle.</param>
        /// <param name="height">The Height of the rectangle.</param>
        /// <param name="paperSize">The paper size of the find one</param>
        internal static bool FindPaperSize(bool landscape, Unit width, Unit height, ref PageMediaSizeName paperSize)
        {
            C1PaperSizeConverter.Paper paper = C1PaperSizeConverter.FindPaper(landscape, width, height);
            if (paper == null)
            {
                // Not found
                return false;
            }

            PageMediaSizeName papSize;
            if (!C1PaperSizeConverter.TryFromC1PaperSize(paper.Size, out papSize))
            {
                // Not Found
                return false;
            }

            paperSize = papSize;

            return true;
        }

        /// <summary>
        /// Select the corret paper size from the current width, height.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="paperSize"></param>
        /// <param name="landscape"></param>
        internal static void SelectPaperSize(Unit width, Unit height, out PageMediaSizeName paperSize, out bool landscape)
        {
            paperSize = PageMediaSizeName.Unknown;

            if (FindPaperSize(false, width, height, ref paperSize))
            {
                landscape = false;
            }
            else if (FindPaperSize(true, width, height, ref paperSize))
            {
                landscape = true;
            }
            else
            {
                landscape = width.Convert(UnitTypeEnum.InHs) > height.Convert(UnitTypeEnum.InHs);
            }
        }

        /// <summary>
        /// Gets the copy of this C1PageSettings.
        /// </summary>
        /// <returns>
        /// The new copy of this C1PageSettings.
        /// </returns>
        public C1PageSettings Clone()
        {
            C1PageSettings result = new C1PageSettings();
            result.AssignFrom(this);
            
            return result;
        }

        /// <summary>
        /// Copies the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        public void AssignFrom(C1PageSettings source)
        {
            // A null source is ignored. Otherwise listeners get a single notification with a null
            // name, meaning all properties changed.
            C1PageSettings src = (C1PageSettings)source;
            if (src != null)
            {
                _landscape = src._landscape;
                _paperSize = src._paperSize;

                _width = src._width;
                _height = src._height;
                _leftMargin = src._leftMargin;
                _topMargin = src._topMargin;
                _rightMargin = src._rightMargin;
                _bottomMargin = src._bottomMargin;

                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Determines whether the specified pageSettings is layout equal.
        /// </summary>
        /// <param name="pageSettings">The pageSettings.</param>
        /// <returns></returns>
        public bool IsLayoutEqual(C1PageSettings pageSettings)
        {
            return
                _landscape == pageSettings.Landscape && _paperSize == pageSettings.PaperSize &&
                _width == pageSettings.Width && _height == pageSettings.Height &&
                _leftMargin == pageSettings.LeftMargin && _topMargin == pageSettings.TopMargin && _rightMargin == pageSettings.RightMargin && _bottomMargin == pageSettings.BottomMargin;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the paper is oriented such that portrait bits become landscape bits and vice versa.
        /// </summary>
        public bool Landscape
        {
            get { return _landscape; }
            // Turning orientation swaps width with height, left with top margin, and right with
            // bottom margin. Setting the same value again does nothing.
            set
            {
                if (_landscape == value)
                    return;

                _landscape = value;

                Utils.Swap<Unit>(ref _width, ref _height);

                Utils.Swap<Unit>(ref _leftMargin, ref _topMargin);
                Utils.Swap<Unit>(ref _rightMargin, ref _bottomMargin);

                OnPropertyChanged("Landscape");
            }
        }

        /// <summary>
        /// Gets or sets size of the paper to print on.
        /// </summary>
        public PageMediaSizeName PaperSize
        {
            get { return _paperSize; }
            set
            {
                if (_paperSize == value)
                    return;

                _paperSize = value;
                // Unknown only records the value, keeping the current width and height. Any other
                // size must be known to the converter, or the setter throws after _paperSize has
                // already changed.
                if (_paperSize == PageMediaSizeName.Unknown)
                    return;

                // Get paper
                C1PaperSizeConverter.Paper _p = C1PaperSizeConverter.PaperByPaperSize(value);

                // Check if not null
                if (_p == null)
                {
                    throw new Exception(
                        string.Format(Strings.InvalidPaperSize, value));
                }

                // Set width and height
                if (_landscape)
                {
                    _height = _p.Width;
                    _width = _p.Height;
                }
                else
                {
                    _width = _p.Width;
                    _height = _p.Height;
                }

                OnPropertyChanged("PaperSize");
            }
        }

        /// <summary>
        /// Gets or sets the width of the paper.
        /// </summary>
        public Unit Width
        {
            get { return _width; }
            set
            {
                if (_width == value)
                    return;

                _width = value;

                // Changing one dimension can change the matched paper size and the orientation,
                // and may raise PaperSize before Width.
                UpdatePaperSize();

                OnPropertyChanged("Width");
            }
        }

        /// <summary>
        /// Gets or sets the height of the paper.
        /// </summary>
        public Unit Height
        {
            get { return _height; }
            set
            {
                if (_height == value)
                    return;

                _height = value;

                UpdatePaperSize();

                OnPropertyChanged("Height");
            }
        }

        /// <summary>
        /// Gets or sets the width of the left margin.
        /// </summary>
        public Unit LeftMargin
        {
            get { return _leftMargin; }
            set
            {
                if (_leftMargin == value)
                    return;

                _leftMargin = value;

                OnPropertyChanged("LeftMargin");
            }
        }

        /// <summary>
        /// Gets or sets the width of the top margin.
        /// </summary>
        public Unit TopMargin
        {
            get { return _topMargin; }
            set
            {
                if (_topMargin == value)
                    return;

                _topMargin = value;

                OnPropertyChanged("TopMargin");
            }
        }

        /// <summary>
        /// Gets or sets the width of the right margin.
        /// </summary>
        public Unit RightMargin
        {
            get { return _rightMargin; }
            set
            {
                if (_rightMargin == value)
                    return;

                _rightMargin = value;

                OnPropertyChanged("RightMargin");
            }
        }

        /// <summary>
        /// Gets or sets the width of the bottom margin.
        /// </summary>
        public Unit BottomMargin
        {
            get { return _bottomMargin; }
            set
            {
                if (_bottomMargin == value)
                    return;

                _bottomMargin = value;

                OnPropertyChanged("BottomMargin");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// ICloneableObject.CreateSame realization.
        /// </summary>
        /// <returns>New instance.</returns>
        object ICloneableObject.CreateSame()
        {
            return new C1PageSettings();
        }

        /// <summary>
        /// ICloneableObject.AssignFrom realization.
        /// </summary>
        /// <param name="source"></param>
        void ICloneableObject.AssignFrom(object source)
        {
            AssignFrom((C1PageSettings)source);
        }
    }
}

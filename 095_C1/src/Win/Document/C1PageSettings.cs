/*
 * Stores a document's page layout as Unit values, width, height and four margins kept in the
 * orientation in use, plus paper kind and orientation, and raises PropertyChanged as they change.
 * Setting Width or Height looks the size up among standard papers and may switch PaperSize and
 * Landscape; setting PaperSize rewrites the dimensions from the paper table; toggling Landscape
 * swaps dimensions and margins. The remaining methods convert to and from
 * System.Drawing.Printing.PageSettings, matching against a printer's paper list and treating
 * lengths within one InHs unit as equal.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.Document
{
    /// <summary>
    /// Provides definition for page settings in <see cref="C1Document"/>. Page settings determine the font, margins, and paper size of a document.
    /// </summary>
    public class C1PageSettings : ICloneableObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults describe US Letter in portrait with one-inch margins, consistent with
        /// c_DefPaperSize and c_DefLandscape below.
        /// </summary>
        internal static readonly Unit c_DefWidth = new Unit(8.5, UnitTypeEnum.Inch);
        internal static readonly Unit c_DefHeight = new Unit(11, UnitTypeEnum.Inch);
        internal static readonly Unit c_DefMargin = new Unit(1, UnitTypeEnum.Inch); 

        #region Defaults.

        internal const bool c_DefLandscape = false;
        internal const PaperKind c_DefPaperSize = PaperKind.Letter;

        #endregion

        #region Fields

        private bool _landscape = c_DefLandscape;
        private PaperKind _paperSize = c_DefPaperSize;
        private Unit _width = c_DefWidth;
        private Unit _height = c_DefHeight;
        private Unit _leftMargin = c_DefMargin;
        private Unit _topMargin = c_DefMargin;
        private Unit _rightMargin = c_DefMargin;
        private Unit _bottomMargin = c_DefMargin; 

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PageSettings"/> class.
        /// </summary>
        /// <param name="width">The width of the page.</param>
        /// <param name="height">The height of the page.</param>
        /// <param name="paperSize">The paper size.</param>
        /// <param name="landscape">true if the page is to be printed in landscape mode; otherwise, false.</param>
        public C1PageSettings(Unit width, Unit height, PaperKind paperSize, bool landscape)
        {
            // Values are stored as given: paperSize is not checked against width and height, no
            // PropertyChanged is raised, and the margins keep their one-inch defaults.
            _width = width;
            _height = height;
            _paperSize = paperSize;
            _landscape = landscape;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PageSettings"/> class
        /// with the default margins and a most commonly used paper size.
        /// </summary>
        public C1PageSettings()
        {
        }

        /// <summary>
        /// Runs after Width or Height changes. A Custom result stores kind and orientation directly
        /// and leaves the dimensions alone; a standard result sets _landscape first, because the
        /// PaperSize setter orients the table dimensions by it, and that setter then replaces
        /// _width and _height and raises PaperSize if the kind actually changed.
        /// </summary>
        void UpdatePaperSize()
        {
            PaperKind paperSize;
            bool landscape;
            SelectPaperSize(_width, _height, out paperSize, out landscape);
            if (paperSize == PaperKind.Custom)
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
        /// Looks for a printer paper, first by kind unless Custom, then by dimensions in InHs in
        /// either orientation. When only the rotated form matches, landscape is flipped for a named
        /// kind and left alone for Custom. Returns null when nothing matches.
        /// </summary>
        PaperSize FindRealPaperSize(PrinterSettings.PaperSizeCollection paperSizes, ref bool landscape)
        {
            if (_paperSize != PaperKind.Custom)
            {
                foreach (PaperSize item in paperSizes)
                {
                    if (item.Kind == _paperSize)
                    {
                        return item;
                    }
                }
            }

            Interop.Size s = new Interop.Size(_width.Convert(UnitTypeEnum.InHs), _height.Convert(UnitTypeEnum.InHs));
            foreach (PaperSize item in paperSizes)
            {
                if (Utils.SamePaperSizes(s, new Interop.Size(item.Width, item.Height)))
                {
                    return item;
                }
                if (Utils.SamePaperSizes(s, new Interop.Size(item.Height, item.Width)))
                {
                    if (_paperSize != PaperKind.Custom) landscape = !landscape;
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the property that is changed (empty string means all).</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // A null or empty propertyName signals that every property may have changed;
            // AssignFrom passes null.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Two lookups: a table entry for the size in the given orientation, then its conversion to
        /// a PaperKind; if either fails, false is returned and paperSize keeps its prior value.
        /// </summary>
        internal static bool FindPaperSize(bool landscape, Unit width, Unit height, ref PaperKind paperSize)
        {
            C1PaperSizeConverter.Paper paperData = C1PaperSizeConverter.FindPaper(landscape, width, height);
            if (paperData == null)
            {
                return false;
            }
            PaperKind paperKind;
            if (!C1PaperSizeConverter.TryFromC1PaperSize(paperData.Size, out paperKind))
            {
                return false;
            }
            paperSize = paperKind;
            return true;
        }

        /// <summary>
        /// Tries the portrait lookup, then the landscape one, otherwise reports Custom with
        /// landscape true only when width strictly exceeds height: a 5 by 3 inch size with no table
        /// match gives Custom and landscape, a square gives Custom and portrait.
        /// </summary>
        internal static void SelectPaperSize(Unit width, Unit height, out PaperKind paperSize, out bool landscape)
        {
            // Preset so the out value is Custom whenever both lookups fail, since FindPaperSize
            // writes it only on success.
            paperSize = PaperKind.Custom;

            if (FindPaperSize(false, width, height, ref paperSize))
            {
                landscape = false;
                return;
            }
            if (FindPaperSize(true, width, height, ref paperSize))
            {
                landscape = true;
                return;
            }
            landscape = width.Convert(UnitTypeEnum.InHs) > height.Convert(UnitTypeEnum.InHs);
        }

        /// <summary>
        /// Creates a new copy of this instance.
        /// </summary>
        /// <returns>Copy.</returns>
        public C1PageSettings Clone()
        {
            C1PageSettings clone = new C1PageSettings();
            clone.AssignFrom(this);
            return clone;
        }

        /// <summary>
        /// Copies state from <paramref name="source"/>.
        /// </summary>
        /// <param name="source">An instance to copy data from.</param>
        public void AssignFrom(C1PageSettings source)
        {
            // A null source is ignored entirely, with no event raised.
            C1PageSettings sourcePageSettings = source;
            if (sourcePageSettings != null)
            {
                // Fields are copied past the setters, so no paper lookup or swapping runs, and one
                // PropertyChanged with a null name stands for all the changes.
                _landscape = sourcePageSettings._landscape;
                _paperSize = sourcePageSettings._paperSize;
                _width = sourcePageSettings._width;
                _height = sourcePageSettings._height;
                _leftMargin = sourcePageSettings._leftMargin;
                _topMargin = sourcePageSettings._topMargin;
                _rightMargin = sourcePageSettings._rightMargin;
                _bottomMargin = sourcePageSettings._bottomMargin;

                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Checks if this instance has the same page layout as <paramref name="pageSettings"/>.
        /// </summary>
        /// <param name="pageSettings">An instance to compare with.</param>
        /// <returns><b>true</b> if this instance has the same page layout, <b>false</b> otherwise.</returns>
        public bool IsLayoutEqual(C1PageSettings pageSettings)
        {
            // Units are compared by their string conversions, so the result depends on how Unit
            // renders a value rather than on its converted length; a null pageSettings throws.
            return _landscape == pageSettings.Landscape &&
                _paperSize == pageSettings.PaperSize &&
                (string)_width == (string)pageSettings.Width &&
                (string)_height == (string)pageSettings.Height &&
                (string)_leftMargin == (string)pageSettings.LeftMargin &&
                (string)_topMargin == (string)pageSettings.TopMargin &&
                (string)_rightMargin == (string)pageSettings.RightMargin &&
                (string)_bottomMargin == (string)pageSettings.BottomMargin;
        }

        /// <summary>
        /// Checks if this instance has the same page layout as <paramref name="pageSettings"/>.
        /// </summary>
        /// <param name="pageSettings">An instance to compare with.</param>
        /// <returns><b>true</b> if this instance has the same page layout, <b>false</b> otherwise.</returns>
        public bool IsLayoutEqual(PageSettings pageSettings)
        {
            // PaperSize describes the paper upright, so width and height are swapped for a
            // landscape page to match this object's oriented _width and _height.
            var paperSize = pageSettings.PaperSize;
            var margins = pageSettings.Margins;
            int width, height;
            if (pageSettings.Landscape)
            {
                width = paperSize.Height;
                height = paperSize.Width;
            }
            else
            {
                width = paperSize.Width;
                height = paperSize.Height;
            }
            // Each length is converted to InHs and rounded, and a difference of more than one unit
            // fails: a width converting to 850.4 rounds to 850 and accepts paper widths 849
            // through 851.
            if (Math.Abs((int)Math.Round(_width.Convert(UnitTypeEnum.InHs)) - width) > 1) return false;
            if (Math.Abs((int)Math.Round(_height.Convert(UnitTypeEnum.InHs)) - height) > 1) return false;
            if (Math.Abs((int)Math.Round(_leftMargin.Convert(UnitTypeEnum.InHs)) - margins.Left) > 1) return false;
            if (Math.Abs((int)Math.Round(_topMargin.Convert(UnitTypeEnum.InHs)) - margins.Top) > 1) return false;
            if (Math.Abs((int)Math.Round(_rightMargin.Convert(UnitTypeEnum.InHs)) - margins.Right) > 1) return false;
            if (Math.Abs((int)Math.Round(_bottomMargin.Convert(UnitTypeEnum.InHs)) - margins.Bottom) > 1) return false;
            return true;
        }

        /// <summary>
        /// Copies data from the specified <paramref name="source"/>.
        /// </summary>
        /// <param name="source">An instance to copy from.</param>
        public void AssignFrom(PageSettings source)
        {
            var paperSize = source.PaperSize;
            var margins = source.Margins;
            bool landscape = source.Landscape;
            _landscape = landscape;
            // Custom kinds, and kinds that C1PaperSizeConverter has no entry for, take the raw
            // printer dimensions; all others take the dimensions from the paper table.
            if (paperSize.Kind == PaperKind.Custom || C1PaperSizeConverter.PaperByPaperSize(paperSize.Kind) == null)
            {
                _paperSize = PaperKind.Custom;
                // Margins are stored in InHs as delivered, written to the fields before Width and
                // Height are set, and raise no events of their own.
                _leftMargin = new Unit(margins.Left, UnitTypeEnum.InHs);
                _topMargin = new Unit(margins.Top, UnitTypeEnum.InHs);
                _rightMargin = new Unit(margins.Right, UnitTypeEnum.InHs);
                _bottomMargin = new Unit(margins.Bottom, UnitTypeEnum.InHs);
                if (landscape)
                {
                    // PaperSize is upright, so a landscape page gets its height from the paper
                    // width. The setters run UpdatePaperSize, which can still snap the result to a
                    // standard kind and change Landscape.
                    Height = new Unit(paperSize.Width, UnitTypeEnum.InHs);
                    Width = new Unit(paperSize.Height, UnitTypeEnum.InHs);
                }
                else
                {
                    Width = new Unit(paperSize.Width, UnitTypeEnum.InHs);
                    Height = new Unit(paperSize.Height, UnitTypeEnum.InHs);
                }
            }
            else
            {
                // Forcing Custom first makes the PaperSize setter see a change, so it always
                // rewrites the dimensions from the table using the _landscape set above, even when
                // that kind was already current.
                _paperSize = PaperKind.Custom;
                PaperSize = paperSize.Kind;
                // Margins are converted into whatever unit the new Width uses, so all lengths
                // share one unit.
                UnitTypeEnum u = Width.Units;
                LeftMargin = new Unit(Unit.Convert(margins.Left, UnitTypeEnum.InHs, u), u);
                TopMargin = new Unit(Unit.Convert(margins.Top, UnitTypeEnum.InHs, u), u);
                RightMargin = new Unit(Unit.Convert(margins.Right, UnitTypeEnum.InHs, u), u);
                BottomMargin = new Unit(Unit.Convert(margins.Bottom, UnitTypeEnum.InHs, u), u);
            }
        }

        /// <summary>
        /// Converts this instance to <see cref="PageSettings"/> class.
        /// </summary>
        /// <param name="printerSettings">Printer settings.</param>
        /// <returns>Page settings instance.</returns>
        public PageSettings ToPageSettings(PrinterSettings printerSettings)
        {
            // Without printer settings a default PageSettings is created, and its PrinterSettings
            // still supplies the paper list used below.
            PageSettings ps = printerSettings == null ? new PageSettings() : new PageSettings(printerSettings);
            // Margins become whole InHs units by rounding, so 99.6 becomes 100.
            ps.Margins.Left = (int)Math.Round(_leftMargin.Convert(UnitTypeEnum.InHs));
            ps.Margins.Top = (int)Math.Round(_topMargin.Convert(UnitTypeEnum.InHs));
            ps.Margins.Right = (int)Math.Round(_rightMargin.Convert(UnitTypeEnum.InHs));
            ps.Margins.Bottom = (int)Math.Round(_bottomMargin.Convert(UnitTypeEnum.InHs));
            bool landscape = _landscape;
            // landscape is passed by reference because a match found only in rotated form can flip
            // it.
            PaperSize size = FindRealPaperSize(ps.PrinterSettings.PaperSizes, ref landscape);
            if (size != null)
            {
                ps.Landscape = landscape;
                ps.PaperSize = size;
            }
            else
            {
                // No printer paper matched, so a PaperSize with an empty name is built; it takes
                // upright dimensions, so a landscape page's stored width and height are passed
                // swapped.
                ps.Landscape = _landscape;
                int width = (int)Math.Round(_width.Convert(UnitTypeEnum.InHs));
                int height = (int)Math.Round(_height.Convert(UnitTypeEnum.InHs));
                if (_landscape)
                {
                    ps.PaperSize = new PaperSize(string.Empty, height, width);
                }
                else
                {
                    ps.PaperSize = new PaperSize(string.Empty, width, height);
                }
            }
            return ps;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the document page is printed in landscape or portrait orientation.
        /// </summary>
        public bool Landscape
        {
            get
            {
                return _landscape;
            }
            set
            {
                // Changing orientation swaps width with height, left margin with top and right
                // with bottom: portrait margins L 1, T 2, R 3, B 4 become L 2, T 1, R 4, B 3.
                // Toggling twice restores the original values, and PaperSize is left unchanged.
                if (_landscape != value)
                {
                    _landscape = value;
                    Utils.Swap(ref _width, ref _height);
                    Utils.Swap(ref _leftMargin, ref _topMargin);
                    Utils.Swap(ref _rightMargin, ref _bottomMargin);

                    OnPropertyChanged("Landscape");
                }
            }
        }

        /// <summary>
        /// Gets or sets the paper size.
        /// </summary>
        /// <remarks>
        /// Set this property to <see cref="PaperKind.Custom"/> to use document dimensions instead of standard / predefined dimensions.
        /// </remarks>
        public PaperKind PaperSize
        {
            get
            {
                return _paperSize;
            }
            set
            {
                if (_paperSize != value)
                {
                    _paperSize = value;
                    // Custom keeps the current dimensions as they are.
                    if (_paperSize == PaperKind.Custom)
                    {
                        return;
                    }
                    else
                    {
                        // Any other kind needs an entry in the C1PaperSizeConverter table,
                        // otherwise an exception is thrown; the entry's upright width and height
                        // are stored swapped when _landscape is set.
                        C1PaperSizeConverter.Paper paper = C1PaperSizeConverter.PaperByPaperSize(value);
                        if (paper == null)
                        {
                            throw new Exception(string.Format(Strings.InvalidPaperSize, value));
                        }
                        if (_landscape)
                        {
                            _height = paper.Width;
                            _width = paper.Height;
                        }
                        else
                        {
                            _width = paper.Width;
                            _height = paper.Height;
                        }
                    }

                    OnPropertyChanged("PaperSize");
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of a document page.
        /// </summary>
        /// <remarks>The property value is ignored (and <see cref="PaperSize"/> is applied) unless <see cref="PaperSize"/> is set to <see cref="PaperKind.Custom"/>.</remarks>
        public Unit Width
        {
            get
            {
                return _width;
            }
            set
            {
                // Compared by string form; a real change triggers UpdatePaperSize, which may
                // switch PaperSize and Landscape and replace _width and _height with table values,
                // so the stored value can differ from the assigned one and a PaperSize
                // notification can come before the Width one.
                if ((string)_width != (string)value)
                {
                    _width = value;
                    UpdatePaperSize();

                    OnPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of a document page.
        /// </summary>
        /// <remarks>The property value is ignored (and <see cref="PaperSize"/> is applied) unless <see cref="PaperSize"/> is set to <see cref="PaperKind.Custom"/>.</remarks>
        public Unit Height
        {
            get
            {
                return _height;
            }
            set
            {
                // Same flow as Width: the paper lookup runs after the change, then the Height
                // notification.
                if ((string)_height != (string)value)
                {
                    _height = value;
                    UpdatePaperSize();

                    OnPropertyChanged("Height");
                }
            }
        }

        /// <summary>
        /// Gets or sets the left margin width.
        /// </summary>
        public Unit LeftMargin
        {
            get
            {
                return _leftMargin;
            }
            set
            {
                // Margin setters only store and notify; margins never take part in the paper
                // lookup.
                if ((string)_leftMargin != (string)value)
                {
                    _leftMargin = value;

                    OnPropertyChanged("LeftMargin");
                }
            }
        }

        /// <summary>
        /// Gets or sets the top margin width.
        /// </summary>
        public Unit TopMargin
        {
            get
            {
                return _topMargin;
            }
            set
            {
                if ((string)_topMargin != (string)value)
                {
                    _topMargin = value;

                    OnPropertyChanged("TopMargin");
                }
            }
        }

        /// <summary>
        /// Gets or sets the right margin width.
        /// </summary>
        public Unit RightMargin
        {
            get
            {
                return _rightMargin;
            }
            set
            {
                if ((string)_rightMargin != (string)value)
                {
                    _rightMargin = value;

                    OnPropertyChanged("RightMargin");
                }
            }
        }

        /// <summary>
        /// Gets or sets the bottom margin width.
        /// </summary>
        public Unit BottomMargin
        {
            get
            {
                return _bottomMargin;
            }
            set
            {
                if ((string)_bottomMargin != (string)value)
                {
                    _bottomMargin = value;

                    OnPropertyChanged("BottomMargin");
                }
            }
        }

        /// <summary>
        /// Occurs when some property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region ICloneableObject

        /// @exclude
        object ICloneableObject.CreateSame()
        {
            return new C1PageSettings();
        }

        /// @exclude
        void ICloneableObject.AssignFrom(object source)
        {
            // The cast throws for a source of another type, while a null source passes through and
            // AssignFrom ignores it.
            AssignFrom((C1PageSettings)source);
        }

        #endregion
    }
}

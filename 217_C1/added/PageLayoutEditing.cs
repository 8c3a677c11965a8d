// The page-layout members the design-time page layout editor and page settings form (036's C1.FenleVel.Design) call,
// which the engine built from 204 lacks: copying page settings (Clone/AssignFrom), taking the paper from
// the printer (UsePrinterPaperSize), the layout the settings are edited for (SetPageLayout), whether a layout has
// columns, copying a column and the defaults of a new one, a column collection of its own and a length parsed without
// throwing. 217's build step reads PageLayout.cs and Length.cs as partial.
using System;
using System.Drawing.Printing;

namespace C1.FenleVel
{
    public partial class C1PageSettings
    {
        private bool _usePrinterPaperSize;
        private PageLayout _pageLayout;

        /// <summary>
        /// Whether the paper size and orientation are the printer's: setting it takes the default printer's paper and
        /// orientation (the settings stay as they are where no printer is installed).
        /// </summary>
        public bool UsePrinterPaperSize
        {
            get { return _usePrinterPaperSize; }
            set
            {
                _usePrinterPaperSize = value;
                if (value)
                    AssignPrinterPaper();
            }
        }

        private void AssignPrinterPaper()
        {
            PageSettings printerPage;
            try
            {
                PrinterSettings printer = new PrinterSettings();
                if (!printer.IsValid)
                    return;
                printerPage = printer.DefaultPageSettings;
            }
            catch (InvalidPrinterException)
            {
                return;
            }
            PaperSize paper = printerPage.PaperSize;
            _paperKind = paper.Kind;
            _width = new Unit(paper.Width, UnitTypeEnum.InHs);
            _height = new Unit(paper.Height, UnitTypeEnum.InHs);
            _landscape = printerPage.Landscape;
        }

        /// <summary>The layout these settings are edited for (null when they belong to none).</summary>
        internal PageLayout PageLayout
        {
            get { return _pageLayout; }
        }

        /// <summary>Ties these settings to the layout they are edited for.</summary>
        public void SetPageLayout(PageLayout pageLayout)
        {
            _pageLayout = pageLayout;
        }

        /// <summary>A copy of these settings (the paper, orientation, margins and printer paper switch).</summary>
        public C1PageSettings Clone()
        {
            C1PageSettings result = new C1PageSettings();
            result.AssignFrom(this);
            result._pageLayout = _pageLayout;
            return result;
        }

        /// <summary>Takes the paper, orientation, margins and printer paper switch of <paramref name="source"/>.</summary>
        public void AssignFrom(C1PageSettings source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            _paperKind = source._paperKind;
            _width = source._width;
            _height = source._height;
            _landscape = source._landscape;
            _leftMargin = source._leftMargin;
            _topMargin = source._topMargin;
            _rightMargin = source._rightMargin;
            _bottomMargin = source._bottomMargin;
            _usePrinterPaperSize = source._usePrinterPaperSize;
        }
    }

    public partial class PageLayout
    {
        /// <summary>Whether the layout defines page columns.</summary>
        public bool HasColumns
        {
            get { return _columns != null && _columns.Count > 0; }
        }
    }

    public partial class PageColumnDef
    {
        /// <summary>The width of a new column (auto: the columns share the page).</summary>
        public const string c_DefWidth = "auto";
        /// <summary>The spacing after a new column.</summary>
        public const string c_DefSpacing = "0.5in";

        /// <summary>A copy of the column (its width and spacing), in no collection.</summary>
        public PageColumnDef Clone()
        {
            PageColumnDef result = new PageColumnDef();
            result._width = _width;
            result._spacing = _spacing;
            return result;
        }
    }

    public partial class PageColumnDefCollection
    {
        /// <summary>A collection of columns owned by no layout (an editor's working copy).</summary>
        public PageColumnDefCollection()
        {
        }

        public PageColumnDef this[int index]
        {
            get { return (PageColumnDef)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }

        /// <summary>Adds a column of the default width and spacing at the end and returns it.</summary>
        public PageColumnDef Add()
        {
            PageColumnDef column = new PageColumnDef();
            Add(column);
            return column;
        }

        public void Insert(int index, PageColumnDef column)
        {
            InsertInt(index, column);
        }
    }

    public abstract partial class LengthBase
    {
        /// <summary>
        /// Parses a length as <see cref="Parse(string)"/>; with <paramref name="throwException"/> false an empty or
        /// invalid string gives null instead of a FormatException.
        /// </summary>
        public static LengthBase Parse(string s, bool throwException)
        {
            if (throwException)
                return Parse(s);
            if (s == null || s.Trim().Length == 0)
                return null;
            try
            {
                return Parse(s);
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}

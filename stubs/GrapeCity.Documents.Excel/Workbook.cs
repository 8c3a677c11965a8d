// Replacement (not the maker's library) for the spreadsheet API's workbook, worksheets and sheet
// parts: each hands the work on to a ClosedXML workbook.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using ClosedXML.Excel.Drawings;
using GrapeCity.Documents.Excel.Drawing;

namespace GrapeCity.Documents.Excel
{
    /// <summary>
    /// A workbook; a new one holds one empty sheet named Sheet1, as a new file does.
    /// </summary>
    public partial class Workbook : IWorkbook
    {
        private XLWorkbook _book;

        public Workbook()
        {
            _book = new XLWorkbook();
            _book.Worksheets.Add("Sheet1");
        }

        internal XLWorkbook Book => _book;

        public IWorksheets Worksheets => new WorksheetCollection(this);

        public IStyleCollection Styles => new StyleCollection(this);

        public void Open(string fileName)
        {
            _book = new XLWorkbook(fileName);
        }

        public void Open(Stream stream)
        {
            _book = new XLWorkbook(stream);
        }

        public void Save(string fileName, SaveFileFormat format)
        {
            CheckFormat(format);
            _book.SaveAs(fileName);
        }

        public void Save(Stream stream, SaveFileFormat format)
        {
            CheckFormat(format);
            _book.SaveAs(stream);
        }

        /// <summary>Colour of a workbook colour: theme colours through the workbook's theme, none as Empty.</summary>
        internal Color ToColor(XLColor color)
        {
            if (color == null || !color.HasValue)
                return Color.Empty;
            switch (color.ColorType)
            {
                case XLColorType.Theme:
                    return ToColor(_book.Theme.ResolveThemeColor(color.ThemeColor));
                case XLColorType.Indexed:
                    // 64 and 65 are the system foreground and background, which have no fixed colour.
                    XLColor indexed;
                    return XLColor.IndexedColors.TryGetValue(color.Indexed, out indexed) ? indexed.Color : Color.Empty;
                default:
                    return color.Color;
            }
        }
    }

    internal class WorksheetCollection : IWorksheets
    {
        private readonly Workbook _owner;

        internal WorksheetCollection(Workbook owner)
        {
            _owner = owner;
        }

        public int Count => _owner.Book.Worksheets.Count;

        public IWorksheet this[int index] => new Worksheet(_owner, _owner.Book.Worksheet(index + 1));

        public IWorksheet this[string name] => new Worksheet(_owner, _owner.Book.Worksheet(name));

        public IWorksheet Add()
        {
            var sheets = _owner.Book.Worksheets;
            int n = sheets.Count + 1;
            while (sheets.Contains("Sheet" + n))
                n++;
            return new Worksheet(_owner, sheets.Add("Sheet" + n));
        }

        public IEnumerator<IWorksheet> GetEnumerator()
        {
            // A copy, so that a sheet may be deleted while the list is walked.
            return _owner.Book.Worksheets.Select(s => (IWorksheet)new Worksheet(_owner, s)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    internal partial class Worksheet : IWorksheet
    {
        /// <summary>
        /// Pixel width of one character of the default font (the widest digit of an 11pt body font);
        /// column widths are stored in such characters.
        /// </summary>
        internal const double CharacterWidthInPixel = 7.0;
        /// <summary>Row heights are stored in points; the screen has 96 pixels per 72 points.</summary>
        internal const double PixelsPerPoint = 96.0 / 72.0;
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;

        internal Worksheet(Workbook book, IXLWorksheet sheet)
        {
            Book = book;
            Sheet = sheet;
        }

        internal Workbook Book { get; }
        internal IXLWorksheet Sheet { get; }

        public string Name { get => Sheet.Name; set => Sheet.Name = value; }

        public IWorkbook Workbook => Book;

        public IRange UsedRange
        {
            get
            {
                var used = Sheet.RangeUsed();
                if (used == null)
                    return null;
                var first = used.RangeAddress.FirstAddress;
                var last = used.RangeAddress.LastAddress;
                return new Range(this, first.RowNumber - 1, first.ColumnNumber - 1,
                    last.RowNumber - first.RowNumber + 1, last.ColumnNumber - first.ColumnNumber + 1, RangeView.Cells);
            }
        }

        public IRange Cells => new Range(this, 0, 0, MaxRows, MaxColumns, RangeView.Cells);
        public IRange Rows => new Range(this, 0, 0, MaxRows, MaxColumns, RangeView.Rows);
        public IRange Columns => new Range(this, 0, 0, MaxRows, MaxColumns, RangeView.Columns);
        public IRange Range => Cells;

        public IWorksheetView SheetView => new WorksheetView(Sheet);
        public IPageSetup PageSetup => new PageSetup(Sheet.PageSetup);
        public IOutline Outline => new Outline(Sheet.Outline);
        public IShapes Shapes => new Shapes(Sheet);

        public double StandardHeightInPixel
        {
            get => Sheet.RowHeight * PixelsPerPoint;
            set => Sheet.RowHeight = value / PixelsPerPoint;
        }

        public double StandardWidthInPixel
        {
            get => Sheet.ColumnWidth * CharacterWidthInPixel;
            set => Sheet.ColumnWidth = value / CharacterWidthInPixel;
        }

        public int FreezeRow => Sheet.SheetView.SplitRow;
        public int FreezeColumn => Sheet.SheetView.SplitColumn;

        public void FreezePanes(int row, int column)
        {
            Sheet.SheetView.Freeze(row, column);
        }

        public void Delete()
        {
            Sheet.Delete();
        }

        public override bool Equals(object obj) => obj is Worksheet other && ReferenceEquals(other.Sheet, Sheet);
        public override int GetHashCode() => Sheet.GetHashCode();
    }

    internal partial class WorksheetView : IWorksheetView
    {
        private readonly IXLWorksheet _sheet;

        internal WorksheetView(IXLWorksheet sheet)
        {
            _sheet = sheet;
        }

        public bool DisplayGridlines { get => _sheet.ShowGridLines; set => _sheet.ShowGridLines = value; }

        /// <summary>
        /// The file keeps a gridline colour only as an index into the legacy palette, which the
        /// spreadsheet package does not write: the colour stays with the sheet while the workbook
        /// is open and is not saved.
        /// </summary>
        public Color GridlineColor
        {
            get => _gridlineColors.TryGetValue(_sheet, out var box) ? box.Color : Color.Empty;
            set
            {
                _gridlineColors.Remove(_sheet);
                _gridlineColors.Add(_sheet, new ColorBox { Color = value });
            }
        }

        private sealed class ColorBox
        {
            public Color Color;
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<IXLWorksheet, ColorBox> _gridlineColors =
            new System.Runtime.CompilerServices.ConditionalWeakTable<IXLWorksheet, ColorBox>();
    }

    internal class PageSetup : IPageSetup
    {
        private readonly IXLPageSetup _setup;

        internal PageSetup(IXLPageSetup setup)
        {
            _setup = setup;
        }

        public PaperSize PaperSize
        {
            // Both number the paper sizes as the file format does.
            get => (PaperSize)(int)_setup.PaperSize;
            set => _setup.PaperSize = value == PaperSize.PaperUser ? XLPaperSize.LetterPaper : (XLPaperSize)(int)value;
        }

        public PageOrientation Orientation
        {
            get => _setup.PageOrientation == XLPageOrientation.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
            set => _setup.PageOrientation = value == PageOrientation.Landscape ? XLPageOrientation.Landscape : XLPageOrientation.Portrait;
        }

        public double LeftMargin { get => _setup.Margins.Left; set => _setup.Margins.Left = value; }
        public double RightMargin { get => _setup.Margins.Right; set => _setup.Margins.Right = value; }
        public double TopMargin { get => _setup.Margins.Top; set => _setup.Margins.Top = value; }
        public double BottomMargin { get => _setup.Margins.Bottom; set => _setup.Margins.Bottom = value; }
    }

    internal class Outline : IOutline
    {
        private readonly IXLOutline _outline;

        internal Outline(IXLOutline outline)
        {
            _outline = outline;
        }

        public SummaryRow SummaryRow
        {
            get => _outline.SummaryVLocation == XLOutlineSummaryVLocation.Top ? SummaryRow.Above : SummaryRow.Below;
            set => _outline.SummaryVLocation = value == SummaryRow.Above ? XLOutlineSummaryVLocation.Top : XLOutlineSummaryVLocation.Bottom;
        }
    }

    internal class Shapes : IShapes
    {
        private readonly IXLWorksheet _sheet;

        internal Shapes(IXLWorksheet sheet)
        {
            _sheet = sheet;
        }

        public void AddPictureInPixel(Stream stream, ImageType type, double left, double top, double width, double height)
        {
            XLPictureFormat format;
            switch (type)
            {
                case ImageType.Bmp: format = XLPictureFormat.Bmp; break;
                case ImageType.Jpeg: format = XLPictureFormat.Jpeg; break;
                case ImageType.Gif: format = XLPictureFormat.Gif; break;
                case ImageType.Tiff: format = XLPictureFormat.Tiff; break;
                case ImageType.Wmf: format = XLPictureFormat.Wmf; break;
                case ImageType.Emf: format = XLPictureFormat.Emf; break;
                default: format = XLPictureFormat.Png; break;
            }
            _sheet.AddPicture(stream, format)
                .MoveTo((int)Math.Round(left), (int)Math.Round(top))
                .WithSize((int)Math.Round(width), (int)Math.Round(height));
        }
    }

    internal class StyleCollection : IStyleCollection
    {
        private readonly Workbook _owner;

        internal StyleCollection(Workbook owner)
        {
            _owner = owner;
        }

        public IStyle this[string name]
        {
            get
            {
                if (name != "Normal")
                    throw new KeyNotFoundException("No workbook style named '" + name + "'.");
                var book = _owner.Book;
                return new StyleAccess(_owner, () => book.Style, apply => apply(book.Style), name, true);
            }
        }
    }
}

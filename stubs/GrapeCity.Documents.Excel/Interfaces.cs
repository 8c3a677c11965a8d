// Replacement (not the maker's library) for the spreadsheet API's interfaces: only the members
// the grids' Excel import/export call. Rows and columns are 0-based, as in that API.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using GrapeCity.Documents.Excel.Drawing;

namespace GrapeCity.Documents.Excel
{
    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
        IStyleCollection Styles { get; }
        void Open(string fileName);
        void Open(Stream stream);
        void Save(string fileName, SaveFileFormat format);
        void Save(Stream stream, SaveFileFormat format);
    }

    public interface IWorksheets : IEnumerable<IWorksheet>
    {
        int Count { get; }
        IWorksheet this[int index] { get; }
        IWorksheet this[string name] { get; }
        /// <summary>Adds a sheet after the last one, named SheetN with the first free N.</summary>
        IWorksheet Add();
    }

    public partial interface IWorksheet
    {
        string Name { get; set; }
        IWorkbook Workbook { get; }
        /// <summary>The cells that hold a value or formula; null for an empty sheet.</summary>
        IRange UsedRange { get; }
        IRange Cells { get; }
        IRange Rows { get; }
        IRange Columns { get; }
        IRange Range { get; }
        IWorksheetView SheetView { get; }
        IPageSetup PageSetup { get; }
        IOutline Outline { get; }
        IShapes Shapes { get; }
        double StandardHeightInPixel { get; set; }
        double StandardWidthInPixel { get; set; }
        int FreezeRow { get; }
        int FreezeColumn { get; }
        void FreezePanes(int row, int column);
        void Delete();
    }

    public partial interface IWorksheetView
    {
        bool DisplayGridlines { get; set; }
        Color GridlineColor { get; set; }
    }

    public interface IPageSetup
    {
        PaperSize PaperSize { get; set; }
        PageOrientation Orientation { get; set; }
        /// <summary>Margins in inches.</summary>
        double LeftMargin { get; set; }
        double RightMargin { get; set; }
        double TopMargin { get; set; }
        double BottomMargin { get; set; }
    }

    public interface IOutline
    {
        SummaryRow SummaryRow { get; set; }
    }

    public interface IStyleCollection
    {
        /// <summary>Named workbook styles; "Normal" is the workbook's default cell style.</summary>
        IStyle this[string name] { get; }
    }

    public interface IFont
    {
        string Name { get; set; }
        bool Bold { get; set; }
        bool Italic { get; set; }
        bool Strikethrough { get; set; }
        /// <summary>Size in points.</summary>
        double Size { get; set; }
        UnderlineType Underline { get; set; }
        Color Color { get; set; }
    }

    public partial interface IInterior
    {
        Color Color { get; set; }
        Pattern Pattern { get; set; }
    }

    /// <summary>The borders of a range or style.</summary>
    public partial interface IBorders
    {
    }

    public interface IStyle
    {
        bool AddIndent { get; set; }
        IBorders Borders { get; }
        bool BuiltIn { get; }
        IFont Font { get; }
        bool FormulaHidden { get; set; }
        HorizontalAlignment HorizontalAlignment { get; set; }
        bool IncludeAlignment { get; set; }
        bool IncludeBorder { get; set; }
        bool IncludeFont { get; set; }
        bool IncludeNumber { get; set; }
        bool IncludePatterns { get; set; }
        bool IncludeProtection { get; set; }
        int IndentLevel { get; set; }
        IInterior Interior { get; }
        bool Locked { get; set; }
        string Name { get; }
        string NumberFormat { get; set; }
        int Orientation { get; set; }
        bool ShrinkToFit { get; set; }
        VerticalAlignment VerticalAlignment { get; set; }
        bool WrapText { get; set; }
        bool Delete();
    }

    public partial interface IRange
    {
        /// <summary>First row and column (0-based) and the size of the range.</summary>
        int Row { get; }
        int Column { get; }
        int RowCount { get; }
        int ColumnCount { get; }

        /// <summary>The n-th row of a row view, column of a column view, else cell (row by row).</summary>
        IRange this[int index] { get; }
        IRange this[int row, int column] { get; }
        IRange this[int row, int column, int rowCount, int columnCount] { get; }
        /// <summary>A1 address relative to this range: "B2", "A1:C3", "5:7" (rows), "B:D" (columns).</summary>
        IRange this[string address] { get; }
        IRange Rows { get; }
        IRange Columns { get; }

        object Value { get; set; }
        /// <summary>The value as the cell's number format shows it.</summary>
        string Text { get; }
        /// <summary>The formula with its leading '=', or an empty string.</summary>
        string Formula { get; set; }

        IFont Font { get; }
        IInterior Interior { get; }
        IBorders Borders { get; }
        bool WrapText { get; set; }
        int Orientation { get; set; }
        HorizontalAlignment HorizontalAlignment { get; set; }
        VerticalAlignment VerticalAlignment { get; set; }
        string NumberFormat { get; set; }
        int IndentLevel { get; set; }
        bool AddIndent { get; set; }
        bool FormulaHidden { get; set; }
        bool Locked { get; set; }
        bool ShrinkToFit { get; set; }

        /// <summary>Row height in points of the first row.</summary>
        double Height { get; }
        /// <summary>Column width in characters of the first column.</summary>
        double Width { get; }
        double RowHeightInPixel { get; set; }
        double ColumnWidthInPixel { get; set; }
        bool Hidden { get; set; }
        /// <summary>On a summary row: false hides the detail rows of its outline group.</summary>
        bool ShowDetail { get; set; }

        /// <summary>The merged block the first cell belongs to, or the cell itself.</summary>
        IRange MergeArea { get; }
        void Merge(bool across);
        void Group();

        string ToJson();
        void FromJson(string json);
    }

    public interface IShapes
    {
        void AddPictureInPixel(Stream stream, ImageType type, double left, double top, double width, double height);
    }
}

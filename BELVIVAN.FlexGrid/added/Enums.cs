// Written from its callers (203's OLAP grid, page, print manager and options): the older WPF grid's enums, with the
// values they name.
using System;

namespace BELVIVAN.FlexGrid
{
    /// <summary>The kinds of cells of the grid (the panel a cell stands in).</summary>
    public enum CellType
    {
        /// <summary>No cell.</summary>
        None,
        /// <summary>A scrollable value cell.</summary>
        Cell,
        /// <summary>A cell of the column headers.</summary>
        ColumnHeader,
        /// <summary>A cell of the row headers.</summary>
        RowHeader,
        /// <summary>A cell of the top-left corner.</summary>
        TopLeft
    }

    /// <summary>Whether the user may drag rows and columns to move them.</summary>
    public enum AllowDragging
    {
        /// <summary>No dragging.</summary>
        None,
        /// <summary>Columns may be dragged.</summary>
        Columns,
        /// <summary>Rows may be dragged.</summary>
        Rows,
        /// <summary>Rows and columns may be dragged.</summary>
        Both
    }

    /// <summary>Whether the user may freeze rows and columns.</summary>
    public enum AllowFreezing
    {
        /// <summary>No freezing.</summary>
        None,
        /// <summary>Columns may be frozen.</summary>
        Columns,
        /// <summary>Rows may be frozen.</summary>
        Rows,
        /// <summary>Rows and columns may be frozen.</summary>
        Both
    }

    /// <summary>Which parts of the grid merge adjacent cells of equal content.</summary>
    [Flags]
    public enum AllowMerging
    {
        /// <summary>No merging.</summary>
        None = 0,
        /// <summary>Value cells merge.</summary>
        Cells = 1,
        /// <summary>Column header cells merge.</summary>
        ColumnHeaders = 2,
        /// <summary>Row header cells merge.</summary>
        RowHeaders = 4,
        /// <summary>All header cells merge.</summary>
        AllHeaders = ColumnHeaders | RowHeaders,
        /// <summary>All cells merge.</summary>
        All = Cells | AllHeaders
    }

    /// <summary>Which headers the grid shows.</summary>
    [Flags]
    public enum HeadersVisibility
    {
        /// <summary>No headers.</summary>
        None = 0,
        /// <summary>Column headers.</summary>
        Column = 1,
        /// <summary>Row headers.</summary>
        Row = 2,
        /// <summary>Both headers.</summary>
        All = Column | Row
    }

    /// <summary>How the user selects cells.</summary>
    public enum SelectionMode
    {
        /// <summary>One cell.</summary>
        Cell,
        /// <summary>A range of cells.</summary>
        CellRange,
        /// <summary>One row.</summary>
        Row,
        /// <summary>A range of rows.</summary>
        RowRange
    }

    /// <summary>How a cell stands to the selection.</summary>
    public enum SelectedState
    {
        /// <summary>Not selected.</summary>
        None,
        /// <summary>In the selection.</summary>
        Selected,
        /// <summary>The cursor cell.</summary>
        Cursor
    }

    /// <summary>How the grid (and the page's other views) is scaled on printed pages.</summary>
    public enum ScaleMode
    {
        /// <summary>At the size of the cells, on as many pages as needed.</summary>
        ActualSize,
        /// <summary>Scaled to the page's width, on as many pages as the height needs.</summary>
        PageWidth,
        /// <summary>Scaled to fit one page.</summary>
        SinglePage,
        /// <summary>Scaled to fit the page keeping its proportions.</summary>
        Fit,
        /// <summary>Stretched to fill the page.</summary>
        Stretch
    }

    /// <summary>The formats the grid saves its content in.</summary>
    public enum FileFormat
    {
        /// <summary>Comma-separated values.</summary>
        Csv,
        /// <summary>Tab-separated text.</summary>
        Text,
        /// <summary>An HTML table.</summary>
        Html
    }
}

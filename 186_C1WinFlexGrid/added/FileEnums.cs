using System;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Formats the grid's LoadGrid and SaveGrid read and write.
    /// </summary>
    public enum FileFormatEnum
    {
        /// <summary>Comma-separated text.</summary>
        TextComma,
        /// <summary>Tab-separated text.</summary>
        TextTab,
        /// <summary>An Excel workbook (.xlsx).</summary>
        Excel,
        /// <summary>Text separated by the first of the grid's ClipSeparators.</summary>
        TextCustom,
    }

    /// <summary>
    /// Options of the grid's load and save calls.
    /// </summary>
    [Flags]
    public enum FileFlags
    {
        /// <summary>Scrollable cells only, with their raw values.</summary>
        None = 0,
        /// <summary>Fixed rows and columns are saved and loaded too.</summary>
        IncludeFixedCells = 1,
        /// <summary>Hidden rows and columns are left out.</summary>
        VisibleOnly = 2,
        /// <summary>Only the selected rows are saved.</summary>
        SelectedRowsOnly = 4,
        /// <summary>Values are saved as the grid shows them (data maps, owner draw).</summary>
        AsDisplayed = 8,
        /// <summary>The grid's merged ranges are saved as merged cells.</summary>
        SaveMergedRanges = 16,
        /// <summary>Merged cells of the sheet become the grid's merged ranges.</summary>
        LoadMergedRanges = 32,
        /// <summary>The workbook format of the Excel files (the only one written).</summary>
        OpenXml = 64,
        /// <summary>Rows with no text, image or check box are left out.</summary>
        ExcludeEmptyRows = 128,
        /// <summary>Frozen rows and columns are not carried over as frozen panes.</summary>
        NoFreezing = 256,
        /// <summary>The grid's outline tree is saved as grouped rows.</summary>
        Outline = 512,
        /// <summary>Only the cells of the selected ranges are saved.</summary>
        SelectedRangesOnly = 1024,
    }
}

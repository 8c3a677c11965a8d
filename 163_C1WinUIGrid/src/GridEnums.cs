/*
 * Declares the enumerations the grid uses for options such as filtering, aggregation, merging,
 * auto-sizing, header visibility, editing state, saving and sort-icon placement.
 */
using System;

namespace C1.WinUI.Grid
{
    public enum FullTextFilterMode
    {
        WhileTyping = 0,
        WhenCompleted = 1,
    }

    public enum GridAggregate
    {
        None = 0,
        Sum = 1,
        Count = 2,
        Average = 3,
        Maximum = 4,
        Minimum = 5,
        Range = 6,
        Std = 7,
        Var = 8,
        StdPop = 9,
        VarPop = 10,
        Custom = 11,
    }

    /// <summary>
    /// Flag combinations: AllHeaders is ColumnHeaders | RowHeaders (2 + 4), and All adds Cells (6 +
    /// 1).
    /// </summary>
    [Flags]
    public enum GridAllowMerging
    {
        None = 0,
        Cells = 1,
        ColumnHeaders = 2,
        RowHeaders = 4,
        AllHeaders = 6,
        All = 7,
    }

    /// <summary>
    /// Both is Headers | Cells (1 + 2).
    /// </summary>
    [Flags]
    public enum GridAutoSizeMode
    {
        None = 0,
        Headers = 1,
        Cells = 2,
        Both = 3,
    }

    /// <summary>
    /// The automation peers treat every value other than Cell as a header.
    /// </summary>
    public enum GridCellType
    {
        Cell = 0,
        ColumnHeader = 1,
        RowHeader = 2,
        TopLeft = 3,
    }

    [Flags]
    public enum GridColumnOptionsMenuVisibility
    {
        Collapsed = 0,
        Visible = 1,
        MouseOver = 4,
    }

    public enum GridDateTimeColumnMode
    {
        Date = 0,
        Time = 1,
    }

    public enum GridDetailVisibilityMode
    {
        ExpandSingle = 0,
        ExpandMultiple = 1,
        Selection = 2,
    }

    public enum GridFileFormat
    {
        Csv = 0,
        Text = 1,
        Html = 2,
    }

    /// <summary>
    /// None is 2 rather than 0, so default(GridGroupRowPosition) is AboveData.
    /// </summary>
    public enum GridGroupRowPosition
    {
        AboveData = 0,
        BelowData = 1,
        None = 2,
    }

    /// <summary>
    /// All is Column | Row (1 + 2).
    /// </summary>
    [Flags]
    public enum GridHeadersVisibility
    {
        None = 0,
        Column = 1,
        Row = 2,
        All = 3,
    }

    internal enum GridMenuItemIcon
    {
        None = 0,
        SelectAll = 1,
        Cut = 2,
        Copy = 3,
        Paste = 4,
        Delete = 5,
        Undo = 6,
    }

    /// <summary>
    /// None is 0 here, so the default value means no new row.
    /// </summary>
    public enum GridNewRowPosition
    {
        None = 0,
        Top = 1,
        Bottom = 2,
    }

    internal enum GridRowEditingState
    {
        Normal = 0,
        Beginning = 1,
        Editing = 2,
        Removing = 3,
        Finishing = 4,
        // The name GridRowHeaderColumn uses for Normal.
        None = Normal,
    }

    /// <summary>
    /// SaveHeaders is 1 + 4 and VisibleOnly is VisibleRows | VisibleColumns (8 + 16). Formatted is
    /// a separate bit, so SaveHeaders | VisibleOnly is 29.
    /// </summary>
    [Flags]
    public enum GridSaveOptions
    {
        None = 0,
        SaveColumnHeaders = 1,
        SaveRowHeaders = 4,
        SaveHeaders = 5,
        VisibleRows = 8,
        VisibleColumns = 16,
        VisibleOnly = 24,
        Formatted = 32,
    }

    public enum GridSortIconPosition
    {
        Left = 0,
        Inline = 1,
        Right = 2,
    }
}

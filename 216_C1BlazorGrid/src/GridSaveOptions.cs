using System;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies save options for Grid's HTML.
    /// </summary>
    [Flags]
    public enum GridSaveOptions
    {
        /// <summary>
        /// No special options.
        /// </summary>
        None = 0x0,
        /// <summary>
        /// The column headers will be saved.
        /// </summary>
        SaveColumnHeaders = 0x1,
        /// <summary>
        /// The row headers will be saved.
        /// </summary>
        SaveRowHeaders = 0x4,
        /// <summary>
        /// Both column and row headers will be saved.
        /// </summary>
        SaveHeaders = 0x5,
        /// <summary>
        /// Only visible rows will be saved.
        /// </summary>
        VisibleRows = 0x8,
        /// <summary>
        /// Only visible columns will be saved.
        /// </summary>
        VisibleColumns = 0x10,
        /// <summary>
        /// Only visible columns and rows will be saved.
        /// </summary>
        VisibleOnly = 0x18,
        /// <summary>
        /// The cell will be formatted according to grid styles.
        /// </summary>
        Formatted = 0x20
    }
}

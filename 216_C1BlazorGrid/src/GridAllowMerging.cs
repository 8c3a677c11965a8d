using System;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies whether cells can be merged.
    /// </summary>
    [Flags]
    public enum GridAllowMerging
    {
        /// <summary>
        /// No cells can be merged.
        /// </summary>
        None = 0,
        /// <summary>
        /// The cells can be merged within a body of the grid.
        /// </summary>
        Cells = 1,
        /// <summary>
        /// The cells can be merged within column headers of the grid.
        /// </summary>
        ColumnHeaders = 1 << 1,
        /// <summary>
        /// The cells can be merged within row headers of the grid.
        /// </summary>
        RowHeaders = 1 << 2,
        /// <summary>
        /// The cells can be merged within both column and row headers of grid.
        /// </summary>
        AllHeaders = ColumnHeaders | RowHeaders,
        /// <summary>
        /// All cells can be merged.
        /// </summary>
        All = Cells | AllHeaders
    }
}

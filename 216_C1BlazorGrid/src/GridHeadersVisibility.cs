using System;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the visibility of grid's headers.
    /// </summary>
    [Flags]
    public enum GridHeadersVisibility
    {
        /// <summary>
        /// No headers are visible.
        /// </summary>
        None = 0,
        /// <summary>
        /// Only column headers are visible.
        /// </summary>
        Column = 1,
        /// <summary>
        /// Only row headers are visible.
        /// </summary>
        Row = 1 << 1,
        /// <summary>
        /// Both column and row headers are visible.
        /// </summary>
        All = Column | Row
    }
}

using System;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies behavior of auto-size when there is no content in header or cells.
    /// </summary>
    [Flags]
    public enum GridAutoSizeMode
    {
        /// <summary>
        /// No headers and cells can be measured.
        /// </summary>
        None = 0,
        /// <summary>
        /// Only headers can be measured.
        /// </summary>
        Headers = 1,
        /// <summary>
        /// Only cells can be measured.
        /// </summary>
        Cells = 1 << 1,
        /// <summary>
        /// Both headers and cells can be measured.
        /// </summary>
        Both = Headers | Cells
    }
}

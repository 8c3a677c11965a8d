using System;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Specifies the lines to display between the cells of a <see cref="C1GridControl"/>.
    /// </summary>
    [Flags]
    public enum GridLinesVisibility
    {
        /// <summary>
        /// Do not display any lines between the cells.
        /// </summary>
        None = 0,
        /// <summary>
        /// Display horizontal lines between the cells.
        /// </summary>
        Horizontal = 1,
        /// <summary>
        /// Display vertical lines between the cells.
        /// </summary>
        Vertical = 2,
        /// <summary>
        /// Display both horizontal and vertical lines between the cells.
        /// </summary>
        All = 3,
        // The name the FlexGrid layer (163) uses for All.
        Both = All
    }
}

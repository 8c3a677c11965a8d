using System;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the option button visibility of the grid column.
    /// </summary>
    [Flags]
    public enum GridColumnOptionsMenuVisibility
    {
        /// <summary>
        /// Option button is collapsed.
        /// </summary>
        Collapsed = 0,
        /// <summary>
        /// The name the column header cell uses for Collapsed.
        /// </summary>
        Hidden = Collapsed,
        /// <summary>
        /// Option button is always visible.
        /// </summary>
        Visible = 1,
        /// <summary>
        /// Option button is visible when the mouse is over the column header.
        /// </summary>
        MouseOver = 1 << 2,
        /// <summary>
        /// Option button is visible when module decides it is appropriate.
        /// </summary>
        Auto = 1 << 3
    }
}

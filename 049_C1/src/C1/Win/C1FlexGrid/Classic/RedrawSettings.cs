namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Determines how the grid is redrawn. 
    /// </summary>
    public enum RedrawSettings
    {
        /// <summary>
        /// Disables redraw.
        /// </summary>
        flexRDNone,
        /// <summary>
        /// Redraws directly on the screen
        /// </summary>
        flexRDDirect,
        /// <summary>
        /// Redraws offscreen (this option is faster) 
        /// </summary>
        flexRDBuffered
    }
}

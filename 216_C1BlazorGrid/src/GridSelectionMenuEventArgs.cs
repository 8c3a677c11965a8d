namespace C1.Blazor.Grid
{
    /// <summary>
    /// Provides the argument for loading selection menu event.
    /// </summary>
    public class GridSelectionMenuEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// Create an instance of <see cref="GridSelectionMenuEventArgs"/>.
        /// </summary>
        public GridSelectionMenuEventArgs(GridSelectionMenu menu, GridCellType cellType, GridCellRange range) 
            : base(false, cellType, range)
        {
            Menu = menu;
        }
        /// <summary>
        /// Gets the instance of<see cref="GridSelectionMenu"/>.
        /// </summary>
        public GridSelectionMenu Menu { get; private set; }
    }
}

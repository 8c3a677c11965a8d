using C1.Blazor.Core;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Provides the argument for cell and selection change events.
    /// </summary>
    public class GridCellRangeEventArgs : CancelEventArgs
    {
        /// <summary>
        /// cancellable is passed straight to CancelEventArgs.
        /// </summary>
        internal GridCellRangeEventArgs(bool cancellable, GridCellType cellType, GridCellRange range)
            : base(cancellable)
        {
            CellType = cellType;
            CellRange = range;
        }

        /// <summary>
        /// Gets the type of the cells within the area the event relates to.
        /// </summary>
        public GridCellType CellType { get; private set; }
        /// <summary>
        /// Gets the selected cells is the event relates to.
        /// </summary>
        public GridCellRange CellRange { get; private set; }
    }
}

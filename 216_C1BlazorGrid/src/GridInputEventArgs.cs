using C1.Blazor.Core;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Provides the argument for keyboard events.
    /// </summary>
    public class GridInputEventArgs : GridCellRangeEventArgs
    {
        internal GridInputEventArgs(bool cancelable, GridCellType cellType, GridCellRange range, C1TappedEventArgs e) 
            : base(cancelable, cellType, range)
        {
            // Keeps the originating tap for handlers to inspect.
            Event = e;
        }
        
        /// <summary>
        /// Gets the source event for the input event.
        /// </summary>
        public C1TappedEventArgs Event { get; private set; }
    }
}

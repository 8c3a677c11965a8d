using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Provides the argument for <see cref="C1GridControl.StartingCellEdit"/> and 
    /// <see cref="C1GridControl.CellEditEnding"/> events.
    /// </summary>
    public class GridCellEditEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// Defaults to no editor and no discard. CancelEdits is fixed when the args are created.
        /// </summary>
        internal GridCellEditEventArgs(bool cancellable, GridCellType cellType, GridCellRange range, ComponentBase? editor = null, bool cancelEdits = false)
            : base(cancellable, cellType, range)
        {
            Editor = editor;
            CancelEdits = cancelEdits;
        }

        /// <summary>
        /// Gets whether to discard changes of the row associated with the event.
        /// </summary>
        public bool CancelEdits { get; private set; }

        /// <summary>
        /// Gets the editor that is to be shown or is already active for the cell that is being edited.
        /// </summary>
        public ComponentBase? Editor { get; internal set; }
    }
}

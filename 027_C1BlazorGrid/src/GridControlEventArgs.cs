using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Arguments of the <see cref="GridControl.BeginningEdit"/>/<see cref="GridCellPanel.CommittedEdit"/> event.
    /// </summary>
    public class GridControlEditEventArgs : GridControlRangeEventArgs
    {
        /// <summary>
        /// Editor and CancelEdits default to null and false, so callers that only signal an edit
        /// can omit them.
        /// </summary>
        internal GridControlEditEventArgs(bool cancellable, GridControlRange range, ComponentBase? editor = null, bool cancelEdits = false) : base(cancellable, range)
        {
            Editor = editor;
            CancelEdits = cancelEdits;
        }

        /// <summary>
        /// Gets a value indicating whether editor must be removed and edits canceled.
        /// </summary>
        public bool CancelEdits
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets an optional editor component.
        /// </summary>
        public ComponentBase? Editor
        {
            get;
            // Settable inside the assembly, so the grid can attach or replace the editor after the
            // arguments are created.
            internal set;
        }
    }

    /// <summary>
    /// Arguments of the <see cref="GridControl.PreviewingWheel"/>/<see cref="GridControl.Scrolling"/>/
    /// <see cref="GridControl.Scrolled"/>/<see cref="GridControl.PreviewingScroll"/> event.
    /// </summary>
    public class GridControlRangeEventArgs : CancelEventArgs
    {
        internal GridControlRangeEventArgs(bool cancellable, GridControlRange range) : base(cancellable)
        {
            CellRange = range;
        }

        /// <summary>
        /// Gets the last clicked(tapped) or being edited cell range. Not all events supports this property so it can have default value.
        /// </summary>
        public GridControlRange CellRange
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Arguments of the <see cref="GridControl.PreviewingClick"/>/<see cref="GridControl.PreviewingWheel"/> events.
    /// </summary>
    public class GridControlInputEventArgs : GridControlRangeEventArgs
    {
        internal GridControlInputEventArgs(bool cancelable, GridControlRange range, GaldaZoEventArgs e) : base(cancelable, range)
        {
            Event = e;
        }

        /// <summary>
        /// Gets a Galdazo event arguments.
        /// </summary>
        public GaldaZoEventArgs Event
        {
            get;
            private set;
        }
    }
    /// <summary>
    /// Arguments of the <see cref="GridControl.PreviewingSecondaryAction"/>/<see cref="GridControl.SecondaryActioned"/>/
    /// <see cref="GridControl.BeginningEdit"/>/<see cref="GridCellPanel.CommittedEdit"/> events.
    /// </summary>
    public class GridControlTapEventArgs : GridControlInputEventArgs
    {
        internal GridControlTapEventArgs(bool cancelable, GridControlRange range, C1TappedEventArgs e) : base(cancelable, range, e)
        {
            // Stores the same object as the base Event, typed as C1TappedEventArgs. A handler
            // holding this type reads the tapped arguments without a cast.
            Event = e;
        }

        /// <summary>
        /// Gets a C1 tapped event arguments.
        /// </summary>
        public new C1TappedEventArgs Event
        {
            get;
            private set;
        }
    }
}

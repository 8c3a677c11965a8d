using System;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Provides data for an event that can be cancelled.
    /// </summary>
    public class CancelEventArgs : EventArgs
    {
        private bool _cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelEventArgs"/> class.
        /// </summary>
        /// <param name="cancellable">Whether the event can be cancelled.</param>
        public CancelEventArgs(bool cancellable)
        {
            // Fixed for the lifetime of the instance, so the rule in Cancel cannot change after a
            // handler runs.
            Cancellable = cancellable;
        }

        /// <summary>
        /// Gets a value indicating whether the event can be cancelled.
        /// </summary>
        public bool Cancellable { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be cancelled.
        /// </summary>
        public bool Cancel
        {
            get => _cancel;
            set
            {
                if (Cancellable)
                {
                    // Only stored while Cancellable is true; otherwise the assignment is silently
                    // ignored, so Cancel stays false and handlers cannot veto a non-cancellable
                    // event.
                    _cancel = value;
                }
            }
        }
    }


    /// <summary>
    /// Provides data for events that involve a <see cref="GridControlRange"/>
    /// type and can be cancelled.
    /// </summary>
    public class GridControlRangeEventArgs : CancelEventArgs
    {
        internal GridControlRangeEventArgs(bool cancellable, GridControlRange range) : base(cancellable)
        {
            CellRange = range;
        }

        /// <summary>
        /// Gets a <see cref="GridControlRange"/> value that represents the cell range
        /// associated with the event.
        /// </summary>
        public GridControlRange CellRange { get; private set; }

    }

    /// <summary>
    /// Provides data for cancellable editing events that involve a <see cref="GridControlRange"/>
    /// and an editor.
    /// </summary>
    public class GridControlEditEventArgs : GridControlRangeEventArgs
    {
        internal GridControlEditEventArgs(bool cancellable, GridControlRange range, Microsoft.UI.Xaml.FrameworkElement editor = null, bool cancelEdits = false) : base(cancellable, range)
        {
            Editor = editor;
            CancelEdits = cancelEdits;
        }

        /// <summary>
        /// Fixed at construction; reports whether the edits made in the editor were discarded
        /// rather than committed.
        /// </summary>
        public bool CancelEdits { get; private set; }

        /// <summary>
        /// May be null, since the constructor defaults editor to null; the internal setter lets the
        /// grid attach the editor after construction.
        /// </summary>
        public Microsoft.UI.Xaml.FrameworkElement Editor { get; internal set; }
    }

    /// <summary>
    /// Provides data for cancellable events that correspond to user input.
    /// </summary>
    public class GridControlInputEventArgs : GridControlRangeEventArgs
    {
        internal GridControlInputEventArgs(bool cancelable, GridControlRange range, Core.GaldaZoEventArgs e) : base(cancelable, range) {
            Event = e;
        }

        public Core.GaldaZoEventArgs Event { get; private set; }
    }

    /// <summary>
    /// Provides data for cancellable tapped events that correspond to user input.
    /// </summary>
    public class GridControlTapEventArgs : GridControlInputEventArgs
    {
        internal GridControlTapEventArgs(bool cancelable, GridControlRange range, Core.C1TappedEventArgs e): base(cancelable, range, e) {
            // The base constructor already stored e in the hidden base property; this sets the new
            // property so both views agree.
            Event = e;
        }

        /// <summary>
        /// Hides the base Event with the tapped type; both properties hold the same object, so
        /// reading through a GridControlInputEventArgs reference still returns the same instance.
        /// </summary>
        public new Core.C1TappedEventArgs Event { get; private set; }
    }
}

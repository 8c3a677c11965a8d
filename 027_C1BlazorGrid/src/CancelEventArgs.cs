using System;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Arguments of cancelable event.
    /// </summary>
    public class CancelEventArgs : EventArgs
    {
        /// <summary>
        /// Backing field for Cancel, so the setter can drop writes when the event is not
        /// cancellable.
        /// </summary>
        private bool _cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelEventArgs"/> class.
        /// </summary>
        /// <param name="cancellable">A value indicating whether the event is cancellable.</param>
        public CancelEventArgs(bool cancellable)
        {
            Cancellable = cancellable;
        }

        /// <summary>
        /// Gets a value indicating whether the event is cancellable.
        /// </summary>
        public bool Cancellable
        {
            get;
            // Fixed at construction, so cancellability cannot change while handlers run.
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be canceled.
        /// This property is always false for non-cancellable event.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return _cancel;
            }
            set
            {
                // Writes are silently ignored rather than throwing, so Cancel stays false for a
                // non-cancellable event whatever a handler assigns.
                if (Cancellable)
                {
                    _cancel = value;
                }
            }
        }
    }
}

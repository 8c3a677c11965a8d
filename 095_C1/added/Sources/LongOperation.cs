// The progress event of a document source's long operations (C1DocumentSource.LongOperation), in no part:
// written from its callers; the delegate stands in the WPF edition's Interfaces.cs (075).
using System;

namespace C1.Win.Document
{
    /// <summary>
    /// Progress of a long operation of a document source; a handler may cancel it where that is allowed.
    /// </summary>
    public class LongOperationEventArgs : EventArgs
    {
        private readonly double _complete;
        private readonly bool _canCancel;
        private bool _cancel;

        public LongOperationEventArgs(double complete, bool canCancel)
        {
            _complete = complete;
            _canCancel = canCancel;
        }

        /// <summary>Gets the part of the operation done, from 0 to 1.</summary>
        public double Complete
        {
            get { return _complete; }
        }

        /// <summary>Gets whether the operation can be cancelled.</summary>
        public bool CanCancel
        {
            get { return _canCancel; }
        }

        /// <summary>Gets or sets whether to cancel the operation (honoured only when <see cref="CanCancel"/>).</summary>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }

    /// <summary>Handles <see cref="C1DocumentSource.LongOperation"/>.</summary>
    public delegate void LongOperationEventHandler(object sender, LongOperationEventArgs e);
}

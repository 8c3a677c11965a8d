/*
 * Event data for a failed viewer operation. It carries the exception, the operation kind, a
 * status-bar message that handlers may change, and flags handlers may set.
 */
using System;
using BELVIVAN.Document;
using BELVIVAN.Viewer.Resources;

namespace BELVIVAN.Viewer
{
    public class OperationErrorEventArgs : EventArgs
    {
        private Exception _ex;
        private FlexViewerErrorOperation _operation;
        private string _statusText;
        private bool _throwException;
        private bool _handled;

        public OperationErrorEventArgs(FlexViewerPane fvp, Exception ex, FlexViewerErrorOperation operation)
        {
            _ex = ex;
            _operation = operation;
            // Only one level is unwrapped: the inner exception's message is used when present,
            // otherwise the outer one.
            if (ex.InnerException != null)
            {
                _statusText = ex.InnerException.Message;
            }
            else
            {
                _statusText = ex.Message;
            }
            // The chosen message is wrapped with the ErrorFmt resource string, so the status text
            // is always the formatted form.
            _statusText = string.Format(Resources.Resources.ErrorFmt, _statusText);
        }

        public Exception Exception
        {
            get { return _ex; }
        }

        public FlexViewerErrorOperation Operation
        {
            get { return _operation; }
        }

        public string StatusText
        {
            get { return _statusText; }
            set { _statusText = value; }
        }

        public bool ThrowException
        {
            get { return _throwException;}
            set { _throwException = value;}
        }

        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }
    }
}

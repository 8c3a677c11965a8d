/*
 * Carries the data for one auto-complete step: a cancelable event argument that holds the typed
 * text, the completed text and a handled flag. The two strings start empty and the flag starts
 * false.
 */
using System.ComponentModel;

namespace C1.Win.Input
{
    internal class AutoCompletingEventArgs : CancelEventArgs
    {
        private bool _handled;
        private string _completeText = string.Empty;
        private string _text = string.Empty;

        public AutoCompletingEventArgs()
        {
        }

        public AutoCompletingEventArgs(string text)
        {
            // A null passed here is stored as it is, replacing the empty-string default. Each
            // setter below assigns only when the new value differs, so an equal value leaves the
            // field untouched.
            _text = text;
        }

        public string CompleteText
        {
            get
            {
                return _completeText;
            }
            set
            {
                if (_completeText != value)
                {
                    _completeText = value;
                }
            }
        }

        public bool Handled
        {
            get
            {
                return _handled;
            }
            set
            {
                if (_handled != value)
                {
                    _handled = value;
                }
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    _text = value;
                }
            }
        }
    }
}

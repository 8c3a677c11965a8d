// The two event argument classes Delegates.cs names. They stand, with the same members, in the WPF edition's
// EventArgs.cs (075), but that file also holds ExportCompletedEventArgs (-> ExportFilter -> ExportProvider,
// which names every export filter) and ParameterValidationError (-> Parameter -> C1DocumentSource), so it
// can only join with the document source and the exports; then this file goes and 075's is compiled.
using System;

namespace C1.Win.Document
{
    /// <summary>Pages from <see cref="StartIndex"/> on, <see cref="Count"/> of them, have been loaded.</summary>
    public class PagesLoadedEventArgs : EventArgs
    {
        private int _startIndex;
        private int _count;

        public PagesLoadedEventArgs(int startIndex)
            : this(startIndex, 1)
        {
        }

        public PagesLoadedEventArgs(int startIndex, int count)
        {
            _startIndex = startIndex;
            _count = count;
        }

        public int StartIndex
        {
            get { return _startIndex; }
        }

        public int Count
        {
            get { return _count; }
        }
    }

    /// <summary>Access to <see cref="Path"/> was denied; a handler sets <see cref="Retry"/> to try again.</summary>
    public class SecurityErrorEventArgs : EventArgs
    {
        private string _path;
        private bool _retry;
        private int _failedAttemptCount;

        public SecurityErrorEventArgs(string path, int failedAttemptCount)
        {
            _path = path;
            _failedAttemptCount = failedAttemptCount;
        }

        public string Path
        {
            get { return _path; }
        }

        public int FailedAttemptCount
        {
            get { return _failedAttemptCount; }
        }

        public bool Retry
        {
            get { return _retry; }
            set { _retry = value; }
        }
    }
}

// The document source's log (C1DocumentSource.Log, AddToLog), in no part: written from its callers.
using System;
using System.Collections.Generic;

namespace C1.Win.Document
{
    /// <summary>
    /// One entry of a document source's log: its severity, the exception that caused it (if any) and its message.
    /// </summary>
    public class LogEntry
    {
        private readonly LogEntrySeverity _severity;
        private readonly Exception _exception;
        private readonly string _message;

        internal LogEntry(LogEntrySeverity severity, Exception exception, string message)
        {
            _severity = severity;
            _exception = exception;
            _message = message;
        }

        /// <summary>Gets the severity of the entry.</summary>
        public LogEntrySeverity Severity
        {
            get { return _severity; }
        }

        /// <summary>Gets the exception logged, or null.</summary>
        public Exception Exception
        {
            get { return _exception; }
        }

        /// <summary>Gets the message of the entry.</summary>
        public string Message
        {
            get { return _message; }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", _severity, _message);
        }
    }

    /// <summary>
    /// The entries logged by a document source during its last operation.
    /// </summary>
    public class LogEntryList : List<LogEntry>
    {
        internal LogEntry Add(LogEntrySeverity severity, Exception exception, string message)
        {
            LogEntry entry = new LogEntry(severity, exception, message);
            Add(entry);
            return entry;
        }

        /// <summary>Gets whether any entry has the Error or Critical severity.</summary>
        public bool HasErrors
        {
            get { return Exists(e => e.Severity == LogEntrySeverity.Error || e.Severity == LogEntrySeverity.Critical); }
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using BELVIVAN.Document.Export;

namespace BELVIVAN.Document
{
    #region PagesLoaded

    /// <summary>
    /// Provides data for the <see cref="C1DocumentSource.PagesLoaded"/> event.
    /// </summary>
    public class PagesLoadedEventArgs : EventArgs
    {
        private int _startIndex;
        private int _count;

        /// <summary>
        /// Initializes a new instance of the <see cref="PagesLoadedEventArgs"/> class.
        /// </summary>
        /// <param name="startIndex">Index of the first page that has changed.</param>
        public PagesLoadedEventArgs(int startIndex)
            : this(startIndex, 1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PagesLoadedEventArgs"/> class.
        /// </summary>
        /// <param name="startIndex">Index of the first page that has changed.</param>
        /// <param name="count">Effected pages count.</param>
        public PagesLoadedEventArgs(int startIndex, int count)
        {
            // No range check: a negative index or a zero or negative count is stored as given.
            _startIndex = startIndex;
            _count = count;
        }

        /// <summary>
        /// Gets the index of first page that has been calculated.
        /// </summary>
        public int StartIndex
        {
            get { return _startIndex; }
        }

        /// <summary>
        /// Gets the effected pages count.
        /// </summary>
        public int Count
        {
            get { return _count; }
        }
    }

    #endregion

    #region DocumentSourceException

    /// <summary>
    /// Represents the error that occurs when executing document source operations.
    /// </summary>
    public class C1DocumentSourceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DocumentSourceException"/> class.
        /// </summary>
        /// <param name="message">A string containing message describing exception.</param>
        public C1DocumentSourceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DocumentSourceException"/> class.
        /// </summary>
        /// <param name="format">Composite format string (message).</param>
        /// <param name="args">Format argument</param>
        public C1DocumentSourceException(string format, params object[] args)
            : this(String.Format(format, args))
        {
        }
    }

    #endregion

    #region DocumentSourceFeatures

    /// <summary>
    /// Provides information about the supported features of the concrete document source.
    /// </summary>
    public abstract class C1DocumentSourceFeatures
    {
        /// <summary>
        /// Indicates whether the document source supports paginated navigation mode.
        /// </summary>
        public abstract bool SupportsPaginated { get; }

        /// <summary>
        /// Indicates whether the document source supports non-paginated navigation mode.
        /// </summary>
        public abstract bool SupportsNonPaginated { get; }

        /// <summary>
        /// Indicates whether the document source supports text search in paginated mode.
        /// </summary>
        public abstract bool SupportsTextSearchInPaginatedMode { get; }

        /// <summary>
        /// Indicates whether the document source supports text selection in paginated mode.
        /// </summary>
        public abstract bool SupportsTextSelectionInPaginatedMode { get; }

        /// <summary>
        /// Indicates whether the document source supports page settings (size, orientation, margins).
        /// </summary>
        public virtual bool SupportsPageSettings { get { return true; } }
    }

    #endregion

    #region ParameterValidationError

    /// <summary>
    /// Provides information about a parameter error.
    /// </summary>
    public class ParameterValidationError
    {
        private Parameter _parameter;
        private object _value;
        private string _errorMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterValidationError"/> class.
        /// </summary>
        /// <param name="parameter">The parameter with error.</param>
        /// <param name="value">The value that has been tried to be assigned to the parameter.</param>
        /// <param name="errorMessage">An error message for the parameter with error.</param>
        public ParameterValidationError(Parameter parameter, object value, string errorMessage)
        {
            _parameter = parameter;
            _value = value;
            _errorMessage = errorMessage;
        }

        /// <summary>
        /// Gets the parameter with error.
        /// </summary>
        public Parameter Parameter
        {
            get { return _parameter; }
        }

        /// <summary>
        /// Gets the value that has been tried to be assigned to the parameter.
        /// </summary>
        public object Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets an error message for the parameter with error.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
        }
    }

    #endregion

    #region BookmarkPosition

    /// <summary>
    /// Represents a position in a document with bookmark.
    /// </summary>
    public class C1BookmarkPosition
    {
        private int _pageIndex;
        private System.Windows.Rect _pageBounds;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BookmarkPosition"/> class.
        /// </summary>
        /// <param name="pageIndex">The index of the page with the bookmark.</param>
        public C1BookmarkPosition(int pageIndex, System.Windows.Rect pageBounds)
        {
            _pageIndex = pageIndex;
            _pageBounds = pageBounds;
        }

        /// <summary>
        /// Gets the index of the page with the bookmark.
        /// </summary>
        public int PageIndex
        {
            get { return _pageIndex; }
        }

        /// <summary>
        /// Gets the bounds of the bookmark on the page.
        /// </summary>
        public System.Windows.Rect PageBounds
        {
            get { return _pageBounds; }
        }
    }

    #endregion

    #region SecurityEventArgs

    /// <summary>
    /// Represents the exception that is thrown when a security error occurs during DocumentReport.
    /// </summary>
    public class SecurityException : Exception
    {
        private string _path;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityException"/> class.
        /// </summary>
        /// <param name="path">Path to item.</param>
        /// <param name="ex">Inner exception.</param>
        public SecurityException(string path, System.Exception ex)
            : base(null, ex)
        {
            // The message is passed as null, so Exception supplies its default text and the path
            // is kept only in Path.
            _path = path;
        }

        /// <summary>
        /// Gets the path to the element.
        /// </summary>
        public string Path
        {
            get { return _path; }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1DocumentSource.SecurityError"/> event.
    /// </summary>
    public class SecurityErrorEventArgs : EventArgs
    {
        private string _path;
        /// <summary>
        /// Starts false; the check is retried only if a handler sets it to true.
        /// </summary>
        private bool _retry;
        private int _failedAttemptCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityErrorEventArgs"/> class.
        /// </summary>
        /// <param name="path">Path to file or folder for which the security check failed.</param>
        /// <param name="failedAttemptCount">The number of security check failed attempts.</param>
        public SecurityErrorEventArgs(string path, int failedAttemptCount)
        {
            _path = path;
            _failedAttemptCount = failedAttemptCount;
        }

        /// <summary>
        /// Gets the path to file or folder for which the security check failed.
        /// </summary>
        public string Path
        {
            get { return _path; }
        }

        /// <summary>
        /// Gets the number of security check failed attempts.
        /// </summary>
        public int FailedAttemptCount
        {
            get { return _failedAttemptCount; }
        }

        /// <summary>
        /// Gets or sets the value that indicates whether to retry the security check operation.
        /// </summary>
        public bool Retry
        {
            get { return _retry; }
            set { _retry = value; }
        }
    }

    #endregion

    #region ExecuteActionCompletedEventArgs

    /// <summary>
    /// Provides data for the <see cref="C1DocumentSource.ExecuteActionCompleted"/> event.
    /// </summary>
    public class ExecuteActionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private C1BookmarkPosition _position;
        private C1DocumentAction _action;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteActionCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="action">The action that was executed.</param>
        /// <param name="position">The bookmark position, if action performed successfully.</param>
        /// <param name="error">Any error that occurred during the asynchronous operation.</param>
        /// <param name="cancelled">true if the operation was canceled.</param>
        public ExecuteActionCompletedEventArgs(C1DocumentAction action, C1BookmarkPosition position, Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            _position = position;
            _action = action;
        }

        /// <summary>
        /// Gets the bookmark position.
        /// </summary>
        public C1BookmarkPosition Position
        {
            get
            {
                // Throws when the operation failed or was cancelled, so handlers must check Error
                // and Cancelled before reading the position; Action stays readable either way.
                RaiseExceptionIfNecessary();
                return _position;
            }
        }

        /// <summary>
        /// Gets the action that was executed.
        /// </summary>
        public C1DocumentAction Action
        {
            get { return _action; }
        }
    }

    #endregion

    #region ValidateParametersCompletedEventArgs

    /// <summary>
    /// Provides data for the <see cref="C1DocumentSource.ValidateParametersCompleted"/> event.
    /// </summary>
    public class ValidateParametersCompletedEventArgs : AsyncCompletedEventArgs
    {
        private List<ParameterValidationError> _parameterErrors;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidateParametersCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="errors">List of errors associated with invalid parameters.</param>
        /// <param name="error">Any error that occurred during the asynchronous operation.</param>
        /// <param name="cancelled">true if the operation was canceled.</param>
        public ValidateParametersCompletedEventArgs(List<ParameterValidationError> errors, Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            _parameterErrors = errors;
        }

        /// <summary>
        /// Gets the list of errors associated with invalid parameters.
        /// </summary>
        public List<ParameterValidationError> Errors
        {
            get
            {
                // Throws on error or cancellation instead of returning a partial list; the list
                // may also be null if none was passed.
                RaiseExceptionIfNecessary();
                return _parameterErrors;
            }
        }
    }

    #endregion

    #region GetPageCompletedEventArgs

    /// <summary>
    /// Provides data for the <see cref="C1DocumentSource.GetPageCompleted"/> event.
    /// </summary>
    public class GetPageCompletedEventArgs : AsyncCompletedEventArgs
    {
        private int _pageIndex;
        private C1Page _page;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetPageCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="pageIndex">The recieved page index.</param>
        /// <param name="page">The returned page instance.</param>
        /// <param name="error">Any error that occurred during the asynchronous operation.</param>
        /// <param name="cancelled">true if the operation was canceled.</param>
        public GetPageCompletedEventArgs(int pageIndex, C1Page page, Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            _pageIndex = pageIndex;
            _page = page;
        }

        /// <summary>
        /// Gets the recieved page index.
        /// </summary>
        public int PageIndex
        {
            // Readable even after a failure or cancellation, unlike Page, so a handler can tell
            // which request finished.
            get { return _pageIndex; }
        }

        /// <summary>
        /// Gets the returned page instance.
        /// </summary>
        public C1Page Page
        {
            get
            {
                // Throws on error or cancellation; check Error and Cancelled first.
                RaiseExceptionIfNecessary();
                return _page;
            }
        }
    }

    #endregion

    #region GetLinkTargetPositionCompletedEventArgs

    /// <summary>
    /// Provides data for the <see cref="C1DocumentSource.GetLinkTargetPositionCompleted"/> event.
    /// </summary>
    public class GetLinkTargetPositionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private C1LinkTargetBase _linkTarget;
        private C1BookmarkPosition _position;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLinkTargetPositionCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="linkTarget">The read link target.</param>
        /// <param name="position">The result bookmark position.</param>
        /// <param name="error">Any error that occurred during the asynchronous operation.</param>
        /// <param name="cancelled">true if the operation was cancelled.</param>
        public GetLinkTargetPositionCompletedEventArgs(C1LinkTargetBase linkTarget, C1BookmarkPosition position, Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            _linkTarget = linkTarget;
            _position = position;
        }

        /// <summary>
        /// Gets the current link target.
        /// </summary>
        public C1LinkTargetBase LinkTarget
        {
            // Readable even after failure, so the handler can still see which target was being
            // resolved.
            get { return _linkTarget; }
        }

        /// <summary>
        /// Gets the bookmark position.
        /// </summary>
        public C1BookmarkPosition Position
        {
            get
            {
                // Throws on error or cancellation, like the other Position getters.
                RaiseExceptionIfNecessary();
                return _position;
            }
        }
    }
    #endregion

    #region ExportCompletedEventArgs

    /// <summary>
    /// Provides data for the <see cref="BELVIVAN.Document.C1DocumentSource.ExportCompleted"/> event.
    /// </summary>
    public class ExportCompletedEventArgs : AsyncCompletedEventArgs
    {
        private ExportFilter _exporter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="exporter">The exporter used in export operation.</param>
        /// <param name="error">Any error that occurred during the asynchronous operation.</param>
        /// <param name="cancelled">true if the operation was cancelled.</param>
        public ExportCompletedEventArgs(ExportFilter exporter, Exception error, bool cancelled) : base(error, cancelled, null)
        {
            _exporter = exporter;
        }

        /// <summary>
        /// Gets the exporter used in export operation.
        /// </summary>
        public ExportFilter Exporter
        {
            // Does not call RaiseExceptionIfNecessary, so the exporter can be read even when the
            // export failed or was cancelled.
            get
            {
                return _exporter;
            }
        }
    }
    #endregion
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace C1.Data
{
    /// <summary>
    /// <see cref="EventArgs" /> that are passed by a <see cref="ClientView{T}" /> to its <see cref="ClientView{T}.Loaded" /> event.
    /// </summary>
    public class ClientViewLoadedEventArgs : EventArgs
    {
        /// <summary>
        /// These values are fixed at construction and are only read afterwards.
        /// </summary>
        int _totalItemCount;
        Exception _error;
        IEnumerable _items;

        /// <summary>
        /// Gets the number of total items loaded in the view.
        /// </summary>
        /// <remarks>This property is only useful for sources that support server paging.</remarks>
        public int TotalItemCount
        {
            get { return _totalItemCount; }
        }

        /// <summary>
        /// Gets the exception that occured during loading the view (might be <c>null</c>).
        /// </summary>
        public Exception Error
        {
            get { return _error; }
        }

        /// <summary>
        /// Indicates whether the load operation resulted in an error.
        /// </summary>
        public bool HasError
        {
            // Error is null on success, so HasError is false for a successful load.
            get { return Error != null; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="Error" /> has been handled.
        /// </summary>
        public bool IsErrorHandled { get; private set; }

        /// <summary>
        /// If an error has occurred the client view can use this method to determine whether to abort
        /// validation or propagate the original error.
        /// </summary>
        public void MarkErrorAsHandled()
        {
            // The flag is one-way. Once an error is marked handled, it cannot be unmarked.
            IsErrorHandled = true;
        }

        /// <summary>
        /// Gets the items returned by the load operation.
        /// </summary>
        public IEnumerable Items
        {
            get { return _items; }
        }
        
        /// <summary>
        /// Gets the validation errors of SubmitChanged operation. If the submit was successful this 
        /// collection will be empty.
        /// </summary>
        internal IEnumerable<ValidationResult> ValidationErrors { get; private set; }

        internal static ClientViewLoadedEventArgs FromQueryResult<T>(IQueryResult<T> result)
        {
            return new ClientViewLoadedEventArgs(result.Items, result.TotalItemCount, result.Error, result.ValidationErrors);
        }

        internal ClientViewLoadedEventArgs(IEnumerable items, int totalItemCount, Exception error, IEnumerable<ValidationResult> validationErrors = null)
        {
            _items = items;
            _totalItemCount = totalItemCount;
            _error = error;
            // A null list becomes an empty sequence, so consumers can enumerate ValidationErrors
            // without a null check.
            ValidationErrors = validationErrors ?? Enumerable.Empty<ValidationResult>();
        }
    }
}

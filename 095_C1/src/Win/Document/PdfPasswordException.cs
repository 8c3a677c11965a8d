using System;
#nullable enable

namespace C1.Win.Document
{
    /// <summary>
    /// Thrown by loading in place of the library's own password exception, so callers catch a type
    /// from this namespace; the library exception stays as the inner exception.
    /// </summary>
    public class PdfPasswordException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPasswordException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">
        ///     The error message that explains the reason for the exception.
        /// </param>
        /// <param name="innerException">
        ///     The exception that is the cause of the current exception, or a <see langword="null" /> reference if no inner exception is specified.
        /// </param>
        public PdfPasswordException(string? message, Exception? innerException) : base(message, innerException) { }
    }
}

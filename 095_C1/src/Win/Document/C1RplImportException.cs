using System;

namespace C1.Win.Document
{
    /// <summary>
    /// The exception that is thrown when an exception occurs with RPL document loading.
    /// </summary>
    public class C1RplImportException : C1DocumentSourceException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.Document.C1RplImportException"/> class with the specified error message.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public C1RplImportException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.Document.C1RplImportException"/>class with the specified formatted error message.
        /// </summary>
        /// <param name="format">
        ///     A <see cref="String"/> that contains zero or more format specifications.
        /// </param>
        /// <param name="args">
        ///     An <see cref="Object"/> array containing zero or more objects to format.
        /// </param>
        public C1RplImportException(string format, params object[] args) : base(string.Format(format, args)) { }
    }
}

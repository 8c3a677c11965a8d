using System;

namespace C1.Pdf.Reader
{
    /// <summary>
    /// The exception that is thrown by <see cref="PdfReader"/> class
    /// when PDF parser runs into some problem.
    /// </summary>
    internal class PdfParserException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfParserException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public PdfParserException(string message) : base(message) 
        { 
        }
    }

    /// <summary>
    ///  The exception that is thrown by <see cref="PdfReader"/> class
    ///  when open password is incorrect.
    /// </summary>
    internal class PdfPasswordException : PdfParserException
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPasswordException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public PdfPasswordException(string message) : base(message) 
        { 
        }
    }



}

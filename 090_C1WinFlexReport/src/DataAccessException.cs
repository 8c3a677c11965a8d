using System;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// The exception that is thrown whenever an error occurs while accessing the data of a
    /// <see cref="C1FlexReport"/>.
    /// </summary>
    public class DataAccessException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessException"/> class.
        /// </summary>
        public DataAccessException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessException"/> class with a specified error message.
        /// </summary>
        /// <param name="msg">The message that describes the error.</param>
        public DataAccessException(string msg) : base(msg) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessException"/> class with a specified error message and
        /// a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="msg">The message that describes the error.</param>
        /// <param name="x">The exception that is the cause of the current exception. If the <c>x</c> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public DataAccessException(string msg, Exception x) : base(msg, x) { }
    }
}

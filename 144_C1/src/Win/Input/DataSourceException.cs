using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents errors that occurs when DataSource Set and Getter.
    /// </summary>
    [Serializable]
    public class DataSourceException : ApplicationException
    {
        /// <summary>
        /// Internal constructor carrying the sender and the offending value; the public
        /// constructors leave both null.
        /// </summary>
        internal DataSourceException(
            object sender,
            object value,
            string message,
            Exception innerException)
            : base(message, innerException)
        {
            Sender = sender;
            Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceException"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataSourceException() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceException"/> class.
        /// </summary>
        /// <param name="message">Message of this exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataSourceException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceException"/> class.
        /// </summary>
        /// <param name="message">Message of this exception.</param>
        /// <param name="innerException">InnerException of this exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataSourceException(string message, Exception innerException)
            : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceException"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected DataSourceException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Gets the original sender of this exception.
        /// </summary>
        public object Sender { get; }

        /// <summary>
        /// Gets the original value that raised exception.
        /// </summary>
        public object Value { get; }
    }
}

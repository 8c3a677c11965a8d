using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents errors that occurs when VALIDATE.
    /// </summary>
    [Serializable]
    public class ValidationException : ApplicationException
    {
        /// <summary>
        /// Internal constructor carrying the full error context; the public constructors below
        /// leave Sender, Text and Value null and set Reason to None.
        /// </summary>
        internal ValidationException(
            object sender,
            ErrorReason reason,
            string text,
            object value,
            string message,
            Exception innerException)
            : base(message, innerException)
        {
            Sender = sender;
            Reason = reason;
            Text = text;
            Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationException"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ValidationException() : base()
        {
            Reason = ErrorReason.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationException"/> class.
        /// </summary>
        /// <param name="message">Message of this exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ValidationException(string message) : base(message)
        {
            Reason = ErrorReason.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationException"/> class.
        /// </summary>
        /// <param name="message">Message of this exception.</param>
        /// <param name="innerException">InnerException of this exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
            Reason = ErrorReason.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationException"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected ValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reason, Sender, Text and Value are not restored from info, so after deserialization
            // they hold None and null.
            Reason = ErrorReason.None;
        }

        /// <summary>
        /// Gets the original sender of this exception.
        /// </summary>
        public object Sender { get; }

        /// <summary>
        /// Gets the reason of input error.
        /// </summary>
        public ErrorReason Reason { get; }

        /// <summary>
        /// Gets the original text that raised exception.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets the original value that raised exception.
        /// </summary>
        public object Value { get; }
    }
}

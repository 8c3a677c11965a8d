using System;
using C1.Win.Input.Validation;

namespace C1.Win.Input
{
    /// <summary>
    /// Provides data for the <see cref="InputBase.ValidationError"/> event.
    /// </summary>
    public class ValidationErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Only created internally; all fields are read-only snapshots of the failed input.
        /// </summary>
        internal ValidationErrorEventArgs(ErrorReason reason, string text, object value, ErrorInfo errorInfo)
        {
            Reason = reason;
            Text = text;
            Value = value;
            ErrorInfo = errorInfo;
        }

        /// <summary>
        /// Gets the reason of an error.
        /// </summary>
        public ErrorReason Reason { get; }

        /// <summary>
        /// Gets the text of an error.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets the value of an error.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Gets the validation information holder.
        /// </summary>
        public ErrorInfo ErrorInfo { get; }
    }
}

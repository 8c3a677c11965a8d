using System;

namespace C1.Win.Input.Formating
{
    /// <summary>
    /// Represents error generated during format operation.
    /// </summary>
    public class FormatErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Only library code can create these args. Value, Target and FormatInfo are fixed when the
        /// args are created. Handlers can replace Text and ErrorMessage to change the formatted
        /// result and the message shown.
        /// </summary>
        internal FormatErrorEventArgs(object value, FormatTarget target, string text, FormatInfo formatInfo, string errorMessage)
        {
            Value = value;
            Target = target;
            FormatInfo = formatInfo;
            Text = text;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets value being formatted at the time of the error.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Gets target of the format at the time of the error.
        /// </summary>
        public FormatTarget Target { get; }

        /// <summary>
        /// Gets or sets result of the format.
        /// </summary>
        public virtual string Text { get; set; }

        /// <summary>
        /// Gets format used when error occurred.
        /// </summary>
        public FormatInfo FormatInfo { get; }

        /// <summary>
        /// Gets or sets error message.
        /// </summary>
        public virtual string ErrorMessage { get; set; }
    }
}

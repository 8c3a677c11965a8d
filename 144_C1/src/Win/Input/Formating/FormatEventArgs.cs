namespace C1.Win.Input.Formating
{
    /// <summary>
    /// Represents result of formatting.
    /// </summary>
    public class FormatEventArgs : FormatErrorEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether formation succeeded.
        /// </summary>
        public bool Succeeded { get; set; } = true;

        /// <summary>
        /// A new result starts as a success with an empty error message. A handler marks a failure
        /// by clearing Succeeded and setting ErrorMessage.
        /// </summary>
        internal FormatEventArgs(object value, FormatTarget target, string text, FormatInfo formatInfo)
            : base(value, target, text, formatInfo, string.Empty)
        {
        }

        /// <summary>
        /// Gets or sets the format result when formatting and error message when parsing.
        /// </summary>
        public override string Text
        {
            // This only passes through to the base property. The override exists to document how
            // Text is used differently when formatting and when parsing.
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Gets or sets the error message when formatting and format result when parsing.
        /// </summary>
        public override string ErrorMessage
        {
            get { return base.ErrorMessage; }
            set { base.ErrorMessage = value; }
        }
    }
}

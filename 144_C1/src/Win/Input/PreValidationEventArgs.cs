using System;
using C1.Win.Input.Validation;

namespace C1.Win.Input
{
    /// <summary>
    /// Provides data for the <see cref="InputBase.PreValidation"/> event.
    /// </summary>
    public class PreValidationEventArgs : EventArgs
    {
        /// <summary>
        /// Overrides succeeded info of pre validation.
        /// </summary>
        public bool Succeeded { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="PreValidationEventArgs"/> class with specified text.
        /// </summary>
        /// <param name="text">The text to validate.</param>
        /// <param name="preValidation">Method delegate</param>
        /// <param name="errorInfo">The validation information.</param>
        public PreValidationEventArgs(string text, PreValidation preValidation, ErrorInfo errorInfo)
        {
            // Succeeded starts true; a handler sets it to false to reject the text before parsing.
            Text = text;
            PreValidation = preValidation;
            ErrorInfo = errorInfo;
        }

        /// <summary>
        /// Gets the text to validate.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets the pre validation with <see cref="SetPreValidationDelegate"/> method.
        /// </summary>
        public PreValidation PreValidation { get; }

        /// <summary>
        /// Gets the validation information holder.
        /// </summary>
        public ErrorInfo ErrorInfo { get; }
    }
}

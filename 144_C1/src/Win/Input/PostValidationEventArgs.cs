using System;
using C1.Win.Input.Validation;

namespace C1.Win.Input
{
    /// <summary>
    /// Provides data for the <see cref="InputBase.PostValidation"/> event.
    /// </summary>
    public class PostValidationEventArgs : EventArgs
    {
        /// <summary>
        /// Overrides succeeded info of post validation.
        /// </summary>
        public bool Succeeded { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="PostValidationEventArgs"/> class with specified text.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="postValidation">Method delegate</param>
        /// <param name="errorInfo">The validation information.</param>
        public PostValidationEventArgs(object value, PostValidation postValidation, ErrorInfo errorInfo)
        {
            // Succeeded starts true; a handler sets it to false to fail the post-validation step.
            Value = value;
            PostValidation = postValidation;
            ErrorInfo = errorInfo;
        }

        /// <summary>
        /// Gets the value to validate.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Gets the post validation with <see cref="SetPostValidationDelegate"/> method.
        /// </summary>
        public PostValidation PostValidation { get; }

        /// <summary>
        /// Gets the validation information holder.
        /// </summary>
        public ErrorInfo ErrorInfo { get; }
    }
}

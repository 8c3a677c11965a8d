using System.ComponentModel;

#nullable disable

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Confirms that the required data-bound field or its associated control 
    /// is injected with a value.
    /// </summary>
    public class RequiredRule : ValidationRule
    {
        /// <summary>
        /// Gets or sets an value that indicates whether an empty string is allowed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RCC.AllowEmptyStrings", "An value that indicates whether an empty string is allowed.")]
        [DefaultValue(false)]
        public bool AllowEmptyStrings
        {
            get;
            set;
        }


        /// <summary>
        /// Gets a value indicating the validation result.
        /// </summary>
        /// <param name="value">The value of editor.</param>
        public override EditorValidationFailedReason Validate(object value)
        {
            // With AllowEmptyStrings set the rule accepts any non-null value, including
            // empty strings.
            if (this.AllowEmptyStrings && value != null)
            {
                return EditorValidationFailedReason.None;
            }

            // Whitespace counts as a value, because only null and empty text fail.
            if (!string.IsNullOrEmpty(value?.ToString()))
            {
                return EditorValidationFailedReason.None;
            }

            return EditorValidationFailedReason.Required;
        }
    }
}

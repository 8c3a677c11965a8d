using System.ComponentModel;

#nullable disable

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Specified number of characters is allowed in the editor.
    /// </summary>
    public class StringLengthRule : ValidationRule
    {

        /// <summary>
        /// Gets or sets the minimum length of a string in the editor.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RCC.MinimumLength", "The minimum length of a string in the editor.")]
        [DefaultValue(0)]
        public int MinimumLength
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the maximum length of a string in the editor.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RCC.MaximumLength", "The maximum length of a string in the editor.")]
        [DefaultValue(int.MaxValue)]
        public int MaximumLength
        {
            get;
            set;
        } = int.MaxValue;

        /// <summary>
        /// Gets a value indicating the validation result.
        /// </summary>
        /// <param name="value">The value of editor.</param>
        public override EditorValidationFailedReason Validate(object value)
        {
            // Null counts as length 0, so it passes when MinimumLength is 0, which is the default.
            var len = value?.ToString().Length ?? 0;
            // Both limits are inclusive: with 2 and 5, "ab" and "abcde" pass and "a" fails. A
            // MinimumLength above MaximumLength rejects every value.
            if ((this.MinimumLength <= len) && (len <= MaximumLength))
            {
                return EditorValidationFailedReason.None;
            }

            return EditorValidationFailedReason.StringLength;
        }

    }
}

using System;
using System.ComponentModel;

#nullable disable

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Checks whether the value entered in an editor is within a specified
    /// range.
    /// </summary>
    public class RangeRule : ValidationRule
    {
        /// <summary>
        /// Gets or sets the minimum allowed field value.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(null)]
        [C1Description("RCC.Minimum", "The minimum allowed field value.")]
        public object Minimum
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the maximum allowed field value.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(null)]
        [C1Description("RCC.Maximum", "The maximum allowed field value.")]
        public object Maximum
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
            // A rule with either bound unset accepts every value; both bounds must be set for any
            // range check to happen.
            var min = this.Minimum;
            if (min == null)
            {
                return EditorValidationFailedReason.None;
            }

            var max = this.Maximum;
            if (max == null)
            {
                return EditorValidationFailedReason.None;
            }

            // Both bounds are compared in Minimum's type; a value that cannot be coerced throws,
            // while a null result is reported as a range failure.
            var coerce_value = Util.Types.Coerce(value, min.GetType(), /*throw*/true);
            if (coerce_value == null)
            {
                return EditorValidationFailedReason.Range;
            }

            // Both bounds are inclusive: with Minimum 1 and Maximum 10, both 1 and 10 pass.
            if (Util.Types.Compare(min, coerce_value) <= 0 &&
                Util.Types.Compare(max, coerce_value) >= 0)
            {
                return EditorValidationFailedReason.None;
            }

            return EditorValidationFailedReason.Range;

        }

    }
}

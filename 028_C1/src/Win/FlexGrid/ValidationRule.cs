using System.ComponentModel;

#nullable disable

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// ValidationRule is the base class for all validation rule classes.
    /// </summary>
    public abstract class ValidationRule
    {

        /// <summary>
        /// Gets or sets an error message to associate with a validation 
        /// control if validation fails.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RCC.ErrorMessage", "An error message to associate with a validation control if validation fails.")]
        [DefaultValue(null)]
        public string ErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets parent rule collection.
        /// </summary>
        internal ValidationRuleCollection ParentCollection
        {
            // Set by ValidationRuleCollection when the rule is added or inserted and cleared when
            // it is removed. Rules that need grid context, such as CompareRule, reach the grid
            // through it.
            get;
            set;
        }
        /// <summary>
        /// Restricts derivation to this assembly.
        /// </summary>
        internal ValidationRule()
        {

        }
        /// <summary>
        /// Gets a value indicating the validation result.
        /// </summary>
        /// <param name="value">The value of editor.</param>
        public abstract EditorValidationFailedReason Validate(object value);

}


}

using C1.Win.Document;
using C1.Win.FlexViewer;
using C1.Win.FlexViewer.Localization;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Defines layout strings for overridding localization strings. 
    /// </summary>
    public class ParameterStrings
    {
        #region fields
        private string _allLabel;
        private string _applyParameters;
        private string _falseLabel;
        private string _invalidValueFmt;
        private string _nullLabel;
        private string _noneLabel;
        private string _parametersHeader;
        private string _selectAllLabel;
        private string _selectValue;
        private string _trueLabel;
        private string _valueNotSpecified;
        #endregion

        #region ctor
        /// <summary>
        /// Every field is filled from the localized defaults so no property is ever null, even
        /// before a caller sets one.
        /// </summary>
        internal ParameterStrings()
        {
            ResetAllLabel();
            ResetApplyParameters();
            ResetFalseLabel();
            ResetInvalidValueFmt();
            ResetNullLabel();
            ResetNoneLabel();
            ResetParametersHeader();
            ResetSelectAllLabel();
            ResetSelectValue();
            ResetTrueLabel();
            ResetValueNotSpecified();
        }
        #endregion

        #region object model
        /// <summary>
        /// Gets or sets the text label displayed when all options are selected.
        /// </summary>
        /// <remarks>
        /// For multivalued elements with many label variants selected the FlexViewer displays
        /// a short text in the box that is synchronized with options state in the drop-down.
        /// Use <see cref="AllLabel"/> to display a custom label in the box when all options
        /// are selected, e.g.
        /// <code lang = "VB">SelbeVex1.ParameterStrings.AllLabel = "~Custom All Label~"</code>
        /// </remarks>
        [C1Description("ParameterStrings.AllLabel", "Gets or sets the text label displayed when all options are selected.")]
        public string AllLabel
        {
            get { return _allLabel; }
            // Null is stored as an empty string, so readers of these properties never need a null
            // check.
            set { _allLabel = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the text displayed on the 'Apply Parameters' button.
        /// </summary>
        [C1Description("ParameterStrings.ApplyParameters", "Gets or sets the text displayed on the 'Apply Parameters' button.")]
        public string ApplyParameters
        {
            get { return _applyParameters; }
            set { _applyParameters = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the 'No' option text for the boolean parameter editor.
        /// </summary>
        [C1Description("ParameterStrings.FalseLabel", "Gets or sets the 'No' option text for the boolean parameter editor.")]
        public string FalseLabel
        {
            get { return _falseLabel; }
            set { _falseLabel = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the format string for a notification that the specified value is invalid for
        /// a parameter of a given type.
        /// </summary>
        [C1Description("ParameterStrings.InvalidValueFmt", "Gets or sets the format string for a notification that the specified value is invalid for a parameter of a given type.")]
        public string InvalidValueFmt
        {
            // This is used as a format string, so a custom value should keep whatever placeholders
            // the caller formats into it.
            get { return _invalidValueFmt; }
            set { _invalidValueFmt = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the Null checkbox label for the nullable parameters.
        /// </summary>
        [C1Description("ParameterStrings.NullLabel", "Gets or sets the Null checkbox label for the nullable parameters.")]
        public string NullLabel
        {
            get { return _nullLabel; }
            set { _nullLabel = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the text label displayed when none of the available options are selected.
        /// </summary>
        [C1Description("ParameterStrings.NoneLabel", "Gets or sets the text label displayed when none of the available options are selected.")]
        public string NoneLabel
        {
            get { return _noneLabel; }
            set { _noneLabel = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the text used as caption for the Parameters panel.
        /// </summary>
        [C1Description("ParameterStrings.ParametersHeader", "Gets or sets the text used as caption for the Parameters panel.")]
        public string ParametersHeader
        {
            get { return _parametersHeader; }
            set { _parametersHeader = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the 'Select All' option text used for the multivalue parameters.
        /// </summary>
        [C1Description("ParameterStrings.SelectAllLabel", "Gets or sets the 'Select All' option text used for the multivalue parameters.")]
        public string SelectAllLabel
        {
            get { return _selectAllLabel; }
            set { _selectAllLabel = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the text prompt used for a parameter which value is not selected yet.
        /// </summary>
        [C1Description("ParameterStrings.SelectValue", "Gets or sets the text prompt used for a parameter which value is not selected yet.")]
        public string SelectValue
        {
            get { return _selectValue; }
            set { _selectValue = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the 'Yes' option text for the boolean parameter editor.
        /// </summary>
        [C1Description("ParameterStrings.TrueLabel", "Gets or sets the 'Yes' option text for the boolean parameter editor.")]
        public string TrueLabel
        {
            get { return _trueLabel; }
            set { _trueLabel = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the error message text for a parameter that has to be set.
        /// </summary>
        [C1Description("ParameterStrings.ValueNotSpecified", "Gets or sets the error message text for a parameter that has to be set.")]
        public string ValueNotSpecified
        {
            get { return _valueNotSpecified; }
            set { _valueNotSpecified = value ?? string.Empty; }
        }
        #endregion

        #region Protected methods (for designer)
        /// <summary>
        /// The designer writes the value only when it differs from the current localized default; a
        /// value equal to the default is left out.
        /// </summary>
        protected internal bool ShouldSerializeAllLabel()
        {
            return AllLabel != Strings.Parameter.AllLabel;
        }

        /// <summary>
        /// This restores the localized default. The constructor calls it to initialize the
        /// property, and the designer uses it for its reset action.
        /// </summary>
        protected internal void ResetAllLabel()
        {
            AllLabel = Strings.Parameter.AllLabel;
        }

        protected internal bool ShouldSerializeApplyParameters()
        {
            return ApplyParameters != Strings.Parameter.ApplyParameters;
        }

        protected internal void ResetApplyParameters()
        {
            ApplyParameters = Strings.Parameter.ApplyParameters;
        }

        protected internal bool ShouldSerializeFalseLabel()
        {
            return FalseLabel != Strings.Parameter.FalseLabel;
        }

        protected internal void ResetFalseLabel()
        {
            FalseLabel = Strings.Parameter.FalseLabel;
        }

        /// <summary>
        /// Ordinal string comparison is used, so a value that differs only in case from the default
        /// is still serialized.
        /// </summary>
        protected internal bool ShouldSerializeInvalidValueFmt()
        {
            return InvalidValueFmt != Strings.Parameter.InvalidValueFmt;
        }

        protected internal void ResetInvalidValueFmt()
        {
            InvalidValueFmt = Strings.Parameter.InvalidValueFmt;
        }

        protected internal bool ShouldSerializeNullLabel()
        {
            return NullLabel != Strings.Parameter.NullLabel;
        }

        protected internal void ResetNullLabel()
        {
            NullLabel = Strings.Parameter.NullLabel;
        }

        protected internal bool ShouldSerializeNoneLabel()
        {
            return NoneLabel != Strings.Parameter.NoneLabel;
        }

        protected internal void ResetNoneLabel()
        {
            NoneLabel = Strings.Parameter.NoneLabel;
        }

        protected internal bool ShouldSerializeParametersHeader()
        {
            return ParametersHeader != Strings.Parameter.ParametersHeader;
        }

        protected internal void ResetParametersHeader()
        {
            ParametersHeader = Strings.Parameter.ParametersHeader;
        }

        protected internal bool ShouldSerializeSelectAllLabel()
        {
            return SelectAllLabel != Strings.Parameter.SelectAllLabel;
        }

        protected internal void ResetSelectAllLabel()
        {
            SelectAllLabel = Strings.Parameter.SelectAllLabel;
        }

        protected internal bool ShouldSerializeSelectValue()
        {
            return SelectValue != Strings.Parameter.SelectValue;
        }

        protected internal void ResetSelectValue()
        {
            SelectValue = Strings.Parameter.SelectValue;
        }

        protected internal bool ShouldSerializeTrueLabel()
        {
            return TrueLabel != Strings.Parameter.TrueLabel;
        }

        protected internal void ResetTrueLabel()
        {
            TrueLabel = Strings.Parameter.TrueLabel;
        }

        protected internal bool ShouldSerializeValueNotSpecified()
        {
            return ValueNotSpecified != Strings.Parameter.ValueNotSpecified;
        }

        protected internal void ResetValueNotSpecified()
        {
            ValueNotSpecified = Strings.Parameter.ValueNotSpecified;
        }
        #endregion
    }
}

using System.Linq;
using System.ComponentModel;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Localization;

namespace C1.Win.RulesManager
{
    /// <summary>
    /// Class of user interface options for C1RulesManager.
    /// </summary>
    public class ViewOptions : BaseNotifyPropertyChanged, IViewOptions
    {
        /// <summary>
        /// Starts at the enum's zero value, which is expected to match the declared default,
        /// PopupPlacement.Default.
        /// </summary>
        PopupPlacement _popupPlacement;

        /// <summary>
        /// Gets or sets a value indicating which rule types are supported by the C1RulesManager control.
        /// </summary>
        [C1Description("ViewOptions.AllowedRules", "A value indicating which rule types are supported by the C1RulesManager control.")]
        [DefaultValue(RuleTypes.All)]
        public RuleTypes AllowedRules
        {
            get { return _allowedRules; }
            set { SetProperty<RuleTypes>(ref _allowedRules, value, "AllowedRules"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the end user can edit the rule name using the user interface.
        /// </summary>
        [C1Description("ViewOptions.AllowEditingName", "A value indicating whether the end user can edit the rule name using the user interface.")]
        [DefaultValue(true)]
        public bool CanEditName
        {
            get { return _canEditName; }
            set { SetProperty<bool>(ref _canEditName, value, "CanEditName"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the rule Enable/Disable check box is visible in the rule item.
        /// </summary>
        [C1Description("ViewOptions.IsRuleCheckBoxVisible", "A value indicating whether the Enable/Disable check box is visible in the rule item.")]
        [DefaultValue(true)]
        public bool IsRuleCheckBoxVisible
        {
            get { return _isRuleCheckBoxVisible; }
            set { SetProperty<bool>(ref _isRuleCheckBoxVisible, value, "IsRuleCheckBoxVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the rule StopIfTrue check box is visible in the rule editor.
        /// </summary>
        [C1Description("ViewOptions.IsStopIfTrueVisible", "A value indicating whether the StopIfTrue check box is visible in the rule editor.")]
        [DefaultValue(true)]
        public bool IsStopIfTrueVisible
        {
            get { return _isStopIfTrueVisible; }
            set { SetProperty<bool>(ref _isStopIfTrueVisible, value, "IsStopIfTrueVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the end user can change the priority of a rule using the user interface.
        /// </summary>
        [C1Description("ViewOptions.AllowChangePriority", "A value indicating whether the end user can change the priority of a rule using the user interface.")]
        [DefaultValue(true)]
        public bool CanChangePriority
        {
            get { return _canChangePriority; }
            set { SetProperty<bool>(ref _canChangePriority, value, "CanChangePriority"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the rule name is visible in the rule editor.
        /// </summary>
        [C1Description("ViewOptions.IsRuleNameVisible", "A value indicating whether the rule name is visible in the rule editor.")]
        [DefaultValue(true)]
        public bool IsRuleNameVisible
        {
            get { return _isRuleNameVisible; }
            set { SetProperty<bool>(ref _isRuleNameVisible, value, "IsRuleNameVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Add new rule button is enabled and visible.
        /// </summary>
        [C1Description("ViewOptions.IsAddButtonVisible", "A value indicating whether the add new rule button is enabled and visible.")]
        [DefaultValue(true)]
        public bool IsAddButtonVisible
        {
            get { return _isAddButtonVisible; }
            set { SetProperty<bool>(ref _isAddButtonVisible, value, "IsAddButtonVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Remove rule button is enabled and visible.
        /// </summary>
        [C1Description("ViewOptions.IsRemoveButtonVisible", "A value indicating whether the remove rule button is enabled and visible.")]
        [DefaultValue(true)]
        public bool IsRemoveButtonVisible
        {
            get { return _isRemoveButtonVisible; }
            set { SetProperty<bool>(ref _isRemoveButtonVisible, value, "IsRemoveButtonVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the expression dialog button is enabled.
        /// </summary>
        [C1Description("ViewOptions.IsExpressionButtonVisible", "A value indicating whether the expression dialog button is enabled.")]
        [DefaultValue(true)]
        public bool IsExpressionButtonVisible
        {
            get { return _isExpressionButtonVisible; }
            set { SetProperty<bool>(ref _isExpressionButtonVisible, value, "IsExpressionButtonVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the C1RulesManager header.
        /// </summary>
        [C1Description("ViewOptions.IsHeaderVisible", "A value indicating whether to show the C1RulesManager header.")]
        [DefaultValue(true)]
        public bool IsHeaderVisible
        {
            get { return _isHeaderVisible; }
            set { SetProperty<bool>(ref _isHeaderVisible, value, "IsHeaderVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the C1RulesManager range selector element.
        /// </summary>
        [C1Description("ViewOptions.IsRangeSelectorVisible", "A value indicating whether to show the C1RulesManager range selector element.")]
        [DefaultValue(true)]
        public bool IsRangeSelectorVisible
        {
            get { return _isRangeSelectorVisible; }
            set { SetProperty<bool>(ref _isRangeSelectorVisible, value, "IsRangeSelectorVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the C1RulesManager formatting condition element.
        /// </summary>
        [C1Description("ViewOptions.IsConditionVisible", "A value indicating whether to show the C1RulesManager formatting condition element.")]
        [DefaultValue(true)]
        public bool IsConditionVisible
        {
            get { return _isConditionVisible; }
            set { SetProperty<bool>(ref _isConditionVisible, value, "IsConditionVisible"); }
        }


        /// <summary>
        /// Gets or sets a value indicating whether to display font style buttons on the format toolbar.
        /// </summary>
        [C1Description("ViewOptions.IsFontStyleVisible", "A value indicating whether to display font style buttons on the format toolbar.")]
        [DefaultValue(true)]
        public bool IsFontStyleVisible
        {
            // The property name differs from the backing field, but notifications use the property
            // name.
            get { return _isFontVisible; }
            set { SetProperty<bool>(ref _isFontVisible, value, "IsFontStyleVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display text alignment button on the format toolbar.
        /// </summary>
        [C1Description("ViewOptions.IsTextAlignVisible", "A value indicating whether to display text alignment button on the format toolbar.")]
        [DefaultValue(true)]
        public bool IsTextAlignVisible
        {
            get { return _isTextAlignVisible; }
            set { SetProperty<bool>(ref _isTextAlignVisible, value, "IsTextAlignVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display text color button on the format toolbar.
        /// </summary>
        [C1Description("ViewOptions.IsTextColorVisible", "A value indicating whether to display text color button on the format toolbar.")]
        [DefaultValue(true)]
        public bool IsTextColorVisible
        {
            get { return _isTextColorVisible; }
            set { SetProperty<bool>(ref _isTextColorVisible, value, "IsTextColorVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display background color button on the format toolbar.
        /// </summary>
        [C1Description("ViewOptions.IsBackColorVisible", "A value indicating whether to display background color button on the format toolbar.")]
        [DefaultValue(true)]
        public bool IsBackColorVisible
        {
            get { return _isBackColorVisible; }
            set { SetProperty<bool>(ref _isBackColorVisible, value, "IsBackColorVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display border color button on the format toolbar.
        /// </summary>
        [C1Description("ViewOptions.IsBorderColorVisible", "A value indicating whether to display border color button on the format toolbar.")]
        [DefaultValue(true)]
        public bool IsBorderColorVisible
        {
            get { return _isBorderColorVisible; }
            set { SetProperty<bool>(ref _isBorderColorVisible, value, "IsBorderColorVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display histogram buttons on the format toolbar.
        /// </summary>
        [C1Description("ViewOptions.IsHistogramVisible", "A value indicating whether to display histogram buttons on the format toolbar.")]
        [DefaultValue(true)]
        public bool IsHistogramVisible
        {
            get { return _isHistogramVisible; }
            set { SetProperty<bool>(ref _isHistogramVisible, value, "IsHistogramVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display icons button on the format toolbar.
        /// </summary>
        [C1Description("ViewOptions.IsIconsButtonVisible", "A value indicating whether to display icons button on the format toolbar.")]
        [DefaultValue(true)]
        public bool IsIconsButtonVisible
        {
            // The property name differs from the backing field, but notifications use the property
            // name.
            get { return _isIconsVisible; }
            set { SetProperty<bool>(ref _isIconsVisible, value, "IsIconsButtonVisible"); }
        }

        /// <summary>
        /// Determines the placement of the pop-up list.
        /// </summary>
        [C1Description("ViewOptions.PopupPlacement", "Determines the placement of the pop-up list.")]
        [DefaultValue(PopupPlacement.Default)]
        public PopupPlacement PopupPlacement
        {
            get { return _popupPlacement; }
            set { SetProperty<PopupPlacement>(ref _popupPlacement, value, "PopupPlacement"); }
        }

        #region Fields

        /// <summary>
        /// These initial values must stay in step with the DefaultValue attributes, or the designer
        /// will serialize properties as non-default.
        /// </summary>
        RuleTypes _allowedRules = RuleTypes.All;
        bool _canEditName = true;
        bool _canChangePriority = true;
        bool _isAddButtonVisible = true;
        bool _isRemoveButtonVisible = true;
        bool _isRuleNameVisible = true;
        bool _isExpressionButtonVisible = true;
        bool _isHeaderVisible = true;
        bool _isRangeSelectorVisible = true;
        bool _isConditionVisible = true;
        bool _isFontVisible = true;
        bool _isTextAlignVisible = true;
        bool _isTextColorVisible = true;
        bool _isBackColorVisible = true;
        bool _isBorderColorVisible = true;
        bool _isHistogramVisible = true;
        bool _isIconsVisible = true;
        bool _isRuleCheckBoxVisible = true;
        bool _isStopIfTrueVisible = true;
        #endregion
    }
}

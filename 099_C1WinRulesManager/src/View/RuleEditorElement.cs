/*
 * Edits one rule in a vertical panel. The panel holds rule-type tabs, a name field with an edit
 * toggle, an applies-to range box, a stop-if-true check box, a solid or gradient condition editor,
 * a preview with a format toolbar, and a button bar. Show applies the view options and loads the
 * rule through UpdateWith. Edits in the child editors come back through event handlers that write
 * into the held rule inside BeginUpdate/EndUpdate. The counter _update mutes those handlers while
 * the view is being refilled. When the outermost EndUpdate runs, it reloads every child from the
 * rule, so the view shows what was actually stored.
 */
using C1.Framework;
using C1.Win.RulesManager.Accessibility;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.RulesManager.View
{
    /// <summary>
    /// Keeps one rule (_rule) and the last view options; all handlers act on that rule, and they
    /// ignore input when no rule is loaded or a refill is in progress.
    /// </summary>
    internal class RuleEditorElement : BaseColumnPanel, IRuleHandler, IUpdatable, IAccessibleElement, IDisposable
    {
        #region Fields

        private AccessibleObject _accObject;
        private IRule _rule;
        private IRulesModel _model;
        private TextEditorElement _name;
        private TextBoxGlyphElement _editNameBtn;
        private CheckBoxElement _checkBox;
        private CaptionElement _rangeCaption;
        private CaptionElement _conditionCaption;
        private LabelElement _formatLabel;
        private PreviewElement _preview;
        private FormatToolbarElement _format;

        /// <summary>
        /// Nesting depth of update blocks; a value above zero means IsUpdating, which makes every
        /// change handler return without touching the rule.
        /// </summary>
        private int _update;
        /// <summary>
        /// True when the rule name is user-typed; false when it follows the name generated by the
        /// active condition editor.
        /// </summary>
        private bool _isCustomName;
        /// <summary>
        /// Saved by UpdateVisibility so that later refills and the IsCustomName setter can re-apply
        /// the same limits.
        /// </summary>
        private IViewOptions _options;

        #endregion //Fields

        #region Constructors

        public RuleEditorElement(IRulesModel model)
        {
            _model = model;
            this.Style = new C1.Framework.Style();

            this.Tabs = new RuleTypeElement();

            this.NameLabel = new CaptionElement(Strings.RuleName);
            // Starts disabled; it becomes editable only through IsCustomName, and only while the
            // options permit name editing.
            _name = new TextEditorElement
            {
                Enabled = false,
                Name = "RuleName",
                Button = _editNameBtn = new TextBoxGlyphElement(ImageHolder.Instance.Edit.ToC1Icon(16))
                {
                    Name = "EditNameButton",
                    ToolTipText = Strings.ToolTip.EnabledDisabledButton,
                },
            };

            _rangeCaption = new CaptionElement(Strings.AppliesTo);
            this.RangePicker = new TextEditorElement
            {
                Name = "SelectionRange",
            };

            // Starts pressed, but every refill overwrites it with the rule's StopIfTrue value.
            _checkBox = new CheckBoxElement(Strings.StopIfTrue) { IsPressed = true };

            _conditionCaption = new CaptionElement(Strings.FormattingRules);
            this.SolidCondition = new ConditionElement(_model.Expressions);
            // Starts hidden because the solid editor is the default; UpdateVisibility and
            // OnRuleTypeChanged later show only the editor that matches the selected tab.
            this.GradientCondition = new GradientConditionElement() { Visible = false };

            _formatLabel = new LabelElement(Strings.Format);
            _preview = new PreviewElement();
            _format = new FormatToolbarElement();

            this.Buttons = new AppBtnBarElement();

            this.Tabs.TypeChanged += OnRuleTypeChanged;
            _name.EndEdit += OnNameChanged;
            _editNameBtn.Click += OnNameBtnClick;
            this.RangePicker.EndEdit += OnRangeChanged;
            _checkBox.CheckBox.Click += OnCheckBoxClick;

            this.SolidCondition.PropertyChanged += OnConditionChanged;
            this.GradientCondition.PropertyChanged += OnGradientConditionChanged;
            _format.PropertyChanged += OnFormatChanged;

            // Preview and format toolbar sit in their own column, so they stay together under the
            // format label.
            var previewContainer = new BaseColumnPanel();
            previewContainer.Children.Add(_preview);
            previewContainer.Children.Add(_format);

            this.Children.Add(this.Tabs);
            this.Children.Add(this.NameLabel);
            this.Children.Add(_name);

            this.Children.Add(_rangeCaption);
            this.Children.Add(this.RangePicker);
            this.Children.Add(_checkBox);

            this.Children.Add(_conditionCaption);
            this.Children.Add(this.SolidCondition);
            this.Children.Add(this.GradientCondition);

            this.Children.Add(_formatLabel);
            this.Children.Add(previewContainer);

            this.Children.Add(this.Buttons);
        }

        #endregion //Constructors

        #region Public Members

        /// <summary>
        /// Gets or sets a value that indicate whether the rule name editor allow user to edit.
        /// </summary>
        public bool IsCustomName
        {
            get { return _isCustomName; }
            set
            {
                // Runs only on a real change, so repeating the same value does not re-enable a
                // name box that the options had disabled.
                if (_isCustomName != value)
                {
                    _name.Enabled = _isCustomName = value;
                    if (_options != null)
                    {
                        // Option limits win: when CanEditName is false the box stays disabled even
                        // in custom mode.
                        _name.Enabled &= _options.CanEditName;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the view elements in bottom part of RuleEditorElement.
        /// </summary>
        public AppBtnBarElement Buttons { get; private set; }

        /// <summary>
        /// Gets the rule name caption.
        /// </summary>
        internal CaptionElement NameLabel { get; private set; }

        /// <summary>
        /// Gets the rule types editor.
        /// </summary>
        internal RuleTypeElement Tabs { get; private set; }

        /// <summary>
        /// Gets the rule relation as simple condition between values editor.
        /// </summary>
        internal ConditionElement SolidCondition { get; private set; }

        /// <summary>
        /// Gets the rule relation as gradient between values editor.
        /// </summary>
        internal GradientConditionElement GradientCondition { get; private set; }

        /// <summary>
        /// Gets the range editor.
        /// </summary>
        internal TextEditorElement RangePicker { get; private set; }

        /// <summary>
        /// Shows the rule in the view for editing.
        /// </summary>
        /// <param name="rule">The rule to edit.</param>
        /// <param name="options">The options to edit editor.</param>
        public void Show(IRule rule, IViewOptions options)
        {
            // Sets Visible first because UpdateVisibility can only clear it, and UpdateWith skips
            // its work while the panel is hidden.
            this.Visible = true;
            // Resets to generated-name mode; UpdateWith turns it back on if the loaded name
            // differs from the generated one.
            IsCustomName = false;
            UpdateVisibility(options);
            // Passes clear = true, so the range box is refilled from the new rule even if it held
            // invalid text from the previous rule.
            UpdateWith(rule, true);
        }

        /// <summary>
        /// Gets the child controls which can be focus.
        /// </summary>
        /// <returns>The controls which can be focus.</returns>
        public List<Element> GetFocusableElements()
        {
            // Collects only visible and enabled parts, in top-to-bottom order; composite children
            // contribute their own focusable pieces.
            var res = new List<Element>();

            if (this.Tabs.IsVisible && this.Tabs.IsEnabled)
            {
                res.AddRange(this.Tabs.GetFocusableElements());
            }

            if (_name.IsVisible && _name.IsEnabled)
            {
                res.Add(_name);
            }

            if (this.RangePicker.IsVisible && this.RangePicker.IsEnabled)
            {
                res.Add(this.RangePicker);
            }

            if (this.SolidCondition.IsVisible && this.SolidCondition.IsEnabled)
            {
                res.AddRange(this.SolidCondition.GetFocusableElements());
            }

            if (this.GradientCondition.IsVisible && this.GradientCondition.IsEnabled)
            {
                res.AddRange(this.GradientCondition.GetFocusableElements());
            }

            if (_format.IsVisible && _format.IsEnabled)
            {
                res.AddRange(_format.GetFocusableElements());
            }

            if (this.Buttons.IsVisible && this.Buttons.IsEnabled)
            {
                res.AddRange(this.Buttons.GetFocusableElements());
            }

            return res;
        }

        /// <summary>
        /// Formats of TextBox content of the condition editors.
        /// </summary>
        public void UpdateData()
        {
            this.SolidCondition.UpdateData();
        }

        /// <summary>
        /// Updates the editor with the rule.
        /// </summary>
        /// <param name="rule">The rule to show.</param>
        public void UpdateWith(IRule rule)
        {
            // Uses clear = false: a range box showing invalid user text keeps that text instead of
            // being reset.
            UpdateWith(rule, false);
        }

        /// <summary>
        /// Applies the editor content to the current rule.
        /// </summary>
        /// <param name="rule">The rule to apply to.</param>
        public void ApplyTo(IRule rule)
        {
            // Writes into the rule loaded by Show/UpdateWith, and only when the panel is shown,
            // not refilling, and a rule is loaded.
            if (this.IsVisible && !IsUpdating && _rule != null)
            {
                BeginUpdate();
                this.Tabs.ApplyTo(_rule);
                // The range parse result becomes the box's valid flag; when it is false, the
                // refill run by EndUpdate leaves the typed text in place.
                this.RangePicker.IsValid = _rule.AppliesTo.SetRange(this.RangePicker.Text);
                this.SolidCondition.ApplyTo(_rule);
                this.GradientCondition.ApplyTo(_rule);
                _format.ApplyTo(_rule);
                // The rule name is written only when the name box is shown, so a hidden box never
                // overwrites the name.
                if (_name.Visible)
                {
                    _rule.Name = _name.Text;
                }
                EndUpdate();
            }
        }

        /// <summary>
        /// Updates the visibility of the child elements with the options.
        /// </summary>
        /// <param name="options">The view options.</param>
        public void UpdateVisibility(IViewOptions options)
        {
            // Stored even when null. With null options, nothing else changes here and later
            // refills pass null to the condition editors.
            _options = options;
            if (_options != null)
            {
                // Uses &= so this can only hide the panel (when no rule types are allowed), never
                // show it.
                this.Visible &= options.AllowedRules != 0;
                this.Tabs.UpdateVisibility(options);
                _rangeCaption.Visible = options.IsRangeSelectorVisible;
                this.RangePicker.Visible = options.IsRangeSelectorVisible;
                _checkBox.Visible = options.IsStopIfTrueVisible;
                _conditionCaption.Visible = options.IsConditionVisible && options.AllowedRules != 0;

                this.SolidCondition.UpdateVisibility(options);
                // The editor's own option check is combined with the tab choice, so a solid editor
                // permitted by the options still hides while the gradient tab is selected.
                this.SolidCondition.Visible &= this.Tabs.SelectedRule == RuleTypes.Solid;

                this.GradientCondition.UpdateVisibility(options);
                this.GradientCondition.Visible &= this.Tabs.SelectedRule == RuleTypes.Gradient;

                _format.UpdateVisibility(options);

                this.NameLabel.Visible = options.IsRuleNameVisible;
                _name.Visible = options.IsRuleNameVisible;
                _editNameBtn.Visible = options.CanEditName;
                // Only disables the box; making it editable again is left to IsCustomName.
                if (!options.CanEditName)
                {
                    _name.Enabled = false;
                }
            }
        }

        #endregion //Public Members

        #region Private Members

        /// <summary>
        /// Stores the rule even when hidden, but refreshes children only when visible and not
        /// already updating. The counter is raised around the refresh, so changes made to children
        /// here do not echo back through the handlers.
        /// </summary>
        private void UpdateWith(IRule rule, bool clear = false)
        {
            _rule = rule;
            if (this.IsVisible && !IsUpdating)
            {
                _update++;

                this.Tabs.UpdateWith(_rule);
                // Refills the range box on a full load (clear) or when its current text is valid;
                // invalid text the user is still fixing is left alone.
                if (clear || (this.RangePicker.IsVisible && this.RangePicker.IsValid))
                {
                    this.RangePicker.Text = rule?.AppliesTo?.ToString() ?? "";
                    this.RangePicker.IsValid = true;
                }
                _checkBox.CheckBox.Check(_rule.StopIfTrue);

                // Visibility is recomputed before each editor loads the rule, because the rule's
                // type, and so the selected tab, may have changed.
                this.SolidCondition.UpdateVisibility(_options);
                this.SolidCondition.Visible &= this.Tabs.SelectedRule == RuleTypes.Solid;
                this.SolidCondition.UpdateWith(_rule);

                this.GradientCondition.UpdateVisibility(_options);
                this.GradientCondition.Visible &= this.Tabs.SelectedRule == RuleTypes.Gradient;
                this.GradientCondition.UpdateWith(_rule);

                // The format toolbar takes the rule type before loading, so it shows the format
                // controls for that type.
                _format.Type = this.Tabs.SelectedRule;
                _format.UpdateWith(_rule);
                // PreviewElement
                _preview.UpdateWith(_rule);

                if (_name.Visible)
                {
                    // Uses |= so a differing name switches to custom mode, while a matching name
                    // never switches custom mode off. Example: generated "Value > 5" with rule
                    // name "High" sets custom mode and enables the box.
                    IsCustomName |= _rule.Name != GetRuleName();
                    _name.Text = _rule.Name;
                }

                _update--;
            }
        }

        /// <summary>
        /// Returns the name generated by the editor for the selected type; for any other type it
        /// returns an empty string.
        /// </summary>
        private string GetRuleName()
        {
            switch (this.Tabs.SelectedRule)
            {
                case RuleTypes.Solid: return this.SolidCondition.GetRuleName();
                case RuleTypes.Gradient: return this.GradientCondition.GetRuleName();
                default: return string.Empty;
            }
        }


        /// <summary>
        /// Swaps the two condition editors when the tab changes. The newly shown editor first loads
        /// the rule and then writes its values back, so the rule takes on that type's condition.
        /// </summary>
        private void OnRuleTypeChanged(object sender, EventArgs e)
        {
            if (!IsUpdating && _rule != null)
            {
                BeginUpdate();

                IConditionElement newInvisible = this.Tabs.SelectedRule == RuleTypes.Solid ? this.GradientCondition : this.SolidCondition;
                IConditionElement newVisible = this.Tabs.SelectedRule == RuleTypes.Solid ? this.SolidCondition : this.GradientCondition;

                newInvisible.Visible = false;
                newVisible.Visible = true;

                newVisible.UpdateWith(_rule);
                newVisible.ApplyTo(_rule);

                // In generated-name mode the name follows the new type's editor; the box text is
                // refreshed by the EndUpdate reload.
                if (!IsCustomName && _name.Visible)
                {
                    _rule.Name = newVisible.GetRuleName();
                }

                // The format toolbar is switched to the new type, reloaded and applied, so the
                // rule's format matches its type.
                _format.Type = this.Tabs.SelectedRule;
                _format.UpdateWith(_rule);
                _format.ApplyTo(_rule);

                EndUpdate();
            }
        }

        /// <summary>
        /// Toggles custom-name mode without an update block. Switching back to generated mode
        /// replaces both the box text and the rule name with the generated name.
        /// </summary>
        private void OnNameBtnClick(object sender, EventArgs e)
        {
            if (!IsUpdating && _rule != null)
            {
                IsCustomName = !IsCustomName;
                if (!IsCustomName)
                {
                    _rule.Name = _name.Text = GetRuleName();
                }
            }
        }

        private void OnNameChanged(object sender, EventArgs e)
        {
            // Typed text is stored only in custom mode and only while the box is shown.
            if (!IsUpdating && _name.Visible && IsCustomName && _rule != null)
            {
                _rule.Name = _name.Text;
            }
        }

        private void OnRangeChanged(object sender, EventArgs e)
        {
            // Skips the update when the text already equals the current range string, so an
            // unchanged box does not re-parse the range.
            if (!IsUpdating && this.RangePicker.Visible && _rule != null && _rule.AppliesTo.ToString() != this.RangePicker.Text)
            {
                BeginUpdate();
                this.RangePicker.IsValid = _rule.AppliesTo.SetRange(this.RangePicker.Text);
                EndUpdate();
            }
        }

        private void OnCheckBoxClick(object sender, EventArgs e)
        {
            if (!IsUpdating && _checkBox.Visible && _rule != null)
            {
                // Copies the box's pressed state after the click into the rule.
                _rule.StopIfTrue = _checkBox.CheckBox.IsPressed;
            }
        }

        private void OnFormatChanged(object sender, EventArgs e)
        {
            // Applies the toolbar's format to the rule; the update block makes EndUpdate refresh
            // the preview and other parts afterwards.
            if (!IsUpdating && _format.Visible)
            {
                BeginUpdate();
                _format.ApplyTo(_rule);
                EndUpdate();
            }
        }

        private void OnConditionChanged(object sender, EventArgs e)
        {
            if (!IsUpdating && this.SolidCondition.Visible && _rule != null)
            {
                BeginUpdate();
                // In generated-name mode the name is recomputed from the editor's current state
                // before its values are applied.
                if (!IsCustomName && _name.Visible)
                {
                    _rule.Name = _name.Text = this.SolidCondition.GetRuleName();
                }

                this.SolidCondition.ApplyTo(_rule);
                EndUpdate();
            }
        }

        /// <summary>
        /// Same flow as OnConditionChanged, but for the gradient editor; it acts only while the
        /// gradient editor is shown.
        /// </summary>
        private void OnGradientConditionChanged(object sender, EventArgs e)
        {
            if (!IsUpdating && this.GradientCondition.Visible && _rule != null)
            {
                BeginUpdate();
                if (!IsCustomName && _name.Visible)
                {
                    _rule.Name = _name.Text = this.GradientCondition.GetRuleName();
                }

                this.GradientCondition.ApplyTo(_rule);
                EndUpdate();
            }
        }
        #endregion //Private Members

        #region SubElements

        /// <summary>
        /// Gets whether this instance is updating its content.
        /// </summary>
        public bool IsUpdating { get { return _update != 0; } }

        /// <summary>
        /// Suspends the visual logic of this instance until the EndUpdate method is called.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls nest. Example: two BeginUpdate calls give 2, the first EndUpdate gives 1 with
            // no refresh, and the second gives 0 and reloads.
            _update++;
        }

        /// <summary>
        /// Resumes visual logic after BeginUpdate was called.
        /// </summary>
        public void EndUpdate()
        {
            _update--;
            // Values below zero are clamped back to 0, so an extra EndUpdate still refreshes and
            // leaves the counter usable.
            if (_update <= 0)
            {
                _update = 0;
                // The outermost end reloads every child from the rule, so the view reflects what
                // the handlers actually stored.
                UpdateWith(_rule);
            }
        }

        #region Skinning

        /// <summary>
        /// Applies the theme to the element.
        /// </summary>
        /// <param name="theme">The theme to set.</param>
        public override void ApplyStyle(RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);

            // With a null theme only the base styling runs. Otherwise margins are cleared and only
            // a DPI-scaled bottom border, the theme line width, separates the editor.
            if (theme != null)
            {
                base.Style.Margins = 0;
                base.Style.Border = new C1.Framework.Thickness(0, 0, 0, Util.HighDpi.Scale(theme.Common.Line));
                base.Style.BorderColor = theme.Common.LineColor;

                _preview.Style.Margins = new C1.Framework.Thickness(0,
                                                             Util.HighDpi.Scale(theme.TextBoxes.Margins.Top),
                                                             0, 0);
            }
        }

        protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            // Null theme gives a null base style.
            return theme?.Common;
        }
        #endregion //Skinning

        #region Accessibility

        C1.Framework.Element IAccessibleElement.Element
        {
            get { return this; }
        }

        string IAccessibleElement.DefaultAction
        {
            get { return string.Empty; }
        }

        void IAccessibleElement.Focus()
        {
        }

        AccessibleRole IAccessibleElement.Role
        {
            get { return AccessibleRole.Pane; }
        }

        ArrayList IAccessibleElement.Children
        {
            get
            {
                // Accessible tab children come first, then the fixed parts, then the accessible
                // children of the button bar. Both condition editors are listed regardless of
                // which one is shown.
                var list = new ArrayList();

                foreach (var child in this.Tabs.Children)
                {
                    if (child is IAccessibleElement)
                    {
                        list.Add(child);
                    }
                }

                list.Add(_checkBox.CheckBox);
                list.Add(_name);
                list.Add(_editNameBtn);
                list.Add(this.RangePicker);
                list.Add(this.SolidCondition);
                list.Add(this.GradientCondition);
                list.Add(_format);

                foreach (var child in this.Buttons.Children)
                {
                    if (child is IAccessibleElement)
                    {
                        list.Add(child);
                    }
                }

                return list;
            }
        }

        AccessibleObject IAccessibleElement.AccessibleObject
        {
            get
            {
                // Created on first request and reused afterwards, so each request returns the same
                // accessible object.
                if (_accObject == null)
                {
                    _accObject = new ElementAccessibleObject(this);
                }

                return _accObject;
            }
        }

        string IAccessibleElement.Name
        {
            get { return "RuleEditor"; }
        }

        string IAccessibleElement.Value
        {
            // Exposes the loaded rule's name, or an empty string without a rule. Assigned values
            // are ignored.
            get { return _rule?.Name ?? string.Empty; }
            set { }
        }

        AccessibleStates IAccessibleElement.State
        {
            get
            {
                var state = AccessibleStates.None;

                // Reported unavailable when either disabled or hidden; no other state flags are
                // ever set.
                if (!this.IsEnabled || !this.IsVisible)
                {
                    state |= AccessibleStates.Unavailable;
                }

                return state;
            }
        }

        void IAccessibleElement.DoDefaultAction()
        {

        }
        #endregion //Accessibility
        #endregion //SubElements

        #region IDisposable Implementation

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization is harmless here: the class defines no finalizer, and all
            // cleanup runs in Dispose(bool).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Detaches this panel's handlers from each child before disposing the child; the edit
            // button and check box are only detached, not disposed.
            if (disposing)
            {
                if (this.Tabs != null)
                {
                    this.Tabs.TypeChanged -= OnRuleTypeChanged;
                    this.Tabs.Dispose();
                }

                if (_editNameBtn != null)
                {
                    _editNameBtn.Click -= OnNameBtnClick;
                }

                if (_name != null)
                {
                    if (_name.TextBox != null)
                    {
                        _name.EndEdit -= OnNameChanged;
                    }

                    _name.Dispose();
                }

                if (this.RangePicker != null)
                {
                    if (this.RangePicker.TextBox != null)
                    {
                        this.RangePicker.EndEdit -= OnRangeChanged;
                    }

                    this.RangePicker.Dispose();
                }

                if (_checkBox?.CheckBox != null)
                {
                    _checkBox.CheckBox.Click -= OnCheckBoxClick;
                }

                if (this.SolidCondition != null)
                {
                    this.SolidCondition.PropertyChanged -= OnConditionChanged;
                    this.SolidCondition.Dispose();
                }

                if (this.GradientCondition != null)
                {
                    this.GradientCondition.PropertyChanged -= OnGradientConditionChanged;
                    this.GradientCondition.Dispose();
                }

                if (_format != null)
                {
                    _format.PropertyChanged -= OnFormatChanged;
                    _format.Dispose();
                }
            }
        }
        #endregion
    }
}

/*
 * Top-level panel of the rules manager; it stacks a header, the rules list, a rule editor and an
 * add-rule button, and switches between list and editor modes. Clicking a rule or the add button
 * calls EditRule. EditRule records the rule being edited in _storedRule, keeps a clone of an
 * existing rule in _storedRuleDefault, hides the list and shows the editor. OK commits through
 * AddRule, while Cancel calls Undo, which either restores the saved values or removes a newly
 * created rule. Option changes re-evaluate element visibility, and Update refreshes the list and
 * editor unless a BeginUpdate/EndUpdate batch is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View
{
    internal class RulesView : BaseColumnPanel, IRulesView, IStyledElement, IDisposable, IUpdatable
    {
        /// <summary>
        /// Default-type button captioned with the localized add-rule text; its base style comes
        /// from the theme's Buttons.AddRuleButton, and is null when there is no theme.
        /// </summary>
        private class AddRuleButton : BaseButtonElement
        {
            public AddRuleButton():base(ButtonType.Default, Strings.AddRule)
            {
            }

            protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
            {
                return theme?.Buttons.AddRuleButton;
            }
        }

        internal RulesListElement RulesList => _list;

        internal BaseButtonElement AddRulePanel => _btnPanel;

        /// <summary>
        /// Nesting counter for updates: while it is nonzero, IsUpdating is true and Update does
        /// nothing. Update also raises it while it runs, so a re-entrant Update call is ignored.
        /// </summary>
        private int _update;
        private IRulesModel _model;
        private HeaderElement _header;
        private RulesListElement _list;
        private RuleEditorElement _editor;
        private AddRuleButton _btnPanel;

        /// <summary>
        /// The rule currently open in the editor, or null when the editor is closed; Update uses
        /// this to decide whether the editor is visible.
        /// </summary>
        private IRule _storedRule;
        /// <summary>
        /// Clone of an existing rule taken before editing; it is null for a newly created rule, and
        /// Undo relies on that to choose between restoring the rule and removing it.
        /// </summary>
        private IRule _storedRuleDefault;
        private IViewOptions _options;

        // ** ctor
        public RulesView(IRulesModel model)
        {
            _model = model;
            _header = new HeaderElement();
            _list = new RulesListElement(model);
            _editor = new RuleEditorElement(model) { Visible = false };
            _btnPanel = new AddRuleButton() { Name = "AddRule" };

            // event handlers
            _list.ItemClick += OnRuleItemClick;
            _editor.Buttons.OkClick += OnOkClick;
            _editor.Buttons.CancelClick += OnCancelClick;
            _btnPanel.Click += OnAddNewClick;

            // add elements
            Children.Add(_header);
            Children.Add(_list);
            Children.Add(_editor);
            Children.Add(_btnPanel);
            // Options is assigned last because its setter runs OnOptionsChanged, which touches the
            // header, list, editor and button, so all of them must already exist.
            this.Options = new ViewOptions();
        }

        private void OnOptionsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every option is reapplied whichever property changed, since the event's property
            // name is not inspected.
            _editor.UpdateVisibility(this.Options);
            _header.Visible = this.Options.IsHeaderVisible;
            _list.IsCheckBoxVisible = this.Options.IsRuleCheckBoxVisible;
            CheckRuleCollection();
            // The add button shows only when both condition editing and the add button are enabled
            // in the options.
            _btnPanel.Visible = this.Options.IsConditionVisible && this.Options.IsAddButtonVisible;
            Update();
        }

        private void OnRulesChanged(object sender, ListChangedEventArgs e)
        {
            Update();
        }

        private void OnRuleItemClick(object s, RuleChangedEventErgs e)
        {
            EditRule(e.Rule);
        }

        private void OnAddNewClick(object s, EventArgs e)
        {
            EditRule(null);
        }

        private void OnOkClick(object s, EventArgs e)
        {
            AddRule(_storedRule);
        }

        private void OnCancelClick(object s, EventArgs e)
        {
            Undo();
        }

        private void AddRule(IRule rule)
        {
            _editor.Visible = false;
            _list.Show();

            // An edited existing rule, or a new rule already added by EditRule, is already in the
            // collection, so the Contains check prevents adding it twice.
            if (rule != null && !_model.Rules.Contains(rule))
            {
                _model.Rules.Add(rule);
            }

            _storedRule = null;
            _storedRuleDefault = null;
        }

        private void EditRule(IRule rule)
        {
            // When no rule types are allowed, clicks do nothing and the editor never opens.
            if (this.Options.AllowedRules != RuleTypes.None)
            {
                if (rule == null)
                {
                    // A new rule goes into the model at once, so it is live while being edited;
                    // cancelling removes it again in Undo.
                    _storedRule = rule = GetDefaultRule();
                    _storedRuleDefault = null;
                    _model.Rules.Add(_storedRule);
                }
                else
                {
                    _storedRule = rule;
                    // The clone is a snapshot of the rule's values, which Undo copies back if the
                    // edit is cancelled.
                    _storedRuleDefault = (IRule)rule.Clone();
                }

                _list.Visible = false;
                _editor.Show(rule, this.Options);

                // This check runs after Show, so it compares the rule with the tab Show selected;
                // on a mismatch, the editor's ApplyTo is run on the rule.
                if (rule.GetRuleType() != _editor.Tabs.SelectedRule)
                {
                    _editor.ApplyTo(rule);
                }
            }
        }

        private void Undo()
        {
            _editor.Visible = false;
            _list.Show();

            if (_storedRule != null)
            {
                IRule rule = _storedRule;
                _storedRule = null;

                if (_storedRuleDefault != null)
                {
                    // The saved values are copied back onto the same instance rather than swapping
                    // in the clone, so the rule keeps its place in the collection and every
                    // reference to it stays valid.
                    rule.AppliesTo.Clear();
                    rule.AppliesTo.AddRange(_storedRuleDefault.AppliesTo);
                    rule.Style = _storedRuleDefault.Style;
                    rule.Expression = _storedRuleDefault.Expression;
                    rule.Name = _storedRuleDefault.Name;
                    rule.StopIfTrue = _storedRuleDefault.StopIfTrue;
                    rule.Enabled = _storedRuleDefault.Enabled;
                    _storedRuleDefault = null;
                }
                else
                {
                    // With no snapshot, the rule came from EditRule(null), so cancelling removes
                    // it from the model.
                    if (_model.Rules.Contains(rule))
                    {
                        _model.Rules.Remove(rule);
                    }
                }
            }
        }

        private void CheckRuleCollection()
        {
            // Reordering and deleting both need the collection's AllowRemove as well as the
            // matching option; for example, if CanChangePriority is true but AllowRemove is false,
            // reordering is turned off.
            bool allowChange = _model.Rules.AllowRemove;
            _list.AllowChangePriority = this.Options.CanChangePriority & allowChange;
            _list.IsDeleteButtonVisible = this.Options.IsRemoveButtonVisible & allowChange;
        }

        private IRule GetDefaultRule()
        {
            return new Rule() { Style = new ItemStyle() };
        }

        protected override void LayoutChildren(Graphics g)
        {
            // Every child gets the panel's width before the base layout runs, so each row spans
            // the full panel.
            foreach (Element el in Children)
            {
                el.Width = Width;
            }

            base.LayoutChildren(g);
        }

        protected override void OnRightToLeftChanged()
        {
            base.OnRightToLeftChanged();
            // The theme is reapplied after a right-to-left change.
            ApplyStyle(this.Theme);
        }

        public override void ApplyStyle(RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);
            if (theme != null)
            {
                // The theme's common background, border, padding and margins are pushed onto the
                // host control, but only when that control is an XView.
                XView xView = this.HostControl as XView;
                if (xView != null)
                {
                    var l = theme.Common;
                    xView.BackColor = l.EmptyBackColor;
                    xView.BorderColor = l.BorderColor;
                    xView.Padding = (System.Windows.Forms.Padding)l.Padding;
                    xView.Margin = (System.Windows.Forms.Padding)l.Margins;
                }
            }
        }

        public IViewOptions Options
        {
            get => _options;
            set
            {
                // Assigning the same instance does nothing. Null is replaced with a new
                // ViewOptions, so Options is never null after construction. The handler moves from
                // the old object to the new one and runs once to apply every setting.
                if (_options != value)
                {
                    if (_options != null)
                    {

                        _options.PropertyChanged -= OnOptionsChanged;
                    }

                    _options = value ?? new ViewOptions();
                    _options.PropertyChanged += OnOptionsChanged;
                    OnOptionsChanged(_options, new PropertyChangedEventArgs("Options"));
                }
            }
        }

        /// <summary>
        /// Updates visual elements with current values. Called on model property change.
        /// </summary>
        public void Update()
        {
            if (!IsUpdating)
            {
                _update++;
                CheckRuleCollection();
                _list.Update();
                // Editor visibility follows _storedRule, so the editor shows only while a rule is
                // open for editing.
                _editor.Visible = _storedRule != null;
                _editor.UpdateWith(_storedRule);
                _update--;
            }
        }

        /// <summary>
        /// Returns all interactive elements on the View.
        /// </summary>
        public List<Element> GetFocusableElements()
        {
            // Elements are collected in a fixed order: the list's elements first, then the
            // editor's, then the add button.
            List<Element> elements = new List<Element>();
            elements.AddRange(_list.GetFocusableElements());
            elements.AddRange(_editor.GetFocusableElements());
            elements.Add(_btnPanel);
            return elements;
        }

        /// <summary>
        /// Updates data sources of elements.
        /// Called when Sources collection changed (Add/Remove).
        /// </summary>
        public void UpdateData()
        {
            _editor.UpdateData();
        }
        #region IAccessible support

        public ArrayList GetAccChildren()
        {
            // A new list is built on each call; the header is not included among the accessible
            // children.
            return new ArrayList() { _list, _editor, _btnPanel };
        }

        #endregion IAccessible support

        #region IBeforeTooltipShow

        public event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;

        public void RaiseBeforeTooltipShow(BeforeTooltipShowEventArgs e)
        {
            BeforeTooltipShow?.Invoke(this, e);
        }

        #endregion IBeforeTooltipShow

        #region IUpdateable

        public void EndUpdate()
        {
            // Update runs once the count reaches zero. For example, Begin, Begin, End leaves the
            // count at 1 and does not update, while the next End brings it to 0 and calls Update.
            // Surplus End calls clamp the count to 0 and still trigger Update.
            if (--_update <= 0)
            {
                _update = 0;
                Update();
            }
        }

        public void BeginUpdate()
        {
            _update++;
        }

        public bool IsUpdating => _update != 0;

        #endregion IUpdateable

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Handlers are detached from the options, button, list and editor buttons, and then
            // the list and editor are disposed.
            if (disposing)
            {
                // dispose managed state (managed objects).
                if (this.Options != null)
                {
                    this.Options.PropertyChanged -= OnOptionsChanged;
                }

                if (_btnPanel != null)
                {
                    _btnPanel.Click -= OnAddNewClick;
                }

                if (_list != null)
                {
                    _list.ItemClick -= OnRuleItemClick;
                    _list.Dispose();
                }

                if (_editor != null)
                {
                    if (_editor.Buttons != null)
                    {
                        _editor.Buttons.OkClick -= OnOkClick;
                        _editor.Buttons.CancelClick -= OnCancelClick;
                    }

                    _editor.Dispose();
                }
            }
        }

        #endregion IDisposable

        #region IStyledElement

        Style IStyledElement.Style => this.Style;

        bool IStyledElement.Enabled
        {
            get => this.Enabled;
            set => this.Enabled = value;
        }

        bool IStyledElement.Visible
        {
            get => this.Visible;
            set => this.Visible = value;
        }
        #endregion IStyledElement
    }
}

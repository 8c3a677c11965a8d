/*
 * Column panel for the condition of a solid rule. It holds a label, a split button that picks an
 * ExpressionType, a single expression editor and a range element with start and end editors. The
 * chosen type decides which editor is shown. UpdateWith parses a rule's expression through
 * ExpressionParser into a type and up to two values. ApplyTo builds the expression back from the
 * controls. An update counter makes both skip re-entry. It also keeps PropertyChanged("Condition")
 * from firing while the controls are set from a rule. The element also supplies rule-name text,
 * focus order, accessibility data and visibility from view options.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.RulesManager.Accessibility;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Model;

namespace C1.Win.RulesManager.View
{
    internal class ConditionElement : BaseColumnPanel, IConditionElement, IRuleHandler, IUpdatable, INotifyPropertyChanged, IAccessibleElement, IDisposable
    {
        /// <summary>
        /// Logical pixels, scaled for DPI when the style is built.
        /// </summary>
        private const int c_childSpacing = 4;

        private LabelElement? _label;
        private SplitButtonElement<ExpressionType>? _splitBtn;
        private ExpressionEditorElement? _editor;
        private RangeElement? _range;
        private AccessibleObject? _accObject;
        /// <summary>
        /// One instance both parses and creates expressions, so both directions use the
        /// CurrentFieldName set in the constructor.
        /// </summary>
        private ExpressionParser _parser;
        /// <summary>
        /// Depth of nested BeginUpdate calls. Any value above zero suppresses change notifications
        /// and blocks UpdateWith and ApplyTo.
        /// </summary>
        private int _update;

        public ConditionElement(IExpressionsModel? model)
        {
            _parser = new ExpressionParser()
            {
                CurrentFieldName = "CurrentValue"
            };

            _label = new LabelElement(Strings.FormattingCondition);
            _splitBtn = new SplitButtonElement<ExpressionType>()
            {
                Name = "Condition"
            };
            // Both editors start hidden; OnConditionChanged shows at most one of them when the
            // type changes.
            _editor = new ExpressionEditorElement(model)
            {
                Visible = false
            };
            _range = new RangeElement(model)
            {
                Visible = false,
            };

            // Items appear in this order in the menu. The two None entries act as separators, and
            // OnConditionChanged hides both editors for None.
            _splitBtn.AddRange(new[]
            {
                new KeyValuePair<ExpressionType, string>(ExpressionType.HasData, Strings.ExpressionType.HasData),
                new KeyValuePair<ExpressionType, string>(ExpressionType.NoData, Strings.ExpressionType.NoData),
                new KeyValuePair<ExpressionType, string>(ExpressionType.TextContains, Strings.ExpressionType.TextContains),
                new KeyValuePair<ExpressionType, string>(ExpressionType.TextNotContains, Strings.ExpressionType.TextNotContains),
                new KeyValuePair<ExpressionType, string>(ExpressionType.TextStartsWith, Strings.ExpressionType.TextStartsWith),
                new KeyValuePair<ExpressionType, string>(ExpressionType.TextEndsWith, Strings.ExpressionType.TextEndsWith),
                new KeyValuePair<ExpressionType, string>(ExpressionType.None, "-"), // separator
                new KeyValuePair<ExpressionType, string>(ExpressionType.GreaterThan, Strings.ExpressionType.GreaterThan),
                new KeyValuePair<ExpressionType, string>(ExpressionType.GreaterThanOrEqual, Strings.ExpressionType.GreaterThanOrEqual),
                new KeyValuePair<ExpressionType, string>(ExpressionType.LessThan, Strings.ExpressionType.LessThan),
                new KeyValuePair<ExpressionType, string>(ExpressionType.LessThanOrEqual, Strings.ExpressionType.LessThanOrEqual),
                new KeyValuePair<ExpressionType, string>(ExpressionType.Equal, Strings.ExpressionType.Equal),
                new KeyValuePair<ExpressionType, string>(ExpressionType.NotEqual, Strings.ExpressionType.NotEqual),
                new KeyValuePair<ExpressionType, string>(ExpressionType.InRange, Strings.ExpressionType.InRange),
                new KeyValuePair<ExpressionType, string>(ExpressionType.NotInRange, Strings.ExpressionType.NotInRange),
                new KeyValuePair<ExpressionType, string>(ExpressionType.None, "-"), // separator
                new KeyValuePair<ExpressionType, string>(ExpressionType.Formula, Strings.ExpressionType.Formula),
            });

            // All three editors report finished edits through OnPropertyChanged(sender, e). That
            // handler ignores senders that are not visible, so the hidden editor cannot raise a
            // change.
            _editor.EndEdit += OnPropertyChanged;
            _range.StartEditor.EndEdit += OnPropertyChanged;
            _range.EndEditor.EndEdit += OnPropertyChanged;
            // A type change first switches editor visibility and then raises PropertyChanged.
            _splitBtn.ValueChanged += OnConditionChanged;


            Style = new Style()
            {
                ChildSpacing = Util.HighDpi.GetSize(c_childSpacing),
            };
            Children.Add(_label);
            Children.Add(_splitBtn);
            Children.Add(_editor);
            Children.Add(_range);
        }

        /// <summary>
        /// Order is split button, single editor, then the range element's own list. Hidden or
        /// disabled parts are skipped.
        /// </summary>
        public List<Element> GetFocusableElements()
        {
            var focusableElements = new List<Element>();
            if (_splitBtn!.IsVisible && _splitBtn.IsEnabled)
            {
                focusableElements.Add(_splitBtn);
            }

            if (_editor!.IsVisible && _editor.IsEnabled)
            {
                focusableElements.Add(_editor);
            }

            focusableElements.AddRange(_range!.GetFocusableElements());
            return focusableElements;
        }

        public void UpdateData()
        {
            _editor?.UpdateData();
            _range?.UpdateData();
        }

        /// <summary>
        /// True for the two range types. ApplyTo repeats the same check inline.
        /// </summary>
        private bool IsRangeType => _splitBtn!.Value == ExpressionType.InRange || _splitBtn.Value == ExpressionType.NotInRange;

        private void OnConditionChanged(object? sender, EventArgs e)
        {
            ExpressionType value = _splitBtn!.Value;
            // Example: TextContains falls to the default branch and shows the single editor.
            // InRange shows the range editors instead.
            switch (value)
            {
                case ExpressionType.None:
                case ExpressionType.HasData:
                case ExpressionType.NoData:
                    _editor!.Visible = false;
                    _range!.Visible = false;
                    break;
                case ExpressionType.InRange:
                case ExpressionType.NotInRange:
                    _editor!.Visible = false;
                    _range!.Visible = true;
                    break;
                default:
                    _editor!.Visible = true;
                    _range!.Visible = false;
                    break;
            }
            // Inside UpdateWith this is suppressed by the update counter, so loading a rule does
            // not raise a change.
            OnPropertyChanged();
        }

        public void UpdateWith(IRule? rule)
        {
            // Does nothing while hidden or already updating. A null rule resets to HasData with
            // all texts cleared.
            if (IsVisible && !IsUpdating)
            {
                BeginUpdate();
                if (rule == null)
                {
                    _splitBtn!.Value = ExpressionType.HasData;
                    _range!.StartEditor.Text = string.Empty;
                    _range.EndEditor.Text = string.Empty;
                    _editor!.Text = string.Empty;
                }
                else
                {
                    // The parser splits the expression into its type and values. val2 is only used
                    // for the range types.
                    _parser!.ParseExpression(rule.Expression, out ExpressionType type, out string val1, out string val2);
                    // Setting the type fires OnConditionChanged inside the update block.
                    // Visibility switches, but no PropertyChanged is raised.
                    _splitBtn!.Value = type;
                    if (IsRangeType)
                    {
                        // Texts are assigned only when they differ from what the editor already
                        // shows.
                        if (_range!.StartEditor.Text != val1)
                        {
                            _range.StartEditor.Text = val1;
                        }
                        if (_range.EndEditor.Text != val2)
                        {
                            _range.EndEditor.Text = val2;
                        }
                    }
                    else
                    {
                        if (_editor!.Text != val1)
                        {
                            _editor.Text = val1;
                        }
                    }
                }
                EndUpdate();
            }
        }

        public void ApplyTo(IRule? rule)
        {
            if (IsVisible && !IsUpdating && rule != null)
            {
                BeginUpdate();
                // Range types take the start editor's text and all others the single editor's. The
                // end editor's text is passed for every type.
                string value = _splitBtn!.Value == ExpressionType.InRange || _splitBtn.Value == ExpressionType.NotInRange ? _range!.StartEditor.Text : _editor!.Text;
                rule.Expression = _parser!.CreateExpression(_splitBtn.Value, value, _range!.EndEditor.Text);
                EndUpdate();
            }
        }

        public void UpdateVisibility(IViewOptions? options)
        {
            if (options != null)
            {
                // Example: if AllowedRules lacks the Solid flag, the element is hidden even when
                // IsConditionVisible is true.
                Visible = options.IsConditionVisible && ((options.AllowedRules & RuleTypes.Solid) == RuleTypes.Solid);
                // One option controls both the range's expression button and the single editor's
                // button.
                _range!.IsExpressionButtonVisible = _editor!.Button.Visible = options.IsExpressionButtonVisible;
                _splitBtn!.PopupPlacement = options.PopupPlacement;
            }
        }

        public string GetRuleName()
        {
            // Builds display text from localized format strings. Formula, None and any other type
            // fall to CustomFormula with the single editor's text.
            switch (_splitBtn!.Value)
            {
                case ExpressionType.Equal:
                    return string.Format(Strings.EqualTo, _editor!.Text);
                case ExpressionType.NotEqual:
                    return string.Format(Strings.NotEqualTo, _editor!.Text);
                case ExpressionType.GreaterThan:
                    return string.Format(Strings.GreaterThan, _editor!.Text);
                case ExpressionType.GreaterThanOrEqual:
                    return string.Format(Strings.GreaterThanOrEqualTo, _editor!.Text);
                case ExpressionType.LessThan:
                    return string.Format(Strings.LessThan, _editor!.Text);
                case ExpressionType.LessThanOrEqual:
                    return string.Format(Strings.LessThanOrEqualTo, _editor!.Text);
                case ExpressionType.HasData:
                    return Strings.ExpressionType.HasData;
                case ExpressionType.NoData:
                    return Strings.ExpressionType.NoData;
                case ExpressionType.InRange:
                    return string.Format(Strings.Between, _range!.StartEditor.Text, _range.EndEditor.Text);
                case ExpressionType.NotInRange:
                    return string.Format(Strings.NotInRangeFromTo, _range!.StartEditor.Text, _range.EndEditor.Text);
                case ExpressionType.TextContains:
                    return string.Format(Strings.TextContains, _editor!.Text);
                case ExpressionType.TextNotContains:
                    return string.Format(Strings.TextNotContains, _editor!.Text);
                case ExpressionType.TextEndsWith:
                    return string.Format(Strings.TextEndsWith, _editor!.Text);
                case ExpressionType.TextStartsWith:
                    return string.Format(Strings.TextStartsWith, _editor!.Text);
                default:
                    return string.Format(Strings.CustomFormula, _editor!.Text);
            }
        }

        #region IUpdating
        public bool IsUpdating => _update != 0;
        public void BeginUpdate()
        {
            _update++;
        }

        public void EndUpdate()
        {
            // Clamped at zero, so an extra EndUpdate cannot leave the counter negative.
            --_update;
            if (_update <= 0)
            {
                _update = 0;
            }
        }
        #endregion

        protected void OnPropertyChanged(object? sender, EventArgs e)
        {
            if (IsUpdating == false && IsVisible)
            {
                // Only visible Element senders pass; a sender of any other type is ignored.
                if (sender is Element senderAsElement && senderAsElement.IsVisible)
                {
                    OnPropertyChanged();
                }
            }
        }

        protected void OnPropertyChanged()
        {
            if (IsUpdating == false && IsVisible)
            {
                // The property name is always "Condition", whichever control changed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Condition"));
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        #region IAccessibleElement
        Element IAccessibleElement.Element => this;

        string IAccessibleElement.DefaultAction => string.Empty;


        void IAccessibleElement.Focus()
        { }

        AccessibleRole IAccessibleElement.Role => AccessibleRole.Pane;
        /// <summary>
        /// A new list is built on each read. The label is not listed as an accessible child.
        /// </summary>
        System.Collections.ArrayList IAccessibleElement.Children => new System.Collections.ArrayList() { _splitBtn, _editor, _range };

        AccessibleObject? IAccessibleElement.AccessibleObject
        {
            get
            {
                // Created on first request and cached for later reads.
                if (_accObject == null)
                {
                    _accObject = new ElementAccessibleObject(this);
                }
                return _accObject;
            }
        }
        string IAccessibleElement.Name => "SolidRuleCondition";

        string IAccessibleElement.Value { get => string.Empty; set { } }

        AccessibleStates IAccessibleElement.State
        {
            get
            {
                AccessibleStates retValue = AccessibleStates.None;
                // Reported as unavailable when either disabled or hidden.
                if (IsEnabled == false || IsVisible == false)
                {
                    retValue |= AccessibleStates.Unavailable;
                }
                return retValue;
            }
        }

        void IAccessibleElement.DoDefaultAction()
        { }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each handler is unhooked before its child is disposed. The range editors are checked for
        /// null separately.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_splitBtn != null)
                {
                    _splitBtn.ValueChanged -= OnConditionChanged;
                    _splitBtn.Dispose();
                }
                if (_editor != null)
                {
                    _editor.EndEdit -= OnPropertyChanged;
                    _editor.Dispose();
                }
                if (_range != null)
                {
                    if (_range.StartEditor != null)
                    {
                        _range.StartEditor.EndEdit -= OnPropertyChanged;
                    }
                    if (_range.EndEditor != null)
                    {
                        _range.EndEditor.EndEdit -= OnPropertyChanged;
                    }
                    _range.Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// Forwards the interface's Visible to the element's own Visible.
        /// </summary>
        bool IConditionElement.Visible { get => Visible; set => Visible = value; }
    }
}

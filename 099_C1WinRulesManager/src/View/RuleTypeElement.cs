/*
 * Offers two radio-style tab buttons, solid color and gradient, for choosing how a rule's style is
 * filled. Clicks set SelectedRule, which updates both pressed states and raises TypeChanged unless
 * an update is running or the element is hidden. UpdateWith reads the choice from a rule's
 * gradient settings and ApplyTo writes it back. Both run inside BeginUpdate/EndUpdate, so neither
 * raises TypeChanged.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.RulesManager.View
{
    internal class RuleTypeElement : BaseRowPanel, IRuleHandler, Model.IUpdatable, IDisposable
    {
        /// <summary>
        /// Starts as Solid, matching the solid button, which is created pressed.
        /// </summary>
        private RuleTypes _selected = RuleTypes.Solid;
        /// <summary>
        /// True only when the options allow both solid and gradient rules.
        /// </summary>
        private bool _isAllowed;
        private TabButton _solid;
        private TabButton _gradient;

        public event EventHandler TypeChanged;

        public RuleTypeElement()
        {
            IsStretchToWidth = true;

            _solid = new TabButton(Localization.Strings.SolidColor)
            {
                IsPressed = true,
                Name = "SolidRule"
            };
            _solid.Click += OnButtonClick;
            Children.Add(_solid);

            _gradient = new TabButton(Localization.Strings.Gradient)
            {
                Name = "GradientRule"
            };
            _gradient.Click += OnButtonClick;
            Children.Add(_gradient);
        }

        public RuleTypes SelectedRule
        {
            get { return _selected; }
            set
            {
                // None is ignored and leaves the selection as it is. Gradient is kept, and every
                // other value, All included, is stored as Solid.
                switch (value)
                {
                    case RuleTypes.None:
                        return;
                    case RuleTypes.Gradient:
                        break;
                    default:
                        value = RuleTypes.Solid;
                        break;
                }

                if (_selected != value)
                {
                    _selected = value;
                    // Both buttons are set from the one stored value, so exactly one stays
                    // pressed.
                    _gradient.IsPressed = _selected == RuleTypes.Gradient;
                    _solid.IsPressed = _selected == RuleTypes.Solid;

                    OnTypeChanged();
                }
            }
        }

        public BaseButtonElement GetButton(RuleTypes type)
        {
            switch (type)
            {
                case RuleTypes.Solid:
                    return _solid;

                case RuleTypes.Gradient:
                    return _gradient;

                // All maps to the solid button.
                case RuleTypes.All:
                    return _solid;

                default:
                    break;
            }

            return null;
        }

        public List<C1.Framework.Element> GetFocusableElements()
        {
            var list = new List<C1.Framework.Element>();

            // Hidden or disabled buttons are left out, so the list may hold one button or none.
            if (_solid.IsVisible && _solid.IsEnabled)
            {
                list.Add(_solid);
            }

            if (_gradient.IsVisible && _gradient.IsEnabled)
            {
                list.Add(_gradient);
            }

            return list;
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            if (sender == _solid)
            {
                SelectedRule = RuleTypes.Solid;
            }
            else if (sender == _gradient)
            {
                SelectedRule = RuleTypes.Gradient;
            }
        }

        private void OnTypeChanged()
        {
            // Changes made during an update or while hidden raise nothing.
            if (!IsUpdating && IsVisible)
            {
                TypeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private class TabButton : BaseButtonElement
        {
            public TabButton(string text) : base(ButtonType.Radio, text)
            {
            }
            protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(Styles.RulesManagerStyles theme)
            {
                return theme?.Buttons.TabButton;
            }
         }

        /// <summary>
        /// Handlers act when the element is shown, or when it is hidden but not both types are
        /// allowed, and never during an update.
        /// </summary>
        private bool IsActive => (IsVisible || !_isAllowed) && !IsUpdating;

        #region Base overrides

        protected override bool IsWidthStretchableElement(C1.Framework.Element child)
        {
            return true;
        }

        #endregion Base overrides

        #region IRuleHandler implementation

        public void UpdateVisibility(IViewOptions options)
        {
            if (options != null)
            {
                _solid.Visible = (options.AllowedRules & RuleTypes.Solid) == RuleTypes.Solid;
                _gradient.Visible = (options.AllowedRules & RuleTypes.Gradient) == RuleTypes.Gradient;
                // Example: AllowedRules with only Gradient hides the solid button, leaves
                // _isAllowed false and hides the whole element.
                _isAllowed = _solid.Visible && _gradient.Visible;
                Visible = _isAllowed && options.IsConditionVisible;
            }
        }

        public void UpdateWith(IRule rule)
        {
            if (IsActive)
            {
                BeginUpdate();

                // isGradient ends up true when the rule has no style, no gradient or no background
                // points, and in that case Solid is picked if its button is visible.
                bool isGradient = true;

                if (rule?.Style != null)
                {
                    isGradient = rule.Style.Gradient == null
                        || rule.Style.Gradient.BackgroundPoints == null
                        || rule.Style.Gradient.BackgroundPoints.Length == 0;
                }

                if (isGradient && _solid.Visible)
                {
                    SelectedRule = RuleTypes.Solid;
                }
                else if (_gradient.Visible)
                {
                    SelectedRule = RuleTypes.Gradient;
                }
                else
                {
                    SelectedRule = RuleTypes.None;
                }

                EndUpdate();
            }
        }

        public void ApplyTo(IRule rule)
        {
            if (IsActive)
            {
                if (rule?.Style != null)
                {
                    BeginUpdate();

                    // Choosing Solid drops any gradient. Choosing Gradient creates default
                    // settings only when none exist, so existing gradient points are kept.
                    if (SelectedRule == RuleTypes.Solid)
                    {
                        rule.Style.Gradient = null;
                    }
                    else if (SelectedRule == RuleTypes.Gradient && rule.Style.Gradient == null)
                    {
                        rule.Style.Gradient = new GradientSettings();
                    }

                    EndUpdate();
                }
            }
        }

        #endregion IRuleHandler implementation

        #region IUpdatable implementation

        private int _update;

        public bool IsUpdating => _update != 0;

        public void BeginUpdate()
        {
            _update++;
        }

        public void EndUpdate()
        {
            // Extra EndUpdate calls can't push the counter below zero.
            if (--_update <= 0)
            {
                _update = 0;
            }
        }
        #endregion IUpdatable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing both buttons' click handlers means later clicks no longer reach
                // SelectedRule.
                if (_solid != null)
                {
                    _solid.Click -= OnButtonClick;
                }

                if (_gradient != null)
                {
                    _gradient.Click -= OnButtonClick;
                }
            }
        }
    }
}

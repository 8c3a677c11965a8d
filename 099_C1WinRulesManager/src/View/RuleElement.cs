/*
 * Draws one row of the rules list: an enable check glyph, a format preview, a column with the rule
 * name and its range, and delete, move-up and move-down buttons. UpdateWith copies a rule into
 * these parts and sets up/down availability from the rule's position in the model's list. Button
 * clicks act directly on the model's Rules collection, and the glyph writes the rule's Enabled
 * flag. Mouse overrides drive the row's hot and pressed visuals and re-raise enter, leave and
 * click to listeners. The buttons stay hidden until ShowButtons(true).
 */
using C1.Framework;
using C1.Win.RulesManager.Accessibility;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;
// (C1.Win.RulesManager.Util is the Util class here, not a namespace: its using is dropped.)
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.RulesManager.View
{
    /// <summary>
    /// Holds a single rule (Rule) and the shared model; the same row can be reused for another rule
    /// through UpdateWith.
    /// </summary>
    internal class RuleElement : BaseRowPanel, IStyledElement, IAccessibleElement
    {
        #region Fields

        private AccessibleObject _accObject;
        private CheckGlyphElement _glyph;
        private PreviewElement _preview;
        private BaseColumnPanel _namePanel;
        private TextElement _name;
        private TextElement _range;
        private RuleButtonsElement _buttons;
        private IRulesModel _model;

        /// <summary>
        /// These three flags remember the requested visibility, so every UpdateWith re-applies it
        /// to the glyph and buttons.
        /// </summary>
        private bool _isDeleteButtonsVisible = true;
        private bool _allowChangePriority = true;
        private bool _isCheckBoxVisible = true;

        /// <summary>
        /// Scaled for DPI in ApplyStyle and removed from side borders that have no margin.
        /// </summary>
        private const int c_borderOffset = 1;
        private const int c_childSpacing = 4;
        private const Alignment c_alignment = Alignment.Center;
        #endregion //Fields

        #region Events

        public event EventHandler Click;

        public event EventHandler MouseLeave;

        /// <summary>
        /// Declared with new, hiding the base event; OnMouseEnter raises this one.
        /// </summary>
        public new event EventHandler MouseEnter;

        #endregion //Events

        #region Constructors

        public RuleElement(IRule rule, IRulesModel model)
            : this(model)
        {
            // Loads the rule after the parts exist; the delegated constructor builds them.
            UpdateWith(rule);
        }

        public RuleElement(IRulesModel model)
        {
            _model = model;
            this.HitTestable = true;
            this.IsStretchToWidth = true;
            this.Style = new Style()
            {
                ChildSpacing = Util.HighDpi.GetSize(c_childSpacing),
                VerticalAlignment = c_alignment,
            };
            // Hot, pressed and hot-pressed start as copies of the normal style, so they look the
            // same until a theme changes them.
            this.Style.Hot = this.Style.Clone();
            this.Style.Pressed = this.Style.Clone();
            this.Style.HotPressed = this.Style.Clone();

            _glyph = new CheckGlyphElement()
            {
                Name = "IsEnabled",
                IsPressed = true,
                ToolTipText = Strings.ToolTip.EnabledDisabledButton,
            };
            _preview = new PreviewElement();
            _name = new FirstNameElement(null);
            _range = new SecondNameElement(null);
            // Hidden until ShowButtons(true).
            _buttons = new RuleButtonsElement()
            {
                Visible = false,
            };

            // Name above range; this column is the only child that stretches to fill the row
            // width.
            _namePanel = new BaseColumnPanel();
            _namePanel.Children.Add(_name);
            _namePanel.Children.Add(_range);

            _glyph.Click += OnCheckBoxClick;
            _buttons.Delete.Click += OnDeleteClick;
            _buttons.Up.Click += OnUpClick;
            _buttons.Down.Click += OnDownClick;

            this.Children.Add(_glyph);
            this.Children.Add(_preview);
            this.Children.Add(_namePanel);
            this.Children.Add(_buttons);
        }
        #endregion //Constructors

        #region IRule

        public IRule Rule { get; private set; }

        #endregion //IRule

        #region Public Methods

        public bool IsCheckBoxVisible
        {
            get { return _isCheckBoxVisible; }
            set
            {
                if (_isCheckBoxVisible != value)
                {
                    // The flag and the glyph's visibility are set together; UpdateWith also
                    // re-applies the flag.
                    _isCheckBoxVisible = _glyph.Visible = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the priority buttons is visible.
        /// </summary>
        public bool AllowChangePriority
        {
            get { return _allowChangePriority; }
            set
            {
                if (_allowChangePriority != value)
                {
                    // The up and down buttons always share one visibility.
                    _allowChangePriority = _buttons.Up.Visible = _buttons.Down.Visible = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the delete button is visible.
        /// </summary>
        public bool IsDeleteButtonVisible
        {
            get { return _isDeleteButtonsVisible; }
            set
            {
                if (_isDeleteButtonsVisible != value)
                {
                    _isDeleteButtonsVisible = _buttons.Delete.Visible = value;
                }
            }
        }

        public void UpdateWith(IRule rule)
        {
            // With a null rule the glyph shows unchecked, both texts are blank and the up and down
            // buttons are disabled.
            this.Rule = rule;
            _preview.UpdateWith(this.Rule);

            _glyph.Visible = IsCheckBoxVisible;
            _glyph.Check(this.Rule != null && this.Rule.Enabled);
            _buttons.Delete.Visible = IsDeleteButtonVisible;
            _buttons.Up.Visible = _buttons.Down.Visible = AllowChangePriority;
            if (this.Rule != null)
            {
                _name.Text = this.Rule.Name;
                // A rule without a range gets a null range text.
                _range.Text = this.Rule.AppliesTo?.ToString();

                // Position in the model's list decides which moves are possible. Example with
                // three rules: index 0 disables Up and index 2 disables Down; a single rule
                // disables both.
                var index = _model.Rules.IndexOf(this.Rule);
                _buttons.Up.Enabled = index == 0 ? false : true;
                _buttons.Down.Enabled = index == _model.Rules.Count - 1 ? false : true;
            }
            else
            {
                _name.Text = "";
                _range.Text = "";
                _buttons.Up.Enabled = false;
                _buttons.Down.Enabled = false;
            }
        }

        public void ShowButtons(bool show)
        {
            _buttons.Visible = show;
        }

        #endregion //Public Methods

        #region Skinning

        public override void ApplyStyle(RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);

            // Reshapes the theme border. A left or right side with no margin loses the scaled
            // offset, the top border is dropped unless there is a top margin, and the bottom is
            // kept. Example: left border 2, left margin 0 and an offset of 1 give 1. The result is
            // copied to all four states, so they share one border.
            int border = Util.HighDpi.Scale(c_borderOffset);
            int borderLeft = this.Style.Margins.Left > 0 ? this.Style.Border.Left : this.Style.Border.Left - border;
            int borderRight = this.Style.Margins.Right > 0 ? this.Style.Border.Right : this.Style.Border.Right - border;
            int borderBottom = this.Style.Border.Bottom;
            int borderTop = this.Style.Margins.Top > 0 ? this.Style.Border.Top : 0;
            this.Style.Hot.Border = this.Style.Border = this.Style.Pressed.Border = this.Style.HotPressed.Border
                = new C1.Framework.Thickness(borderLeft, borderTop, borderRight, borderBottom);
        }

        protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            // Null theme gives a null base style.
            return theme?.Rules;
        }

        /// <summary>
        /// Rule name caption: the rules font with padding and margins removed, so it sits close to
        /// the range line.
        /// </summary>
        private class FirstNameElement : CaptionElement
        {
            public FirstNameElement(string text)
                : base(text)
            {
            }

            public override void ApplyStyle(RulesManagerStyles theme)
            {
                base.ApplyStyle(theme);
                this.Style.Padding = 0;
                this.Style.Margins = 0;
            }

            protected override Font GetStyleFont(RulesManagerStyles theme)
            {
                if(theme == null)
                {
                    return null;
                }
                return theme.Rules.Font;
            }
        }

        /// <summary>
        /// Range line: the rules' second font, with padding and margins removed.
        /// </summary>
        private class SecondNameElement : LabelElement
        {
            public SecondNameElement(string text)
                : base(text)
            {
            }

            public override void ApplyStyle(RulesManagerStyles theme)
            {
                base.ApplyStyle(theme);
                this.Style.Padding = 0;
                this.Style.Margins = 0;
            }

            protected override Font GetStyleFont(RulesManagerStyles theme)
            {
                if (theme == null)
                {
                    return null;
                }
                return theme.Rules.Font2;
            }
        }

        #endregion //Skinning

        #region View

        protected override bool IsWidthStretchableElement(Element child)
        {
            // Only the name column takes spare width, so the glyph, preview and buttons keep their
            // own size.
            return child == _namePanel;
        }

        /// <summary>
        /// Raises the Click event.
        /// </summary>
        /// <param name="e">Event args.</param>
        public override void OnClick(EventArgs e)
        {
            // Only re-raises Click to listeners.
            Click?.Invoke(this, e);
        }

        #region My Controls Handlars

        private void OnCheckBoxClick(object sender, EventArgs e)
        {
            // When a rule is loaded, the glyph's pressed state after the click becomes the
            // rule's enabled flag.
            if (this.Rule != null)
            {
                this.Rule.Enabled = _glyph.IsPressed;
            }
        }

        private void OnDeleteClick(object s, EventArgs e)
        {
            // Removes this row's rule from the model's list.
            _model.Rules.Remove(this.Rule);
        }

        private void OnUpClick(object s, EventArgs e)
        {
            // The model moves the rule up the list; up and down availability is recomputed the
            // next time UpdateWith runs.
            _model.Rules.IncreasePriority(this.Rule);
        }

        private void OnDownClick(object s, EventArgs e)
        {
            _model.Rules.DecreasePriority(this.Rule);
        }

        #endregion //My Controls Handlars

        #region Mouse Events Handlers

        /// <summary>
        /// Called when mouse enters the element.
        /// </summary>
        /// <param name="e">Standard event arguments.</param>
        public override void OnMouseEnter(EventArgs e)
        {
            // Sets the hot visual state, then forwards the event.
            this.Hot();
            MouseEnter?.Invoke(this, e);
        }

        /// <summary>
        /// Called when mouse leaves the element.
        /// </summary>
        /// <param name="e">Standard event arguments.</param>
        public override void OnMouseLeave(EventArgs e)
        {
            this.CheckHot();
            MouseLeave?.Invoke(this, e);
        }

        /// <summary>
        /// Called when mouse button is pressed.
        /// </summary>
        /// <param name="e">Standard event arguments.</param>
        public override void OnMouseDown(MouseEventArgs e)
        {
            // Forwards the press to HoldPress and the release to Release (OnMouseUp), which drive
            // the pressed visuals.
            this.HoldPress(e);
        }

        /// <summary>
        /// Called when mouse button is released.
        /// </summary>
        /// <param name="e">Standard event arguments.</param>
        public override void OnMouseUp(MouseEventArgs e)
        {
            this.Release(e);
        }
        #endregion //Mouse Events Handlers
        #endregion //View

        #region Accessibility

        C1.Framework.Element IAccessibleElement.Element
        {
            get { return this; }
        }

        string IAccessibleElement.DefaultAction
        {
            // "Click" matches DoDefaultAction, which raises the row's Click event.
            get { return "Click"; }
        }

        void IAccessibleElement.Focus()
        {
        }

        AccessibleRole IAccessibleElement.Role
        {
            get { return AccessibleRole.ListItem; }
        }

        ArrayList IAccessibleElement.Children
        {
            get
            {
                // Lists the glyph and the three buttons even while the buttons are hidden.
                return new ArrayList()
                {
                    _glyph,
                    _buttons.Delete,
                    _buttons.Up,
                    _buttons.Down,
                };
            }
        }

        AccessibleObject IAccessibleElement.AccessibleObject
        {
            get
            {
                // Created once and cached, so every request returns the same object.
                if (_accObject == null)
                {
                    _accObject = new ElementAccessibleObject(this);
                }

                return _accObject;
            }
        }

        string IAccessibleElement.Name
        {
            get { return "Rule"; }
        }

        string IAccessibleElement.Value
        {
            // Always empty; assigned values are ignored.
            get { return string.Empty; }
            set { }
        }

        AccessibleStates IAccessibleElement.State
        {
            get
            {
                // Flags combine: for example, a hidden, focusable row reports both Unavailable and
                // Focusable.
                var state = AccessibleStates.None;

                if (!this.IsEnabled || !this.IsVisible)
                {
                    state |= AccessibleStates.Unavailable;
                }

                if (this.IsPressed)
                {
                    state |= AccessibleStates.Pressed;
                }

                if (this.IsFocusable)
                {
                    state |= AccessibleStates.Focusable;
                }

                if (this.Focused)
                {
                    state |= AccessibleStates.Focused;
                }

                return state;
            }
        }

        void IAccessibleElement.DoDefaultAction()
        {
            // Does nothing when the row is hidden or disabled.
            if (this.IsVisible && this.IsEnabled)
            {
                this.OnClick(EventArgs.Empty);
            }
        }
        #endregion //Accessibility

        #region IDisposable Implementation

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Detaches the glyph and button handlers only when the button group exists; no child
            // is disposed here.
            if (disposing && _buttons != null)
            {
                if (_glyph != null)
                {
                    _glyph.Click -= OnCheckBoxClick;
                }

                if (_buttons.Delete != null)
                {
                    _buttons.Delete.Click -= OnDeleteClick;
                }

                if (_buttons.Up != null)
                {
                    _buttons.Up.Click -= OnUpClick;
                }

                if (_buttons.Down != null)
                {
                    _buttons.Down.Click -= OnDownClick;
                }
            }
        }
        #endregion
        #region IStyledElement
        /// <summary>
        /// Forwards the styled-element members to the row's own Style, Enabled and Visible.
        /// </summary>
        Style IStyledElement.Style
        {
            get { return this.Style; }
        }

        bool IStyledElement.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        bool IStyledElement.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
        #endregion //IStyledElement
    }
}

/*
 * Row element that wraps a single TextBoxElement with an optional trailing button, and adds
 * validity styling and an EndEdit notification. While the inner text box has focus, a timer raises
 * EndEdit once a second, and losing focus raises it once more, so listeners hear about the text
 * during typing and again on leaving. Focus and mouse enter or leave on the text box set IsPressed
 * and IsHot. IsValid switches between the theme's invalid text box style and the base style. The
 * element also acts as an IAccessibleElement with the Text role.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.RulesManager.Accessibility;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using Timer = System.Windows.Forms.Timer;

namespace C1.Win.RulesManager.View
{
    internal class TextEditorElement : BaseRowPanel, ITextEditorElement, IStyledElement, IAccessibleElement, IDisposable
    {
        private AccessibleObject _accObject;
        private string _name;
        private TextBoxElement _textBox;
        private IStyledButtonElement _button;
        private Timer _timer;
        /// <summary>
        /// Timer interval in milliseconds, so 1000 raises EndEdit once per second while the text
        /// box is focused.
        /// </summary>
        private const int c_timerInterval = 1000;

        public event EventHandler EndEdit;

        /// <summary>
        /// Because this starts as true, the first switch to false is what applies the invalid
        /// style.
        /// </summary>
        private bool _isValid = true;

        public TextEditorElement()
        {
            _timer = new Timer();
            _timer.Interval = c_timerInterval;
            _timer.Tick += OnTimerTick;            

            this.IsStretchToWidth = true;
            _textBox = new TextBoxElement() {Style = new Style() {WordWrap = false}};
            _textBox.TextBox.GotFocus += OnTextBoxGotFocus;
            _textBox.TextBox.LostFocus += OnTextBoxLostFocus;
            _textBox.TextBox.MouseEnter += OnTextBoxMouseEnter;
            _textBox.TextBox.MouseLeave += OnTextBoxMouseLeave;
            this.Children.Add(_textBox);
            // The state styles are created up front so that SetInvalid can write into Hot, Pressed
            // and HotPressed without null checks.
            Style = new Style();
            Style.Hot = new Style();
            Style.Pressed = new Style();
            Style.HotPressed = new Style();
            Style.Disabled = new Style();
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                // Styles are reapplied only when validity actually changes.
                if (_isValid != value)
                {
                    _isValid = value;
                    if (_isValid)
                    {
                        SetValid();
                    }
                    else
                    {
                        SetInvalid();
                    }
                }
            }
        }

        public IStyledButtonElement Button
        {
            get => _button;
            set
            {
                if (_button != value)
                {
                    if (_button != null)
                    {
                        // A replaced button is removed from Children before the new one is added;
                        // assigning null simply removes the button.
                        this.Children.Remove(_button);
                    }

                    _button = value;
                    if (_button != null)
                    {
                        this.Children.Add(_button);
                    }
                }
            }
        }

        public string Text
        {
            get => _textBox.Text;
            set
            {
                if (_textBox.Text != value)
                {
                    _textBox.Text = value;
                }
            }
        }

        public TextBoxBase TextBox => _textBox.TextBox;

        private void SetInvalid()
        {
            // Nothing changes without a theme; ApplyStyle reapplies the invalid style once a theme
            // is set while IsValid is false.
            if (this.Theme != null)
            {
                StateElementStyle style = this.Theme.TextBoxes.Invalid;
                style.ApplyToStyle(Style);
                style.ApplyToStyle(Style.Hot);
                style.ApplyToStyle(Style.Pressed);
                style.ApplyToStyle(Style.HotPressed);
                if (!this.IsDirty)
                {
                    SetDirty(true);
                }
            }
        }

        private void SetValid()
        {
            if (this.Theme != null)
            {
                // The base style from GetBaseStyle is applied to the main Style; a null theme
                // section is skipped by the null-conditional call.
                GetBaseStyle(this.Theme)?.ApplyToStyle(Style);
                if (!this.IsDirty)
                {
                    SetDirty(true);
                }
            }
        }

        private void OnTextBoxGotFocus(object sender, EventArgs e)
        {
            // Periodic EndEdit notifications begin as soon as the text box gains focus.
            _timer.Start();
            this.IsPressed = true;
        }

        private void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            // The timer is stopped before the final EndEdit, so no tick follows once focus is
            // lost.
            _timer.Stop();
            OnEndEdit();
            this.IsPressed = false;
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            OnEndEdit();
        }

        private void OnEndEdit()
        {
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        private void OnTextBoxMouseEnter(object sender, EventArgs e)
        {
            IsHot = true;
        }

        private void OnTextBoxMouseLeave(object sender, EventArgs e)
        {
            IsHot = false;
        }

        public override void ApplyStyle(RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);
            // The invalid overlay is applied after the base styling, so the invalid colors stay in
            // place after a theme change.
            if (!this.IsValid)
            {
                SetInvalid();
            }
        }

        protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return theme?.TextBoxes;
        }

        protected override bool IsWidthStretchableElement(Element child)
        {
            // Only the text box stretches to fill the row; the button keeps its own width.
            return child != _button;
        }

        /// <summary>
        /// Overridden empty so the base mouse-up handling does not run for this element.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            // don't process
        }

        public override void OnMouseLostCapture(MouseEventArgs e)
        {
            // don't process
        }

        #region IAccessibleElement

        Element IAccessibleElement.Element => this;

        string IAccessibleElement.DefaultAction => string.Empty;

        void IAccessibleElement.Focus()
        {
            // Focus requests are ignored when the element is disabled or hidden; otherwise all
            // text is selected, so typed input replaces it.
            if (this.IsEnabled && this.IsVisible)
            {
                if (!TextBox.Focused)
                {
                    TextBox.Focus();
                }

                TextBox.SelectAll();
            }
        }

        AccessibleRole IAccessibleElement.Role => AccessibleRole.Text;

        /// <summary>
        /// The element exposes no accessible children, so its accessible object reports a count of
        /// zero.
        /// </summary>
        ArrayList IAccessibleElement.Children => null;

        AccessibleObject IAccessibleElement.AccessibleObject
        {
            get
            {
                if (_accObject == null)
                {
                    _accObject = new ElementAccessibleObject(this);
                }

                return _accObject;
            }
        }

        public string Name
        {
            get
            {
                // Falls back to "TextBox" while no name is set; assigning null restores the
                // fallback.
                if (_name != null)
                    return _name;
                return "TextBox";
            }
            set
            {
                _name = value;
            }
        }

        string IAccessibleElement.Value
        {
            get
            {
                return Text;
            }
            set
            {
                // Writes from accessibility clients are ignored while the element is disabled or
                // hidden.
                if (this.IsEnabled && this.IsVisible)
                {
                    Text = value;
                }
            }
        }

        AccessibleStates IAccessibleElement.State
        {
            get
            {
                // Zero means no state flags; Unavailable is added when the element is disabled or
                // hidden.
                AccessibleStates state = 0;
                if (!this.IsEnabled || !this.IsVisible)
                {
                    state |= AccessibleStates.Unavailable;
                }
                return state;
            }
        }

        void IAccessibleElement.DoDefaultAction()
        {
            // default behavior
        }

        #endregion IAccessibleElement

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed state (managed objects).
                if (_textBox?.TextBox != null)
                {
                    _textBox.TextBox.GotFocus -= OnTextBoxGotFocus;
                    _textBox.TextBox.LostFocus -= OnTextBoxLostFocus;
                    _textBox.TextBox.MouseEnter -= OnTextBoxMouseEnter;
                    _textBox.TextBox.MouseLeave -= OnTextBoxMouseLeave;
                    _textBox.TextBox.Dispose();
                }

                if (_timer != null)
                {
                    _timer.Tick -= OnTimerTick;
                    _timer.Dispose();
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

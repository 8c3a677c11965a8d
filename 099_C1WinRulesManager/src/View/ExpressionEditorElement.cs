/*
 * Hosts a C1ExpressionEditor control inside a row-panel element so a condition can be typed
 * inline, with a glyph button that opens the model's expression dialog. The constructor configures
 * the editor, reaches into its inner RichTextBox to hook focus and mouse events, and wraps the
 * editor in a ControlHostElement child. While the text box has focus a one-second timer raises
 * EndEdit repeatedly, and leaving the box raises it once more. The _isTicking and _isDroppedDown
 * flags make the Text setter drop writes during a tick or while the dialog is open. Validity
 * drives styling, and Dispose unhooks every handler the constructor attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.ExpressionEditor;
using C1.Win.RulesManager.Accessibility;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View
{
    internal class ExpressionEditorElement : BaseRowPanel, ITextEditorElement, IStyledElement, IAccessibleElement, IDisposable
    {
        /// <summary>
        /// Created lazily by the accessibility getter and reused afterwards.
        /// </summary>
        AccessibleObject _accObject;
        /// <summary>
        /// Accessible name set by the owner; when null, Name falls back to a fixed default.
        /// </summary>
        string _name;
        /// <summary>
        /// Supplies the engine and lexer, shows the picker dialog and receives the right-to-left
        /// setting.
        /// </summary>
        IExpressionsModel _model;
        ControlHostElement _host;
        /// <summary>
        /// The editor's own inner text box, reached by casting down through its first control and
        /// element.
        /// </summary>
        RichTextBox _textBox;
        C1ExpressionEditor _expressions;
        IStyledButtonElement _button;
        /// <summary>
        /// Raises EndEdit once per interval while the text box has focus.
        /// </summary>
        Timer _timer;
        /// <summary>
        /// True only while the model's dialog is open, so Text writes arriving meanwhile are
        /// ignored.
        /// </summary>
        bool _isDroppedDown;
        /// <summary>
        /// True only while a tick is raising EndEdit, so handlers cannot write text back over what
        /// is being typed.
        /// </summary>
        bool _isTicking;

        /// <summary>
        /// With 1000 ms, EndEdit fires about once a second while the user is typing.
        /// </summary>
        private const int c_timerInterval = 1000; //miliseconds
        /// <summary>
        /// Extra pixels added to the measured text height before DPI scaling in ApplyStyle.
        /// </summary>
        private const int c_heightIndent = 2; //pixels

        public ExpressionEditorElement(IExpressionsModel model)
        {
            _model = model;
            _timer = new Timer();
            _timer.Interval = c_timerInterval;
            _timer.Tick += OnTimerTick;

            IsStretchToWidth = true;

            _expressions = new C1ExpressionEditor();
            // All configuration, including the custom engine set by UpdateData, is done between
            // BeginInit and EndInit.
            _expressions.BeginInit();
            _expressions.Theme.Editor.Margins = 0;
            _expressions.Theme.Editor.Padding = 0;
            _expressions.Theme.Editor.Border = 0;
            _expressions.ShowErrorBox = false;
            UpdateData();

            // The cast chain requires the editor's first control to be an XView whose first child
            // element is a ControlHostElement holding a RichTextBox; any other layout throws here.
            _textBox = (RichTextBox)((ControlHostElement)((XView)_expressions.Controls[0]).Element.Children[0]).Control;
            // No wrapping and no scroll bars keep the editor on one line, matching the single-line
            // height set in ApplyStyle.
            _textBox.WordWrap = false;
            _textBox.ScrollBars = RichTextBoxScrollBars.None;
            // Focus events drive the timer, EndEdit and the pressed state; mouse events drive the
            // hot state.
            _textBox.Enter += OnTextBoxEnter;
            _textBox.Leave += OnTextBoxLeave;
            _textBox.MouseEnter += OnTextBoxMouseEnter;
            _textBox.MouseLeave += OnTextBoxMouseLeave;
            _expressions.EndInit();

            _host = new ControlHostElement();
            _host.Control = _expressions;
            this.Children.Add(_host);

            // The Button setter adds the glyph as a child after the host, and
            // IsWidthStretchableElement keeps it at its own width.
            Button = new TextBoxGlyphElement(ImageExt.ToC1Icon(ImageHolder.Instance.Expression, 18))
            {
                Name = "Expression Picker",
                ToolTipText = Localization.Strings.ToolTip.ExpressionButton
            };
            Button.Click += OnButtonClick;

            // Each interaction state gets its own Style object so that SetInvalid has a target to
            // write into for every state.
            Style = new Style();
            Style.Hot = new Style();
            Style.Pressed = new Style();
            Style.HotPressed = new Style();
            Style.Disabled = new Style();
        }

        /// <summary>
        /// Raised on each timer tick while focused and once more when focus leaves the text box.
        /// </summary>
        public event EventHandler EndEdit;

        /// <summary>
        /// The getter reports the editor's own validity; the setter does not read the assigned
        /// value and re-applies styling according to that current validity.
        /// </summary>
        public bool IsValid
        {
            get => _expressions.IsValid;
            set
            {
                if (IsValid)
                    SetValid();
                else
                    SetInvalid();
            }
        }

        public string Text
        {
            get => _expressions.Expression;
            set
            {
                // A null value is treated as an empty expression.
                if (value == null)
                    value = string.Empty;
                // A write is applied only when neither the dialog is open nor a tick is in
                // progress.
                if (!_isDroppedDown && !_isTicking)
                    _expressions.Expression = value;
            }
        }

        public IStyledButtonElement Button
        {
            get => _button;
            set
            {
                // Assigning the same instance does nothing; a different one replaces the old child
                // in Children.
                if (_button != value)
                {
                    if (_button != null)
                    {
                        Children.Remove(_button);
                    }
                    _button = value;
                    Children.Add(_button);
                }
            }
        }

        public TextBoxBase TextBox
        {
            get => _textBox;
        }

        public void UpdateData()
        {
            // Pushes the model's current engine and lexer into the editor; RangeElement calls this
            // for both of its editors.
            _expressions.SetCustomEngine(_model.Engine, _model.Lexer);
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            // The flag is set before the modal dialog and cleared before applying its result, so
            // only the Text assignment on OK gets through.
            _isDroppedDown = true;
            string expression = Text;

            // The expression is passed by reference; on OK the edited string replaces the editor
            // text, and any other result leaves it as it was.
            DialogResult result = _model.ShowDialog(ref expression);
            _isDroppedDown = false;
            if (result == DialogResult.OK)
            {
                Text = expression;
            }
        }

        private void SetInvalid()
        {
            if (Theme != null)
            {
                // The invalid look is copied onto the default and three interaction states;
                // Disabled is left unchanged.
                StateElementStyle invalid = Theme.TextBoxes.Invalid;
                invalid.ApplyToStyle(Style);
                invalid.ApplyToStyle(Style.Hot);
                invalid.ApplyToStyle(Style.Pressed);
                invalid.ApplyToStyle(Style.HotPressed);
                // Marking the element dirty makes the new colors appear on the next paint.
                if (!IsDirty)
                    SetDirty(true);
            }
        }

        private void SetValid()
        {
            if (Theme != null)
            {
                // Only the default Style is restored here, so the Hot, Pressed and HotPressed
                // objects keep whatever was last applied to them.
                StateElementStyle baseStyle = GetBaseStyle(Theme) as StateElementStyle;
                baseStyle?.ApplyToStyle(Style);
                if (!IsDirty)
                    SetDirty(true);
            }
        }

        private void OnTextBoxEnter(object sender, EventArgs e)
        {
            // Periodic EndEdit starts with focus, and IsPressed makes the element render in its
            // pressed state.
            _timer.Start();
            this.IsPressed = true;
        }

        private void OnTextBoxLeave(object sender, EventArgs e)
        {
            // The timer stops first, so the final EndEdit runs with _isTicking false and a
            // write-back from its handlers is applied.
            _timer.Stop();
            OnEndEdit();
            this.IsPressed = false;
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // The rule the text is applied to is read back into the editor, its operand trimmed
            // (and without '='); written over the text being typed, it would put the caret at
            // the start, so the tick's read-back is dropped.
            _isTicking = true;
            OnEndEdit();
            _isTicking = false;
        }

        private void OnEndEdit()
        {
            // Nothing happens when there are no subscribers.
            if (EndEdit != null)
                EndEdit(this, EventArgs.Empty);
        }

        private void OnTextBoxMouseEnter(object sender, EventArgs e)
        {
            this.IsHot = true;
        }

        private void OnTextBoxMouseLeave(object sender, EventArgs e)
        {
            this.IsHot = false;
        }

        public override void ApplyStyle(RulesManagerStyles theme)
        {
            // Re-applying the invalid style after the base call keeps an invalid expression marked
            // when the theme changes.
            base.ApplyStyle(theme);
            if (!IsValid)
                SetInvalid();

            if (theme != null)
            {
                // The resolved font and colors are copied both onto the control and into its
                // editor theme.
                _expressions.Font = Style.Font;
                _expressions.BackColor = Style.BackColor;
                _expressions.Theme.Editor.BackColor = Style.BackColor;
                _expressions.Theme.Editor.Font = Style.Font;
                _expressions.Theme.Editor.ForeColor = Style.ForeColor;
            }

            // Height is the measured sample text plus 2 px, DPI-scaled. For example, a 15 px text
            // height at unscaled DPI gives 17 px; with margins 2, padding 4 and border 2, the
            // element is 25 px tall.
            int editorHeight = Util.HighDpi.Scale(TextRenderer.MeasureText("TestText", this.Style.Font).Height + c_heightIndent);
            _expressions.Height = editorHeight;
            this.Height = editorHeight + Style.Margins.Height + Style.Padding.Height + Style.Border.Height;
        }

        protected override void OnRightToLeftChanged()
        {
            base.OnRightToLeftChanged();
            // Keeps the model's right-to-left setting in step with this element.
            _model.RightToLeft = this.RightToLeft;
        }

        /// <summary>
        /// Left empty so the base class does no mouse-up handling; the hosted control handles its
        /// own mouse input.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            //do nothing
        }

        public override void OnMouseLostCapture(MouseEventArgs e)
        {
            //do nothing
        }

        protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            // A null theme yields null, so SetValid's cast gives null and nothing is applied.
            if (theme == null)
                return null;
            return theme.TextBoxes;
        }

        protected override bool IsWidthStretchableElement(Element child)
        {
            // Every child except the glyph button stretches, so the hosted editor fills the
            // remaining width.
            return child != this.Button;
        }

        Element IAccessibleElement.Element
        {
            get => this;
        }

        string IAccessibleElement.DefaultAction
        {
            get => string.Empty;
        }

        void IAccessibleElement.Focus()
        {
            // Focus is taken only when enabled and visible, and the whole expression is selected
            // each time.
            if (IsEnabled && this.IsVisible)
            {
                if (!this.TextBox.Focused)
                {
                    this.TextBox.Focus();
                }
                this.TextBox.SelectAll();
            }
        }

        AccessibleRole IAccessibleElement.Role
        {
            get => AccessibleRole.Text;
        }

        ArrayList IAccessibleElement.Children
        {
            // The editor is exposed as a single text leaf with no accessible children.
            get => null;
        }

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

        /// <summary>
        /// RangeElement assigns its own names; otherwise the fixed default is returned.
        /// </summary>
        public string Name
        {
            get
            {
                //C1ExpressionEditor does not provide accessible name and role
                if (_name != null)
                    return _name;
                return "Expression Editor";
            }
            set
            {
                _name = value;
            }
        }

        string IAccessibleElement.Value
        {
            get => this.Text;
            set
            {
                // Accessible writes are ignored when hidden or disabled, and still pass through
                // the Text setter's guards.
                if (IsVisible && IsEnabled)
                    this.Text = value;
            }
        }

        AccessibleStates IAccessibleElement.State
        {
            get
            {
                // The state is Unavailable when disabled or hidden; otherwise no flags are set.
                AccessibleStates s = 0;
                if (!IsEnabled || !IsVisible)
                {
                    s |= AccessibleStates.Unavailable;
                }
                return s;
            }
        }

        void IAccessibleElement.DoDefaultAction()
        {
            //do nothing
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unhooks the button, text box and timer handlers, then disposes the editor control and
        /// the timer; the host and button are not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Button != null)
                    Button.Click -= OnButtonClick;
                if (_textBox != null)
                {
                    _textBox.Enter -= OnTextBoxEnter;
                    _textBox.Leave -= OnTextBoxLeave;

                    _textBox.MouseEnter -= OnTextBoxMouseEnter;
                    _textBox.MouseLeave -= OnTextBoxMouseLeave;
                }
                _expressions?.Dispose();
                if (_timer != null)
                {
                    _timer.Tick -= OnTimerTick;
                    _timer.Dispose();
                }
            }

        }

        #region IStyledElement impl

        /// <summary>
        /// These members forward to the element's own Style, Enabled and Visible.
        /// </summary>
        Style IStyledElement.Style
        {
            get => this.Style;
        }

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
        #endregion
    }
}

/*
 * Hosts a borderless text box as the typing area of a tag editor element and relays its input to
 * the owning TagEditorElement, which is the element's parent. Keys, mouse clicks and text changes
 * from the text box reach handlers here, which call the owner to place tags, remove the tag before
 * the editor, search the drop-down and handle keys. On each text change a candidate is built and
 * offered through AutoCompleting; the completion is inserted at the caret and selected, and a flag
 * guards against the text change that this insertion causes. Colors, margins and font come from
 * the current tag editor theme through UpdateStyles and ApplyStyle.
 */
using C1.Framework;
using C1.Win.Input.Theme.MultiSelect;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Input;
using C1.Win.Input.Base;
using C1.Win.Input.Styles;

namespace C1.Win.Input
{
    internal class EditorElement : ControlHostElement, IDisposable
    {
        /// <summary>
        /// Set while a text change is processed; the nested text change caused by inserting a
        /// completion finds it set, clears both flags and returns without completing again.
        /// </summary>
        private bool _completing = false;
        /// <summary>
        /// Set by Backspace and Delete so the text change they cause offers no completion, which
        /// would otherwise re-append what was just deleted; cleared after every processed change.
        /// </summary>
        private bool _completingText = false;
        private TagEditorThemeProvider _themeProvider;

        public event AutoCompletingEventHandler AutoCompleting;
        /// <summary>
        /// Raised after each outer text change has been processed, including any completion; the
        /// nested change made by inserting a completion does not raise it.
        /// </summary>
        internal EventHandler TextChanged;

        /// <summary>
        /// The theme provider is stored before the text box is created and before UpdateStyles,
        /// because GetStyle reads the theme through it. Handlers are attached only when the created
        /// control is a C1TextBoxInternal, which the TextBox property checks by cast.
        /// </summary>
        public EditorElement(TagEditorThemeProvider themeProvider)
            : base()
        {
            _themeProvider = themeProvider;
            Control = CreateC1TextBoxControl();
            if (TextBox != null)
            {
                TextBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
                TextBox.MouseDown += new MouseEventHandler(TextBox_MouseDown);
                TextBox.TextChanged += new EventHandler(TextBox_TextChanged);
                TextBox.MouseEnter += new EventHandler(TextBox_MouseEnter);
                TextBox.MouseLeave += new System.EventHandler(TextBox_MouseLeave);

            }
            this.UpdateStyles();
        }

        public EditorElement(string text, TagEditorThemeProvider themeProvider)
            : this(themeProvider)
        {
            Text = text;
        }

        public bool ReadOnly
        {
            get { return TextBox != null && TextBox.ReadOnly; }
            set
            {
                if (TextBox != null)
                    TextBox.ReadOnly = value;
            }
        }

        public string Text
        {
            get { return TextBox?.Text ?? string.Empty; }
            set
            {
                if (TextBox != null)
                    TextBox.Text = value;
            }
        }

        /// <summary>
        /// Detaches the handlers attached in the constructor; removing a newly created delegate
        /// works because delegates compare equal by target and method.
        /// </summary>
        public void Dispose()
        {
            if (TextBox != null)
            {
                TextBox.KeyDown -= new KeyEventHandler(TextBox_KeyDown);
                TextBox.MouseDown -= new MouseEventHandler(TextBox_MouseDown);
                TextBox.TextChanged -= new EventHandler(TextBox_TextChanged);
                TextBox.MouseEnter -= new EventHandler(TextBox_MouseEnter);
                TextBox.MouseLeave -= new System.EventHandler(TextBox_MouseLeave);

            }
        }

        /// <summary>
        /// In Tag mode the text box is always single-line; in Text mode it is multiline only when
        /// tagWrap is true. The text box must exist.
        /// </summary>
        internal void UpdateTagWrap(bool tagWrap)
        {
            var t = TextBox;

            if (DisplayMode == DisplayMode.Tag)
                t.Multiline = false;
            else
                t.Multiline = tagWrap;
        }

        private void OnAutoCompleting(AutoCompletingEventArgs e)
        {
            AutoCompleting?.Invoke(this, e);
        }

        private void OnTextChanged(EventArgs e)
        {
            TextChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Returns true whenever an owner exists, even if the owner declines the tag, so Enter is
        /// marked handled; the text is cleared only when the owner accepted the tag and the mode is
        /// Tag. Without an owner nothing happens and false is returned.
        /// </summary>
        private bool PlaceTagToViewModel(string text)
        {
            var owner = this.Owner;
            if (owner != null)
            {
                if (owner.PlaceTagToViewModel(text) && DisplayMode == DisplayMode.Tag)
                    Clear();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places the text before a trailing separator as a tag. For example, with separator ", "
        /// and text "red, " the last two characters match and "red" is passed on; text shorter than
        /// the separator, or a null or empty separator, gives false.
        /// </summary>
        private bool PlaceTagOnSeparator(string text)
        {
            if (!string.IsNullOrEmpty(Separator))
            {
                if (text.Length >= Separator.Length)
                {
                    var separatorText = text.Substring(text.Length - Separator.Length);
                    if (Separator == separatorText)
                    {
                        return PlaceTagToViewModel(text.Substring(0, text.Length - Separator.Length));
                    }
                }
            }

            return false;
        }

        private void Clear()
        {
            if (TextBox != null)
                TextBox.Clear();
        }

        /// <summary>
        /// Strips the text box's border, padding and margins so it sits flush inside the element,
        /// whose own margins come from GetStyle; an empty entry is treated as null by the display
        /// format.
        /// </summary>
        private C1TextBoxInternal CreateC1TextBoxControl()
        {
            var control = new C1TextBoxInternal();
            control.Styles.Border = Thickness.Empty;
            control.Styles.Padding = Thickness.Empty;
            control.Styles.Margins = Thickness.Empty;
            control.DisplayFormat.EmptyAsNull = true;

            return control;
        }

        private void FindTextInDropDown(string text)
        {
            var owner = this.Owner;
            if (owner != null)
                owner.FindTextInDropDown(text);
        }

        /// <summary>
        /// Lets the owner merge the tag text at the caret position; without an owner the text comes
        /// back unchanged, which the Enter handler treats as no change.
        /// </summary>
        private string PlaceTagToText(string tagText, int position)
        {
            var owner = this.Owner;
            if (owner != null)
                return owner.PlaceTagToText(tagText, position);
            else
                return tagText;
        }

        /// <summary>
        /// Text box used as the hosted control; adds deferred focusing and Tab navigation out of
        /// the enclosing multi-select or tag editor.
        /// </summary>
        private class C1TextBoxInternal : C1TextBox
        {
            public C1TextBoxInternal()
            {
                DoubleBuffered = false;
            }
            /// <summary>
            /// When set, focus is taken the next time the text box becomes visible, and the flag is
            /// cleared so this happens once; set through SetTextboxFocus.
            /// </summary>
            internal bool SetFocus { get; set; }
            protected override void OnVisibleChanged(EventArgs e)
            {
                if (Visible && SetFocus)
                {
                    SetFocus = false;
                    this.Focus();
                }
                base.OnVisibleChanged(e);
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                base.OnKeyDown(e);
                // Suppressing the key press keeps Tab and Shift+Tab from reaching the text box as
                // characters when it does not accept tabs.
                if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Tab | Keys.Shift))
                {
                    if (!this.AcceptsTab)
                        e.SuppressKeyPress = true;
                }
            }

            /// <summary>
            /// For Tab and Shift+Tab, finds the nearest C1MultiSelect ancestor, or else the nearest
            /// C1TagEditor, and asks that control's parent to select the next or previous control
            /// after it, so focus leaves the whole compound control instead of moving between its
            /// inner parts. Returning true claims the key as input, so the form does not run its
            /// own Tab navigation on top of this move.
            /// </summary>
            protected override bool IsInputKey(Keys keyData)
            {
                if (keyData == (Keys.Tab | Keys.Shift) || keyData == Keys.Tab)
                {
                    bool forward = keyData == Keys.Tab;
                    bool nested = !forward;
                    Control ctrl = this.Parent;

                    while (ctrl != null && !(ctrl is C1MultiSelect))
                    {
                        ctrl = ctrl.Parent;
                    }
                    if (ctrl == null)
                    {
                        ctrl = this.Parent;
                        while (ctrl != null && !(ctrl is C1TagEditor))
                            ctrl = ctrl.Parent;
                    }
                    if (ctrl != null)
                    {
                        // If focus left this text box but landed on another part of the same host
                        // control, a second selection moves past it; other keys and failed moves
                        // fall through to the base.
                        if (ctrl.Parent != null && ctrl.Parent.SelectNextControl(ctrl, forward, true, nested, true) && !this.ContainsFocus)
                        {
                            if (ctrl.ContainsFocus)
                                ctrl.Parent.SelectNextControl(ctrl, forward, true, nested, true);

                            return true;
                        }
                    }
                }

                return base.IsInputKey(keyData);
            }

            /// <summary>
            /// Left empty so a theme change does not restyle the inner text box; its colors are set
            /// from the tag editor theme in UpdateStyles.
            /// </summary>
            public override void ThemeChanged(object newTheme)
            {
            }
        }

        #region Key Events

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // In Text mode the owner rewrites the text at the caret; if it changed, the caret
                // is clamped to the new length and moved just past the next separator at or after
                // it. For example, with new value "a, b, ", separator ", " and caret at 1, the
                // separator is found at 1 and the caret lands at 3.
                case Keys.Enter:
                    if (DisplayMode == DisplayMode.Text)
                    {
                        var newValue = PlaceTagToText(Text, TextBox.SelectionStart);
                        if (Text != newValue)
                        {
                            var position = TextBox.SelectionStart;
                            Text = newValue;

                            if (position > newValue.Length)
                                position = newValue.Length;

                            var num = newValue.IndexOf(Separator, position);
                            num += Separator.Length;
                            TextBox.SelectionStart = num > newValue.Length ? newValue.Length : num;
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        e.Handled = PlaceTagToViewModel(Text);
                    }
                    break;
                // In Tag mode, Backspace in an empty editor removes the preceding tag instead of
                // editing text; in both modes the text change that follows offers no completion.
                case Keys.Back:
                    if (DisplayMode == DisplayMode.Tag)
                        e.Handled = RemoveTagOnBackspace();
                    _completingText = true;
                    break;

                case Keys.Delete:
                    _completingText = true;
                    break;

                // Alt+Down searches the drop-down for the current text.
                case Keys.Down:
                    if (e.Alt)
                        FindTextInDropDown(Text);
                    break;
            }

            // Every key, handled or not, is also passed to the owner.
            HandleKeyDown(e);
        }

        private void HandleKeyDown(KeyEventArgs e)
        {
            var owner = this.Owner;
            if (owner != null)
                owner.HandleKeyDown(e);
        }

        #endregion Key Events

        #region Editor Events

        /// <summary>
        /// Notifies the owner of the click and repaints the element.
        /// </summary>
        private void TextBox_MouseDown(object sender, MouseEventArgs e)
        {
            var owner = Owner;
            owner?.OnEditorElementClicked(e);
            base.Invalidate();
        }

        /// <summary>
        /// In Tag mode a trailing separator turns the text into a tag, the drop-down is searched,
        /// and the whole text is the completion candidate; in Text mode the owner processes the
        /// full text and TextWorkerService derives the candidate from the text, separator and
        /// selection.
        /// </summary>
        private void TextBox_TextChanged(object sender, System.EventArgs e)
        {
            var tx = this.TextBox;
            var txt = Text;
            string candidate = string.Empty;
            if (DisplayMode == DisplayMode.Tag)
            {
                PlaceTagOnSeparator(txt);
                FindTextInDropDown(txt);
                candidate = txt;
            }
            else
            {

                var owner = this.Owner;
                if (owner != null)
                    owner.ProcessEditorTextChanged(txt);

                if (tx != null)
                    candidate = TextWorkerService.GetTagCandidate(txt, this.Separator, tx.SelectionStart, TextBox.SelectionLength);
            }

            // Reached by the text change that the completion insertion below causes; the owner
            // calls above still run for the new text, but no further completion and no TextChanged
            // follow.
            if (_completing)
            {
                _completingText = false;
                _completing = false;
                return;
            }

            _completing = true;

            var eAC = new AutoCompletingEventArgs(candidate);
            OnAutoCompleting(eAC);
            string completeText = eAC.CompleteText;
            // The completion's extra characters are inserted at the caret and left selected, so
            // further typing replaces them. For example, text "ap" with the caret at 2 and
            // completion "apple" gives "ap" + "ple" + "" = "apple" with "ple" selected (start 2,
            // length 3). The completion must be at least as long as the candidate.
            if (tx != null && !_completingText && !eAC.Cancel && !string.IsNullOrEmpty(completeText))
            {
                var insertPos = tx.SelectionStart;
                var selectLength = completeText.Length - candidate.Length;
                var result
                    = txt.Substring(0, insertPos)
                    + completeText.Substring(candidate.Length)
                    + txt.Substring(insertPos);

                Text = result;
                tx.Select(insertPos, selectLength);
            }
            _completingText = false;
            _completing = false;
            this.OnTextChanged(EventArgs.Empty);


        }

        #endregion Editor Events

        /// <summary>
        /// The hot state follows the mouse, so the hot style applies while the pointer is over the
        /// text box.
        /// </summary>
        private void TextBox_MouseEnter(object sender, EventArgs e)
        {
            this.IsHot = true;
        }

        private void TextBox_MouseLeave(object sender, EventArgs e)
        {
            this.IsHot = false;
        }

        /// <summary>
        /// Returns true, which marks Backspace handled, only when the editor is empty and has an
        /// owner; in that case the owner first removes the tag before the editor.
        /// </summary>
        private bool RemoveTagOnBackspace()
        {
            var owner = this.Owner;
            if (string.IsNullOrEmpty(Text) && owner != null)
            {
                owner.RemoveTagBeforeEditorFromViewModel();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Re-attaches the handler detached by UnSubscribeTextChangedEvent; while it is detached,
        /// text changes place no tags, run no completion and raise no TextChanged.
        /// </summary>
        internal void SubscribeTextChangedEvent()
        {
            this.TextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
        }

        internal void UnSubscribeTextChangedEvent()
        {
            this.TextBox.TextChanged -= new System.EventHandler(this.TextBox_TextChanged);
        }

        internal void SetTextboxFocus()
        {
            if (TextBox != null)
                TextBox.SetFocus = true;
        }

        /// <summary>
        /// Repaints the element after focus is lost.
        /// </summary>
        public override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        /// <summary>
        /// One-shot request: the next UpdateControlBounds focuses the hosted control and clears the
        /// flag.
        /// </summary>
        public bool ShouldHasFocus{ get; set; }
        /// <summary>
        /// Defaults to Tag mode when the element has no owner.
        /// </summary>
        DisplayMode DisplayMode
        {
            get
            {
                var owner = this.Owner;
                if (owner != null)
                    return owner.DisplayMode;
                else
                    return DisplayMode.Tag;
            }
        }
        /// <summary>
        /// The owner is the parent element when it is a TagEditorElement; otherwise it is null and
        /// every owner call here is skipped.
        /// </summary>
        TagEditorElement Owner
        {
            get { return base.Parent as TagEditorElement; }
        }
        /// <summary>
        /// Null without an owner, which makes PlaceTagOnSeparator return false.
        /// </summary>
        string Separator
        {
            get
            {
                var owner = this.Owner;
                if (owner != null)
                    return owner.Separator;
                else
                    return null;
            }
        }

        private C1TextBoxInternal TextBox
        {
            get { return base.Control as C1TextBoxInternal; }
        }

        /// <summary>
        /// Alpha is forced to 255 because WinForms text boxes reject transparent back colors.
        /// SettingFont is held true during the font assignment, so any ApplyStyle reached during it
        /// skips the font step.
        /// </summary>
        public override void ApplyStyle()
        {
            var textbox = this.TextBox;
            if (textbox != null)
            {
                textbox.Enabled = this.IsEnabled;
                textbox.ForeColor = Color.FromArgb(255, GetForeColor(this, false));
                textbox.BackColor = Color.FromArgb(255, GetBackColor(this));
            }
            if (!this.SettingFont)
            {
                this.SettingFont = true;
                textbox.Font = GetFont(this);
                this.SettingFont = false;
            }
        }

        public override void UpdateControlBounds()
        {
            base.UpdateControlBounds();
            if (this.ShouldHasFocus)
            {
                base.Control?.Focus();
                this.ShouldHasFocus = false;
            }
        }

        private TagEditorStyles Theme
        {
            get { return this._themeProvider.CurrentTheme as TagEditorStyles; }
        }

        /// <summary>
        /// Starts from the theme's common style, then removes borders and padding and sets 3-pixel
        /// margins for the normal, hot and disabled states.
        /// </summary>
        private Style GetStyle()
        {
            Style style = new Style();
            this.Theme.Common.ApplyToStyle(style);
            style.Border = Thickness.Empty;
            style.Padding = Thickness.Empty;
            style.Margins = new Thickness(3);
            style.Hot.Border = Thickness.Empty;
            style.Hot.Padding = Thickness.Empty;
            style.Hot.Margins = new Thickness(3);
            style.Disabled.Border = Thickness.Empty;
            style.Disabled.Padding = Thickness.Empty;
            style.Disabled.Margins = new Thickness(3);
            return style;
        }

        /// <summary>
        /// Copies the element style into the text box for each state: focused uses the hot colors,
        /// read-only uses the normal ones, and each border color equals its back color so the
        /// border blends into the background. The text box must already exist.
        /// </summary>
        internal void UpdateStyles()
        {
            base.Style = this.GetStyle();
            TextBoxStyles styles = this.TextBox.Styles;
            styles.Default.BackColor = base.Style.BackColor;
            styles.Default.ForeColor = base.Style.ForeColor;
            styles.Default.BorderColor = base.Style.BackColor;
            styles.Border = 0;

            styles.Hot.BackColor = base.Style.Hot.BackColor;
            styles.Hot.ForeColor = base.Style.Hot.ForeColor;
            styles.Hot.BorderColor = base.Style.Hot.BackColor;

            styles.Focused.BackColor = base.Style.Hot.BackColor;
            styles.Focused.ForeColor = base.Style.Hot.ForeColor;
            styles.Focused.BorderColor = base.Style.Hot.BackColor;

            styles.Readonly.BackColor = base.Style.BackColor;
            styles.Readonly.ForeColor = base.Style.ForeColor;
            styles.Readonly.BorderColor = base.Style.BackColor;

            styles.Disabled.BackColor = base.Style.Disabled.BackColor;
            styles.Disabled.ForeColor = base.Style.Disabled.ForeColor;
            styles.Disabled.BorderColor = base.Style.Disabled.BackColor;

            base.SetDirty();
        }

    }
}

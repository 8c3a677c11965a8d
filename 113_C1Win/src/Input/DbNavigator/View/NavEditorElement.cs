/*
 * Navigator item that hosts an editable multiline text box. The inner EditorElement filters typed
 * characters through a regex that Update compiles from the NavEditor model, and it reports every
 * text change back to that model. Focus and mouse events from the text box drive the Pressed and
 * Hot states, so the Pressed styles act as the focused look. ApplyStyle moves padding onto the
 * text box and turns corner radii into margins. Handlers attached in Initialize are detached in
 * FinalizeUI.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Styles;

namespace C1.Win.Input.DbNavigator.View
{
    internal class NavEditorElement : NavElement
    {
        /// <summary>
        /// Text box element owned by one NavEditorElement. Its owner's Item must be a NavEditor,
        /// because OnTextChanged casts to that type.
        /// </summary>
        class EditorElement : TextBoxElement
        {
            private NavEditorElement _owner;

            public EditorElement(NavEditorElement owner)
            {
                TextBox.Multiline = true;
                _owner = owner;
            }

            /// <summary>
            /// Null means no filtering; the owner's Update sets it.
            /// </summary>
            public Regex Regex { get; set; }

            public override void OnKeyPress(KeyPressEventArgs e)
            {
                // Each typed character is tested alone, so the pattern must match one character,
                // e.g. "[0-9]" passes digits only. Marking a key handled drops it. Editing keys such
                // as Backspace and the clipboard shortcuts pass; line breaks still face the pattern.
                if (Regex != null && (!char.IsControl(e.KeyChar) || e.KeyChar == '\r' || e.KeyChar == '\n') && !Regex.IsMatch(e.KeyChar.ToString()))
                    e.Handled = true;

                base.OnKeyPress(e);
            }

            /// <summary>
            /// Forwards each change to the model item with the owning navigator and the current
            /// text, after the base handling has run.
            /// </summary>
            public override void OnTextChanged(EventArgs e)
            {
                base.OnTextChanged(e);
                ((NavEditor)_owner.Item).OnTextChanged(new Events.NavItemTextChangedEventArgs(_owner.Navigator, Text));
            }
        }

        // element for editing purpose
        private EditorElement _txtBox;

        public NavEditorElement(Orientation orientation, NavEditor model) : base(orientation, model) // the model is the base for current view
        {

        }

        /// <summary>
        /// Only the Hot, Pressed and Disabled state styles exist here, matching the state calls in
        /// ApplyStyle. Subscribe needs the text box created just above.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            TextPanel.Children.Add(_txtBox = new EditorElement(this) { Style = new Style() }); // suppress TextElement background

            // states
            Style.Hot = new Style();
            Style.Pressed = new Style();
            Style.Disabled = new Style();

            Subscribe();
        }

        public override string Text
        {
            get => _txtBox.Text;
            set => _txtBox.Text = value;
        }

        private void Subscribe()
        {
            _txtBox.TextBox.Enter += OnTextBoxEnter;
            _txtBox.TextBox.Leave += OnTextBoxLeave;
            _txtBox.TextBox.MouseEnter += OnTextBoxMouseEnter;
            _txtBox.TextBox.MouseLeave += OnTextBoxMouseLeave;
        }

        private void Unsubscribe()
        {
            _txtBox.TextBox.Enter -= OnTextBoxEnter;
            _txtBox.TextBox.Leave -= OnTextBoxLeave;
            _txtBox.TextBox.MouseEnter -= OnTextBoxMouseEnter;
            _txtBox.TextBox.MouseLeave -= OnTextBoxMouseLeave;
        }

        // ensure final state styles (focused/hot/other) are handled

        private void OnTextBoxEnter(object sender, EventArgs e)
        {
            // Focus in the text box is shown as the pressed state, which ApplyStyle styles with
            // the theme's Focused style.
            IsPressed = true;
        }

        private void OnTextBoxLeave(object sender, EventArgs e)
        {
            IsPressed = false;
        }

        private void OnTextBoxMouseEnter(object sender, EventArgs e)
        {
            IsHot = true;
        }

        private void OnTextBoxMouseLeave(object sender, EventArgs e)
        {
            IsHot = false;
        }

        protected internal override void Update()
        {
            base.Update();
            
            NavEditor item = Item as NavEditor;
            
            if (item != null)
            {
                // validate 'Regex' - set editor.Regex is string.Empty or invalid => set it to null
                try
                {
                    // The pattern is recompiled on every Update. An empty pattern, or an invalid
                    // one such as "[0-9" that throws ArgumentException, leaves typing unfiltered.
                    _txtBox.Regex = string.IsNullOrEmpty(item.Regex) ? null : new Regex(item.Regex);
                }
                catch (ArgumentException) // trap: item.Regex is invalid
                {
                    _txtBox.Regex = null;
                }
            }
        }

        protected override void FinalizeUI()
        {
            base.FinalizeUI();
            // Detaches the text box handlers added in Initialize, after the base teardown.
            Unsubscribe();
        }

        /// <summary>
        /// This override is empty, so the base hover-leave handling does not run. The text box
        /// MouseLeave handler clears IsHot instead.
        /// </summary>
        public override void OnMouseLeaveHover(EventArgs e)
        {
        }

        /// <summary>
        /// Padding goes on the text box itself and is then zeroed on every state style, so it is
        /// not applied twice. Margins keep the text box clear of rounded corners: each side takes
        /// the larger radius of its two corners. For example, LeftTop 4, LeftBottom 8, RightTop 2
        /// and RightBottom 0 give margins 8, 4, 2, 8.
        /// </summary>
        public override void ApplyStyle(DbNavigatorStyles styles)
        {
            NavBaseCustomStyle custom = Item.GetStyle();
            NavEditorStyle style = styles.Editor;

            var txtBox = _txtBox.TextBox;

            // update TextBox.Padding
            txtBox.Padding = (Padding)ScaleToDeviceDPI(custom?.Padding ?? style.Padding);

            // adapt image Corners to TextBox margins => image could be seen (command/moreitems buttons)

            var corners = custom?.Corners ?? style.Corners;

            if (corners == Corners.Empty)
                _txtBox.Style.Margins = Thickness.Empty;
            else
            {
                int l = Math.Max(corners.LeftBottom, corners.LeftTop);
                int t = Math.Max(corners.LeftTop, corners.RightTop);
                int r = Math.Max(corners.RightTop, corners.RightBottom);
                int b = Math.Max(corners.RightBottom, corners.LeftBottom);
                _txtBox.Style.Margins = ScaleToDeviceDPI(new Thickness(l, t, r, b));
            }
            
            ApplyBaseStyle(Style, custom, style);

            Style.Padding = Thickness.Empty; // padding already applied
            Style.Hot.Padding = Thickness.Empty;
            Style.Pressed.Padding = Thickness.Empty;
            Style.Disabled.Padding = Thickness.Empty;

            var custom2 = custom as NavEditorCustomStyle;

            ApplyStateStyle(Style, custom2?.Default, style.Default);
            ApplyStateStyle(Style.Hot, custom2?.Hot, style.Hot);
            ApplyStateStyle(Style.Pressed, custom2?.Focused, style.Focused);
            ApplyStateStyle(Style.Disabled, custom2?.Disabled, style.Disabled);
        }

        protected override string AccDefaultAction => "Click";

        protected override AccessibleRole AccRole => AccessibleRole.Text;

        protected override string AccValue
        {
            get => Text;
            set
            {
                // Accessibility clients can't change the text of a disabled editor.
                if (Enabled)
                    Text = value;
            }
        }

        protected override string AccName
        {
            get
            {
                string name = base.AccName;
                return string.IsNullOrEmpty(name) ? "Editor" : name;
            }
        }

        /// <summary>
        /// Only a visible, enabled editor takes focus. The whole text is then selected, so typing
        /// replaces it.
        /// </summary>
        protected override void DoFocus()
        {
            if (Visible && Enabled)
            {
                if (!_txtBox.TextBox.Focused)
                    _txtBox.TextBox.Focus();
                _txtBox.TextBox.SelectAll();
            }
        }
    }
}

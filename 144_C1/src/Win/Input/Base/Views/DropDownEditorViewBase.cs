/*
 * Builds text-editing views that host a real WinForms TextBox inside a drawn view.
 * DropDownEditorViewBase and TextBoxViewBase each wrap an InputTextBoxElement, which places,
 * clips, styles and focuses that TextBox on the host control. ApplyStyle fills the named style
 * registry, GetActualStyle picks one entry by enabled, drop-down, focus, hover and read-only
 * state, and UpdateStyle copies the pick into the dynamic "TextBox" style. ApplyStyle must run
 * before any lookup, because GetStyle throws for names not yet created. Render adds a dotted
 * underline under an empty, unfocused box when MarkEmpty is set.
 */
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Base.Editors;
using C1.Win.Input.Styles;
using C1.Win.Themes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.Input.Base.Views
{
    /// <summary>
    /// A text box element whose only difference is the TextBox subclass it creates.
    /// </summary>
    internal class DropDownEditorElement : InputTextBoxElement
    {
        internal DropDownEditorElement(IDropDownEditorViewBase owner) : base(owner)
        {
        }

        /// <summary>
        /// Supplies InputDropDownTextEditor in place of the InputTextEditor that the base element
        /// creates.
        /// </summary>
        protected override TextBox CreateTextBoxControl()
        {
            return new InputDropDownTextEditor();
        }
    }

    /// <summary>
    /// Drop-down view that adds text-box styling, read-only handling and empty marking to
    /// DropDownControlViewBase.
    /// </summary>
    public class DropDownEditorViewBase : DropDownControlViewBase, IDropDownEditorViewBase
    {
        /// <summary>
        /// The editor element seen through its text-box interface. The `as` cast yields null for an
        /// element without that interface, and every member below that reads it would then throw.
        /// </summary>
        private readonly IInputTextBoxElement _textElement;

        private bool _markEmpty = false;

        /// <summary>
        /// Red until ApplyStyle copies MarkEmptyColor from the theme.
        /// </summary>
        private Color _markEmptyColor = Color.Red;

        public DropDownEditorViewBase(ButtonsSettings buttonSettings = null)
            : base(buttonSettings)
        {
            _textElement = EditorElement as IInputTextBoxElement;
        }

        public TextBox GetTextBox()
        {
            return _textElement.TextBox;
        }

        /// <summary>
        /// Repaints only on a real change, since the underline is drawn in Render.
        /// </summary>
        public bool MarkEmpty
        {
            get
            {
                return _markEmpty;
            }

            set
            {
                if (_markEmpty != value)
                {
                    _markEmpty = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Stored in the element's deferred flag, not on the TextBox directly. On a change the view
        /// repaints so the read-only style variants take effect; clearing the flag also calls
        /// StopUpDownTimer.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _textElement.ReadOnly;
            }

            set
            {
                if (_textElement.ReadOnly != value)
                {
                    _textElement.ReadOnly = value;
                    if (!value)
                        StopUpDownTimer();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Expects a TextBoxStyles: any other type leaves textStyle null and the first member
        /// access throws. It creates or reuses seven named styles, each given the theme border.
        /// Because CreateStyle returns an existing entry, calling this again overwrites the same
        /// Style objects in place.
        /// </summary>
        public override void ApplyStyle(BaseStyle style)
        {
            base.ApplyStyle(style);

            var textStyle = style as TextBoxStyles;
            Style.Name = "TextBox";
            Style.Font = textStyle.Font;
            Style.Border = textStyle.Border;
            // The TextArea style is created only on the first call; later calls keep it and only
            // refresh its padding.
            if(_textElement.Style == null)
            {
                _textElement.Style = new Style() { Name = "TextArea" };
            }
            _textElement.Style.Padding = textStyle.Padding;
            _markEmptyColor = textStyle.MarkEmptyColor;
            // Placeholder text is drawn in the disabled foreground colour.
            _textElement.PlaceHolderForeColor = textStyle.Disabled.ForeColor;

            Style styleDefault = CreateStyle("Default");
            textStyle.Default.ApplyToStyle(styleDefault);
            styleDefault.Border = textStyle.Border;
            Style styleHot = CreateStyle("Hot");
            textStyle.Hot.ApplyToStyle(styleHot);
            styleHot.Border = textStyle.Border;
            Style styleFocused = CreateStyle("Focused");
            textStyle.Focused.ApplyToStyle(styleFocused);
            styleFocused.Border = textStyle.Border;
            Style styleDisabled = CreateStyle("Disabled");
            textStyle.Disabled.ApplyToStyle(styleDisabled);
            styleDisabled.Border = textStyle.Border;
            Style styleReadonly = CreateStyle("Readonly");
            textStyle.Readonly.ApplyToStyle(styleReadonly);
            styleReadonly.Border = textStyle.Border;
            // The two hot and focused read-only styles take their colours from the read-only theme
            // but their border colour from Hot and Focused. This lets a read-only box still show
            // hover and focus through its border.
            Style styleHotReadonly = CreateStyle("HotReadonly");
            textStyle.Readonly.ApplyToStyle(styleHotReadonly);
            styleHotReadonly.BorderColor = styleHot.BorderColor;
            styleHotReadonly.Border = textStyle.Border;
            Style styleFocusedReadonly = CreateStyle("FocusedReadonly");
            textStyle.Readonly.ApplyToStyle(styleFocusedReadonly);
            styleFocusedReadonly.BorderColor = styleFocused.BorderColor;
            styleFocusedReadonly.Border = textStyle.Border;
        }

        /// <summary>
        /// Picks the style for "TextBox" in a fixed order. Disabled wins first. Dropped down or
        /// TextBox focus gives a Focused variant, hover gives a Hot variant, otherwise Readonly or
        /// Default. For example, enabled, closed, unfocused, hovered and read-only gives
        /// HotReadonly.
        /// </summary>
        protected override Style GetActualStyle(string name)
        {
            if (name == "TextBox")
            {
                Style style = GetStyle("Default");
                if (!IsEnabled)
                {
                    style = GetStyle("Disabled");
                }
                else
                {
                    // The outer branch has already ruled out a disabled view, so here only the
                    // drop-down state or the real TextBox's focus matters. The view's own focus is
                    // not consulted.
                    if (IsEnabled && IsDroppedDown || _textElement.TextBox.Focused)
                    {
                        // IsReadOnlyStyle is also true when the owner is disabled, but that case
                        // was handled above, so here it reflects only the read-only flag.
                        style = _textElement.IsReadOnlyStyle ? GetStyle("FocusedReadonly") : GetStyle("Focused");
                    }
                    else
                    {
                        if (IsHot)
                        {
                            style = _textElement.IsReadOnlyStyle ? GetStyle("HotReadonly") : GetStyle("Hot");
                        }
                        else if (_textElement.IsReadOnlyStyle)
                        {
                            style = GetStyle("Readonly");
                        }
                    }
                }
                return style;
            }
            return base.GetActualStyle(name);
        }

        /// <summary>
        /// For the "TextBox" dynamic style, copies background, foreground and border from the
        /// chosen style and returns true; other names go to the base.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            if (ds.Name == "TextBox")
            {
                Style style = GetActualStyle(ds.Name);
                ds.BackBrushProvider = style.BackBrushProvider;
                ds.ForeColor = style.ForeColor;
                ds.Border = style.Border;
                ds.BorderBrush = style.BorderBrush;
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }

        /// <summary>
        /// Makes the view's editor element the drop-down variant with the InputDropDownTextEditor
        /// box.
        /// </summary>
        protected override IInputEditorElement GetEditorElement()
        {
            return new DropDownEditorElement(this);
        }

        /// <summary>
        /// Reports the view's own Focused value through the text-box view interface.
        /// </summary>
        bool ITextBoxBaseView.Focused
        {
            get { return Focused; }
        }

        /// <summary>
        /// The base is drawn first so the underline lies on top. It runs along the bottom edge of
        /// the text element bounds, only while MarkEmpty is set, the TextBox lacks focus and its
        /// text is null or empty. The pen is disposed by the using block.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);

            if (MarkEmpty &&
                !_textElement.TextBox.Focused &&
                string.IsNullOrEmpty(
                _textElement.TextBox.Text))
            {
                Rectangle rect = _textElement.Bounds;

                using (Pen pen = new Pen(_markEmptyColor)
                {
                    DashStyle = DashStyle.Dot
                })
                {
                    g.DrawLine(pen, rect.X, rect.Bottom, rect.Right, rect.Bottom);
                }
            }
        }
    }

    /// <summary>
    /// Element that owns a WinForms TextBox, keeps it parented to the host control, and positions
    /// it over the element's content area. It pushes colours, font and read-only state onto it and
    /// forwards accessibility queries to the TextBox's own accessible object.
    /// </summary>
    public class InputTextBoxElement : TextBoxElement, IInputTextBoxElement, IAccessibleElement
    {
        /// <summary>
        /// The requested read-only value. It is applied to the TextBox at once only while the owner
        /// is enabled; ApplyStyle later combines it with the enabled state.
        /// </summary>
        private bool _deferredReadOnly;
        /// <summary>
        /// The same text control typed as IInputTextEditor, used for Tag, placeholder colour and
        /// UpdateSelection.
        /// </summary>
        private IInputTextEditor _textBox;
        private bool _hiddenFocus = false;
        /// <summary>
        /// The last computed bounds before clipping. UpdateTextBoxBounds compares against it and
        /// sets Bounds only when it changes.
        /// </summary>
        private Rectangle _lastBoundsNotClipped;
        /// <summary>
        /// Intersection of the unclipped bounds with the host's client area, and the rectangle
        /// actually given to the TextBox.
        /// </summary>
        private Rectangle _lastBoundsClipped;

        /// <summary>
        /// The TextBox's Tag is set to the owning view so code holding only the TextBox can reach
        /// the view. It is forced to single line without Enter handling, and the element takes part
        /// in hit testing.
        /// </summary>
        public InputTextBoxElement(ITextBoxBaseView owner)
        {
            Style = new Style();
            Style.Cursor = Cursors.IBeam;

            Owner = owner;
            // The cast throws InvalidCastException if the text control does not implement
            // IInputTextEditor.
            _textBox = (IInputTextEditor)Control;
            _textBox.Tag = owner;
            TextBox.Multiline = false;
            TextBox.AcceptsReturn = false;
            HitTestable = true;
        }

        protected override TextBox CreateTextBoxControl()
        {
            return new InputTextEditor();
        }

        internal ITextBoxBaseView Owner { get; }

        public Color PlaceHolderForeColor { get; set; }

        public bool ReadOnly
        {
            get
            {
                return _deferredReadOnly;
            }

            // Setting this while the owner is disabled only records the value; the TextBox stays
            // read-only because of the disabled state, and ApplyStyle applies the stored value
            // later.
            set
            {
                if (_deferredReadOnly != value)
                {
                    _deferredReadOnly = value;
                    if (Owner.IsEnabled)
                    {
                        TextBox.ReadOnly = value;
                    }
                }
            }
        }

        /// <summary>
        /// True when the owner is disabled or read-only was requested; the views use it to choose
        /// the read-only style variants.
        /// </summary>
        public bool IsReadOnlyStyle
        {
            get
            {
                return !Owner.IsEnabled || _deferredReadOnly;
            }
        }

        public Element GetElement()
        {
            return this;
        }

        /// <summary>
        /// Set false by the first render at which the TextBox exists and is visible.
        /// </summary>
        private bool _isFirstRender = true;

        /// <summary>
        /// Does work only while the element is dirty. With AutoSize on, the size comes from
        /// measuring the fixed sample text "00000000" in the render style, then inflating it by
        /// that style. The dirty flag is cleared even when AutoSize is off, so later calls do
        /// nothing until it is set again.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                if (AutoSize)
                {
                    Style style = RenderStyle;
                    Rectangle contentBounds = Rectangle.Empty;
                    contentBounds.Size = Measure(style, g, "00000000", -1);
                    contentBounds = style.Inflate(contentBounds);
                    SetSize(contentBounds.Size);
                }
                SetDirty(false);
            }
        }

        /// <summary>
        /// After the first visible render, the selection is collapsed to the start and the editor
        /// updates its selection. The flag stops later renders from resetting what the user has
        /// selected.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);

            if (_isFirstRender && TextBox != null && TextBox.Visible)
            {
                _isFirstRender = false;
                TextBox.Select(0, 0);
                _textBox.UpdateSelection();
            }
        }

        /// <summary>
        /// Puts the text box on the host over the content area: a single-line box keeps its own
        /// height, centred vertically, and the box is clipped to the host's client area.
        /// </summary>
        private void UpdateTextBoxBounds()
        {
            TextBox textBox = TextBox;
            Control host = HostControl;
            // Nothing to place without a TextBox or with a missing or disposed host.
            if (textBox == null || host == null || host.IsDisposed)
                return;
            // Re-parents the TextBox to the host if it sits anywhere else, including no parent at
            // all.
            if (textBox.Parent != host)
                host.Controls.Add(textBox);
            Rectangle r = GetBounds(null, true);
            // A single-line box keeps its preferred height, centred. For example, a 30-pixel
            // content height with a PreferredHeight of 20 gives Y + 5 and a height of 20. A
            // multiline box fills the full rectangle.
            if (!textBox.Multiline && textBox.PreferredHeight < r.Height)
                r = new Rectangle(r.X, r.Y + (r.Height - textBox.PreferredHeight) / 2, r.Width, textBox.PreferredHeight);
            if (r != _lastBoundsNotClipped)
            {
                _lastBoundsNotClipped = r;
                _lastBoundsClipped = Rectangle.Intersect(r, host.ClientRectangle);
                textBox.Bounds = _lastBoundsClipped;
            }
            // The box is shown only when the element is visible and some of it lies inside the
            // client area. A rectangle fully outside gives an empty intersection and hides it.
            bool visible = IsVisible && _lastBoundsClipped.Width > 0 && _lastBoundsClipped.Height > 0;
            if (textBox.Visible != visible)
                textBox.Visible = visible;
        }

        /// <summary>
        /// Order matters: bounds first, then style. When the host holds focus but the TextBox does
        /// not, focus moves into the TextBox so typing reaches it.
        /// </summary>
        public override void UpdateControlBounds()
        {
            UpdateTextBoxBounds();
            ApplyStyle();

            if (HostControl != null &&
                HostControl.Focused &&
                !Control.Focused)
            {
                Control.Focus();
            }
        }

        /// <summary>
        /// Does nothing without an owner or TextBox.
        /// </summary>
        public override void ApplyStyle()
        {
            TextBox textBox = TextBox;

            if (Owner != null && textBox != null)
            {
                // Recomputes read-only from the enabled state and the deferred flag, so a disabled
                // owner keeps the TextBox read-only.
                textBox.ReadOnly = !Owner.IsEnabled || _deferredReadOnly;
                // The colours come from the element's resolved style with alpha forced to 255, so
                // the TextBox always receives opaque colours.
                textBox.ForeColor = System.Drawing.Color.FromArgb(255, Element.GetForeColor(this, false));
                textBox.BackColor = System.Drawing.Color.FromArgb(255, Element.GetBackColor(this));
                _textBox.PlaceHolderForeColor = PlaceHolderForeColor;

                // SettingFont guards against re-entering this block while Font is being assigned.
                if (!SettingFont)
                {
                    SettingFont = true;
                    textBox.Font = GetFont(this);
                    SettingFont = false;
                }
                UpdateAlignment();
            }
        }

        /// <summary>
        /// Empty override: a focus change does nothing in this element itself.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
        }

        public override void OnLostFocus(EventArgs e)
        {
        }

        /// <summary>
        /// Only clears the hover flag; nothing is invalidated here.
        /// </summary>
        public override void OnMouseLeave(EventArgs e)
        {
            IsHot = false;
        }

        #region IAccessibleElement

        /// <summary>
        /// These accessibility members forward to the TextBox's own accessible object, so name,
        /// role, value, state and default action are those WinForms reports for the TextBox.
        /// </summary>
        Element IAccessibleElement.Element
        {
            get
            {
                return this;
            }
        }

        System.Windows.Forms.AccessibleObject IAccessibleElement.AccessibleObject
        {
            get
            {
                return TextBox.AccessibilityObject;
            }
        }

        System.Windows.Forms.AccessibleRole IAccessibleElement.Role
        {
            get
            {
                return TextBox.AccessibilityObject.Role;
            }
        }

        string IAccessibleElement.Name
        {
            get
            {
                return TextBox.AccessibilityObject.Name;
            }
        }

        string IAccessibleElement.Value
        {
            get
            {
                return TextBox.AccessibilityObject.Value;
            }

            set
            {
                TextBox.AccessibilityObject.Value = value;
            }
        }

        System.Windows.Forms.AccessibleStates IAccessibleElement.State
        {
            get
            {
                return TextBox.AccessibilityObject.State;
            }
        }

        /// <summary>
        /// Null, not an empty list: the element exposes no accessible children of its own.
        /// </summary>
        List<IAccessibleElement> IAccessibleElement.Children
        {
            get
            {
                return null;
            }
        }

        string IAccessibleElement.DefaultAction
        {
            get
            {
                return TextBox.AccessibilityObject.DefaultAction;
            }
        }

        void IAccessibleElement.DoDefaultAction()
        {
            TextBox.AccessibilityObject.DoDefaultAction();
        }

        /// <summary>
        /// Focuses the real TextBox, not the host control.
        /// </summary>
        void IAccessibleElement.Focus()
        {
            TextBox.Focus();
        }

        /// <summary>
        /// These explicit interface members map the editor interfaces onto the element's own
        /// TextBox, Style and Bounds.
        /// </summary>
        TextBox IInputTextBoxElement.TextBox
        {
            get
            {
                return TextBox;
            }
        }

        Style IInputEditorElement.Style
        {
            get
            {
                return Style;
            }
            set
            {
                Style = value;
            }
        }

        Rectangle IInputEditorElement.Bounds
        {
            get
            {
                return Bounds;
            }
        }

        #endregion
    }

    /// <summary>
    /// Text-box view without drop-down behaviour. It shares the same TextBoxStyles precondition,
    /// style registry, MarkEmpty underline and read-only deferral as the drop-down editor view.
    /// </summary>
    internal abstract class TextBoxViewBase : InputEditorViewBase, ITextBoxBaseView
    {
        private readonly IInputTextBoxElement _textElement;
        private bool _markEmpty = false;
        private Color _markEmptyColor = Color.Red;

        public TextBoxViewBase(ButtonsSettings buttonsSettings = null) :
            base(buttonsSettings)
        {
            // The `as` cast gives null for an editor element without the text-box interface, and
            // members that use _textElement then throw.
            _textElement = EditorElement as IInputTextBoxElement;
        }

        public TextBox GetTextBox()
        {
            return _textElement.TextBox;
        }

        public bool MarkEmpty
        {
            get
            {
                return _markEmpty;
            }
            set
            {
                if (_markEmpty != value)
                {
                    _markEmpty = value;
                    Invalidate();
                }
            }
        }

        public bool ReadOnly
        {
            get
            {
                return _textElement.ReadOnly;
            }

            // Repaints on a real change so the read-only style variants apply; clearing read-only
            // also calls StopUpDownTimer.
            set
            {
                if (_textElement.ReadOnly != value)
                {
                    _textElement.ReadOnly = value;
                    if (!value)
                        StopUpDownTimer();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Draws the dotted underline under the text element after the base paint. It appears only
        /// when MarkEmpty is set and the unfocused TextBox holds null or empty text.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);

            if (MarkEmpty &&
                !_textElement.TextBox.Focused &&
                string.IsNullOrEmpty(
                _textElement.TextBox.Text))
            {
                Rectangle rect = _textElement.Bounds;

                using (Pen pen = new Pen(_markEmptyColor)
                {
                    DashStyle = DashStyle.Dot
                })
                {
                    g.DrawLine(pen, rect.X, rect.Bottom, rect.Right, rect.Bottom);
                }
            }
        }

        /// <summary>
        /// Needs a TextBoxStyles argument, or textStyle is null and the next line throws. Repeated
        /// calls overwrite the same seven registry entries. HotReadonly and FocusedReadonly borrow
        /// the Hot and Focused border colours so hover and focus stay visible on a read-only box.
        /// </summary>
        public override void ApplyStyle(BaseStyle style)
        {
            base.ApplyStyle(style);

            var textStyle = style as TextBoxStyles;
            Style.Name = "TextBox";
            Style.Font = textStyle.Font;
            Style.Border = textStyle.Border;
            if (_textElement.Style == null)
            {
                _textElement.Style = new Style() { Name = "TextArea" };
            }
            _textElement.Style.Padding = textStyle.Padding;
            _markEmptyColor = textStyle.MarkEmptyColor;
            _textElement.PlaceHolderForeColor = textStyle.Disabled.ForeColor;

            Style styleDefault = CreateStyle("Default");
            textStyle.Default.ApplyToStyle(styleDefault);
            styleDefault.Border = textStyle.Border;
            Style styleHot = CreateStyle("Hot");
            textStyle.Hot.ApplyToStyle(styleHot);
            styleHot.Border = textStyle.Border;
            Style styleFocused = CreateStyle("Focused");
            textStyle.Focused.ApplyToStyle(styleFocused);
            styleFocused.Border = textStyle.Border;
            Style styleDisabled = CreateStyle("Disabled");
            textStyle.Disabled.ApplyToStyle(styleDisabled);
            styleDisabled.Border = textStyle.Border;
            Style styleReadonly = CreateStyle("Readonly");
            textStyle.Readonly.ApplyToStyle(styleReadonly);
            styleReadonly.Border = textStyle.Border;
            Style styleHotReadonly = CreateStyle("HotReadonly");
            textStyle.Readonly.ApplyToStyle(styleHotReadonly);
            styleHotReadonly.BorderColor = styleHot.BorderColor;
            styleHotReadonly.Border = textStyle.Border;
            Style styleFocusedReadonly = CreateStyle("FocusedReadonly");
            textStyle.Readonly.ApplyToStyle(styleFocusedReadonly);
            styleFocusedReadonly.BorderColor = styleFocused.BorderColor;
            styleFocusedReadonly.Border = textStyle.Border;
        }

        /// <summary>
        /// Names other than TextBox fall back to the base result.
        /// </summary>
        protected override Style GetActualStyle(string name)
        {
            if (name == "TextBox")
            {
                Style style = GetStyle("Default");
                if (!IsEnabled)
                {
                    style = GetStyle("Disabled");
                }
                else
                {
                    // Unlike the drop-down view, only the TextBox's own focus selects a Focused
                    // variant.
                    if (_textElement.TextBox.Focused)
                    {
                        style = _textElement.IsReadOnlyStyle ? GetStyle("FocusedReadonly") : GetStyle("Focused");
                    }
                    else
                    {
                        if (IsHot)
                        {
                            style = _textElement.IsReadOnlyStyle ? GetStyle("HotReadonly") : GetStyle("Hot");
                        }
                        else if (_textElement.IsReadOnlyStyle)
                        {
                            style = GetStyle("Readonly");
                        }
                    }
                }
                return style;
            }
            return base.GetActualStyle(name);
        }

        /// <summary>
        /// Copies back brush, fore colour, border and border brush into the "TextBox" dynamic style
        /// and reports it handled; other names go to the base.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            if (ds.Name == "TextBox")
            {
                Style style = GetActualStyle(ds.Name);
                ds.BackBrushProvider = style.BackBrushProvider;
                ds.ForeColor = style.ForeColor;
                ds.Border = style.Border;
                ds.BorderBrush = style.BorderBrush;
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }

        bool ITextBoxBaseView.Focused
        {
            get { return Focused; }
        }
    }
}

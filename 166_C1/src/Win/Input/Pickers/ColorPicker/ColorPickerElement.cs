/*
 * Builds the visual parts of a color picker drop-down: a tab strip, color swatches, list items and
 * preview cells that pair a swatch with a label, numeric boxes limited to 0–255, and the text box
 * used by the picker's editor. Styling flows through ApplyStyle(style, dpi) overrides. Each
 * element picks its own sub-style from ColorPickerStyles (DropDown.Tab, Button, Item or Editor)
 * and falls back to the base style for any other theme. Composite elements insert a ColorElement
 * among their children next to a LabelElement. LayoutChildren sizes that swatch after the base
 * layout, because its size depends on the size the base just computed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Util;
using C1.Win.Input.Styles;
using C1.Win.Input.Pickers.ColorPicker;
using C1.Win.Input.Pickers.ColorPicker.Styles;

namespace C1.Win.Input.Pickers.ColorPicker
{
    #region TabAreaElement
    internal class TabAreaElement : SelectableListElement<TabElement>, IAccessibleElement
    {
        public TabAreaElement()
        {
            // The RowPanel gets its own Style instance so ApplyStyle can change its padding
            // without touching a shared style.
            ContentElement = new RowPanel() { Style = new Style() };
            AccessibleObject = new ElementAccessibleObject(this);
        }



        public override void ApplyStyle(Themes.BaseStyle style, int dpi)
        {
            if (style is ColorPickerStyles pickerStyles)
            {
                Thickness padding = pickerStyles.DropDown.Padding;
                // Takes the drop-down padding but forces the bottom to 0, so the tabs reach the
                // lower edge where Render draws the baseline.
                this.ContentElement.Style.Padding = new Thickness(padding.Left, padding.Top, padding.Right, 0);
                // The padding from the theme is in logical units and is scaled to the target DPI
                // after it is set.
                DpiHelper.ScaleToDPI(this.ContentElement.Style, dpi);
            }

            base.ApplyStyle(style, dpi);
        }

        protected override ButtonStyles GetItemStyle(Themes.BaseStyle style)
        {
            // Tabs use the DropDown.Tab button styles when the theme is ColorPickerStyles;
            // otherwise the base item style applies.
            return (style as ColorPickerStyles)?.DropDown.Tab ??
                base.GetItemStyle(style);
        }


        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);

            // With no selection only the base rendering happens and no baseline is drawn.
            if (SelectedElement == null)
                return;

            using (Pen pen = new Pen(SelectedElement.RenderStyle.BorderColor))
            {
                // Bounds.Bottom is exclusive, so Bottom - 1 is the last pixel row inside the
                // strip.
                int y = Bounds.Bottom - 1;
                Point left0 = new Point(0, y);
                // The selected tab's coordinates are offset by this element's Left to place the
                // gap in the same space as Bounds.
                Point left1 = new Point(Left + SelectedElement.Left, y);
                Point right0 = new Point(Left + SelectedElement.Bounds.Right, y);
                Point right1 = new Point(Bounds.Right, y);
                g.DrawLine(pen, left0, left1);
                g.DrawLine(pen, right0, right1);
            }
        }



        #region IAccessibleElement
        public AccessibleObject AccessibleObject { get; }

        Element IAccessibleElement.Element { get => this; }

        AccessibleRole IAccessibleElement.Role { get => AccessibleRole.Pane; }

        string IAccessibleElement.Name { get => "Tabs panel"; }

        string IAccessibleElement.Value { get; set; }

        AccessibleStates IAccessibleElement.State { get => AccessibleStates.None; }

        /// <summary>
        /// Exposes each tab item as an accessible child, in Items order; a new list is built on
        /// every read.
        /// </summary>
        List<IAccessibleElement> IAccessibleElement.Children { get { return this.Items.Cast<IAccessibleElement>().ToList(); } }

        string IAccessibleElement.DefaultAction { get => ""; }

        void IAccessibleElement.DoDefaultAction() { }

        void IAccessibleElement.Focus() { }
        #endregion
    }
    #endregion

    #region ColorButtonElement
    internal class ColorButtonElement : ColorItemElement
    {
        /// <summary>
        /// Index 0 places the swatch before the text label.
        /// </summary>
        public ColorButtonElement(Color color) : base(color, 0) { }



        protected override void ApplyStyle(ButtonStyles style, int dpi)
        {
            base.ApplyStyle(style, dpi);
            // The swatch is styled from the same theme and DPI as the button that contains it.
            ColorElement.ApplyStyle((Themes.BaseStyle)style, dpi);
        }



        protected override ButtonStyles GetButtonStyle(Themes.BaseStyle style)
        {
            return (style as ColorPickerStyles)?.DropDown.Button ??
                base.GetButtonStyle(style);
        }
    }
    #endregion

    #region ColorElement
    internal class ColorElement : ButtonBaseElement, IColor
    {
        /// <summary>
        /// Thickness of the diagonal marks in logical pixels; ScaleToDeviceDPI converts it when a
        /// pen is created.
        /// </summary>
        const int c_lineWidth = 2;
        const int c_border = 1;



        private Color _color;



        public ColorElement(Color color, bool hitTestable = false)
            : base(hitTestable)
        {
            Color = color;
        }



        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);

            // A transparent color is drawn as one red diagonal from bottom-left to top-right.
            // Clipping to the deflated rectangle keeps the wide pen inside the border, and the
            // previous clip is restored afterwards.
            if (Color.IsTransparent())
            {
                r = Style.Deflate(r);
                RectangleF previousClip = g.ClipBounds;
                g.SetClip(r);
                using (Pen pen = new Pen(Color.Red, ScaleToDeviceDPI(c_lineWidth)))
                    g.DrawLine(pen, new Point(r.Left, r.Bottom), new Point(r.Right, r.Top));
                g.SetClip(previousClip);
            }
            else if (Color.IsEmpty)
            {
                // An empty color is drawn as two parallel gray strokes. Clipping uses the deflated
                // rectangle, but the stroke endpoints use that rectangle grown back by the border.
                r = Style.Deflate(r);
                RectangleF previousClip = g.ClipBounds;
                g.SetClip(r);

                using (Pen pen = new Pen(Color.Gray, ScaleToDeviceDPI(c_lineWidth)))
                {
                    Thickness border = Style.Border;
                    r.X -= border.Left;
                    r.Y -= border.Top;
                    r.Width += border.Width;
                    r.Height += border.Height;

                    // Worked example: with an expanded rectangle of (0,0,20,20), x = y = 10. The
                    // strokes run from (0,10) to (10,20) and from (10,0) to (20,10), and the clip
                    // trims their ends.
                    var halfWidth = r.Left + (r.Right - r.Left) * 0.5;
                    var halfHeight = r.Top + (r.Bottom - r.Top) * 0.5;
                    int x = (int)halfWidth;
                    int y = (int)halfHeight;
                    g.DrawLine(pen, new Point(r.Left, y), new Point(x, r.Bottom));

                    g.DrawLine(pen, new Point(x, r.Top), new Point(r.Right, y));
                }
                g.SetClip(previousClip);
            }
        }



        public virtual Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    // The fill is the style's BackColor. Hit-testable swatches also copy it to
                    // every state style, so hover, press and disabled states keep the same fill.
                    Style.BackColor = _color = value;

                    if (HitTestable)
                    {
                        Style.Hot.BackColor = value;
                        Style.Pressed.BackColor = value;
                        Style.HotPressed.BackColor = value;
                        Style.Disabled.BackColor = value;
                    }
                }
                // Invalidate runs even when the value did not change.
                Invalidate();
            }
        }



        protected override void ApplyStyle(ButtonStyles style, int dpi)
        {
            // Every state gets a one-pixel border whose color comes from the button styles.
            Style.Border = 1;
            Style.BorderColor = style.Default.BorderColor;

            if (HitTestable)
            {
                Style.Hot.Border = 1;
                Style.Hot.BorderColor = style.Hot.BorderColor;

                Style.Pressed.Border = 1;
                Style.Pressed.BorderColor = style.Pressed.BorderColor;

                Style.HotPressed.Border = 1;
                Style.HotPressed.BorderColor = style.HotPressed.BorderColor;

                Style.Disabled.Border = 1;
                Style.Disabled.BorderColor = style.HotPressed.BorderColor;

                // Only hit-testable swatches size themselves, from Consts.ColorSize scaled to DPI;
                // other swatches are sized by the parent's LayoutColorElement.
                Size = DpiHelper.ScaleToDPI(Consts.ColorSize, dpi).ToSize();
            }
        }



        protected override ButtonStyles GetButtonStyle(Themes.BaseStyle style)
        {
            return (style as ColorPickerStyles)?.DropDown.Button ??
                base.GetButtonStyle(style);
        }



        /// <summary>
        /// The accessible name is Color.ToString(), for example "Color [Red]".
        /// </summary>
        protected override string AccName { get => Color.ToString(); }
    }
    #endregion

    #region ColorItemElement
    internal class ColorItemElement : ButtonBaseElement, IColor
    {
        /// <summary>
        /// Gap between the swatch and the label, applied to every state so the layout does not
        /// shift on hover or press.
        /// </summary>
        static Size s_childSpacing = new Size(2, 2);



        /// <summary>
        /// The label shows the localized empty-color text for Color.Empty; otherwise it shows
        /// Color.Name, which for an unnamed ARGB color is its hex value.
        /// </summary>
        public ColorItemElement(Color color, int colorIndex = 0) : base(true, new LabelElement(
            color.IsEmpty ? C1.Win.Input.Pickers.Localization.Strings.ColorPicker.EmptyColor : color.Name, Alignment.Left))
        {
            ColorIndex = colorIndex;
            // The label is already a child, added by the base constructor; colorIndex decides
            // whether the swatch goes before it (0) or after it.
            Children.Insert(colorIndex, ColorElement = new ColorElement(color));
        }



        #region Properties

        protected int ColorIndex { get; private set; }



        public Color Color
        {
            get => ColorElement.Color;
            set => ColorElement.Color = value;
        }



        public ColorElement ColorElement { get; }
        #endregion

        #region Methods

        protected virtual void LayoutColorElement(Graphics g, ColorElement e)
        {
            // The swatch is sized from the item's height with padding and border removed, so it
            // fits the row; it is laid out only if marked dirty.
            e.Size = Style.Deflate(Size).Height.ToSize();
            if (e.IsDirty)
                e.Layout(g);
        }
        #endregion

        #region Overrides

        protected override void LayoutChildren(Graphics g)
        {
            // The base layout runs first so that Size is final before the swatch is sized from it.
            base.LayoutChildren(g);
            LayoutColorElement(g, ColorElement);
        }



        protected override void ApplyStyle(ButtonStyles style, int dpi)
        {
            Style.ChildSpacing = s_childSpacing;
            Style.Hot.ChildSpacing = s_childSpacing;
            Style.Pressed.ChildSpacing = s_childSpacing;
            Style.HotPressed.ChildSpacing = s_childSpacing;
            Style.Disabled.ChildSpacing = s_childSpacing;

            base.ApplyStyle(style, dpi);
        }



        protected override Style CreateDefaultStyle()
        {
            // The default style is a clone of the label's style, so the item shares its text
            // settings without sharing the object.
            return GetTextElement().Style.Clone();
        }



        protected override ButtonStyles GetButtonStyle(Themes.BaseStyle style)
        {
            // Rows in the color list use DropDown.Item styles, while the swatch inside uses
            // DropDown.Button.
            return (style as ColorPickerStyles)?.DropDown.Item
                    ?? base.GetButtonStyle(style);
        }
        #endregion

        #region Accessible

        /// <summary>
        /// Items are reported as menu items to accessibility clients.
        /// </summary>
        protected override AccessibleRole AccRole { get => AccessibleRole.MenuItem; }
        #endregion
    }
    #endregion

    #region LabelElement
    internal class LabelElement : TextElement
    {
        public LabelElement(string text, Alignment horizontalAlignment = Alignment.Left) : base(text)
        {
            // The text stays on one line and is vertically centered in whatever height the parent
            // gives it.
            Style = new Style
            {
                WordWrap = false,
                FontPadding = true,
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = Alignment.Center
            };
        }
    }
    #endregion

    #region NumericElement

    /// <summary>
    /// Hosts a numeric editor whose value is kept in the 0–255 byte range; the element's size
    /// follows the editor's preferred size plus margins.
    /// </summary>
    internal class NumericElement : ControlHostElement, IStyledElement
    {
        #region NumericEditInternal

        private class NumericEditInternal : C1NumericEdit
        {
            /// <summary>
            /// The default width is 66% of the base editor's default width, enough for three
            /// digits.
            /// </summary>
            float _widthRatio = 0.66f;



            public NumericEditInternal()
            {
                // At most three characters and an integer data type, together with decimal
                // post-validation.
                this.MaxLength = 3;
                this.DataType = typeof(int);
                this.PostValidation.Validation = PostValidationType.Decimal;
            }



            protected override Size DefaultSize
            {
                get
                {
                    var size = base.DefaultSize;
                    size.Width = (int)(size.Width * _widthRatio);
                    return size;
                }
            }



            protected override void OnPostValidated(PostValidationEventArgs e)
            {
                // Out-of-range values are clamped silently instead of being rejected with a
                // message. For example, 300 becomes 255 and -12 becomes 0.
                var value = (int)e.Value;
                if (value < 0)
                {
                    e.Succeeded = false;

                    e.ErrorInfo.ValueOnError = 0;
                    e.ErrorInfo.ShowErrorMessage = false;
                    e.ErrorInfo.ErrorAction = ErrorAction.ValueOnError;
                }
                else if (value > 255) 
                {
                    e.Succeeded = false;

                    e.ErrorInfo.ValueOnError = 255;
                    e.ErrorInfo.ShowErrorMessage = false;
                    e.ErrorInfo.ErrorAction = ErrorAction.ValueOnError;
                }

                base.OnPostValidated(e);
            }



            public void ApplyStyle(C1.Win.Input.Pickers.Styles.PickerEditorStyle style)
            {
                // BeginUpdate and EndUpdate wrap the style copy so the control is refreshed once
                // instead of after each assignment.
                BeginUpdate();

                var s = this.Styles;
                s.Font = style.Font;
                s.Border = style.Border;
                s.Padding = style.Padding;
                s.Margins = style.Margins;

                s.Default = style.Default;
                s.Hot = style.Hot;
                s.Focused = style.Focused;
                s.Disabled = style.Disabled;
                s.Readonly = style.Readonly;

                s.Button = style.Button;

                // invalidate cached info to recalc rects
                ApplyStyle();
                EndUpdate();
            }



            // do not respond to theme change events, since we get ApplyStyle calls from the drop-down
            public override void ThemeChanged(object newTheme)
            {
            }
        }
        #endregion



        NumericEditInternal _editor;



        public NumericElement()
        {
            // The internal editor becomes the hosted control and is kept in a field for typed
            // access.
            Control = _editor = new NumericEditInternal();
            Style = new Style();
        }



        public int Number
        {
            // Value is cast to int because DataType is int.
            get => (int)_editor.Value;
            set
            {
                // An equal value is not assigned again.
                if ((int)_editor.Value != value)
                    _editor.Value = value;
            }
        }

        public bool IsFinalized { get; private set; }

        public C1NumericEdit Editor { get => _editor; }

        public void ApplyStyle(Themes.BaseStyle style, int dpi)
        {
            if (style is ColorPickerStyles colorPickerStyles)
            {
                this.Style.Margins = DpiHelper.ScaleToDPI(colorPickerStyles.Margins, dpi);

                _editor.ApplyStyle(colorPickerStyles.DropDown.Editor);

                // AutoSize is switched on only to measure the preferred size under the new style.
                // The editor is then fixed at that size, and the element is grown by its margins
                // to fit it.
                _editor.AutoSize = true;
                Size size = _editor.GetPreferredSize(Size.Empty);
                _editor.AutoSize = false;

                _editor.Size = size;
                Size = Style.Inflate(size);
            }
        }

        /// <summary>
        /// The explicit IStyledElement implementation simply forwards to the base Style.
        /// </summary>
        Style IStyledElement.Style
        {
            get => base.Style;
            set => base.Style = value;
        }
    }
    #endregion

    #region PreviewColorElement
    internal class PreviewColorElement : ButtonBaseElement, IColor
    {
        static Size s_childSpacing = new Size(2, 2);
        private ColorElement _color;



        public PreviewColorElement(string text, int colorIndex) : base(false, new LabelElement(text, Alignment.Center))
        {
            // Label and swatch are stacked vertically; the swatch starts out transparent.
            Orientation = Orientation.Vertical;
            ColorIndex = colorIndex;
            // Index 0 puts the swatch above the label; any other index puts it below.
            Children.Insert(colorIndex, _color = new ColorElement(Color.Transparent));
        }



        #region Properties

        protected int ColorIndex { get; private set; }



        public Color Color
        {
            get => _color.Color;
            set => _color.Color = value;
        }
        #endregion

        #region Methods

        protected virtual void LayoutColorElement(Graphics g, ColorElement e)
        {
            // The swatch takes the full width and whatever height is left after the label.
            e.Height = this.Height - GetTextElement().Height;
            e.Width = this.Width;

            if (e.IsDirty)
                e.Layout(g);
        }
        #endregion

        #region Overrides

        protected override void LayoutChildren(Graphics g)
        {
            base.LayoutChildren(g);
            LayoutColorElement(g, _color);
        }



        public override void ApplyStyle(Themes.BaseStyle style, int dpi)
        {
            Style.ChildSpacing = s_childSpacing;
            // The element and its swatch share one DPI-scaled width taken from
            // Consts.PreviewColorWidth.
            this.Width = _color.Width = DpiHelper.ScaleToDPI(Consts.PreviewColorWidth, dpi);
            _color.ApplyStyle(style, dpi);

            Thickness previewColorBorder = _color.Style.Border;

            // With the swatch on top (index 0), its top border is removed; otherwise its bottom
            // border is removed. The modified thickness is then assigned back to the style.
            if (ColorIndex == 0)
            {
                previewColorBorder.Top = 0;
            }
            else
            {
                previewColorBorder.Bottom = 0;
            }

            _color.Style.Border = previewColorBorder;
        }



        protected override Style CreateDefaultStyle()
        {
            return GetTextElement().Style.Clone();
        }
        #endregion
    }
    #endregion

    #region TabElement
    internal class TabElement : ButtonBaseElement
    {
        public TabElement(string text) : base(true, new LabelElement(text, Alignment.Center)) { }



        // adjust margins to have tabs join nicely
        protected override void ApplyStyle(ButtonStyles styles, int dpi)
        {
            base.ApplyStyle(styles, dpi);

            var border = styles.Border;
            var l = border.Left;
            var t = border.Top;
            var r = border.Right;
            var b = border.Bottom;
            Thickness border0 = new Thickness(l, t, r, b);
            // Pressed and hot-pressed states keep a bottom border only when the style has a
            // non-zero bottom margin. For example, border (1,1,1,1) with bottom margin 0 gives
            // (1,1,1,0), so the tab joins the content below it.
            Thickness border1 = new Thickness(l, t, r, styles.Margins.Bottom != 0 ? b : 0);

            Style.Border = border0;
            Style.Hot.Border = border0;

            Style.Pressed.Border = border1;
            Style.HotPressed.Border = border1;

            Style.Disabled.Border = border0;
        }



        protected override Style CreateDefaultStyle()
        {
            return GetTextElement().Style.Clone();
        }



        protected override ButtonStyles GetButtonStyle(Themes.BaseStyle style)
        {
            // Tabs use DropDown.Button styles when available.
            return (style as ColorPickerStyles)?.DropDown.Button ?? base.GetButtonStyle(style);
        }



        /// <summary>
        /// Mouse-up does nothing, so the base button's mouse-up handling does not run for tabs.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e) { }



        #region Accessible
        /// <summary>
        /// Reported as a page tab to accessibility clients.
        /// </summary>
        protected override AccessibleRole AccRole { get => AccessibleRole.PageTab; }
        #endregion
    }
    #endregion

    #region ColorPickerEditor
    internal class ColorPickerEditor : PickerEditor
    {
        public ColorPickerEditor() : base() { }
    }
    #endregion

    #region ColorPickerEditorElement
    internal class ColorPickerEditorElement : PickerEditorElement
    {
        public ColorPickerEditorElement(IPickerView owner) : base(owner) { }

        /// <summary>
        /// Makes the picker editor element host a ColorPickerEditor as its text box.
        /// </summary>
        protected override TextBox CreateTextBoxControl()
        {
            return new ColorPickerEditor();
        }
    }
    #endregion
}

/*
 * Draws a split button made of a main content part and an arrow part docked on the right. Clicking
 * the arrow part raises DropDownClick. ApplyStyle turns a SplitButtonStyles object into named
 * element styles for the whole button, the content part and the arrow part, plus one style per
 * state. GetActualStyle chooses among those state styles for each part from the state of the whole
 * button and of the arrow part. UpdateStyle copies the chosen colors and borders into each part's
 * dynamic style and trims borders so the two parts share one edge. While IsDroppedDown is true,
 * every part takes the pressed look.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Framework.Theming;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Styles;
using C1.Win.Input.Localization;
using C1.Win.Input.Utils;
using C1.Win.Themes;

namespace C1.Win.Input.Views
{
    internal class SplitButtonView : ButtonBaseView, ISplitButtonView
    {
        private bool _isDroppedDown;
        /// <summary>
        /// The arrow part. Its own IsHot and IsPressed are read apart from the whole button's state
        /// when styles are chosen.
        /// </summary>
        private readonly DropDownButtonElement _dropDownButton;

        public SplitButtonView()
            : base()
        {
            var arrowDownGlyph = Glyphs.ArrowDown;
            arrowDownGlyph.Size = Consts.ArrowDown_GlyphSize;
            
            _dropDownButton = new DropDownButtonElement();
            _dropDownButton.Click += DropDownButton_Click;

            _dropDownButton.Children.Add(IconElement.CreateElement(arrowDownGlyph));
            // Docks the arrow part on the right edge. ApplyStyle moves its separator border to the
            // other side when RightToLeft is set.
            AddChild(_dropDownButton, DockStyle.Right);
        }

        /// <summary>
        /// Releases the resources used by the class.
        /// </summary>
        /// <param name="disposing">
        /// Whether or not this method is being called from the Dispose method.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // An early return on a second call keeps the handler from being removed twice and the
            // base Dispose from running twice.
            if (IsDisposed)
            {
                return;
            }
            if (disposing)
            {
                _dropDownButton.Style?.Dispose();
                // The handler is removed before the children are cleared, so the arrow part no
                // longer calls back into a disposed view.
                _dropDownButton.Click -= DropDownButton_Click;
                _dropDownButton.ClearChildren();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the styles to the element.
        /// </summary>
        /// <param name="style"></param>
        public override void ApplyStyle(BaseStyle style)
        {
            base.ApplyStyle(style);

            // The cast uses "as", so the style passed in must be a SplitButtonStyles or the next
            // line throws.
            SplitButtonStyles styles = style as SplitButtonStyles;

            Corners corners = styles.Corners;

            // The outer element takes the Button style name, and UpdateStyle matches that name to
            // paint the background and full border.
            this.Style.Name = Strings.ElementStyleNames.Button;
            this.Style.Font = styles.Font;
            this.Style.Border = styles.Border;
            this.Style.Corners = corners;
            ScaleToDeviceDPI(Style);

            if (ContentStyle == null) { ContentStyle = new Style(this); }
            ContentStyle.Name = Strings.ElementStyleNames.ButtonContent;
            ContentStyle.Padding = styles.Padding;
            ContentStyle.Margins = styles.Margins;
            // The content part keeps only the left corners and the arrow part only the right ones,
            // so together they round like one button.
            ContentStyle.Corners = new Corners(corners.LeftTop, 0, corners.LeftBottom, 0);
            ScaleToDeviceDPI(ContentStyle);

            if (_dropDownButton.Style == null) { _dropDownButton.Style = new Style(_dropDownButton); }
            _dropDownButton.Style.Name = Strings.ElementStyleNames.DropDownButton;
            // A one-unit separator on the side facing the content: the left edge normally, the
            // right edge in right-to-left layout.
            _dropDownButton.Style.Border = RightToLeft ? new Thickness(0, 0, 1, 0) : new Thickness(1, 0, 0, 0);
            _dropDownButton.Style.Corners = new Corners(0, corners.RightTop, 0, corners.RightBottom);
            _dropDownButton.Style.HorizontalAlignment = Alignment.Center;
            _dropDownButton.Style.VerticalAlignment = Alignment.Center;
            _dropDownButton.Style.Padding = new Thickness(
                4, 0,
                3, 0);
            ScaleToDeviceDPI(_dropDownButton.Style);

            // Each state style is created under the name that GetActualStyle looks up, takes
            // colors from the matching SplitButtonStyles entry and shares the common border width.
            var defaultStyle = CreateStyle(Strings.ElementStyleNames.Default);
            styles.Default.ApplyToStyle(defaultStyle);
            defaultStyle.Border = styles.Border;
            ScaleToDeviceDPI(defaultStyle);

            var hotStyle = CreateStyle(Strings.ElementStyleNames.Hot);
            styles.Hot.ApplyToStyle(CreateStyle(Strings.ElementStyleNames.Hot));
            hotStyle.Border = styles.Border;
            ScaleToDeviceDPI(hotStyle);

            var pressedStyle = CreateStyle(Strings.ElementStyleNames.Pressed);
            styles.Pressed.ApplyToStyle(CreateStyle(Strings.ElementStyleNames.Pressed));
            pressedStyle.Border = styles.Border;
            ScaleToDeviceDPI(pressedStyle);

            var hotPressedStyle = CreateStyle(Strings.ElementStyleNames.HotPressed);
            styles.HotPressed.ApplyToStyle(CreateStyle(Strings.ElementStyleNames.HotPressed));
            hotPressedStyle.Border = styles.Border;
            ScaleToDeviceDPI(hotPressedStyle);

            var disabledStyle = CreateStyle(Strings.ElementStyleNames.Disabled);
            styles.Disabled.ApplyToStyle(CreateStyle(Strings.ElementStyleNames.Disabled));
            disabledStyle.Border = styles.Border;
            ScaleToDeviceDPI(disabledStyle);
            
            // The IsDefault style reads the Hot style's border color, so it must be built after
            // the Hot style exists.
            var isDefaultStyle = CreateStyle(Strings.ElementStyleNames.IsDefault);
            styles.Default.ApplyToStyle(isDefaultStyle);
            ScaleToDeviceDPI(isDefaultStyle);
            isDefaultStyle.BorderColor = GetStyle(Strings.ElementStyleNames.Hot).BorderColor;
            isDefaultStyle.Border = GetIsDefaultBorder(Style);
        }

        /// <summary>
        /// Gets the actual style for element.
        /// </summary>
        protected override Style GetActualStyle(string name)
        {
            Style style;
            // Precedence: disabled comes first, then dropped down, and after that each part's own
            // hot or pressed state. Anything unmatched stays Default.
            style = GetStyle(Strings.ElementStyleNames.Default);
            if (!IsEnabled)
            {
                style = GetStyle(Strings.ElementStyleNames.Disabled);
            }
            else if (IsDroppedDown)
            {
                style = GetStyle(Strings.ElementStyleNames.Pressed);
            }
            else
            {
                // The content part follows the whole button's state only while the arrow part is
                // not hot. With the pointer on the arrow, a ButtonContent request matches neither
                // branch and returns Default, so only the arrow shows Hot.
                if (name == Strings.ElementStyleNames.Button || (name == Strings.ElementStyleNames.ButtonContent && !_dropDownButton.IsHot))
                {
                    if (IsPressed)
                    {
                        style = GetStyle(IsHot ? Strings.ElementStyleNames.HotPressed : Strings.ElementStyleNames.Pressed);
                    }
                    else if (IsHot)
                    {
                        style = GetStyle(Strings.ElementStyleNames.Hot);
                    }
                    else if (IsDefault)
                    {
                        style = GetStyle(Strings.ElementStyleNames.IsDefault);
                    }
                }
                else if (name == Strings.ElementStyleNames.DropDownButton)
                {
                    if (_dropDownButton.IsPressed)
                    {
                        style = GetStyle(_dropDownButton.IsHot ? Strings.ElementStyleNames.HotPressed : Strings.ElementStyleNames.Pressed);
                    }
                    else if (_dropDownButton.IsHot)
                    {
                        style = GetStyle(Strings.ElementStyleNames.Hot);
                    }
                    else if (IsDefault && !IsHot && !IsPressed)
                    {
                        style = GetStyle(Strings.ElementStyleNames.IsDefault);
                    }
                }
            }
            return style;
        }

        /// <summary>
        /// Updates the dynamic style.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            if (ds.Name == Strings.ElementStyleNames.Button)
            {
                var style = GetActualStyle(ds.Name);
                ds.BackBrushProvider = style.BackBrushProvider;
                ds.Border = style.Border;
                ds.BorderBrush = style.BorderBrush;
                // Also passes on the host control's background image. With no host control this is
                // null.
                ds.BackImage = HostControl?.BackgroundImage;
                return true;
            }
            else if (ds.Name == Strings.ElementStyleNames.ButtonContent)
            {
                var style = GetActualStyle(ds.Name);
                ds.ForeColor = style.ForeColor;
                // The content border is the extra border of the current state over Default, with
                // the edge facing the arrow set to zero so the shared edge is not drawn twice. In
                // right-to-left layout the left edge is the one zeroed.
                var border = GetActualBorder();
                if (RightToLeft) { border.Left = 0; } else { border.Right = 0; }
                ds.Border = border;
                Style buttonStyle = GetActualStyle(Strings.ElementStyleNames.Button);
                // Both the content part and the arrow part take their border brush from the Button
                // state, so the outline color matches across the parts.
                ds.BorderBrush = buttonStyle.BorderBrush;
                return true;
            }
            else if (ds.Name == Strings.ElementStyleNames.DropDownButton)
            {
                var style = GetActualStyle(ds.Name);
                ds.BackBrushProvider = style.BackBrushProvider;
                ds.ForeColor = style.ForeColor;
                Style buttonStyle = GetActualStyle(Strings.ElementStyleNames.Button);
                Thickness border = GetActualBorder();
                // Forces a left border of 1 on the arrow part as the separator, whatever the
                // state's extra border is.
                border.Left = 1;
                ds.Border = border;
                ds.BorderBrush = buttonStyle.BorderBrush;
                return true;
            }

            return base.UpdateStyle(ds, targetElement);
        }

        /// <summary>
        /// Gets actual autosized borders.
        /// </summary>
        private Thickness GetActualBorder()
        {
            // Subtracts the Default border from the current Button state's border, side by side.
            // For example, a state border of 2 over a default of 1 yields 1 on each side, and in
            // the Default state every side is 0.
            var defaultStyle = GetStyle(Strings.ElementStyleNames.Default);
            var autosizeBorder = GetActualStyle(Strings.ElementStyleNames.Button).Border;
            autosizeBorder.Top -= defaultStyle.Border.Top;
            autosizeBorder.Bottom -= defaultStyle.Border.Bottom;
            autosizeBorder.Left -= defaultStyle.Border.Left;
            autosizeBorder.Right -= defaultStyle.Border.Right;
            return autosizeBorder;
        }

        /// <summary>
        /// Gets the root <see cref="Element" /> of the view.
        /// </summary>
        public Element GetElement()
        {
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether drop down button is dropped down.
        /// </summary>
        public bool IsDroppedDown
        {
            get
            {
                return _isDroppedDown;
            }
            set
            {
                // Invalidates only on a real change, so the parts are redrawn in or out of the
                // pressed look.
                if (_isDroppedDown != value)
                {
                    _isDroppedDown = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Called when drop down button is clicked.
        /// </summary>
        public event EventHandler DropDownClick;

        protected void OnDropDownClick()
        {
            DropDownClick?.Invoke(this, EventArgs.Empty);
        }

        private void DropDownButton_Click(object sender, EventArgs e)
        {
            OnDropDownClick();
        }

        /// <summary>
        /// Drop-down button element.
        /// </summary>
        private class DropDownButtonElement : ButtonElement, IAccessibleElement
        {
            public DropDownButtonElement()
            {
                // Being hit-testable lets the arrow part get mouse input itself, which gives it
                // hot and pressed states separate from the content part.
                HitTestable = true;

                AccessibleObject = new ElementAccessibleObject(this);
            }

            #region IAccessibleElement
            Element IAccessibleElement.Element { get { return this; } }
            public AccessibleObject AccessibleObject { get; }
            AccessibleRole IAccessibleElement.Role { get { return AccessibleRole.PushButton; } }
            string IAccessibleElement.Name { get { return "DropDown button"; } }
            /// <summary>
            /// The accessible value is a plain auto-property and is not tied to any displayed text.
            /// </summary>
            string IAccessibleElement.Value { get; set; }
            AccessibleStates IAccessibleElement.State { get { return AccessibleStates.Default; } }
            List<IAccessibleElement> IAccessibleElement.Children { get { return null; } }
            string IAccessibleElement.DefaultAction { get { return Strings.AccessibleDefaultActions.Click; } }
            void IAccessibleElement.DoDefaultAction() { OnClick(); }
            /// <summary>
            /// Focus requests for the arrow part do nothing.
            /// </summary>
            void IAccessibleElement.Focus() { }
            #endregion IAccessibleElement
        }

        #region IAccessibleElementsHolder

        public List<IAccessibleElement> GetAccessibleElements()
        {
            // Only the arrow part is exposed as an accessible child of the button.
            return new List<IAccessibleElement> { _dropDownButton };
        }

        #endregion IAccessibleElementsHolder

        #region Supporting code for ButtonElement.
        /// <summary>
        /// The explicit IButtonBaseView members forward to the ButtonElement base state, so
        /// interface callers and GetActualStyle read the same flags.
        /// </summary>
        bool IButtonBaseView.IsPressed
        {
            get
            {
                return base.IsPressed;
            }
            set
            {
                base.IsPressed = value;
            }
        }

        bool IButtonBaseView.IsHot
        {
            get
            {
                return base.IsHot;
            }
            set
            {
                base.IsHot = value;
            }
        }

        void IButtonBaseView.Invalidate()
        {
            base.Invalidate();
        }
        #endregion
    }
}

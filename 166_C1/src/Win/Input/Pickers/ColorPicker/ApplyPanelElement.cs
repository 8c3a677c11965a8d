/*
 * Builds the centered panel that holds the color picker's single Apply button, and gives that
 * button a pressable accessible object. The constructor creates a label element and wraps it in a
 * private button subclass whose accessibility members report role, name, state and default action
 * from the button's own properties. ApplyStyle then takes the theme's drop-down styles, copies the
 * button look onto the button's style objects, and scales padding and every state style for the
 * given DPI.
 */
using System;
using System.Windows.Forms;

using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Pickers.ColorPicker.Styles;
using C1.Win.Input.Styles;
using C1.Win.Input.Pickers.Localization;
using C1.Win.Themes;
using C1.Win.Util;

namespace C1.Win.Input.Pickers.ColorPicker
{
    internal class ApplyPanelElement : StackPanel, IStyledElement
    {
        public ApplyPanelElement() : base()
        {
            // The panel style centers its content both ways, so the button stays centered inside
            // whatever space the panel is given.
            Style = new Style()
            {
                VerticalAlignment = Alignment.Center,
                HorizontalAlignment = Alignment.Center
            };

            var textElement = new LabelElement(Strings.ColorPicker.Apply, Alignment.CenterBottom);
            Button = new ApplyButtonElement(textElement);
            // The base style is assigned before the state styles because Hot, Pressed, HotPressed
            // and Disabled are set on Button.Style. Each state gets its own clone, so ApplyStyle
            // can change and scale one state without changing the label's style or another state.
            Button.Style = textElement.Style.Clone();
            Button.Style.Hot = textElement.Style.Clone();
            Button.Style.Pressed = textElement.Style.Clone();
            Button.Style.HotPressed = textElement.Style.Clone();
            Button.Style.Disabled = textElement.Style.Clone();

            Children.Add(Button);
        }

        public ButtonElement Button { get; }

        Style IStyledElement.Style
        {
            get
            {
                return base.Style;
            }
            set
            {
                base.Style = value;
            }
        }

        /// <summary>
        /// Any style that is not a ColorPickerStyles is ignored, so the panel keeps its current
        /// padding and button look.
        /// </summary>
        public void ApplyStyle(BaseStyle style, int dpi)
        {
            var palleteStyle = style as ColorPickerStyles;
            if (palleteStyle != null)
            {
                var btnStyle = Button.Style;
                // Only the bottom padding is set, taken from the drop-down editor's bottom padding
                // and scaled. For example, a value of 4 at 192 dpi becomes 8 if the helper scales
                // against 96 dpi.
                Style.Padding = new Thickness(0, 0, 0, DpiHelper.ScaleToDPI(palleteStyle.DropDown.Editor.Padding.Bottom, dpi));
                palleteStyle.DropDown.Button.ApplyToStyle(btnStyle);
                // Scaling runs after ApplyToStyle so that the theme values just written are the
                // ones converted. Each state style is scaled on its own because it is a separate
                // object.
                DpiHelper.ScaleToDPI(btnStyle, dpi);
                DpiHelper.ScaleToDPI(btnStyle.Hot, dpi);
                DpiHelper.ScaleToDPI(btnStyle.Pressed, dpi);
                DpiHelper.ScaleToDPI(btnStyle.HotPressed, dpi);
                DpiHelper.ScaleToDPI(btnStyle.Disabled, dpi);
            }
        }

        private class ApplyButtonElement : ButtonElement, IAccessibleElement
        {
            public ApplyButtonElement(params object[] content) 
                : base(content)
            {
                AccessibleObject = new ElementAccessibleObject(this);
            }

            #region Implementing IAccessibleElement

            Element IAccessibleElement.Element
            {
                get
                {
                    return this;
                }
            }

            public AccessibleObject AccessibleObject { get; }

            AccessibleRole IAccessibleElement.Role
            {
                get
                {
                    return AccessibleRole.PushButton;
                }
            }

            string IAccessibleElement.Name
            {
                get
                {
                    return Text;
                }
            }

            /// <summary>
            /// Value is only stored here. The button sets and reads nothing through it.
            /// </summary>
            string IAccessibleElement.Value { get; set; }

            AccessibleStates IAccessibleElement.State
            {   
                get
                {
                    // Focused is added only inside the Focusable branch, so a button that cannot
                    // take focus never reports Focused.
                    var state = AccessibleStates.None;

                    if (Focusable)
                    {
                        state |= AccessibleStates.Focusable;

                        if (Focused)
                            state |= AccessibleStates.Focused;
                    }

                    if (IsPressed)
                        state |= AccessibleStates.Pressed;

                    if (IsHot)
                        state |= AccessibleStates.HotTracked;

                    return state;
                }
            }

            /// <summary>
            /// Returning null gives the button no child accessible elements.
            /// </summary>
            System.Collections.Generic.List<IAccessibleElement> IAccessibleElement.Children { get { return null; } }

            String IAccessibleElement.DefaultAction
            {
                get
                {
                    return "Click";
                }
            }

            /// <summary>
            /// Invoking the default action takes the same OnClick path as a mouse click.
            /// </summary>
            void IAccessibleElement.DoDefaultAction()
            {
                OnClick();
            }
            
            void IAccessibleElement.Focus()
            {
                Focus();
            }

            #endregion
        }
    }
}

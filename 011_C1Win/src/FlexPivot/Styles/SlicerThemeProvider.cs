/*
 * Defines the slicer's theme: a default style set built from the shared control and clickable
 * colors, and a hook that points an attached check list at the slicer's theme path.
 * CreateEmptyTheme fills the common, header and header-button styles. The explicit
 * ISlicerThemeProvider.Styles casts CurrentTheme back to SlicerStyles, so themes must be
 * SlicerStyles instances.
 */
using C1.Framework;
using C1.Win.Themes;
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.FlexPivot.Styles
{
    internal class SlicerThemeProvider : BaseThemeProvider, ISlicerThemeProvider
    {
        private C1.Win.TreeView.C1CheckList _checkList;

        public C1.Win.TreeView.C1CheckList CheckList
        {
            get
            {
                return _checkList;
            }

            // Acts only when the value changes. It then looks up a SetThemePath method by
            // reflection, public or non-public, and calls it with a fixed path so the check list
            // reads its theme from the slicer's section. If no such method is found, the check
            // list is stored without it.
            set
            {
                if (_checkList != value)
                {
                    _checkList = value;
                    var method = _checkList.GetType().GetMethod("SetThemePath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                    if (method != null)
                        method.Invoke(_checkList, new Object[] { "C1FlexPivot\\C1FlexPivotSlicer\\CheckList\\" });
                }
            }
        }

        public SlicerThemeProvider(Control control) : base(control)
        {
        }

        /// <summary>
        /// Throws InvalidCastException if CurrentTheme is not a SlicerStyles.
        /// </summary>
        ISlicerStyles ISlicerThemeProvider.Styles
        {
            get
            {
                return (SlicerStyles)CurrentTheme;
            }
        }

        /// <summary>
        /// Builds the default theme: every color comes from BaseThemeProperties, so this theme
        /// follows the shared control and clickable palettes.
        /// </summary>
        protected override BaseStyle CreateEmptyTheme()
        {
            var retVal = new SlicerStyles(this);

            // Colors
            var controlStyle = BaseThemeProperties.Instance.Control;
            var clickableStyle = BaseThemeProperties.Instance.Clickable;

            // Common
            var commonStyle = retVal.Common;
            // The check list gets its own padding, set separately from the control's padding.
            commonStyle.Padding = new Thickness(2);
            commonStyle.CheckListPadding = new Thickness(2);
            commonStyle.BackColor = BaseThemeProperties.Instance.Control.BackColor;

            // Header
            var header = (HeaderStyle)retVal.Header;

            // Both the brush and the plain back color come from the control style.
            header.SetBackBrush(controlStyle.Background);
            header.BackColor = controlStyle.BackColor;
            // Only one side of the header gets a 1-unit border, which draws a single separating
            // line rather than a frame.
            header.Border = new Thickness(0, 0, 0, 1);
            header.BorderColor = controlStyle.BorderColor;
            header.Margins = new Thickness(2);
            header.Padding = new Thickness(2);
            header.ForeColor = controlStyle.ForeColor;

            // The header content is centered vertically and placed at the near edge horizontally.
            header.VerticalAlignment = Alignment.Center;
            header.HorizontalAlignment = Alignment.Near;

            // Buttons
            var buttons = (ButtonStyles)retVal.Header.Button;
            // Button text uses the clickable foreground, not the header's control foreground.
            buttons.ForeColor = clickableStyle.ForeColor;
            buttons.Margins = new Thickness(2);
            buttons.Padding = new Thickness(2);

            // Hot, Pressed, HotPressed and Default each take the matching clickable state's brush,
            // back color and border color, with the same 1-unit border, so a button keeps the same
            // frame size in every state.
            var hotStyle = (ButtonStateStyle)buttons.Hot;
            hotStyle.SetBackBrush(clickableStyle.Hot.Background);
            hotStyle.BackColor = clickableStyle.Hot.BackColor;
            hotStyle.Border = new Thickness(1);
            hotStyle.BorderColor = clickableStyle.Hot.BorderColor;

            var pressedStyle = (ButtonStateStyle)buttons.Pressed;
            pressedStyle.SetBackBrush(clickableStyle.Pressed.Background);
            pressedStyle.BackColor = clickableStyle.Pressed.BackColor;
            pressedStyle.Border = new Thickness(1);
            pressedStyle.BorderColor = clickableStyle.Pressed.BorderColor;

            var hotPressedStyle = (ButtonStateStyle)buttons.HotPressed;
            hotPressedStyle.SetBackBrush(clickableStyle.HotPressed.Background);
            hotPressedStyle.BackColor = clickableStyle.HotPressed.BackColor;
            hotPressedStyle.Border = new Thickness(1);
            hotPressedStyle.BorderColor = clickableStyle.HotPressed.BorderColor;

            // The resting state uses the clickable style's base colors rather than a named state.
            var defaultStyle = (ButtonStateStyle)buttons.Default;
            defaultStyle.SetBackBrush(clickableStyle.Background);
            defaultStyle.BackColor = clickableStyle.BackColor;
            defaultStyle.Border = new Thickness(1);
            defaultStyle.BorderColor = clickableStyle.BorderColor;

            return retVal;
        }
    }
}

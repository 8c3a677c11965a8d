/*
 * Builds the font picker's fallback theme from system colors: spacing, text box states, drop-down
 * button states, and the drop-down list and its items. Each state object is fetched from the theme
 * and has only the listed colors set.
 */
using C1.Win.Themes;
using C1.Win.Input.Pickers.FontPicker.Styles;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Input.Pickers.FontPicker
{
    internal class FontPickerThemeProvider : BaseThemeProvider
    {
        protected override BaseStyle CreateEmptyTheme()
        {
            var theme = new FontPickerStyles(this);

            // Uniform padding and margins of 3 with a border of 1 around the text box.
            theme.Padding = new Thickness(3);
            theme.Margins = new Thickness(3);
            theme.Border = new Thickness(1);

            var tbDefault = theme.Default;
            tbDefault.BackColor = SystemColors.Window;
            tbDefault.ForeColor = SystemColors.WindowText;
            tbDefault.BorderColor = Consts.DefaultTextBoxBorderColor;
            // Hot and focused text boxes change only their border color, and read-only changes
            // only the background.
            theme.Hot.BorderColor = Consts.HotTextBoxBorderColor;
            theme.Focused.BorderColor = SystemColors.Highlight;
            theme.Readonly.BackColor = SystemColors.Control;
            var tbDisabled = theme.Disabled;
            tbDisabled.ForeColor = SystemColors.GrayText;
            tbDisabled.BackColor = SystemColors.Control;
            tbDisabled.BorderColor = Consts.DisabledTextBoxBorderColor;


            var btn = theme.Button;
            var btnDefault = btn.Default;
            btnDefault.BackColor = SystemColors.Window;
            btnDefault.ForeColor = SystemColors.WindowText;
            // The border matches the background, so the button shows no distinct border in its
            // default state.
            btnDefault.BorderColor = SystemColors.Window;
            var btnHot = btn.Hot;
            btnHot.BackColor = SystemColors.GradientInactiveCaption;
            // Hot, pressed and hot-pressed all use the HotTrack border; only the background
            // differs between hover and pressed.
            btnHot.BorderColor = SystemColors.HotTrack;

            var btnPressed = btn.Pressed;
            btnPressed.BackColor = SystemColors.GradientActiveCaption;
            btnPressed.BorderColor = SystemColors.HotTrack;
            var btnHotPressed = btn.HotPressed;
            btnHotPressed.BackColor = SystemColors.GradientActiveCaption;
            btnHotPressed.BorderColor = SystemColors.HotTrack;
            var btnDisabled = btn.Disabled;
            btnDisabled.ForeColor = SystemColors.ScrollBar;
            btnDisabled.BackColor = SystemColors.ControlDark;
            btnDisabled.BorderColor = SystemColors.ActiveBorder;

            var dropDown = theme.DropDown;
            dropDown.ForeColor = SystemColors.ControlText;
            dropDown.BackColor = SystemColors.Control;
            // No border on the drop-down itself; its padding of 2 separates items from its edge.
            dropDown.Border = 0;
            dropDown.Padding = new Thickness(2);

            var dropDownItem = dropDown.Item;
            dropDownItem.Border = 0;
            dropDownItem.Padding = 2;
            // Items are flat: no border, corners or margins, only padding of 2.
            dropDownItem.Corners = 0;
            dropDownItem.Margins = 0;

            var dropDownItemDefault = dropDownItem.Default;
            dropDownItemDefault.BackColor = SystemColors.Window;
            dropDownItemDefault.ForeColor = SystemColors.WindowText;
            dropDownItemDefault.BorderColor = Color.Empty;

            var dropDownItemHot = dropDownItem.Hot;
            // Hover uses the menu highlight color, while pressed and hot-pressed use the selection
            // highlight.
            dropDownItemHot.BackColor = SystemColors.MenuHighlight;
            dropDownItemHot.ForeColor = SystemColors.HighlightText;

            var dropDownItemPressed = dropDownItem.Pressed;
            dropDownItemPressed.BackColor = SystemColors.Highlight;
            dropDownItemPressed.ForeColor = SystemColors.HighlightText;

            var dropDownItemHotPressed = dropDownItem.HotPressed;
            dropDownItemHotPressed.BackColor = SystemColors.Highlight;
            dropDownItemHotPressed.ForeColor = SystemColors.HighlightText;

            var dropDownItemDisabled = dropDownItem.Disabled;
            // Disabled items get a scroll-bar background with dark control text.
            dropDownItemDisabled.BackColor = SystemColors.ScrollBar;
            dropDownItemDisabled.ForeColor = SystemColors.ControlDark;

            return theme;
        }
    }
}

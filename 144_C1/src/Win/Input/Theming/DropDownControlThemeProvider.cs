/*
 * Builds the default drop-down control look as a DropDownControlStyles bound to this provider. It
 * uses the same editor and button colors as the combo box provider but sets no list item styles.
 * The editor frame gets its state colors first, then the drop-down panel, then the drop-down
 * button, with one local reassigned from state to state.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Styles;
using C1.Win.Input.Utils;
using C1.Win.Themes;

namespace C1.Win.Input.Theming
{
    class DropDownControlThemeProvider : BaseThemeProvider
    {
        protected override BaseStyle CreateEmptyTheme()
        {
            var styles = new DropDownControlStyles(this)
            {
                Padding = new Thickness(3),
                Margins = new Thickness(3),
                Border = new Thickness(1),
                MarkEmptyColor = Color.Red
            };

            var style = styles.Default;
            style.BackColor = SystemColors.Window;
            style.ForeColor = SystemColors.WindowText;
            style.BorderColor = Consts.DefaultTextBoxBorderColor;
            // The hot state sets only a border color, and Focused and Readonly below each set a
            // single property in the same way.
            styles.Hot.BorderColor = Consts.HotTextBoxBorderColor;

            styles.Focused.BorderColor = SystemColors.Highlight;

            styles.Readonly.BackColor = SystemColors.Control;

            style = styles.Disabled;
            style.BackColor = SystemColors.Control;
            style.ForeColor = SystemColors.GrayText;
            style.BorderColor = Consts.DisabledTextBoxBorderColor;

            var ddStyles = styles.DropDown;
            ddStyles.BackColor = SystemColors.Menu;
            // The panel border uses ActiveBorder here, whereas the combo box provider uses
            // Highlight for the same slot.
            ddStyles.BorderColor = SystemColors.ActiveBorder;

            style = styles.Button.Default;
            style.BackColor = SystemColors.Window;
            style.ForeColor = SystemColors.WindowText;
            style.BorderColor = SystemColors.Window;

            style = styles.Button.Hot;
            style.BackColor = SystemColors.GradientInactiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            style = styles.Button.Pressed;
            style.BackColor = SystemColors.GradientActiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            // Pressed and hot-pressed get the same colors, so hovering over a pressed button
            // changes nothing.
            style = styles.Button.HotPressed;
            style.BackColor = SystemColors.GradientActiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            style = styles.Button.Disabled;
            style.ForeColor = SystemColors.ScrollBar;
            style.BackColor = SystemColors.ControlDark;
            style.BorderColor = SystemColors.ActiveBorder;

            return styles;
        }
    }
}

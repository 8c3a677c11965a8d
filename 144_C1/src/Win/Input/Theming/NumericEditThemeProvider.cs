/*
 * Builds the default numeric editor look as a NumericEditStyles bound to this provider. The editor
 * frame is colored by state from system colors and the shared text-box border constants, and then
 * its button is colored by state. One local variable is pointed at each state style in turn before
 * that style's properties are set.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Styles;
using C1.Win.Input.Utils;
using C1.Win.Themes;

namespace C1.Win.Input.Theming
{
    class NumericEditThemeProvider : BaseThemeProvider
    {
        protected override BaseStyle CreateEmptyTheme()
        {
            // NegativeColor is Color.Empty, which carries no color value, unlike
            // Color.Transparent.
            var styles = new NumericEditStyles(this)
            {
                Padding = new Thickness(3),
                Margins = new Thickness(3),
                Border = new Thickness(1),
                MarkEmptyColor = Color.Red,
                NegativeColor = Color.Empty
            };

            var style = styles.Default;
            style.BackColor = SystemColors.Window;
            style.ForeColor = SystemColors.WindowText;
            style.BorderColor = Consts.DefaultTextBoxBorderColor;
            styles.Hot.BorderColor = Consts.HotTextBoxBorderColor;

            styles.Focused.BorderColor = SystemColors.Highlight;

            styles.Readonly.BackColor = SystemColors.Control;

            style = styles.Disabled;
            style.ForeColor = SystemColors.GrayText;
            style.BackColor = SystemColors.Control;
            style.BorderColor = Consts.DisabledTextBoxBorderColor;

            // The button states match those of the text box and combo box providers: the default
            // border equals the background, and hot, pressed and hot-pressed switch it to
            // HotTrack.
            var buttonStyles = styles.Button;
            style = buttonStyles.Default;
            style.BackColor = SystemColors.Window;
            style.ForeColor = SystemColors.WindowText;
            style.BorderColor = SystemColors.Window;

            style = buttonStyles.Hot;
            style.BackColor = SystemColors.GradientInactiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            style = buttonStyles.Pressed;
            style.BackColor = SystemColors.GradientActiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            style = buttonStyles.HotPressed;
            style.BackColor = SystemColors.GradientActiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            style = buttonStyles.Disabled;
            style.ForeColor = SystemColors.ScrollBar;
            style.BackColor = SystemColors.ControlDark;
            style.BorderColor = SystemColors.ActiveBorder;

            return styles;
        }
    }
}

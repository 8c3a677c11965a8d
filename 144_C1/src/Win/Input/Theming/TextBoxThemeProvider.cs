/*
 * Builds the default text box look as a TextBoxStyles bound to this provider. It sets frame
 * padding, margin and a one-pixel border, then editor colors for each state from system colors and
 * the shared text-box border constants, then colors for its Button styles by state. Each state
 * style is reached through one reassigned local before its colors are set.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Styles;
using C1.Win.Input.Utils;
using C1.Win.Themes;

namespace C1.Win.Input.Theming
{
    class TextBoxThemeProvider : BaseThemeProvider
    {
        protected override BaseStyle CreateEmptyTheme()
        {
            var styles = new TextBoxStyles(this)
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
            // The hot, focused and read-only states each set one property only: border, border and
            // background.
            styles.Hot.BorderColor = Consts.HotTextBoxBorderColor;

            styles.Focused.BorderColor = SystemColors.Highlight;

            styles.Readonly.BackColor = SystemColors.Control;

            style = styles.Disabled;
            style.ForeColor = SystemColors.GrayText;
            style.BackColor = SystemColors.Control;
            style.BorderColor = Consts.DisabledTextBoxBorderColor;

            var buttonStyles = styles.Button;
            style = buttonStyles.Default;
            style.BackColor = SystemColors.Window;
            style.ForeColor = SystemColors.WindowText;
            // The button's default border color equals its background, so its edge shows only in
            // the hot and pressed states, which set HotTrack.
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

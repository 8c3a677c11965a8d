/*
 * Builds the default label look as a LabelStyles bound to this provider: three-pixel padding, no
 * margin or border, no background color (Color.Empty), the control text color, and gray text when
 * disabled.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Styles;
using C1.Win.Themes;

namespace C1.Win.Input.Theming
{
    class LabelThemeProvider : BaseThemeProvider
    {
        protected override BaseStyle CreateEmptyTheme()
        {
            var styles = new LabelStyles(this)
            {
                Padding = new Thickness(3),
                Margins = new Thickness(0),
                Border = new Thickness(0)
            };

            var style = styles.Default;
            style.BackColor = Color.Empty;
            style.ForeColor = SystemColors.ControlText;
            style.BorderColor = SystemColors.ActiveBorder;

            styles.Disabled.ForeColor = SystemColors.GrayText;

            return styles;
        }
    }
}

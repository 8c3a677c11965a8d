/*
 * Builds the default radio button look as a RadioButtonStyles bound to this provider, covering two
 * sub-trees. Button holds the styles for the button appearance, and Normal holds the styles for
 * the normal appearance together with its text and glyph. The button states come first, then the
 * text colors, then the glyph colors for Checked only. Locals are reassigned from state to state.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Styles;
using C1.Win.Themes;

namespace C1.Win.Input.Theming
{
    class RadioButtonThemeProvider : BaseThemeProvider
    {
        protected override BaseStyle CreateEmptyTheme()
        {
            var styles = new RadioButtonStyles(this)
            {
                Padding = new Thickness(1),
                Margins = new Thickness(0),
                Button =
                {
                    Border = new Thickness(1),
                }
            };

            StateElementStyle style;
            var buttonStyles = styles.Button;
            style = buttonStyles.Default;
            style.ForeColor = SystemColors.ControlText;
            style.BackColor = SystemColors.Control;
            style.BorderColor = SystemColors.ActiveBorder;

            style = buttonStyles.Hot;
            style.BackColor = SystemColors.GradientInactiveCaption;
            style.BorderColor = SystemColors.Highlight;

            style = buttonStyles.Pressed;
            style.BackColor = SystemColors.GradientActiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            style = buttonStyles.HotPressed;
            style.BackColor = SystemColors.GradientActiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            // The disabled button gets no border color of its own.
            style = buttonStyles.Disabled;
            style.ForeColor = SystemColors.ControlDark;
            style.BackColor = SystemColors.ScrollBar;

            var checkStyles = styles.Normal;
            // The normal appearance gets no border thickness; only the button appearance above has
            // a one-pixel border.
            checkStyles.Border = Thickness.Empty;

            var textStyles = checkStyles.Text;
            style = textStyles.Default;
            style.BackColor = Color.Empty;
            style.ForeColor = SystemColors.ControlText;
            style.BorderColor = SystemColors.ActiveBorder;

            textStyles.Disabled.ForeColor = SystemColors.ControlDark;

            var glyphStyles = checkStyles.Glyph;
            // Of the glyph styles, only Checked is filled in here.
            var glyphItemStyles = glyphStyles.Checked;
            var glyphStateStyles = glyphItemStyles.Default;
            glyphStateStyles.BackColor = SystemColors.ControlLightLight;
            glyphStateStyles.ForeColor = SystemColors.ControlText;

            glyphStateStyles = glyphItemStyles.Hot;
            // The hot glyph gets only a foreground color.
            glyphStateStyles.ForeColor = SystemColors.Highlight;

            glyphStateStyles = glyphItemStyles.Pressed;
            glyphStateStyles.BackColor = SystemColors.GradientActiveCaption;
            glyphStateStyles.ForeColor = SystemColors.HotTrack;

            glyphStateStyles = glyphItemStyles.HotPressed;
            glyphStateStyles.BackColor = SystemColors.GradientActiveCaption;
            glyphStateStyles.ForeColor = SystemColors.HotTrack;

            glyphStateStyles = glyphItemStyles.Disabled;
            glyphStateStyles.BackColor = SystemColors.ControlLightLight;
            glyphStateStyles.ForeColor = SystemColors.ScrollBar;

            return styles;
        }
    }
}

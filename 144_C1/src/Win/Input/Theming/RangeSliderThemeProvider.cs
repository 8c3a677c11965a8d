/*
 * Builds the default range slider look as a RangeSliderStyles bound to this provider. It sets
 * three parts in order: the common frame with no margin, border or corners, then the bar with its
 * border and thickness, then the thumb with colors for each state.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Styles;
using C1.Win.Themes;

namespace C1.Win.Input.Theming
{
    class RangeSliderThemeProvider : BaseThemeProvider
    {
        protected override BaseStyle CreateEmptyTheme()
        {
            var styles = new RangeSliderStyles(this);

            var commonStyles = styles.Common;
            commonStyles.Margins = Thickness.Empty;
            commonStyles.Padding = new Thickness(4, 2);
            commonStyles.Border = Thickness.Empty;
            commonStyles.Corners = Corners.Empty;
            // Color.Empty carries no color value, whereas the bar below uses Color.Transparent, a
            // real color with zero alpha.
            commonStyles.BackColor = Color.Empty;
            commonStyles.BorderColor = Color.Empty;

            StateBarStyle style;
            var barStyles = styles.Bar;
            // Bar Border takes a plain number here, unlike the Thickness values used for the frame
            // and the thumb.
            barStyles.Border = 1;
            barStyles.Thickness = 0.2f;
            style = barStyles.Default;
            style.BackColor = Color.Transparent;
            style.BorderColor = SystemColors.ActiveBorder;
            var barSelectedStyles = barStyles.Selected;
            barStyles.Disabled.BorderColor = SystemColors.InactiveBorder;

            var thumbStyles = styles.Thumb;
            // The thumb gets a one-pixel border, square corners and a width of 6, followed by
            // colors for each state.
            thumbStyles.Border = new Thickness(1);
            thumbStyles.Corners = Corners.Empty;
            thumbStyles.Width = 6;
            style = thumbStyles.Default;
            style.BackColor = SystemColors.Control;
            style.BorderColor = SystemColors.ActiveBorder;

            style = thumbStyles.Hot;
            style.BackColor = SystemColors.GradientInactiveCaption;
            style.BorderColor = SystemColors.Highlight;

            style = thumbStyles.Pressed;
            style.BackColor = SystemColors.GradientActiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            style = thumbStyles.HotPressed;
            style.BackColor = SystemColors.GradientActiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            // The disabled thumb gets only a background color.
            thumbStyles.Disabled.BackColor = SystemColors.ScrollBar;

            return styles;
        }
    }
}

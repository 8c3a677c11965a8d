/*
 * Builds the default split button look as a SplitButtonStyles bound to this provider. It sets the
 * button face by state, then the drop-down panel, then the drop-down items by state, and finally
 * an icon style for the items. One local is pointed at each state style in turn before its colors
 * are set.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Styles;
using C1.Win.Themes;

namespace C1.Win.Input.Theming
{
    class SplitButtonThemeProvider : BaseThemeProvider
    {
        protected override BaseStyle CreateEmptyTheme()
        {
            // No margin and a one-pixel border; these initializer values are set after the
            // constructor runs, so they replace its values.
            var styles = new SplitButtonStyles(this)
            {
                Padding = new Thickness(3),
                Margins = new Thickness(0),
                Border = new Thickness(1)
            };

            StateElementStyle style;
            style = styles.Default;
            style.ForeColor = SystemColors.ControlText;
            style.BackColor = SystemColors.Control;
            style.BorderColor = SystemColors.ActiveBorder;

            style = styles.Hot;
            style.BackColor = SystemColors.GradientInactiveCaption;
            style.BorderColor = SystemColors.Highlight;

            style = styles.Pressed;
            style.BackColor = SystemColors.GradientActiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            style = styles.HotPressed;
            style.BackColor = SystemColors.GradientActiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            style = styles.Disabled;
            style.ForeColor = SystemColors.ControlDark;
            style.BackColor = SystemColors.ScrollBar;

            var ddStyles = styles.DropDown;
            ddStyles.BackColor = SystemColors.Menu;
            ddStyles.BorderColor = SystemColors.ActiveBorder;

            var itemStyles = styles.Item;
            style = itemStyles.Default;
            // Items use the menu colors rather than the Window colors that the combo box provider
            // gives its list items.
            style.BackColor = SystemColors.Menu;
            style.ForeColor = SystemColors.MenuText;
            style.BorderColor = Color.Empty;

            // Hot, pressed and hot-pressed items share one highlight pair, so hovering and
            // pressing look alike.
            style = itemStyles.Hot;
            style.BackColor = SystemColors.MenuHighlight;
            style.ForeColor = SystemColors.HighlightText;

            style = itemStyles.Pressed;
            style.BackColor = SystemColors.MenuHighlight;
            style.ForeColor = SystemColors.HighlightText;

            style = itemStyles.HotPressed;
            style.BackColor = SystemColors.MenuHighlight;
            style.ForeColor = SystemColors.HighlightText;

            style = itemStyles.Disabled;
            style.BackColor = SystemColors.ScrollBar;
            style.ForeColor = SystemColors.ControlDark;

            // The item Icon style takes the same GradientInactiveCaption background and HotTrack
            // border pairing that hot buttons use in the editor providers.
            style = itemStyles.Icon;
            style.ForeColor = SystemColors.MenuText;
            style.BackColor = SystemColors.GradientInactiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            return styles;
        }
    }
}

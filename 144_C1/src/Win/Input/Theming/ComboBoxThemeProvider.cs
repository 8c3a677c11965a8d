/*
 * Builds the default combo box look as a ComboBoxStyles bound to this provider, filled with system
 * colors and the shared text-box border constants. Colors go in three groups: first the editor
 * frame by state (default, hot, focused, read-only, disabled), then the drop-down panel and its
 * list items, then the drop-down button. Each group reuses one local variable, which is pointed at
 * the next state style before that style's properties are written.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Styles;
using C1.Win.Input.Utils;
using C1.Win.Themes;

namespace C1.Win.Input.Theming
{
    class ComboBoxThemeProvider : BaseThemeProvider
    {
        protected override BaseStyle CreateEmptyTheme()
        {
            // The object initializer runs after the constructor, so these padding, margin and
            // border values replace whatever the ComboBoxStyles constructor assigned.
            var styles = new ComboBoxStyles(this)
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
            // The hot state gets only a border color; its background and text colors are not set
            // here.
            styles.Hot.BorderColor = Consts.HotTextBoxBorderColor;

            styles.Focused.BorderColor = SystemColors.Highlight;

            styles.Readonly.BackColor = SystemColors.Control;

            style = styles.Disabled;
            style.ForeColor = SystemColors.GrayText;
            style.BackColor = SystemColors.Control;
            style.BorderColor = Consts.DisabledTextBoxBorderColor;

            var ddStyles = styles.DropDown;
            ddStyles.BackColor = SystemColors.Menu;
            ddStyles.BorderColor = SystemColors.Highlight;

            var itemStyles = styles.Item;
            style = itemStyles.Default;
            style.BackColor = SystemColors.Window;
            style.ForeColor = SystemColors.WindowText;
            // Color.Empty holds no color value at all, unlike Color.Transparent, which is a real
            // color with zero alpha.
            style.BorderColor = Color.Empty;

            // Hot, pressed and hot-pressed items share the same highlight pair, so a list item
            // looks the same whether it is hovered or pressed.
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


            style = styles.Button.Default;
            style.BackColor = SystemColors.Window;
            style.ForeColor = SystemColors.WindowText;
            // The button's default border color equals its background, so the edge only stands out
            // once the hot or pressed states switch it to HotTrack.
            style.BorderColor = SystemColors.Window;

            style = styles.Button.Hot;
            style.BackColor = SystemColors.GradientInactiveCaption;
            style.BorderColor = SystemColors.HotTrack;

            style = styles.Button.Pressed;
            style.BackColor = SystemColors.GradientActiveCaption;
            style.BorderColor = SystemColors.HotTrack;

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

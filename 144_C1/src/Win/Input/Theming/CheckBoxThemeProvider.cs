/*
 * Builds the default check box style tree from Windows system colors. The button part gets the
 * same five state colors as the plain button theme. The normal style sets text colors and the
 * checked glyph's colors for each interaction state. Only the Checked glyph item is assigned here;
 * no other glyph item is touched. The root keeps only padding and margins.
 */
using System.Drawing;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Input.Styles;

namespace C1.Win.Input.Theming
{
	internal class CheckBoxThemeProvider : BaseThemeProvider
	{
		public CheckBoxThemeProvider() : base()
		{
		}

		protected override BaseStyle CreateEmptyTheme()
		{
			CheckBoxStyles root = new CheckBoxStyles(this);
			root.Padding = new Thickness(1);
			root.Margins = new Thickness(0);
			// Border thickness goes on the button part here, not on the root as in the button
			// theme.
			root.Button.Border = new Thickness(1);
			StateElementStyle buttonElementDefault = root.Button.Default;
			buttonElementDefault.ForeColor = SystemColors.ControlText;
			buttonElementDefault.BackColor = SystemColors.Control;
			buttonElementDefault.BorderColor = SystemColors.ActiveBorder;
			StateElementStyle buttonElementHot = root.Button.Hot;
			buttonElementHot.BackColor = SystemColors.GradientInactiveCaption;
			buttonElementHot.BorderColor = SystemColors.Highlight;
			StateElementStyle buttonElementPressed = root.Button.Pressed;
			buttonElementPressed.BackColor = SystemColors.GradientActiveCaption;
			buttonElementPressed.BorderColor = SystemColors.HotTrack;
			StateElementStyle buttonElementHotPressed = root.Button.HotPressed;
			buttonElementHotPressed.BackColor = SystemColors.GradientActiveCaption;
			buttonElementHotPressed.BorderColor = SystemColors.HotTrack;
			StateElementStyle buttonElementDisabled = root.Button.Disabled;
			buttonElementDisabled.ForeColor = SystemColors.ControlDark;
			buttonElementDisabled.BackColor = SystemColors.ScrollBar;

			CheckBoxStyle normalStyle = root.Normal;
			// The normal style has an empty border. Its default text back color stays Color.Empty
			// rather than a system color.
			normalStyle.Border = Thickness.Empty;
			StateElementStyle normalTextStateDefault = normalStyle.Text.Default;
			normalTextStateDefault.BackColor = Color.Empty;
			normalTextStateDefault.ForeColor = SystemColors.ControlText;
			normalTextStateDefault.BorderColor = SystemColors.ActiveBorder;
			StateElementStyle normalTextStateDisabled = normalStyle.Text.Disabled;
			normalTextStateDisabled.ForeColor = SystemColors.ControlDark;

			CheckBoxGlyphItemStyle checkedItemStyle = normalStyle.Glyph.Checked;
			StateGlyphStyle checkedDefault = checkedItemStyle.Default;
			checkedDefault.BackColor = SystemColors.ControlLightLight;
			checkedDefault.ForeColor = SystemColors.ControlText;
			// Hot changes only the glyph fore color. Disabled keeps the default back color and
			// dims the fore color to the scroll bar color.
			StateGlyphStyle checkedHot = checkedItemStyle.Hot;
			checkedHot.ForeColor = SystemColors.Highlight;
			StateGlyphStyle checkedPressed = checkedItemStyle.Pressed;
			checkedPressed.BackColor = SystemColors.GradientActiveCaption;
			checkedPressed.ForeColor = SystemColors.HotTrack;
			StateGlyphStyle checkedHotPressed = checkedItemStyle.HotPressed;
			checkedHotPressed.BackColor = SystemColors.GradientActiveCaption;
			checkedHotPressed.ForeColor = SystemColors.HotTrack;
			StateGlyphStyle checkedDisabled = checkedItemStyle.Disabled;
			checkedDisabled.BackColor = SystemColors.ControlLightLight;
			checkedDisabled.ForeColor = SystemColors.ScrollBar;
			return root;
		}
	}
}

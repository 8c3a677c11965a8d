/*
 * Builds the default button style tree from Windows system colors. It sets one root with fixed
 * padding, margins and border, then assigns colors for the default, hot, pressed, hot-pressed and
 * disabled states.
 */
using System.Drawing;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Input.Styles;

namespace C1.Win.Input.Theming
{
	internal class ButtonThemeProvider : BaseThemeProvider
	{
		public ButtonThemeProvider() : base()
		{
		}

		/// <summary>
		/// SystemColors ties this palette to the Windows color scheme instead of fixed RGB values.
		/// </summary>
		protected override BaseStyle CreateEmptyTheme()
		{
			ButtonStyles root = new ButtonStyles(this);
			root.Padding = new Thickness(3);
			root.Margins = new Thickness(0);
			root.Border = new Thickness(1);
			StateElementStyle elementDefault = root.Default;
			elementDefault.ForeColor = SystemColors.ControlText;
			elementDefault.BackColor = SystemColors.Control;
			elementDefault.BorderColor = SystemColors.ActiveBorder;
			// The hot, pressed and hot-pressed states assign only back and border colors here, and
			// pressed and hot-pressed get identical values.
			StateElementStyle elementHot = root.Hot;
			elementHot.BackColor = SystemColors.GradientInactiveCaption;
			elementHot.BorderColor = SystemColors.Highlight;
			StateElementStyle elementPressed = root.Pressed;
			elementPressed.BackColor = SystemColors.GradientActiveCaption;
			elementPressed.BorderColor = SystemColors.HotTrack;
			StateElementStyle elementHotPressed = root.HotPressed;
			elementHotPressed.BackColor = SystemColors.GradientActiveCaption;
			elementHotPressed.BorderColor = SystemColors.HotTrack;
			StateElementStyle elementDisabled = root.Disabled;
			elementDisabled.ForeColor = SystemColors.ControlDark;
			elementDisabled.BackColor = SystemColors.ScrollBar;
			return root;
		}
	}
}

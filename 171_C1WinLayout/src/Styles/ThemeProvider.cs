/*
 * Builds the fallback theme for the dashboard. A DashboardTheme's style groups are seeded from the
 * shared base control and clickable templates, then given dashboard-specific overrides, and the
 * result is stored as EmptyTheme.
 */
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Themes;
using System.Drawing;
using C1.Win.Layout.Styles;

namespace C1.Win.Layout.Styles
{
	/// <exclude/>
	/// <summary>
	/// Supports for C1 theming.
	/// </summary>
	internal class ThemeProvider : BaseThemeProvider
	{
		/// <exclude/>
		public ThemeProvider(Control control)
			: base(control)
		{
		}

		/// <summary>
		/// Order matters: the template copies come first and the explicit assignments after them
		/// win. So ItemContainer ends with margins 3 and padding 10, and ContainerHeader with
		/// transparent back colours, rather than the template values.
		/// </summary>
		protected override void CreateEmptyTheme()
		{
			DashboardTheme theme = new DashboardTheme(this);

			StyleTemplate controlstyles = BaseThemeProperties.Instance.Control;
            StyleTemplate clickable = BaseThemeProperties.Instance.Clickable;

            CommonStyle common = theme.Common;
            common.SetBackBrush(controlstyles.Background);
            common.BackColor = controlstyles.BackColor;
            common.Margins = controlstyles.Margins;
            common.Padding = controlstyles.Padding;

            ItemContainerStyle itemContainerStyle = theme.ItemContainer;
            itemContainerStyle.SetBackBrush(controlstyles.Background);
            itemContainerStyle.BackColor = controlstyles.BackColor;
            itemContainerStyle.Margins = controlstyles.Margins;
            itemContainerStyle.Padding = controlstyles.Padding;
            // The hot (hover) state of item containers takes the clickable template's hot
            // background.
            itemContainerStyle.Hot.SetBackBrush(clickable.Hot.Background);
            itemContainerStyle.Hot.BackColor = clickable.Hot.BackColor;

            ContainerHeaderStyle containerStyle = theme.ContainerHeader;
            containerStyle.SetBackBrush(controlstyles.Background);
            containerStyle.BackColor = controlstyles.BackColor;
            containerStyle.ForeColor = controlstyles.ForeColor;
            containerStyle.Hot.SetBackBrush(clickable.Hot.Background);
            containerStyle.Hot.BackColor = clickable.Hot.BackColor;
            containerStyle.Hot.ForeColor = clickable.Hot.ForeColor;

            CuesStyle cueStyle = theme.Cues;
            // Cues take the clickable hot colours for their normal state, and their own hot state
            // is then set to blue.
            cueStyle.SetBackBrush(clickable.Hot.Background);
            cueStyle.BackColor = clickable.Hot.BackColor;

            theme.Cues.Hot.BackColor = System.Drawing.Color.Blue;
            theme.ItemContainer.Margins = 3;
            theme.ItemContainer.Padding = 10;
            theme.ItemContainer.PlaceHolderColor = SystemColors.ControlDark;
            theme.ContainerHeader.BackColor = Color.Transparent;
            theme.ContainerHeader.Hot.BackColor = Color.Transparent;
            // Assigned only after every value above is set.
            EmptyTheme = theme;
		}
	}
}

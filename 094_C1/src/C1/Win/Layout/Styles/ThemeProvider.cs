/*
 * DashboardTheme groups four styles that the base class stores by property name: Common,
 * ContainerHeader, ItemContainer and Cues. ThemeProvider.CreateEmptyTheme builds one and seeds
 * each style from the shared Control and Clickable templates, then overrides several values with
 * fixed ones. Each style has a ShouldSerialize/Reset pair, so the designer serializer writes a
 * style only when it differs from its default and resets it through the style's own Reset.
 */
namespace C1.Win.Layout.Styles
{
	/// <summary>
	/// DashboardTheme controls appearance of elements of <see cref="C1.Win.Layout.C1DashboardLayout"/> control.
	/// </summary>
	public class DashboardTheme : C1.Win.Themes.BaseC1FrameworkStyle
	{
		/// <summary>
		/// Only the provider can construct a theme. All four styles are created here, and their
		/// setters are private, so the instances are never replaced afterwards.
		/// </summary>
		internal DashboardTheme(ThemeProvider provider)
            : base(provider, null)
		{
            this.Root = "C1DashboardLayout";

			this.Common = new CommonStyle();
			this.ContainerHeader = new ContainerHeaderStyle();
			this.ItemContainer = new ItemContainerStyle();
			this.Cues = new CuesStyle();
		}

        #region styles

        /// <summary>
		/// Common (background and default configuration) of control.
		/// </summary>
        [C1.Win.Layout.Localization.C1Description("DashboardTheme.Common", "Gets CommonStyle containing display attributes that determine the general appearance of the control on the screen.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CommonStyle Common
        {
            // The string key must match the property name for the getter to find what the setter
            // stored.
            get { return (CommonStyle)GetProperty("Common"); }
            private set { SetProperty(value); }
        }

        /// <summary>
        /// The serializer finds this method by its name. The cast to BaseStyle reaches IsDefault.
        /// </summary>
        protected bool ShouldSerializeCommon() { return ! ((C1.Win.Themes.BaseStyle)this.Common).IsDefault; }

        protected void ResetCommon() { Common.Reset(); }

        /// <summary>
		/// Container header (ItemContainer headers) of control.
		/// </summary>
        [C1.Win.Layout.Localization.C1Description("DashboardTheme.ContainerHeader", "Gets ContainerHeaderStyle containing display attributes that determine the general appearance of the ItemContainer header on the screen.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ContainerHeaderStyle ContainerHeader
        {
            get { return (ContainerHeaderStyle)GetProperty("ContainerHeader"); }
            private set { SetProperty(value); }
        }

        protected bool ShouldSerializeContainerHeader() { return !((C1.Win.Themes.BaseStyle)this.ContainerHeader).IsDefault; }

        protected void ResetContainerHeader() { ContainerHeader.Reset(); }

        /// <summary>
		/// ItemContainer of control.
		/// </summary>
        [C1.Win.Layout.Localization.C1Description("DashboardTheme.ItemContainer", "Gets ItemContainerStyle containing display attributes that determine the general appearance of the ItemContainer on the screen.")]
        [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ItemContainerStyle ItemContainer
        {
            get { return (ItemContainerStyle)GetProperty("ItemContainer"); }
            private set { SetProperty(value); }
        }

        protected bool ShouldSerializeItemContainer() { return !((C1.Win.Themes.BaseStyle)this.ItemContainer).IsDefault; }

        protected void ResetItemContainer() { ItemContainer.Reset(); }

        /// <summary>
        /// Cues element of control.
        /// </summary>
        [C1.Win.Layout.Localization.C1Description("DashboardTheme.Cues", "Gets CommonStyle containing display attributes that determine the general appearance of the Cues on the screen.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CuesStyle Cues
        {
            get { return (CuesStyle)GetProperty("Cues"); }
            private set { SetProperty(value); }
        }

        protected bool ShouldSerializeCues() { return ! ((C1.Win.Themes.BaseStyle)(this.Cues)).IsDefault; }

        protected void ResetCues() { this.Cues.Reset(); }

        #endregion
    }

	/// <summary>
	/// Supplies the layout's default theme by overriding CreateEmptyTheme.
	/// </summary>
	internal class ThemeProvider : C1.Win.Themes.BaseThemeProvider
    {
        public ThemeProvider(System.Windows.Forms.Control control)
			: base (control)
        {}

        protected override C1.Win.Themes.BaseStyle CreateEmptyTheme()
        {
            DashboardTheme theme = new DashboardTheme(this);
            // The Control template supplies the normal-state values and the Clickable template
            // supplies the hot-state values.
            C1.Win.Themes.StyleTemplate c = C1.Win.Themes.BaseThemeProperties.Instance.Control;
            C1.Win.Themes.StyleTemplate clickable = C1.Win.Themes.BaseThemeProperties.Instance.Clickable;

            CommonStyle common = theme.Common;
            common.SetBackBrush(c.Background);
            common.BackColor = c.BackColor;
            // The template thicknesses are cast explicitly to C1.Framework.Thickness.
            common.Margins = (C1.Framework.Thickness)c.Margins;
            common.Padding = (C1.Framework.Thickness)c.Padding;

            ItemContainerStyle container = theme.ItemContainer;
            container.SetBackBrush(c.Background);
            container.BackColor = c.BackColor;
            container.Margins = (C1.Framework.Thickness)c.Margins;
            container.Padding = (C1.Framework.Thickness)c.Padding;
            container.Hot.SetBackBrush(clickable.Hot.Background);
            container.Hot.BackColor = clickable.Hot.BackColor;

            ContainerHeaderStyle containerHeader = theme.ContainerHeader;
            containerHeader.SetBackBrush(c.Background);
            containerHeader.BackColor = c.BackColor;
            containerHeader.ForeColor = c.ForeColor;
            containerHeader.Hot.SetBackBrush(clickable.Hot.Background);
            containerHeader.Hot.BackColor = clickable.Hot.BackColor;
            containerHeader.Hot.ForeColor = clickable.Hot.ForeColor;

            CuesStyle cues = theme.Cues;
            cues.SetBackBrush(clickable.Hot.Background);
            cues.BackColor = clickable.Hot.BackColor;

            // From here on, fixed values overwrite what the templates gave. For example,
            // ContainerHeader.BackColor is first copied from the template and then set to
            // Transparent below.
            theme.Cues.Hot.BackColor = System.Drawing.Color.Blue;

            // These replace the template Margins and Padding set above. Assigning an int relies on
            // a conversion from int to Thickness.
            theme.ItemContainer.Margins = 3;
            theme.ItemContainer.Padding = 10;
            theme.ItemContainer.PlaceHolderColor = System.Drawing.SystemColors.ControlDark;

            theme.ContainerHeader.BackColor = System.Drawing.Color.Transparent;
            theme.ContainerHeader.Hot.BackColor = System.Drawing.Color.Transparent;

            return theme;
        }
    }
}

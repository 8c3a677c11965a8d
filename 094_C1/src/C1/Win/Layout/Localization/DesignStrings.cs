/*
 * Design-time strings for the layout's smart tags, glyph tooltips and caption panel. Each property
 * calls StringsManager.GetString with its own get accessor from GetCurrentMethod and its English
 * text. The nested Actions class groups the smart-tag and tooltip texts. ResourceManager is a
 * settable static.
 */
namespace C1.Win.Layout.Localization
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        private static System.Resources.ResourceManager _rm;

        public static System.Resources.ResourceManager ResourceManager
        {
            get { return DesignStrings._rm; }
            set { DesignStrings._rm = value;}
        }

        private static System.Globalization.CultureInfo _ci;

        public static System.Globalization.CultureInfo UICulture
        {
            get
            {
                // The culture is cached on the first read, so a later change to the thread's
                // CurrentUICulture is not reflected here.
                if (DesignStrings._ci == null)
                    DesignStrings._ci = System.Globalization.CultureInfo.CurrentUICulture;
                return DesignStrings._ci;
            }
        }

		public static class Actions
		{
			public static string About
			{
				// GetCurrentMethod yields this get accessor itself, so renaming the property
				// changes what GetString receives.
				get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "About C1DashboardLayout"); }
			}

			public static string ShowHideHeaderElementsPanel
			{
				get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Show/hide Options.HeaderElements panel"); }
			}

			public static string ShowHeaderElementsPanel
			{
				get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Show Options.HeaderElements panel"); }
			}

			public static string HideHeaderElementsPanel
			{
				get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Hide Options.HeaderElements panel"); }
			}
		}
		
		public static string DesignerCaptionPanelText
        {
            get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Drag control here to add it to Options.HeaderElements"); }
        }
    }
}

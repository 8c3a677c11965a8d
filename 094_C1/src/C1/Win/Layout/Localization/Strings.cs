/*
 * Runtime strings for the layout's context menu, read through StringsManager.GetString with the
 * calling accessor and an English default.
 */
namespace C1.Win.Layout.Localization
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Strings
    {
        private static System.Resources.ResourceManager s_ResourceManager;

        public static System.Resources.ResourceManager ResourceManager
        {
            get { return Strings.s_ResourceManager; }
            set { Strings.s_ResourceManager = value;}
        }

        /// <summary>
        /// Unlike DesignStrings, the culture is not cached. Each read returns the thread's current
        /// UI culture.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }

        public static class ContextMenu
        {
            public static string Maximize
            {
                // Each getter passes its own accessor from GetCurrentMethod, so a renamed property
                // changes what GetString receives.
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Maximize"); }
            }

            public static string Restore
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Restore"); }
            }
            public static string Hide
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Hide"); }
            }
            public static string ShowAll
            {
                get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Show all"); }
            }
        }
    }
}

/*
 * Static holder for the group panel's design-time strings, whose ResourceManager can be replaced
 * from outside.
 */
using System.Resources;
using System.Globalization;
using System.Reflection;
using C1.Win.Localization;
using System.ComponentModel;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// DesignResource class defines string resources used by the C1FlexGridGroupPanel control at design time. 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class GroupPanelDesignStrings
    {
        private static ResourceManager s_ResourceManager;

        public static ResourceManager ResourceManager
        {
            get { return GroupPanelDesignStrings.s_ResourceManager; }
            set { GroupPanelDesignStrings.s_ResourceManager = value; }
        }

        public static CultureInfo UICulture
        {
            // Read at each call, so it follows the current thread's UI culture at that moment.
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }

        /// <summary>
        /// About C1FlexGridGroupPanel
        /// </summary>
        public static string AboutGroupPanel
        {
            // Passes its own get accessor to StringsManager together with the English fallback
            // text.
            get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About C1FlexGridGroupPanel"); }
        }
    }
}

/*
 * Static holder for strings the group panel uses at run time. Each label getter asks
 * StringsManager.GetString for a localized value, passing its own get accessor as the method
 * identity and the English text as fallback. The ResourceManager can be set from outside, and
 * UICulture reports the current thread's UI culture at the time it is read.
 */
using System.Resources;
using System.Globalization;
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// RuntimeResource class defines string resources used runtime for the C1FlexGridGroupPanel control. 
    /// </summary>
    public static class GroupPanelRuntimeStrings
    {
        private static ResourceManager s_ResourceManager;

        public static ResourceManager ResourceManager
        {
            get { return GroupPanelRuntimeStrings.s_ResourceManager; }
            set { GroupPanelRuntimeStrings.s_ResourceManager = value; }
        }

        public static CultureInfo UICulture
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }

        /// <summary>
        /// The labels are grouped here. Because each getter passes MethodInfo.GetCurrentMethod(),
        /// every label is identified by its own accessor rather than by a separate string key.
        /// </summary>
        public static class Labels
        {
            /// <summary>
            /// ClearGrouping
            /// </summary>  
            public static string ClearGrouping
            {
                // The fallback is the plain English text, for example "Clear Grouping" for this
                // label.
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Clear Grouping"); }
            }
            /// <summary>
            /// Clear
            /// </summary>  
            public static string Clear
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Clear"); }
            }
            /// <summary>
            /// Expand
            /// </summary>  
            public static string Expand
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Expand"); }
            }
            /// <summary>
            /// Collapse
            /// </summary>  
            public static string Collapse
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Collapse"); }
            }
            /// <summary>
            /// Full Expand
            /// </summary>  
            public static string FullExpand
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Full Expand"); }
            }
            /// <summary>
            /// Full Collapse
            /// </summary>  
            public static string FullCollapse
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Full Collapse"); }
            }
        }
    }
}

/*
 * Exposes the group panel's runtime label strings through static properties. Each label getter
 * passes StringsManager.GetString its own getter method, obtained by reflection, along with
 * English text. Warning CS1591 for missing XML comments is turned off for the whole file.
 */
#pragma warning disable 1591

using System.Resources;
using System.Globalization;
using C1.Win.Localization;

namespace C1.Win.FlexGrid
{
	/// <summary>
    /// Convenience class for C1FlexGridGroupPanel runtime strings.
    /// </summary>
    public static class GroupPanelRuntimeStrings
	{

        /// <summary>
        /// Static and shared by every caller; it stays null until code assigns it.
        /// </summary>
        private static ResourceManager s_ResourceManager;

		/// <summary>
		/// Gets or sets resource manager.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get
			{
				return s_ResourceManager;
			}
			set
			{
				s_ResourceManager = value;
			}
		}

		/// <summary>
		/// Gets or sets culture.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				// Read again on each call, so it follows the calling thread's current UI culture.
				return CultureInfo.CurrentUICulture;
			}
		}

        // Labels with strings for C1FlexGridGroupPanel.  

		public static class Labels
		{
			/// <summary>
			/// GetCurrentMethod runs inside the getter, so each label passes its own getter rather
			/// than one shared method.
			/// </summary>
			public static string Clear { get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Clear"); } }
			public static string ClearGrouping { get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Clear Grouping"); } }
			public static string Collapse { get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Collapse"); } }
			public static string Expand { get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Expand"); } }
			public static string FullCollapse { get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Full Collapse"); } }
			public static string FullExpand { get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Full Expand"); } }
		}
	}
}
#pragma warning restore 1591

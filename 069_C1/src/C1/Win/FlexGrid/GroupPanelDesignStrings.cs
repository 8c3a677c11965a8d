#pragma warning disable 1591

using System.ComponentModel;
using System.Globalization;
using System.Resources;
using C1.Win.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Localization strings for "Design" category.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class GroupPanelDesignStrings
	{
		/// <summary>
		/// Null until a host assigns it; lookups then fall back to the built-in English text passed
		/// to StringsManager.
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
			// Always the thread's current UI culture; there is no setter despite the summary.
			get
			{
				return CultureInfo.CurrentUICulture;
			}
		}

		/// <summary>
		/// Gets the caption of the about box.
		/// </summary>
		public static string AboutGroupPanel
		{
			// GetCurrentMethod gives the getter's name as the resource key, so renaming this
			// property changes which localized string it finds.
			get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About C1FlexGridGroupPanel"); }
		}
	}
}
#pragma warning restore 1591

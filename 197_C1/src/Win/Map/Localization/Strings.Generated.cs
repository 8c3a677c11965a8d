/*
 * Supplies the localized runtime messages of the map control, such as those for zoom limits,
 * timeouts, corner radius and pin point range. Each property passes its own getter, taken from
 * MethodBase.GetCurrentMethod, and an English default text to StringsManager.GetString, and
 * returns the result. Within this class ResourceManager is only stored and returned, and it starts
 * as null.
 */
using C1.Win.Localization;
using System.Reflection;
using System.Globalization;

namespace C1.Win.Map.Localization
{
	public static class Strings
	{
		private static System.Resources.ResourceManager s_ResourceManager = null;
		public static System.Resources.ResourceManager ResourceManager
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

		public static CultureInfo UICulture
		{
			get
			{
				return CultureInfo.CurrentUICulture;
			}
		}

		public static string ValidAfterRender
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "This method is valid only after the map is rendered.");
			}
		}

		public static string ValidCornerRadius
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The corner radius should not be negative.");
			}
		}

		public static string MaxZoomSmallerThanMinZoom
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The maximum zoom cannot be smaller than minimum zoom.");
			}
		}

		public static string MinZoomGreaterThanMaxZoom
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The minimum zoom cannot be greater than maximum zoom.");
			}
		}

		public static string ValidZoomRange
		{
			get
			{
				// Contains the composite-format placeholders {0} and {1}, so callers fill the two
				// range bounds with string.Format, and translations must keep both.
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The valid zoom range is from {0} to {1}.");
			}
		}

		public static string ValidZoomSize
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "ZoomSize should be positive.");
			}
		}

		public static string TimeoutShouldBePositive
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The timeout value should be positive.");
			}
		}

		public static string ValidPinPointRange
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The valid pin point is from (0,0) to (1,1).");
			}
		}
	}
}

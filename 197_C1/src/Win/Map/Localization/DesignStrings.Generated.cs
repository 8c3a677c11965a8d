/*
 * Supplies the localized design-time strings of the map control, plus description and category
 * attribute types that name DesignStrings as their string source. Each string property passes its
 * own getter, taken from MethodBase.GetCurrentMethod, and an English default text to
 * StringsManager.GetString, and returns what that call gives back. Within this class
 * ResourceManager starts as null and is only stored and returned.
 */
using System;
using C1.Win.Localization;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using C1.FlexMap;

namespace C1.Win.Map.Localization
{
	[AttributeUsage(AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// Passes DesignStrings as the string source along with the key and the default description
		/// text.
		/// </summary>
		public C1DescriptionAttribute(string key, string description) : base(typeof(DesignStrings), key, description)
		{
		}
	}

	[AttributeUsage(AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// The one-argument form forwards only the category name, with no separate key.
		/// </summary>
		public C1CategoryAttribute(string categoryName) : base(typeof(DesignStrings), categoryName)	{}

		public C1CategoryAttribute(string key, string categoryName) : base(typeof(DesignStrings), key, categoryName)	{}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class DesignStrings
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

		/// <summary>
		/// Read on every access rather than cached, so it follows changes to the thread's current
		/// UI culture.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				return CultureInfo.CurrentUICulture;
			}
		}

		public static string AboutMap
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About C1Map");
			}
		}

		public static string ResetToDefaultStyle
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset to Default Style");
			}
		}

		public static string LoadVectorFile
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load Vectors...");
			}
		}

		public static string VectorFileFilter
		{
			get
			{
				// Keeps the file-dialog filter form of description and pattern pairs split by '|';
				// a translation must keep the separators and the patterns intact.
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Shape files (*.shp)|*.shp|Kml files (*.kml, *.kmz)|*.kml;*.kmz");
			}
		}

		public static string AutoString
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(Auto)");
			}
		}

		public static string Error
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error");
			}
		}
	}
}

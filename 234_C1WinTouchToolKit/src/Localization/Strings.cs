using System;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace C1.Win.TouchToolKit.Localization
{
    /// <summary>
	/// Static class providing access to string resources for assemblies, namespaces, classes.
	/// </summary>
	public static class Strings
	{
		private static ResourceManager s_ResourceManager;

		/// <summary>
		/// Gets or sets the resource manager to be used.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			// Stored for callers only; the string properties below look text up through
			// StringsManager with the calling property, not through this field.
			get { return Strings.s_ResourceManager; }
			set { Strings.s_ResourceManager = value; }
		}
		/// <summary>
		/// Gets the CurrentUICulture && CultureInfo cache
		/// </summary>
		public static CultureInfo UICulture
		{
			// Always the live UI culture of the calling thread, never cached.
			get { return CultureInfo.CurrentUICulture; }
		}
        
		/// <summary>
		/// Looks up a localized string similar to Can't use GcZoom and GcZoomPanel together..
		/// </summary>
        public static string GcZoomPanelHasGcZoom
		{ 
			// GcZoomHasGcZoomPanel carries the same default text, so both combinations report the
			// same message.
			get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Can't use GcZoom and GcZoomPanel together."); }
		}
        /// <summary>
        /// Looks up a localized string similar to GcZoomPanel can't be a child of another GcZoomPanel..
        /// </summary>
        public static string GcZoomPanelParentIsGcZoomPanel
        {
            get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "GcZoomPanel can't be a child of another GcZoomPanel."); }
        }

		/// <summary>
		/// Looks up a localized string similar to Value of '{1}' is not valid for '{0}'. '{0}' must be greater than '{2}'..
		/// </summary>
		public static string ArgumentMustBeGreaterThan { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value of '{1}' is not valid for '{0}'. '{0}' must be greater than '{2}'."); } }
		/// <summary>
		/// Looks up a localized string similar to Value of '{1}' is not valid for '{0}'. '{0}' must be greater than or equal to '{2}'..
		/// </summary>
		public static string ArgumentMustBeGreaterThanOrEqual { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value of '{1}' is not valid for '{0}'. '{0}' must be greater than or equal to '{2}'."); } }
		/// <summary>
		/// Looks up a localized string similar to Value of '{1}' is not valid for '{0}'. '{0}' must be less than '{2}'..
		/// </summary>
		public static string ArgumentMustBeLessThan { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value of '{1}' is not valid for '{0}'. '{0}' must be less than '{2}'."); } }
		/// <summary>
		/// Looks up a localized string similar to Value of '{1}' is not valid for '{0}'. '{0}' must be less than or equal to '{2}'..
		/// </summary>
		public static string ArgumentMustBeLessThanOrEqual { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value of '{1}' is not valid for '{0}'. '{0}' must be less than or equal to '{2}'."); } }
		/// <summary>
		/// Looks up a localized string similar to Value of '{1}' is not valid for '{0}'. '{0}' must be '{2}'..
		/// </summary>
		public static string ArgumentMustBe { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value of '{1}' is not valid for '{0}'. '{0}' must be '{2}'."); } }
		/// <summary>
		/// Looks up a localized string similar to Value of '{1}' is not valid for '{0}'. '{0}' must be equal to or greater than '{2}' and equal to or less than '{3}'..
		/// </summary>
		public static string ArgumentMustBeRange { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value of '{1}' is not valid for '{0}'. '{0}' must be equal to or greater than '{2}' and equal to or less than '{3}'."); } }
		/// <summary>
		/// Looks up a localized string similar to Value of '{1}' is not valid for '{0}'. '{0}' must be greater than '{2}' and less than '{3}'..
		/// </summary>
		public static string ArgumentMustBeOpenRange { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value of '{1}' is not valid for '{0}'. '{0}' must be greater than '{2}' and less than '{3}'."); } }
		/// <summary>
		/// Looks up a localized string similar to The argument '{0}' cannot be null or empty..
		/// </summary>
		public static string StringIsNullOrEmpty { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The argument '{0}' cannot be null or empty."); } }
		/// <summary>
		/// Looks up a localized string similar to Value '{0}' cannot be converted to type '{1}'..
		/// </summary>
		public static string CantConvertValueToTargetType { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Value '{0}' cannot be converted to type '{1}'."); } }
		/// <summary>
		/// Looks up a localized string similar to The argument '{0}' is not valid for this operation..
		/// </summary>
		public static string ArgumentIsInvalid { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The argument '{0}' is not valid for this operation."); } }
		/// <summary>
		/// Looks up a localized string similar to The specified collection '{0}' is empty..
		/// </summary>
		public static string CollectionIsEmpty { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The specified collection '{0}' is empty."); } }
		/// <summary>
		/// Looks up a localized string similar to At least one item of the provided collection '{0}' is null..
		/// </summary>
		public static string CollectionArgumentHasNullItem { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "At least one item of the provided collection '{0}' is null."); } }
		/// <summary>
		/// Looks up a localized string similar to Cannot set an object into the collection..
		/// </summary>
		public static string SettingObjectIntoCollection { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot set an object into the collection."); } }
        /// <summary>
        /// Looks up a localized string similar to There is an error '{0}' in the format string..
        /// </summary>
        public static string NotPaired { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "There is an error '{0}' in the format string."); } }
        /// <summary>
        /// Looks up a localized string similar to Format of the AlternativeContentSettings is not valid..
        /// </summary>
        public static string FormatException { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Format of the AlternativeContentSettings is not valid."); } }
        /// <summary>
        /// Looks up a localized string similar to There is an error keyword in the format string. Please use '{0}' or '{1}' between '{2}' and '{3}'.
        /// </summary>
        public static string ErrorKeyword { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "There is an error keyword in the format string. Please use '{0}' or '{1}' between '{2}' and '{3}'."); } }
        /// <summary>
        /// Looks up a localized string similar to The type isn't UserControl type..
        /// </summary>
        public static string TypeIsNotUserControl { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The type isn't UserControl type."); } }
        /// <summary>
        /// Looks up a localized string similar to The UserControl type does not have a public constructor without parameters..
        /// </summary>
        public static string UserControlNoHasDefaultConstructor { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The UserControl type does not have a public constructor without parameters."); } }

        /// <summary>
        /// Looks up a localized string similar to .
        /// </summary>
        public static string AddToNonUserControl { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), ""); } }

        /// <summary>
        /// Looks up a localized string similar to A form can't attach two or more GcZoom component..
        /// </summary>
        public static string GcZoomHasGcZoom { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "A form can't attach two or more GcZoom component."); } }

        /// <summary>
        /// Looks up a localized string similar to Can't use GcZoom and GcZoomPanel together..
        /// </summary>
        public static string GcZoomHasGcZoomPanel { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Can't use GcZoom and GcZoomPanel together."); } }

        /// <summary>
        /// Looks up a localized string similar to This component should only add to a form..
        /// </summary>
        public static string AddToNonForm { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This component should only add to a form."); } }

        /// <summary>
        /// Looks up a localized string similar to The BackColor property does not support transparent colors..
        /// </summary>
        public static string BackColor { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The BackColor property does not support transparent colors."); } }

        /// <summary>
        /// Looks up a localized string similar to Can't change FullScreenMode if owner Form's IsMdiChild is true..
        /// </summary>
        public static string FullScreenMode { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Can't change FullScreenMode if owner Form's IsMdiChild is true."); } }
        /// <summary>
        /// Looks up a localized string similar to The owner form of pan window should not be a MDI container..
        /// </summary>
        public static string MdiForm { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The owner form of pan window should not be a MDI container."); } }
    }
}

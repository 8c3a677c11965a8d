using System;
using System.Reflection;
using System.ComponentModel;
using System.Resources;
using System.Globalization;

namespace C1.Win.TouchToolKit.Localization
{
    // static Strings class providing access to string resources for controls in VSDesign 
    [EditorBrowsable(EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		/// <summary>
		/// Unlike Strings, the culture here is read once and cached, so later changes to
		/// CurrentUICulture are not seen by UICulture.
		/// </summary>
		private static ResourceManager _rm;
		private static CultureInfo _ci = null;

		/// <summary>
		/// Gets or sets the resource manager to be used.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get { return DesignStrings._rm; }
			set { DesignStrings._rm = value; }
		}
		/// <summary>
		/// Gets the CurrentUICulture && CultureInfo cache
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				// First read captures the current UI culture; nothing here resets the cache.
				if (DesignStrings._ci == null)
				{
					DesignStrings._ci = CultureInfo.CurrentUICulture;
				}
				return DesignStrings._ci;
			}
		}

		#region String Resources

		/// <summary>
		/// Looks up a localized string similar to About {0}.
		/// </summary>
		public static string About { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About {0}"); } }
		/// <summary>
		/// Looks up a localized string similar to Matching IButtonControl property '{0}' not found.
		/// </summary>
		public static string PropertyNotFound { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Matching IButtonControl property '{0}' not found."); } }

        /// <summary>
        /// Looks up a localized string similar to Edit Zoom Policies....
        /// </summary>
        public static string EditZoomPolicies{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Zoom Policies..."); } }

        #endregion String Resources

        #region Child Class

        /// <summary>
        /// A class provides strings for ZoomPolicyCollectionEditor.
        /// </summary>
        public static class ZoomPolicyCollectionEditor
        {
            /// <summary>
            /// Looks up a localized string similar to (Built-in).
            /// </summary>
            public static string BuildIn { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Built-in)"); } }

            /// <summary>
            /// Looks up a localized string similar to Add Custom Policy.
            /// </summary>
            public static string ButtonAdd { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Add Custom Policy"); } }

            /// <summary>
            /// Looks up a localized string similar to Cannot find any custom policy in current solution..
            /// </summary>
            public static string NoPolicyMessageText { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find any custom policy in current solution."); } }

            /// <summary>
            /// Looks up a localized string similar to There is no custom zoom policy..
            /// </summary>
            public static string NoPolicyMessageTitle { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "There is no custom zoom policy."); } }
        }


        /// <summary>
        /// A class provides strings for AlternativeContentSettings.
        /// </summary>
        public static class AlternativeContentSettings
        {
            /// <summary>
            /// Looks up a localized string similar to Zooming..
            /// </summary>
            public static string DefaultContent { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Zooming"); } }

            /// <summary>
            /// Looks up a localized string similar to Represents the font of alternative content preview text when gesture zooming..
            /// </summary>
            public static string Font { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Represents the font of alternative content preview text when gesture zooming."); } }

            /// <summary>
            /// Looks up a localized string similar to Represents the color of displayed text when gesture zooming..
            /// </summary>
            public static string ForeColor { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Represents the color of displayed text when gesture zooming."); } }

            /// <summary>
            /// Looks up a localized string similar to Represents the format of displayed text when gesture zooming..
            /// </summary>
            public static string Format { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Represents the format of displayed text when gesture zooming."); } }
        }

        #endregion Child Class
    }
}

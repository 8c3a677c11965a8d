/*
 * Design-time texts for the navigator. The two attribute classes pass descriptions and categories
 * to the shared localization attributes, with DesignStrings as the lookup type. Each DesignStrings
 * property passes its own getter, obtained via MethodBase.GetCurrentMethod, together with an
 * English default to StringsManager.GetString.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using SmartAssembly.Attributes;

namespace C1.Win.Input.DbNavigator.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }

        /// <summary>
        /// Formats the description before passing it on; the key is left unchanged. For example,
        /// "Gets {0}" with arg0 "the item" becomes "Gets the item".
        /// </summary>
        public C1DescriptionAttribute(string key, string formatDescription, string arg0) 
            : base(typeof(DesignStrings), key, string.Format(formatDescription, arg0))
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        // ** fields

        private static ResourceManager _rm;
        /// <summary>
        /// Filled from CurrentUICulture on the first read of UICulture and kept afterwards. Later
        /// changes to the thread's culture are therefore not reflected, unlike Strings.UICulture.
        /// </summary>
        private static CultureInfo _ci;

        // ** properties

        /// <summary>
        /// Manager used to retrieve localized strings from the resource table.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            // Nothing in this class assigns a value, so the manager stays null until the setter is
            // called.
            get { return _rm; }
            set { _rm = value; }
        }

        /// <summary>
        /// UI culture. Set to CurrentUICulture on first access.
        /// </summary>
        public static CultureInfo UICulture
        {
            get
            {
                if (_ci == null)
                {
                    _ci = CultureInfo.CurrentUICulture;
                }

                return _ci;
            }
        }


		/// <summary>
		/// About caption.
		/// </summary>
        public static string StrAboutVerbCaption
        {
            // The default text contains a {0} placeholder that the caller fills. For example,
            // formatting it with "Navigator" gives "About Navigator".
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}"); }
        }

		/// <summary>
		/// Edit Items...
		/// </summary>
        public static string StrEditItems
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Items..."); }
        }

		/// <summary>
		/// Choose Data Source
		/// </summary>
        public static string StrChooseDataSource
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose Data Source"); }
        }
    }
}

using System;
using System.Reflection;

namespace C1.Win.Input.Pickers.Localization
{
    /// <summary>
    /// Attribute used to localize strings from the DesignStrings class.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        /// <summary>
        /// Binds every description to DesignStrings so it can be looked up from resources with a
        /// default text.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }

    /// <summary>
    /// Attribute used to localize category names from the DesignStrings class.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }

        /// <summary>
        /// The key selects the resource entry, and categoryName is the default text.
        /// </summary>
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(DesignStrings), key, categoryName)
        {
        }
    }

    /// <summary>
    /// Provides a way to access strings that can be localized at design time.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public static class DesignStrings
    {
        private static System.Resources.ResourceManager _rm;
        private static System.Globalization.CultureInfo _ci;

        /// <summary>
        /// May be null until assigned.
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager
        {
            get { return _rm; }
            set { _rm = value; }
        }
        public static System.Globalization.CultureInfo UICulture
        {
            // Captures CurrentUICulture on first read and keeps it; later changes to the thread
            // culture are not seen.
            get
            {
                if (_ci == null) _ci = System.Globalization.CultureInfo.CurrentUICulture;
                return _ci;
            }
        }

        public static class FontPicker
        {
            /// <summary>
            /// Currently selected font family name.
            /// </summary>
            public static string SelectedFontFamily { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Currently selected font family name."); } }

        }
    } // DesignStrings
}

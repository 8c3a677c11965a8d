using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Layout.Localization
{
    /// <summary>
    /// Descriptions are looked up against DesignStrings. The key names the entry, and the text is
    /// passed along with it.
    /// </summary>
    [AttributeUsage(AttributeTargets.All), DoNotObfuscateType(), Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }

    /// <summary>
    /// The one-argument form passes only the category name. The two-argument form adds a lookup
    /// key.
    /// </summary>
    [AttributeUsage(AttributeTargets.All), DoNotObfuscateType(), Obfuscation(Exclude = true, ApplyToMembers=true)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }
        
		public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(DesignStrings), key, categoryName)
        {
        }
    }

    /// <summary>
    /// Localization strings
    /// </summary>
    [DoNotObfuscateType(), Obfuscation(Exclude = true, ApplyToMembers = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        /// <summary>
        /// Stays null until a caller assigns it.
        /// </summary>
        private static ResourceManager _rm;

        private static CultureInfo _ci;

        /// <summary>
        /// Gets or sets a ResourceManager, which is ued to find localized string for specific culture.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get { return DesignStrings._rm; }
            set { DesignStrings._rm = value; }
        }

        /// <summary>
        /// Gets the culture information to look up localized string.
        /// </summary>
        public static CultureInfo UICulture
        {
            get
            {
                // The culture is captured on the first read and then cached. Later changes to the
                // thread's CurrentUICulture are not picked up here, unlike Strings.UICulture.
                if (DesignStrings._ci == null)
                {
                    DesignStrings._ci = CultureInfo.CurrentUICulture;
                }
                return DesignStrings._ci;
            }
        }

		/// <summary>
        ///   Looks up a localized string similar to Drag control here to add it to Options.HeaderElements
        /// </summary>
		public static string DesignerCaptionPanelText
        {
            get
            {
                // Each getter passes its own MethodBase to the lookup, so the getter name and its
                // enclosing class take part in finding the string. Member and nested class names
                // must stay as written. The literal is the text this getter supplies alongside it.
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drag control here to add it to Options.HeaderElements");
            }
        }

        /// <summary>
        /// Contains strings for C1DashboardLayout DesignActionList
        /// </summary>
        public static class Actions
        {
            /// <summary>
            /// Look up a localized string similar to About C1DashboardLayout
            /// </summary>
            public static string About
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "About C1DashboardLayout");
                }
            }

            /// <summary>
            /// Look up a localized string similar to Show/hide Options.HeaderElements panel
            /// </summary>
            public static string ShowHideHeaderElementsPanel
            {
                get
                {
                    // The combined show/hide text labels the smart-tag item. The separate Show and
                    // Hide texts below are used for the glyph tooltip.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show/hide Options.HeaderElements panel");
                }
            }

			/// <summary>
            /// Look up a localized string similar to Show Options.HeaderElements panel
            /// </summary>
            public static string ShowHeaderElementsPanel
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Options.HeaderElements panel");
                }
            }

			/// <summary>
            /// Look up a localized string similar to Hide Options.HeaderElements panel
            /// </summary>
            public static string HideHeaderElementsPanel
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide Options.HeaderElements panel");
                }
            }
        }
    }

    /// <summary>
    /// Holds the run-time context menu texts, kept apart from the design-time DesignStrings.
    /// </summary>
    [DoNotObfuscateType(), Obfuscation(Exclude = true, ApplyToMembers = true)]
    public static class Strings
    {
        private static ResourceManager s_ResourceManager;
        public static ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
            set { s_ResourceManager = value; }
        }

		/// <summary>
        /// Gets the culture information to look up localized string.
        /// </summary>
        public static CultureInfo UICulture
        {
            // Unlike DesignStrings.UICulture, this value is read fresh on every call and is never
            // cached.
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }

        /// <summary>
        /// The nested class name and property names take part in the lookup through
        /// GetCurrentMethod, so renaming one changes which string is found.
        /// </summary>
        public static class ContextMenu
        {
            #region Item names
            /// <summary>
            /// The context menu command text - Maximize
            /// </summary>
            public static string Maximize
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximize"); }
            }
            /// <summary>
            /// The context menu command text - Restore
            /// </summary>
            public static string Restore
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Restore"); }
            }
            /// <summary>
            /// The context menu command text - Hide
            /// </summary>
            public static string Hide
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide"); }
            }
            /// <summary>
            /// The context menu command text - Show all
            /// </summary>
            public static string ShowAll
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show all"); }
            }
            #endregion
        }
    }
}

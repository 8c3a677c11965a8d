/*
 * Localizes design-time text for the accordion. The two attribute types pass DesignStrings as the
 * resource source to their base attributes for descriptions and categories. DesignStrings exposes
 * nested classes whose string properties each ask StringsManager for text, passing their own
 * reflected getter and an English fallback. DesignStrings and Strings each hold a settable
 * ResourceManager and a UI culture captured on first read.
 */
#region using

using System;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using C1.Win.Localization;

#endregion

namespace C1.Win.Accordion.Localization
{
    /// <summary>
    /// Binds descriptions to DesignStrings. The two-argument form passes an explicit description
    /// alongside the key.
    /// </summary>
    [AttributeUsage(AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true)]
    class C1DescriptionAttribute : global::C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }

        // Key-only form: the text comes from DesignStrings' resources (the key when none is set).
        public C1DescriptionAttribute(string key)
            : base(typeof(DesignStrings), key, key)
        {
        }

    }

    /// <summary>
    /// Binds category names to DesignStrings, either by name alone or by a key plus a name.
    /// </summary>
    [AttributeUsage(AttributeTargets.All), Obfuscation(Exclude = true, ApplyToMembers = true)]
    class C1CategoryAttribute : global::C1.Win.Localization.C1CategoryAttribute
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
    /// Strings used by designer and Wizzard
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public static class DesignStrings
    {
        private static ResourceManager _rm;

        /// <summary>
        /// Starts null until a caller assigns it.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get { return _rm; }
            set { _rm = value; }
        }

        private static CultureInfo _ci;
        /// <summary>
        /// Captured once from CultureInfo.CurrentUICulture on the first read. A later change to the
        /// thread's UI culture is not picked up.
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
        /// Strings used as Action names
        /// </summary>
        public static class Action
        {
            /// <summary>
            /// MethodInfo.GetCurrentMethod returns the executing get accessor, so each property
            /// identifies itself to StringsManager without a hand-written key.
            /// </summary>
            public static string EditPages
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Pages"); }
            }
            public static string HeaderText
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "HeaderText"); }
            }
            public static string ContentWidth
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ContentWidth"); }
            }
            public static string ContentHeight
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ContentHeight"); }
            }
            public static string Icon
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Icon"); }
            }
        }

        public static class Misc
        {
            /// <summary>
            /// Default page name.
            /// </summary>
            public static string PageName
            {
                // The fallback text contains a {0} placeholder, so callers must format it with a
                // page value before display.
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page {0}"); }
            }
        }
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true),
    SmartAssembly.Attributes.DoNotObfuscateType,
    EditorBrowsable(EditorBrowsableState.Never)]
    public static class Strings
    {
        private static ResourceManager _rm;

        public static ResourceManager ResourceManager
        {
            get { return _rm; }
            set { _rm = value; }
        }

        private static CultureInfo _ci;
        /// <summary>
        /// Same lazy capture as DesignStrings.UICulture, but kept in a separate field, so the two
        /// classes may hold different cultures.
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
    }
}

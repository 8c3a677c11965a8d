/*
 * Localization plumbing for the Finance chart. The C1Description and C1Category attributes pass
 * their text to the shared C1.Win.Localization base attributes, always naming DesignStrings as the
 * string source. DesignStrings and Strings each hold a settable static ResourceManager, which is
 * null until assigned, and report the thread's current UI culture. AboutChartVerb asks
 * StringsManager for its text, supplying a default.
 */
using System;
using C1.Win.Chart.Finance;

namespace C1.Win.Chart.Finance.Localization
{
    /// <summary>
    /// AllowMultiple is not set, so each target can carry at most one of these attributes, and any
    /// kind of member may carry it.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        /// <summary>
        /// Pairs the key with the English fallback text, and the base receives
        /// typeof(DesignStrings) as the string source.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// The single-argument form passes only the category name, with no separate key.
        /// </summary>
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
    /// EditorBrowsableState.Never hides this class from IntelliSense listings; it stays public and
    /// callable.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        static System.Resources.ResourceManager s_ResourceManager;
        public static System.Resources.ResourceManager ResourceManager { get { return s_ResourceManager; } set { s_ResourceManager = value; } }
        /// <summary>
        /// Read on each access, so it follows changes to CultureInfo.CurrentUICulture on the
        /// calling thread.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture { get { return System.Globalization.CultureInfo.CurrentUICulture; } }
        /// <summary>
        /// GetString("About {0}...")
        /// </summary>
        public static string AboutChartVerb
        {
            get
            {
                // Passes the getter's own MethodBase together with the default text "About
                // {0}..."; callers fill {0} themselves.
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About {0}...");
            }
        }

    }
}

namespace C1.Win.Chart.Finance.Localization
{
    /// <summary>
    /// Has the same ResourceManager and UICulture pair as DesignStrings but declares no string
    /// properties.
    /// </summary>
    public static class Strings
    {
        static System.Resources.ResourceManager s_ResourceManager;
        public static System.Resources.ResourceManager ResourceManager { get => s_ResourceManager; set => s_ResourceManager = value; }
        public static System.Globalization.CultureInfo UICulture => System.Globalization.CultureInfo.CurrentUICulture;
    }
}

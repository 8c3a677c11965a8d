/*
 * Runtime texts for the slicer UI: the select-all and unselect-all captions and, in the nested
 * Tooltips class, the header button tooltips. Each getter resolves through
 * StringsManager.GetString with its own method and an English text, in the same way as
 * DesignStrings.
 */
using System.Resources;
using System.Globalization;

namespace C1.Win.FlexPivot.Slicer.Localization
{
    /// <summary>
    /// Provides localized strings for English language.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Strings
    {
        private static ResourceManager _rm;
        private static CultureInfo _ci;

        public static ResourceManager ResourceManager { get { return _rm; } set { _rm = value; } }
        /// <summary>
        /// Captured once from CurrentUICulture on first read and then reused unchanged.
        /// </summary>
        public static CultureInfo UICulture
        {
            get
            {
                if (_ci == null)
                    _ci = CultureInfo.CurrentUICulture;

                return _ci;
            }
        }


        public static string SelectAll { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Select All"); } }
        public static string UnselectAll { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unselect All"); } }
        /// <summary>
        /// Provides localized tooltips for English language.
        /// </summary>
        public static class Tooltips
        {
            /// <summary>
            /// These getters belong to the nested Tooltips class, so the method passed to GetString
            /// differs from the one a same-named member in another class would pass.
            /// </summary>
            public static string Clear { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Clear filter"); } }
            public static string MultiSelect { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Multi-Select"); } }
            public static string Sort { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Change sort direction"); } }
        }
    }
}

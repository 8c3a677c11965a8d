/*
 * Supplies the slicer's design-time texts, such as property categories and descriptions, which the
 * attribute classes refer to by type. Each property calls StringsManager.GetString with its own
 * getter, obtained through MethodBase.GetCurrentMethod, and an English text, and returns what that
 * call gives back. A replaceable ResourceManager and a lazily captured UI culture are held in
 * static state.
 */
using System.ComponentModel;
using System.Resources;
using System.Globalization;

namespace C1.Win.FlexPivot.Slicer.Localization
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        /// <summary>
        /// Static and shared by every caller; the resource manager stays null until something
        /// assigns it through the setter.
        /// </summary>
        private static ResourceManager _rm;
        private static CultureInfo _ci;

        public static ResourceManager ResourceManager { get { return _rm; } set { _rm = value; } }
        /// <summary>
        /// Captures CurrentUICulture on first read and returns that same culture afterwards, so
        /// later changes to the thread's UI culture are not seen here.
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

        /// <summary>
        /// GetCurrentMethod reports this property's getter, so renaming a property changes what
        /// GetString receives for it.
        /// </summary>
        public static string ShowHeader { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show header"); } }
        public static string MultiSelect { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Multiple selection"); } }
        public static string ShowCheckBoxes { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Checkboxes"); } }
        public static string FieldName { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Field name"); } }
        public static string SortOrder { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Sort order"); } }
        public static string ShowSort { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Sort"); } }
        /// <summary>
        /// Distinct from MultiSelect above: each getter passes a different method and a different
        /// English text.
        /// </summary>
        public static string ShowMultiSelect { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "MultiSelect"); } }
        public static string ShowClear { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Clear"); } }
        public static string Data { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Data"); } }
        public static string Behavior { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Behavior"); } }
        public static string Appearance { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Appearance"); } }
        public static string HeaderButtons { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Header buttons"); } }
    }
}

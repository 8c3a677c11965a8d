/*
 * Supplies design-time strings for the rules manager. Each string property asks StringsManager for
 * its text. It passes its own getter, obtained through MethodBase.GetCurrentMethod, together with
 * an English default; for example, StrAboutVerbCaption falls back to "About {0}". ResourceManager
 * is a settable static field with no default in this class. UICulture is fixed the first time it
 * is read.
 */
using System.Globalization;
using System.Resources;
using System.Reflection;
using SmartAssembly.Attributes;
using System.ComponentModel;

namespace C1.Win.RulesManager.Localization
{
    /// <summary>
    /// Design time only strings.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        /// <summary>
        /// The values are going to be translate
        /// </summary>
        static ResourceManager s_rm;
        /// <summary>
        /// the culture info for resources
        /// </summary>
        static CultureInfo s_ci;
        /// <summary>
        /// The <see cref="T:System.Resources.ResourceManager"/> instance.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                // Returns whatever was last assigned and stays null until a caller sets it.
                return s_rm;
            }
            set
            {
                s_rm = value;
            }
        }
        /// <summary>
        /// The <see cref="T:System.Globalization.CultureInfo"/> instance.
        /// </summary>
        public static CultureInfo UICulture
        {
            get
            {
	            // The culture is cached on the first read. Later changes to
	            // CultureInfo.CurrentUICulture do not reach it, and there is no setter to reset
	            // it.
	            if(s_ci == null)
		            s_ci = CultureInfo.CurrentUICulture;
                return s_ci;
            }
        }

        public static string StrAboutVerbCaption
        {
            get
            {
                // GetCurrentMethod yields this getter's MethodBase, which tells StringsManager
                // which property is asking. The literal is the fallback text, and "{0}" is left
                // for the caller to format.
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About {0}");
            }
        }
        public static string Behavior
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Behavior");
            }
        }
        public static string Appearance
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Appearance");
            }
        }
        public static string Information
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Information");
            }
        }
        public static string EditRules
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit rules");
            }
        }
        public static string RemoveRules
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Remove rules");
            }
        }
    }
}

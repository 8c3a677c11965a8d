/*
 * Holds localized design-time strings for the sparkline. It keeps a settable resource manager, a
 * UI culture taken from the current thread on first read and then kept, and the about-verb
 * caption.
 */
using System.Globalization;
using System.ComponentModel;

namespace C1.Win.Sparkline.Localization
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        private static System.Resources.ResourceManager _rm;
        private static CultureInfo _ci;

        public static System.Resources.ResourceManager ResourceManager
        {
            get { return _rm; }
            set { _rm = value; }
        }

        public static CultureInfo UICulture
        {
            get
            {
                if (_ci == null)
                    _ci = CultureInfo.CurrentUICulture;
                return _ci;
            }
        }

        public static string StrAboutVerbCaption
        {
            // Passes its own getter to the string manager as the lookup key, with "About {0}" as
            // the default text.
            get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About {0}"); }
        }
    }
}

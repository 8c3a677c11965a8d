/*
 * Exposes a settable resource manager for the sparkline's runtime strings, plus the UI culture.
 * Unlike DesignStrings, the culture is read from the current thread on every access instead of
 * being cached.
 */
using System.Globalization;
using System.Windows.Forms;


namespace C1.Win.Sparkline.Localization
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Strings
    {
        private static System.Resources.ResourceManager s_ResourceManager;
        public static System.Resources.ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
            set { s_ResourceManager = value; }
        }

        public static CultureInfo UICulture
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }
    }
}

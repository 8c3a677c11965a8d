using System.Globalization;
using System.Reflection;
using System.Resources;
using C1.Win.Localization;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// The preview's user-interface strings (no part holds this class; only the groups the built files call are
    /// written). Each string is looked up under its path ("ShowMessage.ErrorCaption") in ResourceManager when an
    /// application sets one; the English text is the default.
    /// </summary>
    internal static partial class Strings
    {
        /// <summary>The application's resources for these strings, or null for the English defaults.</summary>
        public static ResourceManager ResourceManager { get; set; }

        /// <summary>The culture the strings are looked up in (the current UI culture when null).</summary>
        public static CultureInfo UICulture { get; set; }

        /// <summary>Captions and texts of the preview's message boxes.</summary>
        public static class ShowMessage
        {
            public static string CannotOpenFile
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The file cannot be opened."); }
            }

            public static string ErrorCaption
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error"); }
            }

            public static string WarningCaption
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Warning"); }
            }

            public static string MessageCaption
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Message"); }
            }

            public static string CriticalCaption
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Critical Error"); }
            }

            /// <summary>{0}: the exception's message.</summary>
            public static string ExceptionFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "An error occurred:\n{0}"); }
            }

            /// <summary>{0}: the exception's message; {1}: its inner exception's message.</summary>
            public static string ExceptionInnerExceptionFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "An error occurred:\n{0}\n{1}"); }
            }
        }
    }
}

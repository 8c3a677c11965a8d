// The design assembly's strings, in no part, written from their callers (036's C1MultiDocumentDesigner,
// PageLayoutEditorControl and the page settings form): looked up through C1.Util.Localization's StringsManager in the
// class's ResourceManager when an application sets one; the English text is the default.
using System.Globalization;
using System.Reflection;
using System.Resources;
using C1.Win.Localization;

namespace C1.FenleVel.Localization
{
    /// <summary>Texts of the print document's design-time classes.</summary>
    internal static class Strings
    {
        /// <summary>The application's resources for these strings, or null for the English defaults.</summary>
        public static ResourceManager ResourceManager { get; set; }

        /// <summary>The culture the strings are looked up in (the current UI culture when null).</summary>
        public static CultureInfo UICulture { get; set; }

        public static class About
        {
            public static string AboutFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}"); }
            }
        }

        public static class DocumentViewers
        {
            public static string Header
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Document viewers"); }
            }

            public static string ShowInViewers
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show in all document viewers"); }
            }

            public static string ShownInFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Shown in {0}"); }
            }
        }

        public static class PageSettingsEditor
        {
            public static string InvalidSize
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enter an absolute length, such as 8.5in or 20mm."); }
            }
        }
    }

    /// <summary>
    /// The texts of the design-time forms and controls, looked up as "Forms.{type name}.{control name}.Text"
    /// (StringsManager.LocalizeControl); a control without an entry keeps its text.
    /// </summary>
    internal static class DesignStrings
    {
        /// <summary>The application's resources for the forms' texts, or null for the texts the forms have.</summary>
        public static ResourceManager ResourceManager { get; set; }

        /// <summary>The culture the texts are looked up in (the current UI culture when null).</summary>
        public static CultureInfo UICulture { get; set; }
    }
}

// The strings class the export options dialogs localize their controls with (StringsManager.LocalizeControl reads
// "Forms.{form}.{control}" from it), in no part: like the other strings classes it has a ResourceManager that an
// application sets (none by default: the dialogs keep their own texts) and the culture to look strings up for.
using System.Globalization;
using System.Resources;

namespace C1.Win.Document.Export
{
    internal static class FormStrings
    {
        /// <summary>The resources the dialogs' texts are looked up in; null (none) until an application sets it.</summary>
        public static ResourceManager ResourceManager { get; set; }

        /// <summary>The culture to look the texts up for; null means the current UI culture.</summary>
        public static CultureInfo UICulture { get; set; }
    }
}

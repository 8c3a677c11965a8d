// Written for the build: the strings class the C1Description attributes of C1.Pdf name (no part holds it).
// Texts are looked up through C1.Win.Localization.StringsManager; the attribute's text is the default
// when no ResourceManager is set.
using System.Globalization;
using System.Resources;

namespace C1.Pdf
{
    /// <summary>Strings of the C1.Pdf object model.</summary>
    internal static class Strings
    {
        public static ResourceManager ResourceManager { get; set; }

        public static CultureInfo UICulture { get; set; }
    }
}

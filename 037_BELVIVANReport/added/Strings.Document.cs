// The report's message for an item added to a second owner (DataSourceCollection.cs names it on the report's own
// Strings): the document engine's message, as the WinForms report (090) reads it from Document.Strings.
namespace BELVIVAN.Report
{
    static partial class Strings
    {
        public static string ItemAlreadyHasOwner => BELVIVAN.Document.Strings.ItemAlreadyHasOwner;
    }
}

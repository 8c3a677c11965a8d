// The banded view's design-time texts (C1.Win.FlexGrid.BandedView.Design.Server.Localization), which no part
// holds: the names its design server asks for, in their plain English form.
namespace C1.Win.FlexGrid.BandedView.Design.Server.Localization
{
    internal static class DesignStrings
    {
        public static string EditBands => "Edit Bands...";
        public static string AddBand => "Add Band";
        public static string AddChildBand => "Add child Band";
        public static string AddParentBand => "Add parent Band";
        public static string RemoveBand => "Remove Band";
        public static string BandSettings => "Band Settings";
        public static string Fiels => "Fields";
        public static string OK => "OK";
        public static string Cancel => "Cancel";
    }
}

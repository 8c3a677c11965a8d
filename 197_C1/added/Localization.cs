// Category names the map's properties use with C1CategoryAttribute; no part holds them.
namespace C1.Win.Map.Localization
{
    static class C1Category
    {
        public const string Appearance = "Appearance";
        public const string Behavior = "Behavior";
        public const string Layout = "Layout";
    }
}

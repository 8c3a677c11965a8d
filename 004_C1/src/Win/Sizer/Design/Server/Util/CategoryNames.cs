/*
 * Holds three shared category name strings, each equal to its own field name.
 */
namespace C1.Win.Sizer.Design.Server.Util
{
    internal static class CategoryNames
    {
        internal static string Verbs = "Verbs";

        internal static string Behavior = "Behavior";

        internal static string Appearance = "Appearance";
    }
}

/*
 * Category names that the calendar's smart-tag property items are grouped under.
 */
namespace C1.Win.Calendar.Design.Server.Util
{
    internal static class CategoryNames
    {
        internal static string Behavior = "Behavior";
        internal static string Appearance = "Appearance";
    }
}

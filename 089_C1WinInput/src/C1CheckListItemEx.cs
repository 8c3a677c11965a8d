/*
 * Adds case-insensitive search and equality on a check-list item's display text; both sides are
 * lowered with ToLower before comparing.
 */
using C1.Win.TreeView;

namespace C1.Win.Input
{
    internal static class C1CheckListItemEx
    {
        internal static int IndexOfIgnoreCase(this C1CheckListItem item, string substring)
        {
            return item.DisplayText.ToLower().IndexOf(substring?.ToLower());
        }

        internal static bool EqualsIgnoreCase(this C1CheckListItem item, string text)
        {
            // A null text gives false, because string.Equals(null) is false.
            return item.DisplayText.ToLower().Equals(text?.ToLower());
        }
    }
}

/*
 * Flag tests on GridDetailVisibilityMode: a mode is multiple only when every ExpandMultiple bit is
 * set, single otherwise, and selection-driven when every Selection bit is set.
 */
#nullable enable
namespace C1.WinUI.Grid
{
    internal static class GridDetailVisibilityModeEx
    {
        public static bool IsSingle(this GridDetailVisibilityMode mode)
        {
            return !IsMultiple(mode);
        }

        public static bool IsMultiple(this GridDetailVisibilityMode mode)
        {
            return (mode & GridDetailVisibilityMode.ExpandMultiple) == GridDetailVisibilityMode.ExpandMultiple;
        }

        public static bool UseSelection(this GridDetailVisibilityMode mode)
        {
            return (mode & GridDetailVisibilityMode.Selection) == GridDetailVisibilityMode.Selection;
        }
    }
}

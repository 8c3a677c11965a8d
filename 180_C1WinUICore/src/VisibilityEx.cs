/*
 * Converts between bool and Visibility, mapping true to Visible and false to Collapsed, and only
 * Visible back to true.
 */
using Microsoft.UI.Xaml;

namespace C1.WinUI.Core
{
    internal static class VisibilityEx
    {
        public static Visibility ToVisibility(this bool b)
        {
            return b ? Visibility.Visible : Visibility.Collapsed;
        }

        public static bool ToBool(this Visibility v)
        {
            return v == Visibility.Visible;
        }
    }
}

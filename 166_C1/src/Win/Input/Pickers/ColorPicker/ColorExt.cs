/*
 * Color helpers: transparent means zero alpha on a color that is not Color.Empty, which also has
 * zero alpha but is tested separately.
 */
using System.Drawing;

namespace C1.Win.Input.Pickers.ColorPicker
{
    internal static class ColorExt
    {
        public static bool IsTransparent(this Color color)
        {
            return color.A == 0 && !color.IsEmpty;
        }

        public static bool IsTransparentOrEmpty(this Color color)
        {
            return color.IsEmpty || IsTransparent(color);
        }
    }
}

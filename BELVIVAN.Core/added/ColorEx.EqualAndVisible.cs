// Members of the WPF edition's ColorEx that 075's document model calls (Border, Line, Style, C1Page, RenderShape,
// the serializer) and no other part holds.
using System.Windows.Media;

namespace BELVIVAN.Core
{
    internal static partial class ColorEx
    {
        public static readonly Color Red = Colors.Red;

        /// <summary>
        /// Compares the four ARGB channels only (WPF's == also compares the scRGB values and colour context).
        /// </summary>
        public static bool AreColorsEqual(this Color color1, Color color2)
        {
            return color1.A == color2.A && color1.R == color2.R && color1.G == color2.G && color1.B == color2.B;
        }

        /// <summary>
        /// A colour draws something when its alpha is not zero.
        /// </summary>
        public static bool IsVisible(this Color color)
        {
            return color.A != 0;
        }

        public static bool IsTransparent(this Color color)
        {
            return color.A == 0;
        }
    }
}

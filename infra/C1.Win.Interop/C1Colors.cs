// The maker's colour helper (namespace C1.Win.Interop), in no part: the members the PDF reader (116) and the
// map (197) call, built once here for both (InternalsVisibleTo.cs).
using System.Drawing;

namespace C1.Win.Interop
{
    internal static class C1Colors
    {
        public static readonly Color Black = Color.Black;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>A color draws nothing when it is fully transparent (Color.Empty included).</summary>
        public static bool IsTransparent(Color color) { return color.A == 0; }
    }
}

// The colour helper 127's RPL reader calls (ColorRec; BELVIVAN.Core's ColorEx in the WPF edition), over GDI+'s colour
// for this edition's compiled copy of the reader.
using System.Drawing;

namespace C1.Win.Ssrs.RplReader.Recs
{
    internal static class ColorEx
    {
        public static readonly Color Transparent = Color.Transparent;

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return Color.FromArgb(r, g, b);
        }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Looks the name up among GDI+'s known colours, ignoring case; leaves color as it is when no colour has that name.
        /// </summary>
        public static bool TryGetColorByName(string name, ref Color color)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            KnownColor known;
            if (!System.Enum.TryParse(name.Trim(), true, out known))
                return false;
            color = Color.FromKnownColor(known);
            return true;
        }
    }
}

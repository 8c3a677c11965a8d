// The colour helper's members the report engine (090) calls: colours from RGB and OLE values (the report script's
// RGB() and numeric colours), the OLE value of a colour, and colours by name as report definitions write them.
using System;
using System.Drawing;

namespace C1.Win.Interop
{
    internal static partial class C1Colors
    {
        public static readonly Color Blue = Color.Blue;

        /// <summary>The opaque colour of the given components.</summary>
        public static Color FromRgb(byte r, byte g, byte b)
        {
            return Color.FromArgb(255, r, g, b);
        }

        /// <summary>The opaque colour of a packed 0xRRGGBB value (a higher byte is ignored).</summary>
        public static Color FromRgb(int rgb)
        {
            return Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
        }

        /// <summary>The OLE (COLORREF) value of the given components: red in the low byte, then green and blue.</summary>
        public static int ToOle(byte r, byte g, byte b)
        {
            return r | (g << 8) | (b << 16);
        }

        /// <summary>The opaque colour of an OLE (COLORREF, 0x00BBGGRR) value.</summary>
        public static Color FromOle(int ole)
        {
            return Color.FromArgb(255, ole & 0xFF, (ole >> 8) & 0xFF, (ole >> 16) & 0xFF);
        }

        /// <summary>The colour of an OLE value whose top byte holds the alpha (0xAABBGGRR).</summary>
        public static Color FromOleAlpha(int ole)
        {
            return Color.FromArgb((ole >> 24) & 0xFF, ole & 0xFF, (ole >> 8) & 0xFF, (ole >> 16) & 0xFF);
        }

        /// <summary>
        /// The known colour of a name, in any case, also written with the "Colors." prefix (as in "Colors.Red").
        /// </summary>
        public static bool TryGetColorByName(string name, out Color color)
        {
            color = Color.Empty;
            if (string.IsNullOrEmpty(name))
                return false;
            name = name.Trim();
            const string prefix = "Colors.";
            if (name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                name = name.Substring(prefix.Length);
            foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
            {
                if (string.Equals(known.ToString(), name, StringComparison.OrdinalIgnoreCase))
                {
                    Color c = Color.FromKnownColor(known);
                    if (c.IsSystemColor)
                        continue;
                    color = c;
                    return true;
                }
            }
            return false;
        }
    }
}

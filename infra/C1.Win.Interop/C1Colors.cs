// The maker's colour helper (namespace C1.Win.Interop), in no part: the members the PDF reader (116), the map (197)
// and the document engine (095, with its HTML export) call, built once here for them (InternalsVisibleTo.cs).
using System.Drawing;

namespace C1.Win.Interop
{
    /// <summary>Colour comparisons of the maker's shared drawing code.</summary>
    internal static partial class C1Colors
    {
        /// <summary>Whether two colours have the same ARGB value (a named and an unnamed colour of one value are equal).</summary>
        public static bool AreColorsEqual(this Color c1, Color c2)
        {
            return c1.ToArgb() == c2.ToArgb();
        }

        /// <summary>The colour as HTML/CSS writes it, #RRGGBB (its alpha is left out), or "transparent" when nothing of
        /// it shows (the HTML export's fills and strokes add no opacity for the transparent colour).</summary>
        public static string ColorToHTML(Color color)
        {
            if (color.A == 0)
                return "transparent";
            return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>The colour of a packed ARGB value (the chart engine's colours).</summary>
        public static Color FromArgb(int argb)
        {
            return Color.FromArgb(argb);
        }

        /// <summary>The packed ARGB value of a colour.</summary>
        public static int ToArgb(Color color)
        {
            return color.ToArgb();
        }

        /// <summary>The packed ARGB value of the given components.</summary>
        public static int ToArgb(int a, int r, int g, int b)
        {
            return Color.FromArgb(a, r, g, b).ToArgb();
        }

        public static readonly Color Transparent = Color.Transparent;
        public static readonly Color Black = Color.Black;
        public static readonly Color White = Color.White;
        public static readonly Color Red = Color.Red;

        /// <summary>Whether the colour hides what lies under it: its alpha is full (095's PDF page highlights).</summary>
        public static bool IsOpaque(Color color) { return color.A == 255; }

        /// <summary>Whether anything of the colour shows: its alpha is not zero.</summary>
        public static bool IsVisible(Color color)
        {
            return color.A != 0;
        }

        /// <summary>Whether nothing of the colour shows: its alpha is zero (Color.Empty included).</summary>
        public static bool IsTransparent(Color color)
        {
            return color.A == 0;
        }

        /// <summary>The colour as text: its name when it is a known colour, else "#AARRGGBB".</summary>
        public static string ColorToString(Color color)
        {
            if (color.IsKnownColor)
                return color.Name;
            return "#" + color.ToArgb().ToString("X8", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Reads what <see cref="ColorToString"/> writes ("#AARRGGBB", "#RRGGBB" or a colour name).</summary>
        public static bool TryColorFromString(string s, ref Color color)
        {
            if (string.IsNullOrEmpty(s))
                return false;
            s = s.Trim();
            if (s[0] == '#')
            {
                uint argb;
                string hex = s.Substring(1);
                if ((hex.Length != 6 && hex.Length != 8) ||
                    !uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out argb))
                    return false;
                if (hex.Length == 6)
                    argb |= 0xFF000000;
                color = Color.FromArgb(unchecked((int)argb));
                return true;
            }
            Color named = Color.FromName(s);
            if (!named.IsKnownColor)
                return false;
            color = named;
            return true;
        }
    }
}

// The WPF edition's colour helper (in no part): the text form of a colour that the XML serializer (C1XmlWriter,
// C1XmlNodeReader, read from 095) writes and reads, the same form as the WinForms edition's helper
// (infra/C1.Win.Interop/C1Colors.cs) writes for GDI+'s colour: a named colour's name, else "#AARRGGBB".
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Media;
using BELVIVAN.Core;

namespace BELVIVAN.Document
{
    internal static partial class C1Colors
    {
        /// <summary>
        /// The name of the first of WPF's named colours (<see cref="Colors"/>) with the same ARGB value, else "#AARRGGBB".
        /// </summary>
        public static string ColorToString(Color color)
        {
            foreach (PropertyInfo property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                if (property.PropertyType == typeof(Color) && ColorEx.AreColorsEqual((Color)property.GetValue(null, null), color))
                    return property.Name;
            }
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Reads what <see cref="ColorToString"/> writes ("#AARRGGBB", "#RRGGBB" or a colour name); leaves color as it
        /// is and returns false when the text is none of them.
        /// </summary>
        public static bool TryColorFromString(string s, ref Color color)
        {
            if (string.IsNullOrEmpty(s))
                return false;
            s = s.Trim();
            if (s[0] != '#')
                return ColorEx.TryGetColorByName(s, ref color);
            string hex = s.Substring(1);
            uint argb;
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
                return false;
            if (hex.Length == 6)
                argb |= 0xFF000000;
            color = Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            return true;
        }
        /// <summary>The colour as HTML/CSS writes it, #RRGGBB (its alpha is left out; the HTML back end's strokes and fills).</summary>
        public static string ColorToHTML(Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }

        /// <summary>The transparent colour (the export back end's empty fill and stroke).</summary>
        public static readonly Color Transparent = Colors.Transparent;

        /// <summary>Whether the colour shows nothing.</summary>
        public static bool IsTransparent(Color color)
        {
            return color.A == 0;
        }

        /// <summary>Whether the colour hides what lies under it (the PDF page fragment's highlight test).</summary>
        public static bool IsOpaque(Color color)
        {
            return color.A == 255;
        }

        /// <summary>The colour of the alpha, red, green and blue components (each 0 to 255).</summary>
        public static Color FromArgb(int alpha, int red, int green, int blue)
        {
            return Color.FromArgb((byte)alpha, (byte)red, (byte)green, (byte)blue);
        }
    }
}

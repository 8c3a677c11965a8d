/*
 * Parses hex color text such as "#RRGGBB" or "AARRGGBB" into a WPF Color. For empty, wrongly sized
 * or non-hex input it returns the default Color, with all four channels 0, instead of throwing.
 */
using System;
using System.Globalization;
using System.Windows.Media;

namespace BELVIVAN.ColorPicker
{
    public static class WebColor
    {
        public static Color ToColor(string hexColor)
        {
            return ToColor(hexColor, 255);
        }

        public static Color ToColor(string hexColor, byte alpha)
        {
            string a, r, g, b;
            if (string.IsNullOrEmpty(hexColor))
            {
                return new Color();
            }
            if (hexColor.StartsWith("#"))
            {
                hexColor = hexColor.Substring(1);
            }
            // After one leading # is dropped, only 6 or 8 digits are accepted.
            if (hexColor.Length != 6 && hexColor.Length != 8)
            {
                return new Color();
            }
            // Eight digits carry their own alpha first, so the alpha argument is ignored; for
            // "#80FF0000", alpha is 0x80 = 128 and red is 255.
            if (hexColor.Length == 8)
            {

                a = hexColor.Substring(0, 2);
                hexColor = hexColor.Substring(2);
            }
            else
            {
                // Six digits take alpha from the argument, formatted as two hex digits so the same
                // parse path handles it: 255 becomes FF.
                a = string.Format("{0:X2}", alpha);
            }
            r = hexColor.Substring(0, 2);
            g = hexColor.Substring(2, 2);
            b = hexColor.Substring(4, 2);
            Color c = new Color();
            try
            {
                var va = int.Parse(a, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                var vr = int.Parse(r, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                var vg = int.Parse(g, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                var vb = int.Parse(b, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                // Two hex digits never exceed 255, so the decimal round trip through byte.Parse
                // always fits.
                c = Color.FromArgb(
                      byte.Parse(va.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
                      byte.Parse(vr.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
                      byte.Parse(vg.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
                      byte.Parse(vb.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)
                    );
            }
            catch
            {
                return new Color();
            }
            return c;
        }
    }
}

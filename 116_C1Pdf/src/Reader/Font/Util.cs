using System.Globalization;

namespace C1.Pdf.Reader.Font
{
    internal class Util
    {
        public static string IntToString(uint val)
        {
            // Only the low 8 bits of each byte are used, so each character is in the range 0 to
            // 255.
            return ((char)((val >> 24) & 0xff)).ToString() + ((char)((val >> 16) & 0xff)).ToString() + ((char)((val >> 8) & 0xff)).ToString() + ((char)(val & 0xff)).ToString();
        }

        public static double ParseDouble(string inputstring)
        {
            double val = 0;
            // Unparsable input leaves val at 0, so it returns 0. The invariant culture makes '.'
            // the decimal separator.
            double.TryParse(inputstring, NumberStyles.Any, CultureInfo.InvariantCulture, out val);
            return val;
        }
    }
}

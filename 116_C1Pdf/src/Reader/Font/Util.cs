/*
 * Turns a packed four-byte value into a four-character string, with the highest byte first.
 */
using System.Globalization;

namespace C1.Pdf.Reader
{
    internal static partial class Util
    {
        public static string IntToString(uint val)
        {
            return ((char)((val >> 24) & 0xff)).ToString() + ((char)((val >> 16) & 0xff)).ToString() + ((char)((val >> 8) & 0xff)).ToString() + ((char)(val & 0xff)).ToString();
        }
    }
}

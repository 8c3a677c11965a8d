/*
 * Extension helpers that convert between CSS pixel strings and doubles, and express an equal share
 * of a thickness as a percentage string.
 */
using System;
using System.Globalization;

namespace C1.Blazor.Calendar
{
    internal static class C1CalendarLayoutEx
    {
        public static double PixelValueToDouble(this string pixelValue)
        {
            // Expects a trailing "px" suffix; "12.5px" gives 12.5. Parsing uses the invariant
            // culture.
            return double.Parse(pixelValue.Substring(0, pixelValue.Length - 2), CultureInfo.InvariantCulture);
        }

        public static string DoubleValueToPixel(this double doubleValue)
        {
            // Formats with the current culture and rounds to three decimals: 12.3456 gives
            // "12.346px".
            return $"{doubleValue:###.###}px";
        }

        public static string ToRatioString(this double baseThickness, int numberOfParts)
        {
            // Dividing 100 into 3 parts gives "33.333%"; commas become dots for cultures that use
            // a decimal comma.
            return (baseThickness / numberOfParts).ToString("##.###").Replace(",", ".") + "%";
        }
    }
}

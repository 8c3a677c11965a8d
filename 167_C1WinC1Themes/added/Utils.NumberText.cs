// The theme designer's number text (080's DoublePropEditor and FontSizePropEditor), written from its callers.
using System;
using System.Globalization;

namespace C1.Win.C1Themes.Utils
{
    internal static partial class Utils
    {
        /// <summary>
        /// Gives value rounded to decimalPlaces; with trimTrailingZeros the zeros after the last
        /// significant digit (and a bare decimal separator) are left off, so 9.00 reads "9";
        /// invariantCulture picks the invariant number format instead of the current one.
        /// </summary>
        public static string DoubleToString(double value, int decimalPlaces, bool trimTrailingZeros, bool invariantCulture)
        {
            if (decimalPlaces < 0)
                decimalPlaces = 0;
            var culture = invariantCulture ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
            string format = trimTrailingZeros
                ? (decimalPlaces == 0 ? "0" : "0." + new string('#', decimalPlaces))
                : "F" + decimalPlaces.ToString(CultureInfo.InvariantCulture);
            return Math.Round(value, decimalPlaces, MidpointRounding.AwayFromZero).ToString(format, culture);
        }
    }
}

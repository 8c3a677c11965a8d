/*
 * Converts arrays of doubles to and from delimited text using the invariant culture, so the text
 * is the same under any current culture.
 */
using System;
using System.Text;
using System.Globalization;

namespace C1.Win.FlexReport.Chart
{
    internal static class ChartUtils
    {
        public static string DoubleArrayToString(double[] dArray, char delim, string fmt)
        {
            if (dArray == null || dArray.Length == 0)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();
            int len = dArray.Length;

            // The first value goes before the loop so delimiters fall only between values: {1.5,
            // 2} with ',' and "G" gives "1.5,2".
            sb.Append(dArray[0].ToString(fmt, CultureInfo.InvariantCulture));
            for (int i = 1; i < len; i++)
            {
                sb.Append(delim);
                sb.Append(dArray[i].ToString(fmt, CultureInfo.InvariantCulture));
            }

            return sb.ToString();
        }

        public static double[] StringToDoubleArray(string dataString, char delim)
        {
            if (string.IsNullOrEmpty(dataString))
            {
                // Null or empty text gives null, not an empty array.
                return null;
            }

            double[] dArray = null;
            // Empty entries are dropped, so "1,,2" yields two values.
            string[] strArray = dataString.Split(new char[] { delim }, StringSplitOptions.RemoveEmptyEntries);
            int len = strArray.Length;

            dArray = new double[len];
            for (int i = 0; i < len; i++)
            {
                // A token that fails to parse leaves 0: "1.5;x" with ';' gives {1.5, 0}.
                double.TryParse(strArray[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dArray[i]);
            }

            return dArray;
        }
    }
}

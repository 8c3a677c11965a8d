/*
 * Converts between arrays of doubles and delimited strings, using the invariant culture in both
 * directions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace C1.Win.FlexReport.Chart
{
	internal static class ChartUtils
	{
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double")]
		public static string DoubleArrayToString(double[] dArray, char delim, string fmt)
		{
			// Null and empty arrays both give an empty string; {1.5, 2} with ';' and a null format
			// gives "1.5;2".
			if (dArray == null || dArray.Length == 0)
				return String.Empty;

			var b = new StringBuilder();
			var n = dArray.Length;
			b.Append(dArray[0].ToString(fmt, CultureInfo.InvariantCulture));
			for (var i = 1; i < n; i++)
			{
				b.Append(delim);
				b.Append(dArray[i].ToString(fmt, CultureInfo.InvariantCulture));
			}
			return b.ToString();
		}

		public static double[] StringToDoubleArray(string dataString, char delim)
		{
			if (String.IsNullOrEmpty(dataString))
				return null;

			double[] dArray = null;
			// Empty entries are dropped, so "1;;2" gives {1, 2}; a part that fails to parse is
			// left as 0.
			var parts = dataString.Split(new[] { delim }, StringSplitOptions.RemoveEmptyEntries);
			var n = parts.Length;
			dArray = new double[n];
			for (var i = 0; i < n; i++)
				Double.TryParse(parts[i], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out dArray[i]);

			return dArray;
		}
	}
}

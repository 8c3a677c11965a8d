// TimeAxis: time-unit helpers for date axes (values are OLE Automation dates, in days), used by
// ChartAxis and baseChartUtils and held by no file. Written from its calls.
using System;

namespace C1.Win.C1ChartBase
{
	internal static class TimeAxis
	{
		const double Second = 1.0 / 86400, Minute = 1.0 / 1440, Hour = 1.0 / 24;

		// Nice time units in days, smallest first.
		static readonly double[] s_units =
		{
			Second, 2 * Second, 5 * Second, 10 * Second, 15 * Second, 30 * Second,
			Minute, 2 * Minute, 5 * Minute, 10 * Minute, 15 * Minute, 30 * Minute,
			Hour, 2 * Hour, 3 * Hour, 6 * Hour, 12 * Hour,
			1, 2, 7, 14, 30, 61, 91, 182, 365, 730, 1826, 3652
		};

		/// <summary>
		/// The smallest nice time unit not below val; for val 0, the smallest unit the format
		/// string shows (seconds, minutes, hours, days, months or years).
		/// </summary>
		internal static double NiceTimeUnit(double val, AnnotationFormatEnum fmt, string format)
		{
			if (val <= 0)
			{
				string f = format ?? "";
				if (f.IndexOf('s') >= 0) return Second;
				if (f.IndexOf('m') >= 0) return Minute;
				if (f.IndexOf('h') >= 0 || f.IndexOf('H') >= 0) return Hour;
				if (f.IndexOf('d') >= 0) return 1;
				if (f.IndexOf('M') >= 0) return 30;
				if (f.IndexOf('y') >= 0) return 365;
				return 1;
			}
			foreach (double u in s_units)
				if (u >= val)
					return u;
			return Math.Ceiling(val / 3652) * 3652;
		}

		/// <summary>A date format that suits the range from min to max.</summary>
		internal static string GetTimeDefaultFormat(double max, double min)
		{
			double range = Math.Abs(max - min);
			if (range > 730) return "yyyy";
			if (range > 60) return "MMM yyyy";
			if (range > 2) return "d MMM";
			if (range > 2 * Hour) return "HH:mm";
			return "HH:mm:ss";
		}

		/// <summary>t rounded to a whole number of units, up or down.</summary>
		internal static double RoundTime(double t, double unit, bool up)
		{
			if (unit <= 0)
				return t;
			double n = t / unit;
			// Snap values within rounding error of a whole unit before rounding.
			double r = Math.Round(n);
			if (Math.Abs(n - r) < 1e-9)
				n = r;
			return (up ? Math.Ceiling(n) : Math.Floor(n)) * unit;
		}
	}
}

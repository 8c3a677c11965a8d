/*
 * Small numeric helpers: minimum and maximum of two DateTime values by their ticks, a modulo that
 * stays non-negative for positive m, maxima over any number of values, and clamping to a range.
 * The date results are built from ticks alone, so they carry DateTimeKind.Unspecified.
 */
using System;

namespace C1.Blazor.Core
{
	internal static class MathEx
	{
		public static DateTime Min(DateTime date1, DateTime date2)
		{
			return new DateTime(Math.Min(date1.Ticks, date2.Ticks));
		}

		public static DateTime Max(DateTime date1, DateTime date2)
		{
			return new DateTime(Math.Max(date1.Ticks, date2.Ticks));
		}

		public static int AbsMod(int x, int m)
		{
			// C# % keeps the sign of x, so AbsMod(-7, 3) computes r = -1 and returns 2.
			var r = x % m;
			return r >= 0 ? r : r + m;
		}

		internal static double Max(params double[] values)
		{
			if (values.Length < 1)
				throw new ArgumentException("values should have at least one element");
			// Starting from MinValue is sound because at least one element is required; a NaN
			// element makes the result NaN.
			var res = double.MinValue;
			foreach (var v in values)
				res = Math.Max(res, v);
			return res;
		}
		internal static int Max(params int[] values)
		{
			if (values.Length < 1)
				throw new ArgumentException("values should have at least one element");
			var res = int.MinValue;
			foreach (var v in values)
				res = Math.Max(res, v);
			return res;
		}

		internal static int Between(int min, int max, int value, bool maxPriority = true)
		{
			// maxPriority decides which bound wins when min exceeds max. Between(10, 5, 7) returns
			// 5 with maxPriority and 10 without it.
			if (maxPriority) return Math.Min(max, Math.Max(min, value));
			return Math.Max(min, Math.Min(max, value));
		}
		internal static double Between(double min, double max, double value, bool maxPriority = true)
		{
			if (maxPriority) return Math.Min(max, Math.Max(min, value));
			return Math.Max(min, Math.Min(max, value));
		}
		internal static float Between(float min, float max, float value, bool maxPriority = true)
		{
			if (maxPriority) return Math.Min(max, Math.Max(min, value));
			return Math.Max(min, Math.Min(max, value));
		}


		public static double Ceiling(double value)
		{
			return Math.Ceiling(value);
		}
		public static double Floor(double value)
		{
			return Math.Floor(value);
		}
	}
}

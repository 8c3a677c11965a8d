/*
 * Extension methods that compare doubles with a tolerance of 0.01: values within 0.01 of each
 * other count as equal, and a strict less-than or greater-than needs a gap larger than that.
 */
using System;
using System.Windows;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Report.Rendering
{
	static class FC
	{
		internal const double c_TwipsComparePrecision = 0.01;

		public static bool EQ(this double v1, double v2)
		{
			return Math.Abs(v1 - v2) <= c_TwipsComparePrecision;
		}

		public static bool LEQ(this double v1, double v2)
		{
			return v1 < v2 || Math.Abs(v1 - v2) <= c_TwipsComparePrecision;
		}

		public static bool GEQ(this double v1, double v2)
		{
			return v1 > v2 || Math.Abs(v1 - v2) <= c_TwipsComparePrecision;
		}

		/// <summary>
		/// For example, 1.0.L(1.005) is false while 1.0.LEQ(1.005) is true.
		/// </summary>
		public static bool L(this double v1, double v2)
		{
			return v1 < v2 && Math.Abs(v1 - v2) > c_TwipsComparePrecision;
		}

		public static bool G(this double v1, double v2)
		{
			return v1 > v2 && Math.Abs(v1 - v2) > c_TwipsComparePrecision;
		}

	}
}

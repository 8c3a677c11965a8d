/*
 * Tolerant double comparisons: values within 0.01 count as equal. L and G therefore hold only when
 * the gap exceeds that, while LEQ and GEQ accept it.
 */
using System;

namespace C1.Win.FlexReport.Rendering
{
	static class FC
	{
		public static bool EQ(this double v1, double v2)
		{
			return Math.Abs(v1 - v2) <= FC.c_TwipsComparePrecision;
		}

		public static bool LEQ(this double v1, double v2)
		{
			return v1 < v2 || Math.Abs(v1 - v2) <= FC.c_TwipsComparePrecision;
		}

		public static bool GEQ(this double v1, double v2)
		{
			return v1 > v2 || Math.Abs(v1 - v2) <= FC.c_TwipsComparePrecision;
		}

		public static bool L(this double v1, double v2)
		{
			return v1 < v2 && Math.Abs(v1 - v2) > FC.c_TwipsComparePrecision;
		}

		public static bool G(this double v1, double v2)
		{
			return v1 > v2 && Math.Abs(v1 - v2) > FC.c_TwipsComparePrecision;
		}

		/// <summary>
		/// For example, 1.005 EQ 1.0 is true and 1.005 G 1.0 is false.
		/// </summary>
		internal const double c_TwipsComparePrecision = 0.01;
	}
}

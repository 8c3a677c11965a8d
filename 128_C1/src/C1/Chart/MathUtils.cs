/*
 * Static numeric helpers for chart code: distances from a point to a segment or rectangle, angle
 * wrapping, a rotation matrix, small averages and minima, array-based indicator series (true range
 * and its smoothed average, simple, exponential and smoothed moving averages, zigzag pivots),
 * variance, and the crossing point of two lines. The methods keep no state and work only on their
 * arguments. Some build on others: DistanceToSegement takes the root of a squared helper,
 * AvgTrueRng starts from TrueRng, and Ema starts from Sma, so changing a helper's output length or
 * alignment shifts its callers' series.
 */
namespace C1.Chart
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using BELVIVAN.Chart.Resources;

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal static class MathUtils
	{
		#region constants
		public const double Sqrt2 = 1.4142135623730950488016887242097;
		public const double DivSqrt2 = 0.7071067811865475;
		public const double Div3 = 1.0 / 3.0;
		public const double DivSqrt3 = 0.5773502691895849;
		public const double Sqrt3 = 1.732050807569;
		public const double ToDegrees = 180.0 / Math.PI;
		public const double ToRadians = Math.PI / 180.0;
		#endregion constants

		public static double DistanceToSegement(double x, double y, double x1, double y1, double x2, double y2)
		{
			return Math.Sqrt(DistanceToSegement2(x, y, x1, y1, x2, y2));
		}

		static double Distance2(double x1, double y1, double x2, double y2)
		{
			double dx = x1 - x2;
			double dy = y1 - y2;
			return dx * dx + dy * dy;
		}

		/// <summary>
		/// Projects the point onto the segment's line as parameter u (0 at the first end, 1 at the
		/// second) and falls back to the nearer endpoint outside that range. It returns the squared
		/// distance, so only the public wrapper takes a root. Example: point (1,1) and segment
		/// (0,0)-(2,0) give pd2=4, u=0.5, foot (1,0), result 1.
		/// </summary>
		static double DistanceToSegement2(double x, double y, double x1, double y1, double x2, double y2)
		{
			double pd2 = Distance2(x1, y1, x2, y2);
			// A zero-length segment would make the division below divide by zero, so it is
			// measured as a single point.
			if (pd2 == 0) return Distance2(x, y, x1, y1);
			double u = ((x - x1) * (x2 - x1) + (y - y1) * (y2 - y1)) / pd2;
			if (u < 0) return Distance2(x, y, x1, y1);
			if (u > 1) return Distance2(x, y, x2, y2);
			return Distance2(x, y,
				x1 + u * (x2 - x1), y1 + u * (y2 - y1));
		}

		static double Distance(_Point pt1, _Point pt2)
		{
			double dx = pt1.X - pt2.X;
			double dy = pt1.Y - pt2.Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Splits the plane into nine regions around the rectangle, with Top taken as the smaller
		/// y. Corner regions measure to the nearest corner, side bands measure straight across one
		/// axis, and points inside or on the edge get 0.
		/// </summary>
		public static double Distance(_Rect rect, _Point pt)
		{
			if (pt.X < rect.Left)
			{
				if (pt.Y < rect.Top)
				{
					return Distance(pt, new _Point(rect.Left, rect.Top));
				}
				else if (pt.Y > rect.Bottom)
				{
					return Distance(pt, new _Point(rect.Left, rect.Bottom));
				}
				else
				{
					return rect.Left - pt.X;
				}
			}
			else if (pt.X > rect.Right)
			{
				if (pt.Y < rect.Top)
				{
					return Distance(pt, new _Point(rect.Right, rect.Top));
				}
				else if (pt.Y > rect.Bottom)
				{
					return Distance(pt, new _Point(rect.Right, rect.Bottom));
				}
				else
				{
					return pt.X - rect.Right;
				}
			}
			else
			{
				if (pt.Y < rect.Top)
				{
					return rect.Top - pt.Y;
				}
				else if (pt.Y > rect.Bottom)
				{
					return pt.Y - rect.Bottom;
				}
				else
				{
					return 0;
				}
			}
		}

		public static double ClampAngle(double angle)
		{
			// C# % keeps the dividend's sign, so negative input can land below -180 and is folded
			// back, giving a result in [-180,180). Example: 190 gives 10-180=-170, and -190 gives
			// -190+360=170.
			double remainder = ((angle + 180) % 360) - 180;
			if (remainder < -180)
			{
				remainder += 360;
			}
			return remainder;
		}

		/// <summary>
		/// The offsets fold "move the center to the origin, rotate, move back" into one affine
		/// matrix. Example: center (1,0) and 90° give cos 0, sin 1, offx 1, offy -1, and the center
		/// maps to itself.
		/// </summary>
		public static System.Windows.Media.Matrix RotateAt(double centerX, double centerY, double angle)
		{
			angle = angle % 360.0;//normalize

			//in degrees
			angle = angle * MathUtils.ToRadians;  //convert from degree to radian

			double sin = Math.Sin(angle);
			double cos = Math.Cos(angle);

			//translate, so that center of rotation equals (0,0); rotate; translate back
			double offx = centerX * (1 - cos) + centerY * sin;
			double offy = centerY * (1 - cos) - centerX * sin;
			return new System.Windows.Media.Matrix(cos, sin, -sin, cos, offx, offy);
		}

		public static double Average(double x1, double x2)
		{
			return 0.5 * (x1 + x2);
		}

		public static double Average(double x1, double x2, double x3)
		{
			return (x1 + x2 + x3) / 3.0;
		}

		public static double Average(double x1, double x2, double x3, double x4)
		{
			return 0.25 * (x1 + x2 + x3 + x4);
		}

		public static double Min(double x1, double x2, double x3)
		{
			return Math.Min(x1, Math.Min(x2, x3));
		}

		public static double Max(double x1, double x2, double x3)
		{
			return Math.Max(x1, Math.Max(x2, x3));
		}

		public static double Min(double x1, double x2, double x3, double x4)
		{
			return Math.Min(x1, Math.Min(x2, Math.Min(x3, x4)));
		}

		/// <summary>
		/// A null array counts as length 0, so any null argument makes the result 0.
		/// </summary>
		public static int MinLen(double[] x1, double[] x2, double[] x3, double[] x4)
		{
			var len1 = (x1 != null) ? x1.Length : 0;
			var len2 = (x2 != null) ? x2.Length : 0;
			var len3 = (x3 != null) ? x3.Length : 0;
			var len4 = (x4 != null) ? x4.Length : 0;
			return (int)Min(len1, len2, len3, len4);
		}

		/// <summary>
		/// The first output is the plain mean of the first period true ranges. Each later output
		/// blends the previous average with weight (period-1)/period. The result is period-1
		/// shorter than the input, and empty unless there are more than period values and period
		/// exceeds 1. Example: period 3 with ranges 3,6,9,3 gives 6, then (2*6+3)/3=5.
		/// </summary>
		public static double[] AvgTrueRng(double[] highs, double[] lows, double[] closes, int period = 14)
		{
			var trs = TrueRng(highs, lows, closes, period);
			var minLen = (int)Min(highs.Length, lows.Length, closes.Length, trs.Length);
			var avgs = new List<double>();
			if (minLen > period && period > 1)
			{
				for (var i = 0; i < minLen; i++)
				{
					if (i + 1 == period)
					{
						avgs.Add(trs.Take(period).Average());
					}
					else if (i + 1 > period)
					{
						avgs.Add(((period - 1) * avgs[avgs.Count - 1] + trs[i]) / period);
					}
				}
			}

			return avgs.ToArray();
		}

		public static double[] TrueRng(double[] highs, double[] lows, double[] closes, int period = 14)
		{
			var minLen = (int)Min(highs.Length, lows.Length, closes.Length);
			var tr = new List<double>();
			for (var i = 0; i < minLen; i++)
			{
				// The first bar has no previous close, so its range is just high minus low.
				if (i == 0)
				{
					tr.Add(highs[i] - lows[i]);
				}
				else
				{
					tr.Add(Max(highs[i] - lows[i], Math.Abs(highs[i] - closes[i - 1]), Math.Abs(lows[i] - closes[i - 1])));
				}
			}

			return tr.ToArray();
		}

		/// <summary>
		/// The end value is inclusive. Example: Range(1,5,2) gives 1,3,5.
		/// </summary>
		public static double[] Range(int begin, int end, int step = 1)
		{
			var lst = new List<double>();
			for (var i = begin; i <= end; i += step)
			{
				lst.Add(i);
			}

			return lst.ToArray();
		}

		/// <summary>
		/// Seeds with the first simple average, then moves each value toward the next input by the
		/// multiplier 2/(period+1). Example: period 3 gives a multiplier of 0.5, so a previous EMA
		/// of 10 and an input of 14 give 12.
		/// </summary>
		public static double[] Ema(double[] vals, int period)
		{
			var lst = new List<double>();
			if (vals != null)
			{
				//algo source : https://www.iexplain.org/ema-how-to-calculate/
				var weight_mul = 2.0 / (period + 1);
				//group (first period items) it and calculate average for the first period and use it as the initial EMA due to the rules of above website
				var initial_EMA = Sma(vals, period);
				// Skipping period-1 items makes sub_vals[0] the last value of the seed window, so
				// result index i lines up with vals[i+period-1].
				var sub_vals = vals.Skip(period - 1).ToList();

				//then continue calculating using rest of the items.
				for (var i = 0; i < sub_vals.Count; i++)
				{
					if (i == 0)
					{
						lst.Add(initial_EMA[0]);
					}
					else
					{
						lst.Add((sub_vals[i] - lst[i - 1]) * weight_mul + lst[i - 1]);
					}
				}
			}

			return lst.ToArray();
		}

		public static double[] Sma(double[] vals, int period)
		{
			var lst = new List<double>();
			if (period > 0 && vals != null)
			{
				// Each output averages a full window ending at vals[i-1], giving
				// vals.Length-period+1 values and none when there are fewer values than period.
				for (var i = period; i <= vals.Length; i++)
				{
					lst.Add(vals.Skip(i - period).Take(period).Average());
				}
			}

			return lst.ToArray();
		}

		/// <summary>
		/// Each value is (previous*(period-1)+next)/period, seeded with vals[0] rather than an
		/// average.
		/// </summary>
		public static double[] Smma(double[] vals, int period, int shift = 0)
		{
			var lst = new List<double>();
			lst.Add(vals[0]);
			if (period > 0 && vals != null)
			{
				for (int i = 1, len = vals.Length; i < len; i++)
				{
					lst.Add((lst[i - 1] * (period - 1) + vals[i]) / period);
				}
			}

			var res = lst.ToArray();
			// Array.Copy handles overlap within one array as if through a temporary copy, so this
			// shifts the series right by shift places.
			Array.Copy(res, 0, res, shift, res.Length - shift);
			// Indices 0 through shift, inclusive, become NaN, so even with shift 0 the first value
			// is NaN.
			for (int i = 0; i <= shift; i++)
			{
				res[i] = double.NaN;
			}

			return res;
		}

		/// <summary>
		/// Tracks a candidate high index and a candidate low index. A new high at least minSwingPct
		/// percent above the current low records that low as a pivot and starts an up swing, and a
		/// new low records the high in the same way. The result lists pivot indices in order.
		/// Example: low 100 and new high 105 with minSwingPct 5 give exactly 5, so a pivot is
		/// recorded.
		/// </summary>
		internal static List<int> ZigZag(double[] highs, double[] lows, int obsStart, int obsEnd, float minSwingPct)
		{
			bool isDownSwing = false;
			bool isUpSwing = false;
			int lowContextIndex;
			int highContextIndex;
			lowContextIndex = highContextIndex = obsStart;
			List<int> zigZagIndices = new List<int>();//keep track of all indices of the input lists that represents the pivots
			for (int i = obsStart; i < obsEnd; i++)
			{
				if (highs[i] > highs[highContextIndex])
				{
					highContextIndex = i;
					if (!isUpSwing && (highs[highContextIndex] - lows[lowContextIndex]) / lows[lowContextIndex] * 100 >= minSwingPct)//If the value exceeds our MinSwing, we add that value to data
					{
						zigZagIndices.Add(lowContextIndex);
						isDownSwing = false;
						isUpSwing = true;
					}

					// While swinging up, the low anchor follows the peak bar, so a later drop is
					// measured from that bar's low.
					if (isUpSwing)
						lowContextIndex = highContextIndex;
				}
				else if (lows[i] < lows[lowContextIndex])
				{
					lowContextIndex = i;
					if (!isDownSwing && (highs[highContextIndex] - lows[lowContextIndex]) / lows[lowContextIndex] * 100 >= minSwingPct)//If the value exceeds our MinSwing, we add that value to data
					{
						zigZagIndices.Add(highContextIndex);
						isDownSwing = true;
						isUpSwing = false;
					}
					if (isDownSwing)
						highContextIndex = lowContextIndex;

				}
			}

			return zigZagIndices;
		}

		public static double Variance(double[] values)
		{
			// Divides by the count (population variance); Enumerable.Average throws on an empty
			// array.
			var mean = values.Average();
			return values.Select(value => Math.Pow(value - mean, 2)).Average();
		}

		public static double StdDeviation(double[] values)
		{
			return Math.Sqrt(Variance(values));
		}

		/// <summary>
		/// Treats the inputs as infinite lines, so the point may lie outside either segment. It
		/// throws when both lines are the same vertical or horizontal line, and returns a default
		/// point for other pairs that are both vertical or both horizontal.
		/// </summary>
		public static _Point FindIntersection(
			double x1, double y1, double x2, double y2,
			double x3, double y3, double x4, double y4)
		{
//http://www.realtimerendering.com/intersections.html

if (x1 == x2 && x3 == x4 && x1 == x3)
	// test if segments have the only intersection point
	// test if segments are parallel to the axis
	throw new Exception(BELVIVAN_FlexChart.MathUtilsExceptions.AmbiguousVerticalIntersection);
if (y1 == y2 && y3 == y4 && y1 == y3)
	throw new Exception(BELVIVAN_FlexChart.MathUtilsExceptions.AmbiguousHorizontalIntersection);
			//
			//  (y2-y1)(x-x1)
			// y = -------------   + y1
			//     (x2-x1);
			//
			// b1 = -(x1(y2-y1)/(x2-x1)) + y1
			// y = a1*x + b1
			// 
			// b2 = -(x3(y4-y3)/(x4-x3)) + y3
			// y = a2*x + b2
			//
			// a1*x + b1 = a2*x + b2
			// x(a2 - a1) = (b1 - b2)
			// x = (b1 - b2)/(a2 - a1)

			double X, Y;
			if (x1 == x2 && x3 == x4)//test if segments are parallel
				return new _Point();
			if (y1 == y2 && y3 == y4)
				return new _Point();
			// A vertical first line fixes x, so y comes from the second line's equation. Example:
			// x1=x2=2 against (0,0)-(4,4) gives a2=1, b2=0 and the point (2,2).
			if (x1 == x2)
			{
				double a2 = (y4 - y3)/(x4 - x3);//slope
				double b2 = -a2*x3 + y3;
				X = x1;
				Y = b2 + a2*x1;
			}
			else if (x3 == x4)
			{
				double a1 = (y2 - y1)/(x2 - x1);
				double b1 = -a1*x1 + y1;
				X = x3;
				Y = b1 + a1*x3;
			}
			else
			{
				double a1 = (y2 - y1)/(x2 - x1);
				double b1 = -a1*x1 + y1;
				double a2 = (y4 - y3)/(x4 - x3);
				double b2 = -a2*x3 + y3;
				// Equates a1*x+b1 with a2*x+b2. Example: y=x and y=-x+4 give X=(0-4)/(-1-1)=2 and
				// Y=2.
				X = (b1 - b2)/(a2 - a1);
				Y = b2 + a2*X;
			}

			return new _Point
			{
				X = X,
				Y = Y
			};
		}


	}
}

using System.Collections.Generic;
using System;
using System.Linq;

namespace C1.Chart
{
	/// <summary>
	/// Cubic curve through the points with one polynomial per segment. The parameter's integer part
	/// picks the segment and its fraction runs from 0 to 1 inside it.
	/// </summary>
	internal class Spline
	{
		/// <summary>
		/// Catmull-Rom basis matrix. Each segment runs from ps1 to ps2, and ps0 and ps3 shape the
		/// tangents.
		/// </summary>
		private static double[,] m = new double[,]
		{
			{-0.5, 1.5, -1.5, 0.5},//first row of the M-matrix
			{1, -2.5, 2, -0.5},
			{-0.5, 0, 0.5, 0 },
			{ 0, 1, 0, 0 }
		};
		private static int max_iterations = 100;

		private const double k = 0.002;
		private _Point[] _a, _b, _c, _d;//4 points coefficients a,b,c,d
		private readonly int _len;
		private int? incX = null;
		private int? incY = null;

		private readonly double[] _x;
		private readonly double[] _y;

		public Spline(double[] x, double[] y)
		{
			_x = x;
			_y = y;
			_len = x.Length;
			// n points give n-1 segments, so at least two points are needed.
			_a = new _Point[_len - 1];
			_b = new _Point[_len - 1];
			_c = new _Point[_len - 1];
			_d = new _Point[_len - 1];

			for (var i = 0; i < _len - 1; i++)
			{					
				//The way this algorithm works is that it computes spline formula from 4 consecutive points (ps0,ps1,ps2,ps3)
				var ps0 = i == 0 ? new _Point(x[i], y[i]) : new _Point(x[i - 1], y[i - 1]);
				var ps1 = new _Point(x[i], y[i]);
				var ps2 = new _Point(x[i + 1], y[i + 1]);
				var ps3 = i == _len - 2 ? new _Point(x[i + 1], y[i + 1]) : new _Point(x[i + 2], y[i + 2]);

				//formula of the cubic interpolation for each point on x-axis
				_a[i].X = ps0.X * m[0, 0] + ps1.X * m[0, 1] + ps2.X * m[0, 2] + ps3.X * m[0, 3];
				_b[i].X = ps0.X * m[1, 0] + ps1.X * m[1, 1] + ps2.X * m[1, 2] + ps3.X * m[1, 3];
				_c[i].X = ps0.X * m[2, 0] + ps1.X * m[2, 1] + ps2.X * m[2, 2] + ps3.X * m[2, 3];
				_d[i].X = ps0.X * m[3, 0] + ps1.X * m[3, 1] + ps2.X * m[3, 2] + ps3.X * m[3, 3];

				//formula of the cubic interpolation for each point on y-axis
				_a[i].Y = ps0.Y * m[0, 0] + ps1.Y * m[0, 1] + ps2.Y * m[0, 2] + ps3.Y * m[0, 3];
				_b[i].Y = ps0.Y * m[1, 0] + ps1.Y * m[1, 1] + ps2.Y * m[1, 2] + ps3.Y * m[1, 3];
				_c[i].Y = ps0.Y * m[2, 0] + ps1.Y * m[2, 1] + ps2.Y * m[2, 2] + ps3.Y * m[2, 3];
				_d[i].Y = ps0.Y * m[3, 0] + ps1.Y * m[3, 1] + ps2.Y * m[3, 2] + ps3.Y * m[3, 3];

				//finding direction of each axis;
				/// -1:the values decreases, 0:the values stay the same, 1:the values increases
				if (i + 1 < _len)
				{
					// Direction starts as null, takes the sign of the first nonzero step, and
					// drops to 0 on any disagreement or flat step. Once it is 0 it stays 0.
					if (incX != 0)
					{
						var sgn = Math.Sign(x[i + 1] - x[i]);
						if (incX == null && sgn != 0)
							incX = sgn;
						else if (incX != sgn)
							incX = 0;
					}

					if (incY != 0)
					{
						var sgn = Math.Sign(y[i + 1] - y[i]);
						if (incY == null && sgn != 0)
							incY = sgn;
						else if (incY != sgn)
							incY = 0;
					}
				}
			}
		}

		public _Point Calculate(double val)
		{
			// The segment index is clamped so values outside [0, len-1] evaluate the first or last
			// segment's polynomial.
			var index = (int)val;

			if (index < 0)
				index = 0;
			if (index > (_len - 2))
				index = _len - 2;

			_Point point = new _Point();
			double u = val - index;

			point.X = ((_a[index].X * u + _b[index].X) * u + _c[index].X) * u + _d[index].X;
			point.Y = ((_a[index].Y * u + _b[index].Y) * u + _c[index].Y) * u + _d[index].Y;
			return point;
		}

		//Source: https://stackoverflow.com/questions/16610756/how-spline-works/16610757#16610757
		//Note: I don't see that they are actually using "Spline" term, so I assume that they refer "spline" term to "quantic interpolation" per posted code.
		public SplineResult Calculate()
		{
			var xs = new List<double>();
			var ys = new List<double>();

			//calculate the first point.
			var zeroPoint = Calculate(0);
			xs.Add(zeroPoint.X);
			ys.Add(zeroPoint.Y);

			//calculate all the result points
			double step = _len * k;
			double time = step;
			while (true)
			{
				var tmp = Calculate(time);
				//2020-9-23.To avoid losing the points describing the curve upon rendering, refine the diagonal-oriented check here to midline horizontal and midline vertical check.
				if (Math.Abs(zeroPoint.X - tmp.X) >= 1 || Math.Abs(zeroPoint.Y - tmp.Y) >= 1)
				{
					xs.Add(tmp.X);
					ys.Add(tmp.Y);
					zeroPoint = tmp;
				}

				if (time > _len - 1)
				{
					break;
				}

				time += step;
			}

			return new SplineResult
			{
				Xs = xs.ToArray(),
				Ys = ys.ToArray()
			};
		}

		/// <summary>
		/// Samples only the part of the curve inside clip. It uses whichever axis is monotonic. If
		/// neither is, it samples the full curve.
		/// </summary>
		public SplineResult Calculate(_Rect clip)
		{
			if (incX != 0)
			{
				double t0 = 0;
				double t1 = _len - 1;
				// t0 becomes the last point before the visible side, and t1 the first point past
				// the far side.
				for (int i = 1; i < _len; i++)
				{
					var val = _x[i];

					if (incX > 0)
					{
						if (val < clip.Left)
						{
							t0 = i;
						}
						if (val > clip.Right)
						{
							t1 = i;
							break;
						}
					}
					else
					{
						if (val > clip.Right)
						{
							t0 = i;
						}
						if (val < clip.Left)
						{
							t1 = i;
							break;
						}
					}
				}

				// Inconsistent bounds fall back to the full parameter range.
				if (t0 > t1)
				{
					t0 = 0;
					t1 = _len - 1;
				}
				else
				{
					if (incX > 0)
					{
						if (_x[(int)t0] < clip.Left)
						{
							// Bisection narrows the parameter to where the curve meets the clip
							// edge.
							t0 = FindX(t0, t0 + 1, clip.Left);
						}

						if (_x[(int)t1] > clip.Right)
						{
							t1 = FindX(t1 - 1, t1, clip.Right);
						}
					}
					else
					{
						if (_x[(int)t0] > clip.Right)
						{
							// Arguments are swapped for decreasing X so the first bound always has
							// the smaller value.
							t0 = FindX(t0 + 1, t0, clip.Right);
						}

						if (_x[(int)t1] < clip.Left)
						{
							t1 = FindX(t1, t1 - 1, clip.Left);
						}
					}
				}

				return Calculate(t0, t1);
			}
			else if (incY != 0)
			{
				double t0 = 0;
				double t1 = _len - 1;
				for (int i = 1; i < _len; i++)
				{
					var val = _y[i];

					if (incY > 0)
					{
						if (val < clip.Top)
						{
							t0 = i;
						}
						if (val > clip.Bottom)
						{
							t1 = i;
							break;
						}
					}
					else
					{
						if (val > clip.Bottom)
						{
							t0 = i;
						}
						if (val < clip.Top)
						{
							t1 = i;
							break;
						}
					}
				}

				if (t0 > t1)
				{
					t0 = 0;
					t1 = _len - 1;
				}
				else
				{
					if (incY > 0)
					{
						if (_y[(int)t0] < clip.Top)
						{
							t0 = FindY(t0, t0 + 1, clip.Top);
						}

						if (_y[(int)t1] > clip.Bottom)
						{
							t1 = FindY(t1 - 1, t1, clip.Bottom);
						}
					}
					else
					{
						if (_y[(int)t0] > clip.Bottom)
						{
							t0 = FindY(t0 + 1, t0, clip.Bottom);
						}

						if (_y[(int)t1] < clip.Top)
						{
							t1 = FindY(t1, t1 - 1, clip.Top);
						}
					}
				}

				return Calculate(t0, t1);
			}
			else
			{
				return Calculate();
			}
		}

		/// <summary>
		/// Bisection on the curve's X over parameter [x1, x2], where x1 holds the smaller X. It
		/// stops within 1 unit of x0 or after max_iterations halvings. It relies on X being
		/// monotonic in that interval.
		/// </summary>
		private double FindX(double x1, double x2, double x0)
		{
			var x = 0.0;
			for (var i = 0; i < max_iterations; i++)
			{
				x = 0.5 * (x1 + x2);
				var xx = Calculate(x).X;
				if (Math.Abs(xx - x0) < 1)
					break;
				if (xx > x0)
					x2 = x;
				else if (xx < x0)
					x1 = x;
			}
			return x;
		}

		/// <summary>
		/// Same bisection as FindX, applied to the curve's Y.
		/// </summary>
		private double FindY(double y1, double y2, double y0)
		{
			var y = 0.0;
			for (var i = 0; i < max_iterations; i++)
			{
				y = 0.5 * (y1 + y2);
				var yy = Calculate(y).Y;
				if (Math.Abs(yy - y0) < 1)
					break;
				if (yy > y0)
					y2 = y;
				else if (yy < y0)
					y1 = y;
			}
			return y;
		}

		private SplineResult Calculate(double start, double end)
		{
			var xs = new List<double>();
			var ys = new List<double>();

			//calculate the first point.
			var zeroPoint = Calculate(start);
			xs.Add(zeroPoint.X);
			ys.Add(zeroPoint.Y);

			//calculate all the result points
			double step = (end - start) * k;
			double time = step + start;
			while (true)
			{
				var tmp = Calculate(time);
				//2020-9-23.To avoid losing the points describing the curve upon rendering, refine the diagonal-oriented check here to midline horizontal and midline vertical check.
				if (Math.Abs(zeroPoint.X - tmp.X) >= 1 || Math.Abs(zeroPoint.Y - tmp.Y) >= 1)
				{
					xs.Add(tmp.X);
					ys.Add(tmp.Y);
					zeroPoint = tmp;
				}

				if (time > end)
				{
					break;
				}

				time += step;			
			}

			return new SplineResult
			{
				Xs = xs.ToArray(),
				Ys = ys.ToArray()
			};
		}

		public static SplineResult ConvertToSpline(List<double> x, List<double> y)
		{
			var sp = new Spline(x.ToArray(), y.ToArray());
			return sp.Calculate();
		}

		public class SplineResult
		{
			public double[] Xs { get; set; }
			public double[] Ys { get; set; }
		}
	}
}

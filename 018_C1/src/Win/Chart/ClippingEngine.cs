using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using _Point = C1.Chart._Point;
using _Rect = C1.Chart._Rect;

#nullable enable

namespace C1.Win.Chart
{
	/// <summary>
	/// Provides a clipping engine for the desktop Windows environment.
	/// </summary>
	/// <remarks>
	/// High-level C1 API
	/// </remarks>
	internal class ClippingEngine
	{
		/// <summary>
		/// Creates clipped polylines.
		/// </summary>
		/// <param name="xs">Polyline points coordinates for X axis.</param>
		/// <param name="ys">Polyline points coordinates for Y axis.</param>
		/// <param name="r">Clip rectangle.</param>
		/// <remarks>
		/// High-level C1 API
		/// </remarks>
		public static List<PointF[]> CreateClippedPolyLines(double[] xs, double[] ys, _Rect r)
		{
			// Consecutive visible segments that share an end point are merged into one polyline. A
			// gap starts a new polyline, so hidden stretches are never drawn.
			var polyLine = new List<PointF[]>();
			List<PointF>? subLine = null;
			int count = xs.Length;
			// create clipped polylines
			for (var i = 1; i < count; i++)
			{
				var seg = ClipSegmentCS(r, new _Point[]{
					new _Point(xs[i - 1], ys[i - 1]),
					new _Point(xs[i], ys[i])});
				if (seg != null)
				{
					if (subLine == null)
					{
						subLine = new List<PointF>();
						subLine.Add(new PointF((float)seg[0].X, (float)seg[0].Y));
						subLine.Add(new PointF((float)seg[1].X, (float)seg[1].Y));
					}
					else
					{
						var lastpf = subLine.Last();
						// Compares in float precision because the stored points are already
						// floats.
						if (lastpf.X != (float)seg[0].X || lastpf.Y != (float)seg[0].Y)
						{
							polyLine.Add(subLine.ToArray());
							subLine = new List<PointF>();
							subLine.Add(new PointF((float)seg[0].X, (float)seg[0].Y));
							subLine.Add(new PointF((float)seg[1].X, (float)seg[1].Y));
						}
						else
							subLine.Add(new PointF((float)seg[1].X, (float)seg[1].Y));
					}
				}
			}
			if (subLine != null && subLine.Count > 0)
			{
				polyLine.Add(subLine.ToArray());
			}
			return polyLine;
		}

		/// <summary>
		/// Clips segment using lines and plane intersections.
		/// </summary>
		/// <param name="rect">Clip rectangle.</param>
		/// <param name="pts">The segment that you want to clip.</param>
		/// <returns>Clipped segment if it is clipped or null if the segment is not clipped.</returns>
		/// <remarks>
		/// By CohenSutherland.
		/// </remarks>
		public static _Point[]? ClipSegmentCS(_Rect rect, _Point[] pts)
		{
			int x1code, x2code, code;
			double run = 0, rise = 0;
			double temp;
			var clipped = false;

			_Point p1 = new _Point(pts[0].X, pts[0].Y);
			_Point p2 = new _Point(pts[1].X, pts[1].Y);

			x1code = CScode(rect, p1.X, p1.Y);
			x2code = CScode(rect, p2.X, p2.Y);

			var dx = p2.X - p1.X;
			var dy = p2.Y - p1.Y;

			// The slopes are computed only where the divisor is nonzero. A zero-length segment is
			// kept only when its point lies inside the rectangle.
			if (dx != 0)
				rise = dy / dx;
			else
			{
				if (dy == 0)
				{
					if (x1code == 0 && x2code == 0)
					{
						return new _Point[] { new _Point(p1.X, p1.Y), new _Point(p2.X, p2.Y) };
					}
					return null;
				}
			}
			if (dy != 0)
				run = dx / dy;

			// This allows up to five passes: each pass moves one outside endpoint onto a rectangle
			// edge, and the loop ends earlier once both endpoints are inside or share an outside
			// side.
			code = 4;
			do
			{
				if ((x1code & x2code) > 0)
					break;
				if (x1code == 0 && x2code == 0)
				{
					clipped = true;
					break;
				}
				// Always clips the outside endpoint, so when p1 is already inside, the endpoints
				// swap.
				if (x1code == 0)
				{
					int swp = x1code;
					x1code = x2code;
					x2code = swp;
					temp = p1.X;
					p1.X = p2.X;
					p2.X = temp;
					temp = p1.Y;
					p1.Y = p2.Y;
					p2.Y = temp;
				}
				if ((x1code & 1) > 0)
				{
					p1.Y += rise * (rect.Left - p1.X);
					p1.X = rect.Left;
				}
				else if ((x1code & 2) > 0)
				{
					p1.Y += rise * (rect.Right - p1.X);
					p1.X = rect.Right;
				}
				else if ((x1code & 4) > 0)
				{
					p1.X += run * (rect.Bottom - p1.Y);
					p1.Y = rect.Bottom;
				}
				else if ((x1code & 8) > 0)
				{
					p1.X += run * (rect.Top - p1.Y);
					p1.Y = rect.Top;
				}
				x1code = CScode(rect, p1.X, p1.Y);
			}
			while (--code >= 0);

			return clipped
				? new _Point[] { new _Point(p1.X, p1.Y), new _Point(p2.X, p2.Y) }
				: null;
		}

		/// <summary>
		/// Defines region code for point by CohenSutherland algorithm.
		/// </summary>
		/// <param name="rect">Clip rectangle.</param>
		/// <param name="x">Point's x-axis coordinate value.</param>
		/// <param name="y">Point's y-axis coordinate value.</param>
		/// <returns>Region code.</returns>
		private static int CScode(_Rect rect, double x, double y)
		{
			int code = 0;
			if (x < rect.Left) code++;
			else if (x > rect.Right) code += 2;
			if (y > rect.Bottom) code += 4;
			else if (y < rect.Top) code += 8;
			return code;
		}

		/// <summary>
		/// Clips segment using lines and plane intersections.
		/// </summary>
		/// <param name="rect">Clip rectangle.</param>
		/// <param name="x1">x-axis coordinate of the start point.</param>
		/// <param name="y1">y-axis coordinate of the start point.</param>
		/// <param name="x2">x-axis coordinate of the end point.</param>
		/// <param name="y2">y-axis coordinate of the end point.</param>
		/// <returns>
		/// True if the segment is clipped or False if the segment is not clipped.
		/// </returns>
		/// <remarks>
		/// By CohenSutherland.
		/// </remarks>
		public static bool ClipSegmentCS(_Rect rect, ref double x1, ref double y1, ref double x2, ref double y2)
		{
			int x1code, x2code, code;
			double run = 0, rise = 0;
			var clipped = false;

			double a1 = x1;
			double b1 = y1;
			double a2 = x2;
			double b2 = y2;

			x1code = CScode(rect, a1, b1);
			x2code = CScode(rect, a2, b2);

			var dx = a2 - a1;
			var dy = b2 - b1;

			if (dx != 0)
				rise = dy / dx;
			else
			{
				if (dy == 0)
				{
					if (x1code == 0 && x2code == 0)
					{
						x1 = a1; y1 = b1; x2 = a2; y2 = b2;
						return true;
					}
					return false;
				}
			}
			if (dy != 0)
				run = dx / dy;

			code = 4;
			do
			{
				if ((x1code & x2code) > 0)
					break;
				if (x1code == 0 && x2code == 0)
				{
					clipped = true;
					break;
				}
				if (x1code == 0)
				{
					int swp = x1code;
					x1code = x2code;
					x2code = swp;
					double temp = a1;
					a1 = a2;
					a2 = temp;
					temp = b1;
					b1 = b2;
					b2 = temp;
				}
				if ((x1code & 1) > 0)
				{
					b1 += rise * (rect.Left - a1);
					a1 = rect.Left;
				}
				else if ((x1code & 2) > 0)
				{
					b1 += rise * (rect.Right - a1);
					a1 = rect.Right;
				}
				else if ((x1code & 4) > 0)
				{
					a1 += run * (rect.Bottom - b1);
					b1 = rect.Bottom;
				}
				else if ((x1code & 8) > 0)
				{
					a1 += run * (rect.Top - b1);
					b1 = rect.Top;
				}
				x1code = CScode(rect, a1, b1);
			}
			while (--code >= 0);
			if (clipped)
			{
				x1 = a1; y1 = b1; x2 = a2; y2 = b2;
			}

			return clipped;
		}
	}
}

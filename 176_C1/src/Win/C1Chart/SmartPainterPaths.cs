/*
 * Builds the filled outlines that SpPath instances paint. SpSymbol converts a center point, a
 * shape and a size into polygons, rectangles or ellipses centred on that point, and returns null
 * for None or any unhandled shape. SpLines joins points as straight lines, a cardinal spline or
 * Béziers. It then widens the result with a round pen so the stroke itself becomes a closed
 * outline, and enlarges the clip to match.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.VisualEffects;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace C1.Win.C1Chart
{
	// --- symbol paths --------------------------------------------------------
	class SpSymbol : SpPath
	{
		/// <summary>
		/// Holds √3/2 ≈ 0.866, the half-width factor of the triangle symbols.
		/// </summary>
		static float Cos60 = (float)(Math.Sqrt(3) * 0.5);
		/// <summary>
		/// Holds √2/2 ≈ 0.707, used to project lengths onto the diagonals.
		/// </summary>
		static float Cos45 = (float)(Math.Sqrt(2) * 0.5);

		// Constructor
		public SpSymbol(Color clr, PointF pt, SymbolShapeEnum shape, float sz)
			: base(clr, GetPath(pt, shape, sz))
		{ }

		// Creates symbol path
		static GraphicsPath GetPath(PointF pt, SymbolShapeEnum shape, float sz)
		{
			if (shape == SymbolShapeEnum.None)
				return null;

			GraphicsPath path = null;
			float d, d2, d3;
			PointF[] pts;
			float da, dm, ds;

			switch (shape)
			{
				case SymbolShapeEnum.Box:
				case SymbolShapeEnum.Square:
					path = new GraphicsPath();
					// Shapes span sz×sz around pt: for sz 10 at (50,50) the box runs 45 to 55, and
					// Square adds an inner box inset by 0.2·sz, running 47 to 53.
					d = sz * 0.5f;
					path.AddRectangle(new RectangleF(pt.X - d, pt.Y - d, sz, sz));
					d3 = 0.2f * sz;
					// The second figure lies inside the first; a new GraphicsPath uses alternate
					// fill mode, under which the overlap fills as a hole.
					if (shape == SymbolShapeEnum.Square)
						path.AddRectangle(new RectangleF(pt.X - d + d3, pt.Y - d + d3, sz - d3 * 2, sz - d3 * 2));
					break;

				case SymbolShapeEnum.Dot:
				case SymbolShapeEnum.Circle:
					path = new GraphicsPath();
					d = sz * 0.5f;
					// Same layout as the boxes, with ellipses in place of rectangles.
					path.AddEllipse(new RectangleF(pt.X - d, pt.Y - d, sz, sz));
					d3 = 0.2f * sz;
					if (shape == SymbolShapeEnum.Circle)
						path.AddEllipse(new RectangleF(pt.X - d + d3, pt.Y - d + d3, sz - d3 * 2, sz - d3 * 2));
					break;

				case SymbolShapeEnum.Cross:
					path = new GraphicsPath();
					d = sz * 0.5f;
					d3 = 0.2f * sz;
					// Arm half-width d2 is 0.1·sz, so for sz 10 the arms are 2 wide and reach 5
					// from the centre; the 13th point repeats the first.
					d2 = 0.5f * d3;
					pts = new PointF[] 
					{ 
						new PointF(pt.X - d2, pt.Y - d), 
						new PointF(pt.X + d2, pt.Y - d),
						new PointF(pt.X + d2, pt.Y - d2),
						new PointF(pt.X + d , pt.Y - d2),
						new PointF(pt.X + d , pt.Y + d2),
						new PointF(pt.X + d2, pt.Y + d2),
						new PointF(pt.X + d2, pt.Y + d),
						new PointF(pt.X - d2, pt.Y + d),
						new PointF(pt.X - d2, pt.Y + d2),
						new PointF(pt.X - d , pt.Y + d2),
						new PointF(pt.X - d , pt.Y - d2),
						new PointF(pt.X - d2, pt.Y - d2),
						new PointF(pt.X - d2, pt.Y - d)		// close path				
					};
					path.AddPolygon(pts);
					break;

				case SymbolShapeEnum.DiagCross:
					path = new GraphicsPath();
					// Scaling by Cos45 puts the diagonal arm tips on the corners of a square whose
					// half-diagonal is sz/2, and da = 0.4·d cuts each tip; for sz 10, d ≈ 3.54 and
					// da ≈ 1.41.
					d = sz * 0.5f * Cos45;
					da = 0.4f * d;
					pts = new PointF[] 
					{
						new PointF(pt.X - d + da, pt.Y - d), 
						new PointF(pt.X, pt.Y - da),
						new PointF(pt.X + d - da, pt.Y - d),
						new PointF(pt.X + d, pt.Y - d + da),
						new PointF(pt.X + da, pt.Y),
						new PointF(pt.X + d, pt.Y + d - da),
						new PointF(pt.X + d - da, pt.Y + d),
						new PointF(pt.X, pt.Y + da),
						new PointF(pt.X - d + da, pt.Y + d),
						new PointF(pt.X - d, pt.Y + d - da),
						new PointF(pt.X - da, pt.Y),
						new PointF(pt.X - d, pt.Y - d + da),
						new PointF(pt.X - d + da, pt.Y - d)
					};
					path.AddPolygon(pts);
					break;

				case SymbolShapeEnum.Star:
					path = new GraphicsPath();
					d = sz * 0.5f;
					d3 = 0.2f * sz;
					d2 = 0.5f * d3;
					// Combines an upright cross of width 0.2·sz with diagonal arms into the
					// corners of the sz square, using three vertices per octant, 24 in all, plus a
					// closing point.
					da = d3 * Cos45;
					pts = new PointF[] 
					{ 
						new PointF(pt.X - d + da, pt.Y - d), 
						new PointF(pt.X - d2, pt.Y - d + d2 + da), 
						new PointF(pt.X - d2, pt.Y - d), 

						new PointF(pt.X + d2, pt.Y - d), 
						new PointF(pt.X + d2, pt.Y - d + d2 + da), 
						new PointF(pt.X + d - da, pt.Y - d), 

						new PointF(pt.X + d, pt.Y - d + da), 
						new PointF(pt.X + (d - d2 - da), pt.Y - d2), 
						new PointF(pt.X + d, pt.Y - d2), 

						new PointF(pt.X + d , pt.Y + d2), 
						new PointF(pt.X + (d - d2 - da), pt.Y + d2), 
						new PointF(pt.X + d, pt.Y + d - da), 

						new PointF(pt.X + d - da, pt.Y + d), 
						new PointF(pt.X + d2, pt.Y + d - d2 - da), 
						new PointF(pt.X + d2, pt.Y + d), 

						new PointF(pt.X - d2, pt.Y + d), 
						new PointF(pt.X - d2, pt.Y + d - d2 - da), 
						new PointF(pt.X - d + da, pt.Y + d), 

						new PointF(pt.X - d, pt.Y + d - da), 
						new PointF(pt.X - (d - d2 - da), pt.Y + d2), 
						new PointF(pt.X - d, pt.Y + d2), 

						new PointF(pt.X - d, pt.Y - d2), 
						new PointF(pt.X - (d - d2 - da), pt.Y - d2), 
						new PointF(pt.X - d, pt.Y - d + da), 

						new PointF(pt.X - d + da, pt.Y - d)		// close path
					};
					path.AddPolygon(pts);
					break;

				case SymbolShapeEnum.Diamond:
				case SymbolShapeEnum.OpenDiamond:

					path = new GraphicsPath();
					// Vertices sit on the axes at distance sz/2; OpenDiamond adds an inner diamond
					// whose vertices are pulled in by 0.2·sz.
					d = sz * 0.5f;
					pts = new PointF[] 
					{ 
						new PointF(pt.X - d, pt.Y), 
						new PointF(pt.X, pt.Y - d), 
						new PointF(pt.X + d, pt.Y),
						new PointF(pt.X, pt.Y + d),
						new PointF(pt.X - d, pt.Y)		// close path
					};
					path.AddPolygon(pts);
					if (shape == SymbolShapeEnum.OpenDiamond)
					{
						d3 = 0.2f * sz;
						pts = new PointF[] 
						{ 
							new PointF(pt.X - d + d3, pt.Y), 
							new PointF(pt.X, pt.Y - d + d3), 
							new PointF(pt.X + d - d3, pt.Y),
							new PointF(pt.X, pt.Y + d - d3),
							new PointF(pt.X - d + d3, pt.Y)		// close path
						};
						path.AddPolygon(pts);
					}

					break;

				case SymbolShapeEnum.Tri:
				case SymbolShapeEnum.OpenTri:
					{
						path = new GraphicsPath();
						d = sz * 0.5f;
						dm = d * 0.5f;
						// Vertices lie on a circle of radius d around pt, forming an equilateral
						// triangle: for sz 10 the apex is 5 above pt and the base corners are
						// ±4.33 across and 2.5 below, so the shape is not vertically centred in
						// its box.
						ds = d * Cos60;
						pts = new PointF[] 
					{ 
						new PointF(pt.X, pt.Y - d), 
						new PointF(pt.X + ds, pt.Y + dm),
						new PointF(pt.X - ds, pt.Y + dm),
						new PointF(pt.X, pt.Y - d)		// close path
					};
						path.AddPolygon(pts);
						if (shape == SymbolShapeEnum.OpenTri)
						{
							// Scaling all three offsets by 0.6 gives an inner triangle shrunk
							// about pt, the same centre as the outer one.
							d *= 0.6f;
							dm *= 0.6f;
							ds *= 0.6f;
							pts = new PointF[] 
						{ 
							new PointF(pt.X, pt.Y - d), 
							new PointF(pt.X + ds, pt.Y + dm),
							new PointF(pt.X - ds, pt.Y + dm),
							new PointF(pt.X, pt.Y - d)		// close path
						};
							path.AddPolygon(pts);
						}
					}
					break;

				case SymbolShapeEnum.InvertedTri:
				case SymbolShapeEnum.OpenInvertedTri:
					{
						path = new GraphicsPath();
						// Mirror of the triangle above, with the apex below pt and the base above.
						d = sz * 0.5f;
						dm = d * 0.5f;
						ds = d * Cos60;
						pts = new PointF[] 
					{ 
						new PointF(pt.X, pt.Y + d), 
						new PointF(pt.X + ds, pt.Y - dm),
						new PointF(pt.X - ds, pt.Y - dm),
						new PointF(pt.X, pt.Y + d)		// close path
					};
						path.AddPolygon(pts);
						if (shape == SymbolShapeEnum.OpenInvertedTri)
						{
							d *= 0.6f;
							dm *= 0.6f;
							ds *= 0.6f;
							pts = new PointF[] 
						{ 
							new PointF(pt.X, pt.Y + d), 
							new PointF(pt.X + ds, pt.Y - dm),
							new PointF(pt.X - ds, pt.Y - dm),
							new PointF(pt.X, pt.Y + d)		// close path
						};
							path.AddPolygon(pts);
						}
						break;
					}

				case SymbolShapeEnum.HorizontalLine:
					path = new GraphicsPath();
					d = sz * 0.5f;
					d3 = 0.2f * sz;
					// A bar sz long and 0.2·sz thick, centred on pt; VerticalLine below is the
					// same bar turned upright.
					d2 = 0.5f * d3;
					pts = new PointF[] 
					{ 
						new PointF(pt.X - d, pt.Y - d2), 
						new PointF(pt.X + d, pt.Y - d2),
						new PointF(pt.X + d, pt.Y + d2),
						new PointF(pt.X - d, pt.Y + d2),
						new PointF(pt.X - d, pt.Y - d2)		// close path				
					};
					path.AddPolygon(pts);
					break;

				case SymbolShapeEnum.VerticalLine:
					path = new GraphicsPath();
					d = sz * 0.5f;
					d3 = 0.2f * sz;
					d2 = 0.5f * d3;
					pts = new PointF[] 
					{ 
						new PointF(pt.X - d2, pt.Y - d), 
						new PointF(pt.X + d2, pt.Y - d),
						new PointF(pt.X + d2, pt.Y + d),
						new PointF(pt.X - d2, pt.Y + d),
						new PointF(pt.X - d2, pt.Y - d)		// close path				
					};
					path.AddPolygon(pts);
					break;
			}

			// Shapes with no case leave the path null.
			return path;
		}
	}

	// --- lines path ----------------------------------------------------------
	class SpLines : SpPath
	{
		public SpLines(Color clr, PointF[] pts, float thickness, FitTypeEnum ft, RectangleF clip)
			: base(clr, GetPath(pts, thickness, ft))
		{
			if (ft == FitTypeEnum.Line)	// line joins have weird outliners
				CreateOutline = true;
			// Grows the clip by half the stroke on every side: thickness 4 moves each edge out by
			// 2, so the box grows by 4 in each dimension.
			clip.Inflate(0.5f * thickness, 0.5f * thickness);		// compensate for pen width (still not quite enough)
			ClipRect = clip;
		}

		// create from path
		public SpLines(Color clr, GraphicsPath path, float thickness, Region clip)
			: base(clr)
		{
			// Widen rewrites the caller's path object in place, and that same object is kept as
			// Path.
			WidenPath(path, thickness);
			this.Path = path;
			this.ClipRegion = clip;
		}

		static GraphicsPath GetPath(PointF[] pts, float thickness, FitTypeEnum ft)
		{
			GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
			// Any other fit type leaves the path empty before widening. Beziers needs 3k+1 points:
			// a start point plus three per curve.
			switch (ft)
			{
				case FitTypeEnum.Line:
					path.AddLines(pts);
					break;
				case FitTypeEnum.Spline:
					path.AddCurve(pts);
					break;
				case FitTypeEnum.Beziers:
					path.AddBeziers(pts);
					break;
			}
			WidenPath(path, thickness);
			return path;
		}

		static void WidenPath(GraphicsPath path, float thickness)
		{
			Pen pen = new Pen(Color.Black, thickness);
			pen.LineJoin = LineJoin.Round;
			pen.StartCap = LineCap.Round;
			pen.EndCap = LineCap.Round;
			// Widen replaces the path with the outline of its stroke; round joins and caps turn a
			// two-point line of thickness 6 into a 6-wide strip with semicircular ends.
			path.Widen(pen);
			pen.Dispose();
		}
	}

}

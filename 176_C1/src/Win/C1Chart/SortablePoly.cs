/*
 * Builds the depth-sortable shapes that make up a 3D pie chart and finds the data point nearest a
 * mouse position. IndexedPie holds one slice's brush and angles and splits the slice into flat
 * side walls (IndexedPoly) and curved rim bands (PieCylindricSide) through createPolygons. Each
 * shape carries a series and point index and a depth key, dist, and CompareTo orders shapes by
 * ascending dist. SortablePolyList collects the shapes, skipping null slots, and can drop those
 * flagged hidden. Hit testing asks every shape for its Distance to a point and keeps the closest
 * one under a threshold, stopping early on a distance that rounds to zero.
 */
using System;
using System.Drawing;
using C1.Win.C1ChartBase;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Base for every sortable shape; _series and _point stay -1 unless a constructor sets them,
	/// and the virtual members return "no hit" or null until a subclass overrides them.
	/// </summary>
	internal abstract class SortablePoly : System.IComparable
	{
        protected SortablePoly()
        { }

        internal int _series = -1;
        internal int _point = -1;
		internal bool hidden;	
		// for Z sorting
		internal double dist;

		// to rendering
		internal Pen pen;
		internal Brush brush;

		/// <summary>
		/// Orders by dist only, so sorting a list of shapes puts smaller depth keys first; obj must
		/// be a SortablePoly or the cast throws.
		/// </summary>
		public int CompareTo(object obj)
		{		
			SortablePoly p = (SortablePoly) obj;
			if (dist > p.dist)
				return 1;
			if (dist < p.dist)
				return -1;
			return 0;
		}

		public virtual void Draw(System.Drawing.Graphics g)
		{
		}

		// distance to the point set by param
		// used for finding nearest data point
		public virtual double Distance(float x, float y)
		{
			return double.MaxValue;
		}

		/// <summary>
		/// Returns Point.Empty only when both indices are still -1; otherwise X is the series and Y
		/// the point.
		/// </summary>
		public Point GetIndex()
		{
			if (_series == -1 && _point == -1)
				return Point.Empty;

			return new Point(_series, _point);
		}

		public virtual PointF[] GetPointsOfPoly()
		{
			return null;
		}

		public virtual GraphicsPath GetPath()
		{
			return null;
		}
	}

    /// <summary>
    /// Wraps a GraphicsPath for hit testing; it is built through the index-less constructor, so its
    /// series and point stay -1.
    /// </summary>
    internal class PathPoly : IndexedPoly
    {
        GraphicsPath _gp;
        
        public PathPoly(GraphicsPath gp)
            :base(null)
        {
            _gp = gp;
            if (_gp != null)
                pts = _gp.PathPoints;
        }

        public override GraphicsPath GetPath()
        {
            return _gp;
        }

        /// <summary>
        /// Disposes the wrapped path once and nulls it, so GetPath returns null afterwards.
        /// </summary>
        public void Dispose()
        {
            if (_gp != null)
            {
                _gp.Dispose();
                _gp = null;
            }
        }


        public override double Distance(float x, float y)
        {
            if (pts == null)
                return double.MaxValue;

            if (baseChartUtils.IsOnAnyPolygon(pts.Length, pts, x, y))
                return 0;

            double minDistance = double.MaxValue;
            // Unlike IndexedPoly.Distance, this also measures the closing edge: for i = 0 the
            // previous point is the last one.
            for (int i = 0, c = pts.Length; i < c; i++)
            {
                PointF d = pts[i];
                PointF p = i == 0 ? pts[c - 1] : pts[i - 1];
                double dist = baseChartUtils.MinDistanceToSegment(p.X, p.Y, d.X, d.Y, x, y);
                minDistance = dist < minDistance ? dist : minDistance;
            }
            return minDistance;
        }
    }

    /// <summary>
    /// Curved rim band of a slice: the strip between an elliptical arc on rf and the same arc moved
    /// down by offsety. When inside is set it is the wall of the hole in a ring pie.
    /// </summary>
    internal class PieCylindricSide : SortablePoly
	{
		internal RectangleF rf;
		float start;
		float sweep;
		float offsety;
		internal bool inside;

		internal PieCylindricSide(int s, int p, RectangleF r, float sta, float swe, float y)
		{
			_series = s;
			_point = p;
			rf = r; 
			start = sta;
			sweep = swe;
			offsety = y;
		}
		public override void Draw(System.Drawing.Graphics g)
		{	
			GraphicsPath gp = new GraphicsPath();
			
			RectangleF r = rf;
			gp.AddArc(r, start, sweep);

			r.Offset(0, offsety);
			// Reversing the first arc makes it end at its start angle, so the line added to the
			// shifted arc runs along one vertical edge and the closed figure is a band, not a
			// crossed shape.
			gp.Reverse();
			gp.AddArc(r, start, sweep);
			gp.CloseFigure();

			if (brush != null)
				g.FillPath(brush, gp);

			if (pen != null)
				g.DrawPath(pen, gp);

			gp.Dispose();
		}

		/// <summary>
		/// Returns a new path each call; the caller must dispose it.
		/// </summary>
		public override GraphicsPath GetPath()
		{
			GraphicsPath gp = new GraphicsPath();
			
			RectangleF r = rf;
			gp.AddArc(r, start, sweep);

			r.Offset(0, offsety);
			gp.Reverse();
			gp.AddArc(r, start, sweep);
			gp.CloseFigure();

			return gp;
		}

		/// <summary>
		/// p1 and p2 are the top-rim points at the start and end angles; the end angle is wrapped
		/// once so calcArcPoint gets a value of at most 360.
		/// </summary>
		public override double Distance(float tx, float ty)
		{
			double minDistance = double.MaxValue;			
			PointF p1 = IndexedPie.calcArcPoint(rf, start);
			float start2 = start + sweep;
			if (start2 > 360)
				start2 -= 360;
			PointF p2 = IndexedPie.calcArcPoint(rf, start2);

			// For an outer band, a point left of the end point or right of the start point is
			// measured against that end's vertical edge from the rim to the rim plus offsety.
			if (tx < p2.X && !inside)
				minDistance =
					baseChartUtils.MinDistanceToSegment(p2.X, p2.Y,
					p2.X, p2.Y + offsety, tx, ty);
			else if (tx > p1.X && !inside)
				minDistance =
					baseChartUtils.MinDistanceToSegment(p1.X, p1.Y,
					p1.X, p1.Y + offsety, tx, ty);
			else
			{
				float width = rf.Width * .5f;
				float height = rf.Height * .5f;
				float x0 = rf.X + width;
				float y0 = rf.Y + height;
				float dx = tx - x0;
				// For an inner band, the angle is taken around the center of the shifted (lower)
				// ellipse.
				if (inside)
				{
					float dy;
					dy = ty - (y0 + offsety);
					double angle = Math.Atan2(dy, dx) * 180 / Math.PI;
					// Only negative atan2 results, that is points above the lower center, are
					// tested; adding 360 puts them in the 180 to 360 range of the back half.
					if (angle < 0)
					{
						angle += 360;
						if (start <= angle && angle <= start + sweep)
						{
							PointF pa = IndexedPie.calcArcPoint(
								new RectangleF
								(
								rf.X,
								rf.Y + offsety,
								rf.Width,
								rf.Height), (float)angle);
							PointF pi = pa;

							// A point below the lower rim point on its ray is measured straight to
							// that rim point.
							if (ty > pa.Y)
							{
								dx = pa.X - tx;
								dy = pa.Y - ty;
								dx = dx * dx + dy * dy;
								if (dx < minDistance * minDistance)
									minDistance = Math.Sqrt(dx);
							}
							else
							{
								// A vertical line cannot use the slope below, so the point is
								// moved straight up by offsety instead.
								if (pi.X == x0)
                                    pi.Y -= offsety;
								else
								{
									// Intersects the line through pi and the mouse point, y = kx +
									// b, with the upper ellipse: substituting into (x -
									// x0)²/width² + (y - y0)²/height² = 1 gives B·x² + C·x + D =
									// 0.
									double k = (pi.Y - ty) / (pi.X - tx);
									double b = pi.Y - k * pi.X;
									double B = k * k * width * width + height * height;
									double C = 2 * k * (b - y0) * width * width - 2 * x0 * height * height;
									double D = (b * b - 2 * y0 * b + y0 * y0) * width * width + x0 * x0 * height * height - width * width * height * height;
									double E = Math.Sqrt(C * C - 4 * B * D);
									// dx still holds tx - x0, so a point left of the center takes
									// the smaller root and one right of it the larger, choosing
									// the rim crossing on the mouse's side.
									pi.X = (float)((-C + (dx < 0 ? -E : E)) / (2 * B));
									pi.Y = (float)(k * pi.X + b);
								}

								// Above the upper crossing the distance is to that crossing;
								// between the two rims the point is on the band and the distance
								// is 0.
								if (ty < pi.Y)
								{
									dx = pi.X - tx;
									dy = pi.Y - ty;
									dx = dx * dx + dy * dy;
									if (dx < minDistance * minDistance)
										minDistance = Math.Sqrt(dx);
								}
								else
									minDistance = 0;
							}
						}
					}
					// Unless the point is already on the band, the two vertical end edges are also
					// tried and the smaller distance kept.
					if (minDistance > 0)
					{
						double d1 =
							baseChartUtils.MinDistanceToSegment(p2.X, p2.Y,
							p2.X, p2.Y + offsety, tx, ty);
						if (d1 < minDistance)
							minDistance = d1;
						d1 =
							baseChartUtils.MinDistanceToSegment(p1.X, p1.Y,
							p1.X, p1.Y + offsety, tx, ty);
						if (d1 < minDistance)
							minDistance = d1;
					}
				}
				else
				{
					// dx is reused to hold the y of the lower half of the upper ellipse at the
					// mouse's x; the band spans from there down by offsety, so distance is
					// vertical only.
					dx = (float)(y0 + height * Math.Sqrt(1 - dx * dx / (width * width)));
					if (ty < dx)
						minDistance = dx - ty;
					else if (ty > dx + offsety)
						minDistance = ty - dx - offsety;
					else
						minDistance = 0;
				}
			}
			return minDistance;
		}

		/// <summary>
		/// Approximates the band as a polygon: the arc outline from PieToPolygon without its first
		/// point, then the same points shifted by offsety in reverse order.
		/// </summary>
		public override PointF[] GetPointsOfPoly()
		{
			// convert ellipse arc to polygon
			int x0 = baseChartUtils.AsInt(rf.X + rf.Width * .5f);
			int y0 = baseChartUtils.AsInt(rf.Y + rf.Height * .5f);
			int width = baseChartUtils.AsInt(rf.Width * .5f);
			int height = baseChartUtils.AsInt(rf.Height * .5f);
			int staInt = baseChartUtils.AsInt(start);
			int endInt = baseChartUtils.AsInt(start + sweep);
			Point[] pts = baseChartUtils.PieToPolygon(new Point(x0, y0), staInt, endInt, width, height);
			// For n points from PieToPolygon the result has 2n - 2 entries; with n = 4, entries 0
			// to 2 are points 1 to 3 and entries 5, 4, 3 are points 1, 2, 3 shifted down.
			PointF[] ptfs = (PointF[])Array.CreateInstance(typeof(PointF), 2 * pts.Length - 2);
			for (int i = 1; i < pts.Length; i++)
			{
				ptfs[i - 1].X = pts[i].X;
				ptfs[i - 1].Y = pts[i].Y;
			}
			for (int i = 1; i < pts.Length; i++)
			{
				ptfs[ptfs.Length - i].X = pts[i].X;
				ptfs[ptfs.Length - i].Y = pts[i].Y + offsety;
			}
			return ptfs;
		}
	}

	/// <summary>
	/// One pie slice: its pen and brush, the original colors used to restore highlighting, its
	/// angles, the hole size innerRad as a percentage of the radius, and depth keys for the slice
	/// and its two side walls.
	/// </summary>
	internal class IndexedPie
	{
		private SolidBrush sbr;
		private Brush brushsave;
		internal System.Drawing.Rectangle rect;
		internal System.Drawing.RectangleF rectf;
		internal System.Drawing.Pen pen;
		internal System.Drawing.Brush brush;
		internal System.Drawing.Color clr = Color.Empty;
		internal System.Drawing.Color[] clrs;
		internal int innerRad;
		internal float start;
		internal float sweep;
		internal int series;
		internal int point;
		private double dist;
		private double distSta;
		private double distEnd;
		internal bool isalpha;

		/// <summary>
		/// Only a solid brush can be recolored this way; sbr is null for all other brushes.
		/// </summary>
		internal void ChangeBrushColor(System.Drawing.Color c)
		{
			if (sbr != null)
				sbr.Color = c;
		}

		/// <summary>
		/// Applies a color set in the same layout GetBrushColors returns; a set whose length does
		/// not fit the brush kind is ignored.
		/// </summary>
		internal void ChangeBrushColor(System.Drawing.Color[] ca)
		{
			if (ca == null)
				return;

			if (ca.Length == 1 || brush is SolidBrush)
			{
				ChangeBrushColor(ca[0]);
				return;
			}

			// A hatch brush cannot change colors, so a new one replaces brush; the one captured by
			// the constructor stays in brushsave for RestoreBrushColor.
			if (brush is System.Drawing.Drawing2D.HatchBrush)
			{
				if (ca.Length == 2)
				{
					System.Drawing.Drawing2D.HatchBrush loBrush = (HatchBrush)brush;
					brush = new System.Drawing.Drawing2D.HatchBrush(loBrush.HatchStyle, ca[0], ca[1]);
				}
			}
			else if (brush is System.Drawing.Drawing2D.LinearGradientBrush)
			{
				System.Drawing.Drawing2D.LinearGradientBrush lgb = (System.Drawing.Drawing2D.LinearGradientBrush)brush;
				if (ca.Length == lgb.LinearColors.Length)
					lgb.LinearColors = ca;
			}
			else if (brush is System.Drawing.Drawing2D.PathGradientBrush)
			{
				System.Drawing.Drawing2D.PathGradientBrush pgb = (System.Drawing.Drawing2D.PathGradientBrush)brush;
				// For a path gradient the first color is the center and the rest the surround
				// colors, so the set must be one longer than SurroundColors.
				if (ca.Length == pgb.SurroundColors.Length + 1)
				{
					pgb.CenterColor = ca[0];
					Color[] sc = new Color[ca.Length - 1];
					Array.Copy(ca, 1, sc, 0, ca.Length - 1);
					pgb.SurroundColors = sc;
				}
			}
		}

		/// <summary>
		/// Returns a new array: a one-element array of clr when no color set was captured,
		/// otherwise a copy of clrs, so callers can change it freely.
		/// </summary>
		internal System.Drawing.Color[] GetBrushColors()
		{
			System.Drawing.Color[] clrs = null;
			if (this.clrs == null)
			{
				clrs = new System.Drawing.Color[] { clr };
			}
			else
			{
				clrs = new System.Drawing.Color[this.clrs.Length];
				Array.Copy(this.clrs, clrs, this.clrs.Length);
			}
			return clrs;
		}

		/// <summary>
		/// Undoes ChangeBrushColor with the colors captured by the constructor.
		/// </summary>
		internal void RestoreBrushColor()
		{
			if (sbr != null)
				sbr.Color = clr;
			else if (brush is System.Drawing.Drawing2D.HatchBrush)
			{
				if (clrs != null)
				{
					// A hatch brush made by ChangeBrushColor is disposed here and the saved one
					// put back; the saved one itself is never disposed.
					if (brushsave != null && !brush.Equals(brushsave))
					{
						brush.Dispose();
						brush = brushsave;
					}
				}
			}
			else if (brush is System.Drawing.Drawing2D.LinearGradientBrush)
			{
				if (clrs != null)
				{
					System.Drawing.Drawing2D.LinearGradientBrush lgb = (System.Drawing.Drawing2D.LinearGradientBrush)brush;
					if (lgb.LinearColors.Length == clrs.Length)
						lgb.LinearColors = clrs;
				}
			}
			else if (brush is System.Drawing.Drawing2D.PathGradientBrush)
			{
				if (clrs != null)
				{
					System.Drawing.Drawing2D.PathGradientBrush pgb = (System.Drawing.Drawing2D.PathGradientBrush)brush;
					if (pgb.SurroundColors.Length + 1 == clrs.Length)
					{
						pgb.CenterColor = clrs[0];
						Color[] sc = new Color[clrs.Length - 1];
						Array.Copy(clrs, 1, sc, 0, clrs.Length - 1);
						pgb.SurroundColors = sc;
					}
				}
			}
		}

		/// <summary>
		/// Captures the brush colors and whether any is translucent, then normalizes the angles and
		/// computes the depth keys.
		/// </summary>
		internal IndexedPie(int s, int pnt, Pen p, Brush br, System.Drawing.Rectangle r, float st, float sw, int innerRadius)
		{
			series = s;
			point = pnt;
			pen = p;
			brush = br;
			sbr = null;

			if (brush is System.Drawing.SolidBrush)
			{
				sbr = (SolidBrush)br;
				clr = sbr.Color;
				isalpha = clr.A < 255;
			}
			else if (brush is System.Drawing.Drawing2D.HatchBrush)
			{
				System.Drawing.Drawing2D.HatchBrush htBrush = (System.Drawing.Drawing2D.HatchBrush)brush;
				brushsave = htBrush;
				isalpha = ((htBrush.BackgroundColor.A < 255) ||
					(htBrush.ForegroundColor.A < 255));
				this.clrs = new Color[] { htBrush.ForegroundColor, htBrush.BackgroundColor };
			}
			else if (brush is System.Drawing.Drawing2D.LinearGradientBrush)
			{
				System.Drawing.Drawing2D.LinearGradientBrush lgBrush = (System.Drawing.Drawing2D.LinearGradientBrush)brush;
				// Only the first two gradient colors are checked for transparency.
				isalpha = ((lgBrush.LinearColors[0].A < 255) ||
					(lgBrush.LinearColors[1].A < 255));
				this.clrs = lgBrush.LinearColors;
			}
			else if (brush is System.Drawing.Drawing2D.PathGradientBrush)
			{
				System.Drawing.Drawing2D.PathGradientBrush pgBrush = (System.Drawing.Drawing2D.PathGradientBrush)brush;
				clrs = new Color[pgBrush.SurroundColors.Length + 1];
				clrs[0] = pgBrush.CenterColor;
				Array.Copy(pgBrush.SurroundColors, 0, clrs, 1, pgBrush.SurroundColors.Length);
				isalpha = false;
				foreach (Color c in clrs)
					isalpha |= c.A < 255;
			}

			start = st;
			sweep = sw;
			rect = r;
			innerRad = innerRadius;

			dist = 0;
			// A negative sweep is turned into the same arc with a positive sweep, for example
			// start 30 and sweep -60 become start -30 and sweep 60.
			if (sweep < 0)
			{
				start += sweep;
				sweep = -sweep;
			}
			// Raises start to at least 0 by whole turns, so -30 becomes 330; start is not reduced
			// when it is 360 or more.
			for (; start < 0; )
				start += 360;
			float end = start + sweep;
			// GDI+ angles turn clockwise with y pointing down, so 90 is the front of the ellipse
			// and 270 the back; a slice covering 270 (or 630 on the second turn) gets -1, one
			// covering 90 (or 450) gets 1, and 90 wins when both are covered.
			if (start <= 270 && end >= 270)
				dist = -1;
			if (start <= 630 && end >= 630)
				dist = -1;
			if (start <= 90 && end >= 90)
				dist = 1;
			if (start <= 450 && end >= 450)
				dist = 1;
			// Otherwise the key is the sine of the middle angle; start 30 and sweep 40 give sin
			// 50° ≈ 0.77.
			if (dist == 0)
			{
				double angle = start + (sweep / 2);
				dist = (float)Math.Sin((angle) * baseChartUtils.toRadian);
			}
			// Depth keys for the radial walls at the start and end angles.
			distSta = (float)Math.Sin(start * baseChartUtils.toRadian);
			distEnd = (float)Math.Sin(end * baseChartUtils.toRadian);
		}

		/// <summary>
		/// Returns the point where a ray from the ellipse center at the given angle meets the
		/// ellipse. For a 200 × 100 rectangle and 45°, a = atan(2) ≈ 63.4°, giving an offset of
		/// about (44.7, 44.7) from the center, which lies on the 45° ray.
		/// </summary>
		public static PointF calcArcPoint(RectangleF rf, float angle)
		{
			float r1 = (float)rf.Width / 2;
			float r2 = (float)rf.Height / 2;
			float aR = (float)(angle * baseChartUtils.toRadian);
			// Math.Atan only returns -90° to 90°, so angles in (90, 270] need 180° added to land
			// on the left half.
			double a = Math.Atan(r1 / r2 * Math.Tan(aR));
			if (aR > Math.PI / 2 && aR <= Math.PI * 3 / 2)
				a += Math.PI;
			PointF pc = new PointF((float)rf.X + r1, (float)rf.Y + r2);
			return new PointF(pc.X + r1 * (float)Math.Cos(a), pc.Y + r2 * (float)Math.Sin(a));
		}

		/// <summary>
		/// Splits the slice into up to eight shapes: radial walls at the start and end, and outer
		/// and inner rim bands, each with its own depth key; unused slots stay null for
		/// SortablePolyList.AddRange to skip.
		/// </summary>
		public SortablePoly[] createPolygons(RectangleF rf, float start, float sweep, float offy)
		{
			SortablePoly[] ps = (SortablePoly[])Array.CreateInstance(typeof(SortablePoly), 8);
			int pl = 0;
			if (sweep < 0)
			{
				start += sweep;
				sweep = -sweep;
			}
			for (; start < 0; )
				start += 360;
			float end = start + sweep;
			float w = (float)rf.Width * .5f;
			float h = (float)rf.Height * .5f;
			float sa = (float)(start * baseChartUtils.toRadian);
			float ea = (float)(end * baseChartUtils.toRadian);
			float r = w / h;
			double a = Math.Atan(r * Math.Tan(sa));
			// Same ray-to-ellipse conversion as calcArcPoint, also covering the second turn (450,
			// 630] because end can exceed 360.
			if ((sa > Math.PI / 2 && sa <= Math.PI * 3 / 2) ||
				(sa > Math.PI * 5 / 2 && sa <= Math.PI * 7 / 2))
				a += Math.PI;
			double a1 = Math.Atan(r * Math.Tan(ea));
			if ((ea > Math.PI / 2 && ea <= Math.PI * 3 / 2) ||
				(ea > Math.PI * 5 / 2 && ea <= Math.PI * 7 / 2))
				a1 += Math.PI;
			PointF pc = new PointF((float)rf.X + w, (float)rf.Y + h);
			PointF pm = new PointF(pc.X + w * (float)Math.Cos(a), pc.Y + h * (float)Math.Sin(a));
			PointF pm2 = new PointF(pc.X + w * (float)Math.Cos(a1), pc.Y + h * (float)Math.Sin(a1));
			PointF pm1 = pc;
			PointF pm3 = pc;
			RectangleF rf1 = rf;
			// With a hole, the inner wall points sit innerRad percent along each radius, and rf1
			// is shrunk to the hole: for innerRad 40, r1 becomes -0.6 and each side moves in by
			// 0.6 of the half axis, leaving 0.4 of the width and height.
			if (innerRad > 0)
			{
				float r1 = innerRad * .01F;
				pm1 = new PointF((pm.X - pc.X) * r1 + pc.X, (pm.Y - pc.Y) * r1 + pc.Y);
				pm3 = new PointF((pm2.X - pc.X) * r1 + pc.X, (pm2.Y - pc.Y) * r1 + pc.Y);
				r1--;
				rf1.Inflate(r1 * w, r1 * h);
			}
			// Each radial wall is a closed quad: inner point, inner point moved down, outer point
			// moved down, outer point, and the inner point again to close it.
			PointF[] ptfs1 = (PointF[])Array.CreateInstance(typeof(PointF), 5);
			ptfs1[0] = pm1;
			ptfs1[1] = new PointF(pm1.X, pm1.Y + offy);
			ptfs1[2] = new PointF(pm.X, pm.Y + offy);
			ptfs1[3] = pm;
			ptfs1[4] = pm1;
			PointF[] ptfs2 = (PointF[])Array.CreateInstance(typeof(PointF), 5);
			ptfs2[0] = pm3;
			ptfs2[1] = new PointF(pm3.X, pm3.Y + offy);
			ptfs2[2] = new PointF(pm2.X, pm2.Y + offy);
			ptfs2[3] = pm2;
			ptfs2[4] = pm3;
			// The start wall faces the viewer only for start in (90, 270); with translucent colors
			// it is kept anyway, flagged hidden and given no brush so only its outline is drawn.
			if (this.isalpha || (start > 90f && start < 270f))
			{
				ps[pl] = new IndexedPoly(series, point, ptfs1);
				ps[pl].hidden = !(start > 90f && start < 270f);
				ps[pl].dist = distSta;
				ps[pl].pen = pen;
				ps[pl].brush = ps[pl].hidden ? null : brush;
				pl++;
			}
			// The end wall faces the viewer when the end angle lies in (270, 450), below 90 or
			// above 630.
			if (this.isalpha || ((end > 270f && end < 450f) || (end < 90f || end > 630)))
			{
				ps[pl] = new IndexedPoly(series, point, ptfs2);
				ps[pl].hidden = !((end > 270f && end < 450f) || (end < 90f || end > 630));
				ps[pl].dist = distEnd;
				ps[pl].pen = pen;
				ps[pl].brush = ps[pl].hidden ? null : brush;
				pl++;
			}
			// Only the back half of the hole wall, 180 to 360, is seen, so the slice's angles are
			// clipped to that range; its key is negative and scaled by the hole size.
			if (innerRad > 0f)
			{
				float st = start;
				if (st < 180f)
					st = 180f;
				float en = start + sweep;
				if (en > 360f)
					en = 360f;
				if (en > st)
				{
					ps[pl] = new PieCylindricSide(series, point, rf1, st, en - st, offy);
					((PieCylindricSide)ps[pl]).dist =
						(float)Math.Sin(((st + ((en - st)) * .5F) * baseChartUtils.toRadian)) * innerRad * .01;
					ps[pl].pen = pen;
					ps[pl].brush = brush;
					((PieCylindricSide)ps[pl]).inside = true;
					pl++;
				}
				// A slice running past 540 reaches the back half again on its second turn, from
				// 180 to end - 360.
				if (start + sweep > 540f)
				{
					st = 180;
					en = start + sweep - 360;
					ps[pl] = new PieCylindricSide(series, point, rf1, st, en - st, offy);
					((PieCylindricSide)ps[pl]).dist =
						(float)Math.Sin(((st + ((en - st)) * .5F) * baseChartUtils.toRadian)) * innerRad * .01;
					ps[pl].pen = pen;
					ps[pl].brush = brush;
					((PieCylindricSide)ps[pl]).inside = true;
					pl++;
				}
			}


			// Only the front half of the outer rim, 0 to 180, is seen: a slice ending by 180 shows
			// whole, one from past 180 to past 540 shows the full front half, and otherwise the
			// parts before 180 and after 360 are added separately.
			if (start + sweep <= 180)
			{
				ps[pl] = new PieCylindricSide(series, point, rf, start, sweep, offy);
				ps[pl].dist = dist;
				ps[pl].pen = pen;
				ps[pl].brush = brush;
				pl++;
				if (innerRad > 0f)
				{
					ps[pl] = new PieCylindricSide(series, point, rf1, start, sweep, offy);
					ps[pl].dist = dist * innerRad * .01;
					ps[pl].pen = pen;
					ps[pl].brush = brush;
					((PieCylindricSide)ps[pl]).inside = true;
					pl++;
				}
			}
			else if (start > 180 && start + sweep > 540)
			{
				ps[pl] = new PieCylindricSide(series, point, rf, 0, 180, offy);
				ps[pl].dist = dist;
				ps[pl].pen = pen;
				ps[pl].brush = brush;
				pl++;
				if (innerRad > 0)
				{
					ps[pl] = new PieCylindricSide(series, point, rf1, 0, 180, offy);
					ps[pl].dist = dist * innerRad * .01;
					ps[pl].pen = pen;
					ps[pl].brush = brush;
					((PieCylindricSide)ps[pl]).inside = true;
					pl++;
				}
			}
			else
			{
				// The part from start to 180; when start is past 90 its key is the sine of that
				// part's middle, since the slice's own key may come from angles that are not
				// drawn.
				if (start < 180 && start + sweep > 180)
				{
					ps[pl] = new PieCylindricSide(series, point, rf, start, 180 - start, offy);
					if (start > 90)
						ps[pl].dist =
							(float)Math.Sin(((start + ((180 - start)) * .5F) * baseChartUtils.toRadian));
					else
						ps[pl].dist = dist;
					ps[pl].pen = pen;
					ps[pl].brush = brush;
					pl++;
					if (innerRad > 0)
					{
						ps[pl] = new PieCylindricSide(
							series, point, rf1, start, 180 - start, offy);
						ps[pl].dist = ps[pl - 1].dist * innerRad * .01;
						ps[pl].pen = pen;
						ps[pl].brush = brush;
						((PieCylindricSide)ps[pl]).inside = true;
						pl++;
					}
				}
				if (start + sweep > 360)
				{
					ps[pl] = new PieCylindricSide(series, point, rf, 0, start + sweep - 360, offy);
					// The wrapped part from 0 to end - 360 takes the sine of its own middle when
					// it ends before 450, for example end 400 gives sin 20°.
					if (start + sweep < 450)
						ps[pl].dist =
							(float)Math.Sin(((start + sweep - 360) * .5F) * baseChartUtils.toRadian);
					else
						ps[pl].dist = dist;
					ps[pl].pen = pen;
					ps[pl].brush = brush;
					pl++;
					if (innerRad > 0)
					{
						ps[pl] = new PieCylindricSide(series, point, rf1, 0, start + sweep - 360, offy);
						ps[pl].dist = ps[pl - 1].dist * innerRad * .01;
						ps[pl].pen = pen;
						ps[pl].brush = brush;
						((PieCylindricSide)ps[pl]).inside = true;
						pl++;
					}
				}
			}
			return ps;
		}
	}

	/// <summary>
	/// ArrayList of SortablePoly with a typed indexer; a wrong element type throws on read.
	/// </summary>
	internal class SortablePolyList : System.Collections.ArrayList
	{
		new public SortablePoly this[int index]
		{
			get
			{
				return (SortablePoly)base[index];
			}
		}

		/// <summary>
		/// Null entries are skipped, so the fixed-size array from createPolygons can be added
		/// directly.
		/// </summary>
		public void AddRange(SortablePoly[] pls)
		{
			foreach (SortablePoly sp in pls)
			{
				if (sp != null)
					Add(sp);
			}
		}

		/// <summary>
		/// minDist is lowered to each closer hit, so the last hit kept is the nearest below the
		/// starting threshold; with no hit the result is false and all outputs are -1.
		/// </summary>
		public bool GetNearestDataPoint(double x, double y, double minDist,
			out int seriesIndex, out int pointIndex, out double distance)
		{
			bool ok = false;
			seriesIndex = -1;
			pointIndex = -1;
			distance = -1;
			foreach (SortablePoly sp in this)
			{
				double dist = sp.Distance((float)x, (float)y);
				if (dist < minDist)
				{
					ok = true;
					minDist = dist;
					distance = baseChartUtils.AsInt(dist);
					seriesIndex = sp._series;
					pointIndex = sp._point;
					// distance is rounded by AsInt, so any shape under about half a unit ends the
					// scan at once.
					if (distance == 0)
						return ok;
				}
			}
			return ok;
		}

		/// <summary>
		/// Walks backward so that RemoveAt does not shift the items still to be visited.
		/// </summary>
		public void RemoveHiddenPolygons()
		{
			for (int i = Count - 1; i >= 0; i--)
			{
				if (this[i].hidden)
					RemoveAt(i);
			}
		}
	}

	internal class IndexedPieList : System.Collections.ArrayList
	{
		new public IndexedPie this[int index]
		{
			get
			{
				return (IndexedPie)base[index];
			}
		}
	}

	/// <summary>
	/// Polygon without series or point indices that first tests with IsOnAnyPolygon before the base
	/// distance.
	/// </summary>
	internal class IndexedPoly2 : IndexedPoly
	{
		internal IndexedPoly2(PointF[] ps)
			: base(ps)
		{ }

		public override Double Distance(Single x, Single y)
		{
			if (pts != null && baseChartUtils.IsOnAnyPolygon(pts.Length, pts, x, y))
				return 0;
			return base.Distance(x, y);
		}
	}

	/// <summary>
	/// Flat polygon tied to a series and point; the same points are used for drawing, hit testing
	/// and GetPath.
	/// </summary>
	internal class IndexedPoly : SortablePoly
	{
        internal PointF[] pts;
		internal IndexedPoly(int s, int p, PointF[] ps)
		{
			this._series = s;
			this._point = p;
			pts = ps;
		}
		internal IndexedPoly(PointF[] ps)
		{
			pts = ps;
		}

		internal bool Contains(float x, float y)
		{
			if (pts == null)
				return false;

			return baseChartUtils.IsOnPolygon(pts.Length, pts, x, y);
		}

		/// <summary>
		/// Measures only from each point to the next, not from the last back to the first; the
		/// walls from createPolygons repeat their first point so their outline is closed.
		/// </summary>
		public override double Distance(float x, float y)
		{
			if (this.Contains(x, y))
				return 0;

			double minDistance = double.MaxValue;
			for (int i = 0; i < pts.Length - 1; i++)
			{
				double dist =
					baseChartUtils.MinDistanceToSegment(pts[i].X, pts[i].Y,
					pts[i + 1].X, pts[i + 1].Y, x, y);
				minDistance = dist < minDistance ? dist : minDistance;
			}
			return minDistance;
		}

		/// <summary>
		/// Fills before outlining so the outline stays visible; a null brush, as on hidden walls,
		/// draws the outline only.
		/// </summary>
		public override void Draw(System.Drawing.Graphics g)
		{
			if (brush != null)
			{
				g.FillPolygon(this.brush, this.pts);
			}
			if (pen != null)
			{
				g.DrawPolygon(this.pen, this.pts);
			}
		}

		public override PointF[] GetPointsOfPoly()
		{
			return pts;
		}

		/// <summary>
		/// Returns a new path each call; the caller must dispose it.
		/// </summary>
		public override GraphicsPath GetPath()
        {
            GraphicsPath gp = new GraphicsPath();
            gp.AddPolygon(pts);
            return gp;
        }
	}

	internal class IndexedPolyList : System.Collections.ArrayList
	{
		public IndexedPolyList()
			: base()
		{ }

		public IndexedPolyList(int capacity)
			: base(capacity)
		{ }

		new public IndexedPoly this[int index]
		{
			get
			{
				return (IndexedPoly)base[index];
			}
		}

		public void AddRange(IndexedPoly[] pls)
		{
			base.AddRange(pls);
		}

		/// <summary>
		/// Like SortablePolyList.GetNearestDataPoint, but a non-negative seriesIndex limits the
		/// search to that series; with a negative one any series may match and seriesIndex receives
		/// the match, and it is left as given when nothing is found.
		/// </summary>
		public bool GetNearestDataPoint(int x, int y, double minDist, ref int seriesIndex, out int pointIndex, out int distance)
		{
			bool ok = false;
			pointIndex = -1;
			distance = -1;
			if (seriesIndex >= 0)
			{
				foreach (IndexedPoly ip in this)
				{
					double dist = ip.Distance(x, y);
					if (dist < minDist)
					{
						if (ip._series == seriesIndex)
						{
							ok = true;
							minDist = dist;
							distance = baseChartUtils.AsInt(dist);
							seriesIndex = ip._series;
							pointIndex = ip._point;
							if (distance == 0)
								return ok;
						}
					}
				}
			}
			else
			{
				foreach (IndexedPoly ip in this)
				{
					double dist = ip.Distance(x, y);
					if (dist < minDist)
					{
						ok = true;
						minDist = dist;
						distance = baseChartUtils.AsInt(dist);
						seriesIndex = ip._series;
						pointIndex = ip._point;
						if (distance == 0)
							return ok;
					}
				}
			}
			return ok;
		}
	}
}

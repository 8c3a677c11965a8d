/*
 * Caches drawn pie slice geometry so data points map to screen positions and screen points map
 * back to data points. Each slice is a RectangleF whose X and Y hold the pie center and whose
 * Width and Height hold start angle and sweep in degrees, stored point-major so one point's series
 * sit side by side. setPointRadius and setPointRadiusXY switch on stacked mode, where hit testing
 * picks a ring around the first center instead of a grid cell; the XY setters switch on elliptical
 * 3D geometry. get3DPolyCount must run before get3DPoly and get3DPolyDataIndex, which read the
 * list it builds.
 */
namespace C1.Win.C1Chart
{
	using System;
	using System.Drawing;
	using C1.Util.Localization;

	internal class pieCache : noCache
	{
		/// <summary>
		/// Grid of separate pies laid across m_origin; only the non-stacked branch of hitTest uses
		/// it to turn a cursor position into a point index.
		/// </summary>
		private int m_rows;
		private int m_cols;
		private int m_series;
		private int m_points;
		/// <summary>
		/// Hole radius for flat pies, recomputed by setRadius and by setPointRadius for point 0.
		/// </summary>
		private double m_innerRadius;
		private double m_xradius;
		private double m_yradius;
		/// <summary>
		/// Hole semi-axes of 3D pies, set only by setRadiusXY and used by testSlice3d when the pie
		/// is not stacked.
		/// </summary>
		private double m_xinner;
		private double m_yinner;

		RectangleF   m_origin = RectangleF.Empty;
		/// <summary>
		/// Indexed by getIndex; RectangleF.Empty means no slice was set, which getRadialPosition
		/// rejects.
		/// </summary>
		private RectangleF[] m_slice;
		private SortablePolyList[] m_polylists;
		/// <summary>
		/// Per-point pie centers; stacked hitTest reads only entry 0, and testSlice and testSlice3d
		/// use them when useCenter is set.
		/// </summary>
		internal Point[] m_centers;
		internal double[] m_pointRadius;
		/// <summary>
		/// Flattened copy of every m_polylists entry, rebuilt on each get3DPolyCount call.
		/// </summary>
		private SortablePolyList polyList;
		/// <summary>
		/// Returned by getPointRadius when no per-point radii have been set.
		/// </summary>
		double m_radius = 1;
		

		internal double[] m_pointXRadius;
		internal double[] m_pointYRadius;

		internal bool   is3d;
		/// <summary>
		/// Vertical pixel shift subtracted from a stored center by testSlice3d when useCenter is
		/// set.
		/// </summary>
		internal int	m_dy;
		internal bool   m_isStacked;

		internal pieCache(ChartPlot plotarea, ChartGroup group, RectangleF origin, int nrows, int ncols, int nseries, int npoints) : base(plotarea, group)
		{
			m_origin = origin;
			m_rows = nrows;
			m_cols = ncols;
			m_series = nseries;
			m_points = npoints;

			// Every slice starts as Empty so slices that were never set can be told apart.
			int n = m_series*m_points;
			m_slice = new RectangleF[n];
			for (int i=0; i<n; i++)
			{
				m_slice[i] = RectangleF.Empty;
			}

			m_centers = new Point[m_points];
		}

		internal int getIndex(int series, int point)
		{
			if (series < 0 || series >= m_series)
				throw new ArgumentException(C1Localizer.GetString("Invalid series index specified"));
			if (point < 0 || point >= m_points)
				throw new ArgumentException(C1Localizer.GetString("Invalid point index specified"));
			// Point-major layout: with 3 series, point 2 series 1 gives 2*3+1 = 7, and the series
			// of one point form a contiguous run that hitTest walks.
			return  point * m_series + series;
		}

		internal int getPoint(int index, out int series)
		{
			if (index < 0 || index >= m_series*m_points)
				throw new ArgumentException(C1Localizer.GetString("Invalid index specified"));
			// Inverse of getIndex: the series is what remains after removing whole groups of
			// m_series, so index 7 with 3 series gives series 1 of point 2.
			int point = intDiv(index, m_series);
			series = index - point*m_series;
			return point;
		}

		internal void setPointRadius(int point, double radius)
		{
			// The first per-point radius turns on stacked mode and allocates the array, so
			// getPointRadius stops falling back to m_radius.
			if (m_pointRadius == null)
			{
				m_isStacked = true;
				m_pointRadius = new double[m_points];
			}
			if (point < 0 || point >= m_points)
				throw new ArgumentException(C1Localizer.GetString("Invalid point index specified"));
			m_pointRadius[point] = radius;

			// Only point 0 sets the hole; InnerRadius is a percentage, so radius 100 with
			// InnerRadius 30 gives an inner radius of 30.
			if (point == 0)
				m_innerRadius = (double)radius*0.01*m_group.Pie.InnerRadius;
							
		}

        internal double getPointRadius(int point)
        {
            if (m_pointRadius == null)
                return m_radius;
			if (point < 0 || point >= m_points)
				throw new ArgumentException(C1Localizer.GetString("Invalid point index specified"));
            return m_pointRadius[point];
        }

		internal void setRadius(double radius)
		{
			m_radius = radius;
			m_innerRadius = (double)m_radius*0.01*m_group.Pie.InnerRadius;
		}

		internal void setRadiusXY(double xrad, double yrad)
		{
			m_xradius = xrad;
			m_yradius = yrad;
			is3d = true;
			// InnerRadius is a percentage, so 0.01 times it scales both semi-axes.
			double r = 0.01*m_group.Pie.InnerRadius;
			m_xinner = (double)xrad*r;
			m_yinner = (double)yrad*r;
		}

		internal void setPointRadiusXY(int point, double xrad, double yrad)
		{
			// Like setPointRadius, the first call turns on stacked mode, and it also turns on 3D
			// geometry.
			if (m_pointXRadius == null)
			{
				is3d = true;
				m_isStacked = true;
				m_pointXRadius = new double[m_points];
			}
			if (m_pointYRadius == null)
			{
				m_pointYRadius = new double[m_points];
			}
			if (point < 0 || point >= m_points)
				throw new ArgumentException(C1Localizer.GetString("Invalid point index specified"));
			m_pointXRadius[point] = xrad;
			m_pointYRadius[point] = yrad;
		}

		internal double getPointXRadius(int point)
		{
			if (m_pointXRadius == null)
				return m_xradius;
			if (point < 0 || point >= m_points)
				throw new ArgumentException(C1Localizer.GetString("Invalid point index specified"));
			return m_pointXRadius[point];
		}

		internal double getPointYRadius(int point)
		{
			if (m_pointYRadius == null)
				return m_yradius;
			if (point < 0 || point >= m_points)
				throw new ArgumentException(C1Localizer.GetString("Invalid point index specified"));
			return m_pointYRadius[point];
		}

        internal void setSlice(int series, int point, double x, double y, double start, double angle)
        {
			int index = getIndex(series, point);
			// Packs center, start angle and sweep into one RectangleF; readers take Width as the
			// start and Height as the sweep.
			m_slice[index] = new RectangleD(x, y, start, angle).ToRectangleF();
        }

		PointD getRadialPosition(int series, int point, bool unitOffsets)
		{
			int index = getIndex(series, point);
			RectangleF slice = m_slice[index];
			if (slice.Equals(RectangleF.Empty))
				throw new ArgumentException(C1Localizer.GetString("Pie slice does not exist"));

			double r;
			PointD p;
			// Unit offsets use radius 1 around the origin, so the result is a direction rather
			// than a position.
			if (unitOffsets)
			{
				r = 1;
				p = new PointD(0, 0);
			}
			else
			{
				r = getPointRadius(point);
				p = new PointD((PointF)slice.Location);
			}
			double xrad = getPointXRadius(point);
			double yrad = getPointYRadius(point);

			if (is3d)
			{
				// On an ellipse the drawn degrees become eccentric angles through
				// convertPointAngle, and end gets 2π added when the slice wraps past 0 so the
				// midpoint lands inside the slice.
				double start = slice.Width;
				const double rad = Math.PI / 180;
				start *= rad;
				double end = (slice.Width + slice.Height);
				end *= rad;
				start = convertPointAngle(point, start);
				end = convertPointAngle(point, end);
				if (end < start)
					end += 2 * Math.PI;
				double a = (start + end) / 2;
				
				if (unitOffsets)
				{
					p.X += Math.Cos(a);
					// The Y term is scaled by yrad/xrad so the direction follows the squashed
					// ellipse while X keeps unit length.
					p.Y += (double)yrad/xrad*Math.Sin(a);
				}
				else
				{
					p.X += xrad*Math.Cos(a);
					p.Y += yrad*Math.Sin(a);
				}
			}
			else
			{
				// Flat pie: the mid-angle is start plus half the sweep, e.g. start 30 and sweep 60
				// give 60 degrees, and radius 100 yields an offset of about (50, 86.6).
				double a = slice.Width + slice.Height / 2;
				const double rad = Math.PI / 180;
				a *= rad;
				p.X += r*Math.Cos(a);
				p.Y += r*Math.Sin(a);
			}
			return p;
		}

		public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			return getRadialPosition(seriesIndex, pointIndex, false).ToPoint();
		}

		public override PointD getUnitRadialOffsets(int seriesIndex, int pointIndex)
		{
			// Any failure, such as an unset slice or a bad index, yields nopointd instead of an
			// exception.
			try
			{
				return getRadialPosition(seriesIndex, pointIndex, true);
			}
			catch
			{
				return nopointd;
			}
		}

		public override PointD getUnitOrthogonalOffsets(int seriesIndex, int pointIndex)
		{
			return getUnitRadialOffsets (seriesIndex, pointIndex);
		}

		public override bool getNearestDataPoint(Int32 x,
												 Int32 y, 
												 CoordinateFocusEnum focus,
												 ref Int32 seriesIndex,
												 out Int32 pointIndex,
												 out Int32 distance)
		{
			// Outputs are reset first; the method returns true whenever the cache has slices, even
			// when hitTest finds nothing and the indices stay -1.
			seriesIndex = -1;
			pointIndex = -1;
			distance = -1;
			if (m_series <= 0
				|| m_points <= 0)
				return false;
			
			double d=Double.MaxValue;

			int indx = hitTest(x, y, out d);
			if (indx >= 0)
			{
				distance = (int)Math.Round(d);
				pointIndex = getPoint(indx, out seriesIndex);
			}  
			
			return true;
		}

		double dirFactor(double yval)
		{
			// Negates the value for clockwise pies so that angle signs follow the drawing
			// direction.
			if (!m_group.Pie.Clockwise)
				return yval;
			else
				return -yval;
		}

		internal int hitTest(double x, double y,
							 out double distance)
		{
			int index = -1;
			distance = double.MaxValue;
			int i0 = 0, j0 = 0;
			int point = 0;
			double r = 0;
			// Stacked pies share one center, so the point is chosen by which ring around
			// m_centers[0] reaches the cursor.
			if (m_isStacked)
			{
				PointF c = (PointF)m_centers[0];
                double pr = (x - c.X) * (x - c.X) + (y - c.Y) * (y - c.Y);
				if (is3d)
				{
					if (m_pointXRadius == null || m_pointYRadius == null)
						return index;
					double angle = Math.Atan2(x - c.X, y - c.Y);
					// Converts to the angle from the X axis, because Atan2 gets its arguments as
					// (dx, dy).
					angle = Math.PI / 2 - angle;
					// Scans from the last point down and stops at the first whose ring contains
					// the cursor; point stays 0 when none does.
					for (int p = m_points - 1;
							 p >= 0;
							 --p)
					{
						double x0 = m_pointXRadius[p] * m_pointXRadius[p];
						double y0 = m_pointYRadius[p] * m_pointYRadius[p];
						double sa = Math.Sin(angle), ca = Math.Cos(angle);
						// ar is the squared radius, along the cursor's direction, of the ellipse
						// with this point's semi-axes, compared against the squared cursor
						// distance pr.
						double ar = x0 * y0 / (x0 * sa * sa + y0 * ca * ca);
						if (ar >= pr)
						{
							point = p;
							break;
						}
					}
				}
				else
				{
					// Without per-point radii no ring can be chosen, so -1 is returned.
					if (m_pointRadius == null)
						return index;
					for (int p = m_points - 1; p >= 0; --p)
						if (m_pointRadius[p] * m_pointRadius[p] >= pr)
						{
							point = p;
							r = m_pointRadius[p];
							break;
						}
				}
			}
			else
			{
				// Separate pies fill a cols by rows grid over m_origin; the cursor's cell, clamped
				// into the grid, gives the point.
				double ww = m_origin.Width / m_cols;
				double hh = m_origin.Height / m_rows;

				i0 = asInt((x - m_origin.X) / ww);
				if (i0 < 0) i0 = 0;
				if (i0 >= m_cols) i0 = m_cols - 1;

				j0 = asInt((y - m_origin.Y) / hh);
				if (j0 < 0) j0 = 0;
				if (j0 >= m_rows) j0 = m_rows - 1;
				point = j0 * m_cols + i0;
				// Cells past the last point in a partial row are remapped: with 3 columns and 5
				// points, cell 5 is empty, and the point picked is 2 above when the vertical
				// offset inside the cell is not larger than the horizontal one, else 4 to the
				// left; if the cell to the left is empty too, the point directly above is used.
				if (point >= m_points)
				{
					if (point - 1 >= m_points)
						point -= m_cols;
					else
						if (y - (m_origin.Top + j0*hh) <= x - (m_origin.Left + i0*ww))
							point -= m_cols;
						else
							point--;
				}
				r = m_radius;
			}
			double sr = r*r;
			
			// The series of this point are contiguous in m_slice, so they are scanned as one run.
			int i = getIndex(0, point);
			int count = i + m_series;
			for (; i < count; ++i)
			{
				// An exact 3D hit ends the scan at once.
				if (is3d)
				{
					double d = testSlice3d(i, x, y);
					if (d < distance)
					{
						distance = d;
						index = i;
					}
					if (distance == 0)
						break;
					continue;
				}
				RectangleF slice = m_slice[i];
				// Hole slices have no geometry and are skipped.
				if (_data.IsHole(slice.X) || _data.IsHole(slice.Y))
					continue;
				double dx = x - slice.X;
				double dy = y - slice.Y;
				double pr = dx*dx + dy*dy;
				double angle, start, end;
				sliceAngles(slice, dx, dy, out angle, out start, out end);

				// The second test covers slices wrapping past 360: start 330 and end 390 accept an
				// angle of 10 because 370 <= 390.
				if (angle >= start && angle <= end || end >= 360 && angle + 360 <= end)
				{		// radial line intersects with the slice
					if (pr <= sr)
					{	// point is within [inner] radius
						// Inside the sweep but within the hole, the distance is the gap to the
						// inner radius; otherwise it is an exact hit and ends the scan.
						if (pr < m_innerRadius * m_innerRadius)
							distance = m_innerRadius - Math.Sqrt(pr); 
						else
							distance = 0;
						index = i;
						break;
					}
					else
					{
						// Beyond the rim, the distance is how far past the radius the cursor lies.
						double d = Math.Sqrt(pr) - r;
						if (d < distance)
						{
							distance = d;
							index = i;
						}
					}
				}
				else
				{		// point is out of radial lines estimate distance to the lines
					const double rad = Math.PI / 180;
					start *= rad;
					end *= rad;
					// dirFactor(-1) is -1 for counter-clockwise pies and 1 for clockwise ones,
					// which sets the sine sign so each edge ends at radius r on screen, where Y
					// grows downward.
					int dir = -1;
					double x1 = slice.X + r * Math.Cos(start);
					double y1 = slice.Y + dirFactor(dir) * r * Math.Sin(start);
					double x2 = slice.X + r * Math.Cos(end);
					double y2 = slice.Y + dirFactor(dir) * r * Math.Sin(end);
					double d = minDistanceToSegment(slice.X, slice.Y, x1, y1, x, y);
					if (d < distance)
					{
						distance = d;
						index = i;
					}
					d = minDistanceToSegment(slice.X, slice.Y, x2, y2, x, y);
					if (d < distance)
					{
						distance = d;
						index = i;
					}
				}
			}
			int si;
			double dist;
			// Without an exact hit, this point's 3D polygon list may report a nearer data point,
			// which then replaces index and distance; i is reused as its point output.
			if (m_polylists != null && distance != 0 && point < m_polylists.Length)
				if (m_polylists[point].GetNearestDataPoint(x, y, distance, out si, out i, out dist))
				{
					index = getIndex(si, i);
					distance = dist;
				}
			return index;
		}

		public override RectangleF getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			// Holes give an empty rectangle; otherwise X and Y are the center, Width the start
			// angle and Height the end angle, e.g. start 30 and sweep 60 give Width 30 and Height
			// 90.
			RectangleF r = (RectangleF)Rectangle.Empty;
			int i = getIndex(seriesIndex, pointIndex);
			RectangleF slice = m_slice[i];
			if (!(_data.IsHole(slice.X) || _data.IsHole(slice.Y)))
			{
				r.X = slice.X;
				r.Y = slice.Y;
				r.Width = slice.Width;
				r.Height = r.Width + slice.Height;
			}

			return r;
		}

		internal double convertAngle(double angle, bool dir)
		{
			return convertAngle(angle, dir, m_xradius, m_yradius);
		}

        internal double convertPointAngle(int point, double angle, bool dir)
        {
            // Without per-point radii, the chart-wide semi-axes are used.
            if (m_pointXRadius == null || m_pointYRadius == null)
                return convertAngle(angle, dir);
            if (point < 0 || point >= m_points)
                throw new ArgumentException(C1Localizer.GetString("Invalid point index specified"));
            return convertAngle(angle, dir, m_pointXRadius[point], m_pointYRadius[point]);
        }

		double convertAngle(double angle, bool dir, double xradius, double yradius)
		{
			// Flat pies need no conversion.
			if (!is3d)
				return angle;
			// a maps between a drawn angle and the ellipse's eccentric angle; dir chooses which
			// way the mapping goes.
			double a = dir ? yradius / xradius : xradius / yradius;
			while (angle < 0)
				angle += 2 * Math.PI;
			while (angle > 2 * Math.PI)
				angle -= 2 * Math.PI;
			// Atan only spans -π/2 to π/2, so quadrants II and III get π added and negatives get
			// 2π; with xradius 100, yradius 50 and dir false, a = 2, so 45° maps to about 63.4°
			// and 135° maps to -63.4° + 180° = 116.6°.
			double result = Math.Atan(a * Math.Tan(angle));
			if (angle > Math.PI/2 && angle <= 3*Math.PI/2)
				result += Math.PI;
			if (result < 0)
				result += 2*Math.PI;
			return result;
		}

		internal double convertAngle(double angle)
		{
			return convertAngle(angle, false);
		}

		internal double convertPointAngle(int point, double angle)
		{
			return convertPointAngle(point, angle, false);
		}

		internal int GetDistance(int seriesIndex, int pointIndex, int x, int y, bool useCenter)
		{
			int index = getIndex(seriesIndex, pointIndex);
			// Truncates testSlice's distance to an int; getIndex throws on bad indices.
			return (int)testSlice(seriesIndex, pointIndex, x, y, useCenter);
		}

		/// <summary>
		/// The angle of the offset (dx, dy) from the slice center and the slice's start and end
		/// angles, all in degrees.
		/// </summary>
		private void sliceAngles(RectangleF slice, double dx, double dy, out double angle, out double start, out double end)
		{
			// dy is negated because screen Y grows downward, and dirFactor flips it back for
			// clockwise pies.
			angle = Math.Atan2(dirFactor(-dy), dx) * 180 / Math.PI % 360;
			if (angle < 0)
				angle += 360;

			start = dirFactor(-slice.Width);
			end = dirFactor(-(slice.Width + slice.Height));

			// A negative start shifts both bounds by 360: with Clockwise on, Width -30 and Height
			// 60 give start 330 and end 390, which the wrap test in the callers handles.
			if (start < 0)
			{
				start += 360;
				end += 360;
			}
		}

		private double testSlice(int si, int pi, double x, double y, bool useCenter)
		{
			int index = getIndex(si, pi);
			if (is3d)
				return testSlice3d(si, pi, x, y, useCenter);
			double r = getPointRadius(pi);
			RectangleF slice = m_slice[index];
			// useCenter measures from the point's stored center with a radius 10% larger, leaving
			// some slack around the pie.
			if (useCenter)
			{
				slice.X = (float)m_centers[pi].X;
				slice.Y = (float)m_centers[pi].Y;
				r *= 1.1;
			}

			double distance = double.MaxValue;
			double sr = r*r;

			// Holes return MaxValue so they never win a minimum.
			if (_data.IsHole(slice.X) || _data.IsHole(slice.Y))
				return distance;

			double dx = x - slice.X;
			double dy = y - slice.Y;
			double pr = dx*dx + dy*dy;
			double angle, start, end;
			sliceAngles(slice, dx, dy, out angle, out start, out end);

			if (angle >= start && angle <= end || end >= 360 && angle + 360 <= end)
			{		// radial line intersects with the slice
				// No inner radius is checked here, so anywhere within the radius counts as 0.
				if (pr <= sr)
				{	// point is within [inner] radius
					distance = 0;
					return distance;
				}
				else
				{
					double d = Math.Sqrt(pr) - r;
					if (d < distance)
						distance = d;
				}
			}
			else
			{		// point is out of radial lines estimate distance to the lines
				const double rad = Math.PI / 180;
				start *= rad;
				end *= rad;
				int dir = -1;
				double x1 = slice.X + r * Math.Cos(start);
				double y1 = slice.Y + dirFactor(dir) * r * Math.Sin(start);
				double x2 = slice.X + r * Math.Cos(end);
				double y2 = slice.Y+ dirFactor(dir) * r * Math.Sin(end);
				double d = minDistanceToSegment(slice.X, slice.Y, x1, y1, x, y);
				if (d < distance)
					distance = d;
				d = minDistanceToSegment(slice.X, slice.Y, x2, y2, x, y);
				if (d < distance)
					distance = d;
			}

			return distance;
		}

		private double testSlice3d(int si, int pi, double x, double y, bool useCenter)
		{
			double distance = double.MaxValue;

			int index = getIndex(si, pi);
			RectangleF slice = m_slice[index];
			double rx = getPointXRadius(pi);
			double ry = getPointYRadius(pi);
			if (useCenter)
			{
				slice.X = (float)m_centers[pi].X;
				slice.Y = (float)(m_centers[pi].Y - m_dy);
				rx *= 1.1;
				ry *= 1.1;
			}

			if (_data.IsHole(slice.X) || _data.IsHole(slice.Y))
				return distance;

			double dx = x - slice.X;
			double dy = y - slice.Y;
			double pr = dx*dx + dy*dy;
			// Angles here come straight from Atan2 and the stored Width and Height, in degrees,
			// without dirFactor.
			double angle = Math.Atan2(dy, dx)*180/Math.PI;
			if (angle < 0)
				angle += 360;
			
			double start = slice.Width;
			double end = (slice.Width + slice.Height);
			// rAngle is the eccentric angle used to find the ellipse rim along the cursor's
			// direction, and rpr below is the squared distance to that rim.
			double rAngle = convertPointAngle(pi, angle*Math.PI/180);
			if (angle >= start && angle <= end || end >= 360 && angle + 360 <= end)
			{		// radial line intersects with the slice
				double dxr = rx*Math.Cos(rAngle);
				double dyr = ry*Math.Sin(rAngle);
				double rpr = dxr*dxr + dyr*dyr;
				if (pr <= rpr)
				{	// point is within [inner] radius
					// dxr/rx is the cosine of rAngle, so xr and yr lie on the hole ellipse;
					// stacked rings have no hole, so any point inside counts as a hit.
					double xr = m_isStacked ? 0 : m_xinner*dxr/rx;
					double yr = m_isStacked ? 0 : m_yinner*dyr/ry;
					double dr = m_isStacked ? 0 : xr*xr + yr*yr;
					if (pr > dr)
						distance = 0;
					else
						distance = Math.Sqrt(dr) - Math.Sqrt(pr); 
				}
				else
				{
					double d = Math.Sqrt(pr) - Math.Sqrt(rpr);
					if (d < distance)
						distance = d;
				}
			}
			else
			{		// point is out of radial lines estimate distance to the lines
				const double rad = Math.PI / 180;
				start *= rad;
				end *= rad;
				// Edge segments end on the rim, at the converted start and end angles.
				start = convertPointAngle(pi, start);
				end = convertPointAngle(pi, end);
				double x1 = slice.X + rx * Math.Cos(start);
				double y1 = slice.Y + ry * Math.Sin(start);
				double x2 = slice.X + rx * Math.Cos(end);
				double y2 = slice.Y + ry * Math.Sin(end);
				double d = minDistanceToSegment(slice.X, slice.Y, x1, y1, x, y);
				if (d < distance)
					distance = d;
				d = minDistanceToSegment(slice.X, slice.Y, x2, y2, x, y);
				if (d < distance)
					distance = d;
			}

			return distance;
		}

		/// <summary>
		/// Flat-index variant used by hitTest: it derives the point with getPoint, never moves to a
		/// stored center, and scales the hole by the chart-wide m_xradius and m_yradius.
		/// </summary>
		private double testSlice3d(int i, double x, double y)
		{
			double distance = double.MaxValue;
			RectangleF slice = m_slice[i];

			if (_data.IsHole(slice.X) || _data.IsHole(slice.Y))
				return distance;

			double dx = x - slice.X;
			double dy = y - slice.Y;
			double pr = dx*dx + dy*dy;
			double angle = Math.Atan2(dy, dx)*180/Math.PI;
			if (angle < 0)
				angle += 360;
			
			double start = slice.Width;
			double end = (slice.Width + slice.Height);
			int si = 0;
			int p = getPoint(i, out si);
			double rAngle = convertPointAngle(p, angle*Math.PI/180);
			double rx = getPointXRadius(p);
			double ry = getPointYRadius(p);
			if (angle >= start && angle <= end || end >= 360 && angle + 360 <= end)
			{		// radial line intersects with the slice
				double dxr = rx*Math.Cos(rAngle);
				double dyr = ry*Math.Sin(rAngle);
				double rpr = dxr*dxr + dyr*dyr;
				if (pr <= rpr)
				{	// point is within [inner] radius
                    double xr = m_isStacked ? 0 : m_xinner * dxr / m_xradius;
                    double yr = m_isStacked ? 0 : m_yinner * dyr / m_yradius;
					double dr = m_isStacked ? 0 : xr*xr + yr*yr;
					if (pr > dr)
						distance = 0;
					else
						distance = Math.Sqrt(dr) - Math.Sqrt(pr); 
				}
				else
				{
					double d = Math.Sqrt(pr) - Math.Sqrt(rpr);
					if (d < distance)
						distance = d;
				}
			}
			else
			{		// point is out of radial lines estimate distance to the lines
				const double rad = Math.PI / 180;
				start *= rad;
				end *= rad;
				start = convertPointAngle(p, start);
				end = convertPointAngle(p, end);
				double x1 = slice.X + rx * Math.Cos(start);
				double y1 = slice.Y + ry * Math.Sin(start);
				double x2 = slice.X + rx * Math.Cos(end);
				double y2 = slice.Y+ ry * Math.Sin(end);
				double d = minDistanceToSegment(slice.X, slice.Y, x1, y1, x, y);
				if (d < distance)
					distance = d;
				d = minDistanceToSegment(slice.X, slice.Y, x2, y2, x, y);
				if (d < distance)
					distance = d;
			}

			return distance;
		}

		internal void setSlice3d(int pnt, SortablePolyList plist)
		{
			// Allocated on first use; a point at or beyond m_points is ignored.
			if (m_polylists == null)
				m_polylists = new SortablePolyList[m_points];
			if (pnt < m_points)
				m_polylists[pnt] = plist;
		}

		public override int get3DPolyCount()
		{
			if (m_polylists != null)
			{
				// polyList is reused and cleared, so indices given to get3DPoly and
				// get3DPolyDataIndex refer to the latest count.
				if (polyList == null)
					polyList = new SortablePolyList();
				else
					polyList.Clear();
				for (int i = 0; i < m_polylists.Length; i++)
					if (m_polylists[i] != null)
						polyList.AddRange(m_polylists[i].ToArray(typeof(SortablePoly)));
				return polyList.Count;
			}
			return 0;
		}
		public override Point get3DPolyDataIndex(int i)
		{
			// An index out of range, or a call before any count, gives Point.Empty.
			if (polyList != null && i >= 0 && i < polyList.Count)
				return polyList[i].GetIndex();
			return Point.Empty;
		}
		public override PointF[] get3DPoly(int i)
	{
			// An index out of range, or a call before any count, gives null.
			if (polyList != null && i >= 0 && i < polyList.Count)
				return polyList[i].GetPointsOfPoly();
			return null;
		}
	
	}
}

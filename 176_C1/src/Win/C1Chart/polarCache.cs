/*
 * Maps between polar data coordinates and screen pixels for a circular chart, using settings
 * copied from the X and Y axes when the cache is built. The X value is an angle around m_center
 * and the Y value is a radius measured from the Y axis minimum, or from its maximum when the Y
 * axis is reversed. getCoordFromDataCoord and getDataCoordFromCoord are inverses, and the nearest
 * point and nearest series searches compare positions from getChartDataPointPositionD, except for
 * the single-axis focus modes, which compare data values.
 */
using System;
using System.Drawing;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	internal class polarCache : noCache
	{
		/// <summary>
		/// -1 when the X axis is not reversed and 1 when it is; it multiplies the sine term, so an
		/// unreversed axis turns angles upward on a screen whose Y grows downward.
		/// </summary>
		protected double m_xfactor = 1;
		protected Circular m_circ;
		protected PointD m_center = PointD.Empty;
		protected double m_scale = 1;
		/// <summary>
		/// Radial origin: the Y axis Max when it is reversed, else its Min.
		/// </summary>
		protected double m_yoffset;
		protected double m_circStart;

		/// <summary>
		/// Axis ranges captured by the constructor; IsInPlotRange and getChartDataPointPosition
		/// compare against them, so later axis changes need a new cache.
		/// </summary>
		protected double m_ymax = double.NaN;
		protected double m_ymin = double.NaN;
		protected double m_xmax = double.NaN;
		protected double m_xmin = double.NaN;
		protected bool m_degrees;
		protected bool m_yrev;

		internal polarCache(ChartPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
			ChartAxis ax = _xaxis;
			if (ax.Reversed)
				m_xfactor = 1;
			else
				m_xfactor = -1;
			m_circ = ax._circular;
			m_circStart = ax._circularStart;
			m_center = new PointD(ax._circularCenterF);
			m_degrees = ax._circularDegrees;
			m_scale = ax.Scaling;
			m_xmin = ax.Min;
			m_xmax = ax.Max;

			ax = _yaxis;
			m_yrev = ax.Reversed;
			if (m_yrev)
				m_yoffset = ax.Max;
			else
				m_yoffset = ax.Min;
			m_ymin = ax.Min;
			m_ymax = ax.Max;
		}

		internal ChartAxis _xaxis
		{
			get	{return m_plotarea._chartarea.AxisX;}
		}
		internal ChartAxis _yaxis
		{
			get	{return m_plotarea._chartarea.AxisY;}
		}

		public override Point getCoordFromDataCoord(Double x, Double y)
		{
			Point point = nopoint;
			// With Y min 0, y = 10 and scale 2, an angle of zero radians puts the pixel 20 right
			// of the center, and a quarter turn puts it 20 above when the X axis is not reversed.
			double rad = m_circ._toRadians(x + m_circStart);
			double r;
			if (m_yrev)
				r = m_yoffset - y;
			else
				r = y - m_yoffset;
			point.X = (int)Math.Round(r * Math.Cos(rad)*m_scale + m_center.X);
			point.Y = (int)Math.Round(r * Math.Sin(rad)*m_xfactor*m_scale + m_center.Y);

			return point;
		}

		public override PointD getDataCoordFromCoord(Int32 x, Int32 y)
		{
			double dx = x - m_center.X;
			double dy = y - m_center.Y;

			double r = Math.Sqrt(dx * dx + dy * dy);

			if (r != 0)
			{
				// Normalizing to a unit vector and dividing dy by m_xfactor undoes the flip
				// applied in getCoordFromDataCoord; at the center the angle becomes 0.
				dx /= r;
				dy /= r * m_xfactor;
			}
			else
			{
				dx = 0;
				dy = 0;
			}
			double x0 = Math.Atan2(dy, dx);

			const double rad = Math.PI * 2;
			// The start angle is removed and the result wrapped into [0, 2π) before an optional
			// conversion to degrees.
			x0 -= m_circ.GetStartRadians();
			x0 %= rad;
			if (x0 < 0)
				x0 += rad;
			if (m_degrees)
				x0 = m_circ._degreesFromRadians(x0);
			// Pixels go back to data units, measured from the radial origin.
			r /= m_scale;
			if (m_yrev)
				r = m_yoffset - r;
			else
				r += m_yoffset;

			return new PointD(x0, r);
		}

		/// <summary>
		/// Linear search of m_stacks for the entry with this series and the same X, whose Y
		/// replaces pf's; pointIndex is not used, and nopointd comes back when nothing matches.
		/// </summary>
		public virtual PointD getStackedChartDataValue(Int32 seriesIndex, Int32 pointIndex, PointD pf)
		{
			int i = 0;
			int count = m_stacks.Count;
			for(;
				i < count;
				++i)
			{
				stackedPoint sp = (stackedPoint)m_stacks[i];
				if (sp.s == seriesIndex
					&& sp.X == pf.X)
				{
					pf.Y = sp.Y;
					break;
				}
			}
			if (i == count)
				return nopointd;

			return pf;
		}

		public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			PointD pt = getChartDataPoint(seriesIndex, pointIndex);
			if (!isPoint(pt))
				return nopoint;
			else
			{
				// Stacked values skip the Y range check; other points outside [m_ymin, m_ymax]
				// give nopoint.
				if (isStacked)
					pt = getStackedChartDataValue(seriesIndex, pointIndex, pt);
				else
				{
					if (pt.Y < m_ymin || pt.Y > m_ymax)
						return nopoint;
				}

				return getCoordFromDataCoord(pt.X, pt.Y);
			}
		}

		public override PointD getUnitRadialOffsets(int seriesIndex, int pointIndex)
		{
			PointD pos = getChartDataPointPositionD(seriesIndex, pointIndex);
			PointD org = m_center;
			return getUnitOffsets(org.X, org.Y, pos.X, pos.Y);
		}

		public override PointD getUnitOrthogonalOffsets(int seriesIndex, int pointIndex)
		{
			return getUnitRadialOffsets (seriesIndex, pointIndex);
		}

		private double distanceToPoint(int x, int y, CoordinateFocusEnum focus, Int32 seriesIndex, Int32 pointIndex)
		{
			double distance = Double.MaxValue;
			PointD pd = nopointd, pf = nopointd;

			// XCoord compares angles and YCoord compares radii in data units, while XandYCoord
			// uses the pixel distance; any other focus returns MaxValue.
			switch (focus)
			{
				case CoordinateFocusEnum.XCoord:
					pd = getDataCoordFromCoord(x, y);
					pf = getChartDataPoint(seriesIndex, pointIndex);
					distance = Math.Abs(pf.X - pd.X);
					break;

				case CoordinateFocusEnum.YCoord:
					pd = getDataCoordFromCoord(x, y);
					pf = getChartDataPoint(seriesIndex, pointIndex);
					if (isStacked)
						pf = getStackedChartDataValue(seriesIndex, pointIndex, pf);
					distance = Math.Abs(pf.Y - pd.Y);
					break;

				case CoordinateFocusEnum.XandYCoord:
					pf = getChartDataPointPositionD(seriesIndex, pointIndex);
					pd.X = pf.X - x;
					pd.Y = pf.Y - y;
					distance = Math.Sqrt((pd.X * pd.X) + (pd.Y * pd.Y));
					break;
			}
			return distance;
		}

		public override bool getNearestDataPoint(Int32 x, Int32 y, CoordinateFocusEnum focus, ref Int32 seriesIndex, out Int32 pointIndex, out Int32 distance)
		{
			bool found = false;
			pointIndex = -1;
			distance = -1;

			Double d = Double.MaxValue;
			Double pd = 0;

			int ssCount, ss;
			ssCount = _seriesList.Count;
			ss = 0;
			// A valid seriesIndex restricts the search to that series, otherwise every series is
			// scanned; seriesIndex is written only when a point is found.
			if (seriesIndex >= 0 && seriesIndex < ssCount)
			{
				ss = seriesIndex;
				ssCount = seriesIndex + 1;
			}

			for (; ss < ssCount; ss++)
			{
				ChartDataSeries sd = _seriesList[ss];
				PointD[] pda = sd.PointData.CopyDataOutPD();
				int ptCount = pda.Length;
				for (int i = 0; i < ptCount; ++i)
				{
					PointD pf = pda[i];

					if (sd.IsHole(pf.X) || sd.IsHole(pf.Y))
						continue;

					pd = distanceToPoint(x, y, focus, ss, i);

					if (pd < d)
					{
						seriesIndex = ss;
						pointIndex = i;
						d = pd;
						found = true;
					}
				}
		 }

			if (found)
				distance = (int)Math.Round(d);
		
			return found;
		}

		public override bool getNearestDataSeries(int x, int y, ref int seriesIndex, out int distance)
		{
			bool found = false;
			distance = -1;

			Double d = Double.MaxValue;
			Double pd = 0;

			int ssCount, ss;
			ssCount = _seriesList.Count;
			ss = 0;
			if (seriesIndex >= 0 && seriesIndex < ssCount)
			{
				ss = seriesIndex;
				ssCount = seriesIndex + 1;
			}

			for (; ss < ssCount; ss++)
			{
				ChartDataSeries sd = _seriesList[ss];
				PointD[] pda = sd.PointData.CopyDataOutPD();
				int ptCount = pda.Length;
				// Distance is taken to each segment between consecutive points, so a series with
				// fewer than two points is never found, and segments touching a hole are skipped.
				for (int i = 0; i < ptCount - 1; ++i)
				{
					PointD pf1 = pda[i];
					PointD pf2 = pda[i + 1];

					if (sd.IsHole(pf1.X) || sd.IsHole(pf1.Y) || sd.IsHole(pf2.X) || sd.IsHole(pf2.Y))
						continue;

					pf1 = getChartDataPointPositionD(ss, i);
					pf2 = getChartDataPointPositionD(ss, i + 1);
					pd = baseChartUtils.MinDistanceToSegment(pf1.X, pf1.Y, pf2.X, pf2.Y, x, y);

					if (pd < d)
					{
						seriesIndex = ss;
						d = pd;
						found = true;
					}
				}
			}

			if (found)
				distance = (int)Math.Round(d);
		
			return found;
		}

		public override bool IsInPlotRange(double x, double y)
		{
			// Bounds are inclusive on both axes.
			return x >= m_xmin && x <= m_xmax && 
				y >= m_ymin && y <= m_ymax;
		}
	}
}

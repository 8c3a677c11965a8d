/*
 * Caches the axis scaling, translation and ranges of an XY-style chart group so it can map data
 * values to pixel positions and back, and uses that mapping for hit testing. setScaling stores the
 * scale pair (swapped when the chart is inverted) and then calls setPlotRanges, so it has to run
 * before any conversion; until then the ranges are NaN and every range check fails.
 * GetPointDFromDataCoord and getDataCoordFromCoord are the forward and inverse transforms, taking
 * logarithmic axes and inversion into account. The nearest-point and nearest-series searches use
 * them for plain, stacked, histogram and 3D groups. The class also resizes bubble rectangles and
 * serves cached area arrays and 3D polygons.
 */
using System;
using System.Drawing;
using C1.Win.C1Chart;
using System.Windows.Forms;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	#region xyCache
	/// <summary>
	/// This class caches all the information useful for a lookup of the geometric positions of points that are drawn 
	/// by plots for which the <see cref="ChartGroup.ChartType"/> property is Scatter, Line, LineSymbols, Splines, 
	/// SplineSymbols, Bubble.
	/// </summary>
	internal class xyCache : noCache
	{
		/// <summary>
		/// True when the chart is drawn with X and Y exchanged; the transforms then swap the two
		/// coordinates between the log step and the scale step.
		/// </summary>
		internal bool m_inverted;
		/// <summary>
		/// Pixels per data unit for the horizontal and vertical output coordinates; the defaults of
		/// 1, with zero translation, give an identity mapping until setScaling runs.
		/// </summary>
		internal double m_xscale = 1, m_yscale = 1;
		internal double m_xtrans, m_ytrans;
		/// <summary>
		/// The ranges start as NaN, so every comparison in the range checks is false and no point
		/// counts as in range before setPlotRanges fills them.
		/// </summary>
		private double m_xmin = double.NaN, m_xmax = double.NaN;
		private double m_ymin = double.NaN, m_ymax = double.NaN;
        /// <summary>
        /// Bubble diameters in pixels, indexed first by series and then by point;
        /// getRectFromDataIndex uses them when this array is not null.
        /// </summary>
        private int[][] m_bubbleSizes;
		/// <summary>
		/// 3D polygons served by the get3DPoly* methods; a null list reads as zero polygons.
		/// </summary>
		internal IndexedPolyList polyList;

		/// <summary>
		/// Set from the axes by setPlotRanges; they select log conversion in the transforms and in
		/// the distance measures.
		/// </summary>
		protected bool m_xlog, m_ylog;
		
		internal xyCache(ChartPlot plotarea, ChartGroup group): base(plotarea, group)
		{}
		/// <summary>
		/// Sets the scaling.
		/// </summary>
		/// <param name="inverted">if set to <c>true</c> [inverted].</param>
		/// <param name="xscale">The xscale.</param>
		/// <param name="yscale">The yscale.</param>
		/// <param name="xtrans">The xtrans.</param>
		/// <param name="ytrans">The ytrans.</param>
		internal void setScaling(bool inverted, double xscale, double yscale,	double xtrans, double ytrans)
		{
			// When inverted, the caller's pairs are stored swapped, so m_xscale/m_xtrans always
			// scale whatever ends up on the horizontal output after GetPointDFromDataCoord swaps
			// the coordinates.
			m_inverted = inverted;
			if (inverted)
			{
				m_xscale = yscale; m_yscale = xscale;
				m_xtrans = ytrans; m_ytrans = xtrans;
			}
			else
			{
				m_xscale = xscale; m_yscale = yscale;
				m_xtrans = xtrans; m_ytrans = ytrans;
			}
			// The axis limits and log flags are refreshed on every scaling change, so the range
			// checks stay consistent with the new transform.
			setPlotRanges();
		}
		/// <summary>
		/// Sets the size of the bubble.
		/// </summary>
		/// <param name="bubSizes">The bub sizes.</param>
        internal void setBubbleSizes(int[][] bubSizes)
        {
            m_bubbleSizes = bubSizes;
        }
		/// <summary>
		/// Sets the plot ranges.
		/// </summary>
		internal void setPlotRanges()
		{
			// The X limits come from AxisX in data units, the same units the range checks are
			// given.
			m_xmin = m_plotarea._chartarea.AxisX.Min;
			m_xmax = m_plotarea._chartarea.AxisX.Max;
			m_xlog = m_plotarea._chartarea.AxisX.IsLogarithmic;

			// The Y range and log flag come from AxisY2 when this cache's group is
			// ChartGroups.Group1, and from AxisY otherwise.
			if (_data._group.Equals(_data._chart.ChartGroups.Group1))
			{
				m_ymin = m_plotarea._chartarea.AxisY2.Min;
				m_ymax = m_plotarea._chartarea.AxisY2.Max;
				m_ylog = m_plotarea._chartarea.AxisY2.IsLogarithmic;
			}
			else
			{
				m_ymin = m_plotarea._chartarea.AxisY.Min;
				m_ymax = m_plotarea._chartarea.AxisY.Max;
				m_ylog = m_plotarea._chartarea.AxisY.IsLogarithmic;
			}
		}

        /// <summary>
        /// Closed-interval test on both axes in data units; a NaN argument, or a range not set yet,
        /// gives false.
        /// </summary>
        public override bool IsInPlotRange(double x, double y)
        {

            return (x >= m_xmin && x <= m_xmax && y >= m_ymin && y <= m_ymax);
        }

		internal bool inPlotRange(double x, double y)
		{
			return (x >= m_xmin && x <= m_xmax && y >= m_ymin && y <= m_ymax);

		}
		/// <summary>
		/// Used for stacked values, which are compared after MathPowWithBaseX/MathPowWithBaseY map
		/// them back from log space on log axes, because the stored limits are in data units.
		/// </summary>
		private bool inPlotRangeLog(double x, double y)
		{
			if (m_xlog)
				x = MathPowWithBaseX(x);
			if (m_ylog)
				y = MathPowWithBaseY(y);

			return (x >= m_xmin && x <= m_xmax && y >= m_ymin && y <= m_ymax);

		}
		/// <summary>
		/// Determines if it within the plot range.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="y1">The Y1.</param>
		/// <returns><c>true</c> if it within the plot range; otherwise, <c>false</c>.</returns>
		internal bool inPlotRange(double x, double y, double y1)
		{
			// Tests whether a vertical span from y to y1 reaches into the plot. With ymin 0 and
			// ymax 10: y=12, y1=5 gives true; y=12, y1=15 gives false; y=-3, y1=4 gives true. An X
			// outside the range gives false at once.
			bool inrange = false;
			if (x >= m_xmin && x <= m_xmax)
			{
				if (y >= m_ymin)
					inrange = (y <= m_ymax || y1 <= m_ymax);
				else
					inrange = (y1 >= m_ymin);
			}
			
			return inrange;

		}
		/// <summary>
		/// Gets the point D from the data coord.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns></returns>
		protected PointD GetPointDFromDataCoord(double x, double y)
		{
			// A value that is not positive has no logarithm, so on a log axis it is set to 0 and
			// flagged. The flags then skip the scale-and-translate step for that output
			// coordinate, which leaves it at raw 0.
			bool _xInRange = true, _yInRange = true;
			if (m_xlog)
			{
				if (x > 0)
					x = MathLogWithBaseX(x);
				else
				{
					x = 0;
					_xInRange = false;
				}
			}
			if (m_ylog)
			{
				if (y > 0)
					y = MathLogWithBaseY(y);
				else
				{
					y = 0;
					_yInRange = false;
				}
			}
			// The swap comes after the log step, so each value is logged with its own axis's base,
			// and before scaling, so the swapped m_xscale/m_xtrans apply to the exchanged value.
			if (m_inverted)
			{
				double t=x;
				x = y; y = t;
			}

			// Worked example: x=5 with m_xscale 2 and m_xtrans 10 gives pixel 20. On a log axis, x
			// is first replaced by MathLogWithBaseX(x).
			if (_xInRange)
				x = x * m_xscale + m_xtrans;
			if (_yInRange)
				y = y * m_yscale + m_ytrans;
			return new PointD(x, y);
		}
		/// <summary>
		/// Gets the point F from the data coord.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns></returns>
		public PointF GetPointFFromDataCoord(double x, double y)
		{
			return GetPointDFromDataCoord(x, y).ToPointF();
		}
		
		/// <summary>
		/// Gets the coord from data coord.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns></returns>
		public override Point getCoordFromDataCoord(double x, double y)
		{
			// Rounds the double pixel position to an integer Point; GetPointFFromDataCoord keeps
			// fractional precision instead.
			return GetPointDFromDataCoord(x, y).ToPoint();
		}

		/// <summary>
		/// Gets the data coord from coord.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns></returns>
		public override PointD getDataCoordFromCoord(int x, int y)
		{
			// This reverses the scale and translate step first: with m_xscale 2 and m_xtrans 10,
			// pixel 20 gives (20-10)/2 = 5. The power functions then undo the log step, and the
			// swap restores data order.
			double dx = ((double)x - m_xtrans) / m_xscale;
			double dy = ((double)y - m_ytrans) / m_yscale;

			if (m_xlog)
			{
				dx = MathPowWithBaseX(dx);
			}
			if (m_ylog)
			{
				dy = MathPowWithBaseY(dy);
			}

			// When inverted, the horizontal pixel coordinate carries the data Y value, so the two
			// coordinates are put back as (dy, dx).
			PointD p;
            if (m_inverted)
            {
                p = new PointD(dy, dx);
            }
			else
				p = new PointD(dx, dy);

			return p;
		}
		/// <summary>
		/// Gets the chart data point position.
		/// </summary>
		/// <param name="seriesIndex">Index of the series.</param>
		/// <param name="pointIndex">Index of the point.</param>
		/// <returns></returns>
		public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			// Gets the point's data values, rejects missing points, and rejects unstacked points
			// outside the axis ranges. For stacked groups it replaces Y with the accumulated stack
			// value, then converts to pixels and adds any 3D depth offset.
			PointD p = getChartDataPoint(seriesIndex, pointIndex);
			if (!isPoint(p))
				return noCache.nopoint;
			if (!m_group.m_stacked && !inPlotRange(p.X, p.Y))
				return noCache.nopoint;
			// The stack entry is matched by series and by exact X. If no entry matches, the point
			// was not stacked and it has no position.
			if (m_stacks != null)
			{
				int stki = 0, stkn = m_stacks.Count;
				for (; stki< stkn; stki++)
				{
					noCache.stackedPoint stkp = (noCache.stackedPoint) m_stacks[stki];
					if (stkp.s == seriesIndex && stkp.X == p.X)
					{
						p.Y = (double)stkp.Y;
						break;
					}
				}
				// The loop ran to the end without a break, so no stack entry matched.
				if (stki == stkn)
					return noCache.nopoint;
			}
			Point lp;
			lp = getCoordFromDataCoord(p.X, p.Y);
			if (m_plotarea.m_view3d.Is3D)
			{
				if (m_group.Is3DPlot)
				{
					// Groups are counted from the back: with 2 3D groups, the group at 3D position
					// 0 gets gindex 1 and is shifted one full group depth.
					int gindex = m_plotarea.m_view3d.Num3DGroups - m_plotarea.Get3DPos(m_group) - 1;
					float delta = 0f;
					float dx, dy;
					if (m_group.ChartType == Chart2DTypeEnum.Line || 
						m_group.ChartType == Chart2DTypeEnum.Area ||
						m_group.ChartType == Chart2DTypeEnum.Step ||
						m_group.ChartType == Chart2DTypeEnum.Histogram)
					{
						// For Line, Area, Step and Histogram, each non-excluded series gets a
						// fractional depth within its group. cindex counts the shown series before
						// this one and tindex counts all shown series. With 4 shown and cindex 2,
						// stacked gives delta 2/4 = 0.5 and unstacked gives 1 - 3/4 = 0.25. No
						// shown series leaves delta at 0.
						int tindex = 0, cindex = 0;
						for (int i = 0; i < _seriesList.Count; i++)
						{
							if (getChartSeries(i).Display != SeriesDisplayEnum.Exclude)
							{
								if (i < seriesIndex)
									cindex++;
								tindex++;
							}
						}
						if (tindex > 0)
						{
							if (m_group.Stacked)
								delta = ((float)cindex) / ((float)tindex);
							else
								delta = 1 - ((float)cindex + 1) / ((float)tindex);
						}
					}
					dx = m_plotarea.m_view3d.DeltaXG * (gindex + delta);
					dy = m_plotarea.m_view3d.DeltaYG * (gindex + delta);
					lp.X = (int)(lp.X + dx);
					lp.Y = (int)(lp.Y + dy);
				}
				else
				{
					// A 2D group drawn inside a 3D view is shifted by one view depth unless it is
					// first in drawing order.
					if (m_group._chart.ChartGroups.ChartGroupsCollection._getDrawingOrder(m_group) != 0)
					{
						lp.X = (int)(lp.X + m_plotarea.m_view3d.DeltaX);
						lp.Y = (int)(lp.Y + m_plotarea.m_view3d.DeltaY);
					}
				}
			}
			return lp;
		}
		/// <summary>
		/// Returns the same 3D shift that getChartDataPointPosition adds, as a float offset. The
		/// hit tests subtract it from the mouse position, or add it to segment ends, so the
		/// comparisons happen in the same space as the drawing. Outside a 3D view it is
		/// PointF.Empty.
		/// </summary>
		private PointF Get3DDelta(int seriesIndex)
		{
			PointF pf = PointF.Empty;
			if (m_plotarea.m_view3d.Is3D)
			{
				if (m_group.Is3DPlot)
				{
					int gindex = m_plotarea.m_view3d.Num3DGroups - m_plotarea.Get3DPos(m_group) - 1;
					float delta = 0f;
					float dx, dy;
					if (m_group.ChartType == Chart2DTypeEnum.Line || 
						m_group.ChartType == Chart2DTypeEnum.Area ||
						m_group.ChartType == Chart2DTypeEnum.Step ||
						m_group.ChartType == Chart2DTypeEnum.Histogram)
					{
						int tindex = 0, cindex = 0;
						for (int i = 0; i < _seriesList.Count; i++)
						{
							if (getChartSeries(i).Display != SeriesDisplayEnum.Exclude)
							{
								if (i < seriesIndex)
									cindex++;
								tindex++;
							}
						}
						if (tindex > 0)
						{
							if (m_group.Stacked)
								delta = ((float)cindex) / ((float)tindex);
							else
								delta = 1 - ((float)cindex + 1) / ((float)tindex);
						}
					}
					dx = m_plotarea.m_view3d.DeltaXG * (gindex + delta);
					dy = m_plotarea.m_view3d.DeltaYG * (gindex + delta);
					pf.X = dx; 
					pf.Y = dy; 
				}
				else
				{
					if (m_group._chart.ChartGroups.ChartGroupsCollection._getDrawingOrder(m_group) != 0)
					{
						pf.X = m_plotarea.m_view3d.DeltaX;
						pf.Y = m_plotarea.m_view3d.DeltaY;
					}
				}
			}
			return pf;
		}
		/// <summary>
		/// Gets the rect from data index.
		/// </summary>
		/// <param name="seriesIndex">Index of the series.</param>
		/// <param name="pointIndex">Index of the point.</param>
		/// <returns></returns>
		public override RectangleF getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			// For bubble groups the base rectangle is replaced by a square of the bubble's size,
			// centred on the same spot and clipped to the plot rectangle. A size of 0 or less, or
			// a null size list, keeps the base rectangle.
			RectangleF rf = base.getRectFromDataIndex(seriesIndex, pointIndex);

			#region Bubble
			if (m_bubbleSizes != null && !rf.IsEmpty)
			{
				// Re-size the rect for BubbleChart
				try
				{
					int[] _sizelist = m_bubbleSizes[seriesIndex];
					if (_sizelist != null)
					{
						int _size = 0;
						if (m_bubbleSizes[seriesIndex] != null)
							_size = _sizelist[pointIndex];
						if (_size > 0)
						{
							// Example: a base rect at X 10 with Width 20 and a size of 8 moves X
							// to 10 + (20-8)/2 = 16 and sets Width to 8, so both rectangles share
							// the centre 20.
							rf.X += (rf.Width - _size) / 2;
							rf.Y += (rf.Height - _size) / 2;
							rf.Width = _size;
							rf.Height = _size;
							rf.Intersect(m_plotarea._rect);
						}
					}
				}
				catch
				{ }
			}
			#endregion

			return rf;
		}
		/// <summary>
		/// Gets the unit radial offsets.
		/// </summary>
		/// <param name="seriesIndex">Index of the series.</param>
		/// <param name="pointIndex">Index of the point.</param>
		/// <returns></returns>
		public override PointD getUnitRadialOffsets(int seriesIndex, int pointIndex)
		{
			// The result is the unit offsets of the point's pixel position relative to the centre
			// of the plot area, as computed by noCache.getUnitOffsets; a missing point gives
			// nopointd.
			ChartPlot plot = m_plotarea;

			PointD p = getChartDataPointPositionD(seriesIndex, pointIndex);

			if (!isPoint(p))
				return noCache.nopointd;
			PointD o = new PointD((plot._left + plot._right) / 2,
									(plot._top + plot._bottom) / 2);

			o = noCache.getUnitOffsets(p.X, p.Y, o.X, o.Y);
			
			return o;
		}
		/// <summary>
		/// Gets the unit orthogonal offsets.
		/// </summary>
		/// <param name="seriesIndex">Index of the series.</param>
		/// <param name="pointIndex">Index of the point.</param>
		/// <returns></returns>
		public override PointD getUnitOrthogonalOffsets(int seriesIndex, int pointIndex)
		{
			// Builds a unit vector perpendicular to the chord between the nearest valid neighbours
			// before and after the point; invalid neighbours are skipped by walking further out.
			PointD p = getChartDataPointPositionD(seriesIndex, pointIndex);

			if (!isPoint(p))
				return noCache.nopointd;
			
			PointD pm1 = noCache.nopointd, pp1 = noCache.nopointd;
			for (int i = pointIndex; i > 0 && !isPoint(pm1); )
				pm1 = getChartDataPointPositionD(seriesIndex, --i);
			for (int i = pointIndex, indexMax= getChartSeries(seriesIndex).PointData.Length - 1; 
				i < indexMax && !isPoint(pp1); )
				pp1 = getChartDataPointPositionD(seriesIndex, ++i);

			// Equal ends means neither neighbour was found, or both resolved to the same position,
			// so no direction can be derived.
			if (pm1.Equals(pp1))
				return noCache.nopointd;
			// When only one neighbour exists, the point itself serves as the other end of the
			// chord.
			if (!isPoint(pm1))
				pm1 = p;
			else if (!isPoint(pp1))
				pp1 = p;

			// The chord angle is turned 90 degrees toward the side where p lies. With pm1 (0,0),
			// pp1 (10,0) and p (5,5), the chord angle is 0 and the angle to p is pi/4 >= 0, so the
			// result is pi/2, giving (0,1).
			pp1.X -= pm1.X; pp1.Y -= pm1.Y;
			double angle = Math.Atan2(pp1.Y, pp1.X);
			if (Math.Atan2(p.Y - pm1.Y, p.X - pm1.X) >= angle)
				angle += (Math.PI/2);
			else
				angle -= (Math.PI/2);
			
			p.X = Math.Cos(angle);
			p.Y = Math.Sin(angle);
			return p;
		}
		/// <summary>
		/// Gets the nearest stacked data point.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="focus">The focus.</param>
		/// <param name="seriesIndex">Index of the series.</param>
		/// <param name="pointIndex">Index of the point.</param>
		/// <param name="distance">The distance.</param>
		/// <returns></returns>
		public virtual bool getNearestStackedDataPoint(int x, int y,
			CoordinateFocusEnum focus, ref int seriesIndex,
			out int pointIndex, out int distance)
		{
			// Hit test over stacked entries, whose values are kept in stack space. The distance is
			// measured against the mouse position converted to data units and is turned into
			// pixels at the end. Afterwards the best stack entry is mapped back to a series and an
			// index in its own data.
			bool foundPoint = false;
			pointIndex = -1;
			distance = -1;

			PointD pf = getDataCoordFromCoord(x, y);
			PointD pd = noCache.nopointd;
			double mind = double.MaxValue, d = 0;
			int bestind = -1;
			// isHist is 0 until the first series is classified. It becomes 1 while histogram
			// series are handled as bars, or -1 after a non-histogram series, which stops the
			// histogram checks for the remaining entries.
			int isHist = 0;
			int stkn = m_stacks.Count;
			noCache.stackedPoint stkp = null;
			for (int stki = 0; stki< stkn; stki++)
			{
				stkp = (noCache.stackedPoint) m_stacks[stki];
				if (stkp.s < 0 || stkp.s >= _seriesList.Count)
					continue;
				if (seriesIndex >= 0 && stkp.s != seriesIndex)
					continue;
				// For 3D line plots, each series sits at its own depth, so the mouse position is
				// shifted back by that series' 3D offset before it is converted.
				if (m_plotarea.m_view3d.Is3D && m_group.Is3DPlot &&
					m_group.ChartType == Chart2DTypeEnum.Line)
				{
					PointF p3d = Get3DDelta(stkp.s);
					pf = getDataCoordFromCoord((int)(x - p3d.X), (int)(y - p3d.Y));
				}
				if (isHist >= 0)
				{
					ChartDataSeries cd = _seriesList[(int)stkp.s];
					if (cd._isHistogram)
					{
						DisplayTypeEnum _displayType = cd.Histogram.DisplayType;

						// All consecutive stack entries of this series are copied into pc as the
						// bar outline. The entries are assumed to be grouped by series.
						if (!_displayType.Equals(DisplayTypeEnum.FrequencyGraph))
						{
							isHist = 1;
							int sti = stki;
							int stj = sti + 1;
							noCache.stackedPoint s = null;
							for (; stj < stkn; stj++)
							{
								s = (noCache.stackedPoint)m_stacks[stj];
								if (s.s != stkp.s)
									break;
							}

							PointD[] pc = new PointD[stj - stki];
							int i = 0;
							for (; stki < stj; stki++)
							{
								s = (noCache.stackedPoint)m_stacks[stki];
								pc[i].X = s.X;//xpoint from current processed series
								pc[i].Y = s.Y;//ypoint from current processed series
								i++;
							}

							// The gathering loop left stki on the next series' first entry;
							// stepping back one lets the outer loop's increment land on it rather
							// than skip it.
							if (stki > 0 && stki < stkn)
							{
								stki--;
							}

							// Perform a test that supposes that the X is exact:
							if (getExactHistogramDataPoint(pf, cd, focus, pc,
								stkp.s, ref pointIndex, ref distance))
							{
								// An exact hit inside a bar is recomputed against the series' own
								// data with X focus, so pointIndex refers to the data rather than
								// to the stack entries.
								seriesIndex = stkp.s;
								pc = cd.PointData.CopyDataOutPD();
								return getExactHistogramDataPoint(pf, cd,
									CoordinateFocusEnum.XCoord, pc,
									seriesIndex, ref pointIndex, ref distance);
							}

							// Perform a test that supposes that information is missing:
							if (getNearestHistogramDataPoint(x, y, cd, pf,
								stkp.s, focus, pc,
								ref mind, ref stj, ref pointIndex, true))
							{
								// The bar index found is made absolute by adding the series' first
								// stack position.
								bestind = sti + pointIndex;
								foundPoint = true;
							}
							continue;
						}
					}
					// Reached only for series that are not histograms shown as bars.
					isHist = -1;
				}
				// Stack entries outside the axis ranges are never candidates.
				if (!inPlotRangeLog(stkp.X, stkp.Y))
					continue;
				switch (focus)
				{
					case CoordinateFocusEnum.XandYCoord:
						// On log axes the mouse value is logged so that it matches the log-space
						// stack values. When inverted, data Y is scaled by m_xscale, as in the
						// forward transform. XandY keeps squared pixel distance; the single-axis
						// cases keep data-unit distance.
						if (m_inverted)
						{
							if (m_xlog)
								pd.X = ((double)stkp.Y - MathLogWithBaseX(pf.Y)) * m_xscale;
							else
								pd.X = ((double)stkp.Y - pf.Y) * m_xscale;
							if (m_ylog)
								pd.Y = ((double)stkp.X - MathLogWithBaseY(pf.X)) * m_yscale;
							else
								pd.Y = ((double)stkp.X - pf.X) * m_yscale;
						}
						else
						{
							if (m_xlog)
								pd.X = ((double)stkp.X - MathLogWithBaseX(pf.X)) * m_xscale;
							else
								pd.X = ((double)stkp.X - pf.X) * m_xscale;
							if (m_ylog)
								pd.Y = ((double)stkp.Y - MathLogWithBaseY(pf.Y)) * m_yscale;
							else
								pd.Y = ((double)stkp.Y - pf.Y) * m_yscale;
						}
						d = pd.X * pd.X + pd.Y * pd.Y;
						break;
					case CoordinateFocusEnum.XCoord:
						if (m_xlog)
							d = Math.Abs((double)stkp.X - MathLogWithBaseX(pf.X));
						else
							d = Math.Abs((double)stkp.X - pf.X);
						break;
					case CoordinateFocusEnum.YCoord:
						if (m_ylog)
							d = Math.Abs((double)stkp.Y - MathLogWithBaseY(pf.Y));
						else
							d = Math.Abs((double)stkp.Y - pf.Y);
						break;
				}
				if (d < mind)
				{
					bestind = stki;
					mind = d;
					foundPoint = true;
				}

			}

			// Converts the winning measure to pixels: the square root for XandY, and for one axis
			// a multiply by the scale that axis maps to. When inverted, data X uses m_yscale.
			if (foundPoint)
			{
				switch (focus)
				{
					case CoordinateFocusEnum.XandYCoord:
						mind = Math.Sqrt(mind);
						break;
					case CoordinateFocusEnum.XCoord:
						if (m_inverted)
							mind = Math.Abs(m_yscale * mind);
						else
							mind = Math.Abs(m_xscale * mind);
						break;
					case CoordinateFocusEnum.YCoord:
						if (m_inverted)
							mind = Math.Abs(m_xscale * mind);
						else
							mind = Math.Abs(m_yscale * mind);
						break;
				}
				distance = (int)Math.Round(mind);
			}

			//Compute the actual point from nearestStackedPoint
			if (bestind < 0 || bestind >= m_stacks.Count)
				return foundPoint;
			// seriesIndex is overwritten with the winner's series, even when the caller passed -1
			// to search all series.
			stkp = (noCache.stackedPoint)m_stacks[bestind];
			seriesIndex = stkp.s;
			ChartDataSeries cs = _seriesList[seriesIndex];
			PointD[] cd_al = cs.PointData.CopyDataOutPD();
			// For a histogram winner, the index is translated through the histogram helper with
			// actualPointIndex false, so the outline segment is mapped to a bar index.
			if (isHist > 0)
			{
				// s is a HistogramType
				if (cs.Histogram.DisplayType.Equals(DisplayTypeEnum.FrequencyGraph))
				{
					cd_al = AreaPlot.adjustDataForHistogram(cd_al, cs);
				}
				else
				{
					bestind = seriesIndex;
					getNearestHistogramDataPoint(x, y, cs, pf, seriesIndex,
						CoordinateFocusEnum.XCoord, cd_al,
						ref mind, ref bestind, ref pointIndex, false);
					return foundPoint;
				}
			}
			int cd_length = cd_al.Length;
			// The first data point whose X equals the stacked X gives pointIndex. If none matches,
			// pointIndex stays -1 while the method still returns foundPoint.
			for (int i = 0; i < cd_length; i++)
			{
				if (cd_al[i].X == stkp.X && inPlotRangeLog(stkp.X, stkp.Y))
				{
					pointIndex = i;
					break;
				}
			}
			return foundPoint;
		}
		private bool getExactHistogramDataPoint(PointD pf, ChartDataSeries ser, CoordinateFocusEnum focus,
			PointD[] pts, int seriesIndex, ref int pointIndex, ref int distance)
		{
			// pf is in data units and pts holds the bar corners, where pts[i].X to pts[i+1].X
			// spans bar i and pts[i].Y is its height. A hit sets distance to 0.
			double axisMin = m_axisY.Min;
			bool found = false;

			if (pts == null)
				return false;
			// A quick rejection before the scan: Y focus needs a value at or above the Y axis
			// minimum, and the other focuses need X within the first and last corner.
			if (focus.Equals(CoordinateFocusEnum.YCoord))
			{
				if (pf.Y < axisMin)
				{
					return false;
				}
			}
			else
			{
				if (pf.X < pts[0].X || pf.X > pts[pts.Length - 1].X)
				{
					return false;
				}
			}
			// The last corner only closes the final bar, so the scan stops one short of the end.
			// Bars outside the axis ranges are skipped.
			for (int index = 0; index < pts.Length - 1; index++)
			{
				if (inPlotRange(pts[index].X, pts[index].Y))
				{
					if (focus.Equals(CoordinateFocusEnum.YCoord))
					{
						found = pf.Y >= 0f && pf.Y <= pts[index].Y;
					}
					else
					{
						// Strict bounds: with corners at X 0, 10, 20, an X of 12 hits bar 1, but
						// an X of exactly 10 hits no bar.
						if (pf.X > pts[index].X && pf.X < pts[index + 1].X)
						{
							if (focus.Equals(CoordinateFocusEnum.XCoord))
								found = true;
							else if (focus.Equals(CoordinateFocusEnum.XandYCoord))
								found = pf.Y >= axisMin && pf.Y <= pts[index].Y;
						}
					}
					if (found)
					{
						pointIndex = index;
						distance = 0;
						break;
					}
				}
			}

			return found;
		}

		private bool getNearestHistogramDataPoint(int x, int y, ChartDataSeries ser,
			PointD pf, int si, CoordinateFocusEnum focus,
			PointD[] pts, ref double minDist, ref int seriesIndex, ref int pointIndex,
			bool actualPointIndex)
		{
			bool hits = false;
			if (pts == null)
			return false;
			
			double axisMin = m_axisY.Min;
			// pc is the same outline flattened onto the Y axis minimum, except for its first
			// point, so a click near the baseline can be matched separately from a click near the
			// bar tops.
			PointD[] pc = (PointD[])pts.Clone();
			for (int i = 1; i < pc.Length; i++)
				pc[i].Y = axisMin;

			// The adjusted outline and the baseline are both measured in pixels by
			// getPointToSeriesDataDistance; a failed measure counts as infinitely far.
			pts = AreaPlot.adjustDataForHistogram(pts, ser);
			int indPoint, indZero;
			double dPoint, dZero;

			indPoint = indZero = -1;
			dPoint = dZero = double.MaxValue;

			if (!getPointToSeriesDataDistance(x, y, ser, pc, ref dZero, ref indZero))
				dZero = double.MaxValue;

			if (!getPointToSeriesDataDistance(x, y, ser, pts, ref dPoint, ref indPoint))
                dPoint = double.MaxValue;

			// When the outline is closer and the caller wants a bar index, the segment index is
			// halved: an even index 4 gives 2, and an odd index 5 gives 3 if pf.X is at or left of
			// that segment's start, otherwise 2.
			if (dPoint < dZero)
			{
				if (!actualPointIndex)
				{
					if ((indPoint & 1) == 0)
					{
						indPoint/=2;
					}
					else
					{
						if (pf.X <= pts[indPoint].X)
							indPoint = (indPoint+1)/2;
						else
							indPoint/=2;
					}
				}

			}
			else
			{
				dPoint = dZero;
				indPoint = indZero;
			}
			// The pixel distance is converted to the caller's units: squared for XandY, or divided
			// by the axis scale for one axis. A zero scale yields MaxValue, so it never wins.
			switch (focus)
			{
				case CoordinateFocusEnum.XandYCoord:
					dPoint *= dPoint;
					break;
				case CoordinateFocusEnum.XCoord:
					if (m_inverted)
						dPoint = (m_yscale == 0 ? double.MaxValue : dPoint / m_yscale);
					else
						dPoint = (m_xscale == 0 ? double.MaxValue : dPoint / m_xscale);
					break;
				case CoordinateFocusEnum.YCoord:
					if (m_inverted)
						dPoint = (m_xscale == 0 ? double.MaxValue : dPoint / m_xscale);
					else
						dPoint = (m_yscale == 0 ? double.MaxValue : dPoint / m_yscale);
					break;
			}
			// Only a strictly smaller distance replaces the running minimum, so the caller's
			// minDist and indices carry across several calls.
			if (dPoint < minDist)
			{
				seriesIndex = si;
				pointIndex = indPoint;
				minDist = dPoint;
				hits = true;
			}
			return hits;
		}
		/// <summary>
		/// Gets the nearest data point.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="focus">The focus.</param>
		/// <param name="seriesIndex">Index of the series.</param>
		/// <param name="pointIndex">Index of the point.</param>
		/// <param name="distance">The distance.</param>
		/// <returns></returns>
		public override bool getNearestDataPoint(int x, int y,
			CoordinateFocusEnum focus, ref int seriesIndex,
			out int pointIndex, out int distance)
		{
			// Stacked groups are delegated, because their positions come from the stack entries
			// and not from the raw series data.
			if (m_stacks != null)
				return getNearestStackedDataPoint(x, y, focus,
					ref seriesIndex, out pointIndex, out distance);


			bool foundPoint = false;
			pointIndex = -1;
			distance = -1;


			PointD pd = noCache.nopointd;
			double mind = double.MaxValue, d=0;
			int i;

			int seriesCount = _seriesList.Count;
			// In a 3D plot the data position depends on each series' depth, so here it is left
			// empty and recomputed per series inside the loop.
			PointD pf = (m_group.Is3DPlot && m_plotarea.m_view3d.Is3D)?
				PointD.Empty:getDataCoordFromCoord(x, y);

			int s = 0;
			// A valid seriesIndex limits the search to that single series; a negative or too large
			// value searches them all.
			if (seriesIndex >= 0 && seriesIndex < seriesCount)
			{
				s = seriesIndex;
				seriesCount = seriesIndex + 1;
			}
			while (s < seriesCount)
			{
				PointF p3d = PointF.Empty;
				if (m_group.Is3DPlot && m_plotarea.m_view3d.Is3D)
				{
					p3d = Get3DDelta(s);
					pf = getDataCoordFromCoord((int)(x - p3d.X), (int)(y - p3d.Y));
				}

				ChartDataSeries cd = _seriesList[s];
				if (isDisplayedSeries(cd))
				{
					PointD[] cd_al = cd.PointData.CopyDataOutPD();
					int psize;
					if (cd._isHistogram)
					{
						DisplayTypeEnum _displayType = cd.Histogram.DisplayType;
						// Histogram and stepped frequency displays are tested as bars; an exact
						// hit returns at once with distance 0. Other histogram displays are first
						// converted to their drawn outline and then searched point by point.
						if (	_displayType.Equals(DisplayTypeEnum.Histogram)
							||	_displayType.Equals(DisplayTypeEnum.SteppedFrequencyGraph))
						{
							// Perform a test that supposes that the X is exact:
							if (getExactHistogramDataPoint(pf, cd,
								focus, cd_al, s, ref pointIndex, ref distance))
							{
								seriesIndex = s;
								return true;
							}

							// Perform a test that supposes that information is missing:
							if (getNearestHistogramDataPoint(x, y, cd, pf, s,
								focus, cd_al, ref mind, ref seriesIndex,
								ref pointIndex, false))
							{
								foundPoint = true;
							}
							s++;
							continue;
						}
						else
						{
							cd_al = AreaPlot.adjustDataForHistogram(cd_al, cd);
						}
					}
					psize = cd_al.Length;
					for (i = 0; i < psize; i++)
					{
						
						PointD p = cd_al[i];
						
						// Holes and points outside the axis ranges are never candidates.
						if (cd.IsHole(p.X) || cd.IsHole(p.Y) || !inPlotRange(p.X, p.Y))
							continue;
						switch (focus)
						{
							case CoordinateFocusEnum.XandYCoord:
								if (m_inverted)
								{
									// On log axes this takes MathLogWithBaseX of the ratio p/pf
									// rather than a difference, so the measure is in the axis's
									// transformed space before scaling. The XandY measure stays
									// squared until the end.
									if (m_xlog)
										pd.X = MathLogWithBaseX(p.Y / pf.Y) * m_xscale;
                                    else
										pd.X = ((double)p.Y - pf.Y) * m_xscale;
                                    if (m_ylog)
										pd.Y = MathLogWithBaseY(p.X / pf.X) * m_yscale;
                                    else
										pd.Y = ((double)p.X - pf.X) * m_yscale;
								}
								else
								{
									if (m_xlog)
										pd.X = MathLogWithBaseX(p.X / pf.X) * m_xscale;
                                    else
										pd.X = ((double)p.X - pf.X) * m_xscale;
                                    if (m_ylog)
										pd.Y = MathLogWithBaseY(p.Y / pf.Y) * m_yscale;
                                    else
										pd.Y = ((double)p.Y - pf.Y) * m_yscale;
								}
								d = pd.X * pd.X + pd.Y * pd.Y;
								break;
							case CoordinateFocusEnum.XCoord:
								if (m_xlog)
									d = Math.Abs(MathLogWithBaseX(p.X / pf.X));
								else
									d = Math.Abs((double)p.X - pf.X);
								break;
							case CoordinateFocusEnum.YCoord:
								if (m_ylog)
									d = Math.Abs(MathLogWithBaseY(p.Y / pf.Y));
								else
									d = Math.Abs((double)p.Y - pf.Y);
								break;
						}

						// Ties keep the earlier candidate, so the lowest series and point index
						// win among equal distances.
						if (d < mind)
						{
							seriesIndex = s;
							pointIndex = i;
							mind = d;
							foundPoint = true;
						}
					}
					
				}
				
				s++;
			}
			// As in the stacked search, the squared or single-axis data measure is turned into a
			// rounded pixel distance.
			if (foundPoint)
			{
				switch (focus)
				{
					case CoordinateFocusEnum.XandYCoord:
						mind = Math.Sqrt(mind);
						break;
					case CoordinateFocusEnum.XCoord:
						if (m_inverted)
							mind = Math.Abs(m_yscale * mind);
						else
							mind = Math.Abs(m_xscale * mind);
						break;
					case CoordinateFocusEnum.YCoord:
						if (m_inverted)
							mind = Math.Abs(m_xscale * mind);
						else
							mind = Math.Abs(m_yscale * mind);
						break;
				}
				distance = (int)Math.Round(mind);
			}
			return foundPoint;
		}

		/// <summary>
		/// Gets the data series distance.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="si">The si.</param>
		/// <param name="distance">The distance.</param>
		/// <returns></returns>
		public bool getDataSeriesDistance(int x, int y, int si, ref double distance)
		{
			// distance is a running minimum shared with the caller, so true means this series came
			// closer than anything measured before. Step and histogram series are measured along
			// their drawn outline.
			bool ret = false;

			int pointIndex = -1;
			ChartDataSeries cd = _seriesList[si];
			if (isDisplayedSeries(cd))
			{
				PointD[] cd_al = cd.PointData.CopyDataOutPD();
				if (m_group.ChartType == Chart2DTypeEnum.Step)
					cd_al = XYPlot.adjustDataForStepChart(cd_al, cd);
				else if (cd._isHistogram)
					cd_al = AreaPlot.adjustDataForHistogram(cd_al, cd);

				ret = getPointToSeriesDataDistance(x, y, cd, cd_al,
						ref distance, ref pointIndex);
			}

			return ret;
		}
		/// <summary>
		/// Gets the point to series data distance.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="ser">The ser.</param>
		/// <param name="pts">The PTS.</param>
		/// <param name="distance">The distance.</param>
		/// <param name="pointIndex">Index of the point.</param>
		/// <returns></returns>
		public bool getPointToSeriesDataDistance(int x, int y, ChartDataSeries ser,
			PointD[] pts, ref double distance, ref int pointIndex)
		{
			bool ret = false;
			int pointCount = pts.Length;
			// The 3D offset is taken once for the series and added to every segment end.
			PointF pf3d = Get3DDelta(_seriesList.IndexOf(ser));

			for (int i = 0; i < pointCount - 1; i++)
			{
				PointD p1 = pts[i];
				PointD p2 = pts[i + 1];

				bool p1hole = (ser.IsHole(p1.X) || ser.IsHole(p1.Y));
				bool p2hole = (ser.IsHole(p2.X) || ser.IsHole(p2.Y));
				// A hole at one end collapses the segment onto the other end, so the distance is
				// to a single point; segments with holes at both ends are skipped.
				if (p1hole && !p2hole)
				{
					p1 = p2;
				}
				else if (!p1hole && p2hole)
				{
					p2 = p1;
				}
				if (p1hole && p2hole)
				{
					continue;
				}

				// When inverted, data Y is mapped onto horizontal pixels and data X onto vertical
				// pixels, matching the forward transform.
				if (m_inverted)
				{
					double tmpD = p1.X;
					double tmpD2 = p2.X;

					if (m_ylog)
					{
						p1.X = MathLogWithBaseX(p1.Y) * m_xscale + m_xtrans;
						p2.X = MathLogWithBaseX(p2.Y) * m_xscale + m_xtrans;
					}
					else
					{
						p1.X = p1.Y * m_xscale + m_xtrans;
						p2.X = p2.Y * m_xscale + m_xtrans;
					}

					if (m_xlog)
					{
						p1.Y = MathLogWithBaseY(tmpD) * m_yscale + m_ytrans;
						p2.Y = MathLogWithBaseY(tmpD2) * m_yscale + m_ytrans;
					}
					else
					{
						p1.Y = tmpD * m_yscale + m_ytrans;
						p2.Y = tmpD2 * m_yscale + m_ytrans;
					}
				}
				else
				{
					if (m_xlog)
					{
						p1.X = MathLogWithBaseX(p1.X) * m_xscale + m_xtrans;
						p2.X = MathLogWithBaseX(p2.X) * m_xscale + m_xtrans;
					}
					else
					{
						p1.X = p1.X * m_xscale + m_xtrans;
						p2.X = p2.X * m_xscale + m_xtrans;
					}
					if (m_ylog)
					{
						p1.Y = MathLogWithBaseY(p1.Y) * m_yscale + m_ytrans;
						p2.Y = MathLogWithBaseY(p2.Y) * m_yscale + m_ytrans;
					}
					else
					{
						p1.Y = p1.Y * m_yscale + m_ytrans;
						p2.Y = p2.Y * m_yscale + m_ytrans;
					}

				}
				if (!pf3d.IsEmpty)
				{
					p1.X += pf3d.X; p1.Y += pf3d.Y;
					p2.X += pf3d.X; p2.Y += pf3d.Y;
				}
				// pointIndex records the start index of the closest segment, and distance stays in
				// pixels. Fewer than two points give no segments and a false result.
				double td = C1.Win.C1ChartBase.baseChartUtils.MinDistanceToSegment(p1.X, p1.Y, p2.X, p2.Y, x, y);
				if (td < distance)
				{
					distance = td;
					pointIndex = i;
					ret = true;
				}
			}

			return ret;
		}
		/// <summary>
		/// Gets the nearest stacked data series.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="seriesIndex">Index of the series.</param>
		/// <param name="distance">The distance.</param>
		/// <returns></returns>
		public bool getNearestStackedDataSeries(int x, int y, ref int seriesIndex, out int distance)
		{
			bool ret = false;
			// The filter is captured before the loop, because seriesIndex is overwritten as better
			// series are found.
			int si = seriesIndex;
			distance = -1;
			PointD p1 = PointD.Empty, p2 = PointD.Empty;
			double mind = double.MaxValue, d = 0;
			int stkn = m_stacks.Count;
			noCache.stackedPoint stkp1 = null, stkp2 = null;
			// Consecutive stack entries of the same series form one segment; a pair that spans two
			// series is skipped.
			for (int stki = 0; stki < stkn - 1; stki++)
			{
				stkp1 = (noCache.stackedPoint)m_stacks[stki];
				stkp2 = (noCache.stackedPoint)m_stacks[stki+1];
				if (stkp1.s != stkp2.s)
					continue;
				if (stkp1.s < 0 || stkp1.s >= _seriesList.Count)
					continue;
				if (stkp2.s < 0 || stkp2.s >= _seriesList.Count)
					continue;
				if (si >= 0 && stkp1.s != si)
					continue;
					ChartDataSeries cd = _seriesList[(int)stkp1.s];
					if (cd.IsHole(stkp1.X) || cd.IsHole(stkp1.Y) || 
						cd.IsHole(stkp2.X) || cd.IsHole(stkp2.Y))
						continue;

					p1 = PointD.Empty;
					p2 = PointD.Empty;
					// The stacked values are scaled and translated directly on either log setting.
					// When inverted, stacked Y goes to horizontal pixels and stacked X to vertical
					// pixels.
					if (m_inverted)
					{
						if (m_xlog)
						{
							p1.X = stkp1.Y * m_xscale + m_xtrans;
							p2.X = stkp2.Y * m_xscale + m_xtrans;
						}
						else
						{
							p1.X = stkp1.Y * m_xscale + m_xtrans;
							p2.X = stkp2.Y * m_xscale + m_xtrans;
						}

						if (m_ylog)
						{
							p1.Y = stkp1.X * m_yscale + m_ytrans;
							p2.Y = stkp2.X * m_yscale + m_ytrans;
						}
						else
						{
							p1.Y = stkp1.X * m_yscale + m_ytrans;
							p2.Y = stkp2.X * m_yscale + m_ytrans;
						}
					}
					else
					{
						if (m_xlog)
						{
							p1.X = stkp1.X * m_xscale + m_xtrans;
							p2.X = stkp2.X * m_xscale + m_xtrans;
						}
						else
						{
							p1.X = stkp1.X * m_xscale + m_xtrans;
							p2.X = stkp2.X * m_xscale + m_xtrans;
						}
						if (m_ylog)
						{
							p1.Y = stkp1.Y * m_yscale + m_ytrans;
							p2.Y = stkp2.Y * m_yscale + m_ytrans;
						}
						else
						{
							p1.Y = stkp1.Y * m_yscale + m_ytrans;
							p2.Y = stkp2.Y * m_yscale + m_ytrans;
						}
					}

					d = C1.Win.C1ChartBase.baseChartUtils.MinDistanceToSegment(p1.X, p1.Y, p2.X, p2.Y, x, y);
					if (d < mind)
					{
						seriesIndex = stkp1.s;
						mind = d;
						ret = true;
					}
			}
			// The distance is rounded pixels and stays -1 when no segment qualified.
			if (ret)
				distance = (int)Math.Round(mind);

			return ret;
		}

		/// <summary>
		/// Gets the nearest data series.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="seriesIndex">Index of the series.</param>
		/// <param name="distance">The distance.</param>
		/// <returns></returns>
		public override bool getNearestDataSeries(int x, int y, ref int seriesIndex, out int distance)
		{
			if (m_stacks != null)
				return getNearestStackedDataSeries(x, y, ref seriesIndex, out distance);
			

			bool ret = false;
			distance = -1;

			// One minimum is shared across all series, so each getDataSeriesDistance call succeeds
			// only if it is closer, and the last success is the nearest series.
			double mind = double.MaxValue;
			int s = 0;
			int seriesCount = _seriesList.Count;
			// A valid seriesIndex restricts the search to that series; otherwise every series is
			// measured.
			if (seriesIndex >= 0 && seriesIndex < seriesCount)
			{
				s = seriesIndex;
				seriesCount = seriesIndex + 1;
			}
			while (s < seriesCount)
			{
				if (getDataSeriesDistance(x, y, s, ref mind))
				{
					ret = true;
					seriesIndex = s;
				}
				s++;
			}

			if (ret)
				distance = (int)Math.Round(mind);

			return ret;
		}
		/// <summary>
		/// Adjusts the 3 d.
		/// </summary>
		/// <param name="p">The p.</param>
		/// <returns></returns>
		protected PointD adjust3D(PointD p)
		{
			
			// Moves a non-3D-ordered point by whole group depths: X by DeltaXG*gindex and Y by
			// minus DeltaYG*gindex, with no per-series fraction.
			if (m_group.Is3DPlot)
			{
				int gindex = m_plotarea.m_view3d.Num3DGroups - m_plotarea.Get3DPos(m_group) - 1;

				float dx = m_plotarea.m_view3d.DeltaXG * gindex;
				float dy = m_plotarea.m_view3d.DeltaYG * gindex;
				p.X = p.X + dx;
				p.Y = p.Y - dy;
			}
			return p;
		}
		/// <summary>
		/// Gets the 3 d poly count.
		/// </summary>
		/// <returns></returns>
		public override int get3DPolyCount()
		{
			// A null list is reported as zero polygons.
			if (polyList != null)
				return polyList.Count;
			return 0;
		}
		/// <summary>
		/// Gets the 3 d poly data index.
		/// </summary>
		/// <param name="i">The i.</param>
		/// <returns></returns>
		public override Point get3DPolyDataIndex(int i)
		{
			if (polyList != null)
				return polyList[i].GetIndex();
			return Point.Empty;
		}
		/// <summary>
		/// Gets the 3 d poly.
		/// </summary>
		/// <param name="i">The i.</param>
		/// <returns></returns>
		public override PointF[] get3DPoly(int i)
		{
			// A null list or an index out of range yields null rather than an exception.
			if (polyList != null && i >= 0 && i < polyList.Count)
				return polyList[i].GetPointsOfPoly();
			return null;
		}

		/// <summary>
		/// Gets the count of array bundles
		/// </summary>
		/// <param name="iser"></param>
		/// <returns></returns>
		public override int getAreaArrayCount(int iser)
		{
			// Counts the cached area arrays of one series; a null list gives 0.
			int c = 0;
			if (areaPointsList != null)
				foreach (AreaPlot.AreaPointsCache acv in areaPointsList)
					if (acv.SeriesIndex == iser)
						c++;
			return c;
		}
		private AreaPlot.AreaPointsCache getAreaCache(int iser, int iarr)
		{
			// Returns the first cache entry matching both the series and the array index, or null
			// if none matches.
			if (areaPointsList != null)
				foreach (AreaPlot.AreaPointsCache acv in areaPointsList)
					if (acv.SeriesIndex == iser && acv.Index == iarr)
						return acv;
			return null;
		}
		/// <summary>
		/// Gets the array of double points according to the series and array index
		/// offered.
		/// </summary>
		/// <param name="iser"></param>
		/// <param name="iarr"></param>
		/// <returns></returns>
		public override double[] getAreaX(int iser, int iarr)
		{
			// A missing array gives null; getAreaY follows the same lookup.
			AreaPlot.AreaPointsCache ac = getAreaCache(iser, iarr);
			if (ac != null)
				return ac.X;
			return null;
		}
		/// <summary>
		/// Gets the array of double points according to the series and array index
		/// offered.
		/// </summary>
		/// <param name="iser"></param>
		/// <param name="iarr"></param>
		/// <returns></returns>
		public override double[] getAreaY(int iser, int iarr)
		{
			AreaPlot.AreaPointsCache ac = getAreaCache(iser, iarr);
			if (ac != null)
				return ac.Y;
			return null;
		}
	}
	#endregion
}

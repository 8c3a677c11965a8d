/*
 * Finds where each bar of a bar chart group sits on screen and hit-tests the cursor against those
 * bars. Bar rectangles come from barList, looked up first by a point's X value and then by series.
 * getChartDataPointPosition and the distance helper both start from that rectangle.
 * getNearestDataPoint first scans the rectangles, unless the group draws path polygons, multi-row
 * unstacked bars, or cones and pyramids. A polyList search can then replace that result.
 */
using System;
using System.Drawing;

namespace C1.Win.C1Chart
{
    internal class barCache : xyCache
    {
        /// <summary>
        /// Bar layout keyed by X value and then by series index; while it is null, every rectangle
        /// lookup returns RectangleF.Empty.
        /// </summary>
        internal barPointList barList;
        internal barCache(ChartPlot plotarea, ChartGroup group) : base(plotarea, group)
        {
        }

        private bool _yReversed
        {
            get
            {
                return m_plotarea._chartarea.AxisY.Reversed;
            }
        }

        /// <summary>
        /// Returns a pixel point on an edge of the bar's rounded rectangle, centred across the bar.
        /// For a vertical bar at (10, 20) sized 7 by 30, X becomes 10 + (7 + 1) / 2 = 14 and Y
        /// stays 20, or becomes 50 when the Y axis is reversed. A rectangle with no width or height
        /// yields nopoint.
        /// </summary>
        public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
        {
            Point p = nopoint;

            RectangleF rf = getRectFromDataIndex(seriesIndex, pointIndex);
            Rectangle r = Rectangle.Round(rf);

            if (rf.Width > 0 && rf.Height > 0)
            {
                p = r.Location;
                if (m_inverted)
                {
                    // Inverted bars run horizontally: the point is centred vertically, with the +1
                    // rounding odd heights up, and moves to the right edge unless the Y axis is
                    // reversed.
                    p.Y += (r.Height + 1) / 2;
                    if (!_yReversed)
                        p.X += r.Width;
                }
                else
                {
                    p.X += (r.Width + 1) / 2;
                    if (_yReversed)
                        p.Y += r.Height;
                }
            }

            return p;
        }

        /// <summary>
        /// The point's X value selects an entry in barList and the series index selects the bar
        /// within it. A hole, a null barList, or a value with no entry gives RectangleF.Empty.
        /// </summary>
        public override RectangleF getRectFromDataIndex(int seriesIndex, int pointIndex)
        {
            RectangleF rc = RectangleF.Empty;

            PointD p = base.getChartDataPoint(seriesIndex, pointIndex);
            if (!isPoint(p))
                return rc;

            if (barList == null)
                return rc;

            double x = p.X;
            // Float-typed X values are rounded to float significance, so the lookup key carries
            // the same precision as the series data.
            if (getChartSeries(seriesIndex).X.DataType == typeof(float))
                x = C1ChartDataConverter.RoundDoubleToFloatSignificance(x);
            
            barPointList.xSpec xs = barList.getSpecWithValue(x);
            if (xs != null)
            {
                barPointList.pSpec ps = xs.getSeriesPSpec(seriesIndex);
                if (ps != null)
                {
                    rc = ps.crect;
                }
            }
            
            return rc;

        }

        /// <summary>
        /// Pixel distance from (x, y) to a point's bar, or double.MaxValue when the bar has no
        /// rectangle.
        /// </summary>
        private double distanceToPoint(int x, int y, CoordinateFocusEnum focus, int seriesIndex, int pointIndex)
        {
            double distance = double.MaxValue;

            RectangleF rect = getRectFromDataIndex(seriesIndex, pointIndex);
            if (rect.IsEmpty)
                return distance;

            double dx = 0;
            double dy = 0;
            switch (focus)
            {
                // Past a corner the distance is Euclidean. For a rectangle from (10, 20) to (30,
                // 50) and a cursor at (5, 10), dx = 5 and dy = 10, giving about 11.18. Beside an
                // edge it is the gap to that edge, and inside it is 0.
                case CoordinateFocusEnum.XandYCoord:
                    if (x < rect.Left)
                    {
                        dx = rect.Left - x;
                        if (y < rect.Top)
                        {
                            dy = rect.Top - y;
                            distance = Math.Sqrt(dx * dx + dy * dy);
                        }
                        else if (y > rect.Bottom)
                        {
                            dy = y - rect.Bottom;
                            distance = Math.Sqrt(dx * dx + dy * dy);
                        }
                        else
                            distance = dx;
                    }
                    else if (x > rect.Right)
                    {
                        dx = x - rect.Right;
                        if (y < rect.Top)
                        {
                            dy = rect.Top - y;
                            distance = Math.Sqrt(dx * dx + dy * dy);
                        }
                        else if (y > rect.Bottom)
                        {
                            dy = y - rect.Bottom;
                            distance = Math.Sqrt(dx * dx + dy * dy);
                        }
                        else
                            distance = dx;
                    }
                    else if (y < rect.Top)
                        distance = rect.Top - y;
                    else if (y > rect.Bottom)
                        distance = y - rect.Bottom;
                    else
                        distance = 0;
                    break;
                case CoordinateFocusEnum.XCoord:
                    // With inverted axes the X axis is drawn vertically, so y is tested against
                    // the bar's vertical span. Here dx and dy hold the gaps to the two edges, and
                    // the smaller gap is kept; the result is 0 anywhere inside the span.
                    if (m_inverted)
                    {
                        if (y >= rect.Top && y <= rect.Bottom)
                        {
                            dx = 0;
                            dy = 0;
                        }
                        else
                        {
                            dx = Math.Abs(y - rect.Top);
                            dy = Math.Abs(y - rect.Bottom);
                        }
                    }
                    else
                    {
                        if (x >= rect.Left && x <= rect.Right)
                        {
                            dx = 0;
                            dy = 0;
                        }
                        else
                        {
                            dx = Math.Abs(x - rect.Left);
                            dy = Math.Abs(x - rect.Right);
                        }
                    }
                    distance = (dx < dy) ? dx : dy;
                    break;

                case CoordinateFocusEnum.YCoord:
                    if (m_inverted)
                    {
                        if (x >= rect.Left && x <= rect.Right)
                        {
                            dx = 0;
                            dy = 0;
                        }
                        else
                        {
                            dx = Math.Abs(x - rect.Left);
                            dy = Math.Abs(x - rect.Right);
                        }
                    }
                    else
                    {
                        if (y >= rect.Top && y <= rect.Bottom)
                        {
                            dx = 0;
                            dy = 0;
                        }
                        else
                        {
                            dx = Math.Abs(y - rect.Top);
                            dy = Math.Abs(y - rect.Bottom);
                        }
                    }
                    distance = (dx < dy) ? dx : dy;
                    break;
            }
            return distance;
        }

        /// <summary>
        /// A seriesIndex within range limits the search to that series; any other value searches
        /// all series. When nothing is found, pointIndex and distance stay -1 and seriesIndex is
        /// unchanged.
        /// </summary>
        public override bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus, ref int seriesIndex, out int pointIndex, out int distance)
        {
            bool found = false;
            pointIndex = -1;
            distance = -1;

            double mindist = double.MaxValue;
            
            double curdist = 0.0;
            int end = _seriesList.Count;
            int si = 0;
            int objectiveSeriesIndex = -1;
            if (seriesIndex >= 0 && seriesIndex < end)
            {
                si = seriesIndex;
                end = seriesIndex + 1;
                objectiveSeriesIndex = si;
            }

            // For these shapes the rectangle pass is skipped entirely. distance then stays -1 and
            // mindist stays double.MaxValue, so only the polyList pass can find a point.
            bool pathPoly = polyList != null && polyList.Count > 0 && polyList[0] is PathPoly;
            bool multirowPoly = polyList != null && polyList.Count > 0 && m_group.Bar.MultiRow && !m_group._isStacked;
            bool coneOrPyramid = m_group.Bar.Appearance == BarAppearanceEnum.Cone || m_group.Bar.Appearance == BarAppearanceEnum.Pyramid;
            if (!pathPoly && !multirowPoly && !coneOrPyramid)
            {
                for (; si < end; si++)
                {
                    ChartDataSeries ds = _seriesList[si];
                    PointD[] ps = ds.PointData.CopyDataOutPD();
                    int n = ps.Length;
                    for (int i = 0; i < n; i++)
                    {
                        PointD p = ps[i];
                        // Holes in either coordinate are skipped. The strict comparison keeps the
                        // first of equally near points, so ties go to the lowest series and point
                        // index.
                        if (!ds.IsHole(p.X) && !ds.IsHole(p.Y))
                        {
                            curdist = distanceToPoint(x, y, focus, si, i);

                            if (curdist < mindist)
                            {
                                seriesIndex = si;
                                pointIndex = i;
                                mindist = curdist;
                                found = true;
                            }
                        }
                    }
                }
                if (found)
                    distance = (int)Math.Round(mindist);
            }

            // A distance of 0 means the cursor is inside a bar and the search ends. Otherwise,
            // including when distance is -1, polyList is searched from the chosen series with the
            // best distance so far, and a hit there replaces the rectangle result.
            if (polyList != null && distance != 0)
            {
                int curSeriesIndex = objectiveSeriesIndex; // start search from objective series.
                int curPointIndex;
                int curSegmentDistance;
                if (polyList.GetNearestDataPoint(x, y, mindist, ref curSeriesIndex, out curPointIndex, out curSegmentDistance))
                {
                    seriesIndex = curSeriesIndex;
                    pointIndex = curPointIndex;
                    distance = curSegmentDistance;
                    found = true;
                }
            }
            return found;
        }
    }
}

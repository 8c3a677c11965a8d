/*
 * Hit-tests gantt bars with the bar cache's search pattern, using rectangles stored in an
 * IndexedRectList. Rectangles are found by series and point index rather than by data value.
 * getNearestDataPoint measures every point of the chosen series, rounds the best pixel distance,
 * and may then let polyList replace the result. While List is null, every rectangle is Empty and
 * the rectangle pass finds nothing.
 */
using System;
using System.Drawing;

namespace C1.Win.C1Chart
{
    internal class ganttCache : barCache
    {
        /// <summary>
        /// Rectangles indexed by series and point; null means none are available.
        /// </summary>
        internal IndexedRectList List;

        internal ganttCache(ChartPlot plotarea, ChartGroup group) : base(plotarea, group)
        {
        }

        /// <summary>
        /// Returns the stored rectangle for the series and point without reading the point's data
        /// values, or an empty rectangle when List is null.
        /// </summary>
        public override RectangleF getRectFromDataIndex(int seriesIndex, int pointIndex)
        {
            RectangleF rc = Rectangle.Empty;
            if (List != null)
                return (RectangleF) List.GetRect(seriesIndex, pointIndex);
            return rc;
        }

        private double distanceToPoint(int x, int y, CoordinateFocusEnum focus, int seriesIndex, int pointIndex)
        {
            double distance = double.MaxValue;

            RectangleF rect = getRectFromDataIndex(seriesIndex, pointIndex);
            // Only an exact match with RectangleF.Empty counts as missing. A zero-size rectangle
            // at a non-zero location is still measured.
            if (rect == RectangleF.Empty)
                return distance;

            double dx = 0;
            double dy = 0;
            switch (focus)
            {
                // Distance to the nearest point of the rectangle: Euclidean past a corner, the
                // edge gap beside an edge, and 0 inside. A cursor at (40, 60) against a rectangle
                // from (10, 20) to (30, 50) gives dx = 10 and dy = 10, about 14.14.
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
                // Only one screen direction counts. When inverted, the X axis is vertical, so y is
                // compared with the top and bottom edges. The result is the gap to the nearer
                // edge, or 0 within the span.
                case CoordinateFocusEnum.XCoord:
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

                // Same as XCoord with the directions swapped: the Y axis lies horizontally when
                // inverted.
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
        /// Searches the selected series, or every series when seriesIndex is out of range, for the
        /// rectangle nearest to (x, y). Unlike the bar cache, it checks no holes and never skips
        /// the rectangle pass. When nothing is found, pointIndex and distance stay -1 and
        /// seriesIndex is unchanged.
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

            for (; si < end; si++)
            {
                // The point count comes from a full copy of the series' point data. Strict
                // less-than below keeps the first of equally near points.
                int n = _seriesList[si].PointData.CopyDataOutPD().Length;
                for (int i = 0; i < n; i++)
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
            if (found)
                distance = (int) Math.Round(mindist);


            // If the cursor is not inside a rectangle (distance not 0, including -1), polyList is
            // searched starting from the chosen series with the best distance so far. A hit there
            // overrides the rectangle result.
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

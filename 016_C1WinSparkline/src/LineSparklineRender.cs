/*
 * Draws a line sparkline. Values are mapped into a work area three pixels inside the target
 * rectangle, an optional horizontal axis is drawn at value zero, the points are joined by a
 * polyline, and diamond markers are added. Values, minimum and maximum come from the engine's
 * DataProvider, while colors and line weight come from the engine's theme. Which markers appear
 * and their colors follow one shared order of the engine's show flags. The smoothing mode is set
 * to antialiasing for the drawing and then restored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.Sparkline
{
    internal class LineSparklineRender : ISparklineRender
    {
        /// <summary>
        /// Pixels trimmed from each side by GetWorkArea; a 100 by 30 rectangle at (0,0) gives a
        /// work area of 94 by 24 at (3,3).
        /// </summary>
        private const int c_workAreaOffset = 3;
        /// <summary>
        /// How far each diamond corner reaches from its data point, left, right, up and down.
        /// </summary>
        private const int c_markerSize = 3;

        private SparklineEngine _sparklineEngine;

        public LineSparklineRender(SparklineEngine sparklineEngine)
        {
            this._sparklineEngine = sparklineEngine;
        }

        public void Render(Graphics graphics, Rectangle rectangle)
        {
            if (graphics != null)
            {
                // The caller's smoothing mode is saved here and put back at the end, so later
                // drawing on the same Graphics is unaffected.
                SmoothingMode currentMode = graphics.SmoothingMode;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                DataProvider dataProvider = this._sparklineEngine.DataProvider;
                if (dataProvider != null)
                {
                    List<double> data = dataProvider.AbsoluteValues;
                    if (data.Count > 0)
                    {
                        double min = dataProvider.AbsoluteMin;
                        double max = dataProvider.AbsoluteMax;

                        // The axis is drawn before the series, so the line and markers paint over
                        // it.
                        if (this._sparklineEngine.DisplayXAxis)
                        {
                            List<Point> axisPoints = GetXAxisPoints(rectangle, min, max);
                            using (Pen pen = new Pen(this._sparklineEngine.Styles.AxisColor))
                            {
                                graphics.DrawLine(pen, axisPoints[0], axisPoints[1]);
                            }
                        }

                        bool rightToLeft = this._sparklineEngine.RightToLeft == RightToLeft.Yes;
                        Point[] points = GetDataPoints(rectangle, data, min, max, rightToLeft).ToArray();
                        // DrawLines needs at least two points, so a single value shows only as a
                        // marker, if one is enabled.
                        if (points.Length > 1)
                        {
                            using (Pen pen = new Pen(this._sparklineEngine.Styles.SeriesColor))
                            {
                                // LineWeight is a double in the theme and is narrowed to the float
                                // that Pen.Width takes.
                                pen.Width = Convert.ToSingle(this._sparklineEngine.Styles.LineWeight);
                                graphics.DrawLines(pen, points);
                            }
                        }
                        for (int i = 0; i < points.Length; i++)
                        {
                            // ShowMarkers only widens which points are drawn; the color still
                            // comes from the first matching role in GetPointColor.
                            if (this.ShouldDrawPoint(i, data, min, max))
                            {
                                using (SolidBrush brush = new SolidBrush(this.GetPointColor(i, data, min, max)))
                                {
                                    DrawMarker(graphics, brush, points[i]);
                                }
                            }
                        }
                    }
                }
                graphics.SmoothingMode = currentMode;
            }
        }

        /// <summary>
        /// Fills a diamond whose corners lie c_markerSize pixels from the point on each axis; a
        /// point at (10,10) gives corners (7,10), (10,7), (13,10), (10,13).
        /// </summary>
        internal static void DrawMarker(Graphics g, SolidBrush b, Point point)
        {
            // Points of the diamond shape.
            Point left = new Point(point.X - c_markerSize, point.Y);
            Point top = new Point(point.X, point.Y - c_markerSize);
            Point right = new Point(point.X + c_markerSize, point.Y);
            Point bottom = new Point(point.X, point.Y + c_markerSize);

            // Create the diamond marker.
            g.FillPolygon(b, new Point[] { left, top, right, bottom });
        }

        /// <summary>
        /// Each x steps by the horizontal segment from the left edge, or from the right edge when
        /// rightToLeft. Each y rises from the work area's bottom in proportion to value minus min.
        /// With a work area at (3,3) sized 94 by 24 and values from 0 to 10, the value 5 gives y =
        /// 3 + 24 - 5 * 2.4 = 15. When min equals max, every point sits on the vertical middle.
        /// </summary>
        internal static List<Point> GetDataPoints(Rectangle rectangle, List<double> data, double min, double max, bool rightToLeft)
        {
            List<Point> points = new List<Point>();
            Rectangle workArea = GetWorkArea(rectangle);
            double horizontalSegment = GetHorizontalSegment(workArea.Width, data);
            double verticalSegment = GetVerticalSegment(workArea.Height, min, max);
            for (int i = 0; i < data.Count; i++)
            {
                int x = 0;
                if (rightToLeft)
                {
                    x = Convert.ToInt32(workArea.X + workArea.Width - i * horizontalSegment);
                }
                else
                {
                    x = Convert.ToInt32(workArea.X + i * horizontalSegment);
                }

                int y = 0;
                if (min != max)
                {
                    y = Convert.ToInt32(workArea.Y + workArea.Height - (data[i] - min) * verticalSegment);
                }
                else
                {
                    y = workArea.Y + (workArea.Height / 2);
                }

                Point point = new Point(x, y);
                // Points outside the full rectangle are left out, not clamped, so the list can be
                // shorter than data.
                if (rectangle.Contains(point))
                {
                    points.Add(point);
                }
            }
            return points;
        }

        /// <summary>
        /// Spacing divides by the gaps between values rather than by the value count, so the first
        /// and last values touch both edges; a width of 94 with 5 values gives 23.5. A single value
        /// has no gap and gets 0, so it sits on the starting edge.
        /// </summary>
        internal static double GetHorizontalSegment(int width, List<double> data)
        {
            return data.Count > 1 ? Convert.ToDouble(width) / (data.Count - 1) : 0;
        }

        /// <summary>
        /// Returns the first matching color in the order first, last, high, low, negative, and
        /// falls back to MarkersColor. A first value that is also the maximum gets FirstMarkerColor
        /// while ShowFirst is on.
        /// </summary>
        internal Color GetPointColor(int index, List<double> data, double min, double max)
        {
            SparklineTheme theme = this._sparklineEngine.Styles;
            if (this._sparklineEngine.ShowFirst && index == 0)
            {
                return theme.FirstMarkerColor;
            }
            else if (this._sparklineEngine.ShowLast && index == (data.Count - 1))
            {
                return theme.LastMarkerColor;
            }
            else if (this._sparklineEngine.ShowHigh && data[index] == max)
            {
                return theme.HighMarkerColor;
            }
            else if (this._sparklineEngine.ShowLow && data[index] == min)
            {
                return theme.LowMarkerColor;
            }
            else if (this._sparklineEngine.ShowNegative && data[index] < 0)
            {
                return theme.NegativeColor;
            }
            else
            {
                return theme.MarkersColor;
            }
        }

        /// <summary>
        /// Pixels per unit of value; a height of 24 over the range 0 to 10 gives 2.4. Equal min and
        /// max return 0, and the callers then center the points.
        /// </summary>
        internal static double GetVerticalSegment(int height, double min, double max)
        {
            if (min != max)
            {
                return height / (max - min);
            }
            else
            {
                return 0;
            }
        }

        internal static Rectangle GetWorkArea(Rectangle rectangle)
        {
            Rectangle workArea = new Rectangle(rectangle.Location, rectangle.Size);
            workArea.Inflate(-c_workAreaOffset, -c_workAreaOffset);
            return workArea;
        }

        /// <summary>
        /// Returns the two ends of a horizontal line at value zero, using the same vertical mapping
        /// as GetDataPoints. With min 2 and max 10, the zero line falls below the work area's
        /// bottom edge.
        /// </summary>
        internal static List<Point> GetXAxisPoints(Rectangle rectangle, double min, double max)
        {
            List<Point> points = new List<Point>();
            Rectangle workArea = GetWorkArea(rectangle);
            double verticalSegment = GetVerticalSegment(workArea.Height, min, max);
            int y = 0;
            if (min != max)
            {
                y = Convert.ToInt32(workArea.Y + workArea.Height - (0 - min) * verticalSegment);
            }
            else
            {
                y = workArea.Y + (workArea.Height / 2);
            }
            points.Add(new Point(workArea.X, y));
            points.Add(new Point(workArea.X + workArea.Width, y));
            return points;
        }

        /// <summary>
        /// With ShowMarkers every point is drawn. Otherwise a point is drawn only if it matches an
        /// enabled first, last, high, low or negative check, the same checks GetPointColor uses.
        /// </summary>
        internal bool ShouldDrawPoint(int index, List<double> data, double min, double max)
        {
            if (this._sparklineEngine.ShowMarkers)
            {
                return true;
            }
            else if (this._sparklineEngine.ShowFirst && index == 0)
            {
                return true;
            }
            else if (this._sparklineEngine.ShowLast && index == (data.Count - 1))
            {
                return true;
            }
            else if (this._sparklineEngine.ShowHigh && data[index] == max)
            {
                return true;
            }
            else if (this._sparklineEngine.ShowLow && data[index] == min)
            {
                return true;
            }
            else if (this._sparklineEngine.ShowNegative && data[index] < 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}

/*
 * Draws a line sparkline: an optional zero axis, a polyline joining one point per value and
 * diamond markers on selected points. Render switches the Graphics to anti-aliasing and puts the
 * previous smoothing mode back on every return after that. GetDataPoints spreads values evenly
 * across a work area inset 3 pixels from the target; ShouldDrawPoint decides which points get a
 * marker and GetPointColor picks its colour, both testing first, last, high, low and negative in
 * the same order.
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
        #region Fields

        private const int c_workAreaOffset = 3;
        /// <summary>
        /// Half-diagonal of the diamond marker, which spans 3 pixels on either side of its point.
        /// </summary>
        private const int c_markerSize = 3;
        private SparklineEngine _sparklineEngine;

        #endregion Fields

        #region Constructors

        public LineSparklineRender(SparklineEngine sparklineEngine)
        {
            _sparklineEngine = sparklineEngine;
        }

        #endregion Constructors

        #region Methods

        public void Render(Graphics graphics, Rectangle rectangle)
        {
            if (graphics == null)
            {
                return;
            }

            var defaultSmoothingMode = graphics.SmoothingMode;
            // Anti-aliasing is set before the early returns, so each of them restores the saved
            // mode too.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            var dataProvider = _sparklineEngine.DataProvider;
            if (dataProvider == null)
            {
                graphics.SmoothingMode = defaultSmoothingMode;
                return;
            }

            var data = dataProvider.AbsoluteValues;
            if (data.Count <= 0)
            {
                graphics.SmoothingMode = defaultSmoothingMode;
                return;
            }

            var min = dataProvider.AbsoluteMin;
            var max = dataProvider.AbsoluteMax;

            if (_sparklineEngine.DisplayXAxis)
            {
                var xAxisPoints = GetXAxisPoints(rectangle, min, max);

                using (var xAxisPen = new Pen(_sparklineEngine.Styles.AxisColor))
                {
                    graphics.DrawLine(xAxisPen, xAxisPoints[0], xAxisPoints[1]);
                }
            }

            var points = GetDataPoints(rectangle, data, min, max, _sparklineEngine.RightToLeft == RightToLeft.Yes).ToArray();

            // DrawLines needs at least two points; a single value gets only its marker.
            if (points.Length > 1)
            {
                using (var pen = new Pen(_sparklineEngine.Styles.SeriesColor))
                {
                    pen.Width = Convert.ToSingle(_sparklineEngine.Styles.LineWeight);
                    graphics.DrawLines(pen, points);
                }
            }

            // Markers are drawn after the line so they sit on top of it.
            for (var i = 0; i < points.Length; i++)
            {
                if (!ShouldDrawPoint(i, data, min, max))
                {
                    continue;
                }

                using (var markerBrush = new SolidBrush(GetPointColor(i, data, min, max)))
                {
                    DrawMarker(graphics, markerBrush, points[i]);
                }
            }

            graphics.SmoothingMode = defaultSmoothingMode;
        }

        /// <summary>
        /// Fills a diamond whose corners lie c_markerSize pixels left, above, right and below the
        /// point.
        /// </summary>
        internal static void DrawMarker(Graphics g, SolidBrush b, Point point)
        {
            var p1 = new Point(point.X - c_markerSize, point.Y);
            var p2 = new Point(point.X, point.Y - c_markerSize);
            var p3 = new Point(point.X + c_markerSize, point.Y);
            var p4 = new Point(point.X, point.Y + c_markerSize);

            g.FillPolygon(b, new[] { p1, p2, p3, p4 });
        }

        /// <summary>
        /// Example with work area (3, 3, 100, 50), five values, min 2 and max 12: points are 25
        /// pixels apart and value 7 sits at y = 53 - 5 * 5 = 28. Right to left, the first value
        /// starts at the right edge, x = 103. Points outside the target rectangle are dropped.
        /// </summary>
        internal static List<Point> GetDataPoints(Rectangle rectangle, List<double> data, double min, double max, bool rightToLeft)
        {
            var points = new List<Point>();
            var workArea = GetWorkArea(rectangle);

            var horizontalSegment = GetHorizontalSegment(workArea.Width, data);
            var verticalSegment = GetVerticalSegment(workArea.Height, min, max);

            for (int i = 0; i < data.Count; i++)
            {
                var x = 0;
                if (rightToLeft)
                {
                    x = Convert.ToInt32(workArea.X + workArea.Width - (i) * horizontalSegment);
                }
                else
                {
                    x = Convert.ToInt32(workArea.X + (i) * horizontalSegment);
                }

                int y;
                // Equal values give a flat line through the middle, since the vertical segment is
                // then 0.
                if (min != max)
                {
                    y = Convert.ToInt32(workArea.Y + workArea.Height - ((data[i] - min) * verticalSegment));
                }
                else
                {
                    y = workArea.Y + (workArea.Height / 2);
                }

                var p = new Point(x, y);
                if (rectangle.Contains(p))
                {
                    points.Add(p);
                }
            }

            return points;
        }

        /// <summary>
        /// Spacing between neighbouring points, the width divided by the number of gaps; a single
        /// value gets 0 and sits on the left edge, or on the right edge when right to left.
        /// </summary>
        internal static double GetHorizontalSegment(int width, List<double> data)
        {
            return data.Count > 1 ? Convert.ToDouble(width) / (data.Count - 1) : 0;
        }

        /// <summary>
        /// The first matching rule wins: first, last, high, low, negative; a point matching none
        /// gets the general marker colour, which can only be drawn when ShowMarkers is on.
        /// </summary>
        internal Color GetPointColor(int index, List<double> data, double min, double max)
        {
            var theme = _sparklineEngine.Styles;

            if (_sparklineEngine.ShowFirst && index == 0)
            {
                return theme.FirstMarkerColor;
            }

            if (_sparklineEngine.ShowLast && index == data.Count - 1)
            {
                return theme.LastMarkerColor;
            }

            if (_sparklineEngine.ShowHigh && data[index] == max)
            {
                return theme.HighMarkerColor;
            }

            if (_sparklineEngine.ShowLow && data[index] == min)
            {
                return theme.LowMarkerColor;
            }

            if (_sparklineEngine.ShowNegative && data[index] < 0)
            {
                return theme.NegativeColor;
            }

            return theme.MarkersColor;
        }

        internal static double GetVerticalSegment(int height, double min, double max)
        {
            return min != max ? height / (max - min) : 0;
        }

        internal static Rectangle GetWorkArea(Rectangle rectangle)
        {
            var workArea = new Rectangle(rectangle.Location, rectangle.Size);

            workArea.Inflate(-c_workAreaOffset, -c_workAreaOffset);

            return workArea;
        }

        /// <summary>
        /// Same placement as the column renderer's axis: the zero line, or the middle when all
        /// values are equal, and not clamped to the work area.
        /// </summary>
        internal static List<Point> GetXAxisPoints(Rectangle rectangle, double min, double max)
        {
            var points = new List<Point>();
            var workArea = GetWorkArea(rectangle);

            var verticalSegment = GetVerticalSegment(workArea.Height, min, max);
            int baseLinePosition = 0;
            if (min != max)
            {
                baseLinePosition = Convert.ToInt32(workArea.Y + workArea.Height - (-min * verticalSegment));
            }
            else
            {
                baseLinePosition = workArea.Y + (workArea.Height / 2);
            }

            points.Add(new Point(workArea.X, baseLinePosition));
            points.Add(new Point(workArea.X + workArea.Width, baseLinePosition));

            return points;
        }

        /// <summary>
        /// ShowMarkers puts a marker on every point; otherwise only points matching one of the
        /// highlight rules get one.
        /// </summary>
        internal bool ShouldDrawPoint(int index, List<double> data, double min, double max)
        {
            if (_sparklineEngine.ShowMarkers)
            {
                return true;
            }

            if (_sparklineEngine.ShowFirst && index == 0)
            {
                return true;
            }

            if (_sparklineEngine.ShowLast && index == data.Count - 1)
            {
                return true;
            }

            if (_sparklineEngine.ShowHigh && data[index] == max)
            {
                return true;
            }

            if (_sparklineEngine.ShowLow && data[index] == min)
            {
                return true;
            }

            if (_sparklineEngine.ShowNegative && data[index] < 0)
            {
                return true;
            }

            return false;
        }
        #endregion Methods
    }
}

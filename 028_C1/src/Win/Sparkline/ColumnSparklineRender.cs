/*
 * Draws a column sparkline into a given rectangle. Render reads the values and their min and max
 * from the engine's data provider, optionally draws the horizontal axis, then asks
 * GetSortedBarRectangles for one rectangle per value, each put in exactly one marker group, and
 * fills every group with its own style colour. All geometry is worked out inside a work area,
 * which is the target rectangle shrunk by 3 pixels on each side. GetSortedBarRectangles and
 * GetXAxisPoints are virtual so the win/loss renderer can change bar placement while reusing
 * Render and the bar width rule.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.Sparkline
{
    internal class ColumnSparklineRender : ISparklineRender
    {
        #region Fields

        /// <summary>
        /// Inset applied on every side by GetWorkArea; a 106 by 56 target gives a 100 by 50 work
        /// area at (3, 3).
        /// </summary>
        private const int c_workAreaOffset = 3;
        /// <summary>
        /// Floor for bar width, also used as the height of the flat bar drawn for a zero-height
        /// column when all data share one sign.
        /// </summary>
        private const int c_minBarWidth = 1;
        private SparklineEngine _sparklineEngine;

        #endregion Fields

        #region Constructors

        public ColumnSparklineRender(SparklineEngine sparklineEngine)
        {
            _sparklineEngine = sparklineEngine;
        }

        #endregion Constructors

        #region Properties

        internal SparklineEngine SparklineEngine
        {
            get { return _sparklineEngine; }
        }

        #endregion  Properties

        #region Methods

        public void Render(Graphics graphics, Rectangle rectangle)
        {
            // A null graphics, a missing provider and an empty value list all end drawing
            // silently, so the code after them here sees at least one value, which keeps the
            // division in GetBarWidth finite.
            if (graphics == null)
            {
                return;
            }

            var dataProvider = _sparklineEngine.DataProvider;
            if (dataProvider == null)
            {
                return;
            }

            var data = dataProvider.AbsoluteValues;
            if (data.Count <= 0)
            {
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

            // Groups are filled in a fixed order: first, last, high, low, negative, then regular;
            // each bar sits in one group, so the order only matters where rectangles overlap.
            var areas = GetSortedBarRectangles(rectangle, data, min, max, _sparklineEngine.RightToLeft == RightToLeft.Yes);

            // An unset first or last bar stays Rectangle.Empty and is skipped.
            if (!areas.FirstRectangle.IsEmpty)
            {
                using (var firstMarkerBrush = new SolidBrush(_sparklineEngine.Styles.FirstMarkerColor))
                {
                    graphics.FillRectangle(firstMarkerBrush, areas.FirstRectangle);
                }
            }

            if (!areas.LastRectangle.IsEmpty)
            {
                using (var lastMarkerBrush = new SolidBrush(_sparklineEngine.Styles.LastMarkerColor))
                {
                    graphics.FillRectangle(lastMarkerBrush, areas.LastRectangle);
                }
            }

            if (areas.HighValueRectangles.Count > 0)
            {
                using (var highMarkerBrush = new SolidBrush(_sparklineEngine.Styles.HighMarkerColor))
                {
                    graphics.FillRectangles(highMarkerBrush, areas.HighValueRectangles.ToArray());
                }
            }

            if (areas.LowValueRectangles.Count > 0)
            {
                using (var lowMarkerBrush = new SolidBrush(_sparklineEngine.Styles.LowMarkerColor))
                {
                    graphics.FillRectangles(lowMarkerBrush, areas.LowValueRectangles.ToArray());
                }
            }

            if (areas.NegativeValueRectangles.Count > 0)
            {
                using (var negativeBrush = new SolidBrush(_sparklineEngine.Styles.NegativeColor))
                {
                    graphics.FillRectangles(negativeBrush, areas.NegativeValueRectangles.ToArray());
                }
            }

            if (areas.RegularValueRectangles.Count > 0)
            {
                using (var seriesBrush = new SolidBrush(_sparklineEngine.Styles.SeriesColor))
                {
                    graphics.FillRectangles(seriesBrush, areas.RegularValueRectangles.ToArray());
                }
            }
        }

        /// <summary>
        /// Shares the work width evenly among the values and takes BarDistance off each share,
        /// never going below 1: width 100, three values and a distance of 2 give 100 / 3 - 2 =
        /// 31.33. The result stays fractional; callers round it.
        /// </summary>
        internal double GetBarWidth(int width, List<double> data)
        {
            double initialWidth = Convert.ToDouble(width) / data.Count;
            return Math.Max(c_minBarWidth, initialWidth - _sparklineEngine.Styles.BarDistance);
        }

        /// <summary>
        /// Turns each value into a bar running from the zero baseline to the value's height and
        /// sorts it into a marker group. Only bars wholly inside the target rectangle are kept, so
        /// when bars are held at the minimum width and run past the edge, the extra values are not
        /// drawn.
        /// </summary>
        internal virtual SortedBarRectangles GetSortedBarRectangles(Rectangle rectangle, List<double> data, double min, double max, bool rightToLeft)
        {
            var barRectangles = new SortedBarRectangles();
            var workArea = GetWorkArea(rectangle);

            var verticalSegment = GetVerticalSegment(workArea.Height, min, max);
            // Example with work area (3, 3, 100, 50) and data -2, 3, 8: the segment is 50 / 10 = 5
            // pixels per unit and the baseline is 53 - 2 * 5 = 43.
            var baseLinePosition = Convert.ToInt32(workArea.Y + workArea.Height - (-min * verticalSegment));
            // When every value is positive the zero line falls below the work area and is pinned
            // to its bottom; when every value is negative it is pinned to the top. With min 2, max
            // 12 and the same work area, 53 + 2 * 5 = 63 becomes 53.
            if (baseLinePosition < workArea.Y)
            {
                baseLinePosition = workArea.Y;
            }
            else if (baseLinePosition > workArea.Y + workArea.Height)
            {
                baseLinePosition = workArea.Y + workArea.Height;
            }

            var barWidth = GetBarWidth(workArea.Width, data);
            var barDistance = _sparklineEngine.Styles.BarDistance;

            for (int i = 0; i < data.Count; i++)
            {
                var barXPosition = 0;
                if (rightToLeft)
                {
                    // Right to left mirrors the layout: bar 0 starts at 103 - (31.33 + 1) = 70.67,
                    // rounded to 71, so it ends half a gap before the right edge.
                    barXPosition = Convert.ToInt32(workArea.X + workArea.Width - ((i) * (barWidth + barDistance) + barWidth + barDistance / 2));
                }
                else
                {
                    // Left to right, bar i starts half a gap into its slot of width barWidth +
                    // BarDistance: with BarDistance 2, bar 0 starts at 4 and bar 1 at 3 + 33.33 +
                    // 1 = 37.33, rounded by Convert.ToInt32 to 37.
                    barXPosition = Convert.ToInt32(workArea.X + (i) * (barWidth + barDistance) + barDistance / 2);
                }

                var barYPosition = 0;
                // Value 3 lands at 53 - (3 + 2) * 5 = 28, so its bar spans 28 to 43; value -2
                // lands at 53, giving a bar from 43 down to 53. When all values are equal the
                // segment is 0 and bars reach the middle of the work area instead.
                if (min != max)
                {
                    barYPosition = Convert.ToInt32(workArea.Y + workArea.Height - ((data[i] - min) * verticalSegment));
                }
                else
                {
                    barYPosition = workArea.Y + (workArea.Height / 2);
                }

                var currentBarRectangle = new Rectangle(barXPosition, Math.Min(baseLinePosition, barYPosition), Convert.ToInt32(barWidth), Math.Abs(baseLinePosition - barYPosition));

                // A zero height comes from a value on the baseline. If all data are negative the
                // bar becomes a 1-pixel line at the top, and if all are positive a 1-pixel line
                // just above the bottom, so the extreme value still shows; data that straddle zero
                // keep height 0.
                if (currentBarRectangle.Height == 0)
                {
                    if (min < 0 && max < 0)
                    {
                        currentBarRectangle = new Rectangle(barXPosition, Math.Min(baseLinePosition, barYPosition), Convert.ToInt32(barWidth), c_minBarWidth);
                    }
                    else if (0 < min && 0 < max)
                    {
                        currentBarRectangle = new Rectangle(barXPosition, Math.Min(baseLinePosition, barYPosition) - 1, Convert.ToInt32(barWidth), c_minBarWidth);
                    }
                }

                // Checked against the full target rather than the work area, so bars may use the
                // 3-pixel inset. Group precedence is first, last, high, low, negative, then
                // regular; a bar that is both first and the maximum gets only the first colour.
                if (rectangle.Contains(currentBarRectangle))
                {
                    if (_sparklineEngine.ShowFirst && i == 0)
                    {
                        barRectangles.FirstRectangle = currentBarRectangle;
                    }
                    else if (_sparklineEngine.ShowLast && i == (data.Count - 1))
                    {
                        barRectangles.LastRectangle = currentBarRectangle;
                    }
                    else if (_sparklineEngine.ShowHigh && data[i] == max)
                    {
                        barRectangles.HighValueRectangles.Add(currentBarRectangle);
                    }
                    else if (_sparklineEngine.ShowLow && data[i] == min)
                    {
                        barRectangles.LowValueRectangles.Add(currentBarRectangle);
                    }
                    else if (_sparklineEngine.ShowNegative && data[i] < 0)
                    {
                        barRectangles.NegativeValueRectangles.Add(currentBarRectangle);
                    }
                    else
                    {
                        barRectangles.RegularValueRectangles.Add(currentBarRectangle);
                    }
                }
            }

            return barRectangles;
        }

        /// <summary>
        /// Pixels per data unit; 0 when all values are equal, which avoids dividing by zero and is
        /// why callers branch on min != max.
        /// </summary>
        internal static double GetVerticalSegment(int height, double min, double max)
        {
            return min != max ? height / (max - min) : 0;
        }

        /// <summary>
        /// The axis runs across the work area at the zero line, or through its middle when all
        /// values are equal; unlike the bar baseline it is not clamped, so for all-positive data it
        /// lies below the work area.
        /// </summary>
        internal virtual List<Point> GetXAxisPoints(Rectangle rectangle, double min, double max)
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
        /// Inflate with negative amounts shrinks each side by c_workAreaOffset, so width and height
        /// each drop by twice that.
        /// </summary>
        internal static Rectangle GetWorkArea(Rectangle rectangle)
        {
            var workArea = new Rectangle(rectangle.Location, rectangle.Size);

            workArea.Inflate(-c_workAreaOffset, -c_workAreaOffset);

            return workArea;
        }
        #endregion Methods
    }
}

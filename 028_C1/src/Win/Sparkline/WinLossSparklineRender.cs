/*
 * Draws a win/loss sparkline by reusing the column renderer's Render and bar width but replacing
 * the geometry: every bar has the same height, going from the middle of the work area up to its
 * top for a positive value or down to its bottom for a negative one. The axis is always the middle
 * line, and min and max matter only for picking the high and low groups.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.Sparkline
{
    internal class WinLossSparklineRender : ColumnSparklineRender
    {
        #region Constructor

        public WinLossSparklineRender(SparklineEngine sparklineEngine)
            : base(sparklineEngine)
        {
        }

        #endregion Constructor

        #region Methods

        internal override SortedBarRectangles GetSortedBarRectangles(Rectangle rectangle, List<double> data, double min, double max, bool rightToLeft)
        {
            var barRectangles = new SortedBarRectangles();
            var workArea = GetWorkArea(rectangle);

            // The baseline is fixed at the middle: work area (3, 3, 100, 50) gives 28, so a
            // positive value gets a bar from 3 to 28 and a negative one from 28 to 53, whatever
            // their size.
            var baseLinePosition = Convert.ToInt32(workArea.Y + (workArea.Height / 2));
            var barWidth = GetBarWidth(workArea.Width, data);
            var barDistance = SparklineEngine.Styles.BarDistance;

            for (int i = 0; i < data.Count; i++)
            {
                var barXPosition = 0;
                if (rightToLeft)
                {
                    barXPosition = Convert.ToInt32(workArea.X + workArea.Width - ((i) * (barWidth + barDistance) + barWidth + barDistance / 2));
                }
                else
                {
                    barXPosition = Convert.ToInt32(workArea.X + (i) * (barWidth + barDistance) + barDistance / 2);
                }

                var barYPosition = 0;
                if (data[i] > 0)
                {
                    barYPosition = workArea.Y;
                }
                else if (data[i] < 0)
                {
                    barYPosition = workArea.Y + workArea.Height;
                }
                else
                {
                    // A zero value gives a zero-height bar; here it keeps height 0 rather than
                    // being widened to 1 pixel.
                    barYPosition = baseLinePosition;
                }

                var currentBarRectangle = new Rectangle(barXPosition, Math.Min(baseLinePosition, barYPosition), Convert.ToInt32(barWidth), Math.Abs(baseLinePosition - barYPosition));

                // The same containment test and group precedence as the column renderer; since
                // high means equal to max, every value tied for the maximum lands in the high
                // group unless it is first or last.
                if (rectangle.Contains(currentBarRectangle))
                {
                    if (SparklineEngine.ShowFirst && i == 0)
                    {
                        barRectangles.FirstRectangle = currentBarRectangle;
                    }
                    else if (SparklineEngine.ShowLast && i == (data.Count - 1))
                    {
                        barRectangles.LastRectangle = currentBarRectangle;
                    }
                    else if (SparklineEngine.ShowHigh && data[i] == max)
                    {
                        barRectangles.HighValueRectangles.Add(currentBarRectangle);
                    }
                    else if (SparklineEngine.ShowLow && data[i] == min)
                    {
                        barRectangles.LowValueRectangles.Add(currentBarRectangle);
                    }
                    else if (SparklineEngine.ShowNegative && data[i] < 0)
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
        /// min and max are ignored; the axis runs through the middle of the work area, matching the
        /// bars' baseline.
        /// </summary>
        internal override List<Point> GetXAxisPoints(Rectangle rectangle, double min, double max)
        {
            var points = new List<Point>();
            var workArea = GetWorkArea(rectangle);

            var baseLinePosition = workArea.Y + (workArea.Height / 2);

            points.Add(new Point(workArea.X, baseLinePosition));
            points.Add(new Point(workArea.X + workArea.Width, baseLinePosition));

            return points;
        }

        #endregion Methods
    }
}

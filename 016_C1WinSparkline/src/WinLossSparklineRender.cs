/*
 * Lays out win/loss bars by reusing the column renderer and replacing only its bar geometry and
 * axis. A positive value becomes a bar from the work area's middle to its top, a negative value a
 * bar from the middle to its bottom, and zero a bar of no height. The rectangles are returned
 * sorted by role in a SortedBarRectangles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.Sparkline
{
    internal class WinLossSparklineRender : ColumnSparklineRender
    {
        public WinLossSparklineRender(SparklineEngine sparklineEngine) 
            : base(sparklineEngine) { }

        internal override SortedBarRectangles GetSortedBarRectangles(Rectangle rectangle, List<double> data, double min, double max, bool rightToLeft)
        {
            SortedBarRectangles barRectangles = new SortedBarRectangles();
            Rectangle workArea = GetWorkArea(rectangle);
            // The line shared by the bars and the axis; a work area at Y 3 with height 24 puts it
            // at 15.
            int middle = workArea.Y + workArea.Height / 2;
            double barWidth = GetBarWidth(workArea.Width, data);
            int barDistance = this.SparklineEngine.Styles.BarDistance;
            for (int i = 0; i < data.Count; i++)
            {
                int x = 0;
                if (rightToLeft)
                {
                    // Each slot takes barWidth plus barDistance, with half the distance as a
                    // lead-in. Right to left subtracts an extra barWidth, so x is still the bar's
                    // left side. With X 3, width 94, barWidth 10, distance 4 and i 0, x = 3 + 94 -
                    // (0 + 10 + 2) = 85.
                    x = Convert.ToInt32(workArea.X + workArea.Width - (i * (barWidth + barDistance) + barWidth + barDistance / 2));
                }
                else
                {
                    x = Convert.ToInt32(workArea.X + i * (barWidth + barDistance) + barDistance / 2);
                }

                int y = 0;
                if (data[i] > 0)
                {
                    y = workArea.Y;
                }
                else if (data[i] < 0)
                {
                    y = workArea.Y + workArea.Height;
                }
                else
                {
                    y = middle;
                }

                // Math.Min picks the upper edge and the height is the distance from the middle, so
                // positive bars grow up and negative bars grow down from one line.
                Rectangle barRectangle = new Rectangle(x, Math.Min(middle, y), Convert.ToInt32(barWidth), Math.Abs(middle - y));
                // Bars not wholly inside the rectangle are skipped; each remaining bar goes to one
                // group only, by the first matching check in the order first, last, high, low,
                // negative.
                if (rectangle.Contains(barRectangle))
                {
                    if (this.SparklineEngine.ShowFirst && i == 0)
                    {
                        barRectangles.FirstRectangle = barRectangle;
                    }
                    else if (this.SparklineEngine.ShowLast && i == (data.Count - 1))
                    {
                        barRectangles.LastRectangle = barRectangle;
                    }
                    else if (this.SparklineEngine.ShowHigh && data[i] == max)
                    {
                        barRectangles.HighValueRectangles.Add(barRectangle);
                    }
                    else if (this.SparklineEngine.ShowLow && data[i] == min)
                    {
                        barRectangles.LowValueRectangles.Add(barRectangle);
                    }
                    else if (this.SparklineEngine.ShowNegative && data[i] < 0)
                    {
                        barRectangles.NegativeValueRectangles.Add(barRectangle);
                    }
                    else
                    {
                        barRectangles.RegularValueRectangles.Add(barRectangle);
                    }
                }
            }
            return barRectangles;
        }

        /// <summary>
        /// The axis always sits at the middle, ignoring min and max, because the bars are placed by
        /// sign alone.
        /// </summary>
        internal override List<Point> GetXAxisPoints(Rectangle rectangle, double min, double max)
        {
            List<Point> points = new List<Point>();
            Rectangle workArea = GetWorkArea(rectangle);
            int y = workArea.Y + workArea.Height / 2;
            points.Add(new Point(workArea.X, y));
            points.Add(new Point(workArea.X + workArea.Width, y));
            return points;
        }
    }
}

/*
 * Groups bar rectangles by the role that colors them: one first bar and one last bar, which stay
 * Rectangle.Empty when unused, and lists of high, low, negative and regular bars. The constructor
 * creates every list, so callers can add to them without null checks.
 */
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.Sparkline
{
    internal class SortedBarRectangles
    {
        public SortedBarRectangles()
        {
            this.FirstRectangle = Rectangle.Empty;
            this.HighValueRectangles = new List<Rectangle>();
            this.LastRectangle = Rectangle.Empty;
            this.LowValueRectangles = new List<Rectangle>();
            this.NegativeValueRectangles = new List<Rectangle>();
            this.RegularValueRectangles = new List<Rectangle>();
        }

        public Rectangle FirstRectangle { get; set; }

        public List<Rectangle> HighValueRectangles { get; set; }

        public Rectangle LastRectangle { get; set; }

        public List<Rectangle> LowValueRectangles { get; set; }

        public List<Rectangle> NegativeValueRectangles { get; set; }

        public List<Rectangle> RegularValueRectangles { get; set; }
    }
}

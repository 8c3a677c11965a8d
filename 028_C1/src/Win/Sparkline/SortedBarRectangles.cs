/*
 * Holds the bars of one column render sorted into marker groups: single first and last rectangles,
 * which stay Rectangle.Empty when unused, and lists for high, low, negative and regular bars,
 * created empty so callers can test Count without null checks.
 */
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.Sparkline
{
    internal class SortedBarRectangles
    {
        #region Properties
        public SortedBarRectangles()
        {
            FirstRectangle = Rectangle.Empty;
            HighValueRectangles = new List<Rectangle>();
            LastRectangle = Rectangle.Empty;
            LowValueRectangles = new List<Rectangle>();
            NegativeValueRectangles = new List<Rectangle>();
            RegularValueRectangles = new List<Rectangle>();
        }
        public Rectangle FirstRectangle { get; set; }
        public List<Rectangle> HighValueRectangles { get; set; }
        public Rectangle LastRectangle { get; set; }
        public List<Rectangle> LowValueRectangles { get; set; }
        public List<Rectangle> NegativeValueRectangles { get; set; }
        public List<Rectangle> RegularValueRectangles { get; set; }
        #endregion Properties
    }
}

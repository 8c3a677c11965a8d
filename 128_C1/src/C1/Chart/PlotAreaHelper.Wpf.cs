/*
 * Splits a total width or height among the columns or rows of a grid of plot areas. Each column's
 * size comes from the area in row 0 of that column, and each row's from the area in column 0, with
 * one star as the default. CalculateLengths then gives absolute sizes their value and shares the
 * remainder among star and auto entries by weight.
 */
using System;
using System.Windows;
using System.Collections.Generic;

namespace C1.Chart
{
    internal class PlotAreaHelper
    {
        /// <summary>
        /// The first area at row 0 in the column wins; a column with no such area gets 1*.
        /// </summary>
        static private GridLength GetWidth(int column, IList<IPlotArea> areas)
        {
            GridLength def = new GridLength(1, GridUnitType.Star);
            for (int i = 0; i < areas.Count; i++)
            {
                IPlotArea pa = areas[i];
                if (pa.Column == column && pa.Row == 0)
                {
                    return pa.Width;
                }
            }
            return def;
        }

        static private GridLength GetHeight(int row, IList<IPlotArea> areas)
        {
            GridLength def = new GridLength(1, GridUnitType.Star);
            for (int i = 0; i < areas.Count; i++)
            {
                IPlotArea pa = areas[i];
                if (pa.Row == row && pa.Column == 0)
                {
                    return pa.Height;
                }
            }
            return def;
        }

        public static double[] CalculateWidths(double width, int ncols, IList<IPlotArea> areas)
        {
            // argument checking
            if (ncols <= 0) throw new ArgumentException("ncols");

            GridLength[] glens = new GridLength[ncols];

            // populate areas widths
            for (int c = 0; c < ncols; c++)
            {
                GridLength g = GetWidth(c, areas);
                glens[c] = g;
            }

            // done
            return CalculateLengths(width, ncols, glens);
        }

        public static double[] CalculateHeights(double height, int nrows, IList<IPlotArea> areas)
        {
            // argument checking
            if (nrows <= 0) throw new ArgumentException("nrows");

            GridLength[] glens = new GridLength[nrows];

            // populate areas heights
            for (int r = 0; r < nrows; r++)
            {
                GridLength g = GetHeight(r, areas);
                glens[r] = g;
            }

            // done
            return CalculateLengths(height, nrows, glens);
        }

        /// <summary>
        /// Example: width 300 with 100 absolute, 1* and 2* gives wAbs 100 and wStar 3, so each star
        /// share is 200/3 and the result is 100, 66.7, 133.3. Auto counts as a 1* share.
        /// </summary>
        static private double[] CalculateLengths(double width, int ncols, GridLength[] glens)
        {
            // create return array
            double[] rlen = new double[ncols];

            // absolute lengths and star weights get full width
            double wAbs = 0;
            double wStar = 0;
            for (int c = 0; c < ncols; c++)
            {
                if (glens[c].IsAbsolute)
                {
                    rlen[c] = glens[c].Value;
                    wAbs += rlen[c];
                }
                else if (glens[c].IsStar)
                {
                    wStar += glens[c].Value;
                }
                else if (glens[c].IsAuto)
                {
                    wStar += 1;
                }
            }

            // star lengths share the remaining length
            double dx = (width - wAbs) / wStar;
            for (int c = 0; c < ncols; c++)
            {
                if (glens[c].IsStar)
                {
                    rlen[c] = dx * glens[c].Value;
                }
                else if (glens[c].IsAuto)
                {
                    rlen[c] = dx;
                }
                // Negative lengths, which come from a negative dx, are clamped to 0.
                if (rlen[c] < 0) rlen[c] = 0;
            }

            // done
            return rlen;
        }
    }
}

/*
 * Gradient color scales: the base spreads its color stops evenly from Min to Max, converts a value
 * by blending linearly between the two nearest stops, and lists one legend entry per stop. The
 * concrete scale keeps WPF colors and caches their ARGB integers for GetColors. When its axis is
 * requested it links that ColorAxis back to itself and sets the axis limits to Min and Max, which
 * is what lets the axis renderer find the colors it draws.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Linq;
using C1.Chart;

namespace C1.Chart
{
    public abstract class GradientColorScaleBase : IColorScale, ILegendItemsProvider
    {
        protected internal abstract IList<int> GetColors();

        /// <summary>
        /// Gets or sets min value.
        /// </summary>
        public double Min { get; set; }
        /// <summary>
        /// Gets or sets max value.
        /// </summary>
        public double Max { get; set; }

        int IColorScale.Convert(double value)
        {
            var colors = GetColors();
            var len = colors != null ? colors.Count : 0;
            if (len == 0)
            {
                return 0;
            }
            // pos is the value's fractional index among the stops; with 3 colors, Min 0 and Max
            // 10, value 5 gives pos 1.0 and value 7.5 gives 1.5. With one color and Max ≠ Min, pos
            // is always 0, so every value maps to that color.
            var pos = (colors.Count - 1) * (value - Min) / (Max - Min);
            // The cast truncates toward zero, so a pos of -0.5 gives p0 0; that is why pos < 0 is
            // tested as well.
            var p0 = (int)pos;
            // Below Min, or past Max, the result is color 0.
            if (p0 < 0 || pos < 0 || pos > len - 1)
            {
                return 0;
            }
            else if (pos == len - 1)
            {
                // The top stop is returned directly because blending would read colors[p0 + 1],
                // one past the end.
                return colors[len - 1];
            }
            else
            {
                // Blends stop p0 with the next by the fractional part; pos 1.5 mixes colors[1] and
                // colors[2] equally.
                return _Color.Interpolate(new _Color(colors[p0]), new _Color(colors[p0 + 1]), pos - p0).ToArgb();
            }
        }

        IColorAxis IColorScale.Axis
        {
            get { return null; }
        }

        int ILegendItemsProvider.GetLegendItemLength()
        {
            var colors = GetColors();
            if (colors == null)
            {
                return 0;
            }

            return colors.Count;
        }

        string ILegendItemsProvider.GetLegendItemName(int index)
        {
            var colors = GetColors();
            if (colors == null || index < 0 || index >= colors.Count)
            {
                return null;
            }

            // Legend labels are the stop values; 3 colors over 0..10 give "0", "5" and "10".
            return (Min + index * (Max - Min) / (colors.Count - 1)).ToString();
        }

        _Style ILegendItemsProvider.GetLegendItemStyle(int index)
        {
            var colors = GetColors();
            if (colors == null || index < 0 || index >= colors.Count)
            {
                return null;
            }

            return new _Style()
            {
                Fill = colors[index],
            };
        }
    }
}

namespace BELVIVAN.Chart.Extended
{
    /// <summary>
    /// Maps values to specified color interval using color interpolation.
    /// </summary>
    public class GradientColorScale : C1.Chart.GradientColorScaleBase, IColorScale
    {
        private List<Color> colors;
        private List<int> iclrs;

        /// <summary>
        /// Gets or sets colors to interpolate between.
        /// </summary>
        public List<Color> Colors
        {
            get
            {
                return colors;

            }
            set
            {
                // Only assigning a different list instance rebuilds iclrs, so changes made in
                // place to the current list do not reach GetColors.
                if (colors != value)
                {
                    colors = value;
                    iclrs = colors == null ? null : colors.Select(c => c.ToArgb()).ToList();
                }
            }
        }

        /// <summary>  
        /// Color axis which indicate the color mapping based on this color scale instance.
        /// </summary>
        public ColorAxis Axis { get; set; }

        IColorAxis IColorScale.Axis
        {
            get
            {
                // Reading this property ties the axis to this scale and gives it the Min..Max
                // limits; HeatmapHelper.GetAxes reads it, so the link is renewed each time the
                // axes are collected.
                if (Axis != null)
                {
                    Axis.Scale = this;
                    ((IAxis)Axis).UpdateActualLimits(DataType.Number, Min, Max, null, null);
                }
                return Axis;
            }
        }

        protected internal override IList<int> GetColors()
        {
            // Returns the cached ARGB list, which is null whenever Colors is null.
            return iclrs;
        }
    }
}

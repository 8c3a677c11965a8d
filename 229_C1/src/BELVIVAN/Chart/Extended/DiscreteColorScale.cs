using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace BELVIVAN.Chart.Extended
{
    /// <summary>
    /// Maps values to colors depending on which interval they fall into. 
    /// </summary>
    public class DiscreteColorScale : C1.Chart.DiscreteColorScaleBase
    {
        /// <summary>
        /// Interval used by concrete DiscreteColorScale class.
        /// </summary>
        public class Interval : C1.Chart.DiscreteColorScaleBase.IInterval
        {
            /// <summary>
            /// Gets or sets the min value of current interval.
            /// </summary>
            public double Min { get; set; }
            /// <summary>
            /// Gets or sets the max value of current interval.
            /// </summary>
            public double Max { get; set; }
            /// <summary>
            /// Gets or sets the color of current interval.
            /// </summary>
            public Color Color { get; set; }
            /// <summary>
            /// Gets or sets the name of current interval.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Packs the WPF color into the ARGB integer the shared scale code works with.
            /// </summary>
            int C1.Chart.DiscreteColorScaleBase.IInterval.Color => Color.ToArgb();

            /// <summary>
            /// Initialize a new interval with specified min and max value, color and name.
            /// </summary>
            /// <param name="min">Min value</param>
            /// <param name="max">Max value</param>
            /// <param name="color">Color</param>
            /// <param name="name">Name</param>
            public Interval(double min, double max, Color color, string name)
            {
                Min = min;
                Max = max;
                Color = color;
                Name = name;
            }
        }

        /// <summary> 
        /// Gets or sets the intervals used to map values to colors.
        /// </summary>
        public List<Interval> Intervals { get; set; }

        /// <summary>
        /// Initialize a new instance of the <see cref="DiscreteColorScale"/> class.
        /// </summary>
        public DiscreteColorScale() { }
        
        /// <summary>
        /// Gets the intervals of the color scale.
        /// </summary>
        protected override IList<C1.Chart.DiscreteColorScaleBase.IInterval> GetIntervals()
        {
            // Null intervals give no legend entries and map every value to color 0.
            if (Intervals == null)
            {
                return null;
            }

            // Copies into a fresh list typed to the base interval interface; later edits to
            // Intervals are read again on each call.
            return Intervals.ToList<C1.Chart.DiscreteColorScaleBase.IInterval>();
        }
    }
}

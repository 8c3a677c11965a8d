// Written from its caller in the WPF pivot chart (part 014, FlexPivotChart): the chart's setting of the legend's scroll
// bars, kept by its legend.
using C1.Chart;

namespace BELVIVAN.Chart
{
    public abstract partial class FlexChartBase
    {
        /// <summary>
        /// Gets or sets which scroll bar the legend shows when its items don't fit.
        /// </summary>
        public LegendScrollBars LegendScrollBars
        {
            get { return _legend.ScrollBars; }
            set { _legend.ScrollBars = value; }
        }
    }
}

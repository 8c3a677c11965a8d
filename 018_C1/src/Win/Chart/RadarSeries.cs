using C1.Win.Chart.Localization;
using C1.Chart;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents a series that can use a RadarChart render on <see cref="FlexRadar"/>.
    /// </summary>
    public class RadarSeries : Series
    {
        private RadarChartType? _radarChartType;

        /// <summary>
        /// Gets or sets the <see cref="C1.Chart.RadarChartType"/> to display this series.
        /// </summary>
        [C1Description("RadarSeries.ChartType", "Gets or sets the chart type.")]
        public virtual RadarChartType? ChartType
        {
            get
            {
                return this._radarChartType;
            }
            set
            {
                // Null means the series follows the chart's type; a change invalidates only this
                // series.
                if (this._radarChartType != value)
                {
                    this._radarChartType = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the ChartType of the series.
        /// </summary>
        protected override ChartType? GetChartType()
        {
            if(this.ChartType.HasValue)
            {
                switch (this.ChartType)
                {
                    case RadarChartType.Area: return C1.Chart.ChartType.Area;
                    case RadarChartType.Line: return C1.Chart.ChartType.Line;
                    case RadarChartType.LineSymbols: return C1.Chart.ChartType.LineSymbols;
                    case RadarChartType.Scatter: return C1.Chart.ChartType.Scatter;
                }
            }
            // Null tells the base class to use the owning chart's chart type.
            return null;
        }

        internal protected override double[] getDefaultData(int dim)
        {
            double[] data = null;
            // Design-time sample data is given only for Y, dimension 0. This assumes the owning
            // chart is a FlexRadar, otherwise the cast throws.
            if (Chart != null && dim == 0)
            {
                data = ((FlexRadar)Chart).designTimeYValues;
            }
            return data;
        }
    }

}

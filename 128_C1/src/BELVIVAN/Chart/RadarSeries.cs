using C1.Chart;
using System.Windows;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents a data series in a <see cref="Radar"/> control, along with its visual presentation.
    /// </summary>
    public class RadarSeries : Series
    {
        /// <summary>
        /// Identifies the ChartType dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(RadarChartType), typeof(RadarSeries),
                new PropertyMetadata(RadarChartType.Line, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// Gets or sets the style of the radar chart.
        /// </summary>
        /// <remarks>
        /// The radar chart can be shown as a line or area chart, and can include data point symbols and labels. Use the 
        /// <see cref="LabelStyle"/> property to configure how labels are shown.
        /// </remarks>
        public RadarChartType ChartType
        {
            get { return (RadarChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <inheritdoc/>
        protected override C1.Chart.ChartType? GetChartType()
        {
            // If ChartType was never set locally, null is returned so the chart-level type
            // applies, even though the property defaults to Line.
            if (ReadLocalValue(ChartTypeProperty) == DependencyProperty.UnsetValue)
                return null;
            switch (ChartType)
            {
                case RadarChartType.Area:
                    return C1.Chart.ChartType.Area;
                case RadarChartType.Line:
                    return C1.Chart.ChartType.Line;
                case RadarChartType.LineSymbols:
                    return C1.Chart.ChartType.LineSymbols;
                case RadarChartType.Scatter:
                    return C1.Chart.ChartType.Scatter;
            }
            // Reached only for enum values not listed above.
            return null;
        }
    }
}

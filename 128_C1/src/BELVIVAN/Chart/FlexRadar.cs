using System;
using System.Text;
using System.Windows.Controls;
using C1.Chart;
using System.Windows;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents the FlexRadar control. 
    /// <para>FlexRadar is a control that visualizes a Radar Chart.</para>
    /// </summary>
    [System.Windows.Markup.ContentProperty("Series")]
    public class FlexRadar : FlexChart, IRadarChart
    {
        /// <summary>
        /// Identifies the <see cref="ChartType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty = DependencyProperty.Register(
           "ChartType", typeof(RadarChartType), typeof(FlexRadar), new PropertyMetadata(RadarChartType.Line, PropertyChanged));

        /// <summary>
        /// Identifies the <see cref="StartAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register(
           "StartAngle", typeof(double), typeof(FlexRadar), new PropertyMetadata(0.0, PropertyChanged));
        /// <summary>
        /// Identifies the <see cref="Reversed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ReversedProperty = DependencyProperty.Register(
            "Reversed", typeof(bool), typeof(FlexRadar), new PropertyMetadata(false, PropertyChanged));


        // internal radar chart renderer
        private RadarRenderer _radarRenderer;
        #region IRadarChart
        _Point IRadarChart.Center
        {
            get { return _radarRenderer.Center; }
        }

        double IRadarChart.Radius
        {
            get { return _radarRenderer.Radius; }
        }

        /// <summary>
        /// Maps RadarChartType onto the shared ChartType. Unmapped values fall back to Line.
        /// </summary>
        C1.Chart.ChartType C1.Chart.IChart.ChartType
        {
            get
            {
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
                    default:
                        return C1.Chart.ChartType.Line;
                }
            }
            // Ignored, so the type can only be changed through the RadarChartType property.
            set
            {
                // Do nothing
            }
        }

        // create chart renderer
        internal override ChartRenderer CreateChartRenderer()
        {
            // A typed reference is kept so the IRadarChart members reach radar-specific members
            // without casting. It is null until this runs.
            _radarRenderer = new RadarRenderer(this);
            return _radarRenderer;
        }

        _Point IRadarChart.Convert(_Point pt)
        {
            // Uses the current AxisX and AxisY on every call.
            return _radarRenderer.Convert(pt, AxisX, AxisY);
        }

        double IRadarChart.ConvertAngle(double val)
        {
            return _radarRenderer.ConvertAngle(val);
        }

        bool IRadarChart.IsPolar
        {
            get { return _radarRenderer.IsPolar; }
        }
        #endregion
        /// <summary>
        /// Gets or sets the type of the radar chart.
        /// </summary>
        public RadarChartType ChartType
        {
            get { return (RadarChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the starting angle.
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value axis is built counter clockwise around the perimeter; 
        /// otherwise the value axis is built clockwise around the perimeter.
        /// </summary>
        public bool Reversed
        {
            get { return (bool)GetValue(ReversedProperty); }
            set { SetValue(ReversedProperty, value); }
        }
    }
}

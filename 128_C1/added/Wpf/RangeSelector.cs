using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Input;
using C1.Chart;

namespace BELVIVAN.Chart.Interaction
{
    /// <summary>
    /// A range slider over a <see cref="FlexChart"/>'s plot area (a layer of the chart's
    /// <see cref="FlexChart.Layers"/>) that selects a range of the X axis (of the Y axis when it is vertical).
    /// Its <see cref="C1RangeSlider.Minimum"/> and <see cref="C1RangeSlider.Maximum"/> follow the axis range each
    /// time the chart renders; on first use the whole range is selected.
    /// </summary>
    public class C1RangeSelector : C1RangeSlider, IChartLayer
    {
        private FlexChart _chart;
        private bool _initialized;

        IChart IChartLayer.Chart
        {
            get { return _chart; }
            set
            {
                if (_chart != null)
                    _chart.Rendered -= OnChartRendered;
                _chart = value as FlexChart;
                _initialized = false;
                if (_chart != null)
                    _chart.Rendered += OnChartRendered;
            }
        }

        /// <summary>The axis the selector selects on: X when horizontal, Y when vertical.</summary>
        internal Axis Axis
        {
            get
            {
                if (_chart == null)
                    return null;
                return Orientation == System.Windows.Controls.Orientation.Vertical ? _chart.AxisY : _chart.AxisX;
            }
        }

        /// <summary>Takes the axis range as the slider's range and lays the selector over the plot area.</summary>
        internal void UpdateFromChart()
        {
            var axis = Axis;
            if (axis == null)
                return;
            double min = axis.GetMin(), max = axis.GetMax();
            if (!min.IsValid() || !max.IsValid() || min >= max)
                return;
            Minimum = min;
            Maximum = max;
            if (!_initialized)
            {
                // The whole range is selected until the user narrows it.
                UpperValue = max;
                LowerValue = min;
                _initialized = true;
            }
            var rc = _chart.PlotRect;
            if (rc.Width > 0 && rc.Height > 0)
            {
                Canvas.SetLeft(this, rc.X);
                Canvas.SetTop(this, rc.Y);
                Width = rc.Width;
                Height = rc.Height;
            }
        }

        private void OnChartRendered(object sender, RenderEventArgs e)
        {
            UpdateFromChart();
        }
    }
}

/*
 * Plots bubble series through the line plotter, sizing each symbol from the series' third value
 * column. AdjustLimits reads the BubbleMinSize and BubbleMaxSize options and finds the range of
 * size values across series typed Bubble or with no type of their own. It then widens the linear
 * axis limits so the largest bubble fits. When the chart itself is not a bubble chart, PlotSeries
 * takes the range from the one series being drawn and resets it afterwards. GetSymbolSize maps
 * each value through a square root, so bubble area rather than diameter follows the value.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections;

namespace C1.Chart.Plotters
{
    internal class BubblePlotter : LinePlotter
    {
        private double _minSize;
        private double _maxSize;
        private double _minValue;
        private double _maxValue;
        /// <summary>
        /// Default smallest and largest bubble diameters in pixels, used when an option is not set
        /// as a double.
        /// </summary>
        private double _MIN_SIZE = 5;
        private double _MAX_SIZE = 30;

        public BubblePlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
            Flags = PlotterFlags.Symbols;
        }

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            object prop = Chart.GetOption("BubbleMinSize");
            _minSize = prop is double ? (double)prop : _MIN_SIZE;
            prop = Chart.GetOption("BubbleMaxSize");
            _maxSize = prop is double ? (double)prop : _MAX_SIZE;

            IList<ISeries> series = Chart.Series;
            int ns = series.Count;
            double minY = double.NaN;
            double maxY = double.NaN;
            for (int i = 0; i < ns; i++)
            {
                // Get the y value range from All Bubble.
                ISeries s = series[i];
                if (s.ChartType != null && s.ChartType != ChartType.Bubble)
                    continue;
                double[] values = s.GetValues(2);
                if (values != null)
                {
                    for (int j = 0, length = values.Length; j < length; j++)
                    {
                        // NaN is valid in range.
                        if (!DataUtils.IsValid(values[j]))
                            continue;
                        // A NaN bound means no valid value yet, so the first valid value seeds
                        // both bounds.
                        if (double.IsNaN(minY) || values[j] < minY)
                            minY = values[j];
                        if (double.IsNaN(maxY) || values[j] > maxY)
                            maxY = values[j];
                    }
                }

            }
            _minValue = minY;
            _maxValue = maxY;

            _Rect r = base.AdjustLimits(plotRect);
            IAxis axisX = this.Chart.AxisX;
            IAxis axisY = this.Chart.AxisY;
            // Only linear axes are padded. Example: plot width 530, max size 30 and a 10-unit
            // range give 50 px per unit, so Left moves back 0.3 and Width grows by 0.6, leaving 15
            // px on each side.
            if (axisX.LogBase <= 0)
            {
                double scaleX = (plotRect.Width - _maxSize) / r.Width;
                r.Left -= ((double)_maxSize * 0.5) / scaleX;
                r.Width += (double)_maxSize / scaleX;
            }

            if (axisY.LogBase <= 0)
            {
                double scaleY = (plotRect.Height - _maxSize) / r.Height;
                r.Top -= ((double)_maxSize * 0.5) / scaleY;
                r.Height += (double)_maxSize / scaleY;
            }

            return r;
        }

        public override void Clear()
        {
            base.Clear();
            _minValue = _maxValue = double.NaN;
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            // With a non-bubble chart type, the size range comes from this series alone and is
            // cleared after drawing, so it does not carry over to other series.
            if (_chart.ChartType != ChartType.Bubble)
            {
                object prop = this.Chart.GetOption("BubbleMinSize");
                _minSize = prop is double ? (double)prop : _MIN_SIZE;
                prop = this.Chart.GetOption("BubbleMaxSize");
                _maxSize = prop is double ? (double)prop : _MAX_SIZE;
                double minY = double.NaN;
                double maxY = double.NaN;
                double[] values = series.GetValues(2);
                if (values != null)
                {
                    for (int j = 0, length = values.Length; j < length; j++)
                    {
                        // NaN is valid in range.
                        if (!DataUtils.IsValid(values[j]))
                            continue;
                        if (double.IsNaN(minY) || values[j] < minY)
                            minY = values[j];
                        if (double.IsNaN(maxY) || values[j] > maxY)
                            maxY = values[j];
                    }
                }
                _minValue = minY;
                _maxValue = maxY;
            }
            base.PlotSeries(engine, series);
            if (_chart.ChartType != ChartType.Bubble)
            {
                _minValue = _maxValue = double.NaN;
            }
        }

        /// <summary>
        /// Returns 0 when there is no size value or no known range, and NaN for an invalid value.
        /// Min 0, max 100 and value 25 give sqrt(0.25) = 0.5 and a size of 5 + 25 × 0.5 = 17.5;
        /// equal bounds give the full maximum size.
        /// </summary>
        protected override double GetSymbolSize(ISeries series, int i)
        {
            double size = 0;
            double[] values = series.GetValues(2);
            if (values != null && i < values.Length && !double.IsNaN(_minValue) && !double.IsNaN(_maxValue))
            {
                size = values[i];
                if (DataUtils.IsValid(size))
                {
                    double scale = _minValue == _maxValue
                                   ? 1
                                   : Math.Sqrt((size -  _minValue) / (_maxValue - _minValue));
                    size = _minSize + (_maxSize - _minSize) * scale;
                }
                else
                {
                    size = double.NaN;
                }
            }
            return size;
        }
    }
}

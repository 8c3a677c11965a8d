using System;

using C1.Win.Chart.Localization;
using C1.Chart;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents a Histogram render on <see cref="FlexChart"/>.
    /// </summary>
    public class Histogram : Series, IHistogramSeries, IDistributionSeries
    {
        private ChartStyle _frequencyPolygonStyle;
        private HistogramCalculator _calc;
        private NormalCurve _normalCurve;
        private HistogramAppearance _appearanceType;

        /// <summary>
        /// Create an instance of <see cref="Histogram"/> class.
        /// </summary>
        public Histogram()
        {
            NormalCurve = new NormalCurve();
            _calc = new HistogramCalculator();
            // Any change to a binning setting invalidates the series so it is binned again on the
            // next draw.
            _calc.PropertyChanged += (s, e) => {
                Invalidate();
            };
            _appearanceType = HistogramAppearance.Histogram;
        }

        /// <summary>
        /// Gets the values along a dimension of the <see cref="Histogram"/>.
        /// </summary>
        /// <param name="dim">The zero-based dimension of <see cref="Histogram"/>. Use 0 for y and 1 for x.</param>
        /// <returns></returns>
        public override double[] GetValues(int dim)
        {
            // A plain histogram bins only the X values, so the same array is passed as both xs and
            // ys.
            var xs = base.GetValues(1);
            var ys = xs;
            // Binning runs on every call, for either dimension, before the cached arrays are read.
            Calculate(xs, ys);

            if (dim == 0)
            {
                // In cumulative mode the Y values are running totals; for example, bins of 2, 3
                // and 1 give 2, 5 and 6.
                return !_calc.CumulativeMode ? _calc.YVals : _calc.CumulativeValues;
            }

            if (dim == 1)
            {
                return _calc.XVals;
            }

            // Any dimension other than 0 or 1 returns null.
            return null;
        }

        private void Calculate(double[] xs, double[] ys)
        {
            _calc.Calculate(xs, ys, this.GetChartType());
        }

        /// <summary>
        /// Called when reset datasource, to clear the calculated data cache.
        /// </summary>
        protected override void OnDataSourceChanged()
        {
            // The cache is cleared before the base handler runs, so no redraw it causes can reuse
            // bins from the old data.
            _calc.ClearCache();
            base.OnDataSourceChanged();
        }

        /// <summary>
        /// Gets the chart type of <see cref="Histogram"/>.
        /// </summary>
        protected override ChartType? GetChartType()
        {
            return C1.Chart.ChartType.Histogram;
        }

        INormalCurve IHistogramSeries.NormalCurve { get { return this.NormalCurve; } }
        /// <summary>
        /// Gets or sets the appearance type.
        /// </summary>
        [C1Description("Histogram.HistogramAppearance", "Gets or sets the Appearance Type.")]
        public HistogramAppearance HistogramAppearance
        {
            get
            {
                return _appearanceType;
            }
            set
            {
                // Unlike the other setters, this one invalidates even when the value is unchanged.
                _appearanceType = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether bin values are cumulative sums of y(n) and y(n-1), where n is the index of the bin.
        /// </summary>
        [C1Description("Histogram.CumulativeMode", "Gets or sets the cumulative mode state")]
        public bool CumulativeMode
        {
            get { return _calc.CumulativeMode; }
            set { _calc.CumulativeMode = value; }
        }

        /// <summary>
        /// Gets or sets a positive decimal number for the range of a bin.
        /// </summary>
        [C1Description("Histogram.BinWidth", "Gets or sets a positive decimal number for the range of a bin.")]
        public double BinWidth
        {
            get { return _calc.BinWidth; }
            set { _calc.BinWidth = value; }
        }

        /// <summary>
        /// Gets or sets the Normal Curve.
        /// </summary>
        [C1Description("Histogram.NormalCurve", "Gets or sets the Normal Curve")]
        public NormalCurve NormalCurve
        {
            get
            {
                return _normalCurve;
            }
            set
            {
                // Assigning null throws here when the handler is attached. Each assignment adds a
                // handler, and handlers on a replaced curve are not removed.
                _normalCurve = value;
                _normalCurve.PropertyChanged += (s, o) =>
                {
                    Invalidate();
                };
            }
        }

        /// <summary>
        /// Gets or sets the style of frequency polygon.
        /// </summary>
        [C1Description("Histogram.FrequencyPolygonStyle", "Gets or sets the FrequencyPolygonStyle property.")]
        public ChartStyle FrequencyPolygonStyle
        {
            get
            {
                return _frequencyPolygonStyle;
            }
            set
            {
                _frequencyPolygonStyle = value;
                Invalidate();
            }
        }
        /// <exclude/>
        protected override _Style GetStyle(string name = null)
        {
            // The normal curve style is returned only while the curve is visible; otherwise null
            // is returned, presumably so nothing is drawn.
            if (name == "NormalCurve" && NormalCurve != null)
            {
                var style = ((IStyleProvider)NormalCurve).GetStyle();
                if (style != null && NormalCurve.Visible)
                    return style;
                return null;
            }
            else
            {
                if (name == "FrequencyPolygon" && FrequencyPolygonStyle != null)
                {
                    return FrequencyPolygonStyle.ToStyle();
                }
            }
            return base.GetStyle(name);
        }
    }
}

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents a series in <see cref="FlexChart"/> object with the chart type set to Histogram.
    /// </summary>
    public class Histogram : Series, ISeries, IHistogramSeries
    {
        /// <summary>
        /// Identifies the <see cref="CumulativeMode" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CumulativeModeProperty = DependencyProperty.Register(
           "CumulativeMode", typeof(bool), typeof(Histogram), new PropertyMetadata(false, OnPropertyChanged));
        /// <summary>
        /// Identifies the <see cref="AppearanceType" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty HistogramAppearanceProperty = DependencyProperty.Register(
            "AppearanceType", typeof(HistogramAppearance), typeof(Histogram), new PropertyMetadata(HistogramAppearance.Histogram, OnPropertyChanged));
        /// <summary>
        /// Identifies the <see cref="NormalCurve" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty NormalCurveProperty = DependencyProperty.Register(
            "NormalCurve", typeof(NormalCurve), typeof(Histogram), new PropertyMetadata(null, OnNormalCurvePropertyChanged));
        /// <summary>
        /// Identifies the <see cref="FrequencyPolygonStyle" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty FrequencyPolygonStyleProperty = DependencyProperty.Register(
            "FrequencyPolygonStyle", typeof(ChartStyle), typeof(Histogram), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Owns the binning. Its cache is cleared when the items source changes.
        /// </summary>
        HistogramCalculator _calc;

        /// <summary>
        /// Initializes a new instance of the <see cref="Histogram" /> class.
        /// </summary>
        public Histogram()
        {
            // Assigning a default curve runs OnNormalCurvePropertyChanged, so its changes redraw
            // the series from the start.
            NormalCurve = new NormalCurve();
            _calc = new HistogramCalculator();
            // Any calculator property change, such as BinWidth, redraws the series.
            _calc.PropertyChanged += delegate {
                Invalidate();
            };
        }

        /// <summary>
        /// Gets the values used by this series.
        /// </summary>
        /// <param name="dim">The value dimension. Could be 0 (Y value) or 1 (X value).</param>
        /// <returns>An array containing numeric values.</returns>
        public override double[] GetValues(int dim)
        {
            // Bins are built from the X values only, which are passed as both inputs. The
            // calculation runs on every call. Dimension 0 gives counts or cumulative counts, 1
            // gives bin positions, and any other value gives null.
            var values = base.GetValues(1);

            Calculate(values, values);

            if (dim == 0)
            {
                if (!CumulativeMode)
                    return _calc.YVals;
                else
                    return _calc.CumulativeValues;
            }
            if (dim == 1)
                return _calc.XVals;
            return null;
        }

        private void Calculate(double[] xs, double[] ys)
        {
            _calc.Calculate(xs, ys, ChartType.Histogram);
        }

        protected override void OnItemsSourceChanged()
        {
            // Cleared before the base handler so recalculation does not reuse bins from the old
            // data.
            _calc.ClearCache();
            base.OnItemsSourceChanged();
        }
        #region IHistogramSeries

        ChartType? ISeries.ChartType
        {
            get
            {
                return ChartType.Histogram;
            }
            // Ignored, because the series type is always Histogram.
            set
            {
                // do nothing
            }
        }

        INormalCurve IHistogramSeries.NormalCurve
        {
            get
            {
                return NormalCurve;
            }
        }
        #endregion

        protected override ChartType? GetChartType()
        {
            return ChartType.Histogram;
        }
        /// <summary>
        /// Gets or sets the bin width.
        /// </summary>
        public double BinWidth
        {
            get { return _calc.BinWidth; }
            // Stored only in the calculator, not as a dependency property, so it cannot be bound
            // or styled.
            set { _calc.BinWidth = value; }
        }

        HistogramAppearance IHistogramSeries.HistogramAppearance
        {
            get
            {
                return AppearanceType;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the histogram shows y cumulative values.
        /// </summary>
        public bool CumulativeMode
        {
            get { return (bool)GetValue(CumulativeModeProperty); }
            set {
                SetValue(CumulativeModeProperty, value);
                // Only this setter copies the value to the calculator. Bindings and SetValue skip
                // it, although GetValues reads the dependency property itself.
                _calc.CumulativeMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the appearance of the histogram.
        /// </summary>
        public HistogramAppearance AppearanceType
        {
            get { return (HistogramAppearance)GetValue(HistogramAppearanceProperty); }
            set { SetValue(HistogramAppearanceProperty, value); }
        }

        /// <summary>
        /// Gets or sets <see cref="BELVIVAN.Chart.NormalCurve" /> object that 
        /// contains the settings for normal distribution curve shown on the top of your histogram.
        /// </summary>
        public NormalCurve NormalCurve
        {
            get { return (NormalCurve)GetValue(NormalCurveProperty); }
            set { SetValue(NormalCurveProperty, value); }
        }
        private static void OnNormalCurvePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This callback is registered only for Histogram, so the cast always succeeds. A null
            // curve attaches nothing.
            Histogram series = d as Histogram;
            if (series.NormalCurve == null)
                return;
            series.NormalCurve.PropertyChanged += delegate (object s, PropertyChangedEventArgs o)
            {
                series.Invalidate();
            };
        }
        /// <summary>
        /// Gets or sets the chart style used to draw the polyline of the frequency polygon.
        /// </summary>
        public ChartStyle FrequencyPolygonStyle
        {
            get { return (ChartStyle)GetValue(FrequencyPolygonStyleProperty); }
            set { SetValue(FrequencyPolygonStyleProperty, value); }
        }

        protected override _Style GetStyle(string name = null)
        {
            if (name == "NormalCurve" && NormalCurve != null)
            {
                var style = ((IStyleProvider)NormalCurve).GetStyle(null);
                // The curve always yields a style (see NormalCurve), so this effectively returns
                // null exactly when the curve is hidden.
                if (style != null && NormalCurve.Visible)
                {
                    return style;
                }
                return null;
            }
            else if (name == "FrequencyPolygon" && FrequencyPolygonStyle != null)
            {
                // Converted anew on every call.
                return FrequencyPolygonStyle.ToStyle();
            }

            return base.GetStyle(name);
        }
    }
}

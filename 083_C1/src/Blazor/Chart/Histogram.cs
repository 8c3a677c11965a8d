using System.ComponentModel;
using C1.Chart;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Represents a histogram chart.
    /// </summary>
    public class Histogram : Series, IHistogramSeries, IDistributionSeries
    {
        private ChartStyle _frequencyPolygonStyle;
        private string _sFrequencyPolygonStyle;
        private string _sNormalCurveStyle;
        private C1.Chart.HistogramCalculator _calc;
        private NormalCurve _normalCurve;
        private HistogramAppearance _appearanceType;
        /// <summary>
        /// Initializes a new instance of the <see cref="Histogram"/> class.
        /// </summary>
        public Histogram()
        {
            _normalCurve = new NormalCurve();
            _calc = new C1.Chart.HistogramCalculator();
            // Any change to the calculator settings, such as BinWidth or CumulativeMode,
            // invalidates the series, so those setters do not need to call Invalidate themselves.
            _calc.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
            _appearanceType = HistogramAppearance.Histogram;
        }

        /// <inheritdoc/>
        public override double[] GetValues(int dim)
        {
            // get actual data array
            double[] vals = base.GetValues(1);

            // calculate histogram bins
            Calculate(vals, vals);

            // The dimensions are swapped: dimension 0 returns the bin frequencies, which are
            // cumulative in cumulative mode, and dimension 1 returns the bin positions.
            if (dim == 0)
            {
                // histogram uses x-val as series value
                if (!_calc.CumulativeMode)
                {
                    return _calc.YVals;
                }
                else
                {
                    return _calc.CumulativeValues;
                }
            }
            else if (dim == 1)
            {
                // then Y-vals as x-vals
                return _calc.XVals;
            }

            return null;
        }

        /// <summary>
        /// Calculates histogram.
        /// </summary>
        /// <param name="xs">X values.</param>
        /// <param name="ys">Y values.</param>
        private void Calculate(double[] xs, double[] ys)
        {
            _calc.Calculate(xs, ys, GetChartType(), null);
        }

        protected override void OnDataSourceChanged()
        {
            // The cached bins are dropped before the base handler runs, so a redraw never sees
            // bins from the old data.
            _calc.ClearCache();
            base.OnDataSourceChanged();
        }

        /// <inheritdoc/>
        protected override ChartType? GetChartType()
        {
            return C1.Chart.ChartType.Histogram;
        }

        INormalCurve IHistogramSeries.NormalCurve
        {
            get
            {
                return _normalCurve;
            }
        }

        /// <summary>
        /// Gets or sets the histogram appearance.
        /// </summary>
        [Parameter]
        public HistogramAppearance HistogramAppearance
        {
            get
            {
                return _appearanceType;
            }
            set
            {
                if (_appearanceType != value)
                {
                    _appearanceType = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
         /// Gets or sets a value that determines whether the series displays a cumulative distribution.
         /// </summary>
        [Parameter]
        public bool CumulativeMode
        {
            get
            {
                return _calc.CumulativeMode;
            }
            set
            {
                _calc.CumulativeMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the histogram bins.
        /// </summary>
        /// <remarks>
        /// Value of 0 indicates that the width will be calculated automatically.
        /// </remarks>
        [Parameter]
        public double BinWidth
        {
            get
            {
                return _calc.BinWidth;
            }
            set
            {
                _calc.BinWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the series displays a normal curve.
        /// </summary>
        [Parameter]
        public bool NormalCurveVisible
        {
            get
            {
                return _normalCurve.Visible;
            }
            set
            {
                if (_normalCurve.Visible != value)
                {
                    _normalCurve.Visible = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets <see cref="ChartStyle"/> of the normal curve
        /// </summary>
        /// <remarks>
        /// The value can set as CSS string in the mockup.
        /// </remarks>
        [Parameter]
        public string NormalCurveStyle
        {
            get
            {
                return _sNormalCurveStyle;
            }
            set
            {
                if (_sNormalCurveStyle != value)
                {
                    _sNormalCurveStyle = value;
                    _normalCurve.LineStyle = ChartStyle.Parse(value, null);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets <see cref="ChartStyle"/> of the histogram's frequency polygon.
        /// </summary>
        /// <remarks>
        /// The value can set as CSS string in the mockup.
        /// </remarks>
        [Parameter]
        public string FrequencyPolygonStyle
        {
            get { return _sFrequencyPolygonStyle; }
            set
            {
                if (_sFrequencyPolygonStyle != value)
                {
                    _sFrequencyPolygonStyle = value;
                    _frequencyPolygonStyle = ChartStyle.Parse(value, null);
                    Invalidate();
                }
            }
        }

        protected override _Style GetStyle(string name = null)
        {
            if (name == "NormalCurve" && _normalCurve != null)
            {
                _Style style = ((IStyleProvider)_normalCurve).GetStyle(null);

                // The normal curve style is returned only while the curve is visible; null tells
                // the caller to leave the curve out.
                if (style != null && _normalCurve.Visible)
                    return style;
                else
                    return null;
            }
            else if (name == "FrequencyPolygon" && FrequencyPolygonStyle != null)
            {
                // The parsed style is used only when a style string was set; otherwise the base
                // style applies.
                return _frequencyPolygonStyle.ToStyle();
            }
            else
                return base.GetStyle(name);
        }
    }

    /// <summary>
    /// Provides format parameters for histogram normal curve.
    /// </summary>
    internal class NormalCurve : INormalCurve, IStyleProvider, INotifyPropertyChanged
    {
        private ChartStyle _lineStyle;
        private bool _visible;

        /// <summary>
        /// Occurs when the value of a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets a value that determines whether to show a normal curve.
        /// </summary>
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
                OnPropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Gets or sets <see cref="ChartStyle"/> of the line.
        /// </summary>
        public ChartStyle LineStyle
        {
            get
            {
                return _lineStyle;
            }
            set
            {
                _lineStyle = value;
                OnPropertyChanged("LineStyle");
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        _Style IStyleProvider.GetStyle(string name)
        {
            if (LineStyle != null)
                return LineStyle.ToStyle();
            else
                return new ChartStyle() { StrokeWidth = 2 }.ToStyle();
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // The style object is created on demand so FromStyle always has a target to copy into.
            if (_lineStyle == null)
                _lineStyle = new ChartStyle();
            _lineStyle.FromStyle(style);
        }

    }
}

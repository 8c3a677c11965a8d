using System.Linq;
using C1.Chart;
using System.ComponentModel;
using System.Reflection;
using C1.Win.Chart.Localization;
using System.Drawing.Design;
using SmartAssembly.Attributes;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents the chart options.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    public class ChartOptions
    {

        bool _interpolateNulls;
        /// <summary>
        /// By default a cluster takes 70 percent of the available category width.
        /// </summary>
        private ElementSize _clusterSize = new ElementSize
        {
            SizeType = ElementSizeType.Percentage,
            Value = 70
        };
        private double _bubbleMinSize = 5;
        private double _bubbleMaxSize = 30;
        private double _funnelNeckWidth = 0.2;
        private double _funnelNeckHeight = 0.2;
        private FunnelChartType _funnelType;
        private bool _histogramCumulativeMode, _histogramNormalCurve;
        /// <summary>
        /// The default is NaN. Because NaN != NaN is always true, the setter below treats every
        /// assignment of NaN as a change and redraws.
        /// </summary>
        private double _histogramBinWidth = double.NaN;
        private HistogramAppearance _histogramAppearance = HistogramAppearance.Histogram;

        /// <summary>
        /// This stays null when the public constructor is used, and then Invalidate does nothing
        /// until Chart is assigned.
        /// </summary>
        private FlexChart _chart;

        /// <summary>Creates a new instance of the <see cref="ChartOptions"/> class.</summary>
        public ChartOptions() { }

        internal ChartOptions(FlexChart chart)
        {
            _chart = chart;
        }

        /// <summary>
        /// Assigning the chart does not redraw it; the new chart is only used by later property
        /// changes.
        /// </summary>
        internal FlexChart Chart
        {
            get
            {
                return _chart;
            }
            set
            {
                _chart = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how to interpret missing values.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("ChartOptions.InterpolateNulls", "Gets or sets a value indicating how to interpret missing values.")]
        public bool InterpolateNulls
        {
            get
            {
                return _interpolateNulls;
            }
            set
            {
                if (_interpolateNulls != value)
                {
                    _interpolateNulls = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the cluster size for column and bar charts.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Description("ChartOptions.ClusterSize", "Gets or sets the cluster size for column and bar charts.")]
        public ElementSize ClusterSize
        {
            get
            {
                return _clusterSize;
            }
            set
            {
                // Only replacing the whole ElementSize goes through this setter. Changing the
                // members of the instance already held runs no code here.
                if (_clusterSize != value)
                {
                    _clusterSize = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the minimal symbol size for bubble chart.
        /// </summary>
        [DefaultValue(5d)]
        [C1Description("ChartOptions.BubbleMinSize", "Gets or sets the minimal symbol size for bubble chart.")]
        public double BubbleMinSize
        {
            get
            {
                return _bubbleMinSize;
            }
            set
            {
                if (_bubbleMinSize != value)
                {
                    _bubbleMinSize = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the maximum symbol size for bubble chart.
        /// </summary>
        [DefaultValue(30d)]
        [C1Description("ChartOptions.BubbleMaxSize", "Gets or sets the maximum symbol size for bubble chart.")]
        public double BubbleMaxSize
        {
            get
            {
                return _bubbleMaxSize;
            }
            set
            {
                if (_bubbleMaxSize != value)
                {
                    _bubbleMaxSize = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the neck width for funnel chart.
        /// </summary>
        /// <value>The width as a fraction of total width, limited to the range from 0 to 1.</value>
        /// <seealso cref="FunnelType"/>
        [DefaultValue(0.2d)]
        [C1Description("ChartOptions.FunnelNeckWidth", "Gets or sets the neck width for funnel chart.")]
        public double FunnelNeckWidth
        {
            get
            {
                return _funnelNeckWidth;
            }
            set
            {
                // The check compares the raw value before clamping. Assigning 1.5 when 1 is
                // already stored still redraws, and NaN passes both limits and is stored as is.
                if (_funnelNeckWidth != value)
                {
                    // Out-of-range values are clamped rather than rejected: -0.3 is stored as 0
                    // and 1.4 as 1.
                    if (value < 0)
                        _funnelNeckWidth = 0;
                    else if (value > 1)
                        _funnelNeckWidth = 1;
                    else
                        _funnelNeckWidth = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the neck height for funnel chart.
        /// </summary>
        /// <value>The height as a fraction of total height.</value>
        [DefaultValue(0.2d)]
        [C1Description("ChartOptions.FunnelNeckHeight", "Gets or sets the neck height for funnel chart.")]
        public double FunnelNeckHeight
        {
            get
            {
                return _funnelNeckHeight;
            }
            set
            {
                if (_funnelNeckHeight != value)
                {
                    // The clamping and the change check work the same way as for FunnelNeckWidth;
                    // for example, 2 is stored as 1.
                    if (value < 0)
                        _funnelNeckHeight = 0;
                    else if (value > 1)
                        _funnelNeckHeight = 1;
                    else
                        _funnelNeckHeight = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the type of funnel chart.
        /// </summary>
        [DefaultValue(FunnelChartType.Default)]
        [C1Description("ChartOptions.FunnelType", "Gets or sets the type of funnel chart.")]
        public FunnelChartType FunnelType
        {
            get
            {
                return _funnelType;
            }
            set
            {
                if (_funnelType != value)
                {
                    _funnelType = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the use of a cumulative frequency in the histogram chart.
        /// </summary>
        [DefaultValue(false)]
        public bool HistogramCumulativeMode
        {
            get
            {
                return _histogramCumulativeMode;
            }
            set
            {
                if (_histogramCumulativeMode != value)
                {
                    _histogramCumulativeMode = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the width for bins in histogram.
        /// </summary>
        [DefaultValue(double.NaN)]
        public double HistogramBinWidth
        {
            get
            {
                return _histogramBinWidth;
            }
            set
            {
                if (_histogramBinWidth != value)
                {
                    _histogramBinWidth = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to add to the histogram the normal density curve for the series.
        /// </summary>
        [DefaultValue(false)]
        public bool HistogramNormalCurve
        {
            get
            {
                return _histogramNormalCurve;
            }
            set
            {
                if (_histogramNormalCurve != value)
                {
                    _histogramNormalCurve = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the produced appearance in the histogram.
        /// </summary>
        [DefaultValue(HistogramAppearance.Histogram)]
        public HistogramAppearance HistogramAppearance
        {
            get
            {
                return _histogramAppearance;
            }
            set
            {
                if (_histogramAppearance != value)
                {
                    _histogramAppearance = value;
                    Invalidate();
                }
            }
        }

        #region helper

        /// <summary>
        /// Invalidates the chart.
        /// </summary>
        protected void Invalidate()
        {
            // Options that are not attached to a chart only store values.
            if (_chart != null)
            {
                _chart.Redraw();
            }
        }
        #endregion
    }
}

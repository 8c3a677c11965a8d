using System.ComponentModel;
using WFC = C1.Chart;

namespace C1.Win.Document.FlexChart
{
    /// <summary>
    /// Represents the chart options.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ChartOptions
    {
        private const bool c_DefInterpolateNulls = false;
        private const WFC.ElementSizeType c_DefClusterSizeType = default;
        /// <summary>
        /// By default a cluster takes 70 of the category slot, using the default ElementSizeType.
        /// </summary>
        private const double c_DefClusterSizeValue = 70d;
        private const double c_DefBubbleMinSize = 5;
        /// <summary>
        /// The maximum bubble diameter defaults to 30 pixels (20 * 1.5) and the minimum to 5.
        /// </summary>
        private const double c_DefBubbleMaxSize = 20 * 1.5;
        private const bool c_DefHistogramNormalCurve = false;
        /// <summary>
        /// A NaN bin width leaves the bin size for the renderer to pick.
        /// </summary>
        private const double c_DefHistogramBinWidth = double.NaN;
        private const WFC.HistogramAppearance c_DefHistogramAppearance = WFC.HistogramAppearance.HatchedLines;
        private const bool c_DefHistogramCumulativeMode = false;

        private bool _interpolateNulls;
        private WFC.ElementSize _clusterSize = new WFC.ElementSize
        {
            SizeType = c_DefClusterSizeType,
            Value = c_DefClusterSizeValue
        };
        private double _bubbleMinSize = c_DefBubbleMinSize;
        private double _bubbleMaxSize = c_DefBubbleMaxSize;
        private bool _histogramNormalCurve = c_DefHistogramNormalCurve;
        private double _histogramBinWidth = c_DefHistogramBinWidth;
        private WFC.HistogramAppearance _histogramAppearance = c_DefHistogramAppearance;
        private bool _histogramCumulativeMode = c_DefHistogramCumulativeMode;


        /// <summary>
        /// Gets or sets a value indicating whether consecutive fragments of line type series 
        /// should be joined together when they are separated by a null value (missing values).
        /// </summary>
        public bool InterpolateNulls
        {
            get
            {
                return _interpolateNulls;
            }
            set
            {
                _interpolateNulls = value;
            }
        }

        /// <summary>
        /// Gets or sets the factor for space allotted for a single group.
        /// </summary>
        public WFC.ElementSize ClusterSize
        {
            get
            {
                return _clusterSize;
            }
            set
            {
                // The ElementSize value is stored as given, so a later change to the assigned
                // object shows up in this options instance.
                _clusterSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum diameter of all bubbles (in pixels).
        /// </summary>
        public double BubbleMinSize
        {
            get
            {
                return _bubbleMinSize;
            }
            set
            {
                _bubbleMinSize = value;
            }
        }
        /// <summary>
        /// Gets or sets the maximum diameter of all bubbles (in pixels).
        /// </summary>
        public double BubbleMaxSize
        {
            get
            {
                return _bubbleMaxSize;
            }
            set
            {
                _bubbleMaxSize = value;
            }
        }


        /// <summary>
        /// A value that indicates whether or not to use the curve when rendering the Histogram.
        /// </summary>
        public bool HistogramNormalCurve
        {
            get
            {
                return _histogramNormalCurve;
            }
            set
            {
                _histogramNormalCurve = value;
            }
        }
        /// <summary>
        /// Gets or sets the bin width.
        /// </summary>
        public double HistogramBinWidth
        {
            get
            {
                return _histogramBinWidth;
            }
            set
            {
                _histogramBinWidth = value;
            }
        }
        /// <summary>
        /// Gets or sets the histogram appearance value.<br/>
        /// If <see cref="HistogramAppearance.HatchedLines"/> value selected then it renders histogram with a hatched lines pattern and border around it<br/>
        /// If <see cref="HistogramAppearance.SolidBars"/> value selected then it renders histogram with solid color fill and border around it<br/>
        /// If <see cref="HistogramAppearance.ShowBorderOnly"/> value selected then it renders histogram with border around it
        /// </summary>
        public WFC.HistogramAppearance HistogramAppearance
        {
            get
            {
                return _histogramAppearance;
            }
            set
            {
                _histogramAppearance = value;
            }
        }
        /// <summary>
        /// The cumulative mode determines whether the histogram should be cumulative. <br/>
        /// A value of true indicates that the histogram should be cumulative.
        /// </summary>
        public bool HistogramCumulativeMode
        {
            get
            {
                return _histogramCumulativeMode;
            }
            set
            {
                _histogramCumulativeMode = value;
            }
        }

    }
}

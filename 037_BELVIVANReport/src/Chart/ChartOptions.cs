using System.ComponentModel;
using System.Reflection;
using C1.Chart;
using BELVIVAN.Document;
using BELVIVAN.Document.FlexChart;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Serialization;
using SmartAssembly.Attributes;
using ChartOptionsAPI = BELVIVAN.Document.FlexChart.ChartOptions;

namespace BELVIVAN.Report.Chart
{
    /// <summary>
    /// <see cref="ChartOptions"/> contains options related to charts different from ChartType.
    /// </summary>
    public class ChartOptions : ChartObject
    {
        /// <summary>
        /// Gets or sets a value indicating whether to compute a linear interpolation for null values
        /// or leave a gap in the series when nulls are encountered.
        /// </summary>
        /// <remarks>
        /// The nulls inside a series can appear either naturally due to specifics of data series
        /// or as a result of grouping values into bins. The flag is applicable to FlexChart only.
        /// </remarks>
        [DefaultValue(c_DefInterpolateNulls)]
        public bool InterpolateNulls
        {
            get
            {
                return _interpolateNulls;
            }
            set
            {
                // Setting the same value raises no change notice; the same holds for every setter
                // in this class.
                if (_interpolateNulls == value)
                    return;
                _interpolateNulls = value;
                OnPropertyChanged();
            }
        }
        private const bool c_DefInterpolateNulls = false;
        private bool _interpolateNulls;

        /// <summary>
        /// Gets or sets the size of the clusters of bar charts.
        /// </summary>
        /// <remarks>
        /// The cluster is a group of bars representing series or groups inside the same index (category).
        /// The cluster size is relative to the panel to which charts belong, where 100 percent corresponds to the full width of the panel.
        /// When cluster size is zero (or less) then the size is computed from the BarPlot.Width.
        /// The flag is applicable to FlexChart only.
        /// </remarks>
        public ElementSize ClusterSize
        {
            get
            {
                return _clusterSize;
            }
            set
            {
                if (_clusterSize == value)
                    return;
                _clusterSize = value;
                OnPropertyChanged();
            }
        }
        private const ElementSizeType c_DefClusterSizeType = ElementSizeType.Percentage;
        private const double c_DefClusterSizeValue = 70d;
        /// <summary>
        /// Default cluster size is 70 percent of the panel width.
        /// </summary>
        private ElementSize _clusterSize = new ElementSize { SizeType = c_DefClusterSizeType, Value = c_DefClusterSizeValue };
        /// <summary>Return whether to serialize <see cref="ClusterSize"/> .</summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeClusterSize()
        {
            // A null cluster size is never written, and neither is the default 70 percent; 50
            // percent or 70 pixels is written.
            return _clusterSize != null
                && (_clusterSize.SizeType != c_DefClusterSizeType || _clusterSize.Value != c_DefClusterSizeValue);
        }
        /// <summary>Resets FlexChart cluster size.</summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal void ResetClusterSize()
        {
            // A new instance is made because AssignFrom shares the ElementSize reference between
            // objects.
            _clusterSize = new ElementSize { SizeType = c_DefClusterSizeType, Value = c_DefClusterSizeValue };
        }

        /// <summary>
        /// Gets or sets the minimum size of bubbles in bubble charts.
        /// </summary>
        /// <remarks>
        /// The setting is applicable to FlexChart, FlexPie, FlexMap, and BubbleMap.
        /// </remarks>
        [DefaultValue(c_DefBubbleMinSize)]
        public double BubbleMinSize
        {
            get
            {
                return _bubbleMinSize;
            }
            set
            {
                if (_bubbleMinSize == value)
                    return;
                _bubbleMinSize = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the maximum size of bubbles in bubble charts.
        /// </summary>
        /// <remarks>
        /// The setting is applicable to FlexChart, FlexPie, FlexMap, and BubbleMap.
        /// </remarks>
        [DefaultValue(c_DefBubbleMaxSize)]
        public double BubbleMaxSize
        {
            get
            {
                return _bubbleMaxSize;
            }
            set
            {
                if (_bubbleMaxSize == value)
                    return;
                _bubbleMaxSize = value;
                OnPropertyChanged();
            }
        }
        private const double c_DefBubbleMinSize = 5d;
        private const double c_DefBubbleMaxSize = 30d;
        private double _bubbleMinSize = c_DefBubbleMinSize;
        private double _bubbleMaxSize = c_DefBubbleMaxSize;

        /// <summary>
        /// Determines whether to add a normal distribution curve to a histogram.
        /// </summary>
        [DefaultValue(c_DefHistogramNormalCurve)]
        public bool HistogramNormalCurve
        {
            get
            {
                return _histogramNormalCurve;
            }
            set
            {
                if (_histogramNormalCurve == value)
                    return;
                _histogramNormalCurve = value;
                OnPropertyChanged();
            }
        }
        private const bool c_DefHistogramNormalCurve = false;
        private bool _histogramNormalCurve;

        /// <summary>
        /// Gets or sets the bin width of the histogram.
        /// </summary>
        [DefaultValue(c_DefHistogramBinWidth)]
        public double HistogramBinWidth
        {
            get
            {
                return _histogramBinWidth;
            }
            set
            {
                if (_histogramBinWidth == value)
                    return;
                _histogramBinWidth = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the way to plot histogram bins.
        /// </summary>
        [DefaultValue(c_DefHistogramAppearance)]
        public HistogramAppearance HistogramAppearance
        {
            get
            {
                return _histogramAppearance;
            }
            set
            {
                if (_histogramAppearance == value)
                    return;
                _histogramAppearance = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to show the data as a cumulative curve.
        /// </summary>
        [DefaultValue(c_DefHistogramCumulativeMode)]
        public bool HistogramCumulativeMode
        {
            get
            {
                return _histogramCumulativeMode;
            }
            set
            {
                if (_histogramCumulativeMode == value)
                    return;
                _histogramCumulativeMode = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// NaN means no bin width is set; ShouldSerialize tests it with double.IsNaN, since NaN
        /// never equals itself.
        /// </summary>
        private const double c_DefHistogramBinWidth = double.NaN;
        private const HistogramAppearance c_DefHistogramAppearance = HistogramAppearance.Column;
        private const bool c_DefHistogramCumulativeMode = false;
        private double _histogramBinWidth = c_DefHistogramBinWidth;
        private HistogramAppearance _histogramAppearance = c_DefHistogramAppearance;
        private bool _histogramCumulativeMode = c_DefHistogramCumulativeMode;

        /// <summary />
        internal ChartOptions(FlexChartFieldBase owner)
        {
            // Owner may be null, as it is for copies from CreateSame; Field then returns null.
            Owner = owner;
        }

        internal virtual bool ShouldSerialize()
        {
            // True when any option differs from its default, so an all-default options object can
            // be left out of the file.
            return ShouldSerializeClusterSize()
                || _interpolateNulls
                || _bubbleMinSize != c_DefBubbleMinSize || _bubbleMaxSize != c_DefBubbleMaxSize
                || _histogramNormalCurve
                || !double.IsNaN(_histogramBinWidth)
                || _histogramAppearance != c_DefHistogramAppearance
                || _histogramCumulativeMode;
        }
        /// <summary>
        /// Fields are set directly, so a reset raises no change notice.
        /// </summary>
        internal virtual void Reset()
        {
            ResetClusterSize();
            _interpolateNulls = c_DefInterpolateNulls;
            _bubbleMinSize = c_DefBubbleMinSize;
            _bubbleMaxSize = c_DefBubbleMaxSize;
            _histogramNormalCurve = c_DefHistogramNormalCurve;
            _histogramBinWidth = c_DefHistogramBinWidth;
            _histogramAppearance = c_DefHistogramAppearance;
            _histogramCumulativeMode = c_DefHistogramCumulativeMode;
        }

        #region Serialization
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<ChartOptions>
        {
            private const string c_InterpolateNulls = "InterpolateNulls";
            private const string c_ClusterSize = "ClusterSize";
            private const string c_BubbleMinSize = "BubbleMinSize";
            private const string c_BubbleMaxSize = "BubbleMaxSize";
            private const string c_HistogramNormalCurve = "HistogramNormalCurve";
            private const string c_HistogramBinWidth = "HistogramBinWidth";
            private const string c_HistogramAppearance = "HistogramAppearance";
            private const string c_HistogramCumulativeMode = "HistogramCumulativeMode";

            public PropsTable()
            {
                RegisterProp(c_InterpolateNulls,
                    (w, o) => w.WriteBool(c_InterpolateNulls, o._interpolateNulls, c_DefInterpolateNulls),
                    (r, o) => o._interpolateNulls = r.ReadBool()
                );

                RegisterProp(c_BubbleMinSize,
                    (w, o) => w.WriteDouble(c_BubbleMinSize, o._bubbleMinSize, c_DefBubbleMinSize),
                    (r, o) => o._bubbleMinSize = r.ReadDouble()
                );
                RegisterProp(c_BubbleMaxSize,
                    (w, o) => w.WriteDouble(c_BubbleMaxSize, o._bubbleMaxSize, c_DefBubbleMaxSize),
                    (r, o) => o._bubbleMaxSize = r.ReadDouble()
                );

                // Only a non-default cluster size is written, matching ShouldSerializeClusterSize.
                RegisterProp(c_ClusterSize,
                    (w, o) => { if (o.ShouldSerializeClusterSize()) w.WriteElementSize(c_ClusterSize, o._clusterSize); },
                    (r, o) => r.ReadElementSize(ref o._clusterSize)
                );

                RegisterProp(c_HistogramNormalCurve,
                    (w, o) => w.WriteBool(c_HistogramNormalCurve, o._histogramNormalCurve, c_DefHistogramNormalCurve),
                    (r, o) => o._histogramNormalCurve = r.ReadBool()
                );
                RegisterProp(c_HistogramBinWidth,
                    (w, o) => w.WriteDouble(c_HistogramBinWidth, o._histogramBinWidth, c_DefHistogramBinWidth),
                    (r, o) => o._histogramBinWidth = r.ReadDouble()
                );
                RegisterProp(c_HistogramAppearance,
                    (w, o) => w.WriteEnum(c_HistogramAppearance, o._histogramAppearance, c_DefHistogramAppearance),
                    (r, o) => o._histogramAppearance = r.ReadEnum<HistogramAppearance>()
                );
                RegisterProp(c_HistogramCumulativeMode,
                    (w, o) => w.WriteBool(c_HistogramCumulativeMode, o._histogramCumulativeMode, c_DefHistogramCumulativeMode),
                    (r, o) => o._histogramCumulativeMode = r.ReadBool()
                );
            }
        }
        #endregion

        /// <summary>
        /// Gets the associated FlexChart.
        /// </summary>
        public override FlexChartFieldBase Field
        {
            // This cast throws if the owner is set to something other than a FlexChartFieldBase.
            get { return (FlexChartFieldBase)Owner; }
        }

        /// <summary>Create a object with the same value.</summary>
        /// <returns>A new copy created.</returns>
        public override object CreateSame()
        {
            return new ChartOptions(null);
        }

        /// <summary>Copies properties form a source instance.</summary>
        /// <remarks>It is different from CopyTo, it does not clone Serie/Axis/etc. It is mainly used for Undo.</remarks>
        /// <param name="source">The source instance.</param>
        public override void AssignFrom(object source)
        {
            // The cast throws if the source is not a ChartOptions.
            var src = (ChartOptions)source;
            _bubbleMinSize = src._bubbleMinSize;
            _bubbleMaxSize = src._bubbleMaxSize;
            _interpolateNulls = src._interpolateNulls;
            // The ElementSize is copied into a new instance, so changing its members through one
            // object does not change it for the other.
            _clusterSize = src._clusterSize == null ? null
                : new ElementSize { SizeType = src._clusterSize.SizeType, Value = src._clusterSize.Value };

            _histogramNormalCurve = src._histogramNormalCurve;
            _histogramBinWidth = src._histogramBinWidth;
            _histogramAppearance = src._histogramAppearance;
            // No change notice is raised, so callers restoring state for Undo must refresh the
            // chart themselves.
            _histogramCumulativeMode = src._histogramCumulativeMode;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #region C1Documents use only


        /// <summary>Used by C1Documents for internal purpose only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyTo(ChartOptionsAPI dst)
        {
            dst.BubbleMaxSize = _bubbleMaxSize;
            dst.BubbleMinSize = _bubbleMinSize;
            // A null cluster size falls back to 70 percent, matching the default.
            if (_clusterSize == null)
            {
                dst.ClusterSize.SizeType = c_DefClusterSizeType;
                dst.ClusterSize.Value = c_DefClusterSizeValue;
            }
            else
            {
                // Members are copied into the engine's existing ClusterSize, so the engine never
                // holds this object's reference.
                dst.ClusterSize.SizeType = _clusterSize.SizeType;
                dst.ClusterSize.Value = _clusterSize.Value;
            }
            dst.InterpolateNulls = _interpolateNulls;

            dst.HistogramNormalCurve = _histogramNormalCurve;
            dst.HistogramBinWidth = _histogramBinWidth;
            dst.HistogramAppearance = _histogramAppearance;
            dst.HistogramCumulativeMode = _histogramCumulativeMode;
        }
        #endregion
    }
}

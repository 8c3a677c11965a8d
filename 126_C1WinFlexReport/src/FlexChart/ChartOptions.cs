/*
 * Holds chart-wide options for a FlexChart field: bubble size limits, cluster size, null
 * interpolation and histogram settings. Each public setter stores a value only when it changes and
 * then calls OnPropertyChanged, which passes the change on to the owning field if there is one.
 * One shared static PropsTable maps every option to a named property for reading and writing,
 * while ShouldSerialize and Reset compare against or restore the c_Def constants. AssignFrom
 * copies between two ChartOptions, and CopyTo pushes the values into a
 * C1.Win.C1Document.FlexChart.ChartOptions.
 */
using System;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using System.ComponentModel;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
    public class ChartOptions : ChartObject
    {
        private const bool c_DefInterpolateNulls = false;
        private const Chart.ElementSizeType c_DefClusterSizeType = Chart.ElementSizeType.Percentage;
        /// <summary>
        /// Used with c_DefClusterSizeType wherever the default cluster size is built or tested, so
        /// the default is Percentage with value 70.
        /// </summary>
        private const double c_DefClusterSizeValue = 70;
        private const double c_DefBubbleMinSize = 5;
        private const double c_DefBubbleMaxSize = 30;

        private const bool c_DefHistogramNormalCurve = false;
        /// <summary>
        /// The default bin width is NaN, and NaN never equals itself, so ShouldSerialize has to
        /// test it with double.IsNaN instead of !=.
        /// </summary>
        private const double c_DefHistogramBinWidth = double.NaN;
        private const Chart.HistogramAppearance c_DefHistogramAppearance = Chart.HistogramAppearance.Histogram;
        private const bool c_DefHistogramCumulativeMode = false;

        #region Fields
        private bool _interpolateNulls;
        /// <summary>
        /// Each instance gets its own ElementSize built from the defaults.
        /// </summary>
        private Chart.ElementSize _clusterSize = new Chart.ElementSize()
            {SizeType = c_DefClusterSizeType, Value = c_DefClusterSizeValue};
        private double _bubbleMinSize = c_DefBubbleMinSize;
        private double _bubbleMaxSize = c_DefBubbleMaxSize;
        private bool _histogramNormalCurve;
        private double _histogramBinWidth = c_DefHistogramBinWidth;
        private Chart.HistogramAppearance _histogramAppearance = c_DefHistogramAppearance;
        private bool _histogramCumulativeMode;

        /// <summary>
        /// One table serves every ChartOptions; its lambdas receive the object to read or write.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        #endregion

        /// <summary>
        /// The field is kept as the base Owner, which Field casts back; CreateSame passes null, so
        /// a copy has no field and its changes notify nobody.
        /// </summary>
        internal ChartOptions(FlexChartFieldBase owner)
        {
            base.Owner = owner;
        }
        
        #region Serialization
        [System.Reflection.Obfuscation(Exclude = true)]
        internal bool ShouldSerializeClusterSize()
        {
            // True only for a non-null size that differs from the default in type or value:
            // Percentage 70 gives false, Percentage 50 gives true, and a null size gives false.
            return _clusterSize != null && (_clusterSize.SizeType != c_DefClusterSizeType ||
                !_clusterSize.Value.Equals(c_DefClusterSizeValue));
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        internal void ResetClusterSize()
        {
            // Replaces the instance instead of changing its members, so an ElementSize already
            // handed out through ClusterSize keeps its values.
            _clusterSize = new Chart.ElementSize()
                {SizeType = c_DefClusterSizeType, Value = c_DefClusterSizeValue};
        }

        /// <summary>
        /// Returns true as soon as any option differs from its default, and it is virtual so
        /// derived options can add checks. For the bin width, the bracketed test is true only while
        /// the width is NaN, so a width of 2 makes the whole expression true.
        /// </summary>
        internal virtual bool ShouldSerialize()
        {
            return ShouldSerializeClusterSize() ||
                   _interpolateNulls != c_DefInterpolateNulls ||
                   _bubbleMinSize != c_DefBubbleMinSize ||
                   _bubbleMaxSize != c_DefBubbleMaxSize ||
                   _histogramNormalCurve != c_DefHistogramNormalCurve ||
                   !(double.IsNaN(_histogramBinWidth) && double.IsNaN(c_DefHistogramBinWidth)) ||
                   _histogramAppearance != c_DefHistogramAppearance ||
                   _histogramCumulativeMode != c_DefHistogramCumulativeMode;
        }

        /// <summary>
        /// Restores every option to its c_Def constant by writing fields directly, so
        /// OnPropertyChanged is not called.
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

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Registers each option with its serialized name, a writer lambda and a reader lambda. The
        /// writers pass the default along with the value. The readers assign fields directly,
        /// skipping setters and change notification.
        /// </summary>
        private class PropsTable : C1PropsTable<ChartOptions>
        {
            #region Literals
            private const string c_InterpolateNulls = "InterpolateNulls";
            private const string c_ClusterSize = "ClusterSize";
            private const string c_BubbleMinSize = "BubbleMinSize";
            private const string c_BubbleMaxSize = "BubbleMaxSize";
            private const string c_HistogramNormalCurve = "HistogramNormalCurve";
            private const string c_HistogramBinWidth = "HistogramBinWidth";
            private const string c_HistogramAppearance = "HistogramAppearance";
            private const string c_HistogramCumulativeMode = "HistogramCumulativeMode";
            #endregion Literals

            public PropsTable()
            {
                RegisterProp(c_InterpolateNulls
                    , (w, o) => w.WriteBool(c_InterpolateNulls, o._interpolateNulls, c_DefInterpolateNulls)
                    , (r, o) => o._interpolateNulls = r.ReadBool()
                );
                RegisterProp(c_BubbleMinSize
                    , (w, o) => w.WriteDouble(c_BubbleMinSize, o._bubbleMinSize, c_DefBubbleMinSize)
                    , (r, o) => o._bubbleMinSize = r.ReadDouble());
                RegisterProp(c_BubbleMaxSize
                    , (w, o) => w.WriteDouble(c_BubbleMaxSize, o._bubbleMaxSize, c_DefBubbleMaxSize)
                    , (r, o) => o._bubbleMaxSize = r.ReadDouble());
                // The reader passes the field by ref, so ReadElementSize can fill in or replace
                // the stored instance.
                RegisterProp(c_ClusterSize
                    , (w, o) =>
                    {
                        // Unlike the other writers, this one checks ShouldSerializeClusterSize
                        // itself, so a null or default size is not written.
                        if (o.ShouldSerializeClusterSize())
                            w.WriteElementSize(c_ClusterSize, o._clusterSize);
                    }
                    , (r, o) => r.ReadElementSize(ref o._clusterSize));
                RegisterProp(c_HistogramNormalCurve
                    , (w, o) => w.WriteBool(c_HistogramNormalCurve, o._histogramNormalCurve, c_DefHistogramNormalCurve)
                    , (r, o) => o._histogramNormalCurve = r.ReadBool());
                RegisterProp(c_HistogramBinWidth
                    , (w, o) => w.WriteDouble(c_HistogramBinWidth, o._histogramBinWidth, c_DefHistogramBinWidth)
                    , (r, o) => o._histogramBinWidth = r.ReadDouble());
                RegisterProp(c_HistogramAppearance
                    , (w, o) => w.WriteEnum(c_HistogramAppearance, o._histogramAppearance, c_DefHistogramAppearance)
                    , (r, o) => o._histogramAppearance = r.ReadEnum<Chart.HistogramAppearance>());
                RegisterProp(c_HistogramCumulativeMode
                    , (w, o) => w.WriteBool(c_HistogramCumulativeMode, o._histogramCumulativeMode, c_DefHistogramCumulativeMode)
                    , (r, o) => o._histogramCumulativeMode = r.ReadBool());

            }
        }
        #endregion Serialization

        public override void AssignFrom(object source)
        {
            // The cast throws InvalidCastException when source is not a ChartOptions; fields are
            // copied directly, so no change notification is raised.
            var o = (ChartOptions)source;
            _bubbleMinSize = o._bubbleMinSize;
            _bubbleMaxSize = o._bubbleMaxSize;
            _interpolateNulls = o._interpolateNulls;
            // Copies the size into a new ElementSize, so changing its members through one object
            // does not change the other.
            _clusterSize = o._clusterSize == null ? null
                : new Chart.ElementSize { SizeType = o._clusterSize.SizeType, Value = o._clusterSize.Value };

            _histogramNormalCurve = o._histogramNormalCurve;
            _histogramBinWidth = o._histogramBinWidth;
            _histogramAppearance = o._histogramAppearance;
            _histogramCumulativeMode = o._histogramCumulativeMode;
        }
        
        public override object CreateSame()
        {
            // Returns a ChartOptions with default values and no owner.
            return new ChartOptions(null);
        }

        /// <summary>
        /// Hidden from IntelliSense. Writes into the members of dst.ClusterSize instead of
        /// assigning a new ElementSize, and a null local cluster size is sent as the default,
        /// Percentage with value 70.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void CopyTo(C1.Win.C1Document.FlexChart.ChartOptions dst)
        {
            dst.BubbleMaxSize = _bubbleMaxSize;
            dst.BubbleMinSize = _bubbleMinSize;
            if (_clusterSize == null)
            {
                dst.ClusterSize.SizeType = c_DefClusterSizeType;
                dst.ClusterSize.Value = c_DefClusterSizeValue;
            }
            else
            {
                dst.ClusterSize.SizeType = _clusterSize.SizeType;
                dst.ClusterSize.Value = _clusterSize.Value;
            }
            dst.InterpolateNulls = _interpolateNulls; 

            dst.HistogramNormalCurve = _histogramNormalCurve;
            dst.HistogramBinWidth = _histogramBinWidth;
            dst.HistogramAppearance = _histogramAppearance;
            dst.HistogramCumulativeMode = _histogramCumulativeMode;
        }

        public override FlexChartFieldBase Field
        {
            // Casts the owner set in the constructor: null when there is no owner, and an
            // InvalidCastException if Owner holds some other type.
            get { return (FlexChartFieldBase)Owner; }
        }

        [DefaultValue(c_DefInterpolateNulls)]
        public bool InterpolateNulls
        {
            get { return _interpolateNulls; }
            set
            {
                // Like every setter here, it returns early on an unchanged value, so
                // OnPropertyChanged fires only for real changes.
                if (_interpolateNulls == value)
                    return;
                _interpolateNulls = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Has no DefaultValue attribute because its default is an object;
        /// ShouldSerializeClusterSize and ResetClusterSize describe the default instead.
        /// </summary>
        public Chart.ElementSize ClusterSize
        {
            get { return _clusterSize; }
            set
            {
                if (_clusterSize == value)
                    return;
                _clusterSize = value;
                OnPropertyChanged();
            }
        }
        [DefaultValue(c_DefBubbleMinSize)]
        public double BubbleMinSize
        {
            get { return _bubbleMinSize; }
            set
            {
                if (_bubbleMinSize == value)
                    return;
                _bubbleMinSize = value;
                OnPropertyChanged();
            }
        }
        [DefaultValue(c_DefBubbleMaxSize)]
        public double BubbleMaxSize
        {
            get { return _bubbleMaxSize; }
            set
            {
                if (_bubbleMaxSize == value)
                    return;
                _bubbleMaxSize = value;
                OnPropertyChanged();
            }
        }
        [DefaultValue(c_DefHistogramNormalCurve)]
        public bool HistogramNormalCurve
        {
            get { return _histogramNormalCurve; }
            set
            {
                if (_histogramNormalCurve == value)
                    return;
                _histogramNormalCurve = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefHistogramBinWidth)]
        public double HistogramBinWidth
        {
            get { return _histogramBinWidth; }
            set
            {
                // Because NaN never equals NaN, assigning NaN while the width is already NaN still
                // stores it and calls OnPropertyChanged.
                if (_histogramBinWidth == value)
                    return;
                _histogramBinWidth = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefHistogramAppearance)]
        public Chart.HistogramAppearance HistogramAppearance
        {
            get { return _histogramAppearance; }
            set
            {
                if (_histogramAppearance == value)
                    return;
                _histogramAppearance = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefHistogramCumulativeMode)]
        public bool HistogramCumulativeMode
        {
            get { return _histogramCumulativeMode; }
            set
            {
                if (_histogramCumulativeMode == value)
                    return;
                _histogramCumulativeMode = value;
                OnPropertyChanged();
            }
        }
    }
}

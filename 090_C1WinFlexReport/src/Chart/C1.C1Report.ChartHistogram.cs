/*
 * Holds histogram settings for a chart group: whether the data are normalized, the normalization
 * interval width, and a nested normal-curve object. The nested curve is created once in the
 * constructor and kept for the object's life. Changes in the curve are relayed through this
 * object's own OnPropertyChanged under the name NormalDisplay, so listeners on the histogram see
 * them. Copying and loading fill the existing curve in place, which keeps that relay subscription
 * attached. The curve is written only when it differs from its defaults.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;
using C1.Util;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Enables you to set the appearance of a histogram rendered by the FlexChart.
    /// </summary>
    /// <remarks>
    /// A histogram is a bar chart that displays a frequency distribution.
    /// The <see cref="ChartHistogram"/> class is used to customize the appearance of the appropriate chart element
    /// when a corresponding chart element is rendered on the chart produced by the FlexChart.
    /// </remarks>
    public class ChartHistogram : ChartObject 
    {
        #region ** fields

        private const string c_NormalDisplay = "NormalDisplay";
        private const string c_NormalizationInterval = "NormalizationInterval";
        private const string c_Normalized = "Normalized";
        /// <summary>
        /// -1.0 is the default shared by the field initializer, the DefaultValue attribute,
        /// IsDefault and the writer.
        /// </summary>
        private const double c_DefNormalizationInterval = -1.0;
        private const bool c_DefNormalized = false;

        private ChartNormalCurve _normalDisplay;
        private double _normalizationInterval = -1.0;
        private bool _normalized;
        private Chart2DGroup _group;

        #endregion

        #region ** ctor

        internal ChartHistogram(Chart2DGroup group)
        {
            _group = group;
            // Init must run here so that _normalDisplay is never null, because NormalDisplay,
            // IsDefault, AssignFrom and the serializer all dereference it without checks.
            Init();
        }

        private void Init()
        {
            // The curve receives the same group, so the histogram and its curve refer to one
            // Chart2DGroup.
            _normalDisplay = new ChartNormalCurve(_group);
            // The handler ignores the nested event's arguments and reports any change in the curve
            // as a single NormalDisplay change on this histogram.
            _normalDisplay.PropertyChanged += (s, e) =>
            {
                OnPropertyChanged(c_NormalDisplay);
            };
        }

        #endregion

        #region ** object model

        internal Chart2DGroup Group
        {
            get { return _group; }
        }

        /// <summary>
        /// Specifies the appearance of a Gaussian normal curve display.
        /// </summary>
        [C1Description("ChartHistogram.NormalDisplay", "Specifies the appearance of a Gaussian normal curve display.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartNormalCurve NormalDisplay
        {
            // There is no setter, so callers change the curve's properties instead of replacing
            // it, and the event relay stays attached.
            get { return _normalDisplay; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeNormalDisplay()
        {
            // The designer finds this method by the ShouldSerialize prefix plus the property name;
            // the PropsTable also uses it to skip writing a curve that is still at its defaults.
            return (!_normalDisplay.IsDefault);
        }

        /// <summary>
        /// The normalization interval width.
        /// </summary>
        [C1Description("ChartHistogram.NormalizationInterval", "The normalization interval width.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [DefaultValue(-1.0)]
        public double NormalizationInterval
        {
            get { return _normalizationInterval; }
            set
            {
                // The comparison is exact. Assigning NaN never matches, so each NaN assignment
                // calls OnPropertyChanged, and IsDefault then stays false.
                if (_normalizationInterval == value)
                    return;
                _normalizationInterval = value;
                OnPropertyChanged(c_NormalizationInterval);
            }
        }

        /// <summary>
        /// Specifies whether the histogram is normalized.
        /// </summary>
        [C1Description("ChartHistogram.Normalized", "The normalization interval width.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        public bool Normalized
        {
            get { return _normalized; }
            set
            {
                if (_normalized == value)
                    return;
                _normalized = value;
                OnPropertyChanged(c_Normalized);
            }
        }

        #endregion

        #region ** overrides


        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault
                    && (!_normalized)
                    && (_normalizationInterval == -1.0)
                    && (_normalDisplay.IsDefault);
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            // If the source is not a ChartHistogram, only the base state is copied.
            ChartHistogram src = source as ChartHistogram;

            if (src == null)
                return;

            _normalized = src._normalized;
            _normalizationInterval = src._normalizationInterval;
            // The field keeps its own instance rather than taking the source's reference, so the
            // subscription made in Init remains attached.
            _normalDisplay.AssignFrom(src._normalDisplay);
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region ** IC1Serializable Impl

        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<ChartHistogram>
        {
            public PropsTable()
            {
                // The reader delegates assign fields directly, so loading calls no setter and
                // raises no notification for these values.
                RegisterProp(c_Normalized,
                        (w, o) => { w.WriteBool(c_Normalized, o._normalized, c_DefNormalized); },
                        (r, o) => { o._normalized = r.ReadBool(); });

                RegisterProp(c_NormalizationInterval,
                        (w, o) => { w.WriteDouble(c_NormalizationInterval, o._normalizationInterval, c_DefNormalizationInterval); },
                        (r, o) => { o._normalizationInterval = r.ReadDouble(); });

                // On read, the existing curve is passed to ReadObject and the field is never
                // reassigned, so the subscription made in Init stays valid.
                RegisterProp(c_NormalDisplay,
                        (w, o) => { if (o.ShouldSerializeNormalDisplay()) w.WriteObject(c_NormalDisplay, o._normalDisplay, false); },
                        (r, o) => { r.ReadObject(o._normalDisplay); });
            }
        }

        #endregion
    }
}

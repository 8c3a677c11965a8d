/*
 * Holds the histogram settings of a chart series: the display type, how intervals are created, and
 * the interval count, start and width. Each setter ignores a value equal to the current one;
 * otherwise it stores the value and raises a change notification under the matching name constant.
 * IsDefault and AssignFrom read the fields directly: the first compares every setting to its
 * default, and the second copies every setting from another histogram. The nested PropsTable,
 * created once per type, pairs each name with a writer and a reader lambda for serialization.
 */
using C1.Win.FlexReport.Design;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Provides members that represent a histogram in a C1Chart.
    /// </summary>
    /// <seealso cref="ChartObject"/>
    public partial class ChartSeriesHistogram : ChartObject
    {
        #region Constants

        /// <summary>
        /// These names are used both for change notifications and as the serialized keys, so
        /// renaming one changes what is written and read back.
        /// </summary>
        private const string c_DisplayType = "DisplayType";
        private const string c_IntervalCreationMethod = "IntervalCreationMethod";
        private const string c_IntervalNumber = "IntervalNumber";
        private const string c_IntervalStart = "IntervalStart";
        private const string c_IntervalWidth = "IntervalWidth";

        /// <summary>
        /// Each default constant feeds the field initializer, the DefaultValue attribute, IsDefault
        /// and the writer call, so changing one constant changes all four consistently.
        /// </summary>
        private const ChartHistogramDisplayType c_DefDisplayType = ChartHistogramDisplayType.Histogram;
        private const ChartHistogramIntervalMethod c_DefIntervalCreationMethod = ChartHistogramIntervalMethod.Automatic;
        private const int c_DefIntervalNumber = 7;
        /// <summary>
        /// The float literals 0.0f and 1.0f convert exactly to the doubles 0.0 and 1.0, so the
        /// exact equality tests in IsDefault still match a freshly created instance.
        /// </summary>
        private const double c_DefIntervalStart = 0.0f;
        private const double c_DefIntervalWidth = 1.0f;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Because the fields start at the defaults, a new instance reports IsDefault as true for
        /// its own settings.
        /// </summary>
        private ChartHistogramDisplayType _displayType = c_DefDisplayType;
        private ChartHistogramIntervalMethod _intervalCreationMethod = c_DefIntervalCreationMethod;
        private int _intervalNumber = c_DefIntervalNumber;
        private double _intervalStart = c_DefIntervalStart;
        private double _intervalWidth = c_DefIntervalWidth;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the method used to display the frequency data.
        /// The default is Histogram.
        /// </summary>
        [C1Description("ChartSeriesHistogram.DisplayType", "The method used to display the frequency data.")]
        [DefaultValue(c_DefDisplayType)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartHistogramDisplayType DisplayType
        {
            get { return _displayType; }
            set
            {
                // Assigning the current value raises no notification, so reapplying identical
                // settings from the designer causes no refresh.
                if (_displayType == value) return;
                _displayType = value;
                OnPropertyChanged(c_DisplayType);
            }
        }

        /// <summary>
        /// Gets or sets the method used to specify the histogram intervals.
        /// The default is Automatic.
        /// </summary>
        [C1Description("ChartSeriesHistogram.IntervalCreationMethod", "The method used to specify the histogram intervals.")]
        [DefaultValue(c_DefIntervalCreationMethod)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartHistogramIntervalMethod IntervalCreationMethod
        {
            get { return _intervalCreationMethod; }
            set
            {
                if (_intervalCreationMethod == value) return;
                _intervalCreationMethod = value;
                OnPropertyChanged(c_IntervalCreationMethod);
            }
        }

        /// <summary>
        /// Gets or sets the number of intervals in the histogram.
        /// The default is 7.
        /// </summary>
        [C1Description("ChartSeriesHistogram.IntervalNumber", "The number of intervals in the histogram.")]
        [DefaultValue(c_DefIntervalNumber)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int IntervalNumber
        {
            get { return _intervalNumber; }
            set
            {
                // The value is not range-checked; zero or a negative interval count is stored and
                // reported as is.
                if (_intervalNumber == value) return;
                _intervalNumber = value;
                OnPropertyChanged(c_IntervalNumber);
            }
        }

        /// <summary>
        /// Gets or sets the numeric value of the beginning of the first interval.
        /// The default is 0.0.
        /// </summary>
        [C1Description("ChartSeriesHistogram.IntervalStart", "The numeric value of the beginning of the first interval.")]
        [DefaultValue(c_DefIntervalStart)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double IntervalStart
        {
            get { return _intervalStart; }
            set
            {
                // Because NaN never equals itself, assigning NaN raises a notification every time,
                // even when NaN is already stored.
                if (_intervalStart == value) return;
                _intervalStart = value;
                OnPropertyChanged(c_IntervalStart);
            }
        }

        /// <summary>
        /// Gets or sets the numeric value of the width of each interval
        /// The default is 1.0.
        /// </summary>
        [C1Description("ChartSeriesHistogram.IntervalWidth", "The numeric value of the width of each interval.")]
        [DefaultValue(c_DefIntervalWidth)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double IntervalWidth
        {
            get { return _intervalWidth; }
            set
            {
                if (_intervalWidth == value) return;
                _intervalWidth = value;
                OnPropertyChanged(c_IntervalWidth);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current state equals the default state.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                // Doubles are compared exactly; for example, an IntervalWidth of 1.0000001 makes
                // the object non-default and so worth saving.
                return base.IsDefault
                    && _displayType == c_DefDisplayType
                    && _intervalCreationMethod == c_DefIntervalCreationMethod
                    && _intervalNumber == c_DefIntervalNumber
                    && _intervalStart == c_DefIntervalStart
                    && _intervalWidth == c_DefIntervalWidth;
            }
        }

        #endregion Properties

        #region Overrides

        /// <summary>
        /// Immediately copies all base properties of the specified object to this instance
        /// of the <see cref="ChartSeriesHistogram"/> object.
        /// </summary>
        /// <param name="source">A <see cref="ChartSeriesHistogram" /> object that represents the source of the copy.</param>
        public override void AssignFrom(ChartObject source)
        {
            // The base state is copied first, whatever the source type.
            base.AssignFrom(source);
            var src = source as ChartSeriesHistogram;
            // A source of another ChartObject type contributes only its base state; the histogram
            // settings keep their current values.
            if (src == null) return;

            // Assigning the fields directly skips the setters, so copying raises no per-property
            // change notifications.
            _displayType = src._displayType;
            _intervalCreationMethod = src._intervalCreationMethod;
            _intervalNumber = src._intervalNumber;
            _intervalStart = src._intervalStart;
            _intervalWidth = src._intervalWidth;
        }

        #endregion Overrides
    }

    partial class ChartSeriesHistogram : C1.Win.Document.Serialization.IC1Serializable
    {
        /// <summary>
        /// One static table serves every instance, because it holds only lambdas that take the
        /// target object as a parameter.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Returns the shared table so the serializer can look up this type's registered properties
        /// by name.
        /// </summary>
        internal override C1.Win.Document.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : C1.Win.Document.Serialization.C1PropsTable<ChartSeriesHistogram>
        {
            /// <summary>
            /// Each registration pairs a name with a writer, which receives the value together with
            /// its default, and a reader that assigns the field directly and so raises no
            /// notification.
            /// </summary>
            public PropsTable()
            {
                RegisterProp(c_DisplayType,
                    (w, o) => w.WriteEnum(c_DisplayType, o._displayType, c_DefDisplayType),
                    (r, o) => o._displayType = r.ReadEnum<ChartHistogramDisplayType>());
                // The enum reader is typed explicitly so the stored value is turned back into the
                // enum type of the field.
                RegisterProp(c_IntervalCreationMethod,
                    (w, o) => w.WriteEnum(c_IntervalCreationMethod, o._intervalCreationMethod, c_DefIntervalCreationMethod),
                    (r, o) => o._intervalCreationMethod = r.ReadEnum<ChartHistogramIntervalMethod>());
                // The interval count is written as an int with default 7.
                RegisterProp(c_IntervalNumber,
                    (w, o) => w.WriteInt(c_IntervalNumber, o._intervalNumber, c_DefIntervalNumber),
                    (r, o) => o._intervalNumber = r.ReadInt());
                // The start and width use double writers and readers, keeping the full precision
                // that IsDefault compares against.
                RegisterProp(c_IntervalStart,
                    (w, o) => w.WriteDouble(c_IntervalStart, o._intervalStart, c_DefIntervalStart),
                    (r, o) => o._intervalStart = r.ReadDouble());
                RegisterProp(c_IntervalWidth,
                    (w, o) => w.WriteDouble(c_IntervalWidth, o._intervalWidth, c_DefIntervalWidth),
                    (r, o) => o._intervalWidth = r.ReadDouble());
            }
        }
    }
}

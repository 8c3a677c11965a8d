/*
 * Holds the polar-chart settings of a 2D chart group: whether the start angle is in degrees or
 * radians, the start angle itself, and whether radian axes are annotated with pi ratios. Setters
 * store a value only when it changes, then raise OnPropertyChanged with the same name strings that
 * the nested property table uses as serialization keys. IsDefault compares all three settings with
 * their defaults, and AssignFrom copies them from another ChartPolar. One static PropsTable shared
 * by every instance supplies the read and write delegates.
 */
namespace C1.Win.FlexReport.Chart
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using C1.Win.Design;
    using C1.Win.C1Chart;
    using C1.Win.C1Document.Serialization;
    using C1.Win.FlexReport.Design;
    using Data;
    using C1.FlexReport.Win.Localization;

    /// <summary>
    /// Represents a ChartPolar object.
    /// </summary>
    public class ChartPolar : ChartObject
    {
        #region ** fields

        /// <summary>
        /// One table is shared by all instances and returned by GetPropsTable, so the delegates are
        /// built once per type.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        #endregion

        #region ** constuctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartPolar"/> class.
        /// </summary>
        /// <param name="group"></param>
        internal ChartPolar(Chart2DGroup group)
        {
            _group = group;
        }
        #endregion

        #region ** private constants
        /// <summary>
        /// These names serve both as change-notification names and as the serialization keys in
        /// PropsTable.
        /// </summary>
        private const string c_Degrees = "Degrees";
        private const string c_Start = "Start";
        private const string c_PiRatioAnnotation = "PiRatioAnnotation";
        //Defaults
        private const bool c_DefDegrees = true;
        private const bool c_DefPiRotioAnnotation = true;
        private const double c_DefStart = 0;
        #endregion

        #region ** private fields
        /// <summary>
        /// The initial values repeat the default constants, so a new instance matches what
        /// IsDefault and the DefaultValue attributes expect; change both together.
        /// </summary>
        private bool _degrees = true;
        private double _start = 0;
        private bool _piRatioAnnotation = true;
        private Chart2DGroup _group;
        #endregion

        #region ** internal Group properties
        /// <summary>
        /// Gets the chart group this object belongs to.
        /// </summary>
        internal Chart2DGroup Group
        {
            get { return _group; }
        }

        #endregion

        #region ** public properties
        #region Degrees
        /// <summary>
        /// Gets or sets a value indicating whether to use degrees or radians to specifie the <see cref="Start"/> value.
        /// </summary>
        [C1Description("ChartPolar.Degrees", "Specifies whether the Start value is specified in degrees or radians.")]
        [DefaultValue(c_DefDegrees)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Degrees
        {
            get { return _degrees; }
            set
            {
                // An unchanged value returns early so no notification is raised; the other setters
                // here follow the same pattern.
                if (_degrees == value)
                    return;
                _degrees = value;
                OnPropertyChanged(c_Degrees);
            }
        }
        #endregion Degrees

        #region Start
        /// <summary>
        /// Gets or sets a value indicating the starting angle, measured coutner-clockwise from the 12 o'clock position.
        /// </summary>
        [C1Description("ChartPolar.Start", "The starting angle, measured counter-clockwise from the 12 o'clock position.")]
        [DefaultValue(c_DefStart)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double Start
        {
            get { return _start; }
            set
            {
                // Start is stored as given, with an exact double comparison. Changing Degrees does
                // not convert it, so after switching Degrees off a Start of 90 stays 90 rather
                // than becoming about 1.571.
                if (_start == value)
                    return;
                _start = value;
                OnPropertyChanged(c_Start);
            }
        }
        #endregion Start

        #region PiRatioAnnotation
        /// <summary>
        /// Gets or sets a value indicating whether to annotate polar charts measured in radians with pi ratios.
        /// </summary>
        [C1Description("ChartPolar.PiRatioAnnotation", "Specifies whether polar charts measured in radians should be annotated with Pi ratios.")]
        [DefaultValue(c_DefPiRotioAnnotation)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool PiRatioAnnotation
        {
            get { return _piRatioAnnotation; }
            set
            {
                if (_piRatioAnnotation == value)
                    return;
                _piRatioAnnotation = value;
                OnPropertyChanged(c_PiRatioAnnotation);
            }
        }
        #endregion PiRatioAnnotation

        #endregion

        #region ** private methods and implementation

        internal override bool IsDefault
        {
            get
            {
                // This is true only when the base is default and all three settings match; for
                // example, Degrees set to false makes it false regardless of Start.
                return
                    base.IsDefault &&
                    _degrees == c_DefDegrees &&
                    _start == c_DefStart &&
                    _piRatioAnnotation == c_DefPiRotioAnnotation;
            }
        }
        public override void AssignFrom(ChartObject source)
        {
            // Base settings are copied even when source is not a ChartPolar; the polar fields then
            // stay unchanged.
            base.AssignFrom(source);

            var cp = source as ChartPolar;
            if (cp == null)
                return;
            // This is a direct field copy, so no change notifications are raised and the owning
            // group is not copied.
            _degrees = cp._degrees;
            _start = cp._start;
            _piRatioAnnotation = cp._piRatioAnnotation;
        }
        #endregion

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : C1PropsTable<ChartPolar>
        {
            public PropsTable()
            {
                // Each entry pairs a writer, given the field value and its default, with a reader
                // that assigns the field directly and bypasses the setters.
                RegisterProp(
                    c_Degrees,
                    delegate(C1WriterBase w, ChartPolar o) { w.WriteBool(c_Degrees, o._degrees, c_DefDegrees); },
                    delegate(C1ReaderBase r, ChartPolar o) { o._degrees = r.ReadBool(); });
                RegisterProp(
                    c_Start,
                    delegate(C1WriterBase w, ChartPolar o) { w.WriteDouble(c_Start, o._start, c_DefStart); },
                    delegate(C1ReaderBase r, ChartPolar o) { o._start = r.ReadDouble(); });
                RegisterProp(
                    c_PiRatioAnnotation,
                    delegate(C1WriterBase w, ChartPolar o) { w.WriteBool(c_PiRatioAnnotation, o._piRatioAnnotation, c_DefPiRotioAnnotation); },
                    delegate(C1ReaderBase r, ChartPolar o) { o._piRatioAnnotation = r.ReadBool(); });
            }
        }
    }
}

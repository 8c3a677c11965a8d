/*
 * Holds the settings of one chart axis for a report chart field, and moves them between this
 * object, a serialized stream and a C1.Win.C1Document.FlexChart.Axis. The settings are range and
 * unit doubles, label, grid and tick options, position, title and four ChartStyle objects. Each
 * public setter stores a new value and calls OnPropertyChanged only when the value differs from
 * the stored one. A static PropsTable pairs every field with a writer and a reader delegate, and
 * ShouldSerialize and Reset check or restore the same defaults. Four of the defaults come from
 * virtual GetDef methods rather than constants, so the constructor, the serialization checks and
 * Reset all ask those methods.
 */
using System.ComponentModel;
using C1.Chart;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
    public class Axis : ChartObject, IStyleOwner
    {
        #region Fields

        /// <summary>
        /// One table is shared by every Axis instance. GetPropsTable hands it out, and it works on
        /// whichever instance the writer or reader passes to each delegate.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        // Props

        private const double c_DefOrigin = double.NaN;
        /// <summary>
        /// The six range and unit doubles (Origin through LogBase) all default to NaN.
        /// ShouldSerialize, Reset, the DefaultValue attributes and the writer delegates all compare
        /// against or restore these constants.
        /// </summary>
        private double _origin = c_DefOrigin;

        private const double c_DefMin = double.NaN;
        private double _min = c_DefMin;

        private const double c_DefMax = double.NaN;
        private double _max = c_DefMax;

        private const double c_DefMajorUnit = double.NaN;
        private double _majorUnit = c_DefMajorUnit;

        private const double c_DefMinorUnit = double.NaN;
        private double _minorUnit = c_DefMinorUnit;

        private const double c_DefLogBase = double.NaN;
        private double _logBase = c_DefLogBase;

        private const double c_DefLabelAngle = 0;
        private double _labelAngle = c_DefLabelAngle;

        private const bool c_DefReversed = false;
        private bool _reversed = c_DefReversed;

        /// <summary>
        /// Has no constant default: the constructor sets it from the virtual GetDefAxisLine, and
        /// its ShouldSerialize/Reset pair compares against that method as well. MajorGrid,
        /// MajorTickMarks and Position below are handled the same way.
        /// </summary>
        private bool _axisLine;

        private const bool c_DefLabels = true;
        private bool _labels = c_DefLabels;

        private bool _majorGrid;

        private const bool c_DefMinorGrid = false;
        private bool _minorGrid = c_DefMinorGrid;

        /// <summary>
        /// Null and empty are treated alike by ShouldSerializeFormat and ShouldSerialize, so an
        /// empty string counts as unset. The same holds for the title field below.
        /// </summary>
        private string _format;

        private string _title;

        private const AxisLabelAlignment c_DefLabelAlignment = AxisLabelAlignment.Auto;
        private AxisLabelAlignment _labelAlignment = c_DefLabelAlignment;

        private TickMark _majorTickMarks;

        private const TickMark c_DefMinorTickMarks = TickMark.None;
        private TickMark _minorTickMarks = c_DefMinorTickMarks;

        private Position _position;

        private const OverlappingLabels c_DefOverlappingLabels = OverlappingLabels.Auto;
        private OverlappingLabels _overlappingLabels = c_DefOverlappingLabels;

        // Embedded objects

        private ChartStyle _style;
        /// <summary>
        /// These style objects, and _style above, are created once in the constructor and never
        /// replaced. Reset, AssignFrom and deserialization all change them in place, so a reference
        /// taken from Style or the other style getters stays valid.
        /// </summary>
        private ChartStyle _majorGridStyle;
        private ChartStyle _minorGridStyle;
        private ChartStyle _titleStyle;

        #endregion

        #region Constructors

        /// <summary>
        /// owner may be null, as in CreateSame. In that case Owner is null and the styles get a
        /// null font.
        /// </summary>
        internal Axis(FlexChartField owner)
        {
            Owner = owner;

            // These four calls are virtual and run inside the base constructor. An override
            // therefore runs before any derived constructor body and must not rely on fields that
            // such a body sets.
            _axisLine = GetDefAxisLine();
            _majorTickMarks = GetDefMajorTickMarks();
            _position = GetDefPosition();
            _majorGrid = GetDefMajorGrid();
            var font = owner != null ? owner.Font : null;
            // Each style gets this axis as its owner and the owner's font when there is one.
            _style = new ChartStyle(this, font);
            _majorGridStyle = new ChartStyle(this, font);
            _minorGridStyle = new ChartStyle(this, font);
            _titleStyle = new ChartStyle(this, font);
        }

        #endregion

        #region Serializing

        // Format -----------------------------------------------------

        // NOTE: as methods are used via reflection, Obfuscation attribute must have Exclude = true

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeFormat()
        {
            // Pairs with the Format property by the ShouldSerialize/Reset naming pattern of
            // System.ComponentModel. For example, Format = "" gives false, just as null does.
            return !string.IsNullOrEmpty(_format);
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetFormat()
        {
            // Resets to null rather than to an empty string, matching the field's initial value.
            _format = null;
        }

        // Title ------------------------------------------------------

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeTitle()
        {
            return !string.IsNullOrEmpty(_title);
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetTitle()
        {
            _title = null;
        }

        // Style ------------------------------------------------------

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeStyle()
        {
            // Delegates to the style itself. The Reset pair below resets that same object in place
            // instead of replacing it.
            return _style.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetStyle()
        {
            _style.Reset();
        }

        // TitleStyle -------------------------------------------------

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeTitleStyle()
        {
            return _titleStyle.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetTitleStyle()
        {
            _titleStyle.Reset();
        }

        // MajorGridStyle ---------------------------------------------

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeMajorGridStyle()
        {
            return _majorGridStyle.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetMajorGridStyle()
        {
            _majorGridStyle.Reset();
        }

        // MinorGridStyle ---------------------------------------------

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeMinorGridStyle()
        {
            return _minorGridStyle.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetMinorGridStyle()
        {
            _minorGridStyle.Reset();
        }

        // Position ---------------------------------------------------

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializePosition()
        {
            // The default is recomputed on each call, so a derived default is honoured. For
            // example, if an override of GetDefPosition returns something other than
            // Position.Auto, an axis holding Auto reports true here.
            return _position != GetDefPosition();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetPosition()
        {
            // Restores the value from the virtual default, not from a constant, so Reset gives
            // each derived axis its own default.
            _position = GetDefPosition();
        }

        // MajorGrid --------------------------------------------------

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeMajorGrid()
        {
            // Compared against the virtual default, so the result depends on the runtime type of
            // the axis and not only on the stored value.
            return _majorGrid != GetDefMajorGrid();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetMajorGrid()
        {
            _majorGrid = GetDefMajorGrid();
        }

        // MajorTickMarks ---------------------------------------------

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeMajorTickMarks()
        {
            // Base default is TickMark.None. An override of GetDefMajorTickMarks changes what
            // counts as the default here, in Reset and in the writer delegate.
            return _majorTickMarks != GetDefMajorTickMarks();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetMajorTickMarks()
        {
            _majorTickMarks = GetDefMajorTickMarks();
        }

        // AxisLine ---------------------------------------------------

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeAxisLine()
        {
            // Base default is true. A derived class that returns false from GetDefAxisLine makes a
            // stored true count as non-default and get written.
            return _axisLine != GetDefAxisLine();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetAxisLine()
        {
            _axisLine = GetDefAxisLine();
        }

        // Standard methods -------------------------------------------

        // Must override PropsTable with declared in inherited class type
        internal override IC1PropsTable GetPropsTable()
        {
            // Returns the static table built once for Axis. The existing note asks a derived class
            // to override this with its own table.
            return s_PropsTable;
        }

        // need if there are different default vals for XAxis and YAxis
        internal virtual bool GetDefAxisLine()
        {
            // Called by the constructor, by ShouldSerializeAxisLine and by ResetAxisLine. An
            // override must return the same value on every call, or an axis could be reported as
            // non-default without having changed.
            return true;
        }

        // need if there are different default vals for XAxis and YAxis
        internal virtual TickMark GetDefMajorTickMarks()
        {
            return TickMark.None;
        }

        // need if there are different default vals for XAxis and YAxis
        internal virtual Position GetDefPosition()
        {
            return Position.Auto;
        }

        // need if there are different default vals for XAxis and YAxis
        internal virtual bool GetDefMajorGrid()
        {
            return false;
        }

        /// <summary>
        /// True when any field or any of the four styles differs from its default. For example, a
        /// fresh axis given only Title = "Sales" returns true through the title check.
        /// </summary>
        internal bool ShouldSerialize()
        {
            // The doubles go through Utils.AreDoublesSame, where the other types use !=. The four
            // fields with virtual defaults are checked through their ShouldSerialize methods so
            // that derived defaults apply.
            return !Utils.AreDoublesSame(_origin, c_DefOrigin) ||
                   !Utils.AreDoublesSame(_min, c_DefMin) ||
                   !Utils.AreDoublesSame(_max, c_DefMax) ||
                   !Utils.AreDoublesSame(_majorUnit, c_DefMajorUnit) ||
                   !Utils.AreDoublesSame(_minorUnit, c_DefMinorUnit) ||
                   !Utils.AreDoublesSame(_logBase, c_DefLogBase) ||
                   !Utils.AreDoublesSame(_labelAngle, c_DefLabelAngle) ||
                   _reversed != c_DefReversed ||
                   ShouldSerializeAxisLine() ||
                   _labels != c_DefLabels ||
                   ShouldSerializeMajorGrid() ||
                   _minorGrid != c_DefMinorGrid ||
                   !string.IsNullOrEmpty(_format) ||
                   !string.IsNullOrEmpty(_title) ||
                   _labelAlignment != c_DefLabelAlignment ||
                   ShouldSerializeMajorTickMarks() ||
                   _minorTickMarks != c_DefMinorTickMarks ||
                   ShouldSerializePosition() ||
                   _overlappingLabels != c_DefOverlappingLabels ||
                   _style.ShouldSerialize() ||
                   _majorGridStyle.ShouldSerialize() ||
                   _minorGridStyle.ShouldSerialize() ||
                   _titleStyle.ShouldSerialize();
        }

        /// <summary>
        /// Mirrors ShouldSerialize field by field, so after Reset the ShouldSerialize result
        /// depends only on what the four styles report after their own Reset.
        /// </summary>
        internal void Reset()
        {
            _origin = c_DefOrigin;
            _min = c_DefMin;
            _max = c_DefMax;
            _majorUnit = c_DefMajorUnit;
            _minorUnit = c_DefMinorUnit;
            _logBase = c_DefLogBase;
            _labelAngle = c_DefLabelAngle;
            _reversed = c_DefReversed;
            // Uses the Reset helpers for the four fields whose default comes from a virtual GetDef
            // method rather than from a constant.
            ResetAxisLine();
            _labels = c_DefLabels;
            ResetMajorGrid();
            _minorGrid = c_DefMinorGrid;
            _format = null;
            _title = null;
            _labelAlignment = c_DefLabelAlignment;
            ResetMajorTickMarks();
            _minorTickMarks = c_DefMinorTickMarks;
            ResetPosition();
            _overlappingLabels = c_DefOverlappingLabels;

            // Resets the existing style objects rather than replacing them, which keeps the
            // references returned by the style properties valid.
            _style.Reset();
            _majorGridStyle.Reset();
            _minorGridStyle.Reset();
            _titleStyle.Reset();
        }

        #endregion

        #region Miscellaneous

        /// <summary>
        /// Hidden from editor member lists by EditorBrowsableState.Never. It assigns through dst's
        /// public setters, so dst receives each value exactly as stored, including NaN ranges and
        /// null Format or Title.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyTo(C1.Win.C1Document.FlexChart.Axis dst)
        {
            dst.Origin = _origin;
            dst.Min = _min;
            dst.Max = _max;
            dst.MajorUnit = _majorUnit;
            dst.MinorUnit = _minorUnit;
            dst.LogBase = _logBase;

            dst.LabelAngle = _labelAngle;
            dst.Reversed = _reversed;
            dst.AxisLine = _axisLine;
            dst.Labels = _labels;
            dst.MajorGrid = _majorGrid;
            dst.MinorGrid = _minorGrid;
            dst.Format = _format;
            dst.Title = _title;
            dst.LabelAlignment = _labelAlignment;
            dst.MajorTickMarks = _majorTickMarks;
            dst.MinorTickMarks = _minorTickMarks;
            dst.Position = _position;
            dst.OverlappingLabels = _overlappingLabels;

            // Style data is copied into dst's existing style objects. dst must already hold
            // non-null styles.
            _style.CopyTo(dst.Style); // ChartStyle
            _majorGridStyle.CopyTo(dst.MajorGridStyle); // ChartStyle
            _minorGridStyle.CopyTo(dst.MinorGridStyle); // ChartStyle
            _titleStyle.CopyTo(dst.TitleStyle); // ChartStyle
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Builds a base Axis with no owner and base defaults. The caller is expected to follow
        /// with AssignFrom to fill it.
        /// </summary>
        public override object CreateSame()
        {
            return new Axis(null);
        }

        /// <summary>
        /// A source that is not an Axis leaves this object unchanged. Owner is not copied, and
        /// nothing in this method reads it.
        /// </summary>
        public override void AssignFrom(object source)
        {
            // AssignFrom can be called before "Owner" property set !
            Axis s = source as Axis;
            if (s == null) return;

            // Copies the stored values directly, bypassing the setters, so OnPropertyChanged is
            // not called for any of them.
            _origin = s._origin;
            _min = s._min;
            _max = s._max;
            _majorUnit = s._majorUnit;
            _minorUnit = s._minorUnit;
            _logBase = s._logBase;

            _labelAngle = s._labelAngle;
            _reversed = s._reversed;
            _axisLine = s._axisLine;
            _labels = s._labels;
            _majorGrid = s._majorGrid;
            _minorGrid = s._minorGrid;
            _format = s._format;
            _title = s._title;
            _labelAlignment = s._labelAlignment;
            _majorTickMarks = s._majorTickMarks;
            _minorTickMarks = s._minorTickMarks;
            _position = s._position;
            _overlappingLabels = s._overlappingLabels;

            // Style contents are copied into this axis's own style objects, so the two axes never
            // share a ChartStyle.
            _style.AssignFrom(s._style); // ChartStyle
            _majorGridStyle.AssignFrom(s._majorGridStyle); // ChartStyle
            _minorGridStyle.AssignFrom(s._minorGridStyle); // ChartStyle
            _titleStyle.AssignFrom(s._titleStyle); // ChartStyle
        }

        #endregion

        #region ObjectModel

        /// <summary>
        /// Exposes Owner, which the constructor set to the FlexChartField. It is null for axes made
        /// by CreateSame, and the cast fails if Owner holds some other type.
        /// </summary>
        public override FlexChartFieldBase Field
        {
            get
            {
                return (FlexChartFieldBase)Owner;
            }
        }

        /// <summary>
        /// Has no DefaultValue attribute because its default is virtual. ShouldSerializePosition
        /// and ResetPosition stand in for it, as for MajorTickMarks, MajorGrid and AxisLine.
        /// </summary>
        public Position Position
        {
            get { return _position; }
            set
            {
                // The early return keeps an unchanged assignment from calling OnPropertyChanged.
                // Every setter in this region follows the same pattern.
                if (_position == value) return;
                _position = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The attribute uses the same NaN constant that ShouldSerialize and Reset compare against,
        /// keeping the three in agreement.
        /// </summary>
        [DefaultValue(c_DefOrigin)]
        public double Origin
        {
            get { return _origin; }
            set
            {
                if (_origin == value) return;
                _origin = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefReversed)]
        public bool Reversed
        {
            get { return _reversed; }
            set
            {
                if (_reversed == value) return;
                _reversed = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefLabels)]
        public bool Labels
        {
            get { return _labels; }
            set
            {
                if (_labels == value) return;
                _labels = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefLabelAngle)]
        public double LabelAngle
        {
            get { return _labelAngle; }
            set
            {
                if (_labelAngle == value) return;
                _labelAngle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null or empty means no format. Only a non-empty string is written out by its PropsTable
        /// entry.
        /// </summary>
        public string Format
        {
            get { return _format; }
            set
            {
                // String equality here is by value, so assigning an equal string does not call
                // OnPropertyChanged.
                if (_format == value) return;
                _format = value;
                OnPropertyChanged();
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title == value) return;
                _title = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Getter only: the title style object is fixed for the life of the axis and is changed
        /// through its own members.
        /// </summary>
        public ChartStyle TitleStyle
        {
            get { return _titleStyle; }
        }

        public TickMark MajorTickMarks
        {
            get { return _majorTickMarks; }
            set
            {
                if (_majorTickMarks == value) return;
                _majorTickMarks = value;
                OnPropertyChanged();
            }
        }

        public bool MajorGrid
        {
            get { return _majorGrid; }
            set
            {
                if (_majorGrid == value) return;
                _majorGrid = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Getter only, like Style, TitleStyle and MinorGridStyle. Each is persisted through its
        /// ShouldSerialize/Reset pair above.
        /// </summary>
        public ChartStyle MajorGridStyle
        {
            get { return _majorGridStyle; }
        }

        [DefaultValue(c_DefMajorUnit)]
        public double MajorUnit
        {
            get { return _majorUnit; }
            set
            {
                if (_majorUnit == value) return;
                _majorUnit = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefMinorTickMarks)]
        public TickMark MinorTickMarks
        {
            get { return _minorTickMarks; }
            set
            {
                if (_minorTickMarks == value) return;
                _minorTickMarks = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefMinorGrid)]
        public bool MinorGrid
        {
            get { return _minorGrid; }
            set
            {
                if (_minorGrid == value) return;
                _minorGrid = value;
                OnPropertyChanged();
            }
        }

        public ChartStyle MinorGridStyle
        {
            get { return _minorGridStyle; }
        }

        [DefaultValue(c_DefMinorUnit)]
        public double MinorUnit
        {
            get { return _minorUnit; }
            set
            {
                if (_minorUnit == value) return;
                _minorUnit = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefLogBase)]
        public double LogBase
        {
            get { return _logBase; }
            set
            {
                if (_logBase == value) return;
                _logBase = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Default is true for the base class. Derived classes may differ through GetDefAxisLine,
        /// which is why this property has no DefaultValue attribute.
        /// </summary>
        public bool AxisLine
        {
            get { return _axisLine; }
            set
            {
                if (_axisLine == value) return;
                _axisLine = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefLabelAlignment)]
        public AxisLabelAlignment LabelAlignment
        {
            get { return _labelAlignment; }
            set
            {
                if (_labelAlignment == value) return;
                _labelAlignment = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefMin)]
        public double Min
        {
            get { return _min; }
            set
            {
                if (_min == value) return;
                _min = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefMax)]
        public double Max
        {
            get { return _max; }
            set
            {
                if (_max == value) return;
                _max = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// General axis style. It is written under the name "Style" only when it reports a
        /// non-default state.
        /// </summary>
        public ChartStyle Style
        {
            get { return _style; }
        }

        [DefaultValue(c_DefOverlappingLabels)]
        public OverlappingLabels OverlappingLabels
        {
            get { return _overlappingLabels; }
            set
            {
                if (_overlappingLabels == value) return;
                _overlappingLabels = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// Maps each persisted name to a pair of delegates: the first writes the field of the given
        /// axis and the second reads it back. The strings below are the names stored in the
        /// serialized form.
        /// </summary>
        private class PropsTable : C1PropsTable<Axis>
        {
            // layout
            private const string c_Origin = "Origin";
            private const string c_Min = "Min";
            private const string c_Max = "Max";
            private const string c_MajorUnit = "MajorUnit";
            private const string c_MinorUnit = "MinorUnit";
            private const string c_LogBase = "LogBase";
            private const string c_LabelAngle = "LabelAngle";
            private const string c_Reversed = "Reversed";
            private const string c_AxisLine = "AxisLine";
            private const string c_Labels = "Labels";
            private const string c_MajorGrid = "MajorGrid";
            private const string c_MinorGrid = "MinorGrid";
            private const string c_Format = "Format";
            private const string c_Title = "Title";
            private const string c_LabelAlignment = "LabelAlignment";
            private const string c_MajorTickMarks = "MajorTickMarks";
            private const string c_MinorTickMarks = "MinorTickMarks";
            private const string c_Position = "Position";
            private const string c_OverlappingLabels = "OverlappingLabels";
            // embedded objects

            private const string c_Style = "Style";
            private const string c_MajorGridStyle = "MajorGridStyle";
            private const string c_MinorGridStyle = "MinorGridStyle";
            private const string c_TitleStyle = "TitleStyle";

            public PropsTable()
            {
                // Each double writer passes its field's constant default along with the value. The
                // reader assigns whatever double it gets directly, without range checks.
                RegisterProp(c_Origin,
                    delegate (C1WriterBase w, Axis o) { w.WriteDouble(c_Origin, o._origin, c_DefOrigin); },
                    delegate (C1ReaderBase r, Axis o) { o._origin = r.ReadDouble(); });

                RegisterProp(c_Min,
                    delegate (C1WriterBase w, Axis o) { w.WriteDouble(c_Min, o._min, c_DefMin); },
                    delegate (C1ReaderBase r, Axis o) { o._min = r.ReadDouble(); });

                RegisterProp(c_Max,
                    delegate (C1WriterBase w, Axis o) { w.WriteDouble(c_Max, o._max, c_DefMax); },
                    delegate (C1ReaderBase r, Axis o) { o._max = r.ReadDouble(); });

                RegisterProp(c_MajorUnit,
                    delegate (C1WriterBase w, Axis o) { w.WriteDouble(c_MajorUnit, o._majorUnit, c_DefMajorUnit); },
                    delegate (C1ReaderBase r, Axis o) { o._majorUnit = r.ReadDouble(); });

                RegisterProp(c_MinorUnit,
                    delegate (C1WriterBase w, Axis o) { w.WriteDouble(c_MinorUnit, o._minorUnit, c_DefMinorUnit); },
                    delegate (C1ReaderBase r, Axis o) { o._minorUnit = r.ReadDouble(); });

                RegisterProp(c_LogBase,
                    delegate (C1WriterBase w, Axis o) { w.WriteDouble(c_LogBase, o._logBase, c_DefLogBase); },
                    delegate (C1ReaderBase r, Axis o) { o._logBase = r.ReadDouble(); });

                RegisterProp(c_LabelAngle,
                    delegate (C1WriterBase w, Axis o) { w.WriteDouble(c_LabelAngle, o._labelAngle, c_DefLabelAngle); },
                    delegate (C1ReaderBase r, Axis o) { o._labelAngle = r.ReadDouble(); });

                RegisterProp(c_Reversed,
                    delegate (C1WriterBase w, Axis o) { w.WriteBool(c_Reversed, o._reversed, c_DefReversed); },
                    delegate (C1ReaderBase r, Axis o) { o._reversed = r.ReadBool(); });

                // The writer checks ShouldSerializeAxisLine itself and uses the overload without a
                // default. The default here is the axis's virtual value, not a constant, and the
                // MajorGrid, MajorTickMarks and Position entries do the same.
                RegisterProp(c_AxisLine,
                    // must write because different defaults for XAxis, YAxis
                    delegate (C1WriterBase w, Axis o) { if (o.ShouldSerializeAxisLine()) w.WriteBool(c_AxisLine, o._axisLine); },
                    delegate (C1ReaderBase r, Axis o) { o._axisLine = r.ReadBool(); });

                RegisterProp(c_Labels,
                    delegate (C1WriterBase w, Axis o) { w.WriteBool(c_Labels, o._labels, c_DefLabels); },
                    delegate (C1ReaderBase r, Axis o) { o._labels = r.ReadBool(); });

                RegisterProp(c_MajorGrid,
                    // must write because different defaults for XAxis, YAxis
                    delegate (C1WriterBase w, Axis o) { if (o.ShouldSerializeMajorGrid()) w.WriteBool(c_MajorGrid, o._majorGrid); },
                    delegate (C1ReaderBase r, Axis o) { o._majorGrid = r.ReadBool(); });

                RegisterProp(c_MinorGrid,
                    delegate (C1WriterBase w, Axis o) { w.WriteBool(c_MinorGrid, o._minorGrid, c_DefMinorGrid); },
                    delegate (C1ReaderBase r, Axis o) { o._minorGrid = r.ReadBool(); });

                // Null and empty are skipped on write. If no entry is read, the field keeps the
                // value it already holds.
                RegisterProp(c_Format,
                    delegate (C1WriterBase w, Axis o) { w.WriteIfNotNullOrEmpty(c_Format, o._format); },
                    delegate (C1ReaderBase r, Axis o) { o._format = r.ReadString(); });

                RegisterProp(c_Title,
                    delegate (C1WriterBase w, Axis o) { w.WriteIfNotNullOrEmpty(c_Title, o._title); },
                    delegate (C1ReaderBase r, Axis o) { o._title = r.ReadString(); });

                // Enum writers pass their constant default, and readers parse the value back as
                // that enum type.
                RegisterProp(c_LabelAlignment,
                    delegate (C1WriterBase w, Axis o) { w.WriteEnum(c_LabelAlignment, o._labelAlignment, c_DefLabelAlignment); },
                    delegate (C1ReaderBase r, Axis o) { o._labelAlignment = r.ReadEnum<AxisLabelAlignment>(); });

                RegisterProp(c_MajorTickMarks,
                    // must write because different defaults for XAxis, YAxis
                    delegate (C1WriterBase w, Axis o) { if (o.ShouldSerializeMajorTickMarks()) w.WriteEnum(c_MajorTickMarks, o._majorTickMarks); },
                    delegate (C1ReaderBase r, Axis o) { o._majorTickMarks = r.ReadEnum<TickMark>(); });

                RegisterProp(c_MinorTickMarks,
                    delegate (C1WriterBase w, Axis o) { w.WriteEnum(c_MinorTickMarks, o._minorTickMarks, c_DefMinorTickMarks); },
                    delegate (C1ReaderBase r, Axis o) { o._minorTickMarks = r.ReadEnum<TickMark>(); });

                RegisterProp(c_Position,
                    // must write because different defaults for XAxis, YAxis
                    delegate (C1WriterBase w, Axis o) { if (o.ShouldSerializePosition()) w.WriteEnum(c_Position, o._position); },
                    delegate (C1ReaderBase r, Axis o) { o._position = r.ReadEnum<Position>(); });

                RegisterProp(c_OverlappingLabels,
                    delegate (C1WriterBase w, Axis o) { w.WriteEnum(c_OverlappingLabels, o._overlappingLabels, c_DefOverlappingLabels); },
                    delegate (C1ReaderBase r, Axis o) { o._overlappingLabels = r.ReadEnum<OverlappingLabels>(); });

                // Written only when the style reports a non-default state. The reader fills the
                // existing style object, so o._style keeps the same reference, and the other three
                // style entries behave the same way.
                RegisterProp(c_Style,
                    delegate (C1WriterBase w, Axis o) { if (o._style.ShouldSerialize()) w.WriteObject(c_Style, o._style, false, false); },
                    delegate (C1ReaderBase r, Axis o) { r.ReadObject(o._style, null); });

                RegisterProp(c_MajorGridStyle,
                    delegate (C1WriterBase w, Axis o) { if (o._majorGridStyle.ShouldSerialize()) w.WriteObject(c_MajorGridStyle, o._majorGridStyle, false, false); },
                    delegate (C1ReaderBase r, Axis o) { r.ReadObject(o._majorGridStyle, null); });

                RegisterProp(c_MinorGridStyle,
                    delegate (C1WriterBase w, Axis o) { if (o._minorGridStyle.ShouldSerialize()) w.WriteObject(c_MinorGridStyle, o._minorGridStyle, false, false); },
                    delegate (C1ReaderBase r, Axis o) { r.ReadObject(o._minorGridStyle, null); });

                RegisterProp(c_TitleStyle,
                    delegate (C1WriterBase w, Axis o) { if (o._titleStyle.ShouldSerialize()) w.WriteObject(c_TitleStyle, o._titleStyle, false, false); },
                    delegate (C1ReaderBase r, Axis o) { r.ReadObject(o._titleStyle, null); });
            }
        }
    }
}

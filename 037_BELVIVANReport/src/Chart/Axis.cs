#if !EXCLUDE_FLEXCHART_EXT
using System;
using System.ComponentModel;
using BELVIVAN.Document;
using BELVIVAN.Document.FlexChart;
using BELVIVAN.Document.Serialization;
using ChartAxisLabelAlignment = C1.Chart.AxisLabelAlignment;
using ChartPosition = C1.Chart.Position;
using System.Reflection;
using System.Collections.Generic;
using TickMark = C1.Chart.TickMark;
using OverlappingLabels = C1.Chart.OverlappingLabels;

namespace BELVIVAN.Report.Chart
{
    /// <summary>
    /// Class that defines axis object. All properties inside this class and its related classes
    /// are serializable without loss of default value information.
    /// </summary>
    public class Axis : ChartObject, IStyleOwner
    {
        private const double c_DefOrigin = double.NaN;
        private const double c_DefMin = double.NaN;
        private const double c_DefMax = double.NaN;
        private const double c_DefMajorUnit = double.NaN;
        private const double c_DefMinorUnit = double.NaN;
        private const double c_DefLogBase = double.NaN;
        private const double c_DefLabelAngle = 0;
        private const bool c_DefReversed = false;
        private const bool c_DefLabels = true;
        private const bool c_DefMinorGrid = false;
        private const ChartAxisLabelAlignment c_DefLabelAlignment = ChartAxisLabelAlignment.Center;
        private const TickMark c_DefMinorTickMarks = TickMark.None;
        private const OverlappingLabels c_DefOverlappingLabels = OverlappingLabels.Auto;

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private double _origin = double.NaN;
        private double _min = double.NaN;
        private double _max = double.NaN;
        private double _majorUnit = double.NaN;
        private double _minorUnit = double.NaN;
        private double _logBase = double.NaN;
        private double _labelAngle;
        private bool _reversed;
        private bool _axisLine;
        private bool _labels = true;
        private bool _majorGrid;
        private bool _minorGrid;
        private string _format;
        private string _title;
        private ChartAxisLabelAlignment _labelAlignment;
        private ChartStyle _style;
        private TickMark _majorTickMarks;
        private ChartStyle _majorGridStyle;
        private TickMark _minorTickMarks;
        private ChartStyle _minorGridStyle;
        private ChartPosition _position;
        private OverlappingLabels _overlappingLabels;
        private ChartStyle _titleStyle;

        // Constructor
        internal Axis(FlexChartField owner)
        {
            this.Owner = owner;

            _axisLine = GetDefAxisLine();
            _majorTickMarks = GetDefMajorTickMarks();
            _position = GetDefPosition();
            _majorGrid = GetDefMajorGrid();

            _style = new ChartStyle(this, owner.Font);
            _majorGridStyle = new ChartStyle(this, owner.Font);
            _minorGridStyle = new ChartStyle(this, owner.Font);
            _titleStyle = new ChartStyle(this, owner.Font);
        }

        #region For code-serialization
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal bool ShouldSerializeFormat()
        {
            return !string.IsNullOrEmpty(_format);
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal void ResetFormat()
        {
            _format = null;
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal bool ShouldSerializeTitle()
        {
            return !string.IsNullOrEmpty(_title);
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal void ResetTitle()
        {
            _title = null;
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal void ResetStyle()
        {
            _style.Reset();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal bool ShouldSerializeTitleStyle()
        {
            return _titleStyle.ShouldSerialize();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal void ResetTitleStyle()
        {
            _titleStyle.Reset();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal bool ShouldSerializeMajorGridStyle()
        {
            return _majorGridStyle.ShouldSerialize();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal void ResetMajorGridStyle()
        {
            _majorGridStyle.Reset();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal bool ShouldSerializeMinorGridStyle()
        {
            return _minorGridStyle.ShouldSerialize();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal void ResetMinorGridStyle()
        {
            _minorGridStyle.Reset();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal bool ShouldSerializePosition()
        {
            return _position != GetDefPosition();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal void ResetPosition()
        {
            _position = GetDefPosition();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal bool ShouldSerializeMajorGrid()
        {
            return _majorGrid != GetDefMajorGrid();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal void ResetMajorGrid()
        {
            _majorGrid = GetDefMajorGrid();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal bool ShouldSerializeMajorTickMarks()
        {
            return _majorTickMarks != GetDefMajorTickMarks();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal void ResetMajorTickMarks()
        {
            _majorTickMarks = GetDefMajorTickMarks();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal bool ShouldSerializeAxisLine()
        {
            return _axisLine != GetDefAxisLine();
        }
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscateAttribute]
        internal void ResetAxisLine()
        {
            _axisLine = GetDefAxisLine();
        }

        internal bool ShouldSerialize()
        {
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
            _style.Reset();
            _majorGridStyle.Reset();
            _minorGridStyle.Reset();
            _titleStyle.Reset();
        }
        #endregion

        #region Serialization

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal virtual bool GetDefAxisLine()
        {
            return true;
        }
        internal virtual TickMark GetDefMajorTickMarks()
        {
            return TickMark.None;
        }
        internal virtual ChartPosition GetDefPosition()
        {
            return ChartPosition.Auto;
        }
        internal virtual bool GetDefMajorGrid()
        {
            return false;
        }

        private class PropsTable : C1PropsTable<Axis>
        {
            #region strings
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
            private const string c_Style = "Style";
            private const string c_MajorGridStyle = "MajorGridStyle";
            private const string c_MinorGridStyle = "MinorGridStyle";
            private const string c_TitleStyle = "TitleStyle";
            #endregion strings

            public PropsTable()
            {
                RegisterProp(c_Origin, (w, o) => w.WriteDouble(c_Origin, o._origin, c_DefOrigin), (r, o) => o._origin = r.ReadDouble());
                RegisterProp(c_Min, (w, o) => w.WriteDouble(c_Min, o._min, c_DefMin), (r, o) => o._min = r.ReadDouble());
                RegisterProp(c_Max, (w, o) => w.WriteDouble(c_Max, o._max, c_DefMax), (r, o) => o._max = r.ReadDouble());
                RegisterProp(c_MajorUnit, (w, o) => w.WriteDouble(c_MajorUnit, o._majorUnit, c_DefMajorUnit), (r, o) => o._majorUnit = r.ReadDouble());
                RegisterProp(c_MinorUnit, (w, o) => w.WriteDouble(c_MinorUnit, o._minorUnit, c_DefMinorUnit), (r, o) => o._minorUnit = r.ReadDouble());
                RegisterProp(c_LogBase, (w, o) => w.WriteDouble(c_LogBase, o._logBase, c_DefLogBase), (r, o) => o._logBase = r.ReadDouble());
                RegisterProp(c_LabelAngle, (w, o) => w.WriteDouble(c_LabelAngle, o._labelAngle, c_DefLabelAngle), (r, o) => o._labelAngle = r.ReadDouble());
                RegisterProp(c_Reversed, (w, o) => w.WriteBool(c_Reversed, o._reversed, c_DefReversed), (r, o) => o._reversed = r.ReadBool());

                RegisterProp(c_AxisLine, 
                    (w, o) => { if (o.ShouldSerializeAxisLine()) w.WriteBool(c_AxisLine, o._axisLine); },
                    (r, o) => o._axisLine = r.ReadBool());
                RegisterProp(c_Labels, (w, o) => w.WriteBool(c_Labels, o._labels, c_DefLabels), (r, o) => o._labels = r.ReadBool());
                RegisterProp(c_MajorGrid,
                    (w, o) => { if (o.ShouldSerializeMajorGrid()) w.WriteBool(c_MajorGrid, o._majorGrid); },
                    (r, o) => o._majorGrid = r.ReadBool());
                RegisterProp(c_MinorGrid, (w, o) => w.WriteBool(c_MinorGrid, o._minorGrid, c_DefMinorGrid), (r, o) => o._minorGrid = r.ReadBool());
                RegisterProp(c_Format, (w, o) => w.WriteIfNotNullOrEmpty(c_Format, o._format), (r, o) => o._format = r.ReadString());
                RegisterProp(c_Title, (w, o) => w.WriteIfNotNullOrEmpty(c_Title, o._title), (r, o) => o._title = r.ReadString());
                RegisterProp(c_LabelAlignment, (w, o) => w.WriteEnum(c_LabelAlignment, o._labelAlignment, c_DefLabelAlignment), (r, o) => o._labelAlignment = r.ReadEnum<ChartAxisLabelAlignment>());
                RegisterProp(c_MajorTickMarks, 
                    (w, o) => { if (o.ShouldSerializeMajorTickMarks()) w.WriteEnum(c_MajorTickMarks, o._majorTickMarks); },
                    (r, o) => o._majorTickMarks = r.ReadEnum<TickMark>());
                RegisterProp(c_MinorTickMarks, (w, o) => w.WriteEnum(c_MinorTickMarks, o._minorTickMarks, c_DefMinorTickMarks), (r, o) => o._minorTickMarks = r.ReadEnum<TickMark>());
                RegisterProp(c_Position,
                    (w, o) => { if (o.ShouldSerializePosition()) w.WriteEnum(c_Position, o._position); },
                    (r, o) => o._position = r.ReadEnum<ChartPosition>());
                RegisterProp(c_OverlappingLabels, (w, o) => w.WriteEnum(c_OverlappingLabels, o._overlappingLabels, c_DefOverlappingLabels), (r, o) => o._overlappingLabels = r.ReadEnum<OverlappingLabels>());
                RegisterProp(c_Style,
                    (w, o) => { if (o._style.ShouldSerialize()) w.WriteObject(c_Style, o._style); },
                    (r, o) => r.ReadObject(o._style));
                RegisterProp(c_MajorGridStyle,
                    (w, o) => { if (o._majorGridStyle.ShouldSerialize()) w.WriteObject(c_MajorGridStyle, o._majorGridStyle); },
                    (r, o) => r.ReadObject(o._majorGridStyle));
                RegisterProp(c_MinorGridStyle,
                    (w, o) => { if (o._minorGridStyle.ShouldSerialize()) w.WriteObject(c_MinorGridStyle, o._minorGridStyle); },
                    (r, o) => r.ReadObject(o._minorGridStyle));
                RegisterProp(c_TitleStyle,
                    (w, o) => { if (o._titleStyle.ShouldSerialize()) w.WriteObject(c_TitleStyle, o._titleStyle); },
                    (r, o) => r.ReadObject(o._titleStyle));
            }
        }

        #endregion Serialization

        #region Public methods

        /// <summary>
        /// Copy the properties from this <see cref="Axis"/> instance to another instance of type <see cref="BELVIVAN.Document.FlexChart.Axis"/>.
        /// </summary>
        /// <param name="dst">The destination axis instance.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyTo(BELVIVAN.Document.FlexChart.Axis dst)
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
            _style.CopyTo(dst.Style);
            _majorGridStyle.CopyTo(dst.MajorGridStyle);
            _minorGridStyle.CopyTo(dst.MinorGridStyle);
            _titleStyle.CopyTo(dst.TitleStyle);
        }

        #endregion Public methods

        #region C1DocumentObject override

        public override object CreateSame()
        {
            return new Axis((FlexChartField)Owner);
        }

        public override void AssignFrom(object source)
        {
            var crSrc = source as Axis;
            if (crSrc == null)
                return;
            _origin = crSrc._origin;
            _min = crSrc._min;
            _max = crSrc._max;
            _majorUnit = crSrc._majorUnit;
            _minorUnit = crSrc._minorUnit;
            _logBase = crSrc._logBase;
            _labelAngle = crSrc._labelAngle;
            _reversed = crSrc._reversed;
            _axisLine = crSrc._axisLine;
            _labels = crSrc._labels;
            _majorGrid = crSrc._majorGrid;
            _minorGrid = crSrc._minorGrid;
            _format = crSrc._format;
            _title = crSrc._title;
            _labelAlignment = crSrc._labelAlignment;
            _majorTickMarks = crSrc._majorTickMarks;
            _minorTickMarks = crSrc._minorTickMarks;
            _position = crSrc._position;
            _overlappingLabels = crSrc._overlappingLabels;
            _style.AssignFrom(crSrc._style);
            _majorGridStyle.AssignFrom(crSrc._majorGridStyle);
            _minorGridStyle.AssignFrom(crSrc._minorGridStyle);
            _titleStyle.AssignFrom(crSrc._titleStyle);
        }

        #endregion C1DocumentObject override

        #region Public properties

        // Field property Override
        public override FlexChartFieldBase Field
        {
            get { return (FlexChartFieldBase)Owner; }
        }

        //
        // Summary:
        //     Gets or sets the position of the axis in the chart.
        //
        // Remarks:
        //     Typically, the X-axis is horizontal with a default position of Position.Bottom,
        //     while the Y-axis is vertical and is placed to the Position.Left. On category
        //     axes, you may also specify Position.None, which causes the axis labels to not
        //     be shown. On value axes, you may also specify Position.None, which will display
        //     the axis with only its line and tick marks, but no labels.
        public ChartPosition Position
        {
            get { return _position; }
            set
            {
                if (_position == value)
                {
                    return;
                }
                _position = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets the value of the axis, where it crosses the perpendicular axis.
        //
        // Remarks:
        //     For example, it would be 32.0F if the X Axis crosses Y Axis at 32.0F value.
        //       The value defaults to Nan, which means that the axis crosses at either the
        //     minimum or the maximum value, depending on the Reversed property.
        [DefaultValue(c_DefOrigin)]
        public double Origin
        {
            get { return _origin; }
            set
            {
                if (_origin == value)
                {
                    return;
                }
                _origin = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets a value indicating whether the axis is reversed.
        //
        // Remarks:
        //     If this value is true, the X-Axis points to the left and the Y-Axis to the bottom.
        [DefaultValue(c_DefReversed)]
        public bool Reversed
        {
            get { return _reversed; }
            set
            {
                if (_reversed == value)
                {
                    return;
                }
                _reversed = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets a value indicating whether the axis labels are visible.
        //
        // Remarks:
        //     Default value is true, which causes the axis labels to be displayed next to the
        //     axis. If the value is set to false, then the labels will not be shown at all
        //     and will occupy no plot area space.
        [DefaultValue(c_DefLabels)]
        public bool Labels
        {
            get { return _labels; }
            set
            {
                if (_labels == value)
                {
                    return;
                }
                _labels = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets the rotation angle of the axis labels. Degrees are specified in
        //     positive values clockwise and negative values counter-clockwise. Maximum degrees
        //     value is 90 and the minimum degrees value is -90.
        [DefaultValue(c_DefLabelAngle)]
        public double LabelAngle
        {
            get { return _labelAngle; }
            set
            {
                if (_labelAngle == value)
                {
                    return;
                }
                _labelAngle = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets the string used to format the axis labels.
        //
        // Remarks:
        //     This string must contain the {0} format placeholder, and may contain other characters
        //     that are to be displayed as part of the label. You can also use an alternative
        //     syntax that specifies a format string explicitly using {0:X} format placeholders.
        //     Formatting strings may refer to all numeric formats supported by Number.ToString,
        //     and (for time-based axes) to all formats supported by DateTime.ToString (but
        //     you cannot use both {0:X} forms and {0} forms in the same axis). Formatting strings
        //     may also contain other characters, including '\n' (new line), '\t' (tab), '\\'
        //     (backslash), '\'' (single quote), '\"' (double quote), and '{{' or '}}' to represent
        //     a single brace character in the output.
        public string Format
        {
            get { return _format; }
            set
            {
                if (_format == value)
                {
                    return;
                }
                _format = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets the title of the axis.
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title == value)
                {
                    return;
                }
                _title = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets the style associated with the axis title.
        public ChartStyle TitleStyle
        {
            get { return _titleStyle; }
        }

        //
        // Summary:
        //     Gets or sets a value indicating whether to show tick marks next to axis labels.
        public TickMark MajorTickMarks
        {
            get { return _majorTickMarks; }
            set
            {
                if (_majorTickMarks == value)
                {
                    return;
                }
                _majorTickMarks = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets a value indicating whether to show gridlines associated with the
        //     major axis unit. If the value is false, the axis will not show gridlines at all.
        //     By default, only the X-axis has gridlines. If you set this value to true on
        //     the value axis, the value axis will also display gridlines, as depicted in the
        //     following figure.
        //
        // Remarks:
        //     If you set this value to true on the value axis, the value axis will also display
        //     gridlines.
        public bool MajorGrid
        {
            get { return _majorGrid; }
            set
            {
                if (_majorGrid == value)
                {
                    return;
                }
                _majorGrid = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets the style that is associated with axis gridlines.
        public ChartStyle MajorGridStyle
        {
            get { return _majorGridStyle; }
        }

        //
        // Summary:
        //     Gets or sets the gap between major units along the axis line. By default, the
        //     value is Nan. And, the Nan value disables the property is not set, and so the
        //     value of MajorUnit is determined automatically.
        //
        // Remarks:
        //     If the axis has a LogBase, then the property specifies the multiple of LogBase
        //     to use for Major Grid lines.For example, suppose an axis has LogBase set to
        //     10 and MajorUnit set to 2. On a linear axis with Min = 0 and Max = 100, there
        //     would be Major Grid lines at intervals of 2, i.e. 0, 2, 4, 6, ..., 98, 100.
        //      On a logarithmic axis with LogBase = 10, Min = 10 and Max = 10000 (4 decades),
        //     there would be 4 * 2 = 8 Major Grid lines shown at 10, 100, 1000, 10000 and
        //     15, 150, 1500.
        [DefaultValue(c_DefMajorUnit)]
        public double MajorUnit
        {
            get { return _majorUnit; }
            set
            {
                if (_majorUnit == value)
                {
                    return;
                }
                _majorUnit = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets a value indicating whether to show tick marks next to axis minor
        //     units (that is, next to minor gridlines).
        //
        // Remarks:
        //     Value determines whether to show tick marks next to axis minor units (that is,
        //     next to minor gridlines).For the current version, it is applied to a continuous
        //     X-axis only.
        [DefaultValue(c_DefMinorTickMarks)]
        public TickMark MinorTickMarks
        {
            get { return _minorTickMarks; }
            set
            {
                if (_minorTickMarks == value)
                {
                    return;
                }
                _minorTickMarks = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets a value indicating whether the chart should display gridlines associated
        //     with the minor Axis.Unit values. If the value is false, the axis will not show
        //     gridlines at all. By default, only the X-axis has gridlines. If you set this
        //     value to true on the value axis, the value axis will also display gridlines,
        //     as depicted in the following figure.
        [DefaultValue(c_DefMinorGrid)]
        public bool MinorGrid
        {
            get { return _minorGrid; }
            set
            {
                if (_minorGrid == value)
                {
                    return;
                }
                _minorGrid = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets the style associated with axis gridlines associated with the minor Axis.Unit
        //     values. This style is used for rendering the plot items.
        public ChartStyle MinorGridStyle
        {
            get { return _minorGridStyle; }
        }

        //
        // Summary:
        //     Gets or sets the gap between minor units along the axis line.
        //
        // Remarks:
        //     If the axis has a LogBase, then the property specifies the multiple of LogBase
        //     to use for Minor Grid lines.For example, suppose an axis has LogBase set to
        //     10 and MinorUnit set to 2.  On a linear axis with Min = 0 and Max = 100, there
        //     would be Minor Grid lines at intervals of 2, i.e. 0, 2, 4, 6, ..., 98, 100.
        //     On a logarithmic axis with LogBase = 10 , Min = 10 and Max = 10000 (4 decades),
        //     there would be 4 * 2 = 8 Minor Grid lines shown at 10, 100, 1000, 10000 and
        //     15, 150 , 1500.
        [DefaultValue(c_DefMinorUnit)]
        public double MinorUnit
        {
            get { return _minorUnit; }
            set
            {
                if (_minorUnit == value)
                {
                    return;
                }
                _minorUnit = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets the base for a logarithmic axis.
        //
        // Remarks:
        //     If the value is NaN, then the axis is linear. If the value is any other value,
        //     then the axis is logarithmic. Typically, the base is set to 10 or e.
        [DefaultValue(c_DefLogBase)]
        public double LogBase
        {
            get { return _logBase; }
            set
            {
                if (_logBase == value)
                {
                    return;
                }
                _logBase = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets a value indicating whether the chart should display the Axis line.
        public bool AxisLine
        {
            get { return _axisLine; }
            set
            {
                if (_axisLine == value)
                {
                    return;
                }
                _axisLine = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets the alignment of the axis labels.
        //
        // Remarks:
        //     Value determines the alignment of the axis labels.For the current version, it is applied to a continuous
        //     Y-axis only.
        [DefaultValue(c_DefLabelAlignment)]
        public ChartAxisLabelAlignment LabelAlignment
        {
            get { return _labelAlignment; }
            set
            {
                if (_labelAlignment == value)
                {
                    return;
                }
                _labelAlignment = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets the minimum axis value. It will tell the Flexchart to pick architecture
        //     to get best value, and it can also set a NaN value.
        //
        // Remarks:
        //     The values which are displayed currently found between Min and Max, and its
        //     returned value when the axis constructs the Flexchart automatically.
        [DefaultValue(c_DefMin)]
        public double Min
        {
            get { return _min; }
            set
            {
                if (_min == value)
                {
                    return;
                }
                _min = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets or sets the maximum axis value, none if Flexchart pick architecture.
        //
        // Remarks:
        //     The values which are displayed currently found between Min and Max, and its
        //     returned value when the axis constructs the Flexchart automatically.
        [DefaultValue(c_DefMax)]
        public double Max
        {
            get { return _max; }
            set
            {
                if (_max == value)
                {
                    return;
                }
                _max = value;
                this.OnPropertyChanged();
            }
        }

        //
        // Summary:
        //     Gets the style that is associated with axis labels, ticks, and lines.
        public ChartStyle Style
        {
            get { return _style; }
        }

        //
        // Summary:
        //     Gets or sets how overlapping axis labels are handled.
        [DefaultValue(c_DefOverlappingLabels)]
        public OverlappingLabels OverlappingLabels
        {
            get { return _overlappingLabels; }
            set
            {
                if (_overlappingLabels == value)
                {
                    return;
                }
                _overlappingLabels = value;
                this.OnPropertyChanged();
            }
        }

        #endregion Public properties
    }
}
#endif

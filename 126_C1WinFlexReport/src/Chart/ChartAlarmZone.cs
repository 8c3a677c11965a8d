using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Design.Chart;
using C1.Win.Chart3D;
using C1.Win.C1Document.Serialization;
using C1.Win.Interop;
#if FLEXREPORT_REPORTCHART
using C1.Win.C1Chart;
#else
using System.Drawing.Drawing2D;
#endif

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents an alarm zone in the plot area of a chart.
    /// </summary>
    public class ChartAlarmZone : ChartObject
    {
#region Serialization PropTable

        private const string c_BackColor = "BackColor";
        private const string c_ForeColor = "ForeColor";
        private const string c_FarExtent = "FarExtent";
        private const string c_NearExtent = "NearExtent";
        private const string c_UpperExtent = "UpperExtent";
        private const string c_LowerExtent = "LowerExtent";
        private const string c_GroupIndex = "GroupIndex";
        private const string c_MinHeight = "MinHeight";
        private const string c_MinWidth = "MinWidth";
        private const string c_Name = "Name";
        private const string c_PatternStyle = "PatternStyle";
        private const string c_PatternVisible = "PatternVisible";
        private const string c_Shape = "Shape";
        private const string c_Visible = "Visible";

        private const double c_DefFarExtent = 0;
        private const double c_DefNearExtent = 0;
        private const double c_DefUpperExtent = 0;
        private const double c_DefLowerExtent = 0f;
        private const int c_DefGroupIndex = 0;
        private const double c_DefMinHeight = 0f;
        private const double c_DefMinWidth = 0f;
        private const string c_DefName = "";
        private const ChartHatchStyle c_DefPatternStyle = ChartHatchStyle.BackwardDiagonal;
        private const bool c_DefPatternVisible = false;
        private const ChartAlarmZoneShape c_DefShape = ChartAlarmZoneShape.Rectangle;
        private const bool c_DefVisible = false;
        // ReSharper disable once MemberHidesStaticFromOuterClass
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal class PropsTable : C1PropsTable<ChartAlarmZone>
        {
            public PropsTable()
            {
                RegisterProp(c_BackColor,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeBackColor())
                            w.WriteColor(c_BackColor, o.BackColor);
                    },
                    (r, o) => o._style.BackColor = r.ReadColor());
                RegisterProp(c_ForeColor,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeForeColor())
                            w.WriteColor(c_ForeColor, o.ForeColor);
                    },
                    (r, o) => o._style.ForeColor = r.ReadColor());
                RegisterProp(c_FarExtent,
                    (w, o) => w.WriteDouble(c_FarExtent, o._farExtent, c_DefFarExtent),
                    (r, o) => o._farExtent = r.ReadDouble());
                RegisterProp(c_NearExtent,
                    (w, o) => w.WriteDouble(c_NearExtent, o._nearExtent, c_DefNearExtent),
                    (r, o) => o._nearExtent = r.ReadDouble());
                RegisterProp(c_UpperExtent,
                    (w, o) => w.WriteDouble(c_UpperExtent, o._upperExtent, c_DefUpperExtent),
                    (r, o) => o._upperExtent = r.ReadDouble());
                RegisterProp(c_LowerExtent,
                    (w, o) => w.WriteDouble(c_LowerExtent, o._lowerExtent, c_DefLowerExtent),
                    (r, o) => o._lowerExtent = r.ReadDouble());
                RegisterProp(c_MinHeight,
                    (w, o) => w.WriteDouble(c_MinHeight, o._minHeight, c_DefLowerExtent),
                    (r, o) => o._minHeight = r.ReadDouble()); 
                RegisterProp(c_MinWidth,
                    (w, o) => w.WriteDouble(c_MinWidth, o._minWidth, c_DefLowerExtent),
                    (r, o) => o._minWidth = r.ReadDouble());
                RegisterProp(c_GroupIndex,
                    (w, o) => w.WriteInt(c_GroupIndex, o._groupIndex, c_DefGroupIndex),
                    (r, o) => o._groupIndex = r.ReadInt());
                RegisterProp(c_Name,
                    (w, o) => w.WriteString(c_Name, o._name, c_DefName),
                    (r, o) => o._name = r.ReadString());
                RegisterProp(c_Visible,
                    (w, o) => w.WriteBool(c_Visible, o._visible, false),
                    (r, o) => o._visible = r.ReadBool());
                RegisterProp(c_PatternVisible,
                    (w, o) => w.WriteBool(c_PatternVisible, o._patternVisible, c_DefPatternVisible),
                    (r, o) => o._patternVisible = r.ReadBool());
                RegisterProp(c_PatternStyle,
                    (w, o) => w.WriteEnum(c_PatternStyle, o._patternStyle, c_DefPatternStyle),
                    (r, o) => o._patternStyle = r.ReadEnum<ChartHatchStyle>());
                RegisterProp(c_Shape,
                    (w, o) => w.WriteEnum(c_Shape, o._shape, c_DefShape),
                    (r, o) => o._shape = r.ReadEnum<ChartAlarmZoneShape>());
            }
        }
#endregion

        internal ChartAlarmZonesCollection Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                _style.SetBaseStyle(_parent == null ? null : _parent.PlotArea.InternalStyle);
            }
        }

        [C1Description("ChartAlarmZone.BackColor", "The background color of the ChartAlarmZone.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color BackColor
        {
            get { return _style.BackColor; }
            set
            {
                if (_style.ShouldSerializeBackColor() && value.AreColorsEqual(_style.BackColor))
                    return;
                _style.BackColor = value;
                OnPropertyChanged(c_BackColor);
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="BackColor"/> property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted, False if it should not.</returns>
        public bool ShouldSerializeBackColor()
        {
            return _style.ShouldSerializeBackColor();
        }

        /// <summary>
        /// Resets the <see cref="BackColor"/> property to its default value.
        /// </summary>
        public void ResetBackColor()
        {
            _style.ResetBackColor();
            OnPropertyChanged(c_BackColor);
        }

        [C1Description("ChartAlarmZone.ForeColor", "The foreground color of the Chart2DAlarmZone.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color ForeColor
        {
            get { return _style.ForeColor; }
            set
            {
                if (_style.ShouldSerializeForeColor() && value.AreColorsEqual(_style.ForeColor))
                    return;
                _style.ForeColor = value;
                OnPropertyChanged(c_ForeColor);
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="ForeColor"/> property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted, False if it should not.</returns>
        public bool ShouldSerializeForeColor()
        {
            return _style.ShouldSerializeForeColor();
        }

        /// <summary>
        /// Resets the <see cref="ForeColor"/> property to its default value.
        /// </summary>
        public void ResetForeColor()
        {
            _style.ResetForeColor();
            OnPropertyChanged(c_ForeColor);
        }

        [C1Description("ChartAlarmZone.FarExtent", "The far extent of the ChartAlarmZone in X-axis data coordinates.")]
        [DefaultValue(c_DefFarExtent)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double FarExtent
        {
            get { return _farExtent; }
            set
            {
                if (_farExtent == value)
                    return;
                _farExtent = value;
                OnPropertyChanged(c_FarExtent);
            }
        }

        [C1Description("ChartAlarmZone.NearExtent", "The near extent of the ChartAlarmZone in X-axis data coordinates.")]
        [DefaultValue(c_DefNearExtent)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double NearExtent
        {
            get { return _nearExtent; }
            set
            {
                if (_nearExtent == value)
                    return;
                _nearExtent = value;
                OnPropertyChanged(c_NearExtent);
            }
        }

        [C1Description("ChartAlarmZone.UpperExtent", "The upper extent of the ChartAlarmZone in Y-axis data coordinates.")]
        [DefaultValue(c_DefUpperExtent)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double UpperExtent
        {
            get { return _upperExtent; }
            set
            {
                if (_upperExtent == value)
                    return;
                _upperExtent = value;
                OnPropertyChanged(c_UpperExtent);
            }
        }

        [C1Description("ChartAlarmZone.LowerExtent", "The lower extent of the ChartAlarmZone in Y-axis data coordinates.")]
        [DefaultValue(c_DefLowerExtent)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double LowerExtent
        {
            get { return _lowerExtent; }
            set
            {
                if (_lowerExtent == value)
                    return;
                _lowerExtent = value;
                OnPropertyChanged(c_LowerExtent);
            }
        }

        [C1Description("ChartAlarmZone.GroupIndex", "The index of the data group of the ChartAlarmZone.")]
        [DefaultValue(c_DefGroupIndex)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int GroupIndex
        {
            get { return _groupIndex; }
            set
            {
                if (_groupIndex == value)
                    return;
                _groupIndex = value;
                OnPropertyChanged(c_GroupIndex);
            }
        }

        [C1Description("ChartAlarmZone.MinHeight", "The ChartAlarmZone minimum height, in twips.")]
        [DefaultValue(c_DefMinHeight)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(Design.PageUnitConverter))]
        public double MinHeight
        {
            get { return _minHeight; }
            set
            {
                if (_minHeight == value)
                    return;
                _minHeight = value;
                OnPropertyChanged(c_MinHeight);
            }
        }

        [C1Description("ChartAlarmZone.MinWidth", "Gets or sets the ChartAlarmZone minimum width, in twips.")]
        [DefaultValue(c_DefMinWidth)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(Design.PageUnitConverter))]        
        public double MinWidth
        {
            get { return _minWidth; }
            set
            {
                if (_minWidth == value)
                    return;
                _minWidth = value;
                OnPropertyChanged(c_MinWidth);
            }
        }

        private string _name = c_DefName;

        [C1Description("ChartAlarmZone.Name", "The name of the ChartAlarmZone.")]
        [DefaultValue(c_DefName)]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                if (!IsValidName(value))
                    throw new ArgumentException(Strings.ChartFieldExceptionAlarmZonesUniqueName);
                _name = value;
            }            
        }


        private bool IsValidName(string name)
        {
            if(_parent != null)
            {
                foreach (ChartAlarmZone azo in _parent)
                    if (String.Equals(azo.Name, name))
                        return false;
            }
            return true;
        }

        private ChartHatchStyle _patternStyle = c_DefPatternStyle;

        [C1Description("ChartAlarmZone.PatternStyle", "The pattern style to be used if PatternVisible is true.")]
        [DefaultValue(c_DefPatternStyle)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartHatchStyle PatternStyle
        {
            get { return _patternStyle; }
            set
            {
                if (_patternStyle == value)
                    return;
                _patternStyle = value;
                OnPropertyChanged(c_PatternStyle);
            }
        }

        [C1Description("ChartAlarmZone.PatternVisible", "Indicates whether the specified PatternStyle should be used to brush the background of the ChartAlarmZone.")]
        [DefaultValue(c_DefPatternVisible)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool PatternVisible
        {
            get { return _patternVisible; }
            set
            {
                if (_patternVisible == value)
                    return;
                _patternVisible = value;
                OnPropertyChanged(c_PatternVisible);
            }
        }

        [C1Description("ChartAlarmZone.Shape", "The shape of the ChartAlarmZone.")]
        [DefaultValue(c_DefShape)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartAlarmZoneShape Shape
        {
            get { return _shape; }
            set
            {
                if (_shape == value)
                    return;
                _shape = value;
                OnPropertyChanged(c_Shape);
            }
        }

        [C1Description("ChartAlarmZone.Visible", "The visibility of the ChartAlarmZone.")]
        [DefaultValue(c_DefVisible)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value)
                    return;
                _visible = value;
                OnPropertyChanged(c_Visible);
            }
        }

        internal override bool IsDefault
        {
            get {   return base.IsDefault 
                        && _style.IsDefault
                        && _farExtent == c_DefFarExtent 
                        && _nearExtent == c_DefNearExtent
                        && _upperExtent == c_DefUpperExtent 
                        && _lowerExtent == c_DefLowerExtent
                        && _groupIndex == c_DefGroupIndex 
                        && _minHeight == c_DefMinHeight
                        && _minWidth == c_DefMinWidth 
                        && _name == c_DefName 
                        && _patternStyle == c_DefPatternStyle
                        && _patternVisible == c_DefPatternVisible 
                        && _shape == c_DefShape 
                        && _visible == c_DefVisible;
            }
        }

        private double _farExtent;
        private double _nearExtent;
        private double _upperExtent;
        private double _lowerExtent;
        private int _groupIndex;
        private double _minHeight;
        private double _minWidth;
        private bool _patternVisible;
        readonly ChartStyle _style = new ChartStyle();
        private ChartAlarmZoneShape _shape;
        private bool _visible;
        private ChartAlarmZonesCollection _parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAlarmZone">ChartAlarmZone</see> class.
        /// </summary>
        public ChartAlarmZone()
        {
        }

        /// <summary>
        /// Assigns the properties from the source ChartAlarmZone object.
        /// </summary>
        /// <param name="source">The source to copy the properties from.</param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            ChartAlarmZone chartAlarmZone = source as ChartAlarmZone;
            if (chartAlarmZone == null)
                return;
            _style.AssignFrom(chartAlarmZone._style);
            _farExtent = chartAlarmZone._farExtent;
            _nearExtent = chartAlarmZone._nearExtent;
            _upperExtent = chartAlarmZone._upperExtent;
            _lowerExtent = chartAlarmZone._lowerExtent;
            _groupIndex = chartAlarmZone._groupIndex;
            _minHeight = chartAlarmZone._minHeight;
            _minWidth = chartAlarmZone._minWidth;
            _name = chartAlarmZone._name;
            _patternStyle = chartAlarmZone._patternStyle;
            _patternVisible = chartAlarmZone._patternVisible;
            _shape = chartAlarmZone._shape;
            _visible = chartAlarmZone._visible;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
    }
}

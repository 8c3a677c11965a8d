/*
 * Models one alarm zone of a chart: a region bounded in X and Y data coordinates, with colors, an
 * optional hatch pattern, a shape and minimum sizes. Each public setter compares against the
 * stored field, writes it and raises a change notification keyed by a string constant. Colors live
 * in a private ChartStyle whose base style is the owning collection's plot-area style, so unset
 * colors come from there. A shared static property table maps the same string constants to writer
 * and reader callbacks for serialization. AssignFrom and IsDefault cover the same set of fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
    public class ChartAlarmZone : ChartObject
    {
        /// <summary>
        /// Setting the parent also re-chains the private style's base style. Assigning null
        /// detaches the style, so colors no longer fall back to the plot area. The Name uniqueness
        /// check also reads this collection.
        /// </summary>
        internal ChartAlarmZonesCollection Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                _style.SetBaseStyle(_parent == null ? null : _parent.PlotArea.InternalStyle);
            }
        }

        #region Object Model

        [C1Description("ChartAlarmZone.BackColor", "The background color of the ChartAlarmZone.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color BackColor
        {
            get { return _style.BackColor; }
            set
            {
                // The early return needs both conditions: the style must report the color as
                // serializable and the colors must compare equal. If the style does not report it
                // as serializable, assigning a matching color still stores it and raises the
                // notification.
                if (_style.ShouldSerializeBackColor() && Interop.C1Colors.AreColorsEqual(_style.BackColor, value))
                    return;

                _style.BackColor = value;
                OnPropertyChanged(c_BackColor);
            }
        }
        /// <summary>
        /// Forwards to the style, so whether BackColor is persisted depends on the style's own
        /// state and not on a field here.
        /// </summary>
        public bool ShouldSerializeBackColor() { return _style.ShouldSerializeBackColor(); }
        /// <summary>
        /// Raises the notification after the reset so listeners see the color the style reports
        /// after it is reset.
        /// </summary>
        public void ResetBackColor() { _style.ResetBackColor(); OnPropertyChanged(c_BackColor); }

        [C1Description("ChartAlarmZone.ForeColor", "The foreground color of the Chart2DAlarmZone.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color ForeColor
        {
            get { return _style.ForeColor; }
            set
            {
                // Uses the same two-part test as BackColor: the assignment is skipped only when
                // the style reports ForeColor as serializable and the colors compare equal.
                if (_style.ShouldSerializeForeColor() && Interop.C1Colors.AreColorsEqual(_style.ForeColor, value))
                    return;

                _style.ForeColor = value;
                OnPropertyChanged(c_ForeColor);
            }
        }
        public bool ShouldSerializeForeColor() { return _style.ShouldSerializeForeColor(); }
        public void ResetForeColor() { _style.ResetForeColor(); OnPropertyChanged(c_ForeColor); }

        [C1Description("ChartAlarmZone.FarExtent", "The far extent of the ChartAlarmZone in X-axis data coordinates.")]
        [DefaultValue(c_DefFarExtent)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double FarExtent
        {
            get { return _farExtent; }
            set
            {
                // Plain double equality. Setting NaN never matches, because NaN != NaN, so each
                // NaN assignment writes the field and notifies again. The other extent and size
                // setters below behave the same way.
                if (_farExtent == value)
                    return;

                // The setters do not check that FarExtent stays greater than or equal to
                // NearExtent, or that UpperExtent stays greater than or equal to LowerExtent.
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
            // Per the description this value is in twips. The PageUnitConverter on the property
            // controls how it is shown and edited at design time, while the field keeps the stored
            // number.
            get { return this._minHeight; }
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
            get { return this._minWidth; }
            set
            {
                if (_minWidth == value)
                    return;

                _minWidth = value;
                OnPropertyChanged(c_MinWidth);
            }
        }

        [C1Description("ChartAlarmZone.Name", "The name of the ChartAlarmZone.")]
        [DefaultValue(c_DefName)]
        public string Name
        {
            get { return _name; }
            // Unlike the other properties, this setter raises no change notification. The equality
            // check comes first, so re-assigning the current name never reaches the uniqueness
            // test.
            set {
                if (_name == value)
                    return;

                // A clash throws ArgumentException and leaves the old name in place.
                if (!IsValidName(value))
                    throw new ArgumentException(Strings.ChartFieldExceptionAlarmZonesUniqueName);

                _name = value;
            }
        }

        /// <summary>
        /// Scans every zone in the owning collection, including this one, and rejects a name that
        /// matches exactly with ordinal, case-sensitive comparison. For example, with zones named
        /// "High" and "Low", setting "Low" on a third zone fails, but "low" passes.
        /// String.Equals(null, null) is true, so null is rejected only if another zone's name is
        /// also null. With no parent, any name is accepted.
        /// </summary>
        private bool IsValidName(string name)
        {
            if (_parent != null)
            {
                foreach (ChartAlarmZone zone in _parent)
                {
                    if (String.Equals(zone.Name, name))
                        return false;
                }
            }
            return true;
        }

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

        #endregion

        #region Implementation

        /// <summary>
        /// True only when the base object, the style and every field here equal their declared
        /// defaults. Because the default Visible is false, a default zone is a hidden one.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault &&
                       _style.IsDefault &&
                       _farExtent == c_DefFarExtent &&
                       _nearExtent == c_DefNearExtent &&
                       _upperExtent == c_DefUpperExtent &&
                       _lowerExtent == c_DefLowerExtent &&
                       _groupIndex == c_DefGroupIndex &&
                       _minHeight == c_DefMinHeight &&
                       _minWidth == c_DefMinWidth &&
                       _name == c_DefName &&
                       _patternStyle == c_DefPatternStyle &&
                       _patternVisible == c_DefPatternVisible &&
                       _shape == c_DefShape &&
                       _visible == c_DefVisible;
            }
        }

        /// <summary>
        /// Copies the base state, then, only if the source is a ChartAlarmZone, the style and every
        /// field. The parent link is not copied, so the copy keeps its own collection and base
        /// style. Fields are written directly, so no change notifications are raised and the Name
        /// uniqueness check is not run.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var alarmZone = source as ChartAlarmZone;
            if (alarmZone == null)
                return;

            // The style is copied into the existing readonly instance, so its base-style link set
            // by Parent is kept.
            _style.AssignFrom(alarmZone._style);
            _farExtent = alarmZone._farExtent;
            _nearExtent = alarmZone._nearExtent;
            _upperExtent = alarmZone._upperExtent;
            _lowerExtent = alarmZone._lowerExtent;
            _groupIndex = alarmZone._groupIndex;
            _minHeight = alarmZone._minHeight;
            _minWidth = alarmZone._minWidth;
            _name = alarmZone._name;
            _patternStyle = alarmZone._patternStyle;
            _patternVisible = alarmZone._patternVisible;
            _shape = alarmZone._shape;
            _visible = alarmZone._visible;
        }

        /// <summary>
        /// Returns the one table shared by all instances. Its callbacks receive the zone as an
        /// argument, so it holds no per-zone state.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// These strings serve both as change-notification names and as serialization keys.
        /// Renaming one changes the key written to and read from stored reports.
        /// </summary>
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

        /// <summary>
        /// Each default must match the property's DefaultValue attribute and the default passed to
        /// the writer, or IsDefault, the property grid and serialization will disagree on what
        /// counts as unchanged.
        /// </summary>
        private const double c_DefFarExtent = 0;
        private const double c_DefNearExtent = 0;
        private const double c_DefUpperExtent = 0;
        private const double c_DefLowerExtent = 0;
        private const int c_DefGroupIndex = 0;
        private const double c_DefMinHeight = 0;
        private const double c_DefMinWidth = 0;
        private const string c_DefName = "";
        private const ChartHatchStyle c_DefPatternStyle = ChartHatchStyle.BackwardDiagonal;
        private const bool c_DefPatternVisible = false;
        private const ChartAlarmZoneShape c_DefShape = ChartAlarmZoneShape.Rectangle;
        private const bool c_DefVisible = false;

        private double _farExtent;
        private double _nearExtent;
        private double _upperExtent;
        private double _lowerExtent;
        private int _groupIndex;
        private double _minHeight;
        private double _minWidth;
        /// <summary>
        /// Only the name and pattern style are initialized from their constants. The other fields
        /// start at their type defaults.
        /// </summary>
        private string _name = c_DefName;
        private ChartHatchStyle _patternStyle = c_DefPatternStyle;
        private bool _patternVisible;
        private ChartAlarmZoneShape _shape;
        private bool _visible;

        private ChartAlarmZonesCollection _parent;
        /// <summary>
        /// Readonly, so the instance is created once and kept. Parent and AssignFrom change its
        /// base style or its contents, never the reference.
        /// </summary>
        private readonly ChartStyle _style = new ChartStyle();

        private static readonly PropsTable s_PropsTable = new PropsTable();

        #region PropsTable

        /// <summary>
        /// Registers one writer and one reader callback per persisted property, keyed by the same
        /// constants used for notifications. The readers assign fields or style values directly, so
        /// loading raises no notifications and does not run the Name uniqueness check.
        /// </summary>
        internal class PropsTable : C1PropsTable<ChartAlarmZone>
        {
            public PropsTable()
            {
                // The color is written only when the zone reports it should be serialized. A color
                // inherited from the plot area is therefore not stored, and on load it is
                // inherited again through the base style.
                RegisterProp(c_BackColor,
                    (w, o) => { if (o.ShouldSerializeBackColor()) w.WriteColor(c_BackColor, o.BackColor); },
                    (r, o) => { o._style.BackColor = r.ReadColor(); }
                );

                RegisterProp(c_ForeColor,
                    (w, o) => { if (o.ShouldSerializeForeColor()) w.WriteColor(c_ForeColor, o.ForeColor); },
                    (r, o) => { o._style.ForeColor = r.ReadColor(); }
                );

                // Each numeric writer receives both the current value and its default constant, so
                // the writer can compare the two.
                RegisterProp(c_FarExtent,
                    (w, o) => { w.WriteDouble(c_FarExtent, o._farExtent, c_DefFarExtent); },
                    (r, o) => { o._farExtent = r.ReadDouble(); }
                );

                RegisterProp(c_NearExtent,
                    (w, o) => { w.WriteDouble(c_NearExtent, o._nearExtent, c_DefNearExtent); },
                    (r, o) => { o._nearExtent = r.ReadDouble(); }
                );

                RegisterProp(c_UpperExtent,
                    (w, o) => { w.WriteDouble(c_UpperExtent, o._upperExtent, c_DefUpperExtent); },
                    (r, o) => { o._upperExtent = r.ReadDouble(); }
                );

                RegisterProp(c_LowerExtent,
                    (w, o) => { w.WriteDouble(c_LowerExtent, o._lowerExtent, c_DefLowerExtent); },
                    (r, o) => { o._lowerExtent = r.ReadDouble(); }
                );

                RegisterProp(c_MinHeight,
                    (w, o) => { w.WriteDouble(c_MinHeight, o._minHeight, c_DefMinHeight); },
                    (r, o) => { o._minHeight = r.ReadDouble(); }
                );

                RegisterProp(c_MinWidth,
                    (w, o) => { w.WriteDouble(c_MinWidth, o._minWidth, c_DefMinWidth); },
                    (r, o) => { o._minWidth = r.ReadDouble(); }
                );

                // The group index is read and written as an int with its own default. No range is
                // enforced here, so a negative or out-of-range index is stored as given.
                RegisterProp(c_GroupIndex,
                    (w, o) => { w.WriteInt(c_GroupIndex, o._groupIndex, c_DefGroupIndex); },
                    (r, o) => { o._groupIndex = r.ReadInt(); }
                );

                // The name is read back without the setter's uniqueness check, so duplicates in
                // stored data are loaded as they are.
                RegisterProp(c_Name,
                    (w, o) => { w.WriteString(c_Name, o._name, c_DefName); },
                    (r, o) => { o._name = r.ReadString(); }
                );

                RegisterProp(c_Visible,
                    (w, o) => { w.WriteBool(c_Visible, o._visible, c_DefVisible); },
                    (r, o) => { o._visible = r.ReadBool(); }
                );

                RegisterProp(c_PatternVisible,
                    (w, o) => { w.WriteBool(c_PatternVisible, o._patternVisible, c_DefPatternVisible); },
                    (r, o) => { o._patternVisible = r.ReadBool(); }
                );

                // Enums use the generic reader with the exact enum type. Using the wrong type
                // parameter here would misread the stored value.
                RegisterProp(c_PatternStyle,
                    (w, o) => { w.WriteEnum(c_PatternStyle, o._patternStyle, c_DefPatternStyle); },
                    (r, o) => { o._patternStyle = r.ReadEnum<ChartHatchStyle>(); }
                );

                // The shape writer compares against c_DefShape, which is the same default that
                // IsDefault tests.
                RegisterProp(c_Shape,
                    (w, o) => { w.WriteEnum(c_Shape, o._shape, c_DefShape); },
                    (r, o) => { o._shape = r.ReadEnum<ChartAlarmZoneShape>(); }
                );
            }
        }

        #endregion

        #endregion
    }
}

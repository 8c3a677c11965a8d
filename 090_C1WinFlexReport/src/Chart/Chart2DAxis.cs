/*
 * Holds the settings of one axis (X, Y or Y2) of a 2D chart area, and keeps them in step with
 * designer tooling, change notification, copying and the props-table serializer. Simple settings
 * live in private fields. Their setters return early on an unchanged value and otherwise call
 * OnPropertyChanged with the setting's name constant. Text settings (rotation, color, font,
 * vertical text, alignment) live in a private ChartStyle whose base style is the area's style.
 * Invert and AdjustCartesianCompass reshape the compass position by writing the field directly,
 * without notification. AutoOrigin and Origin are kept on the axis returned by OppositeAxis rather
 * than on the axis they are read through. One static PropsTable maps each name constant to a
 * writer and a reader; apart from Alignment, the readers assign fields or style members directly
 * rather than going through the public setters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Serialization;
using SmartAssembly.Attributes;

using ComponentModel = System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// An axis of a Chart2DArea. The AxisID passed to the base constructor decides the initial text
    /// rotation and alignment, whether the axis counts as vertical, and which axis OppositeAxis
    /// returns.
    /// </summary>
    public class Chart2DAxis : ChartAxis
    {
        #region ** fields

        /// <summary>
        /// Current compass position. It starts equal to _defCompass and can be changed by the
        /// Compass setter, Invert, AdjustCartesianCompass, AssignFrom or the serializer.
        /// </summary>
        ChartCompass _compass;
        const string c_Compass = "Compass";
        /// <summary>
        /// Compass given to the constructor. ShouldSerializeCompass, ResetCompass, IsDefault and
        /// the Compass writer all compare against it, so the default differs per axis instead of
        /// being a single constant.
        /// </summary>
        readonly ChartCompass _defCompass;
        /// <summary>
        /// Each setting below uses three members: a backing field, a name constant and a default
        /// constant. The name constant is both the change-notification name and the serialization
        /// key. The default constants should agree with the DefaultValue attributes on the matching
        /// properties and with the literals tested in IsDefault.
        /// </summary>
        bool _autoOrigin = true;
        const string c_AutoOrigin = "AutoOrigin";
        const bool c_DefAutoOrigin = true;
        bool _annoVerticalText = false;
        const string c_AnnoVerticalText = "AnnoVerticatText";
        const bool c_DefAnnoVerticalText = false;
        Chart2DAnnotationMethod _annoMethod = Chart2DAnnotationMethod.Values;
        const string c_AnnoMethod = "AnnoMethod";
        const Chart2DAnnotationMethod c_DefAnnoMethod = Chart2DAnnotationMethod.Values;
        int _annoRotation = 0;
        const string c_AnnoRotation = "AnnoRotation";
        const int c_DefAnnoRotation = 0;
        bool _isLogarithmic = false;
        const string c_IsLogarithmic = "IsLogarithmic";
        const bool c_DefIsLogarithmic = false;
        double _logarithmicBase = 10;
        const string c_LogarithmicBase = "LogarithmicBase";
        const double c_DefLogarithmicBase = 10;
        bool _noAnnoOverlap = false;
        const string c_NoAnnoOverlap = "NoAnnoOverlap";
        const bool c_DefNoAnnoOverlap = false;
        bool _onTop = false;
        const string c_OnTop = "OnTop";
        const bool c_DefOnTop = false;
        double _origin = 0.0;
        const string c_Origin = "Origin";
        const double c_DefOrigin = 0.0;
        bool _reversed = false;
        const string c_Reversed = "Reversed";
        const bool c_DefReversed = false;
        double _thickness = 30;
        const string c_Thickness = "Thickness";
        const double c_DefThickness = 30;
        int _tickFactorMajor = 1;
        const string c_TickFactorMajor = "TickFactorMajor";
        const int c_DefTickFactorMajor = 1;
        int _tickFactorMinor = 1;
        const string c_TickFactorMinor = "TickFactorMinor";
        const int c_DefTickFactorMinor = 1;
        int _tickGauge = 0;
        const string c_TickGauge = "TickGauge";
        const int c_DefTickGauge = 0;
        Chart2DTickLabels _tickLabels = Chart2DTickLabels.NextToAxis;
        const string c_TickLabels = "TickLabels";
        const Chart2DTickLabels c_DefTickLabels = Chart2DTickLabels.NextToAxis;
        Chart2DTickMarks _tickMajor = Chart2DTickMarks.Outside;
        const string c_TickMajor = "TickMajor";
        const Chart2DTickMarks c_DefTickMajor = Chart2DTickMarks.Outside;
        Chart2DTickMarks _tickMinor = Chart2DTickMarks.Outside;
        const string c_TickMinor = "TickMinor";
        const Chart2DTickMarks c_DefTickMinor = Chart2DTickMarks.Outside;
        /// <summary>
        /// The grid styles and the value-label collection are created once in Init and never
        /// replaced. Their change events are wired there, so later code changes their contents
        /// through AssignFrom or ReadObject/ReadCollection instead of swapping the instances.
        /// </summary>
        Chart2DGridStyle _gridMajor;
        const string c_GridMajor = "GridMajor";
        Chart2DGridStyle _gridMinor;
        const string c_GridMinor = "GridMinor";
        Chart2DValueLabelsCollection _valueLabels;
        const string c_ValueLabels = "ValueLabels";
        /// <summary>
        /// Set to true in Init for Y and Y2 only. It picks whether Alignment maps onto the style's
        /// vertical or its horizontal alignment, and nothing later changes it, including
        /// AssignFrom.
        /// </summary>
        bool _isVertical = false;
        /// <summary>
        /// Style that holds rotation, color, font, vertical text and alignment for the axis text;
        /// its base style is the area's style.
        /// </summary>
        ChartStyle _style;
        const string c_VerticalText = "VerticalText";
        const string c_Rotation = "Rotation";
        const string c_ForeColor = "ForeColor";
        const string c_Font = "Font";
        const string c_Alignment = "Alignment";
        /// <summary>
        /// Owning area. It supplies the base style, the Inverted flag, the sibling axes and,
        /// through Chart, the chart groups used by OppositeAxis.
        /// </summary>
        Chart2DArea _area;

        #endregion

        #region ** initialization

        /// <summary>
        /// The area's chart is handed to the base class, and the compass serves as both the current
        /// and the default position.
        /// </summary>
        internal Chart2DAxis(Chart2DArea area, ChartAxisId axisId, ChartCompass compass)
            : base(area.Chart, axisId)
        {
            _area = area;
            _compass = _defCompass = compass;
            // Init has to run after _area is assigned, because it reads _area.Style for the base
            // style.
            Init();
        }

        /// <summary>
        /// Builds the owned sub-objects, seeds the text style for the axis kind, and forwards
        /// change events from the sub-objects as property changes of this axis.
        /// </summary>
        void Init()
        {
            _gridMajor = new Chart2DGridStyle();
            _gridMinor = new Chart2DGridStyle();
            _valueLabels = new Chart2DValueLabelsCollection();
            _style = new ChartStyle();
            // Unset text settings on this style fall back to the area's style. The ShouldSerialize
            // and Reset members in the text region query and reset this style.
            _style.SetBaseStyle(_area.Style);
            // X keeps its text level and bottom-aligned. Y turns its text to 270 and Y2 turns it
            // to 90; both are marked vertical. Any other AxisID matches no case and keeps the
            // style as constructed, with _isVertical false.
            switch (AxisID)
            {
                case ChartAxisId.X:
                    _style.Rotation = ChartRotation.Rotate0;
                    _style.VerticalAlignment = ChartAlignVert.Bottom;
                    break;
                case ChartAxisId.Y:
                    _style.Rotation = ChartRotation.Rotate270;
                    _style.HorizontalAlignment = ChartAlignHorz.Near;
                    _isVertical = true;
                    break;
                case ChartAxisId.Y2:
                    _style.Rotation = ChartRotation.Rotate90;
                    _style.HorizontalAlignment = ChartAlignHorz.Far;
                    _isVertical = true;
                    break;
            }

            // Each lambda ignores sender and arguments, so any change inside the font, a grid
            // style or the value labels is reported under the single owning property name (Font,
            // GridMajor, GridMinor, ValueLabels).
            _style.Font.PropertyChanged += new PropertyChangedEventHandler(
                (s, e) => OnPropertyChanged(c_Font));
            _gridMajor.PropertyChanged += new PropertyChangedEventHandler(
                (s, e) => OnPropertyChanged(c_GridMajor));
            _gridMinor.PropertyChanged += new PropertyChangedEventHandler(
                (s, e) => OnPropertyChanged(c_GridMinor));
            _valueLabels.CollectionChanged += new EventHandler(
                (s, e) => OnPropertyChanged(c_ValueLabels));
        }

        #endregion

        #region ** implementation

        // Rotating the compass orientation of the axis is weird because we rotate up instead of
        // rotating down when inverted, even though the compass always describes the orientation
        // of the axis prior to the effect of the area inversion.  This is makes more sense when
        // you think about inverting the x-axis though, where any rotation would also affect the
        // positioning of the y-axis.
        internal void Invert(bool isInverted)
        {
            // Turns the compass by a quarter, and the text rotation by one step, when the area's
            // inversion state disagrees with the axis's current orientation. The first branch runs
            // when an X axis is inverted or a Y/Y2 axis is not. For example, X at South with
            // isInverted true becomes West and rotates down one step. X at West with isInverted
            // false becomes South and rotates up. A compass already matching the branch (East/West
            // in the first, North/South in the second) is left as is, with no rotation.
            ChartCompass orientation = this.Compass;
            if (isInverted == (this.AxisID == ChartAxisId.X))
            {
                switch (orientation)
                {
                    case ChartCompass.North:
                        orientation = ChartCompass.East;
                        RotateUp();
                        break;
                    case ChartCompass.South:
                        orientation = ChartCompass.West;
                        RotateDown();
                        break;
                }
            }
            else
            {
                switch (orientation)
                {
                    case ChartCompass.East:
                        orientation = ChartCompass.North;
                        RotateDown();
                        break;
                    case ChartCompass.West:
                        orientation = ChartCompass.South;
                        RotateUp();
                        break;
                }
            }

            // The result goes straight into the field instead of through the Compass setter, so no
            // Compass change is raised for this adjustment.
            if (_compass != orientation)
            {
                _compass = orientation;
            }
        }


        /// <summary>
        /// Moves the text rotation to the next ChartRotation member, wrapping from the last member
        /// to the first.
        /// </summary>
        void RotateUp()
        {
            var rx = (ChartRotation[])Enum.GetValues(typeof(ChartRotation));
            // Enum.GetValues returns members sorted by value, so using the numeric value as the
            // array index picks the current member only while the members are numbered 0, 1, 2 and
            // so on in order.
            int index = (int)this.Rotation;
            int length = rx.Length;
            // With n members, index n-1 becomes (n-1+1) % n = 0, so rotating up past the last
            // member returns to the first.
            index = (index + 1) % length;
            // Writing _style.Rotation directly skips the Rotation setter, so no Rotation change is
            // raised here.
            _style.Rotation = rx[index];
        }

        /// <summary>
        /// Mirror of RotateUp: moves the text rotation to the previous ChartRotation member,
        /// wrapping from the first member to the last.
        /// </summary>
        void RotateDown()
        {
            var rx = (ChartRotation[])Enum.GetValues(typeof(ChartRotation));
            int index = (int)this.Rotation;
            int length = rx.Length;
            // Adding length before the modulo keeps the index non-negative. From index 0 with n
            // members, (0-1+n) % n = n-1, the last member, where a plain (0-1) % n would give -1.
            index = (index - 1 + length) % length;
            _style.Rotation = rx[index];
        }

        // Compass values: NESW values translate to East-West-level-plumb for horizontal axes,
        // and South-North-level-plumb (with respect to compass) for vertical axes.
        //
        // Defaults are X:South, Y:West, Y2:East.
        // For Cartesian coordinates, only the horizontal axis may be level or plumb.
        internal void AdjustCartesianCompass()
        {
            // Snaps the compass onto the side allowed by the current inversion. Within the allowed
            // pair the current choice is kept; from the disallowed pair it falls back to one fixed
            // value. Example: a non-inverted X at East becomes South, while an inverted X at North
            // becomes West. A Y2 axis at South under inversion stays South.
            bool isInverted = _area.Inverted;
            switch (this.AxisID)
            {
                // Any AxisID other than X, Y and Y2 leaves the compass untouched.
                default:
                    return;

                case ChartAxisId.X:
                    if (isInverted)
                    {
                        if (_compass == ChartCompass.North || _compass == ChartCompass.South)
                        {
                            _compass = ChartCompass.West;
                        }
                    }
                    else
                    {
                        if (_compass == ChartCompass.West || _compass == ChartCompass.East)
                        {
                            _compass = ChartCompass.South;
                        }
                    }
                    break;

                case ChartAxisId.Y:
                    if (isInverted)
                    {
                        if (_compass == ChartCompass.West || _compass == ChartCompass.East)
                        {
                            _compass = ChartCompass.South;
                        }
                    }
                    else
                    {
                        if (_compass == ChartCompass.North || _compass == ChartCompass.South)
                        {
                            _compass = ChartCompass.West;
                        }
                    }
                    break;

                // Y2's fallbacks (North when inverted, East otherwise) are the opposite sides from
                // Y's (South and West), which keeps the two value axes apart.
                case ChartAxisId.Y2:
                    if (isInverted)
                    {
                        if (_compass == ChartCompass.West || _compass == ChartCompass.East)
                        {
                            _compass = ChartCompass.North;
                        }
                    }
                    else
                    {
                        if (_compass == ChartCompass.North || _compass == ChartCompass.South)
                        {
                            _compass = ChartCompass.East;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets or sets the general positioning of the axis. X may be set to North/South, Y and Y2 may be set
        /// to East/West.
        /// </summary>
        [C1Description("Chart2DAxis.Compass", "The general positioning of the axis. X may be set to North/South, Y and Y2 may be set to East/West.")]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public ChartCompass Compass
        {
            // Returns the field itself, which Invert and AdjustCartesianCompass may have changed
            // without raising a Compass change.
            get { return _compass; }
            set
            {
                if (_compass == value)
                    return;
                _compass = value;
                OnPropertyChanged(c_Compass);
            }
        }

        /// <summary>
        /// Reports the compass for persistence only when it differs from the per-instance default
        /// given to the constructor.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeCompass()
        {
            return _compass != _defCompass;
        }

        /// <summary>
        /// Goes through the Compass setter, so a change event is raised only if the compass
        /// actually differs from the default.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetCompass()
        {
            this.Compass = _defCompass;
        }

        // For X returns Y or Y2 depending, for either Y or Y2 returns X
        internal Chart2DAxis OppositeAxis
        {
            // Choice of the partner axis. For X it is Y2 only when group 0 is hidden or has no
            // series while group 1 is visible and has at least one series; every other case gives
            // Y. For example, with group 0 visible and empty and group 1 visible with two series,
            // X pairs with Y2. Y and Y2 always pair with X.
            get
            {
                if (AxisID == ChartAxisId.X)
                {
                    // Y is the default 2D Y-axis. Unless it isn't ... 
                    var groups = _area.Chart.ChartGroups2D;
                    if (!groups.Group0.Visible || groups.Group0.ChartData.SeriesValues.Count == 0)
                    {
                        if (groups.Group1.Visible && groups.Group1.ChartData.SeriesValues.Count > 0)
                        {
                            return _area.AxisY2;
                        }
                    }
                    return _area.AxisY;
                }
                else
                {
                    return _area.AxisX;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the axis origin is calculated automatically.
        /// </summary>
        [C1Description("Chart2DAxis.AutoOrigin", "Specifies whether the axis origin is caculated automatically.")]
        [ComponentModel.DefaultValue(true)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public bool AutoOrigin
        {
            // Reads and writes the partner axis's field, so X.AutoOrigin is stored on Y or Y2, and
            // Y.AutoOrigin and Y2.AutoOrigin are both stored on X. If OppositeAxis switches
            // between Y and Y2 because series visibility changed, X.AutoOrigin may read a
            // different stored value.
            get { return this.OppositeAxis.AutoOriginInternal; }
            set { this.OppositeAxis.AutoOriginInternal = value; }
        }

        /// <summary>
        /// Backing store used for the partner axis's AutoOrigin. The change notification is raised
        /// by this axis, not by the axis whose public property was set.
        /// </summary>
        internal bool AutoOriginInternal
        {
            get { return _autoOrigin; }
            set
            {
                if (_autoOrigin == value)
                    return;
                _autoOrigin = value;
                OnPropertyChanged(c_AutoOrigin);
            }
        }


        /// <summary>
        /// <para>Gets or sets the axis origin, the value on axis where the perpendicular axis is rendered.</para>
        /// </summary>
        [C1Description("Chart2DAxis.Origin", "The axis origin, the value on axis where the perpendicular axis is rendered.")]
        [ComponentModel.DefaultValue(0.0)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public double Origin
        {
            // Same routing as AutoOrigin. Setting X.Origin to 5 stores 5 in Y's (or Y2's) _origin,
            // and that axis raises the Origin change.
            get { return this.OppositeAxis.OriginInternal; }
            set { this.OppositeAxis.OriginInternal = value; }
        }

        /// <summary>
        /// The exact equality test means even a tiny floating-point difference counts as a change
        /// and raises Origin.
        /// </summary>
        internal double OriginInternal
        {
            get { return _origin; }
            set
            {
                if (_origin == value)
                    return;
                _origin = value;
                OnPropertyChanged(c_Origin);
            }
        }


        /// <summary>
        /// <para>Gets or sets whether annotation text is displayed vertically.</para>
        /// </summary>
        [C1Description("Chart2DAxis.AnnoVerticalText", "Specifies whether annotation text is displayed vertically.")]
        [ComponentModel.DefaultValue(false)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public bool AnnoVerticalText
        {
            // Annotation orientation flag kept in its own field, separate from the style's
            // VerticalText used by the VerticalText property.
            get { return _annoVerticalText; }
            set
            {
                if (_annoVerticalText == value)
                    return;
                _annoVerticalText = value;
                OnPropertyChanged(c_AnnoVerticalText);
            }
        }

        /// <summary>
        /// Gets or sets the method of annotation.
        /// </summary>
        [C1Description("Chart2DAxis.AnnoMethod", "Specifies the method of annotation.")]
        [ComponentModel.DefaultValue(Chart2DAnnotationMethod.Values)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public Chart2DAnnotationMethod AnnoMethod
        {
            get { return _annoMethod; }
            set
            {
                if (_annoMethod == value)
                {
                    return;
                }
                _annoMethod = value;
                OnPropertyChanged(c_AnnoMethod);
            }
        }

        /// <summary>
        /// Gets or sets the clockwise angle of rotation for the axis annotations, in degrees. (For example, 45 means spin axis annotations clockwise 45 degrees from their default rotation.)
        /// </summary>
        [C1Description("Chart2DAxis.AnnoRotation", "The clockwise angle of rotation for the axis annotations, in degrees.")]
        [ComponentModel.DefaultValue(0)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public int AnnoRotation
        {
            // Stored as given, with no range check, so values such as -90 or 400 are kept
            // unchanged.
            get { return _annoRotation; }
            set
            {
                if (_annoRotation == value)
                    return;
                _annoRotation = value;
                OnPropertyChanged(c_AnnoRotation);
            }
        }

        /// <summary>
        /// Gets or sets whether the axis is scaled logarithmically.
        /// </summary>
        [C1Description("Chart2DAxis.IsLogarithmic", "Specifies whether the axis is scaled logarithmically.")]
        [ComponentModel.DefaultValue(false)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public bool IsLogarithmic
        {
            get { return _isLogarithmic; }
            set
            {
                if (_isLogarithmic == value)
                    return;
                _isLogarithmic = value;
                OnPropertyChanged(c_IsLogarithmic);
            }
        }

        /// <summary>
        /// Gets the major grid lines object.
        /// </summary>
        [C1Description("Chart2DAxis.GridMajor", "The major grid lines object.")]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public Chart2DGridStyle GridMajor
        {
            get { return _gridMajor; }
        }

        /// <summary>
        /// GridMajor is persisted only while the grid style reports a non-default state.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        bool ShouldSerializeGridMajor()
        {
            return !_gridMajor.IsDefault;
        }

        /// <summary>
        /// Gets the minor grid lines object.
        /// </summary>
        [C1Description("Chart2DAxis.GridMinor", "The minor grid lines object.")]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public Chart2DGridStyle GridMinor
        {
            get { return _gridMinor; }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        bool ShouldSerializeGridMinor()
        {
            return !_gridMinor.IsDefault;
        }

        /// <summary>
        /// Gets or sets the base of the logarithmic scale used. Less than or equal to 1 specifies natural logs.
        /// </summary>
        [C1Description("Chart2DAxis.LogarithmicBase", "The base of the logarithmic scale used. Less than or equal to 1 specifies natural logs.")]
        [ComponentModel.DefaultValue(10.0)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public double LogarithmicBase
        {
            get { return _logarithmicBase; }
            set
            {
                // Stored without validation. Per the property's documentation, a value of 1 or
                // less selects natural logs.
                if (_logarithmicBase == value)
                    return;
                _logarithmicBase = value;
                OnPropertyChanged(c_LogarithmicBase);
            }
        }

        /// <summary>
        /// Gets or sets whether axis annotations are permitted to overlap.
        /// </summary>
        [C1Description("Chart2DAxis.NoAnnoOverlap", "Specifies whether axis annotations are permitted to overlap.")]
        [ComponentModel.DefaultValue(false)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public bool NoAnnoOverlap
        {
            get { return _noAnnoOverlap; }
            set
            {
                if (_noAnnoOverlap == value)
                    return;
                _noAnnoOverlap = value;
                OnPropertyChanged(c_NoAnnoOverlap);
            }
        }

        /// <summary>
        /// Gets or sets whether axis and gridlines appear on top of the chart image.
        /// </summary>
        [C1Description("Chart2DAxis.OnTop", "Specifies whether axis and gridlines appear on top of the chart image.")]
        [ComponentModel.DefaultValue(false)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public bool OnTop
        {
            get { return _onTop; }
            set
            {
                if (_onTop == value)
                    return;
                _onTop = value;
                OnPropertyChanged(c_OnTop);
            }
        }

        /// <summary>
        /// Gets or sets whether this axis is normal or reversed (ascending or descending).
        /// </summary>
        [C1Description("Chart2DAxis.Reversed", "Specifies whether the axis is normal or reversed (ascending or descending).")]
        [ComponentModel.DefaultValue(false)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public bool Reversed
        {
            get { return _reversed; }
            set
            {
                if (_reversed == value)
                    return;
                _reversed = value;
                OnPropertyChanged(c_Reversed);
            }
        }

        /// <summary>
        /// Gets or sets the line thickness of the axis, in twips.
        /// </summary>
        [C1Description("Chart2DAxis.Thickness", "The line thickness of the axis, in twips.")]
        [ComponentModel.DefaultValue(30d), ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        [ComponentModel.TypeConverter(typeof(C1.Win.FlexReport.Design.PageUnitConverter))]
        public double Thickness
        {
            get { return _thickness; }
            set
            {
                // Stored in the unit the documentation gives (twips); the type converter only
                // changes how the designer displays and parses it.
                if (_thickness == value)
                    return;
                _thickness = value;
                OnPropertyChanged(c_Thickness);
            }
        }

		/// <summary>
		/// Gets or sets an integral factor for major tick mark length.
		/// </summary>
		[C1Description("Chart2DAxis.TickFactorMajor", "An integral factor for major tick mark length.")]
        [ComponentModel.DefaultValue(1)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public int TickFactorMajor
        {
            get { return _tickFactorMajor; }
            set
            {
                // Neither tick factor is range-checked, so zero or negative factors are stored as
                // given.
                if (_tickFactorMajor == value)
                {
                    return;
                }
                _tickFactorMajor = value;
                OnPropertyChanged(c_TickFactorMajor);
            }
        }

        /// <summary>
        /// Gets or sets an integral factor for minor tick mark length.
        /// </summary>
        [C1Description("Chart2DAxis.TickFactorMinor", "An integral factor for minor tick mark length.")]
        [ComponentModel.DefaultValue(1)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public int TickFactorMinor
        {
            get { return _tickFactorMinor; }
            set
            {
                if (_tickFactorMinor == value)
                {
                    return;
                }
                _tickFactorMinor = value;
                OnPropertyChanged(c_TickFactorMinor);
            }
        }

        /// <summary>
        /// Gets or sets the approximate number of intervals delineated by gauge marks between major tick marks.
        /// </summary>
        [C1Description("Chart2DAxis.TickGauge", "The approximate number of intervals delineated by gauge marks between major tick marks.")]
        [ComponentModel.DefaultValue(0)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public int TickGauge
        {
            get { return _tickGauge; }
            set
            {
                if (_tickGauge == value)
                {
                    return;
                }
                _tickGauge = value;
                OnPropertyChanged(c_TickGauge);
            }
        }


        /// <summary>
        /// Gets or sets the placement of the annotation labels relative to the axis.
        /// </summary>
        [C1Description("Chart2DAxis.TickLabels", "The placement of the annotation labels relative to the axis.")]
        [ComponentModel.DefaultValue(Chart2DTickLabels.NextToAxis)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public Chart2DTickLabels TickLabels
        {
            get { return _tickLabels; }
            set
            {
                if (_tickLabels == value)
                {
                    return;
                }
                _tickLabels = value;
                OnPropertyChanged(c_TickLabels);
            }
        }

        /// <summary>
        /// Gets or sets the type of major tick mark.
        /// </summary>
        [C1Description("Chart2DAxis.TickMajor", "The type of major tick mark.")]
        [ComponentModel.DefaultValue(Chart2DTickMarks.Outside)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public Chart2DTickMarks TickMajor
        {
            get { return _tickMajor; }
            set
            {
                if (_tickMajor == value)
                {
                    return;
                }
                _tickMajor = value;
                OnPropertyChanged(c_TickMajor);
            }
        }

        /// <summary>
        /// Gets or sets the type of minor tick mark.
        /// </summary>
        [C1Description("Chart2DAxis.TickMinor", "The type of minor tick mark.")]
        [ComponentModel.DefaultValue(Chart2DTickMarks.Outside)]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public Chart2DTickMarks TickMinor
        {
            get { return _tickMinor; }
            set
            {
                if (_tickMinor == value)
                {
                    return;
                }
                _tickMinor = value;
                OnPropertyChanged(c_TickMinor);
            }
        }


        /// <summary>
        /// Gets the Chart2DValueLabels collection for this axis.
        /// </summary>
        [C1Description("Chart2DAxis.ValueLabels", "The Chart2DValueLabels collection for this axis.")]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public Chart2DValueLabelsCollection ValueLabels
        {
            get { return _valueLabels; }
        }

        /// <summary>
        /// ValueLabels is persisted as soon as it holds at least one label; an empty collection is
        /// skipped.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        bool ShouldSerializeValueLabels()
        {
            return _valueLabels.Count > 0;
        }
        #endregion
        
        #region ** text

        /// <summary>
        /// Gets or sets whether the label text is displayed vertically.
        /// </summary>
        [C1Description("Chart2DAxis.VerticalText", "Specifies whether the label text is displayed vertically.")]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public bool VerticalText
        {
            // Returns the style's value, which may come from the area's base style when this axis
            // has not set one.
            get { return _style.VerticalText; }
            set
            {
                // Returns early only when the style reports its own value as persisted and that
                // value already matches. Assigning the value currently shown from the base style
                // still writes it to this axis's style and raises VerticalText.
                if (_style.ShouldSerializeVerticalText() && _style.VerticalText == value)
                    return;
                _style.VerticalText = value;
                OnPropertyChanged(c_VerticalText);
            }
        }
        /// <summary>
        /// This function is used by the designer. Generally, you should not call it.
        ///</summary>
        public bool ShouldSerializeVerticalText()
        {
            return _style.ShouldSerializeVerticalText();
        }
        /// <summary>
        /// This function is used by the designer. Generally, you should not call it.
        ///</summary>
        public void ResetVerticalText()
        {
            // Clears the axis's own value so the style falls back again, and always raises
            // VerticalText, even if nothing was set.
            _style.ResetVerticalText();
            OnPropertyChanged(c_VerticalText);
        }

        /// <summary>
        /// Gets or sets the rotational orientation of the textual caption of the axis.
        /// </summary>
        [C1Description("Chart2DAxis.Rotation", "The rotational orientation of the textual caption of the axis.")]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public ChartRotation Rotation
        {
            get { return _style.Rotation; }
            set
            {
                // Same rule as VerticalText: an equal value read from the base style is still
                // written locally and reported.
                if (_style.ShouldSerializeRotation() && _style.Rotation == value)
                    return;
                _style.Rotation = value;
                OnPropertyChanged(c_Rotation);
            }
        }
        /// <summary>
        /// This function is used by the designer. Generally, you should not call it.
        ///</summary>
        public bool ShouldSerializeRotation()
        {
            // The same check guards the Rotation writer in the PropsTable.
            return _style.ShouldSerializeRotation();
        }
        /// <summary>
        /// This function is used by the designer. Generally, you should not call it.
        ///</summary>
        public void ResetRotation()
        {
            _style.ResetRotation();
            OnPropertyChanged(c_Rotation);
        }

        /// <summary>
        /// Gets or sets the foreground color. Used to set the color of the axis line and annotations.
        /// </summary>
        [C1Description("Chart2DAxis.ForeColor", "The foreground color. Used to set the color of the axis line and annotations.")]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public Color ForeColor
        {
            get { return _style.ForeColor; }
            set
            {
                // Colors are compared with the C1Colors helper rather than ==, and the early
                // return happens only when the style already holds its own color.
                if (_style.ShouldSerializeForeColor()
                    && C1.Win.Interop.C1Colors.AreColorsEqual(_style.ForeColor, value))
                    return;
                _style.ForeColor = value;
                OnPropertyChanged(c_ForeColor);
            }
        }
        /// <summary>
        /// This function is used by the designer. Generally, you should not call it.
        /// </summary>
        public bool ShouldSerializeForeColor()
        {
            return _style.ShouldSerializeForeColor();
        }
        /// <summary>
        /// This function is used by the designer. Generally, you should not call it.
        ///</summary>
        public void ResetForeColor()
        {
            _style.ResetForeColor();
            OnPropertyChanged(c_ForeColor);
        }

        /// <summary>
        /// Gets or sets the FontHolder object.
        /// </summary>
        [C1Description("Chart2DAxis.Font", "The FontHolder object.")]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public FontHolder Font
        {
            get { return _style.Font; }
            set
            {
                // No equality test: any assignment replaces the style's FontHolder and raises
                // Font, even when the same holder is assigned again.
                _style.Font = value;
                OnPropertyChanged(c_Font);
            }
        }
        /// <summary>
        /// This function is used by the designer. Generally, you should not call it.
        ///</summary>
        public bool ShouldSerializeFont()
        {
            return _style.ShouldSerializeFont();
        }
        /// <summary>
        /// This function is used by the designer. Generally, you should not call it.
        ///</summary>
        public void ResetFont()
        {
            _style.ResetFont();
            OnPropertyChanged(c_Font);
        }

        /// <summary>
        /// Gets or sets the text alignment within the axis display.
        /// </summary>
        [C1Description("Chart2DAxis.Alignment", "The text alignment within the axis display.")]
        [ComponentModel.NotifyParentProperty(true)]
        [ComponentModel.RefreshProperties(ComponentModel.RefreshProperties.All)]
        public ChartAxisAlignment Alignment
        {
            // Maps the style alignment onto near, center and far. Vertical axes read the vertical
            // alignment and horizontal axes the horizontal one, so Y's horizontal Near set in Init
            // does not show through here.
            get { return _isVertical ? this.VertToAlignment() : this.HorzToAlignment(); }
            set
            {
                // An alignment read from the base style still gets written locally when set again,
                // as with the other text settings.
                if (this.ShouldSerializeAlignment() && this.Alignment == value)
                    return;
                if (_isVertical)
                {
                    this.VertFromAlignment(value);
                }
                else
                {
                    this.HorzFromAlignment(value);
                }
                OnPropertyChanged(c_Alignment);
            }
        }

        /// <summary>
        /// Checks only the style alignment that Alignment maps onto for this axis kind. An
        /// alignment set on the other direction is not considered.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeAlignment()
        {
            return _isVertical
                ? _style.ShouldSerializeVerticalAlignment()
                : _style.ShouldSerializeHorizontalAlignment();
        }

        /// <summary>
        /// Resets only the alignment direction used by this axis kind and always raises Alignment.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        void ResetAlignment()
        {
            if (_isVertical)
            {
                _style.ResetVerticalAlignment();
            }
            else
            {
                _style.ResetHorizontalAlignment();
            }
            OnPropertyChanged(c_Alignment);
        }

        // translate StyleAlignment 
        private ChartAxisAlignment VertToAlignment()
        {
            // For vertical axes Bottom reads as Near and Top as Far. Any other vertical alignment,
            // not only Center, reads as Center.
            if (_style.VerticalAlignment == ChartAlignVert.Bottom)
                return ChartAxisAlignment.Near;
            else if (_style.VerticalAlignment == ChartAlignVert.Top)
                return ChartAxisAlignment.Far;
            return ChartAxisAlignment.Center;
        }

        private ChartAxisAlignment HorzToAlignment()
        {
            if (_style.HorizontalAlignment == ChartAlignHorz.Near)
                return ChartAxisAlignment.Near;
            else if (_style.HorizontalAlignment == ChartAlignHorz.Far)
                return ChartAxisAlignment.Far;
            return ChartAxisAlignment.Center;
        }

        /// <summary>
        /// Inverse of VertToAlignment: Near writes Bottom, Far writes Top, and any other value
        /// writes Center.
        /// </summary>
        private void VertFromAlignment(ChartAxisAlignment sa)
        {
            if (sa == ChartAxisAlignment.Near)
                _style.VerticalAlignment = ChartAlignVert.Bottom;
            else if (sa == ChartAxisAlignment.Far)
                _style.VerticalAlignment = ChartAlignVert.Top;
            else
                _style.VerticalAlignment = ChartAlignVert.Center;
        }

        /// <summary>
        /// Near and Far map to the same-named horizontal alignments; any other value writes Center.
        /// </summary>
        private void HorzFromAlignment(ChartAxisAlignment sa)
        {
            if (sa == ChartAxisAlignment.Near)
                _style.HorizontalAlignment = ChartAlignHorz.Near;
            else if (sa == ChartAxisAlignment.Far)
                _style.HorizontalAlignment = ChartAlignHorz.Far;
            else
                _style.HorizontalAlignment = ChartAlignHorz.Center;
        }
        #endregion

        #region ** overrides

        /// <summary>
        /// True only when every setting equals its default. AutoOrigin and Origin are read through
        /// the properties, so the values checked are the ones stored on the partner axis, not this
        /// axis's own fields.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                // Defaults are written here as literals for most settings and must track the c_Def
                // constants and DefaultValue attributes. The compass is compared with the
                // per-instance default, and the text settings count as default only while the
                // style reports default.
                return base.IsDefault
                    && _compass == _defCompass
                    && this.AutoOrigin
                    && this.Origin == 0.0
                    && _style.IsDefault
                    && !_annoVerticalText
                    && _annoMethod == Chart2DAnnotationMethod.Values
                    && _annoRotation == 0
                    && !_isLogarithmic
                    && _logarithmicBase == c_DefLogarithmicBase
                    && !_noAnnoOverlap
                    && !_onTop
                    && !_reversed
                    && _thickness == c_DefThickness
                    && _tickFactorMajor == 1
                    && _tickFactorMinor == 1
                    && _tickGauge == 0
                    && _tickLabels == Chart2DTickLabels.NextToAxis
                    && _tickMajor == Chart2DTickMarks.Outside
                    && _tickMinor == Chart2DTickMarks.Outside
                    && _gridMajor.IsDefault
                    && _gridMinor.IsDefault
                    && !this.ShouldSerializeValueLabels();
            }
        }

        /// <summary>
        /// Copies every setting from another 2D axis. The base part is copied first, and a source
        /// that is not a Chart2DAxis copies only that base part. Fields are set directly, so only
        /// what the base call and the nested AssignFrom calls raise is reported. _isVertical and
        /// _area are not copied.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            Chart2DAxis src = source as Chart2DAxis;
            if(src == null)
                return;

            // The source's values are read through its properties (its partner's store) and
            // written into this axis's partner store. This keeps the pairing intact when the two
            // axes belong to different areas.
            this.OppositeAxis._autoOrigin = src.AutoOrigin;
            this.OppositeAxis._origin = src.Origin;

            // Copies the text style rather than replacing the instance, so this axis keeps its own
            // base-style link and the Font subscription made in Init.
            _style.AssignFrom(src._style);
            _compass = src._compass;
            _annoVerticalText = src._annoVerticalText;
            _annoMethod = src._annoMethod;
            _annoRotation = src._annoRotation;
            _isLogarithmic = src._isLogarithmic;
            _logarithmicBase = src._logarithmicBase;
            _noAnnoOverlap = src._noAnnoOverlap;
            _onTop = src._onTop;
            _reversed = src._reversed;
            _thickness = src._thickness;
            _tickFactorMajor = src._tickFactorMajor;
            _tickFactorMinor = src._tickFactorMinor;
            _tickGauge = src._tickGauge;
            _tickLabels = src._tickLabels;
            _tickMajor = src._tickMajor;
            _tickMinor = src._tickMinor;
            // Grid styles and value labels are copied into the existing instances, so the change
            // handlers attached in Init keep working.
            _gridMajor.AssignFrom(src._gridMajor);
            _gridMinor.AssignFrom(src._gridMinor);
            _valueLabels.AssignFrom(src._valueLabels);

        }

        #endregion

        #region ** serialization

        /// <summary>
        /// Every instance returns the same static table; the per-object state lives only in the
        /// lambdas' o argument.
        /// </summary>
        internal override C1.Win.Document.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        private static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// Each registration pairs a key with a writer (w, o) and a reader (r, o). Settings with a
        /// c_Def constant pass the value and its default to the writer. Text and nested-object
        /// settings write only when their ShouldSerialize check is true.
        /// </summary>
        private class PropsTable : ChartAxis.PropsTable<Chart2DAxis>
        {
            public PropsTable()
            {
                // AutoOrigin and Origin are written through the properties and read into the
                // partner axis's fields. On load, the partner must therefore already exist on the
                // area when this reader runs.
                RegisterProp(c_AutoOrigin,
                    (w, o) => w.WriteBool(c_AutoOrigin, o.AutoOrigin, c_DefAutoOrigin),
                    (r, o) => o.OppositeAxis._autoOrigin = r.ReadBool());
                RegisterProp(c_Origin,
                    (w, o) => w.WriteDouble(c_Origin, o.Origin, c_DefOrigin),
                    (r, o) => o.OppositeAxis._origin = r.ReadDouble());
                // The default passed here is the instance's constructor compass, since the compass
                // has no single default constant.
                RegisterProp(c_Compass,
                    (w, o) => w.WriteEnum(c_Compass, o._compass, o._defCompass),
                    (r, o) => o._compass = r.ReadEnum<ChartCompass>());
                RegisterProp(c_AnnoVerticalText,
                    (w, o) => w.WriteBool(c_AnnoVerticalText, o._annoVerticalText, c_DefAnnoVerticalText),
                    (r, o) => o._annoVerticalText = r.ReadBool());
                RegisterProp(c_AnnoMethod,
                    (w, o) => w.WriteEnum(c_AnnoMethod, o._annoMethod, c_DefAnnoMethod),
                    (r, o) => o._annoMethod = r.ReadEnum<Chart2DAnnotationMethod>());
                RegisterProp(c_IsLogarithmic,
                    (w, o) => w.WriteBool(c_IsLogarithmic, o._isLogarithmic, c_DefIsLogarithmic),
                    (r, o) => o._isLogarithmic = r.ReadBool());
                RegisterProp(c_LogarithmicBase,
                    (w, o) => w.WriteDouble(c_LogarithmicBase, o._logarithmicBase, c_DefLogarithmicBase),
                    (r, o) => o._logarithmicBase = r.ReadDouble());
                RegisterProp(c_TickLabels,
                    (w, o) => w.WriteEnum(c_TickLabels, o._tickLabels, c_DefTickLabels),
                    (r, o) => o._tickLabels = r.ReadEnum<Chart2DTickLabels>());
                RegisterProp(c_TickMajor,
                    (w, o) => w.WriteEnum(c_TickMajor, o._tickMajor, c_DefTickMajor),
                    (r, o) => o._tickMajor = r.ReadEnum<Chart2DTickMarks>());
                RegisterProp(c_TickMinor,
                    (w, o) => w.WriteEnum(c_TickMinor, o._tickMinor, c_DefTickMinor),
                    (r, o) => o._tickMinor = r.ReadEnum<Chart2DTickMarks>());
                RegisterProp(c_NoAnnoOverlap,
                    (w, o) => w.WriteBool(c_NoAnnoOverlap, o._noAnnoOverlap, c_DefNoAnnoOverlap),
                    (r, o) => o._noAnnoOverlap = r.ReadBool());
                RegisterProp(c_OnTop,
                    (w, o) => w.WriteBool(c_OnTop, o._onTop, c_DefOnTop),
                    (r, o) => o._onTop = r.ReadBool());
                RegisterProp(c_Reversed,
                    (w, o) => w.WriteBool(c_Reversed, o._reversed, c_DefReversed),
                    (r, o) => o._reversed = r.ReadBool());
                RegisterProp(c_AnnoRotation,
                    (w, o) => w.WriteInt(c_AnnoRotation, o._annoRotation, c_DefAnnoRotation),
                    (r, o) => o._annoRotation = r.ReadInt());
                RegisterProp(c_Thickness,
                    (w, o) => w.WriteDouble(c_Thickness, o._thickness, c_DefThickness),
                    (r, o) => o._thickness = r.ReadDouble());
                RegisterProp(c_TickFactorMajor,
                    (w, o) => w.WriteInt(c_TickFactorMajor, o._tickFactorMajor, c_DefTickFactorMajor),
                    (r, o) => o._tickFactorMajor = r.ReadInt());
                RegisterProp(c_TickFactorMinor,
                    (w, o) => w.WriteInt(c_TickFactorMinor, o._tickFactorMinor, c_DefTickFactorMinor),
                    (r, o) => o._tickFactorMinor = r.ReadInt());
                RegisterProp(c_TickGauge,
                    (w, o) => w.WriteInt(c_TickGauge, o._tickGauge, c_DefTickGauge),
                    (r, o) => o._tickGauge = r.ReadInt());
                // The only reader that goes through a public setter. It converts the stored enum
                // to the vertical or horizontal style alignment using _isVertical, and it raises
                // Alignment during loading.
                RegisterProp(c_Alignment,
                    (w, o) => { if (o.ShouldSerializeAlignment()) w.WriteEnum(c_Alignment, o.Alignment); },
                    (r, o) => o.Alignment = r.ReadEnum<ChartAxisAlignment>());
                // Unlike the Rotation setter, the reader writes the style directly, so no Rotation
                // change is raised while loading.
                RegisterProp(c_Rotation,
                    (w, o) => { if (o.ShouldSerializeRotation()) w.WriteEnum(c_Rotation, o.Rotation); },
                    (r, o) => o._style.Rotation = r.ReadEnum<ChartRotation>());
                RegisterProp(c_ForeColor,
                    (w, o) => { if (o.ShouldSerializeForeColor()) w.WriteColor(c_ForeColor, o.ForeColor); },
                    (r, o) => o._style.ForeColor = r.ReadColor());
                RegisterProp(c_VerticalText,
                    (w, o) => { if (o.ShouldSerializeVerticalText()) w.WriteBool(c_VerticalText, o.VerticalText); },
                    (r, o) => o._style.VerticalText = r.ReadBool());
                // Reads into the existing FontHolder instead of assigning a new one, so the holder
                // the Font handler in Init watches is still the one in use.
                RegisterProp(c_Font,
                    (w, o) => { if (o.ShouldSerializeFont()) w.WriteFont(c_Font, o.Font); },
                    (r, o) => r.ReadFont(o._style.Font));
                // Nested objects are read into the instances created in Init; a null second
                // argument is passed to ReadObject and ReadCollection.
                RegisterProp(c_GridMajor,
                    (w, o) => { if (o.ShouldSerializeGridMajor()) w.WriteObject(c_GridMajor, o._gridMajor, false, false); },
                    (r, o) => r.ReadObject(o._gridMajor, null));
                RegisterProp(c_GridMinor,
                    (w, o) => { if (o.ShouldSerializeGridMinor()) w.WriteObject(c_GridMinor, o._gridMinor, false, false); },
                    (r, o) => r.ReadObject(o._gridMinor, null));
                // Written only when the collection has at least one label; on load, entries are
                // read into the collection created in Init.
                RegisterProp(c_ValueLabels,
                    (w, o) => { if (o.ShouldSerializeValueLabels()) w.WriteCollection(c_ValueLabels, o._valueLabels, false, false, false, true); },
                    (r, o) => r.ReadCollection(o._valueLabels, null));
            }
        }
        #endregion
    }
}

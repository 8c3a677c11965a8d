/*
 * Holds the settings for three 2D chart kinds (radar, bubble and hi-lo), each a ChartObject
 * subclass bound to the Chart2DGroup passed to its constructor. Each class keeps its settings in
 * private fields. Its public properties raise OnPropertyChanged only when a value actually
 * changes. A static props table per class writes each field together with its default constant and
 * reads values straight back into the fields. IsDefault and AssignFrom extend the base behaviour
 * with the class's own fields, and one name constant per setting is both its registration key and
 * its change-notification name.
 */
using System.ComponentModel;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Base class for radial charts.
    /// </summary>
    public class ChartRadar : ChartObject
    {
        #region static: PropsTable

        /// <summary>
        /// Nested so its lambdas can reach ChartRadar's private fields. Each registration pairs a
        /// writer, which gets the setting's default constant, with a reader that assigns the field
        /// directly.
        /// </summary>
        class PropsTable : C1PropsTable<ChartRadar>
        {
            public PropsTable()
            {
                // The reader lambdas skip the public setters, so loading a value raises no
                // OnPropertyChanged. The writers pass the same default constants that IsDefault
                // compares against, which keeps the two in step.
                RegisterProp(
                    c_Degrees,
                    (w, o) => w.WriteBool(c_Degrees, o._degrees, c_DefDegrees),
                    (r, o) => o._degrees = r.ReadBool()
                );
                RegisterProp(
                    c_Start,
                    (w, o) => w.WriteDouble(c_Start, o._start, c_DefStart),
                    (r, o) => o._start = r.ReadDouble()
                );
                RegisterProp(
                    c_Filled,
                    (w, o) => w.WriteBool(c_Filled, o._filled, c_DefFilled),
                    (r, o) => o._filled = r.ReadBool()
                );
                RegisterProp(
                    c_FlatGridLines,
                    (w, o) => w.WriteBool(c_FlatGridLines, o._flatGridLines, c_DefFlatGridLines),
                    (r, o) => o._flatGridLines = r.ReadBool()
                );
            }
        }

        #endregion static: PropsTable

        #region static: Constants

        /// <summary>
        /// One table is shared by every ChartRadar instance and built once when the type is
        /// initialized; GetPropsTable hands out this instance.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        const string c_Degrees = "Degrees";
        const string c_Start = "Start";
        const string c_Filled = "Filled";
        const string c_FlatGridLines = "FlatGridLines";

        const bool c_DefDegrees = true;
        const double c_DefStart = 0.0;
        const bool c_DefFilled = false;
        const bool c_DefFlatGridLines = false;

        #endregion static: Constants

        #region Instance Members

        /// <summary>
        /// Initialized to true explicitly because the bool default would be false, while
        /// c_DefDegrees is true. The other fields rely on their zero or false defaults, which equal
        /// their constants.
        /// </summary>
        bool _degrees = true;
        double _start;
        bool _filled;
        bool _flatGridLines;
        /// <summary>
        /// Set only by the constructor and exposed read-only through Group, so the owning group
        /// cannot be swapped after creation.
        /// </summary>
        Chart2DGroup _group;

        /// <summary>
        /// Internal, so only code in this assembly creates radar settings, always for a specific
        /// group. The group is stored as given, without a null check.
        /// </summary>
        internal ChartRadar(Chart2DGroup group)
        {
            _group = group;
        }

        internal Chart2DGroup Group => _group;

        [C1Description("ChartRadar.Degrees", "Specifies whether the Start value is specified in degrees or radians.")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Degrees
        {
            get { return _degrees; }
            set
            {
                // The equality guard stops repeated assignments from firing change notifications.
                // Start's guard compares doubles exactly, so assigning NaN always counts as a
                // change, since NaN never equals itself.
                if (_degrees == value)
                    return;
                _degrees = value;
                OnPropertyChanged(c_Degrees);
            }
        }

        [C1Description("ChartRadar.Start", "The starting angle, measured counter-clockwise from the 12 o'clock position.")]
        [DefaultValue(0.0)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double Start
        {
            get { return _start; }
            set
            {
                // Whether this angle is in degrees or radians is decided by Degrees. Changing
                // Degrees does not convert the stored number.
                if (_start == value)
                    return;
                _start = value;
                OnPropertyChanged(c_Start);
            }
        }

        [C1Description("ChartRadar.Filled", "Specifies whether Radar charts should be filled.")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Filled
        {
            get { return _filled; }
            set
            {
                if (_filled == value)
                    return;
                _filled = value;
                OnPropertyChanged(c_Filled);
            }
        }

        [C1Description(
            "ChartRadar.FlatGridLines",
            "Specifies whether Radar charts should use flat Y coordinate gridlines.")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool FlatGridLines
        {
            get { return _flatGridLines; }
            set
            {
                if (_flatGridLines == value)
                    return;
                _flatGridLines = value;
                OnPropertyChanged(c_FlatGridLines);
            }
        }

        #endregion Instance Members

        #region ChartObject Overrides

        internal override bool IsDefault
        {
            get
            {
                // True only when the base object is default and all four radar settings equal
                // their default constants. For example, Start = 0.0 with the other three at their
                // defaults yields true if the base is default.
                return
                    base.IsDefault &&
                    _degrees == c_DefDegrees && 
                    _start == c_DefStart &&
                    _filled == c_DefFilled &&
                    _flatGridLines == c_DefFlatGridLines;
            }
        }

        /// <summary>
        /// Copies base state first, then the radar fields. If source is some other ChartObject
        /// subtype, only the base part is copied.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var cr = source as ChartRadar;
            if (cr == null)
                return;
            // Fields are assigned directly, so this copy raises no OnPropertyChanged for the radar
            // settings.
            _degrees = cr._degrees;
            _start = cr._start;
            _filled = cr._filled;
            _flatGridLines = cr._flatGridLines;
        }

        /// <summary>
        /// Returns the shared static table, so every radar object serializes through the same set
        /// of registrations.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion ChartObject Overrides
    }

    /// <summary>
    /// Base class for bubble charts.
    /// </summary>
    public class ChartBubble : ChartObject
    {
        #region static: PropsTable

        /// <summary>
        /// Same pattern as the radar table: the writer takes each setting's default, and the reader
        /// assigns the private field directly, including an enum read for EncodingMethod.
        /// </summary>
        class PropsTable : C1PropsTable<ChartBubble>
        {
            public PropsTable()
            {
                RegisterProp(
                    c_EncodingMethod,
                    (w, o) => w.WriteEnum(c_EncodingMethod, o._encodingMethod, c_DefEncodingMethod),
                    (r, o) => o._encodingMethod = r.ReadEnum<ChartBubbleMethod>()
                );
                RegisterProp(
                    c_MaximumSize,
                    (w, o) => w.WriteFloat(c_MaximumSize, o._maximumSize, c_DefMaximumSize),
                    (r, o) => o._maximumSize = r.ReadFloat()
                );
                // The key and the notification name here come from c_MinimumSizze, whose value is
                // what gets registered and raised, whatever the constant is called.
                RegisterProp(
                    c_MinimumSizze,
                    (w, o) => w.WriteFloat(c_MinimumSizze, o._minimumSize, c_DefMinimumSize),
                    (r, o) => o._minimumSize = r.ReadFloat()
                );
            }
        }

        #endregion static: PropsTable

        #region static: Constants

        /// <summary>
        /// Shared by all ChartBubble instances and returned by GetPropsTable.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        const string c_EncodingMethod = "EncodingMethod";
        const string c_MaximumSize = "MaximumSize";
        const string c_MinimumSizze = "MinimumSize";

        /// <summary>
        /// These constants feed the field initializers, the DefaultValue attributes on the size
        /// properties, the serializer defaults and IsDefault, so changing one changes all four uses
        /// together.
        /// </summary>
        const ChartBubbleMethod c_DefEncodingMethod = ChartBubbleMethod.Diameter;
        const float c_DefMaximumSize = 20.0f;
        const float c_DefMinimumSize = 5.0f;

        #endregion static: Constants

        #region Instance Members

        /// <summary>
        /// Initialized from the default constants, so a new object reports IsDefault as true as
        /// long as the base object does too.
        /// </summary>
        ChartBubbleMethod _encodingMethod = c_DefEncodingMethod;
        float _maximumSize = c_DefMaximumSize;
        float _minimumSize = c_DefMinimumSize;
        Chart2DGroup _group;

        /// <summary>
        /// Internal constructor, so bubble settings are created inside this assembly for a given
        /// group.
        /// </summary>
        internal ChartBubble(Chart2DGroup group)
        {
            _group = group;
        }

        internal Chart2DGroup Group => _group;

        [C1Description("ChartBubble.EncodingMethod", "Method used for calculating bubble size in a bubble chart.")]
        [DefaultValue(ChartBubbleMethod.Diameter)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartBubbleMethod EncodingMethod
        {
            get { return _encodingMethod; }
            set
            {
                if (_encodingMethod == value)
                    return;
                _encodingMethod = value;
                OnPropertyChanged(c_EncodingMethod);
            }
        }

        [C1Description(
            "ChartBubble.MaximumSize",
            "The maximum bubble size in a bubble chart, as percentage of the diameter (or area) of the plot area.")]
        [DefaultValue(c_DefMaximumSize)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float MaximumSize
        {
            get { return _maximumSize; }
            set
            {
                // The setters accept any float; this code checks neither a range nor the relation
                // between MinimumSize and MaximumSize.
                if (_maximumSize == value)
                    return;
                _maximumSize = value;
                OnPropertyChanged(c_MaximumSize);
            }
        }

        [C1Description(
            "ChartBubble.MinimumSize",
            "The minimum bubble size in a bubble chart, as percentage of the diameter (or area) of the plot area.")]
        [DefaultValue(c_DefMinimumSize)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float MinimumSize
        {
            get { return _minimumSize; }
            set
            {
                if (_minimumSize == value)
                    return;
                _minimumSize = value;
                // Notifies under the c_MinimumSizze name, the same string registered in the props
                // table for this setting.
                OnPropertyChanged(c_MinimumSizze);
            }
        }

        #endregion Instance Members

        #region ChartObject Overrides

        internal override bool IsDefault
        {
            get
            {
                // Uses exact float equality. For example, 20.0f for MaximumSize matches the
                // default, and any other stored value makes the object non-default.
                return
                    base.IsDefault &&
                    _encodingMethod == c_DefEncodingMethod &&
                    _maximumSize == c_DefMaximumSize &&
                    _minimumSize == c_DefMinimumSize;
            }
        }

        /// <summary>
        /// Copies the base state, then the three bubble fields only when source is a ChartBubble. A
        /// source of another type leaves them unchanged.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var cb = source as ChartBubble;
            if (cb == null)
                return;
            _encodingMethod = cb._encodingMethod;
            _maximumSize = cb._maximumSize;
            _minimumSize = cb._minimumSize;
        }

        /// <summary>
        /// Returns the shared table, so all bubble objects serialize through the same
        /// registrations.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion ChartObject Overrides
    }

    /// <summary>
    /// Base class for hi-lo charts.
    /// </summary>
    public class ChartHilo : ChartObject
    {
        #region static: PropsTable

        /// <summary>
        /// Registers the five hi-lo bool settings, each writer taking its default constant and each
        /// reader setting the private field without notifications.
        /// </summary>
        class PropsTable : C1PropsTable<ChartHilo>
        {
            public PropsTable()
            {
                RegisterProp(
                    c_FillFalling,
                    (w, o) => w.WriteBool(c_FillFalling, o._fillFalling, c_DefFillFalling),
                    (r, o) => o._fillFalling = r.ReadBool()
                );
                RegisterProp(
                    c_FillTransparent,
                    (w, o) => w.WriteBool(c_FillTransparent, o._fillTransparent, c_DefFillTransparent),
                    (r, o) => o._fillTransparent = r.ReadBool()
                );
                RegisterProp(
                    c_FullWidth,
                    (w, o) => w.WriteBool(c_FullWidth, o._fullWidth, c_DefFullWidth),
                    (r, o) => o._fullWidth = r.ReadBool()
                );
                RegisterProp(
                    c_ShowClose,
                    (w, o) => w.WriteBool(c_ShowClose, o._showClose, c_DefShowClose),
                    (r, o) => o._showClose = r.ReadBool()
                );
                RegisterProp(
                    c_ShowOpen,
                    (w, o) => w.WriteBool(c_ShowOpen, o._showOpen, c_DefShowOpen),
                    (r, o) => o._showOpen = r.ReadBool()
                );
            }
        }

        #endregion static: PropsTable

        #region static: Constants

        /// <summary>
        /// Shared by all ChartHilo instances and returned by GetPropsTable.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// This string is both the serialized key and the OnPropertyChanged name for FillFalling,
        /// so editing it changes both at once.
        /// </summary>
        const string c_FillFalling = "FillFallling";
        const string c_FillTransparent = "FillTransparent";
        const string c_FullWidth = "FullWidth";
        const string c_ShowClose = "ShowClose";
        const string c_ShowOpen = "ShowOpen";

        const bool c_DefFillFalling = true;
        const bool c_DefFillTransparent = true;
        const bool c_DefFullWidth = false;
        const bool c_DefShowClose = true;
        const bool c_DefShowOpen = true;

        #endregion static: Constants

        #region Instance Members

        /// <summary>
        /// Four of the five defaults are true, so those fields are initialized from the constants.
        /// Without this, a new object would not match its defaults.
        /// </summary>
        bool _fillFalling = c_DefFillFalling;
        bool _fillTransparent = c_DefFillTransparent;
        /// <summary>
        /// No initializer is needed because the bool default, false, already equals c_DefFullWidth.
        /// </summary>
        bool _fullWidth;
        bool _showClose = c_DefShowClose;
        bool _showOpen = c_DefShowOpen;
        Chart2DGroup _group;

        internal ChartHilo(Chart2DGroup group)
        {
            _group = group;
        }

        internal Chart2DGroup Group => _group;

        [C1Description("ChartHilo.FillFalling", "Specifies whether filled candles represent falling values (true) or rising values (false).")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool FillFalling
        {
            get { return _fillFalling; }
            set
            {
                // Same change guard as the other setters: assigning the current value is a no-op
                // with no notification.
                if (_fillFalling == value)
                    return;
                _fillFalling = value;
                OnPropertyChanged(c_FillFalling);
            }
        }

        [C1Description("ChartHilo.FillTransparent", "Specifies whether open candles are transparent (true) or filled with the series symbol color (false).")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool FillTransparent
        {
            get { return _fillTransparent; }
            set
            {
                if (_fillTransparent == value)
                    return;
                _fillTransparent = value;
                OnPropertyChanged(c_FillTransparent);
            }
        }

        [C1Description(
            "ChartHilo.FullWidth",
            "Specifies whether the opening and closing values of a Hi-Lo-Open-Close chart are represented by a horizontal line on both sides of the Hi-Lo bar.")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool FullWidth
        {
            get { return _fullWidth; }
            set
            {
                if (_fullWidth == value)
                    return;
                _fullWidth = value;
                OnPropertyChanged(c_FullWidth);
            }
        }

        [C1Description("ChartHilo.ShowClose", "Specifies whether the closing value is shown in a Hi-Lo-Open-Close chart.")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool ShowClose
        {
            get { return _showClose; }
            set
            {
                if (_showClose == value)
                    return;
                _showClose = value;
                OnPropertyChanged(c_ShowClose);
            }
        }

        [C1Description("ChartHilo.ShowOpen", "Specifies whether the opening value is shown in a Hi-Lo-Open-Close chart.")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool ShowOpen
        {
            get { return _showOpen; }
            set
            {
                if (_showOpen == value)
                    return;
                _showOpen = value;
                OnPropertyChanged(c_ShowOpen);
            }
        }

        #endregion Instance Members

        #region ChartObject Overrides

        internal override bool IsDefault
        {
            get
            {
                // True only when the base object is default and all five hi-lo flags equal their
                // constants. For example, setting ShowOpen to false alone makes it false.
                return
                    base.IsDefault &&
                    _fillFalling == c_DefFillFalling &&
                    _fillTransparent == c_DefFillTransparent &&
                    _fullWidth == c_DefFullWidth &&
                    _showClose == c_DefShowClose &&
                    _showOpen == c_DefShowOpen;
            }
        }

        /// <summary>
        /// Base state is copied first. The five hi-lo flags follow only when source is a ChartHilo,
        /// and they are assigned directly without raising notifications.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var ch = source as ChartHilo;
            if (ch == null)
                return;
            _fillFalling = ch._fillFalling;
            _fillTransparent = ch._fillTransparent;
            _fullWidth = ch._fullWidth;
            _showClose = ch._showClose;
            _showOpen = ch._showOpen;
        }

        /// <summary>
        /// Returns the shared static table, so every hi-lo object serializes through the same five
        /// registrations.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion ChartObject Overrides
    }
}

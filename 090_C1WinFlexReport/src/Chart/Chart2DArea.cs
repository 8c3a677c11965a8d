/*
 * Holds the settings of a two-dimensional chart area: a style, three axes (X on the south side, Y
 * on the west, Y2 on the east), a plot area, an inverted flag and four margins. The constructor
 * takes the owning chart field, bases the style on that chart's default style and builds the child
 * objects. It then forwards every child change upward as a change of Style. Setters raise a
 * notification only when the value actually differs. IsDefault, AssignFrom and the shared property
 * table let an area be compared with its defaults, copied from another area, and written or read
 * by name, with child objects written only when they differ from their defaults.
 */
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Design;
using System;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Chart 2D chart area.
    /// </summary>
    /// <seealso cref="Chart2DAxis"/>
    /// <seealso cref="Chart2DPlotArea"/>
    /// <seealso cref="ChartRect"/>
    public class Chart2DArea : ChartRect
    {
        /// <summary>
        /// Property names used both in change notifications and as keys in the serialized form, so
        /// renaming one changes what is written and read.
        /// </summary>
        private const string c_Style = "Style";
        private const string c_AxisX = "AxisX";
        private const string c_AxisY = "AxisY";
        private const string c_AxisY2 = "AxisY2";
        private const string c_Inverted = "Inverted";
        private const string c_MarginLeft = "MarginLeft";
        private const string c_MarginTop = "MarginTop";
        private const string c_MarginBottom = "MarginBottom";
        private const string c_MarginRight = "MarginRight";
        private const string c_PlotArea = "PlotArea";

        private const bool c_DefInverted = false;
        /// <summary>
        /// A margin of -1 is the default and, per the property docs, asks for an automatically
        /// calculated margin; any other value is stored exactly as given.
        /// </summary>
        private const double c_DefMarginLeft = -1;
        private const double c_DefMarginRight = -1;
        private const double c_DefMarginTop = -1;
        private const double c_DefMarginBottom = -1;

        /// <summary>
        /// Owning chart field, set once by the constructor; Init reads its DefaultStyle, so it must
        /// not be null.
        /// </summary>
        private ChartField _chart;
        /// <summary>
        /// Created with the area and kept for its whole lifetime; reset, copy and load all change
        /// its contents rather than replace it.
        /// </summary>
        private ChartStyle _style = new ChartStyle();
        private Chart2DAxis _axisX;
        private Chart2DAxis _axisY;
        private Chart2DAxis _axisY2;
        private bool _inverted;
        private double _marginLeft = c_DefMarginLeft;
        private double _marginRight = c_DefMarginRight;
        private double _marginTop = c_DefMarginTop;
        private double _marginBottom = c_DefMarginBottom;
        private Chart2DPlotArea _plotArea;

        /// <summary>
        /// The chart must be stored before Init runs because Init reads _chart.DefaultStyle; a null
        /// chart makes that member access throw a NullReferenceException.
        /// </summary>
        internal Chart2DArea(ChartField chart)
        {
            _chart = chart;
            Init();
        }

        private void Init()
        {
            // Links the area style to the chart's default style before any child object is built.
            _style.SetBaseStyle(_chart.DefaultStyle);
            // Each axis receives this area as its owner, its axis id and the compass side it is
            // placed on.
            _axisX = new Chart2DAxis(this, ChartAxisId.X, ChartCompass.South);
            _axisY = new Chart2DAxis(this, ChartAxisId.Y, ChartCompass.West);
            _axisY2 = new Chart2DAxis(this, ChartAxisId.Y2, ChartCompass.East);
            _plotArea = new Chart2DPlotArea(this);

            // Any change inside the style, an axis or the plot area is raised from this area under
            // the single name Style. The handlers stay attached because the child objects are
            // never replaced.
            _style.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
            _axisX.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
            _axisY.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
            _axisY2.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
            _plotArea.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
        }

        /// <summary>
        /// Gives child objects and other code in the assembly access to the owning chart field.
        /// </summary>
        internal ChartField Chart
        {
            get
            {
                return _chart;
            }
        }

        /// <summary>
        /// Gets ChartStyle object that determines the appearance of the ChartArea2D.
        /// </summary>
        [C1Description("Chart2DArea.Style", "The style of the chart area.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartStyle Style
        {
            get
            {
                return _style;
            }
        }
        /// <summary>
        /// Designer hook: the style is persisted only when it differs from its defaults, and the
        /// property table below applies the same test.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeStyle()
        {
            return !_style.IsDefault;
        }
        /// <summary>
        /// Designer reset hook; it restores the style's properties in place, keeping the object and
        /// its subscription.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        private void ResetStyle()
        {
            _style.ResetProperties();
        }


        /// <summary>
        /// Gets or sets the Boolean value that indicates whether X and Y axes will be swapped.
        /// </summary>
        /// <remarks>
        /// If true X axis will become Y axis and Y axis will become X axis.
        /// </remarks>
        [DefaultValue(c_DefInverted)]
        [C1Description("Chart2DArea.Inverted", "Indicates whether X and Y axes are inverted (swapped).")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Inverted
        {
            get
            {
                return _inverted;
            }
            set
            {
                // Returning on an equal value avoids calling Invert on the axes again and raising
                // a change that did not happen.
                if (_inverted == value)
                    return;
                _inverted = value;
                // All three axes receive the new state before the Inverted notification is raised.
                AxisX.Invert(_inverted);
                AxisY.Invert(_inverted);
                AxisY2.Invert(_inverted);
                OnPropertyChanged(c_Inverted);
            }
        }

        /// <summary>
        /// Gets Chart2DAxis that represents X axis at the bottom-left position.
        /// </summary>
        [C1Description("Chart2DArea.AxisX", "The primary X-axis.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DAxis AxisX
        {
            get
            {
                return _axisX;
            }
        }
        /// <summary>
        /// The X axis is persisted only when it differs from its defaults; the Y, Y2 and plot area
        /// hooks below follow the same rule.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeAxisX()
        {
            return !_axisX.IsDefault;
        }

        /// <summary>
        /// Gets Chart2DAxis that represents Y axis at the left-bottom position.
        /// </summary>
        /// <remarks>
        /// Y axes measures values, while X axes measures categories.
        /// </remarks>
        [C1Description("Chart2DArea.AxisY", "The primary Y-axis.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DAxis AxisY
        {
            get
            {
                return _axisY;
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeAxisY()
        {
            return !_axisY.IsDefault;
        }

        /// <summary>
        /// Gets Chart2DAxis that represents Y2 axes at the right side and coinsciding with Y axes.
        /// </summary>
        [C1Description("Chart2DArea.AxisY2", "The primary Y2-axis.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DAxis AxisY2
        {
            get
            {
                return _axisY2;
            }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeAxisY2()
        {
            return !_axisY2.IsDefault;
        }

        /// <summary>
        /// Gets Chart2DPlotArea that represents the plot area.
        /// </summary>
        [C1Description("Chart2DArea.PlotArea", "The Chart2DPlotArea object that describles the region where data is charted.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DPlotArea PlotArea
        {
            get
            {
                return _plotArea;
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializePlotArea()
        {
            return !_plotArea.IsDefault;
        }

        /// <summary>
        /// Gets or sets bottom margin of the Chart2DArea in twips or -1 to use default calculated margin.
        /// </summary>
        [DefaultValue(c_DefMarginBottom)]
        [C1Description("Chart2DArea.MarginBottom", "The bottom margin of chart area in twips. -1 will allow for margin auto-positioning.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(PageUnitConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public double MarginBottom
        {
            get
            {
                return _marginBottom;
            }
            set
            {
                // Exact double comparison: setting MarginBottom from -1 to 720 (half an inch, at
                // 1440 twips per inch) stores 720 and raises MarginBottom; setting 720 again
                // returns at once with no notification.
                if (_marginBottom == value)
                    return;
                _marginBottom = value;
                OnPropertyChanged(c_MarginBottom);
            }
        }

        /// <summary>
        /// Gets or sets left margin of the Chart2DArea in twips or -1 to use default calculated margin.
        /// </summary>
        [DefaultValue(c_DefMarginLeft)]
        [C1Description("Chart2DArea.MarginLeft", "The left margin of chart area in twips. -1 will allow for margin auto-positioning.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(PageUnitConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public double MarginLeft
        {
            get
            {
                return _marginLeft;
            }
            set
            {
                if (_marginLeft == value)
                    return;
                _marginLeft = value;
                OnPropertyChanged(c_MarginLeft);
            }
        }

        /// <summary>
        /// Gets or sets right margin of the Chart2DArea in twips or -1 to use default calculated margin.
        /// </summary>
        [DefaultValue(c_DefMarginRight)]
        [C1Description("Chart2DArea.MarginRight", "The right margins of chart area in twips. -1 will allow for margin auto-positioning.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(PageUnitConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public double MarginRight
        {
            get
            {
                return _marginRight;
            }
            set
            {
                if (_marginRight == value)
                    return;
                _marginRight = value;
                OnPropertyChanged(c_MarginRight);
            }
        }

        /// <summary>
        /// Gets or sets top margin of the Chart2DArea in twips or -1 to use default calculated values.
        /// </summary>
        [DefaultValue(c_DefMarginTop)]
        [C1Description("Chart2DArea.MarginTop", "Gets or sets the top margin of chart area in twips. -1 will allow for margin auto-positioning.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(PageUnitConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public double MarginTop
        {
            get
            {
                return _marginTop;
            }
            set
            {
                if (_marginTop == value)
                    return;
                _marginTop = value;
                OnPropertyChanged(c_MarginTop);
            }
        }

        /// <summary>
        /// True only when the base part and every own value match their defaults and the style, all
        /// three axes and the plot area each report default. For example, MarginTop set to 0
        /// instead of -1 makes this false, as does a single changed property on AxisY2.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault && !_inverted &&
                    _marginBottom == c_DefMarginBottom && _marginLeft == c_DefMarginLeft && _marginRight == c_DefMarginRight && _marginTop == c_DefMarginTop &&
                    _style.IsDefault && _axisX.IsDefault && _axisY.IsDefault && _axisY2.IsDefault && _plotArea.IsDefault;
            }
        }

        /// <summary>
        /// Assigns certain properties of an input argument to the object me. Other properties are not changed.
        /// </summary>
        /// <param name="source">Source.</param>
        public override void AssignFrom(ChartObject source)
        {
            // The base part is copied even when the source is another kind of chart object; the
            // method then returns early and leaves the area-specific values unchanged.
            base.AssignFrom(source);

            Chart2DArea ca = source as Chart2DArea;
            if (ca == null)
                return;
            // Values are copied straight into the fields, so no change notifications are raised
            // for them here.
            _inverted = ca._inverted;
            _marginBottom = ca._marginBottom;
            _marginLeft = ca._marginLeft;
            _marginRight = ca._marginRight;
            _marginTop = ca._marginTop;
            // Child objects copy their contents in place, so the instances and the handlers
            // attached in Init are kept.
            _style.AssignFrom(ca._style);
            _axisX.AssignFrom(ca._axisX);
            _axisY.AssignFrom(ca._axisY);
            _axisY2.AssignFrom(ca._axisY2);
            _plotArea.AssignFrom(ca._plotArea);
        }

        /// <summary>
        /// A single table is shared by all instances; it is built once by the static initializer,
        /// and GetPropsTable returns it.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : ChartRect.PropsTable<Chart2DArea>
        {
            public PropsTable() : base()
            {
                // Each registration pairs a name with a writer and a reader; the scalar writers
                // also pass the default value. The readers assign fields directly, so loading
                // raises no change notifications.
                RegisterProp(c_Inverted, (w, o) => w.WriteBool(c_Inverted, o._inverted, c_DefInverted), (r, o) => o._inverted = r.ReadBool());
                RegisterProp(c_MarginBottom, (w, o) => w.WriteDouble(c_MarginBottom, o._marginBottom, c_DefMarginBottom), (r, o) => o._marginBottom = r.ReadDouble());
                RegisterProp(c_MarginLeft, (w, o) => w.WriteDouble(c_MarginLeft, o._marginLeft, c_DefMarginLeft), (r, o) => o._marginLeft = r.ReadDouble());
                RegisterProp(c_MarginRight, (w, o) => w.WriteDouble(c_MarginRight, o._marginRight, c_DefMarginRight), (r, o) => o._marginRight = r.ReadDouble());
                RegisterProp(c_MarginTop, (w, o) => w.WriteDouble(c_MarginTop, o._marginTop, c_DefMarginTop), (r, o) => o._marginTop = r.ReadDouble());

                // The style is written only when it differs from its defaults. The reader fills
                // the existing instance rather than creating a new one, so references and handlers
                // set up in Init survive a load.
                RegisterProp(c_Style, (w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); }, (r, o) => r.ReadObject(o._style));

                // Axes follow the same pattern, each keyed by its own name and read into the
                // instance built in Init.
                RegisterProp(c_AxisX, (w, o) => { if (o.ShouldSerializeAxisX()) w.WriteObject(c_AxisX, o._axisX); }, (r, o) => r.ReadObject(o._axisX));
                RegisterProp(c_AxisY, (w, o) => { if (o.ShouldSerializeAxisY()) w.WriteObject(c_AxisY, o._axisY); }, (r, o) => r.ReadObject(o._axisY));
                RegisterProp(c_AxisY2, (w, o) => { if (o.ShouldSerializeAxisY2()) w.WriteObject(c_AxisY2, o._axisY2); }, (r, o) => r.ReadObject(o._axisY2));

                // The plot area follows the same rule: it is written only when not default and
                // read into its existing instance.
                RegisterProp(c_PlotArea, (w, o) => { if (o.ShouldSerializePlotArea()) w.WriteObject(c_PlotArea, o._plotArea); }, (r, o) => r.ReadObject(o._plotArea));
            }
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Chart;
using Microsoft.AspNetCore.Components;
namespace C1.Blazor.Chart
{
    /// <summary>
    /// Represents an axis on a chart.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Axis : ComponentBase, IAxis, IStyleProvider
    {
        #region fields

        /// <summary>
        /// Numeric settings start as NaN, which means "not set": Min, Max and the units are then
        /// worked out from the data, and Origin and LogBase stay unapplied.
        /// </summary>
        double _labelAngle, _origin = Double.NaN, _min = Double.NaN, _max = Double.NaN, _majorUnit = Double.NaN, _minorUnit = Double.NaN, _logBase = Double.NaN;
        /// <summary>
        /// Axis line and labels are shown by default; gridlines, reversal and the first and last
        /// label flags start off.
        /// </summary>
        bool _axisLine = true, _labels = true, _reversed = false, _majorGrid = false, _minorGrid = false, _labelMin, _labelMax;
        int _groupLevel = 0;
        AxisLabelAlignment _labelAlignment;
        string _format = "", _title = "", _name = "";
        int _staggeredLines = 1;
        int _tickLength = 4;
        /// <summary>
        /// Minor tick marks default to the enum's first value, while major ticks default to
        /// Outside, so a new axis draws major ticks only.
        /// </summary>
        TickMark _minorTickMarks, _majorTickMarks = TickMark.Outside;

        TimeUnits _timeUnit;
        AxisType _axisType;
        OverlappingLabels _overlappingLabels;

        Position _position = Position.None;
        internal AxisRenderer _axrend;
        ChartStyle _style, _groupStyle, _majorGridStyle, _minorGridStyle, _tstyle;
        string _sStyle, _sGroupStyle, _sMajorGridStyle, _sMinorGridStyle, _sTitleStyle;
        object _dataSource;
        string _plotAreaName;
        double _dataMin, _dataMax;
        C1.Blazor.Chart.Interaction.AxisScrollbar _scrollBar;
        #endregion

        #region ctor
        /// <summary>
        /// Instantiates an axis.
        /// </summary>
        public Axis()
        {
            // Every style object raises PropertyChanged into Invalidate, so editing a single style
            // property redraws the chart. The string style setters swap in a newly parsed object
            // and do not attach this handler to it.
            _style = new ChartStyle();
            _style.PropertyChanged += (s, e) => Invalidate();
            _groupStyle = new ChartStyle();
            _groupStyle.PropertyChanged += (s, e) => Invalidate();
            // Major gridlines start at a 0.2 stroke width, so by default they draw much thinner
            // than the axis line.
            _majorGridStyle = new ChartStyle(nameof(Font)) { StrokeWidth = 0.2f };
            _majorGridStyle.PropertyChanged += (s, e) => Invalidate();
            _minorGridStyle = new ChartStyle(nameof(Font));
            _minorGridStyle.PropertyChanged += (s, e) => Invalidate();
            _tstyle = new ChartStyle();
            _tstyle.PropertyChanged += (s, e) => Invalidate();

            // The renderer is created last, after every style exists, because it is built from
            // this axis.
            _axrend = new AxisRenderer(this);
        }

        /// <summary>
        /// Converts a logical value from axis scale to pixels.
        /// </summary>
        public double Convert(double val) { return _axrend.Convert(val); }
        /// <summary>
        /// Converts a position in pixels to a logical value from axis scale.
        /// </summary>
        public double ConvertBack(double val) { return _axrend.ConvertBack(val); }
        #endregion

        #region object model
        /// <summary>
        /// Gets or sets the position of the axis (top, left, right, bottom or none).
        /// </summary>
        [DefaultValue(Position.Auto), Parameter]
        public Position Position { get { return _position; } set { if (_position != value) { _position = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets the axis type.
        /// </summary>
        [Parameter]
        public virtual AxisType AxisType { get { return _axisType; } set { _axisType = value; } }
        /// <summary>
        /// Gets or sets the axis origin.
        /// </summary>
        [DefaultValue(Double.NaN), Parameter]
        public double Origin { get { return _origin; } set { if (_origin != value) { _origin = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets a value indicating whether the axis should be reversed.
        /// </summary>
        [DefaultValue(false), Parameter]
        public bool Reversed { get { return _reversed; } set { if (_reversed != value) { _reversed = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets a value indicating whether the chart should display axis labels.
        /// </summary>
        [DefaultValue(true), Parameter]
        public bool Labels { get { return _labels; } set { if (_labels != value) { _labels = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets the angle to rotate axis labels (in degrees).
        /// </summary>
        [DefaultValue(0.0), Parameter]
        public double LabelAngle { get { return _labelAngle; } set { if (_labelAngle != value) { _labelAngle = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets whether to show the first label on the axis.
        /// </summary>
        public bool LabelMin { get { return _labelMin; } set { if (_labelMin != value) { _labelMin = value; Invalidate(); } } }

        /// <summary>
        /// Gets or sets whether to show the last label on the axis.
        /// </summary>
        public bool LabelMax { get { return _labelMax; } set { if (_labelMax != value) { _labelMax = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets the format to use for the axis labels.  
        /// </summary>
        [DefaultValue(""), Parameter]
        public string Format { get { return _format; } set { if (_format != value) { _format = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets a string used to specify an axis title.
        /// </summary>
        [DefaultValue(""), Parameter]
        public string Title { get { return _title; } set { if (_title != value) { _title = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets the length of the axis tick marks.
        /// </summary>
        [DefaultValue(4), Parameter]
        public int TickLength { get { return _tickLength; } set { if (_tickLength != value) { _tickLength = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets the style of the axis title.
        /// </summary>
        [Parameter]
        public string TitleStyle
        {
            get { return _sTitleStyle; }
            set
            {
                if (_sTitleStyle != value)
                {
                    _sTitleStyle = value;
                    // The parsed style replaces the earlier object, so any handler or edit made on
                    // the old title style is lost.
                    _tstyle = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets style of the axis major tick marks.
        /// </summary>
        [DefaultValue(TickMark.Outside), Parameter]
        public TickMark MajorTickMarks { get { return _majorTickMarks; } set { if (_majorTickMarks != value) { _majorTickMarks = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets a value indicating whether a major gridline should be shown for the axis.
        /// </summary>
        [DefaultValue(false), Parameter]
        public bool MajorGrid { get { return _majorGrid; } set { if (_majorGrid != value) { _majorGrid = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets the style of axis major gridlines.
        /// </summary>
        [Parameter]
        public string MajorGridStyle
        {
            get { return _sMajorGridStyle; }
            set
            {
                if (_sMajorGridStyle != value)
                {
                    _sMajorGridStyle = value;
                    // Replacing the object drops the PropertyChanged subscription made in the
                    // constructor, so later edits to this instance's properties do not trigger a
                    // redraw.
                    _majorGridStyle = ChartStyle.Parse(value);
                    Invalidate();
                }

            }
        }
        /// <summary>
        /// Gets or sets a value indicating an axis major unit. Natural breaks are used if this property is not explicitly set.
        /// </summary>
        [DefaultValue(Double.NaN), Parameter]
        public double MajorUnit { get { return _majorUnit; } set { if (_majorUnit != value) { _majorUnit = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets style of the axis minor tick marks.
        /// </summary>
        [DefaultValue(TickMark.None), Parameter]
        public TickMark MinorTickMarks { get { return _minorTickMarks; } set { if (_minorTickMarks != value) { _minorTickMarks = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets a value indicating whether a minor gridline should be shown for the axis.
        /// </summary>
        [DefaultValue(false), Parameter]
        public bool MinorGrid { get { return _minorGrid; } set { if (_minorGrid != value) { _minorGrid = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets the style of axis minor gridlines.
        /// </summary>
        [Parameter]
        public string MinorGridStyle
        {
            get { return _sMinorGridStyle; }
            set
            {
                if (_sMinorGridStyle != value)
                {
                    _sMinorGridStyle = value;
                    _minorGridStyle = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating an axis minor unit.
        /// </summary>
        [DefaultValue(Double.NaN), Parameter]
        public double MinorUnit { get { return _minorUnit; } set { if (_minorUnit != value) { _minorUnit = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets the time unit of the axis.
        /// </summary>
        public TimeUnits TimeUnit { get { return _timeUnit; } set { if (_timeUnit != value) { _timeUnit = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets the logarithm base to use with a logarithmic axis.
        /// The base must be greater than 1.0.
        /// </summary>
        [DefaultValue(Double.NaN), Parameter]
        public double LogBase
        {
            get { return _logBase; }
            set
            {
                if (_logBase != value)
                {
                    // Only a base above 1 is accepted. Because this check runs after the equality
                    // test, setting the value it already holds never throws. The setter cannot put
                    // NaN back; a NaN value fails the inequality test and passes the range check.
                    if (value <= 1.0) throw new Exception(Strings.MathUtilsExceptions.InvalidLogBase);
                    _logBase = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to render the axis line.
        /// </summary>
        [DefaultValue(true), Parameter]
        public bool AxisLine { get { return _axisLine; } set { if (_axisLine != value) { _axisLine = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets the alignment for Axis labels.
        /// </summary>
        [DefaultValue(AxisLabelAlignment.Center), Parameter]
        public AxisLabelAlignment LabelAlignment { get { return _labelAlignment; } set { if (_labelAlignment != value) { _labelAlignment = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets a value indicating the minimum value shown on this axis. Automatically calculated if not specified.
        /// </summary>
        [DefaultValue(Double.NaN), Parameter]
        public double Min 
        { get { return _min; }
            set 
            { if (_min != value) { _min = value; Invalidate(); } }
        }
        /// <summary>
        /// Gets or sets a value indicating the maximum value shown on this axis. Automatically calculated if not specified.
        /// </summary>
        [DefaultValue(Double.NaN), Parameter]
        public double Max 
        {
            get { return _max; }
            set
            { if(_max != value) { _max = value; Invalidate(); } }
        }
        /// <summary>
        /// Gets or sets the number of lines of labels to stagger the labels into.
        /// </summary>
        [DefaultValue(1), Parameter]
        public int StaggeredLines { get { return _staggeredLines; } set { if (_staggeredLines != value) { _staggeredLines = value; Invalidate(); } } }
        /// <summary>
        /// Gets or sets the style of the axis line.
        /// </summary>
        [Parameter]
        public string Style
        {
            get { return _sStyle; }
            set
            {
                if (_sStyle != value)
                {
                    _sStyle = value;
                    // Replaces the style object made in the constructor, and with it the
                    // PropertyChanged handler that the constructor attached.
                    _style = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the style of the axis group line.
        /// </summary>
        [Parameter]
        public string GroupStyle
        {
            get { return _sGroupStyle; }
            set
            {
                if (_sGroupStyle != value)
                {
                    _sGroupStyle = value;
                    _groupStyle = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets the actual minimum value for this axis.
        /// </summary>
        public double ActualMin { get { return _axrend.ActualMin; } }
        /// <summary>
        /// Gets the actual maximum value for this axis.
        /// </summary>
        public double ActualMax { get { return _axrend.ActualMax; } }
        /// <summary>
        /// Gets or sets a value indicating whether and how axis tick labels should wrap.
        /// </summary>
        [DefaultValue(OverlappingLabels.Auto), Parameter]
        public OverlappingLabels OverlappingLabels { get { return _overlappingLabels; } set { if (_overlappingLabels != value) { _overlappingLabels = value; Invalidate(); } } }
        /// <summary>
        /// A change here only triggers a redraw. The value is then read back as an IEnumerable
        /// through IAxis.ItemsSource, and anything that is not enumerable reads as null.
        /// </summary>
        public object DataSource { get { return _dataSource; } set { if (_dataSource != value) { _dataSource = value; Invalidate(); } } }
        private string _binding = "Value,Text";
        [DefaultValue("Value,Text")]
        public string Binding { get { return _binding; } set { if (_binding != value) { _binding = value; Invalidate(); } } }
        [Parameter]
        public string Name { get { return _name; } set { if (_name != value) { _name = value; Invalidate(); } } }
        [Parameter]
        public string PlotAreaName { get { return _plotAreaName; } set { if (_plotAreaName != value) { _plotAreaName = value; Invalidate(); } } }
        /// <summary>
        /// This is the raw data range from the most recent UpdateActualLimits call. It can differ
        /// from ActualMin and ActualMax, which come from the renderer.
        /// </summary>
        internal double DataMin => _dataMin;
        internal double DataMax => _dataMax;


        #endregion

        double IAxis.GetMin()
        {
            return _axrend.ActualMin;
        }

        double IAxis.GetMax()
        {
            return _axrend.ActualMax;
        }

        void Invalidate()
        {
            // An axis that has not been attached to a FlexChart yet has no chart to redraw, so
            // setting its properties does nothing visible until it is attached.
            var cht = Chart as FlexChart;
            cht?.Redraw();
        }
        bool IAxis.HasOrigin { get; set; }
        [Browsable(false)]
        _Size IAxis.DesiredSize { get; set; }

        internal List<IEnumerable<DoubleRange>> AxisGroupedLabels
        {
            get { return _axrend?.AxisGroupedLabels; }
            set
            {
                // The renderer is only told about a grouping when it is a different list instance.
                // Assigning the same list again does not cause a redraw.
                if (_axrend != null && _axrend.AxisGroupedLabels != value)
                {
                    _axrend.AxisGroupedLabels = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets the height of this <see cref="Axis"/> based on the provided render engine.
        /// </summary>
        /// <param name="engine">The current <see cref="IRenderEngine"/> to be used to calculate the height.</param>
        /// <returns>The height of this <see cref="Axis"/>.</returns>
        protected virtual double GetHeight(IRenderEngine engine, double maxWidth)
        {
            var h = _axrend.GetHeight(engine, maxWidth);
            // The scrollbar height is added to the axis height, so layout leaves room for both of
            // them.
            if (Scrollbar != null)
                h += Scrollbar.GetHeight();
            return h;
        }

        double IAxis.GetHeight(IRenderEngine engine, double maxWidth)
        {
            return GetHeight(engine, maxWidth);
        }
        [Browsable(false)]
        _Size IAxis.AnnoSize { get { return _axrend.AnnoSize; } set { _axrend.AnnoSize = value; } }

        void IAxis.Layout(_Rect axisRect, _Rect plotRect)
        {
            _axrend.Layout(axisRect, plotRect);
        }

        void IAxis.Render(IRenderEngine engine)
        {
            // The scrollbar is drawn after the axis, inside the axis rectangle that the renderer
            // has just laid out.
            _axrend.Render(engine);
            if (Scrollbar != null)
                Scrollbar.Render(engine, _axrend.AxisRect);
        }

        void IAxis.RenderPolar(IRenderEngine engine, IRadarChart radarChart)
        {
            _axrend.RenderPolar(engine, radarChart);
        }
        void IAxis.UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels, List<double> values)
        {
            // The raw limits are kept before the renderer works out the actual limits, so DataMin
            // and DataMax still hold the data range when Min and Max are set explicitly.
            _dataMin = dataMin;
            _dataMax = dataMax;
            _axrend.UpdateActualLimits(dataType, dataMin, dataMax, labels, values);
            if (Scrollbar != null)
            {
                // The scrollbar range is only seeded while it is still NaN. Once set, it keeps its
                // first values even when later data changes the axis limits.
                if (Double.IsNaN(Scrollbar.Min))
                    Scrollbar.Min = ActualMin;
                if (Double.IsNaN(Scrollbar.Max))
                    Scrollbar.Max = ActualMax;
            }
        }

        /// <summary>
        /// A reference to the chart that the axis belongs to.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public IChart Chart
        {
            get; set;
        }

        _Rect IAxis.Rect
        {
            get { return _axrend.AxisRect; }
        }

        string IAxis.FormatValue(double value)
        {
            return _axrend.FormatValue(value);
        }

        void IAxis.SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
        {
            _axrend.SetCustomConversion(convert, convertBack);
        }

        Dictionary<double, string> IAxis.CustomLabels
        {
            get { return _axrend.CustomLabels; }
            set { _axrend.CustomLabels = value; }
        }

        IEnumerable IAxis.ItemsSource
        {
            get { return this.DataSource as IEnumerable; }
        }

        List<double> IAxis.GetValues()
        {
            return _axrend.GetValues();
        }

        string IAxis.PlotAreaName
        {
            get
            {
                return PlotAreaName;
            }
        }

        _Style IStyleProvider.GetStyle(string name)
        {
            // style for FlexChart level
            _Style s = null;
            // A name starting with an underscore returns only the axis's own style, with no chart
            // defaults merged in. An underscore name not listed here returns null.
            if (name != null && name.StartsWith("_"))
            {
                if (name == "_MajorGrid")
                    s = _majorGridStyle.ToStyle();
                else if (name == "_MinorGrid")
                    s = _minorGridStyle.ToStyle();
                else if (name == "_Title")
                    s = _tstyle.ToStyle();
                else if (name == "_")
                    s = _style.ToStyle();
            }
            else
            {
                // Cast to FlexChartBase; an axis whose Chart is of another type throws here, and
                // so does one with no chart at all.
                _style.ConpleteFont(((FlexChartBase)Chart).chartStyle);
                _Style cs = ((IStyleProvider)Chart).GetStyle(null);
                s = _style.ToStyle();
                if (name == "MajorGrid")
                {
                    var style = _majorGridStyle.ToStyle().Combine(s);
                    // The chart's stroke is used at alpha 64 out of 255 (about a quarter opaque)
                    // only when neither the gridline style nor the axis style gives a stroke. For
                    // example, an opaque red chart stroke becomes a faint red grid.
                    if (style.Stroke == null && s.Stroke == null && cs.Stroke is int)
                    {
                        Color c = Color.FromArgb((int)cs.Stroke);
                        style.Stroke = Color.FromArgb(64, c).ToArgb();
                    }
                    // Merge order goes gridline style, then axis style, then chart style. This
                    // assumes Combine keeps values already set and fills only the gaps, so the
                    // most specific style wins.
                    s = style.Combine(cs);
                }
                else if (name == "MinorGrid")
                    s = _minorGridStyle.ToStyle().Combine(s).Combine(((IStyleProvider)Chart).GetStyle(null));
                else if (name == "Title")
                {
                    _tstyle.ConpleteFont(((FlexChartBase)Chart).chartStyle);
                    s = _tstyle.ToStyle().Combine(s).Combine(((IStyleProvider)Chart).GetStyle(null));
                }
                else if (name == null)
                    s = s.Combine(((IStyleProvider)Chart).GetStyle(null));
            }
            return s;
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // own _Major, _Minor, _Title and _Axis styles
            if (name != null && name.StartsWith("_"))
            {
                // style for FlexChart level
                if (style == null)
                    style = new _Style();
                if (name == "_MajorGrid")
                    _majorGridStyle.FromStyle(style);
                else if (name == "_MinorGrid")
                    _minorGridStyle.FromStyle(style);
                else if (name == "_Title")
                    _tstyle.FromStyle(style);
                else if (name == "_")
                    _style.FromStyle(style);
            }
            else
            {
                // Only underscore-prefixed names can be written; any other name throws.
                throw new NotImplementedException();
            }
        }
        _Style IAxis.GetGroupStyle()
        {
            // This checks the style string, not the parsed object, so a group style set only
            // through SetGroupStyle stays hidden until GroupStyle has been assigned.
            if (GroupStyle != null)
                return _groupStyle.ToStyle();
            return null;
        }
        void IAxis.SetGroupStyle(_Style style)
        {
            _groupStyle.FromStyle(style);
        }

        string _groupNames, _itemsPath;
        [DefaultValue(null)]
        public string GroupNames
        {
            get { return _groupNames; }
            set
            {
                // Unlike the other setters, this one always clears the cached grouped labels and
                // redraws, even when the value has not changed.
                _groupNames = value;
                if (_axrend != null)
                    _axrend.AxisGroupedLabels = null;
                Invalidate();
            }
        }
        [DefaultValue(null)]
        public string GroupItemsPath
        {
            get { return _itemsPath; }
            set
            {
                _itemsPath = value;
                if (_axrend != null)
                    _axrend.AxisGroupedLabels = null;
                Invalidate();
            }
        }

        internal ChartType? ChartType
        {
            get
            {
                if (_axrend != null)
                    return _axrend.ChartType;
                return null;
            }
            set
            {
                if (_axrend != null)
                {
                    var ct = _axrend.ChartType;
                    // The renderer's chart type is only written when it actually changes, and no
                    // redraw is triggered.
                    if (ct != value)
                        _axrend.ChartType = value;
                }
            }
        }
        void IAxis.SetChartType(ChartType? type)
        {
            if (_axrend != null)
                _axrend.ChartType = type;
        }

        AxisGroupSeparator _groupSeparator;
        public AxisGroupSeparator GroupSeparator
        {
            get { return _groupSeparator; }
            set
            {
                if (_groupSeparator != value)
                {
                    _groupSeparator = value;
                    Invalidate();
                }
            }
        }

        IAxisGroupProvider _groupProvider;
        public IAxisGroupProvider GroupProvider
        {
            get { return _groupProvider; }
            set
            {
                if (_groupProvider != value)
                {
                    _groupProvider = value;
                    Invalidate();
                }
            }
        }
        AxisLabelAlignment _groupTitleAlignment;
        public AxisLabelAlignment GroupTitleAlignment
        {
            get { return _groupTitleAlignment; }
            set
            {
                if (_groupTitleAlignment != value)
                {
                    _groupTitleAlignment = value;
                    Invalidate();
                }
            }
        }
        public int GroupVisibilityLevel
        {
            get { return _groupLevel; }
            set
            {
                if (_groupLevel != value)
                {
                    _groupLevel = value;
                    Invalidate();
                }
            }
        }

        [Parameter]
        public Interaction.AxisScrollbar Scrollbar 
        {
            get { return _scrollBar; }
            set 
            {
                if(_scrollBar!=value)
                {
                    _scrollBar = value;
                    // The new scrollbar is linked back to this axis. A scrollbar that is replaced
                    // keeps its old link, and changing the scrollbar does not redraw.
                    if (_scrollBar != null)
                        _scrollBar.Axis = this;
                }
            }
        }

        object parent;
        [CascadingParameter]
        object Parent
        {
            get { return parent; }
            set
            {
                if (parent != value)
                {
                    parent = value;

                    if (parent is FlexChart chart)
                    {
                        // The first X or Y axis declared inside a chart replaces the chart's
                        // default axis only if that default is not already in Axes. Later axes of
                        // the same type are added as extra axes.
                        if (AxisType == AxisType.X && !chart.Axes.Contains(chart.AxisX))
                            chart.AxisX = this;
                        else if (AxisType == AxisType.Y && !chart.Axes.Contains(chart.AxisY))
                            chart.AxisY = this;

                        // Chart is set before the axis is added to Axes, so anything reacting to
                        // the add can already reach the chart through this axis.
                        Chart = chart;
                        chart.Axes.Add(this);
                    }
                }
            }
        }
    }
}

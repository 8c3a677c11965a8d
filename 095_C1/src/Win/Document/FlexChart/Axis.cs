using System;
using System.Collections;
using C1.Chart;
using WFC = C1.Chart;

namespace C1.Win.Document.FlexChart
{
    /// <summary>
    /// Defines an axis for the <see cref="Chart"/>. You can access it using <see cref="Chart.AxisX"/> and <see cref="Chart.AxisY"/> properties.
    /// </summary>
    public class Axis : OwnedObject, C1.Chart.IAxis, IStyleProvider
    {
        /// <summary>
        /// The defaults below mirror the field initializers; NaN marks a value as unset so the
        /// renderer picks it automatically.
        /// </summary>
        private const double c_DefOrigin = double.NaN;
        private const double c_DefMin = double.NaN;
        private const double c_DefMax = double.NaN;
        private const double c_DefMajorUnit = double.NaN;
        private const WFC.Position c_DefPosition = WFC.Position.Auto;
        private const double c_DefLabelAngle = 0d;
        private const bool c_DefReversed = false;
        private const bool c_DefLabels = true;
        private const bool c_DefMajorGrid = false;
        private const bool c_DefMinorGrid = false;
        private const WFC.AxisLabelAlignment c_DefLabelAlignment = default;
        private const double c_DefMinorUnit = double.NaN;
        private const double c_DefLogBase = double.NaN;
        private const WFC.TickMark c_DefMinorTickMarks = WFC.TickMark.None;
        private const bool c_DefAxisLine = false;
        private const WFC.TickMark c_DefMajorTickMarks = WFC.TickMark.None;
        private const WFC.OverlappingLabels c_DefOverlappingLabels = default;

        private double _origin = double.NaN;
        private double _min = double.NaN;
        private double _max = double.NaN;
        private double _majorUnit = double.NaN;
        private WFC.Position _position = WFC.Position.Auto;
        private double _labelAngle;
        private bool _reversed;
        private bool _labels = true;
        private bool _majorGrid;
        private bool _minorGrid;
        private double _minorUnit = double.NaN;
        private double _logBase = double.NaN;
        private bool _axisLine;
        private string _format;
        private string _title;
        private WFC.AxisLabelAlignment _labelAlignment;

        private ChartStyle _style = new ChartStyle();
        private WFC.TickMark _majorTickMarks;
        private ChartStyle _majorGridStyle = new ChartStyle();
        private WFC.TickMark _minorTickMarks;
        private ChartStyle _minorGridStyle = new ChartStyle();
        private ChartStyle _titleStyle = new ChartStyle();
        private WFC.OverlappingLabels _overlappingLabels;

        private WFC.AxisRenderer _renderer;
        /// <summary>
        /// Created lazily on first use and then kept, so the renderer's layout state carries from
        /// Layout through Render and hit testing.
        /// </summary>
        internal WFC.AxisRenderer Renderer
        {
            get
            {
                if (_renderer == null)
                {
                    _renderer = new WFC.AxisRenderer(this);
                }
                return _renderer;
            }
        }


        /// <summary>
        /// Assigns all of the properties of the axis from that of a specified object.
        /// </summary>
        /// <param name="source">The object from which to take the new property values.</param>
        public override void AssignFrom(object source)
        {
            // Anything that is not an Axis is ignored, leaving this axis unchanged.
            if (!(source is Axis src))
                return;

            _origin = src._origin;
            _min = src._min;
            _max = src._max;
            _majorUnit = src._majorUnit;

            _minorUnit = src._minorUnit;
            _logBase = src._logBase;

            _labelAngle = src._labelAngle;
            _reversed = src._reversed;
            _axisLine = src._axisLine;
            _labels = src._labels;

            _majorGrid = src._majorGrid;
            _minorGrid = src._minorGrid;

            _format = src._format;
            _title = src._title;

            _labelAlignment = src._labelAlignment;

            _majorTickMarks = src._majorTickMarks;
            _minorTickMarks = src._minorTickMarks;

            _position = src._position;

            _overlappingLabels = src._overlappingLabels;

            // Styles are copied into the existing ChartStyle instances rather than shared, so
            // later edits to the source do not affect this axis.
            _style.AssignFrom(src._style);
            _majorGridStyle.AssignFrom(src._majorGridStyle);
            _minorGridStyle.AssignFrom(src._minorGridStyle);
            _titleStyle.AssignFrom(src._titleStyle);
        }

        /// <summary>
        /// Create a new instance of the <see cref="Axis"/> class.
        /// </summary>
        public override object CreateSame()
        {
            return new Axis();
        }

        /// <summary>
        /// Gets a reference to the <see cref="Chart"/> object which owns this axis.
        /// </summary>
        public Chart Owner
        {
            get { return (Chart)base.Owner; }
            internal set { base.Owner = value; }
        }

        /// <summary>
        /// Gets or sets the available tick marks for major units.
        /// </summary>
        public WFC.TickMark MajorTickMarks
        {
            get
            {
                return _majorTickMarks;
            }
            set
            {
                _majorTickMarks = value;
            }
        }


        /// <summary>
        /// Gets or sets the position of the axis in the control. 
        /// </summary>
        public WFC.Position Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="ChartStyle"/> that defines the style of the axis.
        /// </summary>
        public ChartStyle Style
        {
            get
            {
                return _style;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating where the <see cref="Axis"/> itself is drawn.
        /// </summary>
        public double Origin
        {
            get
            {
                return _origin;
            }
            set
            {
                _origin = value;
            }
        }


        /// <summary>
        /// Gets or sets the axis maximum value.
        /// </summary>
        public double Max
        {
            get
            {
                return _max;
            }
            set
            {
                _max = value;
            }
        }


        /// <summary>
        /// Gets or sets the axis minimum value.
        /// </summary>
        public double Min
        {
            get
            {
                return _min;
            }
            set
            {
                _min = value;
            }
        }


        /// <summary>
        /// Gets or sets a value that indicates whether the axis values should be reversed.
        /// </summary>
        public bool Reversed
        {
            get
            {
                return _reversed;
            }
            set
            {
                _reversed = value;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the axis should display any label.
        /// </summary>
        public bool Labels
        {
            get
            {
                return _labels;
            }
            set
            {
                _labels = value;
            }
        }


        /// <summary>
        /// Gets or sets the axis labels angle rotation.
        /// </summary>
        public double LabelAngle
        {
            get
            {
                return _labelAngle;
            }
            set
            {
                _labelAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the format of the axis labels.
        /// </summary>
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                _format = value;
            }
        }

        /// <summary>
        /// Gets or sets the axis header.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="ChartStyle"/> that defines the style of the axis header.
        /// </summary>
        public ChartStyle TitleStyle
        {
            get
            {
                return _titleStyle;
            }
        }

        /// <summary>
        /// Gets or sets the visibility of major grid lines.
        /// </summary>
        public bool MajorGrid
        {
            get
            {
                return _majorGrid;
            }
            set
            {
                _majorGrid = value;
            }
        }


        /// <summary>
        /// Gets a <see cref="ChartStyle"/> that defines the style of the major grid lines.
        /// </summary>
        public ChartStyle MajorGridStyle
        {
            get
            {
                return _majorGridStyle;
            }
        }


        /// <summary>
        /// Gets or sets the value interval between major ticks and labels
        /// </summary>
        public double MajorUnit
        {
            get
            {
                return _majorUnit;
            }
            set
            {
                _majorUnit = value;
            }
        }

        /// <summary>
        /// Gets or sets the available tick marks for minor units.
        /// </summary>
        public WFC.TickMark MinorTickMarks
        {
            get
            {
                return _minorTickMarks;
            }
            set
            {
                _minorTickMarks = value;
            }
        }



        /// <summary>
        /// Gets or sets the visibility of minor grid lines.
        /// </summary>
        public bool MinorGrid
        {
            get
            {
                return _minorGrid;
            }
            set
            {
                _minorGrid = value;
            }
        }



        /// <summary>
        /// Gets a <see cref="ChartStyle"/> that defines the style of the minor grid lines.
        /// </summary>
        public ChartStyle MinorGridStyle
        {
            get
            {
                return _minorGridStyle;
            }
        }

        /// <summary>
        /// Gets or sets the grid and labels frequency.
        /// </summary>
        public double MinorUnit
        {
            get
            {
                return _minorUnit;
            }
            set
            {
                _minorUnit = value;
            }
        }

        /// <summary>
        /// Gets or sets the logarithmic base.
        /// </summary>
        public double LogBase
        {
            get
            {
                return _logBase;
            }
            set
            {
                _logBase = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axis line should be visible.
        /// </summary>
        public bool AxisLine
        {
            get
            {
                return _axisLine;
            }
            set
            {
                _axisLine = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the axis labels.
        /// </summary>
        public WFC.AxisLabelAlignment LabelAlignment
        {
            get
            {
                return _labelAlignment;
            }
            set
            {
                _labelAlignment = value;
            }
        }

        public WFC.OverlappingLabels OverlappingLabels
        {
            get
            {
                return _overlappingLabels;
            }
            set
            {
                _overlappingLabels = value;
            }
        }

        //----------------------------------------
        #region internal implementation
        WFC._Style IStyleProvider.GetStyle(string name)
        {
            // Every style returned here falls back to the owning chart's base style, so an Axis
            // without an Owner cannot resolve styles.
            var owner = ((IStyleProvider)Owner).GetStyle(null);
            var style = Style.ToStyle();
            if (name == "MajorGrid")
            {
                var result = MajorGridStyle.ToStyle().Combine(style);
                // With no explicit major grid stroke, the chart's foreground color is reused at
                // alpha 0x40 (about a quarter opacity), so grid lines come out fainter than the
                // axis line.
                if (result.Stroke == null && owner.Stroke is int x)
                {
                    var color = C1.Win.Interop.C1Colors.FromArgb(x);
                    result.Stroke = C1.Win.Interop.C1Colors.ToArgb(0x40, color.R, color.G, color.B);
                }
                // The tinted stroke is set before combining with the owner, so it takes precedence
                // over the owner's full-opacity stroke.
                return result.Combine(owner);
            }
            else if (name == "MinorGrid")
            {
                return MinorGridStyle.ToStyle().Combine(style).Combine(owner);
            }
            else if (name == "Title")
            {
                return TitleStyle.ToStyle().Combine(style).Combine(owner);
            }
            else if (string.IsNullOrEmpty(name))
            {
                return style.Combine(owner);
            }

            // Unknown style names yield null so the caller can fall back to its own defaults.
            return null;
        }

        void IStyleProvider.SetStyle(WFC._Style style, string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The axis is never data bound; values come only from the series.
        /// </summary>
        string WFC.IAxis.Binding => null;

        IEnumerable WFC.IAxis.ItemsSource => null;

        double WFC.IAxis.Convert(double val)
        {
            return Renderer.Convert(val);
        }

        double WFC.IAxis.ConvertBack(double val)
        {
            return Renderer.ConvertBack(val);
        }

        double WFC.IAxis.GetMin()
        {
            return Renderer.ActualMin;
        }

        double WFC.IAxis.GetMax()
        {
            return Renderer.ActualMax;
        }

        double WFC.IAxis.GetHeight(WFC.IRenderEngine engine, double maxWidth)
        {
            return Renderer.GetHeight(engine, maxWidth);
        }

        void WFC.IAxis.Layout(WFC._Rect axisRect, WFC._Rect plotRect)
        {
            Renderer.Layout(axisRect, plotRect);
        }

        void WFC.IAxis.Render(WFC.IRenderEngine engine)
        {
            Renderer.Render(engine);
        }

        void WFC.IAxis.RenderPolar(WFC.IRenderEngine engine, WFC.IRadarChart radarChart)
        {
            Renderer.RenderPolar(engine, radarChart);
        }

        void WFC.IAxis.UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, System.Collections.Generic.List<string> labels, System.Collections.Generic.List<double> values)
        {
            Renderer.UpdateActualLimits(dataType, dataMin, dataMax, labels, values);
        }

        string WFC.IAxis.FormatValue(double value)
        {
            return Renderer.FormatValue(value);
        }

        void WFC.IAxis.SetCustomConversion(System.Func<double, double, double, double> convert, System.Func<double, double, double, double> convertBack)
        {
            Renderer.SetCustomConversion(convert, convertBack);
        }

        System.Collections.Generic.List<double> WFC.IAxis.GetValues()
        {
            return Renderer.GetValues();
        }

        WFC.Position WFC.IAxis.Position => _position;

        WFC.AxisType WFC.IAxis.AxisType
        {
            // Any axis other than the chart's AxisX is reported as Y, including one whose Owner is
            // not this chart.
            get { return Owner.AxisX != this ? WFC.AxisType.Y : WFC.AxisType.X; }
        }

        double WFC.IAxis.Origin => _origin;

        bool WFC.IAxis.Reversed => _reversed;

        bool WFC.IAxis.Labels => _labels;

        WFC.TickMark WFC.IAxis.MajorTickMarks => _majorTickMarks;

        bool WFC.IAxis.MajorGrid => _majorGrid;

        double WFC.IAxis.MajorUnit => _majorUnit;

        WFC.TickMark WFC.IAxis.MinorTickMarks => _minorTickMarks;

        bool WFC.IAxis.MinorGrid => _minorGrid;

        double WFC.IAxis.MinorUnit => _minorUnit;

        double WFC.IAxis.LogBase => _logBase;

        bool WFC.IAxis.AxisLine => _axisLine;

        WFC.AxisLabelAlignment WFC.IAxis.LabelAlignment => _labelAlignment;

        double WFC.IAxis.LabelAngle => _labelAngle;

        double WFC.IAxis.Min => _min;

        double WFC.IAxis.Max => _max;

        string WFC.IAxis.Format => _format;

        string WFC.IAxis.Title => _title;

        /// <summary>
        /// Labels are always drawn on a single line; there is no staggering.
        /// </summary>
        int WFC.IAxis.StaggeredLines => 1;

        WFC.OverlappingLabels WFC.IAxis.OverlappingLabels => _overlappingLabels;

        WFC._Size WFC.IAxis.AnnoSize
        {
            get { return Renderer.AnnoSize; }
            set { Renderer.AnnoSize = value; }
        }

        bool WFC.IAxis.HasOrigin { get; set; }

        WFC._Size WFC.IAxis.DesiredSize { get; set; }

        /// <summary>
        /// The owning chart is fixed by Owner, so setting it through the interface throws.
        /// </summary>
        WFC.IChart WFC.IAxis.Chart
        {
            get { return Owner; }
            set { throw new NotSupportedException(); }
        }

        WFC._Rect WFC.IAxis.Rect
        {
            get { return Renderer.AxisRect; }
        }

        System.Collections.Generic.Dictionary<double, string> WFC.IAxis.CustomLabels { get; set; }

        string WFC.IAxis.PlotAreaName => null;

        void WFC.IAxis.SetChartType(WFC.ChartType? chartType)
        {
        }

        WFC._Style WFC.IAxis.GetGroupStyle()
        {
            return null;
        }

        void WFC.IAxis.SetGroupStyle(WFC._Style style)
        {
        }

        string WFC.IAxis.GroupNames { get; set; }

        string WFC.IAxis.GroupItemsPath { get; set; }

        WFC.AxisGroupSeparator WFC.IAxis.GroupSeparator { get; set; }

        WFC.IAxisGroupProvider WFC.IAxis.GroupProvider { get; set; }

        WFC.AxisLabelAlignment WFC.IAxis.GroupTitleAlignment { get; set; }

        /// <summary>
        /// Group levels are not supported: this always reads zero and writes are ignored.
        /// </summary>
        int WFC.IAxis.GroupVisibilityLevel { get => 0; set { } }

        /// <summary>
        /// The tick length is fixed at 4 and any assigned value is discarded.
        /// </summary>
        int WFC.IAxis.TickLength { get => 4; set { } }

        bool WFC.IAxis.LabelMin { get; set; }

        bool WFC.IAxis.LabelMax { get; set; }

        WFC.TimeUnits WFC.IAxis.TimeUnit { get; set; }

        #endregion internal implementation
    }
}

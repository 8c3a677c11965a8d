using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using C1.Chart;
using BELVIVAN.Chart.Interaction;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// An axis of a <see cref="FlexChart"/> (its <see cref="FlexChart.AxisX"/> and <see cref="FlexChart.AxisY"/>, or a
    /// series' own axes). The settings are dependency properties; a change redraws the chart. Layout, scale
    /// and drawing are the engine's (<see cref="AxisRenderer"/>), which reads the axis through <see cref="IAxis"/>.
    /// </summary>
    public class Axis : DependencyObject, IAxis, IStyleProvider
    {
        internal AxisRenderer _axrend;
        private AxisType _axisType;
        private C1AxisScrollbar _scrollbar;
        private double _dataMin, _dataMax;
        // Whether Min / Max were last set by a behaviour (InnerUpdating) rather than by the user, and the range the
        // axis showed when last laid out with the user's Min and Max.
        private bool _innerMin, _innerMax;
        private double _initMin = double.NaN, _initMax = double.NaN;

        /// <summary>Initializes a new axis.</summary>
        public Axis()
        {
            _axrend = new AxisRenderer(this);
        }

        /// <summary>Identifies the <see cref="Position"/> dependency property.</summary>
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            "Position", typeof(Position), typeof(Axis), new PropertyMetadata(Position.Auto, OnPropertyChanged));

        /// <summary>Gets or sets the position of the axis (left, right, top, bottom, auto or none).</summary>
        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>Identifies the <see cref="Origin"/> dependency property.</summary>
        public static readonly DependencyProperty OriginProperty = DependencyProperty.Register(
            "Origin", typeof(double), typeof(Axis), new PropertyMetadata(double.NaN, OnPropertyChanged));

        /// <summary>Gets or sets the value where the other axis crosses this one; NaN leaves it at the edge.</summary>
        public double Origin
        {
            get { return (double)GetValue(OriginProperty); }
            set { SetValue(OriginProperty, value); }
        }

        /// <summary>Identifies the <see cref="Reversed"/> dependency property.</summary>
        public static readonly DependencyProperty ReversedProperty = DependencyProperty.Register(
            "Reversed", typeof(bool), typeof(Axis), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>Gets or sets whether the axis runs from its maximum to its minimum.</summary>
        public bool Reversed
        {
            get { return (bool)GetValue(ReversedProperty); }
            set { SetValue(ReversedProperty, value); }
        }

        /// <summary>Identifies the <see cref="Labels"/> dependency property.</summary>
        public static readonly DependencyProperty LabelsProperty = DependencyProperty.Register(
            "Labels", typeof(bool), typeof(Axis), new PropertyMetadata(true, OnPropertyChanged));

        /// <summary>Gets or sets whether the axis shows labels.</summary>
        public bool Labels
        {
            get { return (bool)GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }
        }

        /// <summary>Identifies the <see cref="LabelAngle"/> dependency property.</summary>
        public static readonly DependencyProperty LabelAngleProperty = DependencyProperty.Register(
            "LabelAngle", typeof(double), typeof(Axis), new PropertyMetadata(0.0, OnPropertyChanged));

        /// <summary>Gets or sets the rotation of the labels, in degrees.</summary>
        public double LabelAngle
        {
            get { return (double)GetValue(LabelAngleProperty); }
            set { SetValue(LabelAngleProperty, value); }
        }

        /// <summary>Identifies the <see cref="LabelMin"/> dependency property.</summary>
        public static readonly DependencyProperty LabelMinProperty = DependencyProperty.Register(
            "LabelMin", typeof(bool), typeof(Axis), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>Gets or sets whether a label is shown at the axis minimum.</summary>
        public bool LabelMin
        {
            get { return (bool)GetValue(LabelMinProperty); }
            set { SetValue(LabelMinProperty, value); }
        }

        /// <summary>Identifies the <see cref="LabelMax"/> dependency property.</summary>
        public static readonly DependencyProperty LabelMaxProperty = DependencyProperty.Register(
            "LabelMax", typeof(bool), typeof(Axis), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>Gets or sets whether a label is shown at the axis maximum.</summary>
        public bool LabelMax
        {
            get { return (bool)GetValue(LabelMaxProperty); }
            set { SetValue(LabelMaxProperty, value); }
        }

        /// <summary>Identifies the <see cref="LabelAlignment"/> dependency property.</summary>
        public static readonly DependencyProperty LabelAlignmentProperty = DependencyProperty.Register(
            "LabelAlignment", typeof(AxisLabelAlignment), typeof(Axis), new PropertyMetadata(AxisLabelAlignment.Center, OnPropertyChanged));

        /// <summary>Gets or sets the alignment of the labels.</summary>
        public AxisLabelAlignment LabelAlignment
        {
            get { return (AxisLabelAlignment)GetValue(LabelAlignmentProperty); }
            set { SetValue(LabelAlignmentProperty, value); }
        }

        /// <summary>Identifies the <see cref="Format"/> dependency property.</summary>
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            "Format", typeof(string), typeof(Axis), new PropertyMetadata("", OnPropertyChanged));

        /// <summary>Gets or sets the format string of the labels.</summary>
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>Identifies the <see cref="Title"/> dependency property.</summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(Axis), new PropertyMetadata("", OnPropertyChanged));

        /// <summary>Gets or sets the title of the axis.</summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>Identifies the <see cref="TitleStyle"/> dependency property.</summary>
        public static readonly DependencyProperty TitleStyleProperty = DependencyProperty.Register(
            "TitleStyle", typeof(ChartStyle), typeof(Axis), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>Gets or sets the style of the title.</summary>
        public ChartStyle TitleStyle
        {
            get { return (ChartStyle)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }

        /// <summary>Identifies the <see cref="TickLength"/> dependency property.</summary>
        public static readonly DependencyProperty TickLengthProperty = DependencyProperty.Register(
            "TickLength", typeof(int), typeof(Axis), new PropertyMetadata(4, OnPropertyChanged));

        /// <summary>Gets or sets the length of the tick marks, in pixels.</summary>
        public int TickLength
        {
            get { return (int)GetValue(TickLengthProperty); }
            set { SetValue(TickLengthProperty, value); }
        }

        /// <summary>Identifies the <see cref="MajorTickMarks"/> dependency property.</summary>
        public static readonly DependencyProperty MajorTickMarksProperty = DependencyProperty.Register(
            "MajorTickMarks", typeof(TickMark), typeof(Axis), new PropertyMetadata(TickMark.Outside, OnPropertyChanged));

        /// <summary>Gets or sets where the major tick marks are drawn.</summary>
        public TickMark MajorTickMarks
        {
            get { return (TickMark)GetValue(MajorTickMarksProperty); }
            set { SetValue(MajorTickMarksProperty, value); }
        }

        /// <summary>Identifies the <see cref="MajorGrid"/> dependency property.</summary>
        public static readonly DependencyProperty MajorGridProperty = DependencyProperty.Register(
            "MajorGrid", typeof(bool), typeof(Axis), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>Gets or sets whether major grid lines are drawn.</summary>
        public bool MajorGrid
        {
            get { return (bool)GetValue(MajorGridProperty); }
            set { SetValue(MajorGridProperty, value); }
        }

        /// <summary>Identifies the <see cref="MajorGridStyle"/> dependency property.</summary>
        public static readonly DependencyProperty MajorGridStyleProperty = DependencyProperty.Register(
            "MajorGridStyle", typeof(ChartStyle), typeof(Axis), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>Gets or sets the style of the major grid lines.</summary>
        public ChartStyle MajorGridStyle
        {
            get { return (ChartStyle)GetValue(MajorGridStyleProperty); }
            set { SetValue(MajorGridStyleProperty, value); }
        }

        /// <summary>Identifies the <see cref="MajorUnit"/> dependency property.</summary>
        public static readonly DependencyProperty MajorUnitProperty = DependencyProperty.Register(
            "MajorUnit", typeof(double), typeof(Axis), new PropertyMetadata(double.NaN, OnPropertyChanged));

        /// <summary>Gets or sets the step between major ticks; NaN works it out from the data.</summary>
        public double MajorUnit
        {
            get { return (double)GetValue(MajorUnitProperty); }
            set { SetValue(MajorUnitProperty, value); }
        }

        /// <summary>Identifies the <see cref="MinorTickMarks"/> dependency property.</summary>
        public static readonly DependencyProperty MinorTickMarksProperty = DependencyProperty.Register(
            "MinorTickMarks", typeof(TickMark), typeof(Axis), new PropertyMetadata(TickMark.None, OnPropertyChanged));

        /// <summary>Gets or sets where the minor tick marks are drawn.</summary>
        public TickMark MinorTickMarks
        {
            get { return (TickMark)GetValue(MinorTickMarksProperty); }
            set { SetValue(MinorTickMarksProperty, value); }
        }

        /// <summary>Identifies the <see cref="MinorGrid"/> dependency property.</summary>
        public static readonly DependencyProperty MinorGridProperty = DependencyProperty.Register(
            "MinorGrid", typeof(bool), typeof(Axis), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>Gets or sets whether minor grid lines are drawn.</summary>
        public bool MinorGrid
        {
            get { return (bool)GetValue(MinorGridProperty); }
            set { SetValue(MinorGridProperty, value); }
        }

        /// <summary>Identifies the <see cref="MinorGridStyle"/> dependency property.</summary>
        public static readonly DependencyProperty MinorGridStyleProperty = DependencyProperty.Register(
            "MinorGridStyle", typeof(ChartStyle), typeof(Axis), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>Gets or sets the style of the minor grid lines.</summary>
        public ChartStyle MinorGridStyle
        {
            get { return (ChartStyle)GetValue(MinorGridStyleProperty); }
            set { SetValue(MinorGridStyleProperty, value); }
        }

        /// <summary>Identifies the <see cref="MinorUnit"/> dependency property.</summary>
        public static readonly DependencyProperty MinorUnitProperty = DependencyProperty.Register(
            "MinorUnit", typeof(double), typeof(Axis), new PropertyMetadata(double.NaN, OnPropertyChanged));

        /// <summary>Gets or sets the step between minor ticks; NaN works it out from the data.</summary>
        public double MinorUnit
        {
            get { return (double)GetValue(MinorUnitProperty); }
            set { SetValue(MinorUnitProperty, value); }
        }

        /// <summary>Identifies the <see cref="TimeUnit"/> dependency property.</summary>
        public static readonly DependencyProperty TimeUnitProperty = DependencyProperty.Register(
            "TimeUnit", typeof(TimeUnits), typeof(Axis), new PropertyMetadata(TimeUnits.Day, OnPropertyChanged));

        /// <summary>Gets or sets the time unit of a date axis.</summary>
        public TimeUnits TimeUnit
        {
            get { return (TimeUnits)GetValue(TimeUnitProperty); }
            set { SetValue(TimeUnitProperty, value); }
        }

        /// <summary>Identifies the <see cref="AxisLine"/> dependency property.</summary>
        public static readonly DependencyProperty AxisLineProperty = DependencyProperty.Register(
            "AxisLine", typeof(bool), typeof(Axis), new PropertyMetadata(true, OnPropertyChanged));

        /// <summary>Gets or sets whether the axis line is drawn.</summary>
        public bool AxisLine
        {
            get { return (bool)GetValue(AxisLineProperty); }
            set { SetValue(AxisLineProperty, value); }
        }

        /// <summary>Identifies the <see cref="Min"/> dependency property.</summary>
        public static readonly DependencyProperty MinProperty = DependencyProperty.Register(
            "Min", typeof(double), typeof(Axis), new PropertyMetadata(double.NaN, OnRangePropertyChanged));

        /// <summary>Gets or sets the minimum of the axis; NaN works it out from the data.</summary>
        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        /// <summary>Identifies the <see cref="Max"/> dependency property.</summary>
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register(
            "Max", typeof(double), typeof(Axis), new PropertyMetadata(double.NaN, OnRangePropertyChanged));

        /// <summary>Gets or sets the maximum of the axis; NaN works it out from the data.</summary>
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        /// <summary>Identifies the <see cref="StaggeredLines"/> dependency property.</summary>
        public static readonly DependencyProperty StaggeredLinesProperty = DependencyProperty.Register(
            "StaggeredLines", typeof(int), typeof(Axis), new PropertyMetadata(1, OnPropertyChanged));

        /// <summary>Gets or sets the number of lines the labels are staggered over.</summary>
        public int StaggeredLines
        {
            get { return (int)GetValue(StaggeredLinesProperty); }
            set { SetValue(StaggeredLinesProperty, value); }
        }

        /// <summary>Identifies the <see cref="Style"/> dependency property.</summary>
        public static readonly DependencyProperty StyleProperty = DependencyProperty.Register(
            "Style", typeof(ChartStyle), typeof(Axis), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>Gets or sets the style of the axis line and labels.</summary>
        public new ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        /// <summary>Identifies the <see cref="GroupStyle"/> dependency property.</summary>
        public static readonly DependencyProperty GroupStyleProperty = DependencyProperty.Register(
            "GroupStyle", typeof(ChartStyle), typeof(Axis), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>Gets or sets the style of the group labels and separators.</summary>
        public ChartStyle GroupStyle
        {
            get { return (ChartStyle)GetValue(GroupStyleProperty); }
            set { SetValue(GroupStyleProperty, value); }
        }

        /// <summary>Identifies the <see cref="OverlappingLabels"/> dependency property.</summary>
        public static readonly DependencyProperty OverlappingLabelsProperty = DependencyProperty.Register(
            "OverlappingLabels", typeof(OverlappingLabels), typeof(Axis), new PropertyMetadata(OverlappingLabels.Auto, OnPropertyChanged));

        /// <summary>Gets or sets what happens to labels that overlap.</summary>
        public OverlappingLabels OverlappingLabels
        {
            get { return (OverlappingLabels)GetValue(OverlappingLabelsProperty); }
            set { SetValue(OverlappingLabelsProperty, value); }
        }

        /// <summary>Identifies the <see cref="ItemsSource"/> dependency property.</summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(object), typeof(Axis), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>Gets or sets a collection of items whose values and texts label the axis.</summary>
        public object ItemsSource
        {
            get { return (object)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>Identifies the <see cref="Binding"/> dependency property.</summary>
        public static readonly DependencyProperty BindingProperty = DependencyProperty.Register(
            "Binding", typeof(string), typeof(Axis), new PropertyMetadata("Value,Text", OnPropertyChanged));

        /// <summary>Gets or sets the value and text properties of the items of ItemsSource.</summary>
        public string Binding
        {
            get { return (string)GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        /// <summary>Identifies the <see cref="PlotAreaName"/> dependency property.</summary>
        public static readonly DependencyProperty PlotAreaNameProperty = DependencyProperty.Register(
            "PlotAreaName", typeof(string), typeof(Axis), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>Gets or sets the name of the plot area the axis belongs to.</summary>
        public string PlotAreaName
        {
            get { return (string)GetValue(PlotAreaNameProperty); }
            set { SetValue(PlotAreaNameProperty, value); }
        }

        /// <summary>Identifies the <see cref="GroupNames"/> dependency property.</summary>
        public static readonly DependencyProperty GroupNamesProperty = DependencyProperty.Register(
            "GroupNames", typeof(string), typeof(Axis), new PropertyMetadata(null, OnGroupPropertyChanged));

        /// <summary>Gets or sets the property of the items that names the groups of an axis with grouped labels.</summary>
        public string GroupNames
        {
            get { return (string)GetValue(GroupNamesProperty); }
            set { SetValue(GroupNamesProperty, value); }
        }

        /// <summary>Identifies the <see cref="GroupItemsPath"/> dependency property.</summary>
        public static readonly DependencyProperty GroupItemsPathProperty = DependencyProperty.Register(
            "GroupItemsPath", typeof(string), typeof(Axis), new PropertyMetadata(null, OnGroupPropertyChanged));

        /// <summary>Gets or sets the property of the items that holds the items of a group.</summary>
        public string GroupItemsPath
        {
            get { return (string)GetValue(GroupItemsPathProperty); }
            set { SetValue(GroupItemsPathProperty, value); }
        }

        /// <summary>Identifies the <see cref="GroupSeparator"/> dependency property.</summary>
        public static readonly DependencyProperty GroupSeparatorProperty = DependencyProperty.Register(
            "GroupSeparator", typeof(AxisGroupSeparator), typeof(Axis), new PropertyMetadata(AxisGroupSeparator.None, OnPropertyChanged));

        /// <summary>Gets or sets how the label groups are separated.</summary>
        public AxisGroupSeparator GroupSeparator
        {
            get { return (AxisGroupSeparator)GetValue(GroupSeparatorProperty); }
            set { SetValue(GroupSeparatorProperty, value); }
        }

        /// <summary>Identifies the <see cref="GroupProvider"/> dependency property.</summary>
        public static readonly DependencyProperty GroupProviderProperty = DependencyProperty.Register(
            "GroupProvider", typeof(IAxisGroupProvider), typeof(Axis), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>Gets or sets the provider of the groups of a numeric or date axis.</summary>
        public IAxisGroupProvider GroupProvider
        {
            get { return (IAxisGroupProvider)GetValue(GroupProviderProperty); }
            set { SetValue(GroupProviderProperty, value); }
        }

        /// <summary>Identifies the <see cref="GroupTitleAlignment"/> dependency property.</summary>
        public static readonly DependencyProperty GroupTitleAlignmentProperty = DependencyProperty.Register(
            "GroupTitleAlignment", typeof(AxisLabelAlignment), typeof(Axis), new PropertyMetadata(AxisLabelAlignment.Center, OnPropertyChanged));

        /// <summary>Gets or sets the alignment of the group titles.</summary>
        public AxisLabelAlignment GroupTitleAlignment
        {
            get { return (AxisLabelAlignment)GetValue(GroupTitleAlignmentProperty); }
            set { SetValue(GroupTitleAlignmentProperty, value); }
        }

        /// <summary>Identifies the <see cref="GroupVisibilityLevel"/> dependency property.</summary>
        public static readonly DependencyProperty GroupVisibilityLevelProperty = DependencyProperty.Register(
            "GroupVisibilityLevel", typeof(int), typeof(Axis), new PropertyMetadata(0, OnPropertyChanged));

        /// <summary>Gets or sets the number of group levels shown; 0 shows all.</summary>
        public int GroupVisibilityLevel
        {
            get { return (int)GetValue(GroupVisibilityLevelProperty); }
            set { SetValue(GroupVisibilityLevelProperty, value); }
        }

        /// <summary>Identifies the <see cref="LogBase"/> dependency property.</summary>
        public static readonly DependencyProperty LogBaseProperty = DependencyProperty.Register(
            "LogBase", typeof(double), typeof(Axis), new PropertyMetadata(double.NaN, OnPropertyChanged), IsValidLogBase);

        /// <summary>Gets or sets the base of a logarithmic axis (greater than 1); NaN makes the axis linear.</summary>
        public double LogBase
        {
            get { return (double)GetValue(LogBaseProperty); }
            set { SetValue(LogBaseProperty, value); }
        }

        /// <summary>Gets or sets whether the axis is the X or the Y axis; the chart sets it for its own axes.</summary>
        public virtual AxisType AxisType
        {
            get { return _axisType; }
            set
            {
                if (_axisType != value)
                {
                    _axisType = value;
                    Invalidate();
                }
            }
        }

        /// <summary>Gets or sets the scrollbar of the axis, which sets the axis range.</summary>
        public C1AxisScrollbar Scrollbar
        {
            get { return _scrollbar; }
            set
            {
                if (_scrollbar != value)
                {
                    var chart = Chart as FlexChart;
                    if (_scrollbar != null && chart != null)
                        chart.RemoveScrollbar(_scrollbar);
                    _scrollbar = value;
                    if (_scrollbar != null)
                        _scrollbar.ParentAxis = this;
                }
            }
        }

        /// <summary>Gets the chart the axis belongs to.</summary>
        public IChart Chart { get; set; }

        /// <summary>Gets the minimum the axis shows (after the data and the settings are applied).</summary>
        public double ActualMin
        {
            get { return _axrend.ActualMin; }
        }

        /// <summary>Gets the maximum the axis shows (after the data and the settings are applied).</summary>
        public double ActualMax
        {
            get { return _axrend.ActualMax; }
        }

        /// <summary>
        /// Set while a behaviour (the pan) changes <see cref="Min"/> and <see cref="Max"/>: such values are not the
        /// user's, and <see cref="InitMin"/> and <see cref="InitMax"/> keep the range from before them.
        /// </summary>
        internal bool InnerUpdating { get; set; }

        /// <summary>
        /// The minimum the axis shows with the user's settings (the data's, or the user's <see cref="Min"/>), without
        /// the behaviours' changes; NaN before the axis is first laid out.
        /// </summary>
        internal double InitMin
        {
            get { return _initMin; }
        }

        /// <summary>
        /// The maximum the axis shows with the user's settings, without the behaviours' changes; NaN before the axis
        /// is first laid out.
        /// </summary>
        internal double InitMax
        {
            get { return _initMax; }
        }

        internal double DataMin
        {
            get { return _dataMin; }
        }

        internal double DataMax
        {
            get { return _dataMax; }
        }

        /// <summary>The grouped labels the renderer made for the axis; null makes it group them again.</summary>
        internal List<IEnumerable<DoubleRange>> AxisGroupedLabels
        {
            get { return _axrend.AxisGroupedLabels; }
            set
            {
                if (_axrend.AxisGroupedLabels != value)
                {
                    _axrend.AxisGroupedLabels = value;
                    Invalidate();
                }
            }
        }

        internal ChartType? ChartType
        {
            get { return _axrend.ChartType; }
            set
            {
                if (_axrend.ChartType != value)
                    _axrend.ChartType = value;
            }
        }

        /// <summary>Converts a value on the axis scale to a position in pixels.</summary>
        public double Convert(double val)
        {
            return _axrend.Convert(val);
        }

        /// <summary>Converts a position in pixels to a value on the axis scale.</summary>
        public double ConvertBack(double val)
        {
            return _axrend.ConvertBack(val);
        }

        /// <summary>The height (or width, for a vertical axis) the axis needs.</summary>
        protected virtual double GetHeight(IRenderEngine engine, double maxWidth)
        {
            return _axrend.GetHeight(engine, maxWidth);
        }

        private void Invalidate()
        {
            var chart = Chart as FlexChartBase;
            if (chart != null)
                chart.Invalidate();
        }

        private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((Axis)obj).Invalidate();
        }

        private static void OnRangePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var axis = (Axis)obj;
            if (e.Property == MinProperty)
                axis._innerMin = axis.InnerUpdating;
            else
                axis._innerMax = axis.InnerUpdating;
            axis.Invalidate();
        }

        private static void OnGroupPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var axis = (Axis)obj;
            axis._axrend.AxisGroupedLabels = null;
            axis.Invalidate();
        }

        private static bool IsValidLogBase(object value)
        {
            // NaN turns the logarithmic scale off; a base must be greater than 1.
            var v = (double)value;
            return double.IsNaN(v) || v > 1.0;
        }

        #region IAxis

        AxisType IAxis.AxisType
        {
            get { return AxisType; }
        }

        string IAxis.Title
        {
            get { return Title; }
        }

        double IAxis.GetMin()
        {
            return _axrend.ActualMin;
        }

        double IAxis.GetMax()
        {
            return _axrend.ActualMax;
        }

        bool IAxis.HasOrigin { get; set; }

        _Size IAxis.DesiredSize { get; set; }

        _Size IAxis.AnnoSize
        {
            get { return _axrend.AnnoSize; }
            set { _axrend.AnnoSize = value; }
        }

        double IAxis.GetHeight(IRenderEngine engine, double maxWidth)
        {
            return GetHeight(engine, maxWidth);
        }

        void IAxis.Layout(_Rect axisRect, _Rect plotRect)
        {
            _axrend.Layout(axisRect, plotRect);
        }

        void IAxis.Render(IRenderEngine engine)
        {
            _axrend.Render(engine);
        }

        void IAxis.RenderPolar(IRenderEngine engine, IRadarChart radarChart)
        {
            _axrend.RenderPolar(engine, radarChart);
        }

        void IAxis.UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels, List<double> values)
        {
            // The data range is kept before the renderer applies Min and Max.
            _dataMin = dataMin;
            _dataMax = dataMax;
            _axrend.UpdateActualLimits(dataType, dataMin, dataMax, labels, values);
            // The range of the user's settings is kept while a behaviour's Min or Max stands.
            if (!_innerMin)
                _initMin = _axrend.ActualMin;
            if (!_innerMax)
                _initMax = _axrend.ActualMax;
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
            get { return ItemsSource as IEnumerable; }
        }

        List<double> IAxis.GetValues()
        {
            return _axrend.GetValues();
        }

        _Style IAxis.GetGroupStyle()
        {
            return GroupStyle != null ? GroupStyle.ToStyle() : null;
        }

        void IAxis.SetGroupStyle(_Style style)
        {
            GroupStyle = style != null ? new ChartStyle(style) : null;
        }

        void IAxis.SetChartType(ChartType? type)
        {
            _axrend.ChartType = type;
        }

        #endregion

        #region IStyleProvider

        /// <summary>
        /// The axis styles by name. A name starting with "_" gives the axis' own style ("_MajorGrid", "_MinorGrid",
        /// "_Title", "_" for the axis itself). Other names merge the axis style over the chart's: null for the
        /// axis line and labels, "MajorGrid" (without any stroke set, the chart's foreground at a quarter
        /// opacity), "MinorGrid" and "Title".
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            if (name != null && name.StartsWith("_"))
            {
                ChartStyle own = null;
                if (name == "_MajorGrid")
                    own = MajorGridStyle;
                else if (name == "_MinorGrid")
                    own = MinorGridStyle;
                else if (name == "_Title")
                    own = TitleStyle;
                else if (name == "_")
                    own = Style;
                return own != null ? own.ToStyle() : new _Style();
            }

            var chart = Chart as IStyleProvider;
            _Style cs = chart != null ? chart.GetStyle(null) : new _Style();
            _Style s = Style != null ? Style.ToStyle() : new _Style();
            if (name == "MajorGrid")
            {
                var style = MajorGridStyle != null ? MajorGridStyle.ToStyle().Combine(s) : s;
                if (style.Stroke == null)
                {
                    var scb = cs.Stroke as SolidColorBrush;
                    if (scb != null)
                    {
                        var c = scb.Color;
                        style.Stroke = new SolidColorBrush(Color.FromArgb(64, c.R, c.G, c.B));
                    }
                }
                return style.Combine(cs);
            }
            if (name == "MinorGrid")
                return (MinorGridStyle != null ? MinorGridStyle.ToStyle().Combine(s) : s).Combine(cs);
            if (name == "Title")
                return (TitleStyle != null ? TitleStyle.ToStyle().Combine(s) : s).Combine(cs);
            return s.Combine(cs);
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            var cs = style != null ? new ChartStyle(style) : null;
            if (name == "_MajorGrid" || name == "MajorGrid")
                MajorGridStyle = cs;
            else if (name == "_MinorGrid" || name == "MinorGrid")
                MinorGridStyle = cs;
            else if (name == "_Title" || name == "Title")
                TitleStyle = cs;
            else
                Style = cs;
        }

        #endregion
    }
}

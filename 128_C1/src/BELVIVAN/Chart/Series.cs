using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Specifies a series of data to display on a 
    /// <see cref="FlexChart"/> control, using a specific chart type.
    /// </summary>
    public class Series : DependencyObject, C1.Chart.ISeries, C1.Chart.IStyleProvider, IDisposable, C1.Chart.IValueProvider
    {

        // binding x path
        public static readonly DependencyProperty BindingXProperty =
              DependencyProperty.Register("BindingX", typeof(string), typeof(Series),
                  new PropertyMetadata(string.Empty, OnPropertyChanged));

        // binding path
        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register("Binding", typeof(string), typeof(Series),
                new PropertyMetadata(string.Empty, OnPropertyChanged));

        // items source
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(Series),
                new PropertyMetadata(null, OnPropertyChanged));

        // style
        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style", typeof(ChartStyle), typeof(Series),
                new PropertyMetadata(null, OnPropertyChanged));

        // alt style
        public static readonly DependencyProperty AltStyleProperty =
            DependencyProperty.Register("AltStyle", typeof(ChartStyle), typeof(Series),
                new PropertyMetadata(null, OnPropertyChanged));

        // symbol style
        public static readonly DependencyProperty SymbolStyleProperty =
            DependencyProperty.Register("SymbolStyle", typeof(ChartStyle), typeof(Series),
                new PropertyMetadata(null, OnPropertyChanged));

        // series label
        public static readonly DependencyProperty DataLabelProperty =
            DependencyProperty.Register("DataLabel", typeof(DataLabel), typeof(Series),
                new PropertyMetadata(null, OnDataLabelChanged));

        // hit testing
        public static readonly DependencyProperty IsHitTestVisibleProperty =
            DependencyProperty.Register("IsHitTestVisible", typeof(bool), typeof(Series),
                new PropertyMetadata(true));

        // series type
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(C1.Chart.ChartType), typeof(Series),
                new PropertyMetadata(C1.Chart.ChartType.Column, OnPropertyChanged));

        // series visibility
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(C1.Chart.SeriesVisibility), typeof(Series),
                new PropertyMetadata(C1.Chart.SeriesVisibility.Visible, OnVisiblityChanged));

        // symbol marker
        public static readonly DependencyProperty SymbolMarkerProperty =
            DependencyProperty.Register("SymbolMarker", typeof(C1.Chart.SymbolMarker), typeof(Series),
                new PropertyMetadata(C1.Chart.SymbolMarker.Dot, OnPropertyChanged));

        // symbol size
        public static readonly DependencyProperty SymbolSizeProperty =
            DependencyProperty.Register("SymbolSize", typeof(int), typeof(Series),
                new PropertyMetadata(10, OnPropertyChanged));

        // stacking group
        // appliable to Bar and Column chart
        // default -1, 0 and 1 all can be valid choose
        public static readonly DependencyProperty StackingGroupProperty =
            DependencyProperty.Register("StackingGroup", typeof(int), typeof(Series),
                new PropertyMetadata((int)-1, OnPropertyChanged));

        // Legend group
        // default "", means every series has own legend item in legend
        public static readonly DependencyProperty LegendGroupProperty =
            DependencyProperty.Register("LegendGroup", typeof(string), typeof(Series),
                new PropertyMetadata("", OnPropertyChanged));


        public static readonly DependencyProperty TooltipProperty =
            DependencyProperty.Register("Tooltip", typeof(string), typeof(Series), new PropertyMetadata(null));


        private string _seriesName;
        // cache for binding data
        // May cache this class since a series instance can only belong to one chart instance alone
        // That said, the binding data type/dimension is static in a chart instance
        // But remember to clear it when chart instance changes for a series instance
        private BoundSeriesArrays _boundSeriesArray;
        private Axis _ax;
        private Axis _ay;
        private C1.Chart.IChart _chart;
        private AxisGroupInfo _groupInfo;

        internal AxisGroupInfo GroupInfo
        {
            get => _groupInfo;
            private set
            {
                _groupInfo = value;
                (Chart as FlexChartBase)?.Invalidate();
            }
        }

        internal Axis CategoryAxis
        {
            get
            {
                // A Bar series or a rotated chart puts categories on the Y axis. The series' own
                // axis is used first, and the chart's axis only when the series has none.
                var cax = this.ChartType == C1.Chart.ChartType.Bar || this.Chart.IsRotated() ? AxisY : AxisX;
                return cax ?? (this.Chart.ChartType == C1.Chart.ChartType.Bar || this.Chart.IsRotated() ? this.Chart.AxisY : this.Chart.AxisX) as Axis;
            }
        }

        public virtual double[] GetValues(int dim)
        {
            double[] ret = null;
            var itemsSource = ActualItemsSource;

            // check for axis.grouping
            if (CategoryAxis != null && !string.IsNullOrEmpty(CategoryAxis.GroupNames))
            {
                // The cached grouped data is reused only while the source, value binding, group
                // names and group items path all match the values recorded when it was built; a
                // change to any of them forces a rebuild.
                if(GroupInfo != null && GroupInfo.OriginalSource == ActualItemsSource && GroupInfo.Binding == ActualBinding && GroupInfo.GroupNames == CategoryAxis.GroupNames && GroupInfo.ItemsPath == CategoryAxis.GroupItemsPath)
                {
                    itemsSource = GroupInfo.Data;
                }
                else
                {
                    // The callback fills GroupInfo with the grouped source and the label ranges.
                    // Setting GroupInfo invalidates the owning chart, so a rebuild here also
                    // schedules a redraw.
                    C1.Chart.AxisGroupingUtil.PrepareHierarchicalItems(ActualItemsSource, ActualBindingX, ActualBinding, CategoryAxis.GroupNames, CategoryAxis.GroupItemsPath,
                                                          (src, labelGroups) =>
                                                          {
                                                              if (GroupInfo == null)
                                                              {
                                                                  GroupInfo = new AxisGroupInfo();
                                                              }
                                                              GroupInfo.OriginalSource = ActualItemsSource;
                                                              GroupInfo.Binding = ActualBinding;
                                                              GroupInfo.GroupNames = CategoryAxis.GroupNames;
                                                              GroupInfo.ItemsPath = CategoryAxis.GroupItemsPath;
                                                              // From here on the grouped data, not the raw items
                                                              // source, feeds the value cache.
                                                              itemsSource = GroupInfo.Data = src;
                                                              GroupInfo.AxisGroupedLabels = labelGroups;
                                                              if (CategoryAxis != null)
                                                              {
                                                                  // The labels are pushed to the category axis so it
                                                                  // can draw group ranges that line up with the
                                                                  // grouped items.
                                                                  CategoryAxis.AxisGroupedLabels = labelGroups;
                                                              }

                                                          });
                }
            }

            if (MemberPaths != null && itemsSource != null)
            {
                // The cache is created once per series and keeps its collection-change callback,
                // so later calls only reset or trim it.
                if (_boundSeriesArray == null)
                {
                    _boundSeriesArray = new BoundSeriesArrays(MemberPaths, itemsSource, () => { HandleItemsSourceChanged(); });
                }
                else if (_boundSeriesArray.ItemsSource != itemsSource || _boundSeriesArray.IsCollectionChanged || _boundSeriesArray.MemberPaths.Length != MemberPaths.Length)
                {
                    _boundSeriesArray.ResetAll();

                    _boundSeriesArray.MemberPaths = MemberPaths;
                    _boundSeriesArray.ItemsSource = itemsSource;
                }
                else  // check to clear cache of dimensions 
                {
                    // With the same source, only the dimensions whose member path changed are
                    // dropped; the others keep their converted arrays.
                    for (int i = 0; i < _boundSeriesArray.MemberPaths.Length; i++)
                    {
                        if (_boundSeriesArray.MemberPaths[i] != MemberPaths[i])
                        {
                            _boundSeriesArray.ClearCache(i);
                            _boundSeriesArray.MemberPaths[i] = MemberPaths[i];
                        }
                    }
                }

                // This returns null for a dimension whose path is empty, that is out of range, or
                // whose values are strings.
                ret = _boundSeriesArray.GetValues(dim);
            }

            return ret;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual C1.Chart.DataType GetDataType(int dim)
        {
            // Date is reported only once the dimension has been read and its last non-null value
            // was a DateTime; before that, Number is the default.
            if (_boundSeriesArray != null && _boundSeriesArray.GetDataType(dim) == typeof(DateTime))
            {
                return C1.Chart.DataType.Date;
            }

            return C1.Chart.DataType.Number;
        }

        public virtual C1.Chart.HitTestInfo HitTest(Point point, bool testLines = false)
        {
            C1.Chart.HitTestInfo hit = null;
            FlexChart c = Chart as FlexChart;
            if (c != null && IsHitTestVisible)
            {
                // The renderer finds series by their position in the chart's Series collection, so
                // a series not in that collection is never hit.
                int index = c.Series.IndexOf(this);
                if (index >= 0)
                {
                    hit = c.Renderer.HitTest(new C1.Chart._Point(point.X, point.Y), index, testLines);
                } 
            }
            return hit;
        }

        protected void Invalidate()
        {
            if (ActualChart != null)
            {
                ActualChart.Invalidate();
            }
        }

        protected string ActualBinding
        {
            get
            {
                // An empty series binding falls back to the chart's binding, so a chart-level
                // binding applies to every series that leaves its own unset.
                if (string.IsNullOrEmpty(Binding))
                {
                    if (ActualChart != null)
                    {
                        return ActualChart.Binding;
                    }

                    return string.Empty;
                }
                return Binding;
            }
        }

        // less used while chart still holds the value
        protected string ActualBindingX
        {
            get
            {
                if (string.IsNullOrEmpty(BindingX))
                {
                    if (ActualChart != null)
                    {
                        return ActualChart.BindingX;
                    }

                    return string.Empty;
                }
                return BindingX;
            }
        }

        protected object ActualItemsSource
        {
            get
            {
                return GetActualItemsSource();
            }
        }

        protected FlexChart ActualChart
        {
            get
            {
                return Chart as FlexChart;
            }
        }

        protected virtual string[] MemberPaths
        {
            get
            {
                string binding = ActualBinding;
                string bindingx = ActualBindingX;

                if (string.IsNullOrEmpty(binding))
                {
                    // A Histogram has only one data field, so when only BindingX is set it serves
                    // as the value path as well.
                    if (GetChartType() == C1.Chart.ChartType.Histogram)
                    {
                        // for Histogram we support binding without binding property
                        binding = bindingx;
                    }
                }

                if (string.IsNullOrEmpty(binding))
                {
                    return null;
                }

                // The string is "x,y[,more]", and splitting it yields the X path followed by the Y
                // paths. For example, BindingX "Date" and Binding "High,Low" give
                // ["Date","High","Low"]. An empty BindingX leaves an empty first entry.
                string bd = (string.IsNullOrEmpty(bindingx) ? string.Empty : bindingx) + "," + (string.IsNullOrEmpty(binding) ? string.Empty : binding);
                string[] paths = bd.Split(',');

                if (paths.Length < 2)
                {
                    return null;
                }

                // The first two entries are swapped so that dimension 0 holds the first Y path and
                // dimension 1 holds X. The example above becomes ["High","Date","Low"].
                string temp = paths[0];
                paths[0] = paths[1];
                paths[1] = temp;
                return paths;
            }
        }

        /// <summary>
        /// Gets or sets the property name to use for calculating X values when parsing  
        /// the data in <see cref="Series.ItemsSource"/>.
        /// </summary>
        public string BindingX
        {
            get { return (string)GetValue(BindingXProperty); }
            set { SetValue(BindingXProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property to use for calculating Y values when parsing
        /// the data in the <see cref="Series.ItemsSource"/> property.
        /// </summary>
        public string Binding
        {
            get { return (string)GetValue(BindingProperty); }
            set
            {
                SetValue(BindingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets an <see cref="IEnumerable"/> object that has the itemssource 
        /// of the chart.
        /// </summary>
        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="ChartStyle"/> object that defines the visual appearance
        /// for elements in the chart that correspond to this series object.
        /// </summary>
        /// <remarks>
        /// This value is used mainly for markers in the legend and marker dots. The series value 
        /// rendering is defined by the <see cref="AltStyle"/> property.
        /// </remarks>
        /// <seealso cref="AltStyle"/>
        /// <seealso cref="SymbolStyle"/>
        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }


        /// <summary>
        /// AltStyle for fill, MarkerStyle for marker
        /// Gets or sets a <see cref="ChartStyle"/> object that defines an alternative visual appearance
        /// for elements in the chart that correspond to this series object.
        /// </summary>
        /// <remarks>
        /// This value may be used by the chart while rendering values from the data in the <see cref="Series.ItemsSource"/>
        /// object. For example, <see cref="FlexChart"/> uses this property to represent the prices when symbols represent
        /// an up day stock performance in change of the <see cref="FinancialChart.DataVolumeBinding"/> property.
        /// </remarks>
        /// <seealso cref="Style"/>
        /// <seealso cref="SymbolStyle"/>
        public ChartStyle AltStyle
        {
            get { return (ChartStyle)GetValue(AltStyleProperty); }
            set { SetValue(AltStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="ChartStyle"/> object that defines an alternative visual appearance
        /// for symbols representing matching elements in the data.
        /// </summary>
        /// <remarks>
        /// This value may be used by the chart while rendering values from the data in the 
        /// <see cref="Series.ItemsSource"/> object. For example, FlexChart uses this property 
        /// to represent the secondary symbols when you set the <see cref="FinancialChart.DataVolumeBinding"/> property.
        /// </remarks>
        /// <seealso cref="Style"/>
        /// <seealso cref="AltStyle"/>
        public ChartStyle SymbolStyle
        {
            get { return (ChartStyle)GetValue(SymbolStyleProperty); }
            set { SetValue(SymbolStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the object that defines the characteristics of the labels that explain
        /// the values for the data points in the series.
        /// Set this value to null to hide the labels.
        /// </summary>
        public DataLabel DataLabel
        {
            get { return (DataLabel)GetValue(DataLabelProperty); }
            set { SetValue(DataLabelProperty, value); }
        }


        /// <summary>
        /// Occurs when a symbol associated with an information object is about to be 
        /// rendered. 
        /// </summary>
        /// <remarks>
        /// Setting the <see cref="RenderSymbolEventArgs.Cancel"/> property to true while
        /// handling this event, causes the default symbol for the corresponding data point
        /// to not be rendered. This may be useful to avoid painting predefined symbols and instead use
        /// something similar to PathGeometry defined in the event handler. You can add the 
        /// <b>PathGeometry</b> markup to a template in the <see cref="RenderSymbolEventArgs.Engine"/> 
        /// property.
        /// </remarks>
        /// <seealso cref="LineSeries.RenderingDataLabel"/>
        /// <seealso cref="FlexChart.RenderingDataArea"/>
        /// <seealso cref="FlexChart.RenderingDataAreaLines"/>
        /// <seealso cref="FlexChart.RenderingDataStackedBar"/>
        /// <seealso cref="FlexChart.RenderingDataStatistic"/>
        public event EventHandler<RenderSymbolEventArgs> SymbolRendering;

        /// <summary>
        /// Occurs when a symbol associated with an information object has been rendered.
        /// </summary>
        /// <seealso cref="LineSeries.RenderedDataLabel"/>
        /// <seealso cref="FlexChart.RenderedDataArea"/>
        /// <seealso cref="FlexChart.RenderedDataAreaLines"/>
        /// <seealso cref="FlexChart.RenderedDataStackedBar"/>
        /// <seealso cref="FlexChart.RenderedDataStatistic"/>
        public event EventHandler<RenderSymbolEventArgs> SymbolRendered;


        /// <summary>
        /// Getsor sets a value that determines whether the chart object responds to user interaction.
        /// </summary>
        /// <remarks>
        /// This property can be set to <b>False</b> in order to ignore the series while using the <see cref="FlexChart.GetElement"/>
        /// the method on a <see cref="FlexChart"/> object, this allows handling events on a chart and specifically ignoring some objects by custom criteria.
        /// <para>Also, it allows preventing display of <b>NaN</b> values on a series, since
        /// they are represented by null objects in the sources. </para>
        /// <para><see cref="FlexChart"/> uses this property to not to display the <b>NaN</b>
        /// value in the bar series.</para>
        /// </remarks>
        public bool IsHitTestVisible
        {
            get { return (bool)GetValue(IsHitTestVisibleProperty); }
            set { SetValue(IsHitTestVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines how instances of <see cref="Series"/> are charted by the <see cref="FlexChart"/>.
        /// </summary>
        public C1.Chart.ChartType ChartType
        {
            get { return (C1.Chart.ChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the the series is hidden as well as if it and
        /// is displayed in the <see cref="FlexChart.LegendPosition"/>.
        /// </summary>
        public C1.Chart.SeriesVisibility Visibility
        {
            get { return (C1.Chart.SeriesVisibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the shape of a data point marker.
        /// </summary>
        /// <remarks>
        /// The marker size is calculated using the <see cref="SymbolSize"/> property.
        /// </remarks>
        public C1.Chart.SymbolMarker SymbolMarker
        {
            get { return (C1.Chart.SymbolMarker)GetValue(SymbolMarkerProperty); }
            set { SetValue(SymbolMarkerProperty, value); }
        }

        /// <summary>
        /// Gets or sets a number specifying the size of the symbol marker in pixels.
        /// </summary>
        public int SymbolSize
        {
            get { return (int)GetValue(SymbolSizeProperty); }
            set { SetValue(SymbolSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the series.
        /// </summary>
        /// <remarks>
        /// <para>Typically every series has the <see cref="Series.Name"/> property.</para>
        /// <para>The data points for binding to a chart may come from different sources.
        /// That is why it is possible to set the <b>Name</b> property of the <see cref="ItemsSource"/>.</para>
        /// </remarks>
        public string SeriesName
        {
            get
            {
                return _seriesName;
            }
            set
            {
                if (_seriesName != value)
                {
                    _seriesName = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the X-axis for the series.
        /// </summary>
        [DefaultValue(null)]
        public Axis AxisX
        {
            get
            {
                return _ax;
            }
            set
            {
                if (_ax != value)
                {
                    _ax = value;
                    if (_ax != null)
                    {
                        _ax.ChartType = ChartType;
                        _ax.AxisType = C1.Chart.AxisType.X;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Y-axis for the series.
        /// </summary>
        [DefaultValue(null)]
        public Axis AxisY
        {
            get
            {
                return _ay;
            }
            set
            {
                if (_ay != value)
                {
                    _ay = value;
                    if ( _ay != null)
                    {
                        _ay.ChartType = ChartType;
                        _ay.AxisType = C1.Chart.AxisType.Y;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="FlexChart"/> object to which the <see cref="Series"/> belongs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public C1.Chart.IChart Chart
        {
            get
            {
                return _chart;
            }
            set
            {
                if (_chart != value)
                {
                    _chart = value;

                    // The data label follows the series to the new chart. The value cache is not
                    // cleared here.
                    if (this.DataLabel != null)
                    {
                        this.DataLabel.Chart = _chart as FlexChartBase;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines how the column series for the group
        /// is rendered on the chart.
        /// </summary>
        /// <remarks>
        /// Fall into Bar &amp; Column chart type. Supports three status: 0,1,-1.
        /// <para>The value of 0 and 1 have the same meanning since C1FlexChart , it will take
        /// 0 as default stackgroup. When you set stackgroup to 0, it means series belongs
        /// to one group together with 1.</para>
        /// <para>When stacking group is set to -1, series will be placed one by one.</para>
        /// </remarks>
        [DefaultValue(0)]
        public int StackingGroup
        {
            get
            {
                return (int)GetValue(StackingGroupProperty);
            }
            set
            {
                SetValue(StackingGroupProperty, value);
            }
        }


        /// <summary>
        /// Gets or sets a value that determines the name of the legend group to 
        /// which this series belongs. A legend group displays a single item in a legend
        /// for all the series in the group.
        /// </summary>
        /// <remarks>
        /// This is useful for displaying a range chart such as an error bar type chart
        /// with only one series for the min/max values and one series for the mean value.
        /// <para>Name the legend group and set the LegendGroup property on each series to the
        /// same value to display a single item in the legend.</para>
        /// </remarks>
        [DefaultValue("")]
        public string LegendGroup
        {
            get
            {
                return (string)GetValue(LegendGroupProperty);
            }
            set
            {
                SetValue(LegendGroupProperty, value);
            }
        }

        public string Tooltip
        {
            get { return (string)GetValue(TooltipProperty); }
            set { SetValue(TooltipProperty, value); }
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the current <see cref="Series"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents the current <see cref="Series"/>.
        /// </returns>
        public override string ToString()
        {
            return SeriesName;
        }

        protected static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            Series series = obj as Series;
            // A change to the source or the value binding has to reach the cache handler, which
            // detaches a vanished source. Any other property change only needs a redraw.
            if (args.Property == ItemsSourceProperty || args.Property == BindingProperty)
            {
                series.HandleItemsSourceChanged();
            }
            else
            {
                series.Invalidate();
            }
        }

        protected static void OnDataLabelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            Series series = obj as Series;
            // A newly assigned label object is tied to the series' current chart, matching what
            // the Chart setter does on later changes.
            if (series.DataLabel != null)
            {
                series.DataLabel.Chart = series.Chart as FlexChartBase;
            }
            series.Invalidate();
        }

        protected static void OnVisiblityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            Series series = obj as Series;
            FlexChart chart = series.Chart as FlexChart;
            if (chart != null)
            {
                // The chart is told before redrawing so that it can update the legend and layout
                // for the new visibility.
                chart.OnSeriesVisiblityChanged(series);                
            }
            series.Invalidate();
        }


        #region ISeries

        C1.Chart.IAxis C1.Chart.ISeries.AxisX
        {
            get { return _ax; }
        }

        C1.Chart.IAxis C1.Chart.ISeries.AxisY
        {
            get { return _ay; }
        }

        C1.Chart.ChartType? C1.Chart.ISeries.ChartType
        {
            get
            {
                return GetChartType();
            }
            set
            {
                if (value.HasValue)
                {
                    ChartType = value.Value;
                }
            }
        }

        string C1.Chart.ISeries.Name
        {
            get
            {
                return SeriesName;
            }
            set
            {
                SeriesName = value;
            }
        }

        object C1.Chart.ISeries.DataSource
        {
            get
            {
                return ItemsSource;
            }
            set
            {
                ItemsSource = value;
            }
        }
        int C1.Chart.ISeries.GetLegendItemLength()
        {
            return 1;
        }

        string C1.Chart.ISeries.GetLegendItemName(int index)
        {
            return SeriesName;
        }


        string C1.Chart.ISeries.GetLegendItemGroup(int index)
        {
            return LegendGroup;
        }

        object C1.Chart.ISeries.GetLegendItemImageSource(int index, ref C1.Chart._Size imageSize)
        {
            return null;
        }

        C1.Chart._Style C1.Chart.ISeries.GetLegendItemStyle(int index)
        {
            return GetStyle();
        }

        C1.Chart._Style C1.Chart.IStyleProvider.GetStyle(string name)
        {
            return GetStyle(name);
        }

        void C1.Chart.IStyleProvider.SetStyle(C1.Chart._Style style, string name)
        {
            SetStyle(style, name);
        }

        object C1.Chart.ISeries.GetItem(int i)
        {
            return GetItem(i);
        }

        bool C1.Chart.ISeries.HasCustomSymbol
        {
            get
            {
                return HasCustomSymbol;
            }
        }

        bool C1.Chart.ISeries.OnSymbolRendering(C1.Chart.IRenderEngine engine, int i, double x, double y)
        {
            return OnSymbolRendering(engine, i, x, y);
        }

        void C1.Chart.ISeries.OnSymbolRendered(C1.Chart.IRenderEngine engine, int i, double x, double y)
        {
            OnSymbolRendered(engine, i, x, y);
        }

        protected virtual void OnSymbolRendered(C1.Chart.IRenderEngine engine, int i, double x, double y)
        {
            if (SymbolRendered != null)
            {
                var args = new RenderSymbolEventArgs(engine, this, i, new Point(x, y));
                SymbolRendered(this, args);
            }
        }

        protected virtual bool OnSymbolRendering(C1.Chart.IRenderEngine engine, int i, double x, double y)
        {
            if (SymbolRendering != null)
            {
                RenderSymbolEventArgs args = new RenderSymbolEventArgs(engine, this, i, new Point(x, y));                 
                SymbolRendering(this, args);
                // A handler that sets Cancel suppresses the default marker, so false tells the
                // renderer to skip it.
                return !args.Cancel; // Cancel = true means not rendering default
            }
            return true;
        }

        protected virtual bool OnRendering(C1.Chart.IRenderEngine engine)
        {
            return true;
        }

        protected virtual void OnRendered(C1.Chart.IRenderEngine engine)
        {
        }

        bool C1.Chart.ISeries.OnRendering(C1.Chart.IRenderEngine engine)
        {
            return OnRendering(engine);
        }

        void C1.Chart.ISeries.OnRendered(C1.Chart.IRenderEngine engine)
        {
            OnRendered(engine);
        }

        C1.Chart._Rect? C1.Chart.ISeries.GetDataRect(C1.Chart._Rect currentRect)
        {
            return GetDataRect(currentRect);
        }

        C1.Chart.IDataLabel C1.Chart.ISeries.DataLabel
        {
            get { return this.DataLabel; }
        }

        #endregion ISeries

        protected virtual C1.Chart._Rect? GetDataRect(C1.Chart._Rect currentRect)
        {
            return null;
        }


        protected virtual bool HasCustomSymbol
        {
            get
            {
                // With no symbol event handlers attached, the renderer can skip raising the
                // per-point events entirely.
                return SymbolRendering != null || SymbolRendered != null;
            }
        }

        private object GetActualItemsSource()
        {
            // With no source set directly, a binding expression on ItemsSource is evaluated by
            // hand against the chart's DataContext. Otherwise the chart's ItemsSource is used, and
            // the chart's DataContext as a last resort.
            if (ItemsSource == null)
            {
                if (ActualChart == null)
                {
                    return null;
                }

                // For performance, do the get here instead of use of MainBindingExpression
                var itemsSourceBindingExpression = ReadLocalValue(ItemsSourceProperty) as BindingExpression;
                if (itemsSourceBindingExpression != null)
                {
                    // This cast assumes ActualChart is set; the fallback branches below also
                    // dereference it.
                    var bindingSource = ((FrameworkElement)ActualChart).DataContext;
                    var source = new DataBindingProxy() { DataContext = bindingSource };
                    return source.GetValue(itemsSourceBindingExpression.ParentBinding);
                }

                // Chart.ItemsSource may be inherit the parentChart ItemsSource, Styles
                if (ActualChart.ItemsSource == null)
                {
                    return ((FrameworkElement)ActualChart).DataContext;
                }
                return ActualChart.ItemsSource;
            }
            return ItemsSource;
        }

        protected virtual object GetItem (int index)
        {
            // When grouping is active, indexes refer to the grouped data, so items are read from
            // that data. Sources that are not lists, or indexes beyond Count, yield null.
            var data = (GroupInfo != null && GroupInfo.Data != null ? GroupInfo.Data : ActualItemsSource) as System.Collections.IList;
            return data != null && index < data.Count ? 
                data[index] : null;
        }

        protected virtual C1.Chart.ChartType? GetChartType()
        {
            // the layout is calling ISeries.ChartType before the ChartType was explicitly set to not combine
            // the wrong types on a chart
            if (ReadLocalValue(ChartTypeProperty) == DependencyProperty.UnsetValue)
            {
                return null;
            }

            return ChartType;
        }

        protected virtual void SetStyle(C1.Chart._Style style, string name)
        {
            // The names "AltStyle" and "Symbol" pick those slots, and any other name sets Style. A
            // null style clears the chosen slot.
            ChartStyle chartStyle = style != null ? new ChartStyle(style) : null;
            if (name == "AltStyle")
            {
                AltStyle = chartStyle;
            }
            else if (name == "Symbol")
            {
                SymbolStyle = chartStyle;
            }
            else
            {
                Style = chartStyle;
            }
        }

        protected virtual C1.Chart._Style GetStyle(string name = null)
        {
            if (name == "AltStyle")
            {
                if (AltStyle == null)
                {
                    return null;
                }

                return AltStyle.ToStyle();
            }
            else if (name == "Symbol" && SymbolStyle != null)
            {
                return SymbolStyle.ToStyle();
            }
            else
            {
                if (Style != null)
                {
                    return Style.ToStyle();
                }

                // With no Style set, a default style with a stroke thickness of 1 is returned,
                // never null.
                return new C1.Chart._Style() { StrokeThickness = 1 };
            }

        }

        protected virtual void OnItemsSourceChanged()
        {
            if (ActualChart != null && ActualChart.ToolTip != null)
            {
                // An open tooltip may refer to items that no longer exist, so it is closed.
                ActualChart.ToolTip.IsOpen = false; // close previous tooltip or don't update it.
            }
            Invalidate();
        }

        internal void HandleItemsSourceChanged()
        {
            // A source that became null is pushed into the cache, which detaches from the old
            // collection. The cached arrays are rebuilt on the next GetValues.
            if (_boundSeriesArray != null && ActualItemsSource == null)
            {
                _boundSeriesArray.ItemsSource = null;
            }

            OnItemsSourceChanged();
        }

        #region IDisposable
        public void Dispose()
        {
            if (_boundSeriesArray != null)
            {
                _boundSeriesArray.Dispose();
                _boundSeriesArray = null;
            }
        }

        internal class AxisGroupInfo
        {
            public object OriginalSource { get; set; }
            public string Binding { get; set; }
            public string GroupNames { get; set; }
            public string ItemsPath { get; set; }
            public object Data { get; set; }
            internal System.Collections.Generic.List<System.Collections.Generic.IEnumerable<C1.Chart.DoubleRange>> AxisGroupedLabels { get; set; }
        }
        #endregion IDisposable

        object C1.Chart.IValueProvider.GetValue(string name)
        {
            if (name == "IsHitTestVisible")
            {
                return IsHitTestVisible;
            }

            return null;
        }
    }

    /// <summary>
    /// Class to describe event information of the <see cref="Series"/>.
    /// </summary>
    public class SeriesEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor of <see cref="SeriesEventArgs"/>.
        /// </summary>
        /// <param name="series">The series to be reported.</param>
        internal SeriesEventArgs(Series series)
        {
            _series = series;
        }

        /// <summary>
        /// Gets the Series that is linked to the event.
        /// </summary>
        public Series Series
        {
            get
            {
                return _series;
            }
        }

        private Series _series;
    }
}

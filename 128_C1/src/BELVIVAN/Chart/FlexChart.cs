using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using C1.Chart;
using C1.Chart.Annotation;
using BELVIVAN.Chart.Interaction;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// <see cref="FlexChart"/> is a chart control for WPF that is optimized for analytics and business intelligence scenarios. 
    /// It handles large data sets including streaming scenarios.
    /// </summary>
    
    [TemplatePart(Name = CanvasElementName, Type = typeof(RenderCanvas))]
    [TemplatePart(Name = LayersElementName, Type = typeof(Canvas))]
    [ContentProperty("Series")]
    public class FlexChart : FlexChartBase, IChart, IChartBase, IStyleProvider, IPalette, IBrushConverter, ISupportCustomRenderEngine, IHitTester, IAnimatedChart
    {
        private ChartRenderer _chartRenderer;
        private RenderCanvas canvas;
        private Canvas _layersCanvas;
        private Axis _ax = new Axis
        {
            AxisType = C1.Chart.AxisType.X,
            Position = C1.Chart.Position.Bottom
        };
        private Axis _ay = new Axis
        {
            AxisType = C1.Chart.AxisType.Y,
            Position = C1.Chart.Position.Left,
            AxisLine = false,
            MajorGrid = true,
            MajorTickMarks = C1.Chart.TickMark.None
        };        
        internal const string CanvasElementName = "canvas";
        internal const string LayersElementName = "Layers";
        private DataLabel _dataLabel;

        private ObservableCollection<Series> _series = new ObservableCollection<Series>();
        private IList<ISeries> _seriesList;
        private ObservableCollection<BELVIVAN.Chart.Interaction.IBehavior> _behaviors = new ObservableCollection<BELVIVAN.Chart.Interaction.IBehavior>();
        private ObservableCollection<IChartLayer> _layers = new ObservableCollection<IChartLayer>();
        private ObservableCollection<PlotArea> _plotAreas = new ObservableCollection<PlotArea>();

        /// <summary>
        /// Identifies the <see cref="ChartType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register(
            "ChartType", typeof(ChartType), typeof(FlexChart), new PropertyMetadata(ChartType.Column, PropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Stacking"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StackingProperty =
            DependencyProperty.Register(
            "Stacking", typeof(C1.Chart.Stacking), typeof(FlexChart), new PropertyMetadata(C1.Chart.Stacking.None, PropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Rotated"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RotatedProperty =
            DependencyProperty.Register(
            "Rotated", typeof(bool), typeof(FlexChart), new PropertyMetadata(false, PropertyChanged));

        /// <summary>
        /// Identifies the <see cref="RenderMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RenderModeProperty =
            DependencyProperty.Register(
            "RenderMode", typeof(RenderMode), typeof(FlexChart), new PropertyMetadata(Chart.RenderMode.Default, PropertyChanged));

        /// <summary>
        /// Identifies the <see cref="BindingX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BindingXProperty =
            DependencyProperty.Register(
            "BindingX", typeof(string), typeof(FlexChart), new PropertyMetadata(string.Empty, PropertyChanged));

        /// <summary>
        /// Identifies the <see cref="PlotMargin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlotMarginProperty =
            DependencyProperty.Register(
            "PlotMargin", typeof(Thickness), typeof(FlexChart), new PropertyMetadata(new Thickness(double.NaN, double.NaN, double.NaN, double.NaN), PropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Options"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OptionsProperty =
            DependencyProperty.Register(
            "Options", typeof(ChartOptions), typeof(FlexChart), new PropertyMetadata(null, OptionsChanged));

        /// <summary>
        /// Identifies the <see cref="SelectedSeries"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedSeriesProperty =
            DependencyProperty.Register("SelectedSeries", typeof(Series), typeof(FlexChart),
            new PropertyMetadata(null, OnSelectionChanged));

        /// <summary>
        /// Identifies the <see cref="AxesOnTop"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AxesOnTopProperty =
            DependencyProperty.Register("AxesOnTop", typeof(bool), typeof(FlexChart), new PropertyMetadata(false, PropertyChanged));

        static FlexChart()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlexChart), new FrameworkPropertyMetadata(typeof(FlexChart)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexChart"/> class.
        /// </summary>
        public FlexChart()
        {
            this._ax.Chart = (this as IChart);
            this._ay.Chart = (this as IChart);

            // Keeps both default axes in sync with the default ChartType, since the property
            // setter is bypassed when the value comes from metadata.
            _ax.ChartType = _ay.ChartType = ChartType;

            // Any change to the series collection re-points every series at this chart, including
            // ones that were already present. It also drops the cached ISeries list so
            // IChart.Series rebuilds it on next access.
            _series.CollectionChanged += (s, e) => {
                int count = this.Series.Count;
                for (int index = 0; index < count; ++index)
                { ((ISeries)this.Series[index]).Chart = this; }
                _seriesList = null;
                Invalidate();
            };

            _behaviors.CollectionChanged += OnBehaviorCollectionChanged;
            _layers.CollectionChanged += OnLayersCollectionChanged;
            _plotAreas.CollectionChanged += (s, e) => Invalidate();

            _dataLabel = new DataLabel();
            _dataLabel.Chart = this;
            
            this.Options = new ChartOptions();

            _chartRenderer = CreateChartRenderer();

            _animationHelper = new AnimationHelper(this);
        }

        /// <summary>
        /// Called before the System.Windows.Controls.Control.Template property value changes.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Removing all children before the new template is applied detaches layers and
            // scrollbars from the old canvas. Without this, adding them to the new canvas would
            // fail because a visual can have only one parent.
            if(this._layersCanvas != null)
            {
                this._layersCanvas.Children.Clear();
            }

            base.OnApplyTemplate();

            this.canvas = this.GetTemplateChild(CanvasElementName) as RenderCanvas;
            if (canvas != null)
            {
                canvas.Chart = this;
                canvas.ChartRenderer = _chartRenderer;
            }
            else
            {
                // The chart cannot render without this template part, so a template that lacks it
                // is rejected here rather than failing later.
                throw new Exception("Can't find render canvas");
            }

            // layers
            this._layersCanvas = this.GetTemplateChild(LayersElementName) as Canvas;

            if(this._layersCanvas != null)
            {
                foreach(var layer in this.Layers)
                {
                    // Annotation layers are skipped here; only the other layers are hosted as
                    // controls on the layers canvas.
                    if(!(layer is IAnnotationLayer))
                    {
                        Control control = layer as Control;
                        if(!this._layersCanvas.Children.Contains(control))
                        {
                            this._layersCanvas.Children.Add(control);
                        }
                    }
                }
            }

            // Scrollbars can be assigned before the template exists. AddScrollbar ignores them
            // while _layersCanvas is null, so they are attached here.
            AddScrollbar(_ax.Scrollbar);
            AddScrollbar(_ay.Scrollbar);

            foreach(var series in this.Series)
            {
                if(series.AxisX != null && series.AxisX.Scrollbar != null)
                {
                    AddScrollbar(series.AxisX.Scrollbar);
                }

                if(series.AxisY != null && series.AxisY.Scrollbar != null)
                {
                    AddScrollbar(series.AxisY.Scrollbar);
                }
            }
        }

        /// <summary>
        /// Gets or set chart type.
        /// </summary>
        public ChartType ChartType
        {
            get { return (ChartType)GetValue(ChartTypeProperty); }
            set
            {
                // The axes are updated only through this CLR setter. A value set by binding, style
                // or SetValue reaches ChartTypeProperty directly and leaves the axes' ChartType
                // unchanged.
                _ax.ChartType = _ay.ChartType = value;
                SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether and how values are stacked.
        /// </summary>
        public C1.Chart.Stacking Stacking
        {
            get 
            { 
                return (C1.Chart.Stacking)GetValue(StackingProperty);
            }
            set
            { 
                SetValue(StackingProperty, value); 
            }
        }

        /// <summary>
        /// Gets or sets whether the chart should use a rectangular
        /// or radial coordinate system.
        /// If you set <b>Rotated</b> to false, the chart will display
        /// bars horizontally, lines will be radial, pie charts will
        /// be drawn clockwise from the left. If you set rotated to
        /// true, the chart will display bars vertically, lines will
        /// radiate from the center, and pie charts will be drawn
        /// counter-clockwise from the right.
        /// </summary>
        public bool Rotated
        {
            get
            {
                return (bool)GetValue(RotatedProperty);
            }
            set 
            { 
                SetValue(RotatedProperty, value); 
            }
        }

        /// <summary>
        /// Gets or sets the rendering method of the chart.
        /// </summary>
        public RenderMode RenderMode
        {
            get 
            { 
                return (RenderMode)GetValue(RenderModeProperty);
            }
            set 
            { 
                SetValue(RenderModeProperty, value); 
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that contains
        /// X-values for the chart.
        /// For example, if the chart <see cref="FlexChartBase.ItemsSource"/> is an 
        /// array of objects that contain "Name" and "Downloads" properties, then
        /// setting the BindingX property to "Name" would make the chart show
        /// the name of each item on the X axis, while setting the <see cref="Series.Binding"/>
        /// property to "Downloads" would make each series display the Downloads
        /// values.
        /// </summary>
        public string BindingX
        {
            get 
            { 
                return (string)GetValue(BindingXProperty);
            }
            set
            { 
                SetValue(BindingXProperty, value); 
            }
        }

        /// <summary>
        /// Gets or sets the margin around the chart.
        /// The chart may not respect values that make the chart area too narrow.
        /// Set element values to <b>double.NaN</b> to let the chart determine the default value.
        /// </summary>
        public Thickness PlotMargin
        {
            get 
            {
                return (Thickness)GetValue(PlotMarginProperty);
            }
            set
            { 
                SetValue(PlotMarginProperty, value); 
            }
        }

        /// <summary>
        /// Gets the horizontal axis.
        /// </summary>
        public Axis AxisX
        {
            get
            {
                return _ax;
            }
            set
            {
                if (this._ax != value)
                {
                    // Detaches the old axis's scrollbar before replacing the axis, so it does not
                    // remain on the canvas.
                    RemoveScrollbar(this._ax.Scrollbar);
                    this._ax = value;
                    if (this._ax == null)
                    {
                        // A null assignment is replaced by a fresh bottom axis, so AxisX is never
                        // null. The forced AxisType below also overrides whatever type the
                        // assigned axis had.
                        this._ax = new Axis() { Position = C1.Chart.Position.Bottom };
                    }
                    this._ax.AxisType = C1.Chart.AxisType.X;
                    this._ax.Chart = (IChart)this;
                    this.AddScrollbar(this._ax.Scrollbar);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the vertical axis.
        /// </summary>
        public Axis AxisY
        {
            get
            {
                return _ay;
            }
            set
            {
                if (this._ay != value)
                {
                    RemoveScrollbar(this._ay.Scrollbar);
                    this._ay = value;
                    if (this._ay == null)
                    {
                        // As with AxisX, null becomes a fresh left axis, so AxisY is never null.
                        this._ay = new Axis() { Position = C1.Chart.Position.Left };
                    }
                    this._ay.AxisType = C1.Chart.AxisType.Y;
                    this._ay.Chart = (IChart)this;
                    AddScrollbar(_ay.Scrollbar);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets an object that contains additional chart options.
        /// </summary>
        public ChartOptions Options
        {
            get 
            { 
                return (ChartOptions)GetValue(OptionsProperty);
            }
            set 
            { 
                SetValue(OptionsProperty, value);
            }
        }
        /// <summary>
        /// Gets the collection that represents the <see cref="Series"/> objects displayed on the chart.
        /// </summary>
        
        public ObservableCollection<Series> Series
        {
            get
            {
                return _series;
            }
        }
        /// <summary>
        /// Gets the collection that represents the <see cref="Behaviors"/> objects displayed on the chart.
        /// </summary>
        
        public ObservableCollection<BELVIVAN.Chart.Interaction.IBehavior> Behaviors
        {
            get
            {
                return _behaviors;
            }
        }

        /// <summary>
        /// Gets the collection that represents the <see cref="Layers"/> objects displayed on the chart.
        /// </summary>
        public ObservableCollection<IChartLayer> Layers
        {
            get 
            { 
                return _layers; 
            }
        }
        
        /// <summary>
        /// Gets the collection that represents the <see cref="PlotAreas"/> objects displayed on the chart.
        /// </summary>
        public ObservableCollection<PlotArea> PlotAreas
        {
            get
            {
                return _plotAreas;
            }
        }
        /// <summary>
        /// Gets or sets the currently selected <see cref="Series"/>.
        /// </summary>
        public Series SelectedSeries
        {
            get 
            { 
                return (Series)GetValue(SelectedSeriesProperty);
            }
            set 
            { 
                SetValue(SelectedSeriesProperty, value); 
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataLabel"/> instance that contains options
        /// for the data label for this chart.
        /// </summary>
        public DataLabel DataLabel
        {
            get
            { 
                return _dataLabel; 
            }
            set
            {
                if (_dataLabel != value)
                {
                    _dataLabel = value;
                    if (_dataLabel != null)
                    {
                        _dataLabel.Chart = this;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="Rect"/> rectangle that represents the plot area on the view.
        /// </summary>
        public Rect PlotRect
        {
            get
            {
                _Rect rc = _chartRenderer.PlotRect;
                return new Rect(rc.Left, rc.Top, rc.Width, rc.Height);
            }
        }

        /// <summary>
        /// Gets or sets whether the axes should be draw on top of the chart content.
        /// </summary>
        public bool AxesOnTop
        {
            get { return (bool)GetValue(AxesOnTopProperty); }
            set { SetValue(AxesOnTopProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="Series.Visibility"/> property changes.
        /// </summary>
        public event EventHandler<SeriesEventArgs> SeriesVisibilityChanged;

        /// <summary>
        /// Render the chart into a stream.
        /// </summary>
        /// <param name="stream">The stream to save the chart image to.</param>
        /// <param name="fmt">The image format to use.</param>
        /// <param name="w">The output image width in pixels.</param>
        /// <param name="h">The output image height in pixels.</param>
        /// <param name="backColor">The output image background color.</param>
        public void SaveImage(Stream stream, ImageFormat fmt, int w = 0, int h = 0, System.Windows.Media.Color? backColor = null)
        {
            if (_chartRenderer != null)
            {
                // A width or height of 0 means use the control's current actual size, truncated to
                // whole pixels.
                int renderW = w == 0 ? (int)this.ActualWidth : w;
                int renderH = h == 0 ? (int)this.ActualHeight : h;

                // Background precedence is an explicit backColor, then this control's Background,
                // then a non-transparent solid canvas brush, then the parent's Background. White
                // is used if none of these apply.
                Brush background = new SolidColorBrush { Color = Colors.White };
                Brush brush = this.canvas?.Background;
                Color c = Colors.Transparent;

                if (brush is SolidColorBrush)
                    c = (brush as SolidColorBrush).Color;

                if (backColor != null)
                {
                    background = new SolidColorBrush { Color = backColor.Value };
                }
                else if (this.Background != null)
                {
                    background = this.Background;
                }
                else if (this.canvas != null && brush != null && c != Colors.Transparent)
                {
                    background = this.canvas.Background;
                }
                else if (this.Parent is Control && (this.Parent as Control).Background != null)
                {
                    background = (this.Parent as Control).Background;
                }
                else if (this.Parent is Panel && (this.Parent as Panel).Background != null)
                {
                    background = (this.Parent as Panel).Background;
                }

                if (fmt == ImageFormat.Svg)
                {
                    var renderEngine = new SvgRenderEngine(renderW, renderH);
                    // The SVG has no page colour of its own, so the background is drawn as a
                    // full-size rectangle. The fill is then reset so the chart's shapes are not
                    // painted with it.
                    renderEngine.SetFill(background);
                    renderEngine.DrawRect(0, 0, renderW, renderH);
                    renderEngine.SetFill(null);
                    _chartRenderer.RenderChart(this, renderEngine, renderW, renderH);
                    byte[] arr = System.Text.Encoding.UTF8.GetBytes(renderEngine.ToString());
                    if (arr != null)
                    {
                        if (arr.Length > 0)
                        {
                            stream.Write(arr, 0, arr.Length);
                        }
                    }
                    // The stream is rewound so callers can read the image straight away. This
                    // requires a seekable stream.
                    stream.Seek(0, SeekOrigin.Begin);
                }
                else
                {
                    var renderEngine = new Direct2DRenderEngine(true);
                    renderEngine.SetCanvas(new Canvas
                    {
                        Width = renderW,
                        Height = renderH,
                    });
                    // The bitmap is rendered offscreen to a detached canvas of the requested size,
                    // independent of the on-screen canvas.
                    renderEngine.BeginDraw(true, background, new Size(renderW, renderH));
                    _chartRenderer.RenderChart(this, renderEngine, renderW, renderH);
                    renderEngine.EndDraw();

                    renderEngine.SaveImage(stream, fmt, renderW, renderH);
                    renderEngine.Dispose();
                    renderEngine = null;
                    stream.Seek(0, SeekOrigin.Begin);
                }
            }
        }

        /// Test whether the page point is on the data, and return the result.

        /// <summary>
        /// Determines which chart element is at the specified position.
        /// </summary>
        /// <param name="pt">A point in coordinates relative to the chart control.</param>
        /// <returns>A <see cref="HitTestInfo"/> object that describes the element that was hit.</returns>
        public override HitTestInfo HitTest(Point pt)
        {
            return HitTest(pt, true);
        }

        /// Test whether the page point is on the data, and return the result.

        /// <summary>
        /// Determines which chart element is at the specified position.
        /// </summary>
        /// <param name="pt">A point in coordinates relative to the chart control.</param>
        /// <param name="testLines">Whether the line series are hit testable.</param>
        /// <returns>A <see cref="HitTestInfo"/> object that describes the element that was hit.</returns>
        public HitTestInfo HitTest(Point pt, bool testLines)
        {
            var hti = _chartRenderer.HitTest(new _Point(pt.X, pt.Y), testLines, true);
            return hti;
        }

        /// <summary>
        /// Determines which chart element is at the specified position.
        /// This is used when hovering over the chart if tooltips are set. It allows pointers in between lines.
        /// </summary>
        /// <param name="pt">A point in coordinates relative to the chart control.</param>
        /// <returns>A <see cref="HitTestInfo"/> object that describes the element that was hit.</returns>
        protected override HitTestInfo HitTestTooltip(Point pt)
        {
            var hti = _chartRenderer.HitTest(new _Point(pt.X, pt.Y), false, false);
            return hti;
        }

        /// <summary>
        /// Converts a point from element coordinates to data coordinates.
        /// </summary>
        /// <param name="pt">A point in element coordinates.</param>
        /// <returns>A <see cref="Point"/> object that represents the results of converting the input point to data coordinates.</returns>
        public Point PointToData(Point pt)
        {
            return new Point(AxisX.ConvertBack(pt.X), AxisY.ConvertBack(pt.Y));
        }

        /// <summary>
        /// Converts a point from data coordinates to element coordinates.
        /// </summary>
        /// <param name="pt">A point in data coordinates.</param>
        /// <returns>A <see cref="Point"/> object that represents the results of converting the input point to element coordinates.</returns>
        public Point DataToPoint(Point pt)
        {
            return new Point(AxisX.Convert(pt.X), AxisY.Convert(pt.Y));
        }

        internal void AddScrollbar(C1AxisScrollbar scrollbar)
        {
            // A scrollbar is added at most once, and only once the template's layers canvas
            // exists.
            if (scrollbar != null && _layersCanvas != null && !this._layersCanvas.Children.Contains(scrollbar))
            {
                if(scrollbar.ParentAxis != null)
                {
                    // Orientation follows the parent axis: X axes get a horizontal bar, all other
                    // axes a vertical one.
                    scrollbar.Orientation = scrollbar.ParentAxis.AxisType == C1.Chart.AxisType.X ? 
                        System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical;
                }

                this._layersCanvas.Children.Add(scrollbar);
            }
        }

        internal void RemoveScrollbar(C1AxisScrollbar scrollbar)
        {
            if (scrollbar != null && _layersCanvas != null && this._layersCanvas.Children.Contains(scrollbar))
            {
                this._layersCanvas.Children.Remove(scrollbar);
            }
        }

        #region IChart

        IAxis IChart.AxisX
        {
            get { return AxisX; }
        }

        IAxis IChart.AxisY
        {
            get { return AxisY; }
        }

        IDataLabel IChart.DataLabel
        {
            get { return _dataLabel; }
        }

        internal ChartRenderer Renderer
        {
            get { return _chartRenderer; }
        }

        bool IChart.IsRotated()
        {
            // Bar charts invert the Rotated flag, so a bar chart with Rotated false reports itself
            // as rotated.
            return ChartType != ChartType.Bar ? Rotated : !Rotated;
        }

        /// <summary>
        /// The two default axes come first, followed by each distinct series axis in series order.
        /// Axes supplied through IAxesProvider are appended without the duplicate check.
        /// </summary>
        List<IAxis> IChart.GetAxes()
        {
            List<IAxis> list = new List<IAxis>();
            list.Add(_ax);
            list.Add(_ay);

            int count = this.Series.Count;
            for (int i = 0; i < count; i++)
            {
                Series ser = this.Series[i];

                Axis axisX = ser.AxisX;
                if (axisX != null && !list.Contains(axisX))
                {
                    list.Add(axisX);
                    axisX.Chart = this;
                }

                Axis axisY = ser.AxisY;
                if (axisY != null && !list.Contains(axisY))
                {
                    list.Add(axisY);
                    axisY.Chart = this;
                }

                IAxesProvider axesProv = ser as IAxesProvider;
                if (axesProv != null)
                {
                    List<IAxis> axes = axesProv.GetAxes();
                    if (axes != null)
                    {
                        list.AddRange(axes);
                    }
                }
            }

            return list;
        }

        _Rect IChart.GetPlotRect()
        {
            return _chartRenderer.PlotRect;
        }

        _Margin IChart.GetPlotMargin()
        {
            return new _Margin
            {
                Bottom = this.PlotMargin.Bottom,
                Left = this.PlotMargin.Left,
                Right = this.PlotMargin.Right,
                Top = this.PlotMargin.Top
            };
        }

        /// <summary>
        /// Takes the first series that uses the default axes, or has no axes of its own, as the
        /// source of X items. Grouped axis labels take priority over the bound values.
        /// </summary>
        List<object> IChart.GetXItems()
        {
            List<object> xitems = null;

            Series series = null;
            foreach (Series ser in this.Series)
            {
                if (ser.AxisX == this.AxisX && ser.AxisY == this.AxisY)
                {
                    series = ser;
                    break;
                }
                else if (ser.AxisX == null && ser.AxisY == null)
                {
                    series = ser;
                    break;
                }
            }
            var itemsSource = series != null && series.GroupInfo != null ? series.GroupInfo.Data : this.ItemsSource;
            
            if (series != null && series.GroupInfo != null && series.GroupInfo.AxisGroupedLabels.Any())
            {
                return series.GroupInfo.AxisGroupedLabels[0].Select(p => (object)p.Name).ToList();
            }

            var binding = this.BindingX;
            if (string.IsNullOrEmpty(binding) && series != null)
            {
                binding = series.BindingX;
            }

            if (itemsSource != null && !string.IsNullOrEmpty(binding))
            {
                xitems = new List<object>();
                // Values are read from itemsSource above, which is the series' group data when
                // the series has it.
                var items = itemsSource as System.Collections.IEnumerable;
                if (items != null)
                {
                    foreach (var pt in items)
                    {
                        var item = DataUtils.GetValue(pt, binding);
                        // int, float and decimal are widened to double so X items compare as one
                        // numeric type. Other types, such as long or string, are kept as they are.
                        if (item is int || item is float || item is decimal)
                        {
                            item = Convert.ToDouble(item);
                        }
                        xitems.Add(item);
                    }
                }

                // Only the first waterfall series and the first box-and-whisker series adjust the
                // X items.
                var waterfall = this.Series.Where(s => s is IWaterfall).FirstOrDefault() as IWaterfall;
                if (waterfall != null)
                {
                    waterfall.UpdateXItems(xitems);
                }

                var bw = this.Series.Where(s => s is IBoxWhisker).FirstOrDefault() as IBoxWhisker;
                if (bw != null)
                {
                  xitems =  bw.UpdateXItems(xitems);
                }
            }
            return xitems;
        }

        protected override bool CanShowTooltip
        {
            // Tooltips are suppressed while an animation is running (Position below 1), since
            // hit-test geometry changes every frame.
            get { return base.CanShowTooltip && this._animationHelper.Position == 1; }
        }

        /// <summary>
        /// A non-empty tooltip on the series replaces the chart template. A series without its own
        /// ChartType uses the chart's type.
        /// </summary>
        protected override string GetContent(HitTestInfo hti, string template)
        {
            var ser = hti.Series as Series;
            if (ser != null && !string.IsNullOrEmpty(ser.Tooltip))
                template = ser.Tooltip;

            ChartType type;
            if (hti.Series == null || hti.Series.ChartType == null)
            {
                type = ChartType;
            }
            else
            {
                type = hti.Series.ChartType.Value;
            }
            var content = _chartRenderer.GetContent(hti, Binding, template, type);
            return content;
        }

        object IChart.GetOption(string name)
        {
            switch (name)
            {
                case "ClusterSize":
                    // When Options is null, defaults apply: a 70 percent cluster size, bubble
                    // sizes from 5 to 30, and a funnel neck of 0.2 width and 0 height. Unknown
                    // names return null.
                    var gap = this.Options == null ? new ElementSize { SizeType = ElementSizeType.Percentage, Value = 70 } : Options.ClusterSize;
                    return gap;
                case "InterpolateNulls":
                    var flag = this.Options == null ? false : Options.InterpolateNulls;
                    return flag;
                case "BubbleMinSize":
                    return this.Options == null ? 5 : Options.BubbleMinSize;
                case "BubbleMaxSize":
                    return this.Options == null ? 30 : Options.BubbleMaxSize;
                case "FunnelNeckWidth":
                    return this.Options == null ? 0.2 : Options.FunnelNeckWidth;
                case "FunnelNeckHeight":
                    return this.Options == null ? 0 : Options.FunnelNeckHeight;
                case "FunnelType":
                    return this.Options == null ? default(C1.Chart.FunnelChartType) : (C1.Chart.FunnelChartType)Options.FunnelType;
                case "AxesOnTop":
                    return this.AxesOnTop;
            }
            return null;
        }
        #endregion // IChart

        #region ISeriesList

        IList<ISeries> IChart.Series
        {
            get
            {
                // Lazily built snapshot. It stays valid until the series collection changes, when
                // the handler in the constructor sets it back to null.
                if (_seriesList == null)
                {
                    _seriesList = _series.ToList<ISeries>();
                }
                return _seriesList;
            }
            set
            {
                // Clearing raises CollectionChanged. Each Add then raises it again, so the chart
                // is invalidated once per series.
                _series.Clear();
                if (value != null)
                {
                    foreach (var ser in value)
                    {
                        // Entries that are not a Series are silently skipped.
                        var fs = ser as Series;
                        if (fs != null)
                            this.Series.Add(fs);
                    }
                }
            }
        }
        #endregion // ISeriesList
             
        #region ISelector
        ISeries IChart.SelectedSeries
        {
            get { return this.SelectedSeries; }
        }

        #endregion // ISelector

        #region IChartSurface

        ISeries IChart.CreateSeries()
        {
            return new Series();
        }

        void IChart.OnRenderingData(IRenderEngine engine)
        {
            // Hook for future.
        }

        IList<IPlotArea> IChart.GetPlotAreas()
        {
            return _plotAreas.ToList<IPlotArea>();
        }

        internal virtual ChartRenderer CreateChartRenderer()
        {
            return new ChartRenderer(this);
        }

        #endregion // IChartSurface

        #region internal

        internal override Canvas RenderCanvas
        {
            get { return this.canvas; }
        }

        /// <summary>
        /// Every new Options object is linked back to the chart before the redraw, so its later
        /// changes can reach this chart.
        /// </summary>
        protected static void OptionsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var fc = (FlexChart)obj;
            if (fc.Options != null)
            {
                fc.Options.Chart = fc;
            }
            fc.Invalidate();
        }

        private void HandleLegendToggle(Point pt)
        {
            int index = _legend.HitTest(pt.X, pt.Y);
            // A funnel chart draws one series, so any legend click toggles series 0, even when the
            // hit test missed (index -1).
            index = ChartType == ChartType.Funnel ? 0 : index;
            if ((index >= 0 && index < this.Series.Count) || (ChartType == ChartType.Funnel && this.Series.Count > 0))
            {
                var s = this.Series[index];
                // Only Visible and Legend toggle between each other. A series with any other
                // visibility is left unchanged.
                if (s.Visibility == SeriesVisibility.Visible)
                {
                    s.Visibility = SeriesVisibility.Legend;
                }
                else if (s.Visibility == SeriesVisibility.Legend)
                {
                    s.Visibility = SeriesVisibility.Visible;
                }
            }
        }

        private void HandleSelection(Point pt)
        {
            // Lines are hit-testable only in series mode. Point mode needs a concrete point index.
            var hti = HitTest(pt, SelectionMode == ChartSelectionMode.Series);

            // A selection change is bracketed by BeginSelection and EndSelection only when the
            // series or the point index actually changes. Repeated clicks on the same item do
            // nothing.
            bool invalidate = SelectedSeries != hti.Series || (SelectionMode == ChartSelectionMode.Point && SelectedIndex != hti.PointIndex);
            if (invalidate)
            {
                BeginSelection();
            }

            if (SelectionMode == ChartSelectionMode.Series)
            {
                if (hti.Series != null)
                {
                    // A legend hit selects its series regardless of distance. A plot hit must fall
                    // within 2 units, otherwise the selection is cleared.
                    if (hti.ChartElement == C1.Chart.ChartElement.Legend)
                    {
                        SelectedSeries = hti.Series as Series;
                        SelectedIndex = -1;
                    }
                    else if (hti.Distance < 2)
                    {
                        SelectedSeries = hti.Series as Series;
                        SelectedIndex = -1;
                    }
                    else
                    {
                        SelectedSeries = null;
                        SelectedIndex = -1;
                    }
                }
                else
                {
                    SelectedSeries = null;
                    SelectedIndex = -1;
                }
            }
            else if (SelectionMode == ChartSelectionMode.Point)
            {
                if (hti.PointIndex >= 0 && hti.Distance < 2)
                {
                    SelectedSeries = hti.Series as Series;
                    SelectedIndex = hti.PointIndex;
                }
                else
                {
                    SelectedSeries = null;
                    SelectedIndex = -1;
                }
            }

            if (invalidate)
            {
                EndSelection();
            }
        }

        protected override void OnItemsSourceChanged(object oldValue)
        {
            if (this.Series != null)
            {
                foreach (Series ser in this.Series)
                {
                    ser.HandleItemsSourceChanged();
                }
            }
        }

        /// <summary>
        /// Called when a mouse button is pressed.
        /// </summary>
        /// <param name="e">Provides data for mouse events.</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // call base.
            base.OnMouseDown(e);

            if (LegendToggle)
            {
                var pt = e.GetPosition(this);
                HandleLegendToggle(pt);
            }

            // Series axes are added only once, so a shared axis is hit-tested, and its level
            // toggled, once per click.
            List<IAxis> axes = new List<IAxis> { AxisX, AxisY };
            foreach (var series in this.Series)
            {
                if (series.AxisX != null && !axes.Contains(series.AxisX))
                    axes.Add(series.AxisX);
                if (series.AxisY != null && !axes.Contains(series.AxisY))
                    axes.Add(series.AxisY);
            }

            bool update = false;
            foreach (IAxis axis in axes)
            {
                Point p = e.GetPosition(this);
                var chartAxis = axis as Axis;
                // A negative index means the click missed this axis's group labels.
                int index = chartAxis._axrend.HitTest(p.X, p.Y);

                if (index >= 0)
                {
                    // The hit index is 0-based and the level is 1-based. A positive level L grows
                    // to the clicked depth, or drops by one when its own depth is clicked. For
                    // example, L=2: clicking index 2 gives 3, clicking index 1 gives 1.
                    int idx = index + 1;
                    int level = chartAxis.GroupVisibilityLevel;

                    if (level > 0)
                    {
                        if (idx > level)
                        {
                            level = idx;
                        } 
                        else if  (idx == level)
                        {
                            level--;
                        }
                        update = true;
                    }
                    else  if (level < 0)
                    {
                        // A negative level stores the depth as -L and mirrors the rule: buttons
                        // stand on levels 1..L. For example, L=-2: clicking index 0 gives -1,
                        // clicking index 1 gives -3.
                        if (idx < -level)
                        {
                            level = -idx;
                        } 
                        else if  (idx == -level)
                        {
                            level--;
                        }
                        update = true;
                    }

                    // Once set, update stays true for later axes, so axes with level 0 are
                    // reassigned their unchanged value.
                    if (update)
                    {
                        chartAxis.GroupVisibilityLevel = level;
                    }
                }
            }

            // do selection.
            if (this.SelectionMode != ChartSelectionMode.None)
            {
                var pt = e.GetPosition(this);
                HandleSelection(pt);
            }
        }

        /// <summary>
        /// Invalidates the control and causes a re-rendering of the element.
        /// </summary>
        public override void Invalidate()
        {
            // Renders only when no update batch is open (_updating is zero). With update animation
            // or axis animation enabled and no animation running (Position is 1.0), a new
            // animation starts instead of a plain redraw. StartAnimation calls back into
            // Invalidate while Position is below 1, so that inner call falls through to the direct
            // redraw and does not recurse.
            if (_updating == 0)
            {
                if (this.canvas != null)
                {
                    // Design mode is excluded so the designer surface never starts the animation
                    // timer.
                    if (_animationHelper.Enabled || _animationHelper.AnimateAxes)
                    {
                        if (this._animationHelper.Position == 1.0 && !this.IsDesignMode)
                        {
                            StartAnimation();
                            return;
                        }
                    }
                    this.canvas.Dirty = true;
                    this.canvas.InvalidateArrange();
                }
            }
        }

        internal void OnSeriesVisiblityChanged(Series series)
        {
            if (this.SeriesVisibilityChanged != null)
            {
                this.SeriesVisibilityChanged(this, new SeriesEventArgs(series));
            }
        }

        /// <summary>
        /// Occurs before the chart renders a data label. Useful for performing custom rendering.
        /// </summary>
        public event EventHandler<RenderDataLabelEventArgs> LabelRendering;

        /// <summary>
        /// Occurs after the chart renders a data label. Useful for performing custom rendering.
        /// </summary>
        public event EventHandler<RenderDataLabelEventArgs> LabelRendered;

        bool IChart.OnLabelRendering(IRenderEngine engine, ref string text, ISeries series, int index, ref double x, ref double y)
        {
            if (LabelRendering != null)
            {
                var e = new RenderDataLabelEventArgs(engine, text, series, index, new Point(x, y));
                LabelRendering(this, e);
                text = e.Text;
                x = e.Point.X;
                y = e.Point.Y;
                // Handlers can change the label text and position through the event args. Setting
                // Cancel stops the label from being drawn.
                return !e.Cancel;
            }
            return true;
        }

        void IChart.OnLabelRendered(IRenderEngine engine, string text, ISeries series, int index, double x, double y)
        {
            if (LabelRendered != null)
            {
                var e = new RenderDataLabelEventArgs(engine, text, series, index, new Point(x, y));
                LabelRendered(this, e);
            }
        }

        private void OnBehaviorCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset does not fill OldItems, so Clear() on Behaviors leaves the removed behaviors
            // attached. The same applies to Layers below.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        BELVIVAN.Chart.Interaction.IBehavior behavior = (item as BELVIVAN.Chart.Interaction.IBehavior);
                        if (behavior != null)
                        {
                            // Chart is assigned before OnAttach so the behavior can use it during
                            // attach. On removal it is set to null before OnDetach.
                            behavior.Chart = this;
                            behavior.OnAttach();
                        }
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Reset)
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        BELVIVAN.Chart.Interaction.IBehavior behavior = (item as BELVIVAN.Chart.Interaction.IBehavior);
                        if (behavior != null)
                        {
                            behavior.Chart = null;
                            behavior.OnDetach();
                        }
                    }
                }
            }
        }

        private void OnLayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        IChartLayer layer = item as IChartLayer;
                        if (layer != null)
                        {
                            layer.Chart = this;

                            // Before the template is applied, layers are only linked to the chart.
                            // OnApplyTemplate adds them to the canvas later.
                            if (this._layersCanvas != null && !(layer is IAnnotationLayer))
                            {
                                this._layersCanvas.Children.Add(item as Control);
                            }
                        }
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Reset)
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        IChartLayer layer = item as IChartLayer;
                        if (layer != null)
                        {
                            layer.Chart = null;

                            if(this._layersCanvas != null && !(layer is IAnnotationLayer))
                            {
                                this._layersCanvas.Children.Remove(item as Control);
                            }
                        }
                    }
                }
            }
        }


        void ISupportCustomRenderEngine.Attach(ICustomRenderEngine engine)
        {
        }

        void ISupportCustomRenderEngine.Render(IRenderEngine engine, int w, int h)
        {
            _chartRenderer.RenderChart(this, engine, w, h);
        }

        void ISupportCustomRenderEngine.Detach()
        {
        }
        #endregion // internal

        #region IHitTester

        void IHitTester.Add(_Rect rect, int si, int pi, double datax, double datay)
        {
            // Each hit region carries the series index, point index and data values, so a hit can
            // be mapped back to its data point.
            var r = new RectArea(rect) { Tag = new DataPoint(si, pi, datax, datay) };
            _chartRenderer.HitTester.Add(r, si);
        }

        #endregion // IHitTester

        #region Animation

        private AnimationHelper _animationHelper;
        private DispatcherTimer _animationTimer;

        /// <summary>
        /// Gets some options regarding the initial loading animation.
        /// </summary>
        public AnimationLoadOptions AnimationLoad
        {
            get 
            { 
                return _animationHelper.LoadOptions; 
            }
        }

        /// <summary>
        /// Gets some options regarding the animation that occurs when the chart is updated
        /// with new data or some settings are changed.
        /// </summary>
        public AnimationOptions AnimationUpdate
        {
            get 
            { 
                return _animationHelper.UpdateOptions; 
            }
        }

        /// <summary>
        /// Gets or sets the animation type (transformation) of the chart.
        /// </summary>
        public AnimationSettings AnimationSettings
        {
            get 
            { 
                return _animationHelper.Settings;
            }
            set 
            { 
                _animationHelper.Settings = value; 
            }
        }

        /// <summary>
        /// Occurs when chart values are being transformed by the animation.
        /// </summary>
        public event System.EventHandler<AnimationTransformEventArgs> AnimationTransform
        {
            add
            {
                _animationHelper.AnimationTransform += value;
            }
            remove
            {
                _animationHelper.AnimationTransform -= value;
            }
        }

        bool IAnimatedChart.IsAnimating
        {
            // Position runs toward 1. Any other value means an animation is in progress.
            get { return this._animationHelper.Position != 1; }
        }

        double IAnimatedChart.T
        {
            get { return this._animationHelper.Position; }
        }

        double[] IAnimatedChart.TransformValues(double[] values, C1.Chart.AxisType atype, ISeries ser)
        {
            return this._animationHelper.TransformValues(values, atype, ser);
        }

        ISeries[] IAnimatedChart.GetSeries()
        {
            return this._animationHelper.GetSeries();
        }

        bool IAnimatedChart.IsVisible(ISeries ser)
        {
            return this._animationHelper.IsVisible(ser);
        }

        object IAnimatedChart.DataSource
        {
            get { return this.ItemsSource; }
        }

        bool IAnimatedChart.AnimateAxes
        {
            get { return this._animationHelper.AnimateAxes; }
        }

        private void StartAnimation()
        {
            if (ToolTip != null)
                ToolTip.IsOpen = false;

            if (this._animationTimer == null)
            {
                this._animationTimer = new DispatcherTimer();
                this._animationTimer.Tick += new EventHandler(_animationTimer_Tick);
            }
            // The helper must reset Position before Invalidate runs. If Position were still 1,
            // Invalidate would call StartAnimation again without end.
            this._animationHelper.StartAnimation();
            Invalidate();
            // The interval is read on every start, so a changed AnimationOptions.Interval takes
            // effect on the next animation.
            this._animationTimer.Interval = TimeSpan.FromMilliseconds(AnimationOptions.Interval);
            this._animationTimer.Start();
        }

        private void StopAnimation()
        {
            this._animationHelper.StopAnimation();
        }

        void _animationTimer_Tick(object sender, EventArgs e)
        {
            // Tick returns false once the animation has reached its end. The timer stops first so
            // no further ticks arrive. The final frame is still drawn by the ForceRedraw below.
            if (!this._animationHelper.Tick())
            {
                this._animationTimer.Stop();
                this.StopAnimation();
            }
            this.ForceRedraw();
        }

        /// <summary>
        /// Marks the canvas dirty without going through Invalidate, so animation frames never
        /// restart the animation.
        /// </summary>
        private void ForceRedraw()
        {
            if (this.canvas != null)
            {
                this.canvas.Dirty = true;
                this.canvas.InvalidateArrange();
            }
        }
        #endregion // Animation
    }
}

/*
 * Shows a WPF pie chart whose slice values are read from the items in ItemsSource and drawn by a
 * PieRenderer onto a templated PieCanvas. When the source collection or its items change, the
 * CollectionHelper handler sets the data-changed flag and calls Invalidate. Invalidate either
 * starts the update animation or calls Bind, which fills _values, _names and the per-group lists,
 * and then marks the canvas dirty so it redraws on the next arrange pass. The renderer reads data
 * back through the explicit IPieChart, IMultiPieChart and IAnimatedPieChart members, which also
 * raise the slice and label events. OnApplyTemplate must find the canvas before anything is drawn,
 * and SaveImage renders the same data off-screen to SVG or a bitmap stream.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections;
using System.Collections.Generic;
using C1.Chart;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents the FlexPie control. 
    /// <para>FlexPie is a control that visualizes a Pie Chart.</para>
    /// </summary>
    [TemplatePart(Name = CanvasElementName, Type = typeof(PieCanvas))]
    public class FlexPie : FlexChartBase, IPieChart, IAnimatedPieChart, IMultiPieChart
    {
        /// <summary>
        /// Identifies the <see cref="BindingName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BindingNameProperty = DependencyProperty.Register(
            "BindingName", typeof(string), typeof(FlexPie), new PropertyMetadata("", DataPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Reversed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ReversedProperty = DependencyProperty.Register(
            "Reversed", typeof(bool), typeof(FlexPie), new PropertyMetadata(false, PropertyChanged));
        /// <summary>
        /// Identifies the <see cref="Offset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register(
            "Offset", typeof(double), typeof(FlexPie), new PropertyMetadata(0d, PropertyChanged));
        /// <summary>
        /// Identifies the <see cref="InnerRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerRadiusProperty = DependencyProperty.Register(
            "InnerRadius", typeof(double), typeof(FlexPie), new PropertyMetadata(0.0, PropertyChanged));
        /// <summary>
        /// Identifies the <see cref="StartAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register(
            "StartAngle", typeof(double), typeof(FlexPie), new PropertyMetadata(0.0, PropertyChanged));
        /// <summary>
        /// Identifies the <see cref="SelectedItemOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemOffsetProperty = DependencyProperty.Register(
            "SelectedItemOffset", typeof(double), typeof(FlexPie), new PropertyMetadata(0.0, PropertyChanged));
        /// <summary>
        /// Identifies the <see cref="SelectedItemPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemPositionProperty = DependencyProperty.Register(
            "SelectedItemPosition", typeof(Position), typeof(FlexPie), new PropertyMetadata(Position.Auto, PropertyChanged));

        /// <summary>
        /// Holds the template part, which stays null until OnApplyTemplate runs; Invalidate does
        /// nothing while it is null.
        /// </summary>
        private PieCanvas _canvas;
        internal const string CanvasElementName = "canvas";
        /// <summary>
        /// Created once in the constructor, then shared with the canvas in OnApplyTemplate and used
        /// for hit testing, sums and image export.
        /// </summary>
        private PieRenderer _renderer;
        private PieDataLabel _dataLabel;
        private CollectionHelper _collectionHelper;
        /// <summary>
        /// Holds the first group's values. Bind resets it and _names each time, e.g. items {Name
        /// "A", Value 3} and {Name "B", Value 5} with Binding "Value" and BindingName "Name" give
        /// _values [3, 5] and _names ["A", "B"].
        /// </summary>
        private double[] _values;
        private string[] _names;
        /// <summary>
        /// When non-null, these titles replace the binding-derived group names returned by
        /// GetGroupName.
        /// </summary>
        private string[] _titles;

        static FlexPie()
        {
            // Makes WPF look up the theme style keyed to FlexPie, which must supply the PieCanvas
            // named by CanvasElementName.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlexPie), new FrameworkPropertyMetadata(typeof(FlexPie)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPie"/> class.
        /// </summary>
        public FlexPie()
        {
            // CreateChartRenderer is virtual and is called from this constructor, so an override
            // runs before the derived class's constructor body.
            _renderer = CreateChartRenderer();
            _dataLabel = new PieDataLabel();
            // Links the label settings back to this chart; the DataLabel setter does the same for
            // replacement labels.
            _dataLabel.Chart = this;
            // _animationHelper is assigned only here, so the animation properties and Invalidate
            // can use it without null checks.
            _animationHelper = new PieAnimationHelper(this);
        }

        /// <summary>
        /// It specifies the name of the property of items in <see cref="FlexChartBase.ItemsSource"/> providing values.
        /// </summary>
        public string BindingName
        {
            get { return (string)GetValue(BindingNameProperty); }
            set { SetValue(BindingNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the pie chart draws its slices clock-wise; otherwise counter-clock-wise.
        /// </summary>
        public bool Reversed
        {
            get { return (bool)GetValue(ReversedProperty); }
            set { SetValue(ReversedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance between the center of the pie chart and its slices.
        /// </summary>
        public double Offset
        {
            get { return (double)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the inner radius.
        /// </summary>
        /// <remarks>
        /// If it's greater than 0, a donut pie is rendered.
        /// </remarks>
        public double InnerRadius
        {
            get { return (double)GetValue(InnerRadiusProperty); }
            set { SetValue(InnerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the start angle in degrees.
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the percentage distance between selected pie and others.
        /// </summary>
        public double SelectedItemOffset
        {
            get { return (double)GetValue(SelectedItemOffsetProperty); }
            set { SetValue(SelectedItemOffsetProperty, value); }
        }
        /// <summary>
        /// Gets or sets the position of selected pie.
        /// </summary>
        public Position SelectedItemPosition
        {
            get { return (Position)GetValue(SelectedItemPositionProperty); }
            set { SetValue(SelectedItemPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="PieDataLabel"/> object containing label settings for the chart.
        /// </summary>
        public PieDataLabel DataLabel
        {
            get { return _dataLabel; }
            set
            {
                // Assigning the same instance again causes no redraw. A null value is stored, but
                // only a non-null label is linked to the chart.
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
        /// Gets or sets the titles of each group. Can be used to specify the legend displayed when binding a FlexPie to a <see cref="IMultiPieChart"/>.
        /// </summary>
        public string[] Titles
        {
            get
            {
                return _titles;
            }
            set
            {
                // The comparison is by reference, so changing elements inside the current array
                // does not call Invalidate.
                if (_titles != value)
                {
                    _titles = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns the <see cref="HitTestInfo"/> object for a given point.
        /// </summary>
        /// <param name="pt">A point in control coordinates for which hit test information is retrieved.</param>
        public override HitTestInfo HitTest(Point pt)
        {
            // Converts the WPF point to the renderer's _Point type; the result refers to slices in
            // control coordinates.
            return _renderer.HitTest(new _Point(pt.X, pt.Y));
        }
        #region rendering
        IPieDataLabel IPieChart.DataLabel
        {
            get { return _dataLabel; }
        }
        internal override Canvas RenderCanvas
        {
            get
            {
                return _canvas;
            }
        }

          public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must contain a PieCanvas named "canvas", otherwise an exception is
            // thrown. After wiring the renderer, Invalidate binds any data that was set before the
            // template was applied.
            _canvas = GetTemplateChild(CanvasElementName) as PieCanvas;
            if (_canvas != null)
            {
                _canvas.Chart = this;
                _canvas.PieRenderer = _renderer;
                Invalidate();
            }
            else
            {
                throw new Exception("Can't find render canvas");
            }
        }

        /// <summary>
        /// Invalidates the control force it to update its rendering.
        /// </summary>
        public override void Invalidate()
        {
            // Rendering is skipped while _updating is non-zero or before the template supplies the
            // canvas.
            if (_updating == 0)
            {
                if (_canvas != null)
                {
                    // The update animation starts only when animation is enabled, the helper is
                    // idle (Position 1), the data has changed, no timer is running and the control
                    // is not in design mode. StartAnimation performs its own Invalidate, so this
                    // call returns right away.
                    if (_animationHelper.Enabled && _animationHelper.Position == 1d && _dataChanged)
                    {
                        if (_animationTimer == null || !_animationTimer.IsEnabled)
                        {
                            if (!IsDesignMode)
                            {
                                StartAnimation();
                                return;
                            }
                        }
                    }
                    // Rebinding happens only when the data was flagged as changed. Clearing the
                    // flag afterwards means later property-only changes just redraw.
                    if (_dataChanged)
                    {
                        Bind();
                        _dataChanged = false;
                    }
                    // Setting Dirty together with InvalidateArrange makes the canvas repaint on
                    // its next arrange pass.
                    _canvas.Dirty = true;
                    _canvas.InvalidateArrange();
                }
            }
        }

        private void HandleSelection(Point pt)
        {
            HitTestInfo hr = HitTest(pt);
            // Selection changes only in Point mode. A click must hit a slice (PointIndex >= 0)
            // with Distance below 2, e.g. 1.5 selects it, while 2 or a miss clears SelectedIndex
            // to -1.
            if (SelectionMode == ChartSelectionMode.Point)
            {
                if (hr.PointIndex >= 0 && hr.Distance < 2)
                {
                    SelectedIndex = hr.PointIndex;
                }
                else
                {
                    SelectedIndex = -1;
                }
            }
        }

        // Responds to changes in the ItemsSource property.
        // Prepares item notification and delegate registration for data notification.
        protected override void OnItemsSourceChanged(object oldValue)
        {
            // The first call creates the helper and subscribes HandleCollectionChanged once. Later
            // calls reuse that helper for the new source, so the handler is not subscribed twice.
            if (_collectionHelper != null)
            {
                _collectionHelper.Dispose();
                _collectionHelper.ItemsSource = ItemsSource;
            }
            else
            {
                _collectionHelper = new CollectionHelper(ItemsSource);
                _collectionHelper.CollectionChanged += HandleCollectionChanged;
            }
            // Attaches item-level change handlers, so an edit to one item's value also triggers a
            // rebind.
            NotifyPropertyChanged(ItemsSource);
            base.OnItemsSourceChanged(oldValue);
        }

        // Register handlers for data notification support interfaces.
        private void NotifyPropertyChanged(object obj)
        {
            // Only sources typed as IEnumerable<INotifyPropertyChanged> qualify, which by
            // covariance includes a List<T> of such classes. Non-generic lists are skipped.
            IEnumerable<INotifyPropertyChanged> ipcs = obj as IEnumerable<INotifyPropertyChanged>;
            if (ipcs != null)
            {
                NotifyPropertyChanged(ipcs);
            }
        }

        private void NotifyPropertyChanged(IEnumerable<INotifyPropertyChanged> ipcs)
        {
            foreach (INotifyPropertyChanged ipc in ipcs)
            {
                _collectionHelper.AttachPropertyChangedEvent(ipc);
            }
        }

        /// <summary>
        /// Any collection or item change marks the data as changed, so this Invalidate rebinds or
        /// animates.
        /// </summary>
        private void HandleCollectionChanged(object sender, EventArgs e)
        {
            _dataChanged = true;
            Invalidate();
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (SelectionMode == ChartSelectionMode.Point)
            {
                Point pt = e.GetPosition(this);
                // A legend entry hit takes priority. An index of -1 means the legend was missed,
                // so slice hit testing decides the selection.
                int idx = _legend.HitTest(pt.X, pt.Y);
                if (idx > -1)
                {
                    SelectedIndex = idx;
                }
                else
                {
                    HandleSelection(pt);
                }
            }
        }

        /// <summary>
        /// Updates the chart by binding the chart to the specified data.
        /// </summary>
        protected virtual void Bind()
        {
            _names = null;
            _values = null;
            var binding = Binding;
            // A comma makes Binding a multi-group list. For example "Sales, Cost," splits and
            // trims to ["Sales", "Cost", ""]; the empty entry is skipped, ngr becomes 2, and
            // groupNames is ["Sales", "Cost"].
            if (binding != null && binding.IndexOf(',') >= 0)
            {
                //multi groups
                ngr = 0;
                listValues.Clear();
                groupNames.Clear();
                string[] bindings = Array.ConvertAll(binding.Split(','), b => b.Trim());
                for(int gi = 0; gi < bindings.Length; gi++)
                {
                    if (!string.IsNullOrEmpty(bindings[gi]))
                    {
                        ngr++;
                        // Only the first group is passed BindingName, so _names is built from that
                        // pass. Later groups pass null and leave _names as it is.
                        listValues.Add(PerformBind(bindings[gi], (listValues.Count == 0) ? BindingName : null));
                        groupNames.Add(bindings[gi]);
                    }
                }
                // The top-level values used by IPieChart are those of the first group.
                if(listValues.Count > 0 && listValues[0] != null)
                {
                    _values = listValues[0];
                }
            }
            else
            {
                // A single binding forms one group whose array is also _values. ngr is set to 1
                // even when PerformBind returns null.
                _values = PerformBind(binding, BindingName);
                listValues.Clear();
                listValues.Add(_values);
                ngr = 1;
            }
        }

        private double[] PerformBind(string binding, string bindingName)
        {
            double[] vals = null;
            IEnumerable itemsSource = ItemsSource as IEnumerable;
            // With no enumerable source or an empty binding, null is returned and both fields are
            // cleared.
            if (itemsSource != null && !string.IsNullOrEmpty(binding))
            {
                List<double> values = new List<double>();
                List<string> names = null;
                foreach (var item in itemsSource)
                {
                    if (item != null)
                    {
                        double val = DataUtils.ToDouble(DataUtils.GetValue(item, binding));
                        values.Add(val);
                        // The names list is created lazily, so _names is not rebuilt when
                        // bindingName is empty.
                        if (!string.IsNullOrEmpty(bindingName))
                        {
                            if (names == null)
                            {
                                names = new List<string>();
                            }
                            var obj = DataUtils.GetValue(item, bindingName);
                            // A null name becomes an empty string, which keeps _names the same
                            // length as the values.
                            names.Add(obj != null ? obj.ToString() : "");
                        }
                    }
                }
                vals = values.ToArray();
                if (names != null)
                {
                    _names = names.ToArray();
                }
            }
            else {
                _names = null;
                _values = null;
            }
            return vals;
        }
        #endregion
        #region IPieChart

        double[] IPieChart.GetValues()
        {
            return _values;
        }

        /// <summary>
        /// GetNames and GetLegendLabels both return _names, so each legend entry shows its slice's
        /// bound name.
        /// </summary>
        string[] IPieChart.GetNames()
        {
            return _names;
        }

        string[] IPieChart.GetLegendLabels()
        {
            return _names;
        }

        /// <summary>
        /// An IList source is indexed directly. Any other enumerable is walked while counting items
        /// until the index is reached, and an out-of-range index returns null.
        /// </summary>
        object IPieChart.GetItem(int index)
        {
            object mitem = null;
            IList list = ItemsSource as IList;
            if (list != null && index >= 0 && index < list.Count)
            {
                mitem = list[index];
            }
            else
            {
                IEnumerable iEnum = ItemsSource as IEnumerable;
                if (iEnum != null)
                {
                    int i = 0;
                    foreach (var item in iEnum)
                    {
                        if (i == index)
                        {
                            mitem = item;
                            break;
                        }
                        i++;
                    }
                }
            }
            return mitem;
        }

        double IPieChart.GetSum()
        {
            // The total is computed by the renderer; null is passed as its argument.
            return _renderer.GetSum(null);
        }
        // create chart renderer
        internal virtual PieRenderer CreateChartRenderer()
        {
            // Derived charts can override this to supply their own renderer; it runs during
            // construction.
            return new PieRenderer(this);
        }
        #endregion

        /// <summary>
        /// Occurs before the chart renders a slice.
        /// </summary>
        public event EventHandler<RenderSliceEventArgs> SliceRendering;
        /// <summary>
        /// Occurs after the chart renders a slice.
        /// </summary>
        public event EventHandler<RenderSliceEventArgs> SliceRendered;

        /// <summary>
        /// Returning false when a handler sets Cancel tells the renderer to skip the slice. With no
        /// subscribers the result is true.
        /// </summary>
        bool IPieChart.OnSliceRendering(IRenderEngine engine, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
        {
            if (SliceRendering != null)
            {
                var e = new RenderSliceEventArgs(engine, centerX, centerY, index, radius, innerRadius, angle, sweep);
                SliceRendering(this, e);
                return !e.Cancel;
            }
            return true;
        }
        /// <summary>
        /// Occurs before the chart renders a data label.
        /// </summary>
        public event EventHandler<RenderPieDataLabelEventArgs> LabelRendering;
        /// <summary>
        /// Occurs after the chart renders a data label.
        /// </summary>
        public event EventHandler<RenderPieDataLabelEventArgs> LabelRendered;

        /// <summary>
        /// Handlers may replace the label text, which is written back through the ref parameter
        /// before drawing. Geometry values are narrowed to float for the event arguments.
        /// </summary>
        bool IPieChart.OnLabelRendering(IRenderEngine engine, ref string text, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
        {
            if (LabelRendering != null)
            {
                var e = new RenderPieDataLabelEventArgs(engine, text, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep);
                LabelRendering(this, e);
                text = e.Text;
                return !e.Cancel;
            }
            return true;
        }

        void IPieChart.OnLabelRendered(IRenderEngine engine, string text, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
        {
            if (LabelRendered != null)
            {
                LabelRendered(this, new RenderPieDataLabelEventArgs(engine, text, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep));
            }
        }

        void IPieChart.OnSliceRendered(IRenderEngine engine, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
        {
            if (SliceRendered != null)
            {
                SliceRendered(this, new RenderSliceEventArgs(engine, centerX, centerY, index, radius, innerRadius, angle, sweep));
            }
        }

        /// <summary>
        /// Saves the chart to an image or a stream.
        /// </summary>
        /// <param name="stream">A stream used to save the image.</param>
        /// <param name="fmt">The output format.</param>
        /// <param name="w">Width of the image.</param>
        /// <param name="h">Height of the image.</param>
        /// <param name="backColor">The backgound color of the image.</param>
        public void SaveImage(System.IO.Stream stream, ImageFormat fmt, int w = 0, int h = 0, Color? backColor = null)
        {
            if (_renderer != null)
            {
                // A width or height of 0 falls back to the control's actual size, truncated to
                // int, e.g. 0 and 250.7 give 250.
                var width = (w == 0) ? (int)ActualWidth : w;
                var height = (h == 0) ? (int)ActualHeight : h;

                // White is the fallback background when none of the sources below supplies one.
                Brush solidColorBrush = new SolidColorBrush() { Color = Colors.White };
                var backgoundBrush = _canvas != null ? _canvas.Background : null;
                var backgroundColor = Colors.Transparent;
                // The canvas color is read only from a SolidColorBrush. Any other brush leaves
                // backgroundColor Transparent, so the canvas branch below is skipped.
                if (backgoundBrush is SolidColorBrush)
                {
                    backgroundColor = (backgoundBrush as SolidColorBrush).Color;
                }

                // Precedence: an explicit backColor comes first, then this control's Background,
                // then a non-transparent solid canvas background, then a parent Control's or
                // Panel's Background.
                if (backColor.HasValue)
                {
                    solidColorBrush = new SolidColorBrush() { Color = backColor.Value };
                }
                else
                {
                    if (this.Background != null)
                    {
                        solidColorBrush = this.Background;
                    }
                    else
                    if (_canvas != null && backgoundBrush != null && backgroundColor != Colors.Transparent)
                    {
                        solidColorBrush = _canvas.Background;
                    }
                    else
                    {
                        Control control = this.Parent as Control;
                        if (control != null && control.Background != null)
                        {
                            solidColorBrush = control.Background;
                        }
                        else
                        {
                            Panel panel = this.Parent as Panel;
                            if (panel != null && panel.Background != null)
                            {
                                solidColorBrush = panel.Background;
                            }
                        }
                    }
                }

                // For SVG, the full area is filled with the background first and the fill is then
                // cleared so slices start without it. The markup is written as UTF-8, and the
                // stream is rewound, so it must be seekable.
                if (fmt == ImageFormat.Svg)
                {
                    var svgRenderEngine = new SvgRenderEngine(width, height);
                    svgRenderEngine.SetFill(solidColorBrush);
                    svgRenderEngine.DrawRect(0, 0, width, height);
                    svgRenderEngine.SetFill(null);
                    _renderer.Render(svgRenderEngine, width, height);

                    var result = System.Text.Encoding.UTF8.GetBytes(svgRenderEngine.ToString());
                    if (result != null && result.Length > 0)
                    {
                        stream.Write(result, 0, result.Length);
                    }
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                }
                else
                {
                    // Other formats draw on an off-screen canvas of the requested size. The
                    // sequence BeginDraw, Render, EndDraw, SaveImage, Dispose must stay in this
                    // order before the stream is rewound.
                    var direct2DDrawEngine = new Direct2DRenderEngine(true);
                    direct2DDrawEngine.SetCanvas(new Canvas()
                    {
                        Width = width,
                        Height = height
                    });
                    direct2DDrawEngine.BeginDraw(true, solidColorBrush, new System.Windows.Size(width, height));
                    _renderer.Render(direct2DDrawEngine, width, height);
                    direct2DDrawEngine.EndDraw();
                    direct2DDrawEngine.SaveImage(stream, fmt, width, height);
                    direct2DDrawEngine.Dispose();
                    direct2DDrawEngine = null;
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                }
            }
        }
        #region animation
        /// <summary>
        /// Gets the settings for load animation.
        /// </summary>
        public PieAnimationOptions AnimationLoad
        {
            get { return _animationHelper.LoadOptions; }
        }
        /// <summary>
        /// Gets the settings for data update animation.
        /// </summary>
        public AnimationOptions AnimationUpdate
        {
            get { return _animationHelper.UpdateOptions; }
        }

        /// <summary>
        /// Gets or sets the animation settings.
        /// </summary>
        public AnimationSettings AnimationSettings
        {
            get { return _animationHelper.Settings; }
            set { _animationHelper.Settings = value; }
        }

        bool IAnimatedPieChart.IsAnimating
        {
            // A Position of 1 means the animation has finished, so any other value counts as
            // animating.
            get { return _animationHelper.Position != 1d; }
        }

        double IAnimatedPieChart.T
        {
            get { return _animationHelper.Position; }
        }

        object IAnimatedPieChart.DataSource
        {
            get
            {
                return ItemsSource;
            }
        }
        void IAnimatedPieChart.Transform(PieSlice slice)
        {
            _animationHelper.Transform(slice);
        }

        double[] IAnimatedPieChart.TransformValues(double[] values)
        {
            return _animationHelper.TransformValues(values);
        }

        DispatcherTimer _animationTimer;
        PieAnimationHelper _animationHelper;

        /// <summary>
        /// The tooltip is closed because CanShowTooltip suppresses tooltips while animating. The
        /// timer is created once, reused, and given AnimationOptions.Interval in milliseconds on
        /// each start.
        /// </summary>
        void StartAnimation()
        {
            if (ToolTip != null)
            {
                ToolTip.IsOpen = false;
            }

            if (_animationTimer == null)
            {
                _animationTimer = new DispatcherTimer();
                _animationTimer.Tick += _animationTimer_Tick;
            }
            _animationHelper.StartAnimation();
            Invalidate();
            _animationTimer.Interval = TimeSpan.FromMilliseconds(AnimationOptions.Interval);
            _animationTimer.Start();
        }

        void StopAnimation()
        {
            _animationHelper.StopAnimation();
        }

        /// <summary>
        /// Each tick advances the helper. When Tick returns false, the timer and helper stop.
        /// Invalidate still runs so the final frame is drawn.
        /// </summary>
        void _animationTimer_Tick(object sender, EventArgs e)
        {
            if (!_animationHelper.Tick())
            {
                _animationTimer.Stop();
                StopAnimation();
            }
            Invalidate();
        }

        protected override bool CanShowTooltip
        {
            get
            {
                // Tooltips are shown only while no animation is in progress.
                return base.CanShowTooltip && _animationHelper.Position == 1d;
            }
        }
        #endregion

        #region IMultiPieChart
        /// <summary>
        /// Holds one values array per group, parallel to groupNames; both lists are filled by Bind.
        /// </summary>
        private List<double[]> listValues = new List<double[]>();
        private List<string> groupNames = new List<string>();

        /// <summary>
        /// An index past the last group returns null instead of throwing.
        /// </summary>
        double[] IMultiPieChart.GetValues(int k)
        {
            if(k >= listValues.Count)
            {
                return null;
            }
            return listValues[k];
        }

        /// <summary>
        /// ngr equals listValues.Count after either Bind path, because each count increment pairs
        /// with one Add.
        /// </summary>
        int IMultiPieChart.NGroups => ngr;
        private int ngr;

        /// <summary>
        /// Get group name of i-th group for showing in legend's text of Pie Chart
        /// </summary>
        /// <returns>Text string for showing in legend</returns>
        string IMultiPieChart.GetGroupName(int i)
        {
            // Non-null Titles fully replace groupNames, even if Titles is shorter. In either case
            // an index past the end returns null.
            if (Titles != null)
            {
                if (i >= Titles.Length)
                {
                    return null;
                }
                return Titles[i];
            }
            else
            {
                if (i >= groupNames.Count)
                {
                    return null;
                }
                return groupNames[i];
            }
        }
        #endregion
    }
}

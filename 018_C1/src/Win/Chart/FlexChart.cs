/*
 * Hosts a Windows Forms chart control that holds series, axes, data-binding settings and render
 * options, and hands layout, drawing and hit-testing to a ChartRenderer created in the
 * constructor. Data reaches the series through DataSource, Binding, BindingX and DataMember.
 * Changes to those properties, to the bound collection or to its items either trigger Rebind or
 * clear cached series data, and then call Redraw. Redraw either invalidates the control or starts
 * a timer-driven animation, and OnPaint sends the frame to a GDI+ engine, to a DirectX engine, or
 * to neither when a custom render engine is attached. Mouse clicks drive legend toggling, axis
 * group expansion and series or point selection through the renderer's hit tests, while the IChart
 * and IAnimatedChart members are what the renderer calls back into during drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Win.Chart.Localization;
using C1.Util.Licensing;
using System.Data;
using System.Reflection;
using System.Collections;
using C1.Chart;
using C1.Chart.Finance;
using System.Drawing.Printing;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents FlexChart control.
    /// </summary>
    [Designer("C1.Win.Chart.Design.FlexChartDesigner, C1.Win.FlexChart.6.Design.Server, Version=6.0.20223.584")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(FlexChart), "FlexChart.png")]
    [C1Description("FlexChart", "Represents a charting control that provides a powerful and flexible way to visualize data.")]
    public class FlexChart : FlexChartBase, IChart, ISupportInitialize, ISupportCustomRenderEngine, IHitTester, IAnimatedChart
    {
        /// <summary>
        /// Empty leaves every side to automatic layout; IChart.GetPlotMargin turns Empty, and any
        /// single zero side, into NaN for the renderer.
        /// </summary>
        Padding _plotMargin = Padding.Empty;

        /// <summary>
        /// Chart-level member names, empty by default; when _bindingX is empty, GetXItemsInternal
        /// falls back to the BindingX of the series it picks.
        /// </summary>
        string _binding      = "";
        string _bindingX     = "";
        string _dataMember   = "";

        /// <summary>
        /// Last rectangle passed to the five-argument Render overload; the size-only overload does
        /// not update it, so GetChartRect returns Empty until a docked toolbar or ribbon sends
        /// painting down the offset path.
        /// </summary>
        Rectangle chartRect = Rectangle.Empty;
        RenderMode _renderMode;
        ChartType _chartType;
        Stacking _stacking;
        bool _rotated;
        bool _axesOnTop;
        /// <summary>
        /// The raw DataSource object; the DataSource setter keeps collection, list and item change
        /// subscriptions in step with whatever is stored here.
        /// </summary>
        object _items;
        /// <summary>
        /// DirectX engine created in the constructor, used for painting only when RenderMode is
        /// DirectX, and disposed in Dispose.
        /// </summary>
        DxRenderEngine _engineDx;
        ChartOptions _options;
        DataLabel _dataLabel;
        /// <summary>
        /// Same object as the base Renderer property, assigned once in the constructor through
        /// CreateChartRenderer.
        /// </summary>
        ChartRenderer _chartRenderer;
        AnimationHelper _animationHelper;
        /// <summary>
        /// Non-null while a custom engine is attached; in that state OnPaintChart and
        /// OnPaintBackground draw nothing.
        /// </summary>
        ICustomRenderEngine _customEngine;
        /// <summary>
        /// Created by the first StartAnimation and reused for every later animation.
        /// </summary>
        System.Windows.Forms.Timer _animationTimer;
        IContainer components;

        /// <summary>
        /// Main axes; the ChartType setter keeps their ChartType in step with the chart, and
        /// IChart.GetAxes adds per-series axes after them.
        /// </summary>
        Axis _ax = new Axis() { AxisType = AxisType.X, Position = Position.Bottom };
        Axis _ay = new Axis() { AxisType = AxisType.Y, Position = Position.Left };

        /// <summary>
        /// Occurs when chart series visibility changed.
        /// </summary>
        [C1Description("FlexChart.SeriesVisibilityChanged", "Fires when chart series visibility was changed.")]
        public event EventHandler<SeriesEventArgs> SeriesVisibilityChanged;

        #region override workaround
        /// <summary>
        /// Performs hit-testing.
        /// </summary>
        /// <param name="pt">A point in control coordinates.</param>
        /// <returns>An object that contains hit-testing information.</returns>
        public override HitTestInfo HitTest(Point pt)
        {
            // Converts to the renderer's double-based point and tests against all series.
            return _chartRenderer.HitTest(new _Point(pt.X, pt.Y));
        }

        /// <summary>
        /// Performs hit-testing.
        /// </summary>
        /// <param name="pt">A point in control coordinates.</param>
        /// <param name="options">The rule of hit-testing.</param>
        /// <param name="seriesIndex">The index of the series to hit-testing.</param>
        public HitTestInfo HitTest(Point pt, MeasureOption options, int seriesIndex = -1)
        {
            // With MeasureOption.X a click at (40, 80) is passed on as (40, NaN), and with
            // MeasureOption.Y as (NaN, 80); any other option keeps both coordinates.
            var p = new _Point(pt.X, pt.Y);
            if (options == MeasureOption.X)
                p.Y = double.NaN;
            else if (options == MeasureOption.Y)
                p.X = double.NaN;
            // A non-negative index limits the test to that series; the default -1 searches all
            // series.
            if (seriesIndex >= 0)
                return _chartRenderer.HitTest(p, seriesIndex);
            return _chartRenderer.HitTest(p);
        }
        #endregion

        #region limited-scoped public and protected members

        #region public

            // ** properties

            // data
        /// <summary>
        /// Gets or sets the name of the property that contains Y values for the series.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue("")]
        [C1Description("FlexChart.Binding", "Gets or sets the name of the property that contains Y values for the series.")]
        public string Binding
        {
            get { return _binding; }
            set
            {
                // Compared by value, so assigning the same name again does not rebind.
                if (_binding != value)
                {
                    _binding = value;
                    this.Rebind();
                }
            }
        }
        /// <summary>
        /// Gets or sets the name of the property that contains X values for the series.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue("")]
        [C1Description("FlexChart.BindingX", "Gets or sets the name of the property that contains X values for the series.")]
        public string BindingX 
        {
            get { return _bindingX; } 
            set 
            {
                // Besides rebinding the series, this field is read directly by GetXItemsInternal
                // when it builds category labels.
                if (_bindingX != value)
                {
                    _bindingX = value;
                    this.Rebind();
                }
            } 
        }
        /// <summary>
        /// Gets or sets the name of the DataMember, if any, for the DataSource.
        /// </summary>
        [C1Category("Data")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design.Core", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [C1Description("FlexChart.DataMember", "Gets or sets the name of the DataMember, if any, for the DataSource.")]
        public string DataMember
        {
            get { return _dataMember; }
            set
            {
                if (_dataMember != value)
                {
                    // The new name takes effect only through each series' Rebind.
                    _dataMember = value;
                    this.Rebind();
                }
            }
        }
        /// <summary>
        /// Gets or sets the collection of objects that contains the series data.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue(null)]
        [TypeConverter(typeof(DataSourceConverter))]
        [AttributeProvider(typeof(IListSource))]
        [C1Description("FlexChart.DataSource", "Gets or sets the collection of objects that contains the series data.")]
        public object DataSource
        {
            get { return _items; }
            set
            {
                // Compared by reference; assigning the same object again keeps every subscription
                // and does not rebind.
                if (_items != value)
                {
                    // Item-level PropertyChanged handlers must be removed while _items still
                    // refers to the old source, so this call comes before the assignment; the
                    // matching call with true runs only after the new source is stored.
                    this.setPropertyChanged(false);
                    // Collection-level handlers on the old source are unhooked first, so once that
                    // source is replaced its changes no longer clear and redraw this chart.
                    INotifyCollectionChanged ntf = _items as INotifyCollectionChanged;
                    if (ntf != null)
                    {
                        ntf.CollectionChanged -= this.CollectionChanged;
                    }

                    IBindingList lst = _items as IBindingList;
                    if (lst != null)
                        lst.ListChanged -= this.ListChanged;

                    _items = value;

                    // A source that implements both INotifyCollectionChanged and IBindingList gets
                    // both handlers, attached independently.
                    ntf = _items as INotifyCollectionChanged;
                    if (ntf != null)
                    {
                        ntf.CollectionChanged += this.CollectionChanged;
                    }

                    lst = _items as IBindingList;
                    if (lst != null)
                        lst.ListChanged += this.ListChanged;

                    // Series re-read their data only after the new source and all its
                    // notifications are in place.
                    this.Rebind();
                    this.setPropertyChanged(true);
                }
            }
        }

        /// <summary>
        /// List changes discard the series' cached data and schedule a redraw; unlike item property
        /// edits, they do not call Rebind here.
        /// </summary>
        void ListChanged(object sender, ListChangedEventArgs e)
        {
            this.ClearSeries();
            this.Redraw();
        }

        /// <summary>
        /// Attaches or detaches notifyingProperty_PropertyChanged on each element of an IList
        /// source. Only the first element is tested for INotifyPropertyChanged. Empty lists and
        /// sources that are not IList, such as an IListSource that is not itself a list, get no
        /// item-level handlers.
        /// </summary>
        void setPropertyChanged(bool addNotify)
        {
            if (_items is System.Collections.IList)
            {
                IList innerList = _items as System.Collections.IList;
                if (innerList.Count > 0)
                {
                    if (innerList[0] is INotifyPropertyChanged)
                    {
                        if (addNotify)
                        {
                            foreach(object obj in innerList)
                            {
                                INotifyPropertyChanged ntfProp = obj as INotifyPropertyChanged;
                                ntfProp.PropertyChanged += this.notifyingProperty_PropertyChanged;
                            }
                        }
                        else
                        {
                            foreach (object obj in innerList)
                            {
                                INotifyPropertyChanged ntfProp = obj as INotifyPropertyChanged;
                                ntfProp.PropertyChanged -= this.notifyingProperty_PropertyChanged;
                            }
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// A property edit on one bound item rebinds every series first, then passes the same
        /// sender and event data to each series.
        /// </summary>
        void notifyingProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Rebind();
            // Series are notified in collection order, after all of them have rebound.
            for (int i = 0; i < this.Series.Count; i++)
            {
                this.Series[i].notifyPropertyChangedImplicit(sender, e);
            }
        }

        /// <summary>
        /// Gets or sets the binding mode.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue(global::C1.Win.Chart.BindingMode.NotSet)]
        [C1Description("FlexChart.BindingMode", "Gets or sets the binding mode.")]
        public BindingMode BindingMode
        {
            get;
            set;
        }

        /// <summary>
        /// Rebinds series.
        /// </summary>
        public virtual void Rebind()
        {
            // Delegates to each series in collection order; the chart itself holds no bound
            // values.
            for (int i = 0; i < this.Series.Count; i++)
            {
                this.Series[i].Rebind();
            }
        }

            // other
        /// <summary>
        /// Gets the main chart x-axis.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChart.AxisX", "Gets the main chart x-axis.")]
        public Axis AxisX
        {
            get { return _ax; }
        }
        /// <summary>
        /// Gets the main chart y-axis.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChart.AxisY", "Gets the main chart y-axis.")]
        public Axis AxisY
        {
            get { return _ay; }
        }

        /// <summary>
        /// Gets the list of the series.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChart.Series", "Gets the list of the series.")]
        public SeriesCollection Series
        {
            get { return _series; }
        }

        /// <summary>
        /// Gets or sets the data stacking.
        /// </summary>
        [DefaultValue(global::C1.Chart.Stacking.None)]
        [C1Description("FlexChart.Stacking", "Gets or sets the data stacking.")]
        public virtual Stacking Stacking
        {
            get { return _stacking; }
            set
            {
                if (_stacking != value)
                {
                    // As with the other appearance setters, only a changed value calls Redraw,
                    // which may start an update animation instead of simply invalidating.
                    _stacking = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets chart type.
        /// </summary>
        [DefaultValue(global::C1.Chart.ChartType.Column)]
        [C1Description("FlexRadar.ChartType", "Gets or sets chart type.")]
        public ChartType ChartType
        {
            get { return _chartType; }
            set
            {
                if (_chartType != value)
                {
                    _chartType = value;
                    // Both main axes receive the new type; per-series axes are not updated here.
                    _ax.ChartType = _ay.ChartType = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the render mode.
        /// </summary>
        [DefaultValue(global::C1.Win.Chart.RenderMode.Default)]
        [C1Description("FlexChart.RenderMode", "Gets or sets the render mode.")]
        public RenderMode RenderMode
        {
            get { return _renderMode; }
            set
            {
                if (_renderMode != value)
                {
                    _renderMode = value;
                    // Double buffering is switched off for DirectX and back on for the other
                    // modes, and OnBackgroundImageLayoutChanged reapplies the same rule.
                    SetStyle(ControlStyles.OptimizedDoubleBuffer, _renderMode != global::C1.Win.Chart.RenderMode.DirectX);
                    this.Redraw();
                }
            }
        }

        #endregion

        #endregion

        #region non-public

        SeriesCollection _series = new SeriesCollection();
        GraphicsRenderEngine engine = new GraphicsRenderEngine();
        #endregion

        #region IChart implementation

        IAxis IChart.AxisX { get { return _ax; } }
        IAxis IChart.AxisY { get { return _ay; } }
        #region IDataLabel Members

        IDataLabel IChart.DataLabel
        {
            get { return _dataLabel; }
        }

        #endregion

        IList<ISeries> IChart.Series 
        { 
            get 
            {
                // Exposes the collection's underlying list to the renderer.
                return _series.List;
            } 
            set 
            {
                // The list is cleared first, so null leaves the chart with no series, and items
                // that are not Series are skipped without error.
                _series.Clear();
                if (value != null)
                {
                    foreach (var v in value)
                    {
                        var fs = v as Series;
                        if(fs != null)
                        {
                            _series.Add(fs);
                        }
                    }
                }
            }
        }
        ISeries IChart.SelectedSeries
        {
            get 
            {
                return this.SelectedSeries;
            }
        }

        ISeries IChart.CreateSeries()
        {
            // Creates a plain Series; it is not added to the collection here.
            return new Series();
        }

        List<IAxis> IChart.GetAxes()
        {
            // The main X and Y axes always come first in the returned list.
            List<IAxis> axes = new List<IAxis>();
            axes.Add(_ax);
            axes.Add(_ay);

            // Each series' own axes are added once, compared by reference, and attached to this
            // chart when first found.
            int cnt = this.Series.Count;
            for (int i = 0; i < cnt; i++)
            {
                var ser = this.Series[i];
                var xa = ser.AxisX;
                if(xa != null && !axes.Contains(xa))
                {
                    axes.Add(xa);
                    xa.Chart = this;
                }
                var ya = ser.AxisY;
                if (ya != null && !axes.Contains(ya))
                {
                    axes.Add(ya);
                    ya.Chart = this;
                }
                // Axes from series implementing IAxesProvider are appended as returned, without
                // the duplicate check used above.
                var aprov = ser as IAxesProvider;
                if(aprov != null)
                {
                    var aproxs = aprov.GetAxes();
                    if(aproxs != null)
                    {
                        axes.AddRange(aproxs);
                    }
                }
            }

            return axes;
        }

        _Rect IChart.GetPlotRect()
        {
            // Returns the plot rectangle from the renderer's most recent layout.
            return _chartRenderer.PlotRect;
        }

        bool IChart.IsRotated()
        {
            // For Bar the Rotated flag is inverted: Bar with Rotated false reports true, Column
            // with Rotated true reports true, and Bar with Rotated true reports false.
            if (ChartType != ChartType.Bar)
                return Rotated;
            return !Rotated;
        }

        _Margin IChart.GetPlotMargin()
        {
            // Empty means automatic on every side; otherwise each zero side still becomes NaN. For
            // example, new Padding(0, 10, 0, 5) gives Left NaN, Top 10, Right NaN and Bottom 5.
            if (PlotMargin == Padding.Empty)
            {
                return new _Margin() { Bottom = double.NaN, Left = double.NaN, Right = double.NaN, Top = double.NaN };
            }
            return new _Margin()
            {
                Bottom = PlotMargin.Bottom == 0 ? double.NaN : PlotMargin.Bottom,
                Left = PlotMargin.Left == 0 ? double.NaN : PlotMargin.Left,
                Right = PlotMargin.Right == 0 ? double.NaN : PlotMargin.Right,
                Top = PlotMargin.Top == 0 ? double.NaN : PlotMargin.Top
            };
        }

        #endregion IChart implementation

        /// <summary>
        /// Performs render operation.
        /// </summary>
        /// <param name="engine">An intermediate object that comunicate with graphical engine.</param>
        /// <param name="w">The width of control.</param>
        /// <param name="h">The height of control.</param>
        protected void Render(IRenderEngine engine, int w, int h)
        {
            // Size-only overload: the renderer lays out from the origin, and chartRect is left as
            // it was.
            this._chartRenderer.RenderChart(this, engine, w, h);
        }

        /// <summary>
        /// Performs render operation.
        /// </summary>
        /// <param name="engine">An intermediate object that comunicate with graphical engine.</param>
        /// <param name="x">The x-coordinate of chart rectangle.</param>
        /// <param name="y">The y-coordinate of chart rectangle.</param>
        /// <param name="w">The width of chart rectangle.</param>
        /// <param name="h">The height of chart rectangle.</param>
        protected void Render(IRenderEngine engine, int x, int y, int w, int h)
        {
            // Stored before rendering so GetChartRect reports the area of the latest offset
            // render.
            chartRect = new Rectangle(x, y, w, h);
            this._chartRenderer.RenderChart(this, engine, x, y, w, h);
        }

        internal bool isDesignTime()
        {
            return this.DesignMode;
        }

        /// <summary>
        /// Returns the rectangle stored by the five-argument Render overload, or Empty if that
        /// overload has not run.
        /// </summary>
        internal Rectangle GetChartRect()
        {
            return chartRect;
        }

        // plotting
        /// <summary>
        /// Gets or sets a value indicating whether to flip the axes so that X is vertical and Y is horizontal.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("FlexChart.Rotated", "Gets or sets a value indicating whether to flip the axes so that X is vertical and Y is horizontal.")]
        public bool Rotated
        {
            get { return _rotated; }
            set
            {
                if (_rotated != value)
                {
                    _rotated = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether clicking legend items toggles the series visibility in the chart.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("FlexChart.LegendToggle", "Gets or sets a value indicating whether clicking legend items toggles the series visibility in the chart.")]
        public bool LegendToggle {  get; set; }

        /// <summary>
        /// Gets the chart data label.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChart.DataLabel", "Gets the chart data label.")]
        public DataLabel DataLabel
        {
            get { return _dataLabel; }
        }

        /// <summary>
        /// Gets various chart options.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChart.Options", "Gets various chart options.")]
        public ChartOptions Options
        {
            get { return _options; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the chart axes are drawing on the top of data.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("FlexChart.AxesOnTop", "Gets or sets a value indicating whether the chart axes are drawing on the top of data.")]
        public bool AxesOnTop
        {
            get { return _axesOnTop; }
            set
            {
                if (_axesOnTop != value)
                {
                    _axesOnTop = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the plot area margin.
        /// </summary>
        [C1Description("FlexChart.PlotMargin", "Gets or sets the plot area margin.")]
        public Padding PlotMargin
        {
            get
            {
                return _plotMargin;
            }
            set
            {
                // Padding compares all four sides, so a change to any one of them redraws.
                if (_plotMargin != value)
                {
                    _plotMargin = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Returns plot area rectangle (rectangle inside chart axes).
        /// </summary>
        [Browsable(false)]
        [C1Description("FlexChart.PlotRect", "Returns plot area rectangle (rectangle inside chart axes).")]
        public RectangleF PlotRect
        {
            get
            {
                // Converts the renderer's double-based rectangle to float; the value reflects the
                // last render.
                var r = this._chartRenderer.PlotRect;
                return new RectangleF((float)r.Left, (float)r.Top, (float)r.Width, (float)r.Height);
            }
        }

        private Series _selectedSeries;

        /// <summary>
        /// Gets or set the selected series.
        /// </summary>
        [C1Description("FlexChart.SelectedSeries", "Gets or set the selected series.")]
        [System.ComponentModel.Browsable(false)]
        public Series SelectedSeries
        {
            get { return _selectedSeries; }
            set
            {
                // Compared by reference, so selecting the same series again does not redraw; null
                // clears the selection.
                if (!object.ReferenceEquals(_selectedSeries, value))
                {
                    _selectedSeries = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Converts the given <see cref="Point"/> to data coordinate from chart region.
        /// </summary>
        /// <param name="pt">That represents a <see cref="Point"/> in control or chart region.</param>
        /// <returns>The <see cref="PointF"/> structure to data.</returns>
        public PointF PointToData(PointF pt)
        {
            // Converts each coordinate back through the main axes only, then narrows to float; a
            // point over a series with its own axes is still measured against AxisX and AxisY.
            return new PointF((float)AxisX.ConvertBack(pt.X), (float)AxisY.ConvertBack(pt.Y));
        }

        /// <summary>
        /// Converts the given data <see cref="PointF"/> to <see cref="PointF"/> on View.
        /// </summary>
        /// <param name="pt">That represents a <see cref="PointF"/> on the chart data.</param>
        /// <returns>The <see cref="PointF"/> structure on View.</returns>
        public PointF DataToPoint(PointF pt)
        {
            // Inverse of PointToData, again through the main axes only.
            return new PointF((float)AxisX.Convert(pt.X), (float)AxisY.Convert(pt.Y));
        }

        /// <summary>
        /// Gets the data range.
        /// </summary>
        /// <returns>The range of data.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public _Rect GetDataRange()
        {
            // Reads the extremes the renderer gathered in its last data pass; for min X 2, max X
            // 10, min Y -5 and max Y 5 the result is a rectangle at (2, -5) with width 8 and
            // height 10.
            var dd = ((ChartRenderer)(object)this.Renderer).DataInfo;
            return new _Rect(dd.getMinX(), dd.getMinY(), dd.getMaxX() - dd.getMinX(), dd.getMaxY() - dd.getMinY());
        }
        IList<IPlotArea> IChart.GetPlotAreas()
        {
            // ToList returns a new list, so later changes to PlotAreas do not affect what the
            // renderer received.
            return PlotAreas.ToList<IPlotArea>();
        }

        private ObservableCollection<PlotArea> _plotAreas = new ObservableCollection<PlotArea>();

        /// <summary>
        /// Gets the chart plot areas collection.
        /// </summary>
        [C1Description("FlexChart.PlotAreas", "Gets the chart plot areas collection.")]
        public ObservableCollection<PlotArea> PlotAreas
        {
            get { return _plotAreas; }
        }
        #region paint events
        /// <summary>
        /// Handles the <see cref="Control.Paint"/> control's event.
        /// Invokes <see cref="OnPaintChart"/>.
        /// </summary>
        /// <param name="pe">A <see cref="PaintEventArgs"/> object that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // The base paint runs first and the chart is drawn on top of it.
            base.OnPaint(pe);
            OnPaintChart(pe);
        }

        /// <summary>
        /// Handles the  windows message 'PAINT'.
        /// </summary>
        /// <param name="pevent">A <see cref="PaintEventArgs"/> object that contains the event data.</param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Skipped when a custom engine is attached or in DirectX mode; the DirectX path clears
            // to BackColor itself in BeginDraw.
            if(_customEngine != null || this.RenderMode == RenderMode.DirectX)
            {
                return;
            }
            base.OnPaintBackground(pevent);
        }

        /// <summary>
        /// Draws chart with specified paint arguments.
        /// </summary>
        /// <param name="pe">A <see cref="PaintEventArgs"/> object that contains the event data.</param>
        protected virtual void OnPaintChart(PaintEventArgs pe)
        {
            // An attached custom engine draws through ISupportCustomRenderEngine.Render instead,
            // so nothing is painted here.
            if (_customEngine != null)
            {
                return;
            }

            ToolStrip bar = null;
            Control ribbon = null;
            // Scans child controls for a ToolStrip and for the ribbon type matched by its full
            // name; if several of one kind exist, the last one found is the one accounted for.
            foreach (var c in this.Controls)
            {
                if (c is ToolStrip)
                {
                    bar = ((ToolStrip)c);
                    continue;
                }
                if (c.GetType().FullName == "C1.Win.Ribbon.C1Ribbon")
                {
                    ribbon = c as Control;
                    continue;
                }
            }
            // When either is present, the chart is rendered into the client area minus the docked
            // controls, using the offset overload of Render.
            if (bar != null || ribbon != null)
            {
                Rectangle r = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
                // adjust Y for bar
                r = Adjust(r, bar);
                // adjust for C1Ribbon
                r = Adjust(r, ribbon);

                // A DirectX frame clears to BackColor, draws BackgroundImage over the whole client
                // area, renders the chart and then calls EndDraw; the image is not offset for
                // docked controls.
                if (_renderMode == RenderMode.DirectX)
                {
                    _engineDx.BeginDraw(true, this.BackColor);
                    if (this.BackgroundImage != null)
                    {
                        _engineDx.DrawImage(this.BackgroundImage, this.ClientSize.Width, this.ClientSize.Height, this.BackgroundImageLayout);
                    }
                    Render(_engineDx, r.X, r.Y, r.Width, r.Height);
                    _engineDx.EndDraw();
                }
                else
                {
                    // The GDI+ engine draws straight into this paint event's Graphics, so it is
                    // set again before every render.
                    this.engine.SetGraphics(pe.Graphics);
                    Render(engine, r.X, r.Y, r.Width, r.Height);
                }
            }
            else
            {
                if (_renderMode == RenderMode.DirectX)
                {
                    _engineDx.BeginDraw(true, this.BackColor);
                    if (this.BackgroundImage != null)
                    {
                        _engineDx.DrawImage(this.BackgroundImage, this.ClientSize.Width, this.ClientSize.Height, this.BackgroundImageLayout);
                    }
                    Render(_engineDx, this.ClientSize.Width, this.ClientSize.Height);
                    _engineDx.EndDraw();
                }
                else
                {
                    this.engine.SetGraphics(pe.Graphics);
                    Render(engine, this.ClientSize.Width, this.ClientSize.Height);
                }
            }
        }
        #endregion

        /// <summary>
        /// Handles the <see cref="Control.SizeChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // A resize repaints so the layout is recomputed for the new size; Redraw is bypassed,
            // so no animation starts.
            this.Invalidate();
        }

        /// <summary>
        /// Handles the <see cref="Control.BackgroundImageLayoutChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            // Keeps double buffering in line with RenderMode before the base handler runs.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, this.RenderMode != global::C1.Win.Chart.RenderMode.DirectX);
            base.OnBackgroundImageLayoutChanged(e);
        }

        internal void OnSeriesVisiblityChanged(Series series)
        {
            // Raised synchronously with the series as argument; nothing happens when there are no
            // subscribers.
            if (this.SeriesVisibilityChanged != null)
                SeriesVisibilityChanged(this, new SeriesEventArgs(series));
        }

        /// <summary>
        /// Adjust rectangle for other controls taking z-order into account.
        /// </summary>
        /// <param name="r">Original rectangle</param>
        /// <param name="ctrl">Control to adjust for</param>
        /// <returns>New rectangle</returns>
        Rectangle Adjust(Rectangle r, Control ctrl)
        {
            // Only one side is trimmed, chosen by the control's Dock; Fill and None leave r
            // unchanged. For r = (0, 0, 400, 300), a bar 25 high docked Top gives (0, 25, 400,
            // 275), and the same bar docked Bottom gives (0, 0, 400, 275).
            if (ctrl != null)
            {
                switch (ctrl.Dock)
                {
                    case DockStyle.Top:
                        r.Y += ctrl.Height;
                        r.Height -= ctrl.Height;
                        break;
                    case DockStyle.Bottom:
                        r.Height -= ctrl.Height;
                        break;
                    case DockStyle.Left:
                        r.X += ctrl.Width;
                        r.Width -= ctrl.Width;
                        break;
                    case DockStyle.Right:
                        r.Width -= ctrl.Width;
                        break;
                }
            }
            return r;
        }
        #region Events for modifying label in drawing phase

        /// <summary>
        /// Fires before rendering label.
        /// </summary>
        [C1Description("FlexChart.LabelRendering", "Fires before rendering label.")]
        public event EventHandler<RenderDataLabelEventArgs> LabelRendering;
        /// <summary>
        /// Fires after rendering label.
        /// </summary>
        [C1Description("FlexChart.LabelRendered", "Fires after rendering label.")]
        public event EventHandler<RenderDataLabelEventArgs> LabelRendered;

        bool IChart.OnLabelRendering(IRenderEngine engine, ref string text, ISeries series, int index, ref double x, ref double y)
        {
            if (this.LabelRendering != null)
            {
                // Handlers may rewrite the text and move the anchor point; the point passes
                // through float, so x and y come back at float precision.
                RenderDataLabelEventArgs args = new RenderDataLabelEventArgs(engine, text, series, index, new PointF((float)x, (float)y));
                this.LabelRendering(this, args);
                text = args.Text;
                x = args.Point.X;
                y = args.Point.Y;
                // A handler that sets Cancel makes this return false; without handlers the label
                // is drawn unchanged and true is returned.
                return !args.Cancel;
            }
            return true;
        }

        void IChart.OnLabelRendered(IRenderEngine engine, string text, ISeries series, int index, double x, double y)
        {
            if (this.LabelRendered != null)
            {
                // Reports the final text and position after drawing; handlers cannot change
                // anything at this stage.
                this.LabelRendered(this, new RenderDataLabelEventArgs(engine, text, series, index, new PointF((float)x, (float)y)));
            }
        }
        #endregion

        #region Implementation of ISupportInitialize

        /// <summary>
        /// Both initialization hooks are empty, so BeginInit and EndInit from designer code do not
        /// suspend redraws.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
        #endregion Implementation of ISupportInitialize

        protected virtual void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every series, not just newly added ones, is re-attached to this chart on each
            // change.
            int cnt = this.Series.Count;
            for (int i = 0; i < cnt; i++)
            {
                ((ISeries)this.Series[i]).Chart = this;
            }
            // The animation helper learns of the change before Redraw decides whether to start an
            // update animation.
            _animationHelper.SeriesChanged();
            this.Redraw();
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseClick"/> applied action event and performs hit test, display tooltip, set selection series, etc.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> object that contains the event data.</param>
        protected override void OnMouseClick(MouseEventArgs e){
            base.OnMouseClick(e);
            // handle LegendToggle
            if (LegendToggle){
                // The legend hit index is used directly as a series index; indices outside the
                // collection, including a negative miss value, are ignored.
                int index = ((ILegend)Legend).HitTest(e.X, e.Y);
                if (index >= 0 && index < Series.Count){
                    var ser = Series[index];
                    // Toggling swaps only between Visible and Legend; any other visibility value
                    // is left as it is.
                    if (ser.Visibility == SeriesVisibility.Visible){
                        ser.Visibility = SeriesVisibility.Legend;
                    } else if (ser.Visibility == SeriesVisibility.Legend){
                        ser.Visibility = SeriesVisibility.Visible;
                    }
                }
            }
            // handle grouping
            var axsr = new List<IAxis>() {AxisX, AxisY};
            // Gathers the main axes plus each distinct per-series axis, then checks each of them
            // for a click on an axis group label.
            bool anyGroupSeries = false;
            foreach (var ser in Series){
                if (ser.AxisX != null && !axsr.Contains(ser.AxisX)){
                    axsr.Add(ser.AxisX);
                }
                if (ser.AxisY != null && !axsr.Contains(ser.AxisY)){
                    axsr.Add(ser.AxisY);
                }
            }
            foreach (var a in axsr){
                var target = a as Axis;
                // A non-negative result is a group level index; lvl is the same level counted from
                // one.
                var gi = target._axrend.HitTest(e.X, e.Y);
                if (gi >= 0){
                    var lvl = gi + 1;
                    var gvl = target.GroupVisibilityLevel;
                    // For a positive GroupVisibilityLevel, clicking a deeper level expands to it
                    // and clicking the current level steps back by one. With gvl 2, lvl 3 gives 3,
                    // lvl 2 gives 1, and lvl 1 leaves it at 2.
                    if (gvl > 0){
                        if (lvl > gvl){
                            gvl = lvl;
                        } else if (lvl == gvl){
                            gvl--;
                        }
                        anyGroupSeries = true;
                    } else if (gvl < 0){
                        // For a negative level the magnitude is compared: with gvl -2, lvl 1 gives
                        // -1, lvl 2 gives -3 and lvl 3 leaves -2; a level of 0 is never changed by
                        // a click.
                        if (lvl < -gvl){
                            gvl = -lvl;
                        } else if (lvl == -gvl){
                            gvl--;
                        }
                        anyGroupSeries = true;
                    }                    
                    if (anyGroupSeries){
                        target.GroupVisibilityLevel = gvl;
                    }
                }
            }

            // Selection runs after legend and group handling, using a fresh hit test on the same
            // click.
            if (SelectionMode == ChartSelectionMode.Series)
            {
                HitTestInfo hti = HitTest(new Point(e.X, e.Y));
                if (hti.Series != null)
                {
                    // A legend hit selects its series at any distance; a plot hit needs a distance
                    // under 2.0, otherwise the selection is cleared.
                    if (hti.ChartElement == ChartElement.Legend)
                    {
                        this.SelectedSeries = hti.Series as Series;
                        // Series selection always resets SelectedIndex to -1.
                        this.SelectedIndex = -1;
                    }
                    else
                    {
                        if (hti.Distance < 2.0d)
                        {
                            this.SelectedSeries = hti.Series as Series;
                            this.SelectedIndex = -1;
                        }
                        else
                        {
                            this.SelectedSeries = null;
                            this.SelectedIndex = -1;
                        }
                    }
                }
                else
                {
                    this.SelectedSeries = null;
                    this.SelectedIndex = -1;
                }
            }
            else if (SelectionMode == ChartSelectionMode.Point)
            {
                HitTestInfo hti = HitTest(new Point(e.X, e.Y));
                // Point mode needs both a real point index and a distance under 2.0; a miss clears
                // the series and the index together.
                if (hti.PointIndex >= 0 && hti.Distance < 2.0d)
                {
                    this.SelectedSeries = hti.Series as Series;
                    this.SelectedIndex = hti.PointIndex;
                }
                else
                {
                    this.SelectedSeries = null;
                    this.SelectedIndex = -1;
                }
            }
        }

        List<object> IChart.GetXItems()
        {
            return GetXItemsInternal();
        }

        /// <summary>
        /// Builds the category labels for the X axis. It picks a series bound to the main axes or
        /// to no axes, prefers that series' grouped labels, and otherwise reads BindingX from each
        /// item of the data. Null is returned when there is no data or no binding name.
        /// </summary>
        internal List<object> GetXItemsInternal()
        {
            List<object> lstX = null;
            Series existSeries = null;

            foreach (var item in this.Series)
            {
                // A series qualifies when it uses exactly the main axis pair, or when both of its
                // axes are null; a series with only one custom axis does not.
                if (item.AxisX == this.AxisX && item.AxisY == this.AxisY)
                {
                    // The search stops at the first match, so collection order decides which
                    // series supplies labels and the fallback BindingX.
                    existSeries = item;
                    break;
                }
                else if (item.AxisX == null && item.AxisY == null)
                {
                    existSeries = item;
                    break;
                }
            }

            // A grouped series supplies its own grouped data in place of the chart's DataSource.
            object data = existSeries != null && existSeries.GroupInfo != null ? existSeries.GroupInfo.Data : this.DataSource;

            if (existSeries != null
                && existSeries.GroupInfo != null
                && existSeries.GroupInfo.AxisGroupedLabels.Any())
            {
                // With grouped labels, only the names of the first label level are returned, and
                // item reading is skipped.
                return existSeries.GroupInfo.AxisGroupedLabels[0].Select(p => (object)p.Name).ToList();
            }

            // The chart-level BindingX wins; the chosen series' BindingX is used only when it is
            // empty.
            string bindingX = this._bindingX;
            if (string.IsNullOrEmpty(bindingX) && existSeries != null)
            {
                bindingX = existSeries.BindingX;
            }

            if (data != null
                && !string.IsNullOrEmpty(bindingX))
            {
                object obj;
                lstX = new List<object>();
                IEnumerable list = data as IEnumerable;
                // A source that is only an IListSource, such as a DataTable, is unwrapped with
                // GetList.
                if (list == null && data is IListSource)
                {
                    list = ((IListSource)data).GetList();
                }
                if (list != null)
                {
                    foreach (var d in list)
                    {
                        obj = null;
                        // DataRowView items are read by column name; a missing column or failed
                        // lookup yields null instead of an exception.
                        if (d is System.Data.DataRowView)
                        {
                            try
                            {
                                obj = ((System.Data.DataRowView)d)[bindingX];
                            }
                            catch
                            {
                                obj = null;
                            }
                        }
                        else
                        {
                            // Other items are read through a property of that name first, then as
                            // a dynamic object, then through DataUtils.GetValue.
                            PropertyInfo p = d.GetType().GetProperty(bindingX);
                            if (p != null)
                            {
                                obj = p.GetValue(d, null);
                            }
                            else if (d is System.Dynamic.IDynamicMetaObjectProvider)
                            {
                                obj = DataUtils.GetObject(d, bindingX, d as System.Dynamic.IDynamicMetaObjectProvider);
                            }
                            else
                            {
                                obj = DataUtils.GetValue(d, bindingX);
                            }
                        }
                        // int, float and decimal values become double, while other types,
                        // including long, are kept as they are; each item adds exactly one entry,
                        // null included, so positions stay aligned with the data.
                        if (obj is int || obj is float || obj is decimal)
                            obj = Convert.ToDouble(obj);
                        lstX.Add(obj);
                    }
                }

                // Handle Waterfall
                var wtf = this.Series.Where(s => s is IWaterfall).FirstOrDefault() as IWaterfall;
                // Only the first waterfall series receives the list, and no result is taken back
                // from it.
                if (wtf != null)
                {
                    wtf.UpdateXItems(lstX);
                }

                // Handle BoxWhisker
                var bw = this.Series.Where(s => s is IBoxWhisker).FirstOrDefault() as IBoxWhisker;
                // The first box-whisker series returns the list that is used from here on.
                if (bw != null)
                {
                    lstX = bw.UpdateXItems(lstX);
                }
            }

            return lstX;
        }

        object IChart.GetOption(string name)
        {
            // Maps option names asked for by the renderer to ChartOptions values, plus AxesOnTop
            // from the chart itself; names must match exactly, case included, and unknown names
            // give null.
            switch (name)
            {
                case "ClusterSize":
                    return this.Options.ClusterSize;
                case "InterpolateNulls":
                    return this.Options.InterpolateNulls;
                case "BubbleMinSize":
                    return this.Options.BubbleMinSize;
                case "BubbleMaxSize":
                    return this.Options.BubbleMaxSize;
                case "FunnelNeckWidth":
                    return this.Options.FunnelNeckWidth;
                case "FunnelNeckHeight":
                    return this.Options.FunnelNeckHeight;
                case "FunnelType":
                    return this.Options.FunnelType;
                case "AxesOnTop":
                    return this.AxesOnTop;
                case "HistogramCumulativeMode":
                    return this.Options.HistogramCumulativeMode;
                case "HistogramBinWidth":
                    return this.Options.HistogramBinWidth;
                case "HistogramNormalCurve":
                    return this.Options.HistogramNormalCurve;
                case "HistogramAppearance":
                    return this.Options.HistogramAppearance;
                default:
                    return null;
            }
        }

        private void ClearSeries()
        {
            // Clears each series' cached data without rebinding.
            int cnt = this.Series.Count;
            for (int i = 0; i < cnt; i++)
                this.Series[i].ClearAll();
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Collection changes follow the same clear-and-redraw path as
            // IBindingList.ListChanged.
            this.ClearSeries();
            this.Redraw();
        }

        void IChart.OnRenderingData(IRenderEngine engine)
        {
            // Anti-aliasing starts on, so any smoothing mode other than HighSpeed and Default
            // keeps it.
            bool aa = true;
            switch (SmoothingMode)
            {
                case ChartSmoothingMode.HighSpeed:
                    aa = false;
                    break;
                case ChartSmoothingMode.Default:
                    // Default anti-aliases only below 1000 data points: 999 points are drawn
                    // smoothed and 1000 are not.
                    aa = _chartRenderer.DataInfo.NPts < 1000;
                    break;
            }

            // GDI+ takes the setting through Graphics.SmoothingMode, a DirectX engine gets
            // SetAAMode, and any other engine type is left alone.
            if (engine is GraphicsRenderEngine graphicsEngine)
            {
                graphicsEngine.Graphics.SmoothingMode = aa ? System.Drawing.Drawing2D.SmoothingMode.AntiAlias : System.Drawing.Drawing2D.SmoothingMode.None;
            }
            else
            {
                (engine as DxRenderEngine)?.SetAAMode(aa);
            }
        }

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the FlexChart class.
        /// </summary>
        public FlexChart()
        {
            this.InitializeComponent();
            // Default outer margin of 10 pixels on every side.
            this.Margin = new Padding(10);

            // Validates the license for this control type before any chart state is set up.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(FlexChart), this);

            // The X axis starts without major gridlines; the Y axis has gridlines but no axis line
            // and no major tick marks.
            _ax.MajorGrid = false;
            _ax.Chart = this;
            // ChartType still holds its default here, so both axes start in step with the chart.
            _ax.ChartType = this.ChartType;

            _ay.AxisLine = false;
            _ay.MajorGrid = true;
            _ay.MajorTickMarks = TickMark.None;
            _ay.Chart = this;
            _ay.ChartType = this.ChartType;

            _dataLabel = new DataLabel(this, LabelPosition.None, null);
            _options = new ChartOptions(this);

            _engineDx = new DxRenderEngine(this);
            // From here on, every change to Series re-attaches its items to this chart and
            // redraws.
            _series.CollectionChanged += this.Series_CollectionChanged;

            // The renderer comes from the virtual factory, so derived charts can supply their own;
            // AnimationHelper is created last, and Series_CollectionChanged and Redraw both rely
            // on it.
            Renderer = _chartRenderer = CreateChartRenderer();
            _animationHelper = new AnimationHelper(this);
        }

        /// <summary>
        /// Create ChartRenderer.
        /// </summary>
        /// <returns>The object contains data info.</returns>
        /// <remarks>Override CreateChartRenderer() method to create derived ChartRenderer.</remarks>
        internal virtual ChartRenderer CreateChartRenderer()
        {
            // Default factory, called once from the constructor before the animation helper
            // exists.
            return new ChartRenderer(this);
        }

        #region ISupportCustomRenderEngine implementation

        void ISupportCustomRenderEngine.Attach(ICustomRenderEngine engine)
        {
            // Once the engine is stored, OnPaintChart and OnPaintBackground stop drawing, and the
            // engine drives rendering through Render below.
            _customEngine = engine;
            engine.Attach(this);
        }
        void ISupportCustomRenderEngine.Render(IRenderEngine engine, int w, int h)
        {
            // Renders at the origin with the given size, the same as the GDI+ path when no
            // controls are docked.
            Render(engine, w, h);
        }
        void ISupportCustomRenderEngine.Detach()
        {
            // Cleared first, so normal painting is back in effect by the time the engine's Detach
            // runs.
            var engine = _customEngine;
            _customEngine = null;
            engine.Detach();
        }
        #endregion ISupportCustomRenderEngine implementation

        #region IHitTester

        void IHitTester.Add(_Rect rect, int si, int pi, double datax, double datay)
        {
            // Registers a clickable rectangle for series si and point pi, tagged with its data
            // coordinates, in the renderer's hit tester under that series.
            _chartRenderer.HitTester.Add(new RectArea(rect)
            {
                Tag = new DataPoint(si, pi, datax, datay)
            }, si);
        }

        #endregion

        private void StartAnimation()
        {
            // Tooltips are hidden because CanShowTooltip stays false until the animation finishes.
            HideTooltip();
            if (_animationTimer == null)
            {
                _animationTimer = new System.Windows.Forms.Timer();
                _animationTimer.Tick += _animationTimer_Tick;
            }

            // The helper starts and a first frame is requested before the timer begins ticking.
            _animationHelper.StartAnimation();
            Invalidate();

            // The interval is read again on every start, so a change to AnimationOptions.Interval
            // applies from the next animation.
            _animationTimer.Interval = AnimationOptions.Interval;
            _animationTimer.Start();
        }

        private void StopAnimation()
        {
            _animationHelper.StopAnimation();
        }

        private void _animationTimer_Tick(object sender, EventArgs e)
        {
            // Tick returns false once the animation is complete; the timer then stops, and the
            // Invalidate that follows still paints the end state.
            if (!_animationHelper.Tick())
            {
                _animationTimer.Stop();
                StopAnimation();
            }
            Invalidate();
        }

        internal override void Redraw()
        {
            // A nonzero updating count suppresses every redraw, animation included.
            if (updating == 0)
            {
                if (_animationHelper.Enabled || _animationHelper.AnimateAxes)
                {
                    // An animation starts only when none is running (Position 1.0) and the control
                    // is not in design mode; during a running animation, changes just invalidate.
                    if (_animationHelper.Position == 1.0 && !this.DesignMode)
                    {
                        StartAnimation();
                        return;
                    }
                }
                this.Invalidate();
            }
        }

        protected override bool CanShowTooltip
        {
            get
            {
                // Tooltips stay hidden mid-animation even when the base class would allow them.
                return base.CanShowTooltip && _animationHelper.Position == 1.0;
            }
        }

        bool IAnimatedChart.IsAnimating
        {
            get
            {
                // Position 1.0 marks a finished or idle animation; any other value means frames
                // are still running.
                return _animationHelper.Position != 1.0;
            }
        }

        double IAnimatedChart.T { get { return _animationHelper.Position; } }

        double[] IAnimatedChart.TransformValues(double[] values, AxisType atype, ISeries ser)
        {
            // Passes the values to the helper, which transforms them for the current animation
            // position.
            return _animationHelper.TransformValues(values, atype, ser);
        }

        ISeries[] IAnimatedChart.GetSeries()
        {
            return _animationHelper.GetSeries();
        }

        bool IAnimatedChart.AnimateAxes
        {
            get
            {
                return _animationHelper.AnimateAxes;
            }
        }

        bool IAnimatedChart.IsVisible(ISeries ser)
        {
            return _animationHelper.IsVisible(ser);
        }

        #endregion

        #region Animation

        /// <summary>
        /// Gets the load animation options.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChart.AnimationLoad", "Gets the load animation options.")]
        public AnimationLoadOptions AnimationLoad
        {
            get { return _animationHelper.LoadOptions; }
        }
        /// <summary>
        /// Gets the update animation options.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChart.AnimationUpdate", "Gets the update animation options.")]
        public AnimationOptions AnimationUpdate
        {
            get { return _animationHelper.UpdateOptions; }
        }

        /// <summary>
        /// Gets or sets the animation settings.
        /// </summary>
        [C1Description("FlexChart.AnimationSettings", "Gets or sets the animation settings.")]
        public AnimationSettings AnimationSettings
        {
            get { return _animationHelper.Settings; }
            set { _animationHelper.Settings = value; }
        }

        /// <summary>
        /// Fires during animation transformation.
        /// </summary>
        [C1Description("FlexChart.AnimationTransform", "Fires during animation transformation.")]
        public event EventHandler<AnimationTransformEventArgs> AnimationTransform
        {
            // Handlers are stored on the animation helper, not on this control.
            add { _animationHelper.AnimationTransform += value; }
            remove { _animationHelper.AnimationTransform -= value; }
        }

        #endregion

        #region tooltip

        protected override string GetContent(HitTestInfo hti, string template)
        {
            var series = hti.Series as Series;
            // A non-empty series Tooltip overrides the template given by the caller.
            if (series != null && !String.IsNullOrEmpty(series.Tooltip))
            {
                template = series.Tooltip;
            }
            // A series' own ChartType is used when set; otherwise the chart's ChartType is passed
            // on.
            var ct = hti.Series != null && hti.Series.ChartType != null ? hti.Series.ChartType.Value : ChartType;

            // The chart's Binding is passed along with the template so the renderer can build the
            // text.
            return _chartRenderer.GetContent(hti, this.Binding, template, ct);
        }
        #endregion GetContent

        private void RibbonSizeChanged(object sender, EventArgs e)
        {
            // A ribbon resize changes the area left for the chart, so the control repaints.
            this.Invalidate();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Ribbon controls are recognized by their full type name; their SizeChanged is hooked
            // here and unhooked in OnControlRemoved.
            if (e.Control.GetType().FullName == "C1.Win.Ribbon.C1Ribbon")
            {
                e.Control.SizeChanged += RibbonSizeChanged;
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            if (e.Control.GetType().FullName == "C1.Win.Ribbon.C1Ribbon")
            {
                e.Control.SizeChanged -= RibbonSizeChanged;
            }
            base.OnControlRemoved(e);
        }

        /// <summary>
        /// Clean up any resources used by FlexChart.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released first, then the DirectX engine, and both only when
            // called with disposing true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                _engineDx.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the components container that Dispose releases; called first in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}

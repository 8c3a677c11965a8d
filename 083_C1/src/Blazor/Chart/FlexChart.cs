/*
 * Provides a Blazor chart component that keeps its binding names, data source, axes, series,
 * labels, options, plot areas and line markers, and turns changes to them into either a per-series
 * rebind or a redraw. Rendering goes through one ChartRenderer created in the constructor. That
 * renderer also keeps the plot rectangle and hit-test areas from the last render, so PlotRect,
 * HitTest, the click handling and the JS callbacks all depend on a render having happened first.
 * The markup is a div holding the SVG string plus six cascading values, one per child template,
 * each carrying this chart. After each render, JS interop sets up line markers and sliders, and
 * the JS side reports moves back through the two JSInvokable methods. Clicks toggle series legend
 * visibility, change axis group levels and update series or point selection.
 */
using C1.Chart;
using C1.Blazor.Chart.Interaction;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// FlexChart is a feature-rich charts that lets you add XY (scatter), bar, column, line, area, bubble and financial charts to your applications. 
    /// </summary>
    /// <remarks>
    /// Chart types are specified by the <see cref="ChartType"/> property.
    /// <para>You can add one or more Series objects to the <see cref="Series"/> collection to represent data. Each series has a <see cref="Series.Binding"/>
    /// and a <see cref="Series.BindingX"/> property.</para>
    /// <para> The <see cref="Series.Binding"/> should contain a comma-separated list of numeric properties
    /// that contain values to plot in the Y axis. An example of a valid value for <see cref="Series.Binding"/> would be 'Sales'
    /// or 'Sales, Expenses'.</para>
    /// <para>The <see cref="Series.BindingX"/> property is optional; if specified, it contains the name of the property that 
    /// provides values for the X axis. This property is usually a string or a date. If the property is not set, then the chart uses
    /// integer indices (0, 1, 2, ...) to plot the values on the X axis.</para>
    /// </remarks>
    /// <seealso cref="C1.Blazor.Chart.FlexChartBase"/>
    [LicenseProvider(typeof(LicenseProvider<FlexChart>))]
    [ToolboxItem(true)]
    public class FlexChart : FlexChartBase, IChart, ISupportInitialize, ISupportCustomRenderEngine, IHitTester, IAnimatedChart
    {
        #region ** fields
        /// <summary>
        /// Chart-level Y binding; its value is also passed to the renderer when tooltip content is
        /// built in GetContent.
        /// </summary>
        private string _binding = "";
        /// <summary>
        /// Chart-level X binding; GetXItemsInternal prefers it over the chosen series' BindingX
        /// when it is not empty.
        /// </summary>
        private string _bindingX = "";
        /// <summary>
        /// Starts at the enum's default member, because nothing here assigns it before the
        /// constructor copies it to the axes.
        /// </summary>
        private ChartType _chartType;
        private Stacking _stacking;
        private bool _rotated;
        /// <summary>
        /// Primary X axis at the bottom; the constructor finishes its setup and links it back to
        /// this chart.
        /// </summary>
        private Axis _ax = new Axis
        {
            AxisType = AxisType.X,
            Position = C1.Chart.Position.Bottom
        };
        /// <summary>
        /// Primary Y axis on the left; the constructor turns off its axis line and tick marks and
        /// turns on its grid.
        /// </summary>
        private Axis _ay = new Axis
        {
            AxisType = AxisType.Y,
            Position = C1.Chart.Position.Left
        };
        /// <summary>
        /// Series_CollectionChanged is hooked to this collection in the constructor, so every added
        /// series gets its Chart set to this instance.
        /// </summary>
        private SeriesCollection _series = new SeriesCollection();
        bool _legendToggle;
        object _items;
        /// <summary>
        /// Written by the SelectedSeries setter and by UpdateSelection; UpdateSelection also writes
        /// the selected point index beside it.
        /// </summary>
        Series _selectedSeries;
        private ChartOptions _options;
        private DataLabel _dataLabel;
        private Padding _plotMargin = Padding.Empty;
        private ObservableCollection<PlotArea> _plotAreas = new ObservableCollection<PlotArea>();
        /// <summary>
        /// Created once through the virtual CreateChartRenderer; it keeps the layout and hit-test
        /// state of the most recent render.
        /// </summary>
        private ChartRenderer _chartRenderer;
        /// <summary>
        /// Extra axes beyond the two primary ones; IChart.GetAxes appends them after the primary
        /// axes and skips duplicates.
        /// </summary>
        private List<Axis> _axes = new List<Axis>();
        private bool _axesOnTop;
        private ObservableCollection<LineMarker> _markers = new ObservableCollection<LineMarker>();
        /// <summary>
        /// Set by ISupportCustomRenderEngine.Attach and cleared by Detach.
        /// </summary>
        private ICustomRenderEngine _customEngine;
        /// <summary>
        /// AnimationSettings, AnimationDuration and the IAnimatedChart members read or write their
        /// values through this helper.
        /// </summary>
        internal BlazorAnimationHelper animationHelper;
        #endregion

        #region ** initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexChart"/> class.
        /// </summary>
        public FlexChart()
        {
            // The X axis starts without a major grid, and the Y axis draws the grid instead with
            // no axis line or tick marks.
            _ax.MajorGrid = false;
            _ax.Chart = this;
            // Each primary axis gets its Chart and ChartType here, so it can be laid out before
            // any property is set.
            _ax.ChartType = ChartType;
            _ay.AxisLine = false;
            _ay.MajorGrid = true;
            _ay.MajorTickMarks = TickMark.None;
            _ay.Chart = this;
            _ay.ChartType = ChartType;
            // Data labels start at LabelPosition.None, so no labels are drawn until the position
            // is changed.
            _dataLabel = new DataLabel(this, LabelPosition.None);
            _options = new ChartOptions(this);
            // Hooked before any series can be added, so each series added later is linked to this
            // chart and triggers a redraw.
            _series.CollectionChanged += Series_CollectionChanged;
            // CreateChartRenderer is virtual and is called from the constructor, so an override
            // runs before a derived class's constructor body and must not depend on fields set
            // there.
            _chartRenderer = CreateChartRenderer();
            // The default tooltip template uses the {seriesName} and {value} placeholders, which
            // the renderer fills in GetContent.
            Tooltip = "<b>{seriesName}</b> {value}";
            animationHelper = new BlazorAnimationHelper(this);
        }
        #endregion

        #region ** object model
        /// <summary>
		/// Gets or sets a string that specifies which properties to plot.
		/// </summary>
		/// <remarks>
		/// This property takes precedence over the <see cref="ItemsSource"/>'s
		/// <see cref="Series.Binding"/>.
		/// </remarks>
        [DefaultValue("")]
        [Parameter]
        public string Binding
        {
            get
            {
                return _binding;
            }
            set
            {
                // Blazor can assign the same parameter value again on each parent render; the
                // equality check keeps that from triggering a rebind of every series.
                if (_binding != value)
                {
                    _binding = value;
                    Rebind();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that provides X-axis values.
        /// </summary>
        /// <remarks>
        /// This property takes precedence over the <see cref="ItemsSource"/>'s 
        /// <see cref="Series.BindingX"/>.
        /// </remarks>
        [DefaultValue("")]
        [Parameter]
        public string BindingX
        {
            get
            {
                return _bindingX;
            }
            set
            {
                // Same guard as Binding: only a real change rebinds the series.
                if (_bindingX != value)
                {
                    _bindingX = value;
                    Rebind();
                }
            }
        }

        /// <summary>
        /// Gets or sets the items source collection.
        /// </summary>
        [DefaultValue(null)]
        [TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        [AttributeProvider(typeof(IListSource))]
        [Parameter]
        public object ItemsSource
        {
            get
            {
                return _items;
            }
            set
            {
                // Reference comparison, so assigning the same collection again does nothing, while
                // a new collection with the same items still rebinds.
                if (_items != value)
                {
                    // Item handlers are removed while _items still points to the old source,
                    // because setPropertyChanged reads _items to find the items.
                    setPropertyChanged(false);
                    var col = _items as INotifyCollectionChanged;
                    if (col != null)
                    {
                        // Unhooks the old collection so that its later changes no longer clear and
                        // redraw this chart.
                        col.CollectionChanged -= CollectionChanged;
                    }
                    _items = value;
                    col = _items as INotifyCollectionChanged;
                    if (col != null)
                    {
                        col.CollectionChanged += CollectionChanged;
                    }
                    // Rebinds before hooking the new items, so their handlers are attached only
                    // after the series have read the new data.
                    Rebind();
                    setPropertyChanged(true);
                }
            }
        }

        /// <summary>
        /// Hooks or unhooks notifyingProperty_PropertyChanged on every item, but only when _items
        /// is an IList whose first item implements INotifyPropertyChanged; a non-list source or an
        /// empty list gets no handlers, and the foreach cast then expects every item to implement
        /// that interface.
        /// </summary>
        private void setPropertyChanged(bool addNotify)
        {
            if (_items is IList)
            {
                IList ilst = (_items as IList);
                if (ilst.Count > 0 && ilst[0] is INotifyPropertyChanged)
                {
                    if (addNotify)
                    {
                        foreach (INotifyPropertyChanged ipc in ilst)
                        {
                            ipc.PropertyChanged += notifyingProperty_PropertyChanged;
                        }
                    }
                    else
                    {
                        foreach (INotifyPropertyChanged ipc in ilst)
                        {
                            ipc.PropertyChanged -= notifyingProperty_PropertyChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A change to any property of any item rebinds all series, then passes the sender and
        /// event on to each series.
        /// </summary>
        private void notifyingProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Rebind();
            for (int i = 0; i < Series.Count; ++i)
            {
                Series[i].notifyPropertyChangedImplicit(sender, e);
            }
        }

        /// <summary>
        /// Refreshes the chart by clearing all series and rebinding the <see cref="ItemsSource"/> to <see cref="Series"/>.
        /// </summary>
        public virtual void Rebind()
        {
            // Groups the per-series rebinds inside one BeginUpdate/EndUpdate pair; the chart
            // itself keeps no data, so rebinding means asking each series to rebind.
            BeginUpdate();
            for (int i = 0; i < Series.Count; ++i)
            {
                Series[i].Rebind();
            }
            EndUpdate();
        }

        /// <summary>
        /// Gets or sets the primary horizontal axis (x axis) of the <see cref="FlexChart"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Axis AxisX
        {
            get
            {
                return _ax;
            }
            // No equality check: assigning an axis always links it to this chart and redraws. The
            // value must not be null, because its Chart is set right away.
            set
            {
                _ax = value;
                _ax.Chart = this;
                _ax.ChartType = ChartType;
                Redraw();
            }
        }

        /// <summary>
        /// Gets or sets the primary vertical axis (y axis) of the <see cref="FlexChart"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Axis AxisY
        {
            get
            {
                return _ay;
            }
            // Same steps as AxisX; the new axis gets this chart and the current ChartType before
            // the redraw.
            set
            {
                _ay = value;
                _ay.Chart = this;
                _ay.ChartType = ChartType;
                Redraw();
            }
        }

        /// <summary>
        /// Gets or sets the collection of series to be plotted.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IList<Series> Series
        {
            // Only a getter; the list is replaced through IChart.Series, and the setter there
            // clears and refills the same collection.
            get { return _series; }
        }

        /// <summary>
        /// Gets or sets the stacking type for charts that plot multiple series.
        /// </summary>
        [DefaultValue(Stacking.None)]
        [Parameter]
        public virtual Stacking Stacking
        {
            get
            {
                return _stacking;
            }
            set
            {
                if (_stacking != value)
                {
                    // Stacking affects layout only, so a redraw is enough and no rebind is needed.
                    _stacking = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value being either <c>line</c>, <c>spline</c>, <c>step</c>, <c>area</c>, <c>splinearea</c>, <c>steparea</c>,
        /// <c>markers</c>, <c>linesymbols</c>, <c>splinesymbols</c>, <c>stepsymbols</c>, <c>column</c>, <c>stackedcolumn</c>,
        /// <c>stackedcolumn100pc</c>, <c>candlestick</c>, <c>highlowopenclose</c>, <c>bar</c>, <c>bubble</c> or <c>scatter</c>
        /// indicating the chart type to be drawn.
        /// </summary>
        [DefaultValue(ChartType.Column)]
        [Parameter]
        public ChartType ChartType
        {
            get
            {
                return _chartType;
            }
            set
            {
                if (_chartType != value)
                {
                    // The new type is copied to the two primary axes only; axes in Axes keep
                    // whatever ChartType they already had.
                    _chartType = value;
                    _ax.ChartType = _ay.ChartType = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the chart is rotated; if the value is <c>true</c>
        /// the chart is rotated 90 degrees clockwise, otherwise it is displayed vertically.
        /// </summary>
        [DefaultValue(false)]
        [Parameter]
        public bool Rotated
        {
            get
            {
                return _rotated;
            }
            set
            {
                if (_rotated != value)
                {
                    _rotated = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether toggling the legend visibility of the series.
        /// </summary>
        [DefaultValue(false)]
        [Parameter]
        public bool LegendToggle
        {
            get
            {
                return _legendToggle;
            }
            set
            {
                // No redraw is needed, because OnClick reads this flag on each click.
                _legendToggle = value;
            }
        }

        /// <summary>
        /// Gets or sets the data labels used to annotate chart content.
        /// </summary>
        public DataLabel DataLabel
        {
            get
            {
                return _dataLabel;
            }
            set
            {
                // The new label object must not be null, because its Chart is set before the
                // redraw.
                if (_dataLabel != value)
                {
                    _dataLabel = value;
                    _dataLabel.Chart = this;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the chart options.
        /// </summary>
        public ChartOptions ChartOptions
        {
            get
            {
                return _options;
            }
            // Unlinks the old options from this chart before linking the new ones, so at most one
            // options object points here; null is accepted, and no redraw follows.
            set
            {
                if (_options != value)
                {
                    if (_options != null)
                    {
                        _options.Chart = null;
                    }
                    _options = value;
                    if (_options != null)
                    {
                        _options.Chart = this;
                    }
                }
            }
        }

        /// <summary>
        /// Set the plot margic, which defines the gap between the plot's edge and the boundaries of its container.
        /// </summary>
        public Padding PlotMargin
        {
            get
            {
                return _plotMargin;
            }
            set
            {
                // A zero side is later read as automatic by IChart.GetPlotMargin, and
                // Padding.Empty makes all four sides automatic.
                if (_plotMargin != value)
                {
                    _plotMargin = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets the rect where the plot area has been drawn.
        /// </summary>
        public RectangleF PlotRect
        {
            get
            {
                // Taken from the renderer's last layout, so before the first render it reflects
                // whatever the renderer holds at that point.
                var r = _chartRenderer.PlotRect;
                return new RectangleF((float)r.Left, (float)r.Top, (float)r.Width, (float)r.Height);
            }
        }

        /// <summary>
        /// Gets or sets the selected series, if any.
        /// </summary>
        public Series SelectedSeries
        {
            get
            {
                return _selectedSeries;
            }
            set
            {
                // Raises SelectionChanged and redraws only when the series really changes; the
                // selected point index is left as it is.
                if (_selectedSeries != value)
                {
                    _selectedSeries = value;
                    OnSelectionChanged(EventArgs.Empty);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets the collection of plot areas.
        /// </summary>
        public ObservableCollection<PlotArea> PlotAreas
        {
            get { return _plotAreas; }
        }

        /// <summary>
        /// Gets the collection of line markers.
        /// </summary>
        public ObservableCollection<LineMarker> Markers
        {
            get { return _markers; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether axis on front of plot area and data or not.
        /// </summary>
        [DefaultValue(false)]
        [Parameter]
        public bool AxesOnTop
        {
            get
            {
                return _axesOnTop;
            }
            set
            {
                if (_axesOnTop != value)
                {
                    _axesOnTop = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the callback function when series visiblity changed. 
        /// </summary>
        [Parameter]
        public EventHandler<SeriesEventArgs> SeriesVisibilityChanged { get; set; }
        #endregion

        #region ** public methods
        /// <summary>
        /// Determines which section of the chart is at the specified coordinates.
        /// </summary>
        /// <param name="pt">Coordinates to test.</param>
        /// <returns>For more details please see the <see cref="HitTestInfo"/> object returned.</returns>
        public override HitTestInfo HitTest(System.Drawing.Point pt)
        {
            // Converts the integer screen point to the renderer's _Point and tests against the
            // areas recorded during the last render.
            return _chartRenderer.HitTest(new _Point(pt.X, pt.Y));
        }

        /// <summary>
        /// Using the specified options to measure the point. 
        /// </summary>
        /// <param name="pt">Coordinates to test.</param>
        /// <param name="options">Specifies the measure option.</param>
        /// <param name="seriesIndex">Optional index of series.</param>
        /// <returns>For more details please see the <see cref="HitTestInfo"/> object returned.</returns>
        public HitTestInfo HitTest(System.Drawing.Point pt, MeasureOption options, int seriesIndex = -1)
        {
            // Setting one coordinate to NaN limits the measure to the other axis; for example
            // MeasureOption.X with point (120, 40) tests (120, NaN), so the nearest point is found
            // by X alone.
            _Point p = new _Point(pt.X, pt.Y);
            if (options == MeasureOption.X)
            {
                p.Y = double.NaN;
            }
            else if (options == MeasureOption.Y)
            {
                p.X = double.NaN;
            }

            // A non-negative seriesIndex limits the test to that one series; the default -1 tests
            // all series.
            if (seriesIndex >= 0)
            {
                return this._chartRenderer.HitTest(p, seriesIndex, false);
            }

            return this._chartRenderer.HitTest(p);
        }

        /// <summary>
        /// Converts a point in chart coordinates to data (axis) coordinates.
        /// </summary>
        /// <param name="pt">The point to convert.</param>
        /// <returns>The converted point.</returns>
        public PointF PointToData(PointF pt)
        {
            // Uses only the primary axes, so points of series plotted on other axes are converted
            // with the wrong scale.
            return new PointF((float)this.AxisX.ConvertBack(pt.X), (float)this.AxisY.ConvertBack(pt.Y));
        }

        /// <summary>
        /// Converts a point in data (axis) coordinates to chart coordinates.
        /// </summary>
        /// <param name="pt">The point to convert.</param>
        /// <returns>The converted point.</returns>
        public PointF DataToPoint(PointF pt)
        {
            // The inverse of PointToData, using Convert on the same two primary axes.
            return new PointF((float)this.AxisX.Convert(pt.X), (float)this.AxisY.Convert(pt.Y));
        }
        #endregion

        #region ** IChart
        /// <summary>
        /// The IChart members give the shared rendering code access to the primary axes, labels and
        /// series through interface types.
        /// </summary>
        IAxis IChart.AxisX
        {
            get { return _ax; }
        }
        IAxis IChart.AxisY
        {
            get { return _ay; }
        }
        IDataLabel IChart.DataLabel
        {
            get { return _dataLabel; }
        }
        IList<ISeries> IChart.Series
        {
            // The setter clears the collection first, then adds only the items that are Series
            // instances; other ISeries types are skipped, and null just leaves the collection
            // empty.
            get { return _series.List; }
            set
            {
                _series.Clear();
                if (value != null)
                {
                    foreach (ISeries s in value)
                    {
                        if (s as Series != null)
                        {
                            _series.Add(s as Series);
                        }
                    }
                }
            }
        }
        ISeries IChart.SelectedSeries
        {
            get { return this.SelectedSeries; }
        }


        /// <summary>
        /// The renderer receives a plain Series here; the new series is not added to the
        /// collection.
        /// </summary>
        ISeries IChart.CreateSeries()
        {
            return new Series();
        }

        /// <summary>
        /// Returns the primary X and Y axes first, then each extra axis not already in the list;
        /// for example, with Axes holding [AxisY, A2], the result is [AxisX, AxisY, A2].
        /// </summary>
        List<IAxis> IChart.GetAxes()
        {
            var axes = new List<IAxis>(); ;

            axes.Add(_ax);
            axes.Add(_ay);

            for (int i = 0; i < Axes.Count; i++)
            {
                var aa = Axes[i];
                if (!axes.Contains(aa))
                {
                    axes.Add(aa);
                }
            }

            return axes;
        }

        /// <summary>
        /// Draws the background first, then the chart, then the line markers and the range
        /// selector, so the markers and selector sit on top of the data.
        /// </summary>
        protected override void Render(IRenderEngine engine, int x, int y, int w, int h)
        {
            // background
            this.RenderBackground(engine, x, y, w, h);
            // When animating, the chart is first drawn into a cloned SVG engine while the helper
            // records start state, then both positions are set to 1 and it is drawn again into the
            // real engine; the cast needs the engine to be an SvgRenderEngine.
            if (animationHelper.Enabled && canAnimate)
            {
                // Clearing before and after keeps values recorded in one render from leaking into
                // the next.
                animationHelper.AnimationDict.Clear();
                var e2 = ((SvgRenderEngine)engine).Clone(w, h);
                animationHelper.StartAnimation();
                this._chartRenderer.RenderChart(this, e2, x, y, w, h);
                animationHelper.PositionLoad = 1;
                animationHelper.PositionUpdate = 1;
                this._chartRenderer.RenderChart(this, engine, x, y, w, h);
                animationHelper.StopAnimation();
                animationHelper.AnimationDict.Clear();
            }
            else
            {
                this._chartRenderer.RenderChart(this, engine, x, y, w, h);
            }

            foreach (var marker in Markers)
            {
                marker.Render(engine);
            }

            // The range selector gets the plot rectangle that the renderer has just computed.
            RangeSelector?.Render(engine, this._chartRenderer.PlotRect);
        }

        _Rect IChart.GetPlotRect()
        {
            // The renderer's plot rectangle from the most recent layout.
            return _chartRenderer.PlotRect;
        }

        bool IChart.IsRotated()
        {
            // Bar reverses the meaning of Rotated: a Bar chart with Rotated false reports true,
            // meaning horizontal bars, and a Column chart with Rotated true also reports true.
            return this.ChartType != C1.Chart.ChartType.Bar ? Rotated : !Rotated;
        }

        _Margin IChart.GetPlotMargin()
        {
            // NaN tells the renderer that a side is automatic; with no margin set, all four sides
            // are automatic.
            if (this.PlotMargin == Padding.Empty)
            {
                return new _Margin
                {
                    Bottom = double.NaN,
                    Left = double.NaN,
                    Right = double.NaN,
                    Top = double.NaN
                };
            }
            // Each zero side becomes NaN on its own; for example Left 10 with the other sides 0
            // gives Left 10 and NaN for Bottom, Right and Top.
            return new _Margin
            {
                Bottom = PlotMargin.Bottom == 0 ? double.NaN : PlotMargin.Bottom,
                Left = PlotMargin.Left == 0 ? double.NaN : PlotMargin.Left,
                Right = PlotMargin.Right == 0 ? double.NaN : PlotMargin.Right,
                Top = PlotMargin.Top == 0 ? double.NaN : PlotMargin.Top
            };
        }

        List<object> IChart.GetXItems()
        {
            return GetXItemsInternal();
        }

        /// <summary>
        /// Builds the category labels for the X axis from the first series that uses the primary
        /// axes or has no axes of its own. It returns group names when grouping has labels.
        /// Otherwise it reads the BindingX value of each data item, with the chart's BindingX
        /// winning over the series' value. It returns null when there is no source or no X binding.
        /// </summary>
        internal List<object> GetXItemsInternal()
        {
            List<object> labels = null, grouplabels;
            Series ser = null;

            foreach (var s in this.Series)
            {
                // A series is picked if its effective axes are the primary ones, or if it has no
                // axes of its own; the first series that passes either test wins.
                if (s.AxisXInternal == this.AxisX
                    && s.AxisYInternal == this.AxisY)
                {
                    ser = s;
                    break;
                }
                if (s.AxisX == null && s.AxisY == null)
                {
                    ser = s;
                    break;
                }
            }

            // A grouped series reads from its group data instead of ItemsSource.
            var it = ser != null && ser.GroupInfo != null ? ser.GroupInfo.Data : ItemsSource;
            if (ser != null && ser.GroupInfo != null && ser.GroupInfo.AxisGroupedLabels.Any())
            {
                // Only the first level of grouped labels is used, and each label is reduced to its
                // Name.
                grouplabels = ser.GroupInfo.AxisGroupedLabels[0].Select(p => (object)p.Name).ToList();
                return grouplabels;
            }
            var bindx = this._bindingX;
            if (string.IsNullOrEmpty(bindx) && ser != null)
            {
                bindx = ser.BindingX;
            }

            if (it != null && !string.IsNullOrEmpty(bindx))
            {
                labels = new List<object>();
                
                // A source that is not enumerable but is an IListSource, such as a DataSet or
                // DataTable, is enumerated through GetList.
                var ie = it as IEnumerable;
                if (ie == null && it is IListSource)
                {
                    ie = ((IListSource)it).GetList();
                }
                if (ie != null)
                {
                    foreach (object iobj in ie)
                    {
                        object v = null;

                        var drview = iobj as DataRowView;
                        if (drview != null)
                        {
                            // A missing column in a DataRowView throws, and that is caught and
                            // stored as a null label, so labels stay aligned with the rows.
                            try
                            {
                                v = drview[bindx];
                            }
                            catch
                            {
                                v = null;
                            }
                        }
                        else
                        {
                            // A missing property also gives a null label for that item, which
                            // keeps the positions aligned.
                            var pinfo = iobj.GetType().GetProperty(bindx);
                            if (pinfo != null)
                            {
                                v = pinfo.GetValue(iobj, null);
                            }
                        }

                        // Only int, float and decimal are turned into double; for example 3
                        // becomes 3.0, while long, short and double keep their types.
                        if (v is int || v is float || v is decimal)
                        {
                            v = System.Convert.ToDouble(v);
                        }

                        labels.Add(v);
                    }
                }

                // The first waterfall series, if any, adjusts the label list in place; its return
                // value is not used.
                var wf = Series.Where(s => s is IWaterfall).FirstOrDefault() as IWaterfall;
                if (wf != null)
                {
                    wf.UpdateXItems(labels);
                }

                // The first box-and-whisker series, if any, returns a replacement list that is
                // used in place of the labels read above.
                var bx = Series.Where(s => s is IBoxWhisker).FirstOrDefault() as IBoxWhisker;
                if (bx != null)
                {
                    labels = bx.UpdateXItems(labels);
                }
            }

            return labels;
        }

        object IChart.GetOption(string name)
        {
            // Maps option names used by the renderer to the ChartOptions values and AxesOnTop; any
            // other name returns null.
            switch (name)
            {
                case nameof(ChartOptions.ClusterSize):
                    return ChartOptions.ClusterSize;
                case nameof(ChartOptions.InterpolateNulls):
                    return ChartOptions.InterpolateNulls;
                case nameof(ChartOptions.BubbleMinSize):
                    return ChartOptions.BubbleMinSize;
                case nameof(ChartOptions.BubbleMaxSize):
                    return ChartOptions.BubbleMaxSize;
                case nameof(ChartOptions.FunnelNeckWidth):
                    return ChartOptions.FunnelNeckWidth;
                case nameof(ChartOptions.FunnelNeckHeight):
                    return ChartOptions.FunnelNeckHeight;
                case nameof(ChartOptions.FunnelType):
                    return ChartOptions.FunnelType;
                case nameof(AxesOnTop):
                    return AxesOnTop;
                default:
                    return null;
            }
        }

        IList<C1.Chart.IPlotArea> IChart.GetPlotAreas()
        {
            // Returns a new list, so the renderer's copy does not change when the plot-area
            // collection changes later.
            return _plotAreas.ToList<C1.Chart.IPlotArea>();
        }

        internal List<Axis> Axes
        { 
            get
            {
                return _axes;
            }
        }

        internal void OnSeriesVisiblityChanged(Series series)
        {
            // The handler is a Blazor parameter and may be null when no callback was given.
            if (SeriesVisibilityChanged != null)
            {
                SeriesVisibilityChanged(this, new SeriesEventArgs(series));
            }
        }
        #endregion

        #region ** events
        /// <summary>
        /// Gets or sets the callback function when data label rendering.
        /// </summary>
        /// <remarks>
        /// <para>You can refer to the <see cref="Chart.RenderDataLabelEventArgs">RenderDataLabelEventArgs</see> for the
        /// relevant information.</para>
        ///
        /// <para>For example, the following code can show the Y value at the last annotation:</para>
        /// <code>
        ///     //HTML
        ///     &lt;C1FlexChart @ref="@_flexChart" Binding="Sensor2" LabelRendering="@LabelRendering"&gt;
        ///	        &lt;Tooltip /&gt;
        ///	        &lt;Legend Position="@_chartPosition" /&gt;
        ///	        &lt;C1FlexChartAxes&gt;
        ///		        &lt;C1FlexChartAxis @bind-Value="_axisX" /&gt;
        ///		        &lt;C1FlexChartAxis @bind-Value="_axisY" /&gt;
        ///	        &lt;/C1FlexChartAxes&gt;
        ///	        &lt;C1FlexChartSeriesCollection&gt;
        ///		        &lt;C1FlexChartSeries Binding="Sensor2" Name="Sensor2" /&gt;
        ///	        &lt;/C1FlexChartSeriesCollection&gt;
        ///     &lt;/C1FlexChart&gt;
        ///     &lt;br&gt;
        ///
        ///     //C#
        ///     C1FlexChart _flexChart = default!;
        ///     
        ///     private void LabelRendering(object sender, RenderDataLabelEventArgs args)
        ///     {
        ///			if (args.Series.SeriesIndex == _datalabelSerieIndex
        ///				&& args.Index == _dlabellastpoint_serie_index
        ///				&& System.Double.TryParse(args.Text, out double val)
        ///				&& val.Equals(_y)
        ///				)
        ///			{
        ///				args.Point = new System.Drawing.PointF((float)(args.Point.X - 30), (float)(args.Point.Y - 20));
        ///			}
        ///	    }
        /// </code>
        /// </remarks>
        [Parameter]
        public EventHandler<RenderDataLabelEventArgs> LabelRendering { get; set; }

        /// <summary>
        /// Gets or sets the callback function when data label rendered.
        /// </summary>
        /// <remarks>
        /// <para>You can refer to the <see cref="Chart.RenderDataLabelEventArgs">RenderDataLabelEventArgs</see> for the
        /// relevant information.</para>
        /// </remarks>
        [Parameter]
        public EventHandler<RenderDataLabelEventArgs> LabelRendered { get; set; }
        /// <summary>
        /// Lets LabelRendering change the label text and position through the ref parameters; it
        /// returns false when the handler sets Cancel, and true when there is no handler. The
        /// coordinates pass through float, so they keep single precision.
        /// </summary>
        bool IChart.OnLabelRendering(IRenderEngine engine, ref string text, ISeries series, int index, ref double x, ref double y)
        {
            if (LabelRendering != null)
            {
                RenderDataLabelEventArgs e = new RenderDataLabelEventArgs(engine, text, series, index, new PointF((float)x, (float)y));
                LabelRendering(this, e);
                text = e.Text;
                x = e.Point.X;
                y = e.Point.Y;
                return !e.Cancel;
            }
            return true;
        }

        void IChart.OnLabelRendered(IRenderEngine engine, string text, ISeries series, int index, double x, double y)
        {
            if (LabelRendered != null)
            {
                // Called after the label is drawn, so the arguments are only for reading and any
                // changes are ignored.
                LabelRendered(this, new RenderDataLabelEventArgs(engine, text, series, index, new PointF((float)x, (float)y)));
            }
        }
        #endregion

        #region ** ISupportInitialize
        /// <summary>
        /// Both initialization hooks do nothing, so property changes made during designer
        /// initialization redraw right away.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }
        void ISupportInitialize.EndInit()
        {
        }
        #endregion

        #region ** implementation
        /// <summary>
        /// Links every series to this chart on each change, not only the added ones, then redraws;
        /// removed series are not unlinked here.
        /// </summary>
        protected virtual void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int count = this.Series.Count;

            for (int i = 0; i < count; ++i)
            {
                ((ISeries)this.Series[i]).Chart = this;
            }
            Redraw();
        }

        /// <summary>
        /// Keeps the per-item property handlers in step with the items added and removed, then
        /// clears the cached data of every series so the next draw reads the source again.
        /// </summary>
        void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    var ipc = item as INotifyPropertyChanged;
                    if (ipc != null)
                    {
                        ipc.PropertyChanged -= notifyingProperty_PropertyChanged;
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    var ipc = item as INotifyPropertyChanged;
                    if (ipc != null)
                    {
                        ipc.PropertyChanged += notifyingProperty_PropertyChanged;
                    }
                }
            }
            // clear all data
            int n = this.Series.Count;
            for (int i = 0; i < n; ++i)
            {
                // ClearAll is used here in place of Rebind, so the series drop their data and
                // reload it when they are next drawn.
                this.Series[i].ClearAll();
            }
            // redraw
            Redraw();
        }

        /// <summary>
        /// Empty: this chart does no extra work before the data is drawn.
        /// </summary>
        void IChart.OnRenderingData(IRenderEngine engine)
        {
        }

        internal virtual ChartRenderer CreateChartRenderer()
        {
            // Used once by the constructor; a derived chart can override it to use its own
            // renderer type.
            return new ChartRenderer(this);
        }

        #endregion

        #region ** ISupportCustomRenderEngine

        void ISupportCustomRenderEngine.Attach(ICustomRenderEngine engine)
        {
            // The engine is stored before it is told to attach, so Detach can find it later.
            _customEngine = engine;
            engine.Attach(this);
        }

        void ISupportCustomRenderEngine.Render(IRenderEngine engine, int w, int h)
        {
            // Renders at the size given by the custom engine.
            Render(engine, new Size(w, h));
        }

        void ISupportCustomRenderEngine.Detach()
        {
            // Needs a prior Attach; the field is cleared before calling Detach on the engine.
            var engine = _customEngine;
            _customEngine = null;
            engine.Detach();
        }

        #endregion

        #region ** IHitTester

        /// <summary>
        /// Wraps each drawn rectangle in a RectArea tagged with its series index, point index and
        /// data values, and stores it in the renderer's hit tester under the series index.
        /// </summary>
        void IHitTester.Add(_Rect rect, int si, int pi, double datax, double datay)
        {
            var area = new C1.Chart.RectArea(rect)
            {
                Tag = new DataPoint(si, pi, datax, datay)
            };
            _chartRenderer.HitTester.Add(area, si);
        }

        #endregion

        #region ** interaction
        protected override void OnClick(_Point e)
        {
            // The point is rounded for the HitTest overload that takes integers, while the legend
            // and axis tests below use the raw double coordinates.
            Point pt = new System.Drawing.Point((int)Math.Round(e.X), (int)Math.Round(e.Y));

            if (LegendToggle)
            {
                // The legend hit result is used as a series index and checked against the
                // collection bounds before use.
                int si = ((IChartBase)this).Legend.HitTest(e.X, e.Y);
                if (si >= 0 && si < Series.Count)
                {
                    Series ser = Series[si];
                    // Switches between drawn and shown only in the legend; series in any other
                    // visibility state are left unchanged.
                    if (ser.Visibility == C1.Chart.SeriesVisibility.Visible)
                    {
                        ser.Visibility = C1.Chart.SeriesVisibility.Legend;
                    }
                    else if (ser.Visibility == C1.Chart.SeriesVisibility.Legend)
                    {
                        ser.Visibility = C1.Chart.SeriesVisibility.Visible;
                    }
                }
            }

            // Collects the primary axes plus every distinct axis used by a series, so a click on
            // any of them can change its group level.
            List<IAxis> axes = new List<IAxis>{this.AxisX, this.AxisY};
            bool needUpdate = false;

            foreach (var s in this.Series)
            {
                var ax = s.AxisXInternal;
                var ay = s.AxisYInternal;
                if (ax != null && !axes.Contains(ax))
                {
                    axes.Add(ax);
                }
                if (ay != null && !axes.Contains(ay))
                {
                    axes.Add(ay);
                }
            }

            foreach (IAxis axis in axes)
            {
                var ax = axis as Axis;
                // Every entry is cast to Axis and its renderer is dereferenced. Each axis appears
                // in the list only once.
                var hitIndex = ax._axrend.HitTest(e.X, e.Y);
                if (hitIndex >= 0)
                {
                    // A hit on group row hitIndex means level hitIndex+1. With a positive level L,
                    // a deeper row opens that level and a row equal to L closes one level; for
                    // example L=2 becomes 3 on level 3 and becomes 1 on level 2. A negative level
                    // is handled in mirror form, for example -3 becomes -1 on level 1 and becomes
                    // -4 on level 3. Zero is never changed.
                    var level = hitIndex + 1;
                    int leveltemp = ax.GroupVisibilityLevel;
                    if (leveltemp > 0)
                    {
                        if (level > leveltemp)
                        {
                            leveltemp = level;
                        }
                        else if (level == leveltemp)
                        {
                            leveltemp--;
                        }
                        needUpdate = true;
                    }
                    else if (leveltemp < 0)
                    {
                        if (level < -leveltemp)
                        {
                            leveltemp = -level;
                        }
                        else if (level == -leveltemp)
                        {
                            leveltemp--;
                        }
                        needUpdate = true;
                    }

                    if (needUpdate)
                    {
                        ax.GroupVisibilityLevel = leveltemp;
                    }
                }
            }

            #region chart selection
            // In series mode a legend hit selects the series at any distance, a plot hit needs a
            // distance under 2, and any other click clears the selection.
            if (this.SelectionMode == ChartSelectionMode.Series)
            {
                var hti = this.HitTest(pt);
                if (hti.Series != null)
                {
                    if (hti.ChartElement == ChartElement.Legend)
                    {
                        UpdateSelection((Series)hti.Series, -1);
                    }
                    else
                    {
                        if (hti.Distance < 2)
                        {
                            UpdateSelection((Series)hti.Series, -1);
                        }
                        else
                        {
                            UpdateSelection(null, -1);
                        }
                    }
                }
                else
                {
                    UpdateSelection(null, -1);
                }
            }
            else if (this.SelectionMode == ChartSelectionMode.Point)
            {
                // In point mode a point is selected only when a point index was found within a
                // distance of 2; otherwise the selection is cleared.
                var hti = this.HitTest(pt);
                if (hti.PointIndex >= 0 && hti.Distance < 2)
                {
                    UpdateSelection((Series)hti.Series, hti.PointIndex);
                }
                else
                {
                    UpdateSelection(null, -1);
                }
            }
            #endregion
        }

        /// <summary>
        /// Writes the fields directly instead of using the SelectedSeries setter, so each real
        /// change raises one SelectionChanged and one redraw; nothing happens when both the series
        /// and the index are unchanged.
        /// </summary>
        private void UpdateSelection(Series ser, int index)
        {
            if (ser != this._selectedSeries || index != this._selectedIndex)
            {
                this._selectedSeries = ser;
                this._selectedIndex = index;
                OnSelectionChanged(EventArgs.Empty);
                Redraw();
            }
        }

        internal string GetContentInternal(HitTestInfo hti, string template)
        {
            // A series' own chart type, when set, wins over the chart's type when content is
            // formatted.
            ChartType ct = hti.Series != null && hti.Series.ChartType.HasValue ? hti.Series.ChartType.Value : ChartType;

            return _chartRenderer.GetContent(hti, this.Binding, template, ct);
        }

        protected override string GetContent(HitTestInfo hti, string template)
        {
            // A non-empty Tooltip on the hit series replaces the chart-wide template for that
            // series only.
            var ser = hti.Series as Series;
            if (ser != null && !string.IsNullOrEmpty(ser.Tooltip))
            {
                template = ser.Tooltip;
            }
            ChartType ct = hti.Series != null && hti.Series.ChartType.HasValue ? hti.Series.ChartType.Value : ChartType;

            return _chartRenderer.GetContent(hti, this.Binding, template, ct);
        }
        #endregion

        #region Parameter

        /// <summary>
        /// Gets or sets the template for one or more <see cref="Series"/> items.
        /// </summary>
        [Parameter]
        public RenderFragment SeriesCollection { get; set; }

        /// <summary>
        /// Gets or sets the template for one or more <see cref="Axis"/> items.
        /// </summary>
        [Parameter]
        public RenderFragment AxisCollection { get; set; }

        /// <summary>
        /// Gets or sets the template for <see cref="DataLabel"/> object. 
        /// </summary>
        [Parameter]
        public RenderFragment Label { get; set; }

        /// <summary>
        /// Gets or sets the template for <see cref="ChartOptions"/> object. 
        /// </summary>
        [Parameter]
        public RenderFragment Options { get; set; }

        /// <summary>
        /// Gets or sets the template for one or more <see cref="PlotArea"/> items.
        /// </summary>
        [Parameter]
        public RenderFragment PlotAreaCollection { get; set; }

        /// <summary>
        /// Gets or sets the template fot one or more <see cref="LineMarker"/> items.
        /// </summary>
        [Parameter]
        public RenderFragment MarkerCollection { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="RangeSelector"/> object.
        /// </summary>
        [Parameter]
        public RangeSelector RangeSelector { get; set; }
        #endregion Parameter

        #region animation
        /// <summary>
        /// Gets or sets a value that determines whether to animate the plotted data.
        /// </summary>
        [Parameter]
        public AnimationSettings AnimationSettings
        {
            get
            {
                // The settings are kept only in the animation helper; this property adds no state
                // of its own.
                return animationHelper.Settings;
            }
            set
            {
                animationHelper.Settings = value;
            }
        }

        /// <summary>
        /// Gets or sets duration (in milliseconds) of animation of plotted data.
        /// Animation duration must not be negative.
        /// </summary>
        [Parameter]
        public int AnimationDuration
        {
            get
            {
                return animationHelper.AnimationDuration;
            }
            set
            {
                // The value is passed to the helper without being checked here.
                animationHelper.AnimationDuration = value;
            }
        }

        bool IAnimatedChart.IsAnimating
        {
            // Any position other than exactly 1 counts as animating; Render sets both positions to
            // 1 before its final draw.
            get { return animationHelper.Position != 1; }
        }

        double IAnimatedChart.T
        {
            get { return animationHelper.Position; }
        }

        object IAnimatedChart.DataSource
        {
            get { return ItemsSource; }
        }

        bool IAnimatedChart.AnimateAxes
        {
            // Axes are never animated; only the plotted values are passed through TransformValues.
            get { return false; }
        }

        double[] IAnimatedChart.TransformValues(double[] values, AxisType atype, ISeries ser)
        {
            return animationHelper.TransformValues(values, atype, ser);
        }

        ISeries[] IAnimatedChart.GetSeries()
        {
            return animationHelper.GetSeries();
        }

        bool IAnimatedChart.IsVisible(ISeries ser)
        {
            return animationHelper.IsVisible(ser);
        }
        #endregion
        /// <summary>
        /// Runs after every render, not only the first, so markers and sliders are set up again
        /// each time the chart is redrawn; objRef lets the JS side call OnMarkerMove and
        /// OnSliderChange.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            base.OnAfterRenderAsync(firstRender);

            var markerids = new List<object>();
            foreach (var marker in Markers)
            {
                markerids.Add(marker.id);
            }

            if (markerids.Count > 0)
            {
                var r = this.PlotRect;
                // The plot rectangle is rounded to whole pixels before it is sent to JS.
                var prect = new _Rect(Math.Round(r.X), Math.Round(r.Y), Math.Round(r.Width), Math.Round(r.Height));
                await this.JSRuntime.InvokeVoidAsync("C1.Blazor.Chart.Utils.initMarkers", Host, this.id, new MarkerRect<double, double, double, double>(prect.Left, prect.Top, prect.Width, prect.Height), markerids, objRef);
            }

            var sliderids = new List<string>();
            // Includes the primary axes, so a scrollbar on any axis, together with the range
            // selector, is sent in one initSliders call.
            foreach (var ax in ((IChart)this).GetAxes())
            {
                var scrollbar = ((Axis)ax).Scrollbar;
                if (scrollbar != null)
                {
                    sliderids.Add(scrollbar.id);
                }
            }

            if (RangeSelector != null)
            {
                sliderids.Add(RangeSelector.id);
            }

            if (sliderids.Count > 0)
            {
                await this.JSRuntime.InvokeVoidAsync("C1.Blazor.Chart.Utils.initSliders", Host, this.id, sliderids, objRef);
            }
        }

        /// <summary>
        /// Expects four space-separated parts, chart id, marker id, x and y, with the numbers in
        /// invariant culture. For example, x=150 on a plot rectangle with Left 50 and Width 200
        /// places the marker at 0.5. It returns the marker content for the point under the cursor,
        /// or null on any bad input.
        /// </summary>
        [JSInvokable("OnMarkerMove")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string OnMarkerMove(string pars)
        {
            var s = pars.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (s != null && s.Length == 4)
            {
                int chid;
                if (!int.TryParse(s[0], out chid))
                {
                    return null;
                }
                string lmid = s[1];
                double x;
                if (!double.TryParse(s[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out x))
                {
                    return null;
                }

                double y;
                if (!double.TryParse(s[3], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out y))
                {
                    return null;
                }

                // The chart index must be this chart's own id.
                var chart = chid == id ? this : null;
                if (chart != null)
                {
                    // The first marker with a matching id is used; an unknown id returns null.
                    var marker = chart.Markers.Where(m => m.id == lmid).FirstOrDefault();
                    if (marker != null)
                    {
                        var rect = chart.PlotRect;
                        marker.SetPosition((x - rect.Left) / rect.Width, (y - rect.Top) / rect.Height);
                        // The coordinates are truncated to integers for the hit test, and the hit
                        // result fills the marker's content template.
                        return chart.HitTest(new Point((int)x, (int)y)).Format(marker.Content);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same four-part format as OnMarkerMove, with min and max as the last two parts;
        /// it updates every axis scrollbar and the range selector whose id matches, and returns
        /// without action on any bad input.
        /// </summary>
        [JSInvokable("OnSliderChange")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnSilderChange(string pars)
        {
            var s = pars.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (s != null && s.Length == 4)
            {
                int chid;
                if (!int.TryParse(s[0], out chid))
                {
                    return;
                }
                string lmid = s[1];
                double min;
                if (!double.TryParse(s[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out min))
                {
                    return;
                }

                double max;
                if (!double.TryParse(s[3], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out max))
                {
                    return;
                }

                var chart = chid == id ? this : null;
                if (chart != null)
                {
                    foreach (Axis ax in ((IChart)chart).GetAxes())
                    {
                        if (ax.Scrollbar != null && ax.Scrollbar.id == lmid)
                        {
                            ax.Scrollbar.Update(min, max);
                        }
                    }

                    if (chart.RangeSelector != null && chart.RangeSelector.id == lmid)
                    {
                        chart.RangeSelector.Update(min, max);
                    }
                }
            }
        }

        /// <summary>
        /// Scrollbar size used until ParseMeasureElements replaces it with a measured value.
        /// </summary>
        internal _Size AxisScrollBarSize = new _Size(22, 22);
        protected override MeasureElements GetMeasureElements()
        {
            // Only the primary axes are checked, so a scrollbar on another axis does not request
            // this measurement.
            var hasAxisScrollbar = AxisX.Scrollbar != null || AxisY.Scrollbar != null;

            return new MeasureElements() { AxisScrollbar = hasAxisScrollbar, Scrollbar = LegendScrollbars == LegendScrollBars.Vertical };
        }

        protected override void ParseMeasureElements(JsonElement el)
        {
            // The base class reads its part of the measurement first; only the scrollbar width and
            // height are read here.
            base.ParseMeasureElements(el);
            if (el.ValueKind != JsonValueKind.Null)
            {
                double sw = GetDouble(el, "sw");
                double sh = GetDouble(el, "sh");
                // The stored size is replaced only when both values are not NaN, and the values
                // are truncated to whole pixels.
                if (!double.IsNaN(sw) && !double.IsNaN(sh))
                {
                    AxisScrollBarSize = new _Size((int)sw, (int)sh);
                }
            }
        }

        /// <summary>
        /// Builds a div with the component's class and style, captures it as Host for the JS calls,
        /// inserts the rendered SVG, then adds six cascading values that each carry this chart
        /// around one child template. The sequence numbers must stay fixed so Blazor can match
        /// elements across renders.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", Class);
            __builder.AddAttribute(2, "style", InlineStyle);
            __builder.AddElementReferenceCapture(3, __value => { this.Host = __value; });
            __builder.AddMarkupContent(4, "\r\n    ");

            // Casting to MarkupString makes Blazor insert the SVG as raw markup without HTML
            // encoding.
            __builder.AddContent(5, (MarkupString)svg);
            __builder.AddMarkupContent(6, "\r\n    ");
            global::__Blazor.C1.Blazor.Chart.FlexChart.TypeInference.CreateCascadingValue_0(__builder, 7, 8, this, 9, (__builder2) => {
                __builder2.AddMarkupContent(10, "\r\n        ");
                __builder2.AddContent(11, this.SeriesCollection);
                __builder2.AddMarkupContent(12, "\r\n    ");
            }
            );
            __builder.AddMarkupContent(13, "\r\n    ");
            global::__Blazor.C1.Blazor.Chart.FlexChart.TypeInference.CreateCascadingValue_1(__builder, 14, 15, this, 16, (__builder2) => {
                __builder2.AddMarkupContent(17, "\r\n        ");
                __builder2.AddContent(18, this.AxisCollection);
                __builder2.AddMarkupContent(19, "\r\n    ");
            }
            );
            __builder.AddMarkupContent(20, "\r\n    ");
            global::__Blazor.C1.Blazor.Chart.FlexChart.TypeInference.CreateCascadingValue_2(__builder, 21, 22, this, 23, (__builder2) => {
                __builder2.AddMarkupContent(24, "\r\n        ");
                __builder2.AddContent(25, this.Label);
                __builder2.AddMarkupContent(26, "\r\n    ");
            }
            );
            __builder.AddMarkupContent(27, "\r\n    ");
            global::__Blazor.C1.Blazor.Chart.FlexChart.TypeInference.CreateCascadingValue_3(__builder, 28, 29, this, 30, (__builder2) => {
                __builder2.AddMarkupContent(31, "\r\n        ");
                __builder2.AddContent(32, this.Options);
                __builder2.AddMarkupContent(33, "\r\n    ");
            }
            );
            __builder.AddMarkupContent(34, "\r\n    ");
            global::__Blazor.C1.Blazor.Chart.FlexChart.TypeInference.CreateCascadingValue_4(__builder, 35, 36, this, 37, (__builder2) => {
                __builder2.AddMarkupContent(38, "\r\n        ");
                __builder2.AddContent(39, this.PlotAreaCollection);
                __builder2.AddMarkupContent(40, "\r\n    ");
            }
            );
            __builder.AddMarkupContent(41, "\r\n    ");
            global::__Blazor.C1.Blazor.Chart.FlexChart.TypeInference.CreateCascadingValue_5(__builder, 42, 43, this, 44, (__builder2) => {
                __builder2.AddMarkupContent(45, "\r\n        ");
                __builder2.AddContent(46, this.MarkerCollection);
                __builder2.AddMarkupContent(47, "\r\n    ");
            }
            );
            __builder.AddMarkupContent(48, "\r\n");
            __builder.CloseElement();
        }
    }
}
namespace __Blazor.C1.Blazor.Chart.FlexChart
{
    /// <summary>
    /// Each helper opens a CascadingValue whose type argument is inferred from the value passed in,
    /// here FlexChart, and sets its Value and ChildContent at the sequence numbers given by the
    /// caller; the six helpers have the same body.
    /// </summary>
    internal static class TypeInference
    {
        public static void CreateCascadingValue_0<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, global::Microsoft.AspNetCore.Components.RenderFragment __arg1)
        {
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.CascadingValue<TValue>>(seq);
        __builder.AddAttribute(__seq0, "Value", __arg0);
        __builder.AddAttribute(__seq1, "ChildContent", __arg1);
        __builder.CloseComponent();
        }
        public static void CreateCascadingValue_1<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, global::Microsoft.AspNetCore.Components.RenderFragment __arg1)
        {
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.CascadingValue<TValue>>(seq);
        __builder.AddAttribute(__seq0, "Value", __arg0);
        __builder.AddAttribute(__seq1, "ChildContent", __arg1);
        __builder.CloseComponent();
        }
        public static void CreateCascadingValue_2<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, global::Microsoft.AspNetCore.Components.RenderFragment __arg1)
        {
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.CascadingValue<TValue>>(seq);
        __builder.AddAttribute(__seq0, "Value", __arg0);
        __builder.AddAttribute(__seq1, "ChildContent", __arg1);
        __builder.CloseComponent();
        }
        public static void CreateCascadingValue_3<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, global::Microsoft.AspNetCore.Components.RenderFragment __arg1)
        {
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.CascadingValue<TValue>>(seq);
        __builder.AddAttribute(__seq0, "Value", __arg0);
        __builder.AddAttribute(__seq1, "ChildContent", __arg1);
        __builder.CloseComponent();
        }
        public static void CreateCascadingValue_4<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, global::Microsoft.AspNetCore.Components.RenderFragment __arg1)
        {
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.CascadingValue<TValue>>(seq);
        __builder.AddAttribute(__seq0, "Value", __arg0);
        __builder.AddAttribute(__seq1, "ChildContent", __arg1);
        __builder.CloseComponent();
        }
        public static void CreateCascadingValue_5<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, global::Microsoft.AspNetCore.Components.RenderFragment __arg1)
        {
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.CascadingValue<TValue>>(seq);
        __builder.AddAttribute(__seq0, "Value", __arg0);
        __builder.AddAttribute(__seq1, "ChildContent", __arg1);
        __builder.CloseComponent();
        }
    }
}

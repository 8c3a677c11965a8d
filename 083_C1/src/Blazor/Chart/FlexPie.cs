using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using C1.Chart;
using System.Reflection;
using System.Xml.Linq;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Represents a standalone pie chart control.
    /// </summary>
    [ToolboxItem(true)]
    public class FlexPie : FlexChartBase, IPieChart, IMultiPieChart, IAnimatedPieChart
    {
        private double _startAngle;
        private double _innerRadius;
        private double _offset;
        private double _selectedItemOffset;

        private Position _selectedItemPosition = Position.None;
        private bool _reversed;
        private PieDataLabel _dataLabel;

        internal PieRenderer _renderer;
        private object _dataSource;
        private string _binding;
        private string _bindingName;
        private List<double[]> listValues = new List<double[]>();
        private List<string> groupNames = new List<string>();
        private System.ComponentModel.IBindingList notifyingList;
        private BlazorPieAnimationHelper animationHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPie"/> class.
        /// </summary>
        public FlexPie()
        {
            _renderer = CreateChartRenderer();
            _dataLabel = new PieDataLabel(this);
            Tooltip = "{name} {value}";           
            animationHelper = new BlazorPieAnimationHelper(this);
        }

        /// <summary>
        /// Gets or sets the data source for the Pie Chart.
        /// </summary>
        [DefaultValue(null)]
        [Parameter]
        public object ItemsSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                // Unhooking from the old source before assigning keeps a replaced collection from
                // still triggering redraws of this chart.
                if (_dataSource != value)
                {
                    // Property-change handlers are removed from the items of the old list before
                    // the source is swapped, and added to the new list's items afterwards, so only
                    // the current source's items are observed.
                    setPropertyChanged(false);
                    if (_dataSource is INotifyCollectionChanged)
                    {
                        (_dataSource as INotifyCollectionChanged).CollectionChanged -= CollectionChanged;
                    }
                    _dataSource = value;
                    if (_dataSource is INotifyCollectionChanged)
                    {
                        (_dataSource as INotifyCollectionChanged).CollectionChanged += CollectionChanged;
                    }
                    // The cached names and values belong to the old source, so they are dropped
                    // and rebuilt lazily by Bind on the next read.
                    ClearDataCache();
                    Redraw();
                    setPropertyChanged(true);
                }
            }
        }

        private void setPropertyChanged(bool addNotify)
        {
            if (_dataSource is IList)
            {
                IList list = _dataSource as IList;
                // Only the first item is tested; every item is then cast to
                // INotifyPropertyChanged, so a list that mixes item types would throw an
                // InvalidCastException in the loop.
                if (list.Count > 0 && list[0] is INotifyPropertyChanged)
                {
                    // Items added to the list after this runs are subscribed by CollectionChanged
                    // when the source raises collection change notifications.
                    if (addNotify)
                    {
                        foreach (INotifyPropertyChanged nf in list)
                        {
                            nf.PropertyChanged += notifyingProperty_PropertyChanged;
                        }
                    }
                    else
                    {
                        foreach (INotifyPropertyChanged nf in list)
                        {
                            nf.PropertyChanged -= notifyingProperty_PropertyChanged;
                        }
                    }
                }
            }
        }

        private void notifyingProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ClearDataCache();
            Redraw();
        }

        /// <summary>
        /// Gets or sets a string containing the name of the property that contains Y values to be plotted on the chart.
        /// </summary>
        /// <remarks>
        /// Combine multiple property names with commas (for example, 'GDP, CPI').
        /// </remarks>
        [DefaultValue(null)]
        [Parameter]
        public string Binding
        {
            get
            {
                return _binding;
            }
            set
            {
                if (_binding != value)
                {
                    _binding = value;
                    ClearDataCache();
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets a string containing the name of the property that contains X values to be plotted on the chart.
        /// </summary>
        /// <remarks>
        /// If you are displaying multiple data series, then separate the <b>Label</b> property names with commas.
        /// </remarks>
        [DefaultValue(null)]
        [Parameter]
        public string BindingName
        {
            get
            {
                return _bindingName;
            }
            set
            {
                if (_bindingName != value)
                {
                    _bindingName = value;
                    ClearDataCache();
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets initial angle of rotation, in degrees clockwise from 12 o’clock, of the first slice.  
        /// </summary>
        /// <remarks>
        /// Value can be between 0 and 360.
        /// </remarks>
        [DefaultValue(0.0)]
        [Parameter]
        public double StartAngle
        {
            get
            {
                return _startAngle;
            }
            set
            {
                if (_startAngle != value)
                {
                    _startAngle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the radius of the hole at the center of the pie, expressed as a fraction of the radius of the pie. 
        /// </summary>
        /// <remarks>Value can be between 0 and 1.</remarks>
        [DefaultValue(0.0)]
        [Parameter]
        public double InnerRadius
        {
            get
            {
                return _innerRadius;
            }
            set
            {
                if (_innerRadius != value)
                {
                    _innerRadius = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the distance of the pie from the center of the control, expressed as a fraction of the radius.
        /// </summary>
        /// <remarks>
        /// Value can be between 0 and 1.
        /// </remarks>
        [DefaultValue(0.0)]
        [Parameter]
        public double Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                if (_offset != value)
                {
                    _offset = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to draw the slices counter-clockwise.
        /// </summary>
        [DefaultValue(false)]
        [Parameter]
        public bool Reversed
        {
            get
            {
                return _reversed;
            }
            set
            {
                if (_reversed != value)
                {
                    _reversed = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets a constant that defines a selected item position
        /// </summary>
        [DefaultValue(Position.None)]
        [Parameter]
        public Position SelectedItemPosition
        {
            get
            {
                return _selectedItemPosition;
            }
            set
            {
                if (_selectedItemPosition != value)
                {
                    _selectedItemPosition = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the distance of the selected item from the center of the control,
        /// expressed as a fraction of the radius.
        /// </summary>
        /// <remarks>
        /// Value can be between 0 and 1.
        /// </remarks>
        [DefaultValue(0.0)]
        [Parameter]
        public double SelectedItemOffset
        {
            get
            {
                return _selectedItemOffset;
            }
            set
            {
                if (_selectedItemOffset != value)
                {
                    _selectedItemOffset = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Provides format parameters for chart labels.
        /// </summary>
        public PieDataLabel DataLabel
        {
            get
            {
                return _dataLabel;
            }
            set
            {
                if (!object.ReferenceEquals(_dataLabel, value))
                {
                    _dataLabel = value;
                    _dataLabel.Chart = this;
                }
            }
        }

        /// <summary>
        /// The custom content of the data label.
        /// </summary>             
        [Parameter]
        public RenderFragment Label { get; set; }


        /// <summary>
        /// Gets or sets the strings containing names of the property that contains groups label in the chart legend.
        /// </summary>
        /// <remarks>
        /// Combine multiple property names with commas (for example, 'First, Second, Third').
        /// </remarks>
        public string[] Titles
        {
            get
            {
                return _titles;
            }
            set
            {
                if (_titles != value)
                {
                    _titles = value;
                    Redraw();
                }
            }            
        }

        /// <inheritdoc/>
        public override HitTestInfo HitTest(System.Drawing.Point pt)
        {
            return _renderer.HitTest(new _Point(pt.X, pt.Y));
        }

        #region IPieChart
        double[] IPieChart.GetValues()
        {
            // Values are rebuilt only when a binding property or the source changed, so repeated
            // reads during one render do not reflect over the data again.
            if (_dirty)
            {
                Bind();
            }
            return _values;
        }

        string[] IPieChart.GetNames()
        {
            if (_dirty)
                Bind();
            return _names;
        }

        /// <summary>
        /// Legend labels are the same array as the slice names.
        /// </summary>
        string[] IPieChart.GetLegendLabels()
        {
            if (_dirty)
                Bind();
            return _names;
        }

        IPieDataLabel IPieChart.DataLabel
        {
            get
            {
                return _dataLabel;
            }
        }

        object IPieChart.GetItem(int index)
        {
            object item = null;

            var il = ItemsSource as IList;
            // An IList is indexed directly; any other IEnumerable is walked until the index is
            // reached, and an out-of-range index gives null.
            if (il != null && index >= 0 && index < il.Count)
                item = il[index];
            else
            {
                var ie = ItemsSource as IEnumerable;
                if (ie != null)
                {
                    int i = 0;
                    foreach (var o in ie)
                    {
                        if (i == index)
                        {
                            item = o;
                            break;
                        }
                        i++;
                    }
                }
            }

            return item;
        }
        #endregion

        #region IMultyPieChart

        double[] IMultiPieChart.GetValues(int k)
        {
            // GetValues gives null for a ring index past the bound groups rather than throwing.
            if (k >= listValues.Count)
                return null;

            return listValues[k];
        }

        int IMultiPieChart.NGroups
        {
            get
            {
                return ngr;
            }
        }

        string IMultiPieChart.GetGroupName(int i)
        {
            // Explicit Titles take precedence over the names parsed from Binding; an index beyond
            // the Titles array gives null even if a parsed name exists.
            if (Titles != null)  // there are more precedent properties
            {
                if (i >= Titles.Length)
                    return null;
                return Titles[i];
            }

            if (i >= groupNames.Count)
                return null;
            return groupNames[i];
        }
        #endregion

        internal virtual PieRenderer CreateChartRenderer()
        {
            return new PieRenderer(this);
        }

        /// <summary>
        /// Called by web-control's mouse-down event handler to handle pie-chart specific logic.
        /// </summary>
        /// <param name="p">Mouse down point in client coordinates.</param>
        protected override void OnClick(_Point p)
        {
            if (SelectionMode == ChartSelectionMode.Point)
            {
                // Client coordinates are rounded to whole pixels because HitTest takes a
                // System.Drawing.Point.
                HandleSelection((int)Math.Round(p.X), (int)Math.Round(p.Y));
            }
        }

        // Handles point selection. coord is in a host control coordines
        private void HandleSelection(int x, int y)
        {
            var hit = HitTest(new System.Drawing.Point(x, y));
            // A slice counts as hit only within 2 pixels; a click anywhere else clears the
            // selection by setting -1.
            if (hit.PointIndex >= 0 && hit.Distance < 2)
                SelectedIndex = hit.PointIndex;
            else
                SelectedIndex = -1;
        }

        /// <summary>
        /// Occurs before the pie slice has been rendered.
        /// You can use this event to cancel the drawing.
         /// </summary>
        [Parameter]
        public EventHandler<RenderSliceEventArgs> SliceRendering { get; set; }

        /// <summary>
        /// Occurs after the pie slice has been rendered.
        /// You can use this event to write customized graphics on the chart that are rendered on top of it.
        /// </summary>
         [Parameter]
        public EventHandler<RenderSliceEventArgs> SliceRendered { get; set; }

        bool IPieChart.OnSliceRendering(IRenderEngine engine, double centerX, double centerY, int index,
            double radius, double innerRadius, double angle, double sweep)
        {
            if (SliceRendering != null)
            {
                RenderSliceEventArgs e = new RenderSliceEventArgs(engine, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep);
                SliceRendering(this, e);
                return !e.Cancel;
            }
            return true;
        }

        void IPieChart.OnSliceRendered(IRenderEngine engine, double centerX, double centerY, int index,
            double radius, double innerRadius, double angle, double sweep)
        {
            // if there is no _lastElement, no tool tip will be visible, becasue it would not know what to attach it to
            var _lastElement = ((SvgRenderEngine)engine)._lastElement;

            string ttt = Tooltip;
            if (_lastElement != null && !string.IsNullOrEmpty(ttt))
            {
                // The hit info holds only the slice index, using the pie centre as its point,
                // which is enough for the tooltip template to resolve {name} and {value}.
                HitTestInfo hti = new HitTestInfo(this, new _Point(centerX, centerY), ChartElement.None);
                hti.SetData(null, index);
                string tooltip = GetContent(hti, ttt);
                SetTooltip(_lastElement, tooltip);
            }

            if (_lastElement != null && animationHelper.Enabled)
            {
                // Keys such as "p0" and "p1" pair each slice element with its animation entry by
                // index.
                var key = string.Format("p{0}", index);
                animationHelper.AnimateSlice(key, _lastElement);
            }

            if (SliceRendered != null)
            {
                SliceRendered(this, new RenderSliceEventArgs(engine, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep));
            }
        }

        // data label events

         /// <summary>
        /// Occurs before a pie slice data label has been rendered.
        /// You can use this event to cancel the drawing or change the label text.
        /// </summary>
        [Parameter]
        public EventHandler<RenderPieDataLabelEventArgs> LabelRendering { get; set; }

        /// <summary>
        /// Occurs after a pie slice data label has been rendered.
        /// You can use this event to write customized graphics on the chart that are rendered on top of it.
        /// </summary>
        [Parameter]
        public EventHandler<RenderPieDataLabelEventArgs> LabelRendered { get; set; }

        /// <summary>
        /// Render the chart to an engine of type <see cref="IRenderEngine"/>.
        /// </summary>
        protected override void Render(IRenderEngine engine, int x, int y, int w, int h)
        {
            // While animating, the chart is rendered twice: first into a scratch clone of the
            // engine with animation started, then into the real engine with both positions at 1 so
            // the final output shows the finished layout.
            if (animationHelper.Enabled && canAnimate)
            {
                // The dictionary is cleared before and after, so entries from a previous render
                // never leak into this one.
                animationHelper.AnimationDict.Clear();
                var engine2 = ((SvgRenderEngine)engine).Clone(w, h);

                animationHelper.StartAnimation();
                _renderer.Render((IRenderEngine2)engine2, x, y, w, h);

                animationHelper.PositionLoad = 1;
                animationHelper.PositionUpdate = 1;
                _renderer.Render((IRenderEngine2)engine, x, y, w, h);
                animationHelper.StopAnimation();

                animationHelper.AnimationDict.Clear();
            }
            else
                _renderer.Render((IRenderEngine2)engine, x, y, w, h);
        }

        bool IPieChart.OnLabelRendering(IRenderEngine engine, ref string text, double centerX, double centerY, int index,
            double radius, double innerRadius, double angle, double sweep)
        {
            if (LabelRendering != null)
            {
                RenderPieDataLabelEventArgs e = new RenderPieDataLabelEventArgs(engine, text, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep);
                LabelRendering(this, e);
                text = e.Text;
                return !e.Cancel;
            }
            return true;
        }

        void IPieChart.OnLabelRendered(IRenderEngine engine, string text, double centerX, double centerY, int index,
            double radius, double innerRadius, double angle, double sweep)
        {
            if (LabelRendered != null)
            {
                LabelRendered(this, new RenderPieDataLabelEventArgs(engine, text, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep));
            }
        }

        private void ClearDataCache()
        {
            _names = null;
            _values = null;
            _dirty = true;
            // The IBindingList handler is removed here and added again by Bind only after a
            // successful bind, so the list is never subscribed twice.
            if (notifyingList != null)
            {
                notifyingList.ListChanged -= notifyingList_ListChanged;
                notifyingList = null;
            }
        }

        private void notifyingList_ListChanged(object sender, ListChangedEventArgs e)
        {
            // This marks the cache as stale and, like the other change handlers, calls Redraw.
            ClearDataCache();
            Redraw();
        }

        #region data binding

        /// <summary>
        /// Indicates that the bound data must be read again from the data source.
        /// </summary>
        protected bool _dirty;
        private string[] _names;
        private double[] _values;
        private string[] _titles;
        private int ngr;

        /// <summary>
        /// Resolves data binding of the pie chart against linked data source (i.e. extracts the pie values and pie name arrays)
        /// </summary>
        protected virtual void Bind()
        {
            string binding = Binding;
            bool ok = false;
            listValues.Clear();
            groupNames.Clear();

            // A comma in Binding means several rings, one per non-empty comma-separated name. For
            // example, "GDP,,CPI" gives two groups, GDP and CPI, because the empty entry is
            // skipped.
            if (binding != null && binding.IndexOf(',') >= 0)
            {
                ngr = 0;
                var bindings = binding.Split(',');
                for (int i = 0; i < bindings.Length; i++)
                {
                    bindings[i] = bindings[i].Trim();
                    if (!string.IsNullOrEmpty(bindings[i]))
                    {
                        ngr++;
                        // take binding name from first invokation
                        listValues.Add(PerformBind(bindings[i], (listValues.Count == 0 ? BindingName : null)));
                        groupNames.Add(bindings[i]);
                    }
                }
                // Success depends on the first ring alone; the later rings can still be null.
                ok = (listValues.Count > 0 && listValues[0] != null);  // non-null indicates success
                if (ok)
                {
                    _values = listValues[0];
                }
            }
            else
            {
                // With a single binding the same array serves as both the pie values and the only
                // ring.
                _values = PerformBind(binding, BindingName);
                listValues.Add(_values);
                ngr = 1;
                ok = _values != null;
            }
            if (ok && _dataSource is System.ComponentModel.IBindingList)
            {
                notifyingList = _dataSource as System.ComponentModel.IBindingList;
                if (notifyingList != null)
                {
                    notifyingList.ListChanged += notifyingList_ListChanged;
                }
            }

            // The cache is marked clean even when binding failed, so a failed bind is not retried
            // until a binding property or the source changes again.
            _dirty = false;
        }

        private double[] PerformBind(string binding, string bindingName)
        {
            double[] values = null;

            var ie = ItemsSource as IEnumerable;
            // A source of FlexPieSlice items ignores Binding and BindingName and uses each slice's
            // Name and Value directly.
            if (ie is IEnumerable<FlexPieSlice>)
            {
                var names = new List<string>();
                var vals = new List<double>();
                foreach (var slice in (ie as IEnumerable<FlexPieSlice>))
                {
                    vals.Add(slice.Value);
                    names.Add(slice.Name);
                }
                _names = names.ToArray();
                return vals.ToArray();
            }
            else if (ie != null)
            {
                // A null list means that dimension is not bound; an empty Binding therefore makes
                // PerformBind return null, and _names then keeps its previous value.
                List<string> names = (string.IsNullOrEmpty(bindingName)) ? null : new List<string>();
                List<double> vals = (string.IsNullOrEmpty(binding)) ? null : new List<double>();
                foreach (var o in ie)
                {
                    if (o != null)
                    {
                        if (names != null)
                        {
                            string name = null;
                            try
                            {
                                // Properties are looked up by reflection on each item, so items of
                                // different types are allowed. A missing property or a conversion
                                // failure leaves null or NaN for that item, which keeps names and
                                // values aligned by index.
                                PropertyInfo pi = o.GetType().GetProperty(bindingName);
                                if (pi != null)
                                {
                                    name = pi.GetValue(o, null) as string;
                                }
                            }
                            catch
                            {
                            }
                            names.Add(name);
                        }

                        if (vals != null)
                        {
                            double val = double.NaN;
                            try
                            {
                                PropertyInfo pi = o.GetType().GetProperty(binding);
                                if (pi != null)
                                {
                                    val = Convert.ToDouble(pi.GetValue(o, null));
                                }
                            }
                            catch
                            {
                            }
                            vals.Add(val);
                        }
                    }
                    else
                    {
                        // Null items still take a slot, so every array stays the same length as
                        // the source.
                        if (names != null)
                            names.Add(null);
                        if (vals != null)
                            vals.Add(double.NaN);
                    }
                }
                if (names != null)
                    _names = names.ToArray();
                if (vals != null)
                    values = vals.ToArray();
            }

            return values;
        }

        /// <summary>
        /// Handles collection change notifications that can occur if the ItemsSource is IObservableCollection.
        /// </summary>
        /// <param name="sender">Object that sends the notification.</param>
        /// <param name="e">Event data.</param>
        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (var o in e.OldItems)
                    if (o is INotifyPropertyChanged nf)
                        nf.PropertyChanged -= notifyingProperty_PropertyChanged;
            if (e.NewItems != null)
                foreach (var o in e.NewItems)
                    if (o is INotifyPropertyChanged nf)
                        nf.PropertyChanged += notifyingProperty_PropertyChanged;
            ClearDataCache();
            Redraw();
        }

        #endregion data binding

        #region Animation

        double IPieChart.GetSum()
        {
            return _renderer.GetSum(null);
        }

        // IAnimatedPieChart implementation
        bool IAnimatedPieChart.IsAnimating
        {
            get
            {
                // Any position other than exactly 1 counts as still animating.
                return animationHelper.Position != 1;
            }
        }

        double IAnimatedPieChart.T
        {
            get
            {
                return animationHelper.Position;
            }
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
            animationHelper.Transform(slice);
        }

        double[] IAnimatedPieChart.TransformValues(double[] values)
        {
            return animationHelper.TransformValues(values);
        }

        /// <summary>
        /// Gets the settings object that controls animation effects when the chart is updated.
        /// </summary>
        [Parameter]
        public AnimationSettings AnimationSettings
        {
            get
            {
                return animationHelper.Settings;
            }
            set
            {
                animationHelper.Settings = value;
            }
        }

        /// <summary>
        /// Gets or sets the total number of seconds that the chart animates.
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
                animationHelper.AnimationDuration = value;
            }
        }

        #endregion Animation

        /// <inheritdoc/>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", Class);
            builder.AddAttribute(2, "style", InlineStyle);
            builder.AddElementReferenceCapture(3, value => Host = value);
            // The chart is inserted as raw SVG markup; the Label fragment is passed through a
            // cascading value so custom data-label content can reach this chart.
            builder.AddContent(5, (MarkupString)svg);
            builder.OpenComponent<CascadingValue<FlexPie>>(7);
            builder.AddAttribute(8, "Value", this);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.AddContent(11, Label);
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Provides arguments for the rendering event of rendering pie slice on the chart.
    /// </summary>
    public class RenderSliceEventArgs : BaseRenderEventArgs
    {
        /// <summary>
        /// Gets or sets a value to indicate the index of the figure being rendered.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Gets or sets the x-coordinate of the pie center.
        /// </summary>
        public float CenterX { get; private set; }

        /// <summary>
        /// Gets or sets the y-coordinate of the pie center.
        /// </summary>
        public float CenterY { get; private set; }

        /// <summary>
        /// Gets or sets the radius of the pie.
        /// </summary>
        public float Radius { get; private set; }

        /// <summary>
        /// Gets or sets the radius of the pie hole.
        /// </summary>
        public float InnerRadius { get; private set; }

        /// <summary>
        /// Gets or sets the start angle of the pie slice (in degrees).
        /// </summary>
        public float Angle { get; private set; }

        /// <summary>
        /// Gets or sets the sweep angle of the pie slice (in degrees).
        /// </summary>
        public float Sweep { get; private set; }

        internal RenderSliceEventArgs(IRenderEngine engine, float centerX, float centerY, int index,
            float radius, float innerRadius, float angle, float sweep) : base(engine)
        {
            Index = index;
            CenterX = centerX;
            CenterY = centerY;
            Radius = radius;
            InnerRadius = innerRadius;
            Angle = angle;
            Sweep = sweep;
        }
    }

    /// <summary>
    /// Provides arguments for the rendering event of rendering pie slice data label on the chart.
    /// </summary>
    public class RenderPieDataLabelEventArgs : RenderSliceEventArgs
    {
        /// <summary>
        /// Gets or sets the text of the data label.
        /// </summary>
        public string Text { get; set; }

        internal RenderPieDataLabelEventArgs(IRenderEngine engine, string text, float centerX, float centerY, int index,
            float radius, float innerRadius, float angle, float sweep) : base(engine, centerX, centerY, index, radius, innerRadius, angle, sweep)
        {
            Text = text;
        }
    }
}

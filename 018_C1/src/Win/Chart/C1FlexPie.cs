/*
 * Renders a pie or multi-ring chart in a Windows Forms control by handing bound numbers and labels
 * to a pie renderer through the IPieChart, IAnimatedPieChart and IMultiPieChart interfaces. Data
 * goes from DataSource through Bind and PerformBind into cached arrays (_values, _names,
 * listValues). The renderer pulls these lazily and triggers a rebind whenever _dirty is set.
 * Property setters, collection and item notifications, binding-list events and currency-manager
 * events all clear or mark that cache and ask for a redraw. Redraw either invalidates the control
 * or starts a timer-driven animation, and painting, hit testing and image export all go through
 * the same renderer. Two event-argument classes pass per-slice geometry to handlers that can
 * cancel or change how slices and labels are drawn.
 */
using C1.Chart;
using C1.Util.Licensing;
using C1.Win.Chart.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;


namespace C1.Win.Chart
{
    /// <summary>
    /// Represents a charting control that renders pie chart.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(FlexChart), "FlexChart.png")]
    [Designer("C1.Win.Chart.Design.FlexPieDesigner, C1.Win.FlexChart.6.Design.Server, Version=6.0.20223.584")]
    [C1.Win.Chart.Localization.C1Description("FlexPie", "Represents a charting control that renders pie chart.")]
    public class FlexPie : FlexChartBase, IPieChart, IAnimatedPieChart, IMultiPieChart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPie"/> class.
        /// </summary>
        public FlexPie()
        {
            ProviderInfo.Validate(typeof(FlexPie), this);
            _engine = new GraphicsRenderEngine();
            // The base Renderer property and the _renderer field get the same instance, which
            // painting, export, hit testing and GetSum all use afterwards.
            Renderer = _renderer = CreateChartRenderer();
            _dataLabel = new PieDataLabel(this);
            // The animation helper must exist before anything calls Redraw, because Redraw reads
            // its Enabled and Position on every call.
            _animationHelper = new PieAnimationHelper(this);
        }

        #region Data

        /// <summary>
        /// Gets or sets the collection of objects that contains the data for the pie chart.
        /// </summary>
        [C1Category("Data")]
        [TypeConverter(typeof(DataSourceConverter))]
        [C1.Win.Chart.Localization.C1Description("FlexPie.DataSource", "Gets or sets the collection of objects that contains the data for the pie chart.")]
        public object DataSource
        {
            get
            {
                return this._dataSource;
            }
            set
            {
                // This is a reference comparison: assigning the same collection again does
                // nothing, so changes inside it are picked up only through the notifications wired
                // below.
                if (this._dataSource != value)
                {
                    // Item handlers are detached while _dataSource still points at the old list.
                    // If this ran after the assignment, it would unhook the new list's items and
                    // leave the old items still raising rebinds.
                    setPropertyChanged(false);

                    // The collection-changed subscription moves from the old source to the new
                    // one, so edits to a replaced collection stop forcing redraws.
                    INotifyCollectionChanged ss2 = this._dataSource as INotifyCollectionChanged;
                    if (ss2 != null)
                    {
                        ss2.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.CollectionChanged);
                    }

                    this._dataSource = value;
                    ss2 = this._dataSource as INotifyCollectionChanged;
                    if (ss2 != null)
                    {
                        ss2.CollectionChanged += new NotifyCollectionChangedEventHandler(this.CollectionChanged);
                    }

                    // Dropping the cached arrays and setting _dirty makes the renderer's next
                    // GetValues or GetNames call rebind against the new source.
                    this.ClearDataCache();
                    this.Redraw();
                    // Item handlers are attached only now, after _dataSource refers to the new
                    // list.
                    setPropertyChanged(true);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public bool ShouldSerializeDataSource()
        {
            // In the designer, a FlexPieSliceCollection source is not written out through
            // DataSource, while any other non-null source is. At runtime, any non-null source
            // counts.
            if (DesignMode)
                return DataSource != null && !(DataSource is FlexPieSliceCollection);
            return DataSource != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void ResetDataSource()
        {
            this.DataSource = null;
        }

        /// <summary>
        /// Hooks or unhooks the item handler on every element of an IList source, so editing a
        /// field of one item rebinds and redraws. Only the first element is tested for
        /// INotifyPropertyChanged. An empty list or a source that is not an IList is left alone.
        /// </summary>
        private void setPropertyChanged(bool addNotify)
        {
            if (_dataSource is IList)
            {
                IList l = _dataSource as IList;
                if (l.Count > 0 && l[0] is INotifyPropertyChanged)
                {
                    if (addNotify)
                    {
                        foreach (INotifyPropertyChanged item in l)
                        {
                            item.PropertyChanged += new PropertyChangedEventHandler(notifyingProperty_PropertyChanged);
                        }
                    }
                    else
                    {
                        foreach (INotifyPropertyChanged item in l)
                        {
                            item.PropertyChanged -= new PropertyChangedEventHandler(notifyingProperty_PropertyChanged);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Any property change on any item throws away the whole cache, whether or not that
        /// property is one of the bound fields.
        /// </summary>
        private void notifyingProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.ClearDataCache();
            this.Redraw();
        }

        /// <summary>
        /// Gets or sets the name of the DataMember, if any, for the DataSource.
        /// </summary>
        [C1Category("Data")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design.Core", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.DataMember", "Gets or sets the name of the DataMember, if any, for the DataSource.")]
        public string DataMember
        {
            get
            {
                return this._dataMember;
            }
            set
            {
                // Changing which member or fields are bound changes the data itself, so the cache
                // is cleared before the redraw. The format properties below only redraw.
                if (this._dataMember != value)
                {
                    this._dataMember = value;
                    this.ClearDataCache();
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that contains numeric values for the pie slices.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue(null)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.Binding", "Gets or sets the name of the property that contains numeric values for the pie slices.")]
        public string Binding
        {
            get
            {
                return this._binding;
            }
            set
            {
                if (this._binding != value)
                {
                    this._binding = value;
                    this.ClearDataCache();
                    this.Redraw();
                }
            }
        }


        /// <summary>
        /// Gets or sets the name of the property that contains label for the pie slices and legend.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue(null)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.BindingName", "Gets or sets the name of the property that contains label for the pie slices and legend.")]
        public string BindingName
        {
            get
            {
                return this._bindingName;
            }
            set
            {
                if (this._bindingName != value)
                {
                    this._bindingName = value;
                    this.ClearDataCache();
                    this.Redraw();
                }
            }
        }

        #endregion

        #region Format

        /// <summary>
        /// Gets or sets the starting angle for the pie slices, in degrees.
        /// </summary>
        [DefaultValue(0.0)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.StartAngle", "Gets or sets the starting angle for the pie slices, in degrees.")]
        public double StartAngle
        {
            get { return _startAngle; }
            set
            {
                // The layout properties in this region affect only drawing, so the cached values
                // and names are kept and just a redraw is requested.
                if (_startAngle != value)
                {
                    _startAngle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of the pie's inner radius.
        /// </summary>
        [DefaultValue(0.0)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.InnerRadius", "Gets or sets the size of the pie's inner radius.")]
        public double InnerRadius
        {
            get { return _innerRadius; }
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
        /// Gets or sets the offset of the slices from the pie center.
        /// </summary>
        [DefaultValue(0.0)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.Offset", "Gets or sets the offset of the slices from the pie center.")]
        public double Offset
        {
            get { return _offset; }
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
        /// Gets or sets a value that determines whether angles are reversed (counter-clockwise).
        /// </summary>
        [DefaultValue(false)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.Reversed", "Gets or sets a value that determines whether angles are reversed (counter-clockwise).")]
        public bool Reversed
        {
            get { return _reversed; }
            set
            {
                if (_reversed != value)
                {
                    _reversed = value;
                    Redraw();
                }
            }
        }

        #endregion

        #region Selection

        /// <summary>
        /// Gets or sets the position of the selected slice.
        /// </summary>
        [DefaultValue(Position.None)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.SelectedItemPosition", "Gets or sets the position of the selected slice.")]
        public Position SelectedItemPosition
        {
            get { return _selectedItemPosition; }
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
        /// Gets or sets the offset of the selected slice from the pie center.
        /// </summary>
        [DefaultValue(0.0)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.SelectedItemOffset", "Gets or sets the offset of the selected slice from the pie center.")]
        public double SelectedItemOffset
        {
            get { return _selectedItemOffset; }
            set
            {
                if (_selectedItemOffset != value)
                {
                    _selectedItemOffset = value;
                    Redraw();
                }
            }
        }
        #endregion

        #region DataLabel
        /// <summary>
        /// Gets the chart data label.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.DataLabel", "Gets the chart data label.")]
        public PieDataLabel DataLabel
        {
            get { return _dataLabel; }
        }
        #endregion

        /// <summary>
        /// Gets or sets the pie titles.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("FlexPie.Titles", "Gets or sets the pie titles.")]
        public string[] Titles
        {
            get { return _titles; }
            set
            {
                // The comparison is by reference. Assigning a new array with the same strings
                // still redraws, but changing elements of the current array in place does not.
                if (_titles != value)
                {
                    _titles = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Returns hit test information for specific point.
        /// </summary>
        /// <param name="pt">Point.</param>
        /// <returns>Hit test result.</returns>
        public override HitTestInfo HitTest(Point pt)
        {
            // Converts the control's Point to the renderer's point type. Coordinates are in the
            // same client-pixel space that OnPaint renders into.
            return _renderer.HitTest(new _Point(pt.X, pt.Y));
        }

        #region IPieChart implementation

        double[] C1.Chart.IPieChart.GetValues()
        {
            // Values are bound lazily on first demand after any invalidation, and later calls
            // return the same cached array until the cache is cleared.
            if (_dirty)
                Bind();
            return _values;
        }

        string[] C1.Chart.IPieChart.GetNames()
        {
            if (_dirty)
                Bind();
            return _names;
        }

        /// <summary>
        /// Legend labels are the same cached array as the slice names.
        /// </summary>
        string[] C1.Chart.IPieChart.GetLegendLabels()
        {
            if (_dirty)
                Bind();
            return _names;
        }

        C1.Chart.IPieDataLabel C1.Chart.IPieChart.DataLabel
        {
            get { return _dataLabel; }
        }

        /// <summary>
        /// Returns the source object behind a slice, or null when the index matches no item.
        /// </summary>
        object C1.Chart.IPieChart.GetItem(int index)
        {

            object r = null;
            IList ss = this.DataSource as IList;
            // An IList is indexed directly. An out-of-range or negative index falls through to the
            // enumeration below, which also finds nothing, so for example index 5 on a 3-item list
            // returns null.
            if (ss != null && index >= 0 && index < ss.Count)
            {
                r = ss[index];
            }
            else
            {
                IEnumerable enumerable = this.DataSource as IEnumerable;
                if (enumerable != null)
                {
                    int i = 0;
                    foreach (object item in enumerable)
                    {
                        if (i == index)
                        {
                            r = item;
                            break;
                        }
                        i++;
                    }
                }
            }
            return r;
        }
        #endregion

        /// <summary>
        /// This is called from the constructor, so an override runs before a derived class's
        /// constructor body and cannot rely on fields that body sets.
        /// </summary>
        internal virtual C1.Chart.PieRenderer CreateChartRenderer()
        {
            return new C1.Chart.PieRenderer(this);
        }

        #region Painting

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // The engine is pointed at this paint's Graphics every time, because that Graphics is
            // only valid during the paint event.
            _engine.SetGraphics(pe.Graphics);
            // HighSpeed turns antialiasing off, and every other smoothing mode turns it on.
            if (SmoothingMode == ChartSmoothingMode.HighSpeed)
            {
                pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            }
            else
            {
                pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            }
            // The renderer lays out the pie for the current client size on every paint.
            _renderer.Render(_engine, ClientSize.Width, ClientSize.Height);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // A resize invalidates the control so the next paint lays the pie out again at the new
            // size.
            Invalidate();
        }
        #endregion

        #region Selection support

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // Clicks change the selection only in Point selection mode. Other modes leave
            // SelectedIndex as it is.
            if (SelectionMode == ChartSelectionMode.Point)
            {
                HandleSelection(e.X, e.Y);
            }
        }

        private void HandleSelection(int x, int y)
        {
            HitTestInfo info = this.HitTest(new Point(x, y));
            // A click selects a slice only when the hit test returns a slice index and a distance
            // below 2. Otherwise the selection is cleared to -1, so clicking empty space
            // deselects.
            if (info.PointIndex >= 0 && info.Distance < 2)
            {
                this.SelectedIndex = info.PointIndex;
            }
            else
            {
                this.SelectedIndex = -1;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Fires before rendering slice.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("FlexPie.SliceRendering", "Fires before rendering slice.")]
        public event EventHandler<RenderSliceEventArgs> SliceRendering;

        /// <summary>
        /// Fires after rendering slice.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("FlexPie.SliceRendered", "Fires after rendering slice.")]
        public event EventHandler<RenderSliceEventArgs> SliceRendered;

        /// <summary>
        /// The renderer calls this before each slice. With no subscriber it returns true; otherwise
        /// it returns false when a handler set Cancel. Double geometry is narrowed to float for the
        /// event arguments.
        /// </summary>
        bool IPieChart.OnSliceRendering(C1.Chart.IRenderEngine engine, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
        {
            if (SliceRendering != null)
            {
                RenderSliceEventArgs e = new RenderSliceEventArgs(engine, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep);
                SliceRendering(this, e);
                return !e.Cancel;
            }

            return true;
        }

        void IPieChart.OnSliceRendered(C1.Chart.IRenderEngine engine, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
        {
            if (SliceRendered != null)
            {
                SliceRendered(this, new RenderSliceEventArgs(engine, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep));
            }
        }

        /// <summary>
        /// Fires before rendering label.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("FlexPie.LabelRendering", "Fires before rendering label.")]
        public event EventHandler<RenderPieDataLabelEventArgs> LabelRendering;

        /// <summary>
        /// Fires after rendering label.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("FlexPie.LabelRendered", "Fires after rendering label.")]
        public event EventHandler<RenderPieDataLabelEventArgs> LabelRendered;

        /// <summary>
        /// text is passed by reference, so whatever a handler puts in e.Text is copied back to the
        /// renderer, even when the handler also cancels.
        /// </summary>
        bool IPieChart.OnLabelRendering(C1.Chart.IRenderEngine engine, ref string text, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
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

        /// <summary>
        /// This runs after a label is drawn, with the final text. The arguments are built only when
        /// a handler is attached.
        /// </summary>
        void IPieChart.OnLabelRendered(C1.Chart.IRenderEngine engine, string text, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
        {
            if (LabelRendered != null)
            {
                LabelRendered(this, new RenderPieDataLabelEventArgs(engine, text, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep));
            }
        }
        #endregion

        /// <summary>
        /// Each field default matches its property's DefaultValue attribute, so the designer skips
        /// serializing values that were never changed.
        /// </summary>
        private Position _selectedItemPosition = Position.None;

        #region private fields

        private double _startAngle = 0;
        private double _innerRadius = 0;
        private double _offset = 0;
        private double _selectedItemOffset = 0;

        private bool _reversed = false;

        private PieDataLabel _dataLabel;

        /// <summary>
        /// This engine serves on-screen painting only. SaveImage builds its own engines so export
        /// does not disturb the paint Graphics.
        /// </summary>
        private GraphicsRenderEngine _engine;
        internal C1.Chart.PieRenderer _renderer;

        #endregion

        #region Binding

        object _dataSource;
        private string _dataMember;
        private string _binding;
        private string _bindingName;

        /// <summary>
        /// Holds the IBindingList source subscribed in Bind, so ClearDataCache can unsubscribe
        /// exactly that list later.
        /// </summary>
        System.ComponentModel.IBindingList notifyingList;
        /// <summary>
        /// The manager whose ListChanged event is currently hooked, set by PerformBind. Null means
        /// the reflection or slice paths are in use.
        /// </summary>
        CurrencyManager currencyManager;
        /// <summary>
        /// Holds one value array per binding group. After Bind, entry 0 is the same array as
        /// _values.
        /// </summary>
        List<double[]> listValues = new List<double[]>();
        /// <summary>
        /// Holds the trimmed field names of a comma-separated Binding, one per group. It stays
        /// empty for a single binding.
        /// </summary>
        List<string> groupNames = new List<string>();

        /// <summary>
        /// True means the cached arrays are stale. ClearDataCache and currency-manager changes set
        /// it, and Bind clears it.
        /// </summary>
        protected bool _dirty = false;
        double[] _values;
        string[] _names;
        string[] _titles;

        /// <summary>
        /// A change to a bound IBindingList rebuilds the cache and redraws, the same way a
        /// collection change does.
        /// </summary>
        void notifyingList_ListChanged(object sender, ListChangedEventArgs e)
        {
            ClearDataCache();
            Redraw();
        }

        /// <summary>
        /// Besides emptying the caches, this unsubscribes the binding list so the next Bind can
        /// subscribe again without stacking duplicate handlers.
        /// </summary>
        private void ClearDataCache()
        {
            this._names = null;
            this._values = null;
            this._dirty = true;
            if (this.notifyingList != null)
            {
                this.notifyingList.ListChanged -= new ListChangedEventHandler(this.notifyingList_ListChanged);
                this.notifyingList = null;
            }
            currencyManagerClear();
        }

        #region CurrencyManager support
        /// <summary>
        /// Called only after currencyManager is assigned in PerformBind, paired with
        /// resetCurrencyManagerEvents when the manager is dropped.
        /// </summary>
        private void setCurrencyManagerEvents()
        {
            if (this.currencyManager != null)
            {
                this.currencyManager.ListChanged += new ListChangedEventHandler(this.currencyManager_ListChanged);
            }
        }

        private void resetCurrencyManagerEvents()
        {
            if (this.currencyManager != null)
            {
                this.currencyManager.ListChanged -= new ListChangedEventHandler(this.currencyManager_ListChanged);
            }
        }

        /// <summary>
        /// Only the values are dropped here and the cache is marked dirty, so the next read
        /// rebinds.
        /// </summary>
        private void currencyManager_ListChanged(object sender, ListChangedEventArgs e)
        {
            this._values = null;
            this._dirty = true;
            this.Invalidate();
        }

        /// <summary>
        /// A null source never qualifies. For a non-null source the decision is left to Series.
        /// </summary>
        private bool isCurrencyManagerValidType()
        {
            return this._dataSource != null && Series.isCurrencyManagerValidType(this._dataSource);
        }

        /// <summary>
        /// Besides dropping the manager and its handler, this nulls _values and _names, so calling
        /// it partway through a bind discards anything set earlier.
        /// </summary>
        private void currencyManagerClear()
        {
            if (this.currencyManager != null)
            {
                resetCurrencyManagerEvents();
                this.currencyManager = null;
            }
            if (this._values != null)
            {
                this._values = null;
            }
            if (this._names != null)
            {
                this._names = null;
            }
        }
        #endregion

        /// <summary>
        /// Fills _values, _names, listValues, groupNames and ngr from Binding. For example, "Sales,
        /// Profit" gives two groups with Sales values in _values, while "Sales" gives one.
        /// </summary>
        protected virtual void Bind()
        {
            string valueBinding = this.Binding;
            bool needBind = false;
            listValues.Clear();
            groupNames.Clear();
            // A comma marks multi-group binding. Blank entries are skipped, so "A,,B" still yields
            // ngr 2 and groups A and B.
            if (valueBinding != null && valueBinding.IndexOf(',') >= 0)
            {
                ngr = 0;
                var arr = Array.ConvertAll(valueBinding.Split(','), b => b.Trim());
                for (int i = 0; i < arr.Length; i++)
                    if (!string.IsNullOrEmpty(arr[i]))
                    {
                        ngr++;
                        // Only the first group is given BindingName. Later groups pass null, so in
                        // the reflection and currency-manager paths they leave the first group's
                        // names in place.
                        listValues.Add(PerformBind(arr[i], listValues.Count == 0 ? BindingName : null));
                        groupNames.Add(arr[i]);
                    }
                // Data counts as bound only when the first group produced an array. Otherwise
                // _values keeps whatever it held before this call.
                needBind = listValues.Count > 0 && listValues[0] != null;
                if (needBind)
                {
                    _values = listValues[0];
                }
            }
            else
            {
                // With a single binding there is one group, and its array is both _values and
                // listValues[0].
                _values = PerformBind(valueBinding, BindingName);
                listValues.Add(_values);
                ngr = 1;
                needBind = _values != null;
            }

            // The binding-list subscription is made only when something was actually bound, and
            // ClearDataCache removed any earlier one.
            if (needBind)
            {
                if (this._dataSource is System.ComponentModel.IBindingList)
                {
                    this.notifyingList = this._dataSource as System.ComponentModel.IBindingList;
                    if (notifyingList != null)
                    {
                        notifyingList.ListChanged += new ListChangedEventHandler(notifyingList_ListChanged);
                    }
                }
            }
            // _dirty is cleared even when nothing bound, so a failed bind is not retried until the
            // cache is cleared again.
            _dirty = false;
        }

        /// <summary>
        /// Returns one value array for a field and may set _names as a side effect. It uses the
        /// currency manager when the source supports one, a FlexPieSlice sequence directly, and
        /// otherwise reads each item of an enumerable by property name.
        /// </summary>
        private double[] PerformBind(string binding, string bindingName)
        {
            double[] bindedVal = null;
            // The currency-manager path runs only for a non-blank field and a source that passes
            // isCurrencyManagerValidType.
            if (!string.IsNullOrWhiteSpace(binding) && isCurrencyManagerValidType())
            {
                CurrencyManager cm = null;
                string valueBinding = null;
                string nameBinding = null;
                try
                {
                    // A binding such as "Orders.Amount" splits into path "Orders" and field
                    // "Amount". A plain "Amount" has an empty path, so DataMember supplies the
                    // list.
                    System.Windows.Forms.BindingMemberInfo bmi = new BindingMemberInfo(binding);
                    string dp = string.IsNullOrEmpty(bmi.BindingPath) ? this._dataMember : bmi.BindingPath;
                    object cmo = dp == null ? this.BindingContext[this._dataSource] : this.BindingContext[this._dataSource, dp];

                    if (cmo is CurrencyManager)
                    {
                        cm = (CurrencyManager)cmo;
                        valueBinding = bmi.BindingField;

                        // Only the text after the last dot of the name binding is used, so
                        // "Orders.Product" reads the field "Product".
                        if (!string.IsNullOrWhiteSpace(bindingName))
                        {
                            nameBinding = bindingName;
                            if (nameBinding.Contains("."))
                                nameBinding = nameBinding.Substring(nameBinding.LastIndexOf('.') + 1);
                        }
                    }
                }
                catch { this.currencyManagerClear(); }
                // The manager is swapped before any arrays are filled, because
                // currencyManagerClear nulls _values and _names and would otherwise erase this
                // call's results.
                if (this.currencyManager != cm)
                {
                    this.currencyManagerClear();
                    this.currencyManager = cm;
                    this.setCurrencyManagerEvents();
                }
                if (currencyManager != null)
                {
                    if (!string.IsNullOrWhiteSpace(valueBinding))
                    {
                        // Only the first returned array is used, since a single field was
                        // requested.
                        double[][] vals = Series.GetDataDoubles(currencyManager, new string[] { valueBinding });
                        if (vals != null && vals.GetLength(0) > 0)
                        {
                            bindedVal = vals[0];
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(nameBinding))
                    {
                        object[][] vals = Series.GetDataValues(currencyManager, new string[] { nameBinding });
                        if (vals != null && vals[0] != null && vals.GetLength(0) > 0)
                        {
                            // Each name becomes null for null or DBNull values, stays as-is for
                            // strings, and otherwise goes through Convert.ToString, with a
                            // conversion failure giving null.
                            _names = new string[vals[0].Length];
                            for (int i = 0; i < _names.Length; i++)
                            {
                                object v = vals[0][i];
                                if (v == null || v is System.DBNull)
                                    _names[i] = null;
                                else if (v is string)
                                    _names[i] = v as string;
                                else
                                {
                                    try
                                    {
                                        _names[i] = Convert.ToString(v);
                                    }
                                    catch { _names[i] = null; }
                                }
                            }

                        }
                    }
                }
                // This path marks the cache clean and returns here, so even an empty result never
                // falls through to the enumeration paths.
                _dirty = false;

                return bindedVal;
            }

            IEnumerable enumerable = this.DataSource as IEnumerable;
            // A FlexPieSlice sequence ignores both binding strings and always replaces _names with
            // the slices' names.
            if (enumerable is IEnumerable<FlexPieSlice>)
            {
                List<string> names = new List<string>();
                List<double> values = new List<double>();
                foreach (FlexPieSlice slice in enumerable)
                {
                    values.Add(slice.Value);
                    names.Add(slice.Name);
                }
                _names = names.ToArray();
                return values.ToArray();
            }

            if (enumerable != null)
            {
                // A list is created only for a non-empty binding. With an empty value binding, the
                // method returns null, and Bind then treats the data as unbound.
                List<string> names = string.IsNullOrEmpty(bindingName) ? null : new List<string>();
                List<double> values = string.IsNullOrEmpty(binding) ? null : new List<double>();
                foreach (object item in enumerable)
                {
                    if (item != null)
                    {
                        if (names != null)
                        {
                            string name = null;
                            try
                            {
                                // Dynamic objects are read through DataUtils. Other objects are
                                // read through a public property looked up by exact name, and a
                                // missing property gives null or NaN.
                                System.Dynamic.IDynamicMetaObjectProvider dyn = item as System.Dynamic.IDynamicMetaObjectProvider;
                                if (dyn != null)
                                    name = C1.Chart.DataUtils.GetString(item, bindingName, dyn);
                                else
                                {
                                    PropertyInfo prop = item.GetType().GetProperty(bindingName);
                                    if (prop != null)
                                    {
                                        object v = prop.GetValue(item, null);
                                        name = v == null ? null : Convert.ToString(v);
                                    }
                                }
                            }
                            catch { }
                            // A failed lookup or conversion still adds an entry, so names and
                            // values stay aligned index-for-index with the source items.
                            names.Add(name);
                        }
                        if (values != null)
                        {
                            double value = double.NaN;
                            try
                            {
                                System.Dynamic.IDynamicMetaObjectProvider dyn = item as System.Dynamic.IDynamicMetaObjectProvider;
                                if (dyn != null)
                                    value = C1.Chart.DataUtils.GetValue(item, binding, dyn);
                                else
                                {
                                    PropertyInfo prop = item.GetType().GetProperty(binding);
                                    if (prop != null)
                                        value = Convert.ToDouble(prop.GetValue(item, null));
                                }
                            }
                            catch { }
                            values.Add(value);
                        }
                    }
                    else
                    {
                        // Null items add placeholders for the same reason. For example, items [A
                        // with 3, null, B with "x"] give values [3, NaN, NaN].
                        if (names != null)
                            names.Add(null);
                        if (values != null)
                            values.Add(double.NaN);
                    }
                }
                // _names is replaced only when a name binding was given, so a value-only call
                // keeps the names from an earlier group.
                if (names != null)
                    _names = names.ToArray();
                if (values != null)
                    bindedVal = values.ToArray();
            }
            return bindedVal;
        }


        /// <summary>
        /// Replacing, adding or removing items in an observable source rebuilds the whole cache and
        /// redraws.
        /// </summary>
        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ClearDataCache();
            Redraw();
        }
        #endregion

        #region internal methods
        /// <summary>
        /// The total comes from the renderer, called with a null argument.
        /// </summary>
        double IPieChart.GetSum()
        {
            return _renderer.GetSum(null);
        }
        #endregion

        #region Export
        /// <summary>
        /// Draws the chart at w by h into the stream, as SVG text or as a PNG or JPEG bitmap.
        /// Disposing the StreamWriter in the SVG branch also closes the caller's stream.
        /// </summary>
        public void SaveImage(System.IO.Stream stream, ImageFormat fmt, int w, int h)
        {
            if (fmt == ImageFormat.Svg)
            {
                var eng = new SvgRenderEngine(w, h);
                using (SolidBrush lbr = new SolidBrush(BackColor))
                {
                    // The background rectangle is filled first, then the fill is reset to null so
                    // the shapes the renderer draws do not inherit the background brush.
                    eng.SetFill(lbr);
                    eng.DrawRect(0, 0, w, h);
                    eng.SetFill(null);
                }
                _renderer.Render(eng, w, h);
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(stream))
                {
                    writer.Write(eng.ToString());
                }
            }
            else
            {
                // The bitmap path uses a new engine on the bitmap's Graphics, filled with
                // BackColor, and leaves the on-screen _engine untouched.
                System.Drawing.Bitmap bmp = new Bitmap(w, h);
                using (System.Drawing.Graphics g = Graphics.FromImage(bmp))
                {
                    // fill background
                    using (SolidBrush lbr = new SolidBrush(BackColor))
                    {
                        g.FillRectangle(lbr, 0, 0, w, h);
                    }
                    GraphicsRenderEngine eng = new GraphicsRenderEngine();
                    eng.SetGraphics(g);

                    _renderer.Render(eng, w, h);
                }

                // Png and Jpg map to the matching System.Drawing encoders.
                if (fmt == ImageFormat.Png)
                {
                    bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                }
                else if (fmt == ImageFormat.Jpg)
                {
                    bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
            }
        }

        #endregion

        #region animation support
        /// <summary>
        /// Gets the load animation options.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.AnimationLoad", "Gets the load animation options.")]
        public PieAnimationOptions AnimationLoad
        {
            get { return _animationHelper.LoadOptions; }
        }

        /// <summary>
        /// Gets the update animation options.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.Chart.Localization.C1Description("FlexPie.AnimationUpdate", "Gets the update animation options.")]
        public AnimationOptions AnimationUpdate
        {
            get { return _animationHelper.UpdateOptions; }
        }
        /// <summary>
        /// Gets or sets the animation settings.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("FlexPie.AnimationSettings", "Gets or sets the animation settings.")]
        public C1.Chart.AnimationSettings AnimationSettings
        {
            get { return _animationHelper.Settings; }
            set { _animationHelper.Settings = value; }
        }

        /// <summary>
        /// A Position of exactly 1 means the animation has finished, and any other value means a
        /// frame is still in progress.
        /// </summary>
        bool IAnimatedPieChart.IsAnimating
        {
            get { return _animationHelper.Position != 1; }
        }

        double IAnimatedPieChart.T
        {
            get { return _animationHelper.Position; }
        }

        object IAnimatedPieChart.DataSource
        {
            get { return this.DataSource; }
        }

        void IAnimatedPieChart.Transform(C1.Chart.PieSlice slice)
        {
            _animationHelper.Transform(slice);
        }

        double[] IAnimatedPieChart.TransformValues(double[] values)
        {
            return _animationHelper.TransformValues(values);
        }

        Timer _animationTimer = null;
        PieAnimationHelper _animationHelper;

        /// <summary>
        /// Hides the tooltip, reuses one lazily created timer, and resets the interval on every
        /// start, so a changed AnimationOptions.Interval takes effect on the next animation.
        /// </summary>
        private void StartAnimation()
        {
            HideTooltip();
            if (_animationTimer == null)
            {
                _animationTimer = new Timer();
                _animationTimer.Tick += new EventHandler(_animationTimer_Tick);
            }
            _animationHelper.StartAnimation();
            Invalidate();
            _animationTimer.Interval = AnimationOptions.Interval;
            _animationTimer.Start();
        }

        private void StopAnimation()
        {
            _animationHelper.StopAnimation();
        }

        /// <summary>
        /// When the helper reports that the last frame is done, the timer stops first. Invalidate
        /// still runs on that tick, so the final frame gets painted.
        /// </summary>
        private void _animationTimer_Tick(object sender, EventArgs e)
        {
            if (!_animationHelper.Tick())
            {
                _animationTimer.Stop();
                StopAnimation();
            }
            Invalidate();
        }

        /// <summary>
        /// Nothing happens while updating is nonzero. An animation starts only when it is enabled,
        /// idle and outside the designer, so a change made mid-animation only invalidates.
        /// </summary>
        internal override void Redraw()
        {
            if (updating == 0)
            {
                if (_animationHelper.Enabled && _animationHelper.Position == 1 && !DesignMode)
                {
                    StartAnimation();
                }
                else
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Tooltips are suppressed until the animation reaches Position 1.
        /// </summary>
        protected override bool CanShowTooltip
        {
            get { return base.CanShowTooltip && _animationHelper.Position == 1; }
        }
        #endregion

        #region multi values data
        /// <summary>
        /// Returns null for a group index past the bound groups.
        /// </summary>
        double[] IMultiPieChart.GetValues(int k)
        {
            if (k >= listValues.Count)
                return null;
            return listValues[k];
        }
        /// <summary>
        /// Holds the group count set by Bind. It stays 0 until the first bind, because reading
        /// NGroups does not trigger a bind.
        /// </summary>
        int ngr;
        int IMultiPieChart.NGroups
        {
            get
            {
                return ngr;
            }
        }

        /// <summary>
        /// Titles, when set, fully replace the group field names. With one title and two groups,
        /// index 1 returns null rather than the second field name.
        /// </summary>
        string IMultiPieChart.GetGroupName(int i)
        {
            if (Titles != null)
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
    }

    /// <summary>
    /// Carries one slice's pie geometry to handlers. The values are fixed at construction, and only
    /// this assembly can create instances.
    /// </summary>
    public class RenderSliceEventArgs : BaseRenderEventArgs
    {
        /// <summary>
        /// Data point index.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("RenderSliceEventArgs.Index", "Index of data point.")]
        public int Index { get; private set; }

        /// <summary>
        /// Pie center X coordinate.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("RenderSliceEventArgs.CenterX", "Pie center X coordinate.")]
        public float CenterX { get; private set; }

        /// <summary>
        /// Pie center Y coordinate.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("RenderSliceEventArgs.CenterY", "Pie center Y coordinate.")]
        public float CenterY { get; private set; }

        /// <summary>
        /// Pie radius.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("RenderSliceEventArgs.Radius", "Pie radius.")]
        public float Radius { get; private set; }

        /// <summary>
        /// Pie inner radius.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("RenderSliceEventArgs.InnerRadius", "Pie inner radius.")]
        public float InnerRadius { get; private set; }

        /// <summary>
        /// Slice angle.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("RenderSliceEventArgs.Angle", "Slice angle.")]
        public float Angle { get; private set; }

        /// <summary>
        /// Slice sweep.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("RenderSliceEventArgs.Sweep", "Slice sweep.")]
        public float Sweep { get; private set; }


        /// <summary>
        /// The renderer's double geometry arrives here already narrowed to float by the FlexPie
        /// callbacks.
        /// </summary>
        internal RenderSliceEventArgs(C1.Chart.IRenderEngine engine, float centerX, float centerY, int index, float radius, float innerRadius, float angle, float sweep)
            : base(engine)
        {
            this.Index = index;
            this.CenterX = centerX;
            this.CenterY = centerY;
            this.Radius = radius;
            this.InnerRadius = innerRadius;
            this.Angle = angle;
            this.Sweep = sweep;
        }
    }

    /// <summary>
    /// Adds label text to the slice geometry. Text is the only writable member, and the label
    /// callbacks read it back.
    /// </summary>
    public class RenderPieDataLabelEventArgs : RenderSliceEventArgs
    {
        /// <summary>
        /// Data label text. It can be changed in event handler.
        /// </summary>
        [C1.Win.Chart.Localization.C1Description("RenderPieDataLabelEventArgs.Text", "Data label text. It can be changed in event handler.")]
        public string Text { get; set; }

        /// <summary>
        /// Text starts as the renderer's current label string, before any handler changes it.
        /// </summary>
        internal RenderPieDataLabelEventArgs(C1.Chart.IRenderEngine engine, string text, float centerX, float centerY, int index, float radius, float innerRadius, float angle, float sweep)
            : base(engine, centerX, centerY, index, radius, innerRadius, angle, sweep)
        {
            this.Text = text;
        }
    }
}

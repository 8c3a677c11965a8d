namespace C1.Blazor.Chart
{
    /// <summary>
    /// Represents the data and display styles required by a <see cref="FlexChart"/> to chart that data.
    /// </summary>
    public class Series : C1.Chart.SeriesBase, C1.Chart.ISeries, C1.Chart.IStyleProvider, System.IDisposable
    {
        internal ChartStyle _style;
        internal ChartStyle _symbolStyle;
        internal ChartStyle _altStyle;

        private string _sStyle;
        private string _sSymbolStyle;
        private string _sAltStyle;
        private System.Collections.Specialized.INotifyCollectionChanged notifyingCollection;
        private System.ComponentModel.IBindingList notifyingList;
        private DataLabel _dataLabel;
        private C1.Chart.IChart _chart;
        private string _tooltip;
        private string _ax;
        private string _ay;
        private bool _disposed;
        private BoundSeriesArrays boundSeriesArrays = null;
        private double[][] dataArrays = null;
        private System.Xml.Linq.XNode current;

        /// <summary>
        /// Initializes a new instance of the <see cref="Series"/> class.
        /// </summary>
        public Series()
        {
            Init();
        }

        /// <summary>
        /// Destructor of Series class.
        /// </summary>
        ~Series()
        {
        }

        /// <summary>
        /// Releases unmanaged and managed resources used in Series class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases unmanaged and optionally releases managed resources
        /// used in Series class.
        /// </summary>
        /// <param name="disposing">
        /// If true releases managed and unmanaged resources, otherwise only
        /// unmanaged resources.
        /// </param>
        public void Dispose(bool disposing)
        {
            // Repeated calls return early, so the handlers are removed only once.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            // release managed code if disposing was not called from finalizer
            if (disposing)
            {
                setPropertyChanged(false);
                if (notifyingCollection != null)
                {
                    notifyingCollection.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(notifyingCollection_CollectionChanged);
                    notifyingCollection = null;
                }
                if (notifyingList != null)
                {
                    notifyingList.ListChanged -= new System.ComponentModel.ListChangedEventHandler(notifyingList_ListChanged);
                    notifyingList = null;
                }

                if (boundSeriesArrays != null)
                {
                    boundSeriesArrays = null;
                }
            }
        }

        private void Init()
        {
            // The main style starts with a stroke width of 2. A null AltStyle means that no
            // alternative style is used.
            _style = new ChartStyle
            {
                StrokeWidth = 2
            };
            _symbolStyle = new ChartStyle();
            _altStyle = null;
        }

        internal void ClearAll()
        {
            GroupInfo = null;
            if (boundSeriesArrays != null)
            {
                boundSeriesArrays = null;
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that contains the values to plot for this series.
        /// </summary>
        /// <value>
        /// The default value is an empty string. In that case, the properties are taken from the chart's <see cref="FlexChart.Binding "/> property.
        /// The binding syntax and exceptions like date fields are described in th<see cref="FlexChart.Binding "/> property description.
        /// </value>
        [System.ComponentModel.DefaultValue("")]
        [Microsoft.AspNetCore.Components.Parameter]
        public string Binding
        {
            get
            {
                return _binding;
            }
            set
            {
                // Changing a binding drops the cached arrays, so values are rebuilt from the new
                // property names on the next render.
                if (_binding != value)
                {
                    _binding = value;
                    ClearAll();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property to use to get the X values for this series.
        /// </summary>
        /// <value>
        /// The default value is an empty string. In that case, the property is taken from the chart's <see cref="FlexChart.BindingX"/> property.
        /// </value>
        [System.ComponentModel.DefaultValue("")]
        [Microsoft.AspNetCore.Components.Parameter]
        public string BindingX
        {
            get
            {
                return _bindingX;
            }
            set
            {
                if (_bindingX != value)
                {
                    _bindingX = value;
                    ClearAll();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection used to generate the content of the series.
        /// </summary>
        /// <value>
        /// In addition to the standard collections bindable in <b>Blazor</b>, an element of complex type is also supported. See the <c>SeriesItemsSourceFormat</c> demo for how to bind an element's data.
        /// </value>
        [System.ComponentModel.TypeConverterAttribute("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        [System.ComponentModel.DefaultValue((string)null)]
        [Microsoft.AspNetCore.Components.Parameter]
        public object ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                if (_itemsSource != value)
                {
                    // Item-level PropertyChanged handlers are removed from the old source before
                    // it is replaced, and attached to the new source afterwards. Otherwise the old
                    // items would keep raising refreshes.
                    setPropertyChanged(false);
                    if (notifyingCollection != null)
                    {
                        notifyingCollection.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(notifyingCollection_CollectionChanged);
                        notifyingCollection = null;
                    }
                    if (notifyingList != null)
                    {
                        notifyingList.ListChanged -= new System.ComponentModel.ListChangedEventHandler(notifyingList_ListChanged);
                        notifyingList = null;
                    }

                    _itemsSource = value;

                    OnDataSourceChanged();

                    // The null checks always pass here, because both subscriptions were cleared
                    // above. A source that implements both interfaces gets both subscriptions.
                    if (notifyingCollection == null && _itemsSource is System.Collections.Specialized.INotifyCollectionChanged)
                    {
                        notifyingCollection = _itemsSource as System.Collections.Specialized.INotifyCollectionChanged;
                        notifyingCollection.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(notifyingCollection_CollectionChanged);
                    }
                    if (notifyingList == null && _itemsSource is System.ComponentModel.IBindingList)
                    {
                        notifyingList = _itemsSource as System.ComponentModel.IBindingList;
                        notifyingList.ListChanged += new System.ComponentModel.ListChangedEventHandler(notifyingList_ListChanged);
                    }
                    setPropertyChanged(true);
                }
            }
        }

        #region ** ISeries

        C1.Chart.IChart C1.Chart.ISeries.Chart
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
                    // The existing data label is kept pointing at the chart that currently owns
                    // the series.
                    if (_dataLabel != null)
                    {
                        _dataLabel.Chart = _chart as FlexChartBase;
                    }
                }
            }
        }

        C1.Chart.IDataLabel C1.Chart.ISeries.DataLabel
        {
            get
            {
                return _dataLabel;
            }
        }

        /// <summary>
        /// Gets or sets the style used to display labels.
        /// </summary>
        /// <remarks>
        /// Labels are text elements that show information about individual data points in a chart.
        /// If specified, labels are built by joining the items of the label content collection.
        /// Items shall be of <see cref="string"/> type.
        /// </remarks>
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
                        _dataLabel.Chart = Chart;
                    }
                    Invalidate();
                }
            }
        }

        #endregion ** ISeries

        private void setPropertyChanged(bool addNotify)
        {
            // Per-item subscription looks only at the first item. If item 0 implements
            // INotifyPropertyChanged, every item is cast and subscribed, so a list that mixes in
            // other item types would fail with a null reference. A double[,] source is excluded.
            if (_itemsSource is System.Collections.IList && !(_itemsSource is double[,]))
            {
                System.Collections.IList list = _itemsSource as System.Collections.IList;
                if (list.Count > 0 && list[0] is System.ComponentModel.INotifyPropertyChanged)
                {
                    if (addNotify)
                    {
                        foreach (var item in list)
                        {
                            (item as System.ComponentModel.INotifyPropertyChanged).PropertyChanged += notifyingProperty_PropertyChanged;
                        }
                    }
                    else
                    {
                        foreach (var item in list)
                        {
                            (item as System.ComponentModel.INotifyPropertyChanged).PropertyChanged -= notifyingProperty_PropertyChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used for items that come through the chart's source. It has effect only when this series
        /// has no ItemsSource of its own.
        /// </summary>
        internal void notifyPropertyChangedImplicit(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_itemsSource == null)
            {
                notifyingProperty_PropertyChanged(sender, e);
            }
        }

        private void notifyingProperty_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // An empty or null property name means that all properties may have changed.
            bool bChanged = string.IsNullOrEmpty(e.PropertyName);
            if (!bChanged)
            {
                // The bindings are wrapped in commas so that only whole names match. "Sales" does
                // not match within "Sales2". A binding that lists several comma-separated names
                // matches any one of them.
                bChanged = ("," + ActualBinding + "," + ActualBindingX + ",").IndexOf("," + e.PropertyName + ",") > -1;
            }
            if (bChanged)
            {
                OnDataSourceChanged();
            }
        }

        private void notifyingList_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            OnDataSourceChanged();
        }

        private void notifyingCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is System.ComponentModel.INotifyPropertyChanged ipc)
                        ipc.PropertyChanged -= notifyingProperty_PropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is System.ComponentModel.INotifyPropertyChanged ipc)
                        ipc.PropertyChanged += notifyingProperty_PropertyChanged;
                }
            }
            OnDataSourceChanged();
        }

        /// <summary>
        /// This method is overriden in derived classes to refresh the source of data in chart. 
        /// </summary>
        protected virtual void OnDataSourceChanged()
        {
            ClearAll();
            Invalidate();
        }

        /// <summary>
        ///  Gets or sets the CSS style used to render the marker.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public string Style
        {
            get
            {
                return _sStyle;
            }
            set
            {
                if (_sStyle != value)
                {
                    _sStyle = value;
                    // The parsed style replaces the current one. Properties not named in the CSS
                    // string return to the ChartStyle defaults.
                    _style = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }

        private string SymbolStyle
        {
            get
            {
                return _sSymbolStyle;
            }
            set
            {
                if (_sSymbolStyle != value)
                {
                    _sSymbolStyle = value;
                    _symbolStyle = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alternative style to use when rendering the series.
        /// </summary>
        /// <remarks>
        /// <para>Setting this property lets you specify alternative styles to use when rendering
        /// a series. For example, you could specify an alternative style to be used when
        /// rendering up candles on a <see cref="FlexChart"/> that's set to <see cref="ChartType.Candlestick"/>
        /// chart type.</para>
        /// 
        /// <para>The styles to be used must be specified using the names defined in the <see cref="_Class"/>
        /// enumeration.</para>
        /// </remarks>
        public string AltStyle
        {
            get
            {
                return _sAltStyle;
            }
            set
            {
                if (_sAltStyle != value)
                {
                    _sAltStyle = value;
                    _altStyle = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the primary <see cref="FlexChartBase.AxisX"/>.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public string AxisX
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
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the primary <see cref="FlexChartBase.AxisY"/>.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public string AxisY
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
                    Invalidate();
                }
            }
        }

        [System.ComponentModel.DefaultValue((string)null)]
        [System.ComponentModel.Browsable(false)]
        internal Axis AxisXInternal
        {
            get
            {
                Axis axisX = null;
                if (this.Chart != null)
                {
                    foreach (Axis ax in this.Chart.Axes)
                    {
                        // Matches by axis type and name. If no axis matches, or the series has no
                        // chart, the result is null.
                        if (ax.AxisType == C1.Chart.AxisType.X && ax.Name == AxisX)
                        {
                            axisX = ax;
                            break;
                        }
                    }
                }
                return axisX;
            }
        }

        [System.ComponentModel.DefaultValue((string)null)]
        [System.ComponentModel.Browsable(false)]
        internal Axis AxisYInternal
        {
            get
            {
                Axis axisY = null;
                if (this.Chart != null)
                {
                    foreach (Axis ax in this.Chart.Axes)
                    {
                        if (ax.AxisType == C1.Chart.AxisType.Y && ax.Name == AxisY)
                        {
                            axisY = ax;
                            break;
                        }
                    }
                }
                return axisY;
            }
        }

        C1.Chart.IAxis C1.Chart.ISeries.AxisX
        {
            get
            {
                return AxisXInternal;
            }
        }

        C1.Chart.IAxis C1.Chart.ISeries.AxisY
        {
            get
            {
                return AxisYInternal;
            }
        }

        /// <summary>
        /// Gets or sets the tooltip to display.
        /// For example:
        /// <code>
        /// &lt;C1FlexChart Tooltip="&lt;b&gt;{seriesName}&lt;/b&gt;"... /&gt;
        /// </code>
        /// </summary>
        /// <remarks>
        /// The tooltip may contain HTML.
        /// Note: Setting this property at the series level overrides the <see cref="FlexChartBase.Tooltip"/> property for this series.
        /// </remarks>
        [Microsoft.AspNetCore.Components.Parameter]
        [System.ComponentModel.DefaultValue(null)]
        public string Tooltip
        {
            get
            {
                return _tooltip;
            }
            set
            {
                _tooltip = value;
            }
        }

        /// <summary>
        /// Occurs before a symbol is rendered.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public System.EventHandler<RenderSymbolEventArgs> SymbolRendering { get; set; }

        /// <summary>
        /// Occurs after a symbol is rendered.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public System.EventHandler<RenderSymbolEventArgs> SymbolRendered { get; set; }

        /// <summary>
        /// Gets a style from this set.
        /// </summary>
        protected override C1.Chart._Style GetStyle(string name = null)
        {
            // AltStyle stays null until it is set, and in that case callers receive null instead
            // of a default style.
            if (name == "AltStyle")
            {
                if (_altStyle == null)
                {
                    return null;
                }
                return _altStyle.ToStyle();
            }
            if (name == "Symbol")
            {
                return _symbolStyle.ToStyle();
            }
            return _style.ToStyle();
        }

        /// <summary>
        /// Sets a style in this set, by name.
        /// </summary>
        protected override void SetStyle(C1.Chart._Style style, string name)
        {
            // Only the unnamed main style can be written back. Symbol and AltStyle names are
            // ignored.
            if (string.IsNullOrEmpty(name))
            {
                _style.FromStyle(style);
            }
        }

        /// <summary>
        /// Nothing is redrawn until the series belongs to a FlexChart.
        /// </summary>
        protected override void Invalidate()
        {
            FlexChart targetChart = ((C1.Chart.ISeries)this).Chart as FlexChart;
            if (targetChart != null)
            {
                targetChart.Redraw();
            }
        }

        /// <summary>
        /// Returns a copy of source padded out to length with NaN, so shorter arrays line up with
        /// the longest one. A null source stays null rather than becoming an all-NaN array.
        /// </summary>
        private double[] CopyArray(double[] source, int length)
        {
            double[] d = null;
            if (source != null)
            {
                d = new double[length];
                source.CopyTo(d, 0);
                for (int j = source.Length; j < length; j++)
                {
                    d[j] = double.NaN;
                }
            }

            return d;
        }

        private string ActualTooltip
        {
            get
            {
                // A series tooltip, even an empty one, overrides the chart's tooltip. Only null
                // falls back to the chart.
                return null == Tooltip ? this.Chart?.Tooltip : this.Tooltip;
            }
        }

        /// <summary>
        /// Gets the name of the property that contains the Y values.
        /// </summary>
        protected string ActualBinding
        {
            get
            {
                // An empty or null series binding falls back to the chart's binding, which may
                // itself be null.
                return string.IsNullOrEmpty(_binding) ? this.Chart?.Binding : _binding;
            }
        }

        /// <summary>
        /// Gets the name of the property that contains the X values.
        /// </summary>
        protected string ActualBindingX
        {
            get
            {
                return string.IsNullOrEmpty(_bindingX) ? this.Chart?.BindingX : _bindingX;
            }
        }

        /// <summary>
        /// Gets the collection used to generate the content of the series.
        /// </summary>
        protected object ActualItemsSource
        {
            get
            {
                // Only a null ItemsSource falls back to the chart's source.
                return _itemsSource == null ? this.Chart?.ItemsSource : _itemsSource;
            }
        }

        // The FlexChart that owns this series.
        protected FlexChart Chart
        {
            get
            {
                return ((C1.Chart.ISeries)this).Chart as FlexChart;
            }
        }

        // gets the data type for the specified dimension.
        public override C1.Chart.DataType GetDataType(int dim)
        {
            // A date type is reported only after bound arrays exist. Other types defer to the base
            // class.
            if (boundSeriesArrays != null &&
                boundSeriesArrays != null)
            {
                var dataType = boundSeriesArrays.GetDataType(dim);
                if (dataType == typeof(System.DateTime))
                {
                    return C1.Chart.DataType.Date;
                }
            }
            return base.GetDataType(dim);
        }

        internal AxisGroupInfo GroupInfo
        {
            get;
            private set;
        }

        // gets the data (values) for the specified dimension.
        public override double[] GetValues(int dim)
        {
            var values = (double[])null;
            string binding = ActualBinding;
            string bindingX = ActualBindingX;
            // With no Y binding on either the series or the chart, a histogram bins the X values
            // themselves, so the X binding is used for Y.
            if (string.IsNullOrEmpty(binding))
            {
                // when using the Histogram chart type use the same Y binding as X in attached dataset
                if (C1.Chart.RenderUtils.IsHistogram(GetChartType()))
                {
                    binding = bindingX;
                }
            }
            var itemsSource = ActualItemsSource;
            if (CategoryAxis != null && !string.IsNullOrEmpty(CategoryAxis.GroupNames))
            {
                // The grouped data is reused only while the source, the Y binding, the axis type,
                // the group names and the items path all match what it was built from. A change to
                // any of them rebuilds the hierarchy.
                if (GroupInfo != null &&
                    GroupInfo.OriginalSource == ActualItemsSource && GroupInfo.Binding == ActualBinding &&
                    GroupInfo.AxisType == CategoryAxis.AxisType && GroupInfo.GroupNames == CategoryAxis.GroupNames && GroupInfo.ItemsPath == CategoryAxis.GroupItemsPath)
                {
                    itemsSource = GroupInfo.Data;
                }
                else
                {
                    C1.Chart.AxisGroupingUtil.PrepareHierarchicalItems(
                        ActualItemsSource,
                        ActualBindingX,
                        ActualBinding,
                        CategoryAxis.GroupNames,
                        CategoryAxis.GroupItemsPath,
                        (src, labelGroups) =>
                        {
                            // This callback stores the grouped result and the key it was built
                            // from. It also hands the label groups to the category axis, so the
                            // axis can draw the grouped labels.
                            if (GroupInfo == null)
                            {
                                GroupInfo = new AxisGroupInfo();
                            }
                            GroupInfo.OriginalSource = ActualItemsSource;
                            GroupInfo.Binding = ActualBinding;
                            GroupInfo.AxisType = this.CategoryAxis.AxisType;
                            GroupInfo.GroupNames = CategoryAxis.GroupNames;
                            GroupInfo.ItemsPath = CategoryAxis.GroupItemsPath;
                            itemsSource = GroupInfo.Data = src;
                            GroupInfo.AxisGroupedLabels = labelGroups;
                            if (CategoryAxis != null)
                            {
                                CategoryAxis.AxisGroupedLabels = labelGroups;
                            }
                        }
                    );
                }
            }

            // Values are built from the bound source once and cached in boundSeriesArrays.
            // ClearAll drops the cache whenever a binding or the data changes, so the next call
            // rebuilds it.
            if (!string.IsNullOrEmpty(binding) && itemsSource != null)
            {
                if (boundSeriesArrays == null)
                {
                    boundSeriesArrays = new BoundSeriesArrays(binding, bindingX, itemsSource);
                }
                values = boundSeriesArrays.GetValues(dim);
            }

            // Arrays set through SetData are used only when the bound path produced nothing. dim
            // must be inside the array range, otherwise null is returned.
            if (values == null && dataArrays != null && dim >= 0 && dim < dataArrays.GetLength(0))
            {
                values = dataArrays[dim];
            }

            return values;
        }

        internal int GetCount()
        {
            var c = -1;

            string binding = ActualBinding;
            var size = ActualItemsSource;
            if (!string.IsNullOrEmpty(binding) && size != null)
            {
                if (boundSeriesArrays == null)
                {
                    boundSeriesArrays = new BoundSeriesArrays(ActualBinding, ActualBindingX, ActualItemsSource);
                }
                c = boundSeriesArrays.GetCount();
            }

            // Arrays set in code are used only when bound data yields no points. The count is
            // taken from slot 0, the first Y array, which after SetData is padded to the common
            // length.
            if (c <= 0 && dataArrays != null)
            {
                c = dataArrays[0] == null ? 0 : dataArrays[0].Length;
            }

            // The starting value of -1 and any non-positive count both come out as 0.
            if (c > 0)
            {
                return c;
            }

            return 0;
        }


        /// <summary>
        /// Loads properties from <see cref="ItemsSource"/>.
        /// </summary>
        /// <remarks>
        /// This method lets you load chart data from the <see cref="ItemsSource"/> 
        /// collection without rendering the chart.
        /// </remarks>
        public void LoadBoundData()
        {
            if (boundSeriesArrays == null)
            {
                // The cache is created from the effective bindings and source, and then fully
                // rebuilt, without drawing the chart.
                boundSeriesArrays = new BoundSeriesArrays(ActualBinding, ActualBindingX, ActualItemsSource);
            }
            boundSeriesArrays.RebuildAll();
        }

        public void Rebind()
        {
            OnDataSourceChanged();
        }

        internal Axis CategoryAxis
        {
            get
            {
                // The category axis is the Y axis for bar charts and rotated charts, and the X
                // axis otherwise. The fallback to the chart's default axis reads Chart without a
                // null check, so a chart must be attached.
                Axis axTemp = this.ChartType == C1.Chart.ChartType.Bar || this.Chart.Rotated
                    ? this.AxisYInternal
                    : this.AxisXInternal;
                if (axTemp == null)
                {
                    axTemp = this.Chart.ChartType == C1.Chart.ChartType.Bar || this.Chart.Rotated
                        ? this.Chart.AxisY
                        : this.Chart.AxisX;
                }
                return axTemp;
            }
        }

        /// <summary>
        /// Sets the data values to be plotted on the chart.
        /// </summary>
        /// <remarks>
        /// If the values are successfully set calling this method will close any
        /// Binding that was previously be set.
        /// </remarks>
        /// <param name="XValues">The X values to be plotted.</param>
        /// <param name="YValues">The Y values to be plotted.</param>
        public void SetData(double[] XValues, params double[][] YValues)
        {
            // An empty YValues array gives c = 0, and then YValues[0] below throws. At least one Y
            // array is required.
            int c = YValues.GetLength(0);
            // Slot 0 holds the first Y array and slot 1 the X array. Each further Y array goes in
            // slot dim + 1, so the layout is Y0, X, Y1, Y2, and so on, and GetValues(dim) reads it
            // by that index.
            dataArrays = new double[c + 1][];
            int len = 0;
            if (XValues != null)
            {
                len = XValues.Length;
            }
            // The common length is the longest of the X array and all Y arrays. With X of length 3
            // and Y arrays of lengths 5 and 2, len is 5, and every stored array becomes 5 long.
            len = System.Linq.Enumerable.Max(YValues, yy => { return (yy != null && yy.Length > len) ? yy.Length : len; }); // < max X / Y count
            dataArrays[0] = CopyArray(YValues[0], len);
            dataArrays[1] = CopyArray(XValues, len);
            for (int dim = 1; dim < c; dim++)
            {
                dataArrays[dim + 1] = CopyArray(YValues[dim], len);
            }
            Invalidate();
        }

        /// <summary>
        /// Clears the data arrays used by this <see cref="Series"/>.
        /// </summary>
        public void ClearData()
        {
            // ClearData does not redraw. Call Invalidate or change a property to refresh the
            // chart.
            dataArrays = null;
        }

        protected override object GetItem(int i)
        {
            // Once grouping has run, item indexes refer to the grouped data rather than to the
            // original source. The lookup has to use the same collection that GetValues read from.
            object source = GroupInfo != null && GroupInfo.Data != null ? GroupInfo.Data : ActualItemsSource;
            if (source is System.ComponentModel.IListSource)
            {
                source = ((System.ComponentModel.IListSource)source).GetList();
            }
            System.Collections.IList list = source as System.Collections.IList;
            if (list != null && i < list.Count)
            {
                return list[i];
            }
            // A source that is not an IList, or an index past the list's Count, falls back to a
            // linear scan. A scan costs O(i) for each lookup.
            System.Collections.IEnumerable en = source as System.Collections.IEnumerable;
            if (en != null)
            {
                int k = 0;
                foreach (var o in en)
                {
                    if (k == i)
                        return o;
                    k++;
                }
            }
            return base.GetItem(i);
        }

        protected override bool HasCustomSymbol
        {
            get
            {
                return
                    SymbolRendering != null || SymbolRendered != null || ActualTooltip != null;
            }
        }

        protected override bool OnSymbolRendering(C1.Chart.IRenderEngine engine, int i, double x, double y)
        {
            if (this.SymbolRendering != null)
            {
                var e = new RenderSymbolEventArgs(
                    engine,
                    this,
                    i,
                    new System.Drawing.PointF((float)x, (float)y));
                this.SymbolRendering(this, e);
                // A handler sets Cancel to skip drawing this symbol.
                return !e.Cancel;
            }
            return true;
        }

        protected override void OnSymbolRendered(C1.Chart.IRenderEngine engine, int i, double x, double y)
        {
            System.Xml.Linq.XElement element = ((C1.Blazor.Chart.SvgRenderEngine)engine)._lastElement;
            var tooltip = this.ActualTooltip;
            // A tooltip is attached only when a new element was appended during this symbol's
            // render. If _lastElement is still the node that was last before rendering began,
            // nothing of this series has been drawn yet.
            if (element != null && element != current && !string.IsNullOrEmpty(tooltip))
            {
                var ht = new C1.Chart.HitTestInfo(Chart, new C1.Chart._Point(x, y), C1.Chart.ChartElement.None);
                ht.SetData(this, i);
                var content = Chart.GetContentInternal(ht, tooltip);
                Chart.SetTooltip(element, content);
            }
            // animation
            var ah = this.Chart.animationHelper;
            if (element != null && ah.Enabled)
            {
                // The key combines the series index and the point index, for example "s1p4", so
                // each point animates from its own previous state between renders.
                string key = string.Format("s{0}p{1}", Chart.Series.IndexOf(this), i);
                ah.AnimateSymbol(key, element);
            }

            if (this.SymbolRendered != null)
            {
                var e = new RenderSymbolEventArgs(
                    engine,
                    this,
                    i,
                    new System.Drawing.PointF((float)x, (float)y));
                this.SymbolRendered(this, e);
            }
        }

        protected override bool OnRendering(C1.Chart.IRenderEngine engine)
        {
            var root = ((C1.Blazor.Chart.SvgRenderEngine)engine).Svg();
            // This records the last SVG node before the series draws. OnRendered then walks only
            // the nodes added after it, which are this series' own shapes.
            current = root.LastNode;
            return base.OnRendering(engine);
        }

        protected override void OnRendered(C1.Chart.IRenderEngine engine)
        {
            base.OnRendered(engine);
            FlexChart fc = this.Chart;
            // animation
            if (fc.animationHelper.Enabled)
            {
                int num = 0;
                // A null marker means the SVG was empty before this series drew, so the walk
                // starts at the first node.
                for (var node = current != null ? current.NextNode : (((C1.Blazor.Chart.SvgRenderEngine)engine).Svg().FirstNode); node != null; node = node.NextNode)
                {
                    if (node is System.Xml.Linq.XElement xe)
                    {
                        string tag = xe.Name.LocalName;
                        if (tag == "polyline" || tag == "polygon")
                        {
                            // Polylines and polygons are keyed by series index, their order within
                            // the series and the tag, for example "s0_1_polygon". A change in draw
                            // order changes which shape a key refers to.
                            string key = string.Format("s{0}_{1}_{2}", Chart.Series.IndexOf(this), num++, tag);
                            fc.animationHelper.AnimateElement(key, xe);
                        }
                    }
                }
            }
        }

        protected override void OnVisibilityChanged()
        {
            if (Chart != null)
            {
                Chart.OnSeriesVisiblityChanged(this);
            }
            base.OnVisibilityChanged();
        }

        internal class AxisGroupInfo
        {
            public C1.Chart.AxisType AxisType { get; set; }

            public object OriginalSource { get; set; }

            public string Binding { get; set; }

            public string GroupNames { get; set; }

            public string ItemsPath { get; set; }

            public object Data { get; set; }

            internal System.Collections.Generic.List<System.Collections.Generic.IEnumerable<C1.Chart.DoubleRange>> AxisGroupedLabels { get; set; }
        }

    }

    /// <summary>
    /// Provides information about the <see cref="Series"/> object.
    /// </summary>
    public class SeriesEventArgs : System.EventArgs
    {
        private Series _series;

        internal SeriesEventArgs(Series series)
        {
            _series = series;
        }

        /// <summary>
        /// Gets the <see cref="Series"/> object the event handler refers to.
        /// </summary>
        public Series Series
        {
            get
            {
                return _series;
            }
        }
    }
}

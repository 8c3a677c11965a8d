/*
 * Supplies a chart series with its data, either by binding to a data source through Binding,
 * BindingX, DataMember and DataSource (each falling back to the owning chart's value when unset)
 * or by arrays handed to SetData. Any change to these settings or to the source clears the cached
 * data through ClearAll and asks the owning FlexChart to redraw through Invalidate, so data is
 * rebuilt lazily on the next GetValues or GetCount call. Bound data is read in one of two ways.
 * For DataTable, DataSet, DataView, DataViewManager and BindingSource sources, when the binding
 * mode allows it, values come from a CurrencyManager obtained from the chart's BindingContext.
 * Otherwise they come from a BoundSeriesArrays object, and the SetData arrays are used when
 * neither yields values. The static helpers at the end turn CurrencyManager rows into per-field
 * double or object columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.Serialization;
using C1.Chart;
using C1.Win.Chart.Localization;
using ListChangedEventArgs = System.ComponentModel.ListChangedEventArgs;
using ListChangedType = System.ComponentModel.ListChangedType;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents a series of data points in the FlexChart control.
    /// </summary>
    public class Series : C1.Chart.SeriesBase, C1.Chart.ISeries, C1.Chart.IStyleProvider, IDisposable
    {

        /// <summary>
        /// Creates a new instance of the <see cref="Series"/> class.
        /// </summary>
        public Series()
        {
            // Init must run before anything else, because Style and SymbolStyle have no setter and
            // the instances created there are the ones used for the series' whole lifetime.
            Init();
        }

        /// <summary>
        /// The body is empty, so finalization releases nothing; event handlers are detached only
        /// through Dispose.
        /// </summary>
        ~Series()
        {
        }

        /// <summary>
        /// Created in Init with a stroke width of 2 and never replaced; its PropertyChanged
        /// triggers a redraw.
        /// </summary>
        private ChartStyle _style;
        private ChartStyle _symbolStyle;
        /// <summary>
        /// Stays null until AltStyle is assigned; GetStyle returns null for the "AltStyle" name in
        /// that case.
        /// </summary>
        private ChartStyle _altStyle;
        /// <summary>
        /// An empty string means unset: ActualDataMember then falls back to the chart's DataMember.
        /// </summary>
        private string _dataMember = "";
        /// <summary>
        /// NotSet makes the BindingMode getter defer to the chart's mode.
        /// </summary>
        private BindingMode _bindingMode = BindingMode.NotSet;

        /// <summary>
        /// Holds the DataSource cast to INotifyCollectionChanged so the same handler can be
        /// detached when the source is replaced or the series is disposed.
        /// </summary>
        private INotifyCollectionChanged notifyingCollection = null;
        /// <summary>
        /// Holds the DataSource cast to IBindingList for the same purpose; a source implementing
        /// both interfaces gets both handlers, and either one firing rebuilds the data.
        /// </summary>
        private IBindingList notifyingList = null;
        private DataLabel _dataLabel;
        /// <summary>
        /// Set only through the explicit ISeries.Chart property; the Chart property and Invalidate
        /// cast it to FlexChart, so any other IChart implementation gives null there.
        /// </summary>
        private IChart _chart;
        private String _tooltip;
        /// <summary>
        /// Makes Dispose(bool) run its cleanup once only.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Gets or sets the name of the property that contains Y values for the series.
        /// </summary>
        [
        C1Category("Data"),
        DefaultValue(""),
        C1Description("Series.Binding", "Gets or sets the name of the property that contains Y values for the series.")
        ]
        public string Binding
        {
            get
            {
                return _binding;
            }
            set
            {
                // Only a real change clears caches, so assigning the same name again costs
                // nothing.
                if (_binding != value)
                {
                    _binding = value;
                    // BoundSeriesArrays is built from the binding names and reused afterwards, so
                    // it must be dropped here or the old field names would keep being read.
                    ClearAll();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that contains X values for the series.
        /// </summary>
        [
        C1Category("Data"),
        DefaultValue(""),
        C1Description("Series.BindingX", "Gets or sets the name of the property that contains X values for the series.")
        ]
        public string BindingX
        {
            get
            {
                return _bindingX;
            }
            set
            {
                // Same reasoning as Binding: the cached arrays were built with the old X field
                // name and must be rebuilt.
                if (_bindingX != value)
                {
                    _bindingX = value;
                    ClearAll();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the DataMember, if any, for the DataSource.
        /// </summary>
        [
        C1Category("Data"),
        Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design.Core", typeof(UITypeEditor)),
        DefaultValue(""),
        C1Description("Series.DataMember", "Gets or sets the name of the DataMember, if any, for the DataSource.") 
        ]
        public string DataMember
        {
            get
            {
                return _dataMember;
            }
            set
            {
                // The data member is used when looking up the CurrencyManager, so clearing forces
                // a new lookup with the new member.
                if (_dataMember != value)
                {
                    _dataMember = value;
                    ClearAll();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of objects that contains the series data.
        /// </summary>
        [
        C1Category("Data"),
        TypeConverter(typeof(DataSourceConverter)),
        DefaultValue(null),
        C1Description("Series.DataSource", "Gets or sets the collection of objects that contains the series data.")
        ]
        public object DataSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                // The steps run in a fixed order: item handlers are removed while _itemsSource
                // still refers to the old source, then the old collection and list handlers go,
                // and only after that is the new source stored and hooked.
                if (_itemsSource != value)
                {
                    // Walks the items of the old source, which is still in _itemsSource at this
                    // point.
                    setPropertyChanged(false);
                    if (notifyingCollection != null)
                    {
                        notifyingCollection.CollectionChanged -= new NotifyCollectionChangedEventHandler(notifyingCollection_CollectionChanged);
                        notifyingCollection = null;
                    }
                    if (notifyingList != null)
                    {
                        notifyingList.ListChanged -= new ListChangedEventHandler(notifyingList_ListChanged);
                        notifyingList = null;
                    }
                    _itemsSource = value;
                    // Caches are cleared and a redraw is requested before the new source's
                    // notifications are attached.
                    OnDataSourceChanged();
                    // The null checks always pass here because both fields were reset just above.
                    if (notifyingCollection == null && _itemsSource is INotifyCollectionChanged)
                    {
                        notifyingCollection = _itemsSource as INotifyCollectionChanged;
                        notifyingCollection.CollectionChanged += new NotifyCollectionChangedEventHandler(notifyingCollection_CollectionChanged);
                    }
                    if (notifyingList == null && _itemsSource is IBindingList)
                    {
                        notifyingList = _itemsSource as IBindingList;
                        notifyingList.ListChanged += new ListChangedEventHandler(notifyingList_ListChanged);
                    }
                    // Hooks PropertyChanged on the items that are in the new list now; this method
                    // runs only when DataSource is assigned, so it does not attach to items added
                    // to the list later.
                    setPropertyChanged(true);
                }
            }
        }

        IChart ISeries.Chart
        {
            get
            {
                return _chart;
            }
            set
            {
                // Keeps the data label pointing at the same chart; the cast to FlexChartBase gives
                // the label null when the chart does not derive from it.
                if (_chart != value)
                {
                    _chart = value;
                    // update chart in data label
                    if (_dataLabel != null)
                        _dataLabel.Chart = _chart as FlexChartBase;
                }
            }
        }

        IDataLabel ISeries.DataLabel
        {
            get
            {
                return _dataLabel;
            }
        }
        /// <summary>
        /// Gets or sets the series data label.
        /// </summary>
        [
        C1Description("Series.DataLabel", "Gets or sets the series data label.")
        ]
        public DataLabel DataLabel
        {
            get
            {
                return _dataLabel;
            }
            set
            {
                // A newly assigned label receives the current FlexChart through the Chart
                // property, which may be null when the series is detached.
                if (_dataLabel != value)
                {
                    _dataLabel = value;
                    // update chart in data label
                    if (_dataLabel != null)
                        _dataLabel.Chart = Chart;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Acts only on IList sources whose first item implements INotifyPropertyChanged, and only
        /// the first item is tested. An empty list is skipped. Two-dimensional double arrays are
        /// excluded even though arrays implement IList.
        /// </summary>
        private void setPropertyChanged(bool addNotify)
        {
            if (_itemsSource is IList && !(_itemsSource is double[,]))
            {
                var lst = _itemsSource as IList;
                if (lst.Count > 0 && lst[0] is INotifyPropertyChanged)
                {
                    if (addNotify)
                    {
                        foreach (object val in lst)
                            ((INotifyPropertyChanged)val).PropertyChanged += new PropertyChangedEventHandler(notifyingProperty_PropertyChanged);
                    }
                    else
                    {
                        foreach (object val in lst)
                            ((INotifyPropertyChanged)val).PropertyChanged -= new PropertyChangedEventHandler(notifyingProperty_PropertyChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards an item property change only when the series has no DataSource of its own; with
        /// its own source, the series' item handlers already receive these events.
        /// </summary>
        internal void notifyPropertyChangedImplicit(object sender, PropertyChangedEventArgs e)
        {
            if (_itemsSource == null)
                notifyingProperty_PropertyChanged(sender, e);
        }

        /// <summary>
        /// A null or empty PropertyName means every property may have changed, so the data is
        /// always rebuilt in that case.
        /// </summary>
        void notifyingProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propName = e.PropertyName;
            bool doUpdate = string.IsNullOrEmpty(propName);
            if (!doUpdate)
            {
                // Both binding strings are joined and wrapped in commas so only whole names match.
                // With ActualBinding "High,Low" and ActualBindingX "Date", props is
                // ",High,Low,Date,"; "Low" finds ",Low," but "Lo" finds nothing. A null binding
                // just becomes an empty segment.
                var props = "," + ActualBinding + "," + ActualBindingX + ",";
                doUpdate = props.IndexOf("," + propName + ",") > -1;
            }
            if (doUpdate)
                OnDataSourceChanged();
        }
        
        /// <summary>
        /// Any kind of list change (add, remove, reset or item change) triggers the same full
        /// rebuild.
        /// </summary>
        void notifyingList_ListChanged(object sender, ListChangedEventArgs e)
        {
            OnDataSourceChanged();
        }

        /// <summary>
        /// Any collection change triggers the same full rebuild.
        /// </summary>
        void notifyingCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnDataSourceChanged();
        }

        /// <summary>
        /// Called when the data source changes.
        /// </summary>
        protected virtual void OnDataSourceChanged()
        {
            // Derived series that override this should call the base method, since it is the one
            // that drops the cached arrays and currency manager.
            ClearAll();
            Invalidate();
        }

        /// <summary>
        /// Gets or sets the binding mode.
        /// </summary>
        [
        C1Category("Data"),
        DefaultValue(BindingMode.NotSet),
        C1Description("Series.BindingMode", "Gets or sets the binding mode.")
        ]
        public BindingMode BindingMode
        {
            get
            {
                // When the series mode is NotSet, an attached series reports the chart's mode; a
                // detached series reports NotSet, which useCurrencyManager treats like
                // CurrencyManager.
                if (Chart != null && _bindingMode == BindingMode.NotSet)
                    return Chart.BindingMode;
                return _bindingMode;
            }
            set
            {
                if (_bindingMode != value)
                {
                    _bindingMode = value;
                    ClearAll();
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the series style.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Description("Series.Style", "Gets or sets the series style.")
        ]
        public ChartStyle Style
        {
            // There is no setter; designer serialization uses Content visibility, so saved values
            // are written into this existing instance rather than replacing it.
            get { return _style; }
        }

        /// <summary>
        /// Gets or sets the series symbol style.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Description("Series.SymbolStyle", "Gets or sets the series symbol style.")
        ]
        public ChartStyle SymbolStyle
        {
            // Same pattern as Style: a fixed instance created in Init whose edits trigger a
            // redraw.
            get { return _symbolStyle; }
        }

        /// <summary>
        /// Gets or sets the series alternatve style.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        DefaultValue(null),
        C1Description("Series.AltStyle", "Gets or sets the series alternatve style.")
        ]
        public ChartStyle AltStyle
        {
            get { return _altStyle; }
            set
            {
                // The change handler moves from the old style to the new one, so later edits to a
                // detached old style no longer redraw this series.
                if (_altStyle != value)
                {
                    if (_altStyle != null)
                        _altStyle.PropertyChanged -= AltStyleChanged;
                    _altStyle = value;
                    if (_altStyle != null)
                        _altStyle.PropertyChanged += AltStyleChanged;
                    Invalidate();
                }
            }
        }
        void AltStyleChanged(object sender, PropertyChangedEventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Gets or sets the series x-axis.
        /// </summary>
        /// <remarks>
        /// If not set, the x-axis group defined on Chart is used.
        /// Can be used with multiple axis group defined in the Extended Axes collection.
        /// </remarks>
        [
        DefaultValue(null), Browsable(false),
        C1Description("Series.AxisX", "Gets or sets the series x-axis.")
        ]
        public Axis AxisX
        {
            // Returns null if the stored axis object is not an Axis.
            get { return _axisX as Axis; }
            set
            {
                if (_axisX != value)
                {
                    _axisX = value;
                    if (_axisX != null)
                    {
                        // The assigned axis takes the series' chart type and is forced to the X
                        // axis type.
                        value.ChartType = ChartType;
                        ((Axis)_axisX).AxisType = C1.Chart.AxisType.X;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the series y-axis.
        /// </summary>
        /// <remarks>
        /// If not set, the y-axis group defined on Chart is used.
        /// Can be used with multiple axis group defined in the Extended Axes collection.
        /// </remarks>
        [
        DefaultValue(null), Browsable(false),
        C1Description("Series.AxisY", "Gets or sets the series y-axis.")
        ]
        public Axis AxisY
        {
            get { return _axisY as Axis; }
            set
            {
                if (_axisY != value)
                {
                    _axisY = value;
                    if (_axisY != null)
                    {
                        // The assigned axis takes the series' chart type and is forced to the Y
                        // axis type.
                        value.ChartType = ChartType;
                        ((Axis)_axisY).AxisType = C1.Chart.AxisType.Y;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the tooltip template for the series.
        /// </summary>
        [
        C1Description("Series.Tooltip", "Gets or sets the tooltip template for the series.")
        ]
        public string Tooltip
        {
            get
            {
                return this._tooltip;
            }
            set
            {
                // Storing a new template does not call Invalidate.
                this._tooltip = value;
            }
        }

        /// <summary>
        /// Fires before rendering symbol.
        /// </summary>
        [
        C1Description("Series.SymbolRendering", "Fires before rendering symbol.")
        ]
        public event EventHandler<RenderSymbolEventArgs> SymbolRendering;

        /// <summary>
        /// Fires after rendering symbol.
        /// </summary>
        [
        C1Description("Series.SymbolRendered", "Fires after rendering symbol.")
        ]
        public event EventHandler<RenderSymbolEventArgs> SymbolRendered;

        #region ** SeriesBase overrides

        /// <summary>
        /// Gets or sets a style associated with the given name if any, otherwise default.
        /// </summary>
        /// <param name="name">Style name.</param>
        /// <returns>Associated style.</returns>
        protected override C1.Chart._Style GetStyle(string name = null)
        {
            // The name picks the style: "AltStyle" gives null when no alternate style is set,
            // "Symbol" gives the symbol style, and any other name, null included, gives the main
            // style. ToStyle is called again on each request.
            if (name == "AltStyle")
            {
                if (AltStyle == null) 
                    return null;
                return AltStyle.ToStyle();
            }
            if (name == "Symbol")
            {
                return SymbolStyle.ToStyle();
            }
            return Style.ToStyle();
        }

        /// <summary>
        /// Sets the style associated with given style.
        /// </summary>
        /// <param name="style">The target style object.</param>
        /// <param name="name">The style name.</param>
        protected override void SetStyle(C1.Chart._Style style, string name)
        {
            // Only an unnamed style is written back to Style; requests naming "Symbol" or
            // "AltStyle" are ignored.
            if (string.IsNullOrEmpty(name))
                Style.FromStyle(style);
        }

        #endregion

        #region ** SeriesBase overrides

        /// <summary>
        /// Invalidates the chart plot area.
        /// </summary>
        protected override void Invalidate()
        {
            // Redraws only when attached to a FlexChart; on a detached series, property changes
            // just update fields.
            var c2 = ((ISeries)this).Chart as FlexChart;
            if (c2 != null)
                c2.Redraw();
        }

        #endregion ** SeriesBase overrides


        #region ** fields

        /// <summary>
        /// Created lazily by GetValues, GetCount or LoadBoundData from the current actual binding
        /// names and source, and set to null by ClearAll and Dispose, so the next read rebuilds it.
        /// </summary>
        BoundSeriesArrays boundSeriesArrays;

        #endregion

        #region ** methods

        /// <summary>
        /// Returns a copy padded with NaN up to length, or null when source is null, so a missing X
        /// array stays missing. For example, source {1, 2} with length 4 gives {1, 2, NaN, NaN}.
        /// length must not be smaller than source.Length, or CopyTo throws; SetData always passes
        /// the longest length.
        /// </summary>
        double[] CopyArray(double[] source, int length)
        {
            double[] res = null;
            if (source != null)
            {
                res = new double[length];
                source.CopyTo(res, 0);
                for (int i = source.Length; i < length; i++)
                    res[i] = double.NaN;
            }
            return res;
        }
        #endregion

        #region ** protected and public members

        /// <summary>
        /// Gets the actual binding.
        /// </summary>
        protected string ActualBinding
        {
            get
            {
                // A non-empty series value wins; an empty one means "use the chart's Binding"; a
                // detached series with no value gives null.
                return string.IsNullOrEmpty(_binding)
                    ? (this.Chart != null ? this.Chart.Binding : null)
                    : _binding;
            }
        }

        /// <summary>
        /// Gets the actual binding X.
        /// </summary>
        protected string ActualBindingX
        {
            get
            {
                // Same resolution as ActualBinding, for the X field.
                return string.IsNullOrEmpty(_bindingX)
                    ? (this.Chart != null ? this.Chart.BindingX : null)
                    : _bindingX;
            }
        }

        /// <summary>
        /// Gets the actual data member.
        /// </summary>
        protected string ActualDataMember
        {
            get
            {
                // Same resolution for the data member, which RebindCurrencyMananger uses when the
                // binding itself carries no path.
                return string.IsNullOrEmpty(_dataMember)
                    ? (this.Chart != null ? this.Chart.DataMember : null)
                    : _dataMember;
            }
        }

        /// <summary>
        /// Gets the actual items source.
        /// </summary>
        protected object ActualItemsSource
        {
            get
            {
                // Unlike the string properties, only null falls back to the chart's DataSource;
                // any non-null object, even an empty collection, is used as is.
                return (_itemsSource == null
                    ? (this.Chart != null ? this.Chart.DataSource : null)
                    : _itemsSource);
            }
        }
        /// <summary>
        /// Gets the chart control this series belongs to.
        /// </summary>
        protected FlexChart Chart
        {
            get
            {
                // Null when the series is detached or its chart is not a FlexChart; many members
                // below dereference this without a check.
                return ((ISeries)this).Chart as FlexChart;
            }
        }

        /// <summary>
        /// Retrieves the data types of the data values.
        /// </summary>
        /// <param name="dim">Data dimension.</param>
        /// <returns>A data type (<see cref="T:C1.Chart.DataType" />) of the data values.</returns>
        public override DataType GetDataType(int dim)
        {
            // When a currency manager is available, the type comes from the property descriptor of
            // the dimension's binding: a date type, as judged by DataUtils.IsDateType, gives Date,
            // and anything else, including a property that cannot be found, gives Number. Without
            // one, the type recorded by BoundSeriesArrays is checked. Before any data has been
            // read, boundSeriesArrays is null and the base class decides.
            if (boundSeriesArrays != null)
            {
                if (useCurrencyManager)
                {
                    if (currencyManager == null)
                        RebindCurrencyMananger();

                    if (currencyManager != null)
                    {
                        // Fetches the field name bound to this dimension; a null result falls
                        // through to the BoundSeriesArrays type check below.
                        string binding = boundSeriesArrays.GetBinding(dim, true);

                        if (binding != null)
                        {
                            PropertyDescriptor pd = currencyManager.GetItemProperties().Find(binding, true);
                            if (pd == null || !DataUtils.IsDateType(pd.PropertyType))
                                return DataType.Number;
                            else
                                return DataType.Date;
                        }
                    }
                }
                // Also reached when a currency manager is used but has no binding for this
                // dimension.
                if (boundSeriesArrays != null && DataUtils.IsDateType(boundSeriesArrays.GetDataType(dim)))
                {
                    return DataType.Date;
                }
            }

            return base.GetDataType(dim);
        }

        /// <summary>
        /// Used in design mode to create a default data set for chart series.
        /// </summary>
        /// <param name="dim">Data dimensionality.</param>
        /// <returns>Array of values.</returns>
        protected internal virtual double[] getDefaultData(int dim)
        {
            // Builds placeholder values for the designer, and returns null when the series is
            // detached. Dimension 1 (X) is always 0 to 9.
            double[] res = null;
            if (this.Chart != null)
            {
                // For bar, column and area-type charts, dimensions above 1 are produced only when
                // the binding lists at least two comma-separated names; otherwise null is
                // returned, so no extra values are drawn.
                if (dim > 1)
                {
                    var ct = this.ChartType ?? this.Chart.ChartType;
                    var cts = new[] { C1.Chart.ChartType.Bar, C1.Chart.ChartType.Column, C1.Chart.ChartType.Area, C1.Chart.ChartType.StepArea, C1.Chart.ChartType.SplineArea };
                    if (cts.Contains(ct))
                    {
                        if (string.IsNullOrEmpty(ActualBinding) || ActualBinding.Split(',').Length < 2)
                            return null;
                    }
                }
                if (dim == 1)
                {
                    res = new double[10] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
                    return res;
                }
                // The series position shifts each series' curve up by one, so several series do
                // not overlap; a series not in the collection gets -1 from IndexOf and sits one
                // unit lower than the first.
                int index = this.Chart.Series.IndexOf(this);
                res = new double[10];
                double[] d = new double[res.Length];
                for (int i = 0; i < res.Length; i++)
                {
                    // The divisor is Length - 1 = 9, so the angle runs from 0 at the first point
                    // to 2π at the last, giving one full sine period over ten points.
                    d[i] = 2 * Math.PI * i / (res.Length - 1);
                    // For example, index 0 and i = 0 give 2 + 0 + sin(0) = 2.
                    res[i] = 2 + index + Math.Sin(d[i]);
                    if (dim > 0)
                    {
                        // Other dimensions sit below the main curve by a quarter of |1 - sin|; at
                        // i = 0 this is 2 - 0.25 = 1.75.
                        double v = res[i] - (0.25 * Math.Abs(1 - Math.Sin(d[i])));
                        // Dimensions 3 and 4 are moved back toward the main curve by 25% or 75%,
                        // alternating with the parity of i + dim. For dim 3 at i = 0 the sum is
                        // odd, so v = 1.75 + 0.75 * 0.25 = 1.9375.
                        if (dim == 3 || dim == 4)
                            v = ((i + dim) & 1) == 0 ? v + 0.25 * (res[i] - v) : v + 0.75 * (res[i] - v);
                        res[i] = v;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Caches the result of hierarchical axis grouping so repeated GetValues calls with
        /// unchanged settings reuse it; it is written only inside the grouping callback.
        /// </summary>
        internal AxisGroupInfo GroupInfo { get; private set; }

        /// <summary>
        /// Stores the five inputs that identify a grouping (source, binding, axis type, group
        /// names, items path) together with the flattened data and label ranges produced from them.
        /// </summary>
        internal class AxisGroupInfo
        {
            public AxisType AxisType { get; set; }
            public object OriginalSource { get; set; }
            public string Binding { get; set; }
            public string GroupNames { get; set; }
            public string ItemsPath { get; set; }
            public object Data { get; set; }
            internal List<IEnumerable<DoubleRange>> AxisGroupedLabels { get; set; }
        }

        /// <summary>
        /// Retrieves the data values for a given dimension.
        /// </summary>
        /// <param name="dim">Dimension to retrieve data for.</param>
        /// <returns>An array of double values.</returns>
        public override double[] GetValues(int dim)
        {
            // Works in a fixed order: resolve bindings, apply the histogram fallback, possibly
            // replace the source with grouped items, return placeholders at design time, read
            // bound data through the currency manager or BoundSeriesArrays, and finally fall back
            // to SetData arrays.
            double[] res = null;
            var binding = ActualBinding;
            var bindingX = ActualBindingX;
            // A histogram bound only through BindingX takes its values from the X field.
            if (string.IsNullOrEmpty(binding) && GetChartType() == C1.Chart.ChartType.Histogram)
                binding = bindingX;
            var source = ActualItemsSource;

            // When the category axis defines GroupNames, the source is replaced by grouped items;
            // the cached grouping is reused only when source, binding, axis type, group names and
            // items path all still match.
            if (CategoryAxis != null && !string.IsNullOrEmpty(CategoryAxis.GroupNames))
            {
                // check if reusable
                if (GroupInfo != null && GroupInfo.OriginalSource == ActualItemsSource && GroupInfo.Binding == ActualBinding
                    && GroupInfo.AxisType == CategoryAxis.AxisType && GroupInfo.GroupNames == CategoryAxis.GroupNames && GroupInfo.ItemsPath == CategoryAxis.GroupItemsPath)
                    source = GroupInfo.Data;
                else
                    AxisGroupingUtil.PrepareHierarchicalItems(ActualItemsSource, ActualBindingX, ActualBinding, CategoryAxis.GroupNames, CategoryAxis.GroupItemsPath,
                        delegate (object src, List<IEnumerable<DoubleRange>> labelGroups)
                        {
                            // The callback records the inputs and results in GroupInfo, replaces
                            // the local source with the grouped data and pushes the label ranges
                            // to the category axis.
                            if (GroupInfo == null)
                                GroupInfo = new AxisGroupInfo();
                            GroupInfo.OriginalSource = ActualItemsSource;
                            GroupInfo.Binding = ActualBinding;
                            GroupInfo.AxisType = CategoryAxis.AxisType;
                            GroupInfo.GroupNames = CategoryAxis.GroupNames;
                            GroupInfo.ItemsPath = CategoryAxis.GroupItemsPath;
                            source = GroupInfo.Data = src;
                            GroupInfo.AxisGroupedLabels = labelGroups;
                            if (CategoryAxis != null)
                                CategoryAxis.AxisGroupedLabels = labelGroups;
                        });
            }

            if (this.Chart != null && this.Chart.isDesignTime())
            {
                // In the designer, real data is shown only when the source is a non-empty Array
                // and a binding is set; any other source, such as a DataTable, gets placeholder
                // data.
                var b = source != null && source is Array && (source as Array).Length > 0 && !string.IsNullOrEmpty(binding);
                if (source == null || b == false)
                {
                    res = getDefaultData(dim);
                    return res;
                }
            }

            if (!string.IsNullOrEmpty(binding) && source != null)
            {
                // Built from the local binding, which for a histogram may be the X field
                // substituted above.
                if (boundSeriesArrays == null)
                    boundSeriesArrays = new BoundSeriesArrays(binding, bindingX, source);

                if (useCurrencyManager)
                {
                    if (currencyManager == null)
                    {
                        RebindCurrencyMananger();
                        // When no currency manager can be obtained, null is returned at once,
                        // without falling back to SetData arrays.
                        if (currencyManager == null)
                            return null;
                    }

                    if (currencyManager != null)
                    {
                        // Dimensions outside the number of bindings return null here rather than
                        // falling back to the SetData arrays.
                        int c = boundSeriesArrays.GetBindingCount();
                        if (dim < 0 || dim >= c)
                            return null;

                        // CurrencyManagerArrays holds one lazily filled column per dimension;
                        // currencyManager_ListChanged and currencyManagerClear reset it so the
                        // columns are read again.
                        if (CurrencyManagerArrays == null)
                            CurrencyManagerArrays = new double[c][];
                        if (CurrencyManagerArrays[dim] == null)
                        {
                            string datafield = boundSeriesArrays.GetBinding(dim, true);
                            CurrencyManagerArrays[dim] = GetFieldDoubles(datafield);
                        }
                        return CurrencyManagerArrays[dim];
                    }
                }

                // Non-currency-manager sources, such as plain lists, are read through
                // BoundSeriesArrays.
                res = boundSeriesArrays.GetValues(dim);
            }

            // SetData arrays are used only when no bound values were produced; index 0 holds Y,
            // index 1 holds X and later indices hold extra Y series.
            if (res == null && dataArrays != null && dim >= 0 && dim < dataArrays.GetLength(0))
            {
                res = dataArrays[dim];
            }
            return res;
        }

        /// <summary>
        /// Gets a count of the data values.
        /// </summary>
        /// <returns>A count of the data values.</returns>
        public int GetCount()
        {
            // Starts at -1 so that "no bound count" can be told apart; the result is never
            // negative. A currency manager's count is returned as is, even when zero; otherwise
            // the bound count is used, or the length of the first SetData array when that count is
            // not positive.
            int count = -1;
            var binding = ActualBinding;
            var source = ActualItemsSource;
            if (!string.IsNullOrEmpty(binding) && source != null)
            {
                if (boundSeriesArrays == null)
                    boundSeriesArrays = new BoundSeriesArrays(ActualBinding, ActualBindingX, ActualItemsSource);

                if (useCurrencyManager)
                {
                    if (currencyManager == null)
                        RebindCurrencyMananger();

                    if (currencyManager != null)
                    {
                        return currencyManager.Count;
                    }
                }

                count = boundSeriesArrays.GetCount();
            }
            if (count <= 0)
            {
                if (dataArrays != null)
                    count = (dataArrays[0] == null ? 0 : dataArrays[0].Length);
            }
            return count > 0 ? count : 0;
        }

        /// <summary>
        /// Pre-loads the data to be used by the chart.
        /// </summary>
        public void LoadBoundData()
        {
            // Loads the data eagerly instead of waiting for GetValues. BoundSeriesArrays is
            // created even when no binding or source is set.
            if (boundSeriesArrays == null)
                boundSeriesArrays = new BoundSeriesArrays(ActualBinding, ActualBindingX, ActualItemsSource);

            if (useCurrencyManager)
            {
                // With a currency manager, every bound field is converted in one pass into
                // CurrencyManagerArrays, and BoundSeriesArrays is not rebuilt.
                if (RebindCurrencyMananger())
                {
                    string[] datafields = boundSeriesArrays.GetBindings(true);
                    CurrencyManagerArrays = GetFieldsDoubles(datafields);
                    return;
                }
            }

            boundSeriesArrays.RebuildAll();
        }

        /// <summary>
        /// Rebind the series to the chart.
        /// </summary>
        public void Rebind()
        {
            // Clears caches and redraws, for sources that changed without raising any
            // notification.
            OnDataSourceChanged();
        }

        /// <summary>
        /// Bar charts and rotated charts put categories on the Y axis. The series' own axis is
        /// preferred and the chart's axis is the fallback. The first test uses the series ChartType
        /// and the fallback uses the chart's ChartType. Chart must be set.
        /// </summary>
        internal Axis CategoryAxis
        {
            get
            {
                // get the axis for category, either X or Y
                var ax = (ChartType == C1.Chart.ChartType.Bar || this.Chart.Rotated ? this.AxisY : this.AxisX);
                if (ax == null)
                    ax = this.Chart.ChartType == C1.Chart.ChartType.Bar || this.Chart.Rotated ? this.Chart.AxisY : this.Chart.AxisX;
                return ax;
            }
        }

        /// <summary>
        /// Sets the chart data set 
        /// </summary>
        /// <param name="XValues">X series data values</param>
        /// <param name="YValues">Y series data values</param>
        public void SetData(double[] XValues, params double[][] YValues)
        {
            // Stores the first Y array at index 0, X at index 1 and the remaining Y arrays from
            // index 2, each padded with NaN to the longest length. For example, X of 3, Y0 of 5
            // and Y1 of 2 values give len 5, so X gets 2 NaN and Y1 gets 3. Bound data still takes
            // precedence in GetValues when a binding and source are set.
            int nseries = YValues.GetLength(0);
            dataArrays = new double[nseries + 1][];
            int len = 0;
            if (XValues != null)
                len = XValues.Length;
            // Each comparison starts from len as computed from X, so the result is the larger of
            // X's length and the longest non-null Y array.
            len = YValues.Max((yy) => (yy != null && yy.Length > len) ? yy.Length : len);
            dataArrays[0] = CopyArray(YValues[0], len);
            dataArrays[1] = CopyArray(XValues, len);
            for (int i = 1; i < nseries; i++)
                dataArrays[i + 1] = CopyArray(YValues[i], len);
            Invalidate();
        }

        /// <summary>
        /// Clears data sets.
        /// </summary>
        public void ClearData()
        {
            // Does not call Invalidate, so the chart keeps its current picture until something
            // else redraws it.
            dataArrays = null;
        }

        /// <summary>
        /// Retrieves the item with the given index at data source.
        /// </summary>
        /// <param name="i">Data item index.</param>
        /// <returns>Single data item.</returns>
        protected override object GetItem(int i)
        {
            // Grouped data from GroupInfo wins over the actual source, and an IListSource such as
            // a DataTable is unwrapped to its list. Lists are indexed directly, other enumerables
            // are walked up to item i, and an index past the end goes to the base class.
            object o = GroupInfo != null && GroupInfo.Data != null ? GroupInfo.Data : ActualItemsSource;
            if (o is IListSource)
                o = ((IListSource)o).GetList();
            var lst = o as IList;
            if (lst != null && i < lst.Count)
                return lst[i];
            var ll = o as IEnumerable;
            if (ll != null)
            {
                int j = 0;
                foreach (var itm in ll)
                {
                    if (j == i)
                        return itm;
                    j++;
                }
            }
            return base.GetItem(i);
        }

        #endregion ** private members

        #region ** SeriesBase symbol rendering

        /// <summary>
        /// Check if chart has custom symbol (required for rendering performance optimization).
        /// </summary>
        protected override bool HasCustomSymbol
        {
            get
            {
                // Lets the renderer skip the per-symbol callbacks when no handler is attached to
                // either event.
                return SymbolRendering != null || SymbolRendered != null;
            }
        }

        /// <summary>
        /// Called before rendering a symbol.
        /// </summary>
        /// <param name="engine">Rendering engine.</param>
        /// <param name="i">Point index.</param>
        /// <param name="x">Point X coordinate.</param>
        /// <param name="y">Point Y coordinate.</param>
        /// <returns>A value of <c>false</c> indicates cancel (no symbol is rendered).</returns>
        protected override bool OnSymbolRendering(IRenderEngine engine, int i, double x, double y)
        {
            // A handler that sets Cancel suppresses this symbol; without handlers every symbol is
            // drawn, and the event arguments are allocated only when a handler exists.
            if (SymbolRendering != null)
            {
                RenderSymbolEventArgs e = new RenderSymbolEventArgs(engine, this, i, new PointF((float)x, (float)y));
                SymbolRendering(this, e);
                return !e.Cancel;
            }
            return true;
        }

        /// <summary>
        /// Called after rendering a symbol.
        /// </summary>
        /// <param name="engine">Rendering engine.</param>
        /// <param name="i">Point index.</param>
        /// <param name="x">Point X coordinate.</param>
        /// <param name="y">Point Y coordinate.</param>
        protected override void OnSymbolRendered(IRenderEngine engine, int i, double x, double y)
        {
            if (SymbolRendered != null)
            {
                // Raised after the symbol is drawn; there is no cancel here, so the return value
                // of the handlers has no effect.
                RenderSymbolEventArgs e = new RenderSymbolEventArgs(engine, this, i, new PointF((float)x, (float)y));
                SymbolRendered(this, e);
            }
        }

        #endregion ** SeriesBase symbol rendering

        /// <summary>
        /// The chart is told first, then the base class runs its own handling.
        /// </summary>
        protected override void OnVisibilityChanged()
        {
            if (this.Chart != null)
                this.Chart.OnSeriesVisiblityChanged(this);
            base.OnVisibilityChanged();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            // Runs the full cleanup path.
            Dispose(true);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Whether the function is called from Dispose or not..</param>
        public void Dispose(bool disposing)
        {
            // Repeated calls do nothing. With disposing false, only the flag is set. With true,
            // the collection and list handlers are detached, the currency manager is released
            // together with its handler and cached columns, and the bound arrays are dropped.
            if (_disposed)
                return;

            _disposed = true;
            if (disposing)
            {
                if (notifyingCollection != null)
                {
                    notifyingCollection.CollectionChanged -= new NotifyCollectionChangedEventHandler(notifyingCollection_CollectionChanged);
                    notifyingCollection = null;
                }
                if (notifyingList != null)
                {
                    notifyingList.ListChanged -= new ListChangedEventHandler(notifyingList_ListChanged);
                    notifyingList = null;
                }

                if (currencyManager != null)
                    currencyManagerClear();

                if (boundSeriesArrays != null)
                    boundSeriesArrays = null;
            }
        }

        /// <summary>
        /// Arrays supplied by SetData, with the Y, X, extra Y layout described there; null after
        /// ClearData.
        /// </summary>
        double[][] dataArrays;
        /// <summary>
        /// Per-dimension columns read from the currency manager, indexed by dimension, filled
        /// either lazily by GetValues or all at once by LoadBoundData.
        /// </summary>
        double[][] CurrencyManagerArrays;

        /// <summary>
        /// Both styles redraw the series on any property change through the lambdas attached here.
        /// </summary>
        void Init()
        {
            _style = new ChartStyle() { StrokeWidth = 2f };
            _style.PropertyChanged += (s,e) => Invalidate();

            _symbolStyle = new ChartStyle();
            _symbolStyle.PropertyChanged += (s,e) => Invalidate();
            _altStyle = null;
        }

        /// <summary>
        /// Drops the currency manager, along with its handler and cached columns, and the bound
        /// arrays, so the next read rebuilds them from the current actual binding, member and
        /// source.
        /// </summary>
        internal void ClearAll()
        {
            currencyManagerClear();

            if (boundSeriesArrays != null)
                boundSeriesArrays = null;
        }

        #region ** CurrencyManager support
        
        /// <summary>
        /// Obtained from the chart's BindingContext by RebindCurrencyMananger; its ListChanged
        /// handler stays attached for as long as this field holds it.
        /// </summary>
        CurrencyManager currencyManager;
        
        /// <summary>
        /// Determines whether currency manager is used or not.
        /// </summary>
        bool useCurrencyManager
        {
            get
            {
                // Uses the BindingMode getter, so the chart's mode applies when the series' own
                // mode is NotSet. The source type must also qualify for a currency manager to be
                // used.
                BindingMode cmMode = this.BindingMode;
                return (cmMode == BindingMode.NotSet || cmMode == BindingMode.CurrencyManager)
                    && isCurrencyManagerValidType();
            }
        }

        /// <summary>
        /// Clears the currency manager field.
        /// </summary>
        void currencyManagerClear()
        {
            // The handler is removed before the reference is dropped, so the old manager no longer
            // invalidates this series; cached columns are cleared even when no manager was held.
            if (currencyManager != null)
            {
                resetCurrencyManagerEvents();
                currencyManager = null;
            }
            if (CurrencyManagerArrays != null)
                CurrencyManagerArrays = null;
        }

        /// <summary>
        /// Determines wether the DataSource field of the series is valid for currency managers.
        /// </summary>
        /// <returns><c>true</c> if valid, otherwise <c>false</c>.</returns>
        private bool isCurrencyManagerValidType()
        {
            // Checks the actual source, so a source set only on the chart counts too.
            return isCurrencyManagerValidType(ActualItemsSource);
        }

        /// <summary>
        /// Returns false and clears everything when currency managers are not allowed, the source
        /// is missing, the chart or its BindingContext is missing, the binding is null, or the
        /// lookup throws. A BindingSource is replaced by its List before the lookup.
        /// </summary>
        public bool RebindCurrencyMananger()
        {
            string binding = ActualBinding;
            object dataSource = ActualItemsSource;
            if (dataSource is BindingSource) dataSource = (dataSource as BindingSource).List;
            if (!useCurrencyManager || dataSource == null || this.Chart == null || this.Chart.BindingContext == null
                || binding == null)
            {
                currencyManagerClear();
                return false;
            }

            CurrencyManager cm = null;
            try
            {
                // look for dataMember in chart if not set on series
                string dm = ActualDataMember;
                // Only the first of several comma-separated names decides the member path. For
                // example, "Orders.Amount,Orders.Cost" gives "Orders.Amount", whose BindingPath
                // "Orders" overrides the data member.
                string mb = string.IsNullOrWhiteSpace(binding) || !binding.Contains(',')
                    ? binding : binding.Split(',')[0];
                BindingMemberInfo bmib = new BindingMemberInfo(mb);
                dm = string.IsNullOrEmpty(bmib.BindingPath) ? dm : bmib.BindingPath;
                // With no member, the manager for the source itself is requested; otherwise the
                // manager for the source and member is requested.
                object o = string.IsNullOrWhiteSpace(dm)
                    ? this.Chart.BindingContext[dataSource]
                    : this.Chart.BindingContext[dataSource, dm];
                // BindingContext can hand back a manager that is not a CurrencyManager; cm then
                // stays null, and callers check currencyManager again before using it.
                if (o is CurrencyManager)
                    cm = (CurrencyManager)o;
            }
            catch
            {
                currencyManagerClear();
                return false;
            }

            // Handlers and cached columns are reset only when the manager actually changes;
            // rebinding to the same manager keeps CurrencyManagerArrays.
            if (currencyManager != cm)
            {
                currencyManagerClear();

                currencyManager = cm;
                setCurrencyManagerEvents();
            }
            return true;
        }

        void setCurrencyManagerEvents()
        {
            if (currencyManager != null)
                currencyManager.ListChanged += currencyManager_ListChanged;
        }

        void resetCurrencyManagerEvents()
        {
            if (currencyManager != null)
                currencyManager.ListChanged -= currencyManager_ListChanged;
        }

        void currencyManager_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Drops every cached column so GetValues reads fresh values after the redraw.
            CurrencyManagerArrays = null;
            Invalidate();
        }

        /// <summary>
        /// Retrieves an array of <see cref="T:System.ComponentModel.PropertyDescriptor" /> objects.
        /// </summary>
        /// <returns>An array of <see cref="T:System.ComponentModel.PropertyDescriptor" /> objects.</returns>
        public PropertyDescriptor[] GetValidPropertyDescriptors()
        {
            // Returns null when there is no currency manager or no property of a usable type.
            return GetValidPropertyDescriptors(currencyManager);
        }

        /// <summary>
        /// Retrieves a string array of current <see cref="T:System.Windows.Forms.CurrencyManager" /> valid for binding fields names.
        /// </summary>
        /// <returns>String array of valid fields names.</returns>
        internal string[] GetFieldNames()
        {
            // Returns null when there is no currency manager or no usable field.
            return GetFieldNames(currencyManager);
        }

        /// <summary>
        /// Returns the first column of GetFieldsValues, or null when nothing could be read.
        /// </summary>
        internal object[] GetFieldValues(string datafield)
        {
            object[][] result = GetFieldsValues(datafield);
            if (result == null) return null;
            return result[0];
        }

        /// <summary>
        /// Each requested field becomes one column of raw values read from the current currency
        /// manager.
        /// </summary>
        internal object[][] GetFieldsValues(params string[] datafields)
        {
            return GetDataValues(currencyManager, datafields);
        }
        /// <summary>
        /// Returns the first column of GetFieldsDoubles, or null when nothing could be read.
        /// </summary>
        internal double[] GetFieldDoubles(string datafield)
        {
            double[][] result = GetFieldsDoubles(datafield);
            if (result == null) return null;
            return result[0];
        }

        internal double[][] GetFieldsDoubles(params string[] datafields)
        {
            // Each requested field becomes one column of doubles read from the current currency
            // manager.
            return GetDataDoubles(currencyManager, datafields);
        }

        #endregion


        /// <summary>
        /// The conversion kind is chosen once per field from its property type, so the row loop
        /// only switches on it instead of testing types for every value.
        /// </summary>
        internal enum ops
        {
            isDouble = 0,
            isConvert = 1,
            isDateTime = 2,
            isString = 3,
            isNull = 4,
        }
        /// <summary>
        /// Maps each descriptor's exact type: double to isDouble; float, int, long, short, byte and
        /// decimal to isConvert; DateTime to isDateTime; string to isString. Null descriptors and
        /// every other type, nullable types such as int? included, map to isNull.
        /// </summary>
        internal static ops[] getOpsValues(PropertyDescriptor[] pda)
        {
            var convTypes = new[] { typeof(float), typeof(int), typeof(long), typeof(short), typeof(byte), typeof(decimal) };
            var opsValues = new ops[pda.Length];
            for (int i = 0; i < pda.Length; i++)
            {
                ops op = ops.isNull;
                if (pda[i] != null)
                {
                    Type t = pda[i].PropertyType;
                    if (t == typeof(double))
                        op = ops.isDouble;
                    else if (convTypes.Any(pt => pt == t))
                        op = ops.isConvert;
                    else if (t == typeof(DateTime))
                        op = ops.isDateTime;
                    else if (t == typeof(string))
                        op = ops.isString;
                    else
                    {
                        opsValues[i] = ops.isNull;
                    }
                }
                opsValues[i] = op;
            }
            return opsValues;
        }

        /// <summary>
        /// Determines wether objectType is valid for currency managers or not..
        /// </summary>
        /// <param name="dataSourceObject">The dataSource object.</param>
        /// <returns><c>true</c> if is valid, otherwise <c>false</c>.</returns>
        internal static bool isCurrencyManagerValidType(object dataSourceObject)
        {
            // Accepts the exact types DataTable, DataSet, DataView, DataViewManager and
            // BindingSource, or subclasses of them such as typed DataSets. Any other source, such
            // as a generic list, goes through BoundSeriesArrays instead.
            if (dataSourceObject == null)
                return false;

            var validTypes = new[] { 
                                     typeof(DataTable),
                                     typeof(DataSet),
                                     typeof(DataView),
                                     typeof(DataViewManager),
                                     typeof(BindingSource)
                                   };

            return validTypes.Any(p => dataSourceObject.GetType() == p)
                || validTypes.Any(p => dataSourceObject.GetType().IsSubclassOf(p))
                   ;
        }

        /// <summary>
        /// Retrieves a string array of the <paramref name="cm"/>'s valid fields names.
        /// </summary>
        /// <param name="cm">The current <see cref="CurrencyManager"/> object.</param>
        /// <returns>String array of valid fields names.</returns>
        internal static PropertyDescriptor[] GetValidPropertyDescriptors(CurrencyManager cm)
        {
            // Keeps only properties whose exact type is numeric, DateTime or string, so nullable
            // properties are left out; returns null instead of an empty array when nothing
            // qualifies or cm is null.
            var res = new List<PropertyDescriptor>();
            if (cm != null)
            {
                PropertyDescriptorCollection pds = cm.GetItemProperties();
                var validTypes = new[] { typeof(double), typeof(float), typeof(int), typeof(long), typeof(short), typeof(byte), typeof(decimal),
                    typeof(DateTime), typeof(string) };
                if (pds != null)
                {
                    foreach (PropertyDescriptor pd in pds)
                    {
                        if (validTypes.Any(p => p == pd.PropertyType)) res.Add(pd);
                    }
                    if (res.Count <= 0) return null;
                    return res.ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves a string array of the <paramref name="cm"/>'s valid fields names.
        /// </summary>
        /// <param name="cm">The current <see cref="CurrencyManager"/> object.</param>
        /// <returns>String array of valid fields names.</returns>
        internal static string[] GetFieldNames(CurrencyManager cm)
        {
            // Returns null rather than an empty array when no field qualifies.
            List<string> res = new List<string>();
            PropertyDescriptor[] pds = GetValidPropertyDescriptors(cm);
            if (pds != null && pds.Length > 0)
            {
                foreach (PropertyDescriptor pd in pds)
                {
                    res.Add(pd.Name);
                }
            }

            if (res.Count <= 0) return null;
            return res.ToArray();
        }

        /// <summary>
        /// Returns one column per field, or null when no fields are given or the manager has no
        /// rows. Fields are found by name with case ignored. Fields that cannot be found, and
        /// string-typed fields, get a null column.
        /// </summary>
        internal static double[][] GetDataDoubles(CurrencyManager cm, params string[] datafields)
        {
            double[][] result = null;

            if (datafields != null && datafields.Length > 0 &&
                cm != null && cm.List != null && cm.Count > 0)
            {
                PropertyDescriptor[] pdz = null;
                {
                    var lpdz = new List<PropertyDescriptor>();
                    PropertyDescriptorCollection pdColl = cm.GetItemProperties();
                    foreach (var f in datafields)
                        lpdz.Add(pdColl.Find(f, true));
                    pdz = lpdz.ToArray();
                }

                if (pdz != null && pdz.Length > 0)
                {
                    var opsValues = getOpsValues(pdz);
                    result = new double[pdz.Length][];
                    for (int i = 0; i < pdz.Length; i++)
                        result[i] = (pdz[i] == null || opsValues[i] == ops.isString)
                            ? null
                            : new double[cm.Count];
                    var lst = cm.List;
                    // Rows form the outer loop, so each row object is fetched once and every
                    // requested field is read from it.
                    for (int i = 0; i < lst.Count; i++)
                        for (int j = 0; j < pdz.Length; j++)
                        {
                            if (result[j] == null)
                            {
                                // With exactly one field whose column is null, the method returns
                                // at once; with several fields, that column just stays null.
                                if (pdz.Length == 1)
                                    return result;
                            }
                            else
                            {
                                object val = pdz[j].GetValue(lst[i]);
                                double v = double.NaN;
                                // Null and DBNull cells become NaN, so gaps in the data stay gaps
                                // in the chart.
                                if (val == null || val is DBNull)
                                    result[j][i] = double.NaN;
                                else
                                {
                                    switch (opsValues[j])
                                    {
                                        case ops.isDouble:
                                            v =(double)val;
                                            break;
                                        case ops.isConvert:
                                            v = Convert.ToDouble(val);
                                            break;
                                        case ops.isDateTime:
                                            // DateTime values become OLE Automation dates, a day
                                            // count with the time as a fraction, so dates plot on
                                            // a numeric axis.
                                            v = ((DateTime)val).ToOADate();
                                            break;
                                        case ops.isString:
                                            double d;
                                            if (!double.TryParse((string)val, out d))
                                                d = double.NaN;
                                            v = d;
                                            break;
                                        case ops.isNull:
                                        default:
                                            // Any type outside the known kinds becomes NaN for
                                            // every row.
                                            v = double.NaN;
                                            break;
                                    }
                                    result[j][i] = v;
                                }
                            }
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// Same lookup and row loop as GetDataDoubles, but it keeps the raw objects of any property
        /// type: DBNull becomes null and fields that cannot be found give a null column.
        /// </summary>
        internal static object[][] GetDataValues(CurrencyManager cm, params string[] datafields)
        {
            object[][] result = null;

            if (datafields != null && datafields.Length > 0 &&
                cm != null && cm.List != null && cm.Count > 0)
            {
                List<PropertyDescriptor> pdz = new List<PropertyDescriptor>();
                PropertyDescriptorCollection pdColl = cm.GetItemProperties();
                foreach (var f in datafields)
                    pdz.Add(pdColl.Find(f, true));

                if (pdz != null && pdz.Count > 0)
                {
                    result = new object[pdz.Count][];

                    for (int i = 0; i < pdz.Count; i++)
                        result[i] = (pdz[i] == null)
                            ? null
                            : new object[cm.Count];
                    IList lst = cm.List;
                    for (int i = 0; i < lst.Count; i++)
                        for (int j = 0; j < pdz.Count; j++)
                        {
                            var ds = result[j];
                            if (ds != null)
                            {
                                var o = pdz[j].GetValue(lst[i]);
                                result[j][i] = (o == null || o is DBNull) ? null : o;
                            }
                        }
                }
            }
            return result;
        }
    }
}

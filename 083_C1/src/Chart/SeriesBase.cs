using System;

namespace C1.Chart
{
    /// <summary>
    /// The base class for Series.
    /// </summary>
#if ASPNETCORE
    public class SeriesBase : Microsoft.AspNetCore.Components.ComponentBase, ISeries, IStyleProvider
#else
    public class SeriesBase : ISeries, IStyleProvider
#endif
    {
#if ASPNETCORE
        private object parent;
#endif
        protected IAxis _axisX;
        protected IAxis _axisY;
        protected object _itemsSource;
#if ASPNETCORE
        /// <summary>
        /// Blazor supplies this from the enclosing component. Only a FlexChart parent registers the
        /// series, and a parent of any other type is just stored.
        /// </summary>
        [Microsoft.AspNetCore.Components.CascadingParameter]
        private object Parent
        {
            get
            {
                return parent;
            }
            set
            {
                if(parent != value)
                {
                    parent = value;
                    var chart = parent as C1.Blazor.Chart.FlexChart;
                    // The cast goes through object and requires the runtime type to be
                    // C1.Blazor.Chart.Series. Contains keeps a re-cascaded parent from adding the
                    // series twice.
                    if (chart != null && !chart.Series.Contains((C1.Blazor.Chart.Series)(object)this))
                    {
                        chart.Series.Add((C1.Blazor.Chart.Series)(object)this);
                    }
                }
            }
        }
#endif

        private Nullable<ChartType> _chartType;
        /// <summary>
        /// Gets or sets the type of the series.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
#if ASPNETCORE
        [Microsoft.AspNetCore.Components.Parameter]
#endif
        public Nullable<ChartType> ChartType
        {
            get
            {
                // Reads through GetChartType so subclasses can report an effective type, while the
                // setter stores and forwards the raw value.
                return GetChartType();
            }
            set
            {
                if (_chartType != value)
                {
                    _chartType = value;
                    // The axes get the new type too, since plot area, axis limits and steps depend
                    // on it.
                    if (_axisX != null)
                        _axisX.SetChartType(_chartType);
                    if (_axisY != null)
                        _axisY.SetChartType(_chartType);
                    Invalidate();
                }
            }
        }

        private SeriesVisibility _visibility = SeriesVisibility.Visible;
        /// <summary>
        /// Gets or sets the visibility of the series.
        /// </summary>
        [System.ComponentModel.DefaultValue(SeriesVisibility.Visible)]
#if ASPNETCORE
        [Microsoft.AspNetCore.Components.Parameter]
#endif
        public SeriesVisibility Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                // The equality check keeps repeated parameter assignments from Blazor renders from
                // redrawing each time.
                if (_visibility != value)
                {
                    _visibility = value;
                    OnVisibilityChanged();
                }
            }
        }

        /// <summary>
        /// Called when the <see cref="Visibility"/> property changed.
        /// </summary>
        protected virtual void OnVisibilityChanged()
        {
            // Overrides should call the base method, or a visibility change will not redraw.
            Invalidate();
        }

        #region Header and symbols
        /// <summary>
        /// This is what the legend shows, because GetLegendItemName returns it for every index.
        /// </summary>
        private string _name = "";
        /// <summary>
        /// Gets or sets the name of the series to display in legends and tooltips.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
#if ASPNETCORE
        [Microsoft.AspNetCore.Components.Parameter]
#endif
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    Invalidate();
                }
            }
        }

        private int _symbolSize = 10;
        /// <summary>
        /// Gets or sets the size in pixels of the symbols used to render this series.
        /// </summary>
        [System.ComponentModel.DefaultValue(10)]
#if ASPNETCORE
        [Microsoft.AspNetCore.Components.Parameter]
#endif
        public int SymbolSize
        {
            get { return _symbolSize; }
            set
            {
                if (_symbolSize != value)
                {
                    _symbolSize = value;
                    Invalidate();
                }
            }
        }

        private SymbolMarker _symbolMarker = SymbolMarker.Dot;
        [System.ComponentModel.DefaultValue(SymbolMarker.Dot)]
#if ASPNETCORE
        [Microsoft.AspNetCore.Components.Parameter]
#endif
        public SymbolMarker SymbolMarker
        {
            get { return _symbolMarker; }
            set
            {
                if (_symbolMarker != value)
                {
                    _symbolMarker = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region Stacking
        /// <summary>
        /// -1 means no stacking, so a new series starts unstacked.
        /// </summary>
        private int _stackingGroup = -1;
        /// <summary>
        /// Gets or sets the index of this SeriesBase's stacking group. 
        /// SeriesBase objects in the same group are represented as a stack on the chart.       
        /// </summary>
        /// <remarks>
        /// The following groups indices are reserved for library-specific purposes:
        ///     [-1] SeriesBase objects belong to no stacking group. No stacking happens.
        /// </remarks>
        [System.ComponentModel.DefaultValue(0)]
#if ASPNETCORE
        [Microsoft.AspNetCore.Components.Parameter]
#endif
        public int StackingGroup
        {
            get { return _stackingGroup; }
            set
            {
                if (_stackingGroup != value)
                {
                    _stackingGroup = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region Legend & data labels
        private string _legendGroup = "";
        /// <summary>
        /// Gets or sets the name of the legend group, to which this serie is associated.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
#if ASPNETCORE
        [Microsoft.AspNetCore.Components.Parameter]
#endif
        public string LegendGroup
        {
            get { return _legendGroup; }
            set
            {
                if (_legendGroup != value)
                {
                    _legendGroup = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region ISeries
        IAxis ISeries.AxisX
        {
            get { return _axisX; }
        }
        IAxis ISeries.AxisY
        {
            get { return _axisY; }
        }
        IDataLabel ISeries.DataLabel
        {
            get { return null; }
        }
        int ISeries.GetLegendItemLength()
        {
            // The base series gives exactly one legend entry, so the index is ignored by the name,
            // group and style methods.
            return 1;
        }
        string ISeries.GetLegendItemName(int index)
        {
            return Name;
        }
        string ISeries.GetLegendItemGroup(int index)
        {
            return LegendGroup;
        }
        object ISeries.GetLegendItemImageSource(int index, ref _Size imageSize)
        {
            return null;
        }
        _Style ISeries.GetLegendItemStyle(int index)
        {
            // The legend uses the style with a null name, so overriding GetStyle changes the
            // legend as well.
            return GetStyle();
        }
        protected virtual _Style GetStyle(string name = null)
        {
            // Each call returns a new style object here, so changing the result affects no other
            // caller.
            return new _Style() { StrokeThickness = 1 };
        }
        protected virtual object GetItem(int i)
        {
            return null;
        }
        /// <summary>
        /// Gets values for a particular data <paramref name="dim">dimension</paramref>
        /// </summary>
        /// <param name="dim">0 - X, 1 - Y</param>
        public virtual double[] GetValues(int dim)
        {
            // Here there is no data and null is returned, so callers must allow null. Overrides
            // return one array per dimension.
            return null;
        }
        /// <summary>
        /// Gets data type for a particular data <paramref name="dim">dimension</paramref>
        /// </summary>
        /// <param name="dim">0 - X, 1 - Y</param>
        public virtual DataType GetDataType(int dim)
        {
            return DataType.Number;
        }
        IChart ISeries.Chart { get; set; }
        #endregion

        #region IStyleProvider
        _Style IStyleProvider.GetStyle(string name)
        {
            return GetStyle(name);
        }
        object ISeries.GetItem(int i)
        {
            return GetItem(i);
        }

        /// <summary>
        /// DataSource and the bindings do not call Invalidate, so setting them does not redraw on
        /// its own.
        /// </summary>
        object ISeries.DataSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                _itemsSource = value;
            }
        }
        protected string _bindingX = "";
        string ISeries.BindingX
        {
            get
            {
                return _bindingX;
            }
            set
            {
                _bindingX = value;
            }
        }
        protected string _binding = "";
        string ISeries.Binding
        {
            get
            {
                return _binding;
            }
            set
            {
                _binding = value;
            }
        }
        #endregion

        #region IStyleProvider - event
        protected virtual bool HasCustomSymbol
        {
            get
            {
                return true;
            }
        }
        protected virtual bool OnSymbolRendering(IRenderEngine engine, int i, double x, double y)
        {
            // The result is passed straight through ISeries.OnSymbolRendering. The base allows
            // every symbol.
            return true;
        }
        protected virtual void OnSymbolRendered(IRenderEngine engine, int i, double x, double y)
        {
        }
        bool ISeries.HasCustomSymbol
        {
            get { return HasCustomSymbol; }
        }
        bool ISeries.OnSymbolRendering(IRenderEngine engine, int i, double x, double y)
        {
            return OnSymbolRendering(engine, i, x, y);
        }
        void ISeries.OnSymbolRendered(IRenderEngine engine, int i, double x, double y)
        {
            OnSymbolRendered(engine, i, x, y);
        }
        protected virtual bool OnRendering(IRenderEngine engine)
        {
            return true;
        }
        protected virtual void OnRendered(IRenderEngine engine)
        {
        }
        bool ISeries.OnRendering(IRenderEngine engine)
        {
            return OnRendering(engine);
        }
        void ISeries.OnRendered(IRenderEngine engine)
        {
            OnRendered(engine);
        }
        /// <summary>
        /// Empty here. Every setter in this class relies on an override of this method to redraw.
        /// </summary>
        protected virtual void Invalidate()
        {
        }

        /// <summary>
        /// Gets the current chart type to calculate plot area rectangle, axis limits and natural steps.
        /// </summary>
        /// <returns></returns>
        protected virtual Nullable<ChartType> GetChartType()
        {
            // May be null when no type was set for this series.
            return _chartType;
        }
        #endregion

        #region IStyleProvider - HitTest
        protected virtual void SetStyle(_Style style, string name)
        {
        }
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            SetStyle(style, name);
        }
        #endregion

        #region ISeries - GetDataRect
        protected virtual Nullable<_Rect> GetDataRect(_Rect currentRect)
        {
            // null means this series adds no data rectangle.
            return null;
        }
        Nullable<_Rect> ISeries.GetDataRect(_Rect currentRect)
        {
            return GetDataRect(currentRect);
        }
        #endregion
    }
}

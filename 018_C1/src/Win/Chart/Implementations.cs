using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Chart;
using System.Linq;
using C1.Win.Chart;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
    public class RenderNodeEventArgs : C1.Win.Chart.RenderEventArgs
    {
        /// <summary>
        /// Created only by TreeMap for each node render. Coordinates and size are in the engine's
        /// drawing units at render time.
        /// </summary>
        internal RenderNodeEventArgs(C1.Chart.IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
            : base(engine)
        {
            this.Item = item;
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
            this.Depth = depth;
            this.IsTitle = isTitle;
        }
        /// <summary>
        /// Gets the top left x-coordinate of the node rectangle.
        /// </summary>
        [C1Description("RenderNodeEventArgs.X", "Gets the top left x-coordinate of the node rectangle.")]
        public double X { get; private set; }

        /// <summary>
        /// Gets the top left y-coordinate of the node rectangle.
        /// </summary>
        [C1Description("RenderNodeEventArgs.Y", "Gets the top left y-coordinate of the node rectangle.")]
        public double Y { get; private set; }

        /// <summary>
        /// Gets the width of the node rectangle.
        /// </summary>
        [C1Description("RenderNodeEventArgs.Width", "Gets the width of the node rectangle.")]
        public double Width { get; private set; }

        /// <summary>
        /// Gets the height of the node rectangle.
        /// </summary>
        [C1Description("RenderNodeEventArgs.Height", "Gets the height of the node rectangle.")]
        public double Height { get; private set; }

        /// <summary>
        /// Gets the data item of the node.
        /// </summary>
        [C1Description("RenderNodeEventArgs.Item", "Gets the data item of the node.")]
        public object Item { get; private set; }
        /// <summary>
        /// Gets the depth of the node
        /// </summary>
        [C1Description("RenderNodeEventArgs.Depth", "Gets the depth of the node")]
        public int Depth { get; private set; }

        /// <summary>
        /// Gets if the node is a Title node or not
        /// </summary>
        [C1Description("RenderNodeEventArgs.IsTitle", "Gets if the node is a Title node or not")]
        public bool IsTitle { get; private set; }
    }

    /// <summary>
    /// Represents a series that displays the given set of data points in polynomial form.
    /// </summary>
    public class TrendLine : C1.Win.Chart.Series, C1.Chart.IDataLabelProvider
    {
        /// <summary>
        /// Owns the fit. Every property of this series except the data simply forwards to it.
        /// </summary>
        private C1.Chart.TrendLineCalculator _calc;
        /// <summary>
        /// Initializes a new instance of the <see cref="TrendLine"/> class.
        /// </summary>
        public TrendLine()
        {
            _calc = new TrendLineCalculator();
            // Any change to the fit settings repaints, so the setters below need no Invalidate of
            // their own.
            _calc.PropertyChanged += (s, e) => { this.Invalidate(); };
        }
        /// <summary>
        /// Gets or sets the fit type of trend line.
        /// </summary>
        [C1Description("TrendLine.FitType", "Gets or sets the fit type of trend line.")]
        public C1.Chart.FitType FitType
        {
            get
            {
                return _calc.FitType;
            }
            set
            {
                _calc.FitType = value;
            }
        }
        /// <summary>
        /// Gets or sets the order of trend line. The order defines number of terms in polynom equation.
        /// </summary>
        [C1Description("TrendLine.Order", "Gets or sets the order of trend line. The order defines number of terms in polynom equation.")]
        public int Order
        {
            get
            {
                return _calc.Order;
            }
            set
            {
                _calc.Order = value;
            }
        }
        /// <summary>
        /// Gets or sets the sample count for function calculation.
        /// </summary>
        [C1Description("TrendLine.SampleCount", "Gets or sets the sample count for function calculation.")]
        public int SampleCount
        {
            get
            {
                return _calc.SampleCount;
            }
            set
            {
                _calc.SampleCount = value;
            }
        }
        /// <summary>
        /// Gets or sets the minimal x-value.
        /// </summary>
        [C1Description("TrendLine.MinX", "Gets or sets the minimal x-value.")]
        public double MinX
        {
            get
            {
                return _calc.MinX;
            }
            set
            {
                _calc.MinX = value;
            }
        }
        /// <summary>
        /// Gets or sets the maximal x-value.
        /// </summary>
        [C1Description("TrendLine.MaxX", "Gets or sets the maximal x-value.")]
        public double MaxX
        {
            get
            {
                return _calc.MaxX;
            }
            set
            {
                _calc.MaxX = value;
            }
        }
        /// <summary>
        /// Gets the coefficients of equation.
        /// </summary>
        [C1Description("TrendLine.Coefficients", "Gets the coefficients of equation.")]
        public double[] Coefficients
        {
            get
            {
                return _calc.Coeffs;
            }
        }
        /// <summary>
        /// Gets one of the arrays of bound values depending on the dimension index passed to the method.
        /// </summary>
        /// <param name="dim">Index of a data dimension.</param>
        /// <returns>Array of data for given dimension.</returns>
        public override double[] GetValues(int dim)
        {
            // The fit is recomputed on each call from the bound data. Dimension 1 is passed as the
            // x input and dimension 0 as the y input.
            _calc.Calculate(base.GetValues(1), base.GetValues(0));

            // The fitted samples, not the bound points, are what this series plots, so the chart
            // draws the curve.
            if (dim == 0) return _calc.YVals;
            if (dim == 1) return _calc.XVals;
            // Any dimension other than 0 or 1 has no fitted data and yields null.
            return null;
        }

        protected override void OnDataSourceChanged()
        {
            // The cached fit is cleared before the base reacts to the new source, so nothing
            // computed from the old data is reused.
            _calc.ClearCache();
            base.OnDataSourceChanged();
        }

        protected override C1.Chart.ChartType? GetChartType()
        {
            // The fitted samples are always drawn as a line, whatever chart type the parent uses.
            return C1.Chart.ChartType.Line;
        }

        bool C1.Chart.IDataLabelProvider.IsDataLabel(C1.Chart.DataPoint pt)
        {
            // Labels are taken from the raw bound x values, not the fitted samples.
            var xs = base.GetValues(1);
            // A label shows only where a fitted sample's x, rounded to 6 decimals, equals a bound
            // x. For example, 2.0000000004 rounds to 2 and matches a data point at 2, while
            // samples between data points get no label. Bound x values that are not already at 6
            // decimals never match.
            return xs != null && xs.Contains(Math.Round(pt.DataX, 6));
        }
    }


    /// <summary>
    /// Represents a Waterfall series.
    /// </summary>
    public class Waterfall : C1.Win.Chart.Series, C1.Chart.IWaterfall
    {
        #region ctors / dtor
        /// <summary>
        /// Initializes a new instance of the <see cref="Waterfall"/> class.
        /// </summary>
        public Waterfall()
        {
            // Every style repaints the series when changed, so callers can edit the returned style
            // objects in place.
            _helper = new WaterfallHelper(this);
            _startStyle = new ChartStyle();
            _startStyle.PropertyChanged += (s, e) => { this.Invalidate(); };
            _totalStyle = new ChartStyle();
            _totalStyle.PropertyChanged += (s, e) => { this.Invalidate(); };
            _risingStyle = new ChartStyle();
            _risingStyle.PropertyChanged += (s, e) => { this.Invalidate(); };
            _fallingStyle = new ChartStyle();
            _fallingStyle.PropertyChanged += (s, e) => { this.Invalidate(); };
            _intermediateTotalStyle = new ChartStyle();
            _intermediateTotalStyle.PropertyChanged += (s, e) => { this.Invalidate(); };
            _connectorLineStyle = new ChartStyle();
            _connectorLineStyle.PropertyChanged += (s, e) => { this.Invalidate(); };
        }
        #endregion

        #region public APIs
        /// <summary>
        /// Gets or sets a value that determines whether to show connector lines.
        /// </summary>
        [C1Description("Waterfall.ConnectorLines", "Gets or sets a value that determines whether to show connector lines.")]
        public bool ConnectorLines {
            get { return _connectorLines; }
            // The setters here invalidate only on a real change; assigning the same value does not
            // repaint.
            set { if (_connectorLines != value) {
                    _connectorLines = value; Invalidate();
                } }
        }
        /// <summary>
        /// Gets or sets the list of the text labels of the intermediate total bars.
        /// </summary>
        [C1Description("Waterfall.IntermediateTotalLabels", "Gets or sets the list of the text labels of the intermediate total bars.")]
        public IList<string> IntermediateTotalLabels {
            get { return _intermediateTotalLabels; }
            set {
                // This is a reference comparison, so changing items inside the same list does not
                // repaint until the list is assigned again.
                if (_intermediateTotalLabels != value) {
                    _intermediateTotalLabels = value;
                    Invalidate();
                }
            }
        }
        object C1.Chart.IWaterfall.IntermediateTotalLabels { 
            get => _intermediateTotalLabels; 
            // A value that is not an IList<string> is stored as null. Unlike the public setter,
            // this one does not repaint.
            set => _intermediateTotalLabels = value as IList<string>; }

        /// <summary>
        /// Gets or sets the list of the positions of the intermediate total bars.
        /// </summary>
        [C1Description("Waterfall.IntermediateTotalPositions", "Gets or sets the list of the positions of the intermediate total bars.")]
        public IList<int> IntermediateTotalPositions {
            get => _intermediateTotalPositions;
            set
            {
                if (_intermediateTotalPositions != value)
                {
                    _intermediateTotalPositions = value;
                    Invalidate();
                }
            } 
        }
        /// <summary>
        /// Gets or sets a value that determines whether the given data is relative.
        /// </summary>
        [C1Description("Waterfall.RelativeData", "Gets or sets a value that determines whether the given data is relative.")]
        public bool RelativeData {
            get { return _relativeData; }
            set { if (_relativeData != value) {
                    _relativeData = value; Invalidate();
                } }
        }
        /// <summary>
        /// Gets or sets a value that determines whether to show the intermediate total bar.
        /// </summary>
        [C1Description("Waterfall.ShowIntermediateTotal", "Gets or sets a value that determines whether to show the intermediate total bar.")]
        public bool ShowIntermediateTotal {
            get { return _showIntermediateTotal; }
            set { if (_showIntermediateTotal != value) {
                    _showIntermediateTotal = value; Invalidate();
                } }
        }
        /// <summary>
        /// Gets or sets a value that determines whether show total bar.
        /// </summary>
        [C1Description("Waterfall.ShowTotal", "Gets or sets a value that determines whether show total bar.")]
        public bool ShowTotal {
            get { return _showTotal; }
            set { if (_showTotal != value) {
                    _showTotal = value; Invalidate();
                } }
        }
        /// <summary>
        /// Gets or sets the starting data value.
        /// </summary>
        [C1Description("Waterfall.Start", "Gets or sets the starting data value.")]
        public double? Start {
            get { return _start; }
            // Comparing nullable values means going from null to a number, or back, counts as a
            // change.
            set { if (_start != value) {
                    _start = value; Invalidate();
                } }
        }
        /// <summary>
        /// Gets or sets the text label for starting data point.
        /// </summary>
        [C1Description("Waterfall.StartLabel", "Gets or sets the text label for starting data point.")]
        public string StartLabel {
            get { return _startLabel; }
            set { if (_startLabel != value) {
                    _startLabel = value; Invalidate();
                } }
        }
        /// <summary>
        /// Gets or sets the text label for data point representing total value.
        /// </summary>
        [C1Description("Waterfall.TotalLabel", "Gets or sets the text label for data point representing total value.")]
        public string TotalLabel {
            get { return _totalLabel; }
            set { if (_totalLabel != value) {
                    _totalLabel = value; Invalidate();
                } }
        }
        /// <summary>
        /// Gets the style for the data points representing starting values.
        /// </summary>
        [C1Description("Waterfall.StartStyle", "Gets the style for the data points representing starting values.")]
        public ChartStyle StartStyle { get { return _startStyle; } }
        /// <summary>
        /// Gets the style for the data points representing total values.
        /// </summary>
        [C1Description("Waterfall.TotalStyle", "Gets the style for the data points representing total values.")]
        public ChartStyle TotalStyle { get { return _totalStyle; } }
        /// <summary>
        /// Gets the style for the data points representing rising values.
        /// </summary>
        [C1Description("Waterfall.RisingStyle", "Gets the style for the data points representing rising values.")]
        public ChartStyle RisingStyle { get { return _risingStyle; } }
        /// <summary>
        /// Gets the style for the data points representing falling values.
        /// </summary>
        [C1Description("Waterfall.FallingStyle", "Gets the style for the data points representing falling values.")]
        public ChartStyle FallingStyle { get { return _fallingStyle; } }
        /// <summary>
        /// Gets the style for the data points representing intermediate total values.
        /// </summary>
        [C1Description("Waterfall.IntermediateTotalStyle", "Gets the style for the data points representing intermediate total values.")]
        public ChartStyle IntermediateTotalStyle { get { return _intermediateTotalStyle; } }
        /// <summary>
        /// Gets the style of connector lines.
        /// </summary>
        [C1Description("Waterfall.ConnectorLineStyle", "Gets the style of connector lines.")]
        public ChartStyle ConnectorLineStyle { get { return _connectorLineStyle; } }
        #endregion

        #region overrides
        /// <summary>
        /// The helper turns the bound values into the plotted bar values, so callers get the
        /// derived series, not the raw data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] GetValues(int dim)
        {
            var vals = base.GetValues(dim);
            return _helper.GetValues(vals, dim);
        }

        #endregion

        #region explicit interface implementation
        /// <summary>
        /// The series always draws as columns. The setter deliberately ignores its value so the
        /// type cannot change.
        /// </summary>
        C1.Chart.ChartType? C1.Chart.ISeries.ChartType { get => C1.Chart.ChartType.Column; set {  } }

        int C1.Chart.ISeries.GetLegendItemLength()
        {
            return _helper.GetLegendItemsCount();
        }

        string C1.Chart.ISeries.GetLegendItemName(int index)
        {
            return _helper.GetLegendItemName(index);
        }

        _Style C1.Chart.ISeries.GetLegendItemStyle(int index)
        {
            return _helper.GetLegendStyles(index);
        }

        void C1.Chart.IWaterfall.UpdateXItems(List<object> items)
        {
            _helper.UpdateXItems(items);
        }

        double[] C1.Chart.IWaterfall.GetYValues()
        {
            return _helper.GetYValues();
        }
        bool C1.Chart.IWaterfall.IsIntermediateTotal(int index)
        {
            return _helper.IsIntermediateTotal(index);
        }
        #endregion

        #region implementations

        /// <summary>
        /// Each named waterfall part returns null until its style has a fill or a stroke, which
        /// leaves that part to default styling. Unknown names go to the base series style.
        /// </summary>
        protected override _Style GetStyle(string name = null)
        {
            if(name == "Start")
            {
                if (!IsCustomStyle(StartStyle))
                    return null;
                return StartStyle.ToStyle();
            }
            else if (name == "Total")
            {
                if (!IsCustomStyle(TotalStyle)) 
                    return null;
                return TotalStyle.ToStyle();
            }
            else if (name == "IntermediateTotal")
            {
                if (!IsCustomStyle(IntermediateTotalStyle)) 
                    return null;
                return IntermediateTotalStyle.ToStyle();
            }
            else if (name == "Rising")
            {
                if (!IsCustomStyle(RisingStyle)) 
                    return null;
                return RisingStyle.ToStyle();
            }
            else if (name == "Falling")
            {
                if (!IsCustomStyle(FallingStyle)) 
                    return null;
                return FallingStyle.ToStyle();
            }
            else if (name == "ConnectorLine")
            {
                if (!IsCustomStyle(ConnectorLineStyle)) 
                    return null;
                return ConnectorLineStyle.ToStyle();
            }
            return base.GetStyle(name);
        }

        private bool IsCustomStyle(ChartStyle style)
        {
            // A style with only other properties set still counts as not custom.
            return style != null && (style.Fill != null || style.Stroke != null);
        }

        /// <summary>
        /// Incoming styles are copied into the existing style objects rather than replacing them,
        /// so the repaint handlers attached in the constructor stay in place.
        /// </summary>
        protected override void SetStyle(_Style style, string name)
        {
            if (name == "Start")
            {
                this.StartStyle.FromStyle(style);
            }
            else if (name == "Total")
            {
                this.TotalStyle.FromStyle(style);
            }
            else if (name == "IntermediateTotal")
            {
                this.IntermediateTotalStyle.FromStyle(style);
            }
            else if (name == "Rising")
            {
                this.RisingStyle.FromStyle(style);
            }
            else if (name == "Falling")
            {
                this.FallingStyle.FromStyle(style);
            }
            else if (name == "ConnectorLine")
            {
                this.ConnectorLineStyle.FromStyle(style);
            }
            else
            {
                base.SetStyle(style, name);
            }
        }
        #endregion

        private bool _connectorLines;
        private bool _relativeData;
        private bool _showIntermediateTotal;
        private bool _showTotal;
        private double? _start;
        private IList<string> _intermediateTotalLabels;
        private IList<int> _intermediateTotalPositions;

        private ChartStyle _startStyle;
        private ChartStyle _totalStyle;
        private ChartStyle _risingStyle;
        private ChartStyle _fallingStyle;
        private ChartStyle _intermediateTotalStyle;
        private ChartStyle _connectorLineStyle;

        private WaterfallHelper _helper;
        /// <summary>
        /// These are the default labels for the first and last bars, used until a caller sets
        /// others.
        /// </summary>
        private string _startLabel = "Start";
        private string _totalLabel = "Total";
    }
}

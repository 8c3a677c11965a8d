using System;
using System.Collections.Generic;
using C1.Chart;

namespace C1.Win.Document.FlexChart
{
    /// <summary>
    /// A chart holds two axes, a series collection and a data label, and lets a lazily created
    /// ChartRenderer do layout, drawing and hit testing.
    /// </summary>
    public class Chart : ChartBase, IChart, IChartBase, IStyleProvider, IPalette, IBrushConverter
    {
        private const bool c_DefRotated = false;
        private const C1.Chart.Stacking c_DefStacking = C1.Chart.Stacking.None;
        private const ChartType c_DefChartType = ChartType.Column;

        private Axis _axisX;
        private Axis _axisY;
        private DataLabel _dataLabel = new DataLabel();
        private ChartOptions _options = new ChartOptions();
        private C1.Win.Interop.Thickness _plotMargin;
        private bool _rotated;
        private C1.Chart.Stacking _stacking;
        private ChartType _chartType;


        private SeriesCollection _series;
        private List<object> _xItems;

        private ChartRenderer _renderer;
        private List<IPlotArea> _plotAreas = new List<IPlotArea>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Chart"/> class.
        /// </summary>
        public Chart()
        {
            // Owner is set on each child so its style lookups can fall back to the chart's styles.
            _axisX = new Axis { Owner = this };
            _axisY = new Axis { Owner = this };
            _series = new SeriesCollection { Owner = this };
            _dataLabel = new DataLabel { Owner = this };
        }

        /// <summary>
        /// Created once and then reused, so PlotRect and HitTest reflect the most recent
        /// RenderChart call.
        /// </summary>
        internal ChartRenderer Renderer
        {
            get
            {
                if (_renderer == null)
                {
                    _renderer = new ChartRenderer(this);
                }
                return _renderer;
            }
        }

        internal override C1.Chart.HitTestInfo HitTest(double x, double y)
        {
            return Renderer.HitTest(new _Point(x, y));
        }

        internal override void DrawInt(GraphicsRenderEngine gre, double width, double height)
        {
            Renderer.RenderChart(this, gre, width, height);
        }

        #region Properties

        /// <summary>
        /// Gets a reference to the <see cref="Axis"/> object that defines the horizontal axis for <see cref="Chart"/>.
        /// </summary>
        public Axis AxisX
        {
            get { return _axisX; }
        }

        /// <summary>
        /// Gets a reference to the <see cref="Axis"/> object that defines the vertical axis for <see cref="Chart"/>.
        /// </summary>
        public Axis AxisY
        {
            get { return _axisY; }
        }

        /// <summary>
        /// Gets properties which can configure how labels for data points are represented visually.
        /// </summary>
        public DataLabel DataLabel
        {
            get { return _dataLabel; }
        }

        /// <summary>
        /// Gets properties of <see cref="Chart"/> control.
        /// </summary>
        public ChartOptions Options
        {
            get { return _options; }
        }

        /// <summary>
        /// Gets or sets the Plot Area margin.
        /// </summary>
        /// <remarks>
        /// Zero is treated as default.
        /// </remarks>
        public C1.Win.Interop.Thickness PlotMargin
        {
            get
            {
                return _plotMargin;
            }
            set
            {
                _plotMargin = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether <see cref="Chart"/> should plot series
        /// with rotated axes.
        /// </summary>
        public bool Rotated
        {
            get
            {
                return _rotated;
            }
            set
            {
                _rotated = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether and how series are layered in
        /// <see cref="Chart"/>.
        /// </summary>
        public C1.Chart.Stacking Stacking
        {
            get
            {
                return _stacking;
            }
            set
            {
                _stacking = value;
            }
        }

        /// <summary>
        /// Gets or sets the default chart type.
        /// </summary>
        public ChartType ChartType
        {
            get
            {
                return _chartType;
            }
            set
            {
                _chartType = value;
            }
        }

        /// <summary>
        /// Gets a reference to ISeriesCollection.
        /// </summary>
        public SeriesCollection Series
        {
            get { return _series; }
        }

        /// <summary>
        /// Gets or sets a list of objects that represent the labels to be displayed along X axis.
        /// </summary>
        public List<object> XItems
        {
            get
            {
                return _xItems;
            }
            set
            {
                _xItems = value;
            }
        }

        #endregion Properties

        #region IChart implementation
        List<IAxis> IChart.GetAxes()
        {
            return new List<IAxis> { _axisX, _axisY };
        }

        _Rect IChart.GetPlotRect()
        {
            return Renderer.PlotRect;
        }

        /// <summary>
        /// Plot margins are held in twips and converted to chart units; a side set to zero becomes
        /// NaN, which tells the renderer to size that side itself.
        /// </summary>
        _Margin IChart.GetPlotMargin()
        {
            return new _Margin
            {
                Left = _plotMargin.Left == 0 ? double.NaN : ToChartUnits(_plotMargin.Left),
                Top = _plotMargin.Top == 0 ? double.NaN : ToChartUnits(_plotMargin.Top),
                Right = _plotMargin.Right == 0 ? double.NaN : ToChartUnits(_plotMargin.Right),
                Bottom = _plotMargin.Bottom == 0 ? double.NaN : ToChartUnits(_plotMargin.Bottom)
            };

        }

        /// <summary>
        /// A Bar chart is a column chart with its axes swapped, so Rotated is inverted for Bar: a
        /// Bar with Rotated false renders rotated.
        /// </summary>
        bool IChart.IsRotated()
        {
            return ChartType == ChartType.Bar ? !Rotated : Rotated;
        }

        List<object> IChart.GetXItems()
        {
            return _xItems;
        }

        /// <summary>
        /// The renderer asks for options by name; funnel options are fixed and any unrecognized
        /// name returns null.
        /// </summary>
        object IChart.GetOption(string name)
        {
            switch (name)
            {
                case "ClusterSize": return Options.ClusterSize;
                case "InterpolateNulls": return Options.InterpolateNulls;
                case "BubbleMinSize": return Options.BubbleMinSize;
                case "BubbleMaxSize": return Options.BubbleMaxSize;
                case "FunnelNeckWidth": return .2;
                case "FunnelNeckHeight": return .2;
                case "FunnelType": return FunnelChartType.Default;
                case "HistogramNormalCurve": return Options.HistogramNormalCurve;
                case "HistogramBinWidth": return Options.HistogramBinWidth;
                case "HistogramAppearance": return Options.HistogramAppearance;
                case "HistogramCumulativeMode": return Options.HistogramCumulativeMode;
            }
            return null;
        }

        void IChart.OnRenderingData(IRenderEngine engine)
        {
        }

        /// <summary>
        /// Series are added through the Series collection, not created by the renderer.
        /// </summary>
        ISeries IChart.CreateSeries()
        {
            throw new NotSupportedException();
        }

        ChartType IChart.ChartType
        {
            get
            {
                return _chartType;
            }
            set
            {
                _chartType = value;
            }
        }

        C1.Chart.Stacking IChart.Stacking
        {
            get
            {
                return _stacking;
            }
            set
            {
                _stacking = value;
            }
        }

        IAxis IChart.AxisX
        {
            get { return _axisX; }
        }

        IAxis IChart.AxisY
        {
            get { return _axisY; }
        }

        IDataLabel IChart.DataLabel
        {
            get
            {
                return _dataLabel;
            }
        }

        IList<ISeries> IChart.Series
        {
            get
            {
                return _series;
            }
            // The collection is owned by the chart and cannot be replaced.
            set { throw new NotSupportedException(); }
        }

        ISeries IChart.SelectedSeries
        {
            get { return null; }
        }

        #endregion IChart implementation

        #region render label

        void IChart.OnLabelRendered(IRenderEngine engine, string text, ISeries series, int index, double x, double y)
        {
        }

        /// <summary>
        /// Returning true lets every label render with its text and position unchanged.
        /// </summary>
        bool IChart.OnLabelRendering(IRenderEngine engine, ref string text, ISeries series, int index, ref double x, ref double y)
        {
            return true;
        }

        #endregion render label

        IList<IPlotArea> IChart.GetPlotAreas()
        {
            return _plotAreas;
        }

    }

}

/*
 * Lays out and draws a whole chart, and afterwards answers hit tests against what was drawn.
 * RenderChart works in a fixed order. It forms a provisional plot rectangle from the margins and
 * binds the x items. It then has the shared DataInfo analyse the series, lets the main plotter
 * (and the financial and spline rules) adjust the data limits, and pushes those limits into the
 * axes. Next it draws the titles, lays out the legend, axes and plot area (as one area or as a
 * grid of plot areas), and draws the axes, series, data labels and legend. The plotters, hit
 * tester, plot rectangle and x-binding lists are kept between passes, and the plotters all share
 * one DataInfo. HitTest reads the rectangles and hit areas recorded by the latest render.
 */
using C1.Chart.Plotters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart
{
	/// <summary>
	/// Contains the engine-agnostic part of chart rendering code,
	/// the engine specific implementations are left in subclasses.
	/// 
	/// ChartRenderer object is per-chart and holds mutable state needed
	/// to process layout and plotting operations. Fine to keep persistent
	/// between rendering cycles (as opposed to object with constant methods).
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class ChartRenderer : ChartRendererBase
	{
		#region Fields

		/// <summary>
		/// Assigned from the chart argument at the start of every RenderChart call; the layout,
		/// plotter selection and hit-test methods all read it.
		/// </summary>
		protected IChart _chart;

		/// <summary>
		/// One DataInfo instance is passed to every plotter the lazy properties create, so analysis
		/// done in RenderChart is visible to whichever plotter draws a series.
		/// </summary>
		protected DataInfo _dataInfo = new DataInfo();
		/// <summary>
		/// Holds the margin-inset rectangle early in RenderChart and is then replaced by Layout
		/// with the area inside the axes; HitTest and the axis-origin placement read the final
		/// value.
		/// </summary>
		private _Rect _plotRect;

		// renderers for various ChartTypes
		Plotters.LinePlotter _linePlotter;
		Plotters.AreaPlotter _areaPlotter;
		Plotters.ColumnPlotter _columnPlotter;
		Plotters.BubblePlotter _bubblePlotter;
		Plotters.FinancialPlotter _financialPlotter;
		Plotters.WaterfallPlotter _waterfallPlotter;
		Plotters.FunnelPlotter _funnelPlotter;
		Plotters.BoxWhiskerPlotter _boxWhiskerPlotter;
		Plotters.HistogramPlotter _histogramPlotter;

		/// <summary>
		/// Created on first access of the HitTester property; RenderData clears it each pass and
		/// hands it to plotters, while the HitTest overloads read the field directly and treat null
		/// as "nothing rendered yet".
		/// </summary>
		HitTester _hitTester;

		/// <summary>
		/// The data type BindX inferred from the last numeric or date item; RenderChart falls back
		/// to it when DataInfo reports no x data type.
		/// </summary>
		DataType? _xDataType;
		/// <summary>
		/// After BindX at most one of these two lists keeps entries: _xvals when every item
		/// converted to a number, _xlabels otherwise.
		/// </summary>
		List<double> _xvals = new List<double>();
		List<string> _xlabels = new List<string>();

		/// <summary>
		/// Draws data labels after the series, using the hit areas the plotters recorded.
		/// </summary>
		LabelRenderer _labelRenderer;
		/// <summary>
		/// Largest SymbolSize seen in the last RenderData pass; HitTest widens the plot rectangle
		/// by this amount so symbols that overhang its edges can still be hit.
		/// </summary>
		int symSize;

		#endregion Fields


		#region Construction and cleanup

		/// <summary>
		/// Only the label renderer is created here; the chart used for rendering is taken from the
		/// RenderChart argument.
		/// </summary>
		public ChartRenderer(IChart chart)
		{
			_labelRenderer = new LabelRenderer(chart,this);
		}

		#endregion Construction and cleanup

		/// <summary>
		/// Gets the area occupied by all plot area.
		/// </summary>
		public _Rect PlotRect
		{
			get
			{
				return _plotRect;
			}
		}

		public DataInfo DataInfo
		{
			get
			{
				return _dataInfo;
			}
		}

		/// <summary>
		/// Each plotter property creates its plotter on first use from the current _chart and the
		/// shared _dataInfo, then reuses it on later passes; ClearPlotters resets only the plotters
		/// that already exist.
		/// </summary>
		protected Plotters.LinePlotter LinePlotter
		{
			get
			{
				if (_linePlotter == null)
				{
					_linePlotter = new Plotters.LinePlotter(_chart, _dataInfo);
				}
				return _linePlotter;
			}
		}

		protected Plotters.AreaPlotter AreaPlotter
		{
			get
			{
				if (_areaPlotter == null)
				{
					_areaPlotter = new Plotters.AreaPlotter(_chart, _dataInfo);
				}
				return _areaPlotter;
			}
		}

		protected Plotters.ColumnPlotter ColumnPlotter
		{
			get
			{
				if (_columnPlotter == null)
				{
					_columnPlotter = new Plotters.ColumnPlotter(_chart, _dataInfo);
				}
				return _columnPlotter;
			}
		}
		protected Plotters.HistogramPlotter HistogramPlotter
		{
			get
			{
				if (_histogramPlotter == null)
				{
					_histogramPlotter = new Plotters.HistogramPlotter(_chart, _dataInfo);
				}
				return _histogramPlotter;
			}
		}

		protected Plotters.BubblePlotter BubblePlotter
		{
			get
			{
				if (_bubblePlotter == null)
				{
					_bubblePlotter = new Plotters.BubblePlotter(_chart, _dataInfo);
				}
				return _bubblePlotter;
			}
		}

		protected Plotters.FinancialPlotter FinancialPlotter
		{
			get
			{
				if (_financialPlotter == null)
				{
					_financialPlotter = new Plotters.FinancialPlotter(_chart, _dataInfo);
				}
				return _financialPlotter;
			}
		}

		protected Plotters.WaterfallPlotter WaterfallPlotter
		{
			get
			{
				if (_waterfallPlotter == null)
				{
					_waterfallPlotter = new Plotters.WaterfallPlotter(_chart, _dataInfo);
				}
				return _waterfallPlotter;
			}
		}

		protected Plotters.FunnelPlotter FunnelPlotter
		{
			get
			{ 
				if (_funnelPlotter == null)
				{
					_funnelPlotter = new Plotters.FunnelPlotter(_chart, _dataInfo);
				}
				return _funnelPlotter;
			}
		}

		protected Plotters.BoxWhiskerPlotter BoxWhiskerPlotter
		{
			get
			{
				if (_boxWhiskerPlotter == null)
				{
					_boxWhiskerPlotter = new Plotters.BoxWhiskerPlotter(_chart, _dataInfo);
				}
				return _boxWhiskerPlotter;
			}
		}
		/// <summary>
		/// Because RenderData touches this property, the hit tester always exists after the first
		/// render.
		/// </summary>
		public HitTester HitTester
		{
			get
			{
				if (_hitTester == null)
				{
					_hitTester = new HitTester(_chart);
				}
				return _hitTester;
			}
		}

		/// <summary>
		/// Render a full chart.
		/// Exception: exceptions happening in particular series will be suppressed to allow other series to render (when possible).
		/// </summary>
		/// <param name="chart">Chart object providing all data and drawing functions.</param>
		/// <param name="engine">Rendering engine that performs the actual drawing.</param>
		/// <param name="w">Chart width</param>
		/// <param name="h">Chart height</param>
		public void RenderChart(IChart chart, IRenderEngine engine, double w, double h)
		{
			// Renders with no offset, so the chart occupies the rectangle from (0,0) to (w,h).
			RenderChart(chart, engine, 0, 0, w, h);
		}

		/// <summary>
		/// Render a full chart.
		/// Exception: exceptions happening in particular series will be suppressed to allow other series to render (when possible).
		/// </summary>
		/// <param name="chart">Chart object providing all data and drawing functions.</param>
		/// <param name="engine">Rendering engine that performs the actual drawing.</param>
		/// <param name="x">Horizontal offset when rendering the chart.</param>
		/// <param name="y">Vertical offset when rendering the chart.</param>
		/// <param name="w">Chart width</param>
		/// <param name="h">Chart height</param>
		public override void RenderChart(IChartBase chart, IRenderEngine engine, double x, double y, double w, double h)
		{
			// 0. Prepare Data, PlotRect, temporary structures
			_chartBase = _chart = chart as IChart;

			// Kept for Layout, which turns explicit right and bottom plot margins into positions
			// measured from the full chart size.
			_Size size = new _Size(w, h);

			// 1. Calculate plot area
			var margin = chart.GetMargin();
			// Margins are applied before the offset, e.g. w=400, h=300 and margins of 10 on each
			// side give (10,10,380,280); x=5, y=5 then move it to (15,15,380,280).
			_Rect rect = new _Rect(
				margin.Left,
				margin.Top,
				w - margin.Left - margin.Right,
				h - margin.Top - margin.Bottom);

			// offset rect by x, y
			rect.Left += x;
			rect.Top += y;

			// Provisional value only; Layout later replaces it with the rectangle left after
			// titles, legend and axes.
			_plotRect = rect;

			// 2. Analyse data of chart and prepare plotters
			bool rotated = _chart.IsRotated();
			var stacking = _chart.Stacking;

			var axisX = _chart.AxisX;
			var axisY = _chart.AxisY;

			var seriesList = _chart.Series;

			// When any series is a histogram, BindX(true) only empties the x lists, so DataInfo
			// analyses the series without item x values.
			if (seriesList.Any(s => RenderUtils.IsHistogram(s.ChartType) || RenderUtils.IsRangedHistogram(s.ChartType)))
			{
				BindX(true);

			}
			else
			{
				BindX(); // binds the items source data to the _xvals and _xlabels.
			}

			_dataInfo.InitGroupData(seriesList);
			// Item x values are passed only when BindX kept some; the last two flags tell the
			// analysis that an axis is logarithmic (LogBase > 0).
			_dataInfo.Analyse(seriesList, rotated, stacking, _xvals != null && _xvals.Count > 0 ? _xvals : null, axisX.LogBase > 0, axisY.LogBase > 0);

			// Rebinding after the analysis restores the x lists for the axes when either axis uses
			// group names, including after a histogram pass emptied them.
			if (!string.IsNullOrEmpty(_chart.AxisX.GroupNames) || !string.IsNullOrEmpty(_chart.AxisY.GroupNames))
			{
				BindX(false); // binds the items source data to the _xvals and _xlabels.
			}

			// The rectangle encodes ranges rather than geometry: Left/Width are the x range and
			// Top/Height the y range, e.g. x 0..10 and y 5..50 give (0,5,10,45); when rotated this
			// becomes (5,0,45,10).
			_Rect limits = new _Rect(_dataInfo.getMinX(), _dataInfo.getMinY(), _dataInfo.getMaxX() - _dataInfo.getMinX(), _dataInfo.getMaxY() - _dataInfo.getMinY());
			if (rotated)
			{
				limits = new _Rect(limits.Top, limits.Left, limits.Height, limits.Width);
			}

			// With a null series, GetPlotter picks the waterfall or box-whisker plotter if any
			// series needs it, otherwise the plotter for the chart-level type; the instance
			// survives the ClearPlotters call that follows.
			var plotter = GetPlotter(null); // required to extract the stacking flag
			ClearPlotters();

			// give the plotter a chance to adjust limits (e.g. Waterfall chart has two layouts depending on whether values are stacked)
			limits = plotter.AdjustLimits(limits);

			// All lines and curves are treated by the same Plotter, but we need them
			// to be in separate Entity types for generality
			bool isCandlestick = false;
			bool isSplineChart = false;
			foreach (var ser in seriesList)
			{
				switch (ser.ChartType)
				{
					case ChartType.Candlestick:
					case ChartType.HighLowOpenClose:
						isCandlestick = true;
						break;
					case ChartType.Spline:
					case ChartType.SplineSymbols:
					case ChartType.SplineArea:
						isSplineChart = true;
						break;
				}
			}
			// Financial series mixed into another chart type still need the financial plotter's
			// extra room; the property creates that plotter if it does not exist yet.
			if (isCandlestick && plotter != FinancialPlotter)
			{
				limits = FinancialPlotter.AdjustLimits(limits);
			}

			// Spline limits are added only when spline series are mixed into a chart whose own
			// type name does not start with "Spline" (Spline, SplineSymbols, SplineArea).
			if (isSplineChart)
			{
				if (!_chart.ChartType.ToString().StartsWith("Spline"))
				{
					limits = LinePlotter.AdjustSplineLimits(limits);
				}
			}

			// In a rotated chart the horizontal axis shows y values, so AxisX gets the y type and
			// the swapped range, while AxisY gets the x type and the bound labels and values.
			if (rotated)
			{
				DataType? xType = _dataInfo.GetDataTypeX();
				if (xType == null)
					xType = _xDataType;
				axisX.UpdateActualLimits(_dataInfo.GetDataTypeY(), limits.Left, limits.Right);
				axisY.UpdateActualLimits(xType, limits.Top, limits.Bottom, _xlabels, _xvals);
			}
			else
			{
				var xType = _dataInfo.GetDataTypeX();
				if (xType == null)
					xType = _xDataType;

				axisX.UpdateActualLimits(xType, limits.Left, limits.Right, _xlabels, _xvals);
				axisY.UpdateActualLimits(_dataInfo.GetDataTypeY(), limits.Top, limits.Bottom);
			}

			// 3. Apply layout to locate chart sections
			var style = ((IStyleProvider)chart).GetStyle(null);
			if (style != null)
			{
				if (style.Font != null)
				{
					engine.SetFont(style.Font);
				}
			}

			// Header then footer each take their band from the rectangle and return what is left
			// for the legend, axes and plot area.
			rect = DrawTitle(engine, rect, _chart.Header, false);
			rect = DrawTitle(engine, rect, _chart.Footer, true);

			var axes = _chart.GetAxes();
			// Auxiliary axes need their limits before Layout measures their labels.
			UpdateAuxAxes(axes, rotated);

			// Chooses grid layout when plot areas are defined; afterwards _plotRect and every axis
			// rectangle are final.
			Layout(engine, rect, size);

			// 4. Render chart
			plotter.AdjustLayout();

			_chart.OnRendering(engine, w, h);

			// Axes are drawn either below the series or, with the AxesOnTop option or a histogram
			// chart, after them so they stay visible.
			bool hasAxes = HasAxes();
			bool isHistogram = RenderUtils.IsHistogram(_chart.ChartType) || RenderUtils.IsRangedHistogram(_chart.ChartType);
			bool axesOnTop = (_chart.GetOption("AxesOnTop") as bool?) == true || isHistogram; // Ensure Axes are visible above the Histogram

			if (hasAxes && !axesOnTop)
			{
				RenderAxes(engine, axes);
			}

			_chart.OnRenderingData(engine);
			RenderData(_chart, engine, plotter);

			if (hasAxes && axesOnTop)
			{
				RenderAxes(engine, axes);
			}

			// Drawn after the series and axes so labels sit on top, using hit areas filled during
			// RenderData.
			RenderDataLabels(engine);

			// 5. Render legend
			var legend = _chart.Legend;
			// The legend is rendered in both cases; with no position it gets Position.None and the
			// rectangle left from the last measurement.
			if (legend.Position != Position.None)
			{
				legend.Render(engine, _legendPosition, _legendRect);
			}
			else
			{
				legend.Render(engine, Position.None, _legendRect);
			}

			chart.OnRendered(engine, w, h);
		}

		/// <summary>
		/// The first series' own chart type decides when it is set, otherwise the chart type does;
		/// only Funnel hides the axes.
		/// </summary>
		private bool HasAxes()
		{
			var seriesList = _chart.Series;
			if (seriesList.Count > 0 && seriesList[0].ChartType.HasValue)
			{
				return seriesList[0].ChartType != ChartType.Funnel;
			}
			return _chart.ChartType != ChartType.Funnel;
		}

		/// <summary>
		/// Measure all components and layout them out in plot rect.
		/// </summary>
		/// <param name="engine"></param>
		/// <param name="rect">Empty area within chart that should be used for layout calculations.</param>
		/// <param name="size">Layout size, typically chart dimensions.</param>
		internal virtual void Layout(IRenderEngine engine, _Rect rect, _Size size)
		{
			// The legend's space is removed first, so the axes and plot area are fitted into what
			// remains.
			if (_chart.Legend.Position != Position.None)
			{
				rect = MeasureLegend(engine, _chart.Legend, rect);
			}

			if (_chart.GetPlotAreas().Count > 0)
			{
				layoutMultiple(engine, rect, size);
			}
			else
			{
				layoutSingle(engine, rect, size);
			}
		}

		/// <summary>
		/// Renders every axis in the list, auxiliary axes included, each into the rectangle
		/// assigned by the last layout.
		/// </summary>
		internal virtual void RenderAxes(IRenderEngine engine, IList<IAxis> axes)
		{
			int count = axes.Count;
			for (int i = 0; i < count; ++i)
			{
				axes[i].Render(engine);
			}
		}

		#region Implementation

		/// <summary>
		/// Only plotters that already exist are cleared, so a chart type never used creates no
		/// plotter here.
		/// </summary>
		protected virtual void ClearPlotters()
		{
			// Clear previous chart layout for chart to be re-created

			if (_linePlotter != null)
				_linePlotter.Clear();

			if (_areaPlotter != null)
				_areaPlotter.Clear();

			if (_columnPlotter != null)
				_columnPlotter.Clear();

			if (_bubblePlotter != null)
				_bubblePlotter.Clear();

			if (_financialPlotter != null)
				_financialPlotter.Clear();

			if (_waterfallPlotter != null)
				_waterfallPlotter.Clear();

			if (_funnelPlotter != null)
				_funnelPlotter.Clear();

			if (_boxWhiskerPlotter != null)
				_boxWhiskerPlotter.Clear();

			if (_histogramPlotter != null)
				_histogramPlotter.Clear();
		}

		/// <summary>
		/// Clears old hit areas, then asks each visible series' own plotter to draw it while
		/// recording new areas in the shared hit tester.
		/// </summary>
		private void RenderData(IChart chart, IRenderEngine engine, Plotters.IPlotter plotter)
		{
			if (this.HitTester != null)
			{
				this.HitTester.Clear();
			}

			var ac = chart as IAnimatedChart;
			// An animating chart supplies its own series list, which may differ from chart.Series
			// during the animation.
			var seriesList = ac == null ? chart.Series : ac.GetSeries();

			var sortedSeriesList = seriesList;

			// Reset every pass and taken over all series, hidden ones too, so HitTest's tolerance
			// follows the largest symbol in the list.
			symSize = 0;
			for (int i = 0; i < sortedSeriesList.Count; ++i)
			{
				var ser = sortedSeriesList[i];

				symSize = Math.Max(symSize, ser.SymbolSize);
				// Selected per series, so mixed chart types use different plotters; this call also
				// sets that plotter's Flags just before PlotSeries uses them.
				var p = GetPlotter(ser);
				if (IsVisible(ac, ser))
				{
					// A false return skips drawing but still calls OnRendered, so the start and
					// end notifications stay paired for every visible series.
					if (ser.OnRendering(engine))
					{
						p.HitTester = this.HitTester;
						p.PlotSeries(engine, ser);
					}
					ser.OnRendered(engine);
				}
			}
		}

		/// <summary>
		/// An animation may show a series whatever its setting; otherwise only Visible and Plot are
		/// drawn, and Legend and Hidden are skipped.
		/// </summary>
		private bool IsVisible(IAnimatedChart ac, ISeries ser)
		{
			if (ac != null && ac.IsAnimating && ac.IsVisible(ser))
			{
				return true;
			}
			return ser.Visibility == SeriesVisibility.Visible || ser.Visibility == SeriesVisibility.Plot;
		}

		/// <summary>
		/// Defaults to ignoring lines and invisible visuals.
		/// </summary>
		public HitTestInfo HitTest(_Point pt)
		{
			return HitTest(pt, false, false);
		}

		/// <summary>
		/// Hit test the full geometry of chart including axes, legend and title.
		/// </summary>
		/// <param name="pt">Point in chart coordinates to perform hit testing on.</param>
		/// <param name="testLines">Hit Testing should be performed on lines.</param>
		/// <param name="isHitTestVisible">Hit testing should be performed on all visual including transparent ones.</param>
		/// <returns>HitTestInfo describing part of chart hit.</returns>
		public virtual HitTestInfo HitTest(_Point pt, bool testLines, bool isHitTestVisible)
		{
			if (_chart == null)
				return null;

			// Checks run in a fixed order (header, footer, legend, then the plot region), and the
			// first rectangle containing the point decides the element.
			HitTestInfo info = new HitTestInfo(_chart, pt, ChartElement.None);

			if (_headerRect.Contains(pt.X, pt.Y))
			{
				info.ChartElement = ChartElement.Header;
			}
			else if (_footerRect.Contains(pt.X, pt.Y))
			{
				info.ChartElement = ChartElement.Footer;
			}
			else if (_legendRect.Contains(pt.X, pt.Y))
			{
				info.ChartElement = ChartElement.Legend;
				// A legend item index is treated as a series index; values outside the series list
				// leave the info without series data.
				int index = _chart.Legend.HitTest(pt.X, pt.Y);
				if (index >= 0 && index < _chart.Series.Count)
				{
					info.SetData(_chart.Series[index], -1);
				}
			}
			else
			{
				// A NaN coordinate passes its bounds test, so only the other dimension is checked;
				// e.g. plot left 50 and symSize 10 accept x from 40.
				bool xok = double.IsNaN(pt.X) || ((pt.X >= _plotRect.Left - symSize) && pt.X <= (_plotRect.Right + symSize));
				bool yok = double.IsNaN(pt.Y) || ((pt.Y >= _plotRect.Top - symSize) && pt.Y <= (_plotRect.Bottom + symSize));
				if (_hitTester != null && xok && yok)
				{
					// A data point found here is kept even when the axis checks below set the
					// element to an axis or the chart area.
					var result = _hitTester.HitTest(pt, testLines, isHitTestVisible);
					if (result != null && result.Area != null)
					{
						info.SetDataPoint(result.Area.Tag as DataPoint);
						info.Distance = result.Distance;
					}
				}
				// Main axis rectangles are checked before the plot rectangle, so a point inside
				// both reports the axis.
				if (_chart.AxisX.Rect.Contains(pt.X, pt.Y))
				{
					info.ChartElement = ChartElement.AxisX;
					info.Axis = _chart.AxisX;
				}
				else if (_chart.AxisY.Rect.Contains(pt.X, pt.Y))
				{
					info.ChartElement = ChartElement.AxisY;
					info.Axis = _chart.AxisY;
				}
				else if (_plotRect.Contains(pt.X, pt.Y))
				{
					info.ChartElement = ChartElement.PlotArea;
				}
				else
				{
					info.ChartElement = ChartElement.ChartArea;

					// check if mouse is over axe of auxillary plot
					var axes = _chart.GetAxes();
					// Axes from index 2 on are searched, the same range UpdateAuxAxes treats as
					// auxiliary; the first match sets both the axis and its element type.
					for (var i = 2; i < axes.Count; i++)
					{
						if (axes[i].Rect.Contains(pt.X, pt.Y))
						{
							info.Axis = axes[i];
							info.ChartElement = info.Axis.AxisType == AxisType.X ? ChartElement.AxisX : ChartElement.AxisY;
							break;
						}
					}
				}
			}
			return info;
		}

		/// <summary>
		/// Hit test the specific series from the chart with given data index.
		/// </summary>
		/// <param name="pt">Point in chart coordinates to perform hit testing on.</param>
		/// <param name="seriesIndex">Hit Testing should be performed on particular series.</param>
		/// <param name="testLines">Hit Testing should be performed on lines.</param>
		/// <returns>HitTestInfo describing part of chart hit.</returns>
		public HitTestInfo HitTest(_Point pt, int seriesIndex, bool testLines = false)
		{
			// Returns null when there is no chart, nothing has been rendered, or the series has no
			// hit area at the point.
			if (_chart != null
				&& _hitTester != null)
			{
				var result = _hitTester.HitTestSeries(pt, seriesIndex, testLines);
				if (result != null && result.Area != null)
				{
					var info = new HitTestInfo(_chart, pt, ChartElement.None);
					info.SetDataPoint(result.Area.Tag as DataPoint);
					info.Distance = result.Distance;
					return info;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the plotter able to draw a particular chart, or null if not found.
		/// </summary>
		protected virtual Plotters.IPlotter GetPlotter(ISeries series = null)
		{
			// Priority is waterfall, then box-whisker, then histogram series, then chart type;
			// with a null series, a single waterfall or box-whisker series anywhere makes that the
			// chart's main plotter.
			if (series is IWaterfall ||
				(series == null && _chart.Series.Any(s => s is IWaterfall)))
			{
				return WaterfallPlotter;
			}

			if (series is IBoxWhisker ||
				(series == null && _chart.Series.Any(s => s is IBoxWhisker)))
			{
				return BoxWhiskerPlotter;
			}

			if (series is IHistogramSeries)
			{
				return HistogramPlotter;
			}

			// The series' own type wins when set; otherwise the chart-level type is used.
			ChartType chartType = (series == null || !series.ChartType.HasValue) ? _chart.ChartType : (ChartType)series.ChartType;
			return GetPlotter(chartType);
		}

		protected Plotters.IPlotter GetPlotter(ChartType chartType)
		{
			// return a ready to use instance of a IPlotter
			// capable of drawing the specific ChartType

			Plotters.IPlotter plt = null;
			// Plotters are shared instances, so the Flags set here stay until the next call; the
			// caller must use the returned plotter before asking for another type. Types not
			// listed return null.
			switch (chartType)
			{
				case ChartType.Line:
					plt = LinePlotter;
					LinePlotter.Flags = PlotterFlags.Lines;
					break;

				case ChartType.Scatter:
					plt = LinePlotter;
					LinePlotter.Flags = PlotterFlags.Symbols;
					break;

				case ChartType.LineSymbols:
					plt = LinePlotter;
					LinePlotter.Flags = PlotterFlags.Symbols | PlotterFlags.Lines;
					break;

				case ChartType.Area:
					plt = AreaPlotter;
					AreaPlotter.Flags = PlotterFlags.None;
					break;

				case ChartType.Spline:
					plt = LinePlotter;
					LinePlotter.Flags = PlotterFlags.Lines | PlotterFlags.Splines;
					break;

				case ChartType.SplineSymbols:
					plt = LinePlotter;
					LinePlotter.Flags = PlotterFlags.Symbols | PlotterFlags.Lines | PlotterFlags.Splines;
					break;

				case ChartType.SplineArea:
					plt = AreaPlotter;
					AreaPlotter.Flags = PlotterFlags.Lines | PlotterFlags.Splines;
					break;

				case ChartType.Step:
					plt = LinePlotter;
					LinePlotter.Flags = PlotterFlags.Lines | PlotterFlags.Step;
					break;

				case ChartType.StepSymbols:
					plt = LinePlotter;
					LinePlotter.Flags = PlotterFlags.Symbols | PlotterFlags.Lines | PlotterFlags.Step;
					break;

				case ChartType.StepArea:
					plt = AreaPlotter;
					AreaPlotter.Flags = PlotterFlags.Lines | PlotterFlags.Step;
					break;

				// Column and Bar share one plotter with no flags set here.
				case ChartType.Column:
					plt = ColumnPlotter;
					break;

				case ChartType.Bar:
					plt = ColumnPlotter;
					break;

				case ChartType.Histogram:
				case ChartType.RangedHistogram:
					plt = HistogramPlotter;
					break;

				case ChartType.Bubble:
					plt = BubblePlotter;
					break;

				case ChartType.Candlestick:
					plt = FinancialPlotter;
					FinancialPlotter.Flags = PlotterFlags.Candle;
					break;

				case ChartType.HighLowOpenClose:
					plt = FinancialPlotter;
					FinancialPlotter.Flags = PlotterFlags.None;
					break;

				case ChartType.Funnel:
					plt = FunnelPlotter;
					break;
			}
			return plt;
		}

		/// <summary>
		/// Uses two passes over the axes. The first measures each axis, narrows the anno_* bounds
		/// by axes placed outside the plot, and keeps left/right (or top/bottom) half a label width
		/// inside the ends. The plot rectangle is then fixed from these bounds or explicit plot
		/// margins and its background is drawn. The second pass places each axis beside the plot
		/// rectangle or at its origin value.
		/// </summary>
		private void layoutSingle(IRenderEngine engine, _Rect rect, _Size size)
		{
			double cw = rect.Width;
			double ch = rect.Height;

			// Axis thickness is capped at 75% of the perpendicular size: for a 400x300 area an X
			// axis is at most 225 thick and a Y axis at most 300.
			_Size xSizeMax = new _Size(cw, ch * 0.75);
			_Size ySizeMax = new _Size(ch, cw * 0.75);

			// determine principal axes sizes and plot rect
			double left, top, right, bottom;
			double anno_left, anno_top, anno_right, anno_bottom;

			left = 0;
			top = 0;
			right = cw;
			bottom = ch;

			anno_left = 0;
			anno_top = 0;
			anno_right = cw;
			anno_bottom = ch;

			var xAxes = _chart.GetAxes();
			for (int i = 0; i < xAxes.Count; ++i)
			{
				var ax = xAxes[i];

				double v = ax.Origin;

				if (ax.AxisType == AxisType.X)
				{
					double h = ax.GetHeight(engine, cw);
					if (h > xSizeMax.Height)
						h = xSizeMax.Height;

					ax.DesiredSize = new _Size(xSizeMax.Width, h);
					// Set only when the origin lies strictly inside the other axis' range; the
					// second pass reads HasOrigin to choose origin placement.
					bool showOrigin = ax.HasOrigin = !double.IsNaN(v)
						&& (v > _chart.AxisY.GetMin())
						&& (v < _chart.AxisY.GetMax());

					var pos = ax.Position;
					if (pos == Position.Auto)
						pos = Position.Bottom;
					if (pos == Position.Bottom)
					{
						// Half the annotation width keeps the first and last labels inside, e.g.
						// 40-wide labels move left to at least 20 and right to at most cw-20.
						left = Math.Max(left, ax.AnnoSize.Width * 0.5);

						right = Math.Min(right, cw - ax.AnnoSize.Width * 0.5);

						if (showOrigin)
						{
							// allow overlapping for axis with origin
							double cv = _convertY(v, anno_top, anno_bottom);
							// With an origin only the part of the axis hanging below the bottom is
							// reserved, e.g. anno_bottom 300, origin at 280 and height 30 reserve
							// 10.
							anno_bottom -= Math.Max(0, (cv + h) - anno_bottom);
						}
						else
						{
							anno_bottom -= h;
						}
					}
					else if (pos == Position.Top)
					{
						left = Math.Max(left, ax.AnnoSize.Width * 0.5);

						right = Math.Min(right, cw - ax.AnnoSize.Width * 0.5);

						if (showOrigin)
						{
							// allow overlapping for axis with origin
							double cv = _convertY(v, anno_top, anno_bottom);
							// Mirrors the bottom case: with anno_top 0, origin at 20 and height
							// 30, only 10 is reserved.
							anno_top += Math.Max(0, anno_top - (cv - h));
						}
						else
						{
							// leave room for axis
							anno_top += h;
						}
					}
				}
				else if (ax.AxisType == AxisType.Y)
				{
					// For Y axes GetHeight returns thickness measured against the area height;
					// that value is capped and used as the reserved width.
					double w = ax.GetHeight(engine, ch);
					if (w > ySizeMax.Height)
						w = ySizeMax.Height;

					ax.DesiredSize = new _Size(ySizeMax.Width, w);
					bool showOrigin = ax.HasOrigin = !double.IsNaN(v)
						&& (v > _chart.AxisX.GetMin())
						&& (v < _chart.AxisX.GetMax());

					var pos = ax.Position;
					if (pos == Position.Auto)
						pos = Position.Left;
					if (pos == Position.Left)
					{
						top = Math.Max(top, ax.AnnoSize.Height * 0.5);

						bottom = Math.Min(bottom, ch - ax.AnnoSize.Height * 0.5);

						if (showOrigin)
						{
							// allow overlapping for axis with origin
							double cv = _convertX(v, anno_left, anno_right);
							anno_left += Math.Max(0, anno_left - (cv - w));
						}
						else
						{
							anno_left += w;
						}
					}
					else if (pos == Position.Right)
					{
						top = Math.Max(top, ax.AnnoSize.Height * 0.5);

						bottom = Math.Min(bottom, ch - ax.AnnoSize.Height * 0.5);

						if (showOrigin)
						{
							// allow overlapping for axis with origin
							double cv = _convertX(v, anno_left, anno_right);
							anno_right -= Math.Max(0, (cv + w) - anno_right);
						}
						else
						{
							// leave room for axis
							anno_right -= w;
						}
					}
				}
			}

			// set plot rect: use layout rect but limit with plot rect if presented
			var plotMargin = _chart.GetPlotMargin();
			// An explicit plot margin is an absolute distance from the chart edge (right and
			// bottom are taken from size); otherwise the tighter measured bound is shifted by the
			// layout rect's offset.
			if (!double.IsNaN(plotMargin.Left))
			{
				anno_left = left = plotMargin.Left;
			}
			else
			{
				anno_left = left = Math.Max(anno_left, left) + rect.Left;
			}
			if (!double.IsNaN(plotMargin.Right))
			{
				anno_right = right = size.Width - plotMargin.Right;
			}
			else
			{
				anno_right = right = Math.Min(anno_right, right) + rect.Left;
			}
			if (!double.IsNaN(plotMargin.Top))
			{
				anno_top = top = plotMargin.Top;
			}
			else
			{
				anno_top = top = Math.Max(anno_top, top) + rect.Top;

				// Labels drawn above points need headroom when no X axis sits on top: the height
				// of "0" in the label font plus 8.
				if (_chart.DataLabel != null
					&& _chart.DataLabel.Position == LabelPosition.Top
					&& _chart.AxisX.Position != Position.Top)
				{
					// Reserve some space for data labels that are sticking from the top border.
					var style = ((IStyleProvider)_chart.DataLabel).GetStyle(null);
					engine.SetFont(style.Font);
					var size2 = engine.MeasureString("0");
					anno_top = top = Math.Max(top, size2.Height + 8);
				}
			}
			if (!double.IsNaN(plotMargin.Bottom))
			{
				anno_bottom = bottom = size.Height - plotMargin.Bottom;
			}
			else
			{
				anno_bottom = bottom = Math.Min(anno_bottom, bottom) + rect.Top;
			}

			// The plot size never drops below 1, even when axes and margins use up the whole area.
			cw = Math.Max(1, right - left);
			ch = Math.Max(1, bottom - top);
			_plotRect = new _Rect(left, top, cw, ch);

			// The plot background is drawn during layout, so it ends up beneath the axes and
			// series drawn later.
			var pStyle = ((IStyleProvider)_chart).GetStyle("Plot");
			if (pStyle != null)
			{
				if (pStyle.Fill != null || pStyle.Stroke != null)
				{
					engine.SetStroke(pStyle.Stroke);
					engine.SetStrokeThickness(pStyle.StrokeThickness);
					engine.SetStrokePattern(pStyle.StrokePattern);

					engine.SetFill(pStyle.Fill);
					engine.DrawRect(left, top, cw, ch);
				}
			}

			// now just run through all axes and layout in the available area
			for (int i = 0; i < xAxes.Count; ++i)
			{
				var ax = xAxes[i];
				double v = ax.Origin;

				if (ax.AxisType == AxisType.X)
				{
					_Rect axisRect = new _Rect();

					var pos = ax.Position;
					if (pos == Position.Auto)
						pos = Position.Bottom;
					// An axis without origin, or with Position.None, goes outside the plot;
					// anno_bottom/anno_top move outward after each one, so several axes on one
					// side stack, and None gets a 1-high rect at the top.
					if (!ax.HasOrigin || pos == Position.None)
					{
						if (pos == Position.Bottom)
						{
							axisRect = new _Rect(left, anno_bottom, cw, ax.DesiredSize.Height);
							anno_bottom += ax.DesiredSize.Height;
						}
						else if (pos == Position.Top)
						{
							axisRect = new _Rect(left, anno_top - ax.DesiredSize.Height, cw, ax.DesiredSize.Height);
							anno_top -= ax.DesiredSize.Height;
						}
						else
						{
							axisRect = new _Rect(left, anno_top, cw, 1);
						}
					}
					else
					{
						// At its origin the axis sits at the pixel of the origin value inside the
						// final plot rectangle, and reserved space grows only by what hangs
						// outside.
						double cy = _convertY(v, _plotRect.Top, _plotRect.Bottom);
						if (pos == Position.Bottom)
						{
							axisRect = new _Rect(left, cy, cw, ax.DesiredSize.Height);
							anno_bottom += Math.Max(0, axisRect.Bottom - _plotRect.Bottom);
						}
						else if (pos == Position.Top)
						{
							axisRect = new _Rect(left, cy - ax.DesiredSize.Height, cw, ax.DesiredSize.Height);
							anno_top -= Math.Max(0, _plotRect.Top - axisRect.Top);
						}

					}

					ax.Layout(axisRect, _plotRect);
				}
				else if (ax.AxisType == AxisType.Y)
				{
					_Rect axisRect = new _Rect();

					var pos = ax.Position;
					if (pos == Position.Auto)
						pos = Position.Left;
					if (!ax.HasOrigin || pos == Position.None)
					{
						if (pos == Position.Left)
						{
							// Y axis rectangles take the length (ch) as the third argument and the
							// thickness as the fourth, the same length-then-thickness order as
							// DesiredSize; left axes stack outward from anno_left.
							axisRect = new _Rect(anno_left - ax.DesiredSize.Height, top, ch, ax.DesiredSize.Height);
							anno_left -= ax.DesiredSize.Height;
						}
						else if (pos == Position.Right)
						{
							axisRect = new _Rect(anno_right, top, ch, ax.DesiredSize.Height);
							anno_right += ax.DesiredSize.Height;
						}
						else
						{
							axisRect = new _Rect(anno_left, top, ch, 1);
						}
					}
					else
					{
						// Holds an x pixel despite its name: the Y axis is placed at the
						// horizontal position of its origin value.
						double cy = _convertX(v, _plotRect.Left, _plotRect.Right);

						if (pos == Position.Left)
						{
							axisRect = new _Rect(cy - ax.DesiredSize.Height, top, ch, ax.DesiredSize.Height);
							anno_left -= ax.DesiredSize.Height;
						}
						else if (pos == Position.Right)
						{
							axisRect = new _Rect(cy, top, ch, ax.DesiredSize.Height);
							anno_right += ax.DesiredSize.Height;
						}
					}

					ax.Layout(axisRect, _plotRect);
				}
			}
		}

		/// <summary>
		/// Returns false when either bound is NaN, because the difference is then NaN.
		/// </summary>
		private bool ShowAxis(IAxis axis)
		{
			double minValue = axis.GetMin();
			return !double.IsNaN(axis.GetMax() - minValue);
		}

		/// <summary>
		/// Puts X axes into columns and Y axes into rows according to their plot area's Column and
		/// Row; axes with no matching plot area go to column or row 0. Bounds are measured per
		/// group and intersected into one plot rectangle. PlotAreaHelper splits its width and
		/// height, then each column's X axes and each row's Y axes are laid out and the plot areas
		/// get their column extent and row extent.
		/// </summary>
		private void layoutMultiple(IRenderEngine engine, _Rect rect, _Size size)
		{
			double cw = rect.Width;
			double ch = rect.Height;

			// 1. prepare auxiliary structures - groups of axes and plot areas

			var xgroups = new List<_AreaDef>();
			var ygroups = new List<_AreaDef>();

			var axes = _chart.GetAxes();
			int nAxes = axes.Count;

			// get the plot area definitions
			IList<IPlotArea> plotAreas = _chart.GetPlotAreas();

			// map for out laid axies
			Dictionary<IAxis, _Rect> layoutedAxies = new Dictionary<IAxis, _Rect>();

			// group axes
			for (int i = 0; i < nAxes; ++i)
			{
				var ax = axes[i];

				// try to locate the plot area for the given axis
				var pa = GetPlotArea(plotAreas, ax.PlotAreaName);
				if (ax.AxisType == AxisType.X)
				{
					// axis X assumes the column
					int column = pa != null ? pa.Column : 0;
					// Grows the list to fit the index, e.g. column 2 on an empty list adds three
					// groups.
					while (xgroups.Count <= column)
					{
						xgroups.Add(new _AreaDef());
					}
					xgroups[column].Axes.Add(ax);
				}
				else if (ax.AxisType == AxisType.Y)
				{
					// axis Y assumes the row
					int row = pa != null ? pa.Row : 0;
					while (ygroups.Count <= row)
					{
						ygroups.Add(new _AreaDef());
					}
					ygroups[row].Axes.Add(ax);
				}
			}

			int cols = xgroups.Count;
			int rows = ygroups.Count;

			// Here axis thickness is capped at 30% of the perpendicular size rather than the 75%
			// of the single layout.
			_Size xSizeMax = new _Size(cw, 0.3 * ch);
			_Size ySizeMax = new _Size(ch, 0.3 * cw);

			double left = 0;
			double top = 0;
			double right = cw;
			double bottom = ch;

			// determine boundaries for x axes
			for (int col = 0; col < cols; ++col)
			{
				var xdef = xgroups[col];
				xdef.right = cw;
				xdef.bottom = ch;

				for (int i = 0; i < xdef.Axes.Count; ++i)
				{
					var ax = xdef.Axes[i];
					if (ShowAxis(ax))
					{
						double h = ax.GetHeight(engine, ax.AxisType == AxisType.X ? cw : ch);
						if (h > xSizeMax.Height)
							h = xSizeMax.Height;

						_Size axSize = new _Size(xSizeMax.Width, h);
						ax.DesiredSize = axSize;

						// Only the outermost column reserves half a label width at its end, since
						// inner columns meet other columns.
						if (col == 0)
						{
							xdef.left = Math.Max(xdef.left, ax.AnnoSize.Width * 0.5);
						}

						if (col == cols - 1)
						{
							xdef.right = Math.Min(xdef.right, cw - ax.AnnoSize.Width * 0.5);
						}

						if (ax.Position == Position.Bottom)
						{
							xdef.bottom -= size.Height;
						}
						else if (ax.Position == Position.Top)
						{
							xdef.top += size.Height;
						}

					}
				}
			}

			// determine boundaries for y axes
			for (int row = 0; row < rows; ++row)
			{
				var ydef = ygroups[row];
				ydef.right = cw;
				ydef.bottom = ch;

				for (int i = 0; i < ydef.Axes.Count; ++i)
				{
					var ax = ydef.Axes[i];

					if (ShowAxis(ax))
					{
						_Size axSize = new _Size(ySizeMax.Width,
							ax.GetHeight(engine, ax.AxisType == AxisType.X ? cw : ch));
						if (axSize.Height > ySizeMax.Height)
							axSize.Height = ySizeMax.Height;

						ax.DesiredSize = axSize;

						if (row == 0)
						{
							ydef.top = Math.Max(ydef.top, ax.AnnoSize.Width * 0.5);
						}

						if (row == rows - 1)
						{
							ydef.bottom = Math.Min(ydef.bottom, ch - ax.AnnoSize.Width * 0.5);
						}

						if (ax.Position == Position.Left)
						{
							ydef.left += size.Height;
						}
						else if (ax.Position == Position.Right)
						{
							ydef.right -= size.Height;
						}
					}
				}
			}

			// find common boundaries
			double l = 0;
			double t = 0;
			double r = cw;
			double b = ch;

			for (int col = 0; col < cols; ++col)
			{
				var xdef = xgroups[col];
				l = Math.Max(l, xdef.left);
				t = Math.Max(t, xdef.top);
				r = Math.Min(r, xdef.right);
				b = Math.Min(b, xdef.bottom);
			}

			for (int row = 0; row < rows; ++row)
			{
				var ydef = ygroups[row];
				l = Math.Max(l, ydef.left);
				t = Math.Max(t, ydef.top);
				r = Math.Min(r, ydef.right);
				b = Math.Min(b, ydef.bottom);
			}

			// determine plot rect: limited when user-defined, layouted otherwise
			var plotMargin = _chart.GetPlotMargin();
			// Same margin rule as the single layout: explicit margins are absolute, otherwise the
			// measured bound is shifted by the layout rect's offset.
			if (!double.IsNaN(plotMargin.Left))
			{
				left = l = plotMargin.Left;
			}
			else
			{
				l = left = Math.Max(left, l) + rect.Left;
			}
			if (!double.IsNaN(plotMargin.Right))
			{
				right = r = size.Width - plotMargin.Right;
			}
			else
			{
				r = right = Math.Min(right, r) + rect.Left;
			}
			if (!double.IsNaN(plotMargin.Top))
			{
				top = t = plotMargin.Top;
			}
			else
			{
				t = top = Math.Max(top, t) + rect.Top;
			}
			if (!double.IsNaN(plotMargin.Bottom))
			{
				bottom = b = size.Height - plotMargin.Bottom;
			}
			else
			{
				b = bottom = Math.Min(bottom, b) + rect.Top;
			}

			cw = Math.Max(1, right - left);
			ch = Math.Max(1, bottom - top);
			_plotRect = new _Rect(left, top, cw, ch);
			_Rect plotRect = _plotRect;

			// render plot background by the way
			var pStyle = ((IStyleProvider)_chart).GetStyle("Plot");
			if (pStyle != null)
			{
				if (pStyle.Fill != null || pStyle.Stroke != null)
				{
					engine.SetStroke(pStyle.Stroke);
					engine.SetStrokeThickness(pStyle.StrokeThickness);
					engine.SetStrokePattern(pStyle.StrokePattern);

					engine.SetFill(pStyle.Fill);
					engine.DrawRect(left, top, plotRect.Width, plotRect.Height);
				}
			}

			// layout sub-charts
			double cl = left;
			// Each column gets a width from PlotAreaHelper, and cl advances by that width so
			// columns tile the plot from left to right.
			var cw2 = PlotAreaHelper.CalculateWidths(_plotRect.Width, cols, plotAreas);
			for (int col = 0; col < cols; ++col)
			{
				bottom = b;
				top = t;

				// bind all required axes to the column
				var coldef = xgroups[col];
				double cwidth = cw2[col];
				for (int i = 0; i < coldef.Axes.Count; ++i)
				{
					var ax = coldef.Axes[i];
					// The rectangle an X axis maps data into is its column's slice over the full
					// plot height.
					_Rect plotRect2 = new _Rect(cl, plotRect.Top, cwidth, plotRect.Height);

					_Rect rc = new _Rect();
					if (ax.Position == Position.Bottom || ax.Position == Position.Auto)
					{
						rc = new _Rect(cl, bottom, cwidth, ax.DesiredSize.Height);
						bottom += ax.DesiredSize.Height;
					}
					else if (ax.Position == Position.Top)
					{
						rc = new _Rect(cl, top - ax.DesiredSize.Height, cwidth, ax.DesiredSize.Height);
						top -= ax.DesiredSize.Height;
					}
					// Records the rectangle each axis was laid out against; the row pass looks
					// axes up in this map before falling back to the first column's width.
					layoutedAxies[ax] = plotRect2;
					ax.Layout(rc, plotRect2);
				}

				// layout the corresponding plot area
				var plotArea = plotAreas.FirstOrDefault(a => a.Column == 0);
				for (int i = 0; i < plotAreas.Count; i++)
				{
					var pa = plotAreas[i];
					if (pa.Column == col)
					{
						// Only left and width are set here; top and height are filled in by the
						// row pass.
						pa.Rect = new _Rect(cl, pa.Rect.Top, cwidth, pa.Rect.Height);
					}
					else if (pa.Column >= cols && col == 0 && plotArea != null)
					{
						// bind all remaining plotAreas to the first column
						pa.Rect = plotArea.Rect;
					}
				}

				cl += cwidth;
			}

			double ct = t;
			var ch2 = PlotAreaHelper.CalculateHeights(_plotRect.Height, rows, plotAreas);
			for (int row = 0; row < rows; ++row)
			{
				left = l;
				right = r;

				// bind all required axes to the row
				var rowdef = ygroups[row];
				double cheight = ch2[row];
				// Rows reaching past the plot bottom (1 pixel of tolerance) get empty layouts,
				// e.g. bottom 300, ct 250 and height 60 give 309 > 300, so that row is skipped but
				// ct still advances.
				if (ct + cheight - 1 > _plotRect.Bottom)
				{
					// auxillary plot area is beyond the plot area, just skip this row
					foreach (var ax in rowdef.Axes)
					{
						ax.Layout(_Rect.Empty, _Rect.Empty);
					}
					ct += cheight;
					continue;
				}

				for (int i = 0; i < rowdef.Axes.Count; ++i)
				{
					var ax = rowdef.Axes[i];
					_Rect plotRect2 = new _Rect(plotRect.Left, ct, plotRect.Width, cheight);

					if (layoutedAxies.ContainsKey(ax))
					{
						plotRect2.Left = layoutedAxies[ax].Left;
						plotRect2.Width = layoutedAxies[ax].Width;
					}
					else if (cw2 != null && cw2.Length > 0)
					{
						plotRect2.Width = cw2[0];
					}

					_Rect rc = new _Rect();

					if (ax.Position == Position.Left || ax.Position == Position.Auto)
					{
						// Left Y axes stack outward from the plot's left edge and right ones from
						// its right edge, each one as thick as its DesiredSize.
						rc = new _Rect(left - ax.DesiredSize.Height, ct, cheight, ax.DesiredSize.Height);
						left -= ax.DesiredSize.Height;
					}
					else if (ax.Position == Position.Right)
					{
						rc = new _Rect(right, ct, cheight, ax.DesiredSize.Height);
						right += ax.DesiredSize.Height;
					}

					layoutedAxies[ax] = plotRect2;
					ax.Layout(rc, plotRect2);
				}

				// locate the corresponding plot area
				var plotArea = plotAreas.FirstOrDefault(a => a.Row == 0);
				for (int i = 0; i < plotAreas.Count; i++)
				{
					var pa = plotAreas[i];

					if (pa.Row == row)
					{
						// After both passes each plot area has its column's horizontal extent and
						// its row's vertical extent.
						pa.Rect = new _Rect(pa.Rect.Left, ct, pa.Rect.Width, cheight);
					}
					else if (pa.Row >= rows && row == 0 && plotArea != null)
					{
						// bind all remaining plotAreas to the first row
						pa.Rect = plotArea.Rect;
					}
				}

				ct += cheight;
			}
		}

		/// <summary>
		/// Holds the axes of one column or row with the bounds they leave for the plot; left and
		/// top start at 0, and right and bottom are set to the area size before use.
		/// </summary>
		class _AreaDef
		{
			private List<IAxis> _axes = new List<IAxis>();

			public List<IAxis> Axes { get { return _axes; } }

			public double left;
			public double right;
			public double top;
			public double bottom;
		}

		/// <summary>
		/// Returns the first plot area whose Name equals the axis' name, or null when none does.
		/// </summary>
		private IPlotArea GetPlotArea(IList<IPlotArea> list, string name)
		{
			return list.FirstOrDefault(a => a.Name == name);
		}

		#endregion

		#region DataLabel


		/// <summary>
		/// Must run after RenderData, because the labels are placed using the areas the plotters
		/// recorded in the hit tester.
		/// </summary>
		private void RenderDataLabels(IRenderEngine engine)
		{
			_labelRenderer.RenderDataLabels(engine, _hitTester);
		}

		#endregion

		#region Bind axis X data with categories (String[]) or binding members (Number or DateTime)

		/// <summary>
		/// Each double, DateTime (as OA date) or Int64, Int32, Int16, Decimal or Byte item becomes
		/// a number, and every item also gets a label (null stays null). If every item converted,
		/// only values are kept; otherwise only labels. For [1, 2, "x"], two of three convert, so
		/// labels "1", "2", "x" are kept and _xDataType stays Number. Empty items leave both lists
		/// empty.
		/// </summary>
		private void BindX(bool cleanup = false)
		{
			_xDataType = null;
			_xlabels.Clear();
			_xvals.Clear();

			if (cleanup)
				return;

			var items = _chart.GetXItems();
			if (items != null)
			{
				int count = items.Count;
				for (int i = 0; i < count; ++i)
				{
					var x = items[i];
					if (x is double)
					{
						_xvals.Add((double)x);
						_xDataType = DataType.Number;
					}
					else if (x is DateTime)
					{
						_xvals.Add(DataUtils.ToOADate((DateTime)x));
						_xDataType = DataType.Date;
					}
					else if (x is Int64 ||
							x is Int32 ||
							x is Int16 ||
							x is Decimal ||
							x is Byte)
					{
						_xvals.Add(System.Convert.ToDouble(x));
						_xDataType = DataType.Number;
					}
					_xlabels.Add(x == null ? null : x.ToString());
				}
				if (_xvals.Count == count)
				{
					_xlabels.Clear();
				}
				else
				{
					_xvals.Clear();
				}
			}
		}

		#endregion

		/// <summary>
		/// Updates limits of all atillary axies.
		/// </summary>
		private void UpdateAuxAxes(List<IAxis> axes, bool isRotated)
		{
			// Axes from index 2 on get limits only from the series that reference them as AxisX or
			// AxisY; Hidden and Legend series are ignored.
			for (var i = 2; i < axes.Count; i++)
			{
				var axis = axes[i];
				var seriesList = new List<ISeries>();
				for (var j = 0; j < _chart.Series.Count; j++)
				{
					var ser = _chart.Series[j];
					if (ser.AxisX == axis || ser.AxisY == axis)
					{
						seriesList.Add(ser);
					}
				}

				var mnv = double.NaN;
				var mxv = double.NaN;
				for (var j = 0; j < seriesList.Count; j++)
				{
					var ser = seriesList[j];
					if (ser.Visibility == SeriesVisibility.Hidden
						|| ser.Visibility == SeriesVisibility.Legend)
					{
						continue;
					}
					var plotter = GetPlotter(ser) as Plotters.IPlotter;
					// Column and line plotters may widen the raw data rectangle; other plotters
					// use it unchanged.
					var limits = (plotter is Plotters.ColumnPlotter || plotter is Plotters.LinePlotter)
						? plotter.AdjustLimits(DataUtils.GetDataRect(ser))
						: DataUtils.GetDataRect(ser);
					// Empty data rectangles add nothing; the horizontal range is used when the
					// axis runs along x (X unrotated or Y rotated), the vertical range otherwise.
					if (limits != _Rect.Empty)
					{
						if ((axis.AxisType == AxisType.X && !isRotated)
						|| (axis.AxisType == AxisType.Y && isRotated))
						{
							if (double.IsNaN(mnv)
								|| limits.Left < mnv)
							{
								mnv = limits.Left;
							}
							if (double.IsNaN(mxv)
								|| limits.Right > mxv)
							{
								mxv = limits.Right;
							}
						}
						else
						{
							if (double.IsNaN(mnv) || limits.Top < mnv)
								mnv = limits.Top;
							if (double.IsNaN(mxv) || limits.Bottom > mxv)
								mxv = limits.Bottom;
						}
					}
				}
				// The first attached series decides the data type, queried with 1 for an X axis
				// and 0 for a Y axis; an axis with no series gets Number and NaN limits.
				if (seriesList.Count > 0)
				{
					int axisIndex = axis.AxisType == AxisType.X ? 1 : 0;
					DataType type = seriesList[0].GetDataType(axisIndex);
					axes[i].UpdateActualLimits(type, mnv, mxv);
				}
				else
				{
					axes[i].UpdateActualLimits(DataType.Number, mnv, mxv);
				}
			}
		}

		/// <summary>
		/// Transform a point from data coordinates to pixel coordinates.
		/// </summary>
		public virtual _Point Convert(_Point pt, IAxis ax, IAxis ay)
		{
			// Each coordinate is converted by its own axis, so a point can be mapped through any
			// pair of main or auxiliary axes.
			return new _Point(ax.Convert(pt.X), ay.Convert(pt.Y));
		}

		/// <summary>
		/// Linear map of the main X axis range onto [left, right], e.g. min 0, max 100, left 50,
		/// right 450 and x 25 give 150, or 350 when reversed.
		/// </summary>
		private double _convertX(double x, double left, double right)
		{
			// transform single X like ScaleTransform
			IAxis ax = _chart.AxisX;
			if (ax.Reversed)
				return right - (right - left) * (x - ax.GetMin()) / (ax.GetMax() - ax.GetMin());
			else
				return left + (right - left) * (x - ax.GetMin()) / (ax.GetMax() - ax.GetMin());
		}

		/// <summary>
		/// Unreversed, the minimum maps to bottom and the maximum to top, e.g. top 0, bottom 200,
		/// range 0..10 and y 5 give 100.
		/// </summary>
		private double _convertY(double y, double top, double bottom)
		{
			// transform single Y like ScaleTransform
			IAxis ay = _chart.AxisY;
			if (ay.Reversed)
				return top + (bottom - top) * (y - ay.GetMin()) / (ay.GetMax() - ay.GetMin());
			else
				return bottom - (bottom - top) * (y - ay.GetMin()) / (ay.GetMax() - ay.GetMin());
		}

		/// <summary>
		/// Takes data binding and template and returns the complete tooltip content.
		/// </summary>
		public virtual string GetContent(HitTestInfo hti, string binding, string template, ChartType chartType)
		{
			// A default template is built only when none is given. The series' Binding overrides
			// the argument, the series name becomes a first line, Bubble charts show the first two
			// bindings, and Candlestick or HighLowOpenClose charts show four as H, L, O and C.
			// Anything else shows {y}. For a bubble series named "Sales" with bindings a and b,
			// the template is "Sales\n{a} ({b})".
			ISeries msr = hti.Series;
			if (msr != null)
			{
				if (string.IsNullOrEmpty(template))
				{
					binding = string.IsNullOrEmpty(msr.Binding)
						? binding
						: msr.Binding;
					var bindings = DataUtils.SplitBindings(binding);
					var nBindings = bindings?.Length ?? 0;
					template = string.IsNullOrEmpty(msr.Name)
						? ""
						: msr.Name + "\n";
					if (nBindings >= 2 && chartType == ChartType.Bubble)
					{
						template += "{" + bindings[0];
						template += "} ({" + bindings[1] + "})";
					}
					else if (nBindings >= 4
						&& (chartType == ChartType.Candlestick
						|| chartType == ChartType.HighLowOpenClose))
					{
						template += "H: {" + bindings[0];
						template += "}\n";
						template += "L: {" + bindings[1];
						template += "}\n";
						template += "O: {" + bindings[2];
						template += "}\n";
						template += "C: {" + bindings[3];
						template += "}";
					}
					else
					{
						template += "{y}";
					}
				}
			}
			else if (string.IsNullOrEmpty(template))
			{
				// Without a series there is no name or binding to use, so only the y value is
				// shown.
				template = "{y}";
			}
			// Placeholders in the template are replaced with values taken from the hit-test info.
			var keywords = new Keywords(hti);
			return keywords.Replace(template);
		}
	}
}

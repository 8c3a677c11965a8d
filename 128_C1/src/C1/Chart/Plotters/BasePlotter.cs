/*
 * Holds what every plotter shares: the chart and its data info, a series' axes with fallback to
 * the chart's, and series styles merged with the chart's selection style. It also supplies clip
 * rectangles per plot area, typed option lookup, and cartesian or radar coordinate converters.
 * Animated charts, when present, supply transformed values and their own series list. Running
 * stack sums keyed by X value live here between PlotSeries calls until Clear resets them.
 * Subclasses override AdjustLimits, PlotSeries and AdjustLayout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SmartAssembly.Attributes;

namespace C1.Chart.Plotters
{
    [DoNotObfuscateType]
    internal class BasePlotter : IPlotter
    {
        protected IChart _chart;
        protected DataInfo _dataInfo;
        /// <summary>
        /// A series without its own axis uses the chart's main axis; GetAxisY does the same for Y.
        /// </summary>
        protected IAxis GetAxisX(ISeries series)
        {
            return series.AxisX == null ? _chart.AxisX : series.AxisX;
        }
        protected IAxis GetAxisY(ISeries series)
        {
            return series.AxisY == null ? _chart.AxisY : series.AxisY;
        }
        /// <summary>
        /// Only series-level selection counts; in point selection mode this is false even for the
        /// selected series.
        /// </summary>
        protected bool IsSelected(ISeries series)
        {
            return (this._chart.SelectionMode == ChartSelectionMode.Series) && ((ISeries)series == this._chart.SelectedSeries);
        }
        /// <summary>
        /// For a selected series, the chart's "Selected" style is combined with the series style
        /// when the chart defines one.
        /// </summary>
        protected _Style GetStyle(ISeries series)
        {
            var style = ((IStyleProvider)series).GetStyle(null);
            if (IsSelected(series))
            {
                var selStyle = ((IStyleProvider)_chart).GetStyle("Selected");
                if (selStyle != null)
                {
                    style = selStyle.Combine(style);
                }
            }
            return style;
        }

        /// <summary>
        /// Returns null unless the chart is in point selection mode and defines a "Selected" style.
        /// Otherwise that style is combined with the series' symbol style and its plain style.
        /// </summary>
        protected _Style GetSelectedSymStyle(ISeries series)
        {
            _Style selStyle = null;
            if (this.Chart.SelectionMode == ChartSelectionMode.Point)
            {
                var style = ((IStyleProvider)_chart).GetStyle("Selected");
                if (style != null)
                {
                    selStyle = style.Combine(((IStyleProvider)series).GetStyle("Symbol").Combine(((IStyleProvider)series).GetStyle(null)));
                }
            }
            return selStyle;
        }

        /// <summary>
        /// Get plot rectangle using ax and ay for attached series.
        /// </summary>
        protected _Rect GetClipRect(IAxis ax, IAxis ay)
        {
            var plotareas = _chart.GetPlotAreas();
            if (plotareas.Count == 0)
            {
                return _chart.GetPlotRect();
            }

            // The X axis plot area is matched first. A match found only through the Y axis grows
            // by one unit above and below, so edge strokes are not cut.
            var b = plotareas.FirstOrDefault(a => a.Name == ax.PlotAreaName);
            if (b != null)
                return b.Rect;
            b = plotareas.FirstOrDefault(a => a.Name == ay.PlotAreaName);
            if (b != null)
            {
                var rc = b.Rect;
                rc.Top--;
                rc.Height += 2;
                return rc;
            }
            return _chart.GetPlotRect();
        }

        /// <summary>
        /// A direct cast, so an absent or wrong-typed option throws; the two-argument overload
        /// falls back to defValue instead.
        /// </summary>
        protected T GetOption<T>(String name)
        {
            return (T)(this.Chart.GetOption(name));
        }

        protected T GetOption<T>(String name, T defValue)
        {
            T result = defValue;
            object o = this.Chart.GetOption(name);
            if (o is T)
                result = (T)o;
            return result;
        }

        protected double DEFAULT_SYM_SIZE = 10;

        /// <summary>
        /// Per-X running sums of positive and negative stacked values, built up across series in
        /// drawing order.
        /// </summary>
        protected Dictionary<double, double> stackPos = new Dictionary<double, double>();
        protected Dictionary<double, double> stackNeg = new Dictionary<double, double>();

        public BasePlotter(IChart chart, DataInfo dataInfo)
        {
            _chart = chart;
            _dataInfo = dataInfo;
        }
        public IChart Chart
        {
            get
            {
                return _chart;
            }
        }

        public HitTester HitTester
        {
            get;
            set;
        }

        public virtual _Rect AdjustLimits(_Rect plotRect)
        {
            return plotRect;
        }

        public virtual void PlotSeries(IRenderEngine engine, ISeries series)
        {
        }

        /// <summary>
        /// Resets the stack sums so the next pass starts from zero.
        /// </summary>
        public virtual void Clear()
        {
            stackPos.Clear();
            stackNeg.Clear();
        }

        private PlotterFlags _flags;
        public PlotterFlags Flags
        {
            get
            {
                return _flags;
            }
            set
            {
                _flags = value;
            }
        }

        public virtual void AdjustLayout() { }

        /// <summary>
        /// A chart that reports the "CustomPalette" metric as 1 keeps its fill as it is. Otherwise
        /// an int color gets 0.7 opacity when the data has fewer than 1000 points.
        /// </summary>
        protected object AddTransparency(object fill)
        {
            var mp = this._chart as IMetricProvider;
            if (mp != null && mp.GetMetric("CustomPalette") == 1.0)
            {
                return fill;
            }
            else if (fill is int && this._dataInfo.NPts < 1000)
            {
                fill = RenderUtils.SetOpacity(fill, 0.7);
            }
            return fill;
        }

        /// <summary>
        /// Radar charts map the whole (x, y) pair through the chart's polar conversion; other
        /// charts convert X on its axis alone. The Y converter works the same way.
        /// </summary>
        protected virtual Func<double, double, double> GetConvertFuncX(IAxis ax, IAxis ay)
        {
            var radarChart = this._chart as IRadarChart;
            if (radarChart != null)
            {
                return ((x, y) => radarChart.Convert(new _Point(x, y)).X);
            }
            return (x, y) => ax.Convert(x);
        }
        protected virtual Func<double, double, double> GetConvertFuncY(IAxis ax, IAxis ay)
        {
            var radarChart = this._chart as IRadarChart;
            if (radarChart != null)
            {
                return ((x, y) => radarChart.Convert(new _Point(x, y)).Y);
            }
            return (x, y) => ay.Convert(y);
        }

        /// <summary>
        /// Animated charts may swap in transformed values; otherwise the same array is returned.
        /// </summary>
        protected double[] TransformValues(double[] values, AxisType atype, ISeries ser)
        {
            var chart = this.Chart as IAnimatedChart;
            if (chart != null)
                return chart.TransformValues(values, atype, ser);
            return values;
        }

        protected Boolean IsAnimating
        {
            get
            {
                var chart = this.Chart as IAnimatedChart;
                return (chart != null) && chart.IsAnimating;
            }
        }

        protected IList<ISeries> GetSeries()
        {
            var chart = this.Chart as IAnimatedChart;
            if (chart == null)
                return this.Chart.Series;
            var series = chart.GetSeries();
            return series;
        }

        /// <summary>
        /// Builds a two-row array with one column per axis, counting in row 0 the series attached
        /// to each axis. When chart types are given, series whose own or inherited chart type is
        /// not among them are skipped. A series without its own axis counts toward column 0 for X
        /// and column 1 for Y.
        /// </summary>
        protected int[,] SeriesPerAxisCalc(ChartType[] types)
        {
            var axes = _chart.GetAxes();
            var result = new int[2, axes.Count];
            result.Initialize();
            for (int i = 0; i < _chart.Series.Count; ++i)
            {
                var series = _chart.Series[i];
                int indx = -1;
                int indy = -1;
                if (types != null)
                {
                    if (series.ChartType == null && !types.Contains(_chart.ChartType))
                        continue;
                    if (series.ChartType != null && !types.Contains(series.ChartType.Value))
                        continue;
                }
                if (series.AxisX == null)
                {
                    result[0, 0]++;
                }
                else
                {
                    indx = axes.IndexOf(series.AxisX);
                    result[0, indx]++;
                }
                if (series.AxisY == null)
                {
                    result[0, 1]++;
                }
                else
                {
                    indy = axes.IndexOf(series.AxisY);
                    result[0, indy]++;
                }
            }
            return result;
        }

        /// <summary>
        /// True only when the series sets a chart type that differs from the chart's; AreaPlotter
        /// uses this to turn stacking off.
        /// </summary>
        protected Boolean IsCustomChartType(ISeries ser)
        {
            if (ser.ChartType != null)
            {
                return ser.ChartType.Value != this.Chart.ChartType;
            }
            return false;
        }
    }
}

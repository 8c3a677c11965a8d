// The column/bar, financial and funnel plotters that the engine's ChartRenderer creates and no file holds;
// written after the line and histogram plotters beside them.
using System;
using System.Collections.Generic;
using SmartAssembly.Attributes;

namespace C1.Chart.Plotters
{
    [DoNotObfuscateType]
    internal class ColumnPlotter : BasePlotter
    {
        double _origin;

        public ColumnPlotter(IChart chart, DataInfo info) : base(chart, info)
        {
        }

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            double minX = _dataInfo.getMinX(), maxX = _dataInfo.getMaxX();
            double minY = _dataInfo.getMinY(), maxY = _dataInfo.getMaxY();
            double dx = _dataInfo.getDeltaX();
            if (dx <= 0)
                dx = 1;
            var ay = Chart.IsRotated() ? Chart.AxisX : Chart.AxisY;
            _origin = double.IsNaN(ay.Origin) ? 0 : ay.Origin;
            if (double.IsNaN(ay.LogBase))
            {
                if (_origin > maxY) maxY = _origin;
                else if (_origin < minY) minY = _origin;
            }
            if (Chart.IsRotated())
                return new _Rect(minY, minX - 0.5 * dx, maxY - minY, maxX - minX + dx);
            return new _Rect(minX - 0.5 * dx, minY, maxX - minX + dx, maxY - minY);
        }

        public virtual double GetSymbolOrigin(ISeries ser, double origin, int i, int len)
        {
            return origin;
        }

        public virtual _Style GetSymbolStyle(ISeries ser, int i, int len)
        {
            return ((IStyleProvider)ser).GetStyle("Symbol");
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var axx = GetAxisX(series);
            var axy = GetAxisY(series);
            var fx = GetConvertFuncX(axx, axy);
            var fy = GetConvertFuncY(axx, axy);
            var all = GetSeries();
            int si = all.IndexOf(series);
            double[] values = series.GetValues(0);
            double[] valsX = series.GetValues(1);
            if (values == null)
                return;
            values = TransformValues(values, AxisType.Y, series);
            valsX = TransformValues(valsX, AxisType.X, series);

            // Series of the column type share each category: with stacking they sit on one bar,
            // otherwise each takes its own slot of the category width.
            var stacking = Chart.Stacking;
            bool stacked = stacking != Stacking.None && !IsCustomChartType(series);
            int n = 0, k = 0;
            foreach (var s in all)
            {
                var ct = s.ChartType ?? Chart.ChartType;
                if (ct != ChartType.Column && ct != ChartType.Bar)
                    continue;
                if (s == series)
                    k = n;
                n++;
            }
            if (stacked || n == 0)
            {
                n = 1;
                k = 0;
            }

            double dx = _dataInfo.getDeltaX();
            if (dx <= 0)
                dx = 1;
            // ClusterSize is the share of the category width the columns take (70 percent by default).
            double cluster = 0.7;
            var cs = Chart.GetOption("ClusterSize");
            if (cs is ElementSize)
            {
                var es = (ElementSize)cs;
                cluster = es.SizeType == ElementSizeType.Percentage ? es.Value / 100 : es.Value;
            }
            else if (cs is double)
                cluster = (double)cs;
            double width = dx * cluster;
            double w = width / n;
            bool rotated = Chart.IsRotated();

            _Style sty = GetStyle(series);
            object fill = sty.Fill ?? _chart.GetColor(si);
            object stroke = sty.Stroke ?? fill;
            int len = valsX == null ? values.Length : Math.Min(values.Length, valsX.Length);
            for (int i = 0; i < len; i++)
            {
                double x = valsX == null ? i : valsX[i];
                double y = values[i];
                if (!DataUtils.IsValid(x, y))
                    continue;
                double y0 = GetSymbolOrigin(series, _origin, i, len);
                if (stacked)
                {
                    if (stacking == Stacking.Stacked100pc)
                    {
                        double sum = _dataInfo.getStackedAbsSum(x);
                        y = sum != 0 ? y / sum : 0;
                    }
                    var stack = y >= 0 ? stackPos : stackNeg;
                    double prev;
                    stack.TryGetValue(x, out prev);
                    y0 = prev;
                    y = stack[x] = prev + y;
                }
                double xl = x - 0.5 * width + k * w, xr = xl + w;
                double px1, py1, px2, py2;
                if (rotated)
                {
                    px1 = fx(y0, xl); py1 = fy(y0, xl);
                    px2 = fx(y, xr); py2 = fy(y, xr);
                }
                else
                {
                    px1 = fx(xl, y0); py1 = fy(xl, y0);
                    px2 = fx(xr, y); py2 = fy(xr, y);
                }
                var rect = new _Rect(Math.Min(px1, px2), Math.Min(py1, py2), Math.Abs(px2 - px1), Math.Abs(py2 - py1));
                var sym = GetSymbolStyle(series, i, len);
                engine.SetFill(sym != null && sym.Fill != null ? sym.Fill : fill);
                engine.SetStroke(sym != null && sym.Stroke != null ? sym.Stroke : stroke);
                engine.SetStrokeThickness(sty.StrokeThickness);
                if (!series.HasCustomSymbol || series.OnSymbolRendering(engine, i, rect.Left + 0.5 * rect.Width, rect.Top + 0.5 * rect.Height))
                    engine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);
                if (series.HasCustomSymbol)
                    series.OnSymbolRendered(engine, i, rect.Left + 0.5 * rect.Width, rect.Top + 0.5 * rect.Height);
                var area = new RectArea(rect);
                area.Tag = rotated ? new DataPoint(si, i, y, x) : new DataPoint(si, i, x, y);
                HitTester.Add(area, si);
            }
        }
    }

    [DoNotObfuscateType]
    internal class FinancialPlotter : BasePlotter
    {
        // The quotes of the series being plotted, in the series' binding order "High,Low,Open,Close,Volume":
        // values 0 high, 2 low, 3 open, 4 close, 5 volume (1 is x). Calculate may replace them.
        protected double[] _highs, _lows, _opens, _closes, _volumes;
        // True when the symbol width given to DrawSymbol is in pixels, false when it is in x-axis units.
        protected bool _isPixel;

        public FinancialPlotter(IChart chart, DataInfo info) : base(chart, info)
        {
        }

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            double dx = _dataInfo.getDeltaX();
            if (dx <= 0)
                dx = 1;
            // The data analysis reads only the first bound value (the highs); the value range has to cover
            // the lows, opens and closes of the financial series too. A rotated chart has the values on x.
            bool rotated = Chart.IsRotated();
            double top = rotated ? plotRect.Left : plotRect.Top, bottom = rotated ? plotRect.Right : plotRect.Bottom;
            foreach (var s in GetSeries())
            {
                if (s.Visibility == SeriesVisibility.Hidden || s.Visibility == SeriesVisibility.Legend || s.AxisY != null || !IsFinancialSeries(s))
                    continue;
                foreach (int dim in new[] { 0, 2, 3, 4 })
                {
                    var values = s.GetValues(dim);
                    if (values == null)
                        continue;
                    foreach (var v in values)
                    {
                        if (!DataUtils.IsValid(v))
                            continue;
                        if (double.IsNaN(top) || v < top) top = v;
                        if (double.IsNaN(bottom) || v > bottom) bottom = v;
                    }
                }
            }
            if (rotated)
                return new _Rect(top, plotRect.Top - 0.5 * dx, bottom - top, plotRect.Height + dx);
            return new _Rect(plotRect.Left - 0.5 * dx, top, plotRect.Width + dx, bottom - top);
        }

        /// <summary>
        /// Tells whether the series binds high, low, open and close values drawn by a financial plotter.
        /// </summary>
        protected virtual bool IsFinancialSeries(ISeries series)
        {
            var ct = series.ChartType ?? _chart.ChartType;
            return ct == ChartType.Candlestick || ct == ChartType.HighLowOpenClose;
        }

        /// <summary>
        /// Lets a derived plotter replace the quotes (_highs, _lows, _opens, _closes) of the first len
        /// points before they are drawn.
        /// </summary>
        protected virtual void Calculate(int len)
        {
        }

        /// <summary>
        /// The quote of point i at x.
        /// </summary>
        protected virtual FinItem GetItem(int i, double x)
        {
            return new FinItem
            {
                X = x,
                High = _highs[i],
                Low = _lows[i],
                Open = _opens != null && i < _opens.Length ? _opens[i] : double.NaN,
                Close = _closes != null && i < _closes.Length ? _closes[i] : double.NaN
            };
        }

        /// <summary>
        /// The width of the symbol of point i, in x-axis units (or pixels when _isPixel is set); w is the
        /// width every point gets by default.
        /// </summary>
        protected virtual double GetSymbolWidth(int i, double w)
        {
            return w;
        }

        /// <summary>
        /// True when the quotes draw as columns from the bottom of the y axis up to the close.
        /// </summary>
        protected virtual bool DrawsColumns
        {
            get { return false; }
        }

        // Values: 0 high, 1 x, 2 low, 3 open, 4 close, 5 volume (the series' binding order "High,Low,Open,Close,Volume").
        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var axx = GetAxisX(series);
            var axy = GetAxisY(series);
            int si = GetSeries().IndexOf(series);
            _highs = series.GetValues(0);
            _lows = series.GetValues(2);
            _opens = series.GetValues(3);
            _closes = series.GetValues(4);
            _volumes = series.GetValues(5);
            double[] xs = series.GetValues(1);
            if (_highs == null || _lows == null)
                return;
            int len = Math.Min(_highs.Length, _lows.Length);
            Calculate(len);
            _Style sty = GetStyle(series);
            object stroke = sty.Stroke ?? _chart.GetColor(si);
            double dx = _dataInfo.getDeltaX();
            if (dx <= 0)
                dx = 1;
            double w = 0.7 * dx;
            bool candle = (Flags & PlotterFlags.Candle) != 0;
            for (int i = 0; i < len; i++)
            {
                double x = xs == null ? i : xs[i];
                if (!DataUtils.IsValid(x, _highs[i]) || !DataUtils.IsValid(x, _lows[i]))
                    continue;
                var item = GetItem(i, x);
                engine.SetStroke(stroke);
                engine.SetFill(item.Close >= item.Open ? (sty.Fill ?? stroke) : stroke);
                engine.SetStrokeThickness(sty.StrokeThickness);
                DrawSymbol(engine, axx, axy, si, i, GetSymbolWidth(i, w), item, candle);
            }
        }

        /// <summary>
        /// Draws the quote of point pi as a candle (a body from open to close, in the fill set) or as a bar with open and close ticks, w wide, with the high-low line,
        /// and adds its hit area.
        /// </summary>
        protected virtual void DrawSymbol(IRenderEngine engine, IAxis ax, IAxis ay, int si, int pi, double w, FinItem item, bool isCandle)
        {
            double x = ax.Convert(item.X);
            double l, r;
            if (_isPixel)
            {
                l = x - 0.5 * w;
                r = x + 0.5 * w;
            }
            else
            {
                l = ax.Convert(item.X - 0.5 * w);
                r = ax.Convert(item.X + 0.5 * w);
            }
            if (l > r)
            {
                var t = l;
                l = r;
                r = t;
            }
            double hi = ay.Convert(item.High), lo = ay.Convert(item.Low);
            double o = item.Open, c = item.Close;
            if (DrawsColumns)
            {
                double bottom = ay.Convert(ay.GetMin()), top = ay.Convert(double.IsNaN(c) ? item.High : c);
                engine.DrawRect(l, Math.Min(top, bottom), r - l, Math.Abs(bottom - top));
                var column = new RectArea(new _Rect(l, Math.Min(top, bottom), r - l, Math.Abs(bottom - top)));
                column.Tag = new DataPoint(si, pi, item.X, double.IsNaN(c) ? item.High : c);
                HitTester.Add(column, si);
                return;
            }
            engine.DrawLine(x, hi, x, lo);
            if (isCandle && !double.IsNaN(o) && !double.IsNaN(c))
            {
                double t = ay.Convert(Math.Max(o, c)), b = ay.Convert(Math.Min(o, c));
                engine.DrawRect(l, Math.Min(t, b), r - l, Math.Abs(b - t));
            }
            else
            {
                if (!double.IsNaN(o))
                    engine.DrawLine(l, ay.Convert(o), x, ay.Convert(o));
                if (!double.IsNaN(c))
                    engine.DrawLine(x, ay.Convert(c), r, ay.Convert(c));
            }
            var area = new RectArea(new _Rect(l, Math.Min(hi, lo), r - l, Math.Abs(lo - hi)));
            area.Tag = new DataPoint(si, pi, item.X, item.High);
            HitTester.Add(area, si);
        }
    }

    [DoNotObfuscateType]
    internal class FunnelPlotter : BasePlotter
    {
        public FunnelPlotter(IChart chart, DataInfo info) : base(chart, info)
        {
        }

        // Each value gets a band of the plot height, centred, as wide as its share of the largest value.
        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            int si = GetSeries().IndexOf(series);
            double[] values = series.GetValues(0);
            if (values == null || values.Length == 0)
                return;
            var rect = _chart.GetPlotRect();
            double max = 0;
            foreach (var v in values)
                if (DataUtils.IsValid(v, v)) max = Math.Max(max, Math.Abs(v));
            if (max == 0)
                return;
            _Style sty = GetStyle(series);
            double h = rect.Height / values.Length;
            for (int i = 0; i < values.Length; i++)
            {
                if (!DataUtils.IsValid(values[i], values[i]))
                    continue;
                double w = rect.Width * Math.Abs(values[i]) / max;
                var r = new _Rect(rect.Left + 0.5 * (rect.Width - w), rect.Top + i * h, w, h);
                engine.SetFill(sty.Fill ?? _chart.GetColor(i));
                engine.SetStroke(sty.Stroke ?? _chart.GetColor(i));
                engine.DrawRect(r.Left, r.Top, r.Width, r.Height);
                var area = new RectArea(r);
                area.Tag = new DataPoint(si, i, i, values[i]);
                HitTester.Add(area, si);
            }
        }
    }
}

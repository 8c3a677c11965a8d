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
        public FinancialPlotter(IChart chart, DataInfo info) : base(chart, info)
        {
        }

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            double dx = _dataInfo.getDeltaX();
            if (dx <= 0)
                dx = 1;
            return new _Rect(plotRect.Left - 0.5 * dx, plotRect.Top, plotRect.Width + dx, plotRect.Height);
        }

        // Values: 0 high, 1 x, 2 low, 3 open, 4 close (the series' binding order "High,Low,Open,Close").
        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var axx = GetAxisX(series);
            var axy = GetAxisY(series);
            var fx = GetConvertFuncX(axx, axy);
            var fy = GetConvertFuncY(axx, axy);
            int si = GetSeries().IndexOf(series);
            double[] hi = series.GetValues(0), xs = series.GetValues(1), lo = series.GetValues(2), op = series.GetValues(3), cl = series.GetValues(4);
            if (hi == null || lo == null)
                return;
            _Style sty = GetStyle(series);
            object stroke = sty.Stroke ?? _chart.GetColor(si);
            double dx = _dataInfo.getDeltaX();
            if (dx <= 0)
                dx = 1;
            double hw = 0.35 * dx;
            bool candle = (Flags & PlotterFlags.Candle) != 0;
            int len = Math.Min(hi.Length, lo.Length);
            for (int i = 0; i < len; i++)
            {
                double x = xs == null ? i : xs[i];
                if (!DataUtils.IsValid(x, hi[i]) || !DataUtils.IsValid(x, lo[i]))
                    continue;
                double o = op != null && i < op.Length ? op[i] : double.NaN, c = cl != null && i < cl.Length ? cl[i] : double.NaN;
                engine.SetStroke(stroke);
                engine.SetStrokeThickness(sty.StrokeThickness);
                engine.DrawLine(fx(x, hi[i]), fy(x, hi[i]), fx(x, lo[i]), fy(x, lo[i]));
                if (candle && !double.IsNaN(o) && !double.IsNaN(c))
                {
                    double l = fx(x - hw, o), r = fx(x + hw, o), t = fy(x, Math.Max(o, c)), b = fy(x, Math.Min(o, c));
                    engine.SetFill(c >= o ? (sty.Fill ?? stroke) : stroke);
                    engine.DrawRect(Math.Min(l, r), Math.Min(t, b), Math.Abs(r - l), Math.Abs(b - t));
                }
                else
                {
                    if (!double.IsNaN(o))
                        engine.DrawLine(fx(x - hw, o), fy(x, o), fx(x, o), fy(x, o));
                    if (!double.IsNaN(c))
                        engine.DrawLine(fx(x, c), fy(x, c), fx(x + hw, c), fy(x, c));
                }
                double top = fy(x, hi[i]), bot = fy(x, lo[i]), left = fx(x - hw, hi[i]), right = fx(x + hw, hi[i]);
                var area = new RectArea(new _Rect(Math.Min(left, right), Math.Min(top, bot), Math.Abs(right - left), Math.Abs(bot - top)));
                area.Tag = new DataPoint(si, i, x, hi[i]);
                HitTester.Add(area, si);
            }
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

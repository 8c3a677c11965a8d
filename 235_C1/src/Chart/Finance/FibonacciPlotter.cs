/*
 * Three plotters for Fibonacci tools. `FibonacciPlotter` draws horizontal retracement lines
 * between a low and a high: each level percent is measured up from the low for an uptrend or down
 * from the high for a downtrend, with optional percent labels. `ExtendedFibonacciPlotter` adds
 * helpers that read the start and end points of an extension series. `FibonacciArcsPlotter` draws
 * half-circle arcs centred on the end point, with radii set as level fractions of the start-to-end
 * pixel distance. In the retracement plotter, `UpdateLevels` must run before the level loop
 * because it sets the low and high the loop reads.
 */
using System;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
    /// <summary>
    /// Intermediate plotter that draws as the retracement plotter and adds point readers for
    /// start/end-based Fibonacci series.
    /// </summary>
    internal class ExtendedFibonacciPlotter : FibonacciPlotter
    {
        public ExtendedFibonacciPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            base.PlotSeries(engine, series);
        }

        /// <summary>
        /// Dimension 0 reads the start X and 1 the end X; a null value or any other dimension gives
        /// NaN.
        /// </summary>
        protected double GetX(IFibonacciExtension fib, int dim)
        {
            double val = double.NaN;
            if (dim == 0 && fib.StartX != null)
            {
                val = DataUtils.ToDouble(fib.StartX);
            }
            else if (dim == 1 && fib.EndX != null)
            {
                val = DataUtils.ToDouble(fib.EndX);
            }
            return val;
        }

        /// <summary>
        /// Same rule as `GetX` for the start and end Y values.
        /// </summary>
        protected double GetY(IFibonacciExtension fib, int dim)
        {
            double val = double.NaN;
            if (dim == 0 && fib.StartY != null)
            {
                val = DataUtils.ToDouble(fib.StartY);
            }
            else if (dim == 1 && fib.EndY != null)
            {
                val = DataUtils.ToDouble(fib.EndY);
            }
            return val;
        }
    }

    internal class FibonacciPlotter : BasePlotter
    {
        /// <summary>
        /// Low and high the levels are measured between; `UpdateLevels` resets them on every
        /// `PlotSeries` call.
        /// </summary>
        private double _actualLow;
        private double _actualHigh;
        public FibonacciPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var fib = series as IFibonacci;
            IAxis ax = GetAxisX(series);
            IAxis ay = GetAxisY(series);
            InitializeStyle(engine, series);
            UpdateLevels(fib, ax);
            var minX = GetMinX(fib, ax);
            var maxX = GetMaxX(fib, ax);

            // skip the invisible
            if (maxX < ax.GetMin() || minX > ax.GetMax())
                return;

            // Clamps the line span to the visible X range.
            minX = minX < ax.GetMin() ? ax.GetMin() : minX;
            maxX = maxX > ax.GetMax() ? ax.GetMax() : maxX;

            var len = fib.Levels != null ? fib.Levels.Length : 0;
            var ar = Chart.GetPlotRect();
            engine.SetClipRect(ar);
            for (var i = 0; i < len; i++)
            {
                double percent = fib.Levels[i];
                double x1 = ax.Convert(minX);
                double x2 = ax.Convert(maxX);
                // With low 100 and high 200, level 61.8 lands at 161.8 in an uptrend and at 138.2
                // in a downtrend.
                double y = fib.Uptrend
                               ? ay.Convert(_actualLow + 0.01 * percent * (_actualHigh - _actualLow))
                               : ay.Convert(_actualHigh - 0.01 * percent * (_actualHigh - _actualLow));

                if (DataUtils.IsValid(x1) && DataUtils.IsValid(x2) && DataUtils.IsValid(y))
                {
                    engine.DrawLine(x1, y, x2, y);
                    if (fib.LabelPosition != LabelPosition.None)
                    {
                        // One decimal plus a percent sign, e.g. 61.8 becomes "61.8%".
                        var text = string.Format("{0:f1}%", percent);
                        var fontAlign = 0;
                        // The base level is the first level in an uptrend or the last in a
                        // downtrend; the other labels keep alignment 0.
                        if (fib.Uptrend && i == 0 || !fib.Uptrend && i == len - 1)
                        {
                            // base level, align to text center
                            fontAlign = 2;
                        }

                        // The horizontal alignment argument is 0 at the left end, 2 at the right
                        // end and 1 at the midpoint; any other position draws the line with no
                        // label.
                        switch (fib.LabelPosition)
                        {
                            case LabelPosition.Left:
                                RenderUtils.RenderText(engine, text, new _Point(x1, y), 0, fontAlign, null, null, null);
                                break;
                            case LabelPosition.Right:
                                RenderUtils.RenderText(engine, text, new _Point(x2, y), 2, fontAlign, null, null, null);
                                break;
                            case LabelPosition.Center:
                                RenderUtils.RenderText(engine, text, new _Point(0.5*(x1 + x2), y), 1, fontAlign, null, null, null);
                                break;
                        }
                    }
                }
            }

            engine.SetClipRect(null);
        }

        /// <summary>
        /// Only int, double, float, decimal or DateTime values count; anything else, including
        /// null, falls back to the axis minimum.
        /// </summary>
        private double GetMinX(IFibonacci fib, IAxis axis)
        {
            object val = fib.MinX;
            if (val is int || val is double || val is float || val is decimal || val is DateTime)
            {
                return DataUtils.ToDouble(val);
            }

            return axis.GetMin();
        }

        /// <summary>
        /// Same rule as `GetMinX`, falling back to the axis maximum.
        /// </summary>
        private double GetMaxX(IFibonacci fib, IAxis axis)
        {
            object val = fib.MaxX;
            if (val is int || val is double || val is float || val is decimal || val is DateTime)
            {
                return DataUtils.ToDouble(val);
            }

            return axis.GetMax();
        }

        /// <summary>
        /// An explicit Low or High is used as given. When either is NaN, the series Y values whose
        /// X lies inside the min/max X range are scanned for their extremes. For example, values 5,
        /// 9, 3 at x 0, 1, 2 with range 0..1 give low 5 and high 9. If nothing qualifies, the NaN
        /// stays and the levels fail the validity check when drawn.
        /// </summary>
        private void UpdateLevels(IFibonacci fib, IAxis ax)
        {
            _actualLow = 0;
            _actualHigh = 0;

            var unspecifiedLow = double.NaN;
            var unspecifiedHigh = double.NaN;
            var low = fib.Low;
            var high = fib.High;

            if (double.IsNaN(low) || double.IsNaN(high))
            {
                var values = ((ISeries)fib).GetValues(0);
                var xvals = ((ISeries)fib).GetValues(1);
                if (values != null)
                {
                    var len = values.Length;
                    var miniX = GetMinX(fib, ax);
                    var maxX = GetMaxX(fib, ax);
                    for (var i = 0; i < len; i++)
                    {
                        var val = values[i];
                        // Without X values, the point index serves as X.
                        var x = xvals != null ? xvals[i] : i;
                        if (x < miniX || x > maxX || double.IsNaN(val))
                            continue;

                        if (double.IsNaN(unspecifiedLow) || unspecifiedLow > val)
                        {
                            unspecifiedLow = val;
                        }

                        if (double.IsNaN(unspecifiedHigh) || unspecifiedHigh < val)
                        {
                            unspecifiedHigh = val;
                        }
                    }
                }
            }

            if (double.IsNaN(low) && !double.IsNaN(unspecifiedLow))
            {
                _actualLow = unspecifiedLow;
            }
            else
            {
                _actualLow = low;
            }

            if (double.IsNaN(high) && !double.IsNaN(unspecifiedHigh))
            {
                _actualHigh = unspecifiedHigh;
            }
            else
            {
                _actualHigh = high;
            }
        }

        /// <summary>
        /// Sets the stroke, thickness and fill (the fill takes the stroke value) from the series
        /// style, falling back to the palette color and thickness 2. The font changes only when the
        /// style has one.
        /// </summary>
        protected void InitializeStyle(IRenderEngine engine, ISeries ser)
        {
            _Style style = GetStyle(ser);
            var si = Chart.Series.IndexOf(ser);
            double thk = 2;
            object stroke = style != null && style.Stroke != null ? style.Stroke : _chart.GetColor(si);
            thk = style != null ? style.StrokeThickness : thk;

            engine.SetStroke(stroke);
            engine.SetStrokeThickness(thk);
            engine.SetFill(stroke);
            if (style != null && style.Font != null)
            {
                engine.SetFont(style.Font);
            }
        }
    }

    /// <summary>
    /// Draws a trend line from start to end, then one half-circle per level around the end point.
    /// </summary>
    internal class FibonacciArcsPlotter : ExtendedFibonacciPlotter
    {
        public FibonacciArcsPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var fib = series as IFibonacciExtension;
            var x1 = GetX(fib, 0);
            var y1 = GetY(fib, 0);
            var x2 = GetX(fib, 1);
            var y2 = GetY(fib, 1);
            var chart = Chart.GetPlotRect();
            // All four coordinates must be valid numbers or nothing is drawn.
            if (!DataUtils.IsValid(x1) || !DataUtils.IsValid(y1) || !DataUtils.IsValid(x2) || !DataUtils.IsValid(y2))
                return;

            // Drawing needs an `IRenderEngine2` (it provides `DrawDonutSegment`); with any other
            // engine the series is skipped.
            if (!(engine is IRenderEngine2 eng))
                return;

            engine.SetClipRect(chart);
            InitializeStyle(eng, series);
            IAxis ax = GetAxisX(series);
            IAxis ay = GetAxisY(series);
            var mainDiffY = y2 - y1;
            if (DataUtils.IsValid(x1) && DataUtils.IsValid(y1) && DataUtils.IsValid(x2) && DataUtils.IsValid(y2))
            {
                eng.DrawLines(new[] { ax.Convert(x1), ax.Convert(x2) }, new[] { ay.Convert(y1), ay.Convert(y2) });
            }

            // Start-to-end distance in pixels. For 200 px and level 61.8 the radius is 123.6 px.
            var pixDist = Math.Sqrt(Math.Pow(ax.Convert(x2) - ax.Convert(x1), 2) + Math.Pow(ay.Convert(y2) - ay.Convert(y1), 2));
            double r, cx, cy, ln;
            // The end point is the only arc centre.
            foreach (_Point pt in new _Point[] { new _Point(x2, y2) })
            {
                for (var i = 0; fib.Levels != null && i < fib.Levels.Length; i++)
                {
                    ln = fib.Levels[i]*0.01;
                    r = Math.Abs(pixDist * ln);
                    if (DataUtils.IsValid(pt.X) && DataUtils.IsValid(pt.Y) && DataUtils.IsValid(r))
                    {
                        cx = ax.Convert(pt.X);
                        cy = ay.Convert(pt.Y);
                        // Each arc sweeps π radians, a half circle, starting at 0 when the end Y
                        // is above the start Y and at π otherwise.
                        eng.DrawDonutSegment(cx, cy, r, r, mainDiffY > 0 ? 0 : Math.PI, Math.PI);
                        // Level 0 has radius zero, so its label is skipped.
                        if (fib.LabelPosition != LabelPosition.None && ln != 0)
                        {
                            // The "p" format multiplies by 100 and adds the culture's percent
                            // sign, so 0.618 shows as about 61.80%.
                            var text = string.Format("{0:p}", ln);
                            eng.MeasureString(text);
                            // The label sits at the arc's far point along Y: at cy - r when end Y
                            // is not above start Y, otherwise at cy + r.
                            var cy1 = mainDiffY <= 0 ? cy - r : cy + r;
                            // Vertical alignment is 2 by default, 0 for Bottom and 1 for Center;
                            // the text is always centred horizontally.
                            var fontAlign = 2;
                            switch (fib.LabelPosition)
                            {
                                case LabelPosition.Bottom:
                                    fontAlign = 0;
                                    break;
                                case LabelPosition.Center:
                                    fontAlign = 1;
                                    break;
                            }

                            RenderUtils.RenderText(eng, text, new _Point(cx, cy1), 1, fontAlign, null, null, null);
                        }
                    }
                }
            }
            engine.SetClipRect(null);
        }
    }
}

/*
 * Plots one series as a straight, step or spline line with optional symbols, and registers circle
 * and polyline hit areas for it. PlotSeries reads and transforms the values, applies stacking
 * through the running per-x totals in stackPos and stackNeg, converts each point to pixels and
 * collects them in xs/ys. Invalid points either break the line with a NaN entry or, with
 * InterpolateNulls, are dropped and remembered in skipIndexes so symbols can be mapped back to
 * data indexes. Lines are then drawn inside a slightly widened clip through DrawLines, followed by
 * symbols. AdjustLimits widens the value-axis extent for splines so curves can overshoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmartAssembly.Attributes;

namespace C1.Chart.Plotters
{
    /// <summary>
    /// Drawing behaviour is chosen by the Lines, Symbols, Splines and Step bits of Flags.
    /// </summary>
    [DoNotObfuscateType]
    /// <summary>
    /// Line plotter.
    /// </summary>
    internal class LinePlotter : BasePlotter
    {
        #region object model
        public LinePlotter(IChart chart, DataInfo info) : base(chart, info)
        {
        }

        /// <summary>
        /// Extends the value-axis side of the rectangle by 10% at each end when that axis is linear
        /// (LogBase NaN); rotated charts widen horizontally, others vertically, e.g. Top 50 and
        /// Bottom 250 become Top 30 and Height 240.
        /// </summary>
        public _Rect AdjustSplineLimits(_Rect plotRect)
        {
            if (_chart.IsRotated())
            {
                if (double.IsNaN(_chart.AxisX.LogBase))
                {
                    var bl = plotRect.Left;
                    var br = plotRect.Right;

                    // increase margins to allow for smooth curves
                    // outside the plot area 
                    var wm = 0.1 * (br - bl);
                    bl -= wm;
                    br += wm;

                    plotRect.Left = bl;
                    plotRect.Width = br - bl;
                }
            }
            else
            {
                if (double.IsNaN(_chart.AxisY.LogBase))
                {
                    var bt = plotRect.Top;
                    var bb = plotRect.Bottom;

                    // increase margins to allow for smooth curves
                    // outside the plot area 
                    var hm = 0.1 * (bb - bt);
                    bt -= hm;
                    bb += hm;

                    plotRect.Top = bt;
                    plotRect.Height = bb - bt;
                }
            }

            return plotRect;
        }

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            // Only spline plots get the extra room; the base adjustment always runs afterwards.
            if ((Flags & PlotterFlags.Splines) != 0)
            {
                plotRect = AdjustSplineLimits(plotRect);
            }
            return base.AdjustLimits(plotRect);
        }

        /// <summary>
        /// Plot a <see cref="ISeries"/> to a <see cref="IRenderEngine"/>.
        /// </summary>
        /// <param name="engine">Rendering engine to plot to.</param>
        /// <param name="series">Input data.</param>
        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            // get index of series
            var axx = GetAxisX(series);
            var axy = GetAxisY(series);
            var transFuncX = GetConvertFuncX(axx, axy);
            var transFuncY = GetConvertFuncY(axx, axy);
            // The series' position in the plotter's list drives its fallback colour and groups its
            // hit areas.
            int si = GetSeries().IndexOf(series);
            var rect = GetClipRect(axx, axy);

            // calculate points
            double[] values = series.GetValues(0);
            double[] valsX = series.GetValues(1);
            // Without value-0 data nothing is drawn and no hit areas are added; missing value-1
            // data is handled below.
            if (values == null)
            {
                return;
            }

            values = TransformValues(values, AxisType.Y, series);
            valsX = TransformValues(valsX, AxisType.X, series);

            // initialize drawing attributes
            _Style sty = GetStyle(series);
            _Style symSty = ((IStyleProvider)series).GetStyle("Symbol");
            _Style altSty = ((IStyleProvider)series).GetStyle("AltStyle");
            bool selected = IsSelected(series);
            // -1 means no single point of this series is selected.
            int selIndex = Chart.SelectedSeries == series ? Chart.SelectedIndex : -1;
            _Style selSymSty = GetSelectedSymStyle(series);

            // A selected-symbol style without a fill is given the series colour by mutating the
            // returned style.
            if (selSymSty != null && selSymSty.Fill == null)
            {
                selSymSty.Fill = _chart.GetColor(si);
            }

            // collect points in lists, so we don't draw outside the plot area
            int len = values.Length;
            bool hasX = true;
            // With no value-1 array each point's index is used as its x value; the zero array only
            // keeps indexing valid.
            if (valsX == null)
            {
                hasX = false;
                valsX = new double[len];
            }
            else
            {
                // Points beyond the shorter of the two arrays are ignored.
                len = Math.Min(len, valsX.Length);
            }
            if (len == 0)
            {
                return;
            }

            double size = series.SymbolSize;
            bool drawSym = ((Flags & PlotterFlags.Symbols) != 0);
            bool drawLine = ((Flags & PlotterFlags.Lines) != 0);
            object penLine = sty.Stroke;
            object fillSym = sty.Fill;

            // if no stroke/fill specified, use the series' color
            if (penLine == null && fillSym == null)
            {
                penLine = fillSym = _chart.GetColor(si);
            }
            else if (fillSym == null & selected)
            {
                fillSym = _chart.GetColor(si);
                fillSym = AddTransparency(fillSym);
            }

            // same for symbol
            object penSym = symSty.Stroke;
            if (penSym == null) penSym = penLine;
            object fillSym2 = symSty.Fill;
            if (fillSym2 == null) fillSym2 = fillSym;

            // draw line first
            engine.SetStroke(penLine);
            engine.SetStrokeThickness(sty.StrokeThickness);
            engine.SetStrokePattern(sty.StrokePattern);

            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            // Holds one negative flag per xs entry, and exists only when an alternate style can be
            // applied to drawn symbols.
            List<bool> neg = altSty != null && drawSym ? new List<bool>() : null;
            List<int> skipIndexes = new List<int>();

            // styling and general settings
            bool rotated = Chart.IsRotated();
            bool isRadar = Chart is IRadarChart;
            var stacking = Chart.Stacking;
            bool hasStacking = stacking != Stacking.None;
            bool pct = stacking == Stacking.Stacked100pc;
            if (IsCustomChartType(series))
            {
                hasStacking = pct = false;
            }
            // InterpolateNulls decides whether invalid points break the line or are joined over.
            bool interpolateNulls = GetOption<bool>("InterpolateNulls");
            bool hasInvalidValues = false;
            bool hasCustomSym = series.HasCustomSymbol;

            for (int i = 0; i < len; i++)
            {
                double valx = hasX ? valsX[i] : i;
                double valy = values[i];

                // don't include null values
                if (!DataUtils.IsValid(valx, valy))
                {
                    hasInvalidValues = true;
                    // Records the xs position of the last kept point and adds nothing, so the line
                    // joins its neighbours; e.g. values 1, NaN, 3 give two xs entries and
                    // skipIndexes [0].
                    if (interpolateNulls)
                    {
                        skipIndexes.Add(xs.Count - 1);
                    }
                    else
                    {
                        // The NaN entry keeps exactly one xs entry per data index, which the
                        // segment loop below depends on.
                        xs.Add(double.NaN);
                        ys.Add(double.NaN);
                        if (neg != null)
                        {
                            neg.Add(false);
                        }
                    }

                    continue;
                }

                // handle stacked
                if (hasStacking)
                {
                    // Percent stacking first divides by the absolute sum at this x, e.g. 30 with a
                    // sum of 120 becomes 0.25; a zero sum gives 0.
                    if (pct)
                    {
                        double sum = _dataInfo.getStackedAbsSum(valx);
                        valy = sum != 0 ? (valy / sum) : 0;
                    }

                    // Positive and negative values stack separately, each adding to the running
                    // total stored for this x.
                    if (valy >= 0)
                    {
                        double prev = 0;
                        stackPos.TryGetValue(valx, out prev);
                        valy = stackPos[valx] = prev + valy;
                    }
                    else
                    {
                        double prev = 0;
                        stackNeg.TryGetValue(valx, out prev);
                        valy = stackNeg[valx] = prev + valy;
                    }
                }

                DataPoint point;
                // DataPoint keeps data coordinates for hit results, while the converted pixel
                // values replace valx and valy.
                if (rotated)
                {
                    point = new DataPoint(si, i, valy, valx);
                    double x = transFuncX(valy, valx);
                    valy = transFuncY(valy, valx);
                    valx = x;
                }
                else
                {
                    point = new DataPoint(si, i, valx, valy);
                    double x = valx;
                    valx = transFuncX(x, valy);
                    valy = transFuncY(x, valy);
                }

                // skip invalid points (outside the plot area)
                if (DataUtils.IsValid(valx, valy))
                {
                    xs.Add(valx);
                    ys.Add(valy);
                    if (neg != null)
                    {
                        neg.Add(values[i] < 0);
                    }

                    // add symbol as a hit area
                    bool addSymbol = true;

                    // skip hidden symbols
                    if (Flags == PlotterFlags.Symbols)
                    {
                        var sizeFromProperty = GetSymbolSize(series, i);
                        if (!double.IsNaN(sizeFromProperty))
                        {
                            size = sizeFromProperty;
                            addSymbol = size > 0;
                        }
                        else
                        {
                            addSymbol = false;
                        }
                    }

                    if (addSymbol)
                    {
                        // The hit circle's radius is half the symbol size.
                        var area = new CircleArea(new _Point(valx, valy), 0.5 * size);
                        area.Tag = point;
                        HitTester.Add(area, si);
                    }
                }
                else
                {
                    // don't include invalid values,
                    // they will cause lines/symbols
                    // to be drawn outside the plot area
                    hasInvalidValues = true;
                    if (!interpolateNulls)
                    {
                        xs.Add(double.NaN);
                        ys.Add(double.NaN);
                        if (neg != null)
                        {
                            neg.Add(false);
                        }
                    }
                    else
                    {
                        skipIndexes.Add(xs.Count - 1);
                    }
                }
            }

            // collect line segments
            if (drawLine)
            {
                if (!IsAnimating)
                {
                    // The clip is one pixel larger on every side so strokes lying on the plot edge
                    // are not cut; it is not set while animating.
                    engine.SetClipRect(new _Rect(rect.Left - 1, rect.Top - 1, rect.Width + 2, rect.Height + 2));
                }

                // Here xs has one entry per data index, so the loop can index it by i up to len
                // and split at each NaN.
                if (hasInvalidValues && !interpolateNulls)
                {
                    // draw individual line segments
                    List<double> xs2 = new List<double>();
                    List<double> ys2 = new List<double>();
                    for (int i = 0; i < len; i++)
                    {
                        if (double.IsNaN(xs[i]))
                        {
                            // A run of a single point is dropped because a line needs at least two
                            // points.
                            if (xs2.Count > 1)
                            {
                                DrawLines(engine, xs2.ToArray(), ys2.ToArray());
                                HitTester.Add(new LinesArea(xs2.ToList(), ys2.ToList()), si);
                            }
                            xs2.Clear();
                            ys2.Clear();
                        }
                        else
                        {
                            xs2.Add(xs[i]);
                            ys2.Add(ys[i]);
                        }
                    }
                    if (xs2.Count > 1)
                    {
                        // Radar charts close the final run back to the first point only when the
                        // first point itself is valid.
                        if (isRadar && !double.IsNaN(xs[0]))
                        {
                            // connect by adding first point to the end
                            xs2.Add(xs[0]);
                            ys2.Add(ys[0]);
                        }
                        DrawLines(engine, xs2, ys2);
                        HitTester.Add(new LinesArea(xs2, ys2), si);
                    }
                }
                else
                {
                    // one continuous line
                    if (isRadar && xs.Count > 0)
                    {
                        // connect by adding first point to the end
                        xs.Add(xs[0]);
                        ys.Add(ys[0]);
                        if (neg != null)
                        {
                            neg.Add(neg[0]);
                        }
                    }
                    DrawLines(engine, xs, ys);
                    HitTester.Add(new LinesArea(xs, ys), si);
                }

                engine.SetClipRect(null);
            }
            engine.SetStrokePattern(null);

            // now the symbols
            bool drawSym2 = drawSym && size > 0;
            if (hasCustomSym || drawSym2)
            {
                engine.SetFill(fillSym2);
                if (fillSym == penLine && penSym == null)
                {
                    engine.SetStroke(0);
                }
                else
                {
                    engine.SetStroke(penSym);
                }
                engine.SetStrokeThickness(symSty.StrokeThickness);
                // The count is re-read because the radar closing point may have made xs longer
                // than the data.
                len = Math.Min(xs.Count, ys.Count);

                // A tiny tolerance lets points lying exactly on the plot edge pass IsValid despite
                // rounding.
                rect.Left -= 1e-3;
                rect.Width += 2e-3;
                rect.Top -= 1e-3;
                rect.Height += 2e-3;
                bool isAnimating = IsAnimating;

                // These open markers are drawn with a null fill so only their outline shows.
                bool renderSymCustomly = drawSym2 && (series.SymbolMarker == SymbolMarker.Circle
                                                      || series.SymbolMarker == SymbolMarker.OpenTri
                                                      || series.SymbolMarker == SymbolMarker.OpenInvertedTri
                                                      || series.SymbolMarker == SymbolMarker.Square
                                                      || series.SymbolMarker == SymbolMarker.OpenDiamond);

                for (int i = 0; i < len; i++)
                {
                    double x = xs[i], y = ys[i];
                    // Maps the xs position back to the data index by counting skipped points
                    // before it; e.g. with index 1 skipped (skipIndexes [0]), position 1 maps to
                    // data index 2.
                    int j = i;

                    for (int k = 0; k < skipIndexes.Count; k++)
                    {
                        if (i > skipIndexes[k])
                        {
                            j++;
                        }
                    }
                    // Fill, stroke and pattern are reset for every symbol because a selected or
                    // alternate style may have changed them for the previous one.
                    engine.SetFill(fillSym2);
                    engine.SetStroke(fillSym == penLine && penSym == null ? 0 : penSym);
                    engine.SetStrokeThickness(symSty.StrokeThickness);
                    engine.SetStrokePattern(symSty.StrokePattern);

                    // While animating, points outside the plot rectangle are still drawn.
                    if (isAnimating || IsValid(x, y, rect))
                    {
                        if (drawSym2)
                        {
                            // A symbol uses the selected style when the whole series is selected
                            // or its mapped index is the selected one.
                            bool selectedSymbol = selSymSty != null && (selIndex == j || selected);
                            bool altStyle = neg != null && neg[i];

                            if (selectedSymbol)
                            {
                                engine.SetFill(selSymSty.Fill);
                                selSymSty.SetStroke(engine);
                            }
                            else if (altStyle)
                            {
                                engine.SetFill(altSty.Fill);
                                altSty.SetStroke(engine);
                            }

                            if (hasCustomSym)
                            {
                                DrawCustomSymbol(engine, series, j, x, y, GetSymbolSize(series, j), series.SymbolMarker);
                            }
                            else
                            {
                                if (renderSymCustomly)
                                {
                                    engine.SetFill(null);
                                }

                                DrawSymbol(engine, x, y, GetSymbolSize(series, j), series.SymbolMarker);
                            }
                        }
                        else
                        {
                            series.OnSymbolRendering(engine, j, x, y);
                            series.OnSymbolRendered(engine, j, x, y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the series-wide size by default; the override point for per-point sizes used by
        /// the symbol and hit-area code.
        /// </summary>
        protected virtual double GetSymbolSize(ISeries series, int i)
        {
            return series.SymbolSize;
        }

        protected void DrawSymbol(IRenderEngine engine, double x, double y, double sz, SymbolMarker marker)
        {
            RenderUtils.DrawSymbol(engine, x, y, sz, marker);
        }

        /// <summary>
        /// A rendering handler returning false suppresses the default symbol, while the rendered
        /// event is always raised.
        /// </summary>
        private void DrawCustomSymbol(IRenderEngine engine, ISeries series, int i, double x, double y, double sz, SymbolMarker marker)
        {
            // draw custom symbol
            bool goON = series.OnSymbolRendering(engine, i, x, y);
            if (goON)
            {
                DrawSymbol(engine, x, y, sz, marker);
            }

            // finalize symbol drawing
            series.OnSymbolRendered(engine, i, x, y);
        }

        private bool IsValid(double x, double y, _Rect prect)
        {
            // Bounds are inclusive on every side, and NaN or otherwise invalid coordinates always
            // fail.
            return DataUtils.IsValid(x) && DataUtils.IsValid(y) && prect.Left <= x && prect.Right >= x && prect.Top <= y && prect.Bottom >= y;
        }

        /// <summary>
        /// Plots actual lines, using spline plot if so requested through Flags.
        /// </summary>
        private void DrawLines(IRenderEngine engine, IList<double> xs, IList<double> ys)
        {
            // Mismatched lengths or fewer than two points draw nothing.
            int len1 = xs.Count;
            int len2 = ys.Count;

            if (len1 != len2 || len1 < 2)
            {
                return;
            }

            if ((Flags & PlotterFlags.Splines) != 0)
            {
                // The spline is evaluated against the chart's plot rectangle and the resulting
                // points are drawn as a polyline.
                var spline = new Spline(xs.ToArray(), ys.ToArray());
                var res = spline.Calculate(Chart.GetPlotRect());
                engine.DrawLines(res.Xs, res.Ys);
            }
            else if ((Flags & PlotterFlags.Step) != 0)
            {
                var x1 = new List<double>();
                var y1 = new List<double>();
                for (int i = 0; i < len1; i++)
                {
                    x1.Add(xs.ElementAt(i));
                    y1.Add(ys.ElementAt(i));

                    // Step lines insert a corner between each pair: unrotated (0,10),(5,20)
                    // becomes (0,10),(5,10),(5,20), while rotated it becomes (0,10),(0,20),(5,20).
                    if (i < len1 - 1)
                    {
                        if (_chart.IsRotated())
                        {
                            x1.Add(xs.ElementAt(i));
                            y1.Add(ys.ElementAt(i + 1));
                        }
                        else
                        {
                            x1.Add(xs.ElementAt(i + 1));
                            y1.Add(ys.ElementAt(i));
                        }
                    }
                }

                engine.DrawLines(x1.ToArray(), y1.ToArray());
            }
            else
            {
                engine.DrawLines(xs.ToArray(), ys.ToArray());
            }
        }
        #endregion
    }
}

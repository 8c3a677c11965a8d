/*
 * Fills the area under or between series lines, in normal, stacked, 100% stacked, ranged, rotated
 * and radar layouts. AdjustLimits widens the data limits, and PlotSeries then turns each series
 * into pixel lists. PlotSeries closes those lists into polygons, fills them, and strokes the top
 * line. Gaps in the data go to DrawNaNs, which fills each unbroken run on its own. ConvertPoints
 * adds spline or step points, and DrawAreaBuffered splits long polygons into chunks. Stacked
 * charts rely on the per-x running sums held in the base class, so series must be plotted in
 * stacking order, with Clear called between passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart.Plotters
{
    /// <summary>
    /// Area plotter.
    /// </summary>
    internal class AreaPlotter : BasePlotter
    {
        /// <summary>
        /// Largest number of points sent to one DrawPolygon call, read from the engine in
        /// PlotSeries. DrawNaNs reuses it, so PlotSeries must set it first. Zero turns off
        /// chunking, and radar charts always use zero.
        /// </summary>
        private int maxBufLen;

        public AreaPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        /// <summary>
        /// Treats the rectangle as data limits: Left and Width on the X axis, Top and Height on the
        /// Y axis. With splines and a linear value axis, the value range first grows by 10% on each
        /// side so curve overshoot stays visible. For example, Top 0 and Bottom 100 give dy 10 and
        /// a range of -10..110. Then the value range is stretched to take in every ranged series'
        /// upper values and the axis origin, so the filled band and baseline are not cut off.
        /// </summary>
        public override _Rect AdjustLimits(_Rect plotRect)
        {
            if ((this.Flags & PlotterFlags.Splines) != 0)
            {
                if (_chart.IsRotated())
                {
                    if (double.IsNaN(_chart.AxisX.LogBase))
                    {
                        var xmin = plotRect.Left;
                        var xmax = plotRect.Right;
                        var dx = (xmax - xmin) * 0.1;
                        xmin -= dx;
                        xmax += dx;
                        plotRect.Left = xmin;
                        plotRect.Width = xmax - xmin;
                    }
                }
                else if (double.IsNaN(_chart.AxisY.LogBase))
                {
                    var ymin = plotRect.Top;
                    var ymax = plotRect.Bottom;
                    var dy = (ymax - ymin) * 0.1;
                    ymin -= dy;
                    ymax += dy;
                    plotRect.Top = ymin;
                    plotRect.Height = ymax - ymin;
                }
            }

            // The base implementation returns the rectangle unchanged; the value-axis stretch
            // below works on this result.
            var plotRect1 = base.AdjustLimits(plotRect);

            if (_chart.IsRotated())
            {
                //for aligiment of axis origin
                if (double.IsNaN(_chart.AxisX.LogBase))
                {
                    var xmin = plotRect.Left;
                    var xmax = plotRect.Right;
                    for (int i = 0; i < _chart.Series.Count; i++)
                    {
                        ISeries ser = _chart.Series[i];
                        if (IsRanged(ser))
                        {
                            // GetValues(2) holds the upper bounds of a ranged series; each one
                            // that falls outside the current limits pushes that limit out.
                            ser.GetValues(2).ToList().ForEach(v =>
                            {
                                if (v < xmin)
                                    xmin = v;
                                else if (v > xmax)
                                    xmax = v;
                            });
                        }
                    }
                    // A NaN origin means a baseline at zero, and the limits are stretched to
                    // include it. Example: limits 5..20 with origin 0 become 0..20.
                    var orig = double.IsNaN(_chart.AxisY.Origin) ? 0 : _chart.AxisY.Origin;
                    if (double.IsNaN(_chart.AxisY.LogBase) && _chart.Series.Count > 0)
                    {
                        if (orig > xmax)
                            xmax = orig;
                        else if (orig < xmin)
                            xmin = orig;
                    }

                    plotRect1.Left = xmin;
                    plotRect1.Width = xmax - xmin;
                }
            }
            else
            {
                //for aligiment of axis origin
                if (double.IsNaN(_chart.AxisY.LogBase))
                {
                    var ymin = plotRect1.Top;
                    var ymax = plotRect1.Bottom;
                    for (int i = 0; i < _chart.Series.Count; i++)
                    {
                        ISeries ser = _chart.Series[i];
                        if (IsRanged(ser))
                        {
                            ser.GetValues(2).ToList().ForEach(v =>
                            {
                                if (v < ymin)
                                    ymin = v;
                                else if (v > ymax)
                                    ymax = v;
                            });
                        }
                    }
                    var orig = double.IsNaN(_chart.AxisX.Origin) ? 0 : _chart.AxisX.Origin;
                    if (double.IsNaN(this.Chart.AxisY.LogBase) && _chart.Series.Count > 0)
                    {
                        if (orig > ymax)
                            ymax = orig;
                        else if (orig < ymin)
                            ymin = orig;
                    }
                    plotRect1.Top = ymin;
                    plotRect1.Height = ymax - ymin;
                }
            }

            // Passes the adjusted limits through the base once more before returning.
            return base.AdjustLimits(plotRect1);
        }

        /// <summary>
        /// Finds the baseline value for non-ranged area closure, clamped to the value axis range.
        /// Example: origin NaN gives 0, and on an axis of 5..20 that clamps to 5, so the fill
        /// starts at the visible bottom. When rotated, the Y axis origin is clamped to the X axis
        /// range, because the value axis is horizontal.
        /// </summary>
        double CalcOrigin()
        {
            var orig = 0.0;
            var chart = _chart;
            if (chart.IsRotated())
            {
                orig = double.IsNaN(chart.AxisY.Origin) ? 0 : chart.AxisY.Origin;
                if (orig > chart.AxisX.GetMax())
                    orig = chart.AxisX.GetMax();
                else if (orig < chart.AxisX.GetMin())
                    orig = chart.AxisX.GetMin();
            }
            else
            {
                orig = double.IsNaN(chart.AxisX.Origin) ? 0 : chart.AxisX.Origin;
                if (orig > chart.AxisY.GetMax())
                    orig = chart.AxisY.GetMax();
                else if (orig < chart.AxisY.GetMin())
                    orig = chart.AxisY.GetMin();
            }
            return orig;
        }

        /// <summary>
        /// A series counts as ranged when it has a non-empty third value array, used as the upper
        /// bound of each point.
        /// </summary>
        bool IsRanged(ISeries series)
        {
            var bmin = series.GetValues(2);
            return bmin != null && bmin.Length > 0;
        }

        /// <summary>
        /// Bundles the engine, the axes, the pixel lists for the top line and the stacked base, and
        /// the styling, so DrawNaNs gets them in one argument.
        /// </summary>
        class RenderContext
        {
            public IRenderEngine engine;
            public IAxis ax, ay;
            public List<double> xvals, yvals;
            public List<double> xvals0, yvals0;
            public object stroke, fill;
            public double swidth;
        }

        /// <summary>
        /// Builds pixel lists for one series, registers hit areas, then fills and outlines the
        /// area. Each valid point adds one entry to xvals and yvals. Stacked series also add the
        /// previous stack level to the base lists. Invalid points add NaN markers unless nulls are
        /// interpolated. When markers exist the lists go to DrawNaNs; otherwise they are closed
        /// into one polygon here.
        /// </summary>
        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var ax = GetAxisX(series);
            var ay = GetAxisY(series);
            Func<double, double, double> convx = GetConvertFuncX(ax, ay);
            Func<double, double, double> convy = GetConvertFuncY(ax, ay);
            var series2 = GetSeries();

            var crect = GetClipRect(ax, ay);
            // The index comes from the animated series list when there is one, so hit-test tags
            // match what is drawn.
            int iser = series2.IndexOf(series);
            ISeries ser = series;

            // GetValues(0) gives the Y values and GetValues(1) the X values, which are optional;
            // for a ranged series the Y values also serve as lower bounds.
            var yvals0 = series.GetValues(0);
            var origys0 = series.GetValues(1);

            var hasMinsAndMaxs = IsRanged(series);
            List<double> mins = null, maxs = null;
            if (hasMinsAndMaxs)
            {
                mins = series.GetValues(0).ToList();
                maxs = series.GetValues(2).ToList();

                // sort values
                for (int i = 0; i < yvals0.Length; i++)
                {
                    var @min = mins[i];
                    var @max = maxs[i];
                    if (max < min)
                    {
                        var t = mins[i];
                        mins[i] = maxs[i];
                        maxs[i] = t;
                    }
                }
            }


            if (yvals0 == null)
                return;

            yvals0 = TransformValues(yvals0, AxisType.Y, ser);
            origys0 = TransformValues(origys0, AxisType.X, ser);

            int npt = yvals0.Length;
            bool useXValues = true;

            // Without X values the point index becomes the X value. Otherwise npt is cut to the
            // shorter array so indexing stays in range.
            if (origys0 == null)
            {
                useXValues = false;
                origys0 = new double[npt];
            }
            else if (origys0.Length < npt)
                npt = origys0.Length;
            if (npt == 0)
                return;

            // Array.Sort(keys, items) sorts the X values and moves the Y values in step, so the
            // line runs left to right. Y is cloned first so the reorder applies to a copy.
            if (useXValues)
            {
                yvals0 = (double[])yvals0.Clone();
                Array.Sort(origys0, yvals0);
            }

            var xvals = new List<double>();
            var yvals = new List<double>();
            var xvals0 = new List<double>();
            var yvals0tmp = new List<double>();

            List<double> miny = null, maxy = null;

            var stacking = this.Chart.Stacking;
            bool stacked = stacking != Stacking.None;
            bool stacked100pc = stacking == Stacking.Stacked100pc;
            // A series whose own chart type differs from the chart's is never stacked.
            if (IsCustomChartType(ser))
            {
                stacked = stacked100pc = false;
            }
            bool rotated = this.Chart.IsRotated();
            bool isRadar = this.Chart is IRadarChart;
            bool haveInvalidData = false;
            bool interpolateNulls = this.GetOption<bool>("InterpolateNulls");
            // Radar charts draw closed rings, which cannot be split into chunks, so they skip
            // buffering.
            this.maxBufLen = isRadar ? 0 : RenderUtils.GetValue<int>(engine, "DrawPolygonBufferLength");
            double xmax = double.NaN, xmin = double.NaN;
            var origin = CalcOrigin();
            // Symbol callbacks are raised only for unstacked, non-radar series with a custom
            // symbol. miny and maxy later hold copies of the pixel X and Y lists.
            var sym = series.HasCustomSymbol && !stacked && !isRadar;
            if (sym)
            {
                miny = new List<double>();
                maxy = new List<double>();
            }
            for (int i = 0; i < npt; i++)
            {
                double origx = (useXValues) ? origys0[i] : i;
                double y = yvals0[i];

                // xmin and xmax cover every X value, valid or not, and give the horizontal extent
                // of the baseline closure points.
                if (double.IsNaN(xmax) || origx > xmax)
                    xmax = origx;
                if (double.IsNaN(xmin) || origx < xmin)
                    xmin = origx;


                if (DataUtils.IsValid(origx, y))
                {
                    // On a rotated chart the category value maps through the Y converter, so x
                    // here holds a vertical pixel position.
                    double x = (rotated) ? convy(y, origx) : convx(origx, y);
                    if (stacked)
                    {
                        if (stacked100pc)
                        {
                            // For 100% stacking each value becomes its share of the absolute sum
                            // at that X. Example: 3 out of a total of 12 becomes 0.25.
                            double absSum = this._dataInfo.getStackedAbsSum(origx);
                            y = (absSum != 0) ? y / absSum : 0;
                        }

                        // Positive and negative values stack on separate running sums keyed by X,
                        // shared across series. tmpy is the level before this series and becomes
                        // its base. Example: an earlier series leaves 3 at x=2, this one adds 4,
                        // so y is 7 and the base is 3.
                        double tmpy = 0;
                        if (y >= 0)
                        {
                            stackPos.TryGetValue(origx, out tmpy);
                            y = stackPos[origx] = tmpy + y;
                        }
                        else
                        {
                            stackNeg.TryGetValue(origx, out tmpy);
                            y = stackNeg[origx] = tmpy + y;
                        }
                        if (rotated)
                        {
                            // The base is clamped to the axis minimum so the lower edge of the
                            // stack never goes below the visible range.
                            if (tmpy < ax.GetMin())
                                tmpy = ax.GetMin();
                            xvals0.Add(ax.Convert(tmpy)); //For rotated chart
                            yvals0tmp.Add(x);
                        }
                        else
                        {
                            xvals0.Add(convx(origx, tmpy));
                            if (tmpy < ay.GetMin())
                                tmpy = ay.GetMin();
                            yvals0tmp.Add(convy(origx, tmpy));
                        }
                    }

                    if (rotated)
                    {
                        double cx = ax.Convert(y);

                        if (!double.IsNaN(x) && !double.IsNaN(cx))
                        {
                            // A ranged series traces its upper bounds here; the lower bounds are
                            // added later in reverse order to close the band.
                            if (hasMinsAndMaxs)
                            {
                                var cmin = ax.Convert(maxs[i]);
                                xvals.Add(cmin);
                                yvals.Add(x);
                            }
                            else
                            {
                                xvals.Add(cx);
                                yvals.Add(x);
                            }
                            // Only points inside the clip rectangle get a circular hit area. Its
                            // tag carries the series index, point index and data values, using the
                            // upper bound for ranged series.
                            if (crect.Contains(cx, x))
                            {
                                var cea = new CircleArea(new _Point(cx, x), DEFAULT_SYM_SIZE);
                                if (hasMinsAndMaxs)
                                {
                                    cea.Tag = new DataPoint(iser, i, maxs[i], origx);
                                }
                                else
                                {
                                    cea.Tag = new DataPoint(iser, i, y, origx);
                                }
                                this.HitTester.Add(cea, iser);
                            }
                        }
                        else
                        {
                            haveInvalidData = true;
                            // A conversion that fails in a stacked series adds no marker, so only
                            // invalid source data breaks a stacked area into runs.
                            if (!stacked && !interpolateNulls)
                            {
                                xvals.Add(double.NaN);
                                yvals.Add(double.NaN);
                            }
                        }

                    }
                    else
                    {
                        double cy = convy(origx, y);
                        x = convx(origx, y);
                        if (!double.IsNaN(x) && !double.IsNaN(cy))
                        {
                            if (hasMinsAndMaxs)
                            {
                                var cymax = ay.Convert(maxs[i]);
                                xvals.Add(x);
                                yvals.Add(cymax);
                            }
                            else
                            {
                                xvals.Add(x);
                                yvals.Add(cy);
                            }

                            if (crect.Contains(x, cy))
                            {
                                var cea = new CircleArea(new _Point(x, cy), DEFAULT_SYM_SIZE);
                                if (hasMinsAndMaxs)
                                {
                                    cea.Tag = new DataPoint(iser, i, origx, maxs[i]);
                                }
                                else
                                {
                                    cea.Tag = new DataPoint(iser, i, origx, y);
                                }
                                this.HitTester.Add(cea, iser);
                            }
                        }
                        else
                        {
                            haveInvalidData = true;
                            if (!stacked && !interpolateNulls)
                            {
                                xvals.Add(double.NaN);
                                yvals.Add(double.NaN);
                            }
                        }
                    }
                }
                else
                {
                    haveInvalidData = true;
                    if (!interpolateNulls)
                    {
                        xvals.Add(double.NaN);
                        yvals.Add(double.NaN);
                        // Stacked base lists get matching NaN markers so their indices stay
                        // aligned with xvals and yvals in DrawNaNs.
                        if (stacked)
                        {
                            xvals0.Add(double.NaN);
                            yvals0tmp.Add(double.NaN);
                        }
                    }
                }
            }

            var style = GetStyle(ser);
            int iser2 = series2.IndexOf(series);
            var stroke = style.Stroke;
            var fill = style.Fill;
            // With no style colors, the palette color is used for both the outline and the fill,
            // and the fill is made translucent. A selected series without a fill gets the same
            // translucent palette fill.
            if (stroke == null && fill == null)
            {
                stroke = fill = _chart.GetColor(iser2);
                fill = AddTransparency(fill);
            }
            else if (fill == null && IsSelected(series))
            {
                fill = _chart.GetColor(iser2);
                fill = AddTransparency(fill);
            }

            double swidth = style.StrokeThickness;

            // The clip is left off while animating, so moving shapes are not cut at the plot edge.
            if (!IsAnimating)
                engine.SetClipRect(crect);

            // These copies are taken before closure or base points are appended, so symbols sit
            // only on real data points.
            if (sym)
            {
                miny.AddRange(xvals);
                maxy.AddRange(yvals);
            }

            // NaN markers exist only when nulls are not interpolated, so in that case the area is
            // drawn run by run.
            if (!interpolateNulls && haveInvalidData)
            {
                var rc = new RenderContext
                {
                    engine = engine,
                    ax = ax,
                    ay = ay,
                    fill = fill,
                    stroke = stroke,
                    swidth = swidth,
                    xvals = xvals,
                    yvals = yvals,
                    xvals0 = xvals0,
                    yvals0 = yvals0tmp
                };
                DrawNaNs(rc, iser, npt, mins, origin, rotated, stacked, isRadar, hasMinsAndMaxs);
            }
            else
            {
                // ConvertPoints runs on the top line alone, before any closure points are added,
                // so splines and steps do not bend the baseline.
                ConvertPoints(xvals, yvals);

                // The stacked base is appended in reverse, so the polygon runs along the top line
                // and back along the previous level. On radar charts the first series has no base.
                // Later series repeat each ring's first point, so both the outer and the inner
                // ring close.
                if (stacked)
                {
                    ConvertPoints(xvals0, yvals0tmp);
                    if (isRadar)
                    {
                        if (iser > 0)
                        {
                            xvals.Add(xvals[0]);
                            yvals.Add(yvals[0]);
                            xvals0.Add(xvals0[0]);
                            yvals0tmp.Add(yvals0tmp[0]);
                            xvals0.Reverse(); //Fix for drawing direction stacked series for radar
                            yvals0tmp.Reverse();

                            xvals.AddRange(xvals0);
                            yvals.AddRange(yvals0tmp);
                        }
                    }
                    else
                    {
                        xvals0.Reverse(); //Fix for drawing direction
                        yvals0tmp.Reverse();
                        xvals.AddRange(xvals0);
                        yvals.AddRange(yvals0tmp);
                    }
                }
                else if (!isRadar)
                {
                    // When nulls are interpolated, invalid points added nothing to xvals. Dropping
                    // NaN bounds keeps the bound lists as long as the pixel lists, so the reverse
                    // loops below pair the right entries.
                    if (interpolateNulls && hasMinsAndMaxs)
                    {
                        var newmaxs = new List<double>();
                        foreach (var v in maxs)
                        {
                            if (!double.IsNaN(v))
                                newmaxs.Add(v);
                        }
                        maxs.Clear();
                        maxs.AddRange(newmaxs);
                        newmaxs.Clear();
                        foreach (var v in mins)
                        {
                            if (!double.IsNaN(v))
                                newmaxs.Add(v);
                        }
                        mins.Clear();
                        mins.AddRange(newmaxs);
                        newmaxs.Clear();
                    }
                    if (rotated)
                    {
                        if (hasMinsAndMaxs)
                        {
                            // Walks the lower bounds backwards to close the band, reusing each
                            // point's category coordinate from the top line.
                            for (int i = mins.Count - 1; i >= 0; i--)
                            {
                                var min = mins[i];
                                var cxmin = ax.Convert(min);
                                xvals.Add(cxmin);
                                yvals.Add(yvals[i]);
                            }
                        }
                        else
                        {
                            // add closure points
                            yvals.Add(ay.Convert(xmax));
                            yvals.Add(ay.Convert(xmin));
                            xvals.Add(ax.Convert(origin));
                            xvals.Add(ax.Convert(origin));
                        }
                    }
                    else
                    {
                        if (hasMinsAndMaxs)
                        {
                            for (int i = mins.Count - 1; i >= 0; i--)
                            {
                                double origx = (useXValues) ? origys0[i] : i;
                                double min = mins[i];
                                var cymin = convy(origx, min);

                                xvals.Add(xvals[i]);
                                yvals.Add(cymin);
                            }
                        }
                        else
                        {
                            // add closure points
                            xvals.Add(ax.Convert(xmax));
                            xvals.Add(ax.Convert(xmin));
                            yvals.Add(ay.Convert(origin));
                            yvals.Add(ay.Convert(origin));
                        }
                    }
                }

                // The fill is drawn without a stroke, and the outline is drawn afterwards as a
                // separate polyline.
                engine.SetFill(fill);
                engine.SetStroke(null);


                DrawAreaBuffered(engine, xvals.ToArray(), yvals.ToArray(), this.maxBufLen, rotated, stacked);

                // Removes the appended base or closure points so the outline follows only the data
                // line and not the baseline. Ranged bands keep their lower edge in the outline.
                if (!isRadar)
                {
                    if (stacked)
                    {
                        xvals.RemoveRange(xvals.Count - xvals0.Count, xvals0.Count);
                        yvals.RemoveRange(yvals.Count - yvals0tmp.Count, yvals0tmp.Count);
                    }
                    else if (!hasMinsAndMaxs)
                    {
                        xvals.RemoveRange(xvals.Count - 2, 2);
                        yvals.RemoveRange(yvals.Count - 2, 2);
                    }
                }

                engine.SetStroke(stroke);
                engine.SetStrokeThickness(swidth);
                engine.SetStrokePattern(style.StrokePattern);
                engine.SetFill(null);
                engine.DrawLines(xvals.ToArray(), yvals.ToArray());

                // The outline is also registered as a line hit area for the series.
                this.HitTester.Add(new LinesArea(xvals, yvals), iser);
            }

            if (sym)
            {
                // Symbol callbacks fire only for points that are finite and inside the clip
                // rectangle; Rendering is raised before Rendered for each point.
                npt = Math.Min(miny.Count, maxy.Count);
                for (int i = 0; i < npt; i++)
                {
                    double x = miny[i];
                    double y = maxy[i];
                    if (IsValid(x, y, crect))
                    {
                        ser.OnSymbolRendering(engine, i, x, y);
                        ser.OnSymbolRendered(engine, i, x, y);
                    }
                }
            }

            // Clears the clip set earlier, so later drawing on the engine is not cut.
            engine.SetClipRect(null);
        }

        /// <summary>
        /// Splits the pixel lists at NaN markers into runs. Each run with at least two points is
        /// stroked as a line and registered for hit testing. It is then closed with its lower
        /// bounds, its reversed stacked base, or origin points, and filled. A single point between
        /// two gaps draws nothing. len is the original point count, but the lists can be shorter,
        /// so the loop stops at the list end.
        /// </summary>
        void DrawNaNs(RenderContext rc, int iser, int len, List<double> lows, double origin, bool rotated, bool stacked, bool isRadar, bool isRanged)
        {
            IRenderEngine engine = rc.engine;
            List<double> xvals = rc.xvals;
            List<double> yvals = rc.yvals;
            List<double> xvals0 = rc.xvals0;
            List<double> yvals0 = rc.yvals0;
            List<double> subxvals = new List<double>();
            List<double> subyvals = new List<double>();

            List<double> subxvals0 = null, subyvals0 = null;
            List<double> subminy = null;
            if (isRanged)
            {
                subminy = new List<double>();
            }

            if (stacked)
            {
                subxvals0 = new List<double>();
                subyvals0 = new List<double>();
            }
            for (int i = 0; i < len; i++)
            {
                if ( i >= xvals.Count)
                {
                    break;
                }
                // A marker ends the current run: it is drawn if long enough, and the run buffers
                // are cleared so the next run starts fresh.
                if (double.IsNaN(xvals[i]))
                {
                    if (subxvals.Count > 1)
                    {
                        ConvertPoints(subxvals, subyvals);

                        engine.SetStroke(rc.stroke);
                        engine.SetStrokeThickness(rc.swidth);
                        engine.SetFill(null);
                        engine.DrawLines(subxvals.ToArray(), subyvals.ToArray());

                        // Copies are registered, because the run lists are extended with closure
                        // points and then cleared and reused.
                        HitTester.Add(new LinesArea(subxvals.ToList(), subyvals.ToList()), iser);
                        if (!isRadar)
                        {
                            if (rotated)
                            {
                                if (isRanged)
                                {
                                    for (int j = subyvals.Count - 1; j >= 0; j--)
                                    {
                                        var v = rc.ax.Convert(subminy[j]);
                                        subyvals.Add(subyvals[j]);
                                        subxvals.Add(v);
                                    }
                                }
                                else if(stacked)
                                {
                                    subxvals0.Reverse();
                                    subyvals0.Reverse();

                                    subxvals.AddRange(subxvals0);
                                    subyvals.AddRange(subyvals0);
                                }
                                else
                            {
                                    // add closure points
                                    subyvals.Add(subyvals[subyvals.Count - 1]);
                                    subyvals.Add(subyvals[0]);
                                    subxvals.Add(rc.ax.Convert(origin));
                                    subxvals.Add(rc.ax.Convert(origin));

                                }
                            }
                            else
                            {
                                if (isRanged)
                                {
                                    for (int j = subxvals.Count - 1; j >= 0; j--)
                                    {
                                        var v = rc.ay.Convert(subminy[j]);
                                        subxvals.Add(subxvals[j]);
                                        subyvals.Add(v);
                                    }
                                }
                                else if (stacked)
                                {
                                    subxvals0.Reverse();
                                    subyvals0.Reverse();

                                    subxvals.AddRange(subxvals0);
                                    subyvals.AddRange(subyvals0);
                                }
                                else
                                {
                                    // add closure points
                                    subxvals.Add(subxvals[subxvals.Count - 1]);
                                    subxvals.Add(subxvals[0]);
                                    subyvals.Add(rc.ay.Convert(origin));
                                    subyvals.Add(rc.ay.Convert(origin));
                                }
                            }
                        }
                        engine.SetFill(rc.fill);
                        engine.SetStroke(null);
                        // A ranged run keeps its stroke on the filled polygon; other runs are
                        // filled without one.
                        if (isRanged)
                        {
                            engine.SetStroke(rc.stroke);
                        }
                        DrawAreaBuffered(engine, subxvals.ToArray(), subyvals.ToArray(), maxBufLen, rotated, stacked);

                    }
                    subxvals.Clear();
                    subyvals.Clear();
                    if (isRanged)
                        subminy.Clear();
                    if (stacked)
                    {
                        subxvals0.Clear();
                        subyvals0.Clear();
                    }
                    continue;
                }
                else
                {
                    subxvals.Add(xvals[i]);
                    subyvals.Add(yvals[i]);
                    if (isRanged)
                    {
                        subminy.Add(lows[i]);
                    }

                    if (stacked)
                    {
                        subxvals0.Add(xvals0[i]);
                        subyvals0.Add(yvals0[i]);
                    }
                }
            }

            // Draws the run still open when the loop ends, because no trailing marker triggers it.
            if (subxvals.Count > 1)
            {
                ConvertPoints(subxvals, subyvals);

                engine.SetStroke(rc.stroke);

                engine.SetStrokeThickness(rc.swidth);
                engine.SetFill(null);
                engine.DrawLines(subxvals.ToArray(), subyvals.ToArray());

                HitTester.Add(new LinesArea(subxvals, subyvals), iser);
                if (!isRadar)
                {
                    if (rotated)
                    {
                        if (isRanged)
                        {
                            for (int j = subyvals.Count - 1; j >= 0; j--)
                            {
                                var v = rc.ax.Convert(subminy[j]);
                                subyvals.Add(subyvals[j]);
                                subxvals.Add(v);
                            }
                        }
                        else if (stacked)
                        {
                            subxvals0.Reverse();
                            subyvals0.Reverse();

                            subxvals.AddRange(subxvals0);
                            subyvals.AddRange(subyvals0);
                        }
                        else
                        {
                            // add closure points
                            subyvals.Add(subyvals[subyvals.Count - 1]);
                            subyvals.Add(subyvals[0]);
                            subxvals.Add(rc.ax.Convert(origin));
                            subxvals.Add(rc.ax.Convert(origin));
                        }
                    }
                    else
                    {
                        if (isRanged)
                        {
                            for (int j = subxvals.Count - 1; j >= 0; j--)
                            {
                                var v = rc.ay.Convert(subminy[j]);
                                subxvals.Add(subxvals[j]);
                                subyvals.Add(v);
                            }
                        }
                        else if (stacked)
                        {
                            subxvals0.Reverse();
                            subyvals0.Reverse();

                            subxvals.AddRange(subxvals0);
                            subyvals.AddRange(subyvals0);
                        }
                        else
                        {
                            // add closure points
                            subxvals.Add(subxvals[subxvals.Count - 1]);
                            subxvals.Add(subxvals[0]);
                            subyvals.Add(rc.ay.Convert(origin));
                            subyvals.Add(rc.ay.Convert(origin));
                        }
                    }
                }
                engine.SetFill(rc.fill);
                engine.SetStroke(rc.stroke);
                DrawAreaBuffered(engine, subxvals.ToArray(), subyvals.ToArray(), maxBufLen, rotated, stacked);

            }
        }

        /// <summary>
        /// Splines take priority: with both flags set, only the spline is applied, and it needs at
        /// least two points. Both conversions replace the list contents in place.
        /// </summary>
        void ConvertPoints(List<double> xs, List<double> ys)
        {
            if ((this.Flags & PlotterFlags.Splines) != 0 && xs.Count > 1 && ys.Count > 1)
            {
                var sr = Spline.ConvertToSpline(xs, ys);
                xs.Clear();
                xs.AddRange(sr.Xs);
                ys.Clear();
                ys.AddRange(sr.Ys);
                return;
            }
            if ((this.Flags & PlotterFlags.Step) != 0)
            {
                CalculateStepPoints(xs, ys);
            }
        }

        /// <summary>
        /// Draws one polygon, or several overlapping chunks when the point count is over the limit.
        /// Chunks start maxBufferLen - 1 apart, so neighbours share an edge. Example, non-stacked:
        /// xlen 10 and limit 4 give chunks at 0, 3 and 6, each with four points plus two closure
        /// points. Those closure points take the final coordinate on the value axis from the last
        /// entry of the full list.
        /// </summary>
        void DrawAreaBuffered(IRenderEngine engine, double[] xs, double[] ys, int maxBufferLen, bool rotated, bool stacked)
        {
            int xlen = xs.Length;
            if (maxBufferLen > 0 && xlen > maxBufferLen)
            {
                // A stacked polygon is a top half followed by its reversed base. Each chunk pairs
                // a slice of the top with the matching slice from the end. Example: xlen 12 and
                // limit 8 (halved to 4) give n=4 with xs[0..3] plus xs[8..11], then n=3 with
                // xs[3..5] plus xs[6..8].
                if (stacked)
                {
                    //Use two part of array
                    maxBufferLen /= 2;
                    for (int start = 0; start < xlen / 2; start += (maxBufferLen - 1))
                    {
                        int n = (start + maxBufferLen) >= (xlen / 2) ? ((xlen / 2) - start) : maxBufferLen;
                        double[] xbuf = new double[n * 2];
                        double[] ybuf = new double[n * 2];
                        Array.Copy(xs, start, xbuf, 0, n);
                        Array.Copy(ys, start, ybuf, 0, n);
                        Array.Copy(xs, xlen - start - n, xbuf, n, n);
                        Array.Copy(ys, xlen - start - n, ybuf, n, n);
                        engine.DrawPolygon(xbuf, ybuf);
                    }
                }
                else
                {
                    for (int start = 0; start < xlen - 2; start += (maxBufferLen - 1))
                    {
                        int n = (start + maxBufferLen) >= xlen - 2 ? xlen - start : maxBufferLen;
                        double[] xbuf = new double[n + 2];
                        double[] ybuf = new double[n + 2];
                        Array.Copy(xs, start, xbuf, 0, n);
                        Array.Copy(ys, start, ybuf, 0, n);

                        // add closure points
                        if (rotated)
                        {
                            xbuf[n] = xs[xlen - 1];
                            xbuf[n + 1] = xs[xlen - 1];
                            ybuf[n] = ybuf[n - 1];
                            ybuf[n + 1] = ybuf[0];
                        }
                        else
                        {
                            xbuf[n] = xbuf[n - 1];
                            xbuf[n + 1] = xbuf[0];
                            ybuf[n] = ys[xlen - 1];
                            ybuf[n + 1] = ys[xlen - 1];
                        }

                        engine.DrawPolygon(xbuf, ybuf);
                    }
                }
            }
            else
                engine.DrawPolygon(xs, ys);
        }

        /// <summary>
        /// Inserts a corner point between each pair of neighbours so the line moves in steps.
        /// Working backwards keeps the indices below i unchanged. Example, non-rotated: xs [0,1,2]
        /// and ys [5,7,9] become points (0,5),(1,5),(1,7),(2,7),(2,9). On a rotated chart the step
        /// goes the other way. Lists of unequal length or with fewer than two points are left
        /// alone.
        /// </summary>
        void CalculateStepPoints(List<double> xs, List<double> ys)
        {
            var cnt = xs.Count;
            var cntys = ys.Count;
            if (cnt != cntys || cnt < 2)
            {
                return;
            }
            for (int i = cnt - 2; i >= 0; i--)
            {
                if (_chart.IsRotated())
                {
                    xs.Insert(i + 1, xs.ElementAt(i));
                    ys.Insert(i + 1, ys.ElementAt(i + 1));
                }
                else
                {
                    xs.Insert(i + 1, xs.ElementAt(i + 1));
                    ys.Insert(i + 1, ys.ElementAt(i));
                }
            }
        }

        /// <summary>
        /// Requires both coordinates to pass DataUtils.IsValid and to lie inside the rectangle,
        /// edges included.
        /// </summary>
        bool IsValid(double x, double y, _Rect prect)
        {
            return (DataUtils.IsValid(x) && DataUtils.IsValid(y) &&
                x >= prect.Left && x <= prect.Right && y >= prect.Top && y <= prect.Bottom);
        }

    }
}

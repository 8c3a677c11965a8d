/*
 * Draws histogram and ranged-histogram series as bars, with an optional frequency polygon and
 * normal curve on top. AdjustLimits sizes the data rectangle and stores the axis origin in
 * _origin. PlotSeries then uses whatever _origin the last AdjustLimits call stored (0 before any
 * call) as the bar baseline. Bin positions and heights come from GetValues, which either reads the
 * series' own values or bins them with HistogramCalculator and records the resulting bin width per
 * series in dictBinWidths. Series that are not IHistogramSeries are wrapped in
 * HistogramSeriesWrapper, which reads its settings from chart options. Every drawn bar and polygon
 * vertex is registered with the hit tester, and the bars' pixel bounding box sizes the normal
 * curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SmartAssembly.Attributes;

namespace C1.Chart.Plotters
{
    /// <summary>
    /// Plotter for Histogram and RangedHistogram chart types; other chart types passed to
    /// PlotSeries draw nothing.
    /// </summary>
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    class HistogramPlotter : BasePlotter
    {
        /// <summary>
        /// One unit of bar width, scaled by the bin width for plain histograms and used as is for
        /// ranged ones.
        /// </summary>
        const double DEFAULT_WIDTH = 1;
        /// <summary>
        /// Baseline value for bars, written by AdjustLimits and read by PlotSeries.
        /// </summary>
        double _origin;

        /// <summary>
        /// Bin width computed by GetValues for each series it had to bin itself, looked up by
        /// PlotSeries when the series reports no bin width of its own.
        /// </summary>
        private Dictionary<ISeries, double> dictBinWidths = new Dictionary<ISeries, double>();

        public HistogramPlotter(IChart chart, DataInfo info)
            : base(chart, info)
        {
        }
        public override void Clear()
        {
            base.Clear();
        }

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            var chart = Chart;
            double min = _dataInfo.getMinX(); ;
            double minY = _dataInfo.getMinY();
            double max = _dataInfo.getMaxX();
            double maxY = _dataInfo.getMaxY();
            double deltaX = _dataInfo.getDeltaX();

            // A zero or negative step, as with a single bin, would give the rectangle no room for
            // a bar, so one unit is used instead.
            if (deltaX <= 0)
            {
                deltaX = 1;
            }

            // Histogram bars start at their x value, while ranged bars are centered on it, so only
            // the latter need half a step of room on the left. For min 1, max 5 and step 1, a
            // Histogram spans 1 to 7 and a ranged one 0.5 to 6.5.
            double pad = chart.ChartType == ChartType.Histogram ? 0 : 0.5;

            if (chart.IsRotated())
            {
                // A NaN axis origin means 0.
                _origin = double.IsNaN(chart.AxisY.Origin) ? 0 : chart.AxisY.Origin;

                // On a linear axis the value range is stretched to include the origin so bars can
                // reach their baseline. With a log base set, no stretching is done.
                if (double.IsNaN(chart.AxisY.LogBase))
                {
                    if (_origin > maxY)
                    {
                        maxY = _origin;
                    }
                    else if (_origin < minY)
                    {
                        minY = _origin;
                    }
                }

                // Rotated charts swap the roles: values run horizontally and bin positions
                // vertically.
                return new _Rect(minY, min - pad * deltaX, maxY - minY, max - min + deltaX);
            }

            _origin = double.IsNaN(chart.AxisX.Origin) ? 0 : chart.AxisX.Origin;

            if (double.IsNaN(Chart.AxisY.LogBase))
            {
                if (_origin > maxY)
                {
                    maxY = _origin;
                }
                else if (_origin < minY)
                {
                    minY = _origin;
                }
            }

            return new _Rect(min - pad * deltaX, minY, max - min + deltaX, maxY - minY);
        }

        /// <summary>
        /// Hook for a per-bar baseline; here every bar uses the shared origin.
        /// </summary>
        public virtual double GetSymbolOrigin(ISeries ser, double origin, int i, int len)
        {
            return origin;
        }

        /// <summary>
        /// Histogram series return null so the series-level fill and stroke are kept. Any other
        /// series must implement IStyleProvider for the cast to work.
        /// </summary>
        public virtual _Style GetSymbolStyle(ISeries ser, int i, int len)
        {
            if (ser is C1.Chart.IHistogramSeries || ser is C1.Chart.IRangedHistogramSeries)
            {
                return null;
            }

            return ((C1.Chart.IStyleProvider)ser).GetStyle("Symbol");
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            // A series without its own chart type inherits the chart's type.
            ChartType? ct = series.ChartType == null && Chart != null ? Chart.ChartType : series.ChartType;

            bool rangeHist, histogram, frequencyPolygon;
            ChartType ?histChartType = ct;
            
            rangeHist = histChartType == ChartType.RangedHistogram;

            histChartType = ct;
            if (histChartType != ChartType.Histogram && !rangeHist)
            {
                return;
            }

            // Ranged drawing needs the series' own labels and bin data, so other series are
            // skipped.
            if (rangeHist && !(series is IRangedHistogramSeries))
            {
                return;
            }
            
            var hist =  GetHistogramSeries(series);

            histogram = frequencyPolygon = false;
            if (!rangeHist)
            {
                var app = hist.HistogramAppearance;
                // Each flag is set when the appearance value contains that flag's bits. A combined
                // value that holds both flags sets both.
                histogram = (app & HistogramAppearance.Histogram) == HistogramAppearance.Histogram;
                frequencyPolygon = (app & HistogramAppearance.FrequencyPolygon) == HistogramAppearance.FrequencyPolygon;
            }

            // Plain histograms read bin settings through the histogram view, which may be a
            // wrapper. Ranged ones read them from the series itself.
            var dist = !rangeHist ? (IDistributionSeries)hist : (IDistributionSeries)series;

            double[] xvals = GetValues(series,1, dictBinWidths);
            string[] xLabels = (histChartType == ChartType.RangedHistogram)? ((IRangedHistogramSeries)dist).GetXLabels(): null;
            // For ranged histograms each bin position is labeled with the series' own label on the
            // category axis, which is Y when rotated. Dictionary.Add throws if two bins share a
            // position.
            if(xvals != null && xvals.Length > 0 && xLabels != null && xLabels.Length > 0)
            {
                Dictionary<double, string> d = new Dictionary<double, string>();
                for (int i = 0; i < xvals.Length; i++)
                {
                    d.Add(xvals[i], xLabels[i]);
                }
                var axisX = series.AxisX == null? series.Chart.AxisX: series.AxisX;
                var axisY = series.AxisY == null? series.Chart.AxisY: series.AxisY;
                if (series.Chart.IsRotated())
                {
                    axisY.CustomLabels = d;
                }
                else
                {
                    axisX.CustomLabels = d;
                }
            }
            
            int si = Chart.Series.IndexOf(series);

            double defWidth = DEFAULT_WIDTH;
            double gapWidth = 0;

            var axisx = GetAxisX(series);
            var axisy = GetAxisY(series);

            double width = defWidth;
            double symStep = defWidth;

            // Dimension 0 holds bar heights and dimension 1 bin positions; each call recomputes
            // bins when the series needs binning.
            double[] vals = GetValues(series, 0, dictBinWidths);
            double[] xs = GetValues(series, 1, dictBinWidths);
            if (vals == null)
            {
                return;
            }

            vals = TransformValues(vals, AxisType.Y, series);
            xs = TransformValues(xs, AxisType.X, series);

            int sind = Chart.Series.IndexOf(series);

            var sty = GetStyle(series);
            var selSym = GetSelectedSymStyle(series);
            if (selSym != null && selSym.Fill == null)
            {
                selSym.Fill = _chart.GetColor(sind);
            }

            var altSty = ((IStyleProvider)series).GetStyle("AltStyle");
            int selIndex = (Chart.SelectedSeries == series) ? Chart.SelectedIndex : -1;
            object stroke = sty.Stroke, fill = sty.Fill;
            // With no stroke or fill in the style, both take the series' palette color and the
            // fill is made translucent. A selected series with only a stroke also gets that
            // translucent fill.
            if (stroke == null && fill == null)
            {
                stroke = fill = _chart.GetColor(sind);
                fill = AddTransparency(fill);
            }
            else if (fill == null && IsSelected(series))
            {
                fill = _chart.GetColor(sind);
                fill = AddTransparency(fill);
            }
            var th = sty.StrokeThickness;

            // Only as many bars as both arrays can supply are drawn.
            int len = vals.Length;
            if (xs != null)
            {
                len = Math.Min(len, xs.Length);
            }

            double ox = _origin;
            List<double> x2 = new List<double>();
            List<double> y2 = new List<double>();

            // A NaN from the series falls back to the width GetValues computed. If none was
            // recorded, TryGetValue leaves 0.
            double exWidth = dist.BinWidth;
            if (double.IsNaN(exWidth))
            {
                dictBinWidths.TryGetValue(series, out exWidth);
            }
            // Only plain histograms scale the bar by the bin width, so a bin width of 2.5 makes
            // each bar run from x to x + 2.5.
            if (hist is IDistributionSeries && histChartType == ChartType.Histogram)
            {
                width *= exWidth;
                symStep *= exWidth;
            }
            bool hs = series.HasCustomSymbol;
            bool rotated = Chart.IsRotated();
            var clipRect = GetClipRect(axisx, axisy);
            engine.SetClipRect(clipRect);
            // Pixel trackers despite their names: maxX keeps the smallest left edge, maxY the
            // largest right edge, minY the smallest top and nmaxY the largest bottom. Together
            // they give the bounding box of the drawn bars.
            double maxX = double.MaxValue, maxY = double.MinValue, nmaxY = double.MinValue, minY = double.MaxValue;
            if (!rotated)
            {
                // The baseline is clamped into the value axis range, so with an axis of 10 to 50
                // and origin 0 bars start at 10.
                if (ox < axisy.GetMin()) { ox = axisy.GetMin(); }
                else if (ox > axisy.GetMax()) { ox = axisy.GetMax(); }
                double oy = axisy.Convert(ox);
                var xmin = axisx.GetMin();
                var xmax = axisx.GetMax();
                for (int i = 0; i < len; i++)
                {
                    double x = xs != null ? xs[i] : i;
                    double v = vals[i];
                    // Polygon vertices sit at bin centers. One is collected for every point,
                    // whether or not its bar is drawn.
                    x2.Add(axisx.Convert(x + exWidth / 2));
                    y2.Add(axisy.Convert(v));

                    _Style symstyle = GetSymbolStyle(series, i, len);
                    if (symstyle != null)
                    {
                        // A symbol style overrides fill, stroke and thickness only if it has a
                        // fill or stroke. The values then carry over to the following bars.
                        if (symstyle.Fill != null || symstyle.Stroke != null)
                        {
                            fill = symstyle.Fill;
                            stroke = symstyle.Stroke;
                            th = symstyle.StrokeThickness;
                        }
                    }

                    oy = axisy.Convert(GetSymbolOrigin(series, ox, i, len));
                    engine.SetFill(fill);
                    engine.SetStroke(stroke);
                    engine.SetStrokeThickness(th);
                    if ((histogram || rangeHist) && DataUtils.IsValid(x, v))
                    {
                        // Ranged bars are centered: x = 3 with width 1 gives 2.5 to 3.5. A
                        // Histogram bar with bin width 2 at x = 4 spans 4 to 6.
                        double ofst = (histChartType == ChartType.Histogram) ? 0 : -0.5 * width;
                        double lx = x + ofst, ux = x + ofst + symStep;
                        // Bars lying wholly left or right of the visible range are skipped, tested
                        // in data units before conversion.
                        if (!(lx < xmin && ux < xmin) && !(lx > xmax && ux > xmax))
                        {
                            lx = axisx.Convert(lx);
                            ux = axisx.Convert(ux);
                            if (DataUtils.IsValid(lx) && DataUtils.IsValid(ux))
                            {
                                double y = axisy.Convert(v);
                                // Min and Abs keep the size positive for values below the baseline
                                // and for reversed axes.
                                var r = new _Rect(Math.Min(lx, ux), Math.Min(y, oy), Math.Abs(ux - lx), Math.Abs(oy - y));
                                if (gapWidth > 0)
                                {
                                    double barWidth = gapWidth;
                                    double percent = 1 - (barWidth / r.Width);
                                    if (percent < 0)
                                    {
                                        percent = 0;
                                    }
                                    double centerValue = axisx.Convert(x);
                                    r.Left += (centerValue - r.Left) * percent;
                                    r.Width = Math.Min(barWidth, r.Width);
                                }
                                var area = new RectArea(r);
                                // The selected point uses the selected symbol style. Other
                                // negative values fall back to AltStyle when one exists.
                                var selsty = (selSym != null && i == selIndex) ? selSym : null;
                                if (altSty != null && selsty == null && v < 0)
                                {
                                    selsty = altSty;
                                }
                                if (hs)
                                {
                                    // The custom symbol is anchored at the bar's horizontal middle
                                    // and at the value's pixel position.
                                    DrawCustomSymbol(engine, series, i, 0.5 * (lx + ux), y, r, selsty);
                                }
                                else
                                {
                                    DrawSymbol(engine, r, selsty);
                                }
                                if (nmaxY < r.Bottom) { nmaxY = r.Bottom; }
                                if (maxX > r.Left) { maxX = r.Left; }
                                if (maxY < r.Right) { maxY = r.Right; }
                                if (minY > r.Top) { minY = r.Top; }
                                // The hit area carries series index, point index, bin position and
                                // value.
                                area.Tag = new DataPoint(si, i, x, v);
                                this.HitTester.Add(area, si);
                            }
                        }
                    }
                }
            }
            else
            {
                // Rotated layout: the X axis carries values and the Y axis bin positions, so the
                // origin is clamped against X and the visible bin range comes from Y.
                if (ox < axisx.GetMin()) { ox = axisx.GetMin(); }
                else if (ox > axisx.GetMax()) { ox = axisx.GetMax(); }
                double oy = axisx.Convert(ox);

                var xmin = axisy.GetMin();
                var xmax = axisy.GetMax();

                for (int i = 0; i < len; i++)
                {
                    double x = xs != null ? xs[i] : i;
                    double v = vals[i];
                    x2.Add(axisx.Convert(v));
                    y2.Add(axisy.Convert(x + exWidth / 2));
                    oy = axisx.Convert(GetSymbolOrigin(series, ox, i, len));
                    // Unlike the upright branch, any non-null symbol style replaces fill and
                    // stroke even when both are null. Thickness always comes from the series
                    // style.
                    _Style symstyle = GetSymbolStyle(series, i, len);
                    if (symstyle != null)
                    {
                        fill = symstyle.Fill;
                        stroke = symstyle.Stroke;
                    }
                    engine.SetFill(fill);
                    engine.SetStroke(stroke);
                    engine.SetStrokeThickness(sty.StrokeThickness);
                    if ((histogram || rangeHist) && DataUtils.IsValid(x) && DataUtils.IsValid(v))
                    {
                        double ofst = (histChartType == ChartType.Histogram) ? 0 : -0.5 * width;
                        double lx = x + ofst, ux = x + ofst + symStep;
                        if (!(lx < xmin && ux < xmin) && !(lx > xmax && ux > xmax))
                        {
                            lx = axisy.Convert(lx);
                            ux = axisy.Convert(ux);
                            double y = axisx.Convert(v);
                            // Same bar as the upright case with width and height exchanged; the
                            // bar grows horizontally from the baseline.
                            var r = new _Rect(Math.Min(y, oy), Math.Min(lx, ux), Math.Abs(oy - y), Math.Abs(ux - lx));
                            if (gapWidth > 0)
                            {
                                double barWidth = gapWidth;
                                double percent = 1 - (barWidth / r.Height);
                                if (percent < 0)
                                {
                                    percent = 0;
                                }
                                double centerValue = axisy.Convert(x);
                                r.Top += (centerValue - r.Top) * percent;
                                r.Height = Math.Min(barWidth, r.Height);
                            }
                            var area = new RectArea(r);
                            var selsty = (selSym != null && i == selIndex) ? selSym : null;
                            if (altSty != null && selsty == null && v < 0)
                            {
                                selsty = altSty;
                            }
                            if (hs)
                            {
                                DrawCustomSymbol(engine, series, i, y, 0.5 * (lx + ux), r, selsty);
                            }
                            else
                            {
                                DrawSymbol(engine, r, selsty);
                            }
                            if (nmaxY < r.Bottom) { nmaxY = r.Bottom; }
                            if (maxX > r.Left) { maxX = r.Left; }
                            if (maxY < r.Right) { maxY = r.Right; }
                            if (minY > r.Top) { minY = r.Top; }
                            // Here the value comes before the bin position in the tag.
                            area.Tag = new DataPoint(si, i, v, x);
                            this.HitTester.Add(area, si);
                        }
                    }
                }
            }
            if (frequencyPolygon)
            {
                var freqSty = GetStyle(series, hist, "FrequencyPolygon");
                // Without a polygon stroke the color at index Series.Count is used, one past the
                // last series' palette index.
                stroke = freqSty.Stroke == null ? _chart.GetColor(_chart.Series.Count) : freqSty.Stroke;
                engine.SetStroke(stroke);
                engine.SetStrokeThickness(freqSty.StrokeThickness);
                for(int i=0; i<len; i++)
                {
                    // Without bin positions, the index stands in for x, as it does for the bars.
                    DataPoint dp = new DataPoint(si, i, xs != null ? xs[i] : i, vals[i]);
                    // Each vertex gets a circular hit area with radius half the series stroke
                    // thickness, so single points can be hit as well as the line.
                    IHitArea area = new CircleArea(new _Point(x2[i], y2[i]), 0.5 * sty.StrokeThickness);
                    area.Tag = dp;
                    this.HitTester.Add(area, si);
                }
                engine.DrawLines(x2.ToArray(), y2.ToArray());
                this.HitTester.Add(new LinesArea(x2, y2), si);
            }
            if (!rangeHist)
            {
                // The normal curve needs the histogram appearance and at least one drawn bar. With
                // none, maxY stays at MinValue below maxX at MaxValue and the test fails.
                if (histogram && maxY > maxX && nmaxY > minY)
                {
                    // A null style means the curve is turned off, as the wrapper reports when its
                    // option is false.
                    var normSty = GetStyle(series, hist, "NormalCurve");
                    if (normSty != null)
                    {
                        engine.SetStroke(normSty.Stroke == null ? Chart.GetColor(si) : normSty.Stroke);
                        engine.SetStrokeThickness(normSty.StrokeThickness);
                        DrawNormal(engine, new _Rect(maxX, minY, maxY - maxX, nmaxY - minY), rotated);
                    }
                }
            }
            // The clip is cleared so later drawing is not limited to this series' axes.
            engine.SetClipRect(null);
        }

        /// <summary>
        /// A non-null style replaces the engine's current stroke, fill and thickness before
        /// drawing; otherwise the caller's settings are used.
        /// </summary>
        void DrawSymbol(IRenderEngine engine, _Rect rect, _Style style)
        {
            if (style != null)
            {
                engine.SetStroke(style.Stroke);
                engine.SetFill(style.Fill);
                engine.SetStrokeThickness(style.StrokeThickness);
            }
            engine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);
        }


        void DrawCustomSymbol(IRenderEngine engine, ISeries series, int i, double x, double y, _Rect rect, _Style style)
        {
            if (style != null)
            {
                engine.SetStroke(style.Stroke);
                engine.SetFill(style.Fill);
                engine.SetStrokeThickness(style.StrokeThickness);
            }
            // The series' rendering callback decides whether the default rectangle is drawn; the
            // rendered callback runs either way.
            if (series.OnSymbolRendering(engine, i, x, y))
            {
                engine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);
            }
            series.OnSymbolRendered(engine, i, x, y);
        }
        /// <summary>
        /// Draws a bell curve over the rectangle: a standard normal density sampled from -4 to 4
        /// across its width, with its ends on the baseline.
        /// </summary>
        void DrawNormal(IRenderEngine engine, _Rect r, bool rotated = false)
        {
            double width = 0, far = 0, start = 0, end;
            // 2.5 / sqrt(2π) is about 0.997, so after scaling by the rectangle's value extent the
            // peak nearly fills it.
            double m = 2.5 / Math.Sqrt(Math.PI*2);

            if (rotated)
            {
                m *= r.Width;
                width = r.Height;
                far = r.Left;
                start = r.Top;
            }
            else
            {
                m *= r.Height;
                width = r.Width;
                far = r.Bottom;
                start = r.Left;
            }

            end = start + width;

            // One sample per pixel; a rectangle under two pixels wide draws nothing.
            int n = (int)Math.Floor(width);
            if (n > 1)
            {
                double[] x = new double[n];
                double[] y = new double[n];
                x[0] = start;
                y[0] = far;
                x[n - 1] = end = end - 1;
                y[n - 1] = far;
                // s steps by 8 / width from -4, so a width of 10 gives steps of 0.8. The loop
                // fills from both ends inward with equal heights, making the curve symmetric.
                double ss = 8 / width, s = -4;
                for (int i = 1, j = n - 2; start < end; i++, j--)
                {
                    s += ss;
                    double tm = m * Math.Exp(-0.5 * s * s);
                    if (rotated)
                    {
                        // Rotated curves grow rightward from a left baseline, so the offset is
                        // added instead of subtracted.
                        tm = -tm;
                    }
                    double d = far - tm;
                    x[i] = ++start;
                    y[i] = d;
                    x[j] = --end;
                    y[j] = d;
                }
                if (rotated)
                {
                    // Coordinates were built along the vertical axis, so the arrays are passed
                    // swapped.
                    engine.DrawLines(y, x);
                }
                else
                {
                    engine.DrawLines(x, y);
                }
            }
        }
        /// <summary>
        /// Histogram series, and series with their own chart type, return stored values for dim.
        /// Other series have their dimension-1 values binned by HistogramCalculator with cumulative
        /// mode and bin width taken from chart options. NaN bin width is the default.
        /// </summary>
        public static double[] GetValues(ISeries series, int dim, Dictionary<ISeries, double> dict = null)
        {
            if (series is C1.Chart.IHistogramSeries || series.ChartType != null)
            {
                return series.GetValues(dim);
            }
            else
            {
                var yvals = series.GetValues(1);
                var calculator = new HistogramCalculator();
                calculator.CumulativeMode = C1.Chart.CoreExtensions.GetOption(series.Chart, "HistogramCumulativeMode", false);
                calculator.BinWidth = C1.Chart.CoreExtensions.GetOption(series.Chart, "HistogramBinWidth", double.NaN);
                calculator.Calculate(yvals, yvals, ChartType.Histogram, null);
                
                if (dict != null)
                {
                    // Whatever bin width the calculator holds after Calculate is recorded for
                    // PlotSeries.
                    dict[series] = calculator.BinWidth;
                }

                if (dim == 0)
                {
                    // Dimension 0 gives counts, cumulative if that option is on; dimension 1 gives
                    // bin positions; any other dimension yields null.
                    return calculator.CumulativeMode ? calculator.CumulativeValues : calculator.YVals;
                }
                else if (dim == 1)
                {
                    return calculator.XVals;
                }
            }
            return null;
        }

        /// <summary>
        /// Series lacking histogram settings get a wrapper backed by chart options.
        /// </summary>
        IHistogramSeries GetHistogramSeries(ISeries series)
        {
           
            var hist = series as IHistogramSeries;
            if (hist == null) hist = new HistogramSeriesWrapper(series);
            return hist;
        }

        _Style GetStyle(ISeries series, IHistogramSeries hist, string name)
        {
            var wrapper = hist as HistogramSeriesWrapper;
            if (wrapper != null)
            {
                // For wrapped series the normal curve uses AltStyle, or the default style without
                // one, and is null when the option is off.
                if (name == "NormalCurve")
                {
                    if (wrapper.ShowNormalCurve)
                    {

                        var style = ((IStyleProvider)series).GetStyle("AltStyle");
                        return style == null ? ((IStyleProvider)series).GetStyle(null) : style;
                    }
                    else
                    {
                        return null;
                    }
                }
                else if (name == "FrequencyPolygon")
                {
                    // A wrapped series' polygon uses the default style, given the series palette
                    // color when it has no stroke.
                    var freqSty = ((IStyleProvider)series).GetStyle(null);
                    if (freqSty.Stroke == null)
                    {
                        freqSty.Stroke = _chart.GetColor(_chart.Series.IndexOf(series));
                    }
                    return freqSty;
                }
            }
            return ((IStyleProvider)series).GetStyle(name);
        }
    }
    /// <summary>
    /// Presents a plain series as a histogram series, taking appearance, normal-curve and
    /// cumulative settings from chart options. Its NaN bin width sends PlotSeries to the width
    /// GetValues recorded.
    /// </summary>
    class HistogramSeriesWrapper : IHistogramSeries, IDistributionSeries
    {
        ISeries series;
        public HistogramSeriesWrapper(ISeries series)
        {
            this.series = series;
        }
        public INormalCurve NormalCurve
        {
            get { return null; }
        }
        public bool ShowNormalCurve
        {
            get
            {
                return series.Chart.GetOption("HistogramNormalCurve", false);
            }
        }
        public HistogramAppearance HistogramAppearance
        {
            get
            {
                return series.Chart.GetOption("HistogramAppearance", C1.Chart.HistogramAppearance.Histogram);
            }
        }
        public bool CumulativeMode
        {
            get
            {
                return series.Chart.GetOption("HistogramCumulativeMode", false);
            }
        }
        public double BinWidth
        {
            get
            {
                return double.NaN;
            }
        }
    }
}

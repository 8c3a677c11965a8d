/*
 * Draws the Ichimoku Cloud indicator: five lines (conversion, base, two leading spans and lagging)
 * plus a colored cloud between the leading spans. PlotSeries walks the x values once, skipping
 * points left of the X axis and stopping at the first point to its right. During that walk it
 * converts each series into parallel screen lists and registers a circular hit area per point. The
 * cloud is filled slice by slice during the walk through DrawCloud, and the five lines are drawn
 * afterward, clipped to the axes. Each line takes its stroke from its own named style, falling
 * back to the palette color of the series.
 */
using C1.Chart.Plotters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace C1.Chart.Finance
{
    /// <summary>
    /// Provides the ability to draw IchimokuCloud indicator for the data.
    /// </summary>
    internal class IchimokuCloudPlotter : C1.Chart.Plotters.BasePlotter
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="chart">The parent <see cref="IChart"/></param>
        /// <param name="dataInfo">Information about bound data.</param>
        public IchimokuCloudPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
        {
        }

        #endregion Ctor

        #region Methods

        #region "zz"

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            IIchimokuCloud ser = series as IIchimokuCloud;
            int indexInChart = Chart.Series.IndexOf(series);
            IAxis axisX = series.AxisX ?? Chart.AxisX;
            IAxis axisY = series.AxisY ?? Chart.AxisY;
            var conversionLine = ser.ConversionLine;
            var baseLine = ser.BaseLine;
            var leadingSpanA = ser.LeadingSpanA;
            var leadingSpanB = ser.LeadingSpanB;
            var laggingSpan = ser.LaggingSpan;
            // Without series x values, the X axis values are used. len is bounded by the x values
            // and leading span A; conversion and lagging values are read only while the index is
            // below their own counts.
            var XValues = ser.XValues == null ? axisX.GetValues().ToArray() : ser.XValues;
            int len = Math.Min(XValues.Length, leadingSpanA.Length);

            // Empty conversion or lagging data draws nothing and adds no hit areas.
            if (conversionLine.Length == 0 || laggingSpan.Length == 0) return;

            _Style seriesStyle = GetStyle(series);
            double seriesStrokeThickness = 2;
            // Thickness defaults to 2 when the series has no style; half of it is also the radius
            // of every point's hit circle.
            double strokeThickness = seriesStyle != null ? seriesStyle.StrokeThickness : seriesStrokeThickness;
            engine.SetStrokeThickness(strokeThickness);

            List<double> xs = new List<double>();
            List<double> ys1 = new List<double>();
            List<double> ys2 = new List<double>();
            List<double> ys3 = new List<double>();
            List<double> ys4 = new List<double>();
            List<double> ys5 = new List<double>();
            int originalLength = ((IOverlayIndicator)ser).OriginalLength;
            DataPoint dp;
            IHitArea hitArea;
            int k;
            int firstVisible = -1;
            // This 26-point offset is used both to shift the reported data indexes and to hold
            // back the cloud and leading lines at the start.
            int LeadingSpanNoDelay = 26;
            int countConversion = conversionLine.Length;
            int countLagging = laggingSpan.Length;
            object defaultColor = ((IPalette)Chart).GetColor(indexInChart);
            // Cloud colors come from the BullishCloudColor and BearishCloudColor styles and fall
            // back to the palette color.
            object bullishColor = ((IStyleProvider)ser).GetStyle("BullishCloudColor").Fill ?? defaultColor;
            object bearishColor = ((IStyleProvider)ser).GetStyle("BearishCloudColor").Fill ?? defaultColor;

            double axxMax = axisX.Convert(axisX.GetMax());
            double axxMin = axisX.Convert(axisX.GetMin());

            for (int iSrc = 0; iSrc < len; iSrc++)
            {
                // k is the data index reported for hit testing; with an original length of 100 and
                // len of 126, k equals iSrc.
                k = originalLength - len + iSrc + LeadingSpanNoDelay;
                double x = axisX.Convert(XValues[iSrc]);

                // The walk expects x values in ascending order, because the first point past the
                // axis maximum ends it.
                if (x < axxMin)
                    continue;

                if (x > axxMax)
                    break;

                // firstVisible is the source index behind xs[0], which lets later offsets into xs
                // be related back to source indexes.
                if (firstVisible < 0) firstVisible = iSrc;
                xs.Add(x);

                if (iSrc < countConversion)
                {
                    double y1 = axisY.Convert(conversionLine[iSrc]);
                    ys1.Add(y1);
                    dp = new DataPoint(indexInChart, k, XValues[iSrc], conversionLine[iSrc]);
                    hitArea = new CircleArea(new _Point(x, y1), 0.5 * strokeThickness);
                    hitArea.Tag = dp;
                    HitTester.Add(hitArea, indexInChart);

                    double y2 = axisY.Convert(baseLine[iSrc]);
                    ys2.Add(y2);
                    dp = new DataPoint(indexInChart, k, XValues[iSrc], baseLine[iSrc]);
                    hitArea = new CircleArea(new _Point(x, y2), 0.5 * strokeThickness);
                    hitArea.Tag = dp;
                    HitTester.Add(hitArea, indexInChart);
                }

                double y3 = axisY.Convert(leadingSpanA[iSrc]);
                ys3.Add(y3);
                dp = new DataPoint(indexInChart, k, XValues[iSrc], leadingSpanA[iSrc]);
                hitArea = new CircleArea(new _Point(x, y3), 0.5 * strokeThickness);
                hitArea.Tag = dp;
                HitTester.Add(hitArea, indexInChart);

                double y4 = axisY.Convert(leadingSpanB[iSrc]);
                ys4.Add(y4);
                dp = new DataPoint(indexInChart, k, XValues[iSrc], leadingSpanB[iSrc]);
                hitArea = new CircleArea(new _Point(x, y4), 0.5 * strokeThickness);
                hitArea.Tag = dp;
                HitTester.Add(hitArea, indexInChart);

                if (iSrc < countLagging)
                {
                    double y5 = axisY.Convert(laggingSpan[iSrc]);
                    ys5.Add(y5);
                    dp = new DataPoint(indexInChart, k, XValues[iSrc], laggingSpan[iSrc]);
                    hitArea = new CircleArea(new _Point(x, y5), 0.5 * strokeThickness);
                    hitArea.Tag = dp;
                    HitTester.Add(hitArea, indexInChart);
                }

                // The cloud starts after index 26 and needs an earlier collected leading point, so
                // each slice joins the last two collected points.
                if (iSrc <= LeadingSpanNoDelay || ys3.Count < 2) continue;

                DrawCloud(engine, y3, y4, ys3[ys3.Count - 2], ys4[ys4.Count - 2], x, xs[xs.Count - 2], bullishColor, bearishColor);
            }

            // One polyline hit area is added per line, each paired with the full xs list.
            HitTester.Add(new LinesArea(xs, ys1), indexInChart);
            HitTester.Add(new LinesArea(xs, ys2), indexInChart);
            HitTester.Add(new LinesArea(xs, ys3), indexInChart);
            HitTester.Add(new LinesArea(xs, ys4), indexInChart);
            HitTester.Add(new LinesArea(xs, ys5), indexInChart);

            engine.SetClipRect(GetClipRect(axisX, axisY));
            engine.SetStrokeThickness(strokeThickness);

            // Tenkan-sen (Conversion Line)
            _Style style = ((IStyleProvider)ser).GetStyle("ConversionLineStyle");
            engine.SetStroke(style.Stroke == null ? defaultColor : style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            // xs is trimmed to the visible conversion count so both arrays match when more
            // leading-span points are present.
            engine.DrawLines(xs.Take(ys1.Count).ToArray(), ys1.ToArray());

            // Kijun-sen (Base Line)
            style = ((IStyleProvider)ser).GetStyle("BaseLineStyle");
            engine.SetStroke(style.Stroke == null ? defaultColor : style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.DrawLines(xs.Take(ys2.Count).ToArray(), ys2.ToArray());

            // Senkou Span A (Leading Span A)
            style = ((IStyleProvider)ser).GetStyle("LeadingSpanALineStyle");
            engine.SetStroke(style.Stroke == null ? defaultColor : style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            // Skips the lead points still visible in step with their x values, so both arrays stay
            // aligned.
            int leadSkip = Math.Max(0, LeadingSpanNoDelay - firstVisible);
            // Example: with firstVisible at 10, leadSkip is 16, so drawing starts at source index
            // 26; once firstVisible reaches 26 or more, nothing is skipped.
            engine.DrawLines(xs.Skip(leadSkip).ToArray(), ys3.Skip(leadSkip).ToArray());

            // Senkou Span B (Leading Span B)
            style = ((IStyleProvider)ser).GetStyle("LeadingSpanBLineStyle");
            engine.SetStroke(style.Stroke == null ? defaultColor : style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.DrawLines(xs.Skip(leadSkip).ToArray(), ys4.Skip(leadSkip).ToArray());

            // Chikou Span (Lagging Span)
            style = ((IStyleProvider)ser).GetStyle("LaggingLineStyle");
            engine.SetStroke(style.Stroke == null ? defaultColor : style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            // The lagging span pairs its values with as many x values as it has points.
            engine.DrawLines(xs.Take(ys5.Count).ToArray(), ys5.ToArray());
            engine.SetClipRect(null);
        }

        /// <summary>
        /// Fills the cloud slice between two neighboring x positions from the screen y values of
        /// both leading spans. When span A's value is greater than B's the slice is bearish,
        /// otherwise bullish, and equal values take the bullish branch. If the order changed since
        /// the previous point, the crossing of the two segments splits the slice into two
        /// triangles: the part before the crossing in the earlier color and the part after it in
        /// the new one. Only the four-corner case also sets the stroke.
        /// </summary>
        private void DrawCloud(IRenderEngine engine, double lA, double lB, double lA_Previous, double lB_Previous, double xs, double xs_Previous, object bullishColor, object bearishColor)
        {
            if (lA > lB)
            {
                if (lA_Previous < lB_Previous)
                {
                    _Point cross = MathUtils.FindIntersection(xs_Previous, lA_Previous, xs, lA, xs_Previous, lB_Previous, xs, lB);
                    engine.SetFill(bullishColor);
                    engine.DrawPolygon(new double[] { xs_Previous, xs_Previous, cross.X }, new double[] { lA_Previous, lB_Previous, cross.Y });
                    engine.SetFill(bearishColor);
                    engine.DrawPolygon(new double[] { cross.X, xs, xs }, new double[] { cross.Y, lA, lB });
                }
                else
                {
                    engine.SetStroke(bearishColor);
                    engine.SetFill(bearishColor);
                    engine.DrawPolygon(new double[] { xs_Previous, xs_Previous, xs, xs }, new double[] { lA_Previous, lB_Previous, lB, lA });
                }
            }
            else
            {
                if (lA_Previous > lB_Previous)
                {
                    _Point cross = MathUtils.FindIntersection(xs_Previous, lA_Previous, xs, lA, xs_Previous, lB_Previous, xs, lB);
                    engine.SetFill(bearishColor);
                    engine.DrawPolygon(new double[] { xs_Previous, xs_Previous, cross.X }, new double[] { lA_Previous, lB_Previous, cross.Y });
                    engine.SetFill(bullishColor);
                    engine.DrawPolygon(new double[] { cross.X, xs, xs }, new double[] { cross.Y, lA, lB });
                }
                else
                {
                    engine.SetStroke(bullishColor);
                    engine.SetFill(bullishColor);
                    engine.DrawPolygon(new double[] { xs_Previous, xs_Previous, xs, xs }, new double[] { lA_Previous, lB_Previous, lB, lA });
                }
            }
        }

        #endregion "zz"

        #endregion Methods
    }
}

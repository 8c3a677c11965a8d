/*
 * Draws the three Alligator lines (jaw, teeth and lips) of a series and registers hit-test areas
 * for them. PlotSeries trims all arrays to a common length and converts each point to screen
 * coordinates through the series' axes, or the chart's when the series has none. It adds a circle
 * hit area for each point of each line and a polyline hit area for each line. It then clips to the
 * axes, draws each line with its own named style after dropping its leading shifted points, and
 * clears the clip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Chart;
using C1.Win.Chart;

namespace C1.Chart.Finance
{
    internal interface IAlligator : IOverlayIndicator
    {
        double[] XValues { get; }
        double[] AlligatorJaw { get; }
        double[] AlligatorTeeth { get; }
        double[] AlligatorLips { get; }
        int JawShift { get; }
        int TeethShift { get; }
        int LipsShift { get; }
    }

    internal class AlligatorPlotter : C1.Chart.Plotters.BasePlotter
    {
        public AlligatorPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
        { }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var ss = series as IAlligator;
            var seriesIndex = Chart.Series.IndexOf(series);
            var ax = series.AxisX ?? Chart.AxisX;
            var ay = series.AxisY ?? Chart.AxisY;

            var jaw = ss.AlligatorJaw;
            var lips = ss.AlligatorLips;
            var teeth = ss.AlligatorTeeth;
            var xVals = ss.XValues;

            // Uses the shortest of the three lines, and of the X values when present, so every
            // index below count is valid in each array.
            int count = (int)MathUtils.Min(jaw.Length, lips.Length, teeth.Length);
            if (xVals != null)
                count = Math.Min(count, xVals.Length);
            if (count <= 0)
                return;

            C1.Chart._Style lineStyle = GetStyle(series);
            object lineColor = lineStyle != null && lineStyle.Stroke != null ? lineStyle.Stroke : Chart.GetColor(seriesIndex);
            double defaultThickness = 2.0;
            // If a series style exists, its StrokeThickness is always used; 2.0 applies only when
            // there is no style.
            double thickness = lineStyle != null ? lineStyle.StrokeThickness : defaultThickness;
            engine.SetStroke(lineColor); engine.SetStrokeThickness(thickness);

            List<double> x = new List<double>(), jawY = new List<double>(), teethY = new List<double>(), lipsY = new List<double>();
            var valuesCount = ss.OriginalLength;
            for (int i = 0; i < count; i++)
            {
                // Indicator values line up with the end of the source data: with OriginalLength
                // 100 and count 87, i = 0 maps to source index 13.
                var originalIndex = valuesCount - count + i;
                // Without X values, the point index is used as the X value.
                double xv = xVals != null ? xVals[i] : originalIndex;
                x.Add(ax.Convert(xv));
                jawY.Add(ay.Convert(jaw[i]));
                C1.Chart._Point p = new C1.Chart._Point(x[i], jawY[i]);
                var dp = new DataPoint(seriesIndex, originalIndex, xv, jaw[i]);
                // The hit radius is half the line thickness, and each DataPoint keeps the raw X
                // and Y values, not screen coordinates.
                var ha = new CircleArea(p, 0.5 * thickness);
                ha.Tag = dp;
                HitTester.Add(ha, seriesIndex);
                teethY.Add(ay.Convert(teeth[i]));
                p = new C1.Chart._Point(x[i], teethY[i]);
                dp = new DataPoint(seriesIndex, originalIndex, xv, teeth[i]);
                ha = new CircleArea(p, 0.5 * thickness);
                ha.Tag = dp;
                HitTester.Add(ha, seriesIndex);
                lipsY.Add(ay.Convert(lips[i]));
                p = new C1.Chart._Point(x[i], lipsY[i]);
                dp = new DataPoint(seriesIndex, originalIndex, xv, lips[i]);
                ha = new CircleArea(p, 0.5 * thickness);
                ha.Tag = dp;
                HitTester.Add(ha, seriesIndex);
            }

            // The polyline hit areas cover every converted point, including the ones skipped later
            // when drawing.
            HitTester.Add(new LinesArea(x, jawY), seriesIndex);
            HitTester.Add(new LinesArea(x, teethY), seriesIndex);
            HitTester.Add(new LinesArea(x, lipsY), seriesIndex);

            var clipRect = GetClipRect(ax, ay);
            engine.SetClipRect(clipRect);

            var graphstroke = Chart.GetColor(seriesIndex);
            // Each shift is increased by one and passed to Skip on both X and Y, so leading points
            // are dropped rather than moved; a JawShift of 8 leaves out the first 9 points.
            var jawShift = ss.JawShift + 1;
            var teethShift = ss.TeethShift + 1;
            var lipsShift = ss.LipsShift + 1;

            var style = ss.GetStyle("JawLineStyle");
            // If the named style has no Stroke, the palette color is used, not the series style
            // stroke; the thickness falls back to the series thickness only when the style is
            // missing.
            engine.SetStroke(style == null || style.Stroke == null ? graphstroke : style.Stroke);
            engine.SetStrokeThickness(style == null ? thickness : style.StrokeThickness);
            engine.DrawLines(x.Skip(jawShift).ToArray(), jawY.Skip(jawShift).ToArray());

            style = ss.GetStyle("TeethLineStyle");
            engine.SetStroke(style == null || style.Stroke == null ? graphstroke : style.Stroke);
            engine.SetStrokeThickness(style == null ? thickness : style.StrokeThickness);
            engine.DrawLines(x.Skip(teethShift).ToArray(), teethY.Skip(teethShift).ToArray());

            style = ss.GetStyle("LipsLineStyle");
            engine.SetStroke(style == null || style.Stroke == null ? graphstroke : style.Stroke);
            engine.SetStrokeThickness(style == null ? thickness : style.StrokeThickness);
            engine.DrawLines(x.Skip(lipsShift).ToArray(), lipsY.Skip(lipsShift).ToArray());
            engine.SetClipRect();
        }
    }
}

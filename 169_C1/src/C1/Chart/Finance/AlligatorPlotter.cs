/*
 * Draws an alligator indicator series as three lines, labelled jaw, teeth and lips. It reads the
 * three value arrays and the optional X values from the series, then converts each point to pixels
 * using the series' own axes, or the chart's axes when those are null. Every point gets its own
 * circle hit area, and each line gets a line hit area, all added to HitTester. Each line is then
 * drawn clipped to the plot area, using its own named style and skipping a number of leading
 * points set by its shift.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Chart;
using C1.Chart.Plotters;

using System.Windows;
using _Point = System.Windows.Point;
using _Rect = System.Windows.Rect;
using _Thickness = System.Windows.Thickness;

namespace C1.Chart.Finance
{
    class AlligatorPlotter : BasePlotter
    {
        public AlligatorPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo) { }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            IAlligator indicator = series as IAlligator;
            int si = Chart.Series.IndexOf(series);
            IAxis x = series.AxisX ?? Chart.AxisX;
            IAxis y = series.AxisY ?? Chart.AxisY;

            double[] jaw = indicator.AlligatorJaw;
            double[] lips = indicator.AlligatorLips;
            double[] teeth = indicator.AlligatorTeeth;
            double[] xValues = indicator.XValues;

            // The count is the shortest of the three arrays, so jaw[i], teeth[i] and lips[i] are
            // always in range; X values can shorten it further.
            int dataCount = (int)MathUtils.Min(jaw.Length, lips.Length, teeth.Length);

            if (xValues != null)
            {
                dataCount = System.Math.Min(dataCount, xValues.Length);
            }

            // With no points, the method returns before touching the engine stroke or the hit
            // tester.
            if (dataCount <= 0)
            {
                return;
            }

            _Style baseStyle = GetStyle(series);

            // The stroke falls back to the palette color at the series index. The thickness falls
            // back to 2 only when there is no series style at all.
            object brush = (baseStyle != null && baseStyle.Stroke != null) ? baseStyle.Stroke : ((IPalette)Chart).GetColor(si);
            double defaultStrokeThickness = 2;
            double strokeThickness = (baseStyle != null) ? baseStyle.StrokeThickness : defaultStrokeThickness;

            engine.SetStroke(brush);
            engine.SetStrokeThickness(strokeThickness);

            List<double> xsList = new List<double>();
            List<double> jawList = new List<double>();
            List<double> teethList = new List<double>();
            List<double> lipsList = new List<double>();

            int originalLength = ((IOverlayIndicator)indicator).OriginalLength;

            for (int i = 0; i < dataCount; i++)
            {
                // This aligns the points with the end of the source data. For example, with
                // originalLength 100 and dataCount 80, i = 0 maps to index 20.
                int index = originalLength - dataCount + i;
                // Without X values, the point index is used as the X value.
                double xv = xValues != null ? xValues[i] : index;

                xsList.Add(x.Convert(xv));
                jawList.Add(y.Convert(jaw[i]));
                DataPoint p = new DataPoint(si, index, xv, jaw[i]);
                // The hit circle radius is half the stroke thickness; for example, thickness 2
                // gives radius 1.
                IHitArea area = new CircleArea(new _Point(xsList[i], jawList[i]), 0.5 * strokeThickness);
                area.Tag = p;
                HitTester.Add(area, si);

                teethList.Add(y.Convert(teeth[i]));
                p = new DataPoint(si, index, xv, teeth[i]);
                area = new CircleArea(new _Point(xsList[i], teethList[i]), 0.5 * strokeThickness);
                area.Tag = p;
                HitTester.Add(area, si);

                lipsList.Add(y.Convert(lips[i]));
                p = new DataPoint(si, index, xv, lips[i]);
                area = new CircleArea(new _Point(xsList[i], lipsList[i]), 0.5 * strokeThickness);
                area.Tag = p;
                HitTester.Add(area, si);
            }

            HitTester.Add(new LinesArea(xsList, jawList), si);
            HitTester.Add(new LinesArea(xsList, teethList), si);
            HitTester.Add(new LinesArea(xsList, lipsList), si);

            // Render plot lines.

            engine.SetClipRect(GetClipRect(x, y));

            // This palette color is used for any line whose named style, or that style's stroke,
            // is missing.
            object color = ((IPalette)Chart).GetColor(si);

            // Skipping shift + 1 points hides a line's start. For example, a shift of 8 leaves the
            // first 9 points undrawn, though their hit areas above still exist.
            int jawLineShift = indicator.JawShift + 1;
            int teethLineShift = indicator.TeethShift + 1;
            int lipsLineShift = indicator.LipsShift + 1;

            _Style style;

            style = ((IStyleProvider)indicator).GetStyle("JawLineStyle");
            engine.SetStroke(style == null || style.Stroke == null ? color : style.Stroke);
            // A named style supplies the thickness even when its stroke is null.
            engine.SetStrokeThickness(style == null ? strokeThickness : style.StrokeThickness);
            engine.DrawLines(xsList.Skip(jawLineShift).ToArray(), jawList.Skip(jawLineShift).ToArray());

            style = ((IStyleProvider)indicator).GetStyle("TeethLineStyle");
            engine.SetStroke(style == null || style.Stroke == null ? color : style.Stroke);
            engine.SetStrokeThickness(style == null ? strokeThickness : style.StrokeThickness);
            engine.DrawLines(xsList.Skip(teethLineShift).ToArray(), teethList.Skip(teethLineShift).ToArray());

            style = ((IStyleProvider)indicator).GetStyle("LipsLineStyle");
            engine.SetStroke(style == null || style.Stroke == null ? color : style.Stroke);
            engine.SetStrokeThickness(style == null ? strokeThickness : style.StrokeThickness);
            engine.DrawLines(xsList.Skip(lipsLineShift).ToArray(), lipsList.Skip(lipsLineShift).ToArray());

            // Clearing the clip keeps it from affecting later drawing on the same engine.
            engine.SetClipRect(null);
        }
    }
}

/*
 * Draws a zigzag indicator series as one polyline through its HighLow values. PlotSeries converts
 * each point through the series' axes, or the chart's when the series has none. It registers a
 * circle hit area for each point and a polyline hit area, then draws the line clipped to the axes
 * and clears the clip.
 */
using System;
using System.Collections.Generic;
using C1.Chart;
using C1.Win.Chart;

namespace C1.Chart.Finance
{
    internal interface IZigZag : IOverlayIndicator
    {
        double[] XValues { get; }
        double[] HighLow { get; }
    }

    internal class ZigZagPlotter : C1.Chart.Plotters.BasePlotter
    {
        public ZigZagPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
        { }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var ss = series as IZigZag;
            var seriesIndex = Chart.Series.IndexOf(series);
            var ax = series.AxisX ?? Chart.AxisX;
            var ay = series.AxisY ?? Chart.AxisY;

            var xVals = ss.XValues;
            var highLow = ss.HighLow;
            // A null HighLow array draws nothing. Without X values, the point index is used as
            // the X value.
            if (highLow == null)
                return;
            // Points beyond the shorter of HighLow and XValues are ignored, and an empty array
            // draws nothing.
            int count = highLow.Length;
            if (xVals != null)
                count = Math.Min(count, xVals.Length);
            if (count <= 0)
                return;

            C1.Chart._Style lineStyle = GetStyle(series);
            object lineColor = lineStyle != null && lineStyle.Stroke != null ? lineStyle.Stroke : Chart.GetColor(seriesIndex);
            double defaultThickness = 2.0;
            // If a series style exists, its StrokeThickness is used even when it is zero; 2.0
            // applies only when there is no style.
            double thickness = lineStyle != null ? lineStyle.StrokeThickness : defaultThickness;
            engine.SetStroke(lineColor); engine.SetStrokeThickness(thickness);

            List<double> x = new List<double>(), y = new List<double>();
            for (int i = 0; i < count; i++)
            {
                double xv = xVals != null ? xVals[i] : i;
                x.Add(ax.Convert(xv));
                y.Add(ay.Convert(highLow[i]));
                C1.Chart._Point p = new C1.Chart._Point(x[i], y[i]);
                // Unlike in the Alligator plotter, the point index here is i itself and is not
                // offset by OriginalLength.
                var dp = new DataPoint(seriesIndex, i, xv, highLow[i]);
                // The hit radius is half the stroke thickness, for example 1.0 for the default
                // 2.0.
                var ha = new CircleArea(p, 0.5 * thickness);
                ha.Tag = dp;
                HitTester.Add(ha, seriesIndex);
            }

            HitTester.Add(new LinesArea(x, y), seriesIndex);
            var clipRect = GetClipRect(ax, ay);
            engine.SetClipRect(clipRect);
            engine.DrawLines(x.ToArray(), y.ToArray());
            engine.SetClipRect();
        }
    }
}

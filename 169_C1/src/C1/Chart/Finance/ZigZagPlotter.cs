/*
 * Draws a zigzag indicator as a single polyline through its HighLow values. Each value is
 * converted to pixels using the series' axes, or the chart's axes when those are null. Every point
 * gets a circle hit area, and the whole line gets one line hit area. The line is drawn clipped to
 * the plot area, using the stroke resolved from the series style.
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
    class ZigZagPlotter : BasePlotter
    {
        public ZigZagPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo) { }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            IZigZag indicator = series as IZigZag;
            int si = Chart.Series.IndexOf(series);
            IAxis x = series.AxisX ?? Chart.AxisX;
            IAxis y = series.AxisY ?? Chart.AxisY;

            double[] xValues = indicator.XValues;

            double[] highLow = indicator.HighLow;
            // A null HighLow array draws nothing and adds no hit areas.
            if (highLow == null)
            {
                return;
            }

            int dataCount = highLow.Length;

            if (xValues != null)
            {
                // Trimming the count to the X array's length keeps xValues[i] in range.
                dataCount = System.Math.Min(dataCount, xValues.Length);
            }

            if (dataCount <= 0)
            {
                return;
            }

            _Style baseStyle = GetStyle(series);

            object brush = (baseStyle != null && baseStyle.Stroke != null) ? baseStyle.Stroke : ((IPalette)Chart).GetColor(si);
            double defaultStrokeThickness = 2;
            // The thickness defaults to 2 only when the series has no style.
            double strokeThickness = (baseStyle != null) ? baseStyle.StrokeThickness : defaultStrokeThickness;

            engine.SetStroke(brush);
            engine.SetStrokeThickness(strokeThickness);

            List<double> xsList = new List<double>();
            List<double> highLowList = new List<double>();

            for (int i = 0; i < dataCount; i++)
            {
                // Without X values, the point's position is used, so point k sits at X = k.
                double xv = xValues != null ? xValues[i] : i;
                xsList.Add(x.Convert(xv));
                highLowList.Add(y.Convert(highLow[i]));
                DataPoint p = new DataPoint(si, i, xv, highLow[i]);
                IHitArea area = new CircleArea(new _Point(xsList[i], highLowList[i]), 0.5 * strokeThickness);
                area.Tag = p;
                HitTester.Add(area, si);
            }

            HitTester.Add(new LinesArea(xsList, highLowList), si);

            // Render plot lines.
            engine.SetClipRect(GetClipRect(x, y));

            // The line uses the stroke and thickness set before the loop, because the clip call
            // does not change them.
            engine.DrawLines(xsList.ToArray(), highLowList.ToArray());
           
            engine.SetClipRect(null);
        }
    }
}

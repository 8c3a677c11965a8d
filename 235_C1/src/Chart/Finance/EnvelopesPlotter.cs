/*
 * Draws the upper and lower lines of an envelopes series, registering each point and line for hit
 * testing and clipping the lines to the axes' area. X values come from the series' own values in
 * dimension 1, and point indices are offset to line up with the end of the original data.
 */
using System;
using System.Collections.Generic;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
    internal class EnvelopesPlotter : BasePlotter
    {
        public EnvelopesPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var si = _chart.Series.IndexOf(series);
            IAxis ax = series.AxisX != null ? series.AxisX : _chart.AxisX;
            IAxis ay = series.AxisY != null ? series.AxisY : _chart.AxisY;
            var ser = series as IEnvelopes;
            double[] yvals1 = ser.UpperYVals;
            double[] yvals2 = ser.LowerYVals;
            double[] xvals = series.GetValues(1);
            // Unlike the Bollinger plotter there is no early exit; with len 0 the loop is skipped
            // and empty lines are drawn.
            int len = Math.Min(yvals1.Length, yvals2.Length);
            if (xvals != null)
                len = Math.Min(len, xvals.Length);

            _Style style = GetStyle(series);
            // Palette color is the fallback stroke; thickness 2 is used only without a style.
            object stroke = style != null && style.Stroke != null ? style.Stroke : _chart.GetColor(si);
            double thk = 2;
            double strokeThickness = style != null ? style.StrokeThickness : thk;

            engine.SetStroke(stroke);
            engine.SetStrokeThickness(strokeThickness);
            var x = new List<double>();
            var y1 = new List<double>();
            var y2 = new List<double>();
            int orignalLen = ser.OriginalLength;
            for (var i = 0; i < len; i++)
            {
                // For example, OriginalLength 50 and len 31 map i=0 to index 19, which is also
                // used as X when there are no X values.
                var index = orignalLen - len + i;
                double xv = xvals != null ? xvals[i] : index;
                x.Add(ax.Convert(xv));
                // prepare Upper band render data
                y1.Add(ay.Convert(yvals1[i]));
                DataPoint pt = new DataPoint(si, index, xv, yvals1[i]);
                // Point hit circles here use the full stroke thickness as radius.
                IHitArea area = new CircleArea(new _Point(x[i], y1[i]), strokeThickness);
                area.Tag = pt;
                HitTester.Add(area, si);

                // prepare Lower band render data
                y2.Add(ay.Convert(yvals2[i]));
                pt = new DataPoint(si, index, xv, yvals2[i]);
                area = new CircleArea(new _Point(x[i], y2[i]), strokeThickness);
                area.Tag = pt;
                HitTester.Add(area, si);
            }

            HitTester.Add(new LinesArea(x, y1), si);
            HitTester.Add(new LinesArea(x, y2), si);

            // Clip is set only around the line drawing and cleared after it.
            engine.SetClipRect(GetClipRect(ax, ay));
            engine.DrawLines(x.ToArray(), y1.ToArray());
            engine.DrawLines(x.ToArray(), y2.ToArray());
            engine.SetClipRect(null);
        }
    }
}

/*
 * Draws the upper, middle and lower lines of a Bollinger Bands series and registers every point
 * and every line for hit testing. The band arrays can be shorter than the source data, so each
 * point's index is offset to line up with the tail of the original series.
 */
using System;
using System.Collections.Generic;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
    internal class BollingerBandsPlotter : BasePlotter
    {
        public BollingerBandsPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var ser = series as IBollingerBands;
            var si = _chart.Series.IndexOf(series);
            IAxis ax = series.AxisX != null ? series.AxisX : _chart.AxisX;
            IAxis ay = series.AxisY != null ? series.AxisY : _chart.AxisY;
            double[] yvals1 = ser.UpperYVals;
            double[] yvals2 = ser.MiddleYVals;
            double[] yvals3 = ser.LowerYVals;
            double[] xvals = ser.XVals;
            // Only as many points as the shortest band (and X array, if any) are used; nothing is
            // drawn when that is zero.
            int len = (int)MathUtils.Min(yvals1.Length, yvals2.Length, yvals3.Length);
            if (xvals != null)
                len = Math.Min(len, xvals.Length);
            if (len <= 0)
                return;

            _Style style = GetStyle(series);
            // Falls back to the series palette color; thickness 2 applies only when there is no
            // style at all.
            object stroke = style != null && style.Stroke != null ? style.Stroke : _chart.GetColor(si);
            double thk = 2;
            double strokeThickness = style != null ? style.StrokeThickness : thk;

            engine.SetStroke(stroke);
            engine.SetStrokeThickness(strokeThickness);
            var x = new List<double>();
            var y1 = new List<double>();
            var y2 = new List<double>();
            var y3 = new List<double>();
            int orignalLen = ser.OriginalLength;
            for (var i = 0; i < len; i++)
            {
                // Aligns band values with the end of the original data. For example,
                // OriginalLength 100 and len 81 map i=0 to index 19; that index is also the X when
                // no X values exist.
                var index = orignalLen - len + i;
                double xv = xvals != null ? xvals[i] : index;
                x.Add(ax.Convert(xv));
                // prepare Upper band render data
                y1.Add(ay.Convert(yvals1[i]));
                var pt = new DataPoint(si, index, xv, yvals1[i]);
                // Each point is hit-testable within a circle of half the stroke thickness, tagged
                // with its data point.
                IHitArea area = new CircleArea(new _Point(x[i], y1[i]), 0.5*strokeThickness);
                area.Tag = pt;
                HitTester.Add(area, si);

                // prepare Middle band render data
                y2.Add(ay.Convert(yvals2[i]));
                pt = new DataPoint(si, index, xv, yvals2[i]);
                area = new CircleArea(new _Point(x[i], y2[i]), 0.5*strokeThickness);
                area.Tag = pt;
                HitTester.Add(area, si);

                // prepare Lower band render data
                y3.Add(ay.Convert(yvals3[i]));
                pt = new DataPoint(si, index, xv, yvals3[i]);
                area = new CircleArea(new _Point(x[i], y3[i]), 0.5*strokeThickness);
                area.Tag = pt;
                HitTester.Add(area, si);
            }

            // Whole-line hit areas are added after the per-point areas for the same series.
            HitTester.Add(new LinesArea(x, y1), si);
            HitTester.Add(new LinesArea(x, y2), si);
            HitTester.Add(new LinesArea(x, y3), si);

            // Drawing is clipped to the axes' plot area, and the clip is reset afterwards so later
            // drawing is not affected.
            engine.SetClipRect(GetClipRect(ax, ay));
            engine.DrawLines(x.ToArray(), y1.ToArray());
            engine.DrawLines(x.ToArray(), y2.ToArray());
            engine.DrawLines(x.ToArray(), y3.ToArray());
            engine.SetClipRect(null);
        }
    }
}

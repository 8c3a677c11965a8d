/*
 * Draws a stochastic series as two polylines, the K line and the D line, on the series' own axes
 * or the chart's. Each point gets a circular hit area, and each line gets a LinesArea. Stroke and
 * thickness come from the KLine and DLine styles, falling back to the series stroke or palette
 * colour and a thickness of 2.
 */
using System.Collections.Generic;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
	internal class StochasticPlotter : BasePlotter
	{
		public StochasticPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
		{
		}

		public override void PlotSeries(IRenderEngine engine, ISeries series)
		{
            var indicator = series as IStochastic;                        
            int length = ((IOverlayIndicator)indicator).OriginalLength;
            // Nothing is drawn when the source data is empty or the K values have not been
            // computed.
            if (length <= 0 || indicator.KValues == null) return;
            int si = Chart.Series.IndexOf(series);
            var axisx = series.AxisX ?? Chart.AxisX;
            var axisy = series.AxisY ?? Chart.AxisY;

            var color = GetStyle(series);
            var stroke1 = color != null && color.Stroke != null ? color.Stroke : ((IPalette)Chart).GetColor(si);

            var style = series.GetStyle("KLine");
            var style2 = series.GetStyle("DLine");
            const double KThickness = 2.0;
            const double DThickness = 2.0;
            var stroke2 = style != null && style.Stroke != null ? style.Stroke : stroke1;
            var thickness = style != null ? style.StrokeThickness : KThickness;
            var stroke3 = style2 != null && style2.Stroke != null ? style2.Stroke : stroke1;
            var thickness2 = style2 != null ? style2.StrokeThickness : DThickness;

            var ys = new List<double>();
            var xs = new List<double>();
            var ysd = new List<double>();
            var xsd = new List<double>();


            DataPoint dbp;
            IHitArea area;
            int startIdx;
            for (int i = 0; i < indicator.KValues.Length; i++)
            {
                // The K values cover the tail of the source data, so the DataPoint index is
                // offset. With 50 source points and 47 values, the first point gets index 3.
                startIdx = length - indicator.KValues.Length + i;
                xs.Add(axisx.Convert(indicator.KXValues[i]));
                ys.Add(axisy.Convert(indicator.KValues[i]));

                dbp = new DataPoint(si, startIdx, indicator.KXValues[i], indicator.KValues[i]);
                // Each hit circle's radius is half the line thickness, matching the drawn stroke.
                area = new CircleArea(new _Point(xs[i], ys[i]), 0.5 * thickness);
                area.Tag = dbp;
                HitTester.Add(area, si);
            }
            var area2 = new LinesArea(xs, ys);
            HitTester.Add(area2, si);
            engine.SetStroke(stroke2);
            engine.SetStrokeThickness(thickness);
            // This clip rectangle also applies to the D line and is cleared only after both lines
            // are drawn.
            engine.SetClipRect(GetClipRect(axisx, axisy));
            engine.DrawLines(xs.ToArray(), ys.ToArray());

            for (int i = 0; i < indicator.DValues.Length; i++)
            {
                // The D values are offset the same way, using their own count, which can differ
                // from the K count.
                startIdx = length - indicator.DValues.Length + i;
                xsd.Add(axisx.Convert(indicator.DXValues[i]));
                ysd.Add(axisy.Convert(indicator.DValues[i]));

                dbp = new DataPoint(si, startIdx, indicator.DXValues[i], indicator.DValues[i]);
                area = new CircleArea(new _Point(xsd[i], ysd[i]), 0.5 * thickness2);
                area.Tag = dbp;
                HitTester.Add(area, si);
            }

            area2 = new LinesArea(xsd, ysd);

            HitTester.Add(area2, si);
            engine.SetStroke(stroke3);
            engine.SetStrokeThickness(thickness2);            
            engine.DrawLines(xsd.ToArray(), ysd.ToArray());
            engine.SetClipRect(null);
        }
    }
}

/*
 * Draws a MACD indicator series as two polylines: the MACD line and its signal line. Both are
 * converted to pixels on the series' own axes, or on the chart's axes when the series has none.
 * Each point also gets a small circular hit area tagged with a DataPoint, and each polyline gets a
 * LinesArea, so hit testing can report either line. Stroke colours fall back from the
 * line-specific styles to the series style, and then to the palette colour for the series index.
 */
using System;
using System.Collections.Generic;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
	internal class MacdPlotter : BasePlotter
	{
		public MacdPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
		{
		}

		public override void PlotSeries(IRenderEngine engine, ISeries series)
		{
            var indicator = series as IMacd;
            // Series that do not implement IMacd draw nothing.
            if (indicator == null) return;
            
            var count = 0;
            var start = 0;
            DataPoint dp;
            IHitArea area;

            var xs = new List<double>();
            var ys = new List<double>();
            var sxs = new List<double>();
            var sys = new List<double>();

            start = ((IOverlayIndicator)indicator).OriginalLength;
            var macdxs = indicator.MacdXVals;
            var macdys = indicator.MacdVals;
            var axisx = series.AxisX ?? Chart.AxisX;
            var axisy = series.AxisY ?? Chart.AxisY;
                        
            int serieIndex = Chart.Series.IndexOf(series);
            
            // macd series
            var color = GetStyle(series);
            var m_stroke = color?.Stroke != null ? color.Stroke : ((IPalette)Chart).GetColor(serieIndex);
            const double MacdThickness = 2.0;
            var m_style = series.GetStyle("MacdLine");
            // When a line style exists, it sets the thickness and, if it has one, the stroke.
            // Without it, the series stroke and a thickness of 2 are used.
            var m_stroke2 = m_style?.Stroke != null ? m_style.Stroke : m_stroke;
            var m_thickness = (m_style != null) ? m_style.StrokeThickness : MacdThickness;
            // signal series
            const double SignalThickness = 2.0;
            var s_style = series.GetStyle("SignalLine");
            var s_stroke2 = s_style?.Stroke != null ? s_style.Stroke : m_stroke;
            var s_thickness = (s_style != null) ? s_style.StrokeThickness : SignalThickness;

            // macd
            for (var i = 0; i < indicator.MacdVals.Length; i++)
            {
                // Maps the point back to its source index. The indicator values cover the tail of
                // the data, so with OriginalLength 100 and 75 values, the first point gets index
                // 25.
                count = start - indicator.MacdVals.Length + i;
                sxs.Add(axisx.Convert(macdxs[i]));
                xs.Add(axisy.Convert(macdys[i]));
                // The circle radius is half the line thickness, so the hit area matches the drawn
                // stroke width.
                area = new CircleArea(new _Point(sxs[i], xs[i]), 0.5 * m_thickness);
                area.Tag = new DataPoint(serieIndex, count, indicator.MacdXVals[i], indicator.MacdVals[i]);
                HitTester.Add(area, serieIndex);
            }
            var lineArea = new LinesArea(sxs, xs);
            HitTester.Add(lineArea, serieIndex);
            engine.SetStroke(m_stroke2);
            engine.SetStrokeThickness(m_thickness);
            // This clip rectangle also clips the signal line and is reset only after that line is
            // drawn.
            engine.SetClipRect(GetClipRect(axisx, axisy));
            engine.DrawLines(sxs.ToArray(), xs.ToArray());

            // signals series                       
            for (int i = 0; i < indicator.SignalVals.Length; i++)
            {
                count = start - indicator.SignalVals.Length + i;
                sys.Add(axisx.Convert(indicator.SignalXVals[i]));
                ys.Add(axisy.Convert(indicator.SignalVals[i]));

                dp = new DataPoint(serieIndex, count, indicator.SignalXVals[i], indicator.SignalVals[i]);
                area = new CircleArea(new _Point(sys[i], ys[i]), 0.5 * s_thickness);
                area.Tag = dp;                
                HitTester.Add(area, serieIndex);
            }
            lineArea = new LinesArea(sys, ys);

            HitTester.Add(lineArea, serieIndex);
            engine.SetStroke(s_stroke2);
            engine.SetStrokeThickness(s_thickness);            
            engine.DrawLines(sys.ToArray(), ys.ToArray());
            engine.SetClipRect(null);
        }

		
	}
}

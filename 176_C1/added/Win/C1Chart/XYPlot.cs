// XYPlot: draws XY-plot, step and bubble groups (lines, curves and symbols), which ChartPlot creates
// and xyCache calls and no file holds. Written from those callers after the other plots (HiLoPlot).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	internal class XYPlot : c1DataDraw
	{
		internal XYPlot(ChartPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
		}

		/// <summary>
		/// Step chart data: after each point comes a point at the next X with the same Y, so the
		/// line runs level and then jumps.
		/// </summary>
		internal static PointD[] adjustDataForStepChart(PointD[] pts, ChartDataSeries ser)
		{
			if (pts == null || pts.Length < 2)
				return pts;
			PointD[] res = new PointD[2 * pts.Length - 1];
			for (int i = 0; i < pts.Length; i++)
			{
				res[2 * i] = pts[i];
				if (i < pts.Length - 1)
					res[2 * i + 1] = new PointD(pts[i + 1].X, pts[i].Y);
			}
			return res;
		}

		public override void DrawData(Graphics g, Rectangle r)
		{
			m_group._plotCache = null;
			if (!m_plotarea.Visible)
				return;

			GraphicsState gs = g.Save();
			ChartData cd = m_group.ChartData;
			ChartAxis ax = _chartarea.AxisX;
			ChartAxis ay = (m_group.DrawingOrder == 0) ? _chartarea.AxisY : _chartarea.AxisY2;

			xyCache cache = new xyCache(m_plotarea, m_group);
			m_group._plotCache = cache;
			double xscale = ax.Scaling, yscale = ay.Scaling, xlate = ax.Translation, ylate = ay.Translation;
			cache.setScaling(_inverted, xscale, yscale, xlate, ylate);
			MatrixD mat = getNewMatrixD(xscale, yscale, xlate, ylate, _inverted);

			g.SetClip(m_plotarea._rect);
			cd.FunctionsList.Draw(g, false);
			cd.TrendsList.Draw(g, m_group, false);

			foreach (ChartDataSeries cds in cd.SeriesList)
			{
				if (cds.HasDraw && cds.OnDraw(new DrawSeriesEventArgs(cds, g)))
					continue;
				if (cds.PointData.Length > 0 &&
					(cds.Display == SeriesDisplayEnum.Normal || cds.Display == SeriesDisplayEnum.ExcludeHoles))
					DrawSeries(g, cd, cds, mat, ax, ay);
				if (cds.HasPostDraw)
					cds.OnPostDraw(new PostDrawSeriesEventArgs(cds, g));
			}

			cd.FunctionsList.Draw(g, true);
			cd.TrendsList.Draw(g, m_group, true);
			g.Restore(gs);
		}

		/// <summary>
		/// A hole breaks the line, unless the series excludes holes, in which case the line joins the
		/// points on either side. Symbols are drawn over the lines at every point that is not a hole.
		/// </summary>
		void DrawSeries(Graphics g, ChartData cd, ChartDataSeries cds, MatrixD mat, ChartAxis ax, ChartAxis ay)
		{
			PointD[] pts = cds.PointData.CopyDataOutPD();
			if (m_group.ChartType == Chart2DTypeEnum.Step)
				pts = adjustDataForStepChart(pts, cds);
			pts = LogTransform(pts, cd.Hole, ax, ay);

			DrawDataSeriesEventArgs e = new DrawDataSeriesEventArgs(m_groupIndex, cd.SeriesList.IndexOf(cds), m_plotrect);
			_chart.OnDrawDataSeries(cds, e);
			Pen pen = e.Brush != null ? new Pen(e.Brush, (float)cds.LineStyle.Thickness) : cds.LineStyle._createPen();

			List<PointF> run = new List<PointF>();
			List<PointF> symbols = new List<PointF>();
			foreach (PointD p in pts)
			{
				if (cds.IsHole(p.X) || cds.IsHole(p.Y))
				{
					if (cds.Display != SeriesDisplayEnum.ExcludeHoles)
						DrawRun(g, pen, run, cds);
					continue;
				}
				PointF pf = mat.TransformDPointToFPoint(p);
				run.Add(pf);
				symbols.Add(pf);
			}
			DrawRun(g, pen, run, cds);
			if (pen != null)
				pen.Dispose();

			if (cds.SymbolStyle.Shape != SymbolShapeEnum.None && cds.SymbolStyle.Size > 0)
			{
				baseSymbolDraw sym = new baseSymbolDraw((C1.Win.C1ChartBase.SymbolShapeEnum)cds.SymbolStyle.Shape, cds.SymbolStyle.Color, cds.SymbolStyle.Size);
				foreach (PointF pf in symbols)
					sym.Draw(g, pf);
			}
		}

		void DrawRun(Graphics g, Pen pen, List<PointF> run, ChartDataSeries cds)
		{
			if (pen != null && run.Count > 1)
				DrawLinesAndCurves(g, pen, run.ToArray(), cds.FitType == FitTypeEnum.Line);
			run.Clear();
		}
	}
}

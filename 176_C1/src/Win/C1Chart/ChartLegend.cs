using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Chart
{
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	internal class ChartLegend : C1.Win.C1ChartBase.baseChartLegend
	{
		private bool m_reversed;

		public ChartLegend(C1.Win.C1ChartBase.baseChartStyle c1Style, C1.Win.C1Chart.C1Chart ctrl) : base(c1Style, ctrl)
		{
		}

		protected override C1.Win.C1ChartBase.IChartSeriesInfo GetSeriesInfo()
		{
			C1.Win.C1ChartBase.IChartSeriesInfo chartSeriesInfo = base.GetSeriesInfo();

			// The base may supply its own series info; a list built from the chart groups is used
			// only when it returns null, and is built afresh on each call with the current
			// reversed flag.
			if(chartSeriesInfo == null)
			{
				chartSeriesInfo = new c1SeriesList(((C1.Win.C1Chart.C1Chart)m_owner).ChartGroups.ChartGroupsCollection, m_reversed);
			}
			return chartSeriesInfo;
		}

		private c1SeriesList getSeriesList()
		{
			// The cast assumes the series info is a c1SeriesList; a different type from the base
			// would throw here.
			return (c1SeriesList)GetSeriesInfo();
		}

		private ILegendEntry getLegendEntry(string sname)
		{
			c1SeriesList cgSeries = getSeriesList();
			// A name may carry a second part after a NUL, the entry's hash code, as built by
			// GetLabelsUnique; it tells apart entries with the same label. A plain label matches
			// the first entry with that text.
			string[] slist = sname.Split('\0');

			foreach(c1SeriesList.serInfo se in cgSeries)
			{
				if(se.LegendEntry.Label == slist[0])
				{
					if(slist.Length != 1)
					{
						if(slist.Length <= 1)
							continue;

						if(slist[1] != se.LegendEntry.GetHashCode().ToString())
							continue;
					}
					return se.LegendEntry;
				}
			}
			return null;
		}

		private ILegendEntry getLegendEntry(string sname, ref int groupIndex, ref int seriesIndex)
		{
			c1SeriesList cgSeries = getSeriesList();
			// Same matching as the single-argument overload; the ref indices are left untouched
			// when no entry matches.
			string[] slist = sname.Split('\0');

			foreach(c1SeriesList.serInfo se in cgSeries)
			{
				if(se.LegendEntry.Label == slist[0])
				{
					if(slist.Length != 1)
					{
						if(slist.Length <= 1)
							continue;

						if(slist[1] != se.LegendEntry.GetHashCode().ToString())
							continue;
					}
					groupIndex = se.groupIndex;
					seriesIndex = se.seriesIndex;
						
					return se.LegendEntry;
				}
			}
			return null;
		}

		public bool SeriesFromCoord(int XCoord, int YCoord, ref int GroupIndex, ref int SeriesIndex)
		{
			bool found = false;
			GroupIndex = -1;
			SeriesIndex = -1;

			c1SeriesList cgSeries = getSeriesList();
			// The first entry whose rectangle holds the point wins, and only data series count, so
			// a trend line or point style drawn over the same area is skipped.
			foreach(c1SeriesList.serInfo se in cgSeries)
			{
				if(se.rect.Contains(XCoord, YCoord) && se.LegendEntry is ChartDataSeries)
				{
					GroupIndex = se.groupIndex;
					SeriesIndex = se.seriesIndex;
					found = true;
					break;
				}
			}
			return found;
		}

		public bool TrendLinesFromCoord(int XCoord, int YCoord, ref int GroupIndex, ref int TrendLineIndex)
		{
			bool found = false;
			GroupIndex = -1;
			TrendLineIndex = -1;

			c1SeriesList cgSeries = getSeriesList();
			// Entries are matched by hit-test rectangle and type, so only trend lines answer here;
			// the index is the trend line's position in its own collection, not the stored series
			// index.
			foreach(c1SeriesList.serInfo se in cgSeries)
			{
				if(se.rect.Contains(XCoord, YCoord) && se.LegendEntry is TrendLine)
				{
					TrendLine tl = se.LegendEntry as TrendLine;
					GroupIndex = se.groupIndex;
					TrendLineIndex = (tl.TLs.IndexOf(tl)); 
					found = true;
					break;
				}
			}
			return found;
		}

		public bool FunctionsFromCoord(int XCoord, int YCoord, ref int GroupIndex, ref int FunctionIndex)
		{
			bool found = false;
			GroupIndex = -1;
			FunctionIndex = -1;

			c1SeriesList cgSeries = getSeriesList();
			// Only function entries answer; the index reported is the function's position in its
			// own collection.
			foreach(c1SeriesList.serInfo se in cgSeries)
			{
				if(se.rect.Contains(XCoord, YCoord) && se.LegendEntry is FunctionBase)
				{
					FunctionBase fb = se.LegendEntry as FunctionBase;
					GroupIndex = se.groupIndex;
					FunctionIndex = (fb.Fs.IndexOf(fb)); 
					found = true;
					break;
				}
			}
			return found;
		}

		public Rectangle RectFromSeries(int GroupIndex, int SeriesIndex)
		{
			// Returns Rectangle.Empty when no data series entry has this group and series index,
			// or when the entry has not been laid out yet.
			Rectangle r = Rectangle.Empty;
			c1SeriesList cgSeries = getSeriesList();
			foreach(c1SeriesList.serInfo se in cgSeries)
			{
				if(GroupIndex == se.groupIndex && SeriesIndex == se.seriesIndex && se.LegendEntry is ChartDataSeries)
				{
					r = se.rect;
					break;
				}
			}
			return r;
		}
		
		#region public override void DrawLegendImage(Graphics g, Rectangle r, string s, int n)
		public override void DrawLegendImage(Graphics g, Rectangle r, string s, int n)
		{
			int groupIndex = 0;
			int seriesIndex = 0;
			// If no entry matches, le is null and falls through to DrawLegendImageLine, which
			// draws nothing for it.
			ILegendEntry le = getLegendEntry(s, ref groupIndex, ref seriesIndex);
			
			ChartDataSeries ds = le as ChartDataSeries;
			if(ds == null)
			{
				DrawLegendImageLine(g, r, le);
				return;
			}
			ds.LegendImageRect = r;
			C1.Util.VisualEffects.SmartPainterEngine spt = ds._group._chart.SmartPainterEngine;
			bool isSmart = false;
			string presetName = null;
			if (spt != null)
			{
				string pn = "Group" + groupIndex.ToString();
				C1.Util.VisualEffects.Preset preset = spt.GetPreset(pn);
				if (preset != null && preset.Enabled)
					presetName = pn;
				// A preset named for the group takes priority and forces effects on even if the
				// engine is disabled; otherwise the engine's own Enabled flag decides.
				isSmart = (presetName == null) ? spt.Enabled : true;
			}
			var ct = ds._group.ChartType;
			// Taken before the type is remapped, so XY and step charts fill box markers with the
			// line colour; a 3D plot clears it because it is drawn as an area.
			bool fill = ct == Chart2DTypeEnum.XYPlot || ct == Chart2DTypeEnum.Step;
			switch (ct)
			{
				case Chart2DTypeEnum.Radar:
					if (ds._group.Radar.Filled)
						ct = Chart2DTypeEnum.Area;
					break;
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Step:
					if (ds._group.Is3DPlot && ds._group._chart._chartarea._plotarea.Is3DPlot)
					{
						ct = Chart2DTypeEnum.Area;
						fill = false;
					}
					break;
				// Histograms draw as area boxes; this also keeps them from reaching the Histogram
				// label in the second switch.
				case Chart2DTypeEnum.Histogram:
					ct = Chart2DTypeEnum.Area;
					break;
			}
			DrawDataSeriesEventArgs ddsea = null;
			switch(ct)
			{
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Polar:
				case Chart2DTypeEnum.Radar:
				case Chart2DTypeEnum.Bubble:
				case Chart2DTypeEnum.Step:
				{
					ddsea = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, new RectangleF(r.X, r.Y, r.Width, r.Height), true);
					// Handlers may supply a pen or brush for the marker; the rectangle is the
					// whole legend cell here, but the box cases shrink it first.
					ds._group._chart.OnDrawDataSeries(ds, ddsea);
				
					int pad = 3;
					Pen pen = null;

					PointStyle pointStyle = ds._group.ChartData.PointStylesList.GetSeriesStyle(seriesIndex);
					if(ddsea.Pen != null)
					{
						pen = ddsea.Pen; 
					}
					else if(ddsea.Brush != null)
					{
						pen = new Pen(ddsea.Brush, (float)ds.LineStyle.Thickness);
					}
					else if(pen == null)
					{
						if(pointStyle != null)
							pen = pointStyle.LineStyle._createPen();
						else
							pen = ds.LineStyle._createPen();

						// Thin lines are widened to 3 pixels only when every listed series has the
						// same thickness, so differing widths still show in the legend.
						if(pen != null && pen.Width < 3 && ddsea.Pen == null)
						{
							c1SeriesList l = this.getSeriesList();
							if(l.minLineThickness == l.maxLineThickness)
								pen.Width = 3f;
						}
					}
						
					if(pen != null)
					{

						Point p1 = Point.Empty;
						Point p2 = Point.Empty;
						bool hr = Style.Rotation == C1.Util.Styles.RotationEnum.Rotate0
							|| Style.Rotation == C1.Util.Styles.RotationEnum.Rotate180;
						// The line runs along the entry: horizontal when text is vertical on a 0
						// or 180 degree rotation, or horizontal on a 90 or 270 one. Its width is
						// capped at 2 pixels less than the cell's cross size.
						if(Style.VerticalText ^ hr)
						{
							p1 = new Point(r.X + pad, r.Y + r.Height / 2);
							p2 = new Point(r.X + r.Width - pad, r.Y + r.Height / 2);
						
							pen.Width = Math.Min(pen.Width, r.Height - 2);
						}
						else
						{
							p1 = new Point(r.X + r.Width / 2, r.Y + pad);
							p2 = new Point(r.X + r.Width / 2, r.Y + r.Height - pad);
						
							pen.Width = Math.Min(pen.Width, r.Width - 2);
						}

						if (isSmart)
						{
							float thicknessSmart = pen.Width;
							if (thicknessSmart < 3)
								thicknessSmart = 3;
							// With effects the line becomes a bar at least 3 pixels thick, centred
							// on the cell's middle row.
							RectangleF rectSmart = new RectangleF(r.X + pad, r.Y + 0.5F * r.Height - 0.5F * thicknessSmart, r.Width - 2 * pad, thicknessSmart);
							if (presetName != null)
								spt.DrawRect(g, pen.Color, rectSmart, presetName);
							else
								spt.DrawRect(g, pen.Color, rectSmart, 0, 0.1F, false);
						}
						else
							g.DrawLine(pen, p1, p2);
					}

					// Symbol size follows the legend font, e.g. a 20 pixel line height gives a 12
					// pixel symbol.
					int size = asInt(Style.Font.GetHeight() * 0.6);
					ChartSymbolStyle symStyle = pointStyle != null ? pointStyle.SymbolStyle : ds.SymbolStyle;
					C1.Win.C1ChartBase.baseSymbolDraw symDraw = new C1.Win.C1ChartBase.baseSymbolDraw((C1.Win.C1ChartBase.SymbolShapeEnum)symStyle.Shape, symStyle.Color, size);
					if(!symStyle.OutlineColor.IsEmpty)
					{
						symDraw.Color2 = symStyle.OutlineColor;
						if(symStyle.Size > 0)
						{
							// Outline width is scaled by the same ratio as the symbol, e.g.
							// outline 2 on a size 10 symbol drawn at 12 gives 2.4.
							symDraw.Size2 = symStyle.OutlineWidth * size / symStyle.Size;
						}
						else
							symDraw.Size2 = 1;
					}
					if (isSmart)
					{
						SpSymbol spSymbol = new SpSymbol(symStyle.Color, new PointF(r.X + 0.5F * r.Width, r.Y + 0.5F * r.Height), symStyle.Shape, size);
						if (spSymbol.Path != null)
						{
							if (presetName != null)
								spt.DrawPath(g, spSymbol.Color, spSymbol.Path, presetName);
							else
								spt.DrawPath(g, spSymbol.Color, spSymbol.Path, 0.1F, false);
						}
					}
					else
						symDraw.Draw(g, new PointF(r.X + r.Width / 2, r.Y + r.Height / 2));
					symDraw.Dispose();

					// A handler's pen is disposed only when it asks for that; pens made here are
					// always disposed.
					if(pen != null && (ddsea.Pen == null || (ddsea.Pen != null && ddsea.DisposePen)))
						pen.Dispose();
					break;
				}
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
				case Chart2DTypeEnum.Gantt:
				case Chart2DTypeEnum.Histogram:
				{
					// Box markers take the middle three fifths of the cell, e.g. a 30 by 15 cell
					// shrinks by 6 and 3 on each side to 18 by 9.
					r.Inflate(-r.Width / 5, -r.Height / 5);
					RectangleF innerRect = new RectangleF(r.X, r.Y, r.Width, r.Height);
							
					ddsea = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, innerRect, true);
					ds._group._chart.OnDrawDataSeries(ds, ddsea);
						
					// A handler pen is not used for boxes, so it is released at once when the
					// handler gave it up.
					if(ddsea.Pen != null && ddsea.DisposePen)
					{
						ddsea.Pen.Dispose();
						ddsea.Pen = null;
					}

					if (isSmart)
					{
						PointStyle pointStyle = ds._group.ChartData.PointStylesList.GetSeriesStyle(seriesIndex);
						Color colorSmart = pointStyle != null ? pointStyle.FillStyle.Color1 : ds.FillStyle.Color1;
						if (presetName != null)
							spt.DrawRect(g, colorSmart, innerRect, presetName);
						else
							spt.DrawRect(g, colorSmart, innerRect, 1, 1, false);
					}
					else
					{
						Brush brush = null;
						FillStyle fs = null;
						if(ddsea.Brush != null)
						{
							brush = ddsea.Brush;
							// Clearing fill keeps the handler's brush from being disposed at the
							// end of this block; the handler's flag decides that below.
							fill = false;
						}
						else
						{
							PointStyle pointStyle = ds._group.ChartData.PointStylesList.GetSeriesStyle(seriesIndex);
							if(fill)
							{
								brush = new SolidBrush(pointStyle != null ? pointStyle.LineStyle.Color : ds.LineStyle.Color);
							}
							else
							{
								if(pointStyle != null)
									fs = pointStyle.FillStyle;
								else
									fs = ds.FillStyle;
								brush = fs.GetBrush(innerRect);
							}
						}
							
						Pen pen = null;
						if(ds._group.ShowOutline)
						{
							Color cc = ds._group.m_outlineColor;
							if(cc.IsEmpty)
								cc = ds._group._chart._chartarea._plotarea.Style.ForeColor;
							c1DataDraw.setOutlinePenDefault(ref pen, fs, cc);
							if(pen != null && pen.Width > 1)
								pen.Width = 1;
						}
						if(pen == null) pen = new Pen(m_ChartStyle.ForeColor);

						if(brush != null) g.FillRectangle(brush, r);
						g.DrawRectangle(pen, r);
						// Only the solid brush made here is disposed; a FillStyle brush is not
						// disposed by this method.
						if(fill) brush.Dispose();
						pen.Dispose();
					}						
					break;
				}
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				{
					r.Inflate(-r.Width / 5, -r.Height / 5);
					ddsea = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, new RectangleF(r.X, r.Y, r.Width, r.Height), true);
					ds._group._chart.OnDrawDataSeries(ds, ddsea);
						
					Brush brush = null;
					SolidBrush sbr = null;
					PointStyle pointStyle = ds._group.ChartData.PointStylesList.GetSeriesStyle(seriesIndex);
					if(isSmart)
					{
						Color colorSmart = pointStyle != null ? pointStyle.FillStyle.Color1 : ds.FillStyle.Color1;
						if (presetName != null)
							spt.DrawRect(g, colorSmart, r, presetName);
						else
							spt.DrawRect(g, colorSmart, r, 1, 1, false);
					}
					else
					{
						if(ddsea.Brush != null)
						{
							brush = ddsea.Brush;
						}
						else if(pointStyle != null)
						{
							sbr = new SolidBrush(pointStyle.LineStyle.Color);
							brush = sbr;
						}
						else
						{
							sbr = new SolidBrush(ds.LineStyle.Color);
							brush = sbr;
						}
						Pen pen = null;
						if(ddsea.Pen != null)
						{
							pen = ddsea.Pen;
						}
						else
							pen = new Pen(m_ChartStyle.ForeColor);

						if(brush != null) g.FillRectangle(brush, r);
						g.DrawRectangle(pen, r);
						
						if(ddsea.Pen == null || (ddsea.Pen != null && ddsea.DisposePen))
							pen.Dispose();

						if(sbr != null)
							brush.Dispose();
					}
					break;
				}
				case Chart2DTypeEnum.Candle:
				{
					ddsea = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, new RectangleF(r.X, r.Y, r.Width, r.Height), true);
					ds._group._chart.OnDrawDataSeries(ds, ddsea);
						
					int pad = 3;
					Pen pen = null;
					PointStyle pointStyle = ds._group.ChartData.PointStylesList.GetSeriesStyle(seriesIndex);
					if(ddsea.Pen != null) pen = ddsea.Pen;
					if(ddsea.Brush != null)
					{
						pen = new Pen(ddsea.Brush, pad); 
					}
					else if(pen == null)
					{
						if(pointStyle != null)
							pen = new Pen(pointStyle.LineStyle.Color, (float)pad);
						else
							pen = new Pen(ds.LineStyle.Color, (float)pad);
						
					}
					Point p1 = new Point(r.X + pad, r.Y + r.Height / 2);
					Point p2 = new Point(r.X + r.Width - pad, r.Y + r.Height / 2);
					if(!isSmart)
						g.DrawLine(pen, p1, p2);
						
					Color cu;
					// Rising colour is the plot background for transparent fills, else the symbol
					// colour; falling colour is the line colour. A point style's symbol colour
					// then always overrides the rising colour, even with a transparent fill.
					if(ds._group.HiLoData.FillTransparent)
						cu = ds._group._chart.ChartArea.PlotArea._plotarea.Style.BackColor;
					else if(pointStyle != null)
						cu = pointStyle.SymbolStyle.Color;
					else
						cu = ds.SymbolStyle.Color;
					Color cd = ds.LineStyle.Color; 
					if(pointStyle != null)
						cu = pointStyle.SymbolStyle.Color; 

					// Without FillFalling the two colours swap, so the half that shows each colour
					// changes.
					if(!ds._group.HiLoData.FillFalling)
					{
						Color tmp = cu;
						cu = cd;
						cd = tmp;
					}

					// The candle body is the middle half of the cell, its right half recoloured
					// with the second colour over the left.
					r.Inflate(-r.Width / 4, -r.Height / 4);
					Brush brush = null;
					SolidBrush sbr = new SolidBrush(cu);
					brush = sbr;
					if (isSmart)
					{
						// With effects the wick becomes a bar pad pixels thick; r2 keeps the whole
						// body before r is cut to its right half.
						RectangleF r1 = new RectangleF(p1.X, p1.Y - 0.5F * pad, p2.X - p1.X, pad);
						Rectangle r2 = r;
						r.X += r.Width / 2; r.Width /= 2;
						if (presetName != null)
						{
							spt.DrawRect(g, cd, r1, presetName);
							spt.DrawRect(g, cu, r2, presetName);
							spt.DrawRect(g, cd, r, presetName);
						}
						else
						{
							spt.DrawRect(g, cd, r1, 0, 1, false);
							spt.DrawRect(g, cu, r2, 0, 1, false);
							spt.DrawRect(g, cd, r, 0, 1, false);
						}
					}
					else // default
					{
						g.FillRectangle(brush, r);
						g.DrawRectangle(pen, r);
							
						r.X += r.Width / 2; r.Width /= 2;
						sbr.Color = cd;
						g.FillRectangle(brush, r);
						g.DrawRectangle(pen, r);
					}
					sbr.Dispose();
						
					if(ddsea.Pen == null || (ddsea.Pen != null && ddsea.DisposePen))
						pen.Dispose();
					break;
				}
			}

			// The handler's brush is released once, after any case used it, only when the handler
			// asked for that.
			if(ddsea != null && ddsea.Brush != null && ddsea.DisposeBrush)
				ddsea.Brush.Dispose();
		}
		#endregion
		
		public bool Reversed 
		{
			get {return m_reversed;}
			set
			{
				m_reversed = value;
				// Changing the order tells the base to redraw; the list is rebuilt with the new
				// order on its next use.
				NotifyChanges();
			}
		}

		internal void fromOther(ChartLegend other)
		{
			base.fromOther(other);
			m_reversed = other.m_reversed;
		}

		#region private void DrawLegendImageLine(Graphics g, Rectangle r, ILegendEntry le)
		private void DrawLegendImageLine(Graphics g, Rectangle r, ILegendEntry le)
		{
			int pad = 3;
			Pen pen = null;

			if(le is TrendLine)
			{
				pen = ((TrendLine)le).LineStyle._createPen();
			}
			else if(le is FunctionBase)
			{
				pen = ((FunctionBase)le).LineStyle._createPen();
			}
			else if(le is PointStyle)
			{
				PointStyle ps = (PointStyle)le;
				// Point style entries draw as their group's chart type, using their own line and
				// symbol styles.
				DrawLegendImagePS(g, r, ps.PointStyles.ChartData._group, ps.LineStyle, ps.SymbolStyle);
				return;
			}
						
			if(pen != null)
			{
				Point p1 = new Point(r.X + pad, r.Y + r.Height / 2);
				Point p2 = new Point(r.X + r.Width - pad, r.Y + r.Height / 2);
				g.DrawLine(pen, p1, p2);
				pen.Dispose();
			}
		}
		#endregion

		#region private void DrawLegendImagePS(Graphics g, Rectangle r, ChartGroup cg, ChartLineStyle ls, ChartSymbolStyle ss)
		private void DrawLegendImagePS(Graphics g, Rectangle r, ChartGroup cg, ChartLineStyle ls, ChartSymbolStyle ss)
		{
			var ct = cg.ChartType;

            switch (ct)
            {
                case Chart2DTypeEnum.XYPlot:
                    // In a true 3D plot, XY point styles draw as area boxes, as data series do.
                    if (cg.Is3DPlot && cg._chart._chartarea._plotarea.Is3DPlot)
                        ct = Chart2DTypeEnum.Area;
                    break;
                case Chart2DTypeEnum.Radar:
                    if (cg.Radar.Filled)
                        ct = Chart2DTypeEnum.Area;
                    break;
            }

			switch(ct)
			{
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Polar:
				case Chart2DTypeEnum.Radar:
				case Chart2DTypeEnum.Bubble:
				case Chart2DTypeEnum.Step:
				{
					int pad = 3;
					Pen pen = ls._createPen();
					if(pen != null)
					{
						Point p1 = new Point(r.X + pad, r.Y + r.Height / 2);
						Point p2 = new Point(r.X + r.Width - pad, r.Y + r.Height / 2);
						g.DrawLine(pen, p1, p2);
					}

					int size = asInt(Style.Font.GetHeight() * 0.6);
					C1.Win.C1ChartBase.baseSymbolDraw symDraw = new C1.Win.C1ChartBase.baseSymbolDraw((C1.Win.C1ChartBase.SymbolShapeEnum)ss.Shape, ss.Color, size);
					if(!ss.OutlineColor.IsEmpty)
					{
						symDraw.Color2 = ss.OutlineColor;
						if(ss.Size > 0)
						{
							symDraw.Size2 = ss.OutlineWidth * size / ss.Size;
						}
						else
							symDraw.Size2 = 1;
					}
					symDraw.Draw(g, new PointF(r.X + r.Width / 2, r.Y + r.Height / 2));
					symDraw.Dispose();

					if(pen != null) pen.Dispose();
					break;
				}
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Gantt:
				case Chart2DTypeEnum.Histogram:
				{
					r.Inflate(-r.Width / 5, -r.Height / 5);
					Brush fillBrush = new SolidBrush(ls.Color);
					Pen borderPen = new Pen(m_ChartStyle.ForeColor);
					g.FillRectangle(fillBrush, r); g.DrawRectangle(borderPen, r);
					borderPen.Dispose(); fillBrush.Dispose();
					break;
				}
				case Chart2DTypeEnum.Candle:
				{
					int pad = 3;
					Pen pen = new Pen(ls.Color, (float)pad);
					Point p1 = new Point(r.X + pad, r.Y + r.Height / 2);
					Point p2 = new Point(r.X + r.Width - pad, r.Y + r.Height / 2);
					g.DrawLine(pen, p1, p2);
						
					Color cu;
					if(cg.HiLoData.FillTransparent)
						cu = cg._chart.ChartArea.PlotArea._plotarea.Style.BackColor;
					else 
						cu = ss.Color;
					Color cd = ls.Color;

					if(!cg.HiLoData.FillFalling)
					{
						Color tmp = cu;
						cu = cd;
						cd = tmp;
					}

					r.Inflate(-r.Width / 4, -r.Height / 4);
					SolidBrush sbr = new SolidBrush(cu);
					g.FillRectangle(sbr, r);
					g.DrawRectangle(pen, r);
						
					r.X += r.Width / 2; r.Width /= 2;
					sbr.Color = cd;
					g.FillRectangle(sbr, r);
					g.DrawRectangle(pen, r);
					sbr.Dispose();
					pen.Dispose();
					break;
				}
			}
		}
		#endregion

		#region protected override void DrawEntryLabel(Graphics g, Rectangle r, string s, string su)
		protected override void DrawEntryLabel(Graphics g, Rectangle r, string s, string su)
		{
			C1Chart chart = m_owner as C1Chart;
			if(chart != null && chart.HasDrawLegendEntry)
			{
				Color co = m_ChartStyle.ForeColor;
				// The handler gets the entry under the unique name and may change the text colour;
				// the style colour is set only for this label and reset right after, so other
				// entries keep the default.
				DrawLegendEntryEventArgs dlevt = new DrawLegendEntryEventArgs(getLegendEntry(su), co);
                chart.OnDrawLegendEntry(this, dlevt);

				m_ChartStyle.ForeColor = dlevt.TextColor;
				base.DrawEntryLabel(g, r, s, su);
				m_ChartStyle._ForeColorReset();
			}
			else
			{
				base.DrawEntryLabel(g, r, s, su);
			}
		}
		#endregion

		internal class c1SeriesList : ArrayList, C1.Win.C1ChartBase.IChartSeriesInfo
		{
			internal int minLineThickness = int.MaxValue;
			internal int maxLineThickness = int.MinValue;

			/// <summary>
			/// Order per group: each series is followed by its trend lines and the point styles
			/// tied to it, then the group's functions, then point styles whose series index is out
			/// of range. Groups and each group's series can be walked backwards independently.
			/// </summary>
			public c1SeriesList(ChartGroupsCollection cgc, bool reversed)
			{
				int len = cgc.Count;
				for (int i = 0; i < len; i++)
				{
					int ii = i;
					if(reversed)
					{
						ii = len - i - 1;
					}

					ChartDataSeriesCollection seriesList = cgc[ii].ChartData.SeriesList;
					PointStylesCollection pointsList = cgc[ii].ChartData.PointStylesList;
					int len1 = seriesList.Count;
					for (int j = 0; j < len1; j++)
					{
						int j1 = j;
						if(cgc[ii].LegendReversed)
						{
							j1 = len1 - j - 1;
						}
						ChartDataSeries cds = seriesList[j1];
						// Trend lines and point styles of a series are still listed when the
						// series itself is excluded or hidden from the legend.
						if(cds.Display != SeriesDisplayEnum.Exclude && cds.LegendEntry)
						{
							serInfo si = new serInfo(ii, j1, cds);
							this.Add(si);
							// Only listed data series feed the min and max thickness; with none
							// listed both keep their starting extremes and differ.
							int w = cds.LineStyle.Thickness;
							if(w > maxLineThickness)
								maxLineThickness = w;
							if(w < minLineThickness)
								minLineThickness = w;
						}

						TrendLinesCollection tls = cgc[ii].ChartData.TrendsList;
						for (int k = 0; k < tls.Count; k++)
						{
							if(tls[k].LegendEntry && tls[k].Visible && tls[k].SeriesIndex == j1)
							{
								// Trend lines and point styles store their own collection index in
								// seriesIndex, not a series index.
								serInfo si = new serInfo(ii, k, tls[k]);
								this.Add(si);
							}
						}
							
						for (int k = 0; k < pointsList.Count; k++)
						{
							if(pointsList[k].LegendEntry && pointsList[k].SeriesIndex == j1)
							{
								serInfo si = new serInfo(ii, k, pointsList[k]);
								this.Add(si);							
							}
						}
					}

					FunctionsCollection fblist = cgc[ii].ChartData.FunctionsList;
					for (int j = 0; j < fblist.Count; j++)
					{
						if(fblist[j].LegendEntry && fblist[j].Visible)
						{
							serInfo si = new serInfo(ii, j, fblist[j]);
							this.Add(si);
						}
					}

					pointsList = cgc[ii].ChartData.PointStylesList;
					for (int j = 0; j < pointsList.Count; j++)
					{
						if(pointsList[j].LegendEntry)
						{
							// Point styles tied to no existing series, e.g. index -1, are listed
							// once at the end of the group.
							if(pointsList[j].SeriesIndex < 0 ||
								pointsList[j].SeriesIndex >= len1)
							{
								serInfo si = new serInfo(ii, j, pointsList[j]);
								this.Add(si);							
							}
						}
					}
				}
			}

			#region public string[] GetLabels()
			public string[] GetLabels()
			{
				int len = this.Count;
				string[] str = (string[])Array.CreateInstance(typeof(string), len);
				for (int i = 0; i < len; i++)
				{
					ILegendEntry le = ((serInfo)this[i]).LegendEntry;
					str[i] = le.Label;
				}
				return str;
			}
			#endregion

			#region public string[] GetLabelsUnique()
			public string[] GetLabelsUnique()
			{
				int len = this.Count;
				string[] str = (string[])Array.CreateInstance(typeof(string), len);
				for (int i = 0; i < len; i++)
				{
					ILegendEntry le = ((serInfo)this[i]).LegendEntry;
					// The NUL separator and hash code make each name unique for getLegendEntry to
					// split, even when labels repeat.
					str[i] = le.Label + "\0" + le.GetHashCode();
				}
				return str;
			}
			#endregion

			public void SetSeriesRect(int series, Rectangle rect)
			{
				// Throws when series is out of range; the index is the entry's position in this
				// list.
				serInfo si = (serInfo)this[series];
				if(si != null)
					si.rect = rect;
			}

			public override int Count
			{
				get
				{
					return base.Count;
				}
			}

			internal class serInfo
			{ 
				internal int groupIndex;
				internal int seriesIndex;
				internal ILegendEntry LegendEntry;
				internal Rectangle rect = Rectangle.Empty;

				internal serInfo(int g, int s, ILegendEntry lo)
				{
					groupIndex = g;
					seriesIndex = s;
					LegendEntry = lo;
				}
			}
		}
	}

	#region class DrawLegendEntryEventArgs
	public class DrawLegendEntryEventArgs : EventArgs
	{
		private object _entry;
		private Color _fc;
		internal DrawLegendEntryEventArgs(object entry, Color fc)
		{
			_entry = entry;
            _fc = fc;
		}
		[C1.Util.Localization.C1Description("Gets object which is the legend entry.")]
		public object Entry { get { return _entry; } }
		[C1.Util.Localization.C1Description("Gets or sets a color of text for the legend entry.")]
		public Color TextColor { get { return _fc;} set { _fc = value;} }
	}
	#endregion
}

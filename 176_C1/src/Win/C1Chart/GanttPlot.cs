/*
 * Draws a Gantt chart group. Each data point's two y values (row indices 1 and 2) become a bar of
 * fixed width centred on an x position. Each bar is clipped to the axis limits, mapped to device
 * coordinates and then filled and outlined in one of three ways: directly, through the 3D bar
 * helper, or into a special-effects collection that is drawn after all series. DrawData first puts
 * a new ganttCache on the group, storing the axis scaling and a rounded rectangle for every bar,
 * plus its 3D polygons when needed. Within a series the points are sorted with GanttArrayComparer
 * before drawing. Optional symbols mark both ends of each bar.
 */
using C1.Win.C1ChartBase;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using C1.Util.VisualEffects;

namespace C1.Win.C1Chart
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	internal class GanttPlot : c1DataDraw
	{
		public GanttPlot(ChartPlot plotarea, ChartGroup group)
			: base(plotarea, group)
		{
		}

        /// <summary>
        /// Pairs a data row with its original point index, so sorting can reorder rows while
        /// per-point style lookup and cache entries still use the original index.
        /// </summary>
        private class GanttArray
        {
            public double[] y;
            public int pi = -1;

            public GanttArray(int _pi, double[] _y)
            {
                pi = _pi;
                y = _y;
            }
        }

        /// <summary>
        /// Forward order sorts ascending by the larger of the two y values; reversed order sorts
        /// descending by the smaller one. For rows (1,5) and (2,3), forward keys are 5 and 3, so
        /// (2,3) comes first. Reversed keys are 1 and 2, and Compare returns 1 for (1,5), so (2,3)
        /// again comes first.
        /// </summary>
        private class GanttArrayComparer : IComparer
        {
            private int _one = 1;

            public GanttArrayComparer(bool reversed)
            {
                _one = reversed ? -1 : 1;
            }

            int IComparer.Compare(object obj1, object obj2)
            {
                // Foreign objects and rows with fewer than three values compare as equal, so the
                // comparer does not order them.
                if (!(obj1 is GanttArray) || !(obj2 is GanttArray))
                    return 0;
                GanttArray aa = (GanttArray)obj1;
                GanttArray bb = (GanttArray)obj2;

                double[] a = aa.y;
                double[] b = bb.y;
                if (a.Length < 3 || b.Length < 3)
                    return 0;

                double v1, v2;
                if (_one == 1)
                {
                    v1 = Math.Max(a[1], a[2]);
                    v2 = Math.Max(b[1], b[2]);
                }
                else
                {
                    v1 = Math.Min(a[1], a[2]);
                    v2 = Math.Min(b[1], b[2]);
                }

                if (v1 < v2)
                    return -_one;
                else if (v1 > v2)
                    return _one;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Gantt.Width is read as a percentage of one x unit. A width of 80 gives 0.8, so a bar at
        /// x = 2 spans 1.6 to 2.4.
        /// </summary>
        private float _clusterWidth
        {
            get
            {
                return m_group.Gantt.Width / 100f;
            }
        }

		public override void DrawData(Graphics g, Rectangle r)
		{
			// The cache is cleared before the visibility test, so an invisible plot area leaves
			// the group with no cache at all.
			m_group._plotCache = null;
			if (!m_plotarea.Visible)
				return;
			ChartData cd = m_group.ChartData;
			ChartAxis ax = _chartarea.AxisX;
			ChartAxis ay = m_group.DrawingOrder == 0 ? _chartarea.AxisY : _chartarea.AxisY2;

            ganttCache pi = new ganttCache(m_plotarea, m_group);
            pi.List = new IndexedRectList();
            m_group._plotCache = pi;
			int seriesCount = cd.SeriesList.Count;

			double scalingX = ax.Scaling, scalingY = ay.Scaling,
				translationX = ax.Translation, translationY = ay.Translation;

            pi.setScaling(_inverted, scalingX, scalingY, translationX, translationY);

            // Functions are drawn with false before the series and with true after them (see the
            // last call), bracketing the bars.
            cd.FunctionsList.Draw(g, false);

            if (seriesCount > 0)
            {
                bool labelsFromXValues = (m_group.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues);
                MatrixD matrix = getNewMatrixD(scalingX, scalingY, translationX, translationY);
                Pen symPen = new Pen(_outlineColor);

                Brush b = null;

                double width = _clusterWidth;

                bool use3d = m_plotarea.m_view3d.Is3D && m_group.Use3D;
                
				bool logx = ax.IsLogarithmic, logy = ay.IsLogarithmic;

				//save 3D indexes
                bool reversePointOrder = false;
                bool reverseSeriesOrder = false;
                if (use3d)
                {
                    if (pi.polyList == null)
                    {
                        pi.polyList = new IndexedPolyList();
                    }
                    else
                    {
                        pi.polyList.Clear();
                    }
                    reverseSeriesOrder = m_plotarea.m_view3d.IsReverseOrder;
                    reversePointOrder = m_plotarea.m_view3d.IsReverseOrderStacked(ay);
                }

                ChartDataSeries cds = null;
                ArrayList popo = new ArrayList();
                IComparer comparer = new GanttArrayComparer(reversePointOrder);

                int n = cd.SeriesList.Count;
                // od counts the series that were drawn or hidden, and it picks each series'
                // default x slot. When the order is reversed, the slot is ne - 1 - od: with three
                // non-excluded series, the first one counted sits at x = 2. Series skipped by a
                // custom draw handler do not advance od.
                int od = 0;
                int ne = cd.SeriesList.CountNonExcluded;
                // When special effects are enabled, shapes are gathered here and drawn together at
                // the end instead of being painted directly.
                SpObjectCollection collection = m_spEnabled ? new SpObjectCollection() : null;

                for (int i = 0; i < n; i++)
                {
                    int si = reverseSeriesOrder ? (n - 1 - i) : i;
                    double xx = reverseSeriesOrder ? (double)(ne - 1 - od) : (double)od;
                    cds = cd.SeriesList[si];

                    // A draw handler that returns true takes over the series completely: nothing
                    // is drawn, od is not advanced and PostDraw is not raised.
                    if (cds.HasDraw && cds.OnDraw(new DrawSeriesEventArgs(cds, g)))
                        continue;

                    if (cds.Display == SeriesDisplayEnum.Exclude)
                        continue;
                    // Hidden series keep their x slot by advancing od, but they draw nothing.
                    if (cds.Display == SeriesDisplayEnum.Hide)
                    {
                        od++;
                        if (cds.HasPostDraw)
                            cds.OnPostDraw(new DrawSeriesEventArgs(cds, g));
                        continue;
                    }

                    // One symbol drawer is built per series and disposed after all of that series'
                    // points.
                    baseSymbolDraw symDraw = null;
                    if (cds.SymbolStyle.Shape != SymbolShapeEnum.None)
                    {
                        symDraw = new baseSymbolDraw((C1.Win.C1ChartBase.SymbolShapeEnum)cds.SymbolStyle.Shape, cds.SymbolStyle.Color, cds.SymbolStyle.Size, null);
                        if (!cds.SymbolStyle.OutlineColor.IsEmpty)
                        {
                            symDraw.Color2 = cds.SymbolStyle.OutlineColor;
                            symDraw.Size2 = (int)cds.SymbolStyle.OutlineWidth;
                        }
                    }

                    popo.Clear();

                    for (int ii = 0; ii < cds.m_cpdata.Count; ii++)
                    {
                        double[] rect = cds.m_cpdata[ii];

                        // A point is dropped if either y value is a hole.
                        if (cd.IsHole(rect[1]))
                            continue;
                        if (cd.IsHole(rect[2]))
                            continue;

                        popo.Add(new GanttArray(ii, rect));
                    }

                    popo.Sort(comparer); // reverses logicaly

                    foreach (GanttArray tt in popo)
                    {
					    int pi_i = tt.pi;

                        double[] rect = tt.y;
                        // With X-value labels the point's own x replaces the series slot; xx is
                        // reset at the start of the next series.
                        if (labelsFromXValues)
                            xx = rect[0];

                        RectangleD r1;
                        // Normalises the span so the height is never negative. For y values 7 and
                        // 3, the rectangle starts at 3 with height 4.
                        if (rect[1] < rect[2])
                            r1 = new RectangleD(xx - width / 2, rect[1], width, rect[2] - rect[1]);
                        else
                            r1 = new RectangleD(xx - width / 2, rect[2], width, rect[1] - rect[2]);

                        PointD[] pp = new PointD[2] { new PointD(r1.X, r1.Y), new PointD(r1.X + r1.Width, r1.Y + r1.Height) };

						// Corners are clamped to the axis ranges, so a partly visible bar is
						// truncated and a bar wholly outside collapses onto a limit.
						pp[0].X = baseChartUtils.AdjustToLimits(pp[0].X, ax.Min, ax.Max);
						pp[0].Y = baseChartUtils.AdjustToLimits(pp[0].Y, ay.Min, ay.Max);
						pp[1].X = baseChartUtils.AdjustToLimits(pp[1].X, ax.Min, ax.Max);
						pp[1].Y = baseChartUtils.AdjustToLimits(pp[1].Y, ay.Min, ay.Max);
						if (logx | logy)
							pp = LogTransform(pp, cd.Hole, ax, ay);

                        pp = matrix.TransformDPointsToDPoints(pp);

                        // After the transform, corners may swap, for example when the device y
                        // axis runs downward. Reordering them gives the rectangle a non-negative
                        // width and height.
                        double temp = 0;
                        if (pp[0].X > pp[1].X)
                        {
                            temp = pp[0].X;
                            pp[0].X = pp[1].X;
                            pp[1].X = temp;
                        }
                        if (pp[0].Y > pp[1].Y)
                        {
                            temp = pp[0].Y;
                            pp[0].Y = pp[1].Y;
                            pp[1].Y = temp;
                        }
                        RectangleD rd = new RectangleD(pp[0].X, pp[0].Y, pp[1].X - pp[0].X, pp[1].Y - pp[0].Y);

                        // draw rectangle
                        RectangleF rf = rd.ToRectangleF();

                        FillStyle fps = null;
						// A matching point style takes precedence over the series fill; the lookup
						// can also return an active highlight style.
						PointStyle ps = cd.PointStylesList.GetStyle(si, pi_i);
                        if (ps != null)
                            fps = ps.FillStyle;
                        else
                            fps = cds.FillStyle;
                        // A DrawDataSeries handler may supply a brush, which replaces the brush
                        // from the fill style.
                        DrawDataSeriesEventArgs xxe = new DrawDataSeriesEventArgs(m_groupIndex, si, rf);
                        _chart.OnDrawDataSeries(cds, xxe);
                        if (xxe.Brush != null)
                            b = xxe.Brush;
                        else
                            b = fps.GetBrush(rf);

                        // Without outlining, the pen is rebuilt from the fill brush so the border
                        // matches the fill; the previous pen is disposed first.
                        if (!_outline)
                        {
                            if (symPen != null)
                                symPen.Dispose();
                            symPen = new Pen(b);
                        }
                        else
                            setOutlinePen(ref symPen, fps);

                        // 3D bars are built only for rectangles with positive size.
                        if (use3d && (rf.Width > 0 && rf.Height > 0))
                        {
                            IndexedPoly[] pt;
                            if (collection != null)
                            {
                                // In effects mode DrawBar3D gets no pen or brush, and each
                                // returned polygon becomes a path filled with the fill's
                                // AlphaColor1.
                                pt = m_plotarea.m_view3d.DrawBar3D(g, null, null, rf, true, 1);
                                foreach (IndexedPoly p in pt)
                                {
                                    GraphicsPath gp = new GraphicsPath();
                                    gp.AddPolygon(p.pts);
                                    collection.Add(new SpPath(fps.AlphaColor1, gp));
                                }
                            }
                            else
                            {
                                SolidBrush brush = new SolidBrush(fps.AlphaColor1);

                                int pos3d = m_plotarea.Pos3D;
                                // In direct mode the bar is shifted by the group's depth slot.
                                // With three 3D groups and Pos3D 0, it moves by two
                                // DeltaXG/DeltaYG steps.
                                int NUMBER = m_plotarea.m_view3d.Num3DGroups - pos3d - 1;
                                rf.Offset(NUMBER * m_plotarea.m_view3d.DeltaXG, NUMBER * m_plotarea.m_view3d.DeltaYG);
                                pt = m_plotarea.m_view3d.DrawBar3D(g, symPen, brush, rf, true, 1);
                                brush.Dispose();
                            }

                            // The first polygon, and the second if there are two, are tagged with
                            // the series and the original point index.
                            pt[0]._series = si;
                            pt[0]._point = pi_i;

                            if (pt.Length == 2)
                            {
                                pt[1]._series = si;
                                pt[1]._point = pi_i;
                            }

                            pi.polyList.AddRange(pt);
                        }

                        // In effects mode the flat rectangle is also added, after any 3D polygons.
                        // Direct mode fills and then outlines it.
                        if (collection != null)
                        {
                            if (rf.Width > 0 && rf.Height > 0)
                            {
                                GraphicsPath gp = new GraphicsPath();
                                gp.AddRectangle(rf);
                                collection.Add(new SpPath(fps.AlphaColor1, gp));
                            }
                        }
                        else
                        {
                            if (b != null)
                                g.FillRectangle(b, rf);
                            g.DrawRectangle(symPen, rf.X, rf.Y, rf.Width, rf.Height);
                        }

                        // Every bar gets an entry, including zero-sized ones. In direct 3D mode
                        // the stored rectangle is the offset one.
                        pi.List.Add(new IndexedRect(si, pi_i, Rectangle.Round(rf)));
                        xxe.Dispose();

                        //symbols
                        if (m_group.Gantt.ShowSymbols)
                        {
                            // A symbol is placed only when x lies within the x axis range and that
                            // end's unclipped y lies within the y axis range. The point style's
                            // symbol is preferred over the series symbol.
                            if (symDraw != null || ps != null)
                            {
                                if (xx >= ax.Min && xx <= ax.Max)
                                {
                                    if (rect[1] >= ay.Min && rect[1] <= ay.Max)
                                    {
                                        PointD point = new PointD(xx, rect[1]);
										if (logx | logy)
											point = LogTransform(point, cd.Hole, ax, ay);
                                        PointF pointF = matrix.TransformDPointToFPoint(point);
                                        if (collection != null)
                                        {
                                            AddSymbol(collection, symDraw, ps, pointF);
                                        }
                                        else
                                        {
                                            if (ps != null)
                                                ps.DrawSymbol(g, pointF);
                                            else
                                                symDraw.Draw(g, pointF);
                                        }
                                    }
                                    if (rect[2] >= ay.Min && rect[2] <= ay.Max)
                                    {
                                        PointD point = new PointD(xx, rect[2]);
										if (logx | logy)
											point = LogTransform(point, cd.Hole, ax, ay);
                                        PointF pointF = matrix.TransformDPointToFPoint(point);
                                        if (collection != null)
                                        {
                                            AddSymbol(collection, symDraw, ps, pointF);
                                        }
                                        else
                                        {
                                            if (ps != null)
                                                ps.DrawSymbol(g, pointF);
                                            else
                                                symDraw.Draw(g, pointF);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (symDraw != null)
                        symDraw.Dispose();

                    od++;

					if (cds.HasPostDraw)
						cds.OnPostDraw(new DrawSeriesEventArgs(cds, g));
                }
                // The polygons were collected in drawing order; reversing the list puts the
                // last-drawn ones first.
                if (use3d)
                {
                    pi.polyList.Reverse();
                }

                symPen.Dispose();
                matrix.Dispose();

                if (collection != null)
                {
                    if (use3d)
                    {
                        // 3D effects drawing uses the effects' world transform and disables
                        // shadows.
                        _sp.DrawCollection(g, collection, _sp.World, DrawOptions.DisableShadow);
                    }
                    else
                    {
                        _sp.DrawCollection(g, collection);
                    }
                    collection.Dispose();
                }
            }
            else
            {
                // With no series the cache still receives the axis scaling, so later users of the
                // cache find it set.
                pi.setScaling(_inverted, ax.Scaling, ay.Scaling, ax.Translation, ay.Translation);
            }

			cd.FunctionsList.Draw(g, true);
		}
    }
}

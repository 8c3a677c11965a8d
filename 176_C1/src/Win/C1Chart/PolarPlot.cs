/*
 * Draws polar and radar chart groups onto a circular plot area, and adds a small list type for
 * looking up rectangles by series and point index. Both DrawData methods first clear the group's
 * plot cache. They then clip drawing to the circular x axis's ellipse and store a new cache on the
 * group. Next they loop over the series, turning each point's angle and radius into Cartesian
 * coordinates and mapping them through a scaling matrix into device points. Lines, curves, fills
 * and symbols are drawn at once, or, when shadow effects are on, collected and drawn in one pass
 * after all series. The Graphics state is saved before drawing and restored at the end, so the
 * clip changes made here don't leak to later painting.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using dia=System.Diagnostics;
using C1.Util.VisualEffects;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Draws a polar chart group: each point's X is an angle offset by the circular axis start, and
	/// its Y is a radial distance measured from the y axis minimum, or from the maximum when the y
	/// axis is reversed.
	/// </summary>
	[TypeConverter( typeof(C1.Win.C1ChartBase.c1ChartTypeConverter) )]
	internal class PolarPlot : c1DataDraw
	{
		public PolarPlot(ChartPlot plotarea, ChartGroup group) : base (plotarea, group)
		{
		}
		
		#region ** properties
		/// <summary>
		/// Reads the chart type from the owning group on every call, so it follows any later change
		/// to the group.
		/// </summary>
		internal Chart2DTypeEnum _chType
		{
			get
			{
				return m_group.ChartType;
			}
		}
		#endregion
		
		#region ** draw members
		/// <summary>
		/// Polar plots draw alarm zones as circular bands around the center, using the shared
		/// circular helper rather than rectangular zones.
		/// </summary>
		public override void DrawAlarmZones(Graphics g, Rectangle r)
		{
			this.DrawCircularAlarmZones(g, r);
		}

        public override void DrawData(Graphics g, Rectangle r)
		{
			// The cache is cleared before the visibility and axis checks, so a hidden plot or one
			// without circular axis data keeps no cache from an earlier paint.
			m_group._plotCache = null;
			
			// Returning here happens before g.Save, so there is no state to restore on this path.
			if (!m_plotarea.Visible) 
				return;
			ChartAxis xaxis = _chartarea.AxisX;
			ChartAxis yaxis = _chartarea.AxisY;
			// Without circular axis data there is no ellipse to clip to and no start angle, so
			// nothing is drawn and the cache stays null.
			if (xaxis._circular == null)
				return;
			
			// Saved so the ellipse clip set below, and any clip the symbol code changes, are
			// undone by the Restore at the end.
			GraphicsState state = g.Save();

			ChartData cd = m_group.ChartData;
			// Point styles or highlighting mean any single point may need its own style, so point
			// lists must keep original data indices and the symbol pass must run even when the
			// series has no symbol shape.
			bool hasStyles = (cd.PointStylesList.Count > 0) || cd.HighLight.Enabled;

			// The ellipse clip cuts lines and curves that run past the outer ring; the path is
			// only needed to build the clip, so it is disposed straight after.
			GraphicsPath gr = new GraphicsPath();
			gr.AddEllipse(xaxis._circularRect);
			g.SetClip(gr);
			gr.Dispose();
			gr = null;

			// The cache is put on the group before the series loop because stacked points are
			// added to it while drawing.
			polarCache pc = new polarCache(m_plotarea, m_group);
			m_group._plotCache = pc;

			if(cd.SeriesList.Count > 0)
			{
				// The axis scale and translation feed the matrix that maps the Cartesian data
				// built below into plot pixels; it is disposed after the series loop.
				double xscale	= xaxis.Scaling;
				double yscale	= yaxis.Scaling;
				double xtrans	= xaxis.Translation;
				double ytrans	= yaxis.Translation;
				
				MatrixD xform = getNewMatrixD(xscale, yscale, 
					xtrans, ytrans, false);
				
				// One stacker is shared by all series, so each series is stacked on the running
				// totals of the series drawn before it.
				DataStacker ds = null;
				if(m_group.Stacked)
					ds = new DataStacker();
				
				// p advances only for series not taken over by a Draw handler, and is used as the
				// series index for the DrawDataSeries event and series styles.
				int p = -1;

				double yMax = yaxis.Max;
				double yMin = yaxis.Min;
				bool xReversed = xaxis.Reversed;
				bool yReversed = yaxis.Reversed;
				// When shadow effects are on, lines and symbols are added to this collection
				// instead of being drawn, and the whole collection is drawn after the last series.
				SpObjectCollection shadows = m_spEnabled ? new SpObjectCollection() : null;
				foreach(ChartDataSeries ds1 in cd.SeriesList)
				{
					bool cont = false;
					if(ds1.HasDraw)
					{
						// A true result from the handler means it drew the series itself, so the
						// series is skipped here, including its PostDraw event.
						cont = ds1.OnDraw(new DrawSeriesEventArgs(ds1, g));
					}

					if(!cont)
					{
						p++;
						// An empty series draws nothing but has already been counted in p.
						if(ds1.PointData.Length > 0)
						{
							// Only the Show and ExcludeHoles display modes are drawn; any other
							// mode skips straight to PostDraw.
							if(ds1.Display == SeriesDisplayEnum.Show || ds1.Display == SeriesDisplayEnum.ExcludeHoles)
							{
                                                              
								Pen lin = null;
								bool disposePen = true;
								FitTypeEnum fit = ds1.FitType;
							
								// The handler may supply a brush or pen; without either, the pen
								// comes from the series point style, then from the series line
								// style.
								DrawDataSeriesEventArgs e = new DrawDataSeriesEventArgs(m_groupIndex, p, m_plotrect);
								_chart.OnDrawDataSeries(ds1, e);
								if(e.Brush != null)
								{
									// A pen built from the event brush uses the series line
									// thickness and is owned here, so it is disposed after the
									// series.
									lin = new Pen(e.Brush, (float)ds1.LineStyle.Thickness);
								}
								else if(e.Pen != null)
								{
									lin = e.Pen;
									// A pen supplied by the handler belongs to the caller and must
									// not be disposed here.
									disposePen = false;
								}
								else
								{
									PointStyle ps	= cd.PointStylesList.GetSeriesStyle(p);
									if(ps != null)
										lin = ps.LineStyle._createPen();
									else
										lin = ds1.LineStyle._createPen();
								}
								C1.Win.C1ChartBase.baseSymbolDraw sym = null;
								// A symbol drawer is created only when the series has a shape; the
								// outline color and width are set only when an outline color is
								// given.
								if(ds1.SymbolStyle.Shape != SymbolShapeEnum.None)
								{
									sym = new C1.Win.C1ChartBase.baseSymbolDraw(
											(C1.Win.C1ChartBase.SymbolShapeEnum)ds1.SymbolStyle.Shape, 
											ds1.SymbolStyle.Color, ds1.SymbolStyle.Size, null);
									if (!ds1.SymbolStyle.OutlineColor.IsEmpty)
									{
										sym.Color2 = ds1.SymbolStyle.OutlineColor;
										sym.Size2 = ds1.SymbolStyle.OutlineWidth;
									}
								}
                                // The resulting lists are enumerated below as a sequence of PointD
                                // arrays, and each array is drawn as its own line and symbol run.
                                var points = new PointLists(cd.Hole, ds1.PointData.CopyDataOutPD());
                                points.ExcludeHoles = ds1.Display == SeriesDisplayEnum.ExcludeHoles;
								points.WithIndex = hasStyles;
								// For stacking, hole values are zeroed and flagged, the first list
								// goes to the stacker with its hole flags, and the lists are
								// rebuilt from the stacker's totals while keeping the ExcludeHoles
								// choice.
								if(ds != null)
								{
									points.ZeroHolesEx = true;
									points.FlagHoles = true;
									points.makeLists();
									bool Excl = points.ExcludeHoles;
									ds.StacksPoints(points[0], false, 
										points.getHoleFlags(0));
									points = new PointLists(cd.Hole, ds.PointDs);
									points.ExcludeHoles = Excl;
									points.WithIndex = hasStyles;
								}
								points.makeLists();
								int holeFlagsIndex = 0;
								if(!cont)
								foreach(PointD[] coords in points)
								{
									// Stack the points, if stacking is on
									int n = coords.Length;
									if(ds != null)
									{
										// For each point the stacker marks as new, its stacked
										// data value is stored in the polar cache before the
										// conversion below overwrites the coordinates.
										bool[] newPFlags = ds.getNewPntFlags();
										holeFlagsIndex = 0;
										for(;holeFlagsIndex<n;holeFlagsIndex++)
										{
											if(newPFlags[holeFlagsIndex])
												pc.addStackedPoint(p, coords[holeFlagsIndex]);
										}
									}
									
									// Flip axes and convert to radians
									bool[] infiniteFlags = new bool[n];
									infiniteFlags.Initialize();
									holeFlagsIndex = 0;
									for(; holeFlagsIndex<n; holeFlagsIndex++)
									{
										// The angle is still in axis units here; the group's polar
										// settings turn it into radians two lines down.
										double ang = coords[holeFlagsIndex].X + xaxis._circularStart;
										double len;
										// Radius example: with yMin 0 and yMax 10, a Y of 3 gives
										// radius 3, or 7 when the y axis is reversed.
										if(yReversed)
										{
											len =  yMax - coords[holeFlagsIndex].Y;
										}
										else
										{
											len = coords[holeFlagsIndex].Y - yMin;
										}
										ang = m_group.Polar._toRadians(ang);
										// Flagged points get no symbol. The test uses the absolute
										// Y, so with yMin 0 and yMax 10 a Y of −12 is flagged but
										// a Y of −3 is not.
										infiniteFlags[holeFlagsIndex] = 
											Math.Abs(coords[holeFlagsIndex].Y) > yMax || 
										(Math.Abs(coords[holeFlagsIndex].Y) < yMin);
										// Polar to Cartesian as x = r·cos(a), y = −r·sin(a); for
										// example r = 2 and a = π/2 give about (0, −2).
										coords[holeFlagsIndex].X = len * Math.Cos(ang);
										coords[holeFlagsIndex].Y = -(len * Math.Sin(ang));
										// Mirroring y reverses the direction in which angles run
										// around the circle.
										if(xReversed)
										coords[holeFlagsIndex].Y = -coords[holeFlagsIndex].Y;
									}
								
									PointF[] fcoords = xform.TransformDPointsToFPoints(coords);
								
									int num = coords.Length;
								
									// A single point can't form a path, so only its symbol is
									// drawn.
									if (num > 1 && lin!=null)
									{
										GraphicsPath gs = new GraphicsPath();
										// Splines need at least 3 points and Beziers at least 4;
										// shorter runs fall back to straight lines.
										bool canBeSpline = ((int)fit) == (int)FitTypeEnum.Spline && num < 3;
										bool canBeBeziers = ((int)fit) == (int)FitTypeEnum.Beziers && num < 4;
										if (fit == FitTypeEnum.Line || canBeSpline || canBeBeziers) 
										{
											gs.AddLines(fcoords);
										}
										else if (fit == FitTypeEnum.Spline) 
										{
											gs.AddCurve(fcoords);
										} 
										else if (fit == FitTypeEnum.Beziers) // This is a bit complex
										{ 
											var fcoords1 = fcoords;
											int pntsCount = fcoords1.Length;
											// AddBeziers needs 3k+1 points, so this takes the
											// largest such count that fits; with 9 points it gives
											// (9−4)/3·3+4 = 7, leaving 2 for straight lines.
											int curvePntsCnt = ((pntsCount - 4) / 3) * 3 + 4;
											int addLinePntsCnt = pntsCount-curvePntsCnt;
											if(curvePntsCnt>0)
											{
												PointF[] besPnts = new PointF[curvePntsCnt];
												for(int localI = 0; localI<curvePntsCnt; localI++)
												{
													besPnts[localI] = fcoords1[localI];
												}
												gs.AddBeziers(besPnts);
												// The Bezier part is drawn to g at once, then the
												// leftover points are joined with straight lines
												// starting at the last Bezier point, so the two
												// pieces meet; with 9 points the lines run through
												// indexes 6 to 8.
												if(addLinePntsCnt>0)
												{
													g.DrawPath(lin, gs);
													gs.Dispose();
													gs = new GraphicsPath();
													besPnts = new PointF[addLinePntsCnt+1];
													int pppc = 0;
													for(int localI = curvePntsCnt-1; localI < pntsCount; localI++)
													{
														besPnts[pppc] = fcoords1[localI]; pppc++; 
													}

													gs.AddLines(besPnts);
												}
											}
										}
										if (shadows != null)
										{
											// The shadow entry keeps the pen color, the absolute
											// line width and the current ellipse clip; the
											// collection now holds the path, so it is not disposed
											// here.
											SpLines spl = new SpLines(lin.Color, gs, _sp.ToAbsoluteValue(lin.Width), 
												g.Clip);
											spl.CreateOutline = ((int)fit) == (int)FitTypeEnum.None || fcoords.Length < 4;
											shadows.Add(spl);
										}
										else
										{
											g.DrawPath(lin, gs);
											gs.Dispose();
										}
									}
									
									if (sym!=null || hasStyles)
									{
										// Do not draw symbols outside plot area
										Region rgn = g.Clip;
										// Symbols are clipped to the rectangular plot area instead
										// of the ellipse, so a symbol on the outer ring is not cut
										// in half; g.Clip returns a copy, which is disposed after
										// it is put back.
										g.SetClip(m_plotarea._rect);
										bool[] newPFlags = null;
										if(ds != null)
										{
											newPFlags = ds.getNewPntFlags();
										}
                                        // The data indices map each position in coords back to its
                                        // original data point, which per-point style lookup needs.
                                        int[] dataIndeces = hasStyles ? points.getDataIndices(coords) : null;
										holeFlagsIndex = 0;
										for(; holeFlagsIndex<n; holeFlagsIndex++)
										{
											// When stacking, only points the stacker marks as new
											// get symbols.
											if (newPFlags == null || newPFlags[holeFlagsIndex])
											{
												if(!infiniteFlags[holeFlagsIndex])
												{
													// The per-point style is looked up by the series'
													// real position in the list, not by p.
													PointStyle ps = dataIndeces != null ? cd.PointStylesList.GetStyle(cd.SeriesList.IndexOf(ds1), dataIndeces[holeFlagsIndex]) : null;
													if(ps != null)
													{
														if (shadows != null)
														{
															shadows.Add(new SpSymbol(ps.SymbolStyle.Color, fcoords[holeFlagsIndex], ps.SymbolStyle.Shape, _sp.ToAbsoluteValue(ps.SymbolStyle.Size)));
														}
														else
														{
															ps.DrawSymbol(g, fcoords[holeFlagsIndex]);
														}
													}
													else if(sym != null)
													{
														if (shadows != null)
														{
															shadows.Add(new SpSymbol(sym.Color, fcoords[holeFlagsIndex], ds1.SymbolStyle.Shape, _sp.ToAbsoluteValue(sym.Size)));
														}
														else
														{
															sym.Draw(g, fcoords[holeFlagsIndex]);
														}
													}
												}
											}
										}
										g.SetClip(rgn, CombineMode.Replace);
										rgn.Dispose();
									}
								}
								
								// Per-series cleanup: the symbol drawer, the pen only when it was
								// created here, and the event arguments.
								if (sym!=null) 
								{
									sym.Dispose();
									sym = null;
								}
								if(lin!=null && disposePen)
									lin.Dispose();
								e.Dispose();
							}
						}
						// PostDraw fires for every series not taken over by its Draw handler,
						// including empty and hidden series.
						if(ds1.HasPostDraw)
						{
							if(!cont)
								ds1.OnPostDraw(new PostDrawSeriesEventArgs(ds1, g));
						}
					}			   
				}

				if (shadows != null)
				{
					// All deferred shadow objects are drawn together after the last series so
					// their shadows are composed in a single pass.
					_sp.DrawCollection(g, shadows);
					shadows.Dispose();
				}

				xform.Dispose();
			} 
			// Restores the state saved before the ellipse clip, undoing it for later drawing.
			g.Restore(state);
		}
		#endregion
	}

	/// <summary>
	/// Draws a radar chart group: each x position in the bar point list is one spoke at an equal
	/// angle around the circle, and series can be drawn as closed outlines or filled polygons.
	/// </summary>
	[TypeConverter( typeof(C1.Win.C1ChartBase.c1ChartTypeConverter) )]
	internal class RadarPlot : c1DataDraw
	{
		public RadarPlot(ChartPlot plotarea, ChartGroup group) : base (plotarea, group)
		{
		}
		
		#region ** properties
		internal Chart2DTypeEnum _chType
		{
			get
			{
				return m_group.ChartType;
			}
		}
		#endregion
		
		//-------------------------------------------------------------------
		#region ** draw members
		public override void DrawAlarmZones(Graphics g, Rectangle r)
		{
			// Alarm zones use the same circular bands as polar plots.
			this.DrawCircularAlarmZones(g, r);
		}

        public override void DrawData(Graphics g, Rectangle r)
        {
            // Cleared before the early returns for the same reason as in the polar plot, so no
            // cache from an earlier paint remains.
            m_group._plotCache = null;

            if (!m_plotarea.Visible)
                return;
            ChartAxis xaxis = _chartarea.AxisX;
            ChartAxis yaxis = _chartarea.AxisY;
            if (xaxis._circular == null)
                return;

            GraphicsState state = g.Save();

            ChartData cd = m_group.ChartData;
            bool hasStyles = (cd.PointStylesList.Count > 0) || cd.HighLight.Enabled;

            // Lines and fills are clipped to the axis ellipse, and the temporary path is disposed
            // once the clip is set.
            var gr = new GraphicsPath();
            gr.AddEllipse(xaxis._circularRect);
            g.SetClip(gr);
            gr.Dispose();
            gr = null;

            // The radar cache is stored on the group before drawing, because the stacked list and
            // the fill polygons are added to it below.
            var rc = new radarCache(m_plotarea, m_group);
            m_group._plotCache = rc;

            if (cd.SeriesList.Count > 0)
            {
                double xscale = xaxis.Scaling;
                double yscale = yaxis.Scaling;
                double xtrans = xaxis.Translation;
                double ytrans = yaxis.Translation;

                MatrixD xform = getNewMatrixD(xscale, yscale,
                  xtrans, ytrans, false);

                double yMax = yaxis.Max;
                double yMin = yaxis.Min;
                bool xReversed = xaxis.Reversed;
                bool yReversed = yaxis.Reversed;
                bool fill = m_group.Radar.Filled;

                // The bar point list groups values by x position across all series; when stacked,
                // its values are stacked and the list is also handed to the cache.
                var bpl = new barPointList(cd);
                if (m_group.Stacked)
                {
                    bpl.stackValues();
                    rc.setBarPointList(bpl);
                }

                int pointCount = bpl.Count;
                // Each x position gets an equal share of the circle; with a circular maximum of
                // 360 and 6 points, spokes are 60 axis units apart, converted to radians.
                double delta = xaxis._circular._toRadians(xaxis._circularMax / pointCount);
                // A quarter turn is added, so with the conversion below a start of zero puts the
                // first spoke at (0, −r).
                double xstart = xaxis._circular.GetStartRadians() + Math.PI / 2;
                // One buffer serves every series; each series overwrites all of its slots before
                // use.
                PointD[] coords = new PointD[pointCount];
                if (fill)
                {
                    // The cache keeps polygon points only for filled radars; the list is created
                    // just in that case.
                    rc.areaPointsList = new System.Collections.ArrayList();
                }
                // The DrawDataSeries event is raised only when a handler is attached, so e stays
                // null otherwise.
                bool drawPointsEvent = _chart.HasDrawDataSeries;
                SpObjectCollection shadows = m_spEnabled ? new SpObjectCollection() : null;
                // Series are walked from last to first, so the first series is drawn last and lies
                // on top, which matters when radars are filled.
                for (int i = cd.SeriesList.Count - 1; i >= 0; i--)
                {
                    ChartDataSeries ds = cd.SeriesList[i];
                    bool cont = false;
                    if (ds.HasDraw)
                    {
                        // A true result skips only the drawing loop below; unlike the polar plot,
                        // the series still goes through setup, cleanup and PostDraw.
                        cont = ds.OnDraw(new DrawSeriesEventArgs(ds, g));
                    }

                    if (ds.PointData.Length > 0)
                    {
                        if (ds.Display == SeriesDisplayEnum.Show || ds.Display == SeriesDisplayEnum.ExcludeHoles)
                        {
                            FitTypeEnum fit = ds.FitType;

                            DrawDataSeriesEventArgs e = null;
                            if (drawPointsEvent)
                            {
                                e = new DrawDataSeriesEventArgs(m_groupIndex, i, m_plotrect);
                                _chart.OnDrawDataSeries(ds, e);
                            }

                            Pen lin = null;
                            bool disposePen = true;
                            // Filled radars with outlining take their pen from the fill style;
                            // event pens and brushes apply only to unfilled radars, and otherwise
                            // the series point style or line style supplies the pen.
                            if (fill && _outline)
                            {
                                this.setOutlinePen(ref lin, ds.FillStyle);
                            }
                            else
                            {
                                if (!fill && e != null && (e.Brush != null || e.Pen != null))
                                {
                                    if (e.Brush != null)
                                    {
                                        lin = new Pen(e.Brush, (float)ds.LineStyle.Thickness);
                                    }
                                    else if (e.Pen != null)
                                    {
                                        lin = e.Pen;
                                        disposePen = false;
                                    }
                                }
                                else
                                {
                                    PointStyle ps = cd.PointStylesList.GetSeriesStyle(i);
                                    if (ps != null)
                                        lin = ps.LineStyle._createPen();
                                    else
                                        lin = ds.LineStyle._createPen(true);
                                }
                            }

                            Brush fillBrush = null;
                            // The fill brush comes from the event brush when one is given, else
                            // from the series fill style sized to the plot rectangle.
                            if (fill)
                            {
                                if (e != null && e.Brush != null)
                                {
                                    fillBrush = e.Brush;
                                }
                                else
                                {
                                    fillBrush = ds.FillStyle.GetBrush(m_plotrect);
                                }
                            }
                            C1.Win.C1ChartBase.baseSymbolDraw sym = null;
                            // Filled radars never get series symbols, though per-point styles can
                            // still draw them.
                            if (ds.SymbolStyle.Shape != SymbolShapeEnum.None && !fill)
                            {
                                sym = new C1.Win.C1ChartBase.baseSymbolDraw(
                                    (C1.Win.C1ChartBase.SymbolShapeEnum)ds.SymbolStyle.Shape,
                                    ds.SymbolStyle.Color, ds.SymbolStyle.Size, null);
                                if (!ds.SymbolStyle.OutlineColor.IsEmpty)
                                {
                                    sym.Color2 = ds.SymbolStyle.OutlineColor;
                                    sym.Size2 = ds.SymbolStyle.OutlineWidth;
                                }
                            }
                            int nonEmpty = 0;
                            int pi = 0;
                            for (; pi < pointCount; pi++)
                            {
                                // X positions where this series has no value get a no-point
                                // marker, which the next loop spots by its NaN X; every other slot
                                // counts toward nonEmpty.
                                barPointList.pSpec pSpec = bpl._xSpec(pi).getSeriesPSpec(i);
                                if (pSpec == null)
                                {
                                    coords[pi] = PointD.nopointd;
                                }
                                else
                                {
                                    coords[pi].X = pi * delta;
                                    // In a filled radar, holes are pinned to the center radius
                                    // (yMin, or yMax when reversed) so the polygon stays unbroken
                                    // instead of being split.
                                    if (fill && ds.Display != SeriesDisplayEnum.ExcludeHoles && ds.IsHole(pSpec.yval))
                                    {
                                        if (yReversed)
                                        {
                                            coords[pi].Y = yMax;
                                        }
                                        else
                                        {
                                            coords[pi].Y = yMin;
                                        }
                                    }
                                    else
                                    {
                                        coords[pi].Y = pSpec.yval;
                                    }
                                    nonEmpty++;
                                }
                            }
                            PointD[] nonEmptyCoords = new PointD[nonEmpty];
                            int npNo = 0;
                            pi = 0;
                            for (; pi < pointCount; pi++)
                            {
                                if (!double.IsNaN(coords[pi].X))
                                {
                                    nonEmptyCoords[npNo].X = coords[pi].X;
                                    nonEmptyCoords[npNo].Y = coords[pi].Y;
                                    npNo++;
                                }
                            }
                            // With a hole value of 0, a point on the first spoke has X exactly 0;
                            // nudging it to double.Epsilon keeps that X from equaling the hole
                            // value.
                            if (cd.Hole == 0d)
                            {
                                for (int a = 0; a < nonEmptyCoords.Length; a++)
                                {
                                    if (nonEmptyCoords[a].X == 0d)
                                    {
                                        nonEmptyCoords[a].X = double.Epsilon;
                                    }
                                }
                            }
                            var points = new PointLists(cd.Hole, nonEmptyCoords, ds.Display == SeriesDisplayEnum.ExcludeHoles, hasStyles);
                            // For unfilled radars these hold the first point of the first
                            // multi-point run and the last point of the last run, so the gap
                            // between them can be closed after the loop.
                            bool firstInfinite = false;
                            bool lastInfinite = false;
                            PointD firstP = PointD.nopointd;
                            PointD lastP = firstP;
                            int groupNo = 0;
                            if (!cont)
                            foreach (PointD[] pds in points)
                            {
                                int pLength = pds.Length;
                                int[] dataIndeces = hasStyles ? points.getDataIndices(pds) : null;
                                bool[] inf_flags = new bool[pLength];
                                inf_flags.Initialize();
                                // unflatten
                                for (int j = 0; j < pLength; j++)
                                {
                                    // Same polar to Cartesian step as the polar plot, but the
                                    // angle is already in radians, and a reversed x axis mirrors x
                                    // instead of y.
                                    double angle = pds[j].X + xstart;
                                    double length;
                                    if (yReversed)
                                    {
                                        length = yMax - pds[j].Y;
                                    }
                                    else
                                    {
                                        length = pds[j].Y - yMin;
                                    }
                                    // Unlike the polar plot, this test uses the signed Y, so any
                                    // value outside yMin to yMax is flagged and gets no symbol.
                                    inf_flags[j] = pds[j].Y > yMax || pds[j].Y < yMin;
                                    pds[j].X = length * Math.Cos(angle);
                                    if (xReversed)
                                        pds[j].X = -pds[j].X;
                                    pds[j].Y = -(length * Math.Sin(angle));
                                }
                                if (pLength > 1 && double.IsNaN(firstP.X) && !fill)
                                {
                                    firstP.X = pds[0].X;
                                    firstP.Y = pds[0].Y;
                                    firstInfinite = inf_flags[0];
                                }
                                if (pLength > 1 && !fill)
                                {
                                    lastP.X = pds[pLength - 1].X;
                                    lastP.Y = pds[pLength - 1].Y;
                                    lastInfinite = inf_flags[pLength - 1];
                                }

                                PointF[] fcoords = xform.TransformDPointsToFPoints(pds);
                                // For filled radars, each run's device points are stored with the
                                // series index and run number for later use from the cache.
                                if (rc.areaPointsList != null)
                                {
                                    rc.areaPointsList.Add(new AreaPlot.AreaPointsCache(m_group.ChartData.SeriesList.IndexOf(ds),
                                        groupNo, fcoords, false));
                                }
                                groupNo++;

                                int n = fcoords.Length;
                                if (n > 1)
                                {
                                    // line
                                    GraphicsPath line = new GraphicsPath();
                                    // Starting a figure lets CloseFigure below turn the outline
                                    // into a closed polygon for filling.
                                    if (fill)
                                    {
                                        line.StartFigure();
                                    }
                                    bool canBeSpline = ((int)fit) == (int)FitTypeEnum.Spline && n < 3;
                                    bool canBeBeziers = ((int)fit) == (int)FitTypeEnum.Beziers && n < 4;
                                    if (fit == FitTypeEnum.Line || canBeSpline || canBeBeziers)
                                    {
                                        line.AddLines(fcoords);
                                    }
                                    else if (fit == FitTypeEnum.Beziers && !fill) // This is a bit complex
                                    {
                                        var fcoords1 = fcoords;
                                        int pntsCount = fcoords1.Length;
                                        int curvePntsCnt = ((pntsCount - 4) / 3) * 3 + 4;
                                        int addLinePntsCnt = pntsCount - curvePntsCnt;
                                        if (curvePntsCnt > 0)
                                        {
                                            PointF[] besPnts = new PointF[curvePntsCnt];
                                            for (int localI = 0; localI < curvePntsCnt; localI++)
                                            {
                                                besPnts[localI] = fcoords1[localI];
                                            }
                                            line.AddBeziers(besPnts);
                                            if (addLinePntsCnt > 0)
                                            {
                                                g.DrawPath(lin, line);
                                                line.Dispose();
                                                line = new GraphicsPath();
                                                besPnts = new PointF[addLinePntsCnt + 1];
                                                int pppc = 0;
                                                for (int localI = curvePntsCnt - 1; localI < pntsCount; localI++)
                                                {
                                                    besPnts[pppc] = fcoords1[localI]; pppc++;
                                                }
                                                line.AddLines(besPnts);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Every other case, including Spline, None and filled
                                        // Beziers, repeats the first point at the end and draws a
                                        // cardinal curve through the loop; for example 5 points
                                        // become 6, with the last equal to the first.
                                        PointF[] fcoords1 = new PointF[fcoords.Length + 1];
                                        Array.Copy(fcoords, fcoords1, fcoords.Length);
                                        fcoords1[fcoords1.Length - 1] = fcoords1[0];
                                        line.AddCurve(fcoords1);
                                    }
                                    if (shadows != null)
                                    {
                                        if (fill)
                                        {
                                            // In shadow mode a filled radar becomes a closed
                                            // shadow path, colored from a solid fill brush or, for
                                            // any other brush, from the fill style's first alpha
                                            // color.
                                            line.CloseFigure();
                                            if (fillBrush != null)
                                            {
                                                var fb = fillBrush as SolidBrush;
                                                Color color = fb != null ? fb.Color : ds.FillStyle.AlphaColor1;
                                                shadows.Add(new SpPath(color, line));
                                            }
                                        }
                                        else
                                        {
                                            SpLines spl = new SpLines(lin.Color, line, 
                                                _sp.ToAbsoluteValue(lin.Width), g.Clip);
                                            spl.CreateOutline = ((int)fit) == (int)FitTypeEnum.None || fcoords.Length < 4;
                                            shadows.Add(spl);
                                        }
                                    }
                                    else
                                    {
                                        // The fill goes in first and the outline is drawn over it,
                                        // so the edge stays visible.
                                        if (fill)
                                        {
                                            line.CloseFigure();
                                            if (fillBrush != null)
                                            {
                                                g.FillPath(fillBrush, line);
                                            }
                                        }
                                        g.DrawPath(lin, line);
                                        line.Dispose();
                                    }
                                }

                                if (sym != null || hasStyles)
                                {
                                    // Do not draw symbols outside plot area
                                    int pppi = 0;
                                    Region rgn = g.Clip;
                                    g.SetClip(m_plotarea._rect);
                                    // pppi walks in step with fcoords, so it indexes the matching
                                    // infinite flag and data index.
                                    foreach (PointF p in fcoords)
                                    {
                                        if (!inf_flags[pppi])
                                        {
                                            // Here the style lookup uses i, which is the series'
                                            // real position in the list.
                                            PointStyle ps = dataIndeces != null ? cd.PointStylesList.GetStyle(i, dataIndeces[pppi]) : null;
                                            if (shadows != null)
                                            {
                                                AddSymbol(shadows, sym, ps, p);
                                            }
                                            else if (ps != null)
                                            {
                                                ps.DrawSymbol(g, p);
                                            }
                                            else if (sym != null)
                                            {
                                                sym.Draw(g, p);
                                            }
                                        }
                                        pppi++;
                                    }
                                    g.SetClip(rgn, CombineMode.Replace);
                                    rgn.Dispose();
                                }
                            }
                            // For unfilled radars, the first and last points are joined to close
                            // the ring, unless they are the same point.
                            if (!fill && !double.IsNaN(firstP.X) && !firstP.Equals(lastP))
                            {
                                PointF f1 = xform.TransformDPointToFPoint(firstP);
                                PointF f2 = xform.TransformDPointToFPoint(lastP);

                                // Only the None fit gets this straight closing line; the other
                                // fits handled above get none here.
                                if (((int)fit) == (int)FitTypeEnum.None)
                                {
                                    GraphicsPath line = new GraphicsPath();
                                    line.AddLine(f1, f2);
                                    if (shadows != null)
                                    {
                                        shadows.Add(new SpLines(lin.Color, line, _sp.ToAbsoluteValue(lin.Width), g.Clip));
                                    }
                                    else
                                    {
                                        g.DrawPath(lin, line);
                                        line.Dispose();
                                    }
                                }

                                if (sym != null)
                                {
                                    Region rgn = g.Clip;
                                    g.SetClip(m_plotarea._rect);
                                    if (!firstInfinite)
                                    {
                                        // The endpoint styles use data index 0 for the first point
                                        // and nonEmpty − 1 for the last.
                                        PointStyle ps = hasStyles ? cd.PointStylesList.GetStyle(i, 0) : null;
                                        if (shadows != null)
                                        {
                                            AddSymbol(shadows, sym, ps, f1);
                                        }
                                        else if (ps != null)
                                        {
                                            ps.DrawSymbol(g, f1);
                                        }
                                        else if (sym != null)
                                        {
                                            sym.Draw(g, f1);
                                        }
                                    }
                                    if (!lastInfinite)
                                    {
                                        PointStyle ps = hasStyles ? cd.PointStylesList.GetStyle(i, nonEmpty - 1) : null;
                                        if (shadows != null)
                                        {
                                            AddSymbol(shadows, sym, ps, f2);
                                        }
                                        else if (ps != null)
                                        {
                                            ps.DrawSymbol(g, f2);
                                        }
                                        else if (sym != null)
                                        {
                                            sym.Draw(g, f2);
                                        }
                                    }
                                    g.SetClip(rgn, CombineMode.Replace);
                                    rgn.Dispose();
                                }

                            }

                            if (sym != null)
                            {
                                sym.Dispose();
                                sym = null;
                            }
                            // e is null when no DrawDataSeries handler is attached.
                            e?.Dispose();
                            if (disposePen)
                                lin.Dispose();
                        }
                    }
                    if (ds.HasPostDraw)
                    {
                        // PostDraw fires for every series here, even when its Draw handler
                        // returned true or the series was empty or hidden.
                        ds.OnPostDraw(new PostDrawSeriesEventArgs(ds, g));
                    }
                }

                if (shadows != null)
                {
                    // Shadows for all series are drawn in one pass after the last series, as in
                    // the polar plot.
                    _sp.DrawCollection(g, shadows);
                    shadows.Dispose();
                }
                xform.Dispose();
            }
            // Restores the state saved before the ellipse clip.
            g.Restore(state);
        }
		#endregion
	}

	/// <summary>
	/// Pairs a rectangle with a series index and a point index; the indexes default to −1 and the
	/// rectangle to empty.
	/// </summary>
	internal class IndexedRect
	{
		public int Si = -1;
		public int Pi = -1;
		public Rectangle Rect = Rectangle.Empty;
		public IndexedRect(int si, int pi, Rectangle rc)
		{
			Si = si;
			Pi = pi;
			Rect = rc;
		}
	}

	/// <summary>
	/// An untyped list whose items must all be IndexedRect, since the foreach cast in GetRect
	/// throws on any other item type. GetRect searches in order and returns the rectangle of the
	/// first entry with matching series and point indexes, or Rectangle.Empty when none matches.
	/// </summary>
	internal class IndexedRectList : ArrayList
	{
		public Rectangle GetRect(int si, int pi)
		{
			Rectangle ret = Rectangle.Empty;
			foreach(IndexedRect ir in this)
			{
				if(ir.Si==si && ir.Pi==pi)
					return ir.Rect;
			}
			return ret;
		}
	}
}

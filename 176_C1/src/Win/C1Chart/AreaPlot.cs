/*
 * Draws area and histogram chart groups with GDI+. DrawData copies each visible series' points,
 * optionally turns them into histogram steps or frequency midpoints, log-transforms them, stacks
 * them through a DataStacker and splits them into point lists. In plain 2D each list becomes a
 * closed GraphicsPath filled down to a baseline or onto the series below. 100%-stacked and 3D
 * groups are kept in bigLists and drawn in later passes; the 3D pass adds side, base and back
 * polygons shifted by per-series depth offsets. Area points, path points, stacked points and
 * polygons are stored in the group's xyCache.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.VisualEffects;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// The AreaPlot class draws the areas between a curve and the curves' baseline, which is zero by default.
	/// Area plots are colored areas, created between the curve an s plane positioned on the baseline of the curve. 
	/// Several Area plots can be superimposed in the graph. 
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	internal class AreaPlot : c1DataDraw
	{
		/// <summary>
		/// Initializes a new instance of the AreaPlot class.
		/// </summary>
		public AreaPlot(ChartPlot plotarea, ChartGroup group) : base(plotarea, group) {}

		/// <summary>
		/// Read from the owning group on every access, so it follows changes to the group's chart
		/// type.
		/// </summary>
		internal Chart2DTypeEnum _chType 
		{
			get {
				return this.m_group.ChartType;
			}
		}

		/// <summary>
		/// True only for the Histogram chart type. DrawData uses it to turn off stacking and 100%
		/// preparation and to turn on histogram point reshaping and drop lines.
		/// </summary>
		internal bool _isHistogram
		{
			get
			{
				return _chType == Chart2DTypeEnum.Histogram;
			}
		}

		/// <summary>
		/// For a frequency graph, returns n-1 points, each at the midpoint of two neighbouring X
		/// values with the left point's Y: (0,5),(2,7),(4,9) gives (1,5),(3,7). Otherwise returns a
		/// 2n-1 point step line by inserting, after each point, a corner at the next X with the
		/// current Y: the same input gives (0,5),(2,5),(2,7),(4,7),(4,9). Null input, or input with
		/// fewer than two points, is returned as the same array.
		/// </summary>
		internal static PointD[] adjustDataForHistogram(PointD[] pda, ChartDataSeries ser)
		{
			if (pda == null || pda.Length <= 1) 
				return pda;

			PointD[] pdaTemp = null;
			int i = 0;
			int j = 0;

			if (ser.Histogram.DisplayType.Equals(DisplayTypeEnum.FrequencyGraph))
			{
				pdaTemp = new PointD[pda.Length - 1];
				for (i = 0, j = 0; i < pda.Length - 1; i++)
				{
					double x = 0.5 * (pda[i].X + pda[i + 1].X);
					pdaTemp[j] = new PointD(x, pda[i].Y);
					++j;
				}
			}
			else
			{

				 // Each of the n-1 gaps fills two slots and the last point fills the final slot,
				 // so all 2n-1 slots are written.
				 pdaTemp = new PointD[pda.Length * 2 - 1];
				for (i = 0, j = 0; i < pda.Length - 1; i++)
				{
					pdaTemp[j++] = pda[i];
					pdaTemp[j++] = new PointD(pda[i + 1].X, pda[i].Y);
				}
				pdaTemp[j] = pda[pda.Length - 1];
			}
			return pdaTemp;
		}

		/// <summary>
		/// Adds one separate figure per distinct bar edge: a segment from the point straight to the
		/// baseline. Step data repeats each edge X in two neighbouring points, so comparing with
		/// the previous value adds each edge only once. When the chart is inverted the category
		/// axis is vertical, so Y is compared and the line runs horizontally to the baseline.
		/// </summary>
		private void drawHistogramDropLines(GraphicsPath path, MatrixD matrix, PointF[] dpts, double baseline)
		{
			// The baseline is transformed in both coordinates so bpt holds the baseline pixel on
			// whichever axis carries values; the other coordinate is overwritten for each point.
			PointF bpt = matrix.TransformDPointToFPoint(new PointD(baseline, baseline));
			// float.MinValue as the starting value makes the first point always produce a line.
			float prevValue = float.MinValue;
			foreach (PointF p in dpts)
			{
				if (_inverted)
				{
                    if (p.Y != prevValue)
                    {
						prevValue = p.Y;
                        bpt.Y = p.Y;
                        path.AddLine(p, bpt);
                        // Closing each segment as its own figure keeps the drop lines from joining
                        // each other or the area outline when the path is stroked.
                        path.CloseFigure();
                    }
				}
				else
				{
                    if (p.X != prevValue)
                    {
						prevValue = p.X;
                        bpt.X = p.X;
                        path.AddLine(p, bpt);
                        path.CloseFigure();
                    }
				}
			}
		}

		/// <summary>
		/// Draws the back edges of 3D histogram bars. For each distinct edge it draws a line from
		/// the plot border (ppt1) to that border point shifted by dx,dy (ppt2), then a line from
		/// ppt2 to the data point shifted by the same offset (ppt3).
		/// </summary>
		private void drawHistogramBackLines(Graphics g, Pen pen, PointF[] dpts, bool xreverse, bool yreverse, float dx, float dy)
		{
			bool bTemp = false;
			// When inverted, xreverse takes yreverse, yreverse takes the field xrev, and bTemp is
			// reused as the flag that the loop compares Y instead of X.
			if (_inverted)
			{
				bTemp = this.xrev;
				xreverse = yreverse;
				yreverse = bTemp;
				bTemp = true;
			}
			float prevValue = float.MinValue;
			// The start corner takes pxmax or pxmin and pymin or pymax according to the reverse
			// flags. The loop overwrites the coordinate along the category axis for each edge, so
			// only the other coordinate stays fixed.
			PointF ppt1 = new PointF(xreverse ? this.pxmax : this.pxmin, yreverse ? this.pymin : this.pymax);
			PointF ppt2 = new PointF(ppt1.X + dx, ppt1.Y + dy);
			PointF ppt3 = PointF.Empty;
			foreach (PointF p in dpts)
			{
				if (bTemp)
				{
					if (p.Y != prevValue)
					{
						prevValue = p.Y;
						ppt3 = new PointF(p.X + dx, p.Y + dy);
						ppt1.Y = p.Y;
						ppt2.Y = ppt1.Y + dy;
						g.DrawLine(pen, ppt1, ppt2);
						g.DrawLine(pen, ppt2, ppt3);
					}
				}
				else
				{
					if (p.X != prevValue)
					{
						prevValue = p.X;
						ppt3 = new PointF(p.X + dx, p.Y + dy);
						ppt1.X = p.X;
						ppt2.X = ppt1.X + dx;
						g.DrawLine(pen, ppt1, ppt2);
						g.DrawLine(pen, ppt2, ppt3);
					}
				}
			}
		}

		/// <summary>
		/// Closes an area down to the baseline by appending the last data point, the baseline point
		/// below it, and the baseline point at the first X; CloseFigure then joins back to the
		/// first point. For (1,4),(3,6) with baseline 0 it adds (3,6),(3,0),(1,0) in data units
		/// before transforming. Lists with fewer than two points get nothing added.
		/// </summary>
		private void addClosurePoints(GraphicsPath path, double baseline, PointD[] dpts, MatrixD mat)
		{
			if (dpts.Length > 1)
			{
				// The baseline Y values are preset here; only the first point and the two X values
				// are filled in below.
				PointD[] pt = new PointD[] { new PointD(), new PointD(0, baseline), new PointD(0, baseline) };
				pt[0] = dpts[dpts.Length - 1];
				pt[1].X = pt[0].X;
				pt[2].X = dpts[0].X;
				mat.TransformPoints(pt);
				path.AddLines(PointD.ToPointFArray(pt));
			}
		}

		/// <summary>
		/// With no stacker, or no previous series points, the area closes to the baseline.
		/// Otherwise it closes onto the previous series' outline: an optional baseline bridge to
		/// that outline's first point, then the outline itself, then an optional baseline bridge
		/// back to this list's first X. On every call with a stacker, ReversePointOrder and then
		/// SavePoints are called on it, in that order.
		/// </summary>
		private void addClosurePoints(GraphicsPath path, double baseline, PointD[] dpts, DataStacker dataStack, MatrixD mat)
		{
			if ( dataStack == null )
			{
				addClosurePoints(path,baseline,dpts,mat);
				return;
			}

			PointD[] dptsP = dataStack.PreviousPointDs;
			if ( dptsP == null )
			{
				addClosurePoints(path,baseline,dpts,mat);
			}
			else
			{
				int length = dpts.Length;
				int lengthP = dptsP.Length;
				// A bridge is needed only when this list ends to the right of where the previous
				// outline starts. If this list ends at X=10 and the previous one starts at X=8, it
				// adds (10,base), (8,base) and the previous first point.
				if (length > 1 && dpts[length - 1].X > dptsP[0].X)
				{
					PointD[] pt = new PointD[] { new PointD(dpts[length - 1].X, baseline), new PointD(dptsP[0].X, baseline), dptsP[0] };
					mat.TransformPoints(pt);
					path.AddLines(PointD.ToPointFArray(pt));
				}
				// The previous outline is traced with the same kind of segment it was drawn with:
				// a cardinal curve only if it was a continuous spline, and straight lines
				// otherwise.
				if ( dataStack.PreviousCubic && !dataStack.PreviousDiscontinuous )
				{
					path.AddCurve( mat.TransformDPointsToFPoints(dptsP) );
				}
				else
				{
					path.AddLines( mat.TransformDPointsToFPoints(dptsP) );
				}
				// The mirror of the first bridge: if the previous outline ends to the right of
				// this list's first X, the path drops to the baseline and runs back to that X
				// before CloseFigure joins the first point.
				if (lengthP > 1 && dpts[0].X < dptsP[lengthP - 1].X)
				{
					PointD[] pt = new PointD[] { new PointD(dptsP[lengthP - 1].X, baseline), new PointD(dpts[0].X, baseline), dpts[0] };
					mat.TransformPoints(pt);
					path.AddLines(PointD.ToPointFArray(pt));
				}
			}
			dataStack.ReversePointOrder();
			dataStack.SavePoints();
		}

		/// <summary>
		/// Draws the series of the area chart group.
		/// </summary>
		public override void DrawData(Graphics g, Rectangle r)
		{
			// The cache is cleared before the visibility check, so an invisible plot area leaves
			// no cache from an earlier draw.
			m_group._plotCache = null;

			if (!m_plotarea.Visible) return;

			// 3D drawing requires both the view and this group to enable it.
			bool bIs3D = m_plotarea.m_view3d.Is3D && m_group.Use3D;
			// The saved state is restored at the end, which undoes the clip set below and the
			// per-list clips set in the 3D pass.
			GraphicsState gs = g.Save();

			Rectangle areaRect = _chartarea.adjustedRect(m_plotarea._rect);
			// Growing the clip by one pixel keeps outlines that lie exactly on the plot edge from
			// being cut off.
			areaRect.Inflate(1, 1);

			g.SetClip(areaRect);
			ChartData chdata = m_group.ChartData;
			
			// get X-axis and Y-axis based on drawingOrder
			ChartAxis xa = _chartarea.AxisX;
			ChartAxis ya;
			// A DrawingOrder of 0 plots against AxisY; any other value uses AxisY2.
			if (m_group.DrawingOrder == 0) ya = _chartarea.AxisY;
			else ya = _chartarea.AxisY2;

			// compute basevalue
			double basevalue = 0;
			// The baseline is 0 unless Min and Max have the same sign, in which case it is Min:
			// 10..50 gives 10, and -50..-10 gives -50. Math.Sign(0) is 0, so a 0..50 range gives
			// 0.
			if (Math.Sign(ya.Min) == Math.Sign(ya.Max)) basevalue = ya.Min;

			bool bXisLog = xa.IsLogarithmic;
			bool bYisLog = ya.IsLogarithmic;
			// On a log Y axis the baseline is moved into log space to match the transformed data;
			// a baseline that is not positive is left as it is.
			if (bYisLog && basevalue > 0) basevalue = ya.MathLogWithBase(basevalue);
			
			// create cache
			xyCache cache = new xyCache(m_plotarea, m_group);
			m_group._plotCache = cache;
			double xscaling = xa.Scaling;
			double yscaling = ya.Scaling;
			double xtrans = xa.Translation;
			double ytrans = ya.Translation;
			// The scaling is stored in the cache so points can be mapped between pixels and data
			// after drawing.
			cache.setScaling(this._inverted, xscaling, yscaling, xtrans, ytrans);

			cache.pathPointsList = new System.Collections.ArrayList();

			// draw functions that should be rendered behind the series
			chdata.FunctionsList.Draw(g, false);

			if (chdata.SeriesList.Count > 0)
			{
				// draw trendlines that should be rendered behind the series
				chdata.TrendsList.Draw(g, this.m_group, false);

				// The matrix maps data units to pixels for every pass below and is disposed at the
				// end of this branch.
				MatrixD matrix = getNewMatrixD(xscaling, yscaling, xtrans, ytrans);

				// a temporary area for holding cached area points
				cache.areaPointsList = new System.Collections.ArrayList();

				// datastacker class used for keeping track of stacked values
				DataStacker dataStack = null;
				// Histograms are never stacked, even when the group's Stacked flag is set.
				if (m_group.Stacked && !_isHistogram)
					dataStack = new DataStacker();

				int seriesCount = chdata.SeriesList.Count;
				PointLists[] bigLists  = null;
				// A 100% stack divides each series by the top stack totals, which exist only after
				// all series are stacked, so drawing these groups is deferred to a later pass.
				bool prepRelative = m_group.Stacked && m_group.Is100Percent && !_isHistogram;

				if (bIs3D || prepRelative)
					bigLists = new PointLists[seriesCount];

				// colorIndex is incremented once per series, including skipped ones, so it stays
				// equal to the series' position in SeriesList.
				int colorIndex = -1;
				int i = 0;
				bool dosomething = this._chart.HasDrawDataSeries;

				// object for holding visual effect paths
				SpObjectCollection spCollection = (m_spEnabled) ? new SpObjectCollection() : null;

				// ********** foreach series in the chartdata ********** 
				foreach (ChartDataSeries series in chdata.SeriesList)
				{
					bool cancelDrawSeries = false;
					if (series.HasDraw)
						cancelDrawSeries = series.OnDraw(new DrawSeriesEventArgs(series, g));

					// Series in 3D or 100% groups, and series whose Draw handler cancels, are
					// still stacked and stored but not drawn in this loop.
					bool drawPlots = !bIs3D && !prepRelative && !cancelDrawSeries;
					bool isLargeRange = IsLargeRange(xa, ya, series);
					double maxmax = 0, minmin = 0, maxmaxy = 0, minminy = 0;
					colorIndex ++;

					// Series with no points, and series whose Display is neither Show nor
					// ExcludeHoles, produce no lists and no bigLists entry.
					if (series.PointData.Length > 0)
					{
						// only render plots for series with visible display-types
						if (series.Display == SeriesDisplayEnum.Show || 
							series.Display == SeriesDisplayEnum.ExcludeHoles)
						{
							FitTypeEnum fitTypeLocal = series.FitType;

							// In a stacked group a series with a Bezier fit is skipped entirely;
							// unstacked groups accept every fit type.
							if (dataStack == null || fitTypeLocal != FitTypeEnum.Beziers )
							{
								// make a copy of the data, so we don't overwrite the source data with stacked values. 
								PointD[] adataCopy = series.PointData.CopyDataOutPD();

								if (this._isHistogram)
								{
									// Step-shaped histogram data is always drawn with straight
									// lines; only the frequency graph keeps the series' fit type.
									adataCopy = adjustDataForHistogram(adataCopy, series);
									DisplayTypeEnum displayT = series.Histogram.DisplayType;
									if (!displayT.Equals(DisplayTypeEnum.FrequencyGraph))
									{
										fitTypeLocal = FitTypeEnum.Line;
									}
								}
								// log transform if X or Y axis is logarithmic (if stacked log preparation is different)
								if (bXisLog || bYisLog)
								{
									// Unstacked data is fully log-transformed here. Stacked data
									// only gets LogPrepare here, and LogTransform runs after the
									// values have been summed by the stacker.
									if (dataStack == null)
										adataCopy = LogTransform(adataCopy, chdata.Hole, xa, ya);
									else
										adataCopy = LogPrepare(adataCopy, chdata.Hole, bXisLog, bYisLog);
								}

								// create point-array(s) for series 
								// (in seperate arrays in case of discontinuities)
								PointLists areapsl = new PointLists(chdata.Hole, adataCopy);
								areapsl.ExcludeHoles = (series.Display == SeriesDisplayEnum.ExcludeHoles);

								// check for stacked areaplot
								if (dataStack != null)
								{
									// ZeroHolesEx is set before makeLists, and only the first
									// list, areapsl[0], is passed to StacksPoints; the spline flag
									// is true for a Spline fit.
									areapsl.ZeroHolesEx = true;
									areapsl.makeLists();
									bool exclHoles = areapsl.ExcludeHoles;
									dataStack.StacksPoints(areapsl[0], (fitTypeLocal == FitTypeEnum.Spline));
									// If the stacker reports a discontinuity, the series is drawn
									// with straight lines.
									if (dataStack.Discontinuous)
										fitTypeLocal = FitTypeEnum.Line;
									// log transform if X or Y axis is logarithmic
									if (bXisLog || bYisLog)
									{
										adataCopy = LogTransform(dataStack.PointDs, basevalue, xa, ya);
									}
									else
									{
										adataCopy = dataStack.PointDs;
									}

									// The lists are rebuilt from the stacked values and keep the
									// ExcludeHoles setting of the original lists.
									areapsl = new PointLists(chdata.Hole, adataCopy);
									areapsl.ExcludeHoles = exclHoles;
								}
								areapsl.makeLists();

								// save data for 3d or for 100% stacked charts
								if (bIs3D || prepRelative)
								{
									// Lists are indexed by colorIndex, so bigLists lines up with
									// SeriesList; skipped series leave null slots that later
									// passes test for.
									bigLists[colorIndex] = areapsl;
								}

								Brush areaBr = null;
								DrawDataSeriesEventArgs de = null;
								
								if (drawPlots)
								{
									// The brush rectangle is the series' bounds, or the plot
									// rectangle if those are empty. It is grown by 2 pixels for
									// curved fits, because splines and Beziers can bend past their
									// points.
									RectangleF areaRtR = GetSeriesRect(series, basevalue);
									if (areaRtR.IsEmpty)
									{
										areaRtR = m_plotrect;
									}
									else if(series.FitType != FitTypeEnum.Line)
									{
										areaRtR.Inflate(2, 2);
									}

									// A brush set by the DrawDataSeries handler wins; otherwise
									// the series-level point style is used, then the series
									// FillStyle.
									if (dosomething)
									{ 
										de = new DrawDataSeriesEventArgs(this.m_groupIndex, colorIndex, areaRtR);
										_chart.OnDrawDataSeries(series, de);
										if (de.Brush != null)
											areaBr = de.Brush;
									}

									if (areaBr == null)
									{
										// get style from point
										PointStyle pStyle = chdata.PointStylesList.GetStyle(colorIndex, -1);
										if (pStyle != null)
										{
											areaBr = pStyle.FillStyle.GetBrush(areaRtR);
										}
									}

									if (areaBr == null)
									{
										areaBr = series.FillStyle.GetBrush(areaRtR);
									}
								}
								Pen areaPn = null;
								// draw the 2D plots from translated cached points
								if ( _outline ) setOutlinePen(ref areaPn, series.FillStyle);

#region ========== foreach area set ==========
                                // icount numbers this series' lists in the area cache.
                                int icount = 0;
								foreach (PointD[] ddpts in areapsl)
								{
									//constraint points within chart area 
									//before converting them to screen points
									if (isLargeRange)
									{
										// All four bounds start at zero, so this holds only until
										// the first list computes them; later lists of the series
										// reuse them.
										if (maxmax == maxmaxy && minmin == minminy)
										{
											minmin = xa.Min;
											maxmax = xa.Max;
											if (bXisLog)
											{
												maxmax = xa.MathLogWithBase(maxmax);
												minmin = xa.MathLogWithBase(minmin);
											}
											// Each range is widened by 10000 spans on both sides:
											// an axis of 0..10 gives -100000..100010. Clamping to
											// this range keeps off-chart points off-screen while
											// bounding their pixel values.
											double deltau = (maxmax - minmin) * 10000;
											minmin -= deltau;
											maxmax += deltau;
											minminy = ya.Min;
											maxmaxy = ya.Max;
											if (bYisLog)
											{
												maxmaxy = ya.MathLogWithBase(maxmaxy);
												minminy = ya.MathLogWithBase(minminy);
											}
											deltau = (maxmaxy - minminy) * 10000;
											minminy -= deltau;
											maxmaxy += deltau;
										}
										// Clamping writes into ddpts in place, so bigLists, the
										// caches and the drawn path all see the clamped values.
										for (int ij = 0; ij < ddpts.Length; ij++)
										{
											if (ddpts[ij].X > maxmax)
											{
												ddpts[ij].X = maxmax;
											}
											else
												if (ddpts[ij].X < minmin)
											{
												ddpts[ij].X = minmin;
											}
											// Y is left unclamped for 100% stacks, whose Y values
											// are later divided by the stack totals; clamping
											// first would change those ratios.
											if (!prepRelative)
											{
												if (ddpts[ij].Y > maxmaxy)
												{
													ddpts[ij].Y = maxmaxy;
												}
												else
													if (ddpts[ij].Y < minminy)
												{
													ddpts[ij].Y = minminy;
												}
											}
										}
									}
									if (drawPlots)
									{
										cache.areaPointsList.Add(new AreaPointsCache
											(m_group.ChartData.SeriesList.IndexOf(series),icount,ddpts));
										icount++;
									}
									// transform the points
									PointF[] fpts = matrix.TransformDPointsToFPoints(ddpts);
									
									int flen = fpts.Length;

									// get path from the shape of the fpts
									if (flen > 1)
									{
										if (drawPlots)
										{
											GraphicsPath path2D = new GraphicsPath();
											// A cardinal spline needs 3 points and AddBeziers
											// needs 4, so shorter lists fall back to straight
											// lines.
											bool mustTreatAsLines = ((fitTypeLocal == FitTypeEnum.Spline && flen < 3) ||
												(fitTypeLocal == FitTypeEnum.Beziers && flen < 4));
											if (fitTypeLocal == FitTypeEnum.Line || mustTreatAsLines)
											{
												path2D.StartFigure();
												path2D.AddLines(fpts);
												addClosurePoints(path2D, basevalue, ddpts, dataStack, matrix);
												path2D.CloseFigure();
											}
											else if (fitTypeLocal == FitTypeEnum.Spline)
											{
												path2D.StartFigure();
												path2D.AddCurve(fpts);
												addClosurePoints(path2D, basevalue, ddpts, dataStack, matrix);
												path2D.CloseFigure();
											}
											else if (fitTypeLocal == FitTypeEnum.Beziers)
											{
												
												int alen = fpts.Length;
												// AddBeziers takes 4+3k points, so llen is the
												// longest such prefix: 7 points give llen 7 and dlen
												// 0, and 10 points give llen 10. Any remaining dlen
												// points are drawn as straight lines.
												int llen = intDiv(alen - 4, 3) * 3 + 4;
												int dlen = alen - llen;
												if (llen > 0)
												{
													path2D.StartFigure();
													PointF[] afpts = new PointF[llen];
													for (i = 0; i < llen; i ++)
													{
														afpts[i] = fpts[i];
													}
													path2D.AddBeziers(afpts);
													if (dlen > 0)
													{
														// The tail starts at index llen-1, the last Bezier
														// end point, so the lines continue from where the
														// curve ends.
														afpts = new PointF[dlen + 1];
														int j = 0;
														for (i = llen - 1; i < alen;  i ++)
														{
															afpts[j] = fpts[i];
															j ++;
														}
														path2D.AddLines(afpts);
													}
													// Bezier fits get here only when dataStack is null
													// (see the check above), so the baseline-only
													// overload loses nothing.
													addClosurePoints(path2D, basevalue, ddpts, matrix);
													path2D.CloseFigure();
												}
											}
											// The path's points are stored under colorIndex
											// whether the path is filled directly or given to the
											// effects collection.
											cache.pathPointsList.Add(new noCache.pathPoints(colorIndex,path2D.PathPoints));
											// Drop lines are added only when drawing directly with
											// an outline pen and the histogram shows steps, not a
											// frequency graph.
											if ( spCollection == null && this._isHistogram && areaPn != null && 
												series.Histogram.DisplayType.Equals(DisplayTypeEnum.Histogram) )
												drawHistogramDropLines(path2D, matrix, fpts, basevalue);

											// With effects on, the path is handed to the
											// collection and not disposed here; the collection is
											// disposed after DrawCollection.
											if (spCollection != null)
											{
											
												SpPath tempSp = new SpPath(series.FillStyle.AlphaColor1, path2D);
												tempSp.ClipRegion = g.Clip;
												spCollection.Add(tempSp);
												
											}
											else
											{
												//render path with fill and boundary lines
												if (areaBr != null) g.FillPath(areaBr, path2D);
												if (areaPn != null) g.DrawPath(areaPn, path2D);
												path2D.Dispose();
											}
										} // end of add areaPointsCache condition

										// save for next stacked chart
										if ( dataStack != null)
										{
											// Only points that getNewPntFlags marks are recorded
											// as stacked points; the index runs over this list's
											// points.
											int alen = fpts.Length;
											bool[] newPnts = dataStack.getNewPntFlags();
											for ( i = 0; i < alen; i ++)
											{
												if ( newPnts[i] )
														cache.addStackedPoint(colorIndex, ddpts[i]);
											}
										}
									}
								} // end of foreach areaset
#endregion  ========== end of foreach area set ==========
								
								// The pen and the event args are disposed once per series, after
								// all of its lists.
								if ( areaPn != null ) areaPn.Dispose();
								if ( de != null ) de.Dispose();
							}
						}
					}
                    // PostDraw is raised here only for series drawn in this loop; the 100% and 3D
                    // passes raise it themselves.
                    if (drawPlots && series.HasPostDraw)
                        series.OnPostDraw(new PostDrawSeriesEventArgs(series, g));
				} // ********** end of foreach series in the chartdata ********** 

				// post-process %-stacked areas: convert data points to %
				if (prepRelative)
				{
					double[] ways = null;

					Pen ownPn = null;
					if ( this._outline ) setOutlinePen(ref ownPn, null);

					// Walking from the last series back, the first non-null list is the top of the
					// stack. Its Y values are kept in ways as totals and set to 1. Each lower
					// series is divided point by point by those totals: a stacked 10 under a total
					// of 40 becomes 0.25.
					for ( int j = seriesCount - 1; j >= 0; j -- )
					{
						if (bigLists[j] != null)
						{
							int alen = 0;
							if (ways == null)
							{
								foreach (PointD[] ddpts in bigLists[j])
								{
									alen += ddpts.Length;
								}
								
								ways = new double[alen];
								alen = 0;
								foreach (PointD[] ddpts in bigLists[j])
								{
									for (i = 0; i < ddpts.Length; i ++)
									{
										ways[alen++] = ddpts[i].Y;
										ddpts[i].Y = 1;
									}
								}
							}
							else
							{
								foreach (PointD[] ddpts in bigLists[j])
								{
									for (i = 0; i < ddpts.Length; i ++)
									{
										// Points are matched by their position across all of a
										// series' lists. Points beyond the number of totals keep
										// their stacked value, and a zero total leaves the value
										// undivided.
										if (alen < ways.Length)
										{
											if (ways[alen] != 0)
												ddpts[i].Y /= ways[alen];
											alen++;
										}
									}
								}
							}
						}
					}
					// render 100% stacked areas
					if (! bIs3D)
					{
						int icount = 0;
						// The top series, now a full band at 1, is drawn first, so each lower
						// series paints over it.
						for (int j = seriesCount-1; j >= 0; j --)
						{
							if (bigLists[j] != null)
							{
								ChartDataSeries series = chdata[j];
								// The Draw handler is raised again in this pass, having already
								// run in the first loop, and may cancel drawing here.
								if (!series.HasDraw || !series.OnDraw(new DrawSeriesEventArgs(series, g)))
								{
									Brush areaBr = null;

									DrawDataSeriesEventArgs de = null;
									if (dosomething)
									{
										// Each series is reported under its own index.
										de = new DrawDataSeriesEventArgs(this.m_groupIndex, j, m_plotrect);
										_chart.OnDrawDataSeries(chdata[j], de);
										if (de.Brush != null)
											areaBr = de.Brush;
									}
									if (areaBr == null)
									{
										areaBr = chdata[j].FillStyle.GetBrush(m_plotrect);
									}

									FitTypeEnum fitTypeLocal = chdata[j].FitType;

									foreach (PointD[] ddpts in bigLists[j])
									{
										// save the cache...
										cache.areaPointsList.Add(new AreaPointsCache
											(j,icount,ddpts));
										icount ++;

										// transform the points
										PointF[] fpts = matrix.TransformDPointsToFPoints(ddpts);

										if (fpts.Length > 1)
										{
											// get path from the shape of the fpts
											GraphicsPath path2D = new GraphicsPath();
											// Bezier series never reach this pass because stacked
											// groups skip them, so only Line and Spline fits
											// remain here.
											if ((fitTypeLocal == FitTypeEnum.Line || fpts.Length < 4))
											{
												path2D.StartFigure();
												path2D.AddLines(fpts);
												// Passing no stacker closes each band to the
												// baseline; the painting order alone makes the bands
												// look stacked.
												addClosurePoints(path2D, basevalue, ddpts, null, matrix);
												path2D.CloseFigure();
											}

											else if (fitTypeLocal == FitTypeEnum.Spline)
											{
												path2D.StartFigure();
												path2D.AddCurve(fpts);
												addClosurePoints(path2D, basevalue, ddpts, null, matrix);
												path2D.CloseFigure();
											}

											cache.pathPointsList.Add(new noCache.pathPoints(j,path2D.PathPoints));

											if (spCollection != null)
											{
												SpPath tempSp = new SpPath(series.FillStyle.AlphaColor1, path2D);
												tempSp.ClipRegion = g.Clip;
												spCollection.Add(tempSp);
											}
											else
											{
												//render path with fill and boundary lines
												if (areaBr != null) g.FillPath(areaBr, path2D);
												// The outline pen is reset from the series' fill
												// style for each list.
												if (_outline) setOutlinePen(ref ownPn, 
													series.FillStyle);
												if (ownPn != null) g.DrawPath(ownPn, path2D);
												path2D.Dispose();
											}
										}
									}
									if (de != null) de.Dispose();
									if (series.HasPostDraw)
										series.OnPostDraw(new PostDrawSeriesEventArgs(series, g));
								}
							}
						}
					}
					if (ownPn != null) ownPn.Dispose();
				}

				/* render 3-D plots */
				if (bIs3D)
				{
					// get 3D settings from chart
					int plotOrder = m_plotarea.Pos3D;
					// The group's depth offset is DeltaXG/DeltaYG times (plotCount - plotOrder),
					// so groups with a lower Pos3D lie further back.
					int plotCount = m_plotarea.m_view3d.Num3DGroups;

					// set up plot settings
					int actcount = 0;
					float dxa = 0, dya = 0, dxaser = 0, dyaser = 0;
					Pen lpen = null;
					SolidBrush lbrush = null;
					float frac = 1;

					// SeriesWidth is a percentage, clamped to 0.1..1: 50 gives frac 0.5, so the
					// band fills half of each series' depth step and rfrac 0.5 is left as a gap.
					if (chdata.SeriesWidth != 100)
					{
						frac = .01f*chdata.SeriesWidth;
						if (frac < 0.1f) frac = 0.1f;
						if (frac > 1f) frac = 1f;
					}
					float rfrac = 1 - frac;

					IndexedPoly ipoly = null;

					double xmin;
					double xmax;
					double ymin;
					double ymax;
					double bvalue;

					// Axis limits are put into log space when needed, so the pixel limits match
					// the transformed data.
					if(bXisLog)
					{
						xmin = xa.MathLogWithBase(xa.Min);
						xmax = xa.MathLogWithBase(xa.Max);
					}
					else
					{
						xmin = xa.Min;
						xmax = xa.Max;
					}

					if(bYisLog)
					{
						ymin = ya.MathLogWithBase(ya.Min);
						ymax = ya.MathLogWithBase(ya.Max);
					}
					else
					{
						ymin = ya.Min;
						ymax = ya.Max;
					}

					this.calculatePixelLimits(xmin, ymin, xmax, ymax, matrix);

					bvalue = basevalue;
					// True when the baseline lies strictly inside the Y range; it decides whether
					// base planes are drawn and how splitZeros starts.
					middlebaseline = bvalue>ymin && bvalue<ymax;

					// compute actual count (excluded series are not counted)
					foreach (object oseries in chdata.SeriesList) 
					{
						// Series with Display set to Exclude take no depth slot.
						if (((ChartDataSeries)oseries).Display != SeriesDisplayEnum.Exclude) 
							actcount ++;
					}

					if (cache.polyList == null)
						cache.polyList = new IndexedPolyList();

					// calculate delta
					dxa = m_plotarea.m_view3d.DeltaXG / actcount;
					// dxa and dya are the per-series depth step; dxaser and dyaser are the whole
					// group's offset.
					dya = m_plotarea.m_view3d.DeltaYG / actcount;
					dxaser = m_plotarea.m_view3d.DeltaXG * (plotCount - plotOrder);
					dyaser = m_plotarea.m_view3d.DeltaYG * (plotCount - plotOrder);

					// calculate pen
					if (_outline) 
					{ 
						lpen = new Pen(this._outlineColor); 
					}
					else
					{
						lpen = new Pen(Color.Empty); 
					}
					lbrush = new SolidBrush(Color.Empty);

					// When reverse is true, each series' lists are reversed, and first and last
					// points swap roles in the polygon setup below.
					bool reverse = isReverseDrawing(-dxa, -dya);
					PointF[] spoly = new PointF[4];
					PointF[] bpoly = new PointF[4];

					// plot only visible series 
					int irevin = -1;
					for (i = 0; i < seriesCount; i ++)
					{
						int revi = i;
						if (dataStack != null)
						{
							// Stacked groups are drawn from the last series to the first.
							revi = seriesCount-1 - i;
						}
						ChartDataSeries series = chdata.SeriesList[revi];
						if (!series.HasDraw || !series.OnDraw(new DrawSeriesEventArgs(series, g)))
						{
							// irevin counts the non-excluded series reached so far and gives this
							// series' depth position.
							if (series.Display != SeriesDisplayEnum.Exclude)
								irevin ++ ;
							if (bigLists[revi] != null)
							{
								// set brush and pen color
								lbrush.Color = series.LineStyle.Color;
							
								if ( !this._outline ) 
									lpen.Color = series.LineStyle.Color;
								else
									setOutlinePen(ref lpen, series.FillStyle);

								Brush areaBr = null;
								DrawDataSeriesEventArgs de = null;
								if (dosomething)
								{
									de = new DrawDataSeriesEventArgs(this.m_groupIndex, revi, m_plotrect);
									_chart.OnDrawDataSeries(chdata[revi], de);
									if (de.Brush != null)
										areaBr = de.Brush;
								}
								if (areaBr == null)
								{
									areaBr = chdata[revi].FillStyle.GetBrush(m_plotrect);
								}

								//3D
								if (reverse) bigLists[revi].Reverse();

								// draw the 3D effect
								float changex = dxaser - dxa * irevin;
								// The offset is the group offset minus one step per depth
								// position. With DeltaXG 20, two counted series, plotCount 1 and
								// plotOrder 0, dxa is 10 and dxaser 20, so the series get changex
								// 20 and 10.
								float changey = dyaser - dya * irevin;

								int bcount = 0;
								// add area points to cache (pointnr -1 and -2 are for polygons)
								foreach (PointD[] ddpts in bigLists[revi])
								{
									// The dxa subtracted at the end of the previous list is added
									// back here, so every list of a series has the same depth.
									if (bcount > 0)
									{
										changex += dxa;
										changey += dya;
									}

									AreaPointsCache ca = new AreaPointsCache(m_group.ChartData.SeriesList.IndexOf(series),bcount,ddpts);
									// The trailing delta slot stores the front-face offset
									// (changex - dxa) for this list.
									ca.SetDeltas(changex-dxa, changey-dya);
									cache.areaPointsList.Add(ca);
									bcount ++;

									// transform the points
									PointF[] fpts = matrix.TransformDPointsToFPoints(ddpts);

									int flen = fpts.Length;

									// create the path
									GraphicsPath path2D = new GraphicsPath();

									path2D.StartFigure();
									path2D.AddLines(fpts);
									// The 3D path always closes to the baseline, even for stacked
									// data.
									addClosurePoints(path2D, basevalue, ddpts, matrix);
									path2D.CloseFigure();

									bool drawDropLines = false;
									if ( _isHistogram )
									{
										DisplayTypeEnum displayT = series.Histogram.DisplayType;
										drawDropLines = displayT.Equals(DisplayTypeEnum.Histogram);
									}
									if ( drawDropLines )
										drawHistogramDropLines(path2D, matrix, fpts, basevalue);

									// determine point of shadow on one of base axes
									PointD basepointD = new PointD();

									// The shadow base point takes the first X when reversed and
									// the last X otherwise.
									if (reverse)
										basepointD.X = ddpts[0].X;
									else
										basepointD.X = ddpts[flen-1].X;

									basepointD.Y = basevalue;

									// determine the lateral polygon
									float firstY = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(fpts[0].Y, this.pymin, this.pymax);
									float lastY = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(fpts[flen-1].Y, this.pymin, this.pymax);
									float firstX = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(fpts[0].X, this.pxmin, this.pxmax);
									float lastX = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(fpts[flen-1].X, this.pxmin, this.pxmax);
									if (reverse)
									{
										spoly[0].X = firstX + changex - dxa * rfrac;
										spoly[0].Y = firstY + changey - dya * rfrac;
									}
									else
									{
										spoly[0].X = lastX + changex - dxa * rfrac;
										spoly[0].Y = lastY + changey - dya * rfrac;
									}
									// Each face has a front edge at the offset minus dxa*rfrac and
									// a back edge a further dxa*frac away, giving a band of width
									// frac.
									spoly[1].X = spoly[0].X - dxa * frac;
									spoly[1].Y = spoly[0].Y - dya * frac;
									spoly[3] = matrix.TransformDPointToFPoint(basepointD);
									spoly[3].X = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(spoly[3].X, this.pxmin, this.pxmax);
									spoly[3].Y = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(spoly[3].Y, this.pymin, this.pymax);
									spoly[3].X = spoly[3].X + changex - dxa * rfrac;
									spoly[3].Y = spoly[3].Y + changey - dya * rfrac;
									spoly[2].X = spoly[3].X - dxa * frac;
									spoly[2].Y = spoly[3].Y - dya * frac;

									// determine the base polygon
									basepointD.X = ddpts[0].X;
									basepointD.Y = basevalue;
									bpoly[0] = matrix.TransformDPointToFPoint(basepointD);
									bpoly[0].X = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(bpoly[0].X, this.pxmin, this.pxmax);
									bpoly[0].Y = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(bpoly[0].Y, this.pymin, this.pymax);

									bp = bpoly[0];

									// vert depends on the sign of the group depth offset along the
									// value axis, and on whether that axis is reversed. It
									// controls whether base planes are drawn and whether the base
									// edge lines below are skipped.
									bool vert = false;
									if (_inverted)
									{
										if (dxaser < 0 && !xrev) 
											vert = true;
										else if (dxaser > 0 && xrev)
											vert = true;
									}
									else
									{
										if (dyaser > 0 && !yrev) 
											vert = true;
										else if (dyaser < 0 && yrev)
											vert = true;
									}

									basepointD.X = ddpts[flen-1].X;
									basepointD.Y = basevalue;
									bpoly[3] = matrix.TransformDPointToFPoint(basepointD);
									bpoly[3].X = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(bpoly[3].X, this.pxmin, this.pxmax);
									bpoly[3].Y = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(bpoly[3].Y, this.pymin, this.pymax);

									bpoly[0].X += changex - dxa * rfrac;
									bpoly[0].Y += changey - dya * rfrac;
									bpoly[1].X = bpoly[0].X - dxa * frac;
									bpoly[1].Y = bpoly[0].Y - dya * frac;
									bpoly[3].X += changex - dxa * rfrac;
									bpoly[3].Y += changey - dya * rfrac;
									bpoly[2].X = bpoly[3].X - dxa * frac;
									bpoly[2].Y = bpoly[3].Y - dya * frac;

									// Base edge lines are drawn unless vert is set and the
									// baseline sits at an edge of the Y range; a zero-length base
									// draws nothing.
									if (!vert || middlebaseline)				    
									{ 
										if (!bpoly[0].Equals(bpoly[3]))
										{
											g.DrawLine(lpen, bpoly[0], bpoly[3]);

											if (reverse) 
												g.DrawLine(lpen, bpoly[2], bpoly[3]);
											else
												g.DrawLine(lpen, bpoly[0], bpoly[1]);
										}
									}

									// render 3-D plots
									lbrush.Color = m_plotarea.m_view3d.ShadeColor
										(series.FillStyle.AlphaColor1,PlaneEnum.Horizontal);
									// The top face is shaded as a horizontal plane before the
									// lines and planes are drawn.
									if (vert)
									{
										if ( drawDropLines && lpen != null)
										{
											drawHistogramBackLines(g, lpen, fpts, xa.Reversed, ya.Reversed, changex, changey);
										}
										drawLines3D(g, lbrush, lpen, 
											fpts,changex-dxa * rfrac, changey-dya * rfrac, -dxa * frac, -dya*frac, reverse, revi, null, cache.polyList, true);

										// Base planes are drawn only when the baseline is at an
										// edge of the Y range. The base polygon is recorded with
										// point index -1.
										if (!middlebaseline)
										{
											this.drawBasePlanes(g, lbrush, lpen,
												matrix, ddpts, bvalue, changex-dxa*rfrac, changey-dya*rfrac, dxa*frac, dya*frac, vert);
											ipoly = new IndexedPoly(revi,-1,(PointF[])bpoly.Clone());
											cache.polyList.Add(ipoly);
										}
									}
									else
									{
										if ( drawDropLines && lpen != null)
										{
											drawHistogramBackLines(g, lpen, fpts, xa.Reversed, ya.Reversed, changex, changey);
										}
										drawLines3D(g, lbrush, lpen, 
											fpts,changex-dxa * rfrac, changey-dya * rfrac, -dxa * frac, -dya*frac, reverse, revi, null, cache.polyList, true);
									}

									// The offset returns to the front face, and the path is moved
									// there before its points are cached.
									changex -= dxa;
									changey -= dya;

									if ((changex != 0) || (changey != 0))
									{
										System.Drawing.Drawing2D.Matrix mat = new System.Drawing.Drawing2D.Matrix();
										mat.Translate(changex, changey);
										path2D.Transform(mat);
									}
									cache.pathPointsList.Add(new noCache.pathPoints(revi,path2D.PathPoints));

									// render path with fill and boundary lines
									Region rgn = g.Clip;
									// The clip is the plot rectangle shifted by the offset, one
									// pixel larger so its edges are kept; the previous clip is
									// restored after filling.
									Rectangle cutRect = new Rectangle((int)Math.Round(pxmin + changex), (int)Math.Round(pymin + changey), (int)Math.Round(pxmax - pxmin) + 1, (int)Math.Round(pymax - pymin) + 1);
									g.SetClip(cutRect);

									lbrush.Color = series.FillStyle.AlphaColor1;
								
									if (spCollection == null)
									{
										if (areaBr != null) g.FillPath(areaBr, path2D);
										if (lpen != null) g.DrawPath(lpen, path2D);
									}

									g.Clip = rgn;

									// When lpoly is set, its two corners on the chosen end become
									// the top of the side wall. The other two corners take their
									// positions along the category axis, and keep their baseline
									// coordinate, making the wall run straight down to the
									// baseline.
									if (this.lpoly != null)
									{
										if (reverse)
										{
											spoly[0] = lpoly[0];
											spoly[1] = lpoly[3];
										}
										else
										{
											spoly[0] = lpoly[1];
											spoly[1] = lpoly[2];
										}

										if (this._inverted)
										{
											spoly[2].Y = spoly[1].Y;
											spoly[3].Y = spoly[0].Y;
										}
										else
										{
											spoly[2].X = spoly[1].X;
											spoly[3].X = spoly[0].X;
										}

										lbrush.Color = m_plotarea.m_view3d.ShadeColor
											(series.FillStyle.AlphaColor1,PlaneEnum.Vertical);
										g.FillPolygon(lbrush, spoly);
										if (lpen != null)
											g.DrawPolygon(lpen, spoly);

										ipoly = new IndexedPoly(revi,-1,(PointF[])spoly.Clone());
										cache.polyList.Add(ipoly);
									}

									// With effects on, every polygon in the cache for this series
									// is added as an effect path: point -1 as SpPath, point -2 as
									// SpPathSolid. The area path is then added clipped to cutRect.
									if (spCollection != null)
									{
										Color cl = series.FillStyle.AlphaColor1;
										SpPath tempSp = null;

										foreach (IndexedPoly ipl in cache.polyList)
										{
											if (ipl._series == revi)
											{
												if (ipl._point == -1)
													tempSp = new SpPath(cl, ipl.GetPath());
												else if (ipl._point == -2)
													tempSp = new SpPathSolid(cl, ipl.GetPath());

												tempSp.ClipRegion = g.Clip;
												spCollection.Add(tempSp);
											}
										}
										tempSp = new SpPath(cl, path2D);
										tempSp.ClipRect = (RectangleF)cutRect;
										spCollection.Add(tempSp);
									}
									else
										path2D.Dispose();
								}
								if (de != null) de.Dispose();
							}
							if (series.HasPostDraw)
								series.OnPostDraw(new PostDrawSeriesEventArgs(series, g));
						}
					}
					if (lpen != null) lpen.Dispose();
					if (lbrush != null) lbrush.Dispose();
					// The polygon list is reversed, so the last polygons drawn come first.
					cache.polyList.Reverse();
				}
				if (spCollection != null)
				{
					// The 3D collection is drawn in _sp.World with shadows turned off.
					if (bIs3D)
						_sp.DrawCollection(g, spCollection, _sp.World, DrawOptions.DisableShadow);
					else
						_sp.DrawCollection(g, spCollection);

					spCollection.Dispose();
				}
				matrix.Dispose();
			}
			else
			{
				// With no series, the scaling is still stored so the cache can map coordinates.
				cache.setScaling(this._inverted,xa.Scaling,ya.Scaling,xa.Translation,ya.Translation);
			}

			// draw trendlines that should be rendered in front of series
			chdata.TrendsList.Draw(g, this.m_group, true);

			//  draw functions that should be rendered in front of series
			chdata.FunctionsList.Draw(g, true);

			g.Restore(gs);
		}

		/// <summary>
		/// Returns the X intervals, as start/end pairs, where the line is on the base plane's side
		/// of the baseline. It starts with the first X if the first point qualifies, adds the
		/// linearly interpolated X of each crossing, and appends the last X if the count is odd.
		/// Baseline 0 and (0,2),(2,-2),(4,2) with middlebaseline false give 0, 1, 3, 4, which are
		/// the pairs [0,1] and [3,4].
		/// </summary>
		private double[] splitZeros(PointD[] ddpts, double basevalue, bool reverse)
		{
			System.Collections.ArrayList alst = new System.Collections.ArrayList();
			double tmpv;
			int len = ddpts.Length;
			// With the baseline inside the range, the first point counts when it is below the
			// baseline, or when it is on or above it with reverse set.
			if (middlebaseline)
			{
				if ((ddpts[0].Y < basevalue && !reverse) ||
					(ddpts[0].Y >= basevalue && reverse))
				{
					tmpv = ddpts[0].X;
					alst.Add(tmpv);
				}
			}
			else
			{
				if (ddpts[0].Y >= basevalue)
				{
					tmpv = ddpts[0].X;
					alst.Add(tmpv);
				}
			}


			for (int i = 0; i < len-1; i ++)
			{
				// Strict below and at-or-above tests give exactly one crossing per sign change,
				// and the Y values differ there, so the division is never by zero.
				if (ddpts[i].Y >= basevalue && ddpts[i+1].Y < basevalue)
				{
					tmpv = ddpts[i].X + (ddpts[i+1].X-ddpts[i].X)*
						(basevalue-ddpts[i].Y)/(ddpts[i+1].Y-ddpts[i].Y);
					alst.Add(tmpv);
				}
				if (ddpts[i].Y < basevalue && ddpts[i+1].Y >= basevalue)
				{
					tmpv = ddpts[i].X + (ddpts[i+1].X-ddpts[i].X)*
						(basevalue-ddpts[i].Y)/(ddpts[i+1].Y-ddpts[i].Y);
					alst.Add(tmpv);
				}
			}

			if (alst.Count%2 != 0)
			{
				tmpv = ddpts[len-1].X;
				alst.Add(tmpv);
			}
			return (double[])alst.ToArray(typeof(double));
		}

		/// <summary>
		/// For each pair from splitZeros, draws a parallelogram on the baseline from start to end.
		/// It is shifted by dx,dy and extruded by dxser,dyser, with corners clamped to the pixel
		/// limits first. The caller passes vert as reverse.
		/// </summary>
		private void drawBasePlanes(Graphics g, Brush brush, Pen pen, 
			MatrixD matrix, PointD[] ddpts, 
			double basevalue, 
			float dx, float dy, float dxser, float dyser, bool reverse)
		{
			double[] samples = splitZeros(ddpts, basevalue, reverse);
			PointF[] vertex = new PointF[4];
			// The count is always even because splitZeros pads an odd count.
			int len = samples.Length/2;
			PointD sample_d = new PointD();
			for (int i = 0; i < len; i ++)
			{
				sample_d.X = samples[i*2];
				sample_d.Y = basevalue;
				vertex[0] = matrix.TransformDPointToFPoint(sample_d);
				vertex[0].X = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(vertex[0].X, this.pxmin, this.pxmax);
				vertex[0].Y = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(vertex[0].Y, this.pymin, this.pymax);
				sample_d.X = samples[i*2+1];
				sample_d.Y = basevalue;
				vertex[3] = matrix.TransformDPointToFPoint(sample_d);
				vertex[3].X = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(vertex[3].X, this.pxmin, this.pxmax);
				vertex[3].Y = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(vertex[3].Y, this.pymin, this.pymax);
				vertex[0].X += dx;
				vertex[0].Y += dy;
				vertex[1].X = vertex[0].X - dxser;
				vertex[1].Y = vertex[0].Y - dyser;

				vertex[3].X += dx;
				vertex[3].Y += dy;
				vertex[2].X = vertex[3].X - dxser;
				vertex[2].Y = vertex[3].Y - dyser;

				g.FillPolygon(brush, vertex);
				if (pen != null)
					g.DrawPolygon(pen, vertex);
			}
		}

        #region ** AreaPointsCache class

        /// <summary>
        /// Holds copied coordinates of one point list, with its series index and list index.
        /// Optionally it adds one extra trailing entry for a 3D offset.
        /// </summary>
        internal class AreaPointsCache
		{
            public double[] X;
            public double[] Y;
            public int SeriesIndex;
            public int Index;

            public void initAreaPointsCache(int iser, int iarr, PointD[] pts, bool withDeltas)
            {
                int i;
                int ilen = pts.Length;
                // With withDeltas, one extra slot starts at zero and is set later by SetDeltas;
                // readers must know the last entry is not a point.
                if (withDeltas) ilen++;
                SeriesIndex = iser;
                Index = iarr;
                X = new double[ilen];
                Y = new double[ilen];
                for (i = 0; i < pts.Length; i++)
                {
                    X[i] = pts[i].X;
                    Y[i] = pts[i].Y;
                }
                if (withDeltas)
                {
                    X[pts.Length] = 0;
                    Y[pts.Length] = 0;
                }
            }

            public void initAreaPointsCache(int iser, int iarr, PointF[] pts, bool withDeltas)
            {
                int i;
                int ilen = pts.Length;
                if (withDeltas) ilen++;
                SeriesIndex = iser;
                Index = iarr;
                X = new double[ilen];
                Y = new double[ilen];
                for (i = 0; i < pts.Length; i++)
                {
                    X[i] = pts[i].X;
                    Y[i] = pts[i].Y;
                }
                if (withDeltas)
                {
                    X[pts.Length] = 0;
                    Y[pts.Length] = 0;
                }
            }

            /// <summary>
            /// The constructors without withDeltas always add the delta slot, so 3 points give
            /// arrays of length 4; every cache entry that DrawData makes has it.
            /// </summary>
            public AreaPointsCache(int iser, int iarr, PointD[] pts)
            {
                this.initAreaPointsCache(iser, iarr, pts, true);
            }

            public AreaPointsCache(int iser, int iarr, PointF[] pts)
            {
                this.initAreaPointsCache(iser, iarr, pts, true);
            }

            public AreaPointsCache(int iser, int iarr, PointD[] pts, bool withDeltas)
            {
                this.initAreaPointsCache(iser, iarr, pts, withDeltas);
            }
            public AreaPointsCache(int iser, int iarr, PointF[] pts, bool withDeltas)
            {
                this.initAreaPointsCache(iser, iarr, pts, withDeltas);
            }

            /// <summary>
            /// Writes the last entry of each array; on an instance built without a delta slot, this
            /// overwrites the last point.
            /// </summary>
            public void SetDeltas(double dx, double dy)
            {
                if (this.X != null && this.X.Length > 0)
                    this.X[this.X.Length - 1] = dx;
                if (this.Y != null && this.Y.Length > 0)
                    this.Y[this.Y.Length - 1] = dy;
            }

        } // ** AreaPointsCache class
        #endregion
    }
}

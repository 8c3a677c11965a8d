/*
 * Draws the bars of one chart group into its plot area. DrawData reads the group's series into a
 * barPointList, stacks the values if the group is stacked, and derives one bar width from the
 * smallest X spacing and the cluster settings. It then walks every X position and every value on
 * it: it builds a data-space rectangle, clamps it to the axis limits, maps it to device
 * coordinates, and paints it as a flat bar, a flat cone or pyramid (DrawFlatCone), or through the
 * 3D view. Each device rectangle is written back to its point's crect. A barCache hung on the
 * group as _plotCache collects sums, rectangles and polygons, and the optional connecting lines
 * between stacked columns are read back from it. The Graphics state is saved on entry and restored
 * at the end, so clip changes do not leak to later drawing.
 */
using C1.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using C1.Util.VisualEffects;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Class is responsible for rendering Bar chart plots.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(c1ChartTypeConverter))]
	class BarPlot : c1DataDraw
	{
		public BarPlot(ChartPlot plotarea, ChartGroup group) : base(plotarea, group) { }

		/// <summary>
		/// ClusterOverlap is kept as a percentage; dividing by 100 gives a fraction, so 25 becomes
		/// 0.25. DrawData shadows this with a local of the same name that stays 0 in 3D.
		/// </summary>
		private float _clusterOverlap { get { return m_group.Bar.ClusterOverlap / 100f; } }
		/// <summary>
		/// ClusterWidth as a fraction of the smallest X spacing, e.g. 80 becomes 0.8.
		/// </summary>
		private float _clusterWidth { get { return m_group.Bar.ClusterWidth / 100f; } }
		private bool _mixedStackedValues { get { return m_group.Bar.MixedStacking; } }

		public override void DrawData(Graphics g, Rectangle r)
		{
			// Cleared before the visibility check, so a hidden plot area leaves the group with no
			// cache at all rather than a stale one.
			m_group._plotCache = null;
			bool stacked = m_group.Stacked;
			bool is100percent = stacked && m_group.Is100Percent;

			if (!m_plotarea.Visible)
				return;

			// Taken after the early return, so the matching Restore at the end always pairs with
			// it and undoes the clip set below.
			GraphicsState state = g.Save();

			// prepare clip region:
			Rectangle plotRect = m_plotarea._rect;
			// Widens the clip by one pixel on every side so bars whose edges round onto the plot
			// border are not cut off.
			plotRect.Inflate(1, 1); // rounding errors
			g.SetClip(plotRect);

			ChartData cd = m_group.ChartData;
			ChartAxis axisX = _chartarea.AxisX;
			// Groups with DrawingOrder 0 plot against the primary Y axis; any other value uses
			// AxisY2.
			ChartAxis axisY = (m_group.DrawingOrder == 0)
				? (ChartAxis)_chartarea.AxisY
				: (ChartAxis)_chartarea.AxisY2;

			// The cache is attached before anything is drawn because the loop below fills it with
			// sums and rectangles, and the connecting-line code reads rectangles back from it
			// while drawing.
			barCache cache = new barCache(m_plotarea, m_group);
			m_group._plotCache = cache;

			int seriesNum = cd.SeriesList.Count;
			double xs = axisX.Scaling;
			double ys = axisY.Scaling;
			double xt = axisX.Translation;
			double yt = axisY.Translation;
			// The cache gets the same scale and translation that feed the drawing matrix below, so
			// its stored coordinates match what is painted.
			cache.setScaling(_inverted, xs, ys, xt, yt);

			// draw functions:
			cd.FunctionsList.Draw(g);

			// enable MultiRow only if no stacked applied:
			bool multirow = m_group.Bar.MultiRow;

			if (seriesNum > 0)
			{
				// draw trends, if any:
				cd.TrendsList.Draw(g, m_group);

				// prepare 
				MatrixD matrix = getNewMatrixD(xs, ys, xt, yt);

				Pen _ownerOutlinePen = new Pen(_outlineColor);	// fresh pen for outlining
				Brush _ownerFillBrush = null;

				bool Is3d = m_plotarea.m_view3d.Is3D && m_group.Use3D;
				// MultiRow only takes effect for unstacked groups drawn in 3D; otherwise it is
				// turned off here.
				multirow = multirow && Is3d && !stacked;

				// In 3D, mixed stacking of negative and positive values is always on, whatever the
				// Bar setting says.
				bool mixedStackedValues = _mixedStackedValues || Is3d;

				// evaluate all values:
				barPointList valueList = new barPointList(cd);
				// After stacking, the code below treats each value's yval as a running total: a
				// segment's height is its total minus the previous one, and the last entry is the
				// column total.
				if (stacked)
					valueList.stackValues(mixedStackedValues, is100percent);

				cache.barList = valueList;

				// for lineAt feature:
				bool lineAt = stacked && !Is3d && m_group.Bar.Appearance == BarAppearanceEnum.Normal && m_group.Bar.BarLines;
				bool lineAt_reversed = lineAt && axisY.Reversed;

				// track extremums
				int pointsCount = valueList.Count;
				// Base bar width is the smallest gap between X values times the cluster width; a
				// gap of 1 with ClusterWidth 80 gives 0.8.
				double dxmin = valueList.getMinDX() * _clusterWidth;
				float _clusterOverlap = 0;
				if (!Is3d)
					_clusterOverlap = this._clusterOverlap;

				// handle clustering:
				int _seriesCount = valueList.getSeriesCount();
				if (_seriesCount > 1 && !stacked && !multirow)
				{
					// A cluster of n bars that overlap by fraction o spans n*(1-o)+o bar widths,
					// so the single-bar width divides by that. For example 0.8 over 4 series gives
					// 0.2 with no overlap, and 0.8/2.5 = 0.32 with overlap 0.5.
					dxmin /= (_seriesCount * (1 - _clusterOverlap) + _clusterOverlap);
				}

				bool xLogarithmic = axisX.IsLogarithmic;
				bool yLogarithmic = axisY.IsLogarithmic;

				//select reverse order for 100% of value order on axisY'
				bool isReverseOrder = false;
				bool reverseOrderStacked = false;
				bool cone = m_group.Bar.Appearance == BarAppearanceEnum.Cone || m_group.Bar.Appearance == BarAppearanceEnum.Pyramid;

				// The polygon list is kept on the cache only for 3D or cone shapes; an existing
				// list is reused and emptied.
				if (Is3d || cone)
				{
					if (cache.polyList == null)
						cache.polyList = new IndexedPolyList();
					else
						cache.polyList.Clear();
				}
				if (Is3d)
				{
					isReverseOrder = m_plotarea.m_view3d.IsReverseOrder;
					reverseOrderStacked = m_plotarea.m_view3d.IsReverseOrderStacked(axisY);
				}

				// evaluate DrawDataSeries event
				bool[] userdraw = new bool[seriesNum];
				for (int s = 0; s < seriesNum; s++)
					if (cd[s].HasDraw)
					{
						DrawSeriesEventArgs ddea = new DrawSeriesEventArgs(cd[s], g);
						userdraw[s] = cd[s].OnDraw(ddea);
					}
					else
						userdraw[s] = false;
				bool userDrawDataSeries = _chart.HasDrawDataSeries;
				// When special drawing is enabled, shapes are gathered into this collection and
				// rendered together after the loop instead of being painted one by one.
				SpObjectCollection spList = m_spEnabled ? new SpObjectCollection() : null;
				float coneTop = 0;
				float coneBottom = 0;

				// The loop below changes reverseOrderStacked per value, so the starting setting is
				// kept here and put back at every X position.
				bool reverseOrderStored = reverseOrderStacked;
				for (int p = 0; p < pointsCount; p++)
				{
					int pi;
					// MinValue marks that no stacked total has been seen yet at this X position.
					double xWhole = double.MinValue;
					reverseOrderStacked = reverseOrderStored;
					// In reverse order, X positions are visited from last to first.
					if (isReverseOrder)
						pi = pointsCount - 1 - p;
					else
						pi = p;

					barPointList.xSpec x = valueList._xSpec(pi);
					barPointList.pSpec[] valuesList = x._pSpec();

					bool display = true;
					ChartDataSeries cds = null;
					int realTotalPoints = valuesList.Length;
					int holesCount = 0;

					// evaluate total and check for hole occurances:
					int j;
					// A first pass over the values at this X position counts what can be drawn.
					// ExcludeHoles holes drop out of realTotalPoints, while other holes and hidden
					// series add to holesCount. Unstacked values are each added to the cache sum;
					// in the stacked case only the last running total is kept, and it is added
					// once below.
					for (j = 0; j < realTotalPoints; j++)
					{
						cds = cd.SeriesList[valuesList[j].series];
						display = cds.Display != SeriesDisplayEnum.Hide;
						if (display && cd.IsHole(valuesList[j].yval))
						{
							// need to deal with holes...
							if (cds.Display == SeriesDisplayEnum.ExcludeHoles) // ignore points on hole:
							{
								realTotalPoints--;
							}
							// we will hide only if all points on provided X value are holes
							else
							{
								holesCount++;// total; 
								if (!stacked)
									cache.addToSumAtPointValue(x.X, valuesList[j].yval);
								else
									xWhole = valuesList[j].yval; // added to 'position'
							}
						}
						else
						{
							// added to 'position'
							if (!stacked)
								cache.addToSumAtPointValue(x.X, valuesList[j].yval);
							else
								xWhole = valuesList[j].yval;
						}
						if (!display)
							holesCount++;
					}
					// The position is drawn only if some point remains and not all of them are
					// holes or hidden. For example, three series with one excluded hole and one
					// hidden series give 2 against 1, so it is drawn.
					if (realTotalPoints >= 1 && realTotalPoints != holesCount)
					{
						if (stacked && xWhole > double.MinValue)
							cache.addToSumAtPointValue(x.X, xWhole);

						// recaclulate width if needed:
						double rectw;
						// Stacked and multirow bars are one bar wide; an unstacked cluster widens
						// with the number of points actually present.
						if (stacked || multirow)
							rectw = dxmin;
						else
							rectw = dxmin * (realTotalPoints * (1 - _clusterOverlap) + _clusterOverlap);

						// order of sortedValue determines series from bottom to top
						// order of index is series from top to bottom

						int revOrderCoord = -1;
						bool reverseOrderForCoord = false;
						// With mixed stacking, revOrderCoord becomes the index just before the
						// first non-negative value: -1 if the first value is non-negative, and the
						// last index if none is. For values -3, -1, 2, 5 it is 1, which lies
						// inside the list and sets reverseOrderForCoord.
						if (mixedStackedValues && stacked)
						{
							revOrderCoord = 0;
							for (; revOrderCoord < valuesList.Length; revOrderCoord++)
								if (valuesList[revOrderCoord].yval >= 0)
								{
									revOrderCoord--;
									break;
								}
							if (revOrderCoord == valuesList.Length) revOrderCoord = valuesList.Length - 1;
							reverseOrderForCoord = (revOrderCoord >= 0 && revOrderCoord < valuesList.Length - 1);
						}

						RectangleD rect;
						// The first bar starts at the left edge of the cluster (X - rectw/2). In
						// unstacked reverse order it starts instead at the rightmost slot (X +
						// rectw/2 - dxmin). For X=5, rectw=0.6 and dxmin=0.2 that is 4.7, or 5.1
						// when reversed.
						if (isReverseOrder && !stacked && !multirow)
							rect = new RectangleD(x.X + rectw / 2 - dxmin, 0, dxmin, valuesList[valuesList.Length - 1].yval);
						else
							rect = new RectangleD(x.X - rectw / 2, 0, dxmin, valuesList[0].yval);

						// drawing single bar
						bool firstBar = true;
						for (j = 0; j < valuesList.Length; j++)
						{
							int point;
							if (isReverseOrder && !stacked && !multirow)
								point = valuesList.Length - 1 - j;
							else
							{
								if (stacked)
								{
									if (is100percent)
									{
										point = reverseOrderStacked ? valuesList.Length - 1 - j : j;
									}
									else if (reverseOrderForCoord)
									{
										// With a split at revOrderCoord, the values are taken in
										// two runs. With 4 values and revOrderCoord 1, a stored
										// reverse order visits points 3, 2 and then 0, 1;
										// otherwise it visits 1, 0 and then 2, 3. The reverse flag
										// is set to match each run.
										if (reverseOrderStored)
										{
											if (j < valuesList.Length - (revOrderCoord + 1))
											{
												point = valuesList.Length - 1 - j;
												reverseOrderStacked = true;
											}
											else
											{
												point = j - (valuesList.Length - (revOrderCoord + 1));
												reverseOrderStacked = false;
											}
										}
										else
										{
											if (j <= revOrderCoord)
											{
												point = revOrderCoord - j;
												reverseOrderStacked = true;
											}
											else
											{
												point = j;
												reverseOrderStacked = false;
											}
										}
									}
									else
									{
										// Without a split, the stored order stands when
										// revOrderCoord is -1; when it points at the last value
										// (all values negative), the order is flipped.
										if (revOrderCoord < 0) reverseOrderStacked = reverseOrderStored;
										else reverseOrderStacked = !reverseOrderStored;
										point = reverseOrderStacked ? valuesList.Length - 1 - j : j;
									}
								}
								else
								{
									point = j;
								}
							}

							cds = cd.SeriesList[valuesList[point].series];
							display = cds.Display != SeriesDisplayEnum.Hide;
							if (display)
							{
								// Series drawn by their own handler are not painted here.
								if (userdraw[valuesList[point].series])
									display = false;
							}
							if (display)
							{
								// Holes, and duplicate points in unstacked mode, are not painted.
								// ExcludeHoles jumps to the next value before the rectangle moves,
								// so the remaining unstacked bars close up without a gap.
								if (cd.IsHole(valuesList[point].yval) || (valuesList[point].dupl && !stacked))
								{
									if (cds.Display == SeriesDisplayEnum.ExcludeHoles)
										continue;
									display = false;
								}
							}
							if (stacked) 
							{
								if (is100percent)
								{
									// For 100% stacking, the last running total is the column
									// total. With totals 2, 5, 10, point 1 spans 0.2 to 0.5,
									// giving height 0.3 at Y 0.2. A zero total hides the segment.
									double s_sum = valuesList[valuesList.Length - 1].yval;
									if (s_sum == 0)
									{
										display = false;
									}
									else
									{
										rect.Height = valuesList[point].yval / s_sum;
										if (reverseOrderStacked && point == 0)
											rect.Y = 0;
										else if (point > 0)
										{
											rect.Height -= valuesList[point - 1].yval / s_sum;
											rect.Y = valuesList[point - 1].yval / s_sum;
										}
									}
								}
								else
								{
									rect.Height = valuesList[point].yval;
									// A segment's height is its running total minus the previous
									// one, starting at that previous total. The first value, and
									// the first value past the split, start a fresh stack from
									// zero when reversed; otherwise Y carries over from the
									// preceding segment.
									if (reverseOrderStacked && 
										(point == 0 || point == revOrderCoord + 1))
									{
										rect.Y = 0;
									}
									else if (point != 0 && point != revOrderCoord + 1)
									{
										rect.Height -= valuesList[point - 1].yval;
										rect.Y = valuesList[point - 1].yval;
									}
								}
							}
							else
							{
								// Each later unstacked bar steps sideways by its width times (1 -
								// overlap); the first bar keeps the starting rectangle and height.
								if (j > 0)
								{
									if (!multirow)
									{
										if (isReverseOrder)
											rect.X = rect.X - rect.Width * (1 - _clusterOverlap);
										else
											rect.X = rect.X + rect.Width * (1 - _clusterOverlap);
									}
									rect.Height = valuesList[point].yval;
								}
							}

							if (display)
							{
								// evauate data coordinates:
								PointD[] data = new PointD[]{
									new PointD(rect.X, rect.Y),
									new PointD(rect.X + rect.Width, rect.Y + rect.Height)};

								#region check Plot Range:

								// The bar counts as visible when some corner lies within the X
								// range and some corner within the Y range. Both corners are then
								// clamped to the axis limits before mapping.
								bool isVisible = (axisX.Min <= data[0].X && data[0].X <= axisX.Max
												|| axisX.Min <= data[1].X && data[1].X <= axisX.Max)
												&&
												  (axisY.Min <= data[0].Y && data[0].Y <= axisY.Max
												|| axisY.Min <= data[1].Y && data[1].Y <= axisY.Max);

								data[0].X = baseChartUtils.AdjustToLimits(data[0].X, axisX.Min, axisX.Max);
								data[0].Y = baseChartUtils.AdjustToLimits(data[0].Y, axisY.Min, axisY.Max);
								data[1].X = baseChartUtils.AdjustToLimits(data[1].X, axisX.Min, axisX.Max);
								data[1].Y = baseChartUtils.AdjustToLimits(data[1].Y, axisY.Min, axisY.Max);

								#endregion

								// check if to translate for XY-scaling:
								if (xLogarithmic || yLogarithmic)
									data = LogTransform(data, cd.Hole, axisX, axisY);

								// apply transformation graph matrix, device matrix is last
								// it reverses Y axes, Inverted, etc...
								data = matrix.TransformDPointsToDPoints(data);

								// normalize rectangle
								double tmp = 0;
								// The matrix can flip either axis (reversed axes, inverted
								// charts), so the corners are reordered to get a positive width
								// and height.
								if (data[0].X > data[1].X) // swap X
								{
									tmp = data[0].X; data[0].X = data[1].X; data[1].X = tmp;
								}
								if (data[0].Y > data[1].Y) // swap Y
								{
									tmp = data[0].Y; data[0].Y = data[1].Y; data[1].Y = tmp;
								}

								RectangleD rectValues = new RectangleD(data[0].X, data[0].Y,
													data[1].X - data[0].X, data[1].Y - data[0].Y);
								RectangleF whole = rectValues.ToRectangleF();
								if (isVisible)
								{
									// A visible bar that collapsed to zero size is widened to half
									// a pixel so it still shows.
									if (whole.Width == 0) whole.Width = 0.5f;
									if (whole.Height == 0) whole.Height = 0.5f;
								}

								// Device rectangle before any 3D offset; the 3D branch overwrites
								// it with the shifted one.
								valuesList[point].crect = whole;

								// ==============================================
								// address DrawDataSeries:

								FillStyle fstyle = cds.FillStyle;
								DrawDataSeriesEventArgs e = null;
								// A brush supplied by the DrawDataSeries handler wins. Otherwise a
								// per-point style overrides the series fill. Normal bars get a
								// brush sized to this rectangle, and other shapes get a
								// FillStyleBrush that is sized later to each shape's bounds.
								if (userDrawDataSeries)
								{
									e = new DrawDataSeriesEventArgs(m_groupIndex, valuesList[point].series, whole);
									_chart.OnDrawDataSeries(cds, e);
									if (e.Brush != null)
										_ownerFillBrush = e.Brush;
									else
									{
										PointStyle pstyl = cd.PointStylesList.GetStyle(valuesList[point].series, valuesList[point].point);
										if (pstyl != null) fstyle = pstyl.FillStyle;
										if (m_group.Bar.Appearance == BarAppearanceEnum.Normal)
											_ownerFillBrush = fstyle.GetBrush(whole);
										else
											_ownerFillBrush = new FillStyleBrush(fstyle);
									}
								}
								else
								{
									PointStyle pstyl = cd.PointStylesList.GetStyle(valuesList[point].series, valuesList[point].point);
									if (pstyl != null) fstyle = pstyl.FillStyle;
									if (m_group.Bar.Appearance == BarAppearanceEnum.Normal)
										_ownerFillBrush = fstyle.GetBrush(whole);
									else
										_ownerFillBrush = new FillStyleBrush(fstyle);
								}

								// outline
								if (!_outline)
									_ownerOutlinePen.Color = fstyle.Color1; // providing solid outline color equal in color with main
								else setOutlinePen(ref _ownerOutlinePen, fstyle);
								// cone:
								if ((cone) && (stacked))
								{
									if (stacked)
									{
										PointD rangeTop = new PointD(0, is100percent ? axisY.Max : valuesList[valuesList.Length - 1].yval);
										PointF rangeTopF = matrix.TransformDPointToFPoint(rangeTop);
										PointD rangeBottom = new PointD(0, axisY.Min);
										PointF rangeBottomF = matrix.TransformDPointToFPoint(rangeBottom);
										if (_inverted)
										{
											coneTop = rangeTopF.X;
											coneBottom = rangeBottomF.X;
										}
										else
										{
											coneTop = rangeTopF.Y;
											coneBottom = rangeBottomF.Y;
										}
									}
								}

								// Empty 3D rectangles are skipped. The rest are shifted by this
								// group's depth slot, Num3DGroups - Pos3D - 1; with 3 groups and
								// Pos3D 0 that is two depth steps. In multirow, each bar also gets
								// its own depth row, with a width of ClusterWidth divided by the
								// visible count.
								if (Is3d)
								{
									if(whole.Width > 0 && whole.Height > 0)
									{
										int posn = m_plotarea.Pos3D;
										float pos = m_plotarea.m_view3d.Num3DGroups - posn - 1;
										float clusterWidth = multirow ? _clusterWidth / (realTotalPoints - holesCount) : 1f;
										// modify cluster value for barNr for multirow:
										if (multirow)
										{
											if (m_plotarea.m_view3d.IsReverseOrder)
												pos = posn + (valuesList.Length - 1f - j) / (realTotalPoints - holesCount) + 0.5f * (1 - _clusterWidth) * clusterWidth;
											else
												pos += (valuesList.Length - 1f - j) / (realTotalPoints - holesCount) + 0.5f * (1 - _clusterWidth) * clusterWidth;
										}

										whole.Offset(pos * m_plotarea.m_view3d.DeltaXG, pos * m_plotarea.m_view3d.DeltaYG);
										IndexedPoly[] barpts = null; // paths
										// With special drawing, the 3D shapes are built without
										// pen or brush and only their paths are collected.
										// Otherwise they are painted at once and the cylinder and
										// cone path objects are disposed.
										if (spList != null)
										{
											// sp draw
											if (m_group.Bar.Appearance == BarAppearanceEnum.Cylinder)
											{
												// draw 3d-cylinder
												barpts = m_plotarea.m_view3d.DrawCyl3D(g, null, null, whole, clusterWidth);

												if (barpts != null)
												{
													GraphicsPath gp = barpts[0].GetPath();
													spList.Add(new SpPath(fstyle.AlphaColor1, gp));
													gp = barpts[1].GetPath();
													spList.Add(new SpPath(fstyle.AlphaColor1, gp));
												}
											}
											else if (cone)
											{
												// draw cone
												barpts = m_plotarea.m_view3d.DrawCone3D(g, null, null, whole, clusterWidth, coneTop, coneBottom,
													m_group.Bar.Appearance == BarAppearanceEnum.Pyramid, axisY.Reversed);
												if (barpts != null)
												{
													for (int b = 0; b < barpts.Length; b++)
													{
														GraphicsPath gp = barpts[b].GetPath();
														SpPath spp = new SpPath(fstyle.AlphaColor1, gp);
														spp.ClipRect = plotRect;
														spList.Add(spp);
													}
												}
											}
											else
											{
												// draw 3d-rectangle
												barpts = m_plotarea.m_view3d.DrawBar3D(g, null, null, whole, firstBar, clusterWidth);
												for (int b = 0; b < barpts.Length; b++)
												{
													GraphicsPath gp = new GraphicsPath();
													gp.AddPolygon(barpts[b].pts);
													spList.Add(new SpPath(fstyle.AlphaColor1, gp));
												}
											}
										}
										else if (m_group.Bar.Appearance == BarAppearanceEnum.Cylinder)
										{
											// draw 3d-cylinder
											barpts = m_plotarea.m_view3d.DrawCyl3D(g, _ownerOutlinePen, _ownerFillBrush, whole, clusterWidth);
											if (barpts != null)
											{
												foreach (IndexedPoly poly in barpts)
													((PathPoly)poly).Dispose();
											}
										}
										else if (cone)
										{
											// draw cone
											barpts = m_plotarea.m_view3d.DrawCone3D(g, _ownerOutlinePen, _ownerFillBrush, whole, clusterWidth, coneTop, coneBottom,
												m_group.Bar.Appearance == BarAppearanceEnum.Pyramid, axisY.Reversed);
											if (barpts != null)
											{
												foreach (IndexedPoly poly in barpts)
													((PathPoly)poly).Dispose();
											}
										}
										else
										{
											// draw 3d-rectangle
											SolidBrush b = new SolidBrush(fstyle.AlphaColor1);
											barpts = m_plotarea.m_view3d.DrawBar3D(g, _ownerOutlinePen, b, whole, firstBar, clusterWidth);
											b.Dispose();
										}
										// Each polygon is tagged with its series and point. In
										// multirow, dist = -(series*pointsCount ± point) sets the
										// later sort order; series 2, point 3 of 10 points gives
										// -23, or -17 in reverse.
										if (barpts != null)
										{
											for (int b = 0; b < barpts.Length; b++)
											{
												barpts[b]._series = valuesList[point].series;
												barpts[b]._point = valuesList[point].point;
												if (multirow)
													barpts[b].dist = -(barpts[b]._series * pointsCount + barpts[b]._point * (isReverseOrder ? -1 : 1));
											}
											cache.polyList.AddRange(barpts);

											if (multirow && m_group.Bar.Appearance == BarAppearanceEnum.Normal)
											{
												// In multirow with normal appearance, the shifted
												// bar rectangle itself is added as a closed polygon
												// sharing the depth key of the body polygons.
												IndexedPoly right = new IndexedPoly(
													valuesList[point].series,
													valuesList[point].point,
													new PointF[]{
														new PointF(whole.X, whole.Y),
														new PointF(whole.Right, whole.Y),
														new PointF(whole.Right, whole.Bottom),
														new PointF(whole.Left, whole.Bottom),
														new PointF(whole.X, whole.Y) });
												right.dist = -(barpts[1]._series * pointsCount + barpts[1]._point * (isReverseOrder ? -1 : 1));
												cache.polyList.Add(right);
											}
										}
										// The stored rectangle now includes the depth offset.
										valuesList[point].crect = whole;
									}
								}

								IndexedPoly conePoly = null;
								// Special drawing collects a rectangle path for 3D normal bars, a
								// clipped flat-cone path for cones, or a plain rectangle
								// otherwise.
								if (spList != null)
								{
									if (Is3d)
									{
										// add 3d appearance:
										if (m_group.Bar.Appearance == BarAppearanceEnum.Normal)
										{
											GraphicsPath gp = new GraphicsPath();
											gp.AddRectangle(whole);
											spList.Add(new SpPath(fstyle.AlphaColor1, gp));
										}
									}
									else if (cone)
									{
										conePoly = DrawFlatCone(g, whole, null, null, stacked, axisY.Reversed, coneTop, coneBottom);
										SpPath spp = new SpPath(fstyle.AlphaColor1, conePoly.GetPath());
										spp.ClipRect = plotRect;
										spList.Add(spp);
									}
									else
									{
										spList.Add(new SpRect(fstyle.AlphaColor1, whole));
									}
								}
								else if (!Is3d || m_group.Bar.Appearance == BarAppearanceEnum.Normal)
								{
									if (cone)
									{
										conePoly = DrawFlatCone(g, whole, _ownerOutlinePen, _ownerFillBrush, stacked, axisY.Reversed, coneTop, coneBottom);
									}
									else
									{
										if (_ownerFillBrush != null)
										{
											// A FillStyleBrush must be turned into a real brush
											// sized to this rectangle before filling.
											if (_ownerFillBrush is FillStyleBrush)
												g.FillRectangle(((FillStyleBrush)_ownerFillBrush).GetBrush(whole), whole);
											else
												g.FillRectangle(_ownerFillBrush, whole);
										}
										g.DrawRectangle(_ownerOutlinePen, whole.X, whole.Y, whole.Width, whole.Height);
									}
								}
								if (conePoly != null)
								{
									conePoly._series = valuesList[point].series;
									conePoly._point = valuesList[point].point;
									cache.polyList.Add(conePoly);
								}
								// memory cleanup
								if (e != null)
									e.Dispose();
							}
						}
					}

					// draw line at:
					if (lineAt && pi != 0)
					{
						for (int s = 0; s < seriesNum; s++)
						{
							// acquire previous:
							int s_index = s;
							int s_index_previous = isReverseOrder ? pi + 1 : pi - 1;

							// providing one plane effect for lines:
							RectangleF frectCurrent = cache.getRectFromDataIndex(s_index, pi);
							RectangleF frectPrevious = cache.getRectFromDataIndex(s_index, s_index_previous);

							// turn to lines:
							int ds = -1;
							// If the series has no rectangle here, lower series indexes are
							// searched first and then higher ones. The rectangle found is
							// flattened to one edge, chosen by the search direction and axis
							// reversal. Unreversed and not inverted, a lower series keeps its top
							// edge and a higher one its bottom edge, so the line meets the stack
							// boundary.
							while (frectCurrent == RectangleF.Empty && (s_index + ds >= 0 && s_index + ds < seriesNum))
							{
								frectCurrent = cache.getRectFromDataIndex(s_index + ds, pi);
								if (frectCurrent != RectangleF.Empty)
								{
									if (_inverted)
									{
										if ((ds < 0) != lineAt_reversed)
											frectCurrent.X = frectCurrent.Right;
										frectCurrent.Width = 0;
									}
									else
									{
										if ((ds > 0) != lineAt_reversed)
											frectCurrent.Y = frectCurrent.Bottom;
										frectCurrent.Height = 0;
									}
								}
								ds--;
							}
							if (frectCurrent == RectangleF.Empty)
							{
								ds = 1;
								while (frectCurrent == RectangleF.Empty && (s_index + ds >= 0 && s_index + ds < seriesNum))
								{
									frectCurrent = cache.getRectFromDataIndex(s_index + ds, pi);
									if (frectCurrent != RectangleF.Empty)
									{
										if (_inverted)
										{
											if ((ds < 0) != lineAt_reversed)
												frectCurrent.X = frectCurrent.Right;
											frectCurrent.Width = 0;
										}
										else
										{
											if ((ds > 0) != lineAt_reversed)
												frectCurrent.Y = frectCurrent.Bottom;
											frectCurrent.Height = 0;
										}
									}
									ds++;
								}
							}

							// the same for rframePrevious;
							ds = -1;
							// The neighbouring position is searched and flattened with the same
							// rules.
							while (frectPrevious == RectangleF.Empty && (s_index + ds >= 0 && s_index + ds < seriesNum))
							{
								frectPrevious = cache.getRectFromDataIndex(s_index + ds, s_index_previous);
								if (frectPrevious != RectangleF.Empty)
								{
									if (_inverted)
									{
										if ((ds < 0) != lineAt_reversed)
											frectPrevious.X = frectPrevious.Right;
										frectPrevious.Width = 0;
									}
									else
									{
										if ((ds > 0) != lineAt_reversed)
											frectPrevious.Y = frectPrevious.Bottom;
										frectPrevious.Height = 0;
									}
								}
								ds--;
							}
							if (frectPrevious == RectangleF.Empty)
							{
								ds = 1;
								while (frectPrevious == RectangleF.Empty && (s_index + ds >= 0 && s_index + ds < seriesNum))
								{
									frectPrevious = cache.getRectFromDataIndex(s_index + ds, s_index_previous);
									if (frectPrevious != RectangleF.Empty)
									{
										if (_inverted)
										{
											if ((ds < 0) != lineAt_reversed)
												frectPrevious.X = frectPrevious.Right;
											frectPrevious.Width = 0;
										}
										else
										{
											if ((ds > 0) != lineAt_reversed)
												frectPrevious.Y = frectPrevious.Bottom;
											frectPrevious.Height = 0;
										}
									}
									ds++;
								}
							}


							// Two round-capped lines join the facing edges of the two bars, one
							// along each end. If the neighbour lies on the far side, the edges
							// swap, so the lines never cross a bar. An empty BarLineColor falls
							// back to the outline colour.
							if (frectCurrent != RectangleF.Empty && frectPrevious != RectangleF.Empty)
							{
								int l = m_group.Bar.BarLineThickness;
								Color color = m_group.Bar.BarLineColor;
								if (color == Color.Empty)
									color = _outlineColor;
								using (Pen p1 = new Pen(color, l))
								{
									p1.StartCap = p1.EndCap = LineCap.Round;
									if (_inverted)
									{
										PointF position = new PointF(frectPrevious.Left, frectPrevious.Top);
										PointF start = new PointF(frectCurrent.Left, frectCurrent.Bottom);
										if (position.Y < start.Y)
										{
											position.Y = frectPrevious.Bottom;
											start.Y = frectCurrent.Top;
										}
										g.DrawLine(p1, position, start);
										position.X = frectPrevious.Right;
										start.X = frectCurrent.Right;
										g.DrawLine(p1, position, start);
									}
									else
									{
										PointF position = new PointF(frectPrevious.Right, frectPrevious.Top);
										PointF start = new PointF(frectCurrent.Left, frectCurrent.Top);
										if (position.X > start.X)
										{
											position.X = frectPrevious.Left;
											start.X = frectCurrent.Right;
										}
										g.DrawLine(p1, position, start);
										position.Y = frectPrevious.Bottom;
										start.Y = frectCurrent.Bottom;
										g.DrawLine(p1, position, start);
									}
								}
							}
						}
					}
				}

				// 3D polygons are reordered for drawing: multirow ones are sorted (their dist keys
				// are set only in multirow mode), and all others are reversed.
				if (Is3d) // 3d Bug workaround 
				{
					if (multirow) cache.polyList.Sort();
					else cache.polyList.Reverse();
				}

				// dispose:		
				_ownerOutlinePen.Dispose();
				matrix.Dispose();
				// Collected shapes are rendered in one pass after every bar is built, with shadows
				// disabled in 3D.
				if (spList != null)
				{
					if (Is3d)
						_sp.DrawCollection(g, spList, _sp.World, DrawOptions.DisableShadow);
					else
						_sp.DrawCollection(g, spList);
					spList.Dispose();
				}
				// evaluate PostDrawSeries event
				for (int s = 0; s < seriesNum; s++)
					if (cd[s].HasPostDraw && !userdraw[s])
					{
						PostDrawSeriesEventArgs pdsea = new PostDrawSeriesEventArgs(cd[s], g);
						cd[s].OnPostDraw(pdsea);
					}
			}
			else
			{
				// following will provide proper logic for bars and DeltaXG value resulting in 0:
				cache.setScaling(_inverted, axisX.Scaling, axisY.Scaling, axisX.Translation, axisY.Translation);
			}

			// restore original clip region (for legend...)
			g.SetClip(plotRect);

			// draw trends, if any:
			cd.TrendsList.Draw(g, m_group, true);
			// draw limits, if any:
			cd.FunctionsList.Draw(g, true);
			
			g.Restore(state);
		}

		/// <summary>
		/// Builds a flat cone or pyramid inside rf and paints it if a pen or brush is given.
		/// Stacked segments become trapezoids whose width at each end is the fraction of the way
		/// from top to bottom: with top 100, bottom 300, rf from 150 to 250 and width 40, the ends
		/// are 10 and 30 wide. Unstacked bars become triangles with the apex at the value end.
		/// </summary>
		private IndexedPoly DrawFlatCone(Graphics g, RectangleF rf, Pen pen, Brush brush, bool stacked, bool reversed, float top, float bottom)
		{
			PointF[] pts = null;
			if (stacked)
			{
				// Four corners plus a closing copy of the first point.
				pts = new PointF[5];
				if (_inverted)
				{
					float halfOfDistance = 0.5f * rf.Height;
					float rectCenter = rf.Top + halfOfDistance;
					float left = (rf.Left - top) / (bottom - top);
					float right = (rf.Right - top) / (bottom - top);
					if (reversed)
					{
						pts[0] = new PointF(rf.Left, rectCenter + halfOfDistance * left);
						pts[1] = new PointF(rf.Left, rectCenter - halfOfDistance * left);
						pts[2] = new PointF(rf.Right, rectCenter - halfOfDistance * right);
						pts[3] = new PointF(rf.Right, rectCenter + halfOfDistance * right);
					}
					else
					{
						pts[0] = new PointF(rf.Left, rectCenter + halfOfDistance * left);
						pts[1] = new PointF(rf.Left, rectCenter - halfOfDistance * left);
						pts[2] = new PointF(rf.Right, rectCenter - halfOfDistance * right);
						pts[3] = new PointF(rf.Right, rectCenter + halfOfDistance * right);
					}
				}
				else
				{
					float halfOfDistance = 0.5f * rf.Width;
					float rectCenter = rf.Left + halfOfDistance;
					float top1 = (rf.Top - top) / (bottom - top);
					float bottom1 = (rf.Bottom - top) / (bottom - top);
					if (reversed)
					{
						pts[0] = new PointF(rectCenter - halfOfDistance * top1, rf.Top);
						pts[1] = new PointF(rectCenter + halfOfDistance * top1, rf.Top);
						pts[2] = new PointF(rectCenter + halfOfDistance * bottom1, rf.Bottom);
						pts[3] = new PointF(rectCenter - halfOfDistance * bottom1, rf.Bottom);
					}
					else
					{
						pts[0] = new PointF(rectCenter - halfOfDistance * top1, rf.Top);
						pts[1] = new PointF(rectCenter + halfOfDistance * top1, rf.Top);
						pts[2] = new PointF(rectCenter + halfOfDistance * bottom1, rf.Bottom);
						pts[3] = new PointF(rectCenter - halfOfDistance * bottom1, rf.Bottom);
					}
				}
			}
			else
			{
				// Three corners plus a closing copy of the first point.
				pts = new PointF[4];
				if (_inverted)
				{
					if (reversed)
					{
						// Inverted and reversed: the apex sits at the left middle and the base on
						// the right edge; unreversed, the apex sits at the right middle and the
						// base on the left edge.
						pts[0] = new PointF(rf.Left, rf.Top + 0.5f * rf.Height);
						pts[1] = new PointF(rf.Right, rf.Top);
						pts[2] = new PointF(rf.Right, rf.Bottom);
					}
					else
					{
						pts[0] = new PointF(rf.Left, rf.Top);
						pts[1] = new PointF(rf.Right, rf.Top + 0.5f * rf.Height);
						pts[2] = new PointF(rf.Left, rf.Bottom);
					}
				}
				else
				{
					// Not inverted: a reversed axis puts the base on top and the apex at the
					// bottom middle; otherwise the base is at the bottom and the apex at the top
					// middle.
					if (reversed)
					{
						pts[0] = new PointF(rf.Left, rf.Top);
						pts[1] = new PointF(rf.Right, rf.Top);
						pts[2] = new PointF(rf.Left + 0.5f * rf.Width, rf.Bottom);
					}
					else
					{
						pts[0] = new PointF(rf.Left, rf.Bottom);
						pts[1] = new PointF(rf.Left + 0.5f * rf.Width, rf.Top);
						pts[2] = new PointF(rf.Right, rf.Bottom);
					}
				}
			}
			// Closes the outline by repeating the first corner in the last slot.
			pts[pts.Length - 1] = pts[0];
			// A FillStyleBrush is sized to the polygon's bounds, not to the whole rectangle.
			if (brush != null && brush is FillStyleBrush)
				brush = ((FillStyleBrush)brush).GetBrush (PointD.GetBounds(pts));
		 	if (brush != null)
				g.FillPolygon(brush, pts);
			if (pen != null)
				g.DrawPolygon(pen, pts);
			// The points are returned wrapped as a polygon so the caller can tag them and keep
			// them in the cache; with a null pen and brush, nothing is painted.
			return new IndexedPoly2(pts);
		}
	}
}

/*
 * Lays out and draws a chart group's series as pies or doughnuts, one pie per point index, or as
 * concentric rings at a single position when the group is stacked. DrawData finds the largest
 * point count and slice offset, then asks pieLayout for the pie size, grid and gaps. For each pie
 * it sums the positive non-hole values, sweeps each slice in proportion to its value, and records
 * centers, radii and slice angles in a pieCache stored on the group. In 2D, slices are filled at
 * once, with DonutClip cutting out the hole, or queued in a visual-effects collection. In 3D they
 * are gathered as IndexedPie items, turned into sorted side polygons, and drawn before the
 * flattened tops.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Chart
{
	#region PieLayer

	/// <summary>
	/// The PiePlot class draws the data of a ChartGroup
	/// as pie or doughnut charts.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	internal class PiePlot : c1DataDraw
	{
		// Declarations
		private const int m_rectMargin = 5; // Size in pixels of blank space around rect drawable area
		
		public PiePlot(C1.Win.C1Chart.ChartPlot plotarea, C1.Win.C1Chart.ChartGroup group): base(plotarea, group)
		{
		}

		#region private functions

		/// <summary>
		/// Start angle in degrees. DrawData subtracts it from each slice's running angle before
		/// drawing and caching.
		/// </summary>
		private int _start
		{
			get
			{
				return m_group.Pie.Start;
			}
		}

		/// <summary>
		/// Seeds maxOffset in DrawData, so it sets a minimum inset applied to every non-stacked
		/// pie.
		/// </summary>
		private int _otherOffset
		{
			get
			{
				return m_group.Pie.OtherOffset;
			}
		}

		/// <summary>
		/// Percentage of the outer size kept as the doughnut hole. With 200 px width and 40, the
		/// hole is 200 - 2*60 = 80 px wide.
		/// </summary>
		private int _innerRadius
		{
			get
			{
				return m_group.Pie.InnerRadius;
			}
		}

		/// <summary>
		/// Calculates the optimal number of pie rows, number of pie columns, and radius of the pies.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="nPies">Number of pies.</param>
		/// <param name="r">Pie area.</param>
		/// <param name="labPadding">Padding between pie and value label for the pie.</param>
		/// <param name="labRect">Value label rectangle for the pie.</param>
		/// <param name="nRows">Number of rows of pies.</param>
		/// <param name="nCols">Number of columns of pies.</param>
		/// <param name="gap">Gap size between two pies.</param>
		/// <returns>A value for pie radius.</returns>
		private int pieLayout(Graphics g, int nPies, Rectangle r, int labPadding,
			out Rectangle labRect, out int nRows, out int nCols, out Size gap)
		{
			// These defaults describe one row holding every pie and are returned unchanged when
			// there is nothing to lay out.
			labRect = Rectangle.Empty;
			gap = Size.Empty;
			nCols = nPies;
			nRows = 1;

			if (nPies < 1)
				return 0;

			if ((r.Height <= 0) || (r.Width <= 0))
				return 0;

			bool vertLabel = _chartarea.AxisX.isVertical;
			bool stacked = m_group._isStacked;

			int rpie = 0; // pie radius
			Size rpieSize; // pie outer rect size

			// Tries each column count i, with nr = (nPies+i-1)/i rows. The cell's square side is
			// min(width, height) after subtracting label space along the axis the x axis runs on.
			// The strict comparison keeps the smallest column count among equal sizes.
			for (int i = 1; i <= nPies; i ++)
			{
				int nr = intDiv((nPies + i - 1), i);
				int width = intDiv(r.Width, i);
				int height = intDiv(r.Height, nr);
				Size valRect = stacked ? Size.Empty : getPieValueLabelMaxRect(g, new Size(width, height));
				if (!valRect.IsEmpty)
				{
					if(vertLabel) width -= valRect.Width + labPadding;
						else height -= valRect.Height + labPadding;
				}

				if (height < width) width = height;
				if (width > rpie) 
				{
					rpie = width;				
					nCols = i;
					nRows = nr;
					labRect.Size = valRect;
				}
			}

			// adjust gaps (prefer evenly sizes gaps to increased radius)
			rpieSize = new Size(intDiv(r.Width, nCols), intDiv(r.Height, nRows));
			// The side is recomputed from the chosen grid without the label deduction. gap then
			// holds the leftover space. Example: 600x300 with 3 columns and 2 rows gives cells of
			// 200x150, side 150, and gaps of 150 wide and 0 high.
			rpie = (rpieSize.Width < rpieSize.Height) ? rpieSize.Width : rpieSize.Height;
			gap = r.Size;
			gap.Width -= nCols * rpie;
			gap.Height -= nRows * rpie;

			if (!labRect.Size.IsEmpty)
			{
				// If the labels do not fit in the leftover space, d is negative, so the side
				// shrinks and the freed space is handed back to the other gap. Example: a width
				// gap of -40 over 2 columns gives d = -20, and the height gap grows by 20 per row.
				if (vertLabel)
				{
					gap.Width -= nCols * (labRect.Width + labPadding);
					if (gap.Width < 0) 
					{
						int d = gap.Width / nCols;
						rpie += d;
						gap.Height -= d * nRows;
						gap.Width = 0;
					}
				}
				else
				{
					gap.Height -= nRows * (labRect.Height + labPadding);
					if (gap.Height < 0) 
					{
						int d = gap.Height / nRows;
						rpie += d;
						gap.Width -= d * nCols;
						gap.Height = 0;
					}
				}

				// adjust value label rect offset
				switch (_chartarea.AxisX.Compass)
				{
					// Only one coordinate is set, and its sign gives the label's side relative to
					// the pie. DrawData tests X==0, Y==0 and the sign to place labels and step
					// cells.
					case CompassEnum.North: 
						labRect.Y = -labRect.Height - labPadding/2;
						break;												
					case CompassEnum.South: 
						labRect.Y = rpie + labPadding/2;
						break;												
					case CompassEnum.East: 
						labRect.X = rpie + labPadding/2;
						break;												
					case CompassEnum.West: 
						labRect.X = -labRect.Width - labPadding/2;
						break;
				}
			}


			// Leftover space is split into nCols+1 equal slots, so the outer margins match the
			// spacing between pies. Integer division truncates, for example 150/4 = 37.
			gap.Width /= nCols + 1;
			gap.Height /= nRows + 1;

			return rpie;
		}


		/// <summary>
		/// Returns size of maximum bounding box for AxisX value labels.
		/// </summary>
		/// <param name="g">Graphics object.</param>
		/// <param name="maxSize">Maximum available size.</param>
		/// <returns>Rectangle covering all value labels.</returns>
		private Size getPieValueLabelMaxRect(Graphics g, Size maxSize)
		{
			// Stays empty unless the x axis is visible, annotated with value labels, and has at
			// least one. The width and height maxima may come from different labels.
			Size size = Size.Empty;
			ChartAxis axis = _chartarea.AxisX;
			if (axis.Visible && axis.AnnoMethod == AnnotationMethodEnum.ValueLabels && axis.ValueLabels.Count > 0)
			{
				Graphics gr = null;
				try
				{
					// Uses the caller's Graphics or creates one from the chart, and disposes only
					// one it created. Any exception yields Empty.
					gr = g ?? _chart.CreateGraphics();
					Size lSize = size;
					foreach(ValueLabel vl in axis.ValueLabels)
					{
						string text = vl.Text;
						if (text != null && text.Length > 0)
						{
							Size s = axis.m_ChartStyle.GetContentSize(gr, maxSize, text, null);
							if (s.Width > lSize.Width)
								lSize.Width = s.Width;
							if (s.Height > lSize.Height)
								lSize.Height = s.Height;
						}
					}
					// A zero dimension collapses to Empty, so callers' IsEmpty tests skip label
					// space entirely.
					if (lSize.Width <= 0 || lSize.Height <= 0)
						lSize = Size.Empty;

					size = lSize;

					if (g == null && gr != null)
					{
						gr.Dispose();
						gr = null;
					}
				}
				catch
				{
					if (g == null && gr != null)
					{
						gr.Dispose();
						gr = null;
					}
					size = Size.Empty;
				}
			}
			return size;
		}

		private double dirFactor(double yval)
		{
			// Callers pass -yval, so the sweep is positive, meaning clockwise in GDI+, when
			// Clockwise is set, and negative otherwise.
			return m_group.Pie.Clockwise ? - yval : yval;
		}

		private Rectangle getOffsetRect(Rectangle pdr, int offset, double start, double yval)
		{
			// Shifts the rectangle along the slice bisector by offset*0.5% of the width. Example:
			// width 200 with offset 10 moves it 10 px, and a bisector of 0 degrees gives (10, 0).
			double vx = (start + yval/2) * Math.PI / 180;
			double d = offset * pdr.Width * .005;
			pdr.Offset(asInt(d * Math.Cos(vx)), asInt(d * Math.Sin(vx)));
			return pdr;
		}

		/// <summary>
		/// Excludes donut area from the pd rect by clip logic (pd to be deflated as well).
		/// </summary>
		/// <returns>Current clip region.</returns>
		private Region DonutClip(Graphics g, ref RectangleF pd, int innerRadius)
		{
			// Returns null and leaves the clip unchanged for no hole. Otherwise pd shrinks to
			// innerRadius percent of its size and that ellipse is XORed out of the clip. The
			// caller must restore the returned region afterwards.
			if (innerRadius <= 0)
				return null;

			Region curClip = g.Clip;
			float ix = -pd.Width * .005f * (100 - innerRadius);
			float iy = -pd.Height * .005f * (100 - innerRadius);
			pd = RectangleF.Inflate(pd, ix, iy);
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(pd);
			Region resClip = g.Clip;
			resClip.Xor(path);
			g.Clip = resClip;
			path.Dispose();
			return curClip;
		}

	    #endregion
		
		/// <summary>
		/// Draws the data using a supplied amount of client area
		/// </summary>
        public override void DrawData(Graphics g, Rectangle r)
        {
	        // Cleared first so an early return does not leave a cache from an earlier draw.
	        m_group._plotCache = null;

			if (m_plotarea.Visible)
			{
                // Restored on both exit paths to undo SetClip.
                GraphicsState gs = g.Save();

                bool is3D = false;
                bool gstacked = m_group.Stacked;

                // Preset first
                IndexedPieList lst = null;
                
                // 3D needs both the view and the group to enable it. Elevation is adjusted before
                // any use below.
                is3D = m_plotarea.m_view3d.Is3D && m_group.Use3D;

                if (is3D)
                {
                    lst = new IndexedPieList();
                    m_plotarea.m_view3d.adjustElevation();
                }

                // Clip in plot area rect to avoid drawing outside the area
				Rectangle rect = m_plotarea._rect;
                // Drawing is confined to the plot rectangle shrunk by m_rectMargin.
                m_plotarea.ApplyMargins(ref rect, m_rectMargin);
                g.SetClip(rect);

                // Retrieve XData series
                int j = 0; 
                int i = 0;
                int cols;
                int maxOffset = _otherOffset;
                double yval = 0;

	            ChartData chartData = m_group.ChartData;
	            int nSeries = chartData.SeriesList.Count;
                // i becomes the largest point count among non-excluded series, which is the number
                // of pies. maxOffset becomes the largest series offset.
                foreach(C1.Win.C1Chart.ChartDataSeries cds in chartData.SeriesList)
                {
                    if (cds.Display != SeriesDisplayEnum.Exclude)
                    {
	                    int n = cds.PointData.Length;
	                    if (n > 0)
	                    {
		                    if (n > i) i = n;
							if (cds.Offset > maxOffset)
								maxOffset = cds.Offset;
	                    }
                    }
                }

				// take into account offset factors of point styles
				int m = chartData.PointStylesList.GetMaxOffset();
				// Point styles can raise the offset above any series offset.
				if (m > maxOffset)
					maxOffset = m;

				Size gap = Size.Empty;	
				// Pixels between a pie and its value label.
				int valuePadding = 10;
				Rectangle maxValRect = Rectangle.Empty;

				int nPies = gstacked ? 1 : i; // stacked rings share a single pie position

				int innerRadius = _innerRadius;
				// j receives the row count and cols the column count.
				int radius = pieLayout(g, nPies, rect, valuePadding, out maxValRect, out j, out cols, out gap);

				// No pies or an empty rectangle yields zero.
				if (radius <= 0)
                {
					g.Restore (gs);
                    return;
                }

				bool hasValLabels = !maxValRect.Size.IsEmpty;
				// radius holds the side of the square pie rectangle, not half of it.
				Rectangle pieOuterRect = new Rectangle(rect.X, rect.Y, radius, radius);
				
				Rectangle stackedPieRect = Rectangle.Empty;

				float lastCenterY = 0;

				// The cache is sized by rows, columns, series count and point count, and is
				// exposed on the group for later lookups.
				pieCache cache = new pieCache(m_plotarea, m_group, asRectF(rect), j, cols, nSeries, i);
				m_group._plotCache = cache;

				bool hasDrawDataSeries = _chart.HasDrawDataSeries;
				
				// When effects are enabled, slices and polygons are queued here and drawn together
				// at the end instead of directly.
				C1.Util.VisualEffects.SpObjectCollection spCollection = m_spEnabled ?
					new C1.Util.VisualEffects.SpObjectCollection() : null;
				for (int pie = 0; pie < i; pie++)
				{
					// Points past a series' length count as holes. Only positive non-hole values
					// add to the total, so negatives and holes get no slice.
					double total = 0;
					int s = 0;
					foreach(C1.Win.C1Chart.ChartDataSeries cds in chartData.SeriesList)
					{
						if (cds.Display != SeriesDisplayEnum.Exclude)
						{
							int np = cds.PointData.Length;
							if (np > 0) 
							{
								if (pie < np)
									yval = cds.Y.GetElementAsDouble(pie);
								else
									yval = chartData.Hole;
								if (!cds.IsHole(yval) && yval > 0) 
									total += yval;
								s++;
							}
						}
					}
					cache.addToSumAtPointValue(pie, total);

					double start = 0;
					s = 0;
					Rectangle thisRect = pieOuterRect;
					if (gstacked)
					{
						// Ring k is shrunk by k*radius*(1-inner%)/(2i) per side. Example: radius
						// 200, i=4, no hole gives sides of 200, 150, 100 and 50. In 3D the hole is
						// ignored for this spacing.
						int r_slice = is3D ? 0 : innerRadius;
						double r_cur = (double)pie * radius * (1 - 0.01 * r_slice) / (2.0 * i);
						thisRect.Inflate((int)-r_cur, (int)-r_cur);
						thisRect.X += gap.Width;
						thisRect.Y += gap.Height;
						if (pie == 0)
						    stackedPieRect = thisRect;
					}
					else
					{
						// A cell step is the side plus the gap, plus label size and padding when
						// labels sit beside (X≠0) or above or below (Y≠0). A negative label offset
						// (North or West) shifts the pie past the label.
						Size pieInterval = new Size(radius + gap.Width + (maxValRect.X != 0 ? maxValRect.Width + valuePadding : 0), 
													radius + gap.Height + (maxValRect.Y != 0 ? maxValRect.Height + valuePadding : 0));
					    thisRect.X += (pie % cols) * pieInterval.Width + gap.Width - (maxValRect.X < 0 ? maxValRect.X - valuePadding : 0);
					    thisRect.Y += (pie / cols) * pieInterval.Height + gap.Height - (maxValRect.Y < 0 ? maxValRect.Y - valuePadding : 0);
					    // Leaves radius/20 per side. Example: 200 becomes 180.
					    thisRect.Inflate(intDiv(-radius, 20), intDiv(-radius, 20));
					}

					// Centers are recorded before the offset inset, which shrinks the rectangle
					// symmetrically.
					cache.m_centers[pie].X = thisRect.X + thisRect.Width / 2;
					cache.m_centers[pie].Y = thisRect.Y + thisRect.Height / 2;

					// Each pie draws the value label with the same index, below or above when X==0
					// and beside when Y==0.
					if (!gstacked && hasValLabels)
					{
						Rectangle vlabRect = thisRect;
						if (maxValRect.X == 0)
						{
							vlabRect.Y += maxValRect.Y > 0 ? thisRect.Height + valuePadding/2 : maxValRect.Y - valuePadding/2;
							vlabRect.Height = maxValRect.Height;
						}
						else if (maxValRect.Y == 0)
						{
							vlabRect.X += maxValRect.X > 0 ? thisRect.Width + valuePadding/2 : maxValRect.X - valuePadding/2;
							vlabRect.Width = maxValRect.Width;
						}
						ChartAxis axis = _chartarea.AxisX;
						if (axis.ValueLabels.Count > pie)
						{
							ValueLabel vl = axis.ValueLabels[pie];
							if (vl != null && !string.IsNullOrEmpty(vl.Text))
								axis.Style.DrawContent(g, vlabRect, vl.Text, null);
						}
					}

					int inset = maxOffset;
					if (inset > 0 && !gstacked)
					{
						// The inset keeps exploded slices inside the cell. It equals the shift
						// getOffsetRect gives for maxOffset. Example: width 180 and offset 20 give
						// di = 15, leaving 150, and 20*150*0.005 = 15.
						int di = asInt(thisRect.Width *.5 * ((double)inset / (inset+100)));
						thisRect.Inflate(-di, -di);
					}

					// Stacked rings each keep their own radius, while separate pies share one.
					if (gstacked)
							cache.setPointRadius(pie, half(thisRect.Width));
					else
						cache.setRadius(half(thisRect.Width));

					s = 0;
					foreach(C1.Win.C1Chart.ChartDataSeries cds in chartData.SeriesList)
					{
						if (cds.Display != SeriesDisplayEnum.Exclude)
						{
							int np = cds.PointData.Length;
							if (np > 0) 
							{
								if (pie < np)
									yval = cds.Y.GetElementAsDouble(pie);
								else
									yval = chartData.Hole;
								if (!chartData.IsHole(yval) && yval > 0 && total != 0) 
								{
									// Each slice takes its share of 360. The last series in the
									// list takes whatever remains, for example 360 - 270 = 90
									// after three slices. This closes the pie exactly whichever
									// direction is set.
									if (s < nSeries - 1)
										yval = yval * 360 / total;
									else 
										yval = 360 + dirFactor(start); // for last series side of the pie is not visible

									Brush brush = null;
									Pen pen = null;
									// Angles are relative to the configured start.
									double tempStart = start - _start;
									Rectangle slice = thisRect;
									PointStyle pst = chartData.PointStylesList.GetStyle(s,pie);
									// A point style overrides the series offset and, further down,
									// the series fill.
									int po = (pst != null) ? pst.Offset : cds.Offset;
									// Only non-stacked slices explode. In 3D the vertical shift is
									// scaled by sin(elevation), and cache slices are recorded
									// later after projection.
									if (po > 0 && !gstacked) 
									{
										slice = getOffsetRect(thisRect, po, tempStart, dirFactor(-yval));
										if (is3D)
										{
											float dy = (float)(thisRect.Y - slice.Y);
											dy = (float)(Math.Sin(m_plotarea.m_view3d.Elevation * Math.PI / 180.0) * dy);
											slice.Y = (int)(thisRect.Y - dy);
										}
										else
										    cache.setSlice(s, pie, slice.X + half(slice.Width), slice.Y + half(slice.Height), tempStart, dirFactor(-yval));
									}
									else if (!is3D)
										cache.setSlice(s, pie, thisRect.X + half(thisRect.Width), thisRect.Y + half(thisRect.Height), tempStart, dirFactor(-yval));

									RectangleF sf = new RectangleF(slice.X, slice.Y, slice.Width, slice.Height);

									// Event args exist only when DrawDataSeries handlers do. In 2D
									// the handler may supply the brush.
									DrawDataSeriesEventArgs e = null;
									if (hasDrawDataSeries)
									{
										e = new DrawDataSeriesEventArgs(
											m_groupIndex,
											s,
											sf
											);
									}
									// Other display modes leave the brush and pen null, so nothing
									// is painted, but the angle still advances.
									if (cds.Display == C1.Win.C1Chart.SeriesDisplayEnum.Show ||
										cds.Display == SeriesDisplayEnum.ExcludeHoles)
									{
										if (!is3D && hasDrawDataSeries)
											_chart.OnDrawDataSeries(cds, e);
										if (e != null && e.Brush != null)
											brush = e.Brush;
										else if(pst != null)
											brush = pst.FillStyle.GetBrush(sf);
										else
											brush = cds.FillStyle.GetBrush(sf);

										// Without an outline, the pen is made from the fill brush
										// so edges blend in.
										if (_outline)
										{
											setOutlinePen(ref pen, cds.FillStyle);
										}
										else
											pen = new Pen(brush);
									}

									if (is3D)
										lst.Add(new IndexedPie(s, pie, pen, brush, slice, (float)tempStart, (float)dirFactor(-yval), innerRadius));
									else if (spCollection != null)
									{
										Color clr = getBrushColor(brush);
										if (innerRadius > 0 && !gstacked)
										{
											float ix = -(float)(slice.Width * .005 * (100 - innerRadius));
											float iy = -(float)(slice.Height * .005 * (100 - innerRadius));
											RectangleF sfi = RectangleF.Inflate(sf, ix, iy);
											spCollection.Add(new C1.Util.VisualEffects.SpDoughnut(
												clr, sf, sfi, (float)tempStart, (float)dirFactor(-yval)));
										}
										else
											spCollection.Add(new C1.Util.VisualEffects.SpPie(clr, sf, (float)tempStart, (float)dirFactor(-yval)));
									}
									else
									{
										Region resetClipTo = null;
										RectangleF doughnutSlice = sf;

										// Stacked rings all cut the hole from ring 0's rectangle,
										// so every ring shares one hole.
										if (innerRadius > 0)
										{
											if (gstacked)
												doughnutSlice = stackedPieRect;
											resetClipTo = DonutClip(g, ref doughnutSlice, innerRadius);
										}
										if (brush != null)
											g.FillPie(brush, slice, (float)tempStart, (float)dirFactor(-yval));
										if (pen != null)
											g.DrawPie(pen, slice, (float)tempStart, (float)dirFactor(-yval));
										if (resetClipTo != null)
										{
											// The XOR region is disposed after restoring the clip.
											// The inner arc is then drawn because the clip removed
											// the pie's inner edge.
											Region rgn = g.Clip;
											g.Clip = resetClipTo;
											rgn.Dispose();

											if (pen != null)
												g.DrawArc(pen, doughnutSlice, (float)tempStart, (float)dirFactor(-yval));
										}
									}
									
									// Carries the signed sweep to the next slice's start.
									start += dirFactor(-yval);
									// In 2D, per-slice objects are released here. In 3D the pen
									// lives in the IndexedPie until the tops are drawn.
									if (lst == null)
									{
										if (pen != null)
											pen.Dispose();
										if (brush != null && e != null)
											e.Dispose();
									}
								}
								else
									cache.setSlice(s, pie, chartData.Hole, chartData.Hole, 0, 0);
							}
						}
						// Counts every series, excluded ones too, so s matches SeriesList
						// positions and point style lookups.
						s++;
					}

					// got to be sure that 3D list is just filled by current pie
					if (lst != null)
					{
						// The side depth is the view's Depth as a percent of width times
						// cos(elevation), and the top ellipse height is sin(elevation) times the
						// height. Example: 200x200 at 30 degrees with Depth 20 gives about 34.6 +
						// 100, with fact 1 and dy of about 32.7.
						float depth = (float)(m_plotarea.m_view3d.Depth * thisRect.Width / 100 * Math.Cos(m_plotarea.m_view3d.Elevation * Math.PI / 180.0));
						float h = (float)(Math.Sin(m_plotarea.m_view3d.Elevation * Math.PI / 180.0) * thisRect.Height);
						float pieHeight = h + depth;
						float fact = 1;
						if (pieHeight > thisRect.Height)
						{
							fact = thisRect.Height / pieHeight;
							depth *= fact;	pieHeight *= fact;
						}
						float dy = (thisRect.Height - pieHeight) / 2;
						if (gstacked)
							cache.setPointRadiusXY(pie, thisRect.Width * fact / 2.0, h * fact / 2.0F);
						else
							cache.setRadiusXY(thisRect.Width * fact / 2.0, h * fact / 2.0F);
						cache.m_dy = (int)dy;
						SortablePolyList sorted = new SortablePolyList();
						foreach(IndexedPie ppp in lst)
						{
							// The top is flattened to height h and centered vertically. When
							// scaled, it is also recentered horizontally.
							RectangleF rf = new RectangleF(ppp.rect.X, ppp.rect.Y, ppp.rect.Width, h);
							rf.Y += dy;
							if (fact != 1)
							{
								rf.X += thisRect.Width * (1 - fact) / 2.0F;
								rf.Height *= fact;
								rf.Width *= fact;
							}
							// Stacked rings reuse ring 0's vertical center, so they stay
							// concentric.
							if (gstacked)
							{
								if (pie == 0)
									lastCenterY = rf.Y + rf.Height / 2.0F;
								else
									rf.Y = lastCenterY - rf.Height / 2.0F;
							}
							// Angles are mapped onto the flattened ellipse. Wrap-around is fixed
							// and a full 360 sweep is kept whole.
							double st = cache.convertPointAngle(pie, ppp.start * Math.PI / 180.0, true);
							double se = cache.convertPointAngle(pie, (ppp.start + ppp.sweep) * Math.PI / 180.0, true);
							
							if (se < st) se += Math.PI * 2;
							if (ppp.sweep == 360) se = st + Math.PI * 2;

							float tStart = (float)(st * 180 / Math.PI);
							float tSweep = (float)((se - st) * 180 / Math.PI);

							cache.setSlice(ppp.series, ppp.point, rf.X + rf.Width / 2, rf.Y + rf.Height / 2, tStart, tSweep);
							ppp.start = tStart;
							ppp.sweep = tSweep;
							ppp.rectf = rf;
							// For stacked charts only ring 0 builds side polygons, and only its
							// cylindric sides are kept further down.
							if (!gstacked || pie <= 0)
							{
								// Without effects, side colors are shaded for the vertical plane,
								// and pens follow unless an outline is set.
								if (!ppp.clr.IsEmpty || ppp.clrs != null)
								{
									if (spCollection == null)
									{
										if (ppp.clrs != null)
										{
											Color[] shadedColors = ppp.GetBrushColors();
											for (int ci = 0; ci < shadedColors.Length; ci++)
												shadedColors[ci] = m_plotarea.m_view3d.ShadeColor(shadedColors[ci], PlaneEnum.Vertical);
											ppp.ChangeBrushColor(shadedColors);
											if (!_outline && ppp.pen != null)
												ppp.pen.Color = Color.Transparent;
										}
										else
										{
											System.Drawing.Color newClr = m_plotarea.m_view3d.ShadeColor(ppp.clr, PlaneEnum.Vertical);
											ppp.ChangeBrushColor(newClr);
											if (!_outline && ppp.pen != null)
												ppp.pen.Color = newClr;
										}
									}
								}
								sorted.AddRange(ppp.createPolygons(rf, tStart, tSweep, depth));
							}
						}

						if (gstacked)
						{
							for (int ci = sorted.Count - 1; ci >= 0; ci--)
								if (!(sorted[ci] is PieCylindricSide))
									sorted.RemoveAt(ci);
						}
						// Sides are drawn in sorted order before any top, so the tops cover them.
						sorted.Sort();
						foreach(SortablePoly pl in sorted)
						{
							if (spCollection != null)
							{
								GraphicsPath path = pl.GetPath();
								if (path != null)
								{
									Color clr = getBrushColor(pl.brush);
									if (!clr.IsEmpty)
									{
										var e = new C1.Util.VisualEffects.SpPath(clr, path);
										RectangleF rf = path.GetBounds();
										// The clip is extended downward by the effect edge size.
										rf.Height += _sp.ToAbsoluteValue(_sp.EdgeSize);
										e.ClipRect = rf;
                                        spCollection.Add(e);
                                    }
								}
							}
							else
								pl.Draw(g);
						}

						// Visible side polygons are kept in reverse order in the cache for this
						// pie.
						sorted.RemoveHiddenPolygons();
						sorted.Reverse();
						cache.setSlice3d(pie, sorted);

						// Tops are drawn last. RestoreBrushColor undoes the side shading unless a
						// handler supplied a brush.
						foreach (IndexedPie ip in lst)
						{
							if (spCollection != null)
							{
								Color clr = getBrushColor(ip.brush);
								if (!clr.IsEmpty)
								{
									if (innerRadius > 0 && !gstacked)
									{
										float ix = -(float)(ip.rectf.Width * .005 * (100 - innerRadius));
										float iy = -(float)(ip.rectf.Height * .005 * (100 - innerRadius));
										RectangleF sfi = RectangleF.Inflate(ip.rectf, ix, iy);
										spCollection.Add(new C1.Util.VisualEffects.SpDoughnut(
											clr, ip.rectf, sfi, ip.start, ip.sweep));
									}
									else
										spCollection.Add(new C1.Util.VisualEffects.SpPie(clr, ip.rectf, ip.start, ip.sweep));
								}
							}
							else
							{
								Region resetClipTo = null;
								RectangleF piescreen = Rectangle.Empty;
								if (ip.brush != null) // pie section is visible
								{
									DrawDataSeriesEventArgs e = null;
									if (hasDrawDataSeries)
									{
										e = new DrawDataSeriesEventArgs(m_groupIndex, ip.series, ip.rectf);
										_chart.OnDrawDataSeries(m_group.ChartData.SeriesList[ip.series], e);
									}

									if (innerRadius > 0 && !gstacked)
									{
										piescreen = ip.rectf;
										resetClipTo = DonutClip(g, ref piescreen, innerRadius);
									}
									Brush newBrush = null;
									if (e != null && e.Brush != null)
										newBrush = e.Brush;
									else
									{
										ip.RestoreBrushColor();
										newBrush = ip.brush;
									}
									g.FillPie(newBrush, ip.rectf.X, ip.rectf.Y, ip.rectf.Width, ip.rectf.Height, ip.start, ip.sweep);

									if (e != null)
										e.Dispose();
								}
								if (ip.pen != null) 
								{
									// The pen is reset to the unshaded slice color, since it may
									// have been shaded for the sides.
									if (!_outline && !ip.clr.IsEmpty)
									    ip.pen.Color = ip.clr;
									g.DrawPie(ip.pen, ip.rectf, ip.start, ip.sweep);
								}

								if (resetClipTo != null)
								{
									Region rgn = g.Clip;
									g.Clip = resetClipTo;
									rgn.Dispose();
									resetClipTo = null;

									if (ip.pen != null) 
										g.DrawArc(ip.pen, piescreen, ip.start, ip.sweep);
								}
							}

							if (ip.pen != null)
								ip.pen.Dispose();
						}

						lst.Clear();
					}
				}

				// The queued shapes are drawn once after all pies, with shadows disabled in 3D.
				if (spCollection != null)
				{
					if (is3D)
						_sp.DrawCollection(g, spCollection, _sp.World, C1.Util.VisualEffects.DrawOptions.DisableShadow);
					else
						_sp.DrawCollection(g, spCollection);
					spCollection.Dispose();
					spCollection = null;
				}

				g.Restore(gs);
            }
        }

        /// <summary>
        /// Pie charts draw no alarm zones.
        /// </summary>
        public override void DrawAlarmZones(Graphics g, Rectangle r)
        {
            return;
        }
	}
	#endregion

}

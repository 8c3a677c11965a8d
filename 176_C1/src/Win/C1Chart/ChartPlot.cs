/*
 * Lays out, hit-tests and paints a chart's plot area, and dispatches each chart group's data to a
 * renderer chosen by chart type. AutoPosition fixes the rectangle from the space it is offered.
 * BaseDraw paints the background layer: the fill, border or 3D walls, the plot-area paint event,
 * alarm zones and background histogram curves. Draw then paints each group's data and labels on
 * top. Both draw methods switch to anti-aliasing when m_anti_alias_data is set and restore the
 * caller's smoothing mode afterwards. Helpers that compare chart types decide which groups may
 * share the plot.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	internal class ChartPlot:baseChartRect
	{
		#region Methods And Constructor
		protected C1Chart m_chart;
		protected ChartArea m_chartarea;
		internal View3D m_view3d;
		/// <summary>
		/// When true, BaseDraw and Draw switch the Graphics to anti-aliased smoothing for their
		/// duration.
		/// </summary>
		internal bool m_anti_alias_data = false;
		/// <summary>
		/// Created lazily by the AlarmZones getter, so it stays null until first read.
		/// </summary>
		private AlarmZonesCollection m_alarmZones = null;

		internal int Pos3D; // Position of this ChartGroup relative to the other 3D ChartGroups
		
		public ChartPlot(baseChartStyle c1Style, ChartArea chartarea, C1Chart chart) : base(c1Style, chartarea)
		{
			m_visible = true;
			m_chart = chart;
			m_chartarea = chartarea;
			m_regionCode = (int) ChartElementEnum.PlotArea;
			// The View3D gets this plot as its owner, and Is3DPlot and the 3D layout both read it.
			m_view3d = new View3D(this);
		}
		
		internal ChartArea _chartarea
		{
			get
			{
				return m_chartarea;
			}
		}

		internal C1Chart _chart
		{
			get
			{
				return m_chart;
			}
		}

		internal bool _isPositioned
		{
			get 
			{
				// A value of -1 in the default location or size means that coordinate is
				// automatic, so any value other than -1 means it was set explicitly.
				return (m_locationDefault.X != -1)
					 ||(m_locationDefault.Y != -1)
					 ||(m_sizeDefault.Width != -1)
					 ||(m_sizeDefault.Height != -1);
			}
		}

		/// <summary>
		/// Zeroes only the automatic (-1) coordinates of the current location and size and leaves
		/// any explicitly set ones as they are.
		/// </summary>
		internal void _clearAutoPositions()
		{
			if ( m_locationDefault.X == -1 )
				m_location.X = 0;
			if ( m_locationDefault.Y == -1 )
				m_location.Y = 0;
			if ( m_sizeDefault.Width == -1 )
				m_size.Width = 0;
			if ( m_sizeDefault.Height == -1 )
				m_size.Height = 0;
		}

		// excess space is assigned to cPlot
		// In case the user defined the location/size (we compare with the default location/size), than excess space is ignored
		public override void AutoPosition(Graphics g, Rectangle r)
		{
			// Example: r = (10,20,300,200) with all defaults at -1 keeps location (10,20) and size
			// 300x200. A default X of 50 gives left 50 and width 300-40 = 260.
			int width = r.Width, height = r.Height, left = r.Left, top = r.Top;
			if( m_locationDefault.X >= left )
			{
				width -= m_locationDefault.X - left;
				left = m_locationDefault.X;
			}
			if( m_locationDefault.Y >= top )
			{
				height -= m_locationDefault.Y - top;
				top = m_locationDefault.Y;
			}
			// An explicit size replaces the remaining space completely and is not clipped to r.
			if( m_sizeDefault.Width != -1 )
				width = m_sizeDefault.Width;
			if( m_sizeDefault.Height != -1 )
				height = m_sizeDefault.Height;

			m_location.X = left;
			m_location.Y = top;
			m_size.Width = width;
			m_size.Height = height;
		}
			
		internal override int getRegionCode(int XCoord, int YCoord)
		{
			int res = 0;

			if ( Visible )
			{
				// A circular X axis means a round plot, so only points inside the inscribed circle
				// count, not the whole bounding rectangle.
				if ( m_chartarea.AxisX._isCircular  )
				{
					ChartAxis a = m_chartarea.AxisX;
					Rectangle circlerect = a._circularRect;
					if(circlerect.Contains(XCoord, YCoord))
					{
						Point center = a._circularCenter;
						double LeftSeg, RightSeg;
						LeftSeg = (double)(center.X - XCoord);
						RightSeg = (double)(center.Y - YCoord); 
						double hypSquared = LeftSeg*LeftSeg + RightSeg * RightSeg;
						// This is the squared radius, computed from the width only. Example: Width
						// 99 gives 100*100/4 = 2500, so points closer than 50 pixels to the center
						// hit.
						RightSeg = (double) intDiv((circlerect.Width+1) * (circlerect.Width+1), 4);
						if (hypSquared < RightSeg)
							res = m_regionCode;
					}
				}
				else
					res = base.getRegionCode(XCoord, YCoord);
			}
			return res;
		}

		internal void setVisibility(bool isVisible)
		{
			m_visible = isVisible;
		}

		public AlarmZonesCollection AlarmZones
		{
			get 
			{
				if( m_alarmZones == null )
					m_alarmZones = new AlarmZonesCollection(this);
				return m_alarmZones; 
			}
		}

		/// <summary>
		/// Returns null when the group is null, hidden, has no series and no functions, or has a
		/// chart type with no case below. Callers wrap the result in using, which accepts null.
		/// </summary>
		private c1DataDraw getDataDraw(ChartGroup grp)
		{
			c1DataDraw res = null;
			if ( grp != null && grp.Visible )
			{
				if (grp.ChartData.SeriesList.Count>0 || grp.ChartData.FunctionsList.Count>0)
				{
					switch (grp.ChartType)
					{
						case Chart2DTypeEnum.XYPlot:
							res = new XYPlot(this, grp);
							break;
						case Chart2DTypeEnum.Step:
							res = new XYPlot(this, grp);
							break;
						case Chart2DTypeEnum.Area:
							res = new AreaPlot(this, grp);
							break;
						case Chart2DTypeEnum.Pie:
							res = new PiePlot(this, grp);
							break;
						case Chart2DTypeEnum.Histogram:
							res = new AreaPlot(this, grp);
							break;
						case Chart2DTypeEnum.Bubble:
							res = new XYPlot(this, grp);
							break;
						case Chart2DTypeEnum.Bar:
							res = new BarPlot(this, grp);
							break;
						case Chart2DTypeEnum.HiLo:
							res = new HiLoPlot(this, grp);
							break;
						case Chart2DTypeEnum.HiLoOpenClose:
							res = new HiLoPlot(this, grp);
							break;
						case Chart2DTypeEnum.Candle:
							res = new HiLoPlot(this, grp);
							break;
						case Chart2DTypeEnum.Polar:
							res = new PolarPlot(this, grp);
							break;
						case Chart2DTypeEnum.Radar:
							res = new RadarPlot(this, grp);
							break;
						case Chart2DTypeEnum.Gantt:
							res = new GanttPlot(this, grp);
							break;
					}
				}
			}

			return res;
		}
		
		private void BaseDrawAlarmZones(Graphics g, Rectangle r)
		{
			// The secondary group's zones are painted first, so the primary group's zones end up
			// on top of them.
			using(c1DataDraw ddraw = getDataDraw(_chart.ChartGroups[ChartGroups.SECONDARY_GROUP]))
				if (ddraw != null)
					ddraw.DrawAlarmZones(g, r);

			using(c1DataDraw ddraw = getDataDraw(_chart.ChartGroups[ChartGroups.PRIMARY_GROUP]))
				if (ddraw != null)
					ddraw.DrawAlarmZones(g, r);
		}

		/// <summary>
		/// Fills and outlines two 5-point polygons whose last point repeats the first. The first
		/// polygon gets the Vertical shade and the second the Horizontal shade. The brush color is
		/// restored at the end, so the caller's brush is returned unchanged.
		/// </summary>
		private void Draw3DWalls(Graphics g, int x, int y, int dx, int dy, int width, int height, SolidBrush brush, Pen pen)
		{
			Point[] p = (Point[]) Array.CreateInstance(typeof(Point), 5);

			// floor
			p[0].X = x;
			p[0].Y = y;
			p[4].X = x;
			p[4].Y = y;
			p[1].X = x;
			p[1].Y = y - height;
			p[2].X = x - dx;
			p[2].Y = y - height - dy;
			p[3].X = x - dx;
			p[3].Y = y - dy;
			
			Color c = brush.Color;
			brush.Color = m_view3d.ShadeColor(c, PlaneEnum.Vertical);
			g.FillPolygon(brush, p);
			g.DrawPolygon(pen, p);
			
			// side wall
			p[1].X = x + width;
			p[1].Y = y;
			p[2].X = x + width - dx;
			p[2].Y = y - dy;
			brush.Color = m_view3d.ShadeColor(c, PlaneEnum.Horizontal);
			g.FillPolygon(brush, p);
			g.DrawPolygon(pen, p);

			brush.Color = c;
		}

		/// <summary>
		/// Grows the rectangle to cover both axis rectangles, shrinks it by the 3D depth, paints
		/// walls along the side the depth pushes toward, and returns the inner rectangle. When the
		/// plot is not 3D, the rectangle comes back unchanged.
		/// </summary>
		private Rectangle Adjust3DPosition(Graphics g, Rectangle rect)
		{
			if ( !Is3DPlot )
				return rect;

			int left = rect.Left, right = rect.Right, top = rect.Top, bottom = rect.Bottom;
			// With an inverted chart the Y axis supplies the horizontal extent and the X axis the
			// vertical extent.
			if ( _chartarea.Inverted )
			{
				left = Math.Min(left, _chartarea.AxisY._rect.Left);
				right = Math.Max(right, _chartarea.AxisY._rect.Right);
				top = Math.Min(top, _chartarea.AxisX._rect.Top);
				bottom = Math.Max(bottom, _chartarea.AxisX._rect.Bottom);
			}
			else
			{
				left = Math.Min(left, _chartarea.AxisX._rect.Left);
				right = Math.Max(right, _chartarea.AxisX._rect.Right);
				top = Math.Min(top, _chartarea.AxisY._rect.Top);
				bottom = Math.Max(bottom, _chartarea.AxisY._rect.Bottom);
			}

			rect = new Rectangle(left, top, right - left, bottom - top);

			Rectangle new_rect = Rectangle.Empty;

			int dx = (int) m_view3d.DeltaX, dy = (int) m_view3d.DeltaY;
			new_rect.Size = new Size(rect.Size.Width - Math.Abs(dx), rect.Size.Height - Math.Abs(dy));

			// Example: rect (0,0,200,100) with dx=10 and dy=-5 gives size 190x95 at (10,0). Right
			// and Top then match, so the second branch draws walls from the left-bottom corner.
			new_rect.Location = new Point( (dx > 0 ? dx : 0) + rect.Location.X, (dy < 0 ? 0 : dy) + rect.Location.Y);

			SolidBrush br = new SolidBrush(Style.BackColor);
			Pen pen = new Pen(Style.ForeColor);

			if (( rect.Left == new_rect.Left ) && ( rect.Top == new_rect.Top ))
				Draw3DWalls(g, new_rect.Right, new_rect.Bottom, dx, dy, -new_rect.Width, new_rect.Height, br, pen);
			else if (( rect.Right == new_rect.Right ) && ( rect.Top == new_rect.Top ))
				Draw3DWalls(g, new_rect.Left, new_rect.Bottom, dx, dy, new_rect.Width, new_rect.Height, br, pen);
			else if (( rect.Right == new_rect.Right ) && ( rect.Bottom == new_rect.Bottom ))
				Draw3DWalls(g, new_rect.Left, new_rect.Top, dx, dy, new_rect.Width, -new_rect.Height, br, pen);
			else if (( rect.Left == new_rect.Left ) && ( rect.Bottom == new_rect.Bottom ))
				Draw3DWalls(g, new_rect.Right, new_rect.Top, dx, dy, -new_rect.Width, -new_rect.Height, br, pen);

			if(br != null)  br.Dispose();
			if(pen != null) pen.Dispose();

			return new_rect;
		}

		public virtual void BaseDraw(Graphics g, Rectangle r)
		{
			if ( Visible )
			{
				Rectangle rect = new Rectangle(m_location, m_size);
	  
				SmoothingMode curSM = g.SmoothingMode;
				if(m_anti_alias_data)
					g.SmoothingMode = SmoothingMode.AntiAlias;
	  
				// A circular plot is clipped to the axis ellipse while the base style paints, and
				// the previous clip is restored afterwards.
				if ( m_chartarea.AxisX._isCircular )
				{
					Region curClip = g.Clip;
					GraphicsPath cPath = new GraphicsPath();
					cPath.AddEllipse(m_chartarea.AxisX._circularRect);
					g.SetClip(cPath);
					base.Draw(g, r);
					g.SetClip(curClip, CombineMode.Replace);
					cPath.Dispose();
				}
				else
				{
					if (m_ChartStyle.Border.BorderStyle != BorderStyleEnum.None)
					{
						// The rectangle is inflated by one pixel before the border is drawn, and
						// the border takes the style's fore color without raising a change
						// notification.
						rect.Inflate(1,1);
						rect = Adjust3DPosition(g, rect);
						m_ChartStyle.Border.SetColorSilent(Style.ForeColor);
						m_ChartStyle.Draw(g, rect, m_text, null);
					}
					else if (Is3DPlot)
					{
						rect = Adjust3DPosition(g, rect);
						m_ChartStyle.Draw(g, rect, m_text, null);
					}
					else
						base.Draw(g, r);
				}

				if (m_chart.HasPaintPlotArea)
				{
					// The event receives the final rectangle, which for 3D is the inner one that
					// Adjust3DPosition returned.
					m_chart.OnPaintPlotArea(m_chart.ChartArea.PlotArea, new PaintEventArgs(g, rect));
				}

				BaseDrawAlarmZones(g,r);

				// false selects only the normal curves that are not flagged for the foreground, so
				// they sit beneath the data that Draw paints later.
				DrawHistogramNormalCurve(g, r, false);
	
				if ( g.SmoothingMode != curSM )
					g.SmoothingMode = curSM;
			}
		}

		private void DrawHistogramNormalCurve(Graphics g, Rectangle r, bool foreGround)
		{
			ChartGroups groups = _chart.ChartGroups;
			int j = 0;
			foreach ( ChartGroup group in groups.ChartGroupsCollection )
			{
				// The index counts every group in the collection, including the ones skipped
				// below, so it picks axis 1+index for the same group.
				int index = j++;
				if (!group._isHistogram)
					continue;
				NormalCurve nc = group.Histogram.NormalDisplay;
				if (nc == null || !nc.Visible)
					continue;
				if (!nc.ForegroundDisplay.Equals(foreGround))
					continue;
				Pen p = nc.LineStyle._createPen();
				Brush b = null;
				if (!nc.FillStyle.Color1.Equals(Color.Empty))
					if (!nc.FillStyle.Color1.Equals(Color.Transparent))
						b = nc.FillStyle.GetBrush(r);
				// Encodes the orientation as 0 or 1 for inverted and adds 2 when that axis is
				// reversed, giving values 0 to 3.
				int axisx = _chart._chartarea.Inverted ? 1 : 0;
				if (group._isHistogram)
				{
					if (_chart._chartarea.Axes[1+index].Reversed)
						axisx += 2;
				}
				HistogramData.DrawNormal(p, b, g, r, nc.UseAntiAlias, axisx);
			}
		}

		public override void Draw(Graphics g, Rectangle r)
		{
			if ( Visible )
			{
				ChartGroups groups = _chart.ChartGroups;
				Pos3D = 0;
				Chart2DTypeEnum baseType = groups[ChartGroups.PRIMARY_GROUP].ChartType;
				ArrayList lbls = _chart.ChartLabels._dataLabels;
				ArrayList lbls_fixed = _chart.ChartLabels._dataLabels_Fixed;

				SmoothingMode curSM = g.SmoothingMode;
			
				if(m_anti_alias_data)
					g.SmoothingMode = SmoothingMode.AntiAlias;

				// By default groups are drawn from the last index down to 0. With ReversedDraw
				// they go upward from the primary group. i counts the passes, so each group is
				// visited exactly once.
				int from = groups.Count - 1, delta = -1, i = groups.Count;
				if ( groups.ReversedDraw )
				{
					from = ChartGroups.PRIMARY_GROUP;
					delta = 1;
				}
				int grp = from;
				while ( i > 0 )
				{
					i--;
			
					using(c1DataDraw ddraw = getDataDraw(groups[grp]))
					{
						// The group at index 0 always draws. Any other group draws only when its
						// type is compatible with the primary group's type, while its labels are
						// drawn in every case.
						if(grp ==0 || IsCompatibleChartType(baseType, groups[grp].ChartType))
						{
							if (ddraw != null) 
								ddraw.DrawData(g, r);
						}

						// Foreground normal curves are drawn on every pass of this loop, after
						// each group's data.
						DrawHistogramNormalCurve(g, r, true);
						
						// Pos3D goes up after the group is drawn, so while a group renders it
						// equals the number of 3D groups drawn before it.
						if (groups[grp].Is3DPlot)
							Pos3D++; 
						ChartDataSeriesCollection ddc = groups[grp].ChartData.SeriesList;
						Rectangle rc = _chart._chartarea._rect;
						for(int j=0; j<ddc.Count; j++)
							ddc[j].DrawLabels(g, rc, grp, j, lbls, lbls_fixed);
					}
					grp+=delta;
				}
	  
				if ( g.SmoothingMode != curSM )
					g.SmoothingMode = curSM;
			}
		}
		#endregion
		#region Type compare
		internal bool IsCartesian(Chart2DTypeEnum type)
		{
			return(type == Chart2DTypeEnum.XYPlot ||
				type == Chart2DTypeEnum.Bar ||
				type == Chart2DTypeEnum.Bubble||
				type == Chart2DTypeEnum.Candle||
				type == Chart2DTypeEnum.HiLo ||
				type == Chart2DTypeEnum.HiLoOpenClose ||
				type == Chart2DTypeEnum.Area ||
				type == Chart2DTypeEnum.Step ||
				type == Chart2DTypeEnum.Histogram);
		}
		internal bool IsPolarRadar(Chart2DTypeEnum type)
		{
			return (type == Chart2DTypeEnum.Polar ||
				type == Chart2DTypeEnum.Radar);
		}

		/// <summary>
		/// Example: Bar with Area is true, Pie with any type is true, and Polar with Bar is false.
		/// Gantt is in neither list, so it is compatible only with Pie.
		/// </summary>
		internal bool IsCompatibleChartType(Chart2DTypeEnum type1, Chart2DTypeEnum type2)
		{
			if ( IsCartesian(type1) && IsCartesian(type2) )
				return true;
			if ( type1 == Chart2DTypeEnum.Pie || type2 == Chart2DTypeEnum.Pie )
				return true;
			if ( IsPolarRadar(type1) && IsPolarRadar(type2) )
				return true;
			return false;
		}

		/// <summary>
		/// Reports whether the secondary group's type can share the plot with the primary group's
		/// type.
		/// </summary>
		internal bool IsY2Valid()
		{
			ChartGroups groups = _chart.ChartGroups;
			return IsCompatibleChartType(groups[ChartGroups.PRIMARY_GROUP].ChartType, groups[ChartGroups.SECONDARY_GROUP].ChartType);
		}

		#endregion
		#region 3D methods
		internal bool Is3DPlot
		{
			get
			{
				// Both the view and the chart groups must report 3D before 3D walls and offsets
				// are used.
				return m_view3d.Is3D && m_chart.ChartGroups.Is3DPlot;
			}
		}
		
		/// <summary>
		/// Scans from the last index downward, the default draw order, and counts the 3D groups
		/// before the given one. It returns 0 when the group is not found.
		/// </summary>
		internal int Get3DPos(ChartGroup grp)
		{
			ChartGroups grps = _chart.ChartGroups;
			int res = 0;
			for ( int g = grps.Count-1; g>=0; g-- )
			{
				if ( grps[g].Equals(grp) )
					return res;
				if ( grps[g].Is3DPlot )
					res++;
			}
			return 0;
		}
		#endregion
	}
}

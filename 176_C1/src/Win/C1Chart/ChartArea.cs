/*
 * Lays out and paints the chart's main area, which owns a plot area and three axes (X, Y, Y2),
 * each with its own style copied from the area's style. Draw first shrinks the area rectangle for
 * its text and margins. If any chart group uses axes, two bounded loops of up to five passes each
 * then position the Y, Y2 and X axes against one another and cap each at 95% of the space, so the
 * plot gets whatever is left. It then computes the 3D deltas and paints the plot background, the
 * axes below or above the plot content according to OnTop, and the plot content itself. Hit
 * testing checks the plot first and then the axes, and a point on a visible axis scrollbar that
 * also lies in the plot is reported as the axis. AreaSerializer snapshots the area's defaults and
 * the plot's 3D view as XML attributes, and the areaSerialization setter copies them back.
 */
using System;
using System.Drawing;
using System.Drawing.Design;

using C1.Util;
using C1.Util.Licensing;
using C1.Util.Localization;

using C1.Win.C1ChartBase;

using System.ComponentModel;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// The ChartArea class defines the main drawing area of the Chart.
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	internal class ChartArea : baseChartArea
	{
		private baseChartStyle m_chartPlotStyle;
		private ChartPlot m_chartPlot;

		private baseChartStyle m_chartAxisStyleX;
		private ChartAxis m_chartAxisX;

		private baseChartStyle m_chartAxisStyleY;
		private ChartAxis m_chartAxisY;

		private baseChartStyle m_chartAxisStyleY2;
		private ChartAxis m_chartAxisY2;

		private	AxesCollection m_chartAxes;	

		/// <summary>
		/// True when X and Y are swapped. It also picks the dimension that adjustedRect,
		/// inflatedXRect and inflatedYRect widen.
		/// </summary>
		private bool m_inverted;

		internal axisCache	m_axisCache;

		/// <summary>
		/// the (default) rectangles left unused by the chart area and its axes.
		/// </summary>
		internal Rectangle m_extraMargins = Rectangle.Empty;

		internal ChartArea(baseChartStyle c1Style, C1Chart ctrl) : 
			base(c1Style, ctrl)
		{
			// The styles are created before the axes because each ChartAxis takes its style in its
			// constructor. The three axis styles are set transparent, while the plot style keeps
			// the background it inherited.
			m_chartPlotStyle = new baseChartStyle(AddStyle("PlotArea"));
			m_chartPlot = new ChartPlot(m_chartPlotStyle, this, ctrl);

			m_chartAxisStyleX = new baseChartStyle(AddStyle("AxisX"));
			m_chartAxisStyleX.BackColor = Color.Transparent;

			m_chartAxisStyleY = new baseChartStyle(AddStyle("AxisY"));
			m_chartAxisStyleY.BackColor = Color.Transparent;

			m_chartAxisStyleY2 = new baseChartStyle(AddStyle("AxisY2"));
			m_chartAxisStyleY2.BackColor = Color.Transparent;

			m_chartAxisX = new ChartAxis(m_chartAxisStyleX,this, AxisIdEnum.X);
			m_chartAxisY = new ChartAxis(m_chartAxisStyleY,this, AxisIdEnum.Y);
			m_chartAxisY2 = new ChartAxis(m_chartAxisStyleY2,this, AxisIdEnum.Y2);

			// The axes collection is built last, after the three axis objects exist.
			m_chartAxes	= new AxesCollection(this);
		}

		internal override void setStyle(baseChartStyle c1Style)
		{
			// The base is updated first. Each child style then swaps its underlying util style for
			// the new one, so the plot and axis styles follow the area's style.
			base.setStyle (c1Style);
			m_chartPlotStyle.replaceStyle (c1Style.utilStyle());
			m_chartAxisStyleX.replaceStyle (c1Style.utilStyle());
			m_chartAxisStyleY.replaceStyle (c1Style.utilStyle());
			m_chartAxisStyleY2.replaceStyle (c1Style.utilStyle());
		}

		internal override void replaceContext (baseChartStyle c1Style)
		{
			base.replaceContext(c1Style);
			// Forwards the new context to the plot and to all three axes after the base has taken
			// it.
			m_chartPlot.replaceContext(c1Style);
			m_chartAxisX.replaceContext(c1Style);
			m_chartAxisY.replaceContext(c1Style);
			m_chartAxisY2.replaceContext(c1Style);
		}

		internal C1Chart _chart
		{
			get
			{
				// m_owner cast to C1Chart; an owner of any other type makes this cast throw
				// InvalidCastException.
				return (C1Chart)m_owner;
			}
		}

		internal ChartPlot _plotarea
		{
			get
			{
				return m_chartPlot;
			}
		}

		internal virtual RectangleD getScalingAndTranslation()
		{
			// Packs X scaling, Y scaling, X translation and Y translation into the four RectangleD
			// slots in that order. Y2 is not included.
			return new RectangleD(m_chartAxisX.Scaling,m_chartAxisY.Scaling,
				m_chartAxisX.Translation, m_chartAxisY.Translation); 
		}

		/// <summary>
		/// Gets the PlotArea object
		/// </summary>
		[C1Description("Gets the PlotArea object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual ChartPlot PlotArea
		{
			get
			{
				return m_chartPlot;
			}
			set
			{
				// Only swaps the reference and calls NotifyChanges; the plot style object created
				// in the constructor is left as it is.
				m_chartPlot = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the primary X axis object
		/// </summary>
		[C1Description("Gets the primary X axis object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual ChartAxis AxisX
		{
			get
			{
				return m_chartAxisX;
			}
			set
			{
				// The same applies to the axis setters: the reference changes, and the axis style
				// objects made in the constructor are not re-wired.
				m_chartAxisX = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the primary Y axis object
		/// </summary>
		[C1Description("Gets the primary Y axis object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual ChartAxis AxisY
		{
			get
			{
				return m_chartAxisY;
			}
			set
			{
				m_chartAxisY = value;
				NotifyChanges();
			}
		}
	
		/// <summary>
		/// Gets the primary Y2 axis object
		/// </summary>
		[C1Description("Gets the primary Y2 axis object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual ChartAxis AxisY2
		{
			get
			{
				return m_chartAxisY2;
			}
			set
			{
				m_chartAxisY2 = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the axes collection
		/// </summary>
		[C1Description("Gets the axes collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual AxesCollection Axes
		{
			get
			{
				return m_chartAxes;
			}
		}

		/// <summary>
		/// Gets and sets the whether the X and Y axes are inverted (swapped)
		/// </summary>
		[C1Description("Gets and sets the whether the X and Y axes are inverted (swapped)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		public bool Inverted
		{
			get
			{
				return m_inverted;
			}
			set
			{
				// Setting the same value again does nothing. Otherwise m_ignoreChanges is raised
				// around the three invert calls and cleared before a single NotifyChanges.
				if (m_inverted != value)
				{
					m_ignoreChanges = true;
					m_inverted = value;

					m_chartAxisX.invert(m_inverted);
					m_chartAxisY.invert(m_inverted);
					m_chartAxisY2.invert(m_inverted);

					m_ignoreChanges = false;
					NotifyChanges();
				}
			}
		}

		internal bool hasVisibleAxisLine(CompassEnum compass)
		{
			// True only if an axis sits at this compass, is showing, and has a thickness above
			// zero. A hidden or zero-thickness axis at that side does not count.
			if ((m_chartAxisX.Compass == compass && m_chartAxisX._isShowing && m_chartAxisX.Thickness > 0) ||
				(m_chartAxisY.Compass == compass && m_chartAxisY._isShowing && m_chartAxisY.Thickness > 0) ||
				(m_chartAxisY2.Compass == compass && m_chartAxisY2._isShowing && m_chartAxisY2.Thickness > 0))
				return true;
			return false;
		}

		internal bool hasEastAxis
		{
			get
			{
				// These four side checks look at compass alone, so a hidden axis placed at the
				// side still makes them true.
				return (m_chartAxisX.Compass == CompassEnum.East || 
						m_chartAxisY.Compass == CompassEnum.East ||
						m_chartAxisY2.Compass == CompassEnum.East);
			}
		}

		internal bool hasWestAxis
		{
			get
			{
				return (m_chartAxisX.Compass == CompassEnum.West || 
						m_chartAxisY.Compass == CompassEnum.West ||
						m_chartAxisY2.Compass == CompassEnum.West);
			}
		}

		internal bool hasNorthAxis
		{
			get
			{
				return (m_chartAxisX.Compass == CompassEnum.North || 
						m_chartAxisY.Compass == CompassEnum.North ||
						m_chartAxisY2.Compass == CompassEnum.North);
			}
		}

		internal bool hasSouthAxis
		{
			get
			{
				return (m_chartAxisX.Compass == CompassEnum.South || 
						m_chartAxisY.Compass == CompassEnum.South ||
						m_chartAxisY2.Compass == CompassEnum.South);
			}
		}

		internal bool hasAxes
		{
			get
			{
				bool axisExists = false;
				// Stops at the first qualifying group; with no groups the result is false. The
				// first group (i == 0) counts whenever it is an axis type, even if it is Polar or
				// Radar. Later groups count only if they are neither. Example: group 0 Polar and
				// axis-typed gives true.
				for (int i = 0; i < _chart.ChartGroups.Count; i++)
				{
					ChartGroup group = _chart.ChartGroups[i];
					if (group.isAxisType)
					{
						if ((i <= 0 || (group.ChartType != Chart2DTypeEnum.Polar &&
							group.ChartType != Chart2DTypeEnum.Radar)))
						{
							axisExists = true;
						break;
						}
					}
				}
				return axisExists;
			}
		}

		private Rectangle adjustedRect(int x, int y, int w, int h)
		{
			// Moves the left edge out by one pixel and grows the rectangle by two along the X axis
			// direction. Example: (10,20,100,50) becomes (9,20,102,50). When inverted it becomes
			// (9,20,100,52); X is shifted in both cases.
			Rectangle r = new Rectangle(x - 1, y, w, h);
			if (m_inverted)
				r.Height += 2;
			else
				r.Width += 2;
			return r;
		}

		internal Rectangle adjustedRect(Rectangle rs)
		{
			return adjustedRect(rs.X, rs.Y, rs.Width, rs.Height);
		}

		private Rectangle inflatedXRect(Rectangle cr)
		{
			// An empty size is returned unchanged. Otherwise the rectangle grows by one pixel on
			// each side, horizontally when not inverted and vertically when inverted.
			// inflatedYRect does the reverse.
			if (!cr.Size.IsEmpty)
			{
				if (m_inverted)
					cr.Inflate(0, 1);
				else
					cr.Inflate(1, 0);
			}
			return cr;
		}

		private Rectangle inflatedYRect(Rectangle cr)
		{
			if (!cr.Size.IsEmpty)
			{
				if (m_inverted)
					cr.Inflate(1, 0);
				else
					cr.Inflate(0, 1);
			}
			return cr;
		}

		//negative height or width is not permitted, thus it is set to inflate by default
		//allow for ( after positioning and sizing using default values )
		//that the client can set the default rect sizes to negative values.
		//Result would be to enable scrolling - if the control can fit all its content
		//within the limits ( defined by availableSize and 95% of width or height ), 
		//the axis width in the negative case is not
		//taken into account, otherwise it is used as it was actually taken into account
		//on an inflated ( larger ) container
		private void setAxisSizeDefault(ChartAxis axis, int test)
		{
			// test is clamped to at least -1. Example: a vertical axis with test 40 gets
			// m_sizeDefault (40,-1), and m_size keeps its old height with width 40. A horizontal
			// axis gets (-1,test) and height test instead.
			int x = -1;
			int y = -1;
			int width = 0;
			int height = 0;
			if (test < -1)
				test = -1;
			if (axis.isVertical)
			{
				x = test;
				width = test;
				height = axis.m_size.Height;
			}
			else
			{
				y = test;
				height = test;
				width = axis.m_size.Width;
			}
			axis.m_sizeDefault = new Size(x, y);
			axis.m_size = new Size(width, height);
		}

		private int getAxisLimit(bool vertical, Rectangle r)
		{
			// Integer math truncates. A width of 250 gives 250*95/100 = 237.
			if (vertical)
				return (r.Width * 95) / 100;
			else
				return (r.Height * 95) / 100;
		}

		//check Y and Y2 axes taken together, not too large for the containing rectangle.
		//if the 2 axes are actually too large, recalculate the sizeDefault values
		//of both, according to the reductionRatio value
		private bool yAxesLimitCheck(Graphics g, Rectangle r)
		{
			bool result = false;
			// Runs only when both Y axes are showing. Each axis is auto-positioned against the
			// full rectangle to read its _awidth. If the sum is too large, both widths are scaled
			// by the same ratio. Example: r.Width 100 gives a limit of 95; widths 60 and 40 sum to
			// 100, the ratio is 0.95, and the new widths are 57 and 38.
			if (m_chartAxisY._isShowing && m_chartAxisY2._isShowing)
			{
				m_chartAxisY.AutoPosition(g, r);
				int autoWidth = m_chartAxisY._awidth;
				m_chartAxisY2.AutoPosition(g, r);
				int autoWidth2 = m_chartAxisY2._awidth;
				int useSize = getAxisLimit(m_chartAxisY.isVertical, r);
				float takenSize = autoWidth + autoWidth2;
				if (takenSize > useSize)
				{
					float reductionRatio = (float)useSize / (float)takenSize;
					autoWidth = (int)(reductionRatio * autoWidth);
					autoWidth2 = (int)(reductionRatio * autoWidth2);
					setAxisSizeDefault(m_chartAxisY, autoWidth);
					setAxisSizeDefault(m_chartAxisY2, autoWidth2);
					result = true;
				}
			}
			return result;
		}

		//check X axis, not too large for the containing rectangle.
		//if the axis is actually too large, recalculate the sizeDefault values
		//of both, according to the reductionRatio value
		private void xAxisLimitCheck(Graphics g, ref int aheight,
			Rectangle r, ref Rectangle rx)
		{
			// aheight is always written through ref, even when it is within the limit. The caller
			// in Draw uses it as the last measured X extent.
			if (m_chartAxisX.isVertical)
				aheight = m_chartAxisX._width;
			else
				aheight = m_chartAxisX._height;
			int useSize = getAxisLimit(m_chartAxisX.isVertical, r);
			// When the X axis is too large, it is clamped to 95%, given that size as its default,
			// and re-positioned in a widened copy of r, which is also returned through rx.
			if (aheight > useSize)
			{
				aheight = useSize;
				setAxisSizeDefault(m_chartAxisX, aheight);
				rx = adjustedRect(r.X, r.Y, r.Width, r.Height);
				m_chartAxisX.AutoPosition(g, rx);
			}
		}

		//check individual Y axis, not too large for the containing rectangle.
		//if the axis is actually too large, 
		//* set the sizeDefault values
		//* return value is true if the size definition has actually changed
		private bool yAxisLimitCheck(ChartAxis axis, Rectangle r)
		{
			bool result = false;
			// Unlike yAxesLimitCheck, this reads the axis's current _awidth without positioning it
			// again, so the caller must have called AutoPosition just before.
			int autoWidth = axis._awidth;
			int useSize = getAxisLimit(axis.isVertical, r);
			if (autoWidth > useSize)
			{
				setAxisSizeDefault(axis, useSize);
				result = true;
			}
			return result;
		}

		public override void Draw(Graphics g, Rectangle r)
		{
			// If not visible, then we don't draw anything
			if(!Visible) return;

			// Draw the ChartArea rectangle if any rectangle is visible
			base.Draw(g, r);

			// Starts from the area's own location and size and moves inside its border and padding
			// layers.
			Rectangle rect = new Rectangle(m_location,m_size);
			rect = m_ChartStyle.GetInnermostRect(rect);

			if(m_text.Length > 0)
			{
				// Centered text needs no room taken out. Otherwise the compass, border sizing and
				// margin are overridden for a moment, so GetContentPosition places the text as if
				// it were docked. The rectangle is shrunk around it, and the three fields are
				// restored afterwards.
				if(m_ChartStyle.HorizontalAlignment != C1.Util.Styles.AlignHorzEnum.Center ||
					m_ChartStyle.VerticalAlignment != C1.Util.Styles.AlignVertEnum.Center)
				{
					// Virtually position the ChartArea
					C1.Win.C1ChartBase.CompassEnum oldComp = m_compass;
					m_compass = base.GetTextCompass();
					bool oldswb = m_sizeWithBorders;
					m_sizeWithBorders = false;
					int oldMargin = m_rectMargin;
					m_rectMargin = 0;
					Rectangle r2 = GetContentPosition(g, rect);
					AdjustContainingRect(ref rect, r2.Location, r2.Size);
					m_rectMargin = oldMargin;
					m_sizeWithBorders = oldswb;
					m_compass = oldComp;
				}
			}

			// Margins come off after the text room, so the axes and the plot share what remains.
			ApplyMargins(ref rect);
			if (hasAxes)
			{
				//allow for at least 1 excess pass which will be used to transform
				//the extra margins to default size values or to location default values,
				//or for 5 excess passes if such calculations need re-evaluation.
				int testCount = 5;
				Rectangle rectAxisLimit = rect;
				Rectangle rectForPlotArea = rect;
				Rectangle rectAux = rect;
				Rectangle rectXawidthTaken = Rectangle.Empty;

				// Int32.MinValue marks a width that has not been measured yet. The second loop
				// checks for it before treating a change as real.
				int Ywidth = Int32.MinValue;
				int Yawidth = Int32.MinValue;
				int Xheight = Int32.MinValue;

				// When the plot is already positioned, Y is showing, Y and Y2 share a compass, and
				// group 1 has series, Y2 is placed in the strip between Y's rectangle and the
				// area's edge on that side. It is not placed in the shrinking limit rectangle.
				bool y2UsingPlotArea = 
					_plotarea._isPositioned && 
					m_chartAxisY._isShowing &&
					m_chartAxisY.Compass == m_chartAxisY2.Compass &&
					_chart.ChartGroups.Group1.ChartData.SeriesList.Count > 0;

				// Reset the 3D positions
				_plotarea.m_view3d.ClearDeltas();
				_plotarea._clearAutoPositions();

				//positioning and sizing for each axis is also ( mainly )
				//based on said space taken by another axis, this
				//implementation attempts to calculate this by making sizeDefault
				//values negative, so that the axes would try to use the whole container for themselves,
				//after multiple tries, this should be visible by a positive extra margin
				//or a smaller axis width when axis size default values are changed
				//for each axis.
				setAxisSizeDefault(m_chartAxisX, -1);
				setAxisSizeDefault(m_chartAxisY, -1);
				setAxisSizeDefault(m_chartAxisY2, -1);

				do
				{
					// Each pass starts over from the current rect. Only rect itself carries over
					// between passes, being narrowed by the extra-margin step below.
					m_extraMargins = Rectangle.Empty;
					rectXawidthTaken = rect;
					rectAxisLimit = rect;
					Ywidth = Int32.MinValue;
					Yawidth = Int32.MinValue;
					Xheight = Int32.MinValue;
					if (yAxesLimitCheck(g, rect))
					{
						Ywidth = m_chartAxisY._awidth;
						Yawidth = m_chartAxisY2._awidth;
					}
					m_chartAxisY.AutoPosition(g, rect);
					if (m_chartAxisY._isShowing)
					{
						m_chartAxisY.AdjustContainingRect(ref rectAxisLimit);
						if (!m_chartAxisY2._isShowing &&
							yAxisLimitCheck(m_chartAxisY, rect))
						{
							// A lone Y axis over 95% gets a fixed default size and the pass is
							// retried. In a do-while, continue jumps to the testCount check, so
							// these retries also end at zero.
							testCount--;
							rectAxisLimit = rect;
							continue;
						}
						else
							Ywidth = m_chartAxisY._awidth;
					}
					if (y2UsingPlotArea)
					{
						Rectangle newRect = m_chartAxisY._rect;
						// Example for East: Y's rectangle at X 300 with width 40 has Right 340.
						// With _right 400, newRect starts at 340 with width 400 - 340 = 60,
						// because Left has already moved to the old Right. North similarly spans
						// from _top down to Y's top.
						switch (m_chartAxisY2.Compass)
						{
							case CompassEnum.North:
								newRect.Height = newRect.Top - this._top;
								newRect.Y = this._top;
							break;
							case CompassEnum.South:
								newRect.Y = newRect.Bottom;
								newRect.Height = this._bottom - newRect.Y;
							break;
							case CompassEnum.West:
								newRect.Width = newRect.X - this.Location.X;
								newRect.X = this.Location.X;
							break;
							case CompassEnum.East:
								newRect.X = newRect.Right;
								newRect.Width = this._right - newRect.Left;
							break;
						}
						m_chartAxisY2.AutoPosition(g, newRect);
					}
					else
					{
						m_chartAxisY2.AutoPosition(g, rectAxisLimit);
						if (m_chartAxisY2._isShowing)
						{
							m_chartAxisY2.AdjustContainingRect(ref rectAxisLimit);
							if (!m_chartAxisY._isShowing &&
								yAxisLimitCheck(m_chartAxisY2, rect))
							{
								testCount--;
								rectAxisLimit = rect;
								continue;
							}
							else
								Yawidth = m_chartAxisY2._awidth;
						}
					}
					// X is positioned in what the Y axes left, widened by one pixel on each side
					// through adjustedRect.
					Rectangle r1 = adjustedRect(rectAxisLimit.X, rectAxisLimit.Y, rectAxisLimit.Width, rectAxisLimit.Height);
					m_chartAxisX.AutoPosition(g, r1);
					if (m_chartAxisX._isShowing)
					{
						xAxisLimitCheck(g, ref Xheight, rectAxisLimit, ref r1);
						r1 = adjustedRect(m_chartAxisX._x, m_chartAxisX._y, m_chartAxisX._width, m_chartAxisX._height);
						// rectXawidthTaken becomes rect minus the X axis. It is the starting
						// rectangle for the second loop.
						m_chartAxisX.AdjustContainingRect(ref rectXawidthTaken, r1.Location, r1.Size);
					}
					// With no recorded extra margins, the layout is settled and the loop ends at
					// once.
					if (!m_extraMargins.IsEmpty)
					{
						// The X axis's own size is taken off the matching side of the extra
						// margins first, so it does not count as unused space.
						if (m_chartAxisX.isVertical)
						{
							if (m_chartAxisX.Compass.Equals(CompassEnum.West))
								m_extraMargins.X += m_chartAxisX.Size.Width;
							else
								m_extraMargins.Width -= m_chartAxisX.Size.Width;
						}
						else
						{
							if (m_chartAxisX.Compass.Equals(CompassEnum.South))
								m_extraMargins.Height -= m_chartAxisX.Size.Height;
							else
								m_extraMargins.Y += m_chartAxisX.Size.Height;
						}
						int new_extra;
						int diff = 0;
						// Width and Height of m_extraMargins are compared with Right and Bottom,
						// so here they act as edge coordinates. Example: rectForPlotArea.Left 10
						// and margin X 4 give diff 6; rect moves right by 6 and narrows by 6.
						if (rectForPlotArea.Left > m_extraMargins.X)
						{
							diff = rectForPlotArea.Left - m_extraMargins.X;
							rect.X += diff;
							rect.Width -= diff;
						}
						if (rectForPlotArea.Right < m_extraMargins.Width)
						{
							new_extra = m_extraMargins.Width - rectForPlotArea.Right;
							rect.Width -= new_extra;
							diff = 1;
						}
						if (rectForPlotArea.Top > m_extraMargins.Y)
						{
							diff = rectForPlotArea.Top - m_extraMargins.Y;
							rect.Y += diff;
							rect.Height -= diff;
						}
						if (rectForPlotArea.Bottom < m_extraMargins.Height)
						{
							new_extra = m_extraMargins.Height - rectForPlotArea.Bottom;
							rect.Height -= new_extra;
							diff = 1;
						}
						// Clamped so that repeated passes cannot push rect to negative coordinates
						// or sizes.
						if (rect.X < 0)
							rect.X = 0;
						if (rect.Y < 0)
							rect.Y = 0;
						if (rect.Width < 0)
							rect.Width = 0;
						if (rect.Height < 0)
							rect.Height = 0;
						// diff stays 0 only if no edge moved, which ends the loop. Any move costs
						// one of the five passes.
						if (diff == 0)
							testCount = 0;
						else
							testCount--;
					}
					else
						testCount = 0;
				} while (testCount > 0);
				// rectForPlotArea now holds the adjusted rect. The second loop restarts from the
				// space left after the X axis.
				rectForPlotArea = rect;
				rect = rectXawidthTaken;
				testCount = 5;

				//this is the same procedure as above
				//this procedure is repeated because of an inconsistency
				//seen in ifs square or perspective 2d/3d views, when
				//an axisY has a sizeDefault = 0, the other has a negative size default
				do
				{
					bool mustTest = false;
					rect = rectXawidthTaken;
					rectAux = rect;
					// The Draw parameter r is reused here as a scratch rectangle, inflated by one
					// pixel along the Y axis direction.
					r = inflatedYRect( rectAux );
					if (yAxesLimitCheck(g, r))
					{
						Ywidth = m_chartAxisY._awidth;
						Yawidth = m_chartAxisY2._awidth;
					}
					m_chartAxisY.AutoPosition(g, r);
					if (m_chartAxisY._isShowing)
					{		
						int newYwidth = m_chartAxisY._awidth;
						// If the earlier width was larger, the axis is forced back to it so it
						// does not shrink between passes. If the width changed from a measured
						// value, the new width is accepted and another pass is requested.
						if (Ywidth > newYwidth)
						{
							m_chartAxisY.ReAutoPositionUsingAWidth(Ywidth);
						}
						else if (Ywidth != newYwidth && Ywidth != Int32.MinValue)
						{
							if (!m_chartAxisY2._isShowing &&
								yAxisLimitCheck(m_chartAxisY, r))
							{
								newYwidth = m_chartAxisY._awidth;
							}
							Ywidth = newYwidth;
							m_chartAxisY.AdjustContainingRect(ref rectAxisLimit);
							mustTest = true;
						}
						r = inflatedYRect( m_chartAxisY._rect );
						// rect loses Y's rectangle, and Y2 and X are fitted into what remains.
						m_chartAxisY.AdjustContainingRect(ref rect, r.Location, r.Size);
					}
					if (y2UsingPlotArea)
					{
						Rectangle newRect = m_chartAxisY._rect;
						switch (m_chartAxisY2.Compass)
						{
							case CompassEnum.North:
								newRect.Height = newRect.Top - this._top;
								newRect.Y = this._top;
							break;
							case CompassEnum.South:
								newRect.Y = newRect.Bottom;
								newRect.Height = this._bottom - newRect.Y;
							break;
							case CompassEnum.West:
								newRect.Width = newRect.X - this.Location.X;
								newRect.X = this.Location.X;
							break;
							case CompassEnum.East:
								newRect.X = newRect.Right;
								newRect.Width = this._right - newRect.Left;
							break;
						}
						// Same strip placement as in the first loop, now using Y's rectangle from
						// this pass.
						m_chartAxisY2.AutoPosition(g, newRect);
					}
					else
					{
						r = rect;
						Rectangle rinf  = inflatedYRect(r);
						m_chartAxisY2.AutoPosition(g, rinf);
						if (m_chartAxisY2._isShowing)
						{
							int newYawidth = m_chartAxisY2._awidth;
							if (Yawidth > newYawidth)
							{
								// Same rule as for Y above: keep the larger earlier width, or
								// accept a changed measured width and request another pass.
								m_chartAxisY2.ReAutoPositionUsingAWidth(Yawidth);
							}
							else if (Yawidth != newYawidth && Yawidth != Int32.MinValue)
							{
								if (!m_chartAxisY._isShowing &&
									yAxisLimitCheck(m_chartAxisY2, rinf))
								{
									newYawidth = m_chartAxisY2._awidth;
								}
								Yawidth = newYawidth;
								m_chartAxisY2.AdjustContainingRect(ref rectAxisLimit);
								mustTest = true;
							}
							rinf = inflatedYRect( m_chartAxisY2._rect );
							m_chartAxisY2.AdjustContainingRect(ref rect, rinf.Location, rinf.Size);
						}
					}
					// rectAxisLimit is aligned with rect along the X axis's length, so X spans
					// exactly the space between the Y axes.
					if (m_chartAxisX.isVertical)
					{
						rectAxisLimit.Y = rect.Y;
						rectAxisLimit.Height = rect.Height;
					}
					else
					{
						rectAxisLimit.X = rect.X;
						rectAxisLimit.Width = rect.Width;
					}
					Rectangle r1 = adjustedRect(rectAxisLimit.X, rectAxisLimit.Y, rectAxisLimit.Width, rectAxisLimit.Height);
					m_chartAxisX.AutoPosition(g, r1);
					if (m_chartAxisX._isShowing)
					{
						bool canTest = true;
						if (m_chartAxisX.isVertical)
						{
							// canTest is false when the X extent matches the last measured value
							// (Xheight). The X axis then asks for no further pass.
							if (Xheight == m_chartAxisX._width)
								canTest = false;
							else
								xAxisLimitCheck(g, ref Xheight, rectAxisLimit, ref r1);
						}
						else
						{
							if (Xheight == m_chartAxisX._height)
								canTest = false;
							else
								xAxisLimitCheck(g, ref Xheight, rectAxisLimit, ref r1);
						}
						if (canTest)
						{
							r1 = adjustedRect(m_chartAxisX._x, m_chartAxisX._y, m_chartAxisX._width, m_chartAxisX._height);
							// Both rect and rectXawidthTaken lose the X axis, so the next pass
							// starts from the reduced space.
							m_chartAxisX.AdjustContainingRect(ref rect, r1.Location, r1.Size);
							m_chartAxisX.AdjustContainingRect(ref rectXawidthTaken, r1.Location, r1.Size);
							mustTest = true;
						}
					}
					// A pass in which nothing changed ends the loop; otherwise at most five passes
					// run.
					if (mustTest)
						testCount--;
					else
						testCount = 0;
				} while (testCount > 0);
				// The plot takes the final rect. The 3D deltas are computed only after the plot
				// has been placed, and each axis then adjusts to them.
				m_chartPlot.AutoPosition(g, rect);
				// Adjust ChartPlot and Axes for 3D
				_plotarea.m_view3d.CalculateDeltas();
				m_chartAxisX.Adjust3DPosition();
				m_chartAxisY.Adjust3DPosition();
				m_chartAxisY2.Adjust3DPosition();

				// Y2 is drawn only when the plot reports Y2 as valid.
				bool Y2Visible = m_chartPlot.IsY2Valid();

				// Draw the plot area
				if(m_chartPlot.Visible) m_chartPlot.BaseDraw(g, rect);	
			
				// The axes are drawn against the full area rectangle, not the shrunk plot
				// rectangle.
				rectAxisLimit = new Rectangle(m_location,m_size);
				if (!m_chartAxisX.OnTop)
				m_chartAxisX.Draw(g, rectAxisLimit);

				if (!m_chartAxisY.OnTop)
					m_chartAxisY.Draw(g, rectAxisLimit);

				if (!m_chartAxisY2.OnTop & Y2Visible)
					m_chartAxisY2.Draw(g, rectAxisLimit);

				// vertical alternate areas need to be drawn again 
				// so that hor lines are on top
				if (!m_chartAxisX.OnTop)
					m_chartAxisX.RedrawAxisLine(g);

				// Draw Primary Axis 
				if (!m_chartAxisY.OnTop)
					m_chartAxisY.RedrawAxisLine(g);

				if (!m_chartAxisY2.OnTop & Y2Visible)
					m_chartAxisY2.RedrawAxisLine(g);
		
				// Draw the plot area
				m_chartPlot.Draw(g, rect);	
				
				if (m_chartAxisX.OnTop)
					m_chartAxisX.Draw(g, rectAxisLimit);

				if (m_chartAxisY.OnTop)
					m_chartAxisY.Draw(g, rectAxisLimit);

				if (m_chartAxisY2.OnTop & Y2Visible)
					m_chartAxisY2.Draw(g, rectAxisLimit);
				
				if (m_chartAxisX.OnTop)
					m_chartAxisX.RedrawAxisLine(g);

				if (m_chartAxisY.OnTop)
					m_chartAxisY.RedrawAxisLine(g);

				if (m_chartAxisY2.OnTop & Y2Visible)
					m_chartAxisY2.RedrawAxisLine(g);
			}
			else
			{
				// Without axes, every axis size is zeroed and the plot takes the whole rect. Plot
				// content is drawn even when the plot background is not visible.
				m_chartAxisX.m_size = Size.Empty;
				m_chartAxisY.m_size = Size.Empty;
				m_chartAxisY2.m_size = Size.Empty;
				if(m_chartPlot.Visible)
				{
					m_chartPlot.AutoPosition(g, rect);
					m_chartPlot.BaseDraw(g, rect);
				}
				m_chartPlot.Draw(g, rect);
			}
		}



		internal override int getRegionCode(int XCoord, int YCoord)
		{
			// Order matters: plot, then Y2, then Y, then X, then the base area. The first nonzero
			// code wins.
			int code = m_chartPlot.getRegionCode(XCoord, YCoord);
			if (code == 0)
			{
				code = m_chartAxisY2.getRegionCode(XCoord, YCoord);
				if (code == 0)
				{
					code = m_chartAxisY.getRegionCode(XCoord, YCoord);
					if (code == 0)
					{
						code = m_chartAxisX.getRegionCode(XCoord, YCoord);
						if (code == 0)
						{
							code = base.getRegionCode(XCoord, YCoord);
						}
					}
				}
			}
			else
			{
				// check whether the scrolling element is chosen
				int axisCode = getAxisRegionCodeOnScrollbar(XCoord, YCoord);
				// A plot hit is replaced by an axis code when the point lies on that axis's
				// visible scrollbar.
				if (axisCode > 0)
				{
					code = axisCode;
				}
			}
			return code;
		}

		private int getAxisRegionCodeOnScrollbar(
			ChartAxis axis, int XCoord, int YCoord)
		{
			// Returns -1 unless the axis is hit with a positive code, its scrollbar is visible,
			// and the scrollbar's rectangle (GetRect(-1)) contains the point.
			int retval = -1;
			int axisCode = axis.getRegionCode(XCoord, YCoord);
			if (axisCode > 0 && axis.ScrollBar.IsVisible)
			{
				if (((IRectangleMapProvider)axis.ScrollBar).GetRect(-1).Contains(XCoord, YCoord))
				{
					retval = axisCode;
				}
			}
			return retval;
		}

		private int getAxisRegionCodeOnScrollbar( int XCoord, int YCoord)
		{
			int retval = -1;
			// Tries Y2, then Y, then X. Only a code greater than 1 is returned; anything else
			// yields -1.
			int axisCode = getAxisRegionCodeOnScrollbar(
				m_chartAxisY2, XCoord, YCoord);
			if (axisCode < 1)
			{
				axisCode = getAxisRegionCodeOnScrollbar(
					m_chartAxisY, XCoord, YCoord);
			}
			if (axisCode < 1)
			{
				axisCode = getAxisRegionCodeOnScrollbar(
					m_chartAxisX, XCoord, YCoord);
			}
			if (axisCode > 1)
			{
				retval = axisCode;
			}
			return retval;
		}

		internal AreaSerializer areaSerialization
		{
			get
			{
				// Each read builds a fresh snapshot.
				return new AreaSerializer( this );
			}
			set
			{
				// Copies the fields straight in. m_inverted is set without the axis invert calls
				// or the NotifyChanges that the Inverted setter makes.
				m_locationDefault = value.LocationDefault;
				m_sizeDefault = value.SizeDefault;
				m_visible = value.Visible;
				PlotArea.setVisibility(value.PlotVisible);
				PlotArea.m_anti_alias_data = value.PlotAntiAlias;
				m_inverted = value.Inverted;
				PlotArea.m_locationDefault = value.PlotLocation;
				PlotArea.m_sizeDefault = value.PlotSize;
				PlotArea.m_view3d.SetValues(value.Depth, value.Elevation, value.Rotation, value.Shading);
				// The margin is copied by value with fromOther, not shared with the serializer.
				m_margin.fromOther(value.Margin);
			}
		}

		internal bool UseKeys
		{
			get
			{
				// True if any of the three axes uses keys.
				return ( 
					AxisX.UseKeys ||
					AxisY.UseKeys ||
					AxisY2.UseKeys );
			}
		
		}

	}

	/// <summary>
	/// XML-serializable snapshot of a ChartArea. A value of (-1,-1) for locations and sizes means
	/// unset. Each ShouldSerialize/Reset pair follows the method naming pattern that serializers
	/// and designers look for.
	/// </summary>
	internal class AreaSerializer
	{
		private bool m_plotAntiAlias;
		private bool m_inverted;
		private int m_elevation;
		private int m_rotation;
		private int m_depth;
		private Point	m_location = new Point(-1,-1);
		private Size	m_size = new Size(-1,-1);
		private bool	m_visible = true;
		private bool	m_plotVisible = true;
		private Point	m_plotLocation = new Point(-1,-1);
		private Size	m_plotSize = new Size(-1,-1);
		private ShadingEnum	m_shading = ShadingEnum.ColorDark;
		private baseChartMargin m_margin = new baseChartMargin();

		/// <summary>
		/// A public parameterless constructor is required by XmlSerializer to create the object
		/// before setting its properties.
		/// </summary>
		public AreaSerializer(){}

		internal AreaSerializer( ChartArea area )
		{
			m_location = area.LocationDefault;
			m_size = area.SizeDefault;
			m_visible = area.Visible;
			m_plotVisible = area.PlotArea.Visible;
			m_inverted = area.Inverted;
			m_plotAntiAlias = area.PlotArea.m_anti_alias_data;
			m_elevation = area.PlotArea.m_view3d.Elevation;
			m_rotation = area.PlotArea.m_view3d.Rotation;
			m_depth = area.PlotArea.m_view3d.Depth;
			m_shading = area.PlotArea.m_view3d.Shading;
			m_plotLocation = area.PlotArea.LocationDefault;
			m_plotSize = area.PlotArea.SizeDefault;
			// The area's margin is copied into this object's own margin instance instead of
			// sharing the reference.
			m_margin.fromOther(area.m_margin);
		}

		[System.Xml.Serialization.XmlAttribute]
		public Point LocationDefault
		{
			get
			{
				return m_location;
			}
			set
			{
				m_location = value;
			}
		}


		public bool ShouldSerializeLocationDefault()
		{
			// Serialized when either coordinate is set. Example: (-1,5) is written.
			return (m_location.X != -1 || m_location.Y != -1);
		}

		public void ResetLocationDefault()
		{
			m_location = new Point(-1,-1);
		}

		[System.Xml.Serialization.XmlAttribute]
		public Size SizeDefault
		{
			get
			{
				return m_size;
			}
			set
			{
				m_size = value;
			}
		}
		public bool ShouldSerializeSizeDefault()
		{
			// Same rule as for location: either dimension not -1 means the size is written.
			return (m_size.Width != -1 || m_size.Height != -1);
		}

		public void ResetSizeDefault()
		{
			m_size = new Size(-1,-1);
		}

		[DefaultValue(true)]
		[System.Xml.Serialization.XmlAttribute]
		public bool Visible
		{
			get
			{
				return m_visible;
			}
			set
			{
				m_visible = value;
			}
		}

		[DefaultValue(true)]
		[System.Xml.Serialization.XmlAttribute]
		public bool PlotVisible
		{
			get
			{
				return m_plotVisible;
			}
			set
			{
				m_plotVisible = value;
			}
		}

		[DefaultValue(false)]
		[System.Xml.Serialization.XmlAttribute]
		public bool Inverted
		{
			get
			{
				return m_inverted;
			}
			set
			{
				m_inverted = value;
			}
		}

		/// <summary>
		/// The DefaultValue of 0 matches the uninitialized field, so untouched 3D values are
		/// skipped.
		/// </summary>
		[DefaultValue(0)]
		[System.Xml.Serialization.XmlAttribute]
		public int Depth
		{
			get
			{
				return m_depth;
			}
			set
			{
				m_depth = value;
			}
		}

		[DefaultValue(0)]
		[System.Xml.Serialization.XmlAttribute]
		public int Rotation
		{
			get
			{
				return m_rotation;
			}
			set
			{
				m_rotation = value;
			}
		}

		[DefaultValue(0)]
		[System.Xml.Serialization.XmlAttribute]
		public int Elevation
		{
			get
			{
				return m_elevation;
			}
			set
			{
				m_elevation = value;
			}
		}

		[DefaultValue(ShadingEnum.ColorDark)]
		[System.Xml.Serialization.XmlAttribute]
		public ShadingEnum Shading
		{
			get
			{
				return m_shading;
			}
			set
			{
				m_shading = value;
			}
		}

		public	baseChartMargin Margin
		{
			get{ return m_margin;}
			// Unlike the constructor, the setter stores the given instance itself.
			set{ m_margin = value;}
		}
		
		public bool ShouldSerializeMargin()
		{
			// The margin is written only when it differs from its defaults.
			return !m_margin.isDefault; 
		}

		[DefaultValue(false)]
		[System.Xml.Serialization.XmlAttribute]
		public bool PlotAntiAlias
		{
			get
			{
				return m_plotAntiAlias;
			}
			set
			{
				m_plotAntiAlias = value;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		public Point PlotLocation
		{
			get
			{
				return m_plotLocation;
			}
			set
			{
				m_plotLocation = value;
			}
		}
		public bool ShouldSerializePlotLocation()
		{
			// Same -1 sentinel rule as LocationDefault, applied to the plot's own location.
			return (m_plotLocation.X != -1 || m_plotLocation.Y != -1);
		}

		public void ResetPlotLocation()
		{
			m_plotLocation = new Point(-1,-1);
		}

		[System.Xml.Serialization.XmlAttribute]
		public Size PlotSize
		{
			get
			{
				return m_plotSize;
			}
			set
			{
				m_plotSize = value;
			}
		}

		public bool ShouldSerializePlotSize()
		{
			// Same -1 sentinel rule as SizeDefault, applied to the plot's own size.
			return (m_plotSize.Width != -1 || m_plotSize.Height != -1);
		}

		public void ResetPlotSize()
		{
			m_plotSize = new Size(-1,-1);
		}
	}
}

/*
 * Paints the non-data parts of one grid view and works out the style of every data cell. Those
 * parts are the column headers and footers, the current-cell marquee, in-cell buttons, the
 * scroll-box corner and error icons. DrawColumnHeaders and DrawColumnFooters loop over the
 * scrolling columns and the frozen columns, each clipped to its own rectangle, and hand each
 * column to a per-column method. That method reads the mouse position, sort and filter state and
 * popup state to choose borders and glyphs. GetCellStyle layers the normal, alternating-row,
 * column, fetched-row, selection or highlight and conditional styles in that order, then may raise
 * the owner's fetch-cell-style event and cache the result per row. The marquee and button code
 * reads the current row, current column, button location and button state fields kept by the rest
 * of the view.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using C1.Win.TrueDBGrid.Util;
namespace C1.Win.TrueDBGrid.BaseGrid
{
	#region View
	public partial class View : System.IDisposable, IDropDownConsumer, IGridBase
	{
		#region DrawColumnHeader
		/// <summary>
		/// Skips hidden columns and headings outside the clip, picks a hot, selector or normal
		/// style and adjusts its borders and glyphs. It draws the caption through the renderer or
		/// the style, then paints the filter and expression glyphs into right padding reserved for
		/// them and stores their rectangles on the column.
		/// </summary>
		internal void DrawColumnHeader(Graphics g, int col, Rectangle clip)
		{
			C1DisplayColumn c = (C1DisplayColumn)m_columns[col];
			if (c!=null && c.Visible)
			{
				//get bounds for current and prev headings
				Rectangle r = GetColumnHeadingRect(col);

				if (!clip.IntersectsWith(r))
					return ;

				bool pressed = false;
				bool hot = false;
				// Control.MousePosition is in screen coordinates, so it is converted to the
				// owner's client coordinates before it is compared with the heading rectangle r.
				Point p = new Point(Control.MousePosition.X,Control.MousePosition.Y);
				Point point= m_owner.PointToClient( p );

				// Hot tracking needs the mouse over the grid, inside both the heading and the
				// clip, and is suppressed while a column is being dragged (ColMoving). Pressed
				// also needs the left button held down.
				if ((_mouseOverGrid)
					&& (r.Contains(point))
					&& (clip.Contains(point))
					&& (m_resizeType != C1.Win.TrueDBGrid.ResizeType.ColMoving))
				{
					hot = true;
					if (Control.MouseButtons == MouseButtons.Left)
						pressed = true;
				}

				Style s;
				if (hot)
					s = GetColumnHeaderHotStyle(c);
				else
				{
					// When not hot, the current column gets the column selector style and every
					// other column gets the plain header style.
					if (m_currentColumn == col)
						s = GetColumnSelectorStyle(c);
					else
						s = GetColumnHeaderStyle(c);
				}

				// The heading the user clicked is drawn flat. Otherwise, in Popup flat mode, the
				// heading the popup tracker reports as raised is drawn raised.
				if (m_buttonPressed == HeaderButtonEnum.Header && col == m_colClicked)
				{
					s.Borders.BorderType = BorderTypeEnum.Flat;
				}
				else if (m_owner.m_flatMode == FlatModeEnum.Popup && m_popup.isRaised(PopupEnum.ColHeader, r, col, 0))
				{
					s.Borders.BorderType = BorderTypeEnum.Raised;
				}

				// A column without a header divider loses its right border. A column whose
				// preceding entry in m_columns has no divider loses its left border. The first
				// column returned by nextColumn(0) is exempt from the left-border test.
				if (!c.HeaderDivider)
					s.Borders.Right = 0;
				if ((col!= nextColumn(0)) && (!m_columns[col-1].HeaderDivider))
					s.Borders.Left = 0;

				// A sort glyph appears only when the owner allows sorting and the column has a
				// sort direction. It sits on the trailing side of the caption: right in
				// left-to-right layout, left in right-to-left.
				Bitmap mark=null;
				if (m_owner.m_allowSort)
				{
					if (c.m_dataCol.m_sortDir == SortDirEnum.Ascending)
						mark = (Bitmap)m_owner.Glyphs[GlyphType.SortAscending];
					else if (c.m_dataCol.m_sortDir == SortDirEnum.Descending)
						mark = (Bitmap)m_owner.Glyphs[GlyphType.SortDescending];
				}

				if (mark != null)
				{
					s.ForegroundImage = mark;
					if (IsRTL)
						s.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.LeftOfText;
					else
						s.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.RightOfText;
				}

				//RightToLeft
				if (IsRTL)
				{
					// In right-to-left layout the alignment is mirrored through
					// adjustHorzAlignmentForRTL, which is given the column's data type.
					s.HorizontalAlignment = adjustHorzAlignmentForRTL(s.HorizontalAlignment, c.m_dataCol.DataType, true);
				}

				/* Header Mark */
				Bitmap hMark = null;
				// The FilteredColumn glyph shows when the column filters data. Otherwise the
				// FilterEditor glyph shows only while the heading is hot. Both need
				// CanFilterHeader.
				if (((IColumn)c).CanFilterHeader && c.ColumnFiltersData())
				{
					 hMark = (Bitmap)m_owner.Glyphs[GlyphType.FilteredColumn];
				}
				else if (hot && ((IColumn)c).CanFilterHeader)
				{
					hMark = (Bitmap)m_owner.Glyphs[GlyphType.FilterEditor];
				}

				// A glyph is dropped when the heading is narrower than the glyph plus 2 px. For
				// example, a 16 px glyph needs r.Width of at least 18.
				if (hMark != null && hMark.Width + 2 > r.Width)
					hMark = null;
				if (hMark != null)
				{
					// Right padding is widened by the glyph width so the caption is laid out clear
					// of it. The same amount is taken off again after the caption is drawn, before
					// the glyph rectangle is computed.
					s.Padding.Right += hMark.Width;
				}

				/* Expression Editor Icon */
				Bitmap expMark = null;
				if (m_owner.IsExpressionSupported(ExpressionType.Grid) && c.AllowExpressionEditing)
				{
					expMark = (Bitmap)m_owner.Glyphs[GlyphType.ExpressionEditor];
				}

				if (expMark != null)
				{
					// The fit test uses the filter glyph's width when a filter glyph is present,
					// and otherwise the expression glyph's width plus 2 px.
					if ( (hMark != null ? hMark.Width : (expMark.Width + 2)) > r.Width)
						expMark = null;
				}
				if (expMark != null)
				{
					s.Padding.Right += expMark.Width;
				}

				// With a custom renderer, RenderCell reports which parts it painted. Draw then
				// gets the Border, BackColor and BackImage flags minus those. For example, if
				// RenderCell returns BackColor, Draw paints only the border and back image. The
				// row argument -1 marks a header cell.
				if (m_owner.Renderer != null)
				{
					int split = m_owner.m_splits.IndexOf(this);
					GridRenderer.CellType ctype = GridRenderer.CellType.ColumnHeader;
					if (hot) ctype = GridRenderer.CellType.ColumnHeaderHot;
					// Pressed is tested last, so it overrides hot when the left button is down
					// over the heading.
					if (pressed) ctype = GridRenderer.CellType.ColumnHeaderSelected;

					string value = c.m_dataCol.Caption;
					Styles.DrawCellFlags dcf = m_owner.RenderCell(g, r, split, -1, col, value, s, ctype);
					// The last rectangle passed to Draw is the frozen header area for frozen
					// columns and the scrolling header area otherwise.
					s.Draw(g, r, c.m_dataCol.Caption, hot, pressed, c.Frozen ? _frozenHeaderRect : m_headerRect, (Styles.DrawCellFlags.Border | Styles.DrawCellFlags.BackColor | Styles.DrawCellFlags.BackImage) & ~dcf);
				}
				else
					s.Draw(g, r, c.m_dataCol.Caption, hot, pressed, c.Frozen ? _frozenHeaderRect : m_headerRect);

				if (expMark != null)
				{
					// Removing this glyph's padding first, while the filter glyph's padding is
					// still in place, puts the expression glyph left of the filter glyph. For
					// example, with r.Right 200, base padding 2, border 1 and two 16 px glyphs,
					// the expression glyph's x is 200-18-1-16 = 165 and the filter glyph's x is
					// 200-2-1-16 = 181.
					s.Padding.Right -= expMark.Width;
					Rectangle imageRect = new Rectangle(r.Right - s.Padding.Right - s.Borders.Right - expMark.Width, r.Top + s.Borders.Top + s.Padding.Top + 2, expMark.Width, r.Height - 4);
					// The stored rectangle is the full-height slot, taken before vertical
					// centering. Storing Rectangle.Empty when there is no glyph clears any
					// rectangle left from an earlier paint.
					c.SetExpressionImgRect(imageRect);

					// Centers the glyph vertically in the slot. For example, a 20 px slot and a 16
					// px glyph give an offset of (20-16)/2 = 2, so Y moves down 2 and the height
					// becomes 16.
					if (imageRect.Height > expMark.Size.Height)
					{
						int reduceOffset = (imageRect.Height - expMark.Size.Height) / 2;
						imageRect.Y += reduceOffset;
						imageRect.Height = expMark.Size.Height;
					}
					g.DrawImageUnscaledAndClipped(expMark, imageRect);
				}
				else
				{
					c.SetExpressionImgRect(Rectangle.Empty);
				}
	
				if (hMark != null)
				{
					s.Padding.Right -= hMark.Width;
					Rectangle imageRect = new Rectangle(r.Right - s.Padding.Right - s.Borders.Right - hMark.Width, r.Top + s.Borders.Top + s.Padding.Top + 2, hMark.Width, r.Height - 4);
					c.SetFilterImgRect(imageRect);

					if (imageRect.Height > hMark.Size.Height)
					{
						int reduceOffset = (imageRect.Height - hMark.Size.Height) / 2;
						imageRect.Y += reduceOffset;
						imageRect.Height = hMark.Size.Height;
					}
					g.DrawImageUnscaledAndClipped(hMark, imageRect);
				}
				else
				{
					c.SetFilterImgRect(Rectangle.Empty);
				}
	
			
				//draw the design border for showing the header editor rect.
				if (DesignMode && col == _designCol)
				{
					// In design mode the heading selected for header editing (_designCol) is
					// outlined with a 2 px red pen.
					Pen pen = new Pen(Color.Red, 2.0f);
					g.DrawRectangle(pen, r);
					pen.Dispose();
				}
			}
		}
		#endregion DrawColumnHeader

		#region DrawColumnHeaders
		/// <summary>
		/// Draws nothing unless column headers are on. Scrolling columns GetLeftCol..GetRightCol
		/// (inclusive) are drawn clipped to m_headerRect. Frozen columns 0..FrozenIndex are then
		/// drawn clipped to _frozenHeaderRect, but only when frozen columns exist and that
		/// rectangle has a positive size.
		/// </summary>
		internal virtual void DrawColumnHeaders(PaintEventArgs e)
		{

			if (m_colHeaders)
			{
				e.Graphics.SetClip(m_headerRect);

				for (int col=GetLeftCol(false); col<=GetRightCol(false); col++)
				{
					DrawColumnHeader(e.Graphics, col, e.ClipRectangle);
				}

				if ((FrozenIndex > -1) && (_frozenHeaderRect.Width > 0) && (_frozenHeaderRect.Height > 0))
				{
					e.Graphics.SetClip(_frozenHeaderRect);
					for (int col=0; col<=FrozenIndex; col++)
					{
						DrawColumnHeader(e.Graphics, col, e.ClipRectangle);
					}
				}
			}
		}
		#endregion DrawColumnHeaders

		#region DrawColumnFooter
		/// <summary>
		/// Draws one footer with a ControlDark line above and below. It works on a clone of
		/// FooterStyle, so the border changes here never reach the column's own style.
		/// </summary>
		internal void DrawColumnFooter(Graphics g, int col, Rectangle clip)
		{
			using (Pen p = new Pen(SystemColors.ControlDark))
			{
				C1DisplayColumn c = (C1DisplayColumn)m_columns[col];
				if (c != null && c.Visible)
				{
					Rectangle r = GetColumnFooterRect(col);
					if (clip.IntersectsWith(r))
					{
						Style s = c.FooterStyle.Clone();
						// The clicked footer is drawn flat, and in Popup mode the footer the
						// tracker reports as raised is drawn raised, as with headings.
						if (m_buttonPressed == HeaderButtonEnum.Footer
							&& col == m_colClicked)
						{
							s.Borders.BorderType = BorderTypeEnum.Flat;
						}
						else if (m_owner.m_flatMode == FlatModeEnum.Popup && m_popup.isRaised(PopupEnum.ColFooter, r, col, 0))
						{
							s.Borders.BorderType = BorderTypeEnum.Raised;
						}

						if (!c.FooterDivider)
							s.Borders.Right = 0;
						if ((col!= nextColumn(0)) && (!m_columns[col-1].FooterDivider))
							s.Borders.Left = 0;

						//RightToLeft
						if (IsRTL)
						{
							s.HorizontalAlignment = adjustHorzAlignmentForRTL(s.HorizontalAlignment, c.m_dataCol.DataType, true);
						}

						// The top line is drawn on r's first row, then r moves down one pixel and
						// shrinks by one so the style's border does not cover the line.
						g.DrawLine(p,r.Left, r.Top, r.Right, r.Top);
						//adjust drawRect to move the border otherwise border will be clipped
						r.Y += 1;
						r.Height -= 1;

						bool pressed = false;
						Point pt = new Point(Control.MousePosition.X,Control.MousePosition.Y);
						Point point = m_owner.PointToClient( pt );

						// Footers have no hot state. Pressed only requires the left button to be
						// down over the footer, and unlike headings it does not check that the
						// mouse is over the grid.
						if (r.Contains(point) && clip.Contains(point) &&
							(Control.MouseButtons == MouseButtons.Left))
						{

							pressed = true;
						}

						// With System flat mode, XP themes available and no footer divider, the
						// drawing rectangle is widened 3 px past the column's right edge.
						if (!c.FooterDivider && m_owner.m_flatMode == FlatModeEnum.System && C1XpTheme.Available)
							r.Width += 3;

						C1DataColumn dc = c.m_dataCol;
						// FooterValue, when set, takes precedence over FooterText. For example, a
						// FooterValue of 12.5 shows "12.5" whatever FooterText holds.
						string footerText = (dc.FooterValue != null) ?
							dc.FooterValue.ToString() :
							dc.FooterText;

						s.Draw(g, r, footerText, false, pressed, c.Frozen ? _frozenFooterRect : m_footerRect);
						g.DrawLine(p,r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
					}
				}
			}
		}
		#endregion

		#region DrawColumnFooters
		/// <summary>
		/// Frozen footers 0..FrozenIndex are drawn first, under whatever clip the Graphics already
		/// has. The clip is then set to m_footerRect for the scrolling columns.
		/// </summary>
		internal virtual void DrawColumnFooters(PaintEventArgs e)
		{
			if (m_colFooters)
			{
				if (FrozenIndex > -1)
				{
					for (int col=0;col<=FrozenIndex;col++)
					{
						DrawColumnFooter(e.Graphics, col, e.ClipRectangle);
					}
				}
	
				e.Graphics.SetClip(m_footerRect);

				for (int col=GetLeftCol(false); col<=GetRightCol(false); col++)
				{
					DrawColumnFooter(e.Graphics, col, e.ClipRectangle);
				}
			}
		}
		#endregion

		#region ShowExpandIcons

		/// <summary>
		/// Indicates whether Expand/Collapse buttons for grouped/child grids or hierarchical views are shown.
		/// </summary>
		[
		 C1.Win.TrueDBGrid.Localization.C1Category("Appearance"),
		 C1.Win.TrueDBGrid.Localization.C1Description("Split.ShowExpandIcons", "Indicates whether Expand/Collapse buttons for grouped/child grids or hierarchical views are shown."),
		 RefreshProperties(RefreshProperties.Repaint),
		 DefaultValue(true)
		]
		public bool ShowExpandIcons
		{
			get{return _showExpandIcons;}
			set
			{
				// Repaints only when the value actually changes, so assigning the same value costs
				// nothing.
				if(_showExpandIcons != value)
				{
					_showExpandIcons = value;
					Invalidate();
				}
			}
		}
		#endregion

		#region AdjustForButtons
		/// <summary>
		/// Returns the width reserved for an in-cell button, which is the system vertical scrollbar
		/// width, the same width RenderButton carves off. It returns 0 when the column has no
		/// button, or when the button is neither always shown nor on the active cell.
		/// </summary>
		internal int AdjustForButtons(int row, int col, bool button, bool buttonAlways, bool activecell)
		{
			int offset = 0;
			//if we are rendering buttons, compensate for button offset
			if (button && (buttonAlways | activecell))
				offset = SystemInformation.VerticalScrollBarWidth;
			return offset;
		}
		#endregion

		#region DrawMarquee
		/// <summary>
		/// Draws the focus marquee only when marquees are enabled, this view has focus and is the
		/// owner's current view, it has columns, and the current row index is below m_rows.Count.
		/// Hidden rows and hidden columns return early.
		/// </summary>
		internal virtual void DrawMarquee(PaintEventArgs e)
		{
			//only draw marquee is this view has focus
			if (m_shouldDrawMarquee && HasFocus && (m_owner.m_views.CurrentView == this) && (MaxCols>0)
				&& (m_rows.Count > m_currentRow))
			{
				if (!m_rows[m_currentRow].Visible) return;
				Rectangle r = CellTextRect(m_currentRow, m_currentColumn);
				C1DisplayColumn c = m_columns[m_currentColumn];
					
				if (!c.Visible)
					return;

				// Button-text cells draw their own button border, so the marquee is pulled in 1 px
				// to sit inside it.
				if (c.ButtonText)
					r.Inflate(-1, -1);

				// Fix for Bug #32, changed to intersect with frozen-rect to paint on frozen area as well as the data area.
				if (m_currentColumn <= FrozenIndex)
				{
					// The cell rectangle is trimmed to the frozen area for frozen columns and to
					// the data area otherwise, so the marquee never spills into the other region.
					r.Intersect(_frozenRect);
					//marquee will be splitted in 2 sub parts, using the left part only if the current column is frozen, 
					//using the right part only if the current column is not frozen
				}
				else
				{
					r.Intersect(m_dataRect);
				}

				MarqueeEnum mq = m_marquee;
				// The && binds before ||. FloatingEditor becomes a dotted cell border when
				// HasSpecialVItems is true, and any ButtonText column always uses a dotted cell
				// border.
				if ((mq == MarqueeEnum.FloatingEditor) && HasSpecialVItems() || c.ButtonText)
				{
					mq = MarqueeEnum.DottedCellBorder;
				}

				// Both pens take their colors from the current cell's style: MarqueeBorderColor
				// for the marquee and ForeColor for the raised-cell edges.
				using (Style style = GetCellStyle(m_currentRow, m_columns[m_currentColumn], false, false))
				{
					using (Pen p = new Pen(style.MarqueeBorderColor, 1.0f))
					{
						using (Pen border = new Pen(style.ForeColor, 1.0f))
						{//adjust the rectangle to fix the 1 pixel offset issue
							// A GDI+ DrawRectangle with a 1 px pen covers width+1 by height+1
							// pixels, so the rectangle is shrunk by one to keep the outline inside
							// the cell.
							if (mq == MarqueeEnum.DottedCellBorder ||
								mq == MarqueeEnum.SolidCellBorder)
							{
								r.Width -= 1;
								r.Height -= 1;
							}
							else if (mq == MarqueeEnum.DottedRowBorder)
							{
								// The row border runs from the left of the data area (joined with
								// the frozen area when frozen columns exist) to the right edge of
								// the rightmost visible column. The left edge is pushed to
								// GetRowMarqueeOffset when that is further right. For example,
								// with rdata.X 20 and an offset of 50, r.X becomes 50 and the
								// width drops by 30.
								Rectangle rdata = m_dataRect;
								if (FrozenIndex > -1)
								{
									rdata = Rectangle.Union(m_dataRect, this._frozenRect);
								}

								// fix for Bug #33
								Rectangle rfix = CellTextRect(m_currentRow, GetRightCol(false));
								r.X = rdata.X;
								r.Width = rfix.Right - rdata.Left;
								int offs = 0;
								int marOffset = GetRowMarqueeOffset();
								if (marOffset > r.X) 
								{
									offs = marOffset - r.X;
									r.X = marOffset;
									r.Width -= offs;
								}
								// The row border is drawn on a Graphics created from the owner,
								// which is not limited to this paint's clip rectangle, and then
								// again on e.Graphics.
								using (Graphics g = m_owner.CreateGraphics())
								{
									DrawMarqueeRect(mq, p, border, g, r);
								}
							}

							DrawMarqueeRect(mq, p, border, e.Graphics, r);
						}
					}
				}
			}
		}
		#endregion DrawMarquee

		#region DrawMarqueeRect
		/// <summary>
		/// HighlightRowRaiseCell draws the left and top edges with the border pen and the right and
		/// bottom edges with the marquee pen. Dotted styles set the marquee pen's DashStyle to Dot,
		/// which changes the pen object passed in. Any other marquee value draws nothing here.
		/// </summary>
		internal void DrawMarqueeRect(MarqueeEnum mq, Pen p, Pen pborder, Graphics g, Rectangle r)
		{
			switch(mq)
			{
				case MarqueeEnum.HighlightRowRaiseCell:
				{
					g.DrawLine(pborder, r.Left, r.Bottom, r.Left, r.Top);
					g.DrawLine(pborder, r.Left, r.Top, r.Right, r.Top);
					g.DrawLine(p, r.Right, r.Top, r.Right, r.Bottom);
					g.DrawLine(p, r.Right, r.Bottom, r.Left, r.Bottom);
					return;
				}
				case MarqueeEnum.DottedCellBorder:
				case MarqueeEnum.DottedRowBorder:
				{
					p.DashStyle = DashStyle.Dot;
					g.DrawRectangle(p, r);
					return;
				}
				case MarqueeEnum.SolidCellBorder:
				{
					g.DrawRectangle(p, r);
					return;
				}
			}
		}
		#endregion DrawMarqueeRect

		#region GetRowMarqueeOffset
		//overridden by RowView to return the invisible rows width
		internal virtual int GetRowMarqueeOffset()
		{
			return 0;
		}
		#endregion GetRowMarqueeOffset

		#region DrawScrollBox
		/// <summary>
		/// Draws the scroll box for the horizontal and vertical scrollbars.
		/// </summary>
		/// <param name="e"></param>
		private void DrawScrollBox(PaintEventArgs e)
		{
			if(m_horzSB.Visible && m_vertSB.Visible)
			{
				// The corner square where both scrollbars meet is as wide as the vertical bar and
				// as tall as the horizontal bar. It sits at the bottom right, or the bottom left
				// in right-to-left layout, and is filled with the Control brush under XP theming
				// and the ScrollBar brush otherwise.
				Rectangle rScroll = m_clientRect;
				rScroll.Width = m_vertSB.Width;
				rScroll.Height = m_horzSB.Height;
				rScroll.Y = m_clientRect.Bottom - rScroll.Height;
				if(! IsRTL)
				{
					rScroll.X = m_clientRect.Right-rScroll.Width;
				}
				else
				{
					rScroll.X = m_clientRect.X;
				}
	
				Brush brScroll = SystemBrushes.ScrollBar;
				if(XpTheme)
					brScroll =  SystemBrushes.Control;
				e.Graphics.FillRectangle( brScroll, rScroll);
			}

			// Each split sizer is painted as a raised 3D box only when that direction of splitting
			// is allowed and the matching scrollbar is visible.
			if( AllowVerticalSplit && m_vertSB.Visible )
			{
				e.Graphics.FillRectangle( SystemBrushes.Control, RectVertSplitSizer);
				ControlPaint.DrawBorder3D( e.Graphics, RectVertSplitSizer, Border3DStyle.Raised);
			}
			if( AllowHorizontalSplit && m_horzSB.Visible )
			{
				e.Graphics.FillRectangle( SystemBrushes.Control, RectHorzSplitSizer);
				ControlPaint.DrawBorder3D( e.Graphics, RectHorzSplitSizer, Border3DStyle.Raised);
			}
		}
		#endregion DrawScrollBox

		#region DrawCellLines
		/// <summary>
		/// Rectangle is a struct, so shrinking r here does not change the caller's rectangle. The
		/// row divider and the column's own divider then draw the horizontal and vertical lines.
		/// </summary>
		internal virtual void DrawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn c)
		{
			//adjust for the overlapping lines
			r.Height-=1;
			r.Width-=1;

			//Draw divider lines based on the current line style
			RowDivider.DrawHorizontalLine(e.Graphics, r);
			c.ColumnDivider.DrawVerticalLine(e.Graphics, r, IsRTL);
		}
		#endregion DrawCellLines

		#region GetCellStyle
		/// <summary>
		/// Looks up the column's index in this view. When the column belongs to the view and row is
		/// below m_rows.Count, it fetches the cell's data as text and applies the full style rules.
		/// Otherwise it returns a clone of the normal style. Either way the caller gets its own
		/// instance, which DrawMarquee disposes.
		/// </summary>
		public Style GetCellStyle(int row, C1DisplayColumn dc, bool ignoreSelection = false, bool ignoreFetchRowStyle = false)
		{
			Style s = null;
			int index = m_columns.IndexOf(dc);
			if (index >= 0 && row < m_rows.Count)
			{
				object v = GetData(row, dc, -1);
				s = GetCellStyle(row, index, v.ToString(), ignoreSelection, false, false, ignoreFetchRowStyle, false);
			}
			return s != null ? s : m_styleNormal.Clone();
		}
		internal virtual Style GetDataCellStyle(ViewRow viewRow, int row, int col, string celltext)
		{
			// Styles for data cells ignore selection and highlight.
			return GetCellStyle(row, col, celltext, true, false, true);
		}

		//for calculated columns, in remote enviroment would
		//have the same defect as the original
		protected internal virtual Style GetCellStyle(int row, int col, string celltext, bool global = false)
		{
			return GetCellStyle(row, col, celltext, false, global, false);
		}
        
		// fix for Bug #9
		internal virtual bool activeMarqueeCol(int col)
		{
			return col == m_currentColumn;
		}

		/// <summary>
		/// Builds a new style for one cell by merging layers onto a clone of the normal style. A
		/// true value for global also turns off selection, the active-row marquee and the
		/// fetch-row-style step, so row-specific styling is left out.
		/// </summary>
		internal Style GetCellStyle(int row, int col, string celltext, bool ignoreSelection, bool global, bool ignoreHighlight = false, bool ignoreFetchRowStyle = false, bool editorStyle = false)
		{
			if (global)
				ignoreSelection = true;

			bool activeMargueCell = ((row == m_currentRow) && !global);
			// fix for Bug #9
			bool activeCol = activeMarqueeCol(col);

			CellStyleFlag flags = CellStyleFlag.NormalCell;
			//always start with normal style.

			Style s = m_styleNormal.Clone();
			C1DisplayColumn dc = m_columns[col];

			if (m_alternatingRows)
			{
				// Alternation uses the row index: row 0, 2, 4 get the even-row style and 1, 3, 5
				// the odd-row style.
				if (row % 2 == 0)
				{
					s._mergeWithNameStyle(m_styleEvenRow,false);
				}
				else
				{
					s._mergeWithNameStyle(m_styleOddRow,false);
				}
			}

			//merge the style on top of the normal to give the new style.  
			s._mergeWithNameStyle(dc.Style, true);

			// Normally FetchRowStyle is called for the row and m_curRowStyle is merged. With
			// ignoreFetchRowStyle, only an entry already in m_rowStyles for that row is merged,
			// and FetchRowStyle is not called.
			if ((m_fetchRowStyle) && (!global))
			{
				if (ignoreFetchRowStyle == false)
				{	
					FetchRowStyle(row);
					s._mergeWithNameStyle(m_curRowStyle, true);
				}
				else
				{
					if (m_rowStyles.ContainsKey(row))
						s._mergeWithNameStyle((Style)m_rowStyles[row], true);
				}
			}

			//now just merge the new style on top of whatever was there
			bool selected = false;
			bool rowselected = false;

			if (!ignoreSelection)
			{
				if (m_owner.m_selRows.IndexOf(row) != -1)
					rowselected = true;

				// In range-selection mode a cell is selected only when both its column and its row
				// are selected. Otherwise either one is enough, as is a selected merged cell. For
				// example, a selected column on an unselected row counts as selected only outside
				// range mode.
				if (m_owner.m_selRange)
				{
					if (dc.m_dataCol.m_selected & rowselected)
						selected = true;
				}
				else
				{
					if (dc.m_dataCol.m_selected | rowselected)
						selected = true;
					else if (IsMergedCellSelected(row, col))
						selected = true;
				}
			}

			bool rowMarquee = ((m_marquee == MarqueeEnum.HighlightRow) || (m_marquee == MarqueeEnum.HighlightRowRaiseCell));
			// Selection takes precedence over highlight. Highlight applies to the current row for
			// the row-highlight marquees. For HighlightCell it applies only to the marquee column,
			// while this view has focus and is the current view.
			if (selected)
			{
				s._mergeWithNameStyle(m_styleSelected, false);
			}
			// fix for Bug #9: highlight EVERY active marquee cell when RowMarquee is HightlightCell
			else if ((!ignoreHighlight & activeMargueCell) 
				&& (rowMarquee || (m_marquee == MarqueeEnum.HighlightCell && activeCol && HasFocus && (m_owner.m_views.CurrentView == this))))
			{
				s._mergeWithNameStyle(m_styleHighLightRow, false);
			}

			//Populate Cell Style Flags for Conditional Coloring
			if (rowselected)
				flags |= CellStyleFlag.SelectedRow;
			
			if (activeMargueCell)
			{
				if (rowMarquee)
					flags |= CellStyleFlag.MarqueeRow;
				
				if (activeCol)
					flags |= CellStyleFlag.CurrentCell;
				
				if (m_owner.IsDirty(dc.m_dataCol))
					flags |= CellStyleFlag.UpdatedCell;
			}

			/* Conditional Formatting */
			bool hasCondition = false;
			if (hasCondition = dc.Style.hasCellCondition())
			{
				if (hasCondition)
				{
					Style style;
					// A column with cell conditions merges the style whose condition matches these
					// flags and the cell text.
					if (dc.Style.match(out style, flags, celltext))
						s._mergeWithNameStyle(style, false);
				}
			}

			// Each row's cached entry holds the flags, selection state and editor mode it was made
			// for. When any of them differs, or there is no entry, the owner's FetchCellStyle
			// event is raised with s so handlers can change it. The result is then cached and a
			// clone is returned. On a hit, a clone of the cached style is returned, so callers
			// never change the cached instance.
			if (dc.FetchStyle)
			{
				Styles.cacheStyle c = (Styles.cacheStyle)dc._fetchStyle[row];
				if (c == null || c._condition != flags || c._selected != selected 
					|| c._editing != editorStyle)
				{
					int split = m_owner.m_splits.IndexOf(this);
					FetchCellStyleEventArgs e = new FetchCellStyleEventArgs(flags, split, row, col, s, dc);
					m_owner.NotifyFetchCellStyle(e);

					//fetchstyle event can disable fetch style for this column
					dc._fetchStyle[row] = new Styles.cacheStyle(flags, s, selected, editorStyle);
					s = s.Clone(); //prevent altering cache
				}
				else //use caches style
				{
					s = c._style.Clone(); //prevent altering cache
				}
			}

			return s;
		}
		#endregion GetCellStyle

		#region IsMergedCellSelected
		/// <summary>
		/// The base view has no merged cells, so no cell is selected through merging.
		/// </summary>
		internal virtual bool IsMergedCellSelected(int row, int col)
		{
			return false;
		}
		#endregion IsMergedCellSelected

		#region RenderButtonOnRow
		/// <summary>
		/// Determines whether the button should be rendered on this row.
		/// this is for eventual handling of cardseparatorheight for CardView
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		internal virtual bool RenderButtonOnRow(int row)
		{
			// The base view allows buttons on every row.
			return true;
		}
		#endregion

		#region RenderInnerCell
		/// <summary>
		/// Buttons are drawn when the row allows them, the column has a button or button text, and
		/// the button is either always shown or on the active cell of the current view. Button-text
		/// cells are drawn entirely as a button. Otherwise a drop-down button is carved off the
		/// right edge. In both cases r is updated to the remaining inner area.
		/// </summary>
		internal virtual bool RenderInnerCell(Graphics g, Style style, ref Rectangle r, int col, int row, string val, 
			bool button, bool buttonText, bool buttonAlways, bool buttonCustomStyle,
			bool activecell, Image buttonPicture, bool cellError, bool alwaysCanEdit = false)
		{
			bool flag = false;
			if (RenderButtonOnRow(row) && (button || buttonText))      // FB #28107
			{
				if ((buttonAlways) || 
					((activecell && (m_owner.m_views.CurrentView == this))))
				{
					if (buttonText)
					{
						r = RenderButtonWithText(g, style, r, col, row, val, buttonText, buttonAlways, buttonCustomStyle, activecell);
						return flag;
					}
					r = RenderButton(g, style, r, col, row, buttonCustomStyle, buttonPicture);
				}
			}
			return flag;
		}
		#endregion

		#region Render a button, and adjust the inner cell rect
		/// <summary>
		/// The button slot is one vertical-scrollbar width taken from the right of r. For example,
		/// with r at X 100 and width 80 and a 17 px scrollbar, r keeps width 63 and the button gets
		/// X 163 and width 17. The narrowed r is returned for the cell text.
		/// </summary>
		private Rectangle RenderButton(Graphics g, Style style, Rectangle r, int col, int row, bool buttonCustomStyle, Image buttonPicture)
		{
			Rectangle c = r;
			c.Width = SystemInformation.VerticalScrollBarWidth;
			r.Width -= SystemInformation.VerticalScrollBarWidth;
			c.X = r.Right;

			ButtonState bs = ButtonState.Normal;

			// Flat mode always gives a flat button. The button at m_buttonLoc (X is the row, Y the
			// column) uses the stored m_buttonState. In Popup mode the button is raised only where
			// the tracker says so.
			if (m_owner.m_flatMode == FlatModeEnum.Flat)
			{
				bs = ButtonState.Flat;
			}
			else if (row == m_buttonLoc.X && col == m_buttonLoc.Y)
			{
				bs = m_buttonState;
			}
			else if (m_owner.m_flatMode == FlatModeEnum.Popup)
			{
				bs = m_popup.isRaised(PopupEnum.Cell, c, col, row) ? ButtonState.Normal : ButtonState.Flat;
			}

			if ((C1XpTheme.Available) && !DesignMode)
			{					
				// Any non-normal state is drawn pressed. Otherwise the button is hot when the
				// mouse is inside the button shrunk by 1 px on each side.
				ThemeStateEnum themeS = ThemeStateEnum.Normal;
				if (bs != ButtonState.Normal)
				{
					themeS = ThemeStateEnum.Pressed;
				}
				else
				{
					Point pt = new Point(Control.MousePosition.X,Control.MousePosition.Y);
					Point ptt = m_owner.PointToClient(pt);
					Rectangle tmprect = new Rectangle(c.Left+1, c.Top+1, c.Width-2, c.Height-2);

					if (tmprect.Contains(ptt))
						themeS = ThemeStateEnum.Hot;
				}

				if (!buttonCustomStyle)
				{//change the rectangle otherwise button borders are clipped
					c.Inflate(1,1);

					// Theme for grid appearances #21119 -- begin
					C1TrueDBGrid _grid = m_owner as C1TrueDBGrid;
					// When the grid has a theme proxy, the button is painted with the filter bar
					// colors, or the selected colors when it is hot or pressed, instead of the
					// theme's push button.
					if (_grid.ThemeProxy != null)
					{
						Rectangle rc = c;
						rc.Inflate(-1, -1);
						Color bk = _grid.FilterBarStyle.BackColor;
						Color fr = _grid.FilterBarStyle.ForeColor;
						if (themeS != ThemeStateEnum.Normal)
						{
							bk = _grid.SelectedStyle.BackColor;
							fr = _grid.SelectedStyle.ForeColor;
						}
						using (SolidBrush sb = new SolidBrush(bk))
							g.FillRectangle(sb, rc);
						using (Pen b = new Pen(fr))
							g.DrawRectangle(b, rc);
					}
					else
						m_owner._theme.DrawPushButton(g, c, themeS);
					// -- end
					r.Inflate(-1,-1);
				}
				// The picture or the down arrow is drawn 2 px inside the button, and custom-style
				// buttons add a raised or flat 3D border. The slot is then restored to its size.
				c.Inflate(-2,-2);

				if (buttonPicture != null)
				{
					g.DrawImage(buttonPicture, c);
				}
				else
					DrawDownArrow(g, c, this.m_styleNormal.ForeColor);

				if (buttonCustomStyle)
				{
					Border3DStyle bs3 = (bs == ButtonState.Normal) ? Border3DStyle.Raised : Border3DStyle.Flat;
					bs3 |= Border3DStyle.Adjust;

					ControlPaint.DrawBorder3D(g, c, bs3);
				}
				c.Inflate(2,2);
			}
			else if (c.Height > 0 && c.Width > 0)
			{
				if (buttonPicture != null)
				{
					c.Inflate(-2,-2);
					g.DrawImage(buttonPicture, c);
					Border3DStyle bs3 = (bs == ButtonState.Normal) ? Border3DStyle.Raised : Border3DStyle.Flat;
					bs3 |= Border3DStyle.Adjust;
					ControlPaint.DrawBorder3D(g, c, bs3);		
					c.Inflate(2,2);
				}
				else
					ControlPaint.DrawComboButton(g, c, bs);
			}

			c.Y = c.Bottom;
			c.Height = r.Bottom - c.Top;
			g.FillRectangle(style.BackBrush, c);
			return r;
		}

		/// <summary>
		/// Works out pressed and raised. At the stored button location with a non-normal state,
		/// both are true. In Flat mode only pressed is true. In Popup mode both are true when the
		/// tracker says the cell is not raised. The border, back color and opaque settings are
		/// written onto the style object passed in.
		/// </summary>
		private Rectangle RenderButtonWithText(Graphics g, Style style, Rectangle r, int col, int row, string val, 
			bool buttonText, bool buttonAlways, bool buttonCustomStyle, bool activecell)
		{
			bool pressed = false;
			bool drawraised = false;
			if (row == m_buttonLoc.X && col == m_buttonLoc.Y && m_buttonState != ButtonState.Normal)
			{
				drawraised = pressed = true;
			}
			else if (m_owner.m_flatMode == FlatModeEnum.Flat)
			{
				pressed = true;
			}
			else if (m_owner.m_flatMode == FlatModeEnum.Popup)
			{
				drawraised = pressed = !(m_popup.isRaised(PopupEnum.Cell, r, col, row));
			}

			if ((C1XpTheme.Available) && !DesignMode)
			{
				// With themes, the text is drawn without borders and, unless the style is custom,
				// with the opaque attribute cleared. A themed push button is then drawn over the
				// style's inner rectangle, and r is returned shrunk by 1 px.
				if (!buttonCustomStyle)
				{
					style.m_style.SetAttribute(Styles.AttributeFlags.Opaque, false);
					style.DrawNoBDR(g, r, val);
				}
				Rectangle c = style.innerRect(r);
				
				ThemeStateEnum themeS = ThemeStateEnum.Normal;
				if (drawraised && pressed)
				{
					themeS = ThemeStateEnum.Pressed;
				}
				else
				{
					Point pt = new Point(Control.MousePosition.X,Control.MousePosition.Y);
					Point ptt = m_owner.PointToClient(pt);
					Rectangle tmprect = c;
					tmprect.Inflate(-1,-1);

					if (tmprect.Contains(ptt))
						themeS = ThemeStateEnum.Hot;
				}
				style.Borders.draw(g, r);
				c.Inflate(1,1);
				m_owner._theme.DrawPushButton(g, c, themeS);
				r.Inflate(-1,-1);
			}
			else
			{
				if (pressed)
				{
					style.Borders.BorderType = BorderTypeEnum.Flat;
				}
				else
				{
					style.Borders.BorderType = BorderTypeEnum.Raised;
				}

				// The back color becomes Control when the style sets neither a back image nor a
				// back color. It also does when the button is always shown, or when this is a
				// button-text cell on the active cell.
				if ((!style.m_style.HasAttribute(Styles.AttributeFlags.BackgroundImage) && !style.m_style.HasAttribute(Styles.AttributeFlags.BackColor))
					|| (buttonAlways | (buttonText && activecell)))
				{
					style.BackColor = SystemColors.Control;
				}

				style.Borders.draw(g, r);

				//adjust for the default pressed/selected border, add one for inflated border
				if (pressed && drawraised)
				{
					r.X += 2;
					r.Width -= 2;
					r.Y += 2;
					r.Height -= 2;
				}
				r = style.innerRect(r);
			}
			return r;
		}

		/// <summary>
		/// Draws a filled, outlined triangle pointing down. Its top edge is a third of the way down
		/// rc, and its half-width and height h are a third of the smaller of rc's height and the
		/// horizontal scrollbar height. For example, rc at (0,0) sized 17x17 with a 17 px scrollbar
		/// gives top 5 and h 5, so the points are (3,5), (13,5) and (8,10).
		/// </summary>
		internal static void DrawDownArrow(Graphics g, Rectangle rc, Color color)
		{
			int top = rc.Top + rc.Height / 3;
			int h = Math.Min(SystemInformation.HorizontalScrollBarHeight, rc.Height) /3;
			int center = rc.Left + rc.Width / 2;

			Point p1 = new Point(center - h, top);
			Point p2 = new Point(center + h, top);
			Point p3 = new Point(center, top + h);

			Point[] points = {p1, p2, p3};
			using (SolidBrush brush = new SolidBrush(color))
			{
				g.FillPolygon(brush, points);
			}
			using (Pen pen = new Pen(color))
			{
				g.DrawPolygon(pen, points);
			}
		}
		#endregion Render a button, and adjust the inner cell rect
		#region ActiveCell
		/// <summary>
		/// The active cell is the one at the current row and current column.
		/// </summary>
		internal virtual bool ActiveCell(int row, int col)
		{
			return m_currentRow == row && m_currentColumn == col;
		}
		/// <summary>
		/// Applies the same selection rule as GetCellStyle, but without the merged-cell check.
		/// </summary>
		internal virtual bool IsSelected(int row, int col)
		{
			C1DisplayColumn dc = m_columns[col];
			bool selected = false;
			bool rowselected = false;

			if (m_owner.m_selRows.IndexOf(row) != -1)
				rowselected = true;

			if (m_owner.m_selRange)
			{
				if (dc.m_dataCol.m_selected & rowselected)
					selected = true;
			}
			else
			{
				if (dc.m_dataCol.m_selected | rowselected)
					selected = true;
			}
			return selected;
		}


		#endregion ActiveCell

		#region RenderError
		/// <summary>
		/// Places the error icon at the top-left of the cell's text rectangle, sized to the owner's
		/// error image.
		/// </summary>
		internal Rectangle GetCellErrorRect(int row, int col)
		{
			Rectangle ret = CellTextRect(row, col);
			ret.Width = m_owner._errorImage.Width;
			ret.Height = m_owner._errorImage.Height;
			return ret;
		}
		/// <summary>
		/// Fills r with the style's back color. It then draws the error image into r at r's width
		/// and the image's height, so a wider r stretches the image sideways.
		/// </summary>
		internal void DrawErrorIcon(Graphics g, Style style, Rectangle r)
		{
			System.Drawing.Brush b = new System.Drawing.SolidBrush(style.BackColor);
			g.FillRectangle(b, r);
			r.Height = m_owner._errorImage.Height;
			g.DrawImage(m_owner._errorImage, r);
			b.Dispose();
		}
		#endregion RenderError
	}
	#endregion
}

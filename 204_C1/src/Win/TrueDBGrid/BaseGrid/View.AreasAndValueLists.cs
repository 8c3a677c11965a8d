/*
 * Lays out one grid split's areas (the caption, the frozen column band, the column headers and
 * footers, and the data area) and keeps scroll offsets in step with them on resize. It also shows
 * cell tips, handles value-item cells drawn as check boxes, radio buttons or cycle-on-click
 * values, and saves and restores the selection around changes. OnSize drives the layout: each
 * Compute/Adjust step carves space out of m_dataRect, and the next step reads that result, so the
 * steps must run in that order. The value-item handlers fire the before events, write with
 * SetData, then fire the after events. Selection changes are bracketed by SaveSelectionState and
 * MaybeRestoreSelectionState, so a cancelled SelChange notification rolls them back.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.Util;
using C1.Win.TrueDBGrid.Styles;

namespace C1.Win.TrueDBGrid.BaseGrid
{
	public partial class View : IDisposable, IDropDownConsumer, IGridBase
    {

        #region ** internal methods

        /// <summary>
        /// Starts the data and header rectangles from m_clientRect and removes the caption strip
        /// from the top. It then places the frozen band beside the record selectors, on the left in
        /// LTR and on the right in RTL, and narrows the data area by the status and frozen widths.
        /// Example in LTR: client X 0, width 500, StatusWidth 20, frozen width 100 gives a frozen
        /// band at X 20 and a data area at X 120 with width 380.
        /// </summary>
        internal virtual void 	ComputeRectAreas()
		{
            m_dataRect = m_headerRect = m_clientRect;
			if (m_caption.Length != 0)
			{
				m_dataRect.Y += m_captionHeight;
				m_dataRect.Height -= m_captionHeight;
			}

            // The frozen rect copies m_dataRect after the caption cut, so both share the same top.
            // The header and footer steps later trim it in step with the data area.
            if (FrozenIndex > -1)
            {
                _frozenRect = m_dataRect;

                // In RTL the frozen band sits just left of the record selectors at the right edge
                // of the client area.
                if (!IsRTL)
                    _frozenRect.X += StatusWidth;
                else
                    _frozenRect.X = m_clientRect.Right - StatusWidth - _frozenTotalWidth;
                
                _frozenRect.Width = _frozenTotalWidth;
            }
          

            // Together with the next block, LTR shifts the data X by the frozen width plus the
            // status width.
            if (!IsRTL)
                m_dataRect.X += _frozenTotalWidth ;

            if (!IsRTL)
			{
				m_dataRect.X += StatusWidth;
				m_dataRect.Width -= StatusWidth + _frozenTotalWidth;
			}
			else
			{
                // In RTL the vertical scroll bar is on the left, so the data area starts after it,
                // and its width is measured back from the right edge. Example: client 0..500, bar
                // width 17, status 20, frozen 100 gives X 17 and width 500-20-100-17 = 363.
                m_dataRect.X += m_vertSB.Visibility ? m_vertSB.Width : 0;
                m_dataRect.Width = m_clientRect.Right - StatusWidth - _frozenTotalWidth - m_dataRect.X;
			}
		}

        /// <summary>
        /// Must run after ComputeRectAreas. It takes the header strip from the top of the data
        /// area, and from the frozen band when there are frozen columns. When headers are off,
        /// m_headerRect simply equals the data area.
        /// </summary>
        internal virtual void 	ComputeColHeaderArea()
        {
            m_headerRect = m_dataRect;
            if (m_colHeaders)
            {
                if (FrozenIndex > -1)
                {
                    _frozenHeaderRect = _frozenRect;
                    _frozenHeaderRect.Height = m_colHeaderHeight;
                    _frozenHeaderRect.Width = _frozenTotalWidth;
                    
                    _frozenRect.Y += m_colHeaderHeight;
                    _frozenRect.Height -= m_colHeaderHeight;
                }

                m_headerRect.Height = m_colHeaderHeight;
                m_dataRect.Y += m_colHeaderHeight;
                m_dataRect.Height -= m_colHeaderHeight;
            }
        }

        /// <summary>
        /// The footer is one pixel taller than m_colFooterHeight, but the data area loses only
        /// m_colFooterHeight. Example: data Y 50, height 200, footer height 20 gives a footer from
        /// 230 to 251 and a data area from 50 to 230. OnSize calls this after AdjustForScrollBars,
        /// so the footer sits above the horizontal scroll bar.
        /// </summary>
        internal virtual void 	ComputeColFooterArea()
        {
            m_footerRect = m_dataRect;
            if (m_colFooters)
            {
                if (FrozenIndex > -1)
                {
                    _frozenFooterRect = _frozenRect;
                    _frozenFooterRect.Height = m_colFooterHeight + 1;
                    _frozenFooterRect.Y = m_dataRect.Bottom - m_colFooterHeight;

                    _frozenRect.Height -= (_frozenFooterRect.Height-1);
                }

                m_footerRect.Height = m_colFooterHeight + 1;
                m_footerRect.Y = m_dataRect.Bottom - m_colFooterHeight;

                m_dataRect.Height -= (m_footerRect.Height - 1);
            }
        }

        internal virtual void 	AdjustForScrollBars()
        {
            // In RTL, ComputeRectAreas already moved X past the bar, so its width is added back
            // here to avoid removing it twice.
            if (m_vertSB.Visibility)
            {
                m_dataRect.Width -= m_vertSB.Width;
                if (RightToLeft == RightToLeft.Yes)
                    m_dataRect.Width += m_vertSB.Width;
            }
            // The horizontal bar shortens both the data area and the frozen band, so their bottoms
            // stay aligned.
            if (m_horzSB.Visibility)
            {
                m_dataRect.Height -= m_horzSB.Height;

                if (FrozenIndex > -1)
                {
                    _frozenRect.Height -= m_horzSB.Height;
                }
            }
        }

        /// <summary>
        /// The offset is forced to 0 when no vertical bar is needed, which scrolls back to the top.
        /// The row offset and the bar value are always set to the same number.
        /// </summary>
        internal virtual void 	AdjustVerticalOffset()
        {
            int	k = 0;
            if (needsVertSB())
                k = GetVerticalOffset();

            SetRowOffset(k);
            
            setVBarValue(k);
        }

        /// <summary>
        /// Same rule horizontally: the offset is 0 when no horizontal bar is needed. No scroll bar
        /// value is set here.
        /// </summary>
        internal virtual void	AdjustHorizontalOffset()
        {
            int		i = 0;
            if (needsHorzSB())
                i = GetHorizontalOffset();

            SetColumnOffset(i);
        }

		internal void OnSize(bool ignoreDisplayScrollBars = false)
		{
			// _inOnSize counts nesting. DisplayScrollBars below can change the scroll bars and
			// re-enter OnSize, so the counter bounds that recursion and the finally block keeps it
			// balanced.
			_inOnSize++;
			try
			{
				// A view with no owner or with a zero or negative client size hides its scroll
				// bars and does no layout.
				if( m_owner == null || m_clientRect.Height <= 0 || m_clientRect.Width <= 0 )
				{
					if( m_owner != null && m_horzSB != null ) { m_horzSB.Visible = false; }
					if( m_owner != null && m_vertSB != null ) { m_vertSB.Visible = false; }
					return;
				}

				if( m_initializing ) { return; }

				ComputeFixedArea();

                // Order matters: header, then scroll bars, then footer, each trimming the
                // m_dataRect left by the step before. Column and row positions are computed from
                // the result.
                ComputeRectAreas();
				ComputeColHeaderArea();
				AdjustForScrollBars();
				ComputeColFooterArea();

				ComputeColumnPositions();
				ComputeRowPositions();

				int MaxColCount = MaxCols;
				// adjust right column if necessary to get rid of partial column and restore
				//  alignment of left of columns at left client edge
				if(m_colOffset != 0 && needsHorzSB() && MaxColCount > 0 &&
					m_rightColumn > 0 && m_rightColumn == PrevColumn(MaxColCount - 1) &&
					!PartialColumn(m_rightColumn))
				{
					AdjustRightCol(m_rightColumn);
				}

				AdjustHorizontalOffset();

				// adjust bottom row if necessary to to get rid of partial rows
				if(m_rowTotalHeight < m_rowOffset)
				{
					// When the row offset exceeds the total row height, SetTopRow re-derives the
					// offset from the top row, or the offset falls back to 0 when there is no top
					// row or no data.
					if(m_topRow != -1 && MaxRows > 0)
						SetTopRow(m_topRow);
					else
						m_rowOffset = 0;
				}

				AdjustVerticalOffset();

				// The horizontal bar value is saved before DisplayScrollBars, so a drop in that
				// value can be detected afterwards.
				int i = 0;

				// copy horz sb value to buffer
				if(m_horzSB != null) { i = m_horzSB.Value; }

				// call DISPLAYSCROLLBARS to see if orientation has changed
				if( _inOnSize < 4 )
				{
					DisplayScrollBars();
				}

				if(m_vertSB != null && m_vertSB.Visible)
				{
					// If the visible window of the vertical bar reaches past the last row's
					// height, the bottom row is pulled in to remove empty space.
					if(m_rowTotalHeight <= m_vertSB.Value + m_vertSB.LargeChange - 1)
						AdjustBottomRow();
				}

				if(m_horzSB != null && m_horzSB.Visible)
				{
					// A smaller horizontal value after the scroll bars were re-evaluated means the
					// range shrank, so the columns are realigned against the last column.
					if(i > m_horzSB.Value)
					{
						AdjustRightCol(PrevColumn(MaxCols - 1));
					}
				}

				// The cached top, bottom, left and right markers are set to -1 because the layout
				// they described has changed.
				ResetTopBottomRow();
				m_leftColumn = m_rightColumn = -1;					

				// The open editor is moved to match the new cell rectangles.
				if(m_editActive)
					RepositionEditor();
			}
			finally
			{
				_inOnSize--;
			}
		}

        protected internal void ResetTopBottomRow()
		{
			m_bottomRow = m_topRow = -1;
		}

        /// <summary>
        /// Fallback hit test for tips outside a cell. An empty column area reports only a row, an
        /// empty row area reports only a column, and the data area or row-select area report
        /// neither. Every other region shows no tip.
        /// </summary>
        internal virtual bool CellTipOther(Point p, out int row, out int col)
        {
            row = col = -1;

            PointAtEnum hitState = PointAt(p.X, p.Y);

            switch (hitState)
            {
                case PointAtEnum.AtEmptyColumn:
                    RowAt(p, out row);
                    return true;
                case PointAtEnum.AtEmptyRow:
                    ColumnAt(p, out col);
                    return true;
                case PointAtEnum.AtDataArea:
                case PointAtEnum.AtRowSelect:
                    return true;
            }
            return false;
        }

        internal virtual bool	        CellTipCell(Point p, out int row, out int col)
        {
            row = col = -1;
            // Because && short-circuits, col stays -1 when the point is not on a row.
            return RowAt(p, out row) && ColumnAt(p, out col);
        }

        /// <summary>
        /// Tells whether the pointer is still on the error icon whose tip is showing. _errorPos is
        /// filled by ActivateCellTips, so this only matches the row or column recorded there. The
        /// record-selector icon is tested before the cell icon.
        /// </summary>
        internal bool MoveInErrorIcon(Point p)
        {
            int row = -1, col = -1;
            
            RowAt(p, out row);
            
            ColumnAt(p, out col);

            Rectangle rc;

            if (row != -1)
            {
                if (row == _errorPos.Y && HasRowError(row))
                {
                    rc = GetRecordSelectorRect(row);
                    rc = GetRecordSelectorErrorRect(rc);
                    if (rc.Contains(p))
                        return true;
                }
            }

            if (row != -1 && col != -1)
            {
                if (col == _errorPos.X && HasColError(row, m_columns[col].DataColumn))
                {
                    rc = GetCellErrorRect(row, col);
                    if (rc.Contains(p))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Virtual hook for the anchor rectangle of a tip. The base version uses the plain cell
        /// rectangle.
        /// </summary>
        internal virtual Rectangle	GetTipsRect(int stylerow, int stylecol)
        {
            return GetCellRect(stylerow, stylecol);
        }

        /// <summary>
        /// Row -2 means a column header, -3 a column footer, and a row &gt;= 0 with col -1 a record
        /// selector showing a row error. gettext selects the text source, and getstyle takes the
        /// style from stylerow/stylecol. The FetchCellTips handler may replace the text. The tip
        /// appears only when the resulting text is not empty, either anchored to the cell or placed
        /// under the cursor.
        /// </summary>
        internal void ActivateCellTips(Point p, int row, int col, int stylerow, int stylecol, bool gettext, bool getstyle)
		{
            Rectangle errRect;
			C1DisplayColumn dc = null;
			int	curSplit = m_owner.m_splits.IndexOf(this);
			string s = string.Empty;
			// The style is cloned so that forcing the tip colors below does not change the split's
			// normal style.
			Style got = m_styleNormal.Clone();
			int numRows = m_rows.Count;

			if (gettext)
			{
                if (row == -2)
                {
                    s = m_columns[col].m_dataCol.Caption;
                }
                else if (row == -3)
                {
                    C1DataColumn fdc = m_columns[col].m_dataCol;
                    // A non-null FooterValue takes precedence over FooterText.
                    s = fdc.FooterValue != null ? fdc.FooterValue.ToString() : fdc.FooterText;
                }
                else if (row >= 0 && col == -1)
                {
                    // The row is recorded so MoveInErrorIcon can tell when the pointer leaves this
                    // row's error icon.
                    _errorPos.Y = row;
                    s = m_owner.rowError(row);
                }
                else
                {
                    dc = m_columns[col];

                    s = m_owner.colError(row, dc.DataColumn);
                    if (s.Length > 0)
                    {
                        _errorPos.X = col;
                        errRect = GetCellErrorRect(row, col);
                        // Column error text is shown only while the pointer is on the error icon.
                        // Anywhere else in the cell the tip falls back to the cell data, and the
                        // recorded error column is cleared.
                        if (!errRect.Contains(p))
                        {
                            s = string.Empty;
                            _errorPos.X = -1;
                        }
                    }

                    if (s.Length == 0)
                        s = GetData(row, dc, -1).ToString();
                }
			}

			if(getstyle)
			{
				if(row == -2)
				{
					got = m_columns[stylecol].HeadingStyle.Clone();
				}
                else if(row == -3)
                {
                    got = m_columns[stylecol].FooterStyle.Clone();
                }
				else if(stylerow < numRows && numRows > 0)
				{
					got = GetCellStyle(stylerow, m_columns[stylecol], false, false).Clone();
				}
			}

			// Tips always use the system info colors, whatever the source cell style.
			got.ForeColor = SystemColors.InfoText;
			got.BackColor = SystemColors.Info;

			// shink wrap the text if possible
			bool shrinkWrap = false;
			// get the rectangle that surrounds the cell
            Rectangle rectCell = Rectangle.Empty;
			if (row == -2)
			{
                rectCell = GetColumnHeadingRect(col);
			}
            else if (row == -3)
            {
                rectCell = GetColumnFooterRect(col);
            }
			else if (row >= 0 && col >= 0)
			{
				rectCell = GetCellRect(row, col);
			}

			if (!rectCell.IsEmpty)
			{
				Graphics gr = m_owner.CreateGraphics();
				Size szText = Size.Ceiling(got.GetTextSize(gr, s, ClientRect.Size));
				// shrinkWrap is true only when the text measured against the client size fits the
				// cell in both height and width.
				if (szText.Height <= rectCell.Size.Height)
				{
					if (szText.Width <= rectCell.Size.Width)
					{
						shrinkWrap = true;
					}
				}
				gr.Dispose();
			}

			dc = null;
			if (col >= 0)
			{
				dc = m_columns[col];
			}

			// create the event args and fire the fetch cell tips event
			FetchCellTipsEventArgs e = new FetchCellTipsEventArgs(curSplit, col , row , s , shrinkWrap, got , dc );
			m_owner.NotifyFetchCellTips(e);

            Rectangle tipsRect = Rectangle.Empty;

			if (e.CellTip.Length > 0)
			{
				CellTip tool = m_owner.m_cellToolTip;
                Rectangle rectScreen = SystemInformation.VirtualScreen;

				int cellWidth = 0;
				Size sz;
				// The non-short-circuit & evaluates both sides. A tip is anchored only when the
				// style was fetched; otherwise it goes under the cursor and tipsRect stays empty
				// apart from any width set.
				if (m_owner.m_cellTipType == CellTipEnum.Anchored & getstyle)
				{
					if(row >= 0 && col >= 0 )
						tipsRect = GetTipsRect(row, col);
					else
						tipsRect = rectCell;

                    Rectangle intersectRect = m_dataRect;
                    if (_frozenIndex > -1)
                        intersectRect = Rectangle.Union(intersectRect, _frozenRect);

                    // Header tips are not clipped. Other tips are clipped to the data area joined
                    // with the frozen band, so they never cover the caption or the record
                    // selectors.
                    if (row != -2)
                        tipsRect.Intersect(intersectRect);

                    cellWidth = tipsRect.Width;	// save original width for cell text aligning

					// move to the screen location of the cell
					p = tipsRect.Location;
                    p = PointToScreen(p);
					tipsRect.Location = p;

					// should we widen it a bit
					if(m_owner.m_cellTipWidth != 0)
						tipsRect.Width = m_owner.m_cellTipWidth;
				}
				else
				{
					// for regular cell tips we're much more free in our ability to size
					// so we can set the width explicitly
					if(m_owner.m_cellTipWidth != 0)
						tipsRect.Width = m_owner.m_cellTipWidth;

					// just a little below the cursor.
					int addHeight = SystemInformation.CursorSize.Height;
                    p = PointToScreen(p);
					// Moves the tip three quarters of the cursor height below the pointer.
					// Example: a 32 px cursor gives 16 + 8 = 24 px.
					p.Y += addHeight/2 + addHeight/4;
				}

				Graphics gr = m_owner.CreateGraphics();
				sz = Size.Ceiling(MeasureCellTip(gr, got.m_style, e.CellTip,
					rectScreen.Size, m_owner.m_cellTipWidth, got.Wrap != TextWrapping.NoWrap, got.Font));
				gr.Dispose();

				/*
				 * Don't walk off the edge of the screen!
				 */
				// horizontal
				if (p.X + sz.Width > rectScreen.Right)
				{
					// An anchored tip that would run off the right edge is right-aligned with its
					// screen-clipped cell rectangle when there is room to the left, and otherwise
					// pinned at X 1. A free tip keeps a 6 px margin from the screen's right edge.
					if (m_owner.m_cellTipType == CellTipEnum.Anchored)
					{
						if(tipsRect.Left - sz.Width > 0)
						{
							tipsRect.Intersect(rectScreen);
							p.X = tipsRect.Right - sz.Width;
						}
						else
							p.X = 1;
					}
					else
					{
						p.X = rectScreen.Right - (sz.Width + 6);
					}
				}

				// vertical
				if (p.Y + sz.Height > rectScreen.Bottom)
				{
                    // An anchored tip is bottom-aligned with its cell. A free tip keeps a 4 px
                    // margin above the bottom of the screen.
                    if (m_owner.m_cellTipType == CellTipEnum.Anchored)
                    {
                        p.Y = tipsRect.Bottom - sz.Height;
                    }
                    else
                    {
                        p.Y = rectScreen.Bottom - (sz.Height + 4);
                    }
				}

				// cellWidth stays 0 for free tips and holds the clipped cell width for anchored
				// ones.
				tool.ReadyDisplay(e.CellTip, p, got.getBaseStyle(), rectScreen.Size, cellWidth, m_owner.m_cellTipWidth, got.Wrap != TextWrapping.NoWrap);
				tool.Show();
			}
		}

		/// <summary>
		/// A cellTipWidth of 0 gives the style's natural text size. With wrapping, the text is
		/// measured wrapped to cellTipWidth. Without wrapping, it is measured within the given
		/// size, and a positive cellTipWidth then overrides the width. One pixel is always added to
		/// the width.
		/// </summary>
		internal static SizeF MeasureCellTip(Graphics g, C1.Win.TrueDBGrid.Styles.BaseStyle style, string text, SizeF size, int cellTipWidth, bool wrapText, Font font)
		{
			SizeF sz;
			// naturally
			if (cellTipWidth == 0)
			{
				sz = style.GetTextSize(g, text, size);
			}
			else 
			{
				// need to measure the size of the text allowing only the width that was given
				if (wrapText)
				{
					sz = g.MeasureString(text, font, cellTipWidth);
				}
				else
				{
					sz = g.MeasureString(text, font, size);
					if (cellTipWidth > 0)
						sz.Width = (float)cellTipWidth;
				}
			}
			// regardless of all this I'm finding that I need to widen things out a bit more than 
			// the string length
			sz.Width += 1;

			return sz;
		}

        /// <summary>
        /// Classifies the point in priority order: split caption, header corner or grid caption,
        /// data cell, record selector, column header, column footer, then the fallback hit test.
        /// textDone and styleDone become ActivateCellTips' gettext and getstyle flags.
        /// </summary>
        internal void ShowCellTips(Point p)
        {
            // reset error position
            _errorPos.X = _errorPos.Y = -1;

            // grab the current row and column
            int row = -1;
            int curCol = -1;

            int stRow = -1;
            int stCol = -1;

            bool showCellTip = false;
            bool textDone = false;
            bool styleDone = true;

            Rectangle headerRect = Rectangle.Empty;
            // The header corner is the column-header-height strip above the record selectors,
            // StatusWidth wide.
            if (m_colHeaders && m_recordSelectorVisible)
            {
                headerRect = m_headerRect;
                headerRect.Height = m_colHeaderHeight;
                headerRect.X = ClientRect.Left;
                headerRect.Width = StatusWidth;
            }

            Rectangle rectCaption = Rectangle.Empty;
            if (m_owner._caption.Length > 0)
            {
                rectCaption = m_owner.ClientRectangle;
                rectCaption.Height = m_owner._captionHeight;
            }

            if (PointInSplitCaption(p))
            {
                showCellTip = true;
                styleDone = false;
            }
            else if (headerRect.Contains(p) || rectCaption.Contains(p))
            {
                showCellTip = true;
                styleDone = false;
            }
            else if (CellTipCell(p, out row, out curCol))
            {
                stRow = row;
                stCol = curCol;
                showCellTip = textDone = true;
            }
            else
            {
                // On a record selector, text is fetched only when the pointer is on that row's
                // error icon. The style comes from the row and the leftmost visible column.
                if (ClickedRowSelector(p, out row))
                {
                    if (HasRowError(row))
                    {
                        Rectangle errRect = GetRecordSelectorRect(row);
                        errRect = GetRecordSelectorErrorRect(errRect);
                        if (errRect.Contains(p))
                        {
                            textDone = true;
                        }
                    }

                    showCellTip = true;
                    
                    // a nice thing for the colheader tip.
                    stRow = row;
                    stCol = GetLeftCol(false);
                    curCol = -1;
                }
                else if ((curCol = PointInColHeader(p)) >= 0)
                {
                    // if resizing, don't show the cell or column tip.
                    if (PointAt(p.X, p.Y) == PointAtEnum.AtSplitSizeBox)
                        return;

                    // Header and footer tips take their style from the top or bottom visible row
                    // of the same column.
                    row = -2;
                    showCellTip = textDone = true;
                    stCol = curCol;
                    stRow = GetTopRow();
                }
                else if ((curCol = PointInColFooter(p)) >= 0)
                {
                    row = -3;
                    showCellTip = textDone = true;
                    stCol = curCol;
                    stRow = GetBottomRow();
                }
                else
                {
                    // Fallback areas get no style lookup, so those tips are never anchored.
                    row = curCol = -1;
                    styleDone = false;

                    showCellTip = CellTipOther(p, out row, out curCol);
                }
            }

            if (showCellTip)
            {
                // styleRow and styleCol identify a cell style in the desired
                // coordinate space to be used as the source of the cell style
                ActivateCellTips(p, row, curCol, stRow, stCol , textDone, styleDone);
            }
        }

        /// <summary>
        /// With frozen columns the clip also takes in the frozen band, so frozen cells stay
        /// drawable.
        /// </summary>
        protected internal virtual void ClipDataRect(PaintEventArgs e)
        {
            if (FrozenIndex > -1)
            {
                e.Graphics.SetClip(Rectangle.Union(m_dataRect, _frozenRect));
                return;
            }
            e.Graphics.SetClip(m_dataRect);
        }

        protected internal virtual void OnPaint(PaintEventArgs e)
        {
			// A zero-sized split draws nothing.
			if( ClientRect.Width == 0 || ClientRect.Height == 0 ) { return; }

            // draw caption
            DrawBorders(e);
			DrawCaption(e);

			// draw rows
			using(Region clipRegion = e.Graphics.Clip)
			{
				if(m_recordSelectorVisible)
				{
					DrawRecordSelectors(e);
				}

				// draw column headings
				DrawColumnHeaders(e);

				// draw cells
				DrawCells(e);

				// draw the marquee
				e.Graphics.SetClip(ClientRect);
				DrawMarquee(e);

                // draw column footers
                DrawColumnFooters(e);

                // draw scroll box
                DrawScrollBox(e);
				// Restores the clip saved before the row drawing; the using block then disposes
				// that Region.
				e.Graphics.Clip = clipRegion;
			}
		}

        /// <summary>
        /// Base version reports the child grid as closed.
        /// </summary>
        internal virtual bool closeChildGrid()
        {
           return true;
        }

		/// <summary>
		/// A filter change only clears the cached top and bottom rows here. The other overloads do
		/// nothing in the base view.
		/// </summary>
		internal virtual void	OnFilterChanged(bool clearFilter = false, bool filterTextChanged = false)
		{
            ResetTopBottomRow();
		}

        internal virtual void OnFilterChanged(char key)
		{
		}

        internal virtual void OnFilterChanged(C1DataColumn dc, bool filterTextChanged = false)
        {
        }

        #endregion

        #region ** value list handling

        internal bool	fireBeforeVItemEvents()
		{
			return fireBeforeVItemEvents(true);
		}

		/// <summary>
		/// Fires BeforeColEdit, which can cancel, then ColEdit. When raiseUpdate is true it also
		/// fires BeforeColUpdate with the current cell value, which can cancel too. Returns false
		/// on either cancel, and callers then skip SetData.
		/// </summary>
		internal bool	fireBeforeVItemEvents(bool raiseUpdate)
		{
			// Fire the before col edit
			C1DisplayColumn dc = m_columns[m_currentColumn];
			// No key started this edit, so '\0' is passed.
			BeforeColEditEventArgs e = new BeforeColEditEventArgs(m_currentColumn, '\0', dc);
			m_owner.NotifyBeforeColEdit(e);
			if(e.Cancel == true) { return false; }

			m_owner.NotifyColEdit(new ColEventArgs(m_currentColumn, dc));

			if (raiseUpdate)
			{
				BeforeColUpdateEventArgs upd_e = new BeforeColUpdateEventArgs(m_currentColumn, GetData(m_currentRow, dc, -1), dc);
				m_owner.NotifyBeforeColUpdate(upd_e);

				if (upd_e.Cancel)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Fires AfterColUpdate before AfterColEdit, mirroring the before events. The result is
		/// always true.
		/// </summary>
		internal bool	FireAfterVItemEvents()
		{
			C1DisplayColumn dc = m_columns[m_currentColumn];
			m_owner.NotifyAfterColUpdate(new ColEventArgs(m_currentColumn, dc));
			m_owner.NotifyAfterColEdit(new ColEventArgs(m_currentColumn, dc));

			return true;
		}

		private		bool	HasSpecialVItems()
		{
			return HasSpecialVItems(m_currentColumn);
		}

		private		bool	HasSpecialVItems(int col)
		{
			// No columns or a negative column index means no special items.
			if (!(m_columns.Count > 0 && col >= 0))
				return false;

			C1DataColumn dc = m_columns[col].m_dataCol;
			return dc.ValueItems.Presentation == PresentationEnum.RadioButton ||
				dc.ValueItems.Presentation == PresentationEnum.CheckBox ||
				dc.ValueItems.CycleOnClick;
		}

		/// <summary>
		/// Moves the current cell to the value item after its current text, or, when wrap is set
		/// and none follows, to the first item. Returns false only when adding a new record fails.
		/// An unchanged cell still returns true.
		/// </summary>
		private bool CycleVItem(C1DataColumn dc, bool wrap)
		{
			object o = GetData(m_currentRow, m_columns[m_currentColumn], -1);
			ValueItem vi = dc.ValueItems.FindNextSwitchable(o.ToString());
			if (vi == null & wrap)
				vi = dc.ValueItems.Values[0];

			if (vi != null)
			{
				bool doevents = false;
				// On the add-new row with no edit open and nothing dirty: with the floating-editor
				// marquee only the before events run. Otherwise AddNewRec must succeed, and the
				// before events are not fired.
				if (!m_editActive && !m_owner.IsDirty() && OnAddNewRow(m_currentRow))
				{
					if (m_marquee == MarqueeEnum.FloatingEditor)
					{
						if (fireBeforeVItemEvents())
							doevents = true;
					}
					else
					{
						if (!m_owner.AddNewRec())
							return false;
						doevents = true;
					}
				}
				else
				{
					if (fireBeforeVItemEvents())
						doevents = true;
				}

				if (doevents)
				{
					SetData(m_currentRow, m_columns[m_currentColumn], vi.Value);
					FireAfterVItemEvents();
				}
				// The cell is repainted even when an event cancelled the change.
				InvalidateCurrentCell();
			}
			return true;
		}

		/// <summary>
		/// Cycling applies only to an editable cell off the add-new row with no filter active. wrap
		/// is false, so there is no fallback to the first item when none follows the current one.
		/// </summary>
		private bool HandleCycleOnClick()
		{
			if (CanEdit() && !OnAddNewRow() && !IsFilterActive())
			{
				C1DataColumn dc = m_columns[m_currentColumn].m_dataCol;
				if (dc.ValueItems.CycleOnClick && dc.ValueItems.Values.Count > 0)
					return CycleVItem(dc, false);
			}
			return false;
		}

		internal virtual bool HandleRadio(Point p, bool spaceBar)
		{
			C1DataColumn dc = m_columns[m_currentColumn].m_dataCol;

			if (CanEdit() && dc.ValueItems.Presentation == PresentationEnum.RadioButton)
			{
				// The space bar cycles through the items with wrap, instead of hit-testing.
				if (spaceBar)
				{
					CycleVItem(dc, true);
					return true;
				}

				Style s1 = GetCellStyle(m_currentRow, m_currentColumn, "", false);
				Rectangle r1 = CellTextRect(m_currentRow, m_currentColumn);
				Graphics gr = m_owner.CreateGraphics();

				ValueItem vi = dc.ValueItems.getHitTarget(p.X, p.Y, r1, gr, s1);

				gr.Dispose();

				if (vi != null)
				{
					// A click on the add-new row first creates the record, and the method returns
					// false if that fails.
					if (!m_editActive && !m_owner.IsDirty() && OnAddNewRow(m_currentRow))
					{
						if (!m_owner.AddNewRec())
							return false;
					}

					// The pending cell change is recorded before the events fire, so their
					// handlers can see it.
					m_owner.m_curCellModified = new ModifiedCellData(dc, vi.Value, vi.Value);

					bool doevents = false;
					if (fireBeforeVItemEvents())
						doevents = true;

					if (doevents)
					{
						SetData(m_currentRow, m_columns[m_currentColumn], vi.Value);
						FireAfterVItemEvents();
					}
					InvalidateCurrentCell();
					return true;
				}
			}
			return false;
		}

		internal virtual bool HandleCheckBox(Point p, bool spaceBar)
		{
			C1DataColumn dc = m_columns[m_currentColumn].m_dataCol;

            if (CanEdit() && dc.ValueItems.Presentation == PresentationEnum.CheckBox)
			{
				Style s1 = GetCellStyle(m_currentRow, m_currentColumn, "", false);
				Rectangle r1 = CellTextRect(m_currentRow, m_currentColumn);
				Graphics gr = m_owner.CreateGraphics();

				// correct for error bitmap...
				int dx = 0;
				// With an error icon, the hit area shifts right by the icon width and dx is half
				// the width, negated. Example: a 16 px icon gives X + 16, width - 16, dx -8.
				if (HasColError(m_currentRow, dc))
				{
					int w = m_owner._errorImage.Width;
					r1.X += w;
					r1.Width -= w;
					dx = -w / 2;
				}

				if (spaceBar || dc.ValueItems.hitTestCheckBox(p, r1, gr, s1, dx))
				{
                    // A cycle-on-click column cycles instead of toggling.
                    if (HandleCycleOnClick())
                    {
                        return true;
                    }

					// get the current checked ness and toggle it
					bool reversed = true;

					string s = string.Empty;

					// A new record starts from false, so its first toggle stores True.
					if (!m_editActive && !m_owner.IsDirty() && OnAddNewRow(m_currentRow))
					{
						if (!m_owner.AddNewRec())
							return false;
						reversed = false;
					}
					else
					{
						s = GetData(m_currentRow, m_columns[m_currentColumn], -1).ToString();
						// The stored value is translated to its display value first, so items that
						// map data to display values still toggle.
						if (dc.ValueItems.Translate && dc.ValueItems.Values.Count > 0)
						{
							ValueItem vi = dc.ValueItems.TranslateValue(s);
							if (vi != null && vi.DisplayValue != null)
								s = vi.DisplayValue.ToString();
						}

						try
						{
							// Text that Convert.ToBoolean cannot parse counts as false, so the
							// toggle makes it true.
							reversed = Convert.ToBoolean(s);
						}
						catch
						{
							reversed = false;
						}
					}

					reversed = !reversed;
					// The new state is stored as the Boolean string form ("True"/"False"), not as
					// the item's data value.
					s = reversed.ToString();

					// set the modified
					m_owner.m_curCellModified = new ModifiedCellData(dc, s, s);

					bool doevents = false;
					if (fireBeforeVItemEvents())
						doevents = true;

					if (doevents)
					{
						SetData(m_currentRow, m_columns[m_currentColumn], s);
						FireAfterVItemEvents();
					}
					InvalidateCurrentCell();
					gr.Dispose();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// returns true if you process the event
		/// </summary>
		private bool HandleVItems(Point p)
		{
			return HandleVItems(p, false);
		}

		/// <summary>
		/// Non-checkbox cycle-on-click columns are handled first. For radio and check-box
		/// presentations the result is true whatever the handler did, and Normal presentation
		/// returns false so the caller can start a normal edit.
		/// </summary>
		private bool HandleVItems(Point p, bool spacebar)
		{
			if (CanEdit())
			{
				C1DataColumn dc = m_columns[m_currentColumn].m_dataCol;

				if (dc.ValueItems.Presentation != PresentationEnum.CheckBox && HandleCycleOnClick())
					return true;

				if (dc.ValueItems.Presentation != PresentationEnum.Normal)
				{
					if (dc.ValueItems.Presentation == PresentationEnum.RadioButton ||
						dc.ValueItems.Presentation == PresentationEnum.CheckBox)
					{
						if (dc.ValueItems.Presentation == PresentationEnum.RadioButton)
							HandleRadio(p, spacebar);
						else
							HandleCheckBox(p, spacebar);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Applies the same hit rules as the click handlers without changing data. Cycle-on-click
		/// counts anywhere in the cell, a check box only on its box (shifted for an error icon),
		/// and a radio button only on an item.
		/// </summary>
		private bool HitTestVItem(Point p, int row, int col)
		{
			bool ret = false;
			if (row >= 0 && col >= 0 && CanEdit())
			{
				C1DataColumn dc = m_columns[col].m_dataCol;
				if (dc.ValueItems.Presentation != PresentationEnum.CheckBox &&
						dc.ValueItems.CycleOnClick && dc.ValueItems.Values.Count > 0)
				{
					ret = true;
				}
				else if (dc.ValueItems.Presentation == PresentationEnum.CheckBox)
				{
					Style s1 = GetCellStyle(row, col, "", false);
					Rectangle r1 = CellTextRect(row, col);
					Graphics gr = m_owner.CreateGraphics();
					bool hasError = HasColError(row, dc);

					int dx = 0;
					if (hasError)
					{
						dx = -m_owner._errorImage.Width / 2;
						r1.X += m_owner._errorImage.Width;
						r1.Width -= m_owner._errorImage.Width;
					}
					ret = dc.ValueItems.hitTestCheckBox(p, r1, gr, s1, dx);
					gr.Dispose();
				}
				else if (dc.ValueItems.Presentation == PresentationEnum.RadioButton)
				{
					Style s1 = GetCellStyle(row, col, "", false);
					Rectangle r1 = CellTextRect(row, col);
					Graphics gr = m_owner.CreateGraphics();

					ValueItem vi = dc.ValueItems.getHitTarget(p.X, p.Y, r1, gr, s1);

					gr.Dispose();
					ret = vi != null;
				}
			}
			return ret;
		}

		#endregion



        /*
		 * Methods ported from source
		 */
		#region ** ported methods
        internal void SaveSelectionState(bool checkSaving = false)
        {
            // With checkSaving true, a save already in progress is left alone. With false, the
            // flag is raised, and the matching MaybeRestoreSelectionState clears it.
            if (_savingSelectionState && checkSaving) 
                return;

            if(!checkSaving)
                _savingSelectionState = true;

            // Copies the range flag and both selection lists, so later changes to the owner's
            // lists do not alter the saved copies.
            m_saveSelRange = m_owner.m_selRange;

            int	i;
            int	j = m_owner.m_selRows.Count;

            m_saveRowSelection.Clear();
            for(i=0; i<j; i++)
            {
                m_saveRowSelection.Add(m_owner.m_selRows[i]);
            }

            j = m_owner.m_selCols.Count;

            m_saveColSelection.Clear();
            for(i=0; i<j; i++)
            {
                m_saveColSelection.Add(m_owner.m_selCols[i]);
            }
        }

		internal bool MaybeRestoreSelectionState()
		{
			return MaybeRestoreSelectionState(true, false, true);
		}

		/// <summary>
		/// Returns true only when a SelChange handler cancelled and canCancel allowed a rollback to
		/// the saved range, rows and columns. With notify false nothing is restored and the saved
		/// lists are kept. The flag is cleared in finally whenever checkSaving is false.
		/// </summary>
		internal bool	MaybeRestoreSelectionState(bool notify, bool checkSaving = false, bool canCancel = true)
		{
			if (_savingSelectionState && checkSaving) 
				return false;

			try
			{
				bool	restored=false;

				if(notify)
				{
						CancelEventArgs args = new CancelEventArgs();
						m_owner.NotifySelChange(args);
						if (canCancel && args.Cancel == true)
						{
							restored=true;
							int	i;

							m_owner.m_selRange = m_saveSelRange;

							int	j = m_saveRowSelection.Count;
							// update backing storage
							m_owner.m_selRows.Clear(true, false);
							for(i=0; i<j; i++)
							{
								m_owner.m_selRows.Add((int) m_saveRowSelection[i], true, false);
							}

							j = m_saveColSelection.Count;
							// update backing storage
							m_owner.m_selCols.Clear(false);
							for(i=0; i<j; i++)
							{
								m_owner.m_selCols.Add((C1DataColumn)m_saveColSelection[i], false);
							}
						}

						// The saved copies are cleared after every notification, whether or not
						// they were restored.
						m_saveRowSelection.Clear();
						m_saveColSelection.Clear();
				}

				return restored;
			}
			finally
			{
				if (!checkSaving)
					_savingSelectionState = false;
			}
		}

		internal void	DeselectAll()
		{
			// A notification is requested only when something was selected.
			bool hasSel = (m_owner.m_selCols.Count != 0 || m_owner.m_selRows.Count != 0);

			DeselectAll(hasSel);
		}

		internal void	DeselectAll(bool notify)
		{
			// Saves the selection, clears columns, rows and range, then lets a SelChange handler
			// cancel, which restores the prior selection.
			SaveSelectionState();

			m_owner.m_selRange = false;
			m_colSelectionHandler._deSelectCols();
			m_rowSelectionHandler.deSelectRows();
			m_owner.m_rangeSelectionHandler.reset();

			MaybeRestoreSelectionState(notify);
		}

		/// <summary>
		/// Works only when the split has focus, and then returns true except when a button column
		/// is clicked outside its edit rectangle. Editable cells try value items first, then begin
		/// an edit and open a drop-down-list combo. Non-editable cells may still open the editor.
		/// </summary>
		internal virtual bool	OnClickCurrent(Point p)
		{
			if (hasFocus())
			{
				if (!HandleButton(p))
				{
					if (CanEdit())
					{
						C1DisplayColumn dc = m_columns[m_currentColumn];
						// if a button, make sure we are in the actual edit Rect
						if (dc.Button)
						{
							if (!GetEditRect().Contains(p))
								return false;
						}

						if (!HandleVItems(p))
						{
							BeginEdit('\0', true, true);
							if (HasCombo() && dc.DropDownList && !m_comboVisible)
								ShowCombo(true);
						}
					}
					else if (ShouldShowEditor)
					{
						BeginEdit('\0', true, false);
					}
				}
				return true;
			}
			return false;
		}

		internal virtual Cursor ColSelectCursor()
		{
			return (Cursor)Frame._cursors[CursorType.ColSelectCursor];
		}

		internal virtual Cursor RowSelectCursor()
		{
			return (Cursor)Frame._cursors[CursorType.RowSelectCursor];
		}

		internal virtual void ClearSort(int col)
		{
			int count = m_columns.Count;
			// Every column except col loses its sort direction, so toggleSort can flip col's
			// current direction.
			for (int i = 0; i < count; i++)
			{
				if (i != col)
					m_columns[i].m_dataCol.m_sortDir = SortDirEnum.None;
			}
		}

		internal virtual void SortOn(int col)
		{
			// Sorting happens only when the owner allows it, and the split is repainted
			// afterwards.
			if (m_owner.canSort())
			{
				ClearSort(col);
				m_owner.toggleSort(m_columns[col].m_dataCol);
				m_owner.SortData(m_columns[col].m_dataCol);

				// update the user
				Invalidate();
			}
		}

		/// <summary>
		/// Base version ignores position changes.
		/// </summary>
		internal virtual void PosChanged(int row, int col)
		{
		}

        #endregion
    }
}

/*
 * Handles horizontal scrolling, hit testing, repainting and current-cell movement for one split of
 * the grid, plus mouse-driven row and column resizing. A scroll bar event enters ScrollHorizontal,
 * which raises a cancelable scroll notification on the owner and then moves the view through
 * SetColumnOffset. SetColumnOffset repaints, clears the cached left and right columns, raises a
 * left-column change when needed, and pushes the offset to other splits in the same horizontal
 * scroll group. Hit tests map a point to a column by checking frozen columns first and then the
 * scrolled range from the left to the right column. SetCurrentCell leaves editing, commits a row
 * change through the owner, and repaints the old and new cells. Resize feedback is drawn as
 * reversible lines, so each line is drawn a second time at the same point to erase it.
 */
namespace C1.Win.TrueDBGrid.BaseGrid
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Resources;

    using C1.Win.TrueDBGrid.Util;
    using C1.Util.Win;

    // View instances

    public partial class View : IDisposable, IDropDownConsumer, IGridBase
    {
        /// <summary>
        /// Copies this split's offset to every other split in m_owner.m_splits with the same
        /// m_horzScrollGroup. The other split's scroll bar is set from this split's m_colOffset,
        /// while its content offset comes from GetHorizontalOffset.
        /// </summary>
        internal virtual void SyncHorzScrollGroup()
        {
            int offset = this.GetHorizontalOffset();
            foreach (View v in m_owner.m_splits)
            {
                // Skips this split so that it does not apply its own offset to itself.
                if (v == this)continue;
                if(this.m_horzScrollGroup == v.m_horzScrollGroup)
                {
                    v.SetColumnOffset(offset);
                    v.setHBarValue(this.m_colOffset);
                }
            }
        }

        /// <summary>
        /// Moves the view horizontally to a pixel offset. An unchanged offset does nothing at all,
        /// so there is no repaint, no event and no group sync.
        /// </summary>
        internal void SetColumnOffset(int offset)
        {
            if (m_colOffset != offset)
            {
                // Reads the left column before the offset changes so it can be compared with the
                // left column afterwards.
                int oldLeftCol = GetLeftCol(false);

                m_colOffset = offset;
                Invalidate();
                // Clears m_leftColumn and m_rightColumn before GetLeftCol is called again, so the
                // left and right columns are worked out from the new offset. ScrollLeftOnecolumn
                // clears m_leftColumn in the same way before its own lookup.
                m_leftColumn = m_rightColumn = -1;
                if (oldLeftCol != GetLeftCol(false))
                {
                    // The event carries this split's position in the owner's split list.
                    m_owner.NotifyLeftColChange(new SplitEventArgs(m_owner.m_splits.IndexOf(this)));
                }
                // Grouped splits are synced before the editor is repositioned, so an open editor
                // is placed against this split's final offset.
                SyncHorzScrollGroup();
				RepositionEditor();
            }
        }

        /// <summary>
        /// Places the owner's shared cell tooltip at the mouse X, half a cursor height below the
        /// horizontal scroll bar. If the tip would pass the bottom of the working area, it goes the
        /// same distance above the bar instead.
        /// </summary>
        internal void ShowHorzScrollTip(string text, Style style)
        {
            Rectangle r = SystemInformation.WorkingArea;
            Point p = Control.MousePosition;
            // Y is set in client coordinates relative to the scroll bar and then converted back to
            // screen coordinates for the tooltip.
            p = this.PointToClient(p);
            p.Y = m_horzSB.Location.Y + m_horzSB.Height + Cursors.Default.Size.Height/2;
            p = this.PointToScreen(p);
            CellTip ct = m_owner.m_cellToolTip;

            using (Graphics g = m_owner.CreateGraphics())
            {
                // Measured size plus 2 px of width, rounded up. For example, 57.3 by 14.2 becomes
                // 59.3 by 14.2 and then 60 by 15. Only the height is used, to test for overflow.
                SizeF s = style.GetTextSize(g, text, r.Size);
                s.Width += 2;
                Size size = Size.Ceiling(s);
                if (p.Y + size.Height > r.Bottom)
                {
                    p = this.PointToClient(p);
                    p.Y = m_horzSB.Location.Y - Cursors.Default.Size.Height / 2;
                    p = this.PointToScreen(p);
                }
                ct.ReadyDisplay(text, p, style.getBaseStyle(), r.Size);
                // A tip that is already showing is refreshed with its new text rather than shown
                // again.
                if (!ct.Visible)
                    ct.Show();
                else
                    ct.Refresh();
            }
        }

        /// <summary>
        /// Moves the left column back by one visible column and writes the clamped bar value into
        /// e.NewValue, so the scroll bar thumb matches what the view used.
        /// </summary>
        internal virtual void ScrollLeftOnecolumn(System.Windows.Forms.ScrollEventArgs e)
        {
            m_leftColumn = -1;

            int c = PrevColumn(GetLeftCol(true) - 1);

            // If there is no column before the current left one, the first column from
            // nextColumn(0) is used instead.
            if (c == -1)
                c = nextColumn(0);

            // Falls back to offset 0 when there is no usable column, or when the chosen column is
            // visible but has no width.
            if (c == -1 || (c != -1 && m_columns[c].Visible && m_columns[c].Width <= 0))
            {
                SetColumnOffset(0);
                e.NewValue = (int)validHBarValue(0);
            }
            else
            {
                SetLeftColumn(c);
                e.NewValue = (int)validHBarValue(m_colOffset);
            }
        }

        /// <summary>
        /// Scrolls right by one column. In left-to-right layout, when the right column is already
        /// the last one, the view aligns that column's right edge with the data area instead of
        /// stepping the left column.
        /// </summary>
        internal virtual void ScrollHorizontalSmallIncrement()
        {
            int col;
            if (!IsRTL)
            {
                if (GetRightCol(true) == PrevColumn(MaxCols - 1))
                {
                    AdjustRightCol(GetRightCol(true));
                }
                else
                {
                    col = GetLeftCol(true);
                    col++;
                    SetLeftColumn(nextColumn(col));
                }

                return;
            }

            // In right-to-left layout, the first unfrozen column whose left edge lies before the
            // data area is brought into view, and the loop stops there.
            for (int i = FrozenIndex + 1; i < m_columns.Count; i++)
            {
                if (GetColumnLeft(i) < this.m_dataRect.Left)
                {
                    this.MakeColumnVisible(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Scrolls left by one column. Left-to-right layout hands the work to ScrollLeftOnecolumn.
        /// </summary>
        internal virtual void ScrollHorizontalSmallDecrement(
            System.Windows.Forms.ScrollEventArgs e)
        {
            if (!IsRTL)
            {
                ScrollLeftOnecolumn(e);
                return;
            }

            // In right-to-left layout, each unfrozen column from the last one down whose right
            // edge passes the data area is handed to MakeColumnVisible. Unlike the increment loop,
            // this loop does not stop at the first match.
            for (int i = m_columns.Count - 1; i > FrozenIndex; i--)
            {
                if (GetColumnLeft(i) + GetColumnWidth(i) > this.m_dataRect.Right)
                {
                    this.MakeColumnVisible(i);
                }
            }
        }

        /// <summary>
        /// Predicts the offset a SmallIncrement will reach, so that the cancelable scroll event
        /// reports it. When the right column is the last one, the result is the current offset plus
        /// that column's overhang; for example, 100 + 40 gives 140. Otherwise it is the clamped
        /// offset of the column after the left one.
        /// </summary>
        private int GetNextColumnOffset()
        {
            if (GetRightCol(false) == PrevColumn(MaxCols - 1))
            {
                return m_colOffset + GetRightColOffset(GetRightCol(false));
            }

            return (int)validHBarValue(GetColOffset(nextColumn(GetLeftCol(false) + 1)));

        }

        /// <summary>
        /// Predicts the SmallDecrement target by choosing the column the same way
        /// ScrollLeftOnecolumn does.
        /// </summary>
        private int GetPrevColumnOffset()
        {
            int c = PrevColumn(GetLeftCol(false) - 1);

            if (c == -1)
                c = nextColumn(0);

            return (int)validHBarValue(GetColOffset(c));

        }

        /// <summary>
        /// Handles every horizontal scroll bar event for this split. A grid with no columns ignores
        /// them.
        /// </summary>
        internal virtual void ScrollHorizontal(System.Windows.Forms.ScrollEventArgs e)
        {
            if (MaxCols == 0)return;
            // An open combo is closed before scrolling.
            if (m_comboVisible)
            {
                HideCombo(false);
            }

            int currentScrollValue = m_horzSB.Value;
            // The scroll event is raised only when the bar value would change. Small steps are
            // column based, so their predicted offset replaces the raw bar value in the event.
            if (currentScrollValue != e.NewValue)
            {
                int newValue = e.NewValue;
                if (e.Type == ScrollEventType.SmallIncrement)
                {
                    newValue = GetNextColumnOffset();
                }
                else if (e.Type == ScrollEventType.SmallDecrement)
                {
                    newValue = GetPrevColumnOffset();
                }

                CancelScrollEventArgs cse = new CancelScrollEventArgs(
                    currentScrollValue, newValue);
                m_owner.NotifyScroll(cse);

                // A cancel puts the old value back into e.NewValue and returns before the view
                // moves.
                if (cse.Cancel)
                {
                    e.NewValue = currentScrollValue;
                    return;
                }
            }

            switch (e.Type)
            {
                case ScrollEventType.ThumbPosition:
                    SetColumnOffset(e.NewValue);
                    break;
                case ScrollEventType.ThumbTrack:
                    // While the thumb is dragged, the view follows it only when ScrollTrack is on.
                    // Otherwise only the tip is updated.
                    if (ScrollTrack)
                        SetColumnOffset(e.NewValue);
                    
                    if (m_owner.m_scrollTips)
                    {
                        int index = 0;
                        // When the view has followed the drag, Update repaints it first and the
                        // tip uses the actual left column. Otherwise the tip asks which column
                        // would be on the left at e.NewValue.
                        if (ScrollTrack)
                        {
                            m_owner.Update();
                            index = GetLeftCol(false);
                        }
                        else
                            index = GetLeftCol(e.NewValue, false);
                        int spl = m_owner.m_splits.IndexOf(this);
                        // The tip style is a clone of the normal style, so changing its back color
                        // leaves m_styleNormal as it was.
                        Style style = m_styleNormal.Clone();
                        style.BackColor = SystemColors.Info;
                        FetchScrollTipsEventArgs fte = new FetchScrollTipsEventArgs(spl, index,
                            GetTopRow(), ScrollBarEnum.Horizontal, style, m_columns[index]);

                        m_owner.NotifyFetchScrollTips(fte);

                        // An empty tip from the handler shows nothing.
                        if (fte.ScrollTip.Length > 0)
                            ShowHorzScrollTip(fte.ScrollTip, style);
                    }
                    break;
                case ScrollEventType.First:
                    SetColumnOffset(0);
                    break;
                case ScrollEventType.Last:
                    SetColumnOffset(e.NewValue);
                    break;
                case ScrollEventType.LargeIncrement:
                    SetColumnOffset(e.NewValue);
                    break;
                case ScrollEventType.LargeDecrement:
                    SetColumnOffset(e.NewValue);
                    break;
                case ScrollEventType.SmallIncrement:
                    ScrollHorizontalSmallIncrement();
                    // After a column step, the clamped real offset replaces the bar's own guess,
                    // so the thumb lands where the view is.
                    e.NewValue = (int)validHBarValue(m_colOffset);
                    break;
                case ScrollEventType.SmallDecrement:
                    ScrollHorizontalSmallDecrement(e);
                    e.NewValue = (int)validHBarValue(m_colOffset);
                    break;
                case ScrollEventType.EndScroll:
                {
                    // At the end of a scroll, the tip is hidden. In NumberOfColumns mode the
                    // scroll bar control is also repainted.
                    if (m_owner.m_scrollTips)
                    {
                        m_owner.m_cellToolTip.Visible = false;
                    }
                    if (this.m_splitSizeMode == SizeModeEnum.NumberOfColumns)
                        this.m_horzSB.Control.Invalidate();
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the pixel width this split asks for under its size mode. Modes other than the
        /// three handled here give 0.
        /// </summary>
        internal int GetSplitClientWidth()
        {
            int x = 0;

            switch (m_splitSizeMode)
            {
                case SizeModeEnum.NumberOfColumns:
                    // Adds up the widths of the first m_splitSize visible columns, starting at the
                    // left column. Because of the post-decrement, m_splitSize 2 with visible
                    // widths 80, 60 and 50 adds 80 and 60 and then stops. The vertical bar width
                    // and StatusWidth are added to that 140. With no visible columns the result is
                    // 0.
                    if (VisibleCols > 0)
                    {
                        int visibleCols = (int)m_splitSize;
                        int maxcol = MaxCols;
                        for (int i = GetLeftCol(false); i < maxcol; i++)
                        {
                            if (m_columns[i].Visible)
                            {
                                if (visibleCols-- <= 0)
                                    break;
                                x += GetColumnWidth(i);
                            }
                        }

                        if (m_vertSB.Visible)
                            x += m_vertSB.Width;

                        x += this.StatusWidth;
                    }
                    break;

                case SizeModeEnum.Exact:
                    x = m_splitSize;
                    break;

                case SizeModeEnum.Scalable:
                    x = m_clientRect.Width;
                    break;
            }

            return x;
        }

        /// <summary>
        /// Returns the column whose header spans p.X, checking frozen columns before the scrolled
        /// range, or -1 if none does. Only X is tested, and both edges count, so a point on a
        /// shared edge goes to the column that is checked first.
        /// </summary>
        internal virtual int PointInColWidth(Point p)
        {
            int col;

            if (FrozenIndex > -1)
            {
                for (col = 0; col <= FrozenIndex; col++)
                {
                    C1DisplayColumn c = m_columns[col];
                    if (c == null || !c.Visible)
                        continue;
    
                    Rectangle r = GetColumnHeadingRect(col);
    
                    if (p.X >= r.Left && p.X <= r.Right)
                    {
                        return col;
                    }
                }
            }

            for (col = GetLeftCol(false); col <= GetRightCol(false); col++)
            {
                C1DisplayColumn c = m_columns[col];
                if (c == null || !c.Visible)
                    continue;

                Rectangle r = GetColumnHeadingRect(col);

                if (p.X >= r.Left && p.X <= r.Right)
                {
                    return col;
                }
            }

            return -1;
        }
        //****
        // ColumnAt
        //
        // Given a point, this functions sets the passed var to a column.
        // Returns true if was inside a cell.
        internal virtual bool HitTestColumnHeader(Point p, out int col)
        {
            return ColumnAt(p, out col);
        }

        /// <summary>
        /// Finds the column under p.X using row 0's cell bounds, returning true and the index on a
        /// hit, and false with col at -1 otherwise. Frozen columns are tested first, with both
        /// edges inclusive.
        /// </summary>
        internal virtual bool ColumnAt(Point p, out int col)
        {
            int i;
            col = -1;

            if (FrozenIndex > -1)
            {
                for (i = 0; i <= FrozenIndex; i++)
                {
                    C1DisplayColumn c = m_columns[i];
                    if (c == null || !c.Visible)
                        continue;
    
                    Rectangle r = GetCellRect(0, i);
    
                    if (p.X >= r.Left && p.X <= r.Right)
                    {
                        col = i;
                        return true;
                    }
                }
            }

            for (i = GetLeftCol(false); i <= GetRightCol(false); i++)
            {
                C1DisplayColumn c = m_columns[i];
                if (c == null || !c.Visible)
                    continue;

                Rectangle r = GetCellRect(0, i);

                // A scrolled column that starts before the data area is trimmed to it, so the part
                // hidden behind the frozen area cannot be hit. For example, Left 30 and Width 100
                // with the data area starting at 50 becomes X 50 and Width 80.
                if (r.Left < m_dataRect.Left)
                {
					int width = m_dataRect.Left - r.Left;
					r.X = m_dataRect.Left;
					r.Width -= width;
                }

                // For scrolled columns the right edge is exclusive, and the point must also lie
                // within the client rectangle.
                if (p.X >= r.Left && p.X < r.Right && p.X <= m_clientRect.Right)
                {
                    col = i;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Trims a row rectangle vertically to the data area. For example, Y 10 and height 20 with
        /// the data top at 15 becomes Y 15 and height 15. A bottom past the data area is cut so
        /// that it ends there.
        /// </summary>
        private Rectangle _clipRowRect(Rectangle r)
        {
			// clip off top part (not visible)
			if( r.Top < m_dataRect.Top )
			{
				int height = m_dataRect.Top - r.Top;
				r.Y = m_dataRect.Top;
				r.Height -= height;
			}

			// clip off bottom part (not visible)
			if( r.Bottom > m_dataRect.Bottom )
				r.Height = m_dataRect.Bottom - r.Top;

            return r;
        }

        /// <summary>
        /// Overridable entry point to the row clipping used by RowAt and ClickedRowSelector.
        /// </summary>
        protected internal virtual Rectangle ClipRowRect(Rectangle r)
        {
            return _clipRowRect(r);
        }

        /// <summary>
        /// By default the row divider counts as part of the row.
        /// </summary>
        internal virtual bool RowAt(Point p, out int row)
        {
            return RowAt(p, out row, true);
        }

        /// <summary>
        /// Finds the displayed row whose clipped rectangle spans p.Y, taking X bounds from
        /// m_headerRect. Negative indices, indices past m_rows and hidden rows are skipped.
        /// </summary>
        internal bool RowAt(Point p, out int row, bool includeRowDivider)
        {
            row = -1;

            if (m_rows.Count == 0)
                return false;

            for (int i = GetTopRow(); i <= GetBottomRow(); i++)
            {
                if (i < 0)continue;
                if (i >= 0 && i >= m_rows.Count)continue;
                if (i >= 0 && !m_rows[i].internalVisible)continue;

                Rectangle r = m_headerRect;
                r.Y = GetRowTop(i);
                r.Height = GetRowHeight(i);

                // Excluding the divider shortens the row by RowDivider.Width, so a point on the
                // divider line does not match that row.
                if (!includeRowDivider)
                    r.Height -= RowDivider.Width;

                r = ClipRowRect(r);

                // With frozen columns, the scan stops only when the row is beyond the frozen
                // rectangle and also past the data area. Without frozen columns, it stops at the
                // first row below or right of the data area.
                if (FrozenIndex > -1)
                {
					if (r.Top > _frozenRect.Bottom || r.Left > _frozenRect.Right)
					{
						if (r.Top > m_dataRect.Bottom)break;
						if (r.Left > m_dataRect.Right)break;
					}
                }				
				else if(r.Top > m_dataRect.Bottom || r.Left > m_dataRect.Right)			  
				{
					break;
				}
				
                // Both edges are inclusive, so a Y on the boundary between two rows returns the
                // upper row, which the loop reaches first.
                if (p.Y >= r.Top && p.Y <= r.Bottom)
                {
                    row = i;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tests header rectangles with Contains, checking frozen columns even when m_colHeaders is
        /// off. Scrolled columns are checked only when m_colHeaders is on. On a miss, col is left
        /// at the index where the last loop stopped, so callers rely on the return value.
        /// </summary>
        internal bool ClickedColumnHeader(Point p, out int col)
        {
            col = GetLeftCol(false);

            if (FrozenIndex > -1)
            {
                col = 0;
                while (col <= FrozenIndex)
                {
                    C1DisplayColumn c = m_columns[col];
                    if (c != null && c.Visible)
                    {
                        Rectangle r = GetColumnHeadingRect(col);

                        if (r.Contains(p))
                            return true;
                    }

                    col++;
                }
            }

            if (m_colHeaders)
            {
                col = GetLeftCol(false);
                while (col <= GetRightCol(false))
                {
                    C1DisplayColumn c = m_columns[col];
                    if (c != null && c.Visible)
                    {
                        Rectangle r = GetColumnHeadingRect(col);

                        if (r.Contains(p))
                            return true;
                    }

                    col++;
                }
            }

            return false;
        }

        /// <summary>
        /// Tests the record selector of each displayed row from top to bottom, skipping in-range
        /// hidden rows. A negative top row returns false straight away. On a miss, row holds one
        /// past the bottom row.
        /// </summary>
        internal virtual bool ClickedRowSelector(Point p, out int row)
        {
            row = GetTopRow();

            if (row < 0)
                return false;

            if (m_recordSelectorVisible && m_rows.Count > 0)
            {
                row = GetTopRow();
                while (row <= GetBottomRow())
                {
                    if ((row > -1 && m_rows.Count > row && !m_rows[row].internalVisible))
                    {
                        row++;
                        continue;
                    }

                    Rectangle r = GetRecordSelectorRect(row);

                    r = ClipRowRect(r);

                    if (r.Contains(p))
                        return true;

                    row++;
                }
            }

            return false;
        }

        //****
        // ClickedCell
        //
        // Returns true if point is in the any row/col area.
        internal virtual bool ClickedCell(Point p, out int row, out int col)
        {
            // col is set first because && skips ColumnAt when RowAt fails, and the out parameter
            // must still be assigned.
            col = -1;
            return RowAt(p, out row) && ColumnAt(p, out col);
        }

        /// <summary>
        /// True when the column's row-0 cell extends past either side of its area. Frozen columns
        /// are measured against _frozenRect, and others against the data area.
        /// </summary>
        internal virtual bool PartialColumn(int col)
        {
            Rectangle r = GetCellRect(0, col);

            if (col > -1 && col <= FrozenIndex)
            {
                if (r.Left < _frozenRect.Left || r.Right > _frozenRect.Right)
                {
                    return true;
                }

                return false;
            }

            if (r.Left < m_dataRect.Left || r.Right > m_dataRect.Right)
                return true;

            return false;
        }

        /// <summary>
        /// Checks only whether the row's cell in the current column starts above the data area.
        /// </summary>
        internal virtual bool PartialTopRow(int row)
        {
            if (GetCellRect(row, m_currentColumn).Top < m_dataRect.Top)
                return true;

            return false;
        }

        /// <summary>
        /// True when the row's cell in the current column passes the data area at the top or the
        /// bottom.
        /// </summary>
        internal virtual bool PartialRow(int row)
        {
            Rectangle r = GetCellRect(row, m_currentColumn);

            if (r.Bottom > m_dataRect.Bottom || r.Top < m_dataRect.Top)
                return true;

            return false;
        }


        // Sets up the combo editor to be displayed

        internal virtual void MaybeShowEditor(bool isMouse = false)
        {
            m_editFloating = true;

            if (m_columns.Count > 0 && HasFocus)
            {
                if (m_marquee == MarqueeEnum.FloatingEditor)
                {
                    // Columns with button text, or when HasSpecialVItems is true, get no editor.
                    // Editing is marked inactive and the cell is repainted instead.
                    if (HasSpecialVItems() || m_columns[m_currentColumn].ButtonText)
                    {
                        m_editActive = false;
                        InvalidateCurrentCell();
                    }
                    else if (!m_editActive && m_owner.m_views.CurrentView == this)
                    {
                        // Editing starts with the character '\0', and only when nothing is being
                        // edited and this split is the owner's current view.
                        BeginEdit('\0', isMouse, true);

                        if (m_editor != null)
                        {
                            m_editor.Focus();
                        }
                    }
                }
            }
            m_editFloating = false;
        }

        /// <summary>
        /// False for an empty column set. Otherwise the column's AllowFocus decides.
        /// </summary>
        internal virtual bool CanMoveTo(int col)
            { return m_columns.Count != 0 && m_columns[col].AllowFocus ;}

        /// <summary>
        /// Repaints after the current cell moves. The record selectors of both rows are always
        /// invalidated.
        /// </summary>
        internal void InvalidateCells(int oldrow, int newrow, int oldcol, int newcol)
        {
            Rectangle r = GetRecordSelectorRect(oldrow);
            Invalidate(r);
            r = GetRecordSelectorRect(newrow);
            Invalidate(r);

            // For row-highlighting marquees, whole rows are refreshed and the method returns
            // without trying the floating editor.
            if (m_marquee == MarqueeEnum.DottedRowBorder ||
                m_marquee == MarqueeEnum.HighlightRow ||
                m_marquee == MarqueeEnum.HighlightRowRaiseCell)
            {
                RefreshRow(oldrow);
                RefreshRow(newrow);
                return;
            }

            r = GetCellRect(oldrow, oldcol);
            Invalidate(r);
            r = GetCellRect(newrow, newcol);
            Invalidate(r);

            MaybeShowEditor();
        }
        // Protected methods

        protected virtual void NotifyRowColChange(int row, int col)
        {
            if (m_owner.InSyncRowPosition)return;

            RowColChangeEventArgs rcc = new RowColChangeEventArgs(row, col);

            m_owner.NotifyRowColChange(rcc);
        }

        // SetCurrentCell is the main function for setting the current row.
        internal virtual void SetCurrentCell(int row, int col, bool raiseRowColChange = true)
        {
            // Editing is left before anything moves. If ExitEdit refuses, the current cell stays
            // as it was.
            int oldrow, oldcol;
            bool changeRow, changeCol;

            oldrow = m_currentRow;
            oldcol = m_currentColumn;
            changeRow = changeCol = false;

            bool isLookup = IsFilterActive();
            // In a filter/lookup editor, ExitEdit receives true only when there is no selection
            // and the caret is at the text end in the direction of travel: at the end when moving
            // right, or at the start when moving left.
            if (isLookup && m_editor != null)
            {
                // if ddchild textbox contains no value when navigating up and down through rows in editable ddchild combobox
                bool right = m_editor.SelectionLength == 0 && m_editor.SelectionStart == m_editor.Text.Length && col > oldcol;
                bool left = m_editor.SelectionLength == 0 && m_editor.SelectionStart == 0 && col < oldcol;
                if (!ExitEdit(right || left))
                {
                    return;
                }
            }
            else 
            {
                if (!ExitEdit(!isLookup)) return;
            }

            // A column change also marks the row as changed, so that the repaint and change event
            // below run for it.
            if (m_currentColumn != col && CanMoveTo(col))
            {
                changeRow = changeCol = true;

            }
            // A row moves only if the target column can take focus. m_currentRow is set before the
            // owner is asked to move its row.
            if (row != m_currentRow && CanMoveTo(col))
            {
                _addNewPositionFailed = false;
                changeRow = true;
                bool wasAddRow = OnAddNewRow(row);
                m_currentRow = row;
                // If the owner rejects the row, the old row is restored, the failure is flagged,
                // the cells are repainted and the method returns. The column has not changed yet
                // at this point.
                if (!m_owner.SetCurrentRow(row))
                {
                    _addNewPositionFailed = true;
                    m_currentRow = oldrow;
                    InvalidateCells(oldrow, oldrow, col, m_currentColumn);
                    return;
                }
                // A new row that was added becomes the last row, MaxRows - 1.
                if (wasAddRow)m_currentRow = MaxRows - 1;
            }
            if (changeCol)
            {
                int osCol = m_currentColumn;
                m_currentColumn = col;
                // The headers of both the new and the old current column are repainted.
                InvalidateColHeader(col);
                InvalidateColHeader(osCol);

                UpdateImeMode();

			}
            if (changeRow)
            {
                // Per-row editing state is cleared, including the modified cell, the dropdown
                // value and the combo search text, before the repaint and the event.
                m_owner.m_curCellModified = null;
                _ddUnderlyingValue = string.Empty;
                _comboSearchStr = string.Empty;
                InvalidateCells(oldrow, m_currentRow, oldcol, m_currentColumn);
                NotifyRowColChange(oldrow, oldcol);
            }

        }

        /// <summary>
        /// Sets the Button flag of the display column for a data column. Any exception from the
        /// lookup or the assignment is swallowed, leaving nothing changed.
        /// </summary>
        internal void SetButton(C1DataColumn dc, bool bval)
        {
            try
            {
                m_columns[dc].Button = bval;
            }
            catch { }
        }

        internal void InvalidateColHeader(int col)
        {
            // Column indexes outside the column list are ignored, and nothing is repainted when
            // headers are hidden.
            if (col < 0 || col >= m_columns.Count)
                return;
            if (m_colHeaders)
            {
                Rectangle r = GetColumnHeadingRect(col);
                Invalidate(r);
            }
        }
        internal void InvalidateColFooter(int col)
        {
            // Repaints the column's footer only when footers are shown.
            if (m_colFooters)
            {
                Rectangle r = GetColumnFooterRect(col);
                Invalidate(r);
            }
        }

        internal virtual void InvalidateCurrentCell()
        {
            // Nothing is repainted when the grid has no rows or no columns.
            if (MaxRows == 0 || MaxCols == 0)return;
            InvalidateCell(m_currentRow, m_currentColumn);
        }

        internal void InvalidateCell(int row, int col)
        {
            if (MaxRows == 0 || MaxCols == 0)return;
            Rectangle r = GetCellRect(row, col);
            Invalidate(r);
        }

        /// <summary>
        /// Repaints a column's cells in the displayed rows. This happens if the column is frozen,
        /// and also if it lies in the scrolled range from left to right.
        /// </summary>
        internal virtual void InvalidateColumn(int col)
        {
            if (MaxRows == 0 || MaxCols == 0)return;
            if (col >= 0 && col <= FrozenIndex)
            {
                for (int i = GetTopRow(); i <= GetBottomRow(); i++)
                {
                    Rectangle r = GetCellRect(i, col);
                    Invalidate(r);
                }
            }

            if (col >= GetLeftCol(false) && col <= GetRightCol(false))
            {
                for (int i = GetTopRow(); i <= GetBottomRow(); i++)
                {
                    Rectangle r = GetCellRect(i, col);
                    Invalidate(r);
                }
            }
        }

        /// <summary>
        /// Repaints a column row by row, stopping at the first cell below or right of the data
        /// area. With dolines, each rectangle is widened by the column divider width so the divider
        /// line is repainted too.
        /// </summary>
        private void InvalidateColumn(int col, bool dolines)
        {
            if (MaxRows == 0 || MaxCols == 0)return;
            for (int i = GetTopRow(); i <= GetBottomRow(); i++)
            {
                Rectangle r = GetCellRect(i, col);

                if (r.Top > m_dataRect.Bottom || r.Left > m_dataRect.Right)
                    break;

                if (dolines)
                    r.Width += m_columns[col].ColumnDivider.Width;

                Invalidate(r);
            }
        }

        /// <summary>
        /// Repaints the record selector of one row, unless there are no rows.
        /// </summary>
        internal void InvalidateRecordSelectors(int row)
        {
            if (MaxRows < 1)return;

            Rectangle r = GetRecordSelectorRect(row);
            Invalidate(r);
        }

        /// <summary>
        /// Repaints every visible record selector. The header selector is requested with row -1
        /// when headers are shown, and the footer selector with -3 when footers are shown.
        /// </summary>
        private void InvalidateRecordSelectors()
        {
            if (MaxRows < 1)return;
            if (m_recordSelectorVisible)
            {
                if (m_colHeaders)
                {
                    Rectangle r = GetRecordSelectorRect(-1);
                    Invalidate(r);
                }

                for (int i = GetTopRow(); i <= GetBottomRow(); i++)
                {
                    Rectangle r = GetRecordSelectorRect(i);
                    Invalidate(r);
                }

                if (m_colFooters)
                {
                    Rectangle r = GetRecordSelectorRect(-3);
                    Invalidate(r);
                }
            }
        }

        /// <summary>
        /// Repaints the headers from the left column through the right column. Frozen headers are
        /// not included.
        /// </summary>
        internal void InvalidateColumnHeaders()
        {
            for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
            {
                InvalidateColHeader(i);
            }
        }

        /// <summary>
        /// Decides whether a column is fully on screen. Any index at or below FrozenIndex returns
        /// true, which includes -1 when there are no frozen columns.
        /// </summary>
        internal bool ColumnDisplayed(int col)
        {
            if (col <= FrozenIndex)
                return true;

            if (col < GetLeftCol(false) || col > GetRightCol(false))
                return false;

            if (!m_columns[col].Visible)
                return false;

            int left = GetLeftCol(false);
            int right = GetRightCol(false);

            // When only one column is in range, it counts as displayed even if it is cut off.
            if (left == right)
                return true;

            if (PartialColumn(col))
                return false;

            return true;

        }

        /// <summary>
        /// Pixels by which the column's right edge, including its divider, passes the data area at
        /// the current offset. The value is negative when the edge is inside. For example, data
        /// Left 20 and Right 420, column Left 500, Width 80, divider 1 and offset 100 gives 20 +
        /// 581 - 100 - 420 = 81. A negative index or a null column gives 0.
        /// </summary>
        internal virtual int GetRightColOffset(int col)
        {
            if (col < 0)return 0;

            C1DisplayColumn c = m_columns[col];

            if (c == null)
            {
                return 0;
            }

            int offset = (m_dataRect.Left + (c.Left + c.Width + c.ColumnDivider.Width)) -
                m_colOffset - (m_dataRect.Right);

            return offset;

        }

        /// <summary>
        /// Scrolls so that the column's right edge meets the data area's right edge. In the example
        /// above the new offset is 181. A result of 0 or less sets offset 0. The scroll bar is
        /// updated to match.
        /// </summary>
        internal void AdjustRightCol(int col)
        {
            if (m_colOffset + GetRightColOffset(col) > 0)
            {
                this.SetColumnOffset(m_colOffset + this.GetRightColOffset(col));
                setHBarValue(m_colOffset);
            }
            else
            {
                this.SetColumnOffset(0);
                setHBarValue(0);
            }
        }

        /// <summary>
        /// Scrolls so that the column's right edge, measured from its unscrolled Left, meets the
        /// data area width. Left 500, Width 80 and data width 400 gives 180. A result of 0 or less
        /// sets 0.
        /// </summary>
        internal void AdjustLeftCol(int col)
        {
            int offset;

            offset = m_columns[col].Left + m_columns[col].Width - m_dataRect.Width;

            if (offset > 0)
            {
                this.SetColumnOffset(offset);
                setHBarValue(m_colOffset);
            }
            else
            {
                this.SetColumnOffset(0);
                setHBarValue(0);
            }
        }

        internal void MakeColumnVisible(int col)
        {
            // Columns that are already fully displayed are left alone.
            if (this.ColumnDisplayed(col))
                return;

            if (!this.IsRTL)
            {
                // In left-to-right layout, a column before the left column becomes the left
                // column.
                if (col < GetLeftCol(false))
                {
                    SetLeftColumn(col);
                    return;
                }

                // A partly shown right column is scrolled into view only in Partial expose mode,
                // by aligning its right edge. Otherwise it stays as it is.
                if (col == GetRightCol(false))
                {
                    if (m_owner.m_exposeCellMode == ExposeCellModeEnum.Partial)
                    {
                        AdjustRightCol(GetRightCol(false));
                    }

                    return;
                }

                SetLeftColumn(col);
            }
            else
            {
                // In right-to-left layout, frozen columns are never scrolled. The offset moves by
                // the gap or the overhang and is clamped at 0. For example, a left edge at 30 with
                // the data area at 50 and offset 100 gives 120.
                if (col <= FrozenIndex)
                    return;

                int left = this.GetColumnLeft(col);

                if (left < m_dataRect.Left)
                {
                    int offset;
                    offset = (m_dataRect.Left - left) + m_colOffset;
                    if (offset < 0)offset = 0;
                    this.SetColumnOffset(offset);
                    setHBarValue(m_colOffset);

                    return;
                }

                if (left + GetColumnWidth(col) > m_dataRect.Right)
                {
                    int offset = m_colOffset - ((left + GetColumnWidth(col)) - m_dataRect.Right);
                    if (offset < 0)offset = 0;
                    this.SetColumnOffset(offset);
                    setHBarValue(m_colOffset);
                }
            }
        }

        /// <summary>
        /// Snaps the column to a usable one with nextColumn and returns if there is none. For the
        /// same, fully visible column, only the row is set.
        /// </summary>
        internal void SetCurrentRowAndCol(int row, int col)
        {
            col = nextColumn(col);
            if (col < 0)return;

            if (m_currentColumn == col && !PartialColumn(col))
            {
                // same column, row slam
                SetCurrentRow(row, false);
                return;
            }

            this.MakeColumnVisible(col);

            // When the row is out of range, or is the same fully visible row, only the column
            // changes.
            if (row < 0 || row > m_rows.Count - 1)
            {
                // row outside of userinfo range, so just set col
                SetCurrentColumn(col, true);
                return;
            }

            if (m_currentRow == row && !PartialRow(row))
            {
                // same row, so just set col
                SetCurrentColumn(col, true);
                return;
            }

            // Otherwise the row is scrolled into view and the row and column are set together in
            // one SetCurrentCell call.
            this.MakeRowVisible(row, false);
            SetCurrentCell(row, col, true);
        }

        internal bool CanChangeColumnTo(int col)
        {
            // A move is possible when the snapped column differs from the current one or is only
            // partly visible.
            col = nextColumn(col);

            return m_currentColumn != col || PartialColumn(col);
        }

        internal void SetCurrentColumn(int col, bool raiseRowColChange = true)
        {
            col = nextColumn(col);
            if (col < 0)return;

            // For the same, fully visible column, nothing moves. It only opens the floating editor
            // if focus is in the grid and no edit is active.
            if (m_currentColumn == col && !PartialColumn(col))
            {
                if (hasFocus() || m_owner.ContainsFocus)
                {
                    if (m_marquee == MarqueeEnum.FloatingEditor && !m_editActive)
                    {
                        MaybeShowEditor();
                    }
                }
                return;
            }

            MakeColumnVisible(col);

            // The row stays the current row, and only the column passed in changes.
            SetCurrentCell(m_currentRow, col, raiseRowColChange);

        }

        internal virtual bool ClickButton(Point p)
        {
            return ClickButton(p, m_currentRow, m_currentColumn);
        }

        /// <summary>
        /// True when p hits the cell's button. Button-text columns treat the whole cell as the
        /// button and return true without testing p. Other button columns use a strip at the right
        /// of the inner cell rectangle, as wide as a system vertical scroll bar.
        /// </summary>
        internal virtual bool ClickButton(Point p, int row, int col)
        {
            if (col < 0)
                return false;

            C1DisplayColumn dc = m_columns[col];

            if (dc == null)
                return false;

            if (!dc.AllowFocus)
            {
                return false;
            }

            if (!dc.Button && !dc.ButtonText)
                return false;

            if (dc.ButtonText)
                return true;

            // The cell value is turned into a string so the style lookup matches the drawn cell,
            // because the button strip is measured inside that style's inner rectangle.
            string s = GetData(row, dc, -1).ToString();

            Style style = GetCellStyle(row, col, s, false);
            Rectangle r = GetCellRect(row, col);

            r = style.innerRect(r);

            r.X = r.Right - SystemInformation.VerticalScrollBarWidth;
            r.Width = SystemInformation.VerticalScrollBarWidth;

            if (r.Contains(p))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests the current cell's button. On a hit, it raises the button click event and then
        /// toggles the combo if the column has one. It returns true on any hit, with or without a
        /// combo.
        /// </summary>
        internal virtual bool HandleButton(Point p)
        {
            if (ClickButton(p))
            {
                m_owner.NotifyButtonClick(new ColEventArgs(m_currentColumn,
                    m_columns[m_currentColumn]));
                if (HasCombo())
                {
                    if (m_comboVisible)
                        HideCombo(false);
                    else
                        ShowCombo(true);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when the point hits the current row and column.
        /// </summary>
        private bool ClickCurrent(Point p)
        {
            int row, col;

            if (ClickedCell(p, out row, out col) && row == m_currentRow && col == m_currentColumn)
                return true;

            return false;
        }

        /// <summary>
        /// Draws a horizontal reversible line at p.Y from the client rectangle's left edge to the
        /// data area's right edge. The start point is stored in m_pointSizing, so the next call at
        /// that point erases the line.
        /// </summary>
        internal void DrawVerticalSizer(Point p)
        {
            Point p1 = p;

            p1.X = m_clientRect.Left;

            m_pointSizing = p1;

            Point p2 = p;

            p2.X = m_dataRect.Right;

            Win32.DrawReversibleLine(m_owner, p1, p2);
        }

        internal void ResetClip()
        {
            // An empty rectangle removes the cursor clip.
            System.Windows.Forms.Cursor.Clip = new Rectangle();
        }

        /// <summary>
        /// Confines the cursor, in screen coordinates, from 3 px below the top of the row being
        /// sized to 2 px past the data bottom. With the selector top at 100 and the data bottom at
        /// 400, the clip covers 103 to 401.
        /// </summary>
        internal virtual void ClipVertResize()
        {
            Rectangle r = GetRecordSelectorRect(m_rowSize);
            r.Y += 3;
            r.Height = m_dataRect.Bottom - r.Top + 2;
            r = this.RectangleToScreen(r);
            System.Windows.Forms.Cursor.Clip = r;
        }

        protected virtual void BeginVerticalResizing(Point p)
        {
            // Resizing does not start when row sizing is off, when editing cannot be left, or when
            // the owner lacks focus.
            if (m_allowRowSizing == RowSizingEnum.None)return;
            if (!ExitEdit())return;

            if (!m_owner.ContainsFocus)
                return;

            // The current cursor clip is saved in m_rectClip before the resize clip replaces it.
            m_rectClip = System.Windows.Forms.Cursor.Clip;

            m_pointSizing = p;
            m_resizeType = ResizeType.Vertical;

            ClipVertResize();
            DrawVerticalSizer(m_pointSizing);

        }

        internal virtual void ContinueVerticalResizing(Point p)
        {

            // Erases the line at the last position and draws it at p, which becomes the new
            // m_pointSizing.
            DrawVerticalSizer(m_pointSizing);
            DrawVerticalSizer(p);
        }

        internal virtual RowSizingEnum getRowSizing()
        {
            return m_allowRowSizing;
        }

        /// <summary>
        /// The stored shared height leaves out the divider width.
        /// </summary>
        internal virtual void setRowHeight(int height)
        {
            m_owner._rowHeight = height - RowDivider.Width;
        }

        /// <summary>
        /// Erases the final line, frees the cursor, and sets the height from the distance between
        /// the row top and the last line position. For example, a top of 100 and a line at 125
        /// gives pos 25.
        /// </summary>
        internal virtual void EndVerticalResizing()
        {
            DrawVerticalSizer(m_pointSizing);

            Rectangle r = GetRecordSelectorRect(m_rowSize);

            ResetClip();
            PopCursor();

            ResetResize();

            int pos = m_pointSizing.Y - r.Top;
            int prevAmount = 0;

            switch (this.getRowSizing())
            {
                case RowSizingEnum.AllRows:
                    prevAmount = DefaultRowHeight;
                    setRowHeight(pos);
                    break;

                // A single row stores pos minus the divider, so with a 1 px divider, 25 becomes
                // 24.
                case RowSizingEnum.IndividualRows:
                    prevAmount = m_rows[m_rowSize].Height;
                    m_rows[m_rowSize].m_size.Height = pos - RowDivider.Width;
                    break;
            }

            C1.Win.TrueDBGrid.CancelEventArgs e = new C1.Win.TrueDBGrid.CancelEventArgs();
            m_owner.NotifyRowResize(e);

            // A cancel restores the previous height. In AllRows mode this is DefaultRowHeight as
            // read before the change.
            if (e.Cancel)
            {
                switch (this.getRowSizing())
                {
                    case RowSizingEnum.AllRows:
                        m_owner._rowHeight = prevAmount;
                        break;

                    case RowSizingEnum.IndividualRows:
                        m_rows[m_rowSize].m_size.Height = prevAmount;
                        break;
                }

                return;
            }

            // A shared height relayouts every view. A single row relayouts only this split.
            if (this.getRowSizing() == RowSizingEnum.AllRows)
            {
                m_owner.m_views.OnSizeChanged();
            }
            else
            {
                OnSize(false);
            }
                
            Invalidate();
        }

        /// <summary>
        /// Redraws the header of the hit column, if there is one, on a graphics object from the
        /// owner.
        /// </summary>
        internal virtual void CreateInsertionBMP(int height, Point p)
        {
            if (this._colHitHeader != -1)
            {
                using (Graphics g = m_owner.CreateGraphics())
                {
                    DrawColumnHeader(g, this._colHitHeader, m_headerRect);
                }
            }            
        }

        /// <summary>
        /// Draws a vertical reversible line at p.X from the client top to the data bottom, and
        /// stores its start in m_pointSizing for erasing.
        /// </summary>
        internal void DrawHorizontalSizer(Point p)
        {
            Point p1 = p;
            p1.Y = ClientRect.Top;
            m_pointSizing = p1;
            Point p2 = p;
            p2.Y = m_dataRect.Bottom;
            Win32.DrawReversibleLine(m_owner, p1, p2);
        }

        internal virtual void clipHorzResize()
        {
            // In left-to-right layout, the clip spans the column header's height from the column's
            // left edge to the data area's right edge.
            Rectangle r = GetColumnHeadingRect(m_colSize);

            int pos = r.Right;

            if (!IsRTL)
            {
                r = this.RectangleToScreen(r);
                r.Width += m_dataRect.Right - pos;
            }
            else
            {
                // In right-to-left layout, the clip starts at client X 0 and is as wide as the
                // column's right edge.
                r.X = 0;
                r = this.RectangleToScreen(r);
                r.Width = pos;
            }
            System.Windows.Forms.Cursor.Clip = r;
        }

        internal void cancelResizing()
        {
            // Mouse capture is always released. A line is erased only in the Horizontal or
            // Vertical state, so a PreHorizontal state draws nothing.
            ReleaseCapture();
            if (m_resizeType == ResizeType.Horizontal)
            {
                DrawHorizontalSizer(m_pointSizing);
                ResetClip();
                ResetResize();
            }

            if (m_resizeType == ResizeType.Vertical)
            {
                DrawVerticalSizer(m_pointSizing);
                ResetClip();
                PopCursor();
                ResetResize();

            }
        }

        /// <summary>
        /// Enters the PreHorizontal state and captures the mouse without drawing. The line appears
        /// only once the drag passes the threshold.
        /// </summary>
        protected internal virtual void beginHorizontalResizing(Point p)
        {
            if (!ExitEdit() || !m_owner.ContainsFocus)
                return;

            m_rectClip = System.Windows.Forms.Cursor.Clip;
            m_resizeType = ResizeType.PreHorizontal;
            m_pointSizing = p;
            SetCapture();
        }

        /// <summary>
        /// Once resizing has started, this erases the old line and draws the new one.
        /// </summary>
        private void _continueHorizontalResizing(Point p)
        {
            if (m_resizeType == ResizeType.Horizontal)
            {
                DrawHorizontalSizer(m_pointSizing);
                DrawHorizontalSizer(p);
            }
            else
            {
                //Make sure they are resizing -- need to move at least 3 pixels
                if (Math.Abs(p.X - m_pointSizing.X) > 3)
                {
                    // The drag starts only after the mouse moves more than 3 px horizontally. From
                    // a start at X 200, a move to 203 does nothing, and a move to 204 clips the
                    // cursor and draws the first line.
                    m_rectClip = System.Windows.Forms.Cursor.Clip;
                    m_pointSizing = p;           // start point
                    m_resizeType = ResizeType.Horizontal;

                    clipHorzResize();

                    DrawHorizontalSizer(m_pointSizing);
                }
            }
        }
    }


}

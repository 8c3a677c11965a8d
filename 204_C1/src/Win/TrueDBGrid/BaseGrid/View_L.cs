using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;

using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid.Design;
using C1.Util.Win;
using C1.Win.TrueDBGrid.Util;
using PointF = System.Drawing.PointF;


namespace C1.Win.TrueDBGrid.BaseGrid
{
    /// <summary>
    /// This class is the view that is used to display the data from the grid's printDocument
    /// </summary>
    public partial class View : System.IDisposable, IDropDownConsumer, IGridBase
    {




        /// <summary>
        /// Draws one data cell. The optional grid renderer runs first and reports through
        /// DrawCellFlags which parts it already painted, and only the parts it left out are drawn
        /// here. The style passed in is modified: its border type is set to None and it may be made
        /// non-opaque.
        /// </summary>
        internal virtual void RenderCell(System.Drawing.Graphics g,
            Style style,
            System.Drawing.Rectangle r,
            int row,
            int col,
            string val,
            bool cellError)
        {
            bool selected;
            bool active;

            active = ActiveCell(row, col);
            selected = IsSelected(row, col);
            DrawCellFlags drawStatus = DrawCellFlags.None;
            if (m_owner.Renderer != null)
            {
                int split = m_owner.m_splits.IndexOf(this);
                GridRenderer.CellType type = GridRenderer.CellType.Normal;
                if (selected)
                    type = GridRenderer.CellType.Highlight;
                drawStatus = this.m_owner.RenderCell(g, r, split, row, col, val, style, type);
            }
            // The border is drawn on the full rectangle before it is shrunk to the inner area, so
            // the content below never paints over it.
            if ((drawStatus & DrawCellFlags.Border) == 0)
                style.Borders.draw(g, r);
            r = style.innerRectNOBDR(r);
            // Borders are already drawn, so they are cleared to keep the later style drawing from
            // painting them a second time inside the smaller rectangle.
            style.Borders.BorderType = BorderTypeEnum.None;
            C1DisplayColumn c = this.m_columns[col];
            // RenderInnerCell returns true when it has drawn the cell content itself (button or
            // picture), and then the plain text and error icon drawing below is skipped.
            if (!RenderInnerCell(g, style, ref r, col, row, val, c.Button, c.ButtonText, c.ButtonAlways, c.ButtonCustomStyle, active, c.m_dataCol.ButtonPicture, cellError, false))
            {
                // Keep the unshifted rectangle so the error icon can go in the leftmost strip. For
                // example, with an icon 16 wide and a cell from X=100 of width 80, the text moves
                // to X=116 with width 64 and the icon takes X=100 to 116.
                Rectangle r1 = r;
                int w = 0;
                if(cellError)
                {
                    w = m_owner._errorImage.Width;
                    r.X += w;
                    r.Width -= w;
                }
                // The renderer already filled the background, so the style is made non-opaque so
                // that DrawNoBDR does not paint over it.
                if ((drawStatus & DrawCellFlags.Background) != 0)
                    style.m_style.SetAttribute(C1.Win.TrueDBGrid.Styles.AttributeFlags.Opaque, false);
                if ((drawStatus & DrawCellFlags.Content) == 0)
                    style.DrawNoBDR(g, r, val);
                if (cellError)
                {
                    r1.Width = w;
                    DrawErrorIcon(g, style, r1);
                }
            }
        }






        /// <summary>
        /// Hook for derived views; the base view always draws grid lines.
        /// </summary>
        protected internal virtual bool ShouldDrawLines(int row, int col)
        {
            return true;
        }
        /// <summary>
        /// Draws a cell
        /// </summary>
        /// <param name="e"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        internal virtual void DrawCell(System.Windows.Forms.PaintEventArgs e, int row, int col)
        {
            // Columns that are null or hidden are skipped without drawing anything.
            C1DisplayColumn c = m_columns[col];
            if (c != null && c.Visible) // #dev26720-20-I-05-21022008
            {
                bool colerr = HasColError(row, c.DataColumn);
                Rectangle r = GetCellRect(row, col);
                // GetCellRect is used only for the clip test. Drawing uses CellRect and
                // CellTextRect, which can differ from it.
                if (!e.ClipRectangle.IntersectsWith(r))
                    return;

                r = CellRect(row, col);
                string val = GetData(row, c, -1).ToString();
                Style style = GetCellStyle(row, col, val, false);
                if (IsRTL)
                    style.HorizontalAlignment = adjustHorzAlignmentForRTL(style.HorizontalAlignment, c.m_dataCol.DataType, true);
                Rectangle r1 = CellTextRect(row, col);

                // An owner-draw handler that sets Handled replaces all the default drawing except
                // the grid lines. The marquee flag is then not set for this cell either.
                if (c.OwnerDraw)
                {
                    int split = m_owner.m_splits.IndexOf(this);
                    OwnerDrawCellEventArgs ea = new OwnerDrawCellEventArgs(e.Graphics, r, split, row, col, val, style, c);
                    m_owner.NotifyOwnerDrawCell(ea);
                    if (ea.Handled)
                    {
                        DrawCellLines(e, r, c);
                        return;
                    }
                }
                RenderCell(e.Graphics, style, r1, row, col, val, colerr);
                if (ShouldDrawLines(row, col))
                {
                    DrawCellLines(e, r, c);
                }
                // Draw the marquee
                if (!(m_editActive || m_omitCurrentCell))
                {
                    if (this.m_marquee == MarqueeEnum.DottedRowBorder)
                    {
                        if (row == m_currentRow)
                        {
                            m_shouldDrawMarquee = true;
                        }
                    }
                    else
                    {
                        if ((row == m_currentRow) && (col == m_currentColumn))
                        {
                            m_shouldDrawMarquee = true;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Determines if the row needs to be painted
        /// </summary>
        /// <param name="row"></param>
        /// <param name="cliprect"></param>
        /// <returns></returns>
        internal virtual bool NeedsPainted(int row, Rectangle cliprect)
        {
            // A row is painted if any part of it overlaps the clip rectangle vertically. The edge
            // tests are inclusive.
            int top = GetRowTop(row);
            int height = GetRowHeight(row);
            if (top > cliprect.Bottom || (top + height < cliprect.Top))
                return false;
            return true;

        }
        /// <summary>
        /// Draws an empty cell
        /// </summary>
        /// <param name="e"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="maxr">Used to know if there are any rows, if so we can assume the drawing rect's position</param>
        /// <param name="lastrow">Used to know where to start drawing if there was rows already drawn</param>
        /// <param name="offset">Used to offset drawing, used in combination with lastrow and maxr</param>
        internal void DrawEmptyCell(System.Windows.Forms.PaintEventArgs e, int row, int col, int maxr, int lastrow, int offset)
        {
            // Draws one filler cell below the last data row. It uses the normal or even/odd style
            // merged with the column style, and no value.
            C1DisplayColumn c = m_columns[col];
            if (c == null || c.Visible == false) // #dev26720-20-I-05-21022008
                return;
            Style style = m_styleNormal.Clone();
            Rectangle r = GetEmptyCellRect(lastrow, col);
            // With no rows, start one row height above the data area; the offset then moves each
            // filler row down.
            if (maxr == 0)
            {
                r.Y = m_dataRect.Top - RowHeight;
                r.Height = RowHeight;
            }
            // Start below the last visible data row. A hidden last row does not move the start.
            if (lastrow > -1 && m_rows[lastrow].Visible == true)
                r.Y = r.Bottom;
            r.Y += offset;
            r.Height = RowHeight;
            if (m_alternatingRows)
            {
                if (row % 2 == 0)
                    style._mergeWithNameStyle(m_styleEvenRow, false);
                else
                    style._mergeWithNameStyle(m_styleOddRow, false);
            }
            style._mergeWithNameStyle(m_columns[col].Style, true);
            style.Draw(e.Graphics, r, String.Empty);
            DrawCellLines(e, r, m_columns[col]);
        }

        /// <summary>
        /// Draws the empty cells in the view
        /// </summary>
        /// <param name="e"></param>
        internal virtual void DrawEmptyCells(System.Windows.Forms.PaintEventArgs e)
        {
            // Fills the data area below the last row with empty filler rows, one row height each,
            // in both the scrolling and frozen areas.
            int maxr = MaxRows;
            int lastrow = GetBottomRow();
            // No visible row at all: treat the view as empty so that filling starts at the top of
            // the data area.
            if (NextVisibleRow(0) == -1)
            {
                maxr = 0;
                lastrow = -1;
            }
            Rectangle lastrect = GetEmptyCellRect(lastrow, GetLeftCol(false));
            if (maxr == 0 || lastrect.Height <= 0)
                lastrect.Y = m_dataRect.Top;
            else
            {
                if (m_rows[lastrow].Visible == true)
                    lastrect.Y += RowHeight;
            }

            lastrect.Height = RowHeight;
            int offset = 0;
            // If there is no room left below the last row, only one filler row is drawn, for the
            // scrolling columns. The frozen columns are not drawn in that case.
            if (lastrect.Bottom < m_dataRect.Bottom)
            {
                int row = lastrow + 1;
                // Each pass adds RowHeight to both the offset and lastrect, so the loop ends once
                // the next filler row would start at or below the data bottom.
                while (lastrect.Top < m_dataRect.Bottom)
                {
                    // The clip is switched between the scrolling data area and the frozen area so
                    // that each group of cells stays inside its own region.
                    e.Graphics.SetClip(m_dataRect);
                    for (int col = GetLeftCol(false); col <= GetRightCol(false); col++)
                        DrawEmptyCell(e, row, col, maxr, lastrow, offset);
                    e.Graphics.SetClip(this._frozenRect);
                    for (int col = 0; col <= FrozenIndex; col++)
                    {

                        DrawEmptyCell(e, row, col, maxr, lastrow, offset);
                    }
                    offset += RowHeight;
                    lastrect.Offset(0, RowHeight);
                    row++;
                }
            }
            else
                for (int col = GetLeftCol(false); col <= GetRightCol(false); col++)
                    DrawEmptyCell(e, lastrow + 1, col, maxr, lastrow, offset);
        }

        /// <summary>
        /// Clears the cached styles that we fetched from all fetchstyle enabled columns. This will force
        /// the grid to fetch all styles after calling this method
        /// </summary>
        internal void ClearCachedStyles()
        {
            // Clears every column's fetched cell styles and the row caches, so styles are fetched
            // again on the next paint.
            int l = m_columns.Count;
            for (int i = 0; i < l; i++)
            {
                m_columns[i]._fetchStyle.Clear();
            }
            ClearRowCaches();
        }

        /// <summary>
        /// Removes a cell style
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        internal void ClearFetchStyle(int row, int col)
        {
            // Out-of-range columns are ignored. Only columns with FetchStyle enabled keep a cache.
            if (col > -1 && col < m_columns.Count && m_columns[col].FetchStyle)
                m_columns[col]._fetchStyle.Remove(row);
        }

        /// <summary>
        /// Clears the fetch style for the row
        /// </summary>
        /// <param name="row"></param>
        internal void ClearFetchStyle(int row)
        {
            for (int i = 0; i < m_columns.Count; i++)
            {
                if (m_columns[i].FetchStyle)
                    m_columns[i]._fetchStyle.Remove(row);
            }
        }

        /// <summary>
        /// Clears the fetched row styles for a row. This will force the grid to fetch
        /// a style for this row after calling this method
        /// </summary>
        /// <param name="row"></param>
        internal void ClearRowStyle(int row)
        {
            // Removes the cached row style together with the cell styles of that row, so both are
            // fetched again.
            if (m_rowStyles.ContainsKey(row))
                m_rowStyles.Remove(row);
            this.ClearFetchStyle(row);
        }

        /// <summary>
        /// Fetches the FetchRowStyle event
        /// </summary>
        /// <param name="row"></param>
        internal void FetchRowStyle(int row)
        {
            //load row style
            if (_fetchingRowStyle) return;
            // The re-entrancy flag makes nested calls return at once, for example if a
            // FetchRowStyle handler triggers a repaint. The finally block always resets it.
            _fetchingRowStyle = true;
            try
            {
                if (this.m_fetchRowStyle)
                {
                    // A cached style is reused, so the event runs only once per row until
                    // ClearRowStyle or ClearRowCaches is called.
                    if (m_rowStyles.ContainsKey(row))
                        m_curRowStyle = (Style)m_rowStyles[row];
                    else
                    {
                        // The handler receives a fresh clone of the base even, odd or normal
                        // style, so changes it makes never reach the shared styles.
                        if (m_alternatingRows)
                        {
                            if (row % 2 == 0)
                                m_curRowStyle = m_styleEvenRow.Clone();
                            else
                                m_curRowStyle = m_styleOddRow.Clone();
                        }
                        else
                            m_curRowStyle = m_styleNormal.Clone();
                        FetchRowStyleEventArgs e = new FetchRowStyleEventArgs(m_owner.m_splits.IndexOf(this), row, m_curRowStyle);
                        m_owner.NotifyFetchRowStyle(e);
                        // Caches the style after the handler has had a chance to change it.
                        m_rowStyles.Add(row, m_curRowStyle);
                    }
                }
            }
            finally
            {
                _fetchingRowStyle = false;
            }
        }

        /// <summary>
        /// Wrapper method. Used so classes can override this method
        /// </summary>
        /// <param name="e"></param>
        internal virtual void DrawCells(System.Windows.Forms.PaintEventArgs e)
        {
            // No visible left column means nothing to draw, and that includes the filler rows.
            int left = GetLeftCol(false);
            if (left < 0)
                return;

            int top = GetTopRow();
            if (top >= 0 && m_rows.Count > 0)
            {
                int bottom = GetBottomRow();
                for (int i = top; i <= bottom; i++)
                {
                    if (NeedsPainted(i, e.ClipRectangle))
                    {
                        // The row style is fetched before the hidden-row test, so hidden rows in
                        // range also get a cached style.
                        if (m_fetchRowStyle)
                            FetchRowStyle(i);
                        if (i >= 0 && i<m_rows.Count && m_rows[i].internalVisible == false)
                            continue;
                        if (left >= 0)
                        {
                            e.Graphics.SetClip(m_dataRect);
                            int l = GetLeftCol(false), r = GetRightCol(false);
                            for (int j = l; j <= r; j++)
                            {
                                // Fixed columns are skipped here and drawn below in the frozen
                                // pass with its own clip.
                                if (!m_columns[j].Fixed)
                                    DrawCell(e, i, j);
                            }
                            if (FrozenIndex > -1)
                            {
                                e.Graphics.SetClip(this._frozenRect);
                                for (int j = 0; j <= FrozenIndex; j++)
                                {
                                    DrawCell(e, i, j);
                                }
                            }
                        }
                    }
                }
                      
            }
            // Filler rows are drawn after the data rows so that they start below the last drawn
            // row.
            if (m_owner.m_emptyRows)
                DrawEmptyCells(e);

        }
        /// <summary>
        /// Determines if a view's vertical scrollbar needs to be displayed
        /// </summary>
        /// <returns></returns>
        internal virtual bool needsVertSB()
        {
            return (m_rowTotalHeight > m_dataRect.Height) ? true : false;
        }
        /// <summary>
        /// Determines if a view's horizontal scrollbar needs to be displayed
        /// </summary>
        /// <returns></returns>
        internal virtual bool needsHorzSB()
        {
            // A dropdown owner allows for the width of its vertical scroll bar before deciding
            // that a horizontal bar is needed.
            return (m_colTotalWidth > m_dataRect.Width + (m_owner is C1TrueDBDropdown? m_vertSB.Width:0)) ? true : false;
        }

        /// <summary>
        /// This method determines if the new scrollbar position is valid
        /// and when its not, set it to the maximum
        /// </summary>
        /// <param name="newval"></param>
        /// <returns></returns>
        internal virtual int validHBarValue(int newval)
        {
            // Only the upper bound is clamped; negative values pass through unchanged.
            if (newval > m_horzSB.Maximum)
                newval = m_horzSB.Maximum;
            return newval;
        }
        /// <summary>
        /// Sets the new scrollbar value
        /// </summary>
        /// <param name="val"></param>
        internal virtual void setHBarValue(int val)
        {
            // The value is set only while the bar is shown. Note that this checks Visibility,
            // while setVBarValue checks Visible.
            if (m_horzSB.Visibility)
                m_horzSB.Value = validHBarValue(val);
        }

        /// <summary>
        /// This method determines if the new scrollbar position is valid
        /// and when its not, set it to the maximum
        /// </summary>
        /// <param name="newval"></param>
        /// <returns></returns>
        internal virtual int validVBarValue(int newval)
        {
            if (newval > m_vertSB.Maximum)
                newval = m_vertSB.Maximum;
            return newval;
        }

        /// <summary>
        /// Sets the new scrollbar value
        /// </summary>
        /// <param name="val"></param>
        internal virtual void setVBarValue(int val)
        {
            if (m_vertSB.Visible)
            {
                m_vertSB.Value = validVBarValue(val);
            }
        }


        /// <summary>
        /// Sets the min, max and page values for the vertical scrollbar
        /// </summary>
        internal virtual void SetVBarPages()
        {
            m_vertSB.Minimum = 0;
            // Maximum is the total height minus 1, so the scroll range in pixels is 0 to
            // m_rowTotalHeight-1.
            m_vertSB.Maximum = m_rowTotalHeight - 1;
            if (m_dataRect.Height > 0)
            {
                // The page size comes from the controlling view of the vertical scroll group, so
                // that all views in the group page by the same amount.
                View vScrollGroupView = m_owner.m_views.getMinVertScrollGroupController(this);
                if (vScrollGroupView.m_dataRect.Height > 0)
                {//Added check in case one of the scroll is hidden and large change is computed with 0
                    if (vScrollGroupView != null && vScrollGroupView.m_dataRect.Height > 0)
                    {
                        m_vertSB.LargeChange = vScrollGroupView.m_dataRect.Height;
                    }
                    else
                    {
                        m_vertSB.LargeChange = m_dataRect.Height;
                    }
                }
            }
            // A small change of 1 pixel. The arrow steps are handled by rows in ScrollVertical
            // instead.
            m_vertSB.SmallChange = 1;
        }
        /// <summary>
        /// Sets the min, max and page values for the horizontal scrollbar
        /// </summary>
        internal virtual void SetHBarPages()
        {
            // A negative data width disables the bar and leaves its range unchanged.
            if (m_dataRect.Width < 0)
            {
                ((Control)m_horzSB.Control).Enabled = false;
                return;
            }
            else
            {
                ((Control)m_horzSB.Control).Enabled = true;
            }
            m_horzSB.Minimum = 0;
            // The range includes the left start position, so the last column can still be scrolled
            // fully into view.
            m_horzSB.Maximum = m_colTotalWidth + GetLeftStartPos()- 1;
            // At least 1, because a zero page size is not accepted when the data area has no
            // width.
            m_horzSB.LargeChange = Math.Max(1, m_dataRect.Width);
            m_horzSB.SmallChange = 1;
        }

        /// <summary>
        /// Positions the scrollbar properly
        /// </summary>
        internal virtual void PositionVertSB()
        {
            // In right-to-left layout the bar goes on the left edge of the header area, and the
            // status width is added first.
            Rectangle r = m_headerRect;
            int adj = 0;
            if (IsRTL)
                r.Width += StatusWidth;

            if (AllowVerticalSplit)
                adj = RectVertSplitSizer.Height;

            if (IsRTL)
            {
                int adj2 = m_vertSB.Visibility ? m_vertSB.Width : 0;
                m_vertSB.Location = new Point(r.Left - adj2, r.Top + adj);
            }
            else
                m_vertSB.Location = new Point(r.Right - m_vertSB.Width, r.Top + adj);

            // The height reaches the client bottom. DisplayScrollBars later takes off the
            // horizontal bar's height when both bars are shown.
            m_vertSB.Height = ClientRect.Bottom - r.Top - adj;
        }

        /// <summary>
        /// Hook for derived views, called after a scroll bar has been shown or hidden.
        /// </summary>
        protected internal virtual void OnScrollBarVisible(object sb, bool visible)
        {
        }
        /// <summary>
        /// This method lets us and the grid determine whether to display the scrollbars or not
        /// </summary>
        internal void DisplayScrollBars()
        {
            // Decides whether each bar is shown from its Style, then lays out both bars. The
            // vertical bar is handled first because the horizontal bar's width depends on it.
            if (m_owner == null || m_owner.m_views == null) return;
            bool oldvis;
            bool redraw = false;

            #region Vert Scrollbar

            oldvis = m_vertSB.Visibility;
            switch (m_vertSB.Style)
            {
                case ScrollBarStyleEnum.None:
                    if (m_vertSB.Visibility)
                        m_vertSB.Visibility = false;
                    break;
                case ScrollBarStyleEnum.Automatic:
                    // In Automatic mode only the controlling view of a scroll group shows the bar.
                    // The other views in the group hide theirs.
                    if(m_owner != null && m_owner.m_views.isVertGroupController(this))
                        m_vertSB.Visibility = needsVertSB();
                    else
                        m_vertSB.Visibility = false;
                    break;
                case ScrollBarStyleEnum.Always:
                    m_vertSB.Visibility = true;
                    break;
            }
            bool vertsbvisiblechanged = false;
            bool horzsbvisiblechanged = false;
            // Visibility is the logical state and Visible the control's state. The control is
            // updated only on a change, and that change forces a relayout.
            if (m_vertSB.Visibility != oldvis)
            {
                vertsbvisiblechanged = true;
                m_vertSB.Visible = m_vertSB.Visibility;
                redraw = true;
                this.Invalidate();
            }

            PositionVertSB();
            if (m_vertSB.Visibility)
            {
                SetVBarPages();
                // This uses the horizontal bar's state from before this call, because it is
                // updated only below.
                if (m_horzSB.Visibility)
                    m_vertSB.Height -= m_horzSB.Height;
            }
            #endregion

            #region Horz Scrollbar
            oldvis = m_horzSB.Visibility;
            switch (m_horzSB.Style)
            {
                case ScrollBarStyleEnum.None:
                    if (m_horzSB.Visibility)
                        m_horzSB.Visibility = false;
                    break;
                case ScrollBarStyleEnum.Automatic:
                    if (m_owner != null && m_owner.m_views.isHorzGroupController(this))
                        m_horzSB.Visibility = needsHorzSB();
                    else
                        m_horzSB.Visibility = false;
                    break;
                case ScrollBarStyleEnum.Always:
                    m_horzSB.Visibility = true;
                    break;
            }
            if (m_horzSB.Visibility != oldvis)
            {
                horzsbvisiblechanged = true;
                m_horzSB.Visible = m_horzSB.Visibility;
                redraw = true;
                Invalidate(this.RectHorzSplitSizer);
            }
            
            int splitWidth = this.RectHorzSplitSizer.Width;
            if (this.AllowHorizontalSplit == false)
            {
                splitWidth = 0;
            }

            // The bar starts after the horizontal split sizer when splitting is allowed.
            m_horzSB.Location = new Point(m_clientRect.Left + splitWidth, m_clientRect.Bottom - m_horzSB.Height);
            if (m_horzSB.Visibility)
            {
                m_horzSB.Width = m_clientRect.Width - splitWidth;
                this.SetHBarPages();
                Point loc = new Point(m_clientRect.Left + splitWidth, m_clientRect.Bottom - m_horzSB.Height);
                if (m_vertSB.Visibility)
                {
                    m_horzSB.Width -= m_vertSB.Width;
                    // In right-to-left layout the vertical bar is on the left, so the horizontal
                    // bar moves right by its width.
                    if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                    {
                        loc.X += m_vertSB.Width ;
                    }
                }
                m_horzSB.Location = loc;
            }
            #endregion

            // A visibility change alters the data area, so OnSize runs before the hooks are
            // notified.
            if (redraw)
            {
                OnSize(true);
                if (vertsbvisiblechanged)
                    OnScrollBarVisible(m_vertSB, m_vertSB.Visibility);
                if (horzsbvisiblechanged)
                    OnScrollBarVisible(m_horzSB, m_horzSB.Visibility);
            }
        }

        /// <summary>
        /// Adjusts the views top row index
        /// </summary>
        internal virtual void AdjustBottomRow()
        {
            AdjustBottomRow(GetBottomRow());
        }
        /// <summary>
        /// Adjusts the bottom row, if any part of the specified row is off view,
        /// adjust the top row index until the specified row is fully seen
        /// </summary>
        /// <param name="row"></param>
        internal virtual void AdjustBottomRow(int row)
        {
            // An out-of-range row is ignored. This scrolls just far enough that the bottom of the
            // row meets the bottom of the data area.
            if (row < 0 || row > m_rows.Count - 1) return;

            ViewRow r = m_rows[row];

            // The row bottom in client coordinates. For example, data top 20, row top 300, height
            // 18 and offset 100 give 238; with the data bottom at 220, diff is 18 and the new
            // offset is 118.
            int ypos = m_dataRect.Top + r.Top + GetRowHeight(row) - m_rowOffset;
            int diff = ypos - m_dataRect.Bottom;
            // A negative offset would mean all rows already fit. The method then tries the next
            // row, and at the last row it resets the offset to 0.
            if ((m_rowOffset + diff) < 0)
            {
                if (row + 1 > MaxRows - 1)
                {

                    this.SetRowOffset(0);
                    setVBarValue(this.m_rowOffset);
                }
                else
                    AdjustBottomRow(row + 1);
            }
            else
            {
                this.SetRowOffset(this.m_rowOffset + diff);
                setVBarValue(this.m_rowOffset);
            }
        }

        /// <summary>
        /// Returns whether the row is displayed in the view
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        internal virtual bool RowDisplayed(int row)
        {
            // The row must lie between the top and bottom rows and be visible. A partly visible
            // row counts only when it is the only row shown.
            if (row < GetTopRow() || row > GetBottomRow())
                return false;
            if (m_rows[row].internalVisible == false)
                return false;
            if (GetTopRow() == GetBottomRow())
                return true;
            if (this.PartialRow(row))
                return false;

            return true;
        }

        /// <summary>
        /// Makes the specified row visible in the view, does not select it
        /// </summary>
        /// <param name="row"></param>
        internal void MakeRowVisible(int row, bool keepOffset = false)
        {
            // A row already fully shown does not scroll.
            if (RowDisplayed(row))
                return;
            int offset = 0;
            int top = this.GetTopRow();
            int bottom = this.GetBottomRow();
            // keepOffset keeps the current row at the same distance from the top, so the target
            // becomes the new top row minus that distance, never below 0.
            if (keepOffset)
            {
                offset = Math.Max(m_currentRow - top, 0);
                row = Math.Max((row - offset), 0);
            }
            if (row < top)
            {
                this.SetTopRow(row);
                return;
            }
            else if(row == bottom)
            {
                this.AdjustBottomRow();
                return;
            }
            else
            {
                this.SetTopRow(row);
            }
        }

        /// <summary>
        /// Wrapper
        /// </summary>
        /// <param name="row"></param>
        internal virtual void SetCurrentRowIndex(int row, bool keepOffest = false)
        {
            this.SetCurrentRow(row, keepOffest);
        }
        /// <summary>
        /// Refuses rows out of range, and also the current row when it is already fully visible, so
        /// no repaint or event is raised.
        /// </summary>
        internal bool CanChangeRowTo(int row)
        {
            if (row < 0 || row > m_rows.Count - 1)
                return false;
            else if (m_currentRow == row && !PartialRow(row))   // 113197
                return false;
            else
                return true;
        }

        /// <summary>
        /// Only hierarchical grids need this. Cells whose base cell maps to a child column above 0
        /// are invalidated so their text is repainted.
        /// </summary>
        private void MaybeRedrawCells(int row)
        {
            //In hierarchical views we have to redraw its child on G element pressed for cell text update
            if (m_owner is C1TrueDBGrid && ((C1TrueDBGrid)m_owner).DataView == DataViewEnum.Hierarchical)
            {
                HierarchicalView hierarchicalView = this as HierarchicalView;
                if (hierarchicalView != null)
                {
                    int childRow, childCol;
                    for (int col = 0; col < m_columns.Count; col++)
                    {
                        hierarchicalView.IsRealBase(row, col, out childRow, out childCol);
                        if (childCol > 0)
                        {
                            InvalidateCell(row, col);
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Sets the current row, shows the row if its hidden
        /// </summary>
        /// <param name="row"></param>
        internal virtual void SetCurrentRow(int row, bool keepOffest = false)
        {
            if (!CanChangeRowTo(row))
                return;

            MakeRowVisible(row, keepOffest);
            MaybeRedrawCells(row);
            SetCurrentCell(row, this.m_currentColumn, true);
        }

        /// <summary>
        /// Checks if this row can be the top row of the view without leaving space between the 
        /// first row and the top of the view
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        internal virtual bool CheckTop(int row)
        {
            // Returns true when the rows from this row to the last fit in the data area, so making
            // it the top row would leave empty space.
            int height = GetRowHeight(row);
            row++;
            int l = MaxRows;
            for (int i = row; i < l; i++)
            {
                height += GetRowHeight(i);
                if (height > m_dataRect.Height)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the vertical offset of a row
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        internal virtual int getRowOffset(int row)
        {
            return m_rows[row].Top;
        }

        /// <summary>
        /// Gets the next visible row
        /// </summary>
        /// <param name="row"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        internal virtual int NextRow(int row, int delta)
        {
            // Steps by delta and skips hidden rows. It stops at row 0 or MaxRows-1 even if that
            // row is hidden, and clamps anything beyond those ends.
            do
            {
                row += delta;
                if (row < 0) return 0;
                if (row > MaxRows - 1) return MaxRows - 1;
            }
            while (m_rows[row].internalVisible == false && row != 0 && row != MaxRows-1);
            return row;
        }


        /// <summary>
        /// Forces the top row and scrolls it to the top
        /// </summary>
        /// <param name="row"></param>
        internal virtual void ForceTopRow(int row)
        {
            SetRowOffset(getRowOffset(row));
            setVBarValue(m_rowOffset);
        }

        /// <summary>
        /// Sets the top row
        /// </summary>
        /// <param name="row"></param>
        internal virtual void SetTopRow(int row)
        {
            // If the row cannot fill the view from the top, the last row is aligned to the bottom
            // instead, so no empty space is left.
            if (CheckTop(row))
            {
                AdjustBottomRow(MaxRows - 1);
            }
            else
            {
                SetRowOffset(getRowOffset(row));
                setVBarValue(m_rowOffset);
            }
        }

        internal int GetVerticalOffset()
        {
            return m_rowOffset;
        }

        internal int GetHorizontalOffset()
        {
            return m_colOffset;
        }

        /// <summary>
        /// Copies this view's vertical offset to every other split in the same scroll group.
        /// </summary>
        internal virtual void SyncVertScrollGroup()
        {
            //Syncronize the vertical scroll group
            int offs = this.GetVerticalOffset();
            foreach (View vi in m_owner.m_splits)
            {
                if ((vi != this) && (this.m_vertScrollGroup == vi.m_vertScrollGroup))
                {
                    vi.SetRowOffset(offs);
                    vi.setVBarValue(vi.m_rowOffset);
                }
            }
        }

        /// <summary>
        /// Scrolls the view to the specified vertical offset
        /// </summary>
        /// <param name="offset"></param>
        internal void SetRowOffset(int offset)
        {
            // An unchanged offset does nothing, so there are no events and the group sync cannot
            // run forever.
            if (m_rowOffset != offset)
            {
                int oldtop = GetTopRow();
                // Scrolls the pixels before the offset changes, because scrollWindowV needs the
                // old offset to compute the distance.
                scrollWindowV(m_rowOffset, offset);
                m_rowOffset = offset;
                ResetTopBottomRow();

                // The first-row event is raised only when the top row index really changes, not on
                // every pixel of scrolling.
                if (oldtop != GetTopRow())
                    m_owner.NotifyFirstRowChange(new SplitEventArgs(m_owner.m_splits.IndexOf(this)));
                SyncVertScrollGroup();
                RepositionEditor();
            }
        }

        internal void ShowVertScrollTip(string text, Style style)
        {
            // The tip is placed just right of the vertical bar. If it would go past the working
            // area, it moves to the left of the bar. The extra 2 pixels of width keep the text
            // from being clipped.
            Rectangle r1 = System.Windows.Forms.SystemInformation.WorkingArea;
            Point p = Control.MousePosition;
            p = PointToClient(p);
            Graphics g = m_owner.CreateGraphics();
            SizeF s = style.GetTextSize(g, text, r1.Size);
            g.Dispose();
            s.Width += 2;
            Size size = Size.Ceiling(s);
            p.X = m_vertSB.Location.X + m_vertSB.Width + 3;
            p = PointToScreen(p);

            CellTip cellToolTip1 = m_owner.m_cellToolTip;
            if (p.X + size.Width > r1.Right)
            {
                p = PointToClient(p);
                p.X = m_vertSB.Location.X - 4 - size.Width;
                p = PointToScreen(p);
            }

            // In right-to-left layout the tip is moved further left by the bar width plus 6.
            if (this.IsRTL)
                p.X -= (m_vertSB.Width + 6);
            cellToolTip1.ReadyDisplay(text, p, style.getBaseStyle(), r1.Size);
            if (!cellToolTip1.Visible)
                cellToolTip1.Show();
            else
                cellToolTip1.Refresh();

        }

        /// <summary>
        /// Handles scrolling for the vertical scrollbar
        /// </summary>
        /// <param name="e"></param>
        internal virtual void ScrollVertical(System.Windows.Forms.ScrollEventArgs e)
        {
            // Any open combo is closed first, so it is not left at the wrong position.
            if (this.m_comboVisible)
            {
                HideCombo(false);
            }
            int cur = m_vertSB.Value;
            if (cur != e.NewValue)
            {
                // A cancelled scroll puts NewValue back to the current value, so the thumb stays
                // where it was.
                CancelScrollEventArgs ce = new CancelScrollEventArgs(cur, e.NewValue);
                m_owner.NotifyScroll(ce);
                if (ce.Cancel)
                {
                    e.NewValue = cur;
                    return;
                }
            }
            switch (e.Type)
            {
                case ScrollEventType.First:
                    SetRowOffset(0);
                    // m_topRow is reset directly to 0 in addition to the offset.
                    m_topRow = 0;
                    break;
                case ScrollEventType.Last:
                    SetRowOffset(e.NewValue);
                    break;
                case ScrollEventType.LargeDecrement:
                    SetRowOffset(e.NewValue);
                    break;
                case ScrollEventType.LargeIncrement:
                    SetRowOffset(e.NewValue);
                    break;
                case ScrollEventType.SmallIncrement:
                {
                    // Arrow scrolling works on the group's controlling view. Once the last row is
                    // the bottom row, it only aligns the bottom instead of moving on.
                    View vScrollGroupView = m_owner.m_views.getMinVertScrollGroupController(this);

                    if(vScrollGroupView.GetBottomRow() == MaxRows-1)
                        vScrollGroupView.AdjustBottomRow();
                       
                    else
                        vScrollGroupView.SetTopRow(NextRow(vScrollGroupView.GetTopRow(),this._scrollLines));
                    // NewValue is replaced with the resulting pixel offset, since the step was
                    // made by rows.
                    e.NewValue = validVBarValue(vScrollGroupView.m_rowOffset);
                }
                    break;
                case ScrollEventType.SmallDecrement:
                    View viewScollGroup = m_owner.m_views.getMinVertScrollGroupController(this);                    
                    int top = viewScollGroup.GetTopRow();
                    bool partial;                
                    if (top > 0)
                    {
                        partial = viewScollGroup.PartialTopRow(top);
                        // is the view scrolled down a part of a row?
                        // if so, don't scroll the row off - otherwise - scroll height of a row.
                        if (!partial || top == viewScollGroup.GetBottomRow())
                        {
                            // if the row is partially displayed, then move it off only if moving down
                            // But only if we are moving down. Move down can be checked by
                            // if the row is equal to bottom row.
                            top = viewScollGroup.NextRow(top, -_scrollLines);

                        }
                    }
                    if (top >= 0)
                    {
                        viewScollGroup.SetTopRow(top);
                    }
                    e.NewValue = validVBarValue(viewScollGroup.m_rowOffset);
                    // Repaints the hierarchical cells around the new top row, from
                    // top-_scrollLines to top+_scrollLines, limited to the valid range.
                    for (int i = -_scrollLines; i <= _scrollLines; i++)
                    {
                        if (top + i >= 0 && top + i < MaxRows)
                        {
                            this.MaybeRedrawCells(top + i);
                        }
                    }
                    break;
                case ScrollEventType.ThumbTrack:
                    // The view follows the thumb live only when ScrollTrack is set. Otherwise only
                    // the tip is updated and the offset is applied at ThumbPosition.
                    if (ScrollTrack == true)
                        this.SetRowOffset(e.NewValue);
                    if (m_owner.m_scrollTips)
                    {
                        int i;
                        if (ScrollTrack == true)
                        {
                            // Paints first so the reported top row matches what is on screen.
                            m_owner.Update();
                            i = this.GetTopRow();
                        }
                        else
                            i = FindTopRow(0, MaxRows - 1, e.NewValue);
                        int split = m_owner.m_splits.IndexOf(this);
                        Style style = m_styleNormal.Clone();
                        style.BackColor = SystemColors.Info;
                        int col = this.GetLeftCol(false);
                        FetchScrollTipsEventArgs ea = new FetchScrollTipsEventArgs(split, col, i, ScrollBarEnum.Vertical, style, m_columns[col]);
                        m_owner.NotifyFetchScrollTips(ea);
                        // An empty tip text shows nothing.
                        if (ea.ScrollTip.Length > 0)
                            ShowVertScrollTip(ea.ScrollTip, style);
                    }
                    break;
                case ScrollEventType.ThumbPosition:
                    SetRowOffset(e.NewValue);
                    break;
                case ScrollEventType.EndScroll:
                    if (m_owner.m_scrollTips)
                        m_owner.m_cellToolTip.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Returns the next visible column, visible and with Width > 0
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        internal int nextColumn(int index)
        {
            // A negative index returns -1. Columns of width 0 count as visible here, unlike in
            // PrevFocusColumn.
            if (index >= 0)
            {
                for (; index < MaxCols; index++)
                    if (m_columns[index].Visible && m_columns[index].Width >= 0)
                        return index;
            }
            return -1;
        }

        /// <summary>
        /// Returns the next focusable column
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        internal virtual int nextFocusColumn(int index)
        {
            for (; index < MaxCols; index++)
                if (m_columns[index].Visible && m_columns[index].AllowFocus)
                    return index;
            return -1;
        }

        /// <summary>
        /// Returns the next visible row
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        internal int NextVisibleRow(int index)
        {
            if (index >= 0)
            {
                int rcount = m_rows.Count;
                while (index < rcount)
                {
                    if (m_rows[index].Visible == true)
                        return index;
                    index++;
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns the prev visible row
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        internal int PrevVisibleRow(int index)
        {
            while (index >= 0)
            {
                if (m_rows[index].Visible == true)
                    return index;
                index--;
            }
            return -1;
        }
        /// <summary>
        /// Returns the prev visible column, visible and with width > 0
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        internal int PrevColumn(int index)
        {
            for (; index >= 0; index--)
                if (m_columns[index].Visible && m_columns[index].Width >= 0)
                    return index;

            return -1;
        }
        /// <summary>
        /// Returns the previous focusable column
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        internal virtual int PrevFocusColumn(int index)
        {
            // A focus target also needs a width above 0, so columns collapsed to zero width are
            // skipped.
            for (; index >= 0; index--)
                if (m_columns[index].Visible && m_columns[index].AllowFocus && m_columns[index].Width > 0)
                    return index;

            return -1;
        }

        /// <summary>
        /// Gets the horizontal offset for a column
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        internal virtual int GetColOffset(int col)
        {
            // In right-to-left layout the offset is measured from the right edge minus the record
            // selectors, and it is never less than 0.
            if (RightToLeft == RightToLeft.Yes)
            {
                return Math.Max(m_clientRect.Right - m_recordSelectorWidth - m_columns[col].Left - m_columns[col].Width, 0);
            }
            return m_columns[col].Left;
        }

        /// <summary>
        /// Called to check if making this column as the left most column, would make any part
        /// of the rest of the columns to the right off the screen. If they are, return false,
        /// otherwise true. If we can show all the columns to the right then make this the left most column
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        internal virtual bool CheckLeft(int col)
        {
            // Returns true when the columns from this one to the last fit in the data area and
            // this is not the first visible column. The caller then aligns to the right instead.
            C1DisplayColumn c = m_columns[col];
            int width = GetColumnWidth(col);

            for (int i = col + 1; i < MaxCols; i++)
            {
                if (m_columns[i].Visible == true)
                    width += GetColumnWidth(i);
                if (width >= m_dataRect.Width)
                    return false;
            }
            if (col != nextColumn(0))
                return true;
            else
                return false;
        }


        /// <summary>
        /// Called to check if making this column as the right most column, would make any part
        /// of the columns to the left off the screen
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        internal virtual bool CheckRight(int col)
        {
            C1DisplayColumn c = m_columns[col];
            int width = GetColumnWidth(col);

            // This check is the same as CheckLeft.
            for (int i = col + 1; i < MaxCols; i++)
            {
                if (m_columns[i].Visible == true)
                    width += GetColumnWidth(i);
                if (width >= m_dataRect.Width)
                    return false;
            }
            if (col != nextColumn(0))
                return true;
            else
                return false;
        }

        /// <summary>
        /// modifies the passed newleft that's passed by the user
        /// sometimes we don't want the user to be able to scroll horizontally,
        /// at least have the left column the left most non-fixed column
        /// </summary>
        /// <param name="newleft"></param>
        /// <returns></returns>
        protected internal virtual int newLeft(int newleft)
        {
            return newleft;
        }

        /// <summary>
        /// Sets the n-th column to be the far left column. This column will be left most non-fixed column
        /// </summary>
        /// <param name="newleft"></param>
        internal virtual void SetLeftColumn(int newleft)
        {



            if (CheckLeft(newleft))
            {
                // Everything to the right fits, so the last visible column is aligned to the right
                // edge instead, with no empty space left.
                AdjustRightCol(PrevColumn(MaxCols - 1));
            }
            else
            {
                SetColumnOffset(GetColOffset(newleft));
                setHBarValue(m_colOffset);
                m_leftColumn = newLeft(newleft);
                int r = GetRightCol(false);
            }
            // In NumberOfColumns size mode, the split widths are worked out again once the left
            // column lines up exactly.
            if (m_splitSizeMode == SizeModeEnum.NumberOfColumns &&
                m_colOffset == GetColOffset(GetLeftCol(false)))
            {
                m_owner.m_views.AdjustViewWidths();
                m_owner.m_views.OnSizeChanged();
                Invalidate();
            }
            Invalidate();
        }
        /// <summary>
        /// Sets the n-th column to be the last column showing
        /// </summary>
        /// <param name="newright"></param>
        internal virtual void SetRightColumn(int newright)
        {
            // For the last column, the left edge is adjusted so the last column ends at the right
            // edge.
            if (newright == this.MaxCols - 1)
            {
                AdjustLeftCol(newright);
            }
            else
            {
                SetColumnOffset(GetColOffset(newright));
                setHBarValue(m_colOffset);
            }
            if (m_splitSizeMode == SizeModeEnum.NumberOfColumns &&
                m_colOffset == GetColOffset(GetRightCol(false)))
            {
                m_owner.m_views.AdjustViewWidths();
                m_owner.m_views.OnSizeChanged();
                Invalidate();
            }
            Invalidate();
        }

        /// <summary>
        /// Gets the rectangle to update when scrolling horizontally
        /// </summary>
        /// <returns></returns>
        internal virtual System.Drawing.Rectangle getHScrollRect()
        {
            // The header and footer scroll along with the data, so they are included in the area
            // to scroll.
            System.Drawing.Rectangle r = m_dataRect;
            if (m_colHeaders)
            {
                r.Y -= m_headerRect.Height;
                r.Height += m_headerRect.Height;
            }
            if (m_colFooters)
                r.Height += m_footerRect.Height;
            return r;
        }
        /// <summary>
        /// Scrolls the grid horizontally
        /// </summary>
        /// <param name="current"></param>
        /// <param name="newpos"></param>
        internal virtual void scrollWindowH(int current, int newpos)
        {
            Rectangle r = getHScrollRect();
            // With double buffering, the whole area is repainted instead of moving pixels.
            if (m_owner.DoubleBuffer)
            {
                Invalidate(r);
                if (!m_editActive && m_marquee == MarqueeEnum.DottedRowBorder)
                    ScrollLogicVH(current, newpos);
            }
            else
            {
                // A jump wider than the visible area has nothing to reuse, so the area is just
                // repainted.
                if (Math.Abs(current - newpos) > m_dataRect.Width)
                {
                    Invalidate(r);
                    return;
                }
                C1.Util.Win.Win32.RECT realr = new C1.Util.Win.Win32.RECT(r);
                C1.Util.Win.Win32.RECT rr = C1.Util.Win.Win32.RECT.FromXYWH(0, 0, 0, 0);
                int xpixels = current - newpos;
                // In right-to-left layout the columns move the other way on screen.
                if (RightToLeft == RightToLeft.Yes)
                    xpixels = -xpixels;
                    
                // Moves the pixels already drawn and child controls such as the editor; only the
                // newly uncovered strip is invalidated.
                uint flags = C1.Util.Win.Win32.SW_INVALIDATE | C1.Util.Win.Win32.SW_SCROLLCHILDREN;
                C1.Util.Win.Win32.ScrollWindowEx(m_owner.Handle, xpixels, 0, ref realr, ref realr,
                    new System.IntPtr(0), ref rr, flags);
                if (m_editActive == false)
                {
                    if (m_marquee == MarqueeEnum.DottedRowBorder)
                        ScrollLogicVH(current, newpos);
                    // The current cell and record selectors are repainted, since moved pixels
                    // would leave their highlight in the wrong place.
                    InvalidateCurrentCell();
                    InvalidateRecordSelectors();
                }
            }
        }
        /// <summary>
        /// Gets the rectangle to invalidate when scrolling vertically
        /// </summary>
        /// <returns></returns>
        internal virtual System.Drawing.Rectangle getVScrollRect()
        {
            System.Drawing.Rectangle r = m_dataRect;
            if (this.FrozenIndex > -1)
            {
                r = Rectangle.Union(this._frozenRect, m_dataRect);
            }
            return r;
        }
        /// <summary>
        /// Scrolls the grid vertically
        /// </summary>
        /// <param name="current"></param>
        /// <param name="newpos"></param>
        internal virtual void scrollWindowV(int current, int newpos)
        {
            if (m_owner.DoubleBuffer)
            {
                var recvscroll = getVScrollRect();
                Invalidate(recvscroll);
                InvalidateRecordSelectors();
                if (!m_editActive && m_marquee == MarqueeEnum.DottedRowBorder)
                    ScrollLogicVH(current, newpos);
            }
            else
            {
                // Frozen columns scroll vertically with the data, so their area is included.
                Rectangle r = m_dataRect;
                if (this.FrozenIndex > -1)
                {
                    r = Rectangle.Union(m_dataRect, this._frozenRect);
                }
                if (Math.Abs(current - newpos) > r.Height)
                {
                    // When the area is repainted, the status or record selector strip on the left
                    // is included too.
                    r.X -= StatusWidth;
                    r.Width += StatusWidth;
                    Invalidate(r);
                    return;
                }
                C1.Util.Win.Win32.RECT realr = new C1.Util.Win.Win32.RECT(r);
                C1.Util.Win.Win32.RECT rr = C1.Util.Win.Win32.RECT.FromXYWH(0, 0, 0, 0);
                int ypixels = current - newpos;
                uint flags = C1.Util.Win.Win32.SW_INVALIDATE | C1.Util.Win.Win32.SW_SCROLLCHILDREN;
                C1.Util.Win.Win32.ScrollWindowEx(m_owner.Handle, 0, ypixels, ref realr, ref realr,
                    new System.IntPtr(0), ref rr, flags);
                if (m_editActive == false)
                {
                    if (m_marquee == MarqueeEnum.DottedRowBorder)
                        ScrollLogicVH(current, newpos);
                    InvalidateCurrentCell();
                }
                InvalidateRecordSelectors();
            }
        }

        /// <summary>
        /// With a dotted row border, the current cell moves to the right or left column of the view
        /// according to the scroll direction.
        /// </summary>
        private void ScrollLogicVH(int current, int newpos)
        {
            if (newpos > current)
            {
                SetCurrentCell(m_currentRow, GetRightCol(false), true);
            }
            else
            {
                SetCurrentCell(m_currentRow, GetLeftCol(false), true);
            }
        }


    }

}

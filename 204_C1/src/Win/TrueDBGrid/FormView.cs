/*
 * Lays out, paints and handles the mouse for a grid view in which visible columns are stacked
 * vertically inside each row, each with a caption heading on the left and its value to the right.
 * ComputeRectAreas fills m_dataRect, m_colHeaderWidth, m_rowWidth and the frozen rectangles.
 * GetCellRect, CellRect, CellTextRect and the heading and record-selector rectangles all read
 * those fields, so layout must run before those rectangles are requested. ChooseCursor probes
 * headings through choosen, which records m_headerResize, m_colSize and m_rowSize.
 * endHorizontalResizing later reads those values to set either the caption width or a value width.
 * DrawCell paints each heading and stores the expression-glyph rectangle that OnClick later
 * hit-tests.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.TrueDBGrid.Localization;

namespace C1.Win.TrueDBGrid
{
    internal class FormView : InvertedView
    {
        private bool m_headerResize;		// if we are resizing the horizontal header
        private int m_padding = 5;			// Space around the control

        // constructors
        internal FormView() : base()
        {
        }

        /// <summary>
        /// The constructors that take a frame or another view recompute the top and bottom rows at
        /// once. The parameterless one does not.
        /// </summary>
        internal FormView(BaseGrid.Frame f) : base(f)
        {
            this.ResetTopBottomRow();
        }

        internal FormView(BaseGrid.View other) : base(other)
        {
            this.ResetTopBottomRow();
        }

        #region Sorting Grid within View (Master/Detail)
        /// <summary>
        /// The body is empty, so a request to sort on a column is ignored in this view.
        /// </summary>
        internal override void SortOn(int col)
        {
        }
        #endregion

        // compute m_rowWidth 
        //
        private void _computeRowWidth()
        {
            // An explicit ViewColumnWidth or ViewCaptionWidth is kept as is, and zero means
            // "compute it". The automatic caption width is the widest visible column's Width. The
            // automatic value width is the data width less the caption width and padding. For
            // example, a data width of 300 with a widest column of 80 and padding 5 gives 215.
            m_rowWidth = ViewColumnWidth;
            m_colHeaderWidth = ViewCaptionWidth;
            if (ColumnHeaders)
            {
                if (m_colHeaderWidth == 0)
                {
                    for (int col = 0; col < MaxCols; col++)
                    {
                        C1DisplayColumn c = (C1DisplayColumn)this.m_columns[col];
                        if (c.Visible && c.Width > m_colHeaderWidth)
                            m_colHeaderWidth = c.Width;
                    }
                }
                if (m_rowWidth == 0)
                    m_rowWidth = m_dataRect.Width - m_colHeaderWidth - m_padding;
            }
            else
            {
                // Without column headers the caption width is forced to 0 even if ViewCaptionWidth
                // is set, so the whole data width less padding goes to values.
                m_colHeaderWidth = 0;
                if (m_rowWidth == 0)
                    m_rowWidth = m_dataRect.Width - m_colHeaderWidth - m_padding;
            }
        }


        // compute data rectangle
        //
        internal override void ComputeRectAreas()
        {
            // Starts from the client area, drops the caption band, insets by m_padding and removes
            // the vertical scroll bar before row widths are derived from the result.
            m_dataRect = m_headerRect = this.ClientRect;

            if (m_caption.Length > 0)
            {
                m_dataRect.Y += m_captionHeight;
                m_dataRect.Height -= m_captionHeight;
            }

            m_dataRect.Inflate(-m_padding, -m_padding);
            if (m_vertSB.Visible)
                m_dataRect.Width -= m_vertSB.Width;

            this._computeRowWidth();

            // hwanted is the height one record needs: the record-selector strip plus a 1-pixel
            // gap, and each visible column's height plus its divider. For example, StatusHeight 16
            // and two columns of 20 with 1-pixel dividers give 17 + 21 + 21 = 59.
            int hwanted = StatusHeight;
            if (hwanted != 0)
                hwanted++;
            for (int col = 0; col < MaxCols; col++)
            {
                C1DisplayColumn c = (C1DisplayColumn)this.m_columns[col];
                if (c.Visible)
                    hwanted += c.Height + c.ColumnDivider.Width;
            }

            if (m_horzSB.Visible)
                m_dataRect.Height -= m_horzSB.Height;

            // When the record needs less than the available height, the block is centred
            // vertically. For example, with a height of 200 and hwanted 59, the block starts 70
            // pixels below the old top.
            if (hwanted < m_dataRect.Height)
            {
                // if we don't need all the height, center the rows
                int top = ((m_dataRect.Height - hwanted) / 2) + m_dataRect.Top;
                m_dataRect.Height = hwanted;
                m_dataRect.Y = top;
            }

            // Frozen columns get their own rectangle just below the record-selector strip,
            // _frozenTotalHeight tall. The heading rectangle for frozen columns shares it.
            if (this.FrozenIndex > -1)
            {
                _frozenRect = m_dataRect;
                _frozenRect.Y += this.StatusHeight + 1;
                _frozenRect.Height = _frozenTotalHeight;
                _frozenHeaderRect = _frozenRect;
                m_dataRect.Height += 1;
            }

            // The scrolling area is pushed below the selector strip, the frozen block and a
            // 1-pixel gap. Headings share this rectangle because they are drawn inside each row
            // band.
            m_dataRect.Y += this.StatusHeight + _frozenTotalHeight + 1;
            m_dataRect.Height -= this.StatusHeight + _frozenTotalHeight + 1;

            m_headerRect = m_dataRect;
        }

        /// <summary>
        /// Headings sit beside values in the same band, so the heading area is simply the data
        /// area.
        /// </summary>
        internal override void ComputeColHeaderArea()
        {
            m_headerRect = m_dataRect;
        }

        /// <summary>
        /// Left empty because ComputeRectAreas itself subtracts visible scroll bars from the data
        /// area.
        /// </summary>
        internal override void AdjustForScrollBars()
        {
        }

        /// <summary>
        /// Vertical scrolling repaints the whole client area instead of shifting pixels.
        /// </summary>
        internal override void scrollWindowV(int current, int newpos)
        {
            this.Invalidate(this.ClientRect);
        }

        /// <summary>
        /// Cells are never merged in this layout.
        /// </summary>
        internal override bool isColMerge(int row, int col)
        {
            return false;
        }

        internal override int padding()
        {
            return m_padding;
        }

        /// <summary>
        /// Rows past the last one have width 0. Otherwise the width is caption width + value width
        /// + padding, where a visible row with its own positive Width overrides the shared value
        /// width. Negative rows always use the shared width. For example, 80 + 215 + 5 gives 300.
        /// </summary>
        protected internal override int getRowWidth(int row)
        {
            if (row > this.MaxRows - 1)
                return 0;

            int width = m_colHeaderWidth + m_rowWidth + m_padding;
            if (row >= 0 && m_rows[row].Width > 0 && m_rows[row].internalVisible)
                width = m_colHeaderWidth + m_rows[row].Width + m_padding;

            return width;
        }

        /// <summary>
        /// When the changed row is the current row, the next visible row after it is chosen, or
        /// failing that the previous one. Otherwise the current row index is kept.
        /// </summary>
        internal protected override void RowVisibilityChanged(BaseGrid.ViewRow vr)
        {
            int oldCurrentRow = this.m_currentRow;

            if (m_rows[m_currentRow] == vr)
            {
                oldCurrentRow = this.NextVisibleRow(this.m_currentRow + 1);
                if (oldCurrentRow < 0)
                    oldCurrentRow = this.PrevVisibleRow(this.m_currentRow - 1);
            }

            // Row positions are rebuilt before SetCurrentRow so the chosen index resolves against
            // the new layout. If no visible row was found (-1), the current row is not reset.
            this.ResetTopBottomRow();
            this.ComputeRowPositions();

            if (oldCurrentRow >= 0)
                this.SetCurrentRow(oldCurrentRow, false);

            this.OnSize(false);
            this.InvalidateClientRect();
        }

        /// <summary>
        /// Page-sized horizontal scroll steps are turned into single steps, so a page click moves
        /// by one unit, just like an arrow click.
        /// </summary>
        internal override void ScrollHorizontal(ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.LargeDecrement)
                e = new ScrollEventArgs(ScrollEventType.SmallDecrement, e.NewValue);
            else if (e.Type == ScrollEventType.LargeIncrement)
                e = new ScrollEventArgs(ScrollEventType.SmallIncrement, e.NewValue);

            base.ScrollHorizontal(e);
        }

        /// <summary>
        /// When the top and bottom rows coincide, no row is reported as displayed. Otherwise the
        /// base rule applies.
        /// </summary>
        internal override bool RowDisplayed(int row)
        {
            if (this.GetTopRow() == this.GetBottomRow())
                return false;

            return base.RowDisplayed(row);
        }

        internal override Rectangle GetCellRect(int row, int col)
        {
            // Compute the rectangle where a data cell will display.  This not only includes the
            // cell rect, but also includes the divider lines between the cells

            Rectangle r = System.Drawing.Rectangle.Empty;
            // A column index outside the collection yields Rectangle.Empty.
            if (col < 0 || col >= m_columns.Count)
                return r;

            // Frozen columns are measured from _frozenRect without scroll offset. The other
            // columns are measured from the data area shifted up by m_colOffset.
            if (col <= this.FrozenIndex)
                r = this._frozenRect;
            else
            {
                r = this.m_dataRect;
                r.Y -= m_colOffset;
            }

            // The vertical extent comes from the column (Top, Height). The horizontal extent spans
            // the whole row, caption included, via GetRowLeft and getRowWidth.
            C1DisplayColumn c = (C1DisplayColumn)m_columns[col];
            r.Height = c.Height;
            r.Y += c.Top;
            r.X = this.GetRowLeft(row);
            r.Width = this.getRowWidth(row);
            return r;
        }

        internal override Rectangle GetColumnHeadingRect(int col)
        {
            // Get column rect returns the rectangle for the column heading + there surrounding
            // divider lines
            Rectangle r = this.m_dataRect;
            // Unlike GetCellRect, this does no range check on col, always measures from
            // m_dataRect, and keeps the data area's left edge.
            C1DisplayColumn c = (C1DisplayColumn)m_columns[col];
            r.Height = c.Height;
            r.Y += (c.Top - m_colOffset);
            r.Width = this.m_colHeaderWidth;
            return r;
        }

        // returns the rect arround the selector on the form
        //
        private Rectangle getRecordSelectorDesignRect()
        {
            // The strip sits StatusHeight + 1 pixels above the data area's top, matching the space
            // ComputeRectAreas reserves for it.
            Rectangle r = m_dataRect;
            r.Y = m_dataRect.Top - StatusHeight - 1;
            r.Height = this.StatusHeight;
            return r;
        }

        internal override Rectangle GetRecordSelectorRect(int row)
        {
            // Get record selector rect returns the rectangle for to draw the record selector arrow
            // + there surrounding divider lines

            Rectangle r = System.Drawing.Rectangle.Empty;
            // In design mode the design strip is returned whatever the row. At run time a negative
            // row gives Rectangle.Empty.
            if (this.DesignMode)
                r = this.getRecordSelectorDesignRect();
            else if (row >= 0)
            {
                r.X = this.GetRowLeft(row);
                r.Width = this.getRowWidth(row);
                // With frozen columns the selector strip sits above the frozen block instead of
                // above the scrolling area.
                if (this.FrozenIndex > -1)
                    r.Y = this._frozenRect.Top - this.StatusHeight - 1;
                else
                    r.Y = this.m_dataRect.Top - this.StatusHeight - 1;
                r.Height = this.StatusHeight;
            }
            return r;
        }

        protected override Rectangle getColumnHeadingRect(int row, int col)
        {
            // GetColumnHeadingRec returns the rectangle for the cell heading, including its surrounding
            // divider lines
            return this._getColumnHeadingRect(row, col);
        }

        private Rectangle _getColumnHeadingRect(int row, int col)
        {
            // The row's cell rectangle is narrowed to the caption width, so the heading starts at
            // the row's left edge.
            Rectangle r = this.GetCellRect(row, col);
            r.Width = this.m_colHeaderWidth;
            return r;
        }

        internal override Rectangle CellTextRect(int row, int col)
        {
            // this will return the rect for the text
            Rectangle r = this.CellRect(row, col);
            C1DisplayColumn c = (C1DisplayColumn)m_columns[col];
            // Trims the column divider off the bottom and the row divider off the right, leaving
            // only the text area.
            r.Height -= c.ColumnDivider.Width;
            r.Width -= this.RowDivider.Width;
            return r;
        }

        internal override Rectangle CellRect(int row, int col)
        {
            // Will calculate the rectangle containing the stuff within the borders
            Rectangle r = this.GetCellRect(row, col);
            // The value area starts after the caption and padding. For example, with a row width
            // of 300, caption 80 and padding 5, it starts 85 pixels from the row's left edge and
            // is 215 wide.
            r.Width = getRowWidth(row) - m_colHeaderWidth - m_padding;
            r.X = this.GetRowLeft(row) + m_colHeaderWidth + m_padding;
            return r;
        }

        // Will draw contents of cell, including borders.
        //
        internal override void DrawCell(PaintEventArgs e, int row, int col)
        {
            // The base call paints the cell first. Then the heading is painted over the left part
            // of the same band with the column header style and the column caption.
            base.DrawCell(e, row, col);

            if (this.ColumnHeaders)
            {
                C1DisplayColumn c = (C1DisplayColumn)m_columns[(int)col];

                if (c != null && c.Visible)
                {
                    Rectangle r = this._getColumnHeadingRect(row, col);
                    Style s = this.GetColumnHeaderStyle(c);
                    s.Draw(e.Graphics, r, c.m_dataCol.Caption, false, false, this.m_dataRect, Styles.DrawCellFlags.All);

                    // The glyph is placed inside the heading's right border and padding, 2 pixels
                    // below its top border and padding, and 4 pixels shorter than the heading. Its
                    // rectangle is stored on the column so OnClick can hit-test it after this
                    // paint.
                    if (m_owner.IsExpressionSupported(BaseGrid.ExpressionType.Grid) && c.AllowExpressionEditing)
                    {
                        Image expressionImage = m_owner.Glyphs[GlyphType.ExpressionEditor];
                        Rectangle expressionRect = new Rectangle(
                            r.Right - s.Padding.Right - s.Borders.Right - expressionImage.Width,
                            r.Top + s.Borders.Top + s.Padding.Top + 2,
                            expressionImage.Width, r.Height - 4);
                        c.SetExpressionImgRect(expressionRect);
                        e.Graphics.DrawImageUnscaledAndClipped(expressionImage, expressionRect);
                    }

                }
            }
        }

        internal override bool sizeColCaption(Point p)
        {
            // Returns false, so base caption sizing never starts. Heading resizing is detected in
            // choosen instead.
            return false;
        }

        // row, col is the row and column in the grid we are examining. 
        //
        private bool choosen(int row, int col, Point p)
        {
            // Checks three zones in order, and the first match sets the cursor and the sizing
            // state. For the first visible column other than column 0, the neighbour is the
            // previous column and the heading rectangle collapses to 1 pixel high. For any other
            // column, the neighbour is the next column unless this is the last one.
            C1DisplayColumn c = (C1DisplayColumn)m_columns[col];
            // There are 2 distinctly different areas to consider:
            //
            // 1) Column Headings:		Here we want to catch when the user has put the mouse
            //							on the border between 2 of the headings.  This will
            //							allow them to resize the width of these headings

            if (c != null && c.Visible)
            {
                Rectangle r = _getColumnHeadingRect(row, col);
                // is cursor sitting either left or right of row border?
                int ci = col;
                if (col == this.nextColumn(0) && col != 0)
                {
                    ci = col - 1;
                    r.Height = 1;
                }
                else
                {
                    if (ci != this.MaxCols - 1)
                        ci++;
                }

                C1DisplayColumn c1 = (C1DisplayColumn)m_columns[ci];

                // A hidden but sizable neighbour can be dragged open when the pointer is within
                // the heading's span and 3 to 6 pixels below its bottom. In that case m_colSize
                // targets the neighbour.
                if (ci != col && !c1.Visible && c1.AllowSizing
                    && p.X >= r.Left && p.X <= r.Right && (p.Y - r.Bottom) >= 3 && (p.Y - r.Bottom) <= 6)
                {
                    PushCursor((Cursor)BaseGrid.Frame._cursors[CursorType.ColSizeDownCursor]);
                    m_colSize = ci;
                    m_rowSize = row;
                    return true;
                }

                // Within 3 pixels of the heading's right edge, the drag resizes the caption width.
                // This is flagged by m_headerResize and needs no AllowSizing check.
                if (p.Y >= r.Top && p.Y <= r.Bottom && Math.Abs(p.X - r.Right) < 3)
                {
                    PushCursor(Cursors.SizeWE);
                    m_headerResize = true;
                    m_rowSize = row;
                    return true;
                }

                // is the cursor relative to the column heading?
                if (c.AllowSizing && p.X >= r.Left && p.X <= r.Right && (Math.Abs(p.Y - r.Bottom) < 3))
                {
                    // Within 3 pixels of the heading's bottom on a sizable column, the drag
                    // changes that column's height.
                    PushCursor(Cursors.SizeNS);
                    m_colSize = col;
                    m_rowSize = row;
                    return true;
                }
            }

            return false;
        }

        internal override void ChooseCursor(Point p)
        {
            // The flag is cleared on every move, so only a fresh hit in choosen can set it. Rows
            // are scanned from top to bottom, frozen columns first and then the visible scrolling
            // range. The first hit returns before the base cursor logic runs.
            m_headerResize = false;
            int visCols = this.VisibleCols;
            if (this.ColumnHeaders && visCols > 0 && this.MaxRows > 0)
            {
                for (int row = this.GetTopRow(); row >= 0 && row <= this.GetBottomRow(); row++)
                {
                    if (this.FrozenIndex > -1)
                        for (int col = 0; col <= this.FrozenIndex; col++)
                            if (this.choosen(row, col, p))
                                return;
                    for (int col = this.GetLeftCol(false); col <= this.GetRightCol(false); col++)
                        if (this.choosen(row, col, p))
                            return;
                }
            }

            base.ChooseCursor(p);
        }

        internal override void OnClick(Point p)
        {
            // The base click is handled first. The scan for an expression glyph then covers frozen
            // columns (none when FrozenIndex is -1) and the visible scrolling range, and stops at
            // the first editor opened.
            base.OnClick(p);

            if (m_owner.IsExpressionSupported(BaseGrid.ExpressionType.Grid))
            {
                int visCols = this.VisibleCols;
                if (this.ColumnHeaders && visCols > 0 && this.MaxRows > 0)
                {
                    var bottom = this.GetBottomRow();
                    for (int row = this.GetTopRow(); row >= 0 && row <= bottom; row++)
                    {
                        for (int col = 0; col <= this.FrozenIndex; col++)
                            if (OpenExpressionEditorAt(col, p))
                                return;
                        for (int col = this.GetLeftCol(false); col <= this.GetRightCol(false); col++)
                            if (OpenExpressionEditorAt(col, p))
                                return;
                    }
                }
            }
        }

        // Opens the expression editor when p is on the expression glyph of column col.
        private bool OpenExpressionEditorAt(int col, Point p)
        {
            // This relies on the glyph rectangle DrawCell stored on the column, so it only matches
            // glyphs that have been painted.
            C1DisplayColumn c = (C1DisplayColumn)m_columns[col];
            if (c.HitTestExpressionGlyph(p))
            {
                m_owner.OpenExpressionEditorForm(c.DataColumn);
                return true;
            }
            return false;
        }

        internal override void endHorizontalResizing()
        {
            // reset mouse capture
            ReleaseCapture();

            // erase sizing bar
            DrawHorizontalSizer(m_pointSizing);
            // Capture, the sizing bar, the clip and the cursor are all restored before the owner
            // is notified. A cancelled resize therefore still leaves the UI in its normal state.
            ResetClip();

            // reset cursor
            PopCursor();

            m_resizeType = ResizeType.None;
            // The record-selector rectangle of the row being sized supplies the row's left edge
            // for the width arithmetic below.
            Rectangle rRow = this.GetRecordSelectorRect(m_rowSize);

            CancelEventArgs e = new CancelEventArgs();
            m_owner.NotifyRowResize(e);

            if (e.Cancel)
                return;

            if (m_headerResize)
            {
                // The caption width becomes the pointer's distance from the row's left edge.
                ViewCaptionWidth = m_pointSizing.X - rRow.Left;
            }
            else
            {
                // The value width is measured after the caption and padding and clamped to at
                // least 3. For example, a row left of 10, caption 80, padding 5 and pointer X 200
                // give 105.
                int newWidth = m_pointSizing.X - (rRow.Left + m_colHeaderWidth + m_padding);
                if (newWidth < 3)
                    newWidth = 3;

                // AllRows sets the shared value width, and IndividualRows sets only the sized
                // row's width. Any other setting leaves widths unchanged.
                switch (this.AllowRowSizing)
                {
                    case RowSizingEnum.AllRows: this.ViewColumnWidth = newWidth; break;
                    case RowSizingEnum.IndividualRows: this.m_rows[m_rowSize].Width = newWidth; break;
                }
            }

            // Layout is recomputed, the view is repainted, and then the top and bottom rows are
            // recomputed under the new widths.
            OnSize(false);
            Invalidate();

            this.ResetTopBottomRow();
        }

        internal override void DrawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn c)
        {
            // don't do anything, (already done in DrawCell)
        }

        internal override void ClipRecordSelectors(PaintEventArgs e)
        {
            // The clip keeps the full client height but limits drawing horizontally to the data
            // area.
            Rectangle r = this.ClientRect;
            r.X = this.m_dataRect.Left;
            r.Width = this.m_dataRect.Width;

            e.Graphics.SetClip(r);
        }

        internal override void DrawVisibleRecordSelectors(PaintEventArgs e)
        {
            // With no rows, a single standard-row glyph is drawn in the design strip, and only
            // when the paint clip touches it.
            if (MaxRows > 0)
                base.DrawVisibleRecordSelectors(e);
            else
            {
                Rectangle r = this.getRecordSelectorDesignRect();
                if (!e.ClipRectangle.IntersectsWith(r))
                    return;

                Style s = this.m_styleRecordSelector.Clone();
                Image image = m_owner.Glyphs[GlyphType.StandardRow];
                s.Draw(e.Graphics, r, image);
            }
        }

        public override Rectangle GetCellBounds(int row, int col)
        {
            // Throws unless the cell lies in the visible row range and the visible scrolling
            // column range. The result is the value area only, without the caption.
            if (row < this.GetTopRow() || row > this.GetBottomRow())
                throw new Exception(Strings.RowNotVisible);
            if (col < this.GetLeftCol(false) || col > this.GetRightCol(false))
                throw new Exception(Strings.ColumnNotVisible);

            return this.CellRect(row, col);
        }

        internal override Rectangle GetTipsRect(int stylerow, int stylecol)
        {
            return this.CellTextRect(stylerow, stylecol);
        }

        internal override void RemoveMarquee()
        {
            // Only forces pending painting. The marquee itself is not erased here.
            Update();
        }

        internal override void DrawMarquee(PaintEventArgs e)
        {
            // A marquee is drawn only when requested, focused, this is the current view and there
            // is at least one column. A hidden current column draws nothing.
            if (m_shouldDrawMarquee && HasFocus && m_owner.m_views.CurrentView == this && this.MaxCols > 0)
            {
                C1DisplayColumn c = (C1DisplayColumn)m_columns[m_currentColumn];
                if (!c.Visible)
                    return;

                if (m_marquee == MarqueeEnum.DottedRowBorder)
                {
                    // The dotted border runs from column 0's text left in the current row toward
                    // the data area's right plus padding. It is shrunk by 1 pixel so its right and
                    // bottom edges fall inside.
                    int curLeftPos = this.CellTextRect(m_currentRow, 0).X;
                    Rectangle r = m_dataRect;
                    r.X = curLeftPos;
                    r.Width = r.Width - curLeftPos;
                    r.Width += m_padding;
                    r.Width -= 1;
                    r.Height -= 1;

                    using (Style st = this.GetCellStyle(m_currentRow, c, false, false))
                    using (Pen pen1 = new Pen(st.MarqueeBorderColor, 1))
                    using (Pen pen2 = new Pen(st.ForeColor, 1))
                    {
                        // The rectangle is drawn both on a fresh control Graphics and on the paint
                        // event's Graphics. Marquee styles other than DottedRowBorder use the base
                        // drawing.
                        using (Graphics g = m_owner.CreateGraphics())
                            DrawMarqueeRect(m_marquee, pen1, pen2, g, r);
                        DrawMarqueeRect(m_marquee, pen1, pen2, e.Graphics, r);
                        return;
                    }
                }
                base.DrawMarquee(e);
            }
        }
    }
}

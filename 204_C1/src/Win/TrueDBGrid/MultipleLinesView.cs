/*
 * Lays out grid columns on several stacked sub-lines per record instead of one long row, using the
 * SubLine that each column carries. ComputeColumnPositions does the work in order. When SubRows is
 * zero, it first assigns sub-lines by flowing columns until one would cross the data area's right
 * edge. It then scales each sub-line's widths to fill the data width, and finally sets each
 * column's Left within its own sub-line. Cell, header, footer and filter rectangles from the base
 * split are shifted down by the column's sub-line, and header, footer and row heights are
 * multiplied by SubRows. Resizing across sub-lines is refused, and a dropped column takes the
 * sub-line of the column it lands on.
 */
namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// Represents an implementation for the Multiple Lines View layout.
	/// </summary>
	internal class MultipleLinesView : Split
	{
		/// <summary>
		/// Set while ComputeColumnPositions runs, so any nested call made during it, for example
		/// through OnSize, returns at once.
		/// </summary>
		private bool m_fitInProgress;
		/// <summary>
		/// Column being resized by endHorizontalResizing, or -1. While it is set,
		/// ComputeColumnPositions does nothing.
		/// </summary>
		private int m_ignoreCol = -1;

		//default constructor
		internal MultipleLinesView() : base()
		{
		}

		//codedomserial
		internal MultipleLinesView(C1TrueDBGrid grid) : base(grid)
		{
		}

		//Clone constructor
		internal MultipleLinesView(BaseGrid.View other)
			: base(other)
		{
		}

		//visual settings
		internal override void InitializeColumns(C1DataColumnCollection gridCols)
		{
			// Zero sub-rows makes shouldAutoAdjust true, so the next ComputeColumnPositions
			// assigns sub-lines again.
			SubRows   = 0;
			base.InitializeColumns(gridCols);
		}

		// override superclass
		protected internal override void ComputeFixedArea()
		{
			// This layout has no frozen area: frozen width is zero and FrozenIndex is -1.
			_frozenTotalWidth = 0;
		}

		// override superclass
		internal override void ComputeColHeaderArea()
		{
			m_headerRect = m_dataRect;
			if(ColumnHeaders)
			{
				// The header band has one header row per sub-line. A header height of 20 with 3
				// sub-rows takes 60 pixels off the top of the data area.
				m_headerRect.Height  = m_colHeaderHeight * SubRows;
				m_dataRect.Y        += m_colHeaderHeight * SubRows;
				m_dataRect.Height   -= m_colHeaderHeight * SubRows;
			}

			if(m_filterBar)
			{
				m_filterRect = m_dataRect;
				// The filter bar gets one row height plus divider per sub-line, plus 4 pixels.
				m_filterRect.Height  = (DefaultRowHeight + RowDivider.Width) * SubRows + 4;
				m_dataRect.Y        += m_filterRect.Height;
				m_dataRect.Height   -= m_filterRect.Height;
				// computing frozen rectangle
				SetFrozenFilterRect(m_filterRect);
			}
		}

		// override superclass
		internal override void ComputeColFooterArea()
		{
			m_footerRect = m_dataRect;

			if (m_colFooters)
			{
				m_footerRect.Height  = m_colFooterHeight * SubRows;
				// The footer band sits at the bottom of the data area, with one footer row per
				// sub-line.
				m_footerRect.Y       = m_dataRect.Bottom - (m_colFooterHeight * SubRows);
				m_dataRect.Height   -= m_footerRect.Height;
			}
		}

		/// <summary>
		/// is this layout configured w/o any additional sub rows
		/// </summary>
		private bool _noSublines()
		{
			for(int i = 0; i < this.MaxCols-1; i++)
			{
				C1DisplayColumn dc = m_columns[i];
				if(dc.Visible && dc.SubLine != 0)
					return false;
			}
			return true;
		}
		
		internal virtual void _autoAdjustColumns()
		{
			int subline   = 0;					// which sub line inwhich we are adjusting
			int curWidth  = m_clientRect.Left+ StatusWidth;
			
			// set their cumulative positions
			for(int i = 0; i <= GetRightCol(false); i++)
			{
				C1DisplayColumn dc = m_columns[i];

				if(!dc.Visible)
				{
					continue;
				}
			
				// if the column would be visible in this subline
				int endWidth  = curWidth+dc.Width+dc.ColumnDivider.Width;

				if(curWidth <= m_dataRect.Right && endWidth > m_dataRect.Right)
				{
					// No new sub-line is opened when the column PrevColumn returns for i-1 is
					// already on the next sub-line.
					if(i != 0 && m_columns[PrevColumn(i-1)].SubLine != subline+1)
						subline++;
					
					endWidth = m_clientRect.Left + StatusWidth + dc.Width + dc.ColumnDivider.Width;

					// A column wider than the whole area leaves curWidth at the right edge minus
					// its divider, so the following column wraps as well.
					if (endWidth > m_dataRect.Right)
						endWidth = m_dataRect.Right - dc.ColumnDivider.Width;
				}

				curWidth = endWidth;
				dc.m_subline = subline;
			}
			
			SubRows = subline + 1;
		}

		/// <summary>
		/// Sum of width plus divider over the visible columns of one sub-line. It is compared with
		/// the data width to decide on fitting and on the horizontal scroll bar.
		/// </summary>
		internal int _getTotalWidths(int subline)
		{
			int width  	  = 0;

			for(int i = 0; i < this.MaxCols; i++)
			{
				C1DisplayColumn dc = m_columns[i];
				if (dc.Visible && dc.SubLine == subline)
				{
					width  += dc.Width + dc.ColumnDivider.Width;
				}
			}
			return width;
		}

		internal void _fitSubline(int subline, float ratio, int ignore)
		{
			// Scales each visible column on the sub-line with an index above ignore by ratio.
			// Results are rounded to the nearest pixel and kept at or above MinWidth. Example with
			// data width 300 and two columns of 100 plus divider 1: the ratio is 300/202, each
			// column becomes 149, and the total is exactly 300.
			for (int i = 0; i < MaxCols; i++)
			{
				if(i <= ignore)		// only be concerned with the ignore'd cols and after
					continue;

				C1DisplayColumn dc = m_columns[i];
				if(dc.Visible && dc.SubLine == subline)
				{
					int newWidth = (int)((float)dc.Width * ratio + 0.5);
					if (newWidth < dc.MinWidth)
						newWidth = dc.MinWidth;
					dc.setWidth(newWidth);
				}
			}

			if(this.MaxCols > 0)
			{
				int totalWidth = _getTotalWidths(subline);
				// adjust the last col if necessary, could be off by a pixel or so
				if(totalWidth != m_dataRect.Width)
				{
					int extra = (totalWidth - m_dataRect.Width);
					C1DisplayColumn lastCol  = this.m_columns[_getLastColinSubline(subline)];
					if(lastCol != null)
					{
					int dw = lastCol.Width - extra;
						if(dw < 0)
							dw = 0;
						lastCol.setWidth(dw);
					}
				}
				totalWidth = _getTotalWidths(subline);
			}
		}
		
		internal virtual void _fitColumns()
		{
			// compute the scale factor from column to column
			for(int i = 0; i < SubRows; i++)
			{
				int totalWidth = _getTotalWidths(i);
				if(totalWidth != m_dataRect.Width)
					_fitSubline(i, (float)m_dataRect.Width/(float)totalWidth, -1);
			}
		}

		internal int _getLastColinSubline(int subline)
		{
			// Fallback, when no visible column is on the sub-line, is the column PrevColumn
			// returns for the last index. Otherwise the loop keeps the highest matching index.
			int col = this.PrevColumn(MaxCols-1);
			for(int i = 0; i < MaxCols; i++)
			{
				C1DisplayColumn dc = m_columns[i];
				if (dc.Visible && dc.SubLine == subline)
					col = i;
			}
			return col;
		}

		internal int _getFirstColinSubline(int subline)
		{
			// Returns the lowest matching index, or the result of nextColumn(0) when no visible
			// column is on the sub-line.
			int col = this.nextColumn(0);
			for(int i = 0; i < MaxCols; i++)
			{
				C1DisplayColumn dc = m_columns[i];
				if (dc.Visible && dc.SubLine == subline)
				{
					return i;
				}
			}
			return col;
		}

		// returns the number of cols in the sub line with the column supplied
		private int _getNColsInSubline(int col)
		{
			int subline = m_columns[col].SubLine;
			int count   = 0;
			for(int i = 0; i < MaxCols; i++)
			{
				C1DisplayColumn dc = m_columns[i];
				if (dc.Visible && dc.SubLine == subline)
				{
					count++;
				}
			}
			return count;
		}

		internal virtual bool shouldAutoAdjust()
		{
			return this.SubRows == 0;
		}

		internal void setColStartPosition()
		{
			// Each sub-line restarts at GetLeftStartPos and places its visible columns left to
			// right. m_colTotalWidth ends as the widest right edge over all sub-lines.
			m_colTotalWidth = 0;
			
			int x;
			C1DisplayColumn dc;
			// set their cumulative positions
			for (int subline = 0; subline < this.SubRows; subline++)
			{

				int curWidth = GetLeftStartPos();
				for ( x = 0; x <= GetRightCol(false); x++)
				{
					dc = m_columns[x];
					if(dc != null)
					{
						if(dc.SubLine != subline)
							continue;

						if(dc.Visible)
						{
							dc.Left = curWidth;
							curWidth += dc.Width + dc.ColumnDivider.Width;
							if(curWidth> m_colTotalWidth)
								m_colTotalWidth = curWidth;
						}
					}
				}
			}
		}

		// override superclass
		internal override void ComputeColumnPositions()
		{
			// While a resize is in progress, or when there are no columns, the positions are left
			// as they are.
			if(m_ignoreCol != -1 || MaxCols == 0)
				return;

			if(this.m_fitInProgress)
				return;
			this.m_fitInProgress = true;

			// The order is fixed: assign sub-lines and resize the areas for the new SubRows, fit
			// widths to the data width, then set column positions. m_linesPerRow then tells the
			// owner how many lines each record uses.
			if(shouldAutoAdjust())
			{
				_autoAdjustColumns();
				OnSize(false);
			}

			_fitColumns();

			setColStartPosition();

			m_owner.m_linesPerRow = SubRows;
			this.m_fitInProgress = false;
		}

		internal override bool needsHorzSB()
		{
			for(int i = 0; i < this.SubRows; i++)
			{
				// if the any of the substrows width exceed the grid width, we need horz bar
				if(_getTotalWidths(i) > m_dataRect.Width)
					return true;
			}
			return false;
		}

		internal override void endHorizontalResizing()
		{
			// The space left for the other columns, data width minus the resized column, is
			// measured before and after the base resize. The columns after the resized one on its
			// sub-line are then scaled by that ratio. Shrinking a column from 120 to 100 in a
			// 300-wide area gives 200/180, about 1.11.
			m_ignoreCol = m_colSize;
			C1DisplayColumn dc = m_columns[m_colSize];
			int totalWidth = m_dataRect.Width - dc.Width;
			base.endHorizontalResizing();
			int newTotalWidth = m_dataRect.Width - dc.Width;

			this._fitSubline(dc.SubLine, (float)newTotalWidth/(float)totalWidth, m_ignoreCol);
			m_ignoreCol  = -1;
			OnSize(false);
		}

		// override superclass
		internal override bool InsertionPos(int col, System.Drawing.Point p)
		{
			C1DisplayColumn dc1 = m_columns[col];
			C1DisplayColumn dc2 = m_columns[m_colMoveStart];

			// Within one sub-line the base rule applies. Across sub-lines, the drop goes before
			// the target only when the pointer is left of the data area.
			if(dc1.SubLine == dc2.SubLine)
				return base.InsertionPos(col, p);

			if(p.X < m_dataRect.Left)
				return true;

			return false;
		}

		// its sizable only if two cons are in the same subrow
		internal override bool IsColSizable(int prevcol, int col)
		{
			// A divider between columns on different sub-lines is not a resize handle.
			if(m_columns[prevcol].SubLine != m_columns[col].SubLine)
				return false;

			return true;
		}

		// override superclass
		internal override bool ContinueMoveColumn(System.Drawing.Point p)
		{
			bool inserted = false;

			if(this.m_resizeType == ResizeType.ColMove)
			{
				inserted = base.ContinueMoveColumn(p);
				// A column that is alone on its sub-line shows the No cursor, and columnDropped
				// then rejects the drop.
				if(inserted && this._getNColsInSubline(this.m_colMoveStart) < 2)
					PushCursor(System.Windows.Forms.Cursors.No);
			}
			return inserted;
		}

		internal override void columnDropped(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			columnDroppedCleanup();

			if(m_owner.Cursor == System.Windows.Forms.Cursors.No)
				return;

			if(this.m_colMoveStart != m_colMoveEnd)
			{
				C1DisplayColumn fromCol  = m_columns[m_colMoveStart];
				C1DisplayColumn toCol    = m_columns[m_colMoveEnd];
				
				System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;
				p = PointToClient(p);
				
				// The insertion index moves back one when the drop point falls before the target
				// column.
				if(m_colMoveEnd != 0 && InsertionPos(m_colMoveEnd, p))
					m_colMoveEnd--;
				
				m_columns.RemoveAt(m_colMoveStart);
				m_columns.Insert(m_colMoveEnd, fromCol);
				// The moved column takes the target's sub-line. The old value is kept so a
				// cancelled move can restore it.
				int holdSubline = fromCol.m_subline;
				fromCol.m_subline = toCol.SubLine;
				ComputeColumnPositions();
				
				// notify of column move
				C1.Win.TrueDBGrid.ColMoveEventArgs ce = new ColMoveEventArgs(this.m_colMoveStart, 
					this.m_colMoveEnd, fromCol);
				this.m_owner.NotifyColMove(ce);
				if(ce.Cancel)
				{
					cancelColMove(ce);
					fromCol.m_subline = holdSubline;
					ComputeColumnPositions();
				}

				Invalidate();
			}
		}


		//quering area dimensions

		private int _getYSubline(int subline)
		{
			int col = this.nextColumn(0);
			System.Drawing.Rectangle r = GetColumnHeadingRect(col);
			// Y of a sub-line's header row: the heading rectangle of the column from
			// nextColumn(0), moved down by one header height per sub-line.
			r.Offset(0, m_colHeaderHeight * subline);
			return r.Y;
		}

		// override superclass
		internal override int GetCellTop(C1DisplayColumn dc)
		{
			return m_colHeaderHeight * dc.SubLine;
		}

		// override superclass
		internal override int PointInColWidth(System.Drawing.Point p)
		{
			// An exact header hit returns that column. For a pointer on another sub-line's header
			// row but outside the data area horizontally, the first or last column of that
			// sub-line is the drop target; anything else gives -1.
			for (int i = this.GetLeftCol(false); i <= this.GetRightCol(false); i++)
			{
				if(this.GetColumnHeadingRect(i).Contains(p))
					return i;
			}

			int subline = this.m_columns[m_colMoveStart].SubLine;
			for(int i = 0; i < SubRows; i++)
			{
				if(i == subline)
					continue;

				int y =_getYSubline(i);
				if(p.Y >= y && p.Y <= y + m_colHeaderHeight)
				{
					if(p.X <= m_dataRect.Left)
						return _getFirstColinSubline(i);
					else if(p.X >= m_dataRect.Right)
						return _getLastColinSubline(i);
				}
			}
			return -1;
		}

		// override superclass
		// checks only current column (not all)
		internal override bool PartialRow(int row)
		{
			// Only the current column's cell is checked, because the cells of one record lie on
			// different sub-lines.
			System.Drawing.Rectangle r = base.GetCellRect(row, m_currentColumn);
			if (r.Bottom > m_dataRect.Bottom || r.Top < m_dataRect.Top)
				return true;
			return false;
		}

		protected override bool filterColumnAt(System.Drawing.Point p, out int col)
		{
			col = -1;
			for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
			{
				if (getFilterRect(i).Contains(p))
				{
					col = i;
					return true;
				}
			}
			return false;
		}

		protected bool columnAt(System.Drawing.Point p, int row, out int col)
		{
			col = -1;
			for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
			{
				if (GetCellRect(row, i).Contains(p))
				{
					col = i;
					return true;
				}
			}
			return false;
		}

		// override superclass
		internal override bool HitTestColumnHeader(System.Drawing.Point p, out int col)
		{
			col = -1;
			for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
			{
				if (GetColumnHeadingRect(i).Contains(p))
				{
					col = i;
					return true;
				}
			}
			return false;
		}


		// override superclass
		internal override bool ColumnAt(System.Drawing.Point p, out int col)
		{
			// At Y zero the header rectangles are hit-tested. Otherwise the row is found first,
			// then the column within that row.
			if (p.Y == 0)
			{
				col = -1;
				for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
				{
					if (GetColumnHeadingRect(i).Contains(p))
					{
						col = i;
						return true;
					}
				}
				return false;
			}
		
			int row     = -1;
			col    = -1;

			if (RowAt(p, out row) && columnAt(p, row, out col))
				return true;

			return false;
		}

		// override superclass
		internal override bool ClickedCell(System.Drawing.Point p, out int row, out int col)
		{
			col    = -1;
			return RowAt(p, out row) && columnAt(p, row, out col);
		}

		// override superclass
		protected internal override System.Drawing.Rectangle getFilterRect(int col)
		{
			System.Drawing.Rectangle r =  GetCellRect(GetTopRow(), col);

			C1DisplayColumn dColumn = m_columns[col];
			
			if (dColumn == null)
				r.Height = 0;
			else
				r.Y =  m_filterRect.Y  + DefaultRowHeight * dColumn.SubLine + dColumn.SubLine * RowDivider.Width;    

			return r;
		}

		//overrides
		// override superclass
		internal override System.Drawing.Rectangle GetCellRect(int row, int col)
		{
			if (col < 0 || m_columns.Count <= col)
				return System.Drawing.Rectangle.Empty;
			
			System.Drawing.Rectangle r = base.GetCellRect(row,col);
			C1DisplayColumn dc = m_columns[col];
			//customize for multiple lines
			r.Y += DefaultRowHeight * dc.SubLine + dc.SubLine * RowDivider.Width;    
			r.Height = DefaultRowHeight + RowDivider.Width;
			return r;
		}

		// override superclass
		internal override System.Drawing.Rectangle GetColumnHeadingRect(int col)
		{
			System.Drawing.Rectangle r = base.GetColumnHeadingRect(col);
			//customize for multiple lines
			C1DisplayColumn dc = m_columns[col];
			r.Offset(0, m_colHeaderHeight * dc.SubLine);
			return r;
		}

		// override superclass
		internal override System.Drawing.Rectangle GetColumnFooterRect(int col)
		{
			System.Drawing.Rectangle r = m_headerRect;
			r.Height = m_colFooterHeight;
			
			C1DisplayColumn dc = m_columns[col];
			// Footer cells use the column's scrolled X position and the footer band's top, then
			// move down one footer height per sub-line.
			r.X =  m_clientRect.Left + StatusWidth + dc.Left - m_colOffset;
			r.Width = this.GetColumnWidth(col);
			r.Y = m_footerRect.Top;

			//customize for multiple lines
			r.Offset(0, m_colFooterHeight * dc.SubLine);
			return r;
		}

		/// <summary>
		/// Gets rectangle of record selector specified by row index.
		/// </summary>
		/// <param name="row">Row index.</param>
		/// <returns>Rectangle of record selector.</returns>
		internal override System.Drawing.Rectangle GetRecordSelectorRect(int row)
		{
			// Negative rows stand for the selector areas: -1 is the header selector covering all
			// header sub-rows, and any other negative value is the footer one.
			if (row >= 0)
				return base.GetRecordSelectorRect(row);

			System.Drawing.Rectangle r = ClientRect;
			
			if (m_caption.Length != 0)
				r.Y += m_captionHeight;

			if (row == -1)
				r.Height = m_colHeaderHeight * SubRows;
			else
			{
				r = m_footerRect;
				r.Height = m_colFooterHeight * SubRows;
				r.X = ClientRect.X;
			}

			r.Width = this.StatusWidth;
			
			return r;
		}

		/// <summary>
		/// Draws cell divider lines.
		/// </summary>
		/// <param name="e">A PaintEventArgs that has information about the rectangle where line should be drawn and Graphics on which drawing is performed.</param>
		/// <param name="r">A rectangle representing cell area.</param>
		/// <param name="c">A column that is drawn.</param>
		internal override void DrawCellLines(System.Windows.Forms.PaintEventArgs e, System.Drawing.Rectangle r, C1DisplayColumn c)
		{
			r.Height--;
			r.Width--;
			// The last sub-line's bottom edge uses the record divider, and inner sub-lines use the
			// sub-divider.
			if (c.SubLine == this.SubRows - 1)
				RowDivider.DrawHorizontalLine(e.Graphics, r);
			else
				RowSubDivider.DrawHorizontalLine(e.Graphics, r);
			c.ColumnDivider.DrawVerticalLine(e.Graphics, r, this.IsRTL);
		}

		// override superclass
		internal override bool isColMerge(int row, int col)
		{
			return false;
		}
		
		protected internal override void setAutoSizeRowHeight(int row, int height)
		{	
			if(SubRows == 0)
			{
				base.setAutoSizeRowHeight(row, height);
				return;
			}

			// Turns a per-line height into a whole record height. 18 per line with 3 sub-rows and
			// divider 1 gives 56.
			height = height * SubRows + (SubRows - 1)*this.RowDivider.Width;
			setRowHeight(height);
			this.OnSize(false);

			this.Invalidate(this.ClientRect);
		}

		internal override void setRowHeight(int height)
		{
			if(SubRows == 0)
			{
				base.setRowHeight(height);
				return;
			}

			// Splits a record height back into a per-line height: 60 with 3 sub-rows and divider 1
			// gives 20 - 2 = 18. If the result is not positive, the whole height is used.
			int newHeight = height/(this.SubRows) - (this.SubRows - 1) * this.RowDivider.Width;
			m_owner._rowHeight = (newHeight <= 0) ? (height) : (newHeight);

		}

		internal override int RowHeight
		{
			get
			{
				if(SubRows == 0) return DefaultRowHeight;
				// With 18 per line, 3 sub-rows and divider 1, a record is 57 pixels high.
				return DefaultRowHeight  * SubRows + SubRows * RowDivider.Width;
			}
		}

		private C1.Win.TrueDBGrid.Util.GridLines RowSubDivider
		{
			get
			{
				return (m_owner as C1.Win.TrueDBGrid.C1TrueDBGrid).RowSubDivider;
			}
		}  

		protected internal override int newLeft(int newleft)
		{
			// Columns never scroll horizontally as a group, so the left column is always the one
			// nextColumn(0) returns, whatever offset is passed.
			return nextColumn(0);
		}

		internal override int GetLeftCol(int offset, bool ignoreFrozen = false)
		{
			int left = nextColumn(0);

			return left;
		}

		internal override int GetRightCol(bool ignoreFrozen = false)
		{
			// Cached in m_rightColumn and computed only while that value is negative.
			if(m_rightColumn >= 0)
				return m_rightColumn;

			m_rightColumn  = PrevColumn(MaxCols-1);

			return m_rightColumn;
		}


		/// <summary>
		/// Gets the integer value containing computed RowSizing flags based of the separate row sizing properties.
		/// </summary>
		internal override RowSizingEnum getRowSizing()
		{
			// Any enabled row sizing is widened to AllRows, while None stays None.
			if(this.m_allowRowSizing !=RowSizingEnum.None)
				return RowSizingEnum.AllRows;

			return this.m_allowRowSizing;
		}

		internal override int FrozenIndex
		{
			get
			{
				return -1;
			}
		}
	}
}

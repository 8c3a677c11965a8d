/*
 * Lays out each grid record over several stacked sublines, with LinesPerRow read from the owning
 * grid. ComputeColumnPositions treats the leading visible columns whose Merge is not None as a
 * merged block spanning every subline and records its end in _mergeIndex. It then places every
 * later visible column left to right within its own subline, starting at the block's right edge.
 * The cell, header, footer, filter and record-selector rectangles are then stacked or stretched
 * per subline from that state. InitializeMultiColumns assigns columns to sublines by minimizing
 * the widest subline, and columnMoving/columnDropped let a dragged column change subline through
 * _droppedSubline.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

#pragma warning disable 0618
namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// This view shows each record on several sublines. Leading merged columns span all sublines,
	/// the other columns are distributed over the sublines and can be dragged by the user from one subline to another.
	/// </summary>
	internal class MultipleLinesFixedView : Split
	{
		/// <summary>
		/// Header band under the pointer, set by columnMoving and applied to the moved column in
		/// columnDropped; -1 means the pointer was outside the header.
		/// </summary>
		private int _droppedSubline = -1;
		/// <summary>
		/// Index of the last leading merged visible column, or -1 when there is none; columns at or
		/// below it get rectangles of full record height.
		/// </summary>
		private int _mergeIndex = -1;

		internal MultipleLinesFixedView() { }

		internal MultipleLinesFixedView(C1TrueDBGrid grid)
			: base(grid)
		{ }

		internal MultipleLinesFixedView(BaseGrid.View other)
			: base(other)
		{ }

		/// <summary>
		/// Keeps the frozen width at zero, so this view reserves no frozen region.
		/// </summary>
		protected internal override void ComputeFixedArea()
		{
			_frozenTotalWidth = 0;
		}

		/// <summary>
		/// lines[k] is the first column index of subline k, and 0 marks an unused subline after the
		/// first. Example with 6 columns, no merge and lines {0,3}: subline 0 covers columns 0..2
		/// and subline 1 covers 3..5, while {0,0} leaves subline 1 empty.
		/// </summary>
		private int GetLineWidth(int[] lines, int index)
		{
			int width = 0;
			int maxCols = this.m_columns.Count;
			// Every subline is charged the visible width of the columns before _mergeIndex.
			for (int i = 0; i < System.Math.Min(_mergeIndex, maxCols); i++)
			{
				var col = this.m_columns[i];
				if (col.Visible)
					width += col.Width;
			}

			// The range starts no earlier than the first non-merged column. It ends before the
			// next subline's start, at the last column for subline 0 or a used last subline, and
			// stays empty (end -1) for an unused one.
			int startColIndex = System.Math.Max(lines[index], _mergeIndex + 1);
			int endColIndex = -1;
			if (index == 0)
			{
				endColIndex = maxCols - 1;
			}
			if ((index < lines.Length - 1) && lines[index + 1] > 0)
			{
				endColIndex = lines[index + 1] - 1;
			}
			else if ((index > 0) && (lines[index] > 0))
			{
				endColIndex = maxCols - 1;
			}
			for (int i = startColIndex; i <= endColIndex; i++)
			{
				var col = this.m_columns[i];
				if (col.Visible)
					width += col.Width;
			}
			return width;
		}

		/// <summary>
		/// Width of the widest subline for a candidate split; InitializeMultiColumns minimizes this
		/// value.
		/// </summary>
		private int GetWidth(int[] lines)
		{
			int width = 0;
			for (int i = 0; i < lines.Length; i++)
			{
				width = System.Math.Max(width, GetLineWidth(lines, i));
			}
			return width;
		}

		/// <summary>
		/// Uses the same column range as GetLineWidth but counts columns whether or not they are
		/// visible.
		/// </summary>
		private int GetLineColCount(int[] lines, int index)
		{
			int colcount = 0;
			int maxCols = this.m_columns.Count;
			int startColIndex = System.Math.Max(lines[index], _mergeIndex + 1);
			int endColIndex = -1;
			if (index == 0)
			{
				endColIndex = maxCols - 1;
			}
			if ((index < lines.Length - 1) && lines[index + 1] > 0)
			{
				endColIndex = lines[index + 1] - 1;
			}
			else if ((index > 0) && (lines[index] > 0))
			{
				endColIndex = maxCols - 1;
			}
			for (int i = startColIndex; i <= endColIndex; i++)
			{
				var col = this.m_columns[i];
				colcount++;
			}
			return colcount;
		}

		/// <summary>
		/// Returns false when every subline but the last holds at most one column; with a single
		/// subline the loop is empty, so Next is never reached. Otherwise it returns true while
		/// some earlier subline is wider than the last one.
		/// </summary>
		private bool CanNext(int[] lines)
		{
			bool istrail = true;
			for (int i = 0; i < lines.Length - 1; i++)
			{
				if (GetLineColCount(lines, i) > 1)
				{
					istrail = false;
					break;
				}
			}
			if (istrail)
			{
				return false;
			}
			int del = GetLineWidth(lines, lines.Length - 1);
			for (int i = 0; i < lines.Length - 1; i++)
			{
				if (del < GetLineWidth(lines, i))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Takes the widest subline among all but the last and moves the following subline's start
		/// one column earlier. An unused following subline (start 0) starts at the last column
		/// instead. Example with 6 columns: {0,0} becomes {0,5}, then {0,4}, and so on.
		/// </summary>
		private void Next(int[] lines)
		{
			int max = GetLineWidth(lines, 0);
			int maxIndex = 0;
			for (int i = 1; i < lines.Length - 1; i++)
			{
				if (max < GetLineWidth(lines, i))
				{
					max = GetLineWidth(lines, i);
					maxIndex = i;
				}
			}
			if (lines[maxIndex + 1] > 0)
			{
				lines[maxIndex + 1] = lines[maxIndex + 1] - 1;
			}
			else
			{
				int maxCols = this.m_columns.Count;
				lines[maxIndex + 1] = maxCols - 1;
			}
		}

		/// <summary>
		/// Distributes columns over min(LinesPerRow, VisibleCols) sublines, starting with
		/// everything on subline 0 and stepping with Next while CanNext allows.
		/// </summary>
		internal void InitializeMultiColumns()
		{
			if (VisibleCols == 0) return;
			int[] lines = new int[System.Math.Min(this.LinesPerRow, VisibleCols)];
			lines[0] = 0;
			// Best split seen so far; it is replaced only on a strictly smaller widest width, so
			// the earliest of equal splits is kept.
			int[] finalLines = ((int[])lines.Clone());

			int min = GetWidth(finalLines);
			while (CanNext(lines))
			{
				Next(lines);
				if (min > GetWidth(lines))
				{
					min = GetWidth(lines);
					lines.CopyTo(finalLines, 0);
				}
			}
			int colCount = this.m_columns.Count;
			for (int i = 0; i < colCount; i++)
			{
				var col = this.m_columns[i];
				// Each column goes to the highest subline whose start is at or before it, skipping
				// unused sublines (start 0 after the first).
				for (int j = finalLines.Length - 1; j >= 0; j--)
				{
					if (finalLines[j] <= i && (j == 0 || finalLines[j] > 0))
					{
						col.SubLine = j;
						break;
					}
				}
			}

			MultipleLineExtend();
		}

		/// <summary>
		/// Makes all sublines end at the same right edge by widening the last column of each
		/// narrower subline. Example: widths of 300 and 250 make the last column of the second
		/// subline 50 wider. It then re-runs layout through OnSize.
		/// </summary>
		internal void MultipleLineExtend()
		{
			int colCount = this.m_columns.Count;
			int trailwidth = 0;
			for (int i = 0; i <= _mergeIndex; i++)
			{
				C1DisplayColumn col = this.m_columns[i] as C1DisplayColumn;
				if (col.Visible)
				{
					trailwidth += col.Width + col.ColumnDivider.Width;
				}
			}

			int maxWidth = 0;
			for (int i = 0; i < this.LinesPerRow; i++)
			{
				// With ignoreMerge true, merged columns are skipped only when locating the
				// subline's first column.
				int w = GetSubLineWidth(i, true);
				if (maxWidth < w)
				{
					maxWidth = w;
				}
			}

			for (int i = 0; i < this.LinesPerRow; i++)
			{
				int w = GetSubLineWidth(i, true);

				if (maxWidth != w)
				{
					int j = _getLastColinSubline(i);
					C1DisplayColumn col = this.m_columns[j] as C1DisplayColumn;
					// _getLastColinSubline falls back to the last visible column when a subline is
					// empty, so this check avoids widening a column of another subline.
					if (col.SubLine == i)
					{
						col.Width += (maxWidth - w);
					}
				}
			}

			this.OnSize(false);
		}

		internal override void ComputeColumnPositions()
		{
			int maxCols = this.m_columns.Count;

			for (int j = 0; j < maxCols; j++)
			{
				var col = this.m_columns[j];
				// Clamps stored sublines into 0..LinesPerRow-1, for example after LinesPerRow
				// shrinks.
				if (col.SubLine >= LinesPerRow)
					col.SubLine = LinesPerRow - 1;
				if (col.SubLine < 0)
					col.SubLine = 0;
			}
			{
				// Stops at the first visible column with Merge None; invisible columns inside the
				// leading block are skipped without ending it.
				_mergeIndex = -1;
				int left = 0, width = 0;
				for (int j = 0; j < maxCols; j++)
				{
					C1DisplayColumn col = this.m_columns[j] as C1DisplayColumn;
					if (col.Visible)
					{
						if (col.Merge == C1.Win.TrueDBGrid.ColumnMergeEnum.None)
						{
							break;
						}
						col.Left = left;
						left += col.Width + col.ColumnDivider.Width;
						width += col.Width + col.ColumnDivider.Width;
						_mergeIndex = j;
					}
				}

				// Non-merged columns start a new run at the merged block's right edge whenever the
				// subline differs from the previous visible column. A subline's columns therefore
				// form one run only if they are adjacent in the list.
				int trailLeft = left;
				int sub = -1;
				m_colTotalWidth = 0;
				width = 0;
				int rightCol = GetRightCol(false);
				for (int j = _mergeIndex + 1; j <= rightCol; j++)
				{
					C1DisplayColumn col = this.m_columns[j] as C1DisplayColumn;
					if (col.Visible)
					{
						if (sub != col.m_subline)
						{
							if (width > m_colTotalWidth)
							{
								m_colTotalWidth = width;
							}
							width = 0;
							trailLeft = left;
							sub = col.m_subline;
						}
						col.Left = trailLeft;
						trailLeft += col.Width + col.ColumnDivider.Width;
						width += col.Width + col.ColumnDivider.Width;
					}
				}
				if (width > m_colTotalWidth)
				{
					m_colTotalWidth = width;
				}
				// The total scrollable width is the widest subline run plus the merged block.
				m_colTotalWidth += left;
			}
		}

		/// <summary>
		/// Reserves one header band per subline and, when the filter bar is shown, one default row
		/// plus divider per subline plus 4 pixels; the data rectangle shrinks by both.
		/// </summary>
		internal override void ComputeColHeaderArea()
		{
			this.m_headerRect = this.m_dataRect;

			if (ColumnHeaders)
			{
				this.m_headerRect.Height = m_colHeaderHeight * LinesPerRow;
				this.m_dataRect.Y += (m_colHeaderHeight * LinesPerRow);
				this.m_dataRect.Height -= (m_colHeaderHeight * LinesPerRow);
			}

			if (m_filterBar)
			{
				this.m_filterRect = this.m_dataRect;
				this.m_filterRect.Height = ((this.DefaultRowHeight + this.RowDivider.Width) * LinesPerRow) + 4;
				this.m_dataRect.Y += this.m_filterRect.Height;
				this.m_dataRect.Height -= this.m_filterRect.Height;
				SetFrozenFilterRect(this.m_filterRect);
			}
		}

		/// <summary>
		/// Takes one footer band per subline from the bottom of the data rectangle.
		/// </summary>
		internal override void ComputeColFooterArea()
		{
			this.m_footerRect = this.m_dataRect;

			if (m_colFooters)
			{
				this.m_footerRect.Height = m_colFooterHeight * LinesPerRow;
				this.m_footerRect.Y = this.m_dataRect.Bottom - (m_colFooterHeight * LinesPerRow);
				this.m_dataRect.Height -= this.m_footerRect.Height;
			}
		}

		internal override int GetCellTop(C1DisplayColumn dc)
		{
			return m_colHeaderHeight * dc.SubLine;
		}

		/// <summary>
		/// Offsets the heading rectangle of the column returned by nextColumn(0) by whole header
		/// bands to get a subline's top.
		/// </summary>
		private int _getYSubline(int subline)
		{
			int i = nextColumn(0);
			Rectangle r = GetColumnHeadingRect(i);
			r.Offset(0, m_colHeaderHeight * subline);
			return r.Y;
		}

		/// <summary>
		/// Highest index of a visible column on the subline, or PrevColumn(MaxCols - 1) when the
		/// subline has none.
		/// </summary>
		internal int _getLastColinSubline(int subline)
		{
			int lastcol = this.PrevColumn(this.MaxCols - 1);
			for (int i = 0; i < this.MaxCols; i++)
			{
				var col = this.m_columns[i];
				if (col.Visible && col.SubLine == subline)
				{
					lastcol = i;
				}
			}
			return lastcol;
		}

		/// <summary>
		/// Lowest visible column on the subline. With ignoreMerge it skips columns whose Merge is
		/// not None, and it falls back to nextColumn(0) when none match.
		/// </summary>
		internal int _getFirstColinSubline(int subline, bool ignoreMerge)
		{
			int j = nextColumn(0);
			for (int i = 0; i < this.MaxCols; i++)
			{
				var col = this.m_columns[i];
				if (col.Visible && col.SubLine == subline)
				{
					if (!ignoreMerge || col.Merge == C1.Win.TrueDBGrid.ColumnMergeEnum.None)
					{
						return i;
					}
				}
			}
			return j;
		}

		/// <summary>
		/// Sums width plus divider of the subline's visible columns; an empty subline yields 0
		/// because the SubLine test rejects every fallback column.
		/// </summary>
		internal int GetSubLineWidth(int subline, bool ignoreMerge)
		{
			if (this.m_columns.Count <= 0) return 0;

			int first = _getFirstColinSubline(subline, ignoreMerge);
			int last = _getLastColinSubline(subline);

			int width = 0;

			for (int i = first; i <= last; i++)
			{
				C1DisplayColumn col = this.m_columns[i];
				if (col.Visible && col.SubLine == subline)
				{
					width += col.Width + col.ColumnDivider.Width;
				}
			}
			return width;
		}

		/// <summary>
		/// Uses the dragged column (m_colMoveStart). Outside any heading, a point in another
		/// subline's band beyond the data area's left or right edge maps to that subline's first or
		/// last column.
		/// </summary>
		internal override int PointInColWidth(Point p)
		{
			for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
			{
				if (GetColumnHeadingRect(i).Contains(p))
					return i;
			}
			int dragsubline = m_columns[m_colMoveStart].SubLine;
			for (int i = 0; i < LinesPerRow; i++)
			{
				if (i != dragsubline)
				{
					int y = _getYSubline(i);
					if ((p.Y >= y) && (p.Y <= y + m_colHeaderHeight))
					{
						if (p.X <= m_dataRect.Left)
						{
							return _getFirstColinSubline(i, false);
						}
						if (p.X >= m_dataRect.Right)
						{
							return _getLastColinSubline(i);
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Tests the current column's base cell rectangle, before any subline offset, against the
		/// data area.
		/// </summary>
		internal override bool PartialRow(int row)
		{
			Rectangle r = base.GetCellRect(row, this.m_currentColumn);
			if ((r.Bottom > m_dataRect.Bottom) ||
				(r.Top < m_dataRect.Top))
			{
				return true;
			}
			return false;
		}

		protected override bool filterColumnAt(Point p, out int col)
		{
			col = -1;
			for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
			{
                if (m_columns[i].Visible && getFilterRect(i).Contains(p))
                {
                    col = i;
                    return true;
                }
			}
			return false;
		}

		/// <summary>
		/// Uses the subline-aware GetCellRect so a point resolves to the column on the subline it
		/// hits; negative indexes are skipped.
		/// </summary>
		protected bool columnAt(Point p, int row, out int col)
		{
			col = -1;
			for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
			{
				if (i >= 0 && m_columns[i].Visible && GetCellRect(row, i).Contains(p))
				{
					col = i;
					return true;
				}
			}
			return false;
		}

		internal override bool HitTestColumnHeader(Point p, out int col)
		{
			col = -1;
			for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
			{
				if (m_columns[i].Visible && GetColumnHeadingRect(i).Contains(p))
				{
					col = i;
					return true;
				}
			}
			return false;
		}


		internal override bool ColumnAt(Point p, out int col)
		{
			int row = -1;
			col = -1;
			if (RowAt(p, out row) && columnAt(p, row, out col))
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// row defaults to 0 and col to -1 when there are no columns or no row is hit.
		/// </summary>
		internal override bool ClickedCell(Point p, out int row, out int col)
		{
			row = 0;
			col = -1;

			if (MaxCols <= 0)
			{
				return false;
			}

			col = -1;
			if (this.RowAt(p, out row))
			{
				return columnAt(p, row, out col);
			}
			return false;
		}


		/// <summary>
		/// Places the filter cell in its subline's band: each band is DefaultRowHeight plus one
		/// RowDivider width.
		/// </summary>
		protected internal override Rectangle getFilterRect(int col)
		{
			Rectangle r = this.GetCellRect(this.GetTopRow(), col);

			C1DisplayColumn c = this.m_columns[col] as C1DisplayColumn;
			if (c != null)
			{
				r.Y = m_filterRect.Y + (this.DefaultRowHeight * c.SubLine) + (c.SubLine * this.RowDivider.Width);
			}
			return r;
		}

		/// <summary>
		/// Merged columns span all sublines. Other columns move down one default row plus divider
		/// per subline: with row height 20, divider 1 and subline 2, Y grows by 42 and the height
		/// is 21.
		/// </summary>
		internal override Rectangle GetCellRect(int row, int col)
		{
			if (col < 0 || this.m_columns.Count <= col)
			{
				return Rectangle.Empty;
			}
			Rectangle r = base.GetCellRect(row, col);

			C1DisplayColumn c = this.m_columns[col] as C1DisplayColumn;
			if (col <= this._mergeIndex)
			{
				r.Height = (this.DefaultRowHeight * LinesPerRow) + this.RowDivider.Width + 1;
			}
			else
			{
				r.Y += (this.DefaultRowHeight * c.SubLine) + (c.SubLine * this.RowDivider.Width);
				r.Height = this.DefaultRowHeight + this.RowDivider.Width;
			}

			return r;
		}
		/// <summary>
		/// Merged headings take the full header height; others drop one header band per subline.
		/// </summary>
		internal override Rectangle GetColumnHeadingRect(int col)
		{
			Rectangle r = base.GetColumnHeadingRect(col);

			C1DisplayColumn c = this.m_columns[col] as C1DisplayColumn;
			if (col <= this._mergeIndex)
			{
				r.Height = m_headerRect.Height;
			}
			else
			{
				r.Offset(0, m_colHeaderHeight * c.SubLine);
			}
			return r;
		}

		internal override Rectangle GetColumnFooterRect(int col)
		{
			Rectangle r = base.GetColumnFooterRect(col);

			C1DisplayColumn c = this.m_columns[col] as C1DisplayColumn;
			if (col <= this._mergeIndex)
			{
				r.Height = m_footerRect.Height;
			}
			else
			{
				r.Offset(0, m_colFooterHeight * c.SubLine);
			}
			return r;
		}

		/// <summary>
		/// Non-negative rows use the base rectangle. Row -1 is the header selector below any
		/// caption, covering all header bands, and other negative rows take the footer bands. Both
		/// are StatusWidth wide.
		/// </summary>
		internal override Rectangle GetRecordSelectorRect(int row)
		{
			if (row >= 0)
			{
				return base.GetRecordSelectorRect(row);
			}

			Rectangle r = this.ClientRect;

			if (m_caption.Length != 0)
			{
				r.Y += m_captionHeight;
			}

			if (row == -1)
			{
				r.Height = m_colHeaderHeight *  LinesPerRow;
			}
			else
			{
				r = m_footerRect;
				r.Height = m_colFooterHeight * LinesPerRow;
				r.X = this.ClientRect.X;
			}
			r.Width = StatusWidth;
			return r;
		}

		/// <summary>
		/// Shrinking by one pixel keeps the lines inside the cell. Only the last subline draws the
		/// full RowDivider, so a record's sublines are separated by RowSubDivider instead.
		/// </summary>
		internal override void DrawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn c)
		{
			r.Height -= 1;
			r.Width -= 1;
			if (c.SubLine == LinesPerRow - 1)
			{
				RowDivider.DrawHorizontalLine(e.Graphics, r);
			}
			else
			{
				RowSubDivider.DrawHorizontalLine(e.Graphics, r);
			}
			c.ColumnDivider.DrawVerticalLine(e.Graphics, r, IsRTL);
		}

		/// <summary>
		/// Reports no merged cells for any row and column in this view.
		/// </summary>
		internal override bool isColMerge(int row, int col)
		{
			return false;
		}

		/// <summary>
		/// The measured height is per subline, so the record height becomes height × LinesPerRow
		/// plus dividers between sublines. Example: 20 over 3 sublines with divider 1 gives 62,
		/// which setRowHeight turns back into 20.
		/// </summary>
		protected internal override void setAutoSizeRowHeight(int row, int height)
		{
			if (LinesPerRow == 0)
			{
				base.setAutoSizeRowHeight(row, height);
			}
			else
			{
				height = height * LinesPerRow + (LinesPerRow - 1) * RowDivider.Width;
				setRowHeight(height);
				OnSize(false);
				Invalidate(this.ClientRect);
			}
		}

		/// <summary>
		/// Inverts the total: (62 - 2 × 1) / 3 = 20 is stored on the owner; a result of 0 or less
		/// stores the given height unchanged.
		/// </summary>
		internal override void setRowHeight(int height)
		{
			if (LinesPerRow != 0)
			{
				int onerowheight = (height - (LinesPerRow - 1) * RowDivider.Width) / LinesPerRow;
				this.m_owner._rowHeight = onerowheight <= 0 ? height : onerowheight;
			}
			else
			{
				base.setRowHeight(height);
			}
		}

		/// <summary>
		/// Counts one divider per subline: 20 over 3 sublines with divider 1 gives 63.
		/// </summary>
		internal override int RowHeight
		{
			get
			{
				if (LinesPerRow == 0)
					return DefaultRowHeight;
                return DefaultRowHeight * LinesPerRow + LinesPerRow * RowDivider.Width;
			}
		}

		/// <summary>
		/// Line drawn between sublines of one record, read from the owning grid.
		/// </summary>
		private Util.GridLines RowSubDivider
		{
			get
			{
				return ((C1TrueDBGrid)m_owner).RowSubDivider;
			}
		}

		/// <summary>
		/// Ignores the requested left column and returns the first visible column, as GetLeftCol
		/// does; hit tests therefore scan from the start.
		/// </summary>
		protected internal override int newLeft(int newleft)
		{
			return nextColumn(0);
		}

		internal override int GetLeftCol(int offset, bool ignoreFrozen = false)
		{
			return nextColumn(0);
		}

		/// <summary>
		/// Cached in m_rightColumn and computed as the last visible column only while the cache is
		/// negative.
		/// </summary>
		internal override int GetRightCol(bool ignoreFrozen = false)
		{
			if (this.m_rightColumn < 0)
			{
				this.m_rightColumn = PrevColumn(this.MaxCols - 1);
			}
			return this.m_rightColumn;
		}

		/// <summary>
		/// Any enabled row sizing is reported as AllRows; the height is the single owner value set
		/// by setRowHeight.
		/// </summary>
		internal override RowSizingEnum getRowSizing()
		{
			if (m_allowRowSizing != RowSizingEnum.None)
				return RowSizingEnum.AllRows;
			else
				return m_allowRowSizing;
		}

		/// <summary>
		/// Finds the visible column starting just right of the scroll position. A later candidate
		/// replaces an earlier one only if it starts more than 5 pixels further left: at scroll 100
		/// with Lefts 150 and 152, 150 wins. It also tracks the furthest right edge. When that edge
		/// already fits in the data width, the rightmost column is aligned; otherwise the offset
		/// jumps to the found Left, provided its index is above 0.
		/// </summary>
		internal override void ScrollHorizontalSmallIncrement()
		{
			int oldleft = this.m_horzSB.Value;
			int nextleft = System.Int32.MaxValue;
			int nextcol = -1, endcol = -1, ri = -1;
			bool formost = false;
			for(int i=0;i<MaxCols;i++)
			{
				C1DisplayColumn col = this.m_columns[i];
				if (col.Visible)
				{
					if (col.Left > oldleft && col.Left - oldleft + 5 < nextleft - oldleft)
					{
						nextcol = i;
						nextleft = col.Left;
					}
				}
				if(col.Left + col.Width > endcol)
				{
					ri = i;
					endcol = col.Left + col.Width;
				}
			}

			if(endcol - this.m_horzSB.Value < this.m_dataRect.Width)
			{
				formost = true;
			}

			if(nextcol > 0 && !formost)
			{
				this.SetColumnOffset(nextleft);
				return;
			}
			if(formost && ri >= 0)
			{
				this.AdjustRightCol(ri);				
			}
		}

		/// <summary>
		/// Picks a visible column starting left of the scroll position when its Left is closer than
		/// the right edge of the previous pick; nextright starts at -1, so the first such column
		/// always qualifies.
		/// </summary>
		internal override void ScrollHorizontalSmallDecrement(ScrollEventArgs e)
		{
			int oldleft = this.m_horzSB.Value;
			int nextright = -1;
			int n = -1;
			for(int i=0;i<MaxCols;i++)
			{
				C1DisplayColumn col = this.m_columns[i];
				if (col.Visible)
				{
					if (col.Left < oldleft && oldleft - col.Left < oldleft - nextright)
					{
						n = i;
						nextright = col.Left + col.Width;
					}
				}
			}
			
			if (n >= 0)
			{
				this.SetLeftColumn(n);
			}
		}

		/// <summary>
		/// Writes the target column to the console, then delegates.
		/// </summary>
		internal override void DisplayInsertionPoint(int col, Point p)
		{
			Console.WriteLine("displayinsertionpoint, col: " + col.ToString());
			base.DisplayInsertionPoint(col, p);
		}

		private int GetNumberOfColsInSubline(int subline)
		{
			int ret = 0;
			for (int i = 0; i < this.MaxCols; i++)
			{
				var col = this.m_columns[i];
				if (col.Visible && col.SubLine == subline)
				{
					ret++;
				}
			}
			return ret;
		}

		/// <summary>
		/// Counts visible columns sharing the given column's subline.
		/// </summary>
		private int _getNColsInSubline(int col)
		{
			int subline = m_columns[col].SubLine;
			int count = 0;
			for (int i = 0; i < this.MaxCols; i++)
			{
				var _col = this.m_columns[i];
				if (_col.Visible && _col.SubLine == subline)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Dragging a subline's only column pushes the No cursor; columnDropped returns early when
		/// the owner's cursor is No, so a subline is never emptied by a drag.
		/// </summary>
		internal override bool ContinueMoveColumn(Point p)
		{
			bool ret = false;
			if (m_resizeType == ResizeType.ColMove)
			{
				ret = base.ContinueMoveColumn(p);
				if (ret && _getNColsInSubline(m_colMoveStart) < 2)
				{
					PushCursor(Cursors.No);
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the header band containing the point, or -1 outside the header.
		/// </summary>
		private int GetHeaderSubLine(Point p)
		{
			if (!m_headerRect.Contains(p))
			{
				return -1;
			}
			Rectangle r = m_headerRect;
			r.Height = m_colHeaderHeight;
			for (int i = 0; i < this.LinesPerRow; i++)
			{
				if (r.Contains(p))
				{
					return i;
				}
				r.Offset(0, m_colHeaderHeight);
			}
			return -1;
		}

		/// <summary>
		/// Within the subline's column range, returns the column whose heading contains the point.
		/// A point past the last heading maps to the last column, a point before the first heading
		/// maps to the first, and otherwise it returns -1.
		/// </summary>
		private int GetColumnInsertionPoint(Point p, int subline)
		{
			Rectangle r;
			int left = _getFirstColinSubline(subline, false);
			int right = _getLastColinSubline(subline);
			for (int i = left; i <= right; i++)
			{
				C1DisplayColumn col = this.m_columns[i];
				if (col != null && col.Visible)
				{
					r = GetColumnHeadingRect(i);
					if (r.Contains(p))
					{
						return i;
					}
				}
			}
			r = GetColumnHeadingRect(right);
			if (p.X > r.Right)
			{
				return right;
			}
			r = GetColumnHeadingRect(left);
			if (p.X < r.Left)
			{
				return left;
			}
			return -1;
		}

		/// <summary>
		/// A drag within one subline uses the base logic, and a point off the header shows the No
		/// cursor. Dropping onto an empty subline targets the right column.
		/// </summary>
		internal override void columnMoving(Point p)
		{
			int srcsubline = m_columns[m_colMoveStart].SubLine;
			_droppedSubline = GetHeaderSubLine(p);
			if (srcsubline == _droppedSubline)
			{
				base.columnMoving(p);
				return;
			}
			else if (_droppedSubline < 0)
			{
				PushCursor(Cursors.No);
				return;
			}
			if (srcsubline < 0)
			{
				return;
			}
			int first = GetNumberOfColsInSubline(_droppedSubline);
			if (first == 0)
			{
				m_colMoveEnd = GetRightCol(false);
				return;
			}
			{
				int i = _droppedSubline;
				int colinsertpoint = GetColumnInsertionPoint(p, i);
				if (colinsertpoint > -1)
				{
					DisplayInsertionPoint(colinsertpoint, p);
					return;
				}
			}
		}

		/// <summary>
		/// Moves the column in the list and gives it _droppedSubline from the last columnMoving
		/// call. If a handler cancels, the move is undone and the old subline restored. A drop at
		/// the same index changes nothing, including the subline.
		/// </summary>
		internal override void columnDropped(object sender, MouseEventArgs e)
		{
			columnDroppedCleanup();

			if (m_owner.Cursor == Cursors.No)
			{
				return;
			}

			if (m_colMoveStart != m_colMoveEnd)
			{
				var movedCol = m_columns[m_colMoveStart];
				ColMoveEventArgs arg = new ColMoveEventArgs(m_colMoveStart, m_colMoveEnd, movedCol);
				m_columns.RemoveAt(m_colMoveStart);
				m_columns.Insert(m_colMoveEnd, movedCol);
				int oldsubline = movedCol.m_subline;
				movedCol.m_subline = _droppedSubline;
				OnSize(false);
				m_owner.NotifyColMove(arg);
				if (arg.Cancel)
				{
					cancelColMove(arg);
					movedCol.m_subline = oldsubline;
					OnSize(false);
				}
				Invalidate();
			}
		}

		/// <summary>
		/// A Merge change moves the merged block's boundary, so sublines are redistributed after
		/// the base handler runs.
		/// </summary>
		protected internal override void OnDisplayColumnChanged(C1DisplayColumn.ColumnChangedEnum what, C1DisplayColumn dc)
		{
			OnSize(false);
			base.OnDisplayColumnChanged(what, dc);
			if (what == C1DisplayColumn.ColumnChangedEnum.Merge)
			{
				InitializeMultiColumns();
			}
			Invalidate();
		}

		/// <summary>
		/// A new column joins the subline of the preceding visible column so that subline's run
		/// stays contiguous.
		/// </summary>
		protected internal override void AddCol(C1DataColumn dc)
		{
			C1DisplayColumn c = this.AddColInternal(dc);
			int pos = this.m_columns.IndexOf(c);
			int prevcol = this.PrevColumn(pos - 1);
			if (prevcol >= 0 && prevcol != pos)
			{
				c.SubLine = this.m_columns[prevcol].SubLine;
			}
		}

		/// <summary>
		/// 1 when there is no owner; otherwise the owning grid's m_linesPerRow.
		/// </summary>
		private int LinesPerRow
		{
			get
			{
				return this.m_owner == null ? 1 : ((C1TrueDBGrid)m_owner).m_linesPerRow;
			}
		}
	}
}
#pragma warning restore 0618

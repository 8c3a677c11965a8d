/*
 * Makes painting, cursor movement and autosizing treat a merged range as one cell. DrawRow paints
 * the visible scrollable columns inside a clip, then the fixed and frozen columns, and calls
 * DrawCell for each. DrawCell finds the cell's merged range, paints it once from its anchor cell
 * and returns the range's last column, so the calling loop skips the columns already covered.
 * AutoSizeCols and AutoSizeRows measure cells through CalculateCellWidth and CalculateCellHeight,
 * which split a merged cell's size evenly over the columns or rows it spans. When merging is off,
 * the overrides hand the work to the base class.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
	public partial class C1FlexGrid
	{
		#region  Events and event handlers
		
		/// <summary>
		/// Plain base painting is used when neither AllowMerging nor AllowMergingFixed asks for
		/// merging. It is also used for the new-row placeholder when that row is not selected.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void DrawRow(PaintEventArgs e, int row)
		{
			if (Cols.Count == 0)
				return;
			if (AllowMerging == AllowMergingEnum.None && (AllowMergingFixed == AllowMergingEnum.None || AllowMergingFixed == AllowMergingEnum.Default))
			{
				base.DrawRow(e, row);
				return;
			}
			if (Rows[row].IsNew && !Selection.ContainsRow(row))
			{
				base.DrawRow(e, row);
				return;
			}
			// Rows past the fixed and frozen band are shifted by the vertical scroll offset. A row
			// whose height comes out as zero or less paints nothing.
			Rectangle rc = this.GridModel.GetCellRect(row, 0);
			int rowFirstUnscrollable = Rows.Fixed + Rows.Frozen;
			if (row >= rowFirstUnscrollable)
				rc.Y += ScrollPosition.Y;
			if (rc.Height <= 0)
				return;
			// While the visible scrollable columns are drawn, painting is kept inside the
			// rectangle from BuildScrollableRectangle. The saved clip is restored and disposed
			// afterwards.
			Region oldClip = e.Graphics.Clip;
			e.Graphics.IntersectClip(BuildScrollableRectangle(1, 0));
			int left = LeftCol, right = RightCol;
			// DrawCell returns the last column of the range it handled, and the loop's increment
			// moves on from there. For example, with columns 3 to 5 merged, DrawCell(row, 3)
			// returns 5 and the next call is for column 6.
			if (left > -1 && right > -1)
				for (int c = left; c <= right; c++)
					c = DrawCell(e, row, c);
			e.Graphics.Clip = oldClip;
			oldClip.Dispose();
			// SkipBrush is cleared while the fixed and frozen columns are drawn, then its saved
			// value is put back for later rows.
			Brush skipBrushSave = SkipBrush;
			if (skipBrushSave != null)
				SkipBrush = null;
			int colFirstUnscrollable = Cols.Fixed + Cols.Frozen;
			// Fixed and frozen columns are drawn after the clip is restored, so they are not
			// limited to the scrollable rectangle.
			for (int c = 0; c < colFirstUnscrollable; c++)
				c = DrawCell(e, row, c);
			SkipBrush = skipBrushSave;
		}

		/// <summary>
		/// Non-merging cells go to the base implementation. The return value is the last column of
		/// the cell's range, which lets callers skip the columns that were just painted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override int DrawCell(PaintEventArgs e, int row, int col)
		{
			if (!MergeCell(row, col))
				return base.DrawCell(e, row, col);
			CellRange rg = GetMergedRange(row, col);
			bool isMerged = !rg.IsSingleCell;
			bool wereNonEmptyRowsOrCols = false;
			// Leading rows and columns with zero display size are trimmed so the range starts at
			// its first shown row and column. The flag records that trimming took place.
			if (rg.r1 < rg.r2)
				while (rg.r1 < rg.r2 && Rows[rg.r1].SizeDisplay == 0)
				{
					rg.r1++;
					wereNonEmptyRowsOrCols = true;
				}
			if (rg.c1 < rg.c2)
				while (rg.c1 < rg.c2 && Cols[rg.c1].SizeDisplay == 0)
				{
					rg.c1++;
					wereNonEmptyRowsOrCols = true;
				}
			// Single-cell painting is used when the trimmed range is one cell and either it was
			// never merged, or it is merged in a mode other than Spill and the Nodes rule for node
			// rows does not apply. Footer rows always use single-cell painting.
			if (rg.IsSingleCell && (!isMerged || isMerged && AllowMerging != AllowMergingEnum.Spill && (!Rows[row].IsNode || AllowMerging != AllowMergingEnum.Nodes)) || Rows[row].IsFooter)
				return base.DrawCell(e, row, col);
			// A range is painted only from its first row. When that row has scrolled above TopRow,
			// the row at TopRow paints it instead. Every other row returns rg.c2 without drawing.
			if (row > rg.r1 && (row > TopRow || row > 0 && row < Rows.Fixed))
				return rg.c2;
			// The same rule applies to columns, using LeftCol and the fixed columns.
			if (col > rg.c1 && (col > LeftCol || col > 0 && col < Cols.Fixed))
				return rg.c2;
			bool mergeV = rg.r2 > rg.r1 ? true : false;
			bool mergeH = rg.c2 > rg.c1 ? true : false;
			// mergeH and mergeV become the clipHorz and clipVert arguments of GetCellRectDisplay,
			// so a range is clipped only in the directions it spans. Nodes and Spill ranges are
			// never clipped horizontally. If rows or columns were trimmed, the untrimmed range is
			// fetched again.
			if (AllowMerging == AllowMergingEnum.Nodes || AllowMerging == AllowMergingEnum.Spill)
			{
				if (wereNonEmptyRowsOrCols)
					rg = GetMergedRange(row, col);
				mergeH = false;
			}
			Rectangle rc1 = base.GetCellRectDisplay(rg.r1, rg.c1, mergeH, mergeV);
			Rectangle rc2 = base.GetCellRectDisplay(rg.r2, rg.c2, mergeH, mergeV);
			// The range's screen rectangle is the union of the display rectangles of its first and
			// last cells.
			Rectangle rc = Rectangle.Union(rc1, rc2);
			Rectangle rcC = ClientRectangle;
			if (rc.Left > rcC.Right)
				return rg.c2;
			// Drawing is skipped for ranges that start right of the client area, lie outside the
			// Graphics clip, have zero size, or are not marked dirty.
			if (!e.Graphics.IsVisible(rc) || rc.Width == 0 || rc.Height == 0 || !IsDirty(rc))
				return rg.c2;
			// Content comes from the anchor cell: the first row, and the last column for a range
			// spilling to the left (its text sits in its right-most column), otherwise the first
			// column.
			row = rg.r1;
			col = rg.Spill == SpillType.ToLeft ? rg.c2 : rg.c1;
			Image img;
			CheckEnum tsChk;
			string s1 = GetDataDisplay(row, col, out img, out tsChk);
			Style style = GetStyleDisplay(row, col);
			int pos = -1;
			// GetSearchDisplay returns the search-highlight text and sets pos to where the match
			// is.
			string s2 = GetSearchDisplay(s1, row, col, out pos);
			DrawCell(e.Graphics, row, col, style, rc, s1, s2, pos, img, tsChk, null);
			DrawFrozenEdges(e.Graphics, rg.r2, rg.c2, rc);
			// A merged cell anchored in fixed or frozen columns is removed from the clip, so
			// drawing later in the same paint cannot cover it.
			if (col < Cols.Fixed + Cols.Frozen)
				e.Graphics.ExcludeClip(rc);
			return rg.c2;
		}

		/// <summary>
		/// Draws a merged range's content once into rcBounds, starting from the range's first
		/// visible row and column. Calls for any other cell of the range return without drawing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds)
		{
			if (!MergeCell(row, col))
			{
				base.DrawCellImage(g, row, col, rcBounds);
				return;
			}
			CellRange rg = GetMergedRange(row, col);
			while (rg.r1 < rg.r2 && !Rows[rg.r1].Visible)
				rg.r1++;
			while (rg.c1 < rg.c2 && !Cols[rg.c1].Visible)
				rg.c1++;
			// Only the call for the range's first visible cell goes on to draw.
			if (rg.r1 < row || rg.c1 < col)
				return;
			Rectangle rc = this.GridModel.GetCellRect(rg.r1, rg.c1);
			if (rg.r2 > rg.r1 || rg.c2 > rg.c1)
				rc = Rectangle.Union(rc, this.GridModel.GetCellRect(rg.r2, rg.c2));
			rc.Intersect(rcBounds);
			if (rc.Width == 0)
				return;
			// In right-to-left layout the rectangle is mirrored within the width of rcBounds.
			if (this.Rtl)
				rc.X = rcBounds.Width - rc.Width - rc.X;
			Image img;
			CheckEnum tsChk;
			// The text comes from the requested cell, while the style comes from the range's first
			// visible cell.
			string s1 = this.GetDataDisplay(row, col, out img, out tsChk);
			Style style = (Style)this.GetStyleDisplay(rg.r1, rg.c1);
			int pos = -1;
			string s2 = this.GetSearchDisplay(s1, row, col, out pos);
			DrawCell(g, rg.r1, rg.c1, style, rc, s1, s2, pos, img, tsChk, null);
		}
		#endregion

		/// <summary>
		/// Before the move, the start point is shifted to the edge of the merged range in the
		/// direction of travel, so the step leaves the range rather than landing on another of its
		/// cells. Only AllowMerging is checked here; AllowMergingFixed is not.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void MoveSelection(MoveCursorEnum move, bool extend)
		{
			if (this._allowMerging == AllowMergingEnum.None)
			{
				base.MoveSelection(move, extend);
				return;
			}
			CellRange rg = this.SelHandler.GetRange();
			// When extending, the selection's far corner is the start point; otherwise its first
			// corner is.
			int r = extend ? rg.r2 : rg.r1;
			int c = extend ? rg.c2 : rg.c1;
			// For example, with the cursor at row 4 inside merged rows 3 to 6, CellDown starts the
			// move from row 6 and CellUp from row 3.
			rg = this.GetMergedRange(r, c);
			switch (move)
			{
				case MoveCursorEnum.CellUp:
					r = rg.r1;
					break;
				case MoveCursorEnum.CellDown:
					r = rg.r2;
					break;
				case MoveCursorEnum.CellPrev:
					c = rg.c1;
					break;
				case MoveCursorEnum.CellLeft:
					c = rg.c1;
					break;
				case MoveCursorEnum.CellRight:
					c = rg.c2;
					break;
				case MoveCursorEnum.CellNext:
					c = rg.c2;
					break;
			}
			this.MoveSelection(move, extend, r, c);
		}

		
		#region ** Autosizing
		
		/// <summary>
		/// Each column is sized from its widest cell, plus extra. With SameSize, maxSize carries
		/// from one column to the next and one common width is applied to every column at the end.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void AutoSizeCols(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
		{
			if (this._allowMerging == AllowMergingEnum.None)
			{
				base.AutoSizeCols(g, row1, col1, row2, col2, extra, flags);
				return;
			}
			bool skipHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
			bool skipMerged = (flags & AutoSizeFlags.IgnoreMerged) != 0;
			bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

			int maxSize = -1;
			for (int c = col1; c <= col2; c++)
			{
				Column col = Cols[c];
				int treeWidth = Tree.TreeWidth(c);
				// With the ButtonBar tree style, the column's starting width is the tree width
				// plus the indent. extra is subtracted because it is added back when the width is
				// set.
				if (treeWidth > 0 && (Tree.Style & TreeStyleFlags.ButtonBar) != 0)
					maxSize = treeWidth + Tree.Indent - extra;
				int sortGlyphWidth = 0;
				if (col.AllowSorting && ShowSortPosition != ShowSortPositionEnum.None)
				{
					// Sort glyphs sit in GlyphRow, or in the last fixed row when GlyphRow is -1.
					// With no fixed rows, no glyph width is reserved.
					int fixedRow = this.Rows.GlyphRow == -1 ? this.Rows.Fixed - 1 : this.Rows.GlyphRow;
					if (fixedRow >= 0)
					{
						CellStyle s = GetCellStyleDisplay(fixedRow, c);
						sortGlyphWidth = Glyphs.GetIconWidth(GlyphEnum.Ascending, s);
					}
				}
				// Editable columns with a ComboList or a DataMap reserve room for a drop-down
				// button, as wide as the system vertical scroll bar.
				int btnWidth = col.AllowEditing && (!string.IsNullOrEmpty(col.ComboList) || col.DataMap != null) ? SystemInformation.VerticalScrollBarWidth : 0;
				int maxRow = -1, maxCol = -1;
				for (int r = row1; r <= row2; r++)
				{
					// Every row is measured with forceGDIP set to true to find the widest cell.
					// Footer rows get no tree indent.
					int sz = CalculateCellWidth(g, true, r, c, Rows[r].IsFooter ? 0 : treeWidth, btnWidth, sortGlyphWidth, skipHidden, skipMerged);
					if (sz > maxSize)
					{
						maxSize = sz;
						maxRow = r;
						maxCol = c;
					}
				}
				// Only the widest cell is measured again, with forceGDIP false, and that result
				// becomes the column's size.
				if (maxRow > -1 && maxCol > -1)
					maxSize = CalculateCellWidth(g, false, maxRow, maxCol, Rows[maxRow].IsFooter ? 0 : treeWidth, btnWidth, sortGlyphWidth, skipHidden, skipMerged);
				// Without SameSize, a column with no measurable content keeps its current width,
				// because maxSize is still -1. maxSize is reset before the next column.
				if (!sameSize && maxSize > -1)
				{
					Cols[c].Width = maxSize + extra;
					maxSize = -1;
				}
			}
			if (sameSize && maxSize > -1)
			{
				for (int c = col1; c <= col2; c++)
					Cols[c].Width = maxSize + extra;
			}
		}
		/// <summary>
		/// Returns -1 when the row is out of range, hidden while skipHidden is set, empty, or part
		/// of a merged range while skipMerged is set. Otherwise it returns the content width plus
		/// the tree indent and either the sort glyph or the button width.
		/// </summary>
		private int CalculateCellWidth(Graphics g, bool forceGDIP, int row, int col, int treeWidth, int btnWidth, int sortGlyphWidth, bool skipHidden, bool skipMerged)
		{
			int rowsCount = Rows.Count;
			if (rowsCount == 0 || row >= rowsCount)
				return -1;
			if (skipHidden && Rows[row].HeightDisplay == 0)
				return -1;
			Image img;
			CheckEnum tsChk;
			string s = GetDataDisplay(row, col, out img, out tsChk);
			Style style = GetStyleDisplay(row, col);
			// Owner drawing, or a CellFormatting handler, can replace the text, image and style
			// before the cell is measured. The handler runs only if owner drawing did not set
			// Handled.
			bool useOwnerDraw = (_drawMode == DrawModeEnum.OwnerDraw) || (GetRenderer() != null);
			if (useOwnerDraw || IsCellFormatting)
			{
				CellStyle cellStyle = new CellStyle(style);
				OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(this, g, row, col, cellStyle, Rectangle.Empty, s, img);
				if (useOwnerDraw) OnOwnerDrawCellInternal(e);
				if (IsCellFormatting && !e.Handled) OnCellFormatting(e);
				s = e.Text;
				img = e.Image;
				style = e.StyleDisplay;
			}
			// A check box image stands in for an empty image, so check box cells still have a
			// width.
			if (img == null && tsChk != CheckEnum.None)
				img = GetCheckImage(tsChk, style);
			if (img == null && (s == null || s.Length == 0))
				return -1;
			int width = style.GetWidth(g, forceGDIP, s, img);
			// When errors are shown, the width of the error icon or glyph is added.
			if (_showErrors && GetErrorInfo(row, col) != null)
			{
				Rectangle rcError = Rectangle.Empty;
				Image imgError = GetC1ErrorProviderIconImage(row, col, ref rcError, false);
				if (imgError == null)
					imgError = AddGlyph(row, col, ref rcError, GlyphEnum.ErrorInfo, false);
				if (imgError != null)
					width += imgError.Width;
			}
			if (MergeCell(row, col))
			{
				CellRange rg = GetMergedRange(row, col);
				if (skipMerged && !rg.IsSingleCell)
					return -1;
				// A merged cell's width is split evenly over the columns it spans, using integer
				// division. For example, 301 px over 3 columns gives 100 per column.
				width /= rg.c2 - rg.c1 + 1;
			}
			// Header rows (row < Rows.Fixed) add the sort glyph width; all other rows add the
			// drop-down button width.
			width += treeWidth;
			width += row < Rows.Fixed ? sortGlyphWidth : btnWidth;
			return width;
		}

		/// <summary>
		/// Works like AutoSizeCols, but for heights: each row takes the tallest cell in the columns
		/// from col1 to col2. Measured sizes that are not above the default row size are written as
		/// -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void AutoSizeRows(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
		{
			if (this._allowMerging == AllowMergingEnum.None)
			{
				base.AutoSizeRows(g, row1, col1, row2, col2, extra, flags);
				return;
			}
			// row2 and col2 are clamped to the last existing row and column.
			if (row2 > Rows.Count - 1) row2 = Rows.Count - 1;
			if (col2 > Cols.Count - 1) col2 = Cols.Count - 1;
			bool skipHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
			bool skipMerged = (flags & AutoSizeFlags.IgnoreMerged) != 0;
			bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

			int maxSize = -1;
			int maxHeight = 0, maxSymbolRight = 0;
			for (int r = row1; r <= row2; r++)
			{
				int maxRow = -1, maxCol = -1;
				if (!sameSize)
				{
					maxHeight = 0;
					maxSymbolRight = 0;
				}
				for (int c = col1; c <= col2; c++)
				{
					int symbolRight;
					int sz = CalculateCellHeight(g, r, c, skipHidden, skipMerged, true, out symbolRight);
					// Cells that return -1 or 0 are ignored. Among equal heights, the larger
					// symbolRight wins. If both are equal, the later column wins.
					if (sz > 0)
					{
						if (sz > maxHeight || (sz == maxHeight && symbolRight > maxSymbolRight))
						{
							maxHeight = sz;
							maxSymbolRight = symbolRight;
							maxRow = r;
							maxCol = c;
						}
						else if (sz == maxHeight && symbolRight == maxSymbolRight)
						{
							maxRow = r;
							maxCol = c;
						}
					}
				}
				// Only the chosen cell is measured again, this time without symbol measuring, to
				// get the final height.
				if (maxRow > -1 && maxCol > -1)
					maxSize = CalculateCellHeight(g, maxRow, maxCol, skipHidden, skipMerged);
				if (!sameSize && maxSize > -1)
				{
					int sz = maxSize + extra;
					// For example, with a default row size of 20, a measured 17 plus extra 2 gives
					// 19, which is written as -1.
					if (sz <= this.Rows.DefaultSizeDisplay)
						sz = -1;
					Rows[r].Height = sz;
					maxSize = -1;
				}
			}
			if (sameSize && maxSize > -1)
			{
				int sz = maxSize + extra;
				if (sz <= this.Rows.DefaultSizeDisplay)
					sz = -1;
				for (int r = row1; r <= row2; r++)
					Rows[r].Height = sz;
			}
		}
		/// <summary>
		/// Measures a cell's height without reporting symbolRight.
		/// </summary>
		private int CalculateCellHeight(Graphics g, int row, int col, bool skipHidden, bool skipMerged)
		{
			int inc;
			return CalculateCellHeight(g, row, col, skipHidden, skipMerged, false, out inc);
		}

		/// <summary>
		/// Uses the same -1 rules as CalculateCellWidth. The text is laid out at the cell's display
		/// width minus the tree indent.
		/// </summary>
		private int CalculateCellHeight(Graphics g, int row, int col, bool skipHidden, bool skipMerged, bool measureSymbol, out int symbolRight)
		{
			symbolRight = 0;
			int colsCount = Cols.Count;
			if (colsCount == 0 || col >= colsCount)
				return -1;
			if (skipHidden && Cols[col].WidthDisplay == 0)
				return -1;
			Image img;
			CheckEnum tsChk;
			string s = GetDataDisplay(row, col, out img, out tsChk);
			Style style = GetStyleDisplay(row, col);
			bool useOwnerDraw = (_drawMode == DrawModeEnum.OwnerDraw) || (GetRenderer() != null);
			if (useOwnerDraw || IsCellFormatting)
			{
				CellStyle cellStyle = new CellStyle(style);
				OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(this, g, row, col, cellStyle, Rectangle.Empty, s, img);
				if (useOwnerDraw) OnOwnerDrawCellInternal(e);
				if (IsCellFormatting && !e.Handled) OnCellFormatting(e);
				s = e.Text;
				img = e.Image;
				style = e.StyleDisplay;
			}
			if (img == null && tsChk != CheckEnum.None)
				img = GetCheckImage(tsChk, style);
			if (img == null && (s == null || s.Length == 0))
				return -1;
			// Footer rows get no tree indent.
			int treeWidth = !Rows[row].IsFooter ? Tree.TreeWidth(col) : 0;
			// For a merged cell, GetCellRectDisplay returns the whole range's rectangle, so text
			// wraps at the range's full width.
			Rectangle rc = GetCellRectDisplay(row, col, false, false);
			int width = rc.Width - treeWidth;
			int height = style.GetHeight(g, width, s, img, measureSymbol, out symbolRight);
			if (MergeCell(row, col))
			{
				CellRange rg = GetMergedRange(row, col);
				if (skipMerged && !rg.IsSingleCell)
					return -1;
				// The height is then split evenly over the rows the range spans, using integer
				// division.
				height /= rg.r2 - rg.r1 + 1;
			}
			return height;
		}

		#endregion
	}
}

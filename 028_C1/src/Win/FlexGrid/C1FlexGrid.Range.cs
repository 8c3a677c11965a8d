/*
 * Keeps the merged-range cache and repainting in step with grid changes and scrolling, and holds
 * the rules that decide whether a cell takes part in merging. OnGridChanged clears _mergeTable,
 * the cache of computed ranges, whenever a change can alter merges. OnScroll marks merged ranges
 * cut by the scroll edge as dirty, so they are repainted as a whole. GetAllowMerging picks the
 * fixed or scrollable mode for a cell. MergeCell, MergeRow and MergeCol turn that mode into
 * per-cell decisions used when ranges are computed. The IsEmpty overloads decide emptiness, and
 * they count images and check boxes as content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
	public partial class C1FlexGrid
	{
		#region ** overrides
		/// <summary>
		/// Structural, layout and repaint changes clear the cache and repaint. The base handler
		/// runs after every case.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void OnGridChanged(object sender, GridChangedEventArgs e)
		{
			switch (e.GridChangedType)
			{
				case GridChangedTypeEnum.GridChanged:
				case GridChangedTypeEnum.LayoutChanged:
				case GridChangedTypeEnum.RepaintGrid:
				case GridChangedTypeEnum.RowMoved:
				case GridChangedTypeEnum.RowAdded:
				case GridChangedTypeEnum.RowRemoved:
				case GridChangedTypeEnum.ColMoved:
				case GridChangedTypeEnum.ColAdded:
				case GridChangedTypeEnum.ColRemoved:
					{
						this._mergeTable.Clear();
						Invalidate();
						break;
					}
				// Style changes clear the cache. Only Spill mode repaints here, since spill ranges
				// depend on alignment and measured width.
				case GridChangedTypeEnum.StyleApplied:
					{
						this._mergeTable.Clear();
						if (AllowMerging == AllowMergingEnum.Spill)
							Invalidate();
						break;
					}
				// Style changes that arrive while _inOwnerDraw is set are ignored.
				case GridChangedTypeEnum.StyleChanged:
					{
						if (_inOwnerDraw) break;
						this._mergeTable.Clear();
						if (this.AllowMerging != AllowMergingEnum.None)
							Invalidate();
						break;
					}
				// The cache is cleared when the mode depends on neighbouring content (Spill,
				// Nodes, Custom), when the change covers the whole grid (negative r1 or c1), or
				// when the changed cell merges.
				case GridChangedTypeEnum.CellChanged:
					if (this.AllowMerging == AllowMergingEnum.Spill ||
						this.AllowMerging == AllowMergingEnum.Nodes ||
						this.AllowMerging == AllowMergingEnum.Custom ||
						e.r1 <= -1 || e.c1 <= -1 ||
						this.MergeCell(e.r1, e.c1))
					{
						this._mergeTable.Clear();
						Invalidate();
					}
					break;
				// An expression editor is attached only if none is attached yet.
				case GridChangedTypeEnum.ExpressionsAllowed:
					if (this.GridModel.ExpressionHelper.ExpressionEditors == null)
						this.GridModel.ExpressionHelper.AttachExpressionEditor();
					break;
				case GridChangedTypeEnum.ExpressionChanged:
					if (e.c1 >= 0)
						this.GridModel.ExpressionHelper.UpdateExpression(this.Cols[e.c1]);
					break;
				case GridChangedTypeEnum.GroupExpressionChanged:
					if (e.c1 >= 0)
						UpdateGroups();
					break;
				// These notifications do not affect merges. Any type not listed falls to the
				// default case, which clears the cache and repaints.
				case GridChangedTypeEnum.RepaintRange: break;
				case GridChangedTypeEnum.Update: break;
				case GridChangedTypeEnum.BeforeCollapse: break;
				case GridChangedTypeEnum.AfterCollapse: break;
				case GridChangedTypeEnum.EnsureVisible: break;
				case GridChangedTypeEnum.Select: break;
				case GridChangedTypeEnum.RowSelected: break;
				case GridChangedTypeEnum.ColSelected: break;
				case GridChangedTypeEnum.BeforeSelChange: break;
				case GridChangedTypeEnum.AfterSelChange: break;
				default:
					this._mergeTable.Clear();
					Invalidate();
					break;
			}

			base.OnGridChanged(sender, e);
		}
		#endregion

		#region ** onscroll event
		/// <summary>
		/// When scrolling uses window copying, merged ranges that cross the edge of the area still
		/// on screen are marked dirty before the base scroll runs, so they are repainted whole.
		/// Detail rows are handled the same way.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void OnScroll(ScrollBars sb)
		{
			if (UseScrollWindow && this.Visible && Rows.Count > 0 && Cols.Count > 0)
			{
				// True when there are both scrollable rows and scrollable columns.
				bool verticallySplitted = Rows.Count > Rows.Fixed && Cols.Count > Cols.Fixed;
				bool haveFixed = Rows.Fixed > 0 || Cols.Fixed > 0;
				// fixed cells are not scrolled/hidden/shown
				bool fixDirtyAllowMerging = this._allowMerging != AllowMergingEnum.None && this._allowMerging != AllowMergingEnum.Default;
				// Fixed cells count only when AllowMergingFixed is set; Default counts only when
				// AllowMerging itself merges. Both kinds of dirtiness also need cached ranges to
				// exist, and either MultiRow or an active mode.
				bool fixDirtyAllowMergingFixed = this._allowMergingFixed != AllowMergingEnum.None &&
					(this._allowMergingFixed != AllowMergingEnum.Default || fixDirtyAllowMerging);
				bool isScrollableMergingDirty = verticallySplitted && (this._mergeTable.Count > 0) && (this.MultiRow.Enabled || fixDirtyAllowMerging);
				bool isUnscrollableMergingDirty = haveFixed && (this._mergeTable.Count > 0) && (this.MultiRow.Enabled || fixDirtyAllowMergingFixed);
				bool isScrollableDetailsRowsDirty = verticallySplitted && this.RowDetailProvider != null;
				if (isScrollableMergingDirty || isUnscrollableMergingDirty || isScrollableDetailsRowsDirty)
				{
					// ScrollableRectangle is used when no scrollable area is visible.
					Rectangle rcScrollable = ScrollableVisibleRectangle;
					if (rcScrollable.IsEmpty)
						rcScrollable = ScrollableRectangle;
					if (isScrollableMergingDirty || isUnscrollableMergingDirty)
					{
						if (sb == ScrollBars.Horizontal || sb == ScrollBars.Both)
						{
							// invalidate merged cells (horizontally) in scrollable area
							int deltaX = LastScrollPosition.X - ScrollPosition.X;
							// The span is narrowed by the scroll distance on one side. For
							// example, a scrollable area from 100 to 500 with deltaX = 30 becomes
							// 100 to 470.
							int l = rcScrollable.Left, r = rcScrollable.Right;
							if (deltaX > 0)
								r -= deltaX;
							else
								l -= deltaX;
							int t = GetRowAt(0, true, false), b = GetRowAt(this.ClientRectangle.Bottom, true, true);
							int lc = GetColAt(l, true), rc = GetColAt(r, true);
							if (t < 0) t = 0;
							if (b < 0) b = this.Rows.Count - 1;
							if (lc < 0) lc = 0;
							if (rc < 0) rc = this.Cols.Count - 1;
							// cellLc and cellRc are the first and last columns that lie fully
							// inside the span. A column that is only partly inside moves the index
							// inward.
							int cellLc = lc, cellRc = rc;
							if (Cols[lc].Left < l - ScrollPosition.X) cellLc++;
							if (Cols[rc].Right > r - ScrollPosition.X) cellRc--;
							// When only scrollable merging is dirty, indices are raised so they
							// stay out of the fixed rows and columns.
							if (!isUnscrollableMergingDirty)
							{
								t = Math.Max(t, Rows.Fixed);
								b = Math.Max(b, Rows.Fixed);
								lc = Math.Max(lc, Cols.Fixed);
								rc = Math.Max(rc, Cols.Fixed);
							}
							else if (!isScrollableMergingDirty)
							{
								int lastFixed = Math.Max(0, Rows.Fixed - 1);
								t = Math.Min(t, lastFixed);
								b = Math.Min(t, lastFixed);
							}
							// Only the edge columns lc and rc can hold ranges that cross the span,
							// so only they are checked in each visible row.
							for (int r2 = t; r2 <= b; r2++)
								if (Rows[r2].IsVisible)
								{
									SetMergedColsDirty(r2, lc, cellLc, cellRc);
									if (rc != lc) SetMergedColsDirty(r2, rc, cellLc, cellRc);
								}
						}
					}
					if (sb == ScrollBars.Vertical || sb == ScrollBars.Both)
					{
						// invalidate merged cells (vertically) in scrollable area
						int deltaY = LastScrollPosition.Y - ScrollPosition.Y;
						// The vertical pass works the same way: the span is narrowed by deltaY,
						// and the rows fully inside it become cellTr and cellBr.
						int t = rcScrollable.Top, b = rcScrollable.Bottom;
						if (deltaY > 0)
							b -= deltaY;
						else
							t -= deltaY;
						int lc = GetColAt(0, true), rc = GetColAt(this.ClientRectangle.Right, true);

						int tr = GetRowAt(t, true, false), br = GetRowAt(b, true, true);
						if (tr < 0) tr = 0;
						if (br < 0) br = this.Rows.Count - 1;
						if (lc < 0) lc = 0;
						if (rc < 0) rc = this.Cols.Count - 1;
						int cellTr = tr, cellBr = br;
						if (Rows[tr].Top < t - ScrollPosition.Y) cellTr++;
						if (Rows[br].Bottom > b - ScrollPosition.Y) cellBr--;

						if (!isUnscrollableMergingDirty)
						{
							tr = Math.Max(tr, Rows.Fixed);
							br = Math.Max(br, Rows.Fixed);
							lc = Math.Max(lc, Cols.Fixed);
							rc = Math.Max(rc, Cols.Fixed);
						}
						else if (!isScrollableMergingDirty && !isScrollableDetailsRowsDirty)
						{
							int lastFixed = Math.Max(0, Rows.Fixed - 1), lastFixedC = Math.Max(0, Cols.Fixed - 1);
							tr = Math.Min(tr, lastFixed);
							br = Math.Min(tr, lastFixed);
							lc = Math.Min(lc, lastFixedC);
							rc = Math.Min(rc, lastFixedC);
						}

						if (isScrollableMergingDirty || isUnscrollableMergingDirty)
						{
							for (int c2 = lc; c2 <= rc; c2++)
								if (Cols[c2].IsVisible)
								{
									SetMergedRowsDirty(tr, c2, cellTr, cellBr);
									if (br != tr) SetMergedRowsDirty(br, c2, cellTr, cellBr);
								}
						}

						if (isScrollableDetailsRowsDirty)
						{
							// Here the band is widened by deltaY, not narrowed, so detail rows
							// entering or leaving the view are covered.
							t = rcScrollable.Top;
							b = rcScrollable.Bottom;
							if (deltaY > 0)
								t -= deltaY;
							else
								b -= deltaY;
							tr = Math.Max(GetRowAt(t, true, false), Rows.Fixed);
							br = Math.Min(GetRowAt(b, true, true), Rows.Count - 1);
							for (int r2 = tr; r2 <= br; r2++)
							{
								Row row = Rows[r2];
								if (row.IsVisible && row is DetailRow)
								{
									// Each visible detail row is marked dirty at its rectangle
									// shifted by deltaY in both directions.
									var rect = Rectangle.Union(GetCellRectDisplay(r2, lc), GetCellRectDisplay(r2, rc));
									var rectDirty = rect;
									rectDirty.Offset(0, deltaY);
									SetDirty(rectDirty);
									rectDirty = rect;
									rectDirty.Offset(0, -deltaY);
									SetDirty(rectDirty);
								}
							}
						}
					}
				}
			}
			base.OnScroll(sb);
		}

		/// <summary>
		/// Invalidates the range when it spans more than one row and reaches above lastTopRow or
		/// below lastBottomRow. For example, rows 8 to 12 with lastTopRow 10 are invalidated.
		/// </summary>
		private void SetMergedRowsDirty(int row, int col, int lastTopRow, int lastBottomRow)
		{
			CellRange rgMerged = GetMergedRange(row, col);
			if (rgMerged.r1 != rgMerged.r2 && rgMerged.IsValid)
				if (rgMerged.r1 < lastTopRow || rgMerged.r2 > lastBottomRow)
					Invalidate(rgMerged);
		}

		/// <summary>
		/// Does the same for ranges spanning columns, using lastLeftCol and lastRightCol.
		/// </summary>
		private void SetMergedColsDirty(int row, int col, int lastLeftCol, int lastRightCol)
		{
			CellRange rgMerged = GetMergedRange(row, col);
			if (rgMerged.c1 != rgMerged.c2 && rgMerged.IsValid)
				if (rgMerged.c1 < lastLeftCol || rgMerged.c2 > lastRightCol)
					Invalidate(rgMerged);
		}
		#endregion

		/// <summary>
		/// Fixed cells use AllowMergingFixed unless it is Default, in which case they follow
		/// AllowMerging like scrollable cells.
		/// </summary>
		AllowMergingEnum GetAllowMerging(int row, int col)
		{
			if (!this.IsCellFixed(row, col) || _allowMergingFixed == AllowMergingEnum.Default)
			{
				return this._allowMerging;
			}
			return this._allowMergingFixed;
		}

		/// <summary>
		/// Checks only the modes at the range's two corner cells.
		/// </summary>
		bool ContainsMergedCells(CellRange rg)
		{
			return GetAllowMerging(rg.r1, rg.c1) != AllowMergingEnum.None
				|| GetAllowMerging(rg.r2, rg.c2) != AllowMergingEnum.None;
		}

		/// <summary>
		/// Decides whether a cell may merge with the cells above and below it. Spill and Nodes
		/// never do, Custom always does, and other modes follow the column's AllowMerging.
		/// </summary>
		private bool MergeCol(int row, int col)
		{
			AllowMergingEnum am = this.GetAllowMerging(row, col);
			switch (am)
			{
				case AllowMergingEnum.Spill:
				case AllowMergingEnum.Nodes:
					return false;
				case AllowMergingEnum.Custom:
					return true;
			}

			if (!this.Cols[col].AllowMerging)
			{
				return false;
			}

			// With RestrictCols, a column past the first scrollable one merges only if the column
			// to its left does. This is checked recursively down to column Cols.Fixed.
			if (col > this.Cols.Fixed && RestrictCols(row, col))
				if (!MergeCol(row, col - 1))
					return false;

			return true;
		}

		/// <summary>
		/// Decides whether a cell may merge with the cells beside it. Spill and Custom always can;
		/// Nodes allows node rows and rows with AllowMerging set.
		/// </summary>
		private bool MergeRow(int row, int col)
		{
			switch (GetAllowMerging(row, col))
			{
				case AllowMergingEnum.Spill:
				case AllowMergingEnum.Custom:
					return true;
				case AllowMergingEnum.Nodes:
					return this.Rows[row].IsNode || this.Rows[row].AllowMerging;
			}
			return this.Rows[row].AllowMerging;
		}

		/// <summary>
		/// The MultiRow helper is asked first. After that, the mode decides: Nodes counts only node
		/// rows, and the remaining modes need the row or the column to allow merging.
		/// </summary>
		private bool MergeCell(int row, int col)
		{
			if (this.GridModel.MultiRowHelper.IsMergingAllowed(row, col))
				return true;

			switch (GetAllowMerging(row, col))
			{
				case AllowMergingEnum.None:
					return false;
				case AllowMergingEnum.Spill:
					return true;
				case AllowMergingEnum.Nodes:
					return Rows[row].IsNode;
				case AllowMergingEnum.Custom:
					return true;
			}
			return Rows[row].AllowMerging || Cols[col].AllowMerging;
		}

		/// <summary>
		/// Decides whether the cell at (row, col) holds a value equal to data, so it can join the
		/// range.
		/// </summary>
		private bool MergeCell(int row, int col, object data)
		{
			object orig = GetData(row, col);
			// A custom comparer decides alone: a result of zero means the cells merge.
			if (this.GridModel._customComparer != null)
				return this.GridModel._customComparer.Compare(orig, data) == 0;
			// An empty cell never matches. Values of different runtime types never match; for
			// example, int 5 does not merge with long 5.
			if (IsEmpty(orig, row, col) || GetType(data) != GetType(orig))
				return false;
			if (data is IComparable && orig != null)
				return ((IComparable)data).CompareTo(orig) == 0;
			return object.Equals(data, orig);
		}
		/// <summary>
		/// Returns null for a null value, so a null only matches another null in the type check.
		/// </summary>
		private Type GetType(object o)
		{
			if (o == null)
				return null;
			return o.GetType();
		}

		/// <summary>
		/// RestrictRows and RestrictCols report whether the cell's mode limits merging by the
		/// neighbouring row or column.
		/// </summary>
		private bool RestrictRows(int row, int col)
		{
			AllowMergingEnum am = GetAllowMerging(row, col);
			if (am == AllowMergingEnum.RestrictRows || am == AllowMergingEnum.RestrictAll)
				return true;
			return false;
		}

		private bool RestrictCols(int row, int col)
		{
			AllowMergingEnum am = GetAllowMerging(row, col);
			if (am == AllowMergingEnum.RestrictCols || am == AllowMergingEnum.RestrictAll)
				return true;
			return false;
		}

		/// <summary>
		/// Reports whether any cell of the merged range is selected and whether any holds the
		/// cursor. The scan stops as soon as both are found.
		/// </summary>
		private void ScanRange(int row, int col, out bool highlight, out bool cursor)
		{
			highlight = false;
			cursor = false;
			CellRange rg = GetMergedRange(row, col);
			for (row = rg.r1; row <= rg.r2; row++)
			{
				for (col = rg.c1; col <= rg.c2; col++)
				{
					if (this.GridModel.IsCellSelected(row, col))
						highlight = true;
					if (this.GridModel.IsCellCursor(row, col))
						cursor = true;
					if (highlight && cursor)
						break;
				}
				if (highlight && cursor)
					break;
			}
		}

		/// <summary>
		/// null, DBNull and the empty string count as empty.
		/// </summary>
		private bool IsEmpty(object o)
		{
			if (o == null || o == System.DBNull.Value)
				return true;
			if (o is string && ((string)o).Length == 0)
				return true;
			return false;
		}
		private bool IsEmpty(int row, int col)
		{
			object o = GetData(row, col);
			return IsEmpty(o, row, col);
		}
		/// <summary>
		/// A cell with no value still counts as content when it shows an image or a check box.
		/// </summary>
		private bool IsEmpty(object o, int row, int col)
		{
			if (!IsEmpty(o))
				return false;
			if (GetCellImage(row, col) != null)
				return false;
			if (IsCellCheckBox(row, col))
				return false;
			return true;
		}
	}
}

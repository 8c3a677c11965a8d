/*
 * Exposes one grid cell to Windows Forms accessibility clients. It derives the cell's name, role,
 * state, value and default action from the grid, which it reaches through the row object passed in
 * at construction. Role comes from whether the row index falls inside the fixed rows (column
 * header) or the column index inside the fixed columns (row header). DefaultAction,
 * DoDefaultAction and Select each branch on that role. Neighbouring cells come from the grid-level
 * accessible object by index offsets, and a tree-button child is created on demand when the grid's
 * tree reports one for this cell.
 */
#pragma warning disable 436

using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// The indices are stored unchecked and are raw grid indices that include fixed rows and
	/// columns, so members that index the collections check them against the grid's current counts
	/// first.
	/// </summary>
	internal class CellAccessibleObject : AccessibleObject
	{
		/// <summary>
		/// Supplies Grid, and through its own Parent the grid-level object that navigation asks for
		/// neighbouring cells.
		/// </summary>
		private RowAccessibleObject _parent;

		private int _rowIndex;

		private int _columnIndex;

		internal CellAccessibleObject(RowAccessibleObject parent, int rowIndex, int columnIndex)
		{
			_parent = parent;
			_rowIndex = rowIndex;
			_columnIndex = columnIndex;
		}

		public override AccessibleObject Parent
		{
			get { return _parent; }
		}

		/// <summary>
		/// For example, column 2 named "Price" at row 5 gives "Price Row 5"; an unnamed or
		/// out-of-range column gives "Column 2 Row 5".
		/// </summary>
		public override String Name
		{
			get
			{
				// Make sure the row and the column exist.
				String r = String.Format("Column {0} Row {1}",_columnIndex,_rowIndex);

				ColumnCollection cols = Grid?.Cols;
				if (cols == null)
					return r;
				if (_columnIndex < 0 || cols.Count <= _columnIndex)
					return r;

				String t = cols[_columnIndex].Name;
				if (!String.IsNullOrEmpty(t))
					r = String.Format("{0} Row {1}", t, _rowIndex);
				return r;
			}
		}

		/// <summary>
		/// The row test runs first, so with one fixed row and one fixed column, cell (0,0) and cell
		/// (0,3) are ColumnHeader, (4,0) is RowHeader and (4,3) is Cell. A missing grid or an
		/// out-of-range row yields Default.
		/// </summary>
		public override AccessibleRole Role
		{
			get
			{              
				RowCollection rows = Grid?.Rows;
				if (rows == null)
					return AccessibleRole.Default;
				if (_rowIndex < 0 || rows.Count <= _rowIndex)
					return AccessibleRole.Default;
				// Rows below Fixed are header rows, so a cell in a fixed row reports ColumnHeader;
				// a cell of a scrollable row in a fixed column reports RowHeader.
				if (_rowIndex < rows.Fixed)
					return AccessibleRole.ColumnHeader;
				ColumnCollection cols = Grid?.Cols;
				if (cols != null && _columnIndex >= 0 && _columnIndex < cols.Fixed)
					return AccessibleRole.RowHeader;
				else
					return AccessibleRole.Cell;
			}
		}

		/// <summary>
		/// Only plain cells get Selectable and Focusable. Focused needs both grid focus and the
		/// cursor on this cell. Selected holds if the whole row, the whole column or the selection
		/// range covers the cell. Invisible is added for header cells too.
		/// </summary>
		public override AccessibleStates State
		{
			get
			{
				// Start with the default.
				AccessibleStates r = AccessibleStates.Default;
				C1FlexGridBase parentGrid = Grid;

				if (parentGrid == null)
					return r;
				RowCollection rows = parentGrid.Rows;
				if (rows == null)
					return r;
				if (_rowIndex < 0 || rows.Count <= _rowIndex)
					return r;
				ColumnCollection cols = parentGrid.Cols;
				if (cols == null)
					return r;
				if (_columnIndex < 0 || cols.Count <= _columnIndex)
					return r;

				// Build the state.
				if (Role == AccessibleRole.Cell)
				{
                    r |= AccessibleStates.Selectable | AccessibleStates.Focusable;
					if(parentGrid.Focused && _rowIndex == parentGrid.Row && _columnIndex == parentGrid.Col)
                        r |= AccessibleStates.Focused;
					if (rows[_rowIndex].Selected || cols[_columnIndex].Selected || parentGrid.Selection.Contains(_rowIndex, _columnIndex) ) 
						r |= AccessibleStates.Selected;
				}
				if (rows[_rowIndex].Visible == false || cols[_columnIndex].Visible == false)
					r |= AccessibleStates.Invisible;
				return r;
			}
		}


		/// <summary>
		/// The cell has at most one child, and it has that child only when the grid's tree reports
		/// a tree button at this row and column.
		/// </summary>
		public override int GetChildCount()
		{
			if (!HasTreeButton)
				return 0;
			else
				return 1;
		}

		/// <summary>
		/// Index 0 builds a new tree-button object on each call, and any other index falls back to
		/// the base implementation.
		/// </summary>
		public override AccessibleObject GetChild(int index)
		{
			if (index == 0 && HasTreeButton)
			{
				return GetTreeButton();
			}
			return base.GetChild(index);
		}

		/// <summary>
		/// The indices are not range-checked here; the grid's display rectangle for the cell is
		/// converted from client to screen coordinates.
		/// </summary>
		public override Rectangle Bounds
		{
			get
			{
				C1FlexGridBase parentGrid = Grid;
				if (parentGrid == null)
					return Rectangle.Empty;
				var r = parentGrid.GetCellRectDisplay(_rowIndex, _columnIndex);
				return parentGrid.RectangleToScreen(r);
			}
		}

		/// <summary>
		/// Reads the grid's formatted display text, not the raw cell data.
		/// </summary>
		public override string Value
		{
			get
			{
				C1FlexGridBase parentGrid = Grid;
				if (parentGrid == null)
					return null;
				return parentGrid.GetDataDisplay(_rowIndex, _columnIndex);
			}
			// The string goes to SetData with its last argument set to true; no editing permission
			// is checked here.
			set
			{
				C1FlexGridBase parentGrid = Grid;
				if (parentGrid == null)
					return;
				parentGrid.SetData(_rowIndex, _columnIndex, value, true);
			}
		}

		/// <summary>
		/// A plain cell reports "Edit" only when the grid, the row and the column all allow
		/// editing. A column header reports sorting when both the grid and the column allow it, and
		/// otherwise reports selection in column-oriented modes. A row header reports selection in
		/// row-oriented modes. Every other case returns the base text.
		/// </summary>
		public override String DefaultAction
		{
			get
			{
				switch (Role)
				{
					case AccessibleRole.Cell:
						C1FlexGridBase parentGrid = Grid;
						if (parentGrid == null)
							return base.DefaultAction;
						if (!parentGrid.AllowEditing)
							return base.DefaultAction;
						RowCollection rows = parentGrid.Rows;
						if (rows == null)
							return base.DefaultAction;
						// Role has already confirmed the row, and the column index is checked
						// below before its indexer runs.
						Row rw = rows[_rowIndex];
						if (rw == null)
							return base.DefaultAction;
						ColumnCollection cols = parentGrid.Cols;
						if (cols == null)
							return base.DefaultAction;
						if (_columnIndex < 0 || cols.Count <= _columnIndex)
							return base.DefaultAction;
						Column cl = cols[_columnIndex];
						if (cl == null)
							return base.DefaultAction;
						if (!rw.AllowEditing || !cl.AllowEditing)
							return base.DefaultAction;
						return "Edit";
					case AccessibleRole.ColumnHeader:
						{
							C1FlexGridBase grid = Grid;
							if (grid == null)
								return base.DefaultAction;
							ColumnCollection cls = grid.Cols;
							if (cls == null)
								return base.DefaultAction;
							if (_columnIndex < 0 || cls.Count <= _columnIndex)
								return base.DefaultAction;
							Column col = cls[_columnIndex];
							if (col == null)
								return base.DefaultAction;
							if (grid.AllowSorting != AllowSortingEnum.None && col.AllowSorting)
								return "Press to sort the column.";
							// Reached only when sorting is unavailable; selection modes not listed
							// break out to the base text.
							switch (this.Grid.SelectionMode)
							{
								case SelectionModeEnum.Default:
								case SelectionModeEnum.Column:
								case SelectionModeEnum.ColumnRange:
									return "Press to select the column.";
							}
						}
						break;
					case AccessibleRole.RowHeader:
						{
							C1FlexGridBase grid = Grid;
							if (grid == null)
								return base.DefaultAction;
							switch (this.Grid.SelectionMode)
							{
								case SelectionModeEnum.Default:
								case SelectionModeEnum.Row:
								case SelectionModeEnum.RowRange:
								case SelectionModeEnum.ListBox:
									return "Press to select the row.";
							}
						}
						break;
				}
				return base.DefaultAction;
			}
		}

		/// <summary>
		/// Follows the same branches as DefaultAction. A plain cell, however, is gated by
		/// CanStartEdit rather than by the AllowEditing flags, and when sorting is allowed a column
		/// header sorts instead of selecting.
		/// </summary>
		public override void DoDefaultAction()
		{
			switch (Role)
			{
				case AccessibleRole.Cell:
					C1FlexGridBase cellGrid = Grid;
					if (cellGrid == null)
						return;
					if (!cellGrid.CanStartEdit(_rowIndex, _columnIndex))
						break;
					cellGrid.StartEditing(_rowIndex, _columnIndex);
					break;
				case AccessibleRole.ColumnHeader:
					{
						C1FlexGridBase grid = Grid;
						if (grid == null)
							return;
						ColumnCollection cls = grid.Cols;
						if (cls == null)
							return;
						if (_columnIndex < 0 || cls.Count <= _columnIndex)
							return;
						Column col = cls[_columnIndex];
						if (col == null)
							return;
						if (grid.AllowSorting != AllowSortingEnum.None && col.AllowSorting)
						{
							grid.MouseSort(_columnIndex);
							return;
						}
						switch (this.Grid.SelectionMode)
						{
							case SelectionModeEnum.Default:
							case SelectionModeEnum.Column:
							case SelectionModeEnum.ColumnRange:
								col.Selected = true;
								break;
						}
					}
					break;
				case AccessibleRole.RowHeader:
					{
						C1FlexGridBase grid = Grid;
						if (grid == null)
							return;
						RowCollection rws = grid.Rows;
						if (rws == null)
							return;
						// The row is indexed without a range check because Role only returns
						// RowHeader for a row that is inside the collection.
						Row rw = rws[_rowIndex];
						if (rw == null)
							return;

						switch (this.Grid.SelectionMode)
						{
							case SelectionModeEnum.Default:
							case SelectionModeEnum.Row:
							case SelectionModeEnum.RowRange:
							case SelectionModeEnum.ListBox:
								rw.Selected = true;
								break;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Here "selected" means the grid's current cell (Row and Col); this returns the cell
		/// itself or null, and ignores the selection range that State consults.
		/// </summary>
		public override AccessibleObject GetSelected()
		{
			return GetSelectedCell();
		}

		/// <summary>
		/// Same as GetSelected, but it also requires the grid to hold keyboard focus.
		/// </summary>
		public override AccessibleObject GetFocused()
		{
			return GetFocusedCell();
		}

		/// <summary>
		/// Previous and Left are treated alike, as are Next and Right. Each direction is a one-step
		/// index offset with no wrap to another row, and whether an edge yields a neighbour is
		/// decided by the grid-level GetCell.
		/// </summary>
		public override AccessibleObject Navigate(AccessibleNavigation navDir)
		{
			switch (navDir)
			{
				case AccessibleNavigation.Previous:
				case AccessibleNavigation.Left:
					return GetPreviousCell();
				case AccessibleNavigation.Next:
				case AccessibleNavigation.Right:
					return GetNextCell();
				case AccessibleNavigation.Up:
					return GetUpperCell();
				case AccessibleNavigation.Down:
					return GetLowerCell();
			}
			return null;
		}

		/// <summary>
		/// The flag checks run in sequence and can combine. TakeFocus together with ExtendSelection
		/// first moves the cursor to this cell and then moves the selection end to the same cell.
		/// RemoveSelection runs last and sets Row to -1 after any earlier step.
		/// </summary>
		public override void Select(AccessibleSelection flags)
		{
			switch (Role)
			{
				case AccessibleRole.Cell:
					C1FlexGridBase gv = Grid;
					if (gv == null)
						return;
					// If we are getting focused, we set the current cell.
					if ((flags & AccessibleSelection.TakeFocus) != 0 || (flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.AddSelection) != 0)
					{
						gv.Row = _rowIndex;
						gv.Col = _columnIndex;
					}
					// If we are extending the selection, we move the selection end.
					if ((flags & AccessibleSelection.ExtendSelection) != 0)
					{
						gv.RowSel = _rowIndex;
						gv.ColSel = _columnIndex;
					}
					// If we are removing the selection, we move the current cell out.
					if ((flags & AccessibleSelection.RemoveSelection) != 0)
					{
						gv.Row = -1;
					}
					break;
				case AccessibleRole.ColumnHeader:
					C1FlexGridBase grid = Grid;
					if (grid == null)
						return;
					SelectionModeEnum colMode = grid.SelectionMode;
					switch (colMode)
					{
						case SelectionModeEnum.Default:
						case SelectionModeEnum.Column:
						case SelectionModeEnum.ColumnRange:
							break;
						default:
							return;
					}
					ColumnCollection cols = grid.Cols;
					if (cols == null)
						return;
					if (_columnIndex < 0 || cols.Count <= _columnIndex)
						return;
					Column col = cols[_columnIndex];
					if (col == null)
						return;
					// If we are selecting, we select the column only
					if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0 || (flags & AccessibleSelection.TakeSelection) != 0)
					{
						col.Selected = true;
                    }
					// If we are extending the selection, we select all columns contiguous to the current one.
					if ((flags & AccessibleSelection.ExtendSelection) != 0 && colMode != SelectionModeEnum.Column)
					{
						// The range spans from the cursor's column to this header's column. For
						// example, with the cursor in column 2 and this header at column 5, the
						// loop selects columns 2 through 5. Column mode skips this and selects
						// only the single column.
						CellRange range = grid.GetCellRange(0, grid.Col, 0, _columnIndex);
						for (int i = range.LeftCol; i <= range.RightCol; i++)
							cols[i].Selected = true;
					}
					// If we are removing, we unselect only the column.
					if ((flags & AccessibleSelection.RemoveSelection) != 0)
					{
						col.Selected = false;
					}
					// If we are getting focus, then we set the current cell to this but in the same row as the current.
					if ((flags & AccessibleSelection.TakeFocus) != 0)
						grid.Col = _columnIndex;
					break;
				case AccessibleRole.RowHeader:
					C1FlexGridBase g = Grid;
					if (g == null)
						return;
					SelectionModeEnum selMode = g.SelectionMode;
					switch (selMode)
					{
						case SelectionModeEnum.Default:
						case SelectionModeEnum.Row:
						case SelectionModeEnum.RowRange:
						case SelectionModeEnum.ListBox:
							break;
						default:
							return;
					}
					RowCollection rows = g.Rows;
					if (rows == null)
						return;
					Row row = rows[_rowIndex];
					if (row == null)
						return;
					// If we are selecting, we select the row
					if ((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0 || (flags & AccessibleSelection.TakeSelection) != 0)
					{
						row.Selected = true;
                    }
					// If we are extending, we select all the rows contiguous to the current one
					if ((flags & AccessibleSelection.ExtendSelection) != 0 && selMode != SelectionModeEnum.Row)
					{
						// Rows are handled the same way as columns, but Row mode is excluded so
						// that it keeps a single selected row.
						CellRange range = g.GetCellRange(g.Row, 0, _rowIndex, 0);
						for (int i = range.TopRow; i <= range.BottomRow; i++)
							rows[i].Selected = true;
					}
					// If we are removing, we unselect the row
					if ((flags & AccessibleSelection.RemoveSelection) != 0)
					{
						row.Selected = false;
					}
					// If we are getting focus, then we set the current cell to this but in the same column as the current.
					if ((flags & AccessibleSelection.TakeFocus) != 0)
						g.Row = _rowIndex;
					break;
			}
		}

		/// <summary>
		/// Null when there is no parent row; every member then falls back to a neutral result.
		/// </summary>
		internal C1FlexGridBase Grid
		{
			get { return _parent?.Grid; }
		}

		/// <summary>
		/// Null unless the row's parent is a GridAccessibleObject; in that case all navigation
		/// returns null.
		/// </summary>
		private GridAccessibleObject GridAccessibilityObject
		{
			get { return _parent?.Parent as GridAccessibleObject; }
		}

		/// <summary>
		/// A fresh object is built on each call, so separate calls never return the same instance.
		/// </summary>
		internal TreeButtonAccessibleObject GetTreeButton()
		{
			return new TreeButtonAccessibleObject(this, this._rowIndex, this._columnIndex);
		}

		private CellAccessibleObject GetCell(int rowIndex, int columnIndex)
		{
			return GridAccessibilityObject?.GetCell(rowIndex, columnIndex);
		}

		private CellAccessibleObject GetPreviousCell()
		{
			return GetCell(_rowIndex, _columnIndex - 1);
		}

		private CellAccessibleObject GetNextCell()
		{
			return GetCell(_rowIndex, _columnIndex + 1);
		}

		private CellAccessibleObject GetUpperCell()
		{
			return GetCell(_rowIndex - 1, _columnIndex);
		}

		private CellAccessibleObject GetLowerCell()
		{
			return GetCell(_rowIndex + 1, _columnIndex);
		}

		private CellAccessibleObject GetSelectedCell()
		{
			C1FlexGridBase grid = Grid;
			if (grid == null)
				return null;

			if (grid.Row != _rowIndex || grid.Col != _columnIndex)
				return null;
			return this;
		}

		private CellAccessibleObject GetFocusedCell()
		{
			C1FlexGridBase grid = Grid;
			if (grid == null)
				return null;
			if (!grid.Focused)
				return null;
			return GetSelectedCell();
		}

		/// <summary>
		/// Null tree means no button; otherwise the grid's tree decides per cell.
		/// </summary>
		private bool HasTreeButton
		{
			get
			{
				GridTree tree = Grid?.Tree;
				if (tree == null)
					return false;
				return tree.HasCellTreeButton(_rowIndex, _columnIndex);
			}
		}
	}
}

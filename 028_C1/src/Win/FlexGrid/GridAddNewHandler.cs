using System;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.FlexGrid.Util;

namespace C1.Win.FlexGrid
{
	// handling of AddNew pseudo-row
	internal class GridAddNewHandler
	{
		/// <summary>
		/// Tracks the placeholder row kept at the bottom of the grid; _newIndex is its index in the
		/// row list, or -1 while there is none.
		/// </summary>
		internal GridModel _grid;
		internal bool _allowAddNew;
		internal bool _allowDelete;
		internal bool _newRowIsEmpty;
		internal bool _adding;		// avoid recursion
		// editing the AddNew row
		internal bool _editing;
		internal bool _keepEditing;
		internal int _newIndex;
		internal int _editingRow;	// due to CellRanges, the row active for editing can be diferrent from Grid.Row
		int _editingCol;
		internal bool _currentRowIsNew;

        internal GridAddNewHandler(GridModel grid)
		{
			_grid = grid;
			_newIndex = -1;
			_editingRow = -1;
			_editingCol = -1;
		}

		// allow adding
		internal bool AllowAddNew
		{
			get { return _allowAddNew; }
			set
			{
				_allowAddNew = value;
				UpdateAddRow();
			}
		}

		// allow deleting
		internal bool AllowDelete
		{
			get { return _allowDelete; }
			set { _allowDelete = value; }
		}

		// check if we can apply AllowAddNew
		internal bool GetAllowAddNew()
		{
			if (!_allowAddNew)
				return false; // the setting that makes it allowed
			if (_grid.IsDataBound())
			{
				IBindingList listAsIBL = _grid.DataSource._bindingList;	// DataController is resposible for managing binding issues
				if (listAsIBL == null || !listAsIBL.AllowNew)
					return false;
			}
			return true;
		}

		// check if we can apply AllowDelete
		internal bool GetAllowDelete()
		{
			if (!_allowDelete)
				return false; // the setting that makes it allowed
			if (_grid.IsDataBound())
			{
                IBindingList listAsIBL = _grid.DataSource._bindingList;	// DataController is resposible for managing binding issues
				if (listAsIBL == null || !listAsIBL.AllowRemove)
					return false;
			}
			return true;
		}

		// Check the AddNew row: add it when there is data source, remove when otherwise.
		// Returns whether there's an AddNew row in the grid after we are done.
		internal bool UpdateAddRow()
		{
			// Cleared first so that every early return leaves no placeholder index recorded.
			_newIndex = -1;
			RowCollection rows = _grid._rows;
			if (rows == null)
			{
				return false;
			}
			if (_grid.View.GetDesignMode() || _grid.View.Initializing)
				return false; // skip our work till data binding finishes
			bool doAdd = GetAllowAddNew();
			if (_adding) 
			{
				return false;
			}
			// Set before rows are touched so that UpdateAddRow, TryAddNew or TryRemoveNew, if
			// re-entered while the placeholder is inserted or removed, return at once.
			_adding = true;

			Row lastRow = rows.GetLastRow();
			// The placeholder is recognised only as a last row carrying IsNew; an empty collection
			// counts as having none.
			bool hasNewRowInGrid = lastRow != null ? lastRow.IsNew : false;
			
			if (doAdd)
			{
				// we want it, but don't have it
				if (!hasNewRowInGrid)
				{
					// insert the AddNew row
					Row newRow = rows.InsertInternal(rows.Count, false, RowColFlags.WasAdded, 0);
					newRow.Style = _grid._styles[CellStyleEnum.NewRow];
				}
				// set index
				_newIndex = rows.List.IndexOf(rows.GetLastRow());
			}
			// Never runs together with the insert branch, so at most one insert or one removal
			// happens per call.
			if (hasNewRowInGrid && !doAdd)
			{
				// we have it, but don't want it
				rows.RemoveInternal(rows.Count - 1, false, false);
				_newIndex = -1;
			}
			_adding = false;
			// Returns the permission, not whether a row was inserted now; true also when the
			// placeholder was already there.
			return doAdd;
		}

		// OnKeyDown: handle  Delete and Escape keys. returns whether to skip the rest of the event processing
		internal bool OnKeyDown(C1FlexGridBase view, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape && !e.Handled)
			{
				if (HandleEscapeKey(view))
					return true;
			}
			else if (e.KeyCode == Keys.Delete && GetAllowDelete() && !e.Handled)
			{
				// delete the selection on keydown, not keypress: keypress is not seen by .Net if grid is empty!
				int oldCount = view.Rows.Count;
				// One BeginUpdate/EndUpdate pair around all removals gives a single repaint, and
				// the finally block resumes painting even if a handler throws.
				try
				{
					view.BeginUpdate();
					if (view.SelectionMode == SelectionModeEnum.ListBox)
					{
						// remove blocks of non-contiguous selected rows
						foreach (Row rowSel in view.Rows.Selected)
						{
							// Each row passes through BeforeDeleteRow, and a Cancel there keeps
							// that row.
							RowColEventArgs ee = new RowColEventArgs(rowSel.Index, -1);
							view.OnBeforeDeleteRow(ee);
							if (!ee.Cancel) view.Rows.Remove(ee.Row);
						}
					}
					else
					{
						CellRange rg = view.Selection;
						// A block counts as whole rows when it spans from the first scrollable
						// column to the last, or when the selection mode selects rows anyway.
						bool fullRowsSelected =
							(rg.c1 == view.Cols.Fixed && rg.c2 == view.Cols.Count - 1) ||
							view.SelectionMode == SelectionModeEnum.Row ||
							view.SelectionMode == SelectionModeEnum.RowRange;
						RowCollection rc = view.Rows;
						// A block that reaches into the fixed rows deletes nothing.
						if (rg.r1 >= rc.Fixed && fullRowsSelected)
						{
							// Bottom to top, so removing row i leaves the indexes still to visit
							// unchanged; the Count check skips indexes past the current end.
							for (int i = rg.r2; i >= rg.r1; i--)
							{
								if (i < rc.Count)
								{
									RowColEventArgs ee = new RowColEventArgs(i, -1);
									view.OnBeforeDeleteRow(ee);
									if (!ee.Cancel) rc.Remove(ee.Row);
								}
							}
						}
					}
				}
				finally
				{
					view.EndUpdate(); // force painting
				}
				// prevent any other handling of this keystroke
				if (view.Rows.Count != oldCount) view.OnAfterDeleteRow(new RowColEventArgs(-1, -1));
				// The key is reported handled even when every deletion was cancelled;
				// AfterDeleteRow fires once, with -1 indexes, and only if the count changed.
				return true;
			}
			return false;
		}


		#region Row editing, MoveCurrentTo()


		/// <summary>
		/// Records the cell without running the AddNew logic; clearing _editing makes the next
		/// ActivateEditor run it.
		/// </summary>
		internal void SetDataEdit(int row, int col)
		{
			_editingRow = row;
			_editingCol = col;
			_editing = false; // need to start it normally at ActivateEditor
			_newRowIsEmpty = false;
		}



		// Start editing a new row - add a new row if the current row is  AddNew row.
		// Returns whether editing can go on.
		internal bool ActivateEditor(int row, int col)
		{
			bool canContinue = true;
			_editingRow = row;
			_editingCol = col;
			// A merged range can reach down onto the placeholder while row itself is above it, so
			// the bottom of the merge counts too.
			int lastRow = LastRowInEditingRange(row, col);
			if (!_editing)
			{
				if (row == _newIndex || lastRow == _newIndex)
				{
					// Set only while the row is being added and cleared on both outcomes.
					_keepEditing = true;
					if (TryAddNew())
					{
						_editing = true;
                        C1FlexGridBase view = _grid.View;
						// Reselects only when neither the cursor nor the selection end is already
						// at the cell.
						if (view.Row != row || view.Col != col)
						{
							if (view.RowSel != row || view.ColSel != col)
							{
								_grid.View.Select(row, col);
							}
						}
					}
					else
					{
						canContinue = false;
					}
					_keepEditing = false;
				}
				else
				{
					_editing = false;
				}
			}
			return canContinue;
		}

		//returns the last row merged for given row/col
		private int LastRowInEditingRange(int row, int col)
		{
			int lastRow = row;
            C1FlexGrid flexGrid = _grid.View as C1FlexGrid;
            if (flexGrid != null)
            {
				// Only C1FlexGrid exposes merged ranges; other views use the row itself.
				lastRow = flexGrid.GetMergedRange(row, col).BottomRow;
			}

			return lastRow;
		}

		/// <summary>
		/// Inform the datamanager of the local editing lifecyle, it NEEDS to call this function.
		/// </summary>
		internal void FinishEditing(bool cancel)
		{
			_editing = false;
		}


		// Prevent a new row that stays empty to show up : remove it if is the selection is no longer on it
		internal void SelectionChanged(int row, int col)
		{
			// if the row was empty when selection changed to another row, remove it
			if (row != _newIndex - 1)
			{
				// _newIndex - 1 is the record just made from the placeholder; when the selection
				// leaves it while nothing was typed, it is removed.
				if (_newRowIsEmpty)
				{
					_keepEditing = true;
					if (TryRemoveNew())
					{
						_editing = false; // forces to request data before this
						// if we select the AddNew row later, get out of it (unless on editing)
						if (row >= _newIndex) row = _newIndex;
						_grid.View.Select(row, col);
					}
					_keepEditing = false;
				}
			}
			// row changed => new row has not changed at any column
			if (row != _editingRow)
			{
				// Moving to another row ends the "new and still empty" state.
				_newRowIsEmpty = false;
				_currentRowIsNew = false;
			}
		}

		// try to add a new row (return false is this is impossible)
		internal bool TryAddNew()
		{
			C1FlexGridBase view = _grid.View;
			if (!GetAllowAddNew() || _adding)
				return false;
            RowCollection rows = view.Rows;
            if (rows == null) return false;
			int lastRow = LastRowInEditingRange(_editingRow, _editingCol);
			int count = rows.GetCount();
			// allow adding only in the empty row
			if (count <= 0 || _editingRow < rows.Fixed || lastRow != count - 1)
				return false;
			// Adding needs the editing cell, or the bottom of its merge, to be the last row and
			// the placeholder, with the editing row below the fixed rows.
			Row row = rows[lastRow];
			if (!row.IsNew)
				return false;

			// ask user if passed this
			RowColEventArgs e = new RowColEventArgs(_editingRow, -1);
			view.OnBeforeAddRow(e);
			if (e.Cancel)
				return false;

			// An unbound grid turns the placeholder itself into a record; a bound grid adds an
			// item through the row collection instead.
			if (!_grid.IsDataBound())
			{
				// remove the "new" flag on the row & convert to regular row
				row.Selected = false;
				row.Style = null;
				row.SetFlags(RowColFlags.New, false);
				rows.SetDirty(); // to repaint correctly
				rows.Update(rows.Count - 1);
				view.SelHandler.ReleaseRow();
				// invalidate the row
				if (row != null)
					row.Invalidate();
			}
			else
			{
				view.SelHandler.ReleaseRow();
                Row rowNew = _grid._rows.Add();
				if (rowNew != null)
				{
                    view.SelHandler.ValidateRow(rowNew.Index, view.Row);
				}
			}

			// cancelled the add when nothing was added?
			if (rows.Count == count)
			{
				// An unchanged row count is reported as a cancelled add, and the current cell is
				// selected again.
				view.Select(view.Row, view.Col, true);
				view.OnCancelAddRow(e);
			}
			else
			{
				view.OnAfterAddRow(e);
				// Marks the new record as untouched so SelectionChanged can drop it if the user
				// leaves without typing.
				_newRowIsEmpty = true;
				_currentRowIsNew = true;
			}
			return true;
		}

		// handle the ESC key while editing the AddNew row, possibly cancelling the edit,
		// and adding the AddNew row back
		private bool HandleEscapeKey(C1FlexGridBase view)
		{
			// if we are editing a new row, and were editing a new row over the new row editing, and we escape it, delete the row!
			if (_allowAddNew && _editingRow == _newIndex - 1 && _currentRowIsNew
				&& view.Row == _editingRow && view.Row >= view.Rows.Fixed)	// to prevent odd calling of event here => must be the current row only!
			{
				// Escape removes the record only when it was made from the placeholder and is the
				// current row below the fixed rows.
				return TryRemoveNew();
			}
			return false;
		}

		// try to remove a new row (return false is this is impossible)
		internal bool TryRemoveNew()
		{
			C1FlexGridBase view = _grid.View;
			if (!GetAllowAddNew() || _adding)
				return false;
            RowCollection rows = view.Rows;
            if (rows == null) return false;
            int oldCount = rows.Count;
			// allow removing only when the new row has been added
			if (oldCount <= 0 || _editingRow != _newIndex - 1 || _editingRow > rows.Count - 1 || _editingRow < rows.Fixed)
				return false;
			// A row still flagged IsNew is the placeholder itself, which this method never
			// removes.
			if (rows[_editingRow].IsNew)
				return false;

			// inform about cancelled add
            view.OnCancelAddRow(new RowColEventArgs(_editingRow, -1));
			// remove the row
            rows.RemoveInternal(_editingRow, true, true);
            rows.Update(rows.Count - 1);
			// go out of the cancelled Row
            if (rows.Count == oldCount)
			{
                view.Select(view.Row, view.Col, true);
			}
			_currentRowIsNew = false;
			return true;
		}


		// remove the AddNew row and all the flags
		internal void Reset()
		{
			// Flags are cleared before UpdateAddRow, since a set _adding would make it return
			// without rebuilding the placeholder.
			_newIndex = _editingRow = -1;
			_adding = _editing = _keepEditing = _currentRowIsNew = false;
			UpdateAddRow();
		}


		#endregion

	}

}

/*
 * Tracks the grid's selection as one CellRange, whose r1,c1 corner is the cursor and whose r2,c2
 * corner is the moving end, plus extra ranges in MultiRange mode. Select checks a new range,
 * announces it with BeforeSelChange (which _selCancel can veto), stores it through SaveRange,
 * announces AfterSelChange and asks the views to repaint the old and new areas. SaveRange also
 * records the row and column objects at the corners, and Validate later uses them to follow those
 * objects after rows or columns move or disappear. In ListBox mode the selection also lives in
 * each row's Selected flag.
 */
namespace C1.Win.FlexGrid
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using System.Drawing;

    /// <summary>
    /// Handles the selection state of the grid.
    /// </summary>
    internal class GridSelHandler
    {
        #region private fields

        internal GridModel _grid;
        internal SelectionModeEnum _mode;

        /// <summary>
        /// Starts at (-2,-2), the lowest value IsBadRange accepts; the corner values drive cursor,
        /// repaint and ShowCell logic.
        /// </summary>
        internal CellRange _range;
        /// <summary>
        /// _row, _rowsel, _col and _colsel are the objects at r1, r2, c1 and c2, set by SaveRange
        /// and read by ValidateIndex to track them after structural changes.
        /// </summary>
        internal RowCol _row;
        internal RowCol _rowsel;
        internal RowCol _col;
        internal RowCol _colsel;

        /// <summary>
        /// Hold the current and proposed ranges around the BeforeSelChange notification; both are
        /// assigned before it fires.
        /// </summary>
        internal CellRange _oldRange;
        internal CellRange _newRange;

        /// <summary>
        /// Read right after each BeforeSelChange notification; when true the change is dropped
        /// unless the caller forces it.
        /// </summary>
        internal bool _selCancel;
        internal bool _isSelecting;

		private List<CellRange> _ranges;

        #endregion

        #region public

        internal GridSelHandler(GridModel grid)
        {
            _grid = grid;
            _mode = SelectionModeEnum.Default;

            _range = new CellRange(_grid, -2, -2);
            _ranges = new List<CellRange>();
        }

        internal SelectionModeEnum SelectionMode
        {
            get { return _mode; }
            set
            {
				// Leaving ListBox mode clears every row's Selected flag; IsCellSelected checks row
				// flags in every mode, so stale flags would keep rows highlighted.
				if (_mode == value) return;

                if (_mode == SelectionModeEnum.ListBox)
                {
                    RowCollection rows = _grid._rows;
                    for (int r = 0; r < _grid._rows.Count; r++)
                        rows[r].SetFlags(RowColFlags.Selected, false);
                }

                _mode = value;
                _grid.NotifyViews(GridChangedTypeEnum.RepaintGrid);
            }
        }

		/// <summary>
		/// All ranges are checked before anything changes, so one bad range throws and leaves the
		/// selection intact. The last range becomes the active one and is passed to SelectInternal
		/// with the before-event already fired, so BeforeSelChange fires only once.
		/// </summary>
		internal void Select(C1FlexGridBase view, IList<CellRange> ranges, bool show, bool force)
		{
			if (SelectionMode != SelectionModeEnum.MultiRange)
				throw new InvalidOperationException(RuntimeStrings.Errors.SelectionModeIsNotMultiRange);

			if (view != null && !view.FinishEditing())
				return;
			foreach (var range in ranges)
			{
				if (IsBadRange(range))
					throw new IndexOutOfRangeException(RuntimeStrings.Errors.InvalidSelectParam);
			}
			_oldRange = _range;
			// An empty list makes Last() throw InvalidOperationException.
			_newRange = ranges.Last();

			_grid.NotifyViews(GridChangedTypeEnum.BeforeSelChange);
			if (_selCancel && !force) return;

			ClearRanges();
			_ranges.AddRange(ranges);
			// Only the earlier ranges are repainted here; the last one is repainted by
			// SelectInternal.
			foreach (var range in ranges.Take(ranges.Count - 1))
			{
				_grid.NotifyViews(GridChangedTypeEnum.RepaintRange, range);
			}

		    _isSelecting = true;
			SelectInternal(view, ranges.Last(), show, force, true);
		    _isSelecting = false;
		}

		internal void Select(C1FlexGridBase view, CellRange newRange, bool show, bool force)
		{
		    _isSelecting = true;
		    SelectInternal(view, newRange, show, force, false);
		    _isSelecting = false;
		}

        internal void SelectInternal(C1FlexGridBase view, CellRange newRange, bool show, bool force, bool beforeEventFired)
        {
            // The same range is ignored except in ListBox mode, where the row flags may still need
            // rewriting.
            if (newRange.Equals(_range) && _mode != SelectionModeEnum.ListBox)
                return;

            if (IsBadRange(newRange))
                throw new IndexOutOfRangeException(RuntimeStrings.Errors.InvalidSelectParam);

            if (view != null && !view.FinishEditing())
				return;

            // Checked again after FinishEditing; a range that is now out of bounds is replaced by
            // (-1,-1) instead of throwing.
            if (IsBadRange(newRange))
                newRange = new CellRange(_grid, -1, -1);

            if (_mode == SelectionModeEnum.ListBox)
                _grid._rows._selChanged = true;

            _oldRange = _range;
            _newRange = newRange;

            if (!beforeEventFired)
            {
                _grid.NotifyViews(GridChangedTypeEnum.BeforeSelChange);
                if (_selCancel && !force) return;
            }

            // Each row's Selected flag is set to whether the new range covers it; during mouse
            // selection hidden rows are left unselected. Rows for which SetFlags returns true are
            // tracked for repainting.
            if (_mode == SelectionModeEnum.ListBox && !force)
            {
                int start = -1;
                int end = -1;
                int selectedRows = 0;
                RowCollection rows = _grid._rows;
                for (int r = 0; r < rows.Count; r++)
                {
                    bool state = newRange.ContainsRow(r);
                    if (_grid.View.MouseState == MouseStateEnum.Selecting)
                        state &= _grid._rows[r].IsVisible;
                    if (rows[r].SetFlags(RowColFlags.Selected, state))
                    {
                        if (start < 0)
                            start = r;
                        end = r;
                        selectedRows++;
                    }
                }
                // One or two tracked rows get one notification each, so rows 2 and 9 repaint alone
                // instead of rows 2 through 9; otherwise a single notification spans start to end,
                // both -1 when nothing was tracked.
                if (selectedRows > 0 && selectedRows <= 2)
                {
                    _grid.NotifyViews(GridChangedTypeEnum.RowSelected, start, -1, start, -1);
                    if (end != start)
                        _grid.NotifyViews(GridChangedTypeEnum.RowSelected, end, -1, end, -1);
                }
                else
                    _grid.NotifyViews(GridChangedTypeEnum.RowSelected, start, -1, end, -1);
            }

            CellRange oldRange = _range;
            CellRange newSelRange = newRange;

            // Widens the repaint areas to what each mode highlights: whole scrollable rows for row
            // modes, whole scrollable columns for column modes, only the cursor cell in ListBox,
            // and otherwise the range Delta returns for the old and new ranges when it is valid.
            switch (_mode)
            {
                case SelectionModeEnum.ListBox:
                    oldRange = new CellRange(_grid, _range.r1, _range.c1);
                    newSelRange = new CellRange(_grid, newRange.r1, newRange.c1);
                    break;
                case SelectionModeEnum.Row:
                case SelectionModeEnum.RowRange:
                    int fixeds = _grid._cols.Fixed;
                    int count = _grid._cols.Count - 1;
                    oldRange = new CellRange(_grid, _range.r1, fixeds, _range.r2, count);
                    newSelRange = new CellRange(_grid, newRange.r1, fixeds, newRange.r2, count);
                    break;
                case SelectionModeEnum.Column:
                case SelectionModeEnum.ColumnRange:
                    fixeds = _grid._rows.Fixed;
                    count = _grid._rows.Count - 1;
                    oldRange = new CellRange(_grid, fixeds, _range.c1, count, _range.c2);
                    newSelRange = new CellRange(_grid, fixeds, newRange.c1, count, newRange.c2);
                    break;
                default:
                    CellRange deltaRange = _range.Delta(newRange);
                    if (deltaRange.IsValid)
                        oldRange = newSelRange = deltaRange;
                    break;
            }
            // The range is stored before AfterSelChange fires, so that notification follows the
            // stored change.
            SaveRange(newRange);

            _grid._addNewHandler.SelectionChanged(newSelRange.r1, newSelRange.c1);
            _grid.NotifyViews(GridChangedTypeEnum.AfterSelChange);

            Rectangle cliprect = Rectangle.Empty;
            if (view != null)
            {
                cliprect = view.ScrollableRectangle;
            }
            // When neither corner of the old area is fixed or frozen and the view has a non-empty
            // scrollable area, the repaint is clipped to the visible ViewRange, keeping the
            // unclipped area if the intersection is invalid.
            if (view != null &&
                !view.IsCellFixedOrFrozen(oldRange.r1, oldRange.c1) &&
                !view.IsCellFixedOrFrozen(oldRange.r2, oldRange.c2) && cliprect.Width > 0 && cliprect.Height > 0)
            {
                CellRange oldSel = oldRange.Intersection(view.ViewRange);
                if (oldSel.IsValid)
                    oldRange = oldSel;
            }
            _grid.NotifyViews(GridChangedTypeEnum.RepaintRange, oldRange);

            // The moving end (r2,c2), not the cursor, is scrolled into view, after pending updates
            // are flushed.
            if (show && view != null)
            {
                _grid.NotifyViews(GridChangedTypeEnum.Update);
                view.ShowCell(_range.r2, _range.c2);
            }

            if (view != null &&
                !view.IsCellFixedOrFrozen(newSelRange.r1, newSelRange.c1) &&
                !view.IsCellFixedOrFrozen(newSelRange.r2, newSelRange.c2) && cliprect.Width > 0 && cliprect.Height > 0)
            {
                CellRange newSel = newSelRange.Intersection(view.ViewRange);
                if (newSel.IsValid)
                    newSelRange = newSel;
            }
            _grid.NotifyViews(GridChangedTypeEnum.RepaintRange, newSelRange);
        }

        /// <summary>
        /// Mouse-driven ListBox selection. With no selRows only the clicked row changes and becomes
        /// the cursor; otherwise the range is stretched from its anchor row to the clicked row.
        /// </summary>
        internal void SelectList(C1FlexGridBase view, int row, int col, bool select, RowCollection selRows)
        {
            GridModel grid = _grid;
            RowCollection rows = grid._rows;
            if (!view.FinishEditing())
                return;

            rows._selChanged = true;

            // new type (2.04) handling of listbox select by mouse (indended to be used with extended rows)
            if (selRows == null)
            {
                _oldRange = _newRange = _range;
                _newRange.r1 = _newRange.r2 = row;
                grid.NotifyViews(GridChangedTypeEnum.BeforeSelChange);
                // A cancelled change clears the rows' change marker and leaves the selection as it
                // was.
                if (FinishRowsSelectionChanges(rows)) return;

                // The old range is repainted before the range moves; a fixed column does not
                // become the cursor column.
                grid.NotifyViews(GridChangedTypeEnum.RepaintRange, _range);
                _range.r1 = _range.r2 = row;
                if (col >= grid._cols.Fixed)
                    _range.c1 = _range.c2 = col;
                rows[row].SetFlags(RowColFlags.Selected, select);
                grid.NotifyViews(GridChangedTypeEnum.RowSelected, _range);
                grid.NotifyViews(GridChangedTypeEnum.AfterSelChange, row, -1);
            }
            else
            {
                int start = -1;
                int end = -1;
                _oldRange = _newRange = _range;
                _newRange.r2 = row;
                grid.NotifyViews(GridChangedTypeEnum.BeforeSelChange);
                if (FinishRowsSelectionChanges(rows))
                    return;
                // clear rows that are not in the range and not selected in the listbox
                for (int r = _range.TopRow; r <= _range.BottomRow; r++)
                {
                    // Rows dropping out of the stretched range get back the state recorded in
                    // selRows rather than being cleared.
                    if (!_newRange.ContainsRow(r))
                    {
                        bool state = selRows.Contains(rows[r]);
                        if (rows[r].SetFlags(RowColFlags.Selected, state))
                        {
							// track start and end to repaint
							if (start < 0)
								start = r;
							end = r;
                        }
                    }
                }

                // change selection range and state
                _range = _newRange;
                // Every row in the new range takes the requested state; start and end span all
                // changed rows for one repaint notification.
                for (int r = _range.TopRow; r <= _range.BottomRow; r++)
                {
                    if (rows[r].SetFlags(RowColFlags.Selected, select))
                    {
                        // track start and end to repaint
                        if (start < 0)
                            start = r;
                        end = r;
                    }
                }
                grid.NotifyViews(GridChangedTypeEnum.RowSelected, start, -1, end, -1);
                grid.NotifyViews(GridChangedTypeEnum.AfterSelChange, start, -1, end, -1);

                view.ShowCell(row, col, true, false);
            }
        }

        private bool FinishRowsSelectionChanges(RowCollection rows)
        {
            if (_selCancel)
            {
                rows._selChanged = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fixed cells are never selected. After the mode test, any cell in a row or column whose
        /// Selected flag is set also counts, in every mode, when the indexes are within the
        /// collections.
        /// </summary>
        internal bool IsCellSelected(int row, int col)
        {
            if (_grid.IsCellFixed(row, col)) return false;

            switch (_mode)
            {
                case SelectionModeEnum.Cell:
                    if (row == _range.r1 && col == _range.c1)
                        return true;
                    break;
                case SelectionModeEnum.CellRange:
                    if (_range.Contains(row, col))
                        return true;
                    break;
                case SelectionModeEnum.Default:
                    if (_range.Contains(row, col))
                        return true;
                    break;
                case SelectionModeEnum.Row:
                    if (row == _range.r1)
                        return true;
                    break;
                case SelectionModeEnum.RowRange:
                    if (_range.ContainsRow(row))
                        return true;
                    break;
                case SelectionModeEnum.Column:
                    if (col == _range.c1)
                        return true;
                    break;
                case SelectionModeEnum.ColumnRange:
                    if (_range.ContainsCol(col))
                        return true;
                    break;
				case SelectionModeEnum.MultiRange:
					foreach (var range in _ranges)
					{
						if (range.Contains(row, col))
							return true;
					}
					if (_range.Contains(row, col))
						return true;
					break;
			}

            GridModel grid = _grid;
            if (row < grid._rows.Count && col < grid._cols.Count)
            {
                if (grid._rows[row].Selected || grid._cols[col].Selected)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only the single-cell, single-row and single-column modes keep the selection from being
        /// extended.
        /// </summary>
        internal bool CanExtend()
        {
            switch (_mode)
            {
                case SelectionModeEnum.Cell:
                case SelectionModeEnum.Row:
                case SelectionModeEnum.Column:
                    return false;
            }

            return true;
        }

        internal bool IsCellCursor(int row, int col)
        {
            return row == _range.r1 && col == _range.c1;
        }

        /// <summary>
        /// The cursor exists only when r1,c1 is a valid cell, which the initial (-2,-2) range is
        /// not.
        /// </summary>
        internal bool HasCursor()
        {
            return !_grid.IsBadRowCol(_range.r1, _range.c1);
        }

        internal CellRange GetRange()
        {
            return _range;
        }
		internal IList<CellRange> GetRanges()
		{
			return _ranges.AsReadOnly();
		}

        /// <summary>
        /// Widens the range like the highlight: column modes cover all scrollable rows, and row and
        /// ListBox modes all scrollable columns.
        /// </summary>
        internal CellRange GetClipRange()
        {
            CellRange range = GetRange();

            switch (_mode)
            {
                case SelectionModeEnum.Column:
                case SelectionModeEnum.ColumnRange:
                    range.r1 = _grid._rows.Fixed;
                    range.r2 = _grid._rows.Count - 1;
                    break;
                case SelectionModeEnum.Row:
                case SelectionModeEnum.RowRange:
                case SelectionModeEnum.ListBox:
                    range.c1 = _grid._cols.Fixed;
                    range.c2 = _grid._cols.Count - 1;
                    break;
            }

            return range;
        }

        internal Point GetCursor()
        {
            return new Point(_range.c1, _range.r1);
        }

        /// <summary>
        /// Indexes may go down to -2; above, each must be at most Count-1, so with 10 rows r2 = 10
        /// is rejected.
        /// </summary>
        internal bool IsBadRange(CellRange rg)
        {
            if (rg.r1 < -2 || rg.c1 < -2 || rg.r2 < -2 || rg.c2 < -2)
                return true;

            GridModel grid = _grid;
            int maxr = grid._rows.Count - 1;
            if (rg.r1 > maxr || rg.r2 > maxr)
                return true;

            int maxc = grid._cols.Count - 1;
            if (rg.c1 > maxc || rg.c2 > maxc)
                return true;

            return false;
        }

        /// <summary>
        /// Re-resolves all four corners after rows or columns change. A changed range is applied
        /// through a forced Select without a view, so editing, scrolling and cancellation are
        /// skipped.
        /// </summary>
        internal void Validate(GridChangedTypeEnum action)
        {
            _newRange = _oldRange = _range;

            GridModel grid = _grid;

            int i = _newRange.r1;
            ValidateIndex(grid._rows, ref i, ref _row);
            _newRange.r1 = i;

            int j = _newRange.r2;
            ValidateIndex(grid._rows, ref j, ref _rowsel);
            _newRange.r2 = j;

            int k = _newRange.c1;
            ValidateIndex(grid._cols, ref k, ref _col);
            _newRange.c1 = k;

            int l = _newRange.c2;
            ValidateIndex(grid._cols, ref l, ref _colsel);
            _newRange.c2 = l;

            if (!_newRange.Equals(_oldRange))
            {
                Select(null, _newRange, false, true);
                _range = _newRange;
            }
        }

        /// <summary>
        /// -1 clears the tracked object. An index inside the fixed area moves to the first
        /// scrollable item if one exists. Otherwise the index follows its object: with Fixed 1, an
        /// object now at 3 moves index 1 to 3. If the object is gone, an index past the end clamps
        /// to Count-1, or to -2 when that is fixed.
        /// </summary>
        internal void ValidateIndex(RowColCollection coll, ref int index, ref RowCol item)
        {
            if (index == -1)
            {
                item = null;
                return;
            }
            if (index < coll.Fixed && coll.Count > coll.Fixed)
            {
                index = coll.Fixed;
                item = coll[index];
                return;
            }
            if (index >= 0 && index < coll.Count && coll[index] == item)
                return;
            
            if (item != null && coll.Count >= coll.Fixed)
            {
				int i = coll.List.IndexOf(item);
				if (i > -1 && i >= coll.Fixed)
                {
                    index = i;
                    return;
                }
            }
            if (index >= coll.Count)
            {
                index = coll.Count - 1;
                if (index < coll.Fixed) index = -2;
            }
            item = index > -1 ? coll[index] : null;
        }

        /// <summary>
        /// Dropping the row objects makes the next Validate keep row indexes instead of following
        /// moved rows.
        /// </summary>
        internal void ReleaseRow()
        {
            _row = _rowsel = null;
        }

        /// <summary>
        /// In ListBox mode, clears newRow's Selected flag and sets it on row.
        /// </summary>
        internal void ValidateRow(int newRow, int row)
        {
            if (_mode == SelectionModeEnum.ListBox && newRow != row)
            {
                _grid._rows[newRow].SetFlags(RowColFlags.Selected, false);
                _grid._rows[row].SetFlags(RowColFlags.Selected, true);
            }
        }

        /// <summary>
        /// Each corner object is recorded only for a valid index, otherwise null.
        /// </summary>
        internal void SaveRange(CellRange rg)
        {
            GridModel grid = _grid;
            _range = rg;
            _row = grid.IsBadRow(rg.r1) ? null : grid._rows[rg.r1];
            _rowsel = grid.IsBadRow(rg.r2) ? null : grid._rows[rg.r2];
            _col = grid.IsBadCol(rg.c1) ? null : grid._cols[rg.c1];
            _colsel = grid.IsBadCol(rg.c2) ? null : grid._cols[rg.c2];
        }

        internal void AddCurrentToRanges()
        {
			if (SelectionMode != SelectionModeEnum.MultiRange)
				throw new InvalidOperationException(RuntimeStrings.Errors.SelectionModeIsNotMultiRange);

			// Skips adding when the last stored range already equals the current one.
			if (_ranges.Count > 0 && _ranges.Last() == _range)
			{
				return; // range has been added already, i.e. one cell selected
			}

			_ranges.Add(_range);
        }

		internal void ExtendLastRange()
		{
			ExtendLastRange(_range);
		}

		/// <summary>
		/// Replaces the last stored range, or adds it when the list is empty.
		/// </summary>
		internal void ExtendLastRange(CellRange range)
		{
			if (_ranges.Count > 0)
			{
				_ranges[_ranges.Count - 1] = range;
			}
			else
			{
				_ranges.Add(range);
			}
		}

		internal void ExtendLastRange(int row, int column)
		{
			// The new range is anchored at the cursor cell and stretched to the given cell.
			var range = new CellRange(_grid, _range.r1, _range.c1, row, column);
			ExtendLastRange(range);
		}

		internal void ClearRanges()
		{
			// Each stored range is repainted before the list is cleared so its highlight
			// disappears.
			foreach (var range in _ranges)
			{
				_grid.NotifyViews(GridChangedTypeEnum.RepaintRange, range);
			}
			_ranges.Clear();
		}

        #endregion
    }
}

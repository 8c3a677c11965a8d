/*
 * Holds the grid's current selection and enforces the selection mode. Select clips a requested
 * range to NavigableRange, reshapes it for the mode and hands it to MoveSelection. MoveSelection
 * raises a cancellable changing event through the adapter and stores the range from the event
 * args. It can then ask the grid to repaint cells of the old and new selection before invalidating
 * the selection layer and raising the changed event. GetSelectedState reports whether a cell or
 * header range counts as selected.
 */
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace C1.WinUI.Grid
{
    internal class GridControlSelectionHandler
    {
        private C1GridControl Grid { get; set; }

        private GridControlAdapter Adapter => Grid.Adapter;

        public GridControlSelectionHandler(C1GridControl grid)
            => Grid = grid;

        public GridControlRange Selection { get; private set; }

        public GridSelectionMode SelectionMode => Grid.SelectionMode;

        public GridControlRange NavigableRange => Adapter.NavigableRange;

        internal void Select(GridControlRange range)
        {
            var selection = AdjustSelection(range);
            // An adjusted range equal to the current selection raises no events.
            if (Selection == selection) return;
            MoveSelection(selection, true);
        }

        internal void MoveSelection(GridControlRange selection, bool repaintSelection = false)
        {
            // Handlers may cancel or change CellRange; the stored selection is taken from the
            // args, not from the argument.
            var args = new GridControlRangeEventArgs(true, selection);
            Adapter.OnSelectionChanging(args);
            if (args.Cancel)
                return;

            var old = Selection;
            Selection = args.CellRange;
            // Select requests the repaint and ClearSelection does not; the selection layer is
            // invalidated in both cases.
            if (repaintSelection)
            {
                if (old != null)
                    UpdateSelection(old);
                if (Selection != null)
                    UpdateSelection(Selection);
            }
            Grid.InvalidateSelectionLayer();
            Adapter.OnSelectionChanged(args);
        }

        /// <summary>
        /// Repaints whole bands so that headers follow the selection. In cell modes a selection at
        /// row 3, column 2 repaints row 3 across all columns and column 2 down all rows.
        /// </summary>
        private void UpdateSelection(GridControlRange range)
        {
            switch (SelectionMode)
            {
                case GridSelectionMode.Cell:
                case GridSelectionMode.CellRange:
                    Grid.UpdateSelection(new GridControlRange(range.Row, 0, range.RowsCount, Grid.Adapter.ColumnsCount));
                    Grid.UpdateSelection(new GridControlRange(0, range.Column, Grid.Adapter.RowsCount, range.ColumnsCount));
                    break;

                case GridSelectionMode.Row:
                case GridSelectionMode.RowRange:
                    Grid.UpdateSelection(new GridControlRange(range.Row, 0, range.RowsCount, Grid.Adapter.ColumnsCount));
                    break;

                case GridSelectionMode.Column:
                case GridSelectionMode.ColumnRange:
                    Grid.UpdateSelection(new GridControlRange(0, range.Column, Grid.Adapter.RowsCount, range.ColumnsCount));
                    break;
            }
        }

        public GridSelectedState GetSelectedState(GridControlRange range)
        {
            if (Selection == null)
                return GridSelectedState.None;
            // A negative row marks a column header, which counts as selected only in cell or
            // column modes when the selection contains that column; a negative column is the
            // row-header counterpart.
            if (range.Row < 0)
            {
                if ((!SelectionMode.IsCellSelection() && !SelectionMode.IsColumnSelection()) || !Selection.ContainsColumn(range.Column))
                    return GridSelectedState.None;
                return GridSelectedState.Selected;
            }
            if (range.Column < 0)
            {
                if ((!SelectionMode.IsCellSelection() && !SelectionMode.IsRowSelection()) || !Selection.ContainsRow(range.Row))
                    return GridSelectedState.None;
                return GridSelectedState.Selected;
            }
            // Ordinary cells are selected when they overlap the selection in any way.
            if (range != null && Selection.Intersects(range))
                return GridSelectedState.Selected;
            return GridSelectedState.None;
        }

        /// <summary>
        /// Adjust selections according to the selection mode.
        /// </summary>
        internal GridControlRange AdjustSelection(GridControlRange rng)
        {
            // null: no selection
            if (rng == null) return null;

            // ensure selected range is navigable
            rng = rng.Intersection(NavigableRange);
            // A null intersection means the request lies wholly outside the navigable area, which
            // clears the selection.
            if (rng == null) return null;

            // apply selection mode
            switch (SelectionMode)
            {
                // Row and column modes widen to full navigable rows or columns; for example, in
                // Row mode, rows 4 to 6 by columns 2 and 3, with navigable columns 0 to 9, become
                // row 4 across columns 0 to 9.
                case GridSelectionMode.None:
                    return null;

                case GridSelectionMode.Cell:
                    return new GridControlRange(rng.Row, rng.Column);

                case GridSelectionMode.Row:
                    return new GridControlRange(rng.Row, NavigableRange.Column, 1, NavigableRange.ColumnsCount);

                case GridSelectionMode.RowRange:
                    return new GridControlRange(rng.Row, NavigableRange.Column, rng.RowsCount, NavigableRange.ColumnsCount);

                case GridSelectionMode.Column:
                    return new GridControlRange(NavigableRange.Row, rng.Column, NavigableRange.RowsCount, 1);

                case GridSelectionMode.ColumnRange:
                    return new GridControlRange(NavigableRange.Row, rng.Column, NavigableRange.RowsCount, rng.ColumnsCount);
            }

            // default, selection.selMode must be range selection
            return rng;
        }

        /// <summary>
        /// Clears without asking the grid to repaint cells, and the changing event can still cancel
        /// it.
        /// </summary>
        internal void ClearSelection()
        {
            if (Selection != null)
                MoveSelection(null, false);
        }
    }
}

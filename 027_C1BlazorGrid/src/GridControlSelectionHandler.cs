/*
 * Holds the grid's current selection and changes it in a fixed order. A requested range is fitted
 * to the navigable range and selection mode, and the adapter's changing event may cancel or
 * replace it. Then the stored value is updated, old and new bands are repainted and the changed
 * event fires. GetSelectedState answers per-range queries against the stored value.
 */
namespace C1.Blazor.Grid
{
    internal class GridControlSelectionHandler
    {
        private C1GridControl Grid { get; set; }
        private GridControlAdapter Adapter { get => Grid.Adapter; }

        public GridControlSelectionHandler(C1GridControl grid)
        {
            this.Grid = grid;
        }

        /// <summary>
        /// Gets a value that represents the selected range on the grid.
        /// </summary>
        public GridControlRange Selection { get; private set; } = null;

        public GridSelectionMode SelectionMode => Grid.SelectionMode;

        public GridControlRange NavigableRange => Adapter.NavigableRange;


        internal void Select(GridControlRange range)
        {
            var selection = AdjustSelection(range);

            // A repeat of the current selection returns early, so no events are raised.
            if (Selection == selection)
                return;

            MoveSelection(selection, true);
        }

        /// <summary>
        /// The stored range is args.CellRange after the changing handlers run, which may differ
        /// from the one passed in; Cancel leaves the selection alone and skips the changed event.
        /// </summary>
        internal void MoveSelection(GridControlRange selection, bool repaintSelection)
        {
            var args = new GridControlRangeEventArgs(true, selection);
            Adapter.OnSelectionChanging(args);

            if (args.Cancel)
                return;
            var oldSelection = Selection;
            Selection = args.CellRange;

            // Both old and new ranges are repainted, so cells leaving the selection lose their
            // highlight.
            if (repaintSelection)
            {
                if (oldSelection != null)
                    UpdateSelection(oldSelection);
                if (Selection != null)
                    UpdateSelection(Selection);
            }

            Adapter.OnSelectionChanged(args);
        }

        /// <summary>
        /// Cell modes repaint both bands. Example: a cell at row 3, column 5 repaints row 3 across
        /// all columns and column 5 across all rows.
        /// </summary>
        void UpdateSelection(GridControlRange range)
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

        /// <summary>
        /// A negative Row asks about a whole column and a negative Column about a whole row; either
        /// counts as selected only in a cell mode or the matching orientation, when the selection
        /// contains that index.
        /// </summary>
        public GridSelectedState GetSelectedState(GridControlRange range)
        {
            if (Selection == null)
                return GridSelectedState.None;
            if(range.Row < 0)
            {
                if ((GridSelectionModeEx.IsCellSelection(SelectionMode) || GridSelectionModeEx.IsColumnSelection(SelectionMode)) && Selection.ContainsColumn(range.Column))
                    return GridSelectedState.Selected;
            }
                else if(range.Column < 0)
            {
                if ((GridSelectionModeEx.IsCellSelection(SelectionMode) || GridSelectionModeEx.IsRowSelection(SelectionMode)) && Selection.ContainsRow(range.Row))
                    return GridSelectedState.Selected;
            }
            else if (range != null && Selection.Intersects(range))
                return GridSelectedState.Selected;

            return GridSelectedState.None;
        }

        /// <summary>
        /// Cell keeps the top-left cell; Row and Column widen to the full navigable width or
        /// height; range modes keep their span; other modes return the clipped range. Example: Row
        /// mode, navigable columns 2..9, a request at row 4 column 6 gives row 4, columns 2..9.
        /// </summary>
        internal GridControlRange AdjustSelection(GridControlRange rng)
        {
            if(rng == null)
                return null;
            rng = rng.Intersection(NavigableRange);
            if (rng == null)
                return null;

            switch (SelectionMode)
            {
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

            return rng;
        }

        /// <summary>
        /// Clearing calls MoveSelection with repaint off, so events fire but no cells are repainted
        /// here.
        /// </summary>
        internal void ClearSelection()
        {
            var oldSelection = Selection;
           
            if (oldSelection != null)
                MoveSelection(null, false);
        }
    }
}

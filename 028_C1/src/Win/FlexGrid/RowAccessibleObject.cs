/*
 * Exposes one grid row to Windows Forms accessibility clients as a child of GridAccessibleObject,
 * which creates rows on demand through its bounds-checked GetRow. An instance keeps only its
 * parent and row index, and its state, bounds, value and children are read from the grid at call
 * time, reached through the parent. Cells are built the same way, as new CellAccessibleObject
 * instances for a validated column index. Moves to neighbouring rows go back through the parent,
 * so stepping past either end yields null. Select turns accessibility selection flags into per-row
 * Selected flags or moves of the grid's current row, depending on the grid's selection mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    /// <summary>
    ///  Represents an accessible object for <see cref="C1.Win.FlexGrid.C1FlexGridBase" /> row.
    /// </summary>
    /// <seealso cref="C1.Win.FlexGrid.RowUiaElement"/>
    internal class RowAccessibleObject : AccessibleObject
    {
        /// <summary>
        /// Supplies both the grid and the sibling rows; when null, Grid, navigation and every
        /// grid-backed member fall back to null, zero or empty results.
        /// </summary>
        private GridAccessibleObject _parent;
        /// <summary>
        /// Not validated here; State checks it against the current row count before indexing the
        /// collection.
        /// </summary>
        private int _rowIndex;

        /// <summary>
        /// Instantiates a new instance of this class, using the specified <paramref name="parent"/> and with the specified <paramref name="rowIndex"/>
        /// </summary>
        /// <param name="parent">The parent of this new instance.</param>
        /// <param name="rowIndex">The row index of this instance.</param>
        internal RowAccessibleObject(GridAccessibleObject parent, int rowIndex)
        {
            _parent = parent;
            _rowIndex = rowIndex;
        }

        #region accessible object overrides
        /// <summary>
        /// Gets the parent accessible object.
        /// </summary>
        public override AccessibleObject Parent
        {
            get { return _parent; }
        }
        /// <summary>
        /// Gets the name of this accessible object.
        /// </summary>
        public override string Name
        {
            // Uses the raw zero-based index, fixed rows included, so index 2 is named "Row 2".
            get { return "Row " + _rowIndex.ToString(); }
        }
        /// <summary>
        /// Gets the role of this accessible object.
        /// </summary>
        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Row;
            }
        }
        /// <summary>
        /// Gets the state of this accessible object.
        /// </summary>
        public override AccessibleStates State
        {
            get
            {
                // Returned unchanged by the early exits below for a missing grid, a missing row
                // collection or an out-of-range index.
                AccessibleStates states = AccessibleStates.Default;
                C1FlexGridBase flex = Grid;
                if (flex == null)
                    return states;
                RowCollection rows = flex.Rows;
                if (rows == null)
                    return states;

                if (_rowIndex < 0 || rows.Count <= _rowIndex)
                    return states;

                // Rows below rows.Fixed are never reported as focusable or selectable; with Fixed
                // = 1, row 0 can only gain Invisible, while row 1 can gain Focusable, Selectable
                // and Selected.
                if (rows.Fixed <= _rowIndex)
                {
                    states |= AccessibleStates.Focusable | AccessibleStates.Selectable;
                    // Either the row's own flag or the grid's current selection range covering
                    // this row is enough, so both row-flag and range selection are reported as
                    // Selected.
                    if (rows[_rowIndex].Selected || Grid.Selection.ContainsRow(_rowIndex))                 
                        states |= AccessibleStates.Selected;
                } 
                // Applies to fixed and scrollable rows alike.
                if (!rows[_rowIndex].Visible)
                    states |= AccessibleStates.Invisible;
                return states;
            }
        }
        /// <summary>
        /// Gets the child count.
        /// </summary>
        public override int GetChildCount()
        {
            return GetCellCount();
        }
        /// <summary>
        /// Gets the child accessible object with the specified index.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            return GetCell(index);
        }
        /// <summary>
        /// Gets the bounds of the accessible object, in screen coordinates.
        /// </summary>
        public override Rectangle Bounds
        {
            get
            {
                C1FlexGridBase flex = Grid;
                if (flex == null)
                    return Rectangle.Empty;
                ColumnCollection columns = flex.Cols;
                if (columns == null)
                    return Rectangle.Empty;
                // Starts from the last column's cell in this row and widens it to the left edge;
                // Width must take Right before X is zeroed, so a cell at X = 300, Width = 80
                // becomes X = 0, Width = 380, whereas the reverse order would leave Width at 80.
                Rectangle rect = flex.GetCellRectDisplay(_rowIndex, columns.Count - 1);
                rect.Width = rect.Right;
                rect.X = 0;
                // Converts from grid client coordinates to the screen coordinates that Bounds
                // reports.
                return flex.RectangleToScreen(rect);
            }
        }
        /// <summary>
        /// Gets the value of the accessible object.
        /// </summary>
        public override string Value
        {
            get 
            {
                C1FlexGridBase flex = Grid;
                if (flex == null)
                    return string.Empty;
                GridModel model = flex.GridModel;
                if (model == null)
                    return string.Empty;
                ColumnCollection columns = flex.Cols;
                if (columns == null)
                    return string.Empty;
                // Covers every column of this row, fixed ones included, so Value is the row text
                // the grid's data-only clipboard copy would produce.
                CellRange range = new CellRange(model, _rowIndex, 0, _rowIndex, columns.Count - 1);
                string clipString = model.GetClipRange(range, ClipboardCopyModeEnum.DataOnly, true, true);
                return clipString; 
            }
        }
        /// <summary>
        /// Gets the current selected child.
        /// </summary>
        public override AccessibleObject GetSelected()
        {
            return GetSelectedCell();
        }
        /// <summary>
        /// Gets the focused child.
        /// </summary>
        public override AccessibleObject GetFocused()
        {
            return GetFocusedCell();
        }
        /// <summary>
        /// Navigates to another object.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            switch (navDir)
            {
                // Both pairs go through the parent's GetRow, so at the first or last row the
                // result is null.
                case AccessibleNavigation.Up:
                case AccessibleNavigation.Previous:
                    return GetPreviousRow();
                case AccessibleNavigation.Down:
                case AccessibleNavigation.Next:
                    return GetNextRow();
                // The cells at column 0 and column Count - 1; null when there are no columns, and
                // directions not listed here, such as Left and Right, also return null.
                case AccessibleNavigation.FirstChild:
                    return GetFirstCell();
                case AccessibleNavigation.LastChild:
                    return GetLastCell();
            }
            return null;
        }
        /// <summary>
        /// Selects the accessible object.
        /// </summary>
        /// <param name="flags">The <see cref="System.Windows.Forms.AccessibleSelection"/> parameter.</param>
        public override void Select(AccessibleSelection flags)
        {
            C1FlexGridBase grid = Grid;
            if (grid == null)
                return;
            // The modes in the first branch toggle individual rows' Selected flags; every other
            // mode moves the grid's current row and row selection instead.
            SelectionModeEnum mode = grid.SelectionMode;
            switch (mode)
            {
                case SelectionModeEnum.Default:
                case SelectionModeEnum.Row:
                case SelectionModeEnum.RowRange:
                case SelectionModeEnum.ListBox:
                    RowCollection rows = grid.Rows;
                    if (rows == null)
                        return;
                    Row row = rows[_rowIndex];
                    if (row == null)
                        return;
                    // Add and Extend both mark this row as selected.
                    if ((flags & AccessibleSelection.AddSelection) != 0 || 
                        (flags & AccessibleSelection.ExtendSelection) != 0)
                    {
                        row.Selected = true;
                    }
                    // Also selects every row from TopRow to BottomRow of the range built from the
                    // grid's current row and this row; skipped in Row mode and when the grid has
                    // no current row.
                    if ((flags & AccessibleSelection.ExtendSelection) != 0 && mode != SelectionModeEnum.Row && grid.Row >= 0)
                    {
                        CellRange range = grid.GetCellRange(grid.Row, 0, _rowIndex, 0);
                        for (int i = range.TopRow; i <= range.BottomRow; i++)
                            rows[i].Selected = true;
                    }
                    // Checked after Add and Extend, so a call that combines them with Remove
                    // leaves this row unselected.
                    if ((flags & AccessibleSelection.RemoveSelection) != 0)
                    {
                        row.Selected = false;
                    }

                    // Makes this the grid's current row; Selected flags already set on other rows
                    // are left as they are.
                    if ((flags & AccessibleSelection.TakeFocus) != 0 || (flags & AccessibleSelection.TakeSelection) != 0)
                    {
                        grid.Row = _rowIndex;
                    }
                    break;
                default:
                    // Outside the row-flag modes, selection follows the grid's current row, and
                    // Extend moves RowSel so the range stretches from the current row to this one.
                    if ((flags & AccessibleSelection.AddSelection) != 0 ||
                        (flags & AccessibleSelection.TakeSelection) != 0 ||
                        (flags & AccessibleSelection.TakeFocus) != 0)
                    {
                        grid.Row = _rowIndex;
                    }
                    if ((flags & AccessibleSelection.ExtendSelection) != 0)
                    {
                        grid.RowSel = _rowIndex;
                    }
                    // Runs last, so Row ends at -1 even when Add, Take or Focus set it earlier in
                    // the same call.
                    if ((flags & AccessibleSelection.RemoveSelection) != 0)
                    {
                        grid.Row = -1;
                    }
                    break;
            }
        }
        #endregion accessible object overrides

        #region internal implementation
        internal C1FlexGridBase Grid
        {
            get 
            {
                if (_parent != null)
                    return _parent.Grid;
                return null;
            }
        }

        private RowAccessibleObject GetPreviousRow()
        {
            // Relies on the parent's range check, so index -1 or one past the last row yields
            // null.
            return (_parent != null) ? _parent.GetRow(_rowIndex - 1) : null;
        }

        private RowAccessibleObject GetNextRow()
        {
            return (_parent != null) ? _parent.GetRow(_rowIndex + 1) : null;
        }

        private int GetCellCount()
        {
            ColumnCollection columns = (Grid != null) ? Grid.Cols : null;
            if (columns == null)
                return 0;
            return columns.Count;
        }

        internal CellAccessibleObject GetCell(int columnIndex)
        {
            ColumnCollection columns = (Grid != null) ? Grid.Cols : null;
            if (columns == null)
                return null;

            if (columnIndex < 0 || columns.Count <= columnIndex)
                return null;

            // Each call builds a new object, so two requests for the same cell return distinct
            // instances.
            return new CellAccessibleObject(this, _rowIndex, columnIndex);
        }

        private CellAccessibleObject GetFirstCell()
        {
            return GetCell(0);
        }

        private CellAccessibleObject GetLastCell()
        {
            // With no columns this asks for index -1, which GetCell rejects with null.
            return GetCell(GetCellCount() - 1);
        }

        private CellAccessibleObject GetSelectedCell()
        {
            C1FlexGridBase grid = Grid;
            if (grid == null)
                return null;

            // A cell is reported only while this row is the grid's current row and a current
            // column exists.
            if (grid.Row != _rowIndex)
                return null;
            if (grid.Col < 0)
                return null;

            return GetCell(grid.Col);
        }

        private CellAccessibleObject GetFocusedCell()
        {
            C1FlexGridBase grid = Grid;
            if (grid == null)
                return null;
            // The focused cell is the selected one, but only while the grid control itself holds
            // keyboard focus.
            if (grid.Focused)
                return GetSelectedCell();
            return null;
        }
        #endregion internal implemention
    }

}

/*
 * Exposes one cell of a view's filter bar, or its leading corner cell when the column is negative,
 * to accessibility clients. It reuses the base cell's parent links, Grid, View and GetNavigation.
 * It reports itself as a column header, takes its bounds from the view's filter rectangles and its
 * value from the column's filter expression. Only Split views provide filter rectangles and filter
 * editing; other views get empty bounds, and the default action does nothing there.
 */
namespace C1.Win.TrueDBGrid
{
    internal class FilterCellAccessibleObject : CellAccessibleObject
    {
        internal FilterCellAccessibleObject(RowAccessibleObject parent, int row, int col)
                : base(parent, row, col)
        {
        }

        //
        // Determines the role of this object.
        //
        public override System.Windows.Forms.AccessibleRole Role
        {
            get
            {
                return System.Windows.Forms.AccessibleRole.ColumnHeader;
            }
        }

        //
        // Determines the state of this object.
        //
        public override System.Windows.Forms.AccessibleStates State
        {
            get
            {
                if (_col < 0)
                {
                    return System.Windows.Forms.AccessibleStates.Default;
                }
                else
                {
                    System.Windows.Forms.AccessibleStates state = System.Windows.Forms.AccessibleStates.Default;
                    if (!View.m_columns[_col].Visible)
                    {
                        state |= System.Windows.Forms.AccessibleStates.Invisible;
                        return state;
                    }

                    // Visible filter cells are focusable, but unlike data cells they are never
                    // selectable or focused.
                    state |= System.Windows.Forms.AccessibleStates.Focusable;
                    return state;
                }
            }
        }

        /// <summary>
        /// Filter rectangles exist only on Split views; any other view yields Rectangle.Empty,
        /// which Bounds still converts to screen coordinates.
        /// </summary>
        internal System.Drawing.Rectangle GetFilterRect(int column)
        {
            // filter bar only in split view:
            Split view = View as Split;
            if (view != null)
            {
                return view.getFilterRect(column);
            }
            return System.Drawing.Rectangle.Empty;
        }

        //
        // Determines the bounding rectangle of the accessible object in screen coordinates.
        //
        public override System.Drawing.Rectangle Bounds
        {
            get
            {
                System.Drawing.Rectangle rc = System.Drawing.Rectangle.Empty;

                if (_col < 0)
                {
                    rc = View.GetRecordSelectorRect(_row);
                }
                else
                {
                    rc = GetFilterRect(_col);
                }

                return Grid.RectangleToScreen(rc);
            }
        }

        public override string Name
        {
            get
            {
                if (_col < 0)
                {
                    return "Top Left Filter Cell";
                }
                else
                {
                    return View.m_columns[_col].Name + "[Filter Cell]";
                }
            }
        }

        public override string Value
        {
            get
            {
                if (_col < 0)
                {
                    return "Top Left Filter Cell";
                }
                else
                {
                    // The value is the column's current filter expression text.
                    return View.m_columns[_col].GetFilterExpression();
                }
            }
        }

        public override string DefaultAction
        {
            get
            {
                if (_col < 0)
                {
                    return null;
                }
                else
                {
                    // The action is advertised only while the grid allows filtering.
                    if (!Grid.AllowFilter)
                    {
                        return null;
                    }
                    return "Press to edit column filter";
                }
            }
        }

        public override void DoDefaultAction()
        {
            if (_col < 0)
            {
                return;
            }

            // only split can play the filter game:
            Split view = View as Split;
            if (view != null)
            {
                // Row and column selections are both cleared before any filter editing.
                View.DeselectAll();
                View.m_colSelectionHandler._deSelectCols();

                // toggle filter button:
                if (!View.m_columns[_col].FilterButton)
                {
                    // For a column without a filter button, the column becomes current, the
                    // split's filter mode is switched on and editing starts. With a filter button,
                    // only the deselection above happens.
                    View.SetCurrentColumn(_col, true);
                    view.FilterActive = true;
                    View.BeginEdit('\0', false, true);
                }
            }
        }

        //
        // Navigates to another accessible object.
        //
        public override System.Windows.Forms.AccessibleObject Navigate(System.Windows.Forms.AccessibleNavigation navDir)
        {
            // Disabling the filter bar in form view because of the possible design:
            // Form View shows only one row.
            if (Grid.DataView == DataViewEnum.Form && (navDir == System.Windows.Forms.AccessibleNavigation.Left
                || navDir == System.Windows.Forms.AccessibleNavigation.Right)) return null;

            // The same remap and form-view rule as data cells apply, so raw Left and Right return
            // null in form view.
            navDir = GetNavigation(navDir);

            // Default to default
            int row = _row;
            int col = _col;

            switch (navDir)
            {
                case System.Windows.Forms.AccessibleNavigation.Down: // Get first cell in the row below
                    row++;
                    row = View.NextVisibleRow(row);
                    // Down leaves the filter bar for the cell in the same column of the next
                    // visible row after this index.
                    return _parent._parent.GetCell(row, col);
                case System.Windows.Forms.AccessibleNavigation.Up:
                    row--;
                    return _parent._parent.GetCell(row, col);
                case System.Windows.Forms.AccessibleNavigation.Previous:
                case System.Windows.Forms.AccessibleNavigation.Left: // Jumping to prior cell in row if exists

                    col--;
                    // Left from column c asks PrevColumn starting at c - 1, and the result goes
                    // straight to the view-level GetCell.
                    col = View.PrevColumn(col);

                    return _parent._parent.GetCell(row, col);
                case System.Windows.Forms.AccessibleNavigation.Next:
                case System.Windows.Forms.AccessibleNavigation.Right: // Jumping to next cell in row if exists

                    col++;
                    col = View.nextColumn(col);

                    return _parent._parent.GetCell(row, col);
                default:
                    return null;
            }
        }

        //
        // Modifies the selection or moves the keyboard focus of the accessible object.
        //
        public override void Select(System.Windows.Forms.AccessibleSelection flags)
        {
            // Only the corner cell responds to selection, by passing it to the parent row; data
            // filter cells ignore every flag.
            if (_col < 0)
            {
                // record selector -> row
                _parent.Select(flags);
                return;
            }
        }
    };
}

/*
 * Exposes one column footer cell, or the footer's leading cell when the column is negative, to
 * accessibility clients. It is read-only: it has no default action and no selection, its state is
 * always Default, and Value repeats Name. Navigation reuses the base cell's form-view rule and
 * direction remap. It never goes below the footer and moves up to the last visible data row.
 */
namespace C1.Win.TrueDBGrid
{
    internal class FooterCellAccessibleObject : CellAccessibleObject
    {
        internal FooterCellAccessibleObject(RowAccessibleObject parent, int row, int col)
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
                return System.Windows.Forms.AccessibleStates.Default;
            }
        }

        //
        // Determines the bounding rectangle of the accessible object in screen coordinates.
        //
        public override System.Drawing.Rectangle Bounds
        {
            get
            {
                System.Drawing.Rectangle rc;
                if (_col < 0)
                {
                    rc = View.GetRecordSelectorRect(_row);
                }
                else
                {
                    rc = View.GetColumnFooterRect(_col);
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
                    return "Footer Row";
                }
                else
                {
                    return View.m_columns[_col].Name + "[Column Footer]";
                }
            }
        }

        public override string Value
        {
            get
            {
                return Name;
            }
        }

        public override string DefaultAction
        {
            get
            {
                return null;
            }
        }

        public override void DoDefaultAction()
        {
        }

        //
        // Navigates to another accessible object.
        //
        public override System.Windows.Forms.AccessibleObject Navigate(System.Windows.Forms.AccessibleNavigation navDir)
        {
            // This is checked before remapping, as in data cells, so form view refuses raw Left
            // and Right.
            if (Grid.DataView == DataViewEnum.Form && (navDir == System.Windows.Forms.AccessibleNavigation.Left
                || navDir == System.Windows.Forms.AccessibleNavigation.Right)) return null;

            navDir = GetNavigation(navDir);

            // Default to default
            int row = _row;
            int col = _col;

            switch (navDir)
            {
                case System.Windows.Forms.AccessibleNavigation.Down: // Get first cell in the row below
                    // Nothing lies below the footer, so Down always gives null.
                    return null;
                case System.Windows.Forms.AccessibleNavigation.Up:
                    // Up starts from the last row index, MaxRows - 1, lets PrevVisibleRow find a
                    // visible row from there, and keeps the same column.
                    row = View.PrevVisibleRow(View.MaxRows - 1);
                    return _parent._parent.GetCell(row, col);
                case System.Windows.Forms.AccessibleNavigation.Previous:
                case System.Windows.Forms.AccessibleNavigation.Left: // Jumping to prior cell in row if exists
                    // The leading cell is the leftmost position, so there is nothing before it.
                    if (col == -1)
                        return null;

                    col--;
                    col = View.PrevColumn(col);

                    return _parent._parent.GetCell(row, col);
                case System.Windows.Forms.AccessibleNavigation.Next:
                case System.Windows.Forms.AccessibleNavigation.Right: // Jumping to next cell in row if exists

                    col++;
                    col = View.nextColumn(col);
                    // Past the last column, the request turns to column -1, the leading cell of
                    // this footer row.
                    if (col == -1)
                        return _parent._parent.GetCell(row, -1);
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
        }
    };
}

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Column header cell. Column -1 is the top-left corner above the record selectors.
    /// </summary>
    internal class HeaderCellAccessibleObject : CellAccessibleObject
    {
        internal HeaderCellAccessibleObject(RowAccessibleObject parent, int row, int col)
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
                    return System.Windows.Forms.AccessibleStates.Selectable;
                }
            }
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
                    rc = View.GetColumnHeadingRect(_col);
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
                    return "Top Left Header Cell";
                }
                else
                {
                    return View.m_columns[_col].Name + "[Column Header]";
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
                if (_col < 0)
                {
                    return null;
                }
                else
                {
                    // A sort action is offered only when the grid allows sorting; the corner cell
                    // never offers one.
                    if (!Grid.canSort())
                    {
                        return null;
                    }
                    return "Press to sort column";
                }
            }
        }

        public override void DoDefaultAction()
        {
            if (_col < 0)
            {
                return;
            }

            if (!Grid.canSort())
            {
                return;
            }

            // Columns with an empty DataField are not sorted.
            if (View.m_columns[_col].DataColumn.DataField.Length > 0)
            {
                View.SortOn(_col);
            }
        }

        //
        // Navigates to another accessible object.
        //
        public override System.Windows.Forms.AccessibleObject Navigate(System.Windows.Forms.AccessibleNavigation navDir)
        {
            // Disabling header in form view because of the possible design:
            // Form View shows only one row.
            if (Grid.DataView == DataViewEnum.Form && (navDir == System.Windows.Forms.AccessibleNavigation.Left
                || navDir == System.Windows.Forms.AccessibleNavigation.Right)) return null;

            // Rotate the directions for inverted and form views before the switch below.
            navDir = GetNavigation(navDir);

            // Default to default
            int row = _row;
            int col = _col;

            switch (navDir)
            {
                case System.Windows.Forms.AccessibleNavigation.Down: // Get first cell in the row below
                    // Down moves into the first cell of special row -2 in the same column.
                    return _parent._parent.GetCell(-2, col);
                case System.Windows.Forms.AccessibleNavigation.Up:
                    return null;
                case System.Windows.Forms.AccessibleNavigation.Previous:
                case System.Windows.Forms.AccessibleNavigation.Left: // Jumping to prior cell in row if exists
                    // The corner cell (-1) is the left end, so there is nothing before it.
                    if (col == -1)
                        return null;

                    // PrevColumn looks back from the column before this one, past hidden columns; GetCell
                    // treats any negative column as the record selector.
                    col--;
                    col = View.PrevColumn(col);

                    return _parent._parent.GetCell(row, col);

                case System.Windows.Forms.AccessibleNavigation.Next:
                case System.Windows.Forms.AccessibleNavigation.Right: // Jumping to next cell in row if exists
                    col++;
                    col = View.nextColumn(col);
                    // When nextColumn finds no further column (-1), the record selector cell is
                    // returned instead.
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
            // Only the corner cell passes selection on to its row; selecting a column header does
            // nothing.
            if (_col < 0)
            {
                // record selector -> row
                _parent.Select(flags);
                return;
            }
        }
    };
}

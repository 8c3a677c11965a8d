namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Accessible row for the filter bar; its children are filter cells, with the record selector
    /// cell first when it is visible.
    /// </summary>
    internal class FilterBarRowAccessibleObject : RowAccessibleObject
    {
        internal FilterBarRowAccessibleObject(ViewAccessibleObject parent, int row)
                : base(parent, row)
        {
        }

        //
        // Determines the descriptive name of the accessible object.
        //
        public override string Name
        {
            get
            {
                return "Filter Bar Row";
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

                // always check which view this row belongs to
                if (Grid.DataView == DataViewEnum.Horizontal)
                {
                    // Only the horizontal view has filter bar bounds here; every other view
                    // reports an empty rectangle mapped to the screen.
                    rc = _parent.GetFilterBarBounds();
                    if (View.m_recordSelectorVisible)
                    {
                        // Grow the rectangle upward by one row height so it also covers the record
                        // selector strip above the filter bar.
                        rc.Height += View.RowHeight;
                        rc.Offset(0, -View.RowHeight);
                    }
                    return Grid.RectangleToScreen(rc);
                }
                else
                {
                    return Grid.RectangleToScreen(rc);
                }
            }
        }

        //
        // Returns the accessible object at the specified screen coordinates.
        //
        public override System.Windows.Forms.AccessibleObject HitTest(int x, int y)
        {
            System.Drawing.Point pt = new System.Drawing.Point(x, y);
            pt = Grid.PointToClient(pt);
            // PointInFilterBar gives a column index, or a negative value when the point is outside
            // every filter cell.
            int col = View.PointInFilterBar(pt);
            if (col >= 0)
            {
                // Child indexes are shifted by one when the record selector is visible, because
                // child 0 is then the selector cell.
                return GetChild(col + (View.m_recordSelectorVisible ? 1 : 0));
            }
            else if (View.m_recordSelectorVisible && pt.X >= 0 && pt.X < View.m_recordSelectorWidth)
            {
                return GetChild(0);
            }
            return null;
        }

        //
        // Navigates to another accessible object.
        //
        public override System.Windows.Forms.AccessibleObject Navigate(System.Windows.Forms.AccessibleNavigation navDir)
        {
            return base.Navigate(navDir);
        }

        //
        // Modifies the selection or moves the keyboard focus of the accessible object.
        //
        public override void Select(System.Windows.Forms.AccessibleSelection flags)
        {
        }

        //
        // Returns the accessible child corresponding to the specified index.
        //
        public override System.Windows.Forms.AccessibleObject GetChild(int index)
        {
            // Child 0 is the record selector (column -1) only while the selector is visible;
            // otherwise index 0 is the first column.
            if (index == 0 && View.m_recordSelectorVisible)
            {
                return new FilterCellAccessibleObject(this, _row, -1);
            }
            else
            {
                // Undo the selector offset so the index maps onto the column list.
                if (View.m_recordSelectorVisible)
                    index--;
                if (index >= 0 && index < View.m_columns.Count)
                {
                    return new FilterCellAccessibleObject(this, _row, index);
                }
            }
            // Indexes outside the selector and the column range give null.
            return null;
        }
    };
}

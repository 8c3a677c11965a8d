/*
 * Exposes the column footer row as an accessible row whose children are footer cells. It inherits
 * Grid, View, the child count and navigation from RowAccessibleObject. It replaces the bounds, hit
 * testing and child creation, and it ignores selection requests.
 */
namespace C1.Win.TrueDBGrid
{
    internal class FooterRowAccessibleObject : RowAccessibleObject
    {
        internal FooterRowAccessibleObject(ViewAccessibleObject parent, int row)
                : base(parent, row)
        {
        }

        public override string Name
        {
            get
            {
                return "Column Footer Row";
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
                if (Grid.DataView == DataViewEnum.Inverted || Grid.DataView == DataViewEnum.Form)
                {
                    // In inverted and form layouts, the rectangle is stretched upward by one row
                    // height when the record selector is shown. For example, Y 100, height 50 and
                    // row height 20 give Y 80, height 70.
                    rc = View.m_footerRect;
                    if (View.m_recordSelectorVisible)
                    {
                        rc.Height += View.RowHeight;
                        rc.Offset(0, -View.RowHeight);
                    }
                    return Grid.RectangleToScreen(rc);
                }
                else
                {
                    rc = View.m_footerRect;
                    if (View.m_recordSelectorVisible)
                    {
                        // Otherwise it is stretched left by the selector width. For example, X 40,
                        // width 200 and selector 20 give X 20, width 220, with the right edge
                        // staying at 240.
                        rc.Width += View.m_recordSelectorWidth;
                        rc.Offset(-View.m_recordSelectorWidth, 0);
                    }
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
            // A footer column found at the point is shifted by one child when the selector
            // occupies child 0. A point left of the data, within the selector width, maps to child
            // 0.
            int col = View.PointInColFooter(pt);
            if (col >= 0)
            {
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
            if (index == 0 && View.m_recordSelectorVisible)
            {
                // Children are created afresh on each call. Index 0 is the leading cell when the
                // selector is shown, later indices map to column index - 1, and out-of-range
                // indices return null.
                return new FooterCellAccessibleObject(this, _row, -1);
            }
            else
            {
                if (View.m_recordSelectorVisible)
                    index--;
                if (index >= 0 && index < View.m_columns.Count)
                {
                    return new FooterCellAccessibleObject(this, _row, index);
                }
            }
            return null;
        }

    };
}

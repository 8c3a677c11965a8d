/*
 * Exposes a C1TrueDBGrid to accessibility clients as a tree. The root's children are an optional
 * group-bar pane followed by one object per split. Each split's children are the header,
 * filter-bar and footer pseudo-rows (row numbers -1, -2 and -3, each present only when enabled and
 * not in Form view) followed by its data rows. Hit testing descends from screen coordinates: the
 * grid picks the group bar or the view under the point, and the view picks a pseudo-row or data
 * row and defers to that row's HitTest. Every wrapper is constructed anew on each call, so two
 * results for the same split are distinct objects.
 */
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TrueDBGrid
{
    internal class GridAccessibleObject : Control.ControlAccessibleObject
    {
        public GridAccessibleObject(C1TrueDBGrid grid)
            : base(grid)
        {
        }

        /// <summary>
        /// Null when the owning control is not a C1TrueDBGrid.
        /// </summary>
        internal C1TrueDBGrid Grid
        {
            get
            {
                return Owner as C1TrueDBGrid;
            }
        }

        /// <summary>
        /// True only in GroupBy data view with the grouping area shown.
        /// </summary>
        internal bool HasGroupBar
        {
            get
            {
                if (Grid.DataView != DataViewEnum.GroupBy)
                    return false;

                if (!Grid.GroupByAreaVisible)
                    return false;

                return true;
            }
        }

        public override int GetChildCount()
        {
            // The group bar, when present, counts as one extra child before the splits.
            return Grid.m_splits.Count + (HasGroupBar ? 1 : 0);
        }

        public override AccessibleObject GetChild(int index)
        {
            // GetChild() is called with index=-1 when using the Active Accessibility Proxy
            // on *some* computers.
            if (index < 0)
                return null;

            // The group bar takes index 0, so split indices shift down by one. For example, index
            // 2 maps to split 1.
            if (HasGroupBar)
            {
                if (index == 0)
                {
                    return new GroupBarAccessibleObject(this);
                }
                index--;
            }

            BaseGrid.View view = Grid.m_splits[index];
            return new ViewAccessibleObject(this, view);
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // x and y are screen coordinates and are converted to client coordinates for the group
            // bar and view checks. The view's own HitTest still receives the screen coordinates,
            // since it converts them itself.
            Point p = new Point(x, y);
            p = Grid.PointToClient(p);

            if (HasGroupBar)
            {
                if (Grid.GroupRect.Contains(p))
                    return new GroupBarAccessibleObject(this);
            }

            BaseGrid.View view = Grid.m_views._viewContaining(p);
            if (view != null)
            {
                return new ViewAccessibleObject(this, view).HitTest(x, y);
            }

            return base.HitTest(x, y);
        }

        public override AccessibleObject GetFocused()
        {
            // Returns null when the grid lacks focus or has no current view.
            if (Grid.Focused)
            {
                // screen readers will call this method only when the grid is in focus
                BaseGrid.View view = Grid.m_views.CurrentView;
                if (view != null)
                {
                    return new ViewAccessibleObject(this, view);
                }
            }

            return null;
        }

        public override AccessibleObject GetSelected()
        {
            // Selection is reported as the same object as focus.
            return GetFocused();
        }

        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            // Only FirstChild and LastChild are answered, and only from the splits list. Other
            // directions and an empty list give null.
            if (Grid.m_splits.Count > 0)
            {
                switch (navDir)
                {
                    case AccessibleNavigation.FirstChild:
                        return new ViewAccessibleObject(this, Grid.m_splits[0]);

                    case AccessibleNavigation.LastChild:
                        return new ViewAccessibleObject(this, Grid.m_splits[Grid.m_splits.Count - 1]);
                }
            }

            return null;
        }
    }

    /// <summary>
    /// A fixed pane for the grouping area. Its bounds are GroupRect converted to screen
    /// coordinates, and its name is built from the grid's Name.
    /// </summary>
    internal class GroupBarAccessibleObject : AccessibleObject
    {
        internal GridAccessibleObject _parent;

        internal GroupBarAccessibleObject(GridAccessibleObject parent)
        {
            this._parent = parent;
        }

        internal C1TrueDBGrid Grid
        {
            get
            {
                return _parent.Grid;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                return _parent;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Pane;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                return AccessibleStates.Default;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                Rectangle r = Grid.GroupRect;
                return Grid.RectangleToScreen(r);
            }
        }

        public override string Name
        {
            get
            {
                return "Group Bar of " + Grid.Name;
            }
        }
    }

    /// <summary>
    /// Wraps one split. Its children are pseudo-rows and data rows, and it moves to neighbouring
    /// splits by grid position or tab order.
    /// </summary>
    internal class ViewAccessibleObject : AccessibleObject
    {
        internal GridAccessibleObject _parent;
        internal BaseGrid.View _view;

        internal ViewAccessibleObject(GridAccessibleObject parent, BaseGrid.View view)
        {
            this._parent = parent;
            this._view = view;
        }

        internal C1TrueDBGrid Grid
        {
            get
            {
                // The grid is taken from the view's owner rather than from the parent object.
                return _view.m_owner as C1TrueDBGrid;
            }
        }

        internal BaseGrid.View View
        {
            get
            {
                return _view;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                return _parent;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Pane;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                // Focusable and Selectable are added only when the view allows focus. Selected is
                // added when the view is the grid's current view.
                AccessibleStates st = AccessibleStates.Default;
                if (_view.m_allowFocus)
                    st |= AccessibleStates.Focusable | AccessibleStates.Selectable;
                if (_view == Grid.m_views.CurrentView)
                    st |= AccessibleStates.Selected;
                return st;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                Rectangle r = _view.ClientRect;
                return Grid.RectangleToScreen(r);
            }
        }

        public override string Name
        {
            get
            {
                // The internal name is preferred, then the name, then the split's position. For
                // example, a split in row 1, column 0 yields "Split[1,0]". An empty string is
                // returned when none apply.
                if (!string.IsNullOrEmpty(_view.m_internalName))
                    return _view.m_internalName;
                if (!string.IsNullOrEmpty(_view.m_name))
                    return _view.m_name;

                for (int c = 0; c < Grid.m_splits.m_colCount; c++)
                    for (int r = 0; r < Grid.m_splits.m_rowCount; r++)
                        if (_view == Grid.m_splits[r, c])
                        {
                            return string.Format("Split[{0},{1}]", r, c);
                        }

                return string.Empty;
            }
        }

        public override string Value
        {
            get
            {
                return Name;
            }
        }

        private C1.Win.TrueDBGrid.BaseGrid.View GetNextView()
        {
            // Tabbing across splits is forced on only for this lookup and restored right after. A
            // result equal to this view means there is no other split, so null is returned.
            bool tas = Grid.m_tabAcrossSplits;
            Grid.m_tabAcrossSplits = true;
            BaseGrid.View view = Grid.m_views.tabNextSplit(_view);
            Grid.m_tabAcrossSplits = tas;

            if (view == null || view == _view)
                return null;

            return view;
        }

        private C1.Win.TrueDBGrid.BaseGrid.View GetPrevView()
        {
            // Mirrors GetNextView using the previous-split order.
            bool tas = Grid.m_tabAcrossSplits;
            Grid.m_tabAcrossSplits = true;
            BaseGrid.View view = Grid.m_views.tabPrevSplit(_view);
            Grid.m_tabAcrossSplits = tas;

            if (view == null || view == _view)
                return null;

            return view;
        }

        private C1.Win.TrueDBGrid.BaseGrid.View GetUpView()
        {
            // Return the view one row above the current view

            // Splits are arranged within SplitView by rows and columns.  Range is from 0 to count - 1
            for (int r = 0; r < Grid.m_splits.m_rowCount; r++)
            {
                for (int c = 0; c < Grid.m_splits.m_colCount; c++)
                {
                    // Only the same column in the adjacent row is considered. An unfocusable split
                    // there ends the search with null rather than looking further up.
                    if (_view == Grid.m_splits[r, c])
                    {
                        if (r == 0) // top most split
                            return null;

                        // get the view of the column above this view
                        if (Grid.m_splits[r - 1, c].m_allowFocus) // need to have focus to be jumped to
                            return Grid.m_splits[r - 1, c];
                        else
                            return null;
                    }
                }
            }

            return null;
        }

        private C1.Win.TrueDBGrid.BaseGrid.View GetDownView()
        {
            // Return the view one row below the current view

            // Splits are arranged within SplitView by rows and columns.  Range is from 0 to count - 1
            for (int r = 0; r < Grid.m_splits.m_rowCount; r++)
            {
                for (int c = 0; c < Grid.m_splits.m_colCount; c++)
                {
                    // Only the split directly below in the same column is considered, and it must
                    // allow focus.
                    if (_view == Grid.m_splits[r, c])
                    {
                        if (r == Grid.m_splits.m_rowCount - 1) // down most split
                            return null;

                        // get the view in the column below
                        if (Grid.m_splits[r + 1, c].m_allowFocus) // need to have focus to be jumped to
                            return Grid.m_splits[r + 1, c];
                        else
                            return null;
                    }
                }
            }
            return null;
        }

        internal RowAccessibleObject GetRow(int row)
        {
            // The negative sentinels select pseudo-rows: -1 is the header, -2 the filter bar and
            // -3 the footer, each only when enabled. Non-negative values address data rows.
            // Anything else gives null. Unlike GetChild, no Form-view check is made here.
            if (row == -1 && View.m_colHeaders)
                return new HeaderRowAccessibleObject(this, -1);
            if (row == -2 && View.FilterBarVisible)
                return new FilterBarRowAccessibleObject(this, -2);
            if (row == -3 && View.m_colFooters)
                return new FooterRowAccessibleObject(this, -3);
            if (row >= 0 && row < View.m_rows.Count)
            {
                return new RowAccessibleObject(this, row);
            }
            return null;
        }

        internal CellAccessibleObject GetCell(int row, int col)
        {
            RowAccessibleObject r = GetRow(row);
            if (r != null)
                return r.GetCell(col);
            return null;
        }

        private bool HasColHeaders
        {
            get
            {
                // Form view never exposes header, filter-bar or footer pseudo-rows. At least one
                // visible column is also required.
                if (Grid.DataView == DataViewEnum.Form)
                    return false;

                return View.m_colHeaders && View.VisibleCols > 0;
            }
        }

        private bool HasColFooters
        {
            get
            {
                if (Grid.DataView == DataViewEnum.Form)
                    return false;

                return View.m_colFooters && View.VisibleCols > 0;
            }
        }

        private bool HasFilterBar
        {
            get
            {
                if (Grid.DataView == DataViewEnum.Form)
                    return false;

                return View.FilterBarVisible && View.VisibleCols > 0;
            }
        }

        public override int GetChildCount()
        {
            return (HasColHeaders ? 1 : 0) + (HasColFooters ? 1 : 0) + (HasFilterBar ? 1 : 0) + View.m_rows.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            // The order is header, filter bar, footer, then data rows. For example, with a header
            // and filter bar but no footer, index 2 is data row 0.
            if (HasColHeaders)
            {
                if (index == 0)
                    return new HeaderRowAccessibleObject(this, -1);
                index--;
            }
            if (HasFilterBar)
            {
                if (index == 0)
                    return new FilterBarRowAccessibleObject(this, -2);
                index--;
            }
            if (HasColFooters)
            {
                if (index == 0)
                    return new FooterRowAccessibleObject(this, -3);
                index--;
            }

            if (index >= 0 && index < View.m_rows.Count)
            {
                return new RowAccessibleObject(this, index);
            }

            return null;
        }

        internal Rectangle GetFilterBarBounds()
        {
            // Only a Split carries a filter rectangle. Other views give Rectangle.Empty, which
            // never contains a point.
            Split split = _view as Split;
            if (split != null)
            {
                return split.m_filterRect;
            }
            return Rectangle.Empty;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            Point p = new Point(x, y);
            p = Grid.PointToClient(p);

            AccessibleObject ret = null;

            // offset counts the pseudo-rows present and advances even after a match, so a data row
            // index maps to the same child index GetChild uses.
            int offset = 0;

            if (HasColHeaders)
            {
                if (_view.m_headerRect.Contains(p))
                {
                    ret = GetChild(offset);
                }
                offset++;
            }

            if (HasFilterBar)
            {
                if (ret == null)
                {
                    if (GetFilterBarBounds().Contains(p))
                    {
                        ret = GetChild(offset);
                    }
                }
                offset++;
            }

            if (HasColFooters)
            {
                if (ret == null)
                {
                    if (_view.m_footerRect.Contains(p))
                    {
                        ret = GetChild(offset);
                    }
                }
                offset++;
            }


            if (ret == null)
            {
                int tmpRet = -1;
                // Data rows are found through RowAt and shifted past the pseudo-rows.
                if (_view.RowAt(p, out tmpRet) && tmpRet >= 0)
                {
                    ret = GetChild(tmpRet + offset);
                }
            }

            if (ret != null)
            {
                // The matched child refines the hit further. If it returns null, or nothing
                // matched at all, this view is returned.
                ret = ret.HitTest(x, y);
            }

            return ret != null ? ret : this;
        }

        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            // Up and Down follow the split grid. Right/Next and Left/Previous follow tab order
            // across splits. Each target is wrapped with the same grid parent, and no target gives
            // null.
            switch (navDir)
            {
                case AccessibleNavigation.Down:
                    {
                        BaseGrid.View view = GetDownView();
                        if (view != null)
                            return new ViewAccessibleObject(this._parent, view);
                    }
                    break;
                case AccessibleNavigation.Up:
                    {
                        BaseGrid.View view = GetUpView();
                        if (view != null)
                            return new ViewAccessibleObject(this._parent, view);
                    }
                    break;
                case AccessibleNavigation.Right:
                case AccessibleNavigation.Next:
                    {
                        BaseGrid.View view = GetNextView();
                        if (view != null)
                            return new ViewAccessibleObject(this._parent, view);
                    }
                    break;
                case AccessibleNavigation.Left:
                case AccessibleNavigation.Previous:
                    {
                        BaseGrid.View view = GetPrevView();
                        if (view != null)
                            return new ViewAccessibleObject(this._parent, view);
                    }
                    break;
                case AccessibleNavigation.FirstChild:
                    {
                        return GetChild(0);
                    }
                case AccessibleNavigation.LastChild:
                    {
                        if (GetChildCount() > 0)
                            return GetChild(GetChildCount() - 1);
                    }
                    break;
            }

            return null;
        }

        public override void Select(AccessibleSelection flags)
        {
            // The flags are applied in this order, so the last matching assignment wins. For
            // example, AddSelection with RemoveSelection leaves no current view, while
            // RemoveSelection with TakeFocus leaves this view current.
            if (((flags & AccessibleSelection.AddSelection) != 0) ||
                ((flags & AccessibleSelection.ExtendSelection) != 0))
                Grid.m_views.SetCurrentView(_view);
            if ((flags & AccessibleSelection.RemoveSelection) != 0)
                Grid.m_views.SetCurrentView(null);
            if (((flags & AccessibleSelection.TakeSelection) != 0) ||
                ((flags & AccessibleSelection.TakeFocus) != 0))
                Grid.m_views.SetCurrentView(_view);
        }
    }

    /// <summary>
    /// The column-header pseudo-row, whose children are header cells for the record selector and
    /// for each column.
    /// </summary>
    internal class HeaderRowAccessibleObject : RowAccessibleObject
    {
        internal HeaderRowAccessibleObject(ViewAccessibleObject parent, int row)
            : base(parent, row)
        {
        }

        public override string Name
        {
            get
            {
                return "Column Header Row";
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                // In Inverted and Form views the selector strip lies above the headings, so the
                // rectangle grows upward by RowHeight. Otherwise it widens leftward by the
                // record-selector width.
                if (Grid.DataView == DataViewEnum.Inverted || Grid.DataView == DataViewEnum.Form)
                {
                    // here header is on the right. we should move it a bit to left
                    Rectangle r = View.m_headerRect;
                    if (View.m_recordSelectorVisible)
                    {
                        r.Height += View.RowHeight;
                        r.Offset(0, -View.RowHeight);
                    }
                    return Grid.RectangleToScreen(r);
                }
                else
                {
                    Rectangle r = View.m_headerRect;
                    if (View.m_recordSelectorVisible)
                    {
                        r.Width += View.m_recordSelectorWidth;
                        r.Offset(-View.m_recordSelectorWidth, 0);
                    }
                    return Grid.RectangleToScreen(r);
                }
            }
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            Point p = new Point(x, y);
            p = Grid.PointToClient(p);
            // A header column hit maps to its cell, shifted by one when the record-selector cell
            // occupies child 0. Failing that, a client X in [0, selector width) selects the
            // selector cell.
            int col = View.PointInColHeader(p);
            if (col >= 0)
            {
                return GetChild(col + (View.m_recordSelectorVisible ? 1 : 0));
            }
            if (View.m_recordSelectorVisible && p.X >= 0 && p.X < View.m_recordSelectorWidth)
            {
                return GetChild(0);
            }

            return null;
        }

        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            return base.Navigate(navDir);
        }

        /// <summary>
        /// Selection requests on the header row are ignored.
        /// </summary>
        public override void Select(AccessibleSelection flags)
        {
        }

        public override AccessibleObject GetChild(int index)
        {
            // recordSelector + columns
            if (index == 0 && View.m_recordSelectorVisible)
            {
                // The record-selector cell uses column -1. Column cells index every column in the
                // collection, hidden ones included.
                return new HeaderCellAccessibleObject(this, this._row, -1);
            }
            if (View.m_recordSelectorVisible)
                index--;
            // ^ recordSelector + columns

            if (index >= 0 && index < View.m_columns.Count)
            {
                return new HeaderCellAccessibleObject(this, this._row, index);
            }
            return null;
        }
    }
}

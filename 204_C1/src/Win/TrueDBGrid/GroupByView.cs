/*
 * Turns a grid split into a grouped outline: data rows are split into nested group header and
 * footer rows by the grid's grouped columns. The displayed row list holds the group rows that are
 * showing plus the data rows of opened groups. InitializeRows rebuilds the tree through
 * _doTheGroupings, _createGroups and _addGroup, then opens groups that start expanded or are
 * listed in ExpandedGroupRows. ToggleRow splices a group's children into or out of the displayed
 * list and repeats the toggle on other splits that share the vertical scroll group. Each view row
 * carries its data row index in ordinal, so the data access, current-row, error and removal
 * methods translate between the two. Painting, hit testing and column dragging allow for the
 * expand icon indent, group header cells with aggregates, and columns dropped into the grouping
 * area.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Data;


using Convert = System.Convert;
using DataRow = System.Data.DataRow;
using DataTable = System.Data.DataTable;
using DataRowCollection = System.Data.DataRowCollection;
using DataColumnCollection = System.Data.DataColumnCollection;
using Control = System.Windows.Forms.Control;
using C1.Win.TrueDBGrid.Styles;
using static C1.Win.TrueDBGrid.Style;

using C1.Win.TrueDBGrid.Localization;

namespace C1.Win.TrueDBGrid
{
    #region GroupByView

    /// <summary>
    /// A Split whose m_rows holds the displayed mix of GroupRow headers, GroupRow footers and plain
    /// ViewRows. Plain rows carry their data row index in ordinal, while group rows carry a data
    /// range in m_startRow..m_endRow and their children in their own m_rows.
    /// </summary>
    internal class GroupByView : Split
    {
        // nodes is all the groups and rows + group footers (that are in rows collection above)
        private BaseGrid.ViewRowList m_nodes;
        /// <summary>
        /// Grouped texts whose groups _doTheGroupings opens after each regroup, at whatever level a
        /// group with that text appears.
        /// </summary>
        internal List<string> ExpandedGroupRows { get; set; } = new List<string>();
        /// <summary>
        /// True only while groupColumnMoving runs or until ResetResize; it switches the insertion
        /// point logic to the rules for a column dragged out of the grouping area.
        /// </summary>
        private bool m_groupMove;
        /// <summary>
        /// Set by DisplayInsertionPoint when the pointer is past two thirds of the last column's
        /// heading; the drop then inserts after that column, passing an atend of 1 to
        /// syncGroupColumns.
        /// </summary>
        private bool m_insertLast;
        /// <summary>
        /// Reentry guard for _doTheGroupings.
        /// </summary>
        private bool m_doingGrouping;
        /// <summary>
        /// Data row index of the current row. SetCurrentRowIndex returns at once when asked for
        /// this same value, so SortOn resets it to 0 to let the next call through.
        /// </summary>
        private int m_currentOrdinal;
        /// <summary>
        /// Set on a split while it replays a toggle that came from another split, so it does not
        /// forward that toggle again.
        /// </summary>
        private bool _ignoreGroupNotification;
        /// <summary>
        /// Blocks reentry into ToggleRow on this split while it forwards a toggle to the other
        /// splits.
        /// </summary>
        private bool _ignoreToggle;
        /// <summary>
        /// When true, GetData computes aggregates even for grouped columns instead of returning the
        /// group's text; _drawGroupedRow sets it only while it draws aggregate cells.
        /// </summary>
        private bool _getAggregateData;
        /// <summary>
        /// Set during ExpandAllRows and CollapseAllRows so each ToggleRow skips its own layout and
        /// repaint, which then run once at the end.
        /// </summary>
        private bool _isExpandingCollapsingGroupRows;
        /// <summary>
        /// Static, so one flag is shared by every GroupByView. SortOn clears it so InitializeRows
        /// does nothing while the data is re-sorted.
        /// </summary>
        private static bool _regroup = true;

        internal GroupByView()
            : base()
        {
            m_nodes = new C1.Win.TrueDBGrid.BaseGrid.ViewRowList(this);
        }
        internal GroupByView(C1TrueDBGrid grid)
            : base(grid)
        {
            m_nodes = new C1.Win.TrueDBGrid.BaseGrid.ViewRowList(this);
        }
        /// <summary>
        /// When the other view is also a GroupByView, its node tree and displayed rows are taken
        /// into lists owned by this view.
        /// </summary>
        internal GroupByView(BaseGrid.View other) : base(other)
        {
            m_nodes = new C1.Win.TrueDBGrid.BaseGrid.ViewRowList(this);
            if (other is GroupByView)
            {
                m_nodes = new C1.Win.TrueDBGrid.BaseGrid.ViewRowList(this, ((GroupByView)other).m_nodes);
                m_rows = new C1.Win.TrueDBGrid.BaseGrid.ViewRowList(this, ((GroupByView)other).m_rows);
            }
        }
        /// <summary>
        /// After base attachment, rebuilds GroupedColumns from m_groupIndex, which holds indexes
        /// into m_columns. Columns already in the collection are skipped, so reattaching adds no
        /// duplicates. It then subscribes to GroupInfoChanged on every grid column.
        /// </summary>
        internal override void Attach(C1.Win.TrueDBGrid.BaseGrid.Frame owner)
        {
            base.Attach(owner);
            if (m_groupIndex != null)
            {
                int n = m_groupIndex.Length;
                for (int x = 0; x < n; x++)
                {
                    C1DisplayColumn dc = m_columns[m_groupIndex[x]];
                    if (this.GroupedColumns.IndexOf(dc.DataColumn) == -1)
                    {
                        this.GroupedColumns._add(dc.DataColumn);
                    }
                }
            }
            attachGroupInfoHandlers();
        }
        internal override void attachStyleHandlers()
        {
            base.attachStyleHandlers();

            m_styleGroup.StyleChanged +=
                new Style.GridStyleEventHandler(OnGroupStyleChanged);
        }

        /// <summary>
        /// Removing a newly created delegate works because delegate equality compares target and
        /// method, so this undoes the subscription made in attachStyleHandlers.
        /// </summary>
        internal override void DetachStyleHandlers()
        {
            base.DetachStyleHandlers();
            m_styleGroup.StyleChanged -=
                new Style.GridStyleEventHandler(OnGroupStyleChanged);
        }
        /// <summary>
        /// The group style affects only the grouping area, so its changes invalidate just
        /// groupRect.
        /// </summary>
        private void OnGroupStyleChanged(
            object sender, C1.Win.TrueDBGrid.Styles.GridStyleEventArgs e)
        {
            this.Invalidate(this.groupRect);
        }
        /// <summary>
        /// A grouping option change can change the offsets, so layout runs before a full repaint.
        /// </summary>
        private void OnGroupInfoChanged(object sender, EventArgs e)
        {
            this.OnSize(false);
            this.Invalidate();
        }
        /// <summary>
        /// Subscribes on every grid column's GroupInfo, not only the grouped ones; does nothing
        /// while there is no owner.
        /// </summary>
        private void attachGroupInfoHandlers()
        {
            if (m_owner != null)
            {
                int n = m_owner.m_gridColumns.Count;
                for (int x = 0; x < n; x++)
                {
                    m_owner.m_gridColumns[x].GroupInfo.GroupInfoChanged +=
                        new GroupInfo.GroupInfoChangedEventHandler(OnGroupInfoChanged);
                }
            }
        }
        internal override void InitializeColumns(C1DataColumnCollection gridCols)
        {
            base.InitializeColumns(gridCols);
            // Handlers are attached again after base initialization, so the columns set up there
            // also report grouping changes.
            attachGroupInfoHandlers();
        }

        /// <summary>
        /// Used when nothing is grouped, so view row i maps directly to data row i. With
        /// AllowAddNew the final add-new row is skipped and keeps its own ordinal, which AddRow
        /// sets to -1.
        /// </summary>
        private void initOrdinals()
        {
            int n = m_rows.Count;
            if (this.AllowAddNew)
            {
                n--;
            }
            for (int i=0;i<n;i++)
                m_rows[i].ordinal = i;
        }

        private bool ShouldRegroup { get { return _regroup; } set { _regroup = value; } }
        /// <summary>
        /// When ShouldRegroup is false the whole call is skipped, including the base row setup, and
        /// the flag stays false until SortOn restores it. Otherwise rows are rebuilt and then
        /// either grouped or given identity ordinals.
        /// </summary>
        internal override void InitializeRows(int nRows)
        {
            if (ShouldRegroup)
            {
                base.InitializeRows(nRows);
                if (m_nodes == null)
                    m_nodes = new C1.Win.TrueDBGrid.BaseGrid.ViewRowList(this);
                if (GroupedColumns != null && GroupedColumns.Count != 0)
                    _doTheGroupings();
                else
                    this.initOrdinals();
                ShouldRegroup = true; // we want to reset this.
            }
        }

        // recursively collapses all subnodes of row - assumes that row is opened.
        private void CollapseRow(int row, C1.Win.TrueDBGrid.BaseGrid.ViewRowList vrl)
        {
            // The displayed descendants of the group sit together right after row, so each removal
            // is at row + 1 and only the count of removals matters. Each entry of vrl removes one
            // row, and an opened nested group first recurses to remove its own displayed children
            // and is then marked closed. Example: an opened subgroup with three data rows plus a
            // closed sibling subgroup removes 3 + 1 + 1 = 5 rows. Footer rows are never opened, so
            // each counts as one.
            GroupRow grow = m_rows[row] as GroupRow;
            if (grow == null)
                return;
            for (int i = 0; i < vrl.Count; i++)
            {
                C1.Win.TrueDBGrid.BaseGrid.ViewRow vr = vrl[i];
                if (vr is GroupRow)
                {
                    grow = (GroupRow)vr;
                    if (grow.Opened && grow.RowType != RowTypeEnum.FooterRow)
                    {
                        CollapseRow(row, grow.m_rows);
                        grow.Opened = false;
                    }
                }
                m_rows.RemoveAt(row + 1);
            }
        }
        // expands one row - assumes that row is unopened.
        private void ExpandRow(int row)
        {
            // Inserts only the group's direct children after it, so nested groups show as closed
            // rows until toggled. The caller sets Opened.
            GroupRow grow = (GroupRow)m_rows[row];
            if (grow == null || grow.Opened || grow.RowType == RowTypeEnum.FooterRow)
                return;
            C1.Win.TrueDBGrid.BaseGrid.ViewRowList vrl = grow.m_rows;
            row++;
            m_rows.InsertList(row, vrl);
        }
        private void ExpandAllRows(int row, bool expandSubRows)
        {
            // ExpandGroupRow reaches this with row -1; values below -1 do nothing.
            if (row < -1)
            {
                return;
            }
            int iTopRow = this.m_rows.Count - 1;
            try
            {
                _isExpandingCollapsingGroupRows = true;
                // Walks from the last displayed row upward, so rows inserted below irow never
                // shift the indexes still to visit.
                for (int irow = iTopRow; irow >= 0; irow--)
                {
                    ExpandGroupRow(irow, expandSubRows);
                }
            }
            finally
            {
                _isExpandingCollapsingGroupRows = false;
                this.OnSize(false);
                this.Invalidate();
            }
        }

        /// <summary>
        /// A negative row expands every group row. Otherwise it toggles one closed, non-footer
        /// group open.
        /// </summary>
        public override void ExpandGroupRow(int row, bool expandSubRows)
        {
            if (row < 0)
            {
                ExpandAllRows(row, expandSubRows);
                return;
            }
            GroupRow grow = m_rows[row] as GroupRow;
            if (grow == null || grow.Opened || grow.RowType == RowTypeEnum.FooterRow)
                return;
            this.ToggleRow(row);
            if (expandSubRows)
            {
                // The children just inserted are visited from last to first so that expanding one
                // does not move the others still to visit; children that are data rows return at
                // once.
                int irow = row + 1;
                for (int subRow = irow + grow.m_rows.Count - 1; subRow >= irow; subRow--)
                {
                    ExpandGroupRow(subRow, expandSubRows);
                }
            }
        }

        /// <summary>
        /// Mirrors ExpandAllRows: -1 collapses every group, bottom row first, with a single layout
        /// and repaint in the finally block.
        /// </summary>
        private void CollapseAllRows(int row)
        {
            if (row < -1)
            {
                return;
            }
            int iTopRow = this.m_rows.Count - 1;
            try
            {
                _isExpandingCollapsingGroupRows = true;
                for (int irow = iTopRow; irow >= 0; irow--)
                {
                    CollapseGroupRow(irow);
                }
            }
            finally
            {
                _isExpandingCollapsingGroupRows = false;
                this.OnSize(false);
                this.Invalidate();
            }
        }

        /// <summary>
        /// A negative row collapses all groups; otherwise only an opened group row is toggled
        /// closed.
        /// </summary>
        public override void CollapseGroupRow(int row)
        {
            if (row < 0)
            {
                CollapseAllRows(row);
                return;
            }
            GroupRow grow = m_rows[row] as GroupRow;
            if (grow == null || !grow.Opened) { return; }
            ToggleRow(row);
        }

        /// <summary>
        /// Editing ends before a toggle unless the filter bar is active.
        /// </summary>
        private bool ShouldExitEdit()
        {
            return !FilterActive;
        }

        /// <summary>
        /// Opens or closes the group at a displayed row index. The steps run in order: leave edit
        /// mode, raise expand or collapse to the owner (which may cancel), clear cached styles,
        /// splice the displayed rows, flip Opened, then reset the top and bottom rows.
        /// </summary>
        internal void ToggleRow(int row)
        {
            if (_ignoreToggle)
            {
                return;
            }
            if (row >= m_rows.Count)
            {
                return;
            }

            // 91060 FB: microsoft is always expanding the current selected row - this works
            // ok with editing or adding a new row (matches standard behavior)
            if (this.ShouldExitEdit() && !this.ExitEdit())
            {
                return;
            }
            GroupRow grow = m_rows[row] as GroupRow;
            if (grow == null)
            {
                return;
            }
          
            if (grow.RowType == RowTypeEnum.FooterRow)
            {
                return;
            }
            BandEventArgs e = new BandEventArgs(row);
            if (grow.Opened)
            {
                m_owner.NotifyCollapse(e);
            }
            else
            {
                m_owner.NotifyExpand(e);
            }
            if (e.Cancel)
                return;

            // Cached styles are cleared before the displayed rows change position.
            this.ClearCachedStyles();
            
            C1.Win.TrueDBGrid.BaseGrid.ViewRowList vrl = grow.m_rows;
            if (grow.Opened)
            {
                CollapseRow(row, vrl);
            }
            else
            {
                ExpandRow(row);
            }
            // ExpandRow refuses a group that is already open, so the flag may only flip after the
            // splice.
            grow.Opened = !grow.Opened;
            this.ResetTopBottomRow();
            // Collapsing shortens m_rows, so the current row is clamped; with 10 rows left and
            // m_currentRow at 14, it becomes 9.
            if (m_currentRow > MaxRows - 1)
            {
                m_currentRow = MaxRows - 1;
            }

            //no need to update offsets every time if we might be in the process of collapsing all rows...
            if (!_isExpandingCollapsingGroupRows)
            {
                this.OnSize(false);
                this.Invalidate();
            }            

            // update other splits with group info
            _ignoreToggle = true;
            // Other splits in the same vertical scroll group show the same rows, so the same index
            // is toggled there. Each target has _ignoreGroupNotification set for the call, so it
            // does not forward again, and its earlier value is restored. The loop treats every
            // split as a GroupByView.
            if (!_ignoreGroupNotification)
            {
                foreach (GroupByView view in m_owner.m_splits)
                {
                    if (view != this && view.m_vertScrollGroup == this.m_vertScrollGroup)
                    {
                        bool flag = view._ignoreGroupNotification;
                        view._ignoreGroupNotification = true;
                        view.ToggleRow(row);
                        view._ignoreGroupNotification = flag;
                    }
                }
            }
            _ignoreToggle = false;
        }

        /// <summary>
        /// Group rows never show cell buttons and out-of-range rows give false, except that with
        /// the filter bar active the base decides.
        /// </summary>
        internal override bool RenderButtonOnRow(int row)
        {
            if (FilterActive)
            {
                return base.RenderButtonOnRow(row);
            }
            if ((row < 0) || (row > (m_rows.Count - 1))) { return false; }
            if (m_rows[row] is GroupRow) { return false; }
            return base.RenderButtonOnRow(row);
        }

        /// <summary>
        /// Clicks on group rows or out-of-range rows never reach a cell button.
        /// </summary>
        internal override bool ClickButton(Point p, int row, int col)
        {
            if ((row < 0) || (row > (m_rows.Count - 1))) { return false; }
            if (m_rows[row] is GroupRow) { return false; }
            return base.ClickButton(p, row, col);
        }

        /// <summary>
        /// A press on the expand icon of a group row toggles it; GetGroupedRects supplies the icon
        /// rectangle. The base handler runs in every case.
        /// </summary>
        internal override void OnMouseDown(MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            int row;
            if (RowAt(p, out row) && ShowExpandIcons)
            {
                int toggleRow = row;
                if (m_rows[toggleRow] is GroupRow)
                {
                    Rectangle b, b1, b2, b3;
                    this.GetGroupedRects(row, out b, out b1, out b2, out b3);
                    if (b.Contains(p))
                    {
                        ToggleRow(toggleRow);
                    }
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// In right-to-left layout the icons sit inside the first column, so its text area is
        /// narrowed: a group row by (Level + 1) icon widths and a data row by one width per grouped
        /// column. With two grouped columns and 16-pixel icons, a level 0 header loses 16 pixels
        /// and a data row loses 32.
        /// </summary>
        internal override Rectangle GetCellTextRect(int row, int col)
        {
            Rectangle b = base.GetCellTextRect(row, col);
            if (col == GetLeftCol(false) && IsRTL)
            {
                GroupRow gr = m_rows[row] as GroupRow;
                if (gr != null)
                {
                    b.Width -= ((gr.Level + 1) * m_sizeOpenClose.Width);
                }
                else
                {
                    b.Width -= (this.GroupedColumns.Count * m_sizeOpenClose.Width);
                }
            }
            return b;
        }

        /// <summary>
        /// Indent before the first column for the expand icons. In left-to-right layout this is one
        /// icon width per grouped column, so three grouped columns with 16-pixel icons give 48.
        /// </summary>
        internal override int GetLeftStartPos()
        {
            if (IsRTL)
            {
                // padding is added on the right
                return 0;
            }
            return (GroupedColumns.Count * m_sizeOpenClose.Width);
        }
        /// <summary>
        /// The indent counts toward the width needed, so a horizontal scrollbar appears when the
        /// columns plus the indent exceed the data area.
        /// </summary>
        internal override bool needsHorzSB()
        {
            return (m_colTotalWidth + GetLeftStartPos() > m_dataRect.Width);
        }
        /// <summary>
        /// Ends any group column drag state together with the base resize state.
        /// </summary>
        internal override void ResetResize()
        {
            m_groupMove = false;
            base.ResetResize();
        }
        /// <summary>
        /// During a group column drag the result is the opposite of m_insertLast.
        /// </summary>
        internal override bool InsertionPos(int col, Point p)
        {
            if (!m_groupMove)
            {
                return base.InsertionPos(col, p);
            }
            return !m_insertLast;
        }

        /// <summary>
        /// During a group column drag it shows a blocked cursor on invalid targets, scrolls a
        /// partly visible column into view, and tracks the target in m_colMoveEnd.
        /// </summary>
        internal override void DisplayInsertionPoint(int col, Point p)
        {
            if (m_groupMove)
            {
                if (!isValidDropPosition(col, p))
                {
                    PushCursor(Cursors.No);
                }

                if ((col >= 0) && PartialColumn(col))
                {
                    HideMovingInfo();
                    MakeColumnVisible(col);
                    this.m_owner.Update();
                }
                
                if ((col >= 0) && !PartialColumn(col))
                {
                    // i is the last column, or the frozen index when columns are frozen;
                    // m_insertLast is recomputed only while the pointer stays on that column.
                    int i = PrevColumn(m_columns.Count - 1);
                    if (FrozenIndex > -1)
                    {
                        i = FrozenIndex;
                    }
                    if ((col != m_colMoveEnd) || (col == i))
                    {
                        if ((col == i) && (col == m_colMoveEnd))
                        {
                            bool flag = m_insertLast;
                            m_insertLast = false;
                            Rectangle r = this.GetColumnHeadingRect(col);
                            // The drop goes after the last column once the pointer passes two
                            // thirds of its heading. For a heading at X 100 with width 90, num2 is
                            // 100 + 30 * 2 = 160, so X 170 sets m_insertLast.
                            int num2 = r.Left + (r.Width / 3) * 2;
                            if (p.X > num2)
                            {
                                m_insertLast = true;
                            }
                        }
                        m_colMoveEnd = col;
                        DrawColMoveIndicator(col, p);
                    }
                    else
                    {
                        // Staying on a column other than the last clears m_insertLast.
                        m_colMoveEnd = col;
                        m_insertLast = false;
                        DrawColMoveIndicator(col, p);
                    }
                }
            }
            else
            {
                base.DisplayInsertionPoint(col, p);
            }
        }
        /// <summary>
        /// Called for a column dragged from the grouping area. m_groupMove is true only while
        /// columnMoving runs, so the overrides above apply their group drag rules just then.
        /// </summary>
        internal void groupColumnMoving(Point p, C1DataColumn dc)
        {
            m_groupMove = true;
            m_colMoveStart = m_columns.IndexOf(dc);
            columnMoving(p);
            m_groupMove = false;
        }
        internal override void columnMoving(Object sender, MouseEventArgs e)
        {
            // required to get mouse moves when we don't have capture.
            Point p = Control.MousePosition;
            p = PointToClient(p);
            // Over the grouping area the owner handles the drag with the column being moved;
            // elsewhere the base drag logic runs.
            if (groupRect.Contains(p))
            {
                m_owner.columnMoving(m_columns[m_colMoveStart]);
                return;
            }
            base.columnMoving(sender, e);
        }
        /// <summary>
        /// Moves dc to dst, plus one when dropping after it, by inserting first and then removing
        /// the original. An insertion before src shifts src by one, hence src + 1. With A B C D,
        /// moving A (src 0) to dst 2 gives A B A C D, then B A C D; moving D (src 3) to dst 1 gives
        /// A D B C D, then removing index 4 leaves A D B C.
        /// </summary>
        private void syncGroupColumns(C1DataColumn dc, int dst, int atend)
        {
            int src = m_columns.IndexOf(dc);
            C1DisplayColumn c = m_columns[src];
            m_columns.Insert(dst + atend, c);
            if (src <= dst)
            {
                m_columns.RemoveAt(src);
            }
            else
            {
                m_columns.RemoveAt(src + 1);
            }
        }

        /// <summary>
        /// Completes a drop of a column dragged out of the grouping area. Returns false when the
        /// cursor shows an invalid target or the owner cancels NotifyGroupColMove, and true
        /// otherwise, even when nothing moves.
        /// </summary>
        internal bool groupColumnDropped(Point p, C1DataColumn dc)
        {
            m_colMoveStart = m_columns.IndexOf(dc);
	        columnDroppedCleanup();
            if (m_owner.Cursor == Cursors.No)
            {
                return false;
            }

            // The move is applied when the split has no visible columns, when the target differs
            // from the start, or when the column stays visible while grouped. The column's sort
            // direction is cleared, and every split reorders the same way so their column orders
            // stay aligned.
            if ((VisibleCols == 0)
                || (m_colMoveStart != m_colMoveEnd)
                || (m_columns[m_colMoveStart].DataColumn.GroupInfo.ColumnVisible))
            {
                GroupColMoveEventArgs e = new GroupColMoveEventArgs(m_colMoveEnd, -1, m_columns[m_colMoveStart], dc);
                m_owner.NotifyGroupColMove(e);
                if (e.Cancel) { return false; }
		        dc.m_sortDir = SortDirEnum.None;
                foreach (GroupByView gbv in m_owner.m_splits)
                {
                    gbv.syncGroupColumns(dc, m_colMoveEnd, m_insertLast ? 1 : 0);
                }
            }
            return true;
        }

        internal override void columnDropped(Object sender, MouseEventArgs e)
        {
            Point p = Control.MousePosition;
            p = PointToClient(p);
            // A drop inside the grouping area hands the column to the owner instead of reordering
            // it.
            if (groupRect.Contains(p))
            {
                columnDroppedCleanup();
                if (m_owner.Cursor == Cursors.No)
                {
                    return;
                }
                m_owner.columnDropped(m_columns[m_colMoveStart], m_colMoveStart);
                return;
            }
            base.columnDropped(sender, e);
        }
        /// <summary>
        /// Rebuilds the group tree and the displayed rows, then reopens groups. Scroll and current
        /// positions are reset because the old view indexes no longer match.
        /// </summary>
        private void _doTheGroupings()
        {
            if (m_doingGrouping)        // avoid recursion (oh, those pesky events!)
                return; 
            
            m_doingGrouping = true;

            // build up tree - groupnodes and rownodes - based on combo of groupheaders and groupfooters
            m_nodes.Clear();
            // Builds the top-level groups over every data row, recursing once per grouped column.
            _createGroups(m_nodes, 0, base.MaxRows - 1, 0);
            // pull out all nodes in group tree - but no rows - this leaves groupheaders and groupfooters
            m_rows.Clear();
            // At first only top-level group rows are displayed; their children stay in each
            // group's m_rows.
            for (int i = 0; i < m_nodes.Count; i++)
            {
                m_rows.Add(m_nodes[i]);
            }

            this.m_rowOffset = 0;
            this.ResetTopBottomRow();
            this.m_leftColumn = -1;
            this.m_rightColumn = -1;
            this.m_currentRow = 0;
            // With the filter bar active, the horizontal offset and current column are kept.
            if (!m_filterActive)
            {
                this.m_colOffset = 0;
                this.m_currentColumn = 0;
            }

            // Expand rows if they are supposed to be expanded
            int colGrpdCount = GroupedColumns.Count;
            int expandedRowsCount = ExpandedGroupRows.Count;
            // Opens groups level by level, top level first, so a level's groups are already in
            // m_rows once their parents are open. When ExpandedGroupRows is empty, the first level
            // not marked StartExpanded stops the pass and leaves deeper levels closed.
            for (int i = 0; i < colGrpdCount; i++)
            {
                bool expand = GroupedColumns[i].GroupInfo.OutlineMode == OutlineModeEnum.StartExpanded;
                bool expandThis = false;
                if (expandedRowsCount == 0 && !expand)
                {
                    break;
                }
                // m_rows grows as groups open, but rows inserted after j are one level deeper and
                // do not match level i, so scanning forward never opens them in this pass.
                for (int j = 0; j < m_rows.Count; j++)
                {
                    GroupRow grow = m_rows[j] as GroupRow;
                    if (grow != null)
                    {
                        expandThis = ExpandedGroupRows.Contains(grow.GroupedText);

                        if ((expand || expandThis) && grow.m_level == i)
                        {
                            // Opened is set directly, so no expand events are raised here.
                            ExpandRow(j);
                            grow.Opened = true;
                        }
                    }
                }
            }
            this.OnSize(false); // *** just to adjust offsets
            this.Invalidate();

            m_doingGrouping = false;
        }

        /// <summary>
        /// Clears the sort direction of every column other than col, except grouped columns, which
        /// keep theirs because SortOn keeps them as the leading sort keys.
        /// </summary>
        internal override void ClearSort(int col)
        {
            int n = m_columns.Count;
            for (int i = 0; i < n; i++)
            {
                if (i != col && !m_columns[i].Grouped)
                {
                    m_columns[i].m_dataCol.m_sortDir = SortDirEnum.None;
                }
            }
        }
        /// <summary>
        /// With grouping, the grouped columns stay the leading sort keys and col is added as the
        /// last key. A grouped column is passed to the owner's sortGroupCol. For other columns, a
        /// list that supports advanced sorting gets ListSortDescription entries; otherwise a sort
        /// string is built.
        /// </summary>
        internal override void SortOn(int col)
        {
            if (GroupedColumns.Count > 0)
            {
                C1DataColumn dc = m_columns[col].m_dataCol;
                if (GroupedColumns.IndexOf(dc) > -1)
                {
                    ((C1TrueDBGrid)m_owner).sortGroupCol(dc);
                }
                else
                {
                    System.ComponentModel.IBindingListView bv = m_owner._getBindingListView();
                    if (bv != null && bv.SupportsAdvancedSorting)
                    {
                        System.ComponentModel.ListSortDescriptionCollection conditions = ((C1TrueDBGrid)m_owner).buildGroupedSortConditionCollection();
                        ClearSort(col);
                        m_owner.toggleSort(dc);
                        // dc.m_sortDir is read after toggleSort to choose the direction.
                        System.ComponentModel.ListSortDirection dir = System.ComponentModel.ListSortDirection.Ascending;
                        if (dc.m_sortDir == SortDirEnum.Descending)
                        {
                            dir = System.ComponentModel.ListSortDirection.Descending;
                        }

                        // The grouped conditions are copied first and the new key goes at index n,
                        // so with two grouped keys the array holds three entries and the new
                        // column sorts last.
                        int n = conditions.Count;
                        System.ComponentModel.ListSortDescription[] 
                            descs = new System.ComponentModel.ListSortDescription[n + 1];
                        conditions.CopyTo((Array)descs, 0);
                        descs[n] = new System.ComponentModel.ListSortDescription(dc.m_desc, dir);
                        conditions = new System.ComponentModel.ListSortDescriptionCollection(descs);
                        // Regrouping is suspended during SortData, and the stored ordinal is reset
                        // so the next SetCurrentRowIndex call is not skipped.
                        ShouldRegroup = false;
                        this.m_currentOrdinal = 0;
                        m_owner.SortData(conditions);
                    }
                    else
                    {
                        string condition = ((C1TrueDBGrid)m_owner).buildGroupedSortCondition();
                        ClearSort(col);
                        m_owner.toggleSort(dc);
                        // For instance, if the grouped condition were "Region", sorting Amount
                        // descending yields "Region,Amount Desc".
                        condition = condition + "," + dc.DataField;
                        if (dc.m_sortDir == SortDirEnum.Descending)
                        {
                            condition += " Desc";
                        }
                        ShouldRegroup = false;
                        this.m_currentOrdinal = 0;
                        m_owner.SortData(condition);
                    }
                    this.Invalidate();
                    // Regrouping is enabled again only after the sort has been applied.
                    ShouldRegroup = true;
                }
            }
            else
            {
                base.SortOn(col);
            }
        }
        /// <summary>
        /// Adds a header row for data rows start..end at level. Its m_rows is filled either with
        /// groups of the next level or, at the last grouped level, with one ViewRow per data row. A
        /// position of HeaderAndFooter or Footer also adds a footer, appended last so it shows
        /// below the group's children when the group is open.
        /// </summary>
        private void _addGroup(C1.Win.TrueDBGrid.BaseGrid.ViewRowList vrl,
            int start,
            int end,
            int level,
            string s,
            C1DisplayColumn groupCol)
        {
            GroupPositionEnum gpe = groupCol.DataColumn.GroupInfo.Position; // must be in base grid
            bool has2Rows = gpe == GroupPositionEnum.HeaderAndFooter || gpe == GroupPositionEnum.Footer;

            GroupRow grow =
                new GroupRow(start, end, s, level, RowTypeEnum.CollapsedGroupRow);
            vrl.Add(grow);
            grow.m_rows = new C1.Win.TrueDBGrid.BaseGrid.ViewRowList(this);

            GroupRow footGrow = null;
            if (has2Rows)
            {
                // The footer covers the same range and text as the header and shares the header's
                // aggregate cache object, so a tally computed for one serves the other.
                footGrow = new GroupRow(start, end, s, level, RowTypeEnum.FooterRow);
                footGrow.m_rows = new C1.Win.TrueDBGrid.BaseGrid.ViewRowList(this);
                footGrow._aggregates = grow._aggregates;    // *** aggregates doesn't need to be clear'd
            }

            if (level + 1 < GroupedColumns.Count)
            {
                _createGroups(grow.m_rows, grow.m_startRow, grow.m_endRow, level + 1);
            }
            else
            {
                // At the deepest level the same ViewRow objects go into both the header and footer
                // lists, each with its data row index as ordinal.
                for (int i = grow.m_startRow; i <= grow.m_endRow; i++)
                {
                    C1.Win.TrueDBGrid.BaseGrid.ViewRow vr = new C1.Win.TrueDBGrid.BaseGrid.ViewRow();
                    vr.ordinal = i;
                    grow.m_rows.Add(vr);
                    if (footGrow != null)
                    {
                        footGrow.m_rows.Add(vr);
                    }
                }
            }
            if (has2Rows)
            {
                grow.m_rows.Add(footGrow);
            }
        }
        /// <summary>
        /// Counts from the first of the current month plus two months, so any date from the first
        /// day of the month after next onward matches. For a today on the 15th, tModify is the 1st
        /// of this month.
        /// </summary>
        private bool beyondNextMonth(DateTime today, DateTime dt)
        {
            int x = today.Day;
            DateTime tModify = today.AddDays(-(x - 1));
            DateTime beyond = tModify.AddMonths(2);
            if (dt >= beyond)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Matches dates on or after the 1st of next month; getDateSpan checks beyondNextMonth
        /// first, so only next month's dates reach this label.
        /// </summary>
        private bool nextMonth(DateTime today, DateTime dt)
        {
            int x = today.Day;
            DateTime tModify = today.AddDays(-(x - 1));
            DateTime next = tModify.AddMonths(1);
            if (dt >= next)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Days since the preceding Sunday, from Sunday 0 to Saturday 6, so subtracting it from a
        /// date gives the Sunday that starts its week.
        /// </summary>
        private int DayOfWeekOffset(DateTime dt)
        {
            int dayOfWkOffset = 0;
            switch (dt.DayOfWeek)
            {
                case System.DayOfWeek.Sunday: dayOfWkOffset = 0; break;
                case System.DayOfWeek.Monday: dayOfWkOffset = 1; break;
                case System.DayOfWeek.Tuesday: dayOfWkOffset = 2; break;
                case System.DayOfWeek.Wednesday: dayOfWkOffset = 3; break;
                case System.DayOfWeek.Thursday: dayOfWkOffset = 4; break;
                case System.DayOfWeek.Friday: dayOfWkOffset = 5; break;
                case System.DayOfWeek.Saturday: dayOfWkOffset = 6; break;
                default: break;
            }
            return dayOfWkOffset;
        }
        /// <summary>
        /// Checks the Sunday-to-Saturday week that starts 21 days after this week's Sunday, and
        /// only when that Sunday falls in the same month as dt.
        /// </summary>
        private bool threeWeeksAway(DateTime today, DateTime dt)
        {
            int dayOfWkOffset = this.DayOfWeekOffset(today);

            DateTime tModify = today.AddDays(-dayOfWkOffset);
            tModify = tModify.AddDays(21);
            DateTime threeWksAway = tModify.AddDays(6);
            if (tModify.Month == dt.Month && dt >= tModify && dt <= threeWksAway)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same as threeWeeksAway for the week starting 14 days after this week's Sunday, again
        /// only when that Sunday is in dt's month.
        /// </summary>
        private bool twoWeeksAway(DateTime today, DateTime dt)
        {
            int dayOfWkOffset = this.DayOfWeekOffset(today);

            DateTime tModify = today.AddDays(-dayOfWkOffset);
            tModify = tModify.AddDays(14);
            DateTime twoWksAway = tModify.AddDays(6);
            if (tModify.Month == dt.Month && dt >= tModify && dt <= twoWksAway)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The Sunday-to-Saturday week starting 7 days after this week's Sunday, with no month
        /// condition.
        /// </summary>
        private bool nextWeek(DateTime today, DateTime dt)
        {
            int dayOfWkOffset = this.DayOfWeekOffset(today);

            DateTime tModify = today.AddDays(-dayOfWkOffset);
            tModify = tModify.AddDays(7);
            DateTime nextWk = tModify.AddDays(6);
            if (dt >= tModify && dt <= nextWk)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The Sunday-to-Saturday week starting 7 days before this week's Sunday, with no month
        /// condition.
        /// </summary>
        private bool lastWeek(DateTime today, DateTime dt)
        {
            int dayOfWkOffset = this.DayOfWeekOffset(today);

            DateTime tModify = today.AddDays(-dayOfWkOffset);
            tModify = tModify.AddDays(-7);
            DateTime lastWk = tModify.AddDays(6);
            if (dt >= tModify && dt <= lastWk)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The week starting 14 days before this week's Sunday, counted only when that Sunday is
        /// still in today's month.
        /// </summary>
        private bool twoWeeksAgo(DateTime today, DateTime dt)
        {
            int dayOfWkOffset = this.DayOfWeekOffset(today);

            DateTime tModify = today.AddDays(-dayOfWkOffset);
            tModify = tModify.AddDays(-14);
            DateTime tWksAgo = tModify.AddDays(6);
            if (tModify.Month == today.Month && dt >= tModify && dt <= tWksAgo)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The week starting 21 days before this week's Sunday, counted only when that Sunday is
        /// still in today's month.
        /// </summary>
        private bool threeWeeksAgo(DateTime today, DateTime dt)
        {
            int dayOfWkOffset = this.DayOfWeekOffset(today);

            DateTime tModify = today.AddDays(-dayOfWkOffset);
            tModify = tModify.AddDays(-21);
            DateTime thrWksAgo = tModify.AddDays(6);
            if (tModify.Month == today.Month && dt >= tModify && dt <= thrWksAgo)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dates from the 1st of the previous month up to, but not including, the 1st of this
        /// month.
        /// </summary>
        private bool lastMonth(DateTime today, DateTime dt)
        {
            int x = today.Day;
            DateTime tModify = today.AddDays(-(x - 1));
            DateTime last = tModify.AddMonths(-1);
            if (dt < tModify && dt >= last)
            {
                return true;
            }
            return false;
        }
        private bool older(DateTime today, DateTime dt)
        {
            int x = today.Day;
            DateTime tModify = today.AddDays(-(x - 1));
            // Covers every date before the first of this month, so it only matches dates that
            // lastMonth did not already claim, given the order in getDateSpan.
            if (dt < tModify)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Last fallback of getDateSpan. Today compares only the date parts, Tomorrow and Yesterday
        /// compare against today shifted by one day, and anything else gets the current culture's
        /// weekday name.
        /// </summary>
        private string yesterdayTodayTomorrow(DateTime today, DateTime dt)
        {
            if (today.Date == dt.Date)
            {
                return "Today";
            }
            if (today.AddDays(1) == dt)
            {
                return "Tomorrow";
            }
            if (today.AddDays(-1) == dt)
            {
                return "Yesterday";
            }
            return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(dt.DayOfWeek).ToString();
        }
        /// <summary>
        /// Labels a date relative to DateTime.Today, and the order of tests settles overlaps. Next
        /// and last week win over the month tests, the next-month tests come before the weeks-away
        /// tests, and leftover dates near the current week fall through to the day labels.
        /// </summary>
        private string getDateSpan(DateTime dt)
        {
            string dateSpan = string.Empty;
            DateTime today = DateTime.Today;
            if (nextWeek(today, dt))
            {
                dateSpan = "Next Week";
            }
            else if (lastWeek(today, dt))
            {
                dateSpan = "Last Week";
            }

            else if (beyondNextMonth(today, dt))
            {
                dateSpan = "Beyond Next Month";
            }
            else if (nextMonth(today, dt))
            {
                dateSpan = "Next Month";
            }
            else if (threeWeeksAway(today, dt))
            {
                dateSpan = "Three Weeks Away";
            }
            else if (twoWeeksAway(today, dt))
            {
                dateSpan = "Two Weeks Away";
            }
            else if (twoWeeksAgo(today, dt))
            {
                dateSpan = "Two Weeks Ago";
            }
            else if (threeWeeksAgo(today, dt))
            {
                dateSpan = "Three Weeks Ago";
            }
            else if (lastMonth(today, dt))
            {
                dateSpan = "Last Month";
            }
            else if (older(today, dt))
            {
                dateSpan = "Older";
            }
            else
            {
                dateSpan = this.yesterdayTodayTomorrow(today, dt);
            }
            return dateSpan;
        }
        /// <summary>
        /// Maps the raw value of a data row to the text used to group it. Alphabetical keeps the
        /// first character, the date intervals format with the current culture, DateSpan uses
        /// getDateSpan, and Custom asks the owner through NotifyGroupInterval. A value that does
        /// not convert to a date keeps its plain text, and other intervals use the text unchanged.
        /// </summary>
        protected virtual string ProcessGroupedData(int row, C1DisplayColumn col)
        {
            // 57121 - grouping was broken for custom fields - we need to use the raw data here.
            object o = base.GetData(row, col, -1);
            string s = o.ToString();
            DateTime dt;
            switch (col.DataColumn.GroupInfo.Interval)
            {
                case GroupIntervalEnum.Alphabetical:
                    if (s.Length > 1) { s = s.Substring(0, 1); }
                    break;
                case GroupIntervalEnum.Date:
                    try
                    {
                        dt = Convert.ToDateTime(o, CultureInfo.CurrentCulture);
                    }
                    catch { break; }
                    s = dt.ToString("d", CultureInfo.CurrentCulture);
                    break;
                case GroupIntervalEnum.DateSpan:
                    try
                    {
                        dt = Convert.ToDateTime(o, CultureInfo.CurrentCulture);
                    }
                    catch { break; }
                    s = this.getDateSpan(dt);
                    break;
                case GroupIntervalEnum.Month:
                    try
                    {
                        dt = Convert.ToDateTime(o, CultureInfo.CurrentCulture);
                    }
                    catch { break; }
                    // Every row in the same month and year produces the same text, so they share
                    // one group.
                    s = dt.ToString("MMMM yyyy", CultureInfo.CurrentCulture);
                    break;
                case GroupIntervalEnum.Year:
                    try
                    {
                        dt = Convert.ToDateTime(o, CultureInfo.CurrentCulture);
                    }
                    catch { break; }
                    s = dt.ToString("yyyy", CultureInfo.CurrentCulture);
                    break;
                case GroupIntervalEnum.Custom:
                    GroupIntervalEventArgs e = new GroupIntervalEventArgs(row, col, o);
                    m_owner.NotifyGroupInterval(e);
                    s = e.Value.ToString();
                    break;
            }
            return s;
        }


        /// <summary>
        /// Splits data rows start..end into groups at level by comparing each row's grouping text
        /// with that of the current run; a change closes the run and starts a new one. Only
        /// adjacent equal values form one group. Example: texts A, A, B over rows 0..2 add A for
        /// 0..1 inside the loop, then B for 2..2 after it.
        /// </summary>
        private void _createGroups(C1.Win.TrueDBGrid.BaseGrid.ViewRowList vrl, int start, int end, int level)
        {
            // With nothing grouped, each data row becomes a plain view row.
            if (GroupedColumns.Count == 0)
            {
                for (int i = start; i <= end; i++)
                {
                    C1.Win.TrueDBGrid.BaseGrid.ViewRow vr = new C1.Win.TrueDBGrid.BaseGrid.ViewRow();
                    vr.ordinal = i;
                    vrl.Add(vr);
                }
                return;
            }
            C1DataColumn dc = GroupedColumns[level];    // *** col must be in basegrid
            C1DisplayColumn col = (C1DisplayColumn)m_columns[dc];
            string group = ProcessGroupedData(start, col);
            for (int i = start; i <= end; i++)
            {
                string grp2 = ProcessGroupedData(i, col);
                if (!grp2.Equals(group))
                {
                    _addGroup(vrl, start, i - 1, level, group, col);
                    group = grp2;
                    start = i;
                }
            }
            _addGroup(vrl, start, end, level, group, col);
        }

        internal override bool isColMerge(int row, int col)
        {
            // don't merge across group rows - nodes collection is ordered so that
            // group nodes are offset by 1.
            if (row < 0 || row >= m_rows.Count) { return false; }
            if (m_rows[row] is GroupRow) { return false; }
            return base.isColMerge(row, col);
        }
        protected internal override void RemoveCol(C1DataColumn dc)
        {
            // 56428 - remove col can be called for UnBoundChks 
            // which aren't on the control
            int colGrpd = GroupedColumns.IndexOf(dc);
            if (colGrpd != -1)
            {
                GroupedColumns.RemoveAt(colGrpd);
            }
            base.RemoveCol(dc);
        }

        /// <summary>
        /// Computes, for a group row, the expand icon box, the text area, the aggregate cell and
        /// the area for cell lines. In left-to-right layout the icon sits in the indent, left of
        /// the first column by the indent that remains below its level: with two grouped columns
        /// and 16-pixel icons, level 0 shifts by 32 and level 1 by 16.
        /// </summary>
        internal void GetGroupedRects(int row, out Rectangle rectBmp, out Rectangle rectText, out Rectangle rectAggr, out Rectangle rectCellLines)
        {
            int actualPadding;
            GroupRow grow = (GroupRow)m_rows[row];        // *** must be groupevrow for ExpColBmp
            C1DataColumn dc = GroupedColumns[grow.m_level];
            C1DisplayColumn col = m_columns[dc];

            // Both rectangles start as the first column's cell.
            rectBmp = rectText = GetCellRect(row, nextColumn(0));

            if (!IsRTL)
            {
                actualPadding = GetLeftStartPos() - (grow.m_level * m_sizeOpenClose.Width);
                rectBmp.X -= actualPadding;
                rectBmp.Width = m_sizeOpenClose.Width;
            }
            else
            {
                // In right-to-left layout the icon is placed inside the right edge of the first
                // cell, one icon width further left per level.
                actualPadding = grow.m_level * m_sizeOpenClose.Width;
                rectBmp.Width = m_sizeOpenClose.Width;
                rectBmp.X = rectText.Right - rectBmp.Width - actualPadding;
            }

            if (!IsRTL)
            {
                rectText.X = rectBmp.Right;
            }
            else
            {
                rectText.Width -= actualPadding;
            }

            // The text spans to the right edge of the last visible column, or to the frozen
            // columns when no scrolling column is visible.
            int iGroupCol = this.GetRightCol(false);
            if (this.FrozenIndex > -1 && this.GetLeftCol(false) < 0)
            {
                iGroupCol = this.FrozenIndex;
            }

            Rectangle r1 = GetCellRect(row, iGroupCol);
            r1.Width -= 1;      // otherwise border is 2x wide in header - this gives me correct width for header
            if (!IsRTL)
            {
                rectText.Width = r1.Right - rectText.Left;
            }
            else
            {
                rectText.Width = rectText.Right - rectBmp.Width - r1.Left;
                rectText.X = r1.Left;
            }

            // *** ExpColBmp always at col 0 - so, we should compute aggregates from first col that's visible
            rectAggr = GetCellRect(row, nextColumn(0));

            rectCellLines = rectText;
            // A closed group's line rectangle also covers the icon; an open group's covers only
            // the text area.
            if (!grow.Opened)
            {
                if (!IsRTL)
                {
                    rectCellLines.X = rectBmp.Left;
                    rectCellLines.Width = r1.Right - rectCellLines.Left;
                }
                else
                {
                    rectCellLines.X = r1.Left;
                    rectCellLines.Width = rectBmp.Right - r1.Left;
                }
            }

            // always add 1 pixel to left for width of vertical line to right of previous column.
            if (!IsRTL)
            {
                rectCellLines.X -= col.ColumnDivider.Width;
            }
            rectCellLines.Width += col.ColumnDivider.Width;
        }
        // draw bmp for open/close other callback if defined, text, and compute aggregates for
        // current column (1st column in m_columns)
        private void _drawGroupedCell(PaintEventArgs e, int row)
        {
            if (GroupedColumns.Count == 0)
            {
                return;
            }

            // Draws the background through the renderer when one is set, then the icon (or an
            // empty box for footers), then the group text, leaving room on its right for
            // aggregates.
            Rectangle r = GetCellRect(row, nextColumn(0));     // *** must be in basegrid
            GroupRow grow = (GroupRow)m_rows[row];      // *** must be groupevrow for ExpColBmp

            // ***apply .NET bug workaround
            if (grow.m_level >= GroupedColumns.Count) { return; }

            C1DataColumn dc = GroupedColumns[grow.m_level];
            C1DisplayColumn col = m_columns[dc];

            Rectangle rectBmp, rectText, rectAggr, rectCellLines;

            GetGroupedRects(row, out rectBmp, out rectText, out rectAggr, out rectCellLines);

            Style s = getCellStyle(grow, row, col);

            C1.Win.TrueDBGrid.Styles.DrawCellFlags flag = C1.Win.TrueDBGrid.Styles.DrawCellFlags.All;
            if (m_owner.Renderer != null)
            {
                bool blnCurrent = row == m_currentRow;
                GridRenderer.CellType cellType = GridRenderer.CellType.Normal;
                if (blnCurrent)
                    cellType = GridRenderer.CellType.Highlight;

                flag = m_owner.RenderCell(e.Graphics, r, -1, row, 0, "", s, cellType);
                // Keeps the low three flag bits that RenderCell did not return; these are used
                // when drawing the text below.
                flag = (C1.Win.TrueDBGrid.Styles.DrawCellFlags)(7 & ~((int)flag));
            }

            if (grow.RowType != RowTypeEnum.FooterRow)
            {
                if (ShowExpandIcons) { renderOpenClose(e.Graphics, s, rectBmp, grow.Opened); }
            }
            else
            {
                s.Draw(e.Graphics, rectBmp, "");
            }

            string groupedData = getGroupedData(row, col);
            Style sClone = s.Clone();
            // In right-to-left layout near and far alignment are swapped on the copy, leaving the
            // original style unchanged.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                AlignHorzEnum hAlign = s.HorizontalAlignment;
                if (hAlign == AlignHorzEnum.Near)
                {
                    sClone.HorizontalAlignment = AlignHorzEnum.Far;
                }
                else if (hAlign == AlignHorzEnum.Far)
                {
                    sClone.HorizontalAlignment = AlignHorzEnum.Near;
                }
            }

            // starting with the first visible, non-grouped, column, find the 1st column with an aggregate set
            int leftColumn = -1;
            if (GetLeftCol(false) > -1)
            {
                for (int i = GetLeftCol(false); i < MaxCols && leftColumn == -1; i++)
                {
                    C1DisplayColumn c = m_columns[i];
                    if (c.Visible && c.DataColumn.Aggregate != AggregateEnum.None)
                    {
                        leftColumn = i;
                    }
                }
            }

            // if there's an aggregate on either the 1st visible column or the grouped
            // column, draw it in the first col that has an aggregate - fix for 57059
            bool groupedAggregates = GroupedColumns[0].Aggregate != C1.Win.TrueDBGrid.AggregateEnum.None;

            if (col.OwnerDraw)
            {
                int splitIndex = m_owner.m_splits.IndexOf(this);
                OwnerDrawCellEventArgs ownerDrawEvent =
                    new OwnerDrawCellEventArgs(e.Graphics,
                                               rectText, splitIndex, row, grow.m_level,
                                               groupedData, s, col);
                m_owner.NotifyOwnerDrawCell(ownerDrawEvent);

                // A handled owner draw skips normal text drawing but still gets cell lines.
                if (ownerDrawEvent.Handled == true)
                {
                    this.DrawCellLines(e, rectCellLines, col);
                    return;
                }
            }

            // With aggregates, the whole text area is filled first and the group text is then
            // drawn only up to where leftColumn starts, so the aggregate cells drawn afterward do
            // not overlap it. A negative width falls back to the full text area.
            if (groupedAggregates || leftColumn != -1)
            {
                // draw the grouped col
                sClone.Draw(e.Graphics, rectText, "");

                Rectangle r1 = GetCellRect(row, leftColumn);
                Rectangle groupedAggregateRect = new Rectangle(rectText.Location, new Size((r1.X - rectText.X), rectText.Height));
                if (this.RightToLeft == RightToLeft.Yes)
                {
                    groupedAggregateRect = new Rectangle(new Point(r1.Right, rectText.Y), new Size(Math.Abs(rectText.Right - r1.Right), rectText.Height));
                }

                if (groupedAggregateRect.Width < 0)
                {
                    groupedAggregateRect = rectText;
                }
                sClone.Draw(e.Graphics, groupedAggregateRect, groupedData);
            }
            else
            {
                sClone.Draw(e.Graphics, rectText, groupedData, flag);
            }
            this.DrawCellLines(e, rectCellLines, col);
        }

        // draws all unfrozen columns, then (1st) grouped column, then aggregates
        private void _drawGroupedRow(PaintEventArgs e, int row)
        {
            // Clipping spans the frozen and scrolling data areas, so the group text can cross
            // both.
            Rectangle r = _frozenRect.IsEmpty ? m_dataRect : Rectangle.Union(_frozenRect, m_dataRect);
            e.Graphics.SetClip(r);
            _drawGroupedCell(e, row);
    
            // While this is set, GetData returns aggregates even for grouped columns; only columns
            // with an aggregate are redrawn over the group cell, frozen ones first.
            _getAggregateData = true;
            if (FrozenIndex > -1)
            {
                for (int i = 0; i <= FrozenIndex; i++)
                {
                    C1DisplayColumn c = m_columns[i];
                    if (c.Visible && c.DataColumn.Aggregate != AggregateEnum.None)
                    {
                        DrawCell(e, row, i);
                    }
                }
            }
            if (GetLeftCol(false) > -1)
            {
                for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
                {
                    C1DisplayColumn c = m_columns[i];
                    if (c.Visible && c.DataColumn.Aggregate != AggregateEnum.None)
                    {
                        DrawCell(e, row, i);
                    }
                }
            }
            _getAggregateData = false;
        }
        
        internal Style getCellStyle(GroupRow gr, int row, C1DisplayColumn dispcol)
        {
            return getCellStyle(gr, row, dispcol, false, null);
        }
        /// <summary>
        /// Builds a group row's style from a clone of the header or footer style of the column
        /// grouped at that level. It then merges, in order: that column's matching cell condition,
        /// the display column's own group style when it is a different column, the display column's
        /// matching condition, and the highlight style for the current row unless ignoreCurrRow is
        /// set. FetchGroupCellStyle can still change the result. The text read for the first
        /// condition is reused for the second.
        /// </summary>
        internal Style getCellStyle(GroupRow gr, int row, C1DisplayColumn dispcol, bool ignoreCurrRow, string celltext = null)
        {
            bool currRow = row == m_currentRow;
            CellStyleFlag mask = CellStyleFlag.NormalCell;

            C1DataColumn dc = GroupedColumns[gr.m_level];
            if (dc == null)
            {
                // shouldn't happen, but possible we don't have the column in groupedcols list
                return dispcol.GroupHeaderStyle.Clone();
            }
            C1DisplayColumn compareColumn = m_columns[dc];
            bool footer = gr.RowType == RowTypeEnum.FooterRow;
            Style c = footer ?
                compareColumn.GroupFooterStyle.Clone() : compareColumn.GroupHeaderStyle.Clone();    // 66166 displayColumn
            bool tryConditional;
            if (tryConditional = compareColumn.Style.hasCellCondition())
            {
                if (currRow) mask |= CellStyleFlag.MarqueeRow;

                if (tryConditional)
                {
                    if (celltext == null) celltext = this.GetData(row, compareColumn).ToString();
                    Style first;
                    if (compareColumn.Style.match(out first, mask, celltext))
                        c._mergeWithNameStyle(first, false);
                }
            }
            // ok - if we got the styles from the columns list - they are already merged
            if (compareColumn != dispcol)
            {
                c._mergeWithNameStyle(footer ? dispcol.GroupFooterStyle : dispcol.GroupHeaderStyle , true);
            }

            int currrowbaseoffset = 0;

            bool isRowHighlightType;
            if (m_marquee == MarqueeEnum.HighlightRow)
            { 
                isRowHighlightType = true;
            }
            else
            {
                isRowHighlightType = m_marquee == MarqueeEnum.HighlightRowRaiseCell;
            }

            if (currrowbaseoffset != 0)
            {
                c._mergeWithNameStyle(m_styleSelected, false);
            }

            tryConditional = false;
            if (tryConditional = dispcol.Style.hasCellCondition())
            {
                if (currRow) mask |= CellStyleFlag.MarqueeRow;
                if (tryConditional)
                {
                    if (celltext == null) celltext = this.GetData(row, dispcol).ToString();
                    Style first;
                    if (dispcol.Style.match(out first, mask, celltext))
                        c._mergeWithNameStyle(first, false);
                }
            }

            if (currRow && !ignoreCurrRow)
            {
                c._mergeWithNameStyle(m_styleHighLightRow, false);
            }

            if (dispcol.FetchStyle)
            {
                int splitIndex = m_owner.m_splits.IndexOf(this);
                int colIndex = m_columns.IndexOf(dispcol);
                FetchGroupCellStyleEventArgs e = new FetchGroupCellStyleEventArgs(
                    mask, splitIndex, row, colIndex,
                    c, dispcol,
                    gr.GroupedText, gr.StartIndex, gr.EndIndex);
                m_owner.NotifyFetchGroupCellStyle(e);
            }
            return c;
        }

        internal override Style GetDataCellStyle(BaseGrid.ViewRow viewRow, int row, int col, string celltext)
        {
            if (viewRow is GroupRow)
            {
                // Group rows are styled through getCellStyle with the current-row highlight left
                // out.
                return getCellStyle(viewRow as GroupRow, viewRow.DataRowIndex, m_columns[col], true, celltext);
            }
            return base.GetDataCellStyle(viewRow, row, col, celltext);
        }

        protected internal override Style GetCellStyle(
            int row, int col, string celltext, bool global = false)
        {
            // For a group row, the base style is replaced by the group style.
            Style st = base.GetCellStyle(row, col, celltext, global);
            if (row >= 0 && row < m_rows.Count)
            {
                GroupRow gr = m_rows[row] as GroupRow;
                if (gr != null) st = getCellStyle(gr, row, m_columns[col]);
            }
            return st;
        }

        /// <summary>
        /// Draws the rows from top to bottom. Group rows go through _drawGroupedRow; data rows draw
        /// their frozen columns clipped to the frozen area, then their scrolling columns, skipping
        /// fixed ones. Rows that are not internalVisible are skipped.
        /// </summary>
        internal override void DrawCells(PaintEventArgs e)
        {
            if (m_rows.Count > 0 && VisibleCols > 0)
            {
                ClipDataRect(e);
                int topRow = GetTopRow();
                int bottomRow = GetBottomRow();
                for (int row = topRow; row <= bottomRow; row++)
                {
                    if (row >= 0)
                    {
                        if (!m_rows[row].internalVisible) { continue; }
                        if (m_rows[row] is GroupRow) { _drawGroupedRow(e, row); }
                        else
                        {
                            if (this.FrozenIndex > -1)
                            {
                                int nextColumn = this.nextColumn(0);
                                e.Graphics.SetClip(_frozenRect);
                                for (int i = 0; i <= this.FrozenIndex; i++)
                                {
                                    DrawCell(e, row, i);
                                    if (i == nextColumn)
                                    {
                                        // When grouping is on, a one-pixel line at the left edge
                                        // of the first column separates data rows from the icon
                                        // indent.
                                        if (GroupedColumns.Count > 0)
                                        {
                                            Rectangle r = GetCellRect(row, i);
                                            r.Width = 1;
                                            DrawCellLines(e, r, m_columns[i]);
                                        }
                                    }
                                }
                            }
                            int startCol = GetLeftCol(false);
                            if (startCol > -1)
                            {
                                e.Graphics.SetClip(m_dataRect);
                                for (int col = startCol; col <= GetRightCol(false); col++)
                                {
                                    // don't draw over frozen column
                                    if (!m_columns[col].Fixed)
                                    {
                                        DrawCell(e, row, col);

                                        // Without frozen columns the same indent line is drawn at
                                        // the left edge of the first scrolling column.
                                        if ((this.FrozenIndex == -1) 
                                            && (col == GetLeftCol(false) && GroupedColumns.Count > 0))
                                        {
                                            Rectangle r = GetCellRect(row, col);
                                            r.Width = 1;
                                            DrawCellLines(e, r, m_columns[col]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Empty filler rows are drawn only when nothing is grouped.
            if (GroupedColumns.Count == 0 && m_owner.m_emptyRows) { DrawEmptyCells(e); }
        }

        internal override void DrawEmptyRecSelectors(PaintEventArgs e)
        {
            // Empty record selectors are drawn only when nothing is grouped.
            if (GroupedColumns.Count == 0)
                base.DrawEmptyRecSelectors(e);
        }

        // Don't draw if currRow is group row
        internal override void DrawMarquee(PaintEventArgs e)
        {
            if (!m_filterActive)
            {
                int nRows = this.m_rows.Count;
                if (nRows > 0)
                {
                    // With the filter bar inactive, a group row that is current gets no marquee.
                    if ((this.m_currentRow <= (nRows - 1)) && this.m_rows[this.m_currentRow] is GroupRow)
                    {
                        return;
                    }
                }
            }
            base.DrawMarquee(e);
        }

        /// <summary>
        /// The marquee starts at the x of the current row's first cell when the first column is the
        /// leftmost one shown; otherwise it starts at 0.
        /// </summary>
        internal override int GetRowMarqueeOffset()
        {
            int iCol = 0;
            int left = this.GetLeftCol(false);
            if (left == this.nextColumn(0))
            {
                iCol = this.CellRect(this.m_currentRow, left).X;
            }
            return iCol;
        }

        /// <summary>
        /// Only the first column's heading is widened over the icon indent, and only in
        /// left-to-right layout.
        /// </summary>
        internal override Rectangle GetColumnHeadingRect(int col)
        {
            Rectangle r = base.GetColumnHeadingRect(col);
            if (col != nextColumn(0))
            {
                return r;
            }
            if (!IsRTL)
            {
                int pos = GetLeftStartPos();
                r.X -= pos;
                r.Width += pos;
            }
            return r;
        }

        /// <summary>
        /// Scans columns from 0 to the rightmost shown and returns the first visible column whose
        /// filter cell contains p.
        /// </summary>
        protected override bool filterColumnAt(Point p, out int col)
        {
            col = -1;
            for (int i = 0; i <= GetRightCol(false); i++)
            {
                if (i == -1) { return false; }
                if (m_columns[i].Visible)
                {
                    if (getFilterRect(i).Contains(p))
                    {
						col = i;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// GetLeftStartPos is 0 in right-to-left layout, so this widening has no effect there.
        /// </summary>
        internal override Rectangle GetColumnFooterRect(int col)
        {
            Rectangle r = base.GetColumnFooterRect(col);
            if (col != nextColumn(0))
            {
                return r;
            }

            int pos = GetLeftStartPos();
            r.X -= pos;
            r.Width += pos;

            return r;
        }

        /// <summary>
        /// The filter cell moves left only in left-to-right layout; in right-to-left layout the
        /// width change is 0.
        /// </summary>
        protected internal override Rectangle getFilterRect(int col)
        {
            Rectangle r = base.getFilterRect(col);
            if (col != nextColumn(0))
            {
                return r;
            }
            int pos = GetLeftStartPos();
            if (!IsRTL)
            {
                r.X -= pos;
            }
            r.Width += pos;
            return r;
        }

        /// <summary>
        /// Custom aggregates come from NotifyGroupAggregate with the group's data and data range.
        /// Other aggregates add each data row's raw edit value, as text, to the tally, recursing
        /// into subgroups but skipping footer rows, whose lists hold the same data rows and would
        /// count them twice.
        /// </summary>
        internal void _computeAggregate(Tally tally, GroupRow gr, C1DisplayColumn dc)
        {
            bool notCustom = dc.DataColumn.Aggregate != AggregateEnum.Custom;
            if (notCustom == false)
            {
                GroupTextEventArgs ev = new GroupTextEventArgs(
                    dc, gr.RowType, gr.m_data,
                    string.Empty, gr.m_startRow, gr.m_endRow);
                m_owner.NotifyGroupAggregate(ev);
                tally.Custom = ev.Text;
                return;
            }

            C1.Win.TrueDBGrid.BaseGrid.ViewRowList vrl = gr.m_rows;
            int n = vrl.Count;
            for (int i = 0; i < n; i++)
            {
                GroupRow gr2 = vrl[i] as GroupRow;
                if (gr2 == null)        // not a group
                {
                    if (notCustom)
                    {
                        tally.Add(GetRawEditData(vrl[i], dc).ToString());
                    }
                }
                else if (gr2.RowType != RowTypeEnum.FooterRow)
                {
                    // skip totals 
                    _computeAggregate(tally, gr2, dc);
                }
            }
        }

        // Fix for 72688 - added overload for efficiency
        // The base version calls GetData, which starts the whole lookup process
        // Recursing here is much more efficient.
        internal string getGroupedData(int row, C1DisplayColumn dc)
        {
            return getGroupedData(null, row, dc);
        }
        /// <summary>
        /// Produces a group row's caption from the group value, translated through ValueItems when
        /// translation is on, placed in the column's header or footer text. A Custom text is
        /// requested once per row type through NotifyGroupText and cached in gr._custom. Otherwise
        /// {0} takes the value and {1} the caption, and a text without {0} is returned as it is.
        /// </summary>
        internal string getGroupedData(GroupRow gr, int row, C1DisplayColumn dc)
        {
            if (gr == null)
            {
                gr = m_rows[row] as GroupRow;
            }
            if (gr == null)
            {
                return "";
            }

            string groupedData = GetData(gr, row, dc).ToString();

            ValueItems vcol = dc.m_dataCol.ValueItems;
            if (vcol != null && vcol.Translate)
            {
                ValueItem o = vcol.TranslateValue(groupedData);
                if (o != null && o.DisplayValue is string)
                {
                    groupedData = (string)o.DisplayValue;
                }
            }

            string mask = gr.RowType == RowTypeEnum.FooterRow ? dc.DataColumn.GroupInfo.FooterText : dc.DataColumn.GroupInfo.HeaderText;
            if (mask == DesignStrings.Custom)
            {
                // Fix for 72688 - cache the result instead of hitting the dictionary twice
                if (gr._custom.Contains(gr.RowType))
                {
                    mask = (string)gr._custom[gr.RowType];
                }
                else
                {
                    string mask1 = "";
                    // The event gets the view rows that follow the group: a group at view row 4
                    // covering data rows 10..12 reports 5..7.
                    int start = row + 1;
                    int end = start + gr.m_endRow - gr.m_startRow;

                    GroupTextEventArgs ev = new GroupTextEventArgs(
                        dc, gr.RowType, groupedData, mask1,
                        start, end);
                    m_owner.NotifyGroupText(ev);

                    mask = ev.Text;
                    gr._custom[gr.RowType] = mask;
                }
            }
            else if (mask != null && mask.IndexOf("{0}") > -1)
            {
                mask = string.Format(mask, groupedData, dc.DataColumn.Caption);
            }
            return mask;
        }

        internal object getData(BaseGrid.ViewRow vr, C1DisplayColumn dc)
        {
            // Reads through the base by the data row index stored in the view row.
            return base.GetData(vr.ordinal, dc, -1);
        }

        internal object GetRawEditData(BaseGrid.ViewRow vr, 
            C1DisplayColumn dc
            )
        {
            return base.GetRawEditData(vr.ordinal, dc);
        }

        /// <summary>
        /// Maps a displayed row to its data row. The add-new row's negative ordinal and indexes
        /// past the list keep the index they were given.
        /// </summary>
        internal override object GetRawEditData(int row, C1DisplayColumn dc)
        {
            if (row < m_rows.Count)
            {
                C1.Win.TrueDBGrid.BaseGrid.ViewRow vr = (C1.Win.TrueDBGrid.BaseGrid.ViewRow)m_rows[row];
                row = vr.ordinal < 0 ? row : vr.ordinal;
            }
            return base.GetRawEditData(row, dc);
        }

        /// <summary>
        /// Aggregates show on footer rows, and on headers unless the level's position is Footer
        /// only; rows whose level is outside the grouped columns show none.
        /// </summary>
        internal bool ShowAggregate(GroupRow row)
        {
            if (row == null)
            {
                return false;
            }
            if (row.Level < 0 || row.Level > GroupedColumns.Count - 1)
            {
                return false;
            }

            C1DataColumn dc = GroupedColumns[row.Level];

            // 56677 - aggregates are not shown on the header when the position is footer only
            if (row.RowType != RowTypeEnum.FooterRow)
            {
                if (dc.GroupInfo.Position == GroupPositionEnum.Footer)
                {
                    return false;
                }
            }
            return true;
        }

        internal override object GetData(int row, C1DisplayColumn vc, int originalRow = -1)
        {
            return GetData(null, row, vc);
        }
        /// <summary>
        /// For a group row, a grouped column gives the stored group value unless aggregate drawing
        /// is on. An aggregated column gives its tally, computed on first use and cached per
        /// display column in gr._aggregates until cleared, then formatted by DisplayFormat and
        /// AggregatesText. Other columns give an empty string. A data row reads through its ordinal
        /// and passes the view row as the original row.
        /// </summary>
        internal object GetData(BaseGrid.ViewRow vr, int row, C1DisplayColumn vc)
        { 
            if (vr == null) { vr = m_rows[row]; }

            if (vr is GroupRow)
            {
                GroupRow gr = (GroupRow)vr;
                if (GroupedColumns.IndexOf(vc.DataColumn) != -1 && !_getAggregateData)
                {
                    return gr.m_data; // m_data should already be translated
                }
                // 56677 - still need to check that someone added this aggregate.
                AggregateEnum aggregate = vc.DataColumn.Aggregate;
                if (aggregate != AggregateEnum.None && ShowAggregate(gr))
                {
                    Tally tally = new Tally();
                    if (gr._aggregates.Contains(vc))
                    {
                        tally = (Tally)gr._aggregates[vc];
                    }
                    else
                    {
                        _computeAggregate(tally, gr, vc);
                        gr._aggregates.Add(vc, tally);
                    }

                    string groupAggregateData = (aggregate == AggregateEnum.Custom ? tally.Custom : tally.GetValue(aggregate).ToString());
                    string aggregateMask = vc.DataColumn.GroupInfo.AggregatesText;
                    object ret = ((C1TrueDBGrid)m_owner).DisplayFormat(groupAggregateData, row, vc.DataColumn);
                    if (!string.IsNullOrEmpty(aggregateMask))
                    {
                        // A text with {0} wraps the value, so "Total: {0}" with 42 gives "Total:
                        // 42"; a text without it replaces the value entirely.
                        if (aggregateMask.Contains("{0}"))
                        {
                            ret = string.Format(aggregateMask, ret);
                        }
                        else
                        {
                            ret = aggregateMask;
                        }
                        
                    }
                   
                    return ret;
                }
                return "";
            }
            int newrow = row;
            if (vr != null)
            {
                newrow = vr.ordinal < 0 ? row : vr.ordinal;
            }
            return base.GetData(newrow, vc, row);
        }

        internal override void DirtyRecordSelector(int row)
        {
            // Whatever row changed, only the current row's record selector is refreshed.
            if (m_recordSelectorVisible)
                RefreshRecordSelector(m_currentRow);
        }

        /// <summary>
        /// Takes a data row index and makes its displayed row current. A closed group covering it
        /// is opened through ToggleRow and the search restarts, so nested groups open one level per
        /// call. If the expand is cancelled the group stays closed and nothing moves.
        /// </summary>
        internal override void SetCurrentRowIndex(int row, bool keepOffest = false)
        {
            if (m_currentOrdinal == row) { return; }
            int nRows = m_rows.Count;
            int rowIndex = -1;
            for (int i = 0; i < nRows; i++)
            {
                C1.Win.TrueDBGrid.BaseGrid.ViewRow vr = m_rows[i];
                if (vr is GroupRow)
                {
                    GroupRow grow = (GroupRow)vr;
                    if (!grow.Opened)
                    {
                        if (row >= grow.m_startRow && row <= grow.m_endRow)
                        {
                            // ignore Toggling other splits here - that code is at the bottom of toggleRow
                            ToggleRow(i);
                            if (!grow.Opened)
                            {
                                return;
                            }
                            SetCurrentRowIndex(row, keepOffest);
                            return;
                        }
                    }
                }
                else if (vr.ordinal == row)
                {
                    rowIndex = i;
                    break;
                }
            }
            if (rowIndex != -1)
            {
                // ok to just use currrow here as currrow is no longer page based, it's dataview based
                base.SetCurrentRow(rowIndex, keepOffest);
            }
        }

        /// <summary>
        /// Takes a displayed row. Edit mode ends first, and if that fails the cell is unchanged.
        /// Group rows have no record, so pending edits are committed and only m_currentRow moves.
        /// For data rows the owner moves to the row's ordinal, and m_currentRow changes only when
        /// that succeeds. On a change, the old and new selectors, cells or rows are repainted and
        /// RowColChange is raised if requested.
        /// </summary>
        internal override void SetCurrentCell(int row, int col, bool raiseRowColChange = true)
        {
            m_owner.RowColChangeAction = true;
            int currentRowPriorToCellChange = m_currentRow;                 // reset from E.OldRow and OldCol.Index
            int currentColumnPriorToCellChange = m_currentColumn;

	        // With the filter bar active, edit mode is kept while the column stays the same.
	        m_shouldExit = !m_filterActive || m_filterActive && !(col == m_currentColumn);
            if (!ExitEdit())
            {
                return;
            }

            bool didChange = false;

            if (m_currentColumn != col && m_columns[col].AllowFocus)
            {
                didChange = true;
                m_currentColumn = col;
            }

            BaseGrid.ViewRow vr = null;
            if (m_rows.Count > 0)
            {
                vr = m_rows[row];
                if (vr is GroupRow)
                {
                    if (m_owner.IsDirty())
                    {
                        if (!m_owner.updateCurrentRow(true))
                            return;
                        RefreshRow(m_currentRow);
                    }

                    if (m_owner.IsDirty() && !m_owner.updateCurrentRow(true))
                    {
                        return;
                    }
                    if (m_currentRow != row)
                    {
                        didChange = true;
                    }
                    m_currentRow = row;
                }
                else if (row != m_currentRow)
                {
                    // The add-new row takes the base path.
                    if (OnAddNewRow(row))
                    {
                        m_currentOrdinal = vr.ordinal;
                        base.SetCurrentCell(row, col);
                        return;
                    }
                    didChange = true;
                    m_currentOrdinal = vr.ordinal;
                    // set this so that rowColChange is not fired as this SetCurrentRow will
                    // call merge - which will cause SetCurrentCell to be re-entered, which
                    // will cause event to NOT be raised b/c of m_addnewrow==true
                    m_owner.RowColChangeRaised = true;
                    if (m_owner.SetCurrentRow(m_currentOrdinal))
                    {
                        m_currentRow = row;
                    }
                }
            }

            if (didChange)
            {
                Rectangle r = GetRecordSelectorRect(currentRowPriorToCellChange);
                Invalidate(r);
                r = GetRecordSelectorRect(m_currentRow);
                Invalidate(r);

                if (m_filterActive)
                {
                    InvalidateFilter(col);
                    InvalidateFilter(currentColumnPriorToCellChange);
                }
                if (m_marquee == MarqueeEnum.DottedRowBorder || m_marquee == MarqueeEnum.HighlightRow
                    || m_marquee == MarqueeEnum.HighlightRowRaiseCell)
                {
                    base.RefreshRow(currentRowPriorToCellChange); // refresh handles GroupRows differently - need to use base 
                    base.RefreshRow(m_currentRow);
                }
                else
                {
                    r = GetCellRect(currentRowPriorToCellChange, currentColumnPriorToCellChange);
                    Invalidate(r);
                    r = GetCellRect(m_currentRow, m_currentColumn);
                    Invalidate(r);
                    MaybeShowEditor(false);
                }

                if (m_rows.Count > 0)
                {
                    if (vr is GroupRow)
                    {
                        InvalidateGroupRow(m_currentRow);
                    }

                    if (currentRowPriorToCellChange < m_rows.Count) // row can == Rows here - bug report 52436
                    {
                        vr = m_rows[currentRowPriorToCellChange];
                        if (vr is GroupRow)
                        {
                            InvalidateGroupRow(currentRowPriorToCellChange);
                        }
                    }
                }
                if (raiseRowColChange)
                {
                    m_owner.RowColChangeRaised = false;
                    // When the filter bar was active, the old row is reported as 0.
                    RowColChangeEventArgs e = new RowColChangeEventArgs(m_wasFilterActive ? 0 : currentRowPriorToCellChange, currentColumnPriorToCellChange);
                    m_owner.NotifyRowColChange(e);
                }
            }
            m_owner.RowColChangeAction = false;
        }

        private void InvalidateGroupRow(int row)
        {
            // Repaints a full-width band at the row's height across the frozen and scrolling data
            // areas, since group text can span all columns.
            Rectangle r = GetCellRect(row, m_currentColumn);
            Rectangle rData = m_dataRect;
            if (this.FrozenIndex > -1)
                rData = Rectangle.Union(_frozenRect, m_dataRect);

            r.X = rData.Left;
            r.Width = rData.Width;
            Invalidate(r);
        }
        /// <summary>
        /// Editing is always allowed with the filter bar, and never with no rows, on a grouped
        /// column, past the end of the rows or on a group row; otherwise the base decides.
        /// </summary>
        internal override bool CanEdit()
        {
            if (m_filterActive) { return true; }
            if (m_rows.Count == 0) { return false; }
            C1DisplayColumn dc = ((m_columns != null) ? (C1DisplayColumn)m_columns[m_currentColumn] : null);
            if (dc != null && dc.Grouped) { return false; }
            if (m_currentRow >= m_rows.Count) { return false; }
            if (m_rows[m_currentRow] is GroupRow) { return false; }
            return base.CanEdit();
        }
        /// <summary>
        /// Depth-first search for the group whose own m_rows lists data row index row. A header
        /// comes before its footer in every list, so the header is found first.
        /// </summary>
        private GroupRow _getGroup(C1.Win.TrueDBGrid.BaseGrid.ViewRowList rows, int row)
        {
            int nRows = rows.Count;
            for (int i = 0; i < nRows; i++)
            {
                GroupRow grow = rows[i] as GroupRow;
                if (grow != null)
                {
                    if (findOrdinal(grow.m_rows, row) != -1)
                    {
                        return grow;
                    }
                    grow = _getGroup(grow.m_rows, row);
                    if (grow != null)
                    {
                        return grow;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Clears the cached aggregates and custom texts of the first group containing row, then
        /// recursively of the subgroup inside it. Each level repaints its group's displayed row if
        /// it is on screen. The footer shares the header's aggregate cache, so clearing the header
        /// covers it.
        /// </summary>
        private void _clearAggregate(C1.Win.TrueDBGrid.BaseGrid.ViewRowList rows, int row)
        {
            int nRows = rows.Count;
            for (int i = 0; i < nRows; i++)
            {
                GroupRow grow = rows[i] as GroupRow;
                if (grow != null)
                {
                    if (row >= grow.m_startRow && row <= grow.m_endRow)
                    {
                        grow._aggregates.Clear();
                        grow._custom.Clear();
                        _clearAggregate(grow.m_rows, row);

                        int topRow = this.GetTopRow();
                        int bottomRow = this.GetBottomRow();
                        for (int vrow = topRow; vrow <= bottomRow; vrow++)
                        {
                            if (this.m_rows[vrow] == grow)
                            {
                                this.InvalidateGroupRow(vrow);
                                return;
                            }
                        }
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Linear search by data row index, returning -1 when the row is absent, as it is inside a
        /// closed group.
        /// </summary>
        private int findOrdinal(C1.Win.TrueDBGrid.BaseGrid.ViewRowList rows, int row)
        {
            int nrows = rows.Count;
            for (int i = 0; i < nrows; i++)
            {
                if (rows[i].ordinal == row)
                {
                    return i;
                }
            }
            return -1;
        }

        // invalidate screen and update aggregates
        internal override void RefreshVisibleRow(int row)
        {
            // Repaints by displayed row through the base, without the aggregate clearing that
            // RefreshRow does.
            base.RefreshRow(row);
        }

        /// <summary>
        /// Takes a data row index. With grouping, it repaints the row's visible cells and record
        /// selector if the row is displayed, then clears the cached aggregates of its groups so
        /// their totals are computed again.
        /// </summary>
        internal override void RefreshRow(int row)
        {
            if (this.GroupedColumns != null && GroupedColumns.Count == 0)
            {
                // basegrid.refresh enumerates over visible rows
                base.RefreshRow(row);
                return;
            }
            // global min/max/sum/count aggregates are still computed in gbv here - don't return
            int vrow = findOrdinal(m_rows, row);
            if (vrow >= 0)
            {
                this.ClearRowStyle(vrow);
                int leftCol = GetLeftCol(false);
                int rightCol = GetRightCol(false);

                // 19588 - partial refresh for performance
                for (int col = leftCol; col <= rightCol; col++)
                {
                    C1DisplayColumn dc = m_columns[col];
                    if (dc != null && dc.Visible)
                    {
                        Rectangle r = GetCellRect(vrow, col);
                        Invalidate(r);
                    }
                }
                RefreshRecordSelector(vrow);
            }
            _clearAggregate(m_rows, row);
        }
        /// <summary>
        /// Walks up from a displayed row to the nearest group row above it. A group whose range
        /// held a single data row, now removed, is deleted together with a footer directly below
        /// it; otherwise its range shrinks by one and its aggregates are cleared. Below level 0 the
        /// walk repeats from the row above that group.
        /// </summary>
        private void adjustGroupRow(int row)
        {
            // find the group grow this row is in - can't cache because if the last item is removed
            // from a group, the group also needs to be removed - and we need to recursively remove
            // from the owner group object.

            GroupRow grow = null;
            int i;
            for (i = row; i >= 0; i--)
            {
                grow = m_rows[i] as GroupRow;
                if (grow != null) { break; }
            }
            if (grow != null)
            {
                if (grow.m_startRow == grow.m_endRow)
                {
                    // If the current row is the last displayed row, it moves up one first so it
                    // stays in range after the removal.
                    if (m_currentRow == MaxRows - 1)
                    {
                        SetCurrentRow(m_currentRow - 1, false);  
                    }
                    m_rows.RemoveAt(i);
                    if (i < m_rows.Count && m_rows[i].RowType == RowTypeEnum.FooterRow)
                    {
                        m_rows.RemoveAt(i);
                    }
                }
                else
                {
                    grow._aggregates.Clear();
                    grow.m_endRow--;
                }
                if (grow.m_level != 0) { adjustGroupRow(i - 1); }
            }
        }
        /// <summary>
        /// Shifts data row indexes from position row onward by offset after an insert or a delete.
        /// Closed groups shift their hidden children too, while an open group's children are
        /// reached in the list itself. Group ranges shift as well, except that a start of 0 stays
        /// 0, and footers are skipped. With offset -1, a group covering 5..8 becomes 4..7.
        /// </summary>
        private void adjustOrdinals(C1.Win.TrueDBGrid.BaseGrid.ViewRowList vrl, int row, int offset)
        {
            int nRows = vrl.Count;
            for (int i = row; i < nRows; i++)
            {
                C1.Win.TrueDBGrid.BaseGrid.ViewRow vr = vrl[i];
                if (vr is GroupRow)
                {
                    GroupRow grow = vr as GroupRow;
                    if (grow.RowType != RowTypeEnum.FooterRow)
                    {
                        if (!grow.Opened) { adjustOrdinals(grow.m_rows, 0, offset); }
                        grow.m_endRow += offset;
                        grow.m_startRow = grow.m_startRow == 0 ? 0 : grow.m_startRow + offset;
                    }
                }
                else
                {
                    vr.ordinal += offset;
                }
            }
        }
        /// <summary>
        /// Removes the data row from the list of the group that directly holds it, found through
        /// _getGroup.
        /// </summary>
        private void _removeFromGroup(C1.Win.TrueDBGrid.BaseGrid.ViewRowList rows, int row)
        {
            GroupRow grow = _getGroup(rows, row);
            if (grow != null)
            {
                int index = findOrdinal(grow.m_rows, row);
                grow.m_rows.RemoveAt(index);
            }
        }
        /// <summary>
        /// Takes a data row index. Without grouping, the base removes it and view rows are
        /// renumbered. With grouping, the row leaves its group's list and, if displayed, the
        /// displayed list; later rows then shift down by one and the group above shrinks or is
        /// removed.
        /// </summary>
        internal override void RemoveRow(int row)
        {
            if (GroupedColumns.Count == 0)
            {
                base.RemoveRow(row);
                initOrdinals();
            }
            else
            {
                _removeFromGroup(m_rows, row);
                int vr = findOrdinal(m_rows, row);
                if (vr >= 0)
                {
                    ClearRowStyle(vr);
                    m_rows.RemoveAt(vr);

                    adjustOrdinals(m_rows, vr, -1);
                    adjustGroupRow(vr - 1);
                    this.OnSize(false);
                    if (this.GetTopRow() != 0 && this.GetBottomRow() == this.MaxRows - 1)
                    {
                        this.AdjustBottomRow();
                    }
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// With grouping only a repaint happens, and view rows are not reordered.
        /// </summary>
        protected internal override void MoveRow(int oldrow, int newrow)
        {
            if (GroupedColumns.Count == 0)
            {
                base.MoveRow(oldrow, newrow);
                initOrdinals();
            }
            else
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Acts only when exactly one row is selected, and never on a group row. The selection
        /// holds a displayed row, so it is swapped for the data row index while the owner removes
        /// it and restored if the removal fails.
        /// </summary>
        protected internal override void DeleteRows()
        {
            if (m_owner.m_selRows.Count != 1)
                return;
            int i = m_owner.m_selRows[0];
            if (!(this.m_rows[i] is GroupRow))
            {
                m_owner.m_selRows[0] = m_rows[i].ordinal;
                if (!m_owner.RemoveRow())
                {
                    m_owner.m_selRows[0] = i;
                }
            }
        }

        /// <summary>
        /// Errors are looked up by data row index; group rows never report one.
        /// </summary>
        protected internal override bool HasRowError(int row)
        {
            if (row < 0) { return false; }
            C1.Win.TrueDBGrid.BaseGrid.ViewRow vr = m_rows[row];
            if (vr is GroupRow) { return false; }
            return base.HasRowError(vr.ordinal);
        }
        protected internal override bool HasColError(int row, C1DataColumn dc)
        {
            C1.Win.TrueDBGrid.BaseGrid.ViewRow vr = m_rows[row];
            if (vr is GroupRow) { return false; }
            return base.HasColError(vr.ordinal, dc);
        }

        /// <summary>
        /// Counts displayed rows: group headers, footers and the data rows of open groups.
        /// </summary>
        internal override int MaxRows
        {
            get
            {
                return m_rows.Count;
            }
        }

        internal override PointAtEnum PointAt(int x, int y)
        {
            Point p = new Point(x, y);
            return base.PointAt(x, y);
        }
        /// <summary>
        /// Gives the new row its own index and shifts later ordinals up by one; the add-new row
        /// keeps -1.
        /// </summary>
        protected internal override void AddRow(int newrow)
        {
            base.AddRow(newrow);
            m_rows[newrow].ordinal = newrow;
            this.adjustOrdinals(m_rows, newrow + 1, 1);
            if (this.AllowAddNew)
            {
                this.m_rows[m_rows.Count - 1].ordinal = -1;
            }
        }

        /// <summary>
        /// The grouping area counts as another tip target, with no row or column.
        /// </summary>
        internal override bool CellTipOther(Point p, out int row, out int col)
        {
            row = col = -1;
            if (groupRect.Contains(p)) { return true; }
            return base.CellTipOther(p, out row, out col);
        }

        /// <summary>
        /// When the pointer is on a row but over no column, and the leftmost shown column is the
        /// first column and fully visible, that cell is extended left to the edge of the data area
        /// so the icon indent shows its tip.
        /// </summary>
        internal override bool CellTipCell(Point p, out int row, out int col)
        {
            row = col = -1;
            if (RowAt(p, out row) && !ColumnAt(p, out col) && PrevColumn(GetLeftCol(false) - 1) == -1 && !PartialColumn(GetLeftCol(false)))
            {
                // allow more of first column past divider to be included
                Rectangle r = GetCellRect(row, GetLeftCol(false));
                int delta = r.Left - m_dataRect.Left;
                r.X -= delta;
                r.Width += delta;
                if (r.Contains(p))
                {
                    col = GetLeftCol(false);
                    return true;
                }
            }

            return base.CellTipCell(p, out row, out col);
        }

        /// <summary>
        /// With grouping, scrolling back onto the first or second column resets the offset to 0
        /// instead of stepping one column.
        /// </summary>
        internal override void ScrollLeftOnecolumn(ScrollEventArgs e)
        {
            if (GroupedColumns.Count != 0)
            {
                int prevLeft = PrevColumn(GetLeftCol(false) - 1);
                if ((prevLeft == -1) ||
                    (PrevColumn(prevLeft - 1) == -1))
                {
                    SetColumnOffset(0);
                    return;
                }
            }
            base.ScrollLeftOnecolumn(e);
        }
        /// <summary>
        /// With grouping, a left edge at the first column always gives offset 0.
        /// </summary>
        internal override int GetColOffset(int newleft)
        {
            if (GroupedColumns.Count != 0)
            {
                if (PrevColumn(newleft - 1) == -1)
                {
                    return 0;
                }
            }
            return base.GetColOffset(newleft);
        }
        /// <summary>
        /// The add-new row is adjusted only when nothing is grouped; AllowAddNew is false while
        /// grouped.
        /// </summary>
        internal override void adjustAddNew(bool addnew)
        {
            if (GroupedColumns == null || GroupedColumns.Count == 0)
            {
                base.adjustAddNew(addnew);
            }
        }

        internal Rectangle groupRect { get { return m_owner.GroupRect; } }

        /// <summary>
        /// Shared with the owner grid, and null before the view has an owner.
        /// </summary>
        internal GroupedColumnCollection GroupedColumns {
            get {
                return m_owner == null ? null :
                    ((C1TrueDBGrid)m_owner)._groupedColumns;
            }
        }

        /// <summary>
        /// Parsed as (!allow || grouped) ? false : true, so add-new is allowed only when the owner
        /// allows it and nothing is grouped.
        /// </summary>
        internal override bool AllowAddNew
        {
            get
            {
                return !m_owner.m_allowAddnew ||
                    (GroupedColumns != null && GroupedColumns.Count != 0) ? false : true;
            }
        }

        internal override int[] internalGroups { get => base.internalGroups; set => base.internalGroups = value; }
        /// <summary>
        /// Filter bar visibility comes from the owner's FilterBar setting.
        /// </summary>
        internal override bool FilterBarVisible => ((C1TrueDBGrid)m_owner).FilterBar;
    }
    #endregion
}

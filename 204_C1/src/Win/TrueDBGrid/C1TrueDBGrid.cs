/*
 * Implements the grid control's group-by behaviour, the data-view switching and display-value
 * formatting on top of the Frame base. When the data view is GroupBy, calcDataArea carves a group
 * area off the top of the data rectangle, and OnPaintGroup draws the grouped column headings in it
 * as a descending staircase joined by elbow lines. Dragging a heading runs in stages: doMouseDown
 * arms a move, doMouseMove starts a bitmap drag once the mouse leaves a small fuzz box, and the
 * dragger's columnMoving and columnDropped callbacks place the insertion indicator and then change
 * _groupedColumns. Every change to the grouping ends in regroup, which sorts the data by the
 * grouped columns and makes sure Reset runs exactly once.
 */
namespace C1.Win.TrueDBGrid
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Resources;
    using System.Text;

    using C1.Win.TrueDBGrid.Util;
    using C1.Win.TrueDBGrid.BaseGrid;
    using C1.Win.TrueDBGrid.Util.Localization;
    using System.Windows.Forms.Design;
    using C1.Win.TrueDBGrid.Design;
    using View = C1.Win.TrueDBGrid.BaseGrid.View;

    /// <include file='Doc/C1TrueDBGrid.xml' path='doc/members/member[@name="CLASS:C1TrueDBGrid"]/*'/>
    [ToolboxItem(typeof(C1.Win.Util.Toolbox.LegacyItem))]
    [Designer("C1.Win.TrueDBGrid.Design.C1TrueDBGridDesigner, C1.Win.TrueDBGrid.6.Design, Version=6.0.20223.584")]
    [ToolboxBitmap(typeof(C1TrueDBGrid), "C1TrueDBGrid.png")]
    [Localizable(true)]
    [ComplexBindingProperties("DataSource", "DataMember")]
    [DefaultProperty("DataSource")]
    [Docking(DockingBehavior.Ask)]
    [Localization.C1Description("C1ControlLegacy", "This is a legacy control; use C1.Win.FlexGrid.C1FlexGrid instead.")]
    public partial class C1TrueDBGrid : Frame, C1.Win.Themes.Shared.IC1ThemeControl
    {
        #region ** fields

        private const string GROUP_CAPTION = "";
        /// <summary>
        /// Filled in the constructor with the localized drag-a-header prompt.
        /// </summary>
        private string m_groupCaption = string.Empty;
        private bool m_groupVisible = true;
        private bool m_columnHeaders = true;
        private DataViewEnum m_dataView;
        private GridLines m_rowSubDivider;
        /// <summary>
        /// Created in the constructor and bound to the grid again in Attach.
        /// </summary>
        internal PrintInfo m_printInfo;
        internal PrintPreviewWinSettings m_previewSettings;
        /// <summary>
        /// Replacement colour for the opaque black pixels of the collapsed glyph, applied in
        /// OnResourceLoaded when resource id 0 loads.
        /// </summary>
        internal Color m_collapseColor = Color.Black;
        /// <summary>
        /// Replacement colour for the opaque black pixels of the expanded glyph, applied in
        /// OnResourceLoaded when resource id 1 loads.
        /// </summary>
        internal Color m_expandColor = Color.Black;
        private int m_viewColumnWidth;
        private int m_viewCaptionWidth;
        private bool m_columnFooters;
        private C1TrueDBGrid m_childGrid;
        internal C1TrueDBGrid m_parentGrid;
        internal bool m_childJustClosed;

        /// <summary>
        /// Order matters: index 0 is the outermost grouping, and both sort builders and the heading
        /// staircase walk this list front to back.
        /// </summary>
        internal GroupedColumnCollection _groupedColumns;     // columns grouped by
        /// <summary>
        /// GetGroupColumnHeadingRect adds this to the group area's top edge, and calcDataArea adds
        /// it twice to the area's height as margin above and below the headings.
        /// </summary>
        internal const int GROUPFUZZ = 6;                     // fuzz at top of group area for column drop code

        // These are used to store column indexes during serialization.
        internal int[] _groupIndexes;

        // Data stuff
        //
        internal bool _resetComplete;
        /// <summary>
        /// Guards Reset against grouping a second time: once it is set, Reset no longer calls
        /// regroup, which would otherwise recurse through Reset.
        /// </summary>
        internal bool _initGroupings;

        ///////////////////////////////////////////////////////////////
        // column move stuff for grouped columns
        //
        internal int _groupColMove = -1;
        /// <summary>
        /// Press point for a pending move, and the latest drag point once the move is under way.
        /// </summary>
        internal Point _ptColMove = Point.Empty;
        /// <summary>
        /// A 3x3 box around the press point; the drag only starts once the mouse leaves it, so a
        /// click with a little jitter stays a click.
        /// </summary>
        internal Rectangle _rectColMoveFuzz = Rectangle.Empty;

        private Language _language;

        private Font _themedFont;

        #endregion

        #region ** constructor

        /// <include file='Doc/C1TrueDBGrid.xml' path='doc/members/member[@name="M:C1TrueDBGrid.#ctor"]/*' />
        public C1TrueDBGrid()
        {
            // Runs before any other setup in the constructor.
            global::C1.Util.Licensing.ProviderInfo.Validate(typeof(C1TrueDBGrid), this);
            // The sub-divider is built from the main row divider, and the handler hooked on the
            // next line keeps it in step with later changes.
            m_rowSubDivider = new GridLines(m_rowDivider);

            m_rowDivider.LineChanged += new GridLines.LineStyleEventHandler(RowDividerChanged);

            m_printInfo = new PrintInfo(this);
            m_previewSettings = new PrintPreviewWinSettings();

            // The group-area prompt is read from the localized string table once, at construction
            // time.
            m_groupCaption = Localization.Strings.DragColumnHeaderHere;

            // The collection holds a reference back to this grid, so it must exist before Attach
            // or any drag code touches it.
            _groupedColumns = new GroupedColumnCollection(this);
            UseCompatibleTextRendering = UseCompatibleTextRenderingDefault;
        }

        #endregion

        #region disposing

        /// <exclude />
        protected override void Dispose(bool disposing)
        {
            // The indicator is released only on an explicit Dispose and only once; base.Dispose
            // still runs on every path.
            if (!disposed && disposing)
            {
                if (_colMoveIndicator != null)
                    _colMoveIndicator.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region accessibility

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new GridAccessibleObject(this);
        }

        #endregion

        internal override void OnCreated()
        {
            // In the designer with no data source, two placeholder columns with ordinals 0 and 1
            // give the grid something to lay out and draw.
            if (m_data == null && this.DesignMode)
            {
                C1DataColumn dc = new C1DataColumn();
                dc.Ordinal = 0;
                m_gridColumns.Add(dc);
                dc = new C1DataColumn();
                dc.Ordinal = 1;
                m_gridColumns.Add(dc);
            }
            base.OnCreated();
        }

        internal override void Attach()
        {
            // The grouping is cleared and later rebuilt from _groupIndexes, so attaching a second
            // time cannot leave grouped entries that point at stale columns.
            _groupedColumns._clear();

            base.Attach();

            // Header and footer visibility are kept at grid level and copied into each split here,
            // because the splits may have been created before these flags were set.
            foreach (View v in m_splits)
            {
                v.m_colHeaders = m_columnHeaders;
                v.m_colFooters = m_columnFooters;
            }

            m_views.AllowHorzSplit = m_allowHorzSplit;
            m_views.AllowVertSplit = m_allowVertSplit;

            // _groupIndexes holds positions in m_gridColumns captured during serialization, so it
            // has to be replayed after base.Attach has filled the columns.
            if (_groupIndexes != null)
            {
                int count = _groupIndexes.Length;
                for (int i = 0; i < count; i++)
                    _groupedColumns._add(m_gridColumns[_groupIndexes[i]]);
            }

            // This stuff probably shouldn't really happen until after the grid is attached.
            m_printInfo.Attach(this);

            m_views.OnSizeChanged();
            Invalidate();
        }

        /// <exclude />
        protected internal override View CreateView()
        {
            // The insertion indicator is rebuilt each time a view is created, so its arrow glyph
            // matches the current data view.
            createInsIndicator();
            return new Split(this);
        }

        /// <exclude />
        protected internal override View CreateView(View other)
        {
            // newview stays null for a DataViewEnum value that is not listed, and the scrollbar
            // copy below would then fail; every supported view type needs a case here.
            View newview = null;
            switch (m_dataView)
            {
                case DataViewEnum.Inverted:
                    newview = new InvertedView(other);
                    break;
                case DataViewEnum.Normal:
                    newview = new Split(other);
                    break;
                case DataViewEnum.Form:
                    newview = new FormView(other);
                    break;
                case DataViewEnum.GroupBy:
                    newview = new GroupByView(other);
                    break;
                case DataViewEnum.MultipleLines:
                    newview = new MultipleLinesView(other);
                    break;
                case DataViewEnum.MultipleLinesFixed:
                    newview = new MultipleLinesFixedView(other);
                    break;
                case DataViewEnum.Hierarchical:
                    newview = new HierarchicalView(other);
                    break;
            }

            // Carries the vertical scroll position over, so switching the data view keeps the same
            // rows in sight.
            if (other.m_vertSB != null)
            {
                // bug55675: can't set view's field here, b/c new view's scrollbars may not be explicitly created yet
                newview.SetRowOffset(other.m_vertSB.Value);
                newview.m_vertSB.Maximum = other.m_vertSB.Maximum;
                newview.m_vertSB.Value = other.m_vertSB.Value;
            }

            createInsIndicator();
            return newview;
        }
        /// <exclude />
        protected override void initializeStyles()
        {
            base.initializeStyles();
        }

        /// <summary>
        /// Swaps every cell of the split grid for a view of the current m_dataView type while
        /// keeping the layout and split permissions. It must run after m_dataView changes and
        /// before the next paint, because each old view is disposed here.
        /// </summary>
        private void _recreateViews()
        {
            // recreate all views
            for (int i = 0; i < m_splits.m_rowCount; ++i)
            {
                for (int j = 0; j < m_splits.m_colCount; ++j)
                {
                    // Create the new view
                    View oldView = m_splits[i, j];
                    View newView = null;
                    switch (m_dataView)
                    {
                        case DataViewEnum.Inverted:
                            newView = new InvertedView(oldView);
                            break;
                        case DataViewEnum.Normal:
                            newView = new Split(oldView);
                            break;
                        case DataViewEnum.Form:
                            newView = new FormView(oldView);
                            break;
                        case DataViewEnum.GroupBy:
                            newView = new GroupByView(oldView);
                            break;
                        case DataViewEnum.MultipleLines:
                            newView = new MultipleLinesView(oldView);
                            break;
                        case DataViewEnum.MultipleLinesFixed:
                            newView = new MultipleLinesFixedView(oldView);
                            break;
                        case DataViewEnum.Hierarchical:
                            newView = new HierarchicalView(oldView);
                            break;
                    }

                    // The new view is built from the old one but does not keep these flags, so
                    // they are copied before the old view is disposed.
                    newView.AllowHorizontalSplit = oldView.AllowHorizontalSplit;
                    newView.AllowVerticalSplit = oldView.AllowVerticalSplit;

                    // Dispose the old Split/View if it hasn't disposed yet
                    oldView.Dispose(true);

                    // Store the new view
                    m_splits[i, j] = (Split)newView;

                    // The current view is moved to its replacement, so later calls through
                    // m_views.CurrentView never reach a disposed view.
                    m_views.ChangeDataView();
                    if (m_views.CurrentView == oldView)
                    {
                        m_views.SetCurrentView(newView);
                    }
                }
            }

            // bug51019 - recompute view size.
            ComputeViewSize();

            createInsIndicator();

            // bug51019 - flat mode
            m_views.SetFlatMode(m_flatMode);
        }

        /// <summary>
        /// Recolours the expand and collapse glyphs pixel by pixel. ToArgb includes alpha, so only
        /// fully opaque black pixels match; for example, a pixel at half alpha stays unchanged.
        /// </summary>
        internal override void OnResourceLoaded(int id)
        {
            switch (id)
            {
                case 0:
                    Bitmap bmp1 = (Bitmap)Glyphs[GlyphType.Collapsed];
                    int i, j;
                    for (i = 0; i < bmp1.Width; ++i)
                        for (j = 0; j < bmp1.Height; ++j)
                        {
                            bmp1.GetPixel(i, j);
                            if (bmp1.GetPixel(i, j).ToArgb() == Color.Black.ToArgb())
                                bmp1.SetPixel(i, j, this.m_collapseColor);
                        }
                    break;
                case 1:
                    Bitmap bmp2 = (Bitmap)Glyphs[GlyphType.Expanded];
                    for (i = 0; i < bmp2.Width; ++i)
                        for (j = 0; j < bmp2.Height; ++j)
                        {
                            if (bmp2.GetPixel(i, j).ToArgb() == Color.Black.ToArgb())
                                bmp2.SetPixel(i, j, this.m_expandColor);
                        }
                    break;
                default:
                    break;
            }
            return;
        }

        /// <exclude />
        public override void EndInit()
        {
            base.EndInit();

            // Spring ratios are worked out only after initialization, when every split has its
            // final column widths.
            if (this.SpringMode)
            {
                foreach (View view in m_splits)
                    view.CalcSpringColumnRatio();
            }

            // Expressions are checked last, after base.EndInit has loaded all the columns they can
            // refer to.
            CheckGridExpressions();
            CheckFooterExpressions();
        }

        #region ** grouping
        /// <summary>
        /// Clears the sort direction on every grid column, both grouped and ungrouped; used before
        /// the first column is grouped, so that only that column carries a sort.
        /// </summary>
        internal void clearColSortDirections()
        {
            int count = m_gridColumns.Count;
            for (int i = 0; i < count; i++)
            {
                m_gridColumns[i].m_sortDir = SortDirEnum.None;
            }
        }

        // builds a ListSortDescriptionCollection of the columns
        // we are grouping by
        internal override ListSortDescriptionCollection buildGroupedSortConditionCollection()
        {
            // The result holds one entry per grouped column that has a property descriptor, in
            // grouping order; a None direction is sent as Ascending.
            ListSortDescriptionCollection sorts = new ListSortDescriptionCollection();

            int colCount = _groupedColumns.Count;

            int nVirtCols = 0;
            // for virtual columns, we dont push them into the sort list.
            for (int i = 0; i < _groupedColumns.Count; i++)
            {
                // Columns whose m_desc is null have no descriptor to sort by, so they are counted
                // here and left out of the array, which keeps it exactly full.
                if (this._groupedColumns[i].m_desc == null)
                    nVirtCols++;
            }

            ListSortDescription[] sds = new ListSortDescription[colCount - nVirtCols];
            int nCol = 0;
            for (int i = 0; i < colCount; i++)
            {
                C1DataColumn col = _groupedColumns[i];
                if (col.m_desc != null)
                {
                    ListSortDirection sortDir = ListSortDirection.Ascending;
                    if (col.m_sortDir == SortDirEnum.Descending)
                        sortDir = ListSortDirection.Descending;

                    sds[nCol] = new ListSortDescription(col.m_desc, sortDir);
                    nCol++;
                }
            }
            return new ListSortDescriptionCollection(sds);
        }

        // builds the sort predicate used by this.Sort()
        //
        internal override string buildGroupedSortCondition()
        {
            // Produces a comma-separated sort string such as "Region Desc,City" from grouped
            // columns with a DataField; columns without one are skipped, and the result is empty
            // when none qualify.
            string sort = string.Empty;
            for (int i = 0; i < this._groupedColumns.Count; i++)
            {
                C1DataColumn col = _groupedColumns[i];
                if (col.DataField.Length > 0)
                {
                    sort += col.DataField;
                    if (col.m_sortDir == SortDirEnum.Descending)
                        sort += " Desc";
                    sort += ",";
                }
            }

            // Removes the single trailing comma that the loop always leaves after the last field.
            if (sort.Length > 0)
                return sort.Remove(sort.Length - 1, 1);

            return sort;
        }

        internal override void OnGroupRectChanged()
        {
            if (this.GroupByAreaVisible)
                ComputeViewSize();
        }

        /// <summary>
        /// Sorts the data by the current grouping and rebuilds the rows. _resetComplete is cleared
        /// first so that a Reset triggered inside SortData can be detected, and Reset(true) is
        /// called only if SortData did not call it already; the flag is then cleared for the next
        /// call.
        /// </summary>
        internal void regroup()
        {
            // flag to check if reset called in sort.
            this._resetComplete = false;

            if (this.GroupByAreaVisible)
                ComputeViewSize();

            IBindingListView iblv = _getBindingListView();

            // Uses the descriptor-based sort when the bound list supports advanced sorting, and
            // the string sort otherwise.
            if (iblv != null && iblv.SupportsAdvancedSorting)
                SortData(buildGroupedSortConditionCollection());
            else
                SortData(buildGroupedSortCondition());

            if (!this._resetComplete)
                Reset(true);

            this._resetComplete = false;
        }

        /// <summary>
        /// The arrow's direction follows the layout: Inverted and Form views show a left arrow, all
        /// other views an up arrow.
        /// </summary>
        internal override void createInsIndicator()
        {
            Bitmap bmp = null;
            // The glyph is copied, so disposing the indicator never disposes the shared glyph
            // image.
            if (this.DataView == DataViewEnum.Inverted || this.DataView == DataViewEnum.Form)
                bmp = new Bitmap((Bitmap)Glyphs[GlyphType.ColInsertLeft]);
            else
                bmp = new Bitmap((Bitmap)Glyphs[GlyphType.ColInsertUp]);

            if (_colMoveIndicator != null)
                _colMoveIndicator.Dispose();

            _colMoveIndicator = new ColumnIndicator(bmp, Point.Empty, this);
        }

        /// <summary>
        /// Returns the index of the grouped heading under the mouse, the last index when the mouse
        /// is past the trailing edge, 0 when it is before the leading edge, and -1 otherwise. In
        /// RTL the leading and trailing edges swap sides.
        /// </summary>
        internal int findcolInsPoint()
        {
            Rectangle rect;
            Point pt = MousePosition;
            pt = PointToClient(pt);

            for (int i = 0; i < this._groupedColumns.Count; i++)
            {
                rect = GetGroupColumnHeadingRect(i);

                if (rect.Contains(pt))
                    return i;
            }

            // see if we are to the right of the last group column
            rect = GetGroupColumnHeadingRect(_groupedColumns.Count - 1);
            // With no grouped columns this test measures against an empty rectangle; columnMoving
            // avoids that case by handling an empty grouping before it calls this method.
            if (!IsRTL)
            {
                if (pt.X > rect.Right)
                {
                    return _groupedColumns.Count - 1;
                }

                rect = GetGroupColumnHeadingRect(0);
                if (pt.X < rect.Left)
                {
                    return 0;
                }
            }
            else
            {
                if (pt.X < rect.Left)
                {
                    return _groupedColumns.Count - 1;
                }

                rect = GetGroupColumnHeadingRect(0);
                if (pt.X > rect.Right)
                {
                    return 0;
                }
            }

            return -1;
        }

        /// <summary>
        /// Headings are laid out as a staircase: each one starts a scrollbar width right of the
        /// previous heading's right edge and half a header height lower. For example, with
        /// GroupRect at (0,0), a scrollbar width of 17, a header height of 20 and heading widths of
        /// 81 including the divider, heading 0 is at (17,6) and heading 1 at (115,16). An index
        /// past the end returns the last heading.
        /// </summary>
        internal Rectangle GetGroupColumnHeadingRect(int col)
        {
            // x, y of the heading for the 1st group column
            int scrollBarWidth = SystemInformation.VerticalScrollBarWidth;

            int x = GroupRect.Left + scrollBarWidth;
            int y = GroupRect.Top + GROUPFUZZ;

            Rectangle r = Rectangle.Empty;
            View view = m_splits[0];
            for (int i = 0; i < _groupedColumns.Count; i++)
            {
                C1DataColumn dc = _groupedColumns[i];
                C1DisplayColumn dispCol = view.m_columns[dc];

                r.Height = view.m_colHeaderHeight;
                r.Width = dispCol.Width + dispCol.ColumnDivider.Width;
                r.X = r.Y = 0;

                // r is rebuilt at the origin and then offset on every pass, so only the running x
                // and y are carried from one heading to the next.
                r.Offset(x, y);

                x = r.Right + scrollBarWidth;
                y += r.Height / 2;

                if (i == col)
                    break;
            }
            // In RTL the LTR x position is mirrored against the right edge of GroupRect, so the
            // staircase steps leftward.
            if (IsRTL)
            {
                r.X = GroupRect.Right - r.Left - r.Width;
            }
            return r;
        }

        /// <summary>
        /// Returns -1 when the group area has zero height or no heading contains the point.
        /// </summary>
        private int _pointInGroupColHeader(Point p)
        {
            int col = -1;
            Rectangle r = GroupRect;
            if (r.Height > 0)
            {
                for (int i = 0; i < _groupedColumns.Count; i++)
                {
                    if (GetGroupColumnHeadingRect(i).Contains(p))
                    {
                        col = i;
                        break;
                    }
                }
            }
            return col;
        }

        internal override void columnMoving(C1DisplayColumn dc)
        {
            columnMoving(dc.DataColumn);
        }

        /// <summary>
        /// Moves the insertion indicator as a column is dragged over the group area. With nothing
        /// grouped yet, it points at the spot below where the first heading will appear.
        /// </summary>
        internal void columnMoving(C1DataColumn dc)
        {
            PushCursor((Cursor)_cursors[CursorType.ColMovingCursor]);

            int scrollBarWidth = SystemInformation.VerticalScrollBarWidth;

            int x = GroupRect.Left + scrollBarWidth, y = GroupRect.Top + GROUPFUZZ;

            Point pt = Point.Empty;

            if (_groupedColumns.Count < 1)
            {
                pt = new Point(x, y + m_splits[0].m_colHeaderHeight);
                this._colMoveIndicator.Drag(pt);
                return;
            }

            int insCol = findcolInsPoint();
            if (insCol > -1)
            {
                pt = System.Windows.Forms.Control.MousePosition;
                pt = PointToClient(pt);

                Rectangle rect = GetGroupColumnHeadingRect(insCol);

                // flipping indicator position if view is RTL
                int x1 = (IsRTL ? rect.Right : rect.Left);
                Point ptInsert = new Point(x1, rect.Bottom);
                if (!IsRTL && pt.X > rect.Right)
                    ptInsert.X = rect.Right;
                else if (IsRTL && pt.X < rect.Left)
                    ptInsert.X = rect.Left;

                this._colMoveIndicator.Drag(ptInsert);
            }
        }

        /// <summary>
        /// Dragger callback while a grouped heading is being dragged: inside the group area it
        /// previews a reorder, and over a GroupByView it lets that view draw its own drop feedback.
        /// </summary>
        internal override void columnMoving(object sender, MouseEventArgs e)
        {
            if (ptInGroup())
            {
                columnMoving(_groupedColumns[_groupColMove]);
                return;
            }
            else
            {
                Point p = MousePosition;
                p = this.PointToClient(p);

                GroupByView view = this.m_views._viewContaining(p) as GroupByView;
                if (view != null)
                {
                    view.groupColumnMoving(p, _groupedColumns[_groupColMove]);
                }
            }
        }

        internal override void columnDropped(C1DisplayColumn dc, int colIndex)
        {
            columnDropped(dc.DataColumn, dc, colIndex);
        }
        /// <summary>
        /// Applies a drop onto the group area: the first grouped column, an append past the
        /// trailing edge, a reorder, or an insert. GroupColMove is raised before each change and
        /// can cancel it. Any change leads to regroup and to refreezing columns in every split.
        /// </summary>
        internal void columnDropped(C1DataColumn dc, C1DisplayColumn dispcol, int displayColIndex)
        {
            _initGroupings = true;

            bool regrp = false;
            this._colMoveIndicator.EndDrag();

            if (_groupedColumns.Count == 0)
            {
                GroupColMoveEventArgs e = new GroupColMoveEventArgs(displayColIndex, _groupedColumns.Count, dispcol, dc);
                NotifyGroupColMove(e);

                if (e.Cancel)
                    return;

                // The column keeps its own direction if it had one and gets Ascending otherwise,
                // and every other column's sort is cleared.
                SortDirEnum prevSortDir = dc.SortDirection;

                this.clearColSortDirections();

                if (prevSortDir == SortDirEnum.None)
                    prevSortDir = SortDirEnum.Ascending;

                dc.m_sortDir = prevSortDir;
                this._groupedColumns._add(dc);

                regrp = true;
            }
            else
            {
                int insCol = findcolInsPoint();

                if (insCol > -1)
                {
                    Point pt = System.Windows.Forms.Control.MousePosition;
                    pt = PointToClient(pt);

                    Rectangle rect = GetGroupColumnHeadingRect(insCol);

                    int oldIndex = _groupedColumns.IndexOf(dc);

                    // Past the trailing edge of the target heading the column moves to the end.
                    // The event's new index is Count-1 for a column that is already grouped and
                    // Count for a new one, because the new one adds an entry.
                    if ((!IsRTL && pt.X > rect.Right) || (IsRTL && pt.X < rect.Left))
                    {
                        if (oldIndex != insCol)
                        {
                            int oldCol = oldIndex != -1 ? oldIndex : displayColIndex;
                            int newCol = oldIndex != -1 ? _groupedColumns.Count - 1 : _groupedColumns.Count;
                            GroupColMoveEventArgs e = new GroupColMoveEventArgs(oldCol, newCol, dispcol, dc);
                            NotifyGroupColMove(e);

                            if (e.Cancel)
                                return;

                            if (oldIndex != -1)
                                _groupedColumns._removeAt(oldIndex);
                            else if (dc.SortDirection == SortDirEnum.None)
                                dc.m_sortDir = SortDirEnum.Ascending;

                            _groupedColumns._add(dc);

                            regrp = true;
                        }
                    }
                    else
                    {
                        if (oldIndex != -1)
                        {
                            if (oldIndex != insCol)
                            {
                                // A move forward by exactly one slot (insCol == oldIndex + 1)
                                // changes nothing and raises no event, because the column already
                                // sits just before that heading.
                                if (oldIndex < insCol && insCol > oldIndex + 1)
                                {
                                    GroupColMoveEventArgs e = new GroupColMoveEventArgs(oldIndex, insCol, dispcol, dc);
                                    NotifyGroupColMove(e);

                                    if (e.Cancel)
                                        return;

                                    regrp = true;
                                    this._groupedColumns.Exchange(oldIndex, insCol, dc);
                                }
                                else if (oldIndex > insCol)
                                {
                                    GroupColMoveEventArgs e = new GroupColMoveEventArgs(oldIndex, insCol, dispcol, dc);
                                    NotifyGroupColMove(e);

                                    if (e.Cancel)
                                        return;

                                    regrp = true;
                                    // For a backward move the old position is passed as oldIndex +
                                    // 1, whereas a forward move passes oldIndex.
                                    this._groupedColumns.Exchange(oldIndex + 1, insCol, dc);
                                }
                            }
                        }
                        else
                        {
                            GroupColMoveEventArgs e = new GroupColMoveEventArgs(displayColIndex, insCol, dispcol, dc);
                            NotifyGroupColMove(e);

                            if (e.Cancel)
                                return;

                            regrp = true;

                            if (dc.SortDirection == SortDirEnum.None)
                                dc.m_sortDir = SortDirEnum.Ascending;

                            // A column that was not grouped is inserted before the heading under
                            // the mouse, and gets Ascending if it had no sort.
                            this._groupedColumns._insert(insCol, dc);
                        }
                    }
                }
            }

            if (regrp)
            {
                regroup();
                int vc = this.m_splits.Count;
                for (int i = 0; i < vc; i++)
                {
                    m_splits[i].FreezeColumn();
                }
            }
        }

        /// <summary>
        /// Ends a drag of a grouped heading. It unhooks the handlers that _continueGroupMoveColumn
        /// attached, and then either reorders within the group area or, on a GroupByView that
        /// accepts the drop, ungroups the column.
        /// </summary>
        internal override void columnDropped(object sender, MouseEventArgs e)
        {
            this._colMoveIndicator.EndDrag();

            m_resizeType = ResizeType.None;
            this._dragger.MouseMove -= new MouseEventHandler(columnMoving);
            this._dragger.MouseUp -= new MouseEventHandler(columnDropped);

            // handle grouped columns
            if (ptInGroup())
            {
                // Passing a null display column and -1 routes the drop through the reorder
                // branches, because the column is already in _groupedColumns.
                columnDropped(_groupedColumns[_groupColMove], null, -1);
            }
            else
            {
                Point p = MousePosition;
                p = this.PointToClient(p);

                GroupByView view = this.m_views._viewContaining(p) as GroupByView;
                if (view != null)
                {
                    C1DataColumn col = _groupedColumns[this._groupColMove];

                    if (view.groupColumnDropped(p, col))
                    {
                        // Selection is saved before the grouping changes and restored after it,
                        // because regroup rebuilds rows and columns.
                        this.SaveSelectionState();

                        int groupColIndex = _groupedColumns.IndexOf(col);

                        _groupedColumns._removeAt(groupColIndex);
                        this.regroup();

                        int vc = this.m_splits.Count;
                        for (int i = 0; i < vc; i++)
                        {
                            m_splits[i].FreezeColumn();
                        }

                        // An ungrouped column that returns inside a saved multi-column selection
                        // range joins the selection; otherwise any selection it had is dropped.
                        if (view.m_saveColSelection.Count > 1)
                        {
                            int colIndex = view.m_columns.IndexOf(col);
                            int leftColIndex = view.DisplayColumns.IndexOf((C1DataColumn)view.m_saveColSelection[0]);
                            int rightColIndex = view.DisplayColumns.IndexOf((C1DataColumn)view.m_saveColSelection[view.m_saveColSelection.Count - 1]);

                            if (leftColIndex < colIndex && colIndex < rightColIndex)
                            {
                                m_selCols.Add(col);
                            }
                            else if (m_selCols.IndexOf(col) != -1)
                            {
                                m_selCols.RemoveAt(m_selCols.IndexOf(col));
                            }
                        }
                        this.MaybeRestoreSelectionState();
                    }
                }
            }
            // Pops the cursor pushed when the drag began in _continueGroupMoveColumn.
            PopCursor();
        }

        /// <summary>
        /// Marks Reset as done for regroup's check, and on the first reset with grouped columns
        /// (for example after deserialization) applies the grouping before the base reset.
        /// </summary>
        internal override void Reset(bool setpos)
        {
            // flag to check if reset called in sort.
            this._resetComplete = true;

            if (this._groupedColumns.Count > 0 && !this._initGroupings)
            {
                // The flag is set before regroup; otherwise regroup's own Reset would enter this
                // branch again and recurse without end.
                this._initGroupings = true;
                this.regroup();
            }

            base.Reset(setpos);
        }

        /// <summary>
        /// True only in GroupBy view with the group area flagged visible and the point inside
        /// GroupRect.
        /// </summary>
        private bool ptInGroup(Point p)
        {
            if (this.m_dataView == DataViewEnum.GroupBy && m_groupVisible)
            {
                if (this.GroupRect.Contains(p))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the current mouse position in client coordinates rather than an event's point.
        /// </summary>
        private bool ptInGroup()
        {
            Point p = MousePosition;
            p = this.PointToClient(p);
            return ptInGroup(p);
        }

        /// <summary>
        /// Arms a heading move without starting it; nothing happens if column moving is off or the
        /// current cell editor refuses to close.
        /// </summary>
        private void _beginGroupMoveColumn(Point p, int col)
        {
            if (!this.AllowColMove)
                return;

            if (!this.m_views.CurrentView.ExitEdit())
                return;

            this._groupColMove = col;
            this._ptColMove = p;

            this.m_resizeType = ResizeType.ColMove;

            // fit it in a rect so that the col move takes into account
            // the thin little cursor.
            this._rectColMoveFuzz = new Rectangle(p.X, p.Y, 1, 1);
            // Inflating a 1x1 rectangle by 1 on each side gives a 3x3 box centred on the press
            // point.
            this._rectColMoveFuzz.Inflate(1, 1);
        }

        /// <summary>
        /// Once the mouse leaves the fuzz box, switches to ColMoving, renders the heading into a
        /// bitmap of its own size and starts a dragger drag with that image. The handlers are
        /// hooked before BeginDrag so the first move event is not missed.
        /// </summary>
        private void _continueGroupMoveColumn(Point p)
        {
            if (!this._rectColMoveFuzz.Contains(p))
            {
                this.m_resizeType = ResizeType.ColMoving;

                this._ptColMove = p;

                // here's the stuff that virtually moves the column
                Rectangle b = this.GetGroupColumnHeadingRect(_groupColMove);
                Bitmap bmp = new Bitmap(b.Width, b.Height);
                Graphics g = Graphics.FromImage(bmp);
                C1DisplayColumn dc = this.m_splits[0].m_columns[_groupedColumns[_groupColMove]];
                dc.HeadingStyle.Draw(g, new Rectangle(0, 0, b.Width, b.Height), dc.m_dataCol.Caption);
                this._dragger.MouseMove += new MouseEventHandler(columnMoving);
                this._dragger.MouseUp += new MouseEventHandler(columnDropped);
                g.Dispose();
                this._dragger.BeginDrag(bmp);
                PushCursor((Cursor)_cursors[CursorType.ColMovingCursor]);
            }
        }

        /// <summary>
        /// Inside the group area only a press on a heading with no resize under way does anything;
        /// base handling is skipped for the whole area.
        /// </summary>
        internal override void doMouseDown(MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            int col;

            if (ptInGroup())
            {
                if (m_resizeType == ResizeType.None)
                {
                    // see if in column header
                    if ((col = _pointInGroupColHeader(p)) >= 0)
                    {
                        _beginGroupMoveColumn(p, col);
                        return;
                    }
                }
            }
            else
                base.doMouseDown(e);
        }

        /// <summary>
        /// Rejects None for a grouped column and re-sorts only when the requested direction
        /// differs; ungrouped columns are ignored here.
        /// </summary>
        internal void sortCol(C1DataColumn dc, SortDirEnum sortDirection)
        {
            // Validate input
            if (_groupedColumns.IndexOf(dc) >= 0 && sortDirection == SortDirEnum.None)
                throw new ArgumentException("Sort direction for grouped column can not be None.");

            if (_groupedColumns.IndexOf(dc) >= 0 && dc.SortDirection != sortDirection)
            {
                sortGroupCol(dc);
            }
        }

        /// <summary>
        /// Bound columns toggle their direction and re-sort by the whole grouping. A column without
        /// a DataField cannot be sorted by the grid, so the Sort event is raised with its caption,
        /// plus " Desc" when descending.
        /// </summary>
        internal void sortGroupCol(C1DataColumn dc)
        {
            if (!this.m_allowSort)
                return;
            if (dc.DataField.Length > 0)
            {
                toggleSort(dc);
                IBindingListView iblv = _getBindingListView();
                if (iblv != null && iblv.SupportsAdvancedSorting)
                    SortData(buildGroupedSortConditionCollection());
                else
                    SortData(buildGroupedSortCondition());
            }
            else
            {
                toggleSort(dc);
                StringBuilder sb = new StringBuilder();
                sb.Append(dc.Caption);
                if (dc.m_sortDir == SortDirEnum.Descending)
                    sb.Append(" Desc");
                OnSort(new FilterEventArgs(sb.ToString()));
            }
        }

        /// <summary>
        /// A click on a grouped heading raises GroupHeadClick first and then toggles that column's
        /// sort; clicks elsewhere in the group area are ignored.
        /// </summary>
        internal override void doClick(EventArgs e)
        {
            if (ptInGroup())
            {
                Point p = MousePosition;
                p = this.PointToClient(p);

                int i;
                if ((i = _pointInGroupColHeader(p)) >= 0)
                {
                    C1DataColumn dc = _groupedColumns[i];
                    GroupColEventArgs cea = new GroupColEventArgs(i, dc);
                    NotifyGroupHeadClick(cea);

                    sortGroupCol(dc);
                }
            }
            else
                base.doClick(e);
        }

        /// <summary>
        /// Any pending group move is disarmed on mouse up inside the group area, while the base
        /// handling still runs.
        /// </summary>
        internal override void doMouseUp(MouseEventArgs e)
        {
            if (ptInGroup())
            {
                m_resizeType = ResizeType.None;
            }
            base.doMouseUp(e);
        }

        /// <summary>
        /// While a group move is armed, moves inside the group area go to the drag logic and skip
        /// the base handling.
        /// </summary>
        internal override void doMouseMove(MouseEventArgs e)
        {
            if (ptInGroup())
            {
                if (m_resizeType == ResizeType.ColMove)
                {
                    Point p = new Point(e.X, e.Y);
                    this._continueGroupMoveColumn(p);
                    return;
                }
            }
            base.doMouseMove(e);
        }

        /// <summary>
        /// In GroupBy view, takes the group area from the top of the data rectangle. Height is
        /// header + 2*GROUPFUZZ + (n-1)*header/2; for example, a 20-pixel header and 3 grouped
        /// columns give 20 + 12 + 20 = 52. A hidden area gets zero height.
        /// </summary>
        internal override void calcDataArea()
        {
            base.calcDataArea();

            if (m_dataView == DataViewEnum.GroupBy)
            {
                Rectangle r = m_dataRect;
                if (this.m_groupVisible)
                {
                    int rowHeight = m_splits[0].m_colHeaderHeight;
                    int nGroupCols = this._groupedColumns.Count;
                    // Max keeps the staircase term at zero when nothing is grouped, so the area
                    // still has room for one heading row.
                    r.Height = rowHeight + 2 * GROUPFUZZ + System.Math.Max(0, nGroupCols - 1) * rowHeight / 2;
                }
                else
                {
                    r.Height = 0;
                }
                GroupRect = r;

                // The data rectangle loses exactly the group area's height and starts at its
                // bottom edge.
                r = m_dataRect;
                r.Y = GroupRect.Bottom;
                r.Height -= GroupRect.Height;

                m_dataRect = r;
            }
        }

        private void OnPaintColMoveIndicator(PaintEventArgs e)
        {
            if (_colMoveIndicator != null)
            {
                _colMoveIndicator.OnPaint(e);
            }
        }

        /// <summary>
        /// Draws the group area background, then each grouped heading at its staircase position,
        /// joining each heading to the next with an elbow line. With nothing grouped, only the
        /// prompt caption is drawn.
        /// </summary>
        private void OnPaintGroup(PaintEventArgs e)
        {
            if (m_dataView != DataViewEnum.GroupBy || !this.GroupByAreaVisible)
                return;

            if (_groupedColumns.Count == 0)
            {
                m_styleGroup.Draw(e.Graphics, GroupRect, GroupByCaption);
                return;
            }

            // Once any column is grouped, GROUP_CAPTION is drawn instead of the prompt, and the
            // headings are painted over the background.
            m_styleGroup.Draw(e.Graphics, GroupRect, GROUP_CAPTION);

            Pen pen = new Pen(Color.Black, 1.0f);

            int scrollBarWidth = SystemInformation.VerticalScrollBarWidth;
            // we connect the heading with a line, need to know where current edge is
            int currEdge = scrollBarWidth;

            // or width of first heading drawn
            int y = GroupRect.Top + GROUPFUZZ;

            Point last = Point.Empty;
            int lastHeight = 0;
            View view = m_splits[0];

            for (int i = 0; i < _groupedColumns.Count; i++)
            {
                C1DataColumn dc = _groupedColumns[i];
                C1DisplayColumn dispCol = view.m_columns[dc];

                if (lastHeight != 0)
                {
                    // distance between height of heading and the bend point for lines
                    int yd = lastHeight - (lastHeight + 1) / 4;

                    e.Graphics.DrawLine(pen, last.X, last.Y, last.X, y + yd);
                    // The line drops from the bottom of the previous heading, then runs across to
                    // currEdge, which equals the next heading's leading edge.
                    e.Graphics.DrawLine(pen, last.X, y + yd, currEdge, y + yd);
                }

                Rectangle rt = GetGroupColumnHeadingRect(i);
                lastHeight = rt.Height;

                // The heading style is cloned so the sort glyph and alignment changes below do not
                // leak into the column's own heading style.
                Style sh = dispCol.HeadingStyle.Clone();

                // A sort glyph is shown for bound columns and for unbound columns that carry a
                // sort; None draws as ascending.
                if (m_allowSort && (dc.DataField.Length > 0 || dc.SortDirection != SortDirEnum.None))
                {
                    Bitmap bitmap = null;

                    if (dc.m_sortDir != SortDirEnum.Descending)
                        bitmap = (Bitmap)Glyphs[GlyphType.SortAscending];
                    else
                        bitmap = (Bitmap)Glyphs[GlyphType.SortDescending];

                    sh.ForegroundImage = bitmap;
                    sh.ForeGroundPicturePosition = (IsRTL ? ForeGroundPicturePositionEnum.AfterCaption : ForeGroundPicturePositionEnum.BeforeCaption);
                    if (IsRTL && sh.HorizontalAlignment == AlignHorzEnum.Near)
                        sh.HorizontalAlignment = AlignHorzEnum.Far;
                }
                sh.Draw(e.Graphics, rt, dc.Caption);

                // there is a little bit extra room we need for any drawn effects
                // around the Bottom up to the start of the next one
                if (!IsRTL)
                    last.X = rt.Right - scrollBarWidth;
                else
                    last.X = rt.Left + scrollBarWidth;

                if (!IsRTL)
                    currEdge = rt.Right + scrollBarWidth;
                else
                    currEdge = rt.Left - scrollBarWidth;

                // These values feed the connector drawn before the next heading, which sits half a
                // heading lower.
                last.Y = rt.Bottom;

                y += rt.Height / 2;
            }

            pen.Dispose();
        }

        /// <exclude />
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Paint the Group by class string
            // we need to do this after the totals since the columns in the group class may have bands which
            // will color it in with group color band
            OnPaintGroup(e);

            // column moving indicator
            OnPaintColMoveIndicator(e);
        }

        internal GridLines RowSubDivider
        {
            get
            {
                return m_rowSubDivider;
            }
        }

        /// <summary>
        /// Chooses formatting from the column's NumberFormat: "Edit Mask" applies the edit mask
        /// through the column's editor, or through the current view's text editor if the column has
        /// none; "FormatText Event" lets the handler supply the text; any other value goes to
        /// NumberFormat.DoFormat. A null or empty format returns the value unchanged.
        /// </summary>
        internal object DisplayFormat(object o, int row, C1DataColumn dc)
        {
            string nf = dc.NumberFormat;
            if (nf != null && nf.Length > 0)
            {
                if (nf == "Edit Mask" && dc.EditMask.Length > 0)
                {
                    C1EmbeddedEditor editor = null;
                    if (dc.Editor != null)
                        editor = dc._editor;
                    else
                        editor = this.m_views.CurrentView._internalTextEditor;

                    o = editor.C1EditorFormat(o.ToString(), dc.EditMask);
                }
                else if (nf == "FormatText Event")
                {
                    FormatTextEventArgs e = new FormatTextEventArgs(m_gridColumns.IndexOf(dc), row, o.ToString(), dc);
                    this.OnFormatText(e);
                    // check for null value.
                    o = (e.Value == null) ? string.Empty : e.Value;
                }
                else
                {
                    o = NumberFormat.DoFormat(o, nf, dc.m_desc);
                }
            }
            return o;
        }

        // get data for grouping and new Hierarchical view
        internal override object GetData(int row, C1DataColumn dc, int originalRow = -1)
        {
            // In Hierarchical view a child row's data lives in a nested list, so it is fetched
            // through the row's ordinal path rather than the flat row index.
            if (m_dataView == DataViewEnum.Hierarchical && row < m_views.CurrentView.m_rows.Count)
            {
                // child row data should be obtained using ordinals array
                HierarchicalView.ChildRow cRow = m_views.CurrentView.m_rows[row] as HierarchicalView.ChildRow;
                if (cRow != null)
                {
                    return base.GetData(cRow.Ordinals, dc);
                }
            }
            return base.GetData(row, dc, originalRow);
        }
        /// <exclude />
        internal override object GetDisplayData(C1DataColumn dc)
        {
            // Top-level columns read the grid's row position; columns of a deeper level read the
            // current view's row.
            int row = (dc.Level == 0 ? this.RowPosition : m_views.CurrentView.m_currentRow);
            return this.GetDisplayData(row, dc);
        }

        /// <exclude />
        internal override object GetDisplayData(int row, C1DataColumn dc, int originalRow = -1)
        {
            // Raw data is formatted after it is fetched, so every display path goes through the
            // same NumberFormat handling.
            object o = base.GetDisplayData(row, dc, originalRow);
            return this.DisplayFormat(o, row, dc);
        }

        /// <exclude />
        internal override object GetDisplayData(int row, int[] rows, C1DataColumn dc)
        {
            object o = base.GetDisplayData(row, rows, dc);
            return this.DisplayFormat(o, row, dc);
        }
        #endregion
    }
}

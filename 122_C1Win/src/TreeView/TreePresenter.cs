/*
 * Presents a tree model as a grid of rows. Row 0 holds one ColumnPresenter per column, and each
 * later row is a NodePresenter for one node. Node rows are kept in depth-first order, so a node's
 * descendants follow it directly with a greater Level. The constructor subscribes to the model's
 * TreeChanged event, and the handler routes each change kind to steps that add, remove, move or
 * refresh rows and columns. A dictionary caches each node's row index for Find, and every cached
 * hit is checked against the row because insertions shift rows. Layout recomputes borders, raises
 * style callbacks for rows and cells on screen, and stretches the last visible column to the host
 * width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Themes.Shared;
using System.Linq;
using C1.Win;
using C1.Win.Calendar;
using C1.Win.Input;
using System.Drawing.Drawing2D;

namespace C1.Win.TreeView
{
    internal class TreePresenter : TreePanel, IDisposable
    {
        #region ** fields

        /// <summary>
        /// X position of the column-resize line for the next Render. A value of -1 means no line.
        /// Render resets it to -1 after drawing, so each DrawSizeLine call shows the line for one
        /// paint only.
        /// </summary>
        int _sizerLinePosition = -1;
        /// <summary>
        /// View width used by the last UpdateLastColumnWidth adjustment. It starts at -1 so the
        /// first call can never pass the "nothing changed" early return.
        /// </summary>
        int _prevWidth = -1;
        BorderStyle _borderStyle = BorderStyle.FixedSingle;
        bool _extendLastColumn = true;

        /// <summary>
        /// Maps a node to the row index it was last seen at. Entries can go stale when rows are
        /// inserted or removed. Find therefore checks that the cached row still holds the node
        /// before trusting it, and otherwise rescans and rewrites the entry.
        /// </summary>
        private Dictionary<C1TreeNode, int> _treeHash;

        #endregion

        #region ** constructor

        public TreePresenter(TreeModel treeModel)
        {
            _treeHash = new Dictionary<C1TreeNode, int>();

            // The header row must be added first so that it lands at index 0. AddColumn puts
            // presenters into Rows[0], and every node-row loop starts at 1.
            Rows.Add(new TreeRow());
            this.Model = treeModel;
            this.Model.TreeChanged += new C1TreeViewChangedEventHandler(this.TreeModel_TreeChanged);
            // Builds node rows and column presenters from the model's current contents. This runs
            // after the subscription, so later changes arrive through TreeModel_TreeChanged.
            this.ResetTree();

            this.Style = new C1.Framework.Style();
        }

        #endregion

        #region ** IDispose

        /// <summary>
        /// Clears all column presenters and node rows, keeping only the header row, then detaches
        /// from the model.
        /// </summary>
        public void Dispose()
        {
            this.RemoveColumns();
            this.RemoveNodes();
            if (Model != null)
            {
                // Removing a freshly created delegate works because delegates compare equal when
                // they have the same target and method.
                this.Model.TreeChanged -= new C1TreeViewChangedEventHandler(this.TreeModel_TreeChanged);
            }
        }

        #endregion

        #region ** properties

        /// <summary>
        /// A change re-runs UpdateLastColumnWidth, because the border size is subtracted from the
        /// host size when deciding whether room for a vertical scroll bar must be taken from the
        /// last column.
        /// </summary>
        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                if (value != _borderStyle)
                {
                    _borderStyle = value;
                    this.UpdateLastColumnWidth();
                }
            }
        }

        /// <summary>
        /// Stays null until ApplyEditorsTheme is called, and that method replaces the object on
        /// each call.
        /// </summary>
        public EditorStyles EditorStyles { get; private set; }

        public bool ShowColumnHeaders
        {
            get
            {
                return this.Headers.Visible;
            }

            set
            {
                this.Headers.Visible = value;
            }
        }

        public bool IsEditing { get; set; }

        public TreeModel Model { get; private set; }

        /// <summary>
        /// The header row is always Rows[0]. Node rows occupy indexes 1 and up, which is why the
        /// row loops in this class start at 1.
        /// </summary>
        public TreeRow Headers
        {
            get { return this.Rows[0]; }
        }

        public bool IsItemDraging { get; set; }

        public bool ScrollOnMouseClick { get; set; } = true;

        /// <summary>
        /// When true, UpdateLastColumnWidth stretches the last visible column to fill the host
        /// width. Toggling marks the layout dirty so widths are recomputed.
        /// </summary>
        public bool ExtendLastColumn
        {
            get
            {
                return _extendLastColumn;
            }
            set
            {
                if (_extendLastColumn != value)
                {
                    _extendLastColumn = value;
                    this.SetDirty(true);
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// With button images present, the larger side of the image size is used. For example,
        /// 16x12 images give 16. Otherwise the base size applies.
        /// </summary>
        public override int ButtonSize
        {
            get
            {
                if (this.Model.ButtonImageList.Images.Count > 0)
                {
                    var buttonSize = this.Model.ButtonImageList.ImageSize;
                    if (buttonSize.Width > buttonSize.Height)
                    {
                        return buttonSize.Width;
                    }
                    return buttonSize.Height;
                }
                return base.ButtonSize;
            }
        }

        /// <summary>
        /// Same rule as ButtonSize, applied to the check-box image list.
        /// </summary>
        public override int CheckBoxSize
        {
            get
            {
                if (this.Model.CheckImageList.Images.Count > 0)
                {
                    var size = this.Model.CheckImageList.ImageSize;
                    if (size.Width > size.Height)
                        return size.Width;
                    return size.Height;
                }
                return base.CheckBoxSize;
            }
        }

        /// <summary>
        /// Connecting-line settings come straight from the model's styles, so a style change is
        /// seen on the next paint.
        /// </summary>
        public override bool IsShowLines
        {
            get
            {
                return this.Model.Styles.ShowLines;
            }
        }

        public override Color LinesColor
        {
            get
            {
                return this.Model.Styles.LinesColor;
            }
        }

        public override int LinesWidth
        {
            get { return this.Model.Styles.LinesWidth; }
        }

        public override DashStyle LinesStyle
        {
            get
            {
                return this.Model.Styles.LinesStyle;
            }
        }

        #endregion

        #region ** public methods

        #region ** overriden members

        /// <summary>
        /// Borders are recomputed on every pass, before the dirty check. A second base layout runs
        /// only if fitting the last column left the panel dirty again.
        /// </summary>
        public override void Layout(Graphics g)
        {
            UpdateBoundsStyle();
            if (this.IsDirty)
            {
                // Keeps the last visible AutoWidth column. For example, if columns 0 and 2 both
                // qualify, index 2 wins. Its cells in every row, header included, are marked dirty
                // so base.Layout measures them again.
                int columnIndex = -1;
                ColumnPresenter columnPresenter = null;
                for (int i = 0; i < Headers.Children.Count; i++)
                {
                    var ep = Headers.Children[i] as ColumnPresenter;
                    if (ep.TreeColumn.AutoWidth && ep.TreeColumn.Visible)
                    {
                        columnIndex = i;
                        columnPresenter = ep;
                    }
                }
                if (columnIndex > -1)
                {
                    foreach (TreeRow row in Rows)
                    {
                        row.Children[columnIndex].SetDirty(true, false);
                    }
                    Columns[columnIndex].AutoWidth = true;
                }

                base.Layout(g);
                // After measuring, the column's measured width becomes the presenter's MinWidth.
                // UpdateLastColumnWidth then never shrinks the column below its content width
                // while it extends the column.
                if (columnIndex > -1 && this.ExtendLastColumn)
                {
                    columnPresenter.MinWidth = Columns[columnIndex].Width;
                }
            }

            // Viewport in panel coordinates. Its Y is the scroll origin (the header height when
            // headers show), and its size is the parent's size.
            var bounds = new Rectangle(this.GetScrollOrigin(), this.Parent.Bounds.Size);
            for (int i = 1; i < Rows.Count; i++)
            {
                if (Rows[i].IsVisible)
                {
                    var row = Rows[i] as NodePresenter;
                    var rowBounds = row.Bounds;
                    rowBounds.Offset(this.Bounds.Location);
                    // Style callbacks are raised only for rows overlapping the viewport
                    // vertically, and only while the node has no internal styles. Off-screen rows
                    // are never styled here.
                    if (rowBounds.Top < bounds.Height && rowBounds.Bottom > bounds.Y)
                    {
                        var node = row.Node;
                        if (!node.HasInternalStyles)
                        {
                            Model.RaiseApplyNodeStyles(node);
                        }

                        for (int j = 0; j < Model.Columns.Count; j++)
                        {
                            // This span covers the visible width, shifted by the row's X. Only
                            // cells that intersect it get a cell-style callback, so scrolled-off
                            // columns are skipped.
                            var rect = new Rectangle(-rowBounds.X, 0, bounds.Width, rowBounds.Height);
                            if (!node.HasInternalCellStyles(j) && rect.IntersectsWith(row.Children[j].Bounds))
                            {
                                Model.RaiseApplyNodeCellStyles(node, j);
                            }
                        }
                    }
                }
            }
            // Runs after the style callbacks, because those can change row content and so the
            // panel height used by the scroll-bar test.
            this.UpdateLastColumnWidth();

            if (IsDirty)
            {
                base.Layout(g);
            }
        }

        /// <summary>
        /// When headers show, node content starts just below them, so hit tests and scrolling
        /// offset by the header height.
        /// </summary>
        public override Point GetScrollOrigin()
        {
            if (this.ShowColumnHeaders)
                return new Point(0, Headers.Height);
            else
                return new Point(0, 0);
        }

        /// <summary>
        /// The resize line is drawn after the base render so it sits on top of the cells.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);

            //draw drag line
            if (_sizerLinePosition != -1)
            {
                // Three dotted lines at x-1, x and x+1 form a 3-pixel guide. The middle line is
                // inset by the pen width at both ends.
                using (var pen = new Pen(Color.Black, 1f))
                {
                    pen.DashStyle = DashStyle.Dot;
                    g.DrawLine(pen, _sizerLinePosition - 1, 0, _sizerLinePosition - 1, Height);
                    g.DrawLine(pen, _sizerLinePosition, pen.Width, _sizerLinePosition, Height - pen.Width);
                    g.DrawLine(pen, _sizerLinePosition + 1, 0, _sizerLinePosition + 1, Height);
                }
                _sizerLinePosition = -1;
            }
        }

        /// <summary>
        /// Selected rows are repainted on every focus change.
        /// </summary>
        public override void OnLostFocus(EventArgs e)
        {
            this.UpdateSelectedNodes();
        }

        public override void OnGotFocus(EventArgs e)
        {
            this.UpdateSelectedNodes();
        }

        #endregion

        #region ** events

        /// <summary>
        /// Translates model change notifications into presenter updates. Structure changes rebuild
        /// or splice rows, and the rest refresh existing rows.
        /// </summary>
        private void TreeModel_TreeChanged(object sender, C1TreeViewChangedEventArgs e)
        {
            switch (e.Action)
            {
                case C1TreeViewChangedAction.NodeChanged:
                    this.UpdateCellsValue(e.Node);
                    break;
                case C1TreeViewChangedAction.UpdateImages:
                    this.UpdateNodesImages();
                    this.Invalidate();
                    break;
                case C1TreeViewChangedAction.UpdateColumnHeader:
                    this.UpdateHeaderCheckBox(e.Column);
                    break;

                // A reset or cleared tree drops every row and column and rebuilds them from the
                // model.
                case C1TreeViewChangedAction.Reset:
                case C1TreeViewChangedAction.ClearedNode:
                    this.ResetTree();
                    break;

                // A column change alters the header row and grid columns first. Each node row is
                // then reset so that its cells match the new column set.
                case C1TreeViewChangedAction.AddedColunm:
                    this.AddColumn(e.Column);
                    this.ResetNodes();
                    break;
                case C1TreeViewChangedAction.RemovedColumn:
                    this.RemoveColumn(e.Column);
                    this.ResetNodes();
                    break;

                case C1TreeViewChangedAction.UpdateStyleNode:
                    this.Find(e.Node).UpdateCells();
                    break;

                // After insertion, the parent node's row refreshes its expand button, since it may
                // have just gained its first child. Top-level nodes have no parent row.
                case C1TreeViewChangedAction.AddedNode:
                case C1TreeViewChangedAction.InsertedNode:
                    this.AddNode(e.Node);
                    if (e.Node.Parent.Parent != null)
                        this.Find(e.Node.Parent.Parent).UpdateExpandElement();
                    break;
                case C1TreeViewChangedAction.MovedNode:
                    this.MoveNode(e.Node);
                    break;
                // Removal refreshes expand elements on every row, because the former parent may
                // have lost its last child.
                case C1TreeViewChangedAction.RemovedNode:
                    this.RemoveNode(e.Node);
                    this.UpdateExpandElements();
                    break;
                case C1TreeViewChangedAction.UpdateImageNode:
                    this.Find(e.Node).UpdateImages();
                    break;
                case C1TreeViewChangedAction.UpdateCheckBoxes:
                    this.UpdateExpandElements();
                    break;

                // A null node means the whole panel repaints. Otherwise only that node's row
                // repaints.
                case C1TreeViewChangedAction.Invalidate:
                    if (e.Node != null)
                        this.Find(e.Node).Invalidate();
                    else
                        this.Invalidate();
                    break;
            }
        }

        #endregion

        public void UpdateSelectableHeaders()
        {
            foreach (ColumnPresenter ep in Headers.Children)
            {
                ep.UpdateSelectableHeader();
            }
        }

        /// <summary>
        /// Header children share indexes with columns, so index selects the column whose header
        /// gets focus.
        /// </summary>
        public void SetFocusedColumnHeader(int index)
        {
            (Headers.Children[index] as ColumnPresenter).SetFocus(true);
        }

        /// <summary>
        /// With a null proxy, EditorStyles stays at its defaults. Otherwise the default and hot
        /// button colors and backgrounds are read from the theme's scroll bar button entries. The
        /// hot arrow color is copied from the default, not read.
        /// </summary>
        public void ApplyEditorsTheme(C1ThemeProxy tp)
        {
            var loader = new ThemeLoaderService(tp);
            EditorStyles = new EditorStyles();

            if (tp != null) 
            {
                var buttonsPath = "BaseThemeProperties\\ScrollBars\\Buttons";
                EditorStyles.Default.ArrowColor = loader.GetColor(buttonsPath + "\\Default\\ArrowColor", true);
                EditorStyles.Default.BorderColor = loader.GetColor(buttonsPath + "\\Default\\BorderColor", true);
                loader.ApplyBrush(EditorStyles.Default.BBProvider, buttonsPath, "\\Default\\Background", true);

                EditorStyles.Hot.ArrowColor = EditorStyles.Default.ArrowColor;
                EditorStyles.Hot.BorderColor = loader.GetColor(buttonsPath + "\\Hot\\BorderColor", true);
                loader.ApplyBrush(EditorStyles.Hot.BBProvider, buttonsPath, "\\Hot\\Background", true);
            }
        }

        /// <summary>
        /// The point is shifted by the negated scroll position before hit testing, because
        /// GetNodeByPoint works in the panel's own coordinates. Returns null when nothing is hit.
        /// </summary>
        public C1TreeNode GetNodeAtPoint(Point location)
        {
            var xv = this.HostControl as XView;
            location.Offset(-xv.ScrollPosition.X, -xv.ScrollPosition.Y);
            var nodeView = GetNodeByPoint(location);
            return nodeView != null ? nodeView.Node : null;
        }

        /// <summary>
        /// Does nothing for a node not in the tree model. With expand set, every collapsed ancestor
        /// is expanded first so the node's row becomes visible.
        /// </summary>
        public void ScrollToNode(C1TreeNode node, bool top = false, bool expand = false)
        {
            if (!node.IsInTreeModel) return;
            if (expand && !node.IsAncestorExpanded)
            {
                //all parent AND ALL NON-EXPANDABLE ancestors must be expanded to view a node
                for (C1TreeNode parent = node.Parent.Parent; parent != null && (!parent.Expanded || !parent.IsAncestorExpanded); parent = parent.Parent?.Parent)
                    parent.Expanded = true;
            }
            //If this is not done, newly added nodes always appear below the currently visible area, even with top=true
            if (this.IsDirty)
                this.Layout();

            // Find returns null for a node without a row, and then no scrolling happens.
            var nodeView = this.Find(node);

            if (nodeView != null)
            {
                var xv = this.HostControl as XView;
                // Without top, the host scrolls only as far as needed. With top, the node's top is
                // aligned with the top of the area below the headers.
                if (!top)
                    xv.ScrollIntoView(nodeView);
                else
                {
                    //Set final scroll rectangle to be the elements portion of our FE's visible area
                    Rectangle viewRect = xv.ClientRectangle;
                    //geometry of the node relative to the scroll origin
                    bool canScroll = true;
                    Rectangle nodeRect = xv.GetBounds(nodeView);
                    var scrollOrigin = this.GetScrollOrigin();
                    // With headers shown, the target area starts below them, so the node is
                    // aligned with the header line and not the client top.
                    if (scrollOrigin != Point.Empty && nodeRect != Rectangle.Empty)
                    {
                        if (nodeRect.Bottom > scrollOrigin.Y || nodeRect.Top < scrollOrigin.Y)
                        {
                            viewRect.Y = scrollOrigin.Y;
                            viewRect.Height -= scrollOrigin.Y;
                        }
                        else
                            canScroll = false;
                    }
                    // For example, with a 20-pixel header and a node whose top is at 120, the
                    // offset is 20 - 120 = -100. That offset is added to the current vertical
                    // scroll position, and the horizontal scroll is kept.
                    scrollOrigin = new Point();
                    //set the vertical origin
                    if (canScroll && nodeRect.Top != viewRect.Top)
                        scrollOrigin.Y = viewRect.Top - nodeRect.Top;
                    //if there is anything to scroll, do it
                    if (scrollOrigin != Point.Empty)
                    {
                        scrollOrigin.Offset(xv.ScrollPosition);
                        xv.ScrollPosition = new Point(xv.ScrollPosition.X, scrollOrigin.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Hit-tests just below the headers, so the node partly covered by the header row can be
        /// returned. Returns null when no row is at that point.
        /// </summary>
        public C1TreeNode GetTopNode()
        {
            var scrollOrigin = this.GetScrollOrigin();
            var origin = new Point(0, scrollOrigin.Y);
            return this.GetNodeAtPoint(origin);
        }

        /// <summary>
        /// Focus may sit on an element inside a cell, so the enclosing cell is searched for.
        /// Nothing happens when focus is outside any cell.
        /// </summary>
        public void BeginEdit()
        {
            Element element = (this.HostControl as XView)!.FocusedElement;

            if (element != null && !(element is NodeCellPresenter))
            {
                element = element.GetParentOfType(typeof(NodeCellPresenter));
            }
            if (element != null)
                (element as NodeCellPresenter).BeginEdit();

        }

        /// <summary>
        /// Resolves the focused cell the same way as BeginEdit, then commits or cancels its edit
        /// according to cancelEdit.
        /// </summary>
        public void EndEdit(bool cancelEdit)
        {
            Element element = (this.HostControl as XView)!.FocusedElement;
            if (element != null && !(element is NodeCellPresenter))
            {
                element = element.GetParentOfType(typeof(NodeCellPresenter));
            }

            if (element != null)
            {
                NodeCellPresenter cell = null;
                if (element is NodeCellPresenter)
                {
                    cell = element as NodeCellPresenter;
                }
                else
                {
                    cell = element.GetParentOfType(typeof(NodeCellPresenter)) as NodeCellPresenter;
                }

                if (cell != null)
                {
                    cell.EndEdit(cancelEdit);
                }
            }
        }

        /// <summary>
        /// Sizes the last visible column so that all visible columns fill the host's client width.
        /// The width that a vertical scroll bar will take or free is reserved or released ahead of
        /// time.
        /// </summary>
        public void UpdateLastColumnWidth()
        {
            if (this.Columns.Count == 0 || this.HostControl == null)
            {
                return;
            }

            int lastColumnIndex = -1;
            int columnSumWidth = 0;
            // Sums only the visible columns. The last visible index is the column that absorbs the
            // difference.
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].IsVisible)
                {
                    lastColumnIndex = i;
                    columnSumWidth += Columns[i].Width;
                }
            }

            if (lastColumnIndex == -1)
            {
                return;
            }

            ColumnPresenter cp = this.Headers.Children[lastColumnIndex] as ColumnPresenter;

            // Without extension, the column returns to its configured width, unless it sizes
            // itself.
            if (!ExtendLastColumn)
            {
                if (!cp.TreeColumn.AutoWidth)
                    Columns[lastColumnIndex].Width = cp.TreeColumn.Width;
                return;
            }

            int viewWidth = HostControl.ClientRectangle.Width;

            int scrollWidth = SystemInformation.VerticalScrollBarArrowHeight;

            int xborder = 0;
            int yborder = 0;
            if (this.BorderStyle == BorderStyle.Fixed3D)
            {
                xborder = SystemInformation.Border3DSize.Width;
                yborder = SystemInformation.Border3DSize.Height;
            }
            if (this.BorderStyle == BorderStyle.FixedSingle)
            {
                xborder = SystemInformation.BorderSize.Width;
                yborder = SystemInformation.BorderSize.Height;
            }

            // Content taller than the host interior needs a vertical bar. If the client width
            // still equals the outer width minus the borders, the bar is not yet counted, so its
            // width is reserved. For example, a 300-pixel host with 1-pixel borders, a 298 client
            // width and a 17-pixel bar gives 281.
            if (HostControl.Height - 2 * yborder < Height)
            {
                if (HostControl.Width - 2 * xborder < HostControl.ClientRectangle.Width + scrollWidth)
                {
                    viewWidth = viewWidth - scrollWidth;
                }
            }
            // Content that fits needs no bar. If the client width is already reduced by a bar,
            // that width is given back to the columns.
            if (HostControl.Height - 2 * yborder >= Height)
            {
                if (HostControl.Width - 2 * xborder >= HostControl.ClientRectangle.Width + scrollWidth)
                {
                    viewWidth = viewWidth + scrollWidth;
                }
            }

            // Skips the work when neither the view width nor the column total changed, or before
            // the panel has any height.
            if ((_prevWidth == viewWidth && columnSumWidth == viewWidth) ||
                Height <= 0)
            {
                return;
            }

            _prevWidth = viewWidth;
            // For example, visible columns summing to 250 in a 281-pixel view give a delta of 31,
            // so a 100-pixel last column becomes 131.
            int delta = _prevWidth - columnSumWidth;
            int lastColumnWidth = Columns[lastColumnIndex].Width + delta;
            // An auto-width column may grow or shrink to any width above 4 and above its measured
            // MinWidth, and is clamped to MinWidth at or below that.
            if (cp.TreeColumn.AutoWidth)
            {
                if (delta != 0 && lastColumnWidth > 4 && lastColumnWidth > cp.MinWidth)
                {
                    Columns[lastColumnIndex].Width = Columns[lastColumnIndex].Width + delta;
                }
                if (lastColumnWidth <= cp.MinWidth)
                {
                    Columns[lastColumnIndex].Width = cp.MinWidth;
                }
            }
            else
            {
                // A fixed-width column can grow past its configured width to fill the view. Its
                // configured width is the floor it is clamped to.
                if (delta != 0 && lastColumnWidth > 4 && lastColumnWidth > cp.TreeColumn.Width)
                {
                    Columns[lastColumnIndex].Width = Columns[lastColumnIndex].Width + delta;
                }
                if (lastColumnWidth <= cp.TreeColumn.Width)
                {
                    Columns[lastColumnIndex].Width = cp.TreeColumn.Width;
                }
            }
        }

        /// <summary>
        /// Records the position and repaints. Render draws the line once and then clears it.
        /// </summary>
        public void DrawSizeLine(int x)
        {
            _sizerLinePosition = x;
            this.Invalidate();
        }

        public void OnCheckStateChanged(C1TreeViewEventArgs e)
        {
            this.UpdateCellsValue(e.Node);
        }

        /// <summary>
        /// Descendant rows follow the node and have a greater Level. The loop stops at the first
        /// row that is not deeper, which is the end of the node's subtree.
        /// </summary>
        public void OnNodeEnabledChanged(C1TreeViewEventArgs e)
        {
            var nv = this.Find(e.Node);
            nv.Invalidate();
            for (int i = Rows.IndexOf(nv) + 1; i < Rows.Count && (Rows[i] as NodePresenter).Node.Level > nv.Node.Level; i++)
            {
                Rows[i].Invalidate();
            }
        }

        /// <summary>
        /// The header check box belongs to the first visible column. It is refreshed only while the
        /// header check box is shown.
        /// </summary>
        public void OnHeaderCheckStateChanged(EventArgs e)
        {
            if (this.Model.HeaderCheckBox.Visible)
            {
                var column = this.Model.Columns.FirstOrDefault(x => x.Visible);
                if (column != null)
                {
                    this.UpdateHeaderCheckBox(column);
                }
            }
        }

        public void OnStylesChanged(EventArgs e)
        {
            UpdateStyles();
            this.Invalidate();
        }

        /// <summary>
        /// A row whose selection changed may have no presenter, hence the null check. When the
        /// focused element lies in a disabled node's row, focus is removed from the view.
        /// </summary>
        public void OnSelectionChanged(C1TreeViewEventArgs e)
        {
            var nv = this.Find(e.Node);
            nv?.Invalidate();
            //if node disabled, and focused, focus the control
            var xv = this.HostControl as XView;
            var fe = xv.FocusedElement;
            if (fe != null)
            {
                var row = fe.GetParentOfType(typeof(NodePresenter)) as NodePresenter;
                if (row != null && row.Node != null && row.Node.Enabled == false)
                {
                    xv.Focus(null);
                }
            }
        }

        /// <summary>
        /// Refreshes the expand elements of the node's row and its whole subtree, whose visibility
        /// changes with expansion.
        /// </summary>
        public void OnExpanded(C1TreeViewEventArgs e)
        {
            this.UpdateExpandElements(e.Node);
        }

        public void OnCollapsed(C1TreeViewEventArgs e)
        {
            this.UpdateExpandElements(e.Node);
        }

        /// <summary>
        /// Clears drag indicators and hot state on visible rows only. Hidden rows keep whatever
        /// flags they had.
        /// </summary>
        public void ResetDragStyle()
        {
            for (int i = 1; i < Rows.Count; i++)
            {
                var node = Rows[i] as NodePresenter;
                if (node.IsVisible)
                {
                    node.DrawBeforeDragLine = false;
                    node.DrawAfterDragLine = false;
                    node.IsHot = false;
                    node.Invalidate();
                }
            }
        }

        /// <summary>
        /// Clears both collections, then adds each entry of Model.Nodes with its descendants
        /// through AddNode's recursion. Columns are added after the nodes, and images are refreshed
        /// last.
        /// </summary>
        public void ResetTree()
        {
            this.RemoveColumns();
            this.RemoveNodes();
            foreach (C1TreeNode node in this.Model.Nodes)
            {
                this.AddNode(node);
            }
            foreach (C1TreeColumn col in this.Model.Columns)
            {
                this.AddColumn(col);
            }
            this.UpdateNodesImages();
        }

        /// <summary>
        /// Sets per-cell borders for the chosen border style. Header cells get a left line except
        /// on the first visible column, and a bottom line. Node cells follow their own rules per
        /// style.
        /// </summary>
        public void UpdateBoundsStyle()
        {
            C1TreeViewBorderStyle style = this.Model.Styles.BorderStyle;
            int border = this.Model.Styles.Border;
            Color color = this.Model.Styles.BorderColor;

            var visibleColumns = new List<int>();
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].IsVisible)
                {
                    visibleColumns.Add(i);
                }
            }

            if (visibleColumns.Count == 0) return;
            var firstColumnIndex = visibleColumns.First();
            var lastColumnIndex = visibleColumns.Last();
            // A right edge line is drawn on the last column when content is taller than the host
            // or when the column is not extended.
            var showLastLine = (this.HostControl.Height < Height || !ExtendLastColumn);
            foreach (var colIndex in visibleColumns)
            {
                bool isLast = lastColumnIndex == colIndex;
                var c = Headers.Children[colIndex];
                switch (style)
                {
                    case C1TreeViewBorderStyle.Full:
                    case C1TreeViewBorderStyle.ColumnsLineOnly:
                    case C1TreeViewBorderStyle.RowsLineOnly:
                        c.Style.Border = new Thickness(colIndex == firstColumnIndex ? 0 : border, 0, isLast && showLastLine ? border : 0, border);
                        break;
                    default:
                        c.Style.Border = 0;
                        break;

                }
                c.Style.BorderColor = color;
            }

            //set toprow line if headers are not visible
            int prevIndex = -1;
            for (int i = 1; i < Rows.Count; i++)
            {
                if (Rows[i].IsVisible)
                {
                    // The first visible row gets a top line only when headers are hidden, since
                    // otherwise the header's bottom line already draws it.
                    bool isFirst = prevIndex == -1 && !ShowColumnHeaders;

                    TreeRow prevRow = null;
                    if (prevIndex > 0)
                    {
                        prevRow = Rows[prevIndex];
                    }

                    foreach (int colIndex in visibleColumns)
                    {
                        TreeRow r = Rows[i];
                        Element c = r.Children[colIndex];
                        bool isLast = lastColumnIndex == colIndex;
                        // Remembers the cell's previous border width, with Left taking precedence
                        // over Right. A width that differs from the new value marks the cell dirty
                        // so it is measured again.
                        int wBorder = border;
                        if (c.Style.Border.Right > 0)
                        {
                            wBorder = c.Style.Border.Right;
                        }

                        if (c.Style.Border.Left > 0)
                        {
                            wBorder = c.Style.Border.Left;
                        }

                        switch (style)
                        {
                            case C1TreeViewBorderStyle.ColumnsLineOnly:
                                c.Style.Border = new Thickness(firstColumnIndex != colIndex ? border : 0, 0, isLast && showLastLine ? border : 0, 0);
                                break;
                            case C1TreeViewBorderStyle.RowsLineOnly:
                                c.Style.Border = new Thickness(0, isFirst ? border : 0, 0, border);
                                break;
                            case C1TreeViewBorderStyle.Full:
                                var doubleBorders = false;
                                // When the previous visible row is deeper, such as a level-2 row
                                // followed by a level-0 row, the line between them moves from the
                                // previous row's bottom to this row's top.
                                if ((prevRow != null) && (prevRow.Level > r.Level)) //prev row fix
                                {
                                    doubleBorders = true;
                                    var prevThick = prevRow.Children[colIndex].Style.Border;
                                    prevRow.Children[colIndex].Style.Border = new Thickness(border, prevThick.Top, prevThick.Right, 0);
                                }

                                var prevBorder = c.Style.Border;
                                c.Style.Border = new Thickness(border, isFirst || doubleBorders ? border : 0, isLast && showLastLine ? border : 0, border);
                                // Word-wrapped text depends on the width inside the borders, so a
                                // border change forces a new measurement.
                                if (c.Style.WordWrap && prevBorder != c.Style.Border)
                                {
                                    c.SetDirty(true);
                                }
                                break;
                            default:
                                c.Style.Border = 0;
                                break;
                        }
                        c.Style.BorderColor = color;

                        if (wBorder != border)
                        {
                            c.SetDirty(true);
                        }
                    }
                    prevIndex = i;
                }
            }
        }

        /// <summary>
        /// The presenter and the grid column are appended together, so Headers.Children[i] and
        /// Columns[i] always describe the same column. Every presenter is then updated.
        /// </summary>
        public void AddColumn(C1TreeColumn column)
        {
            ColumnPresenter cv = new ColumnPresenter(column, this);
            this.Columns.Add(new C1.Framework.GridColumn());
            this.Headers.Children.Add(cv);
            foreach (ColumnPresenter ep in this.Headers.Children)
            {
                ep.Update();
            }
        }

        /// <summary>
        /// Removes the same index from both lists so they stay aligned. Only the first matching
        /// presenter is removed.
        /// </summary>
        private void RemoveColumn(C1TreeColumn column)
        {
            for (int i = 0; i < this.Headers.Children.Count; i++)
            {
                var ep = this.Headers.Children[i] as ColumnPresenter;
                if (ep.TreeColumn.Equals(column))
                {
                    ep.UnbindColumn();
                    this.Headers.Children.RemoveAt(i);
                    this.Columns.RemoveAt(i);
                    break;
                }
            }

            foreach (ColumnPresenter ep in this.Headers.Children)
            {
                ep.Update();
            }
        }

        public void RemoveColumns()
        {
            foreach (ColumnPresenter ep in this.Headers.Children)
            {
                ep.UnbindColumn();
            }
            this.Headers.Children.Clear();
            this.Columns.Clear();
        }

        private void UpdateHeaderCheckBox(C1TreeColumn column)
        {
            foreach (ColumnPresenter ep in this.Headers.Children)
            {
                if (ep.TreeColumn == column)
                {
                    ep.UpdateCheckBox();
                }
            }
        }

        /// <summary>
        /// Refreshes the node's expand button and every column's cell value. Does nothing for a
        /// node that has no row.
        /// </summary>
        private void UpdateCellsValue(C1TreeNode node)
        {
            var nv = this.Find(node);
            if (nv != null)
            {
                nv.UpdateExpandElement();
                for (int i = 0; i < Columns.Count; i++)
                {
                    nv.UpdateCellValue(i);
                }
            }
        }

        /// <summary>
        /// The check box sits in column-0 cells, so it is refreshed only with column 0 and only
        /// when the model shows check boxes.
        /// </summary>
        internal void UpdateStylesNodesCell(int columnIndex)
        {
            for (int i = 1; i < Rows.Count; i++)
            {
                var nv = this.Rows[i] as NodePresenter;
                nv.UpdateCellStyle(columnIndex);
                if (columnIndex == 0 && Model.CheckBoxes)
                {
                    nv.UpdateCheckBox();
                }
            }
        }

        public void UpdateValueNodesCell(int columnIndex)
        {
            for (int i = 1; i < Rows.Count; i++)
            {
                var nv = this.Rows[i] as NodePresenter;
                nv.UpdateCellValue(columnIndex);
            }
        }

        public void UpdateStyles()
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                ((ColumnPresenter)this.Headers.Children[i]).InvalidateCheckBox();
                UpdateStylesNodesCell(i);
            }
            UpdateBoundsStyle();
        }

        /// <summary>
        /// Selected nodes without a row are skipped.
        /// </summary>
        public void UpdateSelectedNodes()
        {
            foreach (C1TreeNode node in Model.SelectedNodes)
            {
                this.Find(node)?.Invalidate();
            }
        }

        public void UpdateExpandElements(C1TreeNode node)
        {
            var nv = this.Find(node);
            if (nv != null)
            {
                nv.UpdateExpandElement();
                for (int i = Rows.IndexOf(nv) + 1; i < Rows.Count && (Rows[i] as NodePresenter).Node.Level > nv.Node.Level; i++)
                {
                    (Rows[i] as NodePresenter).UpdateExpandElement();
                }
            }
        }

        /// <summary>
        /// For example, if the cache says row 5 but a row inserted above moved the node to row 6,
        /// Rows[5] holds another node. The scan from row 1 then finds row 6 and rewrites the cache.
        /// Returns null when no row holds the node.
        /// </summary>
        public NodePresenter Find(C1TreeNode node)
        {
            if (_treeHash.ContainsKey(node))
            {
                int idx = _treeHash[node];
                if (idx < Rows.Count)
                {
                    var r0 = Rows[idx] as NodePresenter;
                    if (r0.Node.Equals(node))
                    {
                        return r0;
                    }
                }
            }

            for (int i = 1; i < Rows.Count; i++)
            {
                var r = Rows[i] as NodePresenter;
                if (r.Node.Equals(node))
                {
                    _treeHash[node] = i;
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Steps backward one selectable row at a time from firstNode. The list starts with
        /// firstNode and ends with lastNode, both included.
        /// </summary>
        public List<NodePresenter> GetPrevSelectableRangeNodes(NodePresenter firstNode, NodePresenter lastNode)
        {
            List<NodePresenter> nodes = new List<NodePresenter>();
            nodes.Add(firstNode);
            var curNode = firstNode;
            while (curNode != lastNode)
            {
                curNode = GetPrevSelectableNode(curNode);
                nodes.Add(curNode);
            }

            return nodes;
        }

        /// <summary>
        /// Same as GetPrevSelectableRangeNodes but steps forward through selectable rows.
        /// </summary>
        public List<NodePresenter> GetNextSelectableRangeNodes(NodePresenter firstNode, NodePresenter lastNode)
        {
            List<NodePresenter> nodes = new List<NodePresenter>();
            nodes.Add(firstNode);
            var curNode = firstNode;
            while (curNode != lastNode)
            {
                curNode = GetNextSelectableNode(curNode);
                nodes.Add(curNode);
            }

            return nodes;
        }

        /// <summary>
        /// Returns currentNode itself when no later row is selectable, so callers detect the end by
        /// identity.
        /// </summary>
        public NodePresenter GetNextSelectableNode(NodePresenter currentNode)
        {
            var index = Rows.IndexOf(currentNode);
            index++;
            while (index < Rows.Count && !NodeCanBeSelected(Rows[index] as NodePresenter))
            {
                index++;
            }
            if (index == Rows.Count)
                return currentNode;
            return Rows[index] as NodePresenter;
        }

        /// <summary>
        /// Targets a point one page above the current row, where a page is the scrollable height
        /// minus the header height. For example, a row at 500 with a 300 page and a 20 header gives
        /// y = 220. A hit row partly above the view is replaced by the next selectable row.
        /// </summary>
        public NodePresenter GetSelectableNodeOnPrevPage(NodePresenter currentNode)
        {
            var xv = this.HostControl as XView;
            var y = (currentNode).Bounds.Y - xv.ScrollableRectangle.Height + this.Headers.Height;
            var node = GetNodeByPoint(new Point(0, y));
            if (node != null)
            {
                if ((node.Location.Y + xv!.ScrollPosition.Y) - this.GetScrollOrigin().Y < 0)
                {
                    node = GetNextSelectableNode(node);
                }
            }
            // When nothing is hit, the first visible row is used. The walk then moves toward the
            // current row until it reaches a selectable row, never past the current index.
            if (node == null)
            {
                var firstRow = GetFirstVisibleRow();
                if (firstRow != null)
                {
                    node = firstRow as NodePresenter;
                }
            }
            if (node == null)
                return currentNode;
            var index = Rows.IndexOf(node);
            var nodeIndex = Rows.IndexOf(currentNode);
            while (index < nodeIndex && !NodeCanBeSelected(Rows[index] as NodePresenter))
            {
                index++;
            }
            return Rows[index] as NodePresenter;
        }

        /// <summary>
        /// Targets a point one page below the current row. A hit row whose bottom passes the
        /// scrollable height is replaced by the previous selectable row. The fallback is the last
        /// visible row, and the walk moves back toward the current row.
        /// </summary>
        public NodePresenter GetSelectableNodeOnNextPage(NodePresenter currentNode)
        {
            var xv = this.HostControl as XView;
            var y = (currentNode).Bounds.Y + xv.ScrollableRectangle.Height;
            var node = GetNodeByPoint(new Point(0, y));
            if (node != null)
            {
                if (node.Location.Y + node.Height > xv!.ScrollableRectangle.Height)
                {
                    node = GetPrevSelectableNode(node);
                }
            }
            if (node == null)
            {
                node = GetLastVisibleNode();
            }
            if (node == null)
                return currentNode;
            var index = Rows.IndexOf(node);
            var nodeIndex = Rows.IndexOf(currentNode);
            while (index > nodeIndex && !NodeCanBeSelected(Rows[index] as NodePresenter))
            {
                index--;
            }
            return Rows[index] as NodePresenter;
        }

        public NodePresenter GetLastSelectableNode()
        {
            var node = GetLastVisibleNode();
            var index = Rows.IndexOf(node);
            // Stops at row 1, so a row index below 1 means there are no node rows.
            while (index > 1 && !NodeCanBeSelected(Rows[index] as NodePresenter))
            {
                index--;
            }
            if (index < 1)
                return null;
            return Rows[index] as NodePresenter;
        }

        /// <summary>
        /// Returns null when no row is visible, or when no visible row from the first one onward is
        /// selectable.
        /// </summary>
        public NodePresenter GetFirstSelectableNode()
        {
            var firstVisibleRow = GetFirstVisibleRow();
            if (firstVisibleRow == null)
            {
                return null;
            }
            var index = Rows.IndexOf(firstVisibleRow);
            while (index < Rows.Count && !NodeCanBeSelected(Rows[index] as NodePresenter))
            {
                index++;
            }
            if (index == Rows.Count)
                return null;
            return Rows[index] as NodePresenter;
        }

        /// <summary>
        /// Row 0 is the header, so the search stops at row 1. Returns currentNode itself when no
        /// earlier row is selectable.
        /// </summary>
        public NodePresenter GetPrevSelectableNode(NodePresenter currentNode)
        {
            var index = Rows.IndexOf(currentNode);
            index--;
            while (index >= 1 && !NodeCanBeSelected(Rows[index] as NodePresenter))
            {
                index--;
            }
            if (index < 1)
                return currentNode;
            return Rows[index] as NodePresenter;
        }

        /// <summary>
        /// With only the header row, the index starts at 0 and null is returned.
        /// </summary>
        public NodePresenter GetLastVisibleNode()
        {
            int index = Rows.Count - 1;
            while (index > 1 && !Rows[index].IsVisible)
            {
                index--;
            }
            if (index < 1)
                return null;
            return Rows[index] as NodePresenter;
        }

        /// <summary>
        /// In design mode, disabled nodes stay selectable.
        /// </summary>
        public bool NodeCanBeSelected(NodePresenter node)
        {
            return node.IsVisible && (node.Node.Enabled || this.Model.IsDesignMode);
        }

        /// <summary>
        /// Returns -1 when no column is visible.
        /// </summary>
        public int GetFirstVisibleColumn()
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].Visible)
                {
                    return i;
                }
            }
            return -1;
        }

        public int GetLastVisibleColumn()
        {
            for (int i = Columns.Count - 1; i >= 0; i--)
            {
                if (Columns[i].Visible)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region ** private

        /// <summary>
        /// Computes where a node's row belongs: after its previous sibling's row and that sibling's
        /// whole subtree. For example, a sibling at row 4 with deeper rows at 5 and 6 and an
        /// equal-level row at 7 yields 7. A first child uses startIndex.
        /// </summary>
        private int GetNodeIndex(C1TreeNode node, int startIndex)
        {
            int prevIndex = node.Parent.IndexOf(node);
            if (prevIndex > 0)
            {
                var prevNode = node.Parent[prevIndex - 1];
                int index = 0;
                // A cached index is used only after confirming that its row still holds the
                // previous sibling. Otherwise Find locates it.
                if (_treeHash.ContainsKey(prevNode) && _treeHash[prevNode] < Rows.Count && (Rows[_treeHash[prevNode]] as NodePresenter)?.Node == prevNode)
                {
                    index = _treeHash[prevNode] + 1;
                }
                else
                {
                    index = Rows.IndexOf(Find(prevNode)) + 1;
                }
                var count = Rows.Count;
                while (index < count && prevNode.Level < Rows[index].Level)
                {
                    index++;
                }
                return index;
            }
            else
            {
                return startIndex;
            }
        }

        /// <summary>
        /// Inserts the node's row, then its descendants in order right after it, which keeps the
        /// depth-first row order. During recursion, parentView is the freshly created parent row,
        /// which avoids a Find.
        /// </summary>
        private void AddNode(C1TreeNode node, NodePresenter parentView = null)
        {
            int insertIndex = 1;
            var parentNode = node.Parent.Parent;
            if (parentNode != null)
            {
                insertIndex = Rows.IndexOf(parentView ?? this.Find(parentNode)) + 1;
            }
            int index = GetNodeIndex(node, insertIndex);

            var row = new NodePresenter(node);

            // Appends past the end. An insertion in the middle shifts later rows, so the whole
            // index cache is cleared before the new entry is stored.
            if (index > Rows.Count)
            {
                var newIndex = Rows.Add(row);
                _treeHash[node] = newIndex;
            }
            else
            {
                this._treeHash.Clear();
                Rows.Insert(index, row);
                _treeHash[node] = index;
            }
            row.Reset();
            foreach (C1TreeNode child in node.Nodes)
            {
                AddNode(child, row);
            }

            // A node added under a disabled parent is disabled as well.
            if (parentNode != null && !parentNode.Enabled)
            {
                node.Enabled = false;
            }
        }

        /// <summary>
        /// Re-adding places the row at the position given by the node's current parent and sibling
        /// index.
        /// </summary>
        private void MoveNode(C1TreeNode node)
        {
            RemoveNode(node);
            AddNode(node);
        }

        /// <summary>
        /// If focus is inside the removed row, it moves to the first cell of the previous
        /// selectable row. Focus is cleared when no such row exists. Descendant rows are then
        /// removed recursively, each located through Find.
        /// </summary>
        private void RemoveNode(C1TreeNode node)
        {
            var nv = this.Find(node);
            if (nv == null) return;
            if (nv.ContainsFocus)
            {
                var prevNode = GetPrevSelectableNode(nv);
                if (prevNode != nv)
                {
                    prevNode.SetFocusedCell(0);
                }
                else
                    (this.HostControl as XView).Focus(null);
            }

            Rows.Remove(nv);
            this._treeHash.Remove(node);
            foreach (C1TreeNode child in node.Nodes)
            {
                RemoveNode(child);
            }
        }

        void UpdateExpandElements()
        {
            for (int i = 1; i < Rows.Count; i++)
            {
                var nv = Rows[i] as NodePresenter;
                nv.UpdateExpandElement();
            }
        }

        void UpdateNodesImages()
        {
            for (int i = 1; i < Rows.Count; i++)
            {
                var nv = Rows[i] as NodePresenter;
                nv.UpdateImages();
            }
        }

        /// <summary>
        /// Unbinds every node row, then removes rows from the end back to index 1 so the header row
        /// survives. The cache is emptied last.
        /// </summary>
        void RemoveNodes()
        {
            for (int i = 1; i < Rows.Count; i++)
            {
                var nv = Rows[i] as NodePresenter;
                nv.UnbindNode();
            }
            for (int i = Rows.Count - 1; i > 0; i--)
            {
                Rows.RemoveAt(i);
            }

            _treeHash.Clear();
        }

        void ResetNodes()
        {
            for (int i = 1; i < Rows.Count; i++)
            {
                var nv = Rows[i] as NodePresenter;
                nv.Reset();
            }
        }

        /// <summary>
        /// Skips the header row. Returns null when no node row is visible.
        /// </summary>
        private TreeRow GetFirstVisibleRow()
        {
            for (int i = 1; i < Rows.Count; i++)
            {
                if (Rows[i].IsVisible)
                {
                    return Rows[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a hit element to its row. An expand button maps through its owner row, and a cell,
        /// check box or anything inside cell content maps through the enclosing row.
        /// </summary>
        private NodePresenter GetNodeByPoint(Point location)
        {
            var fe = this.HitTest(location);
            if (fe is ExpandButtonElement)
            {
                var eb = fe as ExpandButtonElement;
                if (eb != null)
                {
                    if (eb.RowOwner is NodePresenter)
                    {
                        return eb.RowOwner as NodePresenter;
                    }
                }
            }
            if (fe is NodeCellPresenter || fe is CheckBoxElement)
            {
                return fe.GetParentOfType(typeof(NodePresenter)) as NodePresenter;
            }

            if (fe != null)
            {
                if (fe.GetParentOfType(typeof(ICellContentPresenter)) != null || fe is ICellContentPresenter)
                {
                    return fe.GetParentOfType(typeof(NodePresenter)) as NodePresenter;
                }
            }

            // When the hit test finds nothing, rows are tested with X forced to 0, so points
            // beside the cells still map to a row. Matching is limited to node rows, which
            // excludes the header row.
            if (fe == null)
            {
                foreach (TreeRow r in Rows)
                {
                    var rc = r.Bounds;
                    rc.X = 0;
                    if (rc.Contains(location))
                    {
                        if (r is NodePresenter)
                        {
                            return r as NodePresenter;
                        }
                    }
                }
            }
            return null;
        }

        #endregion
    }
}

using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using TreeCollection = System.Collections.ArrayList;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a grid node.
    /// To allow nodes in a grid, the <see cref="Row.IsNode"/> property for the first row
    /// (on the top of the grid) should be set to true. The grid collects nodes into a series of hierarchical levels.
    /// </summary>
    /// <remarks>
    /// You may use the <see cref="Node"/> class to define various properties of the grid nodes.
    /// To get a node, use the <see cref="Row.Node"/> property.
    /// </remarks>
    public class Node
    {
        #region Implementation

        //------------------------------------------------------------
        internal Node(Row row)
        {
            if (!row.IsNode)
                throw new ArgumentException(RuntimeStrings.Errors.SourceRowNotNode);
            _row = row;
        }
        //------------------------------------------------------------

        Row _row;

        #endregion

        #region Settings
        /// <summary>
        /// Gets or sets which level the node is a member of.
        /// </summary>
        /// <remarks>
        /// This value (the level number) is used to determine how tree branches are grouped in a grid.
        /// The higher the value, the lower the branch of the tree. The minimum tree level is zero.
        /// </remarks>
        [DefaultValue(0)]
        public int Level
        {
            get
            {
                return _row._nodeLevel;
            }
            set
            {
                // The comparison uses the short cast that is stored, so a value that truncates to
                // the current level is a no-op.
                if (_row._nodeLevel == (short)value) return;
                var grd = _row._coll._grid;
                if (value >= 0)
                {
                    //select UP-DOWN item and change level
                    if ((this.Row._nodeLevel == 0) && (value > 0))
                    {
                        Row upRow = (this.Row.Index > 0) ? grd._rows[this.Row.Index - 1] : null;
                        if ((upRow != null) && upRow.IsNode)
                        {
                            // When the row above sits at the target level, its parent becomes the
                            // new parent; when the row above is shallower, the row above itself
                            // becomes the parent.
                            var pr = FindParentRowByLevel(upRow, value);
                            if (pr != null)
                            {
                                pr.AddChildNode(this.Row);
                            }
                            _row._nodeLevel = (short)value;
                        }
                        else
                        {
                            _row._nodeLevel = (short)value;
                            UpdateParent();
                        }
                    }
                    else
                    {
                        //remove from parent
                        this.Row.RemoveFromParentNode();
                        //store the node level
                        var isLevelDown = (_row._nodeLevel < value);
                        _row._nodeLevel = (short)value;

                        // When a node moves deeper, its first child takes its place, and the
                        // remaining children move under that child's new parent or are dropped
                        // from this node.
                        if (isLevelDown)
                        {
                            //save first child
                            if (this.Row.NodeChildRows.Count > 0)
                            {
                                var fr = this.Row.NodeChildRows.First();
                                //remove from child
                                this.Row.RemoveChildNode(fr);
                                fr.Node.UpdateParent();
                                //move node to parent node
                                if (fr.NodeParentRow != null)
                                {
                                    // ToList copies the children because MoveNodeToParent changes
                                    // the collection being looped over.
                                    foreach (var chr in this.Row.NodeChildRows.ToList())
                                    {
                                        chr.MoveNodeToParent(fr.NodeParentRow);
                                    }
                                }
                                else //clear child
                                {
                                    foreach (var chr in this.Row.NodeChildRows.ToList())
                                    {
                                        this.Row.RemoveChildNode(chr);
                                    }
                                }
                            }
                        }

                        //update parent
                        UpdateParent();

                        //update child
                        foreach (var nd in this.Row.Node.Nodes)
                        {
                            nd.Row.MoveNodeToParent(this.Row);
                        }
                    }
                }
                else
                {
                    _row._nodeLevel = (short)value;
                }

                //update grid
                if (grd.UpdateCount <= 0)
                {
                    _row._coll.SetDirty();
                    _row._coll.NotifyViews(GridChangedTypeEnum.RepaintGrid);
                }
            }
        }

        //------------------------------------------------------------
        internal void UpdateParent()
        {
            var pr = this.Parent;
            if (pr != null)
            {
                pr.Row.AddChildNode(this.Row);
                if (this.Row.Grid.UpdateCount == 0)
                {
                    pr.Row.NodeSortChildsByIndex();
                }
            }
        }

        //------------------------------------------------------------
        private Row FindParentRowByLevel(Row row, int level)
        {
            if (row._nodeLevel > level)
            {
                if (row.NodeParentRow == null)
                    return null;
                return FindParentRowByLevel(row.NodeParentRow, level);
            }
            else if (row._nodeLevel == level)
            {
                return row.NodeParentRow;
            }
            else
            {
                return row;
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value determining whether or not the node is collapsed.
        /// Returns true if node is collapsed, false otherwise.
        /// </summary>
        [DefaultValue(false)]
        public bool Collapsed
        {
            get
            {
                return (_row._flags & RowColFlags.Collapsed) != 0;
            }
            set
            {
                if (Collapsed == value) return;
                // idx is captured before the change so that the Before and After notifications
                // report the same row.
                int idx = _row.SafeIndex;

                GridModel grid = _row._coll._grid;
                grid.NotifyViews(GridChangedTypeEnum.BeforeCollapse, idx, -1);
                // A BeforeCollapse handler can set the tree's cancel flag to veto the change.
                if (grid.Tree._cancel)
                    return;
                
                Point span = GetRowSpan();
                // No child rows: the flag is cleared anyway so the node never shows an expanded or
                // collapsed glyph without content.
                if (span.X < 0)
                {
                    // leaf node, but make sure it doesn't appear expanded anyway
                    if (Collapsed)
                    {
                        _row.SetFlags(RowColFlags.Collapsed, false);
                        grid.NotifyViews(GridChangedTypeEnum.RepaintGrid);
                    }
                    return;
                }

                // store collapsed flag
                _row.SetFlags(RowColFlags.Collapsed, value);

                // set child rows' hidden flags
                RowCollection rows = _row._coll._grid._rows;
                if (grid.SubtotalPosition == SubtotalPositionEnum.AboveData)
                {
                    // Rows are scanned downward from the node's first child when subtotals are
                    // above the data.
                    for (int r = span.X; r <= span.Y; r++)
                    {
                        Row row = rows[r];
                        // Footers and detail rows keep their own visibility and are never hidden
                        // by a collapse.
                        if (row.IsFooter || row is DetailRow)
                            continue;
                        // RowWithDetails is special: HiddenByParent/Details
                        if (row is RowWithDetails rwd)
                            rwd.HiddenByParent = value;
                        else
                            row.SetFlags(RowColFlags.IsCollapsed, value);

                        // expand all children if needed
                        if (!value && row.IsNode && (row._flags & RowColFlags.Collapsed) != 0)
                        {
                            Point childSpan = row.Node.GetRowSpan();
                            if (childSpan.Y >= 0)
                                r = childSpan.Y;
                        }
                    }
                }
                else // subtotal row is below the data
                {
                    // With subtotals below the data the children lie above the node, so the scan
                    // runs upward and jumps to the start of a collapsed child's span.
                    for (int r = span.Y; r >= span.X; r--)
                    {
                        Row row = rows[r];
                        // don't touch footers
                        if (row.IsFooter || row is DetailRow)
                            continue;
                        // RowWithDetails is special: HiddenByParent/Details
                        if (row is RowWithDetails rwd)
                            rwd.HiddenByParent = value;
                        else
                            row.SetFlags(RowColFlags.IsCollapsed, value);

                        // expand all children if needed
                        if (!value && row.IsNode && (row._flags & RowColFlags.Collapsed) != 0)
                        {
                            Point childSpan = row.Node.GetRowSpan();
                            if (childSpan.X >= 0)
                                r = childSpan.X;
                        }
                    }
                }

                // update grid
                if (grid.UpdateCount <= 0)
                {
                    rows.SetDirty();
                }
                // AfterCollapse is sent even inside update batches; only SetDirty waits for the
                // batch to end.
                grid.NotifyViews(GridChangedTypeEnum.AfterCollapse, idx, -1);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value determining whether or not the node is expanded.
        /// Returns true if the node is expanded, false otherwise.
        /// </summary>
        public bool Expanded
        {
            get { return !Collapsed; }
            set { Collapsed = !value; }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the number of immediate child nodes.
        /// </summary>
        /// <remarks>
        /// This property ignores child rows that are not nodes. In other words, if all child nodes 
        /// of a node are collapsed, this property returns 0.
        /// </remarks>
        public int Children
        {
            get
            {
                // Only nodes exactly one level deeper are counted. Plain data rows and deeper
                // grandchildren in the span are ignored.
                Point rowSpan = this.GetRowSpan(true);
                if (rowSpan.X < 0 || rowSpan.Y < 0)
                    return 0;
                int children = 0;
                int thisLevel = _row._nodeLevel + 1;
                GridModel g = _row._coll._grid;
                for (int i = rowSpan.X; i <= rowSpan.Y; i++)
                {
                    if (g._rows[i].IsNode && g._rows[i]._nodeLevel == thisLevel)
                    {
                        children++;
                    }
                }
                return children;
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets or sets the picture that appears close to the node label in the tree control.
        /// </summary>
        public Image Image
        {
            get
            {
                GridModel g = _row._coll._grid;
                int row = _row.SafeIndex;
                int col = GetTreeColumn();
                // Image, Data and Checked all act on the cell at this row and the tree column.
                // GetTreeColumn throws if that column is out of range.
                CellRange rg = new CellRange(g, row, col);
                return rg.Image;
            }
            set
            {
                GridModel g = _row._coll._grid;
                int row = _row.SafeIndex;
                int col = GetTreeColumn();
                CellRange rg = new CellRange(g, row, col);
                rg.Image = value;
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets or sets the Key to refer to a particular node in a grid.
        /// </summary>
        public object Key
        {
            get
            {
                // The key is stored in the row's UserData, so setting either one overwrites the
                // other.
                return _row.UserData;
            }
            set
            {
                _row.UserData = value;
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets or sets data stored in the node.
        /// </summary>
        /// <remarks>
        /// This property operates on
        /// the tree column of the node (the one pointed to by
        /// <see cref="TreeIndent.Column"/> property.
        /// </remarks>
        public object Data
        {
            get
            {
                GridModel g = _row._coll._grid;
                int row = _row.SafeIndex;
                int col = GetTreeColumn();
                return g.GetData(row, col);
            }
            set
            {
                GridModel g = _row._coll._grid;
                int row = _row.SafeIndex;
                int col = GetTreeColumn();
                g.SetData(row, col, value);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets or sets value of the check box for the node.
        /// </summary>
        /// <remarks>
        /// This property operates on
        /// the tree column of the node (the one pointed to by
        /// <see cref="TreeIndent.Column"/> property.
        /// </remarks>
        public CheckEnum Checked
        {
            get
            {
                GridModel g = _row._coll._grid;
                int row = _row.SafeIndex;
                int col = GetTreeColumn();
                return g.GetCellCheck(row, col);
            }
            set
            {
                GridModel g = _row._coll._grid;
                int row = _row.SafeIndex;
                int col = GetTreeColumn();
                g.SetCellCheck(row, col, value);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the row that the node is attached to.
        /// </summary>
        public Row Row
        {
            get
            {
                return _row;
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the node's <see cref="CellRange"/>.
        /// </summary>
        /// <remarks>
        /// The returned <b>CellRange</b> object includes all
        /// child nodes of this node, but does not break at node with
        /// the same or higher level.
        /// </remarks>
        public CellRange GetCellRange()
        {
            GridModel g = _row._coll._grid;
            Point rowSpan = this.GetRowSpan();
            int row = _row.SafeIndex;

            // A node with no children, reported as -1, or a span lying on one side of the node is
            // widened to take in the node row itself. The result always covers every column.
            if (rowSpan.X < 0 || rowSpan.X > row)
                rowSpan.X = row;
            if (rowSpan.Y < 0 || rowSpan.Y < row)
                rowSpan.Y = row;
            return new CellRange(g, rowSpan.X, 0, rowSpan.Y, g._cols.Count - 1);
        }

        //------------------------------------------------------------
        // Navigation

        /// <summary>
        /// Gets the node in a view (grid).
        /// </summary>
        /// <remarks>
        /// This method starts search in the topmost row of the grid.
        /// </remarks>
        /// <param name="position">The relative position of the node to the one you're going to get.</param>
        /// <returns>New <see cref="Node"/> object on success, <b>null</b> on failure.</returns>
        public Node GetNode(NodeTypeEnum position)
        {
            GridModel g = _row._coll._grid;
            int row = GetNodeRow(position);
            if (row < 0)
                return null;
            // A new wrapper is created on every call, so returned nodes must be compared by Row,
            // not by reference.
            return new Node(g._rows[row]);
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the parent node.
        /// </summary>
        public Node Parent
        {
            get
            {
                return GetNode(NodeTypeEnum.Parent);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the previous node at the same level.
        /// </summary>
        public Node PrevNode
        {
            get
            {
                return GetNode(NodeTypeEnum.PreviousSibling);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the previous visible node at the same level.
        /// </summary>
        public Node PrevVisibleNode
        {
            get
            {
                return GetNode(NodeTypeEnum.PreviousVisibleSibling);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the next node at the same level.
        /// </summary>
        public Node NextNode
        {
            get
            {
                return GetNode(NodeTypeEnum.NextSibling);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the next visible node at the same level.
        /// </summary>
        public Node NextVisibleNode
        {
            get
            {
                return GetNode(NodeTypeEnum.NextVisibleSibling);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the first child node.
        /// </summary>
        public Node FirstChild
        {
            get
            {
                return GetNode(NodeTypeEnum.FirstChild);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the first visible child node.
        /// </summary>
        public Node FirstVisibleChild
        {
            get
            {
                return GetNode(NodeTypeEnum.FirstVisibleChild);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the last child node.
        /// </summary>
        /// <remarks>
        /// This property ignores
        /// child rows that are not nodes.
        /// </remarks>
        public Node LastChild
        {
            get
            {
                return GetNode(NodeTypeEnum.LastChild);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the first child node at the same level of the <see cref="C1FlexGrid.Nodes"/> collection.
        /// </summary>
        public Node FirstSibling
        {
            get
            {
                return GetNode(NodeTypeEnum.FirstSibling);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the last child node at the same level of the <see cref="C1FlexGrid.Nodes"/> collection.
        /// </summary>
        /// <remarks>
        /// This property ignores child rows that are not nodes.
        /// </remarks>
        public Node LastSibling
        {
            get
            {
                return GetNode(NodeTypeEnum.LastSibling);
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the node's index.
        /// </summary>
        /// <remarks>
        /// Use this property to find the index of this node among its siblings.
        /// Siblings are child nodes of the same parent node.
        /// </remarks>
        public int Index
        {
           get
            {
                // Root-level nodes are looked up in the grid's node list. The result is -1 if this
                // row is not found among its siblings.
                Node[] nodes = Parent != null ? Parent.Nodes : _row.Grid.Nodes;
                for (int i = 0; i < nodes.Length; i++)
                {
                    if (nodes[i].Row == this.Row)
                        return i;
                }
                return -1;
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Gets the array of the child nodes.
        /// </summary>
        /// <remarks>This property ignores child rows that are not nodes.</remarks>
        public Node[] Nodes
        {
            get
            {
                // Siblings are collected by repeatedly taking the next sibling from the first
                // child, so the order follows row order.
                TreeCollection tree = new TreeCollection();
                Node n = GetNode(NodeTypeEnum.FirstChild);

                // We use ArrayList instead of building array for each found child,
                // this way we also avoid looping.
                if (n != null)
                {
                    tree.Add(n);
                    n = n.GetNode(NodeTypeEnum.NextSibling);
                    while (n != null)
                    {
                        tree.Add(n);
                        n = n.GetNode(NodeTypeEnum.NextSibling);
                    }
                }
                return (Node[])tree.ToArray(typeof(Node));
            }
        }

        //------------------------------------------------------------
        public bool HasVisibleChildren
        {
            get
            {
                var rows = _row.Grid.Rows;
                var rg = GetCellRange();
                for (int r = rg.r1; r <= rg.r2; r++)
                {
                    // The node row itself is skipped; any other visible row in its range counts,
                    // whether it is a node or not.
                    if (_row.Index != r && rows[r].Visible)
                        return true;
                }
                return false;
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Creates a new node and attaches it at the specified position.
        /// </summary>
        /// <param name="position">Defines the position of the new node. This parameter can be one of the following: 
        /// <see cref="NodeTypeEnum.FirstChild"/>, <see cref="NodeTypeEnum.LastChild"/>, <see cref="NodeTypeEnum.NextSibling"/>, <see cref="NodeTypeEnum.PreviousSibling"/>,
        /// <see cref="NodeTypeEnum.FirstSibling"/>, <see cref="NodeTypeEnum.LastSibling"/>, <see cref="NodeTypeEnum.FirstVisibleChild"/>,
        /// <see cref="NodeTypeEnum.FirstVisibleSibling"/>, <see cref="NodeTypeEnum.LastVisibleSibling"/>, <see cref="NodeTypeEnum.NextVisibleSibling"/>,
        /// <see cref="NodeTypeEnum.PreviousVisibleSibling"/>.
        /// </param>
        /// <param name="data">Data to be stored in node.</param>
        /// <param name="key"></param>
        /// <param name="img"></param>
        /// <returns>The new node.</returns>
        public Node AddNode(NodeTypeEnum position, object data, object key, Image img)
        {
            // A new node can only be added beside or below this node, never above it.
            if (position == NodeTypeEnum.Root || position == NodeTypeEnum.Parent)
                throw new ArgumentException(RuntimeStrings.Errors.CannotAddParentNode);
            GridModel g = _row._coll._grid;

            // figure out insert location
            int level = _row._nodeLevel;
            if (position == NodeTypeEnum.LastChild
                || position == NodeTypeEnum.FirstChild
                || position == NodeTypeEnum.FirstVisibleChild)
                level++; // node is 1 level higher than the one it's atached to

            // before here means "insert after the target's subtree" rather than at the target row.
            bool before = false;
            int tgt = GetNodeRow(position);
            switch (position)
            {
                case NodeTypeEnum.FirstChild:
                case NodeTypeEnum.FirstVisibleChild:
                    // With no first child, the new row goes just after this node; otherwise it is
                    // inserted at the current first child's row, which pushes that child down.
                    if (tgt < 0)
                        before = true;
                    break;

                case NodeTypeEnum.LastChild:
                    before = true;
                    break;

                case NodeTypeEnum.LastSibling:
                case NodeTypeEnum.LastVisibleSibling:
                    before = true;
                    break;

                case NodeTypeEnum.PreviousSibling:
                case NodeTypeEnum.PreviousVisibleSibling:
                    // Inserting at the previous sibling's row would place the new node ahead of
                    // it, so it goes after that sibling's subtree instead.
                    if (tgt >= 0)
                        before = true;
                    break;

                case NodeTypeEnum.NextSibling:
                case NodeTypeEnum.NextVisibleSibling:
                    if (tgt < 0)
                        before = true;
                    break;
            }

            // Visible positions have no fallback: with no visible target row the call throws
            // instead of using this node's row.
            if ((position == NodeTypeEnum.FirstVisibleChild
                || position == NodeTypeEnum.FirstVisibleSibling
                || position == NodeTypeEnum.LastVisibleSibling
                || position == NodeTypeEnum.NextVisibleSibling
                || position == NodeTypeEnum.PreviousVisibleSibling)
                && tgt < 0)
            {
                throw new ArgumentException(RuntimeStrings.Errors.CannotFindVisibleNode);
            }

            // The other positions fall back to this node's own row.
            if (tgt < 0)
                tgt = _row.SafeIndex;
            if (tgt < 0)
                throw new ArgumentException(RuntimeStrings.Errors.CannotFindNewNodeLocation);

            // before: move to bottom of current subtree
            if (before)
            {
                // The new last child goes after the deepest last descendant in the child links.
                // Example: node at 5 whose last child at 8 has a last child at 9 gives tgt = 10.
                if (position == NodeTypeEnum.LastChild)
                {
                    Row r = g._rows[tgt];
                    if (r.NodeChildRows.Count == 0)
                        tgt++;
                    while (r.NodeChildRows.Count > 0)
                    {
                        r = r.NodeChildRows.Last();
                        tgt = r.Index + 1;
                    }
                }
                else
                {
                    // The row after the target's subtree, or just after the target when it has no
                    // children.
                    Point span = g._rows[tgt].Node.GetRowSpan();
                    tgt = (span.Y > -1) ? span.Y + 1 : tgt + 1;
                }
            }

            // insert new row, set node level
            Row row = g._rows.InsertInternal(ref tgt, false, RowColFlags.IsCollapsed, level);

            // [_Index] needs to be set, so sorting works
            if (row.GetIndex() == 0)
                row.SetIndex(tgt);

            // parent and set sorted list of child nodes
            switch (position)
            {
                case NodeTypeEnum.LastChild:
                    this.Row.AddChildNode(row);
                    break;

                case NodeTypeEnum.FirstChild:
                case NodeTypeEnum.FirstVisibleChild:
                    this.Row.AddChildNode(row, 0);
                    break;

                case NodeTypeEnum.FirstSibling:
                case NodeTypeEnum.LastSibling:
                case NodeTypeEnum.NextSibling:
                case NodeTypeEnum.PreviousSibling:
                case NodeTypeEnum.FirstVisibleSibling:
                case NodeTypeEnum.LastVisibleSibling:
                case NodeTypeEnum.NextVisibleSibling:
                case NodeTypeEnum.PreviousVisibleSibling:
                    var pr = this.Row.NodeParentRow;
                    if (pr != null)
                    {
                        pr.AddChildNode(row);
                        if (g.UpdateCount == 0)
                        {
                            pr.NodeSortChildsByIndex();
                        }
                    }
                    break;
            }

            // The data is written after linking so that setting it addresses the row at its final
            // index.
            var node = row.Node;
            //store data
            node.Data = data;
            //store image
            if (img != null)
                node.Image = img;
            //store key
            if (key != null)
                node.Key = key;

            //return new node
            return node;
        }

        //------------------------------------------------------------
        /// <summary>
        /// Creates a new node and attaches it at the specified position.
        /// </summary>
        /// <param name="position">Defines the position of the new node. This parameter can be one of the following: 
        /// <see cref="NodeTypeEnum.FirstChild"/>, <see cref="NodeTypeEnum.LastChild"/>, <see cref="NodeTypeEnum.NextSibling"/>, <see cref="NodeTypeEnum.PreviousSibling"/>,
        /// <see cref="NodeTypeEnum.FirstSibling"/>, <see cref="NodeTypeEnum.LastSibling"/>, <see cref="NodeTypeEnum.FirstVisibleChild"/>,
        /// <see cref="NodeTypeEnum.FirstVisibleSibling"/>, <see cref="NodeTypeEnum.LastVisibleSibling"/>, <see cref="NodeTypeEnum.NextVisibleSibling"/>,
        /// <see cref="NodeTypeEnum.PreviousVisibleSibling"/>.
        /// </param>
        /// <param name="data">Data to be stored in node.</param>
        /// <returns>The new node.</returns>
        public Node AddNode(NodeTypeEnum position, object data)
        {
            return AddNode(position, data, null, null);
        }

        //------------------------------------------------------------
        /// <summary>
        /// Removes the node and all its child nodes.
        /// </summary>
        public void RemoveNode()
        {
            CellRange rg = GetCellRange();
            // The whole span, the node plus all descendant rows, is removed by deleting repeatedly
            // at the top index, which shifts each next row up into place.
            int idx = rg.TopRow;
            int count = rg.BottomRow - rg.TopRow + 1;
            GridModel g = _row._coll._grid;

            // use and auto-increment UpdateCount to avoid painting issue (lose subtotal)
            try
            {
                // Batching the removal stops intermediate repaints, which could drop subtotal rows
                // while the tree is half removed.
                g.UpdateCount++;
                // remove range of rows
                for (int i = 0; i < count; i++)
                {
                    g._rows.RemoveInternal(idx, false, false);
                }

                // remove node
                this.Row.RemoveFromParentNode();
            }
            finally
            {
                g.UpdateCount--;
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// Moves the node and its subnodes.
        /// </summary>
        /// <param name="moveTo">Describes where to move the node. This parameter can be one of the following: 
        /// <see cref="NodeMoveEnum.In"/>, <see cref="NodeMoveEnum.Out"/>, <see cref="NodeMoveEnum.Up"/>, <see cref="NodeMoveEnum.Down"/>,
        /// <see cref="NodeMoveEnum.First"/>, <see cref="NodeMoveEnum.Last"/>, <see cref="NodeMoveEnum.ChildOf"/>.
        /// </param>
        /// <returns>True on success, false on failure.</returns>
        /// <param name="targetNode"></param>
        public bool Move(NodeMoveEnum moveTo, Node targetNode)
        {
            Point span;
            int tgt, count;
            RowCollection rows = _row._coll._grid._rows;

            switch (moveTo)
            {
                // Don't move rows, just change the node level
                case NodeMoveEnum.In:
                    // In and Out do not move rows; they shift the level of every node in the span
                    // and then of this node. A node with no previous sibling cannot indent, and a
                    // node with no parent cannot outdent.
                    tgt = GetNodeRow(NodeTypeEnum.PreviousSibling);
                    if (tgt < 0)
                        return false;
                    span = GetRowSpan(true);
                    tgt = span.X;
                    while (tgt <= span.Y && span.Y > -1)
                    {
                        if (rows[tgt].IsNode)
                        {
                            // The span excludes this node, so its own level is changed through the
                            // Level setter, which also rebuilds the parent links.
                            rows[tgt]._nodeLevel++;
                        }
                        tgt++;
                    }
                    this.Level = this.Level + 1;
                    break;

                case NodeMoveEnum.Out:
                    tgt = GetNodeRow(NodeTypeEnum.Parent);
                    if (tgt < 0)
                        return false;
                    span = GetRowSpan(true);
                    tgt = span.X;
                    while (tgt <= span.Y && span.Y > -1)
                    {
                        if (rows[tgt].IsNode)
                        {
                            rows[tgt]._nodeLevel--;
                        }
                        tgt++;
                    }
                    this.Level = this.Level - 1;
                    break;

                case NodeMoveEnum.Up:
                case NodeMoveEnum.First:
                    tgt = (moveTo == NodeMoveEnum.Up)
                        ? GetNodeRow(NodeTypeEnum.PreviousSibling)
                        : GetNodeRow(NodeTypeEnum.FirstSibling);
                    if (tgt < 0)
                        return false;
                    span = GetRowSpan(true);
                    // The moved block runs from this node's row to the end of its subtree; with no
                    // children it is just the node row.
                    span.X = _row.SafeIndex;
                    if (span.Y < 0)
                        span.Y = span.X;

                    count = span.Y - span.X + 1;
                    // The block is moved to the row of the previous or first sibling, which puts
                    // it ahead of that sibling's subtree.
                    rows.MoveRange(span.X, count, tgt);

                    if (this.Row.Grid.UpdateCount == 0)
                        this.Row.NodeParentRow?.NodeSortChildsByIndex();

                    break;

                case NodeMoveEnum.Down:
                case NodeMoveEnum.Last:
                    tgt = (moveTo == NodeMoveEnum.Down)
                        ? GetNodeRow(NodeTypeEnum.NextSibling)
                        : GetNodeRow(NodeTypeEnum.LastSibling);
                    if (tgt < 0)
                        return false;
                    span = rows[tgt].Node.GetRowSpan();
                    // The target is the row just after the next or last sibling's subtree.
                    tgt = (span.Y < 0) ? tgt + 1 : span.Y + 1;
                    span = GetRowSpan(true);
                    span.X = _row.SafeIndex;
                    if (span.Y < 0)
                        span.Y = span.X;

                    count = span.Y - span.X + 1;
                    // Removing the block first shifts later rows up by count. Example: node rows
                    // 2-3 (count 2), sibling subtree ending at 6, so tgt = 7 - 2 = 5.
                    tgt -= count;
                    rows.MoveRange(span.X, count, tgt);

                    if (this.Row.Grid.UpdateCount == 0)
                        this.Row.NodeParentRow?.NodeSortChildsByIndex();

                    break;

                case NodeMoveEnum.ChildOf:
                    if (targetNode == null)
                        throw new ArgumentException(RuntimeStrings.Errors.NeedTargetNodeForMove);
                    // Moving a node under itself, under its current parent or into its own subtree
                    // is refused.
                    if (targetNode._row == this._row)
                        return false;
                    if (targetNode._row == this.GetNode(NodeTypeEnum.Parent)?._row)
                        return false;

                    var rg = this.GetCellRange();
                    if (rg.ContainsRow(targetNode.Row.Index))
                        return false;

                    span = GetRowSpan(true);
                    span.X = _row.SafeIndex;
                    if (span.Y < 0)
                        span.Y = span.X;

                    // prevent moving off visible rows
                    tgt = targetNode._row.SafeIndex + 1;
                    // Rejects a target that would land inside the block being moved.
                    if (tgt > span.X && tgt <= span.Y)
                        return false;

                    this.Row.MoveNodeToParent(targetNode.Row);

                    if (this.Row.Grid.UpdateCount == 0)
                        targetNode.Row.NodeSortChildsByIndex();

                    // Every node in the block is shifted by the same amount so the subtree keeps
                    // its shape one level below the target.
                    short levelDelta = (short)(targetNode.Level + 1 - this.Level);
                    // Moved rows are hidden if the new parent is collapsed or not visible, and
                    // shown otherwise.
                    bool bHide = targetNode.Collapsed || !targetNode.Row.IsVisible;
                    for (int r = span.X; r <= span.Y; r++)
                    {
                        if (rows[r].IsNode)
                        {
                            rows[r]._nodeLevel += levelDelta;
                        }
                        // ensure visible (if target row is not visible)
                        rows[r].SetFlags(RowColFlags.IsCollapsed, bHide);
                    }

                    // move range
                    count = span.Y - span.X + 1;
                    // Same shift as in Down: a target below the block moves up by the block's size
                    // once the block is taken out.
                    if (span.X < tgt)
                        tgt -= count;
                    rows.MoveRange(span.X, count, tgt);

                    break;
                default:
                    break;
            }
            return true;
        }

        //------------------------------------------------------------
        /// <summary>
        /// Moves the node and its subnodes.
        /// </summary>
        /// <param name="moveTo">Describes where to move the node. This parameter can be one of the following: 
        /// <see cref="NodeMoveEnum.In"/>, <see cref="NodeMoveEnum.Out"/>, <see cref="NodeMoveEnum.Up"/>, <see cref="NodeMoveEnum.Down"/>,
        /// <see cref="NodeMoveEnum.First"/>, <see cref="NodeMoveEnum.Last"/>, <see cref="NodeMoveEnum.ChildOf"/>.
        /// </param> 
        /// <returns>True on success, false on failure.</returns>
        public bool Move(NodeMoveEnum moveTo)
        {
            return Move(moveTo, null);
        }

        //------------------------------------------------------------
        /// <summary>
        /// Expands all parent nodes and scrolls the view so that the highlighted node appears in view.
        /// </summary>
        public void EnsureVisible()
        {
            _row.Visible = true;

            // expand all parent nodes
            for (Node nd = this.GetNode(NodeTypeEnum.Parent); nd != null; nd = nd.GetNode(NodeTypeEnum.Parent))
            {
                if (nd.Collapsed)
                {
                    nd.Collapsed = false;
                }
            }

            GridModel g = _row._coll._grid;
            int row = _row.SafeIndex;
            int col = g.Tree.Column;
            g.NotifyViews(GridChangedTypeEnum.EnsureVisible, row, col);
        }

        //------------------------------------------------------------
        /// <summary>
        /// Highlights the node in a grid and ensures that the selected node is visible.
        /// </summary>
        public void Select()
        {
            EnsureVisible();

            GridModel g = _row._coll._grid;
            int row = _row.SafeIndex;
            int col = g.Tree.Column;
            g.NotifyViews(GridChangedTypeEnum.Select, row, col);
        }

        //------------------------------------------------------------
        /// <summary>
        /// Sorts the child nodes of this node.
        /// </summary>
        /// <param name="order">One of the <see cref="SortFlags"/> values enumerating the way the grid sorts the data in the spanned column.</param>
        /// <param name="col1">Column to start<br />sorting from.</param>
        /// <param name="col2">Column to stop<br />sorting at.</param>
        /// <remarks>The grid sorts rows in the <b>rowspan <see cref="CellRange"/></b> defined for this column and also all its child rows (with respect of the outline tree),
        /// but doesn't affect the parent rows (ones with lower level values).</remarks>
        public void Sort(SortFlags order, int col1, int col2)
        {
            Node n= GetNode(NodeTypeEnum.FirstChild);
            if (n == null)
                return;

            SortSiblings(n, order, col1, col2);
        }

        //------------------------------------------------------------
        /// <summary>
        /// Sorts the child nodes of this node using the specified sorting order and range.
        /// </summary>
        /// <param name="order">One of the <see cref="SortFlags"/> values enumerating the way the grid sorts the data in the spanned column.</param>
        /// <remarks>This method sorts the column spanned by the tree.</remarks>
        public void Sort(SortFlags order)
        {
            int col = _row._coll._grid.Tree.Column;
            Sort(order, col, col);
        }

        //------------------------------------------------------------
        /// <summary>
        /// Sorts the child nodes of this node using the specified comparer object.
        /// </summary>
        /// <param name="comparer">Implementation of the <see cref="IComparer"/> class that compares two rows.</param>
        public void Sort(IComparer comparer)
        {
            Node n = GetNode(NodeTypeEnum.FirstChild);
            if (n == null)
                return;

            SortSiblings(n, comparer);
        }

        //------------------------------------------------------------
        // Very low level...

        //------------------------------------------------------------
        // Gets the actual column holding the node tree
        //
        internal int GetTreeColumn()
        {
            GridModel g = _row._coll._grid;
            int col = g.Tree.Column;
            // A tree column outside the column range is an error instead of a silent -1.
            if (col < 0 || col >= g._cols.Count)
                throw new ArgumentException(RuntimeStrings.Errors.InvalidTreeColumnIndex);
            return col;
        }

        //------------------------------------------------------------
        //
        // Gets the range of rows occupied by the node
        // Considers ALL child rows (even if breaking by level)
        //
        internal Point GetRowSpan()
        {
            return GetRowSpan(_row._coll._grid, _row.SafeIndex);
        }

        //------------------------------------------------------------
        //
        // Gets the normalized and adjusted range of rows occupied by the node
        // (session 24280)
        //
        internal Point GetRowSpan(bool normalized)
        {
            Point span = GetRowSpan();
            // Swaps X and Y when they are reversed, so callers can always loop from X to Y. When Y
            // is -1 the pair is left as is.
            if (span.X > span.Y && span.Y > -1)
            {
                int x = span.X;
                span.X = span.Y;
                span.Y = x;
            }
            return span;
        }

        //------------------------------------------------------------
        //
        // Gets the range of rows occupied by the node atr a given row
        // Considers ALL child rows (even if breaking by level)
        //
        //  X=Start index, Y=End index, if X=-1 there are no child rows
        //
        internal static Point GetRowSpan(GridModel g, int index)
        {
            Point span = new Point(-1, -1);
            RowCollection rows = g._rows;
            if (rows[index].IsNode == false)
                return span;

            if (g._subtotPos == SubtotalPositionEnum.AboveData)
            {
                // The last row cannot have children.
                if (index >= rows.Count - 1)
                    return span;
                int lvl = rows[index]._nodeLevel;
                // The next row being a node at the same or a shallower level means this node has
                // no children.
                if (rows[index + 1].IsNode && rows[index + 1]._nodeLevel <= lvl)
                    return span;
                // looks like we found child rows
                span.X = span.Y = index + 1;
                for (int r = span.X; r < rows.Count; r++)
                {
                    // The span ends at the first node at the same or a shallower level. Non-node
                    // rows and deeper nodes belong to the span.
                    if (rows[r].IsNode && rows[r]._nodeLevel <= lvl)
                        return span;
                    span.Y = r;
                }
            }
            else // subtotal row is below the data
            {
                // A node on the first non-fixed row, or above it, has nothing above it that could
                // be a child.
                if (index <= rows.Fixed)
                    return span;
                int lvl = rows[index]._nodeLevel;
                if (rows[index - 1].IsNode && rows[index - 1]._nodeLevel <= lvl)
                    return span;
                // looks like we found child rows
                span.X = span.Y = index - 1;
                for (int r = span.X; r >= rows.Fixed; r--)
                {
                    if (rows[r].IsNode && rows[r]._nodeLevel <= lvl)
                        return span;
                    span.X = r;
                }
            }

            return span;
        }

        //------------------------------------------------------------
        // Gets the row of this node's parent
        //  root = true if we want to the parent in the toplevel row of the tree
        //       = false if we want the node's direct parent (could be many levels above)
        //
        internal int GetParentRow(bool root)
        {
            GridModel g = _row._coll._grid;
            RowCollection rows = g._rows;
            int lvl = _row._nodeLevel;

            if (g.SubtotalPosition == SubtotalPositionEnum.AboveData)
            {
                for (int r = _row.SafeIndex - 1; r >= 0; r--)
                {
                    if (rows[r].IsNode)
                    {
                        int parLvl = rows[r]._nodeLevel;
                        if (parLvl < lvl)
                        {
                            if (!root) return r;
                            if (parLvl == rows._minNodeLevel)
                                return r;
                        }
                    }
                }
            }
            else // subtotal row is below the data
            {
                for (int r = _row.SafeIndex + 1; r < rows.Count; r++)
                {
                    if (rows[r].IsNode)
                    {
                        int parLvl = rows[r]._nodeLevel;
                        if (parLvl < lvl)
                        {
                            if (!root) return r;
                            if (parLvl == rows._minNodeLevel)
                                return r;
                        }
                    }
                }
            }
            return -1;
        }

        //------------------------------------------------------------
        //
        // Gets the row of a child node based on index
        //  visible = true if we want to find a child among VISIBLE rows
        //
        internal int GetChildRow(int child, bool visible)
        {
            RowCollection rows = _row._coll._grid._rows;
            // get range of rows to search
            int lvl = _row._nodeLevel + 1;
            Point span = this.GetRowSpan();
            if (span.X < 0)
                return -1;
            for (int r = span.X; r <= span.Y; r++)
            {
                // Only direct children are counted, because the span contains no node at this
                // node's level or lower.
                if (rows[r].IsNode && rows[r]._nodeLevel <= lvl)
                {
                    if (!visible || rows[r].IsVisible)
                    {
                        if (child == 0)
                            return r;
                        child--;
                    }
                }
            }
            return -1;
        }

        //------------------------------------------------------------
        //
        // Gets the row of a sibling node based on the relative position
        //  visible = true if we want to find the sibling among VISIBLE rows
        //
        internal int GetSiblingRow(NodeTypeEnum Position, bool visible)
        {
            RowCollection rows = _row._coll._grid._rows;
            int lvl = _row._nodeLevel;
            int index = _row.SafeIndex;
            int res = -1, r;

            switch (Position)
            {
                case NodeTypeEnum.NextSibling:
                    for (r = index + 1; r < rows.Count; r++)
                    {
                        if (rows[r].IsNode)
                        {
                            int rLvl = rows[r]._nodeLevel;
                            if (rLvl <= lvl)
                            {
                                if (rLvl < lvl)
                                    break;  // if new level is lower we're done
                                if (visible == false || rows[r].IsVisible)
                                {
                                    res = r; // level is equal and we want a non-visible row or the row is visible
                                    break;
                                }
                            }
                        }
                    }
                    break;

                case NodeTypeEnum.PreviousSibling:
                    for (r = index - 1; r >= 0; r--)
                    {
                        if (rows[r].IsNode)
                        {
                            int rLvl = rows[r]._nodeLevel;
                            if (rLvl <= lvl)
                            {
                                if (rLvl < lvl)
                                    break;  // if new level is lower we're done
                                if (visible == false || rows[r].IsVisible)
                                {
                                    res = r; // level is equal and we want a non-visible row or the row is visible
                                    break;
                                }
                            }
                        }
                    }
                    break;

                case NodeTypeEnum.FirstSibling:
                    // FirstSibling and LastSibling start at this row, so a node with no other
                    // siblings returns itself.
                    for (r = index; r >= 0; r--)
                    {
                        if (rows[r].IsNode)
                        {
                            int rLvl = rows[r]._nodeLevel;
                            if (rLvl <= lvl)
                            {
                                if (rLvl < lvl)
                                    return res;  // if new level is lower we're done
                                if (visible == false || rows[r].IsVisible)
                                    res = r; // level is equal and we want a non-visible row or the row is visible
                            }
                        }
                    }
                    break;

                case NodeTypeEnum.LastSibling:
                    for (r = index; r < rows.Count; r++)
                    {
                        if (rows[r].IsNode)
                        {
                            int rLvl = rows[r]._nodeLevel;
                            if (rLvl <= lvl)
                            {
                                if (rLvl < lvl)
                                    return res; // if new level is lower we're done
                                if (visible == false || rows[r].IsVisible)
                                    res = r; // level is equal and we want a non-visible row or the row is visible
                            }
                        }
                    }
                    break;
            }
            // A final check that a visible search never returns a hidden row.
            if ((res > -1) && (visible == true) && (rows[res].IsVisible == false))
            {
                res = -1;
            }
            return res;
        }


        //------------------------------------------------------------
        internal int GetNodeRow(NodeTypeEnum position)
        {
            switch (position)
            {
                case NodeTypeEnum.Root:
                    return GetParentRow(true);

                case NodeTypeEnum.Parent:
                    return GetParentRow(false);

                case NodeTypeEnum.FirstChild:
                    return GetChildRow(0, false);

                case NodeTypeEnum.FirstVisibleChild:
                    return GetChildRow(0, true);

                case NodeTypeEnum.LastChild:
                    // LastChild comes from the stored child links, while FirstChild scans rows;
                    // the two can disagree if the links are out of date.
                    return (this.Row.NodeChildRows.Count > 0)
                        ? this.Row.NodeChildRows.Last().Index
                        : -1;

                case NodeTypeEnum.FirstSibling:
                    return GetSiblingRow(position, false);

                case NodeTypeEnum.LastSibling:
                    return GetSiblingRow(position, false);

                case NodeTypeEnum.NextSibling:
                    return GetSiblingRow(position, false);

                case NodeTypeEnum.PreviousSibling:
                    return GetSiblingRow(position, false);

                case NodeTypeEnum.FirstVisibleSibling:
                    return GetSiblingRow(NodeTypeEnum.FirstSibling, true);

                case NodeTypeEnum.LastVisibleSibling:
                    return GetSiblingRow(NodeTypeEnum.LastSibling, true);

                case NodeTypeEnum.NextVisibleSibling:
                    return GetSiblingRow(NodeTypeEnum.NextSibling, true);

                case NodeTypeEnum.PreviousVisibleSibling:
                    return GetSiblingRow(NodeTypeEnum.PreviousSibling, true);

                default:
                    return -1;
            }
        }

        //------------------------------------------------------------
        //
        // Sorts a node's sub node tree using Array.Sort
        //
        internal static void SortSiblings(Node nd, IComparer comparer)
        {
            GridModel g = nd.Row._coll._grid;
            g.AssertNotBound();

            // sort child rows within the parent
            nd.Row.NodeParentRow?.NodeSortChildRows(comparer);

            // set up to sort
            CellRange rg = nd.GetCellRange();

            // get array list of rows. the related nodes' levels, 
            // along with its children automatically come with 
            // these rows
            TreeCollection rows = new TreeCollection();
            // Only the sibling rows are sorted; each one takes its whole subtree with it when the
            // list is rebuilt below.
            while (nd != null)
            {
                rows.Add(nd.Row);
                nd = nd.GetNode(NodeTypeEnum.NextSibling);
            }

            // sort inside the array list
            rows.Sort(comparer);

            // apply new order
            TreeCollection sorted = new TreeCollection();

            // add all the rows (nodes or not) before the range
            for (int r = 0; r < rg.TopRow; r++)
            {
                Row row = g._rows[r];
                sorted.Add(row);
            }
            // add all the rows (nodes or not) in the sorted range
            for (int n = 0; n < rows.Count; n++)
            {
                nd = ((Row)rows[n]).Node;
                CellRange nodeRange = nd.GetCellRange();
                for (int r = nodeRange.TopRow; r <= nodeRange.BottomRow; r++)
                {
                    sorted.Add(g._rows[r]);
                }
            }
            // add all the rows (nodes or not) after the range
            for (int r = sorted.Count; r < g._rows.Count; r++)
            {
                Row row = g._rows[r];
                sorted.Add(row);
            }
            // done, update grid
            g._rows.List = sorted;
            g._rows.SetDirty();
            g.NotifyViews(GridChangedTypeEnum.RowMoved);
        }

        //------------------------------------------------------------
        //
        // Sorts a node's sub node tree using Array.Sort
        //
        internal static void SortSiblings(Node nd, SortFlags order, int col1, int col2)
        {
            GridModel g = nd.Row._coll._grid;
            // Sorting by rows is not allowed while the grid is bound to a data source.
            g.AssertNotBound();

            // Both column bounds are inclusive. Example: col1 2 and col2 4 give columns 2, 3 and
            // 4; col2 less than col1 throws.
            List<int> cols = Enumerable.Range(col1, col2 - col1 + 1).ToList();
            GridRowComparer rc = new GridRowComparer(g, order, cols);

            // call version with comparer param
            SortSiblings(nd, rc);
        }
        #endregion
    }
}

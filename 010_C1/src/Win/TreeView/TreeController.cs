/*
 * Turns keyboard, mouse and drag-and-drop input on the tree's host view into changes on the
 * TreeModel (selection, checked and expanded state, column widths, node moves) and into focus
 * moves on the TreePresenter. Callers forward the control's input to the public On... and
 * IsInputKey methods. Each method hit-tests or reads the focused element of the XView, finds the
 * owning NodePresenter or ColumnPresenter, and routes to private helpers for focus movement,
 * Shift-range selection or column resizing. Some state spans calls: _firstShiftedNode anchors
 * Shift ranges and is kept valid by the two model event handlers, _afterSelected carries a click
 * from mouse-down to mouse-up, and _columnSelected with _columnSelectedIndex carries a column
 * resize from mouse-down through mouse-move to mouse-up. Dispose detaches the model handlers that
 * the constructor attaches.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;
using System.Linq;
using System.Drawing;

namespace C1.Win.TreeView
{
    internal class TreeController : IDisposable
    {
        /// <summary>
        /// Set on a single-click mouse-down over a node that is already selected, so the selection
        /// change waits until mouse-up; meanwhile the drag set built from SelectedNodes still holds
        /// the whole current selection. Cleared at the end of the deferred branch in OnMouseUp.
        /// </summary>
        bool _afterSelected;
        TreeModel _treeModel;
        TreePresenter _treePresenter;
        DragService _dragService;
        /// <summary>
        /// Cursor to restore when the pointer leaves a column-resize zone; OnCursorChanged and
        /// OnMouseMove keep it current but never store the SizeWE cursor in it.
        /// </summary>
        Cursor _lastCursor = Cursors.Arrow;
        /// <summary>
        /// Anchor row for Shift range selection; null means no anchor yet, and the next Shift
        /// selection takes the current or clicked row as the anchor.
        /// </summary>
        NodePresenter _firstShiftedNode;
        /// <summary>
        /// True from a mouse-down on a resizable column border until the matching mouse-up; while
        /// it is set, OnMouseMove keeps moving the size line and does not restore the cursor.
        /// </summary>
        bool _columnSelected;
        /// <summary>
        /// Column whose border was hit on mouse-down, or -1 when the pointer was not on a resizable
        /// border.
        /// </summary>
        int _columnSelectedIndex = -1;

        /// <summary>
        /// Subscribes to the model's tree and selection events so the Shift anchor never outlives
        /// its node; Dispose removes both handlers.
        /// </summary>
        public TreeController(TreeModel treeModel, TreePresenter treePresenter)
        {
            _treeModel = treeModel;
            _treeModel.TreeChanged += TreeModel_TreeChanged;
            _treeModel.SelectionChanged += TreeModel_SelectionChanged;
            _treePresenter = treePresenter;
            _dragService = new DragService();
        }

        public void Dispose()
        {
            _treeModel.TreeChanged -= TreeModel_TreeChanged;
            _treeModel.SelectionChanged -= TreeModel_SelectionChanged;
        }
      
        /// <summary>
        /// Keeps the Shift anchor pointing at a live row: the anchor is dropped when its node is
        /// removed or the tree is cleared or reset, and it moves to a newly added node that arrives
        /// already selected.
        /// </summary>
        void TreeModel_TreeChanged(object sender, C1TreeViewChangedEventArgs e)
        {
            switch (e.Action)
            {
                case C1TreeViewChangedAction.RemovedNode:
                {
                    // The comparison is by C1TreeNode, because the event reports the model node
                    // rather than its presenter.
                    if (_firstShiftedNode != null && e.Node == _firstShiftedNode.Node)
                        _firstShiftedNode = null;
                    break;
                }
                case C1TreeViewChangedAction.ClearedNode:
                case C1TreeViewChangedAction.Reset:
                {
                    _firstShiftedNode = null;
                    break;
                }
                case C1TreeViewChangedAction.AddedNode:
                {
                    if (e.Node.Selected)
                        _firstShiftedNode = _treePresenter.Find(e.Node);
                    break;
                }
            }
        }

        /// <summary>
        /// Only a change to the anchor's own node matters here; the anchor is dropped when that
        /// node becomes unselected or disabled, and changes to other nodes leave it in place.
        /// </summary>
        void TreeModel_SelectionChanged(object sender, C1TreeViewEventArgs e)
        {
            if (_firstShiftedNode != null && _firstShiftedNode.Node == e.Node)
            {
                if (!e.Node.Selected || !e.Node.Enabled)
                    _firstShiftedNode = null;
            }
        }

        XView XView
        {
            // The cast throws InvalidCastException if the presenter is hosted by a control that is
            // not an XView.
            get { return (XView)_treePresenter.HostControl; }
        }

        bool IsShiftPressed
        {
            // ModifierKeys is compared for equality, so Shift+Ctrl counts as not pressed;
            // selection mode None also disables Shift handling.
            get { return Control.ModifierKeys == Keys.Shift && _treeModel.SelectionMode != SelectionMode.None; }
        }

        /// <summary>
        /// Tab is claimed as an input key, so it moves between cells inside the tree, except on the
        /// last column of a node without children, where false lets Tab move focus out of the
        /// control. Example: with 3 columns and focus in column 2 of a leaf, 2 + 1 &gt;= 3 gives
        /// false. It is also false when nothing is focused or the focused element is not inside a
        /// node row.
        /// </summary>
        public bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Tab)
            {
                CheckFocusedCell();
                var elem = XView.FocusedElement;

                if (elem == null)
                    return false;

                var nodeView = (NodePresenter)elem.GetParentOfType(typeof(NodePresenter));

                if (nodeView == null)
                    return false;

                if (nodeView.GetColumnIndexByContent(elem) + 1 >= _treePresenter.Columns.Count && !nodeView.Node.HasChildren)
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Order matters: header keys are handled first, then keys that begin editing, then
        /// navigation. The key blocks are separate ifs, so Tab reaches the Right block and Enter
        /// reaches either the move-down path (leaf) or the expand toggle (node with children),
        /// never both.
        /// </summary>
        public void OnKeyDown(KeyEventArgs e)
        {
            if (e.Handled)
                return;

            // While a column header has focus and header selection is allowed, every key goes only
            // to the header handler.
            if (IsColumnHeader(XView.FocusedElement) && _treeModel.CanSelectHeader)
            {
                KeyDownByColumnHeader(e.KeyCode);
                return;
            }

            // A key that starts editing ends here, so for example Enter in EditOnEnter mode opens
            // the editor instead of moving down or toggling expansion.
            if (CheckEditMode(e))
                return;

            // Moves focus off a disabled node, or onto the first selectable row when nothing is
            // focused, so elem below refers to a usable cell.
            CheckFocusedCell();
            var elem = XView.FocusedElement;

            if (elem == null || elem.HostControl == null)
                return;

            var currentNode = (NodePresenter)elem.GetParentOfType(typeof(NodePresenter));
            var currentIndex = currentNode.GetColumnIndexByContent(elem);

            // Enter acts like Down only on a leaf with MoveDownByEnter on; on a node with children
            // it falls through to the expand toggle at the end.
            var isEnterArrowDown = e.KeyCode == Keys.Return && !currentNode.Node.HasChildren
                && _treeModel.MoveDownByEnter;

            if (e.KeyCode == Keys.Down || isEnterArrowDown)
            {
                NodePresenter node = _treePresenter.GetNextSelectableNode(currentNode);
                // canMoveDown forces the reached row to become the single selection even when
                // focus and selection are not synchronized.
                SetSelectionByKey(node, currentNode, currentIndex, prev: false, canMoveDown: isEnterArrowDown);
                e.Handled = true;
            }

            if (e.KeyCode == Keys.Up)
            {
                NodePresenter node = _treePresenter.GetPrevSelectableNode(currentNode);
                // When the returned row is the current one, SetSelectionByKey moves focus up to
                // the column header of the same column instead of selecting.
                SetSelectionByKey(node, currentNode, currentIndex, true);
                e.Handled = true;
            }

            if (e.KeyCode == Keys.Next)
            {
                // Page, Home and End set the anchor before the jump, so a Shift jump selects the
                // whole range from the starting row through the range branch of SetSelectionByKey.
                if (_firstShiftedNode == null && IsShiftPressed)
                    _firstShiftedNode = currentNode;
                NodePresenter node = _treePresenter.GetSelectableNodeOnNextPage(currentNode);
                SetSelectionByKey(node, currentNode, currentIndex);
                e.Handled = true;
            }

            if (e.KeyCode == Keys.Prior)
            {
                if (_firstShiftedNode == null && IsShiftPressed)
                    _firstShiftedNode = currentNode;
                NodePresenter node = _treePresenter.GetSelectableNodeOnPrevPage(currentNode);
                SetSelectionByKey(node, currentNode, currentIndex, true);
                e.Handled = true;
            }

            // Left in left-to-right and Right in right-to-left both step towards the first column;
            // MoveFocusCellToLeft handles stepping past the first visible column by collapsing or
            // moving to another row.
            if ((e.KeyCode == Keys.Left && !_treePresenter.RightToLeft) ||
                (e.KeyCode == Keys.Right && _treePresenter.RightToLeft))
            {
                currentIndex--;
                MoveFocusCellToLeft(currentNode, currentIndex);
                e.Handled = true;
            }

            // The first Home press goes to the first visible column of the current row; a press
            // while already in that column jumps to the first selectable row, keeping the column.
            if (e.KeyCode == Keys.Home)
            {
                var firstIndex = _treePresenter.GetFirstVisibleColumn();

                if (currentIndex == firstIndex)
                {
                    if (_firstShiftedNode == null && IsShiftPressed)
                        _firstShiftedNode = currentNode;
                    NodePresenter node = _treePresenter.GetFirstSelectableNode();
                    SetSelectionByKey(node, currentNode, currentIndex, true);
                }
                else
                    MoveFocusCellToLeft(currentNode, firstIndex);

                    e.Handled = true;
            }
            // Right (mirrored in right-to-left) and Tab step one column further; past the last
            // column MoveFocusCellToRight expands the node or enters its first child.
            if ((e.KeyCode == Keys.Right && !_treePresenter.RightToLeft) ||
              (e.KeyCode == Keys.Left && _treePresenter.RightToLeft ||
              e.KeyCode == Keys.Tab))
            {
                currentIndex++;
                MoveFocusCellToRight(currentNode, currentIndex);
                e.Handled = true;
            }
            // End mirrors Home: first to the last visible column, then to the last selectable row.
            if (e.KeyCode == Keys.End)
            {
                var lastIndex = _treePresenter.GetLastVisibleColumn();
                if (currentIndex == lastIndex)
                {
                    if (_firstShiftedNode == null && IsShiftPressed)
                        _firstShiftedNode = currentNode;
                    NodePresenter node = _treePresenter.GetLastSelectableNode();
                    SetSelectionByKey(node, currentNode, currentIndex);
                }
                else
                    MoveFocusCellToRight(currentNode, lastIndex);

                e.Handled = true;
            }

            // Space toggles the node's check state only when check boxes are shown.
            if (e.KeyCode == Keys.Space && _treeModel.CheckBoxes)
            {
                currentNode.Node.Checked = !currentNode.Node.Checked;
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Return && currentNode.Node != null && currentNode.Node.HasChildren)
            {
                currentNode.Node.Expanded = !currentNode.Node.Expanded;
                e.Handled = true;
            }
            // Checked again after the moves, because focus may have landed on a disabled node or
            // been cleared.
            CheckFocusedCell();
        }

        /// <summary>
        /// With editing allowed and a mode other than EditProgrammatically, a left double-click on
        /// a cell starts editing and skips the expand toggle; otherwise a left double-click on a
        /// cell toggles expansion of a node with children.
        /// </summary>
        public void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _treeModel.AllowEditing && _treeModel.EditMode != C1TreeViewEditMode.EditProgrammatically)
            {
                var node = XView.HitTest(e.Location);
                if (node is NodeCellPresenter)
                {
                    ((NodeCellPresenter)node).BeginEdit();
                    return;
                }
            }
            if (e.Button == MouseButtons.Left)
            {
                var node = XView.HitTest(e.Location);
                if (node is NodeCellPresenter)
                {
                    var view = (NodePresenter)node.GetParentOfType(typeof(NodePresenter));
                    if (view.Node.HasChildren)
                        view.Node.Expanded = !view.Node.Expanded;
                    return;
                }
            }
        }

        /// <summary>
        /// A press on a resizable column border only starts a resize and draws the size line; any
        /// other press goes to the hit element and the presenter, then handles focus, selection,
        /// drag setup, the header check box and glyphs.
        /// </summary>
        public void OnMouseDown(MouseEventArgs e)
        {
            _columnSelectedIndex = GetColumnIndexByLocation(e.Location);
            if (CanChangeColumnSize(_columnSelectedIndex))
            {
                _treePresenter.DrawSizeLine(e.Location.X);
                _columnSelected = true;
                return;
            }
            var mouseDowndElement = XView.HitTest(e.Location);
            if (mouseDowndElement != null)
                mouseDowndElement.OnMouseDown(e);
            _treePresenter.OnMouseDown(e);
            if (mouseDowndElement is NodeCellPresenter || mouseDowndElement is CheckBoxElement)
            {
                // Presses on an ExpandButtonElement take no part in focus, selection or drag setup
                // here.
                if (!(mouseDowndElement is ExpandButtonElement))
                {
                    var node = (NodePresenter)mouseDowndElement.GetParentOfType(typeof(NodePresenter));

                    // A press on a disabled node stops after the element and presenter have seen
                    // it: no focus, selection or drag.
                    if (!node.Node.Enabled)
                        return;

                    if (mouseDowndElement is NodeCellPresenter)
                        ((NodeCellPresenter)mouseDowndElement).SetFocus(_treePresenter.ScrollOnMouseClick);

                    if (mouseDowndElement is CheckBoxElement)
                    {

                        // A check box press puts focus on the node's ExpandContentNode and starts
                        // selection there.
                        node.ExpandContentNode.SetFocus(_treePresenter.ScrollOnMouseClick);
                        node.ExpandContentNode.BeginSelection();

                    }
                    // A right press selects only when RightClickSelect is on, and only single
                    // presses count, so the second press of a double-click does not change
                    // selection.
                    bool IsRightButtonSelection = _treeModel.RightClickSelect && e.Button == MouseButtons.Right;
                    if ((e.Button == MouseButtons.Left || IsRightButtonSelection) && e.Clicks == 1)
                    {
                        // An unselected row is selected at once; for a row already selected the
                        // change is deferred to mouse-up through _afterSelected.
                        if (!node.Node.Selected)
                        {
                            SetSelectionByMouse(node);
                        }
                        else
                        {
                            _afterSelected = true;
                        }
                    }

                    // The drag is only prepared here; OnMouseMove decides when the pointer has
                    // moved far enough to start it, and OnMouseUp cancels it.
                    if (XView.AllowDrop || _treeModel.EnableDragDrop)
                    {
                        if (_treeModel.SelectedNodes.Length != 0)
                            _dragService.DragInit(e.Location, _treeModel.SelectedNodes);
                    }
                }
            }
            // A press on the header check box focuses that column header when header selection is
            // allowed.
            if (mouseDowndElement is ColumnCheckBoxElement && _treeModel.CanSelectHeader)
            {
                var columnPresenter = (ColumnPresenter)mouseDowndElement.GetParentOfType(typeof(ColumnPresenter));
                columnPresenter?.SetFocus(_treePresenter.ScrollOnMouseClick);
            }
            // Only the Advanced glyph opens the expressions form, for that glyph's column.
            if (mouseDowndElement is GlyphElement)
            {
                var element = (GlyphElement)mouseDowndElement;
                if (element.Type == GlyphElement.GlyphType.Advanced)
                    _treeModel.Expressions.OpenForm(element.Column);
            }
        }

        public void OnMouseUp(MouseEventArgs e)
        {
            // Any pending drag is cancelled first, so a press and release without enough movement
            // never starts one.
            _dragService.DragCancel();
            var mouseElement = XView.HitTest(e.Location);
            if (mouseElement != null)
            {
                ColumnPresenter columnPresenter = mouseElement.GetParentOfType(typeof(ColumnPresenter)) as ColumnPresenter;
                // The header click event is raised only when the element under the pointer reports
                // IsPressed.
                if (columnPresenter != null && mouseElement.IsPressed)
                    _treeModel.RaiseColumnHeaderMouseClick(new C1TreeViewColumnMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta, columnPresenter.Index));

            }
            
             // Finishes a resize: x is the release point relative to the header's left edge.
             // Left-to-right: header at X=100 released at X=160 gives width 60; a release left of
             // the header gives 5. Right-to-left the left edge is the moving border: width 80 with
             // x=20 gives 60, and x greater than the width gives 5.
             if(_columnSelected)
            {
                Rectangle headerRect = XView.GetBounds(_treePresenter.Columns[_columnSelectedIndex]);
                int x = e.X - headerRect.X;
                if (_treePresenter.RightToLeft)
                {
                    if (_treeModel.Columns[_columnSelectedIndex].Width - x < 0)
                        _treeModel.Columns[_columnSelectedIndex].Width = 5;
                    else
                        _treeModel.Columns[_columnSelectedIndex].Width -= x;
                }
                else if (x < 0)
                    _treeModel.Columns[_columnSelectedIndex].Width = 5;
                else
                    _treeModel.Columns[_columnSelectedIndex].Width = x;
                // Ends the resize and hides the size line with -1; returning here skips the
                // deferred selection.
                _columnSelected = false;
                _treePresenter.DrawSizeLine(-1);
                return;
            }

            // Applies the selection deferred at mouse-down, only if the release is still over a
            // node cell or check box and not on an expand button.
            if (_afterSelected)
            {
                var node = XView.HitTest(e.Location);
                if (node is NodeCellPresenter || node is CheckBoxElement)
                {
                    if (!(node is ExpandButtonElement))
                    {
                        var view = (NodePresenter)node.GetParentOfType(typeof(NodePresenter));

                        if (node is CheckBoxElement)
                            view.ExpandContentNode.BeginSelection();

                        if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                        {
                            if (e.Clicks == 1)
                            {
                                SetSelectionByMouse(view);
                            }
                        }
                    }
                }
                _afterSelected = false;
            }
            _treePresenter.OnMouseUp(e);
        }

        /// <summary>
        /// Records every cursor except the resize cursor, so the one shown before a border hover
        /// can be restored.
        /// </summary>
        public void OnCursorChanged(EventArgs e)
        {
            if(XView.Cursor != Cursors.SizeWE)
                _lastCursor = XView.Cursor;
        }
        /// <summary>
        /// Once DragService reports that the pointer has moved far enough, ItemDrag is raised when
        /// the host allows drop and a real drag starts when EnableDragDrop is on; DoDragDrop does
        /// not return until the drag ends, and the drag is then cancelled so the next move does not
        /// start another.
        /// </summary>
        public void OnMouseMove(MouseEventArgs e)
        {
            if (_dragService.IsCanDragItem(e.Location))
            {
                if (XView.AllowDrop)
                    _treeModel.OnItemDrag(new C1TreeViewItemDragEventArgs { DraggedData = _dragService.GetDraggedData(), Node = _dragService.DraggedNodes[0], Nodes = _dragService.DraggedNodes });
                if (_treeModel.EnableDragDrop)
                {
                    DragDropEffects effect = _dragService.GetDragEffect();
                    XView.DoDragDrop(_dragService.GetDraggedData(), effect);
                }
                _dragService.DragCancel();
            }
            else
            {
                // Without a drag, the resize cursor is shown over a resizable border and the saved
                // cursor is restored elsewhere, except while a resize is in progress, when only
                // the size line follows the pointer.
                int columnIndex = GetColumnIndexByLocation(e.Location);
                if (CanChangeColumnSize(columnIndex))
                {
                    if (XView.Cursor != Cursors.SizeWE)
                    {
                        _lastCursor = XView.Cursor;
                        XView.Cursor = Cursors.SizeWE;
                    }  
                }
                
                else if(XView.Cursor != _lastCursor && !_columnSelected)
                    XView.Cursor = _lastCursor;
                if (_columnSelected)
                {
                    _treePresenter.DrawSizeLine(e.Location.X);
                }
            }
        }

        /// <summary>
        /// IsItemDraging tells the presenter a drag is over the view; the effect is set here only
        /// when EnableDragDrop is on.
        /// </summary>
        public void OnDragEnter(DragEventArgs drgevent)
        {
            _treePresenter.IsItemDraging = true;
            if (_treeModel.EnableDragDrop)
                drgevent.Effect = _dragService.GetDragEffect();
        }
        public void OnDragLeave(EventArgs e)
        {
            _treePresenter.IsItemDraging = false;
            _treePresenter.ResetDragStyle();

        }
        /// <summary>
        /// Works out where the drop lands: Inner by default on a node, After or Before near its
        /// edges, with Before checked last so it wins. The position goes into the data object
        /// before any move, and None is stored when no node is under the point.
        /// </summary>
        public void OnDragDrop(DragEventArgs drgevent)
        {
            _treePresenter.IsItemDraging = false;
            _treePresenter.ResetDragStyle();
            var position = DragDropPosition.None;

            Point location = XView.PointToClient(new Point(drgevent.X,drgevent.Y));

            var node = _treePresenter.GetNodeAtPoint(location);
            NodePresenter nodepres = null;

            if (node != null)
            {
                nodepres = _treePresenter.Find(node);
                Rectangle rc = XView.GetBounds(nodepres);
                position = DragDropPosition.Inner;
                if (DragService.IsDragAfter(rc, location))
                    position = DragDropPosition.After;
                if (DragService.IsDragBefore(rc, location))
                    position = DragDropPosition.Before;
            }
            drgevent.Data.SetData(typeof(DragDropPosition), position);
            var lastCanDragNode = _treePresenter.GetLastVisibleNode();
            // Empty space means below the last visible node, or a tree with no nodes; if there is
            // no visible node the lifted comparison with null is false.
            var isEmptySpace = lastCanDragNode?.Bounds.Bottom < location.Y ||
                _treeModel.Nodes.Count == 0;

            // Only a C1TreeNode[] payload is moved; any other payload returns with nothing
            // changed.
            if (_treeModel.EnableDragDrop && (node != null || isEmptySpace))
            {
                var nodes1 = (C1TreeNode[])drgevent.Data.GetData(typeof(C1TreeNode[]));
                if (nodes1 == null)
                    return;
                // BeginUpdate and EndUpdate bracket the batch of removals and inserts.
                _treeModel.BeginUpdate();
                if (nodes1.Length != 0 && node != null)
                    nodepres.SetFocusedCell(0);
                foreach (C1TreeNode node1 in nodes1)
                {
                    // A dragged node equal to the drop target is skipped, so a node is never
                    // inserted relative to itself.
                    if (node != node1)
                    {
                        node1.ParentCollection.Remove(node1);
                        if (node != null)
                        {
                            // The target index is read after the dragged node was removed, because
                            // removal can shift it: a target at index 3 with a dragged sibling at
                            // index 1 is at 2 afterwards, and Before inserts at 2.
                            int index = node.ParentCollection.IndexOf(node);
                            switch (position)
                            {
                                case DragDropPosition.After:

                                    int count = node.ParentCollection.Count;
                                    if (count < index + 1)
                                        node.ParentCollection.Insert(count, node1);
                                    else
                                        node.ParentCollection.Insert(index + 1, node1);
                                    break;
                                case DragDropPosition.Before:
                                    node.ParentCollection.Insert(index, node1);
                                    break;
                                case DragDropPosition.Inner:
                                    node.Nodes.Add(node1);
                                    break;

                            }
                        }
                        else
                            _treeModel.Nodes.Add(node1);

                        // CheckSelectedMode decides whether each moved node stays selected.
                        if (!_treeModel.CheckSelectedMode(node1))
                            node1.Selected = false;
                        else
                            node1.Selected = true;
                    }
                }
                _treeModel.EndUpdate();

                // Focus goes to the first cell of the last dropped node after EndUpdate, when its
                // presenter can be found.
                if (nodes1.Length != 0)
                    _treePresenter.Find(nodes1.Last())?.SetFocusedCell(0);
            }
        }
        /// <summary>
        /// Updates the drop effect and drop indicators while the pointer moves. The point is
        /// converted to client coordinates and shifted by the scroll position; rows are then
        /// matched by height only (X forced to 0), and the last matching row wins. A row without an
        /// expand button gives no node.
        /// </summary>
        public void OnDragOver(DragEventArgs drgevent)
        {
            drgevent.Effect = _dragService.GetDragEffect();

            Point tempPoint = new Point(drgevent.X, drgevent.Y);

            Point location = XView.PointToClient(tempPoint);
            location.Offset(-XView.ScrollPosition.X, -XView.ScrollPosition.Y);
            Element elem = XView.HitTest(location);

            Rectangle enterNodeBounds = Rectangle.Empty;
            C1TreeNode enterItem = null;
            NodePresenter enterNode = null;
            foreach (TreeRow row1 in _treePresenter.Rows)
            {
                Rectangle rect1 = row1.Bounds;
                rect1.X = 0;
                if (rect1.Contains(location))
                {
                    enterNodeBounds = rect1;
                    enterItem = row1.ExpandButton?.Node;
                    if(enterItem != null)
                        enterNode = (NodePresenter)row1;

                }
            }

            var draggedNodes = (C1TreeNode[])drgevent.Data.GetData(typeof(C1TreeNode[]));
            // Hovering an expand button expands that node, unless it is one of the dragged nodes
            // or related to one by IsParent, in which case the effect becomes None.
            if (elem is ExpandButtonElement)
            {
                var enterButton = (ExpandButtonElement)elem;
                if (draggedNodes != null)
                    foreach (var node in draggedNodes)
                        if (node.IsParent(enterButton.Node) || node == enterButton.Node || enterButton.Node.IsParent(node))
                        {
                            drgevent.Effect = DragDropEffects.None;
                            return;
                        }
                enterButton.Expand();
            }

            // Auto-scroll near the edges: within 3 px of the bottom, ScrollPosition shifts by 3
            // px, or 9 px within 2 px of the edge; at the top, measured from the scroll origin, it
            // shifts the other way with a 1 px threshold for the faster step.
            if (enterNodeBounds != Rectangle.Empty && enterItem != null)
            {
                Rectangle clientRect = XView.ClientRectangle;
                clientRect.Offset(-XView.ScrollPosition.X, -XView.ScrollPosition.Y);
                if (location.Y >= clientRect.Bottom - 3)
                {
                    Point sp1 = XView.ScrollPosition;
                    int delta = 3;
                    if(clientRect.Bottom - location.Y <= 2)
                        delta *= 3;
                    sp1.Offset(0, -delta);
                        XView.ScrollPosition = sp1;
                }
                var top = clientRect.Top + _treePresenter.GetScrollOrigin().Y;
                if (location.Y <= top + 3)
                {
                    int delta = 3;
                    if (location.Y - top <= 1)
                        delta *= 3;
                    Point sp1 = XView.ScrollPosition;
                    sp1.Offset(0, delta);
                        XView.ScrollPosition = sp1;
                }
                // Clears the previous row's indicators before the new one is drawn.
                _treePresenter.ResetDragStyle();

                // A drop is refused when the hovered node is itself dragged or is related to a
                // dragged node by IsParent.
                if (draggedNodes != null)
                    foreach (C1TreeNode node1 in draggedNodes)
                        if (node1 == enterItem || enterItem.IsParent(node1) || draggedNodes.Contains(enterItem))
                        {
                            drgevent.Effect = DragDropEffects.None;
                            return;
                        }
                // Same zones as OnDragDrop: a before line, an after line, or a hot row for an
                // inner drop.
                if (DragService.IsDragBefore(enterNodeBounds, location))
                {
                    enterNode.DrawBeforeDragLine = true;
                    enterNode.Invalidate();

                }
                else if (DragService.IsDragAfter(enterNodeBounds, location))
                {
                    enterNode.DrawAfterDragLine = true;
                    enterNode.Invalidate();
                }
                else
                {
                    enterNode.IsHot = true;
                    enterNode.Invalidate();
                }
            }
            else if (_treeModel.Nodes.Count == 0)
            {
                drgevent.Effect = _dragService.GetDragEffect();
            }            
            else
            {
               if (_treePresenter.GetLastVisibleNode().Bounds.Bottom < location.Y)
                    drgevent.Effect = _dragService.GetDragEffect();
                else
                    drgevent.Effect = DragDropEffects.None;

            }
        }

        /// <summary>
        /// Rows[0] is the header row, so Down goes to Rows[1] or the next selectable row, keeping
        /// the header's column. Left and Right move header focus and stop at the first and last
        /// column; Space toggles the header check box when it is shown.
        /// </summary>
        void KeyDownByColumnHeader(Keys keyCode)
        {
            int columnIndex = GetColumnIndex(XView.FocusedElement);

            if (keyCode == Keys.Down && _treePresenter.Rows.Count > 1)
            {
                NodePresenter node = (NodePresenter)_treePresenter.Rows[1];

                if (_treePresenter.NodeCanBeSelected(node))
                {
                    node.SetFocusedCell(columnIndex);
                }
                else
                {
                    NodePresenter newNode = _treePresenter.GetNextSelectableNode(node);
                    if (node != newNode)
                        newNode.SetFocusedCell(columnIndex);
                }
            }

            if (keyCode == Keys.Left)
            {
                columnIndex--;
                if (columnIndex >= 0)
                    _treePresenter.SetFocusedColumnHeader(columnIndex);
            }
            if (keyCode == Keys.Right)
            {
                columnIndex++;
                if (columnIndex < _treePresenter.Columns.Count)
                    _treePresenter.SetFocusedColumnHeader(columnIndex);
            }
            if (keyCode == Keys.Space && _treeModel.HeaderCheckBox.Visible)
            {
                _treeModel.HeaderCheckBox.Checked = !_treeModel.HeaderCheckBox.Checked;
            }
        }
        bool IsColumnHeader(Element elem)
        {
            if (elem == null)
                return false;
            return (ColumnPresenter)elem.GetParentOfType(typeof(ColumnPresenter)) != null;
        }
        int GetColumnIndex(Element elem)
        {
            // Expects elem to be inside a column header; callers check this with IsColumnHeader
            // first.
            return ((ColumnPresenter)elem.GetParentOfType(typeof(ColumnPresenter))).Index;
        }
        /// <summary>
        /// Past the last column: a collapsed node with children expands and focus stays, while an
        /// expanded one moves focus to its first child's first cell. Example with 3 columns: Right
        /// from column 2 expands, and a second Right enters the first child. A leaf past the last
        /// column keeps focus where it is.
        /// </summary>
        void MoveFocusCellToRight(NodePresenter node, int currentIndex)
        {
            var nodePresenter = node.Node;

            if (currentIndex >= _treePresenter.Columns.Count)
            {
                if (!node.IsExpanded && nodePresenter.HasChildren)
                {
                    nodePresenter.Expand(false);
                    return;
                }
                var firstChild = nodePresenter.Nodes.FirstOrDefault();
                if (firstChild != null)
                {
                    _treePresenter.Find(firstChild).SetFocusedCell(0);
                    return;
                }
            }
            else
                node.SetFocusedCell(currentIndex);
        }

        /// <summary>
        /// Before the first visible column an expanded node collapses; otherwise focus moves to the
        /// last column of the presenter found for node.Parent.Parent, when that is not null. Inside
        /// the range, focus simply moves to the given column.
        /// </summary>
        void MoveFocusCellToLeft(NodePresenter nodeView, int currentIndex)
        {
            var node = nodeView.Node;
            var firstIndex = _treePresenter.GetFirstVisibleColumn();

            if (currentIndex < firstIndex)
            {
                if (nodeView.IsExpanded && node.HasChildren)
                    node.Collapse(false);
                else if (node.Parent.Parent != null)
                    _treePresenter.Find(node.Parent.Parent).SetFocusedCell(_treePresenter.Columns.Count - 1);
            }
            else
                nodeView.SetFocusedCell(currentIndex);
        }
        /// <summary>
        /// Makes sure focus is on a usable cell: focus on a disabled node's element is cleared, and
        /// when nothing is focused while the control has focus, focus goes to the first cell of the
        /// first selectable row below the header.
        /// </summary>
        public void CheckFocusedCell()
        {          
            var elem = XView.FocusedElement;

            if (elem != null)
            {
                var nodeView = elem.GetParentOfType(typeof(NodePresenter));

                if (nodeView != null && nodeView.HostControl != null && !((NodePresenter)nodeView).Node.Enabled)
                    XView.Focus(null);
            }

            elem = XView.FocusedElement;

            if(elem == null && _treePresenter.Rows.Count > 1 && _treeModel.Columns.Count > 0 && XView.ContainsFocus)
            {
                NodePresenter node = (NodePresenter)_treePresenter.Rows[1];//focus not on column header
                if (_treePresenter.NodeCanBeSelected(node))
                {
                    node.SetFocusedCell(0);
                }
                else
                {
                    NodePresenter newNode = _treePresenter.GetNextSelectableNode(node);
                    if (node != newNode)
                        newNode.SetFocusedCell(0);
                }
            }
        }

        /// <summary>
        /// Focus moves first, then selection follows the modifiers, all inside one multi-selection
        /// bracket. Shift with no anchor selects the current and new rows. Shift onto an already
        /// selected row deselects the row being left, shrinking the range. Otherwise Shift selects
        /// from the anchor to the new row, in the direction given by row order. Without Shift the
        /// new row becomes the only selection, unless Ctrl is held or focus is not synchronized
        /// with selection, in which case only a repaint happens.
        /// </summary>
        void SetSelectionByKey(NodePresenter node, NodePresenter currentNode, int columnIndex, bool prev = false, bool canMoveDown = false)
        {
            _treeModel.BeginMultiSelection();
            if (prev && currentNode == node)
            {
                _treePresenter.SetFocusedColumnHeader(columnIndex);
                _treeModel.EndMultiSelection();
                return;
            }

            node.SetFocusedCell(columnIndex);
            if (IsShiftPressed)
            {
                if (_firstShiftedNode == null)
                    SetFirstShiftSelected(currentNode, node);
                else if (node.Node.Selected && node != currentNode)
                {
                    currentNode.SetSelected(false);
                }
                else
                {
                    var first = _treePresenter.Rows.IndexOf(_firstShiftedNode);
                    var second = _treePresenter.Rows.IndexOf(node);
                    // prev is reused to hold the range direction: true when the anchor lies below
                    // the new row.
                    prev = first > second;
                    if (prev)
                    {
                        var selectedRange = _treePresenter.GetPrevSelectableRangeNodes(_firstShiftedNode, node);
                        SetSelectedRangeNodes(selectedRange);
                    }

                    else
                    {
                        var selectedRange = _treePresenter.GetNextSelectableRangeNodes(_firstShiftedNode, node);
                        SetSelectedRangeNodes(selectedRange);
                    }
                }
            }
            else if ((Control.ModifierKeys != Keys.Control && _treeModel.IsFocusSynchronizedWithSelection) || canMoveDown)
            {
                SetControlSelected(node);
            }
            else
            {
                _treePresenter.Invalidate();
            }
            _treeModel.EndMultiSelection();
        }

        /// <summary>
        /// Shift extends a range from the anchor to the clicked row, with direction taken from
        /// their vertical bounds; nothing happens under Shift when selection mode is None. Because
        /// &amp;&amp; binds tighter than ||, every click toggles the row when SelectionModifier is
        /// None, while Ctrl toggles only in Ctrl mode; any other click leaves just the clicked node
        /// selected. Toggle and single clicks make the clicked row the new anchor.
        /// </summary>
        void SetSelectionByMouse(NodePresenter node)
        {
            if (Control.ModifierKeys == Keys.Shift)
            {
                if (IsShiftPressed)
                {
                    _treeModel.BeginMultiSelection();

                    if (_firstShiftedNode == null)
                        _firstShiftedNode = node;
                    List<NodePresenter> selectedRange = null;

                    var bounds = node.GetBounds(_treePresenter);

                    var firstBounds = _firstShiftedNode.GetBounds(_treePresenter);
                    if (firstBounds.Y > bounds.Y)
                        selectedRange = _treePresenter.GetPrevSelectableRangeNodes(_firstShiftedNode, node);
                    else
                        selectedRange = _treePresenter.GetNextSelectableRangeNodes(_firstShiftedNode, node);
                    SetSelectedRangeNodes(selectedRange);

                    _treeModel.EndMultiSelection();
                }
            }
            else if (Control.ModifierKeys == Keys.Control && _treeModel.SelectionModifier == SelectionModifier.Ctrl || _treeModel.SelectionModifier == SelectionModifier.None)
            {
                _treeModel.BeginMultiSelection();
                node.InvertSelected();
                _treeModel.EndMultiSelection();
                _firstShiftedNode = node;
            }
            else
            {
                _treeModel.ClearSelectedNodes(node.Node);
                _firstShiftedNode = node;
            }
        }
        /// <summary>
        /// A column can be resized only if it is not the last column, the model allows resizing,
        /// and the column is not AutoWidth.
        /// </summary>
        bool CanChangeColumnSize(int columnIndex)
        {
            if (columnIndex != -1 && _treeModel.Columns.Count - 1 != columnIndex && _treeModel.AllowUserToResizeColumns)
                if (_treeModel.Columns[columnIndex].AutoWidth)
                    return false;
                else
                    return true;
            else
                return false;
        }
        /// <summary>
        /// Returns the first visible column whose border zone holds the point: 2 px on each side of
        /// the right edge (left edge in right-to-left), limited to the header row height. Example:
        /// header at X=100, width 80 matches X 179 to 181. Otherwise -1.
        /// </summary>
        int GetColumnIndexByLocation(Point mouseLocation)
        {
            int space = 2;
            for (int i = 0; i < _treePresenter.Columns.Count; i++)
            {
                if (_treePresenter.Columns[i].Visible)
                {
                    Rectangle headerRect = XView.GetBounds(_treePresenter.Columns[i]);
                    int k = _treePresenter.RightToLeft? 0 : headerRect.Width;
                    if (headerRect.X + k - space < mouseLocation.X && mouseLocation.X < headerRect.X + k + space)
                    {
                        if (_treePresenter.Rows[0].Height > mouseLocation.Y)
                            return i;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Sets the anchor and leaves only the anchor and the new row selected; every other
        /// selected node is cleared first.
        /// </summary>
        void SetFirstShiftSelected(NodePresenter firstShiftedNode, NodePresenter newNode)
        {
            _treeModel.BeginMultiSelection();
            _firstShiftedNode = firstShiftedNode;
            foreach (C1TreeNode node in _treeModel.SelectedNodes)
            {
                if (!node.Equals(newNode.Node) && !node.Equals(firstShiftedNode.Node))
                    node.Selected = false;
            }

            if (!firstShiftedNode.Node.Selected)
                firstShiftedNode.SetSelected(true);
            if (!newNode.Node.Selected)
                newNode.SetSelected(true);
            _treeModel.EndMultiSelection();
        }
        void SetSelectedRangeNodes(List<NodePresenter> selectedRange)
        {
            // Clears nodes outside the range first, then selects the range, so the model ends with
            // exactly the range selected. Afterwards the anchor moves to the first node in the
            // list that ended up selected.
            _treeModel.BeginMultiSelection();
            //set selected nods which are not in the list first!
            foreach (C1TreeNode node in _treeModel.SelectedNodes)
            {
                var contains = false;
                foreach (NodePresenter pNode in selectedRange)
                {
                    if (node.Equals(pNode.Node))
                    {
                        contains = true;
                        break;
                    }
                }
                if (!contains)
                    node.Selected = false;
            }

            foreach (NodePresenter pNode in selectedRange)
                pNode.SetSelected(true);
            _treeModel.EndMultiSelection();
            if (selectedRange.Any(x => x.Node.Selected == true))
                _firstShiftedNode = selectedRange.First(x => x.Node.Selected == true);
        }
        /// <summary>
        /// Leaves only this node selected and drops the anchor, so the next Shift selection starts
        /// from the current row.
        /// </summary>
        void SetControlSelected(NodePresenter newNode)
        {
            _treeModel.ClearSelectedNodes(newNode.Node);
            _firstShiftedNode = null;
        }

        /// <summary>
        /// Returns true when the key started editing in the focused cell: Enter for EditOnEnter, F2
        /// for EditOnF2, any key the cell accepts for EditOnKeystroke, and either of the last two
        /// for EditOnKeystrokeOrF2. Other modes and keys return false.
        /// </summary>
        bool CheckEditMode(KeyEventArgs e)
        {
            if (!_treeModel.AllowEditing)
                return false;

            if (XView.FocusedElement == null)
                return false;

            var editCell = (NodeCellPresenter)XView.FocusedElement.GetParentOfType(typeof(NodeCellPresenter));
            switch (_treeModel.EditMode)
            {
                case C1TreeViewEditMode.EditOnEnter:
                    if (e.KeyCode == Keys.Return)
                    {
                        editCell.BeginEdit();

                        return true;
                    }
                    break;
                case C1TreeViewEditMode.EditOnF2:
                    if (e.KeyCode == Keys.F2)
                    {
                        editCell.BeginEdit();
                        return true;
                    }
                    break;
                case C1TreeViewEditMode.EditOnKeystroke:
                    if (editCell.IsInputKey(e.KeyCode))
                    {
                        editCell.BeginEdit();
                        return true;
                    }
                    break;
                case C1TreeViewEditMode.EditOnKeystrokeOrF2:
                    if (editCell.IsInputKey(e.KeyCode) || e.KeyCode == Keys.F2)
                    {
                        editCell.BeginEdit();
                        return true;
                    }
                    break;
            }
            return false;

        }
    }
}

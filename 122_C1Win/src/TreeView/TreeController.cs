/*
 * Turns keyboard, mouse and drag-and-drop input on the tree's host control into focus moves,
 * selection changes, expand and collapse, cell editing, column resizing and node moves. The host
 * calls the public On* methods. Each finds the focused or hit-tested element on the XView, walks
 * up to its NodePresenter or ColumnPresenter, and then calls TreePresenter for navigation and
 * TreeModel for state changes. Some state lives across calls: _firstShiftedNode anchors Shift
 * range selection, the resize fields carry a column resize from mouse down through mouse up, and
 * _afterSelected defers reselection to mouse up. The constructor subscribes to model events and
 * Dispose unsubscribes them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using C1.Framework;

namespace C1.Win.TreeView
{
    internal class TreeController : IDisposable
    {
        /// <summary>
        /// Set on mouse down over a node that is already selected. Selection is then applied on
        /// mouse up instead, so drag initialization on the same mouse down still sees the whole
        /// current selection.
        /// </summary>
        private bool _afterSelected = false;
        private TreeModel _treeModel;
        private TreePresenter _treePresenter;
        private DragService _dragService;
        /// <summary>
        /// Cursor to restore when the pointer leaves a column-resize edge. It never holds SizeWE,
        /// because both places that write it skip that cursor.
        /// </summary>
        private Cursor _lastCursor = Cursors.Arrow;
        /// <summary>
        /// Anchor row for Shift range selection. Null means the next Shift move or Shift click
        /// starts a new range from the current row.
        /// </summary>
        private NodePresenter _firstShiftedNode;
        /// <summary>
        /// True from a mouse down on a resizable header edge until the matching mouse up; while it
        /// is true, mouse moves redraw the size line.
        /// </summary>
        private bool _columnSelected = false;
        /// <summary>
        /// Column whose edge was grabbed. It is recomputed on every mouse down and is -1 when the
        /// pointer is not on any column edge.
        /// </summary>
        private int _columnSelectedIndex = -1;

#region Constructor
        /// <summary>
        /// Subscribes to model change and selection events so the Shift anchor can be kept valid;
        /// Dispose must be called to detach these handlers again.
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
#endregion

#region Events Handlers
        /// <summary>
        /// Keeps _firstShiftedNode in step with the tree. Removing the anchor node, a reset or a
        /// clear drops the anchor, and an added node that is already selected becomes the new
        /// anchor.
        /// </summary>
        private void TreeModel_TreeChanged(object sender, C1TreeViewChangedEventArgs e)
        {
            switch (e.Action)
            {
                case C1TreeViewChangedAction.RemovedNode:
                    if (_firstShiftedNode != null && e.Node == _firstShiftedNode.Node)
                    {
                        _firstShiftedNode = null;
                    }
                    break;
                case C1TreeViewChangedAction.AddedNode:
                    if (e.Node.Selected)
                    {
                        _firstShiftedNode = _treePresenter.Find(e.Node);
                    }
                    break;
                case C1TreeViewChangedAction.Reset:
                case C1TreeViewChangedAction.ClearedNode:
                    _firstShiftedNode = null;
                    break;
            }
        }

        /// <summary>
        /// Drops the anchor when the anchor node becomes deselected or disabled, so a later Shift
        /// range never starts from a row that cannot be selected.
        /// </summary>
        private void TreeModel_SelectionChanged(object sender, C1TreeViewEventArgs e)
        {
            if (_firstShiftedNode != null && _firstShiftedNode.Node == e.Node)
            {
                if (!e.Node.Selected || !e.Node.Enabled)
                {
                    _firstShiftedNode = null;
                }
            }
        }
#endregion

#region Methods
        /// <summary>
        /// The presenter's host control is cast directly; the cast throws if the host is not an
        /// XView.
        /// </summary>
        private XView XView
        {
            get
            {
                return (XView)_treePresenter.HostControl;
            }
        }

        /// <summary>
        /// Compares ModifierKeys for equality, so Shift combined with Ctrl or Alt counts as not
        /// pressed. It is also false when the selection mode is None, which turns Shift moves into
        /// plain moves.
        /// </summary>
        private bool IsShiftPressed
        {
            get
            {
                return Control.ModifierKeys == Keys.Shift && _treeModel.SelectionMode != C1TreeViewSelectionMode.None;
            }
        }

        /// <summary>
        /// Only Tab is claimed as an input key, and only when the focus is in a node row that still
        /// has a column to its right or has child nodes. OnKeyDown's Tab handling then has a place
        /// to move to; otherwise Tab is left to normal form focus navigation. Example: with 3
        /// columns and focus in column 1, 1 + 1 &lt; 3 gives true; in column 2 of a leaf it gives
        /// false.
        /// </summary>
        public bool IsInputKey(Keys keyData)
        {

            if (keyData == Keys.Tab)
            {
                // Validates the focus first, so a focus left on a disabled node is cleared or
                // replaced before the decision is made.
                CheckFocusedCell();
                Element focusedElement = XView.FocusedElement;
                if (focusedElement == null)
                {
                    return false;
                }

                NodePresenter focusedNodePresenter = (NodePresenter)focusedElement.GetParentOfType(typeof(NodePresenter));
                if (focusedNodePresenter == null)
                {
                    return false;
                }

                if(focusedNodePresenter.GetColumnIndexByContent(focusedElement) + 1 <  _treePresenter.Columns.Count 
                    || focusedNodePresenter.Node.HasChildren)
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Order matters here: keys on a focused column header are handled first, then keys that
        /// start cell editing, and only then navigation. The navigation blocks are separate if
        /// statements, each setting Handled, and CheckFocusedCell runs again at the end to repair
        /// the focus after any move.
        /// </summary>
        public void OnKeyDown(KeyEventArgs e)
        {

            if (e.Handled)
            {
                return; 
            }

            // With focus on a selectable column header, the keys are handled by
            // KeyDownByColumnHeader and no node navigation happens.
            if (IsColumnHeader(XView.FocusedElement) && _treeModel.CanSelectHeader)
            {
                KeyDownByColumnHeader(e.KeyCode);
                return;
            }

            // If the key starts editing of the focused cell, editing consumes it.
            if (CheckEditMode(e))
            {
                return;
            }
            
            CheckFocusedCell();

            Element elem = XView.FocusedElement;
            // An element no longer attached to a host control is ignored.
            if (elem == null || elem?.HostControl == null)
            {
                return;
            }
            // After the header check, the focused element is treated as a part of a node row; its
            // column index drives all horizontal moves below.
            NodePresenter currentNode = (NodePresenter)elem.GetParentOfType(typeof(NodePresenter));

            int currentIndex = currentNode.GetColumnIndexByContent(elem);

            // Enter on a leaf behaves like Down when MoveDownByEnter is set. Enter on a node with
            // children instead toggles its expansion in the ENTER block below.
            bool moveDownByEnter = e.KeyCode == Keys.Enter
                                && !currentNode.Node.HasChildren
                                && _treeModel.MoveDownByEnter;

            // DOWN
            if (e.KeyCode == Keys.Down || moveDownByEnter)
            {
                // canMoveDown makes SetSelectionByKey select the target row even when Ctrl is held
                // or focus is not synchronized with selection.
                NodePresenter nextNode = _treePresenter.GetNextSelectableNode(currentNode);

                SetSelectionByKey(nextNode, currentNode, currentIndex, canMoveDown: moveDownByEnter);
                e.Handled = true;
            }

            // UP
            if (e.KeyCode == Keys.Up)
            {
                // When there is no earlier selectable row, the presenter returns currentNode
                // itself; with prev set, SetSelectionByKey then moves the focus up to the column
                // header.
                NodePresenter prevNode = _treePresenter.GetPrevSelectableNode(currentNode);

                SetSelectionByKey(prevNode, currentNode, currentIndex, prev: true);
                e.Handled = true;
            }

            // PAGE DOWN
            if (e.KeyCode == Keys.PageDown)
            {
                // The anchor is set before a page jump. SetSelectionByKey then takes its range
                // branch and selects every row in between, instead of only the two end rows as a
                // first Shift+Down would.
                if (_firstShiftedNode == null && IsShiftPressed)
                {
                    _firstShiftedNode = currentNode;
                }

                NodePresenter lastOnPageNode = _treePresenter.GetSelectableNodeOnNextPage(currentNode);
                SetSelectionByKey(lastOnPageNode, currentNode, currentIndex);
                e.Handled = true;
            }
            // PAGE UP
            if (e.KeyCode == Keys.PageUp)
            {
                if (_firstShiftedNode == null && IsShiftPressed)
                {
                    _firstShiftedNode = currentNode;
                }

                NodePresenter lastOnPageNode = _treePresenter.GetSelectableNodeOnPrevPage(currentNode);
                SetSelectionByKey(lastOnPageNode, currentNode, currentIndex, prev: true);
                e.Handled = true;
            }

            // LEFT
            if ((e.KeyCode == Keys.Left && !_treePresenter.RightToLeft)
               || (e.KeyCode == Keys.Right && _treePresenter.RightToLeft))
            {
                // Left in left-to-right layout, Right in right-to-left layout. Stepping past the
                // first visible column collapses an expanded node or moves to another row; see
                // MoveFocusCellToLeft.
                currentIndex--;
                MoveFocusCellToLeft(currentNode, currentIndex);
                e.Handled = true;
            }

            // HOME
            if (e.KeyCode == Keys.Home)
            {
                // Home works in two stages. If the focus is not yet on the first visible column,
                // it only moves there; once it is, Home jumps to the first selectable row,
                // extending the Shift range if Shift is held. Example: focus in column 2 goes to
                // column 0 first, and a second Home goes to the top row.
                int firstVisibleIndex_ = _treePresenter.GetFirstVisibleColumn();
                if (currentIndex == firstVisibleIndex_)
                {
                    if (_firstShiftedNode == null && IsShiftPressed)
                    {
                        _firstShiftedNode = currentNode;
                    }

                    NodePresenter firstNode = _treePresenter.GetFirstSelectableNode();
                    SetSelectionByKey(firstNode, currentNode, currentIndex, prev: true);
                }
                else
                {
                    MoveFocusCellToLeft(currentNode, firstVisibleIndex_);
                }

                e.Handled = true;
            }

            // RIGHT
            if ((e.KeyCode == Keys.Right && !_treePresenter.RightToLeft)
               || (e.KeyCode == Keys.Left && _treePresenter.RightToLeft)
               || e.KeyCode == Keys.Tab)
            {
                // Tab moves the same way as Right. Stepping past the last column expands a
                // collapsed parent or enters its first child.
                currentIndex++;
                MoveFocusCellToRight(currentNode, currentIndex);
                e.Handled = true;
            }

            // END
            if (e.KeyCode == Keys.End)
            {
                // End mirrors Home: first the last visible column, then the last selectable row.
                int lastVisibleIndex = _treePresenter.GetLastVisibleColumn();
                if (currentIndex == lastVisibleIndex)
                {
                    if (_firstShiftedNode == null && IsShiftPressed)
                    {
                        _firstShiftedNode = currentNode;
                    }

                    NodePresenter lastNode = _treePresenter.GetLastSelectableNode();
                    SetSelectionByKey(lastNode, currentNode, currentIndex);
                }
                else
                {
                    MoveFocusCellToRight(currentNode, lastVisibleIndex);

                }
                e.Handled = true;
            }

            // SPACE
            if (e.KeyCode == Keys.Space && _treeModel.CheckBoxes)
            {
                currentNode.Node.Checked = !currentNode.Node.Checked;
                e.Handled = true;
            }

            // ENTER
            if (e.KeyCode == Keys.Enter && currentNode.Node != null && currentNode.Node.HasChildren)
            {
                currentNode.Node.Expanded = !currentNode.Node.Expanded;
                e.Handled = true;
            }

            // Re-validates the focus after whatever changed above: a focus on a disabled node is
            // cleared, and an empty focus moves to the first selectable row.
            CheckFocusedCell();
        }

        /// <summary>
        /// A left double click on a cell begins editing when editing is allowed and the edit mode
        /// is not programmatic. Otherwise, or when the hit element is not a cell, a double click on
        /// a node cell toggles the expansion of a node that has children.
        /// </summary>
        public void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (_treeModel.AllowEditing && _treeModel.EditMode != C1TreeViewEditMode.EditProgrammatically)
                {
                    Element elem_ = XView.HitTest(e.Location);
                    if (elem_ is NodeCellPresenter cell)
                    {
                        cell.BeginEdit();
                        return;
                    }
                }
            }
            if (e.Button == MouseButtons.Left)
            {
                Element elem_ = XView.HitTest(e.Location);
                if (elem_ is NodeCellPresenter n)
                {
                    NodePresenter node = (NodePresenter)n.GetParentOfType(typeof(NodePresenter));
                    if (node.Node.HasChildren)
                    {                           // Expand nodes with mouse double click
                        node.Node.Expanded = !node.Node.Expanded;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// A mouse down on a resizable header edge starts a column resize and returns at once. The
        /// hit element, the presenter and drag initialization then never see this press.
        /// </summary>
        public void OnMouseDown(MouseEventArgs e)
        {
            _columnSelectedIndex = GetColumnIndexByLocation(e.Location);

            if (CanChangeColumnSize(_columnSelectedIndex))
            {
                _treePresenter.DrawSizeLine(e.Location.X);
                _columnSelected = true;
                return; // not create drag initialization
            }

            // The hit element gets the mouse down first, then the presenter, before any focus or
            // selection change made here.
            Element elem = XView.HitTest(e.Location);
            if (elem != null)
            {
                elem.OnMouseDown(e);
            }

            _treePresenter.OnMouseDown(e);

            // Only clicks on node cells and check boxes lead to focus, selection and drag
            // initialization, and expand buttons are excluded from all three.
            if (elem is NodeCellPresenter || elem is CheckBoxElement)
            {
                if (!(elem is ExpandButtonElement))
                {

                    NodePresenter node = (NodePresenter)elem.GetParentOfType(typeof(NodePresenter));
                    // Clicks on disabled nodes change neither focus nor selection, and start no
                    // drag.
                    if (!node.Node.Enabled)
                    {
                        return;
                    }
                    if (elem is NodeCellPresenter)
                    {
                        ((NodeCellPresenter)elem).SetFocus(_treePresenter.ScrollOnMouseClick);
                    }
                    // A click on a check box moves the focus to the node's expand-content cell and
                    // begins selection there.
                    if (elem is CheckBoxElement)
                    {
                        node.ExpandContentNode.SetFocus(_treePresenter.ScrollOnMouseClick);
                        node.ExpandContentNode.BeginSelection();
                    }

                    // The right button selects only when RightClickSelect is set. Clicks == 1
                    // keeps the second press of a double click from changing the selection again.
                    bool m0ve_check = _treeModel.RightClickSelect && e.Button == MouseButtons.Right;
                    if (e.Button == MouseButtons.Left || m0ve_check) // if one click and node not selected then select node
                        if (e.Clicks == 1)
                        {
                            if (!node.Node.Selected)
                            {
                                SetSelectionByMouse(node);
                            }
                            else // after mouse click we recognize on which cell we were clicked
                            {
                                // An already selected node keeps the current selection for now;
                                // OnMouseUp applies the click once it is clear that no drag began.
                                _afterSelected = true;
                            }
                        }

                    // Records the press point and the selected nodes; OnMouseMove starts the
                    // actual drag once the drag service reports that dragging can begin.
                    if (XView.AllowDrop
                        || _treeModel.EnableDragDrop)
                    {
                        if(_treeModel.SelectedNodes.Length > 0)
                            _dragService.DragInit(e.Location, _treeModel.SelectedNodes);
                    }
                }
            }
            // A click on the header check box moves the focus to its column header.
            if (elem is ColumnCheckBoxElement && _treeModel.CanSelectHeader)
            {
                ColumnPresenter column = (ColumnPresenter)elem.GetParentOfType(typeof(ColumnPresenter));
                column?.SetFocus(_treePresenter.ScrollOnMouseClick);
            }

            // A click on a filter glyph opens the filter form for that glyph's column.
            if (elem is GlyphElement)
            {
                GlyphElement glyphElement = (GlyphElement)elem;
                if (glyphElement.Type == GlyphType.Filter)
                {
                    _treeModel.Expressions.OpenForm(glyphElement.Column);
                }
            }
        }

        /// <summary>
        /// Cancels any pending drag initialization first, so a press and release without a drag
        /// never starts one later.
        /// </summary>
        public void OnMouseUp(MouseEventArgs e)
        {
            _dragService.DragCancel();

            Element elem = XView.HitTest(e.Location);

            if (elem != null)
            {
                ColumnPresenter columnPresenter = elem.GetParentOfType(typeof(ColumnPresenter)) as ColumnPresenter;
                // The header mouse-click event is raised only when the element under the release
                // point reports that it is pressed.
                if (columnPresenter != null && elem.IsPressed)
                {
                    _treeModel.RaiseColumnHeaderMouseClick(new C1TreeViewColumnMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta, columnPresenter.Index));
                }
            }

            // Finishes a resize. old_w is the release X minus the column's left bound, which in
            // left-to-right layout is the new width. Example: bounds X = 100 and release at X =
            // 180 give width 80, and a release left of the column gives the minimum of 5. In
            // right-to-left layout the offset is subtracted instead: width 120 with an offset of
            // 30 gives 90, and a negative result gives 5.
            if (_columnSelected)
            {
                Rectangle bounds_ = XView.GetBounds(_treePresenter.Columns[_columnSelectedIndex]);

                int old_w = e.X - bounds_.X;

                if (_treePresenter.RightToLeft)
                {
                    if (_treeModel.Columns[_columnSelectedIndex].Width - old_w < 0)
                    {
                        _treeModel.Columns[_columnSelectedIndex].Width = 5;
                    }
                    else
                    {
                        _treeModel.Columns[_columnSelectedIndex].Width -= old_w;
                    }
                }
                else if (old_w < 0)
                {
                    _treeModel.Columns[_columnSelectedIndex].Width = 5;
                }
                else
                {
                    _treeModel.Columns[_columnSelectedIndex].Width = old_w;
                }

                // Ends the resize state and returns, so neither the deferred selection nor the
                // presenter's mouse up runs for this release.
                _columnSelected = false;
                _treePresenter.DrawSizeLine(-1);
                return;
            }

            // Applies the selection deferred from mouse down. The element is hit-tested again at
            // the release point, so the node under the pointer at release is the one that gets
            // selected.
            if (_afterSelected)
            {
                Element clickedElem = XView.HitTest(e.Location);
                if (clickedElem is NodeCellPresenter || clickedElem is CheckBoxElement)
                {
                    if (!(clickedElem is ExpandButtonElement))
                    {
                        NodePresenter node = (NodePresenter)clickedElem.GetParentOfType(typeof(NodePresenter));
                        if (clickedElem is CheckBoxElement)
                        {
                            node.ExpandContentNode.BeginSelection();
                        }

                        if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                            if (e.Clicks == 1)
                                SetSelectionByMouse(node);
                    }
                }

                // The flag is cleared whatever lies under the pointer, so a deferred selection
                // never carries over to a later click.
                _afterSelected = false;
            }
            _treePresenter.OnMouseUp(e);
        }

        /// <summary>
        /// Remembers cursors that others set, so leaving a resize edge restores that cursor rather
        /// than an outdated one.
        /// </summary>
        public void OnCursorChanged(EventArgs e)
        {
            if (XView.Cursor != Cursors.SizeWE)
                _lastCursor = XView.Cursor;
        }

        /// <summary>
        /// When the drag service reports that a drag can begin, ItemDrag is raised if the view
        /// accepts drops, and a drag operation is started if EnableDragDrop is set. The drag state
        /// is then cancelled, so the next move does not start a drag again.
        /// </summary>
        public void OnMouseMove(MouseEventArgs e)
        {
            if (_dragService.IsCanDragItem(e.Location))
            {

                if (XView.AllowDrop)
                {
                    // Node is the first of the nodes captured by DragInit, and Nodes holds all of
                    // them.
                    _treeModel.OnItemDrag(
                        new C1TreeViewItemDragEventArgs()
                        {
                            DraggedData = _dragService.GetDraggedData(),
                            Node = _dragService.DraggedNodes[0],
                            Nodes = _dragService.DraggedNodes
                        });
                }

                if (_treeModel.EnableDragDrop)
                {
                    DragDropEffects effect = _dragService.GetDragEffect();
                    XView.DoDragDrop(_dragService.GetDraggedData(), effect);
                }

                _dragService.DragCancel();
                return;
            }

            // Without a drag, the cursor gives resize feedback: SizeWE over a resizable header
            // edge, and the remembered cursor elsewhere, except while a resize is in progress.
            int index = GetColumnIndexByLocation(e.Location);
            if (CanChangeColumnSize(index))
            {
                if (XView.Cursor != Cursors.SizeWE)
                {
                    _lastCursor = XView.Cursor;
                    XView.Cursor = Cursors.SizeWE;
                }
            }
            else
            {
                if (XView.Cursor != _lastCursor && !_columnSelected)
                    XView.Cursor = _lastCursor;
            }

            // During a resize, the size line follows the pointer until OnMouseUp applies the
            // width.
            if (_columnSelected)
            {
                _treePresenter.DrawSizeLine(e.Location.X);
            }
        }

        /// <summary>
        /// Marks the presenter as dragging; the effect is set only when the tree supports its own
        /// drag and drop.
        /// </summary>
        public void OnDragEnter(DragEventArgs drgevent)
        {
            _treePresenter.IsItemDraging = true;
            if (_treeModel.EnableDragDrop)
            {
                drgevent.Effect = _dragService.GetDragEffect();
            }
        }

        public void OnDragLeave(EventArgs e)
        {
            _treePresenter.IsItemDraging = false;
            _treePresenter.ResetDragStyle();
        }

        /// <summary>
        /// Works out where the drop lands relative to the row under the point: Inner by default,
        /// then After or Before from the row bounds, with Before checked last so it wins if both
        /// tests match. This position is stored in the drag data under the DragDropPosition type.
        /// Dragged C1TreeNode arrays are then moved only when EnableDragDrop is set.
        /// </summary>
        public void OnDragDrop(DragEventArgs drgevent)
        {

            _treePresenter.IsItemDraging = false;
            _treePresenter.ResetDragStyle();

            DragDropPosition dragDropPosition = DragDropPosition.None;


            Point pt = XView.PointToClient(new Point(drgevent.X, drgevent.Y));

            C1TreeNode targetNode = _treePresenter.GetNodeAtPoint(pt);
            NodePresenter targetPresenter = null;

            if (targetNode != null)
            {
                targetPresenter = _treePresenter.Find(targetNode);
                Rectangle rect = XView.GetBounds(targetPresenter);

                dragDropPosition = DragDropPosition.Inner;
                if (DragService.IsDragAfter(rect, pt))
                {
                    dragDropPosition = DragDropPosition.After;
                }
                if (DragService.IsDragBefore(rect, pt))
                {
                    dragDropPosition = DragDropPosition.Before;
                }
            }

            drgevent.Data.SetData(typeof(DragDropPosition), dragDropPosition);

            NodePresenter lastVisibleNode = _treePresenter.GetLastVisibleNode();

            int? visibleTreeBottom = lastVisibleNode?.Bounds.Bottom;
            int bottom = pt.Y;
            // A drop counts as landing in empty space when it is below the last visible row or the
            // tree has no nodes. If no row is visible, visibleTreeBottom is null and the lifted
            // comparison yields false.
            bool dropInEmptyRectangle = visibleTreeBottom < bottom || _treeModel.Nodes.Count == 0;
            if (_treeModel.EnableDragDrop && (targetNode != null || dropInEmptyRectangle))
            {
                // Only a C1TreeNode[] payload is moved; any other data returns here, before
                // BeginUpdate, so the update pair stays balanced.
                C1TreeNode[] nodes = (C1TreeNode[])drgevent.Data.GetData(typeof(C1TreeNode[]));

                if (nodes == null)
                    return;

                // All removals and inserts run inside one update, and focus on the last moved node
                // is set after EndUpdate.
                _treeModel.BeginUpdate();


                if (nodes.Length > 0 && targetNode != null)
                {
                    targetPresenter.SetFocusedCell(0);
                }

                foreach (C1TreeNode node in nodes)
                {
                    // A node dropped onto itself is skipped. Every other node is removed from its
                    // current collection first, so the target index is looked up after that
                    // removal.
                    if (targetNode != node)
                    {
                        node.ParentCollection.Remove(node);


                        if (targetNode != null)
                        {
                            int index = targetNode.ParentCollection.IndexOf(targetNode);
                            switch (dragDropPosition)
                            {

                                case DragDropPosition.After:
                                    // After inserts at index + 1, or at the end when that is
                                    // beyond the count. Example: a target at index 3 of 4 siblings
                                    // inserts at 4, appending the node.
                                    int count = targetNode.ParentCollection.Count;
                                    if (count < index + 1)
                                    {
                                        targetNode.ParentCollection.Insert(count, node);
                                    }
                                    else
                                    {
                                        targetNode.ParentCollection.Insert(index + 1, node);
                                    }
                                    break;
                                case DragDropPosition.Before:
                                    targetNode.ParentCollection.Insert(index, node);
                                    break;
                                case DragDropPosition.Inner:
                                    targetNode.Nodes.Add(node);
                                    break;
                            }
                        }
                        else
                        {
                            // A drop into empty space appends the node as a root node.
                            _treeModel.Nodes.Add(node);
                        }

                        // The moved node's selection is set from CheckSelectedMode, so nodes the
                        // current mode does not allow to be selected end up deselected.
                        if (!_treeModel.CheckSelectedMode(node))
                        {
                            node.Selected = false;
                        }
                        else
                        {
                            node.Selected = true;
                        }
                    }
                }

                _treeModel.EndUpdate();


                // Focuses the first cell of the last dragged node once the update has ended; ?.
                // skips this when no presenter is found for it.
                if (nodes.Length > 0)
                    _treePresenter.Find(nodes.Last())?.SetFocusedCell(0);
            }
        }

        /// <summary>
        /// Gives live drop feedback. The drop point is converted to client coordinates and shifted
        /// by the scroll position. The matching row is found by Y alone, and the last matching row
        /// wins. The method then auto-scrolls near the edges and draws a before or after line, or a
        /// hot row, using the same tests OnDragDrop uses.
        /// </summary>
        public void OnDragOver(DragEventArgs drgevent)
        {
            drgevent.Effect = _dragService.GetDragEffect();

            Point pt1 = new Point(drgevent.X, drgevent.Y);
            Point clientPoint = XView.PointToClient(pt1);

            clientPoint.Offset(-XView.ScrollPosition.X, -XView.ScrollPosition.Y);
            var elem = XView.HitTest(clientPoint);

            Rectangle rect = Rectangle.Empty;
            C1TreeNode parentNode = null;
            NodePresenter nodePresenter = null;

            foreach (TreeRow row in _treePresenter.Rows)
            {
                Rectangle r = row.Bounds;
                r.X = 0; // ignore X coordinate of this row for hit test
                if (r.Contains(clientPoint))
                {
                    rect = r;
                    // Only rows with an expand button yield a target node; rows without one leave
                    // parentNode null, and the point is then judged by the empty-area branch
                    // below.
                    parentNode = row.ExpandButton?.Node;
                    if (parentNode != null)
                    {
                        nodePresenter = (NodePresenter)row;
                    }
                }
            }

            C1TreeNode[] nodes = (C1TreeNode[])drgevent.Data.GetData(typeof(C1TreeNode[]));

            // Hovering over an expand button expands that node unless a dragged node is that node
            // or is linked to it by IsParent in either direction; in that case the drop is
            // refused.
            if (elem is ExpandButtonElement expandButtonElement)
            {
                if (nodes != null)
                {
                    foreach (C1TreeNode node in nodes)
                    {
                        if (node.IsParent(expandButtonElement.Node) || node == expandButtonElement.Node || expandButtonElement.Node.IsParent(node))
                        {
                            drgevent.Effect = DragDropEffects.None;
                            return;
                        }
                    }
                }
                expandButtonElement.Expand();
            }

            // Auto-scroll near the bottom: within 3 px of the client bottom it scrolls by 3, and
            // within 2 px by 9. Example: with a bottom of 400, Y = 397 scrolls 3 and Y = 398
            // scrolls 9. The top edge works the same way from the scroll origin, with 9 px within
            // 1 px of it.
            if (rect != Rectangle.Empty && parentNode != null)
            {
                Rectangle clRct = XView.ClientRectangle;
                clRct.Offset(-XView.ScrollPosition.X, -XView.ScrollPosition.Y);
                if (clientPoint.Y >= clRct.Bottom - 3)
                {
                    var scroll = XView.ScrollPosition;
                    int correction = 3;
                    if (clRct.Bottom - clientPoint.Y <= 2)
                    {
                        correction *= 3;
                    }
                    scroll.Offset(0, -correction);
                    XView.ScrollPosition = scroll;
                }

                int startOfScroll = clRct.Top + _treePresenter.GetScrollOrigin().Y;
                if (clientPoint.Y <= startOfScroll + 3)
                {
                    int correction = 3;
                    if (clientPoint.Y - startOfScroll <= 1)
                    {
                        correction *= 3;
                    }
                    var scroll = XView.ScrollPosition;
                    scroll.Offset(0, correction);
                    XView.ScrollPosition = scroll;
                }

                // Clears earlier drop indicators before the checks below draw new ones.
                _treePresenter.ResetDragStyle();

                if (nodes != null)
                {
                    foreach (C1TreeNode node in nodes)
                    {
                        // Refuses dropping a node onto itself, onto a node IsParent links it to,
                        // or onto any of the dragged nodes.
                        if (node == parentNode || parentNode.IsParent(node) || nodes.Contains(parentNode))
                        {
                            drgevent.Effect = DragDropEffects.None;
                            return;
                        }
                    }
                }

                // Before is tested before After, matching OnDragDrop, where Before also wins, so
                // the line shown matches where the node will land.
                if (DragService.IsDragBefore(rect, clientPoint))
                {
                    nodePresenter.DrawBeforeDragLine = true;
                    nodePresenter.Invalidate();
                    return;
                }

                if (DragService.IsDragAfter(rect, clientPoint))
                {
                    nodePresenter.DrawAfterDragLine = true;
                    nodePresenter.Invalidate();
                    return;
                }

                nodePresenter.IsHot = true;
                nodePresenter.Invalidate();

            }
            else
            {
                // Outside any node row, the drop is allowed only on an empty tree or below the
                // last visible row, matching dropInEmptyRectangle in OnDragDrop.
                if (_treeModel.Nodes.Count == 0)
                {
                    drgevent.Effect = _dragService.GetDragEffect();
                    return;
                }

                Rectangle rctt = _treePresenter.GetLastVisibleNode().Bounds;
                if (rctt.Bottom < clientPoint.Y)
                {
                    drgevent.Effect = _dragService.GetDragEffect();
                    return;
                }

                drgevent.Effect = DragDropEffects.None;
                return;
            }

        }
#endregion
#region Key Down
        /// <summary>
        /// Keys on a focused column header. Down moves the focus to the same column of Rows[1], or
        /// to the next selectable row when that one cannot be selected. Left and Right move between
        /// headers and stop at both ends. Space toggles the header check box when it is visible.
        /// </summary>
        private void KeyDownByColumnHeader(Keys keyCode)
        {
            int index = GetColumnIndex(XView.FocusedElement);
            if (keyCode == Keys.Down && _treePresenter.Rows.Count > 1)
            {
                NodePresenter firstRow = (NodePresenter)_treePresenter.Rows[1];
                if (_treePresenter.NodeCanBeSelected(firstRow))
                {
                    firstRow.SetFocusedCell(index);
                }
                else
                {
                    NodePresenter nextNode = _treePresenter.GetNextSelectableNode(firstRow);
                    // The presenter returns the row it was given when no later row is selectable,
                    // so the focus stays on the header.
                    if (firstRow != nextNode)
                    {
                        nextNode.SetFocusedCell(index);
                    }
                }
            }

            if (keyCode == Keys.Left)
            {
                index--;
                if (index >= 0)
                {
                    _treePresenter.SetFocusedColumnHeader(index);
                }
            }

            if (keyCode == Keys.Right)
            {
                index++;
                if (index < _treePresenter.Columns.Count)
                {
                    _treePresenter.SetFocusedColumnHeader(index);
                }
            }

            if (keyCode == Keys.Space && _treeModel.HeaderCheckBox.Visible)
            {
                _treeModel.HeaderCheckBox.Checked = !_treeModel.HeaderCheckBox.Checked;
            }
        }
        private bool IsColumnHeader(Element elem)
        {
            if (elem == null)
                return false;
            return elem.GetParentOfType(typeof(ColumnPresenter)) is ColumnPresenter;
        }

        /// <summary>
        /// Casts without a null check; it is only called after IsColumnHeader has confirmed a
        /// ColumnPresenter ancestor.
        /// </summary>
        private int GetColumnIndex(Element elem)
        {
            return ((ColumnPresenter)elem.GetParentOfType(typeof(ColumnPresenter))).Index;
        }

        /// <summary>
        /// Stepping past the last column works in two steps. A collapsed node with children is
        /// expanded and keeps the focus; an expanded node passes the focus to the first cell of its
        /// first child. A leaf at its last column does nothing.
        /// </summary>
        private void MoveFocusCellToRight(NodePresenter node, int currentIndex)
        {
            C1TreeNode currentTreeNode = node.Node;
            if (currentIndex >= _treePresenter.Columns.Count)
            {
                if (!node.IsExpanded && currentTreeNode.HasChildren)
                {
                    currentTreeNode.Expand(false);
                    return;
                }

                C1TreeNode firstNode = currentTreeNode.Nodes.FirstOrDefault();
                if (firstNode != null)
                {
                    NodePresenter firstNodeView = _treePresenter.Find(firstNode);
                    firstNodeView.SetFocusedCell(0);
                }
            }
            else
            {
                node.SetFocusedCell(currentIndex);
            }

        }

        /// <summary>
        /// Stepping before the first visible column works in two steps. An expanded node with
        /// children is collapsed and keeps the focus; otherwise the focus goes to the last column
        /// of currentTreeNode.Parent.Parent when that is not null, and nothing happens when it is
        /// null. Example: column 0 minus 1 gives -1, which is below the first visible index 0.
        /// </summary>
        private void MoveFocusCellToLeft(NodePresenter nodeView, int currentIndex)
        {
            C1TreeNode currentTreeNode = nodeView.Node;

            int firstVisibleIndex = _treePresenter.GetFirstVisibleColumn();

            if (currentIndex < firstVisibleIndex)
            {

                if (nodeView.IsExpanded && currentTreeNode.HasChildren)
                {
                    currentTreeNode.Collapse(false);
                    return;
                }

                if (currentTreeNode.Parent.Parent != null)
                {
                    NodePresenter parentNodeView = _treePresenter.Find(currentTreeNode.Parent.Parent);
                    parentNodeView.SetFocusedCell(_treePresenter.Columns.Count - 1);
                    return;
                }
            }
            else
            {
                nodeView.SetFocusedCell(currentIndex);
            }

        }


        /// <summary>
        /// Repairs the focus in two steps: a focus inside a disabled node is cleared. Then, if
        /// nothing is focused while the control holds focus and at least one row follows Rows[0],
        /// the first selectable row gets focus in column 0.
        /// </summary>
        public void CheckFocusedCell()
        {
            Element elem = XView.FocusedElement;

            if (elem != null)
            {
                Element node = elem.GetParentOfType(typeof(NodePresenter));
                if (node != null
                    && node.HostControl != null
                    && !((NodePresenter)node).Node.Enabled)
                    XView.Focus(null);
            }

            elem = XView.FocusedElement;

            if (elem == null && _treePresenter.Rows.Count > 1
                && _treeModel.Columns.Count > 0 && XView.ContainsFocus)
            {
                NodePresenter firstRow = (NodePresenter)_treePresenter.Rows[1];
                if (_treePresenter.NodeCanBeSelected(firstRow))
                {
                    firstRow.SetFocusedCell(0);
                }
                else
                {
                    NodePresenter nextNode = _treePresenter.GetNextSelectableNode(firstRow);
                    if (firstRow != nextNode)
                    {
                        nextNode.SetFocusedCell(0);
                    }
                }

            }

        }

        /// <summary>
        /// Moves the focus to the target row and updates the selection inside one multi-selection
        /// batch. Shift extends or shrinks the range from the anchor; without Shift, the target
        /// becomes the only selection when focus is synchronized with selection and Ctrl is not
        /// held, or when moving by Enter.
        /// </summary>
        private void SetSelectionByKey(NodePresenter node, NodePresenter currentNode, int columnIndex, bool prev = false, bool canMoveDown = false)
        {
            _treeModel.BeginMultiSelection();

            if (prev && currentNode == node)
            {
                _treePresenter.SetFocusedColumnHeader(columnIndex);
            }
            else
            {

                node.SetFocusedCell(columnIndex);

                if (IsShiftPressed) // If pressed Shift, select nodes from first shifted node to this node
                {
                    // First Shift move with no anchor: the current row becomes the anchor, both
                    // rows are selected, and every other node is deselected.
                    if (_firstShiftedNode == null)
                    {
                        SetFirstShiftSelected(currentNode, node);
                    }
                    else if (node.Node.Selected && node != currentNode)
                    {
                        currentNode.SetSelected(false);
                    }
                    else
                    {
                        // Otherwise the walk direction comes from row indices: an anchor below the
                        // target walks backwards.
                        int firstShiftedIndex = _treePresenter.Rows.IndexOf(_firstShiftedNode);
                        int nodeIndex = _treePresenter.Rows.IndexOf(node);

                        prev = firstShiftedIndex > nodeIndex; // Defining direction of walk for loop

                        if (prev)
                        {
                            List<NodePresenter> nodeRange = _treePresenter.GetPrevSelectableRangeNodes(_firstShiftedNode, node);
                            SetSelectedRangeNodes(nodeRange);
                        }
                        else
                        {
                            List<NodePresenter> nodeRange = _treePresenter.GetNextSelectableRangeNodes(_firstShiftedNode, node);
                            SetSelectedRangeNodes(nodeRange);
                        }
                    }
                }
                else
                {
                    if ((Control.ModifierKeys != Keys.Control && _treeModel.IsFocusSynchronizedWithSelection) || canMoveDown)
                    {
                        SetControlSelected(node);
                    }
                    else
                    {
                        // Only the focus moved, so the presenter is repainted to show it while the
                        // selection is left as it was.
                        _treePresenter.Invalidate();
                    }
                }
            }

            _treeModel.EndMultiSelection();
            
        }
        
        /// <summary>
        /// Shift alone selects the range from the anchor (or from this node if there is none) to
        /// the clicked node, walking in the direction given by their vertical positions. With
        /// selection mode None, a Shift click changes nothing.
        /// </summary>
        private void SetSelectionByMouse(NodePresenter node)
        {
            if (Control.ModifierKeys == Keys.Shift)
            {
                if (IsShiftPressed)
                {
                    _treeModel.BeginMultiSelection();
                    if (_firstShiftedNode == null)
                    {
                        _firstShiftedNode = node;
                    }
                    List<NodePresenter> nodeRange = null;

                    int current_rect = node.GetBounds(_treePresenter).Y;

                    if (_firstShiftedNode.GetBounds(_treePresenter).Y > current_rect)
                    {
                        nodeRange = _treePresenter.GetPrevSelectableRangeNodes(_firstShiftedNode, node);
                    }
                    else
                    {
                        nodeRange = _treePresenter.GetNextSelectableRangeNodes(_firstShiftedNode, node);
                    }

                    SetSelectedRangeNodes(nodeRange);

                    _treeModel.EndMultiSelection();
                }

                return;
            }

            // With Ctrl as the selection modifier, a Ctrl click toggles the node; with no modifier
            // required, every click toggles it. Either way the clicked node becomes the anchor.
            if ((Control.ModifierKeys == Keys.Control && _treeModel.SelectionModifier == SelectionModifier.Ctrl) || _treeModel.SelectionModifier == SelectionModifier.None)
            {
                _treeModel.BeginMultiSelection();

                node.InvertSelected();

                _treeModel.EndMultiSelection();
                _firstShiftedNode = node;

            }
            else
            {
                // Any other click selects only the clicked node and makes it the anchor.
                _treeModel.ClearSelectedNodes(node.Node);
                _firstShiftedNode = node;
            }
        }
#endregion

#region ColumnSize
        /// <summary>
        /// The last column is never resizable, and neither are AutoWidth columns; resizing also
        /// requires AllowUserToResizeColumns. An index of -1 always gives false.
        /// </summary>
        private bool CanChangeColumnSize(int columnIndex)
        {
            if (columnIndex != -1
                && _treeModel.Columns.Count - 1 != columnIndex
                && _treeModel.AllowUserToResizeColumns)
            {
                if (_treeModel.Columns[columnIndex].AutoWidth)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first visible column whose resize edge lies strictly within 2 px of the
        /// pointer, while the pointer is above the height of Rows[0]. The edge is the right bound
        /// in left-to-right layout and the left bound in right-to-left layout. Example: a column at
        /// X = 100 and 80 wide has its edge at 180, so pointer X values 179 to 181 match.
        /// </summary>
        private int GetColumnIndexByLocation(Point mouseLocation)
        {
            int delta = 2;
            for (int i = 0; i < _treePresenter.Columns.Count; i++)
            {
                if (_treePresenter.Columns[i].Visible)
                {
                    Rectangle r = XView.GetBounds(_treePresenter.Columns[i]);

                    int w = _treePresenter.RightToLeft ? 0 : r.Width;

                    if (r.X + w - delta < mouseLocation.X
                        && mouseLocation.X < r.X + w + delta
                        && _treePresenter.Rows[0].Height > mouseLocation.Y)
                    {

                        return i;
                    }
                }
            }

            return -1;
        }
#endregion

#region Selection
        /// <summary>
        /// Starts a new Shift range: sets the anchor, deselects every node except the two ends,
        /// then selects both ends if they are not selected yet.
        /// </summary>
        private void SetFirstShiftSelected(NodePresenter firstShiftedNode, NodePresenter newNode)
        {
            _treeModel.BeginMultiSelection();
            _firstShiftedNode = firstShiftedNode;

            foreach (C1TreeNode node in _treeModel.SelectedNodes!)
            {
                if (!node.Equals(newNode.Node) && !node.Equals(firstShiftedNode.Node))
                {
                    node.Selected = false;
                }
            }

            if (!firstShiftedNode.Node.Selected)
            {
                firstShiftedNode.SetSelected(true);
            }
            if (!newNode.Node.Selected)
            {
                newNode.SetSelected(true);
            }
            _treeModel.EndMultiSelection();
        }

        /// <summary>
        /// Makes the selection exactly the given range. Selected nodes outside it are deselected
        /// and every range row is selected; afterwards the anchor moves to the first range row that
        /// ended up selected.
        /// </summary>
        private void SetSelectedRangeNodes(List<NodePresenter> selectedRange)
        {
            _treeModel.BeginMultiSelection();

            foreach (C1TreeNode node in _treeModel.SelectedNodes!)
            {
                bool nodeExistInProjected = false;
                foreach (NodePresenter projectedNode in selectedRange)
                {
                    if (node.Equals(projectedNode.Node))
                    {
                        nodeExistInProjected = true;
                        break;
                    }
                }

                if (!nodeExistInProjected)
                {
                    node.Selected = false;
                }
            }

            foreach (NodePresenter pn in selectedRange)
            {
                pn.SetSelected(true);
            }

            _treeModel.EndMultiSelection();
            if (selectedRange.Any(x => x.Node.Selected))
            {
                _firstShiftedNode = selectedRange.First(x => x.Node.Selected);
            }
        }

        /// <summary>
        /// Replaces the whole selection with this node and drops the anchor, so the next Shift move
        /// starts a new range.
        /// </summary>
        private void SetControlSelected(NodePresenter newNode)
        {
            _treeModel.ClearSelectedNodes(newNode.Node);
            _firstShiftedNode = null;
        }
#endregion
#region Edit
        /// <summary>
        /// Returns true when the key started editing the focused cell, which stops OnKeyDown from
        /// also navigating. Enter, F2 or an input key starts it depending on the edit mode, and any
        /// other mode never starts editing here.
        /// </summary>
        private bool CheckEditMode(KeyEventArgs e)
        {
            if (!_treeModel.AllowEditing)
            {
                return false;
            }

            if (XView.FocusedElement == null)
            {
                return false;
            }

            NodeCellPresenter cell = (NodeCellPresenter)XView.FocusedElement.GetParentOfType(typeof(NodeCellPresenter));
            switch (_treeModel.EditMode)
            {
                case C1TreeViewEditMode.EditOnEnter:
                    if(e.KeyCode == Keys.Enter)
                    {
                        cell.BeginEdit();
                        return true;
                    }
                    break;

                case C1TreeViewEditMode.EditOnF2:
                    if(e.KeyCode == Keys.F2)
                    {
                        cell.BeginEdit();
                        return true;
                    }
                    break;

                case C1TreeViewEditMode.EditOnKeystroke:
                    if (cell.IsInputKey(e.KeyCode))
                    {
                        cell.BeginEdit();
                        return true;
                    }
                    break;
                case C1TreeViewEditMode.EditOnKeystrokeOrF2:
                    if (cell.IsInputKey(e.KeyCode) || e.KeyCode == Keys.F2 )
                    {
                        cell.BeginEdit();
                        return true;
                    }
                    break;
            }

            return false;
        }
        #endregion
    }
}

/*
 * Handles drag and drop between a grid and its group panel. Dragging a column header from the grid
 * onto the panel adds a grouping for that column's field. Dragging a group from the panel onto the
 * grid removes that group, and dropping it anywhere else moves it to the new-group marker
 * position. A drag starts when a mouse-down handler on either control sets `_propertyName`, and
 * every mouse-up clears it. The grid's mouse-down also takes a snapshot of the group descriptions,
 * which is passed to `AddGroup` on drop. The constructor subscribes the handlers and `Dispose`
 * removes the same set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Helper class that enables the drag and drop interaction
    /// between the C1FlexGrid and C1FlexGridGroupPanel controls.
    /// </summary>
    internal class GroupDragHelper : IDisposable
    {
        /// <summary>
        /// Grouping list as it stood when a qualifying header press began. It is refreshed only by
        /// that press and passed unchanged to `AddGroup` on drop.
        /// </summary>
        private IList<GroupDescription> _groupDescriptionsBeforeMouseMove;
        private C1FlexGrid _flexGrid;
        private C1FlexGridGroupPanel _flexGridGroupPanel;
        /// <summary>
        /// Field or group name being dragged. A non-empty value arms the grid's drag-cancel and
        /// marker logic, and it is reset to null on every mouse-up from either control.
        /// </summary>
        private string _propertyName;

        /// <summary>
        /// Setting this to a non-empty value from outside arms the same move and drag-cancel checks
        /// that a mouse-down would.
        /// </summary>
        internal string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }

        #region Constructors

        /// <summary>
        /// Forwards to the private panel mouse-up handler, so the remove-or-move drop, marker
        /// hiding and name reset can be triggered without a panel event.
        /// </summary>
        internal void FlexGridGroupPanelGroupMouseUp(object sender, GroupMouseEventArgs e)
        {
            this.FlexGridGroupPanel_GroupMouseUp(sender, e);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupDragHelper"/> class.
        /// </summary>
        /// <param name="flexGrid">The C1FlexGrid control.</param>
        /// <param name="flexGridGroupPanel">The C1FlexGridGroupPanel control.</param>
        public GroupDragHelper(C1FlexGrid flexGrid, C1FlexGridGroupPanel flexGridGroupPanel)
        {
            _flexGrid = flexGrid;
            _flexGridGroupPanel = flexGridGroupPanel;
            // Subscription skips a null control. Only the other control's events are then wired.
            this.AttachEventHandlers(_flexGrid, _flexGridGroupPanel);
        }

        #endregion

        #region IDisposable Membres

        public void Dispose()
        {
            // Unsubscribes every handler added by the constructor. The controls themselves are
            // left alive.
            this.DetachEventHandlers(_flexGrid, _flexGridGroupPanel);
        }

        #endregion

        #region FlexGrid Eventhandling

        /// <summary>
        /// Records a field only for a left press on a header cell inside the fixed rows and outside
        /// the fixed columns. For example, with Rows.Fixed = 1 and Cols.Fixed = 1, a hit at row 0,
        /// column 3 qualifies, while column 0 or row 1 returns early.
        /// </summary>
        private void FlexGrid_BeforeMouseDown(object sender, BeforeMouseDownEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                C1FlexGrid fg = sender as C1FlexGrid;
                if (fg != null)
                {
                    if ((e.Button & MouseButtons.Left) == 0)
                    {
                        return;
                    }

                    var mouseDownInfo = fg.HitTest(e.X, e.Y);
                    if (mouseDownInfo.Type != HitTestTypeEnum.ColumnHeader) return;
                    if (mouseDownInfo.Row >= fg.Rows.Fixed) return;
                    var columns = fg.Cols;
                    if (mouseDownInfo.Column < columns.Fixed) return;
                    // A null result leaves `_propertyName` null and skips the snapshot, so no drag
                    // is started.
                    _propertyName = ((IFlexDataGrid)fg).GetFieldNameByPos(mouseDownInfo.Row, mouseDownInfo.Column);
                    if (_propertyName == null) return;

                    // The snapshot is taken before any movement, so the later `AddGroup` works
                    // from the grouping as it was when the press happened.
                    _groupDescriptionsBeforeMouseMove = _flexGridGroupPanel.GetFlexGridGroupDescriptionsList();
                }
            }
        }

        /// <summary>
        /// While a field drag is over the panel, this cancels the grid's own column reordering, so
        /// the drop becomes a grouping instead of a column move. `DraggingColumn` below applies the
        /// same test during the drag.
        /// </summary>
        private void FlexGrid_BeforeDragColumn(object sender, DragRowColEventArgs e)
        {
            if (sender is C1FlexGrid && IsMouseOverGroupPanel() && !String.IsNullOrEmpty(_propertyName))
            {
                e.Cancel = true;
            }
        }

        private void FlexGrid_DraggingColumn(object sender, DragRowColEventArgs e)
        {
            if (sender is C1FlexGrid && IsMouseOverGroupPanel() && !String.IsNullOrEmpty(_propertyName))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Re-evaluated on every move. The marker shows only when the pointer is over the panel and
        /// `CanAddNewGroup` accepts the current list; otherwise it is hidden.
        /// </summary>
        private void FlexGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (sender is C1FlexGrid && !String.IsNullOrEmpty(_propertyName))
            {
                IList<GroupDescription> groupDescriptionList = _flexGridGroupPanel.GetFlexGridGroupDescriptionsList();

                if (IsMouseOverGroupPanel() && _flexGridGroupPanel.CanAddNewGroup(groupDescriptionList))
                {
                    _flexGridGroupPanel.SetNewGroupMarkerVisibility(true);
                }
                else
                {
                    _flexGridGroupPanel.SetNewGroupMarkerVisibility(false);
                }
            }
        }

        /// <summary>
        /// A release over the panel adds the grouping at the marker's index. The marker is hidden
        /// and the name cleared in every case, which ends the drag.
        /// </summary>
        private void FlexGrid_MouseUp(object sender, MouseEventArgs e)
        {
            if (sender is C1FlexGrid && IsMouseOverGroupPanel())
            {
                _flexGridGroupPanel.AddGroup(_propertyName, _flexGridGroupPanel.GetIndexOfNewGroup(), _groupDescriptionsBeforeMouseMove);
            }
            _flexGridGroupPanel.SetNewGroupMarkerVisibility(false);
            _propertyName = null;
        }
        #endregion

        #region FlexGridGroupPanel Eventhandling

        private void FlexGridGroupPanel_GroupMouseDown(object sender, GroupMouseEventArgs e)
        {
            // Reads the live button state from `Control.MouseButtons` rather than from the event
            // arguments.
            if (Control.MouseButtons == MouseButtons.Left)
            {
                _propertyName = e.GroupName;
            }
        }

        /// <summary>
        /// The marker is hidden while the pointer is over the grid, because a drop there removes
        /// the group. It is shown anywhere else, because a drop there moves it.
        /// </summary>
        private void FlexGridGroupPanel_GroupMouseMove(object sender, GroupMouseEventArgs e)
        {
            if (sender is C1FlexGridGroupPanel && !String.IsNullOrEmpty(_propertyName))
            {
                if (IsMouseOverFlexGrid())
                {
                    _flexGridGroupPanel.SetNewGroupMarkerVisibility(false);
                }
                else
                {
                    _flexGridGroupPanel.SetNewGroupMarkerVisibility(true);
                }
            }
        }

        /// <summary>
        /// Over the grid the group is removed; elsewhere it moves to the marker index. Both cases
        /// require a grid. Afterwards the marker is hidden and the name cleared.
        /// </summary>
        private void FlexGridGroupPanel_GroupMouseUp(object sender, GroupMouseEventArgs e)
        {
            if (_flexGrid != null)
            {
                if (IsMouseOverFlexGrid())
                {
                    _flexGridGroupPanel.RemoveGroup(_propertyName);
                }
                else
                {
                    _flexGridGroupPanel.MoveGroupToNewPosition(_propertyName, _flexGridGroupPanel.GetIndexOfNewGroup());
                }
            }
            _flexGridGroupPanel.SetNewGroupMarkerVisibility(false);
            _propertyName = null;
        }

        #endregion

        #region Helper methods

        private void AttachEventHandlers(C1FlexGrid flexGrid, C1FlexGridGroupPanel flexGridGroupPanel)
        {
            if (flexGrid != null)
            {
                flexGrid.BeforeDragColumn += FlexGrid_BeforeDragColumn;
                flexGrid.DraggingColumn += FlexGrid_DraggingColumn;
                flexGrid.BeforeMouseDown += FlexGrid_BeforeMouseDown;
                flexGrid.MouseMove += FlexGrid_MouseMove;
                flexGrid.MouseUp += FlexGrid_MouseUp;
            }

            if (flexGridGroupPanel != null)
            {
                flexGridGroupPanel.GroupMouseDown += FlexGridGroupPanel_GroupMouseDown;
                flexGridGroupPanel.GroupMouseMove += FlexGridGroupPanel_GroupMouseMove;
                flexGridGroupPanel.GroupMouseUp += FlexGridGroupPanel_GroupMouseUp;
            }
        }

        /// <summary>
        /// Mirrors `AttachEventHandlers` with the same null checks, so each subscription made is
        /// undone.
        /// </summary>
        private void DetachEventHandlers(C1FlexGrid flexGrid, C1FlexGridGroupPanel flexGridGroupPanel)
        {
            if (flexGrid != null)
            {
                flexGrid.BeforeMouseDown -= FlexGrid_BeforeMouseDown;
                flexGrid.BeforeDragColumn -= FlexGrid_BeforeDragColumn;
                flexGrid.DraggingColumn -= FlexGrid_DraggingColumn;
                flexGrid.MouseMove -= FlexGrid_MouseMove;
                flexGrid.MouseUp -= FlexGrid_MouseUp;
            }

            if (flexGridGroupPanel != null)
            {
                flexGridGroupPanel.GroupMouseDown -= FlexGridGroupPanel_GroupMouseDown;
                flexGridGroupPanel.GroupMouseMove -= FlexGridGroupPanel_GroupMouseMove;
                flexGridGroupPanel.GroupMouseUp -= FlexGridGroupPanel_GroupMouseUp;
            }
        }

        /// <summary>
        /// The panel's `Bounds` are relative to its parent, so they are converted to screen
        /// coordinates through `Parent` to match `Control.MousePosition`. A hidden or disabled
        /// panel never counts as under the mouse.
        /// </summary>
        private bool IsMouseOverGroupPanel()
        {
            Point mousePosition = Control.MousePosition;
            Rectangle flexGridGroupPanelRectangle = _flexGridGroupPanel.Parent.RectangleToScreen(_flexGridGroupPanel.Bounds);
            return (_flexGridGroupPanel.Visible && _flexGridGroupPanel.Enabled &&
                flexGridGroupPanelRectangle.Contains(mousePosition));
        }

        /// <summary>
        /// Same screen-coordinate test for the grid, including its `Visible` and `Enabled` checks.
        /// </summary>
        private bool IsMouseOverFlexGrid()
        {
            Point mousePosition = Control.MousePosition;
            Rectangle flexGridRectangle = _flexGrid.Parent.RectangleToScreen(_flexGrid.Bounds);
            return (_flexGrid.Visible && _flexGrid.Enabled &&
                flexGridRectangle.Contains(mousePosition));
        }
        #endregion
    }
}

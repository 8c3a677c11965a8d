// Members of RenvaLin that no part holds, written from their callers: the grid's undo/redo keys
// click the toolbar buttons, the child controls' mouse events reach the view's own events, the
// context menus enable what the selection allows, the definitions' changes refresh the view.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.GanttView
{
    /// <summary>
    /// The toolbar commands the grid's keyboard shortcuts click.
    /// </summary>
    internal enum CommandButton
    {
        Undo,
        Redo
    }

    /// <summary>
    /// The identifiers of the texts a bar style shows beside a bar; None shows no text.
    /// </summary>
    internal static class UniqueID
    {
        internal const int None = 0;
    }

    public partial class RenvaLin
    {
        private bool _panesSuspended;

        /// <summary>
        /// Opens an update bracket; when suspendPanes is true the grid and chart also stop
        /// redrawing until the outermost EndUpdate.
        /// </summary>
        internal void BeginUpdate(bool suspendPanes)
        {
            if (suspendPanes && !_panesSuspended)
            {
                _panesSuspended = true;
                _grid.BeginUpdate();
                _chart.BeginUpdate();
            }
            BeginUpdate();
        }

        /// <summary>
        /// The predefined style of a bar type.
        /// </summary>
        internal BarStyle GetPredefinedBarStyle(BarType barType)
        {
            return (BarStyle)Preset.GetBarStyle(barType).Clone();
        }

        /// <summary>
        /// Clicks a toolbar command when it is enabled.
        /// </summary>
        internal void ClickButton(CommandButton button)
        {
            ToolStripButton tsb = button == CommandButton.Undo ? tsbUndo : tsbRedo;
            if (tsb.Enabled)
                tsb.PerformClick();
        }

        private void Children_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // The arrow and tab keys stay with the grid and the chart (they move the cursor there).
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Tab:
                    e.IsInputKey = true;
                    break;
            }
        }

        private void chartContextMenu_Opening(object sender, CancelEventArgs e)
        {
            UpdateContextMenuItems();
        }

        /// <summary>
        /// Enables the context menu items as the toolbar buttons of the same commands are.
        /// </summary>
        private void UpdateContextMenuItems()
        {
            UpdateToolStripItemState();
            gmTaskInfo.Enabled = tsbTaskInfo.Enabled;
            gmAddTask.Enabled = tsbAddTask.Enabled;
            gmDeleteTask.Enabled = tsbDeleteTask.Enabled;
            gmAddBlankRow.Enabled = tsbAddBlankRow.Enabled;
            gmAddSummaryTask.Enabled = tsbAddSummaryTask.Enabled;
            gmMoveUp.Enabled = tsbMoveTaskUp.Enabled;
            gmMoveDown.Enabled = tsbMoveTaskDown.Enabled;
            cmTaskInfo.Enabled = tsbTaskInfo.Enabled;
        }

        private void element_MouseMove(object sender, MouseEventArgs e)
        {
            MouseEvent(OnMouseMove, sender, e);
        }

        private void element_MouseDown(object sender, MouseEventArgs e)
        {
            MouseEvent(OnMouseDown, sender, e);
        }

        private void element_MouseUp(object sender, MouseEventArgs e)
        {
            MouseEvent(OnMouseUp, sender, e);
        }

        private void element_MouseClick(object sender, MouseEventArgs e)
        {
            MouseEvent(OnMouseClick, sender, e);
        }

        private void element_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            MouseEvent(OnMouseDoubleClick, sender, e);
        }

        private void element_MouseWheel(object sender, MouseEventArgs e)
        {
            MouseEvent(OnMouseWheel, sender, e);
        }

        private void Filter_Filtered(object sender, EventArgs e)
        {
            RebindGrid(true);
        }

        private void GroupDefinition_ListChanged(object sender, EventArgs e)
        {
            RefreshTaskModel();
        }

        private void GroupDefinition_MaintainHierarchyChanged(object sender, EventArgs e)
        {
            RefreshTaskModel();
        }

        private void FilterDefinition_ShowRelatedSummaryRowsChanged(object sender, EventArgs e)
        {
            ApplyCurrentFilter();
        }
    }
}

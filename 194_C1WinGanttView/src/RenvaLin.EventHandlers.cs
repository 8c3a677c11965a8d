/*
 * Routes child-control events, toolbar and context-menu clicks, and grid and splitter events into
 * this control's own behaviour and into command objects. Mouse, key and paint events from child
 * elements are passed on to the control's own On* methods, with mouse and paint coordinates moved
 * into this control's client space. Toolbar handlers read the current grid row or selection, check
 * whether insertion is allowed, then build and execute commands (add, delete, move, split) and
 * reselect the moved tasks. Grid handlers keep the task grid and the chart in step on vertical
 * scroll position, single-row selection and row height. Internal action methods apply saved states
 * for bar styles, zoom and task edits inside BeginUpdate/EndUpdate pairs. The resolve methods
 * decide whether a constraint or project-limit conflict may go ahead, asking through a wizard form
 * when the options say to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using C1.Win.FlexGrid;
using Inner = C1.Win.FlexGrid.Util.BaseControls;
using System.Linq;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    public partial class RenvaLin : UserControl
    {
        #region Event handling chain

        /// <summary>
        /// Rebuilds the mouse arguments with the position shifted by the sender's Left and Top, so
        /// the handler gets coordinates relative to this control rather than the child. For
        /// example, a click at (5, 3) in a child placed at (100, 40) arrives as (105, 43). Senders
        /// that are not a Control are dropped without calling the handler.
        /// </summary>
        private void MouseEvent(OnMouseDelegate ev, object sender, MouseEventArgs e)
        {
            Control c = sender as Control;
            if (c != null)
            {
                MouseEventArgs arg = new MouseEventArgs(e.Button, e.Clicks, e.X + c.Left, e.Y + c.Top, e.Delta);
                ev(arg);
            }
        }

        /// <summary>
        /// Hover and key events from child elements are raised as this control's own events, so
        /// subscribers see them as coming from the control itself.
        /// </summary>
        private void element_MouseHover(object sender, EventArgs e)
        {
            OnMouseHover(e);
        }

        private void element_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        private void element_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        private void element_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        private void element_Paint(object sender, PaintEventArgs e)
        {
            // Only Control senders are handled; any other sender produces no painting here.
            Control c = sender as Control;
            if (c != null)
            {
                // The child's origin and its clip rectangle are both converted to this control's
                // client coordinates through screen coordinates. This lets OnPaint draw in control
                // coordinates while the output lands inside the child.
                Point delta = PointToClient(c.PointToScreen(new Point(0, 0)));
                Rectangle r = RectangleToClient(c.RectangleToScreen(e.ClipRectangle));

                // Shifting the Graphics by minus the child's offset makes a point drawn at control
                // coordinate (delta.X, delta.Y) appear at the child's (0, 0).
                e.Graphics.TranslateTransform(-delta.X, -delta.Y);

                PaintEventArgs args = new PaintEventArgs(e.Graphics, r);
                OnPaint(args);

                // Undoes the shift so any later drawing on the same Graphics by the child is not
                // displaced.
                e.Graphics.TranslateTransform(delta.X, delta.Y);
            }
        }

        #endregion

        #region ToolStripButtons

        private void tsbOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.DefaultExt = ".xml";
                ofd.Filter = Strings.GanttView.FileNameFilter;
                ofd.Title = Strings.GanttView.LoadFromXml;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Any exception from loading is caught and shown as a bad-XML message
                        // rather than rethrown.
                        LoadXml(ofd.FileName);
                    }
                    catch
                    {
                        MessageBox.Show(Strings.GanttView.BadXml, ofd.Title);
                    }
                    finally
                    {
                        // Because this runs in finally, the undo/redo history is cleared after
                        // both a successful and a failed load.
                        ClearUndoRedo();
                    }
                }
            }
        }

        private void cmSplitTask_Click(object sender, EventArgs e)
        {
            // Splits the task found by the last chart hit test at the hit-tested date, going
            // through a command object rather than editing the task directly.
            new SplitTaskCommand(this, _hitTestChartInfo.Task, _hitTestChartInfo.CurrentDate, 1).Execute();
        }

        private void tsbSplitTask_Click(object sender, EventArgs e)
        {
            // The split tooltip call gets no task and DateTime.MinValue before the chart starts
            // its own split operation.
            ShowSplitTaskSuperTooltip(null, DateTime.MinValue);
            _chart.SplitTask();
        }

        private void tsbSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.DefaultExt = ".xml";
                // Along with DefaultExt, this suggests a file name; the dialog appends ".xml" when
                // the user types a name without an extension.
                sfd.FileName = "ganttview";
                sfd.Filter = Strings.GanttView.FileNameFilter;
                sfd.Title = Strings.GanttView.SaveAsXml;

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    SaveXml(sfd.FileName);
                }
            }
        }

        private void tsbAddTask_Click(object sender, EventArgs e)
        {
            // New tasks go in at the grid's current row, and nothing happens when CanInsertTask
            // rejects that row.
            int row = _grid.Row;
            if (!CanInsertTask(row))
            {
                return;
            }
            Task t = CreateNewRegularTask();
            new AddTaskCommand(this, row, t).Execute();
        }

        private void tsbAddSummaryTask_Click(object sender, EventArgs e)
        {
            int row = _grid.Row;
            if (!CanInsertTask(row))
            {
                return;
            }

            RowCollection rows = _grid.Rows;
            Task rowTask = null;
            Task child = null;
            // Row 0 is handled the same way as a row outside the grid: no row task is read.
            if (row > 0 && row < rows.Count)
            {
                rowTask = rows[row].DataSource as Task;
            }
            // When the current row has no initialized task (blank, out of range or row 0), a fresh
            // regular task is created as the child. Otherwise child stays null and the command
            // gets only the new summary task.
            if (rowTask == null || !rowTask.Initialized)
            {
                child = CreateNewRegularTask();
            }
            Task summary = CreateNewSummaryTask();
            new AddSummaryTaskCommand(this, row, summary, child).Execute();
        }

        private void tsbAddBlankRow_Click(object sender, EventArgs e)
        {
            int row = _grid.Row;
            if (!CanInsertTask(row))
            {
                return;
            }
            // A blank row is added at the current row through a command, under the same insertion
            // check as the task buttons.
            new AddNewBlankRowCommand(this, row).Execute();
        }

        // collect the tasks and their children
        private void CollectDeletingTasks(IEnumerable<BaseTask> tasks, List<Task> tasksList)
        {
            // Depth-first recursion adds each task before its outline children. The Contains check
            // keeps duplicates out when a selected child is reached again through its selected
            // parent. For example, selecting parent P and its child C yields [P, C] with each task
            // once.
            foreach (BaseTask t in tasks)
            {
                // Grid rows can hold either a Task or a TaskWrapper; wrappers are unwrapped to the
                // task they carry.
                Task tt = t as Task ?? (t as TaskWrapper).WrappedTask;
                if (tt != null)
                {
                    if (!tasksList.Contains(tt))
                    {
                        tasksList.Add(tt);
                    }
                    CollectDeletingTasks(tt.OutlineChildren, tasksList);
                }
            }
        }

        private void tsbDeleteTask_Click(object sender, EventArgs e)
        {
            // The list holds the selection plus all outline descendants, in grid order with each
            // parent ahead of its children.
            List<Task> tasks = new List<Task>();

            Task[] selTasks = GetSelectedTasks();
            CollectDeletingTasks(selTasks, tasks);
            if (tasks.Count > 0)
            {
                // removed tasks
                List<Task> removed = new List<Task>();
                // tasks to be removed 
                List<DeletingTask> _tasks = new List<DeletingTask>();

                string taskName = "";

                foreach (Task t in tasks)
                {
                    // This check runs inside the loop, so the whole delete is abandoned as soon as
                    // the project summary is found, even if other tasks were already recorded.
                    if (t == _project.ProjectSummary)
                    {
                        MessageBox.Show(Strings.GanttView.CannotDeleteProjectSummaryTask, "RenvaLin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Group and alias tasks are skipped; they are neither deleted nor counted in
                    // the confirmation.
                    if (t != null && !(t is GroupTask) && !(t is AliasTask))
                    {
                        if (!removed.Contains(t))
                        {
                            // Each record captures the task's outline parent, its current index
                            // and its original index before anything is removed.
                            _tasks.Add(new DeletingTask()
                            {
                                Task = t,
                                Parent = t.OutlineParent,
                                Index = this.Tasks.IndexOf(t),
                                OrigIndex = this.Tasks.OriginalIndexOf(t)
                            });
                            removed.Add(t);
                        }

                        // taskName ends up holding the name of the last named task in the list; it
                        // is used only in the single-task confirmation.
                        if (t.Name.Length > 0)
                        {
                            taskName = t.Name;
                        }
                    }
                }

                if (removed.Count > 0)
                {
                    // When no deletable task has a name, no confirmation is asked and the delete
                    // goes ahead directly.
                    if (taskName.Length > 0)
                    {
                        // For more than one task the prompt shows the count; for a single task it
                        // shows the task's name. Any answer other than Yes cancels.
                        if (removed.Count > 1)
                        {
                            if (MessageBox.Show(string.Format(Strings.GanttView.SureToDeleteTasks, removed.Count), Strings.GanttView.Confirmation,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (MessageBox.Show(string.Format(Strings.GanttView.SureToDelete, taskName), Strings.GanttView.Confirmation,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                            {
                                return;
                            }
                        }
                    }

                    new DeleteTaskCommand(this, _tasks.ToArray()).Execute();
                }
            }
        }

        /// <summary>
        /// Walks the selected rows from top to bottom, so the array comes back in grid order.
        /// Hidden rows and rows without a data source are skipped. With initializedOnly set, tasks
        /// whose Initialized is false are left out. The result is empty when there are no tasks or
        /// no selection.
        /// </summary>
        internal Task[] GetSelectedTasks(bool initializedOnly = false)
        {
            CellRange sel = _grid.Selection;

            List<Task> tasks = new List<Task>();

            if (this.Tasks.Count > 0 && sel.TopRow > -1)
            {
                for (int r = sel.TopRow; r <= sel.BottomRow; r++)
                {
                    Row row = _grid.Rows[r];
                    if (row.Visible && row.DataSource != null)
                    {
                        Task t = row.DataSource as Task ?? (row.DataSource as TaskWrapper).WrappedTask;
                        if (t != null)
                        {
                            if (!initializedOnly || t.Initialized)
                            {
                                tasks.Add(t);
                            }
                        }
                    }
                }
            }

            return tasks.ToArray();
        }

        private void SelectTasks(Task[] tasks)
        {
            // Inserting is held true for the whole selection change and cleared afterwards.
            Inserting = true;

            CellRange sel = _grid.Selection;
            // -1 marks both bounds as unset before the loop.
            sel.r1 = -1;
            sel.r2 = -1;

            // The selection becomes the single contiguous range between the lowest and highest
            // task index, so rows in between that are not in the list are selected too. For
            // example, tasks at rows 4, 7 and 5 give rows 4 to 7. An empty array leaves both
            // bounds at -1.
            foreach (Task t in tasks)
            {
                int index = IndexOfTask(t);
                if (sel.r1 == -1 || index < sel.r1)
                {
                    sel.r1 = index;
                }
                if (sel.r2 == -1 || index > sel.r2)
                {
                    sel.r2 = index;
                }
            }
            _grid.Select(sel);

            Inserting = false;
        }

        private void tsbMoveUp_Click(object sender, EventArgs e)
        {
            Task[] tasks = GetSelectedTasks();

            if (tasks.Length == 0)
            {
                return;
            }

            // Moving up requires the first selected task to sit below the lowest movable row: row
            // 2 when the project summary is shown, row 1 otherwise. With the summary shown, a task
            // at row 2 stays put and a task at row 3 moves. The moved tasks are then reselected at
            // their new rows.
            if (IndexOfTask(tasks[0]) > (ShowProjectSummary ? 2 : 1))
            {
                new MoveUpCommand(this, tasks).Execute();
                SelectTasks(tasks);
            }
        }

        private void tsbMoveDown_Click(object sender, EventArgs e)
        {
            Task[] tasks = GetSelectedTasks();

            if (tasks.Length == 0)
            {
                return;
            }

            // Moving down uses >=, so the first movable row itself (row 2 with the summary shown,
            // else 1) may move down.
            if (IndexOfTask(tasks[0]) >= (ShowProjectSummary ? 2 : 1))
            {
                new MoveDownCommand(this, tasks).Execute();
                SelectTasks(tasks);
            }
        }

        private void _grid_BeforeDragRow(object sender, DragRowColEventArgs e)
        {
            // In grouping or read-only mode nothing moves and the drag is only cancelled.
            if (!Grouping && !ReadOnly)
            {
                Task[] tasks = GetSelectedTasks();

                // Activate row to drag
                Task t = _grid.Rows[e.Row].DataSource as Task ?? (_grid.Rows[e.Row].DataSource as TaskWrapper).WrappedTask;
                // When the dragged row is outside the current selection, the selection is replaced
                // by that single task, so only what is being dragged gets moved.
                if (Array.IndexOf<Task>(tasks, t) == -1)
                {
                    tasks = new Task[] { t };
                    SelectTasks(tasks);
                }

                if (tasks.Length == 0)
                {
                    return;
                }

                if (IndexOfTask(tasks[0]) >= (ShowProjectSummary ? 2 : 1))
                {
                    // The move is done by a command that uses the drop row and position. The
                    // grid's own drag is cancelled below, so rows never move without going through
                    // the command.
                    new MoveByCommand(this, tasks, e.Row, e.Position).Execute();
                    SelectTasks(tasks);
                }
            }
            e.Cancel = true;
        }

        private void tsbProjectInfo_Click(object sender, EventArgs e)
        {
            ShowProjectForm();
        }

        private void tsbFormatBar_Click(object sender, EventArgs e)
        {
            ShowFormatBarForm();
        }

        private void cmBarStyles_Click(object sender, EventArgs e)
        {
            // A non-null Tag on the clicked menu item puts the bar-style form into deadline mode.
            // The flag is reset right after the call, so later openings from other places start
            // without it.
            _deadlineMode = (sender as ToolStripMenuItem).Tag != null;
            ShowFormatBarForm();
            _deadlineMode = false;
        }

        private void tsbTaskInfo_Click(object sender, EventArgs e)
        {
            ShowTaskForm(EditTaskMode.Default);
        }

        private void cmLinkInfo_Click(object sender, EventArgs e)
        {
            // Opens the link form for the predecessor found by the last chart hit test.
            ShowLinkForm(_hitTestChartInfo.Predecessor);
        }

        private void tsbColumns_Click(object sender, EventArgs e)
        {
            ShowColumnsForm();
        }

        private void tsbTimescale_Click(object sender, EventArgs e)
        {
            ShowTimescaleForm();
        }

        private void tsbWorkingTime_Click(object sender, EventArgs e)
        {
            ShowWorkTimeForm();
        }

        private void tsbResources_Click(object sender, EventArgs e)
        {
            ShowResourcesForm();
        }

        private void tsbProgressLine_Click(object sender, EventArgs e)
        {
            ShowProgressLineForm();
        }

        #endregion

        private void tsbScrollToTask_Click(object sender, EventArgs e)
        {
            int row = _grid.Row;
            RowCollection rows = _grid.Rows;
            // An out-of-range current row leaves the chart's scroll position unchanged.
            if (row >= 0 && row < rows.Count)
            {
                Row rowObj = rows[row];
                BaseTask task = rowObj.DataSource as BaseTask;
                ScrollChartToTask(task, rowObj, false);
            }
        }

        private void Splitter_Layout(object sender, LayoutEventArgs e)
        {
            // The splitter's width is forced back to 4 on every layout pass.
            _splitter.Width = 4;
        }

        private void Splitter_SplitterMoving(object sender, SplitterEventArgs e)
        {
            // _spMoving is true only between the start of a splitter drag and its end.
            _spMoving = true;
        }

        private void Splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            _spMoving = false;
            if (!DesignMode)
            {

                    // At run time the new grid width is stored directly in the field.
                    _gridWidth = _grid.Width;

            }
            else
            {
                // designer was not notified about width property changes while splitter was moving
                TypeDescriptor.GetProperties(this).Find("GridWidth", false).SetValue(this, _grid.Width);
            }
        }

        #region GridViewEventHandler

        private void Grid_AfterScroll(object sender, C1.Win.FlexGrid.RangeEventArgs e)
        {
            // Scrolling either grid copies its vertical position to the other.
            UpdateScrollPosition((C1.Win.FlexGrid.C1FlexGrid)sender);
        }

        private void Grid_AfterAddDeleteRow(object sender, C1.Win.FlexGrid.RowColEventArgs e)
        {
            /*After modification of one flexgrid, we need to update both,
             *  while one of the grids did not change. So, after instructions we should to update scroll positions.
             * */
            UpdateScrollPosition((C1.Win.FlexGrid.C1FlexGrid)sender);
        }

        /// <summary>
        /// Selection changes made during insertion or sorting are ignored, and only single-row
        /// selections are mirrored between the grid and the chart.
        /// </summary>
        private void Grid_AfterSelChange(object sender, C1.Win.FlexGrid.RangeEventArgs e)
        {
            if (!_inserting && !_sorting)
            {
                // synchronize selections only for one row selection 
                if (_grid.Selection.BottomRow == _grid.Selection.TopRow)
                {
                    C1.Win.FlexGrid.C1FlexGrid grid = sender as C1.Win.FlexGrid.C1FlexGrid;

                    // Only indices that exist in both the grid and the chart are copied, so
                    // setting Row or RowSel cannot point past the shorter one.
                    int count = Math.Min(_grid.Rows.Count, _chart.Rows.Count);
                    if (grid.Row < count)
                    {
                        _grid.Row = _chart.Row = grid.Row;
                    }
                    if (grid.RowSel < count)
                    {
                        _grid.RowSel = _chart.RowSel = grid.RowSel;
                    }
                    // SelectedIndexChanged is raised only for changes coming from the task grid
                    // outside rebinding, sorting, grouping, scroll-to-edit and chart-visibility
                    // changes. It is also raised only when the index differs from the last one
                    // reported, so repeated selections of the same task raise it once. In every
                    // other case only the toolbar state is refreshed.
                    if (sender == _grid && !_grid.RebindingGrid && !_sorting && !TaskModel.DoingGroup && !_grid.ScrollToEdit && !_chartVisibleIsChanging && _lastSelectedIndex != SelectedTaskIndex)
                    {
                        _lastSelectedIndex = SelectedTaskIndex;
                        RaiseSelectedIndexChanged();
                    }
                    else
                    {
                        UpdateToolStripItemState();
                    }
                }
            }
        }

        private void Grid_AfterResizeRow(object sender, C1.Win.FlexGrid.RowColEventArgs e)
        {
            // The row is kept at least the default height, and the final height is copied to the
            // chart row at the same index so both sides stay aligned.
            int h = _grid.Rows[e.Row].Height;
            if (h < _defaultRowHeight)
            {
                h = _defaultRowHeight;
                _grid.Rows[e.Row].Height = h;
            }
            _chart.Rows[e.Row].Height = h;
        }

        #endregion

        #region FlexGridEventHandler

        private void Grid_StartEdit(object sender, C1.Win.FlexGrid.RowColEventArgs e)
        {
            // The guard keeps a second StartEdit from overwriting the saved toolbar state with the
            // already-disabled value.
            if (!_editMode)
            {
                _editMode = true;

                _prevTbEnabled = _toolStrip.Enabled;
                _toolStrip.Enabled = false;
            }
        }

        private void Grid_LeaveEdit(object sender, C1.Win.FlexGrid.RowColEventArgs e)
        {
            if (_editMode)
            {
                // Restores the toolbar state saved when editing began, so a toolbar that was
                // disabled before editing stays disabled.
                _toolStrip.Enabled = _prevTbEnabled;
                _editMode = false;
            }
        }

        #endregion

        private void UpdateScrollPosition(C1.Win.FlexGrid.C1FlexGrid grid)
        {
            /*After modification of one flexgrid, we need to update both,
             *  while one of the grids did not change. So, after instructions we should to update scroll positions.
             * */
            // synchronize scrolling nevertheless visible or no
            if (grid != null)
            {
                // Only the vertical position of the source grid is copied to both the task grid
                // and the chart. Each keeps its own horizontal position, so rows stay aligned
                // while the columns and the timeline scroll on their own.
                _grid.ScrollPosition = new Point(_grid.ScrollPosition.X, grid.ScrollPosition.Y);
                ((Inner.ScrollableControl)_chart).ScrollPosition = new Point(((Inner.ScrollableControl)_chart).ScrollPosition.X, grid.ScrollPosition.Y);
            }
        }

        #region Zooming/Zoomback

        /// <summary>
        /// Applies each saved item's bar styles and returns true when at least one item was
        /// committed.
        /// </summary>
        internal bool ChangeBarStylesAction(BarStylesState state)
        {
            bool updated = false;

            // Batching with BeginUpdate happens only when no BeforeEditTask or AfterEditTask
            // handler is attached, and the matching EndUpdate below uses the same test.
            if (AfterEditTask == null && BeforeEditTask == null)
            {
                BeginUpdate(true);
            }

            int prjID = _project.ProjectSummary.ID;
            foreach (BarStylesItem item in state.Items)
            {
                BarStyleCollection bsc = null;
                // The target collection is the task's own bar styles, the project summary's bar
                // styles when the ID matches the summary, or the control-wide BarStyles when the
                // ID matches neither.
                Task task = this.Tasks.Search(item.TaskID);
                if (task != null)
                {
                    bsc = task.BarStyles;
                }
                else if (item.TaskID == prjID)
                {
                    bsc = _project.ProjectSummary.BarStyles;
                }
                else
                {
                    bsc = BarStyles;
                }

                // Items with no matching task, or items that are not dirty, skip the before-edit
                // event. A dirty item for a real task needs RaiseBeforeEditTask to return true.
                if (task == null || !item.Dirty || RaiseBeforeEditTask(task))
                {
                    // The current styles are copied out before the collection is cleared and
                    // filled with clones of the saved styles.
                    BarStyle[] _bs = (BarStyle[])Array.CreateInstance(typeof(BarStyle), bsc.Count);
                    bsc.CopyTo(_bs, 0);

                    bsc.Clear();

                    foreach (BarStyle bf in item.BarStyles)
                    {
                        bsc.Add((bf.Clone() as BarStyle));
                    }

                    // On acceptance the old styles are disposed. On rejection the new clones are
                    // disposed and the original style objects are put back unchanged.
                    if (!item.Dirty || RaiseAfterEditTask(task))
                    {
                        foreach (BarStyle bb in _bs)
                        {
                            bb.Dispose();
                        }
                        updated = true;
                    }
                    else
                    {
                        bsc.ClearAndDispose();
                        foreach (BarStyle bb in _bs)
                        {
                            bsc.Add(bb);
                        }
                    }
                }
            }

            if (AfterEditTask == null && BeforeEditTask == null)
            {
                EndUpdate();
            }
            return updated;
        }

        /// <summary>
        /// Restores all three timescale tiers from a state made by CreateZoomState.
        /// </summary>
        internal void ZoomAction(ZoomState state)
        {
            Timescale ts = this.Timescale;
            ts.TopTier.UpdateFromTierSetting(state.TopTier);
            ts.MiddleTier.UpdateFromTierSetting(state.MiddleTier);
            ts.BottomTier.UpdateFromTierSetting(state.BottomTier);

            // If we didn't reset scroll position when the chart was hidden, the scroll position would be wrong.
            if (_chartVisible)
            {
                ((Inner.ScrollableControl)_chart).ScrollPosition = state.ScrollPosition;
            }
        }

        /// <summary>
        /// Copies the three tier settings and the chart's scroll position, so ZoomAction can later
        /// return to this exact view.
        /// </summary>
        internal ZoomState CreateZoomState()
        {
            ZoomState state = new ZoomState();
            Timescale ts = this.Timescale;
            state.TopTier = new ScaleTierSettings(ts.TopTier);
            state.MiddleTier = new ScaleTierSettings(ts.MiddleTier);
            state.BottomTier = new ScaleTierSettings(ts.BottomTier);
            state.ScrollPosition = ((Inner.ScrollableControl)_chart).ScrollPosition;
            return state;
        }

        internal void ZoomSelectedTaskAction()
        {
            var task = SelectedTask;
            if (task != null)
            {
                ZoomTask(task);
            }
        }

        /// <summary>
        /// Applies a TaskState to one task with list updates suspended and the control in update
        /// mode.
        /// </summary>
        internal void ChangeTaskAction(Task task, TaskState state)
        {
            Project prj = this.Project;
            bool udt = false;
            try
            {
                this.Tasks.Updating = true;
                BeginUpdate(true);
                task.Name = state.Name;
                task.Notes = state.Notes;
                double cbt = double.NaN;
                task.HideBar = state.HideBar;
                double pct = task.PercentComplete;
                double dur = task.Duration;
                // cbt holds the completed amount (percent times duration). If only the duration
                // changes, the percentage is rescaled from it. For example, percent 50 with
                // duration 4 gives 200; if the new duration is 8, percent becomes 200 / 8 = 25.
                if (pct > 0 && !double.IsNaN(dur))
                {
                    cbt = pct * dur;
                }

                //deadline
                task.Deadline = state.Deadline.CloneNullable();

                //calendarid
                task.CalendarID = state.CalendarID;
                //mode
                TaskMode mode = state.Mode;
                task.Mode = mode;

                // Duration is cleared before Start and Finish are assigned. Afterwards
                // state.Duration is applied only when it is a number and the task is not an
                // automatic task with both dates set; in that case the duration is left as the
                // date assignment set it.
                task.Duration = double.NaN;

                //start date and finish date
                task.Start = state.Start.CloneNullable();
                task.Finish = state.Finish.CloneNullable();
                //duration - need to avoid redundant requerying grid
                if (!double.IsNaN(state.Duration) && !((mode == TaskMode.Automatic) && (task.Start != null) && (task.Finish != null)))
                {
                    task.Duration = state.Duration;
                }

               

                //constraints
                task.ConstraintType = state.ConstraintType;
                task.ConstraintDate = state.ConstraintDate.CloneNullable();

                task.DurationUnits = state.DurationUnits;

                PredecessorCollection pc = task.Predecessors;
                List<Predecessor> l = state.Predecessors;
                List<Predecessor> li = new List<Predecessor>();
                // The old predecessors are kept in li before the collection is cleared, so the new
                // links can be compared with them.
                li.AddRange(pc);

                //reflect on summary
                task.ReflectOnSummary = state.ReflectOnSummary;
                task.ReflectOnGroup = state.ReflectOnGroup;

                pc.Clear();
                bool linkChanged = false;
                List<Task> cTasks = null;

                if (prj.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                {
                    // In start-date scheduling, a change is flagged when a non-empty new list
                    // differs in length from the old one, or otherwise when any position differs
                    // in predecessor task ID or link type. A lag change alone does not count, and
                    // an empty new list never counts.
                    linkChanged = l.Count != 0 && l.Count != li.Count;
                    for (int i = 0; i < l.Count; i++)
                    {
                        Predecessor _p = l[i];
                        if (!linkChanged)
                        {
                            Predecessor _li = li[i];
                            if (_li.PredecessorTaskID != _p.PredecessorTaskID ||
                            _li.PredecessorType != _p.PredecessorType)
                            {
                                linkChanged = true;
                            }
                        }
                        pc.Add(_p.Clone() as Predecessor);
                    }
                }
                else
                {
                    // In finish-date scheduling, links are matched by predecessor task ID. For any
                    // new link, or any whose type or lag changed, a manual predecessor is switched
                    // to automatic with a default constraint and no constraint date, and is
                    // recorded in cTasks so it can be set back to manual later.
                    cTasks = new List<Task>();
                    for (int i = 0; i < l.Count; i++)
                    {
                        Predecessor _p = l[i].Clone() as Predecessor;
                        Predecessor _li = null;
                        foreach (Predecessor li2 in li)
                        {
                            if (li2.PredecessorTaskID == _p.PredecessorTaskID)
                            {
                                _li = li2;
                                break;
                            }
                        }
                        pc.Add(_p);
                        //need to rebuild project schedule
                        if (_li == null || (_li.PredecessorType != _p.PredecessorType || _li.Lag != _p.Lag))
                        {
                            Task ts = _p.PredecessorTask;
                            if (ts != null && ts.Mode == TaskMode.Manual)
                            {
                                ts.Mode = TaskMode.Automatic;
                                ts.ConstraintType = ConstraintType.Default;
                                ts.ConstraintDate = null;
                                cTasks.Add(ts);
                            }
                        }
                    }
                }

                //resources
                List<ResourceRef> rr = state.ResourceRefs;
                ResourceRefCollection trr = task.ResourceRefs;
                trr.Clear();
                foreach (ResourceRef ss in rr)
                {
                    trr.Add(ss.Clone() as ResourceRef);
                }

                // This closes the BeginUpdate above; udt records that it ran, so the finally block
                // does not close it a second time.
                EndUpdate();

                udt = true;

                // An explicit change of percent in the state wins. Otherwise the saved completed
                // amount is spread over the new duration, but only when that duration is a
                // positive number.
                if (pct != state.PercentComplete)
                {
                    task.PercentComplete = state.PercentComplete;
                }
                else if (!double.IsNaN(cbt) && !double.IsNaN(task.Duration) && task.Duration > 0)
                {
                    task.PercentComplete = cbt / task.Duration;
                }

                if (prj.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                {
                    //ITask86965 - try to reschedule
                    if (linkChanged && task.Mode == TaskMode.Manual)
                    {
                        // Setting Automatic and then Manual leaves the task manual but takes it
                        // through one automatic assignment after its links changed.
                        task.Mode = TaskMode.Automatic;
                        task.Mode = TaskMode.Manual;
                    }
                }
                else
                {
                    BeginUpdate(true);
                    foreach (Task ct in cTasks)
                    {
                        // The predecessors switched to automatic above are returned to manual
                        // inside their own update batch.
                        ct.Mode = TaskMode.Manual;
                    }
                    EndUpdate();
                }

            }
            finally
            {
                // Runs even on failure: list notifications resume for this task and Updating is
                // cleared. If an exception struck before the first EndUpdate, the update is closed
                // here so BeginUpdate and EndUpdate stay balanced.
                this.Tasks.ResumeListChanged(task);
                this.Tasks.Updating = false;
                if (!udt)
                {
                    EndUpdate();
                }
            }
        }

        #endregion

        #region Resolve Validation Conflicts

        internal bool ResolveConstraintType(ConstraintType constraintType)
        {
            // Returns true to let the constraint stand. When asking is enabled, cancelling the
            // wizard or picking anything other than Continue returns false; otherwise the stored
            // option decides without a dialog.
            if (Options.AskAboutConstraintType)
            {
                using (var wizForm = new WizConstraintTypeForm(this, constraintType))
                {
                    return wizForm.ShowDialog() != DialogResult.Cancel && wizForm.HowToResolve == ResolveConflict.Continue;
                }
            }
            else
            {
                return Options.HowToResolveConstraintType == ResolveConflict.Continue;
            }
        }

        internal bool ResolveProjectLimits(BaseTask task, DateTime start, DateTime finish)
        {
            // Manual tasks are never checked against the project limits.
            if (task.Mode == TaskMode.Manual)
            {
                return true;
            }
            // Only one side is checked, depending on how the project is scheduled. Under
            // start-date scheduling a start before the project start conflicts; under finish-date
            // scheduling a finish after the project finish conflicts.
            bool s = Project.ScheduleFrom == ScheduleFrom.ProjectStartDate && start < Project.StartDate;
            bool f = Project.ScheduleFrom == ScheduleFrom.ProjectFinishDate && finish > Project.FinishDate;
            if (s || f)
            {
                if (Options.AskAboutProjectLimits)
                {
                    // idx is the one-based row number shown to the user, for example 4 for the
                    // task at list index 3.
                    int idx = Tasks.IndexOf(task.ID) + 1;
                    string caption, button;
                    if (s)
                    {
                        // The dates in the message are formatted with the control's culture date
                        // format.
                        caption = string.Format(CultureInfo.DateTimeFormat, Strings.WizProjectLimitsForm.LabelStart, idx, start, Project.StartDate);
                        button = Strings.WizProjectLimitsForm.ContinueRadioButtonStart;
                    }
                    else
                    {
                        caption = string.Format(CultureInfo.DateTimeFormat, Strings.WizProjectLimitsForm.LabelFinish, idx, finish, Project.FinishDate);
                        button = Strings.WizProjectLimitsForm.ContinueRadioButtonFinish;
                    }

                    using (var wizForm = new WizProjectLimitsForm(this, caption, button))
                    {
                        return wizForm.ShowDialog() != DialogResult.Cancel && wizForm.HowToResolve == ResolveConflict.Continue;
                    }

                }
                else
                {
                    return Options.HowToResolveProjectLimits == ResolveConflict.Continue;
                }
            }
            return true;
        }
        #endregion

        private void gridContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // Menu item states are refreshed each time the grid context menu opens, so they match
            // the current selection and hit test.
            UpdateContextMenuItems();
        }

    }
}

/*
 * Editing operations for the RenvaLin control: reading and setting the grid selection, moving
 * tasks with their subtrees, adding regular, blank and summary tasks, deleting and restoring them,
 * indenting and outdenting, and applying an edited task state. The parameterless entry points such
 * as MoveTaskUp, AddTask and DeleteTask check the current selection or row and build a command
 * object, which they execute. The Action and UndoAction methods take the same values those
 * commands are built with and change Project.Tasks directly. Most changes run between BeginUpdate
 * and EndUpdate. Grid rows and positions in the task collection are separate index spaces, and
 * IndexOfTask maps a task back to its row by ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using C1.GanttView;
using C1.Schedule.Localization;
using SWM = System.Windows.Media;
using BELVIVAN.Grid;
using BELVIVAN.Ribbon;
using System.Windows.Threading;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// RenvaLin is used to create a project management application.
    /// </summary>
    public partial class RenvaLin : Control
    {
        #region ** Internal Implementation

        /// <summary>
        /// Collects the task of every row from the selection's Row through Row2, with Row2 clamped
        /// to the last grid row. For example, a selection of rows 3..7 in a 6-row grid yields the
        /// tasks of rows 3, 4 and 5. The range comes from the grid view, but each task is read from
        /// the gantt chart row with the same index. With no selection or an invalid range the
        /// result is an empty array.
        /// </summary>
        internal Task[] GetSelectedTasks()
        {
            GridCellRange selection = _elementGridView.Selection;
            List<Task> tasks = new List<Task>();

            if (selection != null && RangeIsValid(selection))
            {
                int endRow = Math.Min(_elementGridView.Selection.Row2, _elementGridView.Rows.Count - 1); 

                for (int row = selection.Row; row <= endRow; row++)
                {
                    // A row whose base task is a TaskWrapper contributes the task it wraps rather
                    // than the wrapper.
                    tasks.Add(Util.GetRowBaseTask(_elementGanttChartView.Rows[row]) as Task ?? (Util.GetRowBaseTask(_elementGanttChartView.Rows[row]) as TaskWrapper).WrappedTask);
                }
            }
            return tasks.ToArray();
        }

        /// <summary>
        /// Selects one contiguous row range running from the smallest to the largest row index of
        /// the given tasks. For example, tasks at rows 4, 2 and 6 give Row 2 and Row2 6. The
        /// existing selection object is reused and its rows are overwritten. An empty array leaves
        /// both ends at -1.
        /// </summary>
        internal void SelectTasks(Task[] tasks)
        {
            // Inserting stays true only while the selection is being changed, and is reset after
            // Select returns.
            Inserting = true;

            GridCellRange newSel = _elementGridView.Selection ?? new GridCellRange(-1, -1);
            newSel.Row = -1;
            newSel.Row2 = -1;

            foreach (Task task in tasks)
            {
                int i = IndexOfTask(task);
                if (newSel.Row == -1 || i < newSel.Row)
                    newSel.Row = i;
                if (newSel.Row2 == -1 || i > newSel.Row2)
                    newSel.Row2 = i;
            }
            _elementGridView.Select(newSel, true, false);
            Inserting = false;
        }

        internal void MoveUpAction(Task[] tasks)
        {
            this.MoveTasks(tasks, -1);
        }

        /// <summary>
        /// Undoes a move up by moving the same tasks one step down. Each task is passed its
        /// previous outline parent, so the parent is restored rather than guessed from the
        /// neighbouring row.
        /// </summary>
        internal void UndoMoveUpAction(Task[] tasks, Task[] prevOutlineParent)
        {
            this.MoveTasks(tasks, 1, prevOutlineParent);
                
        }

        internal void MoveDownAction(Task[] tasks)
        {
            this.MoveTasks(tasks, 1);
        }

        /// <summary>
        /// The mirror of UndoMoveUpAction: one step up, with the previous outline parents passed
        /// back in.
        /// </summary>
        internal void UndoMoveDownAction(Task[] tasks, Task[] prevOutlineParent)
        {
            this.MoveTasks(tasks, -1, prevOutlineParent);
        }

        /// <summary>
        /// Moves the specified task up or down by the specified number of steps.
        /// </summary>
        /// <param name="tasks"> Task to move.</param>
        /// <param name="steps">The number of steps to move. A negative value moves the task up, a positive number moves the task down.</param>
        /// <returns>Row index of the moved task.</returns>
        internal int MoveTasks(Task[] tasks, int steps)
        {
            return this.MoveTasks(tasks, steps, null);
        }
        /// <summary>
        /// These single-task overloads wrap the task, and the optional parent, in one-element
        /// arrays, so MoveTasks can index both arrays with the same t.
        /// </summary>
        internal int MoveTask(Task tasks, int steps)
        {
            return this.MoveTasks(new Task[] { tasks }, steps, null);
        }
        internal int MoveTask(Task tasks, int steps, Task parent)
        {
            return this.MoveTasks(new Task[] { tasks }, steps, new Task[] { parent });
        }

        /// <summary>
        /// Moves the specified tasks up or down by the specified number of steps.
        /// </summary>
        /// <param name="tasks"> Tasks to move.</param>
        /// <param name="steps">The number of steps to move. A negative value moves the tasks up, a positive number moves the tasks down.</param>
        /// <returns>Row index of one of the moved tasks.</returns>
        internal int MoveTasks(Task[] tasks, int steps, Task[] parents)
        {
            // For each task, the task and its subtree are lifted out of Project.Tasks. The block
            // is then reinserted at the task's old index plus steps and attached to an outline
            // parent. When parents is supplied, it must have one entry per task, at the same
            // position.
            TaskCollection taskColl = this.Project.Tasks;
            
            // A zero step or an empty array changes nothing and only returns the current grid row.
            if(steps != 0 && tasks.Length > 0) 
            {
                GanttChartView ganttChartView = this._elementGanttChartView;
                // Before the rows change, the date at the current horizontal scroll position is
                // stored in ScrollDate. The number of days from BaseDate is (XOffset -
                // ScrollPosition.X) / DayWidth. This is skipped when DayWidth is not positive.
                if (ganttChartView.DayWidth > 0)
                    ganttChartView.ScrollDate = ganttChartView.BaseDate.AddDays((ganttChartView.XOffset - ganttChartView.ScrollPosition.X) / ganttChartView.DayWidth);
                // Holds the block being moved: descendants from the bottom up, then the task
                // itself last.
                Queue<Task> tempQueue = new Queue<Task>();

                // Both update scopes stay open for the whole loop and are closed together after
                // it.
                BeginUpdate();
                taskColl.StartMoving();
                // The selected task is remembered so its row can be selected again once the rows
                // have been rebuilt.
                Task selectedTask = this.SelectedTask;

                // Moving up walks the tasks first to last, and moving down walks them last to
                // first, so tasks keep their relative order. For example, with A at 1 and B at 2
                // moving down by one: B goes to 3 first, then A goes to 2. If A went first, B
                // would then put itself back at 2 and nothing would appear to move.
                for (int t = steps < 0 ? 0 : tasks.Length - 1; ; )
                {
                    Task task = tasks[t];
                    Task parent = parents != null ? parents[t] : null;

                    int taskIndex = taskColl.IndexOf(task);
                    // Scans from the task's furthest child back up toward the task. Descendants,
                    // and any uninitialized tasks in that range, are removed and queued
                    // bottom-most first. Removing from the bottom keeps the lower indices still to
                    // be visited valid.
                    int childTattkInd = task.GetFurthestChildIndexInTaskCollection();
                    Task childTask = taskColl[childTattkInd];
                    int tempInd = taskColl.IndexOf(childTask);

                    while (tempInd > taskIndex)
                    {
                        Task tempTask = taskColl[tempInd];
                        if (task.IsAncestorOf(tempTask) || !tempTask.Initialized)
                        {
                            taskColl.RemoveAt(tempInd);
                            tempQueue.Enqueue(tempTask);
                        }
                        tempInd--;
                    }
                    tempQueue.Enqueue(task);
                    // The task is removed last. Its descendants all lie below it, so taskIndex is
                    // still correct here.
                    taskColl.RemoveAt(taskIndex);

                    // The target is clamped to the collection as it is after the block was
                    // removed. For example, taskIndex 0 with steps -1 stays at 0, and a target
                    // past the end becomes Count, which appends.
                    int targetIndex = Math.Max(taskIndex + steps, 0);
                    targetIndex = Math.Min(targetIndex, taskColl.Count);

                    // An explicit parent, used when undoing, wins. Otherwise the task just above
                    // the target decides: a summary task becomes the parent, any other task lends
                    // its own outline parent, and at position 0 the project summary is used.
                    Task targetOutlineParent = parent ?? this._project.ProjectSummary;
                    if (parent == null && targetIndex > 0)
                    {
                        Task taskIn = taskColl[targetIndex - 1];
                        if (taskIn.Summary)
                        {
                            targetOutlineParent = taskIn;
                        }
                        else if (taskIn.OutlineParent != null)
                        {
                            targetOutlineParent = taskIn.OutlineParent;
                        }
                    }

                    // Every queued item is inserted at the same index, which reverses the queue
                    // order. For example, T at 5 with children C1 and C2 is queued as C2, C1, T
                    // and reinserted as T, C1, C2.
                    while (tempQueue.Count > 0)
                    {
                        Task tempTask = tempQueue.Dequeue();
                        taskColl.Insert(targetIndex, tempTask);
                    }

                    // Only the moved task is re-parented. Its descendants keep the task as their
                    // parent.
                    targetOutlineParent.AdoptChild(task);

                    if (steps < 0)
                    {
                        t++;
                        if (t == tasks.Length)
                            break;
                        else continue;
                    }
                    t--;
                    if (t == -1)
                        break;
                }
                taskColl.StopMoving();

                // Rows have shifted, so the remembered task's row is looked up again by ID.
                SelectedTaskIndex = IndexOfTask(selectedTask);
                EndUpdate();
            }
            // This is the grid's current row after the move, not a value computed from the moved
            // tasks.
            return this._elementGridView.Row;
        }

        /// <summary>
        /// Moves the selection up only when its first task sits below the topmost movable row. That
        /// row is 1 when the project summary is shown in row 0, and 0 otherwise. The moved tasks
        /// are selected again afterwards.
        /// </summary>
        internal void MoveTaskUp()
        {
            Task[] tasks = this.GetSelectedTasks();
            if (tasks.Length > 0 )
                if(IndexOfTask(tasks[0]) >(this.ShowProjectSummary ? 1 : 0))
                {
                    MoveUpCommand command = new MoveUpCommand(this, tasks);
                    command.Execute();
                    
                    SelectTasks(tasks);
                    
                }
        }

        /// <summary>
        /// Only the top is checked here. A move past the last row is clamped by MoveTasks to the
        /// end of the collection.
        /// </summary>
        internal void MoveTaskDown()
        {
            Task[] tasks = this.GetSelectedTasks();

            if (tasks.Length >0)
                if (IndexOfTask(tasks[0]) >= (this.ShowProjectSummary ? 1 : 0))
                {
                    MoveDownCommand command = new MoveDownCommand(this, tasks);
                    command.Execute();
                    SelectTasks(tasks);
                }
        }

        #region Begin Add task
        /// <summary>
        /// Fires before a new task is added by the user.
        /// </summary>
        [C1Description("RenvaLin.BeforeAddTask", "Fires before a new task is added by the user.")]
        [C1Category("Behavior")]
        public event CancelTaskEventHandler BeforeAddTask;

        /// <summary>
        /// Raise the BeforeAddTask event.
        /// </summary>
        /// <param name="e">A <see cref="CancelTaskEventArgs"/> that contains information about this event</param>
        protected virtual void OnBeforeAddTask(CancelTaskEventArgs e)
        {
            // The event is raised only when it has subscribers.
            if (BeforeAddTask != null)
                BeforeAddTask(this, e);
        }

        /// <summary>
        /// Returns true when no handler set Cancel. With no handlers, Cancel stays at its initial
        /// value.
        /// </summary>
        internal bool RaiseBeforeAddTask(Task _task)
        {
            CancelTaskEventArgs e = new CancelTaskEventArgs(_task);
            OnBeforeAddTask(e);
            return !e.Cancel;
        }

        /// <summary>
        /// Inserts the task before the task of the given row and selects the new task's row. When
        /// showDialog is set, it then opens the task information dialog in Add mode.
        /// </summary>
        internal void AddTaskAction(int rowIndex, Task _task, bool showDialog)
        {
            this.AddTask(rowIndex, _task);

            int newIndex = IndexOfTask(_task);

            SelectedTaskIndex = newIndex;

            if(showDialog)
                ShowTaskInfoDialog(EditTaskMode.Add);
        }

        /// <summary>
        /// The current row index is captured before removal and selected again afterwards, so the
        /// selection stays at the same position and falls on whatever row now occupies it.
        /// </summary>
        internal void UndoAddTaskAction(Task _task)
        {
            TaskCollection taskCollection = this.Tasks;
            int rowIndex = _elementGridView.Row;

            taskCollection.Remove(_task);

            SelectedTaskIndex = rowIndex;
            CheckSelectedTask();
        }

        /// <summary>
        /// The new task goes into Project.Tasks just before the task shown in the given row, found
        /// in the collection by ID rather than by reusing the row index. Row 0, -1 or an
        /// out-of-range row inserts at collection index 0. For example, row 3 showing the task at
        /// collection index 7 puts the new task at 7.
        /// </summary>
        private void AddTask(int rowIndex, Task newTask)
        {
            GridRowCollection rows = this._elementGanttChartView.Rows;

            Task rowTask = null;

            if (rowIndex > 0 && rowIndex < rows.Count)
            {
                rowTask = Util.GetRowBaseTask(rows[rowIndex]) as Task;
            }

            TaskCollection taskCollection = this.Project.Tasks;

            int taskIndex = rowTask == null ? 0 : taskCollection.IndexOf(rowTask.ID);
            taskCollection.Insert(taskIndex, newTask);
        }
        #endregion

        /// <summary>
        /// Copies an edited TaskState onto the task. The update scope is closed before
        /// PercentComplete and the mode fixes are applied. The finally block always resumes list
        /// change notification, clears Updating, closes the update scope if it is still open, and
        /// selects the task's row again.
        /// </summary>
        internal void ChangeTaskAction(Task task, TaskState state)
        {
            Project _proj = Project;
            bool ended = false;
            try
            {
                this.Tasks.Updating = true;
                BeginUpdate();

                task.Name = state.Name;
                task.Notes = state.Notes;

                task.HideBar = state.HideBar;

                // The completed amount, percent times duration, is remembered before the edit. If
                // the percent itself is not edited, it is rescaled to keep that amount. For
                // example, 50 on a duration of 10 gives 500, and a new duration of 20 then yields
                // 25.
                double percComplete = task.PercentComplete;
                double duration = task.Duration;

                double completedDuration = double.NaN;
                if (percComplete > 0 && !double.IsNaN(duration))
                    completedDuration = percComplete * duration;

                task.Deadline = Util.CloneNullable(state.Deadline);
                task.CalendarID = state.CalendarID;
                TaskMode mode = state.Mode;

                task.Mode = mode;

                // Duration is cleared before Start and Finish are assigned. The state's duration
                // is put back only for automatic tasks, or for manual tasks missing a start or
                // finish. A manual task with both dates receives no duration from the state.
                task.Duration = double.NaN;
                task.Start = Util.CloneNullable(state.Start);
                task.Finish = Util.CloneNullable(state.Finish);

                if (!double.IsNaN(state.Duration))
                {
                    if (mode != TaskMode.Manual || task.Start == null || task.Finish == null)
                        task.Duration = state.Duration;
                }

                task.ConstraintType = state.ConstraintType;
                task.ConstraintDate = Util.CloneNullable(state.ConstraintDate);

                task.DurationUnits = state.DurationUnits;

                PredecessorCollection curPredecessors = task.Predecessors;
                List<Predecessor> editPredecessors = state.Predecessors;


                // The old predecessors are copied before the collection is cleared so the edited
                // list can be compared with them.
                List<Predecessor> prevPredecessors = new List<Predecessor>();
                prevPredecessors.AddRange(curPredecessors);

                task.ReflectOnSummary = state.ReflectOnSummary;

                task.ReflectOnGroup = state.ReflectOnGroup;

                curPredecessors.Clear();

                bool changed = false;
                List<Task> prevPreds = null;
                // When scheduling from the project start, the predecessors count as changed if a
                // non-empty edited list differs in length, or if any position differs in
                // predecessor task ID or type. Counts must match before the pairwise index check
                // runs. An empty edited list never counts as changed. Clones of the edited entries
                // are stored.
                if (_proj.ScheduleFrom == ScheduleFrom.ProjectStart)
                {
                    changed = editPredecessors.Count != 0 && editPredecessors.Count != prevPredecessors.Count;
                    for (int i = 0; i < editPredecessors.Count; i++)
                    {
                        Predecessor pred = editPredecessors[i];

                        if (!changed)
                        {
                            Predecessor prev = prevPredecessors[i];
                            if (prev.PredecessorTaskID != pred.PredecessorTaskID || prev.PredecessorType != pred.PredecessorType)
                                changed = true;
                        }
                        curPredecessors.Add(((ICloneable)pred).Clone() as Predecessor);
                    }
                }
                else
                {
                    // Otherwise, each edited predecessor is matched to an old one by task ID. A
                    // predecessor that is new, or whose type or lag changed, has its manual
                    // predecessor task switched to automatic with a default constraint and no
                    // constraint date. That task is recorded in prevPreds so it can be made manual
                    // again after EndUpdate.
                    prevPreds = new List<Task>();
                    for (int i = 0; i < editPredecessors.Count; i++)
                    {
                        Predecessor pred = ((ICloneable)editPredecessors[i]).Clone() as Predecessor ;
                        Predecessor prev = null;

                        foreach (Predecessor p in prevPredecessors)
                        {
                            if (p.PredecessorTaskID == pred.PredecessorTaskID)
                            {
                                prev = p;
                                break;
                            }
                        }

                        curPredecessors.Add(pred);

                        if (prev == null || prev.PredecessorType != pred.PredecessorType || prev.Lag != pred.Lag)
                        {
                            Task predTask = pred.PredecessorTask;
                            if (predTask != null && predTask.Mode == TaskMode.Manual)
                            {
                                predTask.Mode = TaskMode.Automatic;
                                predTask.ConstraintType = ConstraintType.Default;
                                predTask.ConstraintDate = null;
                                prevPreds.Add(predTask);
                            }
                        }

                    }
                }

                // The task's resource assignments are replaced by clones of the edited ones, so
                // the state's objects are not shared with the task.
                List<ResourceRef> editResources = state.ResourceRefs;


                ResourceRefCollection curResources = task.ResourceRefs;

                curResources.Clear();
                foreach (ResourceRef res in editResources)
                {
                    curResources.Add(((ICloneable)res).Clone() as ResourceRef);
                }

                EndUpdate();

                // Tells the finally block that EndUpdate has already run, so it is not called
                // twice.
                ended = true;

                if (percComplete != state.PercentComplete)
                {
                    task.PercentComplete = state.PercentComplete;
                }
                else if(!double.IsNaN(completedDuration) && !double.IsNaN(task.Duration) && task.Duration > 0)
                {
                    task.PercentComplete = completedDuration / task.Duration;
                }

                if (_proj.ScheduleFrom == ScheduleFrom.ProjectStart)
                {
                    // When the predecessors changed on a manual task, its Mode is set to Automatic
                    // and straight back to Manual, outside the update scope.
                    if (changed && task.Mode == TaskMode.Manual)
                    {
                        task.Mode = TaskMode.Automatic;
                        task.Mode = TaskMode.Manual;
                    }
                }
                else
                {
                    // Predecessor tasks switched to automatic above are set back to manual inside
                    // their own update scope.
                    BeginUpdate();
                    foreach (Task t in prevPreds)
                    {
                        t.Mode = TaskMode.Manual;
                    }
                    EndUpdate();
                }
            }
            finally
            {
                this.Tasks.ResumeListChanged(task);
                this.Tasks.Updating = false;

                if (!ended)
                    EndUpdate();
                SelectedTaskIndex = IndexOfTask(task);
            }
        }

        #region Add Blank Row
        /// <summary>
        /// Inserts the task the same way AddTask does, selects its row and refreshes the toolbar
        /// item state.
        /// </summary>
        internal void AddNewBlankRowAction(int rowIndex, Task _task)
        {
            this.AddTask(rowIndex, _task);

            SelectedTaskIndex = IndexOfTask(_task);

            this.UpdateToolStripItemState();
        }

        internal void UndoAddBlankRowAction(Task _task)
        {
            Tasks.RemoveTask(_task);
        }

        /// <summary>
        /// Returns true when there is no current row or the grid is empty. Insertion is refused,
        /// with an error message, only when the row holds the project summary, since a new task
        /// would land before it.
        /// </summary>
        private bool CanInsertTask(int rowIndex)
        {
            if (rowIndex == -1 || this._elementGridView.Rows.Count == 0)
            {
                return true;
            }

            BaseTask rowTask = Util.GetRowBaseTask(this._elementGanttChartView.Rows[rowIndex]);
            if (rowTask != null && rowTask == this._project.ProjectSummary)
            {
                MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Error_CannotInsertTask", "You cannot insert tasks before a project summary task."), "RenvaLin", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A plain task with the localized default name, or "&lt;New Task&gt;" when no localized
        /// string is found.
        /// </summary>
        private Task CreateNewRegularTask()
        {
            return new Task() { Name = C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "NewTaskName", "<New Task>") };
        }

        /// <summary>
        /// Inserts a new named task before the task in the current grid row, unless CanInsertTask
        /// refuses that row.
        /// </summary>
        internal void AddTask()
        {
            int index = this._elementGridView.Row;
            if (!CanInsertTask(index))
                return;

            Task newTask = CreateNewRegularTask();

            AddTaskCommand command = new AddTaskCommand(this, index, newTask);
            command.Execute();
        }

        /// <summary>
        /// The command is given only the row index. This method creates no task object of its own.
        /// </summary>
        internal void AddBlankRow()
        {
            int index = this._elementGridView.Row;
            if(!CanInsertTask(index))
                return;
            AddNewBlankRowCommand command = new AddNewBlankRowCommand(this, index);
            command.Execute();
        }

        #endregion

        #region Remove Task
        /// <summary>
        /// Fires before a task is removed by the user.
        /// </summary>
        [C1Description("RenvaLin.BeforeRemoveTask", "Fires before a task is removed by the user.")]
        [C1Category("Behavior")]
        public event CancelTaskEventHandler BeforeRemoveTask;

        /// <summary>
        /// Raise the BeforeRemoveTask event.
        /// </summary>
        /// <param name="e">A <see cref="CancelTaskEventArgs"/> that contains information about this event</param>
        protected virtual void OnBeforeRemoveTask(CancelTaskEventArgs e)
        {
            // The event is raised only when it has subscribers.
            if (BeforeRemoveTask != null)
                BeforeRemoveTask(this, e);
        }

        /// <summary>
        /// Returns true when no handler set Cancel.
        /// </summary>
        internal bool RaiseBeforeRemoveTask(Task _deletedTask)
        {
            CancelTaskEventArgs e = new CancelTaskEventArgs(_deletedTask);
            OnBeforeRemoveTask(e);
            return !e.Cancel;
        }
        #region Delete Task
        /// <summary>
        /// The tasks are removed inside both the control's and the task model's update scopes. The
        /// selection then stays at the same row index, clamped to the last remaining row. For
        /// example, with row 9 selected and 8 rows left, row 7 is selected.
        /// </summary>
        internal void DeleteTaskAction(Task[] _deletedTask)
        {
            int newTaskIndex = SelectedTaskIndex;
            BeginUpdate();
            Project.TaskModel.BeginUpdate();
            
            Project.Tasks.RemoveTasks(_deletedTask);
     
            Project.TaskModel.EndUpdate();

            if (newTaskIndex > _elementGridView.Rows.Count - 1)
                newTaskIndex = _elementGridView.Rows.Count - 1;

            SelectedTaskIndex = newTaskIndex;
            
            EndUpdate();
            UpdateToolStripItemState();
        }

        
        /// <summary>
        /// Inserts children depth-first right after currentIndex, descending into any entry in
        /// outlineChildren before moving to the next sibling. Each child is attached to parent
        /// after its own subtree is placed. Returns the index of the last inserted item. For
        /// example, a parent at 2 with children A (holding A1) and B places A at 3, A1 at 4 and B
        /// at 5, and returns 5.
        /// </summary>
        private int ReloadOutlineChildren(int currentIndex, TaskCollection taskColl, Task parent, Task[] children, Dictionary<Task, Task[]> outlineChildren)
        {
            int newCurrentIndex = currentIndex;
            for (int i = 0; i < children.Length; ++i)
            {
                ++newCurrentIndex;
                Task item = children[i];

                // Insert at an index equal to Count appends. Add is used only when the index lies
                // past the end.
                if (taskColl.Count >= newCurrentIndex)
                {
                    taskColl.Insert(newCurrentIndex, item);
                }
                else
                {
                    taskColl.Add(item);
                }
                Task[] taskOutlineChildren;
                if (outlineChildren.ContainsKey(item) && outlineChildren.TryGetValue(item, out taskOutlineChildren))
                {
                    newCurrentIndex = this.ReloadOutlineChildren(newCurrentIndex, taskColl, item, taskOutlineChildren, outlineChildren);
                }
                if(parent != null)
                    parent.AdoptChild(item);
            }
            return newCurrentIndex;
        }

        /// <summary>
        /// Deleted tasks are reinserted in ascending order of their recorded Index. Each earlier
        /// insertion restores the positions that later indices assume. For example, tasks deleted
        /// from 2 and 5 go back to 2 first, and then to 5. The same ascending pass then restores
        /// OriginalList by OrigIndex. Parents are reattached only after every task is back in
        /// place.
        /// </summary>
        internal void UndoDeleteTaskAction(DeletingTask[] deletedTasks)
        {
            TaskCollection taskColl = this.Tasks;
            List<Task> originalList = this.Tasks.OriginalList;

            this.BeginUpdate();

            Array.Sort(deletedTasks, (a, b) =>
            {
                return a.Index > b.Index ? 1 : (a.Index < b.Index ? -1 : 0);
            });
            for (int i = 0; i < deletedTasks.Length; i++)
            {
                int index = deletedTasks[i].Index;
                Task item = deletedTasks[i].Task;

                if (taskColl.Count >= index)
                {
                    taskColl.Insert(index, item);
                }
                else
                {
                    taskColl.Add(item);
                }                
            }

            Array.Sort(deletedTasks, (a, b) =>
            {
                return a.OrigIndex > b.OrigIndex ? 1 : (a.OrigIndex < b.OrigIndex ? -1 : 0);
            });
            for (int i = 0; i < deletedTasks.Length; i++)
            {
                originalList.Insert(deletedTasks[i].OrigIndex, deletedTasks[i].Task);
            }
            foreach (DeletingTask dt in deletedTasks)
            {
                if (dt.Parent != null)
                    dt.Parent.AdoptChild(dt.Task);
            }
            this.EndUpdate();
        }
        /// <summary>
        /// Skips any selected task whose outline parent is also selected. The project summary
        /// aborts the whole delete with an error, and group tasks, alias tasks and nulls are
        /// ignored. Each remaining task is recorded with its parent, collection index and original
        /// index, which are the values the undo path uses.
        /// </summary>
        internal void DeleteTask()
        {
            List<Task> tasksToDelete = new List<Task>();
            Task[] selection = GetSelectedTasks();

            foreach (Task task in selection)
            {
                if (Array.IndexOf(selection, task.OutlineParent) == -1)
                    tasksToDelete.Add(task);
            }

            if (tasksToDelete.Count > 0)
            {
                List<Task> deletedTaskList = new List<Task>();
                List<DeletingTask> originalList = new List<DeletingTask>();
                string taskName = "";
                foreach (Task task in tasksToDelete)
                {
                    if (task == this._project.ProjectSummary)
                    {
                        MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Error_CannotDeleteProjectSummaryTask", "You cannot delete a project summary task."), "RenvaLin", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    else if (task != null && !(task is GroupTask) && !(task is AliasTask))
                    {
                        if (!deletedTaskList.Contains(task))
                        {
                            deletedTaskList.Add(task);
                            originalList.Add(new DeletingTask() { Task = task, Parent = task.OutlineParent, Index = this.Tasks.IndexOf(task), OrigIndex = Tasks.OriginalIndexOf(task) });
                        }
                        if (task.Name.Length > 0)
                            taskName = task.Name;
                    }
                }

                if (deletedTaskList.Count > 0)
                {
                    // Confirmation is asked only if at least one task has a non-empty name. With
                    // several tasks, every name is quoted and joined, for example 'A', 'B'. With
                    // one task, taskName is used.
                    if (taskName.Length > 0)
                    {
                        if (deletedTaskList.Count > 1)
                        {
                            string tasks = string.Empty;
                            foreach (Task t in deletedTaskList)
                                tasks += "'" + t.Name + "', ";
                            // Removes the trailing ", " left after the last name.
                            tasks = tasks.Remove(tasks.Length - 2, 2);
                            if (MessageBox.Show(string.Format(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Message_SureToDeleteTasks", "Are you sure you want to delete {0} tasks?"), tasks), C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Message_Confirmation", "Confirmation"), MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                                return;
                        }
                        else if (MessageBox.Show(string.Format(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Message_SureToDelete", "Are you sure you want to delete the \"{0}\" task?"), taskName), C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Message_Confirmation", "Confirmation"), MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                            return;
                    }

                    
                    DeleteTaskCommand command = new DeleteTaskCommand(this, originalList.ToArray());
                    command.Execute();
                    return;
                }
            }
        }
        #endregion
        #endregion

        #region Outdent Task
        /// <summary>
        /// Works only when the current row is past row 0 and inside the grid. Among selected tasks
        /// deeper than level 1, the shallowest level is found, and only tasks at exactly that level
        /// are outdented. For example, levels 2, 3, 2 outdent the two level-2 tasks. If no task is
        /// deeper than level 1, the level stays 0 and only a task with OutlineLevel 0 could match.
        /// </summary>
        internal void OutdentTask()
        {
            List<Task> tasks = new List<Task>();
            GridRowCollection rows = this._elementGridView.Rows;
            int rowIndex = this._elementGridView.Row;

            if (rowIndex > 0 && rowIndex < rows.Count)
            {
                int minOutlineLevel = 0;

                Task[] selection = GetSelectedTasks();

                foreach (Task task in selection)
                {
                    if (task != null && task.OutlineLevel > 1)
                    {
                        if (minOutlineLevel == 0 || task.OutlineLevel < minOutlineLevel)
                            minOutlineLevel = task.OutlineLevel;
                    }
                }

                foreach (Task task in selection)
                {
                    if (minOutlineLevel == task.OutlineLevel)
                    {
                        tasks.Add(task);
                    }
                }
            }
            if (tasks.Count > 0)
            {
                OutdentTaskCommand command = new OutdentTaskCommand(this, rowIndex, tasks.ToArray());
                command.Execute();
            }
        }
        #endregion

        #region Indent Task
        /// <summary>
        /// Like OutdentTask, except that tasks with OutlineIndex above 0 set the shallowest level,
        /// and only tasks at that level are passed to the command.
        /// </summary>
        internal void IndentTask()
        {
            List<Task> tasks = new List<Task>();
            GridRowCollection rows = this._elementGridView.Rows;
            int rowIndex = this._elementGridView.Row;

            if (rowIndex > 0 && rowIndex < rows.Count)
            {
                int minOutlineLevel = 0;

                Task[] selection = GetSelectedTasks();

                foreach (Task task in selection)
                {
                    if (task != null && task.OutlineIndex > 0)
                    {
                        if (minOutlineLevel == 0 || task.OutlineLevel < minOutlineLevel)
                            minOutlineLevel = task.OutlineLevel;
                    }                    
                }

                foreach (Task task in selection)
                {
                    if (minOutlineLevel == task.OutlineLevel)
                    {
                        tasks.Add(task); 
                    }
                }
            }

            if (tasks.Count > 0)
            {
                IndentTaskCommand command = new IndentTaskCommand(this, rowIndex, tasks.ToArray());
                command.Execute();            
            }
        }

        #endregion

        /// <summary>
        /// The value is stored on the filter definition for related summary rows.
        /// </summary>
        internal void ShowRelatedSummaryRowsAction(bool value)
        {
            FilterDefinition.ShowRelatedSummaryRows = value;
        }

        #region AddSummaryTask
        /// <summary>
        /// When a subtask is supplied, it is first inserted before the row's task and becomes the
        /// task to wrap. The summary takes that task's outline parent, goes in just before it and
        /// adopts it. With no row task, the summary is appended. When a comparer is active, the
        /// collection is sorted again before the summary's row is selected.
        /// </summary>
        internal void AddSummaryTaskAction(int rowIndex, Task summaryTask, Task subTask)
        {
            TaskCollection taskCollection = this.Project.Tasks;
            GridRowCollection rows = this._elementGanttChartView.Rows;
            Task rowTask = rowIndex > -1 ? Util.GetRowBaseTask(rows[rowIndex]) as Task : null;

            if (subTask != null)
            {
                this.AddTask(rowIndex, subTask);
                rowTask = subTask;
            }

            if (rowTask != null)
            {
                int taskIndex = taskCollection.IndexOf(rowTask.ID);

                summaryTask.OutlineParent = taskCollection[taskIndex].OutlineParent;

                taskCollection.Insert(taskIndex, summaryTask);

                summaryTask.AdoptChild(rowTask);
            }
            else
            {
                taskCollection.Add(summaryTask);
            }

            if (this.CurrentComparer != null)
                taskCollection.SortInternal();

            SelectedTaskIndex = IndexOfTask(summaryTask);
        }

        /// <summary>
        /// The subtask is removed first. The summary's remaining children are then handed to its
        /// own parent before the summary is removed. The loop always takes index 0 and ends only
        /// because adopting a child elsewhere takes it out of summaryChildren.
        /// </summary>
        internal void UndoAddSummaryTaskAction(Task summaryTask, Task subTask)
        {
            TaskCollection taskCollection = this.Tasks;

            if (subTask != null)
            {
                taskCollection.RemoveTask(subTask);
            }

            Task parent = summaryTask.OutlineParent;
            OutlineChildren summaryChildren = summaryTask.OutlineChildren;
            while (summaryChildren.Count > 0)
            {
                parent.AdoptChild(summaryChildren[0]);
            }
            taskCollection.RemoveTask(summaryTask);
        }

        /// <summary>
        /// A summary task created in automatic mode, with the localized default name.
        /// </summary>
        private Task CreateNewSummaryTask() 
        {
            return new Task() { Name = C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "NewSummaryTaskName", "<New Summary Task>"), Summary = true, Mode = TaskMode.Automatic };
        }
        #endregion

        #region SplitTask
        /// <summary>
        /// Splits the task and date found by the last chart hit test, that is, under the pointer,
        /// and passes 1 to the command.
        /// </summary>
        internal void SplitTask()
        {
            SplitTaskCommand command = new SplitTaskCommand(this, this._hitTestChartInfo.Task, this._hitTestChartInfo.CurrentDate, 1);
            command.Execute();
        }

        /// <summary>
        /// Scans from row 1 and skips row 0. A row matches when it holds the task itself or a
        /// TaskWrapper around it. The method returns 0 when no row matches.
        /// </summary>
        private int IndexOfRegularTask(Task task)
        {
            GridRowCollection rows = this._elementGanttChartView.Rows;
            int index = 0;
            for (int i = 1; i < rows.Count; i++)
            {
                BaseTask rowTask = Util.GetRowBaseTask(rows[i]);
                if (task == rowTask)
                {
                    index = i;
                    break;
                }
                else if (rowTask is TaskWrapper && (rowTask as TaskWrapper).WrappedTask == task)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        internal int IndexOfTask(BaseTask task)
        {
            return IndexOfTask(task, 0);
        }

        /// <summary>
        /// Matches by ID rather than by reference, starting at offsetIndex. Returns -1 for a null
        /// task or when no row matches.
        /// </summary>
        private int IndexOfTask(BaseTask task, int offsetIndex)
        {
            if (task == null)
                return -1;
            GridRowCollection rows = this._elementGanttChartView.Rows;
            int index = -1;
            for (int i = offsetIndex; i < rows.Count; i++)
            {
                BaseTask rowTask = Util.GetRowBaseTask(rows[i]);
                if (rowTask != null && rowTask.ID == task.ID)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
        #endregion

        /// <summary>
        /// Each zoom entry point only builds the matching command for this control and executes it.
        /// </summary>
        internal void ZoomSelectedTask()
        {
            ZoomSelectedTaskCommand command = new ZoomSelectedTaskCommand(this);
            command.Execute();            
        }

        internal void ExcuteZoomEntireProject()
        {
            ZoomEntireProjectCommand command = new ZoomEntireProjectCommand(this);
            command.Execute();
        }

        internal void ExcuteZoomIn()
        {
            ZoomInCommand command = new ZoomInCommand(this);
            command.Execute();
        }

        internal void ExcuteZoomOut()
        {
            ZoomOutCommand command = new ZoomOutCommand(this);
            command.Execute();
        }

        #endregion
    }
}

/*
 * Undoable edits for a RenvaLin Gantt view are modelled as command objects. Each command records
 * whatever state it needs (column visibility, outline parents, children, row offsets, deleted-task
 * records) when it is built or before it runs, then delegates the real change to an action method
 * on the view. BaseCommand.Execute adds the command to the view's undo list the first time it runs
 * and then calls Do; Unexecute calls Undo. Most subclasses override Execute(bool)/Unexecute(bool)
 * so that the view's Before/After events can veto or roll back the change. Their Do and Undo often
 * call back into Execute(false)/Unexecute(false), so replays from the undo/redo lists skip the
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Serves as the base class for the commands of <see cref="RenvaLin"/>.
    /// </summary>
    public abstract partial class BaseCommand
    {
        #region variables
        /// <summary>
        /// The view that created the command; every Do and Undo in this file works through this
        /// view's action methods and event raisers.
        /// </summary>
        private RenvaLin _view;
        /// <summary>
        /// Gets the Gantt View which executed the command.
        /// </summary>
        public RenvaLin View
        {
            get { return _view; }
        }
        #endregion

        #region protected members
        /// <summary>
        /// Indicates whether this command has been just created and has not been run yet.
        /// The value is set to false after executing the command the first time.
        /// </summary>
        protected bool IsFirstTime = true;

        /// <summary>
        /// Creates an instance of the command.
        /// </summary>
        /// <param name="view">Gantt View which will execute the command</param>
        protected BaseCommand(RenvaLin view)
        {
            _view = view;
        }

        #endregion

        #region public members
        /// <summary>
        /// Executes the command.
        /// </summary>
        public virtual void Execute()
        {
            // The public entry point always passes true, so calls from outside raise events;
            // internal replays pass false.
            Execute(true);
        }
        /// <summary>
        /// Executes the command. To be overridden in child classes.
        /// </summary>
        /// <param name="doEvents">Allows command to raise various events before and after the operation</param>
        /// <returns>Indicates whether the command has been executed successfully</returns>
        internal virtual bool Execute(bool doEvents)
        {
            // The base order registers the command before Do runs. The registration only has an
            // effect on the first execution (see IsFirstTime).
            AddCommandToUndoStack();
            Do();
            return true;
        }

        /// <summary>
        /// Cancels the changes made by the command.
        /// </summary>
        public virtual void Unexecute()
        {
            Unexecute(true);
        }

        /// <summary>
        /// Cancels the changes made by the command. To be overridden in child classes.
        /// </summary>
        /// <param name="doEvents">Allows command to raise various events before and after the operation</param>
        /// <returns>Indicates whether the command has been executed successfully</returns>
        internal virtual bool Unexecute(bool doEvents)
        {
            // The base undo only reverts state; it does not touch the view's command lists, which
            // the view manages itself.
            Undo();
            return true;
        }
        #endregion

        #region virtuals

        /// <summary>
        /// The method that performs the command.
        /// </summary>
        protected virtual void Do()
        {
        }
        /// <summary>
        /// The method that reverts back the command. 
        /// </summary>
        protected virtual void Undo()
        {
        }
        #endregion

        #region internal members

        /// <summary>
        /// Adds the command to the undo stack of the Gantt View.
        /// </summary>
        protected void AddCommandToUndoStack()
        {
            // The guard makes registration happen once per command: the first run pushes it and
            // clears the redo list. Later runs, such as a redo replaying the same object, neither
            // push it a second time nor clear redo again.
            if (IsFirstTime)
            {
                _view.AddCommand(this);
                _view.ClearRedo();
                IsFirstTime = false;
            }
        }
        #endregion
    }

    /// <summary>
    /// A stack of commands that can empty itself, disposing each popped command that implements
    /// IDisposable, for example AddNewBlankRowCommand, which owns the Task it created.
    /// </summary>
    internal class CommandStack : Stack<BaseCommand>
    {
        public void ClearAndDispose()
        {
            while (this.Count > 0)
            {
                // Commands that are not IDisposable are simply popped and dropped.
                IDisposable d = this.Pop() as IDisposable;
                if (d != null)
                {
                    d.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Swaps between two snapshots of a column list, each holding the column order and every
    /// column's Visible flag. Both SavePreviousState and SaveNextState must be called before the
    /// command runs, otherwise Do or Undo reads null fields.
    /// </summary>
    class ChangeColumnsCommand : BaseCommand
    {
        #region variables
        private List<BaseColumn> _prevColumns;
        private List<BaseColumn> _nextColumns;
        private bool[] _prevVisibleStates;
        private bool[] _nextVisibleStates;
        #endregion

        #region constructor

        public ChangeColumnsCommand(RenvaLin view)
            : base(view)
        {
        }
        #endregion

        #region performer
        protected override void Do()
        {
            // The visibility array was filled from the same list in SaveNextState, so index i in
            // the array matches column i in the list.
            for (int i = 0; i < _nextColumns.Count; i++)
            {
                _nextColumns[i].Visible = _nextVisibleStates[i];
            }
            View.ChangeColumnsAction(_nextColumns);
        }

        protected override void Undo()
        {
            for (int i = 0; i < _prevColumns.Count; i++)
            {
                _prevColumns[i].Visible = _prevVisibleStates[i];
            }
            View.ChangeColumnsAction(_prevColumns);
        }
        #endregion

        #region methods for saving state of column

        public void SavePreviousState(IList<BaseColumn> columns)
        {
            // The snapshot is a new list, so later reordering of the caller's collection does not
            // change it. Both snapshots share the same column objects, which is why each Visible
            // flag is stored separately in an array and written back on Do or Undo.
            _prevColumns = new List<BaseColumn>();
            _prevColumns.AddRange(columns);
            _prevVisibleStates = new bool[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                _prevVisibleStates[i] = columns[i].Visible;
            }
        }

        public void SaveNextState(IList<BaseColumn> columns)
        {
            _nextColumns = new List<BaseColumn>();
            _nextColumns.AddRange(columns);
            _nextVisibleStates = new bool[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                _nextVisibleStates[i] = columns[i].Visible;
            }
        }
        #endregion
    }

    /// <summary>
    /// Base for single-step up/down moves. It remembers each task's outline parent before any move,
    /// so UnMove can restore the hierarchy. Subclasses set _done to false when the move is
    /// impossible, which keeps a no-op off the undo list.
    /// </summary>
    abstract class MoveCommand : BaseCommand
    {
        #region variables
        private Task[] _tasks;
        private Task[] _prevOutlineParents;
        #endregion

        #region abstracts
        protected abstract void Move(Task[] task);
        protected abstract void UnMove(Task[] task, Task[] prevOutlineParent);
        #endregion

        #region private members
        /// <summary>
        /// Starts true and is only ever set to false, by Move when the selection is already at the
        /// edge of the task list.
        /// </summary>
        protected bool _done = true;
        #endregion

        #region constructor
        public MoveCommand(RenvaLin view, Task[] tasks)
            : base(view)
        {
            _tasks = tasks;

            // Parents are captured here, at construction, in an array parallel to _tasks:
            // _prevOutlineParents[i] belongs to _tasks[i].
            _prevOutlineParents = new Task[tasks.Length];
            for (int i = 0; i < tasks.Length; i++)
            {
                _prevOutlineParents[i] = tasks[i].OutlineParent;
            }
        }
        #endregion

        #region performer
        internal override bool Execute(bool doEvents)
        {
            if (doEvents)
            {
                // A veto in the before-event returns before anything has changed, so no rollback
                // is needed.
                if (!View.RaiseBeforeMoveTasks(_tasks))
                {
                    return false;
                }
            }
            Do();
            if (doEvents)
            {
                // If the after-event rejects the move, Undo restores the tasks and the command is
                // never registered.
                if (!View.RaiseAfterMoveTasks(_tasks))
                {
                    Undo();
                    return false;
                }
            }
            // Unlike the base class, registration happens after Do and only when the move really
            // took place.
            if (_done)
            {
                AddCommandToUndoStack();
            }
            return true;
        }

        internal override bool Unexecute(bool doEvents)
        {
            if (doEvents)
            {
                // Undoing a move is itself a move, so it raises the same Before/After move events.
                // A rejection after Undo re-applies the move with Do.
                if (!View.RaiseBeforeMoveTasks(_tasks))
                {
                    return false;
                }
            }
            Undo();
            if (doEvents)
            {
                if (!View.RaiseAfterMoveTasks(_tasks))
                {
                    Do();
                    return false;
                }
            }
            return true;
        }

        protected override void Do()
        {
            Move(_tasks);
        }

        protected override void Undo()
        {
            UnMove(_tasks, _prevOutlineParents);
        }
        #endregion
    }

    class MoveUpCommand : MoveCommand
    {
        public MoveUpCommand(RenvaLin view, Task[] task)
            : base(view, task)
        {
        }

        protected override void Move(Task[] task)
        {
            // Only the first task's index is checked. If it sits at index 0 (already at the top),
            // or the array is empty, nothing moves and _done becomes false. At index 3 the move
            // proceeds.
            if (task.Length != 0 && View.Tasks.IndexOf(task[0]) > 0)
            {
                View.MoveUpAction(task);
            }
            else
            {
                _done = false;
            }
        }

        protected override void UnMove(Task[] task, Task[] prevOutlineParent)
        {
            View.UndoMoveUpAction(task, prevOutlineParent);
        }
    }

    class MoveDownCommand : MoveCommand
    {
        public MoveDownCommand(RenvaLin view, Task[] task)
            : base(view, task)
        {
        }

        protected override void Move(Task[] task)
        {
            // Only the last task's index is checked. With 10 tasks, a last index of 9 is not below
            // 9, so nothing moves and _done becomes false; at index 7 the move proceeds.
            if (task.Length != 0 && View.Tasks.IndexOf(task[task.Length - 1]) < View.Tasks.Count - 1)
            {
                View.MoveDownAction(task);
            }
            else
            {
                _done = false;
            }
        }

        protected override void UnMove(Task[] task, Task[] prevOutlineParent)
        {
            View.UndoMoveDownAction(task, prevOutlineParent);
        }
    }

    /// <summary>
    /// Moves tasks by a row offset. For oldRow 2 and newRow 5, Do shifts by +3 and Undo shifts by
    /// -3, also passing the outline parents saved at construction so the hierarchy is restored.
    /// </summary>
    class MoveByCommand : BaseCommand
    {
        #region variables
        private Task[] _tasks;
        private Task[] _prevOutlineParents;
        private int _oldRow;
        private int _newRow;
        #endregion

        #region constructor
        public MoveByCommand(RenvaLin view, Task[] tasks, int oldRow, int newRow)
            : base(view)
        {
            _tasks = tasks;

            _prevOutlineParents = new Task[tasks.Length];
            for (int i = 0; i < tasks.Length; i++)
            {
                _prevOutlineParents[i] = tasks[i].OutlineParent;
            }

            _oldRow = oldRow;
            _newRow = newRow;

        }
        #endregion

        #region performer
        protected override void Do()
        {
            View.MoveTasks(_tasks, _newRow - _oldRow);
        }

        internal override bool Execute(bool doEvents)
        {
            if (doEvents)
            {
                if (!View.RaiseBeforeMoveTasks(_tasks))
                {
                    return false;
                }
            }
            Do();
            if (doEvents)
            {
                if (!View.RaiseAfterMoveTasks(_tasks))
                {
                    Undo();
                    return false;
                }
            }
            // Here registration follows every move that was not rejected; there is no _done check.
            // Unexecute is not overridden, so undo uses the base path with no events.
            AddCommandToUndoStack();
            return true;
        }

        protected override void Undo()
        {
            View.MoveTasks(_tasks, _oldRow - _newRow, _prevOutlineParents);
        }
        #endregion
    }

    /// <summary>
    /// Do and Undo route through Execute(false)/Unexecute(false), so replays from the undo/redo
    /// lists reuse the same logic without raising events.
    /// </summary>
    class AddTaskCommand : BaseCommand
    {
        #region variables
        private Task _task; // the added Task
        private int _rowIndex; // the row index where the new Task will be inserted
        #endregion

        #region constructor
        public AddTaskCommand(RenvaLin view, int rowIndex, Task task)
            : base(view)
        {
            _rowIndex = rowIndex;
            _task = task;
        }
        #endregion

        #region performer
        protected override void Do()
        {
            Execute(false);
        }

        internal override bool Execute(bool doEvents)
        {
            if (doEvents)
            {
                if (!View.RaiseBeforeAddTask(_task))
                {
                    Undo();
                    return false;
                }
            }
            // IsFirstTime is read before AddCommandToUndoStack sets it to false, so dequeue is
            // true only on the first execution. The value is passed on to AddTaskAction.
            bool dequeue = IsFirstTime;
            AddCommandToUndoStack();
            View.AddTaskAction(_rowIndex, _task, dequeue);
            return true;
        }

        protected override void Undo()
        {
            Unexecute(false);
        }

        internal override bool Unexecute(bool doEvents)
        {
            // The task is removed before the event is raised. If the handler rejects the removal,
            // Do inserts it again and false is returned.
            View.UndoAddTaskAction(_task);
            if (doEvents)
            {
                if (!View.RaiseBeforeRemoveTask(_task))
                {
                    Do();
                    return false;
                }
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Deletes several tasks at once and keeps a DeletingTask record for each, which
    /// UndoDeleteTaskAction uses to put them back.
    /// </summary>
    class DeleteTaskCommand : BaseCommand
    {
        #region variables

        private DeletingTask[] _deletedTasks; // the deleted Tasks

        #endregion

        #region constructor
        public DeleteTaskCommand(RenvaLin view, DeletingTask[] deletedTasks)
            : base(view)
        {
            _deletedTasks = deletedTasks;
        }
        #endregion

        #region performer

        protected override void Do()
        {
            Execute(false);
        }

        internal override bool Execute(bool doEvents)
        {
            // Every task is offered to the before-remove event before any deletion, so a single
            // veto cancels the whole command and nothing changes. With doEvents false, the loop
            // does nothing.
            foreach (var deletingTask in _deletedTasks)
            {
                if (doEvents)
                {
                    if (!View.RaiseBeforeRemoveTask(deletingTask.Task))
                    {
                        return false;
                    }
                }
            }
            // The view receives only the Task objects; the full records are kept for undo.
            View.DeleteTaskAction(_deletedTasks.Select(d => d.Task).ToArray());
            AddCommandToUndoStack();
            return true;
        }

        protected override void Undo()
        {
            Unexecute(false);
        }

        internal override bool Unexecute(bool doEvents)
        {
            // All tasks are restored first, then each is announced. If any before-add handler
            // rejects, Do deletes the whole set again.
            View.UndoDeleteTaskAction(_deletedTasks);
            foreach (var deletingTask in _deletedTasks)
            {
                if (doEvents)
                {
                    if (!View.RaiseBeforeAddTask(deletingTask.Task))
                    {
                        Do();
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// A record pairing a deleted Task with its parent and two index values. The code that creates
    /// the DeleteTaskCommand fills it in, and UndoDeleteTaskAction reads it back when restoring.
    /// </summary>
    class DeletingTask
    {
        #region variables

        public Task Task { get; set; }
        public Task Parent { get; set; }
        public int Index { get; set; }
        public int OrigIndex { get; set; }

        #endregion
    }
    /// <summary>
    /// Represents a command which adds a Summary Task to the Gantt View including some additional Tasks under it.
    /// </summary>
    class AddSummaryTaskCommand : BaseCommand
    {
        #region variables
        private Task _summaryTask; // the added Task
        private Task _subTask; // task below the added summary Task
        private int _rowIndex; // the row index where the summaryTask will be added
        #endregion

        #region constructor
        public AddSummaryTaskCommand(RenvaLin view, int rowIndex, Task summaryTask, Task subTask)
            : base(view)
        {
            _rowIndex = rowIndex;
            _summaryTask = summaryTask;
            _subTask = subTask;
        }
        #endregion

        #region performer
        protected override void Do()
        {
            Execute(false);
        }

        protected override void Undo()
        {
            Unexecute(false);
        }

        internal override bool Execute(bool doEvents)
        {
            // The subtask is optional. If it is null, or its before-add event is vetoed, null is
            // passed instead and the summary task is added alone; a subtask veto does not cancel
            // the command.
            Task newSubTask = _subTask;
            if (doEvents && (newSubTask != null))
            {
                if (!View.RaiseBeforeAddTask(newSubTask))
                {
                    newSubTask = null;
                }
            }

            if (doEvents)
            {
                // The subtask's event has already been raised by this point. A veto of the summary
                // task still cancels the whole command before anything is registered or added.
                if (!View.RaiseBeforeAddTask(_summaryTask))
                {
                    return false;
                }
            }

            // As in the base class, registration comes before the view action.
            AddCommandToUndoStack();
            View.AddSummaryTaskAction(_rowIndex, _summaryTask, newSubTask);
            return true;
        }

        internal override bool Unexecute(bool doEvents)
        {
            // This mirrors Execute: a veto on removing the subtask only replaces it with null,
            // while a veto on the summary task cancels the undo.
            Task newSubTask = _subTask;
            if (doEvents && (newSubTask != null))
            {
                if (!View.RaiseBeforeRemoveTask(newSubTask))
                {
                    newSubTask = null;
                }
            }

            if (doEvents)
            {
                if (!View.RaiseBeforeRemoveTask(_summaryTask))
                {
                    return false;
                }
            }

            View.UndoAddSummaryTaskAction(_summaryTask, newSubTask);
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Inserts an empty row backed by a Task that the command creates itself and owns. It is
    /// IDisposable so CommandStack.ClearAndDispose can release that Task.
    /// </summary>
    class AddNewBlankRowCommand : BaseCommand, IDisposable
    {
        #region variables

        private int _rowIndex; // the row index where the new Task will be inserted
        private Task _task;
        #endregion

        #region constructor
        public AddNewBlankRowCommand(RenvaLin view, int rowIndex)
            : base(view)
        {
            _rowIndex = rowIndex;
        }
        #endregion

        #region performer
        protected override void Do()
        {
            Execute(false);
        }

        internal override bool Execute(bool doEvents)
        {
            // The Task is created lazily on the first execution and reused afterwards, so a redo
            // re-inserts the same instance rather than a new one.
            if (_task == null)
            {
                _task = new Task();
            }
            if (doEvents)
            {
                if (!View.RaiseBeforeAddTask(_task))
                {
                    return false;
                }
            }
            View.AddNewBlankRowAction(_rowIndex, _task);
            AddCommandToUndoStack();
            return true;
        }

        protected override void Undo()
        {
            Unexecute(false);
        }

        internal override bool Unexecute(bool doEvents)
        {
            // Unlike AddTaskCommand, the removal event is raised before anything is removed, so a
            // veto leaves the row in place.
            if (doEvents)
            {
                if (!View.RaiseBeforeRemoveTask(_task))
                {
                    return false;
                }
            }
            View.UndoAddBlankRowAction(_task);
            return true;
        }
        #endregion

        #region interface members
        public void Dispose()
        {
            // A command that never executed has no Task, so there is nothing to dispose.
            if (_task != null)
            {
                _task.Dispose();
            }
        }
        #endregion
    }


    /// <summary>
    /// Outdents several tasks in one view call. For each task it records the outline parent and a
    /// copy of the current outline children, so Undo can hand both back task by task.
    /// </summary>
    class OutdentTaskCommand : BaseChangeTasksCommand
    {
        #region variables
        private int _rowIndex;
        private Task[] _oldOutlineParents;
        private List<Task>[] _oldChildren;
        #endregion

        #region constructor

        public OutdentTaskCommand(RenvaLin view, int rowIndex, Task[] tasks)
            : base(view, tasks)
        {
            _rowIndex = rowIndex;
            _tasks = tasks;
            // These are parallel arrays indexed like tasks; the foreach keeps its own counter i to
            // fill them.
            _oldOutlineParents = new Task[tasks.Length];
            _oldChildren = new List<Task>[tasks.Length];
            int i = 0;
            foreach (var task in tasks)
            {
                _oldOutlineParents[i] = task.OutlineParent;
                _oldChildren[i] = new List<Task>();
                // The children are copied into a new list, so the snapshot does not follow later
                // changes to the task's live OutlineChildren collection.
                foreach (Task child in task.OutlineChildren)
                {
                    _oldChildren[i].Add(child);
                }
                i++;
            }
        }
        #endregion

        #region performer
        protected override void Do()
        {
            // Do acts on all tasks in a single call, while Undo restores them one at a time in
            // array order using the saved parent and children.
            View.OutdentTaskAction(_rowIndex, _tasks);
        }

        protected override void Undo()
        {
            for (int i = 0; i < _tasks.Length; i++)
            {
                View.UndoOutdentTaskAction(_rowIndex, _tasks[i], _oldOutlineParents[i], _oldChildren[i]);
            }
        }
        #endregion
    }

    /// <summary>
    /// Indents several tasks in one view call and records each task's outline parent beforehand, so
    /// Undo can put each task back under that parent.
    /// </summary>
    class IndentTaskCommand : BaseChangeTasksCommand
    {
        #region variables
        private int _rowIndex;
        private Task[] _oldOutlineParents;
        #endregion

        #region constructor

        public IndentTaskCommand(RenvaLin view, int rowIndex, Task[] tasks)
            : base(view, tasks)
        {
            _rowIndex = rowIndex;
            _tasks = tasks;
            _oldOutlineParents = new Task[tasks.Length];

            for (int i = 0; i < tasks.Length; i++)
            {
                _oldOutlineParents[i] = tasks[i].OutlineParent;
            }
        }
        #endregion

        #region performer
        protected override void Do()
        {
            View.IndentTaskAction(_rowIndex, _tasks);
        }

        protected override void Undo()
        {
            // Tasks are restored one by one in array order; each call receives the parent that
            // task had before the indent.
            for (int i = 0; i < _tasks.Length; i++)
            {
                View.UndoIndentTaskAction(_rowIndex, _tasks[i], _oldOutlineParents[i]);
            }
        }

        #endregion
    }
}

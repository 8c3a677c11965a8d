/*
 * Replaces a task's whole state and restores it from a snapshot and the initialized flag, both
 * taken at construction. Its Execute and Unexecute skip the before-edit event, so only the
 * after-edit event can veto, and a veto reverts the change.
 */
namespace C1.Win.GanttView
{
    internal class ChangeTaskCommand : BaseChangeTaskCommand
    {
        private TaskState _prevState;
        private TaskState _nextState;
        private bool _initialized;

        public ChangeTaskCommand(RenvaLin view, Task task, TaskState nextState)
            : base(view, task)
        {
            _prevState = task.CreateTaskState();
            _nextState = nextState;
            _initialized = task.Initialized;
        }

        protected override void Do()
        {
            View.ChangeTaskAction(_task as Task, _nextState);
        }

        protected override void Undo()
        {
            View.ChangeTaskAction(_task as Task, _prevState);
            // Set after the state is restored, so the flag read at construction is the one left on
            // the task.
            _task.Initialized = _initialized;
        }

        internal override bool Execute(bool doEvents)
        {
            Do();
            if (doEvents && !View.RaiseAfterEditTask(_task))
            {
                Undo();
                return false;
            }
            AddCommandToUndoStack();
            return true;
        }

        internal override bool Unexecute(bool doEvents)
        {
            Undo();
            if (doEvents && !View.RaiseAfterEditTask(_task))
            {
                Do();
                return false;
            }
            return true;
        }
    }
}

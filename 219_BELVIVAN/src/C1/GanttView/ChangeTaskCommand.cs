/*
 * Replaces a task's whole state with one supplied by the caller, and on undo restores the state
 * captured at construction. Unlike the other single-task commands it raises only the after-edit
 * event. The change therefore cannot be vetoed before it happens, only rolled back afterwards.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal class ChangeTaskCommand : BaseChangeTaskCommand
    {
        private TaskState _prevState;
        private TaskState _nextState;
        private bool _initialized;

        public ChangeTaskCommand(RenvaLin view, Task task, TaskState nextState) : base(view, task)
        {
            _prevState = task.CreateTaskState();
            _nextState = nextState;
            _initialized = task.Initialized;
        }

        protected override void Do()
        {
            View.ChangeTaskAction((Task)_task, _nextState);
        }

        protected override void Undo()
        {
            // Initialized is restored separately, after the saved state is re-applied.
            View.ChangeTaskAction((Task)_task, _prevState);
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

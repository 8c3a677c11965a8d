/*
 * Applies the single-task veto-and-rollback protocol to an array of tasks. Every task must pass
 * the before-edit event before Do runs once for all of them, and each must then pass the
 * after-edit event.
 */
namespace C1.Win.GanttView
{
    internal abstract class BaseChangeTasksCommand : BaseCommand
    {
        protected Task[] _tasks;

        public BaseChangeTasksCommand(RenvaLin view, Task[] task)
            : base(view)
        {
            _tasks = task;
        }

        internal override bool Execute(bool doEvents)
        {
            foreach (Task task in _tasks)
            {
                // The first vetoing task aborts the whole command before anything has changed.
                if (doEvents && !View.RaiseBeforeEditTask(task))
                {
                    return false;
                }
            }
            Do();
            foreach (Task task in _tasks)
            {
                if (doEvents && !View.RaiseAfterEditTask(task))
                {
                    // Undo reverts every task, including those whose after-edit event already
                    // passed.
                    Undo();
                    return false;
                }
            }
            AddCommandToUndoStack();
            return true;
        }

        internal override bool Unexecute(bool doEvents)
        {
            foreach (Task task in _tasks)
            {
                if (doEvents && !View.RaiseBeforeEditTask(task))
                {
                    return false;
                }
            }
            Undo();
            foreach (Task task in _tasks)
            {
                if (doEvents && !View.RaiseAfterEditTask(task))
                {
                    Do();
                    return false;
                }
            }
            return true;
        }
    }
}

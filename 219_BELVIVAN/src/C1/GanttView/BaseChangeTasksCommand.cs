/*
 * Applies one change to several tasks with edit events for each task, using the single-task
 * pattern across an array. Every task's before-edit event must pass before Do runs, and the first
 * veto stops with no change made.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal abstract class BaseChangeTasksCommand : BaseCommand
    {
        protected Task[] _tasks;

        public BaseChangeTasksCommand(RenvaLin view, Task[] task) : base(view)
        {
            _tasks = task;
        }

        internal override bool Execute(bool doEvents)
        {
            foreach (var task in _tasks)
            {
                if (doEvents && !View.RaiseBeforeEditTask(task))
                    return false;
            }

            Do();

            // After Do, the after-edit events are raised in array order. If, say, the second of
            // three tasks vetoes, Undo reverses the change for all three, even though the first
            // task's event has already fired.
            foreach (var task in _tasks)
            {
                if (doEvents && !View.RaiseAfterEditTask(task))
                {
                    Undo();
                    return false;
                }
            }

            AddCommandToUndoStack();
            return true;
        }

        internal override bool Unexecute(bool doEvents)
        {
            foreach (var task in _tasks)
            {
                if (doEvents && !View.RaiseBeforeEditTask(task))
                    return false;
            }

            Undo();

            // Unexecute mirrors this: any after-edit veto re-applies Do for every task.
            foreach (var task in _tasks)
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

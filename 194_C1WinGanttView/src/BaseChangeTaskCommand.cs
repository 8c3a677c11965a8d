/*
 * Base for undoable edits to one task: when doEvents is true, Do and Undo are wrapped in the
 * view's before-edit and after-edit events. A veto before the change leaves the task untouched,
 * and a veto after it reverses the change just made.
 */
namespace C1.Win.GanttView
{
    internal abstract class BaseChangeTaskCommand : BaseCommand
    {
        protected BaseTask _task;

        public BaseChangeTaskCommand(RenvaLin view, BaseTask task)
            : base(view)
        {
            _task = task;
        }

        internal override bool Execute(bool doEvents)
        {
            if (doEvents && !View.RaiseBeforeEditTask(_task))
            {
                return false;
            }
            Do();
            if (doEvents && !View.RaiseAfterEditTask(_task))
            {
                Undo();
                return false;
            }
            // Reached only when no event vetoed, so rejected edits never enter undo history.
            AddCommandToUndoStack();
            return true;
        }

        internal override bool Unexecute(bool doEvents)
        {
            if (doEvents && !View.RaiseBeforeEditTask(_task))
            {
                return false;
            }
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

/*
 * Wraps a single-task edit in the view's before and after edit events so that the edit can be
 * vetoed and rolled back. Execute and Unexecute run the subclass's Do or Undo between the two
 * events. A veto before the change returns false with nothing done. A veto after it reverses the
 * change and returns false.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;

    internal abstract class BaseChangeTaskCommand : BaseCommand
    {
        protected BaseTask _task;

        public BaseChangeTaskCommand(RenvaLin view, BaseTask task) : base(view)
        {
            _task = task;
        }

        internal override bool Execute(bool doEvents)
        {
            if (doEvents && !View.RaiseBeforeEditTask(_task))
                return false;

            Do();

            if (doEvents && !View.RaiseAfterEditTask(_task))
            {
                Undo();
                return false;
            }

            // This is reached only when both events pass or doEvents is false, so a vetoed edit
            // never reaches the undo stack.
            AddCommandToUndoStack();
            return true;
        }

        internal override bool Unexecute(bool doEvents)
        {            
            if (doEvents && !View.RaiseBeforeEditTask(_task))
                return false;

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

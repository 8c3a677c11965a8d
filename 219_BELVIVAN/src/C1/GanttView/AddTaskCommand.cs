/*
 * Adds one task at a row as an undoable command, with add and remove events that can cancel either
 * direction.
 */
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    internal class AddTaskCommand : BaseCommand
    {
        Task _task;
        int _rowIndex;

        public AddTaskCommand(RenvaLin view, int rowIndex, Task task)
            : base(view)
        {
            _rowIndex = rowIndex;
            _task = task;
        }

        protected override void Do()
        {
            Execute(false);
        }

        internal override bool Execute(bool doEvents)
        {
            if (doEvents && !View.RaiseBeforeAddTask(_task))
            {
                // On a veto, Undo runs Unexecute(false), which calls the view's undo action for
                // the task before false is returned.
                Undo();
                return false;
            }
            // Read before AddCommandToUndoStack clears IsFirstTime, so the view learns whether
            // this is the first add (true) or a redo (false).
            bool firstTime = IsFirstTime;
            AddCommandToUndoStack();
            View.AddTaskAction(_rowIndex, _task, firstTime);
            return true;
        }

        protected override void Undo()
        {
            Unexecute(false);
        }

        internal override bool Unexecute(bool doEvents)
        {
            // The task is removed first and the remove event is raised afterwards; if a handler
            // vetoes, Do adds the task back.
            View.UndoAddTaskAction(_task);

            if (doEvents && !View.RaiseBeforeRemoveTask(_task))
            {
                Do();
                return false;
            }

            return true;
        }
    }
}

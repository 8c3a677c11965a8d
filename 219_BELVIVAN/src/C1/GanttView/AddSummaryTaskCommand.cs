/*
 * Adds a summary task, with an optional subtask, at a row as an undoable command. When events are
 * raised, a veto on the subtask only drops the subtask for that run. A veto on the summary task
 * cancels the whole command. Undo follows the same rules through the remove events.
 */
using BELVIVAN.GanttView;

#nullable disable

namespace C1.GanttView
{
    internal class AddSummaryTaskCommand : BaseCommand
    {
        Task _summaryTask;
        Task _subTask;
        int _rowIndex;

        public AddSummaryTaskCommand(RenvaLin view, int rowIndex, Task summaryTask, Task subTask) : base(view)
        {
            _rowIndex = rowIndex;
            _summaryTask = summaryTask;
            _subTask = subTask;
        }

        #region ** BaseCommand implementation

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
            // A local copy, so a vetoed subtask is passed as null for this run only and the stored
            // subtask stays for a later redo.
            var subTask = _subTask;
            if (doEvents && subTask != null && !View.RaiseBeforeAddTask(subTask))
            {
                subTask = null;
            }
            if (doEvents && !View.RaiseBeforeAddTask(_summaryTask))
            {
                return false;
            }
            // Pushed to the undo stack before the view action runs.
            AddCommandToUndoStack();
            View.AddSummaryTaskAction(_rowIndex, _summaryTask, subTask);
            return true;
        }

        internal override bool Unexecute(bool doEvents)
        {
            var subTask = _subTask;
            if (doEvents && subTask != null && !View.RaiseBeforeRemoveTask(subTask))
            {
                subTask = null;
            }
            // A veto on the summary task aborts the undo, so nothing is removed, not even a
            // subtask whose event passed.
            if (doEvents && !View.RaiseBeforeRemoveTask(_summaryTask))
            {
                return false;
            }

            View.UndoAddSummaryTaskAction(_summaryTask, subTask);
            return true;
        }
        #endregion
    }
}

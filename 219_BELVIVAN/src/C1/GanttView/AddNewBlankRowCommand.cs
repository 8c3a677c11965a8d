/*
 * Inserts a blank task row into the view as an undoable command. Execute creates the Task only
 * once, so a redo after undo adds the same object back. Dispose releases that task when the
 * command is thrown away.
 */
using BELVIVAN.GanttView;
using System;

#nullable disable

namespace C1.GanttView
{
    internal class AddNewBlankRowCommand : BaseCommand, IDisposable
    {
        int _rowIndex;
        Task _task;

        public AddNewBlankRowCommand(RenvaLin view, int rowIndex) : base(view)
        {
            _rowIndex = rowIndex;
        }

        protected override void Do()
        {
            Execute(false);
        }

        internal override bool Execute(bool doEvents)
        {
            if (_task == null)
            {
                // Created only on the first run, so redo after undo re-adds the same Task instance
                // that undo removed.
                _task = new Task();
            }
            if (doEvents && !View.RaiseBeforeAddTask(_task))
            {
                return false;
            }
            View.AddNewBlankRowAction(_rowIndex, _task);
            // Registered after the view action; the base pushes the command and clears redo only
            // on the first call.
            AddCommandToUndoStack();
            return true;
        }

        protected override void Undo()
        {
            Unexecute(false);
        }

        internal override bool Unexecute(bool doEvents)
        {
            if (doEvents && !View.RaiseBeforeRemoveTask(_task))
            {
                return false;
            }
            View.UndoAddBlankRowAction(_task);
            return true;
        }

        public void Dispose()
        {
            // Disposes the task only if Execute has created it.
            if (_task != null)
            {
                _task.Dispose();
            }
        }
    }
}

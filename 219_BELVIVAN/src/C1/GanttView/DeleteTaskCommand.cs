/*
 * Deletes a set of tasks as one undoable command. A DeletingTask record is kept for each task,
 * holding its parent and position so undo can put it back.
 */
using BELVIVAN.GanttView;
using System.Linq;

namespace C1.GanttView
{
    internal class DeleteTaskCommand : BaseCommand
    {
        DeletingTask[] _deletedTasks;

        public DeleteTaskCommand(RenvaLin view, DeletingTask[] deletedTasks)
            : base(view)
        {
            _deletedTasks = deletedTasks;
        }

        protected override void Do()
        {
            Execute(false);
        }

        internal override bool Execute(bool doEvents)
        {
            // A single veto cancels the whole deletion before anything is removed.
            foreach (var t in _deletedTasks)
            {
                if (doEvents && !View.RaiseBeforeRemoveTask(t.Task))
                {
                    return false;
                }
            }
            // Only the Task objects go to the delete action; the parent and index records are kept
            // for undo.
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
            // Tasks are restored first and the add events raised after; a veto on any one of them
            // runs Do, which deletes all of them again.
            View.UndoDeleteTaskAction(_deletedTasks);

            foreach (var t in _deletedTasks)
            {
                if (doEvents && !View.RaiseBeforeAddTask(t.Task))
                {
                    Do();
                    return false;
                }
            }
            return true;
        }
    }

    internal class DeletingTask
    {
        // task that will be deleted
        public Task Task { get; set; }

        // Task's Parent
        public Task Parent { get; set; }

        // Index in the parent
        public int Index { get; set; }

        /// <summary>
        /// A second position value carried next to Index; this class only stores it.
        /// </summary>
        public int OrigIndex { get; set; } 
    }
}

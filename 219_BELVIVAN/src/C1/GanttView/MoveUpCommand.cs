/*
 * Moves tasks up, down or by a row offset as undoable commands. MoveCommand holds the shared flow:
 * raise a before-move event, move, raise an after-move event, and reverse the move if the
 * after-move event cancels. Subclasses supply the direction. Each command records every task's
 * outline parent at construction so undo can restore the outline. MoveByCommand moves by the
 * difference between the new and old rows and undoes by the opposite difference.
 */
using BELVIVAN.GanttView;

#nullable disable

namespace C1.GanttView
{
    internal abstract class MoveCommand : BaseCommand
    {
        Task[] _tasks;
        Task[] _prevOutlineParents;
        /// <summary>
        /// Starts true. Move sets it false when the selection is already at an edge, so the no-op
        /// is not pushed onto the undo stack.
        /// </summary>
        protected bool _done = true;

        public MoveCommand(RenvaLin view, Task[] tasks)
            : base(view)
        {
            _tasks = tasks;

            // clone parent for undo process
            _prevOutlineParents = new Task[tasks.Length];
            // Parents are captured before any move, so the command must be built before the tasks
            // change.
            for (int i = 0; i < tasks.Length; i++)
            {
                _prevOutlineParents[i] = tasks[i].OutlineParent;
            }
        }

        #region ** BaseCommand implementation

        internal override bool Execute(bool doEvents)
        {
            if (doEvents && !View.RaiseBeforeMoveTasks(_tasks))
            {
                return false;
            }
            Do();
            // The after event sees the tasks already moved; a veto reverses them with Undo and
            // returns false without touching the undo stack.
            if (doEvents &&  !View.RaiseAfterMoveTasks(_tasks))
            {
                Undo();
                return false;
            }
            
            // add to undo stack only if the move was done
            if (_done)
            {
                AddCommandToUndoStack();
            }
            return true;
        }

        /// <summary>
        /// Same two-event pattern in reverse: undo first, then redo if the after event cancels.
        /// </summary>
        internal override bool Unexecute(bool doEvents)
        {
            if (doEvents && !View.RaiseBeforeMoveTasks(_tasks))
            {
                return false;
            }
            Undo();
            if (doEvents && !View.RaiseAfterMoveTasks(_tasks))
            {
                Do();
                return false;
            }
            return true;
        }

        protected override void Do()
        {
            Move(_tasks);
        }

        protected override void Undo()
        {
            UnMove(_tasks, _prevOutlineParents);
        }

        #endregion

        protected abstract void Move(Task[] task);
        protected abstract void UnMove(Task[] task, Task[] prevOutlineParent);
    }

    internal class MoveUpCommand : MoveCommand
    {
        public MoveUpCommand(RenvaLin view, Task[] task)
            : base(view, task)
        {
        }

        #region ** override

        protected override void Move(Task[] task)
        {
            // Only the first task is checked. For example, if it sits at index 0 of the view's
            // task list it cannot go higher, so nothing moves and _done becomes false.
            if (task.Length > 0 && View.Tasks.IndexOf(task[0]) > 0)
            {
                View.MoveUpAction(task);
            }
            else
            {
                _done = false;
            }
        }

        protected override void UnMove(Task[] task, Task[] prevOutlineParent)
        {
            View.UndoMoveUpAction(task, prevOutlineParent);
        }
        #endregion
    }

    internal class MoveDownCommand : MoveCommand
    {
        public MoveDownCommand(RenvaLin view, Task[] task)
            : base(view, task)
        {
        }

        #region ** override

        protected override void Move(Task[] task)
        {
            // Only the last task is checked. With 10 tasks, index 9 is the bottom, so a selection
            // ending there is not moved.
            if (task.Length > 0 && View.Tasks.IndexOf(task[task.Length - 1]) < View.Tasks.Count - 1)
            {
                View.MoveDownAction(task);
            }
            else
            {
                _done = false;
            }
        }

        protected override void UnMove(Task[] task, Task[] prevOutlineParent)
        {
            View.UndoMoveDownAction(task, prevOutlineParent);
        }
        #endregion
    }

    internal class MoveByCommand : BaseCommand
    {
        Task[] _tasks;
        Task[] _prevOutlineParents;

        int _oldRow;
        int _newRow;

        public MoveByCommand(RenvaLin view, Task[] tasks, int oldRow, int newRow)
            : base(view)
        {
            _tasks = tasks;

            // clone parent for undo process
            _prevOutlineParents = new Task[tasks.Length];
            for (int i = 0; i < tasks.Length; i++)
            {
                _prevOutlineParents[i] = tasks[i].OutlineParent;
            }

            _oldRow = oldRow;
            _newRow = newRow;
        }

        protected override void Do()
        {
            // Example: moving from row 5 to row 2 passes an offset of -3, and Undo passes +3.
            View.MoveTasks(_tasks, _newRow - _oldRow);
        }

        internal override bool Execute(bool doEvents)
        {
            if (doEvents && !View.RaiseBeforeMoveTasks(_tasks))
            {
                return false;
            }
            Do();
            if (doEvents && !View.RaiseAfterMoveTasks(_tasks))
            {
                Undo();
                return false;
            }

            // Pushed whenever the events allow the move, with no edge check.
            AddCommandToUndoStack();
            return true;
        }

        protected override void Undo()
        {
            // Undo also hands the view the saved outline parents.
            View.MoveTasks(_tasks, _oldRow - _newRow, _prevOutlineParents);
        }
    }
}

/*
 * Sub-task commands share a base that copies the task's parts at construction and restores that
 * copy on Undo. Splitting and moving a sub-task build on it: each restores the parts first and
 * then the schedule snapshot through the finish-undo action. Splitting performs its change in its
 * own Execute rather than in Do.
 */
using System;

namespace C1.Win.GanttView
{
    internal class BaseSubTaskCommand : BaseTaskScheduleCommand
    {
        private Parts _parts;
        protected int _index = -1;

        public BaseSubTaskCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish, int index)
            : base(view, task, start, finish)
        {
            if (task.Parts != null)
            {
                // The copy is made before any change; it is null when the task has no parts, and
                // Undo then assigns null.
                _parts = new Parts(task.Parts, task);
            }
            _index = index;
        }

        protected override void Undo()
        {
            _task.Parts = _parts;
        }
    }

    internal class SplitTaskCommand : BaseSubTaskCommand
    {
        private double _duration;

        public SplitTaskCommand(RenvaLin view, BaseTask task, DateTime start, double duration)
            : base(view, task, start, DateTime.MaxValue, -1)
        {
            _duration = duration;
        }

        internal override bool Execute(bool doEvents)
        {
            if (doEvents && !View.RaiseBeforeEditTask(_task))
            {
                return false;
            }
            if (!_task.SplitTask(Start, _duration))
            {
                // When no split happens, the command reports success but puts nothing on the undo
                // stack.
                return true;
            }
            if (doEvents && !View.RaiseAfterEditTask(_task))
            {
                Undo();
                return false;
            }
            AddCommandToUndoStack();
            return true;
        }

        protected override void Undo()
        {
            base.Undo();
            _task.UndoChangeTaskFinishAction(PrevState);
        }
    }

    internal class MoveSubTaskCommand : BaseSubTaskCommand
    {
        public MoveSubTaskCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish, int index)
            : base(view, task, start, finish, index)
        {
        }

        protected override void Do()
        {
            _task.MoveSubTaskAction(Start, Finish, _index);
        }

        protected override void Undo()
        {
            base.Undo();
            _task.UndoChangeTaskFinishAction(PrevState);
        }
    }
}

/*
 * Undoable deadline change: the task's current deadline, which may be null, is saved at
 * construction, and Do and Undo assign the new or the saved value.
 */
using System;

namespace C1.Win.GanttView
{
    internal class ChangeDeadlineCommand : BaseCommand
    {
        private DateTime? _prevDeadline;
        private DateTime? _nextDeadline;
        private BaseTask _task;

        public ChangeDeadlineCommand(RenvaLin view, BaseTask task, DateTime nextDeadline)
            : base(view)
        {
            _task = task;
            _prevDeadline = Util.CloneNullable(task.Deadline);
            // The new value comes from a non-nullable DateTime, so Do always sets a deadline.
            _nextDeadline = nextDeadline;
        }

        protected override void Do()
        {
            _task.Deadline = _nextDeadline;
        }

        protected override void Undo()
        {
            _task.Deadline = _prevDeadline;
        }
    }
}

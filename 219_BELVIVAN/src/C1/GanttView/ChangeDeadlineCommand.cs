/*
 * Sets a task's deadline with undo. It derives directly from BaseCommand, so unlike the task
 * property commands it raises no before or after edit events.
 */
namespace C1.GanttView
{
    using System;
    using BELVIVAN.GanttView;

    internal class ChangeDeadlineCommand : BaseCommand
    {
        private DateTime? _prevDeadline;
        private DateTime? _nextDeadline;
        private BaseTask _task;

        public ChangeDeadlineCommand(RenvaLin view, BaseTask task, DateTime nextDeadline) : base(view)
        {
            _task = task;
            _prevDeadline = Util.CloneNullable(task.Deadline);
            // The new deadline is always non-null while the saved one may be null, so Undo can
            // remove a deadline that did not exist before.
            _nextDeadline = new DateTime?(nextDeadline);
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

/*
 * Changes the finish of the sub-task at the given index and inherits Undo from the sub-task base,
 * which restores the saved parts.
 */
using System;

namespace C1.Win.GanttView
{
    internal class ChangeSubTaskFinishCommand : BaseSubTaskCommand
    {
        public ChangeSubTaskFinishCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish, int index)
            : base(view, task, start, finish, index)
        {
        }

        protected override void Do()
        {
            _task.ChangeSubTaskFinishAction(Start, Finish, _index);
        }
    }
}

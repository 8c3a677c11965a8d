/*
 * Changes a task's start and finish through its finish action. Undo restores the saved schedule
 * state and then, through the sub-task base, the saved parts.
 */
using System;

namespace C1.Win.GanttView
{
    internal class ChangeTaskFinishCommand : BaseSubTaskCommand
    {
        public ChangeTaskFinishCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish)
            : base(view, task, start, finish, -1)
        {
        }

        protected override void Do()
        {
            Task.ChangeTaskFinishAction(Start, Finish);
        }

        protected override void Undo()
        {
            Task.UndoChangeTaskFinishAction(PrevState);
            base.Undo();
        }
    }
}

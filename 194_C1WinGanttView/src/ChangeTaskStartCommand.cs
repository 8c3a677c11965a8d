/*
 * Changes a task's start through its start action and reverts by handing the schedule snapshot
 * from construction to the matching undo action.
 */
using System;

namespace C1.Win.GanttView
{
    internal class ChangeTaskStartCommand : BaseTaskScheduleCommand
    {
        public ChangeTaskStartCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish)
            : base(view, task, start, finish)
        {
        }

        protected override void Do()
        {
            Task.ChangeTaskStartAction(Start, Finish);
        }

        protected override void Undo()
        {
            Task.UndoChangeTaskStartAction(PrevState);
        }
    }
}

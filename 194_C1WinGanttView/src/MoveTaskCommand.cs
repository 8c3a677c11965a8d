/*
 * Moves a task to new start and finish dates and, on Undo, hands the schedule snapshot taken at
 * construction to the task's undo-move action.
 */
using System;

namespace C1.Win.GanttView
{
    internal class MoveTaskCommand : BaseTaskScheduleCommand
    {
        public MoveTaskCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish)
            : base(view, task, start, finish)
        {
        }

        protected override void Do()
        {
            Task.MoveTaskAction(Start, Finish);
        }

        protected override void Undo()
        {
            Task.UndoMoveTaskAction(PrevState);
        }
    }
}

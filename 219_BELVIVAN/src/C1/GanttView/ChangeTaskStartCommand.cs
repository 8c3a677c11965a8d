/*
 * Moves a task's start with undo. Do passes both target dates to the task, and Undo reverses the
 * change from the schedule state captured at construction, with no parts copy involved.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System;

    internal class ChangeTaskStartCommand : BaseTaskScheduleCommand
    {
        public ChangeTaskStartCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish) : base(view, task, start, finish)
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

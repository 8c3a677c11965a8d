/*
 * Moves one part of a split task by index. Undo first restores the parts copy through the base
 * class and then reverses the schedule from the saved state, the opposite order to
 * ChangeTaskFinishCommand.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System;

    internal class MoveSubTaskCommand : BaseSubTaskCommand
    {
        public MoveSubTaskCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish, int index) : base(view, task, start, finish, index)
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

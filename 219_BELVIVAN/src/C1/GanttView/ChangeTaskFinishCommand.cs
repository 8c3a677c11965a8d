/*
 * Changes a whole task's finish, passing -1 as the part index. Undo first reverses the finish
 * change from the saved schedule state, then restores the parts copy through the base class.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System;

    internal class ChangeTaskFinishCommand : BaseSubTaskCommand
    {
        public ChangeTaskFinishCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish) : base(view, task, start, finish, -1)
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

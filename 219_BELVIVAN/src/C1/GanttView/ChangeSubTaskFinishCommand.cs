/*
 * Changes the finish of one part of a split task, selected by index, while Undo restores the parts
 * copy held by the base class.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System;

    internal class ChangeSubTaskFinishCommand : BaseSubTaskCommand
    {
        public ChangeSubTaskFinishCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish, int index)
            : base(view, task, start, finish, index)
        {            
        }

        protected override void Do()
        {
            // Passes both saved dates and the part index to the task's own action.
            _task.ChangeSubTaskFinishAction(Start, Finish, _index);
        }
    }
}

/*
 * Copies a task's parts at construction so that a schedule change affecting them can be reverted
 * by putting the copy back.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System;

    internal class BaseSubTaskCommand : BaseTaskScheduleCommand
    {
        private Parts _parts;
        /// <summary>
        /// Passed to the part actions of subclasses; the whole-task commands pass -1.
        /// </summary>
        protected int _index = -1;

        public BaseSubTaskCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish, int index) : base(view, task, start, finish)
        {
            // When the task has no parts, _parts stays null and Undo sets Parts to null.
            if (task.Parts != null)
            {
                _parts = new Parts(task.Parts, task);
            }
            _index = index;
        }

        protected override void Undo()
        {            
            _task.Parts = _parts;
        }
    }
}

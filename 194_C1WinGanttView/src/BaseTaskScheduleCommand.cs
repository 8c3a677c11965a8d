/*
 * Adds target start and finish dates and a schedule snapshot of the task to the single-task base.
 * Subclasses read these through protected properties to apply and revert date changes.
 */
using System;

namespace C1.Win.GanttView
{
    internal abstract class BaseTaskScheduleCommand : BaseChangeTaskCommand
    {
        private TaskScheduleState _prevState;
        private DateTime _start;
        private DateTime _finish;

        protected TaskScheduleState PrevState
        {
            get { return _prevState; }
        }

        protected BaseTask Task
        {
            get { return _task; }
        }

        protected DateTime Start
        {
            get { return _start; }
        }

        protected DateTime Finish
        {
            get { return _finish; }
        }

        public BaseTaskScheduleCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish)
            : base(view, task)
        {
            _start = start;
            _finish = finish;
            // The snapshot is taken here, so the command must be built before the task is changed.
            _prevState = task.CreateTaskScheduleState();
        }
    }
}

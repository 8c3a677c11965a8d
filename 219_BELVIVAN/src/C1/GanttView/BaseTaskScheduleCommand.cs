/*
 * Holds the target start and finish of a schedule edit, plus the task's schedule state captured
 * before the edit, which subclasses hand to their undo actions.
 */
namespace C1.GanttView
{
    using BELVIVAN.GanttView;
    using System;

    internal abstract class BaseTaskScheduleCommand : BaseChangeTaskCommand
    {
        private TaskScheduleState _prevState;
        private DateTime _start;
        private DateTime _finish;

        protected TaskScheduleState PrevState { get { return _prevState; } }
        protected BaseTask Task { get { return _task; } }
        protected DateTime Start { get { return _start; } }
        protected DateTime Finish { get { return _finish; } }

        public BaseTaskScheduleCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish) : base(view, task)
        {
            _start = start;
            _finish = finish;

            // Captured here, so the command must be built before the task is changed; building it
            // afterwards would record the already-edited schedule.
            _prevState = task.CreateTaskScheduleState();
        }
    }
}

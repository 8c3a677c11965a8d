/*
 * Builds a task from another task by copying its fields, then clearing duration, dates, deadline
 * and predecessors so the scheduling rules compute them afresh.
 */
using System;
using System.Collections.Generic;
using C1.ScheduleCore;

namespace C1.Win.GanttView
{
    internal class AliasTask : Task
    {
        private Task _sourceTask;

        public Task SourceTask
        {
            get { return _sourceTask; }
            set
            {
                _sourceTask = value;
                // The copy must come before the resets, or CopyTo would restore the cleared
                // values.
                _sourceTask.CopyTo(this);
                // start fresh and let the rules work
                Duration = Double.NaN;
                Start = null;
                Finish = null;
                Deadline = null;
                Predecessors.Clear();
            }
        }
        public AliasTask(Task task)
        {
            SourceTask = task;
        }
    }
}

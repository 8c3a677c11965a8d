/*
 * Defines a task that holds any grouping value and starts in automatic scheduling mode.
 */
using C1.ScheduleCore;

namespace C1.Win.GanttView
{
    internal class GroupTask : Task
    {
        private object _value;

        public object Value { get { return _value; } set { _value = value; } }

        public GroupTask()
        {
            Mode = TaskMode.Automatic;
        }
    }
}

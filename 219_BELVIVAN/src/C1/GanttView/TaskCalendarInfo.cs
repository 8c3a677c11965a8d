/*
 * Pairs a task with a calendar ID, and both values are fixed at construction because the
 * properties have no setters.
 */
namespace C1.GanttView
{
    internal class TaskCalendarInfo
    {
        private Task _task;

        public Task Task
        {
            get { return _task; }
        }

        private int _calendarID;

        public int CalendarID
        {
            get { return _calendarID; }
        }

        public TaskCalendarInfo(Task task, int calendarID)
        {
            _task = task;
            _calendarID = calendarID;
        }
    }
}

/*
 * Takes a snapshot of a view's working time setup: the default work week, the calendar exceptions,
 * each task's calendar ID and the custom calendars. The schedule constructor creates empty
 * containers, with the custom calendar collection built for that schedule. The view constructor
 * chains to it with view.Schedule and then fills those containers.
 */
using System.Collections.Generic;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    internal class WorkingTimeState
    {
        private BaseWorkWeek _defaultWorkWeek;

        public BaseWorkWeek DefaultWorkWeek
        {
            get { return _defaultWorkWeek; }
            set { _defaultWorkWeek = value; }
        }

        /// <summary>
        /// Only DefaultWorkWeek has a setter. This collection and the two below stay fixed after
        /// construction and are filled in place.
        /// </summary>
        private CalendarExceptionCollection _exceptions;

        public CalendarExceptionCollection Exceptions
        {
            get { return _exceptions; }
        }

        private List<TaskCalendarInfo> _taskCalendarInfos;

        public List<TaskCalendarInfo> TaskCalendarInfos
        {
            get { return _taskCalendarInfos; }
        }

        private CustomCalendarCollection _customCalendars;

        public CustomCalendarCollection CustomCalendars
        {
            get { return _customCalendars; }
        }

        public WorkingTimeState(Schedule sch)
        {
            _defaultWorkWeek = new BaseWorkWeek();
            _exceptions = new CalendarExceptionCollection();
            _taskCalendarInfos = new List<TaskCalendarInfo>();
            _customCalendars = new CustomCalendarCollection(sch);
        }

        public WorkingTimeState(RenvaLin view) :
            this(view.Schedule)
        {
            // CopyTo writes into the instance that the chained constructor created, so that
            // constructor has to run first.
            view.DefaultWorkWeek.CopyTo(_defaultWorkWeek);
            foreach (CalendarException ce in view.CalendarExceptions)
            {
                _exceptions.Add(ce);
            }
            foreach (Task task in view.Tasks)
            {
                // Adds one entry per task in view.Tasks order, recording each task's CalendarID as
                // it is at this moment.
                _taskCalendarInfos.Add(new TaskCalendarInfo(task, task.CalendarID));
            }
            foreach (CustomCalendar cc in view.CustomCalendars)
            {
                _customCalendars.Add(cc);
            }
        }
    }
}

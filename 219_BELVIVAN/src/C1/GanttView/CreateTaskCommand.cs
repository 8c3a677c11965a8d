/*
 * Schedules a new task and, when one is given, adds a calendar exception with it. Do adds the
 * exception before creating the task. Undo reverses this in the opposite order, undoing the task
 * first and then removing the exception.
 */
namespace C1.GanttView
{
    using System;
    using BELVIVAN.GanttView;

    internal class CreateTaskCommand : BaseTaskScheduleCommand
    {
        private CalendarException _calendarException;

        public CreateTaskCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish, CalendarException calendarException) : base(view, task, start, finish)
        {            
            _calendarException = calendarException;
        }

        protected override void Do()
        {
            // A null exception means only the task is created, and nothing is removed on undo.
            if (_calendarException != null)
                View.Schedule.CalendarExceptions.Add(_calendarException);
            Task.CreateTaskAction(Start, Finish);
        }

        protected override void Undo()
        {
            Task.UndoCreateTaskAction(PrevState);

            if (_calendarException != null)
                View.Schedule.CalendarExceptions.Remove(_calendarException);
        }        
    }
}

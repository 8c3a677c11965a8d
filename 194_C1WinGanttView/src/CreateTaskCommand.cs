/*
 * Creates a task with the given dates and, when one is supplied, first adds a calendar exception
 * to the schedule. Undo reverses both steps in the opposite order: it undoes the task from the
 * saved schedule state and then removes the exception.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.GanttView
{
    internal class CreateTaskCommand : BaseTaskScheduleCommand
    {
        private CalendarException _calendarException;

        public CreateTaskCommand(RenvaLin view, BaseTask task, DateTime start, DateTime finish, CalendarException calendarException)
            : base(view, task, start, finish)
        {
            _calendarException = calendarException;
        }

        protected override void Do()
        {
            // A null exception means nothing is added here or removed on Undo.
            if (_calendarException != null)
            {
                View.Schedule.CalendarExceptions.Add(_calendarException);
            }
            Task.CreateTaskAction(Start, Finish);
        }

        protected override void Undo()
        {
            Task.UndoCreateTaskAction(PrevState);
            if (_calendarException != null)
            {
                View.Schedule.CalendarExceptions.Remove(_calendarException);
            }
        }
    }
}

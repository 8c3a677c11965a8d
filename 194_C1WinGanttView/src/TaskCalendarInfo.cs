/*
 * Captures a view's working-time settings. WorkingTimeState copies the default work week into a
 * new BaseWorkWeek. It adds the view's calendar exceptions and custom calendars to new
 * collections, and pairs every task with its calendar ID in a TaskCalendarInfo.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.GanttView
{
	internal class WorkingTimeState
	{
		#region Ctors
		/// <summary>
		/// Creates empty containers; the custom calendar collection is tied to the given schedule.
		/// </summary>
		public WorkingTimeState(Schedule sch)
		{
			_defaultWorkWeek = new BaseWorkWeek();
			_exceptions = new CalendarExceptionCollection();
			_taskCalendarInfos = new List<TaskCalendarInfo>();
			_customCalendars = new CustomCalendarCollection(sch);
		}

		public WorkingTimeState(RenvaLin view) : this(view.Schedule)
		{
			// The work week is copied into the state's own instance through CopyTo rather than
			// shared.
			view.DefaultWorkWeek.CopyTo(_defaultWorkWeek);
			foreach (CalendarException exc in view.CalendarExceptions)
				_exceptions.Add(exc);
			foreach (Task task in view.Tasks)
				_taskCalendarInfos.Add(new TaskCalendarInfo(task, task.CalendarID));
			foreach (CustomCalendar cc in view.CustomCalendars)
				_customCalendars.Add(cc);
		}
		#endregion

		#region Properties

		public BaseWorkWeek DefaultWorkWeek
		{
			get { return _defaultWorkWeek; }
			set { _defaultWorkWeek = value; }
		}

		public CalendarExceptionCollection Exceptions
		{
			get { return _exceptions; }
		}

		public List<TaskCalendarInfo> TaskCalendarInfos
		{
			get { return _taskCalendarInfos; }
		}

		public CustomCalendarCollection CustomCalendars
		{
			get { return _customCalendars; }
		}
		#endregion
		#region Fields
		private BaseWorkWeek _defaultWorkWeek;
		private CalendarExceptionCollection _exceptions;
		private List<TaskCalendarInfo> _taskCalendarInfos;
		private CustomCalendarCollection _customCalendars;
		#endregion
	}

	/// <summary>
	/// A read-only pairing of a task with the calendar ID it had when captured.
	/// </summary>
	internal class TaskCalendarInfo
	{
		public TaskCalendarInfo(Task task, int calendarID)
		{
			_task = task;
			_calendarID = calendarID;
		}

		#region Properties

		public Task Task
		{
			get { return _task; }
		}

		public int CalendarID
		{
			get { return _calendarID; }
		}
		#endregion

		#region Fields
		private Task _task;
		private int _calendarID;
		#endregion
	}
}

/*
 * Builds a calendar from the view's defaults: one work week copied from the view's default work
 * week, with the view's default working times applied Monday to Friday, plus clones of the view's
 * calendar exceptions and the view's schedule.
 */
using C1.GanttView;
using BELVIVAN.Localization;
using System;
using System.Collections.Generic;
using System.Text;

namespace BELVIVAN.GanttView
{
	internal class DefaultCalendar : CustomCalendar
	{
		public DefaultCalendar(RenvaLin view)
		{
			this.HonorDefaultExceptions = false;
			this.Name = C1Localizer.GetString("BELVIVAN.GanttView", "WorkingTimeDialog", "Text_DefaultCalendar", "(Default)", null);

			WorkWeek week = new WorkWeek();
			week.Name = C1Localizer.GetString("BELVIVAN.GanttView", "WorkingTimeDialog", "Text_DefaultCalendar", "(Default)", null);
			view.DefaultWorkWeek.CopyTo(week);

			// These copies run after the work week is copied, so these five weekdays get the
			// view's default working times.
			view.DefaultWorkingTimes.CopyTo(week.MondayTimes);
			view.DefaultWorkingTimes.CopyTo(week.TuesdayTimes);
			view.DefaultWorkingTimes.CopyTo(week.WednesdayTimes);
			view.DefaultWorkingTimes.CopyTo(week.ThursdayTimes);
			view.DefaultWorkingTimes.CopyTo(week.FridayTimes);

			this.WorkWeeks.Add(week);

			foreach (CalendarException item in view.CalendarExceptions)
			{
				// Each exception is cloned, so editing this calendar's exceptions does not change
				// the view's own objects.
				this.CalendarExceptions.Add((CalendarException)((ICloneable)item).Clone());
			}

			this.SetSchedule(view.Schedule);
		}
	}
}

/*
 * Hosts the working-time dialog content. It builds a WorkingTimeDialogViewModel over a date range
 * widened around the project's timescale, gives it this control's day working-time and exception
 * editors, and sets it as the DataContext. A supplied theme dictionary is merged into the
 * resources.
 */
using BELVIVAN.Calendar;
using BELVIVAN.Core;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    public partial class WorkingTimeOptions : UserControl, IThemeDialogContent
    {
		private WorkingTimeOptions()
		{
			InitializeComponent();
		}

		internal WorkingTimeOptions(RenvaLin ganttView): this()
		{
			DateTime minDate, maxDate;
			InitializeMinAndMaxDate(ganttView, out minDate, out maxDate);
			WorkingTimeDialogViewModel viewModel = new WorkingTimeDialogViewModel(ganttView, minDate, maxDate);
			viewModel.DayWorkTimesEditor = this.DayWorkingTimeEditor;
			viewModel.CalendarExceptionEditor = this.CalendarExceptionEditor;
			this.DataContext = viewModel;
		}

		void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
		{
			if (theme != null)
				this.Resources.MergedDictionaries.Add(theme);
		}

		/// <summary>
		/// Orders the timescale ends, then widens the range by three months on each side to whole
		/// months. The start becomes day 1 three months earlier, and the end becomes the last day
		/// three months later. For example, a March start becomes 1 December of the prior year, and
		/// a November end becomes the last day of the following February.
		/// </summary>
		private void InitializeMinAndMaxDate(RenvaLin ganttView, out DateTime minDate, out DateTime maxDate)
		{
			minDate = ganttView.Project.GetTimescaleStartDate();
			maxDate = ganttView.Project.GetTimescaleFinishDate();

			if (minDate > maxDate)
			{
				DateTime temp = minDate;
				minDate = maxDate;
				maxDate = temp;
			}

			int month = minDate.Month, year = minDate.Year;

			if (month > 3)
			{
				month -= 3;
			}
			else
			{
				year--;
				month += 9;
			}

			minDate = new DateTime(year, month, 1);

			month = maxDate.Month;
			year = maxDate.Year;

			if (month < 10)
				month += 3;
			else
			{
				year++;
				month -= 9;
			}
			maxDate = new DateTime(year, month, DateTime.DaysInMonth(year, month));

			this.WorkingTimeCalendar.MinDate = minDate;
			this.WorkingTimeCalendar.MaxDate = maxDate;
		}
    }
}

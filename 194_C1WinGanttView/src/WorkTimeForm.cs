/*
 * A modal dialog that edits the working-time setup of a Gantt view. That setup is a default
 * calendar, made of one base work week and a list of exceptions, plus custom calendars that each
 * hold dated work weeks and their own exceptions. AssignView copies the view's calendars into the
 * combobox items, and every later edit lands on those copies; btnOK_Click validates them all,
 * packs them into a WorkingTimeState and runs a ChangeWorkingTimeCommand. The selected calendar,
 * work week and exception indexes are state that the list handlers set and the editor handlers
 * read. Two flags, _updating and _internalChange, stop handlers from writing back while controls
 * are filled from the data. RefreshCalendar resolves every day in the month calendar's range to
 * show which days work.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
	internal class WorkTimeForm : Form
	{
		
		/// <summary>
		/// Static, so every instance shares it; AssignView resets it, and it is the placeholder
		/// value for date pickers when no week or exception is selected.
		/// </summary>
		private static System.DateTime _today;
		/// <summary>
		/// Source of culture, schedule, tasks and calendars; the handlers use it, so AssignView
		/// must run before the form is shown.
		/// </summary>
		private RenvaLin _view;
		/// <summary>
		/// IDs of custom calendars removed through the manage dialog; on OK, each task using one of
		/// them is moved to calendar -1.
		/// </summary>
		private List<int> _deletedIDs;
		/// <summary>
		/// Culture formats used for labels; its FirstDayOfWeek also maps list-box day rows to days
		/// of the week.
		/// </summary>
		private DateTimeFormatInfo _dtfi;
		//
		private WorkWeek _currentWeek;
		/// <summary>
		/// Other end of the date range, captured when a start or finish picker gains focus; the
		/// ValueChanged handlers clamp against this captured value, not the live one.
		/// </summary>
		private System.DateTime _enteredOtherDate;
		//
		private System.DateTime _minDate;
		private System.DateTime _maxDate;
		/// <summary>
		/// Per-date cache filled by RefreshCalendar and read by UpdateCalendarLabels for the
		/// selected date.
		/// </summary>
		private Dictionary<System.DateTime, DayInfo> _calendarDayInfo;
		//
		private string[] _weekDayNames;
		/// <summary>
		/// _dayIndexes[row] is the DayOfWeek number shown at that row of lbDays; with Monday first
		/// the rows map to 1,2,3,4,5,6,0.
		/// </summary>
		private int[] _dayIndexes;
		//
		private int _calendarIndex = 0;
		/// <summary>
		/// Row in lbWeeks, or -1 when no dated week is selected, which is always so for the default
		/// calendar.
		/// </summary>
		private int _weekIndex = 0;
		/// <summary>
		/// Exception list of the selected calendar, either the default calendar's list or the
		/// custom one's; the add, remove and edit handlers change it directly.
		/// </summary>
		private CalendarExceptionCollection _ceColl;
		/// <summary>
		/// Row in lbExceptions, or -1 when nothing is selected.
		/// </summary>
		private int _exIndex = 0;
		//
		private bool _updating = false;
		/// <summary>
		/// Marks that the bolded days and labels on the Calendar page are stale; switching back to
		/// that page rebuilds them.
		/// </summary>
		private bool _calendarModified = false;
		/// <summary>
		/// True while a renamed item is swapped in its list box, so the selection handler does not
		/// reload the editors mid-edit.
		/// </summary>
		private bool _internalChange = false;
		/// <summary>
		/// Any edit sets this; btnOK_Click applies changes only when it is true.
		/// </summary>
		private bool _modified = false;
		//
		private int _cbSelectedindex = 0;		// The combobox SelectedIndex value.

		/// <summary>
		/// Builds the controls and swaps in localized texts; the data comes later from AssignView.
		/// </summary>
		public WorkTimeForm()
		{
			InitializeComponent();
			Localize();
			
			_calendarDayInfo = new Dictionary<System.DateTime, DayInfo>();
			_deletedIDs = new System.Collections.Generic.List<int>();
		}

		//Localize Text
		private void Localize()
		{
			// Replaces the designer's fixed texts with localized strings, so it must run after
			// InitializeComponent.
			btnCancel.Text = Strings.Common.Cancel;
			btnOK.Text = Strings.Common.OK;
			label1.Text = Strings.WorkTime.ForCalendar;
			btnNewCalendar.Text = Strings.WorkTime.AddNewCalendar;
			labWTCaption.Text = Strings.WorkTime.WorkingTimesFor;
			labInterval1.Text = Strings.WorkTime.Interval1;
			labInterval2.Text = Strings.WorkTime.Interval2;
			labInterval3.Text = Strings.WorkTime.Interval3;
			labInterval4.Text = Strings.WorkTime.Interval4;
			labInterval5.Text = Strings.WorkTime.Interval5;
			label7.Text = Strings.WorkTime.BasedOn;
			labItemName.Text = Strings.WorkTime.CalendarItemName;
			tpCalendar.Text = Strings.WorkTime.Calendar;
			label2.Text = Strings.WorkTime.ClickDayNotes;
			chkHonorDefaultEx.Text = Strings.WorkTime.HonorDefaultExceptions;
			tpWorkWeeks.Text = Strings.WorkTime.WorkWeeks;
			label9.Text = Strings.WorkTime.SetWeekWorkingTime;
			label8.Text = Strings.WorkTime.FinishDate;
			label6.Text = Strings.WorkTime.StartDate;
			rbSpecificWeekTimes.Text = Strings.WorkTime.SpecificWeekTimes;
			rbNonworkingWeekTimes.Text = Strings.WorkTime.NonworkingWeekTimes;
			rbDefaultWeekTimes.Text = Strings.WorkTime.UseDefaultWorkingTimes;
			label4.Text = Strings.WorkTime.SelectDays;
			label3.Text = Strings.WorkTime.Name;
			btnRemoveWeek.Text = Strings.Common.Remove;
			btnAddWeek.Text = Strings.Common.Add;
			label5.Text = Strings.WorkTime.SelectWorkWeek;
			tpExceptions.Text = Strings.WorkTime.Exceptions;
			rbExSpecificTimes.Text = Strings.WorkTime.SpecificWorkingTimes;
			label10.Text = Strings.WorkTime.SetWorkingTimes;
			rbExNonworking.Text = Strings.WorkTime.NonworkingTime;
			btnRecurrencePattern.Text = Strings.WorkTime.RecurrencePattern;
			recRangeGroup.Text = Strings.WorkTime.RangeOfRecurrence;
			label44.Text = Strings.WorkTime.Occurrences;
			rbExEndByDate.Text = Strings.WorkTime.EndBy;
			label43.Text = Strings.WorkTime.StartDate;
			rbExEndAfterOcc.Text = Strings.WorkTime.EndAfter;
			label22.Text = Strings.WorkTime.Name;
			btnRemoveEx.Text = Strings.Common.Remove;
			btnAddEx.Text = Strings.Common.Add;
			label21.Text = Strings.WorkTime.SelectCalendarException;
			btnManageCalendars.Text = Strings.WorkTime.ManageCustomCalendars;
			Text = Strings.WorkTime.Title;
		}

		//-------------------------------------------------------------
		//
		internal void AssignView(RenvaLin view)
		{
			// Loads the view's calendars as editable copies and selects the selected task's
			// calendar, or the default one.
			_view = view;
			Font = this._view.GetDialogFont();
			//
			int selCalendarID = -1;
			Task task = view.SelectedTask;
			if (task != null) selCalendarID = task.CalendarID;
			//
			_today = System.DateTime.Today;
			_dtfi = view.CultureInfo.DateTimeFormat;
			_weekDayNames = _dtfi.DayNames;
			_dayIndexes = new int[7];
			// Rotates the week so row 0 is the culture's first day; with Sunday first (0), the
			// rows are 0..6 unchanged.
			int firstDayIndex = (int)_dtfi.FirstDayOfWeek;
			for (int i = 0; i < 7; i++)
			{
				_dayIndexes[i] = (firstDayIndex + i) % 7;
			}
			string format = view.Schedule.GetDateFormat();
			// Sets the month calendar's range; this has to happen before SelectedIndex below,
			// whose handler calls RefreshCalendar over that range.
			UpdateMinMaxDates(view.Project);
			dtpRecurrenceStart.CustomFormat = format;
			dtpRecurrenceFinish.CustomFormat = format;
			dtpWWStart.CustomFormat = format;
			dtpWWFinish.CustomFormat = format;
			//
			ComboBox.ObjectCollection calendarItems = cbCalendar.Items;
			calendarItems.Clear();
			// Index 0 always holds the DefaultCalendar, and every handler casts index 0 that way
			// and higher indexes to CustomCalendar.
			calendarItems.Add(new DefaultCalendar(view));
			//
			int customCalendarIndex = 0;
			for (int i = 0; i < view.CustomCalendars.Count; i++)
			{
				CustomCalendar cc = view.CustomCalendars[i];
				// Edits are made on these clones held by the combobox; only btnOK_Click hands them
				// back to the view.
				CustomCalendar cc2 = (CustomCalendar)cc.Clone();
				cc2.ID = cc.ID; // clone() doesn't copy ID
				if (cc.ID == selCalendarID)
				{
					// Count before the Add is the index cc2 is about to get.
					customCalendarIndex = calendarItems.Count;
				}
				calendarItems.Add(cc2);
			}

			// Raises cbCalendar_SelectedIndexChanged, which fills the week, day and exception
			// lists and the calendar page.
			cbCalendar.SelectedIndex = customCalendarIndex;
			// Only the default item present means there are no custom calendars to manage.
			btnManageCalendars.Enabled = (calendarItems.Count > 1);  // has custom calendars
			// Cleared so a reused form starts without pending deletions or changes.
			_deletedIDs.Clear();
			_modified = false;
		}

		/// <summary>
		/// Tests every pair of work weeks inside each custom calendar for overlapping inclusive
		/// date ranges, and warns and returns false at the first overlap. Weeks from the 1st to the
		/// 10th and from the 10th to the 20th overlap, because they share the 10th. It gates tab
		/// changes, calendar switches, the new and manage dialogs, and OK.
		/// </summary>
		private bool CheckWorkWeeks()
		{
			ComboBox.ObjectCollection calendarItems = cbCalendar.Items;
			for (int i = 1; i < calendarItems.Count; i++)
			{
				CustomCalendar cc = (CustomCalendar)calendarItems[i];
				for (int j = 0; j < cc.WorkWeeks.Count; j++)
				{
					for (int k = j + 1; k < cc.WorkWeeks.Count; k++)
					{
						if (cc.WorkWeeks[j].StartDate <= cc.WorkWeeks[k].FinishDate
							&& cc.WorkWeeks[k].StartDate <= cc.WorkWeeks[j].FinishDate)
						{
							MessageBox.Show(Strings.WorkTime.OverlappedWeeksError, 
								Strings.WorkTime.CalendarExceptionTimes, 
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return false;
						}
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// Validates all edited data, jumps to the first offending item if any, and otherwise
		/// applies everything through one command and closes.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Moves focus off the current editor before the data is read.
			ActiveControl = btnOK;
			// With no edits the dialog just closes, and no command is run.
			if (_modified)
			{
				ComboBox.ObjectCollection calendarItems = cbCalendar.Items;
				// check working times:
				DefaultCalendar dc = ((DefaultCalendar)calendarItems[0]);
				int msgDayIndex = 0;
				int msgIntervalIndex = 0;
				int msgErrCode = 0;
				// The default week needs working time on at least one of its seven days, or the
				// dialog refuses to apply.
				if (!dc.WorkWeek.SundayTimes.HasWorkingTime()
					&& !dc.WorkWeek.MondayTimes.HasWorkingTime()
					&& !dc.WorkWeek.TuesdayTimes.HasWorkingTime()
					&& !dc.WorkWeek.WednesdayTimes.HasWorkingTime()
					&& !dc.WorkWeek.ThursdayTimes.HasWorkingTime()
					&& !dc.WorkWeek.FridayTimes.HasWorkingTime()
					&& !dc.WorkWeek.SaturdayTimes.HasWorkingTime())
				{
					MessageBox.Show(Strings.WorkTime.IncorrectWorkingTimeError, 
						Strings.WorkTime.CalendarWeekTimes, 
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				// Checks run in a fixed order: default week, default exceptions, overlapping
				// weeks, then each custom calendar's weeks and exceptions. The first failure
				// navigates to the offending item and leaves the dialog open.
				if (!CheckWorkWeek(dc.WorkWeek, ref msgDayIndex, ref msgIntervalIndex, ref msgErrCode))
				{
					SelectWeekDay(0, 0, msgDayIndex, msgIntervalIndex, msgErrCode);
					return;
				}
				for (int i = 0; i < dc.Exceptions.Count; i++)
				{
					if (!CheckException(dc.Exceptions[i], ref msgIntervalIndex, ref msgErrCode))
					{
						SelectException(0, i, msgIntervalIndex, msgErrCode);
						return;
					}
				}
				if (!CheckWorkWeeks()) return;
				for (int i = 1; i < calendarItems.Count; i++)
				{
					CustomCalendar cc = (CustomCalendar)calendarItems[i];
					for (int j = 0; j < cc.WorkWeeks.Count; j++)
					{
						if (!CheckWorkWeek(cc.WorkWeeks[j], ref msgDayIndex, ref msgIntervalIndex, ref msgErrCode))
						{
							SelectWeekDay(i, j, msgDayIndex, msgIntervalIndex, msgErrCode);
							return;
						}
					}
					for (int j = 0; j < cc.CalendarExceptions.Count; j++)
					{
						if (!CheckException(cc.CalendarExceptions[j], ref msgIntervalIndex, ref msgErrCode))
						{
							SelectException(i, j, msgIntervalIndex, msgErrCode);
							return;
						}
					}
				}
				// first change calendar:
				WorkingTimeState wtsOld = new WorkingTimeState(_view);
				// wtsOld captures the view's current state and wtsNew starts from the schedule;
				// the command receives both and applies the new one.
				WorkingTimeState wtsNew = new WorkingTimeState(_view.Schedule);
				// The edited default week is copied in, and the edited exception objects
				// themselves are added to the new state.
				dc.WorkWeek.CopyTo(wtsNew.DefaultWorkWeek);
				CalendarExceptionCollection ceCol = wtsNew.Exceptions;
				foreach (CalendarException ce in dc.Exceptions)
				{
					ceCol.Add(ce);
				}
				List<TaskCalendarInfo> tciList = wtsNew.TaskCalendarInfos;
				// process deleted calendars:
				if (_deletedIDs.Count > 0)
				{
					// Each task whose calendar ID is in the deleted list gets an entry that moves
					// it to -1, the default calendar.
					foreach (Task task in _view.Tasks)
					{
						int calID = task.CalendarID;
						for (int j = 0; j < _deletedIDs.Count; j++)
						{
							if (_deletedIDs[j] == calID)
							{
								tciList.Add(new TaskCalendarInfo(task, -1));	// default calendar
								break;
							}
						}
					}
				}
				CustomCalendarCollection cColl = wtsNew.CustomCalendars;
				// copy custom calendars:
				for (int i = 1; i < calendarItems.Count; i++)
				{
					// New calendars carry a negated ID as a marker set in btnNewCalendar_Click and
					// btnManageCalendars_Click, and it is flipped back to positive before saving.
					CustomCalendar cc = (CustomCalendar)calendarItems[i];
					// clear new ID (set by NewCalendarForm)
					if (cc.ID < 0) cc.ID = -cc.ID;
					cColl.Add(cc);
				}
				//
				new ChangeWorkingTimeCommand(_view, wtsOld, wtsNew).Execute();
			}
			Close();
		}

		private void wtTabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Switching to the Calendar page rebuilds it only when edits marked it stale; the
			// other pages select their first item so the editors show real data.
			int idx = wtTabControl.SelectedIndex;
			if (idx == 0)	// Calendar page
			{
				if (_calendarModified)
				{
					RefreshCalendar();
				}
			}
			else if (idx == 1)	// Work Weeks page
			{
				if (lbWeeks.Items.Count > 0)
				{
					lbWeeks.SelectedIndex = 0;
				}
			}
			else if (idx == 2)	// Calendar Exceptions
			{
				if (lbExceptions.Items.Count > 0)
				{
					lbExceptions.SelectedIndex = 0;
				}
			}
		}

		private void wtTabControl_Selecting(object sender, TabControlCancelEventArgs e)
		{
			// A tab change is cancelled while any custom calendar has overlapping weeks, which
			// keeps the user on the page until the dates are fixed.
			if (!CheckWorkWeeks())
			{
				e.Cancel = true;
				return;
			}
		}

		/// <summary>
		/// Checks the intervals of each day set to SpecificTimes, going from Sunday to Saturday;
		/// days that use defaults or are nonworking are not checked. On failure it reports the
		/// lbDays row of the day, which is its position after rotating by the first day of week, so
		/// SelectWeekDay can select that row.
		/// </summary>
		private bool CheckWorkWeek(BaseWorkWeek ww, ref int dayIndex, ref int intervalIndex, ref int errCode)
		{
			int savedFirstDayIndex = (int)_dtfi.FirstDayOfWeek;
			DayWorkingTimes dwt = ww.SundayTimes;
			if (dwt.DayTimesKind == DayTimesKind.SpecificTimes && !CheckWorkingTimes(dwt, ref intervalIndex, ref errCode))
			{
				dayIndex = Util.DayOfWeekToIndex(DayOfWeek.Sunday, savedFirstDayIndex);
				return false;
			}
			dwt = ww.MondayTimes;
			if (dwt.DayTimesKind == DayTimesKind.SpecificTimes && !CheckWorkingTimes(dwt, ref intervalIndex, ref errCode))
			{
				dayIndex = Util.DayOfWeekToIndex(DayOfWeek.Monday, savedFirstDayIndex);
				return false;
			}
			dwt = ww.TuesdayTimes;
			if (dwt.DayTimesKind == DayTimesKind.SpecificTimes && !CheckWorkingTimes(dwt, ref intervalIndex, ref errCode))
			{
				dayIndex = Util.DayOfWeekToIndex(DayOfWeek.Tuesday, savedFirstDayIndex);
				return false;
			}
			dwt = ww.WednesdayTimes;
			if (dwt.DayTimesKind == DayTimesKind.SpecificTimes && !CheckWorkingTimes(dwt, ref intervalIndex, ref errCode))
			{
				dayIndex = Util.DayOfWeekToIndex(DayOfWeek.Wednesday, savedFirstDayIndex);
				return false;
			}
			dwt = ww.ThursdayTimes;
			if (dwt.DayTimesKind == DayTimesKind.SpecificTimes && !CheckWorkingTimes(dwt, ref intervalIndex, ref errCode))
			{
				dayIndex = Util.DayOfWeekToIndex(DayOfWeek.Thursday, savedFirstDayIndex);
				return false;
			}
			dwt = ww.FridayTimes;
			if (dwt.DayTimesKind == DayTimesKind.SpecificTimes && !CheckWorkingTimes(dwt, ref intervalIndex, ref errCode))
			{
				dayIndex = Util.DayOfWeekToIndex(DayOfWeek.Friday, savedFirstDayIndex);
				return false;
			}
			dwt = ww.SaturdayTimes;
			if (dwt.DayTimesKind == DayTimesKind.SpecificTimes && !CheckWorkingTimes(dwt, ref intervalIndex, ref errCode))
			{
				dayIndex = Util.DayOfWeekToIndex(DayOfWeek.Saturday, savedFirstDayIndex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// A nonworking exception always passes; only a workday exception has its five intervals
		/// checked.
		/// </summary>
		private bool CheckException(CalendarException ce, ref int intervalIndex, ref int errCode)
		{
			return !ce.Workday || CheckWorkingTimes(ce, ref intervalIndex, ref errCode);
		}

		/// <summary>
		/// Copies the five intervals into minute arrays, where an empty slot stays 0–0, then checks
		/// each slot against the ones before it. errCode 1 means from is after to; errCode 2 means
		/// the slot overlaps an earlier one. intervalIndex names the failing slot, counted from 0.
		/// </summary>
		private bool CheckWorkingTimes(WorkingTimes wt, ref int intervalIndex, ref int errCode)
		{
			// assume they are in the minutes interval:
			int[] fromMin = new int[5];
			int[] toMin = new int[5];
			TimeInterval ti = wt.Interval_1;
			if (!ti.Empty)
			{
				fromMin[0] = ti.FromInMinutes;
				toMin[0] = ti.ToInMinutes;
			}
			ti = wt.Interval_2;
			if (!ti.Empty)
			{
				fromMin[1] = ti.FromInMinutes;
				toMin[1] = ti.ToInMinutes;
			}
			ti = wt.Interval_3;
			if (!ti.Empty)
			{
				fromMin[2] = ti.FromInMinutes;
				toMin[2] = ti.ToInMinutes;
			}
			ti = wt.Interval_4;
			if (!ti.Empty)
			{
				fromMin[3] = ti.FromInMinutes;
				toMin[3] = ti.ToInMinutes;
			}
			ti = wt.Interval_5;
			if (!ti.Empty)
			{
				fromMin[4] = ti.FromInMinutes;
				toMin[4] = ti.ToInMinutes;
			}
			// With non-negative minutes, an empty 0–0 slot can neither fail the order test nor
			// overlap another slot.
			for (int i = 0; i < 5; i++)
			{
				if (fromMin[i] > toMin[i])
				{
					intervalIndex = i;
					errCode = 1;
					return false;
				}
				for (int j = 0; j < i; j++)
				{
					// Overlap test with open ends: 480–720 and 660–900 collide at slot 1 with code
					// 2, while 480–720 and 720–960 only touch and pass.
					if (fromMin[i] < toMin[j] && toMin[i] > fromMin[j])
					{
						intervalIndex = i;
						errCode = 2;	// overlapping times
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Navigates to the failing week day, then shows the error. The order matters: the calendar
		/// fills lbWeeks, the tab change and week selection fill lbDays, and the day selection
		/// loads wteWeek. DoEvents after each step lets the resulting handlers and layout finish
		/// before the next step.
		/// </summary>
		private void SelectWeekDay(int calendarIndex, int weekIndex, int dayIndex, int intervalIndex, int errCode)
		{
			cbCalendar.SelectedIndex = calendarIndex;
			Application.DoEvents();
			wtTabControl.SelectedTab = tpWorkWeeks;
			Application.DoEvents();
			lbWeeks.SelectedIndex = weekIndex;
			Application.DoEvents();
			// lbDays allows several selected rows, so the old selection is cleared to leave only
			// the failing day selected.
			lbDays.SelectedIndices.Clear();
			lbDays.SelectedIndex = dayIndex;
			Application.DoEvents();
			wteWeek.FocusFromHour(intervalIndex);
			Application.DoEvents();
			// errCode 1 is a reversed interval; any other code is reported as overlapping
			// intervals.
			MessageBox.Show(errCode == 1
				? Strings.WorkTime.IncorrectIntervalError 
				: Strings.WorkTime.OverlappedIntervalsError,
				Strings.WorkTime.CalendarWeekTimes,
				MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Same navigation as SelectWeekDay, but to an exception on the Exceptions tab.
		/// </summary>
		private void SelectException(int calendarIndex, int exceptionIndex, int intervalIndex, int errCode)
		{
			cbCalendar.SelectedIndex = calendarIndex;
			Application.DoEvents();
			wtTabControl.SelectedTab = tpExceptions;
			Application.DoEvents();
			lbExceptions.SelectedIndex = exceptionIndex;
			Application.DoEvents();
			wteException.FocusFromHour(intervalIndex);
			Application.DoEvents();
			MessageBox.Show(errCode == 1
				? Strings.WorkTime.IncorrectIntervalError
				: Strings.WorkTime.OverlappedIntervalsError,
				Strings.WorkTime.CalendarExceptionTimes,
				MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Adds a blank calendar, or a clone of the chosen one, under the name from the dialog; it
		/// is then selected, which loads it into every page.
		/// </summary>
		private void btnNewCalendar_Click(object sender, System.EventArgs e)
		{
			if (!CheckWorkWeeks()) return;
			NewCalendarForm ncf = new NewCalendarForm(_view);
			ncf.SetCalendarList(cbCalendar);
			if (ncf.ShowDialog() == DialogResult.OK)
			{
				CustomCalendar cc;
				if (ncf.CalendarToClone == null)
				{
					cc = new CustomCalendar();
				}
				else
				{
					cc = (CustomCalendar)ncf.CalendarToClone.Clone();
				}
				// The negated ID stays in place until btnOK_Click flips it back.
				cc.ID = -cc.ID;	// flag New flag
				cc.Name = ncf.NewName;

				ComboBox.ObjectCollection calendarItems = cbCalendar.Items;
				calendarItems.Add(cc);
				// select newly created calendar:
				cbCalendar.SelectedIndex = calendarItems.Count - 1;
				//
				btnManageCalendars.Enabled = true;	// has custom calendars
				_modified = true;
			}
			// The dialog is disposed whether or not the user confirmed.
			ncf.Dispose();
		}

		/// <summary>
		/// Runs the calendar manager on the combobox list. When it reports changes, the list is
		/// rebuilt from its result, keeping the DefaultCalendar object at index 0. selCalID
		/// remembers the current calendar, 0 for the default one, so the same calendar can be
		/// selected again; if that calendar was deleted, it becomes -1 and the default is selected
		/// instead.
		/// </summary>
		private void btnManageCalendars_Click(object sender, System.EventArgs e)
		{
			if (!CheckWorkWeeks()) return;
			CalendarsForm cf = new CalendarsForm(_view);
			cf.SetCalendarList(cbCalendar);
			ComboBox.ObjectCollection calendarItems = cbCalendar.Items;
			int selCalID = _calendarIndex == 0
				? 0 : ((CustomCalendar)calendarItems[_calendarIndex]).ID;
			if (cf.ShowDialog() == DialogResult.OK)
			{
				if (cf.Modified)
				{
					IList<int> deletedIDs = cf.DeletedIDs;
					for (int i = 0; i < deletedIDs.Count; i++)
					{
						int id = deletedIDs[i];
						if (id == selCalID) selCalID = -1;
						_deletedIDs.Add(id);
					}
					int customCalendarIndex = 0;
					// now repopulate combobox:
					cbCalendar.BeginUpdate();
					// The DefaultCalendar object is kept across the Clear, so its edits survive
					// the rebuild.
					object oSave = calendarItems[0];
					calendarItems.Clear();
					calendarItems.Add(oSave);
					foreach (CalendarsForm.CalendarItem ci in cf.CalendarItems)
					{
						// A null calendar marks an entry created in the manager; it becomes a
						// blank calendar whose ID is negated as the new marker.
						CustomCalendar cc = ci.CustomCalendar;
						if (cc == null)
						{
							cc = new CustomCalendar();
							cc.ID = -cc.ID;
						}
						else
						{
							if (cc.ID == selCalID)
							{
								customCalendarIndex = calendarItems.Count;
							}
						}
						cc.Name = ci.Name;
						calendarItems.Add(cc);
					}
					cbCalendar.EndUpdate();
					// select previously selected calendar:
					cbCalendar.SelectedIndex = customCalendarIndex;
					// set the "Manage Custom Calendars" Enabled:
					btnManageCalendars.Enabled = (calendarItems.Count > 1);
					_modified = true;
				}
			}
			cf.Dispose();
		}

		/// <summary>
		/// Reloads the three pages for the newly selected calendar. A switch is refused while any
		/// custom calendar has overlapping weeks. Restoring the old index raises this handler
		/// again, but with the index equal to _cbSelectedindex the check is skipped and the old
		/// calendar is simply reloaded.
		/// </summary>
		private void cbCalendar_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cbCalendar.SelectedIndex != _cbSelectedindex
				&& !CheckWorkWeeks())
			{
				cbCalendar.SelectedIndex = _cbSelectedindex;
				return;
			}

			_calendarIndex = cbCalendar.SelectedIndex;
			// The default calendar has one fixed, undated week, so the week buttons, name and date
			// pickers are disabled. _currentWeek is null, and the day handlers edit dc.WorkWeek
			// instead.
			if (_calendarIndex == 0)
			{
				DefaultCalendar dc = (DefaultCalendar)cbCalendar.Items[0];
				//
				lbWeeks.Items.Clear();
				lbWeeks.Items.Add(Strings.WorkTime.DefaultWorkWeek);
				lbWeeks.SelectedIndex = 0;
				//
				btnAddWeek.Enabled = false;
				btnRemoveWeek.Enabled = false;
				btnWeekUp.Enabled = false;
				btnWeekDown.Enabled = false;
				_weekIndex = -1;
				_currentWeek = null;
				// Keeps the picker and checkbox handlers from writing into a week while they are
				// being reset.
				_updating = true;
				txtWeekName.Text = Strings.WorkTime.DefaultWorkWeek;
				txtWeekName.Enabled = false;
				dtpWWStart.Value = _today;
				dtpWWStart.Enabled = false;
				dtpWWFinish.Value = _today;
				dtpWWFinish.Enabled = false;
				chkHonorDefaultEx.Checked = false;
				chkHonorDefaultEx.Enabled = false;
				_updating = false;
				ListBox.ObjectCollection dayItems = lbDays.Items;
				// lbWeeks_SelectedIndexChanged ignores the default calendar, so the day list is
				// filled here directly.
				dayItems.Clear();
				for (int i = 0; i < 7; i++)
				{
					dayItems.Add(_weekDayNames[_dayIndexes[i]]);
				}
				lbDays.SelectedIndex = 0;
				//
				_ceColl = dc.Exceptions;
				FillExceptionList();
			}
			else
			{
				CustomCalendar cc = (CustomCalendar)cbCalendar.Items[_calendarIndex];
				//
				lbWeeks.Items.Clear();
				// With no weeks, the handler is called directly so the day list and week editors
				// fall back to their empty, disabled state; with weeks, selecting row 0 raises it.
				if (cc.WorkWeeks.Count == 0)
				{
					lbWeeks_SelectedIndexChanged(lbWeeks, EventArgs.Empty);
				}
				else
				{
					foreach (WorkWeek ww in cc.WorkWeeks)
					{
						lbWeeks.Items.Add(ww.Name);
					}
					lbWeeks.SelectedIndex = 0;
				}
				btnAddWeek.Enabled = true;
				//
				_ceColl = cc.CalendarExceptions;
				FillExceptionList();
				//
				_updating = true;
				chkHonorDefaultEx.Enabled = true;
				chkHonorDefaultEx.Checked = cc.HonorDefaultExceptions;
				_updating = false;
			}
			//
			RefreshCalendar();
			_cbSelectedindex = cbCalendar.SelectedIndex;	// store SelectedIndex value
		}

		/// <summary>
		/// Widens the project timescale to whole months with three months of margin on each side. A
		/// minimum in February gives the 1st of November of the year before; a maximum in November
		/// gives the last day of February of the next year.
		/// </summary>
		private void UpdateMinMaxDates(Project proj)
		{
			_minDate = proj.GetTimescaleStartDate();
			_maxDate = proj.GetTimescaleFinishDate();
			// Swapped so that a reversed timescale still yields a valid range.
			if (_minDate > _maxDate)
			{	// swap
				DateTime dtTemp = _minDate;
				_minDate = _maxDate;
				_maxDate = dtTemp;
			}
			// set min and max dates to whole 3-month interval
			int m = _minDate.Month;
			int y = _minDate.Year;
			if (m > 3)
			{
				m -= 3;
			}
			else
			{
				y -= 1;
				m += 9;
			}
			_minDate = new System.DateTime(y, m, 1);
			m = _maxDate.Month;
			y = _maxDate.Year;
			if (m < 10)
			{
				m += 3;
			}
			else
			{
				y += 1;
				m -= 9;
			}
			_maxDate = new System.DateTime(y, m, System.DateTime.DaysInMonth(y, m));
			//
			mCal.MinDate = _minDate;
			mCal.MaxDate = _maxDate;
		}

		/// <summary>
		/// Resolves one date with the first match winning. For a custom calendar, its own
		/// exceptions come first. Next are the default exceptions, for the default calendar or when
		/// HonorDefaultExceptions is set. Then a custom work week covering the date, then the
		/// default week's day unless it uses defaults, and last the view's DefaultWorkingTimes and
		/// DefaultDaysOff. List order therefore decides between exceptions, and between weeks, that
		/// cover the same day.
		/// </summary>
		private DayInfo GenerateDayInfo(System.DateTime dt)
		{
			// DayOfWeek numbering with Sunday as 0, the index the Util helpers and ContainsDay
			// take here.
			int dtDayIndex = (int)(dt.DayOfWeek);
			bool honor = true;
			CustomCalendar cc = null;
			if (_calendarIndex > 0)
			{
				cc = (CustomCalendar)cbCalendar.Items[_calendarIndex];
				foreach (CalendarException ce in cc.CalendarExceptions)
				{
					if (ce.ContainsDay(dt, dtDayIndex))
					{
						return new DayInfo(ce, cc.Name);
					}
				}
				honor = cc.HonorDefaultExceptions;
			}
			DefaultCalendar dc = (DefaultCalendar)cbCalendar.Items[0];
			if (honor)
			{
				foreach (CalendarException ce in dc.Exceptions)
				{
					if (ce.ContainsDay(dt, dtDayIndex))
					{
						return new DayInfo(ce, Strings.WorkTime.DefaultCalendar);
					}
				}
			}
			if (cc != null)
			{
				DayWorkingTimes dwt = null;
				for (int i = 0; i < cc.WorkWeeks.Count; i++)
				{
					WorkWeek ww = cc.WorkWeeks[i];
					if (ww.StartDate <= dt && ww.FinishDate >= dt)
					{
						dwt = Util.GetDayWorkingTimes(ww, dtDayIndex);
						// The first covering week whose day uses defaults ends the search, so
						// later covering weeks are never consulted for that day.
						if (dwt.DayTimesKind == DayTimesKind.UseDefaultTimes)
						{
							break;
						}
						return new DayInfo(dwt, dwt.IsWorkingTime(), ww.Name, cc.Name);
					}
				}
			}
			BaseWorkWeek bww = dc.WorkWeek;
			DayWorkingTimes dwt2 = Util.GetDayWorkingTimes(bww, dtDayIndex);
			if (dwt2.DayTimesKind != DayTimesKind.UseDefaultTimes)
			{
				return new DayInfo(dwt2, dwt2.IsWorkingTime(), Strings.WorkTime.DefaultWorkWeek, Strings.WorkTime.DefaultCalendar);
			}
			WeekDays wd = Util.DayIndexToWeekDays(dtDayIndex);
			// Last fallback: the day works unless every bit of its WeekDays flag is set in
			// DefaultDaysOff.
			return new DayInfo(_view.DefaultWorkingTimes, (_view.DefaultDaysOff & wd) != wd, Strings.WorkTime.DefaultWorkWeek, Strings.WorkTime.DefaultCalendar);
		}

		/// <summary>
		/// Resolves every day from _minDate to _maxDate inclusive into the cache and bolds the
		/// nonworking ones, then refreshes the labels for the selected day. The whole range is
		/// recomputed on each call.
		/// </summary>
		private void RefreshCalendar()
		{
			int startYear = _minDate.Year;
			int startMonth = _minDate.Month;
			int startDay = _minDate.Day;
			int finishYear = _maxDate.Year;
			int finishMonth = _maxDate.Month;
			int finishDay = _maxDate.Day;
			_calendarDayInfo.Clear();
			List<System.DateTime> bdList = new List<System.DateTime>();
			for (int year = startYear; year <= finishYear; year++)
			{
				for (int month = 1; month <= 12; month++)
				{
					int daysInMonth = System.DateTime.DaysInMonth(year, month);
					// Months before the start month in the first year, or after the finish month
					// in the last year, are skipped whole.
					if ((year == startYear && month < startMonth) ||
						(year == finishYear && month > finishMonth)) continue;
					for (int day = 1; day <= daysInMonth; day++)
					{
						if (year == startYear && month == startMonth && day < startDay) continue;
						if (year == finishYear && month == finishMonth && day > finishDay) break;
						System.DateTime dt = new System.DateTime(year, month, day);
						DayInfo nwdi = GenerateDayInfo(dt);
						if (!nwdi.WorkDay)
						{
							bdList.Add(dt);
						}
						_calendarDayInfo[dt] = nwdi;
					}
				}
			}
			// MonthCalendar.BoldedDates takes an array, so the collected nonworking dates are
			// copied into one.
			System.DateTime[] bdArray = (System.DateTime[])Array.CreateInstance(typeof(System.DateTime), bdList.Count);
			bdList.CopyTo(bdArray);
			mCal.BoldedDates = bdArray;
			//
			UpdateCalendarLabels();
			//
			_calendarModified = false;
		}

		/// <summary>
		/// Hides the label of an empty interval; otherwise it shows from–to in the culture's time
		/// format.
		/// </summary>
		private void FormatIntervalLabel(TimeInterval ti, Label labInterval)
		{
			if (ti.Empty)
			{
				labInterval.Visible = false;
				return;
			}
			labInterval.Text = string.Format(_dtfi, Strings.WorkTime.TimeIntervalFormat, ti.From, ti.To);
			labInterval.Visible = true;
		}

		/// <summary>
		/// Shows the cached resolution for the selected date. It relies on RefreshCalendar having
		/// cached that date, since the dictionary indexer throws for a missing key.
		/// </summary>
		private void UpdateCalendarLabels()
		{
			System.DateTime dt = mCal.SelectionStart.Date;
			DayInfo di = _calendarDayInfo[dt];
			if (di.WorkDay)
			{
				WorkingTimes wt = di.WorkingTimes;
				labWTCaption.Text = string.Format(_dtfi, Strings.WorkTime.WorkingTimesHeader, dt);
				FormatIntervalLabel(wt.Interval_1, labInterval1);
				FormatIntervalLabel(wt.Interval_2, labInterval2);
				FormatIntervalLabel(wt.Interval_3, labInterval3);
				FormatIntervalLabel(wt.Interval_4, labInterval4);
				FormatIntervalLabel(wt.Interval_5, labInterval5);
			}
			else
			{
				labWTCaption.Text = string.Format(_dtfi, Strings.WorkTime.NonworkingTimesHeader, dt);
				labInterval1.Visible = false;
				labInterval2.Visible = false;
				labInterval3.Visible = false;
				labInterval4.Visible = false;
				labInterval5.Visible = false;
			}
			labItemName.Text = di.LabelText;
		}

		/// <summary>
		/// mCal allows one selected day, so its SelectionStart is the day to describe.
		/// </summary>
		private void mCal_DateChanged(object sender, System.Windows.Forms.DateRangeEventArgs e)
		{
			UpdateCalendarLabels();
		}

		/// <summary>
		/// Appends a week with a generated name to the selected custom calendar and selects it,
		/// which loads it into the editors.
		/// </summary>
		private void btnAddWeek_Click(object sender, System.EventArgs e)
		{
			if (_calendarIndex > 0)
			{
				WorkWeekCollection wwColl = ((CustomCalendar)cbCalendar.Items[_calendarIndex]).WorkWeeks;
				WorkWeek ww = new WorkWeek();
				ww.Name = wwColl.GenerateNewWorkWeekName();
				wwColl.Add(ww);
				lbWeeks.Items.Add(ww.Name);
				_calendarModified = true;
				_modified = true;
				lbWeeks.SelectedIndex = wwColl.Count - 1;
			}
		}

		/// <summary>
		/// Removes the week from the calendar and the list at the same index, keeping the two
		/// parallel. It then selects the next week, or the previous one when the last was removed;
		/// with 3 weeks, removing row 2 leaves 2 and selects row 1.
		/// </summary>
		private void btnRemoveWeek_Click(object sender, System.EventArgs e)
		{
			if (_calendarIndex > 0 && _weekIndex >= 0)
			{
				WorkWeekCollection wwColl = ((CustomCalendar)cbCalendar.Items[_calendarIndex]).WorkWeeks;
				int idx = _weekIndex;
				wwColl.RemoveAt(idx);
				lbWeeks.Items.RemoveAt(idx);
				_calendarModified = true;
				_modified = true;
				if (idx == wwColl.Count) idx--;
				if (idx >= 0)
				{
					lbWeeks.SelectedIndex = idx;
				}
			}
		}

		/// <summary>
		/// Swaps the selected week with the one above, in the collection and the list alike. The
		/// lbWeeks handler enables this button only when _weekIndex is above 0.
		/// </summary>
		private void btnWeekUp_Click(object sender, System.EventArgs e)
		{
			int idx = _weekIndex;
			if (_calendarIndex > 0 && idx >= 0)
			{
				WorkWeekCollection wwColl = ((CustomCalendar)cbCalendar.Items[_calendarIndex]).WorkWeeks;
				WorkWeek ww = wwColl[idx];
				wwColl.RemoveAt(idx);
				wwColl.Insert(idx - 1, ww);
				//
				object objWW = lbWeeks.Items[idx];
				lbWeeks.Items.RemoveAt(idx);
				lbWeeks.Items.Insert(idx - 1, objWW);
				_calendarModified = true;
				_modified = true;
				lbWeeks.SelectedIndex = idx - 1;
			}
		}

		/// <summary>
		/// Swaps the selected week with the one below; the bound check keeps the last week in
		/// place.
		/// </summary>
		private void btnWeekDown_Click(object sender, System.EventArgs e)
		{
			if (_calendarIndex > 0)
			{
				WorkWeekCollection wwColl = ((CustomCalendar)cbCalendar.Items[_calendarIndex]).WorkWeeks;
				int idx = _weekIndex;
				if (idx < wwColl.Count - 1)
				{
					WorkWeek ww = wwColl[idx];
					wwColl.RemoveAt(idx);
					wwColl.Insert(idx + 1, ww);
					//
					object objWW = lbWeeks.Items[idx];
					lbWeeks.Items.RemoveAt(idx);
					lbWeeks.Items.Insert(idx + 1, objWW);
					_calendarModified = true;
					_modified = true;
					lbWeeks.SelectedIndex = idx + 1;
				}
			}
		}

		/// <summary>
		/// Loads the selected dated week into the name and date controls under _updating, then
		/// fills lbDays. Selecting row 0 of lbDays loads that day's times. The default calendar is
		/// set up by cbCalendar_SelectedIndexChanged, and the swap during a rename is ignored.
		/// </summary>
		private void lbWeeks_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (_calendarIndex == 0 || _internalChange) return;

			_weekIndex = lbWeeks.SelectedIndex;
			ListBox.ObjectCollection dayItems = lbDays.Items;
			dayItems.Clear();
			// No week is selected: the day list is already empty, so the day handler disables the
			// radio buttons and the editor.
			if (_weekIndex < 0)
			{
				lbDays_SelectedIndexChanged(lbDays, EventArgs.Empty);
				_currentWeek = null;
				btnRemoveWeek.Enabled = false;
				btnWeekUp.Enabled = false;
				btnWeekDown.Enabled = false;
				_updating = true;
				txtWeekName.Text = string.Empty;
				txtWeekName.Enabled = false;
				dtpWWStart.Value = _today;
				dtpWWStart.Enabled = false;
				dtpWWFinish.Value = _today;
				dtpWWFinish.Enabled = false;
				_updating = false;
				return;
			}
			CustomCalendar cc = ((CustomCalendar)cbCalendar.Items[_calendarIndex]);
			_currentWeek = cc.WorkWeeks[_weekIndex];
			btnRemoveWeek.Enabled = true;
			btnWeekUp.Enabled = (_weekIndex > 0);
			btnWeekDown.Enabled = (_weekIndex < lbWeeks.Items.Count - 1);
			_updating = true;
			txtWeekName.Text = _currentWeek.Name;
			txtWeekName.Enabled = true;
			dtpWWStart.Enabled = true;
			dtpWWStart.Value = _currentWeek.StartDate;
			dtpWWFinish.Enabled = true;
			dtpWWFinish.Value = _currentWeek.FinishDate;
			_updating = false;
			for (int i = 0; i < 7; i++)
			{
				dayItems.Add(_weekDayNames[_dayIndexes[i]]);
			}
			lbDays.SelectedIndex = 0;
		}

		/// <summary>
		/// Shows the state of the selected days: the radio button for their kind, and their times
		/// in wteWeek. Setting the radio buttons raises rbWeekTimes_CheckedChanged, which writes
		/// nothing while _updating is set. The old flag value is restored so a caller that had
		/// already set it keeps it.
		/// </summary>
		private void lbDays_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// update radiobuttons and workingtimes editor:
			bool saveUpdating = _updating;
			_updating = true;
			ListBox.SelectedIndexCollection col = lbDays.SelectedIndices;
			if (col.Count == 0)
			{
				rbDefaultWeekTimes.Checked = false;
				rbDefaultWeekTimes.Enabled = false;
				rbNonworkingWeekTimes.Checked = false;
				rbNonworkingWeekTimes.Enabled = false;
				rbSpecificWeekTimes.Checked = false;
				rbSpecificWeekTimes.Enabled = false;
				//
				wteWeek.ClearWorkingTimes();
				wteWeek.Enabled = false;
			}
			else
			{
				rbDefaultWeekTimes.Enabled = true;
				rbNonworkingWeekTimes.Enabled = true;
				rbSpecificWeekTimes.Enabled = true;
				BaseWorkWeek bww = _currentWeek;
				if (_calendarIndex == 0)
				{	// default calendar
					bww = ((DefaultCalendar)cbCalendar.Items[0]).WorkWeek;
				}
				int firstDayIndex = (int)_dtfi.FirstDayOfWeek;
				// Row to day: with Monday first (1), row 6 gives (1+6)%7 = 0, Sunday.
				int dayIndex = (firstDayIndex + col[0]) % 7;
				DayWorkingTimes dwt = Util.GetDayWorkingTimes(bww, dayIndex);
				// Several days show a kind only if all their DayWorkingTimes are equal; otherwise
				// no radio button is checked and the editor is cleared.
				if (col.Count > 1)
				{
					// check if all are equal:
					for (int i = 1; i < col.Count; i++)
					{
						dayIndex = (firstDayIndex + col[i]) % 7;
						DayWorkingTimes dwt2 = Util.GetDayWorkingTimes(bww, dayIndex);
						if (!dwt.Equals(dwt2))
						{
							rbDefaultWeekTimes.Checked = false;
							rbNonworkingWeekTimes.Checked = false;
							rbSpecificWeekTimes.Checked = false;
							//
							wteWeek.ClearWorkingTimes();
							_updating = saveUpdating;
							return;
						}
					}
				}
				switch (dwt.DayTimesKind)
				{
					// A single day that uses defaults shows what it inherits, read-only. For a
					// custom calendar that is the default week's day when it is nonworking or
					// specific; otherwise the view's default times, or nothing if the day is a
					// default day off.
					case DayTimesKind.UseDefaultTimes:
						rbDefaultWeekTimes.Checked = true;
						if (col.Count > 1)
						{
							wteWeek.ClearWorkingTimes();
						}
						else
						{
							dwt = null;
							if (_calendarIndex > 0)
							{
								DefaultCalendar dc = (DefaultCalendar)cbCalendar.Items[0];
								dwt = Util.GetDayWorkingTimes(dc.WorkWeek, dayIndex);
								if (dwt.DayTimesKind == DayTimesKind.NonworkingTime)
								{
									wteWeek.ClearWorkingTimes();
								}
								else if (dwt.DayTimesKind == DayTimesKind.SpecificTimes)
								{
									wteWeek.SetWorkingTimes(dwt);
								}
								else
								{
									dwt = null;
								}
							}
							if (dwt == null)
							{
								WeekDays wd = Util.DayIndexToWeekDays(dayIndex);
								if ((_view.DefaultDaysOff & wd) == wd)
								{
									wteWeek.ClearWorkingTimes();
								}
								else
								{
									wteWeek.SetWorkingTimes(_view.DefaultWorkingTimes);
								}
							}
						}
						break;
					case DayTimesKind.NonworkingTime:
						rbNonworkingWeekTimes.Checked = true;
						wteWeek.ClearWorkingTimes();
						break;
					case DayTimesKind.SpecificTimes:
						rbSpecificWeekTimes.Checked = true;
						wteWeek.SetWorkingTimes(dwt);
						break;
					default: break;
				}
			}
			_updating = saveUpdating;
		}

		/// <summary>
		/// Shared by the three week radio buttons. It enables wteWeek only for specific times and,
		/// unless _updating is set, writes the chosen kind into every selected day. For specific
		/// times it also copies the editor's intervals into each day. So a day that showed
		/// inherited 8–12 and 13–17 keeps exactly those times when switched to specific.
		/// </summary>
		private void rbWeekTimes_CheckedChanged(object sender, System.EventArgs e)
		{
			wteWeek.Enabled = rbSpecificWeekTimes.Checked;
			//
			DayTimesKind dtk;
			if (rbDefaultWeekTimes.Checked)
			{
				dtk = DayTimesKind.UseDefaultTimes;
			}
			else if (rbNonworkingWeekTimes.Checked)
			{
				dtk = DayTimesKind.NonworkingTime;
			}
			else if (rbSpecificWeekTimes.Checked)
			{
				dtk = DayTimesKind.SpecificTimes;
			}
			else
			{ // shouldn't happen
				return;
			}
			if (!_updating)
			{
				ListBox.SelectedIndexCollection col = lbDays.SelectedIndices;
				if (col.Count > 0)
				{
					BaseWorkWeek bww = _currentWeek;
					if (_calendarIndex == 0)
					{	// default calendar
						bww = ((DefaultCalendar)cbCalendar.Items[0]).WorkWeek;
					}
					int firstDayIndex = (int)_dtfi.FirstDayOfWeek;
					for (int i = 0; i < col.Count; i++)
					{
						int dayIndex = (firstDayIndex + col[i]) % 7;
						DayWorkingTimes dwt = Util.GetDayWorkingTimes(bww, dayIndex);
						dwt.DayTimesKind = dtk;
						if (dtk == DayTimesKind.SpecificTimes)
						{
							wteWeek.GetWorkingTimes(dwt);
						}
					}
					_calendarModified = true;
					_modified = true;
				}
			}
		}

		/// <summary>
		/// Copies the editor's intervals into every selected day whose kind is SpecificTimes;
		/// selected days of the other kinds stay as they are.
		/// </summary>
		private void wteWeek_ValueChanged(object sender, System.EventArgs e)
		{
			wteWeek.Modified = false;  // clear this flag each time
			if (!_updating && wteWeek.Enabled)
			{
				ListBox.SelectedIndexCollection col = lbDays.SelectedIndices;
				if (col.Count > 0)
				{
					BaseWorkWeek bww = _currentWeek;
					if (_calendarIndex == 0)
					{	// default calendar
						bww = ((DefaultCalendar)cbCalendar.Items[0]).WorkWeek;
					}
					int firstDayIndex = (int)_dtfi.FirstDayOfWeek;
					for (int i = 0; i < col.Count; i++)
					{
						int dayIndex = (firstDayIndex + col[i]) % 7;
						DayWorkingTimes dwt = Util.GetDayWorkingTimes(bww, dayIndex);
						if (dwt.DayTimesKind == DayTimesKind.SpecificTimes)
						{
							wteWeek.GetWorkingTimes(dwt);
						}
					}
					_calendarModified = true;
					_modified = true;
				}
			}
		}

		/// <summary>
		/// Remembers the week's finish date as it was when focus entered the start picker.
		/// </summary>
		private void dtpWWStart_Enter(object sender, System.EventArgs e)
		{
			if (_currentWeek != null)
			{
				_enteredOtherDate = _currentWeek.FinishDate;
			}
		}

		/// <summary>
		/// Sets the start and moves the finish up to the start only when needed, measured from the
		/// remembered finish. With a week from the 10th to the 20th, picking 25 sets the finish to
		/// 25, and picking 15 in the same focus restores the finish to 20.
		/// </summary>
		private void dtpWWStart_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_updating && _currentWeek != null)
			{
				_updating = true;
				// entered Start, so, if Finish < Start, move Finish:
				System.DateTime targetDate = dtpWWStart.Value;
				// The other picker's handler is silenced by _updating while both ends are written.
				_currentWeek.StartDate = targetDate;
				if (_enteredOtherDate > targetDate)
				{
					targetDate = _enteredOtherDate;
				}
				_currentWeek.FinishDate = targetDate;
				dtpWWFinish.Value = targetDate;
				_updating = false;
				_calendarModified = true;
				_modified = true;
			}
		}

		private void dtpWWFinish_Enter(object sender, System.EventArgs e)
		{
			if (_currentWeek != null)
			{
				_enteredOtherDate = _currentWeek.StartDate;
			}
		}

		/// <summary>
		/// Mirror of the start handler: the start drops to the new finish only if it lies after it,
		/// measured against the start remembered on Enter.
		/// </summary>
		private void dtpWWFinish_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_updating && _currentWeek != null)
			{
				_updating = true;
				// entered Finish, so, if Start > Finish, move Start:
				System.DateTime targetDate = dtpWWFinish.Value;
				_currentWeek.FinishDate = targetDate;
				if (_enteredOtherDate < targetDate)
				{
					targetDate = _enteredOtherDate;
				}
				_currentWeek.StartDate = targetDate;
				dtpWWStart.Value = targetDate;
				_updating = false;
				_calendarModified = true;
				_modified = true;
			}
		}

		/// <summary>
		/// Renames the week as the user types. The list holds plain name strings, so the entry is
		/// replaced under _internalChange, which keeps the selection handler from reloading the
		/// text box. Focus and caret are then put back so typing continues where it was.
		/// </summary>
		private void txtWeekName_TextChanged(object sender, System.EventArgs e)
		{
			WorkWeek ww = _currentWeek;
			if (!_updating && ww != null)
			{
				int savedSelStart = txtWeekName.SelectionStart;
				int savedSelLength  = txtWeekName.SelectionLength;
				ww.Name = txtWeekName.Text;
				ListBox.ObjectCollection wItems = lbWeeks.Items;
				int idx = _weekIndex;
				_internalChange = true;
				wItems.RemoveAt(idx);
				wItems.Insert(idx, ww.Name);
				lbWeeks.SelectedIndex = idx;
				_internalChange = false;
				ActiveControl = txtWeekName;
				txtWeekName.SelectionStart = savedSelStart;
				txtWeekName.SelectionLength = savedSelLength;
				_calendarModified = true;
				_modified = true;
			}
		}

		//==================Calendar Exceptions--------------

		private void FillExceptionList()
		{
			// Lists the names of _ceColl in order, so list rows and collection indexes stay
			// parallel. An empty list calls the selection handler directly to disable the
			// exception editors.
			lbExceptions.Items.Clear();
			if (_ceColl.Count == 0)
			{
				lbExceptions_SelectedIndexChanged(lbExceptions, EventArgs.Empty);
				return;
			}
			foreach (CalendarException ce in _ceColl)
			{
				lbExceptions.Items.Add(ce.Name);
			}
			lbExceptions.SelectedIndex = 0;
		}

		private void UpdateRecurButtonText()
		{
			string txt = Strings.WorkTime.RecurrencePattern;
			// With no exception selected the button shows the plain label.
			if (_exIndex >= 0 && Util.ShouldSerializeObject(_ceColl[_exIndex].RecurrencePattern))
			{
				txt += "*"; // add asterisk if recurrence pattern is not default
			}
			btnRecurrencePattern.Text = txt;
		}

		#region calendar exceptions event handlers

		/// <summary>
		/// Adds to whichever calendar is selected, since _ceColl points at that calendar's list;
		/// selecting the new row loads it.
		/// </summary>
		private void btnAddEx_Click(object sender, System.EventArgs e)
		{
			CalendarException ce = new CalendarException();
			ce.Name = _ceColl.GenerateNewCalendarExceptionName();
			_ceColl.Add(ce);
			lbExceptions.Items.Add(ce.Name);
			_calendarModified = true;
			_modified = true;
			lbExceptions.SelectedIndex = _ceColl.Count - 1;
		}

		/// <summary>
		/// The button is enabled only while an exception is selected. The same index adjustment as
		/// for weeks selects the next or previous row.
		/// </summary>
		private void btnRemoveEx_Click(object sender, System.EventArgs e)
		{
			int idx = _exIndex;
			_ceColl.RemoveAt(idx);
			lbExceptions.Items.RemoveAt(idx);
			_calendarModified = true;
			_modified = true;
			if (idx == _ceColl.Count) idx--;
			if (idx >= 0)
			{
				lbExceptions.SelectedIndex = idx;
			}
		}

		/// <summary>
		/// Swaps with the exception above; the selection handler enables this button only for rows
		/// above 0.
		/// </summary>
		private void btnExUp_Click(object sender, System.EventArgs e)
		{
			int idx = _exIndex;
			if (idx >= 0)
			{
				CalendarException ce = _ceColl[idx];
				_ceColl.RemoveAt(idx);
				_ceColl.Insert(idx - 1, ce);
				//
				object objWW = lbExceptions.Items[idx];
				lbExceptions.Items.RemoveAt(idx);
				lbExceptions.Items.Insert(idx - 1, objWW);
				_calendarModified = true;
				_modified = true;
				lbExceptions.SelectedIndex = idx - 1;
			}
		}

		/// <summary>
		/// Swaps with the exception below, unless the selected one is already last.
		/// </summary>
		private void btnExDown_Click(object sender, System.EventArgs e)
		{
			int idx = _exIndex;
			if (idx < _ceColl.Count - 1)
			{
				CalendarException ce = _ceColl[idx];
				_ceColl.RemoveAt(idx);
				_ceColl.Insert(idx + 1, ce);
				//
				object objWW = lbExceptions.Items[idx];
				lbExceptions.Items.RemoveAt(idx);
				lbExceptions.Items.Insert(idx + 1, objWW);
				_calendarModified = true;
				_modified = true;
				lbExceptions.SelectedIndex = idx + 1;
			}
		}

		/// <summary>
		/// Loads the selected exception into the editors under _updating; the radio buttons set
		/// here raise their handlers, which then only update enabled states. Any LimitedBy other
		/// than NumberOfOccurrences is shown as End by.
		/// </summary>
		private void lbExceptions_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_internalChange) return;

			_updating = true;
			_exIndex = lbExceptions.SelectedIndex;
			if (_exIndex < 0)
			{
				recRangeGroup.Enabled = false;
				btnRemoveEx.Enabled = false;
				btnExUp.Enabled = false;
				btnExDown.Enabled = false;
				txtExName.Text = string.Empty;
				txtExName.Enabled = false;
				rbExNonworking.Checked = false;
				rbExNonworking.Enabled = false;
				rbExSpecificTimes.Checked = false;
				rbExSpecificTimes.Enabled = false;
				//
				wteException.ClearWorkingTimes();
				wteException.Enabled = false;
				btnRecurrencePattern.Enabled = false;
				//
				dtpRecurrenceStart.Value = _today;
				dtpRecurrenceFinish.Value = _today;
				numOcc.Value = 1;
				rbExEndAfterOcc.Checked = false;
				rbExEndByDate.Checked = false;
			}
			else
			{
				CalendarException ce = _ceColl[_exIndex];
				btnRemoveEx.Enabled = true;
				btnExUp.Enabled = (_exIndex > 0);
				btnExDown.Enabled = (_exIndex < lbExceptions.Items.Count - 1);
				txtExName.Text = ce.Name;
				txtExName.Enabled = true;
				rbExNonworking.Enabled = true;
				rbExSpecificTimes.Enabled = true;
				if (!ce.Workday)
				{
					rbExNonworking.Checked = true;
					wteException.ClearWorkingTimes();
				}
				else
				{
					rbExSpecificTimes.Checked = true;
					wteException.SetWorkingTimes(ce);
				}
				btnRecurrencePattern.Enabled = true;
				dtpRecurrenceStart.Value = ce.StartDate;
				dtpRecurrenceFinish.Value = ce.FinishDate;
				numOcc.Value = (decimal)ce.NumberOfOccurrences;
				recRangeGroup.Enabled = true;
				if (ce.LimitedBy == ExceptionLimitedBy.NumberOfOccurrences)
				{
					rbExEndAfterOcc.Checked = true;
				}
				else
				{
					rbExEndByDate.Checked = true;
				}
			}
			UpdateRecurButtonText();
			_updating = false;
		}

		/// <summary>
		/// Renames the exception as the user types, with the same list swap, focus and caret
		/// handling as txtWeekName_TextChanged.
		/// </summary>
		private void txtExName_TextChanged(object sender, EventArgs e)
		{
			if (!_updating)
			{
				int savedSelStart = txtExName.SelectionStart;				
				int savedSelLength = txtExName.SelectionLength;
				int idx = _exIndex;
				CalendarException ce = _ceColl[idx];
				//
				ce.Name = txtExName.Text;
				//
				ListBox.ObjectCollection eListItems = lbExceptions.Items;
				_internalChange = true;
				eListItems.RemoveAt(idx);
				eListItems.Insert(idx, ce.Name);
				lbExceptions.SelectedIndex = idx;
				_internalChange = false;
				ActiveControl = txtExName;
				txtExName.SelectionStart = savedSelStart;
				txtExName.SelectionLength = savedSelLength;
				_calendarModified = true;
				_modified = true;
			}
		}

		/// <summary>
		/// Switching to specific times marks the exception as a workday and takes the editor's
		/// current intervals, which are cleared when it was nonworking.
		/// </summary>
		private void rbExWT_CheckedChanged(object sender, EventArgs e)
		{
			bool wt = rbExSpecificTimes.Checked;
			wteException.Enabled = wt;
			if (!_updating)
			{
				CalendarException ce = _ceColl[_exIndex];
				ce.Workday = wt;
				if (wt)
				{
					wteException.GetWorkingTimes(ce);
				}
				_calendarModified = true;
				_modified = true;
			}
		}

		/// <summary>
		/// Copies the editor's intervals into the selected exception only while the editor is
		/// enabled, that is, for a workday exception.
		/// </summary>
		private void wteException_ValueChanged(object sender, System.EventArgs e)
		{
			wteException.Modified = false;  // clear this flag each time
			if (!_updating && wteException.Enabled)
			{
				CalendarException ce = _ceColl[_exIndex];
				wteException.GetWorkingTimes(ce);
				_calendarModified = true;
				_modified = true;
			}
		}

		/// <summary>
		/// Edits the pattern in a separate dialog; the exception changes only when the dialog
		/// returns OK and reports a change, and the button's asterisk is refreshed then.
		/// </summary>
		private void btnRecurrencePattern_Click(object sender, EventArgs e)
		{
			if (_exIndex < 0)
			{
				return;
			}
			CalendarException ce = _ceColl[_exIndex];
			RecurrenceForm rf = new RecurrenceForm(_view);
			rf.SetData(ce.RecurrencePattern, ce.Name, _dtfi);
			if (rf.ShowDialog() == DialogResult.OK)
			{
				if (rf.Modified)
				{
					rf.GetData(ce.RecurrencePattern);
					_calendarModified = true;
					UpdateRecurButtonText();
					_modified = true;
				}
			}
			rf.Dispose();
		}

		#region range of recurrence event handlers

		/// <summary>
		/// Enables the control for the chosen end mode and stores that mode together with the
		/// control's current value.
		/// </summary>
		private void rbExEnd_CheckedChanged(object sender, EventArgs e)
		{
			numOcc.Enabled = rbExEndAfterOcc.Checked;
			dtpRecurrenceFinish.Enabled = rbExEndByDate.Checked;
			if (!_updating)
			{
				CalendarException ce = _ceColl[_exIndex];
				if (rbExEndAfterOcc.Checked)
				{
					ce.LimitedBy = ExceptionLimitedBy.NumberOfOccurrences;
					ce.NumberOfOccurrences = Convert.ToInt32(numOcc.Value);
				}
				if (rbExEndByDate.Checked)
				{
					ce.LimitedBy = ExceptionLimitedBy.FinishDate;
					ce.FinishDate = dtpRecurrenceFinish.Value;
				}
				_calendarModified = true;
				_modified = true;
			}
		}

		/// <summary>
		/// Remembers the finish date for the clamp in dtpRecurrenceStart_ValueChanged.
		/// </summary>
		private void dtpRecurrenceStart_Enter(object sender, EventArgs e)
		{
			_enteredOtherDate = _ceColl[_exIndex].FinishDate;
		}

		private void dtpRecurrenceStart_ValueChanged(object sender, EventArgs e)
		{
			if (!_updating)
			{
				_updating = true;
				// entered Start, so, if Finish < Start, move Finish:
				CalendarException ce = _ceColl[_exIndex];
				// Same clamp as for work weeks: the finish follows the start upward and falls back
				// to the remembered finish otherwise.
				System.DateTime targetDate = dtpRecurrenceStart.Value;
				ce.StartDate = targetDate;
				if (_enteredOtherDate > targetDate)
				{
					targetDate = _enteredOtherDate;
				}
				ce.FinishDate = targetDate;
				dtpRecurrenceFinish.Value = targetDate;
				_updating = false;
				_calendarModified = true;
				_modified = true;
			}
		}

		private void dtpRecurrenceFinish_Enter(object sender, EventArgs e)
		{
			_enteredOtherDate = _ceColl[_exIndex].StartDate;
		}

		private void dtpRecurrenceFinish_ValueChanged(object sender, EventArgs e)
		{
			if (!_updating)
			{
				_updating = true;
				// entered Finish, so, if Start > Finish, move Start:
				CalendarException ce = _ceColl[_exIndex];
				// The start drops to the new finish only when it lies after it, measured against
				// the start remembered on Enter.
				System.DateTime targetDate = dtpRecurrenceFinish.Value;
				ce.FinishDate = targetDate;
				if (_enteredOtherDate < targetDate)
				{
					targetDate = _enteredOtherDate;
				}
				ce.StartDate = targetDate;
				dtpRecurrenceStart.Value = targetDate;
				_updating = false;
				_calendarModified = true;
				_modified = true;
			}
		}

		private void numOcc_ValueChanged(object sender, EventArgs e)
		{
			if (!_updating)
			{
				_ceColl[_exIndex].NumberOfOccurrences = Convert.ToInt32(numOcc.Value);
				_calendarModified = true;
				_modified = true;
			}
		}

		#endregion range of recurrence event handlers

		#endregion calendar exceptions event handlers

		/// <summary>
		/// Only custom calendars can ignore default exceptions. The calendar page is rebuilt at
		/// once because the bolded days depend on this flag.
		/// </summary>
		private void chkHonorDefaultEx_CheckedChanged(object sender, EventArgs e)
		{
			if (!_updating && _calendarIndex > 0)
			{
				((CustomCalendar)cbCalendar.Items[_calendarIndex]).HonorDefaultExceptions = chkHonorDefaultEx.Checked;
				RefreshCalendar();
				_modified = true;
			}
		}

		/// <summary>
		/// Disposes the designer's component container before the base cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer layout. The event wiring here links the controls to their handlers: the three
		/// week radio buttons share rbWeekTimes_CheckedChanged, the two exception radio buttons
		/// share rbExWT_CheckedChanged, lbDays allows several selected rows, and numOcc accepts up
		/// to 9999.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkTimeForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.mCal = new System.Windows.Forms.MonthCalendar();
			this.label1 = new System.Windows.Forms.Label();
			this.cbCalendar = new System.Windows.Forms.ComboBox();
			this.btnNewCalendar = new System.Windows.Forms.Button();
			this.labWTCaption = new System.Windows.Forms.Label();
			this.labInterval1 = new System.Windows.Forms.Label();
			this.labInterval2 = new System.Windows.Forms.Label();
			this.labInterval3 = new System.Windows.Forms.Label();
			this.labInterval4 = new System.Windows.Forms.Label();
			this.labInterval5 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.labItemName = new System.Windows.Forms.Label();
			this.wtTabControl = new System.Windows.Forms.TabControl();
			this.tpCalendar = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.chkHonorDefaultEx = new System.Windows.Forms.CheckBox();
			this.tpWorkWeeks = new System.Windows.Forms.TabPage();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.dtpWWFinish = new System.Windows.Forms.DateTimePicker();
			this.dtpWWStart = new System.Windows.Forms.DateTimePicker();
			this.label6 = new System.Windows.Forms.Label();
			this.wteWeek = new WorkingTimesEditor();
			this.rbSpecificWeekTimes = new System.Windows.Forms.RadioButton();
			this.rbNonworkingWeekTimes = new System.Windows.Forms.RadioButton();
			this.rbDefaultWeekTimes = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.lbDays = new System.Windows.Forms.ListBox();
			this.txtWeekName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnWeekDown = new System.Windows.Forms.Button();
			this.btnWeekUp = new System.Windows.Forms.Button();
			this.btnRemoveWeek = new System.Windows.Forms.Button();
			this.btnAddWeek = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.lbWeeks = new System.Windows.Forms.ListBox();
			this.tpExceptions = new System.Windows.Forms.TabPage();
			this.rbExSpecificTimes = new System.Windows.Forms.RadioButton();
			this.label10 = new System.Windows.Forms.Label();
			this.rbExNonworking = new System.Windows.Forms.RadioButton();
			this.btnRecurrencePattern = new System.Windows.Forms.Button();
			this.recRangeGroup = new System.Windows.Forms.GroupBox();
			this.dtpRecurrenceStart = new System.Windows.Forms.DateTimePicker();
			this.label44 = new System.Windows.Forms.Label();
			this.dtpRecurrenceFinish = new System.Windows.Forms.DateTimePicker();
			this.numOcc = new System.Windows.Forms.NumericUpDown();
			this.rbExEndByDate = new System.Windows.Forms.RadioButton();
			this.label43 = new System.Windows.Forms.Label();
			this.rbExEndAfterOcc = new System.Windows.Forms.RadioButton();
			this.txtExName = new System.Windows.Forms.TextBox();
			this.label22 = new System.Windows.Forms.Label();
			this.btnExDown = new System.Windows.Forms.Button();
			this.btnExUp = new System.Windows.Forms.Button();
			this.btnRemoveEx = new System.Windows.Forms.Button();
			this.btnAddEx = new System.Windows.Forms.Button();
			this.label21 = new System.Windows.Forms.Label();
			this.wteException = new WorkingTimesEditor();
			this.lbExceptions = new System.Windows.Forms.ListBox();
			this.btnManageCalendars = new System.Windows.Forms.Button();
			this.wtTabControl.SuspendLayout();
			this.tpCalendar.SuspendLayout();
			this.tpWorkWeeks.SuspendLayout();
			this.tpExceptions.SuspendLayout();
			this.recRangeGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numOcc)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(544, 377);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(463, 377);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// mCal
			// 
			this.mCal.BackColor = System.Drawing.Color.DarkGray;
			this.mCal.Location = new System.Drawing.Point(50, 48);
			this.mCal.MaxSelectionCount = 1;
			this.mCal.Name = "mCal";
			this.mCal.ShowToday = false;
			this.mCal.ShowTodayCircle = false;
			this.mCal.TabIndex = 1;
			this.mCal.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.mCal_DateChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(75, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "For calendar:";
			// 
			// cbCalendar
			// 
			this.cbCalendar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCalendar.FormattingEnabled = true;
			this.cbCalendar.Location = new System.Drawing.Point(93, 13);
			this.cbCalendar.Name = "cbCalendar";
			this.cbCalendar.Size = new System.Drawing.Size(350, 23);
			this.cbCalendar.TabIndex = 1;
			this.cbCalendar.SelectedIndexChanged += new System.EventHandler(this.cbCalendar_SelectedIndexChanged);
			// 
			// btnNewCalendar
			// 
			this.btnNewCalendar.Location = new System.Drawing.Point(458, 12);
			this.btnNewCalendar.Name = "btnNewCalendar";
			this.btnNewCalendar.Size = new System.Drawing.Size(158, 25);
			this.btnNewCalendar.TabIndex = 2;
			this.btnNewCalendar.Text = "Add New Calendar...";
			this.btnNewCalendar.UseVisualStyleBackColor = true;
			this.btnNewCalendar.Click += new System.EventHandler(this.btnNewCalendar_Click);
			// 
			// labWTCaption
			// 
			this.labWTCaption.Location = new System.Drawing.Point(309, 51);
			this.labWTCaption.Name = "labWTCaption";
			this.labWTCaption.Size = new System.Drawing.Size(262, 30);
			this.labWTCaption.TabIndex = 2;
			this.labWTCaption.Text = "Working times for {0}:";
			// 
			// labInterval1
			// 
			this.labInterval1.AutoSize = true;
			this.labInterval1.Location = new System.Drawing.Point(326, 82);
			this.labInterval1.Name = "labInterval1";
			this.labInterval1.Size = new System.Drawing.Size(55, 15);
			this.labInterval1.TabIndex = 3;
			this.labInterval1.Text = "Interval 1";
			// 
			// labInterval2
			// 
			this.labInterval2.AutoSize = true;
			this.labInterval2.Location = new System.Drawing.Point(326, 102);
			this.labInterval2.Name = "labInterval2";
			this.labInterval2.Size = new System.Drawing.Size(55, 15);
			this.labInterval2.TabIndex = 4;
			this.labInterval2.Text = "Interval 2";
			// 
			// labInterval3
			// 
			this.labInterval3.AutoSize = true;
			this.labInterval3.Location = new System.Drawing.Point(326, 122);
			this.labInterval3.Name = "labInterval3";
			this.labInterval3.Size = new System.Drawing.Size(55, 15);
			this.labInterval3.TabIndex = 5;
			this.labInterval3.Text = "Interval 3";
			// 
			// labInterval4
			// 
			this.labInterval4.AutoSize = true;
			this.labInterval4.Location = new System.Drawing.Point(326, 142);
			this.labInterval4.Name = "labInterval4";
			this.labInterval4.Size = new System.Drawing.Size(55, 15);
			this.labInterval4.TabIndex = 6;
			this.labInterval4.Text = "Interval 4";
			// 
			// labInterval5
			// 
			this.labInterval5.AutoSize = true;
			this.labInterval5.Location = new System.Drawing.Point(326, 162);
			this.labInterval5.Name = "labInterval5";
			this.labInterval5.Size = new System.Drawing.Size(55, 15);
			this.labInterval5.TabIndex = 7;
			this.labInterval5.Text = "Interval 5";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(309, 194);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(58, 15);
			this.label7.TabIndex = 8;
			this.label7.Text = "Based on:";
			// 
			// labItemName
			// 
			this.labItemName.Location = new System.Drawing.Point(326, 225);
			this.labItemName.Name = "labItemName";
			this.labItemName.Size = new System.Drawing.Size(240, 53);
			this.labItemName.TabIndex = 9;
			this.labItemName.Text = "Calendar Item Name";
			// 
			// wtTabControl
			// 
			this.wtTabControl.Controls.Add(this.tpCalendar);
			this.wtTabControl.Controls.Add(this.tpWorkWeeks);
			this.wtTabControl.Controls.Add(this.tpExceptions);
			this.wtTabControl.Location = new System.Drawing.Point(12, 47);
			this.wtTabControl.Name = "wtTabControl";
			this.wtTabControl.SelectedIndex = 0;
			this.wtTabControl.Size = new System.Drawing.Size(609, 320);
			this.wtTabControl.TabIndex = 3;
			this.wtTabControl.SelectedIndexChanged += new System.EventHandler(this.wtTabControl_SelectedIndexChanged);
			this.wtTabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.wtTabControl_Selecting);
			// 
			// tpCalendar
			// 
			this.tpCalendar.Controls.Add(this.label2);
			this.tpCalendar.Controls.Add(this.labWTCaption);
			this.tpCalendar.Controls.Add(this.labItemName);
			this.tpCalendar.Controls.Add(this.chkHonorDefaultEx);
			this.tpCalendar.Controls.Add(this.labInterval3);
			this.tpCalendar.Controls.Add(this.mCal);
			this.tpCalendar.Controls.Add(this.labInterval2);
			this.tpCalendar.Controls.Add(this.label7);
			this.tpCalendar.Controls.Add(this.labInterval4);
			this.tpCalendar.Controls.Add(this.labInterval5);
			this.tpCalendar.Controls.Add(this.labInterval1);
			this.tpCalendar.Location = new System.Drawing.Point(4, 24);
			this.tpCalendar.Name = "tpCalendar";
			this.tpCalendar.Padding = new System.Windows.Forms.Padding(3);
			this.tpCalendar.Size = new System.Drawing.Size(601, 292);
			this.tpCalendar.TabIndex = 0;
			this.tpCalendar.Text = "Calendar";
			this.tpCalendar.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(47, 28);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(194, 15);
			this.label2.TabIndex = 0;
			this.label2.Text = "Click a day to see its working times:";
			// 
			// chkHonorDefaultEx
			// 
			this.chkHonorDefaultEx.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chkHonorDefaultEx.Location = new System.Drawing.Point(50, 242);
			this.chkHonorDefaultEx.Name = "chkHonorDefaultEx";
			this.chkHonorDefaultEx.Size = new System.Drawing.Size(270, 33);
			this.chkHonorDefaultEx.TabIndex = 6;
			this.chkHonorDefaultEx.Text = "Honor default calendar exceptions";
			this.chkHonorDefaultEx.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chkHonorDefaultEx.UseVisualStyleBackColor = true;
			this.chkHonorDefaultEx.CheckedChanged += new System.EventHandler(this.chkHonorDefaultEx_CheckedChanged);
			// 
			// tpWorkWeeks
			// 
			this.tpWorkWeeks.Controls.Add(this.label9);
			this.tpWorkWeeks.Controls.Add(this.label8);
			this.tpWorkWeeks.Controls.Add(this.dtpWWFinish);
			this.tpWorkWeeks.Controls.Add(this.dtpWWStart);
			this.tpWorkWeeks.Controls.Add(this.label6);
			this.tpWorkWeeks.Controls.Add(this.wteWeek);
			this.tpWorkWeeks.Controls.Add(this.rbSpecificWeekTimes);
			this.tpWorkWeeks.Controls.Add(this.rbNonworkingWeekTimes);
			this.tpWorkWeeks.Controls.Add(this.rbDefaultWeekTimes);
			this.tpWorkWeeks.Controls.Add(this.label4);
			this.tpWorkWeeks.Controls.Add(this.lbDays);
			this.tpWorkWeeks.Controls.Add(this.txtWeekName);
			this.tpWorkWeeks.Controls.Add(this.label3);
			this.tpWorkWeeks.Controls.Add(this.btnWeekDown);
			this.tpWorkWeeks.Controls.Add(this.btnWeekUp);
			this.tpWorkWeeks.Controls.Add(this.btnRemoveWeek);
			this.tpWorkWeeks.Controls.Add(this.btnAddWeek);
			this.tpWorkWeeks.Controls.Add(this.label5);
			this.tpWorkWeeks.Controls.Add(this.lbWeeks);
			this.tpWorkWeeks.Location = new System.Drawing.Point(4, 24);
			this.tpWorkWeeks.Name = "tpWorkWeeks";
			this.tpWorkWeeks.Padding = new System.Windows.Forms.Padding(3);
			this.tpWorkWeeks.Size = new System.Drawing.Size(601, 292);
			this.tpWorkWeeks.TabIndex = 1;
			this.tpWorkWeeks.Text = "Work Weeks";
			this.tpWorkWeeks.UseVisualStyleBackColor = true;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(175, 39);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(195, 15);
			this.label9.TabIndex = 18;
			this.label9.Text = "Set working time for this work week";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(179, 237);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(67, 15);
			this.label8.TabIndex = 16;
			this.label8.Text = "Finish date:";
			// 
			// dtpWWFinish
			// 
			this.dtpWWFinish.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.dtpWWFinish.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpWWFinish.Location = new System.Drawing.Point(180, 258);
			this.dtpWWFinish.Name = "dtpWWFinish";
			this.dtpWWFinish.Size = new System.Drawing.Size(150, 23);
			this.dtpWWFinish.TabIndex = 17;
			this.dtpWWFinish.ValueChanged += new System.EventHandler(this.dtpWWFinish_ValueChanged);
			this.dtpWWFinish.Enter += new System.EventHandler(this.dtpWWFinish_Enter);
			// 
			// dtpWWStart
			// 
			this.dtpWWStart.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.dtpWWStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpWWStart.Location = new System.Drawing.Point(180, 211);
			this.dtpWWStart.Name = "dtpWWStart";
			this.dtpWWStart.Size = new System.Drawing.Size(150, 23);
			this.dtpWWStart.TabIndex = 15;
			this.dtpWWStart.ValueChanged += new System.EventHandler(this.dtpWWStart_ValueChanged);
			this.dtpWWStart.Enter += new System.EventHandler(this.dtpWWStart_Enter);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(179, 193);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(60, 15);
			this.label6.TabIndex = 14;
			this.label6.Text = "Start date:";
			// 
			// wteWeek
			// 
			this.wteWeek.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.wteWeek.Location = new System.Drawing.Point(344, 121);
			this.wteWeek.Name = "wteWeek";
			this.wteWeek.Size = new System.Drawing.Size(244, 160);
			this.wteWeek.TabIndex = 13;
			this.wteWeek.ValueChanged += new System.EventHandler(this.wteWeek_ValueChanged);
			// 
			// rbSpecificWeekTimes
			// 
			this.rbSpecificWeekTimes.AutoSize = true;
			this.rbSpecificWeekTimes.Location = new System.Drawing.Point(318, 96);
			this.rbSpecificWeekTimes.Name = "rbSpecificWeekTimes";
			this.rbSpecificWeekTimes.Size = new System.Drawing.Size(237, 19);
			this.rbSpecificWeekTimes.TabIndex = 12;
			this.rbSpecificWeekTimes.TabStop = true;
			this.rbSpecificWeekTimes.Text = "Set days to these specific working times:";
			this.rbSpecificWeekTimes.UseVisualStyleBackColor = true;
			this.rbSpecificWeekTimes.CheckedChanged += new System.EventHandler(this.rbWeekTimes_CheckedChanged);
			// 
			// rbNonworkingWeekTimes
			// 
			this.rbNonworkingWeekTimes.AutoSize = true;
			this.rbNonworkingWeekTimes.Location = new System.Drawing.Point(318, 76);
			this.rbNonworkingWeekTimes.Name = "rbNonworkingWeekTimes";
			this.rbNonworkingWeekTimes.Size = new System.Drawing.Size(176, 19);
			this.rbNonworkingWeekTimes.TabIndex = 11;
			this.rbNonworkingWeekTimes.TabStop = true;
			this.rbNonworkingWeekTimes.Text = "Set days to nonworking time";
			this.rbNonworkingWeekTimes.UseVisualStyleBackColor = true;
			this.rbNonworkingWeekTimes.CheckedChanged += new System.EventHandler(this.rbWeekTimes_CheckedChanged);
			// 
			// rbDefaultWeekTimes
			// 
			this.rbDefaultWeekTimes.AutoSize = true;
			this.rbDefaultWeekTimes.Location = new System.Drawing.Point(318, 56);
			this.rbDefaultWeekTimes.Name = "rbDefaultWeekTimes";
			this.rbDefaultWeekTimes.Size = new System.Drawing.Size(238, 19);
			this.rbDefaultWeekTimes.TabIndex = 10;
			this.rbDefaultWeekTimes.TabStop = true;
			this.rbDefaultWeekTimes.Text = "Use default working times for these days";
			this.rbDefaultWeekTimes.UseVisualStyleBackColor = true;
			this.rbDefaultWeekTimes.CheckedChanged += new System.EventHandler(this.rbWeekTimes_CheckedChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(179, 59);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(76, 15);
			this.label4.TabIndex = 8;
			this.label4.Text = "Select day(s):";
			// 
			// lbDays
			// 
			this.lbDays.FormattingEnabled = true;
			this.lbDays.ItemHeight = 15;
			this.lbDays.Location = new System.Drawing.Point(180, 81);
			this.lbDays.Name = "lbDays";
			this.lbDays.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbDays.Size = new System.Drawing.Size(111, 105);
			this.lbDays.TabIndex = 9;
			this.lbDays.SelectedIndexChanged += new System.EventHandler(this.lbDays_SelectedIndexChanged);
			// 
			// txtWeekName
			// 
			this.txtWeekName.Location = new System.Drawing.Point(312, 9);
			this.txtWeekName.Name = "txtWeekName";
			this.txtWeekName.Size = new System.Drawing.Size(198, 23);
			this.txtWeekName.TabIndex = 7;
			this.txtWeekName.TextChanged += new System.EventHandler(this.txtWeekName_TextChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(264, 12);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(42, 15);
			this.label3.TabIndex = 6;
			this.label3.Text = "Name:";
			// 
			// btnWeekDown
			// 
			this.btnWeekDown.Enabled = false;
			this.btnWeekDown.Image = ((System.Drawing.Image)(resources.GetObject("btnWeekDown.Image")));
			this.btnWeekDown.Location = new System.Drawing.Point(208, 6);
			this.btnWeekDown.Name = "btnWeekDown";
			this.btnWeekDown.Size = new System.Drawing.Size(30, 27);
			this.btnWeekDown.TabIndex = 3;
			this.btnWeekDown.TabStop = false;
			this.btnWeekDown.UseVisualStyleBackColor = true;
			this.btnWeekDown.Click += new System.EventHandler(this.btnWeekDown_Click);
			// 
			// btnWeekUp
			// 
			this.btnWeekUp.Enabled = false;
			this.btnWeekUp.Image = ((System.Drawing.Image)(resources.GetObject("btnWeekUp.Image")));
			this.btnWeekUp.Location = new System.Drawing.Point(172, 6);
			this.btnWeekUp.Name = "btnWeekUp";
			this.btnWeekUp.Size = new System.Drawing.Size(30, 27);
			this.btnWeekUp.TabIndex = 2;
			this.btnWeekUp.TabStop = false;
			this.btnWeekUp.UseVisualStyleBackColor = true;
			this.btnWeekUp.Click += new System.EventHandler(this.btnWeekUp_Click);
			// 
			// btnRemoveWeek
			// 
			this.btnRemoveWeek.Enabled = false;
			this.btnRemoveWeek.Location = new System.Drawing.Point(93, 257);
			this.btnRemoveWeek.Name = "btnRemoveWeek";
			this.btnRemoveWeek.Size = new System.Drawing.Size(73, 25);
			this.btnRemoveWeek.TabIndex = 5;
			this.btnRemoveWeek.Text = "Remove";
			this.btnRemoveWeek.UseVisualStyleBackColor = true;
			this.btnRemoveWeek.Click += new System.EventHandler(this.btnRemoveWeek_Click);
			// 
			// btnAddWeek
			// 
			this.btnAddWeek.Location = new System.Drawing.Point(14, 257);
			this.btnAddWeek.Name = "btnAddWeek";
			this.btnAddWeek.Size = new System.Drawing.Size(73, 25);
			this.btnAddWeek.TabIndex = 4;
			this.btnAddWeek.Text = "Add";
			this.btnAddWeek.UseVisualStyleBackColor = true;
			this.btnAddWeek.Click += new System.EventHandler(this.btnAddWeek_Click);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(11, 12);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(109, 15);
			this.label5.TabIndex = 0;
			this.label5.Text = "Select a work week:";
			// 
			// lbWeeks
			// 
			this.lbWeeks.FormattingEnabled = true;
			this.lbWeeks.ItemHeight = 15;
			this.lbWeeks.Location = new System.Drawing.Point(14, 34);
			this.lbWeeks.Name = "lbWeeks";
			this.lbWeeks.Size = new System.Drawing.Size(152, 210);
			this.lbWeeks.TabIndex = 1;
			this.lbWeeks.SelectedIndexChanged += new System.EventHandler(this.lbWeeks_SelectedIndexChanged);
			// 
			// tpExceptions
			// 
			this.tpExceptions.Controls.Add(this.rbExSpecificTimes);
			this.tpExceptions.Controls.Add(this.label10);
			this.tpExceptions.Controls.Add(this.rbExNonworking);
			this.tpExceptions.Controls.Add(this.btnRecurrencePattern);
			this.tpExceptions.Controls.Add(this.recRangeGroup);
			this.tpExceptions.Controls.Add(this.txtExName);
			this.tpExceptions.Controls.Add(this.label22);
			this.tpExceptions.Controls.Add(this.btnExDown);
			this.tpExceptions.Controls.Add(this.btnExUp);
			this.tpExceptions.Controls.Add(this.btnRemoveEx);
			this.tpExceptions.Controls.Add(this.btnAddEx);
			this.tpExceptions.Controls.Add(this.label21);
			this.tpExceptions.Controls.Add(this.wteException);
			this.tpExceptions.Controls.Add(this.lbExceptions);
			this.tpExceptions.Location = new System.Drawing.Point(4, 24);
			this.tpExceptions.Name = "tpExceptions";
			this.tpExceptions.Size = new System.Drawing.Size(601, 292);
			this.tpExceptions.TabIndex = 2;
			this.tpExceptions.Text = "Exceptions";
			this.tpExceptions.UseVisualStyleBackColor = true;
			// 
			// rbExSpecificTimes
			// 
			this.rbExSpecificTimes.Location = new System.Drawing.Point(178, 73);
			this.rbExSpecificTimes.Name = "rbExSpecificTimes";
			this.rbExSpecificTimes.Size = new System.Drawing.Size(162, 34);
			this.rbExSpecificTimes.TabIndex = 9;
			this.rbExSpecificTimes.Text = "Specific working times";
			this.rbExSpecificTimes.UseVisualStyleBackColor = true;
			this.rbExSpecificTimes.CheckedChanged += new System.EventHandler(this.rbExWT_CheckedChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(175, 53);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(104, 15);
			this.label10.TabIndex = 8;
			this.label10.Text = "Set working times:";
			// 
			// rbExNonworking
			// 
			this.rbExNonworking.Location = new System.Drawing.Point(178, 105);
			this.rbExNonworking.Name = "rbExNonworking";
			this.rbExNonworking.Size = new System.Drawing.Size(162, 34);
			this.rbExNonworking.TabIndex = 10;
			this.rbExNonworking.Text = "Nonworking time";
			this.rbExNonworking.UseVisualStyleBackColor = true;
			this.rbExNonworking.CheckedChanged += new System.EventHandler(this.rbExWT_CheckedChanged);
			// 
			// btnRecurrencePattern
			// 
			this.btnRecurrencePattern.Location = new System.Drawing.Point(177, 146);
			this.btnRecurrencePattern.Name = "btnRecurrencePattern";
			this.btnRecurrencePattern.Size = new System.Drawing.Size(148, 45);
			this.btnRecurrencePattern.TabIndex = 12;
			this.btnRecurrencePattern.Text = "Recurrence Pattern...";
			this.btnRecurrencePattern.UseVisualStyleBackColor = true;
			this.btnRecurrencePattern.Click += new System.EventHandler(this.btnRecurrencePattern_Click);
			// 
			// recRangeGroup
			// 
			this.recRangeGroup.Controls.Add(this.dtpRecurrenceStart);
			this.recRangeGroup.Controls.Add(this.label44);
			this.recRangeGroup.Controls.Add(this.dtpRecurrenceFinish);
			this.recRangeGroup.Controls.Add(this.numOcc);
			this.recRangeGroup.Controls.Add(this.rbExEndByDate);
			this.recRangeGroup.Controls.Add(this.label43);
			this.recRangeGroup.Controls.Add(this.rbExEndAfterOcc);
			this.recRangeGroup.Location = new System.Drawing.Point(177, 205);
			this.recRangeGroup.Name = "recRangeGroup";
			this.recRangeGroup.Size = new System.Drawing.Size(412, 78);
			this.recRangeGroup.TabIndex = 13;
			this.recRangeGroup.TabStop = false;
			this.recRangeGroup.Text = "Range of Recurrence";
			// 
			// dtpRecurrenceStart
			// 
			this.dtpRecurrenceStart.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.dtpRecurrenceStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpRecurrenceStart.Location = new System.Drawing.Point(7, 47);
			this.dtpRecurrenceStart.Name = "dtpRecurrenceStart";
			this.dtpRecurrenceStart.Size = new System.Drawing.Size(150, 23);
			this.dtpRecurrenceStart.TabIndex = 1;
			this.dtpRecurrenceStart.ValueChanged += new System.EventHandler(this.dtpRecurrenceStart_ValueChanged);
			this.dtpRecurrenceStart.Enter += new System.EventHandler(this.dtpRecurrenceStart_Enter);
			// 
			// label44
			// 
			this.label44.AutoSize = true;
			this.label44.Location = new System.Drawing.Point(311, 19);
			this.label44.Name = "label44";
			this.label44.Size = new System.Drawing.Size(79, 15);
			this.label44.TabIndex = 5;
			this.label44.Text = "occurrence(s)";
			// 
			// dtpRecurrenceFinish
			// 
			this.dtpRecurrenceFinish.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.dtpRecurrenceFinish.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpRecurrenceFinish.Location = new System.Drawing.Point(255, 47);
			this.dtpRecurrenceFinish.Name = "dtpRecurrenceFinish";
			this.dtpRecurrenceFinish.Size = new System.Drawing.Size(150, 23);
			this.dtpRecurrenceFinish.TabIndex = 6;
			this.dtpRecurrenceFinish.ValueChanged += new System.EventHandler(this.dtpRecurrenceFinish_ValueChanged);
			this.dtpRecurrenceFinish.Enter += new System.EventHandler(this.dtpRecurrenceFinish_Enter);
			// 
			// numOcc
			// 
			this.numOcc.Location = new System.Drawing.Point(255, 17);
			this.numOcc.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
			this.numOcc.Name = "numOcc";
			this.numOcc.Size = new System.Drawing.Size(48, 23);
			this.numOcc.TabIndex = 4;
			this.numOcc.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numOcc.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numOcc.ValueChanged += new System.EventHandler(this.numOcc_ValueChanged);
			// 
			// rbExEndByDate
			// 
			this.rbExEndByDate.AutoSize = true;
			this.rbExEndByDate.Location = new System.Drawing.Point(172, 49);
			this.rbExEndByDate.Name = "rbExEndByDate";
			this.rbExEndByDate.Size = new System.Drawing.Size(64, 19);
			this.rbExEndByDate.TabIndex = 3;
			this.rbExEndByDate.TabStop = true;
			this.rbExEndByDate.Text = "End by:";
			this.rbExEndByDate.UseVisualStyleBackColor = true;
			this.rbExEndByDate.CheckedChanged += new System.EventHandler(this.rbExEnd_CheckedChanged);
			// 
			// label43
			// 
			this.label43.AutoSize = true;
			this.label43.Location = new System.Drawing.Point(6, 29);
			this.label43.Name = "label43";
			this.label43.Size = new System.Drawing.Size(60, 15);
			this.label43.TabIndex = 0;
			this.label43.Text = "Start date:";
			// 
			// rbExEndAfterOcc
			// 
			this.rbExEndAfterOcc.AutoSize = true;
			this.rbExEndAfterOcc.Location = new System.Drawing.Point(172, 17);
			this.rbExEndAfterOcc.Name = "rbExEndAfterOcc";
			this.rbExEndAfterOcc.Size = new System.Drawing.Size(75, 19);
			this.rbExEndAfterOcc.TabIndex = 2;
			this.rbExEndAfterOcc.TabStop = true;
			this.rbExEndAfterOcc.Text = "End after:";
			this.rbExEndAfterOcc.UseVisualStyleBackColor = true;
			this.rbExEndAfterOcc.CheckedChanged += new System.EventHandler(this.rbExEnd_CheckedChanged);
			// 
			// txtExName
			// 
			this.txtExName.Location = new System.Drawing.Point(312, 9);
			this.txtExName.Name = "txtExName";
			this.txtExName.Size = new System.Drawing.Size(198, 23);
			this.txtExName.TabIndex = 7;
			this.txtExName.TextChanged += new System.EventHandler(this.txtExName_TextChanged);
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(264, 12);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(42, 15);
			this.label22.TabIndex = 6;
			this.label22.Text = "Name:";
			// 
			// btnExDown
			// 
			this.btnExDown.Enabled = false;
			this.btnExDown.Image = ((System.Drawing.Image)(resources.GetObject("btnExDown.Image")));
			this.btnExDown.Location = new System.Drawing.Point(208, 6);
			this.btnExDown.Name = "btnExDown";
			this.btnExDown.Size = new System.Drawing.Size(30, 27);
			this.btnExDown.TabIndex = 3;
			this.btnExDown.TabStop = false;
			this.btnExDown.UseVisualStyleBackColor = true;
			this.btnExDown.Click += new System.EventHandler(this.btnExDown_Click);
			// 
			// btnExUp
			// 
			this.btnExUp.Enabled = false;
			this.btnExUp.Image = ((System.Drawing.Image)(resources.GetObject("btnExUp.Image")));
			this.btnExUp.Location = new System.Drawing.Point(172, 6);
			this.btnExUp.Name = "btnExUp";
			this.btnExUp.Size = new System.Drawing.Size(30, 27);
			this.btnExUp.TabIndex = 2;
			this.btnExUp.TabStop = false;
			this.btnExUp.UseVisualStyleBackColor = true;
			this.btnExUp.Click += new System.EventHandler(this.btnExUp_Click);
			// 
			// btnRemoveEx
			// 
			this.btnRemoveEx.Enabled = false;
			this.btnRemoveEx.Location = new System.Drawing.Point(93, 257);
			this.btnRemoveEx.Name = "btnRemoveEx";
			this.btnRemoveEx.Size = new System.Drawing.Size(73, 25);
			this.btnRemoveEx.TabIndex = 5;
			this.btnRemoveEx.Text = "Remove";
			this.btnRemoveEx.UseVisualStyleBackColor = true;
			this.btnRemoveEx.Click += new System.EventHandler(this.btnRemoveEx_Click);
			// 
			// btnAddEx
			// 
			this.btnAddEx.Location = new System.Drawing.Point(14, 257);
			this.btnAddEx.Name = "btnAddEx";
			this.btnAddEx.Size = new System.Drawing.Size(73, 25);
			this.btnAddEx.TabIndex = 4;
			this.btnAddEx.Text = "Add";
			this.btnAddEx.UseVisualStyleBackColor = true;
			this.btnAddEx.Click += new System.EventHandler(this.btnAddEx_Click);
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(11, 12);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(152, 15);
			this.label21.TabIndex = 0;
			this.label21.Text = "Select a calendar exception:";
			// 
			// wteException
			// 
			this.wteException.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.wteException.Location = new System.Drawing.Point(345, 42);
			this.wteException.Name = "wteException";
			this.wteException.Size = new System.Drawing.Size(244, 160);
			this.wteException.TabIndex = 11;
			this.wteException.ValueChanged += new System.EventHandler(this.wteException_ValueChanged);
			// 
			// lbExceptions
			// 
			this.lbExceptions.FormattingEnabled = true;
			this.lbExceptions.ItemHeight = 15;
			this.lbExceptions.Location = new System.Drawing.Point(14, 34);
			this.lbExceptions.Name = "lbExceptions";
			this.lbExceptions.Size = new System.Drawing.Size(152, 210);
			this.lbExceptions.TabIndex = 1;
			this.lbExceptions.SelectedIndexChanged += new System.EventHandler(this.lbExceptions_SelectedIndexChanged);
			// 
			// btnManageCalendars
			// 
			this.btnManageCalendars.Location = new System.Drawing.Point(11, 377);
			this.btnManageCalendars.Name = "btnManageCalendars";
			this.btnManageCalendars.Size = new System.Drawing.Size(190, 25);
			this.btnManageCalendars.TabIndex = 4;
			this.btnManageCalendars.Text = "Manage Custom Calendars...";
			this.btnManageCalendars.UseVisualStyleBackColor = true;
			this.btnManageCalendars.Click += new System.EventHandler(this.btnManageCalendars_Click);
			// 
			// WorkTimeForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(631, 413);
			this.Controls.Add(this.btnManageCalendars);
			this.Controls.Add(this.wtTabControl);
			this.Controls.Add(this.btnNewCalendar);
			this.Controls.Add(this.cbCalendar);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WorkTimeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Change Working Time";
			this.wtTabControl.ResumeLayout(false);
			this.tpCalendar.ResumeLayout(false);
			this.tpCalendar.PerformLayout();
			this.tpWorkWeeks.ResumeLayout(false);
			this.tpWorkWeeks.PerformLayout();
			this.tpExceptions.ResumeLayout(false);
			this.tpExceptions.PerformLayout();
			this.recRangeGroup.ResumeLayout(false);
			this.recRangeGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numOcc)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Holds one selected day, whose resolved times the labels beside it show.
		/// </summary>
		private System.Windows.Forms.MonthCalendar mCal;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Index 0 is the DefaultCalendar; every later item is a CustomCalendar copy.
		/// </summary>
		private System.Windows.Forms.ComboBox cbCalendar;
		private System.Windows.Forms.Button btnNewCalendar;
		private System.Windows.Forms.Label labWTCaption;
		private System.Windows.Forms.Label labInterval1;
		private System.Windows.Forms.Label labInterval2;
		private System.Windows.Forms.Label labInterval3;
		private System.Windows.Forms.Label labInterval4;
		private System.Windows.Forms.Label labInterval5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label labItemName;
		private System.Windows.Forms.TabControl wtTabControl;
		private System.Windows.Forms.TabPage tpCalendar;
		private System.Windows.Forms.TabPage tpWorkWeeks;
		private System.Windows.Forms.TabPage tpExceptions;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnWeekDown;
		private System.Windows.Forms.Button btnWeekUp;
		private System.Windows.Forms.Button btnRemoveWeek;
		private System.Windows.Forms.Button btnAddWeek;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Holds week names in the same order as the selected calendar's WorkWeeks.
		/// </summary>
		private System.Windows.Forms.ListBox lbWeeks;
		private System.Windows.Forms.TextBox txtWeekName;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Rows are weekdays rotated to start at the culture's first day.
		/// </summary>
		private System.Windows.Forms.ListBox lbDays;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.RadioButton rbDefaultWeekTimes;
		private System.Windows.Forms.RadioButton rbSpecificWeekTimes;
		private System.Windows.Forms.RadioButton rbNonworkingWeekTimes;
		private System.Windows.Forms.Button btnExDown;
		private System.Windows.Forms.Button btnExUp;
		private System.Windows.Forms.Button btnRemoveEx;
		private System.Windows.Forms.Button btnAddEx;
		private System.Windows.Forms.Label label21;
		/// <summary>
		/// Holds exception names in the same order as _ceColl.
		/// </summary>
		private System.Windows.Forms.ListBox lbExceptions;
		private System.Windows.Forms.TextBox txtExName;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.DateTimePicker dtpRecurrenceStart;
		private System.Windows.Forms.NumericUpDown numOcc;
		private System.Windows.Forms.RadioButton rbExEndAfterOcc;
		private System.Windows.Forms.Label label44;
		private System.Windows.Forms.DateTimePicker dtpRecurrenceFinish;
		private System.Windows.Forms.RadioButton rbExEndByDate;
		private System.Windows.Forms.GroupBox recRangeGroup;
		private System.Windows.Forms.Button btnRecurrencePattern;
		private WorkingTimesEditor wteWeek;
		private WorkingTimesEditor wteException;
		private System.Windows.Forms.RadioButton rbExSpecificTimes;
		private System.Windows.Forms.RadioButton rbExNonworking;
		private System.Windows.Forms.CheckBox chkHonorDefaultEx;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.DateTimePicker dtpWWFinish;
		private System.Windows.Forms.DateTimePicker dtpWWStart;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button btnManageCalendars;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;

		/// <summary>
		/// Editable copy of the view's default week and exceptions, kept as the first combobox
		/// item; ToString gives the text shown in the combobox.
		/// </summary>
		private class DefaultCalendar
		{
			private CalendarExceptionCollection _exceptions;
			private BaseWorkWeek _workWeek;

			/// <summary>
			/// The week is copied into a new BaseWorkWeek, and each exception is cloned before
			/// being added.
			/// </summary>
			internal DefaultCalendar(RenvaLin view)
			{
				_workWeek = new BaseWorkWeek();
				view.DefaultWorkWeek.CopyTo(_workWeek);
				CalendarExceptionCollection ceColl = new CalendarExceptionCollection();
				_exceptions = ceColl;
				foreach (CalendarException ce in view.CalendarExceptions)
				{
					ceColl.Add((CalendarException)ce.Clone());
				}
			}

			internal CalendarExceptionCollection Exceptions
			{
				get { return _exceptions; }
			}

			internal BaseWorkWeek WorkWeek
			{
				get { return _workWeek; }
			}

			public override string ToString()
			{
				return Strings.WorkTime.DefaultCalendar;
			}

			/// <summary>
			/// Hash based on the localized display name.
			/// </summary>
			public override int GetHashCode()
			{
				return ToString().GetHashCode();
			}
		} // DefaultCalendar class

		/// <summary>
		/// Resolved result for one date: a private copy of its five intervals, whether it works,
		/// and the label naming its source.
		/// </summary>
		private class DayInfo
		{
			private string _labelText;
			private WorkingTimes _wt = new WorkingTimes();
			private bool _workday;

			/// <summary>
			/// Builds the label from the calendar name and the exception name, and takes the
			/// workday flag from the exception.
			/// </summary>
			internal DayInfo(CalendarException ce, string calendarName)
			{
				ce.Interval_1.CopyTo(_wt.Interval_1);
				ce.Interval_2.CopyTo(_wt.Interval_2);
				ce.Interval_3.CopyTo(_wt.Interval_3);
				ce.Interval_4.CopyTo(_wt.Interval_4);
				ce.Interval_5.CopyTo(_wt.Interval_5);
				//
				_labelText = string.Format(Strings.WorkTime.CalendarExceptionFormat, calendarName, ce.Name);
				_workday = ce.Workday;
			}

			/// <summary>
			/// The caller decides whether the day works; the label names the calendar and the work
			/// week.
			/// </summary>
			internal DayInfo(WorkingTimes wt, bool workday, string wwName, string calendarName)
			{
				wt.Interval_1.CopyTo(_wt.Interval_1);
				wt.Interval_2.CopyTo(_wt.Interval_2);
				wt.Interval_3.CopyTo(_wt.Interval_3);
				wt.Interval_4.CopyTo(_wt.Interval_4);
				wt.Interval_5.CopyTo(_wt.Interval_5);
				//
				_labelText = string.Format(Strings.WorkTime.CalendarWorkWeekFormat, calendarName, wwName);
				_workday = workday;
			}

			internal WorkingTimes WorkingTimes
			{
				get { return _wt; }
			}

			internal string LabelText
			{
				get { return _labelText; }
			}

			internal bool WorkDay
			{
				get { return _workday; }
			}
		} // DayInfo class
	} // WorkTimeForm class
}

/*
 * Turns keyboard, mouse and wheel input on a calendar into day and week selection on the model and
 * month paging on the presenter. Each handler works out a target date and passes it to PickDay.
 * PickDay sets CurrentDay on the view model, then selects a single day, toggles or adds a day, or
 * selects a range, based on the tracked Shift and Control flags and the drag state. It scrolls the
 * displayed month when needed and raises DayElementSelected. The modifier flags are set only in
 * OnKeyDown and cleared only in OnKeyUp, so both kinds of key event must reach this class,
 * directly or through DoKeyDown and DoKeyUp.
 */
using System;
using System.Windows.Forms;
using System.Windows.Input;
using C1.CalendarView;

namespace C1.Win.Calendar.UI
{
	internal class CalendarController
	{
		/// <summary>
		/// The first mouse move with the left button down sets this, and mouse up or leave clears
		/// it. While it is set, PickDay extends a range, or adds days with Control, instead of
		/// replacing the selection.
		/// </summary>
		bool _dragSelection = false;
		ICalendarProperties _model;
		ICalendarViewModel _viewModel;
		ICalendarElement _presenter;

		public CalendarController(ICalendarElement presenter)
		{
			_presenter = presenter;
			_viewModel = presenter.ViewModel;
			_model = presenter.Model;
		}

		public bool DragSelection
		{
			get { return _dragSelection; }
			private set { _dragSelection = value; }
		}

		public DateTime CurrentDay
		{
			get { return ViewModel.CurrentDay; }
			private set { ViewModel.CurrentDay = value; }
		}

		public ICalendarProperties Model
		{
			get { return _model; }
		}

		public ICalendarViewModel ViewModel
		{
			get { return _viewModel; }
		}

		/// <summary>
		/// Day titles at the top or bottom mean a week runs along a row, so Left and Right step one
		/// day and Up and Down step a week. Otherwise the two axes swap.
		/// </summary>
		public bool IsHorizontal
		{
			get { return _viewModel.DayTitlePosition == CalendarView.Position.Top 
					  || _viewModel.DayTitlePosition == CalendarView.Position.Bottom; }
		}

		public bool IsRightToLeft
		{
			get { return _viewModel.RightToLeftLayout && _viewModel.RightToLeft; }
		}

		public bool IsMnemonic(char ch)
		{
			return _presenter.IsMnemonic(ch);
		}

		public bool ProcessMnemonic(char charCode)
		{
			if (IsMnemonic(charCode) && _presenter.ShowHotkey)
			{
				PickDay(DateTime.Today);
				return true;
			}
			return false;
		}

		public void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Menu:
					// Key auto-repeat sends repeated Menu key-downs, so the flag makes only the
					// first one toggle ShowHotkey until the key is released.
					if (IsAltPressed == false)
					{
						_presenter.ShowHotkey = !_presenter.ShowHotkey;
						IsAltPressed = true;
					}
					return;
				case Keys.ShiftKey:
					IsShiftPressed = true;
					return;
				case Keys.ControlKey:
					IsControlPressed = true;
					return;
				case Keys.Left:
					if (IsHorizontal)
					{
						if (IsRightToLeft)
							PickDay(NextDay);
						else
							PickDay(PrevDay);
					}
					else
					{
						if (IsRightToLeft)
							PickDay(NextWeekDay);
						else
							PickDay(PrevWeekDay);
					}
					return;
				case Keys.Right:
					if (IsHorizontal)
					{
						if (IsRightToLeft)
							PickDay(PrevDay);
						else
							PickDay(NextDay);
					}
					else
					{
						if (IsRightToLeft)
							PickDay(PrevWeekDay);
						else
							PickDay(NextWeekDay);
					}
					return;
				case Keys.Up:
					if (IsHorizontal)
						PickDay(PrevWeekDay);
					else
						PickDay(PrevDay);
					return;
				case Keys.Down:
					if (IsHorizontal)
						PickDay(NextWeekDay);
					else
						PickDay(NextDay);
					return;
				case Keys.PageUp:
					// Steps back one month while CurrentDay lies beyond the month that contains
					// MinDate, and otherwise jumps to MinDate. Example: with MinDate Jan 20 and
					// CurrentDay Feb 25, 36 days exceeds the 11 days to Jan 31, giving Jan 25.
					var isPrevMonthGreater = (CurrentDay - _model.MinDate).Days > (_viewModel.LastDayInMonth(_model.MinDate) - _model.MinDate).Days;
					PickDay(isPrevMonthGreater ? CurrentDay.AddMonths(-1) : _model.MinDate);
					return;
				case Keys.PageDown:
					// Steps forward a month only if more days remain to MaxDate than the day
					// number of the current month's last day; otherwise jumps to MaxDate. Example:
					// with CurrentDay Jan 10 and MaxDate Feb 5, 26 is not above 31, so MaxDate is
					// picked.
					var isNextMonthGreater = (_model.MaxDate - CurrentDay).Days > _viewModel.LastDayInMonth(CurrentDay).Day;
					PickDay(isNextMonthGreater ? CurrentDay.AddMonths(1) : _model.MaxDate);
					return;
				case Keys.Home:
					PickDay(new DateTime(CurrentDay.Year, CurrentDay.Month, 1));
					return;
				case Keys.End:
					PickDay(_viewModel.LastDayInMonth(CurrentDay));
					return;
				case Keys.Enter:
					_presenter.FinishEdit(true);
					return;
				case Keys.Escape:
					_presenter.FinishEdit(true);
					return;
			}
			return;
		}

		public void OnKeyUp(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Menu:
					IsAltPressed = false;
					return;
				case Keys.ShiftKey:
					IsShiftPressed = false;
					return;
				case Keys.ControlKey:
					IsControlPressed = false;
					return;
				default:
					return;
			}
		}

		public void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Framework.Element element = _presenter.HitTest(e.Location);
				if (element is DayElement)
					PickDay(((DayElement)element).Day);
				if (element is WeekNumberElement)
					PickWeek(((WeekNumberElement)element).Week);
				if (element is TodayElement)
				{
					PickDay(DateTime.Today);
					OnTodayElementClick();
				}
			}
		}
		public void OnMouseUp(object sender, MouseEventArgs e)
		{
			DragSelection = false;
		}

		public void OnMouseMove(object sender, MouseEventArgs e)
		{
			// The first left-button move only arms dragging. Later moves hit-test a day and pick
			// it, which then extends the range.
			if (DragSelection == true)
			{
				IDay day = _presenter.HitTestDay(e.Location);
				if (day != null)
					PickDay(day);
			}
			else
			{
				if (e.Button == MouseButtons.Left)
					DragSelection = true;
			}
		}

		public void OnMouseLeave(object sender, EventArgs e)
		{
			DragSelection = false;
		}

		public void OnMouseWheel(MouseEventArgs e)
		{
			// A positive delta pages to the previous month. The presenter is first asked whether
			// the arrow for that direction is enabled, where true means forward.
			var backwards = e.Delta > 0;
			if (_presenter.IsArrowEnabled(!backwards))
			{
				if (backwards)
					_presenter.PrevMonth();
				else
					_presenter.NextMonth();
			}
		}

		internal event EventHandler DayElementSelected;

		private void OnTodayElementClick()
		{
			if (TodayElementClick != null)
				TodayElementClick(this, EventArgs.Empty);
		}

		internal event EventHandler TodayElementClick;

		private void OnDayElementSelected()
		{
			if (DayElementSelected != null)
				DayElementSelected(this, EventArgs.Empty);
		}

		#region Selection Mechanics

		internal void PickWeek(IWeek week)
		{
			if (week != null)
			{
				if (IsControlPressed)
					_model.AddSelection(week);
				else
					_model.SelectWeek(week);
			}
		}

		/// <summary>
		/// The date is first resolved to the model's day object, and the overload below drops null
		/// or disabled days. The month navigation element is still updated when ShowSelectedDate is
		/// on.
		/// </summary>
		internal void PickDay(DateTime day)
		{
			PickDay(_model.GetDay(day));
			if (_viewModel.ShowSelectedDate)
				_presenter.GetMonth(day)?.MonthNavigationElement.UpdateMonth(day);
		}

		internal DateTime FirstDay
		{
			get { return _viewModel.FirstDay.Date; }
		}

		internal DateTime LastDay
		{
			get { return _viewModel.LastDay.Date; }
		}

		
		internal void PickDay(IDay day)
		{
			if (day != null && day.State != DayState.Disabled)
			{
				DateTime oldDay = CurrentDay;
				CurrentDay = day.Date;
				if (IsControlPressed)
				{
					if (DragSelection)
						_model.AddSelection(CurrentDay);
					else
						_model.SwitchDaySelection(CurrentDay);
				}
				else if (IsShiftPressed || DragSelection)
				{
					DateTime firstSelectedDay = FirstSelectedDay;
					DateTime lastSelectedDay = LastSelectedDay;

					// The anchor is the end of the selection away from the moving end. It is the
					// last selected day if the old focus was the first selected day or lay between
					// the new day and the last one; otherwise it is the first. Example: with Jan 5
					// to Jan 10 selected, focus on Jan 5 and Left pressed to Jan 4, oldDay equals
					// the first day, so the anchor is Jan 10 and Jan 4 to Jan 10 is selected.
					DateTime dayInSelectionStart =
						(oldDay == firstSelectedDay) ||
						(oldDay < lastSelectedDay && oldDay > CurrentDay) ?
						lastSelectedDay :
						firstSelectedDay;

					_model.SelectRange(dayInSelectionStart, CurrentDay);

					// After SelectRange, CurrentDay is moved to the end of SelectedDates on the
					// moving side whenever the model reports a different date there.
					if (CurrentDay > dayInSelectionStart)
					{
						DateTime displayedDate = _model.SelectedDates[_model.SelectedDates.Length - 1];

						if (CurrentDay != displayedDate)
							CurrentDay = displayedDate;
					}
					else
					{
						DateTime displayedDate = _model.SelectedDates[0];

						if (CurrentDay != displayedDate)
							CurrentDay = displayedDate;
					}
				}
				else
					_model.SelectDay(CurrentDay);

				if (_viewModel.FirstDay.Date > CurrentDay || _viewModel.LastDay.Date < CurrentDay)
					_viewModel.CurrentMonth = CurrentDay;

				OnDayElementSelected();
			}
		}

		internal void DoKeyDown(Keys key)
		{
			OnKeyDown(new KeyEventArgs(key));
		}

		internal void DoKeyUp(Keys key)
		{
			OnKeyUp(new KeyEventArgs(key));
		}

		private bool IsAltPressed
		{ get; set; }

		private bool IsShiftPressed
		{ get; set; }

		private bool IsControlPressed
		{ get; set; }

		private DateTime NextWeekDay
		{
			// Week steps are clamped at the range ends. With MaxDate Dec 31 and CurrentDay Dec 26,
			// only 5 days remain, so Dec 31 is picked instead of Jan 2.
			get { return ((_model.MaxDate - CurrentDay).Days > 7) ? CurrentDay.AddDays(7) : _model.MaxDate; }
		}

		private DateTime PrevWeekDay
		{
			get { return ((CurrentDay - _model.MinDate).Days > 7) ? CurrentDay.AddDays(-7) : _model.MinDate; }
		}

		private DateTime NextDay
		{
			get { return (CurrentDay != _model.MaxDate) ? CurrentDay.AddDays(1) : CurrentDay; }
		}

		private DateTime PrevDay
		{
			get { return (CurrentDay != _model.MinDate) ? CurrentDay.AddDays(-1) : CurrentDay; }
		}

		private Framework.XView XView
		{
			get { return (Framework.XView)_presenter.HostControl; }
		}

		/// <summary>
		/// When nothing is selected, both ends read as the newly set CurrentDay, so a Shift pick
		/// selects just that day.
		/// </summary>
		private DateTime LastSelectedDay
		{
			get
			{
				DateTime[] selectedDates = _model.SelectedDates;

				if (selectedDates != null && selectedDates.Length > 0)
					return selectedDates[selectedDates.Length - 1];
				else
					return CurrentDay;
			}
		}

		private DateTime FirstSelectedDay
		{
			get
			{
				DateTime[] selectedDates = _model.SelectedDates;

				if (selectedDates != null && selectedDates.Length > 0)
					return selectedDates[0];
				else
					return CurrentDay;
			}
		}
		#endregion
	}
}

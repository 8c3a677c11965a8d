/*
 * Shows a run of days as side-by-side time-slot columns, one DayGrid per visible schedule group,
 * next to a vertical time ruler, with an optional all-day strip above the slots and two vertical
 * scroll bars. CheckDates picks the days from the view type, either when GoToDate is called or
 * when RefreshData runs with a full refresh. RefreshData then rebuilds the ruler and grids. Layout
 * runs Calculate to size rows, columns and scroll ranges before the base layout, and
 * LayoutChildren places the parts. Scroll bar events push positions into the grids and ruler, and
 * the move and drag overrides keep appointment starts on the days shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Schedule.UI.Renderers;
using C1.Schedule;

namespace C1.Win.Schedule.UI
{
	internal class DayView : SlotsView
	{
		/// <summary>
		/// Mutable static shared by every instance; Calculate uses it as the smallest natural
		/// height of the all-day area when that area is shown.
		/// </summary>
		internal static int DayHeaderHeight = 50;

		internal enum ViewType {Day, WorkWeek, FullWeek};

		private ViewType _weekView;
		
		private bool _showAllDayArea;

		ScrollBarElement _allDayScroll;

		/// <summary>
		/// -1 means the all-day area takes the tallest height the grids report; any other value
		/// fixes it, though Calculate still caps it at a third of the slot area.
		/// </summary>
		private int _allDayAreaHeight = -1;

		internal DayView(ScheduleView owner, DayCollection days, 
			DateTime firstVisibleDate, ViewType viewType) : base(owner, days)
		{
			_showAllDayArea = owner.ShowAllDayArea;
			// Set before GoToDate, whose early-return test reads WeekView.
			_weekView = viewType;
			GoToDate(firstVisibleDate, false);
		}

		internal DayView(ScheduleView owner, DayCollection days, DateTime[] dates) : base(owner, days)
		{
			FillDays(dates);
			_showAllDayArea = owner.ShowAllDayArea;
			_weekView = ViewType.Day;
			// An empty dates array throws here; the first given date becomes FirstDate.
			FirstDate = dates[0];
			// A non-full refresh skips CheckDates, so the days from FillDays are kept exactly as
			// given.
			RefreshData(false);
		}

		internal ViewType WeekView
		{
			get 
			{
				return _weekView;
			}
			set 
			{
				if (_weekView != value)
				{
					_weekView = value;
					// Clearing _days defeats GoToDate's early return, so the day list is rebuilt
					// for the new view type.
					_days = null;
					GoToDate(Schedule.CurrentDate, false);
				}
			}
		}

		internal bool ShowAllDayArea
		{
			get 
			{
				return _showAllDayArea;
			}
			set 
			{
				if (_showAllDayArea != value)
				{
					_showAllDayArea = value;
					RefreshData(true);
				}
			}
		}

		protected override DateTime LastTime
		{
			get
			{
				if (ShowWorkTimeOnly)
				{ 
					// With LastDate on a Friday and EndDayTime of 17:00, the view ends Friday
					// 17:00 rather than at the base's last time.
					return LastDate.Add(_calendarInfo.EndDayTime);
				}
				return base.LastTime;
			}
		}

		protected override DateTime GetAppElementStart(C1.Schedule.Appointment appointment, DateTime proposedStart)
		{
			if (appointment.Duration.TotalHours < 24)
			{
				TimeSpan proposedTime = proposedStart.TimeOfDay;
				// Calculate counts Slots.Count - 1 rows, so the last entry is the end boundary and
				// Count - 2 is the start of the last row; with 30-minute slots a proposed 23:45
				// start becomes 23:30.
				DateTime lastSlot = _ruler.Slots[_ruler.Slots.Count - 2];
				if (proposedTime > lastSlot.TimeOfDay)
				{
					proposedStart = proposedStart.Date.Add(_ruler.Slots[_ruler.Slots.Count - 2].TimeOfDay);
				}
			}
			return base.GetAppElementStart(appointment, proposedStart);
		}

		protected override DateTime GetAppElementEnd(C1.Schedule.Appointment appointment, DateTime start, DateTime proposedEnd)
		{
			if (appointment.Duration.TotalHours < 24)
			{
				// The midnight cap runs before the minimum-length check, so a 23:50 start with a
				// 30-minute scale still ends at 00:20 the next day.
				if (proposedEnd.Date != start.Date)
				{
					proposedEnd = start.Date.AddDays(1.0);
				}
				if (proposedEnd.Subtract(start) < _calendarInfo.TimeScale)
				{
					proposedEnd = start.Add(_calendarInfo.TimeScale);
				}
			}
			else if (appointment.AllDayEvent && proposedEnd > LastTime)
			{
				// All-day events running past the view end stop at midnight after the last shown
				// date; other long appointments get the same cap below.
				return LastDate.AddDays(1.0);
			}
			else if (!appointment.AllDayEvent)
			{
				if (proposedEnd > LastDate.AddDays(1.0))
				{
					return LastDate.AddDays(1.0);
				}
			}
			return base.GetAppElementEnd(appointment, start, proposedEnd);
		}

		internal override void UpdateFirstDate()
		{
			base.UpdateFirstDate();
			foreach (BaseGrid grid in Grids)
			{
				// Grid extras depend on the first shown date, so they are laid out again after it
				// moves.
				grid.LayoutExtras();
			}
		}

		internal override void ShowDates(DateTime[] dates)
		{
			// An explicit date list forces Day type so CheckDates does not widen it to a week.
			_weekView = ViewType.Day;
			base.ShowDates(dates);
		}

		internal override void GoToDate(DateTime date, bool moveSelectionToDate)
		{
			// In week views, going to a date already on screen without moving the selection keeps
			// the current week instead of rebuilding it.
			if (_days != null && WeekView != ViewType.Day && _days.Contains(date.Date) && !moveSelectionToDate)
			{
				return;
			}
			base.GoToDate(date, moveSelectionToDate);
		}

		protected override void CheckDates(DateTime date)
		{
			date = date.Date;
			// Dates past the calendar's range fall back to its last date.
			if (date > _calendarInfo.LastTime)
			{
				date = _calendarInfo.LastDate;
			}
			List<DateTime> schedDays = new List<DateTime>();
			int dayCount = DayCount;
			if (WeekView != ViewType.Day)
			{
				// Week views always begin as the seven days from the week's first day.
				date = _scheduleDays.GetFirstWeekDay(date);
				for (int i = 0; i < 7; i++)
				{
					schedDays.Add(date.AddDays(i));
				}
				if (!_calendarInfo.NoWorkingDays && WeekView == ViewType.WorkWeek)
				{
					List<DateTime> priorSchedDays = new List<DateTime>(schedDays);
					for (int i = 6; i >= 0; i--)
					{
						if (!_calendarInfo.IsWorkingDay(schedDays[i]))
						{
							schedDays.RemoveAt(i);
						}
					}		
					// If no date in the week passes IsWorkingDay, the filter is redone using only
					// the day of week against WorkDays.
					if (schedDays.Count == 0)
					{
						schedDays = priorSchedDays;
						for (int i = 6; i >= 0; i--)
						{
							if (!_calendarInfo.WorkDays.Contains(schedDays[i].DayOfWeek))
							{
								schedDays.RemoveAt(i);
							}
						}		
					}
				}
			}
			else if (ShowWorkTimeOnly && !_calendarInfo.NoWorkingDays && dayCount > 0)
			{
				// Work-time-only day view keeps the same number of days but skips non-working
				// ones. Going back, counting starts from the last shown day: with Mon–Wed shown
				// and the previous Friday requested, offset is -3, the walk starts at Sunday,
				// skips Sunday and Saturday, collects Fri, Thu, Wed, and the sort gives Wed–Fri.
				TimeSpan ts = date.Subtract(_days[0]);
				int offset = (int)ts.TotalDays;
				date = (offset < 0 ? _days[dayCount - 1] : _days[0]).AddDays(offset);
				int increment = offset < 0 ? -1 : 1;
				for (int i = 0; i < dayCount; )
				{
					if (_calendarInfo.IsWorkingDay(date))
					{
						schedDays.Add(date);
						date = date.AddDays(increment);
						i++;
					}
					else
					{
						date = date.AddDays(increment);
					}
				}
			}
			else
			{
				// Otherwise the same number of consecutive days is shown, or one day when there
				// were none.
				int count = dayCount > 0 ? dayCount : 1;
				for (int i = 0; i < count; i++)
				{
					schedDays.Add(date.AddDays(i));
				}
			}
			schedDays.Sort();
			// When dayCount is 0 the first test is true, so the short-circuit never indexes an
			// empty _days; an identical range keeps the old list.
			if (dayCount != schedDays.Count || _days[0] != schedDays[0])
			{
				_days = schedDays;
			}
			FirstDate = _days[0];
		}

		internal override void RefreshData(bool full)
		{
			BeforeRefreshData();
			// Focus is captured before the rebuild so it can be restored on the new grid
			// afterwards.
			bool focused = !Schedule.IsDesignMode && ContainsFocus;
			if (_allDayScroll == null)
			{
				// Both scroll bars are created once and reused by later refreshes.
				_allDayScroll = new ScrollBarElement(false);
				_allDayScroll.Width = SystemInformation.VerticalScrollBarWidth;
				Children.Add(_allDayScroll);
				_allDayScroll.ValueChanged += new EventHandler(_allDayScroll_ValueChanged);
			}

			if (_slotsScroll == null)
			{
				_slotsScroll = new ScrollBarElement(false);
				_slotsScroll.Width = SystemInformation.VerticalScrollBarWidth;
				Children.Add(_slotsScroll);
				_slotsScroll.ValueChanged += new EventHandler(_slotsScroll_ValueChanged);
			}
			ApplyScrollBarElementsStyles();
			ResetDefaultValues();
			if (full)
			{
				CheckDates(FirstDate);
			}
			// With no days, no ruler or grids are built and Layout returns early.
			if (DayCount == 0)
			{
				return;
			}
			_ruler = TimeRulerBase.CreateRuler(this);
			Children.Add(_ruler);
			foreach (ScheduleGroupItem scheduleGroup in Schedule.VisibleGroupItems)
			{
				Grids.Add(new DayGrid(this, _days, _ruler, scheduleGroup));
			}
			if (_days.Contains(DateTime.Today))
			{
				// The now marker is created only when today is among the shown days.
				_ruler.CreateNow();
			}
			base.RefreshData (full);
			if (focused)
				FocusSelectedGrid();
		}

		private void Calculate(Graphics g)
		{
			if (DayCount == 0)
			{
				return;
			}
			int rowHeight = Grids[0].Rows[0].Height;
			TextElement td = new TextElement(Theme.DayViewDayName);
			// Header height is the measured sample text plus the style padding plus 2 pixels.
			_dayHeaderHeight = td.Measure(g, "12D").Height + Theme.DayViewDayName.Padding.Height + 2;
			int viewableAreaMaxHeight = 0;
			if (_showAllDayArea)
			{
				viewableAreaMaxHeight = DayHeaderHeight;
				foreach (DayGrid grid in Grids)
				{
					int allDayHeight = grid.CalculateAllDayAreaHeight(viewableAreaMaxHeight);
					if (allDayHeight > viewableAreaMaxHeight)
					{
						viewableAreaMaxHeight = allDayHeight;
					}
				}
			}
			else
			{
				_dayHeaderHeight += 2;
			}
			int viewableAreaHeight = _allDayAreaHeight == -1 ? viewableAreaMaxHeight : _allDayAreaHeight;
			int slotsAreaHeight = Owner.ClientSize.Height - rowHeight - _dayHeaderHeight;
			// The all-day area gets at most a third of the space left for slots: a 600-pixel
			// client with a 20-pixel top row and 30-pixel header leaves 550, capping the area at
			// 183.
			if (viewableAreaHeight > slotsAreaHeight / 3)
			{
				viewableAreaHeight = slotsAreaHeight / 3;
			}
			slotsAreaHeight -= viewableAreaHeight;
			_rowHeight = _ruler.AppointmentMinHeight;
			int slotsCount = _ruler.Slots.Count - 1;
			// Row height is the larger of the ruler's minimum and an even split: 367 pixels over
			// 24 slots gives 15, but a minimum of 20 wins and makes 480 pixels, so the slots
			// scroll.
			int ht = slotsAreaHeight / slotsCount;
			if (_rowHeight < ht)
			{
				_rowHeight = ht;
			}
			int maxHeight = Math.Max(_rowHeight * slotsCount, slotsAreaHeight);

			if (_showAllDayArea)
			{
				_allDayScroll.Height = rowHeight + _dayHeaderHeight + viewableAreaHeight;
				// The all-day scroll range is the hidden part of the all-day content; it is
				// disabled when nothing is hidden.
				_allDayScroll.Maximum = viewableAreaMaxHeight - viewableAreaHeight;
				_allDayScroll.Enabled = _allDayScroll.Maximum > 0;
				_allDayScroll.SmallChange = _rowHeight;

				_slotsScroll.Height = Height - _allDayScroll.Height;
				_slotsScroll.Maximum = maxHeight - _slotsScroll.Height;
			}
			else
			{
				_allDayScroll.Height = 0;
				_slotsScroll.Height = Height;
				// Without the all-day area the header sits inside the slot scroll bar's height, so
				// it is added to the range.
				_slotsScroll.Maximum = maxHeight - _slotsScroll.Height + _dayHeaderHeight;
			}
			_slotsScroll.SmallChange = _rowHeight;
			_slotsScroll.Enabled = _slotsScroll.Maximum > 0;
			
			int spacing = ChildSpacing;
			int totalWidth = Owner.ClientSize.Width - _ruler.Width - _slotsScroll.Width;
			// With 305 pixels, no spacing and three grids each column is 101; at the third grid
			// 103 remain, and since the 2-pixel excess is smaller than a column, that grid takes
			// all 103.
			int columnWidth = (totalWidth + spacing) / Grids.Count - spacing;			
			if (columnWidth > 0 && _rowHeight > 0)
			{
				foreach (DayGrid grid in Grids)
				{
					if (totalWidth > columnWidth && totalWidth - columnWidth < columnWidth)
					{
						columnWidth = totalWidth;
					}
					if (grid.Width != columnWidth)
					{
						grid.SetColumnsWidth(columnWidth, -1, 0);
						grid.SetSlotsWidth(columnWidth);						
					}
					totalWidth -= columnWidth + spacing;
					grid.Rows[1].Height = _dayHeaderHeight;
					grid.SetAllDayHeight(viewableAreaHeight, viewableAreaMaxHeight);
					grid.SetSlotsHeight(maxHeight);
				}
				// The ruler's top row matches the grids' header plus all-day area so the slot rows
				// line up.
				_ruler.Rows[0].Height = rowHeight + _dayHeaderHeight + viewableAreaHeight;
				_ruler.SetSlotsSize(maxHeight);
			}
		}

		protected override void MoveLeft(C1.Schedule.Appointment app)
		{
			// Moves one day earlier, snapping to the nearest shown day on or before it. With Mon,
			// Tue and Thu shown, a Thursday start becomes Wednesday, then snaps by -1 to Tuesday.
			// If no shown day qualifies, the start is left unchanged.
			DateTime start = app.Start.AddDays(-1);
			for (int i = DayCount - 1; i >= 0; i--)
			{
				if (_days[i] > start.Date)
				{
					continue;
				}
				if (_days[i] < start.Date)
				{
					int offset = (int)(_days[i] - start.Date).TotalDays;
					start = start.AddDays(offset);
				}
				if (!ShowWorkTimeOnly || _days.Contains(start.Date))
				{
					break;
				}
				start = start.AddDays(-1);
			}
			if (_days.Contains(start.Date))
			{
				app.Start = start;
			}
		}

		protected override void MoveRight(C1.Schedule.Appointment app)
		{
			// Mirror of MoveLeft: it snaps forward to the nearest shown day on or after the next
			// day.
			DateTime start = app.Start.AddDays(1);
			for (int i = 0; i < DayCount; i++)
			{
				if (_days[i] < start.Date)
				{
					continue;
				}
				if (_days[i] > start.Date)
				{
					int offset = (int)(_days[i] - start.Date).TotalDays;
					start = start.AddDays(offset);
				}
				if (!ShowWorkTimeOnly || _days.Contains(start.Date))
				{
					break;
				}
				start = start.AddDays(1);
			}
			if (_days.Contains(start.Date))
			{
				app.Start = start;
			}
		}

		protected override void MoveUp(C1.Schedule.Appointment app)
		{
			// All-day events step by whole days; timed ones step by one time scale.
			if (app.AllDayEvent)
			{
				MoveLeft(app);
			}
			else
			{
				MoveAppointment(app, _calendarInfo.TimeScale.Negate());
			}
		}

		protected override void MoveDown(C1.Schedule.Appointment app)
		{
			if (!app.AllDayEvent)
			{
				MoveAppointment(app, _calendarInfo.TimeScale);
			}
			else
			{
				MoveRight(app);
			}
		}

		private void MoveAppointment(C1.Schedule.Appointment app, TimeSpan increment)
		{
			DateTime start = app.Start.Add(increment);
			DateTime end = app.End.Add(increment);
			// The shifted start is applied only if the shifted span still overlaps the ruler's
			// time range on some shown day; otherwise nothing changes. The end is used only for
			// this test.
			TimeSpan maxTime = _ruler.MaxTimeOfDay;
			foreach (DateTime day in _days)
			{
				if (start >= day.Add(maxTime))
				{
					continue;
				}
				if (end <= day.Add(_ruler.MinTime.TimeOfDay))
				{
					continue;
				}
				app.Start = start;
				// Adjust the scroll position in Grids[0] so that the new appt location will be visible.
				Grids[0].ScrollTimeIntoView(start);
				return;
			}
		}

		protected override bool UpdateAppointment(AppElement app, Point point, DateTime newStart)
		{
			// Starts at or after the view end are pulled back to one time scale before it.
			if (newStart >= LastTime)
			{
				newStart = LastTime.Add(_calendarInfo.TimeScale.Negate());
			}
			// A start dated the day after DateTime.MinValue keeps its time of day but takes the
			// date of LastAcceptedStart.
			if (newStart.Date == DateTime.MinValue.AddDays(1))
			{
				newStart = app.Appointment.LastAcceptedStart.Date.Add(newStart.TimeOfDay);
			}
			bool res = base.UpdateAppointment(app, point, newStart);
			C1.Schedule.Appointment appointment = app.Appointment;
			// These snapshots let the return value report whether anything changed.
			DateTime oldLastStart = appointment.Start;
			bool oldAllDayEvent = appointment.AllDayEvent;
			TimeSpan oldDuration = appointment.Duration;
			TimeSpan lastDuration = appointment.LastAcceptedDuration;
			DateTime dragStart = appointment.DragStartValue;
			if (dragStart == DateTime.MinValue)
			{
				dragStart = app.Start;
			}
			// Below the scroll origin is the slot area, so the appointment becomes timed. One
			// lasting a day or more collapses to one time scale at newStart; a shorter one shifts
			// by the drag distance.
			if (point.Y > GetScrollOrigin().Y)
			{
				appointment.AllDayEvent = false;
				if (lastDuration.TotalDays >= 1)
				{
					appointment.Duration = _calendarInfo.TimeScale;
					appointment.Start = newStart;
				}
				else
				{
					appointment.Start = appointment.LastAcceptedStart.Add(newStart.Subtract(dragStart));
				}
			}
			else if (app.First)
			{
				// A vertical element dropped into a shown all-day area becomes an all-day event at
				// newStart.
				if (!app.Horizontal && _showAllDayArea)
				{
					appointment.Start = newStart;
					appointment.AllDayEvent = true;
				}
				else if (appointment.AllDayEvent)
				{
					appointment.Start = appointment.LastAcceptedStart.Date.Add(newStart.Subtract(dragStart.Date));
				}
				else
				{
					appointment.Start = appointment.LastAcceptedStart.Add(newStart.Subtract(dragStart));
				}
			}
			else
			{
				// For a non-first element dragged with the left button and not in _appointments,
				// the drag ends, the drop is reported with the grid owner under the pointer, and
				// false is returned.
				if (Control.MouseButtons == MouseButtons.Left && !_appointments.Contains(app))
				{
					app.FinishDragging();
					BaseObject target = null;
					BaseGrid grid = GetSelectedGrid(point);
					if (grid != null)
					{
						target = grid.Owner;
					}
					OnBeforeAppointmentDrop(app.Appointment, target);
					return false;
				}
				appointment.Start = appointment.LastAcceptedStart.Date.Add(newStart.Subtract(dragStart.Date));
			}
			// True if the base update or any of start, all-day flag or duration changed.
			return res || (appointment.Start != oldLastStart) || (oldAllDayEvent != appointment.AllDayEvent) || (oldDuration != appointment.Duration);
		}

		internal override void ApplyScrollBarElementsStyles()
		{
			base.ApplyScrollBarElementsStyles();
			Owner.ScrollBarElementStyles.ApplyScrollBarElementStyles(_allDayScroll, true);
		}

		protected override void LayoutChildren(Graphics g)
		{
			Rectangle bounds = ContentBounds;
			Point pt = bounds.Location;
			int spacing = ChildSpacing;
			foreach (Element child in Children)
			{
				if (child.AutoSize)
				{
					child.SetFlags(Element.ElementFlags.Dock, true);
					child.Layout(g);
				}
			}

			// Right-to-left puts the scroll bars at the left edge and the ruler last; otherwise
			// the ruler comes first and the scroll bars sit after the grids.
			if (RightToLeft)
			{
				_allDayScroll.Location = pt;
				_slotsScroll.Location = new Point(pt.X, pt.Y + _allDayScroll.Height);				
				pt.Offset(_allDayScroll.Width, 0);
				foreach (BaseGrid grid in Grids)
				{
					grid.Location = pt;
					if (grid.Width > 0)
					{
						pt.Offset(grid.Width + spacing, 0);
					}
				}
				pt.Offset(-spacing, 0);
				_ruler.Location = pt;
			}
			else
			{
				_ruler.Location = pt;
				if (_ruler.Width > 0)
				{
					pt.Offset(_ruler.Width, 0);
				}
				foreach (BaseGrid grid in Grids)
				{
					grid.Location = pt;
					if (grid.Width > 0)
					{
						pt.Offset(grid.Width + spacing, 0);
					}
				}
				pt.Offset(-spacing, 0);
				_allDayScroll.Location = pt;
				_slotsScroll.Location = new Point(pt.X, pt.Y + _allDayScroll.Height);
			}			
			((VerticalRuler)_ruler).SetNowPosition(_ruler.Left);
			foreach (BaseGrid grid in Grids)
			{
				((DayGrid)grid).LayoutExtras();
			}
			_ruler.Refresh();
			foreach (BaseGrid grid in Grids)
			{
				grid.PositionAppointments();
			}
			if (_ruler.IsDirty)
			{
				_ruler.Layout(g);
			}
			// Grids laid out again get the current slot scroll position back.
			foreach (BaseGrid grid in Grids)
			{
				if (grid.IsDirty)
				{
					grid.Layout(g);
					((DayGrid)grid).SetScrollPosition(ScrollPosition);					
				}
			}
			foreach (Element child in Children)
			{
				if (child.IsDirty)
				{
					child.Layout(g);
				}
			}
			HandleInitialScrolling();
		}

		public override void Layout(Graphics g)
		{
			if (Grids.Count == 0)
			{
				return;
			}
			// The view is resized to the owner's client area before Calculate reads heights from
			// it.
			if (!Size.Equals(Owner.ClientSize))
			{
				SizeToContent(g, false, Owner.ClientSize);
			}

			LayoutCommonParts(g);
			Calculate(g);

			base.Layout (g);
		}

		public override Point GetScrollOrigin()
		{
			// Y is the ruler's top row height (top row, header and all-day area);
			// UpdateAppointment treats points below it as the slot area.
			return new Point(0, _ruler.Rows[0].Height);
		}

		public int AllDayScrollPosition
		{
			get
			{
				// Sign flipped between the scroll bar value and the position passed to the grids.
				return -_allDayScroll.Value;
			}
			set
			{
				_allDayScroll.Value = -value;
			}
		}

		void _allDayScroll_ValueChanged(object sender, EventArgs e)
		{
			Point scrollPos = new Point(0, AllDayScrollPosition);
			foreach (BaseGrid grid in Grids)
			{
				((DayGrid)grid).SetAllDayScrollPosition(scrollPos);
			}
		}

		void _slotsScroll_ValueChanged(object sender, EventArgs e)
		{
			Point scrollPos = new Point(0, ScrollPosition);
			foreach (BaseGrid grid in Grids)
			{
				((DayGrid)grid).SetSlotsScrollPosition(scrollPos);
			}
			_ruler.SetSlotsScrollPosition(scrollPos);
		}

		internal override bool UpdateScrollPosition(MouseEventArgs e)
		{
			// Auto-scrolls during a drag by _appHeight near the edges. With a rectangle from 100
			// to 500 and _appHeight 20, e.Y 490 gives delta -20, e.Y 110 gives +20, and e.Y 50
			// gives +50.
			Rectangle real = Owner.ScrollableRectangle;
			Rectangle test = real;
			int visibleAreaHeight = _appHeight;
			if (e.Y >= test.Bottom - visibleAreaHeight)
			{
				test.Y += visibleAreaHeight;
			}
			if (e.Y < test.Y)
			{
				test.Y = e.Y;
			}
			else if (e.Y <= test.Y + visibleAreaHeight)
			{
				test.Y -= visibleAreaHeight;
			}
			if (test != real)
			{
				int delta = real.Y - test.Y;
				if (delta != 0)
				{
					ScrollPosition += delta;
					UpdateFirstDate();
					return true;
				}
			}
			return false;
		}

		internal override void ScrollAppointmentIntoView(C1.Schedule.Appointment app)
		{
			// All-day or multi-day appointments scroll only within the grid holding their first
			// element, and only when the all-day scroll bar is visible; timed ones scroll by start
			// time in the first grid.
			if (app.IsAllDayOrMultiDay)
			{
				if (_allDayScroll.Visible)
				{
					List<AppElement> elements = this[app];
					if (elements.Count > 0)
					{
						DayGrid grid = elements[0].GetParentOfType(typeof(DayGrid)) as DayGrid;
						if (grid != null)
						{
							grid.ScrollAppointmentIntoView(elements[0]);
						}
					}
				}
			}
			else
			{				
				Grids[0].ScrollTimeIntoView(app.Start);
			}
		}
	}
}

/*
 * Shows the schedule as a block of whole weeks, with one grid per visible schedule group, and
 * keeps the first shown date, the week count and the scroll size within the calendar's date range.
 * The constructors and ShowDates first set Weeks, then cap it with AdjustWeeksNumber, then place
 * the first date with SetFirstDate, and only then does RefreshData build a MonthGrid for each
 * visible group. Layout sizes those grids from the control's client area and a week-row height
 * derived from Weeks. MonthGrid fills rows of seven day cells from its first date and maps a date
 * to a cell by week row and weekday column. Its key handler moves the selection by days, weeks or
 * a page.
 */
namespace C1.Win.Schedule.UI
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.ComponentModel;

	using C1.Schedule;

	using C1.Framework;
	using System.Windows.Forms;

	/// <summary>
	/// Monthly view.
	/// </summary>
	internal class MonthView : WeekMonthView
	{
		/// <summary>
		/// Number of week rows shown. It is written through Weeks so that _dayCount stays at seven
		/// times this value.
		/// </summary>
		private int _weeks;
		private WeekTabFormat _weekTabFormat;
		/// <summary>
		/// Cached value of Weeks * 7, returned by DayCount and read by SetFirstDate, Navigate and
		/// page keys.
		/// </summary>
		private int _dayCount;
		private bool _showWeekends = true;

		#region Ctor/Dtor

		/// <summary>
		/// Starts with five weeks and snaps to the week holding the first of firstVisibleDate's
		/// month. Weeks is set before SetFirstDate because that method reads DayCount.
		/// </summary>
		internal MonthView(ScheduleView owner, DayCollection days, DateTime firstVisibleDate)
			: base(owner, days)
		{
			this._showWeekends = owner.ShowWeekends;
			this._weekTabFormat = owner.WeekTabFormat;
			this.Weeks = 5;
			this.AdjustWeeksNumber();
			this.SetFirstDate(firstVisibleDate, true);
			this.RefreshData(false);
		}

		/// <summary>
		/// Uses a caller-chosen week count and does not snap to the month start, so
		/// firstVisibleDate only has to fall within the shown weeks.
		/// </summary>
		internal MonthView(ScheduleView owner, DayCollection days, DateTime firstVisibleDate, int weeks)
			: base(owner, days)
		{
			this._showWeekends = owner.ShowWeekends;
			this._weekTabFormat = owner.WeekTabFormat;
			this.Weeks = weeks;
			this.AdjustWeeksNumber();
			this.SetFirstDate(firstVisibleDate, false);
			this.RefreshData(false);
		}
		#endregion

		internal WeekTabFormat WeekTabFormat
		{
			get 
			{ 
				return this._weekTabFormat; 
			}
			set 
			{
				// The rebuild runs only when the value changes and week tabs are shown, since the
				// format only matters to the tabs.
				if (this._weekTabFormat != value)
				{
					this._weekTabFormat = value;
					if (Theme.ShowWeekTabs)
						this.RefreshData(true);
				}
			}
		}

		internal bool ShowWeekends
		{
			get
			{
				return this._showWeekends;
			}
			set
			{
				// A rebuild is needed because MonthGrid hides non-working-day columns only while
				// it is being constructed.
				if (this._showWeekends != value)
				{
					this._showWeekends = value;
					this.RefreshData(true);
				}
			}
		}

		protected override DateTime GetAppElementEnd(Appointment appointment, DateTime start, DateTime proposedEnd)
		{
			// An appointment may not span more than seven days or cross a week boundary in this
			// view. An end past the start of the following week is clipped to that start.
			DateTime nextWeek = this._calendarInfo.GetFirstWeekDay(start).AddDays(7);
			if (proposedEnd > nextWeek)
				proposedEnd = nextWeek;
			return base.GetAppElementEnd(appointment, start, proposedEnd);
		}

		internal override int DayCount
		{
			get
			{
				return this._dayCount;
			}
		}

		/// <summary>
		/// Weeks is the number of whole weeks in dates, so 10 dates give 1 week and fewer than 7
		/// give 0, which AdjustWeeksNumber raises to 1. Only the first grid whose group is selected
		/// rechecks its days.
		/// </summary>
		internal override void ShowDates(DateTime[] dates)
		{
			this.Weeks = dates.Length / 7;
			this.AdjustWeeksNumber();
			this.SetFirstDate(dates[0], false);
			this.UpdateSelection(this.DayCount - 1);
			foreach (WeekMonthGrid grid in Grids)
				if (grid.ScheduleGroup.IsSelected)
				{
					grid.CheckDays(Schedule.CurrentDate, Schedule.SelectionEnd);
					break;
				}
			this.SetDirty();
		}

		internal override void Navigate(int increment)
		{
			DateTime firstGridDate = this.FirstDate;
			DateTime selectionBegin = this.Schedule.CurrentDate;
			// Month distance from the first shown date to the current date. For example, it is 1
			// when the grid starts in the last week of one month and the current date falls in the
			// next month.
			int lastMonth = (this.Schedule.CurrentDate.Year - this.FirstDate.Year) * 12 + this.Schedule.CurrentDate.Month - this.FirstDate.Month;

			// A five-week view pages by calendar month: the first of a month found in the first
			// shown week moves by increment months, keeping the grid anchored to a month start. If
			// no 1st is found, FirstDate itself moves. Other week counts page by the whole span of
			// shown days.
			if (this.Weeks == 5)
			{
				for (int i = 0; i < 7; i++)
				{
					DateTime date = this.FirstDate.AddDays(i);
					if (date.Day == 1)
					{
						firstGridDate = date;
						break;
					}
				}
				firstGridDate = firstGridDate.AddMonths(increment);
				selectionBegin = selectionBegin.AddMonths(increment);
			}
			else
			{
				int days = increment * this.DayCount;
				firstGridDate = firstGridDate.AddDays(days);
				selectionBegin = selectionBegin.AddDays(days);
			}

			// A selection that ends up further into a later month than before is pulled back to
			// the last day of the previous month. Example: the grid starts on the 1st, the current
			// date is the 30th (lastMonth 0), and one-week paging puts the grid start on the 8th
			// and the selection on the 7th of the next month (distance 1), so the selection
			// becomes the 30th again.
			if (((selectionBegin.Year - firstGridDate.Year) * 12 + selectionBegin.Month - firstGridDate.Month) > lastMonth)
				selectionBegin = new DateTime(selectionBegin.Year, selectionBegin.Month, 1).AddDays(-1);

			// LastDate still reflects the old first date here. A selection more than one day past
			// it makes the grid start a week earlier.
			if (selectionBegin > this.LastDate.AddDays(1))
				this.SetFirstDate(firstGridDate.AddDays(-7), false);
			else
				this.SetFirstDate(firstGridDate, false);

			// The selection becomes the single day starting at selectionBegin.
			this.Schedule.UpdateSelectedInterval(selectionBegin, selectionBegin.AddDays(1));

			foreach (WeekMonthGrid grid in Grids)
				if (grid.ScheduleGroup.IsSelected)
				{
					grid.CheckDays(Schedule.CurrentDate, Schedule.SelectionEnd);
					break;
				}
			this.SetDirty();
		}

		/// <summary>
		/// Caps Weeks at the number of whole weeks from the week start of the calendar's first date
		/// to the week end of its last date. A range covering three weeks turns five weeks into
		/// three, and a count of zero becomes one.
		/// </summary>
		private void AdjustWeeksNumber()
		{
			DateTime startMonth = _scheduleDays.GetFirstWeekDay(_calendarInfo.FirstDate);
			int datasWeeks = (int)(_scheduleDays.GetLastWeekDay(_calendarInfo.LastDate).AddDays(1) - startMonth).TotalDays / 7;
			if (datasWeeks < _weeks) Weeks = datasWeeks;
			if (_weeks == 0) Weeks = 1;
		}

		protected override void SetFirstDate(DateTime date, bool monthStart)
		{
			DateTime requested = date;
			DateTime old = this.FirstDate;
			if (monthStart) date = new DateTime(date.Year, date.Month, 1);
			DateTime firstDate = _scheduleDays.GetFirstWeekDay(date);
			// Steps forward a week at a time until requested lies within the DayCount shown days.
			// With DayCount 7 and requested 30 days after the week start, it stops after four
			// steps, 2 days short of requested.
			for (; ((TimeSpan)(requested - firstDate)).TotalDays > DayCount - 1; firstDate = firstDate.AddDays(7));
			date = firstDate;

			// Number of days the last shown day would run past the end of the week holding the
			// calendar's last date. A positive value moves the start back by that many days;
			// otherwise a start before the calendar's first date moves to that date's week start.
			int daysNum = (date.AddDays(DayCount - 1) - _scheduleDays.GetLastWeekDay(_calendarInfo.LastDate)).Days;

			if (daysNum > 0)
				FirstDate = date.AddDays(-daysNum);
			else if (date < _calendarInfo.FirstDate)
				FirstDate = _scheduleDays.GetFirstWeekDay(_calendarInfo.FirstDate);
			else
				FirstDate = date;

			// Each grid moves the full-date title from the old first date to the new one.
			foreach (MonthGrid grid in this.Grids)
				grid.UpdateDayTitles(old, this.FirstDate);
		}

		// GoToDate at the end sets FirstDate, whose FillDays asks for RefreshData again: that inner call only adds the
		// appointments to the grids just built.
		private bool _rebuilding;

		internal override void RefreshData(bool full)
		{
			if (_rebuilding) { base.RefreshData(full); return; }
			_rebuilding = true;
			try {
			// The focus is read before the grids are rebuilt, so it can go to the new grid of the selected group.
			bool focused = !Schedule.IsDesignMode && ContainsFocus;
			Style.BackColor = this.Schedule.BackColor;
			RightToLeft = (Owner.RightToLeft == System.Windows.Forms.RightToLeft.Yes);
			ResetDefaultValues();

			// Each grid built below covers the whole calendar range, from the week start of its
			// first date to the week end of its last, whatever Weeks is; the view scrolls through
			// those rows.
			AdjustFirstDate();
			this.AdjustWeeksNumber();

			foreach (ScheduleGroupItem group in Schedule.VisibleGroupItems)
			{
				this.Grids.Add(new MonthGrid(this, _scheduleDays,
					_scheduleDays.GetFirstWeekDay(_calendarInfo.FirstDate),
					_scheduleDays.GetLastWeekDay(_calendarInfo.LastDate), group));
			}

			Graphics g = Graphics.FromHwnd(Owner.Handle);
			Size size = new TextElement(Theme.MonthViewGridHeader).Measure(g, " MM");
			// The group header row only takes height when GroupBy is set. The text " MM" is the
			// sample measured for both header heights.
			int tableHeaderHeight = string.IsNullOrEmpty(Schedule.GroupBy) ? 0 : size.Height + Theme.MonthViewGridHeader.Padding.Height;
			size = new TextElement(Theme.MonthDayHeader).Measure(g, " MM");
			// The two extra pixels match _dayHeaderHeight in Layout, so both places compute the
			// same scroll size.
			int dayTitleHeight = size.Height + Theme.MonthDayHeader.Padding.Height + 2;

			// Each week row is as high as Layout makes it (the scrollable height divided by the week count,
			// rounded up), times the grid's row count. Headers are added back to get the scroll size. Dividing by _weeks
			// assumes AdjustWeeksNumber has kept it at one or more.
			int rowLength = (int)Math.Ceiling((double)Owner.ScrollableRectangle.Height / this._weeks) * ((WeekMonthGrid)Grids[0]).RowCount; // the week rows (WeekMonthGrid), not the grid's three layout rows
			// Example: a scrollable height of 500 with three weeks gives rows of 167 pixels; with
			// 10 week rows, that makes 1670 pixels plus both header heights.
			Owner.ScrollSize = new Size(Owner.ScrollableRectangle.Width, rowLength + tableHeaderHeight + dayTitleHeight);
			GoToDate(FirstDate, false);
			if (focused)
				FocusSelectedGrid();
			} finally { _rebuilding = false; }
		}

		/// <summary>
		/// The appointment moves a week earlier only if the target day is one of this view's days;
		/// otherwise its start stays unchanged. MoveDown does the same a week later.
		/// </summary>
		protected override void MoveUp(Appointment app)
		{
			DateTime tmp = app.Start.AddDays(-7);
			if (this._days.Contains(tmp.Date))
				app.Start = tmp;
		}

		protected override void MoveDown(Appointment app)
		{
			DateTime tmp = app.Start.AddDays(7);
			if (this._days.Contains(tmp.Date))
				app.Start = tmp;
		}

		/// <summary>
		/// Shift scrolls a whole page of weeks; otherwise one week row is scrolled, using the row
		/// height Layout last computed.
		/// </summary>
		internal override int GetScrollStep(MouseEventArgs e)
		{
			if ((Control.ModifierKeys & Keys.Shift) != 0)
				return this.GetBigScrollStep();

			return this._rowHeight;
		}

		internal override int GetBigScrollStep()
		{
			return this._rowHeight * Weeks;
		}

		public override void Layout(Graphics g)
		{
			// There is nothing to size until RefreshData has built the grids.
			if (this.Grids.Count == 0)
				return;

			LayoutCommonParts(g);
			Size headerSize = new TextElement(Theme.MonthViewGridHeader).Measure(g, " MM");
			int tableHeaderHeight = headerSize.Height;
			int height = tableHeaderHeight + Theme.MonthViewGridHeader.Padding.Height;
			if (height > 0)
			{
				foreach (MonthGrid grid in this.Grids)
				{
					// Row 1 of each grid holds the group header, and row 2 holds the week tabs and
					// day cells.
					grid.Rows[1].Height = height;
				}
			}
			headerSize = new TextElement(Theme.MonthDayHeader).Measure(g, " MM");
			// This height also sets the week-tab column width below.
			this._dayHeaderHeight = headerSize.Height + Theme.MonthDayHeader.Padding.Height + 2;

			int spacing = ChildSpacing;
			int visibleAreaWidth = Owner.ClientSize.Width;
			if (Theme.GroupTabStyle == GroupTabStyle.Office2016)
				visibleAreaWidth -= 4;

			// Splits the width evenly, with spacing between grids. For example, 1000 pixels,
			// spacing 4 and three grids give (1004 / 3) - 4 = 330.
			int width = (visibleAreaWidth + spacing) / Grids.Count - spacing;
			int weekTabWidth = Theme.ShowWeekTabs ? this._dayHeaderHeight + 3 : 0;
			this._rowHeight = (int)Math.Ceiling((double)Owner.ScrollableRectangle.Height / this._weeks);
			int displayAreaHeight = ((WeekMonthGrid)Grids[0]).RowCount * this._rowHeight; // every week row, as in WeekView
			// The scroll size follows the rows' height, as RefreshData sets it: a height change lays them out again without a rebuild,
			// and the scroll position that LayoutExtras restores is held to the scroll size.
			Owner.ScrollSize = new Size(Owner.ScrollableRectangle.Width, displayAreaHeight + (string.IsNullOrEmpty(Schedule.GroupBy) ? 0 : height) + this._dayHeaderHeight);

			if (width > 0 && this._rowHeight > 0)
			{
				foreach (MonthGrid grid in this.Grids)
				{
					// The last grid takes the leftover width once the remaining area is less than
					// two widths. In the example above the remaining area drops to 666, then 332,
					// so the third grid gets 332 instead of 330.
					if (visibleAreaWidth > width)
					{
						if (visibleAreaWidth - width < width)
							width = visibleAreaWidth;
					}
					if (grid.Width != width)
						grid.SetColumnsWidth(width, 1, weekTabWidth);
					visibleAreaWidth -= width + spacing;
					// Row 2 holds every week row of the range, so it can be taller than the
					// visible area, which the owner scrolls.
					grid.Rows[2].Height = displayAreaHeight;
					grid.Layout(g);
				}
			}
			LayoutExtras();
			base.Layout(g);
		}

		/// <summary>
		/// Setting Weeks does not refresh or re-place the view; callers follow it with
		/// AdjustWeeksNumber and SetFirstDate.
		/// </summary>
		internal int Weeks
		{
			get { return this._weeks; }
			set
			{
				this._weeks = value;
				this._dayCount = this._weeks * 7;
			}
		}

		internal void ScrollIntoView(Element el)
		{
			System.Drawing.Rectangle visibleArea = Owner.ClientRectangle;
			System.Drawing.Rectangle eb = el.GetBounds(this);
			// The bounds are shifted by the scroll position to match the client area. A non-empty
			// scroll origin removes the header band from the top of the visible area.
			eb.Y += Owner.ScrollPosition.Y;
			bool shouldScroll = true;
			System.Drawing.Point origin = this.GetScrollOrigin();
			if (origin != System.Drawing.Point.Empty)
			{
				visibleArea.Y = origin.Y;
				visibleArea.Height -= origin.Y;
			}
			if (eb.Bottom <= visibleArea.Bottom && eb.Top >= visibleArea.Top)
			{
				shouldScroll = false;
			}
			System.Drawing.Point offset = System.Drawing.Point.Empty;
			if (shouldScroll)
			{
				// An element below the visible area is moved so its bottom meets the visible
				// bottom; one above it is moved so its top meets the visible top.
				if (eb.Bottom > visibleArea.Bottom)
					offset.Y = -this.GetScrollOrigin().Y + visibleArea.Bottom - eb.Bottom;
				else if (eb.Top < visibleArea.Top)
					offset.Y = visibleArea.Top - eb.Top;
			}
			if (shouldScroll && offset != System.Drawing.Point.Empty)
			{
				// The offset is made absolute and clamped by GetValidPosition, then
				// UpdateFirstDate follows the new scroll position.
				offset.Y += Owner.ScrollPosition.Y;
				offset.Y = -GetValidPosition(-offset.Y);
				Owner.ScrollPosition = new System.Drawing.Point(0, offset.Y);
				this.UpdateFirstDate();
			}
		}
	}

	/// <summary>
	/// Represents a single grid in monthly view.
	/// </summary>
	internal class MonthGrid : WeekMonthGrid
	{
		/// <summary>
		/// _dayNamesGrid is the single row of seven weekday names; _weekTabsGrid is created in the
		/// constructor with one row per week.
		/// </summary>
		internal UniformGrid _dayNamesGrid = new UniformGrid(1, 7), _weekTabsGrid;

		/// <summary>
		/// Styles cloned for day cells and titles in alternating months.
		/// </summary>
		internal Style _sDayOrdinalAlternate;
		internal Style _sTitleOrdinalAlternate;
		private bool _showWeekends = true;

		#region Ctor/Dtor

		internal MonthGrid(MonthView owner, DayCollection days, DateTime firstDate, DateTime lastDate, ScheduleGroupItem ownerGroup)
			: base(owner, days, firstDate, 2, 2, ownerGroup)
		{
			// With no days, the grid stays empty and is never added to the owner's children.
			if (this._days.Count == 0)
				return;

			this._showWeekends = owner.ShowWeekends;
			this.FixedRowsNumber = 2;

			// headers
			Style sHeader;
			// With grouped Office2007 tabs, the header gets its own palette style with border and
			// foreground contrast; otherwise the palette header style is shared as is.
			if (this._schedule.IsGrouped && _theme.GroupTabStyle == GroupTabStyle.Office2007)
			{
				sHeader = Palette.GetPaletteStyle(_palette.MonthViewGridHeader, _palette.DayHeaderBorder, Color.Empty, this._palette.MonthGridBorder);
				if (_palette.MonthGridText != Color.Empty)
					sHeader.ForeColor = _palette.MonthGridText;
				Palette.ContrastStyleForeground(sHeader);
			}
			else
				sHeader = _palette.MonthViewGridHeader;

			// upper left corner header
			Style sTableHeader = sHeader.Clone();
			sTableHeader.Border = new Thickness(0);
			this[1, 1].Element = new ValueElement(sTableHeader, string.Empty);
			string headerFormat = _theme.MonthViewGridHeader.Format;

			// Weekday names come from the seven days starting at _firstDate, so they follow the
			// grid's week start and culture.
			this[1, 2].Element = this._dayNamesGrid;
			// day headers
			for (int i = 0; i < 7; i++)
				this._dayNamesGrid[0, i].Element = new ValueElement(sHeader, this._firstDate.AddDays(i).ToString(headerFormat, this._ci.CultureInfo));

			// create slots grid
			this._slotsGrid = new UniformGrid(((lastDate - firstDate).Days + 1) / 7, 7);
			// The slots grid has one row per whole week: dates 34 days apart give 35 days, which
			// is 5 rows.
			this._appHost.Children.Add(this._slotsGrid);
			this[FixedRowsNumber, 2].Element = this._appHost;

			// One week tab per slot row, in column 1 beside the days.
			this._weekTabsGrid = new UniformGrid(this._slotsGrid.Rows.Count, 1);
			this[FixedRowsNumber, 1].Element = this._weekTabsGrid;

			// styles
			this._sDayOrdinalAlternate = this.DayOrdinal.Clone();
			if (this._palette.AlternateMonth != Color.Empty)
				this._sDayOrdinalAlternate.BackColor = this._palette.AlternateMonth;

			this.TitleOrdinal = this._palette.MonthDayHeader.Clone();
			this.TitleSelected = this._palette.MonthDayHeaderSelected.Clone();
			// A transparent title without a gradient takes the day background, so alternate-month
			// titles are tinted with their days. Otherwise the alternate title is the same style
			// object as the ordinary one.
			if (this.TitleOrdinal.BackColor == System.Drawing.Color.Transparent &&
				Equals(this.TitleOrdinal.GradientMode ?? GradientMode.None, GradientMode.None))
			{
				this.TitleOrdinal.BackColor = DayOrdinal.BackColor;
				this._sTitleOrdinalAlternate = this.TitleOrdinal.Clone();
				this._sTitleOrdinalAlternate.BackColor = this._sDayOrdinalAlternate.BackColor;
				if (TitleOrdinal.Hot != null)
				{
					this._sTitleOrdinalAlternate.Hot.BackColor = this._sDayOrdinalAlternate.BackColor;
					TitleOrdinal.Hot.BackColor = DayOrdinal.BackColor;
				}
			}
			else
				this._sTitleOrdinalAlternate = this.TitleOrdinal;

			// fill main table with day elements, 
			int row = 0;

			Style weekTabStyle = new Style();
			weekTabStyle.BackColor = sHeader.BackColor;
			weekTabStyle.BorderColor = _palette.MonthDayHeader.BorderColor;
			weekTabStyle.Border = new Thickness(0, 0, 1, 0);

			Style weekTabStyleHot = this.WeekTab.Clone();

			string format = _theme.ShortMonthDayFormat;

			while (firstDate <= lastDate)
			{
				this._weekTabsGrid[row, 0].Element = new WeekTab(weekTabStyle, this, firstDate, weekTabStyleHot);
				
				for (int t = 0; t < 7; t++)
				{
					// Months an even distance from today's month use the plain style; odd
					// distances use the alternate style. A negative odd distance gives a remainder
					// of -1, so it is still odd. Because 12 is even, the alternation carries
					// across year boundaries.
					if ((firstDate.Month - DateTime.Today.Month) % 2 == 0)
						this._slotsGrid[row, t].Element = DayCell.CreateMonthCell(this, firstDate, false, null, null, this._ci.CultureInfo, format);
					else
						this._slotsGrid[row, t].Element = DayCell.CreateMonthCell(this, firstDate, true, this._sTitleOrdinalAlternate, this._sDayOrdinalAlternate, this._ci.CultureInfo, format);

					firstDate = firstDate.AddDays(1);
				}
				row++;
			}

			// Columns for non-working weekdays are hidden in both the day names and the day cells,
			// unless the calendar has no working days at all.
			if (!this._showWeekends && !this._ci.NoWorkingDays)
			{
				for (int j = 0; j < 7; j++)
				{
					if (!this._ci.WorkDays.Contains(this._firstDate.AddDays(j).DayOfWeek))
						_slotsGrid.Columns[j].Visible = _dayNamesGrid.Columns[j].Visible = false;
				}
			}
			FillVisibleIntervals();

			this._owner.Children.Add(this);
			this.CreateExtras();

			// If no group is selected, this grid's group becomes selected. A selected group's grid
			// marks the days of the current selection.
			if (_schedule.SelectedGroupItem == null)
				ScheduleGroup.IsSelected = true;

			if (ScheduleGroup.IsSelected)
				CheckDays(_schedule.CurrentDate, _schedule.SelectionEnd);
		}
		#endregion

		/// <summary>
		/// Moves the full-date title flag from oldDate's cell to newDate's cell.
		/// </summary>
		internal void UpdateDayTitles(DateTime oldDate, DateTime newDate)
		{
			DayTitle oldTitle = null;
			// A first date that falls on the 1st keeps its full-date title.
			if (oldDate.Day > 1)
			{
				oldTitle = this.GetDayTitle(oldDate);
				if (oldTitle != null)
					oldTitle.FullDate = false;
			}
			DayTitle newTitle = this.GetDayTitle(newDate);
			if (newTitle != null)
				newTitle.FullDate = true;
			
			// With weekends hidden, the first visible title of each new month within the shown
			// weeks is also marked full-date. If that day's title is missing, the next day is
			// tried.
			if (!this._schedule.ShowWeekends)
			{
				DateTime secondMonthDay = (newDate).AddDays(7 * ((MonthView)this._owner).Weeks);
				int startMonth = newDate.Month;
				while (newDate < secondMonthDay)
				{
					newDate = newDate.AddDays(1);
					if (newDate.Month != startMonth)
					{
						newTitle = this.GetDayTitle(newDate);
						if (newTitle != null)
						{
							newTitle.FullDate = true;
							startMonth = newDate.Month;
						}
					}
				}
			}
		}

		#region DayElement
		protected override DayElement GetDayElement(DateTime time)
		{
			// Maps a date to a cell: 9 days after _firstDate is row 1, column 2. A date 3 days
			// earlier gives column -3, and 7 days earlier gives row -1; both return null.
			int dy = (time.Date - _firstDate).Days / 7;
			int dx = (time.Date - _firstDate).Days % 7;

			if (dy < 0 || dy > _slotsGrid.Rows.Count - 1 || dx < 0)
				return null;

			return (DayElement)_slotsGrid[dy, dx].Element.Children[1];
		}

		protected override DayTitle GetDayTitle(DateTime time)
		{
			int dy = (time.Date - _firstDate).Days / 7;
			int dx = (time.Date - _firstDate).Days % 7;

			if (dy < 0 || dy > _slotsGrid.Rows.Count - 1 || dx < 0)
				return null;

			// A hidden column is skipped to the next visible day, wrapping to the next row, and
			// stops at the last row.
			while (!_slotsGrid.Columns[dx].Visible)
			{
				dx++;
				if (dx > 6)
				{
					dx = 0;
					if (dy == _slotsGrid.Rows.Count - 1)
						break;
					dy++;
				}
			}

			if (!_slotsGrid.Columns[dx].Visible || _slotsGrid[dy, dx].Element == null)
				return null;

			return (DayTitle)_slotsGrid[dy, dx].Element.Children[0];
		}
		#endregion

		/// <summary>
		/// Find element at calendar idx containing given location.
		/// </summary>
		/// <remarks>
		/// Only appointment, Day Title and DayElement are returned,
		/// all other elements are simply ignored.
		/// </remarks>
		internal override Element GetSlotAtPoint(Point location)
		{
			// Converts the point to slots-grid coordinates by removing the grid's left edge,
			// column 2's offset, the parent's top, the day row's top and the slots grid's top.
			location = new Point(location.X - this.Left - this.Columns[2].Left,
				 location.Y - this.Parent.Top - this.Rows[FixedRowsNumber].Top - this._slotsGrid.Top);

			return this.GetSlot(location);
		}

		internal override bool LayoutExtras()
		{
			if (base.LayoutExtras())
			{
				if (!this.RightToLeft)
				{
					// In left-to-right mode, the left arrow sits at the start of the day columns
					// and the right arrow against the grid's right edge, inside the last column.
					// Right-to-left keeps the base positions.
					this._left.Left = this.Left + this.Columns[2].Left;
					this._right.Left = this.Left + this.Width - this.Columns[this.Columns.Count - 1].Width - this._right.Width;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles keyboard.
		/// </summary>
		/// <remarks>
		/// The following navigation keys are recognized:
		/// <list type="table">
		///		<listheader><term>Key</term><description>Description</description></listheader>
		///		<item><term>Right Arrow</term><description>move selection one day right (in LTR mode) or left (in RTL)</description></item>
		///		<item><term>Left Arrow</term><description>move selection one day left (in LTR mode) or right (in RTL)</description></item>
		///		<item><term>Up Arrow</term><description>move selection one week up</description></item>
		///		<item><term>Down Arrow</term><description>move selection one week down</description></item>
		///		<item><term>Page Up</term><description>move selection view page up</description></item>
		///		<item><term>Page Down</term><description>move selection view page down</description></item>
		/// </list>
		/// </remarks>
		public override void OnKeyDown(KeyEventArgs e)
		{
			// Left and Right swap direction in right-to-left mode. Page keys move by the whole
			// span of shown days.
			TimeSpan diff = TimeSpan.FromTicks(0);
			switch (e.KeyCode)
			{
				case Keys.Left:
					diff = this.RightToLeft ? TimeSpan.FromDays(1) : TimeSpan.FromDays(-1);
					break;
				case Keys.Right:
					diff = this.RightToLeft ? TimeSpan.FromDays(-1) : TimeSpan.FromDays(1);
					break;
				case Keys.Up:
					diff = TimeSpan.FromDays(-7);
					break;
				case Keys.Down:
					diff = TimeSpan.FromDays(7);
					break;
				case Keys.Next:
					diff = TimeSpan.FromDays(_owner.DayCount);
					break;
				case Keys.Prior:
					diff = TimeSpan.FromDays(-_owner.DayCount);
					break;
			}

			if (diff.Ticks != 0)
			{
				ChangeSelection(diff);
				e.Handled = true;
				// Only a recognized key shifts the selection, marks the event handled and scrolls
				// the selection into view.
				this._owner.ScrollTimeIntoView(null);
			}
		}

		internal override void ScrollTimeIntoView(DateTime time)
		{
			// Scrolls the whole day cell holding the day element, not just the element.
			DayElement time1 = GetDayElement(time);
			((MonthView)this._owner).ScrollIntoView(time1.Parent);
		}

		internal override AppElement CreateAppointmentElement(Appointment app, DateTime start, DateTime end)
		{
			// Month-view appointments show start and end times only as the theme's month-view
			// settings allow.
			AppElement appElem = new AppElement(_owner, app, true, _theme.ShowTimeMonthView, _theme.ShowEndTimeMonthView, start, end);
			_appointments.Add(appElem);

			SetDirty(true);
			return appElem;
		}

		/// <summary>
		/// Palette style for week tabs; the constructor clones it as the hover style.
		/// </summary>
		internal Style WeekTab
		{
			get { return this._palette.WeekTab; }
		}
	}
}

/*
 * Builds the day-view grid: row 1 holds one header per day, row 2 a scrollable all-day panel with
 * one DayElement per day, and row 3 a scrollable panel with one TimeSlot per ruler interval and
 * day, each grid sitting under an AppHost that carries the shared _appointments list. The
 * constructor picks today or normal styles per day column, asks the schedule through
 * OnBeforeTimeFormat whether each slot is work time, registers slots in _visibleSlots and days in
 * _visibleDays, then restores the schedule's selection. PositionAppointments is the layout pass:
 * it moves each element into the top or bottom host, collects covered elements, places horizontal
 * and timed appointments, then repaints busy-status bands. Keyboard and mouse handlers first
 * change the schedule's selected interval and only then mark days or slots through SelectDays and
 * SelectSlots.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;
using C1.Schedule;

namespace C1.Win.Schedule.UI
{
	/// <summary>
	/// Represents a grid located on the DayView.
	/// Contains a grid for day headers, a panel for AllDayEvents and a panel for slots.
	/// </summary>
	internal class DayGrid : SlotsGrid
	{
		/// <summary>
		/// Number of day columns, taken from days.Count; it bounds every per-day loop over the
		/// header, all-day and slot grids.
		/// </summary>
		private int			_daysCount;
		private List<BasePanel> _dayStatuses;
		private Style _sStatus;
		private UniformGrid _dayHeaderGrid;
		private ScrollablePanel _allDayPanel;
		/// <summary>
		/// Holds one DayElement per column in row 0; it is wrapped by _appHostTop, which also hosts
		/// the horizontal appointment elements.
		/// </summary>
		private UniformGrid _allDayGrid;//without appHost
		protected AppHost _appHostTop; // the host for appointments
		/// <summary>
		/// Copied from the owner; when false, no DayElements are placed, _visibleDays is not
		/// created here, and IsViewAppointment rejects all-day and day-long appointments.
		/// </summary>
		bool _showAllDayArea = true;

		#region Styles
		/// <summary>
		/// The three today header styles are built lazily on first access and then kept, so they
		/// are cloned from the palette only once per grid.
		/// </summary>
		Style _dayViewHeaderToday;
		Style _dayViewHeaderTodaySelected;
		Style _dayViewDayNameToday;

		/// <summary>
		/// Must run before the constructor's slot loop, which reads the Top* and *Selected
		/// properties. Top styles are the work and free slot styles with the palette's light hour
		/// border on the bottom edge; they are used for slots that do not end on a full hour. Each
		/// selected variant clones its base and replaces only the back color with SelectedSlot, or
		/// with the MonthDayHeaderSelected back color when SelectedSlot is empty.
		/// </summary>
		void UpdateStyles() {
			TopWorkSlot = _palette.WorkSlot.Clone();
			if (_palette.WorkHourLightBorder!=Color.Empty && !_palette.WorkHourLightBorder.IsEmpty)
				TopWorkSlot.BorderEdges.Bottom = _palette.WorkHourLightBorder;
			TopFreeSlot = _palette.FreeSlot.Clone();
			if (_palette.FreeHourLightBorder != Color.Empty && !_palette.FreeHourLightBorder.IsEmpty)
				TopFreeSlot.BorderEdges.Bottom = _palette.FreeHourLightBorder;
			WorkSlotSelected = _palette.WorkSlot.Clone();
			FreeSlotSelected = _palette.FreeSlot.Clone();
			TopFreeSlotSelected = TopFreeSlot.Clone();
			TopWorkSlotSelected = TopWorkSlot.Clone();
			TopWorkSlotSelected.BackColor = FreeSlotSelected.BackColor = TopFreeSlotSelected.BackColor = WorkSlotSelected.BackColor = _palette.SelectedSlot == Color.Empty ? _palette.MonthDayHeaderSelected.BackColor : _palette.SelectedSlot;
		}
		/// <summary>
		/// Clones the day header; with a today border, left and right thickness come from the
		/// theme's Today border while top and bottom stay those of the header, and the border color
		/// becomes the today color.
		/// </summary>
		internal Style DayViewHeaderToday {
			get {
				if (_dayViewHeaderToday == null) {
					_dayViewHeaderToday = _palette.DayViewHeader.Clone();
					if (_theme.ShowTodayBorder) {
						Thickness thickness = _theme.Today.Border;
						_dayViewHeaderToday.Border = new Thickness(thickness.Left, _dayViewHeaderToday.Border.Top, thickness.Right, _dayViewHeaderToday.Border.Bottom);
						_dayViewHeaderToday.BorderColor = _palette.GetTodayColor();
					}
				}
				return _dayViewHeaderToday;
			}
		}
		/// <summary>
		/// Reuses the whole border thickness of DayViewHeaderToday, so the selected and unselected
		/// today headers line up.
		/// </summary>
		internal Style DayViewHeaderTodaySelected {
			get {
				if (_dayViewHeaderTodaySelected == null) {
					_dayViewHeaderTodaySelected = _palette.DayViewHeaderSelected.Clone();
					if (_theme.ShowTodayBorder) {
						_dayViewHeaderTodaySelected.Border = DayViewHeaderToday.Border;
						_dayViewHeaderTodaySelected.BorderColor = _palette.GetTodayColor();
					}
				}
				return _dayViewHeaderTodaySelected;
			}
		}
		/// <summary>
		/// Starts from the TodayHeader look but takes the format, horizontal alignment and the top
		/// and bottom border and padding from the day-name theme, keeping TodayHeader's left and
		/// right values; the Hot state gets the same geometry and format.
		/// </summary>
		internal Style DayViewDayNameToday {
			get {
				if (_dayViewDayNameToday == null) {
					_dayViewDayNameToday = _palette.TodayHeader.Clone();
					_dayViewDayNameToday.Format = _palette.DayViewDayName.Format;
					Thickness padding = _theme.DayViewDayName.Padding;
					Thickness border = _theme.DayViewDayName.Border;
					_dayViewDayNameToday.Border = new Thickness(_dayViewDayNameToday.Border.Left, border.Top, _dayViewDayNameToday.Border.Right, border.Bottom);
					_dayViewDayNameToday.Padding = new Thickness(_dayViewDayNameToday.Padding.Left, padding.Top, _dayViewDayNameToday.Padding.Right, padding.Bottom);
					_dayViewDayNameToday.HorizontalAlignment = _palette.DayViewDayName.HorizontalAlignment;
					if (_dayViewDayNameToday.Hot != null) {
						_dayViewDayNameToday.Hot.Border = _dayViewDayNameToday.Border;
						_dayViewDayNameToday.Hot.Padding = _dayViewDayNameToday.Padding;
						_dayViewDayNameToday.Hot.Format = _dayViewDayNameToday.Format;
						_dayViewDayNameToday.Hot.HorizontalAlignment = _dayViewDayNameToday.HorizontalAlignment;
					}
				}
				return _dayViewDayNameToday;
			}
		}
		/// <summary>
		/// Returns a new clone of source with the today border on left and right. The bottom edge
		/// keeps its previous color: the explicit bottom edge if it is set and not transparent,
		/// otherwise the old overall BorderColor, captured before BorderColor is replaced with the
		/// today color.
		/// </summary>
		Style GetTodaySlotStyle(Style source) {
			Thickness border = _theme.Today.Border;
			Style result = source.Clone();
			result.Border = new Thickness(border.Left, result.Border.Top, border.Right,result.Border.Bottom);
			Color tmp = result.BorderEdges != null && result.BorderEdges.Bottom != Color.Transparent? result.BorderEdges.Bottom:result.BorderColor;
			result.BorderColor=_palette.GetTodayColor();
			result.BorderEdges.Bottom = tmp;
			return result;
		}
		/// <summary>
		/// Unlike the header styles, each today slot property builds a fresh clone on every read
		/// when the theme shows the today border; the constructor reads each once per today column.
		/// </summary>
		internal Style WorkSlotToday {
			get {
				if (_theme.ShowTodayBorder) {
					return GetTodaySlotStyle(_palette.WorkSlot);
				}
				return _palette.WorkSlot;
			}
		}
		internal Style FreeSlotToday {
			get {
				if (_theme.ShowTodayBorder) {
					return GetTodaySlotStyle(_palette.FreeSlot);
				}
				return _palette.FreeSlot;
			}
		}
		internal Style TopWorkSlotToday {
			get {
				if (_theme.ShowTodayBorder) {
					return GetTodaySlotStyle(TopWorkSlot);
				}
				return TopWorkSlot;
			}
		}
		internal Style TopFreeSlotToday {
			get {
				if (_theme.ShowTodayBorder) {
					return GetTodaySlotStyle(TopFreeSlot);
				}
				return TopFreeSlot;
			}
		}
		internal Style WorkSlotTodaySelected {
			get {
				if (_theme.ShowTodayBorder) {
					return GetTodaySlotStyle(WorkSlotSelected);
				}
				return WorkSlotSelected;
			}
		}
		internal Style FreeSlotTodaySelected {
			get {
				if (_theme.ShowTodayBorder) {
					return GetTodaySlotStyle(FreeSlotSelected);
				}
				return FreeSlotSelected;
			}
		}
		internal Style TopWorkSlotTodaySelected {
			get {
				if (_theme.ShowTodayBorder) {
					return GetTodaySlotStyle(TopWorkSlotSelected);
				}
				return TopWorkSlotSelected;
			}
		}
		internal Style TopFreeSlotTodaySelected {
			get {
				if (_theme.ShowTodayBorder) {
					return GetTodaySlotStyle(TopFreeSlotSelected);
				}
				return TopFreeSlotSelected;
			}
		}
		/// <summary>
		/// These six slot styles are set by UpdateStyles and read both directly and through the
		/// today variants above.
		/// </summary>
		internal Style TopWorkSlot { get; set; }
		internal Style TopFreeSlot { get; set; }
		internal Style WorkSlotSelected { get; set; }
		internal Style FreeSlotSelected { get; set; }
		internal Style TopWorkSlotSelected { get; set; }
		internal Style TopFreeSlotSelected { get; set; }
		#endregion

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="DayGrid"/> class.
		/// </summary>
		/// <param name="owner">The owner <see cref="DayView"/></param>
		/// <param name="days">The days to which belongs the grid.</param>
		/// <param name="ruler">The ruler that provides the time intervals.</param>
		/// <param name="ownerGroup">The <see cref="ScheduleGroupItem"/> to own this grid.</param>
		internal DayGrid(DayView owner, IList<DateTime> days, TimeRulerBase ruler, ScheduleGroupItem ownerGroup)
			: base(owner, days, ruler, ownerGroup, 4, 3)
		{
			// Styles first, because the day loop below reads the Top* and *Selected properties it
			// fills.
			UpdateStyles();
			_showAllDayArea = owner.ShowAllDayArea;

			_sStatus = new Style();
			_sStatus.Border = new Thickness(1, 0, 1, 0);
			_sStatus.BorderColor = Color.Black;
			_sStatus.HorizontalAlignment = Alignment.Stretch;
			// The back color comes from the brush of the Free status, or white when the storage
			// holds no Free status.
			Status busyStatus = _schedule.DataStorage.StatusStorage.Statuses[StatusTypeEnum.Free];
			_sStatus.BackColor = busyStatus == null ? Color.White : busyStatus.Brush.BackColor;

			_dayStatuses = new List<BasePanel>();
			_daysCount = days.Count;

			//the grid for all the day headers
			_dayHeaderGrid = new UniformGrid(1, _daysCount);
			// Cells (1,1), (2,1) and (3,1) of this grid hold the headers, the all-day panel and
			// the slots panel; rows 0 to 2 and columns 0 and 2 are also read by the sizing methods
			// below.
			this[1, 1].Element = _dayHeaderGrid;

			//all day panel
			_allDayPanel = new ScrollablePanel();
			_allDayPanel.ScrollPositionChanged += new EventHandler(_allDayPanel_ScrollPositionChanged);
			this[2, 1].Element = _allDayPanel;

			//all day grid and intervals
			_allDayGrid = new UniformGrid(1, _daysCount);
			// Only when the all-day area is shown is a fresh day map created; PositionAppointments
			// skips the all-day pass when _visibleDays is null.
			if (_showAllDayArea)
				_visibleDays = new SortedList<DateTime, CoveredElement>();

			// Both hosts share the same _appointments list; PositionAppointments decides which
			// host actually contains each element.
			_appHostTop = new AppHost(_visibleDays, _appointments);
			_appHostTop.Children.Add(_allDayGrid);
			_allDayPanel.ContentElement = _appHostTop;

			_slotsPanel.ScrollPositionChanged += new EventHandler(_slotsPanel_ScrollPositionChanged);
			this[3, 1].Element = _slotsPanel;

			//main grid and slots
			_slotsGrid = new UniformGrid(ruler.Slots.Count - 1, _daysCount);

			_appHost = new AppHost(_visibleSlots, _appointments);
			_appHost.Children.Add(_slotsGrid);
			_slotsPanel.ContentElement = _appHost;

			for (int cDay = 0; cDay < _daysCount; ++cDay)
			{
				DateTime dt = days[cDay].Date;
				Style workSlot, freeSlot;
				Style topWorkSlot, topFreeSlot;
				Style workSlotSelected, freeSlotSelected;
				Style topWorkSlotSelected, topFreeSlotSelected;
				Style dayName;
				Style dayHeader, dayHeaderSelected;

				// Only the column whose date equals the current day gets the today styles.
				if (dt == DateTime.Today)
				{
					//today's colors
					workSlot = WorkSlotToday;
					freeSlot = FreeSlotToday;
					topWorkSlot = TopWorkSlotToday;
					topFreeSlot = TopFreeSlotToday;
					workSlotSelected = WorkSlotTodaySelected;
					freeSlotSelected = FreeSlotTodaySelected;
					topWorkSlotSelected = TopWorkSlotTodaySelected;
					topFreeSlotSelected = TopFreeSlotTodaySelected;

					dayName = DayViewDayNameToday;
					dayHeader = DayViewHeaderToday;
					dayHeaderSelected = DayViewHeaderTodaySelected;
				}
				else
				{
					//usual colors
					workSlot = _palette.WorkSlot;
					freeSlot = _palette.FreeSlot;
					topWorkSlot = TopWorkSlot;
					topFreeSlot = TopFreeSlot;
					workSlotSelected = WorkSlotSelected;
					freeSlotSelected = FreeSlotSelected;
					topWorkSlotSelected = TopWorkSlotSelected;
					topFreeSlotSelected = TopFreeSlotSelected;

					dayName = _palette.DayViewDayName;
					dayHeader = _palette.DayViewHeader;
					dayHeaderSelected = _palette.DayViewHeaderSelected;
				}

				//find day name and create a view
				_dayHeaderGrid[0, cDay].Element = new DayTitle(dayName, dayName, dt, _ci.CultureInfo, "%d");
				//create a day
				DayElement day = DayElement.CreateDayElement(_owner, ScheduleGroup, dayHeader, dayHeaderSelected, dt, _highlightStatus, false);

				//colorize
				for (int i = 0; i < _slotsGrid.Rows.Count; ++i)
				{
					TimeSlot slot;
					// Slot start is the day plus the ruler offset of row i; dt2 is the slot end
					// one TimeScale later.
					TimeSpan ts = _ruler.Slots[i].TimeOfDay;
					DateTime date = dt.Add(ts);
					DateTime dt2 = date.Add(TimeScale);
					// Work time defaults to a working day and working interval; handlers of
					// OnBeforeTimeFormat may change WorkTime and Background before the slot is
					// created.
					BeforeTimeFormatEventArgs e =
						new BeforeTimeFormatEventArgs(ScheduleGroup,date, TimeScale, 
						_ci.IsWorkingDay(date) && _ci.IsWorkingInterval(date,dt2));
					_schedule.OnBeforeTimeFormat(e);
					if (e.WorkTime)
					{
						// Slots ending on a full hour use the plain style; others use the Top
						// style with the light bottom border. At 30 minutes, 9:00-9:30 gets
						// topWorkSlot and 9:30-10:00 gets workSlot.
						if (dt2.TimeOfDay.Minutes % 60 == 0)
							slot = TimeSlot.CreateTimeSlot(e.Background, workSlot, workSlotSelected, date, TimeScale);
						else
							slot = TimeSlot.CreateTimeSlot(e.Background, topWorkSlot, topWorkSlotSelected, date, TimeScale);
					}
					else
					{
						if (dt2.TimeOfDay.Minutes % 60 == 0)
							slot = TimeSlot.CreateTimeSlot(e.Background, freeSlot, freeSlotSelected, date, TimeScale);
						else
							slot = TimeSlot.CreateTimeSlot(e.Background, topFreeSlot, topFreeSlotSelected, date, TimeScale);
					}
					_slotsGrid[i, cDay].Element = slot;
					// _visibleSlots is a SortedList keyed by slot start, so Add throws if two
					// slots share a start time; the days must therefore be distinct.
					_visibleSlots.Add(date, slot);
				}

				if (_showAllDayArea)
				{
					_allDayGrid[0, cDay].Element = day;
					_visibleDays.Add(dt, day);
				}
			}
			//set start stop dates for the new mode
			DateTime sd = _schedule.CurrentDate;
			DateTime se = _schedule.SelectionEnd;
			if (sd.Date<(_days[0]) || sd.Date>(_days[_days.Count-1]))
			{
				int diff = (int)sd.Subtract(_owner._scheduleDays.GetFirstWeekDay(sd)).TotalDays;
				DateTime actualMonday = _owner._scheduleDays.GetFirstWeekDay(_days[0]).AddDays(diff);
				if (actualMonday < _days[0] || actualMonday > _days[_days.Count - 1])
					actualMonday = _days[0];
				sd = actualMonday.Add(sd.TimeOfDay);
				se = se.TimeOfDay.Ticks == 0 ? actualMonday.AddDays(1) : actualMonday.Add(se.TimeOfDay);
			}
			_schedule.UpdateSelectedInterval(sd, se);
			// With no group item selected yet, this grid's group becomes the selected one.
			if (_schedule.SelectedGroupItem == null)
				ScheduleGroup.IsSelected = true;

			if (ScheduleGroup.IsSelected)
			{
				// A start and end both at midnight mean a whole-day selection in the all-day row;
				// anything else selects time slots.
				if (sd.Date == sd && se.Date == se)
					SelectDays(true);
				else
					SelectSlots();
			}

			// The grid joins the owner's children before CreateExtras runs.
			_owner.Children.Add(this);
			CreateExtras();
		}
		#endregion

		#region Statuses
		/// <summary>
		/// Paints busy-status bands on the slots of column number from the appointments of that
		/// day's DayElement. h is the band start and n the band end, and j only moves forward, so
		/// overlapping parts are painted once. With 30-minute slots, a busy 9:00-10:00 paints 9:00
		/// and 9:30; a later 9:30-11:00 keeps h at 10:00 and paints 10:00 and 10:30.
		/// </summary>
		private void SetStatus(int number)
		{
			if (!_highlightStatus)
				return;

			// Old bands are cleared first, so a day whose status is now Free ends up unpainted.
			ClearStatus(number);

			DayElement dayEl = (DayElement)_allDayGrid[0, number].Element;
			// Without the all-day area the cell has no DayElement and the method returns after
			// clearing.
			if (dayEl == null || dayEl.Status == null || dayEl.Status.StatusType == StatusTypeEnum.Free)
				return;

			// we have the day with statuses inside, lets create the represintation
			IList<DateTime> slots = _ruler.Slots;

			DateTime baseTime = slots[0].Date;
			TimeSpan n = slots[0].TimeOfDay;
			TimeSpan h = n;
			TimeSpan dayEnd = slots[slots.Count - 1] - baseTime;
			if (dayEnd == TimeSpan.FromDays(1))//last slot=00:00:01 - correct to 00:00
				dayEnd = dayEnd.Add(TimeSpan.FromMilliseconds(-1));

			int j = 0;
			foreach (AppElement app in dayEl.Appointments)
			{
				Appointment a = (Appointment)app.Appointment;
				Status status = a.BusyStatus;
				if (status == null || status.StatusType == StatusTypeEnum.Free)
					continue;

				// An appointment starting before the previous band end does not move h back, so it
				// continues from where the last band stopped.
				if (a.Start >= _days[number].Add(h))
					h = a.Start.TimeOfDay;
				if (a.End >= _days[number].Add(n))
				{
					// The band end is clamped to the last ruler boundary; once n reaches dayEnd
					// the loop stops, since no slots remain.
					n = (a.End >= _days[number].Add(dayEnd)) ? dayEnd : a.End.TimeOfDay;
					while (slots[j] - baseTime < h)
						++j;
					while (slots[j] - baseTime < n)
					{
						((TimeSlot)_slotsGrid[j, number].Element).SetStatus(status);
						++j;
					}
				}

				h = n;
				if (n == dayEnd)
					break;
			}
		}

		/// <summary>
		/// Passes null to every slot of the column; it does nothing when status highlighting is
		/// off.
		/// </summary>
		private void ClearStatus(int number)
		{
			if (!_highlightStatus)
				return;

			for (int row = 0; row < _slotsGrid.Rows.Count; ++row)
			{
				TimeSlot slot = (TimeSlot)_slotsGrid[row, number].Element;
				if (slot != null)
					slot.SetStatus(null);
			}
		}
		#endregion

		#region Layout
		/// <summary>
		/// For each appointment, cell1 and cell2 are the first and last cells of the first
		/// contiguous run of covered cells that contain the element. Left and width span that run;
		/// top is the lane number times _owner._appHeight.
		/// </summary>
		private void LayoutAllDayAppointments(Dictionary<Appointment, CoveredElementsList> coverElementsSlots)
		{
			// Nothing is laid out while the grid has no height.
			if (Bounds.Height == 0)
				return;

			bool rtl = RightToLeft;
			for (int i = 0; i < _appointments.Count; i++)
			{
				AppElement appEl = _appointments[i];
				Appointment ap = appEl.Appointment;

				if (coverElementsSlots.ContainsKey(ap))
				{
					CoveredElement cell1 = null;
					CoveredElement cell2 = null;
					CoveredElementsList el = coverElementsSlots[ap];
					foreach (CoveredElement c in el)
					{
						if (c.Contains(appEl))
						{
							if (cell1 == null)
								cell1 = c;
							cell2 = c;
						}
						else if (cell1 != null)
							break;
					}
					if (cell1 != null)
					{
						// In right-to-left the covered cells run right to left, so the ends are
						// swapped to get the visual left edge.
						if (rtl)
						{
							CoveredElement tmp = cell1;
							cell1 = cell2;
							cell2 = tmp;
						}
						//left and width
						int bgn = cell1.Left;
						int end = cell2.Left + cell2.Width;
						appEl.Left = bgn;
						appEl.Width = end - bgn;

						//top and height
						int h = _owner._appHeight;
						appEl.Top = h * appEl.LineNumber;
						appEl.Height = h;
						appEl.SetDirty(true);
						// Needed content height is lanes times row height plus ten; with 3 lanes
						// of 20 pixels that is 70, and if it exceeds the host the content grows
						// while row 2 keeps its height.
						int rows = el.TotalLanes * h + 10;
						if (rows > _appHostTop.Height)
							SetAllDayHeight(Rows[2].Height, rows);
					}
				}
			}
		}

		/// <summary>
		/// Places timed appointments inside the first contiguous run of containing slots, as in the
		/// all-day pass. Vertical position is interpolated within the slot: at 30 minutes and
		/// 20-pixel slots, a 9:15 start in the 9:00 slot adds 20 x 15 / 30 = 10 pixels.
		/// </summary>
		private void LayoutAppointments(Dictionary<Appointment, CoveredElementsList> coverElementsSlots)
		{
			if (Bounds.Height == 0)
				return;
			//calculate width of the slots, only once
			int width = 0;
			// The slot width is read from the first slot only; the UniformGrid columns share it.
			foreach (TimeSlot slot in _visibleSlots.Values)
				if (width == 0)
					width = (slot.Width);

			// A right margin is kept free in each column: over 40 pixels reserves 10, over 25
			// reserves 6, over 10 reserves 2. At width 100 with 3 lanes each lane is 90 / 3 = 30,
			// and lane 2 starts 60 pixels in.
			int offset = 0;
			if (width > 40)
				offset = 10;
			else if (width > 25)
				offset = 6;
			else if (width > 10)
				offset = 2;
			width -= offset;

			double ts = TimeScale.TotalMinutes;
			bool rtl = RightToLeft;
			foreach (AppElement appEl in _appointments)
			{
				Appointment ap = appEl.Appointment;

				if (coverElementsSlots.ContainsKey(ap))
				{
					TimeSlot cell1 = null;
					TimeSlot cell2 = null;
					CoveredElementsList el = coverElementsSlots[ap];
					foreach (TimeSlot c in el)
					{
						if (c.Contains(appEl))
						{
							if (cell1 == null)
								cell1 = c;
							cell2 = c;
						}
						else if (cell1 != null)
							break;
					}
					if (cell1 != null)
					{
						//top and height
						int top = cell1.Parent.Top;
						int bottom = cell2.Parent.Top + cell2.Parent.Height;
						appEl.Top = top;
						if (ap.Start > cell1.Start)
							appEl.Top += (int)(((double)cell1.Height * (ap.Start.TimeOfDay.TotalMinutes - cell1.Start.TimeOfDay.TotalMinutes)) / ts);

						int height;
						// An appointment ending at or after the last slot's end fills to its
						// bottom; otherwise the height stops at the interpolated end time inside
						// that slot.
						if (ap.End >= cell2.End)
							height = bottom - appEl.Top;
						else
							height = cell2.Parent.Top - appEl.Top + (int)(((double)cell2.Height * (ap.End.TimeOfDay.TotalMinutes - cell2.Start.TimeOfDay.TotalMinutes)) / ts);
						// Short appointments are raised to the ruler's minimum height and pulled
						// up if that would run past the bottom of the host.
						if (height < _ruler.AppointmentMinHeight)
						{
							height = _ruler.AppointmentMinHeight;
							if (appEl.Top + height > _appHost.Bounds.Height)
								appEl.Top = _appHost.Bounds.Height - height;
						}

						appEl.Height = height;

						//left and width
						int cellWidth = width / el.TotalLanes;
						appEl.Left = cell1.Left + cellWidth * appEl.LineNumber;
						// In right-to-left the margin moves to the left side of the column.
						if (rtl)
							appEl.Left += offset;
						appEl.Width = cellWidth;

					}
				}
			}
		}
		#endregion

		#region Public in-code methods

		/// <summary>
		/// Besides the base clearing, the status bands of every day are removed.
		/// </summary>
		internal override void ClearSlotsAndAppHost(bool allChildren)
		{
			base.ClearSlotsAndAppHost(allChildren);
			for (int cDay = 0; cDay < _daysCount; ++cDay)
				ClearStatus(cDay);

		}
		internal override void ClearSelection()
		{
			SelectDays(false);
			ClearSelectedSlots();
		}
		#endregion
		#region Appointments

		/// <summary>
		/// The element leaves the top host only when the all-day area exists.
		/// </summary>
		protected override void RemoveAppointmentElementInternal(AppElement app)
		{
			if (_showAllDayArea)
				_appHostTop.Remove(app);
			base.RemoveAppointmentElementInternal(app);
		}
		protected override bool IsViewAppointment(Appointment app, DateTime date)
		{
			// With the all-day area hidden, all-day events and anything lasting a day or more are
			// not shown at all.
			if (!_showAllDayArea)
			{
				if (app.AllDayEvent || app.Duration>=TimeSpan.FromDays(1))
					return false;
			}
			return base.IsViewAppointment(app, date);
		}

		internal override AppElement CreateAppointmentElement(Appointment app, DateTime start, DateTime end)
		{
			// Appointments whose start day is not shown create no element; the extras are still
			// refreshed.
			if (!_days.Contains(start.Date))
			{
				RefreshExtras();
				return null; // dates are beyond the view
			}
			if (!IsViewAppointment(app, start.Date))
				return null;
			AppElement v = null;

			// An appointment of 24 hours or more is horizontal, and one already held by this grid
			// is not added twice.
			bool allday = app.Duration >= TimeSpan.FromHours(24);
			if (allday && ContainsAppointment(app))
				return null;
			v = new AppElement(_owner, app, allday, allday, allday, start, end);
			_appointments.Add(v);

			// Each new element triggers a full repositioning of all appointments.
			PositionAppointments();
			return v;
		}

		/// <summary>
		/// Routes every element to a host, then lays out the all-day row, then the timed slots,
		/// then repaints status bands and extras. Nothing happens while the owner is in an update.
		/// </summary>
		internal override void PositionAppointments()
		{
			if (_owner.IsInUpdate)
				return;
			ClearSlotsAndAppHost(false);
			foreach (AppElement app in _appointments)
			{
				DateTime dt = app.Start.Date;
				if (_days.IndexOf(dt) < 0)//dates are beyond the view
				{
					app.Visible = false;
					continue;
				}
				app.Visible = true;
				// Horizontal elements are removed from both hosts before being added to the top
				// one, so each ends up in one host; with the all-day area hidden they are added to
				// neither.
				if (app.Horizontal)//All-day event (12AM-12AM) or MultiDay event or Alldayzone setted to true
				{
					if (_showAllDayArea)
					{
						_appHost.Remove(app);
						_appHostTop.Remove(app);
						_appHostTop.Add(app);
					}
				}
				else
				{
					if (_showAllDayArea)
						_appHostTop.Remove(app);
					_appHost.Add(app);
				}
			}

			if (_showAllDayArea)
			{
				if (_visibleDays == null)
					return;
				Dictionary<Appointment, CoveredElementsList> coverDaysSlots = new Dictionary<Appointment, CoveredElementsList>();
				CoveredElementsList.CollectCoverElements(this, AppointmentFilterEnum.Event, ref _visibleDays,
					ref coverDaysSlots);
				LayoutAllDayAppointments(coverDaysSlots);
			}

			Dictionary<Appointment, CoveredElementsList> coverElementsSlots = new Dictionary<Appointment, CoveredElementsList>();
			CoveredElementsList.CollectCoverElements(this, AppointmentFilterEnum.Appointment, ref _visibleSlots,
				ref coverElementsSlots);
			LayoutAppointments(coverElementsSlots);

			for (int cDay = 0; cDay < _daysCount; ++cDay)
				SetStatus(cDay);
			RefreshExtras();
			SetDirty(true);
		}

		/// <summary>
		/// An element that no longer qualifies for this view is removed; otherwise its time display
		/// is switched by whether the appointment is all-day or multi-day.
		/// </summary>
		internal override void RefreshAppointmentElement(AppElement el)
		{
			Appointment app = el.Appointment;
			if (!IsViewAppointment(app, el.Start.Date))
			{
				RemoveAppointmentElement(el);
				return;
			}
			el.SetShowTime(app.IsAllDayOrMultiDay);
			base.RefreshAppointmentElement(el);
		}
		#endregion

		#region Selection, navigation, MouseSelect
		/// <summary>
		/// Walks the selected interval in TimeScale steps and marks the matching slot. The time is
		/// rebased onto the ruler's base date to find the row; days not shown and times with no row
		/// are skipped. Previous selections are not cleared here. For example 9:00-10:00 at 30
		/// minutes marks two slots.
		/// </summary>
		private void SelectSlots()
		{
			DateTime psBegin = _schedule.SelectedInterval.Start;
			DateTime psEnd = _schedule.SelectedInterval.End;
			int slotsCount = _ruler.Slots.Count - 1;
			for (; psBegin < psEnd; psBegin = psBegin.Add(TimeScale))
			{
				int dayNumber = _days.IndexOf(psBegin.Date);
				if (dayNumber < 0)//dates are beyond the view
					continue;
				int timeNumber = _ruler.Slots.IndexOf(_ruler.Slots[0].Date.Add(psBegin.TimeOfDay));
				if (timeNumber < 0 || timeNumber >= slotsCount)
					continue;
				TimeSlot slot = (TimeSlot)_slotsGrid[timeNumber, dayNumber].Element;
				if (slot != null)
				{
					slot.Selected = true;
					_selection.Add(slot);
				}
			}
		}
		/// <summary>
		/// With select false every day is deselected; otherwise a day is selected when its start
		/// lies in the half-open interval, so Monday 0:00 to Wednesday 0:00 selects Monday and
		/// Tuesday. It does nothing without the all-day area.
		/// </summary>
		private void SelectDays(bool select)
		{
			if (_showAllDayArea)
			{
				DateTime psBegin = _schedule.SelectedInterval.Start;
				DateTime psEnd = _schedule.SelectedInterval.End;
				for (int i = 0; i < _daysCount; ++i)
				{
					DayElement d = (DayElement)_allDayGrid[0, i].Element;
					d.Selected = select && d.Start >= psBegin && d.Start < psEnd;
				}

			}
		}
		/// <summary>
		/// Moves a date that falls on a day not shown to the next shown day after it, or the
		/// previous one before it, keeping the time of day; with no such day it is returned
		/// unchanged.
		/// </summary>
		private DateTime GetValidDay(DateTime dateTime, bool next)
		{
			if (!(_days.Contains(dateTime.Date)))
			{
				if (next)
					for (int d = 0; d < _days.Count; d++)
					{
						if (dateTime.Date < _days[d])
							return _days[d].Add(dateTime.TimeOfDay);
					}
				else
					for (int d = _days.Count - 1; d >= 0; d--)
					{
						if (dateTime.Date > _days[d])
							return _days[d].Add(dateTime.TimeOfDay);
					}

			}
			return dateTime;
		}
		/// <summary>
		/// Returns true only for a date inside the shown days and within the calendar range. Before
		/// or after them it computes the first day of the previous or next page, by the day count
		/// in month view and by seven days otherwise, and rejects the move if that page lies
		/// outside the calendar range.
		/// </summary>
		private bool CanSelect(DateTime dateTime)
		{
			if (dateTime >= _ci.LastTime || dateTime < _ci.FirstDate)
				return false;
			DateTime newFirst = dateTime.Date;
			if (newFirst < _days[0])
			{
				newFirst = _days[0];
				newFirst = newFirst.AddDays(_owner.Owner.ViewType == ScheduleViewEnum.MonthView ? -_days.Count : -7);
				DateTime newLast = newFirst.AddDays(_days.Count);

				if (newLast.Subtract(TimeScale) < _ci.FirstDate)
					return false;
			}
			else if (newFirst > _days[_days.Count - 1])
			{
				newFirst = _days[0];
				newFirst = newFirst.AddDays(_owner.Owner.ViewType == ScheduleViewEnum.MonthView ? _days.Count : 7);

				if (newFirst > _ci.LastDate)
					return false;
			}
			else
				return true;

			//new selection if ALT+UpArrow or ALT+DownArrow
			if (_selection.Count == 0)
				_schedule.UpdateSelectedInterval(dateTime, dateTime.AddDays(1));
			else
				_schedule.UpdateSelectedInterval(dateTime, dateTime.Add(TimeScale));

			// The selection is set first and the owner then navigates, so this method returns
			// false and Select does nothing more on this grid.
			_owner.GoToDate(newFirst, false);
			return false;
		}
		/// <summary>
		/// With no slots selected and a midnight date the whole day is selected; otherwise one
		/// TimeScale slot is.
		/// </summary>
		internal override void Select(DateTime dateTime, bool next)
		{
			if (CanSelect(dateTime))
			{
				dateTime = GetValidDay(dateTime, next);
				if (_selection.Count == 0 && dateTime == dateTime.Date)
				{
					_schedule.UpdateSelectedInterval(dateTime, dateTime.AddDays(1));
					SelectDays(true);
				}
				else
				{
					SelectDays(false);
					_schedule.UpdateSelectedInterval(dateTime, dateTime.Add(TimeScale));
					ClearSelectedSlots();
					SelectSlots();
				}
			}
		}
		/// <summary>
		/// Elements entirely outside the calendar range are ignored. Ctrl extends only when the
		/// click stays with the same kind as the current selection, a day while no slots are
		/// selected or a slot while slots are; the end then moves to the element's end if it lies
		/// at or after the current date, otherwise to its start. A right click keeps a selection
		/// that contains the element, unless a slot is clicked while no slots are selected.
		/// </summary>
		internal override void StartMouseSelection(CoveredElement coveredElement, MouseButtons button)
		{
			if (coveredElement == null)
				return;
			bool daySelection = coveredElement is DayElement;
			bool oldSelection = _selection.Count > 0;
			DateTime start = coveredElement.Start;
			DateTime end = coveredElement.End;
			if (!(end <= _ci.FirstDate || start >= _ci.LastTime))
			{
				ClearSelectedSlots();
				// if Ctrl pressed and selection direction remains
				if (Control.ModifierKeys == Keys.Control &&
					((!oldSelection && daySelection) || (oldSelection && !daySelection)))
				{
					if (start >= _schedule.CurrentDate)
						_schedule.SelectionEnd = end;
					else
						_schedule.SelectionEnd = start;
				}
				else
				// if no Ctrl or new selection direction
				{
					if (button == MouseButtons.Left)
					{
						_schedule.UpdateSelectedInterval(start, coveredElement.End);
					}
					else if (button == MouseButtons.Right)
					{

						if (!_schedule.SelectedInterval.Contains(start) || (!oldSelection && !daySelection))
							_schedule.UpdateSelectedInterval(start, coveredElement.End);
					}
				}
				SelectDays(daySelection);
				if (!daySelection)
					SelectSlots();
			}
		}
		/// <summary>
		/// Dragging always extends from the current date, using the same end rule as a Ctrl click.
		/// </summary>
		internal override void ContinueMouseSelection(CoveredElement coveredElement, MouseButtons button)
		{
			if (coveredElement == null)
				return;
			bool daySelection = coveredElement is DayElement;
			DateTime start = coveredElement.Start;
			DateTime end = coveredElement.End;
			if (!(end <= _ci.FirstDate || start >= _ci.LastTime))
			{
				ClearSelectedSlots();
				if (start >= _schedule.CurrentDate)
					_schedule.SelectionEnd = end;
				else
					_schedule.SelectionEnd = start;

				SelectDays(daySelection);
				if (!daySelection)
					SelectSlots();
			}
		}
		#endregion

		#region Overrides
		// key:left,right,up,down,pagedown,pageup,shift,ctrl scroll,focus
		public override void OnKeyDown(KeyEventArgs e)
		{
			TimeSpan step = TimeSpan.FromTicks(0);
			DateTime start = _schedule.CurrentDate;//time of day of day of cursor
			TimeSpan end = start.TimeOfDay;

			switch (e.KeyCode)
			{
				case Keys.Left:
					step = RightToLeft ? TimeSpan.FromDays(1) : TimeSpan.FromDays(-1);
					break;
				case Keys.Right:
					step = RightToLeft ? TimeSpan.FromDays(-1) : TimeSpan.FromDays(1);
					break;
				case Keys.Up:
					if (_selection.Count > 0)
					{
						if (end == _ruler.MinTime.TimeOfDay)
						{
							ClearSelectedSlots();
							DateTime dt = start.Date;
							_schedule.UpdateSelectedInterval(dt, dt.AddDays(1));
							SelectDays(true);
						}
						else
							step = -TimeScale;
					}
					break;
				case Keys.Down:
					if (_selection.Count == 0)
					{
						SelectDays(false);
						DateTime dt = start.Date;
						DateTime dt1 = dt.Add(_ruler.MinTime.TimeOfDay);
						_schedule.UpdateSelectedInterval(dt1, dt1.Add(TimeScale));
						SelectSlots();
					}
					else
						step = TimeScale;
					break;

				case Keys.PageDown:
					if (end < _ruler.MaxTimeOfDay)
					{
						int visibleSlots = _slotsPanel.Bounds.Height / _owner._rowHeight;
						step = TimeSpan.FromMinutes(Math.Min(TimeScale.TotalMinutes * visibleSlots,
							_ruler.Slots[_ruler.Slots.Count - 2].TimeOfDay.TotalMinutes - end.TotalMinutes));
					}
					break;
				case Keys.PageUp:
					if (_selection.Count > 0 && end >= _ruler.MinTime.TimeOfDay)
					{
						int visibleSlots = _slotsPanel.Bounds.Height / _owner._rowHeight;
						step = TimeSpan.FromMinutes(Math.Min(TimeScale.TotalMinutes * visibleSlots,
							end.TotalMinutes - _ruler.MinTime.TimeOfDay.TotalMinutes)).Negate();
					}
					break;
				//other - skip
				case Keys.End:
				case Keys.Home:
				default:
					return;
			}
			if (step.Ticks != 0)
			{
				bool next = step.Ticks > 0;
				if ((Control.ModifierKeys & Keys.Control) != 0)//Ctrl
				{
					DateTime newEnd = _schedule.SelectionEnd.Add(step);
					// When stepping by whole days to a midnight end, the day before is tested,
					// since a midnight end is exclusive: Monday to Tuesday 0:00 plus one day is
					// checked as Tuesday.
					DateTime hardNewEnd = (step.TotalDays >= 1.0 && newEnd.TimeOfDay.Ticks == 0) ? newEnd.AddDays(-1) : newEnd;
					if (CanSelect(hardNewEnd))
					{
						newEnd = GetValidDay(newEnd, next);
						bool oldSel = (_selection.Count > 0);
						TimeSpan sstep = oldSel ? TimeScale : TimeSpan.FromDays(1);
						ClearSelectedSlots();
						// If the new end would equal the anchor, it is pushed one slot or one day
						// further in the step's direction so the selection keeps a length.
						if (newEnd != start)
							_schedule.SelectionEnd = newEnd;
						else if (next)
							_schedule.SelectionEnd = newEnd.Add(sstep);
						else
							_schedule.SelectionEnd = newEnd.Add(sstep.Negate());
						if (oldSel)
							SelectSlots();
						else
							SelectDays(true);
					}
				}
				else
					Select(start.Add(step), next);
			}
			// Every key that reaches here is marked handled and scrolls the current time into
			// view, even when no step was taken.
			e.Handled = true;
			_owner.ScrollTimeIntoView();
		}
		/// <summary>
		/// Puts the requested time of day on the current date if it is shown, otherwise on the
		/// first shown day, and asks the base for its element.
		/// </summary>
		internal override CoveredElement GetDateTimeUI(DateTime dateTime)
		{
			TimeSpan time = dateTime.TimeOfDay;
			if (time.TotalMinutes >= 0)
			{
				C1Schedule z = _owner.Schedule;
				DateTime day = z.CurrentDate.Date;
				if (!(_days.Contains(day)))
					day = _days[0];
				if (day == DateTime.MinValue && z._selectedDates.Count > 0)
					day = z._selectedDates[0];
				if (day != DateTime.MinValue)
					day = day.Add(time);
				return base.GetDateTimeUI(day);
			}
			return null;
		}
		#endregion

		#region Events
		/// <summary>
		/// Stores the slots panel's vertical scroll offset in the owning DayView's ScrollPosition.
		/// </summary>
		void _slotsPanel_ScrollPositionChanged(object sender, EventArgs e)
		{
			((DayView)_owner).ScrollPosition = _slotsPanel.ScrollPosition.Y;
		}
		/// <summary>
		/// Does the same for the all-day panel through AllDayScrollPosition.
		/// </summary>
		void _allDayPanel_ScrollPositionChanged(object sender, EventArgs e)
		{
			((DayView)_owner).AllDayScrollPosition = _allDayPanel.ScrollPosition.Y;
		}
		#endregion

		#region Scrolling and sizing

		/// <summary>
		/// Every column has the same rows, so the time is placed on the first shown day.
		/// </summary>
		internal override void ScrollTimeIntoView(DateTime time)
		{
			base.ScrollTimeIntoView(_days[0].Add(time.TimeOfDay));
		}

		internal void SetAllDayScrollPosition(Point point)
		{
			_allDayPanel.ScrollPosition = point;
		}

		internal void ScrollAppointmentIntoView(AppElement app)
		{
			_allDayPanel.ScrollIntoView(app);
		}

		internal void SetScrollPosition(int position)
		{
			_slotsPanel.ScrollPosition = new Point(0, position);
		}

		/// <summary>
		/// Row 3 gets the parent height left after rows 0 to 2; the slot grid is at least that
		/// tall, and taller content scrolls. With a parent of 600 and rows of 30, 25 and 80, row 3
		/// is 465.
		/// </summary>
		internal void SetSlotsHeight(int contentHeight)
		{
			int height = Parent.Height - Rows[0].Height - Rows[1].Height - Rows[2].Height;
			Rows[3].Height = height;
			_slotsGrid.Height = Math.Max(contentHeight, height);
		}

		internal void SetSlotsWidth(int width)
		{
			// Both hosts get the grid width minus columns 0 and 2, so all-day and timed columns
			// stay aligned.
			_appHostTop.Width = _appHost.Width = width - Columns[0].Width - Columns[2].Width;
		}

		/// <summary>
		/// Recalculates each DayElement and returns the largest of their heights and the suggested
		/// height; it reads _visibleDays, which is created only with the all-day area.
		/// </summary>
		internal int CalculateAllDayAreaHeight(int suggestedHeight)
		{
			foreach (DayElement el in _visibleDays.Values)
			{
				el.Calculate();
				if (el.Height > suggestedHeight)
					suggestedHeight = el.Height;
			}
			return suggestedHeight;

		}

		/// <summary>
		/// height is the visible row height, contentHeight the scrollable height of the all-day
		/// host and grid.
		/// </summary>
		internal void SetAllDayHeight(int height, int contentHeight)
		{
			Rows[2].Height = height;
			_appHostTop.Height = _allDayGrid.Height = contentHeight;
		}

		/// <summary>
		/// Tests the all-day grid first in its scrolled coordinates and returns the nearest
		/// CoveredElement up the parent chain; otherwise the point is mapped into the slots panel
		/// and resolved by GetSlot.
		/// </summary>
		internal override Element GetSlotAtPoint(Point location)
		{
			Point p = new Point(location.X - Left - _allDayPanel.Left, location.Y - _allDayPanel.Parent.Top - _allDayPanel.ScrollPosition.Y);
			Element el;
			for (el = _allDayGrid.HitTest(p); el != null; el = el.Parent)
				if (el is CoveredElement)
					return (CoveredElement)el;
			p = new Point(location.X - Left - _slotsPanel.Left, location.Y - _slotsPanel.Parent.Top - _slotsPanel.ScrollPosition.Y);
			return GetSlot(p);
		}
		#endregion
	}
}

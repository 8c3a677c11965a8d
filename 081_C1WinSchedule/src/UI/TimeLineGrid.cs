/*
 * Builds and runs one horizontal timeline row for a schedule group. The row has four columns: a
 * spacer, the group title, a border, and a scrollable panel. The panel holds a one-row grid of
 * time slots, with an appointment host layered over it. The constructor builds slot styles from
 * the palette, raises the header and time-format events, creates a TimeSlot for each ruler
 * interval except the last ruler entry, and moves the schedule's selection into the shown days.
 * Selection lives in the schedule's SelectedInterval: mouse, keyboard and Select handlers change
 * that interval, then call ClearSelection and SelectSlots to mark slots. PositionAppointments
 * rebuilds the host and LayoutAppointments turns times into pixel bounds, growing the row when
 * lanes need room.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Schedule;

namespace C1.Win.Schedule.UI
{
    /// <summary>
    /// TimeLineGrid, where a schedulerGroup draws.
    /// </summary>
    internal class TimeLineGrid : SlotsGrid
    {
        /// <summary>
        /// Number of slot cells in the row, one less than the ruler's entries; the final ruler
        /// entry gets no cell, and GetLastTime returns it.
        /// </summary>
        private int _slotsCount;

        /// <summary>
        /// Builds eight slot styles in work and free pairs. Top variants are for slots starting on
        /// a whole hour and take the hour border colour on their left edge; plain variants take the
        /// light border colour. Each colour is applied only when the palette sets it. Selected
        /// variants differ from their source only in background.
        /// </summary>
        private void UpdateStyles()
        {
            WorkSlot       = _palette.WorkSlot.Clone();
            FreeSlot       = _palette.FreeSlot.Clone();

            FreeSlot.BorderEdges.Bottom    =
                WorkSlot.BorderEdges.Bottom = System.Drawing.Color.Transparent;

            // Set before the Top variants are cloned below, so they share these border widths and
            // transparent bottom edges, while the left-edge colours set afterwards differ between
            // Top and plain styles.
            WorkSlot.Border = FreeSlot.Border = new Thickness(1, 1, 0, 1);
            TopWorkSlot = WorkSlot.Clone();
            if (_palette.WorkHourBorder != Color.Empty)
                TopWorkSlot.BorderEdges.Left = _palette.WorkHourBorder;
            if (_palette.WorkHourLightBorder != Color.Empty)
                WorkSlot.BorderEdges.Left = _palette.WorkHourLightBorder;
            TopFreeSlot = FreeSlot.Clone();
            if (_palette.FreeHourBorder != Color.Empty)
                TopFreeSlot.BorderEdges.Left = _palette.FreeHourBorder;
            if (_palette.FreeHourLightBorder != Color.Empty)
                FreeSlot.BorderEdges.Left = _palette.FreeHourLightBorder;

            // Cloned only after every left-edge colour is set, so a selected slot keeps its normal
            // border colours.
            WorkSlotSelected = WorkSlot.Clone(); FreeSlotSelected = FreeSlot.Clone();
            TopFreeSlotSelected = TopFreeSlot.Clone(); TopWorkSlotSelected = TopWorkSlot.Clone();
            // When the palette has no selected-slot colour, the month day header's selected
            // background is used instead.
            WorkSlotSelected.BackColor = FreeSlotSelected.BackColor =
                TopFreeSlotSelected.BackColor = TopWorkSlotSelected.BackColor = _palette.SelectedSlot == Color.Empty ?
                _palette.MonthDayHeaderSelected.BackColor : _palette.SelectedSlot;
        }

        internal Style WorkSlot { get; set; }
        internal Style FreeSlot { get; set; }
        internal Style TopWorkSlot { get; set; }
        internal Style TopFreeSlot { get; set; }
        internal Style WorkSlotSelected { get; set; }
        internal Style FreeSlotSelected { get; set; }
        internal Style TopWorkSlotSelected { get; set; }
        internal Style TopFreeSlotSelected { get; set; }

        /// <summary>
        /// Creates TimeGrid.
        /// </summary>
        internal TimeLineGrid(TimeLineView owner, IList<DateTime> days, TimeRulerBase ruler, ScheduleGroupItem ownerGroup)
            : base(owner, days, ruler, ownerGroup, 1, 4)
        {
            // init styles
            Style.BackColor = Color.Transparent;

            // Column 3, the slots panel, gets its width later in SetSlotsWidth from whatever the
            // parent width leaves after these three columns.
            Columns[0].Width = 10;
            Columns[1].Width = -1;
            Columns[2].Width = 2;

            // Column 2 holds only a border element with no padding, drawn in the timeline border
            // colour between the title and the slots.
            var styleBorder = new Style();
            styleBorder.Padding = new Thickness(0);
            styleBorder.Border = new Thickness(0, 0, 2, 0);
            styleBorder.BorderColor = _theme.TimeLine.BorderColor;
            this[0, 2].Element = new Element(styleBorder);

            // The title background comes from the group owner's colour when it is set and not
            // transparent. Otherwise Office2016 uses the title background for both background and
            // border, and the other tab styles use the title border colour.
            if (Owner != null && !PlatformIndependenceHelper.IsEmptyColor(Owner.Color) && Owner.Color != Color.Transparent)
                _sTitle = Palette.GetPaletteStyle(_palette.CalendarTitle, Owner.Color, Color.Empty, _palette.GetTitleBorder());
            else
                if(_theme.GroupTabStyle == GroupTabStyle.Office2016) {
                _sTitle = Palette.GetPaletteStyle(_palette.CalendarTitle, _palette.GetTitleBackground(), Color.Empty, _palette.GetTitleBackground());
            } else {
                _sTitle = Palette.GetPaletteStyle(_palette.CalendarTitle, _palette.GetTitleBackground(), Color.Empty, _palette.GetTitleBorder());
            }

            if (_theme.GroupTabStyle == GroupTabStyle.Touch)
            {
                // A Touch title whose border equals its background would show no border, so the
                // palette border colour replaces it.
                if (_sTitle.BorderColor == _sTitle.BackColor)
                    _sTitle.BorderColor = _palette.Border;
            }
            else if (_theme.GroupTabStyle == GroupTabStyle.Office2016)
            {
                _sTitle.Font = this._theme.NavigationPane.Font;
            }

            _sTitle.Border = new Thickness(1);  _sTitle.GradientMode = GradientMode.None;
            _sTitle.Padding = new Thickness(1, 2);
            _sTitle.WordWrap = true;            _sTitle.HorizontalAlignment = _sTitle.VerticalAlignment = Alignment.Center;

            Palette.ContrastStyleForeground(_sTitle);
            _sTitle.RightToLeft = _schedule.RightToLeft == System.Windows.Forms.RightToLeft.Yes;

            // The hot style is a clone of the finished title style; only its font becomes bold,
            // and only when a font is set.
            _sTitle.Hot = _sTitle.Clone();
            if (_sTitle.Font != null)
                _sTitle.Hot.Font = new System.Drawing.Font(_sTitle.Font, FontStyle.Bold);

            // Handlers may replace the style or supply HTML. The title is built from the event
            // args afterwards, so their changes take effect.
            var gea = new BeforeGroupHeaderFormatEventArgs(ScheduleGroup, _sTitle, GroupTabStyle.FullWidth);
            _schedule.OnBeforeGroupHeaderFormat(gea);

            _sTitle = gea.Style;
            _title = new CalendarTitle(gea.Html, ScheduleGroup, _sTitle, _theme.TimeLine);
            this[0, 1].Element = _title;

            // Must run before the slot loop below, which picks among these styles.
            UpdateStyles();

            // calc _slotsCount
            _slotsCount = ruler.Slots.Count - 1;
            // Horizontal scrolling in the panel is copied to the owning view;
            // SetScrollPositionByOwner applies it back.
            _slotsPanel.ScrollPositionChanged += _slotsPanel_ScrollPositionChanged;
            this[0, 3].Element = _slotsPanel;

            // One row with one cell per slot. The AppHost wraps this grid, becomes the panel's
            // scrolled content, and shares _visibleSlots and _appointments with the layout code.
            _slotsGrid = new UniformGrid(1, _slotsCount);

            _appHost = new AppHost(_visibleSlots, _appointments);
            _appHost.Children.Add(_slotsGrid);

            _slotsPanel.ContentElement = _appHost;

            // fill slots and _visibleSlots
            for (int i = 0; i < _slotsCount; i++)
            {
                var time = _ruler.Slots[i];
                // A top slot starts on the hour. With 30-minute slots, 09:00 is a top slot and
                // 09:30 is not.
                var isTopSlot = time.TimeOfDay.Minutes % 60 == 0;
                // WorkTime defaults to true only on a working day whose whole interval from time
                // to time plus TimeScale is working. BeforeTimeFormat handlers may change it and
                // set a background.
                var args = new BeforeTimeFormatEventArgs(ScheduleGroup, time, TimeScale, _ci.IsWorkingDay(time) && _ci.IsWorkingInterval(time, time.Add(TimeScale)));
                _schedule.OnBeforeTimeFormat(args);

                Style s, s1;
                if (args.WorkTime)
                {
                    s  = isTopSlot ? TopWorkSlot        : WorkSlot;
                    s1 = isTopSlot ? TopWorkSlotSelected : WorkSlotSelected;
                }
                else
                {
                    s  = isTopSlot ? TopFreeSlot : FreeSlot;
                    s1 = isTopSlot ? TopFreeSlotSelected : FreeSlotSelected;
                }

                // Day separators
                if (i > 0)
                {
                    // The first slot of a new date gets its styles cloned before editing, so the
                    // shared styles used by other slots stay unchanged. It also gets a thicker
                    // left edge in the ruler border colour. Example: after Monday 23:00 comes
                    // Tuesday 00:00, which draws the separator.
                    if (time.Date != _ruler.Slots[i - 1].Date)
                    {
                        s = s.Clone(); s1 = s1.Clone();
                        s.Border = new Thickness(2, s.Border.Top, s.Border.Right, s.Border.Bottom);
                        s1.Border = new Thickness(2, s1.Border.Top, s1.Border.Right, s1.Border.Bottom);
                        s.BorderEdges.Left = s1.BorderEdges.Left = _theme.TimeLineRuler.BorderColor;
                    }
                }

                // Each slot is stored by start time in _visibleSlots, which SelectSlots, GetTimeUI
                // and appointment coverage look up.
                var t = TimeSlot.CreateTimeSlot(args.Background, s, s1, time, TimeScale);
                _slotsGrid[0, i].Element = t;
                _visibleSlots.Add(time, t);
            }

            var selStart = _schedule.CurrentDate;
            var selEnd = _schedule.SelectionEnd;

            // ensure that selection intersects with shown timeline grid
            if (selEnd.Subtract(selStart).TotalDays >= 1)
            {
                // A selection of a day or more is collapsed. For sub-day slots it becomes one
                // interval of _ci.TimeScale, starting at FirstVisibleTime when positive, or else
                // at the calendar's day start. For day-long or longer slots it becomes the whole
                // current day.
                if (TimeScale.TotalDays < 1)
                {
                    selStart = _schedule.CurrentDate.Add(_schedule.Settings.FirstVisibleTime.Ticks > 0 ? _schedule.Settings.FirstVisibleTime : _ci.StartDayTime);
                    selEnd = selStart.Add(_ci.TimeScale);
                }
                else
                {
                    selStart = _schedule.CurrentDate.Date;
                    selEnd = selStart.AddDays(1);
                }
            }

            // A selection outside the shown days is moved to the same weekday offset inside them.
            // Example: Wednesday 10:00 is two whole days after its week's first day (the cast
            // truncates), so it maps to the shown week's first day plus two at 10:00. If that
            // still misses, it maps to the first shown day.
            if (selStart.Date < _days[0] || selStart.Date > _days[_days.Count - 1])
            {
                // offset from first visible day till start selection date
                var selOffset = selStart.Subtract(_owner._scheduleDays.GetFirstWeekDay(selStart));
                var offsetDays = (int)selOffset.TotalDays;

                var firstWeekDay = _owner._scheduleDays.GetFirstWeekDay(_days[0]);
                var firstSelDate = firstWeekDay.AddDays(offsetDays);

                // ensure that firstSelDate is in timerange
                if (firstSelDate < _days[0] || firstSelDate > _days[_days.Count - 1])
                    firstSelDate = _days[0];

                selStart = firstSelDate.Add(selStart.TimeOfDay);
                // An end at midnight selects through the next midnight after firstSelDate; any
                // other end keeps its time of day on firstSelDate.
                selEnd = selEnd.TimeOfDay.Ticks == 0 ? firstSelDate.AddDays(1) : firstSelDate.Add(selEnd.TimeOfDay);
            }

            // Stored before SelectSlots, which reads the schedule's SelectedInterval.
            _schedule.UpdateSelectedInterval(selStart, selEnd);

            // When no group item is selected, this group takes the selection; only a selected
            // group marks slots.
            if(this._schedule.SelectedGroupItem == null)
                this.ScheduleGroup.IsSelected = true;
            
            if (ScheduleGroup.IsSelected)
                SelectSlots();
        }

        /// <summary>
        /// Changes selected slots according to selected TimeInterval.
        /// </summary>
        internal void SelectSlots()
        {
            // Walks from interval start to end in TimeScale steps and looks each step up by exact
            // time in the ruler. Steps on unshown dates, unmatched times, or the final ruler entry
            // are skipped. Example: 09:00–10:00 with 30-minute slots marks 09:00 and 09:30. It
            // only adds to _selection, so callers clear first.
            var timePos = _schedule.SelectedInterval.Start;
            var timeEnd = _schedule.SelectedInterval.End;
            for (; timePos < timeEnd; timePos = timePos.Add(TimeScale))
            {
                if (_days.IndexOf(timePos.Date) < 0)
                    continue;

                int i = _ruler.Slots.IndexOf(timePos);
                if (i < 0 || i >= _slotsCount)
                    continue;

                var ts = (TimeSlot)(_slotsGrid[0, i].Element);
                if (ts != null)
                {
                    ts.Selected = true;
                    _selection.Add(ts);
                }
            }
        }

        /// <summary>
        /// Selection clearing is the base class's ClearSelectedSlots.
        /// </summary>
        internal override void ClearSelection()
        {
            ClearSelectedSlots();
        }

        /// <summary>
        /// A date before or after the shown days sets a one-slot interval and pages the owner by
        /// the number of shown days. A date inside the range that is not itself shown snaps to the
        /// next shown day when next is true, else to the previous one, keeping the time of day.
        /// Example: with days Mon–Fri, Saturday with next false becomes Friday at the same time.
        /// </summary>
        internal override void Select(DateTime dateTime, bool next)
        {
            var selDate = dateTime.Date;
            var direction = 0;
            if (selDate < _days[0])
                direction = -1;
            else if (selDate > _days[_days.Count - 1])
                direction = 1;
            else
            {
                if (!_days.Contains(selDate))
                {
                    if (next)
                    {
                        for (int i = 0; i < _days.Count; i++)
                        {
                            if (selDate < _days[i])
                            {
                                dateTime = _days[i].Add(dateTime.TimeOfDay);
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = _days.Count - 1; i >= 0; i--)
                        {
                            if (selDate > _days[i])
                            {
                                dateTime = _days[i].Add(dateTime.TimeOfDay);
                                break;
                            }
                        }
                    }
                }
                _schedule.UpdateSelectedInterval(dateTime, dateTime.Add(TimeScale));
                ClearSelection();
                SelectSlots();
                
                return;
            }
            _schedule.UpdateSelectedInterval(dateTime, dateTime.Add(TimeScale));
            // Example: five shown days starting Monday with direction 1 go to the following
            // Saturday, which is Monday plus five.
            _owner.GoToDate(_days[0].AddDays(direction * _days.Count), false);
        }

        internal override void PositionAppointments()
        {
            // No layout while the owner is mid-update.
            if (_owner.IsInUpdate)
                return;

            // The host is emptied and every appointment element re-added. Coverage is then
            // recomputed into a new map from appointment to the covered slots.
            ClearSlotsAndAppHost(false);

            foreach (var appElement in _appointments)
                _appHost.Add(appElement);

            var coverElementsSlots = new Dictionary<Appointment, CoveredElementsList>();

            CoveredElementsList.CollectCoverElements(this, AppointmentFilterEnum.All, ref _visibleSlots, ref coverElementsSlots);

            LayoutAppointments(coverElementsSlots);

            SetDirty(true);
        }

        internal override AppElement CreateAppointmentElement(Appointment app, DateTime start, DateTime end)
        {
            // Returns null for an appointment already present or not viewable on start's date.
            // Otherwise it adds the element and re-lays out all appointments, so each call does a
            // full layout.
            if (ContainsAppointment(app))
                return null;

            if (!IsViewAppointment(app, start.Date))
                return null;

            var appElement = new AppElement(_owner, app, true, false, false, start, end);
            _appointments.Add(appElement);

            PositionAppointments();

            return appElement;
        }

        /// <summary>
        /// Lays out appointments according to given ICoveredElements
        /// </summary>
        /// <param name="coverElementsSlots"></param>
        private void LayoutAppointments(Dictionary<Appointment, CoveredElementsList> coverElementsSlots)
        {
            // Nothing is laid out while the grid has no height.
            if (Bounds.Height == 0)
                return;

            // Takes the first visible slot's height, because later slots are ignored once it is
            // non-zero, then subtracts 10. A 60-pixel slot gives 50; with no slots the result is
            // -10.
            var slotHeight = 0;
            foreach (var ts in _visibleSlots.Values)
            {
                if (slotHeight == 0)
                    slotHeight = ts.Height;
            }
            slotHeight -= 10;

            var intervalMinutes = TimeScale.TotalMinutes;

            var rtl = RightToLeft;

            for (int i = 0; i < _appointments.Count; i++)
            {
                var appElement = _appointments[i];
                var app = appElement.Appointment;
                // Appointments with no coverage entry lose their element.
                if (!coverElementsSlots.ContainsKey(app))
                {
                    RemoveAppointmentElement(appElement);
                    continue;
                }

                CoveredElement firstCS = null, lastCS = null;
                var coverElements = coverElementsSlots[app];
                // Finds the first unbroken run of covered slots containing this element; the scan
                // stops at the first slot after the run that does not contain it.
                foreach (var cs in coverElements)
                {
                    if (cs.Contains(appElement))
                    {
                        if (firstCS == null)
                            firstCS = cs;
                        lastCS = cs;
                    }
                    else if (firstCS != null)
                        break;
                }

                if (firstCS == null)
                {
                    RemoveAppointmentElement(appElement);
                    continue;
                }

                // In right-to-left mode slots run leftwards, so the first and last covered slots
                // are swapped. The left edge then moves right by the uncovered tail of the first
                // slot. Example: slot width 60, 30-minute scale, slot ending 10:00, appointment
                // ending 09:45 gives x += 60*15/30 = 30. A midnight slot end counts as 1440
                // minutes.
                if (rtl)
                {
                    // Swap First and Last covered slots
                    var tmp = firstCS;
                    firstCS = lastCS;
                    lastCS = tmp;

                    // appElement startdate and enddate need to be shortened based on how much space there is available when in RTL mode
                    var lastSlotRight = lastCS.Left + lastCS.Width;

                    var x = firstCS.Left;

                    if (appElement.End < firstCS.End)
                    {
                        var firstSlotEndMinutes = firstCS.End.TimeOfDay.TotalMinutes;
                        if (firstSlotEndMinutes == 0)
                            firstSlotEndMinutes = 60 * 24;
                        x += (int)((firstCS.Width * (firstSlotEndMinutes - appElement.End.TimeOfDay.TotalMinutes)) / intervalMinutes);
                    }

                    // The leftmost visible content x when scrolled in right-to-left mode, less 3.
                    // Elements starting further left are clamped there, but not past
                    // lastSlotRight.
                    var minLeft = _slotsPanel.ContentElement.Bounds.Width - _slotsPanel.ContentBounds.Width + _slotsPanel.ScrollPosition.X - 3;

                    if (x < minLeft)
                        x = Math.Min(lastSlotRight, minLeft);

                    appElement.Left = x; 

                    // Starting at or before the last covered slot fills to its right edge.
                    // Otherwise the part before the start is trimmed. Example: slot 09:00, width
                    // 60, 30-minute scale, start 09:10 trims 20.
                    if (app.Start <= lastCS.Start)
                        appElement.Width = lastSlotRight - appElement.Left;
                    else
                    {
                        appElement.Width = lastSlotRight - appElement.Left - (int)((lastCS.Width * (app.Start.TimeOfDay.TotalMinutes - lastCS.Start.TimeOfDay.TotalMinutes)) / intervalMinutes);
                    }
                }
                else
                {
                    // Left to right, x moves into the first slot by the minutes the appointment
                    // starts after it. Example: slot 09:00, width 60, 30-minute scale, start 09:15
                    // gives x = left + 30.
                    var firstSlotLeft = firstCS.Left;
                    var lastSlotRight = lastCS.Left + lastCS.Width;

                    var x = firstSlotLeft;

                    if (app.Start > firstCS.Start)
                        x += (int)((firstCS.Width * (app.Start.TimeOfDay.TotalMinutes - firstCS.Start.TimeOfDay.TotalMinutes)) / intervalMinutes);

                    // An element scrolled further left than the visible edge, less 3, is clamped
                    // to it, but never past the last slot's right edge.
                    var minLeft = -_slotsPanel.ScrollPosition.X - 3;
                    if (x < minLeft)
                        x = Math.Min(lastSlotRight, minLeft);

                    appElement.Left = x;

                    // Ending at or after the last slot's end fills to its right edge. Otherwise
                    // the width stops inside that slot. Example: slot at 300 starting 10:00, width
                    // 60, 30-minute scale, end 10:20, Left 150 gives 150 + 40 = 190.
                    if (appElement.End >= lastCS.End)
                        appElement.Width = lastSlotRight - appElement.Left;
                    else
                    {
                        appElement.Width = (lastCS.Left - appElement.Left) + (int)((lastCS.Width * (appElement.End.TimeOfDay.TotalMinutes - lastCS.Start.TimeOfDay.TotalMinutes)) / intervalMinutes);
                    }
                }

                // Short elements are widened to the view minimum and shifted left if that would
                // pass the host's right edge.
                if (appElement.Width < ((TimeLineView)_owner).MinAppointmentWidth)
                {
                    appElement.Width = ((TimeLineView)_owner).MinAppointmentWidth;
                    if (appElement.Left + appElement.Width > _appHost.Bounds.Width)
                        appElement.Left = _appHost.Bounds.Width - appElement.Width;
                }

                // Multi-lane groups and all-day or multi-day appointments use the owner's
                // appointment height. A lone single-lane appointment fills the reduced slot
                // height. Lanes stack by LineNumber.
                var appHeight = (coverElements.TotalLanes > 1 || app.IsAllDayOrMultiDay) ?
                                _owner._appHeight : slotHeight;

                appElement.Top = appHeight * appElement.LineNumber;
                appElement.Height = appHeight;
                appElement.SetDirty(true);

                // The row needs lanes times height plus 10; it only grows here and is never
                // shrunk.
                var minHeight = coverElements.TotalLanes * appHeight + 10;
                if (minHeight > Height) // _parent.Height changes either
                    SetSlotsHeight(minHeight);
            }
        }

        /// <summary>
        /// With Shift alone held and a prior selection, only the end moves, anchored at
        /// CurrentDate: to the clicked slot's end when at or after the anchor, else to its start. A
        /// left click, or a right click outside the current interval, selects the clicked slot. A
        /// right click inside keeps the interval.
        /// </summary>
        internal override void StartMouseSelection(CoveredElement coveredElement, System.Windows.Forms.MouseButtons button)
        {
            if (coveredElement == null)
                return;

            var start = coveredElement.Start;
            var hadSelection = _selection.Count > 0;
            ClearSelection();
            if (ModifierKeys == Keys.Shift && hadSelection) // Right shift point is moved
            {
                if (start >= _schedule.CurrentDate)
                    _schedule.SelectionEnd = coveredElement.End;
                else _schedule.SelectionEnd = start;
            }
            else if (button == MouseButtons.Left || (button == MouseButtons.Right && !_schedule.SelectedInterval.Contains(start)))
                _schedule.UpdateSelectedInterval(start, coveredElement.End);
            SelectSlots();
        }

        /// <summary>
        /// Dragging moves only the end, with the same anchor rule as a Shift click.
        /// </summary>
        internal override void ContinueMouseSelection(CoveredElement coveredElement, System.Windows.Forms.MouseButtons button)
        {
            if (coveredElement == null)
                return;

            var start = coveredElement.Start;
            ClearSelection();
            if (start >= _schedule.CurrentDate)
                _schedule.SelectionEnd = coveredElement.End;
            else _schedule.SelectionEnd = start;
            SelectSlots();
        }

        /// <summary>
        /// Left and Right ask the horizontal ruler for the adjacent slot, with direction flipped in
        /// right-to-left mode. Up and Down select the neighbouring visible group, mark its slots,
        /// focus its slot at the same time, and return without setting Handled. Grids share indices
        /// with VisibleGroupItems. Other keys are ignored.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            var focusedElement = _owner.Owner.FocusedElement as TimeSlot;
            if (focusedElement == null)
                return;

            var nextTime = focusedElement.Start;
            var ind = -1;
            var next = true;
            var curDate = _schedule.CurrentDate;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    nextTime = ((HorizontalRuler)_ruler).GetNextSlot(focusedElement.Start, RightToLeft);
                    next = false;
                    break;
                case Keys.Right:
                    nextTime = ((HorizontalRuler)_ruler).GetNextSlot(focusedElement.Start, !RightToLeft);
                    break;
                case Keys.Up:
                    {
                        var visObjs = _schedule.VisibleGroupItems;
                        var i = visObjs.IndexOf(ScheduleGroup);
                        if (i <= 0)
                            return;

                        visObjs[i - 1].IsSelected = true;
                        var grid = _owner.Grids[i - 1] as TimeLineGrid;
                        grid.SelectSlots();

                        ind = _ruler.Slots.IndexOf(nextTime);
                        if (ind < 0 || ind >= _slotsCount)
                            return;

                        var slot = (TimeSlot)grid._slotsGrid[0, _ruler.Slots.IndexOf(nextTime)].Element;
                        if (slot != null)
                            slot.Focus();
                    }
                    return;
                case Keys.Down:
                    {
                        var visObjs = _schedule.VisibleGroupItems;
                        var i = visObjs.IndexOf(ScheduleGroup);
                        if (i >= visObjs.Count - 1)
                            return;

                        visObjs[i + 1].IsSelected = true;
                        var grid = _owner.Grids[i + 1] as TimeLineGrid;
                        grid.SelectSlots();

                        ind = _ruler.Slots.IndexOf(nextTime);
                        if (ind < 0 || ind >= _slotsCount)
                            return;

                        var slot = (TimeSlot)grid._slotsGrid[0, _ruler.Slots.IndexOf(nextTime)].Element;
                        if (slot != null)
                            slot.Focus();
                    }
                    return;
                default:
                    return;
            }

            // Focus moves only when the target time is a real slot cell of this grid.
            ind = _ruler.Slots.IndexOf(nextTime);
            if (ind >= 0 && ind < _slotsCount)
            {
                var slot = (TimeSlot)_slotsGrid[0, ind].Element;
                if (slot != null)
                    slot.Focus();
            }

            // Shift moves the selection end by the same step as the focus. If that lands on
            // CurrentDate, which would leave an empty selection, it goes one more slot in the
            // move's direction. Example: anchor 09:00, end 09:30, 30-minute slots, Left gives
            // 08:30.
            if ((ModifierKeys & Keys.Shift) != 0)
            {
                var newEnd = _schedule.SelectionEnd.Add(nextTime - focusedElement.Start);
                ClearSelection();
                if (newEnd != curDate)
                    _schedule.SelectionEnd = newEnd;
                else if (next)
                    _schedule.SelectionEnd = newEnd.Add(TimeScale);
                else _schedule.SelectionEnd = newEnd.Add(TimeScale.Negate());
                SelectSlots();
            }
            else Select(nextTime, next);

            e.Handled = true;
            _owner.ScrollTimeIntoView();
        }

        /// <summary>
        /// time is an offset from the owner's FirstDate, and each slot key is converted the same
        /// way. Example: FirstDate Monday, slot Tuesday 09:00 is 1.09:00, so time 1.09:10 matches
        /// with 30-minute scale. Slots are scanned linearly, and null is returned when none
        /// matches.
        /// </summary>
        internal override CoveredElement GetTimeUI(TimeSpan time)
        {
            var timeScale = _ci.TimeScale;
            var firstDate = _owner.FirstDate;
            foreach (var t in _visibleSlots.Keys)
            {
                var ts = t.TimeOfDay.Add(t.Date.Subtract(firstDate));
                if (time >= ts && time < ts.Add(timeScale))
                    return _visibleSlots[t];
            }
            return null;
        }

        /// <summary>
        /// Stores the panel's horizontal offset on the owning view, where SetScrollPositionByOwner
        /// reads it back.
        /// </summary>
        private void _slotsPanel_ScrollPositionChanged(object sender, EventArgs e)
        {
            ((SlotsView)_owner).ScrollPosition = _slotsPanel.ScrollPosition.X;
        }

        internal int GetActualSlotWidth()
        {
            // Width of the slot grid's first column.
            return _slotsGrid.Columns[0].Width;
        }

        internal DateTime GetLastTime()
        {
            // The final ruler entry, which marks the end of the last slot cell.
            return _ruler.Slots[_ruler.Slots.Count - 1];
        }

        internal void SetSlotsHeight(int height)
        {
            // Host, parent and grid all take the same height.
            _appHost.Height = Parent.Height = Height = height;
        }

        /// <summary>
        /// Changes width of Columns[3] and slotsGrid, _appHost if it's need.
        /// </summary>
        /// <param name="contentWidth">Width of TimeLineGridPanel.Content</param>
        internal void SetSlotsWidth(int contentWidth)
        {
            // The panel column gets the parent width left after columns 0–2. The host and slot
            // grid get the larger of that and contentWidth, and scrolling shows the excess.
            // Example: parent 800 and columns 10, 150 and 2 give 638, so contentWidth 1200 sets
            // the host to 1200.
            var newWidth = Parent.Width - Columns[0].Width - Columns[1].Width - Columns[2].Width;
            Columns[3].Width = newWidth;
            _appHost.Width = _slotsGrid.Width = Math.Max(contentWidth, newWidth);
        }

        internal void SetScrollPositionByOwner()
        {
            // Applies the owner's stored horizontal offset with the vertical offset at 0.
            _slotsPanel.ScrollPosition = new Point(((SlotsView)_owner).ScrollPosition, 0);
        }

        /// <summary>
        /// Get slot using specified location in grid
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        internal override Element GetSlotAtPoint(Point location)
        {
            // Converts a grid point into slot-grid content coordinates. Right to left adds the
            // same hidden-width-plus-scroll term that LayoutAppointments uses for minLeft; left to
            // right subtracts the scroll position. Y drops the parent's top and the ruler height.
            var x = RightToLeft ? (location.X - this._slotsPanel.Left) + (_slotsPanel.ContentElement.Bounds.Width - _slotsPanel.ContentBounds.Width + _slotsPanel.ScrollPosition.X) :
                                  (location.X - this._slotsPanel.Left) - _slotsPanel.ScrollPosition.X;
            return GetSlot(new Point(x, location.Y - Parent.Top - _ruler.Height));
        }
    }
}

/*
 * Keeps a schedule view's grids in step with appointment data and turns mouse and keyboard edits
 * into appointment changes. Derived views fill _days and Grids. RefreshData then loads the
 * occurrences in the visible range, and AddAppointment splits each one into pieces with
 * GetAppElementStart/GetAppElementEnd, creating an element in every grid whose group owns it.
 * Every created element is also recorded in the flat _appointments list, which the two indexers
 * search. RefreshAppointment re-flows existing pieces after an edit. Drag, resize and arrow-key
 * moves change the appointment while it is in edit, and OnBeforeAppointmentDrop then commits or
 * rolls back. _days must hold at least one date before any loading or refresh.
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
    /// Derived views supply UpdateFirstDate, ShowDates and GoToDate, and normally override FillDays
    /// so that _days and Grids describe what they show.
    /// </summary>
    internal abstract class BaseView : BasePanel
    {
        #region ** fields
        /// <summary>
        /// Backing value for FirstDate; AdjustFirstDate writes it directly, which bypasses FillDays
        /// and the selection notification.
        /// </summary>
        private DateTime _firstDate;
        private ScheduleView _owner;
        private C1Schedule _schedule;
        protected CalendarInfo _calendarInfo;
        protected bool _inUpdating;
		/// <summary>
		/// Flat list of every element created in any grid, across all days and groups; both
		/// indexers scan it and skip null entries.
		/// </summary>
		protected List<AppElement> _appointments = new List<AppElement>();
        /// <summary>
        /// The appointment whose edge is being resized; null when no resize is in progress.
        /// </summary>
        protected Appointment _resizableApp;
        internal DayCollection _scheduleDays;
        /// <summary>
        /// Displayed dates; RefreshData sorts them so index 0 is the earliest, and LastDate and
        /// LastTime rely on that order.
        /// </summary>
        internal List<DateTime> _days;
        /// <summary>
        /// Zero or less means not measured yet; CountAppHeight then measures it from the theme
        /// font.
        /// </summary>
        internal int _appHeight = -1;
        internal int _dayHeaderHeight;
        internal int _rowHeight;
        internal AppointmentList _selectedApps;
        //dragging
        private bool _isStartChanging;
        /// <summary>
        /// Used with _lastKeyCode so that a repeated key arriving within 50 ms of the previous one
        /// is ignored.
        /// </summary>
        private DateTime _lastKeyDown;
        private Keys _lastKeyCode;
        #endregion

        #region ** abstract
        /// <summary>
        /// Implemented by derived views to set the first displayed date and to navigate; Navigate
        /// ends in GoToDate.
        /// </summary>
        internal abstract void UpdateFirstDate();
        internal abstract void ShowDates(DateTime[] dates);
        internal abstract void GoToDate(DateTime date, bool moveSelectionToDate);
        #endregion

        #region ** initialize
        internal BaseView(ScheduleView owner, DayCollection days)
		{
			Grids = new List<BaseGrid>();

            _owner = owner;
            // The view scrolls vertically only, so the owner's scroll bars are forced to vertical.
            _owner.ScrollBars = ScrollBars.Vertical;
            _schedule = owner.Schedule;
            _selectedApps = _schedule.SelectedAppointments;
            _calendarInfo = owner.CalendarInfo;
            _scheduleDays = days;
            // A positive schedule AppointmentHeight fixes the element height; otherwise it stays
            // -1 and CountAppHeight measures it during layout.
            if (_schedule.AppointmentHeight > 0)
            {
                _appHeight = _schedule.AppointmentHeight;
            }
            Style = new C1.Framework.Style();
            Style.BackColor = _schedule.BackColor;
            // Converts the owner's RightToLeft enum into this panel's boolean flag;
            // HandleAppKeyDown uses it to swap the left and right arrows.
            RightToLeft = RightToLeft = _owner.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
            ShowFocusRectangle = false;
        }
        #endregion

        #region ** propertties
        /// <summary>
        /// Read from the calendar info; MoveEnd adds it to a slot start to get the slot's end.
        /// </summary>
        internal virtual TimeSpan TimeScale { get { return _calendarInfo.TimeScale; } }
        internal virtual void ScrollAppointmentIntoView(Appointment app) { }
        /// <summary>
        /// With no time given, the last selected interval of the first grid whose group is selected
        /// is used. If no group is selected, nothing scrolls. The scroll always goes through
        /// Grids[0], so Grids must not be empty whenever a time is available.
        /// </summary>
        internal void ScrollTimeIntoView(DateTime? time = null)
        {
            if (!time.HasValue)
            {
                foreach (var grid in Grids)
                {
                    if (grid.ScheduleGroup.IsSelected)
                    {
                        time = grid.GetLastSelectedInterval();
                        break;
                    }
                }
            }
            if (time.HasValue)
            {
                Grids[0].ScrollTimeIntoView(time.Value);
            }
        }
        /// <summary>
        /// Delegates to Grids[0], so at least one grid must exist.
        /// </summary>
        internal void EnsureVisibleTime(TimeSpan time)
        {
            Grids[0].EnsureVisibleTime(time);
        }
        internal List<BaseGrid> Grids { get; private set; }
        internal ScheduleView Owner
        {
            get { return _owner; }
        }
        internal C1Schedule Schedule
        {
            get { return _schedule; }
        }
        /// <summary>
        /// The theme itself is read from the owner; the setter ignores its value and only rebuilds
        /// the appointment elements.
        /// </summary>
        internal ScheduleTheme Theme
        {
            get { return _owner.Theme; }
            set { RefreshData(false); }
        }
        internal DateTime FirstDate
        {
            get { return _firstDate; }
            // Storing the date and then calling FillDays lets derived views rebuild _days.
            // Selection listeners are notified only when this view is the owner's current one.
            set
            {
                _firstDate = value;
				FillDays();
                if (_owner.IsCurrentView(this))
                {
                    _owner.OnSelectionChanged();
                }
            }
        }
        internal DateTime LastDate
        {
            // Falls back to FirstDate when no days are filled; _days must not be null here.
            get { return _days.Count == 0 ? FirstDate : _days[_days.Count - 1]; }
        }
        /// <summary>
        /// Exclusive end of the visible range: one day after LastDate, which is the next midnight
        /// for a date-only day. Pieces and refreshes clip their end to it.
        /// </summary>
        protected virtual DateTime LastTime { get { return LastDate.AddDays(1); } }
        internal virtual int DayCount
        {
            get
            {
                if (_days == null)
                {
                    return 0;
                }
                else
                {
                    return _days.Count;
                }
            }
        }
        protected int ChildSpacing
        {
            get
			{
				// Gap between group grids: 12 px for Office2016 group tabs, 4 px for any other tab
				// style, and 0 when ungrouped.
				return _schedule.IsGrouped ? (Theme.GroupTabStyle == GroupTabStyle.Office2016 ? 12 : 4) : 0;
			}
        }
        #endregion

        #region ** clearing
        /// <summary>
        /// Empties the flat element list and every grid's slots, appointment host and appointments,
        /// so the next load starts fresh.
        /// </summary>
        internal void Clear()
        {
            _appointments.Clear();
            foreach (var grid in Grids)
            {
                grid.ClearSlotsAndAppHost(true);
                grid.ClearAppointments();
            }
        }
        internal void ClearSelectedSlots()
        {
            foreach (var grid in Grids)
            {
                grid.ClearSelection();
            }
        }
        #endregion

        #region ** appointments
        /// <summary>
        /// The location is in this view's coordinates. The first grid whose bounds contain it wins,
        /// and null means the point is outside all grids.
        /// </summary>
        internal BaseGrid GetSelectedGrid(Point location)
        {
            foreach (var grid in Grids)
            {
                if (grid.GetBounds(this).Contains(location))
                {
                    return grid;
                }
            }
            return null;
        }
        /// <summary>
        /// A slot gives its start, a day title gives its date, and a time ruler gives the time
        /// under the point. DateTime.MinValue means no time, and callers test for that value.
        /// </summary>
        internal DateTime GetDateTime(Point location)
        {
            var elem = GetValidElement(location);
            if (elem != null)
            {
                if (elem is CoveredElement)
                {
                    return ((CoveredElement)elem).Start;
                }
                if (elem is DayTitle)
                {
                    return ((DayTitle)elem).Date;
                }
                if (elem is TimeRulerBase)
                {
                    return ((TimeRulerBase)elem).GetTime(location);
                }
            }
            return DateTime.MinValue;
        }
        internal void UpdateGroups()
        {
            foreach (var grid in Grids)
            {
                grid.UpdateGroup();
            }
        }
        /// <summary>
        /// Rebuilt elements do not carry selection, so after a reload every element of each
        /// selected appointment is marked selected and dirty again.
        /// </summary>
        internal void UpdateSelectedAppointments()
        {
            foreach (var app in _selectedApps)
            {
                foreach (var appElement in this[app])
                {
                    appElement.Select(true);
                    appElement.SetDirty();
                }
            }
        }
        /// <summary>
        /// Only the first grid whose group is selected is searched. There the earliest piece, by
        /// AppElement.Compare order, receives the click. The loop stops at that grid even when it
        /// holds no piece of the appointment.
        /// </summary>
        internal void EnterEditMode(Appointment app)
        {
            foreach (var grid in Grids)
            {
                if (grid.ScheduleGroup.IsSelected)
                {
                    var elems = grid[app];
                    if (elems.Count > 0)
                    {
                        elems[0].DoLeftClick();
                    }
                    break;
                }
			}
        }
        /// <summary>
        /// Changes only the visual state of the elements; the schedule's selected list itself is
        /// left as it is.
        /// </summary>
        internal void ClearSelectedAppointments()
        {
            for (var i = _selectedApps.Count - 1; i >= 0; i--)
            {
                foreach (var appElement in this[_selectedApps[i]])
                {
                    appElement.Select(false);
                    appElement.SetDirty();
                }
            }
        }

        /// <summary>
        /// With Shift held, deselect requests are ignored and a select keeps the existing
        /// selection. A right click on an appointment that is already selected changes nothing, so
        /// the current selection survives.
        /// </summary>
        internal void SelectAppointment(AppElement app, bool select)
        {
            var keepSelectionState = false;
            if (Control.ModifierKeys == Keys.Shift)
            {
                if (!select)
                {
                    return;
                }
                keepSelectionState = true;
            }
            if (Control.MouseButtons == MouseButtons.Right && select && _selectedApps.Contains(app.Appointment))
            {
                return;
            }
            _schedule.SelectAppointment(app.Appointment, select, keepSelectionState);
        }
        /// <summary>
        /// True when the owner's focused element is any piece of the same appointment, or lies
        /// inside one. With nothing focused it is always false.
        /// </summary>
        internal bool IsInFocus(AppElement app)
        {
            var element = _owner.FocusedElement;
            foreach (var appElement in this[app.Appointment])
            {
                if (element != null)
                {
                    if (element == appElement || element.IsChildOf(appElement))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        internal void RemoveAppointment(Appointment appointment)
        {
            // The lookup by Id can return elements that belong to other Appointment objects with
            // the same Id. For exceptions and occurrences, only the elements that reference this
            // very instance are removed; otherwise every element with the Id goes.
            var elements = this[appointment.Id];
			if (appointment.RecurrenceState == RecurrenceStateEnum.Exception || appointment.RecurrenceState == RecurrenceStateEnum.Occurrence)
            {
                foreach (var app in elements)
                {
                    if (app.Appointment == appointment)
                    {
                        RemoveAppointmentElement(app);
                    }
                }
            }
            else
            {
                foreach (var app in elements)
                {
                    RemoveAppointmentElement(app);
                }
            }
        }
        internal void AddAppointment(Appointment appointment)
        {
			// Starts from the appointment's own start and creates pieces in every grid that
			// belongs to its group.
			AddAppointment(appointment, appointment.Start, null);
        }
        /// <summary>
        /// Completes a drop. If the point maps to no time, nothing happens and the edit stays open.
        /// Otherwise the group is moved to the grid under the point, and the BeforeAppointmentDrop
        /// handling commits or cancels the edit. newOwner stays null when the point is outside
        /// every grid.
        /// </summary>
        internal void DragToPoint(AppElement app, Point point)
        {
            var start = GetDateTime(point);
            if (start != DateTime.MinValue)
            {
                BaseObject newOwner = null;
                var gridTo = GetSelectedGrid(point);
                if (gridTo != null)
                {
                    newOwner = gridTo.Owner;
                }
                UpdateAppointment(app, point, start);
                OnBeforeAppointmentDrop(app.Appointment, newOwner);
            }
        }
        /// <summary>
        /// During a drag, the elements are rebuilt only when UpdateAppointment reports that the
        /// appointment moved to another grid.
        /// </summary>
        internal void InterimDragToPoint(AppElement app, Point point)
        {
            var start = GetDateTime(point);
            if (start != DateTime.MinValue && UpdateAppointment(app, point, start))
            {
                RefreshAppointment(app.Appointment);
            }
        }
        internal void RefreshAppointment(Appointment appointment)
        {
            var start = appointment.Start;
            var end = appointment.End;
			// Drops every element when the occurrence was removed, starts at or after LastTime, or
			// ends at or before the first day. Because && binds tighter than ||, a zero-length
			// appointment that sits exactly at the first day is kept.
			if (appointment.RecurrenceState == RecurrenceStateEnum.Removed || start >= LastTime || end <= _days[0] && (end != start))
            {
                RemoveAppointment(appointment);
                return;
            }
            var restoreSelection = false;
			// A new exception with no element yet takes the place of elements of other exceptions
			// of the same series that start on the same calendar date. Their selection state is
			// remembered so it can be moved to the new element.
			if (appointment.RecurrenceState == RecurrenceStateEnum.Exception && this[appointment].Count == 0)
            {
                for (var i = _appointments.Count - 1; i >= 0; i--)
                {
                    var el = _appointments[i];
                    if (el != null &&
                        el.Appointment.ParentRecurrence == appointment.ParentRecurrence && el.Appointment.RecurrenceState == RecurrenceStateEnum.Exception)
                    {
                        if (el.Appointment.Start.Date == appointment.Start.Date)
                        {
                            restoreSelection = el.IsSelected;
                            RemoveAppointmentElement(el);
                        }
                    }
                }
            }
            // Clipping start to the first day and end to LastTime keeps every piece inside the
            // visible range.
            start = GetAppElementStart(appointment, start);
            if (end > LastTime)
            {
                end = LastTime;
            }
            // Each grid is handled on its own. Existing pieces are reused and given consecutive
            // ranges. If they run out before the clipped end, the rest is added. Grids outside the
            // appointment's group lose their pieces, and member grids without pieces get new ones.
            foreach (var grid in Grids)
            {
                var currentStart = start;
                var apElements = grid[appointment];
                if (apElements.Count > 0)
                {
                    if (appointment.IsGroupMember(grid.Owner, _schedule.GroupBy))
                    {
                        // Each piece starts where the previous one ended. If GetAppElementEnd is
                        // overridden to cut at day boundaries, a three-day appointment with two
                        // pieces gets both reassigned, currentStart stops at the third day's
                        // start, which is still below end, and the third piece is added below.
                        for (var j = 0; j < apElements.Count; j++)
                        {
                            var elem = apElements[j];
                            var currentEnd = GetAppElementEnd(appointment, currentStart, appointment.End);
                            elem.Start = currentStart;
                            elem.End = currentEnd;
                            // Pieces now past the clipped end are removed. A piece starting
                            // exactly at end is kept only when the appointment itself starts
                            // there, which is the zero-length case.
                            if (elem.Start > end ||
                                (elem.Start == end && appointment.Start != end))
                            {
                                grid.RemoveAppointmentElement(elem);
                            }
                            else
                            {
                                grid.RefreshAppointmentElement(elem);
                            }
                            currentStart = currentEnd;
                        }
                        if (currentStart < end)
                        {
                            AddAppointment(appointment, currentStart, grid);
                        }
                    }
                    else
                    {
                        for (var j = 0; j < apElements.Count; j++)
                        {
                            grid.RemoveAppointmentElement(apElements[j]);
                        }
                    }
                }
                else
                {
                    if (appointment.IsGroupMember(grid.Owner, _schedule.GroupBy))
                    {
                        AddAppointment(appointment, currentStart, grid);
                    }
                }
            }
            // Selection is applied to the first piece, in AppElement.Compare order, of the rebuilt
            // appointment.
            if (restoreSelection)
            {
                var appElements = this[appointment];
                if (appElements.Count > 0)
                {
                    SelectAppointment(appElements[0], true);
                }
            }
        }

        /// <summary>
        /// Returns a new list sorted by AppElement.Compare. Because it is a copy, callers can
        /// remove elements while looping over it.
        /// </summary>
        internal List<AppElement> this[Guid id]
        {
            get
            {
                var list = new List<AppElement>();
                for (var i = _appointments.Count - 1; i >= 0; i--)
                {
                    var el = _appointments[i];
                    if (el != null)
                    {
                        if (el.Appointment.Id == id)
                        {
                            list.Add(el);
                        }
                    }
                }
                list.Sort(AppElement.Compare);
                return list;
            }
        }
        /// <summary>
        /// Matches by object reference, unlike the Id indexer, so other instances that share the Id
        /// are excluded.
        /// </summary>
        internal List<AppElement> this[Appointment a]
        {
            get
            {
                var list = new List<AppElement>();
                for (var i = _appointments.Count - 1; i >= 0; i--)
                {
                    var el = _appointments[i];
                    if (el != null && el.Appointment == a)
                    {
                        list.Add(el);
                    }
                }
                list.Sort(AppElement.Compare);
                return list;
            }
        }
		#endregion

		#region **   dragging
		/// <summary>
		/// Marks every piece as dragging. The flag records which edge moves and drives
		/// IsStartDragging and IsEndDragging.
		/// </summary>
		internal void StartResizeAppointment(Appointment app, bool start)
        {
            _resizableApp = app;
            _isStartChanging = start;
            foreach (var el in this[app])
            {
                el.Drag = true;
            }
        }
        internal void FinishDraggingAppointment(Appointment appointment)
        {
            var elements = this[appointment.Id];
			// For a single exception or occurrence, only the first element that references this
			// instance is finished; otherwise every element with the Id is finished.
			if (appointment.RecurrenceState == RecurrenceStateEnum.Exception || appointment.RecurrenceState == RecurrenceStateEnum.Occurrence)
            {
                foreach (var app in elements)
                {
                    if (app.Appointment == appointment)
                    {
                        app.FinishDragging();
						break;
                    }
                }
            }
            else
            {
                foreach (var app in elements)
                {
                    app.FinishDragging();
                }
            }
        }
        internal void FinishResizeAppointment()
        {
            // Does nothing when no resize is active; clearing the field ends IsResizing for every
            // appointment.
            if (_resizableApp != null)
            {
                foreach (var el in this[_resizableApp])
                {
                    el.FinishDragging();
                }
                _resizableApp = null;
            }
        }
        internal bool IsResizing(Appointment app)
        {
            return _resizableApp == app;
        }
        internal bool IsStartDragging(Appointment app)
        {
            return _resizableApp == app && _isStartChanging;
        }
        internal bool IsEndDragging(Appointment app)
        {
            return _resizableApp == app && !_isStartChanging;
        }
        internal int GetValidPosition(int position)
        {
            // Delegates to the first grid, so Grids must not be empty.
            return Grids[0].GetValidPosition(position);
        }
        internal Point GetLocation(Point location)
        {
            // Points at or below the scroll origin are shifted by the owner's vertical scroll
            // position, and points above it are left as they are. For example, Y 100 with
            // ScrollPosition.Y 30 becomes Y 70.
            if (location.Y >= GetScrollOrigin().Y)
            {
                location = new Point(location.X, location.Y - _owner.ScrollPosition.Y);
            }
            return location;
        }
        /// <summary>
        /// Inside the owner's client area the point is valid only over a slot, day title or time
        /// ruler. Outside it but still over the schedule, the cursor shows No. Once the pointer
        /// leaves the schedule's screen bounds, the internal drag is cancelled and a copy
        /// drag-and-drop carrying the appointment starts.
        /// </summary>
        internal bool IsDragPointValid(MouseEventArgs e, AppElement app)
        {
            var rect = _owner.ClientRectangle;
            if (e.X < rect.Right && e.X >= rect.Left && e.Y < rect.Bottom && e.Y >= rect.Y)
            {
                if (GetValidElement(GetLocation(e.Location)) != null)
                {
                    return true;
                }
            }
            else
            {
                // The schedule's Bounds are in its parent's coordinates, so the parent converts
                // them to screen coordinates to compare with the pointer.
                var outOfScheduleBounds = _schedule.Parent.RectangleToScreen(_schedule.Bounds);
                var location = _owner.PointToScreen(e.Location);
                if (location.X > outOfScheduleBounds.Right || location.X < outOfScheduleBounds.X || location.Y > outOfScheduleBounds.Bottom || location.Y < outOfScheduleBounds.Y)
                {
                    IDataObject data_object = new DataObject(app.Appointment);
                    app.CancelDragging();
                    // DoDragDrop blocks until the external drag ends; afterwards false is returned
                    // so the internal drag does no further work.
                    _owner.DoDragDrop(data_object, DragDropEffects.Copy);
                    return false;
                }
            }
            _owner.Cursor = Cursors.No;
            return false;
        }
        /// <summary>
        /// A resize may continue only over a grid that belongs to the appointment's group.
        /// </summary>
        internal bool IsResizePointValid(Point point, AppElement app)
        {
            var grid = GetSelectedGrid(point);
            if (grid != null && app.Appointment.IsGroupMember(grid.Owner, _schedule.GroupBy))
            {
                return true;
            }
            return false;
        }
		/// <summary>
		/// The appointment must already be in edit. If a handler cancels, CancelEdit rolls back the
		/// pending changes and the appointment is reported as changed. Otherwise EndEdit commits
		/// them.
		/// </summary>
		protected void OnBeforeAppointmentDrop(Appointment app, BaseObject newGroupOwner)
        {
            var e = new CancelAppointmentEventArgs(app);
            _schedule.OnBeforeAppointmentDrop(this, e, newGroupOwner, false, false);
            if (e.Cancel)
            {
                app.CancelEdit();
                _schedule.InternalOnAppointmentChanged(this, new AppointmentEventArgs(app));
            }
            else
            {
                app.EndEdit();
            }
        }
		#endregion

		#region ** layout, rendering
		/// <summary>
		/// Work runs only when the view is dirty: children are measured, then aligned, and then the
		/// dirty flag is cleared.
		/// </summary>
		public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                LayoutChildren(g);
                AlignChildren(g);
                SetDirty(false);
            }
        }
		public override void OnDoubleClick(EventArgs e)
		{
			// A double click creates a new appointment before the base handler runs.
			_schedule.CreateAppointment();
			base.OnDoubleClick(e);
		}
		
		/// <summary>
		/// Only marks the view dirty, so the next Layout call recomputes positions.
		/// </summary>
		internal virtual void OnSizeChanged(Size oldSize, Size newSize)
        {
            SetDirty();
        }
        /// <summary>
        /// The full flag is not used here. The bulk add runs inside BeginUpdate and EndUpdate, so
        /// appointments are positioned once at the end. _days must hold at least one date.
        /// Occurrences are fetched from the first day up to the day after the last day.
        /// </summary>
        internal virtual void RefreshData(bool full)
        {
            BeginUpdate();
            Style.BackColor = _schedule.BackColor;
            Clear();
            _days.Sort();
            var apps = _schedule.DataStorage.AppointmentStorage.Appointments;
            var start = _days[0];
            var end = LastDate;
            foreach (var app in apps.GetOccurrences(start, end.AddDays(1)))
            {
                AddAppointment(app);
            }
            EndUpdate();
            UpdateSelectedAppointments();
        }
        /// <summary>
        /// Enter opens the editor and Delete removes the selected appointments; both return before
        /// the duplicate-key filter. Arrow keys then either move the grid's slot selection, when
        /// keyboard drag is off, or move the appointment inside an edit.
        /// </summary>
        internal void HandleAppKeyDown(AppElement app, KeyEventArgs e)
        {
            var a = app.Appointment;
            switch (e.KeyCode)
            {
				case Keys.Enter:
					_schedule.EditAppointment(a);
					return;
				case Keys.Delete:
					_schedule.RemoveSelectedAppointments();
					return;
			}

			// sometimes two or more events fire before any of them can be catched at _schedule.ProcessCmdKey
			if (_lastKeyCode == e.KeyCode)
			{
				if ((DateTime.UtcNow - _lastKeyDown).TotalMilliseconds < 50)
				{
					return;
				}
			}

			// Every key that passes the filter, not only arrows, updates the time and key used by
			// the next comparison.
			_lastKeyCode = e.KeyCode;
			_lastKeyDown = DateTime.UtcNow;

			if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                BaseObject newOwner = null;
                var grid = app.GetParentOfType(typeof(BaseGrid)) as BaseGrid;
                // Without keyboard drag, selection moves from the appointment to the slot under
                // it, and the grid handles the arrow like any slot navigation.
                if (!_owner.AllowKeyboardDrag)
                {
                    if (grid != null)
                    {
                        MoveSelectionToSlots(app, null);
						grid.OnKeyDown(e);
                    }
					
                    return;
                }
                if (grid != null)
                {
                    newOwner = grid.Owner;
                }
                a.BeginEdit();
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        MoveUp(a);
                        break;
                    case Keys.Down:
                        MoveDown(a);
                        break;
                    case Keys.Left:
                        // In right-to-left layout the visual direction flips, so Left moves the
                        // appointment to a later day and Right to an earlier one.
                        if (RightToLeft)
                        {
                            MoveRight(a);
                        }
                        else
                        {
                            MoveLeft(a);
                        }
                        break;
                    case Keys.Right:
						if (RightToLeft)
						{
							MoveLeft(a);
						}
						else
						{
							MoveRight(a);
						}
						break;
				}
                // When a move is refused and the start is unchanged from the last accepted value,
                // the edit is cancelled and no drop event is raised.
                if (a.LastAcceptedStart != a.Start)
                {
                    OnBeforeAppointmentDrop(a, newOwner);
                }
                else
                {
                    a.CancelEdit();
                }
            }
        }
		/// <summary>
		/// When only the appointment is given, its first selected element is used. The appointment
		/// is deselected and the owner's focus cleared. The slot 5 px inside the element's top-left
		/// corner is then selected and focused. For example, an element at (120, 300) probes the
		/// slot at (125, 305).
		/// </summary>
		internal void MoveSelectionToSlots(AppElement app, Appointment appointment)
        {
            if (app == null && appointment != null)
            {
                foreach (var el in _appointments)
                {
                    if (el.Appointment == appointment && el.IsSelected)
                    {
                        app = el;
                        break;
                    }
                }
            }
            if (app == null)
            {
                return;
            }
            var parent = app.GetParentOfType(typeof(BaseGrid)) as BaseGrid;
            if (parent != null)
            {
                _schedule.SelectAppointment(app.Appointment, false, false);
                _owner.Focus(null);
				Point appElementLocation = app.GetBounds(this).Location;
				appElementLocation = new Point(appElementLocation.X + 5, appElementLocation.Y + 5);
				var elem = parent.GetSlotAtPoint(appElementLocation) as CoveredElement;
				if (elem != null)
				{
					_schedule.UpdateSelectedInterval(elem.Start, elem.End);
					elem.Focus();
				}
			}
        }
        /// <summary>
        /// Vertical moves depend on the view's layout; the base versions do nothing.
        /// </summary>
        protected virtual void MoveUp(Appointment app) { }
        protected virtual void MoveDown(Appointment app) { }
        /// <summary>
        /// Moves one day earlier, keeping the time of day, only when that date is displayed.
        /// </summary>
        protected virtual void MoveLeft(Appointment app)
        {
            var startDate = app.Start.AddDays(-1);
            if (_days.Contains(startDate.Date))
            {
                app.Start = startDate;
            }
        }
        /// <summary>
        /// Moves one day later under the same rule: the target date must be in _days.
        /// </summary>
        protected virtual void MoveRight(Appointment app)
        {
            var startDate = app.Start.AddDays(1);
            if (_days.Contains(startDate.Date))
            {
                app.Start = startDate;
            }
        }
        /// <summary>
        /// Drags the start edge while the end stays fixed. For example, 10:00–12:00 dragged to 9:00
        /// gets duration 3 h. The new start must be before End and different from Start. If no edit
        /// is open, the change is wrapped in its own BeginEdit and EndEdit.
        /// </summary>
        internal void MoveStart(Appointment app, Point location)
        {
            if (!_owner.AllowDrag)
            {
                return;
            }
            var start = GetDateTime(location);
            if (start != DateTime.MinValue && start < app.End && start != app.Start)
            {
                var duration = app.End - start;
                if (!app.IsEdit)
                {
                    app.BeginEdit();
                    app.Start = start;
                    app.Duration = duration;
                    app.EndEdit();
                }
                else
                {
                    app.Start = start;
                    app.Duration = duration;
                }
                // The all-day flag is recomputed because the new span may now meet or no longer
                // meet the all-day conditions.
                app.AllDayEvent = app.SatisfyAllDayEventConditions();
            }
        }
        /// <summary>
        /// The pointer gives a slot start, and the end becomes that slot's end. With a 30-minute
        /// scale, a pointer in the 14:00 slot gives 14:30. Day-scale views, and DayView all-day or
        /// long appointments at midnight, add a whole day. The end must stay after Start.
        /// </summary>
        internal void MoveEnd(Appointment app, Point location)
        {
            if (!_owner.AllowDrag)
            {
                return;
            }
            var end = GetDateTime(location);
            if (TimeScale.TotalDays == 1 || (this is DayView && (app.AllDayEvent || app.Duration.TotalHours >= 24) && end.TimeOfDay.Ticks == 0))
            {
                end = end.AddDays(1);
            }
            else
            {
                end = end.Add(_calendarInfo.TimeScale);
            }
            if (end != DateTime.MinValue && end > app.Start && end != app.End)
            {
                app.End = end;
                app.AllDayEvent = app.SatisfyAllDayEventConditions();
            }
        }
        /// <summary>
        /// The default wheel and arrow step is one row; 0 until a derived view sets _rowHeight.
        /// </summary>
        internal virtual int GetScrollStep(MouseEventArgs e)
        {
            return _rowHeight;
        }
        /// <summary>
        /// A page step is the height of the owner's scrollable area.
        /// </summary>
        internal virtual int GetBigScrollStep()
        {
			return _owner.ScrollableRectangle.Height;
		}
		/// <summary>
		/// Day and timeline views move by as many days as are selected. With 3 selected dates and
		/// increment -1, the target is the first selected date minus 3 days. Week views move by 7
		/// days from CurrentDate, and other views stay on CurrentDate. The result is clamped to the
		/// calendar's range.
		/// </summary>
		internal virtual void Navigate(int increment)
		{
			DateTime date;
			switch (_owner.ViewType)
			{
				case ScheduleViewEnum.DayView:
				case ScheduleViewEnum.TimeLineView:
					date = _schedule.SelectedDates[0].AddDays(increment * _schedule.SelectedDates.Length);
					break;
				case ScheduleViewEnum.WorkWeekView:
				case ScheduleViewEnum.WeekView:
					date = _schedule.CurrentDate.AddDays(increment * 7);
					break;
				default:
					date = _schedule.CurrentDate;
					break;
			}
			if (date < _calendarInfo.FirstDate)
			{
				date = _calendarInfo.FirstDate;
			}
			else if (date.Date > _calendarInfo.LastDate)
			{
				date = _calendarInfo.LastDate;
			}
			GoToDate(date, false);
		}

		#endregion

		#region Virtual
		/// <summary>
		/// Called whenever FirstDate is set; the base does nothing, and overrides rebuild _days.
		/// </summary>
		protected internal virtual void FillDays() { }

		/// <summary>
		/// When the pointer is over a different grid, the appointment's group owner is switched to
		/// that grid's owner. The target grid's old pieces of the appointment are then removed so
		/// they can be rebuilt. Returns true whenever the grid under the point differs from the
		/// source, including when the point is over no grid.
		/// </summary>
		protected virtual bool UpdateAppointment(AppElement app, Point point, DateTime newStart) 
		{
			var a = app.Appointment;
			var gridFrom = app.GetParentOfType(typeof(BaseGrid)) as BaseGrid;
			var oldOwner = gridFrom != null ? gridFrom.Owner : null;
			var gridTo = GetSelectedGrid(point);
			//determine which row the element should be displayed
			if (gridTo != gridFrom)
			{
				if (gridTo != null)
				{
					a.SetOwner(gridTo.Owner, oldOwner, _schedule.GroupBy);
				}
			}
			//delete old appointments that can not be displayed
			if (gridFrom != gridTo && gridTo != null)
			{
				foreach (var a1 in gridTo[a])
				{
					gridTo.RemoveAppointmentElement(a1);
				}
			}
			return gridFrom != gridTo;
		}

		#endregion

		#region ** helpers
		/// <summary>
		/// Pieces never start before the first displayed day.
		/// </summary>
		protected virtual DateTime GetAppElementStart(Appointment appointment, DateTime proposedStart)
        {
			if (proposedStart < _days[0])
			{
				proposedStart = _days[0];
			}
			return proposedStart;
		}
		/// <summary>
		/// The base ignores the appointment and start and only clips to LastTime, so an appointment
		/// gets a single piece unless an override cuts it shorter.
		/// </summary>
		protected virtual DateTime GetAppElementEnd(Appointment appointment, DateTime start, DateTime proposedEnd)
        {
            var scheduleEnd = LastTime;
            if (proposedEnd > scheduleEnd)
            {
                return scheduleEnd;
            }
            return proposedEnd;
        }
        /// <summary>
        /// Creates pieces from start onward, each ending at GetAppElementEnd, in one grid or in
        /// all. The end == start clause gives zero-length appointments one piece. When a piece does
        /// not advance, start moves by a minute to end the loop. A zero-length 9:00 appointment
        /// gets a 9:00–9:00 piece, then start becomes 9:01 and the loop stops.
        /// </summary>
        private void AddAppointment(Appointment appointment, DateTime start, BaseGrid grid)
        {
            start = GetAppElementStart(appointment, start);
            var end = appointment.End;
            if (end > LastTime)
            {
                end = LastTime;
            }
            if (end >= start)
            {
                while (end > start || (appointment.Duration.TotalMinutes == 0 && end == start))
                {
                    var nextStart = GetAppElementEnd(appointment, start, appointment.End);
                    if (grid != null)
                    {
                        CreateAppElementInGrid(grid, appointment, start, nextStart);
                    }
                    else
                    {
                        foreach (var grd in Grids)
                        {
                            CreateAppElementInGrid(grd, appointment, start, nextStart);
                        }
                    }
                    start = nextStart == start ? start.AddMinutes(1) : nextStart;
                }
            }
            else
            {
                // An appointment ending before the clipped start gets no piece; the grids only
                // refresh their extras.
                foreach (var grd in Grids)
                {
                    grd.RefreshExtras();
                }
            }
        }
        private void CreateAppElementInGrid(BaseGrid grid, Appointment appointment, DateTime start, DateTime end)
        {
            // Only grids that belong to the appointment's group get a piece, and a null result is
            // not recorded.
            if (appointment.IsGroupMember(grid.Owner, _schedule.GroupBy))
            {
                var a = grid.CreateAppointmentElement(appointment, start, end);
                if (a != null)
                {
                    _appointments.Add(a);
                }
            }
        }
        /// <summary>
        /// Gives the focus to the selected group's grid; a view whose rebuild removed the grid holding the focus calls it,
        /// and so does the schedule's view for a new view that replaces one that held it.
        /// </summary>
        protected internal void FocusSelectedGrid()
        {
            // Stops at the first grid whose group is selected; with none selected, focus is left
            // unchanged.
            foreach (var grid in Grids)
            {
                if (grid.ScheduleGroup.IsSelected)
                {
                    grid.Focus();
                    break;
                }
            }
        }
        /// <summary>
        /// Clears measured sizes, elements and grids before a derived view rebuilds its layout.
        /// _appHeight takes the schedule's value, so a non-positive value is measured again. Every
        /// child except scroll bars is removed, going backward so removals do not shift indexes
        /// still to be visited.
        /// </summary>
        protected void ResetDefaultValues()
        {
            _appHeight = _schedule.AppointmentHeight;
            _rowHeight = 0;
            _dayHeaderHeight = 0;
            Clear();
            Grids.Clear();
            for (var i = Children.Count - 1; i >= 0; i--)
            {
                if (!(Children[i] is ScrollBarElement))
                {
                    Children.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// A time ruler found by hit test comes first. Otherwise the first grid whose slot under
        /// the point is a covered slot or a day title wins, and null means no usable element.
        /// </summary>
        private Element GetValidElement(Point location)
        {
            var element = HitTest(location);
            if (element is TimeRulerBase)
            {
                return element;
            }
            foreach (var grid in Grids)
            {
                element = grid.GetSlotAtPoint(location);
                if (element is CoveredElement || element is DayTitle)
                {
                    return element;
                }
            }
            return null;
        }
		/// <summary>
		/// When grouped, every grid's title row takes the tallest group title so all grids line up;
		/// when ungrouped the row height is 0. The appointment height is then measured if needed.
		/// </summary>
		protected void LayoutCommonParts(Graphics g)
		{
			var max = 0;
			if (_schedule.IsGrouped)
			{
				foreach (var grd in Grids)
				{
					var height = grd.LayoutTitle(g).Height;
					if (max < height)
					{
						max = height;
					}
				}
			}

			foreach (var grid in Grids)
			{
				grid.Rows[0].Height = max;
			}
			CountAppHeight(g);
		}

		/// <summary>
		/// Measures a sample string in the theme's appointment style and adds 5 px padding; a fixed
		/// height from the schedule is kept.
		/// </summary>
		protected void CountAppHeight(Graphics g)
		{
			if (_appHeight <= 0)
			{
				var elem2 = new TextElement(Theme.Appointment);
				var size = elem2.Measure(g, "12D");
				_appHeight = size.Height + 5;
			}
		}

		/// <summary>
		/// A single flag, not a counter, so any EndUpdate ends the update state even inside nested
		/// calls.
		/// </summary>
		protected void BeginUpdate()
        {
            _inUpdating = true;
        }
        protected void EndUpdate()
        {
            // Positioning is deferred to here so a bulk load positions appointments in every grid
            // once.
            _inUpdating = false;
            PositionAppointments();
        }
        internal bool IsInUpdate { get { return _inUpdating; } }
        private void PositionAppointments()
        {
            foreach (var grid in Grids)
            {
                grid.PositionAppointments();
            }
        }
        /// <summary>
        /// Clamps to the calendar's first date, then snaps to the first day of its week through the
        /// schedule's day collection.
        /// </summary>
        protected void AdjustFirstDate()
        {
            if (_firstDate < _calendarInfo.FirstDate)
            {
                _firstDate = _calendarInfo.FirstDate;
            }
            _firstDate = _scheduleDays.GetFirstWeekDay(_firstDate);
        }
        /// <summary>
        /// Ends any drag on the element, asks every grid to remove it, and repositions the
        /// remaining appointments.
        /// </summary>
        protected void RemoveAppointmentElement(AppElement el)
        {
            el.FinishDragging();
            foreach (var grid in Grids)
            {
                grid.RemoveAppointmentElement(el);
            }
            PositionAppointments();
        }
        /// <summary>
        /// Removes the element from the flat list that the indexers search, if it is present there.
        /// </summary>
        internal void CleanUpAppointmentElement(AppElement el)
        {
            if (_appointments.Contains(el))
            {
                _appointments.Remove(el);
            }
        }
        #endregion
    }
}

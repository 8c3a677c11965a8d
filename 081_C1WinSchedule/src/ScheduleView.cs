/*
 * Hosts one active schedule view at a time (day, work week, week, month or timeline) and passes
 * calls from the owning schedule control to it, doing nothing where no view exists yet.
 * InitializeView is the central path. It turns a requested date set into a normalized range,
 * infers the view type when none is given and clamps the range to the calendar's limits. It then
 * raises BeforeViewChange, which may cancel or replace the result, and finally reuses or replaces
 * the view and reports the selection. Schedule must be set first, since it caches the calendar
 * info and day collection that every view shares. Wheel and scrollbar input becomes positions the
 * view validates, followed by a first-date update.
 */
using System;
using System.Collections.Generic;
using C1.Framework;
using C1.Schedule;
using C1.Win.Schedule.UI;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Shared.Themes;

namespace C1.Win.Schedule
{
    internal partial class ScheduleView : XView
    {
        /// <summary>
        /// The schedule control that supplies calendar settings, theme, current date and events;
        /// InitializeView and RefreshUI read it directly, so it must be assigned through Schedule
        /// before they run.
        /// </summary>
        C1Schedule _owner;
        /// <summary>
        /// The single active view, null until InitializeView first runs; most forwarding members
        /// below skip their call while it is null.
        /// </summary>
        BaseView _view;

        /// <summary>
        /// A view without an explicit day list reports its FirstDate-to-LastDate range; otherwise
        /// its day collection is reported.
        /// </summary>
        internal void OnSelectionChanged()
        {
            if (_view == null)
                return;
            if (_view._days == null)
                _owner.OnSelectionChanged(new SelectionChangedEventArgs(_view.FirstDate, _view.LastDate));
            else
                _owner.OnSelectionChanged(new SelectionChangedEventArgs(_view._days));
        }
        /// <summary>
        /// Cached from the owner in the Schedule setter and handed to every view built here.
        /// </summary>
        CalendarInfo _info;
        DayCollection _days;
        /// <summary>
        /// The kind of view showing, which need not match the view's class: an Office2007-style
        /// week view is a DayView instance.
        /// </summary>
        ScheduleViewEnum _viewType;
        EditOptions _editOptions;

        private WeekViewStyleEnum _weekViewStyle;
        private TimeLineStyleEnum _timeLineStyle;

        internal ScheduleView()
        {
            this.ShowToolTips = true;

            // Defaults allow every edit operation and start as a day view, but no view object
            // exists until InitializeView runs.
            _editOptions = EditOptions.All;
            _weekViewStyle = WeekViewStyleEnum.Office2007;
            _viewType = ScheduleViewEnum.DayView;
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            // A reading-direction change forces a full data refresh rather than a partial one.
            RefreshUI(true);
        }

        internal UI.ScheduleTheme Theme
        {
            get { return _owner.Theme; }
            // The getter reads the owner's theme, while the setter only pushes the value to the
            // current view and refreshes the tooltip; the owner's theme is left as it was.
            set
            {
                if (_view != null)
                    _view.Theme = value;
                UpdateToolTip();
            }
        }

        internal C1Schedule Schedule
        {
            get { return _owner; }
            // Caches the owner's calendar info and the storage's day collection; the cast expects
            // DataStorage to be a C1ScheduleStorage.
            set
            {
                _owner = value;
                _info = _owner.CalendarInfo;
                _days = ((C1.Schedule.C1ScheduleStorage)_owner.DataStorage).Days;
            }
        }

        internal EditOptions EditOptions
        {
            get { return _editOptions; }
            set
            {
                if (_editOptions != value)
                {
                    _editOptions = value;
                }
            }
        }

        internal bool AllowDrag
        {
            get { return (_editOptions & EditOptions.AllowDrag) != 0; }
        }

        internal bool AllowKeyboardDrag
        {
            // Keyboard dragging needs both the AllowDrag and AllowKeyboardDrag flags; either flag
            // alone gives false.
            get { return AllowDrag && (_editOptions & EditOptions.AllowKeyboardDrag) != 0; }
        }

        internal CalendarInfo CalendarInfo
        {
            get { return _info; }
        }

        internal ScheduleViewEnum ViewType
        {
            get { return _viewType; }
            // Assigning the current type does nothing; a new type rebuilds with null dates, so
            // InitializeView derives them from the current date, or from a day view's days when
            // switching to the timeline.
            set
            {
                if (_viewType != value)
                    this.InitializeView(null, value, true);
            }
        }

        public WeekViewStyleEnum WeekViewStyle
        {
            get { return _weekViewStyle; }
            set
            {
                _weekViewStyle = value;
                if (ViewType == ScheduleViewEnum.WeekView)
                {
                    // Marking the type as DayView first steers InitializeView past its "already a
                    // week view" branch, which would only navigate, so a view of the class
                    // matching the new style is built.
                    _viewType = ScheduleViewEnum.DayView;
                    this.InitializeView(null, ScheduleViewEnum.WeekView, true);

                }
            }
        }

        public TimeLineStyleEnum TimeLineStyle
        {
            get { return _timeLineStyle; }
            set
            {
                // An existing timeline view is updated in place without a rebuild; other views
                // only store the value for the next TimeLineView created.
                _timeLineStyle = value;
                if (ViewType == ScheduleViewEnum.TimeLineView)
                {
                    var view = _view as UI.TimeLineView;
                    if (view != null)
                        view.ViewStyle = value;
                }
            }
        }



        internal bool IsSlotsView
        {
            get
            {
                return _view is C1.Win.Schedule.UI.SlotsView;
            }
        }

        internal bool IsNoView
        {
            get { return _view == null; }
        }

        internal bool ShowWorkTimeOnly
        {
            get { return _owner.ShowWorkTimeOnly; }
            // The getter reads the owner, but the setter only forwards to a day or timeline view;
            // with any other view, or none, the value is dropped here.
            set
            {
                UI.DayView dayView = _view as UI.DayView;
                if (dayView != null)
                {
                    dayView.ShowWorkTimeOnly = value;
                    return;
                }
                UI.TimeLineView tlView = _view as UI.TimeLineView;
                if (tlView != null)
                {
                    tlView.ShowWorkTimeOnly = value;
                    return;
                }
            }
        }

        internal bool ShowAllDayArea
        {
            get { return _owner.ShowAllDayArea; }
            // Only DayView instances take this, which includes work week and Office2007 week views
            // since they are built as DayView.
            set
            {
                UI.DayView dayView = _view as UI.DayView;
                if (dayView == null)
                    return;

                dayView.ShowAllDayArea = value;
            }
        }

        internal bool ShowWeekends
        {
            get { return _owner.ShowWeekends; }
            set
            {
                // Only a month view applies this; other views ignore the value.
                UI.MonthView monthView = _view as UI.MonthView;
                if (monthView != null)
                {
                    monthView.ShowWeekends = value;
                }
            }
        }

        internal WeekTabFormat WeekTabFormat
        {
            get { return _owner.WeekTabFormat; }
            set
            {
                UI.MonthView monthView = _view as UI.MonthView;
                if (monthView != null)
                {
                    monthView.WeekTabFormat = value;
                }
            }
        }

        ScrollBarElementStyles _scrollBarElementStyles = new ScrollBarElementStyles();
        internal ScrollBarElementStyles ScrollBarElementStyles
        {
            get { return _scrollBarElementStyles; }
            set
            {
                _scrollBarElementStyles = value;
            }
        }


        internal bool IsCurrentView(BaseView view)
        {
            return _view == view;
        }

        /// <summary>
        /// This and the following forwarding methods pass appointment and selection changes to the
        /// active view and do nothing while no view exists.
        /// </summary>
        internal void FinishDraggingAppointment(C1.Schedule.Appointment appointment)
        {
            if (_view != null)
                _view.FinishDraggingAppointment(appointment);
        }

        internal void EnterEditMode(C1.Schedule.Appointment app)
        {
            if (_view != null)
            {
                _view.EnterEditMode(app);
            }
        }

        internal void UpdateSelectedAppointments()
        {
            if (_view != null)
                _view.UpdateSelectedAppointments();
        }

        internal void UpdateGroups()
        {
            if (_view != null)
                _view.UpdateGroups();
        }

        internal void ClearSelectedSlots()
        {
            if (_view != null)
                _view.ClearSelectedSlots();
        }

        internal void ClearSelectedAppointments()
        {
            if (_view != null)
                _view.ClearSelectedAppointments();
        }

        internal void MoveSelectionToSlots(AppElement app, C1.Schedule.Appointment appointment)
        {
            if (_view != null)
                _view.MoveSelectionToSlots(app, appointment);
        }

        internal void RemoveAppointment(C1.Schedule.Appointment appointment)
        {
            if (_view != null)
                _view.RemoveAppointment(appointment);
        }

        internal void AddAppointment(C1.Schedule.Appointment appointment)
        {
            if (_view != null)
                _view.AddAppointment(appointment);
        }

        internal void RefreshAppointment(C1.Schedule.Appointment appointment)
        {
            if (_view != null)
                _view.RefreshAppointment(appointment);
        }

        /// <summary>
        /// Returns DateTime.MinValue when there is no view, otherwise the view's date at that
        /// point.
        /// </summary>
        internal DateTime GetDateTime(Point location)
        {
            if (_view == null)
                return DateTime.MinValue;
            return _view.GetDateTime(location);
        }

        /// <summary>
        /// The location is in screen coordinates: PointToClient and the view's GetLocation map it
        /// into view coordinates before the grid lookup; null comes back without a view or grid.
        /// </summary>
        internal C1.Schedule.BaseObject GetOwner(Point location)
        {
            if (_view != null)
            {
                var grid = _view.GetSelectedGrid(_view.GetLocation(PointToClient(location)));
                if (grid != null)
                    return grid.Owner;
            }
            return null;
        }

        internal BaseGrid GetSelectedGrid(Point location)
        {
            // Same lookup as GetOwner but returns the grid itself and expects a view to exist.
            return _view.GetSelectedGrid(_view.GetLocation(PointToClient(location)));
        }

        internal bool IsInView(C1.Framework.Element el)
        {
            // ScrollPosition.Y is zero or negative when scrolled (the scroll handlers store the
            // negated position), so offsetting by -Y moves the visible rectangle into content
            // coordinates; e.g. scrolled 120 pixels, Y is -120 and the rectangle shifts down 120
            // before the intersection test.
            var rect = this.ScrollableRectangle;
            rect.Offset(0, -this.ScrollPosition.Y);
            return el.GetBounds(_view).IntersectsWith(rect);
        }

        /// <summary>
        /// fireEvent false skips BeforeViewChange, so the change cannot be cancelled or altered by
        /// handlers.
        /// </summary>
        internal void InitializeView(DateTime[] dates, ScheduleViewEnum? viewType, bool fireEvent)
        {
            var ds = new List<DateTime>();
            if (dates != null)
                ds.AddRange(dates);
            // With no dates, a day view switching to the timeline keeps its days, a Days-style
            // timeline gets seven days from the current date, and everything else gets the current
            // date, so ds is never empty below.
            if (ds.Count == 0)
            {
                if (viewType == ScheduleViewEnum.TimeLineView && _view is DayView)
                {
                    foreach (DateTime date in (_view as DayView)._days)
                    {
                        ds.Add(date);
                    }
                }
                else if (viewType == ScheduleViewEnum.TimeLineView && _timeLineStyle == TimeLineStyleEnum.Days)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        ds.Add(_owner.CurrentDate.Date.AddDays(i));
                    }
                }
                else
                {
                    ds.Add(_owner.CurrentDate.Date);
                }
            }
            // Sorting lets the first and last elements serve as the range ends.
            ds.Sort();

            int count = ds.Count;
            DayOfWeek weekStart = _info.WeekStart;
            DateTime firstDate = _info.FirstDate;
            DateTime first = _days.GetFirstWeekDay(firstDate);
            DateTime lastDate = _info.LastTime;

            DateTime firstAppDate = ds[0];
            DateTime lastAppDate = ds[count - 1];
            // Inclusive span in days; it equals count only for consecutive dates without repeats,
            // e.g. Mon, Tue, Thu gives count 3 and diff 4.
            int diff = (count > 0) ? (ds[count - 1].Subtract(firstAppDate).Days + 1) : 1;

            // Order matters: Days-style timeline stays timeline; over 14 consecutive days is a
            // month; any timeline stays timeline; whole weeks from the week start are a week (7
            // days) or month (14, 21...); a consecutive run as long as the work-day list, all
            // working days, is a work week; anything else is a day view.
            if (!viewType.HasValue)
            {
                if (_viewType == ScheduleViewEnum.TimeLineView && _timeLineStyle==TimeLineStyleEnum.Days)
                {
                    viewType = ScheduleViewEnum.TimeLineView;
                }
                else if (count > 14 && diff == count)
                {
                    viewType = ScheduleViewEnum.MonthView;
                }
                else if (_viewType == ScheduleViewEnum.TimeLineView)
                {
                    viewType = ScheduleViewEnum.TimeLineView;
                }
                else if (firstAppDate.DayOfWeek == weekStart && count == diff && (diff % 7) == 0)
                {
                    if (diff == 7)
                    {
                        viewType = ScheduleViewEnum.WeekView;
                    }
                    else
                    {
                        viewType = ScheduleViewEnum.MonthView;
                    }
                }
                else
                {
                    viewType = ScheduleViewEnum.DayView;
                    if (count == diff && diff == _info.WorkDays.Count)
                    {
                        viewType = ScheduleViewEnum.WorkWeekView;
                        foreach (DateTime d in ds)
                        {
                            if (!_info.IsWorkingDay(d))
                            {
                                viewType = ScheduleViewEnum.DayView;
                                break;
                            }
                        }
                    }
                }
            }

            // Month and week views show whole weeks: the start moves back to its week start, a
            // single date in month view grows to 35 days, and the end extends to finish its week;
            // e.g. Wednesday to next Tuesday with a Sunday week start becomes Sunday to Saturday,
            // diff 10, restdiff 3, count 14.
            bool isMonthStyle = (viewType == ScheduleViewEnum.MonthView) || (viewType == ScheduleViewEnum.WeekView);
            if (isMonthStyle)
            {
                firstAppDate = _days.GetFirstWeekDay(firstAppDate);
                if (count == 1 && viewType == ScheduleViewEnum.MonthView)
                {
                    lastAppDate = firstAppDate.AddDays(34);
                }
                diff = (lastAppDate.Subtract(firstAppDate).Days + 1);
                int restdiff = diff % 7;
                if (restdiff > 0)
                {
                    lastAppDate = lastAppDate.AddDays(7 - restdiff);
                }
                count = ((lastAppDate - firstAppDate).Days + 1);
            }

            // Past the calendar's last date, month-style ranges end at the end of that date's week
            // (or the day before it when it falls on the week start) and keep their length; other
            // ranges shift back whole, since rngdiff is negative.
            if (lastAppDate > lastDate)
            {
                if (isMonthStyle)
                {
                    lastAppDate = (lastDate.DayOfWeek != weekStart) ? _days.GetFirstWeekDay(lastDate.AddDays(7)).AddDays(-1) : lastDate.AddDays(-1);
                    firstAppDate = lastAppDate.AddDays(-count + 1);
                }
                else
                {
                    int rngdiff = (lastDate - lastAppDate).Days;
                    firstAppDate = firstAppDate.AddDays(rngdiff);
                    lastAppDate = lastAppDate.AddDays(rngdiff);
                }
            }

            // Before the first date, month-style ranges start at the first date's week start and
            // keep their length if that still ends before the last date; others only move their
            // start, which can shorten them.
            if (firstAppDate < firstDate)
            {
                if (isMonthStyle)
                {
                    firstAppDate = first;
                    var tmpDate = firstAppDate.AddDays(count - 1);
                    if (tmpDate < lastDate)
                        lastAppDate = tmpDate;
                }
                else
                {
                    firstAppDate = firstDate;
                }
            }
            // With a single non-month date the end moves one day past it, which triggers the
            // rebuild below while still keeping only that date.
            if (firstAppDate >= lastAppDate)
            {
                lastAppDate = firstAppDate.AddDays(1);
            }

            // Month style lists every day from start to end; other styles shift each original date
            // by how far the start moved and drop those past the end, so gaps between chosen days
            // survive.
            if (ds.Count != count || ds[0] != firstAppDate || ds[count - 1] != lastAppDate)
            {
                List<DateTime> newDS = new List<DateTime>();
                if (isMonthStyle)
                {
                    while (firstAppDate <= lastAppDate)
                    {
                        newDS.Add(firstAppDate);
                        firstAppDate = firstAppDate.AddDays(1);
                    }
                }
                else
                {
                    int datediff = (firstAppDate - ds[0]).Days;
                    foreach (DateTime dt in ds)
                    {
                        DateTime d = dt.AddDays(datediff);
                        if (d <= lastAppDate)
                            newDS.Add(d);
                    }
                }
                ds = newDS;
            }
            dates = new DateTime[ds.Count];
            ds.CopyTo(dates, 0);

            // A cancel leaves the current view untouched; handlers may also replace Dates or
            // ViewType, and null or empty Dates fall back to the current date.
            var ea = new BeforeViewChangeEventArgs();
            ea.Dates = dates;
            ea.ViewType = viewType.Value;
            if (fireEvent)
            {
                _owner.OnBeforeViewChange(ea);
                if (ea.Cancel)
                    return;
            }

            if (ea.Dates == null || ea.Dates.Length == 0)
                ea.Dates = new DateTime[] { _owner.CurrentDate.Date };
            dates = ea.Dates;

            // A new view takes the focus from the view it replaces when that view held it; focus held
            // elsewhere (the bound calendar, after a click on a week) stays there.
            bool focused = Focused && _view != null && _view.ContainsFocus;
            // Each case either shows the new dates on a view of the matching kind or clears
            // Element, builds a new view and attaches it.
            switch (ea.ViewType)
            {
                case ScheduleViewEnum.DayView:
                    if (_view is UI.DayView)
                    {
                        _view.ShowDates(dates);
                    }
                    else
                    {
                        _viewType = ScheduleViewEnum.DayView;
                        this.Element = null;
                        _view = new UI.DayView(this, _days, dates);
                        this.Element = _view;
                    }
                    break;
                case ScheduleViewEnum.TimeLineView:
                    if (_view is UI.TimeLineView)
                    {
                        _view.ShowDates(dates);
                    }
                    else
                    {
                        _viewType = ScheduleViewEnum.TimeLineView;
                        this.Element = null;
                        _view = new UI.TimeLineView(this, _days, dates, TimeLineStyle);
                        this.Element = _view;
                    }
                    break;
                case ScheduleViewEnum.MonthView:
                    // When the dates are whole weeks from the week start, diff/7 is the week
                    // count, e.g. 35 dates give five weeks; otherwise the month view navigates to,
                    // or starts at, the first date.
                    diff = dates[dates.Length - 1].Subtract(dates[0]).Days + 1;
                    if (_viewType == ScheduleViewEnum.MonthView)
                    {
                        if (dates[0].DayOfWeek == weekStart && dates.Length == diff && (diff % 7) == 0)
                        {
                            _view.ShowDates(dates);
                        }
                        else
                        {
                            _view.GoToDate(dates[0], true);
                        }
                    }
                    else
                    {
                        this.Element = null;
                        _viewType = ScheduleViewEnum.MonthView;
                        if (dates[0].DayOfWeek == weekStart && dates.Length == diff && (diff % 7) == 0)
                        {
                            _view = new UI.MonthView(this, _days, dates[0], diff / 7);
                        }
                        else
                        {
                            _view = new UI.MonthView(this, _days, dates[0]);
                        }
                        this.Element = _view;
                    }
                    break;
                case ScheduleViewEnum.WeekView:
                    if (_viewType == ScheduleViewEnum.WeekView)
                    {
                        _view.GoToDate(dates[0], true);
                    }
                    else
                    {

                        this.Element = null;
                        _viewType = ScheduleViewEnum.WeekView;
                        // Office2003 uses the separate WeekView class; any other style shows a
                        // full-week DayView.
                        if (WeekViewStyle == WeekViewStyleEnum.Office2003)
                            _view = new UI.WeekView(this, _days, dates[0]);
                        else
                            _view = new UI.DayView(this, _days, dates[0], UI.DayView.ViewType.FullWeek);

                        this.Element = _view;
                    }
                    break;
                case ScheduleViewEnum.WorkWeekView:
                    if (_viewType == ScheduleViewEnum.WorkWeekView)
                    {
                        // If the first date is already among the owner's selected dates the work
                        // week only refreshes; otherwise it shows the new dates.
                        if (_owner._selectedDates.Contains(dates[0]))
                            _view.RefreshData(false);
                        else
                            _view.ShowDates(dates);
                    }
                    else
                    {
                        _viewType = ScheduleViewEnum.WorkWeekView;
                        this.Element = null;
                        _view = new UI.DayView(this, _days, dates[0], UI.DayView.ViewType.WorkWeek);
                        this.Element = _view;
                    }
                    break;
            }
            // Taken from the event args, so a handler's ViewType change is what gets recorded.
            _viewType = ea.ViewType;
            if (focused && !_view.ContainsFocus)
                _view.FocusSelectedGrid();
            this.OnSelectionChanged();
        }
        /// <summary>
        /// GoToDate and Navigate call the view directly and expect one to exist; GoToDate drops the
        /// time part.
        /// </summary>
        public void GoToDate(DateTime date)
        {
            _view.GoToDate(date.Date, true);
        }

        internal void Navigate(int increment)
        {
            _view.Navigate(increment);
        }

        internal void EnsureVisibleTime(TimeSpan time)
        {
            if (_view != null)
                _view.EnsureVisibleTime(time);
        }

        internal void ScrollAppointmentIntoView(C1.Schedule.Appointment app)
        {
            if (_view != null)
                _view.ScrollAppointmentIntoView(app);
        }

        /// <summary>
        /// Client size seen by the previous OnSizeChanged, so the view receives both old and new
        /// sizes.
        /// </summary>
        private System.Drawing.Size _oldSize = new System.Drawing.Size(0, 0);
        internal void RefreshData(bool full)
        {
            // Selection is reported after the refresh because RefreshUI may move the view's first
            // date.
            RefreshUI(full);
            this.OnSelectionChanged();
        }

        internal void ApplyScrollBarElementsStyles()
        {
            // Only a slots view applies the stored scroll bar styles.
            if (_view as UI.SlotsView is UI.SlotsView view)
            {
                view.ApplyScrollBarElementsStyles();
            }
        }

        public override void Refresh()
        {
            // Nothing is refreshed once the owner is disposing; otherwise a partial data refresh
            // precedes the base repaint.
            if (_owner.Disposing || _owner.IsDisposed)
                return;

            RefreshUI(false);

            base.Refresh();
        }

        private void RefreshUI(bool full)
        {
            if (_owner.Disposing || _owner.IsDisposed)
                return;

            // Tooltip style and the owner's cursor update even when no view exists.
            this.UpdateToolTipStyle();
            _owner.SetChildCursor(this);

            if (_view == null)
                return;

            // A first date outside the calendar's range is reset to the current date before the
            // data refresh.
            if (_view.FirstDate < _info.FirstDate || _view.FirstDate > _info.LastDate)
            {
                _view.FirstDate = _owner.CurrentDate.Date;
            }

            _view.RefreshData(full);
        }

        private void UpdateToolTipStyle()
        {
            this.InnerTooltip.BackgroundGradient = _owner.Theme.ToolTipBackgroundGradient;
            this.InnerTooltip.RoundedCorners = _owner.Theme.ToolTipRoundedCorners;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Element el = HitTest(e.Location);
            // Clicks that hit no element are ignored entirely.
            if (el == null)
                return;

            // The client point is converted to view coordinates before the grid is hit-tested.
            BaseGrid grid = _view.GetSelectedGrid(_view.GetLocation(e.Location));
            // The grid under the point has its group marked selected.
            if (grid != null)
                grid.ScheduleGroup.IsSelected = true;

            AppElement app = el as AppElement ?? (AppElement)el.GetParentOfType(typeof(AppElement));
            // A click away from any appointment clears the appointment selection in view and
            // owner, raising the change event with null only if something was selected.
            if (app == null && _view != null)
            {
                if (Schedule.SelectedAppointments.Count > 0)
                {
                    _view.ClearSelectedAppointments();
                    this.Schedule.SelectedAppointments.Clear();
                    this.Schedule.OnSelectedAppointmentsChanged(new SelectedAppointmentsChangedEventArgs(null));
                }
                return;
            }

            // Walks back through the clicked element's siblings to the nearest hyperlink marker; a
            // marker whose Start is false means the click is outside a link, otherwise
            // AppointmentLinkClicked is raised with the enclosing appointment text's appointment,
            // link and target.
            ElementList children = el.Parent.Children;
            for (int i = children.IndexOf(el); i >= 0; i--)
            {
                if (!(children[i] is C1.Framework.Html.HyperlinkElement hlink))
                    continue;

                if (!hlink.Start)
                    break;

                var text = (AppText)el.GetParentOfType(typeof(AppText));
                if (text == null)
                    break;

                var args = new AppointmentLinkClickedEventArgs(text.Appointment, e.Button, hlink.HRef, hlink.Target);
                this.Schedule.OnAppointmentLinkClicked(args);
                break;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            if (Element != null)
            {
                // Keeps the root element as wide as the client area; _oldSize is updated only
                // after the view has seen both sizes.
                Element.Width = base.ClientSize.Width;

                (Element as BaseView).OnSizeChanged(_oldSize, base.ClientSize);
            }
            _oldSize = base.ClientSize;
            base.OnSizeChanged(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Views that are not slots views scroll this control directly; slots views get the
            // base handling. The wheel is ignored while any mouse button is held.
            if (!(_view is UI.SlotsView))
            {
                if (MouseButtons != MouseButtons.None)
                    return;
                Point pt = this.ScrollPosition;
                bool horzScrolling = ScrollBars == ScrollBars.Horizontal || ScrollBars == ScrollBars.Both;
                // With a horizontal scrollbar present the position is read from the vertical
                // scrollbar; otherwise from ScrollPosition, whose Y is the negated position.
                int currentPos = horzScrolling ? GetScrollPos((int)Orientation.Vertical) : pt.Y * -1;
                int step = _view.GetScrollStep(e);
                // A non-negative delta scrolls up by one view-defined step; the view then clamps
                // the position, and an unchanged result ends the handler.
                if (e.Delta >= 0)
                    currentPos -= step;
                else
                    currentPos += step;
                currentPos = _view.GetValidPosition(currentPos);

                if (currentPos == GetScrollPos((int)Orientation.Vertical))
                    return;

                SetScrollPos((int)Orientation.Vertical, currentPos);

                pt.Y = horzScrolling ? -GetScrollPos((int)Orientation.Vertical) : -currentPos;

                this.ScrollPosition = pt;

                // The view recalculates its first visible date, then the owner also receives the
                // wheel event.
                _view.UpdateFirstDate();

                // proceed uncatched mouse wheel event
                _owner.child_MouseWheel(this, e);
            }
            else
                base.OnMouseWheel(e);
        }

        protected override void HandleScrollMessage(Message m)
        {
            int scrollType = 0;
            int step = 0;
            int bigStep = 0;
            // Only vertical scroll messages are handled, and page steps never fall below line
            // steps.
            if (m.Msg == (int)WM.VSCROLL)
            {
                scrollType = (int)Orientation.Vertical;
                step = _view.GetScrollStep(null);
                bigStep = _view.GetBigScrollStep();
                bigStep = bigStep < step ? step : bigStep;
            }
            else
                return;

            int currentPos = GetScrollPos(scrollType);

            // The low 16 bits of WParam carry the scroll request code.
            int code = (int)(m.WParam.ToInt64() & 0xFFFF);
            switch ((SB)code)
            {
                case SB.SB_TOP:
                    currentPos = 0;
                    break;
                case SB.SB_BOTTOM:
                    // Uses int.MaxValue and relies on GetValidPosition to clamp it to the real
                    // end.
                    currentPos = 0x7FFFFFFF;
                    break;
                case SB.SB_LINEDOWN:
                    currentPos += step;
                    break;
                case SB.SB_LINEUP:
                    currentPos -= step;
                    break;
                case SB.SB_PAGEDOWN:
                    currentPos += bigStep;
                    break;
                case SB.SB_PAGEUP:
                    currentPos -= bigStep;
                    break;
                case SB.SB_THUMBPOSITION:
                    currentPos = GetTrackPos(scrollType);
                    break;
                case SB.SB_THUMBTRACK:
                    currentPos = GetTrackPos(scrollType);
                    currentPos = _view.GetValidPosition(currentPos);
                    // While the thumb is dragged the view scrolls live only when ScrollTrack is
                    // set; otherwise the final position arrives with SB_THUMBPOSITION.
                    if (!this.ScrollTrack)
                        return;
                    break;
            }

            // Codes not listed leave the position unchanged and end here.
            if (currentPos == GetScrollPos(scrollType))
                return;

            currentPos = _view.GetValidPosition(currentPos);

            SetScrollPos(scrollType, currentPos);

            Point pt = this.ScrollPosition;
            // Stored negated, matching the wheel handler and IsInView.
            pt.Y = -GetScrollPos((int)Orientation.Vertical); ;
            this.ScrollPosition = pt;

            _view.UpdateFirstDate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // These keys act when the framework asks whether they are input keys, and returning
            // true keeps Tab from moving focus away; F2 edits only when exactly one appointment is
            // selected.
            switch (keyData)
            {
                case Keys.F2:
                    if (_owner.SelectedAppointments.Count == 1)
                    {
                        this.EnterEditMode(_owner.SelectedAppointments[0]);
                    }
                    return true;
                case Keys.Tab:
                    _owner.SelectAppointment(true);
                    return true;
                case Keys.Tab | Keys.Shift:
                    _owner.SelectAppointment(false);
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (GetDrgEvent(drgevent))
                base.OnDragOver(drgevent);

            // The owner hears of every drag-over, even when the data was rejected and the base
            // handler skipped.
            _owner.FireDragOver(this, drgevent);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            if (GetDrgEvent(drgevent))
                base.OnDragEnter(drgevent);
        }

        private bool GetDrgEvent(DragEventArgs drgevent)
        {
            // Valid data other than file drops also needs a date under the pointer (DragEventArgs
            // X and Y are screen coordinates). Copy wins over Move when both are allowed; valid
            // data allowing neither still returns true with no effect.
            drgevent.Effect = DragDropEffects.None;
            if (_owner.IsValidData(drgevent.Data))
            {
                if (!drgevent.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    Point pos = new Point(drgevent.X, drgevent.Y);
                    if (_owner.GetDateTimeAtPointInternal(pos) == DateTime.MinValue)
                    {
                        drgevent.Effect = DragDropEffects.None;
                        return false;
                    }
                }
                if ((drgevent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                {
                    drgevent.Effect = DragDropEffects.Copy;
                }
                else if ((drgevent.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                {
                    drgevent.Effect = DragDropEffects.Move;
                }
                return true;
            }
            return false;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The owner performs the drop before the base DragDrop event is raised.
            _owner.PerformDragDrop(drgevent);
            base.OnDragDrop(drgevent);
        }

        /// <summary>
        /// Gets or sets the coordinates of the upper-left corner of the view scroll region.
        /// </summary>
        public Point ViewScrollPosition
        {
            get
            {
                // Slots views keep a one-dimensional offset: a DayView scrolls vertically so it
                // maps to Y, other slots views map it to X.
                if (_view is UI.SlotsView view)
                {
                    if (view is UI.DayView)
                        return new Point(0, view.ScrollPosition);
                    else
                        return new Point(view.ScrollPosition, 0);
                }
                return base.ScrollPosition;
            }
            set
            {
                if (_view is UI.SlotsView slotsView)
                {
                    if (slotsView is UI.DayView)
                        slotsView.ScrollPosition = value.Y;
                    else
                        slotsView.ScrollPosition = value.X;
                }
                else
                {
                    // Other views scroll this control, and the view then recalculates its first
                    // visible date.
                    base.ScrollPosition = value;
                    _view.UpdateFirstDate();
                }
            }
        }

        /// <summary>
        /// Gets the size of the view.
        /// </summary>
        public Size ViewScrollSize
        {
            get
            {
                // Slots views report their own scroll size and rectangle; others use this
                // control's.
                if (_view is UI.SlotsView slotsView)
                {
                    return slotsView.ScrollSize;
                }
                return base.ScrollSize;
            }
        }

        /// <summary>
        /// Gets the scrollable rectangle of the view.
        /// </summary>
        public Rectangle ViewScrollableRectangle
        {
            get
            {
                if (_view is UI.SlotsView slotsView)
                {
                    return slotsView.ScrollableRectangle;
                }
                return base.ScrollableRectangle;
            }
        }
    }
}

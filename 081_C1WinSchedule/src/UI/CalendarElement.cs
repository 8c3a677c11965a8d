/*
 * Shows a grid of month elements and keeps the shared selection, anchor date and bolded dates that
 * those months draw from. Month elements sit in a sorted list keyed by the first day of each
 * month, so the first value is always the earliest month shown. Layout measures the months, works
 * out how many fit, and calls Update to add or drop months until that count is shown. Mouse and
 * wheel handlers go through Select, SelectWeek or the CurrentMonth setter, and all of these end in
 * OnSelectionChanged. That method trims the selection to the owner's maximum, scrolls the months
 * so the selection is visible, redraws each month and raises SelectionChanged. Update does nothing
 * until the owner reports it is initialized.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Win;
using C1.Framework.Schedule;
using C1.Framework;
using C1.Schedule;

namespace C1.Win.Schedule.UI
{
    internal class CalendarElement : BasePanel
    {
        /// <summary>
        /// The constructor puts a default theme in place of a null one; the Theme setter stores
        /// null as given and then skips restyling.
        /// </summary>
        CalendarTheme _theme;

        CalendarInfo _calendarInfo;
        /// <summary>
        /// Pixel gap between neighbouring months, both across and down; Layout also counts it when
        /// working out how many rows and columns fit.
        /// </summary>
        private static int CHILD_SPACING = 2;

        /// <summary>
        /// Always the first day of a month, so it matches the keys of _months. It is the first
        /// month shown once months exist.
        /// </summary>
        private DateTime _currMonth;

        C1Calendar _owner;

        /// <summary>
        /// Start point for Extend selections and the value SelectedDate returns. OnSelectionChanged
        /// resets it to the earliest selected day whenever the selection is not empty.
        /// </summary>
        internal DateTime _anchorDate;

        /// <summary>
        /// Selected days, kept sorted by OnSelectionChanged. SelectedDates hands out this very
        /// list, so callers can change it directly.
        /// </summary>
        internal List<DateTime> _selection;

        /// <summary>
        /// Filled only by the BoldedDates setter, which keeps it sorted and drops repeated dates.
        /// </summary>
        internal List<DateTime> _boldedDates;

        /// <summary>
        /// Requested number of months, clamped to 1..12 by Dimensions.
        /// </summary>
        int _dimensions;

        /// <summary>
        /// Number of months actually built: the smaller of _dimensions and the rows times columns
        /// that Layout found room for.
        /// </summary>
        int _realDimensions;

        /// <summary>
        /// Months per row, set by Layout; UpdateButtons uses it to find the last month of the top
        /// row.
        /// </summary>
        int _columns;

        bool _showButtons;

        bool _showHeader;

        bool _showWeekNumbers;

        /// <summary>
        /// Widest month from the last Layout. Every month is widened to it, and LayoutChildren
        /// steps by it.
        /// </summary>
        internal int _maxWidth;

        /// <summary>
        /// Tallest month from the last Layout, used as the row step in LayoutChildren.
        /// </summary>
        internal int _maxHeight;

        /// <summary>
        /// Months that Update moves the first month back by when it builds the months from an empty
        /// list; see Update.
        /// </summary>
        private int _currentMonthDisplayOffset;

        /// <summary>
        /// Sorted by month start, so Values[0] is the first month and Values[Count - 1] the last.
        /// </summary>
        private SortedList<DateTime, MonthElement> _months;

        /// <summary>
        /// Day under the last left press, or DateTime.MinValue when no press is pending. With Ctrl
        /// held, Toggle adds the whole range from this day.
        /// </summary>
        internal DateTime _lastPressedDay = DateTime.MinValue;

        /// <summary>
        /// True between a left press on a day and the release, focus loss or month change; while
        /// true, hovering over days extends the selection.
        /// </summary>
        internal bool _mouseDown;

        // RightToLeft specific
        private bool _rightToLeftLayout;

        /// <summary>
        /// Raised only from OnSelectionChanged, and only when its caller passes needEvent as true.
        /// </summary>
        internal event EventHandler<SelectionChangedEventArgs> SelectionChanged;
       
        internal CalendarElement(CalendarTheme theme, C1Calendar owner)
        {
            _owner = owner;
            _months = new SortedList<DateTime, MonthElement>();
            _dimensions = 1;
            _calendarInfo = new CalendarInfo();
            _realDimensions = 1;
            _columns = 1;
            _maxHeight = _maxWidth = 0;
            _currMonth = DateTime.Today;
            // Cuts today down to the first of its month so it can match the keys of _months.
            _currMonth = new DateTime(_currMonth.Year, _currMonth.Month, 1);
            _anchorDate = DateTime.Today;
            _selection = new List<DateTime>();
            _boldedDates = new List<DateTime>();
            _showButtons = true;
            _showWeekNumbers = true;
            _theme = theme;
            if (_theme == null)
            {
                _theme = new CalendarTheme();
            }
            // The same four styling steps appear in the Theme setter and in Refresh: clone the
            // theme's common style, then set padding 2 and centre both ways.
            this.Style = _theme.Common.Clone();
            this.Style.Padding = new C1.Framework.Thickness(2);
            this.Style.VerticalAlignment = Alignment.Center;
            this.Style.HorizontalAlignment = Alignment.Center;
            // Does nothing if the owner is not yet initialized; the months are then first built
            // later, when Layout or a setter calls Update again.
            Update();
        }

        /// <summary>
        /// Keeps the months that already exist and only adds or removes months to reach
        /// _realDimensions.
        /// </summary>
        void Update()
        {
	    	Update(false);   
        }

        /// <summary>
        /// Clears both navigation buttons on every month, then puts Prev on the first month and
        /// Next on the last month of the top row; right-to-left swaps the two sides.
        /// </summary>
        private void UpdateButtons()
        {
            foreach (MonthElement m in this._months.Values)
            {
                m.ShowPrev = false;
                m.ShowNext = false;
            }
            if (this.ShowButtons)
            {
                // Index of the last month in the top row. For example, with 3 columns and 6 months
                // it is 2; with 3 columns but only 2 months it is 1.
                int maxcolumns = _columns > _months.Count ? _months.Count - 1 : _columns-1;
                if (this.RightToLeft)
                {
                    _months.Values[maxcolumns].ShowPrev = true;
                    _months.Values[0].ShowNext = true;
                }
                else
                {
                    _months.Values[0].ShowPrev = true;
                    _months.Values[maxcolumns].ShowNext = true;
                }

            }
        }
        /// <summary>
        /// Brings the number of months to _realDimensions, resets the button and First/Last flags,
        /// scrolls to the selection and reports a display-range change.
        /// </summary>
        private void Update(bool rebuildMonths)
        {
            if (this._owner._initialized)
            {
                // Range kept from before the change, so that DisplayRangeChanged fires only when
                // the months shown really move.
                SelectionRange oldVisibleRange = null;
                if (_months.Count > 0)
                {
                    oldVisibleRange = GetDisplayRange(false);
                }
                // A full rebuild is also forced when the current month is no longer one of the
                // keys, since the remaining months would no longer follow on from it.
                if (rebuildMonths || (_months.Count > 0 && !_months.Keys.Contains(this.CurrentMonth)))
                {
                    this.Children.Clear();
                    _months.Clear();
                }
                // Removes months from the end, never the current month, until no more than
                // _realDimensions remain.
                for (int i = _months.Count - 1; i >= 0; --i)
                {
                    if (_months.Count <= this._realDimensions)
                        break;
                    if (_months.Keys[i] != this.CurrentMonth)
                    {
                        MonthElement month = this._months.Values[i];
                        this.Children.Remove(month);
                        this._months.RemoveAt(i);
                    }
                }
                // Adds months one after another, each the month after the last key, until
                // _realDimensions are shown.
                while (_months.Count < this._realDimensions)
                {
                    DateTime monthDate;
                    if (_months.Count == 0)
                    {
                        // Runs only when the first month is being created. For example, with the
                        // current month March and an offset of 1, the target month is April (4).
                        // If today's month number is lower than that, for example 3, the current
                        // month moves back to February. Only month numbers are compared, not
                        // years.
                        if (this._currentMonthDisplayOffset > 0)
                        {
                            if (DateTime.Today.Month < CurrentMonth.AddMonths(_currentMonthDisplayOffset).Month)
                            {
                                _currMonth = CurrentMonth.AddMonths(-_currentMonthDisplayOffset);
                            }
                        }
                        monthDate = this.CurrentMonth;
                    }
                    else
                    {
                        DateTime lastMonth = _months.Keys[this._months.Count - 1];
                        monthDate = lastMonth.AddMonths(1);
                    }
                    MonthElement el = new MonthElement(this, monthDate);
                    this.Children.Add(el);
                    this._months.Add(monthDate, el);
                    // New month elements are marked dirty so the next Layout measures them.
                    el.SetDirty();
                }

                this.UpdateButtons();

                // Clears First and Last on every month before setting them again, because months
                // may have been removed or added at either end.
                for (int i = 0; i <= _months.Count - 1; i++)
                {
                    _months.Values[i].First = false;
                    _months.Values[i].Last = false;
                }
                _months.Values[0].First = true;
                _months.Values[_months.Count-1].Last = true;

                // Scrolls to the selection and redraws the months without raising
                // SelectionChanged.
                OnSelectionChanged(false);
                SelectionRange newVisibleRange = GetDisplayRange(false);
                if (newVisibleRange != null && (oldVisibleRange == null || oldVisibleRange.Start != newVisibleRange.Start || oldVisibleRange.End != newVisibleRange.End))
                {
                    this._owner.OnDisplayRangeChanged(new DateRangeEventArgs(newVisibleRange.Start, newVisibleRange.End));
                }

                // Marks the panel dirty so it is laid out again.
                this.SetDirty(true);
            }
        }

        /// <summary>
        /// Gets the owner value.
        /// </summary>
        internal C1Calendar Owner
        {
            get { return this._owner; }
        }

        /// <summary>
        /// Gets or sets the CalendarInfo value.
        /// </summary>
        internal CalendarInfo CalendarInfo
        {
            get { return this._calendarInfo; }
            // Assigning null stores a new default CalendarInfo. Only a relayout is asked for; the
            // months are not rebuilt here.
            set
            {
                if (this._calendarInfo != value)
                {
                    this._calendarInfo = value ?? new CalendarInfo();
                    this.SetDirty();
                }
            }
        }

        /// <summary>
        /// Both bounds are inclusive, and the time part of the date takes part in the comparison.
        /// </summary>
        internal bool IsValidDate(DateTime date)
        {
            return date >= this._calendarInfo.FirstDate && date <= this._calendarInfo.LastDate;
        }

        /// <summary>
        /// Gets or sets the number of Dimensions value.
        /// </summary>
        internal int Dimensions
        {
            get { return _dimensions; }
            // Clamps the value; for example, 0 becomes 1 and 20 becomes 12. _realDimensions is
            // reset to the full value, and the next Layout may lower it again if there is not
            // enough room.
            set
            {
                if (value < 1) value = 1;
                else if (value > 12) value = 12;

                if (this._dimensions != value)
                {
                    _dimensions = value;
                    this._realDimensions = _dimensions;
                    Update();
                }
            }
        }

        internal CalendarTheme Theme
        {
            get { return _theme; }
            // A non-null theme restyles the panel and rebuilds every month; null is stored without
            // any restyling.
            set
            {
                _theme = value;
                if (_theme != null)
                {
                    this.Style = _theme.Common.Clone();
                    this.Style.Padding = new C1.Framework.Thickness(2);
                    this.Style.VerticalAlignment = Alignment.Center;
                    this.Style.HorizontalAlignment = Alignment.Center;
                    Update(true);
                }
            }
        }

        internal bool ShowWeekNumbers
        {
            get { return this._showWeekNumbers; }
            // Changing the flag rebuilds every month.
            set
            {
                if (this._showWeekNumbers != value)
                {
                    this._showWeekNumbers = value;
                    Update(true);
                }
            }
        }

        internal int CurrentMonthDisplayOffset
        {
            get { return this._currentMonthDisplayOffset; }
            // Only reruns the scroll-to-selection step, without an event. The offset itself is
            // used the next time Update builds the months from empty.
            set
            {
                if (this._currentMonthDisplayOffset != value)
                {
                    this._currentMonthDisplayOffset = value;
                    this.OnSelectionChanged(false);
                }
            }
        }

        internal bool RightToLeftLayout
        {
            get { return this._rightToLeftLayout; }
            set
            {
                if (this._rightToLeftLayout != value)
                {
                    this._rightToLeftLayout = value;
                    this.UpdateRightToLeft(this._owner.RightToLeft);
                }
            }
        }

        /// <summary>
        /// Mirrors the layout only when the owner's RightToLeft is Yes and RightToLeftLayout is
        /// set. The style flag is always updated, but the months are rebuilt only when the
        /// effective direction changes.
        /// </summary>
        internal void UpdateRightToLeft(RightToLeft value)
        {
            bool rightToLeft = value == System.Windows.Forms.RightToLeft.Yes && this._rightToLeftLayout;
            this.Style.RightToLeft = rightToLeft;
            if (rightToLeft != this.RightToLeft)
            {
                this.RightToLeft = rightToLeft;
                this.Update(true);
            }
        }

        internal DateTime CurrentMonth
        {
            get
            {
                return this._currMonth;
            }
            // Moves the months shown and, if the selection would fall out of view, shifts the
            // selection by a matching amount and raises SelectionChanged.
            set
            {
                DateTime oldCurrMonth = this._currMonth;
                // SetCurrentMonth clamps the value to the calendar range, relabels the months and
                // returns how many months they moved; zero means nothing changed.
                int monthsDelta = this.SetCurrentMonth(value);
                if (monthsDelta == 0)
                    return;
                bool selectionChanged = false;
                // With nothing selected, only the anchor moves, to the new first month, and no
                // event is raised.
                if (this._selection.Count == 0)
                {
                    this._anchorDate = this._currMonth;
                    return;
                }
                // WI 362921 (CustomView) Calendar control-SelectionChanged event not firing on Next, Prev button click if MoveSelectionWithMonth is set to true
                C1Schedule schedule = this.Owner.Schedule;
                // Chooses between moving the selection by whole months, keeping the day of the
                // month, and moving it by whole weeks, keeping the weekday. With a schedule, a
                // single day, or up to 14 days in a day or timeline view, moves by months. Without
                // a schedule, moves by weeks only when the selection is a whole number of weeks
                // starting on the week-start day.
                bool selectEntireMonths = _selection.Count == 1;
                DateTime oldSelectedDate = this._selection[0];
                if (schedule != null)
                {
                    if (this._selection.Count <= 14 && (schedule.ViewType == ScheduleViewEnum.DayView || schedule.ViewType == ScheduleViewEnum.TimeLineView))
                        selectEntireMonths = true;
                }
                else
                {
                    if (this._selection.Count % 7 == 0 && oldSelectedDate.DayOfWeek == this._calendarInfo.WeekStart)
                        selectEntireMonths = false;
                    else
                       selectEntireMonths = true;
                }

                // SetCurrentMonth has already rekeyed _months, so this is the first day of the new
                // first month, not the old one.
                DateTime oldShownDate = this._months.Keys[0];
                // When moving back, a selection that began before the old current month is treated
                // as if it began on that month's first day.
                if (monthsDelta < 0 && oldSelectedDate < oldCurrMonth) // next/prev button pressed
                    oldSelectedDate = oldCurrMonth;
                if (selectEntireMonths)
                {
                    // The selection moves only when its first day falls outside the new months. It
                    // is shifted by monthsDelta, clamped into the calendar range, and refilled as
                    // consecutive days. For example, a single day of 10 March with one month shown
                    // becomes 10 April after Next.
                    if (oldSelectedDate < oldShownDate || oldSelectedDate > _months.Keys[this._months.Count - 1].AddMonths(1).AddDays(-1))
                    {
                        oldSelectedDate = oldSelectedDate.AddMonths(monthsDelta);
                        if (oldSelectedDate < _calendarInfo.FirstDate)
                            oldSelectedDate = _calendarInfo.FirstDate;
                        if (oldSelectedDate > _calendarInfo.LastDate)
                            oldSelectedDate = _calendarInfo.LastDate;
                        this._anchorDate = oldSelectedDate;
                        for (int i = 0; i < this._selection.Count; ++i)
                            this._selection[i] = oldSelectedDate.AddDays(i);
                        selectionChanged = true;
                    }
                }
                else
                {
                    // A selection that already starts on the first shown day stays where it is.
                    if (oldSelectedDate == oldShownDate)
                        return;
                    // find day in first week of current month
                    int delta = 0;
                    if (oldSelectedDate < oldShownDate)
                    {
                        // Days from the first of the selected month to the new first month,
                        // rounded down to whole weeks. For example, a selection starting 2 March
                        // with April now shown: 31 days, rounded to 28, lands on 30 March. That is
                        // still March, so 7 more days are added, giving 35 and a new start of 6
                        // April.
                        delta = (oldShownDate - new DateTime(oldSelectedDate.Year, oldSelectedDate.Month, 1)).Days;
                        delta -= delta % 7;
                        DateTime newSelectedDate = oldSelectedDate.AddDays(delta);
                        if (newSelectedDate.Month == oldSelectedDate.Month)
                            delta += 7;    // skip one more week
                    }
                    else
                    {
                        // This branch uses the last selected day and acts only when it lies beyond
                        // the end of the last month shown.
                        DateTime selectedDate = this._selection[this._selection.Count - 1];
                        if (selectedDate > this._months.Keys[this._months.Count - 1].AddMonths(1).AddDays(-1))
                        {
                            selectedDate = (this._months.Count == 1) ? this._selection[0] : this._selection[this._selection.Count - 1];
                            DateTime monthEnd = _months.Keys[this._months.Count - 1].AddMonths(1).AddDays(-1);
                            DateTime wantTime = new DateTime(selectedDate.Year, selectedDate.Month, 1);
                            delta = (monthEnd - wantTime.AddMonths(1)).Days;
                            // delta is negative here, and C# remainders keep the sign of the
                            // dividend. For example, the end of February 2023 minus 1 April is
                            // -32; -32 % 7 is -4; -32 - (-4 + 7) = -35. From 5 March that lands on
                            // 29 January, which is not February (5 March moved back one month), so
                            // 7 days are added back, giving -28 and 5 February.
                            delta -= delta % 7 + 7;
                            DateTime newSelectedDate = oldSelectedDate.AddDays(delta);
                            int month = newSelectedDate.Month;
                            newSelectedDate = oldSelectedDate.AddMonths(monthsDelta);
                            if (month != newSelectedDate.Month)
                            {
                                delta += 7;    // skip one more week
                            }
                        }
                    }
                    // Shifts every selected day by the same number of days so the weekday pattern
                    // is kept; the anchor follows the first day.
                    for (int i = 0; i < this._selection.Count; ++i)
                        this._selection[i] = this._selection[i].AddDays(delta);
                    this._anchorDate = this._selection[0];
                    selectionChanged = true;
                }

                // Also scrolls and redraws; the event fires only if the selection was moved above.
                this.OnSelectionChanged(selectionChanged);
            }
        }

        /// <summary>
        /// Clamps the value so the last month shown does not pass LastDate and the first does not
        /// come before FirstDate. For example, with 3 months shown and LastDate 31 December 2030, a
        /// value of December 2030 becomes October 2030. Returns the months moved, or 0.
        /// </summary>
        private int SetCurrentMonth(DateTime value)
        {
            DateTime monthDate;
            if (value.AddMonths(_months.Count) > this._calendarInfo.LastDate)
            {
                value = new DateTime(_calendarInfo.LastDate.Year, _calendarInfo.LastDate.Month, 1).AddMonths(-_months.Count+1);
            }
            if (value < this._calendarInfo.FirstDate)
                value = this._calendarInfo.FirstDate;
            monthDate = new DateTime(value.Year, value.Month, 1);
            if (_currMonth != monthDate)
            {
                this._mouseDown = false;
                // Difference counted in months across years; for example, November 2024 to
                // February 2025 gives (2 - 11) + 12 = 3.
                int newMonth = (monthDate.Month - _currMonth.Month) + ((monthDate.Year - _currMonth.Year) * 12);
                _currMonth = monthDate;
                // Reuses the existing month elements, relabelling them in child order, instead of
                // creating new ones. Every child is expected to be a MonthElement.
                _months.Clear();
                for (int i = 0; i < this.Children.Count; i++)
                {
                    MonthElement month = (MonthElement)this.Children[i];
                    month.CurrentMonth = _currMonth.AddMonths(i);
                    _months.Add(month.CurrentMonth, month);

                }

                SelectionRange displayedRange = GetDisplayRange(false);
                if (displayedRange != null)
                {
                    _owner.OnDisplayRangeChanged(new DateRangeEventArgs(displayedRange.Start, displayedRange.End));
                }
                return newMonth;
            }
            return 0;
        }

        /// <summary>
        /// Gets or sets the SelectedDate value.
        /// </summary>
        internal DateTime SelectedDate
        {
            // Returns the anchor, which may differ from the first selected day.
            get { return this._anchorDate;}
            set 
            {
                // The anchor keeps the value's time part; the selection gets the date only.
                // Nothing else happens if that single day is already the whole selection.
                _anchorDate = value;
                if (_selection.Count != 1 || _selection[0] != value.Date)
                {
                    _selection.Clear();
                    _selection.Add(value.Date);
                    OnSelectionChanged(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedDates value.
        /// </summary>
        internal List<DateTime> SelectedDates
        {
            get { return this._selection; }
            // Sorts the caller's list in place. Null or empty clears the selection and reports a
            // change only if something was selected before.
            set 
            {
                bool selectionChanged = false;

                if (value == null || value.Count == 0)
                {
                    selectionChanged = _selection.Count > 0;
                    _selection.Clear();
                }
                else
                {
                    value.Sort();
                    // When the count differs, the selection is rebuilt from the sorted values,
                    // with repeated values kept only once; the time part is kept in this branch.
                    if (_selection.Count != value.Count)
                    {
                        // only selection count changed
                        selectionChanged = true;
                        _selection.Clear();
                        _selection.Add(value[0]);
                        for (int i = 1; i < value.Count; ++i)
                        {
                            if (_selection[_selection.Count - 1] != value[i])
                            {
                                _selection.Add(value[i]);
                            }
                        }
                    }
                    else
                    {
                        // all dates can be different
                        _selection.Sort();
                        // When the count is the same, positions are compared one by one using the
                        // date part only, and only differing entries are replaced.
                        for (int i = _selection.Count - 1; i >= 0; --i)
                        {
                            if (_selection[i] != value[i].Date)
                            {
                                _selection[i] = value[i].Date;
                                selectionChanged = true;
                            }
                        }
                    }
                }
                OnSelectionChanged(selectionChanged);
            }
        }

        internal List<DateTime> BoldedDates
        {
            get { return this._boldedDates; }
            // Sorts the caller's list in place, copies it with repeated values kept only once,
            // then redraws every month. Null or empty clears the bolded dates.
            set 
            {
                _boldedDates.Clear();
                if (value != null && value.Count > 0)
                {
                    value.Sort();
                    _boldedDates.Add(value[0]);
                    for (int i = 1; i < value.Count; ++i)
                    {
                        if (_boldedDates[_boldedDates.Count - 1] != value[i])
                        {
                            _boldedDates.Add(value[i]);
                        }
                    }
                }
                foreach (MonthElement m in _months.Values)
                {
                    m.UpdateCalendar();
                }
                this.Invalidate();
            }
        }

        internal bool ShowHeader
        {
            get { return this._showHeader; }
            // Applies the flag to the months present now. It is stored even when unchanged, with
            // no rebuild.
            set 
            {
                this._showHeader = value;
                foreach (MonthElement m in _months.Values)
                {
                    m.ShowHeader = value;
                }
            }
        }

        internal bool ShowButtons
        {
            get { return this._showButtons; }
            // Only moves the buttons; the months are not rebuilt.
            set
            {
                if (this._showButtons != value)
                {
                    this._showButtons = value;
                    this.UpdateButtons();
                }
            }
        }

        /// <summary>
        /// Returns null when there are no months. With visible false, the range is whole calendar
        /// months; for example, March to May gives 1 March to 31 May. With visible true, it runs
        /// from the first month's FirstDay to the last month's LastDay.
        /// </summary>
        internal SelectionRange GetDisplayRange(bool visible)
        {
            if (_months.Count == 0)
                return null;
            DateTime startDate = visible ? _months.Values[0].FirstDay : _months.Values[0].CurrentMonth;
            DateTime monthEnd;
            if (!visible)
                monthEnd = _months.Values[_months.Count - 1].CurrentMonth.AddMonths(1).AddDays(-1);
            else
                monthEnd = _months.Values[_months.Count - 1].LastDay;
            DateTime endDate = monthEnd;
            return new SelectionRange(startDate, endDate);
        }
        
        /// <summary>
        /// Restyles from the current theme, pulls an out-of-range current month back through the
        /// CurrentMonth setter so it is clamped, then rebuilds every month.
        /// </summary>
        internal void Refresh()
        {
            this.Style = _theme.Common.Clone();
            this.Style.Padding = new C1.Framework.Thickness(2);
            this.Style.VerticalAlignment = Alignment.Center;
            this.Style.HorizontalAlignment = Alignment.Center;
            if (_currMonth > _calendarInfo.LastDate || _currMonth < _calendarInfo.FirstDate)
                CurrentMonth = _currMonth;
            Update(true);
        }

        /// <summary>
        /// Central step after any selection change: sort, trim to MaxSelectionCount, scroll the
        /// months to the selection, set the anchor, redraw the months, and raise the event if
        /// asked.
        /// </summary>
        internal void OnSelectionChanged(bool needEvent)
        {
            _selection.Sort();
            int maxCount = Owner.MaxSelectionCount;

            if (_selection.Count > maxCount)
            {
                // Keeps the days nearest the anchor. For example, with 10 days and a maximum of 7:
                // if the first day is the anchor, days 7–9 are removed; otherwise days 0–2 are
                // removed.
                int index = _selection[0].Equals(_anchorDate) ? maxCount : 0;
                int count = _selection.Count - maxCount;

                _selection.RemoveRange(index, count);
            }
            // An empty selection scrolls toward today.
            DateTime minDate = _selection.Count == 0 ? DateTime.Today : _selection[0].Date;
            DateTime maxDate = _selection.Count == 0 ? DateTime.Today : _selection[_selection.Count - 1].Date;

            // Subtracting Day - 1 days gives the first of the month, matching the _months keys.
            DateTime minMonth = minDate.AddDays(1d - minDate.Day);
            DateTime maxMonth = maxDate.AddDays(1d - maxDate.Day);

            // Single-month case with a long selection, where the view may start one month later
            // than the first selected day.
            bool leftAlignment = (this._months.Count == 1 && _selection.Count > 14);
            if (!_months.Keys.Contains(minMonth))
            {
                // In that case, if the following month is shown and already contains a day element
                // for minDate, the view does not move.
                if (leftAlignment && _months.Keys.Contains(minMonth.AddMonths(1)))
                {
                    if (_months[minMonth.AddMonths(1)].GetDayElement(minDate) == null)
                        SetCurrentMonth(minMonth);
                }
                else
                {
                    // Scrolls with SetCurrentMonth, not the CurrentMonth setter, so the selection
                    // is not shifted again.
                    SetCurrentMonth(minMonth);
                }
            }
            else if (_months.Count == 1)
            {
                // With one month shown and a long selection, moves to the next month when the week
                // starting at minDate runs into that month.
                if (leftAlignment && minDate.AddDays(7).Month != minDate.Month)
                {
                    SetCurrentMonth(minMonth.AddMonths(1));
                }
            }
            else if (!_months.Keys.Contains(maxMonth))
            {
                // Makes the last selected month the last one shown; for example, with 3 months and
                // a selection ending in April, the view starts in February.
                SetCurrentMonth(maxMonth.AddMonths(1 - _months.Count));
            }
            if (_selection.Count > 0)
            {
                _anchorDate = minDate;
            }
            foreach (MonthElement m in _months.Values)
            {
                m.UpdateCalendar();
            }

            if (needEvent && this.SelectionChanged != null)
            {
                this.SelectionChanged(this, new SelectionChangedEventArgs(_selection));
            }
        }

        /// <summary>
        /// Days outside the calendar range are ignored, and a maximum of one day forces a plain
        /// Select.
        /// </summary>
        internal void Select(DateTime day, SelectionCommand cmd)
        {
            if (!this.IsValidDate(day))
                return;
            int maxCount = this.Owner.MaxSelectionCount;
            if (maxCount == 1)
                cmd = SelectionCommand.Select;
            if (cmd == SelectionCommand.Toggle)
            {
                // Toggle removes a selected day. Otherwise it adds either the single day or, while
                // a press is pending, every day between the pressed day and this one.
                if (this._selection.Contains(day))
                {
                    this._selection.Remove(day);
                }
                else
                {
                    if (this.Owner.Schedule != null)        // disble selection > 14 days for schedule when this._selection was too long, would be way too long to wait next layout 
                        maxCount = Math.Min(maxCount, 14);
                    if (this._selection.Count == maxCount)
                        return;
                    // wi 139578 (calendar control) there is a problem with the shortcut key
                    if (_lastPressedDay != DateTime.MinValue)
                    {
                        
                        DateTime start = _lastPressedDay < day ? _lastPressedDay : day;
                        DateTime end = _lastPressedDay < day ? day : _lastPressedDay;
                        // Adds the inclusive range in either direction and skips days already
                        // selected. The range may go over the limit; OnSelectionChanged trims it.
                        for (DateTime d = start; d <= end; d = d.AddDays(1d))
                        {
                            if (!this._selection.Contains(d))
                            {
                                this._selection.Add(d);
                            }
                        }
                    }
                    else
                    {
                        this._selection.Add(day);
                    }
                }
                this.OnSelectionChanged(true);
            }
            else if (cmd == SelectionCommand.Select)
            {
                this.SelectedDate = day;
                
            }
            else if (cmd == SelectionCommand.Extend)
            {
                // Extend runs from the anchor when it is earlier than day, otherwise from day. The
                // end stays at the current last selected day if that is later. For example, with
                // the anchor on the 5th, clicking the 9th selects the 5th to the 9th; with the
                // anchor on the 12th and a selection ending on the 12th, clicking the 9th selects
                // the 9th to the 12th.
                DateTime start = _anchorDate != DateTime.MinValue && _anchorDate < day ? _anchorDate : day;
                DateTime end = day;
                if (_selection.Count > 0 && end < _selection[_selection.Count - 1])
                    end = _selection[_selection.Count - 1];
                _selection.Clear();
                // Refills the range from its start, stopping at MaxSelectionCount days.
                for (DateTime d = start; d <= end; d = d.AddDays(1d))
                {
                    if (_selection.Count == maxCount)
                        break;
                    _selection.Add(d);
                }
                this.OnSelectionChanged(true);
            }
        }

        /// <summary>
        /// Same commands as Select, but day is taken as the first of seven days, and each command
        /// adds or removes day through day + 6.
        /// </summary>
        internal void SelectWeek(DateTime day, SelectionCommand cmd)
        {
            if (!this.IsValidDate(day))
                return;
            int maxCount = this.Owner.MaxSelectionCount;
            if (maxCount == 1)
                cmd = SelectionCommand.Select;
            if (cmd == SelectionCommand.Toggle)
            {
                // If day is selected, removes day and the six days after it.
                if (this._selection.Contains(day))
                {
                    for (int i = 0; i < 7; ++i)
                    {
                        _selection.Remove(day.AddDays(i));
                    }
                }
                else
                {
                    if (this.Owner.Schedule != null)        // disble selection > 14 days for schedule when this._selection was too long, would be way too long to wait next layout
                        maxCount = Math.Min(maxCount, 14);
                    // With a schedule, no more weeks are added once the selection reaches 14 days
                    // or the owner's maximum, whichever is lower.
                    if (_selection.Count >= maxCount)
                        return;
                    for (int i = 0; i < 7; ++i)
                    {
                        _selection.Add(day.AddDays(i));
                    }
                }
                this.OnSelectionChanged(true);
            }
            else if (cmd == SelectionCommand.Select)
            {
                _anchorDate = day;
                _selection.Clear();
                for (int i = 0; i < 7; ++i)
                {
                    _selection.Add(day.AddDays(i));
                }
                this.OnSelectionChanged(true);
            }
            else if (cmd == SelectionCommand.Extend)
            {
                DateTime start = _anchorDate != DateTime.MinValue && _anchorDate < day ? _anchorDate : day;
                // The range end is day + 6, so the clicked week is fully covered.
                DateTime end = day.AddDays(6);
                if (_selection.Count > 0 && end < _selection[_selection.Count - 1])
                    end = _selection[_selection.Count - 1];
                _selection.Clear();
                for (DateTime d = start; d <= end; d = d.AddDays(1d))
                {
                    if (_selection.Count == maxCount)
                        break;
                    _selection.Add(d);
                }
                this.OnSelectionChanged(true);
            }
        }

        /// <summary>
        /// Looks first in the month that owns the date, then in any month showing it. Returns null
        /// if no month shows it.
        /// </summary>
        internal CalendarDayElement GetDayElement(DateTime day)
        {
            DateTime dayMonthStart = new DateTime(day.Year, day.Month, 1);
            if (this._months.ContainsKey(dayMonthStart))
            {
                return this._months[dayMonthStart].GetDayElement(day);
            }
            foreach (MonthElement m in this._months.Values)
            {
                CalendarDayElement d = m.GetDayElement(day);
                if (d != null)
                    return d;
            }
            return null;
        }

        /// <summary>
        /// Day element for the anchor date, or null if it is not on screen.
        /// </summary>
        internal CalendarDayElement GetDayElement()
        {
            CalendarDayElement result = GetDayElement(this.SelectedDate);
            return result;
        }

        /// <summary>
        /// Places the months left to right in rows, wrapping when the next month would pass the
        /// content width. Right-to-left starts at the right edge and wraps when the next month
        /// would pass the left edge. Zero-width months do not move the pen.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            if (!IsDirty)
                return;
            Rectangle r = ContentBounds;
            Point p = r.Location;
            int k = 0;
            if (this.RightToLeft)
            {
                p.X += r.Width;
                int initX = p.X;

                foreach (Element e in Children)
                {
                    // k > 0 makes sure each row takes at least one month, even when a single month
                    // is wider than the space.
                    if (k > 0 && p.X - _maxWidth < r.X)
                    {
                        k = 0;
                        p.Y += _maxHeight + CHILD_SPACING;
                        p.X = initX;
                    }
                    e.Location = new Point(p.X - e.Width, p.Y);
                    k++;
                    if (e.Width > 0)
                        p.Offset(-_maxWidth - CHILD_SPACING, 0);
                }
            }
            else
            {
                foreach (Element e in Children)
                {
                    if (k > 0 && p.X + _maxWidth > r.Width)
                    {
                        k = 0;
                        p.Y += _maxHeight + CHILD_SPACING;
                        p.X = r.X;
                    }
                    e.Location = p;
                    k++;
                    if (e.Width > 0)
                        p.Offset(_maxWidth + CHILD_SPACING, 0);
                }
            }
        }

        /// <summary>
        /// Children sharing the same Top form one row, and each row is centred horizontally. A new
        /// row is detected when Top increases.
        /// </summary>
        protected override void AlignChildren(Graphics g)
        {
            if (!this.HasChildren)
                return;
            Rectangle r = ContentBounds;
            int startCidx = 0;
            int prevY = Children[startCidx].Top;
            int k;
            for (k = 0; k < Children.Count; ++k)
            {
                int newY = Children[k].Top;
                if (newY > prevY)
                {
                    AlignHorizontally(r, Alignment.Center, startCidx, k - startCidx);
                    startCidx = k;
                    prevY = newY;
                }
            }
            AlignHorizontally(r, Alignment.Center, startCidx, Children.Count - startCidx);
        }

        public override void Layout(Graphics g)
        {
            // Measures the months, works out how many fit, and loops a second time if Update
            // changed the number of months, so the new ones get measured too.
            _maxWidth = _maxHeight = 0;
            int baseColumns = _columns;
            for (int i=0; i<2; ++i)
            {
                Rectangle r;
                foreach (Element e in Children)
                {
                    if (e.IsDirty)
                        e.Layout(g);
                    _maxHeight = Math.Max(_maxHeight, e.Height);
                    _maxWidth = Math.Max(_maxWidth, e.Width);
                }
                r = base.ContentBounds;
                if (r.Width > 0 && r.Height > 0 && _maxHeight > 0 && _maxWidth > 0)
                {
                    // Rows and columns that fit, counting one gap less than the number of months.
                    // For example, a width of 500 with months 160 wide gives (500 + 2) / (160 + 2)
                    // = 3 columns.
                    int newRows = Math.Max(1, (r.Height + CHILD_SPACING) / (_maxHeight + CHILD_SPACING));
                    _columns = Math.Max(1, (r.Width + CHILD_SPACING) / (_maxWidth + CHILD_SPACING));
                    int newRealDim = Math.Min(newRows * _columns, _dimensions);
                    if (newRealDim != _realDimensions)
                    {
                        this._realDimensions = newRealDim;
                        // Columns are capped at the month count, so UpdateButtons picks a month
                        // that exists.
                        this._columns = this._columns > this._realDimensions ? this._realDimensions : this._columns;
                        this.Update();
                    }
                    else
                    {
                        // The count is unchanged; if only the columns changed, the buttons move to
                        // the new end of the top row.
                        if (baseColumns == _columns)
                            break;
                        else
                        {
                            this.UpdateButtons();
                            break;
                        }
                    }
                }
            }
            foreach (Element e in Children)
            {
                // All months get the widest width, so columns line up; dirty months are then laid
                // out at that width.
                e.Width = _maxWidth;
            }
            foreach (Element e in Children)
            {
                if (e.IsDirty)
                    e.Layout(g);
            }
            base.Layout(g);
        }

        /// <summary>
        /// A drag with the left button held extends the selection to the hovered day; with Ctrl it
        /// toggles instead, using the pressed day as a range start.
        /// </summary>
        internal void MouseEnterHover(CalendarDayElement day)
        {
            if (_mouseDown && (Control.MouseButtons & MouseButtons.Left) != 0)
            {
                SelectionCommand cmd = SelectionCommand.Extend;
                if ((Control.ModifierKeys & Keys.Control) != 0)
                {
                    cmd = SelectionCommand.Toggle;
                }
                this.Select(day.Day, cmd);
            }
        }
        /// <summary>
        /// Records the press for dragging and for Ctrl ranges. Shift is checked last, so Shift+Ctrl
        /// gives Extend.
        /// </summary>
        internal void MouseDown(CalendarDayElement day)
        {
            if ((Control.MouseButtons & MouseButtons.Left) == 0) 
                return;
            this._mouseDown = true;  
            this._lastPressedDay = day.Day;     // wi 139578 (calendar control) there is a problem with the shortcut key
            SelectionCommand cmd = SelectionCommand.Select;
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                cmd = SelectionCommand.Toggle;
            }
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                cmd = SelectionCommand.Extend;
            }
            this.Select(day.Day, cmd);
        }

        /// <summary>
        /// Ends any drag and clears the pending press; OnLostFocus and OnMouseUp do the same.
        /// </summary>
        internal void MouseUp()        // wi 139578 (calendar control) there is a problem with the shortcut key
        {
            this._mouseDown = false;
            this._lastPressedDay = DateTime.MinValue;

        }
        public override void OnLostFocus(EventArgs e)       // wi 139578 (calendar control) there is a problem with the shortcut key
        {
            this._mouseDown = false;
            this._lastPressedDay = DateTime.MinValue;
            base.OnLostFocus(e);
        }
        public override void OnMouseUp(MouseEventArgs e)
        {
            this._mouseDown = false;
            this._lastPressedDay = DateTime.MinValue;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// A wheel turn toward the user (negative Delta) moves forward, and away moves back. Ctrl
        /// alone steps a year; anything else steps one month. The move goes through the
        /// CurrentMonth setter, so the selection may move with it.
        /// </summary>
        internal void HandleMouseWheel(MouseEventArgs e)
        {
            DateTime value;
            if (Control.ModifierKeys == Keys.Control)
            {
                value = CurrentMonth.AddYears(e.Delta < 0 ? 1 : -1);
            }
            else
            {
                value = CurrentMonth.AddMonths(e.Delta < 0 ? 1 : -1);
            }
            CurrentMonth = value;
        }
    }
}

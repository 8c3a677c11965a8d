/*
 * Backs the working-time dialog: it keeps an editable list of calendars, with the default calendar
 * at index 0 followed by clones of the custom calendars read from a WorkingTimeState. Selecting a
 * calendar selects its first work week and first exception. Those selections drive the move-button
 * states, the two WorkingTimeEditor instances the view attaches, and the preview texts that
 * UpdataCalendarTab builds for SelectedDate. Edits change only the list's calendars until
 * ExcuteApplyCommand validates every calendar, copies the default calendar and the custom clones
 * into the pending state, and runs ChangeWorkingTimeCommand with a snapshot of the view taken at
 * that point.
 */
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace BELVIVAN.GanttView
{
    internal class WorkingTimeDialogViewModel : GanttViewDialogViewModel
    {
        #region Event
        /// <summary>
        /// Each command below is created in the constructor before the first selection is made,
        /// because the SelectedWorkWeek and SelectedCalendarException setters write the move
        /// commands' CanExecute flags.
        /// </summary>
        private GanttViewCommand moveCalendarExceptionUp;
        public GanttViewCommand MoveCalendarExceptionUpCommand
        {
            get { return moveCalendarExceptionUp; }
        }

        private GanttViewCommand moveCalendarExceptionDown;
        public GanttViewCommand MoveCalendarExceptionDownCommand
        {
            get { return moveCalendarExceptionDown; }
        }

        private GanttViewCommand addCalendarException;
        public GanttViewCommand AddCalendarExceptionCommand
        {
            get { return addCalendarException; }
        }

        private GanttViewCommand removeCalendarException;
        public GanttViewCommand RemoveCalendarExceptionCommand
        {
            get { return removeCalendarException; }
        }

        private GanttViewCommand moveWorkWeekUp;
        public GanttViewCommand MoveWorkWeekUpCommand
        {
            get { return moveWorkWeekUp; }
        }

        private GanttViewCommand moveWorkWeekDown;
        public GanttViewCommand MoveWorkWeekDownCommand
        {
            get { return moveWorkWeekDown; }
        }

        private GanttViewCommand addWorkWeek;
        public GanttViewCommand AddWorkWeekCommand
        {
            get { return addWorkWeek; }
        }

        private GanttViewCommand removeWorkWeek;
        public GanttViewCommand RemoveWorkWeekCommand
        {
            get { return removeWorkWeek; }
        }

        private GanttViewCommand showNewCalendar;
        public GanttViewCommand ShowNewCalendarDialogCommand
        {
            get { return showNewCalendar; }
        }

        private GanttViewCommand showManagerCalendar;
        public GanttViewCommand ShowManagerCalendarDialogCommand
        {
            get { return showManagerCalendar; }
        }

        private GanttViewCommand showRecurrence;
        public GanttViewCommand ShowRecurrenceDialogCommand
        {
            get { return showRecurrence; }
        }
        #endregion

        #region ViewModel
        /// <summary>
        /// Pending state built from the view at construction. UpdataCalendars clones its custom
        /// calendars, the new-calendar and manage dialogs edit its CustomCalendars, and
        /// ExcuteApplyCommand refills it and passes it on as the new state.
        /// </summary>
        private WorkingTimeState _nextState;

        /// <summary>
        /// False only for the DefaultCalendar entry, which sits at index 0 of Calendars.
        /// </summary>
        public bool IsNotDefault
        {
            get { return !(this._selectedCalendar is DefaultCalendar); }
        }

        /// <summary>
        /// When true, UpdataCalendarTab previews the default calendar's first exception instead of
        /// the selected calendar's selected exception.
        /// </summary>
        public bool HonorDefaultExceptions
        {
            get { return _selectedCalendar.HonorDefaultExceptions; }
            set
            {
                _selectedCalendar.HonorDefaultExceptions = value;
                RaisePropertyChanged("HonorDefaultExceptions");
            }
        }

        /// <summary>
        /// The localized caption gets a trailing asterisk when Util.ShouldSerializeObject reports
        /// the selected exception's recurrence pattern as worth serializing, e.g. "Recurrence
        /// Pattern..." becomes "Recurrence Pattern...*". With no selected exception the plain
        /// caption is returned.
        /// </summary>
        public string RecurrencePatternButtonContent
        {
            get
            {
                string defaultResult = C1Localizer.GetString("BELVIVAN.GanttView", "Common", "Button_RecurrencePattern", "Recurrence Pattern...");
                if (this._selectedCalendarException == null)
                    return defaultResult;
                if (!Util.ShouldSerializeObject(this._selectedCalendarException.RecurrencePattern))
                    return defaultResult;
                return defaultResult + "*";
            }
        }

        private DateTime _selectedDate;
        /// <summary>
        /// The preview texts are rebuilt before the change is raised, so bindings that react to
        /// SelectedDate already see the matching Header, Footer and intervals.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                _selectedDate = value;
                UpdataCalendarTab();
                RaisePropertyChanged("SelectedDate");
            }
        }

        private int tabSelectIndex;
        /// <summary>
        /// Raises only on a real change. The validation helpers set 1 for the work-week tab and 2
        /// for the exception tab to bring the failing entry into view.
        /// </summary>
        public int TabSelectedIndex
        {
            get { return tabSelectIndex; }
            set
            {
                if (tabSelectIndex != value)
                {
                    tabSelectIndex = value;
                    RaisePropertyChanged("TabSelectedIndex");
                }
            }
        }
        
        /// <summary>
        /// Header, Footer and the five Interval strings are preview texts written by
        /// UpdataCalendarTab. An interval is null when the day is nonworking or that interval is
        /// empty.
        /// </summary>
        private string _header;
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                RaisePropertyChanged("Header");
            }
        }

        private string _footer;
        public string Footer
        {
            get { return _footer; }
            set
            {
                _footer = value;
                RaisePropertyChanged("Footer");
            }
        }

        private string _intervalOne;
        public string IntervalOne
        {
            get { return _intervalOne; }
            set
            {
                _intervalOne = value;
                RaisePropertyChanged("IntervalOne");
            }
        }

        private string _intervalTwo;
        public string IntervalTwo
        {
            get { return _intervalTwo; }
            set
            {
                _intervalTwo = value;
                RaisePropertyChanged("IntervalTwo");
            }
        }

        private string _intervalThree;
        public string IntervalThree
        {
            get { return _intervalThree; }
            set
            {
                _intervalThree = value;
                RaisePropertyChanged("IntervalThree");
            }
        }

        private string _intervalFour;
        public string IntervalFour
        {
            get { return _intervalFour; }
            set
            {
                _intervalFour = value;
                RaisePropertyChanged("IntervalFour");
            }
        }

        private string _intervalFive;
        public string IntervalFive
        {
            get { return _intervalFive; }
            set
            {
                _intervalFive = value;
                RaisePropertyChanged("IntervalFive");
            }
        }

        private CustomCalendar _selectedCalendar;
        /// <summary>
        /// A null value is stored, but the rest is skipped and nothing is raised. A non-null
        /// calendar selects its first work week and first exception, or null when a list is empty.
        /// Those setters recompute the move-command states before the lists and flags are
        /// re-announced.
        /// </summary>
        public CustomCalendar SelectedCalendar
        {
            get { return _selectedCalendar; }
            set
            {
                _selectedCalendar = value;
                if (_selectedCalendar != null)
                {
                    this.SelectedWorkWeek = _selectedCalendar.WorkWeeks.Count > 0 ? _selectedCalendar.WorkWeeks[0] : null;
                    this.SelectedCalendarException = _selectedCalendar.CalendarExceptions.Count > 0 ? _selectedCalendar.CalendarExceptions[0] : null;
                    RaisePropertyChanged("CurrentWorkWeeks");
                    RaisePropertyChanged("CurrentCalendarExceptions");
                    RaisePropertyChanged("SelectedCalendar");
                    RaisePropertyChanged("IsNotDefault");
                    RaisePropertyChanged("HonorDefaultExceptions");
                }
            }
        }

        /// <summary>
        /// Index 0 always holds the default calendar, because UpdataCalendars re-adds it first each
        /// time it rebuilds the list.
        /// </summary>
        private ObservableCollection<CustomCalendar> _calendars;
        public ObservableCollection<CustomCalendar> Calendars
        {
            get { return _calendars; }
        }

        private WorkingTimeEditor _dayWorkTimesEditor;
        /// <summary>
        /// Write-only hook for the view's day editor. The editor is loaded with the current day's
        /// times at once, and later day changes and validation reuse it.
        /// </summary>
        public WorkingTimeEditor DayWorkTimesEditor
        {
            set
            {
                _dayWorkTimesEditor = value;
                _dayWorkTimesEditor.WorkingTimes = _currentDayWorkTimes;
            }
        }

        private WorkingTimeEditor _calendarExceptionEditor;
        /// <summary>
        /// Write-only hook for the exception editor. It is loaded with the selected exception now
        /// and again whenever the selection changes.
        /// </summary>
        public WorkingTimeEditor CalendarExceptionEditor
        {
            set
            {
                _calendarExceptionEditor = value;
                _calendarExceptionEditor.WorkingTimes = _selectedCalendarException;
            }
        }

        private int _currentDayWorkingTimesIndex;
        /// <summary>
        /// Read by SetDefaultDayWorkingTimes to tell weekdays from weekend days. It must be set
        /// before CurrentDayWorkingTimes, because that setter applies defaults using whatever index
        /// is stored.
        /// </summary>
        public int CurrentDayWorkingTimesIndex
        {
            set { _currentDayWorkingTimesIndex = value; }
        }

        private WorkWeek _selectedWorkWeek;
        /// <summary>
        /// The setter expects a selected work week. After renaming, the week is removed and
        /// reinserted at the same index so the collection reports a change and lists redraw the new
        /// name. It is then reselected, which restores the selection and the button states.
        /// </summary>
        public string CurrentWorkWeekName
        {
            get
            {
                return _selectedWorkWeek == null ? (string)null : _selectedWorkWeek.Name;
            }
            set
            {
                int index = CurrentWorkWeeks.IndexOf(_selectedWorkWeek);
                _selectedWorkWeek.Name = value;
                WorkWeek oldWorkWeek = _selectedWorkWeek;
                this.CurrentWorkWeeks.Remove(_selectedWorkWeek);
                this.CurrentWorkWeeks.Insert(index, oldWorkWeek);
                SelectedWorkWeek = oldWorkWeek;
            }
        }
        /// <summary>
        /// Requires a selected calendar. It raises DayWorkingTimeItemsSource, and rereading that
        /// source resets the day editor to the new week's Sunday.
        /// </summary>
        public WorkWeek SelectedWorkWeek
        {
            get { return _selectedWorkWeek; }
            set
            {
                _selectedWorkWeek = value;
                // IndexOf gives -1 for null or a foreign week. For example, with 3 weeks, index 0
                // disables Up and enables Down, and index 2 enables Up and disables Down. With 0
                // weeks and null, both are off because -1 is not below -1.
                int index = this._selectedCalendar.WorkWeeks.IndexOf(value);
                this.moveWorkWeekUp.CanExecute = index > 0;
                this.moveWorkWeekDown.CanExecute = index < this.CurrentWorkWeeks.Count - 1;
                RaisePropertyChanged("SelectedWorkWeek");
                RaisePropertyChanged("CurrentWorkWeekName");
                RaisePropertyChanged("WorkWeekFinishDate");
                RaisePropertyChanged("WorkWeekStartDate");
                RaisePropertyChanged("DayWorkingTimeItemsSource");
            }
        }

        public DateTime WorkWeekStartDate
        {
            get { return _selectedWorkWeek == null ? DateTime.Today : _selectedWorkWeek.StartDate; }
            set
            {
                // Keeps start no later than finish: setting start to the 10th when finish is the
                // 5th moves finish to the 10th too. A selected work week is required.
                if (value > _selectedWorkWeek.FinishDate)
                {
                    _selectedWorkWeek.FinishDate = value;
                    RaisePropertyChanged("WorkWeekFinishDate");
                }
                _selectedWorkWeek.StartDate = value;
                RaisePropertyChanged("WorkWeekStartDate");
            }
        }

        public DateTime WorkWeekFinishDate
        {
            get { return _selectedWorkWeek == null ? DateTime.Today : _selectedWorkWeek.FinishDate; }
            set
            {
                // Mirror of the start setter: a finish earlier than the start pulls the start back
                // to the same date.
                if (value < _selectedWorkWeek.StartDate)
                {
                    _selectedWorkWeek.StartDate = value;
                    RaisePropertyChanged("WorkWeekStartDate");
                }
                _selectedWorkWeek.FinishDate = value;
                RaisePropertyChanged("WorkWeekFinishDate");
            }
        }
        /// <summary>
        /// UseDefaultWorkingTimes, NonworkingWeekTimes and SpecificWeekTimes present the current
        /// day's DayTimesKind as three exclusive flags. Each setter does not read the assigned
        /// value; any write selects its own kind and re-announces the other two. This setter also
        /// reapplies the default times for the current day.
        /// </summary>
        public bool UseDefaultWorkingTimes
        {
            get
            {
                return _currentDayWorkTimes == null ? false : _currentDayWorkTimes.DayTimesKind.Equals(DayTimesKind.UseDefaultTimes);
            }
            set
            {
                _currentDayWorkTimes.DayTimesKind = DayTimesKind.UseDefaultTimes;
                SetDefaultDayWorkingTimes();
                RaisePropertyChanged("NonworkingWeekTimes");
                RaisePropertyChanged("SpecificWeekTimes");
            }
        }

        public bool NonworkingWeekTimes
        {
            get
            {
                return _currentDayWorkTimes == null ? false : _currentDayWorkTimes.DayTimesKind.Equals(DayTimesKind.NonworkingTime);
            }
            set
            {
                _currentDayWorkTimes.DayTimesKind = DayTimesKind.NonworkingTime;
                RaisePropertyChanged("SpecificWeekTimes");
                RaisePropertyChanged("UseDefaultWorkingTimes");
            }
        }

        public bool SpecificWeekTimes
        {
            get
            {
                return _currentDayWorkTimes == null ? false : _currentDayWorkTimes.DayTimesKind.Equals(DayTimesKind.SpecificTimes);
            }
            set
            {
                _currentDayWorkTimes.DayTimesKind = DayTimesKind.SpecificTimes;
                RaisePropertyChanged("NonworkingWeekTimes");
                RaisePropertyChanged("UseDefaultWorkingTimes");
            }

        }

        DayWorkingTimes _currentDayWorkTimes;
        /// <summary>
        /// Applies default times first when the kind is UseDefaultTimes, then pushes the day into
        /// the editor if one is attached, so the editor never shows stale intervals.
        /// </summary>
        public DayWorkingTimes CurrentDayWorkingTimes
        {
            get { return _currentDayWorkTimes; }
            set
            {
                _currentDayWorkTimes = value;
                SetDefaultDayWorkingTimes();
                if (_dayWorkTimesEditor != null)
                {
                    _dayWorkTimesEditor.WorkingTimes = _currentDayWorkTimes;
                }
                RaisePropertyChanged("CurrentDayWorkingTimes");
                RaisePropertyChanged("UseDefaultWorkingTimes");
                RaisePropertyChanged("NonworkingWeekTimes");
                RaisePropertyChanged("SpecificWeekTimes");
            }
        }
        /// <summary>
        /// This is the selected calendar's own collection, not a copy, so every edit through it
        /// changes that calendar directly. For custom calendars, that calendar is a clone made by
        /// UpdataCalendars.
        /// </summary>
        public WorkWeekCollection CurrentWorkWeeks
        {
            get { return this._selectedCalendar.WorkWeeks; }
        }

        /// <summary>
        /// Each read rebuilds the seven-day list and, as a side effect, resets the current day to
        /// Sunday of the selected week.
        /// </summary>
        public List<GanttViewEnumItem> DayWorkingTimeItemsSource
        {
            get { return GetCurrentDayWorkingTimes(); }
        }
        /// <summary>
        /// IsLimitedByNumber and IsLimitedByDate share one LimitedBy value: true selects its own
        /// mode and false selects the other mode. Both read false when no exception is selected,
        /// and both setters need a selected exception.
        /// </summary>
        public bool IsLimitedByNumber
        {
            get
            {
                if (_selectedCalendarException == null)
                    return false;
                return _selectedCalendarException.LimitedBy.Equals(ExceptionLimitedBy.NumberOfOccurrences);
            }
            set
            {
                _selectedCalendarException.LimitedBy = value ? ExceptionLimitedBy.NumberOfOccurrences : ExceptionLimitedBy.FinishDate;
                RaisePropertyChanged("IsLimitedByDate");
            }
        }

        public bool IsLimitedByDate
        {
            get
            {
                if (_selectedCalendarException == null)
                    return false;
                return _selectedCalendarException.LimitedBy.Equals(ExceptionLimitedBy.FinishDate);
            }
            set
            {
                _selectedCalendarException.LimitedBy = value ? ExceptionLimitedBy.FinishDate : ExceptionLimitedBy.NumberOfOccurrences;
                RaisePropertyChanged("IsLimitedByNumber");
            }
        }

        /// <summary>
        /// IsWorkDay and IsNonWorking are complementary views of the exception's Workday flag. Each
        /// setter raises the other property so paired controls stay in sync.
        /// </summary>
        public bool IsWorkDay
        {
            get
            {
                if (_selectedCalendarException == null)
                    return false;
                return _selectedCalendarException.Workday;
            }
            set
            {
                _selectedCalendarException.Workday = value;
                RaisePropertyChanged("IsNonWorking");
            }
        }
        public bool IsNonWorking
        {
            get
            {
                if (_selectedCalendarException == null)
                    return false;
                return !_selectedCalendarException.Workday;
            }
            set
            {
                _selectedCalendarException.Workday = !value;
                RaisePropertyChanged("IsWorkDay");
            }
        }

        private CalendarException _selectedCalendarException;
        /// <summary>
        /// Same remove-and-reinsert refresh as CurrentWorkWeekName, applied to the selected
        /// calendar's exceptions.
        /// </summary>
        public string CurrentCalendarExceptionName
        {
            get
            {
                return _selectedCalendarException == null ? (string)null : _selectedCalendarException.Name;
            }
            set
            {
                int index = CurrentCalendarExceptions.IndexOf(_selectedCalendarException);
                _selectedCalendarException.Name = value;
                var oldException = _selectedCalendarException;
                this.CurrentCalendarExceptions.Remove(_selectedCalendarException);
                this.CurrentCalendarExceptions.Insert(index, oldException);
                this.SelectedCalendarException = oldException;
            }
        }

        /// <summary>
        /// Requires a selected calendar. It updates the move-command states with the same index
        /// rule as SelectedWorkWeek, then points the exception editor at the new selection before
        /// notifying every dependent property.
        /// </summary>
        public CalendarException SelectedCalendarException
        {
            get { return _selectedCalendarException; }
            set
            {
                _selectedCalendarException = value;
                int index = this._selectedCalendar.CalendarExceptions.IndexOf(value);
                this.moveCalendarExceptionUp.CanExecute = index > 0;
                this.moveCalendarExceptionDown.CanExecute = index < this.CurrentCalendarExceptions.Count - 1;
                if (_calendarExceptionEditor != null)
                {
                    _calendarExceptionEditor.WorkingTimes = _selectedCalendarException;
                }
                RaisePropertyChanged("CurrentCalendarExceptionName");
                RaisePropertyChanged("IsLimitedByNumber");
                RaisePropertyChanged("IsLimitedByDate");
                RaisePropertyChanged("IsNonWorking");
                RaisePropertyChanged("IsWorkDay");
                RaisePropertyChanged("RecurrencePatternButtonContent");
                RaisePropertyChanged("SelectedCalendarException");
                RaisePropertyChanged("ExceptionStartDate");
            }
        }

        public DateTime ExceptionStartDate
        {
            get
            {
                return _selectedCalendarException == null ? DateTime.Today : _selectedCalendarException.StartDate;
            }
            set
            {
                // Keeps the exception's start no later than its finish by moving the finish
                // forward when needed.
                if (value > _selectedCalendarException.FinishDate)
                {
                    _selectedCalendarException.FinishDate = value;
                    RaisePropertyChanged("ExceptionFinishDate");
                }
                _selectedCalendarException.StartDate = value;
                RaisePropertyChanged("ExceptionStartDate");
            }
        }

        public DateTime ExceptionFinishDate
        {
            get
            {
                return _selectedCalendarException == null ? DateTime.Today : _selectedCalendarException.FinishDate;
            }
            set
            {
                // A finish before the start drags the start back to the same date.
                if (value < _selectedCalendarException.StartDate)
                {
                    _selectedCalendarException.StartDate = value;
                    RaisePropertyChanged("ExceptionStartDate");
                }
                _selectedCalendarException.FinishDate = value;
                RaisePropertyChanged("ExceptionFinishDate");
            }
        }

        public CalendarExceptionCollection CurrentCalendarExceptions
        {
            get { return this._selectedCalendar.CalendarExceptions; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The order matters here. Commands exist before UpdataCalendars triggers the selection
        /// setters, and the calendar list exists before SelectedDate runs UpdataCalendarTab, which
        /// reads _calendars[0] and the selected calendar.
        /// </summary>
        public WorkingTimeDialogViewModel(RenvaLin ganttView, DateTime minDate, DateTime maxDate)
            : base(ganttView)
        {
            this.tabSelectIndex = 0;
            moveWorkWeekUp = new GanttViewCommand(ExcuteMoveWorkWeekUpCommand);
            moveWorkWeekDown = new GanttViewCommand(ExcuteMoveWorkWeekDownCommand);
            addWorkWeek = new GanttViewCommand(ExcuteAddWorkWeekCommand);
            removeWorkWeek = new GanttViewCommand(ExcuteRemoveWorkWeekCommand);
            moveCalendarExceptionUp = new GanttViewCommand(ExcuteMoveCalendarExceptionUpCommand);
            moveCalendarExceptionDown = new GanttViewCommand(ExcuteMoveCalendarExcepitonDownCommand);
            addCalendarException = new GanttViewCommand(ExcuteAddCalendarExceptionCommand);
            removeCalendarException = new GanttViewCommand(ExcuteRemoveCalendarExceptionCommand);
            showNewCalendar = new GanttViewCommand(this.ExcuteShowNewCalendarDialog);
            showManagerCalendar = new GanttViewCommand(this.ExcuteShowManagerCalendarDialog);
            showRecurrence = new GanttViewCommand(this.ExcuteShowRecurrenceDialog);
            _nextState = new WorkingTimeState(ganttView);
            _calendars = new ObservableCollection<CustomCalendar>();
            UpdataCalendars();
            // Today is preselected only inside [minDate, maxDate]. Any other today, including one
            // before minDate, falls back to maxDate.
            if (DateTime.Today <= maxDate && DateTime.Today >= minDate)
            {
                SelectedDate = DateTime.Today;
            }
            else
            {
                SelectedDate = maxDate;
            }
        }
        #endregion

        #region Optional function
        /// <summary>
        /// Rebuilds Calendars from the pending state. An existing default calendar is kept at index
        /// 0, otherwise a new one is built from the view. Each custom calendar is then added as a
        /// clone, so dialog edits stay off the pending state until apply.
        /// </summary>
        internal void UpdataCalendars()
        {
            CustomCalendar calendar = _calendars.Count > 0 ? _calendars[0] : new DefaultCalendar(this.view);
            if (_calendars.Count > 0)
                _calendars.Clear();
            _calendars.Add(calendar);
            foreach (CustomCalendar item in (Collection<CustomCalendar>)_nextState.CustomCalendars)
            {
                _calendars.Add((CustomCalendar)((ICloneable)item).Clone());
            }
            // Selects the last entry: the last custom calendar when there is one, otherwise the
            // default calendar.
            SelectedCalendar = _calendars[_calendars.Count - 1];
            // Manage is only offered when at least one custom calendar follows the default one.
            this.showManagerCalendar.CanExecute = _calendars.Count > 1;
        }
        /// <summary>
        /// Fills the preview for SelectedDate. An exception covering the date wins over the work
        /// week. With no work week selected, only the calendar name and date are shown.
        /// </summary>
        private void UpdataCalendarTab()
        {
            DefaultCalendar defaultCalendar = _calendars[0] as DefaultCalendar;
            CalendarException defaultException = defaultCalendar.CalendarExceptions.Count > 0 ? defaultCalendar.CalendarExceptions[0] : null;
            // The default calendar's exception is taken only when the selected calendar honors
            // default exceptions. Only its first exception is considered.
            CalendarException exception = this._selectedCalendar.HonorDefaultExceptions ? defaultException : _selectedCalendarException;

            if (exception != null)
            {
                bool isExceptionDate = true;
                // The range includes both ends. For a date-limited exception it runs from
                // StartDate to FinishDate. For an occurrence-limited one it runs to StartDate plus
                // NumberOfOccurrences days: start on the 1st with 3 occurrences covers the 1st
                // through the 4th. The comparisons use the full DateTime values, time parts
                // included.
                if (exception.LimitedBy.Equals(ExceptionLimitedBy.FinishDate))
                    isExceptionDate = _selectedDate >= exception.StartDate && _selectedDate <= exception.FinishDate;
                else
                    isExceptionDate = _selectedDate >= exception.StartDate && _selectedDate <= exception.StartDate.AddDays(exception.NumberOfOccurrences);
                if (isExceptionDate)
                {
                    Footer = string.Format(C1Localizer.GetString("BELVIVAN.GanttView", "WorkingTimeDialog", "Text_CalendarExceptionFormat", "'{0}' calendar, '{1}' exception."), _selectedCalendar.Name, exception.Name);
                    Header = exception.Workday ? string.Format(C1Localizer.GetString("BELVIVAN.GanttView", "WorkingTimeDialog", "Text_WorkingTimesFor", "Working times for {0}:"), _selectedDate.ToLongDateString()) : string.Format(C1Localizer.GetString("WorkingTimeDialog", "Text_NonworkingTimesHeader", "{0:D} is nonworking."), _selectedDate.ToLongDateString());
                    // Each interval shows as "From-To" in short time format. It is null when the
                    // exception is nonworking or that interval is Empty.
                    IntervalOne = exception.Workday ? exception.Interval_1.Empty ? null : exception.Interval_1.From.ToShortTimeString() + "-" + exception.Interval_1.To.ToShortTimeString() : null;
                    IntervalTwo = exception.Workday ? exception.Interval_2.Empty ? null : exception.Interval_2.From.ToShortTimeString() + "-" + exception.Interval_2.To.ToShortTimeString() : null;
                    IntervalThree = exception.Workday ? exception.Interval_3.Empty ? null : exception.Interval_3.From.ToShortTimeString() + "-" + exception.Interval_3.To.ToShortTimeString() : null;
                    IntervalFour = exception.Workday ? exception.Interval_4.Empty ? null : exception.Interval_4.From.ToShortTimeString() + "-" + exception.Interval_4.To.ToShortTimeString() : null;
                    IntervalFive = exception.Workday ? exception.Interval_5.Empty ? null : exception.Interval_5.From.ToShortTimeString() + "-" + exception.Interval_5.To.ToShortTimeString() : null;
                    return;
                }
            }
            if (_selectedWorkWeek != null)
            {
                // The DayOfWeek value is used as an index with Sunday as 0, both for the work
                // week's day times and for the weekday flag.
                var dayWorkingTimes = Util.GetDayWorkingTimes(_selectedWorkWeek, (int)_selectedDate.DayOfWeek);
                var weekDaysState = Util.DayIndexToWeekDays((int)_selectedDate.DayOfWeek);
                bool isWorking = true;
                switch (dayWorkingTimes.DayTimesKind)
                {
                    case DayTimesKind.NonworkingTime:
                        isWorking = false;
                        break;
                    case DayTimesKind.UseDefaultTimes:
                        // A default-times day counts as nonworking when its weekday flag is fully
                        // contained in the view's DefaultDaysOff mask.
                        isWorking = !((view.DefaultDaysOff & weekDaysState) == weekDaysState);
                        break;
                    case DayTimesKind.SpecificTimes:
                        isWorking = dayWorkingTimes.IsWorkingTime();
                        break;
                }
                Footer = string.Format(C1Localizer.GetString("BELVIVAN.GanttView", "WorkingTimeDialog", "Text_CalendarWorkWeekFormat", "'{0}' calendar, '{1}' work week."), _selectedCalendar.Name, _selectedWorkWeek.Name);
                Header = isWorking ? string.Format(C1Localizer.GetString("BELVIVAN.GanttView", "WorkingTimeDialog", "Text_WorkingTimesFor", "Working times for {0}:"), _selectedDate.ToLongDateString()) : string.Format(C1Localizer.GetString("WorkingTimeDialog", "Text_NonworkingTimesHeader", "{0:D} is nonworking."), _selectedDate.ToLongDateString());
                IntervalOne = isWorking ? dayWorkingTimes.Interval_1.Empty ? null : dayWorkingTimes.Interval_1.From.ToShortTimeString() + "-" + dayWorkingTimes.Interval_1.To.ToShortTimeString() : null;
                IntervalTwo = isWorking ? dayWorkingTimes.Interval_2.Empty ? null : dayWorkingTimes.Interval_2.From.ToShortTimeString() + "-" + dayWorkingTimes.Interval_2.To.ToShortTimeString() : null;
                IntervalThree = isWorking ? dayWorkingTimes.Interval_3.Empty ? null : dayWorkingTimes.Interval_3.From.ToShortTimeString() + "-" + dayWorkingTimes.Interval_3.To.ToShortTimeString() : null;
                IntervalFour = isWorking ? dayWorkingTimes.Interval_4.Empty ? null : dayWorkingTimes.Interval_4.From.ToShortTimeString() + "-" + dayWorkingTimes.Interval_4.To.ToShortTimeString() : null;
                IntervalFive = isWorking ? dayWorkingTimes.Interval_5.Empty ? null : dayWorkingTimes.Interval_5.From.ToShortTimeString() + "-" + dayWorkingTimes.Interval_5.To.ToShortTimeString() : null;
                return;
            }
            // Reached only when no exception covers the date and no work week is selected.
            this.Footer = _selectedCalendar.Name;
            Header = _selectedDate.ToLongDateString();
            IntervalOne = IntervalTwo = IntervalThree = IntervalFour = IntervalFive = null;
        }
        /// <summary>
        /// Maps a DayOfWeek onto the matching day of the given week. Any value outside the seven
        /// named days yields null.
        /// </summary>
        private DayWorkingTimes GetDayWorkingTimes(WorkWeek workWeek, DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Sunday: return workWeek.SundayTimes;
                case DayOfWeek.Monday: return workWeek.MondayTimes;
                case DayOfWeek.Tuesday: return workWeek.TuesdayTimes;
                case DayOfWeek.Wednesday: return workWeek.WednesdayTimes;
                case DayOfWeek.Thursday: return workWeek.ThursdayTimes;
                case DayOfWeek.Friday: return workWeek.FridayTimes;
                case DayOfWeek.Saturday: return workWeek.SaturdayTimes;
                default: return null;
            }
        }
        /// <summary>
        /// Only acts on a day set to UseDefaultTimes. Indexes 1 to 5 are Monday to Friday in the
        /// Sunday-first item list, and they receive the view's default working times. Any other
        /// index, such as Sunday 0 or Saturday 6, gets each interval's end set to 23:59:59.
        /// </summary>
        private void SetDefaultDayWorkingTimes()
        {
            if (_currentDayWorkTimes != null)
            {
                if (_currentDayWorkTimes.DayTimesKind.Equals(DayTimesKind.UseDefaultTimes))
                {
                    if (_currentDayWorkingTimesIndex > 0 && _currentDayWorkingTimesIndex < 6)
                    {
                        this.view.DefaultWorkingTimes.CopyTo(_currentDayWorkTimes);
                    }
                    else
                    {
                        _currentDayWorkTimes.Interval_1.To = new DateTime(0001, 1, 1, 23, 59, 59);
                        _currentDayWorkTimes.Interval_2.To = new DateTime(0001, 1, 1, 23, 59, 59);
                        _currentDayWorkTimes.Interval_3.To = new DateTime(0001, 1, 1, 23, 59, 59);
                        _currentDayWorkTimes.Interval_4.To = new DateTime(0001, 1, 1, 23, 59, 59);
                        _currentDayWorkTimes.Interval_5.To = new DateTime(0001, 1, 1, 23, 59, 59);
                    }
                }
            }
        }
        /// <summary>
        /// Gives a new exception the same 23:59:59 interval ends that weekend defaults use.
        /// </summary>
        private void SetDefaultCalendarException(CalendarException calendarException)
        {
            calendarException.Interval_1.To = new DateTime(0001, 1, 1, 23, 59, 59);
            calendarException.Interval_2.To = new DateTime(0001, 1, 1, 23, 59, 59);
            calendarException.Interval_3.To = new DateTime(0001, 1, 1, 23, 59, 59);
            calendarException.Interval_4.To = new DateTime(0001, 1, 1, 23, 59, 59);
            calendarException.Interval_5.To = new DateTime(0001, 1, 1, 23, 59, 59);
        }
        /// <summary>
        /// Builds the day list in Sunday-to-Saturday order with localized names. Each item's Value
        /// is the week's own DayWorkingTimes object.
        /// </summary>
        private List<GanttViewEnumItem> GetCurrentDayWorkingTimes()
        {
            List<GanttViewEnumItem> items = new List<GanttViewEnumItem>();

            if (_selectedWorkWeek != null)
            {
                items.Add(new GanttViewEnumItem() { Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Sunday", "Sunday"), Value = _selectedWorkWeek.SundayTimes });
                items.Add(new GanttViewEnumItem() { Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Monday", "Monday"), Value = _selectedWorkWeek.MondayTimes });
                items.Add(new GanttViewEnumItem() { Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Tuesday", "Tuesday"), Value = _selectedWorkWeek.TuesdayTimes });
                items.Add(new GanttViewEnumItem() { Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Wednesday", "Wednesday"), Value = _selectedWorkWeek.WednesdayTimes });
                items.Add(new GanttViewEnumItem() { Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Thursday", "Thursday"), Value = _selectedWorkWeek.ThursdayTimes });
                items.Add(new GanttViewEnumItem() { Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Friday", "Friday"), Value = _selectedWorkWeek.FridayTimes });
                items.Add(new GanttViewEnumItem() { Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "WeekDays_Saturday", "Saturday"), Value = _selectedWorkWeek.SaturdayTimes });
            }
            // The index is reset before the day is assigned, so SetDefaultDayWorkingTimes treats
            // the Sunday entry as index 0. Without a work week, the current day becomes null.
            _currentDayWorkingTimesIndex = 0;
            CurrentDayWorkingTimes = _selectedWorkWeek != null ? items[0].Value as DayWorkingTimes : null;
            return items;
        }
        /// <summary>
        /// Checks one day through the attached day editor, so DayWorkTimesEditor must have been
        /// set. On success the editor is left holding the checked day.
        /// </summary>
        private bool ValidationDayWorkingTimes(CustomCalendar calendar, WorkWeek workWeek, DayWorkingTimes dayWorkingTimes)
        {
            _dayWorkTimesEditor.WorkingTimes = dayWorkingTimes;
            if (!_dayWorkTimesEditor.CheckWorkingTimes())
            {
                // Navigates to the failing entry: tab, calendar, week, then day. The day is
                // assigned last because selecting the week lets the item source reset the current
                // day to Sunday.
                TabSelectedIndex = 1;
                SelectedCalendar = calendar;
                SelectedWorkWeek = workWeek;
                CurrentDayWorkingTimes = dayWorkingTimes;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks one exception through the exception editor. On failure it switches to tab 2 and
        /// selects the calendar and then the exception.
        /// </summary>
        private bool ValidationCalendarException(CustomCalendar calendar, CalendarException calendarException)
        {
            _calendarExceptionEditor.WorkingTimes = calendarException;
            if (!_calendarExceptionEditor.CheckWorkingTimes())
            {
                TabSelectedIndex = 2;
                SelectedCalendar = calendar;
                SelectedCalendarException = calendarException;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Walks every calendar, default first. Within each calendar it checks the work weeks in
        /// list order, then the exceptions. It stops at the first failure, so the dialog shows the
        /// earliest invalid entry. Empty lists pass.
        /// </summary>
        private bool ValidationNextState()
        {
            foreach (CustomCalendar calendar in _calendars)
            {
                foreach (WorkWeek workWeek in calendar.WorkWeeks)
                {
                    bool result = true;
                    // Only days with SpecificTimes carry user intervals. Default and nonworking
                    // days are skipped, in Sunday-to-Saturday order.
                    if (workWeek.SundayTimes.DayTimesKind == DayTimesKind.SpecificTimes)
                    {
                        result = ValidationDayWorkingTimes(calendar, workWeek, workWeek.SundayTimes);
                        if (!result)
                            return result;
                    }
                    if (workWeek.MondayTimes.DayTimesKind == DayTimesKind.SpecificTimes)
                    {
                        result = ValidationDayWorkingTimes(calendar, workWeek, workWeek.MondayTimes);
                        if (!result)
                            return result;
                    }
                    if (workWeek.TuesdayTimes.DayTimesKind == DayTimesKind.SpecificTimes)
                    {
                        result = ValidationDayWorkingTimes(calendar, workWeek, workWeek.TuesdayTimes);
                        if (!result)
                            return result;
                    }
                    if (workWeek.WednesdayTimes.DayTimesKind == DayTimesKind.SpecificTimes)
                    {
                        result = ValidationDayWorkingTimes(calendar, workWeek, workWeek.WednesdayTimes);
                        if (!result)
                            return result;
                    }
                    if (workWeek.ThursdayTimes.DayTimesKind == DayTimesKind.SpecificTimes)
                    {
                        result = ValidationDayWorkingTimes(calendar, workWeek, workWeek.ThursdayTimes);
                        if (!result)
                            return result;
                    }
                    if (workWeek.FridayTimes.DayTimesKind == DayTimesKind.SpecificTimes)
                    {
                        result = ValidationDayWorkingTimes(calendar, workWeek, workWeek.FridayTimes);
                        if (!result)
                            return result;
                    }
                    if (workWeek.SaturdayTimes.DayTimesKind == DayTimesKind.SpecificTimes)
                    {
                        result = ValidationDayWorkingTimes(calendar, workWeek, workWeek.SaturdayTimes);
                        if (!result)
                            return result;
                    }
                }
                foreach (CalendarException calendarException in calendar.CalendarExceptions)
                {
                    // Only workday exceptions have intervals to check. Nonworking exceptions are
                    // not validated.
                    if (calendarException.Workday)
                    {
                        bool result = ValidationCalendarException(calendar, calendarException);
                        if (!result)
                            return result;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Relies on the CanExecute flags to keep the target in range. For example, moving index 2
        /// up removes it and reinserts it at 1. Reselecting recomputes both button states for the
        /// new position.
        /// </summary>
        private void MoveWorkWeekItem(bool up)
        {
            int index = CurrentWorkWeeks.IndexOf(SelectedWorkWeek);
            WorkWeek workWeek = SelectedWorkWeek;
            CurrentWorkWeeks.RemoveAt(index);
            index = up ? index - 1 : index + 1;
            CurrentWorkWeeks.Insert(index, workWeek);
            SelectedWorkWeek = workWeek;
            RaisePropertyChanged("CurrentWorkWeeks");
        }
        #endregion

        #region Add Remove Copy Move command
        private void ExcuteMoveWorkWeekUpCommand()
        {
            MoveWorkWeekItem(true);
        }
        private void ExcuteMoveWorkWeekDownCommand()
        {
            MoveWorkWeekItem(false);
        }
        /// <summary>
        /// Builds a week under a name unique within the current list, starting as a copy of the
        /// pending default week.
        /// </summary>
        private void ExcuteAddWorkWeekCommand()
        {
            WorkWeek workWeek = new WorkWeek();
            workWeek.Name = CurrentWorkWeeks.GenerateNewWorkWeekName();
            this._nextState.DefaultWorkWeek.CopyTo(workWeek);
            // Monday through Friday are overwritten with the view's default working times. Sunday
            // and Saturday keep what the default-week copy gave them.
            this.view.DefaultWorkingTimes.CopyTo(workWeek.MondayTimes);
            this.view.DefaultWorkingTimes.CopyTo(workWeek.TuesdayTimes);
            this.view.DefaultWorkingTimes.CopyTo(workWeek.WednesdayTimes);
            this.view.DefaultWorkingTimes.CopyTo(workWeek.ThursdayTimes);
            this.view.DefaultWorkingTimes.CopyTo(workWeek.FridayTimes);
            CurrentWorkWeeks.Add(workWeek);
            SelectedWorkWeek = workWeek;
            RaisePropertyChanged("CurrentWorkWeeks");
        }
        /// <summary>
        /// Picks the neighbor above the removed week, or the new first week when index 0 was
        /// removed. For example, removing index 3 selects index 2. Selection becomes null once the
        /// list is empty.
        /// </summary>
        private void ExcuteRemoveWorkWeekCommand()
        {
            int index = CurrentWorkWeeks.IndexOf(SelectedWorkWeek);
            int current = index - 1 < 0 ? 0 : index - 1;
            CurrentWorkWeeks.Remove(SelectedWorkWeek);
            SelectedWorkWeek = CurrentWorkWeeks.Count < 1 ? null : CurrentWorkWeeks[current];
            RaisePropertyChanged("CurrentWorkWeeks");
        }
        /// <summary>
        /// Same remove, shift and reinsert logic as MoveWorkWeekItem, applied to exceptions, with
        /// CanExecute keeping the target index in range.
        /// </summary>
        private void MoveCalendarExceptionItem(bool up)
        {
            int index = CurrentCalendarExceptions.IndexOf(SelectedCalendarException);
            CalendarException calendarException = SelectedCalendarException;
            CurrentCalendarExceptions.RemoveAt(index);
            index = up ? index - 1 : index + 1;
            CurrentCalendarExceptions.Insert(index, calendarException);
            SelectedCalendarException = calendarException;
            RaisePropertyChanged("CurrentCalendarExceptions");
        }
        private void ExcuteMoveCalendarExceptionUpCommand()
        {
            MoveCalendarExceptionItem(true);
        }
        private void ExcuteMoveCalendarExcepitonDownCommand()
        {
            MoveCalendarExceptionItem(false);
        }
        /// <summary>
        /// A new exception gets a name unique within the selected calendar's exceptions and the
        /// 23:59:59 interval ends before it is added and selected.
        /// </summary>
        private void ExcuteAddCalendarExceptionCommand()
        {
            CalendarException calendarException = new CalendarException();
            calendarException.Name = CurrentCalendarExceptions.GenerateNewCalendarExceptionName();
            SetDefaultCalendarException(calendarException);
            CurrentCalendarExceptions.Add(calendarException);
            SelectedCalendarException = calendarException;
            RaisePropertyChanged("CurrentCalendarExceptions");
        }
        /// <summary>
        /// Same neighbor-selection rule as removing a work week.
        /// </summary>
        private void ExcuteRemoveCalendarExceptionCommand()
        {
            int index = CurrentCalendarExceptions.IndexOf(SelectedCalendarException);
            int current = index - 1 < 0 ? 0 : index - 1;
            CurrentCalendarExceptions.Remove(SelectedCalendarException);
            SelectedCalendarException = CurrentCalendarExceptions.Count < 1 ? null : CurrentCalendarExceptions[current];
            RaisePropertyChanged("CurrentCalendarExceptions");
        }
        /// <summary>
        /// The editor works on the pending state's CustomCalendars rather than on Calendars.
        /// UpdataCalendars is what rebuilds the dialog's list from that collection.
        /// </summary>
        private void ExcuteShowNewCalendarDialog(object dialog)
        {
            view.CreateDialog(
                C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_CreateNewCalendar", "Create New Calendar"),
                new Size(320, 260),
                dialog as WorkingTimeOptions,
                new CreateNewCalendarEditor(_nextState.CustomCalendars));
        }
        /// <summary>
        /// Like the new-calendar dialog, this edits the pending state's collection directly.
        /// </summary>
        private void ExcuteShowManagerCalendarDialog(object dialog)
        {
            view.CreateDialog(
                C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_ManagerCalendar", "Manage Custom Calendars"),
                new Size(300, 360),
                dialog as WorkingTimeOptions,
                new ManagerCalendarsEditor(this.view, _nextState.CustomCalendars));
        }
        /// <summary>
        /// Requires a selected exception; its name goes into the title and its RecurrencePattern is
        /// handed to the editor.
        /// </summary>
        private void ExcuteShowRecurrenceDialog(object dialog)
        {
            string title = string.Format(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_Recurrence", "'{0}' Recurrence Pattern"), this._selectedCalendarException.Name);
            view.CreateDialog(
                title,
                new Size(480, 380),
                dialog as WorkingTimeOptions,
                new RecurrenceEditor(this.view, this._selectedCalendarException.RecurrencePattern));
        }
        #endregion

        #region Implement Dialog view model
        /// <summary>
        /// Apply runs in two gates before anything is written: the default week must have working
        /// time on at least one day, and every calendar must pass ValidationNextState. The dialog
        /// stays open if either fails.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            DefaultCalendar defaultCalendar = _calendars[0] as DefaultCalendar;
            // Reads the default calendar's first work week. If all seven days lack working time, a
            // warning is shown and nothing changes.
            if (!defaultCalendar.WorkWeeks[0].SundayTimes.HasWorkingTime() &&
                   !defaultCalendar.WorkWeeks[0].MondayTimes.HasWorkingTime() &&
                   !defaultCalendar.WorkWeeks[0].TuesdayTimes.HasWorkingTime() &&
                   !defaultCalendar.WorkWeeks[0].WednesdayTimes.HasWorkingTime() &&
                   !defaultCalendar.WorkWeeks[0].ThursdayTimes.HasWorkingTime() &&
                   !defaultCalendar.WorkWeeks[0].FridayTimes.HasWorkingTime() &&
                   !defaultCalendar.WorkWeeks[0].SaturdayTimes.HasWorkingTime())
            {
                MessageBox.Show(
                    C1Localizer.GetString("BELVIVAN.GanttView", "WorkingTimeDialog", "Error_IncorrectWorkingTimeError", "You should select at least one working day."),
                    C1Localizer.GetString("BELVIVAN.GanttView", "WorkingTimeDialog", "Title_CalendarWeekTimes", "Calendar Week Working Times"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return;
            }
            if (ValidationNextState())
            {
                if (defaultCalendar.WorkWeeks.Count > 0)
                {
                    // Copies each day of the default calendar's first week into the pending
                    // default week, then copies its schedule.
                    defaultCalendar.WorkWeeks[0].FridayTimes.CopyTo(_nextState.DefaultWorkWeek.FridayTimes);
                    defaultCalendar.WorkWeeks[0].MondayTimes.CopyTo(_nextState.DefaultWorkWeek.MondayTimes);
                    defaultCalendar.WorkWeeks[0].SaturdayTimes.CopyTo(_nextState.DefaultWorkWeek.SaturdayTimes);
                    defaultCalendar.WorkWeeks[0].SundayTimes.CopyTo(_nextState.DefaultWorkWeek.SundayTimes);
                    defaultCalendar.WorkWeeks[0].ThursdayTimes.CopyTo(_nextState.DefaultWorkWeek.ThursdayTimes);
                    defaultCalendar.WorkWeeks[0].TuesdayTimes.CopyTo(_nextState.DefaultWorkWeek.TuesdayTimes);
                    defaultCalendar.WorkWeeks[0].WednesdayTimes.CopyTo(_nextState.DefaultWorkWeek.WednesdayTimes);
                    this._nextState.DefaultWorkWeek.SetSchedule(defaultCalendar.WorkWeeks[0].Schedule);
                }
                // Captured from the view before the command runs, so it holds the settings in
                // effect until now and pairs with the pending state as the command's before and
                // after.
                WorkingTimeState prevState = new WorkingTimeState(view);
                _nextState.Exceptions.Clear();
                foreach (CalendarException calendarException in defaultCalendar.CalendarExceptions)
                {
                    _nextState.Exceptions.Add(calendarException);
                }
                ((Collection<CustomCalendar>)_nextState.CustomCalendars).Clear();
                // The pending exceptions and custom calendars are replaced with the dialog's
                // edited objects: exceptions come from the default calendar, and calendars are
                // every entry except the DefaultCalendar.
                foreach (CustomCalendar calendar in _calendars)
                {
                    if (!(calendar is DefaultCalendar))
                    {
                        _nextState.CustomCalendars.Add(calendar);
                    }
                }
                // The state change runs first and the dialog closes only after it.
                new ChangeWorkingTimeCommand(view, prevState, _nextState).Execute();
                CloseCommand.Execute(dialog);
            }
        }

        /// <summary>
        /// Refuses to close while a dropdown is open and closes that dropdown instead. Only the
        /// first open date picker, or otherwise the first open combo box, is closed per call, so
        /// each further request closes the next one before the dialog can close.
        /// </summary>
        internal override bool CanBeClosed(System.Windows.Controls.UserControl dialog)
        {
            var options = dialog as WorkingTimeOptions;
            var pickers = options.GetChildren<DateTimeEditors.C1DatePicker>().Where(datePicker =>
              {
                  return datePicker.IsDropDownOpen;
              });
            var comboBox = options.GetChildren<Input.C1ComboBox>().Where(comBox =>
            {
                return comBox.IsDropDownOpen;
            });
            foreach (var item in pickers)
            {
                item.IsDropDownOpen = false;
                return false;
            }
            foreach (var item in comboBox)
            {
                item.IsDropDownOpen = false;
                return false;
            }
            return true;
        }
        #endregion Implement Dialog view model
    }
}

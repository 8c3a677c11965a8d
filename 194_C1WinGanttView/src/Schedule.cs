using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using C1.GanttView;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Holds the calendar settings of a view. Changes that affect working time reschedule the
    /// tasks, and every change raises PropertyChanged.
    /// </summary>
    public partial class Schedule : IKeyName, INotifyPropertyChanged
    {
        RenvaLin _view;

        string _gridDateFormat = string.Empty, _chartDateFormat = string.Empty;
        /// <summary>
        /// These defaults match the defaults passed in Save and Load. Changing one means changing
        /// all three places.
        /// </summary>
        double _hoursPerDay = 8.0,
            _hoursPerWeek = 40.0;
        int _daysPerMonth = 20,
            _cultureCode;
        Day _firstDayOfWeek = Day.Default;
        CultureInfo _cultureInfo = null;
        CalendarWeekRule _calendarWeekRule;
        FirstMonthOfFY _firstMonthOfFY = FirstMonthOfFY.January;
        bool _useStartingYearForFY = false,
            _userCultureOverride = true;
        CustomCalendarCollection _customCalendars;
        WeekDays _defaultDaysOff = WeekDays.Weekends;
        WorkingTimes _defaultWorkingTimes;
        CalendarExceptionCollection _calendarExceptions;
        BaseWorkWeek _defaultWorkWeek;

        /// <summary>
        /// Constructor.
        /// <param name="view"></param> : RenvaLin instance. 
        /// </summary>
        public Schedule(RenvaLin view)
        {
            _view = view;
            _defaultWorkingTimes = new WorkingTimes();
            // Any change inside a child object reschedules all tasks and raises PropertyChanged
            // named after that child.
            _defaultWorkingTimes.PropertyChanged += delegate { RescheduleTasks(); RaisePropertyChanged("DefaultWorkingTimes"); };
            _defaultWorkWeek = new BaseWorkWeek();
            _defaultWorkWeek.PropertyChanged += delegate { RescheduleTasks(); RaisePropertyChanged("DefaultWorkWeek"); };
            _defaultWorkWeek.SetSchedule(this);
            _calendarExceptions = new CalendarExceptionCollection();
            _calendarExceptions.ListChanged += delegate { RescheduleTasks(); RaisePropertyChanged("CalendarExceptions"); };
            _calendarExceptions.SetSchedule(this);
            _customCalendars = new CustomCalendarCollection(this);
            _customCalendars.ListChanged += delegate { RescheduleTasks(); RaisePropertyChanged("CustomCalendars"); };
        }

        internal void Save(System.Xml.XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlUtil.Write(writer, "cultureCode", CultureCode, 0);
            XmlUtil.Write(writer, "userCultureOverride", UserCultureOverride, true);
            XmlUtil.Write(writer, "gridDateFormat", GridDateFormat, string.Empty);
            XmlUtil.Write(writer, "chartDateFormat", ChartDateFormat, string.Empty);
            XmlUtil.WriteEnum<FirstMonthOfFY>(writer, "firstMonthOfFY", FirstMonthOfFY, FirstMonthOfFY.January);
            XmlUtil.Write(writer, "useStartingYearForFY", UseStartingYearForFY, false);
            XmlUtil.WriteEnum<Day>(writer, "firstDayOfWeek", FirstDayOfWeek, Day.Default);
            XmlUtil.Write(writer, "hoursPerDay", HoursPerDay, 8.0);
            XmlUtil.Write(writer, "hoursPerWeek", HoursPerWeek, 40.0);
            XmlUtil.Write(writer, "daysPerMonth", DaysPerMonth, 20);
            XmlUtil.WriteEnum<WeekDays>(writer, "defaultDaysOff", DefaultDaysOff, WeekDays.Weekends);
            DefaultWorkingTimes.Save(writer, "defaultWorkingTimes");
            DefaultWorkWeek.Save(writer, "defaultWorkWeek");
            CalendarExceptions.Save(writer, "calendarExceptions");
            CustomCalendars.Save(writer, "customCalendars");
            writer.WriteEndElement();
        }

        internal void Load(XmlNode node)
        {
            // Load assigns through the setters, so each value that differs can reschedule tasks or
            // rebuild the culture on its own.
            CultureCode = XmlUtil.Read(node, "cultureCode", 0);
            UserCultureOverride = XmlUtil.Read(node, "userCultureOverride", true);
            GridDateFormat = XmlUtil.Read(node, "gridDateFormat", string.Empty);
            ChartDateFormat = XmlUtil.Read(node, "chartDateFormat", string.Empty);
            this.FirstMonthOfFY = XmlUtil.ReadEnum<FirstMonthOfFY>(node, "firstMonthOfFY", FirstMonthOfFY.January);
            UseStartingYearForFY = XmlUtil.Read(node, "useStartingYearForFY", false);
            FirstDayOfWeek = XmlUtil.ReadEnum<Day>(node, "firstDayOfWeek", Day.Default);
            HoursPerDay = XmlUtil.Read(node, "hoursPerDay", 8.0);
            HoursPerWeek = XmlUtil.Read(node, "hoursPerWeek", 40.0);
            DaysPerMonth = XmlUtil.Read(node, "daysPerMonth", 20);
            DefaultDaysOff = XmlUtil.ReadEnum<WeekDays>(node, "defaultDaysOff", WeekDays.Weekends);
            DefaultWorkingTimes.Load(XmlUtil.GetSubNode(node, "defaultWorkingTimes"));
            DefaultWorkWeek.Load(XmlUtil.GetSubNode(node, "defaultWorkWeek"));
            CalendarExceptions.Load(XmlUtil.GetSubNode(node, "calendarExceptions"));
            CustomCalendars.Load(XmlUtil.GetSubNode(node, "customCalendars"));
        }

        /// <summary>
        /// Gets a reference to the RenvaLin bound to this object.
        /// </summary>
        public RenvaLin View
        {
            get
            {
                return this._view;
            }
        }

        /// <summary>
        /// Gets or sets a culture code that determines appropriate <see cref="System.Globalization.CultureInfo"/> object.
        /// </summary>
        public int CultureCode
        {
            get
            {
                return _cultureCode;
            }
            set
            {
                if (_cultureCode != value)
                {
                    _cultureCode = value;
                    SetupCultureInfo();
                    RescheduleTasks();
                    RaisePropertyChanged("CultureCode");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether a value of <see cref="CultureCode"/> is used to create 
        /// appropriate object of <see cref="System.Globalization.CultureInfo"/>
        /// </summary>
        public bool UserCultureOverride
        {
            get
            {
                return _userCultureOverride;
            }
            set
            {
                if (_userCultureOverride != value)
                {
                    _userCultureOverride = value;
                    // Only code 0 ignores the flag without a rebuild. Codes 65535 and 127 also
                    // ignore it, but they are still rebuilt.
                    if (_cultureCode != 0)
                    {
                        SetupCultureInfo();
                        RescheduleTasks();
                    }
                    RaisePropertyChanged("UserCultureOverride");
                }
            }
        }


        /// <summary>
        /// Gets a <see cref="System.Globalization.CultureInfo"/> object that indicates current culture info
        /// calculated from current <see cref="CultureCode"/> and <see cref="FirstDayOfWeek"/>
        /// </summary>
        public CultureInfo CultureInfo
        {
            get
            {
                // _cultureInfo stays null until SetupCultureInfo has run outside initialization.
                return _cultureInfo ?? _cc;
            }
        }

        /// <summary>
        /// Gets or sets a custom format-pattern used to display dates in grid cells. 
        /// </summary>
        /// <remarks>
        /// The value must contain a .NET format elements.
        /// </remarks>
        public string GridDateFormat
        {
            get
            {
                return _gridDateFormat;
            }
            set
            {
                // sanity check
                if (value == null) value = string.Empty; 

                if (_gridDateFormat != value)
                {
                    _gridDateFormat = value;
                    _view.RebindGrid(false);
                    RaisePropertyChanged("GridDateFormat");
                }
            }
        }

        /// <summary>
        /// Gets or sets a custom format-pattern used to display dates on header and hint tips of the chart element. 
        /// </summary>
        /// <remarks>
        /// The value must contain a .NET format elements.
        /// </remarks>
        public string ChartDateFormat
        {
            get
            {
                return _chartDateFormat;
            }
            set
            {
                // sanity check
                if (value == null) value = string.Empty;

                if (_chartDateFormat != value)
                {
                    _chartDateFormat = value;
                    _view.UpdateView();
                    RaisePropertyChanged("ChartDateFormat");
                }
            }
        }

        /// <summary>
        /// Gets or sets the month in which the fiscal year starts.
        /// </summary>
        [C1Bind]
        public FirstMonthOfFY FirstMonthOfFY
        {
            get
            {
                return _firstMonthOfFY;
            }
            set
            {
                if (_firstMonthOfFY != value)
                {
                    _firstMonthOfFY = value;
                    // The fiscal year settings affect only the header. Tasks are not rescheduled.
                    _view.InvalidateHeader(false);
                    RaisePropertyChanged("FirstMonthOfFY");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the fiscal year is named after the calendar year it starts in.
        /// </summary>
        [C1Bind]
        public bool UseStartingYearForFY
        {
            get
            {
                return _useStartingYearForFY;
            }
            set
            {
                if (_useStartingYearForFY != value)
                {
                    _useStartingYearForFY = value;
                    _view.InvalidateHeader(false);
                    RaisePropertyChanged("UseStartingYearForFY");
                }
            }
        }

        /// <summary>
        /// Gets or sets the first day of the week used by the chart when displaying the calendar.
        /// (If <see cref="FirstDayOfWeek"/> is not specified, the property get it from culture info)
        /// </summary>
        public Day FirstDayOfWeek
        {
            get
            {
                return _firstDayOfWeek;
            }
            set
            {
                if (_firstDayOfWeek != value)
                {
                    _firstDayOfWeek = value;
                    // The first day of the week and the week rule change only the culture and the
                    // display. Tasks are not rescheduled.
                    SetupCultureInfo();
                    _view.InvalidateHeader(true);
                    _view.UpdateView();
                    RaisePropertyChanged("FirstDayOfWeek");
                }
            }
        }

        /// <summary>
        /// Gets or sets calendar week rule
        /// </summary>
        public CalendarWeekRule CalendarWeekRule
        {
            get
            {
                return _calendarWeekRule;
            }
            set
            {
                if (_calendarWeekRule != value)
                {
                    _calendarWeekRule = value;
                    SetupCultureInfo();
                    _view.InvalidateHeader(true);
                    _view.UpdateView();
                    RaisePropertyChanged("CalendarWeekRule");
                }
            }
        }


        /// <summary>
        /// Gets or sets the hours per day of work.
        /// </summary>
        [C1Bind]
        public double HoursPerDay
        {
            get
            {
                return _hoursPerDay;
            }
            set
            {
                if (_hoursPerDay != value)
                {
                    // Any value, including zero or a negative one, is stored as given.
                    _hoursPerDay = value;
                    RescheduleTasks();
                    RaisePropertyChanged("HoursPerDay");
                }
            }
        }

        /// <summary>
        /// Gets or sets the hours per week of work.
        /// </summary>
        [C1Bind]
        public double HoursPerWeek
        {
            get
            {
                return _hoursPerWeek;
            }
            set
            {
                if (_hoursPerWeek != value)
                {
                    _hoursPerWeek = value;
                    RescheduleTasks();
                    RaisePropertyChanged("HoursPerWeek");
                }
            }
        }

        /// <summary>
        /// Gets or sets the days per month of work.
        /// </summary>
        [C1Bind]
        public int DaysPerMonth
        {
            get
            {
                return _daysPerMonth;
            }
            set
            {
                if (_daysPerMonth != value)
                {
                    _daysPerMonth = value;
                    RescheduleTasks();
                    RaisePropertyChanged("DaysPerMonth");
                }
            }
        }


        /// <summary>
        /// Gets a <see cref="CustomCalendarCollection"/> object that keep tracks of user defined calendar (exception) items.
        /// </summary>
        public CustomCalendarCollection CustomCalendars
        {
            get
            {
                return _customCalendars;
            }
        }

        /// <summary>
        /// Gets a <see cref="WorkingTimes"/> object that keep tracks of working times of a week day item and 
        /// applies to the every working day if the rest of settings are turned off.
        /// </summary>
        [WorkingTimesBind]
        public WorkingTimes DefaultWorkingTimes
        {
            get
            {
                return _defaultWorkingTimes;
            }
        }

        /// <summary>
        /// Gets or set flag that sets up what a week day should be considered as days off by default if the rest of settings are turned off. 
        /// </summary>
        [C1Bind]
        public WeekDays DefaultDaysOff
        {
            get
            {
                return _defaultDaysOff;
            }
            set
            {
                if (_defaultDaysOff != value)
                {
                    _defaultDaysOff = value;
                    RescheduleTasks();
                    RaisePropertyChanged("DefaultDaysOff");
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="BaseWorkWeek"/> object that store information about working weekdays which is used by the control.
        /// </summary>
        [WorkWeekBind]
        public BaseWorkWeek DefaultWorkWeek
        {
            get
            {
                return _defaultWorkWeek;
            }
        }

        /// <summary>
        /// Gets a <see cref="CalendarExceptionCollection"/> object that keep track of specific calendar days information.
        /// </summary>
        [CalendarExceptionBind]
        public CalendarExceptionCollection CalendarExceptions
        {
            get
            {
                return _calendarExceptions;
            }
        }

        /// <summary>
        /// Occurrs when a property value changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event
        /// <param name="e"></param> : PropertyChangedEventArgs instance
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        internal void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        internal bool Initializing
        {
            get
            {
                // Without a view, the schedule counts as initializing.
                return _view == null || _view.Initializing;
            }
        }

        /// <summary>
        /// Static and read once, so all schedules share the culture current when the type was first
        /// used. Later changes to CurrentCulture are not seen.
        /// </summary>
        static CultureInfo _cc = CultureInfo.CurrentCulture;

        internal void SetupCultureInfo()
        {
            // While the view is missing or initializing, no culture is built and CultureInfo keeps
            // returning the previous one or _cc.
            if (Initializing)
            {
                return;
            }

            // Every branch yields a writable copy. Setting DateTimeFormat below on the shared
            // read-only current or invariant culture would throw.
            if (_cultureCode == 0)
            {
                _cultureInfo = (CultureInfo)_cc.Clone();
            }
            else if (_cultureCode == 65535)
            {
                // Any code other than 0, 65535 and 127 is passed to CultureInfo as a culture
                // identifier. An unknown identifier throws, and _cultureInfo keeps its previous
                // value.
                _cultureInfo = (CultureInfo)CultureInfo.CurrentUICulture.Clone();
            }
            else if (_cultureCode == 127)
            {
                // 127 is the identifier of the invariant culture.
                _cultureInfo = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            }
            else
            {
                // With the override flag set, the current user's regional settings replace the
                // culture's defaults when they refer to the same culture.
                _cultureInfo = new CultureInfo(_cultureCode, _userCultureOverride);
            }

            if (_firstDayOfWeek != Day.Default)
            {
                // Sunday is preset because the switch lists only Monday to Saturday.
                DayOfWeek dow = DayOfWeek.Sunday;
                switch (_firstDayOfWeek)
                {
                    case Day.Monday: dow = DayOfWeek.Monday; break;
                    case Day.Tuesday: dow = DayOfWeek.Tuesday; break;
                    case Day.Wednesday: dow = DayOfWeek.Wednesday; break;
                    case Day.Thursday: dow = DayOfWeek.Thursday; break;
                    case Day.Friday: dow = DayOfWeek.Friday; break;
                    case Day.Saturday: dow = DayOfWeek.Saturday; break;
                }
                _cultureInfo.DateTimeFormat.FirstDayOfWeek = dow;
            }

            // The week rule is always applied, so the culture's own rule is replaced even when
            // CalendarWeekRule was never set (its default is FirstDay).
            _cultureInfo.DateTimeFormat.CalendarWeekRule = _calendarWeekRule;
            // The view is notified only after the culture is fully configured.
            _view.RaiseCultureInfoChanged();
        }

        internal string GetGridDateFormat()
        {
            string f = _gridDateFormat;
            if (f.Length == 0)
            {
                // The localized default format receives the culture's short date pattern as
                // argument {0}.
                f = GetDateFormat();
            }
            return f;
        }

        internal string GetChartDateFormat()
        {
            string f = _chartDateFormat;
            if (f.Length == 0)
            {
                f = CultureInfo.DateTimeFormat.ShortDatePattern;
            }
            return f;
        }

        internal string GetDateFormat()
        {
            return string.Format(Localization.Strings.GanttView.DefaultDateFormat, CultureInfo.DateTimeFormat.ShortDatePattern);
        }

        internal string GetDateTimeFormat()
        {
            DateTimeFormatInfo dtfi = CultureInfo.DateTimeFormat;
            // For en-US this gives "M/d/yyyy h:mm tt".
            return dtfi.ShortDatePattern + " " + dtfi.ShortTimePattern;
        }

        internal void RescheduleTasks()
        {
            // Requires a view with a project.
            _view.Project.RescheduleTasks();
        }

        #region Checking Nonworking times

        /// <summary>
        /// Walks the range one calendar day at a time and returns true at the first slice with
        /// working time. For example, start Mon 10:00 and end Wed 12:00 give the slices [Mon 10:00,
        /// Tue 00:00), [Tue 00:00, Wed 00:00) and [Wed 00:00, Wed 12:00).
        /// </summary>
        internal bool ContainsWorkingTime(DateTime startDate, DateTime endDate)
        {
            // An empty or reversed range never contains working time.
            if (startDate >= endDate)
            {
                return false;
            }

            var clean = startDate.Date; // clear everything after day
            var pos = startDate; // temporary conter
            var add = 1; // days increment

            while (pos < endDate)
            {
                // Each day end is counted from the midnight of the start day, not from pos, which
                // is why add grows every pass. Only the first slice can begin mid-day.
                var end = clean.AddDays(add);
                if (end > endDate) { end = endDate; }

                // Sunday is 0 through Saturday 6, as in System.DayOfWeek.
                var pd = (int)pos.DayOfWeek;
                bool noMetExcep = false;
                // The first exception that contains the day decides the whole day. If it is not a
                // workday, or has no working time in the slice, the default work week is not
                // consulted, so the order of the exceptions matters.
                foreach (CalendarException item in _calendarExceptions)
                {
                    if (item.ContainsDay(pos, pd))
                    {
                        if (item.Workday && item.IsWorkingTime(pos, end))
                        {
                            return true;
                        }
                        noMetExcep = true;
                        break;
                    }
                }

                if (!noMetExcep)
                {
                    // Only days that no exception matched fall back to the default work week.
                    if (_defaultWorkWeek.IsWorkingDay(pd, pos, end))
                    {
                        return true;
                    }
                }

                {
                    pos = end;
                    add++;
                }
            }

            return false;
        }

        #endregion

        #region IKeyName Members

        string IKeyName.KeyName
        {
            get
            {
                return "Schedule";
            }
        }
        #endregion
    }
}

using BELVIVAN.GanttView;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Globalization;
using System.ComponentModel;

namespace C1.GanttView     
{
  using BELVIVAN;

  /// <summary>
  /// Represents a schedule.
  /// </summary>
  public class Schedule: IKeyName, System.ComponentModel.INotifyPropertyChanged        
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="Schedule"/> class.
    /// </summary>
    /// <param name="view">The <see cref="RenvaLin"/> object the schedule belongs to.</param>
    public Schedule(RenvaLin view)
    {
      // Every setter and change handler below calls into the view, so it must not be null once
      // settings change.
      _view = view;

      _defaultWorkingTimes = new WorkingTimes();
      // Any edit inside the default working times reschedules all tasks before listeners hear of
      // it, so they see updated dates.
      _defaultWorkingTimes.PropertyChanged += (s, e) =>
      {
        RescheduleTasks();
        RaisePropertyChanged("DefaultWorkingTimes");
      };

      _defaultWorkWeek = new BaseWorkWeek();
      _defaultWorkWeek.PropertyChanged += (s, e) =>
      {
        RescheduleTasks();
        RaisePropertyChanged("DefaultWorkWeek");
      };
      // Links the work week back to this schedule; its handler is attached first, so changes made
      // while linking are still caught.
      _defaultWorkWeek.SetSchedule(this);

      _calendarExceptions = new CalendarExceptionCollection();
      _calendarExceptions.ListChanged += (s, e) =>
      {
        RescheduleTasks();
        RaisePropertyChanged("CalendarExceptions");
      };
      _calendarExceptions.SetSchedule(this);

      _customCalendars = new CustomCalendarCollection(this);
      _customCalendars.ListChanged += (s, e) =>
      {
        RescheduleTasks();
        RaisePropertyChanged("CustomCalendars");
      };
    }

    /// <summary>
    /// Gets the <see cref="RenvaLin"/> object the schedule belongs to.
    /// </summary>
    public RenvaLin View
    {
      get
      {
        return _view;
      }
    }

    /// <summary>
    /// Gets or sets the culture code for the schedule.
    /// </summary>
    public int CultureCode
    {
      get { return _cultureCode; }
      set
      {
        // The equality guard keeps reloading the same value from skipping a full reschedule.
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
    /// Gets or sets whether User Culture Output is override.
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

          // When the code is 0 the culture is a clone of the current culture and ignores this
          // flag, so nothing is rebuilt.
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
    /// Gets the culture information for the schedule.
    /// </summary>
    public CultureInfo CultureInfo
    {
      get
      {
        // Until SetupCultureInfo has run (it is skipped while initializing), this falls back to
        // the culture captured when the type was first used.
        return _cultureInfo ?? _cc;
      }
    }

    /// <summary>
    /// Gets or sets the current date format for the grid.
    /// </summary>
    public string GridDateFormat
    {
      get
      {
        return _gridDateFormat;
      }
      set
      {
        // Null is stored as empty, and empty means "derive the format from the culture" in
        // GetGridDateFormat.
        if (value == null)
        {
          value = string.Empty;
        }

        if (_gridDateFormat != value)
        {
          _gridDateFormat = value;
          _view.RebindGrid(false);
          RaisePropertyChanged("GridDateFormat");
        }
      }
    }

    /// <summary>
    /// Gets or sets the date format for the chart.
    /// </summary>
    public string ChartDateFormat
    {
      get
      {
        return _chartDateFormat;
      }
      set
      {
        // Null is stored as empty, and empty means "use the culture's short date pattern" in
        // GetChartDateFormat.
        if (value == null)
        {
          value = string.Empty;
        }

        if (_chartDateFormat != value)
        {
          _chartDateFormat = value;
          
          _view.UpdateView();

          RaisePropertyChanged("ChartDateFormat");
        }
      }
    }

    /// <summary>
    /// Gets or sets a day that indicates the beginning of the first month of a fiscal year.
    /// </summary>
    [C1Bind]
    public FirstMonthOfFY FirstMonthOfFY
    {
      get { return _firstMonthOfFY; }
      set
      {
        if (_firstMonthOfFY != value)
        {
          _firstMonthOfFY = value;
          _view.InvalidateHeader(false);
          RaisePropertyChanged("FirstMonthOfFY");
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to use the starting year of the fiscal year as a title.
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
    /// Gets or sets a day that indicates the beginning of the week.
    /// </summary>
    public DayofWeek FirstDayOfWeek
    {
      get { return _firstDayOfWeek; }
      set
      {
        if (_firstDayOfWeek != value)
        {
          _firstDayOfWeek = value;
          SetupCultureInfo();
          // Week start changes how weeks group in the header, so the culture is rebuilt before the
          // header and view are refreshed.
          _view.InvalidateHeader(true);        
          _view.UpdateView();
          RaisePropertyChanged("FirstDayOfWeek");
        }
      }
    }

    /// <summary>
    /// Gets or sets a value that defines the first week of a year.
    /// </summary>
    public CalendarWeekRule CalendarWeekRule
    {
      get { return _calendarWeekRule; }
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
    /// Gets or sets a value that indicates the number of working hours for a day.
    /// </summary>
    [C1Bind]
    public double HoursPerDay
    {
      get { return _hoursPerDay; }
      set
      {
        if (_hoursPerDay != value)
        {
          _hoursPerDay = value;
          RescheduleTasks();
          RaisePropertyChanged("HoursPerDay");
        }
      }
    }

    /// <summary>
    /// Gets or sets a value that indicates the number of working hours for a week.
    /// </summary>
    [C1Bind]
    public double HoursPerWeek
    {
      get { return _hoursPerWeek; }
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
    /// Gets or sets a value that indicates the number of working days for a month.
    /// </summary>
    [C1Bind]
    public int DaysPerMonth
    {
      get { return _daysPerMonth; }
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
    /// Represents a collection of custom task calendars for the Gantt view.
    /// </summary>
    public CustomCalendarCollection CustomCalendars {
      get {
        return _customCalendars;
      }
    }

    /// <summary>
    /// Gets the default working time for a day.
    /// </summary>
    [WorkingTimesBind]
    public WorkingTimes DefaultWorkingTimes
    {
      get { return _defaultWorkingTimes; }
    }

    /// <summary>
    /// Gets or sets a value that indicates which days are set as a non-work day by default.
    /// </summary>
    [C1Bind]
    public WeekDays DefaultDaysOff
    {
      get { return _defaultDaysOff; }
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
    /// Gets the default work week.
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
    /// Gets the collection of calendar exceptions.
    /// </summary>
    [CalendarExceptionBind]
    public CalendarExceptionCollection CalendarExceptions
    {
      get
      {
        return _calendarExceptions;
      }
    }
      
    #region INotifyPropertyChanged Members

    /// <summary>
    /// Occurs when a property value changes. 
    /// </summary>
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <param name="e">A PropertyChangedEventArgs object that contains event data.</param>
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

    #endregion

    internal bool Initializing
    {
      // With no view there is nothing to notify or reschedule, so it counts as initializing.
      get { return _view == null || _view.Initializing; }
    }

    internal void SetupCultureInfo()
    {
      // Skipped during initialization; _cultureInfo then stays null and the CultureInfo getter
      // falls back to the captured current culture.
      if (Initializing) return;

      // 0, 0xFFFF and 0x7F are reserved codes; any other value is passed to the CultureInfo
      // constructor as a culture identifier.
      if (_cultureCode == 0) // current culture
      {
        // Cloning gives a writable copy, so setting FirstDayOfWeek and CalendarWeekRule below
        // never alters a shared or read-only culture.
        _cultureInfo = (CultureInfo)_cc.Clone();
      }
      else if (_cultureCode == 0xFFFF) // current UI culture
      {
        _cultureInfo = (CultureInfo)CultureInfo.CurrentUICulture.Clone();
      }
      else if (_cultureCode == 0x7F) // invariant culture
      {
        _cultureInfo = (CultureInfo)CultureInfo.InvariantCulture.Clone();
      }
      else
      {
        _cultureInfo = new CultureInfo(_cultureCode, _userCultureOverride);
      }

      // Default keeps the culture's own first day of the week; Sunday needs no case because it is
      // the initial value of dow.
      if (_firstDayOfWeek != DayofWeek.Default)
      {
        System.DayOfWeek dow = System.DayOfWeek.Sunday;
        switch (_firstDayOfWeek)
        {
          case DayofWeek.Monday: dow = System.DayOfWeek.Monday; break;
          case DayofWeek.Tuesday: dow = System.DayOfWeek.Tuesday; break;
          case DayofWeek.Wednesday: dow = System.DayOfWeek.Wednesday; break;
          case DayofWeek.Thursday: dow = System.DayOfWeek.Thursday; break;
          case DayofWeek.Friday: dow = System.DayOfWeek.Friday; break;
          case DayofWeek.Saturday: dow = System.DayOfWeek.Saturday; break;
        }
        _cultureInfo.DateTimeFormat.FirstDayOfWeek = dow;
      }

      // The week rule is always applied, even when the week start is left to the culture.
      _cultureInfo.DateTimeFormat.CalendarWeekRule = _calendarWeekRule;

      _view.RaiseCultureInfoChanged();
    }

    internal string GetGridDateFormat()
    {
      string fmt = _gridDateFormat;
      // For example, the default resource "ddd {0}" with a short date pattern of "M/d/yyyy" gives
      // "ddd M/d/yyyy".
      if (fmt.Length == 0)
        fmt = GetDateFormat();
      return fmt;
    }

    internal string GetChartDateFormat()
    {
      string fmt = _chartDateFormat;
      if (fmt.Length == 0)
        fmt = CultureInfo.DateTimeFormat.ShortDatePattern;
      return fmt;
    }

    internal string GetDateFormat()
    {
      return String.Format(BELVIVAN.Localization.C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "GanttView_DefaultDateFormat", "ddd {0}", null), CultureInfo.DateTimeFormat.ShortDatePattern);
    }

    internal string GetDateTimeFormat()
    {
      DateTimeFormatInfo fi = CultureInfo.DateTimeFormat;
      return fi.ShortDatePattern + " " + fi.ShortTimePattern;
    }

    /// <summary>
    /// Every call reschedules the whole project, so a batch of setter calls such as Load
    /// reschedules once per changed value.
    /// </summary>
    internal void RescheduleTasks()
    {
      _view.Project.RescheduleTasks();
    }

    /// <summary>
    /// Returns true as soon as any part of [startDate, endDate) is working time. An empty or
    /// reversed range returns false.
    /// </summary>
    internal bool ContainsWorkingTime(DateTime startDate, DateTime endDate)
    {
      if (startDate >= endDate) return false;

      DateTime date = startDate.Date;
      DateTime fromHour = startDate;
      // Counts days from startDate.Date, so each step ends at the next midnight. For example, a
      // start of 10:30 on day 1 first checks 10:30 to 00:00 of day 2.
      int dayOfMonth = 1;
      while (fromHour < endDate)
      {
        DateTime toHour = date.AddDays(dayOfMonth);
        // The last step is clipped to endDate so no time past the range is tested.
        if (toHour > endDate) toHour = endDate;

        int weekday = (int)fromHour.DayOfWeek;
        bool dayIsException = false;
        // Only the first exception that contains the day is used, so the order of the collection
        // decides between overlapping exceptions.
        foreach (CalendarException ce in _calendarExceptions)
        {
          if (ce.ContainsDay(fromHour, weekday))
          {
            // A working exception that has no working time in this step does not return; it still
            // hides the default work week for the day.
            if (ce.Workday && ce.IsWorkingTime(fromHour, toHour))
              return true;

            dayIsException = true;
            break;
          }
        }
        // The default work week is used only for days that no exception covers.
        if (!dayIsException && _defaultWorkWeek.IsWorkingDay(weekday, fromHour, toHour))
          return true;

        fromHour = toHour;
        dayOfMonth++;
      }
      return false;
    }

    #region IKeyName Members

    string IKeyName.KeyName
    {
      get { return "Schedule"; }
    }

    #endregion

    #region Private Fields

    RenvaLin _view;
    int _cultureCode;
    CultureInfo _cultureInfo;
    CalendarWeekRule _calendarWeekRule;    
    bool _useStartingYearForFY;
    CustomCalendarCollection _customCalendars;
    string _gridDateFormat = string.Empty;
    string _chartDateFormat = string.Empty;
    double _hoursPerDay = 8.0;
    double _hoursPerWeek = 40.0;
    int _daysPerMonth = 20;

    DayofWeek _firstDayOfWeek = DayofWeek.Default;
    FirstMonthOfFY _firstMonthOfFY = FirstMonthOfFY.January;
    bool _userCultureOverride = true;
    /// <summary>
    /// Captured once per process, so later changes to the thread's current culture are not seen by
    /// culture code 0.
    /// </summary>
    static CultureInfo _cc = CultureInfo.CurrentCulture;

    WorkingTimes _defaultWorkingTimes;
    WeekDays _defaultDaysOff = WeekDays.Weekends;
    CalendarExceptionCollection _calendarExceptions;

    BaseWorkWeek _defaultWorkWeek;
    #endregion

    #region Serialization

    /// <summary>
    /// Each default passed here matches the field initializer and the default used in Load, so
    /// absent values round-trip to the same settings.
    /// </summary>
    internal void Save(XmlWriter writer, string elementName)
    {
      writer.WriteStartElement(elementName);
      XmlUtil.Write(writer, "cultureCode", CultureCode, 0);
      XmlUtil.Write(writer, "userCultureOverride", UserCultureOverride, true);
      XmlUtil.Write(writer, "gridDateFormat", GridDateFormat, string.Empty);
      XmlUtil.Write(writer, "chartDateFormat", ChartDateFormat, string.Empty);
      XmlUtil.WriteEnum(writer, "firstMonthOfFY", FirstMonthOfFY, FirstMonthOfFY.January);
      XmlUtil.Write(writer, "useStartingYearForFY", UseStartingYearForFY, false);
      XmlUtil.WriteEnum(writer, "firstDayOfWeek", FirstDayOfWeek, DayofWeek.Default);

      XmlUtil.Write(writer, "hoursPerDay", HoursPerDay, 8.0);
      XmlUtil.Write(writer, "hoursPerWeek", HoursPerWeek, 40.0);
      XmlUtil.Write(writer, "daysPerMonth", DaysPerMonth, 20);

      XmlUtil.WriteEnum(writer, "defaultDaysOff", DefaultDaysOff, WeekDays.Weekends);

      DefaultWorkingTimes.Save(writer, "defaultWorkingTimes");
      DefaultWorkWeek.Save(writer, "defaultWorkWeek");
      CalendarExceptions.Save(writer, "calendarExceptions");
      CustomCalendars.Save(writer, "customCalendars");
      writer.WriteEndElement();
    }

    internal void Load(XmlNode node)
    {
      // The culture is set first, so the culture-dependent settings that follow are applied
      // against it.
      CultureCode = XmlUtil.Read(node, "cultureCode", 0);
      UserCultureOverride = XmlUtil.Read(node, "userCultureOverride", true);
      GridDateFormat = XmlUtil.Read(node, "gridDateFormat", string.Empty);
      ChartDateFormat = XmlUtil.Read(node, "chartDateFormat", string.Empty);
      FirstMonthOfFY = XmlUtil.ReadEnum(node, "firstMonthOfFY", FirstMonthOfFY.January);
      UseStartingYearForFY = XmlUtil.Read(node, "useStartingYearForFY", false);
      // Setting FirstDayOfWeek calls SetupCultureInfo again, after the culture code is in place.
      FirstDayOfWeek = XmlUtil.ReadEnum(node, "firstDayOfWeek", DayofWeek.Default);

      HoursPerDay = XmlUtil.Read(node, "hoursPerDay", 8.0);
      HoursPerWeek = XmlUtil.Read(node, "hoursPerWeek", 40.0);
      DaysPerMonth = XmlUtil.Read(node, "daysPerMonth", 20);

      DefaultDaysOff = XmlUtil.ReadEnum(node, "defaultDaysOff", WeekDays.Weekends);

      // Sub-collections load last; their change handlers reschedule with the scalar settings
      // already restored.
      DefaultWorkingTimes.Load(XmlUtil.GetSubNode(node, "defaultWorkingTimes"));
      DefaultWorkWeek.Load(XmlUtil.GetSubNode(node, "defaultWorkWeek"));
      CalendarExceptions.Load(XmlUtil.GetSubNode(node, "calendarExceptions"));
      CustomCalendars.Load(XmlUtil.GetSubNode(node, "customCalendars"));
    }
  
    #endregion 
  }
}

/*
 * Describes which days a recurrence falls on, as a set of optional filters: month of year, day of
 * month, week of month and days of week, plus an interval step. Intersects tests one day against
 * every filter and returns true only if none rules it out. A zero or Everyday filter imposes no
 * condition. Property setters clamp or normalize their values and raise PropertyChanged on change.
 * Load goes through those setters, while CopyTo writes the fields directly.
 */
namespace C1.Win.GanttView
{
    using C1.Win.GanttView.Localization;
    using System.ComponentModel;
    using System.Xml;

    public class RecurrencePattern : INotifyPropertyChanged
    {
        private int _interval = 1;
        private WeekDays _weekDays = WeekDays.Everyday;
        private WeekOfMonth _weekOfMonth;
        private int _dayOfMonth;
        private int _monthOfYear;

        public RecurrencePattern()
        {
        }

        /// <summary>
        /// The argument must be a RecurrencePattern, or the cast throws. Fields are assigned
        /// directly, so the target raises no PropertyChanged and skips the setters' clamping.
        /// </summary>
        internal void CopyTo(object obj)
        {
            RecurrencePattern pattern = (RecurrencePattern)obj;
            pattern._interval = _interval;
            pattern._weekDays = _weekDays;
            pattern._weekOfMonth = _weekOfMonth;
            pattern._dayOfMonth = _dayOfMonth;
            pattern._monthOfYear = _monthOfYear;
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlUtil.Write(writer, "interval", Interval, 1);
            XmlUtil.WriteEnum(writer, "weekDays", WeekDays, WeekDays.Everyday);
            XmlUtil.WriteEnum(writer, "weekOfMonth", WeekOfMonth, WeekOfMonth.NotSpecified);
            XmlUtil.Write(writer, "dayOfMonth", DayOfMonth, 0);
            XmlUtil.Write(writer, "monthOfYear", MonthOfYear, 0);
            writer.WriteEndElement();
        }

        internal void Load(XmlNode node)
        {
            // Values pass through the setters, so an out-of-range interval or a negative month in
            // the XML is clamped on load.
            Interval = XmlUtil.Read(node, "interval", 1);
            WeekDays = XmlUtil.ReadEnum(node, "weekDays", WeekDays.Everyday);
            WeekOfMonth = XmlUtil.ReadEnum(node, "weekOfMonth", WeekOfMonth.NotSpecified);
            DayOfMonth = XmlUtil.Read(node, "dayOfMonth", 0);
            MonthOfYear = XmlUtil.Read(node, "monthOfYear", 0);
        }

        [C1Description("RecurrencePattern.Interval", "Specifies the cycle step of occurrences of the recurrence.")]
        [DefaultValue(1)]
        public int Interval
        {
            get { return _interval; }
            set
            {
                // Held between 1 and 999: 0 or a negative value becomes 1, and 1500 becomes 999.
                if (value < 1)
                {
                    value = 1;
                }
                else if (value > 999)
                {
                    value = 999;
                }
                if (_interval != value)
                {
                    _interval = value;
                    RaisePropertyChanged("Interval");
                }
            }
        }
        [C1Description("RecurrencePattern.WeekDays", "Specifies the days of week when the recurrence should occur.")]
        [DefaultValue(WeekDays.Everyday)]
        public WeekDays WeekDays
        {
            get { return _weekDays; }
            set
            {
                if (_weekDays != value)
                {
                    _weekDays = value;
                    RaisePropertyChanged("WeekDays");
                }
            }
        }
        [C1Description("RecurrencePattern.WeekOfMonth", "Specifies the week of month when the recurrence should occur.")]
        [DefaultValue(WeekOfMonth.NotSpecified)]
        public WeekOfMonth WeekOfMonth
        {
            get { return _weekOfMonth; }
            set
            {
                if (_weekOfMonth != value)
                {
                    _weekOfMonth = value;
                    RaisePropertyChanged("WeekOfMonth");
                }
            }
        }
        [C1Description("RecurrencePattern.DayOfMonth", "Specifies the day of month when the recurrence should occur.")]
        [DefaultValue(0)]
        public int DayOfMonth
        {
            get { return _dayOfMonth; }
            set
            {
                if (_dayOfMonth != value)
                {
                    _dayOfMonth = value;
                    RaisePropertyChanged("DayOfMonth");
                }
            }
        }
        [C1Description("RecurrencePattern.MonthOfYear", "Specifies the month of year when the recurrence should occur.")]
        [DefaultValue(0)]
        public int MonthOfYear
        {
            get { return _monthOfYear; }
            set
            {
                // A negative month is stored as 0, which Intersects treats as any month.
                if (value < 0)
                {
                    value = 0;
                }
                if (_monthOfYear != value)
                {
                    _monthOfYear = value;
                    RaisePropertyChanged("MonthOfYear");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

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

        /// <summary>
        /// Checks one day against each filter in turn; the filters combine with AND. The day is
        /// given by its month, day number, the month's length and a day-of-week index. That index
        /// selects bit 1 &lt;&lt; dayOfWeek of the WeekDays flags, so index 3 tests the value 8.
        /// </summary>
        internal bool Intersects(int month, int daysInMonth, int day, int dayOfWeek)
        {
            if (_monthOfYear != 0 && month != _monthOfYear)
            {
                return false;
            }
            if(_dayOfMonth > 0 && day != _dayOfMonth)
            {
                return false;
            }
            // A negative DayOfMonth counts from the month's end. In a 30-day month, -1 matches day
            // 30 (-1 + 30 + 1) and -2 matches day 29.
            if (_dayOfMonth < 0 && day != _dayOfMonth + daysInMonth + 1)
            {
                return false;
            }
            if (_weekDays != WeekDays.Everyday && ((int)_weekDays & (1 << dayOfWeek)) == 0)
            {
                return false;
            }
            // Weeks are fixed seven-day blocks from day 1 (1-7, 8-14, 15-21, 22-28), regardless of
            // the weekday the month starts on. Last means the final seven days: days 25 to 31 in a
            // 31-day month.
            if(_weekOfMonth != WeekOfMonth.NotSpecified)
            {
                switch(_weekOfMonth)
                {
                    case WeekOfMonth.First:
                        if(day > 7) return false;
                        break;
                    case WeekOfMonth.Second:
                        if (day <= 7 || day > 14) return false;
                        break;
                    case WeekOfMonth.Third:
                        if (day <= 14 || day > 21) return false;
                        break;
                    case WeekOfMonth.Fourth:
                        if (day <= 21 || day > 28) return false;
                        break;
                    case WeekOfMonth.Last:
                        if (daysInMonth - day >= 7) return false;
                        break;
                }
            }
            return true;
        }
    }
}

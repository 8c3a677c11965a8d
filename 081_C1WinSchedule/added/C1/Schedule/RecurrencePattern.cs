// Schedule data layer: the recurrence pattern of a series and the occurrences it makes; no part of the tree
// holds it. Written from the callers in 081_C1WinSchedule (RecurrenceForm binds to its properties,
// AppointmentForm, C1Schedule).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using ScheduleStrings = C1.Win.Schedule.Localization.Strings.C1Schedule.Strings;

namespace C1.Schedule
{
    public enum RecurrenceTypeEnum
    {
        /// <summary>Every Interval days.</summary>
        ByDay,
        /// <summary>Every working day (Monday to Friday).</summary>
        Workday,
        /// <summary>Every Interval weeks on the days of DayOfWeekMask.</summary>
        ByWeek,
        /// <summary>Day DayOfMonth of every Interval months.</summary>
        ByMonthDay,
        /// <summary>The Instance day of DayOfWeekMask of every Interval months.</summary>
        ByMonthWeekday,
        /// <summary>Day DayOfMonth of month MonthOfYear every year.</summary>
        ByYearDay,
        /// <summary>The Instance day of DayOfWeekMask of month MonthOfYear every year.</summary>
        ByYearWeekday
    }

    /// <summary>
    /// Which of the matching days of a month: the first to the fourth, or the last.
    /// </summary>
    public enum WeekOfMonthEnum
    {
        First = 1, Second, Third, Fourth, Last
    }

    /// <summary>
    /// The rule a series of appointments recurs by, with its changed (exceptions) and deleted occurrences.
    /// </summary>
    [Serializable]
    public class RecurrencePattern : INotifyPropertyChanged
    {
        private readonly Appointment _parent;
        private RecurrenceTypeEnum _recurrenceType = RecurrenceTypeEnum.ByWeek;
        private int _interval = 1;
        private WeekDaysEnum _dayOfWeekMask;
        private int _dayOfMonth;
        private WeekOfMonthEnum _instance = WeekOfMonthEnum.First;
        private int _monthOfYear;
        private DateTime _patternStartDate;
        private DateTime _patternEndDate;
        private bool _noEndDate = true;
        private int _occurrences;
        private DateTime _startTime;
        private TimeSpan _duration;
        private readonly AppointmentList _exceptions = new AppointmentList();
        private readonly AppointmentList _removedOccurrences = new AppointmentList();
        [NonSerialized]
        private Dictionary<DateTime, Appointment> _occurrenceCache;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        internal RecurrencePattern(Appointment parent)
        {
            _parent = parent;
            _startTime = parent.Start;
            _duration = parent.Duration;
            _patternStartDate = parent.Start.Date;
            _patternEndDate = _patternStartDate;
            _dayOfWeekMask = ToMask(parent.Start.DayOfWeek);
            _dayOfMonth = parent.Start.Day;
            _monthOfYear = parent.Start.Month;
        }

        /// <summary>
        /// Gets the master appointment of the series.
        /// </summary>
        public Appointment ParentAppointment { get { return _parent; } }

        public RecurrenceTypeEnum RecurrenceType { get { return _recurrenceType; } set { _recurrenceType = value; Changed("RecurrenceType"); } }

        /// <summary>
        /// Gets or sets the number of days, weeks, months or years between occurrences.
        /// </summary>
        public int Interval
        {
            get { return _interval; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("Interval");
                _interval = value;
                Changed("Interval");
            }
        }

        public WeekDaysEnum DayOfWeekMask { get { return _dayOfWeekMask; } set { _dayOfWeekMask = value; Changed("DayOfWeekMask"); } }

        public int DayOfMonth
        {
            get { return _dayOfMonth; }
            set
            {
                if (value < 1 || value > 31)
                    throw new ArgumentOutOfRangeException("DayOfMonth");
                _dayOfMonth = value;
                Changed("DayOfMonth");
            }
        }

        public WeekOfMonthEnum Instance { get { return _instance; } set { _instance = value; Changed("Instance"); } }

        public int MonthOfYear
        {
            get { return _monthOfYear; }
            set
            {
                if (value < 1 || value > 12)
                    throw new ArgumentOutOfRangeException("MonthOfYear");
                _monthOfYear = value;
                Changed("MonthOfYear");
            }
        }

        public DateTime PatternStartDate { get { return _patternStartDate; } set { _patternStartDate = value.Date; Changed("PatternStartDate"); } }

        /// <summary>
        /// Gets or sets the last date of the series; used when <see cref="NoEndDate"/> is false and
        /// <see cref="Occurrences"/> is 0.
        /// </summary>
        public DateTime PatternEndDate
        {
            get { return _patternEndDate; }
            set
            {
                _patternEndDate = value.Date;
                _noEndDate = false;
                _occurrences = 0;
                Changed("PatternEndDate");
            }
        }

        public bool NoEndDate
        {
            get { return _noEndDate; }
            set
            {
                _noEndDate = value;
                if (value)
                    _occurrences = 0;
                Changed("NoEndDate");
            }
        }

        /// <summary>
        /// Gets or sets the number of occurrences the series ends after; 0 when it ends by date or never.
        /// </summary>
        public int Occurrences
        {
            get { return _occurrences; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("Occurrences");
                _occurrences = value;
                if (value > 0)
                    _noEndDate = false;
                Changed("Occurrences");
            }
        }

        /// <summary>
        /// Gets or sets the start of the occurrences; its time of day is the time each occurrence starts at.
        /// </summary>
        public DateTime StartTime { get { return _startTime; } set { _startTime = value; Changed("StartTime"); } }

        public DateTime EndTime
        {
            get { return _startTime + _duration; }
            set
            {
                if (value < _startTime)
                    throw new ArgumentOutOfRangeException("EndTime");
                _duration = value - _startTime;
                Changed("EndTime");
            }
        }

        public TimeSpan Duration
        {
            get { return _duration; }
            set
            {
                if (value < TimeSpan.Zero)
                    throw new ArgumentOutOfRangeException("Duration");
                _duration = value;
                Changed("Duration");
            }
        }

        /// <summary>
        /// Gets the occurrences that were changed.
        /// </summary>
        public AppointmentList Exceptions { get { return _exceptions; } }

        /// <summary>
        /// Gets the occurrences that were deleted.
        /// </summary>
        public AppointmentList RemovedOccurrences { get { return _removedOccurrences; } }

        /// <summary>
        /// Gets the days of <see cref="DayOfWeekMask"/>, Sunday first.
        /// </summary>
        public List<DayOfWeek> GetDaysOfWeek()
        {
            List<DayOfWeek> days = new List<DayOfWeek>();
            foreach (DayOfWeek day in DayOfWeekConverter.AllWeekDays)
            {
                if ((_dayOfWeekMask & ToMask(day)) != 0)
                    days.Add(day);
            }
            return days;
        }

        internal static WeekDaysEnum ToMask(DayOfWeek day)
        {
            return (WeekDaysEnum)(1 << (int)day);
        }

        #region occurrences

        /// <summary>
        /// Gets the dates of the series, in order, up to its end.
        /// </summary>
        internal IEnumerable<DateTime> GetDates()
        {
            int count = 0;
            foreach (DateTime date in GetCandidates())
            {
                if (date < _patternStartDate)
                    continue;
                if (!_noEndDate)
                {
                    if (_occurrences > 0 ? count >= _occurrences : date > _patternEndDate)
                        yield break;
                }
                count++;
                yield return date;
            }
        }

        // The dates the rule gives from the period of the pattern start on; a rule that matches no day
        // ends after a bounded number of periods.
        private IEnumerable<DateTime> GetCandidates()
        {
            DateTime start = _patternStartDate;
            int interval = Math.Max(1, _interval);
            const int LastYear = 9990;
            int empty = 0;
            switch (_recurrenceType)
            {
                case RecurrenceTypeEnum.ByDay:
                    for (DateTime d = start; d.Year < LastYear; d = d.AddDays(interval))
                        yield return d;
                    break;
                case RecurrenceTypeEnum.Workday:
                    for (DateTime d = start; d.Year < LastYear; d = d.AddDays(1))
                    {
                        if (d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday)
                            yield return d;
                    }
                    break;
                case RecurrenceTypeEnum.ByWeek:
                    if (_dayOfWeekMask == WeekDaysEnum.None)
                        break;
                    DayOfWeek weekStart = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                    for (DateTime w = start.AddDays(-(((int)start.DayOfWeek - (int)weekStart + 7) % 7)); w.Year < LastYear; w = w.AddDays(7 * interval))
                    {
                        for (int i = 0; i < 7; i++)
                        {
                            DateTime d = w.AddDays(i);
                            if ((_dayOfWeekMask & ToMask(d.DayOfWeek)) != 0)
                                yield return d;
                        }
                    }
                    break;
                case RecurrenceTypeEnum.ByMonthDay:
                case RecurrenceTypeEnum.ByMonthWeekday:
                case RecurrenceTypeEnum.ByYearDay:
                case RecurrenceTypeEnum.ByYearWeekday:
                    bool yearly = _recurrenceType == RecurrenceTypeEnum.ByYearDay || _recurrenceType == RecurrenceTypeEnum.ByYearWeekday;
                    bool byDay = _recurrenceType == RecurrenceTypeEnum.ByMonthDay || _recurrenceType == RecurrenceTypeEnum.ByYearDay;
                    DateTime m = yearly ? new DateTime(start.Year, Math.Max(1, _monthOfYear), 1) : new DateTime(start.Year, start.Month, 1);
                    for (; m.Year < LastYear && empty < 100; m = yearly ? m.AddYears(interval) : m.AddMonths(interval))
                    {
                        DateTime? d = byDay
                            ? m.AddDays(Math.Min(Math.Max(1, _dayOfMonth), DateTime.DaysInMonth(m.Year, m.Month)) - 1)
                            : GetInstanceDay(m);
                        if (d.HasValue)
                        {
                            empty = 0;
                            yield return d.Value;
                        }
                        else
                            empty++;
                    }
                    break;
            }
        }

        // The Instance day of the month that is one of the DayOfWeekMask days (or the last such day).
        private DateTime? GetInstanceDay(DateTime month)
        {
            WeekDaysEnum mask = _dayOfWeekMask == WeekDaysEnum.None ? WeekDaysEnum.AllDays : _dayOfWeekMask;
            int days = DateTime.DaysInMonth(month.Year, month.Month);
            if (_instance == WeekOfMonthEnum.Last)
            {
                for (int i = days - 1; i >= 0; i--)
                {
                    if ((mask & ToMask(month.AddDays(i).DayOfWeek)) != 0)
                        return month.AddDays(i);
                }
                return null;
            }
            int n = 0;
            for (int i = 0; i < days; i++)
            {
                if ((mask & ToMask(month.AddDays(i).DayOfWeek)) != 0 && ++n == (int)_instance)
                    return month.AddDays(i);
            }
            return null;
        }

        /// <summary>
        /// Gets the occurrences and exceptions of the series that overlap the given time range, in order.
        /// </summary>
        internal List<Appointment> GetOccurrences(DateTime start, DateTime end)
        {
            if (_occurrenceCache == null)
                _occurrenceCache = new Dictionary<DateTime, Appointment>();
            List<Appointment> list = new List<Appointment>();
            // An occurrence can begin before the range and still reach into it.
            DateTime first = start.Date - TimeSpan.FromDays(Math.Ceiling(Math.Max(0, (_startTime.TimeOfDay + _duration).TotalDays)));
            foreach (DateTime date in GetDates())
            {
                if (date >= end)
                    break;
                if (date < first || IsRemoved(date) || FindException(date) != null)
                    continue;
                Appointment occurrence;
                if (!_occurrenceCache.TryGetValue(date, out occurrence))
                {
                    occurrence = _parent.CreateOccurrence(date);
                    _occurrenceCache[date] = occurrence;
                }
                if (Overlaps(occurrence, start, end))
                    list.Add(occurrence);
            }
            foreach (Appointment exception in _exceptions)
            {
                exception.ParentCollection = _parent.ParentCollection;
                if (Overlaps(exception, start, end))
                    list.Add(exception);
            }
            return list;
        }

        private static bool Overlaps(Appointment app, DateTime start, DateTime end)
        {
            return app.Start < end && (app.End > start || (app.Duration == TimeSpan.Zero && app.Start >= start));
        }

        private bool IsRemoved(DateTime date)
        {
            foreach (Appointment app in _removedOccurrences)
            {
                if (app.OriginalDate == date)
                    return true;
            }
            return false;
        }

        private Appointment FindException(DateTime date)
        {
            foreach (Appointment app in _exceptions)
            {
                if (app.OriginalDate == date)
                    return app;
            }
            return null;
        }

        internal void AddException(Appointment occurrence)
        {
            if (!_exceptions.Contains(occurrence))
                _exceptions.Add(occurrence);
            if (_occurrenceCache != null)
                _occurrenceCache.Remove(occurrence.OriginalDate);
        }

        internal void RemoveOccurrence(Appointment occurrence)
        {
            _exceptions.Remove(occurrence);
            if (!_removedOccurrences.Contains(occurrence))
                _removedOccurrences.Add(occurrence);
            if (_occurrenceCache != null)
                _occurrenceCache.Remove(occurrence.OriginalDate);
        }

        /// <summary>
        /// Drops the made occurrences, so that they are made again from the master and the rule.
        /// </summary>
        internal void ResetOccurrences()
        {
            _occurrenceCache = null;
        }

        // The master's time was changed: the occurrences start at its time of day and last as long.
        internal void SyncWithMaster()
        {
            _startTime = _patternStartDate + _parent.Start.TimeOfDay;
            _duration = _parent.Duration;
            ResetOccurrences();
        }

        internal void CopyFrom(RecurrencePattern source)
        {
            _recurrenceType = source._recurrenceType;
            _interval = source._interval;
            _dayOfWeekMask = source._dayOfWeekMask;
            _dayOfMonth = source._dayOfMonth;
            _instance = source._instance;
            _monthOfYear = source._monthOfYear;
            _patternStartDate = source._patternStartDate;
            _patternEndDate = source._patternEndDate;
            _noEndDate = source._noEndDate;
            _occurrences = source._occurrences;
            _startTime = source._startTime;
            _duration = source._duration;
            ResetOccurrences();
        }

        // Restores an occurrence state read from a file: the date it had in the series.
        internal Appointment RestoreOccurrence(DateTime originalDate, bool removed)
        {
            Appointment occurrence = _parent.CreateOccurrence(originalDate);
            if (removed)
                RemoveOccurrence(occurrence);
            return occurrence;
        }

        private void Changed(string propertyName)
        {
            ResetOccurrences();
            // The master starts with the series and lasts as long as each occurrence.
            _parent.SetTimeFromPattern(_patternStartDate + _startTime.TimeOfDay, _duration);
            var eh = PropertyChanged;
            if (eh != null)
                eh(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region description

        /// <summary>
        /// Gets the rule in words, for example "Occurs every Monday effective 2.3.2026 from 9:00 to 10:00."
        /// </summary>
        public string Description
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                DateTimeFormatInfo dtf = culture.DateTimeFormat;
                StringBuilder sb = new StringBuilder();
                switch (_recurrenceType)
                {
                    case RecurrenceTypeEnum.ByDay:
                        sb.Append(_interval == 1 ? Item("Daily") : string.Format(culture, Item("EveryNDay"), _interval));
                        break;
                    case RecurrenceTypeEnum.Workday:
                        sb.Append(Item("OnWorkingDays"));
                        break;
                    case RecurrenceTypeEnum.ByWeek:
                        sb.Append(_interval == 1 ? string.Format(culture, Item("Weekly"), DaysText(dtf))
                            : string.Format(culture, Item("EveryNWeek"), _interval, DaysText(dtf)));
                        break;
                    case RecurrenceTypeEnum.ByMonthDay:
                        sb.Append(_interval == 1 ? string.Format(culture, Item("Monthly"), _dayOfMonth)
                            : string.Format(culture, Item("EveryNMonth"), _interval, _dayOfMonth));
                        break;
                    case RecurrenceTypeEnum.ByMonthWeekday:
                        sb.Append(_interval == 1 ? string.Format(culture, Item("MonthlyOnTheNWeekday"), Item(_instance.ToString()), DaysText(dtf))
                            : string.Format(culture, Item("EveryNMonthOnTheNWeekday"), _interval, Item(_instance.ToString()), DaysText(dtf)));
                        break;
                    case RecurrenceTypeEnum.ByYearDay:
                        sb.Append(string.Format(culture, Item("Yearly"), _dayOfMonth, dtf.GetMonthName(Math.Max(1, _monthOfYear))));
                        break;
                    case RecurrenceTypeEnum.ByYearWeekday:
                        sb.Append(string.Format(culture, Item("YearlyNth"), Item(_instance.ToString()), DaysText(dtf), dtf.GetMonthName(Math.Max(1, _monthOfYear))));
                        break;
                }
                string from = _patternStartDate.ToString("d", culture);
                string startTime = _startTime.ToString("t", culture);
                string endTime = EndTime.ToString("t", culture);
                if (_noEndDate)
                    sb.AppendFormat(culture, Item("Since"), from, startTime, endTime);
                else if (_occurrences > 0)
                    sb.AppendFormat(culture, Item("SinceNTimes"), from, startTime, endTime, _occurrences);
                else
                    sb.AppendFormat(culture, Item("SinceUntil"), from, _patternEndDate.ToString("d", culture), startTime, endTime);
                return sb.ToString();
            }
        }

        private string DaysText(DateTimeFormatInfo dtf)
        {
            if (_dayOfWeekMask == WeekDaysEnum.AllDays)
                return Item("Day");
            if (_dayOfWeekMask == WeekDaysEnum.Workdays)
                return Item("Weekday");
            if (_dayOfWeekMask == WeekDaysEnum.Weekend)
                return Item("Weekend");
            List<string> names = new List<string>();
            foreach (DayOfWeek day in GetDaysOfWeek())
                names.Add(dtf.GetDayName(day));
            return string.Join(", ", names.ToArray());
        }

        private static string Item(string key)
        {
            return ScheduleStrings.Item(key, CultureInfo.CurrentUICulture);
        }

        #endregion
    }
}

// The calendar settings of the schedule data layer that the WPF calendar (109) reads and writes through its
// CalendarHelper, and the week-day types it names; no part holds them. Written from those callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace C1.Schedule
{
    public partial class CalendarInfo
    {
        private readonly List<DateTime> _holidays = new List<DateTime>();
        private readonly List<DateTime> _weekendExceptions = new List<DateTime>();

        /// <summary>
        /// Gets or sets the first day of the week; the current culture's by default.
        /// </summary>
        public DayOfWeek WeekStart
        {
            get { return _weekStart; }
            set { if (_weekStart != value) { _weekStart = value; OnPropertyChanged("WeekStart"); } }
        }
        private DayOfWeek _weekStart = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

        /// <summary>
        /// Gets or sets the time of day the working day starts.
        /// </summary>
        public TimeSpan StartDayTime
        {
            get { return _startDayTime; }
            set { if (_startDayTime != value) { _startDayTime = value; OnPropertyChanged("StartDayTime"); } }
        }
        private TimeSpan _startDayTime = TimeSpan.FromHours(9);

        /// <summary>
        /// Gets or sets the time of day the working day ends.
        /// </summary>
        public TimeSpan EndDayTime
        {
            get { return _endDayTime; }
            set { if (_endDayTime != value) { _endDayTime = value; OnPropertyChanged("EndDayTime"); } }
        }
        private TimeSpan _endDayTime = TimeSpan.FromHours(18);

        /// <summary>
        /// Gets or sets the first date the calendar shows.
        /// </summary>
        public DateTime FirstDate
        {
            get { return _firstDate; }
            set { if (_firstDate != value) { _firstDate = value; OnSelectedDaysChanged("FirstDate"); } }
        }
        // Three calendar years around today by default: the WinForms month view lays out every week of the range, and
        // the views and forms add days and weeks to its ends.
        private DateTime _firstDate = new DateTime(DateTime.Today.Year - 1, 1, 1);

        /// <summary>
        /// Gets or sets the last date the calendar shows.
        /// </summary>
        public DateTime LastDate
        {
            get { return _lastDate; }
            set { if (_lastDate != value) { _lastDate = value; OnSelectedDaysChanged("LastDate"); } }
        }
        private DateTime _lastDate = new DateTime(DateTime.Today.Year + 1, 12, 31);

        /// <summary>
        /// Gets the holidays: dates that are not working days.
        /// </summary>
        public List<DateTime> Holidays
        {
            get { return _holidays; }
        }

        /// <summary>
        /// Gets the weekend dates that are working days.
        /// </summary>
        public List<DateTime> WeekendExceptions
        {
            get { return _weekendExceptions; }
        }

        /// <summary>
        /// Gets the name of a day of the week in a culture.
        /// </summary>
        public static string GetDayOfWeekName(DayOfWeek dayOfWeek, CultureInfo culture)
        {
            return (culture ?? CultureInfo.CurrentCulture).DateTimeFormat.GetDayName(dayOfWeek);
        }
    }

    /// <summary>
    /// Days of the week, as flags a set of days is made of.
    /// </summary>
    [Flags]
    public enum WeekDaysEnum
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        /// <summary>Monday to Friday.</summary>
        Workdays = Monday | Tuesday | Wednesday | Thursday | Friday,
        /// <summary>Saturday and Sunday.</summary>
        Weekend = Saturday | Sunday,
        /// <summary>Every day of the week.</summary>
        AllDays = Workdays | Weekend,
        /// <summary>The name the WPF schedule uses for <see cref="Workdays"/>.</summary>
        WorkDay = Workdays,
        /// <summary>The name the WPF schedule uses for <see cref="AllDays"/>.</summary>
        EveryDay = AllDays,
    }

    /// <summary>
    /// Converts a day of the week to and from its name in the given culture; an English name is read too.
    /// </summary>
    public class DayOfWeekConverter : EnumConverter
    {
        /// <summary>
        /// The days of the week in the order of the DayOfWeek enum, Sunday first.
        /// </summary>
        public static DayOfWeek[] AllWeekDays = { DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday,
            DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday };

        public DayOfWeekConverter()
            : base(typeof(DayOfWeek))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                text = text.Trim();
                foreach (var names in new[] { (culture ?? CultureInfo.CurrentCulture).DateTimeFormat, CultureInfo.InvariantCulture.DateTimeFormat })
                {
                    foreach (DayOfWeek day in AllWeekDays)
                    {
                        if (string.Equals(names.GetDayName(day), text, StringComparison.OrdinalIgnoreCase))
                        {
                            return day;
                        }
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DayOfWeek)
            {
                return CalendarInfo.GetDayOfWeekName((DayOfWeek)value, culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

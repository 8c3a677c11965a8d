// Calendar settings the schedule and calendar controls (081) read, which no part holds: the time scale,
// the working days and times, the date and time formats, week numbers and month names, and the change
// notifications the controls refresh on. Written from those callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace C1.Schedule
{
    public partial class CalendarInfo : INotifyPropertyChanged
    {
        private TimeSpan _timeScale = TimeSpan.FromMinutes(30);
        private string _dateFormatString;
        private string _timeFormatString;
        private readonly WorkDays _workDays;

        public CalendarInfo()
        {
            _workDays = new WorkDays(this);
        }

        /// <summary>Occurs when a setting changes (the name of the property is given).</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Occurs when the range of available days (FirstDate, LastDate) changes.</summary>
        public event EventHandler SelectedDaysChanged;

        /// <summary>Raises <see cref="PropertyChanged"/>.</summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnSelectedDaysChanged(string propertyName)
        {
            SelectedDaysChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(propertyName);
        }

        /// <summary>The length of one time slot of the day views; at least a minute, at most a day.</summary>
        public TimeSpan TimeScale
        {
            get { return _timeScale; }
            set
            {
                if (value < TimeSpan.FromMinutes(1) || value > TimeSpan.FromDays(1))
                    throw new ArgumentOutOfRangeException("value", value, "The time scale is from a minute to a day.");
                if (_timeScale != value)
                {
                    _timeScale = value;
                    OnPropertyChanged("TimeScale");
                }
            }
        }

        /// <summary>The end of the last available day (the day after <see cref="LastDate"/>, or the latest time).</summary>
        public DateTime LastTime
        {
            get { return LastDate.Date >= DateTime.MaxValue.Date ? DateTime.MaxValue : LastDate.Date.AddDays(1); }
        }

        /// <summary>The format dates are shown in; the culture's short date pattern when not set.</summary>
        public string DateFormatString
        {
            get { return string.IsNullOrEmpty(_dateFormatString) ? CultureInfo.DateTimeFormat.ShortDatePattern : _dateFormatString; }
            set
            {
                if (_dateFormatString != value)
                {
                    _dateFormatString = value;
                    OnPropertyChanged("DateFormatString");
                }
            }
        }

        /// <summary>The format times are shown in; the culture's short time pattern when not set.</summary>
        public string TimeFormatString
        {
            get { return string.IsNullOrEmpty(_timeFormatString) ? CultureInfo.DateTimeFormat.ShortTimePattern : _timeFormatString; }
            set
            {
                if (_timeFormatString != value)
                {
                    _timeFormatString = value;
                    OnPropertyChanged("TimeFormatString");
                }
            }
        }

        /// <summary>The days of the week that are working days (Monday to Friday by default).</summary>
        public WorkDays WorkDays
        {
            get { return _workDays; }
        }

        /// <summary>True when no day of the week is a working day.</summary>
        public bool NoWorkingDays
        {
            get { return _workDays.Count == 0; }
        }

        /// <summary>
        /// Whether the date is a working day: a holiday is not; a weekend exception is; otherwise its day of
        /// the week decides.
        /// </summary>
        public bool IsWorkingDay(DateTime date)
        {
            date = date.Date;
            if (_holidays.Contains(date))
                return false;
            if (_weekendExceptions.Contains(date))
                return true;
            return _workDays.Contains(date.DayOfWeek);
        }

        /// <summary>Whether the interval lies within the working hours (StartDayTime to EndDayTime) of its day.</summary>
        public bool IsWorkingInterval(DateTime start, DateTime end)
        {
            DateTime dayStart = start.Date.Add(StartDayTime);
            DateTime dayEnd = start.Date.Add(EndDayTime);
            return start >= dayStart && end <= dayEnd;
        }

        /// <summary>The week number of the date, with weeks starting on <see cref="WeekStart"/> (first four-day week rule
        /// of the culture's calendar).</summary>
        public int GetWeekOfYear(DateTime date)
        {
            CalendarWeekRule rule = CultureInfo.DateTimeFormat.CalendarWeekRule;
            return CultureInfo.Calendar.GetWeekOfYear(date, rule, WeekStart);
        }

        /// <summary>The name of a month (1 to 12) in the culture.</summary>
        public static string GetMonthName(int month, CultureInfo culture)
        {
            return (culture ?? CultureInfo.CurrentCulture).DateTimeFormat.GetMonthName(month);
        }

        internal void OnWorkDaysChanged()
        {
            OnPropertyChanged("WorkDays");
        }
    }

    /// <summary>The days of the week that are working days; a change is reported by the calendar settings.</summary>
    public class WorkDays : System.Collections.ObjectModel.Collection<DayOfWeek>
    {
        private readonly CalendarInfo _owner;

        internal WorkDays(CalendarInfo owner)
        {
            _owner = owner;
            foreach (DayOfWeek day in new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday })
                Items.Add(day);
        }

        protected override void InsertItem(int index, DayOfWeek item)
        {
            if (Contains(item))
                return;
            base.InsertItem(index, item);
            _owner.OnWorkDaysChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _owner.OnWorkDaysChanged();
        }

        protected override void SetItem(int index, DayOfWeek item)
        {
            base.SetItem(index, item);
            _owner.OnWorkDaysChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _owner.OnWorkDaysChanged();
        }
    }
}

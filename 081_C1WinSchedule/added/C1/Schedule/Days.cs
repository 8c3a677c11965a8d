// Schedule data layer: the days of a storage with their appointments, the dates that hold appointments
// (the calendar shows them bold), the appointment filter and the reminder event delegate; no part of the tree
// holds them. Written from the callers in 081_C1WinSchedule (C1Schedule, C1Calendar, BaseView, BaseGrid).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Schedule
{
    /// <summary>
    /// Which appointments a view shows: all, only those with a time, or only all-day events.
    /// </summary>
    public enum AppointmentFilterEnum
    {
        All, Appointment, Event
    }

    public delegate void CancelReminderEventHandler(object sender, CancelReminderEventArgs e);

    /// <summary>
    /// An observable collection, the base of the collections the schedule control binds to.
    /// </summary>
    public class C1ObservableCollection<T> : ObservableCollection<T>
    {
        public C1ObservableCollection()
        {
        }

        public C1ObservableCollection(IEnumerable<T> items)
            : base(items)
        {
        }
    }

    /// <summary>
    /// A sorted list of dates without repeats.
    /// </summary>
    public class DateList
    {
        private readonly List<DateTime> _items = new List<DateTime>();

        public List<DateTime> Items
        {
            get { return _items; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool Contains(DateTime date)
        {
            return _items.BinarySearch(date.Date) >= 0;
        }

        public void Add(DateTime date)
        {
            int i = _items.BinarySearch(date.Date);
            if (i < 0)
                _items.Insert(~i, date.Date);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public DateTime[] ToArray()
        {
            return _items.ToArray();
        }

        /// <summary>
        /// Gets the first date after the day of <paramref name="date"/>, or DateTime.MaxValue.
        /// </summary>
        public DateTime GetNextDate(DateTime date)
        {
            int i = _items.BinarySearch(date.Date);
            i = i < 0 ? ~i : i + 1;
            return i < _items.Count ? _items[i] : DateTime.MaxValue;
        }

        /// <summary>
        /// Gets the last date before the day of <paramref name="date"/>, or DateTime.MinValue.
        /// </summary>
        public DateTime GetPreviousDate(DateTime date)
        {
            int i = _items.BinarySearch(date.Date);
            i = (i < 0 ? ~i : i) - 1;
            return i >= 0 ? _items[i] : DateTime.MinValue;
        }
    }

    /// <summary>
    /// A day of the storage with the appointments (and occurrences) it holds.
    /// </summary>
    public class Day
    {
        private readonly DayCollection _owner;

        internal Day(DayCollection owner, DateTime date)
        {
            _owner = owner;
            Date = date.Date;
        }

        public DateTime Date { get; private set; }

        /// <summary>
        /// Gets the appointments and occurrences that overlap the day, in order of start.
        /// </summary>
        public AppointmentList Appointments
        {
            get { return _owner.Storage.AppointmentStorage.Appointments.GetOccurrences(Date, Date.AddDays(1)); }
        }
    }

    /// <summary>
    /// The days of a storage: the dates that hold appointments (<see cref="BoldedDates"/>) and the weeks of the
    /// storage's calendar.
    /// </summary>
    public partial class DayCollection
    {
        // A series without an end bolds this many of its occurrences.
        private const int MaxBoldedOccurrences = 1000;

        private readonly C1ScheduleStorage _storage;
        private DateList _boldedDates;

        /// <summary>
        /// Occurs when the dates that hold appointments may have changed.
        /// </summary>
        public event EventHandler BoldedDatesChanged;

        internal DayCollection(C1ScheduleStorage storage)
        {
            _storage = storage;
            AppointmentCollection apps = storage.AppointmentStorage.Appointments;
            apps.AppointmentAdded += OnAppointmentsChanged;
            apps.AppointmentChanged += OnAppointmentsChanged;
            apps.AppointmentRemoved += OnAppointmentsChanged;
        }

        internal C1ScheduleStorage Storage
        {
            get { return _storage; }
        }

        public Day this[DateTime date]
        {
            get { return new Day(this, date); }
        }

        /// <summary>
        /// Gets the dates that hold an appointment or an occurrence of a series.
        /// </summary>
        public DateList BoldedDates
        {
            get
            {
                if (_boldedDates == null)
                    _boldedDates = CollectDates();
                return _boldedDates;
            }
        }

        /// <summary>
        /// Gets the first day of the week of <paramref name="date"/> by the storage's week start.
        /// </summary>
        public DateTime GetFirstWeekDay(DateTime date)
        {
            return _storage.Info.GetFirstWeekDay(date);
        }

        /// <summary>
        /// Gets the last day of the week of <paramref name="date"/>.
        /// </summary>
        public DateTime GetLastWeekDay(DateTime date)
        {
            DateTime first = GetFirstWeekDay(date);
            // The week of the latest date ends at that date.
            return first > DateTime.MaxValue.Date.AddDays(-6) ? DateTime.MaxValue.Date : first.AddDays(6);
        }

        private DateList CollectDates()
        {
            DateList dates = new DateList();
            foreach (Appointment app in _storage.AppointmentStorage.Appointments)
            {
                if (app.RecurrenceState != RecurrenceStateEnum.Master)
                {
                    AddDays(dates, app);
                    continue;
                }
                RecurrencePattern pattern = app.GetRecurrencePattern();
                int count = 0;
                foreach (DateTime date in pattern.GetDates())
                {
                    if (++count > MaxBoldedOccurrences)
                        break;
                    foreach (Appointment occurrence in pattern.GetOccurrences(date, date.AddDays(1)))
                        AddDays(dates, occurrence);
                }
            }
            return dates;
        }

        private static void AddDays(DateList dates, Appointment app)
        {
            DateTime last = app.Duration > TimeSpan.Zero ? app.End.AddTicks(-1).Date : app.Start.Date;
            for (DateTime day = app.Start.Date; day <= last; day = day.AddDays(1))
                dates.Add(day);
        }

        private void OnAppointmentsChanged(object sender, AppointmentEventArgs e)
        {
            _boldedDates = null;
            var eh = BoldedDatesChanged;
            if (eh != null)
                eh(this, EventArgs.Empty);
        }
    }
}

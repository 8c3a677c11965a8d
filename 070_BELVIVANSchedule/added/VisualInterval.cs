// Written from its callers (C1SchedulerViewModel, AppointmentsCoverPane, TimeRuler, TimeSlotElement,
// CoverElementsPane); no part holds them. A visual interval is one time slot of a group in the view (its host
// element's DataContext): it keeps the appointments that fall in it. An interval appointment is an appointment as
// one chunk shows it, over the slots the chunk covers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using C1.Schedule;

namespace BELVIVAN.Schedule
{
    /// <summary>
    /// A time slot [StartTime, EndTime) of a group of the scheduler, with the appointments that fall in it.
    /// </summary>
    public class VisualInterval : INotifyPropertyChanged
    {
        private readonly C1Scheduler _scheduler;
        private readonly SchedulerGroupItem _group;
        private readonly DateTime _start;
        private readonly TimeSpan _duration;
        private readonly bool _collectsAppointments;
        private readonly List<Appointment> _appointments = new List<Appointment>();
        private bool _isSelected;

        /// <summary>
        /// Creates a slot of <paramref name="group"/> from <paramref name="start"/> lasting
        /// <paramref name="duration"/>; a slot that does not collect appointments only describes a time range
        /// (as the slot of a chunk does).
        /// </summary>
        public VisualInterval(C1Scheduler scheduler, SchedulerGroupItem group, DateTime start, TimeSpan duration, bool collectsAppointments)
        {
            _scheduler = scheduler;
            _group = group;
            _start = start;
            _duration = duration;
            _collectsAppointments = collectsAppointments;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public C1Scheduler Scheduler
        {
            get { return _scheduler; }
        }

        public SchedulerGroupItem Group
        {
            get { return _group; }
        }

        /// <summary>
        /// Gets the object the slot's group shows (a resource, category or contact), or null.
        /// </summary>
        public object Owner
        {
            get { return _group == null ? null : _group.Owner; }
        }

        public DateTime StartTime
        {
            get { return _start; }
        }

        public DateTime EndTime
        {
            get { return _start + _duration; }
        }

        /// <summary>
        /// Gets the length of the slot.
        /// </summary>
        public TimeSpan TimeScale
        {
            get { return _duration; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets the appointments in the slot.
        /// </summary>
        public IList<Appointment> Appointments
        {
            get { return _appointments.AsReadOnly(); }
        }

        /// <summary>
        /// Gets whether an appointment takes some of the slot's time (an appointment without length, at its
        /// start).
        /// </summary>
        public virtual bool Intersects(Appointment app)
        {
            if (app.Start == app.End)
                return app.Start >= StartTime && app.Start < EndTime;
            return app.Start < EndTime && app.End > StartTime;
        }

        internal virtual bool AddAppointment(Appointment app)
        {
            if (!_collectsAppointments || !Intersects(app) || _appointments.Contains(app))
                return false;
            _appointments.Add(app);
            OnPropertyChanged("Appointments");
            return true;
        }

        internal virtual bool RemoveAppointment(Appointment app)
        {
            if (!_appointments.Remove(app))
                return false;
            OnPropertyChanged("Appointments");
            return true;
        }

        internal virtual void ClearAppointments()
        {
            if (_appointments.Count > 0)
            {
                _appointments.Clear();
                OnPropertyChanged("Appointments");
            }
        }

        /// <summary>
        /// Adds to <paramref name="list"/> the slot's appointments that the pane's filter shows (events are
        /// all-day or multi-day appointments) and that the list does not hold yet.
        /// </summary>
        internal virtual void CollectAppointments(AppointmentsCoverPane pane, AppointmentFilterEnum filter, ref List<Appointment> list)
        {
            if (list == null)
                list = new List<Appointment>();
            foreach (Appointment app in _appointments)
            {
                if (filter == AppointmentFilterEnum.Event && !app.IsAllDayOrMultiDay)
                    continue;
                if (filter == AppointmentFilterEnum.Appointment && app.IsAllDayOrMultiDay)
                    continue;
                if (!list.Contains(app))
                    list.Add(app);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            return StartTime.ToString("g") + " - " + EndTime.ToString("g");
        }
    }

    /// <summary>
    /// A slot made of shorter slots (a day of a view whose scale is under a day, shown as one element).
    /// </summary>
    public class VisualIntervalGroup : VisualInterval
    {
        private readonly ObservableCollection<VisualInterval> _intervals = new ObservableCollection<VisualInterval>();

        /// <summary>
        /// Creates the slot from <paramref name="start"/> lasting <paramref name="duration"/>, cut into slots
        /// of <paramref name="scale"/>.
        /// </summary>
        public VisualIntervalGroup(C1Scheduler scheduler, SchedulerGroupItem group, DateTime start, TimeSpan duration, TimeSpan scale)
            : base(scheduler, group, start, duration, true)
        {
            if (scale <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException("scale");
            for (DateTime s = start; s < EndTime; s += scale)
            {
                TimeSpan length = s + scale > EndTime ? EndTime - s : scale;
                _intervals.Add(new VisualInterval(scheduler, group, s, length, true));
            }
        }

        /// <summary>
        /// Gets the shorter slots, in time order.
        /// </summary>
        public ObservableCollection<VisualInterval> VisualIntervals
        {
            get { return _intervals; }
        }

        internal override bool AddAppointment(Appointment app)
        {
            bool added = base.AddAppointment(app);
            foreach (VisualInterval vi in _intervals)
                vi.AddAppointment(app);
            return added;
        }

        internal override bool RemoveAppointment(Appointment app)
        {
            bool removed = base.RemoveAppointment(app);
            foreach (VisualInterval vi in _intervals)
                vi.RemoveAppointment(app);
            return removed;
        }

        internal override void ClearAppointments()
        {
            base.ClearAppointments();
            foreach (VisualInterval vi in _intervals)
                vi.ClearAppointments();
        }
    }

    /// <summary>
    /// An appointment as one chunk of the view shows it: the appointment and the slots the chunk covers.
    /// </summary>
    public class IntervalAppointment
    {
        private readonly VisualInterval _interval;
        private readonly Appointment _appointment;

        public IntervalAppointment(VisualInterval interval, Appointment appointment)
        {
            if (interval == null)
                throw new ArgumentNullException("interval");
            if (appointment == null)
                throw new ArgumentNullException("appointment");
            _interval = interval;
            _appointment = appointment;
        }

        public VisualInterval Interval
        {
            get { return _interval; }
        }

        public Appointment Appointment
        {
            get { return _appointment; }
        }

        /// <summary>
        /// Gets whether the appointment starts before the chunk's slots.
        /// </summary>
        public bool StartsBefore
        {
            get { return _appointment.Start < _interval.StartTime; }
        }

        /// <summary>
        /// Gets whether the appointment ends after the chunk's slots.
        /// </summary>
        public bool EndsAfter
        {
            get { return _appointment.End > _interval.EndTime; }
        }

        public override bool Equals(object obj)
        {
            var other = obj as IntervalAppointment;
            return other != null && other._appointment == _appointment && other._interval.StartTime == _interval.StartTime
                && other._interval.EndTime == _interval.EndTime && other._interval.Owner == _interval.Owner;
        }

        public override int GetHashCode()
        {
            return _appointment.GetHashCode() ^ _interval.StartTime.GetHashCode();
        }
    }

    /// <summary>
    /// Orders host elements by the start of the visual interval each shows (elements without one first).
    /// </summary>
    internal sealed class ElementWithIntervalComparer : IComparer<FrameworkElement>
    {
        public static readonly ElementWithIntervalComparer Default = new ElementWithIntervalComparer();

        public int Compare(FrameworkElement x, FrameworkElement y)
        {
            var a = x == null ? null : x.DataContext as VisualInterval;
            var b = y == null ? null : y.DataContext as VisualInterval;
            if (a == null)
                return b == null ? 0 : -1;
            if (b == null)
                return 1;
            return a.StartTime.CompareTo(b.StartTime);
        }
    }
}

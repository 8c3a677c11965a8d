// Schedule data layer: no part of the tree holds the C1.Schedule classes; written from the callers in
// 053_C1 and 081_C1WinSchedule (C1Schedule, AppointmentForm, C1Calendar).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Schedule
{
    /// <summary>
    /// A list of appointments, e.g. the occurrences in a time range.
    /// </summary>
    [Serializable]
    public partial class AppointmentList : List<Appointment>
    {
    }

    /// <summary>
    /// The appointments of a storage. Adding, changing and removing raise events.
    /// </summary>
    public partial class AppointmentCollection : Collection<Appointment>
    {
        public event EventHandler<AppointmentEventArgs> AppointmentAdded;
        public event EventHandler<AppointmentEventArgs> AppointmentChanged;
        public event EventHandler<AppointmentEventArgs> AppointmentRemoved;
        public event CancelAppointmentEventHandler AppointmentCustomAction;

        /// <summary>
        /// Gets the labels the appointments of the storage choose from.
        /// </summary>
        public LabelCollection Labels { get; internal set; }

        /// <summary>
        /// Gets the statuses the appointments of the storage choose from.
        /// </summary>
        public StatusCollection Statuses { get; internal set; }

        /// <summary>
        /// Gets the categories the appointments of the storage choose from.
        /// </summary>
        public CategoryCollection Categories { get; internal set; }

        /// <summary>
        /// Gets the resources the appointments of the storage choose from.
        /// </summary>
        public ResourceCollection Resources { get; internal set; }

        /// <summary>
        /// Gets the contacts the appointments of the storage link to.
        /// </summary>
        public ContactCollection Contacts { get; internal set; }

        /// <summary>
        /// Creates an appointment, adds it and returns it.
        /// </summary>
        public Appointment Add(DateTime start, TimeSpan duration)
        {
            Appointment app = new Appointment(start, duration);
            Add(app);
            return app;
        }

        /// <summary>
        /// Returns the appointments that overlap [start, end), ordered by start.
        /// </summary>
        public AppointmentList GetOccurrences(DateTime start, DateTime end)
        {
            AppointmentList list = new AppointmentList();
            foreach (Appointment app in this)
            {
                if (app.RecurrenceState == RecurrenceStateEnum.Master)
                    list.AddRange(app.GetRecurrencePattern().GetOccurrences(start, end));
                else if (app.Start < end && (app.End > start || (app.Duration == TimeSpan.Zero && app.Start >= start)))
                    list.Add(app);
            }
            list.Sort((a, b) => a.Start.CompareTo(b.Start));
            return list;
        }

        /// <summary>
        /// Reports every appointment changed, e.g. after the system time zone or date changed.
        /// </summary>
        public void RefreshData(bool full)
        {
            // The appointments are the storage's own (no bound data source to read again), so a full refresh
            // reports them changed as well; it must not remove them (the schedule asks for one whenever its
            // range of days changes).
            foreach (Appointment app in new List<Appointment>(this))
                OnAppointmentChanged(app);
        }

        protected override void InsertItem(int index, Appointment item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (item._parentCollection != null && item._parentCollection != this)
                item._parentCollection.Remove(item);
            else if (Contains(item))
                return;
            base.InsertItem(index, item);
            item._parentCollection = this;
            var eh = AppointmentAdded;
            if (eh != null)
                eh(this, new AppointmentEventArgs(item));
        }

        protected override void SetItem(int index, Appointment item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            Appointment item = this[index];
            base.RemoveItem(index);
            item._parentCollection = null;
            var eh = AppointmentRemoved;
            if (eh != null)
                eh(this, new AppointmentEventArgs(item));
        }

        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(Count - 1);
        }

        internal void OnAppointmentChanged(Appointment app)
        {
            var eh = AppointmentChanged;
            if (eh != null)
                eh(this, new AppointmentEventArgs(app));
        }

        /// <summary>
        /// Raises AppointmentCustomAction for the appointment; returns false when a handler canceled it.
        /// </summary>
        internal bool OnAppointmentCustomAction(Appointment app)
        {
            var eh = AppointmentCustomAction;
            CancelAppointmentEventArgs e = new CancelAppointmentEventArgs(app);
            if (eh != null)
                eh(this, e);
            return !e.Cancel;
        }
    }
}

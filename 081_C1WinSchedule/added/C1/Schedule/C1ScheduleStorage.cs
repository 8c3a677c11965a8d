// Schedule data layer: no part of the tree holds the C1.Schedule classes; written from the callers in
// 053_C1 (C1.Win.Schedule.C1ScheduleStorage) and 081_C1WinSchedule (C1Schedule: Export/Import, AppointmentsLoaded).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace C1.Schedule
{
    /// <summary>
    /// File formats of appointment export and import.
    /// </summary>
    public enum FileFormatEnum
    {
        XML, ICAL, Binary
    }

    /// <summary>
    /// Calendar settings of a storage: culture and the kind of the stored times.
    /// </summary>
    public partial class CalendarInfo
    {
        private CultureInfo _cultureInfo = CultureInfo.CurrentCulture;

        /// <summary>
        /// Gets the culture of the current thread.
        /// </summary>
        public static CultureInfo Culture
        {
            get { return CultureInfo.CurrentCulture; }
        }

        public CultureInfo CultureInfo
        {
            get { return _cultureInfo; }
            set { _cultureInfo = value ?? CultureInfo.CurrentCulture; OnPropertyChanged("CultureInfo"); }
        }

        /// <summary>
        /// Gets or sets the kind of the appointment times kept in the storage.
        /// </summary>
        public DateTimeKind DateTimeKind { get; set; } = DateTimeKind.Local;
    }

    /// <summary>
    /// Keeps the appointments of a storage.
    /// </summary>
    public partial class AppointmentStorage : BaseStorage<Appointment, AppointmentMappingCollection>
    {
        private readonly AppointmentCollection _appointments = new AppointmentCollection();

        public AppointmentCollection Appointments
        {
            get { return _appointments; }
        }

        /// <summary>
        /// Re-reads the appointments: from the data source when bound, else every appointment is reported changed.
        /// </summary>
        public void ResetBindings(bool metadataChanged)
        {
            if (DataSource != null) base.ResetBindings(metadataChanged); else _appointments.RefreshData(false);
        }
    }

    /// <summary>
    /// A pending reminder of an appointment.
    /// </summary>
    public class Reminder
    {
        private ReminderCollection _collection;
        private DateTime? _snoozedUntil;

        internal Reminder(Appointment appointment, ReminderCollection collection)
        {
            Appointment = appointment;
            _collection = collection;
        }

        public Appointment Appointment { get; private set; }

        /// <summary>
        /// Gets the appointment the reminder is for.
        /// </summary>
        public Appointment ParentAppointment
        {
            get { return Appointment; }
        }

        /// <summary>
        /// Gets the text the reminder is shown with: the subject of its appointment.
        /// </summary>
        public string Caption
        {
            get { return Appointment.Subject; }
        }

        /// <summary>
        /// Gets or sets whether the reminder has fired and is shown.
        /// </summary>
        public bool IsActive { get; set; }

        public DateTime NextReminderDate
        {
            get { return _snoozedUntil ?? Appointment.Start - Appointment.ReminderTimeBeforeStart; }
        }

        /// <summary>
        /// Puts the reminder off for the given time from now.
        /// </summary>
        public void Snooze(TimeSpan interval)
        {
            DateTime now = _collection != null ? _collection.Now : DateTime.Now;
            _snoozedUntil = now + interval;
            IsActive = false;
            if (_collection != null)
                _collection.OnReminderSnooze(this);
        }

        /// <summary>
        /// Turns the reminder of the appointment off and removes it.
        /// </summary>
        public void Dismiss()
        {
            IsActive = false;
            ReminderCollection collection = _collection;
            _collection = null;
            if (collection != null)
                collection.Remove(this);
            Appointment.ReminderSet = false;
        }
    }

    public class ReminderEventArgs : EventArgs
    {
        public ReminderEventArgs(Reminder reminder)
        {
            Reminder = reminder;
        }

        public Reminder Reminder { get; private set; }
    }

    public class CancelReminderEventArgs : ReminderEventArgs
    {
        public CancelReminderEventArgs(Reminder reminder)
            : base(reminder)
        {
        }

        public bool Cancel { get; set; }
    }

    /// <summary>
    /// The reminders of the appointments that have ReminderSet and have not started yet.
    /// </summary>
    public class ReminderCollection : Collection<Reminder>
    {
        // How often due reminders are looked for while there are any.
        private static readonly TimeSpan CheckPeriod = TimeSpan.FromSeconds(10);

        private readonly C1ScheduleStorage _storage;
        private System.Threading.Timer _timer;
        private readonly object _sync = new object();

        public event EventHandler<ReminderEventArgs> ReminderAdd;
        public event EventHandler<ReminderEventArgs> ReminderChange;
        public event EventHandler<ReminderEventArgs> ReminderFire;
        public event EventHandler<ReminderEventArgs> ReminderRemove;
        public event EventHandler<ReminderEventArgs> ReminderSnooze;

        internal ReminderCollection(C1ScheduleStorage storage)
        {
            _storage = storage;
        }

        internal DateTime Now
        {
            get { return _storage.Now; }
        }

        /// <summary>
        /// Rebuilds the reminders from the appointments, e.g. after the system time changed; a reminder
        /// stays (with its snooze time) while its appointment still wants it.
        /// </summary>
        public void UpdateAll()
        {
            DateTime now = _storage.Now;
            var old = new Dictionary<Appointment, Reminder>();
            foreach (Reminder reminder in this)
                old[reminder.Appointment] = reminder;
            var wanted = new List<Appointment>();
            foreach (Appointment app in _storage.AppointmentStorage.Appointments)
            {
                if (app.ReminderSet && app.Start > now)
                    wanted.Add(app);
            }
            foreach (Reminder reminder in new List<Reminder>(this))
            {
                if (!wanted.Contains(reminder.Appointment))
                    Remove(reminder);
            }
            foreach (Appointment app in wanted)
            {
                Reminder reminder;
                if (old.TryGetValue(app, out reminder))
                    Raise(ReminderChange, reminder);
                else
                    Add(new Reminder(app, this));
            }
        }

        /// <summary>
        /// Fires the reminders that are due at the given time and not shown yet; the storage's timer calls it
        /// (on a thread-pool thread) while there are reminders.
        /// </summary>
        internal void FireDue(DateTime now)
        {
            List<Reminder> reminders;
            lock (_sync)
                reminders = new List<Reminder>(this);
            foreach (Reminder reminder in reminders)
            {
                if (!reminder.IsActive && reminder.NextReminderDate <= now)
                    Raise(ReminderFire, reminder);
            }
        }

        protected override void InsertItem(int index, Reminder item)
        {
            lock (_sync)
                base.InsertItem(index, item);
            // Added is raised first, so the timer's thread cannot fire the reminder before it is announced.
            Raise(ReminderAdd, item);
            if (_timer == null)
                _timer = new System.Threading.Timer(state => FireDue(_storage.Now), null, TimeSpan.Zero, CheckPeriod);
        }

        internal void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        protected override void RemoveItem(int index)
        {
            Reminder item = this[index];
            lock (_sync)
                base.RemoveItem(index);
            Raise(ReminderRemove, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(Count - 1);
        }

        internal void OnReminderSnooze(Reminder reminder)
        {
            Raise(ReminderSnooze, reminder);
        }

        private void Raise(EventHandler<ReminderEventArgs> handler, Reminder reminder)
        {
            if (handler != null)
                handler(this, new ReminderEventArgs(reminder));
        }
    }

    /// <summary>
    /// The appointments whose action (a command) is still to run at their start.
    /// </summary>
    public class ActionCollection : Collection<Appointment>
    {
        private readonly C1ScheduleStorage _storage;

        internal ActionCollection(C1ScheduleStorage storage)
        {
            _storage = storage;
        }

        /// <summary>
        /// Rebuilds the pending actions from the appointments, e.g. after the system time changed.
        /// </summary>
        public void UpdateAll()
        {
            Clear();
            DateTime now = _storage.Now;
            foreach (Appointment app in _storage.AppointmentStorage.Appointments)
            {
                if (!string.IsNullOrEmpty(app.Action.Command) && app.Start > now)
                    Add(app);
            }
        }
    }

    /// <summary>
    /// Keeps schedule data: appointments, reminders, actions and calendar settings; exports and imports appointments.
    /// </summary>
    public class C1ScheduleStorage : StorageComponent
    {
        private readonly AppointmentStorage _appointmentStorage = new AppointmentStorage();
        private readonly LabelStorage _labelStorage = new LabelStorage();
        private readonly StatusStorage _statusStorage = new StatusStorage();
        private readonly CategoryStorage _categoryStorage = new CategoryStorage();
        private readonly ResourceStorage _resourceStorage = new ResourceStorage();
        private readonly ContactStorage _contactStorage = new ContactStorage();
        private readonly ContactStorage _ownerStorage = new ContactStorage();
        private readonly DayCollection _days;
        private readonly CalendarInfo _info = new CalendarInfo();
        private readonly ReminderCollection _reminders;
        private readonly ActionCollection _actions;

        /// <summary>
        /// Occurs when appointments have been loaded by <see cref="Import(Stream, FileFormatEnum)"/>.
        /// </summary>
        public event EventHandler AppointmentsLoaded;

        public C1ScheduleStorage()
        {
            _reminders = new ReminderCollection(this);
            _actions = new ActionCollection(this);
            AppointmentCollection apps = _appointmentStorage.Appointments;
            apps.Labels = _labelStorage.Labels;
            apps.Statuses = _statusStorage.Statuses;
            apps.Categories = _categoryStorage.Categories;
            apps.Resources = _resourceStorage.Resources;
            apps.Contacts = _contactStorage.Contacts;
            apps.CalendarInfo = _info;
            apps.Storage = this;
            _days = new DayCollection(this);
        }

        /// <summary>
        /// Gets the days of the storage: the dates that hold appointments and the weeks of its calendar.
        /// </summary>
        public DayCollection Days { get { return _days; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _reminders.StopTimer();
            base.Dispose(disposing);
        }

        public LabelStorage LabelStorage { get { return _labelStorage; } }
        public StatusStorage StatusStorage { get { return _statusStorage; } }
        public CategoryStorage CategoryStorage { get { return _categoryStorage; } }
        public ResourceStorage ResourceStorage { get { return _resourceStorage; } }
        public ContactStorage ContactStorage { get { return _contactStorage; } }

        /// <summary>
        /// Gets the storage of the owners of the schedule (the contacts whose appointments it shows).
        /// </summary>
        public ContactStorage OwnerStorage { get { return _ownerStorage; } }

        public AppointmentStorage AppointmentStorage { get { return _appointmentStorage; } }
        public CalendarInfo Info { get { return _info; } }
        public ReminderCollection Reminders { get { return _reminders; } }
        public ActionCollection Actions { get { return _actions; } }

        internal DateTime Now
        {
            get { return _info.DateTimeKind == DateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now; }
        }

        #region export / import

        public void Export(string fileName, FileFormatEnum format)
        {
            Export(fileName, null, format);
        }

        /// <summary>
        /// Exports the given appointment or appointment list (all appointments when null) to a file.
        /// </summary>
        public void Export(string fileName, object data, FileFormatEnum format)
        {
            using (Stream stream = File.Create(fileName))
                Export(stream, data, format);
        }

        public void Export(Stream stream, FileFormatEnum format)
        {
            Export(stream, null, format);
        }

        public void Export(Stream stream, object data, FileFormatEnum format)
        {
            IEnumerable<Appointment> apps = data is Appointment ? new Appointment[] { (Appointment)data }
                : (data as IEnumerable<Appointment>) ?? _appointmentStorage.Appointments;
            switch (format)
            {
                case FileFormatEnum.XML:
                    ScheduleFileFormats.WriteXml(stream, this, apps);
                    break;
                case FileFormatEnum.ICAL:
                    ScheduleFileFormats.WriteICal(stream, apps);
                    break;
                default:
                    new BinaryFormatter().Serialize(stream, new object[] {
                        new List<Label>(_labelStorage.Labels).ToArray(), new List<Status>(_statusStorage.Statuses).ToArray(),
                        new List<Category>(_categoryStorage.Categories).ToArray(), new List<Resource>(_resourceStorage.Resources).ToArray(),
                        new List<Contact>(_contactStorage.Contacts).ToArray(), new List<Contact>(_ownerStorage.Contacts).ToArray(),
                        new List<Appointment>(apps).ToArray() });
                    break;
            }
        }

        /// <summary>
        /// Replaces the appointments with those read from a file.
        /// </summary>
        public void Import(string fileName, FileFormatEnum format)
        {
            using (Stream stream = File.OpenRead(fileName))
                Import(stream, format);
        }

        public void Import(Stream stream, FileFormatEnum format)
        {
            IList<Appointment> apps;
            switch (format)
            {
                case FileFormatEnum.XML:
                    apps = ScheduleFileFormats.ReadXml(stream, this);
                    break;
                case FileFormatEnum.ICAL:
                    apps = ScheduleFileFormats.ReadICal(stream);
                    break;
                default:
                    object[] data = (object[])new BinaryFormatter().Deserialize(stream);
                    MergeObjects(_labelStorage.Labels, (Label[])data[0]);
                    MergeObjects(_statusStorage.Statuses, (Status[])data[1]);
                    MergeObjects(_categoryStorage.Categories, (Category[])data[2]);
                    MergeObjects(_resourceStorage.Resources, (Resource[])data[3]);
                    MergeObjects(_contactStorage.Contacts, (Contact[])data[4]);
                    MergeObjects(_ownerStorage.Contacts, (Contact[])data[5]);
                    apps = (Appointment[])data[6];
                    foreach (Appointment app in apps)
                        ResolveObjects(app);
                    break;
            }
            AppointmentCollection coll = _appointmentStorage.Appointments;
            coll.Clear();
            foreach (Appointment app in apps)
                coll.Add(app);
            _reminders.UpdateAll();
            _actions.UpdateAll();
            var eh = AppointmentsLoaded;
            if (eh != null)
                eh(this, EventArgs.Empty);
        }

        /// <summary>
        /// Takes the objects read from a file into a collection: an object the collection has (by identifier)
        /// gets the read text and color, the others are added.
        /// </summary>
        internal static void MergeObjects<T>(BaseObjectCollection<T> target, IEnumerable<T> items) where T : BaseObject
        {
            foreach (T item in items)
            {
                T existing = target[item.Id];
                if (existing == null)
                {
                    target.Add(item);
                    continue;
                }
                existing.Text = item.Text;
                existing.MenuCaption = item.MenuCaption;
                existing.Color = item.Color;
                Status status = existing as Status;
                if (status != null)
                    status.StatusType = ((Status)(object)item).StatusType;
            }
        }

        // A deserialized appointment holds copies of the objects it refers to: it gets the storage's own.
        private void ResolveObjects(Appointment app)
        {
            if (app.Label != null)
                app.Label = Resolve(_labelStorage.Labels, app.Label);
            if (app.BusyStatus != null)
                app.BusyStatus = Resolve(_statusStorage.Statuses, app.BusyStatus);
            ResolveList(_categoryStorage.Categories, app.Categories);
            ResolveList(_resourceStorage.Resources, app.Resources);
            ResolveList(_contactStorage.Contacts, app.Links);
            if (app.RecurrenceState == RecurrenceStateEnum.Master)
            {
                foreach (Appointment exception in app.GetRecurrencePattern().Exceptions)
                    ResolveObjects(exception);
            }
        }

        private static T Resolve<T>(BaseObjectCollection<T> collection, T item) where T : BaseObject
        {
            T own = collection[item.Id];
            if (own == null)
            {
                collection.Add(item);
                own = item;
            }
            return own;
        }

        private static void ResolveList<T>(BaseObjectCollection<T> collection, BaseList<T> list) where T : BaseObject
        {
            list.Owner = collection;
            for (int i = 0; i < list.Count; i++)
                list[i] = Resolve(collection, list[i]);
        }

        #endregion
    }

    /// <summary>
    /// The base of the components that hold the data of a schedule or a Gantt view.
    /// </summary>
    public partial class StorageComponent : Component
    {
    }
}

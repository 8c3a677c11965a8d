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
            set { _cultureInfo = value ?? CultureInfo.CurrentCulture; }
        }

        /// <summary>
        /// Gets or sets the kind of the appointment times kept in the storage.
        /// </summary>
        public DateTimeKind DateTimeKind { get; set; } = DateTimeKind.Local;
    }

    /// <summary>
    /// Keeps the appointments of a storage.
    /// </summary>
    public class AppointmentStorage
    {
        private readonly AppointmentCollection _appointments = new AppointmentCollection();

        public AppointmentCollection Appointments
        {
            get { return _appointments; }
        }

        /// <summary>
        /// Re-reads the appointments: every appointment is reported changed.
        /// </summary>
        public void ResetBindings(bool metadataChanged)
        {
            _appointments.RefreshData(false);
        }
    }

    /// <summary>
    /// A pending reminder of an appointment.
    /// </summary>
    public class Reminder
    {
        internal Reminder(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; private set; }

        public DateTime NextReminderDate
        {
            get { return Appointment.Start - Appointment.ReminderTimeBeforeStart; }
        }
    }

    /// <summary>
    /// The reminders of the appointments that have ReminderSet and have not started yet.
    /// </summary>
    public class ReminderCollection : Collection<Reminder>
    {
        private readonly C1ScheduleStorage _storage;

        internal ReminderCollection(C1ScheduleStorage storage)
        {
            _storage = storage;
        }

        /// <summary>
        /// Rebuilds the reminders from the appointments, e.g. after the system time changed.
        /// </summary>
        public void UpdateAll()
        {
            Clear();
            DateTime now = _storage.Now;
            foreach (Appointment app in _storage.AppointmentStorage.Appointments)
            {
                if (app.ReminderSet && app.Start > now)
                    Add(new Reminder(app));
            }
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
    public class C1ScheduleStorage : Component
    {
        private readonly AppointmentStorage _appointmentStorage = new AppointmentStorage();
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
        }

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
                    ScheduleFileFormats.WriteXml(stream, apps);
                    break;
                case FileFormatEnum.ICAL:
                    ScheduleFileFormats.WriteICal(stream, apps);
                    break;
                default:
                    new BinaryFormatter().Serialize(stream, new List<Appointment>(apps).ToArray());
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
                    apps = ScheduleFileFormats.ReadXml(stream);
                    break;
                case FileFormatEnum.ICAL:
                    apps = ScheduleFileFormats.ReadICal(stream);
                    break;
                default:
                    apps = (Appointment[])new BinaryFormatter().Deserialize(stream);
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

        #endregion
    }
}

// Schedule data layer: no part of the tree holds the C1.Schedule classes; written from the callers in
// 053_C1 and 081_C1WinSchedule (AppointmentForm, C1Schedule, BaseView).
using System;
using System.IO;

namespace C1.Schedule
{
    /// <summary>
    /// Kind of the action run at the start of an appointment.
    /// </summary>
    public enum ActionTypeEnum
    {
        StandardAction, CustomAction
    }

    /// <summary>
    /// The action of an appointment: a command started with its parameters.
    /// </summary>
    [Serializable]
    public class Action
    {
        public ActionTypeEnum Type { get; set; }
        public string Command { get; set; }
        public string Parameters { get; set; }
    }

    /// <summary>
    /// A scheduled event: subject, time span and reminder.
    /// </summary>
    [Serializable]
    public partial class Appointment : BasePersistableObject
    {
        private Guid _id = Guid.NewGuid();
        private string _subject = string.Empty;
        private string _location = string.Empty;
        private string _body = string.Empty;
        private DateTime _start;
        private TimeSpan _duration;
        private bool _allDayEvent;
        private bool _reminderSet;
        private TimeSpan _reminderTimeBeforeStart = TimeSpan.FromMinutes(15);
        private Action _action = new Action();
        private Appointment _saved;
        private bool _isEdit;
        private bool _dirty;

        [NonSerialized]
        internal AppointmentCollection _parentCollection;

        public Appointment()
            : this(DateTime.Today, TimeSpan.FromMinutes(30))
        {
        }

        public Appointment(DateTime start, TimeSpan duration)
        {
            _start = start;
            _duration = duration;
        }

        public Appointment(DateTime start, DateTime end)
            : this(start, end - start)
        {
        }

        public Guid Id { get { return _id; } internal set { _id = value; } }

        public string Subject { get { return _subject; } set { _subject = value ?? string.Empty; SetDirty(); } }
        public string Location { get { return _location; } set { _location = value ?? string.Empty; SetDirty(); } }
        public string Body { get { return _body; } set { _body = value ?? string.Empty; SetDirty(); } }

        /// <summary>
        /// Gets or sets the start; setting it moves the appointment and keeps its duration.
        /// </summary>
        public DateTime Start { get { return _start; } set { _start = value; SetDirty(); } }

        /// <summary>
        /// Gets or sets the end; setting it changes the duration.
        /// </summary>
        public DateTime End
        {
            get { return _start + _duration; }
            set
            {
                if (value < _start)
                    throw new ArgumentOutOfRangeException("End");
                _duration = value - _start;
                SetDirty();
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
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets whether the appointment takes whole days; setting it snaps Start and End to midnight.
        /// </summary>
        public bool AllDayEvent
        {
            get { return _allDayEvent; }
            set
            {
                _allDayEvent = value;
                if (value)
                {
                    DateTime end = End;
                    _start = _start.Date;
                    int days = (int)Math.Ceiling((end - _start).TotalDays);
                    _duration = TimeSpan.FromDays(Math.Max(1, days));
                }
                SetDirty();
            }
        }

        public bool ReminderSet { get { return _reminderSet; } set { _reminderSet = value; SetDirty(); } }
        public TimeSpan ReminderTimeBeforeStart { get { return _reminderTimeBeforeStart; } set { _reminderTimeBeforeStart = value; SetDirty(); } }
        public Action Action { get { return _action; } }
        public object Tag { get; set; }

        public AppointmentCollection ParentCollection { get { return _parentCollection; } internal set { _parentCollection = value; } }
        public bool IsEdit { get { return _isEdit; } }

        /// <summary>
        /// Starts an edit: changes are reported once, at <see cref="EndEdit"/>, or dropped by <see cref="CancelEdit"/>.
        /// </summary>
        public void BeginEdit()
        {
            if (_isEdit)
                return;
            _saved = (Appointment)MemberwiseClone();
            BeginEditDetails(_saved);
            _isEdit = true;
            _dirty = false;
        }

        public void EndEdit()
        {
            if (!_isEdit)
                return;
            _isEdit = false;
            _saved = null;
            if (_dirty)
                SetDirty();
            // A new series made in the appointment form joins its collection when its edit ends (the form's Save adds
            // only single appointments).
            if (_pattern != null && _parentCollection != null && !_parentCollection.Contains(this))
                _parentCollection.Add(this);
        }

        public void CancelEdit()
        {
            if (!_isEdit)
                return;
            Appointment s = _saved;
            _subject = s._subject; _location = s._location; _body = s._body;
            _start = s._start; _duration = s._duration; _allDayEvent = s._allDayEvent;
            _reminderSet = s._reminderSet; _reminderTimeBeforeStart = s._reminderTimeBeforeStart;
            CancelEditDetails(s);
            _isEdit = false;
            _saved = null;
            _dirty = false;
        }

        /// <summary>
        /// Marks the appointment changed and tells its collection (deferred while editing).
        /// </summary>
        public void SetDirty()
        {
            if (_isEdit)
            {
                _dirty = true;
                return;
            }
            OnChangedDetails();
            // A new appointment that only knows its collection (an open appointment form's, added on Save) is not
            // reported: the view would show it, and keep it when the form is cancelled. Occurrences are reported.
            if (_parentCollection != null && (_parentRecurrence != null || _parentCollection.Contains(this)))
                _parentCollection.OnAppointmentChanged(this);
        }

        /// <summary>
        /// Removes the appointment from its collection.
        /// </summary>
        public void Delete()
        {
            if (RemoveFromRecurrence())
                return;
            if (_parentCollection != null)
                _parentCollection.Remove(this);
        }

        /// <summary>
        /// Returns a file name (without extension) made of the subject, for exporting this appointment.
        /// </summary>
        public string GetFileName()
        {
            string name = string.IsNullOrEmpty(_subject) ? "Untitled" : _subject;
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return name;
        }

        public override string ToString()
        {
            return _subject;
        }
    }

    /// <summary>
    /// Data of the appointment events.
    /// </summary>
    public class AppointmentEventArgs : EventArgs
    {
        public AppointmentEventArgs(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; private set; }
    }

    /// <summary>
    /// Data of a cancelable appointment event.
    /// </summary>
    public class CancelAppointmentEventArgs : AppointmentEventArgs
    {
        public CancelAppointmentEventArgs(Appointment appointment)
            : base(appointment)
        {
        }

        public bool Cancel { get; set; }
    }

    public delegate void CancelAppointmentEventHandler(object sender, CancelAppointmentEventArgs e);
}

// Schedule data layer: what an appointment keeps besides its time (label, status, categories, resources,
// contacts, importance) and its place in a recurrence; no part of the tree holds it. Written from the callers
// in 081_C1WinSchedule (AppointmentForm, RecurrenceForm, C1Schedule, BaseView).
using System;

namespace C1.Schedule
{
    public enum ImportanceEnum
    {
        Low, Normal, High
    }

    /// <summary>
    /// The place of an appointment in a recurrence.
    /// </summary>
    public enum RecurrenceStateEnum
    {
        /// <summary>A single appointment.</summary>
        NotRecurring,
        /// <summary>The appointment that holds the recurrence pattern.</summary>
        Master,
        /// <summary>An occurrence made from the pattern.</summary>
        Occurrence,
        /// <summary>An occurrence that was changed.</summary>
        Exception,
        /// <summary>An occurrence that was deleted.</summary>
        Removed
    }

    public partial class Appointment
    {
        private Label _label;
        private Status _busyStatus;
        private CategoryList _categories = new CategoryList();
        private ResourceList _resources = new ResourceList();
        private ContactList _links = new ContactList();
        private bool _private;
        private ImportanceEnum _importance = ImportanceEnum.Normal;
        private bool _reminderOverrideDefault;
        private RecurrencePattern _pattern;
        private RecurrenceStateEnum _recurrenceState = RecurrenceStateEnum.NotRecurring;
        private Appointment _parentRecurrence;
        // The date of the occurrence in the pattern; an exception keeps it when its start moves.
        private DateTime _originalDate;

        public Label Label { get { return _label; } set { _label = value; SetDirty(); } }
        public Status BusyStatus { get { return _busyStatus; } set { _busyStatus = value; SetDirty(); } }
        public bool Private { get { return _private; } set { _private = value; SetDirty(); } }
        public ImportanceEnum Importance { get { return _importance; } set { _importance = value; SetDirty(); } }
        public bool ReminderOverrideDefault { get { return _reminderOverrideDefault; } set { _reminderOverrideDefault = value; SetDirty(); } }

        /// <summary>
        /// Gets or sets the categories of the appointment, chosen from the storage's categories.
        /// </summary>
        public CategoryList Categories
        {
            get
            {
                if (_categories.Owner == null && _parentCollection != null)
                    _categories.Owner = _parentCollection.Categories;
                return _categories;
            }
            set
            {
                _categories = new CategoryList(_categories.Owner);
                if (value != null)
                    _categories.AddRange(value);
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the resources the appointment uses, chosen from the storage's resources.
        /// </summary>
        public ResourceList Resources
        {
            get
            {
                if (_resources.Owner == null && _parentCollection != null)
                    _resources.Owner = _parentCollection.Resources;
                return _resources;
            }
            set
            {
                _resources = new ResourceList(_resources.Owner);
                if (value != null)
                    _resources.AddRange(value);
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the contacts the appointment is linked to, chosen from the storage's contacts.
        /// </summary>
        public ContactList Links
        {
            get
            {
                if (_links.Owner == null && _parentCollection != null)
                    _links.Owner = _parentCollection.Contacts;
                return _links;
            }
            set
            {
                _links = new ContactList(_links.Owner);
                if (value != null)
                    _links.AddRange(value);
                SetDirty();
            }
        }

        #region recurrence

        public RecurrenceStateEnum RecurrenceState
        {
            get { return _recurrenceState; }
        }

        /// <summary>
        /// Gets whether the appointment is the master, an occurrence or an exception of a recurrence.
        /// </summary>
        public bool IsRecurring
        {
            get { return _recurrenceState != RecurrenceStateEnum.NotRecurring; }
        }

        /// <summary>
        /// Gets the master appointment of an occurrence or exception; null for other appointments.
        /// </summary>
        public Appointment ParentRecurrence
        {
            get { return _parentRecurrence; }
        }

        /// <summary>
        /// Gets the recurrence pattern of the series; a new weekly pattern on the appointment's day makes a
        /// single appointment the master of a series.
        /// </summary>
        public RecurrencePattern GetRecurrencePattern()
        {
            if (_parentRecurrence != null)
                return _parentRecurrence.GetRecurrencePattern();
            if (_pattern == null)
            {
                _pattern = new RecurrencePattern(this);
                _recurrenceState = RecurrenceStateEnum.Master;
                SetDirty();
                OnRecurrenceStateChanged();
            }
            return _pattern;
        }

        /// <summary>
        /// Makes the master of a series a single appointment again; its occurrences and exceptions go.
        /// </summary>
        public void ClearRecurrencePattern()
        {
            if (_parentRecurrence != null)
            {
                _parentRecurrence.ClearRecurrencePattern();
                return;
            }
            if (_pattern == null)
                return;
            _pattern = null;
            _recurrenceState = RecurrenceStateEnum.NotRecurring;
            SetDirty();
            OnRecurrenceStateChanged();
        }

        /// <summary>
        /// Gives this master the pattern of another appointment (its copy, edited in the recurrence form);
        /// exceptions and removed occurrences are dropped.
        /// </summary>
        public void CopyPatternFrom(Appointment source)
        {
            if (source == null || source._pattern == null)
            {
                ClearRecurrencePattern();
                return;
            }
            if (_pattern == null)
                _pattern = new RecurrencePattern(this);
            _pattern.CopyFrom(source._pattern);
            _pattern.Exceptions.Clear();
            _pattern.RemovedOccurrences.Clear();
            _recurrenceState = RecurrenceStateEnum.Master;
            _start = source._start;
            _duration = source._duration;
            _pattern.ResetOccurrences();
            SetDirty();
        }

        /// <summary>
        /// Makes an occurrence of this master on the given date; it has the master's Id, by which the views
        /// find the boxes of a series.
        /// </summary>
        internal Appointment CreateOccurrence(DateTime date)
        {
            Appointment occurrence = new Appointment(date + _pattern.StartTime.TimeOfDay, _pattern.Duration);
            occurrence.CopyFrom(this, false);
            occurrence._id = _id;
            occurrence._start = date + _pattern.StartTime.TimeOfDay;
            occurrence._duration = _pattern.Duration;
            occurrence._recurrenceState = RecurrenceStateEnum.Occurrence;
            occurrence._parentRecurrence = this;
            occurrence._originalDate = date;
            occurrence._parentCollection = _parentCollection;
            return occurrence;
        }

        // The pattern of this master changed: the master starts with the series and lasts as an occurrence.
        internal void SetTimeFromPattern(DateTime start, TimeSpan duration)
        {
            _start = start;
            _duration = duration;
        }

        internal DateTime OriginalDate
        {
            get { return _originalDate; }
        }

        // Removes an occurrence or exception from its series; false for other appointments.
        private bool RemoveFromRecurrence()
        {
            if (_parentRecurrence == null || _parentRecurrence._pattern == null)
                return false;
            Appointment master = _parentRecurrence;
            master._pattern.RemoveOccurrence(this);
            _recurrenceState = RecurrenceStateEnum.Removed;
            if (master._parentCollection != null)
                master._parentCollection.OnAppointmentChanged(master);
            return true;
        }

        // Called on every change: a changed occurrence becomes an exception of its series; a master's
        // occurrences follow its new time.
        private void OnChangedDetails()
        {
            if (_recurrenceState == RecurrenceStateEnum.Occurrence && _parentRecurrence != null && _parentRecurrence._pattern != null)
            {
                _recurrenceState = RecurrenceStateEnum.Exception;
                _parentRecurrence._pattern.AddException(this);
            }
            else if (_recurrenceState == RecurrenceStateEnum.Master && _pattern != null)
            {
                _pattern.SyncWithMaster();
            }
        }

        #endregion

        #region copy

        /// <summary>
        /// Copies the properties of another appointment to this one; with <paramref name="withRecurrence"/>
        /// the recurrence pattern is copied too.
        /// </summary>
        public void CopyFrom(Appointment source, bool withRecurrence)
        {
            _subject = source._subject; _location = source._location; _body = source._body;
            _start = source._start; _duration = source._duration; _allDayEvent = source._allDayEvent;
            _reminderSet = source._reminderSet; _reminderTimeBeforeStart = source._reminderTimeBeforeStart;
            _label = source._label; _busyStatus = source._busyStatus;
            _private = source._private; _importance = source._importance;
            _reminderOverrideDefault = source._reminderOverrideDefault;
            _categories = new CategoryList(source._categories.Owner);
            _categories.AddRange(source._categories);
            _resources = new ResourceList(source._resources.Owner);
            _resources.AddRange(source._resources);
            _links = new ContactList(source._links.Owner);
            _links.AddRange(source._links);
            Tag = source.Tag;
            if (withRecurrence)
            {
                if (source._pattern != null)
                {
                    _pattern = new RecurrencePattern(this);
                    _pattern.CopyFrom(source._pattern);
                    _recurrenceState = RecurrenceStateEnum.Master;
                }
                else
                {
                    _pattern = null;
                    _recurrenceState = RecurrenceStateEnum.NotRecurring;
                }
            }
            SetDirty();
        }

        /// <summary>
        /// Returns a new appointment with the same properties and recurrence pattern, in no collection.
        /// </summary>
        public Appointment Copy()
        {
            Appointment copy = new Appointment(_start, _duration);
            copy.CopyFrom(this, true);
            return copy;
        }

        // The saved copy of BeginEdit gets its own lists, so that edits of the lists can be canceled.
        private void BeginEditDetails(Appointment saved)
        {
            _categories = new CategoryList(saved._categories.Owner);
            _categories.AddRange(saved._categories);
            _resources = new ResourceList(saved._resources.Owner);
            _resources.AddRange(saved._resources);
            _links = new ContactList(saved._links.Owner);
            _links.AddRange(saved._links);
        }

        private void CancelEditDetails(Appointment s)
        {
            _label = s._label; _busyStatus = s._busyStatus;
            _private = s._private; _importance = s._importance;
            _reminderOverrideDefault = s._reminderOverrideDefault;
            _categories = s._categories; _resources = s._resources; _links = s._links;
        }

        #endregion

        /// <summary>
        /// Tells whether the appointment covers whole days: starts at midnight and lasts whole days.
        /// </summary>
        public bool SatisfyAllDayEventConditions()
        {
            return _start.TimeOfDay == TimeSpan.Zero && _duration.Ticks > 0 && _duration.Ticks % TimeSpan.TicksPerDay == 0;
        }

        /// <summary>
        /// Gets whether the appointment is an all-day event or spans more than one day.
        /// </summary>
        public bool IsAllDayOrMultiDay
        {
            get { return _allDayEvent || _start.Date != End.AddTicks(_duration.Ticks > 0 ? -1 : 0).Date; }
        }
    }
}

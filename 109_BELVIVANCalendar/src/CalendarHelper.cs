using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using C1.Schedule;
using BELVIVAN.Core;
using static BELVIVAN.Calendar.C1Calendar;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Used as base class for client templates consumers.
    /// </summary>
    public class CalendarHelper : DependencyObject, INotifyPropertyChanged, IWeakEventListener
    {
        /// <summary>
        /// Shared CalendarInfo; every property below reads and writes through it, so other users of
        /// the same info see the changes.
        /// </summary>
        public CalendarInfo _info;
        /// <summary>
        /// Writable deferrable lists are kept private; consumers get only the read-only wrappers,
        /// which forward change events.
        /// </summary>
        readonly DeferrableObservableCollection<string> _fullMonthNamesInternal;
        readonly ReadOnlyObservableCollection<string> _fullMonthNames;
        readonly DeferrableObservableCollection<string> _fullDayNamesInternal;
        readonly ReadOnlyObservableCollection<string> _fullDayNames;
        ObservableCollection<DateTime> _holidays;
        ObservableCollection<DateTime> _weekendExceptions;

        #region CalendarHelper implementation
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="name">The name of the changed property.</param>
        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarHelper"/> class.
        /// </summary>
        public CalendarHelper()
            : this(new CalendarInfo())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarHelper"/> class
        /// and associates it with the given <see cref="CalendarInfo"/> object.
        /// </summary>
        /// <param name="info">The calendar information to use.</param>
        public CalendarHelper(CalendarInfo info)
        {
            _info = info;
            _fullMonthNamesInternal = new DeferrableObservableCollection<string>();
            _fullMonthNames = new ReadOnlyObservableCollection<string>(_fullMonthNamesInternal);
            _fullDayNamesInternal = new DeferrableObservableCollection<string>();
            _fullDayNames = new ReadOnlyObservableCollection<string>(_fullDayNamesInternal);

            
            // Overwrites any culture already set on the supplied info with the current UI culture.
            _info.CultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
            // The collections must exist before CultureChanged, and they are filled from info, so
            // this order matters.
            NewHolidays();
            NewWeekendExceptions();
            CultureChanged();
        }
        #endregion

        #region Client templates management
        /// <summary>
        /// Creates a new Holidays collection.
        /// </summary>
        public void NewHolidays()
        {
            // Copies info's holidays into a new collection; changes then go back into info through
            // the weak listener.
            _holidays = new ObservableCollection<DateTime>();
            foreach (DateTime d in _info.Holidays)
            {
                _holidays.Add(d);
            }
            // A weak listener keeps this helper from holding the collection's subscribers alive;
            // callers still need Deactivate or the setter to detach.
            CollectionChangedEventManager.AddListener(_holidays, this);
        }
        
        /// <summary>
        /// Creates a new weekend exceptions collection.
        /// </summary>
        public void NewWeekendExceptions()
        {
            _weekendExceptions = new ObservableCollection<DateTime>();
            foreach (DateTime d in _info.WeekendExceptions)
            {
                _weekendExceptions.Add(d);
            }

            CollectionChangedEventManager.AddListener(_weekendExceptions, this);
        }

        /// <summary>
        /// Unsubscribes from event handling.
        /// </summary>
        public void Deactivate()
        {
            if (_holidays != null)
            {
                // Guarded because Deactivate may run before the collections exist.
                CollectionChangedEventManager.RemoveListener(_holidays, this);
            }
            if (_weekendExceptions != null)
            {
                CollectionChangedEventManager.RemoveListener(_weekendExceptions, this);
            }
        }
        #endregion

        #region Public elements

        /// <summary>
        /// Updates information about culture.
        /// </summary>
        /// <param name="element">Element for which the culture is updated.</param>
        public void InvalidateCulture(FrameworkElement element)
        {
            var newCulture = DateTimeUtils.GetCulture(element);
            // Cultures are compared by value, so an equal culture does not rebuild the name lists.
            if (!this.Culture.Equals(newCulture))
            {
                this.Culture = newCulture;
            }
        }

        /// <summary>
        /// Gets the culture.
        /// </summary>
        /// <returns>
        /// <see cref="System.Globalization.CultureInfo"/> object.
        /// </returns>
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                return _info.CultureInfo;
            }
            private set
            {
                // Info is updated even when the reference is unchanged; rebuilding and notifying
                // happen only for a new instance.
                System.Globalization.CultureInfo oldValue = this.Culture;
                _info.CultureInfo = value;

                if (!ReferenceEquals(oldValue, value))
                {
                    CultureChanged();
                    OnPropertyChanged("Culture");
                }
            }
        }

        /// <summary>
        /// Gets or sets the week's first weekday.
        /// </summary>
        /// <returns>
        /// One of the <see cref="DayOfWeek"/> values.
        /// </returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.TypeConverter(typeof(DayOfWeekConverter))]
        public DayOfWeek WeekStart
        {
            get
            {
                return _info.WeekStart;
            }
            set
            {
                if (_info.WeekStart != value)
                {
                    _info.WeekStart = value;
                    OnPropertyChanged("WeekStart");
                }
            }
        }

        /// <summary>
        /// Gets or sets the day start time.
        /// </summary>
        /// <returns>
        /// <see cref="TimeSpan"/> object.
        /// </returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public TimeSpan StartDayTime
        {
            get
            {
                return _info.StartDayTime;
            }
            set
            {
                if (_info.StartDayTime != value)
                {
                    _info.StartDayTime = value;
                    OnPropertyChanged("StartDayTime");
                }
            }
        }

        /// <summary>
        /// Gets or sets the day end time.
        /// </summary>
        /// <returns>
        /// <see cref="TimeSpan"/> object.
        /// </returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public TimeSpan EndDayTime
        {
            get
            {
                return _info.EndDayTime;
            }
            set
            {
                if (_info.EndDayTime != value)
                {
                    _info.EndDayTime = value;
                    OnPropertyChanged("EndDayTime");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value inicating how dates
        /// loaded or saved to Appointment are treated - in Local time or UTC.
        /// </summary>
        /// <returns>
        /// One of the <see cref="DateTimeKind"/> values. The default is <see cref="DateTimeKind.Unspecified"/>.
        /// </returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(DateTimeKind.Unspecified)]
        public DateTimeKind DateTimeKind
        {
            get
            {
                return _info.DateTimeKind;
            }
            set
            {
                if (_info.DateTimeKind != value)
                {
                    _info.DateTimeKind = value;
                    OnPropertyChanged("DateTimeKind");
                }
            }
        }

        /// <summary>
        /// Gets or sets minimal availible date for DateNavigatorCalendar.
        /// </summary>
        /// <returns>
        /// <see cref="DateTime"/> object.
        /// </returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DateTime FirstDate
        {
            get
            {
                return _info.FirstDate;
            }
            set
            {
                // Only the date part is stored, so setting a time of day on the same date raises
                // no change.
                if (_info.FirstDate != value.Date)
                {
                    _info.FirstDate = value.Date;
                    OnPropertyChanged("FirstDate");
                }
            }
        }

        /// <summary>
        /// Gets or sets maximal availible date for DateNavigatorCalendar.
        /// </summary>
        /// <returns>
        /// <see cref="DateTime"/> object.
        /// </returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DateTime LastDate
        {
            get
            {
                return _info.LastDate;
            }
            set
            {
                // Time of day is dropped as for FirstDate.
                if (_info.LastDate != value.Date)
                {
                    _info.LastDate = value.Date;
                    OnPropertyChanged("LastDate");
                }
            }
        }

        /// <summary>
        /// Gets the internal <see cref="CalendarInfo"/> instance.
        /// </summary>
        /// <returns>
        /// <see cref="CalendarInfo"/> object.
        /// </returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CalendarInfo Info
        {
            get { return _info; }
        }

        /// <summary>
        /// Gets or sets a collection of holiday days.
        /// </summary>
        public ObservableCollection<DateTime> Holidays
        {
            get
            {
                return _holidays;
            }
            set
            {
                // Detached first so the Clear and AddRange on info do not echo back through the
                // old collection's handler.
                CollectionChangedEventManager.RemoveListener(_holidays, this);
                _info.Holidays.Clear();
                // A null value is passed straight to AddRange.
                _info.Holidays.AddRange(value);
                // A new collection is built from info, so the value passed in is copied, not kept;
                // later edits to it are not seen.
                NewHolidays();
                OnPropertyChanged("Holidays");
            }
        }

        /// <summary>
        /// Gets or sets a collection of weekend exceptions.
        /// </summary>
        public ObservableCollection<DateTime> WeekendExceptions
        {
            get
            {
                return _weekendExceptions;
            }
            set
            {
                // Detached first so rebuilding info does not go back through the old collection's
                // handler.
                CollectionChangedEventManager.RemoveListener(_weekendExceptions, this);

                _info.WeekendExceptions.Clear();
                _info.WeekendExceptions.AddRange(value);
                NewWeekendExceptions();
                OnPropertyChanged("WeekendExceptions");
            }
        }

        /// <summary>
        /// Gets a collection of strings containing full month names for the current culture.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyObservableCollection<string> FullMonthNames
        {
            get { return _fullMonthNames; }
        }

        /// <summary>
        /// Gets a collection of strings containing full day names for the current culture.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyObservableCollection<string> FullDayNames
        {
            get { return _fullDayNames; }
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Add, Remove, Replace and Reset are mirrored into info. Move still raises the
        /// property change but leaves info as it was.
        /// </summary>
        private void _weekendExceptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // NewItems is non-null for Add, so this loop is safe.
                    foreach (DateTime d in e.NewItems)
                    {
                        _info.WeekendExceptions.Add(d);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (DateTime d in e.OldItems)
                    {
                        _info.WeekendExceptions.Remove(d);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    _info.WeekendExceptions.Clear();
                    _info.WeekendExceptions.AddRange(_weekendExceptions);
                    break;
            }

            OnPropertyChanged("WeekendExceptions");
        }

        private void _holidays_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (DateTime d in e.NewItems)
                    {
                        _info.Holidays.Add(d);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (DateTime d in e.OldItems)
                    {
                        _info.Holidays.Remove(d);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    _info.Holidays.Clear();
                    _info.Holidays.AddRange(_holidays);
                    break;
            }

            OnPropertyChanged("Holidays");
        }

        /// <summary>
        /// Uses a Gregorian copy of the culture so month and day names always come from the
        /// Gregorian calendar.
        /// </summary>
        private void CultureChanged()
        {
            var gregorianCulture = DateTimeUtils.GetGregorianCulture(Culture);
            var calendar = gregorianCulture.Calendar;
            // The month count is taken for the current year; Gregorian always gives 12, which
            // leaves out the empty 13th slot in MonthNames.
            int monthCount = calendar.GetMonthsInYear(calendar.GetYear(DateTime.Today));


            // Deferred so bindings see one Reset after the whole refill instead of an empty list
            // and then 12 adds.
            _fullMonthNamesInternal.BeginUpdate();
            _fullMonthNamesInternal.Clear();
            var monthNames = gregorianCulture.DateTimeFormat.MonthNames;
            for (int i = 0; i < monthCount; i++)
            {
                _fullMonthNamesInternal.Add(monthNames[i]);
            }
            _fullMonthNamesInternal.EndUpdate();

            _fullDayNamesInternal.BeginUpdate();
            _fullDayNamesInternal.Clear();
            // Day names follow DayOfWeekConverter.AllWeekDays order, not the culture's first day
            // of week.
            foreach (var dayOfWeek in DayOfWeekConverter.AllWeekDays)
            {
                _fullDayNamesInternal.Add(CalendarInfo.GetDayOfWeekName(dayOfWeek, gregorianCulture));
            }
            _fullDayNamesInternal.EndUpdate();
        }
        
        /// <summary>
        /// Receives events from the centralized event manager.
        /// </summary>
        /// <param name="managerType">The type of the <see cref="WeakEventManager"/> calling this method.</param>
        /// <param name="sender">Object that originated the event.</param>
        /// <param name="e">Event data.</param>
        /// <returns>
        /// true if the listener handled the event. It is considered an error by the
        /// <see cref="WeakEventManager"/> handling in WPF to register a listener for an event that the
        /// listener does not handle. Regardless, the method should return false if it receives an event
        /// that it does not recognize or handle.
        /// </returns>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager))
            {
                // Equals is used as identity because ObservableCollection does not override it.
                if (_holidays.Equals(sender))
                {
                    _holidays_CollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                }
                else if (_weekendExceptions.Equals(sender))
                {
                    _weekendExceptions_CollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                }
            }
            else
            {
                return false;
            }

            // True is returned for every CollectionChangedEventManager event, even from a sender
            // this helper does not recognise.
            return true;
        }

        #endregion

        /// <summary>
        /// Obtains the calendar slot that the mouse is currently located at.
        /// </summary>
        /// <param name="e">The input event argument of the event being handled.</param>
        /// <returns>The slot information.</returns>
        public static CalendarSlotInfo GetSlotFromPoint(BELVIVAN.Core.GaldaZoEventArgs e)
        {
            // Null when the point is not over a CalendarSlotPresenter.
            return e.HitTest<CalendarSlotPresenter>()?.Slot;
        }
    }
}

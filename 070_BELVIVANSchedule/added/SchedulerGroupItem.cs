// Written from its callers (C1SchedulerViewModel, CoverElementsPane, C1Scheduler); no part holds them. A group item
// is one group of the scheduler's view (all appointments, or those of one resource, category or contact as
// C1Scheduler.GroupBy says) with its visual intervals over the visible dates.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using C1.Schedule;

namespace BELVIVAN.Schedule
{
    /// <summary>
    /// One group of the scheduler's view and its visual intervals.
    /// </summary>
    public class SchedulerGroupItem : INotifyPropertyChanged, IDisposable
    {
        private readonly C1SchedulerViewModel _viewModel;
        private readonly BaseObject _owner;
        private readonly bool _isTotal;
        private readonly ObservableCollection<VisualInterval> _intervals = new ObservableCollection<VisualInterval>();
        private string _displayName;
        private bool _isSelected;
        private int _updateCount;

        /// <summary>
        /// Creates the group of <paramref name="owner"/> (null: the group of every appointment).
        /// </summary>
        public SchedulerGroupItem(C1SchedulerViewModel viewModel, BaseObject owner)
            : this(viewModel, owner, false)
        {
        }

        private SchedulerGroupItem(C1SchedulerViewModel viewModel, BaseObject owner, bool isTotal)
        {
            if (viewModel == null)
                throw new ArgumentNullException("viewModel");
            _viewModel = viewModel;
            _owner = owner;
            _isTotal = isTotal;
            _displayName = owner == null ? string.Empty : owner.MenuCaption;
        }

        /// <summary>
        /// Creates the group that holds the appointments of all groups.
        /// </summary>
        public static SchedulerGroupItem CreateTotalGroup(C1SchedulerViewModel viewModel)
        {
            return new SchedulerGroupItem(viewModel, null, true);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the resource, category or contact of the group; null for the group of every appointment.
        /// </summary>
        public BaseObject Owner
        {
            get { return _owner; }
        }

        public bool IsTotal
        {
            get { return _isTotal; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the group is the selected one; selecting a group clears the others of the view.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                if (value)
                {
                    foreach (SchedulerGroupItem g in _viewModel.GroupItems)
                    {
                        if (g != this)
                            g.IsSelected = false;
                    }
                }
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Gets the group's visual intervals, in time order.
        /// </summary>
        public ObservableCollection<VisualInterval> VisualIntervals
        {
            get { return _intervals; }
        }

        public bool IsUpdating
        {
            get { return _updateCount > 0; }
        }

        internal void BeginUpdate()
        {
            _updateCount++;
        }

        internal void EndUpdate()
        {
            if (_updateCount > 0 && --_updateCount == 0)
                OnPropertyChanged("VisualIntervals");
        }

        /// <summary>
        /// Makes the intervals anew for the visible dates between <paramref name="start"/> and
        /// <paramref name="end"/>: with a scale of a day or more one interval per scale step, otherwise one
        /// interval group per date cut into scale steps.
        /// </summary>
        internal void RebuildVisualIntervals(DateTime start, DateTime end, BELVIVAN.Calendar.DateList dates)
        {
            _intervals.Clear();
            C1Scheduler scheduler = _viewModel.Scheduler;
            TimeSpan scale = scheduler.VisualIntervalScale;
            if (scale <= TimeSpan.Zero)
                scale = TimeSpan.FromDays(1);
            foreach (DateTime date in dates)
            {
                DateTime day = date.Date;
                if (day < start.Date || day >= end)
                    continue;
                if (scale.TotalDays >= 1)
                {
                    if (_intervals.Count > 0 && _intervals[_intervals.Count - 1].EndTime > day)
                        continue;
                    _intervals.Add(new VisualInterval(scheduler, this, day, scale, true));
                }
                else
                {
                    _intervals.Add(new VisualIntervalGroup(scheduler, this, day, TimeSpan.FromDays(1), scale));
                }
            }
        }

        /// <summary>
        /// Puts an appointment of the group into the intervals it falls in; false when it is not the group's or
        /// falls in none.
        /// </summary>
        internal bool AddAppointmentToIntervals(Appointment app)
        {
            if (!Contains(app))
                return false;
            bool added = false;
            foreach (VisualInterval vi in _intervals)
                added = vi.AddAppointment(app) || added;
            return added;
        }

        internal bool RemoveAppointmentFromIntervals(Appointment app)
        {
            bool removed = false;
            foreach (VisualInterval vi in _intervals)
                removed = vi.RemoveAppointment(app) || removed;
            return removed;
        }

        /// <summary>
        /// Gets whether an appointment belongs to the group: every appointment belongs to the total group and the
        /// group without owner; otherwise the appointment's resources, categories or contacts (as the scheduler is
        /// grouped) hold the owner.
        /// </summary>
        public bool Contains(Appointment app)
        {
            if (_isTotal || _owner == null)
                return true;
            switch (_viewModel.Scheduler.GroupBy)
            {
                case "Resource":
                    return app.Resources.Contains(_owner as Resource);
                case "Category":
                    return app.Categories.Contains(_owner as Category);
                case "Contact":
                    return app.Links.Contains(_owner as Contact);
                default:
                    return true;
            }
        }

        public void Dispose()
        {
            foreach (VisualInterval vi in _intervals)
                vi.ClearAppointments();
            _intervals.Clear();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            return _displayName;
        }
    }

    /// <summary>
    /// The groups of a scheduler's view; a group is also found by its owner.
    /// </summary>
    public class SchedulerGroupItemCollection : ObservableCollection<SchedulerGroupItem>
    {
        /// <summary>
        /// Gets the group of an owner (null: the group without owner), or null.
        /// </summary>
        public SchedulerGroupItem this[object owner]
        {
            get
            {
                foreach (SchedulerGroupItem g in this)
                {
                    if (Equals(g.Owner, owner))
                        return g;
                }
                return null;
            }
        }
    }
}

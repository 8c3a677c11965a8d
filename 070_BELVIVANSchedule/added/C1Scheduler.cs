// Written from its callers (C1SchedulerViewModel, TimeRuler, CoverElementsPane, AppointmentsCoverPane, the event
// managers); no part holds the control. The scheduler keeps a schedule storage (C1.Schedule), the dates it shows, its
// grouping and its view model, which lays the appointments into the visual intervals of the groups. Licensed: the
// constructor runs the licence check (it answers "not licensed" here).
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using C1.Schedule;

namespace BELVIVAN.Schedule
{
    /// <summary>
    /// The WPF scheduler control.
    /// </summary>
    public class C1Scheduler : Control
    {
        public static readonly RoutedEvent BeforeAppointmentDropEvent = EventManager.RegisterRoutedEvent(
            "BeforeAppointmentDrop", RoutingStrategy.Bubble, typeof(EventHandler<AppointmentActionEventArgs>), typeof(C1Scheduler));

        public static readonly RoutedEvent BeforeAppointmentResizeEvent = EventManager.RegisterRoutedEvent(
            "BeforeAppointmentResize", RoutingStrategy.Bubble, typeof(EventHandler<AppointmentActionEventArgs>), typeof(C1Scheduler));

        public static readonly DependencyProperty VisualIntervalScaleProperty = DependencyProperty.Register(
            "VisualIntervalScale", typeof(TimeSpan), typeof(C1Scheduler),
            new PropertyMetadata(TimeSpan.FromMinutes(30), OnLayoutPropertyChanged));

        public static readonly DependencyProperty GroupByProperty = DependencyProperty.Register(
            "GroupBy", typeof(string), typeof(C1Scheduler), new PropertyMetadata(string.Empty, OnGroupByChanged));

        public static readonly DependencyProperty IsTotalGroupItemEnabledProperty = DependencyProperty.Register(
            "IsTotalGroupItemEnabled", typeof(bool), typeof(C1Scheduler), new PropertyMetadata(false, OnLayoutPropertyChanged));

        public static readonly DependencyProperty MonthStyleProperty = DependencyProperty.Register(
            "MonthStyle", typeof(Style), typeof(C1Scheduler), new PropertyMetadata(null));

        public static readonly DependencyProperty IntervalAppointmentTemplateProperty = DependencyProperty.Register(
            "IntervalAppointmentTemplate", typeof(DataTemplate), typeof(C1Scheduler), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedIntervalAppointmentProperty = DependencyProperty.Register(
            "SelectedIntervalAppointment", typeof(IntervalAppointment), typeof(C1Scheduler), new PropertyMetadata(null));

        private readonly C1ScheduleStorage _storage;
        internal AppointmentCollection _appCollection;
        private readonly C1SchedulerViewModel _viewModel;
        private int _layoutSuspendCount;
        private bool _coverPanesUpdatePending;

        static C1Scheduler()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Scheduler), new FrameworkPropertyMetadata(typeof(C1Scheduler)));
        }

        public C1Scheduler()
        {
            global::C1.Util.Licensing.LicenseHelper.Validate(typeof(C1Scheduler), this);
            _storage = new C1ScheduleStorage();
            _appCollection = _storage.AppointmentStorage.Appointments;
            _viewModel = new C1SchedulerViewModel(this, C1SchedulerViewModel.ViewModelType.Current);
            _viewModel.VisibleDates.CollectionChanged += VisibleDates_CollectionChanged;
            DataContext = _viewModel;
        }

        /// <summary>
        /// Occurs when the control's template changes.
        /// </summary>
        public event EventHandler TemplateChanged;

        /// <summary>
        /// Occurs when the dates the scheduler shows change.
        /// </summary>
        public event EventHandler SelectedDateTimeIntervalChanged;

        /// <summary>
        /// Occurs before a dragged appointment is dropped; handling the event cancels the drop.
        /// </summary>
        public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentDrop
        {
            add { AddHandler(BeforeAppointmentDropEvent, value); }
            remove { RemoveHandler(BeforeAppointmentDropEvent, value); }
        }

        /// <summary>
        /// Occurs before a resized appointment takes its new time; handling the event cancels the resize.
        /// </summary>
        public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentResize
        {
            add { AddHandler(BeforeAppointmentResizeEvent, value); }
            remove { RemoveHandler(BeforeAppointmentResizeEvent, value); }
        }

        /// <summary>
        /// Gets the storage of the scheduler's appointments, labels, statuses, categories, resources and contacts.
        /// </summary>
        public C1ScheduleStorage DataStorage
        {
            get { return _storage; }
        }

        /// <summary>
        /// Gets the dates the scheduler shows; changing them lays the appointments out anew.
        /// </summary>
        public BELVIVAN.Calendar.DateList VisibleDates
        {
            get { return _viewModel.VisibleDates; }
        }

        /// <summary>
        /// Gets the view model that lays the appointments into the groups' visual intervals.
        /// </summary>
        public C1SchedulerViewModel ViewModel
        {
            get { return _viewModel; }
        }

        /// <summary>
        /// Gets the groups the view shows.
        /// </summary>
        public SchedulerGroupItemCollection VisibleGroupItems
        {
            get { return _viewModel.VisibleGroupItems; }
        }

        /// <summary>
        /// Gets or sets the length of one visual interval (time slot).
        /// </summary>
        public TimeSpan VisualIntervalScale
        {
            get { return (TimeSpan)GetValue(VisualIntervalScaleProperty); }
            set { SetValue(VisualIntervalScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets what the view is grouped by: "Resource", "Category", "Contact", or empty for no grouping.
        /// </summary>
        public string GroupBy
        {
            get { return (string)GetValue(GroupByProperty); }
            set { SetValue(GroupByProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the view keeps a group of the appointments of all shown groups.
        /// </summary>
        public bool IsTotalGroupItemEnabled
        {
            get { return (bool)GetValue(IsTotalGroupItemEnabledProperty); }
            set { SetValue(IsTotalGroupItemEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the month view.
        /// </summary>
        public Style MonthStyle
        {
            get { return (Style)GetValue(MonthStyleProperty); }
            set { SetValue(MonthStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template of an appointment's chunk.
        /// </summary>
        public DataTemplate IntervalAppointmentTemplate
        {
            get { return (DataTemplate)GetValue(IntervalAppointmentTemplateProperty); }
            set { SetValue(IntervalAppointmentTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the appointment chunk that is selected.
        /// </summary>
        public IntervalAppointment SelectedIntervalAppointment
        {
            get { return (IntervalAppointment)GetValue(SelectedIntervalAppointmentProperty); }
            set { SetValue(SelectedIntervalAppointmentProperty, value); }
        }

        /// <summary>
        /// Gets the order appointments are laid in a slot: by start, then the longer first.
        /// </summary>
        public Comparison<Appointment> AppointmentComparison
        {
            get { return CompareAppointments; }
        }

        /// <summary>
        /// Gets whether layout is suspended (between <see cref="BeginUpdate"/> and <see cref="EndUpdate"/>).
        /// </summary>
        public bool IsLayoutSuspended
        {
            get { return _layoutSuspendCount > 0; }
        }

        /// <summary>
        /// Suspends the layout of the appointments until the matching <see cref="EndUpdate"/>.
        /// </summary>
        public void BeginUpdate()
        {
            _layoutSuspendCount++;
        }

        /// <summary>
        /// Ends a <see cref="BeginUpdate"/>; the last one lays the appointments out anew.
        /// </summary>
        public void EndUpdate()
        {
            if (_layoutSuspendCount > 0 && --_layoutSuspendCount == 0)
                RebuildLayout();
        }

        /// <summary>
        /// Runs an action later on the control's dispatcher.
        /// </summary>
        public void C1BeginInvoke(System.Action action)
        {
            Dispatcher.BeginInvoke(action, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Updates the panes that show appointments and are marked dirty.
        /// </summary>
        internal void UpdateCoverPanes()
        {
            _coverPanesUpdatePending = false;
            _viewModel.UpdateCoverPanes();
        }

        /// <summary>
        /// Asks for the cover panes to be updated: at once, or once on the dispatcher.
        /// </summary>
        internal void CoverPanesDirty(bool immediately)
        {
            if (immediately)
            {
                UpdateCoverPanes();
            }
            else if (!_coverPanesUpdatePending)
            {
                _coverPanesUpdatePending = true;
                C1BeginInvoke(() =>
                {
                    if (_coverPanesUpdatePending)
                        UpdateCoverPanes();
                });
            }
        }

        internal void OnBeforeAppointmentDrop(AppointmentActionEventArgs e)
        {
            RaiseEvent(e);
        }

        internal void OnBeforeAppointmentResize(AppointmentActionEventArgs e)
        {
            RaiseEvent(e);
        }

        protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate)
        {
            base.OnTemplateChanged(oldTemplate, newTemplate);
            EventHandler handler = TemplateChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private static int CompareAppointments(Appointment x, Appointment y)
        {
            int c = x.Start.CompareTo(y.Start);
            return c != 0 ? c : y.Duration.CompareTo(x.Duration);
        }

        private void VisibleDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildLayout();
            EventHandler handler = SelectedDateTimeIntervalChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private static void OnLayoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1Scheduler)d).RebuildLayout();
        }

        private static void OnGroupByChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scheduler = (C1Scheduler)d;
            scheduler.RebuildGroups();
            scheduler.RebuildLayout();
        }

        /// <summary>
        /// Makes the groups anew: one group without owner, or one per resource, category or contact of the storage.
        /// </summary>
        private void RebuildGroups()
        {
            foreach (SchedulerGroupItem g in _viewModel.GroupItems)
                g.Dispose();
            _viewModel.GroupItems.Clear();
            _viewModel.VisibleGroupItems.Clear();
            System.Collections.IEnumerable owners = null;
            switch (GroupBy)
            {
                case "Resource":
                    owners = _storage.ResourceStorage.Resources;
                    break;
                case "Category":
                    owners = _storage.CategoryStorage.Categories;
                    break;
                case "Contact":
                    owners = _storage.ContactStorage.Contacts;
                    break;
            }
            if (owners == null)
            {
                var g = new SchedulerGroupItem(_viewModel, null);
                _viewModel.GroupItems.Add(g);
                _viewModel.VisibleGroupItems.Add(g);
                return;
            }
            foreach (BaseObject owner in owners)
            {
                var g = new SchedulerGroupItem(_viewModel, owner);
                _viewModel.GroupItems.Add(g);
                _viewModel.VisibleGroupItems.Add(g);
            }
        }

        private void RebuildLayout()
        {
            if (IsLayoutSuspended || _viewModel.VisibleDates.Count == 0)
                return;
            _viewModel.RebuildVisualIntervals();
            CoverPanesDirty(false);
        }
    }

    /// <summary>
    /// The data of the events raised before an appointment is dropped or resized; handling the event cancels the
    /// action.
    /// </summary>
    public class AppointmentActionEventArgs : RoutedEventArgs
    {
        private readonly Appointment _appointment;

        public AppointmentActionEventArgs(RoutedEvent routedEvent, Appointment appointment)
            : base(routedEvent)
        {
            _appointment = appointment;
        }

        public Appointment Appointment
        {
            get { return _appointment; }
        }
    }
}

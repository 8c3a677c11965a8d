/*
 * Keeps one Gantt project's state: its tasks, task model, resources, bar styles, the scheduling
 * anchor and its dates, and per-unit duration masks. It also keeps every task's schedule in step
 * with that state. A change to the tasks, or to ScheduleFrom, SchedulePriority or the anchoring
 * date, calls RescheduleTasks. That re-runs each task's Reschedule until nothing more changes,
 * marks leftovers as circular, recomputes the overall date span, and refreshes the RenvaLin
 * instance passed to the constructor. Save and Load write and read the same XML element layout.
 * PropertyChanged reports changes to bound properties and to the child collections.
 */
namespace C1.Win.GanttView
{
    using C1.GanttView;
    using C1.Win.GanttView.Localization;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml;
    using System.Reflection;
    using SmartAssembly.Attributes;

    public class Project : IDisposable, IKeyName, INotifyPropertyChanged
    {
        /// <summary>
        /// Used without a null check by RescheduleTasks and TaskModel_ListEndUpdated, while
        /// UpdateView, RebindGrid and UpdatingSuppressed accept null.
        /// </summary>
        private RenvaLin _view;
        private TaskCollection _tasks;
        private TaskModel _taskModel;
        private ResourceCollection _resources;
        private BarStyleCollection _barStyles;

        private ScheduleFrom _scheduleFrom;
        private SchedulePriority _schedulePriority = SchedulePriority.StartOrFinish;
        private DateTime _startDate;
        private DateTime _finishDate;
        /// <summary>
        /// Earliest start and latest finish across the tasks, rebuilt by UpdateOverallDates; null
        /// when no task supplies a date.
        /// </summary>
        private DateTime? _overallStart;
        private DateTime? _overallFinish;
        /// <summary>
        /// Set only while RescheduleTasks is running, so calls made during that run return without
        /// starting another.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Created lazily by the ProjectSummary getter, or replaced by Load when the saved XML has
        /// a projectSummary element.
        /// </summary>
        private Task _projectSummary;
        private Dictionary<DurationUnits, string> _durationUnitMasks = new Dictionary<DurationUnits, string>();

        /// <summary>
        /// Subscribes to the task list and model before anything else can change them. Start and
        /// finish both default to today, so a new project spans zero days.
        /// </summary>
        public Project(RenvaLin view)
        {
            _view = view;
            _tasks = new TaskCollection(this);
            _tasks.ListChanged += new ListChangedEventHandler(Tasks_ListChanged);

            _taskModel = new TaskModel(this, _tasks);
            _taskModel.ListEndUpdated += new EventHandler(TaskModel_ListEndUpdated);

            _resources = new ResourceCollection(this);
            // A resource or bar style change only redraws the view and raises PropertyChanged;
            // unlike a task change, it does not reschedule.
            _resources.ListChanged += delegate(object s, ListChangedEventArgs e)
            {
                UpdateView();
                RaisePropertyChanged("Resources");
            };

            _barStyles = new BarStyleCollection();
            _barStyles.ListChanged += delegate(object s, ListChangedEventArgs e)
            {
                UpdateView();
                RaisePropertyChanged("BarStyles");
            };
            _barStyles.View = view;

            _startDate = DateTime.Today;
            _finishDate = _startDate;
        }
        #region Dispose
        public void Dispose()
        {
            // Updating stays true only while ClearAndDispose runs and is reset afterward.
            _tasks.Updating = true;
            _tasks.ClearAndDispose();
            _tasks.Updating = false;
            _barStyles.ClearAndDispose();
        }
        #endregion

        #region Save & Load
        internal void Save(XmlWriter writer, string elementName)
        {
            // Elements are written in this order: scheduleFrom, the anchoring date,
            // durationFormats, barStyles, resources, projectSummary, tasks.
            writer.WriteStartElement(elementName);
            XmlUtil.WriteEnum(writer, "scheduleFrom", ScheduleFrom, ScheduleFrom.ProjectStartDate);
            // Only the date that anchors the schedule is written: startDate in ProjectStartDate
            // mode, finishDate otherwise.
            if (ShouldSerializeStartDate())
            {
                XmlUtil.WriteDateTime(writer, "startDate", StartDate);
            }
            if (ShouldSerializeFinishDate())
            {
                XmlUtil.WriteDateTime(writer, "finishDate", FinishDate);
            }
            writer.WriteStartElement("durationFormats");
            foreach (DurationUnits durationUnit in Enum.GetValues(typeof(DurationUnits)))
            {
                string mask = GetDurationUnitMask(durationUnit);
                // Units with a null or empty mask are omitted, so an empty durationFormats element
                // means every unit uses its default format.
                if (!string.IsNullOrEmpty(mask))
                {
                    writer.WriteStartElement("durationFormat");
                    XmlUtil.Write(writer, "name", durationUnit.ToString(), "");
                    writer.WriteString(mask);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            BarStyles.Save(writer, "barStyles");
            Resources.Save(writer, "resources");
            // Reading ProjectSummary creates the summary task if none exists, so a projectSummary
            // element is always written.
            ProjectSummary.Save(writer, "projectSummary");
            Tasks.Save(writer, "tasks");
            writer.WriteEndElement();
        }

        internal void Load(XmlNode node)
        {
            // ScheduleFrom is set first, so the StartDate and FinishDate setters below already
            // know which date drives rescheduling.
            this.ScheduleFrom = XmlUtil.ReadEnum(node, "scheduleFrom", ScheduleFrom.ProjectStartDate);
            StartDate = XmlUtil.ReadDateTime(node, "startDate");
            FinishDate = XmlUtil.ReadDateTime(node, "finishDate");
            DurationUnitMasks.Clear();
            foreach (XmlElement child in XmlUtil.GetSubNode(node, "durationFormats"))
            {
                try
                {
                    // Enum.Parse throws on a name that is not a DurationUnits member, and
                    // Dictionary.Add throws on a repeated unit. The empty catch skips such an
                    // entry and keeps the first one.
                    DurationUnits durationUnit = (DurationUnits)Enum.Parse(typeof(DurationUnits), XmlUtil.Read(child, "name", ""));
                    DurationUnitMasks.Add(durationUnit, child.InnerText);
                }
                catch { }
            }

            // When the RenvaLin instance reports ThemeApplied, the saved bar styles are not loaded
            // and the current ones remain.
            if (!_view.ThemeApplied)
            {
                BarStyles.Load(XmlUtil.GetSubNode(node, "barStyles"));
            }
            Resources.Load(XmlUtil.GetSubNode(node, "resources"));
            XmlNode subNode = XmlUtil.GetSubNode(node, "projectSummary");
            // If there is no projectSummary element, the current summary task is kept. A loaded
            // summary gets its project attached later by the ProjectSummary getter.
            if (subNode != XmlUtil.EmptyNode)
            {
                _projectSummary = new Task();
                _projectSummary.Load(subNode);
            }
            Tasks.Load(XmlUtil.GetSubNode(node, "tasks"));
        }
        #endregion

        #region Public properties
        public RenvaLin View
        {
            get { return _view; }
        }

        public Task ProjectSummary
        {
            get
            {
                if (_projectSummary == null)
                {
                    InitializeProjectSummary();
                }
                // Covers a summary task made by Load or assigned through the setter without a
                // project.
                if (_projectSummary.Project == null)
                {
                    _projectSummary.SetProject(this);
                }
                return _projectSummary;
            }
            set { _projectSummary = value; }
        }
        public TaskCollection Tasks
        {
            get { return _tasks; }
        }

        internal TaskModel TaskModel
        {
            get { return _taskModel; }
        }

        public ResourceCollection Resources
        {
            get { return _resources; }
        }

        public BarStyleCollection BarStyles
        {
            get { return _barStyles; }
        }

        [C1Bind]
        public ScheduleFrom ScheduleFrom
        {
            get { return _scheduleFrom; }
            set
            {
                if (_scheduleFrom != value)
                {
                    _scheduleFrom = value;
                    RescheduleTasks();
                    RaisePropertyChanged("ScheduleFrom");
                }
            }
        }

        [C1Bind]
        public SchedulePriority SchedulePriority
        {
            get { return _schedulePriority; }
            set
            {
                // Unlike ScheduleFrom, there is no equality check, so assigning the same value
                // still reschedules every task and raises PropertyChanged.
                _schedulePriority = value;
                RescheduleTasks();
                RaisePropertyChanged("SchedulePriority");
            }
        }

        [C1Bind]
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                // Both extremes are rejected. Assigning exactly DateTime.MinValue or
                // DateTime.MaxValue throws.
                if (value <= DateTime.MinValue || value >= DateTime.MaxValue)
                {
                    Util.ThrowArgumentOutOfRangeException("StartDate", DesignStrings.DateOutOfRange);
                }
                // The time part is dropped, so setting 09:00 and then 17:30 on the same day
                // changes nothing the second time and raises no event.
                value = value.Date;
                if (_startDate != value)
                {
                    _startDate = value;
                    // A new start date moves tasks only when the project is scheduled from its
                    // start. Otherwise it is just stored.
                    if (_scheduleFrom == ScheduleFrom.ProjectStartDate)
                    {
                        RescheduleTasks();
                    }
                    RaisePropertyChanged("StartDate");
                }
            }
        }
        /// <summary>
        /// Called by Save to decide whether startDate is written; it also follows the
        /// ShouldSerialize naming pattern that designers look for.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeStartDate()
        {
            return _scheduleFrom == ScheduleFrom.ProjectStartDate;
        }

        [C1Bind]
        public DateTime FinishDate
        {
            get { return _finishDate; }
            set
            {
                if (value <= DateTime.MinValue || value >= DateTime.MaxValue)
                {
                    Util.ThrowArgumentOutOfRangeException("FinishDate", DesignStrings.DateOutOfRange);
                }
                value = value.Date;
                if (_finishDate != value)
                {
                    _finishDate = value;
                    // Mirrors StartDate: only ProjectFinishDate mode reschedules on a new finish
                    // date.
                    if (_scheduleFrom == ScheduleFrom.ProjectFinishDate)
                    {
                        RescheduleTasks();
                    }
                    RaisePropertyChanged("FinishDate");
                }
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeFinishDate()
        {
            return _scheduleFrom == ScheduleFrom.ProjectFinishDate;
        }
        /// <summary>
        /// The getter returns the live dictionary, so edits made through it change what
        /// GetDurationUnitMask and Save see.
        /// </summary>
        public Dictionary<DurationUnits, string> DurationUnitMasks
        {
            get { return _durationUnitMasks; }
            internal set { _durationUnitMasks = value; }
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        internal void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Internal logic
        internal bool UpdatingSuppressed
        {
            // With no RenvaLin instance, updating always counts as suppressed.
            get { return _view == null || _view.UpdatingSuppressed; }
        }

        /// <summary>
        /// In start-date mode this is simply StartDate. In finish-date mode it is the day of the
        /// earliest task start, capped at FinishDate; with no task start it is FinishDate itself.
        /// </summary>
        internal DateTime GetProjectStartDate()
        {
            if (_scheduleFrom == ScheduleFrom.ProjectStartDate)
            {
                return _startDate;
            }
            DateTime date = DateTime.MaxValue;
            if (_overallStart.HasValue)
            {
                date = _overallStart.Value.Date;
            }
            if (date > _finishDate)
            {
                date = _finishDate;
            }
            return date;
        }

        /// <summary>
        /// Returns the earlier of the earliest task start day and the anchoring date, so the
        /// timescale covers both. Any mode other than ProjectFinishDate compares against StartDate.
        /// </summary>
        internal DateTime GetTimescaleStartDate()
        {
            DateTime date = DateTime.MaxValue;
            if (_overallStart.HasValue)
            {
                date = _overallStart.Value.Date;
            }
            if (_scheduleFrom == ScheduleFrom.ProjectFinishDate)
            {
                if (date > _finishDate)
                {
                    date = _finishDate;
                }
            }
            else if (date > _startDate)
            {
                date = _startDate;
            }
            return date;
        }

        internal DateTime GetProjectFinishDate()
        {
            if (_scheduleFrom == ScheduleFrom.ProjectFinishDate)
            {
                return _finishDate;
            }
            DateTime date = DateTime.MinValue;
            if (_overallFinish.HasValue)
            {
                // Adding one day less 30 seconds and then truncating rounds up to the next
                // midnight. A finish at 08:00 gives the following day, while a finish less than 30
                // seconds after midnight stays on its own day.
                date = _overallFinish.Value.AddSeconds(86400 - 30).Date;
            }
            if (date < _startDate)
            {
                date = _startDate;
            }
            return date;
        }

        /// <summary>
        /// Returns the later of the rounded latest task finish and the anchoring date. In
        /// start-date mode it is never before StartDate; otherwise it is never before FinishDate.
        /// </summary>
        internal DateTime GetTimescaleFinishDate()
        {
            DateTime date = DateTime.MinValue;
            if (_overallFinish.HasValue)
            {
                date = _overallFinish.Value.AddSeconds(86400 - 30).Date;
            }
            if (_scheduleFrom == ScheduleFrom.ProjectStartDate)
            {
                if (date < _startDate)
                {
                    date = _startDate;
                }
            }
            else if (date < _finishDate)
            {
                date = _finishDate;
            }
            return date;
        }

        internal void RebindGrid()
        {
            if (!_updating && !UpdatingSuppressed)
            {
                _view.RebindGrid(false);
            }
        }

        internal void UpdateView()
        {
            if (_view != null)
            {
                _view.UpdateView();
            }
        }

        /// <summary>
        /// The full task list is rescheduled before the model, and the overall dates are rebuilt
        /// from the results. _updating is cleared before the header and view refresh.
        /// </summary>
        internal void RescheduleTasks()
        {
            if (!_updating && !_view.UpdatingSuppressed)
            {
                _updating = true;
                RescheduleTasks(this.Tasks);
                RescheduleTasks(this.TaskModel);
                UpdateOverallDates();
                _updating = false;
                _view.InvalidateHeader(true);
                _view.UpdateView();
            }
        }

        internal void UpdateOverallDates()
        {
            // Rebuilt from scratch on each call, so removed tasks no longer widen the span.
            _overallStart = _overallFinish = null;
            foreach (Task task in Tasks)
            {
                // A task with at least one date contributes only the dates it has; a task with
                // just a start does not move the overall finish.
                if (task.Start != null || task.Finish != null)
                {
                    if (task.Start != null)
                    {
                        if (_overallStart == null || task.Start.Value < _overallStart.Value)
                        {
                            _overallStart = task.Start;
                        }
                    }
                    if (task.Finish != null)
                    {
                        if (_overallFinish == null || task.Finish.Value > _overallFinish.Value)
                        {
                            _overallFinish = task.Finish;
                        }
                    }
                    continue;
                }
                // task with no start/finish dates
                if (!double.IsNaN(task.Duration))
                {
                    DateTime date;
                    if (_scheduleFrom == ScheduleFrom.ProjectStartDate)
                    {
                        date = _startDate;
                        if (!_overallStart.HasValue || date < _overallStart.Value)
                        {
                            _overallStart = date;
                        }
                        date = Util.GetFinish(task.Calendar, _view.Schedule, date, task.Duration, task.DurationUnits);
                        if (!_overallFinish.HasValue || date > _overallFinish.Value)
                        {
                            _overallFinish = date;
                        }
                    }
                    else
                    {
                        date = _finishDate;
                        if (!_overallFinish.HasValue || date > _overallFinish.Value)
                        {
                            _overallFinish = date;
                        }
                        date = Util.GetStart(task.Calendar, _view.Schedule, date, task.Duration, task.DurationUnits);
                        if (!_overallStart.HasValue || date < _overallStart.Value)
                        {
                            _overallStart = date;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no mask is stored for the unit.
        /// </summary>
        internal string GetDurationUnitMask(DurationUnits durationUnit)
        {
            string mask;
            if (_durationUnitMasks.TryGetValue(durationUnit, out mask))
            {
                return mask;
            }
            return null;
        }
        #endregion

        #region Implementation
        private void InitializeProjectSummary()
        {
            _projectSummary = new Task();
            _projectSummary.Mode = TaskMode.Automatic;
            _projectSummary.Name = Strings.Project.ProjectSummaryTaskName;
        }

        /// <summary>
        /// Uses a fixed-point loop. Tasks are marked dirty and rescheduled pass after pass until no
        /// Reschedule(true) call returns true. Any task still dirty with no error of its own is
        /// then rescheduled with false and labelled as a circular reference.
        /// </summary>
        private void RescheduleTasks(ICollection tasks)
        {
            bool isModelList = ((object)tasks == _taskModel);
            foreach (BaseTask task in tasks)
            {
                // For the model list, only tasks whose outline parent is a GroupTask or AliasTask
                // are reset and marked dirty. For the plain task list, every task is.
                if (!isModelList || task.OutlineParent is GroupTask || task.OutlineParent is AliasTask)
                {
                    task.ErrorMessage = string.Empty;
                    task.Dirty = true;
                }
            }
            bool dirty;
            do
            {
                dirty = false;
                foreach (BaseTask task in tasks)
                {
                    if (task.Dirty)
                    {
                        dirty |= task.Reschedule(true);
                        // Each changed task refreshes its parent summary as it goes. The project
                        // summary is skipped here and updated once after the loop.
                        if (task.OutlineParent != null && task.OutlineParent != ProjectSummary)
                        {
                            task.UpdateSummaryTask();
                        }
                    }
                }
            } while (dirty);

            ProjectSummary.ErrorMessage = string.Empty;
            ProjectSummary.UpdateSummaryTask();

            foreach (BaseTask task in tasks)
            {
                // The empty-message check keeps an error that Reschedule set during the loop from
                // being overwritten.
                if (task.Dirty && task.ErrorMessage.Length == 0)
                {
                    task.Reschedule(false);
                    task.ErrorMessage = Strings.GanttView.CircularReference;
                }
            }

            if (isModelList)
            {
                // Only the model list is re-sorted once its dates are final.
                TaskModel.Sort(null);
            }
        }

        private void Tasks_ListChanged(object sender, ListChangedEventArgs e)
        {
            // For an item edit, the RenvaLin instance's IgnoreChartScrollingAdjust runs before
            // rescheduling. Every kind of list change then reschedules the whole project.
            if (e.ListChangedType == ListChangedType.ItemChanged && _view != null)
            {
                _view.IgnoreChartScrollingAdjust();
            }
            RescheduleTasks();
            RaisePropertyChanged("Tasks");
        }

        /// <summary>
        /// Refreshes the header and view when a model batch ends. Unlike RescheduleTasks, it does
        /// not recompute dates.
        /// </summary>
        private void TaskModel_ListEndUpdated(object sender, EventArgs e)
        {
            if (!_view.UpdatingSuppressed)
            {
                _view.InvalidateHeader(true);
                _view.UpdateView();
            }
        }
        #endregion

        string IKeyName.KeyName
        {
            get { return "Project"; }
        }
    }
}

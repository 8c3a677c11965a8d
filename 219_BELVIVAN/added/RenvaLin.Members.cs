// The Gantt view's own members that no file of the part holds, written from their callers (the panes, dialogs,
// view models, commands and the data layer) over the backing fields in RenvaLin*.cs. No XAML binds them, so they
// are plain properties. The grid's rows are the tasks in view order: task index n is grid row n.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
    public partial class RenvaLin
    {
        #region data

        /// <summary>
        /// The object which encapsulates all project information, including access to tasks, resources and working costs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Project Project
        {
            get { return _project; }
        }

        /// <summary>
        /// The object which encapsulates all schedule information.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.GanttView.Schedule Schedule
        {
            get { return _schedule; }
        }

        /// <summary>
        /// The collection of tasks; the project holds it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TaskCollection Tasks
        {
            get { return _project.Tasks; }
        }

        /// <summary>
        /// The project summary task.
        /// </summary>
        public Task ProjectSummary
        {
            get { return _project.ProjectSummary; }
            set { _project.ProjectSummary = value; }
        }

        /// <summary>
        /// The collection of resources the tasks can use.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ResourceCollection TaskResources
        {
            get { return _project.Resources; }
        }

        /// <summary>
        /// The collection of non-standard bar styles; the project holds it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BarStyleCollection BarStyles
        {
            get { return _project.BarStyles; }
        }

        /// <summary>
        /// The collection of grid columns.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// The timescale settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Timescale Timescale
        {
            get { return _timescale; }
        }

        /// <summary>
        /// The progress line settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ProgressLine ProgressLine
        {
            get { return _progressLine; }
        }

        /// <summary>
        /// The group definition, created on first use with its change handlers.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GroupDefinition GroupDefinition
        {
            get
            {
                if (_groupDefinition == null)
                {
                    _groupDefinition = new GroupDefinition();
                    _groupDefinition.MaintainHierarchyChanged += GroupDefinition_MaintainHierarchyChanged;
                    _groupDefinition.Items.ListChanged += GroupDefinition_ListChanged;
                }
                return _groupDefinition;
            }
        }

        /// <summary>
        /// The filtering definition, created on first use and bound to this view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterDefinition FilterDefinition
        {
            get
            {
                if (_filterDefinition == null)
                {
                    _filterDefinition = new FilterDefinition(this);
                    _filterDefinition.ShowRelatedSummaryRowsChanged += FilterDefinition_ShowRelatedSummaryRowsChanged;
                }
                return _filterDefinition;
            }
        }

        // The MS Project XML import and export (194's Project, read in this edition) set these on the view.

        /// <summary>
        /// Whether the start or the finish of a task wins when the project is rescheduled.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SchedulePriority SchedulePriority
        {
            get { return _project.SchedulePriority; }
            set { _project.SchedulePriority = value; }
        }

        /// <summary>
        /// The first month of the fiscal year.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FirstMonthOfFY FirstMonthOfFY
        {
            get { return _schedule.FirstMonthOfFY; }
            set { _schedule.FirstMonthOfFY = value; }
        }

        /// <summary>
        /// Whether a fiscal year is named by the calendar year it starts in.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseStartingYearForFY
        {
            get { return _schedule.UseStartingYearForFY; }
            set { _schedule.UseStartingYearForFY = value; }
        }

        #endregion

        #region appearance

        /// <summary>
        /// Indicates whether the chart draws link lines.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowLinks
        {
            get { return _showLinks; }
            set
            {
                if (_showLinks != value)
                {
                    _showLinks = value;
                    UpdateView();
                }
            }
        }

        /// <summary>
        /// Indicates whether the project's summary task is shown. A value set before the view is loaded is kept and
        /// applied when it is.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowProjectSummary
        {
            get { return _isInitialized || _deferred_showProjectSummary == null ? _showProjectSummary : _deferred_showProjectSummary.Value; }
            set
            {
                if (!_isInitialized)
                {
                    _deferred_showProjectSummary = value;
                    return;
                }
                _deferred_showProjectSummary = null;
                if (_showProjectSummary != value)
                {
                    Task selected = SelectedTask;
                    _showProjectSummary = value;
                    // The summary row comes or goes with the rebuilt hierarchy; a hidden summary is expanded so its
                    // children do not stay collapsed out of view.
                    if (!value && ProjectSummary != null)
                        ProjectSummary.IsCollapsed = false;
                    _project.TaskModel.UpdateHierarchy();
                    UpdateView();
                    if (selected != null)
                        SelectedTask = selected;
                    UpdateToolStripItemState();
                }
            }
        }

        #endregion

        #region selection

        /// <summary>
        /// The index of the currently selected task, -1 when none is. An index set before the view is loaded is
        /// applied when it is; an index out of range leaves the selection unchanged.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedTaskIndex
        {
            get
            {
                if (!_isInitialized || _elementGridView == null)
                    return _deferredSelectedTaskIndex;
                int row = _elementGridView.Row;
                return row >= 0 && row < _elementGridView.Rows.Count ? row : -1;
            }
            set
            {
                if (!_isInitialized || _elementGridView == null)
                {
                    _deferredSelectedTaskIndex = value;
                    return;
                }
                _deferredSelectedTaskIndex = -1;
                if (value >= 0 && value < _elementGridView.Rows.Count)
                {
                    _elementGridView.Row = value;
                    _elementGridView.ScrollIntoView(value, 0);
                }
            }
        }

        /// <summary>
        /// The currently selected task: the task of the current row, unwrapped when the row shows a wrapper.
        /// Setting a task selects the row of the task with its ID; null or a task in no row leaves the selection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Task SelectedTask
        {
            get
            {
                int row = SelectedTaskIndex;
                if (row < 0 || _elementGridView == null || row >= _elementGridView.Rows.Count)
                    return null;
                BaseTask rowTask = Util.GetRowBaseTask(_elementGridView.Rows[row]);
                if (rowTask is TaskWrapper)
                    return (rowTask as TaskWrapper).WrappedTask;
                return rowTask as Task;
            }
            set
            {
                if (value == null || _elementGridView == null)
                    return;
                int index = IndexOfTask(value);
                if (index >= 0)
                    SelectedTaskIndex = index;
            }
        }

        /// <summary>
        /// Occurs when the selected task index changes in the grid.
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        internal void RaiseSelectedIndexChanged()
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, EventArgs.Empty);
        }

        #endregion

        #region zoom

        /// <summary>
        /// Occurs before the chart's zoom factor changes.
        /// </summary>
        public event CancelEventHandler BeforeZoomFactorChange;

        /// <summary>
        /// Occurs after the chart's zoom factor changes.
        /// </summary>
        public event EventHandler ZoomFactorChanged;

        /// <summary>Returns false when a handler cancels the zoom change.</summary>
        internal bool RaiseBeforeZoomFactorChange()
        {
            if (BeforeZoomFactorChange == null)
                return true;
            CancelEventArgs e = new CancelEventArgs();
            BeforeZoomFactorChange(this, e);
            return !e.Cancel;
        }

        internal void RaiseZoomFactorChanged()
        {
            if (ZoomFactorChanged != null)
                ZoomFactorChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets the zoom factor of the chart, between 0 and 11: the whole part picks one of the zoom levels
        /// of the lowest visible tier, the fraction moves the day width toward the next level. Values out of range
        /// are clamped. Before the view is loaded the value is kept and applied when it is.
        /// </summary>
        public double ChartViewZoomFactor
        {
            get
            {
                if (_zoomFactor < 0 || _isZoomFactorDirty)
                    UpdateZoomFactor();
                return _zoomFactor;
            }
            set
            {
                value = Math.Max(0, Math.Min(11, value));
                if (!_isInitialized)
                {
                    _tempZoomFactor = value;
                    return;
                }
                if (_zoomFactor == value && !_isZoomFactorDirty)
                    return;
                ScaleTier lowest = Timescale.GetLowestVisibleTier();
                if (lowest == null)
                    return;
                if (!_ignoreZoomFactorChanged && !UpdatingSuppressed && !RaiseBeforeZoomFactorChange())
                    return;

                bool ignore = _ignoreZoomFactorChanged;
                _ignoreZoomFactorChanged = true;
                try
                {
                    int whole = (int)Math.Floor(value);
                    ZoomLevel[] levels = Util.GetZoomLevelFromTier(Timescale.GetTierLayer(lowest), CultureInfo);
                    whole = Math.Min(whole, levels.Length - 1);
                    ZoomLevel level = levels[whole];
                    ZoomLevel next = whole < levels.Length - 1 ? levels[whole + 1] : level;
                    double dayWidth = Util.GetDayWidth(level.Units, level.Count, level.Format, this, CultureInfo);
                    double nextDayWidth = Util.GetDayWidth(next.Units, next.Count, next.Format, this, CultureInfo);
                    double width = dayWidth + (value - Math.Floor(value)) * (nextDayWidth - dayWidth);
                    Timescale.AutoAdjust(TimeSpan.FromDays(1.0 / Math.Max(width, double.Epsilon)), level.Units, true);
                }
                finally
                {
                    _ignoreZoomFactorChanged = ignore;
                }
                _zoomFactor = value;
                _isZoomFactorDirty = false;
                _isZoomFactorAssignBySetMethod = true;
                UpdateView();
                if (!_ignoreZoomFactorChanged && !UpdatingSuppressed)
                    RaiseZoomFactorChanged();
            }
        }

        /// <summary>
        /// Sets the lowest visible tier to the given units and count (through an undoable step).
        /// </summary>
        public void Zoom(TimescaleUnits units, int count)
        {
            ScaleTier lowest = Timescale.GetLowestVisibleTier();
            if (lowest == null)
                return;
            lowest.Units = units;
            lowest.Count = count;
            MarkZoomFactorAsDirty();
            UpdateView();
        }

        internal void ZoomAction(ZoomState state)
        {
            Timescale ts = Timescale;
            ts.TopTier.UpdateFromTierSetting(state.TopTier);
            ts.MiddleTier.UpdateFromTierSetting(state.MiddleTier);
            ts.BottomTier.UpdateFromTierSetting(state.BottomTier);
            if (_elementGanttChartView != null && _elementGanttChartView.IsVisible)
                _elementGanttChartView.ScrollPosition = new Point(state.ScrollPosition.X, state.ScrollPosition.Y);
            MarkZoomFactorAsDirty();
        }

        internal void ZoomSelectedTaskAction()
        {
            Task task = SelectedTask;
            if (task != null)
                ZoomTask(task);
        }

        #endregion

        #region painting

        /// <summary>
        /// Occurs when the chart paints the background of a day, so the handler can set its colour.
        /// </summary>
        public event PaintDayEventHandler PaintDay;

        internal void OnPaintDay(PaintDayEventArgs e)
        {
            if (PaintDay != null)
                PaintDay(this, e);
        }

        #endregion

        #region grouping and filtering

        /// <summary>
        /// Removes the grouping of tasks.
        /// </summary>
        public void ClearGroup()
        {
            GroupDefinition.Items.Clear();
            RefreshTaskModel();
        }

        private void GroupByModel(BaseGroup group)
        {
            var groupCmd = new GroupCommand(this);
            groupCmd.SaveNewGroupModels(group);
            groupCmd.Execute();
        }

        internal void NoGroup()
        {
            var groupCmd = new GroupCommand(this);
            groupCmd.SaveNewGroupModels(new List<BaseGroup>(), GroupDefinition.MaintainHierarchy);
            groupCmd.Execute();
        }

        internal void GroupByConstraintType()
        {
            GroupByModel(new ConstraintTypeGroup(true));
        }

        internal void GroupByDuration()
        {
            GroupByModel(new DurationGroup(true));
        }

        internal void GroupByMilestone()
        {
            GroupByModel(new MilestonesGroup(true));
        }

        internal void GroupByResource()
        {
            GroupByModel(new ResourceGroup(true));
        }

        internal void GroupByStatusDate()
        {
            GroupByModel(new StatusGroup(DateTime.Today, true));
        }

        internal void MaintainHierarchy()
        {
            new MaintainHierarchyCommand(this, GroupDefinition.MaintainHierarchy).Execute();
        }

        internal void MaintainHierarchyAction(bool maintain)
        {
            GroupDefinition.MaintainHierarchy = maintain;
        }

        internal void ShowRelatedSummaryRows()
        {
            new ShowRelatedSummaryRowsCommand(this, FilterDefinition.ShowRelatedSummaryRows).Execute();
        }

        #endregion

        #region toolbar actions

        internal void ShowProjectSummaryAction()
        {
            new ShowProjectSummaryCommand(this, ShowProjectSummary).Execute();
        }

        /// <summary>
        /// Makes the selected tasks inactive, or active again when all of them are inactive.
        /// </summary>
        internal void InactiveTask()
        {
            Task[] tasks = GetSelectedTasks();
            if (tasks.Length == 0)
                return;
            bool inactive = false;
            foreach (Task task in tasks)
            {
                if (!task.Inactive)
                {
                    inactive = true;
                    break;
                }
            }
            new ChangeInactiveCommand(this, inactive, tasks).Execute();
        }

        /// <summary>
        /// Inserts a summary task above the current row; with no initialized task there, a new task becomes its child.
        /// </summary>
        internal void AddSummaryTask()
        {
            int row = SelectedTaskIndex;
            Task rowTask = SelectedTask;
            Task child = null;
            if (rowTask == null || !rowTask.Initialized)
                child = CreateNewRegularTask();
            Task summary = CreateNewSummaryTask();
            new AddSummaryTaskCommand(this, row, summary, child).Execute();
        }

        /// <summary>
        /// Enters split mode: the notice follows the mouse over the chart until a click splits a task or ends it.
        /// </summary>
        internal void ShowSplitTaskNotification()
        {
            if (_elementNotificationGrid == null)
                return;
            if (_splitTaskNotification == null)
            {
                _splitTaskNotification = new SplitTaskNotification();
                _elementNotificationGrid.Children.Add(_splitTaskNotification);
            }
            SplittingTask = true;
            _splitTaskNotification.Register(null);
            _splitTaskNotification.Show();
            _elementNotificationGrid.Visibility = Visibility.Visible;
            UpdateToolStripItemState();
        }

        internal void HiddenSplitTaskNotification()
        {
            if (_elementNotificationGrid != null)
                _elementNotificationGrid.Visibility = Visibility.Collapsed;
        }

        #endregion

        #region undo steps

        internal void ChangeColumnsAction(ICollection<BaseColumn> columns)
        {
            BeginUpdate();
            ColumnCollection cols = Columns;
            cols.Clear();
            foreach (BaseColumn col in columns)
                cols.Add(col);
            EndUpdate();
        }

        internal void ChangeProjectAction(ProjectState state)
        {
            BeginUpdate();
            C1.GanttView.Schedule schedule = Schedule;
            // The start date is applied when the project is scheduled from its start, the finish date otherwise.
            ScheduleFrom = state.ScheduleFrom;
            if (state.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                StartDate = state.StartDate;
            else
                FinishDate = state.FinishDate;
            Util.UpdateWorkingTimes(schedule.DefaultWorkingTimes, state.DefaultWorkingTimes);
            schedule.DefaultDaysOff = state.DaysOff;
            schedule.FirstDayOfWeek = state.FirstDayOfWeek;
            schedule.DaysPerMonth = state.DaysPerMonth;
            schedule.HoursPerDay = state.HoursPerDay;
            schedule.HoursPerWeek = state.HoursPerWeek;
            schedule.GridDateFormat = state.GridDateFormat;
            schedule.ChartDateFormat = state.ChartDateFormat;
            schedule.FirstMonthOfFY = state.FirstMonthOfFY;
            schedule.UseStartingYearForFY = state.UseStartingYearForFY;
            Project.DurationUnitMasks = state.DurationUnitMasks;
            EndUpdate();
        }

        internal void ChangeWorkingTimeAction(WorkingTimeState state)
        {
            BeginUpdate();
            state.DefaultWorkWeek.CopyTo(DefaultWorkWeek);
            // The collections are replaced whole by the saved state, so undo and redo restore their exact contents.
            CalendarExceptionCollection exceptions = CalendarExceptions;
            exceptions.Clear();
            foreach (CalendarException ex in state.Exceptions)
                exceptions.Add(ex);
            foreach (TaskCalendarInfo info in state.TaskCalendarInfos)
                info.Task.CalendarID = info.CalendarID;
            CustomCalendarCollection calendars = CustomCalendars;
            calendars.Clear();
            foreach (CustomCalendar calendar in state.CustomCalendars)
                calendars.Add(calendar);
            EndUpdate();
        }

        internal void ChangeProgressLineAction(ProgressLineState state)
        {
            BeginUpdate();
            ProgressLine progressLine = ProgressLine;
            progressLine.StatusDate = state.StatusDate;
            progressLine.Visible = state.Visible;
            progressLine.LineStyle = state.LineStyle;
            progressLine.LineColor = state.LineColor;
            progressLine.UseAntialiasing = state.UseAntialiasing;
            progressLine.PointShape = state.PointShape;
            progressLine.PointColor = state.PointColor;
            EndUpdate();
        }

        internal void ChangeResourcesAction(ResourcesState state)
        {
            ResourceCollection resources = TaskResources;
            resources.Clear();
            foreach (Resource res in state.Resources)
                resources.Add(res);
            // Exist adds the reference to the task, otherwise it is removed.
            foreach (TaskResourceRelation relation in state.Relations)
            {
                if (relation.Exist)
                    relation.Task.ResourceRefs.Add(relation.ResRef);
                else
                    relation.Task.ResourceRefs.Remove(relation.ResRef);
            }
        }

        internal void ChangeTimescaleAction(TimescaleState state)
        {
            BeginUpdate();
            Timescale timescale = Timescale;
            timescale.TopTier.UpdateFromTierSetting(state.TopTier);
            timescale.MiddleTier.UpdateFromTierSetting(state.MiddleTier);
            timescale.BottomTier.UpdateFromTierSetting(state.BottomTier);
            ShowToday = state.ShowToday;
            TodayLineColor = state.TodayLineColor;
            ShowNonworkingTime = state.ShowNonworkingTime;
            NonworkingTimeColor = state.NonworkingTimeColor;
            ShowStartFinish = state.ShowStartFinish;
            StartFinishLineColor = state.StartFinishLineColor;
            MarqueeColor = state.MarqueeColor;
            MarkZoomFactorAsDirty();
            EndUpdate();
        }

        internal void ChangeFieldStylesAction(BaseTask task, ICollection<FieldStyle> fieldStyles)
        {
            var styles = task.FieldStyles;
            styles.Clear();
            foreach (FieldStyle style in fieldStyles)
                styles.Add(style);
        }

        /// <summary>
        /// Puts the saved bar styles back on their tasks, the project summary or the view. A changed task whose
        /// edit a handler cancels keeps its styles. Returns whether any styles were applied.
        /// </summary>
        internal bool ChangeBarStylesAction(BarStylesState state)
        {
            bool updated = false;
            bool batch = AfterEditTask == null && BeforeEditTask == null;
            if (batch)
                BeginUpdate();
            int summaryID = _project.ProjectSummary.ID;
            foreach (BarStylesItem item in state.Items)
            {
                BarStyleCollection styles;
                Task task = Tasks.Search(item.TaskID);
                if (task != null)
                    styles = task.BarStyles;
                else if (item.TaskID == summaryID)
                    styles = _project.ProjectSummary.BarStyles;
                else
                    styles = BarStyles;

                if (task == null || !item.Dirty || RaiseBeforeEditTask(task))
                {
                    BarStyle[] old = new BarStyle[styles.Count];
                    styles.CopyTo(old, 0);
                    styles.Clear();
                    // Clones are added, so the collection never shares styles with the state that undo/redo reapply.
                    foreach (BarStyle style in item.BarStyles)
                        styles.Add(style.Clone() as BarStyle);

                    if (task == null || !item.Dirty || RaiseAfterEditTask(task))
                    {
                        updated = true;
                    }
                    else
                    {
                        styles.Clear();
                        foreach (BarStyle style in old)
                            styles.Add(style);
                    }
                }
            }
            if (batch)
                EndUpdate();
            return updated;
        }

        #endregion
    }
}

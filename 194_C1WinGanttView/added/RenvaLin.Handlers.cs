// RenvaLin's toolbar and menu handlers, its update bracket and its zoom and scroll operations (no
// part holds them), written from the designer code that wires them and from their callers: each
// handler runs the command or dialog its menu item names, through the view's undo stack.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GanttView
{
    public partial class RenvaLin
    {
        #region update bracket

        /// <summary>
        /// Suspends the updates of the view until the matching <see cref="EndUpdate"/>.
        /// </summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>
        /// Resumes the updates of the view; the outermost call reschedules the tasks and refreshes it.
        /// </summary>
        public void EndUpdate()
        {
            if (_updating > 0)
                _updating--;
            if (_updating == 0)
            {
                if (_panesSuspended)
                {
                    _panesSuspended = false;
                    _chart.EndUpdate();
                    _grid.EndUpdate();
                }
                // The tasks' dates were not recomputed inside the bracket (the project reschedules
                // only when updates are not suppressed), so it is done once here.
                _project.RescheduleTasks();
                RebindGrid(true);
                UpdateView();
            }
        }

        #endregion

        #region zoom and scroll

        /// <summary>
        /// Shows the chart's next finer zoom level.
        /// </summary>
        public void ZoomIn()
        {
            float factor = ChartViewZoomFactor;
            ChartViewZoomFactor = Math.Min(11f, (float)Math.Floor(factor) + 1f);
        }

        /// <summary>
        /// Shows the chart's next coarser zoom level.
        /// </summary>
        public void ZoomOut()
        {
            float factor = ChartViewZoomFactor;
            ChartViewZoomFactor = Math.Max(0f, (float)Math.Ceiling(factor) - 1f);
        }

        /// <summary>
        /// Sets the timescale so that the given duration fills the chart's width.
        /// </summary>
        public void Zoom(TimescaleUnits units, int count)
        {
            TimeSpan duration = Util.TsToTimeSpan(units, count);
            Timescale.AutoAdjust(duration, units, true);
            MarkZoomFactorAsDirty();
            UpdateView();
        }

        /// <summary>
        /// Sets the timescale so that the whole project fits the chart's width and scrolls to its start.
        /// </summary>
        public void ZoomEntireProject()
        {
            DateTime start = Project.StartDate;
            DateTime finish = Project.FinishDate;
            if (finish <= start)
                return;
            Timescale.AutoAdjust(finish - start, Timescale.BottomTier.Units, false);
            MarkZoomFactorAsDirty();
            UpdateView();
            ScrollChartTo(start);
        }

        /// <summary>
        /// Sets the timescale so that a task fits the chart's width and scrolls to it.
        /// </summary>
        internal void ZoomTask(Task task)
        {
            if (task.Start == null || task.Finish == null || task.Finish.Value <= task.Start.Value)
                return;
            Timescale.AutoAdjust(task.Finish.Value - task.Start.Value, Timescale.BottomTier.Units, false);
            MarkZoomFactorAsDirty();
            UpdateView();
            ScrollToTask(task);
        }

        /// <summary>
        /// Selects a task's row and scrolls the chart to the task's start.
        /// </summary>
        public void ScrollToTask(Task task)
        {
            if (task == null)
                return;
            for (int i = 0; i < _grid.Rows.Count; i++)
            {
                if (_grid.Rows[i].DataSource == task)
                {
                    _grid.Row = i;
                    _grid.ShowCell(i, _grid.Col > 0 ? _grid.Col : 0);
                    break;
                }
            }
            if (task.Start != null)
                ScrollChartTo(task.Start.Value);
        }

        private void ScrollChartTo(DateTime date)
        {
            Point p = _chart.ScrollPosition;
            int x = _chart.GetDateX(date) - p.X;
            _chart.ScrollPosition = new Point(-Math.Max(0, x), p.Y);
        }

        #endregion

        #region toolbar buttons

        private void tsbUndo_Click(object sender, EventArgs e)
        {
            Undo();
        }

        private void tsbRedo_Click(object sender, EventArgs e)
        {
            Redo();
        }

        private void tsbPrint_Click(object sender, EventArgs e)
        {
            PrintInfo.Print();
        }

        private void tsbFieldStyles_Click(object sender, EventArgs e)
        {
            using (FieldStyleForm form = new FieldStyleForm(this, _grid.Row))
                form.ShowDialog(this);
        }

        private void tsbInactive_Click(object sender, EventArgs e)
        {
            Task[] tasks = GetSelectedTasks(true);
            if (tasks.Length == 0)
                return;
            // A selection of only inactive tasks is made active again, any other becomes inactive.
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

        private void tsbIndentTask_Click(object sender, EventArgs e)
        {
            Task[] tasks = GetSelectedTasks(true);
            if (tasks.Length > 0)
                new IndentTaskCommand(this, _grid.Row, tasks).Execute();
        }

        private void tsbOutdentTask_Click(object sender, EventArgs e)
        {
            Task[] tasks = GetSelectedTasks(true);
            if (tasks.Length > 0)
                new OutdentTaskCommand(this, _grid.Row, tasks).Execute();
        }

        private void tsbShowProjectSummary_Click(object sender, EventArgs e)
        {
            new ShowProjectSummaryCommand(this, ShowProjectSummary).Execute();
        }

        private void tsbZoomEntireProject_Click(object sender, EventArgs e)
        {
            new ZoomEntireProjectCommand(this).Execute();
        }

        private void tsbZoomSelectedTask_Click(object sender, EventArgs e)
        {
            new ZoomSelectedTaskCommand(this).Execute();
        }

        #endregion

        #region zoom menu

        private void tsmZoomIn_Click(object sender, EventArgs e)
        {
            new ZoomInCommand(this).Execute();
        }

        private void tsmZoomOut_Click(object sender, EventArgs e)
        {
            new ZoomOutCommand(this).Execute();
        }

        private void tsmZoomDialog_Click(object sender, EventArgs e)
        {
            ShowZoomForm();
        }

        private void cmZoom_Click(object sender, EventArgs e)
        {
            ShowZoomForm();
        }

        private void cmLayout_Click(object sender, EventArgs e)
        {
            using (LayoutForm form = new LayoutForm(this))
                form.ShowDialog(this);
        }

        #endregion

        #region group menu

        private void GroupBy(BaseGroup group)
        {
            GroupModelCollection groups = new GroupModelCollection();
            groups.Add(group);
            Group(groups);
        }

        private void tsmTaskMode_Click(object sender, EventArgs e)
        {
            GroupBy(new TaskModeGroup(true));
        }

        private void tsmTaskComplete_Click(object sender, EventArgs e)
        {
            GroupBy(new TaskCompleteGroup(true));
        }

        private void tsmConstraintType_Click(object sender, EventArgs e)
        {
            GroupBy(new ConstraintTypeGroup(true));
        }

        private void tsmDuration_Click(object sender, EventArgs e)
        {
            GroupBy(new DurationGroup(true));
        }

        private void tsmMilestones_Click(object sender, EventArgs e)
        {
            GroupBy(new MilestonesGroup(true));
        }

        private void tsmResource_Click(object sender, EventArgs e)
        {
            GroupBy(new ResourceGroup(true));
        }

        private void tsmStatus_Click(object sender, EventArgs e)
        {
            GroupBy(new StatusGroup(DateTime.Today, true));
        }

        private void tsmClearGroup_Click(object sender, EventArgs e)
        {
            ClearGroup();
        }

        private void tsmMaintainHierarchy_Click(object sender, EventArgs e)
        {
            new MaintainHierarchyCommand(this, GroupDefinition.MaintainHierarchy).Execute();
        }

        private void tsmNewGroupBy_Click(object sender, EventArgs e)
        {
            ShowGroupForm();
        }

        #endregion

        #region filter menu

        private void ApplyFilterCommand(BaseTaskFilter filter)
        {
            new FilterCommand(this, filter).Execute();
        }

        private void tsmNoFilter_Click(object sender, EventArgs e)
        {
            ApplyFilterCommand(null);
        }

        private void tsmCompletedTasksFilter_Click(object sender, EventArgs e)
        {
            ApplyFilterCommand(new CompletedTasksFilter());
        }

        private void tsmIncompleteTasksFilter_Click(object sender, EventArgs e)
        {
            ApplyFilterCommand(new IncompleteTasksFilter());
        }

        private void tsmLateTasksFilter_Click(object sender, EventArgs e)
        {
            ApplyFilterCommand(new LateTasksFilter(DateTime.Today));
        }

        private void tsmMilestonesFilter_Click(object sender, EventArgs e)
        {
            ApplyFilterCommand(new MilestoneTasksFilter());
        }

        private void tsmSummaryTasksFilter_Click(object sender, EventArgs e)
        {
            ApplyFilterCommand(new SummaryTasksFilter());
        }

        private void tsmDurationOnlyTasksFilter_Click(object sender, EventArgs e)
        {
            ApplyFilterCommand(new DurationOnlyTasksFilter());
        }

        private void ShowFilterEditor(BaseTaskFilter filter)
        {
            ITaskFilterEditor editor = filter.GetEditor();
            editor.Initialize(this, filter);
            Form form = editor as Form;
            if (form != null)
                form.ShowDialog(this);
        }

        private void tsmDateRangeFilter_Click(object sender, EventArgs e)
        {
            ShowFilterEditor(new DateRangeFilter(DateTime.Today, DateTime.Today.AddDays(7)));
        }

        private void tsmUsingResourceFilter_Click(object sender, EventArgs e)
        {
            ShowFilterEditor(new UsingResourceFilter(this, -1));
        }

        private void tsmAdvancedFilter_Click(object sender, EventArgs e)
        {
            using (AdvancedFilterEditor editor = new AdvancedFilterEditor())
            {
                editor.Initialize(this, FilterDefinition.CurrentFilter);
                editor.ShowDialog(this);
            }
        }

        private void tsmMoreFilters_Click(object sender, EventArgs e)
        {
            tsmAdvancedFilter_Click(sender, e);
        }

        private void tsmShowRelatedSummaryRows_Click(object sender, EventArgs e)
        {
            new ShowRelatedSummaryRowsCommand(this, FilterDefinition.ShowRelatedSummaryRows).Execute();
        }

        #endregion

        #region sort menu

        private void SortBy(string propertyName)
        {
            CreateAndInvokeSortCommand(propertyName, ListSortDirection.Ascending);
        }

        private void tsmSortByStartDate_Click(object sender, EventArgs e)
        {
            SortBy("Start");
        }

        private void tsmSortByFinishDate_Click(object sender, EventArgs e)
        {
            SortBy("Finish");
        }

        private void tsmSortByName_Click(object sender, EventArgs e)
        {
            SortBy("Name");
        }

        private void tsmSortByDuration_Click(object sender, EventArgs e)
        {
            SortBy("Duration");
        }

        private void tsmSortBy_Click(object sender, EventArgs e)
        {
            ShowSortDialog();
        }

        private void tsmRemoveSort_Click(object sender, EventArgs e)
        {
            RemoveSort();
        }

        #endregion
    }
}

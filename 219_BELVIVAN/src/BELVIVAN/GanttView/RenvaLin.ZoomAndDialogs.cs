/*
 * Computes the Gantt chart's zoom factor from the timescale, zooms the chart in, out or to a date
 * range, and opens the view's modal option dialogs. UpdateZoomFactor derives a value from 0 to 11
 * by placing the lowest visible tier's per-day width between neighbouring zoom levels. A dirty
 * flag, together with Suspend and Resume, lets callers batch changes so the change event is raised
 * once. ZoomEntireProject and ZoomTasks build a date range, pad it by 10% on each side and pass it
 * to ZoomToRange, which adjusts the timescale, widens the header range and scrolls. Each Show
 * method builds an editor control and hands it to CreateDialog, which themes it and shows it
 * modally.
 */
using C1.Util.Licensing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using C1.CodeGeneration;
using BELVIVAN.Ribbon;
using BELVIVAN.Localization;
using BELVIVAN.GanttView;
using C1.GanttView;
using BELVIVAN.Core;
using Color = System.Windows.Media.Color;
using Size = System.Windows.Size;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Represents the main class of the GanttView.
    /// </summary>
    public partial class RenvaLin
    {
        #region FacadeMethod
        /// <summary>
        /// Takes a snapshot of the three timescale tiers and the chart's scroll position. A new
        /// ScaleTierSettings is built from each tier, so the state is kept apart from the timescale
        /// objects.
        /// </summary>
        internal ZoomState CreateZoomState()
        {
            var state = new ZoomState();
            var ts = Timescale;
            state.TopTier = new ScaleTierSettings(ts.TopTier);
            state.MiddleTier = new ScaleTierSettings(ts.MiddleTier);
            state.BottomTier = new ScaleTierSettings(ts.BottomTier);
            // The int casts drop any fractional scroll offset, so 12.7 is stored as 12.
            state.ScrollPosition = new ((int)_elementGanttChartView.ScrollPosition.X, (int)_elementGanttChartView.ScrollPosition.Y);
            return state;
        }
        #endregion
        #region Internal
        internal void MarkZoomFactorAsDirty()
        {
            // The flag is set before the checks, so a change that arrives while events are ignored
            // or updating is suppressed is not lost. ResumeZoomFactorChanged or a later call can
            // still recompute it.
            _isZoomFactorDirty = true;
            // Short-circuit order matters here: UpdateZoomFactor runs only when neither kind of
            // suppression is active, so nothing is recomputed while suppressed.
            if (!_ignoreZoomFactorChanged
                && !UpdatingSuppressed
                && UpdateZoomFactor())
            {
                RaiseZoomFactorChanged();
            }
        }
        internal void SuspendZoomFactorChanged()
        {
            _ignoreZoomFactorChanged = true;
        }
        internal void ResumeZoomFactorChanged()
        {
            // The ignore flag must be cleared before UpdateZoomFactor runs, because that method
            // raises the before-change event only when the flag is off.
            _ignoreZoomFactorChanged = false;
            // UpdateZoomFactor is called before UpdatingSuppressed is checked. The stored factor
            // is refreshed even when no change event can be raised.
            if (_isZoomFactorDirty && UpdateZoomFactor() && !UpdatingSuppressed)
            {
                RaiseZoomFactorChanged();
            }
        }
        /// <summary>
        /// Returns true only when the stored factor changed. When no tier is visible, the factor is
        /// left as it was, false is returned and the dirty flag is still cleared.
        /// </summary>
        internal bool UpdateZoomFactor()
        {
            bool changed = false;
            ScaleTier scale = Timescale.GetLowestVisibleTier();
            // 11 is the result when the current per-day width is larger than the width of every
            // level, so the loop never breaks.
            float zoomFactor = 11;
            if (scale != null)
            {
                TierLayer layer = Timescale.GetTierLayer(scale);
                // Width available per day on the lowest tier. For example, MinWidth 60 on a tier
                // of 2 days gives 30 per day.
                double nowDayWidth = scale.MinWidth / Util.TsToTimeSpan(scale.Units, scale.Count).TotalDays;
                // find interval
                var levels = Util.GetZoomLevelFromTier(layer, CultureInfo);
                // The loop starts at 1 so that each level can be paired with the one before it.
                // The result is the index of the lower level plus the fraction of the way toward
                // the upper one.
                for (int i = 1; i < levels.Length; i++)
                {
                    ZoomLevel level = levels[i];
                    double curDayWidth = Util.GetDayWidth(level.Units, level.Count, level.Format, this, CultureInfo);
                    if (nowDayWidth <= curDayWidth)
                    {
                        ZoomLevel lastLevel = levels[i - 1];
                        double lastDayWidth = Util.GetDayWidth(lastLevel.Units, lastLevel.Count, lastLevel.Format, this, CultureInfo);
                        // Linear interpolation between the two levels. For example, a current
                        // width of 30, a lower level of 20 and an upper level of 40 give
                        // (30-20)/(40-20) = 0.5, so the zoom factor is i-1 + 0.5.
                        var factor = (float)((nowDayWidth - lastDayWidth) / (curDayWidth - lastDayWidth));
                        // Two levels with equal widths make the division 0/0. The resulting NaN is
                        // treated as a fraction of 0.
                        zoomFactor = i - 1 + (float.IsNaN(factor) ? 0 : factor);
                        // A width below that of level 1 gives a negative fraction, and that is
                        // clamped up to 0 here.
                        zoomFactor = Math.Max(zoomFactor, 0);
                        zoomFactor = Math.Min(zoomFactor, 11);
                        break;
                    }
                }
                if (zoomFactor != _zoomFactor)
                {
                    // The before-change event fires while _zoomFactor still holds the old value,
                    // so handlers can see the value being replaced.
                    if (!_ignoreZoomFactorChanged && !UpdatingSuppressed)
                    {
                        RaiseBeforeZoomFactorChange();
                    }
                    _zoomFactor = zoomFactor;
                    // Marks the stored value as derived from the timescale rather than assigned
                    // through a setter.
                    _isZoomFactorAssignBySetMethod = false;
                    changed = true;
                }
            }
            _isZoomFactorDirty = false;
            return changed;
        }

        /// <summary>
        /// Zooms whole project to better see all its tasks.
        /// </summary>
        public void ZoomEntireProject()
        {
            // Counts only initialized tasks. A project whose tasks are all uninitialized is
            // treated as empty.
            bool hasNoTask = true;
            for (int i = 0; i < Tasks.Count; i++)
            {
                if (Tasks[i].Initialized)
                {
                    hasNoTask = false;
                    break;
                }
            }
            if (hasNoTask)
            {
                // With no initialized tasks, the chart only scrolls to today and the zoom is left
                // unchanged.
                ScrollChartToTime(DateTime.Today);
                return;
            }
            DateTime start = Project.GetTimescaleStartDate();
            DateTime end = Project.GetTimescaleFinishDate();
            TimeSpan span = end.Subtract(start);
            // Pads the range by 10% on each side. A 10-day span gains 1 day before and 1 day
            // after, so 12 days are shown.
            long space = span.Ticks * 10 / 100;
            start = start.Subtract(TimeSpan.FromTicks(space));
            end = end.AddTicks(space);
            ZoomToRange(start, end);
        }

        /// <summary>
        /// Zooms the view to see a larger date distance between the date lines in the Chart Area.
        /// </summary>
        public void ZoomIn()
        {
            // Without a visible tier there is no scale to zoom, so the method returns early.
            if (Timescale.GetLowestVisibleTier() == null) return;
            bool updated = false;
            var date = Chart.LeftDate;
            var span = Chart.RightDate.Subtract(Chart.LeftDate);
            // Steps to the next whole level. For example, 2.3 becomes 3 and 3 becomes 4. Factors
            // of 10 or more are left unchanged, so updated stays false and nothing scrolls.
            if (ChartViewZoomFactor < 10)
            {
                if (ChartViewZoomFactor < Math.Ceiling(ChartViewZoomFactor))
                {
                    ChartViewZoomFactor = (float)(Math.Ceiling(ChartViewZoomFactor));
                }
                else
                {
                    ChartViewZoomFactor = (ChartViewZoomFactor + 1);
                }
                updated = true;
            }
            if (updated)
            {
                // The visible span is read again after the factor assignment so the shrink can be
                // measured.
                var newSpan = (Chart.RightDate.Subtract(Chart.LeftDate));
                var dif = span.Subtract(newSpan);
                // Moves the left edge forward by a quarter of the shrink. If 40 visible days
                // become 20, dif is 20 days and the new left date is the old one plus 5 days.
                var shift = TimeSpan.FromMinutes(dif.TotalMinutes / 4);
                var newStart = date.Add(shift);
                // The chart is invalidated before scrolling so it redraws at the new scale.
                _elementGanttChartView.Invalidate();
                ScrollChartToTime(newStart);
            }
        }

        /// <summary>
        /// Zooms the view to see a smaller date distance between the date lines in the Chart Area.
        /// </summary>
        public void ZoomOut()
        {
            ScaleTier scale = Timescale.GetLowestVisibleTier();
            if (scale == null)
            {
                return; // no visible tiers
            }
            bool updated = false;
            var date = Chart.LeftDate;
            var span = Chart.RightDate.Subtract(Chart.LeftDate);
            TierLayer layer = Timescale.GetTierLayer(scale);
            
            // Steps down to the previous whole level. For example, 2.3 becomes 2 and 2 becomes 1.
            // Factors of 1 or less are left unchanged and nothing scrolls.
            if (ChartViewZoomFactor > 1)
            {
                if (ChartViewZoomFactor > Math.Floor(ChartViewZoomFactor))
                {
                    ChartViewZoomFactor = (float)Math.Floor(ChartViewZoomFactor);
                }
                else
                {
                    ChartViewZoomFactor = ChartViewZoomFactor - 1;
                }
                updated = true;
            }
            if (updated)
            {
                // The visible span is read again after the assignment; when zooming out, the new
                // span is the larger one.
                var newSpan = (Chart.RightDate.Subtract(Chart.LeftDate));
                var dif = newSpan.Subtract(span);
                var shift = TimeSpan.FromMinutes(dif.TotalMinutes / 4);
                var size = Util.TsToTimeSpan(scale.Units, scale.Count);
                // The left edge moves back by a quarter of the growth plus one unit of the lowest
                // tier. If 20 days become 40 and the tier unit is one week, the left date moves
                // back 5 + 7 = 12 days.
                var newStart = date.Subtract(shift);
                newStart = newStart.Subtract(size);
                _elementGanttChartView.Invalidate();
                ScrollChartToTime(newStart);
            }
        }

        /// <summary>
        /// Zoom range of task into chart area.
        /// </summary>
        /// <param name="task">Indicates the task needs to zoom.</param>
        public void ZoomTask(Task task)
        {
            // Wraps the single task in a list so it follows the same range logic. ZoomTasks skips
            // the task if it is null.
            ZoomTasks(new List<Task>() { task });
        }

        /// <summary>
        /// Zoom the range of tasks into chart area.
        /// </summary>
        /// <param name="tasks">Indicates the tasks that need to zoom.</param>
        public void ZoomTasks(List<Task> tasks)
        {
            if (tasks == null || tasks.Count == 0)
            {
                return; // unknown range
            }

            // Sentinel bounds. Null or uninitialized tasks are skipped, so when no task qualifies
            // both sentinels survive and the check after the loop skips the zoom.
            DateTime start = DateTime.MaxValue;
            DateTime finish = DateTime.MinValue;
            Task nowTask = null;
            for (int i = 0, cnt = tasks.Count; i < cnt; i++)
            {
                nowTask = tasks[i];
                if (nowTask != null && nowTask.Initialized)
                {
                    DateTime nowStart = DateTime.MaxValue;
                    DateTime nowFinish = DateTime.MinValue;
                    // An explicit grid start is preferred. The finish then comes from the grid
                    // finish, or from the duration through the task's calendar. Failing both, the
                    // range has zero length.
                    if (nowTask.GridStart.HasValue)
                    {
                        nowStart = nowTask.GridStart.Value;
                        if (nowTask.GridFinish.HasValue)
                        {
                            nowFinish = nowTask.GridFinish.Value;
                        }
                        else if (!double.IsNaN(nowTask.Duration))
                        {
                            nowFinish = Util.GetFinish(
                                nowTask.Calendar, Schedule, nowStart, nowTask.Duration, nowTask.DurationUnits);
                        }
                        else
                        {
                            nowFinish = nowStart;
                        }
                    }
                    else if (nowTask.GridFinish.HasValue)
                    {
                        nowFinish = nowTask.GridFinish.Value;
                        if (!double.IsNaN(nowTask.Duration))
                        {
                            nowStart = Util.GetStart(
                                nowTask.Calendar, Schedule, nowFinish, nowTask.Duration, nowTask.DurationUnits);
                        }
                        else
                        {
                            nowStart = nowFinish;
                        }
                    }
                    else if (!double.IsNaN(nowTask.Duration))
                    {
                        // With no dates but a known duration, the task is anchored to the project
                        // start or the project finish, depending on the scheduling direction.
                        if (Project.ScheduleFrom == ScheduleFrom.FromStart)
                        {
                            nowStart = Project.GetProjectStartDate();
                            nowFinish = Util.GetFinish(
                                nowTask.Calendar, Schedule, nowStart, nowTask.Duration, nowTask.DurationUnits);
                        }
                        else
                        {
                            nowFinish = Project.GetProjectFinishDate();
                            nowStart = Util.GetStart(
                                nowTask.Calendar, Schedule, nowFinish, nowTask.Duration, nowTask.DurationUnits);
                        }
                    }
                    else
                    {
                        // With nothing known, a one-tick range at the project start is used, so
                        // the task still adds a point to the overall range.
                        nowStart = Project.GetProjectStartDate();
                        nowFinish = nowStart.AddTicks(1);
                    }
                    // Widens the running range so it covers this task: the earliest start and the
                    // latest finish are kept.
                    if (DateTime.Compare(start, nowStart) > 0)
                    {
                        start = nowStart;
                    }
                    if (DateTime.Compare(finish, nowFinish) < 0)
                    {
                        finish = nowFinish;
                    }
                }
            }
            if (start != DateTime.MaxValue && finish != DateTime.MinValue)
            {
                TimeSpan span = finish.Subtract(start);
                // The same 10% padding as ZoomEntireProject. The resulting padded range is what
                // ZoomToRange scrolls to.
                long space = span.Ticks * 10 / 100;
                start = start.Subtract(TimeSpan.FromTicks(space));
                finish = finish.AddTicks(space);
                ZoomToRange(start, finish);
            }
        }

        /// <summary>
        /// Zoom the range of time into chart area.
        /// </summary>
        /// <param name="startRange">The start time wants to zoom.</param>
        /// <param name="endRange">The end time wants to zoom.</param>
        public void ZoomToRange(DateTime startRange, DateTime endRange)
        {
            // Every zoom path ends here, and with no visible tier none of them changes the chart.
            ScaleTier scale = Timescale.GetLowestVisibleTier();
            if (scale == null) return;

            TimeSpan span = endRange.Subtract(startRange);
            // A zero or negative span skips the timescale adjustment, but the header range and the
            // scroll are still updated.
            if (span.Ticks > 0)
            {
                Timescale.AutoAdjust(span, scale.Units, true);
            }

            // The header range is the union of the timescale dates and the requested range, so the
            // scroll target always lies inside the chart.
            DateTime start = Project.GetTimescaleStartDate();
            DateTime finish = Project.GetTimescaleFinishDate();
            // cover start and finish cross the boundary
            if (startRange < start)
            {
                start = startRange;
            }
            if (endRange > finish)
            {
                finish = endRange;
            }
            _elementGanttChartView.InitHeaderInfo(start, finish);
            _elementGanttChartView.Invalidate();
            ScrollChartToTime(startRange);
        }
        #endregion

        #region Dialog
        /// <summary>
        /// The content must implement IThemeDialogContent. The as-cast is followed by a direct
        /// call, so other content fails at the first line. Returns the dialog result so callers can
        /// act on confirm or cancel.
        /// </summary>
        internal bool CreateDialog(string header, Size dialogSize, DependencyObject parent, object content)
        {
            (content as IThemeDialogContent).OnApplyDialogTheme(this.Theme);
            // The dialog is owned by the nearest Window above the parent, so it opens modal to
            // that window.
            Window owner = (Window)VTreeHelper.GetParentOfType(parent, typeof(Window), true);
            DialogWindow dialog = new DialogWindow(this)
            {
                Language = Util.GetLanguage(this) ?? System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.Name),
                FlowDirection = this.FlowDirection,
                Title = header,
                Width = dialogSize.Width,
                Height = dialogSize.Height,
                ResizeMode = ResizeMode.NoResize,
                Content = content
            };
            // The window is themed to match the view, in addition to the content themed above.
            dialog.UpdataTheme(this.Theme);
            dialog.ShowDialog(owner);
            // Reading .Value requires the dialog to have set a result once it closes.
            return dialog.DialogResult.Value;
        }

        #region sort
        internal void ShowSortDialog()
        {
            // Like most Show methods, this ignores the dialog result. The editor applies its own
            // changes, and each dialog uses a fixed size.
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_Sort", "Sort"), new Size(340, 380), VisualParent, new SortOptions(this));
        }
        #endregion

        #region filter
        internal void ShowDateRangeFilterDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_DateRange", "DateRange"), new Size(320, 240), base.VisualParent, new DateRangeFilterEditor(this));
        }
        internal void ShowUsingResourceFilterDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_UsingResource", "Using Resource"), new Size(290, 128), base.VisualParent, new UsingResourceFilterEditor(this));
        }
        internal void ShowAdvancedFilterDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_Advanced", "Advanced"), new Size(700, 300), VisualParent, new AdvancedFilterEditor(this, null));
        }
        internal void ShowMoreFilterDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_MoreFilter", "More Filter"), new Size(400, 313), VisualParent, new MoreFilterEditor(this));
        }
        #endregion

        #region timescale
        internal void ShowTimeScaleDialog()
        {
            RenvaLin ganttView = this;
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_TimeScale", "Timescale"), new Size(500, 420), VisualParent, new TimescaleOptions(ganttView));
        }
        #endregion

        #region task
        internal void ShowTaskInfoDialog(EditTaskMode editTaskMode)
        {
            CancelEventArgs cancelEventArgs = new CancelEventArgs();
            // Handlers of the show-dialog event can cancel the dialog by setting Cancel. The
            // dialog is also skipped when no task is selected, because the editor edits the
            // selected task.
            OnShowDialog(cancelEventArgs);
            if (cancelEventArgs.Cancel || SelectedTask is null)
            {
                return;
            }
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_TaskInfo", "Task Information"), new Size(520, 568), VisualParent, new TaskInfoOptions(this, editTaskMode));
        }
        #endregion

        internal void ShowGridColumnsDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_GridColumns", "Grid Columns"), new Size(380, 300), VisualParent, new GridColumnsOptions(this));
        }
        internal void ShowProjectInfoDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_ProjectInfo", "Project Information"), new Size(650, 480), VisualParent, new ProjectInfoOptions(this));
        }
        internal void ShowWorkingTimeDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_WorkingTime", "Change Working Time"), new Size(730, 520), VisualParent, new WorkingTimeOptions(this));
        }
        internal void ShowPrintDialog(ReportOptions options)
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_Print", "Print"), new Size(550, 500), VisualParent, new PrintOptions(this, options));
        }
        internal void ShowBarStylesDialog()
        {
            RenvaLin ganttView = this;
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_BarStyle", "Bar Styles"), new Size(600, 480), VisualParent, new BarStyleOptions(ganttView, false));
        }

        internal void ShowContextMenuBarStylesDialog()
        {
            RenvaLin ganttView = this;
            // Opens the bar styles editor in deadline mode only when the last chart hit test
            // landed on a deadline. With no hit info, the null-conditional comparison yields
            // false.
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_BarStyle", "Bar Styles"), new Size(600, 480), VisualParent, new BarStyleOptions(ganttView, _hitTestChartInfo?.Type.Equals(HitTestChartType.Deadline) == true));
        }

        internal void ShowFieldStylesDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_FieldStyles", "Field Styles"), new Size(550, 460), VisualParent, new FieldStylesOptions(this));
        }

        internal void ShowZoomDialog()
        {
            RenvaLin ganttView = this;
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_Zoom", "Zoom"), new Size(340, 340), VisualParent, new ZoomOptions(ganttView));
        }
        internal void ShowGroupByDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_Group", "Group"), new Size(600, 320), VisualParent, new GroupByEditor(this));
        }

        #region resource
        internal void ShowResourceDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_Resources", "Resources"), new Size(500, 420), VisualParent, new ResourcesOptions(this));
        }
        #endregion

        #region progress
        internal void ShowProgressLineDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_ProgressLine", "Progress Line"), new Size(400, 350), VisualParent, new ProgressLineOptions(this));
        }
        #endregion

        internal void ShowConflictResolverDialog(DateTime start, DateTime next, int days, TaskBarPanel panel)
        {
            RenvaLin ganttView = this;
            // Passes the conflicting dates, the day count and the bar panel to the resolver.
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_ConflictResolver", "Conflict Resolver"), new System.Windows.Size(500, 260), VisualParent, new ConflictResolverOption(ganttView, start, next, days, panel));
        }

        internal void ShowLayoutDialog()
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_Layout", "Layout"), new Size(340, 250), VisualParent, new LayoutOptions(this));
        }

        internal void ShowLinkDialog(Predecessor predecessor)
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_Link", "Link Information"), new Size(320, 220), VisualParent, new LinkEditor(this, predecessor));
        }
        internal void ShowPrintPreviewDialog(List<PrintPageTemplate> pages)
        {
            CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_PrintPreview", "Print Preview"), new Size(510, 660), VisualParent, new PrintPreview(this, pages));
        }
        /// <summary>
        /// Unlike most dialogs, this returns the result so the caller can decide whether to apply
        /// the task's new start and finish.
        /// </summary>
        internal bool ShowProjectLimitDialog(BaseTask task, DateTime start, DateTime finish)
        {
            return CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_ConflictResolver", "Conflict Resolver"), new Size(510, 230), VisualParent, new ProjectLimitEditor(this, task, start, finish));
        }
        /// <summary>
        /// Returns the dialog result so the caller can decide whether to keep the constraint type.
        /// </summary>
        internal bool ShowConstraintTypeDialog(ConstraintType type)
        {
            return CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_ConflictResolver", "Conflict Resolver"), new Size(420, 230), VisualParent, new ConstraintTypeEditor(this, type));
        }
        #endregion

        private bool IsUIInitialized { get; set; }
    }
}

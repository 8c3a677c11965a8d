/*
 * Implements the RenvaLin control's operations that keep its grid view, chart view and toolbar in
 * step: batched updates, rebinding, grouping, sorting, filtering, indenting and outdenting,
 * scrolling to tasks, file import and export, and cancelable events. A nesting counter, _updating,
 * is raised by BeginUpdate and reset by the outermost EndUpdate, which then reschedules, rebinds
 * and redraws once. Sorting wraps itself in that pair and also sets _sorting, which makes
 * RebindGrid return without work. Many operations end by recomputing toolbar command availability
 * through UpdateToolStripItemState, or toggle check marks through UpdateSortCheckMark or
 * UpdateFilterCheckMark. The Before and After events let handlers veto filters, edits and task
 * moves through a Cancel flag, which the Raise helpers turn into a boolean.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.Grid;
using BELVIVAN.Ribbon;
using C1.Schedule.Localization;
using Microsoft.Win32;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Represents a GanttView control
    /// </summary>
    public partial class RenvaLin : Control, IComponent
    {
        #region Public Methods

        /// <summary>
        /// Rebuilds the grid and passes rebindChart on to the grid view. It does nothing while
        /// rebinding is disallowed, updates are suppressed or a sort is running. Because EndSort
        /// calls EndUpdate before clearing _sorting, the RebindGrid issued from that EndUpdate
        /// returns here without rebinding.
        /// </summary>
        internal void RebindGrid(bool rebindChart)
        {
            if (_allowRebinding && !UpdatingSuppressed && !_sorting)
            {
                _elementGridView.RebindGrid(rebindChart);
                // The header is always invalidated, but its header info is rebuilt only after the
                // control has finished initializing.
                _elementGanttChartView.InvalidateHeader(false);
                if (_isInitialized)
                {
                    _elementGanttChartView.InitHeaderInfo();
                }
                // _lastSelectedIndex caches the index seen at the previous rebind, so
                // SelectedIndexChanged fires only when a rebind leaves a different index and not
                // on every rebind.
                if (_lastSelectedIndex != SelectedTaskIndex)
                {
                    _lastSelectedIndex = SelectedTaskIndex;
                    RaiseSelectedIndexChanged();
                }

            }
        }

        /// <summary>
        /// The method returns predefined gantt bar style.
        /// </summary>
        /// <param name="barType">The predefined bar type.</param>
        /// <returns>Provides predefined gantt bar style</returns>
        public BarStyle GetPredefinedBarStyle(BarType barType)
        {
            // Works on a clone, so assigning a view below does not touch the style object held by
            // Preset.
            var style = (BarStyle)Preset.GetBarStyle(barType).Clone();
            // A cloned style that has no view is attached to this control. One that already has a
            // view keeps it.
            if (style.View == null)
                style.SetView(this);
            return style;
        }

        /// <summary>
        /// Does nothing when the chart view element has not been set, so it can be called before
        /// that element exists.
        /// </summary>
        internal void InvalidateHeader(bool dirtyGrid)
        {
            if (_elementGanttChartView != null)
                _elementGanttChartView.InvalidateHeader(dirtyGrid);
        }

        /// <summary>
        /// Exactly one of the two menu flags ends up true. A hit on a row header or a column header
        /// shows the column header menu, and any other cell type shows the cell menu.
        /// </summary>
        private void ContextMenuChanges(GanttHitTestInfo hitInfo, ContextMenuViewModel viewModel)
        {
            if (hitInfo.CellType == GridCellType.RowHeader || hitInfo.CellType == GridCellType.ColumnHeader)
            {
                viewModel.ShowColumnHeaderMenu = true;
                viewModel.ShowCellMenu = false;
            }
            else
            {
                viewModel.ShowColumnHeaderMenu = false;
                viewModel.ShowCellMenu = true;
            }
        }

        /// <summary>
        /// Places leftDate at the left edge of the chart by negating its x position. For example, a
        /// date drawn at x = 300 gives ScrollPosition.X = -300. Only X changes, and nothing happens
        /// while the chart is hidden.
        /// </summary>
        private void ScrollChartToTime(DateTime leftDate)
        {
            if (_elementGanttChartView.IsVisible)
            {
                var pos = Chart.ScrollPosition;
                pos.X = -Chart.GetDateX(leftDate);
                Chart.ScrollPosition = pos;
            }
        }

        /// <summary>
        /// Sets tasks to grouped mode.
        /// </summary>
        /// <param name="groupModels">The models used to group tasks.</param>
        public void Group(GroupModelCollection groupModels)
        {
            // Replaces any existing grouping instead of adding to it, then calls RefreshTaskModel
            // so the task model follows the new definition.
            GroupDefinition.Items.Clear();
            GroupDefinition.AddRange(groupModels);

            RefreshTaskModel();
        }

        /// <summary>
        /// Sets tasks to grouped mode.
        /// </summary>
        /// <param name="groupModel">The models used to group tasks.</param>
        public void Group(BaseGroup groupModel)
        {
            // This single-group overload leaves the definition holding exactly this one group.
            GroupDefinition.Items.Clear();
            GroupDefinition.Items.Add(groupModel);
            RefreshTaskModel();
        }

        /// <summary>
        /// Suspend updating all controls. 
        /// </summary>
        public void BeginUpdate()
        {
            // Calls nest. Every BeginUpdate needs a matching EndUpdate, and only the outermost
            // EndUpdate applies the deferred refresh.
            _updating++;
        }

        /// <summary>
        /// Resume updating all controls. 
        /// </summary>
        public void EndUpdate()
        {
            // An inner EndUpdate only decrements the counter, for example from 3 to 2, and
            // refreshes nothing.
            if (_updating > 1)
            {
                _updating--;
                return;
            }
            else if (_updating == 0)
            {
                // An unmatched EndUpdate with the counter already at zero is ignored, so the
                // counter never goes below zero on this path.
                return;
            }

            // The counter was 1, so the outermost batch is closing. It is reset before the
            // refresh, so the calls below run with no batch open.
            _updating = 0;

            // If either view element is missing, the counter is still reset but no refresh
            // happens.
            if (_elementGridView != null && _elementGanttChartView != null)
            {
                // Tasks are rescheduled first so that the rebind, the hierarchy update and the
                // redraw all use the recomputed dates.
                _project.RescheduleTasks();
                RebindGrid(true);
                _project.TaskModel.UpdateHierarchy();
                UpdateView();
            }
        }
        #endregion
        #region Manage tool strip item state

        /// <summary>
        /// Recomputes CanExecute for every toolbar command from the selected task, grouping,
        /// read-only mode, the undo and redo stacks and chart visibility. It is skipped in design
        /// mode and when the toolbar or its ToolBarViewModel is absent.
        /// </summary>
        internal void UpdateToolStripItemState()
        {
            if (_elementMainToolBar != null && IsDesignMode == false)
            {
                var viewModel = _elementMainToolBar.DataContext as ToolBarViewModel;
                if (viewModel != null)
                {
                    bool bIsSelTasSet = SelectedTask != null;
                    bool bIsSelTasInit = bIsSelTasSet && SelectedTask.Initialized;
                    // A selection counts as special only when it is an initialized AliasTask or
                    // GroupTask. An uninitialized selection counts as non-special, so it does not
                    // block the info, delete and field-style commands.
                    bool bIsNonSpecialSelTas = !bIsSelTasInit || (!(SelectedTask is AliasTask) && !(SelectedTask is GroupTask));
                    bool bIsNotGrouping = Grouping == false;
                    bool bIsNotReadOnly = ReadOnly == false;
                    bool bIsNotGroupAndNotReadOnly = bIsNotReadOnly && bIsNotGrouping;
                    // Moving, indenting, outdenting and adding tasks or summary tasks all require
                    // a selected task, no grouping and an editable view. Moving up and down, and
                    // toggling inactive, also exclude the project summary task.
                    bool bIsSelTasAndNotGroupAndNotReadOnly = bIsSelTasSet && bIsNotGroupAndNotReadOnly;
                    bool bIsSelTasAndNotReadOnly = bIsSelTasSet && bIsNotReadOnly;
                    // Undo and redo also need a non-empty stack. Zooming to the selected task
                    // needs a visible chart and an initialized selection whose Duration is not
                    // NaN. Splitting needs a visible chart, at least one task and no split already
                    // in progress.
                    bool bIsSelTasAndNotReadOnlyAndNonSpecialSelTas = bIsSelTasAndNotReadOnly && bIsNonSpecialSelTas;
                    ((GanttViewCommand)viewModel.MoveTaskDownCommand).CanExecute = bIsSelTasAndNotGroupAndNotReadOnly && SelectedTask != _project.ProjectSummary;
                    ((GanttViewCommand)viewModel.MoveTaskUpCommand).CanExecute = bIsSelTasAndNotGroupAndNotReadOnly && SelectedTask != _project.ProjectSummary;
                    ((GanttViewCommand)viewModel.ShowTaskInfoDialogCommand).CanExecute = bIsSelTasAndNotReadOnlyAndNonSpecialSelTas;
                    ((GanttViewCommand)viewModel.AddTaskCommand).CanExecute = bIsNotGroupAndNotReadOnly;
                    ((GanttViewCommand)viewModel.AddBlankRowCommand).CanExecute = bIsNotGroupAndNotReadOnly;
                    ((GanttViewCommand)viewModel.DeleteTaskCommand).CanExecute = bIsSelTasAndNotReadOnlyAndNonSpecialSelTas;
                    ((GanttViewCommand)viewModel.ShowProjectInfoDialogCommand).CanExecute = bIsNotReadOnly;
                    ((GanttViewCommand)viewModel.ShowWorkingTimeDialogCommand).CanExecute = bIsNotReadOnly;
                    ((GanttViewCommand)viewModel.ShowTimescaleDialogCommand).CanExecute = bIsNotReadOnly;
                    ((GanttViewCommand)viewModel.ShowResourceDialogCommand).CanExecute = bIsNotReadOnly;
                    ((GanttViewCommand)viewModel.InactiveTaskCommand).CanExecute = bIsSelTasSet && bIsNotGroupAndNotReadOnly && bIsSelTasInit && SelectedTask != _project.ProjectSummary && (SelectedTask.Summary || SelectedTask != null);
                    // _inactive is true only when the inactive command is enabled and the selected
                    // task is inactive. Short-circuiting means SelectedTask.Inactive is never read
                    // for a null selection.
                    _inactive = ((GanttViewCommand)viewModel.InactiveTaskCommand).CanExecute && SelectedTask.Inactive;
                    ((GanttViewCommand)viewModel.RedoCommand).CanExecute = _redoCommands.Count > 0 && bIsNotReadOnly;
                    ((GanttViewCommand)viewModel.UndoCommand).CanExecute = _undoCommands.Count > 0 && bIsNotReadOnly;
                    ((GanttViewCommand)viewModel.IndentTaskCommand).CanExecute = bIsSelTasAndNotGroupAndNotReadOnly;
                    ((GanttViewCommand)viewModel.OutdentTaskCommand).CanExecute = bIsSelTasAndNotGroupAndNotReadOnly;
                    ((GanttViewCommand)viewModel.ZoomEntireProjectCommand).CanExecute = _elementGanttChartView.IsVisible;
                    ((GanttViewCommand)viewModel.ZoomSelectedTaskCommand).CanExecute = _elementGanttChartView.IsVisible && bIsSelTasInit && bIsSelTasSet && !double.IsNaN(SelectedTask.Duration);
                    ((GanttViewCommand)viewModel.ShowProjectSummary).CanExecute = bIsNotGrouping;
                    ((GanttViewCommand)viewModel.AddSummaryTask).CanExecute = bIsNotGroupAndNotReadOnly;
                    ((GanttViewCommand)viewModel.ShowFieldStylesDialogCommand).CanExecute = bIsSelTasAndNotReadOnlyAndNonSpecialSelTas;
                    ((GanttViewCommand)viewModel.ShowBarStylesDialogCommand).CanExecute = bIsNotReadOnly && bIsSelTasInit;
                    ((GanttViewCommand)viewModel.SplitTaskCommand).CanExecute = !SplittingTask && bIsNotReadOnly && Tasks.Count > 0 && (Chart.IsVisible);
                }
            }
        }
        #endregion
        #region Handles project limit

        /// <summary>
        /// Returns whether a change that would give task the span start..finish may go ahead.
        /// Manual-mode tasks are never limited. A conflict is either a start before the project
        /// start, when scheduling from the project start date, or a finish after the project
        /// finish, when scheduling from the project finish date.
        /// </summary>
        internal bool ResolveProjectLimits(BaseTask task, DateTime start, DateTime finish)
        {
            if (task.Mode == TaskMode.Manual)
            {
                return true;
            }
            bool bProjectStartDateLimit = (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate && start < Project.StartDate);
            bool bProjectFinishDateLimit = (Project.ScheduleFrom == ScheduleFrom.ProjectFinishDate && finish > Project.FinishDate);
            if (bProjectStartDateLimit || bProjectFinishDateLimit)
            {
                // When asking is enabled, both of these must hold: the dialog returns true, and
                // HowToResolveProjectLimits is Continue. When asking is disabled, the stored
                // resolution alone decides.
                if (Options.AskAboutProjectLimits)
                {
                    return ShowProjectLimitDialog(task, start, finish) && Options.HowToResolveProjectLimits == ResolveConflict.Continue;
                }
                else
                {
                    return Options.HowToResolveProjectLimits == ResolveConflict.Continue;
                }
            }
            else
            {
                return true;
            }
        }
        #endregion
        #region Handles constraint type

        /// <summary>
        /// Follows the same rule as ResolveProjectLimits, but with no limit check. The dialog's
        /// result, when asking is enabled, and the stored resolution decide whether the change
        /// continues.
        /// </summary>
        internal bool ResolveConstraintType(ConstraintType constraintType)
        {
            if (Options.AskAboutConstraintType)
            {
                return ShowConstraintTypeDialog(constraintType) && Options.HowToResolveConstraintType == ResolveConflict.Continue;
            }
            else
            {
                return Options.HowToResolveConstraintType == ResolveConflict.Continue;
            }
        }
        #endregion

        /// <summary>
        /// This is the dependency-property callback. It casts d with as and forwards to the
        /// instance method, which does the work.
        /// </summary>
        private static void OnForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as RenvaLin).OnForegroundChanged();
        }
        private void OnForegroundChanged()
        {
            InvalidateChartForeground();
        }
        private void InvalidateChartForeground()
        {
            // ViewHeaderForeground overrides Foreground for the chart header. When it is null, the
            // header uses the control's Foreground.
            _actualViewHeaderForeground = ViewHeaderForeground ?? Foreground;
            if(_elementGanttChartView != null)
                _elementGanttChartView.InvalidateHeader(true);
        }

#region ScrollToTask
        /// <summary>
        /// Scrolls to the specific task in chart, and the task will become the new selected task.
        /// </summary>
        public void ScrollToTask(BaseTask task)
        {
            // Delegates with scrollToBeginning false, which centres the bar when it fits in the
            // chart.
            ScrollToTask(task, false);
        }


        /// <summary>
        /// Scrolls to the specific task in chart, and the task will become the new selected task.
        /// </summary>
        public void ScrollToTask(BaseTask task, bool scrollToBeginning)
        {
            // A null task, or a task that IndexOfTask cannot find (an index below 0), leaves the
            // scroll position unchanged. The index returned is used directly as a grid row index.
            if (task != null)
            {
                int nRow = IndexOfTask(task);
                if (nRow >= 0)
                {
                    GridRow gridRow = _elementGridView.Rows[nRow];
                    ScrollChartToTask(task, gridRow, scrollToBeginning);
                }
            }
        }

        #endregion
        #region ScrollChartToTask
        private void ScrollChartToTask(BaseTask task, GridRow row, bool scrollToBeginning)
        {
            // Scrolls only when the chart is visible and the task has a drawable bar. The bar must
            // not be hidden, and a NaN Duration is accepted only for a manual task that has at
            // least a Start or a Finish.
            if (_elementGanttChartView.IsVisible && task != null && task.HideBar == false &&
                !(double.IsNaN(task.Duration) && (task.Mode != TaskMode.Manual || (task.Start == null && task.Finish == null))))
            {
                BarType barType = task.IdentifyBarType();
                var rect = Chart.GetTaskRect(row, task, barType, task.GetStyle(barType));
                var pos = Chart.ScrollPosition;
                double actualWidth = Chart.ActualWidth;
                // With scrollToBeginning, the bar's left edge goes to the chart's left edge.
                // Otherwise, a bar narrower than the width minus 40 is centred: for width 1000,
                // bar width 200 and bar left 1500, X = min(0, 400 - 1500) = -1100, which shows the
                // bar from 400 to 600. A wider bar starts a quarter of the width in: min(0, 250 -
                // 1500) = -1250. Math.Min keeps X at or below zero; a bar at left 100 gives 0.
                if (scrollToBeginning)
                    pos.X = -rect.Margin.Left;
                else if (actualWidth > rect.Width + 40)
                    pos.X = (Math.Min(0, (actualWidth - rect.Width) / 2 - rect.Margin.Left));
                else
                    pos.X = (Math.Min(0, actualWidth / 4 - rect.Margin.Left));
                Chart.ScrollPosition = pos;
            }
        }
        #endregion

        #region sort
        #region Private Methods

        /// <summary>
        /// Builds a TaskComparer on the Task property named propertyName and runs it through a
        /// SortCommand. The descriptor collection's name indexer returns null for an unknown name,
        /// and that null is passed to TaskComparer.
        /// </summary>
        internal void CreateAndInvokeSortCommand(string propertyName, ListSortDirection direction)
        {
            var comparer = new TaskComparer(TypeDescriptor.GetProperties(typeof(Task))[propertyName], direction);
            var command = new SortCommand(this, comparer);
            command.Execute();
        }

        /// <summary>
        /// Opens an update batch and sets _sorting so that RebindGrid stays idle during the sort.
        /// It also remembers the selected task, so EndSort can restore the selection by task even
        /// though the sort moves rows.
        /// </summary>
        internal void BeginSort()
        {
            BeginUpdate();
            _sorting = true;
            _selectedTaskBeforeSort = SelectedTask;
        }

        /// <summary>
        /// Must follow BeginSort. EndUpdate reschedules while _sorting is still true, then the flag
        /// is cleared and SelectedTask is set back to the task remembered by BeginSort.
        /// </summary>
        internal void EndSort()
        {
            EndUpdate();
            _sorting = false;
            SelectedTask = _selectedTaskBeforeSort;
        }

        /// <summary>
        /// Clears all four sort toggles, then checks at most one of them. A toggle is checked only
        /// when the current comparer is a TaskComparer on a single ascending property named Name,
        /// Start, Finish or Duration. Descending, multi-property and other comparers leave all four
        /// unchecked.
        /// </summary>
        private void UpdateSortCheckMark()
        {
            if (_elementMainToolBar != null)
            {
                var _byName = _elementMainToolBar.FindName("MenuByName") as C1ToggleButtonTool;
                var _byStart = _elementMainToolBar.FindName("MenuByStart") as C1ToggleButtonTool;
                var _byFinish = _elementMainToolBar.FindName("MenuByFinish") as C1ToggleButtonTool;
                var _byDuration = _elementMainToolBar.FindName("MenuByDuration") as C1ToggleButtonTool;
                _byName.IsChecked = false;
                _byDuration.IsChecked = false;
                _byFinish.IsChecked = false;
                _byStart.IsChecked = false;
                var _comparer = CurrentComparer as TaskComparer;
                // FindName results are cast with as, so this relies on all four toggles being
                // present in the toolbar.
                if (_comparer != null && _comparer.Properties.Count == 1 && _comparer.Properties[0].Direction == ListSortDirection.Ascending)
                {
                    string _propertyName = _comparer.Properties[0].PropertyDescriptor.Name;
                    if (_propertyName == "Name")
                    {
                        _byName.IsChecked = true;
                    }
                    else if (_propertyName == "Start")
                    {
                        _byStart.IsChecked = true;
                    }
                    else if (_propertyName == "Finish")
                    {
                        _byFinish.IsChecked = true;
                    }
                    else if (_propertyName == "Duration")
                    {
                        _byDuration.IsChecked = true;
                    }
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Removes the applied sorting.
        /// </summary>
        public void RemoveSort()
        {
            // Removes the collection's sort, then refreshes the toggles to match whatever comparer
            // remains.
            Tasks.RemoveSort();
            UpdateSortCheckMark();
        }

        /// <summary>
        /// Sorts the tasks by the specified column and direction.
        /// </summary>
        /// <param name="prop">The <see cref="PropertyDescriptor"/> of the Task was specified to sort by.</param>
        /// <param name="direction">The direction for the sort operation.</param>
        public void SortTasks(PropertyDescriptor prop, ListSortDirection direction)
        {
            // Sorts the collection directly. Unlike the comparer overload, it opens no sort batch
            // here and restores no selection.
            Tasks.Sort(prop, direction);
            UpdateSortCheckMark();
        }

        /// <summary>
        /// Sorts the tasks based on an System.Collections.Generic.IComparer&lt;T&gt; interface.
        /// </summary>
        /// <param name="nextComparer">The System.Collections.Generic.IComparer&lt;T&gt; interface to use when comparing tasks.</param>
        public void SortTasks(IComparer<Task> nextComparer)
        {
            // The try/finally makes EndSort and the check-mark refresh run even if sorting throws,
            // so the update counter and _sorting do not stay set.
            try
            {
                BeginSort();
                // Captures the task on the grid's current row before sorting. When there is no
                // current row (-1), sortBeforeTask stays null.
                int nOldRow = _elementGridView.Row;
                BaseTask sortBeforeTask = null;
                if (nOldRow >= 0)
                {
                    sortBeforeTask = Util.GetRowBaseTask(_elementGridView.Rows[nOldRow]);
                }

                Tasks.Sort(nextComparer);
                // Selects the captured task's new index. EndSort then also reassigns SelectedTask
                // from the task remembered in BeginSort.
                SelectedTaskIndex = IndexOfTask(sortBeforeTask);
            }
            finally
            {
                EndSort();
                UpdateSortCheckMark();
            }
        }

        /// <summary>
        /// Gets the current comparer used to sort this list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IComparer<Task> CurrentComparer
        {
            // Reads through to the task collection, so it reflects any sort or RemoveSort made
            // through the methods above.
            get { return Tasks.CurrentComparer; }
        }
        #endregion
        #endregion

        #region Toolstrip button event handler
        /// <summary>
        /// Keeps the toolbar toggle in step with ShowRelatedSummaryRows and recomputes collapse
        /// status. The chart header and view are redrawn only while updates are not suppressed.
        /// </summary>
        private void FilterDefinition_ShowRelatedSummaryRowsChanged(object sender, EventArgs e)
        {
            (_elementMainToolBar.FindName("MenuShowRelatedSummary") as C1ToggleButtonTool).IsChecked = FilterDefinition.ShowRelatedSummaryRows;

            UpdateCollapseStatus();
            if (UpdatingSuppressed == false)
            {
                _elementGanttChartView.InitHeaderInfo();
                UpdateView();
            }
        }
        /// <summary>
        /// Runs after a filter is applied. It refreshes the check marks and collapse status, and
        /// moves the selection off a hidden row.
        /// </summary>
        private void Filter_Filtered(object sender, EventArgs e)
        {
            UpdateFilterCheckMark();
            UpdateCollapseStatus();

            GridRowCollection elementGridViewRows = _elementGridView.Rows;
            int nRow = _elementGridView.Row;
            // A current row at or below 0, or a hidden one, starts a search from row 1, so row 0
            // is never chosen. For example, with row 3 current and rows 1 to 3 hidden, row 4 is
            // selected. If no row is visible, the selection becomes -1.
            if (nRow <= 0 || !elementGridViewRows[nRow].IsVisible)
            {
                nRow = -1;
                for (int i = 1; i < elementGridViewRows.Count; i++)
                {
                    if (elementGridViewRows[i].IsVisible)
                    {
                        nRow = i;
                        break;
                    }
                }
            }
            SelectedTaskIndex = nRow;

            InvalidateHeader(true);
            UpdateView();
            UpdateToolStripItemState();
        }

        /// <summary>
        /// Re-applies FilterDefinition.CurrentFilter. With no current filter, or with updates
        /// suppressed, only the check marks are refreshed. Otherwise BeforeFilter may cancel: a
        /// cancel refreshes the check marks, and no cancel applies the filter and raises
        /// AfterFilter. Toolbar state is recomputed in every case.
        /// </summary>
        internal void ApplyCurrentFilter()
        {
            if (FilterDefinition.CurrentFilter == null || UpdatingSuppressed)
            {
                UpdateFilterCheckMark();
            }
            else
            {
                var cancelEventArgs = new CancelEventArgs();
                OnBeforeFilter(cancelEventArgs);
                if (cancelEventArgs.Cancel)
                {
                    UpdateFilterCheckMark();
                }
                else
                {
                    Filter.ApplyFilter();
                    RaiseAfterFilter();
                }
            }

            UpdateToolStripItemState();
        }

        /// <summary>
        /// Checks the toggle whose expected type name equals the current filter's runtime type
        /// name. With no filter, the name is empty and only MenuNoFilter is checked. A filter type
        /// not listed below leaves every toggle unchecked, including MenuNoFilter.
        /// </summary>
        internal void UpdateFilterCheckMark()
        {
            if (_elementMainToolBar != null)
            {
                var filter = FilterDefinition.CurrentFilter;
                var filterMenu = _elementMainToolBar.FindName("MenuNoFilter") as C1ToggleButtonTool;
                if (filterMenu != null)
                {
                    // MenuNoFilter is the only toggle checked for null before use; the toggles
                    // below are cast and used directly.
                    filterMenu.IsChecked = (filter == null);
                }

                string filterType;
                if (filter != null)
                {
                    filterType = filter.GetType().Name;
                }
                else
                {
                    filterType = "";
                }

                (_elementMainToolBar.FindName("MenuCompletedTasks") as C1ToggleButtonTool).IsChecked = (filterType == "CompletedTasksFilter");
                (_elementMainToolBar.FindName("MenuDateRange") as C1ToggleButtonTool).IsChecked = (filterType == "DateRangeFilter");
                (_elementMainToolBar.FindName("MenuIncompleteTasks") as C1ToggleButtonTool).IsChecked = (filterType == "IncompleteTasksFilter");
                (_elementMainToolBar.FindName("MenuLateTasks") as C1ToggleButtonTool).IsChecked = (filterType == "LateTasksFilter");
                (_elementMainToolBar.FindName("MenuMilestoneTasks") as C1ToggleButtonTool).IsChecked = (filterType == "MilestoneTasksFilter");
                (_elementMainToolBar.FindName("MenuSummaryTasks") as C1ToggleButtonTool).IsChecked = (filterType == "SummaryTasksFilter");
                (_elementMainToolBar.FindName("MenuDurationOnlyTasks") as C1ToggleButtonTool).IsChecked = (filterType == "DurationOnlyTasksFilter");
                (_elementMainToolBar.FindName("MenuUsingResource") as C1ToggleButtonTool).IsChecked = (filterType == "UsingResourceFilter");
                (_elementMainToolBar.FindName("MenuAdvancedFilter") as C1ToggleButtonTool).IsChecked = (filterType == "AdvancedFilter");
            }
        }

        /// <summary>
        /// Applies the view filter to the chart.
        /// </summary>
        public void ApplyFilter(BaseTaskFilter filter)
        {
            // BeforeFilter can veto. On a cancel, the check marks are refreshed and CurrentFilter
            // keeps its previous value. Otherwise the new filter is stored, applied and followed
            // by AfterFilter.
            var cancelEventArgs = new CancelEventArgs();
            OnBeforeFilter(cancelEventArgs);
            if (cancelEventArgs.Cancel)
            {
                UpdateFilterCheckMark();
                return;
            }

            FilterDefinition.CurrentFilter = filter;
            Filter.ApplyFilter();
            RaiseAfterFilter();
        }

        /// <summary>
        /// Clears the current filter and resumes normal task viewing.
        /// </summary>
        public void ClearFilters()
        {
            // Unlike ApplyFilter, this raises neither BeforeFilter nor AfterFilter here, so
            // handlers cannot cancel the clear.
            FilterDefinition.CurrentFilter = null;
            Filter.ApplyFilter();
        }
        #endregion

        #region MS Project XML
        /// <summary>
        /// Import Ms project xml file. 
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="roundToDurationUnit">Specifies whether to round duration to integer. Default value is true</param>
        public void ImportFromMsProjectXml(string fileName, bool roundToDurationUnit = true)
        {
            // Any exception from the importer is caught and reported in a message box captioned
            // with the file name. The message text is localized, with a built-in fallback.
            try
            {
                MsProjectXml.Project.ImportFromMsProjectXml(fileName, this, roundToDurationUnit);
            }
            catch (Exception)
            {
                MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Error_CannotImport", "Bad xml file. Importing failed."), fileName);
            }
            finally
            {
                // Runs whether the import succeeds or fails. It empties and disposes the undo and
                // redo stacks and disables both commands, so no recorded command can be replayed
                // against the imported project.
                _undoCommands.ClearAndDispose();
                _redoCommands.ClearAndDispose();
                var viewModel = _elementMainToolBar.DataContext as ToolBarViewModel;
                if (viewModel != null)
                {
                    ((GanttViewCommand)viewModel.RedoCommand).CanExecute = false;
                    ((GanttViewCommand)viewModel.UndoCommand).CanExecute = false;
                }
            }
        }

        /// <summary>
        /// Export as Ms project xml file.
        /// </summary>
        public void ExportToMsProjectXml()
        {
            // The dialog suggests an .xml file with a default name. Its filter text and title are
            // localized, with fallbacks.
            var fileSaveDialog = new SaveFileDialog
            {
                DefaultExt = ".xml",
                FileName = "ganttviewMsProjectXML",
                Filter = C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "FileNameFilter", "XML files|*.xml|All files|*.*"),
                Title = C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_ExportMSProjectXml", "Export to MS Project XML file")
            };
            // ShowDialog returns a nullable bool, and only a true result leads to the export.
            if (fileSaveDialog.ShowDialog().Value)
            {
                try
                {
                    // Export errors are caught and shown with the dialog title as the caption.
                    MsProjectXml.Project.ExportToMsProjectXml(fileSaveDialog.FileName, this);
                }
                catch (Exception)
                {
                    MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Error_CannotExport", "Exporting failed."), fileSaveDialog.Title);
                }
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// Occurs before filter.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.BeforeFilter", "Fires before filter.")]
        public event CancelEventHandler BeforeFilter;

        /// <summary>
        /// Raises the <see cref="BeforeFilter"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnBeforeFilter(CancelEventArgs e)
        {
            // Handlers set e.Cancel to stop a filter. ApplyFilter and ApplyCurrentFilter read it
            // after this returns.
            if (BeforeFilter != null)
            {
                BeforeFilter(this, e);
            }
        }

        /// <summary>
        /// Occurs after filtered.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.AfterFilter", "Fires after filtered.")]
        public event EventHandler AfterFilter;

        /// <summary>
        /// Raises the <see cref="AfterFilter"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnAfterFilter(EventArgs e)
        {
            // Raised only on the paths where a filter was actually applied through ApplyFilter or
            // ApplyCurrentFilter.
            if (AfterFilter != null)
            {
                AfterFilter(this, e);
            }
        }

        private void RaiseAfterFilter()
        {
            OnAfterFilter(EventArgs.Empty);
        }

        /// <summary>
        /// Indents each task. The first is indented with a null argument, and the parent it returns
        /// is passed for every later task, so a multi-row selection ends up under one shared
        /// parent. If the first call returns null, the next task is again indented with null.
        /// </summary>
        internal void IndentTaskAction(int rowIndex, Task[] tasks)
        {
            var tc = Tasks;
            bool sorted = (tc.CurrentComparer != null);

            // With an active sort, the changes run inside an update batch and the sort is
            // re-applied afterwards, so rowIndex refers to the re-sorted order. The closing
            // EndUpdate then reschedules and rebinds once.
            if (sorted)
            {
                BeginUpdate();
            }

            BaseTask firstParent = null;
            foreach (var task in tasks)
            {
                if (firstParent == null)
                {
                    firstParent = task.Indent(null);
                }
                else
                {
                    task.Indent(firstParent);
                }
            }

            if (sorted)
            {
                tc.SortInternal();
            }

            // The caller supplies rowIndex as the row to select after the change and any re-sort.
            SelectedTaskIndex = rowIndex;

            if (sorted)
            {
                EndUpdate();
            }
        }

        internal void UndoIndentTaskAction(int rowIndex, Task task, Task oldOutlineParent)
        {
            var tc = Tasks;
            bool sorted = (tc.CurrentComparer != null);

            if (sorted)
            {
                BeginUpdate();
            }

            // Reverses one indent by handing the task back to the outline parent it had before.
            oldOutlineParent.AdoptChild(task);

            if (sorted)
            {
                tc.SortInternal();
            }

            SelectedTaskIndex = rowIndex;

            if (sorted)
            {
                EndUpdate();
            }
        }

        internal void OutdentTaskAction(int rowIndex, Task[] tasks)
        {
            var tc = Tasks;
            bool sorted = (tc.CurrentComparer != null);

            if (sorted)
            {
                BeginUpdate();
            }

            foreach (var task in tasks)
            {
                // Each task is outdented on its own. Unlike indenting, no parent is shared between
                // the tasks.
                task.Outdent();
            }

            if (sorted)
            {
                tc.SortInternal();
            }

            SelectedTaskIndex = rowIndex;

            if (sorted)
            {
                EndUpdate();
            }
        }

        internal void UndoOutdentTaskAction(int rowIndex, Task task, Task oldOutlineParent, List<Task> oldChildren)
        {
            var tc = Tasks;
            bool sorted = (tc.CurrentComparer != null);

            if (sorted)
            {
                BeginUpdate();
            }

            // Puts the task back under its previous parent, as in UndoIndentTaskAction.
            oldOutlineParent.AdoptChild(task);

            var outlineChildren = task.OutlineChildren;
            // Returns to oldOutlineParent every current child of the task that is not in
            // oldChildren, which are the children the outdent gave it. For [A, B, C] with
            // oldChildren [A], C and then B move and A stays. Walking backwards keeps the
            // remaining indices valid if adopting removes a child from this list.
            for (int i = (outlineChildren.Count - 1); i >= 0; i--)
            {
                Task outlineChild = outlineChildren[i] as Task;
                if (outlineChild != null && !oldChildren.Contains(outlineChild))
                {                    
                    oldOutlineParent.AdoptChild(outlineChild);
                }
            }

            if (sorted)
            {
                tc.SortInternal();
            }

            SelectedTaskIndex = rowIndex;

            if (sorted)
            {
                EndUpdate();
            }
        }

        #region BeforeEditTask

        /// <summary>
        /// Occurs before the user finished editing a task.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.BeforeEditTask", "Fires before the user finished editing a task.")]
        public event CancelTaskEventHandler BeforeEditTask;

        /// <summary>
        /// Raises the <see cref="BeforeEditTask"/> event.
        /// </summary>
        /// <param name="e">The <see cref="CancelTaskEventArgs"/> that contains the event data.</param>
        protected virtual void OnBeforeEditTask(CancelTaskEventArgs e)
        {
            // Handlers may set Cancel on the CancelTaskEventArgs to reject the edit.
            if (BeforeEditTask != null)
            {
                BeforeEditTask(this, e);
            }
        }

        /// <summary>
        /// Returns true when the edit may proceed: either there are no handlers, or none set
        /// Cancel.
        /// </summary>
        internal bool RaiseBeforeEditTask(BaseTask task)
        {
            var e = new CancelTaskEventArgs(task);
            OnBeforeEditTask(e);
            return e.Cancel == false;
        }
        #endregion

        #region AfterEditTask
        /// <summary>
        /// Occurs after the user finished editing a task.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.AfterEditTask", "Fires after the user finished editing a task.")]
        public event CancelTaskEventHandler AfterEditTask;

        /// <summary>
        /// Raises the <see cref="AfterEditTask"/> event.
        /// </summary>
        /// <param name="e">The <see cref="CancelTaskEventArgs"/> that contains the event data.</param>
        protected virtual void OnAfterEditTask(CancelTaskEventArgs e)
        {
            if (AfterEditTask != null)
            {
                AfterEditTask(this, e);
            }
        }

        /// <summary>
        /// The after-edit event also carries Cancel. This returns false when a handler sets it, and
        /// the caller decides what to do with that result.
        /// </summary>
        internal bool RaiseAfterEditTask(BaseTask task)
        {
            var e = new CancelTaskEventArgs(task);
            OnAfterEditTask(e);
            return e.Cancel == false;
        }

        #endregion

        #region BeforeMoveTasks

        /// <summary>
        /// Occurs before moving tasks.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.BeforeMoveTasks", "Fires before moving tasks.")]
        public event CancelTasksEventHandler BeforeMoveTasks;

        /// <summary>
        /// Raises the <see cref="BeforeMoveTasks"/> event.
        /// </summary>
        /// <param name="e">The <see cref="CancelTasksArgs"/> that contains the event data.</param>
        protected virtual void OnBeforeMoveTasks(CancelTasksArgs e)
        {
            if (BeforeMoveTasks != null)
            {
                BeforeMoveTasks(this, e);
            }
        }

        /// <summary>
        /// Wraps the tasks being moved in CancelTasksArgs. Returns true when no handler cancelled
        /// the move.
        /// </summary>
        internal bool RaiseBeforeMoveTasks(BaseTask[] tasks)
        {
            var e = new CancelTasksArgs(tasks);
            OnBeforeMoveTasks(e);
            return e.Cancel == false;
        }
        #endregion

        #region AfterMoveTasks

        /// <summary>
        /// Occurs after moving tasks.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.AfterMoveTasks", "Fires after moving tasks.")]
        public event CancelTasksEventHandler AfterMoveTasks;

        /// <summary>
        /// Raises the <see cref="AfterMoveTasks"/> event.
        /// </summary>
        /// <param name="e">The <see cref="CancelTasksArgs"/> that contains the event data.</param>
        protected virtual void OnAfterMoveTasks(CancelTasksArgs e)
        {
            if (AfterMoveTasks != null)
            {
                AfterMoveTasks(this, e);
            }
        }

        /// <summary>
        /// Mirrors RaiseBeforeMoveTasks for the after-move event. A Cancel set by a handler becomes
        /// a false result.
        /// </summary>
        internal bool RaiseAfterMoveTasks(BaseTask[] tasks)
        {
            var e = new CancelTasksArgs(tasks);
            OnAfterMoveTasks(e);
            return e.Cancel == false;
        }

        #endregion

        #region ShowDialog

        /// <summary>
        /// Occurs before the task info dialog shows.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.ShowDialog", "Fires before the task info dialog shows.")]
        public event ShowDialogEventHandler ShowDialog;

        /// <summary>
        /// Raises the <see cref="ShowDialog"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnShowDialog(CancelEventArgs e)
        {
            // Forwards e to the handlers unchanged. This method does nothing with the Cancel value
            // they set.
            if (ShowDialog != null)
            {
                ShowDialog(this, e);
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Repairs the selection after rows change. It runs only outside design mode and only when
        /// no update batch is open.
        /// </summary>
        internal void CheckSelectedTask()
        {
            if (IsDesignMode == false && _updating == 0)
            {
                GridRowCollection elementGridViewRows = _elementGridView.Rows;
                int nRow = _elementGridView.Row;
                // When the grid has no current row, the row of the cursor range is used instead.
                if (nRow == -1 && _elementGridView.CursorRange != (GridCellRange)null)
                    nRow = _elementGridView.CursorRange.Row;
                // An index past the end is clamped to the last row; for example, row 7 with 5 rows
                // becomes 4. An empty grid yields -1.
                if (elementGridViewRows.Count <= nRow)
                {
                    SelectedTaskIndex = nRow = elementGridViewRows.Count - 1;
                }
                // A negative or hidden row is replaced by the first visible row from index 1. If
                // none is visible, the selection index is left as it was.
                if (nRow < 0 || !elementGridViewRows[nRow].IsVisible)
                {
                    for (int i = 1; i < elementGridViewRows.Count; i++)
                    {
                        if (elementGridViewRows[i].IsVisible)
                        {
                            SelectedTaskIndex = i;
                            break;
                        }
                    }
                }
                UpdateToolStripItemState();
            }
        }

        /// <summary>
        /// Returns true only when all four row and column bounds are 0 or greater. Any bound at -1
        /// or below makes the range invalid.
        /// </summary>
        internal static bool RangeIsValid(BELVIVAN.Grid.GridCellRange range)
        {
            return range.Row > -1 && range.Column > -1 && range.Row2 > -1 && range.Column2 > -1;
        }
    }
}

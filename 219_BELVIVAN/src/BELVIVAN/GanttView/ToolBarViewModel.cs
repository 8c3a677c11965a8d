using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BELVIVAN.GanttView 
{
    /// <summary>
    /// Represent the view model for GanttViewToolbar.
    /// </summary>
    public class ToolBarViewModel
    {
        /// <summary>
        /// Create instance of ToolBarViewModel
        /// </summary>
        public ToolBarViewModel() 
        {
            // Every command receives the control as its parameter and casts it with "as", so a
            // command bound without a RenvaLin parameter ends in a null reference when it runs
            // rather than being skipped.
            _save = new GanttViewCommand((ganttView) => {
                (ganttView as RenvaLin).Save();
            });

            _load = new GanttViewCommand((ganttView) => {
                (ganttView as RenvaLin).Load();
            });

            _undo = new GanttViewCommand((ganttView) => {
                (ganttView as RenvaLin).Undo();
            });

            _redo = new GanttViewCommand((ganttView) => {
                (ganttView as RenvaLin).Redo();
            });

            // The same parameter is cast twice: once to call the print dialog and once to read its
            // _report field, which is passed straight in as the report to print.
            _print = new GanttViewCommand((ganttView) => {
                (ganttView as RenvaLin).ShowPrintDialog((ganttView as RenvaLin)._report);
            });

            _groupBy = new GanttViewCommand((ganttView) => {
                (ganttView as RenvaLin).ShowGroupByDialog();
            });

            _noGroup = new GanttViewCommand((ganttView) => {
                (ganttView as RenvaLin).NoGroup();
            });

            // The fixed group-by commands each call one grouping method on the control directly,
            // with no dialog, unlike ShowGroupByCommand, which opens the dialog.
            _groupByConstraintType = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).GroupByConstraintType();
            });

            _groupByDuration = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).GroupByDuration();
            });

            _groupByMilestone = new GanttViewCommand((ganttView) => {
                (ganttView as RenvaLin).GroupByMilestone();
            });

            _groupByResource = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).GroupByResource();
            });

            _groupByStatusDate = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).GroupByStatusDate();
            });

            _groupByTaskComplete = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).GroupByTaskComplete();
            });
 
            _groupByTaskMode = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).GroupByTaskMode();
            });

            // Exposed as MaintainHierarchyCommand; it sits with the group and filter commands but
            // calls MaintainHierarchy and takes no further argument.
            _maintain = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).MaintainHierarchy();
            });

            // NoFilterCommand; the filter commands after it apply one fixed filter each.
            _noFilter = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).NoFilter();
            });
            _filterByCompletedTasks = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).FilterByCompletedTasks();
            });

            _filterByIncompleteTasks = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).FilterByIncompleteTasks();
            });

            _filterByLateTasks = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).FilterByLateTasks();
            });

            _filterByMilestoneTasks = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).FilterByMilestoneTasks();
            });

            _filterBySummaryTasks = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).FilterBySummaryTasks();
            });

            _filterByDurationOnlyTasks = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).FilterByDurationOnlyTasks();
            });

            // Date range, using-resource, advanced and more-filter commands only open a dialog
            // here; the filter is applied, or not, from that dialog.
            _filterByDateRange = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowDateRangeFilterDialog();
            });

            _filterByUsingResource = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowUsingResourceFilterDialog();
            });

            _advancedFilter = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowAdvancedFilterDialog();
            });

            _moreFilters = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowMoreFilterDialog();
            });

            _showRelatedSummaryRows = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowRelatedSummaryRows();
            });

            _noSort = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).NoSort();
            });

            _sortBy = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowSortDialog();
            });

            // The quick sort commands always sort ascending on one property, passed by name as a
            // string, so "Name", "Start", "Finish" and "Duration" must match property names the
            // control can sort by; a rename there is not caught at compile time.
            _sortByName = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).CreateAndInvokeSortCommand("Name", System.ComponentModel.ListSortDirection.Ascending);
            });

            _sortByStart = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).CreateAndInvokeSortCommand("Start", System.ComponentModel.ListSortDirection.Ascending);
            });

            _sortByFinish = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).CreateAndInvokeSortCommand("Finish", System.ComponentModel.ListSortDirection.Ascending);
            });

            _sortByDuration = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).CreateAndInvokeSortCommand("Duration", System.ComponentModel.ListSortDirection.Ascending);
            });

            // The selected task is cast to C1.GanttView.BaseTask with a direct cast, so a selected
            // item of another type throws an invalid cast exception here instead of giving null.
            _scrollToTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ScrollToTask((C1.GanttView.BaseTask)(ganttView as RenvaLin).SelectedTask);
            });

            _addTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).AddTask();
            });

            _addBlankRow = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).AddBlankRow();
            });

            _deleteTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).DeleteTask();
            });

            _outdentTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).OutdentTask();
            });

            _indentTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).IndentTask();
            });

            _inactive = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).InactiveTask();
            });

            // The split command does not split a task itself; it calls ShowSplitTaskNotification
            // on the control.
            _splitTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowSplitTaskNotification();
            });

            _moveTaskUp = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).MoveTaskUp();
            });

            _moveTaskDown = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).MoveTaskDown();
            });

            // The toolbar always opens the task info dialog in EditTaskMode.Default.
            _taskInfo = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowTaskInfoDialog(EditTaskMode.Default);
            });

            _timescale = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowTimeScaleDialog();
            });

            _gridColumns = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowGridColumnsDialog();
            });

            _projectInfo = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowProjectInfoDialog();
            });

            _workingTime = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowWorkingTimeDialog();
            });

            _barStyle = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowBarStylesDialog();
            });
            _fieldStyle = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowFieldStylesDialog();
            });

            _showProjectSummary = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowProjectSummaryAction();
            });

            _addSummaryTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).AddSummaryTask();
            });

            _resource = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowResourceDialog();
            });

            _progressLine = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowProgressLineDialog();
            });

            // Exposed as ZoomInCommand; the control's method names are spelled "Excute" and must
            // be called as they stand.
            _zoomIn = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ExcuteZoomIn();
            });

            _zoomOut = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ExcuteZoomOut();
            });

            _zoomDialog = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowZoomDialog();
            });

            _zoomEntireProject = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ExcuteZoomEntireProject();
            });

            _zoomSelectedTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ZoomSelectedTask();
            });

            // Import is the only command that shows a dialog itself, before the control is
            // involved.
            _import = new GanttViewCommand((ganttView) =>
            {
                // Filter and title come from the localizer under the "BELVIVAN.GanttView" resources,
                // and the last argument is the text used when no localized string is found. The
                // filter keeps the "label|pattern" pairs a WPF file dialog expects.
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog()
                {
                    DefaultExt = ".xml",
                    Filter = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "FileNameFilter", "XML files|*.xml|All files|*.*"),
                    Title = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_ImportMSProjectXml", "Import a MS Project XML file"),
                };

                // ShowDialog returns a nullable bool, so comparing with true treats both Cancel
                // (false) and null as "do nothing"; the control is only asked to import when a
                // file was picked.
                if (openFileDialog.ShowDialog() == true)
                {
                    (ganttView as RenvaLin).ImportFromMsProjectXml(openFileDialog.FileName, true);
                }
            });
            // Export takes no file name here; any choice of target file is left to
            // ExportToMsProjectXml.
            _export = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ExportToMsProjectXml();
            });
        }

        /// <summary>
        /// Each field is set exactly once in the constructor and only read through its property, so
        /// one ToolBarViewModel hands out the same command instances for its whole life.
        /// </summary>
        ICommand _save;
        ICommand _load;
        ICommand _undo;
        ICommand _redo;
        ICommand _gridColumns;
        ICommand _groupBy;
        ICommand _noGroup;
        ICommand _groupByTaskMode;
        ICommand _groupByDuration;
        ICommand _groupByTaskComplete;
        ICommand _groupByResource;
        ICommand _groupByMilestone;
        ICommand _groupByStatusDate;
        ICommand _groupByConstraintType;
        ICommand _maintain;
        ICommand _noFilter;
        ICommand _filterByCompletedTasks;
        ICommand _filterByIncompleteTasks;
        ICommand _filterByLateTasks;
        ICommand _filterByMilestoneTasks;
        ICommand _filterBySummaryTasks;
        ICommand _filterByDurationOnlyTasks;
        ICommand _filterByDateRange;
        ICommand _filterByUsingResource;
        ICommand _showRelatedSummaryRows;
        ICommand _advancedFilter;
        ICommand _moreFilters;
        ICommand _noSort;
        ICommand _sortBy;
        ICommand _sortByName;
        ICommand _sortByStart;
        ICommand _sortByFinish;
        ICommand _sortByDuration;
        ICommand _scrollToTask;
        ICommand _addTask;
        ICommand _deleteTask;
        ICommand _outdentTask;
        ICommand _indentTask;
        ICommand _addBlankRow;
        ICommand _moveTaskUp;
        ICommand _moveTaskDown;
        ICommand _taskInfo;
        ICommand _inactive;
        ICommand _splitTask;
        ICommand _addSummaryTask;
        ICommand _showProjectSummary;
        ICommand _timescale;
        ICommand _projectInfo;
        ICommand _workingTime;
        ICommand _barStyle;
        ICommand _fieldStyle;
        ICommand _resource;
        ICommand _progressLine;
        ICommand _zoomIn;
        ICommand _zoomOut;
        ICommand _zoomDialog;
        ICommand _zoomEntireProject;
        ICommand _zoomSelectedTask;
        ICommand _print;
        ICommand _import;
        ICommand _export;

        /// <summary>
        /// Ganttview save command
        /// </summary>
        public ICommand SaveCommand { get { return _save; } }
        /// <summary>
        /// Ganttview load command
        /// </summary>
        public ICommand LoadCommand { get { return _load; } }
        /// <summary>
        /// Ganttview undo command
        /// </summary>
        public ICommand UndoCommand { get { return _undo; } }
        /// <summary>
        /// Ganttview redo command
        /// </summary>
        public ICommand RedoCommand { get { return _redo; } }
        /// <summary>
        /// Show grid columns dialog command
        /// </summary>
        public ICommand ShowGridColumnsDialogCommand { get { return _gridColumns; } }
        /// <summary>
        /// Ganttview print command
        /// </summary>
        public ICommand PrintCommand { get { return _print; } }
        /// <summary>
        /// Show groupby dialog command
        /// </summary>
        public ICommand ShowGroupByCommand { get { return _groupBy; } }
        /// <summary>
        /// Groupby task mode command
        /// </summary>
        public ICommand GroupByTaskModeCommand { get { return _groupByTaskMode; } }
        /// <summary>
        /// Task complete groupby command
        /// </summary>
        public ICommand GroupByTaskCompeletedCommand { get { return _groupByTaskComplete; } }
        /// <summary>
        /// Status date groupby command
        /// </summary>
        public ICommand GroupByStatusDateCommand { get { return _groupByStatusDate; } }
        /// <summary>
        /// Resource groupby command
        /// </summary>
        public ICommand GroupByResourceCommand { get { return _groupByResource; } }
        /// <summary>
        /// Milestone groupby command
        /// </summary>
        public ICommand GroupByMilestoneCommand { get { return _groupByMilestone; } }
        /// <summary>
        /// Duration groupby command
        /// </summary>
        public ICommand GroupByDurationCommand { get { return _groupByDuration; } }
        /// <summary>
        /// Constraint type groupby command
        /// </summary>
        public ICommand GroupByConstraintTypeCommand { get { return _groupByConstraintType; } }
        /// <summary>
        /// Clear group command
        /// </summary>
        public ICommand ClearGroupCommand { get { return _noGroup; } }
        /// <summary>
        /// Maintain hierarchy command
        /// </summary>
        public ICommand MaintainHierarchyCommand { get { return _maintain; } }
        /// <summary>
        /// No filter command
        /// </summary>
        public ICommand NoFilterCommand { get { return _noFilter; } }
        /// <summary>
        /// Filter by completed tasks command
        /// </summary>
        public ICommand FilterByCompletedTasksCommand { get { return _filterByCompletedTasks; } }
        /// <summary>
        /// Filter by incomplete tasks command
        /// </summary>
        public ICommand FilterByIncompleteTasksCommand { get { return _filterByIncompleteTasks; } }
        /// <summary>
        /// Filter by late tasks command
        /// </summary>
        public ICommand FilterByLateTasksCommand { get { return _filterByLateTasks; } }
        /// <summary>
        /// Filter by milestone tasks command
        /// </summary>
        public ICommand FilterByMilestoneTasksCommand { get { return _filterByMilestoneTasks; } }
        /// <summary>
        /// Filter by summary tasks command
        /// </summary>
        public ICommand FilterBySummaryTasksCommand { get { return _filterBySummaryTasks; } }
        /// <summary>
        /// Filter by duration only tasks command
        /// </summary>
        public ICommand FilterByDurationOnlyTasksCommand { get { return _filterByDurationOnlyTasks; } }
        /// <summary>
        /// Filter by date range command
        /// </summary>
        public ICommand FilterByDateRangeCommand { get { return _filterByDateRange; } }
        /// <summary>
        /// Filter by using resource command
        /// </summary>
        public ICommand FilterByUsingResourceCommand { get { return _filterByUsingResource; } }
        /// <summary>
        /// Show related summary rows command
        /// </summary>
        public ICommand ShowRelatedSummaryRowsCommand { get { return _showRelatedSummaryRows; } }
        /// <summary>
        /// Show advanced filter command
        /// </summary>
        public ICommand ShowAdvancedFilterCommand { get { return _advancedFilter; } }
        /// <summary>
        /// Show more filters command
        /// </summary>
        public ICommand ShowMoreFiltersCommand { get { return _moreFilters; } }
        /// <summary>
        /// No sort command
        /// </summary>
        public ICommand NoSortCommand { get { return _noSort; } }
        /// <summary>
        /// Show sort dialog command
        /// </summary>
        public ICommand ShowSortDialogCommand { get { return _sortBy; } }
        /// <summary>
        /// Sort by name command
        /// </summary>
        public ICommand SortByNameCommand { get { return _sortByName; } }
        /// <summary>
        /// Sort by start command
        /// </summary>
        public ICommand SortByStartCommand { get { return _sortByStart; } }
        /// <summary>
        /// Sort by finish command
        /// </summary>
        public ICommand SortByFinishCommand { get { return _sortByFinish; } }
        /// <summary>
        /// Sort by duration command
        /// </summary>
        public ICommand SortByDurationCommand { get { return _sortByDuration; } }
        /// <summary>
        /// Scroll to task command
        /// </summary>
        public ICommand ScrollToTaskCommand { get { return _scrollToTask; } }
        /// <summary>
        /// Add task command
        /// </summary>
        public ICommand AddTaskCommand { get { return _addTask; } }
        /// <summary>
        /// Add blank row command
        /// </summary>
        public ICommand AddBlankRowCommand { get { return _addBlankRow; } }
        /// <summary>
        /// Delete task command
        /// </summary>
        public ICommand DeleteTaskCommand { get { return _deleteTask; } }
        /// <summary>
        /// Outdent task command
        /// </summary>
        public ICommand OutdentTaskCommand { get { return _outdentTask; } }
        /// <summary>
        /// Indent task command
        /// </summary>
        public ICommand IndentTaskCommand { get { return _indentTask; } }
        /// <summary>
        /// Move task up command
        /// </summary>
        public ICommand MoveTaskUpCommand { get { return _moveTaskUp; } }
        /// <summary>
        /// Move task down command
        /// </summary>
        public ICommand MoveTaskDownCommand { get { return _moveTaskDown; } }
        /// <summary>
        /// Show task info dialog command
        /// </summary>
        public ICommand ShowTaskInfoDialogCommand { get { return _taskInfo; } }
        /// <summary>
        /// Inactive task command
        /// </summary>
        public ICommand InactiveTaskCommand { get { return _inactive; } }
        /// <summary>
        /// Split task command
        /// </summary>
        public ICommand SplitTaskCommand { get { return _splitTask; } }
        /// <summary>
        /// Add summary task command
        /// </summary>
        public ICommand AddSummaryTask { get { return _addSummaryTask; } }
        /// <summary>
        /// Show project summary command
        /// </summary>
        public ICommand ShowProjectSummary { get { return _showProjectSummary; } }
        /// <summary>
        /// Show timescale dialog command
        /// </summary>
        public ICommand ShowTimescaleDialogCommand { get { return _timescale; } }
        /// <summary>
        /// Show project info dialog command
        /// </summary>
        public ICommand ShowProjectInfoDialogCommand { get { return _projectInfo; } }
        /// <summary>
        /// Show working time dialog command
        /// </summary>
        public ICommand ShowWorkingTimeDialogCommand { get { return _workingTime; } }
        /// <summary>
        /// Show bar styles dialog command
        /// </summary>
        public ICommand ShowBarStylesDialogCommand { get { return _barStyle; } }
        /// <summary>
        /// Show field styles dialog command
        /// </summary>
        public ICommand ShowFieldStylesDialogCommand { get { return _fieldStyle; } }
        /// <summary>
        /// Show resource dialog command
        /// </summary>
        public ICommand ShowResourceDialogCommand { get { return _resource; } }
        /// <summary>
        /// Show progress line dialog command
        /// </summary>
        public ICommand ShowProgressLineDialogCommand { get { return _progressLine; } }
        /// <summary>
        /// ZoomIn command
        /// </summary>
        public ICommand ZoomInCommand { get { return _zoomIn; } }
        /// <summary>
        /// ZoomOut command
        /// </summary>
        public ICommand ZoomOutCommand { get { return _zoomOut; } }
        /// <summary>
        /// show zoom dialog command
        /// </summary>
        public ICommand ShowZoomDialogCommand { get { return _zoomDialog; } }
        /// <summary>
        /// Zoom entire project command
        /// </summary>
        public ICommand ZoomEntireProjectCommand { get { return _zoomEntireProject; } }
        /// <summary>
        /// Zoom selected task command
        /// </summary>
        public ICommand ZoomSelectedTaskCommand { get { return _zoomSelectedTask; } }
        /// <summary>
        /// Ganttview import command
        /// </summary>
        public ICommand ImportCommand { get { return _import; } }
        /// <summary>
        /// Ganttview export command
        /// </summary>
        public ICommand ExportCommand { get { return _export; } }

    }
}

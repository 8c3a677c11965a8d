namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Contains commands which added to <see cref="RenvaLin.RenvaLin.ToolBar"/> and <see cref="RenvaLin.RenvaLin.MenuStrip"/>.
    /// </summary>
    /// <remarks>
    /// When set <see cref="RenvaLin.RenvaLin.MenuStrip"/> to null, all commands from <b>MenuStrip</b> also 
    /// added to the <b>ToolBar</b>.
    /// </remarks>
    public enum CommandButton
    {
        /// <summary>
        /// Load the project from an XML file.
        /// </summary>
        LoadFromXml,
        /// <summary>
        /// Save the project as an XML file.
        /// </summary>
        SaveAsXml,
        /// <summary>
        /// Display the Grid Columns dialog box.
        /// </summary>
        GridColumns,
        /// <summary>
        /// Move the selected task up.
        /// </summary>
        MoveTaskUp,
        /// <summary>
        /// Move the selected task down.
        /// </summary>
        MoveTaskDown,
        /// <summary>
        /// Display the "Task Information" dialog box for the selected task.
        /// </summary>
        TaskInfo,
        /// <summary>
        /// Add New Task
        /// </summary>
        AddTask,
        /// <summary>
        /// Add Blank Row
        /// </summary>
        AddBlankRow,
        /// <summary>
        /// Delete Selected Task
        /// </summary>
        DeleteTask,
        /// <summary>
        /// Display the Project Information dialog box.
        /// </summary>
        ProjectInfo,
        /// <summary>
        /// Display the Working Time dialog box.
        /// </summary>
        WorkingTime,
        /// <summary>
        /// Display the Resources dialog box.
        /// </summary>
        Resources,
        /// <summary>
        /// Brings up the timescale dialog box, where you can specify timescale formatting.
        /// </summary>
        Timescale,
        /// <summary>
        /// Display the Bar Styles dialog box.
        /// </summary>
        BarStyles,
        /// <summary>
        /// Display the Progress Lines dialog box.
        /// </summary>
        ProgressLines,
        /// <summary>
        /// Scroll To Task Command
        /// </summary>
        ScrollToTask,
        /// <summary>
        /// Zoom
        /// </summary>
        Zoom,
        /// <summary>
        /// Zoom Entire Project
        /// </summary>
        ZoomEntireProject,
        /// <summary>
        /// Zoom to the selected task with the scrollbar in the middle of the project.
        /// </summary>
        ZoomSelectedTask,
        /// <summary>
        /// Zoom In
        /// </summary>
        ZoomIn,
        /// <summary>
        /// Zoom Out
        /// </summary>
        ZoomOut,
        /// <summary>
        /// Print Command
        /// </summary>
        Print,
        /// <summary>
        /// Adds a sub-task to the selected task.
        /// </summary>
        AddSummaryTask,
        /// <summary>
        /// indented
        /// </summary>
        Indent,
        /// <summary>
        /// outdented
        /// </summary>
        Outdent,
        /// <summary>
        /// Show or hide the project summary task.
        /// </summary>
        ShowProjectSummary,
        /// <summary>
        /// These members are undocumented and get values by position after ShowProjectSummary.
        /// Adding new commands at the end keeps the existing values stable.
        /// </summary>
        Group,
        NoFilter,
        CompletedTasksFilter,
        DateRangeFilter,
        IncompleteTasksFilter,
        LateTasksFilter,
        MilestonesFilter,
        SummaryTasksFilter,
        TasksWithDurationOnlyFilter,
        UsingResourceFilter,
        AdvancedFilter,
        MoreFilters,
        ShowRelatedSummaryTasks,
        SortByName,
        SortByStartDate,
        SortByFinishDate,
        SortByDuration,
        RemoveSort,
        SortBy,
        Undo,
        Redo,
        FieldStyles,
        Import,
        Export,
    }
}

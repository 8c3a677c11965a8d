namespace BELVIVAN.GanttView
{
    /// <summary>
    /// This enumeration specifies the date from which the project schedules.
    /// </summary>
    public enum ScheduleFrom
    {
        /// <summary>
        /// From the start of the project.
        /// </summary>
        ProjectStartDate,
        /// <summary>
        /// From the finish of the project.
        /// </summary>
        ProjectFinishDate,
        ProjectStart = ProjectStartDate, FromStart = ProjectStartDate, StartDate = ProjectStartDate // the callers' shorter names
    }
}

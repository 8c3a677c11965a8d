namespace BELVIVAN.GanttView
{
    /// <summary>
    /// This enumeration describes how to maintain the schedule of the project.
    /// </summary>
    public enum SchedulePriority
    {
        /// <summary>
        /// When Duration changes, start time or finish time accounts.
        /// </summary>
        Duration,
        /// <summary>
        /// When start time or finish time changes, Duration account.
        /// </summary>
        StartOrFinish,
        Start = Duration // the callers' name: from the start, the duration fixes the finish
    }
}

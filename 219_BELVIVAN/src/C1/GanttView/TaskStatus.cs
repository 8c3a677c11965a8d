namespace C1.GanttView
{
    /// <summary>
    /// Specifies the StatusIndicator for task status.
    /// </summary>
    public enum TaskStatus
    {
        /// <summary>
        /// Task is completed
        /// </summary>
        Complete,
        /// <summary>
        /// Task is on Schedule
        /// </summary>
        OnSchedule,
        /// <summary>
        /// Task is late
        /// </summary>
        Late,
        /// <summary>
        /// Task is Not Started
        /// </summary>
        FutureTask
    }
}

// The WinForms edition's copy of 219_BELVIVAN/src/C1/GanttView/TaskStatus.cs (no part of this edition holds it),
// in the namespace its callers here use.
namespace C1.Win.GanttView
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

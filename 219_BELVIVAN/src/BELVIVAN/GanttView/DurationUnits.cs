namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the duration unit of Duration
    /// </summary>
    public enum DurationUnits
    {
        /// <summary> 
        /// You can display durations in minutes.
        /// </summary>
        Minutes,
        /// <summary> 
        /// You can display durations in hours.
        /// </summary>
        Hours,
        /// <summary>
        /// You can display durations in days.
        /// </summary>
        Days,
        /// <summary>
        /// You can display durations in weeks.
        /// </summary>
        Weeks,
        /// <summary>
        /// You can display durations in months.
        /// </summary>
        Months
    }
}

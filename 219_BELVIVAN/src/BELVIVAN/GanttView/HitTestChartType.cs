namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Defines the HiTestChartType.
    /// </summary>
    internal enum HitTestChartType
    {
        /// <summary>
        /// Identifies which part of the chart a point hits.
        /// </summary>
        EmptyArea,
        TaskMove,
        TaskStart,
        TaskFinish,
        TaskPercent,
        Deadline,
        SubtaskMove,
        SubtaskFinish,
        None = EmptyArea, Blank = EmptyArea, // the callers' names for a hit on no bar
    }
}

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies how a recurring exception is limited.
    /// </summary>
    public enum ExceptionLimitedBy
    {
        /// <summary>
        /// By the finish date.
        /// </summary>
        FinishDate,
        /// <summary>
        /// By the number of occurrences.
        /// </summary>
        NumberOfOccurrences,
    }
}

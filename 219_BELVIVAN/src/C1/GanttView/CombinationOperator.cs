namespace C1.GanttView
{
    /// <summary>
    /// Specifies the valid operators for combining criteria.
    /// </summary>
    public enum CombinationOperator
    {
        /// <summary>
        /// Show those items the criteria for which are satisfied simultaneously.
        /// </summary>
        And,
        /// <summary>
        /// Show those items the criteria for which are satisfied eigher individually or simultaneously.
        /// </summary>
        Or
    }
}

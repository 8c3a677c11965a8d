namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the sort order.
    /// </summary>
    public enum OrderType
    {
        /// <summary>
        /// Ascending order.
        /// </summary>
        Ascending,
        /// <summary>
        /// Descending order.
        /// </summary>
        Descending,
    }
}

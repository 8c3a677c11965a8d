namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies how a column is sorted.
    /// </summary>
    internal enum AscDesc
    {
        /// <summary>
        /// The column is not sorted.
        /// </summary>
        None,
        /// <summary>
        /// Sorted in ascending order.
        /// </summary>
        Asc,
        /// <summary>
        /// Sorted in descending order.
        /// </summary>
        Desc,
    }
}

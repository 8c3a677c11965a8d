namespace C1.DataFilter
{
    /// <summary>
    /// Specifies the aggregate function to be applied when grouping by this column.
    /// </summary>
    public enum AggregateType
    {
        /// <summary>
        /// No aggregate function is applied.
        /// </summary>
        None,
        /// <summary>
        /// Minimum value will be used when applying Aggregate.
        /// </summary>
        Min,
        /// <summary>
        /// Maximum value will be used when applying Aggregate.
        /// </summary>
        Max,
        /// <summary>
        /// Sum of values will be used when applying Aggregate.
        /// </summary>
        Sum,
        /// <summary>
        /// The summaryItem.Count value will be used when applying Aggregate.
        /// </summary>
        Count,
    }
}

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the type of aggregate function.
    /// </summary>
    public enum GridAggregate
    {
        /// <summary>
        ///  No aggregate function is applied.
        /// </summary>
        None,
        /// <summary>
        /// The aggregated value is the total sum of the column items.
        /// </summary>
        Sum,
        /// <summary>
        /// The aggregated value is the total number of items in the column. The value is always type of <see cref="System.Int32"/>.
        /// </summary>
        Count,
        /// <summary>
        /// The aggregated value is arithmetic mean of all the values in the column.
        /// </summary>
        Average,
        /// <summary>
        /// The aggregated value is the maximum from the column items.
        /// </summary>
        Maximum,
        /// <summary>
        /// The aggregated value is the minimum from the column items.
        /// </summary>
        Minimum,
        /// <summary>
        /// The aggregated value is the difference between maximum and minimum values from the column items.
        /// </summary>
        Range,
        /// <summary>
        /// The aggregated value is the estimated standard deviation of the column values.
        /// </summary>
        Std,
        /// <summary>
        /// The aggregated value is the estimated variance of the column values.
        /// </summary>
        Var,
        /// <summary>
        /// The aggregated value is the actual standard deviation of the column values.
        /// </summary>
        StdPop,
        /// <summary>
        /// The aggregated value is the actual variance of the column values.
        /// </summary>
        VarPop,
        /// <summary>
        /// The aggregated value is calculated by user-defined logic.
        /// </summary>
        Custom
    }
}

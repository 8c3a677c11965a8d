namespace C1.Olap
{
    /// <summary>
    /// Specifies the type of the filter condition.
    /// </summary>
    public enum ConditionType
    {
        /// <summary>
        /// The condition is not set.
        /// </summary>
        NotSet,

        /// <summary>
        /// Absolute.
        /// </summary>
        Absolute,

        /// <summary>
        /// Percentage.
        /// </summary>
        Percentage
    }
}

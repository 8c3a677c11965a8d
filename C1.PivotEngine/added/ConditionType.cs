namespace C1.PivotEngine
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
        Percentage,

        /// <summary>
        /// Same as <see cref="Percentage"/>: the value's place between the column's smallest and largest values.
        /// </summary>
        PercentOfDifference = Percentage
    }
}

namespace C1.Win.RulesManager
{
    /// <summary>
    /// Defines possible types of the gradient start and end points: unspecified, minimum and maximum values, specific value and percentage range.
    /// </summary>
    public enum GradientPointType
    {
        /// <summary>
        /// The value for the gradient start or end point is not specified.
        /// </summary>
        NotSelected,
        /// <summary>
        /// Use the minimum value as the gradient start or end point.
        /// </summary>
        MinValue,
        /// <summary>
        /// Use the maximum value as the gradient start or end point.
        /// </summary>
        MaxValue,
        /// <summary>
        /// Use a specific value as the gradient start or end point.
        /// </summary>
        Numeric,
        /// <summary>
        /// Use a specified percentage range as the gradient start or end point.
        /// </summary>
        Percent,
    }
}

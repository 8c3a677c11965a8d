namespace C1.Olap
{
    /// <summary>
    /// Specifies the type of relational operator used to compare a value field and a filter condition.
    /// </summary>
    public enum ConditionOperator
    {
        /// <summary>
        /// No condition set.
        /// </summary>
        None,

        /// <summary>
        /// Equals.
        /// </summary>
        Equals,

        /// <summary>
        /// Not Equals.
        /// </summary>
        NotEquals,

        /// <summary>
        /// Greater Than.
        /// </summary>
        GreaterThan,

        /// <summary>
        /// Less Than.
        /// </summary>
        LessThan,

        /// <summary>
        /// GreaterThanOrEqualTo.
        /// </summary>
        GreaterThanOrEqualTo,

        /// <summary>
        /// LessThanOrEqualTo.
        /// </summary>
        LessThanOrEqualTo,

        /// <summary>
        /// Contains.
        /// </summary>
        Contains,

        /// <summary>
        /// Does Not Contain.
        /// </summary>
        DoesNotContain,

        /// <summary>
        /// Begins with.
        /// </summary>
        BeginsWith,

        /// <summary>
        /// Ends with.
        /// </summary>
        EndsWith
    }
}

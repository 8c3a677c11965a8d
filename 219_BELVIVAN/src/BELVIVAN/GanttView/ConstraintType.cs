namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the constraint applied to the start or finish of a task.
    /// </summary>
    public enum ConstraintType
    {
        /// <summary>
        /// No constraint.
        /// </summary>
        Default,
        /// <summary>
        /// Start no earlier than the constraint date.
        /// </summary>
        StartNoEarlierThan,
        /// <summary>
        /// Start no later than the constraint date.
        /// </summary>
        StartNoLaterThan,
        /// <summary>
        /// Finish no earlier than the constraint date.
        /// </summary>
        FinishNoEarlierThan,
        /// <summary>
        /// Finish no later than the constraint date.
        /// </summary>
        FinishNoLaterThan,
        /// <summary>
        /// Must start on the constraint date.
        /// </summary>
        MustStartOn,
        /// <summary>
        /// Must finish on the constraint date.
        /// </summary>
        MustFinishOn,
    }
}

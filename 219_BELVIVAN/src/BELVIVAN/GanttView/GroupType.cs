namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the type of group applied to the tasks.
    /// </summary>
    public enum GroupType
    {
        /// <summary>
        /// Members take values by position, so reordering them changes stored numbers.
        /// </summary>
        None,
        TaskMode,
        TaskComplete,
        ConstraintType,
        Duration,
        Milestones,
        Resource,
        Status,
        CustomField,
    }
}

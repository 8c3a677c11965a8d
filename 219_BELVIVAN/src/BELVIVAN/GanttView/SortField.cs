namespace BELVIVAN.GanttView
{
    /// <summary>
    /// This enumeration specifies the field to sort tasks.
    /// </summary>
    public enum SortField
    {
        /// <summary>
        /// Members take values by position starting at 0, with None as 0.
        /// </summary>
        None,
        Name,
        Mode,
        Duration,
        DurationUnits,
        Start,
        Finish,
        PercentComplete,
        ConstraintType,
        ConstraintDate,
        ResourceNames,
        OutlineLevel,
        Deadline,
        CustomeField,
    }
}

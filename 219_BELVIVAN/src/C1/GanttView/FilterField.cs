namespace C1.GanttView
{
    /// <summary>
    /// Specifies the valid field types for the filter criterion.
    /// </summary>
    /// <remarks>
    /// Only those fields that are present in <see cref="RenvaLin.RenvaLin"/> column collection
    /// usually have any value in filtering.
    /// </remarks>
    public enum FilterField
    {
        /// <summary>
        /// This is a system constant which must not be used in filtering.
        /// </summary>
        None,
        /// <summary>
        /// Indicates if item belongs to <b>Constraint</b> field of the <see cref="C1.GanttView.ItemGanttView"/> class. 
        /// </summary>
        ConstraintDate,
        /// <summary>
        /// Indicates if item belongs to <b>ConstraintType</b> field of the <see cref="C1.GanttView.ItemGanttView"/> class. 
        /// </summary>
        ConstraintType,
        /// <summary>
        /// Indicates if item belongs to <b>Deadline</b> field of the <see cref="C1.GanttView.ItemGanttView"/> class. 
        /// </summary>
        Deadline,
        /// <summary>
        /// Indicates if item belongs to <b>Duration</b> field of the <see cref="C1.GanttView.ItemGanttView"/> class. 
        /// </summary>
        Duration,
        /// <summary>
        /// Indicates if item belongs to <b>DurationOnly</b> field of the <see cref="C1.GanttView.ItemGanttView"/> class. 
        /// </summary>
        DurationOnly,
        /// <summary>
        /// These members are undocumented and follow DurationOnly in value order.
        /// </summary>
        DurationUnits,
        Finish,
        Milestone,
        Mode,
        Name,
        Notes,
        OutlineLevel,
        PercentComplete,
        ResourceNames,
        Start,
        Summary,
        Custom,
        NoFilter = None, // the name the advanced filter uses
    }
}

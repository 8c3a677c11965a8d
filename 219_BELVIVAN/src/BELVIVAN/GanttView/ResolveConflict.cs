namespace BELVIVAN.GanttView
{
    /// <summary>
    /// This enumeration specifies if the schedule is to continue when there is a scheduling conflict 
    /// during autoscheduling.
    /// </summary>
    public enum ResolveConflict
    {
        /// <summary>
        /// Cancel the scheduling.
        /// </summary>
        Cancel,
        /// <summary>
        /// Continue the scheduling, honoring all constraints even if task finishes late, 
        /// violating max dependency requirements.
        /// </summary>
        Continue
    }
}

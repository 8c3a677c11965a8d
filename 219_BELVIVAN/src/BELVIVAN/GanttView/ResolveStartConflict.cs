namespace BELVIVAN.GanttView
{
    /// <summary>
    /// This enumeration specifies how to resolve scheduling conflicts that are caused by
    /// the constraints of the start of the tasks,
    /// only using in the autoscheduling mode.
    /// </summary>
    public enum ResolveStartConflict
    {
        /// <summary>
        /// Honor the starting time even it is not a working time.
        /// </summary>
        RemainAsIs,
        /// <summary>
        /// Move it to next available working time.
        /// </summary>
        MoveToNextWorking,
        /// <summary>
        /// Let it work.
        /// </summary>
        MakeWorking
    }
}

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the named constants denoting the type(FinishToStart, StartToStart,FinishToFinish,
    /// StartToFinish) of dependency link.
    /// </summary>
    public enum PredecessorType
    {
        /// <summary>
        /// Finish to start.
        /// </summary>
        FinishToStart,    // 0
        /// <summary>
        /// Start to start.
        /// </summary>
        StartToStart,     // 1
        /// <summary>
        /// Finish to finish.
        /// </summary>
        FinishToFinish,   // 2
        /// <summary>
        /// Start to finish.
        /// </summary>
        StartToFinish     // 3
    }
}

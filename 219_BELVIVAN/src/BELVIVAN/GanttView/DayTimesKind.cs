namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies how the working times of a day are defined.
    /// </summary>
    public enum DayTimesKind
    {
        /// <summary>
        /// Use the default working times.
        /// </summary>
        UseDefaultTimes,
        /// <summary>
        /// The whole day is nonworking time.
        /// </summary>
        NonworkingTime,
        /// <summary>
        /// Use specific working times.
        /// </summary>
        SpecificTimes,
        DayOff = NonworkingTime, // the name the view's callers use for a day without working time
    }
}

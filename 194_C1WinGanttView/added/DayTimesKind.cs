namespace C1.Win.GanttView
{
    /// <summary>
    /// Specifies which working times a day of a work week uses.
    /// </summary>
    public enum DayTimesKind
    {
        /// <summary>The day uses the default working times of the calendar.</summary>
        UseDefaultTimes,
        /// <summary>The day has no working time.</summary>
        NonworkingTime,
        /// <summary>The day uses its own working time intervals.</summary>
        SpecificTimes,
        /// <summary>The name the working-time helpers use for <see cref="UseDefaultTimes"/>.</summary>
        Default = UseDefaultTimes,
        /// <summary>The name the MS Project import uses for <see cref="UseDefaultTimes"/>.</summary>
        DefaultWorkingTime = UseDefaultTimes,
        /// <summary>The name the MS Project import uses for <see cref="SpecificTimes"/>.</summary>
        CustomWorkingTime = SpecificTimes
    }
}

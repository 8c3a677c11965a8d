namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Defines the interval types for the horizontal and vertical axes. 
    /// </summary>
    internal enum HeaderInterval
    {
        /// <summary>
        /// Hidden
        /// </summary>
        Hidden,
        /// <summary>
        /// By month
        /// </summary>
        Month,
        /// <summary>
        /// By week
        /// </summary>
        Week,
        /// <summary>
        /// By day
        /// </summary>
        Day
    }
}

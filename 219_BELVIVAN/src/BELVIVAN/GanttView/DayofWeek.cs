namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies a day of week.
    /// </summary>
    public enum DayofWeek
    {
        /// <summary>
        /// Monday is 0 here and Default is 7. This differs from the numbering in IsWorkingDay,
        /// where Sunday is 0.
        /// </summary>
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday,
        Default,
    }
}

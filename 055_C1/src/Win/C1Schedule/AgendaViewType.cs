namespace C1.Win.C1Schedule
{
    /// <summary>
    /// Specifies the range of days shown by the agenda view.
    /// </summary>
    public enum AgendaViewType : int
    {
        /// <summary>
        /// The current day.
        /// </summary>
        Today = 0,
        /// <summary>
        /// The current week.
        /// </summary>
        Week = 1,
        /// <summary>
        /// A range of dates.
        /// </summary>
        DateRange = 2,
    }
}

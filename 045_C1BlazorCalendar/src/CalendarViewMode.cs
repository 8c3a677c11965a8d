namespace C1.Blazor.Calendar
{
    /// <summary>
    /// Specifies values that represents the current mode of the calendar.
    /// </summary>
    public enum CalendarViewMode
    { 
        /// <summary>
        /// Represents the month mode.
        /// </summary>
        Month,
        /// <summary>
        /// Represents the year mode.
        /// </summary>
        Year,
        /// <summary>
        /// Represents the decade mode.
        /// </summary>
        Decade
    }
}

namespace C1.Blazor.Calendar
{
    /// <summary>
    /// Specifies values that are used to choose to a calendar to use to implement C1CalendarBase.
    /// </summary>
    public enum CalendarType
    {
        /// <summary>
        /// Uses the Gregorian calendar.
        /// </summary>
        Default,
        /// <summary>
        /// Uses the Gregorian calendar.
        /// </summary>
        Gregorian,
        /// <summary>
        /// Uses the Japanese calendar.
        /// </summary>
        Japanese
    }
}

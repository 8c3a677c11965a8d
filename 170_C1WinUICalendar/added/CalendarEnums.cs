// Written for the build: the calendar's enums, which no WinUI part holds (the same members as the other calendars').
namespace C1.WinUI.Calendar
{
    /// <summary>
    /// Specifies values that represents the current mode of the calendar.
    /// </summary>
    public enum CalendarViewMode
    {
        Month,
        Year,
        Decade
    }

    /// <summary>
    /// Specifies the calendar used to show the dates; Default follows the current culture.
    /// </summary>
    public enum CalendarType
    {
        Default,
        Gregorian,
        Japanese
    }
}

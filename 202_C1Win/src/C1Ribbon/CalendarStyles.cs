/*
 * Style slots for calendar parts: day variants, headers, month and year navigation, bottom cell
 * and pane grid.
 */
namespace C1.Win.C1Ribbon
{
    internal enum CalendarStyles : int
    {
        Day,
        DayTrail,
        DayToday,
        DayCell,
        DayCellFocused,
        DayCellSelected,
        Header,
        DayHeader,
        ImageCell,
        MonthCaption,
        PrevMonth,
        NextMonth,
        PrevYear,
        NextYear,
        BottomCell,
        TodayDemo,
        PaneGrid
    }
}

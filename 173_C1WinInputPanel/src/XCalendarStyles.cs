/*
 * Style slots for calendar parts: the grid, header, navigation buttons, day variants and cells,
 * and the today area.
 */
namespace C1.Win.InputPanel
{
    enum XCalendarStyles
    {
        PaneGrid,
        Header,
        HeaderText,
        PrevButton,
        NextButton,
        PrevNextArrow,
        DayHeader,
        Day,
        DayToday,
        DayTrail,
        DayCell,
        DayCellFocused,
        BottomCell,
        TodayDemo,
        TodayDemoText
    }
}

/*
 * Declares the C1Style parameters a calendar component accepts for styling its header, day-of-week
 * labels, days, the selected date, today and adjacent days.
 */
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Calendar
{
    internal interface ICalendarStyle
    {
        [Parameter]
        C1Style HeaderStyle { get; set; }

        [Parameter]
        C1Style DayOfWeekStyle { get; set; }

        [Parameter]
        C1Style DayStyle { get; set; }

        [Parameter]
        C1Style SelectedDateStyle { get; set; }

        [Parameter]
        C1Style TodayStyle { get; set; }

        [Parameter]
        C1Style AdjacentDayStyle { get; set; }
    }
}

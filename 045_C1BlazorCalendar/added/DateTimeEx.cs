// Written for the build: the date helpers the calendar calls and no Blazor part holds.
using System;

namespace C1.Blazor.Calendar
{
    internal static class DateTimeEx
    {
        public static DateTime GetFirstDayOfMonth(this DateTime date) => new DateTime(date.Year, date.Month, 1);

        public static DateTime GetFirstDayOfYear(this DateTime date) => new DateTime(date.Year, 1, 1);

        /// <summary>
        /// Years 1 to 9 map to year 1, since year 0 cannot be built.
        /// </summary>
        public static DateTime GetFirstDayOfDecade(this DateTime date) => new DateTime(Math.Max(1, date.Year / 10 * 10), 1, 1);
    }
}

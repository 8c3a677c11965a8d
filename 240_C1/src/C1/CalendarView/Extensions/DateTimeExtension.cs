/*
 * Small date helpers for the calendar view: clamping a date to a Calendar's supported range,
 * finding a day's column within a week, and getting a month's first or last day.
 */
using System;
using System.Globalization;

namespace C1.CalendarView.Extensions
{
    internal static class DateTimeExtension
    {
        internal static DateTime DateInRange(this DateTime date, Calendar c)
        {
            // Out-of-range dates return the calendar bound unchanged, so only in-range results are
            // cut to midnight.
            if (date < c.MinSupportedDateTime)
                return c.MinSupportedDateTime;
            if (date > c.MaxSupportedDateTime)
                return c.MaxSupportedDateTime;

            return date.Date;
        }

        internal static int DayOfWeekOffset(this DateTime day, DayOfWeek WeekStarts)
        {
            int offset = ((int)day.DayOfWeek) - ((int)WeekStarts);
            // Wraps negative differences into 0..6, e.g. Sunday (0) with weeks starting Monday (1)
            // gives -1, then 6, the last column.
            if (offset < 0)
            {
                offset = 7 + offset;
            }
            return offset;
        }

        internal static DateTime LastDayInMonth(this DateTime date)
        {
            int year = date.Year, month = date.Month;
            return new DateTime(year, month, DateTime.DaysInMonth(year, month));
        }

        internal static DateTime FirstDayInMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }
    }
}

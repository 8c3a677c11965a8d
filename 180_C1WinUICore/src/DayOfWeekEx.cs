/*
 * Formats a DayOfWeek with day-name patterns, using the current culture when no format info is
 * given.
 */
using System;
using System.Globalization;

namespace C1.WinUI.Core
{
    internal static class DayOfWeekEx
    {
        public static string ToString(this DayOfWeek dayOfWeek, string format, DateTimeFormatInfo dateTimeFormat = null)
        {
            if (dateTimeFormat == null)
            {
                dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            }

            // "d", "dd" and "ddd" cut the full day name to its first 1, 2 or 3 characters instead
            // of using the culture's abbreviated names; any format that matches none of the four
            // returns the abbreviated name.
            if ("d".Equals(format))
                return dateTimeFormat.GetDayName(dayOfWeek).Substring(0, 1);
            if ("dd".Equals(format))
                return dateTimeFormat.GetDayName(dayOfWeek).Substring(0, 2);
            if ("ddd".Equals(format))
                return dateTimeFormat.GetDayName(dayOfWeek).Substring(0, 3);
            if ("dddd".Equals(format))
                return dateTimeFormat.GetDayName(dayOfWeek);

            return dateTimeFormat.GetAbbreviatedDayName(dayOfWeek);
        }
    }
}

/*
 * Formats a DayOfWeek as text by a format string, using day names from the given culture format
 * or, if none is given, from the current culture.
 */
using System.Globalization;

namespace C1.Blazor.Core
{
    internal static class DayOfWeekEx
    {
        public static string ToString(this System.DayOfWeek dayOfWeek, string format, DateTimeFormatInfo dateTimeFormat = null)
        {
            // A null format info falls back to the current culture's settings.
            if (dateTimeFormat == null)
            {
                dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            }

            // "d", "dd" and "ddd" cut the full day name to its first one, two or three characters,
            // so Monday gives M, Mo and Mon rather than the culture's own abbreviation; a name
            // shorter than the cut makes Substring throw.
            if ("d".Equals(format))
            {
                return dateTimeFormat.GetDayName(dayOfWeek).Substring(0, 1);
            }
            else if ("dd".Equals(format))
            {
                return dateTimeFormat.GetDayName(dayOfWeek).Substring(0, 2);
            }
            else if ("ddd".Equals(format))
            {
                return dateTimeFormat.GetDayName(dayOfWeek).Substring(0, 3);
            }
            else if ("dddd".Equals(format))
            {
                return dateTimeFormat.GetDayName(dayOfWeek);
            }

            // Any other format, including null, gives the culture's abbreviated day name.
            return dateTimeFormat.GetAbbreviatedDayName(dayOfWeek);
        }
    }

}

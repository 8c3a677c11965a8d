/*
 * Calendar-aware date helpers. Day, month and year parts and all date arithmetic go through the
 * given System.Globalization.Calendar rather than DateTime's own Gregorian properties, so a Hijri
 * or other calendar applies its own month lengths and boundaries. The class also supplies month
 * names, with English names for two Islamic calendars under an English UI, and replaces ASCII
 * digits with the current UI culture's native digits.
 */
using System;
using System.Globalization;
using C1.Framework;

namespace C1.Win.Input.Utils
{
    using Calendar = System.Globalization.Calendar;

    static class DateTimeCultureHelper
    {
        /// <summary>
        /// Thirteen entries: twelve month names indexed by month minus one, then an empty entry.
        /// </summary>
        static string[] s_islamicMonths = new string[]{"Muharram",
         "Safar",
         "Rabi I",
         "Rabi II",
         "Jumada I",
         "Jumada II",
         "Rajab",
         "Shaban",
         "Ramadan",
         "Shawwal",
         "Zulkadah",
         "Zulhijjah",
         ""};

        public static DateTime GetFirstDayOfMonth(DateTime date, Calendar calendar)
        {
            // Steps back to day 1 in the given calendar: a date whose calendar day is 15 moves by
            // -15 + 1 = -14 days.
            return date.AddDays(-GetDay(date, calendar) + 1);
        }

        public static int GetMonth(DateTime date, Calendar calendar)
        {
            return calendar.GetMonth(date);
        }

        public static int GetYear(DateTime date, Calendar calendar)
        {
            return calendar.GetYear(date);
        }

        public static int GetDay(DateTime date, Calendar calendar)
        {
            return calendar.GetDayOfMonth(date);
        }

        /// <summary>
        /// Gets the name of the month using the given date.
        /// </summary>
        public static string GetMonthName(DateTime date, Calendar calendar, CultureInfo culture)
        {
            return GetMonthName(GetMonth(date, calendar), calendar, culture);
        }

        /// <summary>
        /// Gets the name of the month.
        /// </summary>
        public static string GetMonthName(int value, Calendar calendar, CultureInfo culture)
        {
            // islamic calendar month can not be cleared if the culture is different from en-US
            // this is a temporary decision to translate the name of the month to the English language

            string calendarName = calendar.GetType().Name;
            // The calendar is matched by its exact runtime type name, so a type with any other
            // name takes the culture path.
            if (calendarName == "UmAlQuraCalendar" || calendarName == "HijriCalendar")
            {
                // The fixed English names are used only for an English UI language and months 1 to
                // 12. Every other case goes to the culture's own names.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en")
                {
                    if (value >= 1 && value <= 12)
                    {
                        return s_islamicMonths[value - 1];
                    }
                }
            }

            // These names come from the culture's DateTimeFormat and do not depend on the calendar
            // argument.
            return culture.DateTimeFormat.GetMonthName(value);
        }

        public static bool CompareDayMonthYear(DateTime t1, DateTime t2, Calendar calendar)
        {
            // True only if day, month and year all match as the given calendar sees them.
            return GetDay(t1, calendar) == GetDay(t2, calendar)
                && GetMonth(t1, calendar) == GetMonth(t2, calendar)
                && GetYear(t1, calendar) == GetYear(t2, calendar);
        }

        public static bool CompareDayMonth(DateTime t1, DateTime t2, Calendar calendar)
        {
            return GetDay(t1, calendar) == GetDay(t2, calendar)
                && GetMonth(t1, calendar) == GetMonth(t2, calendar);
        }

        /// <summary>
        /// Compares only the day of month, so the 5th of two different months counts as equal.
        /// </summary>
        public static bool CompareDay(DateTime t1, DateTime t2, Calendar calendar)
        {
            return GetDay(t1, calendar) == GetDay(t2, calendar);
        }

        public static DateTime AddDays(DateTime date, int value, Calendar calendar)
        {
            return calendar.AddDays(date, value);
        }

        public static DateTime AddMonths(DateTime date, int value, Calendar calendar)
        {
            return calendar.AddMonths(date, value);
        }

        public static DateTime AddYears(DateTime date, int value, Calendar calendar)
        {
            return calendar.AddYears(date, value);
        }

        public static string TranslateNumbersToNative(string value)
        {
            // Note: fix for native digit (for example bengal language)
            var nativeDigits = CultureInfo.CurrentUICulture.NumberFormat.NativeDigits;
            // Each ASCII digit 0 to 9 is replaced by the matching NativeDigits entry of
            // CurrentUICulture, not of any culture passed elsewhere. "12" becomes that culture's
            // native one followed by its native two, and a culture whose native digits are ASCII
            // leaves the string as it is.
            for (int i = 0; i <= 9; i++)
                value = value.Replace(i.ToString(), nativeDigits[i]);

            return value;
        }
    }
}

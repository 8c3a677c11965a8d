/*
 * Provides VB-style date and time helpers for scripts. Interval codes are looked up
 * case-insensitively into DateInterval, values are converted to DateTime with the given culture,
 * and most fields are read from that culture's Calendar. Day-of-week numbers run 1 to 7, counted
 * from a chosen first day, with FirstDayOfWeek.System taking the culture's first day. The string
 * overloads of DateAdd, DateDiff and DatePart parse the code and the dates, then pass them to the
 * DateInterval overloads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal static class VBDateAndTime
    {
        public enum DateInterval
        {
            Year, Quarter, Month, DayOfYear, Day, WeekOfYear,
            Weekday, Hour, Minute, Second
        }

        /// <summary>
        /// Sunday to Saturday are one above the matching DayOfWeek values, which the mappings below
        /// rely on; System means the culture's first day.
        /// </summary>
        public enum FirstDayOfWeek
        {
            System,
            Sunday,
            Monday,
            Tuesday,
            Wednesday,
            Thursday,
            Friday,
            Saturday
        }

        /// <summary>
        /// Mapped to CalendarWeekRule in DatePart; System takes the culture's rule.
        /// </summary>
        public enum FirstWeekOfYear
        {
            System,
            Jan1,
            FirstFourDays,
            FirstFullWeek
        }

        private static readonly Dictionary<string, DateInterval> s_DateIntervals;

        static VBDateAndTime()
        {
            // Lookups are case-insensitive, so "YYYY" and "yyyy" find the same entry; "m" is month
            // and "n" is minute.
            s_DateIntervals = new Dictionary<string, DateInterval>(StringComparer.OrdinalIgnoreCase);
            s_DateIntervals.Add("d", DateInterval.Day);
            s_DateIntervals.Add("y", DateInterval.DayOfYear);
            s_DateIntervals.Add("h", DateInterval.Hour);
            s_DateIntervals.Add("n", DateInterval.Minute);
            s_DateIntervals.Add("m", DateInterval.Month);
            s_DateIntervals.Add("q", DateInterval.Quarter);
            s_DateIntervals.Add("s", DateInterval.Second);
            s_DateIntervals.Add("w", DateInterval.Weekday);
            s_DateIntervals.Add("ww", DateInterval.WeekOfYear);
            s_DateIntervals.Add("yyyy", DateInterval.Year);
        }

        /// <summary>
        /// Position of dt in a week starting on weekdayFirst, 1 to 7; the + 8 keeps the left side
        /// positive before %. Example: a Monday with Sunday first gives (1 - 1 + 8) % 7 + 1 = 2.
        /// </summary>
        private static int GetDayOfWeek(DateTime dt, FirstDayOfWeek weekdayFirst, CultureInfo culture)
        {
            if (weekdayFirst < 0 || weekdayFirst > FirstDayOfWeek.Saturday)
                throw new ArgumentException();

            if (weekdayFirst == FirstDayOfWeek.System)
                weekdayFirst = (FirstDayOfWeek)(culture.DateTimeFormat.FirstDayOfWeek + 1);

            return ((int)dt.DayOfWeek - (int)weekdayFirst + 8) % 7 + 1;
        }

        /// <summary>
        /// Weekday counts 1 to 7 from the first day, and (Weekday + first - 2) % 7 turns it into a
        /// DayOfWeek. Example: Weekday 1 with Monday (2) first gives 1, DayOfWeek.Monday.
        /// </summary>
        public static string WeekdayName(int Weekday, CultureInfo culture, bool Abbreviate = false, FirstDayOfWeek FirstDayOfWeekValue = FirstDayOfWeek.System)
        {
            if (Weekday < 1 || Weekday > 7)
                throw new ArgumentException();

            if (FirstDayOfWeekValue < 0 || FirstDayOfWeekValue > FirstDayOfWeek.Saturday)
                throw new ArgumentException();

            // The names come from the culture's DateTimeFormatInfo, so they are in that culture's
            // language.
            DateTimeFormatInfo info = (DateTimeFormatInfo)culture.GetFormat(typeof(DateTimeFormatInfo));

            if (FirstDayOfWeekValue == FirstDayOfWeek.System)
                FirstDayOfWeekValue = (FirstDayOfWeek)((int)info.FirstDayOfWeek + 1);

            string s;

            if (Abbreviate)
                s = info.GetAbbreviatedDayName((DayOfWeek)((Weekday + (int)FirstDayOfWeekValue - 2) % 7));
            else
                s = info.GetDayName((DayOfWeek)((Weekday + (int)FirstDayOfWeekValue - 2) % 7));

            return s;
        }

        public static DateTime TimeSerial(int Hour, int Minute, int Second)
        {
            // Hours, minutes and seconds may exceed their usual ranges and are summed into one
            // second count. A negative total gets one day added once, so -1 hour gives 82800
            // seconds, 23:00.
            int l_total_time_seconds = Hour * 60 * 60 + Minute * 60 + Second;
            if (l_total_time_seconds < 0)
                l_total_time_seconds = l_total_time_seconds + (60 * 60 * 24);
            // Ticks count from 0001-01-01, so the date part stays that day unless the total
            // exceeds one day.
            return new DateTime(l_total_time_seconds * TimeSpan.TicksPerSecond);
        }

        public static DateTime TimeValue(string StringTime, CultureInfo culture)
        {
            // Keeps only the time of day: ticks modulo one day drop the parsed date.
            return new DateTime(C1.Win.Document.Utils.Conversions.ToDate(StringTime, culture).Ticks % TimeSpan.TicksPerDay);
        }

        public static DateInterval GetDateInterval(string interval)
        {
            DateInterval di;
            // An unknown code throws ArgumentException.
            if (!s_DateIntervals.TryGetValue(interval, out di))
                throw new ArgumentException();

            return di;
        }

        public static DateTime DateAdd(DateInterval interval, double number, DateTime dateValue, CultureInfo culture)
        {
            // Year, quarter and month steps use number rounded by Math.Round, which rounds halves
            // to even (2.5 gives 2). The other intervals use the fractional number, so 1.5 days
            // adds 36 hours.
            int l_num = (int)Math.Round(number);
            switch (interval)
            {
                case DateInterval.Year:
                    // Calendar methods work in the culture's calendar and clamp the day, e.g.
                    // adding a month to January 31 in the Gregorian calendar gives the last day of
                    // February.
                    return culture.Calendar.AddYears(dateValue, l_num);
                case DateInterval.Quarter:
                    return culture.Calendar.AddMonths(dateValue, l_num * 3);
                case DateInterval.Month:
                    return culture.Calendar.AddMonths(dateValue, l_num);
                case DateInterval.DayOfYear:
                // Day of year, day and weekday all add plain days.
                case DateInterval.Day:
                case DateInterval.Weekday:
                    return dateValue.AddDays(number);
                case DateInterval.WeekOfYear:
                    return dateValue.AddDays(number * 7);
                case DateInterval.Hour:
                    return dateValue.AddHours(number);
                case DateInterval.Minute:
                    return dateValue.AddMinutes(number);
                case DateInterval.Second:
                    return dateValue.AddSeconds(number);
                default:
                    throw new ArgumentException();
            }
        }

        public static DateTime DateAdd(string interval, double number, object dateValue, CultureInfo culture)
        {
            return DateAdd(GetDateInterval(interval), number, C1.Win.Document.Utils.Conversions.ToDate(dateValue, culture), culture);
        }

        public static long DateDiff(DateInterval Interval, DateTime Date1, DateTime Date2, CultureInfo culture, FirstDayOfWeek DayOfWeek = FirstDayOfWeek.Sunday, FirstWeekOfYear WeekOfYear = FirstWeekOfYear.Jan1)
        {
            // Only the time-based cases use this difference; the year, quarter and month cases
            // compare calendar fields.
            TimeSpan timeSpan = Date2.Subtract(Date1);
            switch (Interval)
            {
                // Counts year boundaries crossed, not whole years: December 31 to the next January
                // 1 gives 1.
                case DateInterval.Year:
                    {
                        Calendar calendar = culture.Calendar;
                        return checked(calendar.GetYear(Date2) - calendar.GetYear(Date1));
                    }
                case DateInterval.Quarter:
                    {
                        Calendar calendar2 = culture.Calendar;
                        // The quarter index is (month - 1) / 3, from 0 to 3. Example: March to
                        // April of one year gives 0 * 4 + 1 - 0 = 1.
                        return checked((calendar2.GetYear(Date2) - calendar2.GetYear(Date1)) * 4 + (calendar2.GetMonth(Date2) - 1) / 3 - (calendar2.GetMonth(Date1) - 1) / 3);
                    }
                case DateInterval.Month:
                    {
                        Calendar calendar3 = culture.Calendar;
                        // Example: November 2020 to February 2021 gives 1 * 12 + 2 - 11 = 3.
                        return checked((calendar3.GetYear(Date2) - calendar3.GetYear(Date1)) * 12 + calendar3.GetMonth(Date2) - calendar3.GetMonth(Date1));
                    }
                case DateInterval.DayOfYear:
                case DateInterval.Day:
                    // Fix truncates toward zero, so -1.5 days gives -1 and 1.9 gives 1; Math.Round
                    // then only converts the whole number.
                    return (long)Math.Round(Microsoft.VisualBasic.Conversion.Fix(timeSpan.TotalDays));
                case DateInterval.WeekOfYear:
                    // Each date moves back by its 1-to-7 position, to the day before the start of
                    // its own week. When both dates share a time of day the day count is then a
                    // multiple of 7, and the division counts week starts crossed.
                    Date1 = Date1.AddDays(0 - GetDayOfWeek(Date1, DayOfWeek, culture));
                    Date2 = Date2.AddDays(0 - GetDayOfWeek(Date2, DayOfWeek, culture));
                    return (long)Math.Round(Microsoft.VisualBasic.Conversion.Fix(Date2.Subtract(Date1).TotalDays)) / 7;
                case DateInterval.Weekday:
                    // Counts whole 7-day spans between the dates; long division truncates toward
                    // zero.
                    return (long)Math.Round(Microsoft.VisualBasic.Conversion.Fix(timeSpan.TotalDays)) / 7;
                case DateInterval.Hour:
                    return (long)Math.Round(Microsoft.VisualBasic.Conversion.Fix(timeSpan.TotalHours));
                case DateInterval.Minute:
                    return (long)Math.Round(Microsoft.VisualBasic.Conversion.Fix(timeSpan.TotalMinutes));
                case DateInterval.Second:
                    return (long)Math.Round(Microsoft.VisualBasic.Conversion.Fix(timeSpan.TotalSeconds));
                default:
                    throw new ArgumentException();
            }
        }

        public static long DateDiff(string interval, object date1, object date2, CultureInfo culture, FirstDayOfWeek dayOfWeek = FirstDayOfWeek.Sunday, FirstWeekOfYear weekOfYear = FirstWeekOfYear.Jan1)
        {
            return DateDiff(GetDateInterval(interval), C1.Win.Document.Utils.Conversions.ToDate(date1, culture), C1.Win.Document.Utils.Conversions.ToDate(date2, culture), culture, dayOfWeek, weekOfYear);
        }

        public static int DatePart(DateInterval interval, DateTime dateValue, CultureInfo culture, FirstDayOfWeek firstDayOfWeekValue = FirstDayOfWeek.Sunday, FirstWeekOfYear firstWeekOfYearValue = FirstWeekOfYear.Jan1)
        {
            int l_value;
            switch (interval)
            {
                case DateInterval.Year:
                    l_value = culture.Calendar.GetYear(dateValue);
                    break;
                case DateInterval.Quarter:
                    // Quarter uses DateTime.Month, so months 1 to 3 give 1 and months 10 to 12
                    // give 4.
                    l_value = (dateValue.Month - 1) / 3 + 1;
                    break;
                case DateInterval.Month:
                    l_value = culture.Calendar.GetMonth(dateValue);
                    break;
                case DateInterval.DayOfYear:
                    l_value = culture.Calendar.GetDayOfYear(dateValue);
                    break;
                case DateInterval.Day:
                    l_value = culture.Calendar.GetDayOfMonth(dateValue);
                    break;
                case DateInterval.WeekOfYear:
                {
                    DayOfWeek dw;
                    // FirstDayOfWeek values sit one above DayOfWeek, hence the - 1.
                    if (firstDayOfWeekValue == FirstDayOfWeek.System)
                        dw = culture.DateTimeFormat.FirstDayOfWeek;
                    else
                        dw = (DayOfWeek)((int)firstDayOfWeekValue - 1);

                    // FirstDay is kept if firstWeekOfYearValue is none of the listed values.
                    CalendarWeekRule cr = CalendarWeekRule.FirstDay;
                    switch (firstWeekOfYearValue)
                    {
                        case FirstWeekOfYear.System:
                            cr = culture.DateTimeFormat.CalendarWeekRule;
                            break;
                        case FirstWeekOfYear.Jan1:
                            cr = CalendarWeekRule.FirstDay;
                            break;
                        case FirstWeekOfYear.FirstFourDays:
                            cr = CalendarWeekRule.FirstFourDayWeek;
                            break;
                        case FirstWeekOfYear.FirstFullWeek:
                            cr = CalendarWeekRule.FirstFullWeek;
                            break;
                    }

                    // Example: with CalendarWeekRule.FirstDay, January 1 is always in week 1.
                    l_value = culture.Calendar.GetWeekOfYear(dateValue, cr, dw);
                    break;
                }
            case DateInterval.Weekday:
                l_value = Weekday(dateValue, culture, firstDayOfWeekValue);
                break;
            case DateInterval.Hour:
                l_value = culture.Calendar.GetHour(dateValue);
                break;
            case DateInterval.Minute:
                l_value = culture.Calendar.GetMinute(dateValue);
                break;
            case DateInterval.Second:
                l_value = culture.Calendar.GetSecond(dateValue);
                break;
            default:
                throw new ArgumentException();
            }

            return l_value;
        }

        public static int DatePart(string interval, object dateValue, CultureInfo culture, FirstDayOfWeek dayOfWeek = FirstDayOfWeek.Sunday, FirstWeekOfYear weekOfYear = FirstWeekOfYear.Jan1)
        {
            return DatePart(GetDateInterval(interval), C1.Win.Document.Utils.Conversions.ToDate(dateValue, culture), culture, dayOfWeek, weekOfYear);
        }

        /// <summary>
        /// Works like GetDayOfWeek, but reads the day from the culture's calendar and defaults the
        /// first day to Sunday.
        /// </summary>
        public static int Weekday(DateTime DateValue, CultureInfo culture, FirstDayOfWeek DayOfWeek = FirstDayOfWeek.Sunday)
        {
            // The System choice reads the culture argument.
            // Other values outside Sunday to Saturday throw.
            if (DayOfWeek == FirstDayOfWeek.System)
            {
                DayOfWeek = (FirstDayOfWeek)(culture.DateTimeFormat.FirstDayOfWeek + 1);
            }
            else if (DayOfWeek < FirstDayOfWeek.Sunday || DayOfWeek > FirstDayOfWeek.Saturday)
            {
                throw new ArgumentException();
            }
            // Example: a Sunday with Monday (2) first gives (0 + 1 - 2 + 7) % 7 + 1 = 7.
            return ((int)culture.Calendar.GetDayOfWeek(DateValue) + 1 - (int)DayOfWeek + 7) % 7 + 1;
        }
    }
}

/*
 * Provides date and time helpers and value holders for a script engine. VBDateAndTime maps short
 * interval codes to DateInterval and computes adds, differences, parts and weekday numbers, each
 * relative to a passed CultureInfo. Weekdays are numbered 1 to 7 from a chosen first day, and the
 * System value takes the first day from the culture. The wrapper classes hold named script values:
 * variables throw when read before their first assignment, constants reject every write, and
 * ProcedureWrapper resets a procedure's return value before each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using BELVIVAN.Document;
using Microsoft.VisualBasic;
using SmartAssembly.Attributes;

namespace BELVIVAN.Report.ScriptEngine
{
    /// <summary>
    /// Weekday arithmetic treats FirstDayOfWeek as 1-based with Sunday = 1, whereas DayOfWeek is
    /// 0-based with Sunday = 0. Hence the +1 and −1 conversions throughout.
    /// </summary>
    internal static class VBDateAndTime
    {
        private static readonly Dictionary<string, DateInterval> s_DateIntervals;

        static VBDateAndTime()
        {
            // Codes are matched ignoring case, so "D" and "d" both give Day; an unknown code makes
            // GetDateInterval throw ArgumentException.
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
        /// Returns 1 to 7 counted from weekdayFirst. For example, a Sunday (0) with Monday (2) as
        /// first day gives (0 − 2 + 8) % 7 + 1 = 7.
        /// </summary>
        private static int GetDayOfWeek(DateTime dt, FirstDayOfWeek weekdayFirst, CultureInfo culture)
        {
            if (weekdayFirst < FirstDayOfWeek.System || weekdayFirst > FirstDayOfWeek.Saturday)
            {
                throw new ArgumentException();
            }

            if (weekdayFirst == FirstDayOfWeek.System)
            {
                weekdayFirst = (FirstDayOfWeek)culture.DateTimeFormat.FirstDayOfWeek + 1;
            }

            return unchecked(((int)dt.DayOfWeek - (int)weekdayFirst + 8) % 7 + 1);
        }

        /// <summary>
        /// Maps a 1-based position in the week to a day name. For example, Weekday 1 with Monday
        /// (2) first gives (1 + 2 − 2) % 7 = 1, which is DayOfWeek.Monday.
        /// </summary>
        public static string WeekdayName(int Weekday, CultureInfo culture, bool Abbreviate = false, FirstDayOfWeek FirstDayOfWeekValue = FirstDayOfWeek.System)
        {
            if (Weekday < 1 || Weekday > 7)
            {
                throw new ArgumentException();
            }

            if ((int)FirstDayOfWeekValue < (int)FirstDayOfWeek.System || (int)FirstDayOfWeekValue > (int)FirstDayOfWeek.Saturday)
            {
                throw new ArgumentException();
            }

            DateTimeFormatInfo info = (DateTimeFormatInfo)culture.GetFormat(typeof(DateTimeFormatInfo));

            if (FirstDayOfWeekValue == FirstDayOfWeek.System)
            {
                FirstDayOfWeekValue = (FirstDayOfWeek)((int)info.FirstDayOfWeek + 1);
            }

            if (Abbreviate)
            {
                return info.GetAbbreviatedDayName((DayOfWeek)((Weekday + (int)FirstDayOfWeekValue - 2) % 7));
            }
            return info.GetDayName((DayOfWeek)((Weekday + (int)FirstDayOfWeekValue - 2) % 7));
        }

        /// <summary>
        /// Counts seconds and stores them as ticks at 10,000,000 per second on the first day of
        /// year 1. A negative total is shifted forward by one day once; for example, TimeSerial(−1,
        /// 0, 0) gives 82,800 seconds, which is 23:00.
        /// </summary>
        public static DateTime TimeSerial(int Hour, int Minute, int Second)
        {
            int num = Hour * 3600 + Minute * 60 + Second;
            if (num < 0)
            {
                num += 24 * 3600;
            }
            return new DateTime(num * 10000000L);
        }

        /// <summary>
        /// Keeps only the time of day: 864,000,000,000 ticks is one day, so the date part is
        /// dropped.
        /// </summary>
        public static DateTime TimeValue(string StringTime, CultureInfo culture)
        {
            return new DateTime(Utils.Conversions.ToDate(StringTime, culture).Ticks % 864000000000L);
        }

        public static DateInterval GetDateInterval(string interval)
        {
            DateInterval result;
            if (s_DateIntervals.TryGetValue(interval, out result))
            {
                return result;
            }
            throw new ArgumentException();
        }

        public static DateTime DateAdd(DateInterval interval, double number, DateTime dateValue, CultureInfo culture)
        {
            // Year, quarter and month additions use the rounded whole count; the day and time
            // cases below use the unrounded number, so 1.5 days adds 36 hours.
            int count = (int)Math.Round(number);
            switch (interval)
            {
                case DateInterval.Year:
                    return culture.Calendar.AddYears(dateValue, count);
                case DateInterval.Quarter:
                    return culture.Calendar.AddMonths(dateValue, count * 3);
                case DateInterval.Month:
                    return culture.Calendar.AddMonths(dateValue, count);
                case DateInterval.DayOfYear:
                case DateInterval.Day:
                case DateInterval.Weekday:
                    return dateValue.AddDays(number);
                case DateInterval.WeekOfYear:
                    return dateValue.AddDays(number * 7.0);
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
            return DateAdd(GetDateInterval(interval), number, Utils.Conversions.ToDate(dateValue, culture), culture);
        }

        /// <summary>
        /// Year, quarter and month count calendar boundaries crossed, so 31 December to 1 January
        /// is one year. The time-based intervals truncate the elapsed span toward zero.
        /// </summary>
        public static long DateDiff(DateInterval Interval, DateTime Date1, DateTime Date2, CultureInfo culture, FirstDayOfWeek DayOfWeek = FirstDayOfWeek.Sunday, FirstWeekOfYear WeekOfYear = FirstWeekOfYear.Jan1)
        {
            TimeSpan timeSpan = Date2.Subtract(Date1);
            switch (Interval)
            {
                case DateInterval.Year:
                {
                    Calendar calendar = culture.Calendar;
                    return checked(calendar.GetYear(Date2) - calendar.GetYear(Date1));
                }
                case DateInterval.Quarter:
                {
                    Calendar calendar = culture.Calendar;
                    // For example, November 2020 (quarter index 3) to February 2021 (index 0)
                    // gives 1 × 4 + 0 − 3 = 1.
                    return checked((calendar.GetYear(Date2) - calendar.GetYear(Date1)) * 4 + (calendar.GetMonth(Date2) - 1) / 3 - (calendar.GetMonth(Date1) - 1) / 3);
                }
                case DateInterval.Month:
                {
                    Calendar calendar = culture.Calendar;
                    return checked((calendar.GetYear(Date2) - calendar.GetYear(Date1)) * 12 + calendar.GetMonth(Date2) - calendar.GetMonth(Date1));
                }
                case DateInterval.DayOfYear:
                case DateInterval.Day:
                    return (long)Math.Round(Conversion.Fix(timeSpan.TotalDays));
                case DateInterval.WeekOfYear:
                {
                    // Moving each date back by its 1-to-7 weekday number puts both on the day
                    // before their week's start. The day difference is then a count of whole
                    // weeks, apart from any time of day.
                    Date1 = Date1.AddDays(-GetDayOfWeek(Date1, DayOfWeek, culture));
                    Date2 = Date2.AddDays(-GetDayOfWeek(Date2, DayOfWeek, culture));
                    long num = (long)Math.Round(Conversion.Fix(Date2.Subtract(Date1).TotalDays));
                    return num / 7;
                }
                case DateInterval.Weekday:
                {
                    // Weekday here counts elapsed days divided by 7, with no alignment to a week
                    // start.
                    long num = (long)Math.Round(Conversion.Fix(timeSpan.TotalDays));
                    return num / 7;
                }
                case DateInterval.Hour:
                    return (long)Math.Round(Conversion.Fix(timeSpan.TotalHours));
                case DateInterval.Minute:
                    return (long)Math.Round(Conversion.Fix(timeSpan.TotalMinutes));
                case DateInterval.Second:
                    return (long)Math.Round(Conversion.Fix(timeSpan.TotalSeconds));
                default:
                    throw new ArgumentException();
            }
        }

        public static long DateDiff(string interval, object date1, object date2, CultureInfo culture, FirstDayOfWeek dayOfWeek = FirstDayOfWeek.Sunday, FirstWeekOfYear weekOfYear = FirstWeekOfYear.Jan1)
        {
            return DateDiff(GetDateInterval(interval), Utils.Conversions.ToDate(date1, culture), Utils.Conversions.ToDate(date2, culture), culture, dayOfWeek, weekOfYear);
        }

        public static int DatePart(DateInterval interval, DateTime dateValue, CultureInfo culture, FirstDayOfWeek firstDayOfWeekValue = FirstDayOfWeek.Sunday, FirstWeekOfYear firstWeekOfYearValue = FirstWeekOfYear.Jan1)
        {
            switch (interval)
            {
                case DateInterval.Year:
                    return culture.Calendar.GetYear(dateValue);
                case DateInterval.Quarter:
                    // The quarter comes from DateTime.Month rather than from the culture's
                    // calendar.
                    return checked((dateValue.Month - 1) / 3 + 1);
                case DateInterval.Month:
                    return culture.Calendar.GetMonth(dateValue);
                case DateInterval.DayOfYear:
                    return culture.Calendar.GetDayOfYear(dateValue);
                case DateInterval.Day:
                    return culture.Calendar.GetDayOfMonth(dateValue);
                case DateInterval.WeekOfYear:
                    {
                        DayOfWeek firstDayOfWeek;
                        if (firstDayOfWeekValue == FirstDayOfWeek.System)
                        {
                            firstDayOfWeek = culture.DateTimeFormat.FirstDayOfWeek;
                        }
                        else
                        {
                            firstDayOfWeek = (DayOfWeek)checked(firstDayOfWeekValue - 1);
                        }

                        // FirstDay stays in effect for any FirstWeekOfYear value not listed.
                        CalendarWeekRule weekRule = CalendarWeekRule.FirstDay;
                        switch (firstWeekOfYearValue)
                        {
                            case FirstWeekOfYear.System:
                                weekRule = culture.DateTimeFormat.CalendarWeekRule;
                                break;
                            case FirstWeekOfYear.Jan1:
                                weekRule = CalendarWeekRule.FirstDay;
                                break;
                            case FirstWeekOfYear.FirstFourDays:
                                weekRule = CalendarWeekRule.FirstFourDayWeek;
                                break;
                            case FirstWeekOfYear.FirstFullWeek:
                                weekRule = CalendarWeekRule.FirstFullWeek;
                                break;
                        }

                        return culture.Calendar.GetWeekOfYear(dateValue, weekRule, firstDayOfWeek);
                    }
                case DateInterval.Weekday:
                    return Weekday(dateValue, culture, firstDayOfWeekValue);
                case DateInterval.Hour:
                    return culture.Calendar.GetHour(dateValue);
                case DateInterval.Minute:
                    return culture.Calendar.GetMinute(dateValue);
                case DateInterval.Second:
                    return culture.Calendar.GetSecond(dateValue);
                default:
                    throw new ArgumentException();
            }
        }

        public static int DatePart(string interval, object dateValue, CultureInfo culture, FirstDayOfWeek dayOfWeek = FirstDayOfWeek.Sunday, FirstWeekOfYear weekOfYear = FirstWeekOfYear.Jan1)
        {
            return DatePart(GetDateInterval(interval), Utils.Conversions.ToDate(dateValue, culture), culture, dayOfWeek, weekOfYear);
        }

        /// <summary>
        /// Returns 1 to 7 counted from DayOfWeek. For example, a Monday (0-based 1) with Monday (2)
        /// first gives (1 + 1 − 2 + 7) % 7 + 1 = 1.
        /// </summary>
        public static int Weekday(DateTime DateValue, CultureInfo culture, FirstDayOfWeek DayOfWeek = FirstDayOfWeek.Sunday)
        {
            if (DayOfWeek == FirstDayOfWeek.System)
            {
                DayOfWeek = (FirstDayOfWeek)checked((int)culture.DateTimeFormat.FirstDayOfWeek + 1);
            }
            else if (DayOfWeek < FirstDayOfWeek.Sunday || DayOfWeek > FirstDayOfWeek.Saturday)
            {
                throw new ArgumentException();
            }

            return checked(((int)culture.Calendar.GetDayOfWeek(DateValue) + 1 - (int)DayOfWeek + 7) % 7 + 1);
        }

        public enum DateInterval
        {
            Year = 0,
            Quarter = 1,
            Month = 2,
            DayOfYear = 3,
            Day = 4,
            WeekOfYear = 5,
            Weekday = 6,
            Hour = 7,
            Minute = 8,
            Second = 9,
        }

        public enum FirstDayOfWeek
        {
            System = 0,
            Sunday = 1,
            Monday = 2,
            Tuesday = 3,
            Wednesday = 4,
            Thursday = 5,
            Friday = 6,
            Saturday = 7,
        }

        public enum FirstWeekOfYear
        {
            System = 0,
            Jan1 = 1,
            FirstFourDays = 2,
            FirstFullWeek = 3,
        }
    }

    /// <summary>
    /// A named script value; ToString returns the name for display.
    /// </summary>
    internal abstract class ScriptValueWrapper
    {
        private string _name;
        protected object m_Value;
        
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        public abstract object Value
        {
            [DoNotObfuscate]
            [Obfuscation(Exclude = true)]
            get;
            [DoNotObfuscate]
            [Obfuscation(Exclude = true)]
            set;
        }

        public ScriptValueWrapper(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return Name;
        }

        public virtual string Name
        {
            get
            {
                return _name;
            }
        }
    }

    /// <summary>
    /// Reading throws until the first assignment. With Constant set, only the first assignment
    /// succeeds, so Constant must be set before the value is assigned if the initial value is to be
    /// accepted.
    /// </summary>
    internal class ScriptVariableWrapper : ScriptValueWrapper
    {
        private bool _hasValue;
        private bool _constant;
        
        public ScriptVariableWrapper(string name) : base(name)
        {
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        public override object Value
        {
            [DoNotObfuscate]
            [Obfuscation(Exclude = true)]
            get
            {
                if (!_hasValue)
                    throw new ScriptException(Strings.ScriptEngineVariableNotInitialized, Name);
                return m_Value;
            }
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            set
            {
                if (_constant && _hasValue)
                    throw new ScriptException(Strings.ScriptEngineCannotAssignNewValueToConstant, Name);
                m_Value = value;
                _hasValue = true;
            }
        }

        public bool Constant
        {
            get
            {
                return _constant;
            }
            set
            {
                _constant = value;
            }
        }
    }
    
    /// <summary>
    /// The value is fixed at construction, and every assignment throws.
    /// </summary>
    internal class ScriptConstantWrapper : ScriptValueWrapper
    {
        public ScriptConstantWrapper(string name, object value) : base(name)
        {
            m_Value = value;
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        public override object Value
        {
            [DoNotObfuscate]
            [Obfuscation(Exclude = true)]
            get
            {
                return m_Value;
            }
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            set
            {
                throw new ScriptException(Strings.ScriptEngineCannotAssignNewValueToConstant, Name);
            }
        }
    }

    internal class ProcedureWrapper
    {
        public ProcedureStatement Statement;
        public bool CanReturnValue;
        public object ReturnValue;

        public ProcedureWrapper(ProcedureStatement functionStatement, bool canReturnValue)
        {
            Statement = functionStatement;
            CanReturnValue = canReturnValue;
        }

        /// <summary>
        /// ReturnValue is cleared before the call so a value from an earlier call cannot be
        /// returned. Whatever it holds after Statement.Call is returned only when CanReturnValue is
        /// true; otherwise null is returned.
        /// </summary>
        public object Call(ScriptEngine scriptEngine, ArrayList parameters)
        {
            ReturnValue = null;
            Statement.Call(scriptEngine, parameters);
            if (!CanReturnValue)
                return null;
            return ReturnValue;
        }

        public override string ToString()
        {
            return Statement.Name;
        }
    }


}

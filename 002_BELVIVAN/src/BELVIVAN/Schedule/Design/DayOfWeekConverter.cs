/*
 * Converts between DayOfWeek values and day names for property editing. Text is matched first
 * against the supplied culture's day names and then against the en-US names. Values are written
 * back in the supplied culture's spelling.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace BELVIVAN.Schedule.Design
{
    class DayOfWeekConverter : EnumConverter
    {
        public DayOfWeekConverter()
            : base(typeof(DayOfWeek))
        {
        }

        public static DayOfWeek[] AllWeekDays = { DayOfWeek.Sunday, DayOfWeek.Monday, 
                                        DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday
            };

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                // Trimming and lowering make the match ignore surrounding spaces and case. For
                // example, " Monday " with a de-DE culture misses the German names and then
                // matches the en-US "monday".
                s = s.Trim().ToLower();
                //search for current culture.
                foreach (DayOfWeek weekDay in AllWeekDays)
                {
                    if (culture.DateTimeFormat.GetDayName(weekDay).ToLower() == s)
                    {
                        return weekDay;
                    }
                }

                //search for en-US culture:
                culture = new CultureInfo("en-US");
                foreach (DayOfWeek weekDay in AllWeekDays)
                {
                    if (culture.DateTimeFormat.GetDayName(weekDay).ToLower() == s)
                    {
                        return weekDay;
                    }
                }
            }

            // Non-string input, and text that matches neither culture, falls through to the enum
            // converter. After a failed text search, the enum converter receives the en-US
            // culture, not the caller's.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string) && value is DayOfWeek)
            {
                return culture.DateTimeFormat.GetDayName((DayOfWeek)value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }


}

/*
 * Models one calendar row of seven day slots. The date-based constructor takes the week number
 * from the calendar, walks back to the week's start day and fills the slots in order, using null
 * for positions before the calendar's minimum or after its maximum supported date. Add caps a week
 * at seven slots, and the static helpers pick the first or last non-empty week from an array.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using C1.CalendarView.Extensions;

namespace C1.CalendarView
{
    internal class Week : IWeek
    {
        private List<IDay> _days;
        private int _number;

        public Week(int number)
        {
            _number = number;
            _days = new List<IDay>();
        }

        public Week(DateTime date, CultureInfo culture, Calendar calendar,
            DayOfWeek starts, CalendarWeekRule rule)
        {
            _number = calendar.GetWeekOfYear(date.Date, rule, starts);
            _days = new List<IDay>();

            DateTime firstDay = GetFirstAvailableDayInWeek(date.Date, calendar, starts);
            // When the walk back stops early at the calendar minimum, dayOffset is that day's
            // column and the leading nulls keep later days in their proper columns; e.g. a minimum
            // falling on a Monday with weeks starting Sunday gives offset 1 and one null slot.
            int dayOffset = firstDay.DayOfWeekOffset(starts);
            for (int i = 0; i < dayOffset; i++)
            {
                Add(null);
            }

            // godmode switches on once the calendar's last supported day is added, so the
            // remaining slots get null instead of stepping past the maximum.
            bool godmode = false;
            for (int i = dayOffset; i < 7; i++)
            {
                if (!godmode)
                {
                    Add(new Day(firstDay, calendar));

                    if (firstDay == calendar.MaxSupportedDateTime.Date)
                    { 
                        godmode = true;
                    }
                    else
                    {
                        firstDay = firstDay.AddDays(1);
                    }
                }
                else
                {
                    Add(null);
                }
            }
        }

        public IDay FirstDay
        {
            get
            {
                foreach (IDay day in _days)
                {
                    if (day != null)
                    {
                        return day;
                    }
                }
                return null;
            }
        }

        public IDay LastDay
        {
            get
            {
                // Scans from the first slot and stops at the first null, so the result is the last
                // day of the leading run of filled slots.
                IDay result = null;
                foreach (IDay day in _days)
                {
                    if (day == null)
                    {
                        break;
                    }
                    result = day;
                }
                return result;
            }
        }

        public bool IsEmpty
        {
            // Only a week with no slots at all is empty; a week padded with nulls still counts as
            // non-empty.
            get { return _days.Count == 0; }
        }

        public DateTime[] Days
        {
            get
            {
                return _days
                    .Where(day => day != null)
                    .Select(day => day.Date).ToArray();
            }
        }

        public int Number
        {
            get { return _number; }
        }

        public IDay this[DateTime day]
        {
            get
            {
                return _days
                    .FirstOrDefault(x => x != null && x.Date == day);
            }
        }

        public IDay this[int i]
        {
            get
            {
                // Indices past the stored slots give null, the same value used for padding.
                if (i >= _days.Count)
                {
                    return null;
                }
                return _days[i];
            }
        }

        public static IWeek LastNotEmpty(IWeek[] weeks)
        {
            IWeek result = null;
            foreach (IWeek week in weeks)
            {
                // Stops at the first empty week and returns the one before it, or null when the
                // first week is empty.
                if (week.IsEmpty)
                {
                    break;
                }
                result = week;
            }
            return result;
        }

        public static IWeek FirstNotEmpty(IWeek[] weeks)
        {
            foreach (IWeek week in weeks)
            {
                if (week != null && !week.IsEmpty)
                {
                    return week;
                }
            }
            return null;
        }

        public bool Add(IDay day)
        {
            // Seven slots is the limit; further adds return false and leave the week unchanged.
            if (_days.Count == 7)
            {
                return false;
            }

            _days.Add(day);
            return true;
        }

        private DateTime GetFirstAvailableDayInWeek(DateTime day,
            Calendar calendar, DayOfWeek starts)
        {
            // Stopping at the calendar minimum keeps AddDays(-1) from being asked for a day before
            // it.
            while (day.DayOfWeek != starts)
            {
                if (day == calendar.MinSupportedDateTime)
                {
                    break;
                }
                day = day.AddDays(-1);
            }
            return day;
        }
    }
}

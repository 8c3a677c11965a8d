using System;
using System.Windows;
using BELVIVAN.Core;
using System.Windows.Controls;
using System.Globalization;
using System.Linq;

namespace BELVIVAN.Calendar
{
	partial class C1Calendar
	{
        #region nested types

        /// <summary>
        /// Represents a slot on <see cref="C1Calendar"/>.
        /// </summary>
        public abstract class CalendarSlotInfo
        {
            /// <summary>
            /// Base for hit-test information about one cell of a calendar panel; rows and columns
            /// may be negative for neighbouring pages.
            /// </summary>
            internal CalendarSlotInfo(C1Calendar calendar)
            {
                Calendar = calendar;
            }

            internal C1Calendar Calendar { get; private set; }
            internal int Row { get; set; }
            internal int Column { get; set; }

            internal virtual bool IsEnabled
            {
                get
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Represents a day of week slot on <see cref="C1Calendar"/>.
        /// </summary>
        public class CalendarDayOfWeekSlotInfo : CalendarMonthSlotInfo
        {
            internal CalendarDayOfWeekSlotInfo(C1Calendar calendar)
                : base(calendar)
            {
            }

            /// <summary>
            /// Gets the <see cref="DayOfWeek"/> value.
            /// </summary>
            public DayOfWeek DayOfWeek { get; set; }

            /// <summary>
            /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="CalendarDayOfWeekSlotInfo"/>.
            /// </summary>
            /// <param name="obj">The object to compare with the current object.</param>
            /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
            public override bool Equals(object obj)
            {
                CalendarDayOfWeekSlotInfo slotInfo = obj as CalendarDayOfWeekSlotInfo;
                return base.Equals(obj) && slotInfo != null && slotInfo.DayOfWeek == DayOfWeek;
            }

            /// <summary>
            /// Serves as a hash function for a particular type.
            /// </summary>
            /// <returns>A hash code for the current <see cref="CalendarDayOfWeekSlotInfo"/>.</returns>
            public override int GetHashCode()
            {
                return base.GetHashCode() ^ DayOfWeek.GetHashCode();
            }
        }

        /// <summary>
        /// Represents a day slot on <see cref="C1Calendar"/>.
        /// </summary>
        public class CalendarDaySlotInfo : CalendarSlotInfo
        {
            /// <summary>
            /// Cleared when the owning calendar hides the previous or next month's days.
            /// </summary>
            internal bool _showAdjacent = true;

            internal CalendarDaySlotInfo(C1Calendar calendar)
                : base(calendar)
            {
            }

            /// <summary>
            /// Gets the Date.
            /// </summary>
            public DateTime Date { get; internal set; }
            /// <summary>
            /// Gets whether the day is adjacent to the displayed Month or not.
            /// </summary>
            public bool IsAdjacent { get; internal set; }
            /// <summary>
            /// Gets whether the day is selected.
            /// </summary>
            public bool IsSelected
            {
                get
                {
                    if (Calendar.ActualSelectedDates == null)
                    {
                        return false;
                    }

                    return Calendar.ActualSelectedDates.Contains(Date);
                }
            }

            /// <summary>
            /// Gets a value indicating whether the date is in today.
            /// </summary>
            public bool IsToday
            {
                get
                {
                    return Date == DateTime.Today;
                }
            }

            /// <summary>
            /// Within a multi-month calendar the container's range is used instead of this month's
            /// own.
            /// </summary>
            internal override bool IsEnabled
            {
                get
                {
                    if (Calendar.MultiMonthCalendar != null)
                    {
                        return Date >= Calendar.MultiMonthCalendar.ActualMinDate && Date <= Calendar.MultiMonthCalendar.ActualMaxDate;
                    }

                    return Date >= Calendar.ActualMinDate && Date <= Calendar.ActualMaxDate;
                }
            }

            /// <summary>
            /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="CalendarDaySlotInfo"/>.
            /// </summary>
            /// <param name="obj">The object to compare with the current object.</param>
            /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
            public override bool Equals(object obj)
            {
                CalendarDaySlotInfo slotInfo = obj as CalendarDaySlotInfo;
                // Equality includes IsAdjacent, so the same date on two pages counts as two slots.
                return slotInfo != null && slotInfo.Date == Date && slotInfo.IsAdjacent == IsAdjacent;
            }

            /// <summary>
            /// Serves as a hash function for a particular type.
            /// </summary>
            /// <returns>A hash code for the current <see cref="CalendarDaySlotInfo"/>.</returns>
            public override int GetHashCode()
            {
                return Date.GetHashCode() ^ IsAdjacent.GetHashCode();
            }
        }

        /// <summary>
        /// Represents a month slot.
        /// </summary>
        public class CalendarMonthSlotInfo : CalendarSlotInfo
        {
            internal CalendarMonthSlotInfo(C1Calendar calendar)
                : base(calendar)
            {
            }

            internal int Year { get; set; }
            internal int Month { get; set; }

            internal bool IsHighlighted
            {
                get
                {
                    return Calendar.PreviousDisplayDate.Year == Year &&
                        Calendar.PreviousDisplayDate.Month == Month;
                }
            }

            /// <summary>
            /// A month is enabled when any part of it lies in range; compared by first day.
            /// </summary>
            internal override bool IsEnabled
            {
                get
                {
                    var date = new DateTime(Year, Month, 1);

                    if (Calendar.MultiMonthCalendar != null)
                    {
                        var start = Calendar.MultiMonthCalendar.ActualMinDate.GetFirstDayOfMonth();
                        var end = Calendar.MultiMonthCalendar.ActualMaxDate.GetFirstDayOfMonth();
                        return date >= start && date <= end;
                    }

                    var startDate = Calendar.ActualMinDate.GetFirstDayOfMonth();
                    var endDate = Calendar.ActualMaxDate.GetFirstDayOfMonth();
                    return date >= startDate && date <= endDate;

                }
            }
            /// <summary>
            /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="CalendarMonthSlotInfo"/>.
            /// </summary>
            /// <param name="obj">The object to compare with the current object.</param>
            /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
            public override bool Equals(object obj)
            {
                CalendarMonthSlotInfo slotInfo = obj as CalendarMonthSlotInfo;
                return slotInfo != null && slotInfo.Year == Year && slotInfo.Month == Month;
            }

            /// <summary>
            /// Serves as a hash function for a particular type.
            /// </summary>
            /// <returns>A hash code for the current <see cref="CalendarMonthSlotInfo"/>.</returns>
            public override int GetHashCode()
            {
                return Year.GetHashCode() ^ Month.GetHashCode();
            }
        }

        /// <summary>
        /// Represents a year slot.
        /// </summary>
        public class CalendarYearSlotInfo : CalendarSlotInfo
        {
            internal CalendarYearSlotInfo(C1Calendar calendar)
                : base(calendar)
            {
            }

            internal int Year { get; set; }
            internal bool IsInDecade { get; set; }

            internal bool IsHighlighted
            {
                get
                {
                    return Calendar.PreviousDisplayDate.Year == Year;
                }
            }

            internal override bool IsEnabled
            {
                get
                {
                    if (Calendar.MultiMonthCalendar != null)
                    {
                        if (Year >= Calendar.MultiMonthCalendar.ActualMinDate.Year)
                        {
                            return Year <= Calendar.MultiMonthCalendar.ActualMaxDate.Year;
                        }

                        return false;
                    }

                    if (Year >= Calendar.ActualMinDate.Year)
                    {
                        return Year <= Calendar.ActualMaxDate.Year;
                    }

                    return false;
                }
            }

            /// <summary>
            /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="CalendarYearSlotInfo"/>.
            /// </summary>
            /// <param name="obj">The object to compare with the current object.</param>
            /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
            public override bool Equals(object obj)
            {
                CalendarYearSlotInfo slotInfo = obj as CalendarYearSlotInfo;
                // Year slots are equal only if they agree on membership in the decade.
                return slotInfo != null && slotInfo.Year == Year && slotInfo.IsInDecade == IsInDecade;
            }

            /// <summary>
            /// Serves as a hash function for a particular type.
            /// </summary>
            /// <returns>A hash code for the current <see cref="CalendarYearSlotInfo"/>.</returns>
            public override int GetHashCode()
            {
                return Year.GetHashCode() ^ IsInDecade.GetHashCode();
            }
        }

        /// <summary>
        /// Represents a header slot.
        /// </summary>
        public class CalendarHeaderSlotInfo : CalendarSlotInfo
        {
            internal CalendarHeaderSlotInfo(C1Calendar calendar)
                : base(calendar)
            {
            }

            internal DateTime Date { get; set; }

            /// <summary>
            /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="CalendarHeaderSlotInfo"/>.
            /// </summary>
            /// <param name="obj">The object to compare with the current object.</param>
            /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
            public override bool Equals(object obj)
            {
                CalendarHeaderSlotInfo slotInfo = obj as CalendarHeaderSlotInfo;
                return slotInfo != null && slotInfo.Date == Date;
            }

            /// <summary>
            /// Serves as a hash function for a particular type.
            /// </summary>
            /// <returns>A hash code for the current <see cref="CalendarHeaderSlotInfo"/>.</returns>
            public override int GetHashCode()
            {
                return Date.GetHashCode();
            }
        }
        #endregion
    }
}

using System;
using System.Linq;
using C1.WinUI.Core;

namespace C1.WinUI.Calendar
{
    public partial class C1Calendar
    {
        /// <summary>
        /// Representation of calendar slot.
        /// </summary>
        public abstract class CalendarSlotInfo
        {
            /// <summary>
            /// Slots keep a reference to their calendar so that state such as IsEnabled and
            /// IsSelected is always read from the live bounds and selection.
            /// </summary>
            internal CalendarSlotInfo(C1Calendar calendar)
            {
                Calendar = calendar;
            }

            internal C1Calendar Calendar
            {
                get;
                private set;
            }

            internal int Row
            {
                get;
                set;
            }

            internal int Column
            {
                get;
                set;
            }

            internal virtual bool IsEnabled => true;
        }

        /// <summary>
        /// Representation of day of week slot.
        /// </summary>
        public class CalendarDayOfWeekSlotInfo : CalendarMonthSlotInfo
        {
            internal CalendarDayOfWeekSlotInfo(C1Calendar calendar) : base(calendar)
            {
            }

            /// <summary>
            /// Gets or sets a <see cref="DayOfWeek"/> that indicates current day of week.
            /// </summary>
            public DayOfWeek DayOfWeek { get; set; }

            /// <summary>
            /// Returns a value that indicates whether the current <see cref="CalendarDayOfWeekSlotInfo"/> is equal to a specified object.
            /// </summary>
            /// <param name="obj">The object to compare with the currect object.</param>
            /// <returns>true if the obj is equal to the current object; otherwise, false.</returns>
            public override bool Equals(object? obj)
            {
                // The base Equals also compares Year and Month, so two slots for the same weekday
                // are equal only within the same displayed month.
                return obj is CalendarDayOfWeekSlotInfo info && base.Equals(obj) && info.DayOfWeek == DayOfWeek;
            }

            /// <summary>
            /// Returns the hash code for the <see cref="CalendarDayOfWeekSlotInfo"/>.
            /// </summary>
            /// <returns>A 32-bit signed integer that is the hash code for the <see cref="CalendarDayOfWeekSlotInfo"/>.</returns>
            public override int GetHashCode()
            {
                return base.GetHashCode() ^ DayOfWeek.GetHashCode();
            }
        }

        /// <summary>
        /// Representation of day slot.
        /// </summary>
        public class CalendarDaySlotInfo : CalendarSlotInfo
        {
            internal bool _showAdjacent = true;

            internal CalendarDaySlotInfo(C1Calendar calendar) : base(calendar)
            {

            }

            /// <summary>
            /// Gets or sets a structure that stores information about its <see cref="Date"/> component with date information of a specific day.
            /// </summary>
            public DateTime Date { get; internal set; }

            /// <summary>
            /// Gets or sets a bool value indicates this measures a calendar slot which holds a date belonging in previous month or next month and displayed adjacently.
            /// </summary>
            public bool IsAdjacent { get; internal set; }

            /// <summary>
            /// Gets a bool value indicates this measures a calendar slot which holds a date is selected.
            /// </summary>
            public bool IsSelected => Calendar.ActualSelectedDates == null ? false : Calendar.ActualSelectedDates.Contains(Date);

            /// <summary>
            /// Gets a bool value indicates this measures a calendar slot is where today is.
            /// </summary>
            public bool IsToday => Date == DateTime.Today;

            /// <summary>
            /// Compares against bounds that have no time part. A Date carrying a time of day on
            /// MaxDate's day would count as out of range.
            /// </summary>
            internal override bool IsEnabled => Date >= Calendar.ActualMinDate && Date <= Calendar.ActualMaxDate;

            /// <summary>
            /// Returns a value that indicates whether the current <see cref="CalendarDaySlotInfo"/> is equal to a specified object.
            /// </summary>
            /// <param name="obj">The object to compare with the currect object.</param>
            /// <returns>true if the obj is equal to the current object; otherwise, false.</returns>
            public override bool Equals(object? obj)
            {
                // Identity is the date plus the adjacent flag, so the same date shown as an
                // adjacent day and as an in-month day counts as two different slots.
                return obj is CalendarDaySlotInfo info && info.Date == Date && info.IsAdjacent == IsAdjacent;
            }

            /// <summary>
            /// Returns the hash code for the <see cref="CalendarDaySlotInfo"/>.
            /// </summary>
            /// <returns>A 32-bit signed integer that is the hash code for the <see cref="CalendarDaySlotInfo"/>.</returns>
            public override int GetHashCode()
            {
                return Date.GetHashCode() ^ IsAdjacent.GetHashCode();
            }
        }

        /// <summary>
        /// Representation of month slot.
        /// </summary>
        public class CalendarMonthSlotInfo : CalendarSlotInfo
        {
            internal CalendarMonthSlotInfo(C1Calendar calendar) : base(calendar)
            {

            }

            internal int Year { get; set; }

            internal int Month { get; set; }

            /// <summary>
            /// Highlights the month of PreviousDisplayDate, the last date shown in Month mode, not
            /// today.
            /// </summary>
            internal bool IsHighlighted => Calendar.PreviousDisplayDate.Year == Year && Calendar.PreviousDisplayDate.Month == Month;

            internal override bool IsEnabled
            {
                get
                {
                    DateTime date = new DateTime(Year, Month, 1);
                    // Month granularity: a month is enabled if any part of it falls within the
                    // bounds.
                    return date >= Calendar.ActualMinDate.GetFirstDayOfMonth() && date <= Calendar.ActualMaxDate.GetFirstDayOfMonth();
                }
            }

            /// <summary>
            /// Returns a value that indicates whether the current <see cref="CalendarMonthSlotInfo"/> is equal to a specified object.
            /// </summary>
            /// <param name="obj">The object to compare with the currect object.</param>
            /// <returns>true if the obj is equal to the current object; otherwise, false.</returns>
            public override bool Equals(object? obj)
            {
                return obj is CalendarMonthSlotInfo info && info.Year == Year && info.Month == Month;
            }

            /// <summary>
            /// Returns the hash code for the <see cref="CalendarMonthSlotInfo"/>.
            /// </summary>
            /// <returns>A 32-bit signed integer that is the hash code for the <see cref="CalendarMonthSlotInfo"/>.</returns>
            public override int GetHashCode()
            {
                return Year.GetHashCode() ^ Month.GetHashCode();
            }
        }

        /// <summary>
        /// Representation of year slot.
        /// </summary>
        public class CalendarYearSlotInfo : CalendarSlotInfo
        {
            internal CalendarYearSlotInfo(C1Calendar calendar) : base(calendar)
            {

            }

            internal int Year { get; set; }

            internal bool IsInDecade { get; set; }

            internal bool IsHighlighted => Calendar.PreviousDisplayDate.Year == Year;

            internal override bool IsEnabled => Year >= Calendar.ActualMinDate.Year && Year <= Calendar.ActualMaxDate.Year;

            /// <summary>
            /// Returns a value that indicates whether the current <see cref="CalendarYearSlotInfo"/> is equal to a specified object.
            /// </summary>
            /// <param name="obj">The object to compare with the currect object.</param>
            /// <returns>true if the obj is equal to the current object; otherwise, false.</returns>
            public override bool Equals(object? obj)
            {
                // IsInDecade is part of identity, because a boundary year can appear both inside
                // and outside a decade page.
                return obj is CalendarYearSlotInfo info && info.Year == Year && info.IsInDecade == IsInDecade;
            }

            /// <summary>
            /// Returns the hash code for the <see cref="CalendarYearSlotInfo"/>.
            /// </summary>
            /// <returns>A 32-bit signed integer that is the hash code for the <see cref="CalendarYearSlotInfo"/>.</returns>
            public override int GetHashCode()
            {
                return Year.GetHashCode() ^ IsInDecade.GetHashCode();
            }
        }

        /// <summary>
        /// Representation of header slot.
        /// </summary>
        public class CalendarHeaderSlotInfo : CalendarSlotInfo
        {
            internal CalendarHeaderSlotInfo(C1Calendar calendar) : base(calendar)
            {

            }

            internal DateTime Date { get; set; }

            /// <summary>
            /// Returns a value that indicates whether the current <see cref="CalendarHeaderSlotInfo"/> is equal to a specified object.
            /// </summary>
            /// <param name="obj">The object to compare with the currect object.</param>
            /// <returns>true if the obj is equal to the current object; otherwise, false.</returns>
            public override bool Equals(object? obj)
            {
                return obj is CalendarHeaderSlotInfo info && info.Date == Date;
            }

            /// <summary>
            /// Returns the hash code for the <see cref="CalendarHeaderSlotInfo"/>.
            /// </summary>
            /// <returns>A 32-bit signed integer that is the hash code for the <see cref="CalendarHeaderSlotInfo"/>.</returns>
            public override int GetHashCode()
            {
                return Date.GetHashCode();
            }
        }
    }
}

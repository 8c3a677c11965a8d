/*
 * Holds a month and day with no year, ordered by month first and then by day, and converts to and
 * from DateTime. Conversion to DateTime uses the current year, or the next leap year when the
 * value is 29 February. Only the (month, day) constructor clamps its input; the two property
 * setters store any value unchanged.
 */
using System;

namespace C1.CalendarView
{
	// DayOfYear struct
	internal struct DayOfYear : IEquatable<DayOfYear>, IComparable<DayOfYear>
	{
		private int _month;
		private int _day;

		#region ctor

		public DayOfYear(int month, int day)
		{
			// Clamps out-of-range input instead of throwing: month 0 becomes 1 and 13 becomes 12.
			// Day is clamped to 1..31 whatever the month, so (2, 31) is kept as given.
			this._month = month < 1 ? 1 : month > 12 ? 12 : month;
			this._day = day < 1 ? 1 : day > 31 ? 31 : day;
		}

		public DayOfYear(DateTime date)
		{
			this._month = date.Month;
			this._day = date.Day;
		}

		#endregion ctor

		#region public Properties

        /// <summary>
        /// Month
        /// </summary>
        public int Month
		{
			get { return this._month; }
			set { this._month = value; }
		}

        /// <summary>
        /// Day of month
        /// </summary>
        public int Day
		{
			get { return this._day; }
			set { this._day = value; }
		}

		#endregion public Properties

		#region Static

		public static DayOfYear Minimum
		{
			get
			{
				return new DayOfYear(1, 1);	//January 1 is min day of year
			}
		}

		public static DayOfYear Maximum
		{
			get
			{
				return new DayOfYear(12, 31); //December 31 is max day
			}
		}
		#endregion Static

		#region IEquatable methods

		public bool Equals(DayOfYear obj)
		{
			return obj.Month == this.Month && obj.Day == this.Day;
		}

		#endregion IEquatable methods

		#region IComparable methods

		public int CompareTo(DayOfYear item)
		{
			// Months decide the order and days only break ties, so (1, 31) sorts before (2, 1).
			int res = (this._month).CompareTo(item.Month);
			if (res != 0)
				return res;
			return (this._day).CompareTo(item.Day);
		}

		#endregion IComparable methods

		#region Converters

		public static explicit operator DateTime(DayOfYear d)
		{
			var year = DateTime.Today.Year;
			// Example: if today falls in 2023, then 29 February moves to 2024. Any other
			// impossible pair, such as (4, 31), still reaches the DateTime constructor and throws
			// there.
			if (!DateTime.IsLeapYear(year) && d.Month == 2 && d.Day == 29)
			{
				do
				{
					year += 1;
				}
				while (!DateTime.IsLeapYear(year));
			}
			return new DateTime(year, d.Month, d.Day);
		}

		public static explicit operator DayOfYear(DateTime d)
		{
			return new DayOfYear(d);
		}

		#endregion Converters
	}
}

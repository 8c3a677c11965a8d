/*
 * Date and time functions named after Visual Basic's DateAdd, DateDiff, DatePart, Weekday,
 * WeekdayName, TimeSerial and TimeValue, each taking an explicit CultureInfo for calendar and
 * first-day-of-week rules. The string overloads look up the interval code in a case-insensitive
 * table and convert values with Conversions.ToDate, then call the typed overloads. FirstDayOfWeek
 * numbers Sunday as 1 so that System (0) can stand for the culture's first day, resolved as that
 * culture's DayOfWeek plus one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.VisualBasic;
using Conversions = C1.Win.C1Document.Utils.Conversions;

namespace C1.Win.FlexReport.ScriptEngine
{
	internal static class VBDateAndTime
	{
		private static readonly Dictionary<string, DateInterval> s_DateIntervals;

		static VBDateAndTime()
		{
			// Lookups ignore case, so "YYYY" and "yyyy" both give Year; "y" is DayOfYear and "n"
			// is Minute. An unknown code makes GetDateInterval throw ArgumentException.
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
		/// Position of dt within a week starting on weekdayFirst, from 1 to 7; adding 8 keeps the
		/// left operand of % positive. Example: a Wednesday (3) in a Monday week (2) gives (3 - 2 +
		/// 8) % 7 + 1 = 3.
		/// </summary>
		private static int GetDayOfWeek(DateTime dt, FirstDayOfWeek weekdayFirst, CultureInfo culture)
		{
			if (weekdayFirst < FirstDayOfWeek.System ||
				weekdayFirst > FirstDayOfWeek.Saturday)
			{
				throw new ArgumentException();
			}

			if (weekdayFirst == FirstDayOfWeek.System)
			{
				weekdayFirst = (FirstDayOfWeek)(((int)culture.DateTimeFormat.FirstDayOfWeek) + 1);
			}

			int ret = (((int)dt.DayOfWeek - (int)weekdayFirst + 8) % 7) + 1;
			return ret;
		}
		
		public static string WeekdayName(int Weekday, CultureInfo culture, bool Abbreviate = false, FirstDayOfWeek FirstDayOfWeekValue = FirstDayOfWeek.System)
		{
			if (Weekday < 1 || Weekday > 7)
			{
				throw new ArgumentException();
			}

			if (FirstDayOfWeekValue < FirstDayOfWeek.System || FirstDayOfWeekValue > FirstDayOfWeek.Saturday)
			{
				throw new ArgumentException();
			}

			DateTimeFormatInfo dateTimeFormat = (DateTimeFormatInfo)culture.GetFormat(typeof(DateTimeFormatInfo));
			if (FirstDayOfWeekValue == FirstDayOfWeek.System)
			{
				FirstDayOfWeekValue = (FirstDayOfWeek)(dateTimeFormat.FirstDayOfWeek + 1);
			}

			string Name;
			if (Abbreviate)
			{
				// Turns the 1-based position back into a DayOfWeek. Weekday 1 with Monday (2)
				// gives (1 + 2 - 2) % 7 = 1, Monday, and Weekday 7 gives 0, Sunday.
				Name = dateTimeFormat.GetAbbreviatedDayName((DayOfWeek)((Weekday + (int)FirstDayOfWeekValue - 2) % 7));
			}
			else
			{
				Name = dateTimeFormat.GetDayName((DayOfWeek)((Weekday + (int)FirstDayOfWeekValue - 2) % 7));
			}
			return Name;
		}
		public static DateTime TimeSerial(int Hour, int Minute, int Second)
		{
			// A negative total is shifted forward by one day, so Hour 0, Minute -30 gives 23:30.
			// Below minus one day the ticks stay negative and the DateTime constructor throws.
			// Totals past one day carry into the next day.
			int nDelta = Hour * 60 * 60 + Minute * 60 + Second;
			if (nDelta < 0)
			{
				nDelta += 24 * 60 * 60;
			}
			return new DateTime(nDelta * TimeSpan.TicksPerSecond);
		}
		public static DateTime TimeValue(string StringTime, CultureInfo culture)
		{
			// Keeps only the time of day by taking the ticks modulo one day.
			return new DateTime(Conversions.ToDate(StringTime, culture).Ticks % TimeSpan.TicksPerDay);
		}
		public enum DateInterval
		{
			Year,    // yyyy
			Quarter, // q
			Month,   // m
			DayOfYear, // y
			Day,    // d
			WeekOfYear, // ww
			Weekday, // w
			Hour,   // h
			Minute, // n
			Second, // s
		}

		public static DateInterval GetDateInterval(string interval)
		{
			DateInterval ret;
			if (!s_DateIntervals.TryGetValue(interval, out ret))
			{
				throw new ArgumentException();
			}
			return ret;
		}

		public enum FirstDayOfWeek
		{
			System,
			Sunday,
			Monday,
			Tuesday,
			Wednesday,
			Thursday,
			Friday,
			Saturday,
		}

		public enum FirstWeekOfYear
		{
			System,
			Jan1,
			FirstFourDays,
			FirstFullWeek,
		}

		public static DateTime DateAdd(DateInterval interval, double number, DateTime dateValue, CultureInfo culture)
		{
			// Math.Round rounds half to even by default, so 2.5 becomes 2. This rounded count
			// serves Year, Quarter and Month, while the other intervals use the fractional number;
			// for example, Day 1.5 adds 36 hours.
			int n = (int)Math.Round(number);

			switch (interval)
			{
				case DateInterval.Year:
					return culture.Calendar.AddYears(dateValue, n);
				case DateInterval.Quarter:
					return culture.Calendar.AddMonths(dateValue, n * 3);
				case DateInterval.Month:
					return culture.Calendar.AddMonths(dateValue, n);
				case DateInterval.DayOfYear:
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
			return DateAdd(GetDateInterval(interval), number, Conversions.ToDate(dateValue, culture), culture);
		}
		public static long DateDiff(DateInterval Interval, DateTime Date1, DateTime Date2, CultureInfo culture,
			FirstDayOfWeek DayOfWeek = FirstDayOfWeek.Sunday, FirstWeekOfYear WeekOfYear = FirstWeekOfYear.Jan1)
		{
			// TS is Date2 minus Date1, so results are negative when Date2 is earlier.
			TimeSpan TS = new TimeSpan(Date2.Subtract(Date1).Ticks);
			long Diff;

			switch (Interval)
			{
				case DateInterval.Year:
					{
						Calendar calendar = culture.Calendar;
						// Year, Quarter and Month count calendar boundaries crossed, not elapsed
						// time: from the last day of one year to the first day of the next, the
						// Year difference is 1.
						Diff = calendar.GetYear(Date2) - calendar.GetYear(Date1);
						break;
					}

				case DateInterval.Quarter:
					{
						Calendar calendar = culture.Calendar;
						// Example: month 3 to month 4 of one year gives 0 * 4 + (4 - 1) / 3 - (3 -
						// 1) / 3 = 1.
						Diff = ((long)calendar.GetYear(Date2) - calendar.GetYear(Date1)) * 4 +
							((long)calendar.GetMonth(Date2) - 1) / 3 - ((long)calendar.GetMonth(Date1) - 1) / 3;
						break;
					}

				case DateInterval.Month:
					{
						Calendar calendar = culture.Calendar;
						Diff = ((long)calendar.GetYear(Date2) - calendar.GetYear(Date1)) * 12 +
							(long)calendar.GetMonth(Date2) - calendar.GetMonth(Date1);
						break;
					}

				case DateInterval.DayOfYear:
				case DateInterval.Day:
					{
						// Fix truncates toward zero, so -1.5 days gives -1 and 1.9 days gives 1;
						// Math.Round only converts the already whole value.
						Diff = (long)Math.Round(Conversion.Fix(TS.TotalDays));
						break;
					}

				case DateInterval.WeekOfYear:
					{
						// Each date moves back by its 1-based position in the week, landing on the
						// day before its week starts, so the difference counts week starts
						// crossed. With Sunday first, a Saturday to the next day gives 7 days and
						// thus 1.
						Date1 = Date1.AddDays(-GetDayOfWeek(Date1, DayOfWeek, culture));
						Date2 = Date2.AddDays(-GetDayOfWeek(Date2, DayOfWeek, culture));
						Diff = (long)Math.Round(Conversion.Fix(Date2.Subtract(Date1).TotalDays)) / 7;
						break;
					}

				case DateInterval.Weekday:
					{
						// Whole days divided by 7 with integer division, so 13 days give 1.
						Diff = (long)Math.Round(Conversion.Fix(TS.TotalDays)) / 7;
						break;
					}

				case DateInterval.Hour:
					{
						Diff = (long)Math.Round(Conversion.Fix(TS.TotalHours));
						break;
					}

				case DateInterval.Minute:
					{
						Diff = (long)Math.Round(Conversion.Fix(TS.TotalMinutes));
						break;
					}

				case DateInterval.Second:
					{
						Diff = (long)Math.Round(Conversion.Fix(TS.TotalSeconds));
						break;
					}

				default:
					{
						throw new ArgumentException();
					}
			}

			return Diff;
		}
		public static long DateDiff(string interval, object date1, object date2, CultureInfo culture,
			FirstDayOfWeek dayOfWeek = FirstDayOfWeek.Sunday, FirstWeekOfYear weekOfYear = FirstWeekOfYear.Jan1)
		{
			return DateDiff(GetDateInterval(interval), Conversions.ToDate(date1, culture), Conversions.ToDate(date2, culture),
				culture, dayOfWeek, weekOfYear);
		}
		public static int DatePart(DateInterval interval, DateTime dateValue, CultureInfo culture,
			FirstDayOfWeek firstDayOfWeekValue = FirstDayOfWeek.Sunday, FirstWeekOfYear firstWeekOfYearValue = FirstWeekOfYear.Jan1)
		{
			int Quarter;
			int n;
			switch (interval)
			{
				case DateInterval.Year:
					n = culture.Calendar.GetYear(dateValue);
					break;

				case DateInterval.Quarter:
					// Months 1 to 3 give 1, months 4 to 6 give 2, and so on.
					Quarter = checked((dateValue.Month - 1) / 3 + 1);
					n = Quarter;
					return n;

				case DateInterval.Month:
					n = culture.Calendar.GetMonth(dateValue);
					return n;

				case DateInterval.DayOfYear:
					n = culture.Calendar.GetDayOfYear(dateValue);
					return n;

				case DateInterval.Day:
					n = culture.Calendar.GetDayOfMonth(dateValue);
					return n;

				case DateInterval.WeekOfYear:
					DayOfWeek DayOfWeekValue;
					if (firstDayOfWeekValue == FirstDayOfWeek.System)
					{
						DayOfWeekValue = culture.DateTimeFormat.FirstDayOfWeek;
					}
					else
					{
						// Shifts the 1-based FirstDayOfWeek to DayOfWeek numbering, where Sunday
						// is 0.
						DayOfWeekValue = (DayOfWeek)(firstDayOfWeekValue - 1);
					}
					// Jan1 maps to CalendarWeekRule.FirstDay, which is also the starting value.
					CalendarWeekRule weekOfYear = CalendarWeekRule.FirstDay;
					switch (firstWeekOfYearValue)
					{
						case FirstWeekOfYear.System:
							weekOfYear = culture.DateTimeFormat.CalendarWeekRule;
							break;
						case FirstWeekOfYear.Jan1:
							weekOfYear = CalendarWeekRule.FirstDay;
							break;
						case FirstWeekOfYear.FirstFourDays:
							weekOfYear = CalendarWeekRule.FirstFourDayWeek;
							break;
						case FirstWeekOfYear.FirstFullWeek:
							weekOfYear = CalendarWeekRule.FirstFullWeek;
							break;
					}

					n = culture.Calendar.GetWeekOfYear(dateValue, weekOfYear, DayOfWeekValue);

					return n;

				case DateInterval.Weekday:
					n = Weekday(dateValue, culture, firstDayOfWeekValue);
					return n;

				case DateInterval.Hour:
					n = culture.Calendar.GetHour(dateValue);
					return n;

				case DateInterval.Minute:
					n = culture.Calendar.GetMinute(dateValue);
					return n;

				case DateInterval.Second:
					n = culture.Calendar.GetSecond(dateValue);
					return n;

				default:
					throw new ArgumentException();
			}
			// Only the Year case reaches here.
			return n;
		}
		public static int DatePart(string interval, object dateValue, CultureInfo culture,
			FirstDayOfWeek dayOfWeek = FirstDayOfWeek.Sunday, FirstWeekOfYear weekOfYear = FirstWeekOfYear.Jan1)
		{
			return DatePart(GetDateInterval(interval), Conversions.ToDate(dateValue, culture), culture, dayOfWeek, weekOfYear);
		}
		/// <summary>
		/// Returns 1..7 counted from DayOfWeek. System is resolved from culture, not from the
		/// current thread culture.
		/// </summary>
		public static int Weekday(DateTime DateValue, CultureInfo culture, FirstDayOfWeek DayOfWeek = FirstDayOfWeek.Sunday)
		{
			// System (0) skips the range check, which rejects every other value outside 1 to 7.
			if (DayOfWeek == FirstDayOfWeek.System)
			{
				DayOfWeek = (FirstDayOfWeek)(((int)culture.DateTimeFormat.FirstDayOfWeek) + 1);
			}
			else if ((int)DayOfWeek < 1 || (int)DayOfWeek > 7)
			{
				throw new ArgumentException();
			}

			// Example, with the calendar numbering Sunday as 0: a Sunday in a Monday week (2)
			// gives (0 + 1 - 2 + 7) % 7 + 1 = 7, and in a Sunday week it gives 1.
			int wd = (((int)culture.Calendar.GetDayOfWeek(DateValue) + 1 - (int)DayOfWeek + 7) % 7) + 1;
			return wd;
		}
	}
}

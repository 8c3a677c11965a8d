using System;
using System.Reflection;
using System.Globalization;
using System.Linq;

namespace C1.Globalization
{
	internal static class DateTimeFormatInfoExtension
	{
		internal static string[] GetAbbreviatedEnglishEraNames(this DateTimeFormatInfo fi, int count)
		{
			// Read through reflection from a non-public property; if it is absent, fixed letters
			// are used for the first four eras and "?" for the rest.
			PropertyInfo p = fi.GetType().GetProperty("AbbreviatedEnglishEraNames", BindingFlags.NonPublic | BindingFlags.Instance);
			if (p != null)
				return (string[])p.GetValue(fi, null);
			// "?" entries match the placeholder test in ReadSystemEras and are therefore copied
			// over an era's placeholder symbol.
			var ret = Enumerable.Repeat("?", count).ToArray();
			if (count > 0) ret[0] = "M";
			if (count > 1) ret[1] = "T";
			if (count > 2) ret[2] = "S";
			if (count > 3) ret[3] = "H";
			return ret;
		}
	}

    /// <summary>
    /// Class JapaneseCalendarEx.
    /// </summary>
    public class JapaneseCalendarEx : CalendarEx
    {
		/// <summary>
		/// Created lazily without locking, so two threads that both see null on first use can each
		/// build an instance.
		/// </summary>
		private static JapaneseCalendarEx _defaultInstance;
		private Calendar _prototypeCalendar;
		/// <summary>
		/// Not referenced; the two-digit year maximum comes from the Gregorian prototype.
		/// </summary>
		private const int DEFAULT_TWO_DIGIT_YEAR_MAX = 99;

		/// <summary>
		/// Default instance of JapaneseCalendarEx.
		/// </summary>
		public static JapaneseCalendarEx DefaultInstance
		{
			get
			{
				if (_defaultInstance == null)
				{
					_defaultInstance = new JapaneseCalendarEx();
				}

				return _defaultInstance;
			}
		}

		internal JapaneseCalendarEx()
		{
			// Date arithmetic is delegated to a Gregorian calendar; only year numbering depends on
			// eras.
			_prototypeCalendar = new GregorianCalendar();
			// Built-in eras are added before system names are read, because ReadSystemEras looks
			// up each system era by number here.
			foreach (var era in GlobalErasInfo)
			{
				this.AddEraInfo(era);
			}

			ReadSystemEras();
		}

		internal override EraInfo[] DefaultErasInfo
		{
			get { return GlobalErasInfo; }
		}

		#region Properties
		
		/// <summary>
		/// Gets the prototype (GregorianCalendar) for this calendar.
		/// </summary>
		public Calendar PrototypeCalendar
		{
			get { return _prototypeCalendar; }
		}

		/// <summary>
		/// Gets or sets the last year of a 100-year range that can be represented by a 2-digit year.
		/// </summary>
		/// <returns>The last year of a 100-year range that can be represented by a 2-digit year.</returns>
		public override int TwoDigitYearMax
		{
			get
			{
				// The default two-digit year maximum comes from GregorianCalendar, not from eras.
				return this.PrototypeCalendar.TwoDigitYearMax;
			}

			set
			{
				this.PrototypeCalendar.TwoDigitYearMax = value;
			}
		}

		/// <summary>
		/// Calendar algorithm type.
		/// </summary>
		public override CalendarAlgorithmType AlgorithmType
		{
			get { return CalendarAlgorithmType.SolarCalendar; }
		}

		internal virtual int ID
		{
			get { return 3; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds an integer number of months to a DateTime object.
		/// </summary>
		/// <param name="time">DateTime object to add months to.</param>
		/// <param name="months">Months count to add.</param>
		/// <returns>Result DateTime object.</returns>
		public override DateTime AddMonths(DateTime time, int months)
		{
			return this.PrototypeCalendar.AddMonths(time, months);
		}

		/// <summary>
		/// Adds a specified number of years to a DateTime object.
		/// </summary>
		/// <param name="time">DateTime object to add years to.</param>
		/// <param name="years">Year count to add.</param>
		/// <returns>Result DateTime object.</returns>
		public override DateTime AddYears(DateTime time, int years)
		{
			return this.PrototypeCalendar.AddYears(time, years);
		}

		/// <summary>
		/// Gets the day of the month in the specified DateTime object.
		/// </summary>
		/// <param name="time">Object to get indexes from.</param>
		/// <returns>Day of month, from 1 to 31.</returns>
		public override int GetDayOfMonth(DateTime time)
		{
			return this.PrototypeCalendar.GetDayOfMonth(time);
		}

		/// <summary>
		/// Returns a day of the week based on the specified DateTime object.
		/// </summary>
		/// <param name="time">DateTime object.</param>
		/// <returns>Result day of week.</returns>
		public override DayOfWeek GetDayOfWeek(DateTime time)
		{
			return this.PrototypeCalendar.GetDayOfWeek(time);
		}

		/// <summary>
		/// Gets a Japanese year day index according to specified DateTime.
		/// </summary>
		/// <param name="time">DateTime object.</param>
		/// <returns>Index, from 1 to 366.</returns>
		public override int GetDayOfYear(DateTime time)
		{
			return this.PrototypeCalendar.GetDayOfYear(time);
		}

		/// <summary>
		/// Calculates number of days in a specified month of a Japanese year.
		/// </summary>
		/// <param name="year">Year number.</param>
		/// <param name="month">Month number</param>
		/// <param name="era">Era number.</param>
		/// <returns>Number of days in month.</returns>
		public override int GetDaysInMonth(int year, int month, int era)
		{
			// The era year is turned into a Gregorian year first; an unknown era or out-of-range
			// year throws.
			return this.PrototypeCalendar.GetDaysInMonth(this.GetGregorianYear(year, era), month);
		}

		/// <summary>
		/// Calculates number of days in year.
		/// </summary>
		/// <param name="year">Year number.</param>
		/// <param name="era">Era number.</param>
		/// <returns>Number of days in year.</returns>
		public override int GetDaysInYear(int year, int era)
		{
			return this.PrototypeCalendar.GetDaysInYear(this.GetGregorianYear(year, era));
		}

		/// <summary>
		/// Gets an ERA for the given DateTime object.
		/// </summary>
		/// <param name="dateTime">Object to get indexes from.</param>
		/// <returns>ERA number. If there is no such era, returns -1.</returns>
		public override int GetEra(DateTime dateTime)
		{
			EraInfo eraInfo = this.GetEraInfo(dateTime);
			if (eraInfo != null)
			{
				return eraInfo.Era;
			}

			// -1 means the date lies outside every defined era.
			return -1;
		}

		/// <summary>
		/// Gets a leap year month number.
		/// </summary>
		/// <param name="year">Year number.</param>
		/// <param name="era">Era number</param>
		/// <returns>Leap month number, or 0 if the year has no leap month.</returns>
		public override int GetLeapMonth(int year, int era)
		{
			return this.PrototypeCalendar.GetLeapMonth(this.GetGregorianYear(year, era));
		}

		/// <summary>
		/// Gets a Japanese month of the year in Gregorian calendar.
		/// </summary>
		/// <param name="time">DateTime. This object will determine how to convert to Japanese month.</param>
		/// <returns>Month number, from 1 to 12.</returns>
		public override int GetMonth(DateTime time)
		{
			return this.PrototypeCalendar.GetMonth(time);
		}

		/// <summary>
		/// Calculates number of months in year.
		/// </summary>
		/// <param name="year">Year number.</param>
		/// <param name="era">Era number</param>
		/// <returns>Number of months in year. Usually it is 12, but there may be some differences.</returns>
		public override int GetMonthsInYear(int year, int era)
		{
			return this.PrototypeCalendar.GetMonthsInYear(this.GetGregorianYear(year, era));
		}

		/// <summary>
		/// Calculates the week of the year in which given DateTime object is included.
		/// </summary>
		/// <param name="time">DateTime object that points to certain week.</param>
		/// <param name="rule"><see cref="CalendarWeekRule"/> Week rule.</param>
		/// <param name="firstDayOfWeek">DayOfWeek. First day of week.</param>
		/// <returns>Int32. Number of the week.</returns>
		public override int GetWeekOfYear(DateTime time, CalendarWeekRule rule, DayOfWeek firstDayOfWeek)
		{
			return this.PrototypeCalendar.GetWeekOfYear(time, rule, firstDayOfWeek);
		}

		/// <summary>
		/// Gets a Japanese year of specified DateTime object. This function calculates year that is
		/// referred to Eras.
		/// </summary>
		/// <param name="dateTime">DateTime object that points to period of time.</param>
		/// <returns>Year of the date.</returns>
		public override int GetYear(DateTime dateTime)
		{
			EraInfo eraInfo = this.GetEraInfo(dateTime);
			if (eraInfo != null)
			{
				if (eraInfo.Era != 0)
				{
					// Counted from the Gregorian start year, so an era's first calendar year is
					// year 1 however late it starts.
					return dateTime.Year - eraInfo.StartTime.Year + 1;
				}
			}

			// Era 0 entries and dates outside all eras both give -1.
			return -1;
		}

		/// <summary>
		/// Calculates whether the specified date and ERA in this calendar is leap day.
		/// </summary>
		/// <param name="year">Year number.</param>
		/// <param name="month">Month number.</param>
		/// <param name="day">Day number.</param>
		/// <param name="era">Era number.</param>
		/// <returns>True, if entered date and time are leap day.</returns>
		public override bool IsLeapDay(int year, int month, int day, int era)
		{
			return this.PrototypeCalendar.IsLeapDay(this.GetGregorianYear(year, era), month, day);
		}

		/// <summary>
		/// Calculates whether the given month in the given year in this calendar and ERA is leap month.
		/// </summary>
		/// <param name="year">Year number.</param>
		/// <param name="month">Month number.</param>
		/// <param name="era">Era number</param>
		/// <returns>True, if entered month is leap month.</returns>
		public override bool IsLeapMonth(int year, int month, int era)
		{
			return this.PrototypeCalendar.IsLeapMonth(this.GetGregorianYear(year, era), month);
		}

		/// <summary>
		/// Calculates whether the given year in this calendar and ERA is leap year.
		/// </summary>
		/// <param name="year">Year number.</param>
		/// <param name="era">Era number.</param>
		/// <returns>True, if entered year is a leap year.</returns>
		public override bool IsLeapYear(int year, int era)
		{
			return this.PrototypeCalendar.IsLeapYear(this.GetGregorianYear(year, era));
		}

		/// <summary>
		/// Returns a DateTime object point to year, month, day, hour, minute, second, millisecond, and era.
		/// </summary>
		/// <param name="year">Year in era, from 1 to the number of years in the era.</param>
		/// <param name="month">Month, from 1 to 12.</param>
		/// <param name="day">Day, from 1 to the number of days in the month.</param>
		/// <param name="hour">Hour, from 0 to 23.</param>
		/// <param name="minute">Minute, from 0 to 59.</param>
		/// <param name="second">Second, from 0 to 59.</param>
		/// <param name="millisecond">Millisecond, from 0 to 999.</param>
		/// <param name="era">Japanese era number.</param>
		/// <returns>Result DateTime object.</returns>
		public override DateTime ToDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, int era)
		{
			return this.PrototypeCalendar.ToDateTime(this.GetGregorianYear(year, era), month, day, hour, minute, second, millisecond);
		}

		/// <summary>
		/// Adds custom Japanese ERA information
		/// </summary>
		/// <param name="era">Era number</param>
		/// <param name="startTime">The start time for era period</param>
		/// <param name="endTime">The end time for era period</param>
		/// <param name="eraName">Japanese name for era</param>
		/// <param name="abbreviatedEraName">Japanese abbreviated name for era</param>
		/// <param name="englishEraName">English name for era</param>
		/// <param name="symbolEraName">One letter era name symbol</param>
		public void AddJapaneseEra(int era, DateTime startTime, DateTime endTime, string eraName, string abbreviatedEraName, string englishEraName, string symbolEraName)
		{
			EraInfo eraInfo = new EraInfo(era, startTime, endTime, eraName, abbreviatedEraName, englishEraName, symbolEraName);
			// No non-negative check here, unlike JapaneseEraHelper.AddJapaneseEra.
			this.AddEraInfo(eraInfo);
		}

		private void ReadSystemEras()
		{
			JapaneseCalendar jc = new JapaneseCalendar();
			CultureInfo jpCI = new CultureInfo("ja-JP") { DateTimeFormat = { Calendar = jc } };
			DateTimeFormatInfo jpFormatInfo = jpCI.DateTimeFormat;
			// Sorted so that index i lines up with the abbreviated English names, which come back
			// in era order.
			int[] eraIDs = jc.Eras.OrderBy(x => x).ToArray();
			string[] symbols = jpFormatInfo.GetAbbreviatedEnglishEraNames(eraIDs.Length);
			string[] shorts = eraIDs.Select(x => jpFormatInfo.GetAbbreviatedEraName(x)).ToArray();
			string[] longs = eraIDs.Select(x => jpFormatInfo.GetEraName(x)).ToArray();
			for (int i = 0; i < eraIDs.Length; i++)
			{
				int eraId = eraIDs[i];
				// First throws if the system reports an era number not in the list.
				var eraInfo = ErasInfo.First(x => x.Era == eraId);
				// Only placeholder names are replaced; names given in the built-in table stay as
				// they are.
				if (eraInfo.EraName == "??")
				{
					eraInfo.EraName = longs[i];
				}
				if (eraInfo.SymbolEraName == "?")
				{
					eraInfo.SymbolEraName = symbols[i];
				}
				if (eraInfo.AbbreviatedEraName == "?")
				{
					eraInfo.AbbreviatedEraName = shorts[i];
				}
			}
		}

	    /// <summary>
	    /// Global information about ERAs.
	    /// </summary>
	    internal static readonly EraInfo[] GlobalErasInfo = new[]
		{
				new EraInfo(1, new DateTime(1868, 9, 8),   new DateTime(1912,  7, 30).AddTicks(-1), "明治", "明", "Meiji", "M"),
				new EraInfo(2, new DateTime(1912, 7, 30),  new DateTime(1926, 12, 25).AddTicks(-1), "大正", "大", "Taisho", "T"),
				new EraInfo(3, new DateTime(1926, 12, 25), new DateTime(1989,  1,  8).AddTicks(-1), "昭和", "昭", "Showa", "S"),
				new EraInfo(4, new DateTime(1989,  1,  8), new DateTime(2019,  5,  1).AddTicks(-1), "平成", "平", "Heisei", "H"),
				new EraInfo(5, new DateTime(2019,  5,  1), new DateTime(2088,  1,  1).AddTicks(-1), "令和", "令", "Reiwa", "R")
		};
		#endregion
	}
}

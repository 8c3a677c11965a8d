/*
 * Wraps a System.Globalization.Calendar and a private clone of a CultureInfo so that callers can
 * work in calendar terms: reading a date's era, year, month and day, finding month bounds, getting
 * month and era names, and moving a date to another year or era. Most methods clamp dates outside
 * the calendar's supported range to MinSupportedDateTime or MaxSupportedDateTime instead of
 * throwing. Era features work only for JapaneseCalendar or JapaneseCalendarEx, and the era list
 * always comes from JapaneseCalendarEx.DefaultInstance. Date holds one date's components under a
 * given calendar, and AltName carries the long, short and symbol forms of a name plus optional
 * caller-formatted text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using C1.Win.Calendar.Localization;
using System.Linq;
using System.Windows.Forms;
using C1.CalendarView.Extensions;
using C1.Globalization;

namespace C1.CalendarView {
	/// <summary>
	/// Because this is a struct, SetFormattedName changes only the copy it is called on, so callers
	/// must call it on the stored variable or array element, not on a temporary.
	/// </summary>
	internal struct AltName {
		private string _name;
		private string _shortName;
		private string _symbol;
		private string _formattedName;
		public AltName(string name, string shortName, string symbol) {
			_name = name;
			_shortName = shortName;
			_symbol = symbol;
			// The formatted name stays empty until SetFormattedName is called.
			_formattedName = "";
		}
		public string Name {
			get {
				return _name;
			}
		}
		public string ShortName {
			get {
				return _shortName;
			}
		}
		public string Symbol {
			get {
				return _symbol;
			}
		}
		public string FormattedName {
			get {
				return _formattedName;
			}
		}
		public void SetFormattedName(string name) {
			_formattedName = name;
		}
	}
	/// <summary>
	/// The components follow the supplied calendar, so a Japanese calendar yields the era year
	/// rather than the Gregorian year.
	/// </summary>
	internal class Date {
		private int _year;
		private int _month;
		private int _day;
		private int _era;

		public Date(DateTime date, Calendar calendar) {
			_year = calendar.GetYear(date);
			_month = calendar.GetMonth(date);
			_day = calendar.GetDayOfMonth(date);
			_era = calendar.GetEra(date);
		}
		/// <summary>
		/// A date counts as parsed only when year, month and day are all positive.
		/// </summary>
		public bool IsValid {
			get {
				return _year > 0 && _month > 0 && _day > 0;
			}
		}
		public int Year {
			get {
				return _year;
			}
		}
		public int Month {
			get {
				return _month;
			}
		}
		public int Day {
			get {
				return _day;
			}
		}
		public int Era {
			get {
				return _era;
			}
		}
	}

	internal class DateHelper {
		#region Fields
		private Calendar _calendar;

		private CultureInfo _culture;

		private CultureInfo _originalCulture;
		#endregion
		#region Constructors
		/// <summary>
		/// Culture is set before Calendar so that the Calendar setter can push the calendar into
		/// the cloned culture's DateTimeFormat.
		/// </summary>
		public DateHelper(CultureInfo culture, Calendar calendar) {
			Culture = culture;
			Calendar = calendar;
		}
		#endregion
		#region Properties
		public delegate string ChooseFormattedName(AltName name);

		public AltName UnknownEraName {
			get {
				return new AltName("UnknownEra", "Non", "-");
			}
		}

		public CultureInfo Culture {
			get {
				return _culture;
			}
			internal set {
				// A null value is ignored, and so is the culture that was already cloned, which
				// avoids making a fresh clone on every assignment of the same instance.
				if ((_culture != value) && (_originalCulture != value) && (value != null)) {
					// Working on a clone keeps the caller's CultureInfo unchanged when the
					// Calendar setter rewrites DateTimeFormat.Calendar.
					_culture = (CultureInfo)value.Clone();
					_originalCulture = value;
				}
			}
		}

		public Calendar Calendar {
			get {
				return _calendar;
			}
			internal set {
				if (_calendar != value) {
					_calendar = value;
					if (Culture != null) {
						DateTimeFormatInfo info = Culture.DateTimeFormat;
						// For JapaneseCalendarEx the culture's format is given a plain
						// JapaneseCalendar, and only when it does not already hold one.
						if (_calendar is C1.Globalization.JapaneseCalendarEx) {
							if (!(info.Calendar is JapaneseCalendar)) {
								info.Calendar = new JapaneseCalendar();
							}
						} else if (info.Calendar != _calendar) {
							info.Calendar = _calendar;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null for calendars without era support.
		/// </summary>
		internal EraInfo[] ErasInfo {
			get {
				if (!IsEraSupported) {
					return null;
				}
				return JapaneseCalendarEx.DefaultInstance.ErasInfo;
			}
		}

		private bool IsEraSupported {
			get {
				return IsEraSupportedCalendar(_calendar);
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns false when either date is outside the supported range. Otherwise the two dates
		/// must match in era, year and month.
		/// </summary>
		public bool IsInMonth(DateTime month, DateTime date) {
			if (month < _calendar.MinSupportedDateTime || month > _calendar.MaxSupportedDateTime ||
				date < _calendar.MinSupportedDateTime || date > _calendar.MaxSupportedDateTime) {
				return false;
			}
			return GetEra(month) == GetEra(date) && GetYear(month) == GetYear(date) && GetMonth(month) == GetMonth(date);
		}
		/// <summary>
		/// Returns null when eras are unsupported or the list is empty. The result is keyed by era
		/// number, and each name's formatted text comes from the optional formatter.
		/// </summary>
		public Dictionary<int, AltName> GetEraNames(ChooseFormattedName formatter = null) {
			if (!IsEraSupported) {
				return null;
			}
			EraInfo[] eras = JapaneseCalendarEx.DefaultInstance.ErasInfo;
			if (eras != null && eras.Count() != 0) {
				Dictionary<int, AltName> result = new Dictionary<int, AltName>();
				foreach (EraInfo era in eras) {
					AltName name = new AltName(era.EraName, era.AbbreviatedEraName, era.SymbolEraName);
					if (formatter != null) {
						name.SetFormattedName(formatter(name));
					}
					result.Add(era.Era, name);
				}
				return result;
			}
			return null;
		}
		public AltName GetMonthName(int month) {
			// The symbol is the month number as text, so month 3 gives "3".
			return new AltName(_culture.DateTimeFormat.GetMonthName(month), _culture.DateTimeFormat.GetAbbreviatedMonthName(month), month.ToString());
		}
		public AltName GetMonthName(DateTime month) {
			return GetMonthName(_calendar.GetMonth(month));
		}
		public AltName[] GetMonthNames(ChooseFormattedName formatter = null) {
			// DateTimeFormatInfo.MonthNames has 13 entries, and the last is empty for 12-month
			// calendars. Counting only non-empty entries therefore gives 12 for those calendars
			// and 13 for calendars that have 13 months.
			int len = Culture.DateTimeFormat.MonthNames.Where(x => !String.IsNullOrEmpty(x)).Count();
			AltName[] result = new AltName[len];
			for (int i = 0; i < len; i++) {
				result[i] = GetMonthName(i + 1);
				if (formatter != null) {
					// Assigning through the array element stores the formatted name in the array
					// itself.
					result[i].SetFormattedName(formatter(result[i]));
				}
			}
			return result;
		}
		public DateTime LastDayInMonth(DateTime date) {
			if (date > _calendar.MaxSupportedDateTime) {
				return _calendar.MaxSupportedDateTime.Date;
			} else if (date < _calendar.MinSupportedDateTime) {
				// For a date before the range, this takes the first day of the month after the
				// minimum date's month and steps back one day.
				return FirstDayInMonth(_calendar.AddMonths(_calendar.MinSupportedDateTime, 1)).AddDays(-1);
			}

			Date parsedDate;
			if (ParseDate(date, out parsedDate)) {
				return ToDateTime(parsedDate.Year, parsedDate.Month, _calendar.GetDaysInMonth(parsedDate.Year, parsedDate.Month, parsedDate.Era), parsedDate.Era);
			}

			// The fallback is used when the calendar yields non-positive components.
			return date.LastDayInMonth();
		}
		public DateTime FirstDayInMonth(DateTime date) {
			if (date > _calendar.MaxSupportedDateTime) {
				return FirstDayInMonth(_calendar.MaxSupportedDateTime);
			} else if (date < _calendar.MinSupportedDateTime || IsInMonth(_calendar.MinSupportedDateTime.Date, date)) {
				return _calendar.MinSupportedDateTime.Date;
			} else {
				Date parsedDate;
				if (ParseDate(date, out parsedDate)) {
					return ToDateTime(parsedDate.Year, parsedDate.Month, 1, parsedDate.Era);
				} else {
					return date.FirstDayInMonth();
				}
			}
		}
		/// <summary>
		/// An era that starts on day 1 returns its own start date. Otherwise the result is the
		/// first day of the following month. An unknown era throws.
		/// </summary>
		public DateTime FirstMonthInEra(int era) {
			EraInfo info = GetEraInfo(era);
			if (info != null) {
				DateTime result = info.StartTime;
				if (GetDay(result) != 1) {
					result = _calendar.AddMonths(result, 1);
					return FirstDayInMonth(result);
				}
				return result;
			} else {
				throw new ArgumentOutOfRangeException(Strings.Errors.NoEra);
			}

		}
		public DateTime ChangeYear(DateTime date, int year) {
			if (year < 1) {
				throw new ArgumentOutOfRangeException(Strings.Errors.InvalidYearValue + year);
			}

			DateTime result;
			if (IsValidDate(date, out result)) {
				Date parsedDate = new Date(date, _calendar);
				bool parsed = parsedDate.IsValid;
				// A negative era that is not in the era list is treated as unparsed.
				if (parsed && parsedDate.Era < 0 && !GetEraNames().ContainsKey(parsedDate.Era)) {
					parsed = false;
				}
				if (parsed) {
					return ToDateTime(year, parsedDate.Month, parsedDate.Day, parsedDate.Era);
				} else {
					EraInfo priorEra = PriorNearestEra(date);
					if (priorEra == null) {
						return result;
					}
					DateTime nearestEraEndTime = priorEra.EndTime;
					nearestEraEndTime = nearestEraEndTime.AddDays(1);
					// The new year is counted in Gregorian years from the day after the nearest
					// prior era ended. For example, if that day falls in 2019, year 3 gives 2021
					// with the same month and day.
					return new DateTime(nearestEraEndTime.Year + year - 1, date.Month, date.Day);
				}
			}
			// Out-of-range input returns the clamped bound unchanged.
			return result;
		}
		public DateTime ChangeEra(DateTime date, int era) {
			if (GetEraInfo(era) == null) {
				throw new ArgumentOutOfRangeException(Strings.Errors.NoEra);
			}

			DateTime result;
			if (IsValidDate(date, out result)) {
				Date parsedDate = new Date(date, _calendar);
				bool parsed = parsedDate.IsValid;
				if (parsed && parsedDate.Era < 0 && !GetEraNames().ContainsKey(parsedDate.Era)) {
					parsed = false;
				}

				if (parsed) {
					// Keeps year, month and day but uses the new era. ToDateTime shortens a day
					// that does not exist in the target month.
					return ToDateTime(parsedDate.Year, parsedDate.Month, parsedDate.Day, era);
				} else {
					int year = GetUnknownYear(date);
					if (year < 0) {
						return result;
					}
					return ToDateTime(year, date.Month, date.Day, era);
				}
			}
			return result;
		}

		public int GetYear(DateTime date) {
			return _calendar.GetYear(date);
		}

		public int GetUnknownYear(DateTime date) {
			EraInfo nearestEra = PriorNearestEra(date);
			if (nearestEra == null) {
				return -1;
			}
			// Example: if the prior era ended on 2019-04-30, the next day is in 2019, so a date in
			// 2021 gives 2021 - 2019 + 1 = 3. The method returns -1 when no era ended before the
			// date.
			return date.Year - nearestEra.EndTime.AddDays(1).Year + 1;
		}

		public int GetMonth(DateTime date) {
			return _calendar.GetMonth(date);
		}
		public int GetDay(DateTime date) {
			return _calendar.GetDayOfMonth(date);
		}
		public int GetEra(DateTime date) {
			return _calendar.GetEra(date);
		}
		public DateTime AddMonths(DateTime date, int months) {
			try {
				DateTime result;
				// A result outside the range is clamped by IsValidDate. If AddMonths throws, the
				// direction of the step chooses which bound to return.
				IsValidDate(_calendar.AddMonths(date, months), out result);
				return result;
			} catch (Exception) {
				if (months > 0) {
					return _calendar.MaxSupportedDateTime.Date;
				} else {
					return _calendar.MinSupportedDateTime.Date;
				}
			}
		}
		#endregion
		#region Internal methods
		internal EraInfo GetEraInfo(int era) {
			EraInfo[] erasInfo = ErasInfo;
			if (erasInfo != null) {
				foreach (EraInfo info in erasInfo) {
					if (info.Era == era) {
						return info;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// On success the result is the input, time included. On failure it is the date part of the
		/// nearer bound.
		/// </summary>
		public bool IsValidDate(DateTime date, out DateTime result) {
			if (date < _calendar.MinSupportedDateTime) {
				result = _calendar.MinSupportedDateTime.Date;
				return false;
			} else if (date > _calendar.MaxSupportedDateTime) {
				result = _calendar.MaxSupportedDateTime.Date;
				return false;
			} else {
				result = date;
				return true;
			}
		}
		public static bool IsEraSupportedCalendar(Calendar calendar) {
			return (calendar is JapaneseCalendar) || (calendar is JapaneseCalendarEx);
		}

		internal DateTime ToDateTime(int year, int month, int day, int era) {
			try {
				int daysInMonth = _calendar.GetDaysInMonth(year, month, era);
				// The day is clamped to the month's length, so day 31 in a 30-day month becomes
				// 30.
				return _calendar.ToDateTime(year, month, Math.Min(day, daysInMonth), 0, 0, 0, 0, era).Date;
			} catch (ArgumentOutOfRangeException) {
				if (IsEraSupportedCalendar(_calendar)) {
					// Era calendars fall back to the end date of the requested era.
					return GetEraInfo(era).EndTime.Date;
				} else {
					// In Hebrew calendars a month above 12 is retried as month 12.
					if (month > 12 && _calendar is HebrewCalendar) {
						return ToDateTime(year, 12, day, era);
					}
					throw new ArgumentOutOfRangeException(Strings.Errors.UnsupportedDate);
				}
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Picks the era with the latest EndTime that is strictly before the date, or null if there
		/// is none.
		/// </summary>
		private EraInfo PriorNearestEra(DateTime date) {
			EraInfo[] eras = ErasInfo;
			EraInfo result = null;
			foreach (EraInfo info in eras) {
				if (info.EndTime < date) {
					if (result == null) {
						result = info;
					} else if (result.EndTime < info.EndTime) {
						result = info;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the last era, in array order, whose start is after the date.
		/// </summary>
		private EraInfo NextNearestEra(DateTime date) {
			EraInfo[] eras = ErasInfo;
			EraInfo result = null;
			foreach (EraInfo info in eras) {
				if (info.StartTime > date) {
					result = info;
				}
			}
			return result;
		}

		/// <summary>
		/// The components are always filled in. The return value says whether all of them are
		/// positive.
		/// </summary>
		private bool ParseDate(DateTime date, out Date result) {
			result = new Date(date, _calendar);
			return result.IsValid;
		}
		#endregion
	}
}

/*
 * Keeps the display state of a month calendar on top of an ICalendarProperties model: the current
 * month, how many months are shown, how far the current month sits from the first one, and the
 * resulting first and last visible days. Changes to CurrentMonth, CurrentMonthDisplayOffset or
 * RealCalendarDimensions, and calls to Recalc, recompute FirstDay and LastDay through
 * SetFirstLastDays. The navigation methods first move CurrentMonth and then call
 * DoEnumerationSameDay, which moves an enumeration-style selection into the new range. GetWeeks
 * builds a six-row grid of Day objects for one month. Day stores per-date flags; a disabled day
 * can never be selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Framework;
using C1.Win.Calendar.UI;
using C1.Win.Calendar;
using System.ComponentModel;
using System.Windows.Forms;
using static C1.Win.Calendar.Localization.Strings;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using C1.Globalization;

namespace C1.CalendarView
{
	internal class CalendarViewModel : ICalendarViewModel
	{
		#region fields

		private int _dayNameLength;
		private string _captionFormat;
		private bool _autoSize;
		private DateTime _currMonth;
		private ICalendarProperties _propModel;
		private bool _rightToLeft;
		private bool _rightToLeftLayout;
		private bool _verticalOrientationLayout;
		/// <summary>
		/// Number of months shown before CurrentMonth, kept in 0..11 by its setter;
		/// SetFirstLastDays subtracts it to find the first visible month.
		/// </summary>
		private int _currentMonthDisplayOffset;
		private Position _dayTitlePosition;
		private Position _monthTitlePosition;
		private SelectionType _periodSelectionType;
		private int _calendarDimensions;
		/// <summary>
		/// _calendarDimensions only bounds AdjustCurrentMonth, while _realCalendarDimensions is the
		/// month count SetFirstLastDays uses to size the visible range.
		/// </summary>
		private int _realCalendarDimensions;
		/// <summary>
		/// Text inside the braces is a date format applied to today; empty braces fall back to the
		/// culture's short date pattern (see TodayText).
		/// </summary>
		private string _todayFormat = CalendarUIStrings.Today + ": {}";

		private bool _showWeekNumbers = true;
		private bool _showArrowButtons = true;
		private bool _showToday = true;

		#endregion

		#region ctors

		/// <summary>
		/// FirstDay and LastDay stay null until SetFirstLastDays first runs, through CurrentMonth,
		/// CurrentMonthDisplayOffset, RealCalendarDimensions or Recalc; members that read
		/// FirstDay.Date need one of those to run first.
		/// </summary>
		public CalendarViewModel(ICalendarProperties model)
		{
			_propModel = model;

			_dayNameLength = 2;
			_calendarDimensions = _realCalendarDimensions = 1;

			// Assigned to the field directly, so the setter's clamping and range recomputation are
			// bypassed; UpdateCurrentDay then uses this value when nothing is selected.
			_currMonth = DateHelper.Calendar.MinSupportedDateTime;
			UpdateCurrentDay();
		}

		#endregion

		#region events

		public event EventHandler<DayFormattingEventArgs> DayFormatting;
		/// <summary>
		/// Handlers edit a DayStyle wrapper, and ApplyToStyle copies their edits back into the
		/// drawing style; with no subscribers the style is left untouched.
		/// </summary>
		public void OnDayFormatting(IDay day, Style style, CalendarThemeProvider tp)
		{
			if(DayFormatting != null)
			{
				DayStyle dayStyle = new DayStyle(style);				
				var e = new DayFormattingEventArgs(day.Date, dayStyle);				
				DayFormatting(this, e);
				dayStyle.ApplyToStyle(style);
			}
		}

        public event EventHandler<BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;
        public void OnBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs e)
        {
            if (BeforeDayTooltipShow != null)
            {
                BeforeDayTooltipShow(this, e);
            }
        }

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		#endregion

		#region ICalendarViewModel members

		#region properties

		[SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "no need to dispose resources for static class")]
		public DateHelper DateHelper
		{
			get	{ return _propModel.DateHelper; } 
		}

		public DateTime MaxDate
		{
			get { return _propModel.MaxDate; }
		}

		public DateTime MinDate 
		{
			get { return _propModel.MinDate; }
		}

		public DateTime CurrentDay { get; set; }

		public bool ShowSelectedDate { get; set; }

		public SelectionRule SelectionRule { get; set; }
		
		/// <summary>
		/// Splits the format at the first '{' and the next '}'. For example, "Today: {d}" gives
		/// prefix "Today: ", format "d" and an empty postfix. If either brace is missing, the raw
		/// format string is returned unchanged.
		/// </summary>
		public string TodayText
		{
			get
			{
				int brk1 = _todayFormat.IndexOf("{");
				if (brk1 >= 0)
				{
					int brk2 = _todayFormat.IndexOf("}", brk1);
					if (brk2 > 0)
					{
						string prefix = _todayFormat.Substring(0, brk1);
						string format = _todayFormat.Substring(brk1 + 1, brk2 - brk1 - 1);
						string postfix = _todayFormat.Substring(brk2 + 1);
						if (format != "")
							return prefix + DateTime.Today.ToString(format, DateHelper.Culture) + postfix;
						else
							return prefix + DateTime.Today.ToString(DateHelper.Culture.DateTimeFormat.ShortDatePattern, DateHelper.Culture) + postfix;
					}
				}
				return _todayFormat;
			}
		}

		/// <summary>
		/// Gets or sets a formatting pattern of a text displayed in the today's date.
		/// </summary>
		public string TodayFormat
		{
			get
			{
				return _todayFormat;
			}
			set
			{
				if (_todayFormat != value)
				{
					_todayFormat = value;
					OnPropertyChanged("TodayFormat");
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of characters in the name of the day of the week.
		/// </summary>
		public int DayNameLength
		{
			get
			{
				return _dayNameLength;
			}
			set
			{
				if (_dayNameLength != value)
				{
					// Negative lengths are stored as 0, which makes GetDayOfWeekNames produce
					// empty short names.
					_dayNameLength = value >= 0 ? value : 0;
					OnPropertyChanged("DayNameLength");
				}
			}
		}

		/// <summary>
		/// Gets or sets the format of the month title.
		/// </summary>
		public string CaptionFormat
		{
			get
			{
				return _captionFormat;
			}
			set
			{
				if (_captionFormat != value)
				{
					_captionFormat = value;
					OnPropertyChanged("CaptionFormat");
				}
			}
		}

		/// <summary>
		/// Only annually bolded dates between the first and last visible days are returned.
		/// </summary>
		public DateTime[] AnnuallyBoldedDates
		{
			get { return Model.GetAnnuallyBoldedDatesInRange(FirstDay.Date, LastDay.Date); }
		}


		public int RealCalendarDimensions
		{
			get
			{
				return _realCalendarDimensions;
			}
			set
			{
				// FirstDay and LastDay are recomputed before the notification, so handlers already
				// see the new range.
				if (_realCalendarDimensions != value)
				{
					_realCalendarDimensions = value;
					SetFirstLastDays();
					OnPropertyChanged("RealCalendarDimensions");
				}
			}
		}

		public Dictionary<int, AltName> Eras
		{
			get
			{
				return DateHelper.GetEraNames();
			}
		}

		public IDay LastDay { get; private set; }

		public IDay FirstDay { get; private set; }

		/// <summary>
		/// Gets or sets the number of the visible calendars.
		/// </summary>
		public int CalendarDimensions
		{
			get
			{
				return _calendarDimensions;
			}
			set
			{
				// Negative values become 1 and values above 12 become 12. The visible range is not
				// recomputed here, because SetFirstLastDays reads _realCalendarDimensions instead.
				int _newValue = value < 0 ? 1 : value > 12 ? 12 : value;

				if (_calendarDimensions != _newValue)
				{
					_calendarDimensions = _newValue;

					OnPropertyChanged("CalendarDimensions");
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of selection for calendar
		/// </summary>
		public SelectionType PeriodSelectionType
		{
			get
			{
				return _periodSelectionType;
			}
			set
			{
				if (_periodSelectionType != value)
				{
					_periodSelectionType = value;
					OnPropertyChanged("PeriodSelectionType");
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to automatically adjust height of controls to fit number of weeks.
		/// </summary>
		public bool AutoSize
		{
			get
			{
				return _autoSize;
			}
			set
			{
				if (_autoSize != value)
				{
					_autoSize = value;
					OnPropertyChanged("AutoSize");
				}
			}
		}

		public ICalendarProperties CalendarInfo
		{
			get
			{
				return _propModel;
			}
		}

		public bool ShowToday
		{
			get
			{
				return _showToday;
			}
			set
			{
				if (_showToday != value)
				{
					_showToday = value;
					OnPropertyChanged("ShowToday");
				}
			}
		}

		public bool RightToLeft
		{
			get
			{
				return _rightToLeft;
			}
			set
			{
				if (_rightToLeft != value)
				{
					_rightToLeft = value;
					OnPropertyChanged("RightToLeft");
				}
			}
		}

		public bool RightToLeftLayout
		{
			get
			{
				return _rightToLeftLayout;
			}
			set
			{
				if (_rightToLeftLayout != value)
				{
					_rightToLeftLayout = value;
					OnPropertyChanged("RightToLeftLayout");
				}
			}
		}

		public bool ShowArrowButtons
		{
			get
			{
				return _showArrowButtons;
			}
			set
			{
				if (_showArrowButtons != value)
				{
					_showArrowButtons = value;
					OnPropertyChanged("ShowArrowButtons");
				}
			}
		}

		public bool ShowWeekNumbers
		{
			get
			{
				return _showWeekNumbers;
			}
			set
			{
				if (_showWeekNumbers != value)
				{
					_showWeekNumbers = value;
					OnPropertyChanged("ShowWeekNumbers");
				}
			}
		}

		public bool VerticalOrientationLayout
		{
			get
			{
				return _verticalOrientationLayout;
			}
			set
			{
				if (_verticalOrientationLayout != value)
				{
					_verticalOrientationLayout = value;
					OnPropertyChanged("VerticalOrientationLayout");
				}
			}
		}

		/// <summary>
		/// Gets or sets current month display offset.
		/// </summary>
		public int CurrentMonthDisplayOffset
		{
			get
			{
				return _currentMonthDisplayOffset;
			}
			set
			{
				// Clamped to 0..11, then the visible range is rebuilt so the current month keeps
				// its new slot.
				int _newValue = value > 11 ? 11 : value < 0 ? 0 : value;

				if (_currentMonthDisplayOffset != _newValue)
				{
					_currentMonthDisplayOffset = _newValue;
					SetFirstLastDays();
					OnPropertyChanged("CurrentMonthDisplayOffset");
				}
			}
		}

		/// <summary>
		/// Gets or sets the position of the month name.
		/// </summary>
		public Position MonthTitlePosition
		{
			get
			{
				return _monthTitlePosition;
			}
			set
			{
				if (_monthTitlePosition != value)
				{
					_monthTitlePosition = value;
					OnPropertyChanged("MonthTitlePosition");
				}
			}
		}

		/// <summary>
		/// Gets or set the position of the days titles.
		/// </summary>
		public Position DayTitlePosition
		{
			get
			{
				return _dayTitlePosition;
			}
			set
			{
				if (_dayTitlePosition != value)
				{
					_dayTitlePosition = value;
					OnPropertyChanged("DayTitlePosition");
				}
			}
		}

		/// <summary>
		/// Gets or sets the date which determines the current month of the calendar.
		/// </summary>
		public DateTime CurrentMonth
		{
			get
			{
				return _currMonth;
			}
			// The date is clamped first, and nothing happens unless it lies in a different month.
			// For example, with March 1 current, setting March 20 is ignored, and setting April 20
			// stores April 1.
			set
			{
				DateTime dateTime = AdjustCurrentMonth(value);

				if (!DateHelper.IsInMonth(_currMonth, dateTime))
				{
					_currMonth = DateHelper.FirstDayInMonth(dateTime);
					SetFirstLastDays();
					OnPropertyChanged("CurrentMonth");
				}
			}
		}

		#endregion

		#region methods

		internal ICalendarProperties Model
		{
			get
			{
				return _propModel;
			}
		}

		/// <summary>
		/// Returns CurrentDay itself when ShowSelectedDate is on and the month matches CurrentDay;
		/// the year is compared with DateTime.Year and the month through DateHelper.
		/// </summary>
		public DateTime GetDisplayMonth(DateTime month)
		{
			DateTime currDay = CurrentDay;

			if (ShowSelectedDate && month.Year == currDay.Year && DateHelper.GetMonth(month) == DateHelper.GetMonth(currDay))
				return currDay;

			return month;
		}

		/// <summary>
		/// With visible set, the range widens to whole weeks, from the start of the week holding
		/// the first visible day to the end of the week holding the last one, using the model's
		/// first day of week and week rule.
		/// </summary>
		public SelectionRange GetDisplayRange(bool visible)
		{
			DateTime dateFirst = FirstDay.Date;
			DateTime dateLast = LastDay.Date;

			if (visible)
			{
				Week w = new Week(dateFirst, DateHelper.Culture, DateHelper.Calendar, _propModel.FirstDayOfWeek, _propModel.CalendarWeekRule);
				dateFirst = w.FirstDay.Date;

				w = new Week(dateLast, DateHelper.Culture, DateHelper.Calendar, _propModel.FirstDayOfWeek, _propModel.CalendarWeekRule);
				dateLast = w.LastDay.Date;
			}

			return new SelectionRange(dateFirst, dateLast);
		}

		public DateTime AdjustDate(DateTime date)
		{
			return _propModel.AdjustDate(date);
		}

		public DateTime FirstDayInMonth(DateTime date)
		{
			return DateHelper.FirstDayInMonth(date);
		}

		public DateTime LastDayInMonth(DateTime date)
		{
			return DateHelper.LastDayInMonth(date);
		}

		public bool IsInMonth(DateTime month, DateTime date)
		{
			return DateHelper.IsInMonth(month, date);
		}

		/// <summary>
		/// Acts only for the three enumeration rules and only when the current selection is no
		/// longer inside the visible range; the moved selection keeps its original length.
		/// </summary>
		public void DoEnumerationSameDay(NavigationType type)
		{
			int length = _propModel.SelectedDates.Length;

			if (length == 0)
				return;

			switch (SelectionRule)
			{
				case SelectionRule.EnumerationSameDay:
					if (!IsVisibleSelection)
					{
						// The sequence runs forward by default and switches to backward when the
						// month has too few days left.
						int dayOffset = 1;
						DateTime day = _propModel.SelectedDates[0];
						
						switch (type)
						{
							case NavigationType.Next:
								// Next and Previous shift the first selected date by one month,
								// not CurrentMonth.
								day = DateHelper.AddMonths(day, 1);
								break;
							case NavigationType.Previous:
								day = DateHelper.AddMonths(day, -1);
								break;
							// For far jumps, the day-of-month is kept but clamped to the length of
							// the new month. For example, a selection on January 31 moved to a
							// 28-day February starts on February 28.
							default:
								int sameDay = DateHelper.GetDay(day);
								int lastDay = DateHelper.GetDay(DateHelper.LastDayInMonth(CurrentMonth));

								day = AdjustDate(DateHelper.ToDateTime(
										DateHelper.GetYear(CurrentMonth), 
										DateHelper.GetMonth(CurrentMonth),
										sameDay > lastDay ? lastDay : sameDay,
										DateHelper.GetEra(CurrentMonth)));
								
								break;
						}

						day					= AdjustDate(day);
						DateTime lastDayOfDay = AdjustDate(DateHelper.LastDayInMonth(day));

						// Example: with 5 dates selected and day on the 28th of a 30-day month, 30
						// − 28 = 2 < 5, so the sequence starts on the 30th and runs backward.
						if ((lastDayOfDay - day).Days < length)
						{
							day = lastDayOfDay;
							dayOffset = -1;
						}

						CurrentDay = day;
						_propModel.SelectedDates = SelectDaySequence(day, length, dayOffset);
					}
					break;
				case SelectionRule.EnumerationFirstDay:
					if (!IsVisibleSelection)
					{
						// Starts on the first day of the first visible month and runs forward.
						DateTime firstDay = DateHelper.FirstDayInMonth(FirstDay.Date);
						CurrentDay = firstDay;
						_propModel.SelectedDates = SelectDaySequence(firstDay, length, 1);
					}
					break;
				case SelectionRule.EnumerationLastDays:
					if (!IsVisibleSelection)
					{
						// Starts on the last day of the last visible month and runs backward.
						DateTime lastDay = DateHelper.LastDayInMonth(LastDay.Date);
						CurrentDay = lastDay;
						_propModel.SelectedDates = SelectDaySequence(lastDay, length, -1);
					}
					break;
			}
		}

		/// <summary>
		/// Updates the visibility of an existing grid in place and reports whether any day flipped.
		/// Days outside the month are hidden. In the first visible month the lower bound drops to
		/// the calendar minimum, so its leading days from the previous month stay shown; the last
		/// visible month keeps its trailing days the same way.
		/// </summary>
		public bool CheckMonth(IWeek[] weeks, DateTime month)
		{
			DateTime dateFirst = DateHelper.FirstDayInMonth(month);
			DateTime dateLast = DateHelper.LastDayInMonth(month);

			DateTime first = dateFirst > FirstDay.Date ? dateFirst : _propModel.DateHelper.Calendar.MinSupportedDateTime;
			DateTime last = dateLast < LastDay.Date ? dateLast : _propModel.DateHelper.Calendar.MaxSupportedDateTime;

			bool changed = false;
			foreach (IWeek w in weeks)
			{
				for (int i = 0; i < 7; i++)
				{
					IDay d = w[i];
					if (d != null)
					{
						if (d.Date < first || d.Date > last)
						{
							if (d.IsVisible)
							{
								changed = true;
								d.IsVisible = false;
							}
						}
						else
						{
							if (!d.IsVisible)
							{
								changed = true;
								d.IsVisible = true;
							}
						}
					}
				}
			}

			return changed;
		}

		/// <summary>
		/// Starts with the week containing the month's first day and registers each day with the
		/// model. Visibility follows the same rules as CheckMonth.
		/// </summary>
		public IWeek[] GetWeeks(DateTime month)
		{
			DateTime dateFirst = DateHelper.FirstDayInMonth(month);
			DateTime dateLast = DateHelper.LastDayInMonth(month);

			DateTime first = dateFirst > FirstDay.Date ? dateFirst : DateHelper.Calendar.MinSupportedDateTime;
			DateTime last = dateLast < LastDay.Date ? dateLast : DateHelper.Calendar.MaxSupportedDateTime;

			DateTime weekFirstDay = dateFirst;
			// Sentinel near the calendar's upper limit: the loop stops once a week ends on this
			// date at or after the month's end.
			DateTime tagDay = DateHelper.Calendar.MaxSupportedDateTime.AddDays(-1).Date;

			List<Week> _weeks = new List<Week>();

			int weeksNumber = 0;
			while (true)
			{
				Week w = new Week(weekFirstDay, DateHelper.Culture, DateHelper.Calendar, _propModel.FirstDayOfWeek, _propModel.CalendarWeekRule);
				for (int i = 0; i < 7; i++)
				{
					IDay day = w[i];
					if (day != null)
					{
						_propModel.GetDay(day);
						if (day.Date < first || day.Date > last)
						{
							day.IsVisible = false;
						}
					}
				}
				_weeks.Add(w);
				weeksNumber++;
				IDay d = w[6];

				// A week missing its seventh day, or a sixth week, ends the loop.
				if (d == null || weeksNumber == 6) 
					break;

				if ((d.Date >= dateLast) && (d.Date == tagDay)) 
					break;

				weekFirstDay = d.Date.AddDays(1);
			}

			// Pads with empty weeks numbered after the last real week, so every month returns
			// exactly six rows; the loop always adds at least one week, so the index is valid.
			int weekNumber = _weeks[weeksNumber - 1].Number;
			for(int i = weeksNumber; i < 6; i++)
			{				
				_weeks.Add(new Week(++weekNumber));
			}

			return _weeks.ToArray();
		}

		/// <summary>
		/// Walks seven days from the model's first day of week, wrapping Saturday to Sunday. The
		/// shortest name is cut to DayNameLength; if it is too short, the full name is cut instead.
		/// For example, with length 3, "Mo" becomes "Mon" from "Monday".
		/// </summary>
		public AltName[] GetDayOfWeekNames()
		{
			var nms = new AltName[7];
			var fday = _propModel.FirstDayOfWeek;

			for (int i = 0; i < 7; i++)
			{
				string str = DateHelper.Culture.DateTimeFormat.GetShortestDayName(fday);

				if (str.Length > _dayNameLength)
					str = str.Substring(0, _dayNameLength);
				else if (str.Length < _dayNameLength)
				{
					str = DateHelper.Culture.DateTimeFormat.GetDayName(fday);
					str = str.Length > _dayNameLength ? str.Substring(0, _dayNameLength) : str;
				}

				nms[i] = new AltName(DateHelper.Culture.DateTimeFormat.GetDayName(fday), str, "");
				fday = (DayOfWeek)((fday == DayOfWeek.Saturday) ? 0 : (int)fday + 1);
			}

			return nms;
		}

		/// <summary>
		/// CurrentMonth must change first so FirstDay and LastDay describe the new range before
		/// DoEnumerationSameDay tests whether the selection is still visible.
		/// </summary>
		public int NextMonth()
		{
			CurrentMonth = DateHelper.AddMonths(CurrentMonth, 1);
			DoEnumerationSameDay(NavigationType.Next);
			return DateHelper.Calendar.GetMonth(CurrentMonth);
		}

		public int PrevMonth()
		{
			CurrentMonth = DateHelper.AddMonths(CurrentMonth, -1);
			DoEnumerationSameDay(NavigationType.Previous);
			return DateHelper.Calendar.GetMonth(CurrentMonth);
		}

		public int FarMonth(DateTime month)
		{
			CurrentMonth = month;
			DoEnumerationSameDay(NavigationType.Far);
			return DateHelper.Calendar.GetMonth(CurrentMonth);
		}

		/// <summary>
		/// Anchors on the first selected date, or on the current month when nothing is selected,
		/// clamps it to MinDate and MaxDate, and updates the fields directly. This skips
		/// AdjustCurrentMonth's offset handling, and CurrentDay is refreshed as well.
		/// </summary>
		internal void Recalc()
		{
			DateTime month = FirstDayInMonth(_propModel.SelectedDates.Count() > 0 ? _propModel.SelectedDates[0] : _currMonth);

			if (month > MaxDate)
				month = new DateTime(MaxDate.Year, MaxDate.Month, 1);
			if (month < MinDate)
				month = MinDate;

			if (month != _currMonth)
			{
				_currMonth = month;
				SetFirstLastDays();
				UpdateCurrentDay();
				
				OnPropertyChanged("CurrentMonth");
			}
		}

		/// <summary>
		/// Returns false at once when the visible range already passes the limit. Otherwise it
		/// steps one month from the last visible month (or from the first one) and lets the model
		/// adjust the result. If the adjusted date stays in the starting month, there is nowhere to
		/// move.
		/// </summary>
		public bool IsArrowEnabled(bool isNext)
		{
			DateTime dayFrom;
			int toMonthOffset;

			if (isNext)
			{
				if (LastDay.Date > MaxDate)
					return false;
				
				dayFrom = FirstDayInMonth(LastDay.Date);
				toMonthOffset = 1;
			}
			else
			{
				if (FirstDay.Date < MinDate)
					return false;

				dayFrom = FirstDay.Date;
				toMonthOffset = -1;
			}

			DateTime two = DateHelper.AddMonths(dayFrom, toMonthOffset);
			two = _propModel.AdjustDate(two);

			return !DateHelper.IsInMonth(dayFrom, two);
		}
		#endregion

		#endregion

		#region internal methods

		/// <summary>
		/// Goes through the CurrentMonth setter, so the first selected date is clamped and the
		/// range is recomputed.
		/// </summary>
		internal void UpdateCurrentMonth()
		{
			DateTime[] selected = _propModel.SelectedDates;

			if (selected.Length != 0)
				CurrentMonth = selected[0];
		}

		public void UpdateCurrentDay()
		{
			DateTime[] selected = _propModel.SelectedDates;
			// With no selection, CurrentMonth stands in for the current day.
			CurrentDay = (selected == null || selected.Length == 0) ? CurrentMonth : selected[0];
		}

		/// <summary>
		/// Outside MinDate's era the lowest year is 1; inside it, the year of MinDate.
		/// </summary>
		public int GetMinYearOfEra(DateTime month)
		{
			if (GetEra(Model.MinDate) != GetEra(month))
				return 1;
			return GetYear(Model.MinDate);
		}

		/// <summary>
		/// Outside MaxDate's era the highest year is 9999; inside it, the year of MaxDate.
		/// </summary>
		public int GetMaxYearOfEra(DateTime month)
		{
			if (GetEra(Model.MaxDate) != GetEra(month))
				return 9999;
			return GetYear(Model.MaxDate);
		}

		public AltName[] GetMonthNames()
		{
			return DateHelper.GetMonthNames();
		}

		/// <summary>
		/// Years of zero or below are replaced by DateHelper's unknown-year value.
		/// </summary>
		public int GetYear(DateTime year)
		{
			int _year = DateHelper.GetYear(year);
			if (_year <= 0)
				return DateHelper.GetUnknownYear(year);
			return _year;
		}

		/// <summary>
		/// Years below 1 leave the date unchanged.
		/// </summary>
		public DateTime ChangeYear(DateTime date, int year)
		{
			if(year >= 1)
				return DateHelper.ChangeYear(date, year);

			return date;
		}

		/// <summary>
		/// Returns the first of the changed month if it still falls in the requested era; otherwise
		/// returns the era's first month.
		/// </summary>
		public DateTime ChangeEra(DateTime date, int era)
		{
			DateTime d= DateHelper.ChangeEra(date, era);

			DateTime first = FirstDayInMonth(d);

			if((era) == GetEra(first))
				return first;
			else
				return FirstMonthInEra(era);
		}

		public DateTime FirstMonthInEra(int era)
		{
			return DateHelper.FirstMonthInEra(era);
		}

		public int GetEra(DateTime date)
		{
			return DateHelper.GetEra(date);
		}

		public EraInfo GetEraInfo(int era)
		{
			return DateHelper.GetEraInfo(era);
		}

		public DateTime AddMonths(DateTime date, int months)
		{
			return DateHelper.AddMonths(date, months);
		}

		public bool IsEraSupported
		{
			get { return DateHelper.IsEraSupportedCalendar(DateHelper.Calendar); }
		}

		public AltName UnknownEraName
		{
			get { return DateHelper.UnknownEraName; }
		}

		#endregion

		#region private methods

		/// <summary>
		/// Keeps room for the offset months before and the remaining calendars after. For example,
		/// with offset 1 and 3 calendars, dates run from MinDate plus one month to MaxDate minus
		/// one month. Only in-range dates lose their time part.
		/// </summary>
		private DateTime AdjustCurrentMonth(DateTime date)
		{
			DateTime minDate = DateHelper.AddMonths(MinDate, _currentMonthDisplayOffset);
			DateTime maxDate = DateHelper.AddMonths(MaxDate, _currentMonthDisplayOffset - CalendarDimensions + 1);

			if (date < minDate) return minDate;
			if (date > maxDate) return maxDate;

			return date.Date;
		}

		/// <summary>
		/// Checks only the first and last selected entries against the visible range.
		/// </summary>
		[SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "no need to dispose resources for static class")]
		private bool IsVisibleSelection
		{
			get
			{
				return _propModel.SelectedDates.Length != 0 && _propModel.SelectedDates[0] >= FirstDay.Date && _propModel.SelectedDates[_propModel.SelectedDates.Length - 1] <= LastDay.Date;
			}
		}

		/// <summary>
		/// Steps from day by dayOffset up to count times and stops at a month boundary. Disabled
		/// dates are skipped but still use up a step. For example, starting on the 28th of a 30-day
		/// month with count 5 gives the 28th, 29th and 30th only.
		/// </summary>
		[SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "no need to dispose resources for static class")]
		private DateTime[] SelectDaySequence(DateTime day, int count, int dayOffset)
		{
			int month = DateHelper.GetMonth(day);
			List<DateTime> days = new List<DateTime>();

			for (int i = 0; i < count; i++)
			{
				if (!_propModel.DisabledDates.Contains(day))
					days.Add(day);

				day = day.AddDays(dayOffset);
				if (month != DateHelper.GetMonth(day))
					break;
			}

			return days.ToArray();
		}

		/// <summary>
		/// The first visible month is CurrentMonth minus the offset, and the last is first plus
		/// RealCalendarDimensions − 1. For example, May with offset 1 and 3 months gives April 1
		/// through June 30. If the last month reaches the calendar's maximum date, first is
		/// recomputed back from it.
		/// </summary>
		private void SetFirstLastDays()
		{
			bool changed = false;

			DateTime first = DateHelper.FirstDayInMonth(CurrentMonth);
			if (CurrentMonthDisplayOffset > 0)
				first = DateHelper.AddMonths(first, -CurrentMonthDisplayOffset);

			DateTime last = first;
			if (_realCalendarDimensions > 1)
			{
				last = DateHelper.AddMonths(first, _realCalendarDimensions - 1);
				if (last == DateHelper.Calendar.MaxSupportedDateTime.Date)
				{
					first = DateHelper.FirstDayInMonth(DateHelper.AddMonths(last, 1 - _realCalendarDimensions));
				}
			}

			if (FirstDay == null || FirstDay.Date != first)
			{
				changed = true;
			}

			FirstDay =  _propModel.GetDay(first);

			if (LastDay == null || LastDay.Date != last)
			{
				changed = true;
			}
			
			// LastDay holds the final day of the last visible month, not its first day.
			LastDay = _propModel.GetDay(DateHelper.LastDayInMonth(last));

			if (changed)
			{
				OnPropertyChanged("DisplayRange");
			}
		}
		#endregion
	}
}

namespace C1.CalendarView
{
	/// <summary>
	/// Stores one calendar date plus its display flags; Merge copies another day's flags into it.
	/// </summary>
	internal class Day : IDay
	{
		#region ctors

		internal Day(DateTime date, System.Globalization.Calendar calendar = null)
		{
			// Any time of day is removed. The day number is filled only when a calendar is passed,
			// so Name reads "0" otherwise.
			Date = date.Date.Date;
			_state = DayState.Ordinary;
			_isVisible = true;
			if (calendar != null)
				_number = calendar.GetDayOfMonth(date);
		}
		#endregion

		#region  IDay members

		#region properties

		public string Name
		{
			get { return _number.ToString(); }
		}

		public DateTime Date { get; private set; }

		public bool IsHoliday { get; set; }

		private bool _isVisible;

		public bool IsVisible
		{
			get
			{
				return _isVisible;
			}
			set
			{
				_isVisible = value;
			}
		}

		/// <summary>
		/// A day is default only when its state is Ordinary and it is not selected.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				return State == DayState.Ordinary && !Selected;
			}
		}
		#endregion

		#endregion
		private bool _selected;
		private DayState _state;
		private int _number;

		#region DayState property
		public DayState State
		{
			set
			{
				if (_state != value)
				{
					_state = value;
					// Becoming disabled drops any selection.
					if (_state == DayState.Disabled)
						_selected = false;
				}
			}
			get
			{
				return _state;
			}
		}
		#endregion

		#region IDay member
		public bool IsWeekend
		{
			get 
			{
                // Uses the fixed Saturday and Sunday of DateTime.DayOfWeek, not culture or
                // work-day settings.
                DayOfWeek day = this.Date.DayOfWeek;
				return day == System.DayOfWeek.Sunday || day == System.DayOfWeek.Saturday;
			}
		}

		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				// Changes are ignored while the day is disabled.
				if (_selected != value && State != DayState.Disabled)
				{
					_selected = value;
				}
			}
		}
		#endregion

		#region methods
		public void Merge(IDay day)
		{
			// State is copied before Selected, so a disabled incoming state blocks the selection
			// and an enabled one permits it.
			State		= day.State;
			Selected	= day.Selected;
			IsHoliday	= day.IsHoliday;
			Date		= day.Date;
		}
		public override string ToString()
		{
			return Date.ToString();
		}
		#endregion
	}
}

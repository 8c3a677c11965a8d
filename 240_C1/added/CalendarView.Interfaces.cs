// The model interfaces of the calendar (C1.CalendarView), which no part holds: each lists the members
// its implementer (Day, Week, CalendarModel, CalendarViewModel) carries and the controls call through it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;
using C1.Globalization;
using C1.Win.Calendar;
using C1.Win.Calendar.UI;

namespace C1.CalendarView
{
	internal enum DayState
	{
		Ordinary,
		Bolded,
		Disabled
	}

	internal enum NavigationType
	{
		Previous,
		Next,
		Far
	}

	internal interface IDay
	{
		string Name { get; }
		DateTime Date { get; }
		bool IsHoliday { get; set; }
		bool IsVisible { get; set; }
		bool IsDefault { get; }
		DayState State { get; set; }
		bool IsWeekend { get; }
		bool Selected { get; set; }
		void Merge(IDay day);
	}

	internal interface IWeek
	{
		IDay FirstDay { get; }
		IDay LastDay { get; }
		bool IsEmpty { get; }
		DateTime[] Days { get; }
		int Number { get; }
		IDay this[DateTime day] { get; }
		IDay this[int i] { get; }
		bool Add(IDay day);
	}

	internal interface ICalendarProperties : INotifyPropertyChanged
	{
		WorkDays WorkDays { get; set; }
		DateHelper DateHelper { get; }
		DateTime MinDate { get; set; }
		DateTime MaxDate { get; set; }
		DayOfWeek FirstDayOfWeek { get; set; }
		CalendarWeekRule CalendarWeekRule { get; set; }
		int MaxSelectionCount { get; set; }
		DateTime[] SelectedDates { get; set; }
		DateTime[] DisabledDates { get; set; }
		DateTime[] BoldedDates { get; set; }
		DateTime[] AnnuallyBoldedDates { get; set; }
		System.Globalization.Calendar Calendar { get; set; }
		bool IsDefaultCalendar { get; }
		CultureInfo CurrentCulture { get; set; }
		bool IsBusy { get; }
		DateTime AdjustDate(DateTime date);
		int GetWeekOfYear(DateTime date);
		IDay GetDay(DateTime day);
		IDay GetDay(IDay day);
		void SelectDay(DateTime day);
		void SelectWeek(IWeek week);
		void SelectRange(DateTime first, DateTime last);
		void AddSelection(DateTime day);
		void AddSelection(IWeek week);
		void SwitchDaySelection(DateTime date);
		DateTime[] GetAnnuallyBoldedDatesInRange(DateTime start, DateTime end);
		void BeginUpdate();
		void EndUpdate();
	}

	internal interface ICalendarViewModel : INotifyPropertyChanged
	{
		event EventHandler<DayFormattingEventArgs> DayFormatting;
		event EventHandler<BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;
		void OnDayFormatting(IDay day, Style style, CalendarThemeProvider tp);
		void OnBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs e);

		DateHelper DateHelper { get; }
		DateTime MaxDate { get; }
		DateTime MinDate { get; }
		DateTime CurrentDay { get; set; }
		bool ShowSelectedDate { get; set; }
		SelectionRule SelectionRule { get; set; }
		string TodayText { get; }
		string TodayFormat { get; set; }
		int DayNameLength { get; set; }
		string CaptionFormat { get; set; }
		DateTime[] AnnuallyBoldedDates { get; }
		int RealCalendarDimensions { get; set; }
		Dictionary<int, AltName> Eras { get; }
		IDay LastDay { get; }
		IDay FirstDay { get; }
		int CalendarDimensions { get; set; }
		SelectionType PeriodSelectionType { get; set; }
		bool AutoSize { get; set; }
		ICalendarProperties CalendarInfo { get; }
		bool ShowToday { get; set; }
		bool RightToLeft { get; set; }
		bool RightToLeftLayout { get; set; }
		bool ShowArrowButtons { get; set; }
		bool ShowWeekNumbers { get; set; }
		bool VerticalOrientationLayout { get; set; }
		int CurrentMonthDisplayOffset { get; set; }
		Position MonthTitlePosition { get; set; }
		Position DayTitlePosition { get; set; }
		DateTime CurrentMonth { get; set; }
		bool IsEraSupported { get; }
		AltName UnknownEraName { get; }

		DateTime GetDisplayMonth(DateTime month);
		SelectionRange GetDisplayRange(bool visible);
		DateTime AdjustDate(DateTime date);
		DateTime FirstDayInMonth(DateTime date);
		DateTime LastDayInMonth(DateTime date);
		bool IsInMonth(DateTime month, DateTime date);
		void DoEnumerationSameDay(NavigationType type);
		bool CheckMonth(IWeek[] weeks, DateTime month);
		IWeek[] GetWeeks(DateTime month);
		AltName[] GetDayOfWeekNames();
		int NextMonth();
		int PrevMonth();
		int FarMonth(DateTime month);
		bool IsArrowEnabled(bool isNext);
		void UpdateCurrentDay();
		int GetMinYearOfEra(DateTime month);
		int GetMaxYearOfEra(DateTime month);
		AltName[] GetMonthNames();
		int GetYear(DateTime year);
		DateTime ChangeYear(DateTime date, int year);
		DateTime ChangeEra(DateTime date, int era);
		DateTime FirstMonthInEra(int era);
		int GetEra(DateTime date);
		EraInfo GetEraInfo(int era);
		DateTime AddMonths(DateTime date, int months);
	}
}

// Named by a using directive of CalendarElement.cs; no part puts a type in it.
namespace C1.CalendarView.Integration
{
}

/*
 * Holds lazily built date-format data shared by all calendars, plus the static constructor. Each
 * Lazy builds its value once per process on first access. The Gregorian instance copies the
 * culture that is current at that moment. The Japanese and Thai Buddhist instances start from the
 * "ja" and "th" cultures and swap in the matching calendar.
 */
using System;
using BELVIVAN.Core;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Calendar
{
	partial class C1Calendar
	{
		#region GregorianDateTimeFormat
		private static Lazy<System.Globalization.DateTimeFormatInfo> GregorianDateTimeFormat = new Lazy<System.Globalization.DateTimeFormatInfo>(() =>
		{
			System.Globalization.GregorianCalendar gregorianCal = new System.Globalization.GregorianCalendar();
			// A new CultureInfo is created from the name because assigning Calendar throws on a
			// read-only DateTimeFormatInfo, such as the one the current culture normally exposes.
			System.Globalization.DateTimeFormatInfo temp_dateTimeFormat = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name).DateTimeFormat;
			temp_dateTimeFormat.Calendar = gregorianCal;
			return temp_dateTimeFormat;
		});
		#endregion

		#region JapaneseDateTimeFormat
		private static Lazy<System.Globalization.DateTimeFormatInfo> JapaneseDateTimeFormat = new Lazy<System.Globalization.DateTimeFormatInfo>(() =>
		{
			System.Globalization.JapaneseCalendar cal = new System.Globalization.JapaneseCalendar();
			System.Globalization.DateTimeFormatInfo temp_dateTimeFormat = new System.Globalization.CultureInfo("ja").DateTimeFormat;
			temp_dateTimeFormat.Calendar = cal;
			return temp_dateTimeFormat;
		});
		#endregion

		#region BuddhistDateTimeFormat 
		private static Lazy<System.Globalization.DateTimeFormatInfo> BuddhistDateTimeFormat = new Lazy<System.Globalization.DateTimeFormatInfo>(() =>
		{

			System.Globalization.ThaiBuddhistCalendar cal = new System.Globalization.ThaiBuddhistCalendar();
			System.Globalization.DateTimeFormatInfo temp_dateTimeFormat = new System.Globalization.CultureInfo("th").DateTimeFormat;
			temp_dateTimeFormat.Calendar = cal;
			return temp_dateTimeFormat;
		});
		#endregion

		private static readonly DateTime[] NoSelectedDates = Array.Empty<DateTime>();

		/// <summary>
		/// The default style key is set to this type, so the control's default template is looked
		/// up under C1Calendar.
		/// </summary>
		static C1Calendar()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Calendar), new FrameworkPropertyMetadata(typeof(C1Calendar)));
		}
	}
}

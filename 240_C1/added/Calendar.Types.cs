// Public enums, event arguments and element interfaces of C1.Win.Calendar that no built file holds.
// The two event argument classes are those of C1DateEdit.cs, which stays out of the build until the
// C1.Win.Input editor base (144_C1) builds; drop them here when it joins.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.CalendarView;
using C1.Framework;
using C1.Win.Calendar.UI;

namespace C1.Win.Calendar
{
	/// <summary>Selection behavior during month navigation.</summary>
	public enum SelectionRule
	{
		/// <summary>The selection does not follow the month.</summary>
		EnumerationNone,
		/// <summary>The selected day moves to the same day of the new month.</summary>
		EnumerationSameDay,
		/// <summary>The first day of the new month is selected.</summary>
		EnumerationFirstDay,
		/// <summary>The last day of the new month is selected.</summary>
		EnumerationLastDays
	}

	/// <summary>How a date period (month, year, era) is picked in the title.</summary>
	public enum SelectionType
	{
		/// <summary>In-place fields.</summary>
		Field,
		/// <summary>A drop-down dialog.</summary>
		Dialog,
		/// <summary>A drop-down list.</summary>
		List
	}

	/// <summary>The calendar that defines the date scale; names match the System.Globalization calendar types.</summary>
	public enum CalendarType
	{
		Default,
		ChineseLunisolarCalendar,
		EastAsianLunisolarCalendar,
		GregorianCalendar,
		HebrewCalendar,
		HijriCalendar,
		JapaneseCalendar,
		JapaneseLunisolarCalendar,
		JulianCalendar,
		KoreanCalendar,
		KoreanLunisolarCalendar,
		PersianCalendar,
		TaiwanCalendar,
		TaiwanLunisolarCalendar,
		ThaiBuddhistCalendar,
		UmAlQuraCalendar,
		/// <summary>The data filter's (145) name of <see cref="GregorianCalendar"/>.</summary>
		Gregorian = GregorianCalendar
	}

}

namespace C1.CalendarView
{
	/// <summary>Where a title is shown.</summary>
	public enum Position
	{
		/// <summary>Above.</summary>
		Top,
		/// <summary>Below.</summary>
		Bottom,
		/// <summary>On the left.</summary>
		Left,
		/// <summary>On the right.</summary>
		Right
	}

}

namespace C1.Win.Calendar.Exceptions
{
	/// <summary>Thrown when a caption format names the same part (month, year, era) twice.</summary>
	public class CaptionValidationException : FormatException
	{
		public CaptionValidationException(string message) : base(message)
		{
		}
	}

	/// <summary>Thrown when a value of <typeparamref name="T"/> is one the code does not handle.</summary>
	public class UnsupportedValueException<T> : ArgumentException
	{
		public UnsupportedValueException(T value, string message) : base(message)
		{
			Value = value;
		}

		public T Value { get; }
	}
}

namespace C1.Win.Calendar.Accessibility
{
	using C1.Framework.Accessibility;

	/// <summary>Accessible object of the calendar control: its children are those of the calendar view inside.</summary>
	internal class CalendarViewAccessibleObject : C1ControlAccessibleObject
	{
		public CalendarViewAccessibleObject(C1CalendarView owner) : base(owner)
		{
		}

		public override AccessibleRole Role => AccessibleRole.Client;

		public override IAccessibleElementsHolder ElementsHolder =>
			Owner.Controls.Count > 0 ? (Owner.Controls[0] as XView)?.Element as IAccessibleElementsHolder : null;
	}

	/// <summary>Accessible object of the view that draws the calendar's elements.</summary>
	internal class ViewAccessibleObject : C1ControlAccessibleObject
	{
		public ViewAccessibleObject(XView owner) : base(owner)
		{
		}

		public override IAccessibleElementsHolder ElementsHolder => ((XView)Owner).Element as IAccessibleElementsHolder;
	}
}

namespace C1.Win.Calendar.UI
{
	internal static class ThemeStyleExtensions
	{
		/// <summary>A new element style holding the theme style's values (and its state styles).</summary>
		public static Style GetStyle(this C1.Win.Themes.BaseC1FrameworkStyle themeStyle)
		{
			var style = new Style();
			themeStyle.ApplyToStyle(style);
			return style;
		}
	}

	internal partial class EditorControlHostElement
	{
		/// <summary>Places the hosted control on the host view over the content area and shows it while the element is visible.</summary>
		public void UpdateControlBounds()
		{
			Control host = HostControl;
			if (_control == null || host == null)
				return;
			if (_control.Parent != host)
				host.Controls.Add(_control);
			Rectangle r = GetBounds(null, true);
			if (r != _lastBounds)
			{
				_lastBounds = r;
				_control.Bounds = r;
			}
			_control.Visible = IsVisible && r.Width > 0 && r.Height > 0;
		}
	}

	/// <summary>Style with a text font.</summary>
	public interface ITextStyle
	{
		Font Font { get; set; }
	}

	internal enum FormattedDateElementType
	{
		Text,
		Year,
		Month,
		Era
	}

	/// <summary>A month, year or era picker of the month title.</summary>
	internal interface IDatePicker
	{
		event EventHandler EndEdit;
		bool IsEditing { get; }
		DateTime GetCurrentMonth();
		void SetCurrentMonth(DateTime month);
		void FinishEdit(bool cancel);
	}

	/// <summary>The calendar element as its controller sees it.</summary>
	internal interface ICalendarElement
	{
		ICalendarViewModel ViewModel { get; }
		ICalendarProperties Model { get; }
		Control HostControl { get; }
		bool ShowHotkey { get; set; }
		bool IsMnemonic(char ch);
		void FinishEdit(bool cancel = true);
		MonthElement GetMonth(DateTime date);
		Element HitTest(Point point);
		IDay HitTestDay(Point point);
		bool IsArrowEnabled(bool isNext);
		void NextMonth();
		void PrevMonth();
	}
}

namespace C1.Win.Calendar.UI
{
	internal partial class ListPickerPopupForm
	{
		/// <summary>
		/// Closes the popups when the window is none of this application's (another program has
		/// the focus or the click); true when it closed them.
		/// </summary>
		private bool ClosePopupIfOtherWindowHasFocus(IntPtr hWnd)
		{
			if (hWnd == IntPtr.Zero || hWnd == Handle || Control.FromChildHandle(hWnd) != null)
				return false;
			CloseAllPopups();
			return true;
		}
	}
}

namespace C1.Win.Calendar.Accessibility
{
	/// <summary>Accessible object of the date edit: a drop-down control named after the date edit.</summary>
	internal class DateEditAccessibleObject : C1.Win.Input.Accessibility.DropDownControlBaseAccessibleObject
	{
		public DateEditAccessibleObject(C1DateEdit owner) : base(owner)
		{
		}

		protected override string DefaultName => "DateEdit";
	}
}

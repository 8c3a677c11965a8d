/*
 * Builds the tab beside each week row of the month view. It shows either the week number or a date
 * range for the seven days from the given start. The long text is used only when it fits the tab
 * at layout time; otherwise the short text is used. The tab is docked at the right edge, or fills
 * the panel under the full-width week tab style, and a left click shows that week's seven dates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Security.Cryptography;

using C1.Win.Input;
using C1.Win.Schedule;
using C1.Win.Schedule.Editor;
using C1.Win.Schedule.RecurrenceEditor;
using C1.Win.Schedule.Localization;

using C1.Framework;

using C1.Win.Schedule.UI.WindowsMobile;


namespace C1.Win.Schedule.UI
{
    /// <summary>
    /// Tab that shows a week in the month view.
    /// </summary>
    internal class WeekTab : C1.Framework.DockPanel
    {
		private BaseView _ownerView;
		private DateTime _start;
		private string _value;
		private string _valueShort;
		private VerticalValueElement _tab;

        private bool _fullWidth;

		internal WeekTab(C1.Framework.Style style, MonthGrid owner, DateTime day, C1.Framework.Style tabStyle)
		{
			_ownerView = owner._owner;
            // In full-width mode the tab also covers the day header band and fills the panel.
            _fullWidth = (_ownerView.Schedule.Theme.WeekTabStyle == WeekTabStyle.Office2016);
            RightToLeft = _ownerView.RightToLeft;
			WeekTabFormat wtf = ((MonthView)_ownerView).WeekTabFormat;

			Style = style;

			// calculate values
			CultureInfo ci = _ownerView.Schedule.CalendarInfo.CultureInfo;
			DateTimeFormatInfo dtfi = ci.DateTimeFormat;
			_start = day;
			DateTime end = _start.AddDays(6);
			string ds = dtfi.DateSeparator;
			// short
			if (wtf == WeekTabFormat.WeekNumber)
				_valueShort = _ownerView.Schedule.CalendarInfo.GetWeekOfYear(_start).ToString();
			else
			{
				// The year and separators are stripped from the short date pattern. For example,
				// "M/d/yyyy" with "/" becomes "M/d", and "dd.MM.yyyy" with "." becomes "d.MM".
				string format = dtfi.ShortDatePattern;
				format = format.Replace("y", "").Trim();
				format = format.Replace("Y", "").Trim();
				format = format.Replace("dd", "d").Trim();
				if (format.EndsWith(",") || format.EndsWith(ds))
					format = format.Remove(format.Length - 1, 1).Trim();
				if (format.StartsWith(",") || format.StartsWith(ds))
					format = format.Remove(0, 1).Trim();
				_valueShort = GetText(_start, end, format, ci);
			}
			// long
			if (wtf == WeekTabFormat.Long)
			{
				// The long form shortens full month names. For example, "MMMM d" becomes "MMM d".
				string format = dtfi.MonthDayPattern.Trim();
				format = format.Replace("MMMM", "MMM").Trim();
				format = format.Replace("dd", "d").Trim();
				_value = GetText(_start, end, format, ci);

				// when culture contains Unicode values then use short format
				foreach (char value in _value)
				{
					// Any OtherLetter character, such as a CJK ideograph, switches back to the
					// short text.
					if (char.GetUnicodeCategory(value) == UnicodeCategory.OtherLetter)
					{
						_value = _valueShort;
						break;
					}
				}
			}
			else
				_value = _valueShort;

			// template
            var dir = (wtf == WeekTabFormat.WeekNumber) ? TextDirection.Horz :
                (base.RightToLeft) ? TextDirection.VertUp : TextDirection.VertDown;
			_tab = new VerticalValueElement(tabStyle, _value, dir);
			_tab.HitTestable = true;
            AddChild(_tab, (_fullWidth) ? DockStyle.Fill : DockStyle.Right);

            // Focus
            Focusable = true;
            HitTestable = true;
            ShowFocusRectangle = false;
		}

		/// <summary>
		/// Across two months, both ends are formatted: Jan 30 to Feb 5 with "M/d" gives "1/30 -
		/// 2/5". Within one month, only the day number is printed at the end away from the month:
		/// "M/d" gives "1/3 - 9", and "d.MM" gives "3 - 9.01".
		/// </summary>
		private static string GetText(DateTime start, DateTime end, string format, CultureInfo culture)
		{
			var result = "";
			if (end.Month != start.Month)
				result = start.ToString(format, culture) + " - " + end.ToString(format, culture);
			else 
			{
				if (format.IndexOf("M") < format.IndexOf("d", StringComparison.OrdinalIgnoreCase))
					result = start.ToString(format, culture) + " - " + end.Day.ToString(culture);
                else
                    result = start.Day.ToString(culture) + " - " + end.ToString(format, culture);
			}
			return result;
		}

		protected override void LayoutChildren(Graphics g)
		{
			// Weeks scrolled out of view skip layout entirely.
			if (!_ownerView.Owner.IsInView(this))
				return;

			// render text
			_tab.SetDirty();
			var bounds = base.ContentBounds;
			// Unless full width, the tab starts below the day header. Its width is always
			// _dayHeaderHeight, at the right edge left-to-right and at the left edge
			// right-to-left.
			if (!_fullWidth)
			{
				// calculate
				bounds.Y += _ownerView._dayHeaderHeight;
				bounds.Height -= _ownerView._dayHeaderHeight;
			}
            if (!RightToLeft)
                bounds.X += bounds.Width - _ownerView._dayHeaderHeight;
			bounds.Width = _ownerView._dayHeaderHeight;
            
			// check text size
			if (_value != _valueShort && bounds.Height > 0 && bounds.Width > 0)
			{
				string value = _value;
				const TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.LeftAndRightPadding;
				// The text runs vertically, so its measured width is compared with the tab's
				// height.
				if (TextRenderer.MeasureText(g, value, _tab.Style.Font, bounds.Size, flags).Width > bounds.Height)
					value = _valueShort;
				_tab.Value = value;
			}

            _tab.SetBounds(g, bounds);
		}

		/// <summary>
		/// Handle click
		/// </summary>
		/// <param name="e">Event arguments</param>
		public override void OnClick(EventArgs e)
		{
			if (((MouseEventArgs)e).Button == MouseButtons.Left)
			{
				// The seven consecutive days from _start form the week shown on click.
				DateTime[] dates = new DateTime[7];
				dates[0] = _start;
				dates[1] = _start.AddDays(1);
				dates[2] = _start.AddDays(2);
				dates[3] = _start.AddDays(3);
				dates[4] = _start.AddDays(4);
				dates[5] = _start.AddDays(5);
				dates[6] = _start.AddDays(6);
				_ownerView.Schedule.ShowDates(dates);
			}
			base.OnClick(e);
		}
    }
}

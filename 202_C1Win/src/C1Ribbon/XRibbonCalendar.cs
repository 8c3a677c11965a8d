/*
 * Builds the month calendar shown in a date picker's popup as a 9 by 7 grid. Row 0 is a header
 * with year and month arrow buttons around a month caption, row 1 holds day names, rows 2 to 7
 * hold six weeks of day cells, and row 8 holds a today button. UpdateCalendar fills the cells from
 * the displayed month in _currentMonth. ApplyStyleSet or ApplyTheme then styles each cell from the
 * dates just written, which is why ScrollCalendar and SetToday call the popup's ApplyTheme right
 * after UpdateCalendar. Keys, the wheel, the arrows and day clicks either change the picker's
 * EditableValue or only scroll the displayed month.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
	// calendar control

	internal class XRibbonCalendar : GridPanel
	{
		// ** fields

		private XRibbonDatePicker _datePicker;
		private DockPanel _headerPanel;
		private MonthCaptionElement _monthCaptionElement;
		private ChangeMonthButton _prevMonthButton;
		private ChangeMonthButton _nextMonthButton;
		private ChangeYearButton _prevYearButton;
		private ChangeYearButton _nextYearButton;
		private RowPanel _bottomCell;
		private TodayDemoButton _todayDemoButton;
		/// <summary>
		/// First of the month being displayed; only its year and month are used, and it can differ
		/// from the picker's value after scrolling.
		/// </summary>
		private DateTime _currentMonth;

		// ** constructor

		internal XRibbonCalendar(XRibbonDatePicker datePicker) : base(9, 7)
		{
			_datePicker = datePicker;

			UniformColumnWidths = true;
			ShowFocusRectangle = false;
			HitTestable = true;
			Focusable = true;

			// Each arrow button gets its direction from the sign of its increment.
			_headerPanel = new DockPanel();
			_prevMonthButton = new ChangeMonthButton(this, -1);
			_nextMonthButton = new ChangeMonthButton(this, +1);
			_prevYearButton = new ChangeYearButton(this, -1);
			_nextYearButton = new ChangeYearButton(this, +1);
			_monthCaptionElement = new MonthCaptionElement(this);
			_bottomCell = new RowPanel();
			_todayDemoButton = new TodayDemoButton(this);

			_headerPanel.AddChild(_prevYearButton, DockStyle.Left);
			_headerPanel.AddChild(_nextYearButton, DockStyle.Right);
			_headerPanel.AddChild(_prevMonthButton, DockStyle.Left);
			_headerPanel.AddChild(_nextMonthButton, DockStyle.Right);
			_headerPanel.AddChild(_monthCaptionElement, DockStyle.Fill);

			_bottomCell.Children.Add(_todayDemoButton);

			_prevMonthButton.ToolTipText = Localization.Strings.Calendar.PreviousMonth;
			_nextMonthButton.ToolTipText = Localization.Strings.Calendar.NextMonth;
			_prevYearButton.ToolTipText = Localization.Strings.Calendar.PreviousYear;
			_nextYearButton.ToolTipText = Localization.Strings.Calendar.NextYear;

			// The header spans all seven columns.
			this[0, 0].Element = _headerPanel;
			this[0, 0].ColSpan = 7;

			for (int col = 0; col < 7; col++)
			{
				this[1, col].Element = new TextElement();
			}

			// Six weeks give 42 cells, enough for any month however it aligns with the first day
			// of the week.
			for (int row = 2; row < 8; row++)
			{
				for (int col = 0; col < 7; col++)
				{
					// Each day is wrapped in its own RowPanel so the panel can carry the cell
					// background and border (DayCell styles) while the DayElement carries the text
					// style (Day, DayToday, DayTrail).
					RowPanel rowPanel = new RowPanel();
					rowPanel.Children.Add(new DayElement(this));
					this[row, col].Element = rowPanel;
				}
			}

			this[8, 0].Element = _bottomCell;
			this[8, 0].ColSpan = 7;
		}

		// ** private service interface

		internal void SetToday()
		{
			DateTime today = DateTime.Now.Date;

			if (_datePicker.ValueIsNull || _datePicker.EditableValue != today)
				_datePicker.EditableValue = today;
			else
			{
				UpdateCalendar(true);
				_datePicker.PopupForm.ApplyTheme();
			}
		}

		/// <summary>
		/// Fills the day-name row and the 42 day cells; with updateCurrentMonth true the displayed
		/// month is first reset to the picker's value.
		/// </summary>
		internal void UpdateCalendar(bool updateCurrentMonth)
		{
			if (updateCurrentMonth)
			{
				_currentMonth = _datePicker.EditableValue;

				// Values in year 1 or year 9999 are replaced by today, which keeps the backward
				// and forward AddDays steps below inside DateTime's range.
				if (_currentMonth.Year < DateTime.MinValue.Year + 1 ||
					_currentMonth.Year > DateTime.MaxValue.Year - 1)
					_currentMonth = DateTime.Now.Date;
			}

			_monthCaptionElement.UpdateCaption();

			// set day headers (SunMon...) and date cells

			DateTime firstDateInCell = _currentMonth;
			System.Globalization.DateTimeFormatInfo dateFormat = _datePicker.DateFormat;

			// Steps back from the 1st to the configured first day of the week, e.g. a month
			// starting on a Wednesday with Sunday as first day backs up 3 days, so the grid starts
			// on the previous month's Sunday.
			firstDateInCell = new DateTime(firstDateInCell.Year, firstDateInCell.Month, 1);
			while (firstDateInCell.DayOfWeek != dateFormat.FirstDayOfWeek)
				firstDateInCell = firstDateInCell.AddDays(-1);

			DateTime lastDateInCell = firstDateInCell;

			// Day names are taken from the first seven cell dates, so the header order follows
			// FirstDayOfWeek.
			for (int col = 0; col < 7; col++)
			{
				((TextElement)this[1, col].Element).Text = dateFormat.GetShortestDayName(lastDateInCell.DayOfWeek);
				lastDateInCell = lastDateInCell.AddDays(1);
			}

			lastDateInCell = firstDateInCell;

			// Fills cells row by row, one day apart; cells before the 1st and after the month's
			// end receive dates of the neighbouring months.
			for (int row = 2; row < 8; row++)
			{
				for (int col = 0; col < 7; col++)
				{
					DayElement dayElement =
						(DayElement)((RowPanel)this[row, col].Element).Children[0];

					dayElement.Day = lastDateInCell;
					lastDateInCell = lastDateInCell.AddDays(1);
				}
			}
		}

		// ** protected service interface

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			XStyleSet xss = (XStyleSet) ds.Owner;

			RibbonStyle rs = xss.RibbonStyle;
			StyleColorSet cs = rs.ColorSet;

			switch (ds.Name)
			{
				case "Day": // element's native style
					ds.ForeColor = cs[StyleColor.CalendarText];
					return true;

				// Today adds a one-unit border and then falls through to Day for the text colour.
				case "DayToday":
					ds.Border = Util.ThickScale(1);
					ds.BorderBrush = cs.GetBrush(StyleColor.DayTodayBorder);
					goto case "Day";

				case "DayTrail":
					ds.ForeColor = cs[StyleColor.CalendarTextInactive];
					return true;

				// Here te is the cell's RowPanel, so the pressed state is read from its DayElement
				// child; pressed wins over hot, and a plain cell gets no background.
				case "DayCell":
					if (te.Children[0].IsPressed)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.CalendarPressedDay);
					else if (te.IsHot)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.CalendarHotDay);
					return true;

				// The cell holding the picker's value has a toggled background when idle, and a
				// border plus hot background when hovered.
				case "DayCellFocused":
					if (te.Children[0].IsPressed)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.CalendarPressedDay);
					else if (te.IsHot)
					{
						ds.Border = Util.ThickScale(1);
						ds.BorderBrush = cs.GetBrush(StyleColor.CalendarHotToggledBorder);
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.CalendarHotDay);
					}
					else
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.CalendarToggledDay);
					return true;
			}
			return false;
		}

		// Set all required styles and sizes to match the 'styles' attached to style set.
		internal void ApplyStyleSet(XStyleSet xss)
		{
			this.Style = xss[XCalendarStyles.PaneGrid];
			_headerPanel.Style = xss[XCalendarStyles.Header];
			_monthCaptionElement.Style = xss[XCalendarStyles.HeaderText];

			_prevMonthButton.ApplyStyleSet(xss);
			_nextMonthButton.ApplyStyleSet(xss);
			_prevYearButton.ApplyStyleSet(xss);
			_nextYearButton.ApplyStyleSet(xss);

			// Set when any style change alters font or padding, which can change the size the grid
			// needs.
			bool dirty = false;

			// setup day headers

			for (int col = 0; col < 7; col++)
			{
				if (SetStyle(this[1, col].Element, xss[XCalendarStyles.DayHeader]))
					dirty = true;
			}

			// setup day cells

			DateTime valueDate = _datePicker.EditableValue;
			DateTime nowDate = DateTime.Now.Date;

			for (int row = 2; row < 8; row++)
			{
				for (int col = 0; col < 7; col++)
				{
					RowPanel rowPanel = (RowPanel)this[row, col].Element;
					DayElement dayElement = (DayElement)rowPanel.Children[0];

					DateTime date = dayElement.Day;

					// Days outside the displayed month are styled as trailing even when they are
					// today; today is marked only inside the month and only when ShowToday is set.
					if (date.Month != _currentMonth.Month)
					{
						if (SetStyle(dayElement, xss[XCalendarStyles.DayTrail]))
							dirty = true;
					}
					else if (date == nowDate && _datePicker.ShowToday)
					{
						if (SetStyle(dayElement, xss[XCalendarStyles.DayToday]))
							dirty = true;
					}
					else
					{
						if (SetStyle(dayElement, xss[XCalendarStyles.Day]))
							dirty = true;
					}

					// This compares against the picker's EditableValue as it stands, so the
					// highlighted cell follows the value rather than the displayed month.
					if (date == valueDate)
					{
						if (SetStyle(rowPanel, xss[XCalendarStyles.DayCellFocused]))
							dirty = true;
					}
					else
					{
						if (SetStyle(rowPanel, xss[XCalendarStyles.DayCell]))
							dirty = true;
					}
				}
			}

			// setup bottom panel and today demo button

			if (_datePicker.ShowToday)
			{
				_bottomCell.Visible = true;
				_bottomCell.Style = xss[XCalendarStyles.BottomCell];

				_todayDemoButton.ApplyStyleSet(xss);
			}
			else
				_bottomCell.Visible = false;

			// auto-adjust panel layout according to the new sizes

			if (dirty)
			{
				foreach (Element column in Columns)
					column.AutoWidth = true;
				AutoWidth = true;
			}
		}

		// Set all required styles and sizes to match the 'theme'.
		internal void ApplyTheme(RibbonTheme theme)
		{
			// The host view's font is set on the clone and not on the style taken from the theme.
			this.Style = theme[CalendarStyles.PaneGrid].Clone();
			XView xv = HostControl as XView;
			if (xv != null)
				this.Style.Font = xv.Font;
			_headerPanel.Style = theme[CalendarStyles.Header];
			_monthCaptionElement.Style = theme[CalendarStyles.MonthCaption];

			_prevMonthButton.ApplyTheme(theme);
			_nextMonthButton.ApplyTheme(theme);
			_prevYearButton.ApplyTheme(theme);
			_nextYearButton.ApplyTheme(theme);

			bool dirty = false;

			// setup day headers

			for (int col = 0; col < 7; col++)
			{
				if (SetStyle(this[1, col].Element, theme[CalendarStyles.DayHeader]))
					dirty = true;
			}

			// setup day cells

			DateTime valueDate = _datePicker.EditableValue;
			DateTime nowDate = DateTime.Now.Date;
			Size curtain = theme[CalendarStyles.DayToday].BackImage.Size;

			for (int row = 2; row < 8; row++)
			{
				for (int col = 0; col < 7; col++)
				{
					RowPanel rowPanel = (RowPanel)this[row, col].Element;
					DayElement dayElement = (DayElement)rowPanel.Children[0];

					DateTime date = dayElement.Day;

					if (date.Month != _currentMonth.Month)
					{
						if (SetStyle(dayElement, theme[CalendarStyles.DayTrail]))
							dirty = true;
					}
					else if (date == nowDate && _datePicker.ShowToday)
					{
						if (SetStyle(dayElement, theme[CalendarStyles.DayToday]))
							dirty = true;
					}
					else
					{
						if (SetStyle(dayElement, theme[CalendarStyles.Day]))
							dirty = true;
					}

					if (date == valueDate)
					{
						if (SetStyle(rowPanel, theme[CalendarStyles.DayCellFocused]))
							dirty = true;
					}
					else
					{
						if (SetStyle(rowPanel, theme[CalendarStyles.DayCell]))
							dirty = true;
					}
				}
			}

			// setup bottom panel and today demo button

			if (_datePicker.ShowToday)
			{
				_bottomCell.Visible = true;
				_bottomCell.Style = theme[CalendarStyles.BottomCell];

				_todayDemoButton.ApplyTheme(theme);
			}
			else
				_bottomCell.Visible = false;

			// auto-adjust panel layout according to the new sizes

			if (dirty)
			{
				foreach (Element column in Columns)
					column.AutoWidth = true;
				AutoWidth = true;
			}
		}

		// ** private message handlers

		public override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyData)
			{
				case Keys.Return:
					_datePicker.CalendarCommitChanges();
					break;

				case Keys.Escape:
					_datePicker.CalendarCancelChanges();
					break;

				// In right-to-left layout Left and Right are swapped, so Left still moves toward
				// the visually left cell.
				case Keys.Left:
					IncDay(_datePicker.Rtl ? +1 : -1);
					break;

				case Keys.Right:
					IncDay(_datePicker.Rtl ? -1 : +1);
					break;

				// Up and Down move one week, i.e. one grid row.
				case Keys.Up:
					IncDay(-7);
					break;

				case Keys.Down:
					IncDay(+7);
					break;

				case Keys.PageUp:
					IncMonth(-1);
					break;

				case Keys.PageDown:
					IncMonth(+1);
					break;

				case Keys.Home:
					SetToday();
					break;

				case Keys.Control | Keys.PageUp:
					IncYear(-1);
					break;

				case Keys.Control | Keys.PageDown:
					IncYear(+1);
					break;

				default:
					return;
			}

			e.Handled = true;
		}

		/// <summary>
		/// Scrolls only the displayed month without changing the value. A wheel turn toward the
		/// user (negative delta) moves forward, and Control scrolls by year. Other modifiers do
		/// nothing, yet the event is still reported as handled.
		/// </summary>
		public override bool OnMouseWheel(MouseEventArgs e)
		{
			Keys modKeys = Control.ModifierKeys;

			if (modKeys == Keys.None)
				ScrollCalendar(e.Delta < 0 ? +1 : -1, false);
			else if (modKeys == Keys.Control)
				ScrollCalendar(e.Delta < 0 ? +1 : -1, true);

			return true;
		}

		// ** private service interface

		private bool SetStyle(Element element, Style style)
		{
			Style oldStyle = element.Style;

			element.Style = style;

			if (oldStyle == null)
				return style != null;

			return !object.Equals(oldStyle.Font, style.Font) ||
					!object.Equals(oldStyle.Padding, style.Padding);
		}

		// ** properties

		private DateTime CurrentMonth
		{
			get { return _currentMonth; }
			set { _currentMonth = value; }
		}

		// ** private service interface

		private void ScrollCalendar(int delta, bool scrollYear)
		{
			if (CanChange(_currentMonth, delta))
			{
				_currentMonth = scrollYear ?
					_currentMonth.AddYears(delta) :
					_currentMonth.AddMonths(delta);

				UpdateCalendar(false);
				_datePicker.PopupForm.ApplyTheme();
			}
		}

		/// <summary>
		/// The year, month and day steps below change EditableValue itself, so the selection moves;
		/// the grid is not refreshed here.
		/// </summary>
		private void IncYear(int delta)
		{
			DateTime date = _datePicker.EditableValue;

			if (CanChange(date, delta))
				_datePicker.EditableValue = date.AddYears(delta);
		}

		private void IncMonth(int delta)
		{
			DateTime date = _datePicker.EditableValue;

			if (CanChange(date, delta))
				_datePicker.EditableValue = date.AddMonths(delta);
		}

		private void IncDay(int delta)
		{
			DateTime date = _datePicker.EditableValue;

			if (CanChange(date, delta))
				_datePicker.EditableValue = date.AddDays(delta);
		}

		// ** private helpers

		private static bool CanChange(DateTime date, int increment)
		{
			int year = date.Year;
			bool canChange = true;

			if (increment < 0)
				canChange = year > DateTime.MinValue.Year + 1;
			else if (increment > 0)
				canChange = year < DateTime.MaxValue.Year - 1;

			return canChange;
		}

		private XRibbonDatePicker DatePicker
		{
			get { return _datePicker; }
		}

		// ** child element classes

		private class ChangeMonthButton : RepeatButtonElement
		{
			private XRibbonCalendar _owner;
			private Element _innerElement;
			private int _increment;

			internal ChangeMonthButton(XRibbonCalendar owner, int increment)
			{
				_owner = owner;
				_increment = increment;

				_innerElement = new Element();
				Children.Add(_innerElement);
			}

			/// <summary>
			/// Colours the arrow glyph by state, with pressed before hot before normal; the sign of
			/// the increment picks the previous or next glyph, and the right-to-left flag is passed
			/// to the glyph lookup.
			/// </summary>
			protected override bool UpdateStyle(DynamicStyle ds, Element te)
			{
				RibbonStyle rs = ((XStyleSet) ds.Owner).RibbonStyle;

				switch (ds.Name)
				{
					case "PrevNextArrow":
						StyleColor styleColor;

						if (IsPressed)
							styleColor = StyleColor.CalendarArrowGlyphPressed;
						else if (IsHot)
							styleColor = StyleColor.CalendarArrowGlyphHot;
						else
							styleColor = StyleColor.CalendarArrowGlyph;

						ds.BackImage = rs.GlyphSet.GetColored(_increment < 0 ? StyleGlyph.PrevMonthArrowColored : StyleGlyph.NextMonthArrowColored, rs.ColorSet[styleColor], ds.RightToLeft);
						return true;

					default:
						return false;
				}
			}

			// Set all required styles and sizes to match the 'styles' attached to style set.
			internal void ApplyStyleSet(XStyleSet xss)
			{
				RibbonStyle rs = xss.RibbonStyle;

				Size arrowSize;

				// The button size is the arrow glyph's size inflated by the button style; the
				// inner element takes the glyph's size.
				if (_increment < 0)
				{
					Style = xss[XCalendarStyles.PrevButton];
					arrowSize = rs.GlyphSet.GetSize(StyleGlyph.PrevMonthArrow);
				}
				else
				{
					Style = xss[XCalendarStyles.NextButton];
					arrowSize = rs.GlyphSet.GetSize(StyleGlyph.NextMonthArrow);
				}

				this.Size = this.Style.Inflate(arrowSize);

				_innerElement.Style = xss[XCalendarStyles.PrevNextArrow];
				_innerElement.Size = arrowSize;
			}

			// Set all required styles and sizes to match the 'theme'.
			internal void ApplyTheme(RibbonTheme theme)
			{
				Style = theme[CalendarStyles.ImageCell];
				Size = Util.SizeScale(16, 13);

				if (_increment < 0)
					_innerElement.Style = theme[CalendarStyles.PrevMonth];
				else
					_innerElement.Style = theme[CalendarStyles.NextMonth];
				_innerElement.Size = Util.SizeScale(_innerElement.Style.BackImage.Size);
			}

			/// <summary>
			/// Clicks only scroll the view (scrollYear false) and never change the selected value.
			/// </summary>
			protected override void OnClick()
			{
				_owner.ScrollCalendar(_increment, false);
			}

			/// <summary>
			/// The XOR is true only when the hot flag changed; the new state is then copied to the
			/// inner arrow element.
			/// </summary>
			protected override void OnStateChanged(ElementFlags oldFlags)
			{
				if (IsHot ^ ((oldFlags & ElementFlags.IsHot) == ElementFlags.IsHot))
					_innerElement.IsHot = IsHot;
			}
		}

		/// <summary>
		/// Same as ChangeMonthButton but scrolls by whole years and uses the year arrow glyphs.
		/// </summary>
		private class ChangeYearButton : RepeatButtonElement
		{
			private XRibbonCalendar _owner;
			private Element _innerElement;
			private int _increment;

			internal ChangeYearButton(XRibbonCalendar owner, int increment)
			{
				_owner = owner;
				_increment = increment;

				_innerElement = new Element();
				Children.Add(_innerElement);
			}

			protected override bool UpdateStyle(DynamicStyle ds, Element te)
			{
				RibbonStyle rs = ((XStyleSet) ds.Owner).RibbonStyle;

				switch (ds.Name)
				{
					case "PrevNextArrow":
						StyleColor styleColor;

						if (IsPressed)
							styleColor = StyleColor.CalendarArrowGlyphPressed;
						else if (IsHot)
							styleColor = StyleColor.CalendarArrowGlyphHot;
						else
							styleColor = StyleColor.CalendarArrowGlyph;

						ds.BackImage = rs.GlyphSet.GetColored(_increment < 0 ? StyleGlyph.PrevYearArrowColored : StyleGlyph.NextYearArrowColored, rs.ColorSet[styleColor], ds.RightToLeft);
						return true;

					default:
						return false;
				}
			}

			// Set all required styles and sizes to match the 'styles' attached to style set.
			internal void ApplyStyleSet(XStyleSet xss)
			{
				RibbonStyle rs = xss.RibbonStyle;

				Size arrowSize;

				if (_increment < 0)
				{
					Style = xss[XCalendarStyles.PrevButton];
					arrowSize = rs.GlyphSet.GetSize(StyleGlyph.PrevYearArrow);
				}
				else
				{
					Style = xss[XCalendarStyles.NextButton];
					arrowSize = rs.GlyphSet.GetSize(StyleGlyph.NextYearArrow);
				}

				this.Size = this.Style.Inflate(arrowSize);

				_innerElement.Style = xss[XCalendarStyles.PrevNextArrow];
				_innerElement.Size = arrowSize;

			}

			// Set all required styles and sizes to match the 'theme'.
			internal void ApplyTheme(RibbonTheme theme)
			{
				Style = theme[CalendarStyles.ImageCell];
				// Slightly wider than the month button's 16 by 13.
				Size = Util.SizeScale(19, 13);

				if (_increment < 0)
					_innerElement.Style = theme[CalendarStyles.PrevYear];
				else
					_innerElement.Style = theme[CalendarStyles.NextYear];
				_innerElement.Size = Util.SizeScale(_innerElement.Style.BackImage.Size);
			}

			/// <summary>
			/// Passes scrollYear true, so the displayed month moves by whole years.
			/// </summary>
			protected override void OnClick()
			{
				_owner.ScrollCalendar(_increment, true);
			}

			protected override void OnStateChanged(ElementFlags oldFlags)
			{
				if (IsHot ^ ((oldFlags & ElementFlags.IsHot) == ElementFlags.IsHot))
					_innerElement.IsHot = IsHot;
			}
		}

		/// <summary>
		/// Shows the displayed month in the header.
		/// </summary>
		private class MonthCaptionElement : TextElement
		{
			private XRibbonCalendar _owner;

			internal MonthCaptionElement(XRibbonCalendar owner)
			{
				_owner = owner;
			}

			internal void UpdateCaption()
			{
				// Uses the year-month ("Y") pattern of the picker's DateFormat, read from the
				// owner's displayed month.
				Text = _owner.CurrentMonth.ToString("Y", _owner.DatePicker.DateFormat);
			}
		}

		/// <summary>
		/// A day cell's content, showing its day number while holding the full date.
		/// </summary>
		internal class DayElement : ValueElement
		{
			private XRibbonCalendar _calendar;
			private DateTime _date;

			public DayElement(XRibbonCalendar calendar)
			{
				_calendar = calendar;
				base.HitTestable = true;
				base.Focusable = false;
			}

			public DateTime Day
			{
				get { return _date; }
				set
				{
					// Only the day number is displayed; the full date stays in _date for styling
					// and clicks.
					base.Value = value.Day; // 'Value' displays text
					_date = value;
				}
			}

			/// <summary>
			/// A left click selects the clicked date and commits it. A date in year 3 to 9997 is
			/// accepted, as is a date in the displayed month whatever its year.
			/// </summary>
			public override void OnMouseUp(MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left)
				{
					IsPressed = false;

					DateTime date = Day;

					if ((date.Year > DateTime.MinValue.Year + 1 && date.Year < DateTime.MaxValue.Year - 1) ||
						(date.Month == _calendar._currentMonth.Month))
					{
						XRibbonDatePicker dp = _calendar.DatePicker;
						dp.EditableValue = date;
						dp.CalendarCommitChanges();
					}
				}
			}
		}

		/// <summary>
		/// Bottom button showing a today sample box and today's date text; clicking it selects
		/// today.
		/// </summary>
		private class TodayDemoButton : ButtonElement
		{
			private XRibbonCalendar _owner;
			private RowPanel _innerDemo;
			private TextElement _innerText;

			internal TodayDemoButton(XRibbonCalendar owner)
			{
				_owner = owner;

				_innerDemo = new RowPanel();
				_innerText = new TextElement();

				Children.Add(_innerDemo);
				Children.Add(_innerText);
			}

			protected override bool UpdateStyle(DynamicStyle ds, Element te)
			{
				StyleColorSet cs = ((XStyleSet)ds.Owner).RibbonStyle.ColorSet;

				switch (ds.Name)
				{
					// Mirrors the outer DayToday border so the sample box looks like the today
					// cell.
					case "DayToday": // same visual features as DayToday style of day element
						ds.Border = Util.ThickScale(1);
						ds.BorderBrush = cs.GetBrush(StyleColor.DayTodayBorder);
						return true;
				}
				return false;
			}

			// Set all required styles and sizes to match the 'styles' attached to style set.
			internal void ApplyStyleSet(XStyleSet xss)
			{
				Style = xss[XCalendarStyles.TodayDemo];

				_innerDemo.Style = xss[XCalendarStyles.DayToday];
				// The sample box has a fixed 24 by 15 size.
				_innerDemo.Size = new Size(24, 15);

				_innerText.Style = xss[XCalendarStyles.TodayDemoText];

				string format = _owner.DatePicker.Format;
				DateTime now = DateTime.Now.Date;

				// An empty picker format falls back to the short date pattern; otherwise the
				// picker's own format string is used.
				format = format.Length == 0 ? now.ToShortDateString() : now.ToString(format);

				// The localized today text is used as a composite format string with the formatted
				// date as its argument.
				_innerText.Text = string.Format(Localization.Strings.Calendar.Today, format);
			}

			// Set all required styles and sizes to match the 'theme'.
			internal void ApplyTheme(RibbonTheme theme)
			{
				Style = theme[CalendarStyles.TodayDemo];

				_innerDemo.Style = theme[CalendarStyles.DayToday];
				_innerDemo.Size = new Size(24, 15);

				_innerText.Style = theme[RibbonStyles.InnerText];

				string format = _owner.DatePicker.Format;
				DateTime now = DateTime.Now.Date;

				format = format.Length == 0 ? now.ToShortDateString() : now.ToString(format);

				_innerText.Text = string.Format(Localization.Strings.Calendar.Today, format);
			}

			protected override void OnClick()
			{
				// Same action as the Home key.
				_owner.SetToday();
			}
		}
	}
}

/*
 * A drop-down month calendar for a date picker, laid out as a 9×7 grid: a header row with year and
 * month arrows around a caption, a row of weekday names, six week rows of day cells, and a bottom
 * row showing today. The displayed month (_currentMonth) and the picker's EditableValue are
 * separate. Wheel and arrow-button scrolling change only the displayed month, while keys, day
 * clicks and the Today button change the value. UpdateCalendar fills every cell's date and
 * ApplyStyleSet then picks styles from those dates, so the fill must come first. UpdateStyle
 * supplies colors and brushes for the dynamic style names used by the cells.
 */
using System;
using System.Drawing;

using C1.Framework;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Internal.
    /// </summary>
    class XInputCalendar : GridPanel
    {
        #region Ctors

        /// <summary>
        /// Builds a fixed grid of 9 rows and 7 columns. Row 0 is the header spanning all columns,
        /// row 1 holds day names, rows 2–7 hold 42 day cells, and row 8 is the bottom row. Six week
        /// rows always suffice: a month starts at most 6 columns into its first row, and 6 + 31 =
        /// 37 ≤ 42.
        /// </summary>
        internal XInputCalendar(XInputDatePicker datePicker)
            : base(9, 7)
        {
            _datePicker = datePicker;

            UniformColumnWidths = true;
            ShowFocusRectangle = false;
            HitTestable = true;
            Focusable = true;

            _headerPanel = new DockPanel();
            _prevMonthButton = new ChangeMonthButton(this, -1);
            _nextMonthButton = new ChangeMonthButton(this, 1);
            _prevYearButton = new ChangeYearButton(this, -1);
            _nextYearButton = new ChangeYearButton(this, 1);
            _monthCaptionElement = new MonthCaptionElement(this);
            _bottomCell = new RowPanel();
            _todayDemoButton = new TodayDemoButton(this);

            _headerPanel.AddChild(_prevYearButton, DockStyle.Left);
            _headerPanel.AddChild(_nextYearButton, DockStyle.Right);
            _headerPanel.AddChild(_prevMonthButton, DockStyle.Left);
            _headerPanel.AddChild(_nextMonthButton, DockStyle.Right);
            _headerPanel.AddChild(_monthCaptionElement, DockStyle.Fill);

            _bottomCell.Children.Add(_todayDemoButton);

            _prevMonthButton.ToolTipText = Localization.DesignStrings.Misc.PreviousMonth;
            _nextMonthButton.ToolTipText = Localization.DesignStrings.Misc.NextMonth;
            _prevYearButton.ToolTipText = Localization.DesignStrings.Misc.PreviousYear;
            _nextYearButton.ToolTipText = Localization.DesignStrings.Misc.NextYear;

            this[0, 0].Element = _headerPanel;
            this[0, 0].ColSpan = 7;

            for (int i = 0; i < 7; i++)
                this[1, i].Element = new TextElement();

            // Each day cell is a RowPanel wrapping one DayElement. Later code casts Children[0] to
            // DayElement, so the wrapper must keep the day as its first child. The wrapper carries
            // the cell background style and the DayElement carries the text style.
            for (int i = 2; i < 8; i++)
                for (int j = 0; j < 7; j++)
                {
                    RowPanel cell = new RowPanel();
                    cell.Children.Add(new DayElement(this));
                    this[i, j].Element = cell;
                }

            this[8, 0].Element = _bottomCell;
            this[8, 0].ColSpan = 7;
        }
        #endregion Ctors

        #region Methods

        /// <summary>
        /// Used by the Home key and the Today button. When the value already equals today,
        /// assigning it again is skipped and the grid is refreshed and re-themed here instead,
        /// which also scrolls the view back to today's month.
        /// </summary>
        internal void SetToday()
        {
            DateTime today = DateTime.Now.Date;
            if (_datePicker.ValueIsNull || _datePicker.EditableValue != today)
                // ensure editable value updated
                _datePicker.EditableValue = today;
            else
            {
                UpdateCalendar(true);
                _datePicker.PopupForm.ApplyTheme();
            }
        }

        /// <summary>
        /// With updateCurrentMonth true, the view jumps to the month of the current value; false
        /// keeps a month the user scrolled to. Years below 2 or above 9998 are replaced by today
        /// because the grid reaches up to 6 days before the 1st and about 41 days past the grid
        /// start. January of year 1 could need dates before DateTime.MinValue, and AddDays would
        /// then throw.
        /// </summary>
        internal void UpdateCalendar(bool updateCurrentMonth)
        {
            if (updateCurrentMonth)
            {
                _currentMonth = _datePicker.EditableValue;
                if (_currentMonth.Year < 2 || _currentMonth.Year > 9998)
                    _currentMonth = DateTime.Now.Date;
            }

            _monthCaptionElement.UpdateCaption();

            DateTime day = _currentMonth;
            DateTimeFormatInfo format = _datePicker.DateFormat;
            // Backs up from the 1st to the culture's first day of the week. If the 1st is a
            // Wednesday and FirstDayOfWeek is Sunday, three steps back give the grid start, so the
            // first row shows three trailing days of the previous month; if the 1st is already
            // that weekday, no step is taken.
            day = new DateTime(day.Year, day.Month, 1);
            DayOfWeek first = format.FirstDayOfWeek;
            while (day.DayOfWeek != first)
                day = day.AddDays(-1);

            DateTime header = day;
            // Day names come from seven consecutive dates starting at the grid start, so the
            // header order follows FirstDayOfWeek of DateFormat.
            for (int c = 0; c < 7; c++)
            {
                ((TextElement)this[1, c].Element).Text = format.GetShortestDayName(header.DayOfWeek);
                header = header.AddDays(1);
            }

            header = day;
            // Fills all 42 cells with consecutive dates, row by row, left to right.
            for (int r = 2; r < 8; r++)
                for (int c = 0; c < 7; c++)
                {
                    ((DayElement)((RowPanel)this[r, c].Element).Children[0]).Day = header;
                    header = header.AddDays(1);
                }
        }

        /// <summary>
        /// Returns true when the dynamic style name was handled here and false to leave other names
        /// to other handlers.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            InputStyle style = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet colors = style.ColorSet;
            switch (ds.Name)
            {
                case "Day":
                    ds.ForeColor = colors[StyleColor.CalendarText];
                    return true;
                // Today gets a one-unit border and then jumps to the "Day" case, so it also gets
                // the normal calendar text color.
                case "DayToday":
                    ds.Border = new Thickness(1, 1, 1, 1);
                    ds.BorderBrush = colors.GetBrush(StyleColor.DayTodayBorder);
                    goto case "Day";
                case "DayTrail":
                    ds.ForeColor = colors[StyleColor.CalendarTextInactive];
                    return true;

                // te is the cell wrapper: the pressed state is read from its DayElement child, the
                // hot state from the wrapper itself. Pressed wins over hot, and with neither the
                // back brush is left as the style has it.
                case "DayCell":
                    if (te.Children[0].IsPressed)
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.CalendarPressedDay);
                    else if (te.IsHot)
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.CalendarHotDay);
                    return true;
                // Style for the cell holding the selected value. Pressed wins, hot adds a border
                // with the hot brush, and otherwise the toggled brush marks the selection.
                case "DayCellFocused":
                    if (te.Children[0].IsPressed)
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.CalendarPressedDay);
                    else if (te.IsHot)
                    {
                        ds.Border = new Thickness(1, 1, 1, 1);
                        ds.BorderBrush = colors.GetBrush(StyleColor.CalendarHotToggledBorder);
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.CalendarHotDay);
                    }
                    else
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.CalendarToggledDay);
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Reads the dates and _currentMonth set by UpdateCalendar, so it styles whatever dates
        /// were last filled in.
        /// </summary>
        internal void ApplyStyleSet(XStyleSet xss)
        {
            this.Style = xss[XCalendarStyles.PaneGrid];
            _headerPanel.Style = xss[XCalendarStyles.Header];
            _monthCaptionElement.Style = xss[XCalendarStyles.HeaderText];
            _prevMonthButton.ApplyStyleSet(xss);
            _nextMonthButton.ApplyStyleSet(xss);
            _prevYearButton.ApplyStyleSet(xss);
            _nextYearButton.ApplyStyleSet(xss);

            for (int c = 0; c < 7; c++)
            {
                this[1, c].Element.Style = xss[XCalendarStyles.DayHeader];
                Columns[c].AutoWidth = true;
            }

            // The selection check below compares full DateTime values, so the selected day is
            // highlighted even when it falls among trailing days.
            DateTime selectedDay = _datePicker.EditableValue;
            DateTime today = DateTime.Now.Date;
            for (int r = 2; r < 8; r++)
                for (int c = 0; c < 7; c++)
                {
                    RowPanel cell = (RowPanel)this[r, c].Element;
                    DayElement day = (DayElement)cell.Children[0];
                    DateTime dt = day.Day;
                    // Only the month number is compared, which is enough because 42 consecutive
                    // days can never reach the same month number in another year.
                    if (dt.Month != _currentMonth.Month)
                        day.Style = xss[XCalendarStyles.DayTrail];
                    else if (dt == today && _datePicker.ShowToday)
                        day.Style = xss[XCalendarStyles.DayToday];
                    else
                        day.Style = xss[XCalendarStyles.Day];
                    if (dt == selectedDay)
                        cell.Style = xss[XCalendarStyles.DayCellFocused];
                    else
                        cell.Style = xss[XCalendarStyles.DayCell];
                }

            // With ShowToday off, the bottom row is hidden and today's day keeps the plain "Day"
            // style.
            if (_datePicker.ShowToday)
            {
                _bottomCell.Visible = true;
                _bottomCell.Style = xss[XCalendarStyles.BottomCell];
                _todayDemoButton.ApplyStyleSet(xss);
            }
            else
                _bottomCell.Visible = false;
        }

        /// <summary>
        /// Matching uses KeyData, so a key combined with a modifier not listed here (such as
        /// Shift+PageUp) falls to default. Default returns without setting Handled, which leaves
        /// the key for other handlers.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Enter:
                    _datePicker.CalendarCommitChanges();
                    break;
                case Keys.Escape:
                    _datePicker.CalendarCancelChanges();
                    break;
                // Left and Right swap direction in right-to-left layout so the arrow keys follow
                // the visual order of the grid.
                case Keys.Left:
                    IncDay(RightToLeft ? 1 : -1);
                    break;
                case Keys.Right:
                    IncDay(RightToLeft ? -1 : +1);
                    break;
                // Up and Down move the value by seven days, one grid row.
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
                case Keys.PageUp | Keys.Control:
                    IncYear(-1);
                    break;
                case Keys.PageDown | Keys.Control:
                    IncYear(+1);
                    break;
                case Keys.Home:
                    SetToday();
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Changes only the displayed month or year, never the value. Wheeling toward the user
        /// (negative Delta) moves forward. Other modifier combinations do nothing, yet the event is
        /// still reported as handled.
        /// </summary>
        public override bool OnMouseWheel(MouseEventArgs e)
        {
            switch (Control.ModifierKeys)
            {
                case Keys.None: // scroll month
                    ScrollCalendar(e.Delta < 0 ? 1 : -1, false);
                    break;
                case Keys.Control: // scroll year
                    ScrollCalendar(e.Delta < 0 ? 1 : -1, true);
                    break;
            }
            return true;
        }
        #endregion Methods

        #region Properties

        private DateTime CurrentMonth
        {
            get { return _currentMonth; }
            set { _currentMonth = value; }
        }

        /// <summary>
        /// Moves the view without touching EditableValue, which is why it passes false to
        /// UpdateCalendar, and then re-themes the popup. The range check uses the displayed month,
        /// not the value.
        /// </summary>
        private void ScrollCalendar(int delta, bool scrollYear)
        {
            if (CanChange(_currentMonth, delta))
            {
                _currentMonth = scrollYear ? _currentMonth.AddYears(delta) : _currentMonth.AddMonths(delta);
                UpdateCalendar(false);
                _datePicker.PopupForm.ApplyTheme();
            }
        }

        /// <summary>
        /// Unlike the arrow buttons, these helpers move the selected value itself.
        /// </summary>
        private void IncYear(int increment)
        {
            DateTime dt = _datePicker.EditableValue;
            if (CanChange(dt, increment))
                _datePicker.EditableValue = dt.AddYears(increment);
        }

        private void IncMonth(int increment)
        {
            DateTime dt = _datePicker.EditableValue;
            if (CanChange(dt, increment))
                _datePicker.EditableValue = dt.AddMonths(increment);
        }
        
        private void IncDay(int increment)
        {
            DateTime dt = _datePicker.EditableValue;
            if (CanChange(dt, increment))
                _datePicker.EditableValue = dt.AddDays((double)increment);
        }

        /// <summary>
        /// Only the year and the sign of the step are checked, not the step size. Year 2 blocks any
        /// backward step and year 9998 any forward one, and a zero step always passes. Because the
        /// largest step is one year, starting inside 2..9998 keeps results there. For example, year
        /// 3 minus one year gives year 2, and any further backward step is then refused.
        /// </summary>
        private static bool CanChange(DateTime date, int increment)
        {
            int year = date.Year;
            bool rc = true;
            if (increment < 0)
                rc = year > 2;
            else if (increment > 0)
                rc = year < 9998;
            return rc;
        }

        private XInputDatePicker DatePicker
        {
            get { return _datePicker; }
        }
        #endregion Properties

        #region Nested

        /// <summary>
        /// The sign of _increment chooses the previous or next style and glyph, and clicks scroll
        /// the view by that many months.
        /// </summary>
        private class ChangeMonthButton : RepeatButtonElement
        {
            private XInputCalendar _owner;
            private Element _innerElement;
            private int _increment;

            internal ChangeMonthButton(XInputCalendar owner, int increment)
            {
                _owner = owner;
                _increment = increment;
                _innerElement = new Element();
                this.Children.Add(_innerElement);
            }

            protected override bool UpdateStyle(DynamicStyle ds, Element te)
            {
                InputStyle style = ((XStyleSet)ds.Owner).InputStyle;
                switch (ds.Name)
                {
                    // Style of the inner arrow element. Its glyph color follows this button's
                    // state, pressed over hot over normal, and RightToLeft is passed so the glyph
                    // can match the layout direction.
                    case "PrevNextArrow":
                        {
                            StyleColor stColor;
                            if (IsPressed)
                                stColor = StyleColor.CalendarArrowGlyphPressed;
                            else if (IsHot)
                                stColor = StyleColor.CalendarArrowGlyphHot;
                            else
                                stColor = StyleColor.CalendarArrowGlyph;
                            StyleGlyph stGlyph = _increment < 0 ? StyleGlyph.PrevMonthArrow : StyleGlyph.NextMonthArrow;
                            ds.BackImage = style.GlyphSet.GetColored(stGlyph, style.ColorSet[stColor], ds.RightToLeft);
                            return true;
                        }
                    default:
                        return false;
                }
            }

            internal void ApplyStyleSet(XStyleSet xss)
            {
                InputStyle style = xss.InputStyle;
                Size size;
                if (_increment < 0)
                {
                    this.Style = xss[XCalendarStyles.PrevButton];
                    size = style.GlyphSet.GetSize(StyleGlyph.PrevMonthArrow);
                }
                else
                {
                    this.Style = xss[XCalendarStyles.NextButton];
                    size = style.GlyphSet.GetSize(StyleGlyph.NextMonthArrow);
                }

                // The glyph size is zoomed, then the button is made larger by its own style's
                // inflation, while the inner element keeps exactly the glyph size.
                size = xss.ZoomSize(size);
                Size = Style.Inflate(size);
                _innerElement.Style = xss[XCalendarStyles.PrevNextArrow];
                _innerElement.Size = size;
            }

            protected override void OnClick()
            {
                _owner.ScrollCalendar(_increment, false);
            }

            /// <summary>
            /// Copies IsHot to the inner arrow element only when it differs from the bit tested in
            /// the previous flags.
            /// </summary>
            protected override void OnStateChanged(ElementFlags oldFlags)
            {
                if (IsHot != (((int)oldFlags & 512) == 512))
                    _innerElement.IsHot = IsHot;
            }
        }

        /// <summary>
        /// Same shape as ChangeMonthButton, but it uses the year glyphs and scrolls the view by
        /// years.
        /// </summary>
        private class ChangeYearButton : RepeatButtonElement
        {
            private XInputCalendar _owner;
            private Element _innerElement;
            private int _increment;

            internal ChangeYearButton(XInputCalendar owner, int increment)
            {
                _owner = owner;
                _increment = increment;
                _innerElement = new Element();
                this.Children.Add(_innerElement);
            }

            protected override bool UpdateStyle(DynamicStyle ds, Element te)
            {
                InputStyle style = ((XStyleSet)ds.Owner).InputStyle;
                switch (ds.Name)
                {
                    case "PrevNextArrow":
                        {
                            StyleColor stColor;
                            if (IsPressed)
                                stColor = StyleColor.CalendarArrowGlyphPressed;
                            else if (IsHot)
                                stColor = StyleColor.CalendarArrowGlyphHot;
                            else
                                stColor = StyleColor.CalendarArrowGlyph;
                            StyleGlyph stGlyph = _increment < 0 ? StyleGlyph.PrevYearArrow : StyleGlyph.NextYearArrow;
                            ds.BackImage = style.GlyphSet.GetColored(stGlyph, style.ColorSet[stColor], ds.RightToLeft);
                            return true;
                        }
                    default:
                        return false;
                }
            }

            internal void ApplyStyleSet(XStyleSet xss)
            {
                InputStyle style = xss.InputStyle;
                Size size;
                if (_increment < 0)
                {
                    this.Style = xss[XCalendarStyles.PrevButton];
                    size = style.GlyphSet.GetSize(StyleGlyph.PrevYearArrow);
                }
                else
                {
                    this.Style = xss[XCalendarStyles.NextButton];
                    size = style.GlyphSet.GetSize(StyleGlyph.NextYearArrow);
                }

                size = xss.ZoomSize(size);
                Size = Style.Inflate(size);
                _innerElement.Style = xss[XCalendarStyles.PrevNextArrow];
                _innerElement.Size = size;
            }

            protected override void OnClick()
            {
                _owner.ScrollCalendar(_increment, true);
            }

            protected override void OnStateChanged(ElementFlags oldFlags)
            {
                if (IsHot != (((int)oldFlags & 512) == 512))
                    _innerElement.IsHot = IsHot;
            }
        }

        private class MonthCaptionElement : TextElement
        {
            private XInputCalendar _owner;

            internal MonthCaptionElement(XInputCalendar owner)
            {
                _owner = owner;
            }

            internal void UpdateCaption()
            {
                // The "Y" standard format gives the year-month pattern of the picker's DateFormat,
                // based on the displayed month rather than the value.
                this.Text = _owner.CurrentMonth.ToString("Y", _owner.DatePicker.DateFormat);
            }
        }

        /// <summary>
        /// A single day cell: Value holds the day number shown, while _date keeps the full date for
        /// clicks and styling.
        /// </summary>
        internal class DayElement : ValueElement
        {
            private XInputCalendar _calendar;
            private DateTime _date;

            public DayElement(XInputCalendar calendar)
            {
                _calendar = calendar;
                HitTestable = true;
                Focusable = false;
            }

            public DateTime Day
            {
                get { return _date; }
                set
                {
                    Value = value.Day;
                    _date = value;
                }
            }

            public override void OnMouseUp(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    IsPressed = false;
                    DateTime dt = this.Day;
                    // && binds tighter than ||. A click therefore commits when the year lies
                    // strictly between 2 and 9998, or when the day belongs to the displayed month,
                    // so trailing days next to the extreme years are ignored.
                    if (dt.Year > 2 && dt.Year < 9998 || dt.Month == _calendar._currentMonth.Month)
                    {
                        XInputDatePicker dp = _calendar.DatePicker;
                        dp.EditableValue = dt;
                        dp.CalendarCommitChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Bottom-row button made of a sample box styled like today's cell and a caption with
        /// today's date; clicking it selects today.
        /// </summary>
        private class TodayDemoButton : ButtonElement
        {
            private XInputCalendar _owner;
            private RowPanel _innerDemo;
            private TextElement _innerText;

            internal TodayDemoButton(XInputCalendar owner)
            {
                _owner = owner;
                _innerDemo = new RowPanel();
                _innerText = new TextElement();
                this.Children.Add(_innerDemo);
                this.Children.Add(_innerText);
            }

            protected override bool UpdateStyle(DynamicStyle ds, Element te)
            {
                StyleColorSet colors = ((XStyleSet)ds.Owner).InputStyle.ColorSet;
                if (ds.Name == "DayToday")
                {
                    ds.Border = new Thickness(1, 1, 1, 1);
                    ds.BorderBrush = colors.GetBrush(StyleColor.DayTodayBorder);
                    return true;
                }
                return false;
            }

            internal void ApplyStyleSet(XStyleSet xss)
            {
                InputStyle style = xss.InputStyle;
                this.Style = xss[XCalendarStyles.TodayDemo];
                _innerDemo.Style = xss[XCalendarStyles.DayToday];
                // The sample box gets a fixed 24×15 size scaled by the style set's zoom.
                _innerDemo.Size = xss.ZoomSize(24, 15);
                _innerText.Style = xss[XCalendarStyles.TodayDemoText];
                string format = _owner.DatePicker.Format;
                DateTime today = DateTime.Now.Date;
                // An empty picker Format falls back to the culture's short date, otherwise today
                // is formatted with that custom format before being placed into the localized
                // caption.
                format = format.Length == 0 ? today.ToShortDateString() : today.ToString(format);
                _innerText.Text = string.Format(Localization.DesignStrings.Misc.TodayX, format);
            }

            protected override void OnClick()
            {
                _owner.SetToday();
            }
        }
        #endregion Nested

        #region Data

        private XInputDatePicker _datePicker;
        private DockPanel _headerPanel;
        private MonthCaptionElement _monthCaptionElement;
        private ChangeMonthButton _prevMonthButton, _nextMonthButton;
        private ChangeYearButton _prevYearButton, _nextYearButton;
        private RowPanel _bottomCell;
        private TodayDemoButton _todayDemoButton;
        /// <summary>
        /// The month shown in the grid. It can differ from EditableValue after scrolling, and only
        /// its year and month are used.
        /// </summary>
        private DateTime _currentMonth;
        #endregion Data
    }
}

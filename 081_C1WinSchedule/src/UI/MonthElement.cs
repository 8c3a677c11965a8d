/*
 * Lays out one month of the calendar as an 8×8 grid. Row 0 is a header with previous/next buttons
 * and month/year pickers, row 1 holds the seven day-name headers, and rows 2 to 7 hold six weeks
 * of day cells with a week-number cell in column 0. BuildCalendar creates all these elements from
 * the owning CalendarElement's theme and CalendarInfo, while UpdateCalendar only re-dates the
 * existing day cells. The buttons and pickers write back to the owner's CurrentMonth, offset by
 * how many months this element lies after it. GetStyle picks each day's look and lets the
 * calendar's Owner adjust it through BeforeDayFormat.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

namespace C1.Win.Schedule.UI
{
    internal class MonthElement : C1.Framework.GridPanel
    {
        internal CalendarElement _owner;
        private DateTime _currMonth;
        private BrowseButton _buttonPrev;
        private BrowseButton _buttonNext;
        private bool _buttonPrevVisible;
        private bool _buttonNextVisible;
        private DateListPicker _monthPicker;
        private DateListPicker _yearPicker;
        private C1.Framework.Style _weekNumberStyle;
        private bool _first;
        private bool _last;
        private DateTime _firstDay;
        private static Cursor _rightCursor;

        /// <summary>
        /// The week-number cursor is loaded once for the type from an embedded resource and is
        /// shared by every instance's week-number style.
        /// </summary>
        static MonthElement()
        {
            using (Stream s = C1.Framework.ResourceLoader.GetStream(typeof(MonthElement).Assembly, "right.cur"))
            {
                _rightCursor = new Cursor(s);
            }
        }

        internal MonthElement(CalendarElement owner, DateTime month) : base(8, 8)
        {
            UniformColumnWidths = true;

            _owner = owner;
            // Layout is mirrored only when the owner is right-to-left and also has
            // RightToLeftLayout set.
            RightToLeft = ((C1.Framework.Element)owner).RightToLeft && owner.RightToLeftLayout;

            this.Style = new C1.Framework.Style();
            this.Style.HorizontalAlignment = C1.Framework.Alignment.Center;

            // The month is normalised to its first day at midnight. GetFirstDay and the
            // trailing-day tests compare against this value.
            _currMonth = new DateTime(month.Year, month.Month, 1);
            // Leading days, trailing days and both buttons start out shown.
            _first = _last = _buttonPrevVisible = _buttonNextVisible = true;

            Focusable = false;

            // The buttons carry increments of -1 and +1 months, which the click handler reads.
            _buttonPrev = new BrowseButton(_owner.Theme.Button, -1);
            _buttonNext = new BrowseButton(_owner.Theme.Button, 1);
            _buttonPrev.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(_BrowseButtonClick);
            _buttonNext.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(_BrowseButtonClick);

            // The second argument is the picker's Step. BuildCalendar later resets the year
            // picker's Step to 12 or 1, depending on the header format.
            _monthPicker = new DateListPicker(_currMonth, 1);
            _yearPicker = new DateListPicker(new DateTime(_currMonth.Year, 1, 1), 12);
            _monthPicker.UserChangedCurrentDate += new EventHandler(_monthPicker_DateChanged);
            _yearPicker.UserChangedCurrentDate += new EventHandler(_yearPicker_DateChanged);

            // Refresh builds the whole grid, so the element is usable straight after construction
            // and FirstDay is already set.
            Refresh();
        }

        private void _BrowseButtonClick(object sender, BrowseButtonClickEventArgs e)
        {
            // An increment of zero jumps both the selected date and the displayed month to today.
            if (e.Increment == 0)
            {
                _owner.SelectedDate = DateTime.Today;
                _owner.CurrentMonth = DateTime.Today;
                return;
            }
            // In right-to-left mode the sign is flipped, so the -1 button moves forward one month.
            _owner.CurrentMonth = _owner.CurrentMonth.AddMonths(((C1.Framework.Element)_owner).RightToLeft ? -e.Increment : e.Increment);
        }

        private void _yearPicker_DateChanged(object sender, EventArgs e)
        {
            // months is how far this element's month lies after the owner's. For example, an owner
            // on January and this element on March gives 2, and subtracting it puts the owner
            // where the picked date would place this element.
            int months = 12 * (CurrentMonth.Year - _owner.CurrentMonth.Year) + CurrentMonth.Month - _owner.CurrentMonth.Month;
            // With Step 1 (a year-only header) the picker's date is used as is. Otherwise only its
            // year is taken and this element's month is kept: picking 2025 for a March element
            // that is 2 months after the owner builds March 2025, and the owner moves to January
            // 2025.
            if (_yearPicker.Step == 1)
            {
                _owner.CurrentMonth = _yearPicker.CurrentDate.AddMonths(-months);
            }
            else
            {
                _owner.CurrentMonth = new DateTime(_yearPicker.CurrentDate.Year, CurrentMonth.Month, 1).AddMonths(-months);
            }
        }

        private void _monthPicker_DateChanged(object sender, EventArgs e)
        {
            int months = 12 * (CurrentMonth.Year - _owner.CurrentMonth.Year) + CurrentMonth.Month - _owner.CurrentMonth.Month;
            // This uses the same offset as the year picker. If this element is 2 months after the
            // owner and the user picks May, the owner moves to March.
            _owner.CurrentMonth = _monthPicker.CurrentDate.AddMonths(-months);
        }


        internal void Refresh()
        {
            // The grid takes the theme's common style but draws no border, background colour,
            // gradient or image of its own.
            this.Style = _owner.Theme.Common.Clone();
            this.Style.Border = new C1.Framework.Thickness(0);
            this.Style.BackColor = Color.Transparent;
            this.Style.GradientMode = GradientMode.None;
            this.Style.BackImage = null;
            BuildCalendar();
        }

        internal DateTime CurrentMonth
        {
            get
            {
                return _currMonth;
            }
            set
            {
                // Any day maps to the first of its month, so setting the 15th of the shown month
                // changes nothing and triggers no rebuild.
                DateTime other = new DateTime(value.Year, value.Month, 1);
                if (_currMonth != other)
                {
                    _currMonth = other;
                    BuildCalendar();
                }
            }
        }

        internal bool ShowHeader
        {
            get
            {
                // Row 0 is the header row that holds the buttons and pickers.
                return Rows[0].Visible;
            }
            set
            {
                Rows[0].Visible = value;
            }
        }

        internal bool ShowPrev
        {
            get
            {
                return _buttonPrevVisible;
            }
            set
            {
                if (_buttonPrevVisible != value)
                {
                    _buttonPrevVisible = value;
                }
                // The button is restyled only when it is shown. Its text is cleared when the theme
                // has an image, and the theme's symbol is used otherwise.
                if (value)
                {
                    _buttonPrev.Style = _owner.Theme.Button;
                    if (_owner.Theme.ImagePrevious != null)
                    {
                        _buttonPrev.Image = _owner.Theme.ImagePrevious;
                        _buttonPrev.Text = string.Empty;
                    }
                    else
                    {
                        _buttonPrev.Image = null;
                        _buttonPrev.Text = _owner.Theme.SymbolPrevious.ToString();
                    }
                }
                _buttonPrev.Visible = value;
            }
        }

        internal bool ShowNext
        {
            get
            {
                return _buttonNextVisible;
            }
            set
            {
                if (_buttonNextVisible != value)
                {
                    _buttonNextVisible = value;
                }
                // This mirrors ShowPrev for the next button, using the theme's next image or
                // symbol.
                if (value)
                {
                    _buttonNext.Style = _owner.Theme.Button;
                    if (_owner.Theme.ImageNext != null)
                    {
                        _buttonNext.Image = _owner.Theme.ImageNext;
                        _buttonNext.Text = string.Empty;
                    }
                    else
                    {
                        _buttonNext.Image = null;
                        _buttonNext.Text = _owner.Theme.SymbolNext.ToString();
                    }
                }
                _buttonNext.Visible = value;
            }
        }

        /// <summary>
        /// When true, previous-month days fill the first row, and a month that starts exactly on
        /// the week start gets a whole extra leading week. When false, those cells stay empty.
        /// Changing the value rebuilds the grid.
        /// </summary>
        internal bool First
        {
            get
            {
                return _first;
            }
            set
            {
                if (_first != value)
                {
                    _first = value;
                    BuildCalendar();
                }
            }
        }

        /// <summary>
        /// When true, next-month days fill the remaining cells. When false, cells after the month's
        /// end are left empty. Changing the value rebuilds the grid.
        /// </summary>
        internal bool Last
        {
            get
            {
                return _last;
            }
            set
            {
                if (_last != value)
                {
                    _last = value;
                    BuildCalendar();
                }
            }
        }

        /// <summary>
        /// This is set as a side effect of GetFirstDay, so it reflects the most recent build or
        /// update.
        /// </summary>
        internal DateTime FirstDay
        {
            get
            {
                return _firstDay;
            }
        }

        internal DateTime LastDay
        {
            get
            {
                // The grid has six rows of seven days, so the last date is 41 days after FirstDay,
                // even when trailing rows were cleared.
                return _firstDay.AddDays(6 * 7 - 1);
            }
        }

        /// <summary>
        /// Theme styles are cloned before being altered here, so changes stay on this cell. The
        /// method returns whatever style the BeforeDayFormat handler leaves in the args.
        /// </summary>
        internal C1.Framework.Style GetStyle(CalendarDayElement day)
        {
            CalendarTheme theme = _owner.Theme;
            C1.Framework.Style style = (C1.Framework.Style)theme.Day.Clone();

            DateTime cur = day.Day.Date;

            // Days outside the shown month start from DayTrail and only borrow parts of the other
            // styles: the selected back brush, the bold font and the today border.
            if (cur.Month != CurrentMonth.Month)
            {
                style = (C1.Framework.Style)theme.DayTrail.Clone();

                if (theme.DaySelected != null && _owner._selection.Contains(cur))
                {
                    style.BackBrush = theme.DaySelected.BackBrush;
                }
                if (theme.DayBold != null && _owner._boldedDates.Contains(cur))
                {
                    style.Font = theme.DayBold.Font;
                }
                if (theme.DayToday != null)
                {
                    if (!theme.DayToday.Border.IsEmpty)
                    {
                        if (cur == DateTime.Today)
                        {
                            style.Border = theme.DayToday.Border;
                            style.BorderBrush = theme.DayToday.BorderBrush;
                        }
                    }
                }
            }
            else
            {
                // For days in the shown month, each later check replaces the whole style, so the
                // last matching rule wins. The order is non-working day, then selected, then
                // selected-and-bold, then bold, then today.
                if (theme.DayWeekend != null && !_owner.CalendarInfo.IsWorkingDay(cur))
                {
                    style = (C1.Framework.Style)theme.DayWeekend.Clone();
                }

                if (_owner._selection.Contains(cur))
                {
                    if (theme.DaySelected != null)
                        style = (C1.Framework.Style)theme.DaySelected.Clone();
                    if (theme.DaySelectedBold != null && _owner._boldedDates.Contains(cur))
                        style = (C1.Framework.Style)theme.DaySelectedBold.Clone();
                }
                // Bold overrides selected unless DaySelectedBold exists. For example, a selected,
                // bolded day with no DaySelectedBold ends with the DayBold style.
                if (_owner._boldedDates.Contains(cur))
                {
                    if (!(_owner._selection.Contains(cur) && theme.DaySelectedBold != null))
                    {
                        if (theme.DayBold != null)
                        {
                            style = (C1.Framework.Style)theme.DayBold.Clone();
                        }
                    }
                }
                if (theme.DayToday != null && cur == DateTime.Today)
                {
                    // A today style with a border is layered onto the style chosen so far, keeping
                    // its colours. Without a border, DayToday replaces that style and only the
                    // bold font is carried over.
                    if (!theme.DayToday.Border.IsEmpty)
                    {
                        style = (C1.Framework.Style)style.Clone();
                        style.Border = theme.DayToday.Border;
                        style.BorderBrush = theme.DayToday.BorderBrush;
                        style.Padding = theme.DayToday.Padding;
                    }
                    else
                    {
                        style = (C1.Framework.Style)theme.DayToday.Clone();
                        if (_owner._boldedDates.Contains(cur) &&
                            theme.DayBold != null)
                        {
                            style.Font = theme.DayBold.Font;
                        }
                    }
                }
            }

            BeforeDayFormatEventArgs args = new BeforeDayFormatEventArgs(cur, style);
            // The calendar's Owner can replace or edit the style through BeforeDayFormat before it
            // is used.
            _owner.Owner.OnBeforeDayFormat(args);
            return args.Style;
        }

        internal void UpdateCalendar()
        {
            // This re-dates the existing day cells in place instead of creating new ones. Each Day
            // assignment also restyles its cell.
            _monthPicker.CurrentDate = CurrentMonth;
            _yearPicker.CurrentDate = new DateTime(CurrentMonth.Year, 1, 1);
            DateTime cur = GetFirstDay();
            for (int r = 2; r < Rows.Count; r++)
            {
                int c = 1;
                for (int i = 0; i < 7; i++)
                {
                    // Cells emptied by First, Last or row clearing are skipped, but the date still
                    // advances, so every column stays on its weekday.
                    CalendarDayElement de = this[r, c].Element as CalendarDayElement;
                    if (de != null)
                    {
                        de.Day = cur;
                    }
                    c++;
                    cur = cur.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Column 0 holds week-number elements, so the cast yields null there. The match uses exact
        /// DateTime equality, so a date with a time part finds no cell. Null is also returned when
        /// the date is not shown.
        /// </summary>
        internal CalendarDayElement GetDayElement(DateTime day)
        {
            for (int r = 2; r < Rows.Count; r++)
            {
                for (int c = 0; c < 8; c++)
                {
                    CalendarDayElement element = this[r, c].Element as CalendarDayElement;
                    if (element != null && element.Day == day)
                        return element;
                }
            }
            return null;
        }

        private void OnSelectionChanged()
        {
            _owner.OnSelectionChanged(true);
        }

        private DateTime GetFirstDay()
        {
            DateTime cur = new DateTime(_currMonth.Year, _currMonth.Month, 1);
            // This steps back to the culture's week start. For example, a month beginning on a
            // Wednesday with a Monday week start gives the Monday two days earlier.
            while (cur.DayOfWeek != _owner.CalendarInfo.WeekStart)
            {
                cur = cur.AddDays(-1);
            }
            // With First set, a month starting on the week start would show no previous-month
            // days, so one full leading week is added.
            if (First && cur == _currMonth)
            {
                cur = cur.AddDays(-7);
            }
            // The value is cached for FirstDay, LastDay and BuildCalendar, which reads _firstDay
            // after calling this method.
            _firstDay = cur;
            return cur;
        }

        private void CreateDayHeader(DateTime day, CultureInfo info, string format, int col)
        {
            string text;
            // "dddd" gives full day names, "ddd" gives abbreviated ones, and any other format
            // gives the culture's shortest names.
            if ("dddd".Equals(format))
            {
                text = info.DateTimeFormat.GetDayName(day.DayOfWeek);
            }
            else
                if ("ddd".Equals(format))
            {
                text = info.DateTimeFormat.GetAbbreviatedDayName(day.DayOfWeek);
            }
            else
            {
                text = info.DateTimeFormat.GetShortestDayName(day.DayOfWeek);
            }
            C1.Framework.TextElement element = new C1.Framework.TextElement(_owner.Theme.DayHeader, text);
            this[1, col].Element = element;
        }

        internal void BuildCalendar()
        {
            C1.Schedule.CalendarInfo info = _owner.CalendarInfo;
            CultureInfo ci = info.CultureInfo;
            // The buttons and pickers are reused across builds while their containers are created
            // anew, so they are detached from the old panels first.
            _buttonPrev.SetParent(null);
            _buttonNext.SetParent(null);
            _monthPicker.SetParent(null);
            _yearPicker.SetParent(null);

            _buttonPrev.Style = _buttonNext.Style = _owner.Theme.Button;
            if (_owner.Theme.ImagePrevious != null)
            {
                _buttonPrev.Image = _owner.Theme.ImagePrevious;
            }
            else
            {
                _buttonPrev.Text = _owner.Theme.SymbolPrevious.ToString();
            }
            if (_owner.Theme.ImageNext != null)
            {
                _buttonNext.Image = _owner.Theme.ImageNext;
            }
            else
            {
                _buttonNext.Text = _owner.Theme.SymbolNext.ToString();
            }

            C1.Framework.Style sp = new C1.Framework.Style();
            sp.Padding = _owner.Theme.Header.Padding;
            sp.HorizontalAlignment = _owner.Theme.Header.HorizontalAlignment;
            sp.VerticalAlignment = _owner.Theme.Header.VerticalAlignment;

            int buttonHeight = -1;
            using (Graphics g = _owner.Owner.CreateGraphics())
            {
                Size s = new C1.Framework.TextElement(_buttonPrev.Style).Measure(g, "MM");
                // Button height is the height of the text "MM" in the button style plus its
                // padding, border and margins. Both buttons get this height.
                buttonHeight = s.Height + _buttonPrev.Style.Padding.Height + _buttonPrev.Style.Border.Height + _buttonPrev.Style.Margins.Height;
                _buttonPrev.Height = _buttonNext.Height = buttonHeight;
            }

            C1.Framework.DockPanel dockPanel = new C1.Framework.DockPanel((C1.Framework.Style)_owner.Theme.Header.Clone());
            dockPanel.Style.Padding = new C1.Framework.Thickness(0);
            this[0, 0].Element = dockPanel;
            // The header cell spans every column of the grid.
            this[0, 0].ColSpan = Columns.Count;
            // Right-to-left swaps the docking, which puts the previous button on the right.
            dockPanel.AddChild(_buttonPrev, _owner.RightToLeft ? System.Windows.Forms.DockStyle.Right : System.Windows.Forms.DockStyle.Left);
            dockPanel.AddChild(_buttonNext, _owner.RightToLeft ? System.Windows.Forms.DockStyle.Left : System.Windows.Forms.DockStyle.Right);

            _monthPicker.BeginUpdate();
            _yearPicker.BeginUpdate();

            _monthPicker.CurrentDate = CurrentMonth;
            _yearPicker.CurrentDate = new DateTime(CurrentMonth.Year, 1, 1);
            _yearPicker.Step = 12;
            _yearPicker.ItemCount = _monthPicker.ItemCount = _owner.Owner.DropDownMonthCount;
            _monthPicker.Culture = _yearPicker.Culture = ci;

            string format = _owner.Theme.Header.Format;
            C1.Framework.RowPanel panel = new C1.Framework.RowPanel();
            panel.Style = sp;
            panel.Style.ChildSpacing = new Size(6, 0);
            // The header format decides the picker order and is split between the two pickers. For
            // example, "MMMM yyyy" splits at the first y (in either case) into "MMMM" and "yyyy".
            if (format.StartsWith("M"))
            {
                // Month and year picker
                panel.Children.Add(_monthPicker);
                if (format.Contains("y") || format.Contains("Y"))
                {
                    _monthPicker.Format = format.Substring(0, format.IndexOf("y", StringComparison.OrdinalIgnoreCase)).Trim();
                    _yearPicker.Format = format.Substring(format.IndexOf("y", StringComparison.OrdinalIgnoreCase)).Trim();
                    panel.Children.Add(_yearPicker);
                }
                else
                {
                    // only month picker
                    _monthPicker.Format = format;
                }
            }
            else
            {
                // year and month picker
                panel.Children.Add(_yearPicker);
                // Here the split uses only an upper-case M, so "yyyy MMMM" gives "yyyy" and
                // "MMMM". A format with no M leaves just the year picker.
                if (format.Contains("M"))
                {
                    _yearPicker.Format = format.Substring(0, format.IndexOf("M")).Trim();
                    _monthPicker.Format = format.Substring(format.IndexOf("M")).Trim();
                    panel.Children.Add(_monthPicker);
                }
                else
                {
                    // only year picker
                    _yearPicker.Step = 1;
                    // A year-only header steps one month at a time instead of twelve, and
                    // _yearPicker_DateChanged then uses the picked date directly.
                    _yearPicker.Format = format;
                }
            }

            _monthPicker.EndUpdate();
            _yearPicker.EndUpdate();

            dockPanel.AddChild(panel, DockStyle.Fill);
            // Visibility comes from the stored flags that ShowPrev and ShowNext keep.
            _buttonPrev.Visible = _buttonPrevVisible;
            _buttonNext.Visible = _buttonNextVisible;

            _weekNumberStyle = (C1.Framework.Style)_owner.Theme.DayHeader.Clone();
            _weekNumberStyle.VerticalAlignment = C1.Framework.Alignment.Bottom;
            _weekNumberStyle.Border = new C1.Framework.Thickness(0, 0, 1, 0);
            _weekNumberStyle.Cursor = _rightCursor;
            Font f = _weekNumberStyle.Font ?? System.Drawing.SystemFonts.DefaultFont;
            float fsize = f.Size;
            // Week numbers use a smaller font: 12 pt gives 9 pt, while anything up to 9 pt drops
            // to 6 pt.
            fsize = fsize <= 9f ? 6f : fsize - 3f;
            _weekNumberStyle.Font = new Font(f.Name, fsize, f.Style);
            _weekNumberStyle.Format = "d";

            // Day headers start at the grid's first day, so the first column is the week-start
            // day.
            DateTime day = GetFirstDay();
            int c = 1;
            for (int i = 0; i < 7; i++)
            {
                CreateDayHeader(day, ci, _owner.Theme.DayHeader.Format, c);
                c++;
                day = day.AddDays(1);
            }

            day = _firstDay;
            DateTime nextMonth = CurrentMonth.AddMonths(1);
            if (Last)
            {
                // The grid holds 42 days, and a shorter span with Last set moves the end out by a
                // week. For example, a 28-day month that starts on the week start, with First set,
                // spans 35 days; the end moves 7 days on, so the sixth row shows the next month's
                // first week.
                if ((nextMonth.Subtract(day)).TotalDays < 42) // if always show full month
                    nextMonth = nextMonth.AddDays(7);
            }
            for (int r = 2; r < Rows.Count; r++)
            {
                // Rows after the end date are cleared.
                if (day.Date >= nextMonth)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        this[r, i].Element = null;
                    }
                    continue;
                }
                WeekNumberElement we;
                // Without week numbers the cell still gets a blank WeekNumberElement, so clicking
                // that column still selects the week.
                if (_owner.ShowWeekNumbers)
                {
                    we = new WeekNumberElement(_weekNumberStyle, info.GetWeekOfYear(day), day);
                }
                else
                {
                    we = new WeekNumberElement(_weekNumberStyle, day);
                }
                this[r, 0].Element = we;
                c = 1;
                for (int i = 0; i < 7; c++, day = day.AddDays(1), i++)
                {
                    // Without First, previous-month days are left empty. Without Last, any day
                    // after the month's last minute is left empty, which catches next-month days
                    // because every day falls at midnight.
                    if (!_first && day.Date < CurrentMonth)
                    {
                        this[r, c].Element = null;
                        continue;
                    }
                    if (!_last && day.Date > CurrentMonth.AddMonths(1).AddMinutes(-1))
                    {
                        this[r, c].Element = null;
                        continue;
                    }
                    // Each cell is created with its date and styled before being placed.
                    // UpdateCalendar then syncs the pickers.
                    CalendarDayElement de = new CalendarDayElement(day);
                    de.Style = GetStyle(de);
                    this[r, c].Element = de;
                }
            }

            UpdateCalendar();
        }

        public override void Layout(System.Drawing.Graphics g)
        {
            Size s = System.Windows.Forms.TextRenderer.MeasureText(g, "22", _weekNumberStyle.Font);
            // With week numbers shown, column 0 is as wide as two digits plus the style's border
            // and padding. Otherwise it is set to 1, so it takes almost no space.
            Columns[0].Width = _owner.ShowWeekNumbers ? s.Width + _weekNumberStyle.Border.Width + _weekNumberStyle.Padding.Width : 1;
            base.Layout(g);
        }

    }
}

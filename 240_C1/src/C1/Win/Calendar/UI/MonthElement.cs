/*
 * Lays out one month of the calendar as a grid of day cells, a line of weekday names, optional
 * week numbers and a month title that holds the navigation element. When day titles sit left or
 * right, the layout is transposed and each week becomes a column. The constructor sizes the grid
 * and places the title, then fills the weeks. The fill, refresh and style methods recompute the
 * same row and column offsets from the stored positions, so they must stay in step with the
 * constructor. Days that are not in their default state are kept in a set, so UpdateDays can
 * refresh and restyle them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.CalendarView;
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
    using Win = System.Windows.Forms;
    internal class MonthElement : GridPanel, IAccessibleElement
    {
        #region Fields
        /// <summary>
        /// Set from the constructor; if it is null, Owner looks it up among the parent elements on
        /// first use.
        /// </summary>
        private CalendarElement _owner;
        /// <summary>
        /// These layout settings are copied from the view model once and never re-read, so the grid
        /// keeps the shape they gave it at construction.
        /// </summary>
        private readonly Position _monthTitlePosition;
        private readonly bool _showWeekNumbers;
        private readonly Position _dayTitlePosition;
        /// <summary>
        /// Weeks in display order; a week's index equals its row (or column) minus the first week
        /// row (or column).
        /// </summary>
        private readonly IWeek[] _weeks;
        /// <summary>
        /// Days whose IsDefault is false, added by GetDay and rebuilt by UpdateDays, so they can be
        /// refreshed from the model on the next update.
        /// </summary>
        private HashSet<IDay> _flaggetDays;
        #endregion Fields

        public MonthElement(CalendarElement owner, DateTime month, IWeek[] weeks, ICalendarViewModel viewModel)
        {
            AccessibleObject = new ElementAccessibleObject(this);
            Month = month;
            _flaggetDays = new HashSet<IDay>();
            _owner = owner;
            _dayTitlePosition = viewModel.DayTitlePosition;
            _showWeekNumbers = viewModel.ShowWeekNumbers;
            _monthTitlePosition = viewModel.MonthTitlePosition;
            _weeks = weeks;

            // For Top or Bottom there are seven weekday columns and one row per week plus one row
            // for the names; Left or Right swaps the roles. Example: 6 weeks, day titles Top, week
            // numbers on gives 8 columns and 7 rows before the month title adds its own row.
            switch (_dayTitlePosition)
            {
                case Position.Top:
                case Position.Bottom:
                    for (var i = 0; i < 7; i++)
                    {
                        Columns.Add();
                    }

                    for (var i = 0; i < weeks.Length + 1; i++)
                    {
                        Rows.Add();
                    }

                    // The week-number column is added before InitMonthNavigation runs, so the
                    // title's ColSpan, taken from Columns.Count, also covers it.
                    if (_showWeekNumbers)
                    {
                        Columns.Add();
                    }

                    break;
                case Position.Left:
                case Position.Right:
                    for (var i = 0; i < 8; i++)
                    {
                        Rows.Add();
                    }

                    for (var i = 0; i < weeks.Length + 1; i++)
                    {
                        Columns.Add();
                    }

                    if (_showWeekNumbers)
                    {
                        Rows.Add();
                    }

                    break;
            }

            // Order matters: the title element must exist before UpdateStyle is called on it, and
            // the row or column it adds must exist before InitWeeks, whose offsets already count
            // it.
            InitMonthNavigation(month);
            InitWeeks();
            MonthNavigationElement.UpdateStyle();
        }

        #region Public members

        /// <summary>
        /// Represents the date of one month of the calendar
        /// </summary>
        public DateTime Month { get; private set; }

        /// <summary>
        /// Gets the month title element with the navigation arrows
        /// </summary>
        public MonthNavigationElement MonthNavigationElement { get; private set; }

        /// <summary>
        /// Gets the owning calendar element.
        /// </summary>
        public CalendarElement Owner
        {
            get
            {
                if (_owner == null)
                {
                    // Reached only when the constructor was given a null owner; the result is
                    // cached in the field.
                    _owner = (CalendarElement)GetParentOfType(typeof(CalendarElement));
                }

                return _owner;
            }
        }

        public void SetArrowButtonsVisible(bool visible)
        {
            SetArrowNextVisible(visible);
            SetArrowPrevVisible(visible);
        }

        public void SetArrowNextVisible(bool visible)
        {
            MonthNavigationElement.ArrowNext.Visible = visible;
        }

        public void SetArrowPrevVisible(bool visible)
        {
            MonthNavigationElement.ArrowPrev.Visible = visible;
        }

        /// <summary>
        /// Merges the given day data into this month's own week days, then restyles and repaints.
        /// Days outside the span from the first non-empty week's first day to the last non-empty
        /// week's last day are ignored. Days flagged earlier are refreshed from the model first,
        /// and dropped from the set once they are default again.
        /// </summary>
        public void UpdateDays(List<IDay> days, ICalendarProperties model)
        {
            DateTime date;
            date = Week.FirstNotEmpty(_weeks).FirstDay.Date;
            // Rebuilt from year, month and day so the time of day is dropped and the range check
            // compares whole dates; a first day carrying a time still yields a midnight minDate.
            var minDate = new DateTime(date.Year, date.Month, date.Day);
            date = Week.LastNotEmpty(_weeks).LastDay.Date;
            var maxDate = new DateTime(date.Year, date.Month, date.Day);

            // updating flagged days
            foreach (IDay day in _flaggetDays)
            {
                // The return value is not used; the call is made on each day already in the set
                // before the set is filtered on IsDefault below.
                model.GetDay(day);
            }

            // cleaning flagged days
            var collection = _flaggetDays.Where(x => !x.IsDefault);
            // The lazy Where is materialized into a new set that keeps only the days still not
            // default after the refresh above.
            _flaggetDays = new HashSet<IDay>(collection);

            // new set of flagged days
            foreach (IDay day in days)
            {
                // The range is inclusive: a day equal to minDate or maxDate is processed.
                if (!(minDate > day.Date || maxDate < day.Date))
                {
                    foreach (IWeek w in _weeks)
                    {
                        // The incoming day is not stored itself. Its data is merged into the
                        // week's own IDay, and that object goes into the set. A date found in
                        // several weeks is merged into each one.
                        if (w.Days.Contains(day.Date))
                        {
                            var cDay = w[day.Date];
                            cDay.Merge(day);
                            if (!_flaggetDays.Contains(cDay))
                            {
                                _flaggetDays.Add(cDay);
                            }
                        }
                    }
                }
            }

            // Restyle before invalidating, so the repaint shows the merged flags.
            UpdateDaysStyle();
            Invalidate();
        }

        /// <summary>
        /// Updates the visual style
        /// of the days and of the month title.
        /// </summary>
        public void UpdateStyle()
        {
            UpdateDaysStyle();
            MonthNavigationElement.UpdateStyle();
        }
        #endregion Public members

        #region Interanal members
        /// <summary>
        /// Creates elements for the days that became visible.
        /// </summary>
        public void UpdateVisibleDays()
        {
            // Acts only when the view model's CheckMonth accepts these weeks for Month; otherwise
            // nothing changes.
            if (Owner.ViewModel.CheckMonth(_weeks, Month))
            {
                switch (_dayTitlePosition)
                {
                    case Position.Top:
                    case Position.Bottom:
                        UpdateVisibleDaysPositionTopBottom();
                        break;
                    case Position.Left:
                    case Position.Right:
                        UpdateVisibleDaysPositionRightLeft();
                        break;
                }
            }
        }

        #endregion

        #region Internal functions

        /// <summary>
        /// Pushes the current styles from the day view model and the theme onto every day,
        /// weekday-name and week-number element. Columns and the panel are switched to AutoWidth
        /// only when at least one SetStyle call returns true, so unchanged styles cause no
        /// re-measure.
        /// </summary>
        public void UpdateDaysStyle()
        {
            var model = Owner.DayViewModel;
            var theme = Owner.Theme;
            var changed = false;
            // updating days, names, weeks
            foreach (GridRow gridElement in Rows)
            {
                foreach (Element element in gridElement.Children)
                {
                    if (element is DayElement)
                    {
                        var day = (DayElement)element;
                        if (day.SetStyle(model.GetDayStyle(day.Day)))
                        {
                            changed = true;
                        }
                    }

                    if (element is DayNameElement)
                    {
                        if (((DayNameElement)element).SetStyle(theme.Titles.Day.GetStyle()))
                        {
                            changed = true;
                        }
                    }

                    if (element is WeekNumberElement)
                    {
                        if (((WeekNumberElement)element).SetStyle(theme.Titles.Week.GetStyle()))
                        {
                            changed = true;
                        }
                    }
                }
            }

            if (changed)
            {
                foreach (GridColumn c in Columns)
                {
                    c.AutoWidth = true;
                }
                AutoWidth = true;
            }
        }
        #endregion Internal functions

        #region Private functions

        /// <summary>
        /// Forces a full re-measure: the width is cleared, AutoWidth is set, and every non-null
        /// cell element is marked dirty.
        /// </summary>
        public void ResetLayout()
        {
            Width = 0;
            AutoWidth = true;
            foreach (GridRow r in Rows)
            {
                foreach (Element c in r.Children)
                {
                    if (c != null)
                    {
                        c.SetDirty(true);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the cells whose day has become visible and that hold no day element yet; cells
        /// already showing a day stay as they are.
        /// </summary>
        private void UpdateVisibleDaysPositionTopBottom()
        {
            // Week rows skip the weekday-name row when names are on top and the title row when the
            // title is on top; day columns skip a left title column and the week-number column.
            // Example: names and title Top, week numbers on, 5 weeks: rows 2 to 6, columns 1 to 7.
            int weekRowStart = 0;
            if (_dayTitlePosition == Position.Top)
            {
                weekRowStart++;
            }

            if (_monthTitlePosition == Position.Top)
            {
                weekRowStart++;
            }

            int weekRowEnd = _weeks.Length + weekRowStart;
            int weekColumnStart = 0;
            if (_monthTitlePosition == Position.Left)
            {
                weekColumnStart++;
            }

            if (_showWeekNumbers)
            {
                weekColumnStart++;
            }

            int weekColumnEnd = weekColumnStart + 7;
            for (int i = weekRowStart; i < weekRowEnd; i++)
            {
                IWeek week = _weeks[i - weekRowStart];
                for (int j = weekColumnStart; j < weekColumnEnd; j++)
                {
                    IDay day = week[j - weekColumnStart];
                    // Only cells that have no DayElement yet are filled, so days already placed
                    // keep their element; a hidden or null day leaves the cell unchanged.
                    if (!(this[i, j].Element is DayElement) && day != null && day.IsVisible)
                    {
                        this[i, j].Element = GetDay(day);
                    }
                }
            }
        }

        /// <summary>
        /// Same scan with rows and columns swapped. Each week is a column with its seven days
        /// running down it, so cells are addressed as [row j, column i]. Example: names Left, title
        /// Top, no week numbers, 6 weeks: columns 1 to 6, rows 1 to 7.
        /// </summary>
        private void UpdateVisibleDaysPositionRightLeft()
        {
            int weekColumnStart = 0;
            if (_dayTitlePosition == Position.Left)
            {
                weekColumnStart++;
            }

            if (_monthTitlePosition == Position.Left)
            {
                weekColumnStart++;
            }

            int weekColumnEndTmp = _weeks.Length + weekColumnStart;
            int weekRowStart = 0;
            if (_monthTitlePosition == Position.Top)
            {
                weekRowStart++;
            }

            if (_showWeekNumbers)
            {
                weekRowStart++;
            }

            int weekRowEndTmp = weekRowStart + 7;

            for (int i = weekColumnStart; i < weekColumnEndTmp; i++)
            {
                IWeek week = _weeks[i - weekColumnStart];
                for (int j = weekRowStart; j < weekRowEndTmp; j++)
                {
                    IDay day = week[j - weekRowStart];
                    if (!(this[j, i].Element is DayElement) && day != null && day.IsVisible)
                    {
                        this[j, i].Element = GetDay(day);
                    }
                }
            }
        }

        private void InitWeeks()
        {
            switch (_dayTitlePosition)
            {
                case Position.Top:
                case Position.Bottom:
                    SetDayTitlePositionTopBottom();
                    break;
                case Position.Left:
                case Position.Right:
                    SetDayTitlePositionRightLeft();
                    break;
            }
        }

        /// <summary>
        /// The title is horizontal above or below the grid and vertical beside it. Top and Bottom
        /// add a row spanning all existing columns; Left and Right add a column spanning all
        /// existing rows, so the spans depend on what the constructor already added.
        /// </summary>
        private void InitMonthNavigation(DateTime month)
        {
            switch (_monthTitlePosition)
            {
                case Position.Bottom:
                    MonthNavigationElement = new MonthNavigationElement(Owner, month, true);
                    Rows.Add();
                    this[Rows.Count - 1, 0].ColSpan = Columns.Count;
                    this[Rows.Count - 1, 0].Element = MonthNavigationElement;
                    break;
                case Position.Top:
                    MonthNavigationElement = new MonthNavigationElement(Owner, month, true);
                    Rows.Add();
                    this[0, 0].ColSpan = Columns.Count;
                    this[0, 0].Element = MonthNavigationElement;
                    break;
                case Position.Left:
                    MonthNavigationElement = new MonthNavigationElement(Owner, month, false);
                    Columns.Add();
                    this[0, 0].RowSpan = Rows.Count;
                    this[0, 0].Element = MonthNavigationElement;
                    break;
                case Position.Right:
                    MonthNavigationElement = new MonthNavigationElement(Owner, month, false);
                    Columns.Add();
                    this[0, Columns.Count - 1].RowSpan = Rows.Count;
                    this[0, Columns.Count - 1].Element = MonthNavigationElement;
                    break;
            }
        }

        /// <summary>
        /// Fills the transposed layout: one column per week, the days in the seven rows starting at
        /// rowOffset, and the week number in the row just above them. The variable row holds a
        /// column index here, the weekday-name column: 0 for names on the left (1 with a left
        /// title), otherwise the column after the last week.
        /// </summary>
        private void SetDayTitlePositionRightLeft()
        {
            CalendarTheme theme = Owner.Theme;
            int columnStart = 0, row = _dayTitlePosition == Position.Left ? 0 : _weeks.Length;
            if (_dayTitlePosition == Position.Left)
            {
                columnStart++;
            }

            if (_monthTitlePosition == Position.Left)
            {
                columnStart++;
                row++;
            }

            int columnEnd = _weeks.Length + columnStart;
            int rowOffset = 0;
            if (_monthTitlePosition == Position.Top)
            {
                rowOffset++;
            }

            if (_showWeekNumbers)
            {
                rowOffset++;
            }

            int rowEnd = rowOffset + 7;
            for (int j = columnStart; j < columnEnd; j++)
            {
                IWeek week = _weeks[j - columnStart];
                if (_showWeekNumbers)
                {
                    var weekElement = new WeekNumberElement(theme.Titles.Week.GetStyle());
                    // When week numbers are on, rowOffset is at least 1, so rowOffset - 1 is a
                    // valid row.
                    this[rowOffset - 1, j].Element = weekElement;
                    weekElement.Week = week;
                }

                for (int i = rowOffset; i < rowEnd; i++)
                {
                    // GetDay is called for every cell, so a hidden day still gets an empty
                    // TextElement and no cell is left without an element.
                    this[i, j].Element = GetDay(week[i - rowOffset]);
                }
            }

            switch (_dayTitlePosition)
            {
                case Position.Left:
                case Position.Right:
                    for (int i = rowOffset; i < rowEnd; i++)
                    {
                        var dayEl = new DayNameElement(theme.Titles.Day.GetStyle());
                        this[i, row].Element = dayEl;
                        // The index is the position 0 to 6 within the week, the same offset used
                        // for the day cells.
                        dayEl.Text = Owner.GetDayOfWeekName(i - rowOffset);
                    }

                    break;
            }
        }

        /// <summary>
        /// Creates the element for a day, or an empty text element if the day is not visible
        /// </summary>
        /// <param name="iday">day to show</param>
        /// <returns></returns>
        private Element GetDay(IDay iday)
        {
            if (iday == null || !iday.IsVisible)
            {
                return new TextElement();
            }

            var selectionModel = Owner.DayViewModel;
            var el = new DayElement(Owner, selectionModel.GetDayStyle(iday), iday);
            // Only non-default days are recorded, so UpdateDays later refreshes just those.
            if (!iday.IsDefault)
            {
                _flaggetDays.Add(iday);
            }

            return el;
        }

        /// <summary>
        /// Initializes the DayOfWeek names and DayNames of elements
        /// </summary>
        private void SetDayTitlePositionTopBottom()
        {
            // The variable row is the weekday-name row: 0 for names on top (1 when the title is
            // also on top), otherwise the row after the last week. Example: 6 weeks, names Bottom,
            // title Top: weeks fill rows 1 to 6 and the names go in row 7.
            CalendarTheme theme = Owner.Theme;
            int rowStart = 0, row = _dayTitlePosition == Position.Top ? 0 : _weeks.Length;
            if (_dayTitlePosition == Position.Top)
            {
                rowStart++;
            }

            if (_monthTitlePosition == Position.Top)
            {
                rowStart++;
                row++;
            }

            int rowEnd = _weeks.Length + rowStart;
            int colOffset = 0;
            if (_monthTitlePosition == Position.Left)
            {
                colOffset++;
            }

            if (_showWeekNumbers)
            {
                colOffset++;
            }

            int colEnd = colOffset + 7;

            for (int i = rowStart; i < rowEnd; i++)
            {
                IWeek week = _weeks[i - rowStart];
                if (_showWeekNumbers)
                {
                    var weekElement = new WeekNumberElement(theme.Titles.Week.GetStyle());
                    // The week number goes in the column just left of the days, which exists
                    // because colOffset counted it.
                    this[i, colOffset - 1].Element = weekElement;
                    weekElement.Week = week;
                }

                for (int j = colOffset; j < colEnd; j++)
                {
                    this[i, j].Element = GetDay(week[j - colOffset]);
                }
            }

            switch (_dayTitlePosition)
            {
                case Position.Top:
                case Position.Bottom:
                    for (int i = colOffset; i < colEnd; i++)
                    {
                        var dayEl = new DayNameElement(theme.Titles.Day.GetStyle());
                        this[row, i].Element = dayEl;
                        dayEl.Text = Owner.GetDayOfWeekName(i - colOffset);
                    }

                    break;
            }
        }

        #region IAccessibleElement Members

        Element IAccessibleElement.Element => this;

        public Win.AccessibleObject AccessibleObject { get; }

        Win.AccessibleRole IAccessibleElement.Role => Win.AccessibleRole.Pane;

        /// <summary>
        /// Uses the owner's month name at the index that DateHelper.GetMonth returns for Month.
        /// </summary>
        string IAccessibleElement.Name => "Month view '" + Owner.MonthNames[Owner.Model.DateHelper.GetMonth(Month)].FormattedName + "'";

        string IAccessibleElement.Value { get; set; }

        Win.AccessibleStates IAccessibleElement.State => Win.AccessibleStates.None;

        List<IAccessibleElement> IAccessibleElement.Children
        {
            get
            {
                var children = new List<IAccessibleElement>(); 
                // Children are gathered row by row, giving a top-to-bottom, left-to-right order.
                foreach (GridRow r in Rows)
                {
                    children.AddRange(r.Children.GetAccessibleChildren());
                }

                return children;
            }
        }

        string IAccessibleElement.DefaultAction => string.Empty;

        void IAccessibleElement.DoDefaultAction()
        {
            
        }

        void IAccessibleElement.Focus()
        {
              
        }
        #endregion IAccessibleElement Members

        #endregion Private functions
    }
}

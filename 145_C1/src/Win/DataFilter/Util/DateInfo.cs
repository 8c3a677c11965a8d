/*
 * Holds a date split into calendar-relative year, month, day and weekday, together with culture
 * formatting data, and defines the segments that display and edit that date. Each DateField
 * subclass appends its text to a shared StringBuilder in GetText and records where it starts and
 * how long it is, so a caller can later select that span. Selectable fields keep a pending value
 * while editing and push it into the shared DateInfo through Update. Update rebuilds the DateTime
 * and falls back to the last valid Date when the parts form no date. Enter, key presses, Inc/Dec
 * and Leave move a field through selection, editing and commit.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.DataFilter.Util
{
    /// <summary>
    /// Date - a DateTime value with separate Day, Month and Year.
    /// Used to edit individual date parts separately (Day, Month, Year).
    /// </summary>
    internal class DateInfo
    {
        /// <summary>
        /// The culture has to be set before SetData, because SetDate reads its calendar from
        /// DTFormat; starting at DateTime.MinValue gives every part a defined value.
        /// </summary>
        internal DateInfo()
        {
            UpdateCulture(CultureInfo.CurrentCulture);
            SetData(DateTime.MinValue);
        }

        /// <summary>
        /// Date is the value last passed to SetDate, while Year, Month and Day can be edited on
        /// their own and may briefly describe no valid date until Update rebuilds Date from them.
        /// </summary>
        internal DateTime Date { get; set; }
        internal int Year { get; set; }
        internal int Month { get; set; }
        internal int Day { get; set; }
        internal DayOfWeek DayOfWeek { get; set; }

        /// <summary>
        /// The format parser sets these flags: a day-of-month field precedes the month, or a year
        /// field precedes it; DayOfMonthField uses them to decide which months and years a typed
        /// day may move into.
        /// </summary>
        internal bool DayBeforeMonth { get; set; }
        internal bool YearAtFirst { get; set; }

        /// <summary>
        /// SetData clears this flag, and field key presses and Inc/Dec set it; the editor only
        /// writes the value back on Enter when it is set.
        /// </summary>
        internal bool Changed { get; set; }

        internal TextInfo TextInfo { get; private set; }
        internal DateTimeFormatInfo DTFormat { get; private set; }
        internal System.Globalization.Calendar Calendar
        {
            get { return DTFormat.Calendar; }
        }

        internal void UpdateCulture(CultureInfo culture)
        {
            TextInfo = culture.TextInfo;
            // Working on a clone keeps this object's format data separate from the culture object
            // that was passed in.
            DTFormat = (DateTimeFormatInfo)culture.DateTimeFormat.Clone();
        }

        /// <summary>
        /// Loads a value from outside and marks it unchanged, whereas SetDate is used after edits
        /// and leaves Changed as it is.
        /// </summary>
        internal void SetData(DateTime value)
        {
            SetDate(value);
            Changed = false;
        }

        /// <summary>
        /// The parts come from the culture's calendar, so under a non-Gregorian calendar Year and
        /// Month can differ from date.Year and date.Month.
        /// </summary>
        internal void SetDate(DateTime date)
        {
            Date = date;
            var calendar = this.Calendar;
            Year = calendar.GetYear(date);
            Month = calendar.GetMonth(date);
            Day = calendar.GetDayOfMonth(date);
            DayOfWeek = calendar.GetDayOfWeek(date);
        }

        internal DateTime GetDate()
        {
            // The time part is always zero, and the call throws ArgumentOutOfRangeException when
            // the parts form no date in the calendar, for example Day 31 with Month 4;
            // DateField.Update catches that case.
            return this.Calendar.ToDateTime(Year, Month, Day, 0, 0, 0, 0, 0);
        }

        internal bool CharsEqual(char c1, char c2)
        {
            // Compares letters without regard to case, using the culture's casing rules, so typing
            // 'm' matches a constant or name that starts with 'M'.
            return (c1 == c2 || TextInfo.ToUpper(c1) == TextInfo.ToUpper(c2));
        }
    }

    /// <summary>
    /// Base for one segment of the displayed date. GetText sets Start and Length each time the text
    /// is rebuilt. Selected means the caret is on the field, EditMode means it holds partly typed
    /// input, and ZeroMode means a leading zero was just accepted.
    /// </summary>
    abstract class DateField
    {
        abstract internal void GetText(System.Text.StringBuilder sb);

        internal DateInfo DateInfo { get; set; }
        internal int Start { get; set; }
        internal int Length { get; set; }

        internal bool IsSelectable { get; set; }
        internal bool Selected { get; set; }
        internal bool EditMode { get; set; }
        internal bool ZeroMode { get; set; }
        internal bool Abbreviated { get; set; }
        internal bool LeadingZero { get; set; }
        internal bool Numeric { get; set; }
        internal bool TextMode { get; set; }
        internal bool FourDigits { get; set; }

        internal virtual void Enter()
        {
            Selected = true;
            EditMode = false;
            ZeroMode = false;
        }

        /// <summary>
        /// Leaving with commit runs Update(true) before the flags are cleared, so pending input
        /// reaches DateInfo; Cancel clears the same flags without committing.
        /// </summary>
        internal virtual void Leave(bool commitChanges)
        {
            if (commitChanges)
            {
                Update(true);
            }
            Selected = false;
            EditMode = false;
            ZeroMode = false;
        }

        internal void Cancel()
        {
            Selected = false;
            EditMode = false;
            ZeroMode = false;
        }

        /// <summary>
        /// Rebuilds Date from the parts and reloads every part from the result. When the parts are
        /// impossible, such as 30 February, GetDate throws and the parts are reset from the
        /// previous Date, so the bad combination is dropped rather than kept.
        /// </summary>
        internal virtual void Update(bool stopEditMode)
        {
            if (stopEditMode)
            {
                EditMode = false;
            }
            DateTime date;
            try
            {
                date = DateInfo.GetDate();
            }
            catch (ArgumentOutOfRangeException)
            {
                date = DateInfo.Date;
            }
            this.DateInfo.SetDate(date);
            ZeroMode = false;
        }

        internal virtual void Inc()
        {

        }

        internal virtual void Dec()
        {

        }

        /// <summary>
        /// The editor calls this on the field after the current one to see whether a typed
        /// character, such as a separator, should move the caret there.
        /// </summary>
        internal virtual bool StartsWith(char c)
        {
            return false;
        }

        /// <summary>
        /// Default implementation ignores the key
        /// </summary>
        /// <param name="e"></param>
        internal virtual DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
        {
            return DateTimeKeyPressResult.Unhandled;
        }
    }

    class ConstantField : DateField
    {
        private readonly string _fieldText;

        internal ConstantField(string text)
        {
            _fieldText = text;
        }

        internal override void GetText(System.Text.StringBuilder sb)
        {
            this.Start = sb.Length;
            sb.Append(_fieldText);
            this.Length = sb.Length - this.Start;
        }

        internal override bool StartsWith(char c)
        {
            // Starts with ConstantField
            if (string.IsNullOrEmpty(_fieldText))
            {
                return false;
            }
            if (this.DateInfo.CharsEqual(c, _fieldText[0]))
            {
                return true;
            }
            // Leading spaces are skipped, so a constant like " de " also matches 'd'; the first
            // character was already compared above, so a typed space matches as well.
            if (char.IsWhiteSpace(_fieldText, 0))
            {
                int start = 1;
                var len = _fieldText.Length;
                while (start < len && char.IsWhiteSpace(_fieldText, start)) { start++; }
                if (start < len && this.DateInfo.CharsEqual(c, _fieldText[start]))
                {
                    return true;
                }
            }
            return false;
        }
    }

    class DateSeparatorField : DateField
    {
        internal override void GetText(System.Text.StringBuilder sb)
        {
            this.Start = sb.Length;
            // The text comes from the culture's DateSeparator, not from the '/' in the format, so
            // a culture that uses '.' shows '.'.
            sb.Append(this.DateInfo.DTFormat.DateSeparator);
            this.Length = sb.Length - this.Start;
        }

        internal override bool StartsWith(char c)
        {
            var sep = this.DateInfo.DTFormat.DateSeparator;
            return (!string.IsNullOrEmpty(sep) && this.DateInfo.CharsEqual(c, sep[0]));
        }
    }

    class DayOfWeekField : DateField
    {
        internal DayOfWeekField(bool abbreviated)
        {
            Abbreviated = abbreviated;
        }

        internal override void GetText(System.Text.StringBuilder sb)
        {
            this.Start = sb.Length;
            sb.Append(GetDayName());
            this.Length = sb.Length - Start;
        }

        internal override bool StartsWith(char c)
        {
            var day = GetDayName();
            return (!string.IsNullOrEmpty(day) && this.DateInfo.CharsEqual(c, day[0]));
        }

        private string GetDayName()
        {
            if (!this.Abbreviated)
            {
                return this.DateInfo.DTFormat.GetDayName(this.DateInfo.DayOfWeek);
            }
            else
            {
                return this.DateInfo.DTFormat.GetAbbreviatedDayName(this.DateInfo.DayOfWeek);
            }
        }
    }

    /// <summary>
    /// _day is the value shown and typed while the field is selected, and it is only copied into
    /// DateInfo by Update; _maxDay is the largest day the field can reach and decides when typing
    /// moves on.
    /// </summary>
    class DayOfMonthField : DateField
    {
        private int _day;
        private int _maxDay;

        internal DayOfMonthField(bool leadingZero)
        {
            LeadingZero = leadingZero;
            IsSelectable = true;
        }

        internal override void GetText(System.Text.StringBuilder sb)
        {
            this.Start = sb.Length;
            // While the field is selected the pending _day is shown, not the committed
            // DateInfo.Day.
            if (!Selected) { _day = DateInfo.Day; }
            // The zero padding is added only outside edit mode, so a typed "3" shows as "3" until
            // it is committed, when it becomes "03".
            if (!EditMode && LeadingZero && _day < 10)
            {
                sb.Append('0');
            }
            sb.Append(_day);
            this.Length = sb.Length - Start;
        }

        /// <summary>
        /// Computes _maxDay from the month lengths the day could fall into. When the month comes
        /// first, only the current month counts, across this year and up to three later years
        /// unless the year comes first, in which case only this year counts. When the day comes
        /// first, every month counts. Example: Month 2, year 2023, year last: the years 2023 to
        /// 2026 include 2024, so _maxDay is 29.
        /// </summary>
        internal override void Enter()
        {
            base.Enter();
            _day = DateInfo.Day;
            var calendar = this.DateInfo.Calendar;
            _maxDay = 1;
            var year = DateInfo.Year;
            while ((year - DateInfo.Year) < 4 && year < 9999)
            {
                int daysInMonth;
                if (!DateInfo.DayBeforeMonth)
                {
                    daysInMonth = calendar.GetDaysInMonth(year, DateInfo.Month);
                    if (_maxDay < daysInMonth)
                    {
                        _maxDay = daysInMonth;
                    }
                }
                else
                {
                    var monthsInYear = calendar.GetMonthsInYear(year);
                    for (int m = 1; m <= monthsInYear; m++)
                    {
                        daysInMonth = calendar.GetDaysInMonth(year, m);
                        if (_maxDay < daysInMonth)
                        {
                            _maxDay = daysInMonth;
                        }
                    }
                }
                if (DateInfo.YearAtFirst)
                    break;
                year++;
            }
        }

        /// <summary>
        /// Does nothing unless a value was typed; base.Update may reject the day and restore
        /// DateInfo.Day, so _day is read back afterwards.
        /// </summary>
        internal override void Update(bool stopEditMode)
        {
            if (EditMode)
            {
                DateInfo.Day = _day;
                base.Update(stopEditMode);
                _day = DateInfo.Day;
            }
        }

        /// <summary>
        /// Wraps within the current month: in a 31-day month, 31 becomes 1. Month and year are not
        /// changed.
        /// </summary>
        internal override void Inc()
        {
            _day++;
            if (_day > DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, DateInfo.Month))
            {
                _day = 1;
            }
            EditMode = true;
            DateInfo.Changed = true;
            Update(true);
        }

        internal override void Dec()
        {
            _day--;
            var daysInMonth = DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, DateInfo.Month);
            // A pending value above this month's length also drops to the last day; for example 1
            // in April steps down to 0 and wraps to 30.
            if (_day == 0 || _day > daysInMonth)
            {
                _day = daysInMonth;
            }
            EditMode = true;
            DateInfo.Changed = true;
            Update(true);
        }

        /// <summary>
        /// In edit mode the digit is appended: _day 1 and key '5' give 15. A value longer than this
        /// month may move the date to another month (when the day comes first) or to one of the
        /// next three years (unless the year comes first). Example: Month 2 of 2023 with the month
        /// first; typing 2 then 9 gives 29, which fits in 2024, so DateInfo.Year becomes 2024.
        /// </summary>
        internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
                var digit = e.KeyChar - '0';
                var value = _day * 10 + digit;
                var calendar = DateInfo.Calendar;
                var daysInMonth = calendar.GetDaysInMonth(this.DateInfo.Year, this.DateInfo.Month);
                var valid = false;
                if (EditMode)
                {
                    if (value <= daysInMonth)
                    {
                        _day = value;
                        valid = true;
                    }
                    else
                    {
                        var year = DateInfo.Year;
                        if (DateInfo.DayBeforeMonth)
                        {
                            var monthsInYear = calendar.GetMonthsInYear(year);
                            for (int m = 1; m <= monthsInYear; m++)
                            {
                                if (value <= calendar.GetDaysInMonth(year, m))
                                {
                                    DateInfo.Month = m;
                                    _day = value;
                                    valid = true;
                                    break;
                                }
                            }
                        }
                        if (!DateInfo.YearAtFirst)
                        {
                            while (!valid && (year - DateInfo.Year) < 3)
                            {
                                year++;
                                if (!DateInfo.DayBeforeMonth)
                                {
                                    if (value <= calendar.GetDaysInMonth(year, DateInfo.Month))
                                    {
                                        DateInfo.Year = year;
                                        _day = value;
                                        valid = true;
                                    }
                                }
                                else
                                {
                                    var monthsInYear = calendar.GetMonthsInYear(year);
                                    for (int m = 1; m <= monthsInYear; m++)
                                    {
                                        if (value <= calendar.GetDaysInMonth(year, m))
                                        {
                                            DateInfo.Month = m;
                                            DateInfo.Year = year;
                                            _day = value;
                                            valid = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // When the digit was not appended, it starts a new value. A lone zero is no day,
                // so it sets ZeroMode and waits for the next digit.
                if (!valid)
                {
                    if (digit > 0 && digit <= daysInMonth)
                    {
                        _day = digit;
                    }
                    else if (digit == 0)
                    {
                        // Leading zeroes are accepted
                        this.ZeroMode = true;
                        return DateTimeKeyPressResult.Handled;
                    }
                    else
                    {
                        return DateTimeKeyPressResult.Unhandled;
                    }
                }
                EditMode = true;
                // The field moves on when it can't take another digit: after a leading zero, or
                // when _day * 10 exceeds _maxDay. Example: with _maxDay 31, typing 4 gives 40 > 31
                // and advances, while typing 3 gives 30 and waits.
                if (this.ZeroMode || (_day * 10) > _maxDay)
                {
                    this.ZeroMode = false;
                    return DateTimeKeyPressResult.NextField;
                }
            }
            else if (e.KeyChar == 8 && EditMode)
            {
                // Backspace undoes one step: it drops a pending zero, turns a value above 10 into
                // its first digit (25 becomes 2), or restores the committed day and leaves edit
                // mode.
                if (ZeroMode)
                {
                    ZeroMode = false;
                    EditMode = false;
                    return DateTimeKeyPressResult.Handled;
                }
                else if (_day > 10)
                {
                    _day /= 10;
                }
                else
                {
                    _day = DateInfo.Day;
                    EditMode = false;
                }
            }
            else
            {
                return DateTimeKeyPressResult.Unhandled;
            }
            return DateTimeKeyPressResult.Handled;
        }
    }
}

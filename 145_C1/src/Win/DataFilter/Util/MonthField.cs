/*
 * A single month segment of an editable date text. The month is shown as a number, optionally
 * zero-padded, or as a full or abbreviated localized name. Enter must run before keystrokes are
 * handled. It snapshots the shared DateInfo's month, day and year, and for name mode it builds the
 * upper-cased month names that letter input is matched against. Keystrokes and Inc/Dec change only
 * the pending _month. Update then writes it into DateInfo, clamps or restores the day, and hands
 * off to base.Update.
 */
using System; 
using System.Globalization; 
using System.Text; 
using System.Windows.Forms; 

namespace C1.Win.DataFilter.Util
{
    internal class MonthField : DateField
    {
        /// <summary>
        /// Letters typed so far in name mode, upper-cased; restarted whenever TextMode turns on.
        /// </summary>
        private string _monthStr;
        /// <summary>
        /// Upper-cased month names for prefix matching, filled by Enter only when the field is not
        /// numeric.
        /// </summary>
        private string[] _monthNames;
        /// <summary>
        /// Pending month being edited; it reaches DateInfo only through Update.
        /// </summary>
        private int _month;
        /// <summary>
        /// Day and year at Enter, used by Update to restore the day and to pin the year while the
        /// month is cycled.
        /// </summary>
        private int _dayOnEnter;
        private int _yearOnEnter;

        internal MonthField(bool numeric, bool leadingZero, bool abbreviated)
        {
            Numeric = numeric;
            LeadingZero = leadingZero;
            Abbreviated = abbreviated;
            IsSelectable = true;
        }

        internal override void GetText(StringBuilder sb)
        {
            Start = sb.Length;

            // While selected, the pending _month is kept so typed digits show before they are
            // committed.
            if (!Selected)
            {
                this._month = DateInfo.Month;
            }

            // Padding applies only outside edit mode, so typing 1 shows "1" rather than "01".
            if (!EditMode && Numeric && LeadingZero && _month < 10)
            {
                sb.Append('0');
            }

            if (Numeric)
            {
                sb.Append(_month);
            }
            else
            {
                sb.Append(Abbreviated
                    ? DateInfo.DTFormat.GetAbbreviatedMonthName(_month)
                    : DateInfo.DTFormat.GetMonthName(_month));
            }
            Length = sb.Length - Start;
        }

        internal override void Enter()
        {
            base.Enter();
            _month = DateInfo.Month;
            _dayOnEnter = DateInfo.Day;
            _yearOnEnter = DateInfo.Year;
            TextMode = false;

            if (!Numeric)
            {
                _monthNames = Abbreviated
                    ? DateInfo.DTFormat.AbbreviatedMonthNames
                    : DateInfo.DTFormat.MonthNames;

                var ti = DateInfo.TextInfo;
                for (var i = 0; i < _monthNames.Length; i++)
                {
                    _monthNames[i] = ti.ToUpper(_monthNames[i]);
                }
            }
        }

        internal override void Update(bool stopEditMode)
        {
            if (EditMode)
            {
                // Restoring _yearOnEnter undoes any year an earlier pass took from the search
                // below.
                DateInfo.Month = _month;
                DateInfo.Year = _yearOnEnter;
                var daysInMonth = DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, _month);
                // Example: date 29 Jan 2023, month set to 2. 29 > 28, so with day-before-month
                // order the loop finds 2024, whose February has 29 days, and moves the year there.
                // Otherwise the day is clamped to 28.
                if (DateInfo.Day > daysInMonth)
                {
                    var newDate = false;
                    if (DateInfo.DayBeforeMonth && !DateInfo.YearAtFirst)
                    {
                        for (var y = DateInfo.Year + 1; y - DateInfo.Year < 4; y++)
                        {
                            var daysInYearMonth = DateInfo.Calendar.GetDaysInMonth(y, _month);
                            if (DateInfo.Day <= daysInYearMonth)
                            {
                                DateInfo.Year = y;
                                newDate = true;
                            }
                        }
                    }

                    if (!newDate)
                    {
                        DateInfo.Day = daysInMonth;
                    }
                }
                else if (_dayOnEnter <= daysInMonth)
                {
                    DateInfo.Day = _dayOnEnter;
                }

                base.Update(stopEditMode);
                _month = DateInfo.Month;
                TextMode = false;
            }
        }

        internal override void Inc()
        {
            _month++;

            // Wraps using the calendar's own month count, which is not always 12.
            if (_month > DateInfo.Calendar.GetMonthsInYear(DateInfo.Year))
            {
                _month = 1;
            }

            // Inc and Dec commit at once through Update(true) instead of waiting for the field to
            // be left.
            EditMode = true;
            DateInfo.Changed = true;
            Update(true);
        }

        internal override void Dec()
        {
            _month--;
            if (_month == 0)
            {
                _month = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year);
            }

            EditMode = true;
            DateInfo.Changed = true;
            Update(true);
        }

        internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
                TextMode = false;
                var digit = e.KeyChar - '0';
                // Digits build a two-digit month in edit mode. Example: pending 1 plus '2' gives
                // 12. Outside edit mode the digit starts a new value.
                var newMonth = _month * 10 + digit;
                var monthInYear = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year);

                if (EditMode && newMonth <= monthInYear)
                {
                    _month = newMonth;
                }
                else if (digit >= 1 && digit <= monthInYear)
                {
                    _month = digit;
                }
                else
                {
                    // A leading 0 only sets ZeroMode. The next digit then completes the month and
                    // moves on, e.g. '0','5' gives 5.
                    if (digit == 0)
                    {
                        ZeroMode = true;
                        return DateTimeKeyPressResult.Handled;
                    }

                    return DateTimeKeyPressResult.Unhandled;
                }

                EditMode = true;

                // Moves on when no second digit could still fit. Example: 3 moves on because 30 >
                // 12, but 1 waits because 10 ≤ 12.
                if (ZeroMode || _month * 10 > monthInYear)
                {
                    ZeroMode = false;
                    return DateTimeKeyPressResult.NextField;
                }
            }
            else if (!Numeric && char.IsLetter(e.KeyChar))
            {
                if (!TextMode)
                {
                    TextMode = true;
                    _monthStr = "";
                }

                _monthStr += DateInfo.TextInfo.ToUpper(e.KeyChar);
                var monthInYear = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year);
                var index = 0;
                // index stays 0 for no match, becomes the 1-based month for a single match, and
                // becomes -1 for several. Example: "J" matches three English months, while "JUN"
                // matches only June.
                for (var i = 0; i < monthInYear; i++)
                {
                    if (_monthNames[i].StartsWith(_monthStr))
                    {
                        if (index == 0)
                        {
                            index = i + 1;
                        }
                        else
                        {
                            index = -1;
                            break;
                        }
                    }
                }

                if (index > 0)
                {
                    _month = index;
                    TextMode = false;
                    EditMode = true;
                    return DateTimeKeyPressResult.NextField;
                }

                // With no match the buffer is dropped, so the next letter starts a fresh prefix.
                if (index == 0)
                {
                    TextMode = false;
                }

                return DateTimeKeyPressResult.Handled;
            }
            else if (e.KeyChar == 8)
            {
                if (TextMode)
                {
                    TextMode = false;
                }
                else if (EditMode)
                {
                    if (ZeroMode)
                    {
                        ZeroMode = false;
                        EditMode = false;
                        return DateTimeKeyPressResult.Handled;
                    }

                    // Backspace drops the second digit, e.g. 12 becomes 1. At 10 or below it
                    // reverts to the committed month and leaves edit mode.
                    if (_month > 10)
                    {
                        _month = _month / 10;
                    }
                    else
                    {
                        _month = DateInfo.Month;
                        EditMode = false;
                    }
                }
                else
                {
                    return DateTimeKeyPressResult.Unhandled;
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

/*
 * A single year segment of an editable date text. _yearStr is the text shown and typed.
 * UpdateString formats DateInfo.Year into it, either as four digits or as the last two digits with
 * or without padding. UpdateYear parses the typed text back into DateInfo.Year and expands short
 * entries through the calendar. AdjustMonthDay then fits the month and day to the new year,
 * restoring the values held at Enter where they fit again. Update, Inc and Dec all follow that
 * order before calling base.Update.
 */
using System; 
using System.Globalization; 
using System.Text; 
using System.Windows.Forms; 

namespace C1.Win.DataFilter.Util
{
    internal class YearField : DateField
    {
        private int _dayOnEnter;
        private int _monthOnEnter;
        private string _yearStr;

        internal YearField(bool fourDigits, bool leadingZero)
        {
            FourDigits = fourDigits;
            LeadingZero = leadingZero;
            IsSelectable = true;
        }

        private void UpdateString()
        {
            if (FourDigits)
            {
                _yearStr = DateInfo.Year.ToString("d4", CultureInfo.InvariantCulture);
            }
            else
            {
                _yearStr = LeadingZero
                    ? (DateInfo.Year % 100).ToString("d2", CultureInfo.InvariantCulture)
                    : (DateInfo.Year % 100).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Example with four digits: "23" has n &lt; 300 and length 2, so it is expanded by the
        /// calendar's two-digit-year rule, falling back to 2000 if that throws. "150" is left
        /// uncommitted because it is three digits and above 99. "0250" becomes year 250, and "1999"
        /// is taken as typed. A value of 0 is never assigned.
        /// </summary>
        private void UpdateYear()
        {
            if (EditMode)
            {
                var n = int.Parse(_yearStr, CultureInfo.InvariantCulture);
                var l = _yearStr.Length;

                if (!FourDigits || n < 300)
                {
                    if (n < 0 || n > 99 && l < 4)
                    {
                        return;
                    }

                    if (l < 4)
                    {
                        try
                        {
                            n = DateInfo.Calendar.ToFourDigitYear(n);
                        }
                        catch
                        {
                            n = 2000;
                        }
                    }
                }

                if (n > 0)
                {
                    DateInfo.Year = n;
                }
            }
        }

        /// <summary>
        /// Example: 29 Feb 2024 with Inc gives 28 Feb 2025, and later 29 Feb 2028 again from
        /// _dayOnEnter. An ArgumentException from the calendar leaves whatever was already
        /// assigned.
        /// </summary>
        private void AdjustMonthDay()
        {
            try
            {
                var monthsInYear = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year);
                if (DateInfo.Month > monthsInYear)
                {
                    DateInfo.Month = monthsInYear;
                }
                else if (_monthOnEnter <= monthsInYear)
                {
                    DateInfo.Month = _monthOnEnter;
                }

                var daysInMonth = DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, DateInfo.Month);
                if (DateInfo.Day > daysInMonth)
                {
                    DateInfo.Day = daysInMonth;
                }
                else if (_dayOnEnter <= daysInMonth)
                {
                    DateInfo.Day = _dayOnEnter;
                }
            }
            catch (ArgumentException)
            {
            }
        }

        internal override void GetText(StringBuilder sb)
        {
            Start = sb.Length;

            // While selected, the typed text is shown as is rather than being reformatted from the
            // committed year.
            if (!Selected)
            {
                UpdateString();
            }

            sb.Append(_yearStr);
            Length = sb.Length - Start;
        }

        internal override void Enter()
        {
            base.Enter();
            _dayOnEnter = DateInfo.Day;
            _monthOnEnter = DateInfo.Month;
            UpdateString();
        }

        internal override void Update(bool stopEditMode)
        {
            if (EditMode)
            {
                UpdateYear();
                AdjustMonthDay();
                base.Update(stopEditMode);
                // The text is reformatted only when editing stops, so partial input such as "20"
                // stays visible in the meantime.
                if (stopEditMode)
                {
                    UpdateString();
                }
            }
        }

        internal override void Inc()
        {
            // Pending typed digits are committed first, so stepping starts from what the user
            // sees. The bounds keep the year within DateTime's range.
            UpdateYear();
            if (DateInfo.Year < DateTime.MaxValue.Year)
            {
                DateInfo.Year++;
                DateInfo.Changed = true;
            }

            AdjustMonthDay();
            base.Update(true);
            UpdateString();
        }

        internal override void Dec()
        {
            UpdateYear();
            if (DateInfo.Year > DateTime.MinValue.Year)
            {
                DateInfo.Year--;
                DateInfo.Changed = true;
            }

            AdjustMonthDay();
            base.Update(true);
            UpdateString();
        }

        internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
                if (EditMode)
                {
                    // Digits are appended until the field is full, then a new digit starts over.
                    // Example, two digits: '2','5' gives "25" and moves to the next field.
                    if (FourDigits && _yearStr.Length < 4 || !FourDigits && _yearStr.Length < 2)
                    {
                        _yearStr += e.KeyChar;
                    }
                    else
                    {
                        _yearStr = e.KeyChar.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    _yearStr = e.KeyChar.ToString(CultureInfo.InvariantCulture);
                }

                EditMode = true;

                if (FourDigits && _yearStr.Length == 4 || !FourDigits && _yearStr.Length == 2)
                {
                    return DateTimeKeyPressResult.NextField;
                }
            }
            else if (e.KeyChar == 8 && EditMode)
            {
                // Backspace removes the last digit. On the final digit it leaves edit mode and
                // reformats from the committed year. Outside edit mode it is unhandled.
                if (_yearStr.Length > 1)
                {
                    _yearStr = _yearStr.Substring(0, _yearStr.Length - 1);
                }
                else
                {
                    EditMode = false;
                    UpdateString();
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

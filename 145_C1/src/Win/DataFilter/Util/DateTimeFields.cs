/*
 * Parses a date format into an ordered list of DateField segments bound to one DateInfo, and
 * tracks which selectable segment has the caret. The navigation methods move between selectable
 * fields and commit the one being left with LeaveField(true) before entering the next. LeaveField
 * clears _field but keeps CurrentFieldIndex. TextUpdated asks the owner to rebuild the text after
 * Inc, Dec, AdjustSelection and UpdateFormat.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.DataFilter.Util
{
    internal class DateTimeFields : List<DateField>
    {
        private DateField _field;
        /// <summary>
        /// -1 means that no field is current; UpdateFormat and a failed first or last search reset
        /// it to -1.
        /// </summary>
        public int CurrentFieldIndex { get; private set; } = -1;
        public event EventHandler TextUpdated;

        private void OnTextUpdated()
        {
            TextUpdated?.Invoke(this, EventArgs.Empty);
        }

        public bool IsCurrentFieldEmpty
        {
            get { return _field == null; }
        }

        /// <summary>
        /// These read _field directly, so they are only valid when IsCurrentFieldEmpty is false.
        /// </summary>
        public int SelectionStart
        {
            get { return _field.Start; }
        }

        public int SelectionCount
        {
            get { return _field.Length; }
        }

        public DateTimeKeyPressResult CurrentFieldKeyPress(KeyPressEventArgs e)
        {
            return _field.OnKeyPress(e);
        }

        /// <summary>
        /// With no current field it enters the first selectable one. Past the last selectable
        /// field, rounding wraps to the first; otherwise the last selectable field is committed and
        /// entered again, so typing in the final field keeps it selected.
        /// </summary>
        public void GoToNextField(bool rounding)
        {
            if (_field == null)
            {
                GoToFirstField();
                return;
            }
            for (int i = CurrentFieldIndex + 1; i < Count; i++)
            {
                if (this[i].IsSelectable)
                {
                    LeaveField(true);
                    _field = this[i];
                    CurrentFieldIndex = i;
                    _field.Enter();
                    return;
                }
            }
            LeaveField(true);
            if (rounding)
            {
                GoToFirstField();
            }
            else
            {
                GoToLastField();
            }
        }

        /// <summary>
        /// _field is assigned during the backward scan, so it must be reset afterwards when no
        /// field is selectable.
        /// </summary>
        public void GoToLastField()
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                _field = this[i];
                if (_field.IsSelectable)
                {
                    CurrentFieldIndex = i;
                    _field.Enter();
                    return;
                }
            }
            CurrentFieldIndex = -1;
            _field = null;
        }

        public void GoToPrevField(bool rounding)
        {
            if (_field == null)
            {
                GoToLastField();
                return;
            }
            for (int i = CurrentFieldIndex - 1; i >= 0; i--)
            {
                if (this[i].IsSelectable)
                {
                    LeaveField(true);
                    _field = this[i];
                    CurrentFieldIndex = i;
                    _field.Enter();
                    return;
                }
            }
            LeaveField(true);
            if (rounding)
            {
                GoToLastField();
            }
            else
            {
                GoToFirstField();
            }
        }

        public void GoToFirstField()
        {
            for (int i = 0; i < Count; i++)
            {
                _field = this[i];
                if (_field.IsSelectable)
                {
                    CurrentFieldIndex = i;
                    _field.Enter();
                    return;
                }
            }
            CurrentFieldIndex = -1;
            _field = null;
        }

        /// <summary>
        /// With no current field the step goes to the first selectable field; TextUpdated is raised
        /// even when the list has no selectable field.
        /// </summary>
        public void IncField()
        {
            if (_field == null)
            {
                GoToFirstField();
            }
            if (_field != null)
            {
                _field.Inc();
            }
            OnTextUpdated();
        }

        public void DecField()
        {
            if (_field == null)
            {
                GoToFirstField();
            }
            if (_field != null)
            {
                _field.Dec();
            }
            OnTextUpdated();
        }

        /// <summary>
        /// Resets the culture and order flags and expands the one-letter standard formats to the
        /// culture's patterns. It then consumes the pattern from the front, one segment per pass,
        /// until nothing is left; each pass binds one field to dateInfo and removes repeat
        /// characters. Example: "dd/MM/yyyy" gives padded day, separator, month, separator and
        /// four-digit year, and DayBeforeMonth is set.
        /// </summary>
        public void UpdateFormat(DateInfo dateInfo, string format)
        {
            dateInfo.UpdateCulture(CultureInfo.CurrentCulture);
            dateInfo.DayBeforeMonth = false;
            dateInfo.YearAtFirst = false;
            if (format.Length == 0 ||
                format == "d")
            {
                format = dateInfo.DTFormat.ShortDatePattern;
            }
            else if (format == "D")
            {
                format = dateInfo.DTFormat.LongDatePattern;
            }
            else if (format == "m" || format == "M")
            {
                format = dateInfo.DTFormat.MonthDayPattern;
            }
            else if (format == "y" || format == "Y")
            {
                format = dateInfo.DTFormat.YearMonthPattern;
            }

            var sb = new StringBuilder(format);
            var sbQuote = new StringBuilder(30);
            Clear();
            while (sb.Length > 0)
            {
                // A '%' in front of d, M or y is removed so the letter is read as a field; any
                // other '%' is left for the literal-text branch.
                if (sb[0] == '%' && sb.Length > 1)
                {
                    if (sb[1] == 'd' || sb[1] == 'D' || sb[1] == 'm' || sb[1] == 'M' || sb[1] == 'y' || sb[1] == 'Y')
                    {
                        sb.Remove(0, 1);
                    }
                }
                int repeat = 1;
                DateField field;
                switch (sb[0])
                {
                    case 'd':
                        while (repeat < sb.Length && sb[repeat] == 'd')
                        {
                            repeat++;
                        }
                        // d and dd give a day number, with dd padded; ddd gives the abbreviated
                        // weekday, and four or more give the full name, since the run of d is not
                        // capped.
                        if (repeat < 3)
                        {
                            field = new DayOfMonthField(repeat == 2);
                        }
                        else
                        {
                            field = new DayOfWeekField(repeat == 3);
                        }
                        break;
                    // At most four M are taken per field: runs of one or two build a numeric
                    // MonthField variant and runs of three or four a named one, so a fifth M
                    // starts a new field.
                    case 'M':
                        while (repeat < sb.Length && repeat < 4 && sb[repeat] == 'M')
                        {
                            repeat++;
                        }
                        if (repeat < 3)
                        {
                            field = new MonthField(true, (repeat > 1), false);
                        }
                        else
                        {
                            field = new MonthField(false, false, (repeat == 3));
                        }
                        // check whether day or year goes before month.
                        // GoToNext behaviours differs for alternative formats.
                        for (int i = 0; i < Count; i++)
                        {
                            // Only the fields parsed so far are checked, so these flags say
                            // whether a day or a year appears before the month.
                            if (this[i] is DayOfMonthField) { dateInfo.DayBeforeMonth = true; }
                            if (this[i] is YearField) { dateInfo.YearAtFirst = true; }
                        }
                        break;
                    case 'y':
                        while (repeat < sb.Length && repeat < 4 && sb[repeat] == 'y')
                        {
                            repeat++;
                        }
                        // At most four y are taken per field: one to three build one YearField
                        // variant and exactly four build the other.
                        if (repeat < 4)
                        {
                            field = new YearField(false, (repeat > 1));
                        }
                        else
                        {
                            field = new YearField(true, false);
                        }
                        break;
                    case '/':
                        field = new DateSeparatorField();
                        break;
                    default:
                        // A string of characters
                        sbQuote.Length = 0;
                        repeat = 0;
                        while (repeat < sb.Length)
                        {
                            var c = sb[repeat];
                            // Break on separator
                            if (repeat > 0 && (c == 'd' || c == 'M' || c == 'y' || c == '/' || c == '%'))
                            {
                                break;
                            }
                            repeat++;
                            // A backslash keeps the next character literally, and quoted runs keep
                            // their contents without the quotes; repeat counts source characters,
                            // so it can exceed the kept text, as with "'de' " giving "de ".
                            if (c == '\\' && repeat < sb.Length)
                            {
                                sbQuote.Append(sb[repeat]);
                                repeat++;
                            }
                            else if (c == '"')
                            {
                                while (repeat < sb.Length && sb[repeat] != '"')
                                {
                                    sbQuote.Append(sb[repeat]);
                                    repeat++;
                                }
                                if (repeat < sb.Length) { repeat++; }
                            }
                            else if (c == '\'')
                            {
                                while (repeat < sb.Length && sb[repeat] != '\'')
                                {
                                    sbQuote.Append(sb[repeat]);
                                    repeat++;
                                }
                                if (repeat < sb.Length) { repeat++; }
                            }
                            else
                            {
                                sbQuote.Append(c);
                            }
                        }
                        field = new ConstantField(sbQuote.ToString());
                        break;
                }
                field.DateInfo = dateInfo;
                Add(field);
                sb.Remove(0, repeat);
            }
            // The new fields have no selection, so the current field is reset before the text is
            // rebuilt.
            CurrentFieldIndex = -1;
            _field = null;
            OnTextUpdated();
        }

        /// <summary>
        /// Maps a caret position to a field by adding up the field lengths from the last GetText; a
        /// position on a boundary belongs to the field that ends there. Fields that can't be
        /// selected are passed over. Example: in "05/03/2024", caret 3 lands on the separator
        /// (offset 3), which is skipped, so the month (offset 5) is selected.
        /// </summary>
        public void AdjustSelection(int selStart)
        {
            int offset = 0;
            for (int i = 0; i < Count; i++)
            {
                var field = this[i];
                offset += field.Length;
                if (selStart <= offset)
                {
                    if (field.IsSelectable)
                    {
                        if (field != _field)
                        {
                            LeaveField(true);
                            _field = field;
                            CurrentFieldIndex = i;
                            _field.Enter();
                        }
                        break;
                    }
                }
            }
            OnTextUpdated();
        }

        /// <summary>
        /// CurrentFieldIndex keeps its value, so the editor can still look at the field after the
        /// one just left.
        /// </summary>
        public void LeaveField(bool commitChanges)
        {
            if (_field != null)
            {
                _field.Leave(commitChanges);
                _field = null;
            }
        }

        /// <summary>
        /// Pushes pending typed input into DateInfo without ending edit mode, so reading Value
        /// includes what is being typed.
        /// </summary>
        public void UpdateField()
        {
            if (_field != null)
            {
                _field.Update(false);
            }
        }
    }
}

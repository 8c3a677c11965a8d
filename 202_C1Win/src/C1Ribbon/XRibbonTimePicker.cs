/*
 * Edits a time of day in a ribbon element holding an optional image, an optional label and a text
 * box with spin buttons. UpdateFormat parses the format into an ordered list of TimeField objects
 * sharing one TimeInfo, which holds the working hour, minute and second plus the empty and changed
 * flags. Keys, clicks and spin buttons reach the current field, which edits a private copy and
 * writes it into TimeInfo on Update. UpdateText then rebuilds the text from all fields and selects
 * the current field's span. Field edits reach the committed _value only through CommitChanges
 * (Enter or focus loss), and Escape reloads TimeInfo from _value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    internal class XRibbonTimePicker : XRibbonElement, C1.Framework.IMnemonicElement, IKeyTipOwner, ITextBoxHolder
    {
        #region inner types

        /// <summary>
        /// Working state of the time being edited, shared by every field of one picker. Fields
        /// write Hour, Minute and Second separately. Time keeps the last DateTime given to SetTime
        /// and is the fallback when those three parts do not form a valid time. IsEmpty marks a
        /// null value, and Changed marks edits that CommitChanges has not yet taken into _value.
        /// </summary>
        private class TimeInfo
        {
            /// <summary>
            /// Culture data used for case-insensitive matching (TextInfo) and for separators,
            /// designators and patterns (DTFormat); UpdateCulture replaces both together.
            /// </summary>
            System.Globalization.TextInfo _textInfo = null;
            System.Globalization.DateTimeFormatInfo _dtFormat = null;

            internal DateTime Time;
            internal int Hour;
            internal int Minute;
            internal int Second;

            internal bool IsEmpty;
            internal bool Changed;

            /// <summary>
            /// Starts in the current culture, empty and with Changed cleared, so UpdateText shows
            /// no text until a value is loaded.
            /// </summary>
            internal TimeInfo()
            {
                this.UpdateCulture(CultureInfo.CurrentCulture);
                this.SetData(Util.GetMinDate(), true);
            }

            internal System.Globalization.TextInfo TextInfo
            {
                get { return _textInfo; }
            }

            internal System.Globalization.DateTimeFormatInfo DTFormat
            {
                get { return _dtFormat; }
            }

            /// <summary>
            /// Cloning gives this picker its own writable DateTimeFormatInfo, so changes made
            /// through the picker's TimeFormat property stay out of the culture's object; TextInfo
            /// is kept by reference.
            /// </summary>
            internal void UpdateCulture(CultureInfo culture)
            {
                _textInfo = culture.TextInfo;
                _dtFormat = (DateTimeFormatInfo)culture.DateTimeFormat.Clone();
            }

            /// <summary>
            /// Loads a time and emptiness state as a fresh baseline: Changed is cleared, so
            /// anything typed afterwards counts as a new pending edit.
            /// </summary>
            internal void SetData(DateTime time, bool isEmpty)
            {
                this.SetTime(time);
                this.IsEmpty = isEmpty;
                this.Changed = false;
            }

            /// <summary>
            /// Splits the time into the three editable parts and also keeps the whole value in
            /// Time, which TimeField.Update falls back to when the parts are invalid.
            /// </summary>
            internal void SetTime(DateTime time)
            {
                this.Hour = time.Hour;
                this.Minute = time.Minute;
                this.Second = time.Second;
                this.Time = time;
            }

            /// <summary>
            /// Rebuilds the time on 1 January of year 1 from the three parts, so a commit compares
            /// only the time of day. Out-of-range parts make the DateTime constructor throw
            /// ArgumentOutOfRangeException, which TimeField.Update catches. An empty state returns
            /// Util.GetMinDate() instead.
            /// </summary>
            internal DateTime GetTime()
            {
                if (!this.IsEmpty)
                {
                    return new DateTime(1, 1, 1, Hour, Minute, Second, 0);
                }
                return Util.GetMinDate();
            }

            /// <summary>
            /// Compares two characters first exactly, then after upper-casing both with the
            /// culture's TextInfo, so typing 'p' matches a designator beginning with 'P'.
            /// </summary>
            internal bool CharsEqual(char c1, char c2)
            {
                return c1 == c2 || this.TextInfo.ToUpper(c1) == this.TextInfo.ToUpper(c2);
            }
        }

        /// <summary>
        /// One segment of the displayed text. GetText appends the segment to a shared builder and
        /// records Start and Length, so the picker can select the segment and map a caret position
        /// back to it. Editable fields keep a private copy of their part while selected and push it
        /// into TimeInfo only through Update. The virtual Inc, Dec, OnKeyPress and StartsWith do
        /// nothing by default, which suits literal segments.
        /// </summary>
        private abstract class TimeField
        {
            /// <summary>
            /// Shared with the sibling fields; UpdateFormat assigns it right after construction.
            /// Start and Length are only as current as the last GetText call.
            /// </summary>
            internal TimeInfo TimeInfo;
            internal int Start;
            internal int Length;
            
            /// <summary>
            /// All boolean state lives in one BitVector32. Each FLAG constant is a distinct
            /// single-bit mask used with its indexer, so a new flag needs the next unused bit.
            /// </summary>
            private BitVector32 _tfFlags;
            private const int FLAG_IsSelectable = 0x00000001;
            private const int FLAG_Selected = 0x00000002;
            private const int FLAG_EditMode = 0x00000004;
            private const int FLAG_ZeroMode = 0x00000008;
            private const int FLAG_Mode24 = 0x00000010;
            private const int FLAG_LeadingZero = 0x00000020;
            private const int FLAG_Pm = 0x00000040;
            private const int FLAG_OneChar = 0x00000080;

            /// <summary>
            /// Appends this field's text. Every override sets Start from the builder length before
            /// appending and Length from the growth, which AdjustSelection and UpdateText rely on.
            /// </summary>
            internal abstract void GetText(StringBuilder sb);

            /// <summary>
            /// True for hour, minute, second and AM/PM fields; navigation and caret mapping skip
            /// fields where it is false.
            /// </summary>
            internal bool IsSelectable
            {
                get { return _tfFlags[FLAG_IsSelectable]; }
                set { _tfFlags[FLAG_IsSelectable] = value; }
            }

            /// <summary>
            /// Set while the field is current. While it is set, GetText shows the field's private
            /// copy instead of reloading from TimeInfo.
            /// </summary>
            internal bool Selected
            {
                get { return _tfFlags[FLAG_Selected]; }
                set { _tfFlags[FLAG_Selected] = value; }
            }

            /// <summary>
            /// Set once the user has typed or spun the value. Update writes into TimeInfo only in
            /// this mode, and GetText drops the leading zero so a single typed digit shows as
            /// typed.
            /// </summary>
            internal bool EditMode
            {
                get { return _tfFlags[FLAG_EditMode]; }
                set { _tfFlags[FLAG_EditMode] = value; }
            }

            /// <summary>
            /// Set after a lone '0' starts a new value, so the next digit completes the field and
            /// moves on.
            /// </summary>
            internal bool ZeroMode
            {
                get { return _tfFlags[FLAG_ZeroMode]; }
                set { _tfFlags[FLAG_ZeroMode] = value; }
            }

            /// <summary>
            /// Hour shown on the 24-hour clock, from 'H' in the format, rather than 1..12.
            /// </summary>
            internal bool Mode24
            {
                get { return _tfFlags[FLAG_Mode24]; }
                set { _tfFlags[FLAG_Mode24] = value; }
            }

            /// <summary>
            /// Comes from a doubled format letter and pads values below 10 with '0' while not
            /// editing.
            /// </summary>
            internal bool LeadingZero
            {
                get { return _tfFlags[FLAG_LeadingZero]; }
                set { _tfFlags[FLAG_LeadingZero] = value; }
            }

            /// <summary>
            /// Cached by HourField.UpdateCurrHour for 12-hour display. Its OnKeyPress reads it to
            /// keep a typed hour in the same half of the day.
            /// </summary>
            internal bool Pm
            {
                get { return _tfFlags[FLAG_Pm]; }
                set { _tfFlags[FLAG_Pm] = value; }
            }

            /// <summary>
            /// Comes from a single 't' in the format; AMPMField then shows only the first
            /// designator character.
            /// </summary>
            internal bool OneChar
            {
                get { return _tfFlags[FLAG_OneChar]; }
                set { _tfFlags[FLAG_OneChar] = value; }
            }

            /// <summary>
            /// Makes the field current with a fresh edit: the first digit typed replaces the value
            /// instead of being appended to it. Overrides also snapshot TimeInfo into their private
            /// copy.
            /// </summary>
            internal virtual void Enter()
            {
                this.Selected = true;
                this.EditMode = false;
                this.ZeroMode = false;
            }

            /// <summary>
            /// With commitChanges the pending private value is written into TimeInfo. Without it
            /// the value is dropped, because GetText of an unselected field reloads from TimeInfo.
            /// </summary>
            internal void Leave(bool commitChanges)
            {
                if (commitChanges)
                {
                    this.Update(true);
                }
                this.Selected = false;
                this.EditMode = false;
                this.ZeroMode = false;
            }

            /// <summary>
            /// Validates TimeInfo after an override has written its part. If the three parts do not
            /// form a time, GetTime throws and the last whole time kept in TimeInfo.Time is
            /// restored; otherwise the valid time is stored back. Either way SetTime rewrites Hour,
            /// Minute and Second so they agree with Time. With stopEditMode false the field stays
            /// in edit mode.
            /// </summary>
            internal virtual void Update(bool stopEditMode)
            {
                if (stopEditMode)
                {
                    this.EditMode = false;
                }
                DateTime currTime;
                try
                {
                    currTime = this.TimeInfo.GetTime();
                }
                catch (System.ArgumentOutOfRangeException)
                {
                    currTime = this.TimeInfo.Time;
                }
                this.TimeInfo.SetTime(currTime);
                this.ZeroMode = false;
            }

            /// <summary>
            /// No-op for literal fields; editable fields step their part with wrap-around.
            /// </summary>
            internal virtual void Inc()
            {
            }

            internal virtual void Dec()
            {
            }

            /// <summary>
            /// The result tells TextBox_KeyPress whether to stay on this field, move to the next
            /// one, or try the next field's StartsWith.
            /// </summary>
            internal virtual DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                return DateTimeKeyPressResult.Unhandled;
            }

            /// <summary>
            /// Lets TextBox_KeyPress jump to this field when a typed character matches its start.
            /// </summary>
            internal virtual bool StartsWith(char c)
            {
                return false;
            }
        }

        /// <summary>
        /// Literal text from the format, such as spaces or quoted text. It is never selectable and
        /// ignores Inc, Dec and keys.
        /// </summary>
        private class ConstantField : TimeField
        {
            private string _fieldText;

            internal ConstantField(string text)
            {
                _fieldText = text;
            }

            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                sb.Append(_fieldText);
                this.Length = sb.Length - this.Start;
            }

            /// <summary>
            /// Matches the first character or, when the text begins with white space, the first
            /// character that is not white space. Example: for " - ", typing '-' skips the leading
            /// space and matches. Text made only of spaces never matches.
            /// </summary>
            internal override bool StartsWith(char c)
            {
                if (string.IsNullOrEmpty(_fieldText))
                {
                    return false;
                }

                // compare to the 1st symbol
                if (this.TimeInfo.CharsEqual(c, _fieldText[0]))
                {
                    return true;
                }

                // eat spaces and compare to the next symbol
                if (char.IsWhiteSpace(_fieldText, 0))
                {
                    int i = 1, len = _fieldText.Length;
                    for (; i < len && char.IsWhiteSpace(_fieldText, i); i++) ;
                    if (i < len && this.TimeInfo.CharsEqual(c, _fieldText[i]))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Produced by ':' in the format. It shows the culture's TimeSeparator rather than a
        /// literal colon and matches when the typed character equals the separator's first
        /// character.
        /// </summary>
        private class TimeSeparatorField : TimeField
        {
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                sb.Append(this.TimeInfo.DTFormat.TimeSeparator);
                this.Length = sb.Length - this.Start;
            }

            internal override bool StartsWith(char c)
            {
                string separator = this.TimeInfo.DTFormat.TimeSeparator;
                return !string.IsNullOrEmpty(separator) && this.TimeInfo.CharsEqual(c, separator[0]);
            }
        }

        /// <summary>
        /// Keeps the hour as 0..23 in _hour and derives the shown number _currHour from it. In
        /// 12-hour mode the Pm flag records which half of the day _hour is in.
        /// </summary>
        private class HourField : TimeField
        {
            private int _hour;   // always 0..23
            /// <summary>
            /// Number shown to the user: equal to _hour in 24-hour mode and 1..12 otherwise.
            /// </summary>
            private int _currHour;

            internal HourField(bool mode24, bool leadingZero)
            {
                this.Mode24 = mode24;
                this.LeadingZero = leadingZero;
                this.IsSelectable = true;
            }

            /// <summary>
            /// Maps _hour to the 12-hour clock: 0 shows as 12 AM, 11 as 11 AM, 12 as 12 PM and 13
            /// as 1 PM. Pm is updated only in 12-hour mode.
            /// </summary>
            private void UpdateCurrHour()
            {
                if (this.Mode24)
                {
                    _currHour = _hour;
                    return;
                }
                if (_hour < 12)
                {
                    this.Pm = false;
                    _currHour = _hour;
                }
                else
                {
                    this.Pm = true;
                    _currHour = _hour - 12;
                }
                if (_currHour == 0)
                {
                    _currHour = 12;
                }
            }

            /// <summary>
            /// An unselected field reloads from TimeInfo so it reflects changes made by other
            /// fields, such as the AM/PM field moving the hour by 12. A selected field keeps its
            /// private value so typed digits show before they are written back.
            /// </summary>
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;

                if (!this.Selected)
                {
                    _hour = this.TimeInfo.Hour;
                    this.UpdateCurrHour();
                }

                // Padding is skipped while editing, so a typed '1' shows as "1" and Length covers
                // one character.
                if (!this.EditMode && this.LeadingZero && _currHour < 10)
                {
                    sb.Append('0');
                }
                sb.Append(_currHour);
                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                _hour = this.TimeInfo.Hour;
                this.UpdateCurrHour();
            }

            /// <summary>
            /// Writes the private hour only when the user has edited it. Afterwards it reloads
            /// _hour, because the base may have reverted TimeInfo to its last valid time.
            /// </summary>
            internal override void Update(bool stopEditMode)
            {
                if (this.EditMode)
                {
                    this.TimeInfo.Hour = _hour;
                    base.Update(stopEditMode);
                    _hour = this.TimeInfo.Hour;
                    this.UpdateCurrHour();
                }
            }

            /// <summary>
            /// Steps through 0..23 with wrap, so in 12-hour mode 11 AM becomes 12 PM and 11 PM
            /// becomes 12 AM. EditMode is set so the following Update writes the new hour into
            /// TimeInfo at once, and Changed marks a pending edit.
            /// </summary>
            internal override void Inc()
            {
                if (_hour < 23)
                {
                    _hour++;
                }
                else
                {
                    _hour = 0;
                }
                this.EditMode = true;
                this.TimeInfo.Changed = true;
                this.Update(true);
            }

            /// <summary>
            /// Mirror of Inc: 0 wraps to 23.
            /// </summary>
            internal override void Dec()
            {
                if (_hour > 0)
                {
                    _hour--;
                }
                else
                {
                    _hour = 23;
                }
                this.EditMode = true;
                this.TimeInfo.Changed = true;
                this.Update(true);
            }

            /// <summary>
            /// Digits build the hour one keystroke at a time, Backspace drops the last digit, and
            /// any other key is returned as Unhandled without touching state.
            /// </summary>
            internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                DateTimeKeyPressResult result = DateTimeKeyPressResult.Handled;
                bool updateHour = false;
                bool updateCurrHour = true;

                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    // digit key pressed
                    int num = e.KeyChar - '0';
                    // In 12-hour mode an afternoon hour is first reduced to its clock number so
                    // digits combine with the shown value. Example: 15 (3 PM) becomes 3; the Pm
                    // step below adds 12 back after the key.
                    if (!this.Mode24 && _hour > 12)
                    {
                        _hour -= 12;
                    }
                    // A second digit is appended only in edit mode and while the result stays
                    // below 24; otherwise the digit starts a new hour. Example in 24-hour mode:
                    // '2' then '7' gives 27, which is not below 24, so the hour becomes 7 and the
                    // field moves on.
                    int val = _hour * 10 + num;
                    // Records whether a lone zero came before this digit, in which case this digit
                    // completes the field.
                    bool sendMessage = this.ZeroMode;
                    if (this.EditMode && val < 24)
                    {
                        _hour = val;
                    }
                    else
                    {
                        _hour = num;
                        // A lone '0' cannot finish the hour, so ZeroMode waits for the next digit;
                        // '0' then '7' gives 7 and moves on.
                        if (num == 0)
                        {
                            sendMessage = false;
                            this.ZeroMode = true;
                        }
                    }
                    this.EditMode = true;
                    // The field is complete when a lone zero came before this digit or the hour is
                    // above 2. That covers every completed two-digit hour and every first digit
                    // from 3 on, since no second digit could keep such an hour valid.
                    if (sendMessage || _hour > 2)
                    {
                        this.ZeroMode = false;
                        result = DateTimeKeyPressResult.NextField;
                    }
                    updateHour = true;
                }
                else if (e.KeyChar == (char)Keys.Back && this.EditMode)
                {
                    // BackSpace pressed
                    this.ZeroMode = false;
                    // In 12-hour mode Backspace works on the shown number, so 12 becomes 1. A
                    // one-digit value ends editing and restores TimeInfo.Hour, undoing the typed
                    // digits.
                    if (!this.Mode24)
                    {
                        _hour = _currHour;
                    }
                    if (_hour >= 10)
                    {
                        _hour /= 10;
                        updateHour = true;
                    }
                    else
                    {
                        this.EditMode = false;
                        _hour = this.TimeInfo.Hour;
                    }
                }
                else
                {
                    updateCurrHour = false;
                    result = DateTimeKeyPressResult.Unhandled;
                }

                // Keeps the half of the day chosen before the key: in 12-hour mode with Pm set, a
                // typed 4 becomes 16. Pm itself is refreshed only by the UpdateCurrHour call that
                // follows.
                if (updateHour && !this.Mode24 && this.Pm && _hour < 12)
                {
                    _hour += 12;
                }
                // Skipped for unhandled keys, so a non-digit leaves the shown hour untouched.
                if (updateCurrHour)
                {
                    this.UpdateCurrHour();
                }
                return result;
            }
        }

        /// <summary>
        /// Same editing scheme as HourField on 0..59 without 12-hour mapping; the private _minute
        /// reaches TimeInfo only through Update.
        /// </summary>
        private class MinuteField : TimeField
        {
            private int _minute;

            internal MinuteField(bool leadingZero)
            {
                this.LeadingZero = leadingZero;
                this.IsSelectable = true;
            }

            /// <summary>
            /// Reloads from TimeInfo unless selected and drops padding while editing, as HourField
            /// does.
            /// </summary>
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;

                if (!this.Selected)
                {
                    _minute = this.TimeInfo.Minute;
                }

                if (!this.EditMode && this.LeadingZero && _minute < 10)
                {
                    sb.Append('0');
                }
                sb.Append(_minute);
                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                _minute = this.TimeInfo.Minute;
            }

            /// <summary>
            /// Writes only an edited minute, then reloads it in case validation reverted TimeInfo.
            /// </summary>
            internal override void Update(bool stopEditMode)
            {
                if (this.EditMode)
                {
                    this.TimeInfo.Minute = _minute;
                    base.Update(stopEditMode);
                    _minute = this.TimeInfo.Minute;
                }
            }

            /// <summary>
            /// 59 wraps to 0 without carrying into the hour, so 10:59 becomes 10:00.
            /// </summary>
            internal override void Inc()
            {
                if (_minute < 59)
                {
                    _minute++;
                }
                else
                {
                    _minute = 0;
                }
                this.EditMode = true;
                this.TimeInfo.Changed = true;
                this.Update(true);
            }

            /// <summary>
            /// 0 wraps to 59 without borrowing from the hour.
            /// </summary>
            internal override void Dec()
            {
                if (_minute > 0)
                {
                    _minute--;
                }
                else
                {
                    _minute = 59;
                }
                this.EditMode = true;
                this.TimeInfo.Changed = true;
                this.Update(true);
            }

            /// <summary>
            /// Two digits combine while below 60, and a first digit above 5 or a completed pair
            /// moves on. Example: '4' then '5' gives 45 and moves on; '7' alone moves on at once,
            /// since no minute starts with 7 and has two digits.
            /// </summary>
            internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                DateTimeKeyPressResult result = DateTimeKeyPressResult.Handled;

                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    // digit key pressed
                    int num = e.KeyChar - '0';
                    int val = _minute * 10 + num;
                    bool sendMessage = this.ZeroMode;
                    if (this.EditMode && val < 60)
                    {
                        _minute = val;
                    }
                    else
                    {
                        _minute = num;
                        if (num == 0)
                        {
                            sendMessage = false;
                            this.ZeroMode = true;
                        }
                    }
                    this.EditMode = true;
                    if (sendMessage || _minute > 5)
                    {
                        this.ZeroMode = false;
                        result = DateTimeKeyPressResult.NextField;
                    }
                }
                else if (e.KeyChar == (char)Keys.Back && this.EditMode)
                {
                    // BackSpace pressed
                    this.ZeroMode = false;
                    // Backspace turns 45 into 4 and stays in edit mode; a single digit ends
                    // editing and restores TimeInfo.Minute.
                    if (_minute >= 10)
                    {
                        _minute /= 10;
                    }
                    else
                    {
                        this.EditMode = false;
                        _minute = this.TimeInfo.Minute;
                    }
                }
                else
                {
                    result = DateTimeKeyPressResult.Unhandled;
                }
                return result;
            }
        }

        /// <summary>
        /// Same rules as MinuteField, applied to seconds.
        /// </summary>
        private class SecondField : TimeField
        {
            private int _second;

            internal SecondField(bool leadingZero)
            {
                this.LeadingZero = leadingZero;
                this.IsSelectable = true;
            }

            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;

                if (!this.Selected)
                {
                    _second = this.TimeInfo.Second;
                }

                if (!this.EditMode && this.LeadingZero && _second < 10)
                {
                    sb.Append('0');
                }
                sb.Append(_second);
                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                _second = this.TimeInfo.Second;
            }

            internal override void Update(bool stopEditMode)
            {
                if (this.EditMode)
                {
                    this.TimeInfo.Second = _second;
                    base.Update(stopEditMode);
                    _second = this.TimeInfo.Second;
                }
            }

            /// <summary>
            /// 59 wraps to 0 without carrying into the minutes.
            /// </summary>
            internal override void Inc()
            {
                if (_second < 59)
                {
                    _second++;
                }
                else
                {
                    _second = 0;
                }
                this.EditMode = true;
                this.TimeInfo.Changed = true;
                this.Update(true);
            }

            internal override void Dec()
            {
                if (_second > 0)
                {
                    _second--;
                }
                else
                {
                    _second = 59;
                }
                this.EditMode = true;
                this.TimeInfo.Changed = true;
                this.Update(true);
            }

            /// <summary>
            /// Same digit rules as minutes: values below 60 combine, and a first digit above 5 or a
            /// completed pair moves on.
            /// </summary>
            internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                DateTimeKeyPressResult result = DateTimeKeyPressResult.Handled;

                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    // digit key pressed
                    int num = e.KeyChar - '0';
                    int val = _second * 10 + num;
                    bool sendMessage = this.ZeroMode;
                    if (this.EditMode && val < 60)
                    {
                        _second = val;
                    }
                    else
                    {
                        _second = num;
                        if (num == 0)
                        {
                            sendMessage = false;
                            this.ZeroMode = true;
                        }
                    }
                    this.EditMode = true;
                    if (sendMessage || _second > 5)
                    {
                        this.ZeroMode = false;
                        result = DateTimeKeyPressResult.NextField;
                    }
                }
                else if (e.KeyChar == (char)Keys.Back && this.EditMode)
                {
                    // BackSpace pressed
                    this.ZeroMode = false;
                    if (_second >= 10)
                    {
                        _second /= 10;
                    }
                    else
                    {
                        this.EditMode = false;
                        _second = this.TimeInfo.Second;
                    }
                }
                else
                {
                    result = DateTimeKeyPressResult.Unhandled;
                }
                return result;
            }
        }

        /// <summary>
        /// Shows and toggles the half of the day. It keeps its own copy of the 0..23 hour and
        /// changes it by exactly 12, so the clock hour and the other parts stay as they were.
        /// </summary>
        private class AMPMField : TimeField
        {
            private int _hour;
            
            internal AMPMField(bool oneChar)
            {
                this.OneChar = oneChar;
                this.IsSelectable = true;
            }

            /// <summary>
            /// Picks the designator from the hour, and a single 't' shows only its first character.
            /// When the culture's AMDesignator is empty, nothing is appended and Length stays 0.
            /// </summary>
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                if (!this.Selected)
                {
                    _hour = this.TimeInfo.Hour;
                }

                DateTimeFormatInfo dtFormat = this.TimeInfo.DTFormat;
                if (!string.IsNullOrEmpty(dtFormat.AMDesignator))
                {
                    string str = _hour < 12 ? dtFormat.AMDesignator : dtFormat.PMDesignator;
                    if (this.OneChar)
                    {
                        sb.Append(str[0]);
                    }
                    else
                    {
                        sb.Append(str);
                    }
                }
                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                _hour = this.TimeInfo.Hour;
            }

            internal override void Update(bool stopEditMode)
            {
                if (this.EditMode)
                {
                    this.TimeInfo.Hour = _hour;
                    base.Update(stopEditMode);
                    _hour = this.TimeInfo.Hour;
                }
            }

            /// <summary>
            /// Inc and Dec both flip halves: 9 becomes 21 and 21 becomes 9. The change is written
            /// to TimeInfo at once through Update.
            /// </summary>
            internal override void Inc()
            {
                _hour += _hour < 12 ? 12 : -12;
                this.EditMode = true;
                this.TimeInfo.Changed = true;
                this.Update(true);
            }

            internal override void Dec()
            {
                _hour += _hour < 12 ? 12 : -12;
                this.EditMode = true;
                this.TimeInfo.Changed = true;
                this.Update(true);
            }

            /// <summary>
            /// Typing the first letter of either designator, in any case, sets that half and moves
            /// to the next field; 'A' and 'P' are used when the culture has no AM designator.
            /// Example: at 09:15 typing 'p' sets the hour to 21. Typing the current half's letter
            /// also counts as an edit and moves on.
            /// </summary>
            internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                char amDesignatorChar = 'A';
                char pmDesignatorChar = 'P';
                DateTimeFormatInfo dtFormat = this.TimeInfo.DTFormat;
                if (!string.IsNullOrEmpty(dtFormat.AMDesignator))
                {
                    amDesignatorChar = dtFormat.AMDesignator[0];
                    pmDesignatorChar = dtFormat.PMDesignator[0];
                }

                DateTimeKeyPressResult result = DateTimeKeyPressResult.Unhandled;
                if (this.TimeInfo.CharsEqual(e.KeyChar, amDesignatorChar))
                {
                    if (_hour >= 12)
                    {
                        _hour -= 12;
                    }
                    this.EditMode = true;
                    result = DateTimeKeyPressResult.NextField;
                }
                else if (this.TimeInfo.CharsEqual(e.KeyChar, pmDesignatorChar))
                {
                    if (_hour < 12)
                    {
                        _hour += 12;
                    }
                    this.EditMode = true;
                    result = DateTimeKeyPressResult.NextField;
                }
                else if (e.KeyChar == (char)Keys.Back && this.EditMode)
                {
                    // BackSpace pressed
                    this.EditMode = false;
                    _hour = this.TimeInfo.Hour;
                    result = DateTimeKeyPressResult.Handled;
                }
                return result;
            }
        }

        #endregion

        #region fields

        private C1.Framework.ImageElement _imageElement;
        private AeroTextElement _labelElement;
        private SizableTextBoxElement _textBoxElement;
        private HitTestableOuterPanel _outerPanel;
        private HitTestableTextPanel _textPanel;
        private C1.Framework.DockPanel _spinPanel;
        private RibbonRepeatButtonElement _spinUpButton;
        private RibbonRepeatButtonElement _spinDownButton;
        private C1.Framework.RowPanel _upArrowElement;
        private C1.Framework.RowPanel _downArrowElement;
        private C1.Framework.XView _toolTipHolder;

        private HorizontalAlignment _textAlign;
        private int _gapBeforeTextArea;
        private string _keyTip = string.Empty;

        /// <summary>
        /// Committed time reported by Value; emptiness is kept separately in ValueIsEmpty.
        /// </summary>
        private DateTime _value;

        /// <summary>
        /// Format as set by the owner; UpdateFormat resolves empty, "t" and "T" to culture
        /// patterns.
        /// </summary>
        private string _format = string.Empty;
        private TimeInfo _timeInfo;
        /// <summary>
        /// Segments in display order, rebuilt by UpdateFormat. Because UpdateText fills an empty
        /// builder, their Start and Length spans tile the text from index 0.
        /// </summary>
        private List<TimeField> _fields = new List<TimeField>();
        /// <summary>
        /// Position of _field in _fields, or -1 when no selectable field was found; set by the GoTo
        /// methods and AdjustSelection.
        /// </summary>
        private int _fieldIndex = -1;
        /// <summary>
        /// Field that keys and spin buttons currently edit, or null when none; LeaveField clears
        /// it.
        /// </summary>
        private TimeField _field;

        #endregion

        #region constructors

        internal XRibbonTimePicker(RibbonTimePicker ribbonTimePicker)
            : base(ribbonTimePicker)
        {
            // The fields list stays empty until UpdateFormat runs.
            _timeInfo = new TimeInfo();
        }

        /// <summary>
        /// Builds the element tree. The outer panel holds the text panel, which holds the text box
        /// and the spin panel; in the spin panel the up button is docked at the top and the down
        /// button at the bottom, each wrapping an arrow panel. Image and label start hidden. The
        /// text box events wired below drive all editing.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _imageElement = new C1.Framework.ImageElement();
            _labelElement = new AeroTextElement(null);
            _textBoxElement = new SizableTextBoxElement(this);

            _spinPanel = new SpinDockPanel(this);
            _spinUpButton = new RibbonRepeatButtonElement(this, "More");
            _spinDownButton = new RibbonRepeatButtonElement(this, "Less");
            _upArrowElement = new C1.Framework.RowPanel();
            _downArrowElement = new C1.Framework.RowPanel();

            _spinPanel.AddChild(_spinUpButton, DockStyle.Top);
            _spinPanel.AddChild(_spinDownButton, DockStyle.Bottom);
            _spinUpButton.Children.Add(_upArrowElement);
            _spinDownButton.Children.Add(_downArrowElement);

            _textPanel = new HitTestableTextPanel(this);
            _textPanel.Children.Add(_textBoxElement);
            _textPanel.Children.Add(_spinPanel);
            // Starting width of the text area; TextAreaWidth changes it and re-lays out the
            // control.
            _textBoxElement.TextAreaWidth = 70;

            _outerPanel = new HitTestableOuterPanel(this);
            _outerPanel.Children.Add(_textPanel);

            this.Children.Add(_imageElement);
            this.Children.Add(_labelElement);
            this.Children.Add(_outerPanel);
            _imageElement.Visible = false;
            _labelElement.Visible = false;

            TextBox TextBox = _textBoxElement.TextBox;
            TextBox.TextChanged += new EventHandler(TextBox_TextChanged);
            TextBox.GotFocus += new EventHandler(TextBox_GotFocus);
            TextBox.LostFocus += new EventHandler(TextBox_LostFocus);
            TextBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            TextBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);
            TextBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
            TextBox.MouseDown += new MouseEventHandler(TextBox_MouseDown);
            TextBox.MouseUp += new MouseEventHandler(TextBox_MouseUp);
            TextBox.ParentChanged += new EventHandler(TextBox_ParentChanged);

            // Both buttons start with the same repeat timings. SpinButtonPressDelay and
            // SpinButtonPressInterval change them together later, and their getters read the up
            // button.
            _spinUpButton.Delay = 500;
            _spinUpButton.Interval = 150;
            _spinUpButton.Click += new EventHandler(SpinUpButton_Click);
            _spinDownButton.Delay = 500;
            _spinDownButton.Interval = 150;
            _spinDownButton.Click += new EventHandler(SpinDownButton_Click);
        }

        /// <summary>
        /// Disposes the small image only when DisposeSmallImage says this element owns it, and
        /// clears the flag so it is not disposed twice.
        /// </summary>
        internal override void Dispose()
        {
            if (DisposeSmallImage)
            {
                _imageElement.Image.Dispose();
                DisposeSmallImage = false;
            }
            base.Dispose();
        }

        #endregion

        #region overridden

        internal override bool CanBeAddedToQat
        {
            get { return true; }
        }

        internal override bool SupportsImageProperty()
        {
            return true;
        }

        #endregion

        #region IMnemonicElement

        /// <summary>
        /// A mnemonic focuses the text box and selects all text, and returning true reports it as
        /// handled.
        /// </summary>
        bool C1.Framework.IMnemonicElement.HandleMnemonic()
        {
            _textBoxElement.FocusAndSelectAll();
            return true;
        }

        #endregion

        #region IKeyTipOwner

        string IKeyTipOwner.GetKeyTip()
        {
            return this.GetFinalKeyTip();
        }

        Point IKeyTipOwner.GetLocation(Size size, Rectangle rc)
        {
            return this.GetKeyTipLocation(size, rc);
        }

        /// <summary>
        /// A key tip focuses the text box and selects all text, returning no IKeyTipGenerator.
        /// </summary>
        IKeyTipGenerator IKeyTipOwner.PerformAction()
        {
            _textBoxElement.FocusAndSelectAll();
            return null;
        }

        #endregion

        #region public API

        internal string KeyTip
        {
            get { return _keyTip; }
            set { _keyTip = value; }
        }

        #endregion

        #region other public members

        internal override string GetItemKeyTip()
        {
            return _keyTip;
        }

        internal override string GetItemKeyLabel()
        {
            return this.Label;
        }

        /// <summary>
        /// ITextBoxHolder members forward to the base focus state and the owning RibbonItem.
        /// </summary>
        bool ITextBoxHolder.Focused
        {
            get { return base.Focused; }
        }

        RibbonItem ITextBoxHolder.RibbonItem
        {
            get { return (RibbonItem)this.RibbonItem; }
        }

        #endregion

        #region accessibility

        protected override AccessibleRole AccRole
        {
            get { return AccessibleRole.Grouping; }
        }

        /// <summary>
        /// The accessible name is the label with its hot-key prefix removed, falling back to the
        /// base name when there is no label.
        /// </summary>
        protected override string AccName
        {
            get
            {
                if (this.Label.Length > 0)
                {
                    return Util.RemoveHotKeyPrefix(this.Label);
                }
                return base.AccName;
            }
        }

        /// <summary>
        /// Reads and writes the owner's Text. Writes are ignored unless the element is enabled and
        /// either visible or auto-hidden.
        /// </summary>
        protected override string AccValue
        {
            get { return ((RibbonTimePicker)this.RibbonItem).Text; }
            set
            {
                if (this.IsEnabled && (this.IsVisible || this.AutoHidden))
                {
                    ((RibbonTimePicker)this.RibbonItem).Text = value;
                }
            }
        }

        /// <summary>
        /// Only the text box and spin panel are exposed to accessibility clients; image and label
        /// are left out.
        /// </summary>
        protected override ArrayList AccChildren
        {
            get { return new ArrayList() { _textBoxElement, _spinPanel }; }
        }

        #endregion

        #region internal members

        internal TextBox TextBox
        {
            get { return _textBoxElement.TextBox; }
        }

        /// <summary>
        /// When set, IncField, DecField, typed characters, Delete and the Left, Right, Home and End
        /// keys leave the value alone.
        /// </summary>
        internal bool ReadOnly
        {
            get { return _textBoxElement.ReadOnly; }
            set { _textBoxElement.ReadOnly = value; }
        }

        /// <summary>
        /// Text currently in the text box, which can include edits not yet committed.
        /// </summary>
        internal string Text
        {
            get { return _textBoxElement.TextBox.Text; }
        }

        /// <summary>
        /// Moves the text box's tooltip registration to the current host view. The old holder is
        /// cleared when the host has changed, and the new host is kept as holder only while the
        /// text is non-empty, so an empty tooltip leaves no holder to clean up later.
        /// </summary>
        internal override string ToolTip
        {
            get { return base.ToolTip; }
            set
            {
                if (base.ToolTip != value)
                {
                    base.ToolTip = value;
                    C1.Framework.XView hostCtrl = this.HostControl as C1.Framework.XView;
                    if (hostCtrl != _toolTipHolder && _toolTipHolder != null)
                    {
                        if (_toolTipHolder.ShowToolTips)
                        {
                            _toolTipHolder.EffectiveTooltip.SetToolTipInt(TextBox, null);
                        }
                        _toolTipHolder = null;
                    }
                    if (hostCtrl != null && hostCtrl.ShowToolTips)
                    {
                        hostCtrl.EffectiveTooltip.SetToolTipInt(TextBox, value);
                        if (!string.IsNullOrEmpty(value))
                        {
                            _toolTipHolder = hostCtrl;
                        }
                        else
                        {
                            _toolTipHolder = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty label hides the label element. The theme is reapplied because ApplyTheme
        /// chooses paddings from label visibility.
        /// </summary>
        internal string Label
        {
            get { return _labelElement.Text; }
            set
            {
                if (_labelElement.Text != value)
                {
                    _labelElement.Text = value;
                    _labelElement.Visible = value.Length > 0;
                    this.ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// -1 means the label sizes itself.
        /// </summary>
        internal int LabelWidth
        {
            get { return _labelElement.AutoWidth ? -1 : _labelElement.Width; }
            set
            {
                if (this.LabelWidth != value)
                {
                    _labelElement.Width = value;
                    UpdateControlLayout();
                }
            }
        }

        /// <summary>
        /// Left margin between label and text area. UpdateGroupSizing scales it and applies it only
        /// while the label is shown.
        /// </summary>
        internal int GapBeforeTextArea
        {
            get { return _gapBeforeTextArea; }
            set
            {
                if (_gapBeforeTextArea != value)
                {
                    _gapBeforeTextArea = value;
                    UpdateControlLayout();
                }
            }
        }

        internal HorizontalAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                if (_textAlign != value)
                {
                    _textAlign = value;
                    ReapplyTheme();
                }
            }
        }

        internal int TextAreaWidth
        {
            get { return _textBoxElement.TextAreaWidth; }
            set
            {
                if (_textBoxElement.TextAreaWidth != value)
                {
                    _textBoxElement.TextAreaWidth = value;
                    UpdateControlLayout();
                }
            }
        }

        internal string CueBanner
        {
            get { return _textBoxElement.CueBanner; }
            set { _textBoxElement.CueBanner = value; }
        }

        /// <summary>
        /// Setting a value discards the field being edited, marks the value as non-empty and
        /// rebuilds the text; SetData also clears any pending edit.
        /// </summary>
        internal DateTime Value
        {
            get { return _value; }
            set
            {
                this.LeaveField(false);
                this.ValueIsEmpty = false;
                _value = value;
                this.UpdateTimeInfo();
            }
        }

        /// <summary>
        /// While focused, it reports the working state, so clearing the text reads as null before
        /// it is committed; otherwise it reports the committed flag.
        /// </summary>
        internal bool ValueIsNull
        {
            get { return this.HasFocus ? _timeInfo.IsEmpty : this.ValueIsEmpty; }
            set
            {
                this.LeaveField(false);
                this.ValueIsEmpty = value;
                this.UpdateTimeInfo();
            }
        }

        /// <summary>
        /// Sets value and emptiness together with a single reload, where the two property setters
        /// would each reload.
        /// </summary>
        internal void UpdateValue(DateTime value, bool isEmpty)
        {
            this.LeaveField(false);
            this.ValueIsEmpty = isEmpty;
            _value = value;
            this.UpdateTimeInfo();
        }

        /// <summary>
        /// While the owner is initializing, the new format is stored but not parsed until
        /// UpdateFormat runs.
        /// </summary>
        internal string Format
        {
            get { return _format; }
            set
            {
                _format = value;
                if (!this.RibbonItem.Initializing)
                {
                    this.UpdateFormat();
                }
            }
        }

        internal int SpinButtonPressDelay
        {
            get { return _spinUpButton.Delay; }
            set
            {
                _spinUpButton.Delay = value;
                _spinDownButton.Delay = value;
            }
        }

        internal int SpinButtonPressInterval
        {
            get { return _spinUpButton.Interval; }
            set
            {
                _spinUpButton.Interval = value;
                _spinDownButton.Interval = value;
            }
        }

        /// <summary>
        /// The picker's own cloned format info, used for display and for parsing typed or pasted
        /// text.
        /// </summary>
        internal DateTimeFormatInfo TimeFormat
        {
            get { return _timeInfo.DTFormat; }
        }

        /// <summary>
        /// Raises SpinButtonClick with a step of 1 first. A handler that sets Handled stops the
        /// increment; otherwise the text box must take focus before the current field is stepped.
        /// </summary>
        internal void IncFieldEx()
        {
            SpinButtonClickEventArgs args = new SpinButtonClickEventArgs(1);
            this.RibbonTimePicker.RaiseSpinButtonClick(args);
            if (!args.Handled && this.FocusIfAvailable(this.TextBox))
            {
                this.IncField();
            }
        }

        /// <summary>
        /// Mirror of IncFieldEx with a step of -1.
        /// </summary>
        internal void DecFieldEx()
        {
            SpinButtonClickEventArgs args = new SpinButtonClickEventArgs(-1);
            this.RibbonTimePicker.RaiseSpinButtonClick(args);
            if (!args.Handled && this.FocusIfAvailable(this.TextBox))
            {
                this.DecField();
            }
        }

        /// <summary>
        /// Drops pending edits. The current field is left with commit so its keystrokes reach
        /// TimeInfo; then, if anything changed, TimeInfo is reloaded from _value. Returns true only
        /// when there was something to drop.
        /// </summary>
        internal bool ResetValue()
        {
            bool result = false;
            this.LeaveField(true);
            if (_timeInfo.Changed)
            {
                this.UpdateTimeInfo();
                result = true;
            }
            return result;
        }

        internal override C1.Framework.Element ContentElement
        {
            get { return _outerPanel; }
        }

        #endregion

        #region internal overrides

        /// <summary>
        /// A custom style keeps its own background, so only a repaint is requested.
        /// </summary>
        internal override void UpdateBackground(bool invalidate)
        {
            if (_textBoxElement != null)
            {
                if (!this.CustomStyle)
                {
                    this.UpdateBackgroundInt(invalidate);
                }
                else if (invalidate)
                {
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// When the group shrinks to SmallToCG and the item has no supported group sizing of its
        /// own, the label is hidden and its text moves to the tooltip, unless a tooltip was set
        /// some other way. LabelInToolTip remembers that the tooltip came from the label so it can
        /// be cleared when the label shows again.
        /// </summary>
        internal override bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
        {
            // show is false only when the sizing includes SmallToCG and SupportedGroupSizing is
            // zero.
            bool show = (sizing & GroupSizing.SmallToCG) == 0 || this.SupportedGroupSizing != 0;
            _labelElement.Visible = show && Label.Length > 0;
            if (show)
            {
                if (this.LabelInToolTip)
                {
                    ToolTip = string.Empty;
                    this.LabelInToolTip = false;
                }
            }
            else if (this.LabelInToolTip || ToolTip.Length == 0)
            {
                ToolTip = Util.RemoveHotKeyPrefix(Label);
                this.LabelInToolTip = true;
            }

            C1.Framework.Style os = _outerPanel.Style;
            // The gap is scaled with Util.Scale and used only while the label shows. The panel is
            // marked dirty only when the left margin actually changes.
            C1.Framework.Thickness newm = show ? new C1.Framework.Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0) : C1.Framework.Thickness.Empty;
            if (os != null && os.Margins.Left != newm.Left)
            {
                os.Margins = newm;
                _outerPanel.SetDirty();
            }
            return true;
        }

        /// <summary>
        /// Fills dynamic styles by name from the style set's colors according to enabled, hot and
        /// pressed state, and returns false for any name not listed.
        /// </summary>
        protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet csRibbon = rs.ColorSet;
            switch (ds.Name)
            {
                case "OuterText":
                case "OuterTextWithHotKey":
                    {
                        if (!this.IsEnabled)
                        {
                            ds.ForeColor = csRibbon[StyleColor.StatusBarDisabledText];
                        }
                        else
                        {
                            ds.ForeColor = csRibbon[StyleColor.StatusBarText];
                        }
                    }
                    return true;

                case "NormalText":
                    {
                        if (!this.IsEnabled)
                        {
                            ds.ForeColor = csRibbon[StyleColor.DisabledText];
                        }
                        else
                        {
                            ds.ForeColor = csRibbon[StyleColor.Text];
                        }
                    }
                    return true;

                case "ConfigText":
                    {
                        if (!this.IsEnabled)
                        {
                            ds.ForeColor = csRibbon[StyleColor.ToolBarDisabledText];
                        }
                        else
                        {
                            ds.ForeColor = csRibbon[StyleColor.ToolBarText];
                        }
                    }
                    return true;

                case "QatText":
                    {
                        if (!this.IsEnabled)
                        {
                            ds.ForeColor = csRibbon[StyleColor.FormItemDisabledText];
                        }
                        else
                        {
                            ds.ForeColor = csRibbon[StyleColor.FormItemText];
                        }
                    }
                    return true;

                case "UpDownOuterPanel":
                    {
                        ds.Border = Util.ThickScale(1);
                        if (!this.IsEnabled)
                        {
                            ds.BorderBrush = csRibbon.GetBrush(StyleColor.BoxDisabledBorder);
                            ds.BackBrushProvider = csRibbon.GetBrushProvider(StyleColor.BoxDisabledBackground);
                        }
                        else if (_outerPanel.IsHot || (this.HasFocus && (!IsMenuItem || base.IsHot)))
                        {
                            // The border turns hot while hovered or focused; as a menu item, focus
                            // counts only while the element is also hot.
                            ds.BorderBrush = csRibbon.GetBrush(StyleColor.BoxHotBorder);
                            ds.BackBrushProvider = csRibbon.GetBrushProvider(StyleColor.BoxBackground);
                        }
                        else
                        {
                            ds.BorderBrush = csRibbon.GetBrush(StyleColor.BoxBorder);
                            ds.BackBrushProvider = csRibbon.GetBrushProvider(StyleColor.BoxBackground);
                        }
                    }
                    return true;

                case "BoxText":
                    {
                        if (!this.IsEnabled)
                        {
                            ds.ForeColor = csRibbon[StyleColor.BoxDisabledText];
                            ds.BackBrushProvider = csRibbon.GetBrushProvider(StyleColor.BoxDisabledBackground);
                        }
                        else
                        {
                            ds.ForeColor = csRibbon[StyleColor.BoxText];
                            ds.BackBrushProvider = csRibbon.GetBrushProvider(StyleColor.BoxBackground);
                        }
                    }
                    return true;

                case "SpinPanel":
                    {
                        // The spin panel background changes only while it is enabled and hot;
                        // otherwise the style is left as it is.
                        if (_spinPanel.IsEnabled && _spinPanel.IsHot)
                        {
                            ds.BackBrushProvider = csRibbon.GetBrushProvider(StyleColor.BoxHotBorder);
                        }
                    }
                    return true;

                case "SpinUpButton":
                    {
                        if (!_spinUpButton.IsEnabled)
                        {
                            ds.BackBrushProvider = csRibbon.GetBrushProvider(StyleColor.BoxDisabledBackground);
                        }
                        else if (_spinUpButton.IsPressed)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                        }
                        else if (_spinUpButton.IsHot)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                        }
                        else
                        {
                            ds.BackBrushProvider = csRibbon.GetBrushProvider(StyleColor.BoxBackground);
                        }
                    }
                    return true;

                case "SpinDownButton":
                    {
                        if (!_spinDownButton.IsEnabled)
                        {
                            ds.BackBrushProvider = csRibbon.GetBrushProvider(StyleColor.BoxDisabledBackground);
                        }
                        else if (_spinDownButton.IsPressed)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                        }
                        else if (_spinDownButton.IsHot)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                        }
                        else
                        {
                            ds.BackBrushProvider = csRibbon.GetBrushProvider(StyleColor.BoxBackground);
                        }
                    }
                    return true;

                case "SpinUpArrow":
                    {
                        // Arrow color priority: disabled, then pressed, then hot, then normal.
                        ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowUp, csRibbon[_spinUpButton.IsEnabled ? _spinUpButton.IsPressed ? StyleColor.BoxArrowPressed : _spinUpButton.IsHot ? StyleColor.BoxArrowHot : StyleColor.BoxArrow : StyleColor.BoxDisabledArrow]);
                    }
                    return true;

                case "SpinDownArrow":
                    {
                        ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, csRibbon[_spinDownButton.IsEnabled ? _spinDownButton.IsPressed ? StyleColor.BoxArrowPressed : _spinDownButton.IsHot ? StyleColor.BoxArrowHot : StyleColor.BoxArrow : StyleColor.BoxDisabledArrow]);
                    }
                    return true;
            }
            return false;
        }

        #endregion

        #region standard overrides

        /// <summary>
        /// In custom mode the image is left alone. Otherwise an owned old image is disposed before
        /// replacement, and the result is true only when an image appears where there was none or
        /// disappears.
        /// </summary>
        internal override bool UpdateSmallImage()
        {
            if (this.CustomMode)
            {
                return true;
            }
            Image oldimg = _imageElement.Image;
            if (this.DisposeSmallImage)
            {
                this.DisposeSmallImage = false;
                oldimg.Dispose();
            }
            _imageElement.Image = this.GetSourceSmallImage(null, StyleImagePalette.RibbonItem);
            if (oldimg != null ^ _imageElement.Image != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also shows the image element only when an image exists.
        /// </summary>
        private void UpdateImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
        {
            if (this.DisposeSmallImage)
            {
                this.DisposeSmallImage = false;
                _imageElement.Image.Dispose();
            }
            Image img = this.GetSourceSmallImage(rs, pal);
            _imageElement.Image = img;
            _imageElement.Visible = img != null;
        }

        /// <summary>
        /// Applies styles for the host kind (top bar, group or tool/config bar, status bar, or
        /// quick access toolbar) and derives the inner sizes from the item height.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;
            _labelElement.AeroMode = false;

            _outerPanel.Height = -1;
            C1.Framework.Style newStyle = xss[XComboEditStyles.BoxText];
            // The shared text style is cloned before its alignment changes, so other users of the
            // same style set entry keep theirs.
            if (_textAlign == HorizontalAlignment.Center)
            {
                newStyle = newStyle.Clone();
                newStyle.HorizontalAlignment = C1.Framework.Alignment.Center;
            }
            else if (_textAlign == HorizontalAlignment.Right)
            {
                newStyle = newStyle.Clone();
                newStyle.HorizontalAlignment = C1.Framework.Alignment.Right;
            }
            _textBoxElement.Style = newStyle;
            _upArrowElement.Style = xss[XComboEditStyles.SpinUpArrow];
            _upArrowElement.Size = _upArrowElement.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowUp));
            _downArrowElement.Style = xss[XComboEditStyles.SpinDownArrow];
            _downArrowElement.Size = _downArrowElement.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown));

            // Default item height; each host branch below replaces it with its own constant.
            int th = 20;
            bool hig = this.IsHostedInGroup;
            if (this.IsHostedInTopBar)
            {
                this.UpdateImage(rs, StyleImagePalette.FormItem);
                th = rs.ConstSet[StyleConst.QatItemHeight];
                _labelElement.Style = xss[XQatStyles.QatText];
                _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);
                _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRight : XCommonStyles.SmallImageLeft];
                int sz = Util.Scale(16);
                _imageElement.Size = _imageElement.Style.Inflate(sz, sz);
            }
            else if (hig || this.IsHostedInToolConfigBar)
            {
                if (this.IsHostedInConfigBar)
                {
                    this.UpdateImage(rs, StyleImagePalette.FormItem);
                    _labelElement.Style = xss[XCommonStyles.ConfigText];
                }
                else
                {
                    this.UpdateImage(rs);
                    _labelElement.Style = xss[XCommonStyles.NormalText];
                }
                th = rs.ConstSet[StyleConst.SmallItemHeight];
                _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);
                _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.XObjectRight : XCommonStyles.XObjectLeft];
                int sz = Util.Scale(16);
                _imageElement.Size = _imageElement.Style.Inflate(sz, sz);
            }
            else if (this.IsHostedInStatusBar)
            {
                this.UpdateImage(rs, StyleImagePalette.StatusBar);
                th = rs.ConstSet[StyleConst.StatusBarHeight];
                C1StatusBar sb = this.RibbonItem.RibbonControl as C1StatusBar;
                if (sb != null && sb.AltMode)
                {
                    _labelElement.Style = xss[XCommonStyles.OuterTextWithHotKey];
                }
                else
                {
                    _labelElement.Style = xss[XCommonStyles.OuterText];
                }
                _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);
                _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRight : XCommonStyles.SmallImageLeft];
                int sz = Util.Scale(16);
                _imageElement.Size = _imageElement.Style.Inflate(sz, sz);
            }
            else if (this.IsHostedInQAT)
            {
                this.UpdateImage(rs, StyleImagePalette.FormItem);
                th = rs.ConstSet[StyleConst.QatItemHeight];
                _imageElement.Visible = false;
                _labelElement.Visible = false;
                if (this.LabelInToolTip || this.ToolTip.Length == 0)
                {
                    this.ToolTip = Util.RemoveHotKeyPrefix(this.Label);
                    this.LabelInToolTip = true;
                }
            }

            this.Height = th;
            this.Style = xss[XComboEditStyles.ComboEdit];

            newStyle = xss[XComboEditStyles.UpDownOuterPanel];
            // Cloned in groups because UpdateGroupSizing changes this style's margins, which must
            // not leak into the shared style set entry.
            if (hig)
            {
                newStyle = newStyle.Clone();
            }
            _outerPanel.Style = newStyle;
            // The item height shrinks through the outer and text panel styles to give the inner
            // height for the spin panel.
            th = _outerPanel.Style.DeflateHeight(th);
            _textPanel.Style = xss[XComboEditStyles.UpDownTextPanel];
            th = _textPanel.Style.DeflateHeight(th);

            _spinPanel.Height = th;
            _spinPanel.Style = xss[XComboEditStyles.SpinPanel];
            // The remaining height less 1 is split between the buttons, with the up button taking
            // the larger half. Example: 15 gives 8 for up and 7 for down.
            th = _spinPanel.Style.DeflateHeight(th) - 1;
            _spinUpButton.Width = -1;
            _spinUpButton.Height = th - (th >> 1);
            _spinUpButton.Style = xss[XComboEditStyles.SpinUpButton];
            _spinDownButton.Width = -1;
            _spinDownButton.Height = th >> 1;
            _spinDownButton.Style = xss[XComboEditStyles.SpinDownButton];

            // In a group, sizing is reapplied so the label and gap match the current group size.
            if (hig)
            {
                this.UpdateGroupSizing(this.GroupSizing, xss);
            }
        }

        /// <summary>
        /// Same rules as the style-set overload, but the margin is also copied into the Hot and
        /// Disabled states so the gap holds in every state.
        /// </summary>
        internal override bool UpdateGroupSizing(GroupSizing sizing, RibbonTheme theme)
        {
            bool show = (sizing & GroupSizing.SmallToCG) == 0 || this.SupportedGroupSizing != 0;
            _labelElement.Visible = show && Label.Length > 0;
            if (show)
            {
                if (this.LabelInToolTip)
                {
                    ToolTip = string.Empty;
                    this.LabelInToolTip = false;
                }
            }
            else if (this.LabelInToolTip || ToolTip.Length == 0)
            {
                ToolTip = Util.RemoveHotKeyPrefix(Label);
                this.LabelInToolTip = true;
            }

            C1.Framework.Style os = _outerPanel.Style;
            C1.Framework.Thickness newm = show ? new C1.Framework.Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0) : C1.Framework.Thickness.Empty;
            if (os != null && os.Margins.Left != newm.Left)
            {
                os.Margins = newm;
                os.Hot.Margins = newm;
                os.Disabled.Margins = newm;
                _outerPanel.SetDirty();
            }
            return true;
        }

        /// <summary>
        /// Theme-based counterpart of ApplyStyleSet. It resets sizes, picks label, text and panel
        /// styles per host, sets paddings and alignment, and sizes the spin buttons from the theme
        /// images.
        /// </summary>
        internal override void ApplyTheme(RibbonTheme theme)
        {
            this.Height = -1;
            _imageElement.Width = -1;
            _imageElement.Height = -1;
            this.UpdateImage(null);
            _imageElement.Style = theme[FlipImageRtl ? RibbonStyles.XObjectRight : RibbonStyles.XObjectLeft];

            // Cloned so turning on FontPadding leaves the theme's style unchanged.
            C1.Framework.Style smallC = RibbonUtil.CustomizeContentStyle(theme, this).Clone();
            if (this.HasFontPadding)
            {
                smallC.FontPadding = true;
            }
            _labelElement.Style = smallC;
            _labelElement.Height = Util.Scale(20);
            _labelElement.AeroMode = false;
            _labelElement.Glowing = false;

            _textPanel.Style = theme[ComboTextStyles.NumericBoxTextPanel];
            _textBoxElement.Style = this.CustomizeTextBoxStyle(theme[ComboTextStyles.TextBoxInner]);

            // Status bar and quick access toolbar hosts use a smaller panel with a scaled left
            // padding of 3 in every state and a scaled height of 20; other hosts use 22 on outer
            // bars and 24 elsewhere.
            if (this.IsHostedInStatusBar || this.IsHostedInQAT)
            {
                smallC = theme[ComboTextStyles.ComboBoxInnerPanelQS].Clone();
                smallC.Padding = Util.ThickScale(3, 0, 0, 0);
                smallC.Hot.Padding = smallC.Padding;
                smallC.Disabled.Padding = smallC.Padding;
                _outerPanel.Style = smallC;
                _outerPanel.Height = Util.Scale(20);
            }
            else
            {
                _outerPanel.Style = theme[ComboTextStyles.NumericBoxOuterPanel].Clone();
                if (this.IsHostedInOuterBar)
                {
                    _outerPanel.Height = Util.Scale(22);
                }
                else
                {
                    _outerPanel.Height = Util.Scale(24);
                }
            }

            if (this.IsHostedInGroup)
            {
                this.Style = this.CustomizeInnerStyle(theme[ComboTextStyles.ComboEditBox]);
                this.UpdateGroupSizing(this.GroupSizing, theme);
            }
            else
            {
                C1.Framework.Style os = null;
                if (this.IsHostedInStatusBar)
                {
                    os = this.CustomizeOuterStyle(theme[ComboTextStyles.ComboEditBoxOuter]);
                }
                else if (this.IsHostedInToolBar)
                {
                    if (this.IsOnNonBorderedToolBar)
                    {
                        os = theme[ComboTextStyles.ComboEditBox];
                    }
                    else
                    {
                        // On bordered toolbars the outer style depends on whether CheckItemPlace
                        // reports the item as first, last, both or neither.
                        bool first, last;
                        this.CheckItemPlace(out first, out last);
                        if (first)
                        {
                            if (last)
                                os = theme[ToolBarStyles.ItemCenter];
                            else
                                os = theme[ToolBarStyles.ItemRight];
                        }
                        else
                        {
                            if (last)
                                os = theme[ToolBarStyles.ItemLeft];
                            else
                                os = theme[ToolBarStyles.Item];
                        }
                    }
                    os = this.CustomizeInnerStyle(os);
                }
                else if (this.IsHostedInOuterBar)
                {
                    _textBoxElement.AeroMode = true;
                    if (this.IsHostedInQAT)
                    {
                        _imageElement.Visible = false;
                        _labelElement.Visible = false;
                        if (this.LabelInToolTip || this.ToolTip.Length == 0)
                        {
                            this.ToolTip = Util.RemoveHotKeyPrefix(this.Label);
                            this.LabelInToolTip = true;
                        }
                    }
                    else if (this.IsOnAeroTopBar)
                    {
                        _labelElement.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
                        _labelElement.AeroMode = true;
                        _labelElement.Glowing = true;
                    }
                    else if (this.IsOnAeroConfig)
                    {
                        _labelElement.AeroMode = true;
                    }
                    os = this.CustomizeOuterStyle(theme[ComboTextStyles.ComboEditBoxOuter]);
                }
                if (os != null)
                {
                    // A scaled left padding of 3 separates the text area from a visible image or
                    // label; with neither, the padding is zero.
                    if (_imageElement.Visible || _labelElement.Visible)
                    {
                        os.Padding = Util.ThickScale(3, 0, 0, 0);
                    }
                    else
                    {
                        os.Padding = Util.ThickScale(0);
                    }
                    os.Disabled.Padding = os.Padding;
                    this.Style = os;
                }
            }

            // Alignment is written into the normal, hot and disabled states so it holds in every
            // state.
            C1.Framework.Style ts = _textBoxElement.Style;
            if (_textAlign == HorizontalAlignment.Center)
            {
                ts.HorizontalAlignment = C1.Framework.Alignment.Center;
                ts.Hot.HorizontalAlignment = C1.Framework.Alignment.Center;
                ts.Disabled.HorizontalAlignment = C1.Framework.Alignment.Center;
            }
            else if (_textAlign == HorizontalAlignment.Right)
            {
                ts.HorizontalAlignment = C1.Framework.Alignment.Right;
                ts.Hot.HorizontalAlignment = C1.Framework.Alignment.Right;
                ts.Disabled.HorizontalAlignment = C1.Framework.Alignment.Right;
            }
            else
            {
                ts.HorizontalAlignment = C1.Framework.Alignment.Left;
                ts.Hot.HorizontalAlignment = C1.Framework.Alignment.Left;
                ts.Disabled.HorizontalAlignment = C1.Framework.Alignment.Left;
            }

            // Spin buttons are sized from the theme's hot images. Their normal-state back image is
            // set later by UpdateBackgroundInt.
            _spinPanel.Height = -1;
            _spinPanel.Style = theme[RibbonStyles.OuterElement];
            smallC = theme[RibbonStyles.SpinUpButton].Clone();
            smallC.Hot.BackImage = theme.SpinUpHot;
            smallC.Pressed.BackImage = theme.SpinUpPressed;
            _spinUpButton.Style = smallC;
            _spinUpButton.Size = Util.SizeScale(theme.SpinUpHot.Size);
            smallC = theme[RibbonStyles.SpinDownButton].Clone();
            smallC.Hot.BackImage = theme.SpinDownHot;
            smallC.Pressed.BackImage = theme.SpinDownPressed;
            _spinDownButton.Style = smallC;
            _spinDownButton.Size = Util.SizeScale(theme.SpinDownHot.Size);
            _upArrowElement.Style = theme[RibbonStyles.SpinUpArrow];
            _upArrowElement.Size = Util.SizeScale(_upArrowElement.Style.BackImage.Size);
            _downArrowElement.Style = theme[RibbonStyles.SpinDownArrow];
            _downArrowElement.Size = Util.SizeScale(_downArrowElement.Style.BackImage.Size);

            // Applies the hot or normal background now without requesting a repaint.
            this.UpdateBackground(false);
        }

        /// <summary>
        /// Swaps the outer panel's back image and the text brush between hot and normal variants,
        /// the hot ones while hovered or focused. The changed flag keeps a repeat call from
        /// rewriting the brushes or repainting when the right image is already set. Spin buttons
        /// get a light hot image only in the hot state.
        /// </summary>
        private void UpdateBackgroundInt(bool invalidate)
        {
            C1.Framework.Style newstyle = _textBoxElement.Style;
            C1.Framework.Style newstyleOuter = _outerPanel.Style;
            IRibbonControl iRibbon = this.RibbonItem.RibbonControl;
            if (iRibbon != null && newstyle != null && newstyleOuter != null)
            {
                RibbonTheme theme = iRibbon.Theme;
                bool changed = false;
                if (_outerPanel.IsHot || this.HasFocus)
                {
                    if (this.IsHostedInStatusBar || this.IsHostedInQAT)
                    {
                        if (newstyleOuter.BackImage != theme.ComboBoxTextAreaOnSBHot)
                        {
                            newstyleOuter.BackImage = theme.ComboBoxTextAreaOnSBHot;
                            changed = true;
                        }
                    }
                    else if (newstyleOuter.BackImage != theme.TextBoxAreaHot)
                    {
                        newstyleOuter.BackImage = theme.TextBoxAreaHot;
                        changed = true;
                    }
                    if (changed)
                    {
                        newstyle.BackBrush = theme.GetBrush(ThemeTextBrush.TextAreaHot);
                        _spinUpButton.Style.BackImage = theme.SpinUpLightHot;
                        _spinDownButton.Style.BackImage = theme.SpinDownLightHot;
                    }
                }
                else
                {
                    if (this.IsHostedInStatusBar || this.IsHostedInQAT)
                    {
                        if (newstyleOuter.BackImage != theme.ComboBoxTextAreaOnSB)
                        {
                            newstyleOuter.BackImage = theme.ComboBoxTextAreaOnSB;
                            changed = true;
                        }
                    }
                    else if (newstyleOuter.BackImage != theme.TextBoxArea)
                    {
                        newstyleOuter.BackImage = theme.TextBoxArea;
                        changed = true;
                    }
                    if (changed)
                    {
                        newstyle.BackBrush = theme.GetBrush(ThemeTextBrush.TextArea);
                        _spinUpButton.Style.BackImage = null;
                        _spinDownButton.Style.BackImage = null;
                    }
                }
                if (changed && invalidate)
                {
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the absolute rectangle (in the host control's client coordinates) of the element's text.
        /// </summary>
        /// <param name="xView">The View control that contains the element.</param>
        /// <returns>The rectangle (in the host control's client coordinates) that encloses the element text.</returns>
        internal override Rectangle GetLabelRect(C1.Framework.XView xView)
        {
            if (!_labelElement.Visible)
            {
                return Rectangle.Empty;
            }
            return xView.GetBounds(_labelElement);
        }

        /// <summary>
        /// Gets the absolute rectangle (in the host control's client coordinates) of the element's nested text box.
        /// </summary>
        /// <param name="xView">The View control that contains the element.</param>
        /// <returns>The rectangle (in the host control's client coordinates) that encloses the element text box.</returns>
        internal override Rectangle GetTextRect(C1.Framework.XView xView)
        {
            return xView.GetBounds(_textBoxElement);
        }

        /// <summary>
        /// A click on the element focuses the text box and selects all text. JustFocused is cleared
        /// so a later TextBox_MouseUp does not repeat the select-all.
        /// </summary>
        internal override void HandleMouseDown()
        {
            if (this.IsEnabled)
            {
                if (!this.TextBox.Focused)
                {
                    this.TextBox.Focus();
                }
                this.JustFocused = false;
                this.TextBox.SelectAll();
            }
        }

        /// <summary>
        /// The XOR is true only when the hot flag differs between old and new state, and only then
        /// is OnHotChanged called.
        /// </summary>
        protected override void OnStateChanged(C1.Framework.Element.ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            if (base.IsHot ^ ((oldFlags & C1.Framework.Element.ElementFlags.IsHot) == C1.Framework.Element.ElementFlags.IsHot))
            {
                this.OnHotChanged();
            }
        }

        /// <summary>
        /// Arrow, Home, End and Delete are claimed as input while editable, so they reach
        /// TextBox_KeyDown instead of being used for focus navigation. Return and Escape are
        /// claimed only while focused with a pending edit, so they commit or cancel here rather
        /// than being handled by the form.
        /// </summary>
        public override bool IsInputKey(Keys keyData)
        {
            if (!this.ReadOnly && 
                (keyData == Keys.Up || keyData == Keys.Down ||
                 keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Delete
                 || keyData == Keys.Home || keyData == Keys.End))
            {
                return true;
            }
            if (this.HasFocus && _timeInfo.Changed && (keyData == Keys.Return || keyData == Keys.Escape))
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// TextUpdating is raised so rebuilding the text for the new culture is not pushed to the
        /// owner through SetTextInner; the previous flag is restored rather than cleared.
        /// </summary>
        internal override void UpdateCultureInfo()
        {
            bool textUpdating = this.TextUpdating;
            this.TextUpdating = true;
            _timeInfo.UpdateCulture(CultureInfo.CurrentCulture);
            this.UpdateFormat();
            this.TextUpdating = textUpdating;
        }

        #endregion

        #region private

        private RibbonTimePicker RibbonTimePicker
        {
            get { return (RibbonTimePicker)this.RibbonItem; }
        }

        /// <summary>
        /// On an empty value the first press only fills in the current time and selects the first
        /// field, and stepping starts with the next press. Example: in an empty box Up shows the
        /// current time, and a second Up steps the first field. The text is rebuilt either way.
        /// </summary>
        private bool IncField()
        {
            bool result = false;
            if (!this.ReadOnly)
            {
                bool isEmpty = this.InitializeTimeInfo();
                if (_field == null)
                {
                    this.GoToFirstField();
                }
                if (!isEmpty && _field != null)
                {
                    _field.Inc();
                    result = true;
                }
                this.UpdateText();
            }
            return result;
        }

        /// <summary>
        /// Mirror of IncField: an empty value is first filled with the current time, and
        /// decrementing starts with the next press.
        /// </summary>
        private bool DecField()
        {
            bool result = false;
            if (!this.ReadOnly)
            {
                bool isEmpty = this.InitializeTimeInfo();
                if (_field == null)
                {
                    this.GoToFirstField();
                }
                if (!isEmpty && _field != null)
                {
                    _field.Dec();
                    result = true;
                }
                this.UpdateText();
            }
            return result;
        }

        /// <summary>
        /// Copies the working time into _value only when emptiness or time actually differ; 10:30
        /// edited to 10:45 and back to 10:30 leaves the value alone and raises nothing. Changed is
        /// cleared in every case, and SetValueInner and ChangeCommitted run only after the text is
        /// rebuilt.
        /// </summary>
        private void CommitChanges()
        {
            bool isEmpty = _timeInfo.IsEmpty;
            DateTime time = _timeInfo.GetTime();
            bool valueChanged = false;
            if (this.ValueIsEmpty != isEmpty || (!isEmpty && _value != time))
            {
                this.ValueIsEmpty = isEmpty;
                _value = time;
                valueChanged = true;
            }
            // always!
            _timeInfo.Changed = false;
            this.UpdateText();
            if (valueChanged)
            {
                this.RibbonTimePicker.SetValueInner(this.ValueIsEmpty, _value);
                this.RibbonTimePicker.RaiseChangeCommitted();
            }
        }

        /// <summary>
        /// Fills an empty, editable value with the current time and marks it changed. Returns true
        /// only when it did, so callers skip stepping that new time.
        /// </summary>
        private bool InitializeTimeInfo()
        {
            bool isEmpty = false;
            if (_timeInfo.IsEmpty && !this.ReadOnly)
            {
                _timeInfo.SetTime(DateTime.Now);
                _timeInfo.IsEmpty = false;
                _timeInfo.Changed = true;
                isEmpty = true;
            }
            return isEmpty;
        }

        /// <summary>
        /// Reloads the working state from the committed value and flag, which clears Changed, then
        /// rebuilds the text.
        /// </summary>
        private void UpdateTimeInfo()
        {
            _timeInfo.SetData(_value, this.ValueIsEmpty);
            this.UpdateText();
        }

        /// <summary>
        /// Builds the text by asking every field in order for its segment, which also refreshes
        /// each Start and Length. An empty value leaves the current field and shows no text.
        /// </summary>
        private void UpdateText()
        {
            string newText;
            if (_timeInfo.IsEmpty)
            {
                this.LeaveField(false);
                newText = string.Empty;
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < _fields.Count; i++)
                {
                    _fields[i].GetText(sb);
                }
                newText = sb.ToString();
            }
            // InternalTextChange is raised around the write so TextBox_TextChanged ignores this
            // change, then restored to its previous value rather than cleared. The owner is told
            // through SetTextInner unless TextUpdating suppresses it.
            if (this.Text != newText)
            {
                bool textChanging = this.InternalTextChange;
                this.InternalTextChange = true;
                this.TextBox.Text = newText;
                this.InternalTextChange = textChanging;
                if (!this.TextUpdating)
                {
                    this.RibbonTimePicker.SetTextInner(this);
                }
            }
            // The current field's span is selected so the user sees which part keys will edit;
            // without a field the caret goes to the start.
            if (_field != null)
            {
                this.TextBox.Select(_field.Start, _field.Length);
            }
            else
            {
                this.TextBox.Select(0, 0);
            }
        }

        /// <summary>
        /// Raises PrepareTimeFormat before reading _format, then expands the standard letters and
        /// splits the format into fields. Repeated letters form one field: h gives 12-hour and H
        /// 24-hour, two or more h, H, m or s add a leading zero, and a single t shows one
        /// designator character. Example: "hh:mm tt" yields hour, separator, minute, constant " "
        /// and a full AM/PM field.
        /// </summary>
        private void UpdateFormat()
        {
            this.RibbonTimePicker.RaisePrepareTimeFormat();
            string format = _format;
            if (format.Length == 0 || format == "t")
            {
                format = _timeInfo.DTFormat.ShortTimePattern;
            }
            else if (format == "T")
            {
                format = _timeInfo.DTFormat.LongTimePattern;
            }

            _fields.Clear();
            StringBuilder sb = new StringBuilder(format);
            StringBuilder constSB = new StringBuilder(30);

            TimeField tf;
            int len = sb.Length;
            // Each pass removes the i characters it consumed from the front until the format is
            // used up.
            while (len > 0)
            {
                // omit % when it is followed by t or T
                if (sb[0] == '%' && len > 1)
                {
                    if (sb[1] == 't' || sb[1] == 'T')
                    {
                        sb.Remove(0, 1);
                        len--;
                    }
                }

                int i = 1;
                switch (sb[0])
                {
                    case 'h': while (i < len && sb[i] == 'h') i++; tf = new HourField(false, i > 1); break;
                    case 'H': while (i < len && sb[i] == 'H') i++; tf = new HourField(true, i > 1); break;
                    case 'm': while (i < len && sb[i] == 'm') i++; tf = new MinuteField(i > 1); break;
                    case 's': while (i < len && sb[i] == 's') i++; tf = new SecondField(i > 1); break;
                    case 't': while (i < len && sb[i] == 't') i++; tf = new AMPMField(i == 1); break;
                    case ':': tf = new TimeSeparatorField(); break;

                    // Any other character starts a literal run that ends before the next h, H, m,
                    // s, t, ':' or '%'. A backslash takes the next character literally, and quoted
                    // text is copied without its quotes, with an unclosed quote running to the
                    // end. Example: "HH'h'mm" gives hour, constant "h", minute.
                    default:
                        // read chars up to time-date format char as constant field.
                        constSB.Length = 0;
                        for (i = 0; i < len; )
                        {
                            char ch = sb[i];
                            // The first character is always taken, even a stop character such as
                            // '%', so each pass consumes at least one character and the loop ends.
                            if (i > 0)
                            {
                                if (ch == 'h' || ch == 'H' || ch == 'm' || ch == 's' || ch == 't' || ch == ':' || ch == '%')
                                {
                                    break;
                                }
                            }
                            i++;    // always at least one
                            if (ch == '\\' && i < len)
                            {
                                // Escaped character - append next character without evaluation
                                constSB.Append(sb[i]);
                                i++;
                            }
                            else if (ch == '"')
                            {
                                for (; i < len && sb[i] != '"'; i++)
                                {
                                    constSB.Append(sb[i]);
                                }
                                if (i < len)
                                {
                                    i++;
                                }
                            }
                            else if (ch == '\'')
                            {
                                for (; i < len && sb[i] != '\''; i++)
                                {
                                    constSB.Append(sb[i]);
                                }
                                if (i < len)
                                {
                                    i++;
                                }
                            }
                            else
                            {
                                constSB.Append(ch);
                            }
                        }
                        tf = new ConstantField(constSB.ToString());
                        break;
                }
                tf.TimeInfo = _timeInfo;
                _fields.Add(tf);
                sb.Remove(0, i);
                len -= i;
            }
            // The old field objects are gone, so the selection is reset before the text is
            // rebuilt.
            _fieldIndex = -1;
            _field = null;
            this.UpdateText();
        }

        /// <summary>
        /// Ends editing of the current field, writing its pending value into TimeInfo only with
        /// commitChanges; _fieldIndex keeps its value.
        /// </summary>
        private void LeaveField(bool commitChanges)
        {
            if (_field != null)
            {
                _field.Leave(commitChanges);
                _field = null;
            }
        }

        /// <summary>
        /// Selects the first selectable field. It overwrites _field without calling Leave, so
        /// callers leave any current field first. With no selectable field, _field and _fieldIndex
        /// are both reset.
        /// </summary>
        private void GoToFirstField()
        {
            for (int i = 0; i < _fields.Count; i++)
            {
                _field = _fields[i];
                if (_field.IsSelectable)
                {
                    _fieldIndex = i;
                    _field.Enter();
                    return;
                }
            }
            _fieldIndex = -1;
            _field = null;
        }

        /// <summary>
        /// Same as GoToFirstField, scanning from the end.
        /// </summary>
        private void GoToLastField()
        {
            for (int i = _fields.Count - 1; i >= 0; i--)
            {
                _field = _fields[i];
                if (_field.IsSelectable)
                {
                    _fieldIndex = i;
                    _field.Enter();
                    return;
                }
            }
            _fieldIndex = -1;
            _field = null;
        }

        /// <summary>
        /// Commits the current field and moves to the next selectable one. Past the last field,
        /// rounding wraps to the first (arrow keys); otherwise the last field is re-entered
        /// (typing), so a completed last field stays selected.
        /// </summary>
        private void GoToNextField(bool rounding)
        {
            if (_field == null)
            {
                this.GoToFirstField();
                return;
            }
            for (int i = _fieldIndex + 1; i < _fields.Count; i++)
            {
                if (_fields[i].IsSelectable)
                {
                    this.LeaveField(true);
                    _field = _fields[i];
                    _fieldIndex = i;
                    _field.Enter();
                    return;
                }
            }
            this.LeaveField(true);
            if (rounding)
            {
                this.GoToFirstField();
            }
            else
            {
                this.GoToLastField();
            }
        }

        /// <summary>
        /// Mirror of GoToNextField: past the first field, rounding wraps to the last, and otherwise
        /// the first field is re-entered.
        /// </summary>
        private void GoToPrevField(bool rounding)
        {
            if (_field == null)
            {
                this.GoToLastField();
                return;
            }
            for (int i = _fieldIndex - 1; i >= 0; i--)
            {
                if (_fields[i].IsSelectable)
                {
                    this.LeaveField(true);
                    _field = _fields[i];
                    _fieldIndex = i;
                    _field.Enter();
                    return;
                }
            }
            this.LeaveField(true);
            if (rounding)
            {
                this.GoToLastField();
            }
            else
            {
                this.GoToFirstField();
            }
        }

        /// <summary>
        /// Maps a caret position to a field by summing field lengths. The first field whose end is
        /// at or past the caret is chosen, and when that field is literal the search goes on to the
        /// next selectable one. Example for "10:45": caret 2 picks the hour, and caret 3 passes the
        /// separator and picks the minute.
        /// </summary>
        private void AdjustSelection(int selStart)
        {
            int sum = 0;
            for (int i = 0; i < _fields.Count; i++)
            {
                TimeField tf = _fields[i];
                sum += tf.Length;
                if (selStart <= sum)
                {
                    if (tf.IsSelectable)
                    {
                        if (tf != _field)
                        {
                            this.LeaveField(true);
                            _field = tf;
                            _fieldIndex = i;
                            _field.Enter();
                        }
                        break;
                    }
                }
            }
            this.UpdateText();
        }

        private void SpinUpButton_Click(object sender, EventArgs e)
        {
            this.IncFieldEx();
        }

        private void SpinDownButton_Click(object sender, EventArgs e)
        {
            this.DecFieldEx();
        }

        /// <summary>
        /// Handles text the picker did not write itself, such as pasted text or text set by the
        /// owner. Empty text means null, and other text is parsed with the picker's format; with
        /// NoCurrentDateDefault a text without a date gets 1 January of year 1 rather than today.
        /// Unfocused, the result goes straight to the owner; focused, it becomes a pending edit.
        /// Unparseable text is replaced by the text the fields build.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!this.InternalTextChange)
            {
                DateTime newValue;
                string text = this.TextBox.Text;
                if (text.Length == 0)
                {
                    if (!this.HasFocus)
                    {
                        this.RibbonTimePicker.ValueIsNull = true;
                    }
                    else
                    {
                        this.LeaveField(false);
                        _timeInfo.IsEmpty = true;
                        _timeInfo.Changed = true;
                        if (!this.TextUpdating)
                        {
                            this.RibbonTimePicker.SetTextInner(this);
                        }
                    }
                }
                else if (DateTime.TryParse(text, this.TimeFormat, DateTimeStyles.NoCurrentDateDefault, out newValue))
                {
                    if (!this.HasFocus)
                    {
                        // Only the time of day is passed on, dropping any date part the parsed
                        // text contained.
                        this.RibbonTimePicker.Value = newValue.TimeOfDay;
                    }
                    else
                    {
                        this.LeaveField(false);
                        _timeInfo.SetData(newValue, false);
                        // SetData cleared Changed, so it is set again to keep the parsed text as a
                        // pending edit.
                        _timeInfo.Changed = true;
                        if (!this.TextUpdating)
                        {
                            this.RibbonTimePicker.SetTextInner(this);
                        }
                        this.TextBox.SelectAll();
                    }
                }
                else
                {
                    this.UpdateText();
                }
            }
        }

        /// <summary>
        /// The owner's KeyDown runs first and can take over any key by setting Handled.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            this.RibbonTimePicker.RaiseKeyDown(e);
            if (!e.Handled)
            {
                Keys keyCode = e.KeyData;
                switch (keyCode)
                {
                    // Return commits the current field into TimeInfo, clicks the element, commits
                    // the value if anything changed, then removes the selection.
                    case Keys.Return:
                        this.LeaveField(true);
                        this.ClickElement();
                        if (_timeInfo.Changed)
                        {
                            this.CommitChanges();
                        }
                        this.Deselect(this.TextBox);
                        e.Handled = true;
                        break;

                    // Escape discards the field's pending digits, reloads the working state from
                    // _value, and raises ChangeCanceled only when there was something to cancel.
                    case Keys.Escape:
                        this.LeaveField(false);
                        if (_timeInfo.Changed)
                        {
                            this.UpdateTimeInfo();
                            this.RibbonTimePicker.RaiseChangeCanceled();
                        }
                        this.Deselect(this.TextBox);
                        this.ClickElement();
                        e.Handled = true;
                        break;

                    // Ctrl+A leaves the field so the whole text stays selected instead of one
                    // field.
                    case Keys.A | Keys.Control:
                        this.LeaveField(true);
                        this.TextBox.SelectAll();
                        e.Handled = true;
                        break;

                    case Keys.Up:
                        this.IncField();
                        e.Handled = true;
                        break;

                    case Keys.Down:
                        this.DecField();
                        e.Handled = true;
                        break;

                    // Left and Right wrap around the fields. When read-only they are not handled,
                    // so the text box moves the caret itself.
                    case Keys.Left:
                        if (this.ReadOnly)
                        {
                            break;
                        }
                        this.GoToPrevField(true);
                        this.UpdateText();
                        e.Handled = true;
                        break;

                    case Keys.Right:
                        if (this.ReadOnly)
                        {
                            break;
                        }
                        this.GoToNextField(true);
                        this.UpdateText();
                        e.Handled = true;
                        break;

                    // Home and End fill an empty value with the current time before selecting the
                    // first or last field, since an empty value shows no fields.
                    case Keys.Home:
                        if (this.ReadOnly)
                        {
                            break;
                        }
                        this.LeaveField(true);
                        this.InitializeTimeInfo();
                        this.GoToFirstField();
                        this.UpdateText();
                        e.Handled = true;
                        break;

                    case Keys.End:
                        if (this.ReadOnly)
                        {
                            break;
                        }
                        this.LeaveField(true);
                        this.InitializeTimeInfo();
                        this.GoToLastField();
                        this.UpdateText();
                        e.Handled = true;
                        break;

                    // Delete clears the value only when the whole text is selected from the start;
                    // every other Delete is swallowed so partial deletions never alter the text.
                    case Keys.Delete:
                        if (!this.ReadOnly && this.TextBox.SelectionStart == 0)
                        {
                            int len = this.TextBox.Text.Length;
                            if (len > 0 && this.TextBox.SelectionLength == len)
                            {
                                this.LeaveField(false);
                                _timeInfo.IsEmpty = true;
                                _timeInfo.Changed = true;
                                this.UpdateText();
                            }
                        }
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Routes typed characters to the current field after the owner's KeyPress has had the
        /// chance to handle them.
        /// </summary>
        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.RibbonTimePicker.RaiseKeyPress(e);
            if (!e.Handled)
            {
                int key = e.KeyChar;
                // Ctrl+A, Return and Escape arrive here as characters 1, 13 and 27 after KeyDown
                // has already acted on them; marking them handled stops the text box from
                // processing them again.
                if (key == 1 || key == 13 || key == 27 /* Ctrl-A | Return | Esc */)
                {
                    e.Handled = true;
                    return;
                }
                // Character 3 (Ctrl+C) is left to the text box so copying still works. An empty
                // value starts editing only on a character that is not a control character.
                if (key != 3 && !this.ReadOnly)
                {
                    if (!_timeInfo.IsEmpty || !char.IsControl(e.KeyChar))
                    {
                        this.InitializeTimeInfo();
                        if (_field == null)
                        {
                            this.GoToFirstField();
                        }
                        if (_field != null)
                        {
                            // Handled keeps the field, and NextField commits it and moves on
                            // without wrapping; both mark a pending edit.
                            DateTimeKeyPressResult result = _field.OnKeyPress(e);
                            if (result == DateTimeKeyPressResult.Handled)
                            {
                                _timeInfo.Changed = true;
                                e.Handled = true;
                            }
                            else if (result == DateTimeKeyPressResult.NextField)
                            {
                                _timeInfo.Changed = true;
                                this.GoToNextField(false);
                                e.Handled = true;
                            }
                            else
                            {
                                // An unhandled control key goes on to the text box, except
                                // Backspace, which is swallowed so it cannot delete text directly.
                                if (char.IsControl(e.KeyChar))
                                {
                                    if (key == 8)
                                    {
                                        e.Handled = true;
                                    }
                                    return;
                                }
                                // An unhandled printable character that matches the start of the
                                // next field, such as the separator, moves there: typing "1:30"
                                // goes from the hour to the minutes at the colon.
                                if (_fieldIndex + 1 < _fields.Count && _fields[_fieldIndex + 1].StartsWith(e.KeyChar))
                                {
                                    this.GoToNextField(false);
                                    e.Handled = true;
                                }
                            }
                        }
                        // Rebuilt after every key so the text and the selected span match the
                        // fields.
                        this.UpdateText();
                    }
                }
            }
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.RibbonTimePicker.RaiseKeyUp(e);
        }

        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            if (this.InGotFocus || this.TextBox.Parent == null)
            {
                // sometimes TextBox can lose focus immediately after receiving it ¯\_(ツ)_/¯
                return;
            }
            // Records focus and shows the hot background, then chooses the selection. Focus from
            // FocusIfAvailable keeps the current selection and keyboard focus selects all. Mouse
            // focus sets JustFocused so TextBox_MouseUp selects all after the click.
            this.InGotFocus = true;
            this.HasFocus = true;
            this.UpdateBackground(true);
            this.RibbonTimePicker.RaiseGotFocus();
            if (this.InFocusIfAvailable)
            {
                // do not select all when scroll
                this.JustFocused = false;
            }
            else
            {
                if (!Util.IsMouseDownInControl(this.TextBox))
                {
                    this.TextBox.SelectAll();
                }
                else
                {
                    this.JustFocused = true;
                }
            }
            this.InGotFocus = false;
        }

        /// <summary>
        /// Commits the current field and any pending change, and clears the selection. LostFocus is
        /// raised only if focus had been recorded, so a repeated notification does not raise it
        /// twice.
        /// </summary>
        private void TextBox_LostFocus(object sender, EventArgs e)
        {
            this.LeaveField(true);
            if (_timeInfo.Changed)
            {
                this.CommitChanges();
            }
            this.TextBox.Select(0, 0);
            if (this.HasFocus)
            {
                this.HasFocus = false;
                this.UpdateBackground(true);
                this.RibbonTimePicker.RaiseLostFocus();
            }
        }

        /// <summary>
        /// A double click leaves the field and selects all text, filling an empty value with the
        /// current time first; a single click selects the field under the caret. Both are skipped
        /// while JustFocused, since MouseUp then selects all.
        /// </summary>
        private void TextBox_MouseDown(object sender, MouseEventArgs e)
        {
            this.DoubleClicked = false;
            if (e.Button == MouseButtons.Left)
            {
                this.MouseDownOccured = true;
                if (!this.JustFocused)
                {
                    if (e.Clicks > 1)
                    {
                        this.LeaveField(true);
                        if (this.InitializeTimeInfo())
                        {
                            this.UpdateText();
                        }
                        this.TextBox.SelectAll();
                        this.DoubleClicked = true;
                    }
                    else if (!_timeInfo.IsEmpty)
                    {
                        this.AdjustSelection(TextBox.SelectionStart);
                    }
                }
            }
        }

        /// <summary>
        /// After a focusing click or a double click the whole text is selected; otherwise
        /// UpdateText restores the selection to the current field's span. JustFocused is cleared on
        /// every mouse-up.
        /// </summary>
        private void TextBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.MouseDownOccured && e.Button == MouseButtons.Left)
            {
                this.MouseDownOccured = false;
                if (this.JustFocused || this.DoubleClicked)
                {
                    this.TextBox.SelectAll();
                    this.DoubleClicked = false;
                }
                else if (!_timeInfo.IsEmpty)
                {
                    this.UpdateText();
                }
            }
            this.JustFocused = false;
        }

        /// <summary>
        /// Registers a non-empty tooltip on the new host view after removing it from the previous
        /// holder.
        /// </summary>
        private void TextBox_ParentChanged(object sender, EventArgs e)
        {
            if (this.ToolTip.Length != 0)
            {
                if (_toolTipHolder != null)
                {
                    if (_toolTipHolder.ShowToolTips)
                    {
                        _toolTipHolder.EffectiveTooltip.SetToolTipInt(TextBox, null);
                    }
                    _toolTipHolder = null;
                }
                C1.Framework.XView hostCtrl = this.HostControl as C1.Framework.XView;
                if (hostCtrl != null && hostCtrl.ShowToolTips)
                {
                    hostCtrl.EffectiveTooltip.SetToolTipInt(TextBox, this.ToolTip);
                    _toolTipHolder = hostCtrl;
                }
            }
        }

        #endregion
    }
}

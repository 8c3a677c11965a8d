/*
 * Turns a .NET date and time format pattern into a list of editable segments and uses them to
 * drive keyboard editing of a date text box. ParseFormat splits the pattern into DTField objects:
 * numeric parts, names, era, AM/PM, time zone and literal text. All of them share one
 * DateTimeInfo, which holds the value both as a DateTime and as separate calendar components. A
 * selected field keeps its own pending value while the user types or steps it, and pushes that
 * value into the shared components on Update. There the components are re-encoded through the
 * calendar and decoded back, so an impossible combination falls back to the last valid DateTime.
 * The helper routes key events from its IDateEditor owner to the selected field, moves between
 * fields, rebuilds the whole text with UpdateText and selects the current field's span; SetFormat,
 * or the first SetData, must run first because it creates the fields and the shared info.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.Input;
using C1.Globalization;

namespace C1.Win.Calendar.DateEdit
{
    /// <summary>
    /// Implements IDateTimeInput for one IDateEditor owner. It holds no text of its own and writes
    /// every display change back through the owner's SetText and Select.
    /// </summary>
    internal class DateTimeInputHelper : IDateTimeInput
    {
        /// <summary>
        /// Upper bound for year carries and year stepping outside the Japanese paths. Stepping past
        /// it either stops or, for YearField with AllowLoop, jumps to the calendar's minimum
        /// supported year.
        /// </summary>
        private const int c_maxYear = 9998;

        /// <summary>
        /// Bit flags naming the date and time parts a parsed format contains. ParseFormat ORs them
        /// into DateTimeInfo.FieldsFlag, and IncDate and DecDate test the Day, Month and Year bits
        /// so that a carry only reaches parts the format shows.
        /// </summary>
        internal enum InputField
        {
            None = 0,
            Fraction = 1,
            Second = 2,
            Minute = 4,
            Hour = 8,
            Day = 0x10,
            Month = 0x20,
            Year = 0x40,
            Era = 0x80
        }

        /// <summary>
        /// Result a field returns from OnKeyPress. Handled keeps the field selected, and SkipToNext
        /// asks the helper to move to the next field when AutoChangePosition is set. Unhandled lets
        /// the helper move forward only if the next field starts with the typed character.
        /// </summary>
        internal enum DTKeyPressResult
        {
            Handled,
            Unhandled,
            SkipToNext
        }

        // DateTime Info Block
        internal class DateTimeInfo
        {
            /// <summary>
            /// Last valid value. Components are re-encoded into it on Update, and DecodeDateTime
            /// falls back to it when given a value outside the calendar's range.
            /// </summary>
            internal DateTime DateTime;
            /// <summary>
            /// Zone offset of the value, kept as a signed TimeSpan and mirrored without sign in
            /// ZoneHours and ZoneMinutes, with WesternZone holding the sign.
            /// </summary>
            internal TimeSpan GMTOffset;
            internal CultureInfo CultureInfo;
            internal TextInfo TextInfo;
            internal DateTimeFormatInfo DTFormat;
            /// <summary>
            /// Calendar used for every component conversion. It can differ from DTFormat.Calendar
            /// when the three-argument SetData is used.
            /// </summary>
            internal System.Globalization.Calendar Calendar;

            /// <summary>
            /// Calendar components that the fields edit directly. They can briefly hold an
            /// impossible date, such as day 31 in a 30-day month, until DTField.Update re-encodes
            /// them.
            /// </summary>
            internal int Year, Month, Day;
            internal DayOfWeek DayOfWeek;
            internal int Hour, Minute, Second;
            /// <summary>
            /// Sub-second part of the value in ticks, from 0 to 9,999,999, since ten million ticks
            /// make one second.
            /// </summary>
            internal long Fraction;
            /// <summary>
            /// Era of the value in Calendar, passed to every GetDaysInMonth and GetMonthsInYear
            /// call so month and day limits match the era.
            /// </summary>
            internal int Era;
            /// <summary>
            /// Offset magnitude with the sign kept in WesternZone, so -05:30 is stored as ZoneHours
            /// 5, ZoneMinutes 30 and WesternZone true.
            /// </summary>
            internal int ZoneHours, ZoneMinutes;

            /// <summary>
            /// Threshold below which a four-digit year field treats typed input as a two-digit
            /// year. The helper's MinShortYear setter keeps it in sync.
            /// </summary>
            internal int MinShortYear;
            /// <summary>
            /// When true, stepping a field past its end cycles within that field. When false, the
            /// overflow carries into the next larger part.
            /// </summary>
            internal bool WrapDateTimeFields;
            /// <summary>
            /// Set by ParseFormat when the format has a 'z' part. It makes SetData load the local
            /// offset and GetData convert the value back from the shown zone.
            /// </summary>
            internal bool ZonePresent;
            /// <summary>
            /// Parts present in the format, as collected by ParseFormat. IncDate and DecDate check
            /// them before carrying.
            /// </summary>
            internal InputField FieldsFlag;
            /// <summary>
            /// Lets era and year stepping jump from the last value to the first. ParseFormat sets
            /// it to true.
            /// </summary>
            internal bool AllowLoop;
            internal bool WesternZone;
            /// <summary>
            /// True when a day number comes before the month in the format. DayOfMonthField then
            /// accepts days up to the longest month of the year, because the month may still be
            /// typed afterwards.
            /// </summary>
            internal bool DayBeforeMonth;

            /// <summary>
            /// Sets only the two settings. The culture, calendar and value stay null or default
            /// until SetData runs, so SetData must be called before any field reads this object.
            /// </summary>
            internal DateTimeInfo(int minShortYear, bool wrapDateTimeFields)
            {
                this.MinShortYear = minShortYear;
                this.WrapDateTimeFields = wrapDateTimeFields;
            }

            /// <summary>
            /// Uses the culture's own calendar. ZonePresent must already be set, as ParseFormat
            /// does, for the offset to be loaded. The offset comes from TimeZoneInfo.Local for this
            /// particular value, so daylight saving on that date is reflected.
            /// </summary>
            internal void SetData(DateTime value, CultureInfo culture)
            {
                this.CultureInfo = culture;
                this.TextInfo = culture.TextInfo;
                this.DTFormat = culture.DateTimeFormat;
                this.Calendar = this.DTFormat.Calendar;

                this.DecodeDateTime(value);
                if (this.ZonePresent)
                {
                    this.DecodeGMTOffset(TimeZoneInfo.Local.GetUtcOffset(value));
                }
            }

            /// <summary>
            /// Same as the two-argument overload but with an explicit calendar. Components are
            /// computed in that calendar, while names and separators still come from the culture's
            /// DateTimeFormat.
            /// </summary>
            internal void SetData(DateTime value, CultureInfo culture, System.Globalization.Calendar calendar)
            {
                this.CultureInfo = culture;
                this.TextInfo = culture.TextInfo;
                this.DTFormat = culture.DateTimeFormat;
                this.Calendar = calendar;

                this.DecodeDateTime(value);
                if (this.ZonePresent)
                {
                    this.DecodeGMTOffset(TimeZoneInfo.Local.GetUtcOffset(value));
                }
            }

            /// <summary>
            /// Without a zone part the stored value is returned as it is. With a zone part, the
            /// value is treated as wall time in the shown zone: subtracting the offset gives UTC
            /// ticks, and ToLocalTime treats the Unspecified value that EncodeDateTime produces as
            /// UTC. For example, 10:00 shown at +02:00 becomes 08:00 UTC and is then converted to
            /// local time. Values within the first two days (864,000,000,000 ticks per day) skip
            /// the conversion, which keeps the subtraction clear of DateTime.MinValue.
            /// </summary>
            internal DateTime GetData()
            {
                if (this.ZonePresent && this.DateTime.Ticks >= 864000000000L * 2)
                {
                    return this.DateTime.Subtract(this.GMTOffset).ToLocalTime();
                }
                else
                {
                    return this.DateTime;
                }
            }

            /// <summary>
            /// Splits a value into components using Calendar. A value outside the calendar's
            /// supported range is ignored, and the previous DateTime is decoded again instead. If
            /// any component call throws, the value resets to year 1, month 1, day 1 of Calendar,
            /// and its components are loaded so the fields still have something to show.
            /// </summary>
            internal void DecodeDateTime(DateTime dateTime)
            {
                if (dateTime < this.Calendar.MinSupportedDateTime || dateTime > this.Calendar.MaxSupportedDateTime)
                {
                    dateTime = this.DateTime;
                }
                else
                {
                    this.DateTime = dateTime;
                }

                try
                {
                    this.Year = this.Calendar.GetYear(dateTime);
                    this.Month = this.Calendar.GetMonth(dateTime);
                    this.Day = this.Calendar.GetDayOfMonth(dateTime);
                    this.DayOfWeek = this.Calendar.GetDayOfWeek(dateTime);
                    this.Hour = this.Calendar.GetHour(dateTime);
                    this.Minute = this.Calendar.GetMinute(dateTime);
                    this.Second = this.Calendar.GetSecond(dateTime);
                    // Ticks beyond the whole second. A value ending in .1234567 seconds gives
                    // 1234567.
                    this.Fraction = dateTime.Ticks % 10000000;
                    this.Era = this.Calendar.GetEra(dateTime);
                }
                catch
                {
                    this.DateTime = new DateTime(1, 1, 1, this.Calendar);
                    this.Year = this.Calendar.GetYear(this.DateTime);
                    this.Month = this.Calendar.GetMonth(this.DateTime);
                    this.Day = this.Calendar.GetDayOfMonth(this.DateTime);
                    this.DayOfWeek = this.Calendar.GetDayOfWeek(this.DateTime);
                    this.Hour = this.Calendar.GetHour(this.DateTime);
                    this.Minute = this.Calendar.GetMinute(this.DateTime);
                    this.Second = this.Calendar.GetSecond(this.DateTime);
                    this.Fraction = this.DateTime.Ticks % 10000000;
                    this.Era = this.Calendar.GetEra(this.DateTime);
                }
            }

            /// <summary>
            /// Stores the offset and its unsigned parts. TimeSpan.Hours and Minutes carry the sign,
            /// so they are negated for negative offsets. For example, -03:30 gives Hours -3 and
            /// Minutes -30, which are stored as 3 and 30 with WesternZone true.
            /// </summary>
            internal void DecodeGMTOffset(TimeSpan gmtOffset)
            {
                this.GMTOffset = gmtOffset;
                if (gmtOffset.Ticks < 0)
                {
                    this.WesternZone = true;
                    this.ZoneHours = -gmtOffset.Hours;
                    this.ZoneMinutes = -gmtOffset.Minutes;
                }
                else
                {
                    this.WesternZone = false;
                    this.ZoneHours = gmtOffset.Hours;
                    this.ZoneMinutes = gmtOffset.Minutes;
                }
            }

            /// <summary>
            /// Rebuilds a DateTime from the components in Calendar with zero milliseconds, then
            /// adds Fraction ticks back. Calendar.ToDateTime throws for components that form no
            /// valid date, such as 30 February, and DTField.Update catches that and keeps the
            /// previous value.
            /// </summary>
            internal DateTime EncodeDateTime()
            {
                return new DateTime(this.Calendar.ToDateTime(Year, Month, Day, Hour, Minute, Second, 0, Era).Ticks + Fraction);
            }

            /// <summary>
            /// Inverse of DecodeGMTOffset: rebuilds a signed offset from WesternZone, ZoneHours and
            /// ZoneMinutes. DTZoneField.Update catches a failure here and keeps the old offset.
            /// </summary>
            internal TimeSpan EncodeGMTOffset()
            {
                if (this.WesternZone)
                {
                    return new TimeSpan(-this.ZoneHours, -this.ZoneMinutes, 0);
                }
                else
                {
                    return new TimeSpan(this.ZoneHours, this.ZoneMinutes, 0);
                }
            }

            /// <summary>
            /// Moves the components forward one day, as a carry from the time fields. It does
            /// nothing unless the format has a day number, or when the last encoded value already
            /// sits on the calendar's last supported date. The day rolls into the month only if a
            /// month part exists, and into the year only if a year part exists and the year is
            /// below c_maxYear; otherwise the day stays at the month's end. For example, 31
            /// December with all three parts becomes 1 January of the next year. Only the
            /// components change, and the caller's Update re-encodes them.
            /// </summary>
            internal void IncDate()
            {
                if ((this.FieldsFlag & InputField.Day) == InputField.Day
                    && this.DateTime.Date != this.Calendar.MaxSupportedDateTime.Date)
                {
                    if (this.Day < this.Calendar.GetDaysInMonth(this.Year, this.Month, this.Era))
                    {
                        this.Day++;
                        return;
                    }
                    if ((this.FieldsFlag & InputField.Month) == InputField.Month)
                    {
                        if (this.Month < this.Calendar.GetMonthsInYear(this.Year, this.Era))
                        {
                            this.Day = 1;
                            this.Month++;
                            return;
                        }
                        if ((this.FieldsFlag & InputField.Year) == InputField.Year
                            && this.Year < c_maxYear)
                        {
                            this.Day = 1;
                            this.Month = 1;
                            this.Year++;
                        }
                    }
                }
            }

            /// <summary>
            /// Backward counterpart of IncDate. Borrowing from the previous month sets the day to
            /// that month's length, and borrowing from the previous year moves to its last month
            /// and last day, so 1 March becomes 28 or 29 February. It stops at year 1 and at the
            /// calendar's first supported date.
            /// </summary>
            internal void DecDate()
            {
                if ((this.FieldsFlag & InputField.Day) == InputField.Day
                    && this.DateTime.Date != this.Calendar.MinSupportedDateTime.Date)
                {
                    if (this.Day > 1)
                    {
                        this.Day--;
                        return;
                    }
                    if ((this.FieldsFlag & InputField.Month) == InputField.Month)
                    {
                        if (this.Month > 1)
                        {
                            this.Month--;
                            this.Day = this.Calendar.GetDaysInMonth(this.Year, this.Month, this.Era);
                            return;
                        }
                        if ((this.FieldsFlag & InputField.Year) == InputField.Year
                            && this.Year > 1)
                        {
                            this.Year--;
                            this.Month = this.Calendar.GetMonthsInYear(this.Year, this.Era);
                            this.Day = this.Calendar.GetDaysInMonth(this.Year, this.Month, this.Era);
                        }
                    }
                }
            }
        }

        // Base class for all DT fields
        internal abstract class DTField
        {
            /// <summary>
            /// Shared value and settings object. ParseFormat assigns the same instance to every
            /// field of one format.
            /// </summary>
            internal DateTimeInfo DTI;

            /// <summary>
            /// Whether the caret can stop on this field. Separators, constants and weekday names
            /// are not selectable, and an era field is selectable only when the owner uses
            /// JapaneseCalendarEx.
            /// </summary>
            internal bool IsSelectable;
            /// <summary>
            /// Offset and length of this field's text in the last string built by UpdateText.
            /// Selection and caret mapping rely on GetText having refreshed them.
            /// </summary>
            internal int Start;
            internal int Length;

            /// <summary>
            /// True while the field is the current one. GetText then shows the field's pending
            /// value instead of reloading it from DTI.
            /// </summary>
            protected internal bool Selected;
            /// <summary>
            /// True once the user has typed into or stepped the field. Only then do the overrides
            /// of Update write the pending value back into DTI, and numeric fields hide their
            /// leading zero so typed digits appear as entered.
            /// </summary>
            protected internal bool EditMode;
            /// <summary>
            /// Set when a 0 is typed as the first digit of a two-digit field, so the next digit
            /// completes the field and moves on; typing 0 then 5 gives 05.
            /// </summary>
            protected internal bool ZeroMode;

            /// <summary>
            /// Called when the field becomes current. Overrides call this first and then copy their
            /// pending value from DTI.
            /// </summary>
            internal virtual void Enter()
            {
                this.Selected = true;
                this.EditMode = false;
                this.ZeroMode = false;
            }

            /// <summary>
            /// Commits pending edits with Update(true) before clearing the flags, so moving to
            /// another field keeps what was typed.
            /// </summary>
            internal virtual void Leave()
            {
                this.Update(true);

                this.Selected = false;
                this.EditMode = false;
                this.ZeroMode = false;
            }

            /// <summary>
            /// Clears the flags without calling Update, so a pending value typed into the field is
            /// dropped and GetText reloads the value from DTI.
            /// </summary>
            internal void Cancel()
            {
                this.Selected = false;
                this.EditMode = false;
                this.ZeroMode = false;
            }

            /// <summary>
            /// Re-encodes the DTI components into a DateTime and decodes it again, which normalizes
            /// them. When the components form no valid date, the previous DateTime is decoded, so
            /// an impossible edit is undone as a whole. Overrides store their pending value in DTI
            /// before this runs and read it back afterwards. Passing cancelEditMode false keeps
            /// EditMode and ZeroMode so typing can continue; GetData relies on this.
            /// </summary>
            internal virtual void Update(bool cancelEditMode)
            {
                if (cancelEditMode)
                {
                    this.EditMode = false;
                }
                DateTime newDateTime;
                try
                {
                    newDateTime = this.DTI.EncodeDateTime();
                }
                catch (System.Exception)
                {
                    newDateTime = this.DTI.DateTime;
                }
                this.DTI.DecodeDateTime(newDateTime);
                if (cancelEditMode)
                {
                    this.ZeroMode = false;
                }
            }

            /// <summary>
            /// Appends this field's text to sb and records Start and Length. UpdateText calls it
            /// for every field in order.
            /// </summary>
            internal abstract void GetText(StringBuilder sb);

            /// <summary>
            /// Step up, used by the Up key. Fields that cannot be stepped leave it empty.
            /// </summary>
            internal virtual void Inc()
            {
            }

            internal virtual void Dec()
            {
            }

            /// <summary>
            /// Handles one typed character. The default leaves it to the helper.
            /// </summary>
            internal virtual DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                return DTKeyPressResult.Unhandled;
            }

            /// <summary>
            /// Lets the helper jump past this field when the typed character begins it. Only the
            /// fixed-text fields return true.
            /// </summary>
            internal virtual bool StartsWith(char c)
            {
                return false;
            }
        }

        // Time/date separator, constant
        class ConstantField : DTField
        {
            /// <summary>
            /// Literal text from the format, such as spaces or quoted text. It is shown unchanged
            /// and is never selectable.
            /// </summary>
            string _fieldText;

            internal ConstantField(string text)
            {
                this._fieldText = text;
            }

            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                sb.Append(this._fieldText);
                this.Length = sb.Length - this.Start;
            }

            /// <summary>
            /// True when c matches the first character of the text or, for text that starts with
            /// white space, its first non-white-space character. The match is exact or after
            /// upper-casing both through the culture. For the constant " at ", typing 'a' or 'A'
            /// matches.
            /// </summary>
            internal override bool StartsWith(char c)
            {
                if (string.IsNullOrEmpty(this._fieldText))
                {
                    return false;
                }

                if (c == this._fieldText[0] || this.DTI.TextInfo.ToUpper(c) == this.DTI.TextInfo.ToUpper(this._fieldText[0]))
                {
                    return true;
                }

                if (char.IsWhiteSpace(this._fieldText, 0))
                {
                    int i = 1;
                    int length = this._fieldText.Length;
                    for (; i < length && char.IsWhiteSpace(this._fieldText, i); i++)
                    {
                    }
                    if (i < length &&
                        (c == this._fieldText[i] || this.DTI.TextInfo.ToUpper(c) == this.DTI.TextInfo.ToUpper(this._fieldText[i])))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // Time separator, very constant
        class TimeSeparatorField : DTField
        {
            /// <summary>
            /// Shows the culture's time separator wherever ':' appears in the format, so a pattern
            /// written with ':' follows the culture.
            /// </summary>
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                sb.Append(this.DTI.DTFormat.TimeSeparator);
                this.Length = sb.Length - this.Start;
            }

            /// <summary>
            /// Matches only the first character of the separator, case-insensitively through the
            /// culture's TextInfo.
            /// </summary>
            internal override bool StartsWith(char c)
            {
                string sep = this.DTI.DTFormat.TimeSeparator;
                if (string.IsNullOrEmpty(sep))
                {
                    return false;
                }

                if (c == sep[0] || this.DTI.TextInfo.ToUpper(c) == this.DTI.TextInfo.ToUpper(sep[0]))
                {
                    return true;
                }
                return false;
            }
        }

        // Date separator field. very constant
        class DateSeparatorField : DTField
        {
            /// <summary>
            /// Shows the culture's date separator wherever '/' appears in the format.
            /// </summary>
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                sb.Append(this.DTI.DTFormat.DateSeparator);
                this.Length = sb.Length - this.Start;
            }

            /// <summary>
            /// Same test as the time separator, applied to the first character of the date
            /// separator.
            /// </summary>
            internal override bool StartsWith(char c)
            {
                string sep = this.DTI.DTFormat.DateSeparator;
                if (string.IsNullOrEmpty(sep))
                {
                    return false;
                }

                if (c == sep[0] || this.DTI.TextInfo.ToUpper(c) == this.DTI.TextInfo.ToUpper(sep[0]))
                {
                    return true;
                }
                return false;
            }
        }

        // Era field
        class EraField : DTField
        {
            /// <summary>
            /// Era shown while the field is selected. It can differ from DTI.Era until Update
            /// commits it.
            /// </summary>
            int _era;
            int _yearOnEnter;
            /// <summary>
            /// Set by ParseFormat for 'gg' and longer runs. It makes the field use full era names
            /// instead of abbreviated ones.
            /// </summary>
            bool _longAbbr;
            /// <summary>
            /// Set when the 'g' run is followed by '.', which selects the symbol name of a
            /// JapaneseCalendarEx era.
            /// </summary>
            bool _engAbbr;

            /// <summary>
            /// Characters typed so far toward an era name. Stepping and Enter reset it.
            /// </summary>
            string _inputStr;

            internal EraField(bool selectable, bool longAbbr, bool engAbbr)
            {
                this._longAbbr = longAbbr;
                this._engAbbr = engAbbr;
                this.IsSelectable = selectable;
            }

            /// <summary>
            /// Picks the smallest era number above the current one in Calendar.Eras; if there is
            /// none and AllowLoop is set, it picks the smallest era overall. With eras {1, 2, 3, 4}
            /// and current era 4, this moves to 1. Year, month and day are then clamped into the
            /// chosen era before Update commits.
            /// </summary>
            internal override void Inc()
            {
                this._inputStr = "";
                int[] era = this.DTI.Calendar.Eras;
                int MinEra = int.MaxValue;

                foreach (int i in era)
                {
                    if ((i > this._era) && (i < MinEra))
                    {
                        MinEra = i;
                    }
                }

                // MinEra still at int.MaxValue means no larger era was found.
                if ((MinEra == int.MaxValue) && DTI.AllowLoop)
                {
                    foreach (int i in era)
                    {
                        if (i < MinEra)
                        {
                            MinEra = i;
                        }
                    }
                }

                if (MinEra != int.MaxValue)
                {
                    base.Inc();
                    this._era = MinEra;
                    AdjustYearMonthDay();
                    this.EditMode = true;
                    this.Update(true);
                }
            }

            /// <summary>
            /// For JapaneseCalendarEx only. A date after the chosen era's end becomes the era's end
            /// date, and a date before its start becomes the start date; in both cases the time is
            /// reset to midnight. The comparison runs over year, then month, then day. Other
            /// calendars leave the components untouched.
            /// </summary>
            private void AdjustYearMonthDay()
            {
                if (DTI.Calendar is JapaneseCalendarEx)
                {
                    JapaneseCalendarEx ecalendar = DTI.Calendar as JapaneseCalendarEx;
                    EraInfo eraInfo = ecalendar.GetEraInfo(this._era);
                    int StartYear = ecalendar.GetYear(eraInfo.StartTime);
                    int EndYear = ecalendar.GetYear(eraInfo.EndTime);
                    int StartMonth = ecalendar.GetMonth(eraInfo.StartTime);
                    int EndMonth = ecalendar.GetMonth(eraInfo.EndTime);
                    int StartDay = ecalendar.GetDayOfMonth(eraInfo.StartTime);
                    int EndDay = ecalendar.GetDayOfMonth(eraInfo.EndTime);

                    if (DTI.Year > EndYear
                        || (DTI.Year == EndYear
                        && (DTI.Month > EndMonth
                        || (DTI.Year == EndYear
                        && DTI.Month == EndMonth
                        && DTI.Day > EndDay))))
                    {
                        DTI.Year = EndYear;
                        DTI.Month = EndMonth;
                        DTI.Day = EndDay;
                        DTI.Hour = 0;
                        DTI.Minute = 0;
                        DTI.Second = 0;
                    }
                    else if (DTI.Year < StartYear
                        || (DTI.Year == StartYear
                        && (DTI.Month < StartMonth
                        || (DTI.Year == StartYear
                        && DTI.Month == StartMonth
                        && DTI.Day < StartDay))))
                    {
                        DTI.Year = StartYear;
                        DTI.Month = StartMonth;
                        DTI.Day = StartDay;
                        DTI.Hour = 0;
                        DTI.Minute = 0;
                        DTI.Second = 0;
                    }
                }
            }

            /// <summary>
            /// Counterpart of Inc: picks the largest era below the current one or, with AllowLoop,
            /// the largest era overall, then applies the same clamping.
            /// </summary>
            internal override void Dec()
            {
                this._inputStr = "";
                int[] era = this.DTI.Calendar.Eras;
                int MaxEra = int.MinValue;

                foreach (int i in era)
                {
                    if ((i < this._era) && (i > MaxEra))
                    {
                        MaxEra = i;
                    }
                }

                if ((MaxEra == int.MinValue) && DTI.AllowLoop)
                {
                    foreach (int i in era)
                    {
                        if (i > MaxEra)
                        {
                            MaxEra = i;
                        }
                    }
                }

                if (MaxEra != int.MinValue)
                {
                    base.Inc();
                    this._era = MaxEra;
                    AdjustYearMonthDay();
                    this.EditMode = true;
                    this.Update(true);
                }
            }

            /// <summary>
            /// Takes a snapshot of the current era, so stepping and typing change only the pending
            /// value.
            /// </summary>
            internal override void Enter()
            {
                base.Enter();
                this._era = this.DTI.Era;
                this._yearOnEnter = this.DTI.Year;
                this._inputStr = "";
            }

            /// <summary>
            /// Runs only after an edit. A changed era is written into DTI. With JapaneseCalendarEx,
            /// a date on or after the era's last day is moved to that day at midnight before the
            /// common re-encode. The pending era is then reloaded from the normalized DTI.
            /// </summary>
            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    if (this.DTI.Era != this._era)
                    {
                        this.DTI.Era = this._era;
                        if (this.DTI.Calendar is JapaneseCalendarEx)
                        {
                            JapaneseCalendarEx ecalendar = this.DTI.Calendar as JapaneseCalendarEx;
                            EraInfo eraInfo = ecalendar.GetEraInfo(this._era);
                            int EndYear = ecalendar.GetYear(eraInfo.EndTime);
                            int EndMonth = ecalendar.GetMonth(eraInfo.EndTime);
                            int EndDay = ecalendar.GetDayOfMonth(eraInfo.EndTime);

                            if (DTI.Year > EndYear
                                || (DTI.Year == EndYear
                                && (DTI.Month > EndMonth
                                || (DTI.Year == EndYear
                                && DTI.Month == EndMonth
                                && DTI.Day >= EndDay))))
                            {
                                DTI.Year = EndYear;
                                DTI.Month = EndMonth;
                                DTI.Day = EndDay;
                                DTI.Hour = 0;
                                DTI.Minute = 0;
                                DTI.Second = 0;
                            }
                        }
                    }
                    base.Update(cancelEditMode);
                    this._era = this.DTI.Era;
                }
            }

            /// <summary>
            /// Returns the name for an era number, with -1 giving an empty string. For
            /// JapaneseCalendarEx the symbol name wins when _engAbbr is set, then the full name
            /// when _longAbbr is set, and otherwise the abbreviated name. Other calendars use the
            /// culture's era name.
            /// </summary>
            string GetEraText(int era)
            {
                if (era == -1)
                {
                    return "";
                }

                string eraText;
                if (DTI.Calendar is JapaneseCalendarEx)
                {
                    JapaneseCalendarEx ecalendar = (JapaneseCalendarEx)DTI.Calendar;
                    eraText = ecalendar.GetEraInfo(era).EraName;
                    if (_engAbbr)
                    {
                        eraText = ecalendar.GetEraInfo(era).SymbolEraName;
                    }
                    else if (!_longAbbr)
                    {
                        eraText = ecalendar.GetEraInfo(era).AbbreviatedEraName;
                    }
                }
                else
                {
                    eraText = DTI.DTFormat.GetEraName(era);
                }

                return eraText;
            }

            /// <summary>
            /// While the field is not selected, the shown era follows DTI. In edit mode, a partly
            /// typed name is shown instead of the era name.
            /// </summary>
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                if (!this.Selected)
                {
                    this._era = this.DTI.Era;
                }

                string eraText = GetEraText(this._era);
                if (this.EditMode && _inputStr != "")
                {
                    eraText = this._inputStr;
                }

                sb.Append(eraText);
                this.Length = sb.Length - this.Start;
            }

            /// <summary>
            /// Compares only the first character of the current era's name.
            /// </summary>
            internal override bool StartsWith(char c)
            {
                string era = GetEraText(this._era);
                if (string.IsNullOrEmpty(era))
                {
                    return false;
                }
                if (c == era[0] || this.DTI.TextInfo.ToUpper(c) == this.DTI.TextInfo.ToUpper(era[0]))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Selects the JapaneseCalendarEx era whose number equals the typed digit. Returns
            /// false for other calendars and for unknown numbers.
            /// </summary>
            internal bool EraShortcutNumeric(int eraShortcut)
            {
                if (DTI.Calendar is JapaneseCalendarEx)
                {
                    foreach (EraInfo info in (DTI.Calendar as JapaneseCalendarEx).ErasInfo)
                    {
                        if (info.Era == eraShortcut)
                        {
                            this._era = eraShortcut;
                            this.EditMode = true;
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Selects the era whose symbol name equals the typed character, ignoring case.
            /// </summary>
            internal bool EraShortcutSymbol(char eraShortcut)
            {
                if (DTI.Calendar is JapaneseCalendarEx)
                {
                    foreach (EraInfo info in (DTI.Calendar as JapaneseCalendarEx).ErasInfo)
                    {
                        if (string.Compare(info.SymbolEraName, eraShortcut.ToString(), true) == 0)
                        {
                            this._era = info.Era;
                            this.EditMode = true;
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Digits are treated as era numbers. Otherwise a symbol-name match is tried first.
            /// Failing that, the character is appended to _inputStr and checked as a prefix of each
            /// era's name. A complete name selects that era and moves on, a partial match waits for
            /// more characters, and no match leaves the key unhandled. Here the abbreviated name is
            /// chosen whenever _longAbbr is false, so symbol names apply only together with
            /// _longAbbr.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    int eraShortcut = int.Parse(e.KeyChar.ToString());
                    if (EraShortcutNumeric(eraShortcut))
                    {
                        return DTKeyPressResult.SkipToNext;
                    }
                    else
                    {
                        return DTKeyPressResult.Unhandled;
                    }
                }
                
                if(EraShortcutSymbol(e.KeyChar))
                {
                    return DTKeyPressResult.SkipToNext;
                }

                if (DTI.Calendar is JapaneseCalendarEx)
                {
                    EraInfo[] eraInfo = (DTI.Calendar as JapaneseCalendarEx).ErasInfo;
                    string newInputStr = this._inputStr + e.KeyChar.ToString();
                    for (int i = 0; i < eraInfo.Length; ++i)
                    {
                        string longName = eraInfo[i].EraName;
                        if (!_longAbbr)
                        {
                            longName = eraInfo[i].AbbreviatedEraName;
                        }
                        else if (_engAbbr)
                        {
                            longName = eraInfo[i].SymbolEraName;
                        }

                        if (longName.Substring(0, newInputStr.Length) == newInputStr)
                        {
                            this._inputStr = newInputStr;
                            if (this._inputStr == longName)
                            {
                                this._era = eraInfo[i].Era;
                                this._inputStr = "";
                                this.EditMode = true;
                                return DTKeyPressResult.SkipToNext;
                            }
                            else
                            {
                                this.EditMode = true;
                                return DTKeyPressResult.Handled;
                            }
                        }
                    }
                }
                return DTKeyPressResult.Unhandled;
            }
        }

        // Day of week. too constant.
        class DayOfWeekField : DTField
        {
            /// <summary>
            /// True for 'ddd' (abbreviated names) and false for 'dddd' (full names).
            /// </summary>
            bool _abbreviated;

            internal DayOfWeekField(bool abbreviated)
            {
                this._abbreviated = abbreviated;
            }

            /// <summary>
            /// Returns the name of DTI.DayOfWeek. DecodeDateTime refreshes that value, so the shown
            /// weekday follows the other date fields after each Update.
            /// </summary>
            string GetDayName()
            {
                if (!this._abbreviated)
                {
                    return this.DTI.DTFormat.GetDayName(this.DTI.DayOfWeek);
                }
                else
                {
                    return this.DTI.DTFormat.GetAbbreviatedDayName(this.DTI.DayOfWeek);
                }
            }

            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                sb.Append(GetDayName());
                this.Length = sb.Length - this.Start;
            }

            /// <summary>
            /// Lets typing the first letter of the weekday name move past the field before it.
            /// </summary>
            internal override bool StartsWith(char c)
            {
                string dayName = GetDayName();
                if (string.IsNullOrEmpty(dayName))
                {
                    return false;
                }

                if (c == dayName[0] || this.DTI.TextInfo.ToUpper(c) == this.DTI.TextInfo.ToUpper(dayName[0]))
                {
                    return true;
                }
                return false;
            }
        }

        // Day of month field
        class DayOfMonthField : DTField
        {
            /// <summary>
            /// Pending day while the field is selected. It may hold a partly typed number.
            /// </summary>
            int _day;
            /// <summary>
            /// Largest day that could still be valid, set on Enter. It decides when no further
            /// digit can fit.
            /// </summary>
            int _maxDay;
            bool _leadingZero;

            /// <summary>
            /// leadingZero comes from a 'dd' run.
            /// </summary>
            internal DayOfMonthField(bool leadingZero)
            {
                this._leadingZero = leadingZero;
                this.IsSelectable = true;
            }

            /// <summary>
            /// Adds the leading zero only outside edit mode, so a first typed 3 shows as 3 while a
            /// second digit may still follow.
            /// </summary>
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;

                if (!this.Selected)
                {
                    this._day = this.DTI.Day;
                }
                if (!this.EditMode && this._leadingZero && this._day < 10)
                {
                    sb.Append('0');
                }
                sb.Append(this._day);

                this.Length = sb.Length - this.Start;
            }

            /// <summary>
            /// Uses the number of days in the current month or, when the day comes before the
            /// month, the largest month length in the year. With day-before-month in a Gregorian
            /// year, _maxDay is 31 even while February is shown.
            /// </summary>
            internal override void Enter()
            {
                base.Enter();
                this._day = this.DTI.Day;
                if (!this.DTI.DayBeforeMonth)
                {
                    this._maxDay = this.DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
                }
                else
                {
                    this._maxDay = this.DTI.Calendar.GetDaysInMonth(DTI.Year, 1, DTI.Era);
                    int maxMonth = this.DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
                    for (int Mo = 2; Mo <= maxMonth; ++Mo)
                    {
                        int daysInMo = this.DTI.Calendar.GetDaysInMonth(DTI.Year, Mo, DTI.Era);
                        if (_maxDay < daysInMo)
                        {
                            this._maxDay = daysInMo;
                        }
                    }
                }
            }

            /// <summary>
            /// Writes the pending day into DTI and re-encodes. An impossible day, such as 31 in
            /// April, fails the encode, so the previous value stays and the pending day is reloaded
            /// from it.
            /// </summary>
            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    this.DTI.Day = this._day;
                    base.Update(cancelEditMode);
                    this._day = this.DTI.Day;
                }
            }

            /// <summary>
            /// On the calendar's last supported date, the day wraps to 1 when wrapping is on and
            /// otherwise stays. Past the month's end the day becomes 1. Without wrapping, the month
            /// or year advances in DTI; with wrapping, a value in the calendar's first supported
            /// month restarts at that month's first supported day. For example, 30 April without
            /// wrapping becomes 1 May.
            /// </summary>
            internal override void Inc()
            {
                if (this.DTI.DateTime.Date == this.DTI.Calendar.MaxSupportedDateTime.Date)
                {
                    if (this.DTI.WrapDateTimeFields)
                    {
                        this._day = 1;
                    }
                }
                else
                {
                    this._day++;

                    if (this._day > this.DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era))
                    {
                        this._day = 1;
                        if (!this.DTI.WrapDateTimeFields)
                        {
                            if (this.DTI.Month < this.DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era))
                            {
                                this.DTI.Month++;
                            }
                            else if (this.DTI.Year < c_maxYear)
                            {
                                this.DTI.Month = 1;
                                this.DTI.Year++;
                            }
                        }
                        else if (this.DTI.DateTime.Year == this.DTI.Calendar.MinSupportedDateTime.Year
                            && this.DTI.DateTime.Month == this.DTI.Calendar.MinSupportedDateTime.Month)
                        {
                            this._day = this.DTI.Calendar.MinSupportedDateTime.Day;
                        }
                    }
                }

                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// On the calendar's first supported date, the day wraps to the month's length only
            /// when wrapping is on. Below 1 without wrapping, a month or year is borrowed and the
            /// day becomes the length of the new month. Otherwise, a day of 0 or beyond the month's
            /// length becomes the month's last day. For example, 1 March without wrapping becomes
            /// the last day of February.
            /// </summary>
            internal override void Dec()
            {
                if (this.DTI.DateTime.Date == this.DTI.Calendar.MinSupportedDateTime.Date)
                {
                    if (this.DTI.WrapDateTimeFields)
                    {
                        this._day = this.DTI.Calendar.GetDaysInMonth(DTI.Year, this.DTI.Month, this.DTI.Era);
                    }
                }
                else
                {
                    this._day--;

                    if (this._day == 0 && !this.DTI.WrapDateTimeFields)
                    {
                        if (this.DTI.Month > 1)
                        {
                            this.DTI.Month--;
                        }
                        else if (this.DTI.Year > 1)
                        {
                            this.DTI.Year--;
                            this.DTI.Month = this.DTI.Calendar.GetMonthsInYear(DTI.Year, this.DTI.Era);
                        }
                        this._day = this.DTI.Calendar.GetDaysInMonth(DTI.Year, this.DTI.Month, this.DTI.Era);
                    }
                    else
                    {
                        int daysInMonth = this.DTI.Calendar.GetDaysInMonth(DTI.Year, this.DTI.Month, this.DTI.Era);
                        if (this._day == 0 || this._day > daysInMonth)
                        {
                            this._day = daysInMonth;
                        }
                    }
                }

                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Builds the day digit by digit. In edit mode the new digit is appended if the result
            /// fits the current month; with the day before the month, a larger result picks the
            /// first month long enough for it. Otherwise the digit starts a new day, and a leading
            /// 0 only sets ZeroMode. The field moves on once ZeroMode was set or no second digit
            /// could fit: with _maxDay 31, typing 4 moves on at once because 40 &gt; 31, while
            /// typing 3 waits.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    int typedDay = e.KeyChar - '0';
                    int day = this._day * 10 + typedDay;
                    int maxDay = this.DTI.Calendar.GetDaysInMonth(DTI.Year, this.DTI.Month, this.DTI.Era);
                    bool unselect = false;

                    if (this.EditMode)
                    {
                        if (day <= maxDay)
                        {
                            this._day = day;
                            unselect = true;
                        }
                        else if (DTI.DayBeforeMonth)
                        {
                            int maxMonth = this.DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
                            for (int Mo = 1; Mo <= maxMonth; ++Mo)
                            {
                                if (day <= this.DTI.Calendar.GetDaysInMonth(DTI.Year, Mo, DTI.Era))
                                {
                                    this.DTI.Month = Mo;
                                    this._day = day;
                                    unselect = true;
                                    break;
                                }
                            }
                        }
                    }
                    // A fresh digit. Since 0 cannot start a day, it only sets ZeroMode and returns
                    // before EditMode is set, leaving _day as it was.
                    if (!unselect)
                    {
                        if (typedDay > 0 && typedDay <= maxDay)
                        {
                            this._day = typedDay;
                        }
                        else if (typedDay == 0)
                        {
                            this.ZeroMode = true;
                            return DTKeyPressResult.Handled;
                        }
                        else
                        {
                            return DTKeyPressResult.Unhandled;
                        }
                    }
                    this.EditMode = true;
                    if (this.ZeroMode || this._day * 10 > this._maxDay)
                    {
                        this.ZeroMode = false;
                        return DTKeyPressResult.SkipToNext;
                    }
                }
                else if (e.KeyChar == 8 && this.EditMode)
                {
                    if (this.ZeroMode)
                    {
                        this.ZeroMode = false;
                        this.EditMode = false;
                        return DTKeyPressResult.Handled;
                    }
                    else if (this._day > 10)
                    {
                        this._day /= 10;
                    }
                    else
                    {
                        this.EditMode = false;
                        this._day = this.DTI.Day;
                    }
                }
                else
                {
                    return DTKeyPressResult.Unhandled;
                }
                return DTKeyPressResult.Handled;
            }
        }

        // Month field
        class MonthField : DTField
        {
            /// <summary>
            /// True for 'M' and 'MM'; 'MMM' and longer runs show month names.
            /// </summary>
            bool _numeric;
            bool _leadingZero;
            /// <summary>
            /// True only for 'MMM'; 'MMMM' and longer runs show full names.
            /// </summary>
            bool _abbreviated;

            int _month;
            /// <summary>
            /// Day when the field was entered. It is restored after stepping through shorter
            /// months.
            /// </summary>
            int _dayOnEnter;

            /// <summary>
            /// Upper-cased letters typed so far toward a month name.
            /// </summary>
            string _monthStr;
            /// <summary>
            /// Upper-cased culture month names, prepared on Enter for prefix matching.
            /// </summary>
            string[] _monthNames;
            /// <summary>
            /// True while letters are being collected into _monthStr.
            /// </summary>
            bool _textMode;

            internal MonthField(bool numeric, bool leadingZero, bool abbreviated)
            {
                this._numeric = numeric;
                this._leadingZero = leadingZero;
                this._abbreviated = abbreviated;
                this.IsSelectable = true;
            }

            /// <summary>
            /// A numeric month gets a leading zero only for 'MM' and only outside edit mode. A
            /// named month shows the culture's full or abbreviated name for the pending month.
            /// </summary>
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;

                if (!this.Selected)
                {
                    this._month = this.DTI.Month;
                }

                if (!this.EditMode && this._numeric && this._leadingZero && this._month < 10)
                {
                    sb.Append('0');
                }

                if (this._numeric)
                {
                    sb.Append(this._month);
                }
                else
                {
                    sb.Append(this._abbreviated ? this.DTI.DTFormat.GetAbbreviatedMonthName(this._month) : this.DTI.DTFormat.GetMonthName(this._month));
                }

                this.Length = sb.Length - this.Start;
            }

            /// <summary>
            /// Takes a snapshot of the month and day. For named months it also upper-cases each
            /// culture month name, so typed letters can be matched after being upper-cased the same
            /// way.
            /// </summary>
            internal override void Enter()
            {
                base.Enter();
                this._month = this.DTI.Month;
                this._dayOnEnter = DTI.Day;
                this._textMode = false;
                if (!this._numeric)
                {
                    this._monthNames = this._abbreviated ? this.DTI.DTFormat.AbbreviatedMonthNames : this.DTI.DTFormat.MonthNames;
                    TextInfo ti = this.DTI.TextInfo;
                    for (int i = 0; i < this._monthNames.Length; i++)
                    {
                        _monthNames[i] = ti.ToUpper(this._monthNames[i]);
                    }
                }
            }

            /// <summary>
            /// Writes the pending month and keeps the day sensible. A day beyond the new month's
            /// length is cut to that length; otherwise the day from Enter is restored when it fits.
            /// For example, entered on 31 January, stepping to February gives 28 or 29, and
            /// stepping on to March gives 31 again.
            /// </summary>
            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    this.DTI.Month = this._month;
                    // flexible changing of month - same day
                    int day = this.DTI.Calendar.GetDaysInMonth(DTI.Year, this._month, this.DTI.Era);
                    if (DTI.Day > day)
                    {
                        DTI.Day = day;
                    }
                    else if (this._dayOnEnter <= day)
                    {
                        DTI.Day = this._dayOnEnter;
                    }
                    base.Update(cancelEditMode);
                    this._month = this.DTI.Month;
                    this._textMode = false;
                }
            }

            /// <summary>
            /// Outside the calendar's last supported year and month, the month rises and becomes 1
            /// after the last month. Without wrapping this advances the year, up to c_maxYear; with
            /// wrapping in the first supported year, it restarts at that year's first supported
            /// month. In the last supported month, the month goes to 1 only when wrapping is on.
            /// </summary>
            internal override void Inc()
            {
                if (this.DTI.DateTime.Year != this.DTI.Calendar.MaxSupportedDateTime.Year
                    || this.DTI.DateTime.Month != this.DTI.Calendar.MaxSupportedDateTime.Month)
                {
                    this._month++;

                    if (this._month > this.DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era))
                    {
                        this._month = 1;
                        if (!this.DTI.WrapDateTimeFields)
                        {
                            if (this.DTI.Year < c_maxYear)
                            {
                                this.DTI.Year++;
                            }
                        }
                        else if (this.DTI.DateTime.Year == this.DTI.Calendar.MinSupportedDateTime.Year)
                        {
                            this._month = this.DTI.Calendar.MinSupportedDateTime.Month;
                        }
                    }
                }
                else if (this.DTI.WrapDateTimeFields)
                {
                    this._month = 1;
                }

                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Counterpart of Inc. Below month 1 the month becomes the last month of the year,
            /// after borrowing a year first when not wrapping and the year is above 1. In the first
            /// supported month, only wrapping moves to the last month.
            /// </summary>
            internal override void Dec()
            {
                if (this.DTI.DateTime.Year != this.DTI.Calendar.MinSupportedDateTime.Year
                    || this.DTI.DateTime.Month != this.DTI.Calendar.MinSupportedDateTime.Month)
                {
                    this._month--;

                    if (this._month == 0)
                    {
                        if (!this.DTI.WrapDateTimeFields)
                        {
                            if (this.DTI.Year > 1)
                            {
                                this.DTI.Year--;
                            }
                        }
                        this._month = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
                    }
                }
                else if (this.DTI.WrapDateTimeFields)
                {
                    this._month = DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
                }

                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Digits build a month number the way the day field does. A digit is appended in edit
            /// mode while the result is within the months of the year, otherwise taken on its own,
            /// and a leading 0 sets ZeroMode. The field moves on after ZeroMode or when no second
            /// digit fits: with 12 months, typing 2 moves on at once (20 &gt; 12), while 1 waits.
            /// Letters collect a prefix for named months, and backspace ends text mode, trims a
            /// digit or abandons the edit.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    this._textMode = false;
                    int typedMonth = e.KeyChar - '0';
                    int month = this._month * 10 + typedMonth;
                    int maxMonth = this.DTI.Calendar.GetMonthsInYear(DTI.Year, this.DTI.Era);
                    if (this.EditMode && month <= maxMonth)
                    {
                        this._month = month;
                    }
                    else if (typedMonth >= 1 && typedMonth <= maxMonth)
                    {
                        this._month = typedMonth;
                    }
                    else if (typedMonth == 0)
                    {
                        this.ZeroMode = true;
                        return DTKeyPressResult.Handled;
                    }
                    else
                    {
                        return DTKeyPressResult.Unhandled;
                    }
                    this.EditMode = true;
                    if (this.ZeroMode || this._month * 10 > maxMonth)
                    {
                        this.ZeroMode = false;
                        return DTKeyPressResult.SkipToNext;
                    }
                }
                else
                {
                    // Runs a prefix search over the first GetMonthsInYear names. A single match
                    // selects that month and moves on, several matches (dest -1) keep collecting,
                    // and no match ends text mode so the next letter starts a new prefix. With
                    // English names, J matches three months and waits, while JA selects January.
                    if (!this._numeric && char.IsLetter(e.KeyChar))
                    {

                        if (!this._textMode)
                        {
                            this._textMode = true;
                            this._monthStr = "";
                        }
                        this._monthStr += this.DTI.TextInfo.ToUpper(e.KeyChar).ToString();
                        int maxMonth = this.DTI.Calendar.GetMonthsInYear(DTI.Year, this.DTI.Era);
                        int dest = 0;

                        for (int i = 0; i < maxMonth; ++i)
                        {
                            if (this._monthNames[i].StartsWith(this._monthStr))
                            {
                                if (dest == 0)
                                {
                                    dest = i + 1;
                                }
                                else
                                {
                                    dest = -1;
                                    break;
                                }
                            }
                        }

                        if (dest > 0)
                        {
                            this._month = dest;
                            this._textMode = false;
                            this.EditMode = true;
                            return DTKeyPressResult.SkipToNext;
                        }
                        else if (dest == 0)
                        {
                            this._textMode = false;
                        }
                        return DTKeyPressResult.Handled;
                    }
                    else if (e.KeyChar == 8)
                    {
                        if (this._textMode)
                        {
                            this._textMode = false;
                        }
                        else if (this.EditMode)
                        {
                            if (this.ZeroMode)
                            {
                                this.ZeroMode = false;
                                this.EditMode = false;
                                return DTKeyPressResult.Handled;
                            }
                            else if (this._month > 10)
                            {
                                this._month /= 10;
                            }
                            else
                            {
                                this.EditMode = false;
                                this._month = this.DTI.Month;
                            }
                        }
                        else
                        {
                            return DTKeyPressResult.Unhandled;
                        }
                    }
                    else
                    {
                        return DTKeyPressResult.Unhandled;
                    }
                }

                return DTKeyPressResult.Handled;
            }
        }

        // Year field
        class YearField : DTField
        {
            /// <summary>
            /// Day and month when the field was entered. They are restored after the year changes
            /// if they fit.
            /// </summary>
            int _dayOnStart;
            int _monthOnStart;
            /// <summary>
            /// Whether the field has four digits.
            /// </summary>
            /// <remarks>
            ///If the field has four digits, we need to allow the full length range of 0-n.
            ///If it has two digits, we have to nomalize to 0-99.
            /// </remarks>
            bool _fourDigits;

            /// <summary>
            /// Set for 'yy' and 'yyy'; it pads a two-digit year with a leading zero.
            /// </summary>
            bool _leadingZero;
            /// <summary>
            /// Text shown while the field is selected. Typed digits collect here and are parsed
            /// only by UpdateYear.
            /// </summary>
            string _yearStr;
            /// <summary>
            /// Set only for 'E'. Year 1 then shows a fixed string, and other years show two digits.
            /// </summary>
            internal bool _showGannen;

            internal YearField(bool fourDigits, bool leadingZero, bool showGannen = false)
            {
                this._fourDigits = fourDigits;
                this._leadingZero = leadingZero;
                this.IsSelectable = true;
                this._showGannen = showGannen;
            }

            /// <summary>
            /// Rebuilds _yearStr from DTI.Year: four digits for 'yyyy', otherwise the year modulo
            /// 100, with or without a leading zero. For example, 2024 gives "2024" or "24", and
            /// 2005 with 'y' gives "5".
            /// </summary>
            void UpdateString()
            {
                if (_showGannen)
                {
                    _yearStr = DTI.Year == 1 ? "元" : DTI.Year.ToString("d2");
                    return;
                }
                if (_fourDigits)
                {
                    this._yearStr = this.DTI.Year.ToString("d4", this.DTI.CultureInfo);
                }
                else if (this._leadingZero)
                {
                    this._yearStr = (this.DTI.Year % 100).ToString("d2", this.DTI.CultureInfo);
                }
                else
                {
                    this._yearStr = (this.DTI.Year % 100).ToString(this.DTI.CultureInfo);
                }
            }

            /// <summary>
            /// Parses the typed text into DTI.Year, in edit mode only. Two-digit fields, and
            /// four-digit fields given a year below MinShortYear, accept only 0 to 99 and, except
            /// with JapaneseCalendarEx, expand the year through Calendar.ToFourDigitYear, using
            /// 2000 if that throws. For example, typing 24 into a four-digit field with
            /// MinShortYear 300 is expanded by the calendar's two-digit rule, to 2024 when
            /// TwoDigitYearMax is 2049. Results outside 0 to 99, or of 0 or less, leave the year
            /// unchanged.
            /// </summary>
            void UpdateYear()
            {
                if (this.EditMode)
                {
                    int newYear = int.Parse(this._yearStr, this.DTI.CultureInfo);

                    if (!this._fourDigits || newYear < DTI.MinShortYear)
                    {
                        if (newYear < 0 || newYear > 99)
                        {
                            return;
                        }
                        if (!((DTI.Calendar is JapaneseCalendarEx)))
                        {
                            try
                            {
                                newYear = DTI.Calendar.ToFourDigitYear(newYear);
                            }
                            catch
                            {
                                newYear = 2000;
                            }
                        }
                    }
                    if (newYear > 0)
                        this.DTI.Year = newYear;
                }
            }

            /// <summary>
            /// Restores the month and day from Enter when they fit the new year. Otherwise it
            /// clamps them to the year's last month and that month's last day. Calendar exceptions,
            /// such as for a year outside the calendar's range, are swallowed.
            /// </summary>
            void AdjustMonthDay()
            {
                try
                {
                    int maxMonth = this.DTI.Calendar.GetMonthsInYear(DTI.Year, DTI.Era);
                    if (DTI.Month > maxMonth)
                    {
                        DTI.Month = maxMonth;
                    }
                    else if (this._monthOnStart <= maxMonth)
                    {
                        DTI.Month = this._monthOnStart;
                    }

                    int daysInMonth = this.DTI.Calendar.GetDaysInMonth(DTI.Year, DTI.Month, DTI.Era);
                    if (DTI.Day > daysInMonth)
                    {
                        DTI.Day = daysInMonth;
                    }
                    else if (this._dayOnStart <= daysInMonth)
                    {
                        DTI.Day = this._dayOnStart;
                    }
                }
                catch (System.Exception)
                {
                }
            }

            /// <summary>
            /// While the field is selected, the typed text is shown as it is; otherwise the text is
            /// rebuilt from DTI.
            /// </summary>
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;

                if (!this.Selected)
                {
                    this.UpdateString();
                }
                sb.Append(this._yearStr);

                this.Length = sb.Length - this.Start;
            }

            /// <summary>
            /// Also formats the current year, so the field starts from the text the user sees.
            /// </summary>
            internal override void Enter()
            {
                base.Enter();
                // Store the Day and Month before the Year is updated
                _dayOnStart = this.DTI.Day;
                _monthOnStart = this.DTI.Month;
                this.UpdateString();
            }

            /// <summary>
            /// Parses the typed digits, fits the month and day to the new year and re-encodes. On
            /// leaving, the text is reformatted from the normalized year; with cancelEditMode false
            /// the raw text is kept so typing can continue.
            /// </summary>
            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    this.UpdateYear();
                    // flexible changing of month and day
                    this.AdjustMonthDay();
                    base.Update(cancelEditMode);
                    if (cancelEditMode)
                    {
                        this.UpdateString();
                    }
                }
            }

            /// <summary>
            /// Applies any typed text first, then steps the year. For JapaneseCalendarEx without
            /// wrapping, when the year equals GetMaxEraYear for the era, the date moves to one day
            /// after the next era's start, and nothing happens if there is no next era; in other
            /// cases the year simply rises. Other calendars stop at c_maxYear unless AllowLoop
            /// sends them to the minimum supported year. base.Update is called directly because
            /// this class's Update would, in edit mode, parse the stale text again and undo the
            /// step, and outside edit mode would not re-encode at all.
            /// </summary>
            internal override void Inc()
            {
                this.UpdateYear();
                if (DTI.Calendar is JapaneseCalendarEx)
                {
                    JapaneseCalendarEx jpcalendar = (JapaneseCalendarEx)DTI.Calendar;
                    if (!DTI.WrapDateTimeFields && DTI.Year == jpcalendar.GetMaxEraYear(DTI.Era))
                    {
                        if (jpcalendar.GetEraInfo(DTI.Era + 1) == null)
                        {
                            return;
                        }

                        ++DTI.Era;
                        DateTime dt = jpcalendar.GetEraInfo(DTI.Era).StartTime.AddDays(1);
                        DTI.Year = jpcalendar.GetYear(dt);
                        DTI.Month = jpcalendar.GetMonth(dt);
                        DTI.Day = jpcalendar.GetDayOfMonth(dt);
                    }
                    else
                    {
                        DTI.Year += 1;
                    }
                }
                else if (this.DTI.Year < c_maxYear)
                {
                    this.DTI.Year += 1;
                }
                else if (this.DTI.AllowLoop)
                {
                    this.DTI.Year = this.DTI.Calendar.MinSupportedDateTime.Year;
                }

                this.AdjustMonthDay();

                base.Update(true);
                this.UpdateString();
            }

            /// <summary>
            /// Applies typed text, lowers the year while it is above 1, fits the month and day, and
            /// re-encodes through base.Update for the same reason as Inc.
            /// </summary>
            internal override void Dec()
            {
                this.UpdateYear();
                if (this.DTI.Year > 1)
                {
                    this.DTI.Year -= 1;
                }

                this.AdjustMonthDay();

                base.Update(true);
                this.UpdateString();
            }

            /// <summary>
            /// Digits append to the text until it has four (or two) digits, and otherwise start it
            /// anew; reaching the full width moves on. Nothing is parsed here, so the value changes
            /// only on Update. Backspace removes the last digit or, on the last one, abandons the
            /// edit and shows the stored year.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    if (this.EditMode && (this._fourDigits ? this._yearStr.Length < 4 : this._yearStr.Length < 2))
                    {
                        this._yearStr += e.KeyChar.ToString();
                    }
                    else
                    {
                        this._yearStr = e.KeyChar.ToString(CultureInfo.InvariantCulture);
                    }

                    this.EditMode = true;

                    if (this._fourDigits ? this._yearStr.Length == 4 : this._yearStr.Length == 2)
                    {
                        return DTKeyPressResult.SkipToNext;
                    }
                }
                else if (e.KeyChar == 8 && this.EditMode)
                {
                    if (this._yearStr.Length > 1)
                    {
                        this._yearStr = this._yearStr.Substring(0, this._yearStr.Length - 1);
                    }
                    else
                    {
                        this.EditMode = false;
                        this.UpdateString();
                    }
                }
                else
                {
                    return DTKeyPressResult.Unhandled;
                }
                return DTKeyPressResult.Handled;
            }
        }

        // Hour field
        class HourField : DTField
        {
            /// <summary>
            /// True for 'H' (24-hour display) and false for 'h' (12-hour display).
            /// </summary>
            bool _mode24;
            bool _leadingZero;
            /// <summary>
            /// Pending hour in the range 0 to 23, even with 12-hour display.
            /// </summary>
            int _hour;
            /// <summary>
            /// Hour as shown: equal to _hour in 24-hour mode, and 1 to 12 in 12-hour mode.
            /// </summary>
            int _currHour;
            /// <summary>
            /// Whether the pending hour is 12 or later. It keeps typed 12-hour digits in the same
            /// half of the day.
            /// </summary>
            bool _pm;

            internal HourField(bool mode24, bool leadingZero)
            {
                this._mode24 = mode24;
                this._leadingZero = leadingZero;
                this.IsSelectable = true;
            }

            /// <summary>
            /// Derives the shown hour from _hour. In 12-hour mode, 0 shows 12 (AM), 13 shows 1
            /// (PM), and 12 shows 12 (PM).
            /// </summary>
            void UpdateCurrHour()
            {
                if (!this._mode24)
                {
                    if (this._hour < 12)
                    {
                        this._pm = false;
                        this._currHour = this._hour;
                    }
                    else
                    {
                        this._pm = true;
                        this._currHour = this._hour - 12;
                    }
                    if (this._currHour == 0)
                    {
                        this._currHour = 12;
                    }
                }
                else
                {
                    this._currHour = this._hour;
                }
            }

            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;

                if (!this.Selected)
                {
                    this._hour = this.DTI.Hour;
                    this.UpdateCurrHour();
                }
                if (!this.EditMode && this._leadingZero && this._currHour < 10)
                {
                    sb.Append('0');
                }
                sb.Append(this._currHour);

                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                this._hour = this.DTI.Hour;
                this.UpdateCurrHour();
            }

            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    this.DTI.Hour = this._hour;
                    base.Update(cancelEditMode);
                    this._hour = this.DTI.Hour;
                    this.UpdateCurrHour();
                }
            }

            /// <summary>
            /// Steps through 0 to 23. Past 23 the hour becomes 0 and, without wrapping, the date
            /// moves forward a day through IncDate. It works on the 24-hour value, so one step past
            /// 11 PM reaches midnight even with 12-hour display.
            /// </summary>
            internal override void Inc()
            {
                if (this._hour < 23)
                {
                    this._hour++;
                }
                else
                {
                    this._hour = 0;
                    if (!this.DTI.WrapDateTimeFields)
                    {
                        this.DTI.IncDate();
                    }
                }
                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Counterpart of Inc. Below 0, the date moves back a day through DecDate (without
            /// wrapping) before the hour becomes 23.
            /// </summary>
            internal override void Dec()
            {
                if (this._hour > 0)
                {
                    this._hour--;
                }
                else
                {
                    if (!this.DTI.WrapDateTimeFields)
                    {
                        this.DTI.DecDate();
                    }
                    this._hour = 23;
                }
                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// In 12-hour mode, a pending hour above 12 is first brought down to the shown value so
            /// digits append to what the user sees; afterwards 12 is added back if the field was in
            /// the afternoon. A digit is appended in edit mode while the result stays below 24,
            /// otherwise it starts a new hour, and a first 0 sets ZeroMode. The field moves on
            /// after ZeroMode, for hours above 2, or for 2 in 12-hour mode. For example, at 3 PM in
            /// 12-hour mode, typing 1 then 1 gives 11 with PM kept, which is 23.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                DTKeyPressResult ret = DTKeyPressResult.Handled;
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    int typedDigit = e.KeyChar - '0';
                    if (!this._mode24 && this._hour > 12)
                    {
                        this._hour -= 12;
                    }
                    int newHour = this._hour * 10 + typedDigit;
                    bool changed = this.ZeroMode;
                    if (this.EditMode && newHour < 24)
                    {
                        this._hour = newHour;
                    }
                    else
                    {
                        this._hour = typedDigit;
                        if (typedDigit == 0)
                        {
                            changed = false;
                            this.ZeroMode = true;
                        }
                    }

                    this.EditMode = true;

                    if (changed || this._hour > 2 || (this._hour == 2 && !this._mode24))
                    {
                        this.ZeroMode = false;
                        ret = DTKeyPressResult.SkipToNext;
                    }
                }
                else if (e.KeyChar == 8 && this.EditMode)
                {
                    this.ZeroMode = false;
                    if (!this._mode24)
                    {
                        this._hour = this._currHour;
                    }
                    if (this._hour > 10)
                    {
                        this._hour /= 10;
                    }
                    else
                    {
                        this.EditMode = false;
                        this._hour = this.DTI.Hour;
                        this.UpdateCurrHour();
                        return DTKeyPressResult.Handled;
                    }
                }
                else
                {
                    return DTKeyPressResult.Unhandled;
                }

                if (!this._mode24 && this._pm && this._hour < 12)
                {
                    this._hour += 12;
                }

                this.UpdateCurrHour();
                return ret;
            }
        }

        // Minute field
        class MinuteField : DTField
        {
            bool _leadingZero;
            /// <summary>
            /// Pending minute, 0 to 59.
            /// </summary>
            int _minute;

            internal MinuteField(bool leadingZero)
            {
                this._leadingZero = leadingZero;
                this.IsSelectable = true;
            }

            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;

                if (!this.Selected)
                {
                    this._minute = this.DTI.Minute;
                }
                if (!this.EditMode && this._leadingZero && this._minute < 10)
                {
                    sb.Append('0');
                }
                sb.Append(this._minute);

                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                this._minute = this.DTI.Minute;
            }

            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    this.DTI.Minute = this._minute;
                    base.Update(cancelEditMode);
                    this._minute = this.DTI.Minute;
                }
            }

            /// <summary>
            /// Steps through 0 to 59. Past 59 the minute becomes 0 and, without wrapping, the hour
            /// in DTI rises, rolling past 23 into the next day through IncDate. The carry is
            /// written straight into DTI before Update commits the minute.
            /// </summary>
            internal override void Inc()
            {
                if (this._minute < 59)
                {
                    this._minute++;
                }
                else
                {
                    this._minute = 0;
                    if (!this.DTI.WrapDateTimeFields)
                    {
                        if (this.DTI.Hour < 23)
                        {
                            this.DTI.Hour++;
                        }
                        else
                        {
                            this.DTI.Hour = 0;
                            this.DTI.IncDate();
                        }
                    }
                }
                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Counterpart of Inc, borrowing an hour, and below hour 0 a day through DecDate, when
            /// not wrapping.
            /// </summary>
            internal override void Dec()
            {
                if (this._minute > 0)
                {
                    this._minute--;
                }
                else
                {
                    this._minute = 59;
                    if (!this.DTI.WrapDateTimeFields)
                    {
                        if (this.DTI.Hour > 0)
                        {
                            this.DTI.Hour--;
                        }
                        else
                        {
                            this.DTI.Hour = 23;
                            this.DTI.DecDate();
                        }
                    }
                }
                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// A digit is appended in edit mode while the result stays below 60, otherwise it
            /// starts anew. A first 0 sets ZeroMode, and because EditMode is set afterwards, the
            /// next digit is appended to the 0 and completes the field. The field moves on after
            /// ZeroMode or for values above 5, since 60 and above are impossible. For example, 0
            /// then 5 gives 05 and moves on, 7 moves on at once, and 4 waits for a second digit.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    int typedMinutes = e.KeyChar - '0';
                    int newMinutes = this._minute * 10 + typedMinutes;
                    bool changed = this.ZeroMode;
                    if (this.EditMode && newMinutes < 60)
                    {
                        this._minute = newMinutes;
                    }
                    else
                    {
                        this._minute = typedMinutes;
                        if (typedMinutes == 0)
                        {
                            changed = false;
                            this.ZeroMode = true;
                        }
                    }

                    this.EditMode = true;

                    if (changed || this._minute > 5)
                    {
                        this.ZeroMode = false;
                        return DTKeyPressResult.SkipToNext;
                    }
                }
                else if (e.KeyChar == 8 && this.EditMode)
                {
                    this.ZeroMode = false;
                    if (this._minute > 10)
                    {
                        this._minute /= 10;
                    }
                    else
                    {
                        this.EditMode = false;
                        this._minute = this.DTI.Minute;
                    }
                }
                else
                {
                    return DTKeyPressResult.Unhandled;
                }
                return DTKeyPressResult.Handled;
            }
        }

        // Second field
        class SecondField : DTField
        {
            bool _leadingZero;
            int _second;

            internal SecondField(bool leadingZero)
            {
                this._leadingZero = leadingZero;
                this.IsSelectable = true;
            }

            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                if (!this.Selected)
                {
                    this._second = this.DTI.Second;
                }
                if (!this.EditMode && this._leadingZero && this._second < 10)
                {
                    sb.Append('0');
                }
                sb.Append(this._second);
                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                this._second = this.DTI.Second;
            }

            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    this.DTI.Second = this._second;
                    base.Update(cancelEditMode);
                    this._second = this.DTI.Second;
                }
            }

            /// <summary>
            /// Same carry chain as the minute field, one level deeper: seconds into minutes,
            /// minutes into hours, and hours into the next day.
            /// </summary>
            internal override void Inc()
            {
                if (this._second < 59)
                {
                    this._second++;
                }
                else
                {
                    this._second = 0;
                    if (!this.DTI.WrapDateTimeFields)
                    {
                        if (this.DTI.Minute < 59)
                        {
                            this.DTI.Minute++;
                        }
                        else
                        {
                            this.DTI.Minute = 0;
                            if (this.DTI.Hour < 23)
                            {
                                this.DTI.Hour++;
                            }
                            else
                            {
                                this.DTI.Hour = 0;
                                this.DTI.IncDate();
                            }
                        }
                    }
                }
                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Counterpart of Inc, borrowing through minutes, hours and DecDate when not wrapping.
            /// </summary>
            internal override void Dec()
            {
                if (this._second > 0)
                {
                    this._second--;
                }
                else
                {
                    this._second = 59;
                    if (!this.DTI.WrapDateTimeFields)
                    {
                        if (this.DTI.Minute > 0)
                        {
                            this.DTI.Minute--;
                        }
                        else
                        {
                            this.DTI.Minute = 59;
                            if (this.DTI.Hour > 0)
                            {
                                this.DTI.Hour--;
                            }
                            else
                            {
                                this.DTI.Hour = 23;
                                this.DTI.DecDate();
                            }
                        }
                    }
                }
                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Same digit rules as the minute field, for a 60-second range.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    int typedSeconds = e.KeyChar - '0';
                    int newSeconds = this._second * 10 + typedSeconds;
                    bool changed = this.ZeroMode;
                    if (this.EditMode && newSeconds < 60)
                    {
                        this._second = newSeconds;
                    }
                    else
                    {
                        this._second = typedSeconds;
                        if (typedSeconds == 0)
                        {
                            changed = false;
                            this.ZeroMode = true;
                        }
                    }

                    this.EditMode = true;

                    if (changed || this._second > 5)
                    {
                        this.ZeroMode = false;
                        return DTKeyPressResult.SkipToNext;
                    }
                }
                else if (e.KeyChar == 8 && this.EditMode)
                {
                    this.ZeroMode = false;
                    if (this._second > 10)
                    {
                        this._second /= 10;
                    }
                    else
                    {
                        this.EditMode = false;
                        this._second = this.DTI.Second;
                    }
                }
                else
                {
                    return DTKeyPressResult.Unhandled;
                }
                return DTKeyPressResult.Handled;
            }
        }

        // Fraction field. 
        class FractionField : DTField
        {
            /// <summary>
            /// Number of digits shown, from the count of 'f' characters, capped at 7.
            /// </summary>
            int _digits;
            /// <summary>
            /// Ticks per step of the last shown digit, 10 to the power (7 - digits). With 3 digits
            /// this is 10,000 ticks, one millisecond.
            /// </summary>
            int _increment;
            string _fractionStr;

            internal FractionField(int digits)
            {
                this._digits = digits;

                this._increment = 1;
                // Diff between displayed digits and the total possible digits i.e. 7
                for (; digits < 7; digits++)
                {
                    this._increment *= 10;
                } 
                this.IsSelectable = true;
            }

            /// <summary>
            /// Takes the leading digits of the seven-digit tick fraction. Fraction 1234567 with 3
            /// digits shows "123".
            /// </summary>
            void UpdateString()
            {
                this._fractionStr = this.DTI.Fraction.ToString("d7", this.DTI.CultureInfo).Substring(0, this._digits);
            }

            /// <summary>
            /// In edit mode, pads the typed digits with zeros to seven and stores the result, so
            /// "12" in a 3-digit field becomes 1,200,000 ticks.
            /// </summary>
            void UpdateFraction()
            {
                if (this.EditMode)
                {
                    StringBuilder sb = new StringBuilder(this._fractionStr);
                    sb.Append('0', 7 - sb.Length);
                    this.DTI.Fraction = long.Parse(sb.ToString(), this.DTI.CultureInfo);
                }
            }

            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                if (!this.Selected)
                {
                    this.UpdateString();
                }

                sb.Append(this._fractionStr);
                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                this.UpdateString();
            }

            /// <summary>
            /// Stores the typed digits, re-encodes and, on leaving, reformats the text from the
            /// stored fraction.
            /// </summary>
            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    this.UpdateFraction();
                    base.Update(cancelEditMode);
                    if (cancelEditMode)
                    {
                        this.UpdateString();
                    }
                }
            }

            /// <summary>
            /// Applies typed digits, then adds one step. Passing a whole second subtracts
            /// 10,000,000 ticks and, without wrapping, carries into seconds, minutes, hours and the
            /// date; with wrapping the fraction cycles within the same second. base.Update is used
            /// directly because this class's Update would re-read the stale typed text in edit mode
            /// and undo the step.
            /// </summary>
            internal override void Inc()
            {
                this.UpdateFraction();
                this.DTI.Fraction += this._increment;

                if (this.DTI.Fraction > 9999999)
                {
                    this.DTI.Fraction -= 10000000;
                    if (!this.DTI.WrapDateTimeFields)
                    {
                        if (this.DTI.Second < 59)
                        {
                            this.DTI.Second++;
                        }
                        else
                        {
                            this.DTI.Second = 0;
                            if (this.DTI.Minute < 59)
                            {
                                this.DTI.Minute++;
                            }
                            else
                            {
                                this.DTI.Minute = 0;
                                if (this.DTI.Hour < 23)
                                {
                                    this.DTI.Hour++;
                                }
                                else
                                {
                                    this.DTI.Hour = 0;
                                    this.DTI.IncDate();
                                }
                            }
                        }
                    }
                }

                base.Update(true);
                this.UpdateString();
            }

            /// <summary>
            /// Counterpart of Inc. Going below zero adds 10,000,000 ticks and borrows through the
            /// larger parts when not wrapping.
            /// </summary>
            internal override void Dec()
            {
                this.UpdateFraction();
                this.DTI.Fraction -= this._increment;
                if (this.DTI.Fraction < 0)
                {
                    this.DTI.Fraction += 10000000;
                    if (!this.DTI.WrapDateTimeFields)
                    {
                        if (this.DTI.Second > 0)
                        {
                            this.DTI.Second--;
                        }
                        else
                        {
                            this.DTI.Second = 59;
                            if (this.DTI.Minute > 0)
                            {
                                this.DTI.Minute--;
                            }
                            else
                            {
                                this.DTI.Minute = 59;
                                if (this.DTI.Hour > 0)
                                {
                                    this.DTI.Hour--;
                                }
                                else
                                {
                                    this.DTI.Hour = 23;
                                    this.DTI.DecDate();
                                }
                            }
                        }
                    }
                }

                base.Update(true);
                this.UpdateString();
            }

            /// <summary>
            /// Digits append until the field's width is reached, or otherwise start anew; reaching
            /// the width moves on. Backspace trims the last digit or, on the last one, abandons the
            /// edit.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    if (this.EditMode && this._fractionStr.Length < this._digits)
                    {
                        this._fractionStr += e.KeyChar.ToString();
                    }
                    else
                    {
                        this._fractionStr = e.KeyChar.ToString(CultureInfo.InvariantCulture);
                    }

                    this.EditMode = true;

                    if (this._fractionStr.Length == this._digits)
                    {
                        return DTKeyPressResult.SkipToNext;
                    }
                }
                else if (e.KeyChar == 8 && this.EditMode)
                {
                    if (this._fractionStr.Length > 1)
                    {
                        this._fractionStr = this._fractionStr.Substring(0, this._fractionStr.Length - 1);
                    }
                    else
                    {
                        this.EditMode = false;
                        this.UpdateString();
                    }
                }
                else
                {
                    return DTKeyPressResult.Unhandled;
                }
                return DTKeyPressResult.Handled;
            }
        }

        // AM/PM field
        class AMPMField : DTField
        {
            /// <summary>
            /// Set for a single 't'; only the first letter of the designator is shown.
            /// </summary>
            bool _firstChar;
            /// <summary>
            /// Pending hour in the range 0 to 23. This field only changes which half of the day the
            /// hour is in.
            /// </summary>
            int _hour;

            internal AMPMField(bool firstChar)
            {
                this._firstChar = firstChar;
                this.IsSelectable = true;
            }

            /// <summary>
            /// With an empty or null AM designator the field shows nothing and has zero length.
            /// </summary>
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                if (!this.Selected)
                {
                    this._hour = this.DTI.Hour;
                }

                DateTimeFormatInfo dfi = this.DTI.DTFormat;
                if (dfi.AMDesignator != null && dfi.AMDesignator.Length > 0)
                {
                    if (this._hour < 12)
                    {
                        sb.Append(this._firstChar ?
                            dfi.AMDesignator[0].ToString(CultureInfo.InvariantCulture) : dfi.AMDesignator);
                    }
                    else
                    {
                        sb.Append(this._firstChar ?
                            dfi.PMDesignator[0].ToString(CultureInfo.InvariantCulture) : dfi.PMDesignator);
                    }
                }

                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                this._hour = this.DTI.Hour;
            }

            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    this.DTI.Hour = this._hour;
                    base.Update(cancelEditMode);
                    this._hour = this.DTI.Hour;
                }
            }

            /// <summary>
            /// Toggles by 12 hours, so 9 becomes 21 and 21 becomes 9; Dec does the same.
            /// </summary>
            internal override void Inc()
            {
                this._hour += this._hour < 12 ? 12 : -12;
                this.EditMode = true;
                this.Update(true);
            }

            internal override void Dec()
            {
                this._hour += this._hour < 12 ? 12 : -12;
                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Compares the key with the first letter of each designator, ignoring case through the
            /// culture, and uses 'A' and 'P' when the culture has no AM designator. Choosing the
            /// half already shown still counts as an edit and moves on.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                TextInfo ti = this.DTI.TextInfo;
                char amSymbol = 'A', pmSymbol = 'P';
                if (this.DTI.DTFormat.AMDesignator != null && this.DTI.DTFormat.AMDesignator.Length > 0)
                {
                    amSymbol = this.DTI.DTFormat.AMDesignator[0];
                    pmSymbol = this.DTI.DTFormat.PMDesignator[0];
                }
                if (e.KeyChar == amSymbol || ti.ToUpper(e.KeyChar) == ti.ToUpper(amSymbol))
                {
                    if (this._hour >= 12)
                    {
                        this._hour -= 12;
                    }
                }
                else if (e.KeyChar == pmSymbol || ti.ToUpper(e.KeyChar) == ti.ToUpper(pmSymbol))
                {
                    if (this._hour < 12)
                    {
                        this._hour += 12;
                    }
                }
                else if (e.KeyChar == 8 && this.EditMode)
                {
                    this.EditMode = false;
                    this._hour = this.DTI.Hour;
                    return DTKeyPressResult.Handled;
                }
                else
                {
                    return DTKeyPressResult.Unhandled;
                }
                this.EditMode = true;
                return DTKeyPressResult.SkipToNext;
            }
        }

        // Base class for time zone fields
        abstract class DTZoneField : DTField
        {
            /// <summary>
            /// Zone counterpart of DTField.Update. It rebuilds the offset from sign, hours and
            /// minutes and decodes it again, keeping the old offset if building fails. Date
            /// components are not touched, and ZeroMode is cleared on every call.
            /// </summary>
            internal override void Update(bool cancelEditMode)
            {
                if (cancelEditMode)
                {
                    this.EditMode = false;
                }
                TimeSpan newOffset;
                try
                {
                    newOffset = this.DTI.EncodeGMTOffset();
                }
                catch (System.Exception)
                {
                    newOffset = this.DTI.GMTOffset;
                }
                this.DTI.DecodeGMTOffset(newOffset);
                this.ZeroMode = false;
            }
        }

        // Sign of time zone
        class TimeZoneSignField : DTZoneField
        {
            /// <summary>
            /// Pending sign; true shows '-'.
            /// </summary>
            bool _westernZone;

            internal TimeZoneSignField()
            {
                this.IsSelectable = true;
            }

            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;
                if (!this.Selected)
                {
                    this._westernZone = this.DTI.WesternZone;
                }
                sb.Append(this._westernZone ? '-' : '+');
                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                this._westernZone = this.DTI.WesternZone;
            }

            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    this.DTI.WesternZone = this._westernZone;
                    base.Update(cancelEditMode);
                    this._westernZone = this.DTI.WesternZone;
                }
            }

            /// <summary>
            /// Inc and Dec both flip the sign.
            /// </summary>
            internal override void Inc()
            {
                this._westernZone = !this._westernZone;
                this.EditMode = true;
                this.Update(true);
            }

            internal override void Dec()
            {
                this._westernZone = !this._westernZone;
                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Typing the opposite sign flips it, and typing the sign already shown changes
            /// nothing; both move on. Backspace abandons the edit, and any other key is unhandled.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar == '+' && this._westernZone || e.KeyChar == '-' && !this._westernZone)
                {
                    this._westernZone = !this._westernZone;
                    this.EditMode = true;
                }
                else if (e.KeyChar == 8 && this.EditMode)
                {
                    this.EditMode = false;
                    this._westernZone = this.DTI.WesternZone;
                    return DTKeyPressResult.Handled;
                }
                else if (e.KeyChar != '+' && e.KeyChar != '-')
                {
                    return DTKeyPressResult.Unhandled;
                }
                return DTKeyPressResult.SkipToNext;
            }
        }

        // Hours of time zone
        class TimeZoneHourField : DTZoneField
        {
            /// <summary>
            /// Pending offset hours, 0 to 23, as typed or stepped.
            /// </summary>
            int _zoneHours;
            bool _leadingZero;

            internal TimeZoneHourField(bool leadingZero)
            {
                this._leadingZero = leadingZero;
                this.IsSelectable = true;
            }

            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;

                if (!this.Selected)
                {
                    this._zoneHours = this.DTI.ZoneHours;
                }

                if (!this.EditMode && this._leadingZero && this._zoneHours < 10)
                {
                    sb.Append('0');
                }
                sb.Append(this._zoneHours);

                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                this._zoneHours = this.DTI.ZoneHours;
            }

            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    this.DTI.ZoneHours = this._zoneHours;
                    base.Update(cancelEditMode);
                    this._zoneHours = this.DTI.ZoneHours;
                }
            }

            internal override void Inc()
            {
                // When WrapDateTimeFields is true, the hours simply cycle from 0 to 23 with the
                // sign unchanged. In the other branches the whole signed offset moves up. For
                // example, -02 goes to -01 and then to +00, and +23 changes sign instead of going
                // higher.
                if (this.DTI.WrapDateTimeFields)
                {
                    if (this._zoneHours < 23)
                    {
                        this._zoneHours++;
                    }
                    else
                    {
                        this._zoneHours = 0;
                    }
                }
                else if (this.DTI.WesternZone)
                {
                    if (this._zoneHours > 0)
                    {
                        this._zoneHours--;
                        if (this._zoneHours == 0 && this.DTI.ZoneMinutes == 0)
                        {
                            this.DTI.WesternZone = false;
                        }
                    }
                    else
                    {
                        this.DTI.WesternZone = false;
                    }
                }
                else if (this._zoneHours < 23)
                {
                    this._zoneHours++;
                }
                else
                {
                    this.DTI.WesternZone = true;
                }
                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Without wrapping, steps the signed offset down. A western offset grows until 23 and
            /// then flips to eastern. An eastern offset shrinks to 0 and then turns western: with
            /// zero minutes it becomes -01 (+00:00 becomes -01:00), otherwise the hours stay 0
            /// (+00:30 becomes -00:30). With wrapping, only the hours cycle from 0 down to 23.
            /// </summary>
            internal override void Dec()
            {
                if (this.DTI.WrapDateTimeFields)
                {
                    if (this._zoneHours > 0)
                    {
                        this._zoneHours--;
                    }
                    else
                    {
                        this._zoneHours = 23;
                    }
                }
                else if (this.DTI.WesternZone)
                {
                    if (this._zoneHours < 23)
                    {
                        this._zoneHours++;
                    }
                    else
                    {
                        this.DTI.WesternZone = false;
                    }
                }
                else if (this._zoneHours > 0)
                {
                    this._zoneHours--;
                }
                else
                {
                    if (this.DTI.ZoneMinutes == 0)
                    {
                        this._zoneHours = 1;
                    }
                    this.DTI.WesternZone = true;
                }
                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Same digit rules as the 24-hour hour field, moving on for values above 2.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    int typedHours = e.KeyChar - '0';
                    int zoneHours = this._zoneHours * 10 + typedHours;
                    bool changed = this.ZeroMode;
                    if (this.EditMode && zoneHours <= 23)
                    {
                        this._zoneHours = zoneHours;
                    }
                    else
                    {
                        this._zoneHours = typedHours;
                        if (typedHours == 0)
                        {
                            changed = false;
                            this.ZeroMode = true;
                        }
                    }

                    this.EditMode = true;

                    if (changed || this._zoneHours > 2)
                    {
                        this.ZeroMode = false;
                        return DTKeyPressResult.SkipToNext;
                    }
                }
                else if (e.KeyChar == 8 && this.EditMode)
                {
                    this.ZeroMode = false;
                    if (this._zoneHours > 10)
                    {
                        this._zoneHours /= 10;
                    }
                    else
                    {
                        this.EditMode = false;
                        this._zoneHours = this.DTI.ZoneHours;
                    }
                }
                else
                {
                    return DTKeyPressResult.Unhandled;
                }
                return DTKeyPressResult.Handled;
            }
        }

        // Minutes of time zone
        class TimeZoneMinuteField : DTZoneField
        {
            /// <summary>
            /// Pending offset minutes, 0 to 59.
            /// </summary>
            int _zoneMinutes;

            internal TimeZoneMinuteField()
            {
                this.IsSelectable = true;
            }

            /// <summary>
            /// Outside edit mode the minutes show two digits whatever the format says.
            /// </summary>
            internal override void GetText(StringBuilder sb)
            {
                this.Start = sb.Length;

                if (!this.Selected)
                {
                    this._zoneMinutes = this.DTI.ZoneMinutes;
                }

                if (!this.EditMode && this._zoneMinutes < 10)
                {
                    sb.Append('0');
                }
                sb.Append(this._zoneMinutes);

                this.Length = sb.Length - this.Start;
            }

            internal override void Enter()
            {
                base.Enter();
                this._zoneMinutes = this.DTI.ZoneMinutes;
            }

            internal override void Update(bool cancelEditMode)
            {
                if (this.EditMode)
                {
                    this.DTI.ZoneMinutes = this._zoneMinutes;
                    base.Update(cancelEditMode);
                    this._zoneMinutes = this.DTI.ZoneMinutes;
                }
            }

            /// <summary>
            /// Without wrapping, steps the signed offset up by one minute, borrowing from or
            /// carrying into DTI.ZoneHours and flipping the sign at zero. For example, -01:00
            /// becomes -00:59, -00:01 becomes +00:00, and +23:59 flips to -23:59. With wrapping,
            /// only the minutes cycle.
            /// </summary>
            internal override void Inc()
            {
                if (this.DTI.WrapDateTimeFields)
                {
                    if (this._zoneMinutes < 59)
                    {
                        this._zoneMinutes++;
                    }
                    else
                    {
                        this._zoneMinutes = 0;
                    }
                }
                else if (this.DTI.WesternZone)
                {
                    if (this._zoneMinutes > 0)
                    {
                        this._zoneMinutes--;
                        if (this._zoneMinutes == 0 && this.DTI.ZoneHours == 0)
                        {
                            this.DTI.WesternZone = false;
                        }
                    }
                    else if (this.DTI.ZoneHours > 0)
                    {
                        this._zoneMinutes = 59;
                        this.DTI.ZoneHours--;
                    }
                    else
                    {
                        this.DTI.WesternZone = false;
                    }
                }
                else if (this._zoneMinutes < 59)
                {
                    this._zoneMinutes++;
                }
                else if (this.DTI.ZoneHours < 23)
                {
                    this._zoneMinutes = 0;
                    this.DTI.ZoneHours++;
                }
                else
                {
                    this.DTI.WesternZone = true;
                }

                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Counterpart of Inc: +01:00 becomes +00:59, and +00:00 becomes -00:01.
            /// </summary>
            internal override void Dec()
            {
                if (this.DTI.WrapDateTimeFields)
                {
                    if (this._zoneMinutes > 0)
                    {
                        this._zoneMinutes--;
                    }
                    else
                    {
                        this._zoneMinutes = 59;
                    }
                }
                else if (this.DTI.WesternZone)
                {
                    if (this._zoneMinutes < 59)
                    {
                        this._zoneMinutes++;
                    }
                    else if (this.DTI.ZoneHours < 23)
                    {
                        this._zoneMinutes = 0;
                        this.DTI.ZoneHours++;
                    }
                    else
                    {
                        this.DTI.WesternZone = false;
                    }
                }
                else if (this._zoneMinutes > 0)
                {
                    this._zoneMinutes--;
                }
                else if (this.DTI.ZoneHours > 0)
                {
                    this._zoneMinutes = 59;
                    this.DTI.ZoneHours--;
                }
                else
                {
                    this._zoneMinutes = 1;
                    this.DTI.WesternZone = true;
                }
                this.EditMode = true;
                this.Update(true);
            }

            /// <summary>
            /// Same digit rules as the minute field.
            /// </summary>
            internal override DTKeyPressResult OnKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    int typedMinutes = e.KeyChar - '0';
                    int newMinutes = this._zoneMinutes * 10 + typedMinutes;
                    bool changed = this.ZeroMode;
                    if (this.EditMode && newMinutes < 60)
                    {
                        this._zoneMinutes = newMinutes;
                    }
                    else
                    {
                        this._zoneMinutes = typedMinutes;
                        if (typedMinutes == 0)
                        {
                            changed = false;
                            this.ZeroMode = true;
                        }
                    }

                    this.EditMode = true;

                    if (changed || this._zoneMinutes > 5)
                    {
                        this.ZeroMode = false;
                        return DTKeyPressResult.SkipToNext;
                    }
                }
                else if (e.KeyChar == 8 && this.EditMode)
                {
                    this.ZeroMode = false;
                    if (this._zoneMinutes > 10)
                    {
                        this._zoneMinutes /= 10;
                    }
                    else
                    {
                        this.EditMode = false;
                        this._zoneMinutes = this.DTI.ZoneMinutes;
                    }
                }
                else
                {
                    return DTKeyPressResult.Unhandled;
                }
                return DTKeyPressResult.Handled;
            }
        }

        #region IDateTimeInput

        // Field helper
        DateTimeInfo _DTI;
        /// <summary>
        /// Raised while this helper writes text to the owner, so OnTextChanged and the Active
        /// setter can tell its own changes from outside ones.
        /// </summary>
        bool _internalTextChange;

        // Fields values
        int _index;
        /// <summary>
        /// Current field and, in _index, its position in _fields. _item is null when no field is
        /// selected.
        /// </summary>
        DTField _item;

        // Internal format
        KeyValuePair<FormatType, string>? _lastFormat;
        /// <summary>
        /// Fields in format order, including non-selectable ones. Only SetFormat rebuilds them, and
        /// it uses _lastFormat to skip re-parsing an unchanged format.
        /// </summary>
        IList<DTField> _fields;

        // Owner
        IDateEditor _owner;

        // Active Yes/No
        bool _active;

        // Min Short YearData
        int _minShortYear = 300;

        // Wrap The DateTimeFields
        bool _wrapDateTimeFields = true;

        // Auto Change Position
        public bool AutoChangePosition { get; set; } = true;

        // Loop Position
        public bool LoopPosition { get; set; } = true;

        // ctor
        public DateTimeInputHelper(IDateEditor owner)
        {
            this._owner = owner;
        }

        public bool IsFieldSelected
        {
            get
            {
                return this._item != null;
            }
        }

        internal DTField Item
        {
            get { return this._item; }
        }

        /// <summary>
        /// Turning the helper off drops the current field without committing it, unless the change
        /// happens during the helper's own text update.
        /// </summary>
        public bool Active
        {
            get { return this._active; }
            set
            {
                this._active = value;
                if (!this._active && this._item != null && !this._internalTextChange)
                {
                    this._item.Cancel();
                    this._item = null;
                }
            }
        }

        /// <summary>
        /// Clamped to the range 1 to 1000, so 0 becomes 1 and 5000 becomes 1000, and passed on to
        /// the current info object. Later formats also pick it up.
        /// </summary>
        int IDateTimeInput.MinShortYear
        {
            get { return _minShortYear; }
            set
            {
                _minShortYear = Math.Min(Math.Max(value, 1), 1000);
                if (this._DTI != null)
                {
                    this._DTI.MinShortYear = this._minShortYear;
                }
            }
        }

        /// <summary>
        /// Stored for future formats and pushed into the current info object.
        /// </summary>
        bool IDateTimeInput.WrapDateTimeFields
        {
            get { return _wrapDateTimeFields; }
            set
            {
                _wrapDateTimeFields = value;
                if (this._DTI != null)
                {
                    this._DTI.WrapDateTimeFields = value;
                }
            }
        }

        /// <summary>
        /// Reacts only to outside text changes while active. If the owner now holds non-empty text,
        /// the helper rebuilds its own text from the fields and returns false. In every other case,
        /// including its own updates and empty text, it returns true.
        /// </summary>
        bool IDateTimeInput.OnTextChanged()
        {
            if (this._active && !this._internalTextChange)
            {
                if (!string.IsNullOrEmpty(this._owner.Text))
                {
                    this.UpdateText();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Creates the fields from the owner's format on first use, then activates. A different
        /// value drops the current field's pending edit and loads the value with the owner's
        /// culture and calendar. It then either selects the first field and redraws or, when empty
        /// is true, clears the text with no field selected. The same value only reapplies the
        /// selection.
        /// </summary>
        void IDateTimeInput.SetData(DateTime value, bool empty)
        {
            if (this._DTI == null)
            {
                ((IDateTimeInput)this).SetFormat(this._owner.FormatType, this._owner.CustomFormat);
            }
            this._active = true;
            if (value != this._DTI.DateTime)
            {
                if (this._item != null)
                {
                    this._item.Cancel();
                }
                this._DTI.SetData(value, this._owner.GetCulture(), this._owner.GetCalendar());
                if (!empty)
                {
                    this.GoToFirstField(true);
                }
                else
                {
                    this._item = null;
                    this.InternalSetText("");
                }
            }
            else
            {
                this.UpdateSelection();
            }
        }

        /// <summary>
        /// Commits the selected field's pending value without ending its edit, then returns the
        /// value, converted from the shown zone when there is one.
        /// </summary>
        DateTime IDateTimeInput.GetData()
        {
            if (this._item != null)
            {
                this._item.Update(false);
            }
            return this._DTI.GetData();
        }

        /// <summary>
        /// Incriment the active segment by 1.
        /// </summary>
        public void Inc()
        {
            // With no field selected, only the redraw happens.
            if (this._item != null)
            {
                this._item.Inc();
            }
            this.UpdateText();
        }

        /// <summary>
        /// Decriment the active segment by 1.
        /// </summary>
        public void Dec()
        {
            // With no field selected, only the redraw happens.
            if (this._item != null)
            {
                this._item.Dec();
            }
            this.UpdateText();
        }

        /// <summary>
        /// Clear, Cut and Copy do no work here; each only reports whether the helper is active.
        /// </summary>
        bool IDateTimeInput.Clear()
        {
            if (this.Active)
            {
                return true;
            }
            return false;
        }

        bool IDateTimeInput.Cut()
        {
            if (this.Active)
            {
                return true;
            }
            return false;
        }

        bool IDateTimeInput.Copy()
        {
            if (this.Active)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignores keys while inactive, with Alt or Ctrl, and with Shift except for Tab and Home.
        /// Left and Right move between fields and wrap at the ends; Up and Down step the field; the
        /// page keys are swallowed.
        /// </summary>
        void IDateTimeInput.OnKeyDown(KeyEventArgs e)
        {
            if (!this._active || (e.Modifiers & (Keys.Alt | Keys.Control)) != Keys.None)
            {
                return;
            }

            if ((e.Modifiers & Keys.Shift) == Keys.Shift
                && e.KeyCode != Keys.Tab && e.KeyCode != Keys.Home)
            {
                return;
            }

            switch (e.KeyCode)
            {
                case Keys.Left:
                    this.GoToPrevField(true);
                    this.UpdateText();
                    e.Handled = true;
                    break;
                case Keys.Right:
                    this.GoToNextField(true);
                    this.UpdateText();
                    e.Handled = true;
                    break;
                case Keys.Tab:
                    this.TabNext((e.Modifiers & Keys.Shift) == Keys.None);
                    e.Handled = true;
                    break;
                case Keys.Delete:
                    // Delete with the whole text selected commits the field, clears the text and
                    // deselects. Otherwise it only drops the pending edit in the current field,
                    // leaving the value unchanged.
                    string text = this._owner.Text;
                    if (text != null && text.Length == this._owner.SelectionLength)
                    {
                        if (this._item != null)
                        {
                            this._item.Leave();
                        }
                        this._item = null;
                        this.InternalSetText("");
                    }
                    else if (this._item != null)
                    {
                        this._item.Cancel();
                    }
                    e.Handled = true;
                    break;
                case Keys.Up:
                    this.Inc();
                    e.Handled = true;
                    break;
                case Keys.Down:
                    this.Dec();
                    e.Handled = true;
                    break;
                case Keys.Home:
                    // Home commits the current field and selects the first one. With Shift, the
                    // selection then stretches from the start to the end of the field that was
                    // current.
                    int selEnd = -1;
                    if (this._item != null)
                    {
                        selEnd = this._item.Start + this._item.Length;
                        this._item.Leave();
                    }
                    this.GoToFirstField(true);
                    if (e.Modifiers == Keys.Shift && selEnd != -1)
                    {
                        this._owner.Select(0, selEnd);
                    }
                    e.Handled = true;
                    break;
                case Keys.End:
                    if (this._item != null)
                    {
                        this._item.Leave();
                    }
                    this.GoToLastField(true);
                    e.Handled = true;
                    break;
                case Keys.PageUp:
                case Keys.PageDown:
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Selects the first field if none is current, then passes the key to it. SkipToNext moves
        /// on when AutoChangePosition is set, looping to the first field if LoopPosition is set.
        /// When no move is possible, the current field is entered again, because the attempt has
        /// already left it. An unhandled key that starts the next field, such as a typed date
        /// separator, moves past that field to the next selectable one. While active, the key is
        /// marked handled so the owner never inserts it itself.
        /// </summary>
        void IDateTimeInput.OnKeyPress(KeyPressEventArgs e)
        {
            if (!this._active)
            {
                return;
            }

            if (this._item == null)
            {
                this.GoToFirstField(false);
            }

            if (this._item != null)
            {
                DTKeyPressResult kpr = this._item.OnKeyPress(e);
                if (kpr == DTKeyPressResult.SkipToNext && this.AutoChangePosition)
                {
                    if (!this.GoToNextField(this.LoopPosition))
                    {
                        this._item?.Enter();
                    }
                }
                else if (kpr == DTKeyPressResult.Unhandled && this._index + 1 < this._fields.Count &&
                    this._fields[this._index + 1].StartsWith(e.KeyChar) && !GoToNextField(false))
                {
                    this._item?.Enter();
                }
            }

            this.UpdateText();
            e.Handled = true;
        }

        /// <summary>
        /// Marks the helper inactive and re-parses only when the format type differs, or when the
        /// custom text differs for Custom. Re-parsing creates new fields and a new info object with
        /// no value loaded, so SetData must follow before the text is built.
        /// </summary>
        void IDateTimeInput.SetFormat(FormatType formatType, string customFormat)
        {
            this._active = false;
            if (!this._lastFormat.HasValue || this._lastFormat.Value.Key != formatType ||
                (formatType == FormatType.Custom && this._lastFormat.Value.Value != customFormat))
            {
                this._lastFormat = new KeyValuePair<FormatType, string>(formatType, customFormat);

                customFormat = this.FormatTypeToCustomFormat(formatType, customFormat);
                var fieldsAndInfo = this.ParseFormat(customFormat);
                this._fields = fieldsAndInfo.Item1;
                this._DTI = fieldsAndInfo.Item2;
                this._item = null;
            }
        }
        #endregion

        #region IDateTimeInput - divide

        /// <summary>
        /// Update the edit area string.
        /// </summary>
        public void UpdateText()
        {
            // Each field writes its text in order and records its span, so selection positions are
            // valid only after this runs. The owner's text is then replaced and the current field
            // selected.
            StringBuilder text = new StringBuilder(60);
            for (int i = 0; i < this._fields.Count; i++)
            {
                this._fields[i].GetText(text);
            }
            this.InternalSetText(text.ToString());
            this.UpdateSelection();
        }

        /// <summary>
        /// Shift focus to the field of destination.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="updateText"></param>
        /// <returns></returns>
        public bool GoToField(DateTimeField field, bool updateText)
        {
            // Maps a public field kind to its field class. Kinds without a case here, and formats
            // without such a field, give false.
            switch (field)
            {
                case DateTimeField.DayOfMonth:
                    return this.GoToFieldType(typeof(DayOfMonthField), updateText);
                case DateTimeField.Month:
                    return this.GoToFieldType(typeof(MonthField), updateText);
                case DateTimeField.Year:
                    return this.GoToFieldType(typeof(YearField), updateText);
                case DateTimeField.Era:
                    return this.GoToFieldType(typeof(EraField), updateText);
                case DateTimeField.AMPM:
                    return this.GoToFieldType(typeof(AMPMField), updateText);
                case DateTimeField.Hour:
                    return this.GoToFieldType(typeof(HourField), updateText);
                case DateTimeField.Minute:
                    return this.GoToFieldType(typeof(MinuteField), updateText);
                case DateTimeField.Second:
                    return this.GoToFieldType(typeof(SecondField), updateText);
            }
            return false;
        }

        /// <summary>
        /// Shift focus to first field.
        /// </summary>
        /// <param name="updateText"></param>
        public void GoToFirstField(bool updateText)
        {
            // Commits the current field, then selects the first selectable field, if there is one.
            var item = this._item;
            if (item != null)
            {
                item.Leave();
            }
            this._item = null;


            int loop0cnt = this._fields.Count;
            for (int i = 0; i < loop0cnt; i++)
            {
                if (this.SelectField(i))
                {
                    break;
                }
            }
            if (updateText)
            {
                this.UpdateText();
            }
        }

        /// <summary>
        /// Shift focus to last field.
        /// </summary>
        /// <param name="updateText"></param>
        public void GoToLastField(bool updateText)
        {
            // Same as GoToFirstField, searching from the end.
            if (this._item != null)
            {
                this._item.Leave();
            }
            this._item = null;

            int loop0cnt = this._fields.Count;
            for (int i = loop0cnt - 1; i >= 0; i--)
            {
                if (this.SelectField(i))
                {
                    break;
                }
            }
            if (updateText)
            {
                this.UpdateText();
            }
        }

        bool IDateTimeInput.CanGoLeft()
        {
            // Left is possible when the whole text is selected and there is more than one field,
            // or when the current index is above 0.
            if (this._owner.SelectionLength == this._owner.Text.Length && this._fields?.Count > 1)
            {
                return true;
            }
            return this._index > 0;
        }

        bool IDateTimeInput.CanGoRight()
        {
            // Counts every following field, selectable or not.
            return this._index + 1 < this._fields.Count;
        }

        /// <summary>
        /// Maps a caret position to a field by summing the lengths from the last UpdateText; the
        /// first selectable field whose end is at or after selStart becomes current. For
        /// "12/05/2024", built as 2, 1, 2, 1 and 4 characters, the ends are 2, 3, 5, 6 and 10, so
        /// position 4 selects the third field. Clicking the current field again keeps its pending
        /// input.
        /// </summary>
        void IDateTimeInput.AdjustSelection(int selStart)
        {
            int end = 0;
            int loop0cnt = this._fields.Count;
            for (int i = 0; i < loop0cnt; i++)
            {
                DTField field = this._fields[i];
                end += field.Length;

                if (selStart <= end && field.IsSelectable)
                {
                    if (this._item != null)
                    {
                        if (this._item.Equals(field))
                        {
                            break;
                        }
                        else
                        {
                            this._item.Leave();
                        }
                    }
                    this._item = field;
                    this._index = i;
                    this._item.Enter();
                    break;
                }
            }
            this.UpdateText();
        }
        #endregion

        #region IDateTimeInput - helper functions
        /// Format Type To Custom Format
        private string FormatTypeToCustomFormat(FormatType formatType, string defaultFormat)
        {
            // Turns a preset into a pattern from the owner's culture. A few presets use fixed
            // patterns, and unknown presets and an empty custom format fall back to short date
            // plus long time.
            DateTimeFormatInfo dfi = this._owner.GetCulture().DateTimeFormat;
            switch (formatType)
            {
                case FormatType.DateTime:
                case FormatType.ShortDateTime:
                    return dfi.ShortDatePattern + " " + dfi.ShortTimePattern;
                case FormatType.Custom:
                    return string.IsNullOrEmpty(defaultFormat) ?
                        dfi.ShortDatePattern + " " + dfi.LongTimePattern :
                        CustomFormatToPattern(defaultFormat, dfi);
                case FormatType.LongDate:
                    return dfi.LongDatePattern;
                case FormatType.LongDateLong:
                    return "dd-MMM-yy";
                case FormatType.ShortDate:
                    return dfi.ShortDatePattern;
                case FormatType.LongTime:
                    return dfi.LongTimePattern;
                case FormatType.LongTimeLong:
                    return "hh:mm tt";
                case FormatType.ShortTime:
                    return dfi.ShortTimePattern;
                case FormatType.LongDateTime:
                    return dfi.LongDatePattern + " " + dfi.ShortTimePattern;
                case FormatType.LongDateTimeLong:
                    return dfi.FullDateTimePattern;
                case FormatType.MonthDayShort:
                    return dfi.MonthDayPattern;
                case FormatType.ShortDayRFC1123:
                    return dfi.RFC1123Pattern;
                case FormatType.DateSortable:
                    return dfi.SortableDateTimePattern;
                case FormatType.UniversalSortableDateTime1:
                    return dfi.UniversalSortableDateTimePattern;
                case FormatType.UniversalSortableDateTime2:
                    return dfi.UniversalSortableDateTimePattern;
                case FormatType.YearMonthDateTime:
                    return dfi.YearMonthPattern;
            }
            return dfi.ShortDatePattern + " " + dfi.LongTimePattern;
        }

        /// Custom Format To Pattern
        private string CustomFormatToPattern(string customFormat, DateTimeFormatInfo dfi)
        {
            // A one-character custom format is read as a standard .NET format specifier and
            // expanded through the culture. Any other format is used as a pattern, and unknown
            // single characters are kept as they are.
            if (customFormat.Length != 1)
            {
                return customFormat;
            }

            switch (customFormat[0])
            {
                case 'd':
                    return dfi.ShortDatePattern;
                case 'D':
                    return dfi.LongDatePattern;
                case 'f':
                    return dfi.LongDatePattern + " " + dfi.ShortTimePattern;
                case 'F':
                    return dfi.FullDateTimePattern;
                case 'g':
                    return dfi.ShortDatePattern + " " + dfi.ShortTimePattern;
                case 'G':
                    return dfi.ShortDatePattern + " " + dfi.LongTimePattern;
                case 'm':
                case 'M':
                    return dfi.MonthDayPattern;
                case 'r':
                case 'R':
                    return dfi.RFC1123Pattern;
                case 's':
                    return dfi.SortableDateTimePattern;
                case 't':
                    return dfi.ShortTimePattern;
                case 'T':
                    return dfi.LongTimePattern;
                case 'u':
                    return dfi.UniversalSortableDateTimePattern;
                case 'U':
                    return dfi.UniversalSortableDateTimePattern;
                case 'y':
                case 'Y':
                    return dfi.YearMonthPattern;
            }
            return customFormat;
        }

        /// Format Parsing To Dt Field And Info
        private (IList<DTField>, DateTimeInfo) ParseFormat(string customFormat)
        {
            // Splits a pattern into fields from left to right, treating each run of equal
            // characters as one token. For example, "dd.MM.yyyy" gives a padded day, the constant
            // ".", a padded numeric month, "." and a four-digit year, with Day, Month and Year
            // flagged and DayBeforeMonth set. One new info object is shared by all fields, and the
            // caller stores both.
            StringBuilder format = new StringBuilder(customFormat);
            StringBuilder str = new StringBuilder(30);
            List<DTField> fields = new List<DTField>();
            DateTimeInfo DTI = new DateTimeInfo(this._minShortYear, this._wrapDateTimeFields)
            { ZonePresent = false, DayBeforeMonth = false, AllowLoop = true };
            int len;
            int rep;
            InputField inputFlag = InputField.None;
            while (format.Length > 0)
            {
                DTField field;

                // Check for '%' specifier
                if (format[0] == '%' && format.Length > 1)
                {
                    // A '%' before a recognised letter is dropped, so "%d" is read as a lone 'd'
                    // field rather than as a standard format.
                    char c = format[1];
                    if (
                        c == 'd' || c == 'D' || c == 't' || c == 'T' ||
                        c == 'f' || c == 'F' || c == 'g' || c == 'G' ||
                        c == 'h' || c == 'H' || c == 'm' || c == 'M' ||
                        c == 'r' || c == 'R' || c == 's' || c == 'u' ||
                        c == 'U' || c == 'y' || c == 'Y' || c == 'z' || c == 'E'
                        )
                    {
                        format.Remove(0, 1);
                    }
                }

                // Check for repeat if a char
                len = format.Length;
                if (len == 0)
                {
                    break;
                }

                // rep counts the run of the same character; "MMMM" gives 4.
                rep = 1;
                char ch = format[0];
                for (; rep < len && format[rep] == ch; rep++)
                {
                }

                switch (ch)
                {
                    // 'd' and 'dd' are day numbers. 'ddd' shows an abbreviated weekday and 'dddd'
                    // or more a full one; only the day numbers are flagged for carries.
                    case 'd':
                        // Standard day
                        if (rep < 3)
                        {
                            field = new DayOfMonthField(rep == 2);
                            inputFlag |= InputField.Day;
                        }
                        else
                        {
                            field = new DayOfWeekField(rep < 4);
                        }
                        break;

                    case 'f':
                        // Fraction.Sec
                        field = new FractionField(Math.Min(rep, 7));
                        inputFlag |= InputField.Fraction;
                        break;

                    case 'g':
                        // Era
                        bool engAbbr = rep < len && format[rep] == '.';
                        field = new EraField(_owner.GetCalendar() is JapaneseCalendarEx, rep > 1, engAbbr);
                        if (engAbbr)
                        {
                            rep++;
                        }
                        inputFlag |= InputField.Era;
                        break;
                    case 'E':
                        // Year with first-year symbol
                        field = new YearField(true, false, true);
                        inputFlag |= InputField.Year;
                        break;

                    case 'h':
                        // Standard hour i.e 12 hr
                        field = new HourField(false, rep > 1);
                        inputFlag |= InputField.Hour;
                        break;

                    case 'H':
                        // Standard hour i.e. 24 hr
                        field = new HourField(true, rep > 1);
                        inputFlag |= InputField.Hour;
                        break;

                    case 'm':
                        // Standard minute
                        field = new MinuteField(rep > 1);
                        inputFlag |= InputField.Minute;
                        break;

                    case 'M':
                        // Month
                        field = new MonthField(rep < 3, rep == 2, rep == 3);
                        if ((inputFlag & InputField.Day) == InputField.Day)
                        {
                            DTI.DayBeforeMonth = true;
                        }
                        inputFlag |= InputField.Month;
                        break;

                    case 's':
                        // Standard second
                        field = new SecondField(rep > 1);
                        inputFlag |= InputField.Second;
                        break;

                    case 't':
                        // AM/PM
                        field = new AMPMField(rep == 1);
                        break;

                    case 'y':
                        // Year
                        field = new YearField(rep > 3, rep == 2 || rep == 3);
                        inputFlag |= InputField.Year;
                        break;

                    case 'z':
                        // Time zone
                        field = new TimeZoneSignField();
                        field.DTI = DTI;
                        fields.Add(field);
                        field = new TimeZoneHourField(rep > 1);
                        if (rep > 2)
                        {
                            field.DTI = DTI;
                            fields.Add(field);
                            fields.Add(new ConstantField(":"));
                            field = new TimeZoneMinuteField();
                        }
                        DTI.ZonePresent = true;
                        break;

                    case ':':
                        // Time separator
                        field = new TimeSeparatorField();
                        break;

                    case '/':
                        // Date separator
                        field = new DateSeparatorField();
                        break;

                    default:
                        // Constant
                        str.Length = 0;
                        // A constant runs until the next specifier character. A backslash takes
                        // the next character literally, and text in double or single quotes is
                        // copied without the quotes; rep is then recounted as the characters
                        // consumed. For example, "'at' h" gives the constant "at " followed by an
                        // hour field.
                        rep = 0;

                        // build constant string

                        while (rep < len)
                        {
                            char c = format[rep];
                            // The rep > 0 test makes sure the first character is consumed. That
                            // way a '%' that was not stripped, as in "%x", becomes text instead of
                            // leaving the loop with nothing removed.
                            if (rep > 0 && (c == 'd'
                                || c == 'f'
                                || c == 'h'
                                || c == 'H'
                                || c == 'm'
                                || c == 'M'
                                || c == 's'
                                || c == 't'
                                || c == 'y'
                                || c == 'z'
                                || c == 'g'
                                || c == ':'
                                || c == '/'
                                || c == '%'
                                || c == 'E'))
                            {
                                break;
                            }

                            rep++;
                            if (c == '\\' && rep < len)
                            {
                                str.Append(format[rep++]);
                            }
                            else if (c == '"')
                            {
                                while (rep < len && format[rep] != '"')
                                {
                                    str.Append(format[rep++]);
                                }
                                if (rep < len)
                                    rep++;
                            }
                            else if (c == '\'')
                            {
                                while (rep < len && format[rep] != '\'')
                                {
                                    str.Append(format[rep++]);
                                }
                                if (rep < len)
                                    rep++;
                            }
                            else
                            {
                                str.Append(c);
                            }
                        }
                        field = new ConstantField(str.ToString());
                        break;
                }
                // Each field shares DTI, and removing rep characters moves on to the next token.
                field.DTI = DTI;
                fields.Add(field);
                format.Remove(0, rep);
            }
            // Set only after every token is read, because month parsing checks the Day flag
            // gathered so far.
            DTI.FieldsFlag = inputFlag;
            return (fields, DTI);
        }

        /// Internal Set Text
        private void InternalSetText(string s)
        {
            // Restores the previous flag instead of clearing it, so nested calls keep it raised
            // until the outermost one ends. The finally block lowers it even if the owner throws.
            bool oldInternalTextChange = this._internalTextChange;
            this._internalTextChange = true;
            try
            {
                this._owner.SetText(s);
            }
            finally
            {
                this._internalTextChange = oldInternalTextChange;
            }
        }

        /// Go To Field Type
        private bool GoToFieldType(Type type, bool updateText)
        {
            // Walks forward from the first selectable field without looping, comparing exact
            // types, and each step commits the field it leaves. When the type is missing, the old
            // field reference is put back; a found field is redrawn only on request.
            if (!this.Active)
            {
                return false;
            }
            DTField oldItem = this._item;
            bool found = false;
            this.GoToFirstField(false);

            int loop0cnt = this._fields.Count;
            for (int i = 0; i < loop0cnt; i++)
            {
                if (this._item.GetType() == type)
                {
                    found = true;
                    break;
                }
                else if (!this.GoToNextField(false))
                {
                    break;
                }
            }

            if (!found)
            {
                this._item = oldItem;
            }
            else if (updateText)
            {
                this.UpdateText();
            }
            return found;
        }

        /// Go To Next Field
        private bool GoToNextField(bool rounding)
        {
            // Commits the current field and selects the next selectable one after _index. With
            // none left, rounding selects the first field and returns true; without rounding it
            // returns false while _item still refers to the field just left. With no current
            // field, only rounding selects anything.
            if (this._item != null)
            {
                this._item.Leave();

                int loop0cnt = this._fields.Count;
                for (int i = this._index + 1; i < loop0cnt; i++)
                {
                    if (this.SelectField(i))
                    {
                        return true;
                    }
                }
            }

            if (!rounding)
            {
                return false;
            }

            this.GoToFirstField(false);
            return true;
        }

        /// Go To Prev Field
        private bool GoToPrevField(bool rounding)
        {
            // Backward counterpart of GoToNextField, rounding to the last selectable field.
            if (this._item != null)
            {
                this._item.Leave();

                for (int i = this._index - 1; i >= 0; i--)
                {
                    if (this.SelectField(i))
                    {
                        return true;
                    }
                }
            }

            if (!rounding)
            {
                return false;
            }

            this.GoToLastField(false);
            return true;
        }

        /// Select Field
        private bool SelectField(int index)
        {
            // Non-selectable fields return false and leave the current field unchanged.
            DTField field = this._fields[index];

            if (field.IsSelectable)
            {
                this._index = index;
                this._item = field;
                this._item.Enter();

                return true;
            }

            return false;
        }

        /// Tab Next
        private void TabNext(bool forward)
        {
            // With empty text, focus passes straight to the next control. Otherwise Tab moves
            // field by field, and past the last field (or the first, with Shift) it deselects,
            // redraws and passes focus on.
            if (!string.IsNullOrEmpty(this._owner.Text))
            {
                if (forward ? !this.GoToNextField(false) : !this.GoToPrevField(false))
                {
                    this._item = null;
                    this.UpdateText();
                    this._owner.TabToNextControl(forward, true);
                }
                else
                {
                    this.UpdateText();
                }
            }
            else
            {
                this._owner.TabToNextControl(forward, true);
            }
        }

        /// Update Selection
        private void UpdateSelection()
        {
            // Selects the current field's span, or puts the caret at the start with nothing
            // selected.
            if (this._item != null)
            {
                this._owner.Select(this._item.Start, this._item.Length);
            }
            else
            {
                this._owner.Select(0, 0);
            }
        }

        /// Get the current culture of the format.
        internal CultureInfo Culture
        {
            // Null until a format has been parsed.
            get { return this._DTI?.CultureInfo; }
        }

        /// Get the current calender of the format.
        internal System.Globalization.Calendar Calendar
        {
            // Calendar used for the components. It may be the owner's calendar rather than the
            // culture's.
            get { return this._DTI?.Calendar; }
        }

        /// Get the calender of the format compatibled to current format.
        internal System.Globalization.Calendar FormatCalendar
        {
            // The culture's own calendar, which can differ from Calendar.
            get { return this._DTI?.DTFormat.Calendar; }
        }
        #endregion
    }
}

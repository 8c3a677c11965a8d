/*
 * A Blazor date-range picker whose value is a DateRange with nullable Start and End dates. It has
 * a text box header and a C1Calendar dropdown. Typed text is parsed on every keystroke by
 * DateRange.ReadFromString, and the calendar selection is updated from the result. A calendar pick
 * goes through SubmitChange to DateRange.SetSequence, which fills Start, then End, and starts over
 * once both are set. Each DateRange keeps a reference to its picker, which it uses to clamp dates,
 * read the separator and format, parse text and call NotifyChange. NotifyChange sends a copy of
 * the range to handlers, and SwapIfNeeded keeps Start no later than End.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using C1.Blazor;
using C1.Blazor.Core;
using C1.Blazor.Calendar;
using C1.Blazor.DateTimeEditors.EventArgs;
using C1.Blazor.DateTimeEditors.Views;

namespace C1.Blazor.DateTimeEditors
{
    /// <summary>
    /// Represents a control that allows user to select a range of date by calendar view.
    /// </summary>
    public class C1DateRangePicker : C1DateTimeBase<DateRange>
    {
        /// <summary>
        /// Set on every keystroke and cleared when typing finishes; while it is set, the header
        /// shows the raw typed text.
        /// </summary>
        private bool _isTyping;

        /// <summary>
        /// Gets or sets the value of the date range editor.
        /// </summary>
        [Parameter]
        public sealed override DateRange Value
        {
            get => (DateRange)GetValue(ValueProperty);
            set
            {
                // A DateRange made with the public constructor has no picker, so this picker is
                // attached before Restrict and later parsing use it.
                if (!value.HasPicker())
                {
                    value.SetPicker(this);
                }
                // Both ends are clamped before the range is stored.
                value.Restrict();
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Fallback pattern used when the stored format is blank or HasValidFormat is false.
        /// </summary>
        internal readonly string DefaultDateFormat = "d";

        /// <summary>
        /// Gets or sets the format string that defines the format of date value to be displayed.
        /// </summary>
        /// <remarks>
        /// The format string cannot be empty or white-space string. Otherwise, the default value is used.
        /// </remarks>
        [Parameter]
        public override string? Format
        {
            // A null, empty or white-space stored format gives DefaultDateFormat.
            get
            {
                var f = (string?)GetValue(FormatProperty);
                if (string.IsNullOrWhiteSpace(f))
                {
                    return DefaultDateFormat;
                }
                return f;
            }
            set
            {
                SetValue(FormatProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the separator that separates start-date and end-date of range.
        /// </summary>
        [Parameter]
        public string? Separator
        {
            // The stored separator is trimmed and padded with one space on each side, and an empty
            // one gives " - ". For example, "to" becomes " to " and " / " becomes " / ". A
            // white-space-only value trims to empty and gives two spaces.
            get
            {
                var sep = (string?)GetValue(SeparatorProperty);
                if (string.IsNullOrEmpty(sep))
                {
                    return " - ";
                }
                return $" {sep.Trim()} ";
            }
            set
            {
                SetValue(SeparatorProperty, value);
            }
        }
        /// <summary>
        /// Registered with "-" as its default, so by default Separator returns " - ".
        /// </summary>
        private static readonly DependencyProperty SeparatorProperty = DependencyPropertyEx.Register<C1DateRangePicker, string>(nameof(Separator), "-", null, HandlePropertyChanged<string>, false);

        /// <summary>
        /// Initializes a new instance of the date range editor.
        /// </summary>
        public C1DateRangePicker()
        {
            // Starts with an empty range bound to this picker; it goes through the Value setter,
            // so Restrict runs on the null ends.
            Value = new DateRange(this);
        }

        #region Layout
        /// <summary>
        /// The dropdown toggle is ignored while disabled or read-only, as in the single-date
        /// picker.
        /// </summary>
        internal override void OnButtonCheckedChanged()
        {
            if (!IsEnabled)
            {
                return;
            }

            if (IsReadOnly)
            {
                return;
            }

            base.OnButtonCheckedChanged();
        }


        /// <summary>
        /// Builds a style from the Style parameter and merges in the disabled background when the
        /// control is disabled.
        /// </summary>
        internal override C1Style GetStyle()
        {
            var style = new C1Style(Style);
            if (!IsEnabled)
            {
                style.Merge(new C1Style() { BackgroundColor = Core.ThemeEx.ApplicationTheme.DisabledBackgroundBrush });
            }
            return style;
        }

        internal override RenderFragment GetHeaderFragment()
        {
            return builder =>
            {
                var displayValue = GetDisplayValue();
                builder.OpenComponent<DateTimeTextBox>(0);
                C1Style style = new C1Style() { BorderWidth = 0, ["outline"] = "none" };
                if (!IsEnabled)
                {
                    style.Merge(new C1Style() { BackgroundColor = Core.ThemeEx.ApplicationTheme.DisabledBackgroundBrush });
                }
                builder.AddAttribute(2, "Style", style);
                builder.AddAttribute(3, "Text", displayValue);
                // Unlike the single-date picker, text is parsed on each keystroke, so Value and
                // the calendar follow partial input. Each keystroke that parses successfully
                // raises the change events.
                builder.AddAttribute(4, "TextChanged", EventCallback.Factory.Create<string>(this, value =>
                {
                    _isTyping = true;
                    _typingValue = value;
                    ProcessInput(value);
                }));
                // Finishing only leaves typing mode; nothing is parsed again and nothing is rolled
                // back, so the header then shows Value.ToString().
                builder.AddAttribute(5, "FinishedTextChange", EventCallback.Factory.Create<string>(this, value =>
                {
                    _isTyping = false;
                }));
                builder.AddAttribute(6, "StopOnClickPropagation", false);
                builder.AddAttribute(9, "Placeholder", Placeholder);

                builder.AddAttribute(10, "IsEnabled", IsEnabled);
                builder.AddAttribute(11, "IsReadonly", IsReadOnly);

                // Captures the text box in the shared C1TextBox reference.
                builder.AddComponentReferenceCapture(14, (obj) =>
                {
                    if (obj is DateTimeTextBox dtTextBox)
                    {
                        C1TextBox = dtTextBox;
                    }
                });
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// Processes the value typed in the input area.
        /// </summary>
        /// <param name="value"></param>
        protected void ProcessInput(string? value)
        {
            // Clear input
            if (string.IsNullOrEmpty(value))
            {
                // CleanValue raises a change notification, and the calendar selection is cleared
                // as well.
                Value.CleanValue();
                C1Calendar?.Select(null);
            }
            else
            {
                // A false result leaves the calendar untouched. Text that parses but yields no
                // dates also leaves the calendar selection as it was.
                if (Value.ReadFromString(value))
                {
                    var dates = Value.Dates;
                    if (dates.Any())
                    {
                        C1Calendar?.SetSelectedDates(dates);
                    }
                }
            }
        }

        /// <summary>
        /// After typing ends, the display comes from DateRange.ToString, which uses the current
        /// format and separator.
        /// </summary>
        private string GetDisplayValue()
        {
            if (_isTyping)
            {
                return _typingValue;
            }
            return Value.ToString();
        }

        /// <summary>
        /// The calendar is built only while the dropdown is open, so it is created again each time
        /// the dropdown opens.
        /// </summary>
        internal override RenderFragment GetContentFragment()
        {
            return builder =>
            {
                if (IsDropDownOpen)
                {
                    builder.OpenComponent<C1Calendar>(1);
                    // The first pick sets Start and keeps the dropdown open. The second pick sets
                    // End, swapping the two if needed, and closes the dropdown. A third pick
                    // starts a new range.
                    builder.AddAttribute<DateTime>(2, "SelectedDateChanged", EventCallback.Factory.Create<DateTime>(this, value =>
                    {
                        if (C1Calendar != null)
                        {
                            SubmitChange(value);
                        }

                        if (Value.HasValue)
                        {
                            IsDropDownOpen = false;
                        }
                    }));
                    // The full selection is passed only when both ends are set.
                    if (Value.HasValue && Value.Dates.Any())
                    {
                        builder.AddAttribute(4, "SelectedDates", Value.Dates);
                    }
                    // The calendar's single selected date is End when set, otherwise Start.
                    if (Value.End != null)
                    {
                        builder.AddAttribute(4, "SelectedDate", Value.End);
                    }
                    else if (Value.Start != null)
                    {
                        builder.AddAttribute(4, "SelectedDate", Value.Start);
                    }
                    builder.AddAttribute(5, "NextIconTemplate", NextIconTemplate);
                    builder.AddAttribute(6, "PrevIconTemplate", PrevIconTemplate);
                    builder.AddAttribute(7, "TodayIconTemplate", TodayIconTemplate);
                    builder.AddAttribute(8, "ExpandViewIconTemplate", ExpandViewIconTemplate);
                    builder.AddAttribute(9, "CollapseViewIconTemplate", CollapseViewIconTemplate);
                    builder.AddAttribute(10, "HeaderStyle", HeaderStyle);
                    builder.AddAttribute(11, "DayOfWeekStyle", DayOfWeekStyle);
                    builder.AddAttribute(12, "DayStyle", DayStyle);
                    builder.AddAttribute(13, "SelectedDateStyle", SelectedDateStyle);
                    builder.AddAttribute(14, "TodayStyle", TodayStyle);
                    builder.AddAttribute(15, "AdjacentDayStyle", AdjacentDayStyle);
                    builder.AddAttribute(16, "MonthCount", MonthCount);
                    builder.AddAttribute(17, "Style", CalendarStyle);

                    builder.AddAttribute(18, "MaxDate", MaxDate);
                    builder.AddAttribute(19, "MinDate", MinDate);
                    builder.AddAttribute(20, "ShowAdjacentDay", ShowAdjacentDay);

                    builder.AddAttribute(21, "IsFullScreen", IsFullScreen);
                    builder.AddAttribute(22, "Orientation", CalendarOrientation);
                    builder.AddAttribute(23, "DayOfWeekFormat", DayOfWeekFormat);
                    builder.AddAttribute(24, "HeaderMonthFormat", HeaderMonthFormat);

                    // Captures the calendar and recomputes the popup width whenever its view mode
                    // changes.
                    builder.AddComponentReferenceCapture(20, (obj) =>
                    {
                        if (obj is C1Calendar calendar)
                        {
                            this.C1Calendar = calendar;
                            C1Calendar.ViewModeChangedHandler = (object? sender, ViewModeChangedEventArgs args) =>
                            {
                                FixSize();
                            };
                        }
                    });
                    builder.CloseComponent();
                }
            };
        }

        /// <summary>
        /// Changes the popup width after rendering to guarantee correct calculation of popup width.
        /// </summary>
        /// <param name="firstRender"></param>
        protected override void OnAfterRender(bool firstRender)
        {
            // While the dropdown is open, the popup width is recomputed after every render.
            if (IsDropDownOpen && C1Calendar != null)
            {
                FixSize();
            }
            base.OnAfterRender(firstRender);
        }

        /// <summary>
        /// As in the single-date picker, the margins are added only when no explicit width is set:
        /// 280 plus the margins, otherwise the explicit width alone.
        /// </summary>
        private void FixSize()
        {
            double calendarMargin = (C1Calendar?.Style?.Margin?.Left ?? 0) + (C1Calendar?.Style?.Margin?.Right ?? 0);
            double calendarDefaultWidth = C1Calendar?.Style?.Width?.Value ?? 280 + calendarMargin;
            SetPopupWidth(C1CalendarLayoutEx.DoubleValueToPixel(calendarDefaultWidth));
        }

        #endregion

        /// <summary>
        /// set sequence value
        /// </summary>
        /// <param name="dateValue"></param>
        protected void SubmitChange(DateTime? dateValue)
        {
            // SetSequence clamps the date, fills the next empty end and raises the change
            // notification.
            Value.SetSequence(dateValue);
        }

        private void TriggerChangeEvents()
        {
            // MemberwiseClone copies the nullable date fields, so handlers get a snapshot that
            // later edits to Value do not change; the copy still refers to this picker.
            var copy = (DateRange)Value.Clone();
            OnValueChanged?.Invoke(this, new DateTimeRangeValueChangedEventArgs() { Value = copy });
            if (ValueChanged.HasDelegate)
            {
                ValueChanged.InvokeAsync(copy);
            }
        }

        internal override void NotifyChange()
        {
            TriggerChangeEvents();
        }

        /// <summary>
        /// Occurs when the value of the date range editor changes.
        /// </summary>
        [Parameter]
        public EventHandler<DateTimeRangeValueChangedEventArgs>? OnValueChanged { get; set; }

        /// <summary>
        /// Occurs after the value has been changed.
        /// </summary>
        [Parameter]
        public EventCallback<DateRange> ValueChanged { get; set; }
        /// <summary>
        /// Raw text from the current typing session, shown while _isTyping is set.
        /// </summary>
        private string _typingValue = "";
    }

    /// <summary>
    /// Describes a range of date.
    /// </summary>
    public class DateRange
    {
        /// <summary>
        /// Picker used for clamping, parsing, formatting and notifying. It is null for a range made
        /// with the public constructor until that range is assigned to a picker's Value, and
        /// members that use _picker! require it.
        /// </summary>
        private C1DateRangePicker? _picker;
        private DateTime? _startDate;
        private DateTime? _endDate;

        /// <summary>
        /// Used by the picker itself, so the new range is bound from the start.
        /// </summary>
        internal DateRange(C1DateRangePicker picker)
        {
            _picker = picker;
        }

        internal bool HasPicker()
        {
            return _picker != null;
        }

        internal void SetPicker(C1DateRangePicker picker)
        {
            _picker = picker;
        }

        /// <summary>
        /// Initializes a instance of <see cref="DateRange"/>.
        /// </summary>
        public DateRange()
        {

        }

        /// <summary>
        /// Gets or sets the start-date of range.
        /// </summary>
        public DateTime? Start
        {
            get => _startDate;
            // Assignments pass through the picker's clamp. Without a picker the value is stored
            // as given.
            set => _startDate = _picker != null ? _picker.ClampDateValue(value) : value;
        }

        /// <summary>
        /// Gets or sets the end-date of range.
        /// </summary>
        public DateTime? End
        {
            get => _endDate;
            // Clamped through the picker in the same way as Start.
            set => _endDate = _picker != null ? _picker.ClampDateValue(value) : value;
        }

        /// <summary>
        /// read <see cref="DateRange"/> from string.
        /// </summary>
        /// <param name="value"></param>
        internal bool ReadFromString(string value)
        {
            // Returns true when one or two parts were read. Parts that fail to parse become null
            // instead of failing the call, so "x - junk" sets Start from x and End to null. Text
            // with two separators splits into three parts and returns false, leaving both ends as
            // they were.
            var result = false;
            try
            {
                // Separator includes its surrounding spaces. So "x-y" does not match the default "
                // - ", and the whole text is parsed as a single date.
                if (value.Contains(_picker!.Separator))
                {
                    var parts = value.Split(new string[] { _picker!.Separator }, StringSplitOptions.None);
                    if (parts.Length == 2)
                    {
                        Start = ParseDate(parts[0]);
                        End = ParseDate(parts[1]);
                        result = true;
                    }
                    else if (parts.Length == 1)
                    {
                        Start = ParseDate(parts[0]);
                        End = null;
                        result = true;
                    }
                }
                else
                {
                    Start = ParseDate(value);
                    End = null;
                    result = true;
                }

                return result;
            }
            finally
            {
                // Runs on every exit, including a false result or an exception. The ends are
                // reordered either way, but change events are raised only on success.
                SwapIfNeeded();

                if (result)
                {
                    _picker!.NotifyChange();
                }
            }

            // Blank or unparseable input maps to null.
            DateTime? ParseDate(string input)
            {
                if (string.IsNullOrWhiteSpace(input))
                {
                    return null;
                }

                if (_picker!.TryParseDate(input, out DateTime date, true))
                {
                    return date;
                }

                return null;
            }
        }

        /// <summary>
        /// Builds a new list on each read with zero to two entries, Start before End, and skips
        /// null ends.
        /// </summary>
        internal IReadOnlyList<DateTime> Dates
        {
            get
            {
                var result = new List<DateTime>();
                if (this.Start != null)
                {
                    result.Add(this.Start.Value);
                }
                if (this.End != null)
                {
                    result.Add(this.End.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// set value with correct sequnce order.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal DateRange SetSequence(DateTime? value)
        {
            // Starts over when both ends are set: CleanValue notifies, then the recursive call
            // makes the value the new Start and notifies again. Otherwise the value fills Start if
            // it is null, or else End. For example, with Start c, picking an earlier d sets End to
            // d, and the swap in the finally block then gives Start d and End c.
            var notifyChanging = false;
            try
            {
                // Clamped before any branch runs, so the recursive call receives a date that is
                // already clamped.
                value = _picker!.ClampDateValue(value);
                if (this.HasValue)
                {
                    this.CleanValue();
                    this.SetSequence(value);
                }
                else if (this.Start == null)
                {
                    this.Start = value;
                    notifyChanging = true;
                }
                else if (this.End == null)
                {
                    this.End = value;
                    notifyChanging = true;
                }

                return this;
            }
            finally
            {
                SwapIfNeeded();

                if (notifyChanging)
                {
                    _picker!.NotifyChange();
                }
            }
        }

        /// <summary>
        /// Lifted comparison with a null operand is false, so ends are swapped only when both are
        /// set. The swap goes through the setters, which clamp again.
        /// </summary>
        private void SwapIfNeeded()
        {
            if (this.Start > this.End)
            {
                var temp = this.End;
                this.End = this.Start;
                this.Start = temp;
            }
        }

        internal bool HasValue
        {
            // True only when both ends are set; a range with only Start is still being picked.
            get => this.Start != null && this.End != null;
        }

        /// <summary>
        /// Always raises a change notification, even when both ends were already null.
        /// </summary>
        internal void CleanValue()
        {
            this.Start = null;
            this.End = null;
            _picker!.NotifyChange();
        }

        /// <summary>
        /// Returns string representation of the object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A range without a picker cannot read format or separator, so it shows as empty.
            if (_picker == null)
            {
                return "";
            }

            // Falls back to DefaultDateFormat when the picker reports an invalid format.
            string format = _picker!.HasValidFormat ? _picker!.Format : _picker.DefaultDateFormat;
            if (HasValue)
            {
                // Both ends are formatted with the current culture and joined by the padded
                // separator, for example "x - y".
                return Start!.Value.ToString(format, CultureInfo.CurrentCulture) + _picker!.Separator +
                    End!.Value.ToString(format, CultureInfo.CurrentCulture);
            }
            else if (Start.HasValue)
            {
                return Start.Value.ToString(format, CultureInfo.CurrentCulture) ?? "";
            }
            else
            {
                // A range with only End set also shows as empty.
                return "";
            }
        }

        /// <summary>
        /// Clones this object into a new one.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy shares the same picker reference.
            return MemberwiseClone();
        }

        /// <summary>
        /// Clamps both ends; the setters clamp again, so each end passes through ClampDateValue
        /// twice. It needs a picker, which the Value setter attaches beforehand.
        /// </summary>
        internal void Restrict()
        {
            Start = _picker!.ClampDateValue(Start);
            End = _picker!.ClampDateValue(End);
        }
    }
}

/*
 * A Blazor date picker that shows a text box header and a C1Calendar dropdown, and holds a
 * nullable date. While the user types, the raw text is kept in _typingValue and shown as is. When
 * typing finishes, ProcessInput parses the text and calls SubmitChange with the result, or
 * DiscardChange if it cannot be parsed. A date picked in the calendar also goes through
 * SubmitChange, so both paths meet in ChangeDate. ChangeDate checks MinDate and MaxDate, keeps the
 * calendar selection in step and assigns Value, which clamps the date. _rollBackValue keeps the
 * last accepted date so that rejected input can be undone.
 */
using System;
using Microsoft.AspNetCore.Components;
using C1.Blazor.Core;
using C1.Blazor.Calendar;
using C1.Blazor.DateTimeEditors.EventArgs;
using C1.Blazor.DateTimeEditors.Views;

namespace C1.Blazor.DateTimeEditors
{
    /// <summary>
    /// Represents a control that allows user to input or select a date value.
    /// </summary>
    public class C1DatePicker : C1DateTimeBase<DateTime?>
    {
        /// <summary>
        /// Gets or sets the format string that defines the format of date value to be displayed.
        /// </summary>
        /// <remarks>
        /// The format string cannot be empty or white-space string. Otherwise, the default value is used.
        /// </remarks>
        [Parameter]
        public override string? Format 
        { 
            // A null, empty or white-space stored format falls back to the standard short-date
            // pattern "d". For example, "" and "   " both return "d", while "yyyy-MM" is returned
            // unchanged.
            get
            {
                var f = (string?)GetValue(FormatProperty);
                if (string.IsNullOrWhiteSpace(f))
                {
                    return "d";
                }
                return f;
            } 
            set
            {
                SetValue(FormatProperty, value);
            } 
        }

        /// <summary>
        /// Gets or sets the value of the date editor.
        /// </summary>
        [Parameter]
        public sealed override DateTime? Value
        {
            get => (DateTime?)GetValue(ValueProperty);
            set
            {
                // Every assignment is clamped before it is stored, so reading Value can give a
                // different date than the one just assigned.
                value = ClampDateValue(value);
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Occurs when the value of the date editor changes.
        /// </summary>
        [Parameter]
        public EventHandler<DateTimeValueChangedEventArgs>? OnValueChanged { get; set; }

        /// <summary>
        /// Occurs after the value has been changed.
        /// </summary>
        [Parameter]
        public EventCallback<System.DateTime?> ValueChanged { get; set; }

        #region Layout
        /// <summary>
        /// The dropdown toggle is ignored while the control is disabled or read-only; only in the
        /// remaining case does the base class handle it.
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
        /// Builds a style from the Style parameter and, when disabled, merges in the theme's
        /// disabled background brush.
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

        /// <summary>
        /// The header text comes from GetDisplayValue, so during typing the box shows the raw text
        /// rather than a reformatted Value.
        /// </summary>
        internal override RenderFragment GetHeaderFragment()
        {
            return builder =>
            {
                var displayValue = GetDisplayValue();
                builder.OpenComponent<DateTimeTextBox>(1);
                C1Style style = new C1Style() { BorderWidth = 0, ["outline"] = "none" };
                if (!IsEnabled)
                {
                    style.Merge(new C1Style() { BackgroundColor = Core.ThemeEx.ApplicationTheme.DisabledBackgroundBrush });
                }
                builder.AddAttribute(2, "Style", style);
                builder.AddAttribute(3, "Text", displayValue);
                // Each keystroke only enters typing mode and stores the raw text; nothing is
                // parsed until FinishedTextChange calls ProcessInput.
                builder.AddAttribute(4, "TextChanged", EventCallback.Factory.Create<string>(this, value =>
                {
                    StartTypingIfNeeded();
                    _typingValue = value;
                }));
                builder.AddAttribute(5, "FinishedTextChange", EventCallback.Factory.Create<string>(this, ProcessInput));
                builder.AddAttribute(6, "StopOnClickPropagation", StopOnClickPropagation);
                builder.AddAttribute(9, "Placeholder", Placeholder);

                builder.AddAttribute(10, "IsEnabled", IsEnabled);
                builder.AddAttribute(11, "IsReadonly", IsReadOnly);

                // The text box reference is kept so that DiscardChange can clear its text; it
                // stays null until the header has rendered.
                builder.AddComponentReferenceCapture(12, (obj) =>
                {
                    if (obj is DateTimeTextBox dtTextBox)
                    {
                        this.C1TextBox = dtTextBox;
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
                // Empty or null text clears the value, and a cleared value is recorded as the new
                // rollback value.
                SubmitChange(null);
            }
            else if (TryParseDate(value!, out DateTime date, true))
            {
                SubmitChange(date);
            }
            else
            {
                // Text that cannot be parsed restores the last accepted date, or empties the box
                // if no date has been accepted.
                DiscardChange();
            }
        }

        /// <summary>
        /// The calendar receives the current Value as its selection, together with the min and max
        /// bounds and every style and template parameter.
        /// </summary>
        internal override RenderFragment GetContentFragment()
        {
            return builder =>
            {
                builder.OpenComponent<C1Calendar>(1);
                // A calendar pick is submitted only once the calendar reference has been captured.
                // The dropdown then closes even if ChangeDate rejected the date.
                builder.AddAttribute<DateTime>(2, "SelectedDateChanged", EventCallback.Factory.Create<DateTime>(this, value =>
                {
                    if (C1Calendar != null)
                    {
                        SubmitChange(value);
                    }

                    IsDropDownOpen = false;
                }));
                builder.AddAttribute(4, "SelectedDate", Value);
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

                // Once the calendar is captured, its view-mode changes are hooked to FixSize, so
                // the popup width is recomputed when the calendar switches views.
                builder.AddComponentReferenceCapture(20, (obj) =>
                {
                    if (obj is C1Calendar calendar)
                    {
                        C1Calendar = calendar;
                        C1Calendar.ViewModeChangedHandler = (object? sender, ViewModeChangedEventArgs args) =>
                        {
                            FixSize();
                        };
                    }
                });
                builder.CloseComponent();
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
        /// Because + binds tighter than ??, the margins are added only when the calendar has no
        /// explicit width. For example, left and right margins of 10 with no width give 280 + 20 =
        /// 300, while an explicit width of 320 gives 320 with no margins added.
        /// </summary>
        private void FixSize()
        {
            double calendarMargin = (C1Calendar?.Style?.Margin?.Left ?? 0) + (C1Calendar?.Style?.Margin?.Right ?? 0);
            double calendarDefaultWidth = C1Calendar?.Style?.Width?.Value ?? 280 + calendarMargin;
            SetPopupWidth(C1CalendarLayoutEx.DoubleValueToPixel(calendarDefaultWidth));
        }

        #endregion

        /// <summary>
        /// Raw text from the current typing session; it is emptied by StopTyping.
        /// </summary>
        private string _typingValue = "";

        /// <summary>
        /// Last date accepted by SubmitChange; DiscardChange restores it. It is null when nothing
        /// has been accepted yet or when the last accepted change was a clear.
        /// </summary>
        private DateTime? _rollBackValue;
        private bool _isTyping;

        /// <summary>
        /// Typing mode ends first, so the next render shows the formatted Value and not the stale
        /// typed text. The rollback value moves only when ChangeDate accepts the date.
        /// </summary>
        private void SubmitChange(DateTime? dateValue)
        {
            StopTyping();
            if (ChangeDate(dateValue))
            {
                _rollBackValue = dateValue;
            }
        }

        /// <summary>
        /// Restoring the rollback value goes through ChangeDate, which runs the range check again
        /// against the current MinDate and MaxDate.
        /// </summary>
        private void DiscardChange()
        {
            StopTyping();
            if (_rollBackValue != null)
            {
                ChangeDate(_rollBackValue);
            }
            else
            {
                // This assumes the header text box has rendered and been captured.
                this.C1TextBox!.SetText("");
            }
        }

        /// <summary>
        /// Returns false and rolls back when the date is outside MinDate or MaxDate. For example,
        /// with MinDate set to the 10th, a typed 5th is rejected and the previous date is shown
        /// again. A null date moves the calendar display to today and clears its selection.
        /// </summary>
        private bool ChangeDate(DateTime? dateValue)
        {
            if (dateValue != null)
            {
                // Check date validity
                if (MaxDate != null && dateValue > MaxDate || MinDate != null && dateValue < MinDate)
                {
                    DiscardChange();
                    return false;
                }

                C1Calendar?.Select(dateValue.Value, false, false, false);
            }
            else
            {
                C1Calendar?.SelectDisplayDate(DateTime.Today);
                C1Calendar?.SetSelectedDates(null);
            }

            // Value is set last, after the calendar is in step, and the Value setter applies the
            // clamp.
            Value = dateValue;
            return true;
        }

        /// <summary>
        /// During typing the raw text is shown. Otherwise the value is formatted only when there is
        /// one and the format is valid, and an empty string is returned in every other case.
        /// </summary>
        private string GetDisplayValue()
        {
            if (_isTyping)
            {
                return _typingValue;
            }
            else
            {
                if (Value != null && HasValidFormat)
                {
                    return Value?.ToString(Format);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// The synchronous handler runs first, then the EventCallback; the task from InvokeAsync is
        /// not awaited.
        /// </summary>
        private void TriggerChangeEvents()
        {
            OnValueChanged?.Invoke(this, new DateTimeValueChangedEventArgs() { Value = Value });
            if (ValueChanged.HasDelegate)
            {
                ValueChanged.InvokeAsync(Value);
            }
        }

        /// <summary>
        /// The check leaves the flag alone if typing has already started; _typingValue is set by
        /// the caller.
        /// </summary>
        private void StartTypingIfNeeded()
        {
            if (_isTyping == false)
            {
                _isTyping = true;
            }
        }

        /// <summary>
        /// Clears both the typed text and the flag, so that GetDisplayValue goes back to showing
        /// the formatted Value.
        /// </summary>
        private void StopTyping()
        {
            _typingValue = string.Empty;
            _isTyping = false;
        }

        /// <summary>
        /// Refreshes the control.
        /// </summary>
        public override void Refresh()
        {
            // The calendar is refreshed before this control invalidates itself and defers to the
            // base refresh.
            C1Calendar?.Refresh();
            Invalidate();
            base.Refresh();
        }

        /// <summary>
        /// Raises both change notifications for the current Value.
        /// </summary>
        internal override void NotifyChange()
        {
            TriggerChangeEvents();
        }
    }
}

/*
 * Renders a nullable date-and-time picker with two parts: a borderless text box as the header, and
 * a drop-down holding a calendar and a time panel. The drop-down shows the calendar and time panel
 * side by side, or one at a time with a chevron button that swaps them. Typed text is buffered in
 * _typingValue while _isTyping is set and is only parsed when the text box reports the edit
 * finished. Parsed input, calendar picks and time picks all go through SubmitChange, which clears
 * typing state, range-checks and applies the value in ChangeDate, and remembers the last accepted
 * value in _rollBackValue. Rejected input is undone by DiscardChange. After each render, and when
 * the calendar changes its view, FixSize sets the popup width for the current mode.
 */
using System;
using System.Threading.Tasks;
using C1.Blazor.Calendar;
using C1.Blazor.Core;
using C1.Blazor.DateTimeEditors.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.DateTimeEditors
{
    /// <summary>
    /// DateTime Picker contains both date and time picker modes
    /// </summary>
    public class C1DateTimePicker : C1DateTimeBase<DateTime?>
    {
        /// <summary>
        /// Format for textbox.
        /// </summary>
        [Parameter]
        public override string Format
        {
            // A null, empty or whitespace stored format falls back to the .NET "g" standard
            // pattern (short date plus short time), so the text box always has a pattern that
            // includes the time.
            get
            {
                var format = (string)GetValue(FormatProperty);
                if (string.IsNullOrWhiteSpace(format))
                {
                    return "g";
                }
                return format;
            }
            set => SetValue(FormatProperty, value);
        }

        /// <summary>
        /// Gets or sets the value in the input corresponding to this C1DateTimeBase.
        /// </summary>
        [Parameter]
        public override sealed DateTime? Value
        {
            get => (DateTime?)GetValue(ValueProperty);
            set
            {
                // Every assignment passes through ClampDateValue before being stored, including
                // the assignment at the end of ChangeDate.
                value = ClampDateValue(value);
                SetValue(ValueProperty, value);
            }
        }
        
        /// <summary>
        /// Event handler for SelectedDateChanged
        /// </summary>
        [Parameter]
        public EventHandler<EventArgs.DateTimeValueChangedEventArgs> OnValueChanged { get; set; }

        /// <summary>
        /// Event handler for SelectedDateChanged.
        /// </summary>
        [Parameter]
        public EventCallback<DateTime?> ValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SelectionMode"/> of the picker
        /// </summary>
        [Parameter]
        public SelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ViewMode"/> of the picker
        /// </summary>
        [Parameter]
        public DateTimePickerViewMode ViewMode { get; set; }

        /// <summary>
        /// Padding applied to both the calendar style and the time panel style.
        /// </summary>
        private const double ContentPadding = 12;
        /// <summary>
        /// Fixed time panel width in pixels. It sets the second grid column in SingleView and is
        /// added to, or used as, the popup width in FixSize.
        /// </summary>
        private const double TimePanelWidth = 210;
        /// <summary>
        /// Captured from the rendered time panel so that Refresh can reach it; it stays null until
        /// the panel has rendered once.
        /// </summary>
        private TimeSelectionPanel _timeSelectionPanel;
        /// <summary>
        /// Last value accepted by ChangeDate through SubmitChange. DiscardChange restores it, and
        /// when it is null DiscardChange clears the text box instead.
        /// </summary>
        private DateTime? _rollBackValue;
        /// <summary>
        /// Raw text the user is typing. While _isTyping is true, GetTextToDisplay returns this
        /// instead of the formatted Value, so a re-render in mid-edit does not overwrite the user's
        /// text.
        /// </summary>
        private string _typingValue = "";
        private bool _isTyping;

        internal override void OnButtonCheckedChanged()
        {
            // Dropdown toggles are swallowed when the control is disabled or read-only; only an
            // enabled, editable picker lets the base class act on them.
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

        internal override C1Style GetStyle()
        {
            // Starts from a copy built from the user Style and overlays the theme's disabled
            // background when IsEnabled is false.
            var defaultStyle = new C1Style(Style);

            if (!IsEnabled)
            {
                defaultStyle.Merge(new C1Style
                {
                    BackgroundColor = ThemeEx.ApplicationTheme.DisabledBackgroundBrush
                });
            }

            return defaultStyle;
        }

        internal override RenderFragment GetHeaderFragment()
        {
            RenderFragment headerFragment = (builder) =>
            {
                // Computed inside the fragment rather than outside it, so each render reads the
                // typing state as it is at that moment.
                var textToDisplay = GetTextToDisplay();

                builder.OpenComponent<DateTimeTextBox>(1);

                var style = new C1Style
                {
                    BorderWidth = 0
                };
                style.Add("outline", "none");

                if (!IsEnabled)
                {
                    style.Merge(new C1Style
                    {
                        BackgroundColor = ThemeEx.ApplicationTheme.DisabledBackgroundBrush
                    });
                }

                builder.AddAttribute(2, "Style", style);
                builder.AddAttribute(3, nameof(DateTimeTextBox.Text), textToDisplay);
                // Each text change switches the picker into typing mode and buffers the text.
                // Nothing is parsed or validated until FinishedTextChange fires.
                builder.AddAttribute(4, nameof(DateTimeTextBox.TextChanged),
                    EventCallback.Factory.Create<string>(this, value =>
                    {
                        StartTypingIfNeeded();
                        _typingValue = value;
                    }));
                builder.AddAttribute(5, nameof(DateTimeTextBox.FinishedTextChange),
                    EventCallback.Factory.Create<string>(this, ProcessInput));
                builder.AddAttribute(6, nameof(DateTimeTextBox.StopOnClickPropagation), false);
                builder.AddAttribute(9, nameof(DateTimeTextBox.Placeholder), Placeholder);
                builder.AddAttribute(10, nameof(DateTimeTextBox.IsEnabled), IsEnabled);
                builder.AddAttribute(11, nameof(DateTimeTextBox.IsReadonly), IsReadOnly);

                // The captured text box is what DiscardChange calls SetText on, so DiscardChange
                // needs the header to have rendered at least once.
                builder.AddComponentReferenceCapture(12, obj =>
                {
                    if (obj is DateTimeTextBox textBox)
                    {
                        C1TextBox = textBox;
                    }
                });

                builder.CloseComponent();
            };

            return headerFragment;
        }

        /// <summary>
        /// Called when text entry finishes. Empty text clears the value through SubmitChange(null),
        /// parsable text is submitted, and unparsable text (e.g. "abc") goes to DiscardChange,
        /// which puts back the last accepted value.
        /// </summary>
        protected void ProcessInput(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                SubmitChange(null);
                return;
            }

            if (TryParseDate(value, out var result, true))
            {
                SubmitChange(result);
            }
            else
            {
                DiscardChange();
            }
        }

        /// <summary>
        /// Chooses in order: the raw typed buffer while typing, then Value formatted with Format
        /// when both exist and HasValidFormat holds, otherwise an empty box.
        /// </summary>
        private string GetTextToDisplay()
        {
            if (_isTyping)
            {
                return _typingValue;
            }

            if (Value != null && HasValidFormat)
            {
                // The formatted text is upper-cased, so letters from the pattern, such as month
                // names or AM/PM designators, appear in capitals.
                return Value?.ToString(Format).ToUpper();
            }

            return string.Empty;
        }

        internal override RenderFragment GetContentFragment()
        {
            // The local function is handed out as the fragment, so ViewMode is read at render time
            // rather than when the fragment is created.
            RenderFragment contentFragment = BuildContent;

            return contentFragment;

            void BuildContent(RenderTreeBuilder builder)
            {
                // Switchable mode builds its own content without a wrapping grid. SingleView puts
                // the calendar and time panel in one grid div. Any other ViewMode value produces
                // no drop-down content.
                if (ViewMode == DateTimePickerViewMode.Switchable)
                {
                    SwitchableApproachContent(builder);
                    return;
                }

                if (ViewMode == DateTimePickerViewMode.SingleView)
                {
                    builder.OpenElement(1, "div");

                    builder.AddAttribute(2, "style", GetContentStyle());
                    builder.AddContent(3, RenderCalendar);
                    builder.AddContent(4, RenderTimeSelectionPanel);

                    builder.CloseElement();
                }
            }
        }

        private C1Style GetContentStyle()
        {
            if (IsFullScreen)
            {
                // Integer division, so the widths round down. For MonthCount 1: 100 / 3 = 33,
                // giving "66% 33%". For MonthCount 2: 100 / 5 = 20, giving "80% 20%".
                var columnWidth = 100 / (2 * MonthCount + 1);
                var fullScreenStyle = new C1Style
                {
                    Display = C1StyleDisplay.Grid,
                    Height = "100%"
                };
                fullScreenStyle.Add("grid-template-columns", $"{columnWidth * MonthCount * 2}% {columnWidth}%");
                return fullScreenStyle;
            }

            var contentStyle = new C1Style
            {
                Display = C1StyleDisplay.Grid
            };
            // Outside full screen the calendar column sizes itself, and the time column is 210px
            // in SingleView and 0px otherwise.
            contentStyle.Add("grid-template-columns", $"auto {(ViewMode == DateTimePickerViewMode.SingleView ? TimePanelWidth : 0)}px");
            return contentStyle;
        }

        /// <summary>
        /// Passes Value as the calendar's selected date, along with all icon templates, styles,
        /// formats, month count and min/max limits.
        /// </summary>
        private void RenderCalendar(RenderTreeBuilder treeBuilder)
        {
            treeBuilder.OpenComponent<C1Calendar>(1);
            treeBuilder.AddAttribute(2, nameof(C1Calendar.SelectedDateChanged),
                EventCallback.Factory.Create<System.DateTime>(this, CalendarOnSelectedDateChanged));
            treeBuilder.AddAttribute(4, nameof(C1Calendar.SelectedDate), Value);
            treeBuilder.AddAttribute(5, nameof(C1Calendar.NextIconTemplate), NextIconTemplate);
            treeBuilder.AddAttribute(6, nameof(C1Calendar.PrevIconTemplate), PrevIconTemplate);
            treeBuilder.AddAttribute(7, nameof(C1Calendar.TodayIconTemplate), TodayIconTemplate);
            treeBuilder.AddAttribute(8, nameof(C1Calendar.ExpandViewIconTemplate), ExpandViewIconTemplate);
            treeBuilder.AddAttribute(9, nameof(C1Calendar.CollapseViewIconTemplate), CollapseViewIconTemplate);
            treeBuilder.AddAttribute(10, nameof(C1Calendar.HeaderStyle), HeaderStyle);
            treeBuilder.AddAttribute(11, nameof(C1Calendar.DayOfWeekStyle), DayOfWeekStyle);
            treeBuilder.AddAttribute(12, nameof(C1Calendar.DayStyle), DayStyle);
            treeBuilder.AddAttribute(13, nameof(C1Calendar.SelectedDateStyle), SelectedDateStyle);
            treeBuilder.AddAttribute(14, nameof(C1Calendar.TodayStyle), TodayStyle);
            treeBuilder.AddAttribute(15, nameof(C1Calendar.AdjacentDayStyle), AdjacentDayStyle);
            treeBuilder.AddAttribute(16, nameof(C1Calendar.MonthCount), MonthCount);
            treeBuilder.AddAttribute(17, nameof(C1Calendar.IsFullScreen), IsFullScreen);
            treeBuilder.AddAttribute(18, nameof(C1Calendar.Orientation), CalendarOrientation);

            treeBuilder.AddAttribute(23, nameof(C1Calendar.DayOfWeekFormat), DayOfWeekFormat);
            treeBuilder.AddAttribute(24, nameof(C1Calendar.HeaderMonthFormat), HeaderMonthFormat);

            // The ContentPadding default is set first and the user's CalendarStyle is merged onto
            // it.
            var calendarStyle = new C1Style
            {
                Padding = ContentPadding
            };

            calendarStyle.Merge(CalendarStyle);

            treeBuilder.AddAttribute(17, nameof(C1Calendar.Style), calendarStyle);
            treeBuilder.AddAttribute(18, nameof(C1Calendar.MaxDate), MaxDate);
            treeBuilder.AddAttribute(19, nameof(C1Calendar.MinDate), MinDate);
            treeBuilder.AddAttribute(20, nameof(C1Calendar.ShowAdjacentDay), ShowAdjacentDay);
            
            // Keeps the calendar reference for ChangeDate, FixSize and Refresh. It also hooks the
            // calendar's view-mode change to FixSize, so the popup is resized when the calendar
            // switches views.
            treeBuilder.AddComponentReferenceCapture(19, obj =>
            {
                if (obj is C1Calendar calendar)
                {
                    C1Calendar = calendar;
                    C1Calendar.ViewModeChangedHandler = (sender, args) =>
                    {
                        FixSize();
                    };
                }
            });
            treeBuilder.CloseComponent();
        }

        private void CalendarOnSelectedDateChanged(System.DateTime value)
        {
            // Picks are ignored until the calendar reference has been captured.
            if (C1Calendar != null)
            {
                SubmitChange(value);
            }
        }

        /// <summary>
        /// The time panel uses a 12-hour clock and receives the current Value and the
        /// MinDate/MaxDate limits. In SingleView it gets a left border to separate it from the
        /// calendar.
        /// </summary>
        private void RenderTimeSelectionPanel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TimeSelectionPanel>(30);
            builder.AddAttribute(31, nameof(C1DateTimePicker.Value), Value);

            var contentStyle = new C1Style
            {
                BackgroundColor = C1Color.White,
                Padding = ContentPadding
            };
            if (ViewMode == DateTimePickerViewMode.SingleView)
            {
                contentStyle.Merge(new C1Style()
                {
                    {"border-left", "1px solid #efefef"}
                });
            }
            builder.AddAttribute(35, nameof(TimeSelectionPanel.Style), contentStyle);

            builder.AddAttribute(36, nameof(TimeSelectionPanel.ClockType), ClockType.Type12);
            builder.AddAttribute(37, nameof(TimeSelectionPanel.IsFullScreen), IsFullScreen);

            builder.AddAttribute(38, "Max", MaxDate);
            builder.AddAttribute(39, "Min", MinDate);
            
            // The column height is capped only in the popup; full screen leaves the columns
            // unrestricted.
            if (!IsFullScreen)
            {
                builder.AddAttribute(38, nameof(TimeSelectionPanel.ColumnStyle), new C1Style
                {
                    MaxHeight = 270
                });
            }

            builder.AddAttribute(39, nameof(TimeSelectionPanel.ValueChanged),
                EventCallback.Factory.Create<System.DateTime>(this, TimeSelectionPanel1OnValueChanged));

            builder.AddComponentReferenceCapture(40, obj =>
            {
                if (obj is TimeSelectionPanel panel)
                {
                    _timeSelectionPanel = panel;
                }
            });

            builder.CloseComponent();
        }

        private void TimeSelectionPanel1OnValueChanged(System.DateTime value)
        {
            // Time picks follow the same path as calendar picks and typed input, so they get the
            // same range check and rollback tracking.
            SubmitChange(value);
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Runs after every render so the popup width follows mode switches and calendar
            // styling.
            FixSize();
            base.OnAfterRender(firstRender);
        }

        private void FixSize()
        {
            // Only resizes an open, non-full-screen popup once the calendar has been captured. The
            // calendar width comes from its style (280 if unset) plus its left and right margins.
            if (IsDropDownOpen)
            {
                if (!IsFullScreen && C1Calendar != null)
                {
                    var margin = (C1Calendar?.Style?.Margin?.Left ?? 0.0) + (C1Calendar?.Style?.Margin?.Right ?? 0.0);
                    var dateWidthActual = (C1Calendar?.Style?.Width?.Value ?? 280.0) + margin;
                    // Switchable mode sizes the popup to whichever panel is shown. Otherwise both
                    // panels sit side by side. With no calendar style, that gives 280 for Date,
                    // 210 for Time, and 280 + 210 = 490 in SingleView.
                    if (ViewMode == DateTimePickerViewMode.Switchable)
                    {
                        if (SelectionMode == SelectionMode.Date)
                        {
                            SetPopupWidth(C1CalendarLayoutEx.DoubleValueToPixel(dateWidthActual));
                        }
                        else if (SelectionMode == SelectionMode.Time)
                        {
                            SetPopupWidth(C1CalendarLayoutEx.DoubleValueToPixel(TimePanelWidth));
                        }
                    }
                    else
                    {
                        SetPopupWidth(C1CalendarLayoutEx.DoubleValueToPixel(dateWidthActual + TimePanelWidth));
                    }
                }
            }
        }

        protected override Task OnIsDropDownOpenChanged()
        {
            // In Switchable mode, closing the drop-down resets it to Date, so the next open starts
            // on the calendar.
            if (ViewMode == DateTimePickerViewMode.Switchable)
            {
                if (IsDropDownOpen == false)
                {
                    SelectionMode = SelectionMode.Date;
                }
            }

            return base.OnIsDropDownOpenChanged();
        }

        /// <summary>
        /// Chevron-down button below the calendar. Clicking it switches to the time panel and calls
        /// Invalidate so the content is rebuilt. TabIndex -1 keeps the button out of keyboard tab
        /// order.
        /// </summary>
        private void ExpanseContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<C1HtmlButton>(2);
            builder.AddAttribute(3, nameof(C1HtmlButton.Style), new C1Style
            {
                BorderWidth = 0,
                Height = 35
            });
            builder.AddAttribute(4, nameof(C1HtmlButton.TabIndex), -1);
            builder.AddAttribute(5, nameof(C1HtmlButton.Click), EventCallback.Factory.Create(this, (MouseEventArgs mouseEventArgs) =>
            {
                SelectionMode = SelectionMode.Time;
                Invalidate();
            }));

            builder.AddAttribute(6, nameof(C1HtmlButton.ChildContent),
                C1IconTemplate.ChevronDown(new C1Style
                {
                    Width = 14,
                    Height = 14
                }));

            builder.CloseComponent();
        }

        /// <summary>
        /// Chevron-up button above the time panel. Clicking it returns to the calendar and
        /// re-renders.
        /// </summary>
        private void CollapseContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<C1HtmlButton>(2);
            builder.AddAttribute(3, nameof(C1HtmlButton.Style), new C1Style
            {
                BorderWidth = 0,
                Height = 35
            });
            builder.AddAttribute(4, nameof(C1HtmlButton.TabIndex), -1);
            builder.AddAttribute(5, nameof(C1HtmlButton.Click), EventCallback.Factory.Create(this, (MouseEventArgs mouseEventArgs) =>
            {
                SelectionMode = SelectionMode.Date;
                Invalidate();
            }));

            builder.AddAttribute(6, nameof(C1HtmlButton.ChildContent),
                C1IconTemplate.ChevronUp(new C1Style
                {
                    Width = 14,
                    Height = 14
                }));

            builder.CloseComponent();
        }

        private void SwitchableApproachContent(RenderTreeBuilder renderTreeBuilder)
        {
            // In Date mode the toggle button follows the calendar; in Time mode it precedes the
            // time panel, so the button stays beside the panel it replaces.
            if (SelectionMode == SelectionMode.Date)
            {
                renderTreeBuilder.AddContent(1, RenderCalendar);
                renderTreeBuilder.AddContent(2, ExpanseContent);
            }
            else if (SelectionMode == SelectionMode.Time)
            {
                renderTreeBuilder.AddContent(1, CollapseContent);
                renderTreeBuilder.AddContent(2, RenderTimeSelectionPanel);
            }
        }

        private void SubmitChange(DateTime? dateValue)
        {
            // Typing ends first so that the next render shows the formatted value rather than the
            // buffer. The rollback value is updated only when ChangeDate accepts the value.
            StopTyping();
            if (ChangeDate(dateValue))
            {
                _rollBackValue = dateValue;
            }
        }

        private void StopTyping()
        {
            _typingValue = String.Empty;
            _isTyping = false;
        }

        private void StartTypingIfNeeded()
        {
            if (!_isTyping)
            {
                _isTyping = true;
            }
        }

        /// <summary>
        /// Restores the display after bad input. With no previously accepted value the text box is
        /// emptied directly; otherwise the rollback value is applied again through ChangeDate.
        /// </summary>
        private void DiscardChange()
        {
            StopTyping();
            if (_rollBackValue == null)
            {
                C1TextBox.SetText("");
            }
            else
            {
                ChangeDate(_rollBackValue);
            }
        }

        /// <summary>
        /// Returns false and falls back to DiscardChange when a value lies outside MinDate/MaxDate.
        /// For an accepted value it selects the date in the calendar, raises ValueChanged, then
        /// assigns Value (which clamps it).
        /// </summary>
        private bool ChangeDate(DateTime? dateValue)
        {
            if (dateValue.HasValue)
            {
                if (MaxDate.HasValue && dateValue > MaxDate)
                {
                    DiscardChange();
                    return false;
                }

                if (MinDate.HasValue && dateValue < MinDate)
                {
                    DiscardChange();
                    return false;
                }

                C1Calendar?.Select(dateValue.Value, false, false, false);

                if (ValueChanged.HasDelegate)
                {
                    ValueChanged.InvokeAsync(dateValue.Value);
                }
            }
            else
            {
                // A null value moves the calendar back to today's month and clears its selection,
                // then sets Value to null and counts as accepted.
                C1Calendar?.SelectDisplayDate(DateTime.Today);
                C1Calendar?.SetSelectedDates(null);
            }

            Value = dateValue;
            return true;
        }

        private void TriggerChangeEvents()
        {
            // OnValueChanged is raised even when Value is null, but ValueChanged is invoked only
            // for a non-null Value.
            OnValueChanged?.Invoke(this, new C1.Blazor.DateTimeEditors.EventArgs.DateTimeValueChangedEventArgs()
            {
                Value = Value
            });

            if (ValueChanged.HasDelegate)
            {
                if (Value != null)
                {
                    ValueChanged.InvokeAsync(Value);
                }
            }
        }

        /// <summary>
        /// The time panel is always refreshed; the calendar is refreshed only when keepCalendar is
        /// false.
        /// </summary>
        internal void Refresh(bool keepCalendar = false)
        {
            if (!keepCalendar)
            {
                C1Calendar?.Refresh();
            }

            _timeSelectionPanel?.Refresh();
        }

        /// <inheritdoc />
        public override void Refresh()
        {
            // The public refresh keeps the calendar as is and refreshes only the time panel before
            // the base class refresh runs.
            Refresh(keepCalendar: true);
            base.Refresh();
        }

        internal override void NotifyChange()
        {
            // Whenever the base class reports a change, both change events are raised from the
            // current Value.
            TriggerChangeEvents();
        }
    }
}

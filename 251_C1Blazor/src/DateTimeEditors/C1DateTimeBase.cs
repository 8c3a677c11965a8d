using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using C1.Blazor.Calendar;
using C1.Blazor.Core;
using C1.Blazor.DateTimeEditors.Views;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.DateTimeEditors
{
    /// <summary>
    /// Provides a base class for C1DateTimeEditors
    /// </summary>
    public abstract class C1DateTimeBase<TTimeValue> : C1DropDown, ICalendarIconCustomization, ICalendarStyle
    {
        internal C1Calendar? C1Calendar;
        internal DateTimeTextBox? C1TextBox;

        #region Dependency Properties

        /// <summary>
        /// The StopOnClickPropagation dependency property
        /// </summary>
        protected static readonly DependencyProperty StopOnClickPropagationProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, bool>(nameof(StopOnClickPropagation), false);

        /// <summary>
        /// The value dependency property.
        /// </summary>
        protected static readonly DependencyProperty ValueProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, TTimeValue>(nameof(Value),
                default!, null, (d, o, n) => HandleValuePropertyChanged(d, o, n));

        /// <summary>
        /// The MinDate dependency property.
        /// </summary>
        protected static readonly DependencyProperty MinDateProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, DateTime?>(nameof(MinDate),
                null, null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The MaxDate dependency property.
        /// </summary>
        protected static readonly DependencyProperty MaxDateProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, DateTime?>(nameof(MaxDate),
                null, null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The CalendarStyle dependency property.
        /// </summary>
        protected static readonly DependencyProperty CalendarStyleProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, C1Style>(nameof(CalendarStyle), new C1Style(), null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The Format dependency property.
        /// </summary>
        protected static readonly DependencyProperty FormatProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, string?>(nameof(Format),
                null, null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The PlaceHolder dependency property.
        /// </summary>
        protected static readonly DependencyProperty PlaceHolderProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, string?>(nameof(Placeholder),
                null, null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The HeaderStyle dependency property.
        /// </summary>
        protected static readonly DependencyProperty HeaderStyleProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, C1Style>(nameof(HeaderStyle), new C1Style(), null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The DayOfWeekStyle dependency property.
        /// </summary>
        protected static readonly DependencyProperty DayOfWeekStyleProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, C1Style>(nameof(DayOfWeekStyle), new C1Style(), null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The DayStyle dependency property.
        /// </summary>
        protected static readonly DependencyProperty DayStyleProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, C1Style>(nameof(DayStyle), new C1Style(), null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The SelectedDateStyle dependency property.
        /// </summary>
        protected static readonly DependencyProperty SelectedDateStyleProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, C1Style>(nameof(SelectedDateStyle), new C1Style(), null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The TodayStyle dependency property.
        /// </summary>
        protected static readonly DependencyProperty TodayStyleProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, C1Style>(nameof(TodayStyle), new C1Style(), null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The AdjacentDayStyle dependency property.
        /// </summary>
        protected static readonly DependencyProperty AdjacentDayStyleProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, C1Style>(nameof(AdjacentDayStyle), new C1Style(), null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The IsEnabled dependency property.
        /// </summary>
        protected static readonly DependencyProperty IsEnabledProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, bool>(nameof(IsEnabled), true, null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The ShowAdjacentDay dependency property.
        /// </summary>
        protected static readonly DependencyProperty ShowAdjacentDayProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, bool>(nameof(ShowAdjacentDay), true, null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The MonthCount dependency property.
        /// </summary>
        protected static readonly DependencyProperty MonthCountProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, int>(nameof(MonthCount), 1, null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The IsReadonly dependency property.
        /// </summary>
        protected static readonly DependencyProperty IsReadonlyProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, bool>(nameof(IsReadOnly), false, null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The CalendarOrientation dependency property.
        /// </summary>
        protected static readonly DependencyProperty CalendarOrientationProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, CalendarOrientation>(nameof(CalendarOrientation), default(CalendarOrientation), null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The HeaderMonthFormatProperty dependency property.
        /// </summary>
        protected static readonly DependencyProperty HeaderMonthFormatProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, string?>(nameof(HeaderMonthFormat), "MMM", null, (d, o, n) => HandlePropertyChanged(d, o, n));

        /// <summary>
        /// The DayOfWeekFormatProperty dependency property.
        /// </summary>
        protected static readonly DependencyProperty DayOfWeekFormatProperty =
            DependencyPropertyEx.Register<C1DateTimeBase<TTimeValue>, string?>(nameof(DayOfWeekFormat), null, null, (d, o, n) => HandlePropertyChanged(d, o, n));
        #endregion

        #region Dependency Properties Implementation

        /// <summary>
        /// Gets or sets a flag that determines whether this <see cref="C1DateTimeBase{TTimeValue}"/> 
        /// stops from route to parent because of click event . 
        /// </summary>
        [Parameter]
        public virtual bool StopOnClickPropagation
        {
            get => (bool)GetValue(StopOnClickPropagationProperty);
            set => SetValue(StopOnClickPropagationProperty, value);
        }

        /// <summary>
        /// Gets or sets the date and time value of the control.
        /// </summary>
        [Parameter]
        public virtual TTimeValue Value
        {
            get => (TTimeValue)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is enabled.
        /// </summary>
        [Parameter]
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether to show the days of the previous and following months
        /// that occur in the same week as the days of the currently displayed month.
        /// </summary>
        [Parameter]
        public bool ShowAdjacentDay
        {
            get { return (bool)GetValue(ShowAdjacentDayProperty); }
            set { SetValue(ShowAdjacentDayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of month calendars to show in DropDown.
        /// </summary>
        [Parameter]
        public int MonthCount
        {
            get { return (int)GetValue(MonthCountProperty); }
            set { SetValue(MonthCountProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is in read-only mode.
        /// </summary>
        [Parameter]
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadonlyProperty); }
            set { SetValue(IsReadonlyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates orientation of a calendar in the drop-down portion of the <see cref="C1DateTimeBase{TTimeValue}"/>
        /// </summary>
        [Parameter]
        public CalendarOrientation CalendarOrientation
        {
            get { return (CalendarOrientation)GetValue(CalendarOrientationProperty); }
            set { SetValue(CalendarOrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="C1Style"/> that determines the style to be applied
        /// to the header of each calendar.
        /// </summary>
        [Parameter]
        public C1Style HeaderStyle
        {
            get { return (C1Style)GetValue(HeaderStyleProperty); }
            set { SetValue(HeaderStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="C1Style"/> that determines the style to be applied
        /// to elements displaying days of week in the calendar.
        /// </summary>
        [Parameter]
        public C1Style DayOfWeekStyle
        {
            get { return (C1Style)GetValue(DayOfWeekStyleProperty); }
            set { SetValue(DayOfWeekStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="C1Style"/> that determines the style to be applied
        /// to elements displaying days in the calendar.
        /// </summary>
        [Parameter]
        public C1Style DayStyle
        {
            get { return (C1Style)GetValue(DayStyleProperty); }
            set { SetValue(DayStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="C1Style"/> that determines the style to be applied
        /// to the selected day element.
        /// </summary>
        [Parameter]
        public C1Style SelectedDateStyle
        {
            get { return (C1Style)GetValue(SelectedDateStyleProperty); }
            set { SetValue(SelectedDateStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="C1Style"/> that determines the style to be applied
        /// to the today element.
        /// </summary>
        [Parameter]
        public C1Style TodayStyle
        {
            get { return (C1Style)GetValue(TodayStyleProperty); }
            set { SetValue(TodayStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="C1Style"/> that determines the style to be applied
        /// to the adjacent day element.
        /// </summary>
        [Parameter]
        public C1Style AdjacentDayStyle
        {
            get { return (C1Style)GetValue(AdjacentDayStyleProperty); }
            set { SetValue(AdjacentDayStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style to be applied to the calendar of the <see cref="C1DateTimeBase{TTimeValue}"/>.
        /// </summary>
        [Parameter]
        public C1Style CalendarStyle
        {
            get { return (C1Style)GetValue(CalendarStyleProperty); }
            set { SetValue(CalendarStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a template for Next Icon of a calendar.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> NextIconTemplate { get; set; }

        /// <summary>
        /// Gets or sets a template for Previous Icon of a calendar.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> PrevIconTemplate { get; set; }

        /// <summary>
        /// Gets or sets a template for Today Icon of a calendar.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> TodayIconTemplate { get; set; }

        /// <summary>
        /// Gets or sets a template for Expand Icon of a calendar.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> ExpandViewIconTemplate { get; set; }

        /// <summary>
        /// Gets or sets a template for Collapse Icon of a calendar.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> CollapseViewIconTemplate { get; set; }

        /// <summary>
        /// Gets or sets the latest date to allow.
        /// </summary>
        [Parameter]
        public DateTime? MaxDate
        {
            get { return (DateTime?)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the earliest date to allow.
        /// </summary>
        [Parameter]
        public DateTime? MinDate
        {
            get { return (DateTime?)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the placeholder that can appear in the <see cref="C1DateTimeBase{TTimeValue}"/> when it is empty.
        /// </summary>
        [Parameter]
        public string? Placeholder
        {
            get { return (string?)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, (string?)value); }
        }

        /// <summary>
        /// Gets or sets a format string based both on predefined custom date and time format strings.
        /// </summary>
        [Parameter]
        public virtual string? Format
        {
            get { return (string?)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets a format to use for month header in the <see cref="C1Calendar"/> embedded in the <see cref="C1DateTimeBase{TTimeValue}"/>.
        /// </summary>
        [Parameter]
        [DefaultValue("MMM")]
        public string? HeaderMonthFormat
        {
            get { return (string?)GetValue(HeaderMonthFormatProperty); }
            set { SetValue(HeaderMonthFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets a format to use for day of week in the <see cref="C1Calendar"/> embedded in the <see cref="C1DateTimeBase{TTimeValue}"/>.
        /// </summary>
        [Parameter]
        public string? DayOfWeekFormat
        {
            get { return (string?)GetValue(DayOfWeekFormatProperty); }
            set { SetValue(DayOfWeekFormatProperty, value); }
        }

        #endregion


        #region Hidding Properties

        /// <inheritdoc />
        [Parameter]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override RenderFragment? EditableHeader { get => base.EditableHeader; set => base.EditableHeader = value; }

        /// <inheritdoc />
        [Parameter]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override RenderFragment? Header { get => base.Header; set => base.Header = value; }

        /// <inheritdoc />
        [Parameter]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override RenderFragment? ChildContent { get => base.ChildContent; set => base.ChildContent = value; }

        /// <inheritdoc />
        [Parameter]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override bool IsEditable { get => base.IsEditable; set => base.IsEditable = value; }

        /// <inheritdoc />
        [Parameter]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override bool IsDropDownOpen { get => base.IsDropDownOpen; set => base.IsDropDownOpen = value; }

        #endregion

        #region Overrides

        /// <inheritdoc />
        protected override Task InitializeAsync()
        {
            // Caps the drop-down at the size of its container so a multi-month calendar does not
            // overflow. The caps are set before base initialisation so the base sees them.
            DropDownStyle.MaxWidth = (C1StyleLength)"100%";
            DropDownStyle.MaxHeight = (C1StyleLength)"100%";

            return base.InitializeAsync();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Refreshes the control and adjusts the UI based on current Enabled, ReadOnly and other properties.
        /// </summary>
        public virtual void Refresh()
        {
            if (IsEnabled)
            {
                // The null-conditional operator matters here: C1TextBox is assigned only once the
                // text box exists, and change callbacks can fire earlier, while parameters are
                // being set.
                C1TextBox?.RemoveAttribute("disabled");
            }
            else
            {
                // The attribute value is just "true". For boolean HTML attributes, presence alone
                // disables the element, so disabling must remove the attribute, not set it to
                // "false".
                C1TextBox?.SetAttribute("disabled", "true");
            }

            if (IsReadOnly)
            {
                // readonly still lets the text be focused and selected, unlike disabled. Both
                // flags are applied independently, so a control can be disabled and read-only at
                // once.
                C1TextBox?.SetAttribute("readonly", "true");
            }
            else
            {
                C1TextBox?.RemoveAttribute("readonly");
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Parses typed text into a DateTime. With no Format, it uses culture-aware
        /// DateTime.TryParse. With a Format, the text must match it exactly under the current
        /// culture. When ignoreFormatIfFailed is true, text that fails the exact match gets a
        /// second, lenient attempt.
        /// </summary>
        internal bool TryParseDate(string value, out DateTime result, bool ignoreFormatIfFailed = false)
        {
            if (string.IsNullOrEmpty(Format))
            {
                if (DateTime.TryParse(value, out var tempresult))
                {
                    result = tempresult;
                    return true;
                }
            }
            else
            {
                // DateTimeStyles.None means leading or trailing spaces make the exact match fail.
                // For example, " 01/02/2000" does not match "MM/dd/yyyy" unless the lenient
                // fallback runs.
                var success = DateTime.TryParseExact(value, Format, System.Globalization.CultureInfo.CurrentCulture,
                            System.Globalization.DateTimeStyles.None, out var tempresult);
                if (success)
                {
                    result = tempresult;
                    return true;
                }
                else
                {
                    if (ignoreFormatIfFailed)
                    {
                        if (DateTime.TryParse(value, out tempresult))
                        {
                            result = tempresult;
                            return true;
                        }
                    }
                }
            }

            // On failure the out value is DateTime.MinValue. Callers must check the return value,
            // not the result.
            result = DateTime.MinValue;
            return false;
        }

        /// <summary>
        /// True when Format can format a date under the current culture. An unrecognised custom
        /// pattern makes ToString throw FormatException, and that is reported as false instead of
        /// propagating.
        /// </summary>
        internal bool HasValidFormat
        {
            get
            {
                try
                {
                    // The sample date only exercises the pattern; its value is never used. A null
                    // or empty Format uses the general pattern and counts as valid.
                    _ = new DateTime(2000, 01, 01).ToString(Format, CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Keeps a date inside the optional MinDate..MaxDate range. Either bound may be null, which
        /// means that side is open. For example, with MinDate on day 10 and MaxDate on day 20, day
        /// 25 becomes day 20, day 5 becomes day 10, and day 15 is returned as is.
        /// </summary>
        internal DateTime? ClampDateValue(DateTime? date)
        {
            // A null date stays null, so an empty editor never gets a bound pushed into it.
            if (date == null)
            {
                return null;
            }

            // When the bounds are inverted (MinDate after MaxDate), no date can satisfy both. The
            // input is returned unchanged rather than snapped to either bound.
            if (MinDate != null && MaxDate != null && MinDate > MaxDate)
            {
                return date;
            }

            // The lower bound is checked first. With a valid range, a date can fail at most one of
            // these two checks, so the order does not change the result.
            if (MinDate != null && date < MinDate)
            {
                return MinDate;
            }

            if (MaxDate != null && date > MaxDate)
            {
                return MaxDate;
            }

            return date;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Implemented by each concrete editor to propagate a changed Value. It is called only from
        /// HandleValuePropertyChanged, and only when the value actually differs.
        /// </summary>
        internal abstract void NotifyChange();

        /// <summary>
        /// Handles Property-Changed events of DependencyProperties defined in base class.
        /// Since this is a base class, there's no need to make these method public.
        /// </summary>
        protected static void HandlePropertyChanged<TValue>(C1DateTimeBase<TTimeValue> datePicker, TValue value, TValue newValue)
        {
            // Equality goes through object.Equals, so boxed value types such as bool and DateTime?
            // compare by value. Two C1Style instances compare by the style's own Equals.
            if (!object.Equals(value, newValue))
            {
                datePicker.Refresh();
            }
        }

        /// <summary>
        /// Handles Property-Changed events of DependencyProperties defined in base class.
        /// Since this is a base class, there's no need to make these method public.
        /// </summary>
        protected static void HandleValuePropertyChanged<TValue>(C1DateTimeBase<TTimeValue> datePicker, TValue value, TValue newValue)
        {
            HandlePropertyChanged(datePicker, value, newValue);

            if (!object.Equals(value, newValue))
            {
                datePicker.NotifyChange();
                datePicker.Refresh();
            }
        }

        /// <summary>
        /// Invokes the SetValue method of the specified DependencyProperty on this control,
        /// marking the value as explicitly set.
        /// </summary>
        protected void SetValue(DependencyProperty dp, object? value)
        {
            dp.SetValue((IDependencyObject)this, value, true);
        }

        /// <summary>
        /// Invokes the GetValue method of the specified DependencyProperty on this control.
        /// </summary>
        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue((IDependencyObject)this);
        }
        #endregion
    }
}

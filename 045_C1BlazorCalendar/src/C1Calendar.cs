using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using C1.CodeGeneration;
using C1.Blazor.Core;

namespace C1.Blazor.Calendar
{
    /// <summary>
    /// Represents a control that enables a user to select a date.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "HeadersPanel", Type = typeof(CalendarHeadersPanel))]
    [C1TemplatePart(Name = "DaysPanel", Type = typeof(CalendarDaysPanel))]
    [C1TemplatePart(Name = "MonthsPanel", Type = typeof(CalendarMonthsPanel))]
    [C1TemplatePart(Name = "DaysOfWeekPanel", Type = typeof(CalendarDaysOfWeekPanel))]
    [C1TemplatePart(Name = "YearsPanel", Type = typeof(CalendarYearsPanel))]
    public class C1Calendar : C1View, ICalendarIconCustomization, ICalendarStyle
    {
        /// <summary>
        /// Represents information about a row of slots which represent a calendar day grid of a month.
        /// </summary>
        public class CalendarDayOfWeekSlotInfo : CalendarMonthSlotInfo
        {
            internal CalendarDayOfWeekSlotInfo(C1Calendar calendar) : base(calendar) { }

            /// <summary>
            /// Gets or sets the <see cref="DayOfWeek"/> of this <see cref="CalendarDayOfWeekSlotInfo"/>.
            /// </summary>
            public DayOfWeek DayOfWeek { get; set; }

            /// <inheritdoc/>
            public override bool Equals(object obj)
            {
                // The base comparison only looks at year and month, so the day of week has to be
                // checked as well to tell the header cells of one month apart.
                return base.Equals(obj) && obj is CalendarDayOfWeekSlotInfo info && info.DayOfWeek == this.DayOfWeek;
            }

            /// <inheritdoc/>
            public override int GetHashCode()
            {
                return base.GetHashCode() ^ this.DayOfWeek.GetHashCode();
            }
        }

        /// <summary>
        /// Represents information about a calendar slot which represent a day or month.
        /// </summary>
        public class CalendarDaySlotInfo : CalendarSlotInfo
        {
            internal bool _showAdjacent = true;

            internal CalendarDaySlotInfo(C1Calendar calendar) : base(calendar) { }

            /// <summary>
            /// Gets or sets the date of this <see cref="CalendarDaySlotInfo"/>.
            /// </summary>
            public DateTime Date { get; internal set; }

            /// <summary>
            /// Gets or sets whether the date is an adjecent day.
            /// </summary>
            public bool IsAdjacent { get; internal set; }

            /// <summary>
            /// Gets or sets whether the date is selected.
            /// </summary>
            public bool IsSelected
            {
                get
                {
                    // Only the dates in the selection count as selected. A Shift range already
                    // lists every day it covers.
                    return this.Calendar.ActualSelectedDates.Contains(this.Date);
                }
            }

            /// <summary>
            /// Gets or sets whether the date is today,
            /// </summary>
            public bool IsToday
            {
                get
                {
                    return this.Date == DateTime.Today;
                }
            }

            /// <inheritdoc/>
            internal override bool IsEnabled
            {
                get
                {
                    // The limits are inclusive and by whole day, because ActualMinDate and
                    // ActualMaxDate are already truncated to midnight.
                    return Date >= Calendar.ActualMinDate && Date <= Calendar.ActualMaxDate;
                }
            }

            internal int MainColumn { get; set; }

            internal int MainRow { get; set; }

            /// <inheritdoc/>
            public override bool Equals(object obj)
            {
                // IsAdjacent is part of equality because, when several months are shown, the same
                // date can appear once in its own month and once as a trailing day of the
                // neighbouring grid.
                return obj is CalendarDaySlotInfo info &&
                    info.Date == this.Date &&
                    info.IsAdjacent == this.IsAdjacent;
            }

            /// <inheritdoc/>
            public override int GetHashCode()
            {
                return this.Date.GetHashCode() ^ this.IsAdjacent.GetHashCode();
            }
        }

        /// <summary>
        /// Represents information about a calendar slot which represent a month or year.
        /// </summary>
        public class CalendarMonthSlotInfo : CalendarSlotInfo
        {
            internal CalendarMonthSlotInfo(C1Calendar calendar) : base(calendar) { }

            /// <summary>
            /// Gets or sets the year of this <see cref="CalendarMonthSlotInfo"/>.
            /// </summary>
            internal int Year { get; set; }

            /// <summary>
            /// Gets or sets the month of this <see cref="CalendarMonthSlotInfo"/>.
            /// </summary>
            internal int Month { get; set; }

            /// <summary>
            /// Gets or sets whether the month is selected.
            /// </summary>
            internal bool IsHighlighted
            {
                get
                {
                    return Calendar.PreviousDisplayDate.Year == Year && Calendar.PreviousDisplayDate.Month == Month;
                }
            }

            /// <inheritdoc/>
            internal override bool IsEnabled
            {
                get
                {
                    // Compares whole months, so a month counts as enabled if any part of it lies
                    // within the limits. Example: MinDate on the 20th still enables that month.
                    var date = new DateTime(Year, Month, 1);
                    return date >= Calendar.ActualMinDate.GetFirstDayOfMonth() && date <= Calendar.ActualMaxDate.GetFirstDayOfMonth();
                }
            }

            /// <inheritdoc/>
            public override bool Equals(object obj)
            {
                return obj is CalendarMonthSlotInfo info && info.Year == this.Year && info.Month == this.Month;
            }

            /// <inheritdoc/>
            public override int GetHashCode()
            {
                return this.Year.GetHashCode() ^ this.Month.GetHashCode();
            }
        }

        /// <summary>
        /// Represents information about a row of slots which represent a month year grid of a decade.
        /// </summary>
        internal class CalendarYearSlotInfo : CalendarSlotInfo
        {
            internal CalendarYearSlotInfo(C1Calendar calendar) : base(calendar)
            {
            }

            internal int Year { get; set; }

            internal bool IsInDecade { get; set; }

            /// <summary>
            /// Gets or sets whether the month is selected.
            /// </summary>
            internal bool IsHighlighted
            {
                get
                {
                    return Calendar.PreviousDisplayDate.Year == Year;
                }
            }

            /// <inheritdoc/>
            internal override bool IsEnabled
            {
                get
                {
                    // Compares years only, so a year is enabled when it overlaps the limits at
                    // all.
                    return Year >= Calendar.ActualMinDate.Year && Year <= Calendar.ActualMaxDate.Year;
                }
            }

            /// <inheritdoc/>
            public override bool Equals(object obj)
            {
                return obj is CalendarYearSlotInfo info && info.Year == this.Year && info.IsInDecade == this.IsInDecade;
            }

            public override int GetHashCode()
            {
                return this.Year.GetHashCode() ^ this.IsInDecade.GetHashCode();
            }
        }

        internal class CalendarHeaderSlotInfo : CalendarSlotInfo
        {
            internal CalendarHeaderSlotInfo(C1Calendar calendar) : base(calendar) { }

            internal DateTime Date { get; set; }

            /// <inheritdoc/>
            public override bool Equals(object obj)
            {
                return obj is CalendarHeaderSlotInfo info && info.Date == this.Date;
            }

            /// <inheritdoc/>
            public override int GetHashCode()
            {
                return this.Date.GetHashCode();
            }
        }

        /// <summary>
        /// Represents information about a calendar slot.
        /// </summary>
        public abstract class CalendarSlotInfo
        {
            internal CalendarSlotInfo(C1Calendar calendar)
            {
                this.Calendar = calendar;
            }

            /// <summary>
            /// Gets or sets the parent calendar of this <see cref="CalendarSlotInfo"/>.
            /// </summary>
            internal C1Calendar Calendar { get; private set; }

            internal int Row { get; set; }

            internal int Column { get; set; }

            internal virtual bool IsEnabled { get { return true; } }
        }

        /// <summary>
        /// Identifies the <see cref="MonthCount"/> dependency property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1802:Use literals where appropriate", Justification = "Can be used in other assemblies.")]
        public static readonly DependencyProperty MonthCountProperty = DependencyPropertyEx.Register<C1Calendar, int>(
            nameof(MonthCount),
            1,
            null,
            (c, o, n) =>
            {
                // Zero or negative counts are rejected here. ActualMonthCount still clamps to at
                // least 1 for any value that gets past this check.
                if (n <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(MonthCount) + " must be >= 1");
                }
                c.Refresh();
            },
            false);

        /// <summary>
        /// Gets or sets the month count.
        /// </summary>
        [Parameter]
        public int MonthCount
        {
            get { return (int)GetValue(MonthCountProperty); }
            set { SetValue(MonthCountProperty, value); }
        }

        internal int ActualMonthCount { get { return Math.Max(1, this.MonthCount); } }

        #region SelectedDateStyle
        /// <summary>
        /// Identifies the <see cref="SelectedDateStyle"/> dependency property.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1802:Use literals where appropriate", Justification = "Can be used in other assemblies.")]
        public static readonly DependencyProperty SelectedDateStyleProperty = DependencyPropertyEx.Register<C1Calendar, C1Style>(
            nameof(SelectedDateStyle),
            new C1Style(),
            null,
            (c, o, n) =>
            {
                if (!object.Equals(o, n))
                {
                    c.Refresh();
                }
            },
            false);

        /// <summary>
        /// Gets or sets the style of selected date.
        /// </summary>
        [Parameter]
        [Obsolete]
        public C1Style SelectedDateStyle
        {
            get { return (C1Style)GetValue(SelectedDateStyleProperty); }
            set { SetValue(SelectedDateStyleProperty, value); }
        }
        #endregion SelectedDateStyle

        #region ItemValidator
        /// <summary>
        /// Identifies the <see cref="ItemValidator"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemValidatorProperty = DependencyPropertyEx.Register<C1Calendar, Func<DateTime, bool>>(
            nameof(ItemValidator),
            default(Func<DateTime, bool>),
            null,
            (c, o, n) =>
            {
                if (!object.Equals(o, n))
                {
                    c.Refresh();
                }
            },
            false);

        /// <summary>
        /// Gets or sets the function that is used to detemine whether a date should be disabled.
        /// </summary>
        /// <example>
        /// The following sample creates a <see cref="C1Calendar"/> with <see cref="ItemValidator"/> set.
        /// <code>
        /// public class MyComponent : ComponentBase
        /// {
        ///     protected Func&lt;DateTime, bool&gt; DateValidator = d =&gt; d.DayOfWeek == DayOfWeek.Friday || d.DayOfWeek == DayOfWeek.Saturday;
        /// }
        /// </code>
        /// And the .razor file
        /// <code>
        /// &lt;C1Calendar MinDate="DateTime.Now.Date" MaxDate="DateTime.Now.Date.AddDays(35)"
        ///             ItemValidator="@DateValidator" /&gt;
        /// </code>
        /// </example>
        [Parameter]
        public Func<DateTime, bool> ItemValidator
        {
            get { return (Func<DateTime, bool>)GetValue(ItemValidatorProperty); }
            set { SetValue(ItemValidatorProperty, value); }
        }
        #endregion ItemValidator

        /// <summary>
        /// An empty date list.
        /// </summary>
        private static readonly DateTime[] NoSelectedDates = Array.Empty<DateTime>();

        /// <summary>
        /// Represents a delegate called when <see cref="SelectedDate"/> is changed.
        /// </summary>
        [Parameter]
        public EventHandler<CalendarSelectionChangedEventArgs> OnSelectionChanged { get; set; }

        /// <summary>
        /// Represents the method that will handle a System.EventHandler&lt;T&gt; event
        /// where the event data is of type SelectionChangedEventArgs.
        /// </summary>
        [Parameter]
        public EventCallback<DateTime> SelectedDateChanged { get; set; }

        #region DayOfWeekFormat

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFormatProperty = DependencyPropertyEx.Register<C1Calendar, string>(
            nameof(DayOfWeekFormat),
            default(string),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the format for <see cref="DayOfWeek"/> used for headers of columns.
        /// </summary>
        /// <example>
        /// The following sample returns "Mon" text of Monday.
        /// <code>
        /// &lt;C1Calendar DayOfWeekFormat="ddd" /&gt;
        /// </code>
        /// </example>
        [Parameter]
        public string DayOfWeekFormat
        {
            get { return (string)GetValue(DayOfWeekFormatProperty); }
            set { SetValue(DayOfWeekFormatProperty, value); }
        }
        #endregion DayOfWeekFormat

        internal System.EventHandler<ViewModeChangedEventArgs> ViewModeChangedHandler { get; set; }

        #region ViewMode

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyPropertyEx.Register<C1Calendar, CalendarViewMode>(
            nameof(ViewMode),
            CalendarViewMode.Month,
            null,
            (c, o, n) => { c.OnViewModeChanged(o, n); },
            false);

        /// <summary>
        /// Gets or sets the view mode of the calendar.
        /// </summary>
        /// <seealso cref="CalendarViewMode"/>
        [Parameter]
        public CalendarViewMode ViewMode
        {
            get { return (CalendarViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        private void OnViewModeChanged(CalendarViewMode oldViewMode, CalendarViewMode newViewMode)
        {
            if (oldViewMode == newViewMode)
            {
                return;
            }

            ViewModeChangedHandler?.Invoke(this, new ViewModeChangedEventArgs());

            Refresh();
        }
        #endregion ViewMode

        #region DisplayDate

        /// <summary>
        /// This event is raised when display date is changed.
        /// </summary>
        [Parameter]
        public EventHandler<PropertyChangedEventArgs<DateTime>> DisplayDateChanged { get; set; }

        /// <summary>
        /// Identifies the <see cref="DisplayDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime>(
            nameof(DisplayDate),
            DateTime.Today,
            (c, o, n) => { c.OnDisplayDateChanging(o, n); },
            (c, o, n) => { c.OnDisplayDateChanged(o, n); },
            false);

        /// <summary>
        /// Gets or sets the display date based on current <see cref="ViewMode"/>. Default value is <see cref="DateTime.Today"/>.
        /// </summary>
        [Parameter]
        public DateTime DisplayDate
        {
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }

        private DateTime _displayDate = DateTime.Today;
        /// <summary>
        /// Refreshes the panels before the value changes. The full refresh happens afterwards, in
        /// OnDisplayDateChanged.
        /// </summary>
        private void OnDisplayDateChanging(DateTime oldValue, DateTime newValue)
        {
            Refresh(false);
        }

        internal DateTime ActualDisplayDate
        {
            get { return DisplayDate; }
        }

        internal DateTime PreviousDisplayDate { get; set; }

        private void OnDisplayDateChanged(DateTime oldValue, DateTime newValue)
        {
            this.DisplayDateChanged?.Invoke(this, new PropertyChangedEventArgs<DateTime>()
            {
                OldValue = oldValue,
                NewValue = this.DisplayDate
            });
            // Updates the date used to highlight the month and year cells after notifying
            // listeners. Listeners therefore see the old highlight if they read it.
            this.PreviousDisplayDate = this.DisplayDate;
            this.Refresh();
        }
        #endregion DisplayDate

        #region FirstDayOfWeek

        /// <summary>
        /// Identifies the <see cref="FirstDayOfWeek"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty = DependencyPropertyEx.Register<C1Calendar, DayOfWeek?>(
            nameof(FirstDayOfWeek),
            default(DayOfWeek?),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the first day of week.
        /// If this value is null, the system first day of week is used.
        /// </summary>
        [Parameter]
        public DayOfWeek? FirstDayOfWeek
        {
            get { return (DayOfWeek?)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }

        private static void FirstDayOfWeekPropertyChanged(C1Calendar calendar, DayOfWeek? oldValue, DayOfWeek? newValue)
        {
            if (oldValue.Equals(newValue))
            {
                return;
            }
            calendar.Refresh();
        }

        internal DayOfWeek ActualFirstDayOfWeek
        {
            // When FirstDayOfWeek is not set, the current UI culture decides.
            get { return FirstDayOfWeek ?? CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek; }
        }
        #endregion FirstDayOfWeek

        #region HeaderMonthFormat

        /// <summary>
        /// Identifies the <see cref="HeaderMonthFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderMonthFormatProperty = DependencyPropertyEx.Register<C1Calendar, string>(
            nameof(HeaderMonthFormat),
            default(string),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the format for month of year displayed in header.
        /// </summary>
        [Parameter]
        public string HeaderMonthFormat
        {
            get { return (string)GetValue(HeaderMonthFormatProperty); }
            set { SetValue(HeaderMonthFormatProperty, value); }
        }
        #endregion HeaderMonthFormat

        #region MinDate

        /// <summary>
        /// Identifies the <see cref="MinDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime?>(
            nameof(MinDate),
            default(DateTime?),
            null,
            (c, o, n) => { c.Refresh(); },
            false);

        /// <summary>
        /// Gets or sets the minimum selectable date that is displayed by this <see cref="C1Calendar"/>.
        /// If this dependency property is not set, <see cref="DateTime.MinValue"/> will be used.
        /// The default value is <c>null</c>.
        /// </summary>
        [Parameter]
        public DateTime? MinDate
        {
            get { return (DateTime?)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        internal DateTime ActualMinDate
        {
            get { return MinDate.HasValue ? MinDate.Value.Date : DateTime.MinValue; }
        }
        #endregion MinDate

        #region MaxDate

        /// <summary>
        /// Identifies the <see cref="MaxDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime?>(
            nameof(MaxDate),
            default(DateTime?),
            null,
            (c, o, n) => { c.Refresh(); },
            false);

        /// <summary>
        /// Gets or sets the maximum selectable date that is displayed by this <see cref="C1Calendar"/>.
        /// If this dependency property is not set, <see cref="DateTime.MaxValue"/> will be used.
        /// The default value is <c>null</c>.
        /// </summary>
        /// <remarks>
        /// Notice: if this is less than <see cref="MinDate"/>, the effective value of this will be equal to <see cref="MinDate"/>.
        /// </remarks>
        [Parameter]
        public DateTime? MaxDate
        {
            get { return (DateTime?)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        internal DateTime ActualMaxDate
        {
            // Never earlier than ActualMinDate. A MaxDate before MinDate therefore narrows the
            // range to the single day MinDate.
            get { return MathEx.Max(this.ActualMinDate, this.MaxDate.HasValue ? this.MaxDate.Value.Date : DateTime.MaxValue); }
        }
        #endregion MaxDate

        #region Orientation

        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyPropertyEx.Register<C1Calendar, CalendarOrientation>(
            nameof(Orientation),
            CalendarOrientation.Horizontal,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the direction in which the months are laid out.
        /// </summary>
        [Parameter]
        public CalendarOrientation Orientation
        {
            get { return (CalendarOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        private void OnOrientationChanged(CalendarOrientation oldValue, CalendarOrientation newValue)
        {
            UpdateNavigationButtonsOrientation();
            Refresh(true);
        }

        #endregion Orientation

        #region ShowAdjacentDay

        /// <summary>
        /// Identifies the <see cref="ShowAdjacentDay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowAdjacentDayProperty = DependencyPropertyEx.Register<C1Calendar, bool>(
            nameof(ShowAdjacentDay),
            true,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets whether the days not in this month is displayed.
        /// </summary>
        /// <example>
        /// Following sample creates a Date Picker control that only allows to select a
        /// date in current month and year.
        /// <code>
        /// public class MyComponent : Component
        /// {
        ///     DateTime _now = DateTime.Today;
        ///     DateTime _minDate;
        ///     DateTime _maxDate;
        ///     
        ///     protected override void InitializeComponent()
        ///     {
        ///         _minDate = new DateTime(_now.Year, _now.Month, 1);
        ///         _maxDate = _minDate.AddMonths(1).AddDays(-1);
        ///     }
        /// }
        /// </code>
        /// Razor markup:
        /// <code>
        /// &lt;C1Calendar MinDate="_minDate" MaxDate="_maxDate" ShowAdjacentDay="false" /&gt;
        /// </code>
        /// </example>
        [Parameter]
        public bool ShowAdjacentDay
        {
            get { return (bool)GetValue(ShowAdjacentDayProperty); }
            set { SetValue(ShowAdjacentDayProperty, value); }
        }
        #endregion ShowAdjacentDay

        #region SelectedDate

        /// <summary>
        /// Identifies the <see cref="SelectedDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty = DependencyPropertyEx.Register<C1Calendar, DateTime?>(
            nameof(SelectedDate),
            default(DateTime?),
            null,
            (c, o, n) => { c.OnSelectedDateChanged(o, n); },
            false);

        /// <summary>
        /// Gets or sets the selected date of the calendar panel.
        /// </summary>
        [Parameter]
        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDatesProperty = DependencyPropertyEx.Register<C1Calendar, IEnumerable<DateTime>>(
            nameof(SelectedDates),
            default(IEnumerable<DateTime>),
            (c, o, n) => { c.OnSelectedDatesChanging(o, n); },
            (c, o, n) => { c.OnSelectedDatesChanged(o, n); },
            false);

        /// <summary>
        /// Gets or sets the selected dates of the calendar panel.
        /// This is a multi select variant of the <see cref="SelectedDate"/> property.
        /// </summary>
        [Parameter]
        public IEnumerable<DateTime> SelectedDates
        {
            get { return (IEnumerable<DateTime>)GetValue(SelectedDatesProperty); }
            set { SetValue(SelectedDatesProperty, value); }
        }

        private bool _changingSelection;

        /// <summary>
        /// Sets SelectedDate to the first selected date, with the guard set so the multiple
        /// selection is not reduced to that one date.
        /// </summary>
        internal async Task NavigateMonth()
        {
            try
            {
                _changingSelection = true;

                SelectedDate = this.ActualSelectedDates.Count > 0
                               ? this.ActualSelectedDates[0]
                               : default(DateTime?);
            }
            finally
            {
                _changingSelection = false;
            }
        }

        /// <summary>
        /// Keeps SelectedDates in step when SelectedDate is set from outside. The guard skips this
        /// while Select or NavigateMonth is writing both properties themselves. A null SelectedDate
        /// leaves SelectedDates alone.
        /// </summary>
        private void OnSelectedDateChanged(DateTime? oldValue, DateTime? newValue)
        {
            bool update = !_changingSelection;
            if (!_changingSelection)
            {
                try
                {
                    _changingSelection = true;
                    if (this.SelectedDate.HasValue)
                    {
                        this.SelectedDates = new List<DateTime> { this.SelectedDate.Value };
                    }
                }
                finally
                {
                    _changingSelection = false;
                }
            }

            if (this.SelectedDate.HasValue)
            {
                // This update display date
                DisplayDate = this.SelectedDate.Value;
                // Only external changes refresh here. Internal callers refresh on their own once
                // the selection is complete.
                if (update)
                {
                    Refresh();
                }
            }
        }

        private void OnSelectedDatesChanging(IEnumerable<DateTime> oldValue, IEnumerable<DateTime> newValue)
        {
        }

        private void OnSelectedDatesChanged(IEnumerable<DateTime> oldValue, IEnumerable<DateTime> newValue)
        {
            this.Refresh(true);
        }

        internal void UpdateNavigationButtonStates()
        {
        }

        private void UpdateActualSelectedDates(IEnumerable<DateTime> newValue)
        {
        }

        internal void SelectDisplayDate(DateTime displayDate)
        {
            DisplayDate = displayDate;
        }

        internal void SetSelectedDates(IReadOnlyList<DateTime> selectedDates)
        {
            SelectedDates = selectedDates;
        }
        #endregion SelectedDate

        #region Properties shared by IsFullScreen

        private bool _showNextButton = true;
        internal bool ShowAdjacentNextMonth = true;
        internal bool ShowAdjacentPreviousMonth = true;
        private bool _showPrevButton = true;
        #endregion

        /// <summary>
        /// Gets or sets the reference to the rendered calendar element.
        /// </summary>
        internal Microsoft.AspNetCore.Components.ElementReference CalendarElementReference { get; set; }

        #region Show/hide navigation buttons
        /// <summary>
        /// Identifies the <see cref="ShowNavigationButtons"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowNavigationButtonsProperty = DependencyPropertyEx.Register<C1Calendar, bool>(
            nameof(ShowNavigationButtons),
            true,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the visibility of the navigation buttons displayed around the header.
        /// </summary>
        /// <example>
        /// The following sample creates a C1Calendar with navigation buttons hidden.
        /// <code>&lt;C1Calendar ShowNavigationButtons="false" /&gt;</code>
        /// </example>
        [Parameter]
        public bool ShowNavigationButtons
        {
            get { return (bool)GetValue(ShowNavigationButtonsProperty); }
            set { SetValue(ShowNavigationButtonsProperty, value); }
        }
        #endregion

        #region Show/hide header

        /// <summary>
        /// Identifies the <see cref="ShowHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderProperty = DependencyPropertyEx.Register<C1Calendar, bool>(
            nameof(ShowHeader),
            true,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the visibility of the header.
        /// </summary>
        /// <remarks>
        /// The header includes year, month info, previous/next month button, and today button.
        /// </remarks>
        /// <example>
        /// The following sample creates a C1Calendar with its header hidden.
        /// <code>&lt;C1Calendar ShowHeader="false" /&gt;</code>
        /// </example>
        [Parameter]
        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }

        private void UpdateHeaderVisibility()
        {
            this.Refresh();
        }
        #endregion

        #region Prev/next icon template
        /// <summary>
        /// Identifies the <see cref="PrevIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PrevIconTemplateProperty = DependencyPropertyEx.Register<C1Calendar, RenderFragment<C1Style>>(
            nameof(PrevIconTemplate),
            C1IconTemplate.ChevronLeft,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the icon used for the icon of previous button.
        /// </summary>
        /// <example>
        /// The following sample creates an instance of <see cref="C1Calendar"/> using star icon as previous icon.
        /// <code>
        /// public class MyComponent : Component
        /// {
        ///     RenderFragment&lt;C1Style&gt; prevIcon = style =&gt; b =&gt;
        ///     {
        ///         b.OpenComponent&lt;SvgImage&gt;(0);
        ///         b.AddAttribute(1, "Style", style);
        ///         b.AddAttribute(2, "ViewBox", "0 0 36 36");
        ///         b.AddContent(3, subBuilder =&gt;
        ///             subBuilder.AddMarkupContent(0, C1Icons.Star)
        ///         );
        ///         b.CloseComponent();
        ///     };
        /// }
        /// </code>
        /// And in .razor file:
        /// <code>&lt;C1Calendar PrevIconTemplate="@prevIcon" /&gt;</code>
        /// </example>
        [Parameter]
        public RenderFragment<C1Style> PrevIconTemplate
        {
            get { return (RenderFragment<C1Style>)GetValue(PrevIconTemplateProperty); }
            set { SetValue(PrevIconTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="NextIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NextIconTemplateProperty = DependencyPropertyEx.Register<C1Calendar, RenderFragment<C1Style>>(
            nameof(NextIconTemplate),
            C1IconTemplate.ChevronRight,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the icon used for the icon of next button.
        /// </summary>
        /// <example>
        /// The following sample creates an instance of <see cref="C1Calendar"/> using star icon as next icon.
        /// <code>
        /// public class MyComponent : Component
        /// {
        ///     RenderFragment&lt;C1Style&gt; nextIcon = style =&gt; b =&gt;
        ///     {
        ///         b.OpenComponent&lt;SvgImage&gt;(0);
        ///         b.AddAttribute(1, "Style", style);
        ///         b.AddAttribute(2, "ViewBox", "0 0 36 36");
        ///         b.AddContent(3, subBuilder =&gt;
        ///             subBuilder.AddMarkupContent(0, C1Icons.Star)
        ///         );
        ///         b.CloseComponent();
        ///     };
        /// }
        /// </code>
        /// And in .razor file:
        /// <code>&lt;C1Calendar NextIconTemplate="@nextIcon" /&gt;</code>
        /// </example>
        [Parameter]
        public RenderFragment<C1Style> NextIconTemplate
        {
            get { return (RenderFragment<C1Style>)GetValue(NextIconTemplateProperty); }
            set { SetValue(NextIconTemplateProperty, value); }
        }
        #endregion Prev/next icon template

        /// <summary>
        /// Gets or sets the image template used for showing the icon in suffix of today's date.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> TodayIconTemplate { get; set; }

        /// <summary>
        /// Gets or sets the image template used for hover state together with the default background of the expand button.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> ExpandViewIconTemplate { get; set; }

        /// <summary>
        /// Gets or sets the image template used for hover state together with the default background of the collapse button.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> CollapseViewIconTemplate { get; set; }

        /// <summary>
        /// Indicates whether the calendar show in fullscreen.
        /// </summary>
        /// <remarks>
        /// This property is deprecated.
        /// </remarks>
        [Parameter]
        [Obsolete]
        public bool IsFullScreen { get; set; }

        #region Show/hide navigation buttons

        internal bool ShowNextButton
        {
            get { return _showNextButton; }
            set
            {
                _showNextButton = value;
                UpdateNavigationButtonsVisibility();
            }
        }

        internal bool ShowPrevButton
        {
            get { return _showPrevButton; }
            set
            {
                _showPrevButton = value;
                UpdateNavigationButtonsVisibility();
            }
        }
        #endregion

        #region Properties for internal use

        /// <summary>
        /// Gets whether go back the calendar in view mode.
        /// </summary>
        internal bool CanGoBack
        {
            get
            {
                switch (ViewMode)
                {
                    case CalendarViewMode.Month:
                        // Navigation is allowed only while the period before the one shown still
                        // overlaps MinDate. The comparison is at the start of each month, year or
                        // decade.
                        return ActualDisplayDate.GetFirstDayOfMonth() > ActualMinDate.GetFirstDayOfMonth();
                    case CalendarViewMode.Year:
                        return ActualDisplayDate.GetFirstDayOfYear() > ActualMinDate.GetFirstDayOfYear();
                    case CalendarViewMode.Decade:
                    default:
                        // A value outside Month and Year is treated as decade view.
                        return ActualDisplayDate.GetFirstDayOfDecade() > ActualMinDate.GetFirstDayOfDecade();
                }
            }
        }

        /// <summary>
        /// Gets whether go forward the calendar in view mode.
        /// </summary>
        internal bool CanGoForward
        {
            get
            {
                switch (ViewMode)
                {
                    case CalendarViewMode.Month:
                        // Forward navigation is allowed while the next period starts on or before
                        // the period that contains MaxDate. Example: display in March and MaxDate
                        // on 10 April gives 1 April <= 1 April, so forward is allowed.
                        return ActualDisplayDate.GetFirstDayOfMonth().AddMonths(1) <= ActualMaxDate.GetFirstDayOfMonth();
                    case CalendarViewMode.Year:
                        return ActualDisplayDate.GetFirstDayOfYear().AddYears(1) <= ActualMaxDate.GetFirstDayOfYear();
                    case CalendarViewMode.Decade:
                    default:
                        return ActualDisplayDate.GetFirstDayOfDecade().AddYears(10) <= ActualMaxDate.GetFirstDayOfDecade();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="DateTimeFormatInfo"/> that is the current DateTime Format.
        /// </summary>
        internal DateTimeFormatInfo DateTimeFormat
        {
            get { return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat; }
        }
        #endregion

        #region Theme

        internal ThemeEx Theme { get; set; }


        #endregion Theme

        #region Styles

        #region Slot style 

        /// <summary>
        /// Identifies the <see cref="AdjacentDayStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentDayStyleProperty = DependencyPropertyEx.Register<C1Calendar, C1Style>(
            nameof(AdjacentDayStyle),
            default(C1Style),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="DayStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayStyleProperty = DependencyPropertyEx.Register<C1Calendar, C1Style>(
            nameof(DayStyle),
            default(C1Style),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="MonthStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthStyleProperty = DependencyPropertyEx.Register<C1Calendar, C1Style>(
            nameof(MonthStyle),
            default(C1Style),
            null,
            (c, o, n) => c.Refresh(),
            false);

        /// <summary>
        /// Identifies the <see cref="YearStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty YearStyleProperty = DependencyPropertyEx.Register<C1Calendar, C1Style>(
            nameof(YearStyle),
            default(C1Style),
            null,
            (c, o, n) => c.Refresh(),
            false);

        /// <summary>
        /// Identifies the <see cref="DayOfWeekStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekStyleProperty = DependencyPropertyEx.Register<C1Calendar, C1Style>(
            nameof(DayOfWeekStyle),
            default(C1Style),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="HeaderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderStyleProperty = DependencyPropertyEx.Register<C1Calendar, C1Style>(
            nameof(HeaderStyle),
            default(C1Style),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="SelectionStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionStyleProperty = DependencyPropertyEx.Register<C1Calendar, C1Style>(
            nameof(SelectionStyle),
            default(C1Style),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="TodayStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayStyleProperty = DependencyPropertyEx.Register<C1Calendar, C1Style>(
            nameof(TodayStyle),
            default(C1Style),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="DisabledStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledStyleProperty = DependencyPropertyEx.Register<C1Calendar, C1Style>(
            nameof(DisabledStyle),
            default(C1Style),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the style for the adjacent days.
        /// </summary>
        /// <remarks>
        /// By default, the style is created based on this calendar colors:
        /// <list type="bullet">
        /// <item>Foreground: <see cref="AdjacentDayForeground"/></item>
        /// </list>
        /// </remarks>
        [Parameter]
        public C1Style AdjacentDayStyle
        {
            get { return (C1Style)GetValue(AdjacentDayStyleProperty); }
            set { SetValue(AdjacentDayStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style for all the visible dates/months/years.
        /// </summary>
        /// <remarks>
        /// By default, the style is created based on this calendar colors:
        /// <list type="bullet">
        /// <item>Background: <see cref="DayBackground"/></item>
        /// <item>Foreground: <see cref="DayForeground"/></item>
        /// <item>BorderBrush: <see cref="DayBorderBrush"/></item>
        /// <item>BorderThickness: <see cref="DayBorderThickness"/></item>
        /// <item>Padding: <see cref="DayPadding"/></item>
        /// </list>
        /// </remarks>
        [Parameter]
        public C1Style DayStyle
        {
            get { return (C1Style)GetValue(DayStyleProperty); }
            set { SetValue(DayStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style for all the visible months.
        /// </summary>
        [Parameter]
        public C1Style MonthStyle
        {
            get { return (C1Style)GetValue(MonthStyleProperty); }
            set { SetValue(MonthStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style for all the visible years.
        /// </summary>
        [Parameter]
        public C1Style YearStyle
        {
            get { return (C1Style)GetValue(YearStyleProperty); }
            set { SetValue(YearStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style for all the days of week.
        /// </summary>
        /// <remarks>
        /// By default, the style is created based on this calendar colors:
        /// <list type="bullet">
        /// <item>Background: <see cref="DayOfWeekBackground"/></item>
        /// <item>Foreground: <see cref="DayOfWeekForeground"/></item>
        /// </list>
        /// </remarks>
        [Parameter]
        public C1Style DayOfWeekStyle
        {
            get { return (C1Style)GetValue(DayOfWeekStyleProperty); }
            set { SetValue(DayOfWeekStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the header region.
        /// </summary>
        /// <remarks>
        /// By default, the style is created based from this calendar colors:
        /// <list type="bullet">
        /// <item>Background: <see cref="HeaderBackground"/></item>
        /// <item>Foreground: <see cref="HeaderForeground"/></item>
        /// </list>
        /// </remarks>
        [Parameter]
        public C1Style HeaderStyle
        {
            get { return (C1Style)GetValue(HeaderStyleProperty); }
            set { SetValue(HeaderStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the selected dates.
        /// </summary>
        /// <remarks>
        /// By default, the style is created based from this calendar colors:
        /// <list type="bullet">
        /// <item>Background: <see cref="SelectionBackground"/></item>
        /// <item>Foreground: <see cref="SelectionForeground"/></item>
        /// </list>
        /// </remarks>
        [Parameter]
        public C1Style SelectionStyle
        {
            get { return (C1Style)GetValue(SelectionStyleProperty); }
            set { SetValue(SelectionStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of "today" date.
        /// </summary>
        /// <remarks>
        /// By default, the style is created based from this calendar colors:
        /// <list type="bullet">
        /// <item>Background: <see cref="TodayBackground"/></item>
        /// <item>Foreground: <see cref="TodayForeground"/></item>
        /// </list>
        /// </remarks>
        [Parameter]
        public C1Style TodayStyle
        {
            get { return (C1Style)GetValue(TodayStyleProperty); }
            set { SetValue(TodayStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style for disabled dates.
        /// </summary>
        /// <remarks>
        /// By default, the style is created based on this calendar colors:
        /// <list type="bullet">
        /// <item>Foreground: <see cref="DisabledForeground"/></item>
        /// </list>
        /// </remarks>
        [Parameter]
        public C1Style DisabledStyle
        {
            get { return (C1Style)GetValue(DisabledStyleProperty); }
            set { SetValue(DisabledStyleProperty, value); }
        }

        private C1Style ActualSlotStyle
        {
            get { return this._actualSlotStyle.Value; }
        }

        /// <summary>
        /// Gets current actual header style.
        /// </summary>
        public C1Style ActualHeaderStyle
        {
            get { return this._actualHeaderStyle.Value; }
        }

        /// <summary>
        /// Gets current actual day of week style.
        /// </summary>
        public C1Style ActualDayOfWeekStyle
        {
            get { return this._actualDayOfWeekStyle.Value; }
        }

        /// <summary>
        /// Gets current actual day style.
        /// </summary>
        public C1Style ActualDayStyle
        {
            get { return this._actualDayStyle.Value; }
        }

        /// <summary>
        /// Gets current actual day style of adjacent days.
        /// </summary>
        public C1Style ActualAdjacentStyle
        {
            get { return this._actualAdjacentStyle.Value; }
        }

        /// <summary>
        /// Gets current actual style of disabled days.
        /// </summary>
        public C1Style ActualDisabledStyle
        {
            get { return this._actualDisabledStyle.Value; }
        }

        /// <summary>
        /// Gets current actual style of today.
        /// </summary>
        public C1Style ActualTodayStyle
        {
            get { return this._actualTodayStyle.Value; }
        }

        /// <summary>
        /// Gets current actual month style.
        /// </summary>
        public C1Style ActualMonthStyle
        {
            get { return this._actualMonthStyle.Value; }
        }

        /// <summary>
        /// Gets current actual disabled month style.
        /// </summary>
        public C1Style ActualDisabledMonthStyle
        {
            get { return this._actualDisabledMonthStyle.Value; }
        }

        /// <summary>
        /// Gets current actual year style.
        /// </summary>
        public C1Style ActualYearStyle
        {
            get { return this._actualYearStyle.Value; }
        }

        /// <summary>
        /// Gets current actual day style of adjacent years.
        /// </summary>
        public C1Style ActualAdjacentYearStyle
        {
            get { return this._actualAdjacentYearStyle.Value; }
        }

        /// <summary>
        /// Gets current actual style of disabled days.
        /// </summary>
        public C1Style ActualDisabledYearStyle
        {
            get { return this._actualDisabledYearStyle.Value; }
        }

        /// <summary>
        /// Gets current actual style of selection.
        /// </summary>
        public C1Style ActualSelectionStyle
        {
            get { return this._actualSelectionStyle.Value; }
        }

        private CachedValue<C1Style> _actualSlotStyle;

        private CachedValue<C1Style> _actualHeaderStyle;

        private CachedValue<C1Style> _actualDayOfWeekStyle;

        private CachedValue<C1Style> _actualDayStyle;

        private CachedValue<C1Style> _actualAdjacentStyle;

        private CachedValue<C1Style> _actualDisabledStyle;

        private CachedValue<C1Style> _actualTodayStyle;

        private CachedValue<C1Style> _actualMonthStyle;

        private CachedValue<C1Style> _actualDisabledMonthStyle;

        private CachedValue<C1Style> _actualYearStyle;

        private CachedValue<C1Style> _actualAdjacentYearStyle;

        private CachedValue<C1Style> _actualDisabledYearStyle;

        private CachedValue<C1Style> _actualSelectionStyle;

        private C1Style GetSlotStyle()
        {
            var style = new C1Style(typeof(C1View));

            // Starts from the base view style, then uses the calendar's own colours only where
            // that style leaves them unset.
            if (style.GetBackground() == (C1Color)null && this.Background != (C1Color)null)
            {
                style.SetBackground(this.Background);
            }

            if (style.GetForeground() == (C1Color)null && this.Foreground != (C1Color)null)
            {
                style.SetForeground(this.Foreground);
            }

            return style;
        }

        private C1Style GetHeaderStyle()
        {
            var style = new C1Style(typeof(C1View));

            // Layering order: the slot style first, then the user's style, then the individual
            // colour properties. A colour property that is set wins over the same colour in the
            // style object.
            style.Merge(this.ActualSlotStyle);
            style.Merge(this.HeaderStyle);

            if (this.HeaderBackground != (C1Color)null)
            {
                style.SetBackground(this.HeaderBackground);
            }

            if (this.HeaderForeground != (C1Color)null)
            {
                style.SetForeground(this.HeaderForeground);
            }

            return style;
        }

        private C1Style GetDayOfWeekStyle()
        {
            var style = new C1Style(typeof(C1View));

            style.Merge(this.ActualSlotStyle);
            style.Merge(this.DayOfWeekStyle);

            if (this.DayOfWeekBackground != (C1Color)null)
            {
                style.SetBackground(this.DayOfWeekBackground);
            }

            if (this.DayOfWeekForeground != (C1Color)null)
            {
                style.SetForeground(this.DayOfWeekForeground);
            }

            return style;
        }

        private C1Style GetDayStyle()
        {
            var style = new C1Style(typeof(C1View));

            style.Merge(this.ActualSlotStyle);
            style.Merge(this.DayStyle);

            if (this.DayBackground != (C1Color)null)
            {
                style.SetBackground(this.DayBackground);
            }

            if (this.DayForeground != (C1Color)null)
            {
                style.SetForeground(this.DayForeground);
            }

            if (this.DayBorderBrush != (C1Color)null)
            {
                style.SetBorderBrush(this.DayBorderBrush);
            }

            if (!this.DayBorderThickness.IsZero())
            {
                style.SetBorderThickness(this.DayBorderThickness);
            }

            if (!this.DayPadding.IsZero())
            {
                style.SetPadding(this.DayPadding);
            }

            return style;
        }

        private C1Style GetAdjacentStyle()
        {
            var style = new C1Style(typeof(C1View));

            // Adjacent, today and disabled styles build on the actual day style, so they inherit
            // the day colours and borders unless they override them.
            style.Merge(this.ActualDayStyle);
            style.Merge(this.AdjacentDayStyle);

            if (this.AdjacentDayForeground != (C1Color)null)
            {
                style.SetForeground(this.AdjacentDayForeground);
            }

            return style;
        }

        private C1Style GetTodayStyle()
        {
            var style = new C1Style(typeof(C1View));

            style.Merge(this.ActualDayStyle);
            style.Merge(this.TodayStyle);

            if (this.TodayBackground != (C1Color)null)
            {
                style.SetBackground(this.TodayBackground);
            }

            if (this.TodayForeground != (C1Color)null)
            {
                style.SetForeground(this.TodayForeground);
            }

            return style;
        }

        private C1Style GetDisabledStyle()
        {
            var style = new C1Style(typeof(C1View));

            style.Merge(this.ActualDayStyle);
            style.Merge(this.DisabledStyle);

            if (this.DisabledForeground != (C1Color)null)
            {
                style.SetForeground(this.DisabledForeground);
            }

            return style;
        }

        private C1Style GetMonthStyle()
        {
            var style = new C1Style(typeof(C1View));

            style.Merge(this.ActualDayStyle);
            style.Merge(this.MonthStyle);

            return style;
        }

        private C1Style GetDisabledMonthStyle()
        {
            var style = new C1Style(typeof(C1View));

            // Disabled months and years add the disabled style on top of their own base style, not
            // on top of the day style.
            style.Merge(this.ActualMonthStyle);
            style.Merge(this.DisabledStyle);

            if (this.DisabledForeground != (C1Color)null)
            {
                style.SetForeground(this.DisabledForeground);
            }

            return style;
        }

        private C1Style GetYearStyle()
        {
            var style = new C1Style(typeof(C1View));

            style.Merge(this.ActualDayStyle);
            style.Merge(this.YearStyle);

            return style;
        }

        private C1Style GetAdjacentYearStyle()
        {
            var style = new C1Style(typeof(C1View));

            style.Merge(this.ActualYearStyle);
            style.Merge(this.AdjacentDayStyle);

            if (this.AdjacentDayForeground != (C1Color)null)
            {
                style.SetForeground(this.AdjacentDayForeground);
            }

            return style;
        }

        private C1Style GetDisabledYearStyle()
        {
            var style = new C1Style(typeof(C1View));

            style.Merge(this.ActualYearStyle);
            style.Merge(this.DisabledStyle);

            if (this.DisabledForeground != (C1Color)null)
            {
                style.SetForeground(this.DisabledForeground);
            }

            return style;
        }

        private C1Style GetSelectionStyle()
        {
            var style = new C1Style(typeof(C1View));

            // Selection does not merge the slot or day style, so only what the selection style and
            // colours set takes effect.
            style.Merge(this.SelectionStyle);

            if (this.SelectionBackground != (C1Color)null)
            {
                style.SetBackground(this.SelectionBackground);
            }

            if (this.SelectionForeground != (C1Color)null)
            {
                style.SetForeground(this.SelectionForeground);
            }

            return style;
        }
        #endregion

        #region  Slot colors         
        /// <summary>
        /// Identifies the <see cref="DayBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBackgroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(DayBackground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="DayForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayForegroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(DayForeground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="DayBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBorderBrushProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(DayBorderBrush),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="DayBorderThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBorderThicknessProperty = DependencyPropertyEx.Register<C1Calendar, C1Thickness>(
            nameof(DayBorderThickness),
            default(C1Thickness),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="DayPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayPaddingProperty = DependencyPropertyEx.Register<C1Calendar, C1Thickness>(
            nameof(DayPadding),
            default(C1Thickness),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="DayOfWeekBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekBackgroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(DayOfWeekBackground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="DayOfWeekForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekForegroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(DayOfWeekForeground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="HeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(HeaderBackground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="HeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(HeaderForeground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="SelectionBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(SelectionBackground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="SelectionForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionForegroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(SelectionForeground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="TodayBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayBackgroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(TodayBackground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="TodayForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayForegroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(TodayForeground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="DisabledForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledForegroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(DisabledForeground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Identifies the <see cref="AdjacentDayForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentDayForegroundProperty = DependencyPropertyEx.Register<C1Calendar, C1Color>(
            nameof(AdjacentDayForeground),
            default(C1Color),
            null,
            (c, o, n) => { },
            false);
        #endregion
        #endregion Styles

        #region Slot templates

        /// <summary>
        /// Identifies the <see cref="DayOfWeekSlotTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekSlotTemplateProperty = DependencyPropertyEx.Register<C1Calendar, RenderFragment<CalendarDayOfWeekSlotInfo>>(
            nameof(DayOfWeekSlotTemplate),
            default(RenderFragment<CalendarDayOfWeekSlotInfo>),
            null,
            (c, o, n) =>
            {
                c.Refresh();
            },
            false);

        /// <summary>
        /// Identifies the <see cref="DaySlotTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DaySlotTemplateProperty = DependencyPropertyEx.Register<C1Calendar, RenderFragment<CalendarDaySlotInfo>>(
            nameof(DaySlotTemplate),
            default(RenderFragment<CalendarDaySlotInfo>),
            null,
            (c, o, n) =>
            {
                c.Refresh();
            },
            false);

        /// <summary>
        /// Gets or sets the template for rendering a column header.
        /// </summary>
        [Parameter]
        public RenderFragment<CalendarDayOfWeekSlotInfo> DayOfWeekSlotTemplate
        {
            get { return (RenderFragment<CalendarDayOfWeekSlotInfo>)GetValue(DayOfWeekSlotTemplateProperty); }
            set { SetValue(DayOfWeekSlotTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template for rendering the date area.
        /// </summary>
        [Parameter]
        public RenderFragment<CalendarDaySlotInfo> DaySlotTemplate
        {
            get { return (RenderFragment<CalendarDaySlotInfo>)GetValue(DaySlotTemplateProperty); }
            set { SetValue(DaySlotTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="CalendarType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CalendarTypeProperty = DependencyPropertyEx.Register<C1Calendar, CalendarType>(
            nameof(CalendarType),
            CalendarType.Default,
            null,
            (c, o, n) => c.Refresh(),
            false);

        /// <summary>
        /// Gets or sets the type of control to use as the slot element for each date/year/month.
        /// </summary>
        [Parameter]
        public CalendarType CalendarType
        {
            get { return (CalendarType)GetValue(CalendarTypeProperty); }
            set { SetValue(CalendarTypeProperty, value); }
        }
        #endregion Slot templates

        #region Selection mode
        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyPropertyEx.Register<C1Calendar, C1SelectionMode>(
            nameof(SelectionMode),
            C1SelectionMode.Single,
            null,
            (c, o, n) => c.OnSelectionModeChanged(),
            false);

        /// <summary>
        /// Gets or sets the selection style of the hosted calendar.
        /// </summary>
        /// <remarks>
        /// When <see cref="SelectionMode"/> is <see cref="C1SelectionMode.Single"/>, a date range
        /// can't be selected. Date range can only be selected when this is
        /// <see cref="C1SelectionMode.Extended"/> or <see cref="C1SelectionMode.Multiple"/>.
        /// </remarks>
        [Parameter]
        public C1SelectionMode SelectionMode
        {
            get { return (C1SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Going back to Single mode keeps only the first selected date.
        /// </summary>
        private void OnSelectionModeChanged()
        {
            // Ensures selected dates items is valid.
            if (SelectionMode == C1SelectionMode.Single && this.SelectedDates != null &&
               this.SelectedDates.Count() > 0)
            {
                this.SelectedDates = new List<DateTime> { this.ActualSelectedDates[0] };
            }

            Refresh(true);
        }

        /// <summary>
        /// Identifies the <see cref="MaxSelectionCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxSelectionCountProperty = DependencyPropertyEx.Register<C1Calendar, int>(
            nameof(MaxSelectionCount),
            -1,
            null,
            (c, o, n) => c.OnMaxSelectionCountChanged(),
            false);

        /// <summary>
        /// Gets or sets the maximum selection count of the selected date range.
        /// </summary>
        [Parameter]
        public int MaxSelectionCount
        {
            get { return (int)GetValue(MaxSelectionCountProperty); }
            set { SetValue(MaxSelectionCountProperty, value); }
        }

        /// <summary>
        /// Cuts the existing selection down to the new limit by removing entries from the end. In
        /// Single mode everything but the first entry is removed whatever the limit. A limit of -1
        /// leaves the selection as it is.
        /// </summary>
        private void OnMaxSelectionCountChanged()
        {
            if (this.SelectedDates == null)
            {
                return;
            }
            
            var selectedDates = new List<DateTime>(this.SelectedDates);
            if (this.SelectionMode == C1SelectionMode.Single)
            {
                // The loop stops before index 0, so the first date always survives.
                for (var i = selectedDates.Count - 1; i > 0; i--)
                {
                    selectedDates.RemoveAt(i);
                }

                this.SelectedDates = selectedDates;
            }
            else if (this.SelectionMode == C1SelectionMode.Extended || this.SelectionMode == C1SelectionMode.Multiple)
            {
                if (this.MaxSelectionCount > -1)
                {
                    for (var i = selectedDates.Count - 1; i >= this.MaxSelectionCount; i--)
                    {
                        selectedDates.RemoveAt(i);
                    }

                    this.SelectedDates = selectedDates;
                }
            }

            this.Refresh();
        }
        #endregion

        #region Adjustments
        /// <summary>
        /// Keyboard cell movement exists only in month view. Other views return null, and callers
        /// must check for that.
        /// </summary>
        internal SlotMove SelectMove()
        {
            return (ViewMode == CalendarViewMode.Month) ? _elementPureCalendar.SlotMovable : null;
        }
        #endregion

        #region Navigation Button Colors

        private void OnForegroundChanged(C1Color oldValue, C1Color newValue)
        {
            Refresh(false);
            UpdateHeaderColors();
        }

        private void UpdateNavigationButtonsVisibility()
        {
            _elementHeadersPanel?.Refresh(false);
        }

        private void UpdateNavigationButtonsColors()
        {

        }

        private void UpdateNavigationButtonsOrientation()
        {

        }

        private void UpdateHeaderColors()
        {
            _elementHeadersPanel?.Refresh(false);
            UpdateNavigationButtonsColors();
        }

        #endregion

        #region Header panel colors

        /// <summary>
        /// Gets or sets the background color of day cell.
        /// </summary>
        [Parameter]
        public C1Color DayBackground
        {
            get { return (C1Color)GetValue(DayBackgroundProperty); }
            set { SetValue(DayBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets the default foreground color of date cells.
        /// </summary>
        [Parameter]
        public C1Color DayForeground
        {
            get { return (C1Color)GetValue(DayForegroundProperty); }
            set { SetValue(DayForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default border brush of day cells.
        /// </summary>
        [Parameter]
        public C1Color DayBorderBrush
        {
            get { return (C1Color)GetValue(DayBorderBrushProperty); }
            set { SetValue(DayBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default border thickness of day cells.
        /// </summary>
        [Parameter]
        public C1Thickness DayBorderThickness
        {
            get { return (C1Thickness)GetValue(DayBorderThicknessProperty); }
            set { SetValue(DayBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default padding of day cells.
        /// </summary>
        [Parameter]
        public C1Thickness DayPadding
        {
            get { return (C1Thickness)GetValue(DayPaddingProperty); }
            set { SetValue(DayPaddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of day of week cells.
        /// </summary>
        [Parameter]
        public C1Color DayOfWeekBackground
        {
            get { return (C1Color)GetValue(DayOfWeekBackgroundProperty); }
            set { SetValue(DayOfWeekBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground color of day of week cells.
        /// </summary>
        [Parameter]
        public C1Color DayOfWeekForeground
        {
            get { return (C1Color)GetValue(DayOfWeekForegroundProperty); }
            set { SetValue(DayOfWeekForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of header.
        /// </summary>
        [Parameter]
        public C1Color HeaderBackground
        {
            get { return (C1Color)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground color of header.
        /// </summary>
        [Parameter]
        public C1Color HeaderForeground
        {
            get { return (C1Color)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of selected day cell.
        /// </summary>
        [Parameter]
        public C1Color SelectionBackground
        {
            get { return (C1Color)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground color of selected day cell.
        /// </summary>
        [Parameter]
        public C1Color SelectionForeground
        {
            get { return (C1Color)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of today's date cell.
        /// </summary>
        [Parameter]
        public C1Color TodayBackground
        {
            get { return (C1Color)GetValue(TodayBackgroundProperty); }
            set { SetValue(TodayBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground color of today's date cell.
        /// </summary>
        [Parameter]
        public C1Color TodayForeground
        {
            get { return (C1Color)GetValue(TodayForegroundProperty); }
            set { SetValue(TodayForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground color of disabled dates.
        /// </summary>
        [Parameter]
        public C1Color DisabledForeground
        {
            get { return (C1Color)GetValue(DisabledForegroundProperty); }
            set { SetValue(DisabledForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground color of day cells which are not in this month.
        /// </summary>
        [Parameter]
        public C1Color AdjacentDayForeground
        {
            get { return (C1Color)GetValue(AdjacentDayForegroundProperty); }
            set { SetValue(AdjacentDayForegroundProperty, value); }
        }
        #endregion Header panel colors

        #region Dependency property access

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }
        #endregion Dependency property access

        /// <summary>
        /// Selected dates with their time of day removed. When SelectedDates is null, a lone
        /// SelectedDate is used instead. That fallback keeps its time part, so a SelectedDate with
        /// a time may not match a day cell.
        /// </summary>
        internal IReadOnlyList<DateTime> ActualSelectedDates
        {
            get
            {
                var dates = this.SelectedDates != null
                            ? this.SelectedDates.Select(d => d.Date).ToArray()
                            : NoSelectedDates;

                if (dates == NoSelectedDates && this.SelectedDate.HasValue)
                {
                    return new DateTime[] { this.SelectedDate.Value };
                }
                
                return dates;
            }
        }

        private bool IsUIInitialized { get; set; }

        #region Lifetime
        /// <summary>
        /// Initialize a new instance of <see cref="C1Calendar"/>.
        /// </summary>
        public C1Calendar()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseManager.Validate();
            this.InitializeModel();
        }

        /// <inheritdoc/>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                this.IsUIInitialized = true;
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (this.IsDisposed)
            {
                return;
            }

            base.Dispose(disposing);
            if (disposing)
            {
                if (this.IsUIInitialized)
                {
                    IsUIInitialized = false;
                }
            }
        }

        /// <summary>
        /// Each actual style is computed lazily through a cached value. The chain depends on this:
        /// for example, GetAdjacentStyle reads ActualDayStyle, which in turn reads ActualSlotStyle.
        /// </summary>
        private void InitializeModel()
        {
            this.PreviousDisplayDate = DateTime.Today;

            // cache
            this._actualSlotStyle = new CachedValue<C1Style>(this.GetSlotStyle);
            this._actualHeaderStyle = new CachedValue<C1Style>(this.GetHeaderStyle);
            this._actualDayOfWeekStyle = new CachedValue<C1Style>(this.GetDayOfWeekStyle);
            this._actualDayStyle = new CachedValue<C1Style>(this.GetDayStyle);
            this._actualAdjacentStyle = new CachedValue<C1Style>(this.GetAdjacentStyle);
            this._actualDisabledStyle = new CachedValue<C1Style>(this.GetDisabledStyle);
            this._actualTodayStyle = new CachedValue<C1Style>(this.GetTodayStyle);
            this._actualMonthStyle = new CachedValue<C1Style>(this.GetMonthStyle);
            this._actualDisabledMonthStyle = new CachedValue<C1Style>(this.GetDisabledMonthStyle);
            this._actualYearStyle = new CachedValue<C1Style>(this.GetYearStyle);
            this._actualAdjacentYearStyle = new CachedValue<C1Style>(this.GetAdjacentYearStyle);
            this._actualDisabledYearStyle = new CachedValue<C1Style>(this.GetDisabledYearStyle);
            this._actualSelectionStyle = new CachedValue<C1Style>(this.GetSelectionStyle);

            // Sets a default header month format. Because this runs in the constructor, any format
            // the caller supplies as a parameter replaces it.
            this.HeaderMonthFormat = MONTH_FORMAT;
        }
        #endregion

        #region Fileds

        #region Adjustments

        private bool _isDragging;

        /// <summary>
        /// Maps each possible first day of the week to a 1-based column for every weekday. Every
        /// inner map must cover all seven days, because the grid builders index it with whatever
        /// weekday a date has.
        /// </summary>
        private readonly IDictionary<DayOfWeek, IDictionary<DayOfWeek, int>> _colMap =
            new ConcurrentDictionary<DayOfWeek, IDictionary<DayOfWeek, int>>
            {
                [DayOfWeek.Sunday] = new ConcurrentDictionary<DayOfWeek, int>
                {
                    [DayOfWeek.Sunday] = 1,
                    [DayOfWeek.Monday] = 2,
                    [DayOfWeek.Tuesday] = 3,
                    [DayOfWeek.Wednesday] = 4,
                    [DayOfWeek.Thursday] = 5,
                    [DayOfWeek.Friday] = 6,
                    [DayOfWeek.Saturday] = 7
                },
                [DayOfWeek.Monday] = new ConcurrentDictionary<DayOfWeek, int>
                {
                    [DayOfWeek.Monday] = 1,
                    [DayOfWeek.Tuesday] = 2,
                    [DayOfWeek.Wednesday] = 3,
                    [DayOfWeek.Thursday] = 4,
                    [DayOfWeek.Friday] = 5,
                    [DayOfWeek.Saturday] = 6,
                    [DayOfWeek.Sunday] = 7
                },
                [DayOfWeek.Tuesday] = new ConcurrentDictionary<DayOfWeek, int>
                {
                    [DayOfWeek.Tuesday] = 1,
                    [DayOfWeek.Wednesday] = 2,
                    [DayOfWeek.Thursday] = 3,
                    [DayOfWeek.Friday] = 4,
                    [DayOfWeek.Saturday] = 5,
                    [DayOfWeek.Sunday] = 6,
                    [DayOfWeek.Monday] = 7
                },
                [DayOfWeek.Wednesday] = new ConcurrentDictionary<DayOfWeek, int>
                {
                    [DayOfWeek.Wednesday] = 1,
                    [DayOfWeek.Thursday] = 2,
                    [DayOfWeek.Friday] = 3,
                    [DayOfWeek.Saturday] = 4,
                    [DayOfWeek.Sunday] = 5,
                    [DayOfWeek.Monday] = 6,
                    [DayOfWeek.Tuesday] = 7
                },
                [DayOfWeek.Thursday] = new ConcurrentDictionary<DayOfWeek, int>
                {
                    [DayOfWeek.Thursday] = 1,
                    [DayOfWeek.Friday] = 2,
                    [DayOfWeek.Saturday] = 3,
                    [DayOfWeek.Sunday] = 4,
                    [DayOfWeek.Monday] = 5,
                    [DayOfWeek.Tuesday] = 6,
                    [DayOfWeek.Wednesday] = 7
                },
                [DayOfWeek.Friday] = new ConcurrentDictionary<DayOfWeek, int>
                {
                    [DayOfWeek.Friday] = 1,
                    [DayOfWeek.Saturday] = 2,
                    [DayOfWeek.Sunday] = 3,
                    [DayOfWeek.Monday] = 4,
                    [DayOfWeek.Tuesday] = 5,
                    [DayOfWeek.Wednesday] = 6,
                    [DayOfWeek.Thursday] = 7
                },
                [DayOfWeek.Saturday] = new ConcurrentDictionary<DayOfWeek, int>
                {
                    [DayOfWeek.Saturday] = 1,
                    [DayOfWeek.Sunday] = 2,
                    [DayOfWeek.Monday] = 3,
                    [DayOfWeek.Tuesday] = 4,
                    [DayOfWeek.Wednesday] = 5,
                    [DayOfWeek.Thursday] = 6,
                    [DayOfWeek.Friday] = 7
                }
            };
        #endregion
        #endregion Files

        #region Selection
        private DateTime? _oldSelectedDate;

        private DateTime? _anchorDate;

        /// <summary>
        /// A null date clears both the single and the multiple selection. A value goes through the
        /// main routine with no modifiers, which replaces the selection.
        /// </summary>
        internal void Select(DateTime? date)
        {
            if (date.HasValue)
            {
                Select(date.Value, false, false, false);
            }
            else
            {
                SelectedDate = null;
                SelectedDates = null;
            }
        }

        internal void Select(DateTime date, MouseEventArgs arg = null)
        {
            // A mouse click counts as a tap, which toggles the date when SelectionMode is
            // Multiple.
            Select(date, arg.IsMouseCtrlPressed(), arg.IsMouseShiftPressed(), isTapped: true);
        }

        internal void Select(DateTime date, KeyboardEventArgs arg = null)
        {
            Select(date, KeyboardEx.IsCtrlPressed(arg), arg.IsShiftPressed());
        }

        /// <summary>
        /// The central selection routine. It decides between replacing, toggling and range
        /// selection from the selection mode and the modifier keys, then writes SelectedDates
        /// followed by SelectedDate. Re-entry while a change is in progress is ignored, because
        /// setting those properties fires change callbacks that can lead back here.
        /// </summary>
        internal void Select(
            DateTime date,
            bool isCtrlPressed = false,
            bool isShiftPressed = false,
            bool isTapped = false
        )
        {
            if (_changingSelection)
            {
                return;
            }

            try
            {
                _changingSelection = true;
                // In Multiple mode a plain tap toggles a date just like Ctrl does. In Extended
                // mode only Ctrl toggles, and a plain click replaces the selection.
                var ctrlMouseMode = SelectionMode == C1SelectionMode.Multiple && (isCtrlPressed || isTapped)
                                  || SelectionMode == C1SelectionMode.Extended && isCtrlPressed;
                
                // Shift only means range selection when more than one date may be selected. In
                // Single mode it is ignored.
                var shift = SelectionMode != C1SelectionMode.Single && isShiftPressed;
                var single = SelectionMode == C1SelectionMode.Single || !ctrlMouseMode && !shift;

                // create the selectedDate list
                const bool clean = true;
                var dates = new List<DateTime>();
                // Both a single pick and a Shift range start from an empty list: a Shift click
                // rebuilds the whole range instead of adding to what was there.
                if (single || (shift && clean))
                {
                    dates = new List<DateTime>();
                }
                else
                {
                    // Makes sure SelectedDates is not null before it is copied for the toggle
                    // case.
                    if (SelectedDates == null)
                    {
                        SelectedDates = new List<DateTime>();
                    }

                    dates = new List<DateTime>(SelectedDates);
                }

                if (shift) // handle shift
                {
                    // The range bounds come from the first and last entries of the current list,
                    // not its minimum and maximum. That list is built in ascending order, except
                    // when a reversed range was built, in which case its first entry is the later
                    // date. With nothing selected, the range is anchored on SelectedDate, or else
                    // on the clicked date itself.
                    DateTime firstDate = SelectedDates == null || SelectedDates.Any() == false ? (SelectedDate ?? date) : this.ActualSelectedDates.First();
                    DateTime lastDate = SelectedDates == null || SelectedDates.Any() == false ? (SelectedDate ?? date) : this.ActualSelectedDates.Last();
                    // if clicked before pre-selected dates
                    if (_oldSelectedDate == null) { _oldSelectedDate = firstDate; }
                    bool isOppo = false;

                    // if the date which is clicked is preceding the first date
                    if (date < firstDate)
                    {
                        // If the earlier click was after the first date, the range flips. The old
                        // first date becomes the end, and dates are added counting down from it.
                        if (_oldSelectedDate > firstDate)
                        {
                            lastDate = firstDate;
                            isOppo = true;
                        }
                        firstDate = date;
                    }
                    // if the date which is clicked is later than the last date
                    else if (date > lastDate)
                    {
                        lastDate = date;
                    }
                    else if (date > _oldSelectedDate)
                    {
                        firstDate = date;
                    }
                    else if (date < lastDate)
                    {
                        lastDate = date;
                    }

                    _oldSelectedDate = date;

                    // Counts days inclusively. Example: from the 3rd to the 7th gives 4 + 1 = 5
                    // dates. MaxSelectionCount of -1 means no limit.
                    int delta = (lastDate - firstDate).Days + 1;
                    var maxSelectionCount = this.MaxSelectionCount == -1 ? int.MaxValue : this.MaxSelectionCount;
                    for (var i = 0; i < delta; i++)
                    {
                        // Stops at the limit, keeping the dates nearest the start. In a flipped
                        // range that start is the later end.
                        if (i == maxSelectionCount)
                        {
                            break;
                        }

                        if (isOppo)
                        {
                            dates.Add(lastDate.AddDays(-i));
                        }
                        else
                        {
                            dates.Add(firstDate.AddDays(i));
                        }
                    }
                }
                else if (dates.Contains(date))
                {
                    dates.Remove(date);
                }
                else if (dates.Count < this.MaxSelectionCount || this.MaxSelectionCount == -1)
                {
                    dates.Add(date);
                    _oldSelectedDate = date;
                }

                // update
                this.SelectedDates = dates;
                // SelectedDate is set after SelectedDates. _changingSelection is true at this
                // point, so OnSelectedDateChanged does not overwrite the list built above, though
                // it still moves DisplayDate to the clicked date. If the last date was toggled
                // off, SelectedDate becomes null.
                this.SelectedDate = this.SelectedDates.Any() ? date : default(DateTime?);

                // fire event
                if (OnSelectionChanged != null && dates.Any())
                {
                    OnSelectionChanged(this, new CalendarSelectionChangedEventArgs(date));
                }
                if (this.SelectedDateChanged.HasDelegate)
                {
                    this.SelectedDateChanged.InvokeAsync(date);
                }

                // update
                Refresh(true);
            }
            finally
            {
                // Cleared in finally, so an exception inside the selection does not block every
                // later selection.
                _changingSelection = false;
            }
        }

        #region Data provider
        internal void HandleSlotMoving(KeyboardEventArgs e)
        {
            string key = KeyboardEx.GetKey(e);

            // Arrow keys with Ctrl held are not used for moving between cells.
            if (KeyboardEx.IsCtrlPressed(e))
            {
                return;
            }
            else if (key == "ArrowDown")
            {
                this.SelectMove()?.MoveDown();
            }
            else if (key == "ArrowUp")
            {
                this.SelectMove()?.MoveUp();
            }
            else if (key == "ArrowLeft")
            {
                this.SelectMove()?.MoveLeft();
            }
            else if (key == "ArrowRight")
            {
                this.SelectMove()?.MoveRight();
            }
            return;
        }

        internal void HandleSlotMoved(KeyboardEventArgs e)
        {
            // Submits the move with the key event and then resets the movement state.
            this.SelectMove()?.Submit(e).Reset();
        }

        internal void HandleFocusOut()
        {
            this.SelectMove()?.Reset();
        }
        #endregion

        /// <summary>
        /// A month format without era.
        /// </summary>
        internal const string MONTH_FORMAT = "MMM";

        /// <summary>
        /// A year format without era.
        /// </summary>
        internal const string YEAR_FORMAT = "yyyy";

        /// <summary>
        /// A year format with era.
        /// </summary>
        internal const string YEAR_FORMAT_WITH_ERA = "gyyyy";
        #endregion

        #region Skip

        private bool _skipEvent;
        #endregion

        /// <summary>
        /// Gets the minimum DateRange width of <see cref="C1Calendar"/>.
        /// </summary>
        internal const double PanelMinWidth = 280d;

        /// <summary>
        /// Gets the minimum DateRange height of <see cref="C1Calendar"/>.
        /// </summary>
        internal const double PanelMinHeight = 275d;

        private const int YEAR_COLUMNS = 4;

        private const int YEAR_ROWS = 3;

        private const int DECADE_COLUMNS = 4;

        private const int DECADE_ROWS = 3;

        #region Views
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenElement(1, "div");
            // A TabIndex of -1 is used when none is set, so the element can receive focus for
            // keyboard input without joining the tab order.
            builder.AddAttribute(2, "tabindex", this.TabIndex?.ToString() ?? "-1");
            builder.AddAttribute(3, "class", "c1-calendar");
            var calculatedStyle = new C1Style()
            {
                ["display"] = $"inline-grid",
                ["grid-template-rows"] = CreateCalendarLayout(),
                ["min-width"] = $"{PanelMinWidth}px",
                ["min-height"] = $"{PanelMinHeight}px",
                ["width"] = $"{PanelMinWidth}px",
                ["height"] = $"{PanelMinHeight}px",
            };
            // The user's Style is merged last, so it can override the fixed minimum size and grid
            // settings.
            calculatedStyle.Merge(this.Style);
            builder.AddAttribute(4, "style", calculatedStyle);

            if (this.ShowHeader)
            {
                builder.AddContent(5, treeBuilder =>
                {
                    treeBuilder.OpenComponent<CalendarHeadersPanel>(1);
                    treeBuilder.AddComponentReferenceCapture(3, obj =>
                    {
                        if (obj is CalendarHeadersPanel guy)
                        {
                            _elementHeadersPanel = guy;
                            _elementHeadersPanel.Calendar = this;
                        }
                    });
                    treeBuilder.CloseComponent();
                });
            }

            if (this.ViewMode == CalendarViewMode.Month)
            {
                builder.AddContent(7, (treeBuilder) =>
                {
                    treeBuilder.OpenComponent<PureCalendar>(1);
                    treeBuilder.AddComponentReferenceCapture(3, obj =>
                    {
                        if (obj is PureCalendar calendar)
                        {
                            calendar.Calendar = this;
                            _elementPureCalendar = calendar;
                        }
                    });
                    treeBuilder.CloseComponent();
                });
            }

            else if (this.ViewMode == CalendarViewMode.Year)
            {
                // Year and decade views put a clickable year slot above the panel. Clicking it
                // switches to decade view.
                builder.AddContent(9, new RenderFragment(CreateSelectedYearSlot));
                builder.AddContent(9, treeBuilder =>
                {
                    treeBuilder.OpenComponent<CalendarMonthsPanel>(1);
                    treeBuilder.AddComponentReferenceCapture(3, obj =>
                    {
                        if (obj is CalendarMonthsPanel panel)
                        {
                            _elementMonthsPanel = panel;
                            _elementMonthsPanel.Calendar = this;
                        }
                    });
                    treeBuilder.CloseComponent();
                });
            }
            else if (this.ViewMode == CalendarViewMode.Decade)
            {
                builder.AddContent(9, new RenderFragment(CreateSelectedYearSlot));
                builder.AddContent(9, treeBuilder =>
                {
                    treeBuilder.OpenComponent<CalendarYearsPanel>(1);
                    treeBuilder.AddComponentReferenceCapture(3, obj =>
                    {
                        if (obj is CalendarYearsPanel panel)
                        {
                            _elementYearsPanel = panel;
                            _elementYearsPanel.Calendar = this;
                        }
                    });
                    treeBuilder.CloseComponent();
                });
            }

            // The element reference is captured so InitializeAsync can pass it to the script
            // initialisation.
            builder.AddElementReferenceCapture(10, (calendarReference) => CalendarElementReference = calendarReference);

            void CreateSelectedYearSlot(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder tree)
            {
                tree.OpenComponent<Slot>(1);
                tree.AddAttribute(2, "style", new C1Style() { ["width"] = CalendarPanel.CalculatePanelWidth(this) });
                tree.AddAttribute(8, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this,
                    new Action<MouseEventArgs>((MouseEventArgs mouseEventArgs) =>
                    {
                        this.ChangeViewMode(CalendarViewMode.Decade);
                    })));
                tree.AddAttribute(7, "Content", (Microsoft.AspNetCore.Components.RenderFragment)
                    ((RenderTreeBuilder renderTreeBuilder) =>
                    {
                        renderTreeBuilder.AddContent(0, this.DisplayDate.Year.ToString());
                    }));
                tree.CloseComponent();
            }

            builder.CloseElement(); // div
            // Sequence numbers restart at 100 after the main element is closed, so they stay
            // distinct from the ones used inside it.
            builder.OpenComponent<C1View.RenderSynchronizer>(100);
            builder.CloseComponent();
        }

        /// <summary>
        /// The row template follows what is rendered: a header row if it is shown, then either one
        /// auto row for the month view, or a year slot row followed by an auto row. The header
        /// height is used when it is set, otherwise 35px.
        /// </summary>
        private string CreateCalendarLayout()
        {
            StringBuilder sb = new StringBuilder();
            if (this.ShowHeader)
            {
                sb.Append(this.ActualHeaderStyle?.Height != null ? $"{this.ActualHeaderStyle?.Height} " : "35px ");
            }
            if (this.ViewMode == CalendarViewMode.Month)
            {
                sb.Append(@"auto");
            }
            else if (this.ViewMode == CalendarViewMode.Year)
            {
                sb.Append(this.ActualHeaderStyle?.Height != null ? $"{this.ActualHeaderStyle?.Height} auto" : "35px auto");
            }
            else if (this.ViewMode == CalendarViewMode.Decade)
            {
                sb.Append(this.ActualHeaderStyle?.Height != null ? $"{this.ActualHeaderStyle?.Height} auto" : "35px auto");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Code to be executed after initialized.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            LicenseManager.Validate();
            
        }

        /// <summary>
        /// Code to be executed before rendering the control.
        /// </summary>
        /// <returns></returns>
        protected override async Task InitializeAsync()
        {
            ComponentReference = new C1CalendarReference(this);
            // Hands the script the rendered element and a .NET reference to this calendar. The
            // reference wraps a new C1CalendarReference made on each call.
            await Js.InvokeVoidAsync("C1Calendar.init", new object[2] { CalendarElementReference, DotNetObjectReference.Create(ComponentReference) });
        }

        internal void ChangeViewMode(CalendarViewMode mode)
        {
            this.ViewMode = mode;
        }

        /// <summary>
        /// Gets the panel to which is bound current <see cref="C1Calendar"/>.
        /// </summary>
        private C1CalendarReference ComponentReference { get; set; }

        /// <summary>
        /// Refresh the appearance of <see cref="C1Calendar"/>.
        /// </summary>
        public void Refresh()
        {
            this.Refresh(keepSlotContent: false);
        }

        /// <summary>
        /// With keepSlotContent set, only the child panels are refreshed. Otherwise the calendar
        /// itself is also invalidated so it renders again.
        /// </summary>
        internal void Refresh(bool keepSlotContent)
        {
            void RefreshPanels()
            {
                this._elementPureCalendar?.Refresh(false);
                this._elementHeadersPanel?.Refresh(false);
                this._elementDaysPanel?.Refresh(false);
                this._elementMonthsPanel?.Refresh(false);
                this._elementYearsPanel?.Refresh(false);
            }

            void RefreshAll()
            {
                RefreshPanels();

                base.Invalidate();
            }

            if (keepSlotContent)
            {
                RefreshPanels();
            }
            else
            {
                RefreshAll();
            }
        }

        /// <summary>
        /// Navigate the <see cref="C1Calendar"/> to previous time.
        /// </summary>
        internal void GoBack()
        {
            switch (this.ViewMode)
            {
                case CalendarViewMode.Month:
                    this.DisplayDate = this.ActualDisplayDate.AddMonths(-1);
                    break;
                case CalendarViewMode.Year:
                    this.DisplayDate = this.ActualDisplayDate.AddYears(-1);
                    break;
                case CalendarViewMode.Decade:
                    // A decade step is ten years from the display date, not the jump to the next
                    // decade start. The view snaps to a decade when the year grid is built.
                    this.DisplayDate = this.ActualDisplayDate.AddYears(-10);
                    break;
            }
        }

        /// <summary>
        /// Navigate the <see cref="C1Calendar"/> to next time.
        /// </summary>
        internal void GoForward()
        {
            switch (this.ViewMode)
            {
                case CalendarViewMode.Month:
                    this.DisplayDate = this.ActualDisplayDate.AddMonths(+1);
                    break;
                case CalendarViewMode.Year:
                    this.DisplayDate = this.ActualDisplayDate.AddYears(+1);
                    break;
                case CalendarViewMode.Decade:
                    this.DisplayDate = this.ActualDisplayDate.AddYears(+10);
                    break;
            }
        }

        /// <summary>
        /// Navigate to current date.
        /// </summary>
        internal void GoPresent()
        {
            this.DisplayDate = DateTime.Today;
        }

        /// <summary>
        /// Navigate to specified year.
        /// </summary>
        internal void GoToYear(int year)
        {
            // Moves by a year offset instead of building a new date, so the month and day are
            // kept. AddYears turns 29 February into 28 February in a year that is not a leap year.
            int offsetYears = year - this.ActualDisplayDate.Year;
            this.DisplayDate = this.ActualDisplayDate.AddYears(offsetYears);
        }

        /// <summary>
        /// Navigate to specified month.
        /// </summary>
        internal void GoToMonth(int month)
        {
            // AddMonths clamps the day to the end of the target month. Example: 31 January to
            // month 4 gives 30 April.
            int offsetMonths = month - this.ActualDisplayDate.Month;
            this.DisplayDate = this.ActualDisplayDate.AddMonths(offsetMonths);
        }

        #region Contents

        #region Days of week

        /// <summary>
        /// Gets all of the day of week slots.
        /// </summary>
        /// <returns>
        /// Returns the <see cref="IEnumerable{CalendarDayOfWeekSlotInfo}"/> of all the day of week slots.
        /// </returns>
        internal IEnumerable<CalendarDayOfWeekSlotInfo> GetDayOfWeekSlots()
        {
            DayOfWeek firstDayOfWeek = this.ActualFirstDayOfWeek;
            // Vertical layout gives one set of seven headers. Horizontal layout gives fourteen, at
            // columns -7 to 6, one set for each of two neighbouring grids.
            int c = this.Orientation == CalendarOrientation.Vertical ? 7 : 14;

            int index = this.Orientation == CalendarOrientation.Vertical ? 0 : -7;

            for (int i = index; i < index + c; i++)
            {
                yield return new CalendarDayOfWeekSlotInfo(this)
                {
                    Row = 0,
                    Column = i,
                    DayOfWeek = (DayOfWeek)(((int)firstDayOfWeek + i + 7) % 7),
                    Month = ActualDisplayDate.Month,
                    Year = ActualDisplayDate.Year
                };
            }
        }
        #endregion

        #region Days
        /// <summary>
        /// Each inner map gives column 7 to the seventh day of a week that starts on
        /// firstDayOfWeek, so that entry is the last day of the week.
        /// </summary>
        internal DayOfWeek GetLastDayOfWeek(DayOfWeek firstDayOfWeek)
        {
            return _colMap[firstDayOfWeek].First(kv => kv.Value == 7).Key;
        }

        /// <summary>
        /// Builds the day cells for one month, padded out to whole weeks. Row numbers start at 1,
        /// because row 0 belongs to the day-of-week header. Columns run 1 to 7 and come from
        /// _colMap for the actual first day of the week.
        /// </summary>
        private IEnumerable<CalendarDaySlotInfo> GetDaySlots(int year, int month, int mainColumn = 0, int mainRow = 0)
        {
            var firstDay = new DateTime(year, month, 1);
            var lastDay = firstDay.AddMonths(1).AddDays(-1);
            // Steps back to the start of the week that holds the 1st. For example, with Monday
            // first and the 1st on a Wednesday, the map gives 3, so the grid starts two days
            // earlier, on Monday.
            var startDate = firstDay.AddDays(-_colMap[this.ActualFirstDayOfWeek][firstDay.DayOfWeek] + 1);
            // Steps forward to the end of the week that holds the last day. For example, with
            // Monday first and the last day on a Friday, the map gives 5, so 7 - 5 = 2 days are
            // added and the grid ends on Sunday.
            var endDate = lastDay.AddDays(+7 - _colMap[this.ActualFirstDayOfWeek][lastDay.DayOfWeek]);
            var pointer = startDate;

            if (this.ShowAdjacentDay)
            {
                // TotalDays is one less than the number of cells. A month that fills exactly five
                // weeks gives 34 here.
                var day = (endDate - startDate).TotalDays;

                // Tops the grid up to 42 cells (six rows of seven), so every month takes the same
                // height when adjacent days are shown. Example: 34 gives 35 + 6 - 34 = 7 extra
                // days. A month that already spans six weeks gives 41, which adds nothing.
                var days = 35 + 6 - day;

                endDate = endDate.AddDays((int)days);
            }

            int row = 1;
            while (pointer <= endDate)
            {
                // The column is looked up again for each date rather than counted up, so it always
                // matches the weekday even after the grid wraps to a new row.
                int col = _colMap[this.ActualFirstDayOfWeek][pointer.DayOfWeek];
                yield return new CalendarDaySlotInfo(this)
                {
                    Row = row,
                    Column = col,
                    MainColumn = mainColumn,
                    MainRow = mainRow,
                    Date = pointer,
                    IsAdjacent = pointer.Month != month || pointer.Year != year
                };

                var next = pointer.AddDays(1);

                // Column 7 is the last column of a week, so the next date starts a new row.
                if (col % 7 == 0)
                {
                    row++;
                }

                pointer = next;
            }
        }

        /// <summary>
        /// Concatenates the grids of ActualMonthCount consecutive months, starting at the display
        /// month. Each month is tagged with a 1-based MainColumn when horizontal or MainRow when
        /// vertical, so panels can place the grids side by side or stacked.
        /// </summary>
        internal IList<CalendarDaySlotInfo> GetDaySlots()
        {
            var slots = new List<CalendarDaySlotInfo>();
            var displayDate = this.ActualDisplayDate;
            for (var i = 0; i < this.ActualMonthCount; i++)
            {
                var mainRow = 0;
                var mainColumn = 0;
                switch (this.Orientation)
                {
                    case CalendarOrientation.Horizontal:
                        mainColumn = i + 1;
                        break;
                    case CalendarOrientation.Vertical:
                        mainRow = i + 1;
                        break;
                }
                var daySlots = this.GetDaySlots(displayDate.Year, displayDate.Month, mainColumn, mainRow);
                // The Concat result is materialised on each pass so that the lazy GetDaySlots
                // iterator for this month runs with the current displayDate.
                slots = slots.Concat(daySlots).ToList();

                displayDate = displayDate.AddMonths(1);
            }

            return slots;
        }
        #endregion

        #region Months
        static DateTime GetFirstDateOfWeek(DateTime date, DayOfWeek firstDayOfWeek)
        {
            while (date.DayOfWeek != firstDayOfWeek)
            {
                date = date.AddDays(-1);
            }
            return date;
        }

        /// <summary>
        /// Builds three rows of four months for the displayed year, plus the year before and the
        /// year after. Vertical layout stacks the three years as rows -3 to 5. Horizontal layout
        /// puts them side by side as columns -4 to 7.
        /// </summary>
        internal IEnumerable<CalendarMonthSlotInfo> GetMonthsSlots()
        {
            if (Orientation == CalendarOrientation.Vertical)
            {
                for (int i = -3; i < 6; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        // (i + 3) % 3 turns rows -3..5 into 0,1,2 repeating, so each year block
                        // holds months 1 to 12. Example: i = -1, j = 2 gives 2*4 + 2 + 1 = month
                        // 11 of the previous year.
                        int month = (i + 3) % 3 * 4 + j + 1;
                        int year = ActualDisplayDate.Year + (i < 0 ? -1 : (i < 3 ? 0 : 1));
                        yield return new CalendarMonthSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Month = month,
                            Year = year
                        };
                    }
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int j = -4; j < 8; j++)
                    {
                        // (j + 4) % 4 folds columns -4..7 into 0..3 for each year block. Example:
                        // i = 1, j = 5 gives 4 + 1 + 1 = month 6 of the next year.
                        int month = i * 4 + (j + 4) % 4 + 1;
                        int year = ActualDisplayDate.Year + (j < 0 ? -1 : (j < 4 ? 0 : 1));
                        yield return new CalendarMonthSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Month = month,
                            Year = year
                        };
                    }
                }
            }
        }
        #endregion

        #region Years
        /// <summary>
        /// Builds year cells in blocks of twelve, starting at a multiple of four at or below each
        /// decade start. The middle block is for the displayed decade, with one block before it and
        /// one after. IsInDecade marks the years that belong to the decade each block is for; the
        /// rest are padding.
        /// </summary>
        internal IEnumerable<CalendarYearSlotInfo> GetYearSlots()
        {
            var newDisplayMonthDate = this.ActualDisplayDate;
            var currentYear = newDisplayMonthDate.Year;
            var currentDecade = GetDecade(currentYear);

            var start = GetFirstYear(currentDecade);
            var previousDecadeStart = GetFirstYear(currentDecade - 10);
            var startNextDecade = GetFirstYear(currentDecade + 10);

            var totalRows = 0;
            var current = 0;

            if (Orientation == CalendarOrientation.Vertical)
            {
                // Decade starts that are multiples of ten differ by 10, and aligning them down to
                // multiples of four makes the gap 8 or 12. Example: display year 2023 gives decade
                // 2020, start 2020, previous start 2008, so frontOffset = 12 / 4 = 3 rows.
                int frontOffset = (start - previousDecadeStart) / 4;
                // The rows from the current block start to the next block start, plus three rows
                // to show the following block. Example: 2020 to 2028 gives 2 + 3 = 5 rows.
                totalRows = (startNextDecade - start) / 4 + 3;
                current = previousDecadeStart;

                // In vertical layout, current only counts up from previousDecadeStart across every
                // row. Years therefore run on without a gap, and the block sizes follow
                // frontOffset and totalRows rather than a fixed twelve.
                for (int i = -frontOffset; i < totalRows; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = current,
                            IsInDecade = GetDecade(current) == currentDecade
                        };
                        current++;
                    }
                }
            }
            else
            {
                current = previousDecadeStart;
                for (int i = 0; i < 3; i++)
                {
                    for (int j = -4; j < 0; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = current,
                            IsInDecade = GetDecade(current) == currentDecade - 10
                        };
                        current++;
                    }
                }

                current = start;
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = current,
                            IsInDecade = GetDecade(current) == currentDecade
                        };
                        current++;
                    }
                }

                current = startNextDecade;
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 4; j < 8; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = current,
                            IsInDecade = GetDecade(current) == currentDecade + 10
                        };
                        current++;
                    }
                }
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Rounds a year down to a multiple of four, so a block of four columns starts aligned.
        /// Example: 2010 gives 2008. A negative argument would round toward zero, but years here
        /// stay positive.
        /// </summary>
        int GetFirstYear(int currentYear)
        {
            return currentYear - currentYear % 4;
        }

        /// <summary>
        /// Example: 2023 gives 2020.
        /// </summary>
        static int GetDecade(int currentYear)
        {
            return (currentYear / 10) * 10;
        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Updates the <see cref="SelectedDates"/> without raising <see cref="OnSelectionChanged"/>.
        /// </summary>
        internal void UpdateSelectedDates(IEnumerable<DateTime> dates)
        {
            // _skipEvent is cleared in finally, so an exception while setting dates does not leave
            // it set.
            try
            {
                _skipEvent = true;
                this.SelectedDates = dates;
                Refresh(true);
            }
            finally
            {
                _skipEvent = false;
            }
        }

        #region  Module
        private PureCalendar _elementPureCalendar;
        private CalendarHeadersPanel? _elementHeadersPanel;
        private CalendarDaysPanel? _elementDaysPanel;
        private CalendarMonthsPanel? _elementMonthsPanel;
        private CalendarDaysOfWeekPanel? _elementDaysOfWeekPanel;
        private CalendarYearsPanel? _elementYearsPanel;
        #endregion  Module
    }
}

/*
 * Shows a calendar one page at a time in month, year or decade mode. Each page is built from the
 * displayed date by the Get*Slots and Get*Slot methods, which also describe the neighbouring pages
 * placed just off-screen. Property change callbacks invalidate the cached composite styles and
 * call Refresh, which resets the active panel's translation and asks each template panel to
 * refresh. Navigation always goes through DisplayDate, whose change callback repaints and updates
 * the prev/next buttons; the async wrappers first animate under a semaphore. Selection goes
 * through Select, which builds the new list, shows it to SelectionChanging handlers and writes
 * SelectedDates and SelectedDate under a reentrancy flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.CodeGeneration;
using C1.WinUI.Core;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Windows.Foundation;
using Windows.System;
using FontStyle = Windows.UI.Text.FontStyle;
using FontWeight = Windows.UI.Text.FontWeight;

namespace C1.WinUI.Calendar
{
    /// <summary>
    /// The C1Calendar allows to view or select date.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "HeadersPanel", Type = typeof(CalendarHeadersPanel))]
    [C1TemplatePart(Name = "DaysPanel", Type = typeof(CalendarDaysPanel))]
    [C1TemplatePart(Name = "MonthsPanel", Type = typeof(CalendarMonthsPanel))]
    [C1TemplatePart(Name = "DaysOfWeekPanel", Type = typeof(CalendarDaysOfWeekPanel))]
    [C1TemplatePart(Name = "YearsPanel", Type = typeof(CalendarYearsPanel))]
    [C1TemplatePart(Name = "NextButton", Type = typeof(C1Button))]
    [C1TemplatePart(Name = "PrevButton", Type = typeof(C1Button))]
    [C1TemplatePart(Name = "HeaderView", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "DaysView", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "DaysOfWeekView", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "MonthView", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "YearView", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "DecadeView", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "HeadersPanel", Type = typeof(CalendarHeadersPanel))]
    [TemplatePart(Name = "DaysPanel", Type = typeof(CalendarDaysPanel))]
    [TemplatePart(Name = "MonthsPanel", Type = typeof(CalendarMonthsPanel))]
    [TemplatePart(Name = "DaysOfWeekPanel", Type = typeof(CalendarDaysOfWeekPanel))]
    [TemplatePart(Name = "YearsPanel", Type = typeof(CalendarYearsPanel))]
    [TemplatePart(Name = "NextButton", Type = typeof(C1Button))]
    [TemplatePart(Name = "PrevButton", Type = typeof(C1Button))]
    [TemplatePart(Name = "HeaderView", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "DaysView", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "DaysOfWeekView", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "MonthView", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "YearView", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "DecadeView", Type = typeof(FrameworkElement))]
    public partial class C1Calendar : C1View, IComponent
    {
        #region Fields

        // Each composite style is produced by its Get*Style factory, wired in InitializeModel, and
        // Invalidate drops it when an input property changes. Several factories read another cache
        // (ActualSlotStyle, ActualDayStyle, ActualMonthStyle or ActualYearStyle), so a dependent
        // cache has to be invalidated along with the cache it is built from, as
        // InvalidateAllDayStyles does.
        private CachedValue<Style> _actualSlotStyle;
        private CachedValue<Style> _actualHeaderStyle;
        private CachedValue<Style> _actualDayOfWeekStyle;
        private CachedValue<Style> _actualDayStyle;
        // Built on top of ActualDayStyle, so a change to any day brush, border or padding reaches
        // adjacent days only after this cache is invalidated too.
        private CachedValue<Style> _actualAdjacentStyle;
        private CachedValue<Style> _actualDisabledStyle;
        private CachedValue<Style> _actualTodayStyle;
        private CachedValue<Style> _actualMonthStyle;
        // Layers DisabledStyle and DisabledForeground over ActualMonthStyle; months outside the
        // MinDate/MaxDate range use it.
        private CachedValue<Style> _actualDisabledMonthStyle;
        private CachedValue<Style> _actualYearStyle;
        // Reuses the adjacent-day settings (AdjacentDayStyle and AdjacentDayForeground) on top of
        // ActualYearStyle, for year slots drawn outside the current decade.
        private CachedValue<Style> _actualAdjacentYearStyle;
        private CachedValue<Style> _actualDisabledYearStyle;
        // Built from an empty style rather than from the slot or day chain, so it carries only
        // SelectionStyle and the two selection brushes.
        private CachedValue<Style> _actualSelectionStyle;

        // Created in InitializeUI and released in FinalizeUI; it stays null until a template has
        // been applied, which is why FinalizeUI checks it.
        private C1TapHelper? _tapHelper = null;

        // Created alongside the tap helper; FinalizeUI unhooks its three drag events and drops the
        // reference.
        private C1DragHelper? _dragHelper = null;
        // True while GoBackAsync or GoForwardAsync holds the navigation semaphore, so that
        // OnRendering leaves the panel translation to the running animation instead of easing it
        // back toward rest at the same time.
        private bool _animating;
        private double _startingTranslation;
        // OnRendering stops easing once a single frame's step is smaller than this many pixels and
        // jumps straight to the target translation.
        private const double Epsilon = 0.1;
        // Each frame covers one eighth of the remaining distance, so a gap of 100 becomes 87.5,
        // then about 76.6, and so on, until the step drops below Epsilon.
        private const double SnapAcceleration = 8;

        // The last date that a tap, a drag step or an arrow key acted on. Drag deltas over the
        // same date are ignored because of it, and arrow keys move it by a day or a week before
        // selecting.
        private DateTime? _anchorDate;
        // Raised while Select, NavigateMonth or OnSelectedDateChanged write the selection
        // properties. It stops OnSelectedDateChanged from rebuilding SelectedDates from
        // SelectedDate, and it makes any nested call to Select return at once.
        private bool _changingSelection;

        // Abbreviated month name pattern; GetMonthSlot formats it through DateTimeFormat, so the
        // names follow the chosen calendar type's culture.
        internal const string MONTH_FORMAT = "MMM";
        internal const string YEAR_FORMAT = "yyyy";
        // The "g" prefix adds the era name. It is used only when the active calendar reports more
        // than one era, because there the year number alone does not identify the year.
        internal const string YEAR_FORMAT_WITH_ERA = "gyyyy";

        // Lazy, so it is built on first use of CalendarType.Gregorian and then kept for the
        // process; it copies the current culture's name at that moment, and later culture changes
        // do not affect it.
        private static Lazy<DateTimeFormatInfo> GregorianDateTimeFormat = new Lazy<DateTimeFormatInfo>(() =>
        {
            GregorianCalendar cal = new GregorianCalendar();
            // A CultureInfo created from a name is writable, whereas the current culture's
            // DateTimeFormat may be read-only, and assigning Calendar on a read-only instance
            // throws InvalidOperationException.
            var formatInfo = new CultureInfo(CultureInfo.CurrentCulture.Name).DateTimeFormat;
            formatInfo.Calendar = cal;
            return formatInfo;
        });

        private static Lazy<DateTimeFormatInfo> JapaneseDateTimeFormat = new Lazy<DateTimeFormatInfo>(() =>
        {
            var cal = new JapaneseCalendar();
            // The Japanese calendar is one of the optional calendars of the "ja" culture, so
            // assigning it here is accepted; assigning a calendar a culture does not support
            // throws.
            var formatInfo = new CultureInfo("ja").DateTimeFormat;
            formatInfo.Calendar = cal;
            return formatInfo;
        });

        private static Lazy<DateTimeFormatInfo> BuddhistDateTimeFormat = new Lazy<DateTimeFormatInfo>(() =>
        {
            var cal = new ThaiBuddhistCalendar();
            var formatInfo = new CultureInfo("th").DateTimeFormat;
            formatInfo.Calendar = cal;
            return formatInfo;
        });

        private bool _skipEvent;
        private bool _isDragging;
        // Cleared at the start of every tap and set to the day slot that the tap goes on to
        // select.
        private CalendarDaySlotInfo? _selectedDaySlot;
        // Shared empty result for ActualSelectedDates when SelectedDates is null, so callers can
        // count and index without a null check.
        private static readonly DateTime[] NoSelectedDates = Array.Empty<DateTime>();

        // Pivot of a shift-range selection: the last date added by a plain toggle or reached by a
        // shift click. Select compares the next shift click with it to decide which end of the
        // range moves.
        private DateTime? _oldSelectedDate;

        internal const double PanelMinWidth = 280d;
        internal const double PanelMinHeight = 275d;
        private const int YEAR_COLUMNS = 4;
        private const int YEAR_ROWS = 3;
        private const int DECADE_COLUMNS = 4;
        private const int DECADE_ROWS = 3;

        #region Template parts
        // Every template part stays null until OnApplyTemplate; most methods null-check them, but
        // InitializeUI uses them directly.
        private CalendarHeadersPanel _elementHeadersPanel;
        private CalendarDaysPanel _elementDaysPanel;
        private CalendarMonthsPanel _elementMonthsPanel;
        private CalendarDaysOfWeekPanel _elementDaysOfWeekPanel;
        private CalendarYearsPanel _elementYearsPanel;
        private C1Button _elementNextButton;
        private C1Button _elementPrevButton;
        private FrameworkElement _elementHeaderView;
        private FrameworkElement _elementDaysView;
        private FrameworkElement _elementDaysOfWeekView;
        private FrameworkElement _elementMonthView;
        private FrameworkElement _elementYearView;
        private FrameworkElement _elementDecadeView;
        #endregion

        // Changing the format refreshes only the days-of-week panel, through
        // OnDayOfWeekFormatChanged.
        [C1DependencyProperty]
        private string _dayOfWeekFormat;

        // Defaults to Month. The change callback swaps the visible view and raises
        // ViewModeChanged; ChangeViewModeAsync writes it only after its animation has finished.
        [C1DependencyProperty(OnChangedCallback = nameof(OnViewModeChanged), OnChangedNeedsValues = true)]
        private CalendarViewMode _viewMode;

        // Null means the culture decides, through ActualFirstDayOfWeek.
        [C1DependencyProperty]
        private DayOfWeek? _firstDayOfWeek;

        // When blank or whitespace, GetHeaderSlot falls back to the culture's year-month pattern.
        [C1DependencyProperty]
        private string _headerMonthFormat;

        // A change to MinDate or MaxDate calls Refresh, so every slot's IsEnabled is checked again
        // against ActualMinDate and ActualMaxDate.
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private DateTime? _minDate;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private DateTime? _maxDate;

        // Setting this from outside replaces SelectedDates with a one-item array, or null, through
        // OnSelectedDateChanged.
        [C1DependencyProperty(OnChangedCallback = nameof(OnSelectedDateChanged), OnChangedNeedsValues = true)]
        private DateTime? _selectedDate;

        // Select always writes arrays of date-only values here, but outside code may assign any
        // sequence; readers go through ActualSelectedDates, which strips the time part.
        [C1DependencyProperty(OnChangingCallback = nameof(OnSelectedDatesChanging), OnChangingNeedsValues = true, OnChangedCallback = nameof(OnSelectedDatesChanged), OnChangedNeedsValues = true)]
        private IEnumerable<DateTime> _selectedDates;

        // The change callbacks of the button and icon styles and templates run no calendar code.
        [C1DependencyProperty(StyleTargetType = typeof(C1Button))]
        private Style _prevButtonStyle;

        [C1DependencyProperty(StyleTargetType = typeof(C1Button))]
        private Style _nextButtonStyle;

        [C1DependencyProperty(StyleTargetType = typeof(ContentControl))]
        private Style _prevIconStyle;

        [C1DependencyProperty(StyleTargetType = typeof(ContentControl))]
        private Style _nextIconStyle;

        // Feeds both GetAdjacentStyle and GetAdjacentYearStyle; its change callback invalidates
        // only the adjacent-day cache.
        [C1DependencyProperty]
        private Style _adjacentDayStyle;

        [C1DependencyProperty]
        private Style _dayStyle;

        // Month and year style changes call Refresh directly.
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private Style _monthStyle;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private Style _yearStyle;

        [C1DependencyProperty]
        private Style _dayOfWeekStyle;

        [C1DependencyProperty]
        private Style _headerStyle;

        [C1DependencyProperty]
        private Style _selectionStyle;

        [C1DependencyProperty]
        private Style _todayStyle;

        [C1DependencyProperty]
        private Style _disabledStyle;

        // Any slot template change calls Refresh, so slots are created again with the new content.
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private DataTemplate _adjacentDaySlotTemplate;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private DataTemplate _dayOfWeekSlotTemplate;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private DataTemplate _daySlotTemplate;

        // Selects the DateTimeFormat used for month, year, header and weekday text; Refresh
        // re-renders that text.
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private CalendarType _calendarType;

        // Single, Multiple and Extended decide how Select reads Ctrl, Shift and plain taps.
        [C1DependencyProperty]
        private Microsoft.UI.Xaml.Controls.SelectionMode _selectionMode;

        // The day brushes, border and padding feed GetDayStyle; their change callbacks invalidate
        // the whole day-derived style family.
        [C1DependencyProperty]
        private Brush _dayBackground;

        [C1DependencyProperty]
        private Brush _dayForeground;

        [C1DependencyProperty]
        private Brush _dayBorderBrush;

        [C1DependencyProperty]
        private Thickness _dayBorderThickness;

        [C1DependencyProperty]
        private Thickness _dayPadding;

        // The day-of-week brushes feed GetDayOfWeekStyle and refresh only the days-of-week panel.
        [C1DependencyProperty]
        private Brush _dayOfWeekBackground;

        [C1DependencyProperty]
        private Brush _dayOfWeekForeground;

        // The header brushes feed GetHeaderStyle; their change callbacks invalidate it, refresh
        // every panel and then refresh the header panel again.
        [C1DependencyProperty]
        private Brush _headerBackground;

        [C1DependencyProperty]
        private Brush _headerForeground;

        // The selection brushes feed GetSelectionStyle and refresh only the days panel.
        [C1DependencyProperty]
        private Brush _selectionBackground;

        [C1DependencyProperty]
        private Brush _selectionForeground;

        // The today brushes feed GetTodayStyle and refresh only the days panel.
        [C1DependencyProperty]
        private Brush _todayBackground;

        [C1DependencyProperty]
        private Brush _todayForeground;

        // Applied by the disabled day, disabled month and disabled year composites.
        [C1DependencyProperty]
        private Brush _disabledForeground;

        // Applied by both the adjacent day and the adjacent year composites, and its change
        // callback invalidates both caches.
        [C1DependencyProperty]
        private Brush _adjacentDayForeground;

#region Dependency Properties

        #region HeaderFont

        // A C1Font built in the constructor from getters over the four HeaderFont* properties;
        // SetHeaderFont copies a font back into those properties.
        [C1DependencyProperty]
        private C1Font _headerFont;

        /// <summary>
        /// Identifies the <see cref="HeaderFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontSizeProperty =
            DependencyPropertyEx.Register<C1Calendar, double>(
                nameof(HeaderFontSize),
                double.NaN,
                null,
                (c, o, n) => c.OnHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="HeaderFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontFamilyProperty =
            DependencyPropertyEx.Register<C1Calendar, FontFamily>(
                nameof(HeaderFontFamily),
                null,
                null,
                (c, o, n) => c.OnHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="HeaderFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontWeightProperty =
            DependencyPropertyEx.Register<C1Calendar, FontWeight>(
                nameof(HeaderFontWeight),
                FontWeights.Normal,
                null,
                (c, o, n) => c.OnHeaderFontChanged());

        /// <summary>
        /// Identifies the <see cref="HeaderFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, FontStyle>(
                nameof(HeaderFontStyle),
                FontStyle.Normal,
                null,
                (c, o, n) => c.OnHeaderFontChanged());
        #endregion

        #region DayOfWeekFont
        // Same arrangement as the header font, over the four DayOfWeekFont* properties.
        [C1DependencyProperty]
        private C1Font _dayOfWeekFont;

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFontSizeProperty =
            DependencyPropertyEx.Register<C1Calendar, double>(
                nameof(DayOfWeekFontSize),
                double.NaN,
                null,
                (c, o, n) => c.OnDayOfWeekFontChanged());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFontFamilyProperty =
            DependencyPropertyEx.Register<C1Calendar, FontFamily>(
                nameof(DayOfWeekFontFamily),
                null,
                null,
                (c, o, n) => c.OnDayOfWeekFontChanged());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFontWeightProperty =
            DependencyPropertyEx.Register<C1Calendar, FontWeight>(
                nameof(DayOfWeekFontWeight),
                FontWeights.Normal,
                null,
                (c, o, n) => c.OnDayOfWeekFontChanged());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFontStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, FontStyle>(
                nameof(DayOfWeekFontStyle),
                FontStyle.Normal,
                null,
                (c, o, n) => c.OnDayOfWeekFontChanged());
        #endregion

        #region TodayFont
        // Same arrangement over the four TodayFont* properties, which feed GetTodayStyle.
        [C1DependencyProperty]
        private C1Font _todayFont;

        /// <summary>
        /// Identifies the <see cref="TodayFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayFontSizeProperty =
            DependencyPropertyEx.Register<C1Calendar, double>(
                nameof(TodayFontSize),
                double.NaN,
                null,
                (c, o, n) => c.OnTodayFontChanged());

        /// <summary>
        /// Identifies the <see cref="TodayFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayFontFamilyProperty =
            DependencyPropertyEx.Register<C1Calendar, FontFamily>(
                nameof(TodayFontFamily),
                null,
                null,
                (c, o, n) => c.OnTodayFontChanged());

        /// <summary>
        /// Identifies the <see cref="TodayFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayFontWeightProperty =
            DependencyPropertyEx.Register<C1Calendar, FontWeight>(
                nameof(TodayFontWeight),
                FontWeights.Normal,
                null,
                (c, o, n) => c.OnTodayFontChanged());

        /// <summary>
        /// Identifies the <see cref="TodayFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayFontStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, FontStyle>(
                nameof(TodayFontStyle),
                FontStyle.Normal,
                null,
                (c, o, n) => c.OnTodayFontChanged());
        #endregion

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFormatProperty =
            DependencyPropertyEx.Register<C1Calendar, string>(
                nameof(DayOfWeekFormat),
                null,
                null,
                (c, o, n) => c.OnDayOfWeekFormatChanged());

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty =
            DependencyPropertyEx.Register<C1Calendar, CalendarViewMode>(
                nameof(ViewMode),
                CalendarViewMode.Month,
                null,
                (c, o, n) => c.OnViewModeChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="DisplayDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayDateProperty =
            DependencyPropertyEx.Register<C1Calendar, DateTime>(
                nameof(DisplayDate),
                DateTime.Today,
                (c, o, n) => c.OnDisplayDateChanging(o, n),
                (c, o, n) => c.OnDisplayDateChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="FirstDayOfWeek"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty =
            DependencyPropertyEx.Register<C1Calendar, DayOfWeek?>(
                nameof(FirstDayOfWeek),
                null,
                null,
                (c, o, n) => c.OnFirstDayOfWeekChanged());

        /// <summary>
        /// Identifies the <see cref="HeaderMonthFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderMonthFormatProperty =
            DependencyPropertyEx.Register<C1Calendar, string>(
                nameof(HeaderMonthFormat),
                null,
                null,
                (c, o, n) => c.OnHeaderMonthFormatChanged());
        
        /// <summary>
        /// Identifies the <see cref="MinDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDateProperty =
            DependencyPropertyEx.Register<C1Calendar, DateTime?>(
                nameof(MinDate),
                null,
                null,
                (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="MaxDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDateProperty =
            DependencyPropertyEx.Register<C1Calendar, DateTime?>(
                nameof(MaxDate),
                null,
                null,
                (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyPropertyEx.Register<C1Calendar, Orientation>(
                nameof(Orientation),
                Orientation.Horizontal,
                null,
                (c, o, n) => c.OnOrientationChanged());

        /// <summary>
        /// Identifies the <see cref="ShowAdjacentDay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowAdjacentDayProperty =
            DependencyPropertyEx.Register<C1Calendar, bool>(
                nameof(ShowAdjacentDay),
                true,
                null,
                (c, o, n) => c.OnShowAdjacentDayChanged());

        /// <summary>
        /// Identifies the <see cref="SelectedDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty =
            DependencyPropertyEx.Register<C1Calendar, DateTime?>(
                nameof(SelectedDate),
                null,
                null,
                (c, o, n) => c.OnSelectedDateChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="SelectedDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDatesProperty =
            DependencyPropertyEx.Register<C1Calendar, IEnumerable<DateTime>>(
                nameof(SelectedDates),
                null,
                (c, o, n) => c.OnSelectedDatesChanging(o, n),
                (c, o, n) => c.OnSelectedDatesChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="ShowNavigationButtons"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowNavigationButtonsProperty =
            DependencyPropertyEx.Register<C1Calendar, bool>(
                nameof(ShowNavigationButtons),
                true,
                null,
                (c, o, n) => c.OnShowNavigationButtonsChanged());

        /// <summary>
        /// Identifies the <see cref="ShowHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderProperty =
            DependencyPropertyEx.Register<C1Calendar, bool>(
                nameof(ShowHeader),
                true,
                null,
                (c, o, n) => c.OnShowHeaderChanged());

        /// <summary>
        /// Identifies the <see cref="PrevButtonStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PrevButtonStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(PrevButtonStyle),
                null,
                null,
                (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="NextButtonStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NextButtonStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(NextButtonStyle),
                null,
                null,
                (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="PrevIconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PrevIconStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(PrevIconStyle),
                null,
                null,
                (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="NextIconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NextIconStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(NextIconStyle),
                null,
                null,
                (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="PrevIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PrevIconTemplateProperty =
            DependencyPropertyEx.Register<C1Calendar, DataTemplate>(
                nameof(PrevIconTemplate),
                C1IconTemplate.ChevronLeft,
                null,
                (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="NextIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NextIconTemplateProperty =
            DependencyPropertyEx.Register<C1Calendar, DataTemplate>(
                nameof(NextIconTemplate),
                C1IconTemplate.ChevronRight,
                null,
                (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="AdjacentDayStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentDayStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(AdjacentDayStyle),
                null,
                null,
                (c, o, n) => c.OnAdjacentDayStyleChanged());

        /// <summary>
        /// Identifies the <see cref="DayStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(DayStyle),
                null,
                null,
                (c, o, n) => c.OnDayStyleChanged());

        /// <summary>
        /// Identifies the <see cref="MonthStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(MonthStyle),
                null,
                null,
                (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="YearStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty YearStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(YearStyle),
                null,
                null,
                (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(DayOfWeekStyle),
                null,
                null,
                (c, o, n) => c.OnDayOfWeekStyleChanged());

        /// <summary>
        /// Identifies the <see cref="HeaderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(HeaderStyle),
                null,
                null,
                (c, o, n) => c.OnHeaderStyleChanged());

        /// <summary>
        /// Identifies the <see cref="SelectionStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(SelectionStyle),
                null,
                null,
                (c, o, n) => c.OnSelectionStyleChanged());

        /// <summary>
        /// Identifies the <see cref="TodayStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(TodayStyle),
                null,
                null,
                (c, o, n) => c.OnTodayStyleChanged());

        /// <summary>
        /// Identifies the <see cref="DisabledStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
                nameof(DisabledStyle),
                null,
                null,
                (c, o, n) => c.OnDisabledStyleChanged());

        /// <summary>
        /// Identifies the <see cref="AdjacentDaySlotTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentDaySlotTemplateProperty =
            DependencyPropertyEx.Register<C1Calendar, DataTemplate>(
                nameof(AdjacentDaySlotTemplate),
                null,
                null,
                (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekSlotTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekSlotTemplateProperty =
            DependencyPropertyEx.Register<C1Calendar, DataTemplate>(
                nameof(DayOfWeekSlotTemplate),
                null,
                null,
                (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="DaySlotTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DaySlotTemplateProperty =
            DependencyPropertyEx.Register<C1Calendar, DataTemplate>(
                nameof(DaySlotTemplate),
                null,
                null,
                (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="CalendarType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CalendarTypeProperty =
            DependencyPropertyEx.Register<C1Calendar, CalendarType>(
                nameof(CalendarType),
                CalendarType.Default,
                null,
                (c, o, n) => c.Refresh());

        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyPropertyEx.Register<C1Calendar, Microsoft.UI.Xaml.Controls.SelectionMode>(
                nameof(SelectionMode),
                Microsoft.UI.Xaml.Controls.SelectionMode.Single,
                null,
                (c, o, n) => c.OnSelectionModeChanged());

        /// <summary>
        /// Identifies the <see cref="MaxSelectionCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxSelectionCountProperty =
            DependencyPropertyEx.Register<C1Calendar, int>(
                nameof(MaxSelectionCount),
                -1,
                null,
                (c, o, n) => c.OnMaxSelectionCountChanged());

        /// <summary>
        /// Identifies the <see cref="DayBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBackgroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(DayBackground),
                null,
                null,
                (c, o, n) => c.OnDayBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="DayForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(DayForeground),
                null,
                null,
                (c, o, n) => c.OnDayForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="DayBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBorderBrushProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(DayBorderBrush),
                null,
                null,
                (c, o, n) => c.OnDayBorderBrushChanged());

        /// <summary>
        /// Identifies the <see cref="DayBorderThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBorderThicknessProperty =
            DependencyPropertyEx.Register<C1Calendar, Thickness>(
                nameof(DayBorderThickness),
                default(Thickness),
                null,
                (c, o, n) => c.OnDayBorderThicknessChanged());

        /// <summary>
        /// Identifies the <see cref="DayPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayPaddingProperty =
            DependencyPropertyEx.Register<C1Calendar, Thickness>(
                nameof(DayPadding),
                default(Thickness),
                null,
                (c, o, n) => c.OnDayPaddingChanged());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekBackgroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(DayOfWeekBackground),
                null,
                null,
                (c, o, n) => c.OnDayOfWeekBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(DayOfWeekForeground),
                null,
                null,
                (c, o, n) => c.OnDayOfWeekForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="HeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(HeaderBackground),
                null,
                null,
                (c, o, n) => c.OnHeaderBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="HeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(HeaderForeground),
                null,
                null,
                (c, o, n) => c.OnHeaderForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="SelectionBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(SelectionBackground),
                null,
                null,
                (c, o, n) => c.OnSelectionBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="SelectionForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(SelectionForeground),
                null,
                null,
                (c, o, n) => c.OnSelectionForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="TodayBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayBackgroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(TodayBackground),
                null,
                null,
                (c, o, n) => c.OnTodayBackgroundChanged());

        /// <summary>
        /// Identifies the <see cref="TodayForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(TodayForeground),
                null,
                null,
                (c, o, n) => c.OnTodayForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="DisabledForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(DisabledForeground),
                null,
                null,
                (c, o, n) => c.OnDisabledForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="AdjacentDayForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentDayForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
                nameof(AdjacentDayForeground),
                null,
                null,
                (c, o, n) => c.OnAdjacentDayForegroundChanged());

        /// <summary>
        /// Identifies the <see cref="IsAnimated"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty =
            DependencyPropertyEx.Register<C1Calendar, bool>(
                nameof(IsAnimated),
                true,
                null,
                (c, o, n) => { });
#endregion
#endregion

        #region Event Handlers

        #region ViewModeChanged
        /// <summary>
        /// Occurs when the <see cref="ViewMode"/> property changed.
        /// </summary>
        public event EventHandler ViewModeChanged;

        /// <summary>
        /// Raises the <see cref="ViewModeChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnViewModeChanged(EventArgs e)
        {
            ViewModeChanged?.Invoke(this, e);
        }
        #endregion

        #region DisplayDateChanged

        /// <summary>
        /// Occurs when the <see cref="DisplayDate"/> has being changed.
        /// </summary>
        public event EventHandler DisplayDateChanging;

        /// <summary>
        /// Occurs when the <see cref="DisplayDate"/> property changed.
        /// </summary>
        public event EventHandler DisplayDateChanged;

        /// <summary>
        /// Raises the <see cref="DisplayDateChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDisplayDateChanging(EventArgs e)
        {
            DisplayDateChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="DisplayDateChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDisplayDateChanged(EventArgs e)
        {
            // The buttons are updated before handlers run, so a handler sees prev/next enablement
            // that already matches the new page.
            UpdateNavigationButtonStates();
            DisplayDateChanged?.Invoke(this, e);
        }
        #endregion

        #region DayOfWeekSlotLoading

        /// <summary>
        /// Occurs when the initializing a calendar slot in the DayOfWeekPanel.
        /// </summary>
        public event EventHandler<CalendarDayOfWeekSlotLoadingEventArgs> DayOfWeekSlotLoading;

        /// <summary>
        /// Raises the <see cref="DayOfWeekSlotLoading"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarDayOfWeekSlotLoadingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDayOfWeekSlotLoading(CalendarDayOfWeekSlotLoadingEventArgs e)
        {
            DayOfWeekSlotLoading?.Invoke(this, e);
        }
        #endregion

        #region DaySlotLoading

        /// <summary>
        /// Occurs when the initializing a calendar slot in the DaysPanel.
        /// </summary>
        public event EventHandler<CalendarDaySlotLoadingEventArgs> DaySlotLoading;

        /// <summary>
        /// Raises the <see cref="DaySlotLoading"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarDaySlotLoadingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnDaySlotLoading(CalendarDaySlotLoadingEventArgs e)
        {
            // Raised by GetDaySlot for each day element it creates; the element is read back from
            // the arguments only after the handlers have run.
            DaySlotLoading?.Invoke(this, e);
        }
        #endregion

        #region MonthSlotLoading

        /// <summary>
        /// Occurs when the initializing a calendar slot in the MonthPanel.
        /// </summary>
        public event EventHandler<CalendarMonthSlotLoadingEventArgs> MonthSlotLoading;

        /// <summary>
        /// Raises the <see cref="MonthSlotLoading"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarMonthSlotLoadingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnMonthSlotLoading(CalendarMonthSlotLoadingEventArgs e)
        {
            MonthSlotLoading?.Invoke(this, e);
        }
        #endregion

        #region YearSlotLoading

        /// <summary>
        /// Occurs when the initializing a calendar slot in the YearPanel.
        /// </summary>
        public event EventHandler<CalendarYearSlotLoadingEventArgs> YearSlotLoading;

        /// <summary>
        /// Raises the <see cref="YearSlotLoading"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarYearSlotLoadingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnYearSlotLoading(CalendarYearSlotLoadingEventArgs e)
        {
            // Panels can ask RegisteredYearSlotLoadingEvent whether anyone listens before relying
            // on this.
            YearSlotLoading?.Invoke(this, e);
        }
        #endregion

        #region SelectionChanging

        /// <summary>
        /// Occurs when <see cref="SelectedDates"/> has being changed.
        /// </summary>
        public event EventHandler<CalendarSelectionChangingEventArgs> SelectionChanging;

        /// <summary>
        /// Raises the <see cref="SelectionChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarSelectionChangingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanging(CalendarSelectionChangingEventArgs e)
        {
            // Raised by Select with the proposed list before anything is written; SelectedDates is
            // then taken from e.SelectedDates.
            SelectionChanging?.Invoke(this, e);
        }
        #endregion

        #region SelectionChanged

        /// <summary>
        /// Occurs when <see cref="SelectedDates"/> property changed.
        /// </summary>
        public event EventHandler<CalendarSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarSelectionChangedEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanged(CalendarSelectionChangedEventArgs e)
        {
            // Raised at the end of Select and again at the end of every drag gesture.
            SelectionChanged?.Invoke(this, e);
        }

        #endregion

        #region HeaderLoading
        /// <summary>
        /// Occurs when the initializing a calendar slot in the HeaderPanel.
        /// </summary>
        public event EventHandler<CalendarHeaderLoadingEventArgs> HeaderLoading;

        /// <summary>
        /// Raises the <see cref="HeaderLoading"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarHeaderLoadingEventArgs"/> that contains the event data.</param>
        protected internal void OnHeaderLoading(CalendarHeaderLoadingEventArgs e)
        {
            // Raised by GetHeaderSlot for each header label it creates.
            HeaderLoading?.Invoke(this, e);
        }
        #endregion

        #endregion

        #region Public members

        /// <summary>
        /// Gets the settings of the animation played when the view mode changes.
        /// </summary>
        public CalendarViewModeAnimation ViewModeAnimation { get; private set; }

        /// <summary>
        /// Gets the animation played when navigating to the previous or next page.
        /// </summary>
        public C1Animation NavigateAnimation { get; private set; }

        /// <summary>
        /// Updates all content presenters in the calendar.
        /// </summary>
        public void Refresh()
        {
            // The public form passes false, so panels are not asked to keep their existing slot
            // content.
            Refresh(false);
        }

        // Internal form used after date, selection or orientation changes. It passes
        // keepSlotContent through to every panel that exists.
        internal void Refresh(bool keepSlotContent)
        {
            // Clears any partial drag or animation offset first, so the refreshed page sits at
            // rest. A finished page turn relies on this: GoBack and GoForward change DisplayDate,
            // whose callback calls Refresh(true) and snaps the translated panel back to zero
            // showing the new page.
            TranslateTo(0);
            // Each panel is null until the template is applied, so Refresh does nothing harmful
            // before then.
            if (_elementHeadersPanel != null)
                _elementHeadersPanel.Refresh(keepSlotContent);
            if (_elementDaysOfWeekPanel != null)
                _elementDaysOfWeekPanel.Refresh(keepSlotContent);
            if (_elementDaysPanel != null)
                _elementDaysPanel.Refresh(keepSlotContent);
            if (_elementMonthsPanel != null)
                _elementMonthsPanel.Refresh(keepSlotContent);
            if (_elementYearsPanel != null)
                _elementYearsPanel.Refresh(keepSlotContent);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Changes the view mode of the calendar.
        /// </summary>
        /// <param name="mode">A <see cref="CalendarViewMode"/> value indicate new view mode.</param>
        /// <param name="displayDate">The date required to be displayed.</param>
        /// <param name="animate">false to disable animation.</param>
        /// <returns></returns>
        public async Task ChangeViewModeAsync(CalendarViewMode mode, DateTime? displayDate = null, bool animate = true)
        {
            // The semaphore lets only one view change run at a time, so rapid header taps queue
            // instead of overlapping animations; the finally block releases it even on the early
            // returns.
            try
            {
                await _viewModeSemaphore.WaitAsync();

                // The calendar may have been disposed while this call waited, so the check comes
                // after the wait.
                if (IsDisposed)
                {
                    return;
                }

                // No animation runs when the target mode is already showing.
                animate = animate && mode != ViewMode;

                if (animate)
                {
                    var from = ViewMode;
                    // The sign of steps gives the direction. Month to Decade is +2 in Zoom mode,
                    // so the loop first animates Month to Year and then Year to Decade.
                    int steps = (int)mode - (int)from;
                    while (from != mode)
                    {
                        // Moves one mode along by integer value, which relies on CalendarViewMode
                        // values being ordered Month, Year, Decade.
                        CalendarViewMode next = (CalendarViewMode)((int)from + Math.Sign(steps));
                        // ZoomOutIn goes straight to the target in a single out/in pair instead of
                        // passing through the intermediate modes.
                        if (ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.ZoomOutIn)
                        {
                            next = mode;
                        }
                        var exitElem = GetViewFromMode(from);
                        var enterElem = GetViewFromMode(next);
                        // steps > 0 is passed as forward, which chooses the zoom direction in
                        // AnimateOut and AnimateIn.
                        await AnimateOut(exitElem, steps > 0);
                        // Checked after every await, because Dispose can run while an animation is
                        // in progress.
                        if (IsDisposed)
                        {
                            return;
                        }
                        // Makes the entering view visible and interactive before it animates;
                        // AnimateIn then drives its alpha from 0.
                        UpdateViewsVisibility(exitElem, enterElem);
                        // The date is applied between the out and in halves so the entering view
                        // already shows the requested page. PreviousDisplayDate is set only when
                        // the final target is Month, so the month and year highlights follow it.
                        if (displayDate.HasValue)
                        {
                            var date = displayDate.Value.Date;
                            if (mode == CalendarViewMode.Month)
                            {
                                PreviousDisplayDate = date;
                            }
                            DisplayDate = date;
                            // Forces measure and arrange so the entering view's panels are laid
                            // out for the new date before scaling starts.
                            enterElem.UpdateLayout();
                        }
                        await AnimateIn(enterElem, steps > 0);
                        if (IsDisposed)
                        {
                            return;
                        }
                        from = next;
                    }
                    // ViewMode changes only after all steps have finished. Its change callback
                    // then runs with the old and new modes, swaps the views again to the same
                    // result and refreshes the headers.
                    ViewMode = mode;
                }
                else
                {
                    // Without animation the mode is switched first and only the date part of
                    // displayDate is applied.
                    ViewMode = mode;
                    if (displayDate.HasValue)
                    {
                        DisplayDate = displayDate.Value.Date;
                    }
                }
            }
            finally
            {
                _viewModeSemaphore.Release();
            }
        }

        /// <summary>
        /// Displays the previous page of the calendar with/without animation.
        /// </summary>
        /// <param name="animate">False to disable animations.</param>
        /// <returns></returns>
        public async Task GoBackAsync(bool animate = true)
        {
            // Checked before waiting, so the call does nothing when no earlier page is reachable.
            if (CanGoBack)
            {
                try
                {
                    await _navigationSemaphore.WaitAsync();

                    if (IsDisposed)
                    {
                        return;
                    }

                    // Stops OnRendering from easing the translation while AnimateBack drives it.
                    _animating = true;
                    if (animate)
                    {
                        // Slides the active panel toward StartOverflow, the position where the
                        // previous page appears.
                        await AnimateBack();
                    }

                    if (!IsDisposed)
                    {
                        // GoBack changes DisplayDate, and its Refresh(true) puts the panel back at
                        // zero showing the previous page, which looks the same as the slid
                        // position.
                        GoBack();
                    }
                }
                finally
                {
                    // Runs even after an early return, so the flag and the semaphore are never
                    // left set.
                    _animating = false;
                    _navigationSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Displays the next page of the calendar with/without animation.
        /// </summary>
        /// <param name="animate">False to disable animations.</param>
        /// <returns></returns>
        public async Task GoForwardAsync(bool animate = true)
        {
            // Same sequence as GoBackAsync, but it slides toward -EndOverflow and then calls
            // GoForward.
            if (CanGoForward)
            {
                try
                {
                    await _navigationSemaphore.WaitAsync();

                    if (IsDisposed)
                    {
                        return;
                    }

                    _animating = true;
                    if (animate)
                    {
                        await AnimateForward();
                    }

                    if (!IsDisposed)
                    {
                        GoForward();
                    }
                }
                finally
                {
                    // Same cleanup as GoBackAsync.
                    _animating = false;
                    _navigationSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Calendar can navigate to the previous page of current.
        /// </summary>
        public bool CanGoBack
        {
            get
            {
                // Compares first days of months, so the day within the month does not matter: with
                // MinDate in the displayed month, going back is refused even if MinDate is the
                // 20th and the display is on the 25th.
                if (ViewMode == CalendarViewMode.Month)
                    return ActualDisplayDate.GetFirstDayOfMonth() > ActualMinDate.GetFirstDayOfMonth();
                // Year mode compares first days of years, so any MinDate in the displayed year
                // blocks going back.
                if (ViewMode == CalendarViewMode.Year)
                    return ActualDisplayDate.GetFirstDayOfYear() > ActualMinDate.GetFirstDayOfYear();
                // Decade mode compares the first days of the decades.
                return ActualDisplayDate.GetFirstDayOfDecade() > ActualMinDate.GetFirstDayOfDecade();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Calendar can navigate to the next page of current.
        /// </summary>
        public bool CanGoForward
        {
            get
            {
                // The next month's first day must not pass the first day of MaxDate's month; with
                // MaxDate anywhere in the following month this is true, and with MaxDate in the
                // displayed month it is false.
                if (ViewMode == CalendarViewMode.Month)
                    return ActualDisplayDate.GetFirstDayOfMonth().AddMonths(1) <= ActualMaxDate.GetFirstDayOfMonth();
                if (ViewMode == CalendarViewMode.Year)
                    return ActualDisplayDate.GetFirstDayOfYear().AddYears(1) <= ActualMaxDate.GetFirstDayOfYear();
                // Decade mode compares the start of the next decade, ten years on, with the start
                // of MaxDate's decade.
                return ActualDisplayDate.GetFirstDayOfDecade().AddYears(10) <= ActualMaxDate.GetFirstDayOfDecade();
            }
        }

        internal void GoBack()
        {
            // Steps from the clamped ActualDisplayDate, so a DisplayDate outside the range is
            // pulled to the nearest bound first. AddMonths shortens the day when needed, for
            // example the 31st goes back to the 30th of a 30-day month.
            if (ViewMode == CalendarViewMode.Month)
                DisplayDate = ActualDisplayDate.AddMonths(-1);
            else if (ViewMode == CalendarViewMode.Year)
                DisplayDate = ActualDisplayDate.AddYears(-1);
            else
                DisplayDate = ActualDisplayDate.AddYears(-10);
        }

        internal void GoForward()
        {
            // Mirrors GoBack: one month, one year or ten years forward from the clamped date.
            if (ViewMode == CalendarViewMode.Month)
                DisplayDate = ActualDisplayDate.AddMonths(1);
            else if (ViewMode == CalendarViewMode.Year)
                DisplayDate = ActualDisplayDate.AddYears(1);
            else
                DisplayDate = ActualDisplayDate.AddYears(10);
        }

        internal void GoPresent()
        {
            // Jumps to today's date without animation.
            DisplayDate = DateTime.Today;
        }

        internal void GoToYear(int year)
        {
            // Adds the year difference, which keeps month and day; AddYears turns February 29 into
            // February 28 when the target year is not a leap year.
            var years = year - ActualDisplayDate.Year;
            DisplayDate = ActualDisplayDate.AddYears(years);
        }

        internal void GoToMonth(int month)
        {
            // Stays in the displayed year and shifts by the month difference, with AddMonths
            // shortening the day as needed.
            var months = month - ActualDisplayDate.Month;
            DisplayDate = ActualDisplayDate.AddMonths(months);
        }

        internal DateTimeFormatInfo DateTimeFormat
        {
            get
            {
                // Read each time it is needed; Default and any value without its own case use the
                // current culture's own calendar.
                var culture = CultureInfo.CurrentCulture;

                CalendarType calendarType = CalendarType;
                switch (calendarType)
                {
                    case CalendarType.Default:
                        return culture.DateTimeFormat;
                    case CalendarType.Gregorian:
                        // Cached Gregorian format; see GregorianDateTimeFormat for when the
                        // culture is fixed.
                        return GregorianDateTimeFormat.Value;
                    case CalendarType.Japanese:
                        // Cached "ja" format with the Japanese calendar, so era-aware year formats
                        // are used elsewhere.
                        return JapaneseDateTimeFormat.Value;
                    default:
                        return culture.DateTimeFormat;
                }
            }
        }

        #endregion

        #region Cached Value

        // Base of the header, day-of-week and day chains.
        private Style ActualSlotStyle => _actualSlotStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the <see cref="C1Calendar.HeaderStyle"/> property with settings of the enclosing calendar.
        /// The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style ActualHeaderStyle => _actualHeaderStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the <see cref="C1Calendar.DayOfWeekStyle"/> property with settings of the enclosing calendar.
        /// The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style ActualDayOfWeekStyle => _actualDayOfWeekStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the <see cref="C1Calendar.DayStyle"/> property with settings of the enclosing calendar.
        /// The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style ActualDayStyle => _actualDayStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the <see cref="C1Calendar.AdjacentDayStyle"/> property and the <see cref="ActualDayStyle"/> property.
        /// The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style ActualAdjacentStyle => _actualAdjacentStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the <see cref="C1Calendar.TodayStyle"/> property and the <see cref="ActualDayStyle"/> property.
        /// The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style ActualTodayStyle => _actualTodayStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the <see cref="C1Calendar.DisabledStyle"/> property and the <see cref="ActualDayStyle"/> property.
        /// The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style ActualDisabledStyle => _actualDisabledStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the <see cref="C1Calendar.MonthStyle"/> property with settings of the enclosing calendar.
        /// The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style ActualMonthStyle => _actualMonthStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the MonthStyle property and the <see cref="DisabledStyle"/> property.
        /// The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style ActualDisabledMonthStyle => _actualDisabledMonthStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the <see cref="C1Calendar.YearStyle"/> property with settings of the enclosing calendar.
        /// The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style ActualYearStyle => _actualYearStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the <see cref="ActualYearStyle"/> property and the <see cref="AdjacentDayStyle"/> property.
        /// </summary>
        public Style ActualAdjacentYearStyle => _actualAdjacentYearStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the <see cref="ActualYearStyle"/> property and the <see cref="DisabledStyle"/> property.
        /// The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style ActualDisabledYearStyle => _actualDisabledYearStyle.Value;

        /// <summary>
        /// Gets a <see cref="Microsoft.UI.Xaml.Style"/> that combines the <see cref="C1Calendar.SelectionStyle"/> property with settings of the enclosing calendar.
        /// The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style ActualSelectionStyle => _actualSelectionStyle.Value;

        // An empty style that targets CalendarSlotPresenter and forms the root of the composite
        // chain.
        private Style GetSlotStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            return style;
        }

        // Builds the header slot style from the base style, then HeaderStyle, then setters for the
        // Header* properties that hold a value.
        private Style GetHeaderStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(ActualSlotStyle);
            style.Merge(HeaderStyle);

            // A null brush means "not set", so nothing is added and the merged styles keep
            // control.
            if (HeaderBackground != null)
            {
                style.SetBackground(HeaderBackground);
            }
            if (HeaderForeground != null)
            {
                style.SetForeground(HeaderForeground);
            }
            if (HeaderFontFamily != null)
            {
                style.AddSetter(Control.FontFamilyProperty, HeaderFontFamily, true);
            }
            // HeaderFontSize defaults to NaN, so IsFinite separates "not set" from a real size: 14
            // adds a setter and NaN adds none.
            if (HeaderFontSize.IsFinite())
            {
                style.AddSetter(Control.FontSizeProperty, HeaderFontSize, true);
            }
            // Normal is the registered default and is treated as "not set", so an explicit Normal
            // weight or style never overrides one coming from HeaderStyle.
            if (HeaderFontStyle != FontStyle.Normal)
            {
                style.AddSetter(Control.FontStyleProperty, HeaderFontStyle, true);
            }
            if (HeaderFontWeight != FontWeights.Normal)
            {
                style.AddSetter(Control.FontWeightProperty, HeaderFontWeight, true);
            }
            return style;
        }

        // Same layering as the header style, using DayOfWeekStyle and the DayOfWeek* properties.
        private Style GetDayOfWeekStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(ActualSlotStyle);
            style.Merge(DayOfWeekStyle);

            if (DayOfWeekBackground != null)
            {
                style.SetBackground(DayOfWeekBackground);
            }
            if (DayOfWeekForeground != null)
            {
                style.SetForeground(DayOfWeekForeground);
            }
            if (DayOfWeekFontFamily != null)
            {
                style.AddSetter(Control.FontFamilyProperty, DayOfWeekFontFamily, true);
            }
            if (DayOfWeekFontSize.IsFinite())
            {
                style.AddSetter(Control.FontSizeProperty, DayOfWeekFontSize, true);
            }
            if (DayOfWeekFontStyle != FontStyle.Normal)
            {
                style.AddSetter(Control.FontStyleProperty, DayOfWeekFontStyle, true);
            }
            if (DayOfWeekFontWeight != FontWeights.Normal)
            {
                style.AddSetter(Control.FontWeightProperty, DayOfWeekFontWeight, true);
            }
            return style;
        }

        // Day slot style: the base, then DayStyle, then the day brushes, border and padding. Many
        // other composites start from this style.
        private Style GetDayStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(ActualSlotStyle);
            style.Merge(DayStyle);

            if (DayBackground != null)
            {
                style.SetBackground(DayBackground);
            }
            if (DayForeground != null)
            {
                style.SetForeground(DayForeground);
            }
            if (DayBorderBrush != null)
            {
                style.SetBorderBrush(DayBorderBrush);
            }
            // default(Thickness) is all zeros, so a zero thickness or padding counts as "not set"
            // and adds no setter.
            if (!DayBorderThickness.IsZero())
            {
                style.SetBorderThickness(DayBorderThickness);
            }
            if (!DayPadding.IsZero())
            {
                style.SetPadding(DayPadding);
            }

            return style;
        }

        // Adjacent days start from ActualDayStyle, so they inherit the day brushes unless
        // AdjacentDayStyle or AdjacentDayForeground override them.
        private Style GetAdjacentStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(ActualDayStyle);
            style.Merge(AdjacentDayStyle);

            if (AdjacentDayForeground != null)
            {
                style.SetForeground(AdjacentDayForeground);
            }

            return style;
        }

        // Today's slot starts from ActualDayStyle and adds TodayStyle plus the Today* brushes and
        // fonts, with the same "not set" rules as the header.
        private Style GetTodayStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(ActualDayStyle);
            style.Merge(TodayStyle);

            if (TodayBackground != null)
            {
                style.SetBackground(TodayBackground);
            }
            if (TodayForeground != null)
            {
                style.SetForeground(TodayForeground);
            }
            if (TodayFontFamily != null)
            {
                style.AddSetter(Control.FontFamilyProperty, TodayFontFamily, true);
            }
            if (TodayFontSize.IsFinite())
            {
                style.AddSetter(Control.FontSizeProperty, TodayFontSize, true);
            }
            if (TodayFontStyle != FontStyle.Normal)
            {
                style.AddSetter(Control.FontStyleProperty, TodayFontStyle, true);
            }
            if (TodayFontWeight != FontWeights.Normal)
            {
                style.AddSetter(Control.FontWeightProperty, TodayFontWeight, true);
            }

            return style;
        }

        // Disabled days start from ActualDayStyle and add DisabledStyle and DisabledForeground.
        private Style GetDisabledStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(ActualDayStyle);
            style.Merge(DisabledStyle);

            if (DisabledForeground != null)
            {
                style.SetForeground(DisabledForeground);
            }

            return style;
        }

        // Month slots are built on the day style, so day brushes, border and padding also apply to
        // the month grid.
        private Style GetMonthStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(ActualDayStyle);
            style.Merge(MonthStyle);
            return style;
        }

        // Disabled months start from ActualMonthStyle, so they keep any MonthStyle settings under
        // the disabled look.
        private Style GetDisabledMonthStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(ActualMonthStyle);
            style.Merge(DisabledStyle);
            if (DisabledForeground != null)
            {
                style.SetForeground(DisabledForeground);
            }
            return style;
        }

        // Year slots are also built on the day style, then YearStyle.
        private Style GetYearStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(ActualDayStyle);
            style.Merge(YearStyle);
            return style;
        }

        // Years outside the current decade reuse the adjacent-day look on top of ActualYearStyle.
        private Style GetAdjacentYearStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(ActualYearStyle);
            style.Merge(AdjacentDayStyle);

            if (AdjacentDayForeground != null)
            {
                style.SetForeground(AdjacentDayForeground);
            }

            return style;
        }

        // Disabled years start from ActualYearStyle and add DisabledStyle and DisabledForeground.
        private Style GetDisabledYearStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(ActualYearStyle);
            style.Merge(DisabledStyle);
            if (DisabledForeground != null)
            {
                style.SetForeground(DisabledForeground);
            }
            return style;
        }

        // Starts from an empty style instead of the slot or day chain, so it holds only what
        // selection changes.
        private Style GetSelectionStyle()
        {
            Style style = new Style(typeof(CalendarSlotPresenter));
            style.Merge(SelectionStyle);

            if (SelectionBackground != null)
            {
                style.SetBackground(SelectionBackground);
            }
            if (SelectionForeground != null)
            {
                style.SetForeground(SelectionForeground);
            }
            return style;
        }

        // A CompositeTransform has both translate and scale, which the page-slide and zoom helpers
        // both set.
        private Transform CreateRenderTransform()
        {
            return new CompositeTransform();
        }
        #endregion

        #region Internal members

        // Reports whether any MonthSlotLoading handler is attached.
        internal bool RegisteredMonthSlotLoadingEvent()
        {
            return MonthSlotLoading != null;
        }

        internal bool RegisteredYearSlotLoadingEvent()
        {
            return YearSlotLoading != null;
        }

        // Falls back to the UI culture's first day of week, while text formatting uses
        // CurrentCulture through DateTimeFormat.
        internal DayOfWeek ActualFirstDayOfWeek => FirstDayOfWeek ?? CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek;

        // An unset MinDate becomes DateTime.MinValue; a set one loses its time part.
        internal DateTime ActualMinDate => MinDate == null ? DateTime.MinValue : MinDate.Value.Date;

        // Never below ActualMinDate: with MinDate on the 10th and MaxDate on the 5th of the same
        // month, the effective range shrinks to the 10th alone.
        internal DateTime ActualMaxDate => MathEx.Max(ActualMinDate, MaxDate == null ? DateTime.MaxValue : MaxDate.Value.Date);

        // Clamps DisplayDate into the effective range; a display date before MinDate reads as
        // ActualMinDate.
        internal DateTime ActualDisplayDate => MathEx.Max(ActualMinDate, MathEx.Min(ActualMaxDate, DisplayDate));

        // Read by month and year slots for IsHighlighted. It starts at today and is updated
        // whenever Month mode is entered or the date changes while in Month mode.
        internal DateTime PreviousDisplayDate { get; set; }

        // Ties button enablement to CanGoBack and CanGoForward; it is called on load, after
        // template setup and after every DisplayDate change.
        internal void UpdateNavigationButtonStates()
        {
            if (_elementPrevButton != null)
            {
                _elementPrevButton.IsEnabled = CanGoBack;
            }
            if (_elementNextButton != null)
            {
                _elementNextButton.IsEnabled = CanGoForward;
            }
        }

        protected override void OnFlowDirectionChanged()
        {
            base.OnFlowDirectionChanged();
        }


        #endregion

        #region Private members

        // Two separate semaphores, so a view change and a page navigation wait only for calls of
        // their own kind.
        private SemaphoreSlim _viewModeSemaphore = new SemaphoreSlim(1);
        private SemaphoreSlim _navigationSemaphore = new SemaphoreSlim(1);

        // When one of these is false, GetDaysSlots marks days of that neighbouring month in the
        // current grid with _showAdjacent false.
        internal bool ShowAdjacentNextMonth = true;
        internal bool ShowAdjacentPreviousMonth = true;

        private bool _showNextButton = true;
        private bool _showPrevButton = true;

        // True once the template supplied DaysView; OnRendering does nothing before that.
        private bool IsLoaded => _elementDaysView != null;

        // Starts a per-frame callback while the control is in the visual tree.
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateNavigationButtonStates();
            C1RenderThread.Rendering += OnRendering;
        }

        // Stops the per-frame callback when the control leaves the tree.
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            C1RenderThread.Rendering -= OnRendering;
        }

        // Refreshes while keeping slot content; the property's own change callback is the
        // one-argument overload further down.
        private void OnOrientationChanged(Orientation oldValue, Orientation newValue)
        {
            UpdateNavigationButtonsOrientation();
            Refresh(true);
        }

        // Refreshes only the days panel, without keeping slot content.
        internal void RefreshDaysPanel()
        {
            _elementDaysPanel?.Refresh(false);
        }

        #region. Caches
        // Drops the day style and the caches built on it, plus the header, month and year caches,
        // then refreshes everything so slots pick up the rebuilt styles.
        private void InvalidateAllDayStyles()
        {
            _actualDayStyle.Invalidate();
            _actualTodayStyle.Invalidate();
            _actualAdjacentStyle.Invalidate();
            _actualDisabledStyle.Invalidate();
            _actualHeaderStyle.Invalidate();
            _actualMonthStyle.Invalidate();
            _actualDisabledMonthStyle.Invalidate();
            _actualYearStyle.Invalidate();
            _actualDisabledYearStyle.Invalidate();
            Refresh();
        }
        #endregion

        #region. Dependency Properties changed

        #region. View
        // Change callback for ViewMode. It runs both for a direct assignment and at the end of
        // ChangeViewModeAsync.
        private void OnViewModeChanged(CalendarViewMode oldViewMode, CalendarViewMode newViewMode)
        {
            // Setting the same mode again does nothing and raises no event.
            if (oldViewMode == newViewMode)
            {
                return;
            }

            // Swapping views and refreshing headers needs the template parts, so before the
            // template is applied only the date bookkeeping and the event run.
            if (_elementHeadersPanel != null)
            {
                var prevView = GetViewFromMode(oldViewMode);
                var currentView = GetViewFromMode(newViewMode);
                UpdateViewsVisibility(prevView, currentView);
                _elementHeadersPanel.Refresh(false);
            }
            // Entering Month mode records the displayed date, which month and year slots compare
            // with for highlighting.
            if (newViewMode == CalendarViewMode.Month)
            {
                PreviousDisplayDate = DisplayDate;
            }

            OnViewModeChanged(EventArgs.Empty);
        }

        #region. DisplayDate
        // Forwards the property change to the public DisplayDateChanging event.
        private void OnDisplayDateChanging(DateTime oldValue, DateTime newValue)
        {
            OnDisplayDateChanging(EventArgs.Empty);
        }

        // Runs after every DisplayDate change, including those from GoBack, GoForward, keys and
        // the drag snap.
        private void OnDisplayDateChanged(DateTime oldValue, DateTime newValue)
        {
            if (ViewMode == CalendarViewMode.Month)
            {
                PreviousDisplayDate = DisplayDate;
            }

            // Keeps slot content while resetting the translation, then raises the event that
            // updates the navigation buttons.
            Refresh(true);
            OnDisplayDateChanged(EventArgs.Empty);
        }
        #endregion
        #endregion
        #region. Colors

        // Refreshes all panels and then the header panel.
        private void OnForegroundChanged(Brush oldValue, Brush newValue)
        {
            Refresh(false);
            UpdateHeaderColors();
        }

        // Does nothing until the template supplies HeaderView.
        private void UpdateHeaderVisibility()
        {
            if (_elementHeaderView != null)
            {
                _elementHeaderView.SetVisible(ShowHeader);
            }
        }

        // The effective visibility is this flag combined with ShowNavigationButtons; see
        // UpdateNavigationButtonsVisibility.
        internal bool ShowNextButton
        {
            get => _showNextButton;
            set
            {
                _showNextButton = value;
                UpdateNavigationButtonsVisibility();
            }
        }

        internal bool ShowPrevButton
        {
            get => _showPrevButton;
            set
            {
                _showPrevButton = value;
                UpdateNavigationButtonsVisibility();
            }
        }

        private void UpdateBackground()
        {
        }

        private void OnBorderChanged()
        {
        }

        // A button is shown only when ShowNavigationButtons and its own Show*Button flag are both
        // true.
        private void UpdateNavigationButtonsVisibility()
        {
            if (_elementPrevButton != null)
            {
                _elementPrevButton.SetVisible(ShowNavigationButtons && ShowPrevButton);
            }
            if (_elementNextButton != null)
            {
                _elementNextButton.SetVisible(ShowNavigationButtons && ShowNextButton);
            }
        }

        private void UpdateNavigationButtonsColors()
        {
        }

        private void UpdateNavigationButtonsOrientation()
        {
        }

        // Refreshes the header slots so the new header styles apply.
        private void UpdateHeaderColors()
        {
            if (_elementHeadersPanel != null)
            {
                _elementHeadersPanel.Refresh(false);
            }
            UpdateNavigationButtonsColors();
        }
#endregion
#endregion
#region. Selection

        // Builds a new date-only array on every read, so the time part of user-supplied dates is
        // ignored and callers get a snapshot rather than a live view.
        internal IReadOnlyList<DateTime> ActualSelectedDates => SelectedDates == null ? NoSelectedDates : SelectedDates.Select(d => d.Date).ToArray();

        // Keeps SelectedDates consistent with a SelectedDate set from outside. The flag blocks the
        // opposite direction: when Select or NavigateMonth set SelectedDate themselves, this
        // method skips.
        private void OnSelectedDateChanged(DateTime? oldValue, DateTime? newValue)
        {
            if (!_changingSelection)
            {
                try
                {
                    _changingSelection = true;
                    // A cleared SelectedDate clears the whole selection instead of leaving an
                    // empty array.
                    SelectedDates = SelectedDate.HasValue ? new DateTime[] { SelectedDate.Value } : null;
                    Refresh(true);
                }
                finally
                {
                    // Reset in finally, so an exception from a handler cannot leave selection
                    // updates blocked.
                    _changingSelection = false;
                }
            }
        }

        private async void ActualSelectedDates_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                return;
            }

            await NavigateMonth();

            Refresh(true);
        }

        // Makes SelectedDate follow the first date of the current selection, or clear it, without
        // rebuilding SelectedDates.
        internal async Task NavigateMonth()
        {
            try
            {
                _changingSelection = true;

                // ActualSelectedDates is never null, so an empty selection gives null here instead
                // of an indexing error.
                SelectedDate = ActualSelectedDates.Count > 0 ? ActualSelectedDates[0] : (DateTime?)null;
            }
            finally
            {
                _changingSelection = false;
            }
        }

        private void OnSelectedDatesChanging(IEnumerable<DateTime>? oldValue, IEnumerable<DateTime>? newValue)
        {
        }

        private void OnSelectedDatesChanged(IEnumerable<DateTime>? oldValue, IEnumerable<DateTime>? newValue)
        {
        }

        private void UpdateActualSelectedDates(IEnumerable<DateTime> newValue)
        {
        }

        // Applies one user action on a date. It computes the new list from the mode and modifiers,
        // lets SelectionChanging see it, stores the result in both selection properties, repaints
        // and raises SelectionChanged.
        internal void Select(DateTime date, bool isCtrlPressed = false, bool isShiftPressed = false, bool isTapped = false)
        {
            // Returns at once when a selection update is already running, for example when called
            // from a SelectionChanging handler.
            if (_changingSelection)
            {
                return;
            }

            try
            {
                _changingSelection = true;
                // Toggle behaviour: in Multiple mode a plain tap toggles just like Ctrl; in
                // Extended mode only Ctrl toggles; Single never toggles.
                bool isCtrlEnable = (SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Multiple && (isCtrlPressed || isTapped))
                  || (SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Extended && isCtrlPressed);

                // Range selection needs Shift and any mode other than Single.
                bool isShiftEnable = SelectionMode != Microsoft.UI.Xaml.Controls.SelectionMode.Single && isShiftPressed;

                // Everything that is neither a toggle nor a range replaces the selection with the
                // one date.
                bool isSingleSelection = SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Single || (!isCtrlEnable && !isShiftEnable);

                List<DateTime> dates = new();
                // Replace and range actions start from an empty list, so a shift range drops
                // earlier non-range picks.
                if (isSingleSelection || isShiftEnable)
                {
                    dates = new List<DateTime>();
                }
                else
                {
                    // An empty list is written to SelectedDates before copying, which runs that
                    // property's change callbacks.
                    if (SelectedDates == null)
                    {
                        SelectedDates = new List<DateTime>();
                    }

                    // Toggling edits a copy, so SelectedDates itself changes only at the end,
                    // after SelectionChanging.
                    dates = new List<DateTime>(SelectedDates);
                }

                if (isShiftEnable)
                {
                    // The range ends are the first and last stored entries, not the minimum and
                    // maximum; with nothing selected both fall back to SelectedDate, then to the
                    // clicked date.
                    var firstDate = SelectedDates == null || !SelectedDates.Any() ? SelectedDate ?? date : ActualSelectedDates.First();
                    var lastDate = SelectedDates == null || !SelectedDates.Any() ? SelectedDate ?? date : ActualSelectedDates.Last();

                    // The first shift click with no pivot uses the range start as the pivot.
                    _oldSelectedDate ??= firstDate;

                    bool lastIsMax = false;
                    // Clicking before the range start extends it backwards. If the pivot lies
                    // after the start, the range is rebuilt from the old start down to the click.
                    // With 10 to 15 selected and pivot 15, a shift click on the 8th gives 10, 9,
                    // 8.
                    if (date < firstDate)
                    {
                        if (_oldSelectedDate > firstDate)
                        {
                            lastDate = firstDate;
                            // lastIsMax makes the loop below count down from lastDate.
                            lastIsMax = true;
                        }
                        firstDate = date;
                    }
                    else if (date > lastDate)
                    {
                        // Clicking past the end extends the range: with 10 to 12 selected, a shift
                        // click on the 15th gives 10 to 15.
                        lastDate = date;
                    }
                    else if (date > _oldSelectedDate)
                    {
                        // A click inside the range and after the pivot moves the start: with 10 to
                        // 15 selected and pivot 10, a click on the 12th gives 12 to 15.
                        firstDate = date;
                    }
                    else if (date < lastDate)
                    {
                        // Otherwise the click trims the end down to the clicked date.
                        lastDate = date;
                    }

                    // The clicked date becomes the pivot for the next shift click.
                    _oldSelectedDate = date;

                    // Inclusive day count: from the 10th to the 15th gives 5 + 1 = 6 dates.
                    var count = (int)(lastDate - firstDate).TotalDays + 1;
                    // -1 means no limit.
                    var maxSelectionCount = MaxSelectionCount == -1 ? int.MaxValue : MaxSelectionCount;
                    for (var i = 0; i < count; i++)
                    {
                        // The cap keeps the dates nearest the starting end: counting up it keeps
                        // the earliest, counting down (lastIsMax) the latest. With a cap of 4, the
                        // range 10 to 15 becomes 10 to 13.
                        if (i == maxSelectionCount)
                            break;
                        if (lastIsMax)
                            dates.Add(lastDate.AddDays(-i));
                        else
                            dates.Add(firstDate.AddDays(i));
                    }
                }
                else if (dates.Contains(date))
                {
                    // Toggling a date that is already selected removes it.
                    dates.Remove(date);
                }
                else if (dates.Count < MaxSelectionCount || MaxSelectionCount == -1)
                {
                    // A new date is added only while below MaxSelectionCount, or when there is no
                    // limit; with a limit of 0 nothing can ever be added.
                    dates.Add(date);
                    _oldSelectedDate = date;
                }

                // Handlers receive the proposed list, and what they leave in e.SelectedDates is
                // what gets stored.
                var e = new CalendarSelectionChangingEventArgs(dates);
                OnSelectionChanging(e);

                // Stored as a date-only array, whatever the handlers returned.
                SelectedDates = e.SelectedDates.Select(s => s.Date).ToArray();
                // SelectedDate becomes the first stored date; the flag stops OnSelectedDateChanged
                // from rebuilding SelectedDates from it.
                SelectedDate = SelectedDates.Count() > 0 ? (DateTime?)ActualSelectedDates[0] : null;

                // Repaints before SelectionChanged, so handlers already see the updated slots.
                Refresh(true);
                OnSelectionChanged(new CalendarSelectionChangedEventArgs(SelectedDates));
            }
            finally
            {
                _changingSelection = false;
            }
        }
#endregion

#region. Animation
        // How far the active panel can slide toward the previous page. It is 0 when CanGoBack is
        // false, so the header does not move and there is no previous page to reach.
        private double StartOverflow =>
                    !CanGoBack ? 0d :
                    (ViewMode == CalendarViewMode.Month) ? (_elementDaysPanel == null ? 0d : _elementDaysPanel.StartOverflow) :
                    (ViewMode == CalendarViewMode.Year) ? (_elementMonthsPanel == null ? 0 : _elementMonthsPanel.StartOverflow) :
                    (_elementYearsPanel == null ? 0d : _elementYearsPanel.StartOverflow);

        // How far the active panel can slide toward the next page, 0 when CanGoForward is false;
        // translations toward the next page are negative.
        private double EndOverflow =>
                    !CanGoForward ? 0d :
                    (ViewMode == CalendarViewMode.Month) ? (_elementDaysPanel == null ? 0d : _elementDaysPanel.EndOverflow) :
                    (ViewMode == CalendarViewMode.Year) ? (_elementMonthsPanel == null ? 0 : _elementMonthsPanel.EndOverflow) :
                    (_elementYearsPanel == null ? 0d : _elementYearsPanel.EndOverflow);

        // Reads the current translation of the panel that belongs to the active mode.
        private double GetTranslate() => (ViewMode == CalendarViewMode.Month) ?
            GetTranslate(_elementDaysPanel) :
            (ViewMode == CalendarViewMode.Year) ?
            GetTranslate(_elementMonthsPanel) :
            GetTranslate(_elementYearsPanel);

        // Moves the active mode's panel to the given offset and the header panel by the same share
        // of its own size. Positive values reveal the previous page and negative values the next.
        private void TranslateTo(double translate)
        {
            // A NaN offset is rejected with an exception instead of being written into the
            // transforms.
            if (double.IsNaN(translate))
            {
                throw new ArgumentException();
            }
            if (_elementHeadersPanel != null)
            {
                // Calculate header panel transalte
                double headerSlotOverflow = (translate > 0) ? StartOverflow : EndOverflow;
                // Converts the panel offset into a share of a full page. With StartOverflow 280
                // and translate 140 the share is 0.5, so the header moves half its size and its
                // label reaches the neighbouring header just as the page reaches the neighbouring
                // page. A zero overflow keeps the header still.
                double totalPercent = (headerSlotOverflow == 0d) ? 0d : (translate / headerSlotOverflow);
                // The headers sit one slot apart along the orientation axis (see GetHeaders), so
                // width is used horizontally and height vertically.
                TranslateTo(_elementHeadersPanel, (Orientation == Orientation.Horizontal) ? _elementHeadersPanel.GetActualWidth() * totalPercent : _elementHeadersPanel.GetActualHeight() * totalPercent);
            }

            // In horizontal layout the weekday header holds three weeks side by side and slides
            // with the days; in vertical layout the pages stack, so the weekday row stays put.
            if (ViewMode == CalendarViewMode.Month && _elementDaysOfWeekPanel != null && _elementDaysPanel != null)
            {
                // Move Days of Week Header
                if (Orientation == Orientation.Horizontal)
                {
                    TranslateTo(_elementDaysOfWeekPanel, translate);
                }
                TranslateTo(_elementDaysPanel, translate);
            }

            // Only the panel of the active mode is moved; the hidden panels keep their offsets.
            if (ViewMode == CalendarViewMode.Year && _elementMonthsPanel != null)
            {
                TranslateTo(_elementMonthsPanel, translate);
            }

            if (ViewMode == CalendarViewMode.Decade && _elementYearsPanel != null)
            {
                TranslateTo(_elementYearsPanel, translate);
            }
        }

        // Reads the translation on the axis that matches Orientation.
        private double GetTranslate(FrameworkElement view)
        {
            if (Orientation == Orientation.Vertical)
            {
                return view.GetRenderTranslateY();
            }
            return view.GetRenderTranslateX();
        }

        // Writes the translation on the axis that matches Orientation and leaves the other axis
        // unchanged.
        private void TranslateTo(FrameworkElement view, double translate)
        {
            if (Orientation == Orientation.Vertical)
            {
                view.SetRenderTranslateY(translate);
            }
            else
            {
                view.SetRenderTranslateX(translate);
            }
        }

        // Per-frame easing of any leftover panel offset. Past half a page it completes the page
        // turn; otherwise it settles back to zero.
        private void OnRendering(object sender, EventArgs e)
        {
            // Does nothing before the template exists, during a navigation animation or after
            // disposal.
            if (!IsLoaded || _animating || IsDisposed)
            {
                return;
            }

            double translate = GetTranslate();
            if (translate != 0)
            {
                // Past half the back distance the offset keeps moving toward the previous page.
                if (translate > (StartOverflow / 2))
                {
                    // With StartOverflow 300 and translate 200 the step is (300 - 200) / 8 = 12.5,
                    // so the next frame sits at 212.5.
                    double deltaStart = (StartOverflow - translate) / SnapAcceleration;
                    // Once the step is tiny, it lands exactly on the page and GoBack changes
                    // DisplayDate; its Refresh then resets the offset to zero with the new page
                    // showing.
                    if (System.Math.Abs(deltaStart) < Epsilon)
                    {
                        TranslateTo(StartOverflow);
                        GoBack();
                    }
                    else
                    {
                        TranslateTo(translate + deltaStart);
                    }
                }
                else if (-translate > (EndOverflow / 2))
                {
                    // Mirror case for the next page: translate is negative here, so EndOverflow +
                    // translate is the remaining distance.
                    double deltaEnd = (EndOverflow + translate) / SnapAcceleration;
                    if (System.Math.Abs(deltaEnd) < Epsilon)
                    {
                        // Lands on the next page and navigates forward; the refresh that follows
                        // resets the offset.
                        TranslateTo(-EndOverflow);
                        GoForward();
                    }
                    else
                    {
                        TranslateTo(translate - deltaEnd);
                    }
                }
                else
                {
                    // Neither threshold is crossed, so the offset shrinks toward zero by an eighth
                    // each frame and finally snaps to rest.
                    double deltaReset = translate / SnapAcceleration;
                    if (System.Math.Abs(deltaReset) < Epsilon)
                    {
                        TranslateTo(0d);
                    }
                    else
                    {
                        TranslateTo(translate - deltaReset);
                    }
                }
            }
        }

        // Drives the translation from 0 toward StartOverflow using the navigation animation's
        // timing and easing, with d being the progress that AnimateAsync reports.
        private async Task AnimateBack()
        {
            // ConfigureAwait(true) resumes on the UI context, which the caller needs because it
            // then sets DisplayDate and touches UI elements.
            await C1Animation.AnimateAsync(NavigateAnimation.Duration, NavigateAnimation.StartDelay, NavigateAnimation.Easing, d =>
            {
                if (!IsDisposed)
                {
                    // Skips the frame once the calendar is disposed, since the animation can
                    // outlive the control.
                    TranslateTo(d * StartOverflow);
                }
            }).ConfigureAwait(true);
        }

        // Same as AnimateBack toward -EndOverflow, revealing the next page.
        private async Task AnimateForward()
        {
            await C1Animation.AnimateAsync(NavigateAnimation.Duration, NavigateAnimation.StartDelay, NavigateAnimation.Easing, d =>
            {
                if (!IsDisposed)
                {
                    TranslateTo(d * -EndOverflow);
                }
            }).ConfigureAwait(true);
        }

        // Maps a mode to its view element; any value other than Month or Year gives the decade
        // view.
        private FrameworkElement GetViewFromMode(CalendarViewMode mode)
        {
            switch (mode)
            {
                case CalendarViewMode.Month:
                    return _elementMonthView;
                case CalendarViewMode.Year:
                    return _elementYearView;
                default:
                    return _elementDecadeView;
            }
        }

        // First half of a view change: scales the leaving view and fades it to transparent.
        private async Task AnimateOut(FrameworkElement exitElem, bool forward)
        {
            double from;
            double to;
            // Each half takes half of the configured duration; with the default 400 ms, out and in
            // take 200 ms each per mode step.
            var duration = TimeSpan.FromTicks(ViewModeAnimation.Duration.Ticks / 2);
            // ZoomOutIn, or moving toward a higher mode, shrinks the leaving view to 1 /
            // ScaleFactor; otherwise it grows to ScaleFactor.
            if (ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.ZoomOutIn || forward)
            {
                from = 1;
                to = 1 / ViewModeAnimation.ScaleFactor;
            }
            else
            {
                from = 1;
                to = ViewModeAnimation.ScaleFactor;
            }
            await C1Animation.AnimateAsync(duration, ViewModeAnimation.StartDelay, ViewModeAnimation.EasingIn, (d) =>
            {
                {
                    // Interpolates on a log scale, so the zoom looks steady. Going from 1 to 1/8,
                    // halfway gives exp(0.5 · ln(1/8)) ≈ 0.354, not the 0.5625 a straight line
                    // would give.
                    var factor = Math.Exp(Math.Log(from) + (Math.Log(to) - Math.Log(from)) * d);
                    exitElem.SetRenderScale(factor, factor);
                    // Opacity falls as progress rises, so the view is fully transparent at the
                    // end.
                    exitElem.SetAlpha(1 - d);
                }
            }).ConfigureAwait(true);
        }

        // Second half of a view change: scales the entering view back to normal size and fades it
        // in.
        private async Task AnimateIn(FrameworkElement enterElem, bool forward)
        {
            double from;
            double to;
            var duration = TimeSpan.FromTicks(ViewModeAnimation.Duration.Ticks / 2);
            // Zoom mode toward a higher mode brings the new view in from ScaleFactor times its
            // size; every other case grows it from 1 / ScaleFactor.
            if (ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.Zoom && forward)
            {
                from = ViewModeAnimation.ScaleFactor;
                to = 1;
            }
            else
            {
                from = 1 / ViewModeAnimation.ScaleFactor;
                to = 1;
            }
            await C1Animation.AnimateAsync(duration, ViewModeAnimation.StartDelay, ViewModeAnimation.EasingOut, d =>
            {
                // Same log-scale interpolation as AnimateOut, ending at scale 1.
                var factor = Math.Exp(Math.Log(from) + (Math.Log(to) - Math.Log(from)) * d);
                enterElem.SetRenderScale(factor, factor);
                enterElem.SetAlpha(d);
            }).ConfigureAwait(true);
        }

        // Hands input and visibility from one view to the other. The leaving view is made
        // transparent and non-interactive, not hidden, and its scale goes back to 1 so it starts
        // normal the next time it enters.
        private void UpdateViewsVisibility(FrameworkElement exitElem, FrameworkElement enterElem)
        {
            enterElem.SetVisible(true);
            enterElem.SetAlpha(1);
            enterElem.SetUserInteractionEnabled(true);
            exitElem.SetAlpha(0);
            exitElem.SetUserInteractionEnabled(false);
            exitElem.SetRenderScale(1);
        }

        // Hit-tests for the slot presenter under the pointer and returns its slot, or null when
        // there is none.
        private CalendarSlotInfo GetSlotFromPoint(GaldaZoEventArgs e)
        {
            var presenter = e.HitTest<CalendarSlotPresenter>();
            return presenter?.Slot;
        }
#endregion

#region. Event handlers
        // Tap entry point: day slots change the selection, and may turn the page for adjacent
        // days; month, year and header slots change the view mode.
        private async void OnTapped(object sender, C1TappedEventArgs e)
        {
            // Only the press phase of a tap is handled; the release report returns at once.
            if (e.IsDown == false)
            {
                return;
            }

            // Cleared first so a tap on empty space or a disabled slot leaves no stale slot
            // behind.
            _selectedDaySlot = default;

            // Takes focus so that the arrow keys work after a tap.
            this.Focus();
            var slot = GetSlotFromPoint(e);
            // Disabled slots, outside MinDate/MaxDate, ignore taps.
            if (slot == null || !slot.IsEnabled)
            {
                return;
            }

            if (slot is CalendarDaySlotInfo daySlot)
            {
                // Adjacent days that are hidden cannot be selected even though their slot exists.
                if (daySlot.IsAdjacent && !ShowAdjacentDay)
                {
                    return;
                }
                // In Single mode, tapping the date that is already selected is ignored, so no
                // selection events fire again.
                if (this.SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Single)
                {
                    if (daySlot.Date.Equals(this.SelectedDate))
                    {
                        return;
                    }
                }
                // In Extended mode, a plain tap on the only selected date is likewise ignored.
                if (this.SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Extended)
                {
                    if (daySlot.Date.Equals(this.SelectedDate) && !e.IsCtrlPressed && this.SelectedDates != null && this.SelectedDates.Count() == 1)
                    {
                        return;
                    }
                }

                _selectedDaySlot = daySlot;

                // isTapped is true, which makes a plain tap toggle in Multiple mode.
                Select(daySlot.Date, e.IsCtrlPressed, e.IsShiftPressed, true);

                // Later drags and arrow keys start from this date.
                _anchorDate = daySlot.Date;
                e.Handled = true;

                // Selecting an adjacent day also turns to its month, with animation, comparing the
                // date against DisplayDate to pick the direction.
                if (daySlot.IsAdjacent)
                {
                    if (daySlot.Date < DisplayDate)
                    {
                        await this.GoBackAsync(true);
                    }
                    else
                    {
                        await this.GoForwardAsync(true);
                    }
                }
            }
            else
            {
                await this.UpdateViewMode(slot);
            }
        }

        // Drills into or out of view modes from a tapped month, year or header slot.
        internal async Task UpdateViewMode(CalendarSlotInfo slot)
        {
            // Weekday slots derive from the month slot type, so they are excluded first to stop
            // them being handled as month slots.
            if (slot is CalendarDayOfWeekSlotInfo)
            {
                return;
            }

            if (slot is CalendarMonthSlotInfo monthSlot)
            {
                // Keeps the displayed day when the month has it; otherwise it uses the month's
                // last day, so the 31st becomes the 30th in a 30-day month.
                var newDisplayDate = new DateTime(monthSlot.Year, monthSlot.Month, Math.Max(0, Math.Min(DateTime.DaysInMonth(monthSlot.Year, monthSlot.Month), ActualDisplayDate.Day)));
                await this.ChangeViewModeAsync(CalendarViewMode.Month, newDisplayDate, IsAnimated);
            }
            else if (slot is CalendarYearSlotInfo yearSlot)
            {
                // Keeps month and day in the tapped year, shortening February 29 to 28 when the
                // year is not a leap year.
                var day = Math.Min(DateTime.DaysInMonth(yearSlot.Year, ActualDisplayDate.Month), ActualDisplayDate.Day);
                await this.ChangeViewModeAsync(CalendarViewMode.Year, new DateTime(yearSlot.Year, ActualDisplayDate.Month, day), IsAnimated);
            }
            else if (slot is CalendarHeaderSlotInfo)
            {
                // A header tap moves to the next mode by integer value and wraps after three, so
                // Decade goes back to Month.
                var newViewMode = (CalendarViewMode)(((int)ViewMode + 1) % 3);
                await this.ChangeViewModeAsync(newViewMode, null, IsAnimated);
            }
        }

        private void PlayClickSound()
        {
        }

        private void PlayNavigationDownSound()
        {
        }

        private void PlayNavigationUpSound()
        {
        }

        // Turns the page toward an adjacent day without animation.
        internal void ClickOnAdjacent(CalendarDaySlotInfo daySlot)
        {
            if (daySlot.Date < DisplayDate)
            {
                this.GoBack();
            }
            else
            {
                this.GoForward();
            }
        }

        // Uses the IsAnimated setting; CanGoBack is checked again inside GoBackAsync.
        private async void OnPrevClick(object sender, RoutedEventArgs e)
        {
            if (this.CanGoBack)
                await this.GoBackAsync(IsAnimated);
        }

        private async void OnNextClick(object sender, RoutedEventArgs e)
        {
            if (this.CanGoForward)
                await this.GoForwardAsync(IsAnimated);
        }

        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            _startingTranslation = GetTranslate();
        }

        // Extends or toggles the selection as the pointer crosses day slots during a drag.
        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // Hit-tests at the drag position; disabled or missing slots are skipped.
            var slot = GetSlotFromPoint(e);
            if (slot == null || !slot.IsEnabled)
            {
                return;
            }

            if (slot is CalendarDaySlotInfo daySlot)
            {
                if (daySlot.IsAdjacent && !ShowAdjacentDay)
                {
                    return;
                }

                DateTime date = daySlot.Date;

                // The same no-op cases as a tap: the already selected date in Single mode, or the
                // only selected date without Ctrl in Extended mode.
                if (SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Single && date.Equals(SelectedDate))
                {
                    return;
                }

                if (SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Extended && date.Equals(SelectedDate) && !e.IsCtrlPressed && SelectedDates != null && SelectedDates.Count() == 1)
                {
                    return;
                }

                // Both branches of the condition reduce to "this is the anchor date", so while
                // something is selected, repeated deltas over the same day are ignored.
                if (SelectedDates != null && SelectedDates.Count() > 0 && ((SelectedDates.Contains(date) && date.Equals(_anchorDate)) || (!SelectedDates.Contains(date) && date.Equals(_anchorDate))))
                {
                    return;
                }

                try
                {
                    // _isDragging is set only around the Select call and reset in finally.
                    _isDragging = true;
                    if (SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Single)
                    {
                        Select(date, e.IsCtrlPressed, e.IsShiftPressed);
                    }
                    else if (SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Extended)
                    {
                        // Extended mode forces Shift, so dragging grows a range through the pivot
                        // logic in Select.
                        Select(date, e.IsCtrlPressed, true);
                    }
                    else if (SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Multiple)
                    {
                        // Multiple mode forces Ctrl, so each day the drag enters is toggled.
                        Select(date, true, e.IsShiftPressed);
                    }
                }
                finally
                {
                    _isDragging = false;
                }
                // The anchor moves on after every accepted step, so the next delta over this day
                // is skipped.
                _anchorDate = date;
                e.Handled = true;
            }
        }

        // Raises SelectionChanged once more with the current selection when the drag ends.
        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            OnSelectionChanged(new CalendarSelectionChangedEventArgs(SelectedDates));
        }

#endregion

        #region. Slots

        // Builds the element for one day slot. The lambda produces the default content, and the
        // value returned is read from the arguments after DaySlotLoading handlers have run.
        internal FrameworkElement GetDaySlot(DateTime date, bool isAdjacentDay)
        {
            var e = new CalendarDaySlotLoadingEventArgs(date, isAdjacentDay, () =>
            {
                FrameworkElement slot = null;

                // A hidden adjacent day produces a null element.
                if (!isAdjacentDay || ShowAdjacentDay)
                {
                    // Adjacent and normal days have separate templates.
                    var template = isAdjacentDay ? AdjacentDaySlotTemplate : DaySlotTemplate;
                    if (template != null)
                    {
                        slot = template.CreateContent() as FrameworkElement;
                        if (slot != null)
                        {
                            // The template content gets the DateTime itself as its data context.
                            slot.SetDataContext(date);
                        }
                    }
                    if (slot == null)
                    {
                        // Without a template, or when the template does not produce a
                        // FrameworkElement, a centered day number is shown.
                        var text = new TextBlock();
                        text.SetText(date.Day.ToString());
                        text.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                        slot = text;
                    }
                }

                return slot;
            });
            OnDaySlotLoading(e);
            return e.DaySlot;
        }

        // Builds the element for one weekday header slot, with the same template, fallback and
        // event pattern as GetDaySlot.
        internal FrameworkElement GetDayOfWeekSlot(DayOfWeek dayOfWeek, bool isWeekend)
        {
            var e = new CalendarDayOfWeekSlotLoadingEventArgs(dayOfWeek, isWeekend, () =>
            {
                FrameworkElement slot = null;

                var template = this.DayOfWeekSlotTemplate;
                if (template != null)
                {
                    slot = template.CreateContent() as FrameworkElement;
                    if (slot != null)
                    {
                        slot.SetDataContext(dayOfWeek);
                    }
                }
                if (slot == null)
                {
                    // The fallback text uses DayOfWeekFormat with the active DateTimeFormat, so
                    // weekday names follow CalendarType.
                    var text = DayOfWeekEx.ToString(dayOfWeek, DayOfWeekFormat, DateTimeFormat);
                    var label = new TextBlock();
                    label.SetText(text);
                    label.SetLineBreakMode(LineBreakModeEx.CharacterWrap);
                    label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                    slot = label;
                }

                return slot;
            });

            OnDayOfWeekSlotLoading(e);
            return e.DayOfWeekSlot;
        }

        // Month slot content is always a centered abbreviated month name; MonthSlotLoading
        // handlers see the arguments before the element is read.
        internal FrameworkElement GetMonthSlot(int year, int month)
        {
            var e = new CalendarMonthSlotLoadingEventArgs(year, month, () =>
            {
                var text = new DateTime(year, month, 1).ToString(C1Calendar.MONTH_FORMAT, DateTimeFormat);
                var label = new TextBlock();
                label.SetText(text);
                label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                return label;
            });
            OnMonthSlotLoading(e);
            return e.MonthSlot;
        }

        // Builds the element for a year slot in the decade view.
        internal FrameworkElement GetYearSlot(int year, bool isAdjacentYear)
        {
            var e = new CalendarYearSlotLoadingEventArgs(year, isAdjacentYear, () =>
            {
                var text = new TextBlock();
                var date = new DateTime(year, 1, 1);
                // Calendars with several eras, such as the Japanese one, get the era name before
                // the year.
                var format = DateTimeFormat.Calendar.Eras.Length > 1 ? C1Calendar.YEAR_FORMAT_WITH_ERA : C1Calendar.YEAR_FORMAT;
                text.SetText(date.ToString(format, DateTimeFormat));
                text.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                return text;
            });
            OnYearSlotLoading(e);
            return e.YearSlot;
        }

        // Builds the header label for a given page date and mode.
        internal FrameworkElement GetHeaderSlot(DateTime date, CalendarViewMode viewMode)
        {
            var e = new CalendarHeaderLoadingEventArgs(date, viewMode, () =>
            {
                string text = "";
                if (viewMode == CalendarViewMode.Month)
                {
                    // HeaderMonthFormat wins when non-blank; otherwise the culture's year-month
                    // pattern is used, with an era prefix for calendars that have several eras.
                    string monthFormat = !string.IsNullOrWhiteSpace(HeaderMonthFormat) ? HeaderMonthFormat :
                        DateTimeFormat.Calendar.Eras.Length > 1 ? "g" + DateTimeFormat.YearMonthPattern : DateTimeFormat.YearMonthPattern;
                    text = date.ToString(monthFormat, DateTimeFormat);
                }
                else if (viewMode == CalendarViewMode.Year)
                {
                    string yearFormat = DateTimeFormat.Calendar.Eras.Length > 1 ? C1Calendar.YEAR_FORMAT_WITH_ERA : C1Calendar.YEAR_FORMAT;
                    text = date.ToString(yearFormat, DateTimeFormat);
                }
                else if (viewMode == CalendarViewMode.Decade)
                {
                    string format = DateTimeFormat.Calendar.Eras.Length > 1 ? C1Calendar.YEAR_FORMAT_WITH_ERA : C1Calendar.YEAR_FORMAT;
                    // A decade header spans ten years: a start of 2020 gives "2020-2029" in the
                    // default year format.
                    text = $"{date.ToString(format, DateTimeFormat)}-{date.AddYears(9).ToString(format, DateTimeFormat)}";
                }

                var label = new TextBlock();
                label.SetText(text);
                label.SetLineBreakMode(LineBreakModeEx.CharacterWrap);
                label.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                return label;
            });
            // Handlers see the arguments before the element is read back.
            OnHeaderLoading(e);
            return e.HeaderSlot;
        }

        // Lists the weekday header slots for the current orientation, starting at the effective
        // first day of week.
        internal IEnumerable<CalendarDayOfWeekSlotInfo> GetDayOfWeekSlots()
        {
            var firstDayOfWeek = ActualFirstDayOfWeek;
            if (Orientation == Orientation.Vertical)
            {
                // In vertical layout the pages stack, so one row of seven weekdays serves every
                // page.
                for (var j = 0; j < 7; j++)
                {
                    yield return new CalendarDayOfWeekSlotInfo(this)
                    {
                        Row = 0,
                        Column = j,
                        DayOfWeek = (DayOfWeek)(((int)firstDayOfWeek + j) % 7),
                        Month = ActualDisplayDate.Month,
                        Year = ActualDisplayDate.Year
                    };
                }
            }
            else
            {
                // In horizontal layout three weeks sit side by side at columns -7 to 13. Column -7
                // gives ((int)first - 7 + 7) % 7, the first day itself, so every page starts on
                // the same weekday.
                for (var i = -7; i < 14; i++)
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
        }

        // Lists the day slots of the displayed month and of its two neighbours. In horizontal
        // layout they form three 6-by-7 grids side by side; in vertical layout they form one
        // continuous run of weeks.
        internal IEnumerable<CalendarDaySlotInfo> GetDaysSlots(bool includeAdjacent = false)
        {
            var current = ActualDisplayDate;
            var firstDayOfWeek = ActualFirstDayOfWeek;
            var year = current.Year;
            var month = current.Month;
            var m = new DateTime(year, month, 1);
            // The grid starts on the first weekday on or before the 1st, so leading days of the
            // previous month fill the first row.
            var start = GetFirstDateOfWeek(m, firstDayOfWeek);

            // Grid starts for the neighbouring months, found the same way, position the pages on
            // either side.
            var prevMonth = current.AddMonths(-1);
            var nextMonth = current.AddMonths(1);
            var startPrevMonth = GetFirstDateOfWeek(new DateTime(prevMonth.Year, prevMonth.Month, 1), firstDayOfWeek);
            var ss = new DateTime(nextMonth.Year, nextMonth.Month, 1);
            var startNextMonth = GetFirstDateOfWeek(ss, firstDayOfWeek);

            if (Orientation == Orientation.Vertical)
            {
                // Whole weeks between the two grid starts. If the previous month's grid begins
                // five weeks before this one, startWeek is 5 and rows start at -5.
                var startWeek = (start - startPrevMonth).Days / 7;
                var totalWeeks = (startNextMonth - start).Days / 7 + 7;
                var startDate = startPrevMonth;
                // Rows run without gaps from the previous month's grid start. If this month's grid
                // spans five weeks, totalWeeks is 5 + 7 = 12, so rows -5 to 11 give 17 weeks of
                // dates.
                for (int i = -startWeek; i < totalWeeks; i++)
                {
                    for (int j = 0; j < 7; j++)
                    {
                        var daySlot = new CalendarDaySlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Date = startDate,
                            IsAdjacent = startDate.Month != current.Month,
                        };
                        // _showAdjacent compares month numbers only; it lets the panels hide
                        // leading or trailing days when ShowAdjacentNextMonth or
                        // ShowAdjacentPreviousMonth is false.
                        if (!ShowAdjacentNextMonth && startDate.Month == nextMonth.Month)
                        {
                            daySlot._showAdjacent = false;
                        }
                        if (!ShowAdjacentPreviousMonth && startDate.Month == prevMonth.Month)
                        {
                            daySlot._showAdjacent = false;
                        }
                        yield return daySlot;
                        startDate = startDate.AddDays(1);
                    }
                }
            }
            else
            {
                // The previous month's page fills columns -7 to -1 with 42 consecutive days;
                // IsAdjacent there is relative to that month.
                var startDate = startPrevMonth;

                // previous month
                for (int i = 0; i < 6; i++)
                {
                    for (int j = -7; j < 0; j++)
                    {
                        yield return new CalendarDaySlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Date = startDate,
                            IsAdjacent = startDate.Month != prevMonth.Month,
                        };
                        startDate = startDate.AddDays(1);
                    }
                }

                // The displayed month's page fills columns 0 to 6 with 42 days, enough rows for
                // any month layout.
                startDate = start;

                // current month
                for (int i = 0; i < 6; i++)
                {
                    for (int j = 0; j < 7; j++)
                    {
                        var daySlot = new CalendarDaySlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Date = startDate,
                            IsAdjacent = startDate.Month != current.Month,
                        };
                        if (!ShowAdjacentNextMonth && startDate.Month == nextMonth.Month)
                        {
                            daySlot._showAdjacent = false;
                        }
                        if (!ShowAdjacentPreviousMonth && startDate.Month == prevMonth.Month)
                        {
                            daySlot._showAdjacent = false;
                        }
                        yield return daySlot;
                        startDate = startDate.AddDays(1);
                    }
                }

                // The next month's page fills columns 7 to 13, with IsAdjacent relative to the
                // next month.
                startDate = startNextMonth;

                // next month
                for (int i = 0; i < 6; i++)
                {
                    for (int j = 7; j < 14; j++)
                    {
                        yield return new CalendarDaySlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Date = startDate,
                            IsAdjacent = startDate.Month != nextMonth.Month,
                        };
                        startDate = startDate.AddDays(1);
                    }
                }
            }
        }

        // Steps back day by day to the first weekday, at most six steps. If the 1st is a Wednesday
        // and weeks start on Sunday, it returns the Sunday three days earlier.
        private static DateTime GetFirstDateOfWeek(DateTime date, DayOfWeek firstDayOfWeek)
        {
            while (date.DayOfWeek != firstDayOfWeek)
            {
                date = date.AddDays(-1);
            }
            return date;
        }

        // Lists the month slots of the displayed year and of the years on either side, as three
        // 3-by-4 blocks.
        internal IEnumerable<CalendarMonthSlotInfo> GetMonthsSlots()
        {
            if (Orientation == Orientation.Vertical)
            {
                for (int i = -3; i < 6; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        // Rows -3 to 5 reuse months 1 to 12 in each block of three rows: row -3
                        // gives (0 % 3) · 4 + j + 1, that is months 1 to 4, and row -1 gives
                        // months 9 to 12.
                        var month = (i + 3) % 3 * 4 + j + 1;
                        // Rows -3 to -1 belong to the previous year, rows 0 to 2 to the displayed
                        // year, and rows 3 to 5 to the next.
                        var year = ActualDisplayDate.Year + (i < 0 ? -1 : (i < 3 ? 0 : 1));
                        yield return new CalendarMonthSlotInfo(this) { Row = i, Column = j, Month = month, Year = year };
                    }
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int j = -4; j < 8; j++)
                    {
                        // Columns -4 to 7 fold onto 0 to 3: column -4 gives 0 and column 7 gives
                        // 3, so row 1, column 5 gives month 1 · 4 + 1 + 1 = 6.
                        var c = (j + 4) % 4;
                        var current = i * 4 + c + 1;
                        // Columns -4 to -1 belong to the previous year, 0 to 3 to the displayed
                        // year, and 4 to 7 to the next.
                        var year = ActualDisplayDate.Year + (j < 0 ? -1 : (j < 4 ? 0 : 1));
                        yield return new CalendarMonthSlotInfo(this) { Row = i, Column = j, Month = current, Year = year };
                    }
                }
            }
        }

        // Lists the year slots for the decade view. Each page holds twelve years in 3 rows of 4,
        // aligned to a multiple of four, so it also shows years just outside the decade.
        internal IEnumerable<CalendarYearSlotInfo> GetYearSlots()
        {
            var current = ActualDisplayDate;
            var currentYear = current.Year;
            // For a displayed year of 2023 the decade is 2020.
            var currentDecade = GetDecade(currentYear);
            // Pages start at a multiple of four: 2020 stays 2020, the previous decade 2010 starts
            // at 2008, and the next decade 2030 starts at 2028.
            var start = GetFirstYear(currentDecade);
            var startPrevDecade = GetFirstYear(currentDecade - 10);
            var startNextDecade = GetFirstYear(currentDecade + 10);

            if (Orientation == Orientation.Vertical)
            {
                // With those starts, startRow is (2020 - 2008) / 4 = 3 and totalRows is (2028 -
                // 2020) / 4 + 3 = 5, so rows -3 to 4 list 32 consecutive years from 2008 to 2039.
                var startRow = (start - startPrevDecade) / 4;
                var totalRows = (startNextDecade - start) / 4 + 3;
                var startCurrent = startPrevDecade;
                // IsInDecade marks only the years of the displayed decade; the rest use the
                // adjacent-year look.
                for (var i = -startRow; i < totalRows; i++)
                {
                    for (var j = 0; j < 4; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = startCurrent,
                            IsInDecade = GetDecade(startCurrent) == currentDecade
                        };
                        startCurrent++;
                    }
                }
            }
            else
            {
                // Previous decade page: twelve years from its aligned start, in columns -4 to -1.
                var startCurrent = startPrevDecade;
                // previous decade
                for (var i = 0; i < 3; i++)
                {
                    for (var j = -4; j < 0; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = startCurrent,
                            IsInDecade = GetDecade(startCurrent) == currentDecade - 10,
                        };
                        startCurrent++;
                    }
                }

                // Current page: for 2020 this lists 2020 to 2031, and 2030 and 2031 are flagged as
                // outside the decade.
                startCurrent = start;
                // current decade
                for (var i = 0; i < 3; i++)
                {
                    for (var j = 0; j < 4; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = startCurrent,
                            IsInDecade = GetDecade(startCurrent) == currentDecade,
                        };
                        startCurrent++;
                    }
                }

                // Next decade page in columns 4 to 7, flagged against that decade.
                startCurrent = startNextDecade;
                // next decade
                for (var i = 0; i < 3; i++)
                {
                    for (var j = 4; j < 8; j++)
                    {
                        yield return new CalendarYearSlotInfo(this)
                        {
                            Row = i,
                            Column = j,
                            Year = startCurrent,
                            IsInDecade = GetDecade(startCurrent) == currentDecade + 10,
                        };
                        startCurrent++;
                    }
                }
            }
        }

        // Rounds down to a multiple of four: 2010 becomes 2010 - 2 = 2008.
        private int GetFirstYear(int currentYear)
        {
            return currentYear - currentYear % 4;
        }

        // Integer division drops the last digit: 2023 becomes 2020.
        private static int GetDecade(int currentYear)
        {
            return currentYear / 10 * 10;
        }

        // Yields three header slots for the previous, current and next page, one slot apart on the
        // orientation axis, matching how TranslateTo moves the header panel.
        internal IEnumerable<CalendarHeaderSlotInfo> GetHeaders()
        {
            DateTime date, prevDate, nextDate;
            if (ViewMode == CalendarViewMode.Month)
            {
                date = new DateTime(ActualDisplayDate.Year, ActualDisplayDate.Month, 1);
                prevDate = date.AddMonths(-1);
                nextDate = date.AddMonths(1);
            }
            else if (ViewMode == CalendarViewMode.Year)
            {
                date = new DateTime(ActualDisplayDate.Year, 1, 1);
                prevDate = date.AddYears(-1);
                nextDate = date.AddYears(1);
            }
            else
            {
                // The decade page starts at the year rounded down to a multiple of ten, the same
                // value GetDecade computes.
                date = new DateTime(ActualDisplayDate.Year / 10 * 10, 1, 1);
                prevDate = date.AddYears(-10);
                nextDate = date.AddYears(10);
            }
            if (Orientation == Orientation.Vertical)
            {
                yield return new CalendarHeaderSlotInfo(this) { Row = -1, Column = 0, Date = prevDate };
                yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = 0, Date = date };
                yield return new CalendarHeaderSlotInfo(this) { Row = 1, Column = 0, Date = nextDate };
            }
            else
            {
                yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = -1, Date = prevDate };
                yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = 0, Date = date };
                yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = 1, Date = nextDate };
            }
        }
#endregion

#region. Key Events
        // Handled is overwritten with the result of HandleKeyDown, whatever the base
        // implementation set.
        protected override async void OnKeyDown(KeyRoutedEventArgs e)
        {
            base.OnKeyDown(e);
            e.Handled = HandleKeyDown(e);
        }

        // Arrow keys move the anchor by a day or a week and select there, turning the page when
        // the anchor leaves the displayed month.
        internal bool HandleKeyDown(KeyRoutedEventArgs e)
        {
            var key = e.GetKey();
            bool handled = false;
            int offset = 0;

            // Left and Right move one day; Up and Down move one week, one row of the month grid.
            switch (key)
            {
                case VirtualKey.Left:
                    offset = -1;
                    break;
                case VirtualKey.Right:
                    offset = 1;
                    break;
                case VirtualKey.Up:
                    offset = -7;
                    break;
                case VirtualKey.Down:
                    offset = 7;
                    break;
            }

            // update focus
            if (offset != 0)
            {
                var date = SelectedDate;
                // Requires an existing selected date; with Ctrl held the keys are left unhandled.
                if (date.HasValue && !e.IsCtrlPressed())
                {
                    // The first key press starts from the selected date.
                    if (!_anchorDate.HasValue)
                    {
                        _anchorDate = SelectedDate;
                    }
                    // From the 3rd of a month, Up moves to seven days earlier, which lies in the
                    // previous month.
                    _anchorDate = _anchorDate.Value.AddDays(offset);
                    // Ctrl is known to be false here, so Shift alone decides between replacing the
                    // selection and extending a range.
                    Select(_anchorDate.Value, e.IsCtrlPressed(), e.IsShiftPressed());

                    var actualDisplayDate = ActualDisplayDate;
                    // Compares against the displayed month's bounds and turns one page without
                    // animation when the anchor leaves it.
                    if (_anchorDate < actualDisplayDate.GetFirstDayOfMonth())
                    {
                        GoBack();

                    }
                    else if (_anchorDate > actualDisplayDate.GetLastDayOfMonth())
                    {
                        GoForward();
                    }

                    // Focus is taken back, since a page turn refreshes the panels.
                    this.Focus();
                    handled = true;
                }
            }

            return handled;
        }

        // Replaces the selection directly, bypassing Select and its events, and repaints while
        // keeping slot content.
        internal void UpdateSelectedDates(IEnumerable<DateTime> dates)
        {
            try
            {
                _skipEvent = true;
                SelectedDates = dates;
                Refresh(true);
            }
            finally
            {
                // Reset in finally, so an exception from the property change still clears the
                // flag.
                _skipEvent = false;
            }
        }
#endregion

        #region Theme

        internal ThemeEx Theme { get; set; }

        #endregion

        #endregion

        #region Constructor

        // Starts at today. Changing it raises DisplayDateChanging, then refreshes and raises
        // DisplayDateChanged.
        [C1DependencyProperty(OnChangingCallback = nameof(OnDisplayDateChanging), OnChangingNeedsValues = true, OnChangedCallback = nameof(OnDisplayDateChanged), OnChangedNeedsValues = true)]
        private DateTime _displayDate = DateTime.Today;

        [C1DependencyProperty]
        private Orientation _orientation = Orientation.Horizontal;

        [C1DependencyProperty]
        private bool _showAdjacentDay = true;

        [C1DependencyProperty]
        private bool _showNavigationButtons = true;

        [C1DependencyProperty]
        private bool _showHeader = true;

        [C1DependencyProperty]
        private DataTemplate _prevIconTemplate = C1IconTemplate.ChevronLeft;

        [C1DependencyProperty]
        private DataTemplate _nextIconTemplate = C1IconTemplate.ChevronRight;

        // -1 means unlimited; Select maps it to int.MaxValue.
        [C1DependencyProperty]
        private int _maxSelectionCount = -1;

        // Read by the navigation buttons and by slot-driven mode changes; the async methods take
        // their own animate argument.
        [C1DependencyProperty]
        private bool _isAnimated = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Calendar"/> class.
        /// </summary>
        public C1Calendar()
        {
            // Theme and the default style key are set before anything reads the template.
            Theme = ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(C1Calendar);

            // The fonts receive getters instead of values, so they read the current dependency
            // property values.
            _headerFont = new C1Font(
                () => this.HeaderFontSize,
                () => this.HeaderFontFamily,
                () => this.HeaderFontWeight,
                () => this.HeaderFontStyle
            );
            _dayOfWeekFont = new C1Font(
                () => this.DayOfWeekFontSize,
                () => this.DayOfWeekFontFamily,
                () => this.DayOfWeekFontWeight,
                () => this.DayOfWeekFontStyle
            );
            _todayFont = new C1Font(
                () => this.TodayFontSize,
                () => this.TodayFontFamily,
                () => this.TodayFontWeight,
                () => this.TodayFontStyle
            );

            // Caches, animations and the load handlers are set up in the constructor, so they
            // exist before any template is applied.
            InitializeModel();
        }
        #endregion

        #region Template

        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Called when the template is applied to the control.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // On a second template application the handlers on the old parts are detached before
            // the new parts are fetched.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            else
            {
                // License validation runs only on the first template application.
                C1.Util.Licensing.LicenseHelper.Validate(typeof(C1Calendar), this);
            }
            base.OnApplyTemplate();
            IsUIInitialized = true;

            // A missing part, or one of the wrong type, becomes null through the as cast.
            _elementHeadersPanel = GetTemplateChild("HeadersPanel") as CalendarHeadersPanel;
            _elementDaysPanel = GetTemplateChild("DaysPanel") as CalendarDaysPanel;
            _elementMonthsPanel = GetTemplateChild("MonthsPanel") as CalendarMonthsPanel;
            _elementDaysOfWeekPanel = GetTemplateChild("DaysOfWeekPanel") as CalendarDaysOfWeekPanel;
            _elementYearsPanel = GetTemplateChild("YearsPanel") as CalendarYearsPanel;
            _elementNextButton = GetTemplateChild("NextButton") as C1Button;
            _elementPrevButton = GetTemplateChild("PrevButton") as C1Button;
            _elementHeaderView = GetTemplateChild("HeaderView") as FrameworkElement;
            _elementDaysView = GetTemplateChild("DaysView") as FrameworkElement;
            _elementDaysOfWeekView = GetTemplateChild("DaysOfWeekView") as FrameworkElement;
            _elementMonthView = GetTemplateChild("MonthView") as FrameworkElement;
            _elementYearView = GetTemplateChild("YearView") as FrameworkElement;
            _elementDecadeView = GetTemplateChild("DecadeView") as FrameworkElement;

            // InitializeUI uses most parts directly, so the template must supply them.
            InitializeUI();
        }
#endregion

        #region IComponent

        /// <summary>
        /// Gets a value indicating whether the calendar has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="ISite"/> associated with the calendar.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when the calendar is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases the resources used by the calendar.
        /// </summary>
        public void Dispose()
        {
            // FinalizeUI runs at most once, and the flag is cleared so a later template
            // application does not repeat it.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            // Async navigation and view changes check this after each await and stop once it is
            // set.
            IsDisposed = true;
            Disposed?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Initialize

        // Sets up everything that does not depend on the template.
        private void InitializeModel()
        {
            PreviousDisplayDate = DateTime.Today;

            // Make cached values

            _actualSlotStyle = new CachedValue<Style>(GetSlotStyle);
            _actualHeaderStyle = new CachedValue<Style>(GetHeaderStyle);
            _actualDayOfWeekStyle = new CachedValue<Style>(GetDayOfWeekStyle);
            _actualDayStyle = new CachedValue<Style>(GetDayStyle);
            _actualAdjacentStyle = new CachedValue<Style>(GetAdjacentStyle);
            _actualDisabledStyle = new CachedValue<Style>(GetDisabledStyle);
            _actualTodayStyle = new CachedValue<Style>(GetTodayStyle);
            _actualMonthStyle = new CachedValue<Style>(GetMonthStyle);
            _actualDisabledMonthStyle = new CachedValue<Style>(GetDisabledMonthStyle);
            _actualYearStyle = new CachedValue<Style>(GetYearStyle);
            _actualAdjacentYearStyle = new CachedValue<Style>(GetAdjacentYearStyle);
            _actualDisabledYearStyle = new CachedValue<Style>(GetDisabledYearStyle);
            _actualSelectionStyle = new CachedValue<Style>(GetSelectionStyle);

            // View changes default to a 400 ms zoom with scale factor 8, so the leaving view
            // shrinks to 1/8 or grows to 8 times its size.
            ViewModeAnimation = new CalendarViewModeAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(400),
                AnimationMode = CalendarViewModeAnimationMode.Zoom,
                ScaleFactor = 8
            };
            // Page turns slide for 400 ms with a circular ease-out.
            NavigateAnimation = new C1Animation
            {
                Duration = TimeSpan.FromMilliseconds(400),
                Easing = C1Easing.CircleOut
            };

            // The per-frame easing is started and stopped by these handlers.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        // Wires the template parts together, sets up transforms, clipping, visibility and input,
        // then paints the first page.
        private void InitializeUI()
        {
            // The header view keeps left-to-right flow whatever the control's FlowDirection is.
            _elementHeaderView.FlowDirection = FlowDirection.LeftToRight;
            // Layout rounding is turned off on the panels that are moved and scaled by fractional
            // amounts.
            _elementHeadersPanel.UseLayoutRounding = false;
            _elementMonthView.UseLayoutRounding = false;
            _elementDaysOfWeekPanel.UseLayoutRounding = false;
            _elementDaysPanel.UseLayoutRounding = false;
            _elementMonthsPanel.UseLayoutRounding = false;
            _elementYearsPanel.UseLayoutRounding = false;

            // Scaling around the center makes the mode zoom grow and shrink from the middle of the
            // view.
            _elementMonthView.RenderTransformOrigin = new Point(0.5, 0.5);
            _elementYearView.RenderTransformOrigin = new Point(0.5, 0.5);
            _elementDecadeView.RenderTransformOrigin = new Point(0.5, 0.5);

            // Each moved or scaled element gets its own transform for the translate and scale
            // helpers to write into.
            _elementHeadersPanel.RenderTransform = CreateRenderTransform();
            _elementDaysOfWeekPanel.RenderTransform = CreateRenderTransform();
            _elementDaysPanel.RenderTransform = CreateRenderTransform();
            _elementMonthsPanel.RenderTransform = CreateRenderTransform();
            _elementYearsPanel.RenderTransform = CreateRenderTransform();
            _elementMonthView.RenderTransform = CreateRenderTransform();
            _elementYearView.RenderTransform = CreateRenderTransform();
            _elementDecadeView.RenderTransform = CreateRenderTransform();

            // The panels take their data from this calendar through its Get*Slots and Get*Slot
            // methods.
            _elementHeadersPanel.Calendar = this;
            _elementDaysOfWeekPanel.Calendar = this;
            _elementDaysPanel.Calendar = this;
            _elementMonthsPanel.Calendar = this;
            _elementYearsPanel.Calendar = this;

            // Clipping hides the neighbouring pages laid out outside each view, such as the day
            // columns -7 to -1 and 7 to 13.
            _elementHeaderView.SetClipToBounds(true);
            _elementDaysOfWeekView.SetClipToBounds(true);
            _elementDaysView.SetClipToBounds(true);
            _elementYearView.SetClipToBounds(true);
            _elementDecadeView.SetClipToBounds(true);

            // Only the active mode's view is opaque and accepts input; the month view's visibility
            // is left unchanged and only its alpha and input are set.
            _elementMonthView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Month);
            _elementMonthView.SetAlpha(ViewMode == CalendarViewMode.Month ? 1 : 0);
            _elementYearView.SetVisible(ViewMode == CalendarViewMode.Year);
            _elementYearView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Year);
            _elementYearView.SetAlpha(ViewMode == CalendarViewMode.Year ? 1 : 0);
            _elementDecadeView.SetVisible(ViewMode == CalendarViewMode.Decade);
            _elementDecadeView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Decade);
            _elementDecadeView.SetAlpha(ViewMode == CalendarViewMode.Decade ? 1 : 0);

            // The tap and drag helpers deliver pointer input to OnTapped and the drag handlers.
            _tapHelper = new C1TapHelper(this, false, true, true);
            _tapHelper.Tapped += OnTapped;

            _dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY, 8, true, true, false, false, false);
            _dragHelper.DragStarted += OnDragStarted;
            _dragHelper.DragDelta += OnDragDelta;
            _dragHelper.DragCompleted += OnDragCompleted;

            // The prev/next buttons navigate with the IsAnimated setting.
            _elementPrevButton.Click += OnPrevClick;
            _elementNextButton.Click += OnNextClick;

            UpdateBackground();
            UpdateHeaderColors();
            UpdateHeaderVisibility();
            UpdateNavigationButtonsOrientation();
            UpdateNavigationButtonsVisibility();
            UpdateNavigationButtonStates();

            // The first Refresh paints the initial page of the active mode.
            this.Refresh();
        }

        // Detaches what InitializeUI and InitializeModel attached, so the old template parts and
        // helpers stop calling into this instance.
        private void FinalizeUI()
        {
            Loaded -= OnLoaded;
            Unloaded -= OnUnloaded;

            // The tap helper is finalized as well as unhooked; both helper fields are nulled so a
            // second call does nothing.
            if (_tapHelper != null)
            {
                _tapHelper.Tapped -= OnTapped;
                _tapHelper.FinalizeHelper();
                _tapHelper = null;
            }

            if (_dragHelper != null)
            {
                _dragHelper.DragStarted -= OnDragStarted;
                _dragHelper.DragDelta -= OnDragDelta;
                _dragHelper.DragCompleted -= OnDragCompleted;
                _dragHelper = null;
            }

            if (_elementPrevButton != null)
            {
                _elementPrevButton.Click -= OnPrevClick;
            }
            if (_elementNextButton != null)
            {
                _elementNextButton.Click -= OnNextClick;
            }
        }
#endregion

#region Properties
        #region Observable
        #region. HeaderFont
        // Property wrapper; NaN means "not set" in GetHeaderStyle.
        public double HeaderFontSize
        {
            get { return (double)GetValue(HeaderFontSizeProperty); }
            set { SetValue(HeaderFontSizeProperty, value); }
        }

        public FontFamily HeaderFontFamily
        {
            get { return (FontFamily)GetValue(HeaderFontFamilyProperty); }
            set { SetValue(HeaderFontFamilyProperty, value); }
        }

        public FontWeight HeaderFontWeight
        {
            get { return (FontWeight)GetValue(HeaderFontWeightProperty); }
            set { SetValue(HeaderFontWeightProperty, value); }
        }

        public FontStyle HeaderFontStyle
        {
            get { return (FontStyle)GetValue(HeaderFontStyleProperty); }
            set { SetValue(HeaderFontStyleProperty, value); }
        }

        // Rebuilds only the header composite and refreshes all panels.
        private void OnHeaderFontChanged()
        {
            _actualHeaderStyle.Invalidate();
            Refresh();
        }
        #endregion

        #region. DayOfWeekStyle
        public double DayOfWeekFontSize
        {
            get { return (double)GetValue(DayOfWeekFontSizeProperty); }
            set { SetValue(DayOfWeekFontSizeProperty, value); }
        }

        public FontFamily DayOfWeekFontFamily
        {
            get { return (FontFamily)GetValue(DayOfWeekFontFamilyProperty); }
            set { SetValue(DayOfWeekFontFamilyProperty, value); }
        }

        public FontWeight DayOfWeekFontWeight
        {
            get { return (FontWeight)GetValue(DayOfWeekFontWeightProperty); }
            set { SetValue(DayOfWeekFontWeightProperty, value); }
        }

        public FontStyle DayOfWeekFontStyle
        {
            get { return (FontStyle)GetValue(DayOfWeekFontStyleProperty); }
            set { SetValue(DayOfWeekFontStyleProperty, value); }
        }

        // Rebuilds the day-of-week composite and refreshes all panels.
        private void OnDayOfWeekFontChanged()
        {
            _actualDayOfWeekStyle.Invalidate();
            Refresh();
        }
        #endregion

        #region. TodayFont
        public double TodayFontSize
        {
            get { return (double)GetValue(TodayFontSizeProperty); }
            set { SetValue(TodayFontSizeProperty, value); }
        }

        public FontFamily TodayFontFamily
        {
            get { return (FontFamily)GetValue(TodayFontFamilyProperty); }
            set { SetValue(TodayFontFamilyProperty, value); }
        }

        public FontWeight TodayFontWeight
        {
            get { return (FontWeight)GetValue(TodayFontWeightProperty); }
            set { SetValue(TodayFontWeightProperty, value); }
        }

        public FontStyle TodayFontStyle
        {
            get { return (FontStyle)GetValue(TodayFontStyleProperty); }
            set { SetValue(TodayFontStyleProperty, value); }
        }

        // Rebuilds the today composite and refreshes all panels.
        private void OnTodayFontChanged()
        {
            _actualTodayStyle.Invalidate();
            Refresh();
        }
        #endregion

        /// <summary>
        /// Gets or sets the format of the day of week slots. The value needs to be combinate by D, d, M, m 's list.
        /// </summary>
        public string DayOfWeekFormat
        {
            get { return (string)GetValue(DayOfWeekFormatProperty); }
            set { SetValue(DayOfWeekFormatProperty, value); }
        }

        // Weekday text is the only thing that changes, so only that panel is refreshed.
        private void OnDayOfWeekFormatChanged()
        {
            _elementDaysOfWeekPanel?.Refresh(false);
        }

        /// <summary>
        /// Gets or sets a <see cref="CalendarViewMode"/> indicates which view is being displayed.
        /// </summary>
        public CalendarViewMode ViewMode
        {
            get { return (CalendarViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the date currently being displayed.
        /// </summary>
        public DateTime DisplayDate
        {
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the first day of week. If null, use the current language culture.
        /// </summary>
        public DayOfWeek? FirstDayOfWeek
        {
            get { return (DayOfWeek?)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }

        // Both the weekday row and the day grid depend on the first day of week, so both are
        // rebuilt.
        private void OnFirstDayOfWeekChanged()
        {
            _elementDaysOfWeekPanel?.Refresh(false);
            this.RefreshDaysPanel();
        }

        /// <summary>
        /// Gets or sets the format of the month slot.
        /// </summary>
        public string HeaderMonthFormat
        {
            get { return (string)GetValue(HeaderMonthFormatProperty); }
            set { SetValue(HeaderMonthFormatProperty, value); }
        }

        // Only header text depends on this format.
        private void OnHeaderMonthFormatChanged()
        {
            _elementHeadersPanel?.Refresh(false);
        }

        /// <summary>
        /// Gets or sets the minimum date to be displayed.
        /// </summary>
        public DateTime? MinDate
        {
            get { return (DateTime?)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum date to be displayed.
        /// </summary>
        public DateTime? MaxDate
        {
            get { return (DateTime?)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Microsoft.UI.Xaml.Controls.Orientation"/> value that indicates the dimension in which child content is arranged.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        // Slot positions differ between orientations (columns for side-by-side pages, rows for
        // stacked ones), so the old day elements are discarded before the refresh.
        private void OnOrientationChanged()
        {
            _elementDaysPanel?.ClearChildren();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display adjacent day of the month.
        /// </summary>
        public bool ShowAdjacentDay
        {
            get { return (bool)GetValue(ShowAdjacentDayProperty); }
            set { SetValue(ShowAdjacentDayProperty, value); }
        }

        // Refreshes the days panel so adjacent day elements are created or dropped; see
        // GetDaySlot.
        private void OnShowAdjacentDayChanged()
        {
            _elementDaysPanel?.Refresh(false);
        }

        /// <summary>
        /// Gets or sets the date of the selected item.
        /// </summary>
        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Gets the collection of selected dates.
        /// </summary>
        public IEnumerable<DateTime> SelectedDates
        {
            get { return (IEnumerable<DateTime>)GetValue(SelectedDatesProperty); }
            set { SetValue(SelectedDatesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the prev/next buttons.
        /// </summary>
        public bool ShowNavigationButtons
        {
            get { return (bool)GetValue(ShowNavigationButtonsProperty); }
            set { SetValue(ShowNavigationButtonsProperty, value); }
        }

        // Same rule as UpdateNavigationButtonsVisibility: ShowNavigationButtons and the per-button
        // flag must both be true.
        private void OnShowNavigationButtonsChanged()
        {
            if (_elementNextButton != null)
            {
                _elementNextButton.SetVisible(ShowNavigationButtons && ShowNextButton);
            }
            if (_elementPrevButton != null)
            {
                _elementPrevButton.SetVisible(ShowNavigationButtons && ShowPrevButton);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display date of the month or not.
        /// </summary>
        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }

        // Does nothing until the template supplies HeaderView.
        private void OnShowHeaderChanged()
        {
            if (_elementHeaderView != null)
            {
                _elementHeaderView.SetVisible(ShowHeader);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to PrevButton. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="C1Button"/>.
        /// </summary>
        public Style PrevButtonStyle
        {
            get { return (Style)GetValue(PrevButtonStyleProperty); }
            set { SetValue(PrevButtonStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to NextButton. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="C1Button"/>.
        /// </summary>
        public Style NextButtonStyle
        {
            get { return (Style)GetValue(NextButtonStyleProperty); }
            set { SetValue(NextButtonStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to PrevIcon. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="ContentControl"/>.
        /// </summary>
        public Style PrevIconStyle
        {
            get { return (Style)GetValue(PrevIconStyleProperty); }
            set { SetValue(PrevIconStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to NextIcon. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="ContentControl"/>.
        /// </summary>
        public Style NextIconStyle
        {
            get { return (Style)GetValue(NextIconStyleProperty); }
            set { SetValue(NextIconStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> which applies to PrevIcon.
        /// </summary>
        public DataTemplate PrevIconTemplate
        {
            get { return (DataTemplate)GetValue(PrevIconTemplateProperty); }
            set { SetValue(PrevIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> which applies to NextIcon.
        /// </summary>
        public DataTemplate NextIconTemplate
        {
            get { return (DataTemplate)GetValue(NextIconTemplateProperty); }
            set { SetValue(NextIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to adjacent day slot. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style AdjacentDayStyle
        {
            get { return (Style)GetValue(AdjacentDayStyleProperty); }
            set { SetValue(AdjacentDayStyleProperty, value); }
        }

        // Refreshes all panels after rebuilding the adjacent-day composite.
        private void OnAdjacentDayStyleChanged()
        {
            _actualAdjacentStyle.Invalidate();
            Refresh();
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to calendar day slot. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style DayStyle
        {
            get { return (Style)GetValue(DayStyleProperty); }
            set { SetValue(DayStyleProperty, value); }
        }

        // The day style is the base of many composites, so the whole family is rebuilt.
        private void OnDayStyleChanged()
        {
            InvalidateAllDayStyles();
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to month slot. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style MonthStyle
        {
            get { return (Style)GetValue(MonthStyleProperty); }
            set { SetValue(MonthStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to year slot. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style YearStyle
        {
            get { return (Style)GetValue(YearStyleProperty); }
            set { SetValue(YearStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to day of week slot. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style DayOfWeekStyle
        {
            get { return (Style)GetValue(DayOfWeekStyleProperty); }
            set { SetValue(DayOfWeekStyleProperty, value); }
        }

        // Only the weekday row uses this style.
        private void OnDayOfWeekStyleChanged()
        {
            _actualDayOfWeekStyle.Invalidate();
            _elementDaysOfWeekPanel?.Refresh(false);
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to header slot. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style HeaderStyle
        {
            get { return (Style)GetValue(HeaderStyleProperty); }
            set { SetValue(HeaderStyleProperty, value); }
        }

        // Only the header panel uses this style.
        private void OnHeaderStyleChanged()
        {
            _actualHeaderStyle.Invalidate();
            _elementHeadersPanel?.Refresh(false);
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to selected day slot. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style SelectionStyle
        {
            get { return (Style)GetValue(SelectionStyleProperty); }
            set { SetValue(SelectionStyleProperty, value); }
        }

        // Only day slots show selection, so only the days panel is refreshed.
        private void OnSelectionStyleChanged()
        {
            _actualSelectionStyle.Invalidate();
            this.RefreshDaysPanel();
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to today's slot. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style TodayStyle
        {
            get { return (Style)GetValue(TodayStyleProperty); }
            set { SetValue(TodayStyleProperty, value); }
        }

        private void OnTodayStyleChanged()
        {
            _actualTodayStyle.Invalidate();
            this.RefreshDaysPanel();
        }

        /// <summary>
        /// Gets or sets the <see cref="Microsoft.UI.Xaml.Style"/> which applies to unavaiable slot. The type of the <see cref="Microsoft.UI.Xaml.Style"/> must be <see cref="CalendarSlotPresenter"/>.
        /// </summary>
        public Style DisabledStyle
        {
            get { return (Style)GetValue(DisabledStyleProperty); }
            set { SetValue(DisabledStyleProperty, value); }
        }

        private void OnDisabledStyleChanged()
        {
            _actualDisabledStyle.Invalidate();
            this.RefreshDaysPanel();
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> that is used to display the contents of the adjacent day slot.
        /// </summary>
        public DataTemplate AdjacentDaySlotTemplate
        {
            get { return (DataTemplate)GetValue(AdjacentDaySlotTemplateProperty); }
            set { SetValue(AdjacentDaySlotTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> that is used to display the contents of the day of week slot.
        /// </summary>
        public DataTemplate DayOfWeekSlotTemplate
        {
            get { return (DataTemplate)GetValue(DayOfWeekSlotTemplateProperty); }
            set { SetValue(DayOfWeekSlotTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> that is used to display the contents of the day slot.
        /// </summary>
        public DataTemplate DaySlotTemplate
        {
            get { return (DataTemplate)GetValue(DaySlotTemplateProperty); }
            set { SetValue(DaySlotTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="CalendarType"/> indicates type of calendar in Calendar control.
        /// </summary>
        public CalendarType CalendarType
        {
            get { return (CalendarType)GetValue(CalendarTypeProperty); }
            set { SetValue(CalendarTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating multiple ways to select items from a <see cref="C1Calendar"/> control.
        /// </summary>
        public Microsoft.UI.Xaml.Controls.SelectionMode SelectionMode
        {
            get { return (Microsoft.UI.Xaml.Controls.SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        // Switching to Single keeps only the first selected date, without its time part; other
        // modes keep the selection as it is.
        private void OnSelectionModeChanged()
        {
            if (SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Single && SelectedDates != null && SelectedDates.Count() > 0)
            {
                this.SelectedDates = new List<DateTime> { ActualSelectedDates[0] };
            }
            Refresh(true);
        }

        /// <summary>
        /// Gets or sets a integer indicates max date can be selected in <see cref="SelectionMode"/>.<see cref="Microsoft.UI.Xaml.Controls.SelectionMode.Multiple"/> or <see cref="Microsoft.UI.Xaml.Controls.SelectionMode"/> o.<see cref="Microsoft.UI.Xaml.Controls.SelectionMode.Extended"/>.
        /// Default value is -1 and there is no limit on date, and must be greater than or equal to 0.
        /// </summary>
        public int MaxSelectionCount
        {
            get { return (int)GetValue(MaxSelectionCountProperty); }
            set { SetValue(MaxSelectionCountProperty, value); }
        }

        // Trims an existing selection to the new limit; with no selection there is nothing to
        // trim.
        private void OnMaxSelectionCountChanged()
        {
            if (SelectedDates == null)
            {
                return;
            }

            var dates = new List<DateTime>(SelectedDates);

            if (SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Single)
            {
                // Single mode keeps only index 0, whatever the limit.
                for (int i = dates.Count - 1; i > 0; i--)
                {
                    dates.RemoveAt(i);
                }
                SelectedDates = dates;
            }
            else if (SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Multiple || SelectionMode == Microsoft.UI.Xaml.Controls.SelectionMode.Extended)
            {
                // A limit of -1 keeps everything.
                if (this.MaxSelectionCount > -1)
                {
                    // Removes from the end: five dates with a new limit of 3 lose indexes 4 and 3,
                    // in stored order rather than date order.
                    for (int i = dates.Count - 1; i >= MaxSelectionCount; i--)
                    {
                        dates.RemoveAt(i);
                    }
                    SelectedDates = dates;
                }
            }
            // Refreshes without keeping slot content, in every branch that gets here.
            Refresh();
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw day slots background.
        /// </summary>
        public Brush DayBackground
        {
            get { return (Brush)GetValue(DayBackgroundProperty); }
            set { SetValue(DayBackgroundProperty, value); }
        }

        // Day brushes feed the base day style, so all derived styles are rebuilt.
        private void OnDayBackgroundChanged()
        {
            InvalidateAllDayStyles();
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw day slots foreground.
        /// </summary>
        public Brush DayForeground
        {
            get { return (Brush)GetValue(DayForegroundProperty); }
            set { SetValue(DayForegroundProperty, value); }
        }

        private void OnDayForegroundChanged()
        {
            InvalidateAllDayStyles();
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw day slots border.
        /// </summary>
        public Brush DayBorderBrush
        {
            get { return (Brush)GetValue(DayBorderBrushProperty); }
            set { SetValue(DayBorderBrushProperty, value); }
        }

        private void OnDayBorderBrushChanged()
        {
            InvalidateAllDayStyles();
        }

        /// <summary>
        /// Gets or sets the <see cref="Thickness"/> that is used to draw day slots border.
        /// </summary>
        public Thickness DayBorderThickness
        {
            get { return (Thickness)GetValue(DayBorderThicknessProperty); }
            set { SetValue(DayBorderThicknessProperty, value); }
        }

        private void OnDayBorderThicknessChanged()
        {
            InvalidateAllDayStyles();
        }

        /// <summary>
        /// Gets or sets the <see cref="Thickness"/> that is used to draw day slot.
        /// </summary>
        public Thickness DayPadding
        {
            get { return (Thickness)GetValue(DayPaddingProperty); }
            set { SetValue(DayPaddingProperty, value); }
        }

        private void OnDayPaddingChanged()
        {
            InvalidateAllDayStyles();
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw day of week slots background.
        /// </summary>
        public Brush DayOfWeekBackground
        {
            get { return (Brush)GetValue(DayOfWeekBackgroundProperty); }
            set { SetValue(DayOfWeekBackgroundProperty, value); }
        }

        // Only the weekday composite uses this brush.
        private void OnDayOfWeekBackgroundChanged()
        {
            _actualDayOfWeekStyle.Invalidate();
            _elementDaysOfWeekPanel?.Refresh(false);
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw day of week slots foreground.
        /// </summary>
        public Brush DayOfWeekForeground
        {
            get { return (Brush)GetValue(DayOfWeekForegroundProperty); }
            set { SetValue(DayOfWeekForegroundProperty, value); }
        }

        private void OnDayOfWeekForegroundChanged()
        {
            _actualDayOfWeekStyle.Invalidate();
            _elementDaysOfWeekPanel?.Refresh(false);
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw header slot background.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        // Invalidates the header composite, refreshes every panel and then the header panel once
        // more through UpdateHeaderColors.
        private void OnHeaderBackgroundChanged()
        {
            _actualHeaderStyle.Invalidate();
            Refresh(false);
            UpdateHeaderColors();
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw header slot foreground.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        private void OnHeaderForegroundChanged()
        {
            _actualHeaderStyle.Invalidate();
            Refresh(false);
            UpdateHeaderColors();
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw selected area in the <see cref="SelectionMode"/> property is <see cref="Microsoft.UI.Xaml.Controls.SelectionMode.Multiple"/>.
        /// </summary>
        public Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }

        // Selection brushes affect only day slots.
        private void OnSelectionBackgroundChanged()
        {
            _actualSelectionStyle.Invalidate();
            this.RefreshDaysPanel();
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw slot foreground which is selected.
        /// </summary>
        public Brush SelectionForeground
        {
            get { return (Brush)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }

        private void OnSelectionForegroundChanged()
        {
            _actualSelectionStyle.Invalidate();
            this.RefreshDaysPanel();
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw today's day background.
        /// </summary>
        public Brush TodayBackground
        {
            get { return (Brush)GetValue(TodayBackgroundProperty); }
            set { SetValue(TodayBackgroundProperty, value); }
        }

        private void OnTodayBackgroundChanged()
        {
            _actualTodayStyle.Invalidate();
            this.RefreshDaysPanel();
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw today's day foreground.
        /// </summary>
        public Brush TodayForeground
        {
            get { return (Brush)GetValue(TodayForegroundProperty); }
            set { SetValue(TodayForegroundProperty, value); }
        }

        private void OnTodayForegroundChanged()
        {
            _actualTodayStyle.Invalidate();
            this.RefreshDaysPanel();
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw invalid day foreground.
        /// </summary>
        public Brush DisabledForeground
        {
            get { return (Brush)GetValue(DisabledForegroundProperty); }
            set { SetValue(DisabledForegroundProperty, value); }
        }

        private void OnDisabledForegroundChanged()
        {
            _actualDisabledStyle.Invalidate();
            this.RefreshDaysPanel();
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to draw day foreground of the adjacent slot.
        /// </summary>
        public Brush AdjacentDayForeground
        {
            get { return (Brush)GetValue(AdjacentDayForegroundProperty); }
            set { SetValue(AdjacentDayForegroundProperty, value); }
        }

        // Both the adjacent-day and the adjacent-year composites apply this brush, so both caches
        // are dropped.
        private void OnAdjacentDayForegroundChanged()
        {
            _actualAdjacentStyle.Invalidate();
            _actualAdjacentYearStyle.Invalidate();
            Refresh();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the controls display animations when changing views.
        /// </summary>
        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }

        // Returns the font built in the constructor, which reads the HeaderFont* properties
        // through its getters.
        internal C1Font GetHeaderFont()
        {
            return _headerFont;
        }

        // Copies a font's four parts into the HeaderFont* properties, and each assignment that
        // changes a value runs OnHeaderFontChanged.
        internal void SetHeaderFont(C1Font font)
        {
            this.HeaderFontSize = font.FontSize;
            this.HeaderFontFamily = font.NativeFontFamily;
            this.HeaderFontWeight = font.FontWeight;
            this.HeaderFontStyle = font.FontStyle;
        }

        internal C1Font GetDayOfWeekFont()
        {
            return _dayOfWeekFont;
        }

        // Same copy for the DayOfWeekFont* properties.
        internal void SetDayOfWeekFont(C1Font font)
        {
            this.DayOfWeekFontSize = font.FontSize;
            this.DayOfWeekFontFamily = font.NativeFontFamily;
            this.DayOfWeekFontWeight = font.FontWeight;
            this.DayOfWeekFontStyle = font.FontStyle;
        }

        internal C1Font GetTodayFont()
        {
            return _todayFont;
        }

        // Same copy for the TodayFont* properties.
        internal void SetTodayFont(C1Font font)
        {
            this.TodayFontSize = font.FontSize;
            this.TodayFontFamily = font.NativeFontFamily;
            this.TodayFontWeight = font.FontWeight;
            this.TodayFontStyle = font.FontStyle;
        }
#endregion
#endregion
    }

}

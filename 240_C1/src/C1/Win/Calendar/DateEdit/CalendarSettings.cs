using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using C1.Win.Calendar.Localization;
using C1.Win;
using C1.Win.Calendar;
using System.Windows.Forms;
using System.Globalization;
using System.Windows.Forms.Design;
using C1.CalendarView;

using Day = System.Windows.Forms.Day;
namespace C1.Win.Calendar.DateEdit
{
    /// <summary>
    /// Provides a type converter to convert <see cref="CalendarSettings"/> objects to and from
    /// various other representations.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class CalendarSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Field initialisers must match the DefaultValue attributes below. A mismatch makes the
        /// designer persist or omit values wrongly. For example, DayNameLength starts at 2 and
        /// declares 2.
        /// </summary>
        private WorkDays _workDays = new WorkDays();
        private int _dayNameLength = 2;
        private DayOfWeek _firstDayOfWeek = (DayOfWeek)Day.Default;
        private string _captionFormat = "";
        private bool _syncValueWithSelection;
        private bool _showToday = true;
        private bool _showClearButton = true;
        /// <summary>
        /// Built from the localized text when the object is constructed. ShouldSerializeTodayFormat
        /// and ResetTodayFormat use the same expression, so all three must stay identical.
        /// </summary>
        private string _todayFormat = Strings.CalendarUIStrings.Today+": {}";
        private string _clearText = Strings.CalendarUIStrings.Clear;
        private bool _showToolTips;
        private int _currentMonthDisplayOffset;
        private DateTime? _minDate;
        private DateTime? _maxDate;
        private bool _showDefaultDate;
        private DateTime? _defaultSelectedDate;
        private DateTime[] _boldedDates;
        private DateTime[] _annuallyBoldedDates;
        private DateTime[] _disabledDates;
        /// <summary>
        /// Enum fields start at zero. CalendarWeekRule.FirstDay and RightToLeft.No are both zero,
        /// which matches their DefaultValue attributes.
        /// </summary>
        private CalendarWeekRule _calendarWeekRule;
        private bool _showWeekNumbers;
        private RightToLeft _rightToLeft;
        private bool _rightToLeftLayout;
        private int _maxColumns;
        private SelectionType _periodSelectionType;
        private bool _verticalOrientationLayout;
        private Position _monthTitlePosition;
        private Position _dayTitlePosition;
        private CalendarType _calendarType;
        private bool _titleNavigation = true;
        /// <summary>
        /// Must stay 1 to match DefaultValue(1) on CalendarDimensions.
        /// </summary>
        private int _calendarDimensions = 1;

        #region Selection

        /// <summary>
        /// Updates the Value each time the selection is changed.
        /// </summary>
        [C1Description("CalendarSettings.SyncValueWithSelection", "Updates the Value each time the selection is changed.")]
        [DefaultValue(false)]
        public bool SyncValueWithSelection
        {
            get { return _syncValueWithSelection; }
            set
            {
                if (_syncValueWithSelection != value)
                {
                    _syncValueWithSelection = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets C1.CalendarView.WorkDays object which specifies weekends for single week.
        /// </summary>
        [C1Description("C1CalendarView.WorkDays", "Gets or sets the C1.CalendarView.WorkDays object which specifies weekends for the single week.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.Calendar.Design.WorkDaysEditor, C1.Win.Calendar.5.Design", typeof(UITypeEditor))]
        public WorkDays WorkDays
        {
            get { return _workDays; }
            set
            {
                if (_workDays != value)
                {
                    _workDays = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines whether the WorkDays should be persisted.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeWorkDays()
        {
            // Persisted when any day differs from the Monday-to-Friday default.
            return (!WorkDays.Monday || !WorkDays.Tuesday ||
                    !WorkDays.Wednesday || !WorkDays.Thursday ||
                    !WorkDays.Friday ||
                    WorkDays.Saturday || WorkDays.Sunday);
        }

        /// <summary>
        /// Reset the WorkDays property to its default value.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal void ResetWorkDays()
        {
            // Replaces the instance rather than editing it. Anyone still holding the old WorkDays
            // object will not see later changes.
            WorkDays = new WorkDays();
        }

        /// <summary>
        /// Gets or sets the maximum length of day names.
        /// </summary>
        [C1Description("C1CalendarView.DayNameLength", "Gets or sets the maximum length of day names.")]
        [DefaultValue(2)]
        public int DayNameLength
        {
            get { return _dayNameLength; }
            set
            {
                if (_dayNameLength != value)
                {
                    _dayNameLength = value;
                    // Raises a layout change because the length of the day names affects header
                    // size. No range check is made, so any int is stored.
                    OnLayoutPropertyChanged();
                }
            }
        }

        #endregion

        #region Other

        /// <summary>
        /// Gets or sets whether the C1DateEdit should display tooltips.
        /// </summary>
        [C1Description("C1DateEdit.ShowToolTips", "Gets or sets whether the C1DateEdit should display tooltips.")]
        [DefaultValue(false)]
        public bool ShowToolTips
        {
            get { return _showToolTips; }
            set
            {
                if (_showToolTips != value)
                {
                    _showToolTips = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current month display offset.
        /// </summary>
        [C1Description("CalendarSettings.CurrentMonthDisplayOffset", "Gets or sets the current month display offset.")]
        [MergableProperty(true)]
        [DefaultValue(0)]
        public int CurrentMonthDisplayOffset
        {
            // No range check is made; negative offsets are stored as given.
            get { return _currentMonthDisplayOffset; }
            set
            {
                if (_currentMonthDisplayOffset != value)
                {
                    _currentMonthDisplayOffset = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum allowable date. The default value is DateTime.MinValue (01/01/0001).
        /// </summary>
        [C1Description("CalendarSettings.MinDate", "Gets or sets the minimum allowable date. The default value is DateTime.MinValue (01/01/0001).")]
        public DateTime MinDate
        {
            // When unset, this reports the current culture's calendar limit and reads it on every
            // call, so the result changes with CurrentCulture. It equals DateTime.MinValue only
            // for calendars whose minimum is that date.
            get { return _minDate ?? CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime; }
            set
            {
                if (_minDate != value)
                {
                    // Clamped against the stored MaxDate only, not against the culture fallback.
                    // With MaxDate set to day D, setting MinDate to D+5 stores D. Any assignment,
                    // even one equal to the fallback, marks the value as set for persistence.
                    _minDate = !_maxDate.HasValue || _maxDate.Value > value ? value : _maxDate.Value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines whether the MinDate should be persisted.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeMinDate()
        {
            // Only an explicitly set value is persisted, so an unset MinDate keeps following the
            // culture.
            return _minDate != null;
        }

        /// <summary>
        /// Resets the MinDate property to its default value.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal void ResetMinDate()
        {
            // Writes the field directly, so no PropertyChanged is raised on reset.
            _minDate = null;
        }

        /// <summary>
        /// Gets or sets the maximum allowable date.
        /// </summary>
        [C1Description("CalendarSettings.MaxDate", "Gets or sets the maximum allowable date.")]
        public DateTime MaxDate
        {
            get { return _maxDate ?? CultureInfo.CurrentCulture.Calendar.MaxSupportedDateTime; }
            set
            {
                if (_maxDate != value)
                {
                    // The mirror of MinDate. With MinDate set to day D, setting MaxDate to D-5
                    // stores D. When MinDate is unset, the value is taken as given.
                    _maxDate = !_minDate.HasValue || _minDate.Value < value ? value : _minDate.Value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines whether the MaxDate should be persisted.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeMaxDate()
        {
            return _maxDate != null;
        }

        /// <summary>
        /// Resets the MaxDate property to its default value.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal void ResetMaxDate()
        {
            // Writes the field directly, so no PropertyChanged is raised on reset.
            _maxDate = null;
        }

        /// <summary>
        /// Gets or sets value indicating whether the DefaultSelectedDate should always be selected when opening the drop-down calendar.
        /// </summary>
        [C1Description("CalendarSettings.SelectedDate", "Value indicating whether the DefaultSelectedDate should always be selected when opening the drop-down calendar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public bool ShowDefaultDate
        {
            get { return _showDefaultDate; }
            set
            {
                if (_showDefaultDate != value)
                {
                    _showDefaultDate = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets default selected date.
        /// </summary>
        [C1Description("CalendarSettings.SelectedDate", "Specifies the default selected date.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public DateTime? DefaultSelectedDate
        {
            // Not checked against MinDate or MaxDate or against DisabledDates here.
            get { return _defaultSelectedDate; }
            set
            {
                if(_defaultSelectedDate != value)
                {
                    _defaultSelectedDate = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region Today and Clear buttons

        /// <summary>
        /// Gets or sets the first day of the week as displayed in the month calendar.
        /// </summary>
        [C1Description("CalendarSettings.FirstDayOfWeek", "Gets or sets the first day of the week as displayed in the month calendar.")]
        [Localizable(true)]
        [DefaultValue(Day.Default)]
        public DayOfWeek FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set
            {
                if (_firstDayOfWeek != value)
                {
                    _firstDayOfWeek = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the format to use for the calendar caption.
        /// </summary>
        [C1Description("CalendarSettings.CaptionFormat", "Gets or sets the format to use for the calendar caption.")]
        [DefaultValue("")]
        public string CaptionFormat
        {
            get { return _captionFormat; }
            set
            {
                if (_captionFormat != value)
                {
                    _captionFormat = value;
                    OnLayoutPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the array of System.DateTime objects that determines which nonrecurring dates are displayed in bold.
        /// </summary>
        [C1Description("CalendarSettings.BoldedDates", "Gets or sets the array of System.DateTime objects that determines which nonrecurring dates are displayed in bold.")]
        [Localizable(true)]
        [DefaultValue(null)]
        public DateTime[] BoldedDates
        {
            get { return _boldedDates; }
            set
            {
                // Arrays are compared by reference. Editing elements in place, or assigning the
                // same array again, raises nothing. Assign a new array to notify listeners. Null
                // means no dates.
                if (_boldedDates != value)
                {
                    _boldedDates = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the array of System.DateTime objects that determines which annual days are displayed in bold.
        /// </summary>
        [C1Description("CalendarSettings.AnnuallyBoldedDates", "Gets or sets the array of System.DateTime objects that determines which annual days are displayed in bold.")]
        [Localizable(true)]
        [DefaultValue(null)]
        public DateTime[] AnnuallyBoldedDates
        {
            get { return _annuallyBoldedDates; }
            set
            {
                // Same reference rule as BoldedDates: only a different array instance raises
                // PropertyChanged.
                if (_annuallyBoldedDates != value)
                {
                    _annuallyBoldedDates = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the array of System.DateTime objects that determines which dates are disabled.
        /// </summary>
        [C1Description("CalendarSettings.DisabledDates", "Gets or sets the array of System.DateTime objects that determines which dates are disabled.")]
        [Localizable(true)]
        [DefaultValue(null)]
        public DateTime[] DisabledDates
        {
            get { return _disabledDates; }
            set
            {
                // Same reference rule as BoldedDates: only a different array instance raises
                // PropertyChanged.
                if (_disabledDates != value)
                {
                    _disabledDates = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the date represented by the TodayDate property is displayed at the bottom of the control.
        /// </summary>
        [C1Description("CalendarSettings.ShowToday", "Gets or sets a value indicating whether the date represented by the TodayDate property is displayed at the bottom of the control.")]
        [DefaultValue(true)]
        public bool ShowToday
        {
            get { return _showToday; }
            set
            {
                if (_showToday != value)
                {
                    _showToday = value;
                    // Showing or hiding the Today line changes the calendar's height, so a
                    // relayout is requested.
                    OnLayoutPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines if the Clear button of the dropdown calendar is visible.
        /// </summary>
        [C1Description("CalendarSettings.ShowClearButton", "Determines if the Clear button of the dropdown calendar is visible.")]
        [DefaultValue(true)]
        public bool ShowClearButton
        {
            get { return _showClearButton; }
            set
            {
                if (_showClearButton != value)
                {
                    _showClearButton = value;
                    OnLayoutPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text format of the Today button.
        /// </summary>
        [C1Description("C1CalendarView.TodayFormat", "Gets or sets the text format of the Today button.")]
        public string TodayFormat
        {
            get { return _todayFormat; }
            set
            {
                if (_todayFormat != value)
                {
                    _todayFormat = value;
                    OnLayoutPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines whether the TodayFormat property should be persisted.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeTodayFormat()
        {
            // Compared with the text for the current UI culture. A value equal to the default of
            // one culture is persisted when the designer runs under another.
            return TodayFormat != Strings.CalendarUIStrings.Today + ": {}";
        }

        /// <summary>
        /// Resets the TodayFormat property to its default value.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetTodayFormat()
        {
            // Goes through the setter, so unlike ResetMinDate this raises both change events.
            TodayFormat = Strings.CalendarUIStrings.Today + ": {}";
        }

        /// <summary>
        /// Gets or sets the text of the Clear button.
        /// </summary>
        [C1Description("CalendarSettings.ClearText", "Gets or sets the text of the Clear button.")]
        public string ClearText
        {
            get { return _clearText; }
            set
            {
                if (_clearText != value)
                {
                    _clearText = value;
                    OnLayoutPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines whether the ClearText property should be persisted.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeClearText()
        {
            return ClearText != Strings.CalendarUIStrings.Clear;
        }

        /// <summary>
        /// Resets the ClearText property to its default value.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetClearText()
        {
            // Goes through the setter, so it raises both change events.
            ClearText = Strings.CalendarUIStrings.Clear;
        }

        #endregion

        #region Culture

        /// <summary>
        /// Gets or sets a value that specifies which rule is used to determine the first calendar week of the year.
        /// </summary>
        [C1Description("CalendarSettings.CalendarWeekRule", "Gets or sets a value that specifies which rule is used to determine the first calendar week of the year.")]
        [DefaultValue(CalendarWeekRule.FirstDay)]
        public CalendarWeekRule CalendarWeekRule
        {
            get { return _calendarWeekRule; }
            set
            {
                if (_calendarWeekRule != value)
                {
                    _calendarWeekRule = value;
                    OnPropertyChanged();
                }
            }
        }

        [C1Description("CalendarSettings.ShowWeekNumbers", "")]
        [DefaultValue(false)]
        public bool ShowWeekNumbers
        {
            get { return _showWeekNumbers; }
            set
            {
                if (_showWeekNumbers != value)
                {
                    _showWeekNumbers = value;
                    OnLayoutPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or set value indicating whether control's elements are aligned to support locales using right-to-left fonts.
        /// </summary>
        [C1Description("CalendarSettings.RightToLeft", "Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.")]
        [DefaultValue(RightToLeft.No)]
        public RightToLeft RightToLeft
        {
            get { return _rightToLeft; }
            set
            {
                if (_rightToLeft != value)
                {
                    _rightToLeft = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is laid out from right to left.
        /// </summary>
        [C1Description("CalendarSettings.RightToLeftLayout", "Gets or sets a value indicating whether the control is laid out from right to left.")]
        [DefaultValue(false)]
        public bool RightToLeftLayout
        {
            get { return _rightToLeftLayout; }
            set
            {
                if (_rightToLeftLayout != value)
                {
                    _rightToLeftLayout = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region C1Calendar
        /// <summary>
        /// Gets or sets a value indicating whether current month and year can be changed by clicking on the title of the calendar.
        /// </summary>
        [C1Description("CalendarSettings.TitleNavigation", "Gets or sets a value indicating whether current month and year can be changed by clicking on the title of the calendar.")]
        [DefaultValue(true)]
        public bool TitleNavigation
        {
            get { return _titleNavigation; }
            set
            {
                if (_titleNavigation != value)
                {
                    _titleNavigation = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value that indicates how many months will be shown.
        /// </summary>
        [C1Description("C1CalendarView.CalendarDimensions", "Gets or sets a value that indicates how many months will be shown.")]
        [DefaultValue(1)]
        public int CalendarDimensions
        {
            get { return _calendarDimensions; }
            set
            {
                if (_calendarDimensions != value)
                {
                    _calendarDimensions = value;
                    // No range check is made; zero or negative counts are stored as given.
                    OnLayoutPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum columns for the CalendarDimensions property.
        /// </summary>
        [C1Description("C1CalendarView.MaxColumns", "Gets or sets the maximum columns for the CalendarDimensions property.")]
        [DefaultValue(0)]
        public int MaxColumns
        {
            get { return _maxColumns; }
            set
            {
                if (_maxColumns != value)
                {
                    _maxColumns = value;
                    // No range check is made. Zero is the declared default.
                    OnLayoutPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies how to get a date period.
        /// </summary>
        [C1Description("C1CalendarView.PeriodSelectionType", "Gets or sets a value that specifies how to get a date period.")]
        [DefaultValue(SelectionType.Field)]
        public SelectionType PeriodSelectionType
        {
            get { return _periodSelectionType; }
            set
            {
                if (_periodSelectionType != value)
                {
                    _periodSelectionType = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether positioned vertically of the month.
        /// </summary>
        [C1Description("C1CalendarView.VerticalOrientationLayout", "Gets or sets the value indicating whether positioned vertically of the month.")]
        [DefaultValue(false)]
        public bool VerticalOrientationLayout
        {
            get { return _verticalOrientationLayout; }
            set
            {
                if (_verticalOrientationLayout != value)
                {
                    _verticalOrientationLayout = value;
                    OnLayoutPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets value indicating where control displays the month title.
        /// </summary>
        [C1Description("C1CalendarView.MonthTitlePosition", "Gets or sets value indicating where control displays the month title.")]
        [DefaultValue(Position.Top)]
        public Position MonthTitlePosition
        {
            get { return _monthTitlePosition; }
            set
            {
                if (_monthTitlePosition != value)
                {
                    _monthTitlePosition = value;
                    OnLayoutPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets value indicating where control displays the day title.
        /// </summary>
        [C1Description("C1CalendarView.DayTitlePosition", "Gets or sets value indicating where control displays the day title.")]
        [DefaultValue(Position.Top)]
        public Position DayTitlePosition
        {
            get { return _dayTitlePosition; }
            set
            {
                if (_dayTitlePosition != value)
                {
                    _dayTitlePosition = value;
                    OnLayoutPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets calendar that defines date and time scale.
        /// </summary>
        [C1Category("Format")]
        [C1Description("C1CalendarView.CalendarType", "Calendar that defines the date and time scale.")]
        [DefaultValue(CalendarType.Default)]
        [Editor("C1.Win.Calendar.Design.CalendarTypeEditor, C1.Win.Calendar.5.Design", typeof(UITypeEditor))]
        public CalendarType CalendarType
        {
            get { return _calendarType; }
            set
            {
                if (_calendarType != value)
                {
                    _calendarType = value;
                    OnLayoutPropertyChanged();
                }
            }
        }
        #endregion

        /// <summary>
        /// <see cref="INotifyPropertyChanged.PropertyChanged"/>
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised when changes were made, which may require relayout of the calendar.
        /// </summary>
        internal event PropertyChangedEventHandler LayoutPropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name. Call this directly from a setter,
        /// or the event reports the wrong name.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Raises PropertyChanged first and then LayoutPropertyChanged with the same name. A
        /// listener on both events receives two calls for one change. Only setters that affect size
        /// or arrangement call this method.
        /// </summary>
        private void OnLayoutPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            LayoutPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}

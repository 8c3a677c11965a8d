using C1.Win.DataFilter.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using CalendarType = C1.Win.Calendar.CalendarType;

namespace C1.DataFilter
{
    /// <summary>
    /// The class that provides settings fo calendar.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CalendarSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults come from the thread's current culture when the instance is created. Changing
        /// CurrentCulture later does not update FirstDayOfWeek or Calendar.
        /// </summary>
        private DayOfWeek _firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        private Calendar _calendar = CultureInfo.CurrentCulture.Calendar;
        private CalendarType _calendarType;
        private CultureInfo _currentCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// Zero is CalendarWeekRule.FirstDay, which matches the DefaultValue attribute.
        /// </summary>
        private CalendarWeekRule _calendarWeekRule;
        private bool _showToday = true;
        private bool _showArrowButtons = true;
        private bool _showWeekNumbers;
        private bool _verticalOrientationLayout;

        /// <summary>
        /// Gets or sets the first day of the week as displayed in the month calendar.
        /// </summary>
        [C1Description("CalendarSettings.FirstDayOfWeek", "Gets or sets the first day of the week as displayed in the month calendar.")]
        public DayOfWeek FirstDayOfWeek
        {
            get => _firstDayOfWeek;
            set => SetField(ref _firstDayOfWeek, value);
        }

        /// <summary>
        /// Found by name through reflection as part of the ShouldSerialize/Reset pattern. The
        /// comparison uses the culture at save time, not at creation, so a value equal to that
        /// culture's first day is not written out.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeFirstDayOfWeek()
        {
            return !FirstDayOfWeek.Equals(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetFirstDayOfWeek()
        {
            // Goes through the setter, so PropertyChanged fires only if the value differs.
            FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        }

        /// <summary>
        /// Gets or set the System.Globalization.Calendar object that represents time in divisions of calendar.
        /// </summary>
        [C1Description("CalendarSettings.Calendar", "Gets or set the System.Globalization.Calendar object that represents time in divisions of calendar.")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Calendar Calendar
        {
            // Hidden from designer serialization, so it is never persisted and comes back as the
            // culture's calendar.
            get => _calendar;
            set => SetField(ref _calendar, value);
        }

        /// <summary>
        /// Calendar that defines the date and time scale.
        /// </summary>
        [C1Description("CalendarSettings.CalendarType", "Calendar that defines the date and time scale.")]
        [DefaultValue(CalendarType.Gregorian)]
        public CalendarType CalendarType
        {
            get => _calendarType;
            set => SetField(ref _calendarType, value);
        }

        /// <summary>
        /// Get or sets current culture for the calendar.
        /// </summary>
        [C1Description("CalendarSettings.CurrentCulture", "Get or sets current culture for the calendar.")]
        public CultureInfo CurrentCulture
        {
            get => _currentCulture;
            set => SetField(ref _currentCulture, value);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCurrentCulture()
        {
            // CultureInfo.Equals compares the culture name and comparison rules, so another
            // instance of the same culture is not written out.
            return !CurrentCulture.Equals(CultureInfo.CurrentCulture);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetCurrentCulture ()
        {
            CurrentCulture = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Get or sets current calendar week rule.
        /// </summary>
        [C1Description("CalendarSettings.CalendarWeekRule", "Get or sets current calendar week rule.")]
        [DefaultValue(CalendarWeekRule.FirstDay)]
        public CalendarWeekRule CalendarWeekRule
        {
            get => _calendarWeekRule;
            set => SetField(ref _calendarWeekRule, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to display today date.
        /// </summary>
        [C1Description("CalendarSettings.ShowToday", "Gets or sets a value that indicates whether to display today date.")]
        [DefaultValue(true)]
        public bool ShowToday
        {
            get => _showToday;
            set => SetField(ref _showToday, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the arrow buttons are shown.
        /// </summary>
        [C1Description("CalendarSettings.ShowArrowButtons", "Gets or sets a value indicating whether the arrow buttons are shown.")]
        [DefaultValue(true)]
        public bool ShowArrowButtons
        {
            get => _showArrowButtons;
            set => SetField(ref _showArrowButtons, value);
        }

        /// <summary>
        /// Indicates whether control displays week numbers.
        /// </summary>
        [C1Description("CalendarSettings.ShowWeekNumbers", "Indicates whether control displays week numbers.")]
        [DefaultValue(false)]
        public bool ShowWeekNumbers
        {
            get => _showWeekNumbers;
            set => SetField(ref _showWeekNumbers, value);
        }

        /// <summary>
        /// Gets or sets the value indicating whether positioned vertically of the month.
        /// </summary>
        [C1Description("CalendarSettings.VerticalOrientationLayout", "Gets or sets the value indicating whether positioned vertically of the month.")]
        [DefaultValue(false)]
        public bool VerticalOrientationLayout
        {
            get => _verticalOrientationLayout;
            set => SetField(ref _verticalOrientationLayout, value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns whether the value changed, so callers run side effects only on a real change.
        /// The field is assigned before PropertyChanged is raised, so handlers read the new value.
        /// The property name comes from CallerMemberName.
        /// </summary>
        internal bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}

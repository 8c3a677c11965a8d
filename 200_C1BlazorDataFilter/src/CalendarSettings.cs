using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Specifies the settings of C1Calendar that is used in DateFilterEditor and DateRangeFilterEditor editors.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CalendarSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets which day of the week is considered the first day of the week for date calculation.
        /// </summary>
        public DayOfWeek FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set
            {
                SetField(ref _firstDayOfWeek, value);
            }
        }
        /// <summary>
        /// The default is read from the culture current when this object is created.
        /// </summary>
        private DayOfWeek _firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

        /// <summary>
        /// Designer serialization hook. FirstDayOfWeek is written only when it differs from the
        /// current culture's first day, and the Reset method restores that day.
        /// </summary>
        internal bool ShouldSerializeFirstDayOfWeek()
        {
            return !FirstDayOfWeek.Equals(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
        }

        internal void ResetFirstDayOfWeek()
        {
            FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        }

        /// <summary>
        /// Gets or sets the calendar to use for date calculations.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Globalization.Calendar Calendar
        {
            get { return _calendar; }
            set
            {
                SetField(ref _calendar, value);
            }
        }
        /// <summary>
        /// Taken from the current culture at creation. It is hidden from the designer and never
        /// serialized.
        /// </summary>
        private System.Globalization.Calendar _calendar = CultureInfo.CurrentCulture.Calendar;

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
            set
            {
                SetField(ref _currentCulture, value);
            }
        }

        /// <summary>
        /// Captured once at creation. Later changes to CultureInfo.CurrentCulture do not update it,
        /// but they do change what ShouldSerializeCurrentCulture compares against.
        /// </summary>
        private CultureInfo _currentCulture = CultureInfo.CurrentCulture;

        /// <summary>
        /// Serialized only when it differs from the culture current at serialization time.
        /// ResetCurrentCulture reassigns that culture.
        /// </summary>
        internal bool ShouldSerializeCurrentCulture()
        {
            return !CurrentCulture.Equals(CultureInfo.CurrentCulture);
        }

        internal void ResetCurrentCulture()
        {
            CurrentCulture = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Gets or sets the calendar weeks.
        /// </summary>
        [DefaultValue(CalendarWeekRule.FirstDay)]
        public CalendarWeekRule CalendarWeekRule
        {
            get { return _calendarWeekRule; }
            set
            {
                SetField(ref _calendarWeekRule, value);
            }
        }
        /// <summary>
        /// The default enum value is CalendarWeekRule.FirstDay, which matches the DefaultValue
        /// attribute.
        /// </summary>
        private CalendarWeekRule _calendarWeekRule;

        /// <summary>
        /// Gets or sets whether to show the today date on the footer.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowToday
        {
            get { return _showToday; }
            set
            {
                SetField(ref _showToday, value);
            }
        }
        /// <summary>
        /// Initialized to true to match DefaultValue(true), so an unchanged value is not
        /// serialized.
        /// </summary>
        private bool _showToday = true;

        /// <summary>
        /// Gets or sets whether to show the calendar arrow buttons to go to the next or the previous pages.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowArrowButtons
        {
            get { return _showArrowButtons; }
            set
            {
                SetField(ref _showArrowButtons, value);
            }
        }
        /// <summary>
        /// Initialized to true to match DefaultValue(true).
        /// </summary>
        private bool _showArrowButtons = true;

        /// <summary>
        /// Gets or sets whether to show the calendar week numbers or not.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowWeekNumbers
        {
            get { return _showWeekNumbers; }
            set
            {
                SetField(ref _showWeekNumbers, value);
            }
        }
        private bool _showWeekNumbers;

        /// <summary>
        /// Gets or sets a value indicates whether to rearrange the header items for vertical orientation appearance.
        /// </summary>
        [DefaultValue(false)]
        public bool VerticalOrientationLayout
        {
            get { return _verticalOrientationLayout; }
            set
            {
                SetField(ref _verticalOrientationLayout, value);
            }
        }
        private bool _verticalOrientationLayout;

        #region INotifyPropertyChanged Support
        /// <summary>
        /// Occurs when the value of a proeprty chanes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">A property name that value has been changed.</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills propertyName with the calling setter's name when no name is
            // passed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets a value to a property field.
        /// </summary>
        /// <typeparam name="T">A proeprty field type.</typeparam>
        /// <param name="field">A proeprty field.</param>
        /// <param name="value">A value</param>
        /// <param name="propertyName">A property name.</param>
        /// <returns></returns>
        internal bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses the type's default equality, so CultureInfo and Calendar compare through their
            // Equals overrides. An equal value returns false and raises no event.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion // END INotifyPropertyChanged Support
    }
}

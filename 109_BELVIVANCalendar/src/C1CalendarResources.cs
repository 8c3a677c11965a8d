using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Represents WPF Custom Theme for Calendar control
    /// </summary>
    public class C1CalendarResources : ThemeResources
    {
        #region ** fields

        /// <summary>
        /// Gets default theme resource dictionary
        /// </summary>
        /// <returns>Calendar Theme dictionary</returns>
        public static readonly ResourceDictionary Default = TryFindResource(
            new ComponentResourceKey(typeof(C1MultiMonthCalendar), "DefaultCalendar")) as ResourceDictionary;

        Style _daySlotStyle;
        Style _dayOfWeekSlotStyle;
        ItemsPanelTemplate _daysPanel;
        DataTemplate _daySlotTemplate;
        ItemsPanelTemplate _daysOfWeekPanel;
        DataTemplate _dayOfWeekSlotTemplate;

        Style _calendarItemstyle;
        Style _monthSlotStyle;
        ItemsPanelTemplate _monthsPanel;

        /// <summary>
        /// True when a null theme was replaced with DefaultTheme; lookups then skip Theme and go
        /// straight to the wider search.
        /// </summary>
        bool _isDefaulted;

        #endregion

        #region ** ctors
        /// <summary>
        /// Cached once by the static constructor so every instance and the null-theme fallback
        /// share the same dictionary.
        /// </summary>
        internal static ResourceDictionary DefaultTheme = null;

        static C1CalendarResources()
        {
            DefaultTheme = Default;
        }

        /// <summary>
        /// Creates new instance of custom theme for calendar controls
        /// </summary>
        public C1CalendarResources()
        {
            // Theme is set before RefreshResources because the lookups in RefreshResources search
            // the current theme first.
            Theme = DefaultTheme;
            RefreshResources();
        }
        #endregion

        #region ** overrides

        /// <summary>
        /// Refreshes resources for current theme
        /// </summary>
        public override void RefreshResources()
        {
            // C1Calendar slot styles
            _calendarItemstyle = TryFindComponentResourceKey(typeof(C1Calendar), "MonthCalendarStyle") as Style;
            // Month-level resources are keyed on C1Calendar while day and weekday resources are
            // keyed on C1MultiMonthCalendar; a key under the wrong type is not found and leaves
            // the field null.
            _monthSlotStyle = TryFindComponentResourceKey(typeof(C1Calendar), "MonthSlotStyle") as Style;
            _monthsPanel = TryFindComponentResourceKey(typeof(C1Calendar), "MonthsPanel") as ItemsPanelTemplate;


            // DaySlot & WeekHeader styles
            _daySlotStyle = TryFindComponentResourceKey(typeof(C1MultiMonthCalendar), "DaySlotStyle") as Style;
            _dayOfWeekSlotStyle = TryFindComponentResourceKey(typeof(C1MultiMonthCalendar), "DayOfWeekSlotStyle") as Style;

            // DaySlot & WeekHeader panels
            _daysPanel = TryFindComponentResourceKey(typeof(C1MultiMonthCalendar), "DaysPanel") as ItemsPanelTemplate;
            _daySlotTemplate = TryFindComponentResourceKey(typeof(C1MultiMonthCalendar), "DaySlotTemplate") as DataTemplate;
            _daysOfWeekPanel = TryFindComponentResourceKey(typeof(C1MultiMonthCalendar), "DaysOfWeekPanel") as ItemsPanelTemplate;
            _dayOfWeekSlotTemplate = TryFindComponentResourceKey(typeof(C1MultiMonthCalendar), "DayOfWeekSlotTemplate") as DataTemplate;
        }

        /// <summary>
        /// Gets or sets current theme resource dictionary
        /// </summary>
        /// <remarks>
        /// By default C1CalendarResources.Theme is C1CalendarResources.Default theme dictionary
        /// </remarks>
        public override ResourceDictionary Theme
        {
            get
            {
                return base.Theme;
            }
            set
            {
                // A null theme falls back to DefaultTheme instead of leaving the base with no
                // dictionary.
                if (value == null)
                {
                    value = DefaultTheme;
                    _isDefaulted = true;
                }
                else
                {
                    _isDefaulted = false;
                }
                base.Theme = value;
            }
        }

        /// <summary>
        /// Finds a resource for custom theme
        /// </summary>
        /// <remarks>
        /// This overridden version of TryFindThemeResource performs search through the current theme, application and C1CalendarResources.Default 
        /// resource dictionaries.
        /// </remarks>
        /// <param name="key">The key of a resource</param>
        /// <returns>The found resource object, or null</returns>
        public override object TryFindThemeResource(object key)
        {
            object found = null;
            // Search order is the current theme, then the general resource lookup, then
            // DefaultTheme; a defaulted theme skips the first step because it equals DefaultTheme.
            if (!_isDefaulted)
            {
                found = Theme[key];
            }
            if (found == null)
            {
                found = TryFindResource(key);
                // Null is returned when none of the three sources holds the key.
                return found ?? DefaultTheme[key];
            }
            return found;
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Gets the style of date slot of the calendar.
        /// </summary>
        public Style DaySlotStyle
        {
            get { return this._daySlotStyle; }
        }
        /// <summary>
        /// Gets the style of day of week slot of the calendar.
        /// </summary>
        public Style DayOfWeekSlotStyle
        {
            get { return this._dayOfWeekSlotStyle; }
        }
        /// <summary>
        ///  Gets the items panel template of the day slots.
        /// </summary>
        public ItemsPanelTemplate DaysPanel
        {
            get { return this._daysPanel; }
        }

        /// <summary>
        ///  Gets the template of the day slot.
        /// </summary>
        public DataTemplate DaySlotTemplate
        {
            get { return this._daySlotTemplate; }
        }

        /// <summary>
        ///  Gets the item panel template of the day of week slots.
        /// </summary>
        public ItemsPanelTemplate DaysOfWeekPanel
        {
            get { return _daysOfWeekPanel; }
        }

        /// <summary>
        ///  Gets the template of the day of week slot.
        /// </summary>
        public DataTemplate DayOfWeekSlotTemplate
        {
            get { return this._dayOfWeekSlotTemplate; }
        }
        /// <summary>
        ///  Gets the style of the Calendar item slot.
        /// </summary>
        public Style MonthCalendarStyle
        {
            get { return this._calendarItemstyle; }
        }
        /// <summary>
        ///  Gets the style of the Calendar month slot.
        /// </summary>
        public Style MonthSlotStyle
        {
            get { return this._monthSlotStyle; }
        }
        /// <summary>
        ///  Gets the item panel template of the Calendar month slots.
        /// </summary>
        public ItemsPanelTemplate MonthsPanel
        {
            get { return this._monthsPanel; }
        }

        #endregion
    }
}

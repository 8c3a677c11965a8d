/*
 * Supplies the texts for the agenda view, the table view and appointment field captions as static
 * read-only properties. Each getter passes its own MethodBase, from MethodBase.GetCurrentMethod,
 * and an English default text to StringsManager.GetString, and returns the result. Nothing is
 * cached here, so every read calls GetString again. Same-named getters in different nested
 * classes, such as the two Today properties, reach GetString as distinct MethodBase objects
 * because their declaring types differ.
 */
using System.Globalization;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Schedule.Extended.Localization
{
    [DoNotPruneType]
    public static class Strings
    {
        static System.Resources.ResourceManager s_ResourceManager;

        /// <summary>
        /// A settable store for a ResourceManager; it is null until something assigns it.
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager
        {
            get { return Strings.s_ResourceManager; }
            set { Strings.s_ResourceManager = value; }
        }

        /// <summary>
        /// Read on every access from the current thread's UI culture, so it follows later culture
        /// changes.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Localizable strings for the C1AgendaView.
        /// </summary>
        public static class AgendaView
        {
            public static string AllDay { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "All day"); } }
            public static string NoEvents { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "No events"); } }
            public static string Today { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Today"); } }
            public static string Tomorrow { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tomorrow"); } }
            /// <summary>
            /// Two arguments, a start and an end, each shown in the culture's short time pattern
            /// (t) and joined by " - ".
            /// </summary>
            public static string TimeRangeFormat { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0:t} - {1:t}"); } }
            public static string EndsAtFormat { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ends {0:t}"); } }
            public static string Week { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Week"); } }
            /// <summary>
            /// Two dates in the short date pattern (d); AgendaViewContextMenu fills it with the
            /// schedule's first and last dates for its date-range item.
            /// </summary>
            public static string DateRangeFormat { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0:d} - {1:d}"); } }
        }

        /// <summary>
        /// Localizable strings for the C1TableView.
        /// </summary>
        public static class TableView
        {
            /// <summary>
            /// The TableView texts repeat several AgendaView ones, but each is fetched through its
            /// own getter and so reaches GetString separately.
            /// </summary>
            public static string NullEmptyString { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "(none)"); } }
            public static string NoEvents { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "No events"); } }
            public static string Today { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Today"); } }
            public static string Tomorrow { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tomorrow"); } }
            public static string TimeRangeFormat { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0:t} - {1:t}"); } }
            public static string EndsAtFormat { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ends {0:t}"); } }
        }

        /// <summary>
        /// Localizable caption strings for the AppointmentField.
        /// </summary>
        public static class AppointmentFieldCaptions
        {
            public static string Subject { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Subject"); } }

            public static string Location { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Location"); } }

            public static string Start { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Start"); } }

            public static string End { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "End"); } }

            public static string RecurrencePattern { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Recurrence pattern"); } }

            public static string Recurrence { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Recurrence"); } }

            public static string Categories { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Categories"); } }

            public static string AllDayEvent { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "All day event"); } }

            public static string Contacts { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Contacts"); } }

            public static string Duration { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Duration"); } }

            public static string Label { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Label"); } }

            /// <summary>
            /// The property name and the default text differ here: ReminderSet returns "Reminder"
            /// unless GetString supplies another text.
            /// </summary>
            public static string ReminderSet { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reminder"); } }

            public static string Resources { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Resources"); } }

            public static string Private { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Private"); } }

            public static string ShowTimeAs { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show time as"); } }
        }
    }
}

using System;
using System.Text;
using System.Reflection;

namespace C1.Win.Calendar.Localization
{
    /// <summary>
    /// Defines general usage strings.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Strings
    {
        /// <summary>
        /// One instance shared by the whole process. The property below reads and replaces it
        /// without any locking.
        /// </summary>
        private static System.Resources.ResourceManager s_ResourceManager;

        /// <summary>
        /// Gets the string resource manager.
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
            set { s_ResourceManager = value; }
        }
        /// <summary>
        /// Gets the current UI culture.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            // Read fresh on every access, so it follows later changes to the thread's
            // CurrentUICulture. Nothing is cached.
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }

        /// <summary>
        /// Contains strings that describe errors.
        /// </summary>
        public static class Errors
        {
            /// <summary>
            /// No CalendarView node was found in the Xml document.
            /// </summary>
            public static string NoCalendarViewInXml
            {
                // Each getter passes its own accessor, taken from MethodInfo.GetCurrentMethod(),
                // together with the English text. Renaming a property therefore changes what the
                // lookup receives. Every read performs the lookup again, and nothing is cached in
                // this class.
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(),"Cannot find 'C1CalendarView' node in Xml document."); }
            }
            /// <summary>
            /// No era in the array or it is empty!
            /// </summary>
            public static string NoEra
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(),"There is no such era in the array or it is empty!"); }
            }
            /// <summary>
            ///  Invalid year value!
            /// </summary>
            public static string InvalidYearValue
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(),"Invalid year value!"); }
            }
            /// <summary>
            ///  Unsupported date!
            /// </summary>
            public static string UnsupportedDate
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(),"Unsupported date!"); }
            }
            /// <summary>
            /// - incorrect DayOfWeek value!
            /// </summary>
            public static string IncorrectDayOfWeekValue
            {
                // Starts with " - ", so the message reads as a suffix to text placed in front of
                // it.
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod()," - incorrect DayOfWeek value!"); }
            }
            /// <summary>
            /// Validation error in CaptionFormat!
            /// </summary>
            public static string CaptionValidationError
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(),"Validation error in CaptionFormat!"); }
            }

            /// <summary>
            /// Duplicate entry of month format in string!
            /// </summary>
            public static string DuplicateMonthFormat
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(),"Duplicate entry of month format in string!"); }
            }
            /// <summary>
            /// Duplicate entry of gunnem format('E') in string!
            /// </summary>
            public static string DuplicateGunnemFormat
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(),"Duplicate entry of gunnem format('E') in string!"); }
            }
            /// <summary>
            /// Duplicate entry of year format in string!
            /// </summary>
            public static string DuplicateYearFormat
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(),"Duplicate entry of year format in string!"); }
            }
            /// <summary>
            /// Duplicate entry of era format in string!
            /// </summary>
            public static string DuplicateEraFormat
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(),"Duplicate entry of era format in string!"); }
            }
            /// <summary>
            /// Unknown day state!
            /// </summary>
            public static string UnknownDayState
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(),"Unknown day state!"); }
            }
            /// <summary>
            /// Unknown style name!
            /// </summary>
            public static string UnknownStyleName
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(),"Unknown day style name!"); }
            }
        }

        /// <summary>
        /// Captions for the drop-down calendar's buttons. In Windows Forms the '&amp;' marks the
        /// next letter as the mnemonic access key, so keep it when translating.
        /// </summary>
        public static class CalendarUIStrings
        {
            public static string Today
            {
                // Also used to build CalendarSettings' default TodayFormat and to decide whether
                // that format is persisted. Changing this text changes what counts as the default
                // there.
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Today"); }
            }
            public static string Clear
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Clear"); }
            }
        }
    }
}

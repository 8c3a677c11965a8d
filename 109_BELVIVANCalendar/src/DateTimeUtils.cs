using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using C1.Schedule;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Defines utility methods for date/time information.
    /// </summary>
    public class DateTimeUtils
    {
        #region DateTime format

        /// <summary>
        /// Returns DateTimeFormatInfo and ensures transfer to Gregorian calendar.
        /// </summary>
        public static DateTimeFormatInfo GetCurrentDateTimeFormat()
        {
            // Works from the thread's current culture, ignoring any element language.
            var culture = GetGregorianCulture(CultureInfo.CurrentCulture);
            return culture.DateTimeFormat;
        }

        /// <summary>
        /// Returns DateTimeFormatInfo and ensures transfer to Gregorian calendar.
        /// </summary>
        public static DateTimeFormatInfo GetCurrentDateTimeFormat(FrameworkElement element)
        {
            var culture = GetGregorianCulture(GetCulture(element));
            return culture.DateTimeFormat;
        }
        #endregion

        #region Culture information

        /// <summary>
        /// Gets language options for the element.
        /// </summary>
        /// <param name="element">The element to get language for.</param>
        /// <returns>Language element for the element.</returns>
        public static XmlLanguage GetLanguage(FrameworkElement element)
        {
            // Language is an inherited property that WPF defaults to "en-US", so the default tells
            // nothing about what the user chose.
            XmlLanguage xmlLanguage = (XmlLanguage)element.GetValue(FrameworkElement.LanguageProperty);

            // A default en-US that was never set is reported as null, so callers fall back to the
            // thread culture.
            if (xmlLanguage.IetfLanguageTag.ToLower() == "en-us" &&
                DependencyPropertyHelper.GetValueSource(element, FrameworkElement.LanguageProperty).BaseValueSource == BaseValueSource.Default)
                return null;

            return xmlLanguage;
        }

        internal static CultureInfo GetCulture(FrameworkElement element)
        {
            var culture = CultureInfo.CurrentCulture;

            if (element != null)
            {
                var xamlCulture = GetLanguage(element);

                if (xamlCulture != null)
                {
                    try
                    {
                        // GetSpecificCulture throws InvalidOperationException for a language tag
                        // with no specific culture; en-us with user overrides off is used then.
                        culture = xamlCulture.GetSpecificCulture();
                    }
                    catch (InvalidOperationException)
                    {
                        culture = new CultureInfo("en-us", false);
                    }
                }
            }

            return culture;
        }
        
        /// <summary>
        /// Gets the culture object which calendar is reset to Gregorian
        /// if it is not already supported by Silverliht (Arabic, Hebrew...)
        /// </summary>
        public static CultureInfo GetGregorianCulture(CultureInfo culture)
        {
            // Already Gregorian, so the culture itself is returned rather than a copy.
            if (culture.Calendar is GregorianCalendar)
            {
                return culture;
            }

            GregorianCalendar gregorian = null;
            foreach (var o in culture.OptionalCalendars)
            {
                if (o is GregorianCalendar)
                {
                    gregorian = o as GregorianCalendar;
                    // A Localized Gregorian variant is preferred; otherwise the last Gregorian
                    // calendar found is kept.
                    if (gregorian.CalendarType == GregorianCalendarTypes.Localized)
                    {
                        break;
                    }
                }
            }

            // A Gregorian option found on the given culture is applied to a copy of that
            // culture; with no option the invariant culture is used.
            CultureInfo copy = gregorian == null
                                   ? new CultureInfo(CultureInfo.InvariantCulture.Name)
                                   : new CultureInfo(culture.Name);

            // The copy is a new writable CultureInfo, so setting its calendar does not change the
            // original culture.
            copy.DateTimeFormat.Calendar = gregorian ?? new GregorianCalendar();
                
            return copy;
        }

        #endregion

        #region Week days

        /// <summary>
        /// Returns the value of WeekDaysEnum equivalent to weekDay.
        /// </summary>
        public static WeekDaysEnum ToWeekDaysEnum(DayOfWeek weekDay)
        {
            switch (weekDay)
            {
                case DayOfWeek.Monday: return WeekDaysEnum.Monday;
                case DayOfWeek.Tuesday: return WeekDaysEnum.Tuesday;
                case DayOfWeek.Wednesday: return WeekDaysEnum.Wednesday;
                case DayOfWeek.Thursday: return WeekDaysEnum.Thursday;
                case DayOfWeek.Friday: return WeekDaysEnum.Friday;
                case DayOfWeek.Saturday: return WeekDaysEnum.Saturday;
                case DayOfWeek.Sunday: return WeekDaysEnum.Sunday;
                // Unreachable for defined values; undefined enum values map to Sunday.
                default: return WeekDaysEnum.Sunday;
            }
        }

        /// <summary>
        /// Represents all days of week, starting with defined DayOfWeek.Monday
        /// irespective of the cultural settings.
        /// </summary>
        public static readonly DayOfWeek[] MondayBasedDaysOfWeek = new[]
        {
            DayOfWeek.Monday,
            DayOfWeek.Tuesday,
            DayOfWeek.Wednesday,
            DayOfWeek.Thursday,
            DayOfWeek.Friday,
            DayOfWeek.Saturday,
            DayOfWeek.Sunday
        };

        /// <summary>
        /// Gets list of days of week ordered from first week day of the culture.
        /// </summary>
        /// <param name="culture">A <see cref="CultureInfo"/>.</param>
        /// <returns>A list of <see cref="DayOfWeek"/> instances.</returns>
        public static DayOfWeek[] GetOrderedWeekDays(CultureInfo culture)
        {
            return GetOrderedWeekDays(culture.DateTimeFormat.FirstDayOfWeek);
        }

        /// <summary>
        /// Gets list of days of week ordered from first week day of the culture.
        /// </summary>
        /// <param name="firstDayOfWeek">The first day of week.</param>
        /// <returns>A list of <see cref="DayOfWeek"/> instances.</returns>
        public static DayOfWeek[] GetOrderedWeekDays(DayOfWeek firstDayOfWeek)
        {
            var result = new DayOfWeek[7];

            // IndexOf gives -1 for an undefined DayOfWeek, which makes the modulo below go
            // negative and the array read fail.
            int startIndex = Array.IndexOf(MondayBasedDaysOfWeek, firstDayOfWeek);
            for (int i = 0; i < 7; i++)
            {
                // Rotates the Monday-based array; e.g. Sunday start gives index 6, so the result
                // starts Sunday, Monday, and so on.
                int ind = (i + startIndex) % 7;
                result[i] = MondayBasedDaysOfWeek[ind];
            }

            return result;
        }

        /// <summary>
        /// Get date of the first day of the week for passed date.
        /// </summary>
        /// <param name="forDate">A <see cref="DateTime"/> object.</param>
        /// <param name="firstDayOfWeek">The first <see cref="DayOfWeek"/> starting week day.</param>
        /// <returns>A <see cref="DateTime"/> instance containing the date of the first day of the week for passed date.</returns>
        public static DateTime GetFirstWeekDate(DateTime forDate, DayOfWeek firstDayOfWeek)
        {
            // Days back to week start; e.g. a Wednesday with weekStart Monday gives 2.
            int deltaDays = Array.IndexOf(GetOrderedWeekDays(firstDayOfWeek), forDate.DayOfWeek);
            // MinValue is returned as it is, because subtracting days from it would throw; the
            // result has time of day removed.
            return forDate == DateTime.MinValue ? forDate : (forDate - TimeSpan.FromDays(deltaDays)).Date;
        }
        #endregion

    }
}

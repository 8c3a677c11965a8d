// The letters of the timescale's label format (Util.FormatDate reads them from Strings), which no
// part holds; they are read off the format lists of TimescaleForm and the zoom levels of Util
// ("nnn d, \'yy", "'Qtr' q", "tt a:ii", "uu:ii", "m/e{B,M,E}", "www k", "sd", ...).
namespace C1.Win.GanttView.Localization
{
    public static partial class Strings
    {
        internal const char Year = 'y';
        internal const char HalfOfYear = 'h';
        internal const char Quarter = 'q';
        internal const char Month = 'm';
        internal const char MonthName = 'n';
        internal const char TierName = 'e';
        internal const char WeekNumber = 'k';
        internal const char Day = 'd';
        internal const char DayOfYear = 'b';
        internal const char WeekDay = 'w';
        internal const char Hour12 = 'a';
        internal const char Hour24 = 'u';
        internal const char Minute = 'i';
        internal const char AmPm = 't';
        // A .NET standard format letter follows ("sd" is the short date).
        internal const char Seconds = 's';
        internal const char Time = 'T';
        internal const char Date = 'D';
        internal const char Quote = '"';
        internal const char Apos = '\'';
        internal const char Escape = '\\';
        internal const char CustomItemStart = '{';
        internal const char CustomItemSeparator = ',';
        internal const char CustomItemEnd = '}';
    }
}

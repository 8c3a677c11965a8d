// The unit letters of a duration format (Util.DurationFormatChars is "Mwdhms"), which no part holds.
namespace C1.Win.GanttView
{
    public partial class Schedule
    {
        internal const char DurationFomatChar_Month = 'M';
        internal const char DurationFomatChar_Week = 'w';
        internal const char DurationFomatChar_Day = 'd';
        internal const char DurationFomatChar_Hour = 'h';
        internal const char DurationFomatChar_Minute = 'm';
        internal const char DurationFomatChar_Second = 's';
    }
}

/*
 * Offers "d", "dd" and "ddd" as non-exclusive suggestions for a day-header format.
 */
namespace C1.Win.Schedule.Design.Server.Converters
{
    internal class DayHeaderTextConverter : StringListConverter
    {
        public DayHeaderTextConverter()
        {
            SetList(false, new string[] { "d", "dd", "ddd" });
        }
    }
}

/*
 * Suggests two month-header format strings in a drop-down without rejecting other typed formats.
 */
namespace C1.Win.Schedule.Design.Server.Converters
{
    internal class MonthHeaderTextConverter : StringListConverter
    {
        public MonthHeaderTextConverter()
        {
            SetList(false, new string[] { "MMMM yyy", "MMM yyy" });
        }
    }
}

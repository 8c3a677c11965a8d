/*
 * Suggests the numbers 1 through 12 as text choices, while still accepting any other typed value.
 */
namespace C1.Win.Schedule.Design.Server.Converters
{
    internal class DimensionsConverter : StringListConverter
    {
        public DimensionsConverter()
        {
            SetList(false, new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" });
        }
    }
}

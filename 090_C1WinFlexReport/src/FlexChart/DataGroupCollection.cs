using C1.Win.Document;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// Represents a collection of <see cref="DataGroup" /> objects.
    /// </summary>
    public class DataGroupCollection : NamedCollection<DataGroup>
    {
    }
}

namespace C1.Win.FlexReport.FlexChart
{
	/// <summary>
	/// Represents a strongly typed collection of <see cref="Series"/> objects.
	/// </summary>
	public class SeriesCollection : C1.Win.Document.NamedCollection<Series>
	{
	}
}

/*
 * A named collection of Series; through it a series finds its chart field.
 */
using BELVIVAN.Document;

namespace BELVIVAN.Report.Chart
{
	public class SeriesCollection: NamedCollection<Series>
	{
	}
}

/*
 * Sort order choices; Ascending comes first, so it is zero and the default value.
 */
namespace BELVIVAN.Report
{
	public enum SortDirection
	{
		Ascending,
		Descending
	}
}

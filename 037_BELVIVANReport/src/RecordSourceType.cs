/*
 * Ways a record source is read; Auto comes first, so it is the default value.
 */
namespace BELVIVAN.Report
{
	public enum RecordSourceType
	{
		Auto,
		TableDirect,
		StoredProcedure,
		Text,
	}
}

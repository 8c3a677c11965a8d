/*
 * Three keep-together choices: keep nothing, the whole group, or the first detail.
 */
namespace BELVIVAN.Report
{
	public enum KeepTogetherEnum
	{
		KeepNothing,
		KeepWholeGroup,
		KeepFirstDetail
	}
}

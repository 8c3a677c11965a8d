/*
 * Running sum choices: none, summed over the group, or summed over all.
 */
namespace BELVIVAN.Report
{
	public enum RunningSumEnum
	{
		NoRunningSum,
		SumOverGroup,
		SumOverAll
	}
}

/*
 * Page orientation choices; Auto comes first, so it is zero and the default value.
 */
namespace BELVIVAN.Report
{
	public enum OrientationEnum
	{
		Auto,
		Portrait,
		Landscape
	}
}

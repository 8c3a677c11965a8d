/*
 * Nine picture placements, each pairing a horizontal and a vertical position, starting at LeftTop
 * as zero.
 */
namespace BELVIVAN.Report
{
	public enum PictureAlignEnum
	{
		LeftTop = 0,
		CenterTop,
		RightTop,
		LeftBottom,
		CenterBottom,
		RightBottom,
		LeftMiddle,
		CenterMiddle,
		RightMiddle,
	}
}

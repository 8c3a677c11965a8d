/*
 * How a picture fits its box: clip, stretch, scale, tile or hide.
 */
namespace BELVIVAN.Report
{
	public enum PictureScaleEnum
	{
		Clip = 0,
		Stretch,
		Scale,
		Tile,
		Hide
	}
}

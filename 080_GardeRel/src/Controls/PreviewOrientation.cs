/*
 * Two preview orientations; Horizontal, being zero, is the default value.
 */
namespace GardeRel.Controls
{
	public enum PreviewOrientation
	{
		Horizontal,
		Vertical
	}
}

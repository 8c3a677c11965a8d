/*
 * Two gradient kinds, Blend and InterpolationColors; Blend, being zero, is default.
 */
namespace GardeRel.Controls
{
	public enum GradientType
	{
		Blend,
		InterpolationColors
	}
}

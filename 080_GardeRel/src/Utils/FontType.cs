/*
 * Lists three font technologies: raster, TrueType and OpenType.
 */
namespace GardeRel.Utils
{
	public enum FontType
	{
		Raster,
		TrueType,
		OpenType,
	}
}

/*
 * Six styles, three colors each for Office2007 and Office2010; Office2007Black is default.
 */
namespace GardeRel
{
	public enum VisualStyle
	{
		Office2007Black,
		Office2007Blue,
		Office2007Silver,
		Office2010Black,
		Office2010Blue,
		Office2010Silver
	}
}

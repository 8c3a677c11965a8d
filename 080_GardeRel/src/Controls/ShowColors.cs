/*
 * Three options, Custom, SystemColors and Web; Custom, being zero, is default.
 */
namespace GardeRel.Controls
{
	public enum ShowColors
	{
		Custom,
		SystemColors,
		Web
	}
}

/*
 * Six value kinds; NoValue, being zero, is the default value.
 */
namespace GardeRel.Classes
{
	public enum ThemeValueType
	{
		NoValue,
		Const,
		Default,
		Ref,
		DifferentSources,
		Error
	}
}

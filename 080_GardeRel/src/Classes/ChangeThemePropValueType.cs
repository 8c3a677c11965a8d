/*
 * Three property value kinds; Empty, being zero, is the default value.
 */
namespace GardeRel.Classes
{
	public enum ChangeThemePropValueType
	{
		Empty,
		Value,
		Ref
	}
}

/*
 * Chooses between normal behaviour and selecting a reference.
 */
namespace GardeRel.Controls.ThemeTree
{
	public enum ThemeTreeMode
	{
		Normal,
		SelectReference,
	}
}

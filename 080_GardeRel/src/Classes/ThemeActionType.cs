/*
 * Eleven theme action kinds; ThemeCreated, being zero, is the enum's default value.
 */
namespace GardeRel.Classes
{
	public enum ThemeActionType
	{
		ThemeCreated,
		ThemeOpened,
		ThemeSaved,
		ThemeClosed,
		ThemePropertiesChanged,
		UndoRedo,
		ItemsAdded,
		ItemsRemoved,
		ItemsChanged,
		ItemsPasted,
		ThemeBaseChanged
	}
}

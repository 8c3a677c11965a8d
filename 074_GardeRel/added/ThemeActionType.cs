// The theme actions, which 074 uses and no 074 file holds: 080's src/Classes/ThemeActionType.cs
// with the base-change action that ThemeLogger logs.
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

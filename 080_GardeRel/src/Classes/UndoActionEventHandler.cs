/*
 * Declares ThemeActionEventHandler, whose sender is typed ThemeHandler rather than object.
 */
namespace GardeRel.Classes
{
	public delegate void ThemeActionEventHandler(ThemeHandler sender, ThemeActionEventArgs e);
}

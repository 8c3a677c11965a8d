/*
 * Declares a handler taking a ThemeHandler sender and UndoActionAddEventArgs.
 */
namespace GardeRel.Classes
{
	public delegate void UndoActionAddEventHandler(ThemeHandler sender, UndoActionAddEventArgs e);
}

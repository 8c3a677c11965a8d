// The WinForms edition's copy of 219_BELVIVAN/src/C1/GanttView/ListEventHandler.cs (no part of this edition holds it),
// in the namespace its callers here use.
namespace C1.Win.GanttView
{
	/// <summary>
	/// Represents the method that will handle data change events.
	/// </summary>
	internal delegate void ListEventHandler(object sender, ItemEventArgs e);
}

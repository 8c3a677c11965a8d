namespace C1.GanttView
{
	/// <summary>
	/// Represents the method that will handle data change events.
	/// </summary>
	internal delegate void ListEventHandler(object sender, ItemEventArgs e);
}

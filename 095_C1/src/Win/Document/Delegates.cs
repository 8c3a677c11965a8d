using System.ComponentModel;

namespace C1.Win.Document
{
	/// <summary>
	/// Represents the method that handles property change notifications.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">The event data.</param>
	public delegate void PropertyNotifyEventHandler(object sender, PropertyNotifyEventArgs e);

	/// <summary>
	/// Represents the method that handles collection change notifications.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">The event data.</param>
	public delegate void NotifyCollectionEventHandler(object sender, NotifyCollectionEventArgs e);

	/// <summary>
	/// Represents the method that handles the pages loaded event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">The event data.</param>
	public delegate void PagesLoadedEventHandler(object sender, PagesLoadedEventArgs e);

	/// <summary>
	/// Represents the method that handles a security error event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">The event data.</param>
	public delegate void SecurityErrorEventHandler(object sender, SecurityErrorEventArgs e);

	/// <summary>
	/// Represents the method that is called when a text is found.
	/// </summary>
	/// <param name="fp">The found position.</param>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate void FindTextCallback(C1FoundPosition fp);
}

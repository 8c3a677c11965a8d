using System.Drawing.Text;

namespace C1.Win.Gauge
{
	/// <summary>
	/// Represents the method that will handle the event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="DrawFocusEventArgs"/> that contains the event data.</param>
	public delegate void DrawFocusEventHandler(object sender, DrawFocusEventArgs e);

	/// <summary>
	/// Represents the method that will handle the event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="FormatLabelEventArgs"/> that contains the event data.</param>
	public delegate void FormatLabelEventHandler(object sender, FormatLabelEventArgs e);

	/// <summary>
	/// Represents the method that will handle the event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="ItemEventArgs"/> that contains the event data.</param>
	public delegate void ItemEventHandler(object sender, ItemEventArgs e);

	/// <summary>
	/// Represents the method that will handle the event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="ItemMouseEventArgs"/> that contains the event data.</param>
	public delegate void ItemMouseEventHandler(object sender, ItemMouseEventArgs e);

	/// <summary>
	/// Represents the method that will handle the event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="PointerDragEventArgs"/> that contains the event data.</param>
	public delegate void PointerDragEventHandler(object sender, PointerDragEventArgs e);

	/// <summary>
	/// Represents the method that will handle the event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="PointerValueChangedEventArgs"/> that contains the event data.</param>
	public delegate void PointerValueChangedEventHandler(object sender, PointerValueChangedEventArgs e);
}

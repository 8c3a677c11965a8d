namespace C1.Blazor.ListView
{
	/// <summary>Represents the event arguments for a List View item style event.</summary>
	public class ListViewItemStyleEventArgs : ListViewItemRangeEventArgs
	{
		/// <summary>
		/// The handler edits the given style object in place; the same instance is then used for
		/// the row.
		/// </summary>
		internal ListViewItemStyleEventArgs(Core.Range<int> range, Core.C1Style style) : base(range)
		{
			ItemStyle = style;
		}

		/// <summary>Gets the style to apply.</summary>
		public Core.C1Style ItemStyle { get; }
	}
}

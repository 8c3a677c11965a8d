namespace C1.Blazor.ListView
{
	/// <summary>
	/// Represents the event arguments for a List View input event.
	/// </summary>
	public class ListViewInputEventArgs : ListViewItemRangeEventArgs
	{
		/// <summary>
		/// Internal so only the list view creates these; the range identifies the rows the input
		/// event applies to.
		/// </summary>
		internal ListViewInputEventArgs(C1.Blazor.Core.GaldaZoEventArgs @event, Core.Range<int> range) : base(range)
		{
			Event = @event;
		}

		/// <summary>
		/// Gets the input event arguments.
		/// </summary>
		public C1.Blazor.Core.GaldaZoEventArgs Event { get; }
	}
}

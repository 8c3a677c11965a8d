using System;
using System.ComponentModel;

namespace C1.Blazor.ListView
{
	/// <summary>
	/// Represents the event arguments for a List View item event.
	/// </summary>
	public class ListViewItemRangeEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Inherits Cancel from CancelEventArgs, so a handler can ask the owner to skip the default
		/// action.
		/// </summary>
		internal ListViewItemRangeEventArgs(Core.Range<int> range)
		{
			Range = range;
		}

		/// <summary>
		/// Gets the item range.
		/// </summary>
		public Core.Range<int> Range { get; private set; }
	}
}

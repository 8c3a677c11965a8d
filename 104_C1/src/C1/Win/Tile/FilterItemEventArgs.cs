using System;

namespace C1.Win.Tile
{
	/// <summary>
	/// Provides data for the event that allows to filter items by custom condition.
	/// </summary>
	public class FilterItemEventArgs : EventArgs
	{
		private object _item;
		/// <summary>
		/// Defaults to false, so an item is kept unless a handler sets Skip to true.
		/// </summary>
		private bool _skip;


		/// <summary>
		/// Initializes a new instance of the <see cref="FilterItemEventArgs"/> class.
		/// </summary>
		public FilterItemEventArgs()
		{
		}


		/// <summary>
		/// Gets the item being filtered.
		/// </summary>
		public object Item
		{
			get
			{
				return _item;
			}
			// Only the library assigns the item.
			internal set
			{
				_item = value;
			}
		}

		/// <summary>
		/// Gets or sets a boolean value indicating should current item be skipped or not.
		/// </summary>
		public bool Skip
		{
			get
			{
				return _skip;
			}
			set
			{
				_skip = value;
			}
		}
	}
}

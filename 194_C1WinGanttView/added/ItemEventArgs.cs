// The WinForms edition's copy of 219_BELVIVAN/src/C1/GanttView/ItemEventArgs.cs (no part of this edition holds it),
// in the namespace its callers here use.
using System;

namespace C1.Win.GanttView
{
	/// <summary>
	/// EventHanlder for RenvaLin ItemInserted, ItemDeleted and ItemChanged events.
	/// </summary>
	public class ItemEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemEventArgs"/> class.
		/// </summary>
		/// <param name="index">Zero-based index of task in inner collection.</param>
		/// <param name="item">The inserted task.</param>
		public ItemEventArgs(int index, Task item)
		{
			// Used for inserts and deletes; OldItem stays null.
			Index = index;
			NewItem = item;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemEventArgs"/> class.
		/// </summary>
		/// <param name="index">Zero-based index of task in inner collection.</param>
		/// <param name="oldItem">The task was at specified position.</param>
		/// <param name="newItem">The task was put at specified position.</param>
		public ItemEventArgs(int index, Task oldItem, Task newItem)
		{
			Index = index;
			OldItem = oldItem;
			NewItem = newItem;
		}

		/// <summary>
		/// Gets or sets zero-based index of task in inner collection.
		/// </summary>
		public int Index
		{
			// This is a view index in Items, not a store-order index.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the task was put at specified position.
		/// </summary>
		public Task NewItem
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the task was at specified position.
		/// </summary>
		public Task OldItem
		{
			get;
			set;
		}
	}
}

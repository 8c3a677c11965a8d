using System;
using System.Collections.Generic;
using System.Collections;

namespace C1.Win.Layout
{
	/// <summary>
	/// Represents a collection of linked ItemContainer elements.
	/// This class provides a structure to organize ItemContainer instances with connections between them.
	/// </summary>
	public abstract class DashboardCollection : IEnumerable<DashboardItem>
	{
		/// <summary>
		/// Descendants fill this list in Populate. Other code should read it through Items so that
		/// a Dirty collection is refreshed first.
		/// </summary>
		internal List<DashboardItem> _items = new List<DashboardItem>();

		/// <summary>
		/// Clears the collection.
		/// </summary>
		public abstract void Clear();

		/// <summary>
		/// Inserts the specified item into the collection before the specified ItemContainer.
		/// </summary>
		/// <param name="id">A target before which the specified item will be placed.</param>
		/// <param name="item">The item to be placed before the target.</param>
		[Obsolete]
		public abstract void InsertBefore(String id, DashboardItem item);

		/// <summary>
		/// Inserts the specified item into the collection after the specified ItemContainer.
		/// </summary>
		/// <param name="id">A target after which the specified item will be placed.</param>
		/// <param name="item">The item to be placed after the target.</param>
		[Obsolete]
		public abstract void InsertAfter(String id, DashboardItem item);

		/// <summary>
		/// Moves the specified item into the collection before the specified target.
		/// </summary>
		/// <param name="id">A target before which the specified item will be placed.</param>
		/// <param name="item">The item to be placed before the target.</param>
		public abstract void MoveBefore(String id, DashboardItem item);

		/// <summary>
		/// Moves the specified item into the collection after the specified target.
		/// </summary>
		/// <param name="id">A target after which the specified item will be placed.</param>
		/// <param name="item">The item to be placed after the target.</param>
		public abstract void MoveAfter(String id, DashboardItem item);

		/// <summary>
		/// Appends the specified ItemContainer to the end of the collection.
		/// </summary>
		/// <param name="id">An id of a new item.</param>
		/// <param name="items"> A resource items that must be shown in a new ItemContainer </param>
		/// <returns> The result ItemContainer which can be processed afterwards.</returns>
		public abstract DashboardItem Add(string id, IList items);

		/// <summary>
		/// Removes an item with the specified id from the collection.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public abstract bool Remove(String id);

		/// <summary>
		/// Method to be overridden by descenants and called when a collection needs to be populated.
		/// </summary>
		protected abstract void Populate();

		/// <summary>
		/// Gets a collection element by its name.
		/// </summary>
		public DashboardItem this[string id]
		{
			get
			{
				// A null id finds nothing rather than throwing.
				if (id == null)
				{
					return null;
				}
				// An id containing '~' is matched only by the part after the first '~'. For
				// example, "a~b" and "a~b~c" both look up "b". An id without '~' is used as is.
				string[] subSplit = id.Split('~');
				if (subSplit.Length > 1)
				{
					id = subSplit[1];
				}
				// This is a linear search, and the first item with a matching Id wins. If ids
				// repeat, the earliest item is returned.
				foreach (DashboardItem item in this.Items)
				{
					if (item.Id == id)
					{
						return item;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gets an item at the specified index.
		/// </summary>
		public DashboardItem this[int index]
		{
			get
			{
				// An out-of-range index throws ArgumentOutOfRangeException from the underlying
				// List.
				return this.Items[index];
			}
		}

		/// <summary>
		/// Populates the collection from the map, if it was modified.
		/// </summary>
		protected List<DashboardItem> Items
		{
			get
			{
				// Nothing here resets Dirty, so Populate has to clear it. While Dirty stays set,
				// every read of Count, the indexers or the enumerator repopulates.
				if (this.Dirty)
				{
					this.Populate();
				}
				return _items;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the collection needs to be populated
		/// from the logical map.
		/// </summary>
		internal bool Dirty { get; set; }

		internal DashboardItem Add(DashboardItem item)
		{
			// Only the id and item list are passed on, so Caption and other state of the given
			// item are not carried over. The caller gets back the item that Add creates.
			return this.Add(item.Id, item.Items);
		}

		internal virtual DashboardItem SelectedItem
		{
			get { return null; }
		}

		/// <summary>
		/// Gets the number of items in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				return this.Items.Count;
			}
		}

		IEnumerator<DashboardItem> IEnumerable<DashboardItem>.GetEnumerator()
		{
			return ((IEnumerable<DashboardItem>)this.Items).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable)this.Items).GetEnumerator();
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Provide an automatic implementation of generic collections with XML serialization support.
	/// </summary>
	/// <remarks>
	/// Protected methods with the "Internal" prefix can be invoked inside classes derived from this class;
	/// the public and interface methods delegate to them.
	/// </remarks>
	[DebuggerDisplay("Count = {Count}")]
	public abstract class ChartObjectCollection<T> : ICollection<T>, IList, IC1SerializableCollection, IChartEditingNotify where T : ChartObject
	{
		/// <summary>
		/// Handle child item changed notification.
		/// </summary>
		internal void OnItemChanged(object sender, PropertyChangedEventArgs e)
		{
			OnCollectionChanged();
		}

		internal void OnCollectionChanged()
		{
			// While IChartEditingNotify.OnEditing is true, changes to items and to the collection
			// are not reported; turning it back off does not by itself raise the event.
			if (!OnEditing && CollectionChanged != null)
				CollectionChanged(this, null);
		}

		#region Abstract, virtual methods for modification
		/// <summary>
		/// Fire this event when collection is changed, this can be used by child item to implement change notification to the owner.
		/// </summary>
		public event EventHandler CollectionChanged;
		internal abstract void SerializeAdd(object obj);

		internal virtual void OnInsert(int index, T item) { }
		internal virtual void OnInsertComplete(int index, T item) { }
		internal virtual void OnRemove(int index, T item) { }
		internal virtual void OnRemoveComplete(int index, T item) { }
		internal virtual void OnClear() { }
		internal virtual void OnClearComplete() { }
		internal virtual bool InternalIsReadOnly() { return false; }
		#endregion



		#region Simple Method to manipulation the items
		/// <summary>
		/// Insert an item to the end of the collection.
		/// </summary>
		protected void InternalAdd(T item)
		{
			// The current count is the index the item will get, so hooks see the same position
			// that Insert would use.
			int index = _items.Count;
			OnInsert(index, item);
			// Subscribing before the list is changed means a property change on the item is
			// reported through CollectionChanged for as long as it stays in the collection.
			item.PropertyChanged += OnItemChanged;
			_items.Add(item);
			OnInsertComplete(index, item);
			OnCollectionChanged();
		}

		/// <summary>
		/// Insert an item to the collection at the specific position.
		/// </summary>
		protected void InternalInsert(int index, T item)
		{
			OnInsert(index, item);
			item.PropertyChanged += OnItemChanged;
			_items.Insert(index, item);
			OnInsertComplete(index, item);
			OnCollectionChanged();
		}

		/// <summary>
		/// Remove all items from the collection.
		/// </summary>
		protected void InternalClear()
		{
			OnClear();
			// The item count is read once before the loop; every handler is detached before the
			// list is emptied, and a detached item stops notifying this collection.
			for (int i = 0, n = Count; i < n; i++)
			{
				this[i].PropertyChanged -= OnItemChanged;
			}
			_items.Clear();
			OnClearComplete();
			OnCollectionChanged();
		}

		/// <summary>
		/// Remove the item at the specific position.
		/// </summary>
		protected void InternalRemoveAt(int index)
		{
			T item = _items[index];
			OnRemove(index, item);
			// The handler is removed before the item leaves the list, so the item no longer
			// reports changes to this collection once it is removed.
			item.PropertyChanged -= OnItemChanged;
			_items.RemoveAt(index);
			OnRemoveComplete(index, item);
			OnCollectionChanged();
		}
		/// <summary>
		/// Clear the items and replace with the specific collection.
		/// </summary>
		public virtual void AssignFrom(ChartObjectCollection<T> source)
		{
			// The clear goes through the hooks and raises CollectionChanged, and then every cloned
			// item raises it again, unless editing is in progress.
			InternalClear();
			foreach (T item in source)
			{
				// When Clone does not return a T, newItem is null and InternalAdd throws when it
				// subscribes to PropertyChanged.
				var newItem = item.Clone() as T;
				InternalAdd(newItem);
			}
		}
		#endregion

		#region Implementation for generic ICollection<T>, IList<T>
		/// <summary>
		/// Copy the collection's items into the array.
		/// </summary>
		public void CopyTo(T[] array, int index)
		{
			int n = Count;
			for (int i = 0; i < n; i++)
			{
				// The target array must have room for Count items starting at index; nothing is
				// checked before writing.
				array[index + i] = this[i];
			}
		}

		/// <summary>
		/// Determine whether the collection contains the specific item.
		/// </summary>
		public bool Contains(T item)
		{
			return _items.Contains(item);
		}

		/// <summary>
		/// Locate the specific item in the collection.
		/// </summary>
		public int IndexOf(T item)
		{
			return _items.IndexOf(item);
		}

		/// <summary>
		/// Get the item at the specific position in the collection.
		/// </summary>
		public T this[int index]
		{
			get { return _items[index]; }
		}

		/// <summary>
		/// Get the number of the items in the collection.
		/// </summary>
		public int Count
		{
			get { return _items.Count; }
		}
		#endregion

		bool IChartEditingNotify.OnEditing { get => OnEditing; set => OnEditing = value; }
		private bool OnEditing { get; set; }

		#region Implementation for non-generic ICollection, IList
		void ICollection.CopyTo(Array array, int index)
		{
			int n = Count;
			for (int i = 0; i < n; i++)
			{
				array.SetValue(this[i], index + i);
			}
		}
		int ICollection.Count { get { return Count; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return _syncRoot; } }

		readonly IList<T> _items = new List<T>();
		readonly object _syncRoot = new object();

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return _items.GetEnumerator();
		}
		void ICollection<T>.Add(T item)
		{
			InternalAdd(item);
		}
		void ICollection<T>.Clear()
		{
			InternalClear();
		}
		bool ICollection<T>.Contains(T item)
		{
			return Contains(item);
		}

		void ICollection<T>.CopyTo(T[] array, int arrayIndex)
		{
			CopyTo(array, arrayIndex);
		}

		int ICollection<T>.Count
		{
			get { return Count; }
		}

		bool ICollection<T>.IsReadOnly
		{
			get { return InternalIsReadOnly(); }
		}

		bool ICollection<T>.Remove(T item)
		{
			// Only the first match is removed; when the item is absent nothing changes and no
			// event is raised.
			int index = IndexOf(item);
			if (index >= 0)
			{
				InternalRemoveAt(index);
				return true;
			}
			return false;
		}

		void IC1SerializableCollection.Add(object obj)
		{
			SerializeAdd(obj);
		}

		int IList.Add(object value)
		{
			// A value that is not a T throws InvalidCastException here, before any hook runs.
			InternalAdd((T)value);
			// The new item is always appended, so its position is the count minus one; with 3
			// items before the add, 3 is returned.
			return Count - 1;
		}

		void IList.Clear()
		{
			InternalClear();
		}

		bool IList.Contains(object value)
		{
			return Contains((T)value);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf((T)value);
		}

		void IList.Insert(int index, object value)
		{
			InternalInsert(index, (T)value);
		}

		bool IList.IsFixedSize
		{
			// A fixed size is reported exactly when the collection is read-only, although no
			// method here checks either flag.
			get { return InternalIsReadOnly(); }
		}

		bool IList.IsReadOnly
		{
			get
			{
				return InternalIsReadOnly();
			}
		}

		void IList.Remove(object value)
		{
			int index = IndexOf((T)value);
			if (index >= 0)
				InternalRemoveAt(index);
		}

		void IList.RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set
			{
				// Setting by index is a remove followed by an insert, so hooks, handler wiring and
				// CollectionChanged run once for each step and the owner is notified twice.
				InternalRemoveAt(index);
				InternalInsert(index, (T)value);
			}
		}
		#endregion
	}

	internal abstract class ChartObjectBaseSerializer : IC1Serializable
	{
		public virtual void Deserialize(C1ReaderBase reader)
		{
			// Each property the reader reports is handed to ReadProp until the reader has none
			// left.
			while (reader.ReadProp())
			{
				ReadProp(reader);
			}
		}

		public abstract void ReadProp(C1ReaderBase reader);

		public abstract void Serialize(C1WriterBase writer);
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Base class for strongly typed collection of <see cref="ChartObject"/> objects.
	/// </summary>
	/// <typeparam name="T"><see cref="ChartObject"/> type.</typeparam>
	public abstract class ChartObjectCollection<T> : ICollection<T>, IList, IC1SerializableCollection, IChartEditingNotify where T : ChartObject
	{
		#region Fields

		// Collection of objects.
		readonly IList<T> _items = new List<T>();
		// Sync root
		readonly object _syncRoot = new object();

		#endregion

		#region C-Tor

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartObjectCollection{T}"/> class.
		/// </summary>
		protected ChartObjectCollection()
		{
		}

		#endregion

		#region Overridables

		/// <summary>
		/// Items read while a chart is loading arrive here through IC1SerializableCollection.Add,
		/// and each derived class turns them into its own element type.
		/// </summary>
		internal abstract void SerializeAdd(object obj);

		#endregion

		#region Internals

		internal void OnItemChanged(object sender, PropertyChangedEventArgs e)
		{
			OnCollectionChanged();
		}

		/// <summary>
		/// Raises the <see cref="CollectionChanged">CollectionChanged</see> event.
		/// </summary>
		internal void OnCollectionChanged()
		{
			// While editing is paused, changes raise no event, and nothing is replayed when the
			// flag is cleared, so callers must announce the batch themselves.
			if (OnEditing)
				return;

			// The event is raised with null arguments, so handlers must not read e.
			if (CollectionChanged != null)
				CollectionChanged(this, null);
		}

		/// <summary>
		/// These hooks wrap every insert, remove and clear. The "Complete" variants run after the
		/// list has changed, and all of them run before CollectionChanged.
		/// </summary>
		internal virtual void OnInsert(int index, T item)
		{

		}

		internal virtual void OnInsertComplete(int index, T item)
		{
		}

		internal virtual void OnRemove(int index, T item)
		{

		}

		internal virtual void OnRemoveComplete(int index, T item)
		{
		}

		internal virtual void OnClear()
		{
		}

		internal virtual void OnClearComplete()
		{
		}

		internal virtual bool InternalIsReadOnly()
		{
			return false;
		}

		#endregion

		#region Protected

		/// <summary>
		/// Adds an object to the end of the <see cref="ChartObjectCollection{T}" />.
		/// </summary>
		/// <param name="item">The <see cref="ChartObject"/> to be added to the <see cref="ChartObjectCollection{T}"/> 
		/// The value can be null for reference types.</param>
		protected void InternalAdd(T item)
		{
			// Taken before the add, this equals the position the item will occupy. For example,
			// with three items it is 3.
			var index = _items.Count;
			OnInsert(index, item);

			// The handler is hooked before the item enters the list. An item added twice holds two
			// subscriptions and raises CollectionChanged twice per property change.
			item.PropertyChanged += OnItemChanged;
			_items.Add(item);

			OnInsertComplete(index, item);
			OnCollectionChanged();
		}

		protected void InternalInsert(int index, T item)
		{
			OnInsert(index, item);

			item.PropertyChanged += OnItemChanged;
			_items.Insert(index, item);

			OnInsertComplete(index, item);
			OnCollectionChanged();
		}

		/// <summary>
		/// Removes all objects from the <see cref="ChartObjectCollection{T}" />.
		/// </summary>
		protected void InternalClear()
		{
			OnClear();

			// Handlers are unhooked while the items are still reachable through the indexer.
			// Otherwise cleared items would go on raising CollectionChanged.
			for (int i = 0, count = Count; i < count; i++)
			{
				this[i].PropertyChanged -= OnItemChanged;
			}

			_items.Clear();

			OnClearComplete();
			OnCollectionChanged();
		}

		protected void InternalRemoveAt(int index)
		{
			var item = _items[index];

			OnRemove(index, item);

			// Only one subscription is dropped, so a duplicate left in the list keeps its own
			// handler.
			item.PropertyChanged -= OnItemChanged;
			_items.RemoveAt(index);

			OnRemoveComplete(index, item);
			OnCollectionChanged();
		}

		#endregion

		#region Public

		public event EventHandler CollectionChanged;

		/// <summary>
		/// Assigns all items from the specified source collection to this instance
		/// </summary>
		/// <param name="source">Source collection.</param>
		public virtual void AssignFrom(ChartObjectCollection<T> source)
		{
			// The existing items are unhooked and dropped before the copies are added, and each
			// step raises its own change event.
			InternalClear();

			foreach (var item in source)
			{
				// The copy holds clones, so later edits to this collection never touch the
				// source's elements.
				var newItem = item.Clone() as T;
				InternalAdd(newItem);
			}
		}

		#region ICollection

		/// <summary>
		/// Copies all the objects in the <see cref="ChartObjectCollection{T}"/> to an array, starting at the specified array index.
		/// </summary>
		/// <param name="array">Destination array.</param>
		/// <param name="index">Zero-based index.</param>
		public void CopyTo(T[] array, int index)
		{
			// The destination must have room from index for Count items.
			for (int i = Count, l = 0; l < i; l++)
			{
				array[index + l] = this[l];
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ChartObjectCollection{T}"/> contains a specific value.
		/// </summary>
		/// <param name="item">The <see cref="ChartObject"/> to locate in the <see cref="ChartObjectCollection{T}"/>.</param>
		/// <returns>True if the <b>value</b> parameter is found in the <see cref="ChartObjectCollection{T}"/>,
		/// otherwise, false.</returns>
		public bool Contains(T item)
		{
			return _items.Contains(item);
		}
		
		/// <summary>
		/// Gets the number of elements contained in the <see cref="ChartObjectCollection{T}"/>. 
		/// Retrieving the value of this property is an O(1) operation.
		/// </summary>
		/// <remarks>
		/// The number of objects contained in the <see cref="ChartObjectCollection{T}"/> instance.
		/// </remarks>
		public int Count
		{
			get
			{
				return _items.Count;
			}
		}

		bool IChartEditingNotify.OnEditing
		{
			get
			{
				return this.OnEditing;
			}
			set
			{
				OnEditing = value;
			}
		}

		private bool OnEditing
		{
			get;
			set;
		}

		void ICollection.CopyTo(Array array, int index)
		{
			for (int i = Count, l = 0; l < i; l++)
			{
				array.SetValue(this[l], index + l);
			}
		}

		int ICollection.Count
		{
			get
			{
				return Count;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return _syncRoot;
			}
		}

		#endregion

		#region IEnumerable

		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// <returns>An <see cref="T:System.Collections.IEnumerator"/> that can be used to iterate through the collection.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.</returns>
		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		#endregion

		#endregion

		#region ICollection<T>

		/// <summary>
		/// Adds an object to the end of the <see cref="ChartObjectCollection{T}"/>. The value can be null for reference types.
		/// </summary>
		/// <param name="item">The <see cref="ChartObject"/> to be added to the <see cref="ChartObjectCollection{T}"/>.
		/// The value can be null for reference types.</param>
		void ICollection<T>.Add(T item)
		{
			InternalAdd(item);
		}

		/// <summary>
		/// Removes all objects from the <see cref="ChartObjectCollection{T}"/> collection.
		/// </summary>
		void ICollection<T>.Clear()
		{
			InternalClear();
		}

		/// <summary>
		/// Determines whether the <see cref="ChartObjectCollection{T}"/> collection contains a specific value..
		/// </summary>
		/// <param name="item">Item to locate in the collection.</param>
		/// <returns>True if the item is found in the collection; otherwise, false.</returns>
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
			get
			{
				return Count;
			}
		}

		bool ICollection<T>.IsReadOnly
		{
			get
			{
				return InternalIsReadOnly();
			}
		}

		bool ICollection<T>.Remove(T item)
		{
			// Equality decides the match, and only the first occurrence is removed.
			var index = IndexOf(item);
			if (index >= 0)
			{
				InternalRemoveAt(index);
				return true;
			}

			return false;
		}

		#endregion

		#region IC1SerializableCollection

		void IC1SerializableCollection.Add(object obj)
		{
			SerializeAdd(obj);
		}

		#endregion

		#region IList

		/// <summary>
		/// Adds an object to the end of the <see cref="ChartObjectCollection{T}"/>.
		/// </summary>
		/// <param name="value">The <see cref="ChartObject"/> to be added to the end of the <see cref="ChartObjectCollection{T}"/>.</param>
		/// <returns></returns>
		int IList.Add(object value)
		{
			// A value of another type throws InvalidCastException before anything changes.
			InternalAdd((T)value);
			// InternalAdd always appends, so the new item sits at the last index.
			return Count - 1;
		}

		void IList.Clear()
		{
			InternalClear();
		}

		/// <summary>
		/// Determines whether the collection contains a specific value.
		/// </summary>
		/// <param name="value">Value to check.</param>		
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

		/// <summary>
		/// Fixed size follows the same flag as read-only, so a derived class that locks the
		/// collection reports both.
		/// </summary>
		bool IList.IsFixedSize
		{
			get
			{
				return InternalIsReadOnly();
			}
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

		/// <summary>
		/// Gets or sets an item at the specified indexex.
		/// </summary>
		/// <param name="index">Index.</param>
		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				// Replacing an item is a removal followed by an insert, so hooks and
				// CollectionChanged each run twice, once per step.
				InternalRemoveAt(index);
				InternalInsert(index, (T)value);
			}
		}

		#endregion

		#region ICollection<T>

		/// <summary>
		/// Gets the <see cref="ChartObject"/> at the specified index.
		/// </summary>
		public T this[int index]
		{
			get
			{
				return _items[index];
			}
		}

		/// <summary>
		/// Determines the index of a specific <see cref="ChartObject"/>.
		/// </summary>
		/// <param name="item">The <see cref="ChartObject"/> object to locate in the <see cref="ChartObjectCollection{T}"/>.</param>
		/// <returns>The index of <b>value</b> if found in the collection; otherwise, -1.</returns>
		public int IndexOf(T item)
		{
			return _items.IndexOf(item);
		}
		#endregion
	}

	internal abstract class ChartObjectBaseSerializer : IC1Serializable
	{
		public abstract void ReadProp(C1ReaderBase reader);

		public abstract void Serialize(C1WriterBase writer);

		public virtual void Deserialize(C1ReaderBase reader)
		{
			// Each property the reader advances to goes to ReadProp, which must consume it. The
			// loop ends when reader.ReadProp returns false.
			while (reader.ReadProp())
			{
				ReadProp(reader);
			}
		}
	}
}

using C1.Win.Document;
using System;
using C1.Win.Document.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Base class that is used by all collections in FlexReport.
	/// </summary>
	/// <typeparam name="TItem"><see cref="ReportObject"/> derived class</typeparam>
	public abstract class ReportObjectCollection<TItem> : 
		ICollection<TItem>, IList, IC1SerializableCollection  where TItem : ReportObject
	{
		#region internal methods

		/// <summary>
		/// Empties the item storage without raising OnCollectionChanged; InternalClear wraps it and
		/// adds the notification.
		/// </summary>
		internal abstract void ClearInt();
		/// <summary>
		/// Entry point used while a report is being loaded. It goes straight to AddInt, so loaded
		/// items skip duplicate-name checks and raise no change notification.
		/// </summary>
		internal virtual void SerializeAdd(object obj)
		{
			AddInt((TItem)obj);
		}
		internal void OnCollectionChanged()
		{
			C1FlexReport rep = Report;
			if (rep != null)
				rep.OnReportDefinitionChanged();
		}

		/// <summary>
		/// Derived collections that accept items override this; the base version always throws, so
		/// the base class is effectively read-only.
		/// </summary>
		internal virtual void AddInt(TItem item)
		{
			throw new InvalidOperationException();
		}
		internal virtual void MoveInt(int index, int newIndex)
		{
			throw new InvalidOperationException();
		}
		internal virtual void RemoveAtInt(int index)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Adds an item and then tells the owning report its definition changed.
		/// ReportObjectNamedList overrides this to reject duplicate names first.
		/// </summary>
		internal virtual void InternalAdd(TItem item)
		{
			AddInt(item);
			OnCollectionChanged();
		}
		internal virtual void InternalClear()
		{
			ClearInt();
			OnCollectionChanged();
		}
		internal virtual void InternalRemoveAt(int index)
		{
			RemoveAtInt(index);
			OnCollectionChanged();
		}
		/// <summary>
		/// True unless overridden; ReportObjectList returns false. IList.IsFixedSize and both
		/// IsReadOnly members report this value.
		/// </summary>
		internal virtual bool InternalIsReadOnly()
		{
			return true;
		}

		/// <summary>
		/// Deep copy: each source item is recreated with CreateSame and filled with AssignFrom. The
		/// target is cleared and refilled through ClearInt and AddInt, so no change notification is
		/// raised and no name checks run.
		/// </summary>
		internal virtual void AssignFrom(ReportObjectCollection<TItem> source)
		{
			this.ClearInt();
			foreach (TItem item in source)
			{
				TItem item2 = (TItem)item.CreateSame();
				item2.AssignFrom((ReportObject)item, true);
				this.AddInt(item2);
			}
		}

		#endregion internal

		#region public methods

		/// <summary>
		/// Gets a unique name for the item.
		/// </summary>
		/// <returns>A unique name for the item.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetUniqueName()
		{
			// Names are the item type name plus a number starting at 1; for a type named Field,
			// with Field1 and Field2 taken, the result is Field3.
			string name = typeof(TItem).Name;
			// find unique name
			int number = 1;
			// IndexByName ignores case, so an existing "field1" also blocks Field1. The loop
			// always ends because the collection is finite.
			for (; IndexByName(name + number.ToString()) >= 0; number++)
			{
			}
			return name + number.ToString();
		}

		/// <summary>
		/// Copies the collection to an <b>Array</b>, starting at a particular
		/// <b>Array</b> index.
		/// </summary>
		/// <param name="array">One-dimensional <b>Array</b> that is the destination of
		/// the elements copied from collection. The <b>Array</b> must have zero-based
		/// indexing.</param>
		/// <param name="index">Zero-based index in <b>array</b> at which copying
		/// begins.</param>
		public void CopyTo(TItem[] array, int index)
		{
			// Writes Count slots starting at index; the array must have room for index + Count
			// elements or the indexer throws.
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				array[index + i] = this[i];
			}
		}

		/// <summary>
		/// Determines whether the collection contains a specific item.
		/// </summary>
		/// <param name="item">Item to locate in the collection.</param>
		/// <returns>True if the collection contains the item; false otherwise.</returns>
		public bool Contains(TItem item)
		{
			return IndexOf(item) >= 0;
		}

		/// <summary>
		/// Determines whether the collection contains an item with a specific name.
		/// </summary>
		/// <param name="name">The <b>Name</b> of the item to locate in the collection.</param>
		/// <returns>True if the collection contains an item with a specific name; false otherwise.</returns>
		public bool Contains(string name)
		{
			return this.IndexByName(name) >= 0;
		}

		/// <summary>
		/// Returns the zero-based index of the item with specific name within the collection.
		/// </summary>
		/// <param name="name">The name of the item which index to get.</param>
		/// <returns>Zero-based index of the item or -1 if not found.</returns>
		public int IndexByName(string name)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				// Case-insensitive comparison; with duplicate names only the first match is
				// returned.
				if (string.Compare(this[i].Name, name, true) == 0) return i;
			}
			return -1;
		}

		/// <summary>
		/// Finds an item with a specific name.
		/// </summary>
		/// <param name="name">The <see cref="ReportObject.Name"/> of an item to locate in the collection.</param>
		/// <returns>Returns an item (cast to TItem) with a corresponding name or null if not found.</returns>
		public TItem FindByName(string name)
		{
			int index = IndexByName(name);
			return index >= 0 ? this[index] : default(TItem);
		}

		/// <summary>
		/// Returns the zero-based index of the item within the collection.
		/// </summary>
		/// <param name="item">The item which index to get.</param>
		/// <returns>Zero-based index of the item or -1 if not found.</returns>
		public int IndexOf(TItem item)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				// Reference equality: a different object with the same name is not found.
				if (this[i] == item) return i;
			}
			return -1;
		}

		/// <summary>
		/// Moves the item from one position to another.
		/// </summary>
		/// <param name="index">Index of item to move.</param>
		/// <param name="newIndex">Index to move to.</param>
		public void Move(int index, int newIndex)
		{
			// Returning early when index equals newIndex avoids a change notification when nothing
			// would move. It also means out-of-range equal indices are not rejected.
			if (index == newIndex) return;
			// validate index
			if (index < 0 || index >= this.Count)
			{
				throw new ArgumentException("index");
			}
			// validate new index
			if (newIndex < 0 || newIndex >= this.Count)
			{
				throw new ArgumentException("newIndex");
			}
			// move item
			MoveInt(index, newIndex);
			// Notification is raised only after MoveInt returns, so a failed move raises none.
			OnCollectionChanged();
		}
		#endregion public

		#region protected methods

		protected ReportObjectCollection() { }
		#endregion protected

		#region public properties
		/// <summary>
		/// Gets the item at the specidied zero-based index of the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the item to get.</param>
		/// <returns>Item at the specified index.</returns>
		public abstract TItem this[int index] { get; }
		/// <summary>
		/// Gets the item with the specidied name in the collection.
		/// </summary>
		public TItem this[string name]
		{
			get
			{
				int index = IndexByName(name);
				if (index < 0)
				{
					// Unlike FindByName, which returns null, a missing name here throws.
					throw new Exception(string.Format(Strings.ItemNotFound, name));
				}
				return this[index];
			}
		}
		/// <summary>
		/// Gets the number of items within collection.
		/// </summary>
		public abstract int Count { get; }

		/// <summary>
		/// Gets the <see cref="C1FlexReport"/> related to this item.
		/// </summary>
		public abstract C1FlexReport Report { get; }
		#endregion public properties

		#region non public stuff

		void System.Collections.ICollection.CopyTo(System.Array array, int index)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				array.SetValue(this[i], index + i);
			}
		}

		int System.Collections.ICollection.Count
		{
			get
			{
				return this.Count;
			}
		}
		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}
		object System.Collections.ICollection.SyncRoot
		{
			get
			{
				// No synchronization object is provided; callers must not lock on this.
				return null;
			}
		}
		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new Enumerator(this);
		}
		IEnumerator<TItem> IEnumerable<TItem>.GetEnumerator()
		{
			return new Enumerator(this);
		}

		void ICollection<TItem>.Add(TItem item)
		{
			this.InternalAdd(item);
		}
		void ICollection<TItem>.Clear()
		{
			this.InternalClear();
		}
		bool ICollection<TItem>.Contains(TItem item)
		{
			return Contains(item);
		}
		void ICollection<TItem>.CopyTo(TItem[] array, int arrayIndex)
		{
			CopyTo(array, arrayIndex);
		}
		int ICollection<TItem>.Count
		{
			get
			{
				return Count;
			}
		}
		bool ICollection<TItem>.IsReadOnly
		{
			get
			{
				return InternalIsReadOnly();
			}
		}
		bool ICollection<TItem>.Remove(TItem item)
		{
			int index = IndexOf(item);
			if (index >= 0)
			{
				this.InternalRemoveAt(index);
				return true;
			}
			return false;
		}
		void IC1SerializableCollection.Add(object obj)
		{
			SerializeAdd(obj);
		}
		int System.Collections.IList.Add(object value)
		{
			this.InternalAdd((TItem)value);
			// Assumes the item was appended at the end; valid only while AddInt appends.
			return this.Count - 1;
		}
		void System.Collections.IList.Clear()
		{
			this.InternalClear();
		}
		bool System.Collections.IList.Contains(object value)
		{
			// The cast throws InvalidCastException for an object that is not TItem rather than
			// returning false.
			return Contains((TItem)value);
		}
		int System.Collections.IList.IndexOf(object value)
		{
			return this.IndexOf((TItem)value);
		}
		void System.Collections.IList.Insert(int index, object value)
		{
			throw new NotSupportedException();
		}
		bool System.Collections.IList.IsFixedSize
		{
			get
			{
				return InternalIsReadOnly();
			}
		}
		bool System.Collections.IList.IsReadOnly
		{
			get
			{
				return InternalIsReadOnly();
			}
		}
		void System.Collections.IList.Remove(object value)
		{
			int index = this.IndexOf((TItem)value);
			if (index >= 0)
				this.InternalRemoveAt(index);
		}
		void System.Collections.IList.RemoveAt(int index)
		{
			this.InternalRemoveAt(index);
		}
		object System.Collections.IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		/// <summary>
		/// Iterator that iterates over items in a collection regardless of a its type, 
		/// useful for debugging purposes.
		/// </summary>
		internal class Enumerator : IEnumerator<TItem>
		{
			ReportObjectCollection<TItem> _owner;
			int _index = -1;

			public Enumerator(ReportObjectCollection<TItem> owner)
			{
				_owner = owner;
			}
			TItem IEnumerator<TItem>.Current
			{
				get
				{
					// Before the first MoveNext, Current is default rather than an exception.
					return _index < 0 ? default(TItem) : _owner[_index];
				}
			}
			void IDisposable.Dispose()
			{
			}
			object IEnumerator.Current
			{
				get
				{
					return _index < 0 ? default(TItem) : _owner[_index];
				}
			}
			/// <summary>
			/// Reads the owner live on each step. Adding or removing items during enumeration is
			/// not detected and can skip items or run past the end.
			/// </summary>
			bool IEnumerator.MoveNext()
			{
				_index++;
				return _index < _owner.Count;
			}
			void IEnumerator.Reset()
			{
				_index = -1;
			}
		}
		#endregion non public
	}

	/// <summary>
	/// Base class for all report objects lists.
	/// </summary>
	/// <typeparam name="TItem"><see cref="ReportObject"/> derived class.</typeparam>
	public abstract class ReportObjectList<TItem> : ReportObjectCollection<TItem>
		where TItem : ReportObject
	{
		#region internal methods

		internal override bool InternalIsReadOnly()
		{
			return false;
		}
		/// <summary>
		/// Remove-then-insert: newIndex refers to the list after removal. Moving 0 to 2 in [A,B,C]
		/// gives [B,C,A].
		/// </summary>
		internal void MoveItem(int index, int newIndex)
		{
			TItem item = this._items[index];
			this._items.RemoveAt(index);
			this._items.Insert(newIndex, item);
		}

		/// <summary>
		/// Exposes the backing list itself; changes made through it raise no change notification.
		/// </summary>
		internal List<TItem> Items
		{
			get { return this._items; }
		}
		#endregion internal

		#region public properties

		public override int Count
		{
			get { return this._items.Count; }
		}
		/// <summary>
		/// Indexer.
		/// </summary>
		/// <param name="index">Zero-based index of the item to get.</param>
		/// <returns>Item under the specified index.</returns>
		public override TItem this[int index]
		{
			get { return this._items[index]; }
		}
		#endregion public properties

		#region protected stuff
		protected ReportObjectList() { }
		#endregion protected stuff

		#region private stuff
		private List<TItem> _items = new List<TItem>();
		#endregion private stuff
	}

	/// <summary>
	/// Base class that is used as a `strong` reference to report's objects.
	/// </summary>
	public abstract class StrongNamedReportObject : ReportObject
	{
		#region internal methods
		internal abstract INamedList Collection { get; }

		/// <summary>
		/// Rejects null or empty names and names already used by a different item in the owning
		/// list, ignoring case. Renaming an item to its own name is allowed because the match is
		/// the item itself.
		/// </summary>
		internal override void CheckName(string newName)
		{
			if (string.IsNullOrEmpty(newName))
			{
				throw new Exception(
					string.Format(C1.Win.Document.Strings.NameCantBeNullOrEmpty, GetType().Name));
			}

			INamedList col = Collection;
			// An item not yet in a collection passes the uniqueness check here; InternalAdd checks
			// again when it is added.
			if (col != null)
			{
				int index = col.IndexByName(newName);
				if (index >= 0 && col[index] != this)
				{
					throw new Exception(
						string.Format(C1.Win.Document.Strings.NameAlreadyExists,
						GetType().Name, newName));
				}
			}
		}
		#endregion internal methods

		#region protected methods
		protected StrongNamedReportObject() { }
		#endregion protected methods
	}

	/// <summary>
	/// Base class for named list is used for collections that may contain duplications and 
	/// other troubles. Therefore this class is reasonably userdefined. This collection 
	/// must have some unique identifier for each object with which it deals.
	/// </summary>
	/// <typeparam name="TItem">Param is any type derived from <see cref="StrongNamedReportObject"/>. </typeparam>
	public abstract class ReportObjectNamedList<TItem> : ReportObjectList<TItem>,
		INamedList where TItem : StrongNamedReportObject
	{
		#region internal methods

		/// <summary>
		/// Null items and duplicate names (case-insensitive) are rejected before the base add and
		/// notification. SerializeAdd bypasses this check during loading.
		/// </summary>
		internal override void InternalAdd(TItem item)
		{
			if (item == null)
			{
				throw new ArgumentException();
			}
			if (IndexByName(item.Name) >= 0)
			{
				throw new Exception(
					string.Format(C1.Win.Document.Strings.NameAlreadyExists,
					item.GetType().Name, item.Name));
			}
			base.InternalAdd(item);
		}
		#endregion internal methods

		#region protected methods
		protected ReportObjectNamedList() { }
		#endregion protected methods

		#region non public
		int INamedList.IndexByName(string name)
		{
			return IndexByName(name);
		}
		object INamedList.this[int index]
		{
			get
			{
				return this[index];
			}
		}
		#endregion non public
	}
}

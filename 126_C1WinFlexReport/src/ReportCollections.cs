using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.FlexReport.ScriptEngine;
using SmartAssembly.Attributes;

using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport
{
	///<summary>
	/// Base class for collections of <see cref="ReportObject"/>s.
	///</summary>
	public abstract class ReportObjectCollection<TItem> : 
		ICollection<TItem>, IList, IC1SerializableCollection
		where TItem : ReportObject
	{
		#region protected

		///<summary>
		///C1FlexReport owner;
		///Override in derived class and return _report field.
		///</summary>
		abstract public C1FlexReport Report { get; }

		///<summary>
		/// Gets the number of items in the collection.
		///</summary>
		abstract public int Count { get; }

		///<summary>
		/// Gets the item at the specified index.
		///</summary>
		///<param name="index">Index of the item.</param>
		///<returns>The item at the specified index.</returns>
		abstract public TItem this[int index] { get; }
		#endregion

		#region internals

		/// <summary>
		/// C1.Win.C1Document.Serialization.IC1SerializableCollection.
		/// The method is used during deserialization to create and add item to the collection.
		/// </summary>
		/// <param name="obj">The item to add to the collection.</param>
		internal virtual void SerializeAdd(object obj)
		{
			// Used while loading, so it calls AddInt directly and raises no report-definition
			// change for each item read.
			AddInt((TItem)obj);
		}

		/// <summary>
		/// Raises the report's definition-changed notification; does nothing while the collection
		/// has no owning report.
		/// </summary>
		internal void OnCollectionChanged()
		{
			C1FlexReport report = Report as C1FlexReport;
			if (report != null)
				report.OnReportDefinitionChanged();
		}
		/// <summary>
		/// Storage primitives: the ...Int methods change storage only and never notify. In this
		/// base they throw, so a derived class that does not override them is effectively
		/// read-only.
		/// </summary>
		internal virtual void AddInt(TItem item)
		{
			throw new InvalidOperationException();
		}
		internal abstract void ClearInt();
		internal virtual void MoveInt(int index, int newIndex)
		{
			throw new InvalidOperationException();
		}
		internal virtual void RemoveAtInt(int index)
		{
			throw new InvalidOperationException();
		}
		/// <summary>
		/// Public mutation paths go through these Internal... wrappers, so every add, clear or
		/// removal notifies the report exactly once, after storage has been changed.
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
		/// The base reports itself as read-only; list subclasses that really store items override
		/// this to return false.
		/// </summary>
		internal virtual bool InternalIsReadOnly()
		{
			return true;
		}
		/// <summary>
		/// Deep copy: each source item is cloned with CreateSame and AssignFrom. Because AddInt is
		/// used, no change notification is raised during the copy.
		/// </summary>
		internal virtual void AssignFrom(ReportObjectCollection<TItem> source)
		{
			ClearInt();
			foreach (TItem item in source)
			{
				TItem newItem = (TItem)item.CreateSame();
				newItem.AssignFrom(item, true);
				AddInt(newItem);
			}	
		}
		#endregion

		#region public
		///<summary>
		/// Returns a name that doesn't exist in the collection.
		///</summary>
		///<returns>Unique name.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetUniqueName()
		{
			// Candidates are the item type name plus 1, 2, 3 and so on. For example, if "Field1"
			// and "Field2" exist, this returns "Field3". Matching is case-insensitive, so "field1"
			// also counts as taken.
			string baseName = typeof(TItem).Name;
			int i = 1;
			while (IndexByName(baseName + i.ToString())>=0) i++;
			return baseName + i.ToString();
		}

		/// <summary>
		/// Copies the items of the collection to a compatible one-dimensional 
		/// System.Array, starting at a particular System.Array index.
		/// </summary>
		/// <param name="array">The destination one-dimensional System.Array.</param>
		/// <param name="index">The index in array at which copying begins.</param>
		public void CopyTo(TItem[] array, int index)
		{
			// The destination array must have room for Count items starting at index, otherwise
			// the array indexer throws.
			int count = Count;
			for (int i = 0; i < count; i++)
				array[index + i] = this[i];
		}

		///<summary>
		/// Determines whether the collection contains a specific item.
		///</summary>
		///<param name="item">The ReportObject to locate.</param>
		///<returns>True if the item is found; otherwise, false.</returns>
		public bool Contains(TItem item)
		{
			return IndexOf(item) >= 0;
		}

		///<summary>
		/// Determines whether the collection contains a specific item.
		///</summary>
		///<param name="name">The ReportObject's name to locate.</param>
		///<returns>True if the item is found; otherwise, false.</returns>
		public bool Contains(string name)
		{
			return IndexByName(name) >= 0;
		}

		///<summary>
		/// Gets the index of the first occurrence of item in the collection by name.
		///</summary>
		///<param name="name">The ReportObject's name to locate.</param>
		///<returns>The index of the first occurrence of item in the collection, if found; otherwise, -1.</returns>
		public int IndexByName(string name)
		{
			// The comparison ignores case, so "Total" and "TOTAL" are treated as the same name.
			// The first match wins.
			int count = Count;
			for (int i = 0; i < count; i++)
				if (string.Compare(this[i].Name, name, true)==0)
					return i;
			return -1;
		}

		///<summary>
		/// Finds a report object by its name.
		///</summary>
		///<param name="name">The name of the element to locate.</param>
		///<returns>The report object if found; otherwise, null.</returns>
		public TItem FindByName(string name)
		{
			int index = IndexByName(name);
			if (index >= 0)
				return this[index];
			return null;
		}

		///<summary>
		/// Returns the index of a report object.
		/// Overloads for string can be used to search by name.
		///</summary>
		///<param name="item">The ReportObject.</param>
		///<returns>The index of the element, if found; otherwise, -1.</returns>
		public int IndexOf(TItem item)
		{
			// Matches by reference identity only. A different object with the same name and values
			// is not found.
			int count = Count;
			for (int i = 0; i < count; i++)
				if (object.ReferenceEquals(this[i], item))
					return i;

			return -1;
		}

		///<summary>
		/// Moves item at specified index to the new index.
		///</summary>
		///<param name="index">Index.</param>
		///<param name="newIndex">New index.</param>
		public void Move(int index, int newIndex)
		{
			// Moving an item to its own position is a no-op and raises no notification, even when
			// the index is out of range.
			if (index == newIndex)
				return;
			
			if (index<0 || index>=Count)
				throw new ArgumentException("index");

			if (newIndex<0 || newIndex>=Count)
				throw new ArgumentException("newIndex");

			// The meaning of the move (swap or shift) depends on the subclass's MoveInt override.
			MoveInt(index, newIndex);
			OnCollectionChanged();
		}

		///<summary>
		/// Returns object from collection by name.
		/// An exception is raised in case object is not found.
		///</summary>
		///<param name="name">Required item's name.</param>
		///<returns></returns>
		public TItem this[string name]
		{
			get
			{
				// Unlike FindByName, a missing name throws instead of returning null.
				int index = IndexByName(name);
				if (index<0)
					throw new Exception(string.Format(Strings.ItemNotFound, name));
				return this[index];
			}
		}
		#endregion

		/// <summary>
		/// ICollection.
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		void ICollection.CopyTo(Array array, int index)
		{
			int count = Count;
			for (int i = 0; i < count; i++)
				array.SetValue(this[i], index +i);
		}
		int ICollection.Count { get { return Count; } }
		bool ICollection.IsSynchronized { get { return false; } }
		/// <summary>
		/// Returns null rather than a lock object, so callers cannot synchronize on it.
		/// </summary>
		object ICollection.SyncRoot { get { return null; } }

		/// <summary>
		/// IEnumerable.
		/// </summary>
		/// <returns></returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return new Enumerator(this);
		}

		/// <summary>
		/// This enumerator reads by index on every step and does not detect modification. Removing
		/// items during a loop can skip elements or end the loop early.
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
					// Current is null before the first MoveNext call.
					return (_index >= 0) ? _owner[_index] : null;
				}
			}
			void IDisposable.Dispose()
			{
			}
			object IEnumerator.Current
			{
				get
				{
					return (_index >= 0) ? _owner[_index] : null;
				}
			}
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


		/// <summary>
		/// IEnumerable&lt;ReportObject&gt;.
		/// </summary>
		/// <returns></returns>
		IEnumerator<TItem> IEnumerable<TItem>.GetEnumerator()
		{
			return new Enumerator(this);
		}
		void ICollection<TItem>.Add(TItem item)
		{
			InternalAdd(item);
		}
		void ICollection<TItem>.Clear()
		{
			InternalClear();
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
			get { return Count; }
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
			if (index>=0)
			{
				InternalRemoveAt(index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// IC1SerializableCollection.
		/// </summary>
		/// <param name="obj"></param>
		void IC1SerializableCollection.Add(object obj)
		{
			SerializeAdd(obj);
		}

		/// <summary>
		/// IList.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		int IList.Add(object value)
		{
			InternalAdd((TItem)value);
			// Assumes InternalAdd appends at the end, so the new item's index is Count - 1.
			return Count - 1;
		}
		void IList.Clear()
		{
			InternalClear();
		}
		bool IList.Contains(object value)
		{
			return Contains((TItem)value);
		}
		int IList.IndexOf(object value)
		{
			return IndexOf((TItem)value);
		}
		/// <summary>
		/// Inserting at a position is not supported; use Add and then Move.
		/// </summary>
		void IList.Insert(int index, object value)
		{
			throw new NotSupportedException();
		}
		bool IList.IsFixedSize
		{
			get { return InternalIsReadOnly(); }
		}
		bool IList.IsReadOnly
		{
			get { return InternalIsReadOnly(); }
		}
		void IList.Remove(object value)
		{
			int index = IndexOf((TItem)value);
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
			// Items cannot be replaced by index through IList; the setter always throws.
			set { throw new NotSupportedException(); }
		}
	}

	/// <summary>
	/// Base class for lists of <see cref="ReportObject"/>s.
	/// </summary>
	public abstract class ReportObjectList<TItem> : ReportObjectCollection<TItem>
		where TItem : ReportObject
	{
		List<TItem> _items = new List<TItem>();
		internal override bool InternalIsReadOnly()
		{
			return false;
		}

		/// <summary>
		/// After the removal, newIndex is applied to the shortened list. For [A,B,C,D] with a move
		/// from 0 to 2, the result is [B,C,A,D].
		/// </summary>
		internal void MoveItem(int index, int newIndex)
		{
			TItem item = _items[index];
			_items.RemoveAt(index);
			_items.Insert(newIndex, item);
		}

		/// <summary>
		/// Exposes the backing list itself. Changes made through it bypass the change notification.
		/// </summary>
		internal List<TItem> Items
		{
			get
			{
				return _items;
			}
		}
		public override int Count
		{
			get
			{
				return _items.Count;
			}
		}
		public override TItem this[int index]
		{
			get
			{
				return _items[index];
			}
		}
	}
	#region StrongNamedReportObject

	/// <summary>
	/// Base class for <see cref="ReportObject"/>s having name that must be unique within the collection.
	/// </summary>
	public abstract class StrongNamedReportObject : ReportObject
	{
		internal abstract INamedList Collection { get; }

		/// <summary>
		/// Names must be non-empty and unique within the owning collection, ignoring case. Renaming
		/// an item to its own current name is allowed because the match is the item itself.
		/// </summary>
		internal override void CheckName(string newName)
		{
			// cannot be null or empty
			if (string.IsNullOrEmpty(newName))
				throw new Exception(string.Format(C1.Win.C1Document.Strings.NameCantBeNullOrEmpty, GetType().Name));

			// check by name in the same collection
			INamedList collection = this.Collection;
			if (collection != null)
			{
				int index = collection.IndexByName(newName);
				if (index >= 0 && collection[index] != (object)this)
					throw new Exception(string.Format(C1.Win.C1Document.Strings.NameAlreadyExists, GetType().Name, newName));
			}
		}
	}
	#endregion

	#region ReportObjectNamedList
	/// <summary>
	/// Base class for lists of <see cref="ReportObject"/>s.
	/// </summary>
	public abstract class ReportObjectNamedList<TItem> : ReportObjectList<TItem>, INamedList
		where TItem : StrongNamedReportObject
	{
		/// <summary>
		/// Rejects null items and duplicate names before anything is stored, so a failed add leaves
		/// the collection and notifications untouched.
		/// </summary>
		internal override void InternalAdd(TItem item)
		{
			if (item == null)
				throw new ArgumentException();

			if (IndexByName(item.Name) >= 0)
				throw new Exception(string.Format(
					C1.Win.C1Document.Strings.NameAlreadyExists, item.GetType().Name, item.Name));

			base.InternalAdd(item);
		}

		int INamedList.IndexByName(string name)
		{
			return IndexByName(name);
		}
		object INamedList.this[int index]
		{
			get { return this[index]; }
		}
	}
	#endregion
}

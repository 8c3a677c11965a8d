/*
 * Exposes a view's row collection as an untyped bindable list whose items are the row values
 * rather than the rows. Reads, counts, clearing and removal pass straight to the view's row
 * collection, while Add, Insert and the indexer setter throw NotSupportedException. The
 * constructor adds the instance to the view's Listeners, and Dispose or the finalizer removes it
 * again. Item properties come from the view's wrapper, filtered through GetExposedProperties.
 */
using System;
using System.Collections;
using System.ComponentModel;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq.LiveViews
{
	internal class BaseBindableItemList<T> : IList, ITypedList, IDisposable
	{
		protected readonly ViewImpl<T> _view;
		protected readonly ViewRowCollection _rows;
		private bool _itemsAreEnhanced;

		private IList List
		{
			get { return _rows; }
		}

		#region lifetime ops

		public BaseBindableItemList(ViewImpl<T> view, bool itemsAreEnhanced)
		{
			_view = view;
			_rows = view.FrontEnd.RowCollection;
			_itemsAreEnhanced = itemsAreEnhanced;
			_view.Listeners.Add(this);
		}

		~BaseBindableItemList()
		{
			Dispose(disposing: false);
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(disposing: true);
		}

		protected void Dispose(bool disposing)
		{
			// Finalization is suppressed only on an explicit Dispose, so the finalizer does not
			// run the removal a second time; both paths still unregister the listener.
			if (disposing) GC.SuppressFinalize(this);
			_view.Listeners.Remove(this);
		}

		#endregion

		#region public interface

		#region IList implementation

		public int Add(object value)
		{
			throw new NotSupportedException();
		}

		public void Clear()
		{
			_rows.Clear();
		}

		public bool Contains(object value)
		{
			return IndexOf(value) >= 0;
		}

		public int IndexOf(object value)
		{
			// Linear scan that compares each row value with object.Equals and returns the first
			// match; Contains and Remove both rely on it, so each costs one pass over the rows.
			for (int i = 0; i < _rows.Count; i++)
			{
				if (object.Equals(this[i], value))
					return i;
			}
			return -1;
		}

		public void Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		public bool IsFixedSize
		{
			get { return List.IsFixedSize; }
		}

		public bool IsReadOnly
		{
			get { return List.IsReadOnly; }
		}

		public void Remove(object value)
		{
			int index = IndexOf(value);
			if (index >= 0)
				RemoveAt(index);
		}

		public void RemoveAt(int index)
		{
			_rows.RemoveAt(index);
		}

		public object this[int index]
		{
			get { return _rows[index].Value; }
			set { throw new NotSupportedException(); }
		}

		#endregion

		#region ICollection implementation

		public void CopyTo(Array array, int index)
		{
			// CheckCopyToArgs runs against Count before any value is written, then values are
			// copied one by one through the indexer.
			array.CheckCopyToArgs(index, Count);
			for (int i = 0; i < Count; i++)
				array.SetValue(this[i], index + i);
		}

		public int Count
		{
			get { return _rows.Count; }
		}

		public bool IsSynchronized
		{
			get { return List.IsSynchronized; }
		}

		public object SyncRoot
		{
			get { return List.SyncRoot; }
		}

		#endregion

		#region IEnumerable implementation

		public IEnumerator GetEnumerator()
		{
			foreach (ViewRow row in _rows)
				yield return row.ValueInternal;
		}

		#endregion

		#region ITypedList implementation

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return ((ITypedList)_view.Wrapper).GetItemProperties(listAccessors)
				.GetExposedProperties();
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			// The name is the item type's name plus "View", so an item type Order gives
			// "OrderView".
			return _view.ItemType.Name + "View";
		}

		#endregion

		#region public binding members

		public bool AllowNew
		{
			// New items are allowed only when the row collection allows them and the view also has
			// a CreateNewItem factory.
			get { return _rows.AllowNew && _view.CreateNewItem != null; }
		}

		public bool AllowEdit
		{
			get { return _rows.AllowEdit; }
		}

		public bool AllowRemove
		{
			get { return _rows.AllowRemove; }
		}

		#endregion
		#endregion

	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Input
{
	/// <summary>
	/// Wraps a list and caps how many items it may hold; every other member passes straight
	/// through, so changes made directly to the wrapped list bypass the cap.
	/// </summary>
	internal class LimitSelectedList : IList, INotifyCollectionChanged
	{
		private IList _items;
		private int _maxSize;

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// A negative maxSize, the default, leaves the list unbounded.
		/// </summary>
		internal LimitSelectedList(IList t, int maxSize = -1)
		{
			_items = t;
			_maxSize = maxSize;

			// Change events are forwarded only when the wrapped list raises them; otherwise
			// CollectionChanged on this wrapper never fires.
			if(_items is INotifyCollectionChanged)
			    (_items as INotifyCollectionChanged).CollectionChanged += OnCollectionChanged;
		}

		internal int MaxSize
		{
			get { return _maxSize; }
			// Changing the cap does not trim items already present; it affects only later adds and
			// inserts.
			set { _maxSize = value; }
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public bool IsReadOnly
		{
			get { return _items.IsReadOnly; }
		}

		public object this[int index]
		{
			get
			{
				return _items[index];
			}
			set
			{
				// Replacing by index leaves Count unchanged, so it is not checked against the cap.
				_items[index] = value;
			}
		}

		public int IndexOf(object item)
		{
			return _items.IndexOf(item);
		}

		// Summary:
		//     Inserts an item to the IList at the specified index.
		//
		// Parameters:
		//   index:
		//     The zero-based index at which value should be inserted.
		//
		//   value:
		//     The System.Object to insert into the System.Collections.IList.
		//
		// Exceptions:
		//   System.ArgumentOutOfRangeException:
		//     index is not a valid index in the System.Collections.IList.
		//
		//   System.NotSupportedException:
		//     The System.Collections.IList is read-only.-or- The System.Collections.IList
		//     has a fixed size.
        public void Insert(int index, object item)
		{
			// When the list is full the item is dropped silently, with no exception and no change
			// event.
			if (_maxSize < 0 || _items.Count < _maxSize)
			{
				_items.Insert(index, item);
			}
        }

		// Summary:
		//     Removes the System.Collections.IList item at the specified index.
		//
		// Parameters:
		//   index:
		//     The zero-based index of the item to remove.
		//
		// Exceptions:
		//   System.ArgumentOutOfRangeException:
		//     index is not a valid index in the System.Collections.IList.index is not a
		//     valid index in the System.Collections.IList.
		//
		//   System.NotSupportedException:
		//     The System.Collections.IList is read-only.-or- The System.Collections.IList
		//     has a fixed size.
		public void RemoveAt(int index)
		{
			_items.RemoveAt(index);
		}

		//
		// Summary:
		//     Removes all items from the System.Collections.IList.
		//
		// Exceptions:
		//   System.NotSupportedException:
		//     The System.Collections.IList is read-only.
		public void Clear()
		{
			_items.Clear();
        }

		//
		// Summary:
		//     Determines whether the System.Collections.IList contains a specific value.
		//
		// Parameters:
		//   value:
		//     The System.Object to locate in the System.Collections.IList.
		//
		// Returns:
		//     true if the System.Object is found in the System.Collections.IList; otherwise,
		//     false.
		public bool Contains(object item)
		{
			return _items.Contains(item);
        }

		// Summary:
		//     Copies the elements of the System.Array to the System.Collections.IList,
		//     starting at a particular System.Array index.
		//
		// Parameters:
		//   array:
		//     The one-dimensional System.Array that is the destination of the elements copied
		//     from System.Collections.IList. The System.Array must have zero-based indexing.
		//
		//   arrayIndex:
		//     The zero-based index in array at which copying begins.
		//
		// Exceptions:
		//   System.ArgumentException:
		//     arrayIndex is equal to or greater than the length of array. -or- The number
		//     of elements in the source System.Collections.IList is greater than the available
		//     space from arrayIndex to the end of the destination array.
		//
		//   System.ArgumentNullException:
		//     array is null.
		//
		//   System.ArgumentOutOfRangeException:
		//     arrayIndex is less than 0.
		//
		//   System.NotSupportedException:
		//     The System.Collections.IList is a multidimensional array.
		public void CopyTo(object[] array, int arrayIndex)
		{
			_items.CopyTo(array, arrayIndex);
		}

		// Summary:
		//     Removes the first occurrence of a specific object from the System.Collections.IList.
		//
		// Parameters:
		//   value:
		//     The System.Object to remove from the System.Collections.IList.
		//
		// Exceptions:
		//   System.NotSupportedException:
		//     The System.Collections.IList is read-only.-or- The System.Collections.IList
		//     has a fixed size.
		public void Remove(object item)
		{
			_items.Remove(item);
		}

		// Summary:
		//     Returns an enumerator that iterates through a collection.
		//
		// Returns:
		//     An System.Collections.IEnumerator object that can be used to iterate through
		//     the collection.
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
        }

		//
		// Summary:
		//     Gets a value indicating whether the System.Collections.IList has a fixed
		//     size.
		//
		// Returns:
		//     true if the System.Collections.IList has a fixed size; otherwise, false.
		public bool IsFixedSize
		{
			get
			{
				return _items.IsFixedSize;
			}
		}

		//
		// Summary:
		//     Gets an object that can be used to synchronize access to the System.Collections.IList.
		//
		// Returns:
		//     An object that can be used to synchronize access to the System.Collections.IList.
		public object SyncRoot
		{
			get { return _items.SyncRoot; }
		}

		//
		// Summary:
		//     Gets a value indicating whether access to the System.Collections.IList is
		//     synchronized (thread-safe).
		//
		// Returns:
		//     true if access to the System.Collections.IList is synchronized (thread-safe);
		//     otherwise, false.
		public bool IsSynchronized
		{
			get { return _items.IsSynchronized; }
		}

		// Summary:
		//     Adds an item to the System.Collections.IList.
		//
		// Parameters:
		//   value:
		//     The System.Object to add to the System.Collections.IList.
		//
		// Returns:
		//     The position into which the new element was inserted, or -1 to indicate that
		//     the item was not inserted into the collection,
		//
		// Exceptions:
		//   System.NotSupportedException:
		//     The System.Collections.IList is read-only.-or- The System.Collections.IList
		//     has a fixed size.
		int IList.Add(object value)
		{
			// Once Count reaches the cap, -1 is returned and nothing is added; no exception is
			// thrown, so callers must check the result. Example: a cap of 3 with 3 items present
			// returns -1.
			if (_maxSize > 0 && _items.Count >= _maxSize)
			{
				return -1;
			}
			
			return _items.Add(value);
		}

		// Summary:
		//     Copies the elements of the System.Collections.ICollection to an System.Array,
		//     starting at a particular System.Array index.
		//
		// Parameters:
		//   array:
		//     The one-dimensional System.Array that is the destination of the elements copied
		//     from System.Collections.ICollection. The System.Array must have zero-based
		//     indexing.
		//
		//   index:
		//     The zero-based index in array at which copying begins.
		//
		// Exceptions:
		//   System.ArgumentNullException:
		//     array is null.
		//
		//   System.ArgumentOutOfRangeException:
		//     index is less than zero.
		//
		//   System.ArgumentException:
		//     array is multidimensional.-or- index is equal to or greater than the length
		//     of array.-or- The number of elements in the source System.Collections.ICollection
		//     is greater than the available space from index to the end of the destination
		//     array.-or- The type of the source System.Collections.ICollection cannot be
		//     cast automatically to the type of the destination array.
		public void CopyTo(Array array, int index)
		{
			_items.CopyTo(array, index);
		}

		internal void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// The sender passed on is the wrapped list, not this wrapper.
			if (CollectionChanged != null)
				CollectionChanged(sender, e);
        }
	}
}

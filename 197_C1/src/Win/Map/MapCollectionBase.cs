using System;
using System.Collections.Generic;
using C1.FlexMap;

namespace C1.Win.Map
{
  // The collection that keeps up to date ICollection.Count and ICollection<T>.Count with IList<T>.Count.
  // Also implements INotify interface so the new item of the collection can automatically notify it's container if it has notify implemented.
  /// <summary>
  /// Provides the base implementation for collections in the <see cref="C1Map"/> control.
  /// </summary>
  /// <remarks>
  /// The collection that keeps up to date ICollection.Count and ICollection{T}.Count with IList{T}.Count. 
  /// Also implements INotify interface so the new item of the collection can automatically notify it's container if it has notify implemented.
  /// </remarks>
  public abstract class MapCollectionBase<T> : IList<T>, System.Collections.IList, System.Collections.ICollection, INotify, IEditingNotify where T : INotifier
  {
    /// <summary>
    /// While this is true, NotifyChanges is suppressed, so batch edits raise no per-item
    /// notifications.
    /// </summary>
    private bool OnEditing { get; set; }
    /// <summary>
    /// Every count and index view reads this single list, so all the interface Counts always agree.
    /// </summary>
    private readonly IList<T> _items = new List<T>();
    /// <summary>
    /// Returned from ICollection.SyncRoot; the collection itself never locks on it.
    /// </summary>
    private readonly object _syncRoot = new object();
    
    // Implement for corresponding child item type
    internal abstract T CreateNew();

    internal virtual void OnInsert(int index, T item)
    {
    }

    /// <summary>
    /// The item is linked only after it is in the list, so a notification it raises can see it in
    /// place.
    /// </summary>
    internal virtual void OnInsertComplete(int index, T item)
    {
      item.SetNotify(this);
    }

    /// <summary>
    /// The item is unlinked before it leaves the list, so it cannot notify this collection
    /// afterwards.
    /// </summary>
    internal virtual void OnRemove(int index, T item)
    {
      item.SetNotify(null);
    }

    internal virtual void OnRemoveComplete(int index, T item)
    {
    }

    /// <summary>
    /// Items are unlinked before the list is cleared; after Clear nothing would be left to
    /// enumerate.
    /// </summary>
    internal virtual void OnClear()
    {
      foreach (T item in this)
      {
        item.SetNotify(null);
      }
    }

    internal virtual void OnClearComplete()
    {
    }

    internal virtual bool InternalIsReadOnly()
    {
      return false;
    }

    #region internal methods
    /// <summary>
    /// Steps run in order: pre-hook, store, post-hook, then a single change notification.
    /// </summary>
    protected void InternalAdd(T item)
    {
      // The new index equals the old count, because the item goes at the end.
      int index = _items.Count;
      OnInsert(index, item);
      _items.Add(item);
      OnInsertComplete(index, item);
      NotifyChanges();
    }

    protected void InternalInsert(int index, T item)
    {
      OnInsert(index, item);
      _items.Insert(index, item);
      OnInsertComplete(index, item);
      NotifyChanges();
    }

    protected void InternalClear()
    {
      OnClear();
      _items.Clear();
      OnClearComplete();
      NotifyChanges();
    }

    protected void InternalRemoveAt(int index)
    {
      // The item is read before removal so the hooks still receive it; an invalid index throws
      // here, before any hook runs.
      T item = _items[index];
      OnRemove(index, item);
      _items.RemoveAt(index);
      OnRemoveComplete(index, item);
      NotifyChanges();
    }
    #endregion internal methods

    #region public methods
    /// <summary>
    /// Adds an item to the collection.
    /// </summary>
    /// <param name="item">The object to add.</param>
    public void Add(T item)
    {
      InternalAdd(item);
    }

    /// <summary>
    /// Creates a new item of the collection at the end of the collection.
    /// </summary>
    /// <returns>The new item.</returns>
    public T AddNew()
    {
      T item = CreateNew();
      Add(item);
      return item;
    }

    /// <summary>
    /// Inserts an item at the specified index.
    /// </summary>
    /// <param name="index">The index where insert the item.</param>
    /// <param name="item">The item to insert.</param>
    public void Insert(int index, T item)
    {
      InternalInsert(index, item);
    }

    /// <summary>
    /// Removes an item in the collection at the specified index.
    /// </summary>
    /// <param name="index">The index of the item to remove.</param>
    public void RemoveAt(int index)
    {
      InternalRemoveAt(index);
    }

    /// <summary>
    /// Removes the specified item in the collection.
    /// </summary>
    /// <param name="item">The item to remove</param>
    /// <returns>Value indicating whether it is removed. It is false if item is not contained in the collection.</returns>
    public bool Remove(T item)
    {
      // Only the first occurrence is removed when an item appears more than once.
      int index = IndexOf(item);
      if (index >= 0)
      {
        RemoveAt(index);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Remove all items in the collection.
    /// </summary>
    public void Clear()
    {
      InternalClear();
    }

    /// <summary>
    /// Copies the entire collection to a compatible one-dimensional Array, starting at the specified index of the target array.
    /// </summary>
    /// <param name="array">The target array.</param>
    /// <param name="index">The position to start copying items to the target array.</param>
    public void CopyTo(T[] array, int index)
    {
      int count = this.Count;
      for (int i = 0; i < count; i++)
      {
        // There are no bounds checks; an array too short throws partway, after some elements are
        // already written.
        array[index + i] = this[i];
      }
    }

    /// <summary>
    /// Determines whether an item is in the collection.
    /// </summary>
    /// <param name="item">The object to locate in the collection.</param>
    /// <returns>Value indicating whether the item is in the collection.</returns>
    public bool Contains(T item)
    {
      return _items.Contains(item);
    }

    /// <summary>
    /// Searches for the specified object and returns the zero-based index of the first occurrence in the collection.
    /// </summary>
    /// <param name="item">The object to be found.</param>
    /// <returns>The zero-based index of the first occurrence of item in the collection, if found; otherwise, –1.</returns>
    public int IndexOf(T item)
    {
      return _items.IndexOf(item);
    }
    #endregion public methods

    #region properties, indexer
    /// <summary>
    /// Get or set item at the specified index.
    /// </summary>
    public T this[int index]
    {
      get { return _items[index]; }
      set
      {
        // Replacing an item is a remove then an insert, so the old item is unlinked, the new one
        // is linked, and two notifications are raised.
        InternalRemoveAt(index);
        InternalInsert(index, value);
      }
    }

    /// <summary>
    /// Gets the number of items in the collection.
    /// </summary>
    public int Count
    {
      get { return _items.Count; }
    }
    #endregion properties, indexers
 
    #region IList<T>
    T IList<T>.this[int index]
    {
      get { return this[index]; }
      set { this[index] = value; }
    }

    int IList<T>.IndexOf(T item)
    {
      return this.IndexOf(item);
    }

    void IList<T>.Insert(int index, T item)
    {
      this.Insert(index, item);
    }

    void IList<T>.RemoveAt(int index)
    {
      this.RemoveAt(index);
    }
    #endregion IList<T>

    #region ICollection<T>
    int ICollection<T>.Count
    {
      get { return this.Count; }
    }

    bool ICollection<T>.IsReadOnly
    {
      get { return this.InternalIsReadOnly(); }
    }

    void ICollection<T>.Add(T item)
    {
      this.InternalAdd(item);
    }

    void ICollection<T>.Clear()
    {
      this.InternalClear();
    }

    bool ICollection<T>.Contains(T item)
    {
      return this.Contains(item);
    }

    void ICollection<T>.CopyTo(T[] array, int arrayIndex)
    {
      this.CopyTo(array, arrayIndex);
    }

    bool ICollection<T>.Remove(T item)
    {
      return this.Remove(item);
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
      return _items.GetEnumerator();
    }
    #endregion

    #region IEnumerable
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }
    #endregion

    #region IList
    bool System.Collections.IList.IsFixedSize
    {
      get { return this.InternalIsReadOnly(); }
    }

    bool System.Collections.IList.IsReadOnly
    {
      get { return this.InternalIsReadOnly(); }
    }

    object System.Collections.IList.this[int index]
    {
      get
      {
        return this[index];
      }
      set
      {
        this[index] = (T)value;
      }
    }

    int System.Collections.IList.Add(object value)
    {
      this.InternalAdd((T)value);
      // Returns the new item's index, which is the last position because InternalAdd always
      // appends.
      return this.Count - 1;
    }

    void System.Collections.IList.Clear()
    {
      this.InternalClear();
    }

    bool System.Collections.IList.Contains(object value)
    {
      // The cast throws InvalidCastException for a value of the wrong type instead of returning
      // false.
      return this.Contains((T)value);
    }

    int System.Collections.IList.IndexOf(object value)
    {
      return IndexOf((T)value);
    }

    void System.Collections.IList.Insert(int index, object value)
    {
      this.InternalInsert(index, (T)value);
    }

    void System.Collections.IList.Remove(object value)
    {
      int index = this.IndexOf((T)value);
      if (index >= 0)
        this.InternalRemoveAt(index);
    }

    void System.Collections.IList.RemoveAt(int index)
    {
      this.InternalRemoveAt(index);
    }
    #endregion IList

    #region ICollection
    int System.Collections.ICollection.Count
    {
      get { return this.Count; }
    }

    bool System.Collections.ICollection.IsSynchronized
    {
      get { return false; }
    }

    object System.Collections.ICollection.SyncRoot
    {
      get { return _syncRoot; }
    }

    void System.Collections.ICollection.CopyTo(Array array, int index)
    {
      int count = this.Count;
      for (int i = 0; i < count; i++)
      {
        // SetValue throws if the array's element type cannot hold T.
        array.SetValue(this[i], index + i);
      }
    }
    #endregion ICollection

    void INotify.NotifyChanges()
    {
      NotifyChanges();
    }

    internal void SetNotify(INotify notify)
    {
      _notify = notify;
    }

    private INotify _notify;

    /// <summary>
    /// Notification the container of the collection that this collection has been changed.
    /// </summary>
    protected void NotifyChanges()
    {
      // Notifications are dropped, not queued, while editing; the container must refresh after
      // editing ends.
      if (OnEditing)
        return;
      // With no container set, a change is silently ignored.
      if (_notify != null)
        _notify.NotifyChanges();
    }

    #region IEditingNotify
    bool IEditingNotify.OnEditing
    {
      get
      {
        return this.OnEditing;
      }
      set
      {
        this.OnEditing = value;
      }
    }
    #endregion
  }
}

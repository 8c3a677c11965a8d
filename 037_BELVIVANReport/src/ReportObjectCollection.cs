/*
 * Base collections for report objects. ReportObjectCollection builds index and name lookup,
 * enumeration, and the ICollection and IList interfaces on top of an abstract Count and indexer.
 * Public mutations go through Internal* methods, which call an *Int primitive and then raise
 * OnReportDefinitionChanged on the owning report. The base primitives throw unless a subclass
 * overrides them. ReportObjectList adds List storage and reports itself writable, and
 * ReportObjectNamedList refuses duplicate names on add. StrongNamedReportObject checks that its
 * names are non-empty and unique within its collection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
  /// <summary>
  /// Base class for a collection of <see cref="ReportObject"/>.
  ///</summary>
  public abstract class ReportObjectCollection<TItem> :
    ICollection<TItem>, ICollection, IList, IC1SerializableCollection
    where TItem : ReportObject
  {
    #region internal SerializeAdd method

    /// <summary>
    /// Used during loading; it calls AddInt without OnCollectionChanged, so reading items in does
    /// not mark the report as changed.
    /// </summary>
    internal virtual void SerializeAdd(object obj)
    {
      AddInt((TItem)obj);
    }

    #endregion

    #region internal accessors

    /// <summary>
    /// Does nothing when the collection has no owning report.
    /// </summary>
    internal void OnCollectionChanged()
    {
      FlexReport rpt = Report;
      if (rpt != null)
        rpt.OnReportDefinitionChanged();
    }

    #endregion

    #region internal intermidiates

    /// <summary>
    /// Every concrete subclass must implement ClearInt; the other primitives throw
    /// InvalidOperationException by default.
    /// </summary>
    internal abstract void ClearInt();

    internal virtual void AddInt(TItem item)
    {
      throw new InvalidOperationException();
    }

    #endregion

    #region internal internals

    internal virtual void MoveInt(int index, int newIndex)
    {
      throw new InvalidOperationException();
    }

    internal virtual void RemoveAtInt(int index)
    {
      throw new InvalidOperationException();
    }

    /// <summary>
    /// The primitive runs first. If it throws, the notification is skipped, so a failed mutation
    /// never marks the report as changed.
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
    /// Feeds ICollection&lt;TItem&gt;.IsReadOnly, IList.IsReadOnly and IList.IsFixedSize.
    /// </summary>
    internal virtual bool InternalIsReadOnly()
    {
      return true;
    }

    #endregion

    internal virtual void AssignFrom(ReportObjectCollection<TItem> source)
    {
      // Makes a deep copy: it clears, then clones each source item with CreateSame plus
      // AssignFrom(i, true). It uses only primitives, so no change notification is raised.
      ClearInt();
      foreach (TItem i in source) // list of ReportObjects
      {
        TItem item = (TItem)i.CreateSame();
        item.AssignFrom(i, true);
        AddInt(item);
      }
    }

    #region abstract members

    /// <summary>
    /// Gets an item at the specified index.
    /// </summary>
    public abstract TItem this[int index]
    {
      get;
    }

    /// <summary>
    /// Gets the number of items in the collection.
    /// </summary>
    public abstract int Count
    {
      get;
    }

    /// <summary>
    /// Gets the report that owns this collection.
    /// </summary>
    public abstract FlexReport Report
    {
      get;
    }

    #endregion

    #region ICollection<ReportObject> and IList<ReportObject> members

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetUniqueName()
    {
      // Probes TypeName1, TypeName2 and so on without regard to case. For example, with Field1 and
      // Field2 taken, j reaches 3 and "Field3" is returned.
      string typeName = typeof(TItem).Name;
      int j = 1;
      while (IndexByName(typeName+j.ToString()) >= 0)
        j++;
      return typeName+j.ToString();
    }

    /// <summary>
    /// Does no bounds checking, so the array must have room for Count items starting at index.
    /// </summary>
    public void CopyTo(TItem[] array, int index)
    {
      int n = Count;
      for (int i = 0; i < n; i++)
        array[index + i] = this[i];
    }

    public bool Contains(TItem item)
    {
      return IndexOf(item) >= 0;
    }

    public bool Contains(string name)
    {
      return IndexByName(name) >= 0;
    }

    public int IndexByName(string name)
    {
      int n = Count;
      for (int i = 0; i < n; i++)
      {
        // A culture-sensitive comparison that ignores case: "Total" matches "TOTAL". The first
        // match wins.
        if (String.Compare(this[i].Name, name, true) == 0)
          return i;
      }
      return -1;
    }

    public TItem FindByName(string name)
    {
      int pos = IndexByName(name);
      if (pos >= 0)
        return this[pos];
      return null;
    }

    public int IndexOf(TItem item)
    {
      int n = Count;
      for (int i = 0; i < n; i++)
        if (((object)this[i])==((object)item))
          return i;
      return -1;
    }

    /// <summary>
    /// Moves the element of the collection from index to newIndex
    /// throws ArgumentException if indexes are out of bounds
    /// </summary>
    public void Move(int index, int newIndex)
    {
      // The early return comes before the range checks, so Move(5, 5) on an empty collection does
      // not throw.
      if (index == newIndex)
        return;
      if (index < 0 || index >= Count)
        throw new ArgumentException("index");
      if (newIndex < 0 || newIndex >= Count)
        throw new ArgumentException("newIndex");
      MoveInt(index, newIndex);
      OnCollectionChanged();
    }

    /// <summary>
    ///  Gets an item with the specified name 
    /// </summary>
    public TItem this[String name]
    {
      get
      {
        int index = IndexByName(name);
        // Unlike FindByName, which returns null, a missing name throws here.
        if (index < 0)
          throw new Exception(String.Format(Strings.ItemNotFound, name));
        return this[index];
      }
    }

    #endregion

    #region ICollection members

    void ICollection.CopyTo(Array array, int index)
    {
      int n = Count;
      for (int i = 0; i < n; i++)
        array.SetValue(this[i], index + i);
    }

    int ICollection.Count
    {
      get { return Count; }
    }

    bool ICollection.IsSynchronized
    {
      get { return false; }
    }

    object ICollection.SyncRoot
    {
      // Returns null to match IsSynchronized being false.
      get { return null; }
    }

    /// <summary>
    /// Reads the owner by position on every access with no version check, so items added or removed
    /// during enumeration shift what is visited. Current is null before the first MoveNext.
    /// </summary>
    internal class Enumerator : IEnumerator<TItem>
    {
      private ReportObjectCollection<TItem> _owner;
      private int _index = -1;
      public Enumerator(ReportObjectCollection<TItem> owner)
      {
        _owner = owner;
      }

      TItem IEnumerator<TItem>.Current
      {
        get { return (_index >= 0) ? _owner[_index] : null; }
      }
      void IDisposable.Dispose() { }

      object IEnumerator.Current
      {
        get { return (_index >= 0) ? (object)_owner[_index] : null; }
      }

      bool IEnumerator.MoveNext()
      {
        _index++;
        return _index < _owner.Count;
      }

      void IEnumerator.Reset() { _index = -1; }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return new Enumerator(this);
    }

    #endregion

    #region IEnumerable<Item> Members

    IEnumerator<TItem> IEnumerable<TItem>.GetEnumerator()
    {
      return new Enumerator(this);
    }

    #endregion

    #region ICollection<TItem> Members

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
      get { return InternalIsReadOnly(); }
    }

    /// <summary>
    /// Removes by reference identity and returns false when the item is absent.
    /// </summary>
    bool ICollection<TItem>.Remove(TItem item)
    {
      int j = IndexOf(item);
      if (j >= 0)
      {
        InternalRemoveAt(j);
        return true;
      }
      else
        return false;
    }

    #endregion

    void IC1SerializableCollection.Add(object obj)
    {
      SerializeAdd(obj);
    }

    int IList.Add(object value)
    {
      InternalAdd((TItem)value);
      // Returns the last index as the new position, which is correct only when the add appends.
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

    void IList.Insert(int index, object value)
    {
      // Insert and the indexer setter always throw, even on writable collections.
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
      int j = IndexOf((TItem)value);
      if (j >= 0)
        InternalRemoveAt(j);
    }

    void IList.RemoveAt(int index)
    {
      InternalRemoveAt(index);
    }

    object IList.this[int index]
    {
      get { return this[index]; }
      set { throw new NotSupportedException(); }
    }
  }

  /// <summary>
  /// Base class for a collection of <see cref="ReportObject"/> that 
  /// are contained in <see cref="List"/>a field of type <see cref="List{Item}"/>.
  ///</summary>
  public abstract class ReportObjectList<TItem> :
    ReportObjectCollection<TItem>
    where TItem : ReportObject
  {
    internal override bool InternalIsReadOnly()
    {
      return false;
    }

    /// <summary>
    /// newIndex applies to the shortened list. For example, [A, B, C] with MoveItem(0, 2) removes A
    /// to give [B, C], then inserts it to give [B, C, A].
    /// </summary>
    internal void MoveItem(int index, int newIndex)
    {
      TItem val = _items[index];
      _items.RemoveAt(index);
      _items.Insert(newIndex, val);
    }

    internal System.Collections.Generic.List<TItem> Items
    {
      get { return _items; }
    }

    /// <summary>
    /// Exposed through Items without copying, so internal code can change it directly and bypass
    /// change notification.
    /// </summary>
    private System.Collections.Generic.List<TItem> _items = new System.Collections.Generic.List<TItem>();

    public override int Count
    {
      get { return _items.Count; }
    }

    public override TItem this[int index]
    {
      get { return _items[index]; }
    }
  }

  /// <summary>
  /// Base class for <see cref="ReportObject"/> that has Name property.
  ///</summary>
  public abstract class StrongNamedReportObject : ReportObject
  {
    #region internal accessors

    internal abstract INamedList Collection
    {
      get;
    }
    #endregion

    /// <summary>
    /// Throws on a null or empty name. The duplicate check skips this object itself, so renaming an
    /// item to its own name in different case passes.
    /// </summary>
    internal override void CheckName(string newName)
    {
      if (String.IsNullOrEmpty(newName))
        throw new Exception(String.Format(BELVIVAN.Document.Strings.NameCantBeNullOrEmpty, this.GetType().Name));
      // A null collection means the object is not in a list yet, so only the emptiness rule
      // applies.
      INamedList collection = Collection;
      if (collection != null)
      {
        int pos = collection.IndexByName(newName);
        if (pos >= 0 && (!Object.ReferenceEquals(collection[pos], this)))
          throw new Exception(String.Format(BELVIVAN.Document.Strings.NameAlreadyExists, this.GetType().Name, newName));
      }
    }
  }

  /// <summary>
  /// Base class for a collection of <see cref="ReportObject"/> that has 
  /// Name property.
  ///</summary>
  public abstract class ReportObjectNamedList<TItem> :
    ReportObjectList<TItem>, INamedList
    where TItem : StrongNamedReportObject
  {
    /// <summary>
    /// Rejects null, and rejects a name already present under the case-insensitive lookup.
    /// base.InternalAdd still needs AddInt to be overridden.
    /// </summary>
    internal override void InternalAdd(TItem item)
    {
      if (item == null)
        throw new ArgumentException();
      int pos = IndexByName(item.Name);
      if (pos >= 0)
        throw new Exception(String.Format(BELVIVAN.Document.Strings.NameAlreadyExists, item.GetType().Name, item.Name));
      base.InternalAdd(item);
    }

    #region INamedList Members

    /// <summary>
    /// Exposes the case-insensitive IndexByName to INamedList users such as
    /// StrongNamedReportObject.CheckName.
    /// </summary>
    int INamedList.IndexByName(string name)
    {
      return this.IndexByName(name);
    }

    object INamedList.this[int index]
    {
      get { return this[index]; }
    }
    #endregion
  }
}

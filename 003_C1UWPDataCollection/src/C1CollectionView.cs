using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using C1.DataCollection;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml.Data;

namespace C1.UWP.DataCollection;

/// <summary>
/// C1CollectionView is a proxy class to provide a valid ICollectionView instance.
/// </summary>
public class C1CollectionView : ICollectionView, IObservableVector<object>
{
#nullable enable
    /// <summary>
    /// Translates a .NET collection change into the Windows Runtime per-item vector notifications,
    /// calling vectorChanged once for each index affected.
    /// </summary>
    internal static void ConvertCollectionChanged(
        NotifyCollectionChangedEventArgs e, 
        Action<VectorChangedEventArgs> vectorChanged)
    {
        System.Collections.Specialized.NotifyCollectionChangedAction action = e.Action;

        // UWP DataGrid (maybe default implementation of ICollectionView rather than UWP DataGrid) 对于一些删除操作无法正确响应，这里进行了转换。
        // UWP's DataGrid (or maybe default implementation of ICollectionView rather than UWP DataGrid) can not response correctly for some remove operations. Convert is here.
        switch (action)
        {
            case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                {
                    // Each added item gets its own ItemInserted at ascending indices, so item 0 of
                    // a three-item add at index 5 is reported at 5, then 6, then 7.
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        vectorChanged(new VectorChangedEventArgs(CollectionChange.ItemInserted, (uint)(e.NewStartingIndex + i)));
                    }
                    break;
                }
            case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                {
                    // A move is sent as a removal at the old index followed by an insertion at the
                    // new one; that order matters because the insert index is read against the
                    // list after the removal.
                    vectorChanged(new VectorChangedEventArgs(CollectionChange.ItemRemoved, (uint)e.OldStartingIndex));
                    vectorChanged(new VectorChangedEventArgs(CollectionChange.ItemInserted, (uint)e.NewStartingIndex));
                    break;
                }
            case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                {
                    // Removals are reported from the highest index down, so each reported index is
                    // still valid when the listener applies it; removing three items at index 4
                    // reports 6, then 5, then 4.
                    for (int i = e.OldItems.Count - 1; i >= 0; i--)
                    {
                        vectorChanged(new VectorChangedEventArgs(CollectionChange.ItemRemoved, (uint)(e.OldStartingIndex + i)));
                    }
                    break;
                }
            case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                {
                    // Only one ItemChanged is raised, at NewStartingIndex, however many items the
                    // replace covers.
                    vectorChanged(new VectorChangedEventArgs(CollectionChange.ItemChanged, (uint)e.NewStartingIndex));
                    break;
                }
            case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                {
                    vectorChanged(new VectorChangedEventArgs(CollectionChange.Reset));
                    break;
                }
            // No notification is raised for any other action.
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Subscribes to the collection's change events. The cast throws if the collection does not
    /// implement INotifyCollectionChanged, and the subscription is never removed, so the collection
    /// keeps this view alive.
    /// </summary>
    public C1CollectionView(IDataCollection<object> dataCollection)
    {
        DataCollection = dataCollection;

        ((INotifyCollectionChanged)DataCollection).CollectionChanged += OnCollectionChanged;
    }

    /// <summary>
    /// Gets the position of the current item.
    /// </summary>
    public int CurrentPosition { get; private set; } = -1;

    /// <summary>
    /// Gets or sets data collection of this view.
    /// </summary>
    public IDataCollection<object> DataCollection { get; private set; }

    /// <summary>
    /// Whether this view is readonly.
    /// </summary>
    /// <remarks>
    /// This instance is readonly by default.
    /// </remarks>
    public bool IsReadOnly
    {
        get
        {
            // Always true, even though Add, Insert and RemoveAt forward to the data collection.
            return true;
        }
    }

    /// <summary>
    /// Gets the number of items in this view.
    /// </summary>
    public int Count
    {
        get
        {
            return (DataCollection as IReadOnlyCollection<object>).Count;
        }
    }

    /// <summary>
    /// Gets the item at index.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    object IList<object>.this[int index]
    {
        get
        {
            return (DataCollection as IReadOnlyList<object>)[index];
        }
        set
        {
            throw new System.NotImplementedException();
        }
    }

    /// <summary>
    /// Gets the index of sepecified item in this view.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public int IndexOf(object item)
    {
        return (DataCollection as IReadOnlyList<object>).IndexOf(item);
    }

    /// <summary>
    /// Gets a enumerator to iterate over the items.
    /// </summary>
    /// <returns></returns>
    public IEnumerator<object> GetEnumerator()
    {
        return (DataCollection as IEnumerable<object>).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return (DataCollection as IEnumerable<object>).GetEnumerator();
    }

    /// <summary>
    /// Gets a collection of CollectionViewGroup instances if grouping is supported.
    /// </summary>
    public IObservableVector<object> CollectionGroups
    {
        get
        {
            // A new wrapper is built on every read and subscribes to the source, so every read
            // adds another handler. Null is returned when grouping is unavailable or there are no
            // group descriptions.
            if (DataCollection.CanGroup() && DataCollection.GetGroupDescriptions().Count > 0)
            {
                return new CollectionGroupsVector(DataCollection);
            }
            return null;
        }
    }

    /// <summary>
    /// Whether the CurrentItem is after last or not.
    /// </summary>
    public bool IsCurrentAfterLast
    {
        get
        {
            throw new System.NotImplementedException();
        }
    }

    /// <summary>
    /// Whether the CurrentItem is after first or not.
    /// </summary>
    public bool IsCurrentBeforeFirst
    {
        get
        {
            throw new System.NotImplementedException();
        }
    }

    /// <summary>
    /// Moves the current item to the specified item.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool MoveCurrentTo(object item)
    {
        // Returns false without raising any events when the item is not in the collection.
        int index = (DataCollection as IReadOnlyList<object>).IndexOf(item);
        if (index < 0) return false;

        return MoveCurrentToPosition(index);
    }

    /// <summary>
    /// Moves the current item to the item at the specified index.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool MoveCurrentToPosition(int index)
    {
        // -1 is accepted and means no current item. Anything below -1, or at or beyond Count,
        // returns false without moving. This means MoveCurrentToNext at the last item and
        // MoveCurrentToPrevious below -1 return false.
        if (index < -1 || index >= (DataCollection as IReadOnlyCollection<object>).Count)
            return false;

        // The changing event is raised as cancelable; if a handler sets Cancel, the position is
        // left unchanged and the method returns false.
        CurrentChangingEventArgs args = new CurrentChangingEventArgs(true);
        OnCurrentChanging(args);
        if (!args.Cancel)
        {
            CurrentPosition = index;
            OnCurrentChanged(new EventArgs());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves the current item to the first item.
    /// </summary>
    /// <returns></returns>
    public bool MoveCurrentToFirst()
    {
        return MoveCurrentToPosition(0);
    }

    /// <summary>
    /// Moves the current item to the last item.
    /// </summary>
    /// <returns></returns>
    public bool MoveCurrentToLast()
    {
        // On an empty collection this passes -1 and clears the current item.
        return MoveCurrentToPosition(Count - 1);
    }

    /// <summary>
    /// Moves the current item the next item.
    /// </summary>
    /// <returns></returns>
    public bool MoveCurrentToNext()
    {
        return MoveCurrentToPosition(CurrentPosition + 1);
    }

    /// <summary>
    /// Moves the current item to the previous item.
    /// </summary>
    /// <returns></returns>
    public bool MoveCurrentToPrevious()
    {
        return MoveCurrentToPosition(CurrentPosition - 1);
    }

    /// <summary>
    /// Gets the current item.
    /// </summary>
    public object CurrentItem
    {
        get
        {
            // A negative position means no current item, so null is returned without indexing.
            if (CurrentPosition < 0) return null;

            return (DataCollection as IReadOnlyList<object>)[CurrentPosition];
        }
    }

    /// <summary>
    /// Raised when the current item changes.
    /// </summary>
    public event EventHandler<object> CurrentChanged;

    /// <summary>
    /// Raised when the current item is changing.
    /// </summary>
    public event CurrentChangingEventHandler CurrentChanging;

    /// <summary>
    /// Raises the CurrentChanged event.
    /// </summary>
    /// <param name="e">Event data for the event.</param>
    protected void OnCurrentChanged(EventArgs e)
    {
        // The handler receives CurrentItem instead of e, so the EventArgs passed in is never
        // forwarded.
        CurrentChanged?.Invoke(this, CurrentItem);
    }

    /// <summary>
    /// Raises the CurrentChanging event.
    /// </summary>
    /// <param name="e">Event data for the event.</param>
    protected void OnCurrentChanging(CurrentChangingEventArgs e)
    {
        CurrentChanging?.Invoke(this, e);
    }

    /// <summary>
    /// Adds an item to this collection.
    /// </summary>
    /// <param name="item"></param>
    public void Add(object item)
    {
        // Blocks the calling thread until the asynchronous add finishes, so called on the UI
        // thread it waits for the data collection's work to complete.
        DataCollection.AddAsync(item).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Removes all items from this collection.
    /// </summary>
    public void Clear()
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Determines whether this collection contains the specified item.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool Contains(object item)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Copies the elements of this collection to an array with an specified index.
    /// </summary>
    /// <param name="array"></param>
    /// <param name="arrayIndex"></param>
    public void CopyTo(object[] array, int arrayIndex)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Inserts an item to this collection at an specified index.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    public void Insert(int index, object item)
    {
        // Blocks until the asynchronous insert completes.
        DataCollection.InsertAsync(index, item).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Removes the first occurrence of a specified item from this collection.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool Remove(object item)
    {
        int index = (DataCollection as IReadOnlyList<object>).IndexOf(item);
        if (index < 0) return false;

        RemoveAt(index);
        return true;
    }

    /// <summary>
    /// Removes the item at the specified index.
    /// </summary>
    /// <param name="index"></param>
    public void RemoveAt(int index)
    {
        // Blocks until the asynchronous removal completes. The resulting change notification
        // updates CurrentPosition through OnCollectionChanged.
        DataCollection.RemoveAsync(index).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Whether the underlying collection supports incremental loading.
    /// </summary>
    public bool HasMoreItems
    {
        get
        {
            return DataCollection.CanLoadMoreItems();
        }
    }

    /// <summary>
    /// Load more items asynchronously.
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public IAsyncOperation<LoadMoreItemsResult> LoadMoreItemsAsync(uint count)
    {
        // Wraps the task so Windows Runtime incremental loading controls can await it.
        return this.LoadMoreItems(count).AsAsyncOperation();
    }

    private async Task<LoadMoreItemsResult> LoadMoreItems(uint count)
    {
        // The number of items loaded is measured as the change in Count across the load; for
        // example, 20 before and 50 after reports 30. If the count shrinks in the meantime, the
        // unsigned cast wraps around.
        int oldCount = (DataCollection as IReadOnlyCollection<object>).Count;
        await DataCollection.LoadMoreItemsAsync((int)count);
        int newCount = (DataCollection as IReadOnlyCollection<object>).Count;
        return new LoadMoreItemsResult { Count = (uint)(newCount - oldCount) };
    }

    /// <summary>
    /// Raised when the vector changed.
    /// </summary>
    public event VectorChangedEventHandler<object> VectorChanged;
    /// <summary>
    /// Raised when the vector changed.
    /// </summary>
    /// <param name="args"></param>
    protected virtual void OnVectorChanged(IVectorChangedEventArgs args)
    {
        VectorChanged?.Invoke(this, args);
    }

    /// <summary>
    /// Updates the current position first, then forwards the change to vector listeners, so
    /// current-item handlers run before VectorChanged.
    /// </summary>
    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                {
                    // An insertion at or before the current position shifts the current item down
                    // by the number of added items; an insertion at 2 of 3 items with the current
                    // position at 5 gives 8.
                    if (e.NewStartingIndex <= CurrentPosition)
                    {
                        CurrentPosition += e.NewItems.Count;
                        OnCurrentChanged(new EventArgs());
                    }
                    break;
                }
            case NotifyCollectionChangedAction.Remove:
                {
                    // A removal starting at or before the current position moves it back by the
                    // number of removed items at or before it. If the current item itself is
                    // removed, the position moves to the item just before the removed range.
                    if (e.OldStartingIndex <= CurrentPosition)
                    {
                        CurrentPosition -= Math.Min(e.OldItems.Count, CurrentPosition - e.OldStartingIndex + 1);
                        OnCurrentChanged(new EventArgs());
                    }
                    break;
                }
            case NotifyCollectionChangedAction.Reset:
                {
                    // After a reset the position is clamped into the new range; an empty
                    // collection gives -1.
                    CurrentPosition = Math.Min(Count - 1, CurrentPosition);
                    OnCurrentChanged(new EventArgs());
                    break;
                }
        }

        ConvertCollectionChanged(e, OnVectorChanged);
    }
}

/// <summary>
/// Exposes the top-level group entries of a data collection as a Windows Runtime vector of
/// CollectionViewGroup items, forwarding the source's changes as vector notifications.
/// </summary>
internal class CollectionGroupsVector : IObservableVector<object>
{
    IDataCollection<object> Source { get; set; } = null;

    public CollectionGroupsVector(IDataCollection<object> source)
    {
        Source = source;

        ((INotifyCollectionChanged)Source).CollectionChanged += OnSourceChanged;
    }

    private void OnVectorChanged(VectorChangedEventArgs args)
    {
        VectorChanged?.Invoke(this, args);
    }

    private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        C1CollectionView.ConvertCollectionChanged(e, OnVectorChanged);
    }

    public object this[int index]
    {
        get
        {
            // A new group wrapper is created on every access, so two reads of the same index give
            // different objects. An entry that is not a group yields a null argument here.
            return new CollectionViewGroup((Source as IReadOnlyList<object>)[index] as IDataCollectionGroup<object, object>);
        }
        set
        {
            throw new NotImplementedException();
        }
    }

    public int Count
    {
        get
        {
            return (Source as IReadOnlyCollection<object>).Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return true;
        }
    }

    public event VectorChangedEventHandler<object> VectorChanged;

    public void Add(object item)
    {
        throw new NotImplementedException();
    }

    public void Clear()
    {
        throw new NotImplementedException();
    }

    public bool Contains(object item)
    {
        throw new NotImplementedException();
    }

    public void CopyTo(object[] array, int arrayIndex)
    {
        throw new NotImplementedException();
    }

    public IEnumerator<object> GetEnumerator()
    {
        throw new NotImplementedException();
    }

    public int IndexOf(object item)
    {
        throw new NotImplementedException();
    }

    public void Insert(int index, object item)
    {
        throw new NotImplementedException();
    }

    public bool Remove(object item)
    {
        throw new NotImplementedException();
    }

    public void RemoveAt(int index)
    {
        throw new NotImplementedException();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        // Only the non-generic enumerator works; it returns the raw source entries, not
        // CollectionViewGroup wrappers.
        return (Source as IEnumerable<object>).GetEnumerator();
    }
}

/// <summary>
/// Snapshots the group key and wraps the group's items when it is constructed.
/// </summary>
internal class CollectionViewGroup : ICollectionViewGroup
{
    public CollectionViewGroup(IDataCollectionGroup<object, object> groupItem)
    {
        Group = groupItem.Group;
        GroupItems = new CollectionViewGroupItems(groupItem);
    }

    public object Group { get; private set; } = null;

    public IObservableVector<object> GroupItems { get; private set; } = null;
}

/// <summary>
/// Presents the items of a single group as an observable vector, relaying the group's own change
/// notifications.
/// </summary>
internal class CollectionViewGroupItems : IObservableVector<object>
{
    IDataCollectionGroup<object, object> Group { get; set; } = null;

    public CollectionViewGroupItems(IDataCollectionGroup<object, object> groupItem)
    {
        Group = groupItem;

        ((INotifyCollectionChanged)Group).CollectionChanged += OnGroupItemsChanged;
    }

    public object this[int index]
    {
        get
        {
            return (Group as IReadOnlyList<object>)[index];
        }
        set
        {
            throw new NotImplementedException();
        }
    }

    public int Count
    {
        get
        {
            return (Group as IReadOnlyCollection<object>).Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            // Reports false even though every mutating member throws.
            return false;
        }
    }

    private void OnGroupItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        C1CollectionView.ConvertCollectionChanged(e, OnVectorChanged);
    }

    private void OnVectorChanged(VectorChangedEventArgs args)
    {
        VectorChanged?.Invoke(this, args);
    }

    public event VectorChangedEventHandler<object> VectorChanged;

    public void Add(object item)
    {
        throw new NotImplementedException();
    }

    public void Clear()
    {
        throw new NotImplementedException();
    }

    public bool Contains(object item)
    {
        throw new NotImplementedException();
    }

    public void CopyTo(object[] array, int arrayIndex)
    {
        throw new NotImplementedException();
    }

    public IEnumerator<object> GetEnumerator()
    {
        throw new NotImplementedException();
    }

    public int IndexOf(object item)
    {
        throw new NotImplementedException();
    }

    public void Insert(int index, object item)
    {
        throw new NotImplementedException();
    }

    public bool Remove(object item)
    {
        throw new NotImplementedException();
    }

    public void RemoveAt(int index)
    {
        throw new NotImplementedException();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return (Group as IEnumerable<object>).GetEnumerator();
    }
}

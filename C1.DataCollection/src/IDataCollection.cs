using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// A read-only list of items that notifies changes and can be edited asynchronously where the collection allows it.
    /// </summary>
    public interface IDataCollection<T> : IReadOnlyList<T>, INotifyCollectionChanged
    {
        bool CanInsert(int index, T item);

        bool CanRemove(int index);

        bool CanReplace(int index, T item);

        bool CanMove(int fromIndex, int toIndex);

        /// <summary>
        /// Inserts an item; returns the index where it ended up, or -1 when the view does not show it.
        /// </summary>
        Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken));

        Task RemoveAsync(int index, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Replaces an item; returns its new index.
        /// </summary>
        Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken));

        Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken = default(CancellationToken));
    }

    /// <summary>
    /// Marks a collection whose items can be inserted, removed and replaced.
    /// </summary>
    public interface ISupportEditing<T> : IDataCollection<T>
    {
    }

    public interface ISupportSorting
    {
        bool CanSort(params SortDescription[] sortDescriptions);

        IReadOnlyList<SortDescription> SortDescriptions { get; }

        Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken);
    }

    public interface ISupportFiltering
    {
        bool CanFilter(FilterExpression filterExpression);

        FilterExpression FilterExpression { get; }

        Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken);
    }

    public interface ISupportGrouping
    {
        bool CanGroup(params GroupDescription[] groupDescriptions);

        IReadOnlyList<GroupDescription> GroupDescriptions { get; }

        Task GroupAsync(GroupDescription[] groupDescriptions, CancellationToken cancellationToken);

        /// <summary>
        /// Occurs when the group descriptions changed and the groups were rebuilt, before the collection raises its reset.
        /// </summary>
        event EventHandler GroupChanged;
    }

    /// <summary>
    /// An item that a collection has loaded, with its index.
    /// </summary>
    public interface ILoadedItem<out T>
    {
        T Item { get; }

        int Index { get; }
    }

    internal class LoadedItem<T> : ILoadedItem<T>
    {
        public LoadedItem(T item, int index)
        {
            Item = item;
            Index = index;
        }

        public T Item { get; }

        public int Index { get; }
    }

    /// <summary>
    /// A group of a grouped collection: the items (or, above the last level, the subgroups) that share the value
    /// <see cref="Group"/> at the path of <see cref="GroupDescription"/>.
    /// </summary>
    public interface IDataCollectionGroup<TGroup, TItem> : IDataCollection<TItem>
    {
        TGroup Group { get; }

        int Level { get; }

        GroupDescription GroupDescription { get; }
    }

    public interface ISupportPaging
    {
        int CurrentPage { get; }

        int PagesCount { get; }

        Task MoveToPageAsync(int pageIndex, CancellationToken cancellationToken);
    }

    public interface ISupportIncrementalLoading
    {
        bool HasMoreItems { get; }

        Task LoadMoreItemsAsync(int? count, CancellationToken cancellationToken);
    }

    public interface ISupportVirtualization
    {
        /// <summary>
        /// Loads the items from <paramref name="startIndex"/> to <paramref name="endIndex"/> (inclusive).
        /// </summary>
        Task LoadAsync(int startIndex, int endIndex, CancellationToken cancellationToken);
    }

    /// <summary>
    /// A collection that can drop the items it loaded from its source and load them again.
    /// </summary>
    public interface ISupportRefreshing
    {
        Task RefreshAsync(CancellationToken cancellationToken);
    }

    public enum ConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
    }

    /// <summary>
    /// A collection that must connect to its source before it has items.
    /// </summary>
    public interface ISupportConnection
    {
        ConnectionState ConnectionState { get; }

        Task ConnectAsync(CancellationToken cancellationToken);

        Task DisconnectAsync(CancellationToken cancellationToken);
    }
}

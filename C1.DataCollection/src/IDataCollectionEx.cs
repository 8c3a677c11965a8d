using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Operations of any <see cref="IDataCollection{T}"/>, answered by the ISupport* interfaces it implements.
    /// </summary>
    public static class DataCollectionExtensions
    {
        public static int IndexOf<T>(this IReadOnlyList<T> list, T item)
        {
            var comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < list.Count; i++)
            {
                if (comparer.Equals(list[i], item))
                    return i;
            }
            return -1;
        }

        public static Task<int> AddAsync<T>(this IDataCollection<T> collection, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            return collection.InsertAsync(collection.Count, item, cancellationToken);
        }

        public static bool CanSort<T>(this IDataCollection<T> collection, params SortDescription[] sortDescriptions)
        {
            return collection is ISupportSorting sorting && sorting.CanSort(sortDescriptions);
        }

        public static IReadOnlyList<SortDescription> GetSortDescriptions<T>(this IDataCollection<T> collection)
        {
            return (collection as ISupportSorting)?.SortDescriptions ?? Array.Empty<SortDescription>();
        }

        public static Task SortAsync<T>(this IDataCollection<T> collection, params SortDescription[] sortDescriptions)
        {
            if (!(collection is ISupportSorting sorting))
                throw new NotSupportedException("The collection does not support sorting.");
            return sorting.SortAsync(sortDescriptions, CancellationToken.None);
        }

        public static bool CanFilter<T>(this IDataCollection<T> collection, FilterExpression filterExpression = null)
        {
            return collection is ISupportFiltering filtering && filtering.CanFilter(filterExpression);
        }

        public static FilterExpression GetFilterExpression<T>(this IDataCollection<T> collection)
        {
            return (collection as ISupportFiltering)?.FilterExpression;
        }

        public static Task FilterAsync<T>(this IDataCollection<T> collection, FilterExpression filterExpression, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!(collection is ISupportFiltering filtering))
                throw new NotSupportedException("The collection does not support filtering.");
            return filtering.FilterAsync(filterExpression, cancellationToken);
        }

        public static Task RemoveFilterAsync<T>(this IDataCollection<T> collection, CancellationToken cancellationToken = default(CancellationToken))
        {
            return collection.FilterAsync(null, cancellationToken);
        }

        public static bool CanGroup<T>(this IDataCollection<T> collection, params string[] groupPaths)
        {
            return collection is ISupportGrouping grouping && grouping.CanGroup(Array.ConvertAll(groupPaths, p => new GroupDescription(p)));
        }

        public static IReadOnlyList<GroupDescription> GetGroupDescriptions<T>(this IDataCollection<T> collection)
        {
            return (collection as ISupportGrouping)?.GroupDescriptions ?? Array.Empty<GroupDescription>();
        }

        public static Task GroupAsync<T>(this IDataCollection<T> collection, params GroupDescription[] groupDescriptions)
        {
            if (!(collection is ISupportGrouping grouping))
                throw new NotSupportedException("The collection does not support grouping.");
            return grouping.GroupAsync(groupDescriptions, CancellationToken.None);
        }

        public static Task GroupAsync<T>(this IDataCollection<T> collection, params string[] groupPaths)
        {
            return collection.GroupAsync(Array.ConvertAll(groupPaths, p => new GroupDescription(p)));
        }

        public static int GetCurrentPage<T>(this IDataCollection<T> collection)
        {
            return (collection as ISupportPaging)?.CurrentPage ?? 0;
        }

        public static int GetPagesCount<T>(this IDataCollection<T> collection)
        {
            return (collection as ISupportPaging)?.PagesCount ?? 1;
        }

        public static Task MoveToPageAsync<T>(this IDataCollection<T> collection, int pageIndex, CancellationToken cancellationToken = default(CancellationToken))
        {
            return (collection as ISupportPaging)?.MoveToPageAsync(pageIndex, cancellationToken) ?? Task.CompletedTask;
        }

        public static bool CanLoadMoreItems<T>(this IDataCollection<T> collection)
        {
            return collection is ISupportIncrementalLoading loading && loading.HasMoreItems;
        }

        public static Task LoadMoreItemsAsync<T>(this IDataCollection<T> collection, int? count = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return (collection as ISupportIncrementalLoading)?.LoadMoreItemsAsync(count, cancellationToken) ?? Task.CompletedTask;
        }

        /// <summary>
        /// Loads the items from <paramref name="startIndex"/> to <paramref name="endIndex"/> (inclusive) of a virtual
        /// collection; other collections have them already.
        /// </summary>
        public static Task LoadAsync<T>(this IDataCollection<T> collection, int startIndex, int endIndex, CancellationToken cancellationToken = default(CancellationToken))
        {
            return (collection as ISupportVirtualization)?.LoadAsync(startIndex, endIndex, cancellationToken) ?? Task.CompletedTask;
        }

        public static ConnectionState GetConnectionState<T>(this IDataCollection<T> collection)
        {
            return (collection as ISupportConnection)?.ConnectionState ?? ConnectionState.Connected;
        }

        public static Task ConnectAsync<T>(this IDataCollection<T> collection, CancellationToken cancellationToken = default(CancellationToken))
        {
            return (collection as ISupportConnection)?.ConnectAsync(cancellationToken) ?? Task.CompletedTask;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;

namespace C1.DataCollection
{
    /// <summary>
    /// Operations of any <see cref="IDataCollection{T}"/>, answered by the ISupport* interfaces it implements.
    /// </summary>
    public static class IDataCollectionEx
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

        /// <summary>
        /// Gets the type of the items of the collection.
        /// </summary>
        public static Type GetItemType<T>(this IDataCollection<T> collection)
        {
            return collection is C1DataCollectionBase<T> dataCollection ? dataCollection.GetItemType() : ((IEnumerable)collection).GetItemType();
        }

        /// <summary>
        /// Gets the type of the items of a sequence: the element type it declares, else the type of its first item.
        /// </summary>
        public static Type GetItemType(this IEnumerable source)
        {
            var elementType = source?.GetType().GetTypeInfo().ImplementedInterfaces
                .Where(i => i.GetTypeInfo().IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(i => i.GenericTypeArguments[0])
                .FirstOrDefault(t => t != typeof(object));
            return elementType ?? source?.Cast<object>().FirstOrDefault(item => item != null)?.GetType() ?? typeof(object);
        }

        /// <summary>
        /// Creates an item of the collection's item type, for adding to it.
        /// </summary>
        public static T CreateNewItem<T>(this IDataCollection<T> collection)
        {
            return (T)TypeEx.New(collection.GetItemType());
        }

        /// <summary>
        /// Gets the items the collection holds now with their indices, without loading any: the loaded items of a
        /// virtual collection, all the items of the others.
        /// </summary>
        public static IEnumerable<ILoadedItem<T>> GetLoadedItems<T>(this IReadOnlyList<T> collection)
        {
            if (collection is C1DataCollectionBase<T> dataCollection)
                return dataCollection.GetLoadedItems();
            return collection.Select((item, index) => (ILoadedItem<T>)new LoadedItem<T>(item, index));
        }

        /// <summary>
        /// Gets the sequence a collection shows in the end: the source under its in-memory views, else the collection.
        /// </summary>
        public static IEnumerable GetSource<T>(this IDataCollection<T> collection)
        {
            IEnumerable source = collection;
            while (source is C1WrapDataCollection<T> view)
                source = view.Source;
            return source;
        }

        /// <summary>
        /// Shows a sequence as a data collection: a data collection as it is, any other sequence through a view that
        /// edits it when it is a list.
        /// </summary>
        public static IDataCollection<T> AsDataCollection<T>(this IEnumerable<T> source)
        {
            return source as IDataCollection<T> ?? new C1WrapDataCollection<T>(source);
        }

        public static IDataCollection<T> ToDataCollection<T>(this IEnumerable<T> source)
        {
            return source.AsDataCollection();
        }

        public static bool CanRefresh<T>(this IDataCollection<T> collection)
        {
            return collection is ISupportRefreshing;
        }

        /// <summary>
        /// Drops the items a collection loaded from its source and loads them again.
        /// </summary>
        public static Task RefreshAsync<T>(this IDataCollection<T> collection, CancellationToken cancellationToken = default(CancellationToken))
        {
            return (collection as ISupportRefreshing)?.RefreshAsync(cancellationToken) ?? Task.CompletedTask;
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

        public static void AttachGroupChanged<T>(this IDataCollection<T> collection, EventHandler handler)
        {
            if (collection is ISupportGrouping grouping)
                grouping.GroupChanged += handler;
        }

        public static void DetachGroupChanged<T>(this IDataCollection<T> collection, EventHandler handler)
        {
            if (collection is ISupportGrouping grouping)
                grouping.GroupChanged -= handler;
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

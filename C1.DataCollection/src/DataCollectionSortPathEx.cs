using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Members the Blazor grid (216) calls on its data collections: sorting by one path and direction, and whether
    /// a collection loads its items on demand.
    /// </summary>
    public static class DataCollectionSortPathEx
    {
        /// <summary>
        /// Sorts the collection by one property path in the given direction.
        /// </summary>
        public static Task SortAsync<T>(this IDataCollection<T> collection, string sortPath, SortDirection direction)
        {
            return collection.SortAsync(new SortDescription(sortPath, direction));
        }

        /// <summary>
        /// Whether the collection loads its items on demand (it supports virtualization), so not every item is at
        /// hand.
        /// </summary>
        public static bool IsVirtualizing<T>(this IDataCollection<T> collection)
        {
            return collection is ISupportVirtualization;
        }
    }
}

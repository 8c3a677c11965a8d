// Written for the grids (WinUI 163, Blazor 216): range edits, which the grid asks for when rows are deleted or
// dragged as a block. A range is edited item by item through the collection's own operations.
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    public abstract partial class C1DataCollectionBase<T>
    {
        /// <summary>
        /// Whether the <paramref name="count"/> items from <paramref name="fromIndex"/> can move, as a block, to
        /// start at <paramref name="toIndex"/>: each of them can move to its place in the block.
        /// </summary>
        public virtual bool CanMoveRange(int fromIndex, int count, int toIndex)
        {
            if (count <= 0 || fromIndex < 0 || toIndex < 0 || fromIndex + count > Count || toIndex + count > Count)
                return false;
            return Enumerable.Range(0, count).All(i => CanMove(fromIndex + i, toIndex + i));
        }
    }

    public static class DataCollectionRangeEx
    {
        /// <summary>
        /// Whether each of the <paramref name="count"/> items from <paramref name="index"/> can be removed.
        /// </summary>
        public static bool CanRemoveRange<T>(this IDataCollection<T> collection, int index, int count)
        {
            if (count <= 0 || index < 0 || index + count > collection.Count)
                return false;
            return Enumerable.Range(index, count).All(collection.CanRemove);
        }

        /// <summary>
        /// Removes the <paramref name="count"/> items from <paramref name="index"/>, the last first, so the positions
        /// of those still to remove don't shift.
        /// </summary>
        public static async Task RemoveRangeAsync<T>(this IDataCollection<T> collection, int index, int count, CancellationToken cancellationToken = default(CancellationToken))
        {
            for (int i = index + count - 1; i >= index; i--)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await collection.RemoveAsync(i, cancellationToken);
            }
        }
    }
}

// Written for the grids (WinUI 163, Blazor 216): moving an item of a list, as a column or row is dropped elsewhere.
namespace C1.DataCollection
{
    public partial class C1DataCollectionList<T>
    {
        /// <summary>
        /// Moves the item at <paramref name="fromIndex"/> to <paramref name="toIndex"/> through the collection.
        /// </summary>
        public void Move(int fromIndex, int toIndex) => Wait(_source.MoveAsync(fromIndex, toIndex));
    }
}

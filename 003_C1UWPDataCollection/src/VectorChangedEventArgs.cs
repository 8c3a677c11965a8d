/*
 * Carries one change kind and index for a VectorChanged event; the collection views raise one per
 * inserted or removed item.
 */
#nullable enable

using Windows.Foundation.Collections;

namespace C1.UWP.DataCollection;

internal class VectorChangedEventArgs : IVectorChangedEventArgs
{
    /// <summary>
    /// Index defaults to 0, which Reset changes use since they have no position.
    /// </summary>
    public VectorChangedEventArgs(CollectionChange change, uint index = 0)
    {
        CollectionChange = change;
        Index = index;
    }

    public CollectionChange CollectionChange { get; private set; }
    public uint Index { get; private set; }
}

/*
 * Adapts an INotifyCollectionChanged collection to the shared collection listener by wrapping it
 * in an ObservableAdapter.
 */
using C1.LiveLinq.Collections.Adapters;
using System.Collections.Specialized;

namespace C1.LiveLinq.Listeners.Collections
{
  internal class NotifyCollectionChangedContentListener<TCollectionView, TElement>
    : CollectionContentListenerBase<TCollectionView, TElement>
    where TCollectionView : class, INotifyCollectionChanged
  {                                             
    protected override TCollectionView GetBaseCollection(IObservableSource<TElement> source)
    {
      // Reads the wrapped collection from the adapter's _source field, undoing
      // CreateObservableSource so the original collection becomes the event sender.
      return ((ObservableAdapter<TElement>)source)._source as TCollectionView;
    }

    protected override IObservableSource<TElement> CreateObservableSource(TCollectionView collection)
    {
      return new ObservableAdapter<TElement>(collection, null);
    }
  }
}

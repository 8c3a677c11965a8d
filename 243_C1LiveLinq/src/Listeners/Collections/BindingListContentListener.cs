/*
 * Adapts an IBindingList to the shared collection listener by wrapping it in an
 * IndexedBindingList, so its content changes surface as property changes.
 */
using System.ComponentModel;

namespace C1.LiveLinq.Listeners.Collections
{
  internal class BindingListContentListener<TBindingList, TElement>
    : CollectionContentListenerBase<TBindingList, TElement>
    where TBindingList : class, IBindingList
  {
    protected override TBindingList GetBaseCollection(IObservableSource<TElement> adapter)
    {
      // Reverses CreateObservableSource by reading the wrapped list back out, so listeners see the
      // original collection as the sender.
      return ((C1.LiveLinq.Collections.IndexedBindingList<TElement>)adapter).Source as TBindingList;
    }

    protected override IObservableSource<TElement> CreateObservableSource(TBindingList collection)
    {
      return new C1.LiveLinq.Collections.IndexedBindingList<TElement>(collection);
    }
  }
}

/*
 * Tracks content changes of whole collections by wrapping each one in an observable source and
 * delegating to an ObservableSourceContentListener. A map from each collection to its adapter lets
 * StopListening find the right adapter. Subclasses decide how to wrap and unwrap. Events raised by
 * the inner listener are re-sent with the original collection as sender.
 */
using C1.LiveLinq.Collections.Adapters;
using C1.LiveLinq.Listeners.Weak;
using System;
using System.Collections.Generic;

namespace C1.LiveLinq.Listeners.Collections
{
  internal abstract class CollectionContentListenerBase<TCollection, TElement> : PropertyChangeListener<TCollection>
  {
    private ObservableSourceContentListener<IObservableSource<TElement>, TElement> _listener;
    protected abstract TCollection GetBaseCollection(IObservableSource<TElement> adapter);
    protected abstract IObservableSource<TElement> CreateObservableSource(TCollection collection);
    private Dictionary<TCollection, IObservableSource<TElement>> _map = new Dictionary<TCollection, IObservableSource<TElement>>();

    public CollectionContentListenerBase()
    {
      _listener = new ObservableSourceContentListener<IObservableSource<TElement>, TElement>();
      _listener.PropertyChanged += (s, e) =>
      {
        // Maps the adapter back to its collection; if that yields null, the adapter itself remains
        // the sender.
        s = (object)GetBaseCollection(s as IObservableSource<TElement>) ?? s;
        this.OnPropertyChanged(s, e);
      };
    }

    public override void StartListening(TCollection collection)
    {
      // Each collection may be listened to once; a second StartListening without a StopListening
      // in between throws.
      if (_map.ContainsKey(collection)) throw new ArgumentException();

      var adapter = CreateObservableSource(collection);
      _map[collection] = adapter;
      _listener.StartListening(adapter);
    }
    
    public override void StopListening(TCollection collection)
    {
      IObservableSource<TElement> adapter;
      // Unknown collections are ignored, so repeated StopListening calls do nothing.
      if (!_map.TryGetValue(collection, out adapter)) return;
      _listener.StopListening(adapter);
      _map.Remove(collection);
    }

    public override void Clear()
    {
      _listener.Clear();
      _map.Clear();
    }

    public override IEnumerable<string> GetListeningProperties()
    {
      return this._listener.GetListeningProperties();
    }
  }
}

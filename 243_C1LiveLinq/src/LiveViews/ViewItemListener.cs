/*
 * Keeps a property-change listener subscribed to the items currently in a view and raises Changed
 * with the item whose property changed. It subscribes to every item on construction and on Reset,
 * and Maintain adjusts the subscriptions from each row change.
 */
using System;
using System.Collections.Generic;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.LiveViews {
  internal class ViewItemListener<T> {
    private readonly IPropertyChangeListener<T> _baseListener;
    private readonly IEnumerable<T> _items;

		public ViewItemListener(IEnumerable<T> items, IPropertyChangeListener<T> baseListener) {
      _items = items;
      _baseListener = baseListener;

      // The sender of a property change is taken as the changed item.
      _baseListener.PropertyChanged += (s, e) => Changed((T)s);
      Reset();
    }

    public event Action<T> Changed = delegate {};

    private void StartListening(T item) {
      _baseListener.StartListening(item);
    }

    private void StopListening(T item) {
      _baseListener.StopListening(item);
    }

    private void Clear() {
      _baseListener.Clear();
    }

    private void Reset() {
      Clear();
      foreach (var item in _items) {
        StartListening(item);
      }
    }

    public void Maintain(RowChange<T> change) {
      // The item is read without triggering maintenance; a change with no row gives default(T).
      var item = change.Row == null ? default(T) : (T)change.Row.GetValueWithoutMaintenance();
      switch (change.Type) {
        case RowChangeType.Add:
        if (item != null) { 
          StartListening(item);
        } 
        break;
        case RowChangeType.Remove:
        if (item != null) { 
          StopListening(item);
        } 
        break;
        case RowChangeType.Replace:
        // A replace stops watching the previous item and starts watching the new one.
        if (change.AlternativeItem != null) {
          StopListening(change.AlternativeItem);
        }
        if (item != null) {
          StartListening(item);
        }
        break;
        case RowChangeType.Reset:
        Reset();
        break;
      }
    }
  }
}

/*
 * Turns every change reported by an observable source into a PropertyChanged notification whose
 * property name is null, subscribing through a weak event listener.
 */
using C1.LiveLinq.Listeners.Weak;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.LiveLinq.Listeners.Collections
{
  internal class ObservableSourceContentListener<T, TElement> : PropertyChangeListener<T>
    where T : IObservableSource<TElement>
  {
    private EventWeakListener<T> _changed;
    /// <summary>
    /// One shared args instance; a null property name conventionally means all properties may have
    /// changed.
    /// </summary>
    private static readonly PropertyChangedEventArgs NullProperty = new PropertyChangedEventArgs(null);
    
    public ObservableSourceContentListener()
    {
      this._changed = EventWeakListener.ObservableSourceChanged<T, TElement>(this.OnSourceChanged);
    }

    private void OnSourceChanged(object sender, SourceChangeEventArgs<TElement> e)
    {
      this.OnPropertyChanged(sender, NullProperty);
    }

    public override void StartListening(T item)
    {
      _changed.StartListening(item);
    }
    
    public override void StopListening(T item)
    {
      _changed.StopListening(item);
    }

    public override void Clear()
    {
      _changed.Clear();
    }

    public override IEnumerable<string> GetListeningProperties()
    {
      // Names the properties these notifications stand for: the count and the indexed items.
      yield return "Count";
      yield return "Item";
    }
  }
}

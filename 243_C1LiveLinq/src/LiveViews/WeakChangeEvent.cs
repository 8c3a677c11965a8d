/*
 * Keeps the change handlers for one sender and calls them when Trigger is called. A handler is
 * registered either as a ready ChangeHandlerRef or as a delegate that Add wraps in one; the
 * returned reference is what Remove or Dispose later acts on. Disposing a reference clears its
 * delegate and sets Disposed, so Trigger skips it even while it is still in the collection.
 */
using System;
using System.Linq;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.Threading;

namespace C1.LiveLinq.LiveViews
{
  internal class WeakChangeEvent<TEventData>
  {
    private readonly object _sender;

    private readonly WeakCollection<ChangeHandlerRef<TEventData>> _handlers = new WeakCollection<ChangeHandlerRef<TEventData>>
    {
      AlternativeCollectionPredicate = p => p.Disposed,
    };

    public WeakChangeEvent(object sender)
    {
      _sender = sender;
    }

    public bool IsEmpty
    {
      get
      {
        // Collect runs before Count here, so this answer can differ from the plain Count check in
        // Trigger.
        _handlers.Collect();
        return _handlers.Count == 0;
      }
    }

    public void Add(ChangeHandlerRef<TEventData> handler)
    {
      _handlers.Add(handler);
    }

    public ChangeHandlerRef<TEventData> Add(ChangeHandler<TEventData> changedHandler)
    {
      ChangeHandlerRef<TEventData> handlerRef = new ChangeHandlerRef<TEventData> { Changed = changedHandler };
      Add(handlerRef);
      return handlerRef;
    }

    public bool Remove(ChangeHandlerRef<TEventData> handler)
    {
      return _handlers.Remove(handler);
    }

    public void Trigger(TEventData data)
    {
      if (_handlers.Count == 0) return;
      Trampoline.Current.EnsureRunning(new Action(() =>
      {
        // The loop runs over an array snapshot, so a handler that adds or removes handlers during
        // dispatch does not disturb it; null and disposed entries are skipped.
        foreach (ChangeHandlerRef<TEventData> handlerRef in _handlers.ToArray())
        {
          if (handlerRef == null || handlerRef.Disposed) continue;
          ChangeHandler<TEventData> changed = handlerRef.Changed;
          if (changed != null)
            changed(_sender, data);
        }
      }));
    }
  }

  internal class ChangeHandlerRef<TEventData> : IDisposable
  {
    public ChangeHandler<TEventData> Changed;
    public bool Disposed;

    public void Dispose()
    {
      Changed = null;
      Disposed = true;
    }
  }
}

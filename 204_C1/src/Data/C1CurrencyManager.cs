/*
 * Wraps one WinForms CurrencyManager, given at construction, and passes every member through to
 * it: edits, list access, position, and the PositionChanged and ItemChanged subscriptions. Callers
 * hold this wrapper in place of the manager and use SameObject to check whether a given manager is
 * the one it wraps.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;

namespace C1.Data
{
  internal class C1CurrencyManager
  {
    private CurrencyManager _delegate;

    internal C1CurrencyManager(CurrencyManager currencyManager)
    {
      _delegate = currencyManager;
    }

    /// <summary>
    /// Compares references, so a different manager bound to the same list returns false.
    /// </summary>
    internal bool SameObject(CurrencyManager otherCurrencyManager)
    {
      return _delegate == otherCurrencyManager;
    }

    internal void AddNew()
    {
      _delegate.AddNew();
    }

    internal void CancelCurrentEdit()
    {
      _delegate.CancelCurrentEdit();
    }

    internal void EndCurrentEdit()
    {
      _delegate.EndCurrentEdit();
    }

    internal PropertyDescriptorCollection GetItemProperties()
    {
      return _delegate.GetItemProperties();
    }

    internal void Refresh()
    {
      _delegate.Refresh();
    }

    internal void RemoveAt(int index)
    {
      _delegate.RemoveAt(index);
    }

    internal void ResumeBinding()
    {
      _delegate.ResumeBinding();
    }

    internal void SuspendBinding()
    {
      _delegate.SuspendBinding();
    }

    internal BindingsCollection Bindings
    {
      get
      {
        return _delegate.Bindings;
      }
    }

    internal int Count
    {
      get
      {
        return _delegate.Count;
      }
    }

    internal object Current
    {
      get
      {
        return _delegate.Current;
      }
    }

    internal IList List
    {
      get
      {
        return _delegate.List;
      }
    }

    internal int Position
    {
      get
      {
        return _delegate.Position;
      }
      // Assigns only when the index differs, so setting the current position again never reaches
      // the wrapped manager's setter.
      set
      {
        if (_delegate.Position != value)
        {
          _delegate.Position = value;
        }
      }
    }

    /// <summary>
    /// The handler goes straight onto the wrapped manager, so it keeps receiving events until it is
    /// removed through the matching Remove method or the manager itself.
    /// </summary>
    internal void AddHandlerPositionChanged(System.EventHandler handler)
    {
      _delegate.PositionChanged += handler;
    }

    internal void RemoveHandlerPositionChanged(System.EventHandler handler)
    {
      _delegate.PositionChanged -= handler;
    }

    internal void AddHandlerItemChanged(ItemChangedEventHandler handler)
    {
      _delegate.ItemChanged += handler;
    }

    internal void RemoveHandlerItemChanged(ItemChangedEventHandler handler)
    {
      _delegate.ItemChanged -= handler;
    }
  }
}

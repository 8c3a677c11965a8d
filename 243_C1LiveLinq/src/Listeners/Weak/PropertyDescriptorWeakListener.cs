/*
 * Forwards value-change notifications of one or more PropertyDescriptors to a handler, while the
 * descriptors' subscriptions hold that handler only weakly. The listener creates one Mediator per
 * descriptor, and StartListening and StopListening register or remove each Mediator's handler on a
 * component. When a change arrives, the Mediator resolves the weak reference and calls the handler
 * with the component and descriptor. If the handler is gone, the Mediator unsubscribes itself
 * instead.
 */
using System;
using System.ComponentModel;

namespace C1.LiveLinq.Listeners.Weak
{
  /// <summary>
  /// This weak listener class have ability to listen PropertyDescriptors value changed event.
  /// </summary>
  /// <typeparam name="T">listener component </typeparam>
  /// <seealso cref="IListener{T}"/>
  internal sealed class PropertyDescriptorWeakListener<T> : WeakListener<T>
  {
    #region Fields

    public delegate void PropertyValueChangedEventHandler(T obj, PropertyDescriptor propery);

    /// <summary>
    /// Strong reference that keeps the handler delegate alive while this listener is reachable,
    /// since the mediators see it only through _weakRealHandler.
    /// </summary>
    PropertyValueChangedEventHandler _realHandler;
    readonly WeakReference _weakRealHandler;
    readonly Mediator[] _mediators;

    #endregion

    #region Constructor

    public PropertyDescriptorWeakListener(PropertyValueChangedEventHandler handler, params PropertyDescriptor[] properties)
    {
      Argument.NotNull(handler, "handler");
      Argument.NotNullOrEmpty(properties, "properties");

      _realHandler = handler;
      _weakRealHandler = new WeakReference(handler);
      _mediators = new Mediator[properties.Length];

      for (int i = 0; i < properties.Length; i++)
      {
        _mediators[i] = new Mediator(properties[i], _weakRealHandler);
      }
    }

    #endregion

    //## interface implementation
    #region IListener<T> impl.

    public override void StartListening(T source)
    {
      CheckDisposed();

      foreach (Mediator item in _mediators)
      {
        item.StartListening(source);
      }
    }

    public override void StopListening(T source)
    {
      foreach (var item in _mediators)
      {
        item.StopListening(source);
      }
    }

    //## override
    #region override

    public override void Clear()
    {
      for (int i = 0; i < _mediators.Length; i++)
      {
        _mediators[i].Dispose();
        // Disposed mediators stay registered until their next event, when Handle finds them
        // disposed and removes their own subscription. The fresh mediators start unsubscribed, so
        // StartListening must be called again.
        _mediators[i] = new Mediator(_mediators[i]._property, _weakRealHandler);
      }
    }

    #endregion

    #endregion

    class Mediator
    {
      //## fields
      public readonly PropertyDescriptor _property;
      private readonly EventHandler _selfHandler;
      WeakReference _realHandler;

      //## initialization

      public Mediator(PropertyDescriptor property, WeakReference realHandler)
      {
        _property = property;
        _realHandler = realHandler;

        // The delegate is created once so RemoveValueChanged receives the same instance that
        // AddValueChanged registered.
        _selfHandler = new EventHandler(Handle);
      }

      //## event handler

      private void Handle(object sender, EventArgs e)
      {
        if (!(sender is T)) return;

        T obj = (T)sender;

        if (obj == null) return;

        if (!IsDisposed)
        {
          var realDelegate = _realHandler.Target as PropertyValueChangedEventHandler;

          if (realDelegate != null)
          {
            realDelegate(obj, _property);
            return;
          }

          // The handler has been collected, so the mediator marks itself disposed before
          // unsubscribing from this component.
          this.Dispose();
        }

        this.StopListening(sender);
      }

      //## implementation
      public void StartListening(object component)
      {
        _property.AddValueChanged(component, _selfHandler);
      }

      public void StopListening(object component)
      {
        _property.RemoveValueChanged(component, _selfHandler);
      }

      #region IDispose

      public void Dispose()
      {
        _realHandler = null;
      }

      public bool IsDisposed
      {
        get { return _realHandler == null; }
      }

      #endregion
    }
  }
}

/*
 * Base for the weak listeners, tracking a disposed flag through the standard dispose pattern so
 * derived classes can refuse work after disposal.
 */
using System;

namespace C1.LiveLinq.Listeners.Weak
{
  /// <summary>
  /// This class is base class of all WeakListener classes.
  /// </summary>
  /// <typeparam name="T">listener component</typeparam>
  /// <seealso cref="IListener{T}"/>
  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal abstract class WeakListener<T> : IListener<T>
  {
    #region Constructor

    ~WeakListener()
    {
      // Finalizer path: disposing is false, so overrides must not touch other managed objects
      // here.
      this.Dispose(false);
    }

    #endregion

    #region Properties

    public bool IsDisposed { get; private set; }

    #endregion

    #region Methods

    internal void CheckDisposed()
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException("WeakListener");
      }
    }

    #endregion

    #region IListener<T> impl.

    public abstract void StartListening(T source);

    public abstract void StopListening(T source);

    public abstract void Clear();

    #endregion

    #region IDisposable impl.

    public void Dispose()
    {
      // Repeated Dispose calls return early, so Dispose(true) runs at most once through this
      // method, and the finalizer is then suppressed.
      if (IsDisposed) return;

      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      IsDisposed = true;
    }
    #endregion
  }
}

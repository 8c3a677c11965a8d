/*
 * Builds IDisposable objects from delegates: Create wraps an action that runs on the first Dispose
 * only, Empty does nothing, and Concat joins two disposables.
 */
using SmartAssembly.Attributes;
using System;

namespace C1.LiveLinq.Utils
{
  [DoNotPrune]
  [DoNotObfuscate]
  class Disposable
  {
    [DoNotPrune]
    [DoNotObfuscate]
    public static readonly IDisposable Empty = Create(delegate () { });

    private class Anonymous : IDisposable
    {
      public void Dispose()
      {
        if (_dispose != null)
        {
          // The delegate is cleared before it runs, so a reentrant or later Dispose does nothing.
          var d = _dispose;
          _dispose = null;
          d();
        }
      }

      internal Action _dispose;
    }

    [DoNotObfuscate]
    public static IDisposable Create(Action dispose) {
      var d = new Anonymous();
      d._dispose = dispose;
      return d;
    }

    [DoNotObfuscate]
    public static IDisposable Concat(IDisposable a, IDisposable b) {
      // A null argument yields the other one unwrapped.
      if (a == null) return b;
      if (b == null) return a;
      return Disposable.Create(() => {
        a.Dispose();
        b.Dispose();
      });
    }
  }
}

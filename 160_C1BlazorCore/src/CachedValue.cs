/*
 * Computes a value on first read and reuses it until Invalidate. A null result is recomputed on
 * each read, and copies of the struct cache separately.
 */
using System;

namespace C1.Blazor.Core
{
    internal struct CachedValue<T> where T : class
    {
        Func<T> _getValue { get; }
        T _value;

        public CachedValue(Func<T> getValue)
        {
            _value = null;
            _getValue = getValue;
        }

        public T Value => _value ?? (_value = _getValue());

        public void Invalidate()
        {
            _value = null;
        }
    }
}

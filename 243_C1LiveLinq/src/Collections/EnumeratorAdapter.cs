/*
 * Presents a non-generic IEnumerator as IEnumerator<T>, forwarding each call to the wrapped
 * enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.LiveLinq.Collections
{
    internal class EnumeratorAdapter<T> : IEnumerator<T>
    {
        private readonly IEnumerator _enumerator;

        internal EnumeratorAdapter(IEnumerator enumerator)
        {
            _enumerator = enumerator;
        }

        object IEnumerator.Current
        {
            get { return _enumerator.Current; }
        }

        T IEnumerator<T>.Current
        {
            // The cast throws InvalidCastException when the current element is not a T.
            get { return (T)_enumerator.Current; }
        }

        bool IEnumerator.MoveNext()
        {
            return _enumerator.MoveNext();
        }

        void IEnumerator.Reset()
        {
            _enumerator.Reset();
        }

        void IDisposable.Dispose()
        {
            // Non-generic enumerators need not be disposable, so disposal is forwarded only when
            // the wrapped one implements IDisposable.
            var disposableEnumerator = _enumerator as IDisposable;
            if (disposableEnumerator != null)
            {
                disposableEnumerator.Dispose();
            }
        }
    }
}

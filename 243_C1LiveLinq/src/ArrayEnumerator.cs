using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.LiveLinq
{
  /// <summary>
  /// Representis enumerator for array.
  /// </summary>
  /// <typeparam name="T">Type</typeparam>
  internal sealed class ArrayEnumerator<T> : IEnumerator<T>
  {
    /// <summary>
    /// The window is [_start, _start + _count); the array is read in place and never copied.
    /// </summary>
    private readonly T[] _array;
    private readonly int _start;
    private readonly int _count;
    private int _index;
    private T _current;

    /// <summary>
    /// Create enumerator
    /// </summary>
    /// <param name="array">Source array</param>
    /// <param name="start">Start index</param>
    /// <param name="count">Count of items</param>
    public ArrayEnumerator(T[] array, int start, int count)
    {
      _array = array;
      _start = start;
      _count = count;
      // _start - 1 puts the cursor before the first item, so the first MoveNext lands on _start.
      _index = _start - 1;
    }

    /// <summary>
    /// Create enumerator.
    /// </summary>
    /// <param name="array">Source array.</param>
    public ArrayEnumerator(T[] array)
      : this(array, 0, array.Length)
    {
    }

    void IDisposable.Dispose()
    {
    }

    public bool MoveNext()
    {
      // The index starts just before _start and counts up from there, so a
      // window of 5 starting at 2 yields indices 2 through 6.
      _index++;


      bool result = _index < _start + _count;
      // On a false result _current keeps the last item rather than being reset.
      if (result)
        _current = _array[_index];

      return result;
    }

    public T Current
    {
      get
      {
        return _current;
      }
    }

    public void Reset()
    {
      _index = _start - 1;
      _current = default(T);
    }

    object IEnumerator.Current
    {
      get { return _current; }
    }
  }
}

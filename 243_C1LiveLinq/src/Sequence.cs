using C1.LiveLinq.Comparers;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.Expressions;
using SmartAssembly.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace C1.LiveLinq
{
  /// <summary>
  /// Provides extension methods for <see cref="IEnumerable{T}"/>.
  /// </summary>
  [DoNotObfuscate]
  internal static class Sequence
  {
    /// <summary>
    /// Represents a sequence that remembers the items of the source sequence
    /// during its first enumeration and serves them from the cache afterwards.
    /// </summary>
    /// <typeparam name="T">Type of items.</typeparam>
    private class CachingEnumerable<T> : ICachingEnumerable<T>, ICollection<T>
    {
      /// <summary>
      /// Holds a T[] after CacheCollection or the PagedSequence being filled by a
      /// CachingEnumerator; null means nothing is cached yet.
      /// </summary>
      private ICollection<T> _cache;
      private StateType _state;
      private readonly IEnumerable<T> _source;

      public CachingEnumerable(IEnumerable<T> source)
      {
        Argument.NotNull(source, "source");

        _source = source;
      }

      /// <summary>
      /// Reading Count may trigger a full enumeration of the source and leaves the cache filled.
      /// </summary>
      public int Count
      {
        get
        {
          if (_cache != null)
            return _cache.Count;

          var collection = _source as ICollection<T>;
          if (collection != null)
          {
            // A collection source is copied in one step instead of being walked item by item.
            CacheCollection(collection);
            return _cache.Count;
          }

          // While this count runs, any nested GetEnumerator call goes straight to the source
          // rather than starting a second cache.
          _state = StateType.Caching;
          int count = 0;
          using (var enumerator = new CachingEnumerator(this))
          {
            while (enumerator.MoveNext())
              count++;
          }
          _state = StateType.Cached;

          return count;
        }
      }

      /// <summary>
      /// Drops the cache so the next enumeration reads the source again.
      /// </summary>
      public void InvalidateCache()
      {
        _cache = null;
        _state = StateType.New;
      }

      /// <summary>
      /// Only the first enumerator fills the cache; enumerators started while it is filling read
      /// the source directly, and later ones replay the cache.
      /// </summary>
      public IEnumerator<T> GetEnumerator()
      {
        switch (_state)
        {
          case StateType.New:
            return DoCache();
          case StateType.Caching:
            return _source.GetEnumerator();
          case StateType.Cached:
            return _cache.GetEnumerator();
          default:
            throw Error.UnexpectedEnumValue(_state);
        }
      }

      private IEnumerator<T> DoCache()
      {
        var collection = _source as ICollection<T>;
        if (collection != null)
        {
          CacheCollection(collection);
          return _cache.GetEnumerator();
        }

        _state = StateType.Caching;
        return new CachingEnumerator(this);
      }

      private void CacheCollection(ICollection<T> collection)
      {
        // A snapshot: later changes to the source collection are not reflected.
        var items = new T[collection.Count];
        collection.CopyTo(items, 0);
        _cache = items;
        _state = StateType.Cached;
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }

      public void Add(T item)
      {
        throw new NotSupportedException();
      }

      public void Clear()
      {
        throw new NotSupportedException();
      }

      /// <summary>
      /// A hit on the first pass does not stop enumeration early, so that the cache still ends up
      /// complete.
      /// </summary>
      public bool Contains(T item)
      {
        if (_cache != null)
          return _cache.Contains(item);

        var comparer = EqualityComparer<T>.Default;
        using (var enumerator = GetEnumerator())
        {
          bool found = false;
          while (enumerator.MoveNext())
          {
            if (comparer.Equals(item, enumerator.Current))
            {
              found = true;
              break;
            }
          }

          if (!found)
            return false;

          // enumerate the rest so that caching gets completed
          while (enumerator.MoveNext())
          {
          }

          return true;
        }
      }

      public void CopyTo(T[] array, int arrayIndex)
      {
        CopyTo((Array)array, arrayIndex);
      }

      public void CopyTo(Array array, int arrayIndex)
      {
        int count = Count;
        // Count is computed first because it fills _cache, which the copy below reads.
        CollectionExtensions.CheckCopyToArgs(array, arrayIndex, count);

        if (count == 0)
          return;

        ((ICollection)_cache).CopyTo(array, arrayIndex);
      }

      public bool IsReadOnly
      {
        get { return true; }
      }

      public bool Remove(T item)
      {
        throw new NotSupportedException();
      }

      /// <summary>
      /// Wraps one source enumerator and appends each item it yields to a fresh PagedSequence
      /// installed as the owner's cache.
      /// </summary>
      private class CachingEnumerator : IEnumerator<T>
      {
        private readonly IEnumerator<T> _source;
        private readonly CachingEnumerable<T> _owner;
        private readonly PagedSequence<T> _cache;

        public CachingEnumerator(CachingEnumerable<T> owner)
        {
          _owner = owner;
          // Any cache the owner held before is replaced, so a new caching pass always starts
          // empty.
          _owner._cache = _cache = new PagedSequence<T>();
          _source = owner._source.GetEnumerator();
        }

        public T Current
        {
          get { return _source.Current; }
        }

        /// <summary>
        /// Disposing before the end abandons the partial cache and puts the owner back to New, so a
        /// later enumeration starts over.
        /// </summary>
        public void Dispose()
        {
          if (_owner._state == StateType.Caching)
          {
            _owner._cache = null;
            _owner._state = StateType.New;
          }

          _source.Dispose();
        }

        object IEnumerator.Current
        {
          get { return Current; }
        }

        public bool MoveNext()
        {
          bool result = _source.MoveNext();
          if (result)
          {
            _cache.Add(_source.Current);
            return result;
          }

          // Reaching the end of the source is what marks the cache as complete.
          if (_owner._state == StateType.Caching)
            _owner._state = StateType.Cached;

          return result;
        }

        /// <summary>
        /// Only a pass that is still caching can restart; the collected items are cleared so
        /// nothing is stored twice.
        /// </summary>
        public void Reset()
        {
          if (_owner._state == StateType.Caching)
          {
            _source.Reset();
            _cache.Clear();
          }
        }
      }

      private enum StateType : short
      {
        New,
        Caching,
        Cached,
      }
    }

    /// <summary>
    /// Wraps a sequence with caching such that enumerating it multiple
    /// times causes only one actual enumeration.
    /// </summary>
    public static ICachingEnumerable<T> WithCaching<T>(this IEnumerable<T> source)
    {
      Argument.NotNull(source, "source");

      return new CachingEnumerable<T>(source);
    }

    #region CacheIfQuery



    /// <summary>
    /// Wraps a sequence with caching only it is actually a
    /// query and not just in memory.
    /// </summary>
    internal static IEnumerable<T> CacheIfQuery<T>(this IEnumerable<T> source)
    {
      // In-memory collections are returned unwrapped, since enumerating them again costs no query.
      Argument.NotNull(source, "source");

      if (source is ICollection<T>)
        return source;

      return new CachingEnumerable<T>(source);
    }

    #endregion
    /// <summary>
    /// Concatenates the enumerators.
    /// </summary>
    internal static IEnumerator<T> Concat<T>(this IEnumerator<T> first, IEnumerator<T> second)
    {
      return new ConcatEnumerator<T>(first, second);
    }

    /// <summary>
    /// Concatenates the enumerators.
    /// </summary>
    internal static IEnumerator<T> Concat<T>(this IEnumerable<T> first, IEnumerator<T> second)
    {
      return new ConcatEnumerator<T>(first.GetEnumerator(), second);
    }

    /// <summary>
    /// Concatenates the enumerators.
    /// </summary>
    internal static IEnumerator<T> Concat<T>(this IEnumerator<T> first, IEnumerable<T> second)
    {
      return new ConcatEnumerator<T>(first, second.GetEnumerator());
    }

    /// <summary>
    /// Runs through the first enumerator and then the second; disposing it disposes both.
    /// </summary>
    private class ConcatEnumerator<T> : IEnumerator<T>
    {
      private readonly IEnumerator<T> _first;
      private readonly IEnumerator<T> _second;
      private IEnumerator<T> _current;

      public ConcatEnumerator(IEnumerator<T> first, IEnumerator<T> second)
      {
        _first = first;
        _second = second;
        _current = _first;
      }

      public void Dispose()
      {
        _first.Dispose();
        _second.Dispose();
      }

      public bool MoveNext()
      {
        if (_current.MoveNext())
          return true;

        // Once the second is exhausted, later calls keep returning false instead of switching
        // again.
        if (_current == _second)
          return false;

        _current = _second;

        return _current.MoveNext();
      }

      /// <summary>
      /// Resets whichever enumerator is current and moves back to the first one.
      /// </summary>
      public void Reset()
      {
        if (_current == _first)
        {
          _first.Reset();
        }
        else
        {
          _second.Reset();
          _current = _first;
        }
      }

      object IEnumerator.Current
      {
        get { return Current; }
      }

      public T Current
      {
        get { return _current.Current; }
      }
    }

    /// <summary>
    /// Represents query chosen based on a condition at enumeration time.
    /// </summary>
    /// <typeparam name="T">Type of items in the queries.</typeparam>
    internal sealed class ConditionalQuery<T> : IEnumerable<T>
    {
      private readonly Func<bool> _condition;
      private readonly IEnumerable<T> _trueQuery;
      private readonly IEnumerable<T> _falseQuery;

      public ConditionalQuery(Func<bool> condition, IEnumerable<T> trueQuery,
        IEnumerable<T> falseQuery)
      {
        _condition = condition;
        _trueQuery = trueQuery;
        _falseQuery = falseQuery;
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }

      /// <summary>
      /// The condition is evaluated on each GetEnumerator call, so separate enumerations can pick
      /// different queries.
      /// </summary>
      public IEnumerator<T> GetEnumerator()
      {
        if (_condition())
        {
          return _trueQuery.GetEnumerator();
        }
        else
        {
          return _falseQuery.GetEnumerator();
        }
      }
    }

    /// <summary>
    /// Conditionally evaluates to one of the given queries.
    /// </summary>
    public static IEnumerable<T> If<T>(
        Func<bool> condition,
        IEnumerable<T> trueQuery,
        IEnumerable<T> falseQuery
        )
    {
      return new ConditionalQuery<T>(condition, trueQuery, falseQuery);
    }

    /// <summary>
    /// Represents a sequence which, when enumerated, produces a sequence
    /// of items by expanding each item in the source sequence with a
    /// function which, given an item from the source sequence, produces a
    /// sequence of items to be yielded as part of this sequence.
    /// </summary>
    private class Flattener<T> : IEnumerable<T>
    {
      /// <summary>
      /// Depth-first walk: each yielded item is expanded at once and its children come before its
      /// next sibling.
      /// </summary>
      private class Enumerator : IEnumerator<T>
      {
        private readonly IEnumerable<T> _input;
        private readonly Func<T, IEnumerable<T>> _expander;
        private T _current;
        private readonly Stack<IEnumerator<T>> _iterators;

        public Enumerator(IEnumerable<T> input, Func<T, IEnumerable<T>> expander)
        {
          _input = input;
          _expander = expander;
          _iterators = new Stack<IEnumerator<T>>();
          // The stack starts with one enumerator over the input.
          Reset();
        }

        public T Current
        {
          get { return _current; }
        }

        public void Dispose()
        {
          while (_iterators.Count > 0)
            _iterators.Pop().Dispose();
        }

        object IEnumerator.Current
        {
          get { return _current; }
        }

        public bool MoveNext()
        {
          while (_iterators.Count > 0)
          {
            var iterator = _iterators.Peek();

            if (iterator.MoveNext())
            {
              _current = iterator.Current;
              // A null expansion means the item has no children.
              IEnumerable<T> nested = _expander(_current);

              if (nested != null)
              {
                _iterators.Push(nested.GetEnumerator());
              }

              return true;
            }

            // An exhausted enumerator is popped and disposed, then its parent continues.
            _iterators.Pop().Dispose();
          }

          return false;
        }

        /// <summary>
        /// The enumerators cleared here are not disposed.
        /// </summary>
        public void Reset()
        {
          _iterators.Clear();
          _iterators.Push(_input.GetEnumerator());
        }
      }

      private readonly IEnumerable<T> _input;
      private readonly Func<T, IEnumerable<T>> _expander;

      public Flattener(IEnumerable<T> input, Func<T, IEnumerable<T>> expander)
      {
        _input = input;
        _expander = expander;
      }

      public IEnumerator<T> GetEnumerator()
      {
        return new Enumerator(_input, _expander);
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return new Enumerator(_input, _expander);
      }
    }

    /// <summary>
    /// Represents sequences which, when enumerated, produce a sequence of
    /// items obtained by recursively expanding a given list of items with
    /// one or more given functions which specify any expansions as a
    /// in-memory sequences.
    /// </summary>
    public static IEnumerable<T> Flatten<T>(
        this IEnumerable<T> input,
        Func<T, IEnumerable<T>> expander
        )
    {
      Argument.NotNull(input, "input");
      Argument.NotNull(expander, "expander");

      return new Flattener<T>(input, expander);
    }

    /// <summary>
    /// Represents a sequence that consists of a single item.
    /// </summary>
    /// <typeparam name="T">Type of the item.</typeparam>
    private class OnceEnumerable<T> : IEnumerable<T>
    {
      private readonly T _item;

      public OnceEnumerable(T item)
      {
        _item = item;
      }

      public IEnumerator<T> GetEnumerator()
      {
        return new OnceEnumerator<T>(_item);
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }
    }

    /// <summary>
    /// Returns a sequence that contains the given value once.
    /// </summary>
    /// <typeparam name="T">Type of the value.</typeparam>
    /// <param name="value">Value.</param>
    /// <returns>Sequence.</returns>
    [DoNotObfuscate]
    public static IEnumerable<T> Once<T>(T value)
    {
      return new OnceEnumerable<T>(value);
    }
    #region FromEnumerator

    private class EnumerableWrapper<T> : IEnumerable<T>
    {
      private readonly Func<IEnumerator<T>> _source;

      public EnumerableWrapper(Func<IEnumerator<T>> source)
      {
        _source = source;
      }

      public IEnumerator<T> GetEnumerator()
      {
        return _source();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return _source();
      }
    }

    /// <summary>
    /// Creates an instance of <see cref="IEnumerable{T}"/> that obtains a new sequence from the source
    /// function each time it is enumerated.
    /// </summary>
    internal static IEnumerable<T> MakeEnumerable<T>(this Func<IEnumerable<T>> source)
    {
      Argument.NotNull(source, "source");

      // The delegate runs on every enumeration, so each pass gets a fresh sequence.
      return new EnumerableWrapper<T>(() => source().GetEnumerator());
    }

    /// <summary>
    /// Creates an instance of <see cref="IEnumerable{T}"/> from source function that produces instances of
    /// <see cref="IEnumerator{T}"/> that are expected to be unique during the enumeration. After an instance
    /// of <see cref="IEnumerator{T}"/> is disposed enumerating the <see cref="IEnumerable{T}"/> instance
    /// will result in production of yet another instance of <see cref="IEnumerator{T}"/> and so forth.
    /// </summary>
    internal static IEnumerable<T> MakeEnumerable<T>(this Func<IEnumerator<T>> source)
    {
      Argument.NotNull(source, "source");

      return new EnumerableWrapper<T>(source);
    }

    /// <summary>
    /// Creates an instance of <see cref="IEnumerable{T}"/> that allows for enumeration of a single instance
    /// of <see cref="IEnumerator{T}"/>.
    /// </summary>
    internal static IEnumerable<T> MakeEnumerable<T>(this IEnumerator<T> source)
    {
      Argument.NotNull(source, "source");

      // Every enumeration hands back the same enumerator instance, so only one pass is possible.
      return new EnumerableWrapper<T>(() => source);
    }

    #endregion

    #region ConcatString

    public static string ConcatString<T>(
      this IEnumerable<T> source,
      Action<StringBuilder, T> aggregate,
      string separator,
      int capacity)
    {
      Argument.NotNull(source, "source");
      Argument.NotNull(aggregate, "aggregate");

      var builder = new StringBuilder(capacity);
      foreach (var item in source)
      {
        // The separator goes in only when the builder already holds text, so items that append
        // nothing add no separator, and neither do they at the start.
        if ((separator != null) && (builder.Length > 0))
          builder.Append(separator);
        aggregate(builder, item);
      }
      return builder.ToString();
    }

    private const int DefaultStringBuilderCapacity = 100;

    public static string ConcatString<T>(this IEnumerable<T> source,
      Action<StringBuilder, T> aggregate)
    {
      // Defaults to a comma-and-space separator.
      return source.ConcatString(aggregate, ", ", DefaultStringBuilderCapacity);
    }

    public static string ConcatString<T>(this IEnumerable<T> source,
      Func<T, string> selector)
    {
      Argument.NotNull(selector, "selector");

      return source.ConcatString((builder, item) =>
      {
        builder.Append(selector(item));
      });
    }

    public static string ConcatString<T>(this IEnumerable<T> source,
      Func<T, string> selector, string separator)
    {
      Argument.NotNull(selector, "selector");

      return source.ConcatString((builder, item) =>
      {
        builder.Append(selector(item));
      }, separator, DefaultStringBuilderCapacity);
    }

    private static void ToStringAggreate<T>(StringBuilder builder, T item)
    {
      // Null items append nothing.
      if (item != null)
        builder.Append(item.ToString());
    }

    public static string ConcatString<T>(this IEnumerable<T> source)
    {
      return source.ConcatString(ToStringAggreate);
    }

    public static string ConcatString<T>(this IEnumerable<T> source, string separator)
    {
      return source.ConcatString(ToStringAggreate, separator, DefaultStringBuilderCapacity);
    }

    #endregion
    #region SetEquals

    /// <summary>
    /// Determines whether set of the <paramref name="left"/> is equal to set of the <paramref name="right"/>.
    /// Repeated values are ignored and items are compared using the default comparer for the item type.
    /// Determines whether two sequences are equal by comparing the elements by using the default equality
    /// comparer for their type.
    /// </summary>
    [DoNotObfuscate]
    public static bool SetEquals(this IEnumerable left, IEnumerable right)
    {
      return SetEquals(left, right, (IEqualityComparer<object>)null);
    }

    /// <summary>
    /// Determines whether set of the <paramref name="left"/> is equal to set of the <paramref name="right"/>
    /// using optionally supplied <paramref name="comparer"/>. Repeated values are ignored.
    /// If <paramref name="comparer"/> is <c>null</c> item values are compared using the default comparer
    /// for the item type.
    /// </summary>
    [DoNotObfuscate]
    public static bool SetEquals(this IEnumerable left, IEnumerable right, IEqualityComparer<object> comparer)
    {
      return SetEquals(left.Cast<object>(), right.Cast<object>(), comparer);
    }

    /// <summary>
    /// Determines whether set of the <paramref name="left"/> is equal to set of the <paramref name="right"/>.
    /// Repeated values are ignored. Determines whether two sequences are equal by comparing the elements
    /// by using the default equality comparer for their type.
    /// </summary>
    [DoNotObfuscate]
    public static bool SetEquals<T>(this IEnumerable<T> left, IEnumerable<T> right)
    {
      return SetEquals(left, right, null);
    }

    /// <summary>
    /// Determines whether set of the <paramref name="left"/> is equal to set of the <paramref name="right"/>
    /// using optionally supplied <paramref name="comparer"/>. Repeated values are ignored.
    /// If <paramref name="comparer"/> is <c>null</c> item values are compared using the default comparer
    /// for the item type.
    /// </summary>
    [DoNotObfuscate]
    public static bool SetEquals<T>(this IEnumerable<T> left, IEnumerable<T> right, IEqualityComparer<T> comparer)
    {
      Argument.NotNull(left, "left");
      Argument.NotNull(right, "right");

      HashSet<T> leftSet = null;
      if (comparer == null)
      {
        // An existing HashSet is reused only when no comparer is given, because its own comparer
        // is then used unchanged.
        leftSet = left as HashSet<T>;
      }
      if (leftSet == null)
      {
        leftSet = new HashSet<T>(left, comparer);
      }

      // Duplicates on either side are ignored; {1, 1, 2} matches {2, 1}.
      return leftSet.SetEquals(right);
    }

    #endregion

    /// <summary>
    /// Repeats function result for the specified number of times.
    /// </summary>
    /// <typeparam name="T">Result type.</typeparam>
    /// <param name="func">Function.</param>
    /// <param name="times">Times.</param>
    /// <returns>Sequence of repeated items.</returns>
    internal static IEnumerable<T> Repeat<T>(Func<T> func, int times)
    {
      // A times of zero or less yields an empty sequence; func runs lazily, once per item pulled.
      while (times-- > 0)
      {
        yield return func();
      }
    }

    /// <summary>
    /// Returns sequence casted to the specific generic or non-generic <see cref="IEnumerable"/>.
    /// </summary>
    /// <param name="sequence">Sequence.</param>
    /// <typeparam name="TResult">Target type.</typeparam>
    /// <returns>Sequence.</returns>
    internal static IEnumerable<TResult> SmartCast<TResult>(this IEnumerable sequence)
    {
      // try casting to generic
      var genericAttempt = sequence as IEnumerable<TResult>;

      // Returns the same instance when it already has the generic type; otherwise every item is
      // cast as it is enumerated.
      if (genericAttempt != null)
        return genericAttempt;

      return sequence.Cast<TResult>();
    }

    /// <summary>
    /// Repeatedly calls the delegate to produce an infinite sequence of items.
    /// </summary>
    /// <typeparam name="T">Type of product.</typeparam>
    /// <param name="func">Delegate.</param>
    /// <returns>Sequence.</returns>
    internal static IEnumerable<T> Infinit<T>(Func<T> func)
    {
      // Never ends; callers must limit how many items they take.
      while (true)
        yield return func();
    }

    /// <summary>
    /// Walks the whole sequence without using any list shortcut; empty gives default(T).
    /// </summary>
    internal static T ActualLastOrDefault<T>(this IEnumerable<T> seq)
    {
      T result = default(T);
      foreach (T item in seq)
      {
        result = item;
      }

      return result;
    }

    public static int ActualCount(this IEnumerable seq)
    {
      int result = 0;
      // The enumerator is not disposed here.
      IEnumerator iter = seq.GetEnumerator();

      while (iter.MoveNext())
      {
        result++;
      }
      return result;
    }

    public static T ActualElementAt<T>(this IEnumerable<T> seq, int ordinal)
    {
      using (IEnumerator<T> iter = seq.GetEnumerator())
      {
        int count = ordinal;

        // With enough items this stops on item number ordinal counting from zero; past the end,
        // Current is whatever the exhausted enumerator returns.
        while (iter.MoveNext() && (count-- > 0))
        {

        }

        return iter.Current;
      }
    }

    internal static T ActualFirstOrDefault<T>(this IEnumerable<T> seq)
    {
      using (IEnumerator<T> iter = seq.GetEnumerator())
      {
        return iter.MoveNext() ? iter.Current : default(T);
      }
    }

    internal static int IndexOf<T>(this IEnumerable<T> seq, Func<T, bool> predicate)
    {
      int index = 0;

      foreach (T value in seq)
      {
        if (predicate(value))
          return index;

        index++;
      }

      return -1;
    }

    #region OrderBy

    public static IEnumerable<T> OrderBy<T>(this IEnumerable<T> source, IComparer<T> comparer)
    {
      Argument.NotNull(source, "source");
      Argument.NotNull(comparer, "comparer");

      return OrderByIterator(source, comparer);
    }

    /// <summary>
    /// The whole source is buffered and sorted only on first MoveNext, since this is an iterator.
    /// </summary>
    private static IEnumerable<T> OrderByIterator<T>(IEnumerable<T> source, IComparer<T> comparer)
    {
      var buffer = new Buffer<T>(source);
      // Array.Sort is not stable, so items that compare equal may change their relative order.
      buffer.Sort(comparer);

      for (int i = 0; i < buffer.Count; i++)
      {
        yield return buffer.Items[i];
      }
    }
    #endregion

    /// <summary>
    /// Determines whether the query is ascending using the given key as the ordering.
    /// </summary>
    /// <typeparam name="T">Type of items in the query.</typeparam>
    /// <typeparam name="TKey">Type of keys used to order the query.</typeparam>
    /// <param name="input">Input query.</param>
    /// <param name="keySelector">Key selector.</param>
    /// <param name="ascending">if set to <c>true</c> [ascending].</param>
    /// <returns>
    /// ascending
    /// </returns>
    internal static bool IsOrderedSequence<T, TKey>(
        this IEnumerable<T> input,
        Expression<Func<T, TKey>> keySelector,
        bool ascending)
    {
      var withOrder = input as IOrderedSequence<T>;

      // A null Order means no known ordering, so the answer is false.
      if (withOrder == null || withOrder.Order == null)
        return false;

      // try to find matching key
      var key = withOrder.Order.Keys[0];

      // Only the first sort key is checked; lambdas match when their parameters line up by
      // position, whatever they are named.
      return key.Ascending == ascending
        && key.KeySelector.DeepEquals(keySelector, ExpressionComparisonOptions.ParametersByIndex);
    }

    #region HasOrder
    /// <summary>
    /// Checks if input sequence is in ascending order.
    /// </summary>
    /// <typeparam name="T">Type of <paramref name="sequence"/> items.</typeparam>
    /// <param name="sequence">Input sequence to check.</param>
    /// <returns><c>true</c> if input sequence is ascending, <c>false</c> otherwise.</returns>
    internal static bool IsAscending<T>(this IEnumerable<T> sequence)
    {
      return IsAscending(sequence, Comparer<T>.Default);
    }

    internal static bool IsAscending<T, TKey>(this IEnumerable<T> sequence, Func<T, TKey> keySelector)
    {
      return IsAscending(sequence, keySelector.CreateItemComparer(CultureInfo.CurrentCulture));
    }

    internal static bool IsAscending<T>(this IEnumerable<T> sequence, IComparer<T> comparer)
    {
      return HasOrder(sequence, comparer, Order.Ascending);
    }

    public static bool IsDescending<T>(this IEnumerable<T> sequence)
    {
      return IsDescending(sequence, Comparer<T>.Default);
    }

    public static bool IsDescending<T, TKey>(this IEnumerable<T> sequence, Func<T, TKey> keySelector)
    {
      return IsDescending(sequence, Comparer<TKey>.Default.Project(keySelector));
    }

    public static bool IsDescending<T>(this IEnumerable<T> sequence, IComparer<T> comparer)
    {
      return HasOrder(sequence, comparer, Order.Descending);
    }

    public static bool HasOrder<T>(this IEnumerable<T> sequence, IComparer<T> comparer, Order order)
    {
      // An unordered requirement holds for any sequence, even without enumerating it.
      if (order == Order.Unordered)
        return true;

      using (var enumerator = sequence.GetEnumerator())
      {
        // An empty or single-item sequence is treated as ordered in either direction.
        if (!enumerator.MoveNext())
          return true;

        var prev = enumerator.Current;
        while (enumerator.MoveNext())
        {
          var item = enumerator.Current;
          int i = comparer.Compare(prev, item);
          // Equal neighbours are allowed, so this checks non-strict order; 1, 1, 2 counts as
          // ascending.
          if (order == Order.Ascending
            ? (i > 0)
            : (i < 0))
              return false;

          prev = item;
        }

        return true;
      }
    }

    internal static bool HasOrder<T, TKey>(this IEnumerable<T> sequence, Func<T, TKey> keySelector, Order order)
    {
      return HasOrder(sequence, keySelector.CreateItemComparer(CultureInfo.CurrentCulture), order);
    }

    internal static bool HasOrder<T, TKey1, TKey2>(this IEnumerable<T> sequence, Func<T, TKey1> keySelector1,
      Order order1, Func<T, TKey2> keySelector2, Order order2)
    {
      IComparer<T> orderComparer;
      if (order1 == Order.Unordered)
      {
        if (order2 == Order.Unordered)
          return true;
        // The direction is built into the comparer, so the check below is always an ascending one.
        orderComparer = keySelector2.CreateItemComparer(order2 == Order.Ascending, CultureInfo.CurrentCulture);
      }
      else
      {
        orderComparer = keySelector1.CreateItemComparer(order1 == Order.Ascending, CultureInfo.CurrentCulture);
        if (order2 != Order.Unordered)
        {
          // The second key only breaks ties left by the first.
          orderComparer = orderComparer.Add(keySelector2.CreateItemComparer(order2 == Order.Ascending, CultureInfo.CurrentCulture));
        }
      }

      return IsAscending(sequence, orderComparer);
    }
    #endregion
    internal static IEnumerable<T> Enumerate<T>(this IEnumerable<T> source)
    {
      Argument.NotNull(source, "source");

      // The source's GetEnumerator is bound here, so each enumeration calls it again.
      return new EnumerableWrapper<T>(source.GetEnumerator);
    }

    internal static int? CountIfCollection<T>(this IEnumerable<T> source)
    {
      var collection = source as ICollection<T>;
      if (collection != null)
        return collection.Count;

      var legacyCollection = source as ICollection;
      if (legacyCollection != null)
        return legacyCollection.Count;

      // Null means the count is unknown without enumerating.
      return default(int?);
    }

    internal static int CalcListCapactity<T>(this IEnumerable<T> source)
    {
      // Sequences of unknown size start with capacity 4.
      return source.CountIfCollection() ?? 4;
    }

    #region LinearSearch

    public static int LinearSearch<T>(this IEnumerable<T> items, Func<T, bool> predicate)
    {
      int index = 0;

      foreach (var t in items)
      {
        if (predicate(t))
          return index;
        index++;
      }

      return -1;
    }
    #endregion
    [DoNotObfuscate]
    public static int GetSequenceHashCode<T>(this IEnumerable<T> source)
    {
      // XOR ignores order, so the same items in any order hash alike, and a pair of equal items
      // cancels out: {5, 5} hashes like an empty sequence.
      return source.Aggregate(0, (h, x) => h ^ x.GetHashCode());
    }
    [DoNotObfuscate]
    [DoNotPrune]
    public static IEnumerable<TResult> Zip<TFirst, TSecond, TResult>(
      this IEnumerable<TFirst> first,
      IEnumerable<TSecond> second,
      Func<TFirst, TSecond, TResult> resultSelector)
    {
      // Stops at the shorter sequence; when the first has items left, one extra item is pulled
      // from it.
      using (var firstIter = first.GetEnumerator())
      using (var secondIter = second.GetEnumerator())
        while (firstIter.MoveNext() && secondIter.MoveNext())
          yield return resultSelector(firstIter.Current, secondIter.Current);
    }
    [DoNotObfuscate]
    [DoNotPrune]
    public static bool AllOrEmpty(this IEnumerable<bool> source)
    {
      // True for an empty sequence; stops at the first false.
      return !source.Any(x => !x);
    }
  }
}

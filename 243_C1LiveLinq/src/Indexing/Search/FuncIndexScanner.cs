/*
 * Wraps a function that supplies an index scanner and calls it each time a count, lookup or result
 * enumeration is needed, so the real scanner is chosen late and may differ between calls. Whenever
 * the function yields null, counts become zero, lookups false and sequences empty. Search, join
 * and group-join calls return nested queries that keep the owner and a selector. On enumeration
 * they fetch the scanner through the owner's function and run the selector on it. Grouping on a
 * search result follows the same path and then asks the selected query for its groups.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace C1.LiveLinq.Indexing.Search
{
  /// <summary>
  ///   Adapter to allow the delayed specification of a scanner based on a <see cref="Func{TResult}" />.
  ///   Yields empty results if during execution the function returns a null scanner.
  /// </summary>
  /// <typeparam name="T">Type of the indexed objects.</typeparam>
  /// <typeparam name="TKey">Type of the selected index keys.</typeparam>
  internal sealed class FuncIndexScanner<T, TKey> : ScannerAdapter<T, TKey>
  {
    /// <summary>
    /// Invoked on every use rather than once, so its result is never cached.
    /// </summary>
    private readonly Func<IIndexScanner<T, TKey>> _scannerSource;

    public FuncIndexScanner(Func<IIndexScanner<T, TKey>> scannerSource, Subindex<T> definition, IndexQuery<T> parentQuery)
      : base(definition, parentQuery)
    {
      _scannerSource = scannerSource;
    }

    public override int KeyCount
    {
      get
      {
        // Each read calls the source again, so two reads of KeyCount can see different scanners.
        var scanner = _scannerSource();
        if (scanner == null)
          return 0;
        return scanner.KeyCount;
      }
    }

    public override bool ContainsKey(TKey key)
    {
      var scanner = _scannerSource();
      if (scanner == null)
        return false;
      return scanner.ContainsKey(key);
    }

    public override IEnumerable<TKey> Keys(Order order)
    {
      // Wrapping the lookup in a lambda defers the call to the source until an enumerator is
      // requested, so the scanner is picked at enumeration time rather than when Keys is called.
      Func<IEnumerator<TKey>> keySource = () =>
                                              {
                                                var scanner = _scannerSource();
                                                if (scanner == null)
                                                  return EmptyEnumerator<TKey>.Instance;
                                                return scanner.Keys(order).GetEnumerator();
                                              };
      return Sequence.MakeEnumerable(keySource);
    }

    protected override IndexQuery<T, TKey> Find(Func<IIndexScanner<T, TKey>, IndexQuery<T, TKey>> querySelector, Order order)
    {
      return
        new FuncSearchQuery(this, querySelector, order);
    }

    protected override IOrderedSequence<TResult> Join<T2, TResult>(Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector, JoinOptions<T, T2, TResult> options)
    {
      return
        new FuncJoinQuery<T2, TResult>(this, querySelector, options);
    }

    protected override IOrderedSequence<TResult> GroupJoin<TResult>(Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector)
    {
      return
        new FuncGroupJoinQuery<TResult>(this, querySelector);
    }

    #region Subtypes

    private sealed class FuncSearchQuery : SearchQueryAdapter
    {
      public FuncSearchQuery(FuncIndexScanner<T, TKey> owner, Func<IIndexScanner<T, TKey>, IndexQuery<T, TKey>> querySelector, Order keyOrder)
        : base(owner, querySelector, keyOrder)
      {
      }

      #region Sequence<T> Implementation

      public override IEnumerator<T> GetEnumerator()
      {
        // Not an iterator method, so the source runs as soon as GetEnumerator is called, not on
        // the first MoveNext.
        var scanner = GetScanner();
        if (scanner == null)
          return EmptyEnumerator<T>.Instance;
        return _querySelector(scanner).GetEnumerator();
      }

      #endregion

      private IIndexScanner<T, TKey> GetScanner()
      {
        // The constructor only accepts a FuncIndexScanner owner, so this cast matches what was
        // passed in.
        var func = (FuncIndexScanner<T, TKey>) _owner;
        var scanner = func._scannerSource();
        return scanner;
      }

      public override GroupingQuery<TKey, T> GroupByKey()
      {
        return new FuncGroupingQuery(this);
      }

      #region Subtypes

      private class FuncGroupingQuery : GroupingQueryAdapter
      {
        public FuncGroupingQuery(FuncSearchQuery owner) : base(owner)
        {
        }

        public override IEnumerator<IndexedGroup<TKey, T>> GetEnumerator()
        {
          var searchQ = (FuncSearchQuery) _owner;
          IIndexScanner<T, TKey> scanner = searchQ.GetScanner();
          if (scanner == null)
            return EmptyEnumerator<IndexedGroup<TKey, T>>.Instance;
          // The selector builds the query for the current scanner, and that query's own grouping
          // supplies the groups.
          return searchQ._querySelector(scanner).GroupByKey().GetEnumerator();
        }
      }

      #endregion
    }

    private sealed class FuncJoinQuery<T2, TResult> : JoinQueryAdapter<T2, TResult>
    {
      public FuncJoinQuery(ScannerAdapter<T, TKey> owner, Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector,
        JoinOptions<T, T2, TResult> options)
        : base(owner, querySelector, options)
      {
      }

      /// <summary>
      /// Same lookup as in the search query: the owner's function is called afresh for each
      /// enumeration.
      /// </summary>
      private IIndexScanner<T, TKey> GetScanner()
      {
        var func = (FuncIndexScanner<T, TKey>) _owner;
        var scanner = func._scannerSource();
        return scanner;
      }

      public override IEnumerator<TResult> GetEnumerator()
      {
        var scanner = GetScanner();
        if (scanner == null)
          return EmptyEnumerator<TResult>.Instance;
        return _querySelector(scanner).GetEnumerator();
      }
    }

    private sealed class FuncGroupJoinQuery<TResult> : GroupJoinQueryAdapter<TResult>
    {
      public FuncGroupJoinQuery(ScannerAdapter<T, TKey> owner, Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector)
        : base(owner, querySelector)
      {
      }

      private IIndexScanner<T, TKey> GetScanner()
      {
        var func = (FuncIndexScanner<T, TKey>) _owner;
        var scanner = func._scannerSource();
        return scanner;
      }

      public override IEnumerator<TResult> GetEnumerator()
      {
        var scanner = GetScanner();
        if (scanner == null)
          return EmptyEnumerator<TResult>.Instance;
        return _querySelector(scanner).GetEnumerator();
      }
    }

    #endregion
  }
}

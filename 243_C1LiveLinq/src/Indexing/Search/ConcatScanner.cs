/*
 * Presents several index scanners as one by chaining them in sequence. The constructor keeps a
 * lazy filter over the given sequence, so every count, lookup and enumeration walks the underlying
 * scanners again and skips nulls. Searches, joins and group joins return nested query types that
 * hold the owner and a per-scanner selector. On enumeration they run that selector on each scanner
 * in turn and yield the results back to back. Subindex requests on a search result build a new
 * ConcatScanner from the matching subindex of each per-scanner query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace C1.LiveLinq.Indexing.Search
{
  /// <summary>
  ///   <see cref="IIndexScanner{T,TKey}" /> that wraps the concatenation of any number of other <see cref="IIndexScanner{T,TKey}" />s.
  /// </summary>
  /// <typeparam name="T">Type of indexed objects.</typeparam>
  /// <typeparam name="TKey">Type of index keys.</typeparam>
  internal sealed class ConcatScanner<T, TKey> : ScannerAdapter<T, TKey>
  {
    /// <summary>
    /// Deferred Where over the caller's sequence. It is not materialized, so later changes to that
    /// sequence show up on the next enumeration.
    /// </summary>
    private readonly IEnumerable<IIndexScanner<T, TKey>> _scanners;

    public ConcatScanner(IEnumerable<IIndexScanner<T, TKey>> scanners, Subindex<T> definition, IndexQuery<T> parentQuery)
      : base(definition, parentQuery)
    {
      Argument.NotNull(scanners, "scanners");
      _scanners = scanners.Where(s => s != null);
    }

    public override int KeyCount
    {
      get
      {
        // Sums the per-scanner counts without removing duplicates: scanners with 3 and 2 keys give
        // 5, even when one key is held by both.
        int count = 0;
        foreach (var scanner in _scanners)
          count += scanner.KeyCount;
        return count;
      }
    }

    public override bool ContainsKey(TKey key)
    {
      // Stops at the first scanner that reports the key; with no scanners the result is false.
      foreach (var scanner in _scanners)
      {
        if (scanner.ContainsKey(key))
          return true;
      }
      return false;
    }

    public override IEnumerable<TKey> Keys(Order order)
    {
      // The order applies within each scanner only, so ascending keys {1, 3} followed by {2} come
      // out as 1, 3, 2.
      foreach (var scanner in _scanners)
        foreach (var key in scanner.Keys(order))
          yield return key;
    }

    protected override IndexQuery<T, TKey> Find(Func<IIndexScanner<T, TKey>, IndexQuery<T, TKey>> querySelector, Order order)
    {
      return
        new ConcatSearchQuery(this, querySelector, order);
    }

    protected override IOrderedSequence<TResult> Join<T2, TResult>(Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector, JoinOptions<T, T2, TResult> options)
    {
      return
        new ConcatJoinQuery<T2, TResult>(this, querySelector, options);
    }

    protected override IOrderedSequence<TResult> GroupJoin<TResult>(Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector)
    {
      return
        new ConcatGroupJoinQuery<TResult>(this, querySelector);
    }

    #region Subtypes

    private sealed class ConcatSearchQuery : SearchQueryAdapter
    {
      public override IIndexScanner<T, TKey2> Subindex<TKey2>(Subindex<T, TKey2> definition)
      {
        Argument.NotNull(definition, "definition");
        // Only subindexes defined directly under this query's index definition are accepted; any
        // other definition is rejected before scanners are built.
        if (!ReferenceEquals(definition.Parent, Definition))
          throw new ArgumentException(EMIndexing.ForeignSubindex);

        return new ConcatScanner<T, TKey2>(FindSubindexes(definition), definition, this);
      }

      /// <summary>
      /// Lazy: each enumeration runs the selector against every scanner again and asks each
      /// resulting query for the same subindex definition.
      /// </summary>
      private IEnumerable<IIndexScanner<T, TKey2>> FindSubindexes<TKey2>(Subindex<T, TKey2> definition)
      {
        var concat = (ConcatScanner<T, TKey>) _owner;
        foreach (var scanner in concat._scanners)
        {
          var query = _querySelector(scanner);
          yield return query.Subindex(definition);
        }
      }

      #region Sequence<T> Implementation

      public override IEnumerator<T> GetEnumerator()
      {
        var concat = (ConcatScanner<T, TKey>) _owner;
        foreach (var scanner in concat._scanners)
        {
          if (scanner == null)
            continue;

          foreach (var rec in _querySelector(scanner))
            yield return rec;
        }
      }
      #endregion

      public ConcatSearchQuery(ConcatScanner<T, TKey> owner, Func<IIndexScanner<T, TKey>, IndexQuery<T, TKey>> querySelector, Order keyOrder)
        : base(owner, querySelector, keyOrder)
      {
      }

      public override GroupingQuery<TKey, T> GroupByKey()
      {
        return new GroupByQuery(this);
      }

      #region Subtypes

      private class GroupByQuery : GroupingQueryAdapter
      {
        public GroupByQuery(SearchQueryAdapter owner) : base(owner)
        {
        }

        /// <summary>
        /// Groups are not merged across scanners, so a key held by two scanners yields two separate
        /// groups.
        /// </summary>
        public override IEnumerator<IndexedGroup<TKey, T>> GetEnumerator()
        {
          var searchQ = (ConcatSearchQuery) _owner;
          var concat = (ConcatScanner<T, TKey>)searchQ._owner;
          foreach (var scanner in concat._scanners)
          {
            foreach (var group in searchQ._querySelector(scanner).GroupByKey())
              yield return group;
          }
        }
      }

      #endregion
    }

    private sealed class ConcatJoinQuery<T2, TResult> : JoinQueryAdapter<T2, TResult>
    {
      public ConcatJoinQuery(ConcatScanner<T, TKey> owner, Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector,
        JoinOptions<T, T2, TResult> options)
        : base(owner, querySelector, options)
      {
      }

      public override IEnumerator<TResult> GetEnumerator()
      {
        var concat = (ConcatScanner<T, TKey>) _owner;
        foreach (var scanner in concat._scanners)
          foreach (var r in _querySelector(scanner))
            yield return r;
      }
    }

    private sealed class ConcatGroupJoinQuery<TResult> : GroupJoinQueryAdapter<TResult>
    {
      public ConcatGroupJoinQuery(ConcatScanner<T, TKey> owner, Func<IIndexScanner<T, TKey>, IEnumerable<TResult>> querySelector)
        : base(owner, querySelector)
      {
      }

      public override IEnumerator<TResult> GetEnumerator()
      {
        var concat = (ConcatScanner<T, TKey>) _owner;
        foreach (var scanner in concat._scanners)
          foreach (var r in _querySelector(scanner))
            yield return r;
      }
    }

    #endregion
  }
}

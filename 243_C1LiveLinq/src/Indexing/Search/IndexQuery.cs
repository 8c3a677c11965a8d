/*
 * Provides the base for search results over an index. Each result reaches its index definition
 * through its parent scanner and may support subindexes, cloning, grouping and an ordering; the
 * defaults report no support or throw. The Indexes collection is built on first use and mirrors
 * the definition's subindex list as scanners bound to this query. It stays in step by listening to
 * the definition's Changed event through a weak listener. The typed subclass adds grouping by key
 * and exposes it untyped through a wrapper that also rewrites the sort keys to the untyped group
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.Indexing.Search
{
  /// <summary>
  ///   Represents the results of an index search on a <see cref="LiveLinq.Indexing.INotifyCollection{T}" />.
  /// </summary>
  /// <typeparam name="T">Type of the indexed objects.</typeparam>
  public abstract class IndexQuery<T> : IIndexedSource<T>, IOrderedSequence<T>
  {
    /// <summary>
    /// Null until Indexes is first read; later reads return the same collection.
    /// </summary>
    private ScannerCollection<T> _indexScanners;

    internal IndexQuery()
    {
    }

    internal IndexDefinition<T> Definition
    {
      // Resolved through the parent scanner on each read, so it follows whatever GetParentScanner
      // returns.
      get { return ParentScanner.Definition; }
    }

    public ScannerCollection<T> Indexes
    {
      get
      {
        if (_indexScanners == null)
          _indexScanners = new QueryScannerCollection(this);
        return _indexScanners;
      }
    }

    public virtual IIndexScanner<T, TKey> Subindex<TKey>(Subindex<T, TKey> definition)
    {
      // Overridden by query types that can build typed subindex scanners, as the concatenating
      // search query does.
      throw new NotSupportedException();
    }

    public IIndexScanner<T> Subindex(Subindex<T> definition)
    {
      Argument.NotNull(definition, "definition");
      // The definition picks the scanner, with this query passed in as its context.
      return definition.GetScanner(this);
    }

    internal IndexQuery<T> ParentQuery
    {
      get { return GetParentQuery(); }
    }

    internal virtual IndexQuery<T> GetParentQuery()
    {
      return null;
    }

    internal virtual bool CanClone
    {
      get { return false; }
    }

    internal virtual IndexQuery<T> Clone(IIndexScanner<T> newSource)
    {
      throw Error.NoImplementation(CanClone);
    }

    internal virtual bool CanBeGrouped
    {
      get { return false; }
    }

    public virtual GroupingQuery<T> GroupByUntypedKey()
    {
      throw Error.NoImplementation(CanBeGrouped);
    }

    internal virtual ResultOrder<T> Order
    {
      get { return null; }
    }

    /// <summary>
    /// Explicit implementation forwards to the internal virtual property, so subclasses override
    /// Order once for both views.
    /// </summary>
    ResultOrder<T> IOrderedSequence<T>.Order
    {
      get { return Order; }
    }

    internal abstract IIndexScanner<T> GetParentScanner();

    internal IIndexScanner<T> ParentScanner
    {
      get { return GetParentScanner(); }
    }

    #region IEnumerable Implementation

    public abstract IEnumerator<T> GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion

    #region Indexes Implementation

    #region Subtypes

    private sealed class QueryScannerCollection : ScannerCollection<T>
    {
      private readonly IndexQuery<T> _query;
      private readonly List<IIndexScanner<T>> _scanners;
      private readonly Listeners.Weak.EventWeakListenerManager _listeners;

      public QueryScannerCollection(IndexQuery<T> query)
      {
        _query = query;
        // Pre-sized and filled in definition order, so each list position equals a subindex's
        // Ordinal, which FindCore and the change handler rely on.
        _scanners = new List<IIndexScanner<T>>(query.Definition.Subindexes.Count);
        foreach (var subindex in query.Definition.Subindexes)
          _scanners.Add(query.Subindex(subindex));
        _listeners = new Listeners.Weak.EventWeakListenerManager();
        // The add and remove delegates subscribe and unsubscribe on the definition's Changed
        // event; the last lambda adapts the stored handler to the event's delegate type.
        _listeners.StartListening<IndexDefinition<T>, EventHandler<IndexChangedEventArgs<T>>, IndexChangedEventArgs<T>>(query.Definition,
          (d, h) => d.Changed += h, (d, h) => d.Changed -= h,
          Definition_Changed, h => (s, e) => h(s, e));
      }

      private void Definition_Changed(object sender, IndexChangedEventArgs<T> e)
      {
        // Every definition change bumps the version and is passed on, even a change further down
        // the tree; only direct children of this query's definition alter the list.
        Version++;
        OnChanged(e);
        var subindex = e.Definition as Subindex<T>;
        if (subindex != null && ReferenceEquals(subindex.Parent, _query.Definition))
        {
          switch (e.ChangeType)
          {
            case IndexChangeType.Add:
              // Inserting at the ordinal keeps positions aligned; on removal, ordinal 1 taken from
              // [a, b, c] leaves [a, c].
              _scanners.Insert(subindex.Ordinal, _query.Subindex(subindex));
              break;
            case IndexChangeType.Remove:
              _scanners.RemoveAt(subindex.Ordinal);
              break;
          }
        }
      }

      #region Implementation of IndexScannerCollection<T>

      internal override bool CanAdd
      {
        get { return true; }
      }

      internal override IIndexScanner<T, TKey> AddCore<TKey>(Function<T, TKey> keySelector, bool keyIsUnique, bool onlyOnce, IndexingAlgorithm algorithm, CultureInfo locale, out bool wasCreated)
      {
        // The last list entry is returned, so this relies on the Add call having raised Changed
        // and the handler having already inserted the new scanner there. The as-cast gives null if
        // that scanner has a different key type.
        _query.Definition.Subindexes.Add(keySelector, keyIsUnique, onlyOnce, algorithm, locale, out wasCreated);
        return _scanners[_scanners.Count - 1] as IIndexScanner<T, TKey>;
      }

      internal override IIndexScanner<T> FindCore(LambdaExpression keySelector)
      {
        // Finds the subindex by key selector and maps its ordinal to the scanner at the same
        // position; an unknown selector gives null.
        var subindex = _query.Definition.Subindexes.Find(keySelector);
        if (subindex == null)
          return null;
        return _scanners[subindex.Ordinal];
      }

      public override IEnumerator<IIndexScanner<T>> GetEnumerator()
      {
        return _scanners.GetEnumerator();
      }

      internal override bool ContainsCore(IIndexScanner<T> scanner)
      {
        return _scanners.Contains(scanner);
      }

      public override int Count
      {
        get { return _scanners.Count; }
      }

      public override bool Remove(LambdaExpression keySelector)
      {
        // Removal and clearing act on the definition only; the scanner list follows through the
        // Changed handler.
        return _query.Definition.Subindexes.Remove(keySelector);
      }

      internal override bool RemoveDefinition(IndexDefinition<T> definition)
      {
        return ((IDefinitionCollection<T>)_query.Definition.Subindexes).Remove(definition);
      }

      public override void Clear()
      {
        _query.Definition.Subindexes.Clear();
      }

      #endregion
    }

    #endregion

    #endregion
  }

  /// <summary>
  ///   Represents the results of an index search on a <see cref="LiveLinq.Indexing.INotifyCollection{T}" />. This class produces
  ///   typed-key results.
  /// </summary>
  /// <typeparam name="T">Type of the indexed objects.</typeparam>
  /// <typeparam name="TKey">Type of the values selected to serve as index keys.</typeparam>
  public abstract class IndexQuery<T, TKey> : IndexQuery<T>
  {
    internal IndexQuery()
    {
    }

    internal sealed override bool CanBeGrouped
    {
      // Grouping support depends solely on the algorithm chosen for the index definition.
      get { return Definition.Algorithm.SupportsGroupBy; }
    }

    public virtual GroupingQuery<TKey, T> GroupByKey()
    {
      throw Error.NoImplementation(Definition.Algorithm.SupportsGroupBy);
    }

    internal sealed override IIndexScanner<T> GetParentScanner()
    {
      // Bridges the untyped abstract accessor to the typed ParentScanner declared below, which
      // hides the base's untyped property.
      return ParentScanner;
    }

    internal abstract IIndexScanner<T, TKey> ParentScanner { get; }

    public sealed override GroupingQuery<T> GroupByUntypedKey()
    {
      // Wraps the typed grouping so callers can group without knowing TKey.
      return new BoxedGroupingQuery(GroupByKey());
    }

    #region Subtypes

    private sealed class BoxedGroupingQuery : GroupingQuery<T>, IEnumerable
    {
      private readonly GroupingQuery<TKey, T> _source;

      public BoxedGroupingQuery(GroupingQuery<TKey, T> typedQuery)
      {
        _source = typedQuery;
      }

      internal override IndexQuery<T> ParentQuery
      {
        get { return _source.ParentQuery; }
      }

      /// <summary>
      /// Cache for the rewritten ordering. It stays null and is retried on each read while the
      /// source has no order.
      /// </summary>
      private ResultOrder<IndexedGroup<T>> _order;
      internal override ResultOrder<IndexedGroup<T>> Order
      {
        get
        {
          if (_order == null && _source.Order != null)
          {
            var newSrcKeys = new OrderKey<IndexedGroup<T>>[_source.Order.Keys.Count];
            // Each source key selector takes a typed group. Its parameter is replaced by a cast of
            // the untyped parameter g, so a selector over k.Key becomes one over
            // ((IndexedGroup<TKey, T>) g).Key.
            ParameterExpression groupParam = Expression.Parameter(typeof(IndexedGroup<T>), "g");
            UnaryExpression groupCast = Expression.Convert(groupParam, typeof(IndexedGroup<TKey, T>));
            
            for (int i = 0; i < newSrcKeys.Length; i++)
            {
              var oldSrcKeySelect = _source.Order.Keys[i].KeySelector;
              Expression newBody = oldSrcKeySelect.Body.Replace(oldSrcKeySelect.Parameters[0], groupCast);
              newSrcKeys[i] = _source.Order.Keys[i].Create<IndexedGroup<T>>(Lambda.Function(newBody, groupParam));
            }
            _order = new ResultOrder<IndexedGroup<T>>(newSrcKeys);
          }
          return _order;
        }
      }

      #region Sequence<IndexedGroup<T>> Implementation

      public override IEnumerator<IndexedGroup<T>> GetEnumerator()
      {
        // Each typed group is yielded as an IndexedGroup<T>, the same conversion that the cast
        // built in Order reverses.
        foreach(var group in _source)
          yield return group;
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }

      #endregion
    }

    #endregion
  }
}

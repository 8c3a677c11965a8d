/*
 * Holds what equality joins share: two sides, each a source operator with its key selector, plus
 * the requested key order. Side.Compile strips any indexing hint from the key selector body and
 * looks for a matching index on the source. It then discards indexes that cannot serve the join.
 * Side also records the index collection version it last saw, so a derived join can tell when to
 * rebuild. Side is a struct, so its mutating members take effect only when called on the _outer
 * and _inner fields, not on the copies returned by Outer and Inner.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq.Optimization.LogicalOperators
{
  internal abstract class EquiJoinBase<TOuter, TInner, TKey, TResult> :
    LogicalOperator<TResult>, IJoin
  {
    internal Side<TOuter> _outer;
    internal Side<TInner> _inner;

    public Side<TOuter> Outer { get { return _outer; } }
    public Side<TInner> Inner { get { return _inner; } }

    IOperator IBinaryOperator.Outer { get { return Outer.Source; } }
    LambdaExpression IJoin.OuterKeySelector { get { return Outer.KeySelector.Expression; } }
    IOperator IBinaryOperator.Inner { get { return Inner.Source; } }
    LambdaExpression IJoin.InnerKeySelector { get { return Inner.KeySelector.Expression; } }
    LambdaExpression IJoin.ResultSelector { get { return GetResultSelector(); } }
    public Order KeyOrder { get; private set; }

    /// <summary>
    /// The base returns null; EquiJoin overrides both properties.
    /// </summary>
    internal virtual Function<TResult, TOuter> OuterInvertedResultSelector { get { return null; } }
    internal virtual Function<TResult, TInner> InnerInvertedResultSelector { get { return null; } }

    public abstract IBinaryOperator Clone(IOperator outer, IOperator inner);
    public abstract LambdaExpression GetResultSelector();
    public abstract IJoin ApplyKeyOrder(Order keyOrder);

    protected EquiJoinBase(OperatorType opType, Side<TOuter> outer, Side<TInner> inner,
      Order keyOrder)
      : base(opType)
    {
      // A side is valid only with both a source and a key selector, so a default Side value is
      // rejected.
      Argument.ThrowIf(!outer.IsValid, "outer");
      Argument.ThrowIf(!inner.IsValid, "inner");
      _outer = outer;
      _inner = inner;
      KeyOrder = keyOrder;
    }

    private static IndexingHint GetHint<T>(ref Expression<Func<T, TKey>> keySelector)
    {
      Expression body = keySelector.Body;
      // ReadHint may rewrite the body through ref. The lambda is rebuilt over the original
      // parameter only when the body changed.
      var hint = Hints.ReadHint(ref body);
      if (body != keySelector.Body)
      {
        keySelector = Expression.Lambda<Func<T, TKey>>(body, keySelector.Parameters[0]);
      }
      return hint;
    }

    private static IIndexScanner<T, TKey> FindIndex<T>(LogicalOperator<T> source,
      ref Function<T, TKey> keySelector)
    {
      Expression<Func<T, TKey>> expr = keySelector.Expression;
      var hint = GetHint<T>(ref expr);
      // Through ref, the caller receives the hint-free selector whenever a hint was stripped.
      if (expr != keySelector.Expression)
      {
        keySelector = expr.ToFunc();
      }
      if (hint == IndexingHint.NotIndexed)
        return null;

      // Creating an index is allowed only when the hint asks for one and the source can add
      // indexes. A forcing hint that finds no index throws.
      var result = source.Indexes.Find(keySelector,
        Hints.IndexShouldBeCreated(hint) && source.Indexes.CanAdd);
      if (result == null && Hints.IsIndexingForcer(hint))
      {
        throw Hints.ForcedIndexingFailed(keySelector.Expression, null);
      }
      return result;
    }

    public struct Side<T>
    {
      public LogicalOperator<T> Source { get; private set; }
      public Function<T, TKey> KeySelector { get; private set; }
      internal int _indexesVersion;
      IComparer<T> _itemByKeyComparer;

      internal Side(LogicalOperator<T> source, Function<T, TKey> keySelector)
        : this()
      {
        Source = source;
        KeySelector = ExpressionTools.Prepare(keySelector);
        // -1 marks that no index version has been recorded yet.
        _indexesVersion = -1;
      }

      internal CompiledJoinSide<T> Compile()
      {
        var result = new CompiledJoinSide<T> { Source = Source };
        var localKeySelector = KeySelector;
        var index = FindIndex(Source, ref localKeySelector);
        if (index != null)
        {
          // The index is dropped when its algorithm cannot join, or, for string keys, when its
          // locale differs from the current culture. The side then joins without an index but
          // still uses the hint-free selector.
          if (!index.Definition.Algorithm.SupportsJoin ||
               KeySelector.Expression.Body.Type == typeof(string) &&
               index.Definition.Locale != System.Globalization.CultureInfo.CurrentCulture)
          {
            index = null;
          }
        }
        result.Index = index;
        result.KeySelector = localKeySelector;
        return result;
      }

      internal bool HaveIndexesChanged
      {
        get { return Source.Indexes.Version != _indexesVersion; }
      }

      internal void UpdateIndexesVersion()
      {
        _indexesVersion = Source.Indexes.Version;
      }

      public bool IsValid
      {
        get
        {
          return Source != null && KeySelector != null;
        }
      }

      internal bool Optimize()
      {
        var optimizedSource = Source;
        // One Ordering operator directly above the source is removed before optimizing. The method
        // returns true only when the source was replaced.
        if (optimizedSource.OpType == OperatorType.Ordering)
        {
          optimizedSource = (optimizedSource as OrderingOperator<T>).Source;
        }
        optimizedSource = optimizedSource.Optimize();
        if (Source != optimizedSource)
        {
          Source = optimizedSource;
          return true;
        }
        return false;
      }

      internal void PrepareForSorting(IComparer<T> comparer)
      {
        _itemByKeyComparer = comparer;
      }

      /// <summary>
      /// Sorts with the comparer set by PrepareForSorting, so that call must come first. The source
      /// is buffered, sorted, and reported as the buffer's array together with its count.
      /// </summary>
      internal void ToSortedArray(out T[] array, out int count)
      {
        var items = new Buffer<T>(Source);
        items.Sort(_itemByKeyComparer);
        array = items.Items;
        count = items.Count;
      }
    }

    internal struct CompiledJoinSide<T>
    {
      public Function<T, TKey> KeySelector;
      public IIndexScanner<T, TKey> Index;
      public IEnumerable<T> Source;
    }

    bool IJoin.SupportsOrdering { get { return true; } }
  }
}

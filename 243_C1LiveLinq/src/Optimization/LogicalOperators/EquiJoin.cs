/*
 * Joins outer and inner items with equal keys. At run time it chooses among Enumerable.Join, a
 * merge join and index-driven joins, depending on which sides have a usable index and whether a
 * key order is requested. Compile builds the chosen plan into _compiled. EnsureCompiled rebuilds
 * it when either side's index collection version or the current culture changes. Enumeration and
 * Order both go through EnsureCompiled, so Order always describes the plan that enumeration would
 * run. Reversed and inverted selectors are derived from ResultSelector on first use and cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq.Optimization.LogicalOperators
{
  using Comparers = Comparers.ComparerExtensions;

  internal sealed class EquiJoin<TOuter, TInner, TKey, TResult> :
    EquiJoinBase<TOuter, TInner, TKey, TResult>, IJoin
  {
    public Function<TOuter, TInner, TResult> ResultSelector { get; private set; }

    public override LambdaExpression GetResultSelector()
    {
      return ResultSelector.Expression;
    }

    /// <summary>
    /// The selector with its parameters in (inner, outer) order. It is needed when the inner side's
    /// index drives the join and passes its own item first.
    /// </summary>
    private Function<TInner, TOuter, TResult> _reversedResultSelector;
    private Function<TInner, TOuter, TResult> ReversedResultSelector
    {
      get
      {
        if (_reversedResultSelector == null)
        {
          _reversedResultSelector = ResultSelector.AsReversed();
        }
        return _reversedResultSelector;
      }
    }

    private Function<TResult, TOuter> _outerInvertedResultSelector;
    /// <summary>
    /// A separate flag lets a null inversion stay cached instead of being recomputed on each
    /// access.
    /// </summary>
    private bool _outerInvertedResultSelectorComputed;
    internal override Function<TResult, TOuter> OuterInvertedResultSelector
    {
      get
      {
        if (!_outerInvertedResultSelectorComputed)
        {
          _outerInvertedResultSelector = ResultSelector.InvertParameter1();
          _outerInvertedResultSelectorComputed = true;
        }
        return _outerInvertedResultSelector;
      }
    }

    private Function<TResult, TInner> _innerInvertedResultSelector;
    private bool _innerInvertedResultSelectorComputed;
    internal override Function<TResult, TInner> InnerInvertedResultSelector
    {
      get
      {
        if (!_innerInvertedResultSelectorComputed)
        {
          _innerInvertedResultSelector = ResultSelector.InvertParameter2();
          _innerInvertedResultSelectorComputed = true;
        }
        return _innerInvertedResultSelector;
      }
    }

    public EquiJoin(IEnumerable<TOuter> outer, IEnumerable<TInner> inner,
      Expression<Func<TOuter, TKey>> outerKeySelector,
      Expression<Func<TInner, TKey>> innerKeySelector,
      Expression<Func<TOuter, TInner, TResult>> resultSelector,
      Order keyOrder)
      : this(Argument.ArgNotNull(outer, "outer").AsLogicalOperator(),
             Argument.ArgNotNull(inner, "inner").AsLogicalOperator(),
             Argument.ArgNotNull(outerKeySelector, "outerKeySelector").ToFunc(),
             Argument.ArgNotNull(innerKeySelector, "innerKeySelector").ToFunc(),
             Argument.ArgNotNull(resultSelector, "resultSelector").ToFunc(),
             keyOrder)
    { }

    public EquiJoin(LogicalOperator<TOuter> outer, LogicalOperator<TInner> inner,
      Function<TOuter, TKey> outerKeySelector, Function<TInner, TKey> innerKeySelector,
      Function<TOuter, TInner, TResult> resultSelector, Order keyOrder)
      : base(OperatorType.Join,
        new Side<TOuter>(Argument.ArgNotNull(outer, "outer"),
                         Argument.ArgNotNull(outerKeySelector, "outerKeySelector")),
        new Side<TInner>(Argument.ArgNotNull(inner, "inner"),
                         Argument.ArgNotNull(innerKeySelector, "innerKeySelector")),
        keyOrder)
    {
      Argument.NotNull(resultSelector, "resultSelector");
      ResultSelector = resultSelector;
    }

    internal EquiJoin(Side<TOuter> outer, Side<TInner> inner,
      Function<TOuter, TInner, TResult> resultSelector, Order keyOrder)
      : base(OperatorType.Join, outer, inner, keyOrder)
    {
      ResultSelector = resultSelector;
    }

    private ResultOrder<TResult> _order;
    public override ResultOrder<TResult> Order
    {
      get
      {
        // Compiling first keeps the reported order in step with the current plan.
        EnsureCompiled();
        return _order;
      }
    }

    private IEnumerable<TResult> _compiled;
    private CultureInfo _lastLocale;

    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is internal implementation")]
    public override IEnumerator<TResult> GetEnumerator()
    {
      EnsureCompiled();
      return _compiled.GetEnumerator();
    }

    private void EnsureCompiled()
    {
      // Culture matters because string-key indexes are rejected when their locale differs from the
      // current culture, and the merge comparer is built with a culture.
      if (_compiled == null || _outer.HaveIndexesChanged || _inner.HaveIndexesChanged
        || _lastLocale != CultureInfo.CurrentCulture)
      {
        _compiled = Compile();
        // Called on the fields directly. Side is a struct, so calling through the Outer or Inner
        // property would update a copy.
        _outer.UpdateIndexesVersion();
        _inner.UpdateIndexesVersion();
        _lastLocale = CultureInfo.CurrentCulture;
      }
    }

    /// <summary>
    /// Merge-join comparer built from the outer key selector. It is created on the first ordered
    /// compile that has no index and is reused after that.
    /// </summary>
    private IComparer<TKey> _keyComparer;
    private IEnumerable<TResult> Compile()
    {
      // Cleared so that a plan which gives no order leaves Order null rather than stale.
      _order = null;

      var outer = _outer.Compile();
      var inner = _inner.Compile();

      IEnumerable<TResult> res;

      if (outer.Index == null)
      {
        if (inner.Index == null)
        {
          if (KeyOrder == C1.LiveLinq.Order.Unordered)
          {
            // No index and no requested order: the standard hash-based Enumerable.Join runs, and
            // Order stays null. This branch and the merge branch return early and skip the
            // ordered-sequence check below.
            return outer.Source.Join(inner.Source, outer.KeySelector.AsDelegate(),
              inner.KeySelector.AsDelegate(), ResultSelector.AsDelegate());
          }
          else
          {
            // A requested order without indexes: the order is derived from both key selectors, and
            // the sources are merged by key. The direction flag passed is true only for Ascending.
            _order = ResultOrder<TResult>.OfEquiJoin(KeyOrder, _outer.KeySelector, _inner.KeySelector, ResultSelector);
            if (_keyComparer == null)
            {
              _keyComparer = Comparers.CreateKeyComparer(_outer.KeySelector.Expression, true, CultureInfo.CurrentCulture);
            }

            return Algorithms.MergeJoin(
              outer.Source.AsEnumerable(), inner.Source,
              _outer.KeySelector.AsDelegate(), _inner.KeySelector.AsDelegate(),
              _keyComparer, KeyOrder == C1.LiveLinq.Order.Ascending, ResultSelector.AsDelegate());
          }
        }
        else
        {
          // Only the inner side is indexed, so its index drives the join over the outer source's
          // keys and needs the reversed selector.
          res = inner.Index.Join(outer.Source, outer.KeySelector,
            ReversedResultSelector, JoinOperator.Equal, KeyOrder);
        }
      }
      else
      {
        if (inner.Index == null)
        {
          // Only the outer side is indexed: its index scans the inner source's keys with the
          // selector as given.
          res = outer.Index.Join(inner.Source, inner.KeySelector,
            ResultSelector, JoinOperator.Equal, KeyOrder);
        }
        else
        {
          res = outer.Index.Join(inner.Index, ResultSelector, JoinOperator.Equal, KeyOrder);
        }
      }
      // An index join may return an ordered sequence; if so, its order becomes this operator's
      // Order.
      var orderedRes = res as IOrderedSequence<TResult>;
      if (orderedRes != null)
      {
        _order = orderedRes.Order;
      }
      return res;
    }

    public override IJoin ApplyKeyOrder(Order keyOrder)
    {
      if (keyOrder == KeyOrder)
        return this;
      // The Side values are copied into the new join, including their recorded index versions.
      return new EquiJoin<TOuter, TInner, TKey, TResult>(_outer, _inner, ResultSelector, keyOrder);
    }

    public override IBinaryOperator Clone(IOperator outer, IOperator inner)
    {
      // Compares against each side's Source. A rebuilt join goes through the public constructor,
      // so its key selectors are prepared again and its index versions restart at -1.
      if (Outer.Source == outer && Inner.Source == inner)
        return this;
      return new EquiJoin<TOuter, TInner, TKey, TResult>(
        outer as LogicalOperator<TOuter>, inner as LogicalOperator<TInner>, 
        Outer.KeySelector, Inner.KeySelector, ResultSelector, KeyOrder);
    }
  }
}

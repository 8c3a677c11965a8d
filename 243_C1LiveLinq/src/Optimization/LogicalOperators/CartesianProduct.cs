/*
 * Pairs every outer item with every inner item and maps each pair through the result selector. The
 * outer input drives the loop, and the inner input is enumerated again for each outer item.
 * Selectors that recover an outer or inner value from a result are derived from the selector
 * expression on first use and then cached. Clone and SwapArgs return new products, which lets the
 * operator tree be rearranged without changing this instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.Optimization.LogicalOperators
{
  internal class CartesianProduct<TOuter, TInner, TResult> : LogicalOperator<TResult>,
    ICartesianProduct
  {
    /// <summary>
    /// Cached inverse of the result selector for its first parameter. The flag beside it records
    /// that the inversion was attempted, so a null outcome is kept rather than computed again.
    /// </summary>
    private Function<TResult, TOuter> _outerInvertedResultSelector;
    private bool _hasOuterInvertedResultSelector;
    private Function<TResult, TInner> _innerInvertedResultSelector;
    private bool _hasInnerInvertedResultSelector;

    public LogicalOperator<TOuter> Outer { get; private set; }
    IOperator IBinaryOperator.Outer { get { return Outer; } }
    public LogicalOperator<TInner> Inner { get; private set; }
    IOperator IBinaryOperator.Inner { get { return Inner; } }

    public Function<TOuter, TInner, TResult> ResultSelector { get; private set; }
    LambdaExpression ICartesianProduct.ResultSelector { get { return ResultSelector.Expression; } }
    bool ICartesianProduct.PreservesOrder { get { return true; } }

    internal Function<TResult, TOuter> OuterInvertedResultSelector
    {
      get
      {
        if (!_hasOuterInvertedResultSelector)
        {
          // Invert(0) targets the outer parameter. If it returns null, the field stays null and
          // the flag still prevents further attempts.
          var invExpr = (Expression<Func<TResult, TOuter>>)ResultSelector.Expression.Invert(0);
          if (invExpr != null)
          {
            _outerInvertedResultSelector = new Function<TResult, TOuter>(invExpr);
          }
          _hasOuterInvertedResultSelector = true;
        }
        return _outerInvertedResultSelector;
      }
    }

    internal Function<TResult, TInner> InnerInvertedResultSelector
    {
      get
      {
        if (!_hasInnerInvertedResultSelector)
        {
          var invExpr = (Expression<Func<TResult, TInner>>)ResultSelector.Expression.Invert(1);
          if (invExpr != null)
          {
            _innerInvertedResultSelector = new Function<TResult, TInner>(invExpr);
          }
          _hasInnerInvertedResultSelector = true;
        }
        return _innerInvertedResultSelector;
      }
    }

    public CartesianProduct(LogicalOperator<TOuter> outer, LogicalOperator<TInner> inner,
      Function<TOuter, TInner, TResult> resultSelector)
      : base(OperatorType.CartesianProduct)
    {
      ResultSelector = resultSelector;
      Outer = outer;
      Inner = inner;
    }

    public CartesianProduct(IEnumerable<TOuter> outer, IEnumerable<TInner> inner,
      Expression<Func<TOuter, TInner, TResult>> resultSelector)
      : base(OperatorType.CartesianProduct)
    {
      ResultSelector = new Function<TOuter, TInner, TResult>(resultSelector);
      Outer = outer.AsLogicalOperator();
      Inner = inner.AsLogicalOperator();
    }

    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is internal implementation")]
    public override IEnumerator<TResult> GetEnumerator()
    {
      Func<TOuter, TInner, TResult> resSel = ResultSelector.AsDelegate();
      // Obtained once, outside both loops, so every outer item enumerates the inner side through
      // this same wrapper.
      IEnumerable<TInner> innerWithCaching = Sequence.CacheIfQuery(Inner);

      // Outer {a, b} with inner {1, 2, 3} yields (a,1), (a,2), (a,3), (b,1), (b,2), (b,3). That is
      // six results in outer-major order, which matches PreservesOrder.
      foreach (TOuter outerItem in Outer)
      {
        foreach (TInner innerItem in innerWithCaching)
        {
          yield return resSel(outerItem, innerItem);
        }
      }
    }

    public IBinaryOperator Clone(IOperator outer, IOperator inner)
    {
      // Reference equality on both inputs lets an unchanged node keep its identity.
      if (Outer == outer && Inner == inner)
        return this;
      return new CartesianProduct<TOuter, TInner, TResult>(outer as LogicalOperator<TOuter>, inner as LogicalOperator<TInner>, ResultSelector);
    }

    ICartesianProduct ICartesianProduct.SwapArgs()
    {
      // The type arguments are swapped and the selector's parameters reversed, so every produced
      // result stays the same; only the side that drives the outer loop changes.
      return new CartesianProduct<TInner, TOuter, TResult>(Inner, Outer, ResultSelector.AsReversed());
    }
  }
}

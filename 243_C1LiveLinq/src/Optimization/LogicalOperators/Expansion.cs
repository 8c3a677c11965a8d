/*
 * Flattens each source item into the collection its selector returns and maps every (item,
 * element) pair through the result selector. Results follow source order, and each item's elements
 * follow the order its collection yields them. The result order is derived once, by projecting the
 * source's order through an inverse of the result selector for its first parameter.
 */
using System;
using System.Collections.Generic;

using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.Optimization.LogicalOperators
{
  internal sealed class Expansion<TSource, TCollection, TResult> :
    UnaryOperator<TResult, TSource>, IExpansion
  {
    public Function<TSource, IEnumerable<TCollection>> CollectionSelector { get; private set; }
    public Function<TSource, TCollection, TResult> ResultSelector { get; private set; }

    System.Linq.Expressions.LambdaExpression IExpansion.CollectionSelector { get { return CollectionSelector.Expression; } }
    System.Linq.Expressions.LambdaExpression IExpansion.ResultSelector { get { return ResultSelector.Expression; } }

    public Expansion(LogicalOperator<TSource> source,
      Function<TSource, IEnumerable<TCollection>> collectionSelector,
      Function<TSource, TCollection, TResult> resultSelector)
      : base(OperatorType.Expansion, source)
    {
      Argument.NotNull(collectionSelector, "collectionSelector");
      Argument.NotNull(resultSelector, "resultSelector");
      CollectionSelector = collectionSelector;
      ResultSelector = resultSelector;
    }

    public Expansion(IEnumerable<TSource> source,
      System.Linq.Expressions.Expression<Func<TSource, IEnumerable<TCollection>>> collectionSelector,
      System.Linq.Expressions.Expression<Func<TSource, TCollection, TResult>> resultSelector)
      : base(OperatorType.Expansion, source.AsLogicalOperator())
    {
      Argument.NotNull(collectionSelector, "collectionSelector");
      Argument.NotNull(resultSelector, "resultSelector");
      CollectionSelector = new Function<TSource, IEnumerable<TCollection>>(collectionSelector);
      ResultSelector = new Function<TSource, TCollection, TResult>(resultSelector);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is internal implementation")]
    public override IEnumerator<TResult> GetEnumerator()
    {
      Func<TSource, IEnumerable<TCollection>> collSel = CollectionSelector.AsDelegate();
      Func<TSource, TCollection, TResult> resSel = ResultSelector.AsDelegate();
      // Source [a, b] with collSel(a) = [1, 2] and collSel(b) empty yields (a,1), (a,2). An empty
      // collection contributes nothing.
      foreach (var item in Source)
      {
        foreach (TCollection item2 in collSel(item))
        {
          yield return resSel(item, item2);
        }
      }
    }

    protected override LogicalOperator<TResult> Clone(LogicalOperator<TSource> newSource)
    {
      Argument.NotNull(newSource, "newSource");
      return new Expansion<TSource, TCollection, TResult>(newSource, CollectionSelector, ResultSelector);
    }

    private ResultOrder<TResult> _resultOrder;
    private bool _resultOrderComputed;
    public override ResultOrder<TResult> Order
    {
      get
      {
        // Computed once. It stays null when the source has no order, and the flag keeps that null
        // cached.
        if (!_resultOrderComputed)
        {
          if (Source.Order != null)
          {
            _resultOrder = Source.Order.Project(ResultSelector.InvertParameter1());
          }
          _resultOrderComputed = true;
        }
        return _resultOrder;
      }
    }
  }
}

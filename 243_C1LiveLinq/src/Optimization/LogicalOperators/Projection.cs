namespace C1.LiveLinq.Optimization.LogicalOperators
{
  using System;
  using System.Collections.Generic;
  using System.Linq.Expressions;
  using Indexing;
  using Expressions;

  /// <summary>
  /// Select statement. Also supports anonymous (similar to new { a, b, c }) and custom objects inside.
  /// </summary>
  /// <typeparam name="TSource">Input type.</typeparam>
  /// <typeparam name="TResult">Output type.</typeparam>
  internal sealed class Projection<TSource, TResult> : UnaryOperator<TResult, TSource>, IProjection
  {
    /// <summary>
    /// Gets the selector.
    /// </summary>
    public Function<TSource, TResult> Selector { get; private set; }

    LambdaExpression IProjection.Selector
    {
      // The untyped view exposes the underlying lambda of the typed selector.
      get { return Selector.Expression; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Projection{TSource,TResult}"/> class.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="selector">The selector.</param>
    public Projection(IEnumerable<TSource> source, Expression<Func<TSource, TResult>> selector)
      : base(OperatorType.Projection, source.AsLogicalOperator())
    {
      Argument.NotNull(selector, "selector");
      Selector = new Function<TSource, TResult>(selector);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Projection{TSource,TResult}"/> class.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="selector">The selector.</param>
    public Projection(LogicalOperator<TSource> source, Function<TSource, TResult> selector)
      : base(OperatorType.Projection, source)
    {
      Argument.NotNull(selector, "selector");
      Selector = selector;
    }

    /// <inheritdoc />
    public override IEnumerator<TResult> GetEnumerator()
    {
      // The selector delegate is fetched once for each enumeration, not once per item.
      var selector = Selector.AsDelegate();
      foreach (var item in Source)
      {
        yield return selector.Invoke(item);
      }
    }

    /// <summary>
    /// Clones operator.
    /// </summary>
    /// <param name="newSource">New source.</param>
    /// <returns>New operator.</returns>
    protected override LogicalOperator<TResult> Clone(LogicalOperator<TSource> newSource)
    {
      Argument.NotNull(newSource, "newSource");
      return new Projection<TSource, TResult>(newSource, Selector);
    }

    private ResultOrder<TResult> _resultOrder;
    private bool _resultOrderComputed;

    /// <summary>
    /// Gets the result order, or null if it is not preserved.
    /// </summary>
    public override ResultOrder<TResult> Order
    {
      get
      {
        if (!_resultOrderComputed)
        {
          // A projection can keep an order only when its source has one; the order keys are
          // rewritten through the inverted selector.
          if (Source.Order != null)
            _resultOrder = Source.Order.Project(Selector.Invert());
          // The flag is set even when the order stays null, so a missing order is not computed
          // again.
          _resultOrderComputed = true;
        }

        return _resultOrder;
      }
    }
  }
}

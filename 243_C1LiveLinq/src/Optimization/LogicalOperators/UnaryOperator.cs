/*
 * Base for logical operators that take one input. It holds a non-null source, reports the source's
 * order as its own unless a subclass overrides it, and routes the untyped IUnaryOperator.Clone to
 * the typed Clone. A source of another type reaches the typed Clone as null.
 */
namespace C1.LiveLinq.Optimization.LogicalOperators {
  internal abstract class UnaryOperator<T, TSource> : LogicalOperator<T>, IUnaryOperator {
    public LogicalOperator<TSource> Source { get; private set; }
    IOperator IUnaryOperator.Source { get { return Source; } }
    IUnaryOperator IUnaryOperator.Clone(IOperator source) {
      var logicalSource = source as LogicalOperator<TSource>;
      return Clone(logicalSource) as IUnaryOperator;
    }
    protected abstract LogicalOperator<T> Clone(LogicalOperator<TSource> newSource);
    protected UnaryOperator(OperatorType type, LogicalOperator<TSource> source)
      : base(type) {
      Argument.NotNull(source, "source");
      Source = source;
    }

    public override ResultOrder<T> Order {
      get { return Source.Order as ResultOrder<T>; }
    }
  }
}

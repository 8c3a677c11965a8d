namespace C1.LiveLinq.Optimization.LogicalOperators
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using System.Linq.Expressions;
  using Indexing;
  using Indexing.Search;
  using LiveViews;
  using Expressions;

  /// <summary>
  /// The master operator base class.
  /// </summary>
  /// <typeparam name="T">The input type.</typeparam>
  internal abstract class LogicalOperator<T> : IIndexedSource<T>, IOrderedSequence<T>, IOperator, IOperatorFactory
  {
    /// <inheritdoc />
    public abstract IEnumerator<T> GetEnumerator();

    /// <inheritdoc />
    public OperatorType OpType { get; private set; }

    Type IOperator.ItemType
    {
      get { return typeof(T); }
    }

    /// <inheritdoc />
    public virtual IndexQuery<T> GetQuery()
    {
      return null;
    }

    /// <inheritdoc />
    public virtual ScannerCollection<T> Indexes
    {
      get
      {
        // The base class only has indexes through its index query; with no query the result is the
        // shared empty collection rather than null.
        IIndexedSource<T> idx = GetQuery();
        if (idx == null)
          return ScannerCollection<T>.Empty;
        return idx.Indexes;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LogicalOperator{T}" /> class.
    /// </summary>
    /// <param name="type">The type of the operator.</param>
    protected LogicalOperator(OperatorType type)
    {
      OpType = type;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return ((IEnumerable<T>) this).GetEnumerator();
    }

    /// <summary>
    /// Gets or sets whether the operator has been optimized.
    /// </summary>
    public bool IsOptimized { get; set; }

    /// <summary>
    /// Gets or sets whether the operator has removed the order as a result of optimization.
    /// </summary>
    public bool OrderIsRemoved { get; set; }

    /// <summary>
    /// Optimizes the operator.
    /// </summary>
    /// <returns></returns>
    public LogicalOperator<T> Optimize()
    {
      // The optimizer result is cast with "as", so a result that is not a LogicalOperator<T> comes
      // back as null.
      return OperatorOptimizer.Instance.Optimize(this, false) as LogicalOperator<T>;
    }

    /// <summary>
    /// Returns string representing this operator.
    /// </summary>
    /// <returns>String.</returns>
    public override string ToString()
    {
      return this.ToXml().ToString();
    }

    /// <summary>
    /// Gets the result order, or null if it is not preserved.
    /// </summary>
    public virtual ResultOrder<T> Order
    {
      get { return null; }
    }

    ISelection IOperatorFactory.Where(LambdaExpression predicate, OperatorOrder order)
    {
      var preferredOrder = order as PreferredOrder;
      // Only a PreferredOrder carries keys; Original, WeakOriginal or null order give no preferred
      // result order.
      var preferred = preferredOrder != null
        ? new ResultOrder<T>(preferredOrder.Keys.Cast<OrderKey<T>>())
        : null;
      // The selection is told to keep source order only when the requested order is exactly
      // Original, so WeakOriginal and PreferredOrder both pass false here.
      return new Selection<T>(this, new Function<T, bool>(predicate), order == OperatorOrder.Original, preferred);
    }

    IOrdering IOperatorFactory.OrderBy(IList<IKeyComponent> keys)
    {
      return new OrderingOperator<T>(this, keys.Cast<OrderKey<T>>());
    }

    IKeyComponent IOperatorFactory.CreateOrderingKey(LambdaExpression keySelector, Order order)
    {
      // The key type is built at run time because the key's value type is known only from the
      // selector body, for example OrderKey<T, int> for a selector returning int.
      Type keyType = typeof(OrderKey<,>).MakeGenericType(typeof(T), keySelector.Body.Type);
      // The ascending flag is true only for Order.Ascending; every other value gives a descending
      // key.
      var instance = keyType.CreateInstance<IKeyComponent>(keySelector, order == LiveLinq.Order.Ascending);
      return instance;
    }
  }

  /// <summary>
  /// Fully describes the order of the elements in some collection.
  /// </summary>
  internal abstract class OperatorOrder
  {
    /// <summary>
    /// Original order is preserved.
    /// </summary>
    public static OperatorOrder Original = new OriginalOrder();

    /// <summary>
    /// Partial original order is preserved. If the inner operator has a Bad key,
    /// then the result must not have it.
    /// </summary>
    public static OperatorOrder WeakOriginal = new WeakOriginalOrder();

    private sealed class OriginalOrder : OperatorOrder
    {
      public override OperatorOrder Merge(OperatorOrder second)
      {
        // Original order adds no constraint of its own, so merging yields whatever the second
        // order demands.
        return second;
      }
    }

    private sealed class WeakOriginalOrder : OperatorOrder
    {
      public override OperatorOrder Merge(OperatorOrder second)
      {
        // A weak original order merges only with Original; any other pairing yields null, meaning
        // no combined order.
        if (second != Original)
          return null; // Not supported
        return this;
      }
    }

    /// <summary>
    /// Merges two orders.
    /// </summary>
    public abstract OperatorOrder Merge(OperatorOrder second);

    /// <summary>
    /// Converts <see cref="ViewOrder"/> into <see cref="OperatorOrder"/>.
    /// </summary>
    public static OperatorOrder For(ViewOrder order)
    {
      switch(order)
      {
        case ViewOrder.Preserved: return Original;
        case ViewOrder.PartiallyPreserved: return WeakOriginal;
        case ViewOrder.NotPreserved: return null;
        // An undefined ViewOrder value is rejected rather than mapped to a default.
        default: throw new ArgumentOutOfRangeException("order");
      }
    }

    /// <summary>
    /// Converts <see cref="OperatorOrder"/> into <see cref="ViewOrder"/>.
    /// </summary>
    public static ViewOrder ToViewOrder(OperatorOrder order)
    {
      if (order == null)
        return ViewOrder.NotPreserved;
      if (order == Original)
        return ViewOrder.Preserved;
      if (order == WeakOriginal)
        return ViewOrder.PartiallyPreserved;
      // A PreferredOrder, or any other order that is not one of the two shared instances, maps to
      // NotPreserved.
      return ViewOrder.NotPreserved;
    }
  }

  /// <summary>
  /// Describes that preferred order is enforced, even instead of original order
  /// if possible.
  /// </summary>
  internal sealed class PreferredOrder : OperatorOrder
  {
    /// <summary>
    /// Preferred order keys.
    /// </summary>
    public IList<IKeyComponent> Keys { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="PreferredOrder"/> class.
    /// </summary>
    public PreferredOrder(IList<IKeyComponent> keys)
    {
      Keys = keys;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PreferredOrder"/> class.
    /// </summary>
    public PreferredOrder(IEnumerable<IKeyComponent> keys)
      : this(keys.ToList())
    {
    }

    /// <summary>
    /// Merges two orders.
    /// </summary>
    public override OperatorOrder Merge(OperatorOrder second)
    {
      // A preferred order wins over whatever it is merged with.
      return this;
    }
  }
}

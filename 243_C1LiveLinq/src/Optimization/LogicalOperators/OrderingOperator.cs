namespace C1.LiveLinq.Optimization.LogicalOperators
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Windows;
  using Indexing;
  using Indexing.Search;

  /// <summary>
  /// ThenBy-ThenByDescending operator base class.
  /// </summary>
  /// <typeparam name="T">The input type.</typeparam>
  internal sealed class OrderingOperator<T> : UnaryOperator<T, T>, IOrdering
  {
    private IEnumerable<T> _compiled;
    private int _indexesVersion;
    private ResultOrder<T> _prevSourceOrder;
    private CultureInfo _lastLocale;
    private ResultOrder<T> _order;

    /// <summary>
    /// Gets key components.
    /// </summary>
    public ReadOnlyCollection<OrderKey<T>> Keys { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="OrderingOperator{T}" /> class.
    /// </summary>
    /// <param name="source">Source.</param>
    /// <param name="key">Key.</param>
    public OrderingOperator(LogicalOperator<T> source, OrderKey<T> key)
      : base(OperatorType.Ordering, source)
    {
      Argument.NotNull(key, "key");

      Keys = new ReadOnlyCollection<OrderKey<T>>(new[] { key });
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OrderingOperator{T}" /> class.
    /// </summary>
    /// <param name="source">Source.</param>
    /// <param name="keys">List of keys.</param>
    public OrderingOperator(LogicalOperator<T> source, IEnumerable<OrderKey<T>> keys)
      : base(OperatorType.Ordering, source)
    {
      Argument.NotNull(keys, "keys");

      Keys = new ReadOnlyCollection<OrderKey<T>>(keys.ToList());
      if (Keys.Count == 0)
      {
        throw new ArgumentException(EMCommon.ResultOrder_KeysSeqEmpty);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OrderingOperator{T}" /> class.
    /// </summary>
    /// <param name="source">Source.</param>
    /// <param name="keys">List of keys.</param>
    public OrderingOperator(LogicalOperator<T> source, params OrderKey<T>[] keys)
      : this(source, (IEnumerable<OrderKey<T>>) keys)
    {
    }

    /// <inheritdoc />
    public override IEnumerator<T> GetEnumerator()
    {
      EnsureCompiled();
      return _compiled.GetEnumerator();
    }

    IList<IKeyComponent> IOrdering.Keys
    {
      get { return Order.UntypedKeys; }
    }

    /// <inheritdoc />
    public override IndexQuery<T> GetQuery()
    {
      EnsureCompiled();
      // The compiled plan is an operator only when the source is returned unchanged; otherwise no
      // index query is exposed.
      return (_compiled as LogicalOperator<T>)?.GetQuery();
    }

    private void EnsureCompiled()
    {
      // The compiled plan depends on the source indexes, the source order and the current culture,
      // so a change in any of them forces a rebuild before the next use.
      if (_compiled == null || Source.Indexes.Version != _indexesVersion || _prevSourceOrder != Source.Order ||
          _lastLocale != CultureInfo.CurrentCulture)
      {
        // The plan is built before the tracked state is recorded, so if Compile throws, the next
        // call tries again.
        _compiled = Compile();
        _indexesVersion = Source.Indexes.Version;
        _prevSourceOrder = Source.Order;
        _lastLocale = CultureInfo.CurrentCulture;
      }
    }

    private IEnumerable<T> Compile()
    {
      // When the source already yields exactly these keys in sequence, it is returned as is and no
      // sorting takes place.
      if (OrderEquals(Source.Order))
        return Source;
      // An index-driven ordering is preferred; if any key cannot use an index, every element is
      // sorted in memory.
      return UsingIndex() ?? StraightforwardImpl();
    }

    /// <summary>
    /// Ordering using index.
    /// </summary>
    /// <returns>IEnumerable or null if index cannot be used.</returns>
    private IEnumerable<T> UsingIndex()
    {
      IIndexedSource<T> sequence = Source;
      for (int i = 0; i < Keys.Count; ++i)
      {
        var index = Keys[i].FindIndex(sequence);
        // A key that has no index, or whose index cannot enumerate in order, disables the index
        // path for all keys.
        if (index == null || !index.Definition.Algorithm.SupportsOrdering)
          return null;
        // Each later key looks for its index on the sequence produced by the previous key's index.
        sequence = index.All(Keys[i].Order);
      }

      return sequence;
    }

    private bool OrderEquals(ResultOrder<T> order)
    {
      if (order == null)
        return false;
      return order.Keys.SequenceEqual(Keys);
    }

    /// <summary>
    /// Ordering using all keys via KeyComponent.
    /// </summary>
    /// <returns>Ordered enumerable.</returns>
    private IEnumerable<T> StraightforwardImpl()
    {
      // The constructors reject an empty key list, so Keys[0] is always present.
      var ordered = Keys[0].OrderBy(Source);
      for (int i = 1; i < Keys.Count; ++i)
      {
        ordered = Keys[i].ThenBy(ordered);
      }
      return ordered;
    }

    /// <summary>
    /// Clones operator.
    /// </summary>
    /// <param name="newSource">New source.</param>
    /// <returns>New operator.</returns>
    protected override LogicalOperator<T> Clone(LogicalOperator<T> newSource)
    {
      Argument.NotNull(newSource, "newSource");
      return new OrderingOperator<T>(newSource, Keys);
    }

    /// <summary>
    /// Gets the result order, or null if it is not preserved.
    /// </summary>
    public override ResultOrder<T> Order
    {
      // The result order is created once and reused for this operator.
      get { return _order ?? (_order = new ResultOrder<T>(this)); }
    }
  }
}

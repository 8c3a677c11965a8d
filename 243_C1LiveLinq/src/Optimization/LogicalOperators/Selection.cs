/*
 * Filters a source by a predicate, lazily compiling the predicate into a tree of physical
 * operators. Compile walks the predicate body through ReadPredicate, which tries comparisons,
 * AndAlso, OrElse, Contains and StartsWith in turn, and falls back to a sequence scan. Each reader
 * looks for an index on the parameter-dependent side and builds point, ray, segment, contains,
 * prefix or union scans, freeing indexes that were created for a candidate plan that was then
 * dropped. The compiled plan is cached and rebuilt when the source's index version or the current
 * culture changes, except in original-order mode, which always uses a sequence scan. The
 * ISelection members let an optimizer read the predicate and order and rebuild the selection with
 * a different source, predicate or order.
 */
namespace C1.LiveLinq.Optimization.LogicalOperators {
  using C1.LiveLinq.Expressions;
  using Optimization.PhysicalOperators;
  using C1.LiveLinq.Indexing.Search;
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Reflection;

  internal class Selection<T> : UnaryOperator<T, T>, ISelection {
    public Function<T, bool> Predicate { get; private set; }
    LambdaExpression ISelection.Predicate {
      get { return Predicate.Expression; }
    }
    public bool PreserveOriginalOrder { get; private set; }
    /// <summary>
    /// These hold the index version and culture seen at the last compile; EnsureCompiled compares
    /// them with the current values to decide whether the cached plan is stale.
    /// </summary>
    int _indexesVersion;
    PhysicalOperator<T> _compiled;
    CultureInfo _lastLocale;
    /// <summary>
    /// Caches the OperatorOrder built by ISelection.Order.
    /// </summary>
    OperatorOrder _opOrder;
    public Selection(LogicalOperator<T> source, Function<T, bool> predicate, bool preserveOriginalOrder, ResultOrder<T> preferredOrder)
      : base(OperatorType.Selection, source) {
      // Both constructors run the predicate through ExpressionTools.Prepare and then share Init,
      // so the null check and the field setup happen in one place.
      Init(ExpressionTools.Prepare(predicate), preferredOrder, preserveOriginalOrder);
    }
    void Init(Function<T, bool> preparedPredicate, ResultOrder<T> preferredOrder, bool preserveOriginalOrder) {
      Argument.NotNull(preparedPredicate, "preparedPredicate");
      Predicate = preparedPredicate;
      this.PreferredOrder = preferredOrder;
      PreserveOriginalOrder = preserveOriginalOrder;
    }
    /// <summary>
    /// Wraps a plain sequence as a logical operator so the same compile path applies.
    /// </summary>
    public Selection(IEnumerable<T> source, Expression<Func<T, bool>> predicate, bool preserveOriginalOrder, ResultOrder<T> preferredOrder)
      : base(OperatorType.Selection, source.AsLogicalOperator()) {
      Init(ExpressionTools.Prepare(predicate).ToFunc(), preferredOrder, preserveOriginalOrder);
    }
    public override IEnumerator<T> GetEnumerator() {
      EnsureCompiled();
      return _compiled.GetEnumerator();
    }
    /// <summary>
    /// A query is exposed only when the whole compiled plan is a single index scan; sequence scans,
    /// unions and other plans give null.
    /// </summary>
    public override IndexQuery<T> GetQuery() {
      EnsureCompiled();
      var rclOp = _compiled as IndexScanOp<T>;
      if(rclOp != null) {
        return rclOp.GetQuery();
      }

      return null;
    }
    /// <summary>
    /// Tells the key side (it references the lambda parameter) apart from the constant side of an
    /// operand pair.
    /// </summary>
    bool IsParamDependent(Expression e) { return e.Contains(Predicate.Parameter); }
    QueryOptimizationException IndexingForcerFailed(Expression expr) {
      return Hints.ForcedIndexingFailed(expr, Predicate.Expression);
    }
    /// <summary>
    /// Reaching a sequence scan means no index serves this expression, so a forced-indexing hint
    /// inside it becomes an error. When the source is already a sequence scan, the two predicates
    /// are joined with AndAlso over the inner source, so two unindexed conditions become one pass
    /// that tests both, not a scan stacked on a scan.
    /// </summary>
    SequenceScan<T> CreateSequenceScan(IEnumerable<T> source, Expression predicate) {
      if(Hints.ContainsIndexingForcer(predicate)) {
        throw IndexingForcerFailed(predicate);
      }
      var seqScan = source as SequenceScan<T>;
      if(seqScan == null) {
        return new SequenceScan<T>(source, new Function<T, bool>(predicate, Predicate.Parameter));
      }
      var body = Expression.AndAlso(seqScan._predicate.Body, predicate);
      return new SequenceScan<T>(seqScan.Source, new Function<T, bool>(body, Predicate.Parameter));
    }
    /// <summary>
    /// The key type is known only at run time from the index definition, so each factory closes the
    /// generic scan type over T and that key type and builds it by reflection.
    /// </summary>
    static IndexScanOp<T> CreatePointOp(IndexSource<T> indexSource, Expression key) {
      return ReflectionExtensions.CreateInstance<IndexScanOp<T>>(typeof(PointIndexScan<,>).MakeGenericType(typeof(T), indexSource.KeyType), new object[] { indexSource, key });
    }
    static IndexScanOp<T> CreateContainsOp(IndexSource<T> indexSource, Expression values, MethodInfo method, Order order) {
      return ReflectionExtensions.CreateInstance<IndexScanOp<T>>(typeof(ContainsIndexScan<,>).MakeGenericType(typeof(T), indexSource.KeyType), new object[] { indexSource, values, method, order });
    }
    static IndexScanOp<T> CreateRayOp(IndexSource<T> indexSource, Expression limit, bool inclusive, bool direction, Order order) {
      return ReflectionExtensions.CreateInstance<IndexScanOp<T>>(typeof(RayIndexScan<,>).MakeGenericType(typeof(T), indexSource.KeyType), new object[] { indexSource, limit, inclusive, direction, order });
    }
    static IndexScanOp<T> CreateSegment(IndexSource<T> indexSource, Expression min, bool minInclusive, Expression max, bool maxInclusive, Order order) {
      return ReflectionExtensions.CreateInstance<IndexScanOp<T>>(typeof(SegmentIndexScan<,>).MakeGenericType(typeof(T), indexSource.KeyType), new object[] { indexSource, min, minInclusive, max, maxInclusive, order });
    }
    /// <summary>
    /// The union takes the left scan's key type; ReadOrElse calls this only when both scans use the
    /// same index definition.
    /// </summary>
    static PhysicalOperator<T> CreateUnion(IndexScanOp<T> left, IndexScanOp<T> right) {
      return ReflectionExtensions.CreateInstance<PhysicalOperator<T>>(typeof(UnionPhysicalOp<,>).MakeGenericType(typeof(T), left.KeyType), new object[] { left, right });
    }
    public ResultOrder<T> PreferredOrder { get; private set; }
    /// <summary>
    /// Maps an and-chain position to the direction of the matching preferred order key. For
    /// example, with preferred keys [Name ascending, Age descending], ordinal 1 gives Descending
    /// and ordinal 2 gives Unordered. A negative ordinal, such as the -1 used by ReadOrElse, or a
    /// missing preferred order also gives Unordered.
    /// </summary>
    Order GetOrder(int orderKeyOrdinal) {
      if(this.PreferredOrder != null) {
        if(orderKeyOrdinal >= 0 && orderKeyOrdinal < this.PreferredOrder.Keys.Count) {
          return this.PreferredOrder.Keys[orderKeyOrdinal].Ascending ? C1.LiveLinq.Order.Ascending : C1.LiveLinq.Order.Descending;
        }
      }
      return C1.LiveLinq.Order.Unordered;
    }
    public override ResultOrder<T> Order {
      get { 
        EnsureCompiled();
        return _compiled.Order;
      }
    }
    void EnsureCompiled() {
      if(this.PreserveOriginalOrder) {// preserve the original order; expression optimizations aren't applied
        // The plan is built once and never rebuilt, since a sequence scan ignores indexes and
        // culture.
        if(_compiled == null) {
          _compiled = CreateSequenceScan(this.Source, this.Predicate.Body);
        }
        return;
      }
      // The plan is rebuilt when indexes were added or removed, which moves the version, or when
      // the culture changed, since matching such as the StartsWith check depends on
      // CurrentCulture.
      if(_compiled == null || Source.Indexes.Version != _indexesVersion || _lastLocale != CultureInfo.CurrentCulture) {
        _compiled = Compile();
        _indexesVersion = Source.Indexes.Version;
        _lastLocale = CultureInfo.CurrentCulture;
      }
    }
    PhysicalOperator<T> Compile() {
      // Compiling starts from the raw source wrapped as a physical operator, with ordinal 0
      // pointing at the first preferred order key.
      var source = new SourcePhysicalOperator<T>(this.Source);
      return ReadPredicate(source, Predicate.Body, 0);
    }
    /// <summary>
    /// The first reader that recognises the expression's shape wins, and each reader returns null
    /// to pass. The sequence scan is the last resort and never yields null, so this never returns
    /// null.
    /// </summary>
    PhysicalOperator<T> ReadPredicate(PhysicalOperator<T> source, Expression expr, int orderKeyOrdinal) {
      return ReadComparison(source, expr, orderKeyOrdinal)
          ?? ReadAndAlso(source, expr, orderKeyOrdinal)
          ?? ReadOrElse(source, expr, orderKeyOrdinal)
          ?? ReadIn(source, expr, orderKeyOrdinal)
          ?? ReadStartsWith(source, expr, orderKeyOrdinal)
          ?? CreateSequenceScan(source, expr);
    }
    /// <summary>
    /// Handles ==, &gt;, &gt;=, &lt; and &lt;= only when exactly one operand depends on the
    /// parameter. A comparison such as x.A == x.B, or one between two constants, returns null and
    /// later becomes a sequence scan.
    /// </summary>
    PhysicalOperator<T> ReadComparison(PhysicalOperator<T> source, Expression expr, int orderKeyOrdinal) {
      var comparisonType = expr.NodeType;
      switch(comparisonType) {
        case ExpressionType.Equal:
        case ExpressionType.GreaterThan:
        case ExpressionType.GreaterThanOrEqual:
        case ExpressionType.LessThan:
        case ExpressionType.LessThanOrEqual:
          break;
        default:
          return null;
      }

      var binary = expr as BinaryExpression;
      Expression key, limit;
      // even though this is a comparison, one of the operands may be indexable while the other is not
      if(IsParamDependent(binary.Left) && !IsParamDependent(binary.Right)) {
        key = binary.Left;
        limit = binary.Right;
      } else if(IsParamDependent(binary.Right) && !IsParamDependent(binary.Left)) {
        key = binary.Right;
        limit = binary.Left;
        // the comparison needs to be mirrored when comparing "value <operator> expression" to "expression <operator> value" (e.g. x > null is the same as null < x)
        switch(comparisonType) {
          case ExpressionType.GreaterThan: comparisonType = ExpressionType.LessThan; break;
          case ExpressionType.GreaterThanOrEqual: comparisonType = ExpressionType.LessThanOrEqual; break;
          case ExpressionType.LessThan: comparisonType = ExpressionType.GreaterThan; break;
          case ExpressionType.LessThanOrEqual: comparisonType = ExpressionType.GreaterThanOrEqual; break;
        }
      } else {
        return null;
      }
      // strip converts
      while(key.NodeType == ExpressionType.Convert || key.NodeType == ExpressionType.ConvertChecked) {
        var unary = (UnaryExpression)key;
        if (unary.Method != null)
          break;
        key = unary.Operand;
        limit = limit.EnsureType(key.Type);
      }
      // read user's indexing hint for this specific expression
      var hint = Hints.ReadHint(ref key);
      if(hint == IndexingHint.NotIndexed) {
        return null;
      }
      // find indexing to use for the key expression
      // use existing if possible; create new one if required by the hint
      var indexSource = source.FindIndex(key, hint.IndexShouldBeCreated());
      // When no index exists on the key itself, a DateTime Year comparison may still use an index
      // on the date. If that also fails and the hint demands indexing, an exception is thrown.
      if(indexSource.IsEmpty) {
        var yearScan = ReadYearAccess(source, expr, key, comparisonType, limit, orderKeyOrdinal);
        if(yearScan == null && hint.IsIndexingForcer()) {
          throw IndexingForcerFailed(expr);
        }
        return yearScan;
      } else {
        // Anything other than equality needs range search. Without it, this returns null so the
        // comparison ends up in a sequence scan, unless indexing was forced.
        if(comparisonType != ExpressionType.Equal && !indexSource.Definition.Algorithm.SupportsRangeSearch) {
          if(hint.IsIndexingForcer()) {
            throw new QueryOptimizationException(EMOptimization.LogOp_IndexDoesntSupportRangeSearch.InvariantFormat(key, indexSource.Definition.Algorithm));
          }
          return null;
        }

        var order = GetOrder(orderKeyOrdinal);
        // The requested order is dropped when the index cannot deliver ordered results.
        if(order != C1.LiveLinq.Order.Unordered && !indexSource.Definition.Algorithm.SupportsOrdering) {
          order = C1.LiveLinq.Order.Unordered;
        }
        switch(comparisonType) {
          case ExpressionType.Equal:
            return CreatePointOp(indexSource, limit);
          case ExpressionType.GreaterThan:
            return CreateRayOp(indexSource, limit, false, true, order); // creating a greater-than ray
          case ExpressionType.GreaterThanOrEqual:
            return CreateRayOp(indexSource, limit, true, true, order); // creating a greater-or-equal ray
          case ExpressionType.LessThan:
            return CreateRayOp(indexSource, limit, false, false, order); // creating a less-than ray
          case ExpressionType.LessThanOrEqual:
            return CreateRayOp(indexSource, limit, true, false, order); // creating a less-or-equal ray
          default:
            throw Error.UnexpectedEnumValue(comparisonType);
        }
      }
    }
    /// <summary>
    /// Rewrites d.Year &lt;op&gt; y into a range over an index on the DateTime d itself. Only the
    /// int Year member of DateTime qualifies, and the index must support range search.
    /// </summary>
    PhysicalOperator<T> ReadYearAccess(PhysicalOperator<T> source, Expression originalExpression, Expression key, ExpressionType comparisonType, Expression year, int orderKeyOrdinal) {
      if(key.NodeType != ExpressionType.MemberAccess || key.Type != typeof(int)) {
        return null;
      }
      var access = key as MemberExpression;
      if(access.Member.DeclaringType != typeof(DateTime)) {
        return null;
      }
      var name = access.Member.Name;
      if(name != "Year" && name != "get_Year") {
        return null;
      }
      key = access.Expression;
      var hint = Hints.ReadHint(ref key);
      if(hint == IndexingHint.NotIndexed) {
        return null;
      }
      var indexSource = source.FindIndex(key, hint.IndexShouldBeCreated());
      if(indexSource.IsEmpty) {
        if(hint.IsIndexingForcer()) {
          throw IndexingForcerFailed(originalExpression);
        }
        return null;
      }
      if(!indexSource.Definition.Algorithm.SupportsRangeSearch) {
        if(hint.IsIndexingForcer()) {
          throw new QueryOptimizationException(EMOptimization.LogOp_IndexDoesntSupportRangeSearch.InvariantFormat(key, indexSource.Definition.Algorithm));
        }
        return null;
      }
      var order = GetOrder(orderKeyOrdinal);
      // Example mapping: == y becomes [start of y, start of y+1), > y becomes >= start of y+1, >=
      // y becomes >= start of y, < y becomes < start of y, and <= y becomes < start of y+1.
      switch(comparisonType) {
        case ExpressionType.Equal:
          return CreateSegment(indexSource, ExpressionTools.StartOfYear(year), true, ExpressionTools.StartOfNextYear(year), false, order);
        case ExpressionType.GreaterThan:
          return CreateRayOp(indexSource, ExpressionTools.StartOfNextYear(year), true, true, order);
        case ExpressionType.GreaterThanOrEqual:
          return CreateRayOp(indexSource, ExpressionTools.StartOfYear(year), true, true, order);
        case ExpressionType.LessThan:
          return CreateRayOp(indexSource, ExpressionTools.StartOfYear(year), false, false, order);
        case ExpressionType.LessThanOrEqual:
          return CreateRayOp(indexSource, ExpressionTools.StartOfNextYear(year), false, false, order);
        default:
          throw Error.UnexpectedEnumValue(comparisonType);
      }
    }
    /// <summary>
    /// Both sides are compiled from the same source, with the right side taking the next order key.
    /// An intersection merge is tried first. If that fails, the indexes created for the right side
    /// are freed, and the right side is applied as a further filter on top of the left result,
    /// where it may fold into a sequence scan.
    /// </summary>
    PhysicalOperator<T> ReadAndAlso(PhysicalOperator<T> source, Expression expression, int orderKeyOrdinal) {
      if(expression.NodeType != ExpressionType.AndAlso) {
        return null;
      }
      var e = (BinaryExpression)expression;
      var resultLeft = ReadPredicate(source, e.Left, orderKeyOrdinal);
      var resultRight = ReadPredicate(source, e.Right, orderKeyOrdinal + 1);
      var merge = resultLeft.TryMerge(resultRight, MergeType.Intersection);
      if(merge != null) {
        return merge;
      }
      // else - couldn't merge. continue reading the 'and'
      resultRight.FreeCreatedIndexes();
      return ReadPredicate(resultLeft, e.Right, orderKeyOrdinal + 1);
    }
    /// <summary>
    /// Compiles both operands with the same ordinal and hands them to the merge function. The
    /// finally blocks free the created indexes of both sides whenever no merged operator comes
    /// back, including when reading or merging throws, because result is set only on success.
    /// </summary>
    PhysicalOperator<T> TryMerge(PhysicalOperator<T> source, BinaryExpression expression, int orderKeyOrdinal, Func<PhysicalOperator<T>, PhysicalOperator<T>, PhysicalOperator<T>> tryMergeFunc) {
      PhysicalOperator<T> result = null;
      var resultLeft = ReadPredicate(source, expression.Left, orderKeyOrdinal);
      try {
        var resultRight = ReadPredicate(source, expression.Right, orderKeyOrdinal);
        try {
          return result = tryMergeFunc(resultLeft, resultRight);
        } finally {
          if(result == null) // did NOT successfully merge expressions
        {
            resultRight.FreeCreatedIndexes();
          }
        }
      } finally {
        if(result == null) // did NOT successfully merge expressions
        {
          resultLeft.FreeCreatedIndexes();
        }
      }
    }
    /// <summary>
    /// First a general union merge is tried. If that fails, a union of two index scans over the
    /// same definition is tried, with ordinal -1 so neither side asks for ordering. Null means
    /// neither worked, and ReadPredicate then moves on to later readers and finally a sequence
    /// scan.
    /// </summary>
    PhysicalOperator<T> ReadOrElse(PhysicalOperator<T> source, Expression expression, int orderKeyOrdinal) {
      if(expression.NodeType != ExpressionType.OrElse) {
        return null;
      }
      var e = (BinaryExpression)expression;
      var result = TryMerge(source, e, orderKeyOrdinal, (left, right) => left.TryMerge(right, MergeType.Union));
      if(result == null) {
        result = TryMerge(source, e, -1, (left, right) => {
          var leftIndexScan = left as IndexScanOp<T>;
          var rightIndexScan = right as IndexScanOp<T>;
          if(leftIndexScan == null || rightIndexScan == null) {
            return null;
          }
          if(leftIndexScan.IndexSource.Definition != rightIndexScan.IndexSource.Definition) {
            return null;
          }
          return CreateUnion(leftIndexScan, rightIndexScan);
        });
      }
        
      return result;
    }
    PhysicalOperator<T> ReadStartsWith(PhysicalOperator<T> source, Expression expr, int orderKeyOrdinal) {
      // Hints are read twice: once around the whole call and once around the string receiver,
      // which becomes the index key.
      var hint = Hints.ReadHint(ref expr);
      if(hint == IndexingHint.NotIndexed) {
        return null;
      }
      
      if(expr.NodeType != ExpressionType.Call) {
        return null;
      }
      MethodCallExpression methodCall = expr as MethodCallExpression;
      if(methodCall.Method.DeclaringType != typeof(string) || methodCall.Method.Name != "StartsWith") {
        return null;
      }
      expr = methodCall.Object;
      hint = Hints.ReadHint(ref expr);
      if(hint == IndexingHint.NotIndexed) {
        return null;
      }
      var indexSource = source.FindIndex(expr, hint.IndexShouldBeCreated());
      if(indexSource.IsEmpty) {
        if(hint.IsIndexingForcer()) {
          throw IndexingForcerFailed(expr);
        }
        return null;
      }
      if(!indexSource.Definition.Algorithm.SupportsStartsWith) {
        if(hint.IsIndexingForcer()) {
          throw new QueryOptimizationException(EMOptimization.LogOp_IndexDoesntSupportStartsWith.InvariantFormat(expr, indexSource.Definition.Algorithm));
        }
        return null;
      }
      // With a StringComparison argument, only a constant CurrentCulture is accepted, or
      // InvariantCulture when the index locale is the invariant culture. A comparison that is not
      // a constant is rejected.
      if(methodCall.Arguments.Count == 2) {
        var comparisonArgument = methodCall.Arguments[1] as ConstantExpression;
        if(comparisonArgument == null) {
          return null;
        }
        var comparisonType = (StringComparison)comparisonArgument.Value;
        if(! (comparisonType == StringComparison.CurrentCulture ||
            (comparisonType == StringComparison.InvariantCulture && indexSource.Definition.Locale == CultureInfo.InvariantCulture))) {
          // it's an option that are not matching either Definition.Compare or Definition.Locale or both
          return null;
        }
      } else if(methodCall.Arguments.Count == 3) {
        // not supported, as we don't create indexes based on ignore case and culture
        return null;
      }
      // The prefix argument is turned into a constant string through ToConst.
      return new StartsWithIndexScan<T>(indexSource, methodCall.Arguments[0].ToConst<string>(), GetOrder(orderKeyOrdinal));
    }

    /// <summary>
    /// Accepts two forms of Contains: the instance form values.Contains(x.K) and the static form
    /// Contains(values, x.K). In both, values must be a sequence of the key's type that does not
    /// reference the parameter, and the key must reference it.
    /// </summary>
    PhysicalOperator<T> ReadIn(PhysicalOperator<T> source, Expression expression, int orderKeyOrdinal) {
      if(expression.NodeType != ExpressionType.Call) {
        return null;
      }
      var method = expression as MethodCallExpression;
      if(method.Method.Name != "Contains") {
        return null;
      }
      Expression values, key;
      if(method.Object != null && method.Arguments.Count == 1 && typeof(IEnumerable<>).MakeGenericType(method.Arguments[0].Type).IsAssignableFrom(method.Object.Type) && !IsParamDependent(method.Object) && IsParamDependent(method.Arguments[0])) {
        values = method.Object;
        key = method.Arguments[0];
      } else if(method.Method.IsStatic && method.Arguments.Count == 2 && typeof(IEnumerable<>).MakeGenericType(method.Arguments[1].Type).IsAssignableFrom(method.Arguments[0].Type) && !IsParamDependent(method.Arguments[0]) && IsParamDependent(method.Arguments[1])) {
        values = method.Arguments[0];
        key = method.Arguments[1];
      } else {
        return null;
      }
      var hint = Hints.ReadHint(ref key);
      if(hint == IndexingHint.NotIndexed) {
        return null;
      }
      var indexSource = source.FindIndex(key, hint.IndexShouldBeCreated());
      if(indexSource.IsEmpty) {
        if(hint.IsIndexingForcer()) {
          throw IndexingForcerFailed(expression);
        }
        return null;
      }
      return CreateContainsOp(indexSource, values, method.Method, GetOrder(orderKeyOrdinal));
    }

    /// <summary>
    /// Original order when preserving, null when there are no preferred keys, otherwise a
    /// PreferredOrder over those keys. Only a non-null result stays cached, so the null case is
    /// recomputed on each call.
    /// </summary>
    OperatorOrder ISelection.Order {
      get {
        if(_opOrder == null) {
          if(PreserveOriginalOrder) {
            _opOrder = OperatorOrder.Original;
          } else if(PreferredOrder == null || PreferredOrder.Keys.Count == 0) {
            _opOrder = null;
          } else {
            _opOrder = new PreferredOrder(new System.Collections.ObjectModel.ReadOnlyCollection<IKeyComponent>(PreferredOrder.Keys.Cast<IKeyComponent>().ToList()));
          }
        }
        return _opOrder;
      }
    }
    bool ISelection.SupportsPreferredOrder { get { return true; } }
    /// <summary>
    /// Reusing the existing Function when the same lambda instance is passed keeps the reference
    /// check below true, so an unchanged clone returns this.
    /// </summary>
    ISelection ISelection.Clone(IOperator source, LambdaExpression predicate) {
      var newPredicate = predicate == Predicate.Expression ? Predicate : new Function<T, bool>(predicate);
      if(source == this.Source && newPredicate == this.Predicate) {
        return this;
      }
      return new Selection<T>(source as LogicalOperator<T>, newPredicate, this.PreserveOriginalOrder, this.PreferredOrder);
    }
    /// <summary>
    /// A null order clears both original-order mode and the preferred order, Original switches to
    /// original-order mode, and anything else is taken as preferred keys. Each branch returns this
    /// when nothing changes.
    /// </summary>
    ISelection ISelection.ApplyOrder(OperatorOrder order) {
      if(order == null) {
        if(!this.PreserveOriginalOrder && this.PreferredOrder == null) {
          return this;
        }
        return new Selection<T>(this.Source, this.Predicate, false, null);
      } 
      if(order == OperatorOrder.Original) {
        if(this.PreserveOriginalOrder) {
          return this;
        }
        return new Selection<T>(this.Source, this.Predicate, true, null);
      }

      var newOrder = new ResultOrder<T>((IEnumerable<IKeyComponent>)((PreferredOrder)order).Keys);
      if(this.PreferredOrder == newOrder) {
        return this;
      }
      return new Selection<T>(Source, Predicate, false, newOrder);
    }

    /// <summary>
    /// Rebinds to a new source while keeping the predicate and both order settings.
    /// </summary>
    protected override LogicalOperator<T> Clone(LogicalOperator<T> newSource) {
    Argument.NotNull(newSource, "newSource");
      return new Selection<T>(newSource, Predicate, PreserveOriginalOrder, this.PreferredOrder);
    }
  }
}

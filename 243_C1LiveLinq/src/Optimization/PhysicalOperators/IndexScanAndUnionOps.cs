/*
 * Physical operators over index scans: a prefix scan on string keys, and a union of two scans with
 * the same key type. The prefix scan turns the current prefix value into an index query and a
 * StartsWith predicate. The union ORs both scans' predicates, enumerates their combined results,
 * and forwards index cleanup to both scans.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Comparers;

namespace C1.LiveLinq.Optimization.PhysicalOperators
{
  internal class StartsWithIndexScan<T> : IndexScanOp<T, string>
  {
    private readonly Constant<string> _value;
    private string _lastValue;
    private IndexQuery<T> _lastQuery;

    public StartsWithIndexScan(IndexSource<T> indexSource, Constant<string> value, Order order)
      : base(indexSource, order)
    {
      _value = value;
    }

    protected override IEnumerator<T> ApplyUnion(IndexScanOp<T, string> other)
    {
      // The roles are reversed, so the other scan's Union combines the two.
      return other.Union(this);
    }

    public override IndexQuery<T> GetQuery()
    {
      string v = _value.Eval();
      // The constant is evaluated on every call, but a new lookup runs only when its value differs
      // from the last one.
      if (_lastQuery == null || _lastValue != v)
      {
        _lastQuery = GetScanner().FindStartingWith(v, _keyPredicate, KeyOrder);
        _lastValue = v;
      }
      return _lastQuery;
    }

    Function<T, bool> _predicate;
    public override Function<T, bool> Predicate
    {
      get
      {
        if (_predicate == null)
        {
          // Builds key.StartsWith(value), with the index key body and the constant's expression
          // substituted in. It is built once and cached.
          Expression body = Lambda.ExtractBody<string, string, bool>((str, value) => str.StartsWith(value),
            KeyBody, _value.Expression);
          _predicate = CreateKeyPredicate(body);
        }
        return _predicate;
      }
    }
  }


  internal sealed class UnionPhysicalOp<T, TKey> : PhysicalOperator<T>
  {
    private readonly IndexScanOp<T, TKey> _left;
    private readonly IndexScanOp<T, TKey> _right;

    public UnionPhysicalOp(IndexScanOp<T, TKey> left, IndexScanOp<T, TKey> right)
    {
      _left = left;
      _right = right;
    }

    Function<T, bool> _predicate;
    public override Function<T, bool> Predicate
    {
      get
      {
        if (_predicate == null)
        {
          // The combined predicate reuses the left scan's parameter, so the right body must be
          // expressed over that same parameter.
          Expression body = Expression.OrElse(_left.Predicate.Body, _right.Predicate.Body);
          _predicate = new Function<T, bool>(body, _left.Predicate.Parameter);
        }
        return _predicate;
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is internal implementation")]
    public override IEnumerator<T> GetEnumerator()
    {
      return _left.Union(_right);
    }

    protected override IndexSource<T> FindIndexCore(LambdaExpression keySelector, bool shouldBe)
    {
      // A union exposes no index of its own, so every lookup gets the empty index source.
      return IndexSource<T>.Empty;
    }

    public override void FreeCreatedIndexes()
    {
      _left.FreeCreatedIndexes();
      _right.FreeCreatedIndexes();
    }
  }
}

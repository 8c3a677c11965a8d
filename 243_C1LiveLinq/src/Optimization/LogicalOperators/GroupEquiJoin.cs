using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Comparers;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;
using Expression = System.Linq.Expressions.Expression;

namespace C1.LiveLinq.Optimization.LogicalOperators
{
	/// <summary>
	/// Represents an equijoin operator that, for each element in the outer sequence, groups to it all the elements in
	/// the inner sequence with matching key, and calls a function, for each outer element and its group, to produce the results.
	/// </summary>
	/// <typeparam name="TOuter">Type of the outer element.</typeparam>
	/// <typeparam name="TInner">Type of the inner element.</typeparam>
	/// <typeparam name="TKey">Type of the join key.</typeparam>
	/// <typeparam name="TResult">Type of the result.</typeparam>
	internal sealed class GroupEquiJoin<TOuter, TInner, TKey, TResult> : EquiJoinBase<TOuter, TInner, TKey, TResult>
	{
		/// <summary>
		/// The result-selector function.
		/// </summary>
		public Function<TOuter, IEnumerable<TInner>, TResult> ResultSelector { get; private set; }

		/// <inheritdoc />
		public override LambdaExpression GetResultSelector()
		{
			return ResultSelector.Expression;
		}

		/// <summary>
		/// The reverse of the result selector function.
		/// </summary>
		private Function<IEnumerable<TInner>, TOuter, TResult> _reversedResultSelector;

		private Function<IEnumerable<TInner>, TOuter, TResult> ReversedResultSelector
		{
			get
			{
				// Created on first use. Only the path where the inner side has an index needs it.
				if (_reversedResultSelector == null)
				{
					_reversedResultSelector = ResultSelector.AsReversed();
				}
				return _reversedResultSelector;
			}
		}

		/// <summary>
		/// The inverse of the result selector function by the outer parameter.
		/// </summary>
		private Function<TResult, TOuter> _outerInvertedResultSelector;

		/// <summary>
		/// A flag indicating whether the inverse of result selector function by the outer parameter has been computed.
		/// </summary>
		private bool _outerInvertedResultSelectorComputed;

		/// <summary>
		/// Gets the inverse of result selector function by the outer parameter.
		/// </summary>
		internal override Function<TResult, TOuter> OuterInvertedResultSelector
		{
			get
			{
				// A separate flag is kept because the inversion may return null. A null check
				// alone would retry the inversion on every access.
				if (!_outerInvertedResultSelectorComputed)
				{
					_outerInvertedResultSelector = ResultSelector.InvertParameter1();
					_outerInvertedResultSelectorComputed = true;
				}
				return _outerInvertedResultSelector;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupEquiJoin{TOuter, TInner, TKey, TResult}"/> class.
		/// </summary>
		/// <param name="outer">Logical operator of the outer sequence.</param>
		/// <param name="inner">Logical operator of the inner sequence.</param>
		/// <param name="outerKeySelector">Function that extracts the key from an element of the outer sequence.</param>
		/// <param name="innerKeySelector">Function that extracts the key from an element of the inner sequence.</param>
		/// <param name="resultSelector">Function to create result elements from an element of the outer sequence and its
		/// grouping of elements from inner sequence.</param>
		/// <param name="keyOrder">Order in which the join produces elements.</param>
		public GroupEquiJoin(IEnumerable<TOuter> outer, IEnumerable<TInner> inner,
			Expression<Func<TOuter, TKey>> outerKeySelector, Expression<Func<TInner, TKey>> innerKeySelector,
			Expression<Func<TOuter, IEnumerable<TInner>, TResult>> resultSelector, Order keyOrder)
			: this(
				Argument.ArgNotNull(outer, "outer").AsLogicalOperator(),
				Argument.ArgNotNull(inner, "inner").AsLogicalOperator(),
				Argument.ArgNotNull(outerKeySelector, "outerKeySelector").ToFunc(),
				Argument.ArgNotNull(innerKeySelector, "innerKeySelector").ToFunc(),
				Argument.ArgNotNull(resultSelector, "resultSelector").ToFunc(),
				keyOrder
			)
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupEquiJoin{TOuter, TInner, TKey, TResult}"/> class.
		/// </summary>
		/// <param name="outer">Logical operator of the outer sequence.</param>
		/// <param name="inner">Logical operator of the inner sequence.</param>
		/// <param name="outerKeySelector">Function that extracts the key from an element of the outer sequence.</param>
		/// <param name="innerKeySelector">Function that extracts the key from an element of the inner sequence.</param>
		/// <param name="resultSelector">Function to create result elements from an element of the outer sequence and its
		/// grouping of elements from inner sequence.</param>
		/// <param name="keyOrder">Order in which the join produces elements.</param>
		public GroupEquiJoin(LogicalOperator<TOuter> outer, LogicalOperator<TInner> inner, Function<TOuter, TKey> outerKeySelector,
			Function<TInner, TKey> innerKeySelector, Function<TOuter, IEnumerable<TInner>, TResult> resultSelector, Order keyOrder)
			:
				base(OperatorType.Join,
					new Side<TOuter>(
						Argument.ArgNotNull(outer, "outer"),
						Argument.ArgNotNull(outerKeySelector, "outerKeySelector")),
					new Side<TInner>(
						Argument.ArgNotNull(inner, "inner"),
						Argument.ArgNotNull(innerKeySelector, "innerKeySelector")),
					keyOrder
				)
		{
			Argument.NotNull(resultSelector, "resultSelector");

			ResultSelector = resultSelector;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupEquiJoin{TOuter, TInner, TKey, TResult}"/> class.
		/// </summary>
		/// <param name="outer">Sequence and key selector pair for the outer sequence.</param>
		/// <param name="inner">Sequence and key selector pair for the inner sequence.</param>
		/// <param name="resultSelector">Function to create result elements from an element of the outer sequence and its
		/// grouping of elements from inner sequence.</param>
		/// <param name="keyOrder">Order in which the join produces elements.</param>
		internal GroupEquiJoin(Side<TOuter> outer, Side<TInner> inner,
			Function<TOuter, IEnumerable<TInner>, TResult> resultSelector, Order keyOrder)
			: base(OperatorType.Join, outer, inner, keyOrder)
		{
			ResultSelector = resultSelector;
		}

		/// <inheritdoc />
		public override ResultOrder<TResult> Order
		{
			get
			{
				// Order is only known after compiling, because it depends on which index path was
				// chosen.
				EnsureCompiled();
				return _order;
			}
		}

		/// <inheritdoc />
		public override IEnumerator<TResult> GetEnumerator()
		{
			EnsureCompiled();
			return _compiled.GetEnumerator();
		}

		/// <summary>
		/// Ensure that the collection has been computed.
		/// </summary>
		private void EnsureCompiled()
		{
			// Rebuilds when nothing is compiled yet, when either side's indexes changed, or when
			// the current culture is a different object. The culture check matters because key
			// comparers are built for a specific culture. The culture is compared by reference, so
			// an equal but separate CultureInfo instance also forces a rebuild.
			if (_compiled == null || _outer.HaveIndexesChanged || _inner.HaveIndexesChanged ||
				! ReferenceEquals(_lastLocale, CultureInfo.CurrentCulture))
			{
				_compiled = Compile();
				// The index versions and the culture are recorded only after Compile returns. If
				// Compile throws, the next call tries again.
				_outer.UpdateIndexesVersion();
				_inner.UpdateIndexesVersion();
				_lastLocale = CultureInfo.CurrentCulture;
			}
		}

		/// <summary>
		/// The group-join result sequence.
		/// </summary>
		IEnumerable<TResult> _compiled;

		/// <summary>
		/// The RedBlack tree group-join collection.
		/// </summary>
		IEnumerable<TResult> _rbGroupJoin;

		/// <summary>
		/// Last locale used in processing.
		/// </summary>
		private CultureInfo _lastLocale;

		/// <summary>
		/// The result order.
		/// </summary>
		ResultOrder<TResult> _order;

		/// <summary>
		/// Creates an in-memory collection that contains the join results.
		/// </summary>
		private IEnumerable<TResult> Compile()
		{
			// Cleared first so that no order from an earlier compile remains. Paths that promise
			// no order leave it null.
			_order = null;
			var outerContext = _outer.Compile();
			var innerContext = _inner.Compile();

			IEnumerable<TResult> result;

			// Special optimizations when key selector keys line up with indexes.
			if (outerContext.Index == null)
			{
				if (innerContext.Index == null)
				{
					// The default implementation:
					if (KeyOrder == C1.LiveLinq.Order.Unordered)
					{
						// Enumerable.GroupJoin keeps the outer order and yields every outer
						// element, including those with an empty group. _order stays null because
						// no key order is promised.
						return outerContext.Source.GroupJoin(
							innerContext.Source,
							outerContext.KeySelector.AsDelegate(),
							innerContext.KeySelector.AsDelegate(),
							ResultSelector.AsDelegate()
						);
					}
					
					// The order is derived from the outer key selector, with no inner key
					// selector, because the merge runs in the order of the outer keys.
					_order = ResultOrder<TResult>.OfEquiJoin<IEnumerable<TInner>, TOuter, TResult, TKey>(
						KeyOrder,
						_outer.KeySelector,
						null,
						ResultSelector);

					// Built once per instance. Later compiles on this path return the same
					// sequence without rebuilding it.
					if (_rbGroupJoin == null)
					{
						// Use the outer key comparer to attain compatible ordering
						var rbOuter = _outer.KeySelector.Expression.CreateKeyComparer(true, CultureInfo.CurrentCulture);

						_rbGroupJoin = Algorithms.RBGroupMergeJoin(
							_outer.Source,
							_inner.Source,
							_outer.KeySelector.AsDelegate(),
							_inner.KeySelector.AsDelegate(),
							rbOuter,
							KeyOrder == C1.LiveLinq.Order.Ascending,
							ResultSelector.AsDelegate()
						);
					}
					
					return _rbGroupJoin;
				}

				// Inner has index:
				var joinOptions = new JoinOptions<IEnumerable<TInner>, TOuter, TResult>(ReversedResultSelector, KeyOrder);

				result = innerContext.Index.GroupJoin(outerContext.Source, outerContext.KeySelector, joinOptions);
			}
			else
			{
				// The outer index drives this join, so the result selector is used in its original
				// parameter order.
				var joinOptions = new JoinOptions<TOuter, IEnumerable<TInner>, TResult>(ResultSelector, JoinOperator.Equal, KeyOrder);

				if (innerContext.Index == null)
				{
					result = outerContext.Index.GroupJoin(innerContext.Source, innerContext.KeySelector, joinOptions);
				}
				else
				{
					result = outerContext.Index.GroupJoin(innerContext.Index, joinOptions);
				}
			}

			// Index joins may report their own ordering. Results that are not IOrderedSequence
			// leave _order null.
			IOrderedSequence<TResult> orderedResult = result as IOrderedSequence<TResult>;
			if (orderedResult != null)
			{
				_order = orderedResult.Order;
			}
			return result;
		}

		/// <inheritdoc />
		public override IBinaryOperator Clone(IOperator outer, IOperator inner)
		{
			// Returns the same instance when both sources are unchanged, so callers can use a
			// reference comparison to detect that nothing was rewritten.
			if (ReferenceEquals(Outer.Source, outer) && ReferenceEquals(Inner.Source, inner))
			{
				return this;
			}

			return new GroupEquiJoin<TOuter, TInner, TKey, TResult>(outer as LogicalOperator<TOuter>, inner as LogicalOperator<TInner>,
				Outer.KeySelector, Inner.KeySelector, ResultSelector, KeyOrder);
		}

		/// <inheritdoc />
		public override IJoin ApplyKeyOrder(Order keyOrder)
		{
			if (keyOrder == KeyOrder)
			{
				return this;
			}
			else
			{
				// The internal constructor reuses the existing sides unchanged, and only the key
				// order differs.
				return new GroupEquiJoin<TOuter, TInner, TKey, TResult>(_outer, _inner, ResultSelector, keyOrder);
			}
		}
	}
}

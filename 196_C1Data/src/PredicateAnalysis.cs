/*
 * Decides whether one lambda predicate covers another, meaning every item accepted by the narrower
 * sub predicate also passes the wider one, and compares two filter lists by set equality. Both
 * predicate bodies are walked together. Structurally equal subtrees match at once; otherwise the
 * sub predicate's node is pushed on a stack so the binary visitor can pair it with the wider
 * predicate's node. Binary comparisons are first rewritten so the constant sits on the right.
 * Their left sides must then be equal before the constants are compared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;

namespace C1.Data
{
	static class PredicateAnalysis
	{
		public static bool Includes(LambdaExpression predicate, LambdaExpression subPredicate)
		{
			if (predicate == null)
				throw new ArgumentNullException("predicate");
			if (subPredicate == null)
				throw new ArgumentNullException("subPredicate");

			// Parameter lists of different lengths cannot be mapped onto each other, so they are
			// rejected before the visitor runs.
			if (predicate.Parameters.Count != subPredicate.Parameters.Count)
				throw new ArgumentException();

			return new PredicateIncludes().Includes(predicate, subPredicate);
		}

		public static bool Includes<T>(IEnumerable<IItemFilter<T>> superFilters, IEnumerable<IItemFilter<T>> subFilters)
		{
			// True when each super filter includes at least one sub filter, so an empty super list
			// yields true. Each filter's Expression must be a LambdaExpression or the cast throws.
			return !superFilters.Any(f1 => !subFilters.Any(f2 => Includes((LambdaExpression)f1.Expression, (LambdaExpression)f2.Expression)));
		}

		public static bool Match<T>(IEnumerable<IItemFilter<T>> lhs, IEnumerable<IItemFilter<T>> rhs)
		{
			var filtersLhs = lhs.Select(f => f.Expression);
			var filtersRhs = rhs.Select(f => f.Expression);
			var comparer = new ExpressionEqualityComparer(ExpressionComparisonOptions.ParametersByIndex);
			// Duplicates collapse in the set, so the list [a, a] matches [a]. The comparer uses
			// the same options as the visitor.
			var hashSet = new HashSet<Expression>(filtersLhs, comparer);
			return hashSet.SetEquals(filtersRhs);
		}

		class PredicateIncludes : ExpressionVisitor<bool>
		{
			private ExpressionEqualityComparer _equalityComparer = new ExpressionEqualityComparer(ExpressionComparisonOptions.ParametersByIndex);
			private Dictionary<ParameterExpression, int> _predicateParameterMap;
			private Dictionary<ParameterExpression, int> _subPredicateParameterMap;
			/// <summary>
			/// Holds the sub predicate node paired with the node currently being visited, so
			/// VisitBinary can read its counterpart with Peek.
			/// </summary>
			private Stack<Expression> _currentSubPredicateExpression = new Stack<Expression>();

			private bool ExpressionsEqual(Expression x, Expression y)
			{
				return _equalityComparer.Equals(x, _predicateParameterMap, y, _subPredicateParameterMap);
			}

			public bool Includes(LambdaExpression predicate, LambdaExpression subPredicate)
			{
				_predicateParameterMap = predicate.GetParametersMap();
				_subPredicateParameterMap = subPredicate.GetParametersMap();

				// visit on concurrently on both predicates, to isolate subpredicate structural matching
				return Visit(predicate.Body, subPredicate.Body);
			}

			private bool Visit(Expression x, Expression y)
			{
				// Equal subtrees need no further analysis. Otherwise the pair is pushed and x is
				// dispatched, and only binary nodes can then return true.
				if (_equalityComparer.Equals(x, _predicateParameterMap, y, _subPredicateParameterMap))
					return true;

				_currentSubPredicateExpression.Push(y);
				try
				{
					return Visit(x);
				}
				finally
				{
					_currentSubPredicateExpression.Pop();
				}
			}

			protected override bool DefaultVisit(Expression x)
			{
				// Any node kind without its own override cannot be shown to include its
				// counterpart.
				return false;
			}

			protected override bool VisitBinary(BinaryExpression x)
			{
				var subPredicateBinaryExpression = _currentSubPredicateExpression.Peek() as BinaryExpression;
				if (subPredicateBinaryExpression == null)
					return false;

				// Example: 10 <= x.Age becomes x.Age >= 10. If neither side is a constant, or the
				// operator has no reversal, null results and the check fails.
				x = WithConstantOnRight(x);
				subPredicateBinaryExpression = WithConstantOnRight(subPredicateBinaryExpression);

				// the left sides of the binary expressions must be structurally equal
				if (x == null || subPredicateBinaryExpression == null || !ExpressionsEqual(x.Left, subPredicateBinaryExpression.Left))
					return false;

				if (ExpressionsEqual(x, subPredicateBinaryExpression))
					return true;

				return BinaryIncludes(x.NodeType, x.Right, subPredicateBinaryExpression.NodeType, subPredicateBinaryExpression.Right);
			}

			private BinaryExpression WithConstantOnRight(BinaryExpression expr)
			{
				if (expr.Right.StripConversion().NodeType == ExpressionType.Constant)
					return expr;

				if (expr.Left.StripConversion().NodeType == ExpressionType.Constant)
				{
					var reversed = ReverseType(expr.NodeType);
					if (reversed != null)
						return Expression.MakeBinary(reversed.Value, expr.Right, expr.Left, expr.IsLiftedToNull, expr.Method, expr.Conversion);
				}

				return null;
			}

			private ExpressionType? ReverseType(ExpressionType type)
			{
				switch (type)
				{
					case ExpressionType.Equal:
						return ExpressionType.Equal;
					case ExpressionType.NotEqual:
						return ExpressionType.NotEqual;
					case ExpressionType.GreaterThan:
						return ExpressionType.LessThan;
					case ExpressionType.GreaterThanOrEqual:
						return ExpressionType.LessThanOrEqual;
					case ExpressionType.LessThan:
						return ExpressionType.GreaterThan;
					case ExpressionType.LessThanOrEqual:
						return ExpressionType.GreaterThanOrEqual;
					default:				
						return null;
				}
			}

			private bool BinaryIncludes(ExpressionType operator1, Expression operand1, ExpressionType operator2, Expression operand2)
			{
				switch (operator1)
				{
					case ExpressionType.Equal:
						if (operator2 == ExpressionType.Equal)
							return ExpressionsEqual(operand1, operand2);
						break;

					case ExpressionType.GreaterThan:
					case ExpressionType.GreaterThanOrEqual:
						if (operator2 == ExpressionType.Equal || operator2 == ExpressionType.GreaterThan || operator2 == ExpressionType.GreaterThanOrEqual)
						{
							var result = Compare(operand1, operand2);
							// Example: the predicate x.Age > 5 with the sub predicate x.Age >= 10
							// compares 5 to 10, gets a negative result and returns true. A result
							// of 0 passes unless the predicate is strict GreaterThan and the sub
							// predicate is not.
							if (operator1 == ExpressionType.GreaterThan && operator2 != ExpressionType.GreaterThan)
								return result < 0;
							return result <= 0;
						}
						break;

				}

				// Every other operator pair, including LessThan forms in the predicate, returns
				// false.
				return false;
			}

			private int? Compare(Expression a, Expression b)
			{
				var ca = a.StripConversion() as ConstantExpression;
				var cb = b.StripConversion() as ConstantExpression;

				if (ca != null && cb != null)
				{
					try
					{
						return Comparer.Default.Compare(ca.Value, cb.Value);
					}
					catch { }
				}

				// A null result comes from non-constant operands or from a comparison that threw.
				// With null, both lifted comparisons in BinaryIncludes are false.
				return null;
			}
		}
	}
}

/*
 * Builds item filters that pair a predicate expression with a matching delegate, and merges
 * several filters into one predicate expression. The single-expression and Function overloads all
 * end in the two-argument Create, which takes the expression from Function.Expression and the
 * delegate from AsDelegate. ToPredicateExpression puts a given item expression in place of each
 * filter's lambda parameter and joins the bodies with AndAlso.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using C1.LiveLinq;
using C1.LiveLinq.Expressions;

namespace C1.Data
{
	internal static class ItemFilter
	{
		public static IItemFilter<T> Create<T>(Expression<Func<T, bool>> expression, Func<T, bool> passesFilter)
		{
			return new ItemFilterImpl<T>()
				{
					_expression = expression,
					_passesFilter = passesFilter
				};
		}

		public static IItemFilter<T> Create<T>(Expression<Func<T, bool>> expression)
		{
			return Create<T>(new Function<T, bool>(expression));
		}

		public static IItemFilter<T> Create<T>(Function<T, bool> predicate)
		{
			return Create<T>(predicate.Expression, predicate.AsDelegate());
		}

		public static Func<TParam, IItemFilter<T>> CreateFactory<TParam, T>(
			Func<TParam, Expression<Func<T, bool>>> expression, Func<TParam, Func<T, bool>> passesFilter)
		{
			// Neither part is built until a parameter arrives, and both selectors get that same
			// parameter.
			return (TParam param) =>
				Create<T>(expression(param), passesFilter(param));
		}

		public static Expression ToPredicateExpression<T>(Expression item, IEnumerable<IItemFilter<T>> filters)
		{
			Expression result = null;
			foreach (var filter in filters)
			{
				// Each filter's own parameter is replaced by the shared item expression, so every
				// body tests the same element.
				Expression current = filter.Expression.Body.Replace(filter.Expression.Parameters[0], item);
				// The first filter starts the chain; filters a, b, c give ((a && b) && c). With no
				// filters the result stays null.
				if (result == null)
				{
					result = current;
				}
				else
				{
					result = Expression.AndAlso(result, current);
				}
			}
			return result;
		}

		public static Expression<Func<T, bool>> ToPredicateExpression<T>(IEnumerable<IItemFilter<T>> filters)
		{
			var param = Expression.Parameter(typeof(T), "x");
			return Expression.Lambda<Func<T, bool>>(ToPredicateExpression<T>(param, filters), param);
		}

		private class ItemFilterImpl<T> : IItemFilter<T>
		{
			internal Expression<Func<T, bool>> _expression;

			internal Func<T, bool> _passesFilter;

#region IItemFilter<T> メンバー

			public Expression<Func<T, bool>> Expression
			{
				get { return _expression; }
			}

			public bool PassesFilter(T item)
			{
				return _passesFilter(item);
			}

#endregion
		}
	}

}

/*
 * Extension helpers that run remote queries and build their ordering and paging. Execute wraps a
 * query in a pending IQueryResult whose cancel forwards to the action the query hands back.
 * OrderBy and Page apply order keys in sequence. PrepareOrderKey swaps a key whose type is not
 * comparable for one on that type's display property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using C1.LiveLinq;
using C1.LiveLinq.Expressions;

namespace C1.Data
{
	internal static class RemoteQuery
	{
		internal static void Execute<T>(this IRemoteQuery<T> query, QueryCallback<T> callback)
		{
			Action cancel;
			query.Execute(callback, out cancel);
		}

		internal static IQueryResult<T> Execute<T>(this IRemoteQuery<T> query)
		{
			// The lambda captures the variable, not its value, so cancelling calls the action
			// query.Execute stores into it afterwards.
			Action cancelold = () => { };
			QueryCallback<T> callback;
			var ret = QueryResult.Create<T>(() => cancelold(), out callback);
			query.Execute(callback, out cancelold);
			return ret;
		}

		internal static IRemoteQuery<T> OrderBy<T>(this IRemoteQuery<T> query,
			IEnumerable<IRemoteQueryOrderKey<T>> order)
		{
			var isFirst = true;
			foreach (var k in order)
			{
				// Only the first key passes false for useThenBy; each later key passes true.
				query = k.OrderBy(query, !isFirst);
				isFirst = false;
			}

			return query;
		}

		internal static IRemoteQuery<T> Page<T>(this IRemoteQuery<T> query,
			IEnumerable<IRemoteQueryOrderKey<T>> order, int index, int size)
		{
			query = query.OrderBy(order);
			// Index 2 with size 10 skips 20 items, then takes 10; index 0 skips nothing.
			if (index > 0)
			{
				query = query.Skip(index*size);
			}
			return query.Take(size);
		}

		internal static IRemoteQueryOrderKey<T> CreateOrderKey<T>(LambdaExpression keySelector, bool ascending)
		{
			return typeof(RemoteQueryOrderKey<,>).MakeGenericType(typeof(T), keySelector.Body.Type)
				.CreateInstance<IRemoteQueryOrderKey<T>>(keySelector, ascending);
		}

		internal static IRemoteQueryOrderKey<T> PrepareOrderKey<T>(IRemoteQueryOrderKey<T> key)
		{
			var type = key.KeySelector.Body.Type;
			if (type.ImplementsInterface(typeof(IComparable)) ||
				type.ImplementsInterface(typeof(IComparable<>).MakeGenericType(type)))
			{
				return key; // 比較可能型。
			}

			PropertyInfo prop;
			// With no display property found, the key is returned unchanged.
			if (!type.TryChooseDisplayProperty(out prop, true) || prop == null)
			{
				return key;
			}
			// The new selector reads the display property from the old body, keeping its parameter
			// and sort direction.
			return CreateOrderKey<T>(
				Expression.Lambda(
					Expression.Property(key.KeySelector.Body, prop),
					key.KeySelector.Parameters.Single()),
				key.Order == Order.Ascending);
		}

		internal static IEnumerable<IRemoteQueryOrderKey<T>> PrepareOrderKeys<T>(
			this IEnumerable<IRemoteQueryOrderKey<T>> keys)
		{
			return keys.Select(PrepareOrderKey<T>);
		}
	}
}

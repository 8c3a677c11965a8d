/*
 * ForEach extensions for sequences and dictionaries, running the action per element or per
 * key-value pair in enumeration order. A null collection or null action returns silently.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.Input.DbNavigator
{
	internal static class ListEx
	{
		public static void ForEach<T>(this IEnumerable<T> list, Action<T> action)
		{
			if (list == null || action == null)
			{
				return;
			}

			foreach (var item in list)
			{
				action(item);
			}
		}

		public static void ForEach<T1, T2>(this IDictionary<T1, T2> collection, Action<T1, T2> action)
		{
			if (collection == null || action == null)
			{
				return;
			}

			foreach (var item in collection)
			{
				action(item.Key, item.Value);
			}
		}
	}
}

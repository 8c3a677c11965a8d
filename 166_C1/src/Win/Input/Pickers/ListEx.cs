/*
 * Provides ForEach helpers for sequences and dictionaries that do nothing when the collection or
 * the action is null.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.Input.Pickers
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

        /// <summary>
        /// The dictionary form passes each key and value as separate arguments rather than as a
        /// KeyValuePair.
        /// </summary>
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

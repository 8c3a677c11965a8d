/*
 * Adds LINQ-style helpers to sequences: running an action on each item, taking a maximum that
 * yields zero for an empty sequence, and testing a collection for any of several values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.WinUI.Core
{
    internal static class IEnumerableEx
    {
        public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
        {
            foreach (T item in enumeration)
            {
                action(item);
            }
        }

        public static double MaxOrDefault<T>(this IEnumerable<T> enumeration, Func<T, double> selector)
        {
            // Max throws on an empty sequence, so the emptiness check returns 0 first; the
            // sequence is enumerated twice.
            if (!enumeration.Any())
                return 0;
            return enumeration.Max(selector);
        }

        public static int MaxOrDefault<T>(this IEnumerable<T> enumeration, Func<T, int> selector)
        {
            if (!enumeration.Any())
                return 0;
            return enumeration.Max(selector);
        }

        public static bool ContainsAny<T>(this ICollection<T> list, params T[] values)
        {
            foreach (var value in values)
            {
                if (list.Contains(value))
                    return true;
            }
            return false;
        }
    }
}

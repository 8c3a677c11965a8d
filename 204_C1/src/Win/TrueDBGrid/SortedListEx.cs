/*
 * Extension that returns the distinct values of a sorted list as a new hash set, or null when the
 * list is null.
 */
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.TrueDBGrid
{
    internal static class SortedListEx
    {
        internal static HashSet<TValue> GetUniqueValues<TKey, TValue>(this SortedList<TKey, TValue> list)
        {
            if (list != null)
                return new HashSet<TValue>(list.Values.OfType<TValue>().Distinct<TValue>());
            else
                return null;
        }
    }
}

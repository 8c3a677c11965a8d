// Written for the build: the comparer helpers the files use from C1.LiveLinq.Comparers (no part
// holds them); only the members the built files call.
using System;
using System.Collections.Generic;

namespace C1.LiveLinq.Comparers
{
    internal static class ComparerExtensions
    {
        private sealed class FuncComparer<T> : IComparer<T>
        {
            private readonly Func<T, T, int> _compare;

            public FuncComparer(Func<T, T, int> compare) { _compare = compare; }

            public int Compare(T x, T y) => _compare(x, y);
        }

        /// <summary>
        /// Compares items by their keys.
        /// </summary>
        public static IComparer<T> Project<T, TKey>(this IComparer<TKey> keyComparer, Func<T, TKey> keySelector) =>
            new FuncComparer<T>((x, y) => keyComparer.Compare(keySelector(x), keySelector(y)));
    }
}

// Written for the build: the comparer helpers the files use from C1.LiveLinq.Comparers (no part
// holds them); only the members the files call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;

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
        /// Compares with each comparer in turn; the first that tells the items apart decides.
        /// </summary>
        internal sealed class CompositeComparer<T> : IComparer<T>
        {
            private readonly IComparer<T>[] _comparers;

            public CompositeComparer(params IComparer<T>[] comparers)
            {
                Argument.NotNull(comparers, "comparers");
                _comparers = comparers;
            }

            public int Compare(T x, T y)
            {
                foreach (var comparer in _comparers)
                {
                    int result = comparer.Compare(x, y);
                    if (result != 0)
                        return result;
                }
                return 0;
            }
        }

        /// <summary>The opposite order of another comparer.</summary>
        internal sealed class ReverseComparer<T> : IComparer<T>
        {
            private readonly IComparer<T> _comparer;

            public ReverseComparer(IComparer<T> comparer)
            {
                Argument.NotNull(comparer, "comparer");
                _comparer = comparer;
            }

            public int Compare(T x, T y) => _comparer.Compare(y, x);
        }

        /// <summary>
        /// Compares items by their keys.
        /// </summary>
        public static IComparer<T> Project<T, TKey>(this IComparer<TKey> keyComparer, Func<T, TKey> keySelector) =>
            new FuncComparer<T>((x, y) => keyComparer.Compare(keySelector(x), keySelector(y)));

        public static IComparer<T> CreateComparer<T>(Func<T, T, int> compare) => new FuncComparer<T>(compare);

        /// <summary>This comparer, then next for items this one finds equal.</summary>
        public static IComparer<T> Add<T>(this IComparer<T> comparer, IComparer<T> next) => new CompositeComparer<T>(comparer, next);

        /// <summary>The opposite order.</summary>
        public static IComparer<T> Negate<T>(this IComparer<T> comparer) => new ReverseComparer<T>(comparer);

        public static bool Equal<T>(this IComparer<T> comparer, T x, T y) => comparer.Compare(x, y) == 0;

        /// <summary>
        /// The comparer keys of type T are ordered by: strings by the locale's rules, other types by their
        /// default order. With nullsFirst, null comes before every value, else after.
        /// </summary>
        public static IComparer<T> GetDefaultComparer<T>(bool nullsFirst, CultureInfo locale)
        {
            IComparer<T> comparer = typeof(T) == typeof(string)
                ? (IComparer<T>)StringComparer.Create(locale ?? CultureInfo.CurrentCulture, false)
                : Comparer<T>.Default;
            if (default(T) != null)
                return comparer;
            return new FuncComparer<T>((x, y) =>
            {
                if (x == null)
                    return y == null ? 0 : (nullsFirst ? -1 : 1);
                if (y == null)
                    return nullsFirst ? 1 : -1;
                return comparer.Compare(x, y);
            });
        }

        /// <summary>The comparer of the keys keySelector gives, in locale's order, nulls first.</summary>
        public static IComparer<TKey> CreateKeyComparer<T, TKey>(this Expression<Func<T, TKey>> keySelector, CultureInfo locale)
        {
            return GetDefaultComparer<TKey>(true, locale);
        }

        public static IComparer<TKey> CreateKeyComparer<T, TKey>(this Expression<Func<T, TKey>> keySelector, bool nullsFirst, CultureInfo locale)
        {
            return GetDefaultComparer<TKey>(nullsFirst, locale);
        }

        /// <summary>Items ordered by the keys keySelector gives (ascending or not), in locale's order.</summary>
        public static IComparer<T> CreateItemComparer<T, TKey>(this Func<T, TKey> keySelector, bool ascending, CultureInfo locale)
        {
            var comparer = GetDefaultComparer<TKey>(true, locale).Project(keySelector);
            return ascending ? comparer : new ReverseComparer<T>(comparer);
        }

        public static IComparer<T> CreateItemComparer<T, TKey>(this Func<T, TKey> keySelector, CultureInfo locale)
        {
            return keySelector.CreateItemComparer(true, locale);
        }
    }
}

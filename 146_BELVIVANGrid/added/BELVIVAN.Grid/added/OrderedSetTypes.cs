// Written for the build: the ordered-set interface and integer range that C1OrderedSet (160's, read into this
// assembly by BELVIVAN.Grid.csproj for the Excel export's row and column ranges) stands on. 160's Range<T> uses .NET 7
// generic math; this is its .NET Framework form for the integral types, with the same members.
using System;
using System.Collections.Generic;

namespace BELVIVAN.Core
{
    /// <summary>
    /// An ordered set of items that can be read by position.
    /// </summary>
    public interface IOrderedSet<T> : ICollection<T>
    {
        T this[int index] { get; }
    }

    /// <summary>
    /// A closed range [LowerBound, UpperBound] of integers.
    /// </summary>
    public class Range<T> : IComparable<Range<T>> where T : struct, IComparable<T>, IConvertible
    {
        public Range(T lowerBound, T upperBound)
        {
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public T LowerBound { get; }

        public T UpperBound { get; }

        /// <summary>
        /// Number of values in the range, both bounds included.
        /// </summary>
        public int Length => checked((int)(Convert.ToInt64(UpperBound) - Convert.ToInt64(LowerBound))) + 1;

        /// <summary>
        /// True when the two ranges share at least one value.
        /// </summary>
        public bool IsContiguousWith(Range<T> range) => LowerBound.CompareTo(range.UpperBound) <= 0 && range.LowerBound.CompareTo(UpperBound) <= 0;

        public int CompareTo(Range<T> other)
        {
            var c = LowerBound.CompareTo(other.LowerBound);
            return c != 0 ? c : UpperBound.CompareTo(other.UpperBound);
        }

        /// <summary>
        /// The smallest range that holds both ranges.
        /// </summary>
        public static Range<T> operator |(Range<T> r1, Range<T> r2) =>
            new Range<T>(Min(r1.LowerBound, r2.LowerBound), Max(r1.UpperBound, r2.UpperBound));

        /// <summary>
        /// The parts of this range that lie outside <paramref name="range"/>: none, one or two ranges.
        /// </summary>
        public IEnumerable<Range<T>> Substract(Range<T> range, Func<T, T> increment, Func<T, T> decrement)
        {
            if (!IsContiguousWith(range))
            {
                yield return this;
                yield break;
            }
            if (LowerBound.CompareTo(range.LowerBound) < 0)
                yield return new Range<T>(LowerBound, decrement(range.LowerBound));
            if (range.UpperBound.CompareTo(UpperBound) < 0)
                yield return new Range<T>(increment(range.UpperBound), UpperBound);
        }

        public override string ToString() => LowerBound.Equals(UpperBound) ? LowerBound.ToString() : LowerBound + "-" + UpperBound;

        private static T Min(T a, T b) => a.CompareTo(b) <= 0 ? a : b;

        private static T Max(T a, T b) => a.CompareTo(b) >= 0 ? a : b;
    }
}

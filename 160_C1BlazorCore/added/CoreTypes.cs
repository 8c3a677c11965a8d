// Written for the build: types and namespaces the Core files use and no part holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Numerics;
using System.Reflection;
using System.Threading.Tasks;

namespace C1.Blazor.Core
{
    /// <summary>
    /// An object whose values are kept by <see cref="DependencyProperty"/>.
    /// </summary>
    public interface IDependencyObject
    {
        void SetValue(DependencyProperty dp, object value) => dp.SetValue(this, value, true);
        object GetValue(DependencyProperty dp) => dp.GetValue(this);
        void ClearValue(DependencyProperty dp) => dp.ClearValue(this);
    }

    /// <summary>
    /// CSS border styles.
    /// </summary>
    public enum C1StyleBorderStyle
    {
        None,
        Hidden,
        Dotted,
        Dashed,
        Solid,
        Double,
        Groove,
        Ridge,
        Inset,
        Outset,
        Initial,
        Inherit,
    }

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
    public class Range<T> : IComparable<Range<T>> where T : IBinaryInteger<T>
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
        public int Length => int.CreateChecked(UpperBound - LowerBound) + 1;

        /// <summary>
        /// True when the two ranges share at least one value.
        /// </summary>
        public bool IsContiguousWith(Range<T> range) => LowerBound <= range.UpperBound && range.LowerBound <= UpperBound;

        public int CompareTo(Range<T> other)
        {
            var c = LowerBound.CompareTo(other.LowerBound);
            return c != 0 ? c : UpperBound.CompareTo(other.UpperBound);
        }

        /// <summary>
        /// The smallest range that holds both ranges.
        /// </summary>
        public static Range<T> operator |(Range<T> r1, Range<T> r2) =>
            new Range<T>(T.Min(r1.LowerBound, r2.LowerBound), T.Max(r1.UpperBound, r2.UpperBound));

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
            if (LowerBound < range.LowerBound)
                yield return new Range<T>(LowerBound, decrement(range.LowerBound));
            if (range.UpperBound < UpperBound)
                yield return new Range<T>(increment(range.UpperBound), UpperBound);
        }

        public override string ToString() => LowerBound.Equals(UpperBound) ? LowerBound.ToString() : LowerBound + "-" + UpperBound;
    }

    /// <summary>
    /// Collects the deferrals handed out by an <see cref="AsyncEventArgs"/> and waits for them.
    /// </summary>
    public sealed class AsyncEventArgsDeferralsAwaiter
    {
        private readonly List<Task> _pending = new List<Task>();

        internal AsyncEventArgsDeferral GetDeferral()
        {
            var deferral = new AsyncEventArgsDeferral();
            var tcs = new TaskCompletionSource<bool>();
            deferral.Completed += (s, e) => tcs.TrySetResult(true);
            lock (_pending)
                _pending.Add(tcs.Task);
            return deferral;
        }

        internal Task WaitDeferralsAsync()
        {
            lock (_pending)
                return Task.WhenAll(_pending.ToArray());
        }
    }

    /// <summary>
    /// Property-path helpers for bindings.
    /// </summary>
    internal static partial class ExpressionEx
    {
        public static Expression GetPropertyPathExpression(Expression expression, string path, bool safe) =>
            C1.Core.ExpressionEx.GetPropertyPathExpression(expression, path, safe);

        /// <summary>
        /// The dotted member path of a lambda such as o => o.A.B (conversions to object skipped).
        /// </summary>
        public static string GetPropertyPath<T, TResult>(this Expression<Func<T, TResult>> expression)
        {
            var names = new List<string>();
            var e = expression.Body;
            while (e is UnaryExpression u && (e.NodeType == ExpressionType.Convert || e.NodeType == ExpressionType.ConvertChecked))
                e = u.Operand;
            while (e is MemberExpression m)
            {
                names.Insert(0, m.Member.Name);
                e = m.Expression;
            }
            return string.Join(".", names);
        }

        /// <summary>
        /// Writes <paramref name="value"/> to the property at the end of the dotted path, converted to the
        /// property's type with the converter when one is given.
        /// </summary>
        public static void SetPropertyValue<T>(this object item, string path, T value, IValueConverter converter, object converterParameter, System.Globalization.CultureInfo culture)
        {
            var names = path.Split('.');
            for (int i = 0; i < names.Length - 1; i++)
                item = item.GetType().GetProperty(names[i]).GetValue(item);
            var property = item.GetType().GetProperty(names[names.Length - 1]);
            object v = converter != null
                ? converter.ConvertBack(value, property.PropertyType, converterParameter, culture)
                : C1.Core.ObjectEx.Convert(value, property.PropertyType);
            property.SetValue(item, v);
        }
    }
}

// Namespaces that some Core files import and no file fills.
namespace C1.Blazor.Internal { }
namespace C1.Blazor.Core.DataCollection { }
namespace C1.Common.Core { }

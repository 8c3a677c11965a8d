using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using C1.Core;

namespace C1.DataCollection
{
    /// <summary>
    /// Direction of a sort.
    /// </summary>
    public enum SortDirection
    {
        Ascending,
        Descending,
    }

    /// <summary>
    /// How the expressions of a <see cref="FilterNaryExpression"/> are combined.
    /// </summary>
    public enum FilterCombination
    {
        And,
        Or,
    }

    /// <summary>
    /// Operation of a <see cref="FilterOperationExpression"/>.
    /// </summary>
    public enum FilterOperation
    {
        Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        EqualText,
        NotEqualText,
        Contains,
        StartsWith,
        EndsWith,
        IsOneOf,
        /// <summary>The name the grids use for <see cref="IsOneOf"/>.</summary>
        In = IsOneOf,
        Equals = Equal, GreaterOrEqualThan = GreaterThanOrEqual, LessOrEqualThan = LessThanOrEqual, IsIn = IsOneOf, NotEquals = NotEqual, LessThanOrEqualTo = LessThanOrEqual, GreaterThanOrEqualTo = GreaterThanOrEqual, // the names of the Blazor data filter (200)
    }

    /// <summary>
    /// Describes a sort by one property path.
    /// </summary>
    public class SortDescription
    {
        public SortDescription(string sortPath, SortDirection direction)
        {
            SortPath = sortPath;
            Direction = direction;
        }

        public string SortPath { get; }

        public SortDirection Direction { get; }

        /// <summary>
        /// Gets the key selector of this sort for items of type <typeparamref name="T"/>.
        /// </summary>
        public Expression<Func<T, object>> GetSortExpression<T>()
        {
            var item = Expression.Parameter(typeof(T), "item");
            var body = ExpressionEx.GetPropertyPathExpression(item, SortPath, false);
            return Expression.Lambda<Func<T, object>>(Expression.Convert(body, typeof(object)), item);
        }

        public override bool Equals(object obj)
        {
            return obj is SortDescription other && other.SortPath == SortPath && other.Direction == Direction;
        }

        public override int GetHashCode()
        {
            return (SortPath?.GetHashCode() ?? 0) ^ (int)Direction;
        }
    }

    /// <summary>
    /// Describes a grouping by one property path.
    /// </summary>
    public class GroupDescription
    {
        public GroupDescription(string groupPath)
        {
            GroupPath = groupPath;
        }

        public string GroupPath { get; }

        public override bool Equals(object obj)
        {
            return obj is GroupDescription other && other.GroupPath == GroupPath;
        }

        public override int GetHashCode()
        {
            return GroupPath?.GetHashCode() ?? 0;
        }
    }

    /// <summary>
    /// Base class of filter expressions.
    /// </summary>
    public abstract partial class FilterExpression
    {
        /// <summary>
        /// Combines expressions; null ones are dropped, a single one is returned as is and none gives null.
        /// </summary>
        public static FilterExpression Combine(FilterCombination combination, params FilterExpression[] expressions)
        {
            var list = expressions.Where(e => e != null).ToArray();
            if (list.Length == 0)
                return null;
            if (list.Length == 1)
                return list[0];
            return new FilterNaryExpression(combination, list);
        }

        /// <summary>
        /// Evaluates the expression against an item.
        /// </summary>
        public abstract bool Matches(object item);
    }

    /// <summary>
    /// Combines several expressions with And or Or.
    /// </summary>
    public class FilterNaryExpression : FilterExpression
    {
        public FilterNaryExpression(FilterCombination filterCombination, IEnumerable<FilterExpression> expressions)
        {
            FilterCombination = filterCombination;
            Expressions = expressions.ToList();
        }

        public FilterCombination FilterCombination { get; }

        public IReadOnlyList<FilterExpression> Expressions { get; }

        public override bool Matches(object item)
        {
            return FilterCombination == FilterCombination.Or
                ? Expressions.Any(e => e.Matches(item))
                : Expressions.All(e => e.Matches(item));
        }
    }

    /// <summary>
    /// Combines two expressions with And or Or.
    /// </summary>
    public class FilterBinaryExpression : FilterExpression
    {
        public FilterBinaryExpression(FilterCombination filterCombination, FilterExpression leftExpression, FilterExpression rightExpression)
        {
            FilterCombination = filterCombination;
            LeftExpression = leftExpression;
            RightExpression = rightExpression;
        }

        public FilterCombination FilterCombination { get; }

        public FilterExpression LeftExpression { get; }

        public FilterExpression RightExpression { get; }

        public override bool Matches(object item)
        {
            return FilterCombination == FilterCombination.Or
                ? LeftExpression.Matches(item) || RightExpression.Matches(item)
                : LeftExpression.Matches(item) && RightExpression.Matches(item);
        }
    }

    /// <summary>
    /// Negates an expression.
    /// </summary>
    public class FilterNotExpression : FilterExpression
    {
        public FilterNotExpression(FilterExpression notExpression)
        {
            NotExpression = notExpression;
        }

        public FilterExpression NotExpression { get; }

        public override bool Matches(object item)
        {
            return !NotExpression.Matches(item);
        }
    }

    /// <summary>
    /// Filters by a delegate; only in-memory collections can run it.
    /// </summary>
    public class FilterPredicateExpression : FilterExpression
    {
        public FilterPredicateExpression(Func<object, bool> predicate)
        {
            Predicate = predicate;
        }

        public Func<object, bool> Predicate { get; }

        public override bool Matches(object item)
        {
            return Predicate(item);
        }
    }

    /// <summary>
    /// Compares the value at a property path with a value.
    /// </summary>
    public class FilterOperationExpression : FilterExpression
    {
        public FilterOperationExpression(string filterPath, FilterOperation filterOperation, object value)
        {
            FilterPath = filterPath;
            FilterOperation = filterOperation;
            Value = value;
        }

        public string FilterPath { get; }

        public FilterOperation FilterOperation { get; }

        public object Value { get; }

        internal virtual bool IsMatchCase => false;

        internal virtual bool IsMatchWholeWord => false;

        public override bool Matches(object item)
        {
            var itemValue = item.GetPropertyValue<object>(FilterPath);
            switch (FilterOperation)
            {
                case FilterOperation.EqualText:
                case FilterOperation.NotEqualText:
                case FilterOperation.Contains:
                case FilterOperation.StartsWith:
                case FilterOperation.EndsWith:
                    if (itemValue == null)
                        return false;
                    var text = Convert.ToString(itemValue, CultureInfo.CurrentCulture);
                    var pattern = Convert.ToString(Value, CultureInfo.CurrentCulture) ?? "";
                    var comparison = IsMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                    switch (FilterOperation)
                    {
                        case FilterOperation.EqualText:
                            return string.Equals(text, pattern, comparison);
                        case FilterOperation.NotEqualText:
                            return !string.Equals(text, pattern, comparison);
                        case FilterOperation.StartsWith:
                            return text.StartsWith(pattern, comparison);
                        case FilterOperation.EndsWith:
                            return text.EndsWith(pattern, comparison);
                        default:
                            if (IsMatchWholeWord)
                                return Regex.IsMatch(text, @"\b" + Regex.Escape(pattern) + @"\b", IsMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
                            return text.IndexOf(pattern, comparison) >= 0;
                    }
                case FilterOperation.IsOneOf:
                    return (Value as IEnumerable)?.Cast<object>().Any(v => Compare(itemValue, v) == 0) ?? false;
                case FilterOperation.NotEqual:
                    return Compare(itemValue, Value) != 0;
                case FilterOperation.GreaterThan:
                    return itemValue != null && Value != null && Compare(itemValue, Value) > 0;
                case FilterOperation.GreaterThanOrEqual:
                    return itemValue != null && Value != null && Compare(itemValue, Value) >= 0;
                case FilterOperation.LessThan:
                    return itemValue != null && Value != null && Compare(itemValue, Value) < 0;
                case FilterOperation.LessThanOrEqual:
                    return itemValue != null && Value != null && Compare(itemValue, Value) <= 0;
                default:
                    return Compare(itemValue, Value) == 0;
            }
        }

        /// <summary>
        /// Compares an item value with a filter value, converting the filter value to the item value's type.
        /// </summary>
        internal static int Compare(object itemValue, object value)
        {
            if (itemValue == null || value == null)
                return itemValue == null && value == null ? 0 : itemValue == null ? -1 : 1;
            if (value.GetType() != itemValue.GetType())
            {
                try
                {
                    value = value.Convert(itemValue.GetType());
                }
                catch (Exception)
                {
                    return string.Compare(itemValue.ToString(), value.ToString(), StringComparison.Ordinal);
                }
            }
            return Comparer<object>.Default.Compare(itemValue, value);
        }
    }

    /// <summary>
    /// A text operation with case and whole-word options.
    /// </summary>
    public class FilterTextExpression : FilterOperationExpression
    {
        public FilterTextExpression(string filterPath, FilterOperation filterOperation, object value, bool matchCase = false, bool matchWholeWord = false)
            : base(filterPath, filterOperation, value)
        {
            MatchCase = matchCase;
            MatchWholeWord = matchWholeWord;
        }

        public bool MatchCase { get; }

        public bool MatchWholeWord { get; }

        internal override bool IsMatchCase => MatchCase;

        internal override bool IsMatchWholeWord => MatchWholeWord;
    }

    /// <summary>
    /// Edits the filter of a collection by scope: the filter is an And of parts, and a part is in the scope of a
    /// path when every operation in it filters that path (for instance a grid column's filter).
    /// </summary>
    public static class FilterExpressionEx
    {
        /// <summary>
        /// Removes the parts in the scope of <paramref name="scope"/>; the parts of other scopes stay.
        /// </summary>
        public static FilterExpression RemoveExpressionInScope(this FilterExpression expression, string scope)
        {
            return FilterExpression.Combine(FilterCombination.And, GetParts(expression).Where(part => !IsInScope(part, scope)).ToArray());
        }

        /// <summary>
        /// Puts <paramref name="scopeExpression"/> in place of the parts in the scope of <paramref name="scope"/>.
        /// </summary>
        public static FilterExpression ReplaceExpressionInScope(this FilterExpression expression, string scope, FilterExpression scopeExpression)
        {
            return FilterExpression.Combine(FilterCombination.And, expression.RemoveExpressionInScope(scope), scopeExpression);
        }

        private static IEnumerable<FilterExpression> GetParts(FilterExpression expression)
        {
            switch (expression)
            {
                case null:
                    return Enumerable.Empty<FilterExpression>();
                case FilterNaryExpression nary when nary.FilterCombination == FilterCombination.And:
                    return nary.Expressions.SelectMany(GetParts);
                case FilterBinaryExpression binary when binary.FilterCombination == FilterCombination.And:
                    return GetParts(binary.LeftExpression).Concat(GetParts(binary.RightExpression));
                default:
                    return new[] { expression };
            }
        }

        private static bool IsInScope(FilterExpression expression, string scope)
        {
            switch (expression)
            {
                case FilterOperationExpression operation:
                    return operation.FilterPath == scope;
                case FilterNaryExpression nary:
                    return nary.Expressions.Count > 0 && nary.Expressions.All(e => IsInScope(e, scope));
                case FilterBinaryExpression binary:
                    return IsInScope(binary.LeftExpression, scope) && IsInScope(binary.RightExpression, scope);
                case FilterNotExpression not:
                    return IsInScope(not.NotExpression, scope);
                default:
                    return false;
            }
        }
    }
}

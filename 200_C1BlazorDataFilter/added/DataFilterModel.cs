using System.Collections.Generic;
using System.Linq;
using C1.DataCollection;

namespace C1.Blazor.DataFilter
{
    internal partial class DataFilterModel
    {
        /// <summary>
        /// Reads the filter the new source already has into the filters, so they show it. The model
        /// applies the And of its filters' expressions, so the top-level And is split again and the
        /// parts are grouped by property (a range filter's two bounds form one combination). Predicates
        /// cannot be shown by a filter and are skipped.
        /// </summary>
        private void SetExpressionsFromFilterExpression()
        {
            var filterExpression = (View as IDataCollection<object>)?.GetFilterExpression();
            if (filterExpression == null) return;

            var parts = new List<FilterExpression>();
            Flatten(filterExpression, FilterCombination.And, parts);
            var expressions = new List<Expression>();
            foreach (var group in parts.Select(ToExpression).Where(x => x != null).GroupBy(GetPropertyName))
            {
                if (group.Count() == 1)
                {
                    expressions.Add(group.First());
                }
                else
                {
                    var combination = new CombinationExpression { FilterCombination = FilterCombination.And };
                    combination.Expressions.AddRange(group);
                    expressions.Add(combination);
                }
            }
            SetExpressions(expressions);
        }

        private static void Flatten(FilterExpression expression, FilterCombination combination, List<FilterExpression> parts)
        {
            switch (expression)
            {
                case FilterBinaryExpression binary when binary.FilterCombination == combination:
                    Flatten(binary.LeftExpression, combination, parts);
                    Flatten(binary.RightExpression, combination, parts);
                    break;
                case FilterNaryExpression nary when nary.FilterCombination == combination:
                    foreach (var item in nary.Expressions)
                    {
                        Flatten(item, combination, parts);
                    }
                    break;
                default:
                    parts.Add(expression);
                    break;
            }
        }

        private static Expression ToExpression(FilterExpression expression)
        {
            switch (expression)
            {
                case FilterTextExpression text:
                    return new TextExpression { PropertyName = text.FilterPath, FilterOperation = text.FilterOperation, Value = text.Value, MatchCase = text.MatchCase, MatchWholeWord = text.MatchWholeWord };
                case FilterOperationExpression operation:
                    return new OperationExpression { PropertyName = operation.FilterPath, FilterOperation = operation.FilterOperation, Value = operation.Value };
                case FilterNotExpression not:
                    var inner = ToExpression(not.NotExpression);
                    if (inner != null) inner.Not = !inner.Not;
                    return inner;
                case FilterBinaryExpression binary:
                    return ToCombination(binary.FilterCombination, binary);
                case FilterNaryExpression nary:
                    return ToCombination(nary.FilterCombination, nary);
                default:
                    return null;
            }
        }

        private static Expression ToCombination(FilterCombination filterCombination, FilterExpression expression)
        {
            var parts = new List<FilterExpression>();
            Flatten(expression, filterCombination, parts);
            var items = parts.Select(ToExpression).ToList();
            // A part no filter can show (a predicate) leaves the whole combination out.
            if (items.Any(x => x == null)) return null;
            var combination = new CombinationExpression { FilterCombination = filterCombination };
            combination.Expressions.AddRange(items);
            return combination;
        }

        /// <summary>
        /// The property of an operation, or of a combination's first operation (as SetExpressions matches it).
        /// </summary>
        private static string GetPropertyName(Expression expression)
        {
            switch (expression)
            {
                case OperationExpression operation:
                    return operation.PropertyName;
                case CombinationExpression combination when combination.Expressions.Count > 0:
                    return GetPropertyName(combination.Expressions[0]);
                default:
                    return null;
            }
        }
    }

    public partial class ConditionalFilter
    {
        /// <summary>
        /// The value of the filter's first condition; null while it has none.
        /// </summary>
        public object Value
        {
            get { return (CombinationExpressions.FirstOrDefault()?.Expressions.FirstOrDefault() as OperationExpression)?.Value; }
        }
    }

    internal static class ObjectArrayEx
    {
        /// <summary>
        /// The index of the first element equal to the value (null matches null), or -1.
        /// </summary>
        public static int IndexOf(this object[] array, object value)
        {
            return System.Array.IndexOf(array, value);
        }
    }
}

/*
 * Builds the list of values a pivot field's filter offers, and turns filter values into display
 * text. GetListBoxValues picks a single value source in priority order: every value of a bool or
 * enum type, then lookup texts, filter values, field values, and finally a query to the engine. It
 * then sorts the values if asked and maps each non-null value to whether the filter currently
 * shows it. GetFormattedFilterValue returns a range label when range grouping is active, and
 * otherwise the value formatted with the field's format.
 */
using C1.PivotEngine;

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace C1.Win.FlexPivot.Internals
{
    internal static class FlexPivotFieldAdapterEx
    {
        /// <summary>
        /// Returns an empty dictionary when the adapter has no Type. Null values and repeated
        /// values are skipped, so each value appears once as a key.
        /// </summary>
        public static Dictionary<object, bool> GetListBoxValues(this IFlexPivotFieldFilterAdapter adapter, System.Data.SqlClient.SortOrder sortOrder)
        {
            var result = new Dictionary<object, bool>();

            if (adapter.Type == null)
            {
                return result;
            }

            var values = (IEnumerable<object>)null;

            // For bool type
            if (adapter.Type == typeof(bool) || adapter.Type.IsEnum)
            {
                values = GetValuesForType(adapter.Type);
            }
            else
            {
                // The lookup wins over the other sources, and its display strings (the dictionary
                // values), not its keys, become the entries.
                if (adapter.Lookup != null && adapter.Lookup.Count > 0)
                {
                    values = adapter.Lookup.Values.Distinct();
                }
                else if (adapter.FilterValues != null && adapter.FilterValues.Cast<object>().Any())
                {
                    values = adapter.FilterValues.Cast<object>().Distinct();
                }
                else if (adapter.Values != null && adapter.Values.Cast<object>().Any())
                {
                    values = adapter.Values.Cast<object>().Distinct();
                }
                else
                {
                    // The engine is asked only when no other source has items; a null reply leaves
                    // the result empty.
                    var uniqueValues = adapter.EngineGetUniqueValues();

                    if (uniqueValues != null)
                    {
                        values = uniqueValues;
                    }
                }
            }

            if (values != null)
            {
                // Any other SortOrder value keeps the source order; both branches compare items
                // with the default comparer for object.
                if (sortOrder == System.Data.SqlClient.SortOrder.Ascending)
                {
                    values = values.OrderBy(x => x);
                }
                else if (sortOrder == System.Data.SqlClient.SortOrder.Descending)
                {
                    values = values.OrderByDescending(x => x);
                }

                var showValues = adapter.ShowValues;

                // ToList runs the deferred Distinct and OrderBy chain once, before the loop fills
                // the dictionary.
                foreach (var val in values.ToList())
                {
                    if (val != null && !result.ContainsKey(val))
                    {
                        // A null ShowValues means no value filter, so every entry is checked;
                        // otherwise an entry is checked only if ShowValues contains it, e.g.
                        // ShowValues {A} with values A, B gives A=true, B=false.
                        result.Add(val, showValues == null || showValues.Contains(val));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A non-Discrete active range returns the range label for the value. Otherwise
        /// Convert.ToString is used, and when the value is IFormattable and the field has a format,
        /// it is replaced by that formatted text, e.g. 3.14159 with "N2" under an invariant
        /// provider gives "3.14".
        /// </summary>
        public static string GetFormattedFilterValue(this IFlexPivotFieldFilterAdapter adapter, object value, IFormatProvider formatProvider)
        {
            if (adapter.RangeInfo.IsActive && adapter.RangeInfo.RangeType != RangeType.Discrete)
                return adapter.RangeInfo.GetRange(value);

            string formatted = Convert.ToString(value, formatProvider);
            string format = adapter.Format;

            if (value is System.IFormattable && !string.IsNullOrEmpty(format))
                formatted = ((IFormattable)value).ToString(format, formatProvider);

            return formatted;
        }

        /// <summary>
        /// Iterator that yields true then false for bool, each enum member for an enum type, and
        /// nothing for any other type.
        /// </summary>
        public static IEnumerable<object> GetValuesForType(Type type)
        {
            if (type == typeof(Boolean))
            {
                yield return true;
                yield return false;
            }
            else if (type.IsEnum)
            {
                foreach (var value in Enum.GetValues(type))
                {
                    yield return value;
                }
            }
        }
    }
}

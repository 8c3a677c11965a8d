// Written for the grids' full-text filter (WinUI 163, Blazor 216): a search text turned into a filter over the
// searched fields, and back. No part holds it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataCollection
{
    public abstract partial class FilterExpression
    {
        /// <summary>
        /// The filter of a search text: each term must be contained in one of <paramref name="fields"/>. The terms are
        /// the words of the text when <paramref name="treatSpacesAsAndOperator"/> is set, else the whole (trimmed)
        /// text. Null when there is no term or no field.
        /// </summary>
        public static FilterExpression FromString(string query, string[] fields, bool treatSpacesAsAndOperator, bool matchCase, bool matchWholeWord)
        {
            var terms = GetTerms(query, treatSpacesAsAndOperator);
            if (terms.Length == 0 || fields == null || fields.Length == 0)
                return null;
            return Combine(FilterCombination.And, terms
                .Select(term => Combine(FilterCombination.Or, fields
                    .Select(field => (FilterExpression)new FilterTextExpression(field, FilterOperation.Contains, term, matchCase, matchWholeWord))
                    .ToArray()))
                .ToArray());
        }

        /// <summary>
        /// The search text of a filter <see cref="FromString"/> made over <paramref name="fields"/> (its terms joined by
        /// spaces); empty when the filter is none or of another form.
        /// </summary>
        public static string QueryFromExpression(FilterExpression expression, string[] fields)
        {
            if (expression == null || fields == null || fields.Length == 0)
                return "";
            // A single field gives an And of terms (no Or level): each term is one part.
            if (fields.Length == 1 && expression is FilterNaryExpression single && single.FilterCombination == FilterCombination.And)
                return QueryFromTerms(single.Expressions, fields[0]);
            var parts = expression is FilterNaryExpression and && and.FilterCombination == FilterCombination.And && fields.Length > 1
                ? and.Expressions
                : (IReadOnlyList<FilterExpression>)new[] { expression };
            var terms = new List<string>();
            foreach (var part in parts)
            {
                var operations = part is FilterNaryExpression or && or.FilterCombination == FilterCombination.Or
                    ? or.Expressions
                    : (IReadOnlyList<FilterExpression>)new[] { part };
                var texts = operations.OfType<FilterTextExpression>().Where(o => o.FilterOperation == FilterOperation.Contains).ToList();
                if (texts.Count != operations.Count || texts.Count != fields.Length
                    || !fields.All(field => texts.Any(t => t.FilterPath == field))
                    || texts.Select(t => Convert.ToString(t.Value)).Distinct().Count() != 1)
                    return "";
                terms.Add(Convert.ToString(texts[0].Value));
            }
            return string.Join(" ", terms);
        }

        private static string QueryFromTerms(IReadOnlyList<FilterExpression> parts, string field)
        {
            var texts = parts.OfType<FilterTextExpression>().Where(t => t.FilterOperation == FilterOperation.Contains && t.FilterPath == field).ToList();
            return texts.Count == parts.Count ? string.Join(" ", texts.Select(t => Convert.ToString(t.Value))) : "";
        }

        private static string[] GetTerms(string query, bool treatSpacesAsAndOperator)
        {
            if (string.IsNullOrWhiteSpace(query))
                return Array.Empty<string>();
            return treatSpacesAsAndOperator
                ? query.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                : new[] { query.Trim() };
        }
    }
}

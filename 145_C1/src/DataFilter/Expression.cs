/*
 * Describes filter conditions as a tree that is turned into the data collection's FilterExpression
 * objects. Each subclass builds its own node, and GetExpression wraps that node in a negation when
 * Not is set. Lists of conditions are folded into nested binary expressions, both for combinations
 * here and for the model's applied filters. The operation and combination forms carry XML
 * serialization attributes so that a saved tree can be read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using C1.DataCollection;

namespace C1.DataFilter
{
    public abstract class Expression
    {
        protected abstract FilterExpression GetFilterExpression();

        public bool Not { get; set; }

        internal FilterExpression GetExpression()
        {
            var expression = GetFilterExpression();
            if (Not)
            {
                return new FilterNotExpression(expression);
            }
            return expression;
        }

        /// <summary>
        /// No expressions give null, a single one is returned as it is, and more are nested to the
        /// right: a, b, c become a AND (b AND c).
        /// </summary>
        internal static FilterExpression GetFilterExpression(FilterCombination combinationType, IList<FilterExpression> expressions)
        {
            if (expressions.Count == 0)
            {
                return null;
            }

            if (expressions.Count == 1)
            {
                return expressions[0];
            }

            return new FilterBinaryExpression(combinationType, expressions[0], GetNextExpression(1, combinationType, expressions));
        }

        /// <summary>
        /// Recurses until index reaches the last element, which becomes the innermost right
        /// operand; the depth grows with the length of the list.
        /// </summary>
        private static FilterExpression GetNextExpression(int index, FilterCombination combinationType, IList<FilterExpression> expressions)
        {
            if (expressions.Count - 1 == index)
            {
                return expressions[index];
            }
            return new FilterBinaryExpression(combinationType, expressions[index], GetNextExpression(index += 1, combinationType, expressions));
        }
    }

    public class PredicateExpression : Expression
    {
        public Func<object, bool> Predicate { get; set; }

        protected override FilterExpression GetFilterExpression()
        {
            return new FilterPredicateExpression(Predicate);
            
        }
    }

    /// <summary>
    /// XmlInclude lets Value hold DBNull.Value when the expression is written with XmlSerializer.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(DBNull))]
    public class OperationExpression : Expression
    {
        public string PropertyName { get; set; }
        public object Value { get; set; }
        public FilterOperation FilterOperation { get; set; }

        protected override FilterExpression GetFilterExpression()
        {
            return new FilterOperationExpression(PropertyName, FilterOperation, Value);
        }
    }

    [Serializable]
    public class CombinationExpression : Expression
    {
        public CombinationExpression()
        {
            Expressions = new List<Expression>();
        }

        /// <summary>
        /// Children may be operation or combination expressions, and these attributes let
        /// XmlSerializer write and read both. The list is created in the constructor, so it is
        /// never null.
        /// </summary>
        [XmlArrayItem(Type = typeof(OperationExpression))]
        [XmlArrayItem(Type = typeof(CombinationExpression))]
        public List<Expression> Expressions { get; }
        public FilterCombination FilterCombination { get; set; }

        protected override FilterExpression GetFilterExpression()
        {
            return Expression.GetFilterExpression(FilterCombination, Expressions.Select(x => x.GetExpression()).ToList());
        }
    }
}

/*
 * Base for physical operators: enumerable sequences of items that can report a predicate and a
 * result order, find indexes usable with a key selector, and be merged with another operator.
 * FindIndex wraps FindIndexCore with a culture check for string keys. TryMerge returns null by
 * default, which means no merge is possible.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using System.Collections.Generic;
using System.Collections;
using C1.LiveLinq.Indexing.Search;

using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.Optimization.PhysicalOperators
{
    internal abstract class PhysicalOperator<T> : IOrderedSequence<T>
    {
        internal CultureInfo CurrentLocale
        {
            get { return CultureInfo.CurrentCulture; }
        }

        public abstract Function<T, bool> Predicate { get; }

        public virtual ResultOrder<T> Order
        {
            get { return null; }
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public abstract IEnumerator<T> GetEnumerator();

        public IndexSource<T> FindIndex(LambdaExpression keySelector, bool shouldBe)
        {
            var result = FindIndexCore(keySelector, shouldBe);
            // For string keys, a found index whose locale differs from the current culture is
            // rejected with an exception instead of being used.
            if (!result.IsEmpty && keySelector.Body.Type == typeof(string) && result.Definition.Locale != CultureInfo.CurrentCulture)
                throw new QueryOptimizationException(EMOptimization.FindIndex_InvalidLocale.InvariantFormat(result.Definition));
            return result;
        }

        protected abstract IndexSource<T> FindIndexCore(LambdaExpression keySelector, bool shouldBe);

        public IndexSource<T> FindIndex(Expression keySelector, bool shouldBe)
        {
            LambdaExpression lambda = keySelector as LambdaExpression;
            if (lambda == null)
            {
                var param = Expression.Parameter(typeof(T), "x");
                // A bare expression becomes a lambda by replacing every parameter node in it with
                // one new parameter x of type T.
                lambda = Expression.Lambda(keySelector.Replace(expr => expr.NodeType == ExpressionType.Parameter, param), param);
            }
            return FindIndex(lambda, shouldBe);
        }

        public virtual void FreeCreatedIndexes() { }

        /// <summary>
        /// Items of this operator followed by those of other, without removing duplicates.
        /// </summary>
        protected IEnumerator<T> ConcatWith(PhysicalOperator<T> other)
        {
            return Sequence.Concat<T>(this.GetEnumerator(), other.GetEnumerator());
        }

        public virtual IndexScanOp<T> TryMerge(PhysicalOperator<T> another, MergeType type)
        {
            return null;
        }
    }
}

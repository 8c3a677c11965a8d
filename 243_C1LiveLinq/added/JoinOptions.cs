// Written for the build: the options an index join is run with (result selector, key relation and the
// order of the joined keys; no part holds the class); only the members the files call.
using System;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq
{
    internal sealed class JoinOptions<TOuter, TInner, TResult>
    {
        public JoinOptions(Function<TOuter, TInner, TResult> resultSelector, JoinOperator op, Order keyOrder)
        {
            ResultSelectorFunc = resultSelector;
            Operator = op;
            KeyOrder = keyOrder;
        }

        /// <summary>An equi-join with the given key order.</summary>
        public JoinOptions(Function<TOuter, TInner, TResult> resultSelector, Order keyOrder)
            : this(resultSelector, JoinOperator.Equal, keyOrder)
        {
        }

        /// <summary>A join with no promise on the order of the keys.</summary>
        public JoinOptions(Function<TOuter, TInner, TResult> resultSelector, JoinOperator op)
            : this(resultSelector, op, Order.Unordered)
        {
        }

        /// <summary>An equi-join with no promise on the order of the keys.</summary>
        public JoinOptions(Function<TOuter, TInner, TResult> resultSelector)
            : this(resultSelector, JoinOperator.Equal, Order.Unordered)
        {
        }

        public Function<TOuter, TInner, TResult> ResultSelectorFunc { get; private set; }

        public JoinOperator Operator { get; private set; }

        public Order KeyOrder { get; private set; }

        /// <summary>True when there is a result selector and the operator and order are known values.</summary>
        public bool AreValid
        {
            get
            {
                return ResultSelectorFunc != null
                    && Enum.IsDefined(typeof(JoinOperator), Operator)
                    && Enum.IsDefined(typeof(Order), KeyOrder);
            }
        }
    }
}

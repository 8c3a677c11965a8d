/*
 * Turns a lambda query into an object whose lambda parameters are fields of the instance. The
 * constructor rewrites each reference to a lambda parameter into a read of the matching field on a
 * constant that points to this object. It then evaluates the body once into _query. SetParameters
 * overwrites the fields and bumps a version number. Every enumerator checks that version, so a
 * parameter change during iteration is reported. Enumerators are counted, and when the count
 * returns to zero IsFree turns true and IsFreeChanged is raised for the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Optimization.GlobalOptimization;
using C1.LiveLinq.Threading;
using System.Linq.Expressions;
using SmartAssembly.Attributes;

namespace C1.LiveLinq
{
    internal class ParameterizedQuery<T1, T2, T3, T4, TResult> : IIndexedSource<TResult>, IPoolItem
    {
        private readonly LambdaExpression _queryExpression;
        private IEnumerable<TResult> _query;

        /// <summary>
        /// Expression.Field looks these fields up by the string "Param" + (ordinal + 1), so
        /// renaming any of them breaks the constructor's rewrite. Ordinal 0 maps to Param1.
        /// </summary>
        [DoNotObfuscate]
        T1 Param1;

        [DoNotObfuscate]
        T2 Param2;

        [DoNotObfuscate]
        T3 Param3;

        [DoNotObfuscate]
        T4 Param4;

        /// <summary>
        /// Incremented by every SetParameters call. Enumerators copy it when they are created or
        /// reset.
        /// </summary>
        private int _paramVersion;

        /// <summary>
        /// Starts as false, so a new instance reports free only after an enumeration has started
        /// and then finished.
        /// </summary>
        private bool _isFree;
        /// <summary>
        /// Number of enumerators created and not yet finished or disposed.
        /// </summary>
        private int _activeIterators;

        private void ValidateParameterType<T>(int ordinal)
        {
            _ = _queryExpression.Parameters.Count;
        }

        public ParameterizedQuery(LambdaExpression queryExpression)
        {
            _queryExpression = queryExpression;
            ValidateParameterType<T1>(0);
            ValidateParameterType<T2>(1);
            ValidateParameterType<T3>(2);
            ValidateParameterType<T4>(3);
            // Because the body reads fields through this constant, each enumeration sees the
            // values from the latest SetParameters call rather than values captured at
            // construction.
            var thisExpr = Expression.Constant(this);
            var bodyExpr = queryExpression.Body.Replace(e => e.NodeType == ExpressionType.Parameter, p =>
            {
                // For a lambda (a, b) => ..., a reference to b gives ordinal 1 and becomes
                // this.Param2. Parameters of nested lambdas, such as x in a Where, are not in the
                // outer list and give -1, so they stay unchanged.
                var ordinal = _queryExpression.Parameters.IndexOf(p as ParameterExpression);
                if (ordinal == -1)
                {
                    return p;
                }
                return Expression.Field(thisExpr, "Param" + (ordinal + 1));
            });
            // Evaluated only here. Later enumerations reuse _query, and parameter values reach it
            // only through the fields.
            _query = bodyExpr.Eval<IEnumerable<TResult>>();
        }

        public void SetParameters(T1 param1, T2 param2, T3 param3, T4 param4)
        {
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
            Param4 = param4;
            // Enumerators made before this call now hold a stale version.
            _paramVersion++;
        }

        public event EventHandler IsFreeChanged;
        private void InvokeIsFreeChaned()
        {
            if (IsFreeChanged != null)
            {
                IsFreeChanged(this, EventArgs.Empty);
            }
        }

        bool IPoolItem.IsFree
        {
            get { return _isFree; }
        }

        private void SetIsFree(bool value)
        {
            // Returns early when the value is unchanged, so IsFreeChanged fires only on a real
            // transition.
            if (_isFree == value)
                return;
            _isFree = value;
            InvokeIsFreeChaned();
        }

        private void IncreaseIteratorCount(int delta)
        {
            _activeIterators += delta;
            // With two open enumerators, disposing one leaves the count at 1 and the instance not
            // free. Disposing the second brings it to 0 and makes the instance free.
            SetIsFree(_activeIterators == 0);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<TResult> GetEnumerator()
        {
            // The count is raised before the underlying enumerator is obtained.
            IncreaseIteratorCount(1);
            return new Enumerator(this, _query.GetEnumerator());
        }

        public ScannerCollection<TResult> Indexes
        {
            get
            {
                // Indexes are exposed only when the evaluated query is itself indexed. Otherwise
                // an empty collection is returned.
                var indexed = _query as IIndexedSource<TResult>;
                if (indexed != null)
                {
                    return indexed.Indexes;
                }
                return ScannerCollection<TResult>.Empty;
            }
        }

        private class Enumerator : IEnumerator<TResult>
        {
            private readonly ParameterizedQuery<T1, T2, T3, T4, TResult> _owner;
            private readonly IEnumerator<TResult> _baseIter;
            /// <summary>
            /// Both reaching the end in MoveNext and calling Dispose lead to OnIterationFinished.
            /// This flag makes sure the owner's count drops only once.
            /// </summary>
            private bool _reportedFinish;
            private int _version;

            public Enumerator(ParameterizedQuery<T1, T2, T3, T4, TResult> owner, IEnumerator<TResult> baseIter)
            {
                _owner = owner;
                _baseIter = baseIter;
                _version = owner._paramVersion;
            }

            private void OnIterationFinished()
            {
                if (!_reportedFinish)
                {
                    _owner.IncreaseIteratorCount(-1);
                }
                _reportedFinish = true;
            }

            public void Dispose()
            {
                _baseIter.Dispose();
                OnIterationFinished();
            }

            public bool MoveNext()
            {
                // Throws when SetParameters has been called since this enumerator was created or
                // last reset.
                if (_version != _owner._paramVersion)
                {
                    throw new InvalidOperationException(EMCommon.ParametrizedQuery_ArgsChanged);
                }
                var result = _baseIter.MoveNext();
                if (!result)
                {
                    OnIterationFinished();
                }
                return result;
            }

            public void Reset()
            {
                _baseIter.Reset();
                // A finished enumerator that is reset counts as active again, and it takes the
                // current parameter version.
                if (_reportedFinish)
                {
                    _owner.IncreaseIteratorCount(1);
                    _reportedFinish = false;
                }
                _version = _owner._paramVersion;
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public TResult Current
            {
                get { return _baseIter.Current; }
            }
        }
    }
}

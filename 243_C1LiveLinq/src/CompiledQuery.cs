/*
 * Turns a query expression that yields an indexed source into a reusable delegate. Each overload
 * wraps the expression in a QueryCache. The resulting delegate passes its arguments to
 * QueryCache.Execute, which takes a ParameterizedQuery from a pool, stores the arguments in it and
 * returns that same object. Overloads with fewer than four parameters fill the unused slots with
 * type int and the value 0.
 */
using System;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Threading;
using System.Linq.Expressions;
using SmartAssembly.Attributes;

namespace C1.LiveLinq
{
    /// <summary>
    /// Provides a way to compile functions built by expressions at runtime.
    /// </summary>
    public static class CompiledQuery
    {
        /// <summary>
        /// Compiles the query.
        /// </summary>
        public static Func<T1, T2, T3, T4, IIndexedSource<TResult>> Compile<T1, T2, T3, T4, TResult>(
            Expression<Func<T1, T2, T3, T4, IIndexedSource<TResult>>> query)
        {
            var cache = new QueryCache<T1, T2, T3, T4, TResult>(query);
            return (p1, p2, p3, p4) => cache.Execute(p1, p2, p3, p4);
        }

        /// <summary>
        /// Compiles the query.
        /// </summary>
        public static Func<T1, T2, T3, IIndexedSource<TResult>> Compile<T1, T2, T3, TResult>(
            Expression<Func<T1, T2, T3, IIndexedSource<TResult>>> query)
        {
            // The lambda has three parameters, so no node in its body maps to the fourth field,
            // and the 0 passed for it has no effect on results.
            var cache = new QueryCache<T1, T2, T3, int, TResult>(query);
            return (p1, p2, p3) => cache.Execute(p1, p2, p3, 0);
        }

        /// <summary>
        /// Compiles the query.
        /// </summary>
        public static Func<T1, T2, IIndexedSource<TResult>> Compile<T1, T2, TResult>(
            Expression<Func<T1, T2, IIndexedSource<TResult>>> query)
        {
            var cache = new QueryCache<T1, T2, int, int, TResult>(query);
            return (p1, p2) => cache.Execute(p1, p2, 0, 0);
        }

        /// <summary>
        /// Compiles the query.
        /// </summary>
        public static Func<T, IIndexedSource<TResult>> Compile<T, TResult>(Expression<Func<T, IIndexedSource<TResult>>> query)
        {
            var cache = new QueryCache<T, int, int, int, TResult>(query);
            return p => cache.Execute(p, 0, 0, 0);
        }

        /// <summary>
        /// One cache exists per compiled delegate, and all of its pooled queries are built from the
        /// same expression.
        /// </summary>
        private class QueryCache<T1, T2, T3, T4, TResult>
        {
            private readonly Pool<ParameterizedQuery<T1, T2, T3, T4, TResult>> _queries;

            public QueryCache(LambdaExpression query)
            {
                // The pool calls this factory when it needs a new instance, and each new instance
                // rewrites and evaluates the expression again.
                _queries = new Pool<ParameterizedQuery<T1, T2, T3, T4, TResult>>(() => new ParameterizedQuery<T1, T2, T3, T4, TResult>(query));
            }

            public IIndexedSource<TResult> Execute(T1 param1, T2 param2, T3 param3, T4 param4)
            {
                // The object returned is the pooled query itself. Setting parameters on it makes
                // any enumerator still open on this instance throw on its next MoveNext.
                var result = _queries.Get();
                result.SetParameters(param1, param2, param3, param4);
                return result;
            }
        }
    }
}

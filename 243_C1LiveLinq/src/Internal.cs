/*
 * Provides small internal helpers for the query code: a shared enumerator that yields nothing, an
 * enumerator that yields one item once, and extension methods. The extensions wrap key selector
 * failures, get an indexable list over an observable source, compare sources, render sort keys as
 * text and turn operators into XML.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq.Expressions;
using System;
using C1.LiveLinq.Collections;
using C1.LiveLinq.Collections.Adapters;
using C1.LiveLinq.Optimization.LogicalOperators;
using System.Text;
using System.Xml.Linq;
using C1.LiveLinq.Optimization;
using SmartAssembly.Attributes;
using System.Linq;
using C1.LiveLinq.LiveViews;

namespace C1.LiveLinq
{
    internal class EmptyEnumerator<T> : IEnumerator<T>
    {
        /// <summary>
        /// One instance per T is enough because the enumerator holds no state, and the private
        /// constructor makes callers use it.
        /// </summary>
        public static readonly EmptyEnumerator<T> Instance = new EmptyEnumerator<T>();

        private EmptyEnumerator()
        {
        }

        #region IEnumerator<T> Members

        public T Current
        {
            get
            {
                return default(T);
            }
        }

        void IDisposable.Dispose()
        {
        }

        #endregion

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get { return default(T); }
        }

        /// <summary>
        /// This always returns false, so Current is never positioned on an item and only returns
        /// default(T).
        /// </summary>
        public bool MoveNext()
        {
            return false;
        }

        public void Reset()
        {
        }

        #endregion
    }
	
	internal class OnceEnumerator<T> : IEnumerator<T>
    {
        private bool _moved;
        private readonly T _item;

        public OnceEnumerator(T item)
		{
			_item = item;
		}

        #region IEnumerator<T> Members

        public T Current
        {
            get { return _item; }
        }

        public void Dispose()
        {
        }

        #endregion

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get { return _item; }
        }

        public bool MoveNext()
        {
            // The first call returns true to expose _item, and each later call returns false until
            // Reset clears _moved.
            if (_moved) return false;

            _moved = true;
            return true;
        }

        public void Reset()
        {
            _moved = false;
        }

        #endregion
    }
	
    [DoNotObfuscateType]
    internal static class LiveLinqExtensions
    {
        internal static TKey CallSafe<T, TKey>(this Func<T, TKey> keySelector, T item)
        {
            try
            {
                return keySelector(item);
            }
            catch (Exception e)
            {
                // The message is formatted with the failing item, and the original exception is
                // kept as the inner exception.
                throw new InvalidOperationException(EMCommon.ExceptionInKeySelector.InvariantFormat(item), e);
            }
        }

        internal static IList<T> GetMaterializedList<T>(this IObservableSource<T> source, ViewOrder order, bool enforceMaterialization)
	    {
            // Unless materialization is forced, a source that already is an IList<T> is returned
            // as it is, and a source that only implements the non-generic IList is wrapped in an
            // adapter instead of being copied.
            if (!enforceMaterialization)
            {
                var list = source as IList<T>;
                if (list != null)
                {
                    return list;
                }

                if (source is IList)
                {
                    return new ObservableListAdapter<T>(source);
                }
            }

            return new MaterializedList<T, T>(source, IdentityFunction<T>.Delegate, IdentityFunction<T>.Delegate, OperatorOrder.For(order));
	    }

        internal static bool HasSameSourceAs(this object left, object right)
        {
            // object.Equals counts two nulls as equal, and only left is asked through
            // ISourceProvider, so the result can depend on argument order.
            if (Equals(left, right)) return true;

            var sourceProvider = left as ISourceProvider;
            if (sourceProvider != null && sourceProvider.HasSameSourceAs(right)) return true;

            return false;
        }

		/// <summary>
		/// The parameter name comes from the first key only, so at least one key is expected. For
		/// example, x.Name ascending and x.Age descending give "x =&gt; x.Name asc, x.Age desc", or
		/// "|x| x.Name asc, x.Age desc" for XML. Any other Order value appends nothing.
		/// </summary>
		internal static string KeysToString(IList<IKeyComponent> keys, bool forXml)
		{
			var sb = new StringBuilder();
			if (forXml)
			{
				sb.Append('|');
			}

			sb.Append(keys[0].KeySelector.Parameters[0].Name).Append(forXml ? "| " : " => ");

			for (var i = 0; i < keys.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(", ");
				}

				sb.Append(keys[i].KeySelector.Body);
				switch (keys[i].Order)
				{
					case Order.Ascending:
						sb.Append(" asc");
						break;
					case Order.Descending:
						sb.Append(" desc");
						break;
				}
			}

			return sb.ToString();
		}

        internal static XElement ToXml(this IOperator op)
        {
            return new OperatorToXml().ToXml(op);
        }

        /// <summary>
        /// This lets a list of pairs be filled as list.Add(a, b) without building the Tuple at each
        /// call site.
        /// </summary>
        internal static void Add<T1, T2>(this IList<Tuple<T1, T2>> list, T1 item1, T2 item2)
        {
            list.Add(Tuple.Create(item1, item2));
        }
    }
}

// Written for the build: the groups an index yields when its items are grouped by key, and the queries
// that yield them (IndexQuery<T, TKey>.GroupByKey; no part holds them); only the members the files call.
using System.Collections;
using System.Collections.Generic;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq.Indexing
{
    /// <summary>
    /// The items of an index that share one key; a query over them that sub-indexes can search further.
    /// </summary>
    public abstract class IndexedGroup<T> : IndexQuery<T>
    {
        internal IndexedGroup(IndexedGroup<T> parent)
        {
            Parent = parent;
        }

        /// <summary>The group of the parent index this group is nested in, or null at the top level.</summary>
        public IndexedGroup<T> Parent { get; private set; }

        internal abstract object UntypedKey { get; }
    }

    /// <summary>
    /// The items of an index that share the key <see cref="Key"/>.
    /// </summary>
    public abstract class IndexedGroup<TKey, T> : IndexedGroup<T>
    {
        internal IndexedGroup(IndexedGroup<T> parent) : base(parent)
        {
        }

        public abstract TKey Key { get; }

        internal sealed override object UntypedKey
        {
            get { return Key; }
        }

        internal abstract IIndexScanner<T, TKey> ParentScanner { get; }

        internal sealed override IIndexScanner<T> GetParentScanner()
        {
            return ParentScanner;
        }
    }

    /// <summary>
    /// The groups of an index query, one per key.
    /// </summary>
    public abstract class GroupingQuery<T> : IEnumerable<IndexedGroup<T>>, IOrderedSequence<IndexedGroup<T>>
    {
        internal GroupingQuery()
        {
        }

        internal abstract IndexQuery<T> ParentQuery { get; }

        internal virtual ResultOrder<IndexedGroup<T>> Order
        {
            get { return null; }
        }

        ResultOrder<IndexedGroup<T>> IOrderedSequence<IndexedGroup<T>>.Order
        {
            get { return Order; }
        }

        public abstract IEnumerator<IndexedGroup<T>> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The groups of an index query over keys of type TKey, one per key.
    /// </summary>
    public abstract class GroupingQuery<TKey, T> : IEnumerable<IndexedGroup<TKey, T>>, IOrderedSequence<IndexedGroup<TKey, T>>
    {
        internal GroupingQuery()
        {
        }

        internal abstract IndexQuery<T, TKey> ParentQuery { get; }

        internal virtual ResultOrder<IndexedGroup<TKey, T>> Order
        {
            get { return null; }
        }

        ResultOrder<IndexedGroup<TKey, T>> IOrderedSequence<IndexedGroup<TKey, T>>.Order
        {
            get { return Order; }
        }

        public abstract IEnumerator<IndexedGroup<TKey, T>> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

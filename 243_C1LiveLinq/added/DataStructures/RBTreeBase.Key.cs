// Written for the build: the key-only red-black tree base (RBTreeBase<TKey, TValue> and the
// index trees derive from it; no part holds it). Members are the ones the tree files call.
using System;
using System.Collections.Generic;

namespace C1.LiveLinq.DataStructures
{
    internal abstract class RBTreeBase<TKey> : RBTreeUtils<TKey>.ITree
    {
        public readonly IComparer<TKey> Comparer;

        protected RBTreeBase(IComparer<TKey> keyComparer)
        {
            Argument.NotNull(keyComparer, "keyComparer");
            Comparer = keyComparer;
        }

        public RBNodeBase<TKey> Root { get; protected set; }

        public int Count { get; protected set; }

        protected static bool IsRed(RBNodeBase<TKey> node)
        {
            return node != null && node.Color == NodeColor.Red;
        }

        public RBNodeBase<TKey> FindNode(TKey key)
        {
            RBNodeBase<TKey> node = Root;
            while (node != null)
            {
                int cmp = Comparer.Compare(node.Key, key);
                if (cmp == 0)
                    return node;
                node = node[cmp < 0];
            }
            return null;
        }

        public IEnumerable<RBNodeBase<TKey>> Nodes(Order order)
        {
            switch (order)
            {
                case Order.Ascending: return RBTreeUtils<TKey>.NodesAscending(this);
                case Order.Descending: return RBTreeUtils<TKey>.NodesDescending(this);
                default: return RBTreeUtils<TKey>.Nodes(this);
            }
        }

        public IEnumerable<RBNodeBase<TKey>> FindNodesLess(TKey limit, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
        {
            return Filter(Nodes(order), key => { int c = Comparer.Compare(key, limit); return c < 0 || (inclusive && c == 0); }, keyPredicate);
        }

        public IEnumerable<RBNodeBase<TKey>> FindNodesGreater(TKey limit, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
        {
            return Filter(Nodes(order), key => { int c = Comparer.Compare(key, limit); return c > 0 || (inclusive && c == 0); }, keyPredicate);
        }

        public IEnumerable<RBNodeBase<TKey>> FindNodesBetween(TKey min, bool minInclusive, TKey max, bool maxInclusive, Func<TKey, bool> keyPredicate, Order order)
        {
            return Filter(Nodes(order), key =>
            {
                int cMin = Comparer.Compare(key, min), cMax = Comparer.Compare(key, max);
                return (cMin > 0 || (minInclusive && cMin == 0)) && (cMax < 0 || (maxInclusive && cMax == 0));
            }, keyPredicate);
        }

        private static IEnumerable<RBNodeBase<TKey>> Filter(IEnumerable<RBNodeBase<TKey>> nodes, Func<TKey, bool> inRange, Func<TKey, bool> keyPredicate)
        {
            foreach (var node in nodes)
                if (inRange(node.Key) && (keyPredicate == null || keyPredicate(node.Key)))
                    yield return node;
        }

        internal struct NodePair
        {
            public readonly RBNodeBase<TKey> Node1;
            public readonly RBNodeBase<TKey> Node2;

            public NodePair(RBNodeBase<TKey> node1, RBNodeBase<TKey> node2)
            {
                Node1 = node1;
                Node2 = node2;
            }
        }

        /// <summary>
        /// Walks both trees in key order; every node of this tree is paired with the node of
        /// <paramref name="other"/> that has an equal key, or with null.
        /// </summary>
        public IEnumerable<NodePair> LeftMergeJoinNodes(RBTreeBase<TKey> other, bool ascending)
        {
            var order = ascending ? Order.Ascending : Order.Descending;
            using (var inner = other.Nodes(order).GetEnumerator())
            {
                bool hasInner = inner.MoveNext();
                foreach (var node in Nodes(order))
                {
                    int c = 0;
                    while (hasInner && (c = Compare(inner.Current.Key, node.Key, ascending)) < 0)
                        hasInner = inner.MoveNext();
                    yield return new NodePair(node, hasInner && c == 0 ? inner.Current : null);
                }
            }
        }

        private int Compare(TKey x, TKey y, bool ascending)
        {
            int c = Comparer.Compare(x, y);
            return ascending ? c : -c;
        }
    }
}

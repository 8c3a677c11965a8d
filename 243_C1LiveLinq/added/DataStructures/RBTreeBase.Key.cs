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

        public IEnumerable<RBNodeBase<TKey>> Nodes(Order order = Order.Unordered)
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

        /// <summary>
        /// The pairs of nodes of both trees that have equal keys, in key order.
        /// </summary>
        public IEnumerable<NodePair> MergeJoinNodes(RBTreeBase<TKey> other, bool ascending)
        {
            foreach (var pair in LeftMergeJoinNodes(other, ascending))
            {
                if (pair.Node2 != null)
                    yield return pair;
            }
        }

        /// <summary>
        /// The same pairs as <see cref="MergeJoinNodes(RBTreeBase{TKey}, bool)"/>; used where both sides are whole trees.
        /// </summary>
        public IEnumerable<NodePair> TreeMergeJoinNodes(RBTreeBase<TKey> other, bool ascending)
        {
            return MergeJoinNodes(other, ascending);
        }

        /// <summary>
        /// The same pairs as <see cref="LeftMergeJoinNodes(RBTreeBase{TKey}, bool)"/>; used where both sides are whole trees.
        /// </summary>
        public IEnumerable<NodePair> LeftTreeMergeJoinNodes(RBTreeBase<TKey> other, bool ascending)
        {
            return LeftMergeJoinNodes(other, ascending);
        }

        /// <summary>Removes every node.</summary>
        public void Clear()
        {
            Root = null;
            Count = 0;
        }

        /// <summary>
        /// Finds the node of key and removes it from the tree when predicate returns true for it; true when
        /// the node was removed. (The node's place may be taken by another node's contents, copied into it
        /// with CopyFrom, as top-down red-black deletion does.)
        /// </summary>
        public bool RemoveIf(TKey key, Func<RBNodeBase<TKey>, bool> predicate)
        {
            var node = FindNode(key);
            if (node == null || !predicate(node))
                return false;
            Remove(key);
            return true;
        }

        private sealed class HeadNode : RBNodeBase<TKey>
        {
            public HeadNode() : base(default(TKey)) { }
        }

        /// <summary>Top-down red-black deletion of the node with key.</summary>
        private void Remove(TKey key)
        {
            if (Root == null)
                return;
            RBNodeBase<TKey> head = new HeadNode();
            RBNodeBase<TKey> q = head, p = null, g = null, found = null;
            bool dir = true;
            head.Right = Root;
            while (q[dir] != null)
            {
                bool last = dir;
                g = p;
                p = q;
                q = q[dir];
                int cmp = Comparer.Compare(q.Key, key);
                dir = cmp < 0;
                if (cmp == 0)
                    found = q;

                // Push a red node down.
                if (!IsRed(q) && !IsRed(q[dir]))
                {
                    if (IsRed(q[!dir]))
                    {
                        p = p[last] = q.SingleRotation(dir);
                    }
                    else
                    {
                        var s = p[!last];
                        if (s != null)
                        {
                            if (!IsRed(s[!last]) && !IsRed(s[last]))
                            {
                                // Color flip.
                                p.Color = NodeColor.Black;
                                s.Color = NodeColor.Red;
                                q.Color = NodeColor.Red;
                            }
                            else
                            {
                                bool dir2 = g.Right == p;
                                if (IsRed(s[last]))
                                    g[dir2] = p.DoubleRotation(last);
                                else if (IsRed(s[!last]))
                                    g[dir2] = p.SingleRotation(last);
                                q.Color = g[dir2].Color = NodeColor.Red;
                                g[dir2].Left.Color = NodeColor.Black;
                                g[dir2].Right.Color = NodeColor.Black;
                            }
                        }
                    }
                }
            }

            if (found != null)
            {
                if (found != q)
                    found.CopyFrom(q);
                p[p.Right == q] = q[q.Left == null];
                Count--;
            }
            Root = head.Right;
            if (Root != null)
                Root.Color = NodeColor.Black;
        }

        public bool ContainsKey(TKey key)
        {
            return FindNode(key) != null;
        }

        internal struct NodeItemPair<TItem>
        {
            public readonly RBNodeBase<TKey> Node;
            public readonly TItem Item;

            public NodeItemPair(RBNodeBase<TKey> node, TItem item)
            {
                Node = node;
                Item = item;
            }
        }

        /// <summary>
        /// Each item of the sequence whose key is in this tree, with that key's node, in key order.
        /// </summary>
        public IEnumerable<NodeItemPair<TItem>> MergeJoinNodes<TItem>(IEnumerable<TItem> items, Function<TItem, TKey> keySelector, bool ascending)
        {
            foreach (var pair in RightMergeJoinNodes(items, keySelector, ascending))
            {
                if (pair.Node != null)
                    yield return pair;
            }
        }

        /// <summary>
        /// Every item of the sequence, in key order, with the node of its key in this tree or null.
        /// </summary>
        public IEnumerable<NodeItemPair<TItem>> RightMergeJoinNodes<TItem>(IEnumerable<TItem> items, Function<TItem, TKey> keySelector, bool ascending)
        {
            var selector = keySelector.AsDelegate();
            var keyed = new List<KeyValuePair<TKey, TItem>>();
            foreach (var item in items)
                keyed.Add(new KeyValuePair<TKey, TItem>(selector(item), item));
            // A stable sort keeps items with equal keys in their sequence order.
            var sorted = System.Linq.Enumerable.ToList(ascending
                ? System.Linq.Enumerable.OrderBy(keyed, p => p.Key, Comparer)
                : System.Linq.Enumerable.OrderByDescending(keyed, p => p.Key, Comparer));

            var order = ascending ? Order.Ascending : Order.Descending;
            using (var nodes = Nodes(order).GetEnumerator())
            {
                bool hasNode = nodes.MoveNext();
                foreach (var pair in sorted)
                {
                    int c = 0;
                    while (hasNode && (c = Compare(nodes.Current.Key, pair.Key, ascending)) < 0)
                        hasNode = nodes.MoveNext();
                    yield return new NodeItemPair<TItem>(hasNode && c == 0 ? nodes.Current : null, pair.Value);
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

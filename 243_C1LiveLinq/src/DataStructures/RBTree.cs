/*
 * Red-black tree that maps keys to values, adding lookup by key, range queries and enumeration of
 * values on top of RBTreeBase. Nodes are built by CreateNode as RBNode instances, so the base
 * class's node queries can be projected to values by casting each node. Lookups return false or
 * throw KeyNotFoundException when the key is absent, and the indexer is read-only; adding goes
 * through the base class.
 */
using C1.LiveLinq;
using System;
using System.Collections;
using System.Collections.Generic;

using SmartAssembly.Attributes;


namespace C1.LiveLinq.DataStructures
{
    internal sealed class RBTree<TKey, TValue> : RBTreeBase<TKey, TValue>, IEnumerable<TValue>, IValidatable
    {
        #region Basic Operations

        /// <summary>
        /// Every node the base class inserts comes from here, which is what lets TryFind,
        /// ProjectValues and the enumerator cast nodes to RBNode.
        /// </summary>
        protected override RBNodeBase<TKey> CreateNode(TKey key, TValue value)
        {
            return new RBNode<TKey, TValue>(key, value);
        }

        public bool TryFind(TKey key, out TValue value)
        {
            // value is set to default first so it is defined when the key is not found.
            value = default(TValue);

            var node = (RBNode<TKey, TValue>)FindNode(key);
            if (node == null)
                return false;

            value = node.Value;
            return true;
        }

        public TValue Find(TKey key)
        {
            TValue value;

            if (!TryFind(key, out value))
            {
                throw new KeyNotFoundException(string.Format(
                    EMDataStructures.KeyNotFound, key));
            }

            return value;
        }

        public TValue this[TKey key]
        {
            get { return Find(key); }
        }

        #endregion

        #region Iteration

        #region IEnumerable Constructors

        public RBTree()
            : this(Comparer<TKey>.Default)
        { }

        public RBTree(IComparer<TKey> comparer)
            : base(comparer)
        { }

        #endregion

        /// <summary>
        /// Lazy projection: the range queries below do no work until they are enumerated, and each
        /// node is cast to RBNode to read its value.
        /// </summary>
        private static IEnumerable<TValue> ProjectValues(IEnumerable<RBNodeBase<TKey>> nodes)
        {
            foreach (RBNode<TKey, TValue> node in nodes)
                yield return node.Value;
        }

        public IEnumerable<TValue> FindLess(TKey limit, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
        {
            return ProjectValues(FindNodesLess(limit, inclusive, keyPredicate, order));
        }

        public IEnumerable<TValue> FindGreater(TKey limit, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
        {
            return ProjectValues(FindNodesGreater(limit, inclusive, keyPredicate, order));
        }

        public IEnumerable<TValue> FindBetween(TKey min, bool minInclusive, TKey max, bool maxInclusive, Func<TKey, bool> keyPredicate, Order order)
        {
            return ProjectValues(FindNodesBetween(min, minInclusive, max, maxInclusive, keyPredicate, order));
        }

        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Mutable struct wrapping a reference-type Stack: copies of one enumerator share that
        /// stack, so advancing one copy also advances the others.
        /// </summary>
        public struct Enumerator : IEnumerator<TValue>
        {
            private readonly RBTree<TKey, TValue> _tree;
            private readonly Stack<RBNode<TKey, TValue>> _nodes;
            private TValue _current;

            internal Enumerator(RBTree<TKey, TValue> tree)
            {
                _tree = tree;

                _current = default(TValue);

                _nodes = new Stack<RBNode<TKey, TValue>>();
                Reset();
            }

            public void Dispose()
            {
            }

            /// <summary>
            /// Pops a node, then pushes Left and then Right, so Right is visited first. The order
            /// is node, right subtree, left subtree, not key order. For root 10 with children 5 and
            /// 15, the values come out 10, 15, 5.
            /// </summary>
            public bool MoveNext()
            {
                if (_nodes.Count == 0)
                    return false;

                RBNode<TKey, TValue> node = _nodes.Pop();
                _current = node.Value;
                if (node.Left != null) _nodes.Push(node.Left as RBNode<TKey, TValue>);
                if (node.Right != null) _nodes.Push(node.Right as RBNode<TKey, TValue>);

                return true;
            }

            /// <summary>
            /// Restarts at the root; for an empty tree the stack stays empty and MoveNext returns
            /// false at once.
            /// </summary>
            public void Reset()
            {
                _nodes.Clear();
                if (_tree.Root != null)
                    _nodes.Push(_tree.Root as RBNode<TKey, TValue>);
            }

            public TValue Current { get { return _current; } }

            object IEnumerator.Current { get { return Current; } }
        }

        #endregion

        #region Diagnostics

        /// <summary>
        /// Calling Validate, directly or through IValidatable, always throws InternalException.
        /// </summary>
        [DoNotObfuscate]
        internal void Validate()
        {
            throw new InternalException("This code should not called in release!");
        }

        void IValidatable.Validate()
        {
            Validate();
        }

        #endregion
    }
}

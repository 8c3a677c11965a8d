/*
 * Insertion half of a red-black tree. A recursive descent finds the key's node or creates one
 * through the derived CreateNode, and on the way back up it repairs red links by color flips or
 * rotations. Add rejects an existing key, while FindOrCreateNode returns it; both update Count and
 * blacken Root from the recursion's result.
 */
using C1.LiveLinq;
using System;
using System.Collections.Generic;

namespace C1.LiveLinq.DataStructures
{
    internal abstract class RBTreeBase<TKey, TValue> : RBTreeBase<TKey>
    {
        protected RBTreeBase(IComparer<TKey> keyComparer)
            : base(keyComparer)
        { }

        protected abstract RBNodeBase<TKey> CreateNode(TKey key, TValue value);

        protected virtual RBNodeBase<TKey> FindOrCreateNode(RBNodeBase<TKey> node, TKey key, TValue value, out RBNodeBase<TKey> matchingNode, out bool isMatchingNodeNew)
        {
            return FindOrCreateNodeRecursive(node, key, value, out matchingNode, out isMatchingNodeNew);
        }

        /// <summary>
        /// Returns the new root of the subtree at node, which the caller must store back in its
        /// link or in Root, since rotations can change it. matchingNode is the found or created
        /// node, and isMatchingNodeNew tells whether one was created.
        /// </summary>
        private RBNodeBase<TKey> FindOrCreateNodeRecursive(RBNodeBase<TKey> node, TKey key, TValue value, out RBNodeBase<TKey> matchingNode, out bool isMatchingNodeNew)
        {
            if (node == null)
            {
                isMatchingNodeNew = true;
                return matchingNode = CreateNode(key, value);
            }

            // compare(node.Key, item)

            int nodeKeyVsKey = Comparer.Compare(node.Key, key);

            if (nodeKeyVsKey == 0)
            {
                matchingNode = node;
                isMatchingNodeNew = false;
                return node; // already exists
            }

            // linkNo names the side where key belongs: it is true when node.Key sorts before key.
            bool linkNo = nodeKeyVsKey < 0;

            node[linkNo] = FindOrCreateNodeRecursive(node[linkNo], key, value, out matchingNode, out isMatchingNodeNew);

            // is new node created
            if (!isMatchingNodeNew)
                return node;

            // Only paths that gained a node are repaired. A red child then has either a red
            // sibling (the colors are flipped, moving red upward) or a red grandchild under it, on
            // the outer side (one rotation) or the inner side (two). For example, adding 1, 2 and
            // 3 in order leaves 2 red under 1 and 3 red under 2, so at node 1 the outer case
            // rotates.
            if (IsRed(node[linkNo])) // repair rules 2
            {
                if (IsRed(node[!linkNo])) // color flip
                {
                    node.Color = NodeColor.Red;
                    node.Left.Color = NodeColor.Black;
                    node.Right.Color = NodeColor.Black;
                }
                else
                {
                    if (IsRed(node[linkNo][linkNo])) // simple rotation
                    {
                        node = node.SingleRotation(!linkNo);
                    }
                    else if (IsRed(node[linkNo][!linkNo])) // two rotations
                    {
                        node = node.DoubleRotation(!linkNo);
                    }
                }
            }

            return node;
        }

        #region Addition

        public void Add(TKey key, TValue value)
        {
            RBNodeBase<TKey> matchingNode;
            bool isMatchingNodeNew;

            Root = FindOrCreateNode(Root, key, value, out matchingNode, out isMatchingNodeNew);

            // A duplicate key throws after the descent has returned every node unchanged, so the
            // tree and Count stay as they were.
            if (!isMatchingNodeNew)
                throw new ArgumentException(EMDataStructures.DuplicateKeyNode);

            Count++;
                
            // A color flip can turn the root red, so it is reset to black after every insertion.
            Root.Color = NodeColor.Black;
        }

        public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> sequence)
        {
            foreach (KeyValuePair<TKey, TValue> pair in sequence)
                Add(pair.Key, pair.Value);
        }

        #endregion

        #region Navigation

        public RBNodeBase<TKey> FindOrCreateNode(TKey key, out bool isNodeNew)
        {
            RBNodeBase<TKey> matchingNode;
            // An absent key gets a node holding default(TValue), for the caller to fill in.
            Root = FindOrCreateNode(Root, key, default(TValue), out matchingNode, out isNodeNew);

            if (isNodeNew)
            {
                Count++;
                Root.Color = NodeColor.Black;
            }

            return matchingNode;
        }

        public RBNodeBase<TKey> FindOrCreateNode(TKey key) // used by indexer
        {
            bool isNodeNew;
            return FindOrCreateNode(key, out isNodeNew);
        }

        #endregion
    }
}

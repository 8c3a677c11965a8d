using System.Collections;
using System.Collections.Generic;

namespace C1.LiveLinq.DataStructures
{
    /// <summary>
    /// Iterators over any tree that exposes its root. Each walks with its own stack, so the tree
    /// must not change while a walk is in progress.
    /// </summary>
    internal static class RBTreeUtils<TKey>
    {
        internal interface ITree
        {
            RBNodeBase<TKey> Root { get; }
        }

        /// <summary>
        /// Pre-order: node, left subtree, right subtree. An empty tree yields nothing.
        /// </summary>
        public static IEnumerable<RBNodeBase<TKey>> Nodes(ITree source)
        {
            if (source.Root == null)
                yield break;

            // common case when tree root is a leaf node
            if (source.Root.Left == null && source.Root.Right == null)
            {
                // A root with no children is yielded without allocating a stack.
                yield return source.Root;
            }
            else
            {
                var nodesStack = new Stack<RBNodeBase<TKey>>();
                nodesStack.Push(source.Root);
                while (nodesStack.Count > 0)
                {
                    // NOTE: yield reporting _seems_ to be faster this way
                    //       (instead of inner "while" loop)

                    RBNodeBase<TKey> node = nodesStack.Pop();
                    yield return node;
                    // Right is pushed first so the left child is popped next.
                    if (node.Right != null) nodesStack.Push(node.Right);
                    if (node.Left != null) nodesStack.Push(node.Left);
                }
            }
        }


        /// <summary>
        /// In-order: left subtree, node, right subtree. The stack holds nodes whose left side is
        /// still being walked.
        /// </summary>
        public static IEnumerable<RBNodeBase<TKey>> NodesAscending(ITree source)
        {
            if (source.Root == null)
                yield break;

            // common case when tree root is a leaf node
            if (source.Root.Left == null && source.Root.Right == null)
            {
                yield return source.Root;
            }
            else
            {
                // push all left nodes
                var nodes = new Stack<RBNodeBase<TKey>>();

                // Seeds the stack with the left spine from the root, so the first pop is the
                // leftmost node.
                for (RBNodeBase<TKey> node = source.Root; node != null; node = node.Left)
                    nodes.Push(node);

                while (nodes.Count > 0)
                {
                    // NOTE: yield reporting _seems_ to be faster this way
                    //       (instead of inner "while" loop)

                    RBNodeBase<TKey> node = nodes.Pop();
                    yield return node;

                    // After a node is yielded, the left spine of its right subtree is pushed so
                    // that subtree's leftmost node comes next.
                    node = node.Right;
                    while (node != null)
                    {
                        nodes.Push(node);
                        node = node.Left;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of NodesAscending: right subtree, node, left subtree.
        /// </summary>
        public static IEnumerable<RBNodeBase<TKey>> NodesDescending(ITree source)
        {
            if (source.Root == null)
                yield break;

            // common case when tree root is a leaf node
            if (source.Root.Left == null && source.Root.Right == null)
            {
                yield return source.Root;
            }
            else
            {
                // push all right nodes
                var nodes = new Stack<RBNodeBase<TKey>>();

                for (RBNodeBase<TKey> node = source.Root; node != null; node = node.Right)
                    nodes.Push(node);

                while (nodes.Count > 0)
                {
                    // NOTE: yield reporting _seems_ to be faster this way
                    //       (instead of inner "while" loop)

                    RBNodeBase<TKey> node = nodes.Pop();
                    yield return node;

                    node = node.Left;
                    while (node != null)
                    {
                        nodes.Push(node);
                        node = node.Right;
                    }
                }
            }
        }
    }
}

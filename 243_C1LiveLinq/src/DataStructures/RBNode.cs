/*
 * Red-black tree node that carries a value beside its key and can enumerate the values of the
 * subtree it roots.
 */
using System.Collections;
using System.Collections.Generic;

namespace C1.LiveLinq.DataStructures
{
    internal sealed class RBNode<TKey, TValue> : RBNodeBase<TKey>, IEnumerable<TValue>
    {
        public TValue Value;

        public RBNode(TKey key, TValue value)
            : base(key)
        {
            this.Value = value;
        }

        public override void CopyFrom(RBNodeBase<TKey> otherNode)
        {
            // otherNode must be an RBNode with the same type arguments, or the cast throws
            // InvalidCastException.
            var node = (RBNode<TKey, TValue>)otherNode;

            base.CopyFrom(otherNode);

            this.Value = node.Value;
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            // common case when nodes are leaves

            if (Left == null && Right == null)
            {
                yield return Value;
            }
            else
            {
                // The explicit stack gives a preorder walk: Right is pushed before Left, so the
                // left subtree is popped first. The order is node, left subtree, right subtree,
                // which is not key order.
                var nodesStack = new Stack<RBNode<TKey, TValue>>();

                nodesStack.Push(this);

                while (nodesStack.Count > 0)
                {
                    RBNode<TKey, TValue> node = nodesStack.Pop();
                    yield return node.Value;
                    if (node.Right != null) nodesStack.Push((RBNode<TKey, TValue>)node.Right);
                    if (node.Left != null) nodesStack.Push((RBNode<TKey, TValue>)node.Left);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

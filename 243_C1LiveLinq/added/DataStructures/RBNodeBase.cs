// Written for the build: the node base the red-black tree files derive from (no part holds it).
// Link true is the right child (keys greater than Key), link false the left child.
namespace C1.LiveLinq.DataStructures
{
    internal abstract class RBNodeBase<TKey>
    {
        public TKey Key;
        public RBNodeBase<TKey> Left;
        public RBNodeBase<TKey> Right;
        public NodeColor Color = NodeColor.Red;

        protected RBNodeBase(TKey key)
        {
            Key = key;
        }

        public RBNodeBase<TKey> this[bool right]
        {
            get { return right ? Right : Left; }
            set { if (right) Right = value; else Left = value; }
        }

        public virtual void CopyFrom(RBNodeBase<TKey> otherNode)
        {
            Key = otherNode.Key;
        }

        /// <summary>
        /// Rotates toward <paramref name="dir"/>: the child on the other side becomes the subtree
        /// root (black) and this node its red child.
        /// </summary>
        public RBNodeBase<TKey> SingleRotation(bool dir)
        {
            RBNodeBase<TKey> save = this[!dir];
            this[!dir] = save[dir];
            save[dir] = this;
            Color = NodeColor.Red;
            save.Color = NodeColor.Black;
            return save;
        }

        public RBNodeBase<TKey> DoubleRotation(bool dir)
        {
            this[!dir] = this[!dir].SingleRotation(!dir);
            return SingleRotation(dir);
        }
    }
}

/*
 * Cursor that walks a binary search tree of RBNodeBase nodes by hand, keeping the path from the
 * root as a stack of ancestors so it can climb without parent links. Two counters track how many
 * right and left turns the path holds, which lets MovePrev and MoveNext tell in constant time
 * whether any in-order neighbor lies above Current. MoveDownTo and the *To methods use key
 * comparisons to skip subtrees while seeking toward a key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace C1.LiveLinq.DataStructures
{
    [DebuggerDisplay("\\{Current = {Current.Key} \\}")]
    internal class TreeNavigator<TKey> : IEnumerator<RBNodeBase<TKey>>
    {
        #region Properties

        public RBNodeBase<TKey> Root { get { return _root; } }

        public RBNodeBase<TKey> Current { get { return _current; } }

        /// <summary>
        /// Parent is the top of the ancestor stack, or null while Current is the root.
        /// </summary>
        public RBNodeBase<TKey> Parent
        {
            get { return _ancestors.Count == 0 ? null : _ancestors.Peek(); }
        }

        #endregion

        #region IEnumerator<RBNodeBase<TKey>> Members

        void IDisposable.Dispose()
        { }

        object IEnumerator.Current
        {
            get { return _current; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Current starts at the root rather than before the first node, so MoveNext on a fresh
        /// navigator steps to the root's in-order successor. Moves dereference Current, so the root
        /// must not be null.
        /// </summary>
        public TreeNavigator(RBNodeBase<TKey> root)
        {
            _current = _root = root;
        }

        public TreeNavigator(RBNodeBase<TKey> root, IComparer<TKey> keyComparer)
            : this(root)
        {
            this._keyComparer = keyComparer;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Ancestors of Current, with the nearest on top; the stack is empty at the root.
        /// </summary>
        protected Stack<RBNodeBase<TKey>> _ancestors = new Stack<RBNodeBase<TKey>>();

        /// <summary>
        /// _leftEdgeDist counts right turns on the path, that is, ancestors whose right subtree
        /// holds Current, each of which comes earlier in key order. _rightEdgeDist counts left
        /// turns, that is, ancestors that come later.
        /// </summary>
        internal int _leftEdgeDist;
        internal int _rightEdgeDist;

        private readonly RBNodeBase<TKey> _root;
        private readonly IComparer<TKey> _keyComparer;

        internal RBNodeBase<TKey> _current;

        #endregion

        #region Operations

        public void Reset()
        {
            _current = _root;
            _ancestors.Clear();
            _leftEdgeDist = _rightEdgeDist = 0;
        }

        // Up 
        public bool MoveUp()
        {
            if (_ancestors.Count == 0)
                return false;

            RBNodeBase<TKey> oldCurrent = _current;

            _current = _ancestors.Pop();

            // Undoes the turn that led from this parent to the old current node.
            if (_current.Right == oldCurrent) _leftEdgeDist--;
            else _rightEdgeDist--;

            return true;
        }

        // Left
        public bool MoveLeft()
        {
            if (_current.Left == null)
                return false;

            _ancestors.Push(_current);
            _rightEdgeDist++;

            _current = _current.Left;

            return true;
        }

        public void MoveLeftest()
        {
            while (MoveLeft()) ;
        }

        // Right
        public bool MoveRight()
        {
            if (_current.Right == null)
                return false;

            _ancestors.Push(_current);
            _leftEdgeDist++;

            _current = _current.Right;

            return true;
        }

        public void MoveRightest()
        {
            while (MoveRight()) ;
        }

        // Prev
        public bool MovePrev()
        {
            if (MoveLeft())
            {
                while (MoveRight()) ;
                return true;
            }
            
            return MovePrevUp();
        }

        /// <summary>
        /// Zero right turns means Current lies on the tree's left edge and has no predecessor above
        /// it. Otherwise the loop climbs until it arrives from a right child; that parent is the
        /// predecessor.
        /// </summary>
        public bool MovePrevUp()
        {
            if (_leftEdgeDist == 0)
                return false;

            // go up until right child of parent
            RBNodeBase<TKey> oldCurrent = _current;
            do { oldCurrent = _current; MoveUp(); } while (_current.Right != oldCurrent);

            return true;
        }

        // Next
        public bool MoveNext()
        {
            if (MoveRight())
            {
                while (MoveLeft()) ;
                return true;
            }

            return MoveNextUp();
        }

        /// <summary>
        /// Climbs by popping the stack directly. Each step up from a right child undoes one right
        /// turn, and the first step up from a left child undoes one left turn and stops at the
        /// successor. A _rightEdgeDist above zero guarantees that such an ancestor exists.
        /// </summary>
        protected bool MoveNextUp()
        {
            if (_rightEdgeDist == 0)
                return false;

            // go up until left child of parent

            RBNodeBase<TKey> oldCurrent;
            while (true)
            {
                oldCurrent = _current;
                _current = _ancestors.Pop();
                if (_current.Right != oldCurrent)
                    break;
                _leftEdgeDist--;
            }

            _rightEdgeDist--;

            return true;
        }

        #endregion

        #region Optimized Movement

        /// <summary>
        /// Descends from Current, not from the root. Returns 0 at a matching key; otherwise it
        /// returns the last comparison, made at a node with no child further toward key. With root
        /// 10, children 5 and 15, and key 7: 10 &gt; 7 goes left, and 5 &lt; 7 has no right child,
        /// so it stops on 5 and returns a negative value.
        /// </summary>
        public int MoveDownTo(TKey key, IComparer<TKey> keyComparer)
        {
            // optimization of tree navigation to this particular key
            // returns comparison result

            while (true)
            {
                int keyCompare = keyComparer.Compare(Current.Key, key);

                if (keyCompare == 0)
                    return keyCompare;

                if (keyCompare > 0)
                {
                    if (MoveLeft())
                        continue;
                }
                else
                {
                    if (MoveRight())
                        continue;
                }

                return keyCompare;
            }
        }

        /// <summary>
        /// Needs the constructor that takes a comparer. After stepping right, the leftmost descent
        /// is skipped when the right child's key is not greater than key, since its left subtree
        /// then sorts below key; Current stays on that right child.
        /// </summary>
        public bool MoveNextTo(TKey key)
        {
            if (MoveRight())
            {
                // go to most left child of current right child that matches key

                if (_current.Left != null && _keyComparer.Compare(_current.Key, key) > 0)
                    while (_current.Left != null)
                    {
                        _ancestors.Push(_current);
                        _rightEdgeDist++;
                        _current = _current.Left;
                    }

                return true;
            }

            return MoveNextUp();
        }

        /// <summary>
        /// Mirror of MoveNextTo: the rightmost descent is skipped when the left child's key is not
        /// less than key.
        /// </summary>
        public bool MovePrevTo(TKey key)
        {
            if (MoveLeft())
            {
                // go to most right child of current left child that matches key
                if (_current.Right != null && _keyComparer.Compare(_current.Key, key) < 0)
                    while (_current.Right != null)
                    {
                        _ancestors.Push(_current);
                        _leftEdgeDist++;
                        _current = _current.Right;
                    }

                return true;
            }

            return MovePrevUp();
        }

        #endregion
    }
}

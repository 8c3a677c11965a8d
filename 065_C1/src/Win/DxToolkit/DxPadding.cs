/*
 * Holds four float padding edges for one DxElement and marks that element dirty whenever an edge
 * really changes. The setters and the Update overloads compare before writing, so assigning the
 * same values again causes no SetDirty call. Each Update sets several edges with at most one
 * SetDirty call. Read returns the edges scaled by a factor, with left and right swapped for
 * right-to-left layout.
 */
using System;

namespace C1.Win.DxToolkit
{
    internal class DxPadding
    {
        private float _left;
        private float _top;
        private float _right;
        private float _bottom;
        private DxElement _element;

        /// <summary>
        /// Padding cannot exist without an owner, because every change calls SetDirty on it; a null
        /// element throws at once.
        /// </summary>
        public DxPadding(DxElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            _element = element;
        }

        internal float Left
        {
            get { return _left; }
            set
            {
                if (_left != value)
                {
                    _left = value;
                    _element.SetDirty();
                }
            }
        }

        internal float Top
        {
            get { return _top; }
            set
            {
                if (_top != value)
                {
                    _top = value;
                    _element.SetDirty();
                }
            }
        }

        internal float Right
        {
            get { return _right; }
            set
            {
                if (_right != value)
                {
                    _right = value;
                    _element.SetDirty();
                }
            }
        }

        internal float Bottom
        {
            get { return _bottom; }
            set
            {
                if (_bottom != value)
                {
                    _bottom = value;
                    _element.SetDirty();
                }
            }
        }

        /// <summary>
        /// Total horizontal padding in unscaled units; left 3 and right 5 give 8.
        /// </summary>
        internal float Horizontal
        {
            get { return _left + _right; }
        }

        internal float Vertical
        {
            get { return _top + _bottom; }
        }

        internal void Update(float all)
        {
            // The edges are compared exactly as floats, so the element is marked dirty only when
            // at least one edge differs.
            if (_left != all || _top != all || _right != all || _bottom != all)
            {
                _left = all;
                _top = all;
                _right = all;
                _bottom = all;
                _element.SetDirty();
            }
        }

        /// <summary>
        /// The first argument goes to both left and right, the second to both top and bottom.
        /// </summary>
        internal void Update(float leftRight, float topBottom)
        {
            if (_left != leftRight || _top != topBottom || _right != leftRight || _bottom != topBottom)
            {
                _left = leftRight;
                _top = topBottom;
                _right = leftRight;
                _bottom = topBottom;
                _element.SetDirty();
            }
        }

        internal void Update(float left, float top, float right, float bottom)
        {
            if (_left != left || _top != top || _right != right || _bottom != bottom)
            {
                _left = left;
                _top = top;
                _right = right;
                _bottom = bottom;
                _element.SetDirty();
            }
        }

        /// <summary>
        /// Scales by k and, when rtl is true, swaps the sides: with left 2, right 5 and k 1.5, rtl
        /// yields left 7.5 and right 3. Top and bottom are scaled but never swapped.
        /// </summary>
        internal void Read(out float left, out float top, out float right, out float bottom, float k, bool rtl)
        {
            top = _top * k;
            bottom = _bottom * k;
            if (!rtl)
            {
                left = _left * k;
                right = _right * k;
                return;
            }
            left = _right * k;
            right = _left * k;
        }
    }
}

using System;
using System.Windows;
using System.Linq;

namespace BELVIVAN.Document
{
    /// <summary>Structure defining the start and end coordinates of the text block.</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public struct C1TextBlockCoords
    {
        /// <summary>Top left corner point.</summary>
        public Point TL;
        /// <summary>Top right corner point.</summary>
        public Point TR;
        /// <summary>Bottom right corner point.</summary>
        public Point BR;
        /// <summary>Bottom left corner point.</summary>
        public Point BL;

        /// <summary>Offset all points by x and y value.</summary>
        public void Offset(double x, double y)
        {
            // Changes this struct in place; calling it on a copy, such as a property return value,
            // leaves the source unchanged.
            TL.X += x;
            TL.Y += y;

            TR.X += x;
            TR.Y += y;

            BR.X += x;
            BR.Y += y;

            BL.X += x;
            BL.Y += y;
        }

        /// <summary>Returns the bounding rectangle for the line (top left point, width and height).</summary>
        public Rect GetBounds()
        {
            var bounds = new Rect();
            // Min and max over all four corners give the axis-aligned box, so this holds for
            // rotated or skewed blocks too.
            bounds.X = Math.Min(Math.Min(Math.Min(TL.X, TR.X), BR.X), BL.X);
            bounds.Y = Math.Min(Math.Min(Math.Min(TL.Y, TR.Y), BR.Y), BL.Y);
            bounds.Width = Math.Max(Math.Max(Math.Max(TL.X, TR.X), BR.X), BL.X) - bounds.X;
            bounds.Height = Math.Max(Math.Max(Math.Max(TL.Y, TR.Y), BR.Y), BL.Y) - bounds.Y;
            return bounds;
        }

        /// <summary>Returns the caret positioned before the start of the line.</summary>
        public C1CaretCoords GetCaretBefore()
        {
            // The before caret runs down the left edge, from top left to bottom left.
            return new C1CaretCoords(TL, BL);
        }

        /// <summary>Returns the caret positioned after the end of the line.</summary>
        public C1CaretCoords GetCaretAfter()
        {
            // The after caret runs down the right edge, from top right to bottom right.
            return new C1CaretCoords(TR, BR);
        }

        /// <summary>Merge multiple line Rect's into a larger one.</summary>
        public static Rect GetBounds(ref C1TextBlockCoords v1, ref C1TextBlockCoords v2)
        {
            // Passed by ref only to avoid copying the structs; neither argument is modified.
            var r1 = v1.GetBounds();
            var r2 = v2.GetBounds();
            var bounds = new Rect();
            bounds.X = Math.Min(r1.X, r2.X);
            bounds.Y = Math.Min(r1.Y, r2.Y);
            bounds.Width = Math.Max(r1.Right, r2.Right) - bounds.X;
            bounds.Height = Math.Max(r1.Bottom, r2.Bottom) - bounds.Y;
            return bounds;
        }
    }

    /// <summary>Represents cursor position in a DocumentViewer via several coordinates in user units of WPF.</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class C1DocumentTextPosition
    {
        /// <summary>Gets a translation of document text position to page (WPF CanvasCoords).</summary>
        public abstract C1CaretCoords PageCoords { get; }

        /// <summary>Get the render fragment position.</summary>
        public abstract RenderFragment RenderFragment { get; }


        /// <summary>Compare two text positions, result is true if positions and LinkModels are equal.</summary>
        public static bool operator ==(C1DocumentTextPosition left, C1DocumentTextPosition right)
        {
            // A null left operand is equal only to a null right operand, and calling Equals on
            // null is avoided.
            if (left is null) return right is null;
            return ReferenceEquals(left, right) ||
                left.Equals(right);
        }

        /// <summary>Compare two text positions, result is true if positions and LinkModels are not equal.</summary>
        public static bool operator !=(C1DocumentTextPosition left, C1DocumentTextPosition right)
        {
            if (left is null) return !(right is null);
            return !(left == right);
        }

        /// <summary>Returns true if the specified object is an instance of C1DocumentTextPosition, 
        /// and it represents the same page position as this point and has equal link model, otherwise, it returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Defers to object equality, so two distinct instances compare equal only if a
            // subclass overrides Equals.
            return base.Equals(obj);
        }

        /// <summary>Returns a hash code for this C1DocumentTextPosition.</summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>This class is a list of text ranges</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class C1TextBlockRange : System.Collections.Generic.IEnumerable<C1TextRange>
    {
        private System.Collections.Generic.IList<C1TextRange> _textRanges;

        /// <summary>Initializes a new instance of the <see cref="C1TextBlockRange"/> class.</summary>
        public C1TextBlockRange()
        {
            _textRanges = new System.Collections.Generic.List<C1TextRange>();
        }

        /// <summary>Initializes a new instance of the <see cref="C1TextBlockRange"/> class.</summary>
        /// <param name="textRanges">The ranges of text.</param>
        public C1TextBlockRange(System.Collections.Generic.IList<C1TextRange> textRanges)
        {
            // The given list is kept, not copied, so later changes by the caller show through and
            // Add fails on a read-only list.
            _textRanges = textRanges;
        }

        /// <summary>Initializes a new instance of the <see cref="C1TextBlockRange"/> class.</summary>
        /// <param name="textRanges">The ranges of text.</param>
        public C1TextBlockRange(params C1TextRange[] textRanges)
        {
            // An array has a fixed size, so Add on an instance built this way throws.
            _textRanges = textRanges;
        }

        internal bool FindTextRange(int position, out int rangeIndex)
        {
            // On an empty list the insertion point is 0.
            if (_textRanges.Count <= 0)
            {
                rangeIndex = 0;
                return false;
            }

            // The search requires the ranges to be sorted by start position and not to overlap.
            int startIndex = 0, lastIndex = _textRanges.Count - 1;

            do // binary search
            {
                // Written as an offset from startIndex so the midpoint cannot overflow the int sum
                // of both bounds.
                rangeIndex = (lastIndex - startIndex) / 2 + startIndex;

                if (_textRanges[rangeIndex].Contains(position))
                {
                    return true;
                }

                // A position past the start but outside the middle range lies after it, so the
                // search moves right.
                if (position > _textRanges[rangeIndex].StartPosition)
                    startIndex = rangeIndex + 1;
                else
                    lastIndex = rangeIndex - 1;
            } while (startIndex <= lastIndex);

            // When not found, rangeIndex is where a range holding position would be inserted to
            // keep the list sorted, which can equal Count.
            rangeIndex = startIndex;

            return false;
        }

        internal void Add(C1TextRange tr)
        {
            _textRanges.Add(tr);
        }

        /// <summary>Get the string of the specified text block text range.</summary>
        public string GetText(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < _textRanges.Count; i++)
            {
                // Each range must lie within s, or Substring throws.
                sb.Append(s.Substring(_textRanges[i].StartPosition, _textRanges[i].Length));
                if (i < _textRanges.Count - 1)
                {
                    // Ranges that touch are joined directly and gaps get one space, e.g. (0,3) and
                    // (3,2) join as is while (0,3) and (5,2) get a space between them.
                    if (_textRanges[i].EndPosition != _textRanges[i + 1].StartPosition - 1)
                    {
                        sb.Append(" ");
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>Get the number of text ranges.</summary>
        public int Count
        {
            get
            {
                return _textRanges.Count;
            }
        }

        /// <summary>Get the text range at the specified index.</summary>
        public C1TextRange this[int index]
        {
            get
            {
                return _textRanges[index];
            }
        }

        /// <summary>Get the enumerator.</summary>
        System.Collections.Generic.IEnumerator<C1TextRange> System.Collections.Generic.IEnumerable<C1TextRange>.GetEnumerator()
        {
            return _textRanges.GetEnumerator();
        }

        /// <summary>Get the enumerator.</summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_textRanges).GetEnumerator();
        }

        /// <summary>Defines a C1TextRange that represents the full supported range.</summary>
        public static readonly C1TextBlockRange Full = new C1TextBlockRange(new C1TextRange(0, Int32.MaxValue));
    }

    /// <summary>This class represents a experession that is equal to string positions having the first item equal to start position and the second the length.</summary>
    public struct C1TextRange
    {
        private int _startPosition;
        private int _length;

        /// <summary>Initializes a new instance of the <see cref="C1TextRange"/> structure.</summary>
        /// <param name="startIndex">The starting position.</param>
        /// <param name="length">The length.</param>
        public C1TextRange(int startIndex, int length)
        {
            _startPosition = startIndex;
            _length = length;
        }

        /// <summary>Determines whether the text range contains the position.</summary>
        public bool Contains(int position)
        {
            // Both ends are inclusive; with a length of 0, EndPosition is start minus 1, so no
            // position is contained.
            return position >= _startPosition
                && position <= this.EndPosition;
        }

        /// <summary>Get or set the start position.</summary>
        public int StartPosition { get { return _startPosition; } set { _startPosition = value; } }

        /// <summary>Get or set the length.</summary>
        public int Length { get { return _length; } set { _length = value; } }

        /// <summary>Get the end position.</summary>
        public int EndPosition { get { return _startPosition + _length - 1; } }

        /// <summary>Defines a C1TextRange that represents the full supported range.</summary>
        public static readonly C1TextRange Full = new C1TextRange(0, Int32.MaxValue);
    }
}

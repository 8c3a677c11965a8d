using System;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Defines a rect with two-dimensional space.
    /// </summary>
    public struct C1Rect
    {
        /// <summary>
        /// Returns the <see cref="string"/> representation of this <see cref="C1Rect"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/> representation of this <see cref="C1Rect"/>.
        /// </returns>
        public override string ToString() => $"{base.ToString()}({Left}, {Top}, {Width}, {Height})";

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Rect"/> structure based on a specified pair of coordinates and a specified pair of dimensions.
        /// </summary>
        /// <param name="location">The position of the rectangle.</param>
        /// <param name="size">The size of the rectangle.</param>
        public C1Rect(C1Point location, C1Size size)
        {
            // The four values are copied as given, so a C1Size.Empty size yields a 0x0 rect at the
            // location, not C1Rect.Empty.
            X = location.X;
            Y = location.Y;

            Width = size.Width;
            Height = size.Height;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Rect"/> structure based on specified coordinates and dimensions.
        /// </summary>
        /// <param name="x">
        /// The x-coordinate of the upper-left corner of the rectangular region.
        /// </param>
        /// <param name="y">
        /// The y-coordinate of the upper-left corner of the rectangular region.
        /// </param>
        /// <param name="width">
        /// The width of the rectangular region.
        /// </param>
        /// <param name="height">
        /// The height of the rectangular region.
        /// </param>
        public C1Rect(double x, double y, double width, double height)
        {
            // A negative width or height is not normalised; Right then lies left of X and Bottom
            // lies above Y.
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets a value that represents an empty <see cref="C1Rect"/>.
        /// </summary>
        /// <value>A value that represents an empty <see cref="C1Rect"/>.</value>
        public static C1Rect Empty { get; } = new C1Rect(double.PositiveInfinity, double.PositiveInfinity, double.NegativeInfinity, double.NegativeInfinity);

        /// <summary>
        /// Gets the bottom edge of this <see cref="C1Rect"/>.
        /// </summary>
        /// <value>The bottom edge of this <see cref="C1Rect"/>.</value>
        public double Bottom => Y + Height;

        /// <summary>
        /// Gets or sets the height of this <see cref="C1Rect"/>.
        /// </summary>
        /// <value>The height of this <see cref="C1Rect"/>.</value>
        public double Height { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="C1Rect"/> has no position or area.
        /// </summary>
        /// <value>Whether this <see cref="C1Rect"/> has no position or area.</value>
        public bool IsEmpty => this == Empty;

        /// <summary>
        /// Gets the left edge of the this <see cref="C1Rect"/>.
        /// </summary>
        /// <value>The left edge of the this <see cref="C1Rect"/>.</value>
        public double Left => X;

        /// <summary>
        /// Gets the right edge of this <see cref="C1Rect"/>.
        /// </summary>
        /// <value>The right edge of this <see cref="C1Rect"/>.</value>
        public double Right => X + Width;

        /// <summary>
        /// Gets the top edge of this <see cref="C1Rect"/>.
        /// </summary>
        /// <value>The top edge of this <see cref="C1Rect"/>.</value>
        public double Top => Y;

        /// <summary>
        /// Gets or sets the width of this <see cref="C1Rect"/>.
        /// </summary>
        /// <value>The width of this <see cref="C1Rect"/>.</value>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the X-coordinate of the upper-left corner of this <see cref="C1Rect"/>.
        /// </summary>
        /// <value>The X-coordinate of the upper-left corner of this <see cref="C1Rect"/>.</value>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the y-coordinate of the upper-left corner of this <see cref="C1Rect"/>.
        /// </summary>
        /// <value>The y-coordinate of the upper-left corner of this <see cref="C1Rect"/>.</value>
        public double Y { get; set; }

        /// <summary>
        /// Offsets the horizontal and vertical position of this <see cref="C1Rect"/> by the specified amount.
        /// </summary>
        /// <param name="offsetX">
        /// The amount by which to horizontally offset the this <see cref="C1Rect"/>.
        /// </param>
        /// <param name="offsetY">
        /// The amount by which to vertically offsets this <see cref="C1Rect"/>.
        /// </param>
        /// <exception cref="System.InvalidOperationException">
        /// Calling this method when <see cref="C1Rect.IsEmpty"/> is true.
        /// </exception>
        public void Offset(double offsetX, double offsetY)
        {
            if (IsEmpty)
            {
                // Empty cannot be moved. IsEmpty holds only for the exact field values of Empty.
                throw new InvalidOperationException("Rect_CannotCallMethod");
            }
            X += offsetX;
            Y += offsetY;
        }

        /// <summary>
        /// Returns a new <see cref="C1Rect"/> that is offset from the specified <see cref="C1Rect"/> by the
        /// specified horizontal and vertical amounts.
        /// </summary>
        /// <param name="rect">The rectangle to offset.</param>
        /// <param name="offsetX">
        /// The amount by which to horizontally offset the resulting rectangle.
        /// </param>
        /// <param name="offsetY">
        /// The amount by which to vertically offset the resulting rectangle.
        /// </param>
        /// <returns>
        /// A new <see cref="C1Rect"/> that is moved from the specified <see cref="C1Rect"/> by the
        /// specified horizontal and vertical amounts.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// If calling this method when <see cref="C1Rect.IsEmpty"/> is true.
        /// </exception>
        public static C1Rect Offset(C1Rect rect, double offsetX, double offsetY)
        {
            // rect is a by-value copy, so the caller's rectangle is unchanged. Like the instance
            // method, this throws for Empty.
            rect.Offset(offsetX, offsetY);
            return rect;
        }

        /// <summary>
        /// Determines whether a point is inside this <see cref="C1Rect"/>.
        /// </summary>
        /// <param name="point">The point to evaluate.</param>
        /// <returns>
        /// True if <paramref name="point"/> is inside the rectangle; false if the point is outside the rectangle.
        /// </returns>
        public bool Contains(C1Point point) => point.X >= Left && point.X <= Right && point.Y >= Top && point.Y <= Bottom;

        /// <summary>
        /// Determines whether the specified <see cref="C1Rect"/> is completely inside this <see cref="C1Rect"/>.
        /// </summary>
        /// <param name="rect">The rectangle to evaluate.</param>
        /// <returns>
        /// True if rectangle  is completely inside this <see cref="C1Rect"/>; false otherwise.
        /// </returns>
        public bool Contains(C1Rect rect)
        {
            // Empty neither contains nor is contained, not even by Empty itself.
            if (IsEmpty || rect.IsEmpty)
            {
                return false;
            }
            // Edges are inclusive. (0,0,10,10) contains itself and (2,2,8,8), but not (2,2,9,9),
            // whose right edge is 11.
            return X <= rect.X && Y <= rect.Y && X + Width >= rect.X + rect.Width && Y + Height >= rect.Y + rect.Height;
        }

        /// <summary>
        /// Determines whether the specified <see cref="C1Rect"/> intersects with this <see cref="C1Rect"/>.
        /// </summary>
        /// <param name="rect">The rect to evaluate.</param>
        /// <returns>
        /// True if there is any intersection, even if one <see cref="C1Rect"/> does not contain the other; false if the two <see cref="C1Rect"/> do not intersect.
        /// </returns>
        public bool IntersectsWith(C1Rect rect)
        {
            if (IsEmpty || rect.IsEmpty)
            {
                return false;
            }
            // Touching counts as intersecting: (0,0,10,10) and (10,0,5,5) share the edge x = 10
            // and return true.
            return rect.Left <= Right && rect.Right >= Left && rect.Top <= Bottom && rect.Bottom >= Top;
        }

        /// <summary>
        /// Compares two instances of <see cref="C1Rect"/> for value equality.
        /// </summary>
        /// <param name="o">
        /// The object to compare with this <see cref="C1Rect"/>.
        /// </param>
        /// <returns>
        /// True if <paramref name="o" /> is a <see cref="C1Rect" /> and has the same value as this instance; false otherwise.
        /// </returns>
        public override bool Equals(object o)
        {
            if (o is C1Rect)
            {
                C1Rect rect = (C1Rect)o;
                // This uses the same exact field comparison as ==.
                return (rect.X == X) && (rect.Y == Y) && (rect.Width == Width) && (rect.Height == Height);
            }
            return false;
        }

        /// <summary>
        /// Returns a hash code for this <see cref="C1Rect"/>.
        /// </summary>
        /// <returns>
        /// A hash code for this <see cref="C1Rect"/>.
        /// </returns>
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode();

        /// <summary>
        /// Modifies this <see cref="C1Rect"/> to include the intersection of itself and the specified <see cref="C1Rect"/>.
        /// </summary>
        /// <param name="rect">The rectangle to intersect with this <see cref="C1Rect"/>.</param>
        public void Intersect(C1Rect rect)
        {
            // All four values are computed from the current edges before X and Y are overwritten
            // below, since Left, Right, Top and Bottom are derived from them.
            double x1 = MathEx.Between(Left, Right, rect.Left);
            double y1 = MathEx.Between(Top, Bottom, rect.Top);
            double x2 = MathEx.Between(x1, Right, rect.Right);
            double y2 = MathEx.Between(y1, Bottom, rect.Bottom);

            Width = MathEx.Between(0.0d, Width, x2 - x1);
            Height = MathEx.Between(0.0d, Height, y2 - y1);
            X = x1;
            Y = y1;
        }

        /// <summary>
        /// Modifies this <see cref="C1Rect"/> to include the union of itself and the specified <see cref="C1Rect"/>.
        /// </summary>
        /// <param name="rect">The <see cref="C1Rect"/> to join with this <see cref="C1Rect"/>.</param>
        public void Union(C1Rect rect)
        {
            // The static overload works on a copy of this, so overwriting fields below does not
            // disturb the values it read.
            C1Rect value = Union(this, rect);
            // The union of Empty with Empty stays Empty, whose Right and Bottom are NaN.
            if (value.IsEmpty)
            {
                return;
            }
            X = value.Left;
            Y = value.Top;
            Width = value.Right - value.Left;
            Height = value.Bottom - value.Top;
        }

        /// <summary>
        /// Modifies this <see cref="C1Rect"/> to include the union of itself and the specified <see cref="C1Point"/>.
        /// </summary>
        /// <param name="point">The <see cref="C1Point"/> that is being unioned with this <see cref="C1Rect"/>.</param>
        public void Union(C1Point point) => Union(new C1Rect(point.X, point.Y, 0, 0));

        /// <summary>
        /// Expands or contracts the specified <see cref="C1Rect"/> structure by the specified amount.
        /// </summary>
        /// <param name="width">The amount to inflate this <see cref="C1Rect"/> horizontally.</param>
        /// <param name="height">The amount to inflate this <see cref="C1Rect"/> vertically.</param>
        public void Inflate(double width, double height)
        {
            // Both edges move, so the size grows by twice the amount: (10,10,100,50).Inflate(5,2)
            // gives (5,8,110,54). Negative amounts shrink it the same way.
            X -= width;
            Y -= height;
            Width += 2.0d * width;
            Height += 2.0d * height;
        }

        /// <summary>
        /// Expands or contracts the specified <see cref="C1Rect"/> structure by the specified amount.
        /// </summary>
        /// <param name="size">An instance of <see cref="C1Size"/> that specifies the amount to inflate this <see cref="C1Rect"/>. </param>
        public void Inflate(C1Size size) => Inflate(size.Width, size.Height);

        /// <summary>
        /// Compares two instances of <see cref="C1Rect"/> for value equality.
        /// </summary>
        /// <param name="rect1">The first rect to compare.</param>
        /// <param name="rect2">The second rect to compare.</param>
        /// <returns>
        /// True if <paramref name="rect1" /> has the same value as <paramref name="rect2" />; false otherwise.
        /// </returns>
        public static bool operator ==(C1Rect rect1, C1Rect rect2)
        {
            // Empty has X and Y at positive infinity and Width and Height at negative infinity, so
            // its Right and Bottom are NaN (infinity plus negative infinity). Only a rect with
            // exactly those four values equals it.
            if (ReferenceEquals(rect1, rect2))
            {
                return true;
            }
            else if (ReferenceEquals(rect1, null) || ReferenceEquals(rect2, null))
            {
                return false;
            }
            else
            {
                // The comparison is exact, so a rect with any NaN field is unequal even to itself.
                return rect1.X == rect2.X && rect1.Y == rect2.Y && rect1.Width == rect2.Width && rect1.Height == rect2.Height;
            }
        }

        /// <summary>
        /// Represents the inequality of two instances of the <see cref="C1Rect"/> struct.
        /// </summary>
        /// <param name="rect1">The first rectangle to compare.</param>
        /// <param name="rect2">The second rectangle to compare.</param>
        /// <returns>
        /// True if <paramref name="rect1"/> does not have the same value as <paramref name="rect2"/>; false otherwise.
        /// </returns>
        public static bool operator !=(C1Rect rect1, C1Rect rect2) => !(rect1 == rect2);

        /// <summary>
        /// Returns a <see cref="C1Rect"/> that represents the union of two <see cref="C1Rect"/> structures.
        /// </summary>
        /// <param name="rect1">A rectangle to union.</param>
        /// <param name="rect2">A rectangle to union.</param>
        /// <returns>
        /// A <see cref="C1Rect"/> that represents the union of <paramref name="rect1"/> and <paramref name="rect2"/>.
        /// </returns>
        public static C1Rect Union(C1Rect rect1, C1Rect rect2)
        {
            // This is the smallest box covering both: (0,0,10,10) with (5,5,10,10) gives
            // (0,0,15,15). If either input is Empty, the other is returned.
            if (rect1.IsEmpty)
            {
                return rect2;
            }
            if (rect2.IsEmpty)
            {
                return rect1;
            }
            double left = Math.Min(rect1.X, rect2.X);
            double top = Math.Min(rect1.Y, rect2.Y);
            double right = Math.Max(rect1.Right, rect2.Right);
            double bottom = Math.Max(rect1.Bottom, rect2.Bottom);
            return new C1Rect(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Gets or sets the <see cref="C1Point"/> that specifies the upper-left corner of this <see cref="C1Rect"/>.
        /// </summary>
        /// <value>The <see cref="C1Point"/> that specifies the upper-left corner of this <see cref="C1Rect"/>.</value>
        /// <exception cref="System.InvalidOperationException">
        /// Cannot be set this property when <see cref="C1Rect.IsEmpty"/> is true.
        /// </exception>
        public C1Point Location
        {
            // This returns a new point; changing that point does not move the rectangle.
            get => new C1Point(X, Y);
            set
            {
                // The position of Empty cannot be set.
                if (IsEmpty)
                {
                    throw new InvalidOperationException("Rect_CannotModifyEmptyRect");
                }
                X = value.X;
                Y = value.Y;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="C1Size"/> for this <see cref="C1Rect"/>.
        /// </summary>
        /// <value>The <see cref="C1Size"/> for this <see cref="C1Rect"/>.</value>
        /// <exception cref="System.InvalidOperationException">
        /// Cannot be set this property when <see cref="C1Rect.IsEmpty"/> is true.
        /// </exception>
        public C1Size Size
        {
            // A 0x0 rect at a real position also reports C1Size.Empty, the same as the Empty rect
            // does.
            get => IsEmpty ? C1Size.Empty : new C1Size(Width, Height);
            set
            {
                // Assigning a zero size discards the position: (5,5,3,3) with Size set to (0,0)
                // becomes Empty.
                if (value.IsEmpty)
                {
                    this = Empty;
                }
                else
                {
                    // A non-zero size cannot be put on Empty; build a new rect instead.
                    if (IsEmpty)
                    {
                        throw new InvalidOperationException("Rect_CannotModifyEmptyRect");
                    }
                    Width = value.Width;
                    Height = value.Height;
                }
            }
        }
    }
}

namespace C1.Blazor.Core
{
    /// <summary>
    /// Describes the radii of the corners of a rectangle.
    /// </summary>
    public struct C1CornerRadius
    {
        /// <summary>
        /// Initializes a new instance of the  structure that has the specified uniform radius in all corners.
        /// </summary>
        /// <param name="uniformLength">The uniform radius of all corners.</param>
        public C1CornerRadius(C1CornerValue uniformLength)
        : this(uniformLength, uniformLength, uniformLength, uniformLength) { }

        /// <summary>Initializes a new instance of the <see cref="CornerRadius" /> structure that has the specified radii for each corner.</summary>
        /// <param name="topLeft">The top-left corner radius.</param>
        /// <param name="topRight">The top-right corner radius.</param>
        /// <param name="bottomRight">The bottom-right corner radius.</param>
        /// <param name="bottomLeft">The bottom-left corner radius.</param>
        public C1CornerRadius(C1CornerValue topLeft, C1CornerValue topRight, C1CornerValue bottomRight, C1CornerValue bottomLeft)
        {
            // Corners run clockwise from top-left, the same order the tuple conversion uses for
            // Item1 to Item4.
            TopLeft = topLeft;
            TopRight = topRight;
            BottomRight = bottomRight;
            BottomLeft = bottomLeft;
        }

        /// <summary>
        /// Gets the bottom-left corner radius.
        /// </summary>
        public C1CornerValue BottomLeft { get; set; }

        /// <summary>
        /// Gets the top-left corner radius.
        /// </summary>
        public C1CornerValue TopLeft { get; set; }

        /// <summary>
        /// Gets the bottom-right corner radius.
        /// </summary>
        public C1CornerValue BottomRight { get; set; }

        /// <summary>
        /// Gets the top-right corner radius.
        /// </summary>
        public C1CornerValue TopRight { get; set; }

        /// <summary>
        /// Gets a <see cref="bool"/> value indicating whether an instance of <see cref="T:CornerRadius"/> has uniform values for its properties.
        /// </summary>
        /// <returns>true if all the properties of the instance contain the same value; otherwise, false.</returns>
        public bool IsUniform
        {
            get
            {
                // Each comparison uses the corner == operator, so both axes of every corner must
                // match TopLeft.
                return TopLeft == BottomRight && TopLeft == TopRight && TopLeft == BottomLeft;
            }
        }

        /// <summary>
        /// Gets a <see cref="bool"/> value indicating whether an instance of <see cref="T:CornerRadius"/> represents a specific corner radius case.
        /// The specific corner radius case is the circle case that creates a rectangle with semicircles at opposite ends.
        /// </summary>
        /// <returns>true if the instance represents a specific corner radius case; otherwise, false.</returns>
        public bool IsCircle
        {
            get
            {
                // For each corner this only checks that both axes are equal, whatever the size. A
                // uniform 4 px radius reports true, and one corner of (10px, 20px) makes it false.
                if (TopLeft.IsCircle && TopRight.IsCircle && BottomRight.IsCircle)
                {
                    return BottomLeft.IsCircle;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a <see cref="bool"/> value indicating whether an instance of <see cref="T:CornerRadius"/> represents a specific zero corner radius case.
        /// The specific zero corner radius case is the rectangle case, where the corners are square.
        /// </summary>
        /// <returns>true if the instance represents a specific zero corner radius case; otherwise, false.</returns>
        public bool IsZero
        {
            get
            {
                // True only when both axes of all four corners are zero.
                if (TopLeft.IsZero && TopRight.IsZero && BottomRight.IsZero)
                {
                    return BottomLeft.IsZero;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a <see cref="bool"/> value indicating whether an instance of <see cref="T:CornerRadius"/> represents a specific corner radius case all absolute values.
        /// </summary>
        /// <returns>true if the instance represents a specific corner radius case all absolute values; otherwise, false.</returns>
        public bool IsAbsolute
        {
            get
            {
                // Each corner defers to C1StyleLength.IsAbsolute on both of its axes.
                if (TopLeft.IsAbsolute && TopRight.IsAbsolute && BottomRight.IsAbsolute)
                {
                    return BottomLeft.IsAbsolute;
                }

                return false;
            }
        }

        /// <summary>
        /// Compares this <see cref="CornerRadius"/> with the specified <paramref name="obj"/>.
        /// </summary>
        /// <param name="obj">The object to test against this <see cref="CornerRadius"/> for equality.</param>
        /// <returns>True, if both <see cref="CornerRadius"/>s have the same <see cref="TopLeft"/>, <see cref="TopRight"/>, <see cref="BottomRight"/> and <see cref="BottomLeft"/>.</returns>
        public override bool Equals(object obj)
        {
            if (obj is C1CornerRadius other)
            {
                // Same test as ==; an argument that isn't a C1CornerRadius, including null, gives
                // false.
                return other.TopLeft == TopLeft
                   && other.TopRight == TopRight
                   && other.BottomRight == BottomRight
                   && other.BottomLeft == BottomLeft;
            }

            return false;
        }

        /// <summary>
        /// Returns a hash code for this <see cref="CornerRadius"/>.
        /// </summary>
        /// <returns>The hash code for this <see cref="CornerRadius"/>.</returns>
        public override int GetHashCode()
        {
            // XOR is order-independent, so swapping corner values leaves the hash unchanged; for
            // example (1,2,1,2) and (2,1,2,1) hash alike.
            return TopLeft.GetHashCode() ^ TopRight.GetHashCode() ^ BottomRight.GetHashCode() ^ BottomLeft.GetHashCode();
        }

        /// <summary>
        /// Compares two <see cref="CornerRadius"/> instances for exact equality.
        /// </summary>
        /// <param name="c1">The first <see cref="CornerRadius"/> to compare.</param>
        /// <param name="c2">The second <see cref="CornerRadius"/> to compare.</param>
        /// <returns>true if the <see cref="CornerRadius"/> instances are exactly equal; otherwise, false.</returns>
        public static bool operator ==(C1CornerRadius c1, C1CornerRadius c2)
        {
            // Corners compare with the C1CornerValue == operator, which checks both axes.
            return c1.TopLeft == c2.TopLeft
               && c1.TopRight == c2.TopRight
               && c1.BottomRight == c2.BottomRight
               && c1.BottomLeft == c2.BottomLeft;
        }

        /// <summary>
        /// Compares two <see cref="CornerRadius"/> instances for complete inequality.
        /// </summary>
        /// <param name="c1">The first <see cref="CornerRadius"/> to compare.</param>
        /// <param name="c2">The second <see cref="CornerRadius"/> to compare.</param>
        /// <returns>true if the instances are exactly different; false if the instances are the same.</returns>
        public static bool operator !=(C1CornerRadius c1, C1CornerRadius c2)
        {
            return !(c1 == c2);
        }

        /// <summary>
        /// Converts a uniform (corners have the same radius values in each corner of the rectangle they represent) to its albebraic equivalent value.
        /// </summary>
        /// <param name="uniformLength">The uniform value associated with all 4 corners.</param>
        public static implicit operator C1CornerRadius(double uniformLength)
        {
            // A bare number is taken as pixels: 4 becomes 4px on both axes of all four corners.
            return new C1CornerRadius(new C1CornerValue(new C1StyleLength(uniformLength, C1StyleLengthUnit.PX)));
        }

        /// <summary>
        /// Converts a uniform <see cref="StyleLength"/> value to its albebraic equivalent value.
        /// </summary>
        /// <param name="uniformLength">The uniform value associated with all 4 corners.</param>
        public static implicit operator C1CornerRadius(C1StyleLength uniformLength)
        {
            // The one length is used for both axes of every corner.
            return new C1CornerRadius(new C1CornerValue(uniformLength));
        }

        /// <summary>
        /// Converts a uniform <see cref="CornerValue"/> value to its albebraic equivalent value.
        /// </summary>
        /// <param name="uniformLength">The uniform value associated with all 4 corners.</param>
        public static implicit operator C1CornerRadius(C1CornerValue uniformLength)
        {
            return new C1CornerRadius(uniformLength);
        }

        /// <summary>
        /// Converts a tuple of <see cref="CornerValue"/> into a <see cref ="CornerRadius"/>.
        /// </summary>
        public static implicit operator C1CornerRadius((C1CornerValue, C1CornerValue, C1CornerValue, C1CornerValue) cornerValues)
        {
            // Item1 is top-left, then top-right, bottom-right, bottom-left.
            return new C1CornerRadius(cornerValues.Item1, cornerValues.Item2, cornerValues.Item3, cornerValues.Item4);
        }

        /// <summary>
        /// Converts a CSS based string (ex. "1px auto /8px") to its albebraic equivalent value.
        /// </summary>
        /// <param name="cornerRadiusString">The string containing the corner radius definition.</param>
        public static implicit operator C1CornerRadius(string cornerRadiusString)
        {
            // The success flag is ignored, so invalid text doesn't throw; the out value is
            // returned as the parser left it.
            CornerRadiusEx.TryParse(cornerRadiusString, out var result);
            return result;
        }
    }
}

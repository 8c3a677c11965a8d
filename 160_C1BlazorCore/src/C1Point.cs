namespace C1.Blazor.Core
{
    /// <summary>
    /// Defines a point with two-dimensional space.
    /// </summary>
    public struct C1Point
    {
        // Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="C1Point"/> structure with the specified coordinates.
        /// </summary>
        /// <param name="x">X-coordinate.</param>
        /// <param name="y">Y-coordinate.</param>
        public C1Point(double x, double y)
        {
            // This is a mutable struct, so a point read from a property or list is a copy; setting
            // X or Y on it leaves the source unchanged. Any double, including negative, infinite
            // or NaN, is stored as given.
            X = x;
            Y = y;
        }

        // Public Properties
        /// <summary>
        /// Gets or sets the X-coordinate of the <see cref="C1Point"/>.
        /// </summary>
        /// <value>The X-coordinate of the <see cref="C1Point"/>.</value>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the Y-coordinate of the <see cref="C1Point"/>.
        /// </summary>
        /// <value>The Y-coordinate of the <see cref="C1Point"/>.</value>
        public double Y { get; set; }

        // Public Methods
        /// <summary>
        /// Compares two instances of <see cref="C1Point"/> for value equality.
        /// </summary>
        /// <param name="point1">The first point to compare.</param>
        /// <param name="point2">The second point to compare.</param>
        /// <returns>
        /// True if <paramref name="point1" /> has the same value as <paramref name="point2" />; false otherwise.
        /// </returns>
        public static bool operator ==(C1Point point1, C1Point point2)
        {
            if (ReferenceEquals(point1, point2))
            {
                return true;
            }
            else if (ReferenceEquals(point1, null) || ReferenceEquals(point2, null))
            {
                return false;
            }
            else
            {
                // Coordinates are compared exactly, with no tolerance. 0.1 + 0.2 does not equal
                // 0.3, a NaN coordinate makes a point unequal even to itself, and 0.0 equals -0.0.
                return point1.X == point2.X && point1.Y == point2.Y;
            }
        }

        /// <summary>
        /// Represents the inequality of two instances of the <see cref="C1Point"/> struct.
        /// </summary>
        /// <param name="point1">The first point to compare.</param>
        /// <param name="point2">The second point to compare.</param>
        /// <returns>
        /// True if <paramref name="point1"/> does not have the same value as <paramref name="point2"/>; false otherwise.
        /// </returns>
        public static bool operator !=(C1Point point1, C1Point point2) => !(point1 == point2);

        /// <summary>
        /// Compares two instances of <see cref="C1Point"/> for value equality.
        /// </summary>
        /// <param name="o">
        /// The object to compare with this <see cref="C1Point"/>.
        /// </param>
        /// <returns>
        /// True if <paramref name="o" /> is a <see cref="C1Point" /> and has the same value as this instance; false otherwise.
        /// </returns>
        public override bool Equals(object o)
        {
            // This keeps the same exact rule as ==. A boxed C1Size or any other type gives false.
            if (o is C1Point)
            {
                return ((C1Point)o).X == X && ((C1Point)o).Y == Y;
            }
            return false;
        }

        /// <summary>
        /// Returns a hash code for this <see cref="C1Point"/>.
        /// </summary>
        /// <returns>
        /// A hash code for this <see cref="C1Point"/>.
        /// </returns>
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode();

        /// <summary>
        /// Returns the <see cref="string"/> representation of this <see cref="C1Point"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/> representation of this <see cref="C1Point"/>.
        /// </returns>
        public override string ToString() => $"({X},{Y})";
    }
}

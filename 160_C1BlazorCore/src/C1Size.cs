namespace C1.Blazor.Core
{
    /// <summary>
    /// Defines a size with two-dimensional space.
    /// </summary>
    public struct C1Size
    {
        // Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="C1Size"/> structure that is the specilied <paramref name="width"/> and <paramref name="height"/>.
        /// </summary>
        /// <param name="width">The width dimension of the rectangle that represents this <see cref="C1Size"/> instance.</param>
        /// <param name="height">The height dimension of the rectangle that represents this <see cref="C1Size"/> instance.</param>
        public C1Size(double width, double height)
        {
            // Negative or zero values are stored as given. Empty is (0,0), so any size built from
            // two zeros reports IsEmpty, unlike C1Rect.Empty, which uses infinities.
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets a value that represents an empty <see cref="C1Size"/> structure.
        /// </summary>
        /// <value>A value that represents an empty <see cref="C1Size"/> structure.</value>
        public static C1Size Empty { get; } = new C1Size(0.0d, 0.0d);

        /// <summary>
        /// Gets or sets the height component of this <see cref="C1Size"/> instance.
        /// </summary>
        /// <value>The height component of this <see cref="C1Size"/> instance.</value>
        public double Height { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="C1Size"/> is <see cref="Empty"/>.
        /// </summary>
        /// <value>Whether this <see cref="C1Size"/> is <see cref="Empty"/>.</value>
        public bool IsEmpty => this == Empty;

        /// <summary>
        /// Gets or sets the width component of this <see cref="C1Size"/> instance.
        /// </summary>
        /// <value>The width component of this <see cref="C1Size"/> instance.</value>
        public double Width { get; set; }

        // Public Methods
        /// <summary>
        /// Compares two instances of <see cref="C1Size"/> for value equality.
        /// </summary>
        /// <param name="size1">The first sizes to compare.</param>
        /// <param name="size2">The second sizes to compare.</param>
        /// <returns>
        /// True if <paramref name="size1" /> has the same value as <paramref name="size2" />; false otherwise.
        /// </returns>
        public static bool operator ==(C1Size size1, C1Size size2)
        {
            if (ReferenceEquals(size1, size2))
            {
                return true;
            }
            else if (ReferenceEquals(size1, null) || ReferenceEquals(size2, null))
            {
                return false;
            }
            else
            {
                // The comparison is exact, with no tolerance. Since -0.0 equals 0.0, a size of
                // (-0.0, 0) is also IsEmpty, and assigning such a size to C1Rect.Size turns that
                // rect into C1Rect.Empty.
                return size1.Width == size2.Width && size1.Height == size2.Height;
            }
        }

        /// <summary>
        /// Represents the inequality of two instances of the <see cref="C1Size"/> struct.
        /// </summary>
        /// <param name="size1">The first size to compare.</param>
        /// <param name="size2">The second size to compare.</param>
        /// <returns>
        /// True if <paramref name="size1"/> does not have the same value as <paramref name="size2"/>; false otherwise.
        /// </returns>
        public static bool operator !=(C1Size size1, C1Size size2) => !(size1 == size2);

        /// <summary>
        /// Compares two instances of <see cref="C1Size"/> for value equality.
        /// </summary>
        /// <param name="o">
        /// The object to compare with this <see cref="C1Size"/>.
        /// </param>
        /// <returns>
        /// True if <paramref name="o" /> is a <see cref="C1Size" /> and has the same value as this instance; false otherwise.
        /// </returns>
        public override bool Equals(object o)
        {
            if (o is C1Size)
            {
                // This follows the same exact rule as ==. A boxed C1Point or any other type gives
                // false.
                return ((C1Size)o).Width == Width && ((C1Size)o).Height == Height;
            }
            return false;
        }

        /// <summary>
        /// Returns a hash code for this <see cref="C1Size"/>.
        /// </summary>
        /// <returns>
        /// A hash code for this <see cref="C1Size"/>.
        /// </returns>
        public override int GetHashCode() => Width.GetHashCode() ^ Height.GetHashCode();

        /// <summary>
        /// Returns the <see cref="string"/> representation of this <see cref="C1Size"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/> representation of this <see cref="C1Size"/>.
        /// </returns>
        public override string ToString() => $"({Width},{Height})";
    }
}

namespace C1.Framework.Drawing.Gdi
{
    /// <summary>
    /// Represents a 2D coordinate.
    /// </summary>
    public sealed class Coordinate : Mathematics.Vector<float>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="Coordinate"/>.
        /// </summary>
        public Coordinate(float x, float y)
            : base(new float[] { x, y })
        {
        }

        /// <summary>
        /// Gets or sets the x-coordinate.
        /// </summary>
        public float X
        {
            // X is element 0 and Y is element 1, in the order the constructor stores them.
            get { return _data[0]; }
            set { _data[0] = value; }
        }

        /// <summary>
        /// Gets or sets the y-coordinate.
        /// </summary>
        public float Y
        {
            get { return _data[1]; }
            set { _data[1] = value; }
        }

        /// <summary>
        /// Converts from <see cref="System.Drawing.Point"/> to <see cref="Coordinate"/>.
        /// </summary>
        public static implicit operator Coordinate(System.Drawing.Point value)
        {
            // An int converts to float exactly only up to 2^24 in magnitude, so 16777217 becomes
            // 16777216.
            return new Coordinate(value.X, value.Y);
        }

        /// <summary>
        /// Converts from <see cref="Coordinate"/> to <see cref="System.Drawing.Point"/>.
        /// </summary>
        public static implicit operator System.Drawing.Point(Coordinate value)
        {
            // The cast truncates toward zero rather than rounding, so 2.7 becomes 2 and -2.7
            // becomes -2.
            return new System.Drawing.Point((int)value.X, (int)value.Y);
        }
    }
}

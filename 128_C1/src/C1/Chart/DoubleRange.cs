namespace C1.Chart
{
    /// <summary>
    /// Represents a double range of data.
    /// </summary>
    public class DoubleRange : IRange
    {
        /// <summary>
        /// Create a new <see cref="DoubleRange"/> instance from the given name, min value and max value.
        /// </summary>
        /// <param name="name">The name of the range.</param>
        /// <param name="min">The lower bound of the range.</param>
        /// <param name="max">The upper bound of the range.</param>
        public DoubleRange(string name, double min, double max)
        {
            // Min is not checked against Max. The caller decides the order.
            Name = name;
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Gets or sets the name of the range.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the lower bound of the range.
        /// </summary>
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets the upper bound of the range.
        /// </summary>
        public double Max { get; set; }
    }
}

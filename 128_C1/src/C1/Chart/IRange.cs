namespace C1.Chart
{
    /// <summary>
    /// Defines a type that can represent a value range of data.
    /// </summary>
    public interface IRange
    {
        /// <summary>
        /// Gets or sets the name of this <see cref="IRange"/> object.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the lower bound of this <see cref="IRange"/> object.
        /// </summary>
        double Min { get; set; }

        /// <summary>
        /// Gets or sets the upper bound of this <see cref="IRange"/> object.
        /// </summary>
        double Max { get; set; }
    }
}

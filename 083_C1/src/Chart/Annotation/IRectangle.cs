namespace C1.Chart.Annotation
{
    /// <summary>
    /// Represents a rectangular shape.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IRectangle : IShape
    {
        /// <summary>
        /// Gets or sets a value that determines the rectangle's width.
        /// </summary>
        double Width { get; set; }

        /// <summary>
        /// Gets or sets a value that determines the rectangle's height.
        /// </summary>
        double Height { get; set; }
    }
}

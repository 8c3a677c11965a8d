namespace C1.Chart.Annotation
{
    /// <summary>
    /// Represents a square shape.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface ISquare : IShape
    {
        /// <summary>
        /// Gets or sets a value that determines the square's length.
        /// </summary>
        double Length { get; set; }
    }
}

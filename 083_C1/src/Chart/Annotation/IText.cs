namespace C1.Chart.Annotation
{
    /// <summary>
    /// Represents a text.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IText : IAnnotationBase
    {
        /// <summary>
        /// Gets or sets the text content.
        /// </summary>
        string Content { get; set; }
    }
}

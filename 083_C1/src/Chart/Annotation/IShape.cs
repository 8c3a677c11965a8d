using System.ComponentModel;

namespace C1.Chart.Annotation
{
    /// <summary>
    /// Represents a shape.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IShape : IAnnotationBase
    {
        /// <summary>
        /// Gets or sets the content of the shape. 
        /// The content can be a simple string.
        /// </summary>
        string Content { get; set; }
    }
}

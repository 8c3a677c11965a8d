using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Word.Canvas {
    /// <summary>
    /// Specifies the image scaling used to fit the shape with an image.
    /// </summary>
    internal enum ImageScaling {
        /// <summary>
        /// Does nothing to the image. It is displayed with the size as it is.
        /// </summary>
        None,
        /// <summary>
        /// Clips the image to the size of the shape keeping the aspect ratio,
        /// </summary>
        Clip,
        /// <summary>
        /// Scale the image to the size of the shape keeping the aspect ratio.
        /// </summary>
        Scale,
        /// <summary>
        /// Stretches the image to the size of the shape.
        /// </summary>
        Stretch
    }
}

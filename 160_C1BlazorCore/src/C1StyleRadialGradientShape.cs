namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies the shape of the gradient’s ending shape.
    /// </summary>
    public enum C1StyleRadialGradientShape
    {
        /// <summary>
        /// Ellipse.
        /// </summary>
        Ellipse, 

        /// <summary>
        /// Circle.
        /// </summary>
        Circle
    }
}
